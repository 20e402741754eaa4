/*
 * Builds a demo VStats from a fixed DataTable of ten sample measurements plus retrieval and
 * standard dictionaries, and adds more sample rows to an existing instance. GenerateDumbyStats
 * builds a table whose columns are named by VDataColumn members and a few literal names. It stamps
 * each row with a time relative to now and passes the table and options to the VStats constructor.
 * AddExtraSPCData appends 24 older rows to the instance's data table, then calls Recalculate once.
 * GetRowTypes reads the RTF column, if there is one, from the last row back to the first.
 */
using JalleRio.Retrieval.Data.Models;
using JalleRio.Statistics;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace JalleRio
{
    public partial class VStats : IStats, IRecordConsumer<SPCRecord>
    {
        /// <summary>
        /// Each call produces fresh data, because every timestamp is taken from the current clock,
        /// so two calls a minute apart give different DATETIME strings.
        /// </summary>
        public static VStats GenerateDumbyStats(DRANERELMain main)
        {
            // Radom data for test purpose.
            DataTable TestDS = new DataTable();
            // Column order matters: the Rows.Add calls below pass values by position, so adding,
            // removing or moving a column shifts every later value into the wrong column.
            TestDS.Columns.Add(VDataColumn.PARTNO.ToString(), typeof(string));
            TestDS.Columns.Add(VDataColumn.DATETIME.ToString(), typeof(string));
            // UDL2 is declared as string, but the rows pass an int such as 2, which DataTable
            // converts to the column's type when the row is added.
            TestDS.Columns.Add("UDL1", typeof(string));
            TestDS.Columns.Add("UDL2", typeof(string));
            TestDS.Columns.Add("UDL3", typeof(string));
            TestDS.Columns.Add(VDataColumn.EVENT.ToString(), typeof(string));
            TestDS.Columns.Add(VDataColumn.ShortEvent.ToString(), typeof(string));
            // DATA1 and DATA2 hold the two measurements for each row, matching the subgroup size
            // of 2 given in SUBSIZE.
            TestDS.Columns.Add("DATA1", typeof(double));
            TestDS.Columns.Add("DATA2", typeof(double));
            TestDS.Columns.Add(VDataColumn.SUBSIZE.ToString(), typeof(int));
            // The four columns from CAUSE to ShortAction are filled with a single space rather
            // than an empty string in every demo row.
            TestDS.Columns.Add(VDataColumn.CAUSE.ToString(), typeof(string));
            TestDS.Columns.Add(VDataColumn.ShortCause.ToString(), typeof(string));
            TestDS.Columns.Add(VDataColumn.ACTIONTAKEN.ToString(), typeof(string));
            TestDS.Columns.Add(VDataColumn.ShortAction.ToString(), typeof(string));
            // Rows are spaced ten minutes apart, from 100 minutes ago down to 10 minutes ago, so
            // table order is also oldest-to-newest time order.
            string s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 100, 0)));
            // Values map by position: "03021414" goes to UDL1, 2 to UDL2, "MOLDING" to UDL3, "Burn
            // on Parts" to EVENT, "EE" to ShortEvent, 1.53 and 1.45 to DATA1 and DATA2, and 2 to
            // SUBSIZE.
            TestDS.Rows.Add("SPC Data", s, "03021414", 2, "MOLDING", "Burn on Parts", "EE", 1.53, 1.45, 2, " ", " ", " ", " ");
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 90, 0)));
            TestDS.Rows.Add("SPC Data", s, "03021416", 2, "FAB", "Bad Bit", "AR", 1.57, 1.42, 2, " ", " ", " ", " ");
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 80, 0)));
            TestDS.Rows.Add("SPC Data", s, "03021416", 1, "MOLDING", "Burn on Parts", "EE", 1.33, 1.35, 2, " ", " ", " ", " ");
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 70, 0)));
            TestDS.Rows.Add("SPC Data", s, "03021216", 2, "MOLDING", "Bent Rod", "AA", 1.51, 1.5, 2, " ", " ", " ", " ");
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 60, 0)));
            TestDS.Rows.Add("SPC Data", s, "03021416", 2, "FAB", "Burn on Parts", "EE", 1.63, 1.43, 2, " ", " ", " ", " ");
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 50, 0)));
            TestDS.Rows.Add("SPC Data", s, "03021316", 1, "MOLDING", "Deep Cut", "FF", 1.33, 1.44, 2, " ", " ", " ", " ");
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 40, 0)));
            TestDS.Rows.Add("SPC Data", s, "03021416", 2, "MOLDING", "Burn on Parts", "EE", 1.39, 1.55, 2, " ", " ", " ", " ");
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 30, 0)));
            TestDS.Rows.Add("SPC Data", s, "03021416", 2, "DRILLNG", "Bit Failed", "TR", 1.52, 1.42, 2, " ", " ", " ", " ");
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 20, 0)));
            TestDS.Rows.Add("SPC Data", s, "03011416", 1, "MOLDING", "Burn on Parts", "EE", 1.53, 1.54, 2, " ", " ", " ", " ");
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 10, 0)));
            TestDS.Rows.Add("SPC Data", s, "03021416", 2, "MOLDING", "Burn on Parts", "EE", 1.45, 1.46, 2, " ", " ", " ", " ");

            // Retrieval and standard settings are passed as string-keyed dictionaries, so the keys
            // must match the enum names exactly as ToString gives them.
            Dictionary<string, object> Retrieval = new Dictionary<string, object>();
            // The period is given as a pipe-separated string, passed through unchanged.
            Retrieval.Add(VRetrItem.Period.ToString(), "4096|0|0|0");
            Retrieval.Add(VRetrItem.FilterName.ToString(), "My filter");
            Retrieval.Add(VRetrItem.Group.ToString(), (int)0);

            Dictionary<string, object> Standard = new Dictionary<string, object>();
            Standard.Add(VStdItem.PARTNO.ToString(), "SPC Data");
            Standard.Add(VStdItem.DESCRIPT.ToString(), "Description");
            // INDUS 1.701 and INDLS 1.3 enclose every DATA value in the demo rows, which run from
            // 1.33 to 1.63.
            Standard.Add(VStdItem.INDUS.ToString(), (double)1.70100);
            Standard.Add(VStdItem.INDLS.ToString(), (double)1.30000);
            Standard.Add(VStdItem.TARGETX.ToString(), (int)2);
            Standard.Add(VStdItem.INDUG.ToString(), (int)3);
            Standard.Add(VStdItem.INDLG.ToString(), (int)1);
            // SUBLG 1.35 and SUBUG 1.65 are a narrower pair inside the INDLS–INDUS range.
            Standard.Add(VStdItem.SUBLG.ToString(), 1.35);
            Standard.Add(VStdItem.SUBUG.ToString(), 1.65);
            Standard.Add(VStdItem.NUMDEC.ToString(), (int)2);

            // StatKey gives this demo instance the fixed key "vstatdemo".
            VStatsOptions Sto = new VStatsOptions
            {
                Main = main,
                RetrievalInfo = Retrieval,
                StandardInfo = Standard,
                StatKey = "vstatdemo"
            };

            VStats stats = new VStats(Sto, TestDS);
            return stats;
        }

        /// <summary>
        /// Appends rows to the existing data table rather than building a new one, so it must run
        /// on an instance whose table is already set up.
        /// </summary>
        public void AddExtraSPCData()
        {
            // Timestamps run from 340 down to 110 minutes ago, all older than the demo rows made
            // in GenerateDumbyStats, at ten-minute steps.
            string s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 340, 0)));
            // Only ten values are given, so any later columns get their default values. Event and
            // short event are passed as empty strings.
            data.Rows.Add("SPC Data", s, "03021416", 2, "MOLDING", "", "", 1.54, 1.46, 2);
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 330, 0)));
            data.Rows.Add("SPC Data", s, "03021416", 2, "FAB", "", "", 1.57, 1.42, 2);
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 320, 0)));
            data.Rows.Add("SPC Data", s, "03021418", 2, "MOLDING", "", "", 1.43, 1.45, 2);
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 310, 0)));
            data.Rows.Add("SPC Data", s, "03021418", 2, "MOLDING", "", "", 1.61, 1.6, 2);
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 300, 0)));
            data.Rows.Add("SPC Data", s, "03021418", 2, "MOLDING", "", "", 1.73, 1.53, 2);
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 290, 0)));
            data.Rows.Add("SPC Data", s, "03021418", 2, "MOLDING", "", "", 1.43, 1.54, 2);
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 280, 0)));
            data.Rows.Add("SPC Data", s, "03021418", 2, "MOLDING", "", "", 1.49, 1.65, 2);
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 270, 0)));
            data.Rows.Add("SPC Data", s, "03021418", 2, "MOLDING", "", "", 1.62, 1.52, 2);
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 260, 0)));
            data.Rows.Add("SPC Data", s, "03021418", 2, "MOLDING", "", "", 1.63, 1.64, 2);
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 250, 0)));
            data.Rows.Add("SPC Data", s, "03021418", 2, "MOLDING", "", "", 1.55, 1.56, 2);
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 240, 0)));
            data.Rows.Add("SPC Data", s, "03021418", 2, "MOLDING", "", "", 1.63, 1.64, 2);
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 230, 0)));
            data.Rows.Add("SPC Data", s, "03021418", 2, "MOLDING", "", "", 1.55, 1.56, 2);
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 220, 0)));
            data.Rows.Add("SPC Data", s, "03021416", 2, "FAB", "", "", 1.55, 1.40, 2);
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 210, 0)));
            data.Rows.Add("SPC Data", s, "03021416", 2, "FAB", "", "", 1.47, 1.45, 2);
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 200, 0)));
            // From here on the rows use UDL3 "DRILLNG", with several DATA values above 1.70,
            // higher than any value in the demo rows.
            data.Rows.Add("SPC Data", s, "03021418", 2, "DRILLNG", "", "", 1.71, 1.70, 2);
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 190, 0)));
            data.Rows.Add("SPC Data", s, "03021418", 2, "DRILLNG", "", "", 1.83, 1.63, 2);
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 180, 0)));
            data.Rows.Add("SPC Data", s, "03021418", 2, "DRILLNG", "", "", 1.53, 1.64, 2);
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 170, 0)));
            data.Rows.Add("SPC Data", s, "03021418", 2, "DRILLNG", "", "", 1.59, 1.75, 2);
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 160, 0)));
            data.Rows.Add("SPC Data", s, "03021418", 2, "DRILLNG", "", "", 1.72, 1.62, 2);
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 150, 0)));
            data.Rows.Add("SPC Data", s, "03021418", 2, "DRILLNG", "", "", 1.73, 1.74, 2);
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 140, 0)));
            data.Rows.Add("SPC Data", s, "03021418", 2, "DRILLNG", "", "", 1.65, 1.66, 2);
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 130, 0)));
            data.Rows.Add("SPC Data", s, "03021418", 2, "DRILLNG", "", "", 1.73, 1.74, 2);
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 120, 0)));
            data.Rows.Add("SPC Data", s, "03021418", 2, "DRILLNG", "", "", 1.65, 1.66, 2);
            s = DRANERELStrings.DateToStr(System.DateTime.Now.Subtract(new TimeSpan(0, 110, 0)));
            data.Rows.Add("SPC Data", s, "03021418", 2, "DRILLNG", "", "", 1.73, 1.74, 2);
            // Recalculation runs once, after all 24 rows are added, rather than after each row.
            Recalculate(true, -1);
        }

        /// <summary>
        /// Iterator method: none of the checks below run until the caller starts enumerating the
        /// result.
        /// </summary>
        public IEnumerable<int> GetRowTypes()
        {
            // With no RTF column the sequence is simply empty, so callers get zero items rather
            // than an exception.
            if (!data.Columns.Contains(VDataColumn.RTF.ToString()))
            {
                yield break;
            }
            // Walks the rows from last to first, so the types come out in reverse table order. For
            // three rows with RTF "1", "" and "2", it yields 2, 0, 1.
            for (int i = data.Rows.Count - 1; i >= 0; i--)
            {
                // ToString turns a DBNull cell into an empty string, so null cells reach the empty
                // check below.
                string rtf = data.Rows[i][VDataColumn.RTF.ToString()].ToString();
                if (string.IsNullOrEmpty(rtf))
                {
                    // Empty or missing values count as type 0.
                    yield return 0;
                    continue;
                }
                // int.Parse throws a FormatException on any text that is not an integer, which
                // stops the enumeration partway through.
                yield return int.Parse(rtf);
            }
        }
    }
}

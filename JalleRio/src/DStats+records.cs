using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using NLog;
using System.Data;
using Pervasive.Data.SqlClient;
using System.Diagnostics;
using JalleRio.Retrieval.Data.Models;
using JalleRio.Statistics;
using MathNet.Numerics;
using MathNet.Numerics.LinearAlgebra;

namespace JalleRio
{
    /// <summary>
    /// Provides access to DMS data.
    /// </summary>
    public partial class DStats : IStats, IRecordConsumer<DMSRecord>
    {
        #region Constructors/overrides
        /// <summary>
        /// Merges each override dictionary into the matching options dictionary, adding keys it
        /// lacks, then recalculates. A null dictionary leaves that group of settings untouched.
        /// </summary>
        public void Recalculate(Dictionary<string, object> retrOvr, Dictionary<string, object> stdOvr, Dictionary<string, object> oeeOverrides)
        {
            if (retrOvr != null)
            {
                // Iterates a snapshot, not the override itself. If the caller passes the options
                // dictionary as its own override, writing through the indexer while enumerating
                // that same dictionary would throw InvalidOperationException.
                Dictionary<string, object> o = retrOvr.ToDictionary(x => x.Key, y => y.Value);
                foreach (string k in o.Keys)
                {
                    if (options.RetrievalInfo.ContainsKey(k)) options.RetrievalInfo[k] = o[k];
                    else options.RetrievalInfo.Add(k, o[k]);
                }
                // If this is external data (from Excel, for instance), then ensure that every retrieval
                // option setting that isn't in retrOvr is set to a default value.
                if (options.IsExternalData)
                {
                    // Snapshot again, because the loop below writes to RetrievalInfo through its
                    // indexer while walking its keys.
                    o = options.RetrievalInfo.ToDictionary(x => x.Key, y => y.Value);
                    foreach (string k in o.Keys)
                    {
                        // Keys present in retrOvr keep the values just merged. Every other
                        // retrieval key is replaced by its default, so external data never carries
                        // settings from an earlier retrieval.
                        if (!retrOvr.ContainsKey(k)) options.RetrievalInfo[k] = defaultRetr(k, false);
                    }
                }
            }
            if (stdOvr != null)
            {
                Dictionary<string, object> o = stdOvr.ToDictionary(x => x.Key, y => y.Value);
                foreach (string k in o.Keys)
                {
                    if (options.StandardInfo.ContainsKey(k)) options.StandardInfo[k] = o[k];
                    else options.StandardInfo.Add(k, o[k]);
                }
                // If this is external data (from Excel, for instance), then ensure that every standard
                // setting that isn't in stdOvr is set to a default value.
                if (options.IsExternalData)
                {
                    // Same snapshot rule as for retrieval settings: StandardInfo is written while
                    // its keys are walked.
                    o = options.StandardInfo.ToDictionary(x => x.Key, y => y.Value);
                    foreach (string k in o.Keys)
                    {
                        if (!stdOvr.ContainsKey(k)) options.StandardInfo[k] = defaultStd(k, false);
                    }
                }
            }
            if (oeeOverrides != null)
            {
                // OEE overrides are only merged. Unlike the other two groups, external data gets
                // no default reset here.
                Dictionary<string, object> o = oeeOverrides.ToDictionary(x => x.Key, y => y.Value);
                foreach (string k in o.Keys)
                {
                    if (options.OEEInfo.ContainsKey(k)) options.OEEInfo[k] = o[k];
                    else options.OEEInfo.Add(k, o[k]);
                }
            }
            // Cleared before every recalculation, as in BypassData and RemoveData.
            lastMarkerPri = string.Empty;
            Recalculate(false);
        }

        /// <summary>
        /// Computes upper control limit, mean, and lower control limit for plotting if the input data were 
        /// defect data.
        /// </summary>
        /// <param name="ucl">The computed UCL (any numeric type, or a string exception message)</param>
        /// <param name="mean">The computed mean (any numeric type, or a string exception message)</param>
        /// <param name="lcl">The computed LCL (any numeric type, or a string exception message)</param>
        public void DPULimits(out object ucl, out object mean, out object lcl, string dataType)
        {
            // Build up an analog data set based on input defect data, calculate these stats from that and
            // only return the desired statistics.
            DataTable defectData = DPUDetail(true).Copy();
            // The per-row defect total is renamed to the first defect-count column, so each row
            // looks like a single defect with count SUMDEFECTS. For example, a row with SUMDEFECTS
            // 154 is treated as one defect counted 154 times.
            defectData.Columns[DDetailColumn.SUMDEFECTS.ToString()].ColumnName = DDataColumn.DEFECTCNT1.ToString();
            // DEFECT1 is added empty because the renamed count column needs a matching name
            // column.
            defectData.Columns.Add(DDataColumn.DEFECT1.ToString(), typeof(string));
            // Turn off Outlier Removal.
            DStatsOptions newOpt = options.Copy();
            string tag = DRetrItem.ExcludeOutliers.ToString();
            if (newOpt.RetrievalInfo.ContainsKey(tag)) newOpt.RetrievalInfo[tag] = false;
            else newOpt.RetrievalInfo.Add(tag, false);
            tag = DRetrItem.DataType.ToString();
            if (newOpt.RetrievalInfo.ContainsKey(tag)) newOpt.RetrievalInfo[tag] = dataType;
            else newOpt.RetrievalInfo.Add(tag, dataType);
            // Make a new DStats from the defect data and calculate limits.
            DStats defectStats = new DStats(newOpt, defectData);
            // The three values come from the temporary DStats and are returned as objects, not
            // converted.
            ucl = defectStats.StatValue(DStatItem.UCL);
            mean = defectStats.StatValue(DStatItem.Mean);
            lcl = defectStats.StatValue(DStatItem.LCL);
        }

        /// <summary>
        /// Sets the drill down query selection within this control.
        /// </summary>
        public void SetDrillDown(string ddText)
        {
            // Trimmed so surrounding whitespace does not change the stored filter. A null ddText
            // throws here.
            drillExpr = ddText.Trim();
            statValues[DStatItem.DrillDown] = drillExpr;
        }

        /// <summary>
        /// Bypasses data without removing them from overall set.
        /// </summary>
        /// <param name="brushed">The brushed index</param>
        public void BypassData(List<int> brushed)
        {
            string flagCol = DDataColumn.Outlier.ToString();
            if (data.Columns.Contains(flagCol))
            {
                foreach (int index in brushed)
                {
                    // Indices at or past the row count are skipped without error. A negative index
                    // still throws.
                    if (index < data.Rows.Count)
                        data.Rows[index][flagCol] = -1;
                }
                // Nothing is recalculated when the flag column is absent.
                lastMarkerPri = string.Empty;
                Recalculate(true);
            }
        }

        /// <summary>
        /// Removes existing data either by marking it in the database or dropping it from the data table.
        /// </summary>
        /// <param name="brushed">The brushed index</param>
        public void RemoveData(List<int> brushed)
        {
            string flagCol = DDataColumn.Outlier.ToString();
			string queryString = StatStr(DStatItem.Retr_Query);
            // With an all-events query the rows are only flagged -2, which goodDataFilter also
            // hides. For any other query they are dropped from the table.
            if (queryString.Contains(DDataColumn.EVENT.ToString() + " = '*'"))
            {
                if (data.Columns.Contains(flagCol))
                {
                    foreach (int index in brushed)
                    {
                        if (index < data.Rows.Count)
                            data.Rows[index][flagCol] = -2;
                    }
                    lastMarkerPri = string.Empty;
                    Recalculate(true);
                }
            }
            else
            {
                // Sorts the caller's list in place. Removing from the highest index down keeps the
                // lower indices pointing at the same rows. For example, with [2, 5], row 5 goes
                // first, so row 2 is unaffected.
                brushed.Sort();
                // Working backwards will save time.
                for (int index = brushed.Count - 1; index >= 0; index--)
                    data.Rows.RemoveAt(brushed[index]);
                lastMarkerPri = string.Empty;
                Recalculate(true);
            }            
        }

        /// <summary>
        /// Gets the view filter that hides removed points from view, if any, associated with the data.
        /// </summary>
        /// <returns>The string respesentation of the filter</returns>
        private string goodDataFilter()
        {
            string flagCol = DDataColumn.Outlier.ToString();
            // An empty string means no filter, so every row stays visible when there is no flag
            // column.
            return (data.Columns.Contains(flagCol) ? flagCol + " = 0" : string.Empty);
        }
        /// <summary>
        /// Gets the various labels associated with this stat object.
        /// </summary>
        public StatLabels StatLabels { get { return statLabels; } }

        /// <summary>
        /// Gets the row count of the underlying data.
        /// </summary>
        public int RowCount { get { return data.Rows.Count; } }
        public string GetLastTrace(int traceindex)
        {
            // Trace columns are named UDL1, UDL2, and so on. The result is null when there are no
            // rows or the column is missing.
            string traceName = string.Format("UDL{0}", traceindex);
            if (RowCount > 0 && data.Columns.Contains(traceName))
            {
                // Reads only the last row of the table.
                return data.Rows[data.Rows.Count - 1][traceName].ToString().Trim();
            }
            return null;
        }
        #endregion
        /// <summary>
        /// Gets if this datastats object represents SPC.
        /// </summary>
        public bool SPC { get { return false; } }
        /// <summary>
        /// Add records to stats.
        /// </summary>
        /// <param name="records">records to add</param>
        public void AddRecord(IEnumerable<DMSRecord> records)
        {
            foreach (DMSRecord r in records)
            {
                this.AddRecord(r);
            }
        }
        /// <summary>
        /// Add a single record to the stats.
        /// </summary>
        /// <param name="record">record to add</param>
        public void AddRecord(DMSRecord record)
        {
            // Defect columns are widened before the row is built, so every DEFECTn column the
            // record needs exists.
            ExpandDefectColumn(record.Defects.Count);
            AddRecordToTable(record);
        }
        /// <summary>
        /// Expands the number of trace columns in a table to include at least the number indicated.
        /// </summary>
        /// <param name="data">The data used in DStats</param>
        /// <param name="maxUDLIndex">The maximum trace number</param>
        private static void ExpandUDLColumn(DataTable data, int maxUDLIndex)
        {
            for (int t = 1; t <= maxUDLIndex; t++)
            {
                string traceColumn = string.Format("UDL{0}", t);
                if (!data.Columns.Contains(traceColumn))
                    data.Columns.Add(traceColumn, typeof(string));
            }
        }
        /// <summary>
        /// Checks for and adds new defect columns to the DataTable to acommodate for new defects.
        /// </summary>
        /// <param name="maxDefectIndex">The highest defect index that will be found in the data</param>
        private void ExpandDefectColumn(int maxDefectIndex)
        {
            // Returns at once when the table is already wide enough, so repeated records cost
            // nothing here.
            if (maxDefectIndex <= MaxDefectColumn) return;
            // No synchronization of DataTable because no in-place editing is used.
            for (int d = 1; d <= maxDefectIndex; d++)
            {
                // d + 1 creates columns from DEFECT2 up to DEFECT(max+1). For example, max 3 adds
                // DEFECT2 through DEFECT4, each paired with a DEFECTCNT column of type double.
                string colName = string.Format("DEFECT{0}", d + 1);
                string cntColName = string.Format("DEFECTCNT{0}", d + 1);
                if (!data.Columns.Contains(colName))
                {
                    data.Columns.Add(colName, typeof(string));
                    data.Columns.Add(cntColName, typeof(double));
                }
            }
            MaxDefectColumn = maxDefectIndex;
        }
        /// <summary>
        /// Adds a single DMS record to the end of the tabular retrieval results.
        /// </summary>
        /// <param name="record">The DMSRecord to add</param>
        private void AddRecordToTable(DMSRecord record)
        {
            DataRow r = data.NewRow();
            r[DDataColumn.PARTNO.ToString()] = record.PartNumber;
            r[DDataColumn.PROCESS.ToString()] = record.Process;
            r[DDataColumn.DATETIME.ToString()] = record.DateTimeDBStr;
            r[DDataColumn.SSIZE.ToString()] = record.SampleSize;
            r[DDataColumn.NCU.ToString()] = record.NCU;
            r[DDataColumn.SUMDEFECTS.ToString()] = record.SumDefects;
            r[DDataColumn.RTF.ToString()] = record.NoteFlag;
            r[DDataColumn.Note.ToString()] = record.NoteContents;
            string description = null;
            // EVENT is filled only when the short code has a description. Otherwise it stays
            // DBNull, and ShortEvent still holds the code.
            if (!string.IsNullOrEmpty(record.EventShort) && options?.EventDict.TryGetValue(record.EventShort, out description) == true)
            {
                r[DDataColumn.EVENT.ToString()] = description;
            }
            r[DDataColumn.ShortEvent.ToString()] = record.EventShort;
            foreach (KeyValuePair<int, string> trace in record.Trace)
            {
                // Each trace key must already have a UDL column, or the assignment throws.
                r[string.Format("UDL{0}", trace.Key)] = trace.Value;
            }
            // Defect count.
            for (int i = 0; i < record.Defects.Count; i++)
            {
                DefectEntry defect = record.Defects[i];
                string s = options.DefectCache[defect.Id]?.Description;
                // A defect with zero count or no description leaves its DEFECTn and DEFECTCNTn
                // columns empty. Positions keep the record's order, so gaps can appear.
                if (defect.Count > 0 && !string.IsNullOrEmpty(s))
                {
                    r[string.Format("DEFECT{0}", i + 1)] = s;
                    r[string.Format("DEFECTCNT{0}", i + 1)] = defect.Count;
                }
            }
            // Adds a new row built from r's values, not r itself.
            data.Rows.Add(r.ItemArray);
        }
        

        /// <summary>
        /// Values after General are distinct bits, so they can be combined. For example, Count |
        /// Percent is 5.
        /// </summary>
        public enum FormatType { General = 0, Count = 1, Cost = 2, Percent = 4, Sigma = 8, PPM = 16 };
        
        /// <summary>
        /// Describes various ways of grouping data, used to determine how reports are generated.
        /// </summary>
        enum GroupByMode { None, Day, Hour, Minute, Shift, Trace }

        /// <summary>
        /// Generates an empty DMS record table to be filled with record data.
        /// </summary>
        /// <param name="maxTrace">The maximum trace number</param>
        private static DataTable GenerateEmptyRecordTable(int maxTrace)
        {
            // Holds only the fixed columns and the trace columns. Defect columns are added later
            // by ExpandDefectColumn.
            DataTable t = new DataTable();
            t.Columns.Add(DDataColumn.PARTNO.ToString(), typeof(string));
            t.Columns.Add(DDataColumn.PROCESS.ToString(), typeof(string));
            t.Columns.Add(DDataColumn.DATETIME.ToString(), typeof(string));
            t.Columns.Add(DDataColumn.SSIZE.ToString(), typeof(double));
            t.Columns.Add(DDataColumn.NCU.ToString(), typeof(double));
            t.Columns.Add(DDataColumn.SUMDEFECTS.ToString(), typeof(double));
            t.Columns.Add(DDataColumn.EVENT.ToString(), typeof(string));
            t.Columns.Add(DDataColumn.ShortEvent.ToString(), typeof(string));
            t.Columns.Add(DDataColumn.Note.ToString(), typeof(string));
            t.Columns.Add(DDataColumn.RTF.ToString(), typeof(int));
            t.Columns.Add(DDataColumn.NCUCOST.ToString(), typeof(double));
            DStats.ExpandUDLColumn(t, maxTrace);
            return t;
        }
        
		// Custom retriever 'initializer'.  Used to produce a DStats object from a tool's data report onsetup of the tool's
		// custom retriever.  Typically used in 'Demo' mode.
		public static DStats GenerateDumbyStats(DRANERELMain main)
		{
			DataTable dt = new DataTable();
			dt.Columns.Add(DDataColumn.DEFECT1.ToString(), typeof(string));
			dt.Columns.Add(DDataColumn.DEFECTCNT1.ToString(), typeof(double));
			dt.Columns.Add(DDataColumn.SSIZE.ToString(), typeof(double));
			dt.Columns.Add(DDataColumn.UDL1.ToString(), typeof(string));
			dt.Columns.Add("UDL2", typeof(string));
			dt.Columns.Add("UDL3", typeof(string));
			dt.Columns.Add("UDL4", typeof(string));
			dt.Columns.Add("UDL5", typeof(string));
			dt.Columns.Add("UDL6", typeof(string));
			dt.Columns.Add(DDataColumn.PROCESS.ToString(), typeof(string));
			dt.Columns.Add(DDataColumn.PARTNO.ToString(), typeof(string));
            dt.Columns.Add(DDataColumn.DATETIME.ToString(), typeof(string));
			dt.Columns.Add(DDataColumn.EVENT.ToString(), typeof(string));
			dt.Columns.Add(DDataColumn.ShortEvent.ToString(), typeof(string));
			dt.Columns.Add(DDataColumn.NCU.ToString(), typeof(double));
			dt.Columns.Add(DDataColumn.NumberGood.ToString(), typeof(double));
			dt.Columns.Add(DDataColumn.SUMDEFECTS.ToString(), typeof(double));
            // Demo timestamps run from 100 minutes ago to 10 minutes ago in 10-minute steps,
            // oldest first.
            string timeval = DRANERELStrings.DateToStr(DateTime.Now.Subtract(new TimeSpan(0, 100, 0)));
            // Values follow the column order above. NumberGood is SSIZE minus NCU, for example
            // 10000 - 123 = 9877, and SUMDEFECTS equals DEFECTCNT1.
            dt.Rows.Add(new object[]
            {
				"Scratch", 123, 10000, "5446", "1", "WELDING", "123A", "1", "A. RODGERS", "DMS Process", "DMS Data", 	timeval, " ", " ", 123, 9877, 123
			});
            timeval = DRANERELStrings.DateToStr(DateTime.Now.Subtract(new TimeSpan(0, 90, 0)));
            dt.Rows.Add(new object[]
            {
				"Dent", 7, 1000, "0571", "1", "ASSEMBLY", "123A", "1", "A. RODGERS", "DMS Process", "DMS Data", 	        timeval, " ", " ", 7, 993, 7
			});
            timeval = DRANERELStrings.DateToStr(DateTime.Now.Subtract(new TimeSpan(0, 80, 0)));
            dt.Rows.Add(new object[]
            {
                "Scratch", 142, 1000, "0571", "1", "WELDING", "123A", "2", "A. RODGERS", "DMS Process", "DMS Data", 	    timeval, " ", " ", 142, 858, 142
            });
            timeval = DRANERELStrings.DateToStr(DateTime.Now.Subtract(new TimeSpan(0, 70, 0)));
            dt.Rows.Add(new object[]
            {
                "Cracked", 15, 1000, "5446", "1", "WELDING", "123B", "1", "A. RODGERS", "DMS Process", "DMS Data", 	    timeval, " ", " ", 15, 985, 15
            });
            timeval = DRANERELStrings.DateToStr(DateTime.Now.Subtract(new TimeSpan(0, 60, 0)));
            dt.Rows.Add(new object[]
            {
                "Dent", 39, 1000, "5446", "1", "WELDING", "123B", "1", "A. RODGERS", "DMS Process", "DMS Data", 	     timeval, " ", " ", 39, 961, 39
            });
            timeval = DRANERELStrings.DateToStr(DateTime.Now.Subtract(new TimeSpan(0, 50, 0)));
            dt.Rows.Add(new object[]
            {
				"Scratch", 154, 1000, "5446", "1", "WELDING", "123A", "1", "B. FAVRE", "DMS Process", "DMS Data", 	     timeval, " ", " ", 154, 846, 154
			});
            timeval = DRANERELStrings.DateToStr(DateTime.Now.Subtract(new TimeSpan(0, 40, 0)));
            dt.Rows.Add(new object[]
            {
                "Dent", 52, 1000, "5446", "2", "ASSEMBLY", "123B", "2", "A. RODGERS", "DMS Process", "DMS Data", 	     timeval, " ", " ", 52, 948, 52
            });
            timeval = DRANERELStrings.DateToStr(DateTime.Now.Subtract(new TimeSpan(0, 30, 0)));
            dt.Rows.Add(new object[]
            {
                "Cracked", 41, 1000, "5446", "1", "ASSEMBLY", "123B", "2", "B. FAVRE", "DMS Process", "DMS Data", 	    timeval, " ", " ", 41, 959, 41
            });
            timeval = DRANERELStrings.DateToStr(DateTime.Now.Subtract(new TimeSpan(0, 20, 0)));
            dt.Rows.Add(new object[]
            {
                "Scratch", 146, 1000, "5446", "1", "ASSEMBLY", "123B", "2", "B. FAVRE", "DMS Process", "DMS Data", 	    timeval, " ", " ", 146, 854, 146
            });
            timeval = DRANERELStrings.DateToStr(DateTime.Now.Subtract(new TimeSpan(0, 10, 0)));
            dt.Rows.Add(new object[]
            {
				"Dent", 14, 1000, "5446", "2", "ASSEMBLY", "123B", "2", "B. FAVRE", "DMS Process", "DMS Data", 	        timeval, " ", " ", 14, 986, 14
			});

            // PARTNO and PROCESS here match the PARTNO and PROCESS column values in every demo
            // row.
            DStatsOptions stats = new DStatsOptions
            {
                Main = main,
                RetrievalInfo = new Dictionary<string, object>()
                {
                    { DRetrItem.Period.ToString(), "4096|0|0|0" },
                    { DRetrItem.FilterName.ToString(), "My filter" }
                },
                StandardInfo = new Dictionary<string, object>()
                {
                    { DStdItem.PARTNO.ToString(), "DMS Data" },
                    { DStdItem.PROCESS.ToString(), "DMS Process" },
                    { DStdItem.LGATE.ToString(), "0" },
                    { DStdItem.UGATE.ToString(), "5" },
                    { DStdItem.GYIELD.ToString(), "95" },
                    { DStdItem.AYIELD.ToString(), "80" }
                },
                StatKey = "dstatdemo"
            };

            return new DStats(stats, dt);
        }

    }
}

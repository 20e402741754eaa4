using System;
using System.Collections.Generic;
using System.Linq;
using JalleRio;
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data;
using JalleRio.Retrieval.Data.Models;
using Tests.Support;
using Xunit;

namespace Tests.Core
{
    /// <summary>Retrieval SQL from the generators and their fragments.</summary>
    public class RetrievalSqlTests
    {
        /// <summary>
        /// Shared by all the tests. The tests only emit SQL through it and never run a query.
        /// </summary>
        static readonly TestDb Db = new TestDb("retrievalsql");

        [Fact]
        public void SpcGeneratorJoinsFragmentsOrderAndLimit()
        {
            var cfg = new HSICfg();
            // The forced counts fix the select list at 3 data columns and 2 traces, so the
            // expected text does not depend on the schema.
            var g = new SPCSqlGenerator(Db.Ado, cfg) { ForcedMaxDataColumn = 3, ForcedMaxTrace = 2, MaxCount = 10, IncludeNote = true };
            g.AddWhereFragment(new PeriodFragment(cfg, true, "4096|0|0|0", new DateTime(2024, 5, 15)));
            // The quote in the part name is doubled in the SQL.
            g.AddWhereFragment(new SPCStdFragment(Db.Ado, cfg, new SPCStandardKey("A'B")));
            g.AddWhereFragment(new BypassFragment(BypassFragment.BypassMode.NotBypassed, true));
            g.SetOrderBy(DataOrderBy.DefaultSPC(cfg));

            // Fragments are wrapped in parentheses and joined with "and" in the order they were
            // added. MaxCount becomes "Limit 0, 10", and the text ends with a newline.
            Assert.Equal(string.Join(Environment.NewLine,
                "Select",
                "VDATA.PARTNO, VDATA.DATETIME, EVENT, CAUSE, ACTIONTAKEN, SUBSIZE, VFLAGS, VDATA.RTF, BYPASS, UDL1, UDL2, DATA1, DATA2, DATA3, Concat(S1, S2, S3, S4, S5, S6, S7, S8) as NOTE",
                "From", "VDATA", "Left Outer Join", "VNOTE", "on",
                "VDATA.PARTNO = VNOTE.PARTNO and VDATA.DATETIME = VNOTE.DATETIME",
                "Where",
                "(VDATA.DATETIME >= '2024051500000000' AND VDATA.DATETIME <= '2024051523595999') and (VDATA.PARTNO = 'A''B') and (BYPASS = 0)",
                "Order By", "VDATA.PARTNO Asc, VDATA.DATETIME Asc",
                "Limit 0, 10", ""), g.Emit());
        }

        [Fact]
        public void AuxTableJoinsOnlyWhenAColumnNeedsIt()
        {
            var cfg = new HSICfg();
            // More than 8 data values or more than 6 traces live in the aux table.
            Assert.DoesNotContain("VDAT_AUX", new SPCSqlGenerator(Db.Ado, cfg) { ForcedMaxDataColumn = 8, ForcedMaxTrace = 6 }.Emit());
            Assert.Contains("Left Outer Join" + Environment.NewLine + "VDAT_AUX", new SPCSqlGenerator(Db.Ado, cfg) { ForcedMaxDataColumn = 9, ForcedMaxTrace = 6 }.Emit());

            var d = new DMSSqlGenerator(Db.Ado, cfg) { ForcedMaxTrace = 7 };
            d.AddWhereFragment(new DMSPartProcFilterFragment(Db.Ado, cfg, "box*", null));
            // DistinctStd selects and groups only the key columns and leaves out the aux join,
            // even with 7 traces. The full emit does join it.
            string distinct = d.Emit(EmitType.DistinctStd);
            Assert.StartsWith("Select" + Environment.NewLine + "DDATA.PARTNO, DDATA.PROCESS" + Environment.NewLine, distinct);
            // * becomes %, and the filter value is upper-cased to match the trimmed, upper-cased
            // column.
            Assert.Contains("(RTRIM(UPPER(DDATA.PARTNO)) like 'BOX%')", distinct);
            Assert.Contains("Group By DDATA.PARTNO, DDATA.PROCESS", distinct);
            Assert.DoesNotContain("DDAT_AUX", distinct);
            Assert.Contains("DDATA.PROCESS = PROCESSAUX", d.Emit());
        }

        [Fact]
        public void NotBypassedMeansWhatTheDefaultFilterKeeps()
        {
            foreach (bool spc in new[] { true, false })
            {
                string bypass;
                MultRetrieval.GetWhereFromFilter(spc, new System.Collections.Generic.List<MultFilter>(), out bypass);
                // The NotBypassed fragment must give the same clause as the default filter, for
                // both SPC and DMS.
                Assert.Equal(bypass, new BypassFragment(BypassFragment.BypassMode.NotBypassed, spc).Emit());
                Assert.NotEqual(bypass, new BypassFragment(BypassFragment.BypassMode.Bypassed, spc).Emit());
            }
        }

        [Fact]
        public void FiltersGiveTheirSql()
        {
            var cfg = new HSICfg();
            // DMS: "EVENT = *" takes back an earlier "EVENT <> *", here the first row, with its join word.
            var dms = new OldFilter(Db.Ado, cfg, new List<string> { "4|-|NE|-|*|-|AND|-|", "0|-|EQ|-|BOX|-|AND|-|", "4|-|EQ|-|*|-||-|" }, "DDATA", "DDAT_AUX", false);
            Assert.Equal("DDATA.PARTNO = 'BOX' AND DDATA.EVENT = '*'", dms.FilterContents());

            // An aux trace that does not contain a value also matches rows without an aux row.
            var aux = new OldFilter(Db.Ado, cfg, new List<string> { "1006|-|DC|-|x|-||-|" }, "VDATA", "VDAT_AUX", true);
            Assert.Equal("(VDAT_AUX.UDL7 NOT LIKE '%x%' Or UDL7 Is NULL)", aux.FilterContents());

            // A quick filter may put the operator right after the field.
            MultFilter quick = new LegacyFilterManager(Db.Ado, cfg).FilterList(Db.Ado, cfg, "{UDL7<>'A' AND PARTNO = 'B'}", true).Single();
            Assert.Equal("UDL7<>'A' AND PARTNO = 'B'", quick.Sql);
            // UDL7 is past the six main-table traces, so the filter is marked as needing the aux
            // table.
            Assert.True(quick.AuxFilter);
        }
    }
}

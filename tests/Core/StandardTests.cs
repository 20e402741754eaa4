using System.Globalization;
using System.Linq;
using System.Threading;
using JalleRio;
using JalleRio.Retrieval;
using Tests.Support;
using Xunit;

namespace Tests.Core
{
    /// <summary>SPC and DMS standards, processes and the defect list.</summary>
    public class StandardTests
    {
        readonly TestDb db = new TestDb("standards");
        readonly HSICfg cfg;

        public StandardTests()
        {
            // The constructor runs before each test and creates only the standard, process,
            // procedure-defect and defect-list tables.
            cfg = CfgTables.Create(db, TableName.Vstds, TableName.Dstds, TableName.Dproc, TableName.Dprocdl, TableName.Dmdl);
        }

        [Fact]
        public void StandardsProcessesAndDefectsAreStoredAndLoaded()
        {
            var std = new SPCStandard(db.Ado, cfg, false) { PartNo = "SHAFT-1", Description = "Shaft", SubGroupSize = 3, NumDecimals = 2, LowerSpec = 9.5, UpperSpec = 10.5 };
            Assert.True(std.StoreStandard());
            // The lookup ignores case, so "shaft-1" loads the standard that was stored as
            // "SHAFT-1".
            var spc = new SPCStandard(db.Ado, cfg, "shaft-1");
            Assert.Equal("SHAFT-1", spc.PartNo);
            Assert.Equal(3, spc.SubGroupSize);
            Assert.Equal(10.5, spc.UpperSpec);
            spc.UpperSpec = 10.6;
            Assert.True(spc.StoreStandard());
            Assert.Equal(10.6, new SPCStandard(db.Ado, cfg, "SHAFT-1").UpperSpec);
            // Storing the edited standard replaced its row instead of adding one, so the list
            // still holds one entry.
            Assert.Equal("SHAFT-1=Shaft", SPCStandard.List(db.Ado, cfg, 0).Select(x => x.Partnumber + "=" + x.Description).Single());

            var defects = new DMDLManager(db.Ado, cfg);
            Assert.True(defects.AddDefect(1, "Scratch", 2.5));
            Assert.True(defects.AddDefect(2, "Dent", 1));
            DefectCache cache = defects.GetCache();
            // The cache can be looked up by upper-case label as well as by ID.
            Assert.Equal(2, cache["DENT"].ID);
            Assert.Equal(2.5, cache[1].Cost);
            Assert.Equal(2, defects.GetMaxDefectID());

            Assert.True(new DMSStandard(db.Ado, cfg, "PAINT") { Memo = "paint line" }.StoreStandard());
            Assert.True(new DMSStandard(db.Ado, cfg, "BOX", "PAINT") { SampleSize = 50, NCUCost = 3 }.StoreStandard());
            Assert.Equal("paint line", new DMSStandard(db.Ado, cfg, "PAINT").Memo);
            // Part and process are also found in lower case.
            var dms = new DMSStandard(db.Ado, cfg, "box", "paint");
            Assert.Equal(50, dms.SampleSize);
            Assert.Equal(3, dms.NCUCost);
            // Only PAINT counts as a process; storing BOX under PAINT adds no process of its own.
            Assert.Equal("PAINT", DMSProcess.getAllProcesses(db.Ado, cfg, "").Single().Process);

            // The defect list of a process keeps the order it was given in.
            DMSProcess.SetProcessDefects(db.Ado, cfg, "PAINT", new[] { 2, 1 });
            Assert.Equal(new[] { 2, 1 }, DMSProcess.GetDefectIDsForProcess(db.Ado, cfg, "PAINT"));
            Assert.Equal(new[] { "Dent", "Scratch" }, DMSProcess.GetDefectLabelsForProcess(db.Ado, cfg, "PAINT"));
        }

        [Fact]
        public void StoreRulesRefuseOrConvert()
        {
            // A range chart needs subgroups of more than one value.
            var single = new SPCStandard(db.Ado, cfg, false) { PartNo = "PIN", SubGroupSize = 1, Rangechart = SPCStandard.RngeChtType.RangeChart };
            // The store is refused before anything is written, as Exists below confirms.
            Assert.False(single.StoreStandard());
            string error;
            Assert.True(single.TryGetError(out error, true));
            Assert.False(SPCStandard.Exists(db.Ado, cfg, "PIN", 0));

            var defects = new DMDLManager(db.Ado, cfg);
            Assert.True(defects.AddDefect(1, "Scratch", 2.5));
            // A second defect with ID 1 is refused, and the out overload gives the reason.
            Assert.False(defects.AddDefect(1, "Other", 1, out error));
            Assert.NotNull(error);

            // Yields are stored negated in the gate columns and read back as yields.
            new DMSStandard(db.Ado, cfg, "BOX", "PAINT") { YieldMode = true, GoalYield = 98, AcceptableYield = 95 }.StoreStandard();
            var back = new DMSStandard(db.Ado, cfg, "BOX", "PAINT");
            Assert.True(back.YieldMode);
            Assert.Equal(98, back.GoalYield);
            Assert.Equal(95, back.AcceptableYield);
            // In yield mode the high gate holds a sentinel instead of a limit.
            Assert.True(DRANERELMath.IsSentinel(back.HighGate));
        }

        [Fact]
        public void FractionalValuesAreStoredUnderACommaCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // de-DE writes 9.5 as "9,5", so the values must store and read back the same whatever
            // the thread culture is.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                Assert.True(new SPCStandard(db.Ado, cfg, false) { PartNo = "ROD", SubGroupSize = 3, LowerSpec = 9.5, UpperSpec = 10.5 }.StoreStandard());
                var rod = new SPCStandard(db.Ado, cfg, "ROD");
                Assert.Equal(9.5, rod.LowerSpec);
                rod.UpperSpec = 10.75;
                Assert.True(rod.StoreStandard());
                Assert.Equal(10.75, new SPCStandard(db.Ado, cfg, "ROD").UpperSpec);

                var defects = new DMDLManager(db.Ado, cfg);
                Assert.True(defects.AddDefect(1, "Scratch", 2.5));
                Assert.Equal(2.5, defects.GetCache()[1].Cost);
                Assert.True(defects.UpdateDefect(1, "Scratch", 3.25));
                Assert.Equal(3.25, defects.GetCache()[1].Cost);

                Assert.True(new DMSStandard(db.Ado, cfg, "BOX", "PAINT") { SampleSize = 50, NCUCost = 2.5 }.StoreStandard());
                Assert.Equal(2.5, new DMSStandard(db.Ado, cfg, "BOX", "PAINT").NCUCost);
            }
            finally
            {
                // Restored in finally so that a failed assertion does not leave later tests on the
                // comma culture.
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ScaleIntervalKeepsZeroNegativeAndEqualLimits()
        {
            // The limits are passed high first; zero and negative limits come back unchanged.
            Assert.Equal(new[] { 100.0, 0.0 }, SPCStandard.CalcInterval(100, 0));
            Assert.Equal(new[] { -10.0, -50.0 }, SPCStandard.CalcInterval(-10, -50));
            // Equal limits take an interval of 1 rather than recursing without end.
            var flat = new SPCStandard(db.Ado, cfg, false) { ScaleLow = 5, ScaleHigh = 5 };
            flat.SetInterval();
            Assert.Equal(5, flat.ScaleHigh);
            Assert.Equal(5, flat.ScaleLow);
        }
    }
}

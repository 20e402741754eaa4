using System.Collections.Generic;
using System.Linq;
using JalleRio;
using JalleRio.Charting.Models;
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data;
using JalleRio.Retrieval.Data.Models;
using Tests.Support;
using Xunit;

namespace Tests.Core
{
    /// <summary>Reading SPC and DMS records back from the database.</summary>
    public class RecordReadTests
    {
        readonly TestDb db = new TestDb("recordread");
        readonly HSICfg cfg;

        public RecordReadTests()
        {
            cfg = CfgTables.Create(db, TableName.Vdata, TableName.Vdat_aux, TableName.Vnote, TableName.Tracemst, TableName.Eventca,
                TableName.Cause, TableName.Action, TableName.Ddata, TableName.Ddat_aux, TableName.Dnote, TableName.Dmdl, TableName.Event, TableName.Dfilter);
            new DMDLManager(db.Ado, cfg).AddDefect(1, "Scratch", 2.5);
        }

        void StoreSpc(string dt, params double[] values)
        {
            var d = new SPCData(db.Ado, cfg) { PartNo = "SHAFT-1", Datetime = dt, Note = "n" + values.Length };
            for (int i = 0; i < values.Length; i++) d.SetData(i + 1, values[i]);
            Assert.Equal(StoreResult.Success, d.StoreData(0, DuplicateAction.Return));
        }

        void StoreDms(string part, string dt, int defect, int count)
        {
            var d = new DMSData(db.Ado, cfg) { PartNo = part, Process = "PAINT", Datetime = dt, SampleSize = 50 };
            d.SetDefectID(1, defect);
            d.SetDefectCount(1, count);
            Assert.Equal(StoreResult.Success, d.StoreData(DuplicateAction.Return));
        }

        [Fact]
        public void ReadersGiveBackStoredSubgroupsAndDefects()
        {
            // A subgroup of 3 (no aux row) and one of 10 (DATA9 and up in the aux table) come back
            // in one query.
            StoreSpc("20240515103000", 10.1, 10.3, 9.9);
            StoreSpc("20240515110000", 10, 10.1, 10.2, 10.3, 10.4, 10.5, 10.6, 10.7, 10.8, 10.9);
            var g = new SPCSqlGenerator(db.Ado, cfg) { IncludeNote = true };
            g.SetOrderBy(DataOrderBy.DefaultSPC(cfg));
            var records = new SPCRecordDBReader(db.Ado).Read(g.Emit()).ToList();

            Assert.Equal(new[] { "20240515103000000", "20240515110000000" }, records.Select(x => x.DateTimeDBStr));
            Assert.Equal(new double?[] { 10.1, 10.3, 9.9 }, records[0].Data);
            Assert.Equal(10, records[1].SubgroupSize);
            Assert.Equal(10.9, records[1].Data[9]);
            Assert.Equal("n10", records[1].NoteContents);

            var one = new SPCSingleRecordRetriever(db.Ado, cfg).Retrieve(new SPCStandardKey("SHAFT-1"), "2024051510300000");
            Assert.Equal(3, one.Data.Count);
            Assert.Equal(new[] { "SHAFT-1" }, new DataTableStandardRetriever(db.Ado, cfg, true, false) { Period = "8192|0|0|0" }.GetKeys());

            StoreDms("BOX", "20240515103000", 1, 3);
            var dms = new DMSSingleRecordRetriever(db.Ado, cfg).Retrieve(new DMSPartProcKey("BOX", "PAINT"), "2024051510300000");
            Assert.Equal(50, dms.SampleSize);
            Assert.Equal(3, dms.SumDefects);
            Assert.Equal(1, dms.Defects.Single().Id);
        }

        [Fact]
        public void SpcMostRecentTraceKeepsThePartsWithTheNewestTraceValue()
        {
            string[][] rows = { new[] { "SHAFT-1", "20240515103000", "line a" }, new[] { "SHAFT-2", "20240515110000", "line b" } };
            foreach (var r in rows)
            {
                var d = new SPCData(db.Ado, cfg) { PartNo = r[0], Datetime = r[1] };
                d.SetData(1, 10);
                d.SetUDL(1, r[2]);
                Assert.Equal(StoreResult.Success, d.StoreData(0, DuplicateAction.Return));
            }
            // The newest SPC record's trace 1 is "line b", so only its part is kept.
            var retriever = new DataTableStandardRetriever(db.Ado, cfg, true, false) { Period = "8192|0|0|0",
                StdSettings = new StandardSettings { Mode = RetrievalMode.FilteredMostRecentTrace, MostRecentTraceIdx = 1 },
                Filters = new List<MultFilter> { new MultFilter("", "", "", false, new List<string>()) } };
            Assert.Equal(new[] { "SHAFT-2" }, retriever.GetKeys());
        }

        [Fact]
        public void DmsRetrievalTakesTheKeysTheStandardRetrieverGives()
        {
            StoreDms("BOX", "20240515103000", 1, 3);
            StoreDms("LID", "20240515103000", 1, 4);
            var keys = new DataTableStandardRetriever(db.Ado, cfg, false, false) { Period = "8192|0|0|0" }.GetKeys();
            Assert.Equal(new[] { "BOX\tPAINT", "LID\tPAINT" }, keys.OrderBy(x => x));

            var choices = new RetrChoices(false) { Period = "8192|0|0|0" };
            choices.StandardSettings = new StandardSettings { Mode = RetrievalMode.StaticMostRecent, Keys = new List<string> { "LID\tPAINT" } };
            var handler = new RetrievalHandlerDMS(db.Ado, cfg, new LegacyFilterManager(db.Ado, cfg));
            handler.LoadRetrChoices(choices);
            var lid = handler.Execute().Single();
            Assert.Equal("LID", lid.PartNumber);
            Assert.Equal(4, lid.SumDefects);
        }
    }
}

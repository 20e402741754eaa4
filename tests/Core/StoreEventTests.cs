using System;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Threading;
using JalleRio;
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data;
using JalleRio.Retrieval.Data.Models;
using Tests.Support;
using Xunit;

namespace Tests.Core
{
    /// <summary>Storing and editing one inspection event, with its audit row.</summary>
    public class StoreEventTests
    {
        readonly TestDb db = new TestDb("storeevent");
        readonly HSICfg cfg;

        public StoreEventTests()
        {
            cfg = CfgTables.Create(db, TableName.Vdata, TableName.Vdat_aux, TableName.Vnote, TableName.Vmon, TableName.Vmon_aux,
                TableName.Tracemst, TableName.Eventca, TableName.Cause, TableName.Action, TableName.Audittrl,
                TableName.Ddata, TableName.Ddat_aux, TableName.Dnote, TableName.Dmdl, TableName.Event);
        }

        SPCData Spc(params double[] values)
        {
            // Datetime is given to the second in 14 digits; the stored key has two more digits, as
            // "2024051510300000" below shows.
            var d = new SPCData(db.Ado, cfg) { PartNo = "SHAFT-1", Datetime = "20240515103000" };
            // Data slots are numbered from 1.
            for (int i = 0; i < values.Length; i++) d.SetData(i + 1, values[i]);
            return d;
        }

        [Fact]
        public void StoreThenEditOneEventAndAuditIt()
        {
            var spc = Spc(10.1, 10.3, 9.9);
            spc.SetUDL(1, "line a");
            spc.SetUDL(7, "lot 7");
            spc.Note = "first";
            Assert.Equal(StoreResult.Success, spc.StoreData(0, DuplicateAction.Return));
            spc.SetData(2, 11.5);
            spc.Note = "changed";
            Assert.Equal(StoreResult.Success, spc.Update(false));

            var back = new SPCSingleRecordRetriever(db.Ado, cfg) { IncludeNote = true }.Retrieve(new SPCStandardKey("SHAFT-1"), "2024051510300000");
            Assert.Equal(new double?[] { 10.1, 11.5, 9.9 }, back.Data);
            Assert.Equal("changed", back.NoteContents);
            // Trace labels are stored in upper case; UDL 7 goes to the auxiliary table instead of
            // Trace.
            Assert.Equal("LINE A", back.Trace[1]);
            Assert.Equal("LOT 7", db.Ado.ExecuteScalarString("Select UDL7 From VDAT_AUX"));

            // The defect-list row exists first; the event names it by label here and by ID 1 in
            // the update.
            new DMDLManager(db.Ado, cfg).AddDefect(1, "Scratch", 2.5);
            var dms = new DMSData(db.Ado, cfg) { PartNo = "BOX", Process = "PAINT", Datetime = "20240515103000", SampleSize = 50 };
            dms.SetDefectID(1, "Scratch");
            dms.SetDefectCount(1, 3);
            Assert.Equal(StoreResult.Success, dms.StoreData(DuplicateAction.Return));
            dms.SampleSize = 40;
            dms.SetDefectID(1, 1);
            dms.SetDefectCount(1, 5);
            Assert.Equal(StoreResult.Success, dms.Update());
            var dmsBack = new DMSSingleRecordRetriever(db.Ado, cfg).Retrieve(new DMSPartProcKey("BOX", "PAINT"), "2024051510300000");
            Assert.Equal(40, dmsBack.SampleSize);
            // The update replaced the count instead of adding a second defect row.
            Assert.Equal(5, dmsBack.Defects.Single().Count);

            var audit = new AuditCommon(db.Ado, db.Settings);
            // Prep only stages the row; Write adds the reason and stores it.
            audit.Prep(AuditType.SPCData, "SPC MANAGER", "1", "VDATA", "Change", "SHAFT-1", "DATA2 10.3 -> 11.5");
            Assert.True(audit.Write("typo"));
            DataRow row = db.Ado.GetDataTable("Select * From " + db.Settings.AuditTableName).Rows.Cast<DataRow>().Single();
            Assert.Equal("SPC Data", row["AUDIT_TYPE"].ToString().Trim());
            // Two spaces separate the change text from the reason.
            Assert.Equal("DATA2 10.3 -> 11.5  Reason: typo", row["CHANGES"].ToString().Trim());
        }

        [Fact]
        public void FractionalValuesAreStoredUnderACommaCulture()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var spc = Spc(10.25, 9.75);
                Assert.Equal(StoreResult.Success, spc.StoreData(0, DuplicateAction.Return));
                spc.SetData(2, 9.5);
                Assert.Equal(StoreResult.Success, spc.Update(false));
                Assert.Equal(new double?[] { 10.25, 9.5 }, new SPCSingleRecordRetriever(db.Ado, cfg).Retrieve(new SPCStandardKey("SHAFT-1"), "2024051510300000").Data);

                // A fractional sample size is kept as it is, on store and on update.
                var dms = new DMSData(db.Ado, cfg) { PartNo = "BOX", Process = "PAINT", Datetime = "20240515103000", SampleSize = 12.5 };
                Assert.Equal(StoreResult.Success, dms.StoreData(DuplicateAction.Return));
                dms.SampleSize = 7.5;
                Assert.Equal(StoreResult.Success, dms.Update());
                // The column is read raw so that no retriever formatting can hide a
                // comma-formatted value.
                Assert.Equal(7.5, Convert.ToDouble(db.Ado.GetDataTable("Select SSIZE From DDATA").Rows[0][0]));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void DuplicateKeyFollowsTheDuplicateAction()
        {
            Assert.Equal(StoreResult.Success, Spc(1).StoreData(0, DuplicateAction.Return));
            Assert.Equal(StoreResult.Duplicate, Spc(2).StoreData(0, DuplicateAction.Return));
            // Skip reports success but keeps the first row, whose DATA1 is still 1.
            Assert.Equal(StoreResult.Success, Spc(3).StoreData(0, DuplicateAction.Skip));
            Assert.Equal("1", db.Ado.ExecuteScalarString("Select DATA1 From VDATA"));

            // Increment moves the time on by the smallest gap of the time resolution (1 s).
            var moved = Spc(4);
            Assert.Equal(StoreResult.Success, moved.StoreData(0, DuplicateAction.Increment));
            // 103000 became 103001, one second later, shown in the 16-digit stored form.
            Assert.Equal("2024051510300100", moved.Datetime);
            Assert.Equal(StoreResult.Success, Spc(5).StoreData(0, DuplicateAction.Replace));
            // Replace overwrote the 103000 row with 5; the moved row keeps 4 at 103001.
            Assert.Equal(new[] { "5", "4" }, db.Ado.GetDataTable("Select DATA1 From VDATA Order By DATETIME").Rows.Cast<DataRow>().Select(x => x[0].ToString()));

            var dms = new DMSData(db.Ado, cfg) { PartNo = "BOX", Process = "PAINT", Datetime = "20240515103000", SampleSize = 5 };
            Assert.Equal(StoreResult.Success, dms.StoreData(DuplicateAction.Return));
            // Storing the same object a second time is also a duplicate.
            Assert.Equal(StoreResult.Duplicate, dms.StoreData(DuplicateAction.Return));

            // Nothing is written without a part number (SPC) or a process (DMS).
            Assert.Equal(StoreResult.Error, new SPCData(db.Ado, cfg).StoreData(0, DuplicateAction.Return));
            Assert.Equal(StoreResult.Error, new DMSData(db.Ado, cfg) { PartNo = "BOX" }.StoreData(DuplicateAction.Return));
        }
    }
}

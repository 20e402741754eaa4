using System;
using System.Data;
using System.IO;
using System.Linq;
using JalleRio;
using JalleRio.ImportExport;
using JalleRio.Retrieval;
using Tests.Support;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// Priority lists, stored reports, the .cpz inspection file, inspection sessions
    /// and the audit trail, each in tables made as TCUtil makes them.
    /// </summary>
    public class ReportStoreTests
    {
        private const string user = "SPC MANAGER";

        [Fact]
        public void PriorityListTakesAPartOnceAndDeletesIt()
        {
            var db = new TestDb("lc_store");
            var cfg = CfgTables.Create(db, TableName.Vpri, TableName.Dpri);

            // Default widths (part 30, process 14): the lists are kept in fixed-width fields.
            foreach (string part in new[] { "PART-1", "PART-2", "PART-1" })
                HSIPriority.AddItem(db.Ado, cfg, user, part, null, true);
            HSIPriority.AddItem(db.Ado, cfg, user, "PART-1", "OP10", false);
            HSIPriority.AddItem(db.Ado, cfg, user, "PART-1", "OP20", false);
            Assert.Equal(new[] { "PART-1", "PART-2" }, HSIPriority.GetList(db.Ado, cfg, user, true));

            HSIPriority.DeleteItem(db.Ado, cfg, "PART-1", null, true);
            HSIPriority.DeleteItem(db.Ado, cfg, "PART-1", "OP10", false);
            Assert.Equal(new[] { "PART-2" }, HSIPriority.GetList(db.Ado, cfg, user, true));
            Assert.Equal(new[] { "PART-1\tOP20" }, HSIPriority.GetList(db.Ado, cfg, user, false));
        }

        [Fact]
        public void PriorityListsSpanRowsAndOtherWidthsUseSeparators()
        {
            var db = new TestDb("lc_store");
            db.Run("INSERT INTO HSICFG VALUES (2, 3, 'expanded_db_psd', '40')", db.Name);
            var cfg = CfgTables.Create(db, TableName.Vpri, TableName.Dpri);
            var parts = Enumerable.Range(10, 12).Select(i => "P" + i).ToArray();

            // Fixed width: ten parts to a row.
            Assert.True(HSIPriority.SetList(db.Ado, cfg, "U1", true, parts));
            Assert.Equal(parts, HSIPriority.GetList(db.Ado, cfg, "U1", true));
            Assert.Equal(2, db.Ado.ExecuteCount("*", "VPRI", "USERNAME = 'U1'"));

            // Part width 40: part and process end with separators.
            var wide = new HSICfg(db.Ado, "2", db.Settings.ConfigTableName, db.Folder + "/", db.Folder + "/");
            HSIPriority.AddItem(db.Ado, wide, "U2", "PART-2", "OP20", false);
            HSIPriority.AddItem(db.Ado, wide, "U2", "PART-1", "OP10", false);
            Assert.Equal("PART-2\x1EOP20\x1DPART-1\x1EOP10\x1D", db.Ado.ExecuteScalarString("SELECT S1 FROM DPRI WHERE USERNAME = 'U2'"));
            Assert.Equal(new[] { "PART-2/OP20" },
                HSIPriority.GetList(db.Ado, wide, "U2", false, true, "2").Select(x => x.Partnumber + "/" + x.Item2));
            Assert.True(HSIPriority.DeleteList(db.Ado, wide, "U2", false));
            Assert.Empty(HSIPriority.GetList(db.Ado, wide, "U2", false));
        }

        [Fact]
        public void StoredReportIsInsertedUpdatedReadAndDeleted()
        {
            var db = new TestDb("lc_store");
            var cfg = CfgTables.Create(db, TableName.Hsirpt);
            var report = new HSIReport(db.Ado, cfg, user);

            Assert.Equal("", report.Upsert("Line 'A'", HSIReportType.Dynamic, "first"));
            Assert.Equal("", report.Upsert("Line 'A'", HSIReportType.Dynamic, "<x>it's a back\\slash</x>"));
            Assert.True(report.Exists("Line 'A'", HSIReportType.Dynamic));
            Assert.False(report.Exists("Line 'A'", HSIReportType.PlannedInspection));
            Assert.Equal("<x>it's a back\\slash</x>", report.GetText("Line 'A'", HSIReportType.Dynamic, true));
            HSIReport.Item item = report.GetItems(HSIReportType.Dynamic).Single();
            Assert.Equal(user, item.LastEditBy);
            Assert.NotNull(item.LastUsed);

            Assert.True(report.Delete("Line 'A'", HSIReportType.Dynamic));
            Assert.False(report.Exists("Line 'A'", HSIReportType.Dynamic));
            Assert.Equal("", report.GetText("Line 'A'", HSIReportType.Dynamic));
            Assert.False(report.Delete("Line 'A'", HSIReportType.Dynamic));
            Assert.Equal("Name cannot be empty", report.Upsert("", HSIReportType.Dynamic, "x"));
        }

        [Fact]
        public void PlannedInspectionsBeforeTheDateGoWithTheirUserLists()
        {
            var db = new TestDb("lc_store");
            var cfg = CfgTables.Create(db, TableName.Hsirpt);
            var report = new HSIReport(db.Ado, cfg, user);
            foreach (var plan in new[] { Tuple.Create("Old", "20200101"), Tuple.Create("New", "20300101"), Tuple.Create("Undated", " ") })
            {
                report.Upsert(plan.Item1, HSIReportType.PlannedInspection, "<plan/>");
                report.UpdateBonus(plan.Item1, HSIReportType.PlannedInspection, plan.Item2, false);
                report.Upsert(plan.Item1, HSIReportType.PlannedInspUserList, user);
            }

            Assert.Equal(1, report.DeletePlannedInspections(new DateTime(2026, 1, 1)));
            Assert.Equal(new[] { "New", "Undated" }, report.GetNames(HSIReportType.PlannedInspection).OrderBy(x => x));
            Assert.Equal(new[] { "New", "Undated" }, report.GetNames(HSIReportType.PlannedInspUserList).OrderBy(x => x));
        }

        [Fact]
        public void PlannedInspectionLiveCodeUnescapesOnlyItsPreScript()
        {
            var db = new TestDb("lc_store");
            var cfg = CfgTables.Create(db, TableName.Hsirpt);
            var report = new HSIReport(db.Ado, cfg, user);
            report.Upsert("Gauge", HSIReportType.MobilePublishedXML, "<page><preScript>beep</preScript><defect>Cut &amp; dent</defect></page>");
            report.Upsert("Gauge", HSIReportType.InspectionCombinedXML, "<inspection><UDLPage>1</UDLPage><UDLDesc>2</UDLDesc></inspection>");
            PlannedInspection plan = PlannedInspection.Create(db.Ado, cfg, new HSIUser(db.Ado, 1, "HSICFG"), "Plan");
            plan.inspectionName = "Gauge";
            plan.traceabilityValues[5] = "lot";
            Assert.Equal("<page><preScript>beep&cr& set the cUDL5 of card \"DE\" to \"lot\"</preScript><defect>Cut &amp; dent</defect></page>\u001E", plan.ToLiveCode());
        }

        [Fact]
        public void InspectionTravelsThroughACpzFileWithItsDeviceProfile()
        {
            var db = new TestDb("lc_store");
            var cfg = CfgTables.Create(db, TableName.Hsirpt, TableName.Hsiscripts);
            var report = new HSIReport(db.Ado, cfg, user);
            report.Upsert("Gauge 'A'", HSIReportType.InspectionCombinedXML, "<inspection name=\"Gauge 'A'\"><ni DeviceProfile=\"Caliper/1\"/></inspection>");
            report.Upsert("Caliper/1", HSIReportType.RS232DeviceProfile, "{\"baud\":9600}");
            string cpz = Path.Combine(db.Folder, "gauge.cpz");

            Assert.Equal("", ImportExportInspection.Export("Gauge 'A'", cpz, db.Ado, cfg, user));
            Assert.Equal("Gauge 'A'", ImportExportInspection.InspNameFromCPZ(cpz));

            // Into another database, under a new name; the profile keeps its own name.
            var other = new TestDb("lc_store2");
            var otherCfg = CfgTables.Create(other, TableName.Hsirpt, TableName.Hsiscripts);
            var otherReport = new HSIReport(other.Ado, otherCfg, user);
            InspImportResult result = ImportExportInspection.Import(cpz, "Gauge B", other.Folder, other.Ado, otherCfg, user);
            Assert.False(result.HasError, result.error);
            Assert.Equal("<inspection name=\"Gauge B\"><ni DeviceProfile=\"Caliper/1\"/></inspection>",
                otherReport.GetText("Gauge B", HSIReportType.InspectionCombinedXML));
            Assert.Equal("{\"baud\":9600}", otherReport.GetText("Caliper/1", HSIReportType.RS232DeviceProfile));

            // Again: what it replaces is saved to a file first.
            result = ImportExportInspection.Import(cpz, "Gauge B", other.Folder, other.Ado, otherCfg, user);
            Assert.Equal("Gauge B", result.ExportedInspection);
            Assert.Equal(new[] { "Caliper/1" }, result.exportedDeviceProfiles);
        }

        [Fact]
        public void InspectionSessionIsStoredUpdatedAndClearedByAge()
        {
            var db = new TestDb("lc_store");
            var cfg = CfgTables.Create(db, TableName.Inspectionuid);
            var session = new InspectionUID { UniqueID = "U1", InspectionName = "Gauge 'A'", DateTime = DateTime.Now.AddHours(-1), Editor = user, State = "000" };
            session.SetTrace(2, "lot 7");
            session.SetDMSPartnoName("P9");
            session.SetState(1, SubInspectStatus.FinishedwithDefects);
            session.Store(db.Ado, cfg);

            InspectionUID back = InspectionUID.GetUID(db.Ado, cfg, "U1", "Gauge 'A'");
            Assert.Equal("020", back.State);
            Assert.Equal("lot 7", back.GetTrace(2));
            Assert.Null(back.GetTrace(3));
            Assert.Equal("P9", back.GetDMSPartnoName());
            session.State = "111";
            session.Store(db.Ado, cfg);
            Assert.Equal("111", InspectionUID.GetList(db.Ado, cfg, "Gauge 'A'").Single().State);

            InspectionUID.DeleteAll(db.Ado, cfg, TimeSpan.FromHours(2));
            Assert.Single(InspectionUID.GetList(db.Ado, cfg));
            InspectionUID.DeleteAll(db.Ado, cfg, TimeSpan.FromMinutes(30));
            Assert.Empty(InspectionUID.GetList(db.Ado, cfg));
        }

        [Fact]
        public void AuditEntryKeepsItsReasonAndLongChangesSpanRows()
        {
            var db = new TestDb("lc_store");
            CfgTables.Create(db, TableName.Audittrl);
            var audit = new AuditCommon(db.Ado, db.Settings);

            audit.Prep(AuditType.SPCStandard, user, "1", "VSTDS", "Change", "PART-1", "USL: 1 -> 2\r\nLSL: 0 -> 1");
            Assert.Contains("Audit Type\tSPC Standard\r\nCfg No\t1\r\nTable\tVSTDS\r\nKey\tPART-1\r\n", audit.AuditInfo());
            Assert.True(audit.Write("typo"), audit.ErrorMessage());
            // More than CHANGES holds (7800): the rest goes on in the next row.
            audit.Prep(AuditType.SPCData, user, "not a number", "VDATA", "Delete", "PART-1", new string('z', 9000));
            Assert.True(audit.Write(""), audit.ErrorMessage());

            var rows = db.Ado.GetDataTable("SELECT IDX, AUDIT_TYPE, CONFIG_NO, CHANGES FROM AUDITTRL ORDER BY IDX").Rows.Cast<DataRow>().ToList();
            Assert.Equal(new[] { "0", "0000000001", "0000000002" }, rows.Select(r => r["IDX"].ToString()));
            Assert.Equal("USL: 1 -> 2[CR]LSL: 0 -> 1  Reason: typo", rows[0]["CHANGES"]);
            Assert.Equal(new[] { "SPC Standard", "SPC Data", "SPC Data" }, rows.Select(r => r["AUDIT_TYPE"].ToString()));
            Assert.Equal(new[] { 1, 0, 0 }, rows.Select(r => Convert.ToInt32(r["CONFIG_NO"])));
            Assert.Equal(new[] { 7800, 1200 }, rows.Skip(1).Select(r => r["CHANGES"].ToString().Length));
        }
    }
}

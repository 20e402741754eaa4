using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using JalleRio;
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data;
using JalleRio.Retrieval.Data.Models;
using Tests.Support;
using Xunit;
using static Tests.Dialogs.ScriptingUi;

namespace Tests.Dialogs
{
    /// <summary>A seeded database behind the licence check holding one SPC event and one DMS event stored through JalleRio.</summary>
    public sealed class DataEditSession
    {
        public readonly TestDb Db = new TestDb("df_dataedit");
        public readonly DRANERELMain Main;
        public readonly HSICfg Cfg;

        public DataEditSession()
        {
            Cfg = CfgTables.Create(Db, TableName.Vdata, TableName.Vdat_aux, TableName.Vnote, TableName.Vmon, TableName.Vmon_aux, TableName.Vstds,
                TableName.Tracemst, TableName.Udl1, TableName.Udl2, TableName.Udl3, TableName.Udl4, TableName.Udl5, TableName.Udl6, TableName.Eventca, TableName.Cause, TableName.Action, TableName.Audittrl,
                TableName.Ddata, TableName.Ddat_aux, TableName.Dnote, TableName.Dmdl, TableName.Event, TableName.Dproc, TableName.Dprocdl,
                TableName.Dstds, TableName.Hsiscripts, TableName.Traceprimst, TableName.Hsirpt, TableName.Dfilter, TableName.Filter);
            Cfg.resetTrace("Line|Shift||||");
            Assert.True(new SPCStandard(Db.Ado, Cfg, false) { PartNo = "SHAFT-1", Description = "Shaft", SubGroupSize = 3, NumDecimals = 1 }.StoreStandard());
            Assert.True(new DMSStandard(Db.Ado, Cfg, "PAINT").StoreStandard());
            Db.Run("INSERT INTO " + Cfg.GetTable(TableName.Udl1) + " (TRACEFIELD) VALUES ('A1')", Db.Name);
            Assert.True(new DMSStandard(Db.Ado, Cfg, "BOX", "PAINT") { SampleSize = 50 }.StoreStandard());
            var spc = new SPCData(Db.Ado, Cfg) { PartNo = "SHAFT-1", Datetime = "20240515103000" };
            spc.SetData(1, 10.1); spc.SetData(2, 10.3); spc.SetData(3, 9.9);
            spc.SetUDL(1, "A1");
            spc.Note = "first";
            Assert.Equal(StoreResult.Success, spc.StoreData(0, DuplicateAction.Return));
            new DMDLManager(Db.Ado, Cfg).AddDefect(1, "SCRATCH", 2.5);
            var dms = new DMSData(Db.Ado, Cfg) { PartNo = "BOX", Process = "PAINT", Datetime = "20240515103000", SampleSize = 50 };
            dms.SetDefectID(1, 1);
            dms.SetDefectCount(1, 3);
            Assert.Equal(StoreResult.Success, dms.StoreData(DuplicateAction.Return));
            Main = BehindLicence.Main(Db, Cfg);
            JalleRio.Main.SetMain(Main);
        }
    }

    /// <summary>Data editing: one stored event's values, notes and traces edited and written back.</summary>
    public class DataEditDialogTests : IClassFixture<DataEditSession>
    {
        readonly DataEditSession session;

        public DataEditDialogTests(DataEditSession session)
        {
            this.session = session;
            JalleRio.Main.SetMain(session.Main);
        }

        static Control Named(Control form, string name)
        {
            return All(form).First(c => c.Name == name);
        }

        [Fact]
        public void EditDataDlgShowsAnSpcEventAndStoresTheEditedValueAndNote()
        {
            using (var dlg = new EditDataDlg("SHAFT-1", "", "2024051510300000", true))
            {
                dlg.Show();
                Assert.Equal("10.3", Named(dlg, "txtData2").Text);
                Assert.Equal("A1", Named(dlg, "cboUDL1").Text);
                Named(dlg, "txtData2").Text = "11.5";
                Field<TextBox>(dlg, "txtNote").Text = "checked";
                List<string> seen = Answering(() => Field<Button>(dlg, "btnSave").PerformClick(), f => Click(f, "OK"));
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
            }
            var back = new SPCSingleRecordRetriever(session.Db.Ado, session.Cfg) { IncludeNote = true }.Retrieve(new SPCStandardKey("SHAFT-1"), "2024051510300000");
            Assert.Equal(new double?[] { 10.1, 11.5, 9.9 }, back.Data);
            Assert.Contains("checked", back.NoteContents);
        }
    
        [Fact]
        public void EditDataDlgStoresTheEditedDmsSampleSize()
        {
            using (var dlg = new EditDataDlg("BOX", "PAINT", "2024051510300000", false))
            {
                dlg.Show();
                Assert.Equal("BOX", Field<Label>(dlg, "lblPartNo").Text);
                Assert.Equal("50", Named(dlg, "txtSS").Text);
                Named(dlg, "txtSS").Text = "40";
                Answering(() => Field<Button>(dlg, "btnSave").PerformClick(), f => Click(f, "OK"));
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
            }
            var back = new DMSSingleRecordRetriever(session.Db.Ado, session.Cfg).Retrieve(new DMSPartProcKey("BOX", "PAINT"), "2024051510300000");
            Assert.Equal(40, back.SampleSize);
            Assert.Equal(3, back.Defects.Single().Count);
        }
    
        [Fact]
        public void EditDataDlgOpensOnARowPastTheRetrievedOnes()
        {
            var retr = new RetrChoices(false) { Period = "0|0|0|0", StandardSettings = new JalleRio.Charting.Models.StandardSettings(new List<string> { "BOX\tPAINT" }) };
            retr.Charts.Add(ChartType.DmsControlChart);
            ChartFamily family = new ChartFamilyGen(session.Main).GenerateChartFamilies(retr).Last();
            using (var dlg = new EditDataDlg(family, 0, family.Data(0, ChartType.ChtAttribute).Rows.Count, 0, false, false, true))
                Assert.Empty(Field<Panel>(dlg, "defectPanel").Controls);
            retr = new RetrChoices(true) { Period = "0|0|0|0", StandardSettings = new JalleRio.Charting.Models.StandardSettings("SHAFT-1") };
            retr.Charts.Add(ChartType.SpcControlChart);
            family = new ChartFamilyGen(session.Main).GenerateChartFamilies(retr).Last();
            using (var dlg = new EditDataDlg(family, 0, family.Data(0, ChartType.ChtAttribute).Rows.Count, 0, false, false, true))
                Assert.Equal("", Named(dlg, "txtData1").Text);
        }

        [Fact]
        public void ExternalDataSaveStoresTheDmsRowsWithTheirSampleSize()
        {
            Assert.True(new DMSStandard(session.Db.Ado, session.Cfg, "CRATE", "PAINT") { SampleSize = 20 }.StoreStandard());
            var dms = new DMSData(session.Db.Ado, session.Cfg) { PartNo = "CRATE", Process = "PAINT", Datetime = DateTime.Today.AddDays(-1).ToString("yyyyMMddHHmmss"), SampleSize = 20 };
            Assert.Equal(StoreResult.Success, dms.StoreData(DuplicateAction.Return));
            var retr = new RetrChoices(false) { Period = "0|0|0|0", StandardSettings = new JalleRio.Charting.Models.StandardSettings(new List<string> { "CRATE\tPAINT" }) };
            retr.Charts.Add(ChartType.DmsControlChart);
            ChartFamily family = new ChartFamilyGen(session.Main).GenerateChartFamilies(retr).Last();

            bool started = false;
            Answering(() => started = new ExternalDataSaveWin(session.Db.Ado, session.Cfg, session.Main.user).Start(family), f => { Click(f, "Yes"); Click(f, "OK"); });
            Assert.True(started);
            // The row is stored again beside the first (a duplicate key moves on), with its sample size.
            var sizes = session.Db.Ado.GetDataTable("SELECT SSIZE FROM " + session.Cfg.GetTable(TableName.Ddata) + " WHERE PARTNO = 'CRATE'").Rows.Cast<System.Data.DataRow>().Select(r => Convert.ToDouble(r[0])).ToArray();
            Assert.Equal(new[] { 20.0, 20.0 }, sizes);
        }

        [Fact]
        public void CorrectiveActionListsAddsANewCauseThroughItsEditor()
        {
            using (var dlg = new CorrectiveActionLists(session.Cfg.ID, true, 1))
            {
                dlg.Show();
                List<string> seen = Answering(() => Field<Button>(dlg, "NewBtn").PerformClick(), f =>
                {
                    Field<TextBox>(f, "shortTxtBx").Text = "WORN";
                    Field<TextBox>(f, "longTxtBx").Text = "Worn tool";
                    Field<Button>(f, "okayBtn").PerformClick();
                });
                Assert.Single(seen);
                DataGridView causes = Field<DataGridView>(dlg, "causeTbl");
                Assert.Contains("Worn tool", causes.Rows.Cast<DataGridViewRow>().Select(r => Convert.ToString(r.Cells[1].Value)));
            }
            Assert.Equal("Worn tool", session.Db.Ado.ExecuteScalarString("Select LONGDESC From " + session.Cfg.GetTable(TableName.Cause) + " Where SHORTDESC = 'WORN'").Trim());
        }

        [Fact]
        public void EditTraceListsDlgAddsAndDeletesATraceValue()
        {
            using (var dlg = new EditTraceListsDlg(true))
            {
                dlg.Show();
                ListBox values = Field<ListBox>(dlg, "lstTrace");
                Assert.Equal(new[] { "A1" }, values.Items.Cast<object>().Select(x => x.ToString()));
                Answering(() => Field<Button>(dlg, "btnNewVal").PerformClick(), f =>
                {
                    Field<TextBox>(f, "txtText").Text = "B2";
                    Field<Button>(f, "btnOK").PerformClick();
                });
                Assert.Equal(new[] { "A1", "B2" }, values.Items.Cast<object>().Select(x => x.ToString()));
                values.SelectedIndex = 0;
                Field<Button>(dlg, "btnDelete").PerformClick();
                Assert.Equal(new[] { "B2" }, values.Items.Cast<object>().Select(x => x.ToString()));
            }
            Assert.Equal(new[] { "B2" }, new DRANERELTrace(session.Db.Ado, session.Cfg).GetTraceList(1));
        }

        [Fact]
        public void EditTraceListsDlgRefusesANewValueEqualToTheSelectedOne()
        {
            using (var dlg = new EditTraceListsDlg(true))
            {
                dlg.Show();
                ListBox values = Field<ListBox>(dlg, "lstTrace");
                string[] before = values.Items.Cast<object>().Select(x => x.ToString()).ToArray();
                values.SelectedIndex = 0;
                List<string> seen = Answering(() => dlg.addTraceValue(before[0]), f => Click(f, "OK"));
                Assert.Single(seen);
                Assert.Equal(before, values.Items.Cast<object>().Select(x => x.ToString()));
                Assert.Equal(0, values.SelectedIndex);
            }
        }

        [Fact]
        public void CleanupDeletesOneSpcAndOneDmsEvent()
        {
            var spc = new SPCData(session.Db.Ado, session.Cfg) { PartNo = "GONE", Datetime = "20240516103000" };
            spc.SetData(1, 1);
            Assert.Equal(StoreResult.Success, spc.StoreData(0, DuplicateAction.Return));
            var dms = new DMSData(session.Db.Ado, session.Cfg) { PartNo = "GONE", Process = "PAINT", Datetime = "20240516103000", SampleSize = 5 };
            Assert.Equal(StoreResult.Success, dms.StoreData(DuplicateAction.Return));

            Assert.True(CleanupSPC.DeletePN(new Dictionary<string, string> { { "PARTNO", "GONE" }, { "DATETIME", "2024051610300000" } }, true, true));
            Assert.True(CleanupDMS.DeletePN(new Dictionary<string, string> { { "PARTNO", "GONE" }, { "PROCESS", "PAINT" }, { "DATETIME", "2024051610300000" } }, true, true));
            Assert.False(CleanupSPC.DeletePN(new Dictionary<string, string> { { "PARTNO", "GONE" }, { "DATETIME", "2024051610300000" } }, true, true));
            Assert.Equal(0, session.Db.Ado.ExecuteCount("PARTNO", session.Cfg.GetTable(TableName.Vdata), "PARTNO = 'GONE'"));
            Assert.Equal(0, session.Db.Ado.ExecuteCount("PARTNO", session.Cfg.GetTable(TableName.Ddata), "PARTNO = 'GONE'"));
            Assert.Equal(1, session.Db.Ado.ExecuteCount("PARTNO", session.Cfg.GetTable(TableName.Vdata), "PARTNO = 'SHAFT-1'"));
        }

        [Fact]
        public void NewPartnoDlgGivesBackThePartAndProcessAndAsksForAMissingPart()
        {
            using (var dlg = new NewPartnoDlg(session.Db.Ado, session.Cfg, false))
            {
                dlg.Show();
                Assert.Equal("PAINT", Field<ComboBox>(dlg, "cboProc").Text);
                List<string> seen = Answering(() => Field<Button>(dlg, "btnOK").PerformClick(), f => Click(f, "OK"));
                Assert.Single(seen);
                Field<TextBox>(dlg, "txtPart1").Text = "BOX-2";
                Field<Button>(dlg, "btnOK").PerformClick();
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.Equal("BOX-2", dlg.PartNumber);
                Assert.Equal("PAINT", dlg.Process);
            }
        }

        [Fact]
        public void DataColumnDlgListsStoredColumnSetsAndColumnDlgGivesTheColumn()
        {
            new HSIReport(session.Db.Ado, session.Cfg, "SPC MANAGER").Upsert("MY COLUMNS", HSIReportType.KDataColumnList, "x");
            DRANERELMain m = session.Main;
            using (var dlg = new DataColumnDlg(m.ado, m.cfg, m.hil, DataColumnType.Kevistar, "", "", "MY COLUMNS"))
            {
                Assert.Equal(new[] { JalleRio.Properties.Resources.Default, "MY COLUMNS" }, Field<ListBox>(dlg, "lstX").Items.Cast<object>().Select(x => x.ToString()));
                Assert.Equal("MY COLUMNS", dlg.Selected());
            }
            using (var dlg = new ColumnDlg(3, 8))
            {
                Assert.Equal(3, dlg.Value());
                Field<RadioButton>(dlg, "rbSplit").Checked = true;
                Assert.Equal(-1, dlg.Value());
                Field<RadioButton>(dlg, "rbCol").Checked = true;
                Field<TextBox>(dlg, "txtCol").Text = "9";
                var e = new System.ComponentModel.CancelEventArgs();
                Raise(dlg, "txtCol_Validating", null, e);
                Assert.True(e.Cancel);
            }
        }

        [Fact]
        public void TraceListsStoreTheHiddenLabelWhenClosed()
        {
            var dlg = new EditTraceListsDlg(false);
            dlg.Show();
            Field<ListBox>(dlg, "lstLabels").SelectedIndex = 1;
            Field<CheckBox>(dlg, "chkTrace").Checked = false;
            Raise(dlg, "chkTrace_Click", null, EventArgs.Empty);
            dlg.Close();
            // Closing reloads the configuration from the stored flags.
            Assert.Equal(new[] { true, false }, new[] { JalleRio.Main.Config().TraceIsShown(1), JalleRio.Main.Config().TraceIsShown(2) });
            session.Db.Run("DELETE FROM HSICFG WHERE HSIKEY = 'traceonoff'", session.Db.Name);
            session.Db.Ado.SetCFG(session.Cfg);
        }

        [Fact]
        public void AConversionExampleGivesItsMultiplierAndUnit()
        {
            using (var dlg = new ConvertDlg(1, ""))
            {
                dlg.Show();
                Answering(() => Field<Button>(dlg, "btnEx").PerformClick(), f =>
                {
                    Field<ListBox>(f, "lstConv").SelectedIndex = 0;
                    Field<Button>(f, "btnPaste").PerformClick();
                });
                Assert.Equal(25.4, dlg.Multiplier());
                Assert.Equal("Millimeters", dlg.Unit());
            }
        }
    }
}

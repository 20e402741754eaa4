using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using JalleRio;
using JalleRio.Retrieval;
using Tests.Support;
using Xunit;
using static Tests.Dialogs.ScriptingUi;

namespace Tests.Dialogs
{
    /// <summary>A seeded database behind the licence check with one SPC standard and one DMS process and standard.</summary>
    public sealed class StandardSession
    {
        public readonly TestDb Db = new TestDb("df_standards");
        public readonly DRANERELMain Main;
        public readonly HSICfg Cfg;

        public StandardSession()
        {
            Cfg = CfgTables.Create(Db, TableName.Vstds, TableName.Dstds, TableName.Dproc, TableName.Dprocdl, TableName.Dmdl, TableName.Tracemst,
                TableName.Udl1, TableName.Udl2, TableName.Udl3, TableName.Udl4, TableName.Udl5, TableName.Udl6, TableName.Audittrl, TableName.Hsiscripts);
            Assert.True(new SPCStandard(Db.Ado, Cfg, false) { PartNo = "SHAFT-1", Description = "Shaft", SubGroupSize = 3, NumDecimals = 2, LowerSpec = 9.5, UpperSpec = 10.5 }.StoreStandard());
            var defects = new DMDLManager(Db.Ado, Cfg);
            defects.AddDefect(1, "SCRATCH", 1);
            defects.AddDefect(2, "DENT", 2);
            Assert.True(new DMSStandard(Db.Ado, Cfg, "PAINT") { Memo = "paint line" }.StoreStandard());
            Assert.True(new DMSStandard(Db.Ado, Cfg, "BOX", "PAINT") { SampleSize = 50 }.StoreStandard());
            DMSProcess.SetProcessDefects(Db.Ado, Cfg, "PAINT", new[] { 1 });
            Main = BehindLicence.Main(Db, Cfg);
            JalleRio.Main.SetMain(Main);
        }
    }

    /// <summary>Standards: the SPC standard editor and the rules its limits rest on.</summary>
    public class StandardDialogTests : IClassFixture<StandardSession>
    {
        readonly StandardSession session;

        public StandardDialogTests(StandardSession session)
        {
            this.session = session;
            JalleRio.Main.SetMain(session.Main);
        }

        VStdDlg OpenShaft()
        {
            return new VStdDlg(session.Db.Ado, session.Cfg, "SPC MANAGER", new SPCStandard(session.Db.Ado, session.Cfg, "SHAFT-1"));
        }

        [Fact]
        public void VStdDlgShowsTheStandardAndStoresTheEditedLimit()
        {
            using (VStdDlg dlg = OpenShaft())
            {
                dlg.Show();
                Assert.Equal("Shaft", Field<TextBox>(dlg, "descriptionBox").Text);
                Assert.Equal("9.500", Field<TextBox>(dlg, "lowerSpecBox").Text);
                Field<TextBox>(dlg, "upperSpecBox").Text = "10.8";
                List<string> seen = Answering(() => Field<Button>(dlg, "okBtn").PerformClick(), f => Click(f, "Yes"));
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
            }
            Assert.Equal(10.8, new SPCStandard(session.Db.Ado, session.Cfg, "SHAFT-1").UpperSpec);
        }

        [Fact]
        public void VStdDlgRefusesAnUpperLimitBelowTheLowerOne()
        {
            using (VStdDlg dlg = OpenShaft())
            {
                dlg.Show();
                // Text that is no number keeps the shared icon up, though the lower limit is valid.
                Field<TabControl>(dlg, "tabControl1").SelectedIndex = 3;
                Field<TextBox>(dlg, "upperSpecBox").Text = "abc";
                Assert.True(Field<IconDisplay>(dlg, "specIcon").Visible);
                Field<TabControl>(dlg, "tabControl1").SelectedIndex = 0;
                Field<TextBox>(dlg, "upperSpecBox").Text = "9.0";
                List<string> seen = Answering(() => Field<Button>(dlg, "okBtn").PerformClick(), f => Click(f, "No"));
                Assert.NotEqual(DialogResult.OK, dlg.DialogResult);
                Assert.Single(seen);
                Assert.Equal(3, Field<TabControl>(dlg, "tabControl1").SelectedIndex);
            }
            Assert.NotEqual(9.0, new SPCStandard(session.Db.Ado, session.Cfg, "SHAFT-1").UpperSpec);
        }
    
        [Fact]
        public void VStdDlgAuditsAnEditedLimitAsAnSpcStandardChange()
        {
            session.Db.Run("DELETE FROM AUDITTRL", session.Db.Name);
            session.Cfg.SetBool(CfgItem.auditstd.ToString(), true);
            try
            {
                using (VStdDlg dlg = OpenShaft())
                {
                    dlg.Show();
                    Field<TextBox>(dlg, "upperSpecBox").Text = "10.7";
                    Answering(() => Field<Button>(dlg, "okBtn").PerformClick(), f => Click(f, "Yes"));
                }
            }
            finally
            {
                session.Cfg.SetBool(CfgItem.auditstd.ToString(), false);
            }
            Assert.Equal("SPC Standard", session.Db.Ado.GetDataTable("SELECT * FROM AUDITTRL").Rows[0][3]);
        }

        [Fact]
        public void EditDStdDlgChecksTheGatesAndStoresTheDmsStandard()
        {
            using (var dlg = new EditDStdDlg(session.Cfg, "BOX", "PAINT", false, false))
            {
                dlg.Show();
                Assert.Equal("50", Field<TextBox>(dlg, "txtSSize").Text);
                Field<TextBox>(dlg, "txtSSize").Text = "40";
                Field<TextBox>(dlg, "txtLoGate").Text = "5";
                Field<TextBox>(dlg, "txtHiGate").Text = "3";
                Assert.Equal(new[] { StdStr.UpperMustBeGreater }, Messages(dlg, "btnOk"));
                Field<RadioButton>(dlg, "rdoYield").Checked = true;
                Field<TextBox>(dlg, "txtHiGate").Text = "150";
                Assert.Equal(new[] { StdStr.ValueNotGreater100 }, Messages(dlg, "btnOk"));
                Field<RadioButton>(dlg, "rdoGate").Checked = true;
                Field<TextBox>(dlg, "txtHiGate").Text = "-1";
                Assert.Equal(new[] { StdStr.NotZeroOrAbove }, Messages(dlg, "btnOk"));
                Assert.Equal(50, new DMSStandard(session.Db.Ado, session.Cfg, "BOX", "PAINT").SampleSize);
                Field<TextBox>(dlg, "txtHiGate").Text = "8";
                Assert.Empty(Messages(dlg, "btnOk"));
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
            }
            var std = new DMSStandard(session.Db.Ado, session.Cfg, "BOX", "PAINT");
            Assert.Equal(new[] { 40.0, 5, 8 }, new[] { std.SampleSize, std.LowGate, std.HighGate });
        }

        static string[] Messages(Form dlg, string button)
        {
            return Answering(() => Field<Button>(dlg, button).PerformClick(), f => Click(f, "OK"))
                .Select(t => t.Substring(t.IndexOf(": ") + 2)).ToArray();
        }

        [Fact]
        public void EditDProcDlgShowsAndStoresTheProcessMemo()
        {
            var std = new DMSStandard(session.Db.Ado, session.Cfg, "PAINT");
            using (var dlg = new EditDProcDlg(std, false, false, session.Cfg, "PAINT"))
            {
                dlg.Show();
                Assert.Equal("paint line", Field<TextBox>(dlg, "txtMemo").Text);
                Field<TextBox>(dlg, "txtMemo").Text = "second coat";
                // A defect made in the selector and chosen for the process.
                Answering(() => Field<Button>(dlg, "btnDefects").PerformClick(), f =>
                {
                    if (f is InputBox2Dlg)
                    {
                        Field<TextBox>(f, "txtInput").Text = "CRACK";
                        Field<TextBox>(f, "txtInput2").Text = "4";
                        Field<Button>(f, "btnOK").PerformClick();
                        return;
                    }
                    Field<Button>(f, "btnNew").PerformClick();
                    ListBox avail = Field<ListBox>(f, "lstAll");
                    avail.ClearSelected();
                    avail.SelectedItem = avail.Items.Cast<ListItem>().First(x => x.ToString().StartsWith("CRACK"));
                    Field<Button>(f, "btnAdd").PerformClick();
                    Field<Button>(f, "btnOK").PerformClick();
                });
                Assert.Empty(Messages(dlg, "btnOk"));
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
            }
            Assert.Equal("second coat", new DMSStandard(session.Db.Ado, session.Cfg, "PAINT").Memo);
            // The new defect is stored under its database ID.
            Assert.Equal(new[] { 1, 3 }, DMSProcess.GetDefectIDsForProcess(session.Db.Ado, session.Cfg, "PAINT").OrderBy(x => x));
        }

        [Fact]
        public void StdSelectorControlListsTheDmsStandardsAndGivesBackTheChosenOne()
        {
            using (var form = new Form())
            {
                var selector = new StdSelectorControl();
                form.Controls.Add(selector);
                form.Show();
                selector.FillControl(session.Db.Ado, session.Cfg, StdSelectorControl.FillType.DMSPartnoProc, "SPC MANAGER", true, true, false);
                selector.SelectItem("BOX", "PAINT");
                Assert.Equal(Tuple.Create("BOX", "PAINT"), selector.GetSelection().Single());
            }
        }

        [Fact]
        public void VssAndTopNDialogsReadAndGiveBackTheirSettingText()
        {
            using (var dlg = new VSSDlg("True|95|0|1|False"))
            {
                Assert.True(Field<CheckBox>(dlg, "chkPct").Checked);
                Field<CheckBox>(dlg, "chkDF").Checked = true;
                Field<TextBox>(dlg, "txtDF").Text = "200000";
                Assert.Equal("True|95|0|1|False", dlg.Value());
                Field<TextBox>(dlg, "txtDF").Text = "500";
                Field<CheckBox>(dlg, "chkGrp").Checked = true;
                Assert.Equal("True|95|500|1|True", dlg.Value());
            }
            using (var dlg = new JalleRio.Configuration.OEETopNDlg(-3))
            {
                Assert.Equal(-3, dlg.GetTopValue());
                dlg.Show();
                Raise(dlg, "topBox_Click", null, EventArgs.Empty);
                Field<NumericUpDown>(dlg, "topBox").Value = 5;
                Assert.Equal(5, dlg.GetTopValue());
            }
        }
    }
}

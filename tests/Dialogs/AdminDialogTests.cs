using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using JalleRio;
using JalleRio.Retrieval;
using RaldaZo;
using Tests.Support;
using Xunit;
using static Tests.Dialogs.ScriptingUi;

namespace Tests.Dialogs
{
    /// <summary>The administration session: configurations 1 and 2, the audit trail, standards and priority lists.</summary>
    public sealed class AdminSession
    {
        public readonly TestDb Db = new TestDb("dc_admin");
        public readonly DRANERELMain Main;

        public AdminSession()
        {
            Db.Run("INSERT INTO HSICFG VALUES (1, 3, 'name', 'Plant 1'), (2, 3, 'name', 'Plant 2')", Db.Name);
            HSICfg cfg = CfgTables.Create(Db, TableName.Audittrl, TableName.Vstds, TableName.Vpri, TableName.Tracemst, TableName.Traceprimst, TableName.Hsirpt);
            Main = BehindLicence.Main(Db, cfg);
            JalleRio.Main.SetMain(Main);
            foreach (string part in new[] { "BOLT-1", "NUT-2", "PIN-3" })
                Assert.True(new SPCStandard(Db.Ado, cfg, false) { PartNo = part, SubGroupSize = 5, NumDecimals = 2 }.StoreStandard());
        }
    }

    /// <summary>Administration: audit trail and its filter, list and priority-list editors, active users, rights, SQL utility, per-configuration and multi-column lists, jump list.</summary>
    public class AdminDialogTests : IClassFixture<AdminSession>
    {
        readonly AdminSession session;

        public AdminDialogTests(AdminSession session)
        {
            this.session = session;
            JalleRio.Main.SetMain(session.Main);
        }


        static string[] Rows(DataGridView grid, int column)
        {
            return grid.Rows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => Convert.ToString(r.Cells[column].Value)).ToArray();
        }

        [Fact]
        public void AuditTrailFiltersByTheUsersTestsAndDeletesSelectedRows()
        {
            session.Db.Run("DELETE FROM AUDITTRL", session.Db.Name);
            AuditWriter audit = JalleRio.Main.Audit();
            audit.WriteChange(AuditType.SPCStandard, "SPC MANAGER", "1", "VSTDS", "BOLT-1", "Upper limit", "10", "12");
            audit.WriteDelete(AuditType.SPCStandard, "SPC MANAGER", "1", "VSTDS", "NUT-2", "deleted");
            audit.WriteChange(AuditType.Configuration, "OPERATOR", "1", "HSICFG", "name", "renamed");

            using (var dlg = new AuditData())
            {
                dlg.Show();
                DataGridView grid = Field<DataGridView>(dlg, "dbgView");
                Assert.Equal(3, Rows(grid, 0).Length);

                // Filter: table name contains "vstds" (the filter's own test names), through AuditFilter's controls.
                Answering(() => Field<Button>(dlg, "btnFilter").PerformClick(), f =>
                {
                    ListView rows = Field<ListView>(f, "lvFilters");
                    rows.Items[5].Selected = true;
                    ComboBox test = Field<ComboBox>(f, "cboTest");
                    test.SelectedIndex = test.Items.IndexOf(JalleRio.Properties.Resources.Contains);
                    Field<TextBox>(f, "txtValue").Text = "vstds";
                    Field<Button>(f, "btnOK").PerformClick();
                });
                Assert.Equal(new[] { "NUT-2", "BOLT-1" }, Rows(grid, 6));
                Assert.Equal(CfgStr.@set, Field<Label>(dlg, "lblSet").Text);

                // Delete the newest of them after confirming.
                grid.CurrentCell = grid.Rows[0].Cells[0];
                var seen = Answering(() => Field<Button>(dlg, "btnDelete").PerformClick(), f => Click(f, "Yes"));
                Assert.Single(seen);
                dlg.Close();
            }
            // (Mono's grid drops the wrong bound row from the view; the table is what the next opening reads.)
            Assert.Equal(new[] { "BOLT-1", "name" }, session.Db.Ado.GetDataTable("SELECT AUDIT_KEY FROM AUDITTRL ORDER BY IDX")
                .Rows.Cast<System.Data.DataRow>().Select(r => r[0].ToString().Trim()));
            // Closing stored the filter for the user; the next opening applies it.
            Assert.Equal(JalleRio.Properties.Resources.Contains + "|vstds", JalleRio.Main.ConfigStorage.GetUser(1, UserItem.AuditFilter6).DRANERELValue);
            using (var again = new AuditData())
                Assert.Equal(new[] { "BOLT-1" }, Rows(Field<DataGridView>(again, "dbgView"), 6));
            JalleRio.Main.User().SetUserValue(UserItem.AuditFilter6, "");
        }

        [Fact]
        public void AuditFilterGivesNoFilterForAHalfFilledRowAndKeepsMatchCase()
        {
            using (var dlg = new AuditFilter("", "", "", "", "", "", "Contains|abc", "Equal|", "", false))
            {
                dlg.Show();
                ListView rows = Field<ListView>(dlg, "lvFilters");
                rows.Items[6].Selected = true;
                Raise(Field<CheckBox>(dlg, "chkMC"), "OnClick", EventArgs.Empty);
                Assert.Equal("Contains|abc|1", dlg.Filter7());
                Assert.Equal("", dlg.Filter8());
                Assert.Equal("", dlg.Filter1());
                dlg.Close();
            }
        }

        [Fact]
        public void ListEditorAddsTheChosenItemsAndAsksBeforeADuplicate()
        {
            using (var dlg = new ListEditor(new[] { "BOLT-1\tBolt", "NUT-2\tNut", "PIN-3\tPin" }, "Part", "Description", new[] { "NUT-2\tNut" }, false))
            {
                dlg.Show();
                HSIListView select = Field<HSIListView>(dlg, "lvSelect");
                Field<TextBox>(dlg, "txtSearch").Text = "t";
                Assert.Equal(2, select.Items.Count);
                select.Items[0].Selected = true;
                select.Items[1].Selected = true;
                var seen = Answering(() => Field<Button>(dlg, "btnAddBlw").PerformClick(), f => Click(f, "No"));
                Assert.Single(seen);
                Field<Button>(dlg, "btnOK").PerformClick();
                Assert.Equal(new[] { "NUT-2\tNut", "BOLT-1\tBolt" }, dlg.getreturnvals());
            }
        }

        [Fact]
        public void PriorityListEditorStoresTheUsersPartList()
        {
            using (var dlg = new PriList())
            {
                dlg.Show();
                Assert.Equal("SPC MANAGER", Field<ComboBox>(dlg, "cboLogins").Text);
                var seen = Answering(() => Field<Button>(dlg, "btnEditSPC").PerformClick(), f =>
                {
                    HSIListView select = Field<HSIListView>(f, "lvSelect");
                    for (int i = 0; i < select.Items.Count; i++)
                        select.Items[i].Selected = select.Items[i].Text.Trim() != "NUT-2";
                    Field<Button>(f, "btnAddBlw").PerformClick();
                    Field<Button>(f, "btnOK").PerformClick();
                });
                Assert.Single(seen);
                // Deleting a trace's list takes that list and leaves the part list.
                HSIPriority.SetTracePriList(session.Db.Ado, JalleRio.Main.Config(), "SPC MANAGER", 2, new[] { "A1" });
                ComboBox lists = Field<ComboBox>(dlg, "cboPriLstSPC");
                lists.SelectedItem = lists.Items.Cast<ListItem>().Single(x => (int)x.Data() == 1002);
                Answering(() => Field<Button>(dlg, "btnDeleteSPC").PerformClick(), f => Click(f, "Yes"));
                Assert.Empty(HSIPriority.GetTracePriList(session.Db.Ado, JalleRio.Main.Config(), "SPC MANAGER", 2));
                dlg.Close();
            }
            string[] stored = HSIPriority.GetList(session.Db.Ado, JalleRio.Main.Config(), "SPC MANAGER", true);
            Assert.Equal(new[] { "BOLT-1", "PIN-3" }, stored.Select(x => x.Trim()));
        }

        [Fact]
        public void ActiveUsersShowsTheSeatTableAndWritesNothing()
        {
            HSIUC uc = JalleRio.Main.UserCount();
            using (var dlg = new ActiveUsersDlg(uc, true, "PHYS-1"))
            {
                dlg.Show();
                Application.DoEvents();
                Field<Button>(dlg, "btnRefresh").PerformClick();
                Assert.Equal("PHYS-1", Field<Label>(dlg, "lblMAC2").Text);
                Assert.Equal("0", Field<Label>(dlg, "lblTotal2").Text);
                Assert.Equal("0", Field<Label>(dlg, "lblReserved2").Text);
                Assert.Equal("0", Field<Label>(dlg, "lblActive2").Text);
                Assert.Empty(Rows(Field<DataGridView>(dlg, "dataGrid"), 0));
                dlg.Close();
            }
            Assert.Equal("0", session.Db.Ado.ExecuteScalarString("SELECT COUNT(*) FROM " + session.Db.Settings.UCTableName));
        }

        [Fact]
        public void SqlUtilityRunsTheQueryWithItsPlaceholdersFilled()
        {
            using (var dlg = new SQLUtilityDlg("SELECT PARTNO FROM [[vstds]] WHERE PARTNO = '[[part]]' -- one part"))
            {
                dlg.Show();
                Field<TextBox>(dlg, "txtPart").Text = "PIN-3";
                Field<Button>(dlg, "btnExecute").PerformClick();
                Assert.Equal(new[] { "PIN-3" }, Rows(Field<DataGridView>(dlg, "dataGridView1"), 0).Select(x => x.Trim()));

                Field<TextBox>(dlg, "rtb").Text = "SELECT NOPE FROM [[vstds]]";
                Field<Button>(dlg, "btnExecute").PerformClick();
                Label affected = Field<Label>(dlg, "lblAffected");
                Assert.True(affected.Visible);
                Assert.Contains("NOPE", affected.Text);
                Field<Button>(dlg, "btnSave").PerformClick();
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.Equal("SELECT NOPE FROM [[vstds]]", dlg.getQuery());
            }
        }

        sealed class PerConfig : IConfigSpecificListProvider
        {
            public string Title { get { return "Compare"; } }
            public IEnumerable<string> GetList(int configid) { return new[] { "Script A", "Script B" }.Select(s => s + " @" + configid); }
        }

        [Fact]
        public void PerConfigurationListGivesTheChosenEntryAndConfiguration()
        {
            using (var dlg = new ConfigSpecificListDlg(new PerConfig(), "Script A @1"))
            {
                dlg.Show();
                ListBox list = Field<ListBox>(dlg, "listBox");
                ComboBox configs = Field<ComboBox>(dlg, "configCombo");
                Assert.Equal("Plant 1", configs.Text);
                Assert.Equal("Script A @1", list.SelectedItem);
                // The entry it compares with, in its own configuration, is refused.
                var seen = Answering(() => Field<Button>(dlg, "btnOK").PerformClick(), f => Click(f, "OK"));
                Assert.Equal(new[] { "Pick a different file to compare." }, seen.Select(s => s.Substring(s.IndexOf(": ") + 2)));
                Assert.True(dlg.Visible);

                configs.SelectedItem = "Plant 2";
                list.SelectedItem = "Script B @2";
                Field<Button>(dlg, "btnOK").PerformClick();
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.Equal("Script B @2", dlg.SelectedItem);
                Assert.Equal(2, dlg.SelectedConfigID);
            }
        }

        [Fact]
        public void ANewColumnListOfTheDataTableIsStoredAndListed()
        {
            HSICfg cfg = JalleRio.Main.Config();
            using (var dlg = new DataColumnDlg(session.Db.Ado, cfg, JalleRio.Main.HIL(), DataColumnType.SPCData, "", "", ""))
            {
                dlg.Show();
                Answering(() => Field<Button>(dlg, "btnNew").PerformClick(), f =>
                {
                    if (f is MultiListDlg)
                    {
                        ListBox all = Field<ListBox>(f, "lstAll");
                        all.SelectedItem = all.Items.Cast<ListItem>().First(x => x.Data().ToString() == "PARTNO");
                        Field<Button>(f, "btnAdd").PerformClick();
                    }
                    else
                        Field<TextBox>(f, "txtInput").Text = "Short";
                    Field<Button>(f, "btnOK").PerformClick();
                });
                Assert.Contains("Short", Field<ListBox>(dlg, "lstX").Items.Cast<object>().Select(x => x.ToString()));
            }
            var rpt = new HSIReport(session.Db.Ado, cfg.GetTable(TableName.Hsirpt), "SPC MANAGER");
            Assert.Equal(new[] { "PARTNO" }, DRANERELStrings.SplitPipes(rpt.GetText("Short", HSIReportType.SPCDataColumns, true)));
        }

        [Fact]
        public void MultiListAddsNewAndEditedItemsAndWantsASelection()
        {
            var all = new List<ListItem> { new ListItem("Scratch\t1.5", 1), new ListItem("Dent\t2", 2) };
            using (var dlg = new MultiListDlg("Defects", "defect", true, true, true, true, all, new List<ListItem>(), false, true, false))
            {
                dlg.Show();
                ListBox avail = Field<ListBox>(dlg, "lstAll");
                var seen = Answering(() => Field<Button>(dlg, "btnOK").PerformClick(), f => Click(f, "OK"));
                Assert.Single(seen);

                Answering(() => Field<Button>(dlg, "btnNew").PerformClick(), f =>
                {
                    Field<TextBox>(f, "txtInput").Text = "Crack";
                    Field<TextBox>(f, "txtInput2").Text = "4";
                    Field<Button>(f, "btnOK").PerformClick();
                });
                avail.ClearSelected();
                avail.SelectedItem = avail.Items.Cast<ListItem>().First(x => x.ToString().StartsWith("Dent"));
                Answering(() => Field<Button>(dlg, "btnEdit").PerformClick(), f =>
                {
                    if (f is InputBox2Dlg)
                    {
                        Field<TextBox>(f, "txtInput2").Text = "3";
                        Field<Button>(f, "btnOK").PerformClick();
                    }
                    else f.Close();
                });
                avail.ClearSelected();
                avail.SelectedItem = avail.Items.Cast<ListItem>().First(x => x.ToString().StartsWith("Crack"));
                Field<Button>(dlg, "btnAdd").PerformClick();
                Field<Button>(dlg, "btnOK").PerformClick();
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.Equal(new[] { "Crack\t4" }, dlg.SelectedItems().Select(x => x.ToString()));
                Assert.Equal(new[] { "Crack\t4/-1" }, dlg.NewItems().Select(x => x + "/" + x.Data()));
                Assert.Equal(new[] { "Dent\t3/2" }, dlg.ChangedItems().Select(x => x + "/" + x.Data()));
            }
        }

        [Fact]
        public void JumpListKeepsTheNewestLinkOfATitleFirst()
        {
            var jumps = new JumpListSetup();
            jumps.Clear();
            jumps.addTempItem("/opt/spc/DraneRel.exe", "Line 1", "desk=1");
            jumps.addTempItem("/opt/spc/DraneRel.exe", "Line 2", "desk=2");
            jumps.addTempItem("/opt/spc/DraneRel.exe", "Line 1", "desk=3");
            jumps.Refresh();
            Assert.Equal(new[] { "\"/opt/spc/DraneRel.exe\",\"Line 1\",\"desk=3\",\"\",\"0\"", "\"/opt/spc/DraneRel.exe\",\"Line 2\",\"desk=2\",\"\",\"0\"" },
                JalleRio.Properties.Settings.Default.JumpListTemp.Cast<string>());
        }

        [Fact]
        public void JumpListKeepsTheSavedOrderWhenLoadedAndRefreshed()
        {
            var saved = new[] { "/opt/spc/DraneRel.exe,Line 3,desk=3,,0", "/opt/spc/DraneRel.exe,Line 1,desk=1,,0", "/opt/spc/DraneRel.exe,Line 2,desk=2,,0" };
            var coll = new System.Collections.Specialized.StringCollection();
            coll.AddRange(saved);
            JalleRio.Properties.Settings.Default.JumpListTemp = coll;
            new JumpListSetup().Refresh();
            Assert.Equal(saved.Select(x => "\"" + x.Replace(",", "\",\"") + "\""), JalleRio.Properties.Settings.Default.JumpListTemp.Cast<string>());
        }

        [Fact]
        public void JumpListKeepsCommasInATitleAndArgumentsOverAReload()
        {
            var jumps = new JumpListSetup();
            jumps.Clear();
            jumps.addTempItem("/opt/spc/DraneRel.exe", "Line 1, north", "desk=1,2");
            jumps.Refresh();
            var link = Field<List<Microsoft.WindowsAPICodePack.Taskbar.JumpListLink>>(new JumpListSetup(), "tempLinkList").Single();
            Assert.Equal("/opt/spc/DraneRel.exe|Line 1, north|desk=1,2", link.Path + "|" + link.Title + "|" + link.Arguments);
        }
    }

    /// <summary>Rights: HILWin's checks against a role's levels and the configuration's passwords.</summary>
    public class RightsTests
    {
        static DRANERELMain Role(string name, params string[] rights)
        {
            var db = new TestDb(name);
            db.Run("INSERT INTO HSICFG VALUES (1, 3, 'name', 'Plant 1'), (1, 3, 'password1', '" + DRANERELStrings.Encrypt("1 lvl-one") + "')", db.Name);
            db.Run("UPDATE HSICFG SET HSIVALUE = '7' WHERE HSIID = 1 AND HSITYPE = 1 AND HSIKEY = 'hil'", db.Name);
            foreach (string r in rights)
                db.Run("INSERT INTO HSICFG VALUES (7, 2, '" + r.Split('=')[0] + "', '" + r.Split('=')[1] + "')", db.Name);
            return BehindLicence.Main(db, new HSICfg(db.Ado, "1", db.Settings.ConfigTableName, db.Folder + "/", db.Folder + "/"));
        }

        [Fact]
        public void ARightThatIsDeniedOrNotSetRefuses()
        {
            JalleRio.Main.SetMain(Role("dc_rights_deny", "Delete_Data=0"));
            var seen = Answering(() => Assert.False(HILWin.Passed(HILType.Delete_Data, true)), f => Click(f, "OK"));
            Assert.Equal(new[] { JalleRio.Properties.Resources.NoRights }, seen.Select(s => s.Substring(s.IndexOf(": ") + 2)));
            seen = Answering(() => Assert.False(HILWin.Passed(HILType.New_Data)), f => f.Close());
            Assert.Empty(seen);
            Assert.False(HILWin.BothPassed(HILType.New_Data, HILType.Delete_Data));
        }

        /// <summary>Answers each showing of the password prompt with the next text (null: Cancel); returns how often it was shown.</summary>
        static int Typing(Action act, params string[] typed)
        {
            var answers = new Queue<string>(typed);
            int shown = 0;
            var timer = new Timer { Interval = 50 };
            timer.Tick += (s, e) =>
            {
                // The "incorrect password" messages between the prompts are acknowledged.
                foreach (Form m in Application.OpenForms.Cast<Form>().Where(x => x.Visible && !(x is PasswordDlg)).ToList())
                    Click(m, "OK");
                PasswordDlg f = Application.OpenForms.OfType<PasswordDlg>().FirstOrDefault(x => x.Visible);
                if (f == null)
                    return;
                shown++;
                string text = answers.Count > 0 ? answers.Dequeue() : null;
                Field<TextBox>(f, "txtPassword").Text = text ?? "";
                Field<Button>(f, text == null ? "btnCancel" : "btnOK").PerformClick();
            };
            timer.Start();
            try { act(); }
            finally { timer.Stop(); timer.Dispose(); }
            return shown;
        }

        [Fact]
        public void ALoginPasswordLevelWithoutTheSystemSettingChecksTheUsersPassword()
        {
            // No AllowAltLoginPassword row: the plain check, and SPC MANAGER has no password.
            JalleRio.Main.SetMain(Role("dc_rights_login", "New_Data=4"));
            Assert.Equal(0, Typing(() => Assert.True(HILWin.Passed(HILType.New_Data))));
        }

        [Fact]
        public void APasswordLevelAsksForTheConfigurationsPassword()
        {
            JalleRio.Main.SetMain(Role("dc_rights_pwd", "New_Data=1"));
            Assert.Equal("lvl-one", JalleRio.Main.Password(1));
            bool cancelled = false;
            Assert.Equal(2, Typing(() => Assert.True(HILWin.Passed(HILType.New_Data, ref cancelled)), "wrong", "lvl-one"));
            Assert.False(cancelled);

            // Cancel gives no right and says so; three wrong answers give none either.
            Assert.Equal(1, Typing(() => Assert.False(HILWin.Passed(HILType.New_Data, ref cancelled)), (string)null));
            Assert.True(cancelled);
            cancelled = false;
            Assert.Equal(3, Typing(() => Assert.False(HILWin.Passed(HILType.New_Data, ref cancelled)), "guess", "guess", "guess", "lvl-one"));
            Assert.False(cancelled);
        }
    }
}

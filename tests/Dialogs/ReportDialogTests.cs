using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JalleRio;
using JalleRio.Charting.Models;
using JalleRio.Retrieval;
using Tests.Charts;
using Tests.Support;
using Xunit;
using static Tests.Dialogs.ScriptingUi;

namespace Tests.Dialogs
{
    /// <summary>The charts-and-reports session: the SPC tables with one part's subgroups, the report and statistics-list tables.</summary>
    public sealed class ReportSession
    {
        public readonly ControlChartHost Host = new ControlChartHost("dc_report");
        public readonly DRANERELMain Main;

        public ReportSession()
        {
            CfgTables.Create(Host.Db, TableName.Hsirpt, TableName.Statlist, TableName.Dstats, TableName.Vpri, TableName.Hsiscripts);
            Host.StoreSubgroups("SHAFT", 0, new[] { 10.0, 10.2, 9.9 }, new[] { 10.1, 10.0, 10.3 }, new[] { 9.8, 10.1, 10.0 });
            Main = BehindLicence.Main(Host.Db, Host.Cfg);
            JalleRio.Main.SetMain(Main);
        }

        public HSIReport Report { get { return new HSIReport(Host.Db.Ado, Host.Cfg.GetTable(TableName.Hsirpt), "SPC MANAGER"); } }
    }

    /// <summary>Charts and reports: chart families and the Minitab/JMP export, statistics reports and pickers, titles, skins, report lists, desktops.</summary>
    public class ReportDialogTests : IClassFixture<ReportSession>
    {
        readonly ReportSession session;

        public ReportDialogTests(ReportSession session)
        {
            this.session = session;
            JalleRio.Main.SetMain(session.Main);
        }


        static string Text(string seen) { return seen.Substring(seen.IndexOf(": ") + 2); }

        static void Name(Form f, string name)
        {
            Field<TextBox>(f, "txtInput").Text = name;
            Field<Button>(f, "btnOK").PerformClick();
        }

        [Fact]
        public void MinitabOptionsGiveTheCommandsAndTheHostProgramsAnswerTheyAreNotThere()
        {
            var retr = new RetrChoices(true);
            retr.Charts.Add(ChartType.SpcControlChart);
            retr.StandardSettings = new StandardSettings(new List<string> { "SHAFT" });
            retr.Period = "0|0|0|0";
            ChartFamily family = ChartReport.GenerateChartFamilies(retr).Single();
            ChartOptions options = session.Host.Options(true);

            List<string> commands = null;
            bool useApi = false, ok = false;
            // The run-report data columns (ChartType.XBarRChart) fill the column choices.
            var seen = Answering(() => ok = ChartReport.MinitabOptions(family, options, ChartType.XBarRChart, out commands, out useApi), f =>
            {
                if (!(f is MtbOptionsDlg))
                {
                    Click(f, "OK");
                    return;
                }
                // The subgroup size comes from the chart's standard.
                Assert.Equal("3", Field<TextBox>(f, "txtSS").Text);
                Field<RadioButton>(f, "optAct").Checked = true;
                ListBox cmds = Field<ListBox>(f, "lstCmds");
                cmds.SetSelected(cmds.Items.IndexOf("Histogram\tHistogram %C1."), true);
                ComboBox c1 = Field<ComboBox>(f, "cboC1");
                c1.SelectedIndex = -1;
                // A command with %C1 but no column chosen is refused, and the dialog stays.
                Field<Button>(f, "btnOK").PerformClick();
                Assert.True(f.Visible);
                c1.SelectedIndex = 0;
                Field<Button>(f, "btnOK").PerformClick();
            });
            Assert.Contains(seen, s => s.Contains(" is selected."));
            Assert.True(ok);
            Assert.True(useApi);
            Assert.Equal(new[] { "Histogram C1." }, commands);

            string file = System.IO.Path.Combine(session.Host.Db.Folder, "shaft.txm");
            System.IO.File.WriteAllText(file, "X\r\n10\r\n");
            string result = null;
            seen = Answering(() => result = ChartReport.SendToMinitab(family, options, commands, file, ChartType.SpcControlChart), f => Click(f, "OK"));
            Assert.Equal("", result);
            Assert.Contains("Minitab is not available", Text(seen.Single()));
            seen = Answering(() => ChartReport.SendToJmp(file, family, options, ChartType.SpcControlChart, "Shaft"), f => Click(f, "OK"));
            Assert.Contains("JMP is not available", Text(seen.Single()));
            seen = Answering(() => ChartReport.SendToMinitab(file), f => Click(f, "OK"));
            Assert.Contains(ChartStr.NoRegistryKey, Text(seen.Single()));
        }

        [Fact]
        public void MinitabCommandsAreStoredOnlyWhenTheyDifferFromTheDefaults()
        {
            var mine = new List<string> { "Run chart\tRunchart %C1 %E.", "Boxplot\tBoxplot %C1." };
            ChartReport.MinitabSetCommands(mine, true);
            Assert.Equal(mine, ChartReport.MinitabGetCommands(true));
            ChartReport.MinitabSetCommands(ChartReport.MinitabDefaultCommands(true), true);
            Assert.Empty(ChartReport.MinitabGetCommands(true));
        }

        [Fact]
        public void StatisticsReportStoresANewListAndDeletesIt()
        {
            var main = session.Main;
            using (var dlg = new StatReportDlg(main.ado, main.cfg, main.hil, StatListType.SPC, "", "Statistics report", "", true, false))
            {
                dlg.Show();
                ListBox lists = Field<ListBox>(dlg, "lstX");
                List<int> picked = null;
                Answering(() => Field<Button>(dlg, "btnNew").PerformClick(), f =>
                {
                    if (f is InputBoxDlg)
                        Name(f, "Weekly");
                    else if (f is MultiListDlg)
                    {
                        ListBox all = Field<ListBox>(f, "lstAll");
                        all.SetSelected(0, true);
                        all.SetSelected(1, true);
                        picked = all.SelectedItems.Cast<ListItem>().Select(x => (int)x.Data()).ToList();
                        Field<Button>(f, "btnAdd").PerformClick();
                        Field<Button>(f, "btnOK").PerformClick();
                    }
                    else f.Close();
                });
                Assert.Equal("Weekly", dlg.Selected());
                bool found = false;
                List<int> stored = new StatsList(main.cfg, main.ado, true).Statistics("Weekly", ref found);
                Assert.True(found);
                Assert.Equal(picked.Select(VStats.StatIDNumber), stored);

                var seen = Answering(() => Field<Button>(dlg, "btnDelete").PerformClick(), f => Click(f, "Yes"));
                Assert.Single(seen);
                Assert.DoesNotContain("Weekly", lists.Items.Cast<object>());
                Assert.Equal("0", main.ado.ExecuteScalarString("SELECT COUNT(*) FROM " + main.cfg.GetTable(TableName.StatLists)));
            }
        }

        [Fact]
        public void StatisticPickersKeepTheChoiceThroughASearch()
        {
            StatLabels labels = JalleRio.Main.StatsLabels();
            using (var dlg = new SelectVStatDlg(labels, new List<int>(), "Add statistics", true, false))
            {
                dlg.Show();
                ListBox stats = Field<ListBox>(dlg, "lstStat");
                ListItem first = (ListItem)stats.Items[0];
                stats.SetSelected(0, true);
                Field<TextBox>(dlg, "txtStatSearch").Text = "zzz-none";
                Assert.Equal(new[] { first.ToString() }, stats.Items.Cast<object>().Select(x => x.ToString()));
                Assert.Equal(new[] { (int)first.Data() }, dlg.StatNumbers());
            }
            using (var dlg = new SelectDStatDlg(labels, -104, "Statistic", true))
            {
                dlg.Show();
                Assert.Equal(-104, dlg.StatNumber());
                Assert.Contains(Field<ListBox>(dlg, "lstStat").Items.Cast<ListItem>(), x => (int)x.Data() == -108);
            }
        }

        [Fact]
        public void ChartTitleBuildsTheTitleFromTextChartTitleAndStatistic()
        {
            var retr = new RetrChoices(true);
            retr.Charts.Add(ChartType.SpcControlChart);
            retr.StandardSettings = new StandardSettings(new List<string> { "SHAFT" });
            retr.Period = "0|0|0|0";
            VStats stats = ChartReport.GenerateChartFamilies(retr).Single().VStats;
            using (var dlg = new ChartTitleDlg("", 0, stats, false, "Shaft chart", "", session.Host.Cfg, new Font(FontFamily.GenericSansSerif, 12), Color.Navy, false))
            {
                dlg.Show();
                RichTextBox box = Field<RichTextBox>(dlg, "txtTitle");
                box.Text = "Line 1";
                box.SelectionStart = box.TextLength;
                Field<Button>(dlg, "btnChart").PerformClick();
                Assert.Equal("Line 1, {Chart Title}", box.Text);
                // Backspace just after the closing bracket removes the placeholder only.
                box.SelectionStart = box.TextLength;
                var key = new KeyEventArgs(Keys.Back);
                Raise(dlg, "txtTitle_KeyDown", box, key);
                Assert.True(key.SuppressKeyPress);
                Assert.Equal("Line 1, ", box.Text);
                Assert.Equal(8, box.SelectionStart);
                box.Text = "Line 1";
                box.SelectionStart = box.TextLength;
                Field<Button>(dlg, "btnChart").PerformClick();
                string statLabel = null;
                Answering(() => Field<Button>(dlg, "btnStat").PerformClick(), f =>
                {
                    ListBox list = Field<ListBox>(f, "lstStat");
                    list.SetSelected(0, true);
                    statLabel = list.Items[0].ToString();
                    Field<Button>(f, "btnOK").PerformClick();
                });
                Field<Button>(dlg, "btnOK").PerformClick();
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.StartsWith("Line 1, {Chart Title}, [" + statLabel + "]", box.Text);
                Assert.StartsWith("Line 1, Shaft chart, ", Field<Label>(dlg, "lblPreview").Text);
                Assert.DoesNotContain(statLabel, dlg.Title);
                Assert.Equal(Color.Navy, dlg.Clr);
            }
        }

        const string SkinXml = "<Skin><Item Key=\"linecolordata\" Value=\"Blue\" /></Skin>";

        [Fact]
        public void ChartSkinsSavedByTheRetrievalAreListedLockedCopiedAndApplied()
        {
            // As the retrieval dialog saves a skin (RetrDlg.saveChartSkin).
            HSIReport rpt = session.Report;
            Portal.PortalMethod(PortalType.PortalODReport, "hilty", rpt, "Blue", HSIReportType.SPCChartSkin, SkinXml);
            Portal.PortalMethod(PortalType.PortalODReport, "hilty", rpt, "Blue", HSIReportType.DMSChartSkin, SkinXml);
            using (var dlg = new ChartSkinDlg(true, "Blue"))
            {
                dlg.Show();
                ListBox skins = Field<ListBox>(dlg, "skinListBox");
                Assert.Equal(new[] { "", "Blue" }, skins.Items.Cast<string>());
                Assert.Equal("Blue", dlg.getSelectedSkin());
                Field<Button>(dlg, "lockBtn").PerformClick();
                Assert.Contains("Locked", rpt.GetText("Blue", HSIReportType.SPCChartSkin));
                Assert.False(Field<Button>(dlg, "deleteBtn").Enabled);

                Answering(() => Field<Button>(dlg, "copyBtn").PerformClick(), f => Name(f, "Blue 2"));
                Assert.Equal(new[] { "", "Blue", "Blue 2" }, skins.Items.Cast<string>());
                Assert.DoesNotContain("Locked", rpt.GetText("Blue 2", HSIReportType.SPCChartSkin));
                Assert.Equal("", rpt.GetText("Blue 2", HSIReportType.DMSChartSkin));
                // A copy of an unlocked skin is shown unlocked.
                Answering(() => Field<Button>(dlg, "copyBtn").PerformClick(), f => Name(f, "Blue 3"));
                Assert.Equal("Lock Skin", Field<Button>(dlg, "lockBtn").Text);
                // A name the search box hides is taken all the same; the second prompt is cancelled.
                Field<TextBox>(dlg, "searchBox").Text = "2";
                skins.SelectedItem = "Blue 2";
                Form box = null;
                var seen = Answering(() => Field<Button>(dlg, "copyBtn").PerformClick(), f =>
                {
                    if (box == null) Name(box = f, "Blue");
                    else
                    {
                        // The prompt comes back as the same window, so it is cancelled on a timer.
                        f.Close();
                        var t = new Timer { Interval = 200 };
                        t.Tick += (s, e) => { t.Dispose(); box.DialogResult = DialogResult.Cancel; };
                        t.Start();
                    }
                });
                Assert.Contains(ChartStr.ChartSkinUnique, seen.Last());
                Field<Button>(dlg, "applyBtn").PerformClick();
                Assert.Equal(DialogResult.Yes, dlg.DialogResult);
                Assert.Equal("Blue 2", dlg.getSelectedSkin());
            }
        }

        [Fact]
        public void ReportListSearchesAndNamesTheReportClicked()
        {
            HSIReport rpt = session.Report;
            foreach (string name in new[] { "Line A", "Line B", "Press" })
                rpt.Upsert(name, HSIReportType.ChartDesktop, "<Desktop />");
            using (var form = new Form())
            {
                var viewer = new DRANERELReportViewer(HSIReportType.StaticDesktop) { Dock = DockStyle.Fill };
                form.Controls.Add(viewer);
                form.Show();
                string clicked = null;
                viewer.OnItemClick += name => clicked = name;
                viewer.Search("line");
                DataGridView grid = Field<DataGridView>(viewer, "dgView");
                Assert.Equal(new[] { "Line A", "Line B" }, grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value.ToString()));
                viewer.SelectIndex(1);
                Raise(viewer, "dgView_CellMouseDoubleClick", grid, new DataGridViewCellMouseEventArgs(0, 1, 1, 1, new MouseEventArgs(MouseButtons.Left, 2, 1, 1, 0)));
                Assert.Equal("Line B", clicked);
            }
        }

        [Fact]
        public void DesktopSaveReplacesOnlyAfterAskingAndDeletesFromTheUsersLists()
        {
            HSIReport rpt = session.Report;
            rpt.Upsert("Shift 1", HSIReportType.StaticDesktop, "<Desktop />");
            rpt.Upsert("Dyn 1", HSIReportType.DynamicDesktop, "<Desktop />");
            HSIPriority.SetDesktopPriList(session.Main.ado, session.Main.cfg, "SPC MANAGER", new[] { "Dyn 1", "Shift 1" });
            using (var dlg = new DesktopSaveDlg())
            {
                dlg.Show();
                ListView list = Field<ListView>(dlg, "desktopListView");
                Assert.Contains(list.Items.Cast<ListViewItem>(), x => x.Text == "Dyn 1" && x.SubItems[1].Text == "Dynamic");
                list.Items.Cast<ListViewItem>().First(x => x.Text == "Shift 1").Selected = true;
                Assert.Equal("Shift 1", Field<TextBox>(dlg, "txtName").Text);
                var seen = Answering(() => Field<Button>(dlg, "btnSave").PerformClick(), f => Click(f, "No"));
                Assert.Single(seen);
                Assert.True(dlg.Visible);

                list.SelectedItems.Clear();
                list.Items.Cast<ListViewItem>().First(x => x.Text == "Dyn 1").Selected = true;
                Answering(() => Field<Button>(dlg, "btnDelete").PerformClick(), f => Click(f, "Yes"));
                Assert.False(rpt.Exists("Dyn 1", HSIReportType.DynamicDesktop));
                Assert.Equal(new[] { "Shift 1" }, HSIPriority.GetDesktopPriList(session.Main.ado, session.Main.cfg, "SPC MANAGER"));

                Field<TextBox>(dlg, "txtName").Text = "Shift 2 ";
                Field<Button>(dlg, "btnSave").PerformClick();
                Assert.Equal(DialogResult.OK, dlg.DialogResult);
                Assert.Equal("Shift 2", dlg.DesktopName());
            }
        }

        [Fact]
        public void DetailColumnListMadeFromTheChartIsTheOneItReadsAndIsDeleted()
        {
            var main = session.Main;
            ChartOptions options = session.Host.Options(false);
            var change = typeof(ChartReport).GetMethod("changeDetailColumns", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            Answering(() => change.Invoke(null, new object[] { options, false, ChartType.DmsControlDetail }), f =>
            {
                if (f is DetailColumnDlg)
                {
                    Field<Button>(f, "btnNew").PerformClick();
                    Field<Button>(f, "btnOK").PerformClick();
                }
                else if (f is InputBoxDlg)
                    Name(f, "Short");
                else if (f is MultiListDlg)
                {
                    Field<Button>(f, "btnClear").PerformClick();
                    Field<ListBox>(f, "lstAll").SetSelected(0, true);
                    Field<Button>(f, "btnAdd").PerformClick();
                    Field<Button>(f, "btnOK").PerformClick();
                }
                else f.Close();
            });
            Assert.Equal("Short", options.GetReportName(ReportType.ControlDetail));
            bool found = false;
            Assert.Equal(new[] { "PctOfAllDefects" }, (IEnumerable<string>)options.GetReportItems(ReportType.ControlDetail, ref found));
            Assert.True(found);
            using (var dlg = new DetailColumnDlg(main.ado, main.cfg, main.hil, CfgItem.reportcontroldetail, "", "Detail columns", "Short"))
            {
                dlg.Show();
                Assert.Equal("Short", dlg.Selected());
                var seen = Answering(() => Field<Button>(dlg, "btnDelete").PerformClick(), f => Click(f, "Yes"));
                Assert.Single(seen);
                Assert.False(session.Report.Exists("Short", HSIReportType.ControlDetailCol));
            }
        }
    }
}

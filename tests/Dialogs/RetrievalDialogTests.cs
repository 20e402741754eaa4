using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using JalleRio;
using Tests.Support;
using Xunit;
using static Tests.Dialogs.RetrievalUi;

namespace Tests.Dialogs
{
    /// <summary>
    /// Retrieval and picking: RetrDlg with its settings tree and summary, PickPartDlg, PickStdDlg
    /// (StdSelectorControl, MultSelDlg), PickChartDlg; on three SPC standards and two DMS
    /// part/process standards of configuration 1, behind the licence check.
    /// </summary>
    public class RetrievalDialogTests
    {
        /// <summary>
        /// A new database for each test, so deleting standards in one test leaves the others' three
        /// parts in place.
        /// </summary>
        private readonly TestDb db;
        private readonly HSICfg cfg;

        public RetrievalDialogTests()
        {
            db = new TestDb("dr_retrieval");
            cfg = CfgTables.Create(db, TableName.Vstds, TableName.Vdata, TableName.Vdat_aux, TableName.Vnote, TableName.Tracemst,
                TableName.Eventca, TableName.Cause, TableName.Action, TableName.Dstds, TableName.Vpri, TableName.Dpri, TableName.Filter, TableName.Audittrl);
            JalleRio.Main.SetMain(BehindLicence.Main(db, cfg));
            // Three SPC standards with subgroup size 4 and description "d " plus the part. Lists
            // show them in the order BOLT-3, ROD-1, SHAFT-2.
            foreach (string part in new[] { "BOLT-3", "ROD-1", "SHAFT-2" })
                Assert.True(new SPCStandard(db.Ado, cfg, false) { PartNo = part, SubGroupSize = 4, Description = "d " + part }.StoreStandard());
            // Two DMS part and process pairs, both for ROD-1, which PickPartDlg lists as pairs.
            db.Run("INSERT INTO DSTDS (PARTNO, PROCESS) VALUES ('ROD-1', 'LATHE'), ('ROD-1', 'GRIND')", db.Name);
        }

        private static string[] Texts(ListView list)
        {
            return list.Items.Cast<ListViewItem>().Select(i => i.Text).ToArray();
        }

        /// <summary>
        /// Depth first over all levels by node Name. The first match wins, and null means no node
        /// has the key.
        /// </summary>
        private static TreeNode FindNode(TreeNodeCollection nodes, string key)
        {
            foreach (TreeNode n in nodes)
            {
                TreeNode found = n.Name == key ? n : FindNode(n.Nodes, key);
                if (found != null)
                    return found;
            }
            return null;
        }

        private string[] StoredParts()
        {
            // Ordered, so the comparisons do not depend on storage order.
            return db.Ado.GetDataTable("SELECT PARTNO FROM " + cfg.GetTable(TableName.Vstds) + " ORDER BY PARTNO").Rows.Cast<DataRow>().Select(r => r[0].ToString()).ToArray();
        }

        [Fact]
        public void RetrievalDialogGivesThePartChartAndPeriodChosen()
        {
            var dlg = new RetrDlg(new RetrChoices(true), new RetrDlgOptions(RetrDlgOptions.RetrMode.NewChart));
            string[] listed = null;
            string summary = null;
            Next<RetrDlg>(d =>
            {
                var parts = Field<HSIListView>(d, "lvPN");
                // The SearchDlg script comes before btnFill, which shows SearchDlg modally. OK
                // with the default text lists all three parts.
                Next<SearchDlg>(s => Field<Button>(s, "btnOK").PerformClick());
                Field<Button>(d, "btnFill").PerformClick();
                listed = Texts(parts);
                parts.Items.Cast<ListViewItem>().First(i => i.Text == "ROD-1").Selected = true;
                // Index 0 of lstSingle is the control chart, as the returned charts show.
                Field<ListBox>(d, "lstSingle").SelectedIndex = 0;

                // A double click on the period node opens PeriodDlg: the previous week.
                var tree = Field<TreeView>(d, "tvSettings");
                Next<PeriodDlg>(p =>
                {
                    Field<RadioButton>(p, "optUser").Checked = true;
                    Field<ComboBox>(p, "cboConstraint").SelectedIndex = 1;
                    // List position 4, the previous week, is stored as 1 and gives 4161.
                    Field<ComboBox>(p, "cboPeriod").SelectedIndex = 4;
                    Field<Button>(p, "btnOK").PerformClick();
                });
                // The node is found by its key, Retr_Period, not by the text it shows.
                Raise(tree, "OnNodeMouseDoubleClick", new TreeNodeMouseClickEventArgs(FindNode(tree.Nodes, "Retr_Period"), MouseButtons.Left, 2, 0, 0));

                var tabs = Field<TabControl>(d, "tabCntrl");
                tabs.SelectedTab = Field<TabPage>(d, "tabSummary");
                // The summary rows are read once the summary tab is selected.
                var rows = ((DataTable)Field<DataGridView>(d, "dataGridSummary").DataSource).Rows.Cast<DataRow>();
                summary = string.Join(" / ", rows.Select(r => string.Join(" | ", r.ItemArray)));
                Field<Button>(d, "btnOK").PerformClick();
            });

            Assert.Equal(DialogResult.OK, Show(dlg));
            Assert.Equal(new[] { "BOLT-3", "ROD-1", "SHAFT-2" }, listed);
            // One row: the part, the period text and an empty third column.
            Assert.Equal("ROD-1 | Previous Week | ", summary);
            RetrChoices choices = dlg.RetrChoices();
            Assert.Equal(new[] { "ROD-1" }, choices.StandardSettings.Keys.Select(k => k.ToString()).ToArray());
            Assert.Equal(new[] { ChartType.SpcControlChart }, choices.Charts.ToArray());
            Assert.StartsWith("4161|0|", choices.Period);
        }

        [Fact]
        public void StoredChartViewPreselectsItsChart()
        {
            // The single-chart view is stored under singleviewspc, one bit per chart type: 2 is the histogram.
            cfg.SetInt(CfgItem.singleviewspc.ToString(), 2);
            ChartType[] chosen = null;
            using (var dlg = new RetrDlg(new RetrChoices(true), new RetrDlgOptions(RetrDlgOptions.RetrMode.NewChart)))
            {
                // Read right after construction, without Show, so the preselection is already in
                // place when the constructor returns.
                chosen = Field<ListBox>(dlg, "lstSingle").SelectedItems.Cast<ListItem>().Select(i => (ChartType)(int)i.Data()).ToArray();
            }
            Assert.Equal(new[] { ChartType.SpcHistogram }, chosen);
        }

        [Fact]
        public void ChartSkinChosenInTheTreeIsReturned()
        {
            using (var dlg = new RetrDlg(new RetrChoices(true), new RetrDlgOptions(RetrDlgOptions.RetrMode.DynamicDesktops)))
            {
                TreeNode skin = FindNode(Field<TreeView>(dlg, "tvSettings").Nodes, CfgItem.chtskindefaultspc.ToString());
                ((NodeData)skin.Tag).Value = "Night shift";
                // RetrChoices reads the skin from the node's value.
                Assert.Equal("Night shift", dlg.RetrChoices().ChartSkin);
            }
        }

        [Theory]
        [InlineData(true, "Night shift")]
        [InlineData(false, "Defects")]
        public void ChartSkinNodeOffersAndReturnsTheSkinsOfItsFamily(bool spc, string skin)
        {
            // Hsirpt is added here. The constructor does not create it.
            CfgTables.Create(db, TableName.Hsirpt);
            var rpt = new JalleRio.Retrieval.HSIReport(db.Ado, cfg, "SPC MANAGER");
            rpt.Upsert("Night shift", JalleRio.Retrieval.HSIReportType.ChtSkinSPC, "<skin/>");
            rpt.Upsert("Defects", JalleRio.Retrieval.HSIReportType.ChtSkinDMS, "<skin/>");
            string chosen = null;
            var dlg = new RetrDlg(new RetrChoices(spc), new RetrDlgOptions(RetrDlgOptions.RetrMode.DynamicDesktops));
            Next<RetrDlg>(d =>
            {
                Next<ChartSkinSelectDlg>(s =>
                {
                    ListBox list = Field<ListBox>(s, "skinsList");
                    // The none entry, then only the skins of the dialog's own family: SPC sees
                    // Night shift, DMS sees Defects.
                    Assert.Equal(new[] { CfgStr.chtskinnone, skin }, list.Items.Cast<object>().Select(x => x.ToString()));
                    list.SelectedItem = skin;
                    Field<Button>(s, "okayBtn").PerformClick();
                });
                Field<TreeView>(d, "tvSettings").SelectedNode = FindNode(Field<TreeView>(d, "tvSettings").Nodes, (spc ? CfgItem.chtskindefaultspc : CfgItem.chtskindefaultdms).ToString());
                // Opens ChartSkinSelectDlg for the selected node, so the script above has to be
                // registered first.
                d.editSelectedNode();
                // The choice is read before Close, while the dialog still holds it.
                chosen = d.RetrChoices().ChartSkin;
                d.Close();
            });
            Show(dlg);
            Assert.Equal(skin, chosen);
        }

        [Theory]
        [InlineData(true, PSACType.BoxWhisker)]
        [InlineData(false, PSACType.DataDMS)]
        public void ReportChosenInTheChartOverridesReachesTheChartOptions(bool spc, PSACType psac)
        {
            Dictionary<string, object> overrides;
            using (var dlg = new RetrDlg(new RetrChoices(spc), new RetrDlgOptions(RetrDlgOptions.RetrMode.ExistingChart)))
            {
                ((NodeData)FindNode(Field<TreeView>(dlg, "tvSettings").Nodes, "psac" + psac.ToString().ToLower()).Tag).Value = "Shift report";
                overrides = dlg.RetrChoices().ChartOverrides;
            }
            var options = new ChartOptions(cfg, db.Ado, JalleRio.Main.User(), spc);
            options.SetChartOverrides(overrides, true);
            Assert.Equal("Shift report", options.GetPSACName(psac));
        }

        [Fact]
        public void TitleChosenInTheChartOverridesReachesTheChartOptions()
        {
            Dictionary<string, object> overrides;
            using (var dlg = new RetrDlg(new RetrChoices(true), new RetrDlgOptions(RetrDlgOptions.RetrMode.ExistingChart)))
            {
                ((NodeData)FindNode(Field<TreeView>(dlg, "tvSettings").Nodes, CfgItem.printtitle.ToString()).Tag).Value = "Shaft run";
                overrides = dlg.RetrChoices().ChartOverrides;
            }
            var options = new ChartOptions(cfg, db.Ado, JalleRio.Main.User(), true);
            options.SetChartOverrides(overrides, true);
            Assert.Equal("Shaft run", options.GetLabel(Labels.Title1));
        }

        [Fact]
        public void SettingsTreeHoldsTheRetrievalItemsAndOnlyTheChartOptionsWithKeys()
        {
            var dlg = new RetrDlg(new RetrChoices(true), new RetrDlgOptions(RetrDlgOptions.RetrMode.NewChart));
            TreeNodeCollection nodes = Field<TreeView>(dlg, "tvSettings").Nodes;

            // The dialogs' other names of the period, count and filter make the keys that the
            // double click and RetrChoices look for; the period starts at the configured default.
            Assert.Equal("0|0|0|0", ((NodeData)FindNode(nodes, "Retr_Period").Tag).Value);
            Assert.NotNull(FindNode(nodes, "Retr_Count"));
            Assert.Equal(string.Empty, ((NodeData)FindNode(nodes, "Retr_Filter").Tag).Value);
            // Chart options come with their configuration keys; the chart library's own names have none.
            Assert.NotNull(FindNode(nodes, CfgItem.linetypedata.ToString()));
            Assert.NotNull(FindNode(nodes, CfgItem.tablefontstattable.ToString()));
            Assert.NotNull(FindNode(nodes, CfgItem.chartcolorzone1.ToString()));
            Assert.Null(FindNode(nodes, "linetype" + Lines.Service));
            Assert.Null(FindNode(nodes, "tablefontGeneral"));
            // Standard overrides are keyed by the standard's own fields, which the statistics read back.
            Assert.NotNull(FindNode(nodes, "Std_" + VStdItem.INDUS));
            // Disposed by hand, as the dialog is not in a using block.
            dlg.Dispose();
        }

        [Theory]
        [InlineData(true, "lowdistributionmin", 0.4)]
        [InlineData(false, "partpricenewpurchaseprice", 2.75)]
        public void SettingsTreeKeepsTheFractionOfADoubleStatisticItem(bool spc, string key, double value)
        {
            using (var dlg = new RetrDlg(new RetrChoices(spc), new RetrDlgOptions(RetrDlgOptions.RetrMode.NewChart)))
            {
                var fillItem = typeof(RetrDlg).GetMethod("fillItem", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic,
                    null, new[] { typeof(TreeNode), typeof(string), typeof(object), typeof(string) }, null);
                // Built with no parent node. A value of 0.4 has to come back as 0.4, not rounded
                // to a whole number.
                var node = (TreeNode)fillItem.Invoke(dlg, new object[] { null, key, value, "" });
                Assert.Equal(value, ((NodeData)node.Tag).Value);
            }
        }

        [Theory]
        [InlineData(RetrDlgOptions.RetrMode.NewChart, "tabPN tabChart tabSettings tabSummary")]
        [InlineData(RetrDlgOptions.RetrMode.Dashboard, "tabPN tabSettings")]
        [InlineData(RetrDlgOptions.RetrMode.ExistingChart, "tabSettings")]
        public void EachRetrievalModeShowsItsTabs(RetrDlgOptions.RetrMode mode, string tabs)
        {
            var options = new RetrDlgOptions(mode);
            using (var dlg = new RetrDlg(new RetrChoices(true), options))
            {
                // Tab names in order, so both a missing tab and a moved tab fail the test.
                Assert.Equal(tabs, string.Join(" ", Field<TabControl>(dlg, "tabCntrl").TabPages.Cast<TabPage>().Select(t => t.Name)));
                Assert.Equal(options.GetCaption(true), dlg.Text);
            }
        }

        [Fact]
        public void PickPartListsTheStandardsAndSearchesThem()
        {
            var dlg = new PickPartDlg("");
            var parts = Field<HSIListView>(dlg, "lvPN");
            string[] listed = null, found = null;
            string description = null;
            Next<PickPartDlg>(d =>
            {
                listed = Texts(parts);
                description = parts.Items[0].SubItems[1].Text;
                // "sha" finds SHAFT-2 whatever the case.
                Field<TextBox>(d, "txtSearch").Text = "sha";
                found = Texts(parts);
                parts.Items[0].Selected = true;
                Field<Button>(d, "btnOK").PerformClick();
            });

            Assert.Equal(DialogResult.OK, Show(dlg));
            Assert.Equal(new[] { "BOLT-3", "ROD-1", "SHAFT-2" }, listed);
            Assert.Equal("d BOLT-3", description);
            Assert.Equal(new[] { "SHAFT-2" }, found);
            Assert.Equal("SHAFT-2", dlg.PartNumber());
        }

        [Fact]
        public void PickPartFillsOnRequestAndPicksPartProcessPairs()
        {
            // Configured not to fill the full list at once: the Fill button asks for the beginning.
            cfg.SetBool(CfgItem.fillstdspc.ToString(), false);
            var dlg = new PickPartDlg("");
            var parts = Field<HSIListView>(dlg, "lvPN");
            string[] before = null;
            Next<PickPartDlg>(d =>
            {
                before = Texts(parts);
                Next<SearchDlg>(s =>
                {
                    // "b" lists only the parts that begin with it, here BOLT-3.
                    Field<TextBox>(s, "txtValue").Text = "b";
                    Field<Button>(s, "btnOK").PerformClick();
                });
                Field<Button>(d, "btnFill").PerformClick();
                parts.Items[0].Selected = true;
                Field<Button>(d, "btnOK").PerformClick();
            });
            Assert.Equal(DialogResult.OK, Show(dlg));
            // Nothing is listed until Fill.
            Assert.Empty(before);
            Assert.Equal(new[] { "BOLT-3" }, dlg.PartNumbers().ToArray());

            // Part and process pairs come from the DMS standards, the current pair selected.
            var pairs = new PickPartDlg("ROD-1", "GRIND");
            Next<PickPartDlg>(d => Field<Button>(d, "btnOK").PerformClick());
            Assert.Equal(DialogResult.OK, Show(pairs));
            // One row per pair, so ROD-1 appears twice, and the GRIND pair is the selected one.
            Assert.Equal(new[] { "ROD-1", "ROD-1" }, Texts(Field<HSIListView>(pairs, "lvPN")));
            Assert.Equal(new[] { "ROD-1", "GRIND" }, pairs.PartProcess());
        }

        [Fact]
        public void PickStandardPicksSearchesAndDeletesOne()
        {
            var dlg = new PickStdDlg(PickStdDlg.StdType.SPCPartno);
            string picked = null;
            string[] searched = null, left = null;
            Next<PickStdDlg>(d =>
            {
                var selector = Field<StdSelectorControl>(d, "stdSelector");
                Field<TextBox>(selector, "searchBox").Text = "BO";
                searched = Texts(selector.LV);
                // Clearing the search restores all three parts before SHAFT-2 is selected.
                Field<TextBox>(selector, "searchBox").Text = string.Empty;
                d.SelectItem("SHAFT-2");
                picked = d.PartNumber();
                // Delete: the standard only, its data kept.
                Next<DeleteStdDlg>(x => Field<Button>(x, "btnOK").PerformClick());
                // The DeleteStdDlg script is registered before this click shows it.
                Field<Button>(d, "btnDelete").PerformClick();
                left = Texts(selector.LV);
                Field<Button>(d, "closeBtn").PerformClick();
            });
            Show(dlg);
            Assert.Equal("SHAFT-2", picked);
            Assert.Equal(new[] { "BOLT-3" }, searched);
            Assert.Equal(new[] { "BOLT-3", "ROD-1" }, left);
            // The standard is gone from the table too, not only from the list.
            Assert.Equal(new[] { "BOLT-3", "ROD-1" }, StoredParts());
        }

        [Fact]
        public void DeleteRangeDeletesTheStandardsChosenInMultSelDlg()
        {
            var dlg = new PickStdDlg(PickStdDlg.StdType.SPCPartno);
            string[] offered = null;
            string question = null;
            Next<PickStdDlg>(d =>
            {
                d.SelectItem("ROD-1");
                Next<MultSelDlg>(m =>
                {
                    var list = Field<HSIListView>(m, "lvX");
                    offered = Texts(list);
                    list.Items[0].Selected = true;
                    // Rows 0 and 2 are BOLT-3 and SHAFT-2, so ROD-1, the one selected in
                    // PickStdDlg, is the only part left.
                    list.Items[2].Selected = true;
                    Field<RadioButton>(m, "opt2").Checked = true;
                    // The confirmation is answered Yes, and its text is kept to compare with
                    // DeleteItems.
                    NextMessage("Yes", q => question = q);
                    Field<Button>(m, "btnOK").PerformClick();
                });
                Field<Button>(d, "btnDeleteRange").PerformClick();
                Field<Button>(d, "closeBtn").PerformClick();
            });
            Show(dlg);
            Assert.Equal(new[] { "BOLT-3", "ROD-1", "SHAFT-2" }, offered);
            Assert.Equal(JalleRio.Properties.Resources.DeleteItems, question);
            Assert.Equal(new[] { "ROD-1" }, StoredParts());
        }

        [Fact]
        public void PickChartRefusesNoChoiceAndGivesTheChartChosen()
        {
            var dlg = new PickChartDlg(true, ChartType.SpcHistogram, false, null);
            object preselected = null;
            string refusal = null;
            bool stayedOpen = false;
            Next<PickChartDlg>(d =>
            {
                var charts = Field<ListBox>(d, "lstCht");
                preselected = charts.SelectedItem;
                // With nothing selected, OK refuses with PleaseSelectChart and the dialog stays
                // open.
                charts.ClearSelected();
                NextMessage("OK", m => refusal = m);
                Field<Button>(d, "btnOK").PerformClick();
                stayedOpen = d.Visible;
                // Index 0 is the control chart, which the result expects.
                charts.SelectedIndex = 0;
                Field<Button>(d, "btnOK").PerformClick();
            });
            Assert.Equal(DialogResult.OK, Show(dlg));
            Assert.Equal(DRANERELStrings.HSIChartDesc(ChartType.SpcHistogram, cfg), preselected.ToString());
            Assert.Equal(ChartStr.PleaseSelectChart, refusal);
            Assert.True(stayedOpen);
            Assert.Equal(new[] { ChartType.SpcControlChart }, dlg.SelectedCharts().ToArray());
        }
    }
}

using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using JalleRio;
using Tests.Support;
using Xunit;
using static Tests.Dialogs.RetrievalUi;

namespace Tests.Dialogs
{
    /// <summary>
    /// The SPC retrieval settings that RetrDlg returns, under the keys the chart family and VStats read.
    /// </summary>
    public class RetrievalKeyTests
    {
        /// <summary>
        /// Builds a test database holding only the tables that the dialog and the statistics read.
        /// </summary>
        private readonly TestDb db;
        private readonly DRANERELMain main;

        public RetrievalKeyTests()
        {
            db = new TestDb("dr_retrkeys");
            HSICfg cfg = CfgTables.Create(db, TableName.Vstds, TableName.Vdata, TableName.Vdat_aux, TableName.Vnote, TableName.Tracemst,
                TableName.Eventca, TableName.Cause, TableName.Action, TableName.Vpri, TableName.Filter, TableName.Audittrl);
            main = BehindLicence.Main(db, cfg);
            // Makes this main the one that JalleRio.Main hands out, so dialog code that reaches
            // for the global main sees this test's data.
            JalleRio.Main.SetMain(main);
        }

        /// <summary>
        /// Searches every level of the settings tree. Single throws if the key is missing or
        /// appears twice, so a renamed or duplicated key fails here instead of editing the wrong
        /// node.
        /// </summary>
        private static TreeNode Node(RetrDlg dlg, string key)
        {
            return Field<TreeView>(dlg, "tvSettings").Nodes.Find(key, true).Single();
        }

        [Fact]
        public void PairedSampleOptionsReturnTheChosenGrouping()
        {
            var dlg = new RetrDlg(new RetrChoices(true), new RetrDlgOptions(RetrDlgOptions.RetrMode.PairedSampleChartOpts));
            Next<RetrDlg>(d =>
            {
                // The grouping, the one setting at the top of the tree: trace 1 instead of the stored default (count).
                ((NodeData)Field<TreeView>(d, "tvSettings").Nodes.Cast<TreeNode>().Single(n => n.Tag is NodeData).Tag).Value = 1;
                Field<Button>(d, "btnOK").PerformClick();
            });

            Assert.Equal(DialogResult.OK, Show(dlg));
            // Under the key ChartFamily.PairedSampleTrace reads.
            Assert.Equal(1L, System.Convert.ToInt64(dlg.RetrChoices().RetrievalOverrides[VRetrItem.pairedsampletrace.ToString()]));
        }

        [Fact]
        public void CusumSettingsChosenInTheDialogReachTheStatistics()
        {
            Dictionary<string, object> overrides;
            using (var dlg = new RetrDlg(new RetrChoices(true), new RetrDlgOptions(RetrDlgOptions.RetrMode.ExistingChart)))
            {
                // The CUSUM group holds h, k and the limit it starts from: h 4, k 0.25, the upper spec (2).
                TreeNode cusum = Field<TreeView>(dlg, "tvSettings").Nodes.Find(JalleRio.Properties.Resources.RetrievalConfiguration, false).Single()
                    .Nodes.Cast<TreeNode>().Single(n => n.Text == CfgStr.cusumHeader);
                ((NodeData)cusum.Nodes[0].Tag).Value = 4.0;
                ((NodeData)cusum.Nodes[1].Tag).Value = 0.25;
                ((NodeData)cusum.Nodes[2].Tag).Value = 2;
                // Read while the dialog is still alive, because the using block disposes it right
                // after.
                overrides = dlg.RetrChoices().RetrievalOverrides;
            }

            VStats v = Tests.Stats.VariableStatsTests.Stats(main, new Dictionary<string, object> { { "INDUS", 16.0 }, { "INDLS", 8.0 }, { "TARGETX", 12.0 } }, overrides,
                new[] { 10.0, 12, 11, 13 }, new[] { 12.0, 11, 14, 13 }, new[] { 11.0, 10, 12, 11 });
            // Acceptance 16 - 12 = 4, start 0.25 * 4, C1/C2 = 12 -+ 0.25 * 4 / 4.
            Assert.Equal(1.0, (double)v.StatValue(VStatItem.CuSumStartValue), 6);
            // 0.25 * 4 / 4 = 0.25, so C1 = 12 - 0.25 = 11.75 and C2 = 12 + 0.25 = 12.25.
            Assert.Equal(11.75, (double)v.StatValue(VStatItem.CuSumC1), 6);
            Assert.Equal(12.25, (double)v.StatValue(VStatItem.CuSumC2), 6);
        }

        [Fact]
        public void RestoreDefaultsResetsTheCountPeriodAndFilter()
        {
            using (var dlg = new RetrDlg(new RetrChoices(true), new RetrDlgOptions(RetrDlgOptions.RetrMode.NewChart)))
            {
                var count = (NodeData)Node(dlg, "Retr_" + VRetrItem.Count).Tag;
                var filter = (NodeData)Node(dlg, "Retr_" + VRetrItem.Filter).Tag;
                count.Value = 7;
                filter.Value = "PARTNO = 'ROD-1'";

                // The dialog is never shown, so its button cannot be selected and PerformClick
                // would do nothing. The click handler is raised directly instead.
                Raise(Field<Button>(dlg, "btnRestoreDefaults"), "OnClick", System.EventArgs.Empty);

                // Back to the configured default count.
                Assert.Equal(count.OrgValue, count.Value);
                Assert.Equal(string.Empty, filter.Value);
            }
        }
    }
}

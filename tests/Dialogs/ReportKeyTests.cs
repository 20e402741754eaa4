using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using JalleRio;
using JalleRio.Retrieval;
using Xunit;
using static Tests.Dialogs.ScriptingUi;

namespace Tests.Dialogs
{
    /// <summary>Detail and data column lists are kept under the report keys the chart options fill.</summary>
    public class ReportKeyTests : IClassFixture<ReportSession>
    {
        /// <summary>
        /// Uses the same kind of shared session as ReportDialogTests, so stored lists stay in place
        /// between these tests.
        /// </summary>
        readonly ReportSession session;

        public ReportKeyTests(ReportSession session)
        {
            this.session = session;
            JalleRio.Main.SetMain(session.Main);
        }

        [Fact]
        public void AParetoDetailListOffersOnlyItsOwnColumns()
        {
            var main = session.Main;
            var offered = new List<string>();
            // The Pareto detail key decides which columns the new list may offer.
            using (var dlg = new DetailColumnDlg(main.ado, main.cfg, main.hil, CfgItem.reportparetodetail, "", "Detail columns", ""))
            {
                dlg.Show();
                Answering(() => Field<Button>(dlg, "btnNew").PerformClick(), f =>
                {
                    if (f is InputBoxDlg)
                    {
                        Field<TextBox>(f, "txtInput").Text = "Mine";
                        Field<Button>(f, "btnOK").PerformClick();
                    }
                    else if (f is MultiListDlg)
                    {
                        Field<Button>(f, "btnClear").PerformClick();
                        // The offered columns are read after Clear. The dialog then closes without
                        // OK, so nothing is stored.
                        offered.AddRange(Field<ListBox>(f, "lstAll").Items.Cast<ListItem>().Select(x => x.Data().ToString()));
                        f.Close();
                    }
                    else f.Close();
                });
            }
            Assert.Contains(DDetailColumn.Category.ToString(), offered);
            Assert.DoesNotContain(DDetailColumn.CatalogNumber.ToString(), offered);
            Assert.DoesNotContain(DDetailColumn.CauseID.ToString(), offered);
        }

        [Fact]
        public void TheDataColumnListChosenForTheSendIsTheOneTheOptionsKeep()
        {
            // A stored data column list named "Two", so that DataColumnDlg has an entry to pick.
            new HSIReport(session.Host.Db.Ado, session.Host.Cfg.GetTable(TableName.Hsirpt), "SPC MANAGER").Upsert("Two", HSIReportType.SPCDataColumns, "DATE|DATA1");
            ChartOptions options = session.Host.Options(true);
            // Private and reached by name, like changeDetailColumns.
            var change = typeof(ChartReport).GetMethod("changeDataColumns", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            Answering(() => change.Invoke(null, new object[] { options, true }), f =>
            {
                if (f is DataColumnDlg)
                {
                    ListBox names = Field<ListBox>(f, "lstX");
                    // If "Two" is missing, FindStringExact gives -1 and nothing is selected.
                    names.SelectedIndex = names.FindStringExact("Two");
                    Field<Button>(f, "btnOK").PerformClick();
                }
                else f.Close();
            });
            Assert.Equal("Two", options.GetReportName(ReportType.DataTableSPC));
        }
    }
}

using System.Linq;
using System.Windows.Forms;
using JalleRio;
using Tests.Support;
using Xunit;
using static Tests.Dialogs.RetrievalUi;

namespace Tests.Dialogs
{
    /// <summary>
    /// DMS settings kept by the dialogs: the retrieval dialog's DMS settings tree, whose keys are
    /// DStatItem names, and the DMS short statistics list that DefineShortList stores and HSICfg reads.
    /// </summary>
    public class DefectSettingsDialogTests
    {
        private readonly TestDb db;
        private readonly DRANERELMain main;

        public DefectSettingsDialogTests()
        {
            db = new TestDb("dr_dstat");
            HSICfg cfg = CfgTables.Create(db, TableName.Dstds, TableName.Dpri, TableName.Dproc, TableName.Ddata, TableName.Ddat_aux,
                TableName.Dmdl, TableName.Dfilter, TableName.Hsiscripts, TableName.Tracemst, TableName.Eventca, TableName.Cause, TableName.Action);
            main = BehindLicence.Main(db, cfg);
            JalleRio.Main.SetMain(main);
            db.Run("INSERT INTO DSTDS (PARTNO, PROCESS) VALUES ('ROD-1', 'LATHE'), ('ROD-1', 'GRIND')", db.Name);
        }

        [Fact]
        public void DmsRetrievalDialogOpensAndGivesThePartProcessChartAndSettingsChosen()
        {
            var retr = new RetrChoices(false);
            // The saved key is listed (and kept) by the part list of the DMS tab.
            retr.StandardSettings.Keys.Add("ROD-1\tGRIND");
            var dlg = new RetrDlg(retr, new RetrDlgOptions(RetrDlgOptions.RetrMode.NewChart));
            Next<RetrDlg>(d =>
            {
                // The Pareto charts the configuration offers come first: the detail table is picked by its type.
                ListBox single = Field<ListBox>(d, "lstSingle");
                single.SelectedIndex = single.Items.Cast<ListItem>().ToList().FindIndex(li => (ChartType)li.Data() == ChartType.DmsParetoDetail);
                Field<RadioButton>(d, "optPN").Checked = true;
                Field<HSIListView>(d, "lvPN").Items[0].Selected = true;
                // DPM across process, changed to "1": returned under the key DStats reads.
                ((NodeData)Field<TreeView>(d, "tvSettings").Nodes.Find("Retr_DPMAcrossProcess", true).Single().Tag).Value = 1;
                Field<Button>(d, "btnOK").PerformClick();
            });

            Assert.Equal(DialogResult.OK, Show(dlg));
            RetrChoices choices = dlg.RetrChoices();
            Assert.Equal(new[] { "ROD-1\tGRIND" }, choices.StandardSettings.Keys.ToArray());
            Assert.Equal(new[] { ChartType.DmsParetoDetail }, choices.Charts.ToArray());
            Assert.Equal(1, choices.RetrievalOverrides[DRetrItem.DPMAcrossProcess.ToString()]);
        }

        [Fact]
        public void DmsShortListIsReadBackAsStored()
        {
            int picked = 0;
            Next<MultiListDlg>(f =>
            {
                Field<Button>(f, "btnClear").PerformClick();
                ListBox all = Field<ListBox>(f, "lstAll");
                all.ClearSelected();
                all.SetSelected(0, true);
                picked = (int)((ListItem)all.SelectedItem).Data();
                Field<Button>(f, "btnAdd").PerformClick();
                Field<Button>(f, "btnOK").PerformClick();
            });
            var list = new DefineShortList(false);

            Assert.True(list.ChangedList());
            Assert.Equal(new[] { picked }, main.cfg.ShortStatList(false));
        }
    }
}

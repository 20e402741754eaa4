using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using JalleRio;
using JalleRio.Charting.Models;
using JalleRio.Retrieval;
using Tests.Support;
using Xunit;
using static Tests.Dialogs.ScriptingUi;

namespace Tests.Dialogs
{
    /// <summary>The SPC data-table column names as the record save and the column picker use them.</summary>
    public class DataColumnKeyTests
    {
        [Fact]
        public void SavedRecordsKeepTheirOwnTimePartAndSubgroupSize()
        {
            var db = new TestDb("df_colkeys_save");
            HSICfg cfg = CfgTables.Create(db, TableName.Vdata, TableName.Vdat_aux, TableName.Vnote, TableName.Vstds, TableName.Tracemst, TableName.Eventca,
                TableName.Cause, TableName.Action, TableName.Filter, TableName.Event, TableName.Audittrl);
            // The standard's subgroup size is 3. The second record holds only two values, so its
            // own size of 2 must survive the save.
            Assert.True(new SPCStandard(db.Ado, cfg, false) { PartNo = "SHAFT-1", Description = "Shaft", SubGroupSize = 3, NumDecimals = 2 }.StoreStandard());
            // Sixteen digits each: the date, then 08000000 or 09300000. The save must keep this
            // time part unchanged.
            string[] when = { DateTime.Today.AddDays(-2).ToString("yyyyMMdd") + "08000000", DateTime.Today.AddDays(-1).ToString("yyyyMMdd") + "09300000" };
            var d = new SPCData(db.Ado, cfg) { PartNo = "SHAFT-1", Datetime = when[0] };
            d.SetData(1, 9.8); d.SetData(2, 10.0); d.SetData(3, 10.2);
            Assert.Equal(StoreResult.Success, d.StoreData(0, DuplicateAction.Return));
            d = new SPCData(db.Ado, cfg) { PartNo = "SHAFT-1", Datetime = when[1] };
            d.SetData(1, 10.1); d.SetData(2, 9.9);
            Assert.Equal(StoreResult.Success, d.StoreData(0, DuplicateAction.Return));
            DRANERELMain main = BehindLicence.Main(db, cfg);
            JalleRio.Main.SetMain(main);

            var retr = new RetrChoices(true);
            retr.Charts.Add(ChartType.SpcControlChart);
            retr.StandardSettings = new StandardSettings(new List<string> { "SHAFT-1" });
            retr.Period = "0|0|0|0";
            ChartFamily family = new ChartFamilyGen(main).GenerateChartFamilies(retr).Single();
            // The records are read into the family here; the save must write them back as they were.
            Assert.False(family.NoDataFound());
            // The table is emptied so that the rows read back are only those the save wrote. The
            // family still holds the records in memory.
            db.Run("DELETE FROM " + cfg.GetTable(TableName.Vdata), db.Name);

            // Every prompt is answered with Yes where it has one, and with OK otherwise. The & of
            // a mnemonic is ignored.
            Answering(() => new ExternalDataSaveWin(db.Ado, cfg, main.user).Start(family), f => Click(f, All(f).OfType<Button>().Any(b => b.Text.Replace("&", "") == "Yes") ? "Yes" : "OK"));

            DataTable stored = db.Ado.GetDataTable("SELECT PARTNO, DATETIME, SUBSIZE FROM " + cfg.GetTable(TableName.Vdata) + " ORDER BY DATETIME");
            Assert.Equal(new[] { "SHAFT-1|" + when[0] + "|3", "SHAFT-1|" + when[1] + "|2" },
                stored.Rows.Cast<DataRow>().Select(r => string.Join("|", r.ItemArray.Select(x => x.ToString().Trim()))));
        }

        [Fact]
        public void ColumnPickerListsEachColumnOnceAndOnlyColumnsWithAHeader()
        {
            var db = new TestDb("df_colkeys_pick");
            HSICfg cfg = CfgTables.Create(db, TableName.Hsirpt);
            DRANERELMain main = BehindLicence.Main(db, cfg);
            JalleRio.Main.SetMain(main);
            // Both column types go through the same picker.
            foreach (DataColumnType type in new[] { DataColumnType.SPCData, DataColumnType.DMSData })
            {
                List<string> headers = null;
                using (var dlg = new DataColumnDlg(main.ado, cfg, main.hil, type, "", "Columns", ""))
                {
                    dlg.Show();
                    // New asks for a name and then opens the picker. The name is typed in, and
                    // every other form is closed after the picker's items are read.
                    Answering(() => Field<Button>(dlg, "btnNew").PerformClick(), f =>
                    {
                        if (f is InputBoxDlg)
                        {
                            Field<TextBox>(f, "txtInput").Text = "Mine";
                            Field<Button>(f, "btnOK").PerformClick();
                        }
                        else
                        {
                            if (f is MultiListDlg)
                                headers = Field<List<ListItem>>(f, "allItems").Select(x => x.ToString()).ToList();
                            f.Close();
                        }
                    });
                }
                // Fails if the picker never opened, since headers would then still be null.
                Assert.NotEmpty(headers);
                // Each duplicate is reported as "type: header", so a failure names the column
                // type.
                Assert.Empty(headers.GroupBy(h => h).Where(g => g.Count() > 1).Select(g => type + ": " + g.Key));
                // Enum names that are no column of the data get no header, so the picker leaves them out.
                string[] notColumns = type == DataColumnType.SPCData ? new[] { "None", "UDL", "CL", "CPL", "P", "RR", "L1Phone" } : new[] { "None", "U1", "USL", "MEAS", "OeeGood" };
                Assert.Empty(headers.Intersect(notColumns, StringComparer.OrdinalIgnoreCase));
                // The part column is headed by the configured part label.
                Assert.Contains(cfg.GetCfgStr(CfgItem.partlabel), headers);
            }
        }
    }
}

using System;
using System.Collections.Generic;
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
    /// <summary>Saving retrieved records under a part that has no standard: the new standard is filled from the retrieval's.</summary>
    public class ExternalSaveTests
    {
        readonly TestDb db = new TestDb("df_extsave");

        [Fact]
        public void SavingRecordsOfANewPartStoresItsStandardFromTheRetrieval()
        {
            // Vstds is among the created tables because the standard is written there and later
            // cleared from it.
            HSICfg cfg = CfgTables.Create(db, TableName.Vdata, TableName.Vdat_aux, TableName.Vnote, TableName.Vstds, TableName.Tracemst, TableName.Eventca,
                TableName.Cause, TableName.Action, TableName.Filter, TableName.Event, TableName.Audittrl);
            Assert.True(new SPCStandard(db.Ado, cfg, false) { PartNo = "SHAFT-1", Description = "Shaft", SubGroupSize = 3, NumDecimals = 2, LowerSpec = 9, UpperSpec = 11 }.StoreStandard());
            var d = new SPCData(db.Ado, cfg) { PartNo = "SHAFT-1", Datetime = DateTime.Today.AddDays(-1).ToString("yyyyMMddHHmmss") };
            d.SetData(1, 9.8); d.SetData(2, 10.0); d.SetData(3, 10.2);
            Assert.Equal(StoreResult.Success, d.StoreData(0, DuplicateAction.Return));
            DRANERELMain main = BehindLicence.Main(db, cfg);
            JalleRio.Main.SetMain(main);

            var retr = new RetrChoices(true);
            retr.Charts.Add(ChartType.SpcControlChart);
            retr.StandardSettings = new StandardSettings(new List<string> { "SHAFT-1" });
            retr.Period = "0|0|0|0";
            ChartFamily family = new ChartFamilyGen(main).GenerateChartFamilies(retr).Single();
            // The family reads the standard's values here, before the standard is deleted, so the
            // standard the save creates can only be filled from these values.
            Assert.Equal("Shaft", family.StatStr(VStatItem.Std_DESCRIPT));
            // The records now belong to a part without a standard.
            db.Run("DELETE FROM " + cfg.GetTable(TableName.Vstds), db.Name);
            Assert.False(SPCStandard.Exists(db.Ado, cfg, "SHAFT-1", 0));

            Answering(() => new ExternalDataSaveWin(db.Ado, cfg, main.user).Start(family), f =>
            {
                // The standard dialog is accepted as filled. Any other prompt is answered Yes
                // where offered, otherwise OK.
                if (f is VStdDlg)
                    Field<Button>(f, "okBtn").PerformClick();
                else
                    Click(f, All(f).OfType<Button>().Any(b => b.Text.Replace("&", "") == "Yes") ? "Yes" : "OK");
            });

            // The standard is read back from the database, so each value below must have been
            // stored by the save.
            var std = new SPCStandard(db.Ado, cfg, "SHAFT-1");
            Assert.Equal("Shaft", std.Description);
            Assert.Equal(3, std.SubGroupSize);
            Assert.Equal(2, std.NumDecimals);
            Assert.Equal(9, std.LowerSpec);
            Assert.Equal(11, std.UpperSpec);
        }
    }
}

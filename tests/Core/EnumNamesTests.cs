using System;
using System.Linq;
using JalleRio;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// Several enums give other spellings the value of a stored name (TableName, UserItem, CfgItem,
    /// PathType, CmdLineArg). The stored name must be what ToString() returns, because the code writes
    /// ToString() into config keys, SQL and command lines.
    /// </summary>
    public class EnumNamesTests
    {
        private static readonly string[] TableHelperTables =
        {
            "Action", "Audittrl", "Cause", "Dashdt", "Dashret", "Dashsw", "Ddat_aux", "Ddata", "Ddt", "Desktop",
            "Dfilter", "Dmdl", "Dnote", "Dpri", "Dpri_dt", "Dproc", "Dprocdl", "Dstats", "Dstds", "ERPFT_HACCP_CONTROL",
            "ERPFT_INPROCESS", "ERPFT_JOB", "ERPFT_MACH", "ERPFT_MACH_VAR", "ERPFT_OPERATOR", "Event", "Eventca",
            "Filter", "Hsict", "Hsirpt", "Hsiscripts", "Inspectionuid", "Mfilter", "Plan_aux", "Plan_val", "Report",
            "Schfile", "Session", "Sfilter", "Statlist", "Template", "Tracemst", "Traceprimst", "Udl1", "Udl2",
            "Udl3", "Udl4", "Udl5", "Udl6", "Vdat_aux", "Vdata", "Vmon", "Vmon_aux", "Vnote", "Vpri", "Vpri_dt",
            "Vstds", "WORKHOURS"
        };

        [Fact]
        public void TableHelperTablesKeepTheirNames()
        {
            foreach (string name in TableHelperTables)
            {
                var value = (TableName)Enum.Parse(typeof(TableName), name);
                Assert.Equal(name, value.ToString());
            }
        }

        [Fact]
        public void OtherTableSpellingsGiveTheTableHelperName()
        {
            Assert.Equal("Vstds", TableName.TradeWork.ToString());
            Assert.Equal("Ddata", TableName.DevPi.ToString());
            Assert.Equal("Dnote", TableName.EvDef.ToString());
            Assert.Equal("Audittrl", TableName.Audit.ToString());
            Assert.Equal("Hsiscripts", TableName.Script.ToString());
            Assert.Equal("Vdata", TableName.Data.ToString());
            Assert.Equal("Ddata", TableName.Dmsdata.ToString());
            Assert.Equal("Action", TableName.T_ACAction.ToString());
            Assert.Equal("Hsirpt", TableName.Reports.ToString());
        }

        [Fact]
        public void EveryTableIsCopiedOnce()
        {
            var values = Enum.GetValues(typeof(TableName)).Cast<TableName>().Distinct().ToList();
            Assert.Equal(values.Count, values.Select(x => x.ToString()).Distinct().Count());
        }

        [Fact]
        public void UserKeysAreTheStoredNames()
        {
            Assert.Equal("password", UserItem.Password.ToString());
            Assert.Equal("hil", UserItem.Role.ToString());
            Assert.Equal("cfg", UserItem.Config.ToString());
            Assert.Equal("name", UserItem.UserName.ToString());
            Assert.Equal("name", UserItem.name.ToString());
            Assert.Equal(0, (int)UserItem.cfg);
            Assert.Equal(5, (int)UserItem.name);
        }

        [Fact]
        public void ConfigurationKeysAreTheStoredNames()
        {
            Assert.Equal("name", CfgItem.GenConfig.ToString());
            Assert.Equal("auditdata", CfgItem.AuditData.ToString());
            Assert.Equal("showtime", CfgItem.ShowTime.ToString());
            Assert.Equal("partlabel", CfgItem.PartLabel.ToString());
            Assert.Equal(1, (int)CfgItem.auditdata);
            Assert.Equal("tracekey", ((CfgItem)416).ToString());
        }

        [Fact]
        public void OtherSpellingsOfArgumentsAndFolders()
        {
            Assert.Equal("ConfigID", CmdLineArg.Config.ToString());
            Assert.Equal("Trace", PathType.Traceability.ToString());
            Assert.Equal("UserDoc1", PathType.UserDocs1.ToString());
            Assert.Equal("DataBase", SettingsSections.Database.ToString());
        }
    }
}

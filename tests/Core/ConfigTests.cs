using System.Drawing;
using JalleRio;
using JalleRio.Properties;
using Tests.Support;
using Xunit;

namespace Tests.Core
{
    /// <summary>One configuration loaded from its HSICFG rows.</summary>
    public class ConfigTests
    {
        [Fact]
        public void LoadsTheStoredSettingsOverTheDefaults()
        {
            var db = new TestDb("la_cfg");
            // Type 3 rows of id 4 are this configuration's. The row with id 5 and the type 1 row
            // must not reach it. Each password is encrypted with its config id and a space in
            // front.
            db.Run("INSERT INTO HSICFG VALUES (4, 3, 'name', 'Line 4'), (4, 3, 'expanded_db_psd', '40'), (4, 3, 'tblvdata', 'VDATA_4'),"
                + " (4, 3, 'pathnumbers', '2|1'), (4, 3, 'path1', '.\\\\Archive\\\\'), (4, 3, 'tracelabels', 'Lot||Shift|||'), (4, 3, 'traceonoff', ' x'),"
                + " (4, 3, 'password1', '" + "4 a".Encrypt() + "'), (4, 3, 'password2', '" + "4 b".Encrypt() + "'),"
                + " (5, 3, 'name', 'Other'), (4, 1, 'name', 'not a config row');"
                + " CREATE TABLE TRACEMST (UDL int, UDLPOS int, UDLVALUE varchar(30)); INSERT INTO TRACEMST VALUES (8, 0, 'Oven'), (9, 0, '')", db.Name);

            var cfg = new HSICfg(db.Ado, "4", "HSICFG", "", "/cfg/");

            Assert.Equal("Line 4", cfg.GetStr(CfgItem.name));
            Assert.Equal(40, cfg.GetInt(CfgItem.expanded_db_psd));
            // Keys with no row keep their defaults, and Vnote keeps its own table name.
            Assert.Equal(14, cfg.GetInt(CfgItem.expanded_db_pd));
            Assert.Equal("VDATA_4", cfg.GetTable(TableName.Vdata));
            Assert.Equal("VNOTE", cfg.GetTable(TableName.Vnote));
            // The stored relative path is joined to the configuration folder given to the
            // constructor.
            Assert.Equal("/cfg/Archive\\", cfg.GetPath(PathType.Trace));
            // Archive has no stored path, so it gets Data001 under the configuration folder.
            Assert.Equal("/cfg/Data001\\", cfg.GetPath(PathType.Archive));
            // The loaded password drops its "4 " prefix.
            Assert.Equal("a", cfg.GetStr(CfgItem.password1));
            Assert.False(cfg.BadPassword());
            Assert.Equal("Lot", cfg.TraceLabel(1));
            Assert.Equal(Resources.NotSet + "2", cfg.TraceLabel(2));
            // Traces beyond the stored labels take their names from TRACEMST, where an empty
            // UDLVALUE counts as not set.
            Assert.Equal("Oven", cfg.TraceLabel(8));
            Assert.Equal(Resources.NotSet + "9", cfg.TraceLabel(9));
            Assert.Equal(new[] { 1, 3, 4, 5, 6, 8, 9 }, cfg.DefinedTrace(false));
            Assert.Equal(9, cfg.MaxTrace(true));
            // A non-empty override folder replaces the archive path.
            Assert.Equal("/over/", new HSICfg(db.Ado, "4", "HSICFG", "/over/", "/cfg/").GetPath(PathType.Archive));
        }

        [Fact]
        public void MissingOrForeignPasswordsMakeTheConfigurationBad()
        {
            var db = new TestDb("la_cfg_pw");
            db.Run("INSERT INTO HSICFG VALUES (6, 3, 'name', 'No passwords'), (7, 3, 'password1', '" + "6 a".Encrypt() + "'), (7, 3, 'password2', '" + "7 b".Encrypt() + "')", db.Name);

            // Id -1 has no rows and is not counted as bad.
            Assert.False(new HSICfg(db.Ado, "-1", "HSICFG", "", "").BadPassword());
            // A configuration with no password rows is bad.
            Assert.True(new HSICfg(db.Ado, "6", "HSICFG", "", "").BadPassword());
            var foreign = new HSICfg(db.Ado, "7", "HSICFG", "", "");
            // password1 was made for config 6, so config 7 is bad and that password reads as the
            // BackDoor value, while password2 with its own id still reads normally.
            Assert.True(foreign.BadPassword());
            Assert.Equal(DRANERELStrings.BackDoor(), foreign.GetStr(CfgItem.password1));
            Assert.Equal("b", foreign.GetStr(CfgItem.password2));
        }

        [Fact]
        public void UpdateStoresKeysThatHaveNoDefault()
        {
            var db = new TestDb("la_cfg_upd");
            var cfg = new HSICfg(db.Ado, "1", "HSICFG", "", "");

            Assert.True(cfg.Update(1, "hsiscripts", "a.py"));
            // Update accepts a key that has no default as well.
            Assert.True(cfg.Update(1, "nosuchkey", "1"));
            Assert.Equal("a.py", db.Ado.ExecuteScalarString("Select HSIVALUE From HSICFG Where HSIID = 1 And HSITYPE = 3 And HSIKEY = 'hsiscripts'"));
        }
    }
}

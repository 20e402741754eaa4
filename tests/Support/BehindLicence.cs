using JalleRio;
using JalleRio.Retrieval;

namespace Tests.Support
{
    /// <summary>
    /// The objects DRANERELMain.Login builds after the serial-number check, over a test database,
    /// for user 1 (SPC MANAGER) and the given configuration: where tests and tries begin.
    /// </summary>
    public static class BehindLicence
    {
        public static DRANERELMain Main(TestDb db, HSICfg cfg = null)
        {
            // Found as Login finds a user named on the command line.
            var usr = new HSIUser(db.Ado, new DRANERELSettings(new[] { "Redirect=" + db.Folder, "UserName=SPC MANAGER" }), db.Settings, db.Settings);
            var storage = new ConfigDBStorage(db.Ado, db.Settings);
            cfg = cfg ?? new HSICfg(db.Ado, usr.UserValue(UserItem.cfg), db.Settings, db.Settings);
            db.Ado.SetCFG(cfg);
            return new DRANERELMain(db.Ado, cfg, usr, new DRANERELSystem(db.Ado, db.Settings.ConfigTableName),
                new HSIHIL(storage, usr.RoleID), db.Settings, new StatLabels(db.Ado, cfg, storage));
        }
    }
}

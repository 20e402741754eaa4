using System;
using JalleRio;
using JalleRio.Properties;
using JalleRio.Retrieval;
using Tests.Support;
using Xunit;

namespace Tests.Core
{
    /// <summary>
    /// Headless login, users and system settings. Login itself stops at the
    /// serial-number check; its later steps are run as Login runs them.
    /// </summary>
    public class LoginTests
    {
        private static TestDb Seeded(string name)
        {
            var db = new TestDb(name);
            db.Run("INSERT INTO HSICFG VALUES (2, 1, 'name', 'Operator 2'), (2, 1, 'password', '" + "2 secret".Encrypt() + "'), (2, 1, 'hil', '7'), (2, 1, 'cfg', '5'),"
                + " (3, 1, 'name', 'Copied'), (3, 1, 'password', '" + "2 secret".Encrypt() + "'),"
                + " (5, 3, 'name', 'Line 5'), (5, 3, 'password1', '" + "5 ".Encrypt() + "'), (5, 3, 'password2', '" + "5 ".Encrypt() + "'),"
                + " (7, 2, 'DeleteData', '2'), (0, 4, 'emailport', '587')", db.Name);
            return db;
        }

        private static DRANERELSettings Args(TestDb db, string user, string pwd)
        {
            return new DRANERELSettings(new[] { "Redirect=" + db.Folder, "UserName=" + user, "pwd=" + pwd, "Silent" });
        }

        [Fact]
        public void LoginStopsAtTheSerialNumberCheck()
        {
            var db = Seeded("la_login_serial");
            string error;
            Assert.Null(DRANERELMain.Login(new[] { "Redirect=" + db.Folder, "UserName=Operator 2", "pwd=secret" }, out error));
            Assert.Equal(Resources.SerialNumberFailed, error);

            // No settings folder at all (no redirect, no Windows folders): a message, no exception.
            Assert.Null(DRANERELMain.Login("Local", "Operator 2", "secret", null, out error));
            Assert.False(string.IsNullOrEmpty(error));
        }

        [Fact]
        public void StepsBehindTheCheckBuildTheMainObject()
        {
            var db = Seeded("la_login_main");
            DRANERELSettings settings = Args(db, "operator 2", "secret");
            var ado = new HSIADO(settings as IDBInformation);
            Assert.True(ado.TableExists(settings.ConfigTableName) && ado.TableExists(settings.UCTableName));

            var usr = new HSIUser(ado, settings, settings, settings);
            Assert.Equal(LoginStatus.OK, usr.State());
            var sys = new DRANERELSystem(ado, settings.ConfigTableName);
            var hil = new HSIHIL(new ConfigDBStorage(ado, settings as IDBInformation), usr.RoleID);
            var cfg = new HSICfg(ado, usr.UserValue(UserItem.cfg), settings as IDBInformation, settings as IPathInformation);
            Assert.False(cfg.BadPassword());
            ado.SetCFG(cfg);
            var labels = new StatLabels(ado, cfg, new ConfigDBStorage(ado, settings as IDBInformation));
            usr.SaveLastLogin();
            var main = new DRANERELMain(ado, cfg, usr, sys, hil, settings, labels);

            Assert.Equal("Operator 2", main.user.Name);
            Assert.Equal("Line 5", main.cfg.Name);
            Assert.Equal(587, main.sys.GetInt(SysItem.emailport));
            Assert.True(main.sys.GetBool("usegen2scripts"));
            Assert.Equal(JalleRio.HILLevel.Level2Password, main.hil.HILLevelEnum(HILType.DeleteData));
            Assert.Equal(JalleRio.HILLevel.NotSet, main.hil.HILLevelEnum(HILType.DeleteSpec));
            Assert.Equal("", main.Password(1));
            Assert.Contains(Environment.MachineName, new HSIUser(ado, 2, "HSICFG").UserValue(UserItem.lastlogin));
        }

        [Fact]
        public void OnlyTheStoredPasswordOfThatUserLogsIn()
        {
            var db = Seeded("la_login_pw");
            Func<string, string, HSIUser> user = (name, pwd) =>
            {
                DRANERELSettings s = Args(db, name, pwd);
                return new HSIUser(new HSIADO(s as IDBInformation), s, s, s);
            };

            Assert.Equal(LoginStatus.NeedsUI, user("Operator 2", "wrong").State());
            Assert.Equal(LoginStatus.NeedsUI, user("Operator 2", "").State());
            Assert.Equal(LoginStatus.NeedsUI, user("Nobody", "secret").State());
            // User 1 has an empty password: it logs in without one.
            Assert.Equal(LoginStatus.OK, user("SPC MANAGER", "").State());
            // User 3's stored password was made for user 2: it is corrupt, not a match.
            HSIUser copied = user("Copied", "secret");
            Assert.Equal(LoginStatus.NeedsUI, copied.State());
            Assert.Equal(string.Format(Resources.CorruptPasswordForUser, "Copied"), copied.ErrorMessage());
            // The back-door password logs no one in.
            DRANERELSettings args = Args(db, "Operator 2", "secret");
            HSIUser op = user("Operator 2", "secret");
            Assert.False(op.Validate("Operator 2", DRANERELStrings.BackDoor(), args));
            Assert.False(op.Validate("Operator 2", "wrong", args));
        }
    }
}

using System.IO;
using JalleRio;
using JalleRio.ConnectionString;
using JalleRio.Settings;
using Tests.Support;
using Xunit;

namespace Tests.Core
{
    /// <summary>Connection strings and command lines.</summary>
    public class ConnectionStringTests
    {
        [Fact]
        public void AStoredConnectionGivesBackItsProviderAndString()
        {
            var db = new TestDb("la_conn");
            string cs = TestDb.Server + "Database=" + db.Name + ";";
            // CurrentConnection selects "Other", whose value is stored encoded together with its
            // provider.
            File.WriteAllText(Path.Combine(db.Folder, "settings.dranerel"), "[CurrentConnection]\nCurrentConnectString=Other\n[ConnectStrings]\nLocal=x\nOther="
                + ConnectionStringParser.EncodedConnectString(cs, "MySql.Data.MySqlClient") + "\n");

            // The Redirect argument makes the settings read the file written above.
            var settings = new DRANERELSettings(new[] { "Redirect=" + db.Folder });
            Assert.Equal("MySql.Data.MySqlClient", settings.ProviderName);
            Assert.Equal(cs, settings.ConnectionString);
            // Names come back in file order.
            Assert.Equal(new[] { "Local", "Other" }, settings.ConnectionNameList());
            Assert.True(new HSIADO(settings as IDBInformation).TableExists("HSICFG"));

            Assert.Equal("X", ConnectionStringParser.ParseHSIProvider("Server=h;HSIProvider=X;Database=d"));
            // HSIProvider is removed and the other elements keep their order.
            Assert.Equal("Server=h;Database=d", ConnectionStringParser.ParseConnectString("Server=h;HSIProvider=X;Database=d"));
        }

        [Fact]
        public void BuildersSplitKnownKeysFromOptionsAndJoinThemBack()
        {
            string options;
            var known = ConnectionStringHelper.GetKnownElementsFromConnStr("MySql.Data.MySqlClient", "Server=h;Database=d;User Id=u;Password=p;Port=3307", out options);
            // Known keys come out in provider order and the rest are gathered as options, so
            // joining them gives back the string it started from.
            Assert.Equal(new[] { "Server", "Database", "User Id", "Password" }, known.Keys);
            Assert.Equal("Port=3307", options);
            Assert.Equal("Server=h;Database=d;User Id=u;Password=p;Port=3307", ConnectionStringHelper.GetConnectionStringForProviderName("MySql.Data.MySqlClient", known, options));
            var mysql = new MySqlConnectionBuilder { ConnectionString = "Server=h;User Id=u;Password=p;HSIProvider=X" };
            Assert.Equal(new[] { "u", "p", "X" }, new[] { mysql.Uid, mysql.Pwd, mysql.Provider });

            string passwordKey;
            Assert.Equal(new[] { "Data Source", "User Id", "Password" }, ConnectionStringHelper.GetKnownProviderKeys("System.Data.OracleClient", out passwordKey));
            Assert.Equal(new[] { "Driver", "DSN" }, ConnectionStringHelper.GetKnownProviderKeys("System.Data.Odbc", out passwordKey));
            // The Odbc call sets passwordKey to null, since that provider has no password key.
            Assert.Null(passwordKey);
            // An unknown provider has no known keys, so the whole string becomes options.
            Assert.Empty(ConnectionStringHelper.GetKnownElementsFromConnStr("Other", "A=1", out options));
            Assert.Equal("A=1", options);
        }

        [Fact]
        public void AProgramsCommandLineLogsTheSameUserInWithoutAPassword()
        {
            var db = new TestDb("la_cmdline");
            db.Run("INSERT INTO HSICFG VALUES (2, 1, 'name', 'Operator 2'), (2, 1, 'password', '" + "2 secret".Encrypt() + "'), (2, 1, 'cfg', '-1')", db.Name);
            var user = new HSIUser(db.Ado, 2, "HSICFG");

            string line = CommandLineBuilder.initializeCmdLineNET(user);
            // The .NET line carries an encoded password, never the plain "secret", followed by the
            // name and the config.
            Assert.StartsWith("Password=\"", line);
            Assert.EndsWith("\" UserName=\"Operator 2\" ConfigID=-1", line);
            // The VB form carries no password at all.
            Assert.Equal("-@ -N:'Operator 2' -U:-1", CommandLineBuilder.initializeCmdLineVB(user));

            // The launched program gets the line as these arguments (the shell drops the quotes).
            string password = line.Substring(0, line.IndexOf(' ')).Replace("\"", "");
            var settings = new DRANERELSettings(new[] { "Redirect=" + db.Folder, password, "UserName=Operator 2", "ConfigID=-1" });
            // The built password argument does not count as a plain Password argument. It still
            // lets SkipPassword match the user name in any case.
            Assert.False(settings.CommandArgExists(CmdLineArg.Password));
            Assert.True(settings.SkipPassword("operator 2"));
            Assert.False(settings.SkipExePassword("operator 2"));
            var again = new HSIUser(db.Ado, settings, settings, settings);
            // The user logs in from the arguments alone.
            Assert.Equal(LoginStatus.OK, again.State());
            Assert.Equal("-1", again.UserValue(UserItem.cfg));

            // Keys match in any case, quoted values keep their spaces, and a bare word counts as a
            // flag.
            var parsed = new CommandArgParser("UserName=\"A B\" configid=3 Silent");
            Assert.Equal("A B", parsed.CommandArg(CmdLineArg.UserName));
            Assert.Equal("3", parsed.CommandArg(CmdLineArg.ConfigID));
            Assert.True(parsed.CommandArgExists("silent"));
            // Leading dashes are removed and null arguments are dropped.
            Assert.Equal(new[] { "pwd=x", "a" }, DRANERELMain.RemoveDashes(new[] { "--pwd=x", null, "-a" }));
        }
    }
}

using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using JalleRio;
using JalleRio.ActiveDirectory;
using JalleRio.Camera;
using JalleRio.Retrieval;
using JalleRio.Settings;
using Tests.Support;
using Xunit;
using static Tests.Dialogs.RetrievalUi;

namespace Tests.Dialogs
{
    /// <summary>
    /// Connections, logon, the directory and the camera: ADOPickDlg saving a connection to
    /// settings.dranerel, LogonDlg with HSIUser.Validate, ADLoginWin and ADUserGroupBrowser on the
    /// directory stand-in (never reached), CameraDlg and BarcodeScannerDlg on the camera stand-in
    /// (no device). Users 1 (SPC MANAGER, no password) and 2 (OPERATOR, password "pw2").
    /// </summary>
    public class ConnectionDialogTests
    {
        /// <summary>
        /// Each test gets a fresh instance, and with it a database of its own made here.
        /// </summary>
        private readonly TestDb db;

        public ConnectionDialogTests()
        {
            db = new TestDb("dr_connection");
            // Registered globally, so the dialogs and users built afterwards work on this test's
            // database.
            JalleRio.Main.SetMain(BehindLicence.Main(db));
            // User 2 is added here. The password row holds the encrypted text, and the logon test
            // below checks "pw2" against it.
            db.Run("INSERT INTO HSICFG VALUES (2, 1, 'name', 'OPERATOR'), (2, 1, 'password', '" + DRANERELStrings.Encrypt("2 pw2") +
                "'), (2, 1, 'hil', '-1'), (2, 1, 'cfg', '-1')", db.Name);
        }

        [Fact]
        public void ConnectionDialogSavesANewConnectionThatIsReadBack()
        {
            var dlg = new ADOPickDlg(db.Ado, db.Settings, false, true);
            string current = null, test = null;
            string[] listed = null;
            // The handler runs while Show below displays the dialog, so the captured values are
            // only checked after Show returns.
            Next<ADOPickDlg>(d =>
            {
                var names = Field<ComboBox>(d, "cboConnectString");
                current = names.Text;
                // The new entry, a MariaDB provider and its fields; Test, then Save under a name.
                names.SelectedIndex = names.Items.Count - 1;
                var provider = Field<ComboBox>(d, "cboDBProvider");
                provider.SelectedIndex = provider.FindStringExact("MySQL Data Provider");
                Field<TextBox>(d, "txtServer").Text = "localhost";
                Field<TextBox>(d, "txtDatabase").Text = db.Name;
                Field<TextBox>(d, "txtUserID").Text = "spc";
                Field<TextBox>(d, "txtPassword").Text = "spc";
                // Queued before the click, so the message box that Test raises is answered with OK
                // and its text is captured.
                NextMessage("OK", m => test = m);
                Field<Button>(d, "btnTest").PerformClick();
                // The name box appears only from Save, so it is queued before that click.
                Next<InputBoxDlg>(x =>
                {
                    Field<TextBox>(x, "txtInput").Text = "Second";
                    Field<Button>(x, "btnOK").PerformClick();
                });
                Field<Button>(d, "btnSave").PerformClick();
                // Read before Close, while the list still holds the saved name.
                listed = names.Items.Cast<string>().ToArray();
                Field<Button>(d, "btnClose").PerformClick();
            });
            Show(dlg);
            // The settings start on the connection named Local.
            Assert.Equal("Local", current);
            Assert.Equal(JalleRio.Properties.Resources.TestSucceeded, test);
            // Only the first two entries are compared: Local first, then the saved one.
            Assert.Equal(new[] { "Local", "Second" }, listed.Take(2).ToArray());

            // The settings file holds it among the connections: a program started on it connects.
            var settings = new DRANERELSettings(new[] { "Redirect=" + db.Folder, "ConnectString=Second" });
            string cs, provider;
            // Read back by name from the file that Save wrote into db.Folder, which the Redirect
            // setting points at.
            Assert.True(settings.TryGetConnection("Second", out cs, out provider));
            Assert.Equal("MySQL Data Provider", provider);
            Assert.Contains("Database=" + db.Name, cs);
            // This really opens the connection: the table is found only if the stored string
            // reaches this test's database.
            Assert.True(new HSIADO(settings).TableExists(settings.ConfigTableName));
        }

        [Fact]
        public void ConnectionDialogReadsTheUserAndPasswordOfTheReadmesConnectionString()
        {
            // The string the README encodes into its settings file, on this test's database.
            string readme = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../README.md"));
            // Group 1 is the quoted argument of EncodedConnectString in the README, which is read
            // from three folders above the test output. Its Database=spc is pointed at this test's
            // database, and its user and password are kept.
            string cs = Regex.Match(readme, "EncodedConnectString\\(\"([^\"]*)\"").Groups[1].Value.Replace("Database=spc;", "Database=" + db.Name + ";");
            // A minimal settings file in which Local is both the current connection and the only
            // one, stored encoded.
            File.WriteAllText(Path.Combine(db.Folder, "settings.dranerel"), "[CurrentConnection]\nCurrentConnectString=Local\n[ConnectStrings]\nLocal="
                + ConnectionStringParser.EncodedConnectString(cs, "MySQL Data Provider") + "\n");
            var dlg = new ADOPickDlg(db.Ado, new DRANERELSettings(new[] { "Redirect=" + db.Folder }), false, true);
            string user = null, password = null, test = null;
            Next<ADOPickDlg>(d =>
            {
                user = Field<TextBox>(d, "txtUserID").Text;
                password = Field<TextBox>(d, "txtPassword").Text;
                NextMessage("OK", m => test = m);
                Field<Button>(d, "btnTest").PerformClick();
                Field<Button>(d, "btnClose").PerformClick();
            });
            Show(dlg);
            // The dialog shows the user and password decoded from the encoded string.
            Assert.Equal(new[] { "spc", "spc" }, new[] { user, password });
            Assert.Equal(JalleRio.Properties.Resources.TestSucceeded, test);
        }

        [Theory]
        [InlineData("wrong", false)]
        [InlineData("pw2", true)]
        public void LogonChecksThePasswordOfTheUserChosen(string password, bool accepted)
        {
            // Nobody is named on the command line: the user is asked for, as at start-up.
            var usr = new HSIUser(db.Ado, db.Settings, db.Settings, db.Settings);
            Assert.Equal(LoginStatus.NeedsUI, usr.State());
            // OPERATOR is preselected, so only the password is typed.
            var dlg = new LogonDlg(usr.UserList(), "OPERATOR", true, "Test");
            string[] users = null;
            Next<LogonDlg>(d =>
            {
                users = Field<ComboBox>(d, "usernameCmbo").Items.Cast<string>().ToArray();
                Field<TextBox>(d, "passwordBox").Text = password;
                // btnOk is fetched as a plain Control, which has no PerformClick, so the click
                // goes through ClickHighLight.
                ClickHighLight(Field<Control>(d, "btnOk"));
            });
            Show(dlg);
            // Sorted, because only the set of users is checked, not their order.
            Assert.Equal(new[] { "OPERATOR", "SPC MANAGER" }, users.OrderBy(x => x).ToArray());
            Assert.False(dlg.Cancelled());
            // The dialog closes normally for either password; only Validate decides.
            Assert.Equal(accepted, usr.Validate(dlg.UserName(), dlg.Password(), db.Settings));
            // Empty after success; the login-failed text after a refusal.
            Assert.Equal(accepted ? string.Empty : JalleRio.Properties.Resources.LoginFailed, usr.ErrorMessage());

            // With no name preselected, Cancel must still close the dialog and report Cancelled.
            var cancelled = new LogonDlg(usr.UserList(), string.Empty, true, "Test");
            Next<LogonDlg>(d => ClickHighLight(Field<Control>(d, "btnCancel")));
            Show(cancelled);
            Assert.True(cancelled.Cancelled());
        }

        [Fact]
        public void DirectoryLoginSaysTheDirectoryIsNotReachedAndPicksAMappedUser()
        {
            // Windows sign-in on; both users are linked to this Windows account.
            db.Run("INSERT INTO HSICFG VALUES (1, 1, 'activedirlink', '" + Environment.UserName + "'), (2, 1, 'activedirlink', 'Quality, " +
                Environment.UserName + "')", db.Name);
            var sys = new DRANERELSystem(db.Ado, db.Settings.ConfigTableName);
            // Update returns whether it stored the value, so both results are asserted before any
            // login is tried.
            Assert.True(sys.Update(SysItem.activedirdomain, "plant.example") && sys.Update(SysItem.activedirwinauth, "True"));
            var login = new ADLoginWin(new ConfigDBStorage(db.Ado, db.Settings), new DRANERELSystem(db.Ado, db.Settings.ConfigTableName));

            string error;
            // The domain cannot be contacted, so TryLogin returns NoDomain and explains why in the
            // error.
            Assert.Equal(LoginResult.NoDomain, login.TryLogin("jdoe", "secret", out error));
            Assert.Contains("could not be contacted", error);

            // Without the directory, TryGetGSUser asks through LogonDlg. Both users are linked to
            // this account, so both are offered.
            string[] offered = null;
            Next<LogonDlg>(d =>
            {
                var names = Field<ComboBox>(d, "usernameCmbo");
                offered = names.Items.Cast<string>().ToArray();
                names.SelectedIndex = names.FindStringExact("OPERATOR");
                ClickHighLight(Field<Control>(d, "btnOk"));
            });
            string user = null;
            bool cancelled;
            // user starts null and is filled from the choice. cancelled is false because OK was
            // clicked.
            Assert.True(login.TryGetGSUser(ref user, out cancelled));
            Assert.Equal(new[] { "OPERATOR", "SPC MANAGER" }, offered.OrderBy(x => x).ToArray());
            Assert.Equal("OPERATOR", user);
            Assert.False(cancelled);
        }

        [Fact]
        public void DirectoryBrowserShowsAnErrorWhenTheDirectoryCannotBeSearched()
        {
            // The browser is a control, so it is placed on a shown form for its search and
            // messages to run.
            using (var form = new Form())
            {
                var browser = new ADUserGroupBrowser { Dock = DockStyle.Fill };
                form.Controls.Add(browser);
                browser.SetDomain("plant.example");
                form.Show();
                // Setting the text starts the search, and the loader shows Loading until the
                // search ends.
                Field<TextBox>(browser, "userSearch").Text = "jdoe";
                var loader = Field<IconDisplay>(browser, "userLoader");
                // Pumps messages for up to ten seconds so the search result reaches the control.
                // After that, the assertion sees whatever symbol is left.
                DateTime end = DateTime.Now.AddSeconds(10);
                while (Field<IconDisplay.SymbolType>(loader, "symbol") == IconDisplay.SymbolType.Loading && DateTime.Now < end)
                    Application.DoEvents();
                Assert.Equal(IconDisplay.SymbolType.Error, Field<IconDisplay.SymbolType>(loader, "symbol"));
                Assert.True(loader.Visible);
                // A failed search leaves nothing selected.
                Assert.Empty(browser.GetSelection());
            }
        }

        [Fact]
        public void CameraAndBarcodeDialogsSayThereIsNoCamera()
        {
            string said = null;
            var camera = new CameraDlg();
            // With no device, each dialog reports it in a message box and closes with Cancel.
            NextMessage("OK", m => said = m);
            Assert.Equal(DialogResult.Cancel, Show(camera));
            Assert.Equal("No cameras found on this device.", said);
            Assert.Null(camera.GetImage());

            // Reset so that a missing second message cannot pass on the first one's text.
            said = null;
            var scanner = new BarcodeScannerDlg();
            NextMessage("OK", m => said = m);
            Assert.Equal(DialogResult.Cancel, Show(scanner));
            Assert.Equal("No cameras found on this device.", said);
            // Both null and empty count as no barcode.
            Assert.Equal(string.Empty, scanner.GetBarcodeResult() ?? string.Empty);
        }
    }
}

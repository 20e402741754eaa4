using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using JalleRio;
using Tests.Support;
using Xunit;

namespace Tests.Programs
{
    /// <summary>
    /// TCUtil: for every stored configuration, or the one of ConfigID=, Preview lists the missing
    /// folders, tables and indexes, Start creates them and lists what it created.
    /// </summary>
    public class TCUtilTests
    {
        /// <summary>
        /// A database with configurations 1 and 2 as the System Administrator stores them (name, both
        /// passwords, data folder), 2 with its own data, standards and monthly tables; the install's
        /// cms.ini names the configuration folder. Then the start behind the licence check.
        /// </summary>
        private static TestDb Seed(string name, string vnote2, params string[] args)
        {
            // UserName=SPC MANAGER goes after the caller's arguments, so every run logs in as the
            // same user whatever ConfigID= or @ it is given.
            var db = new TestDb(name, args.Concat(new[] { "UserName=SPC MANAGER" }).ToArray());
            foreach (int id in new[] { 1, 2 })
            {
                // Each data folder is removed first so that Preview reports it missing and Start
                // has to make it. A folder left by an earlier run would hide both.
                if (Directory.Exists(db.Folder + "/plant" + id))
                    Directory.Delete(db.Folder + "/plant" + id, true);
                // Passwords are stored encrypted, one pair per configuration, the way the System
                // Administrator writes them.
                db.Run("INSERT INTO HSICFG VALUES (" + id + ", 3, 'name', 'Plant " + id + "'), (" + id + ", 3, 'password1', '" + DRANERELStrings.Encrypt(id + " A") +
                    "'), (" + id + ", 3, 'password2', '" + DRANERELStrings.Encrypt(id + " B") + "'), (" + id + ", 3, 'path0', '" + db.Folder + "/plant" + id + "/')", db.Name);
            }
            // Only configuration 2 names its own tables, so configuration 1 uses VDATA, VSTDS and
            // the rest. vnote2 lets a test give one table a name that cannot be created.
            db.Run("INSERT INTO HSICFG VALUES (2, 3, 'tblvdata', 'VDATA2'), (2, 3, 'tblvstds', 'VSTDS2'), (2, 3, 'tblvnote', '" + vnote2 + "'), (2, 3, 'tblvmon', 'VMON2')", db.Name);

            string cwd = Environment.CurrentDirectory;
            // The current directory is changed only around this write and is restored in finally,
            // so a failed check does not leave later tests running from this folder.
            try
            {
                Environment.CurrentDirectory = db.Folder;
                CMSFile.WriteValue("config_path", db.Folder + "\\");
                Assert.Equal(db.Folder + "\\", db.Settings.ConfigPath);
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
            // The configuration Login opens for this command line.
            var usr = new HSIUser(db.Ado, db.Settings, db.Settings, db.Settings);
            // The configuration is built from the rows inserted above, so it has to come after
            // them.
            JalleRio.Main.SetMain(BehindLicence.Main(db, new HSICfg(db.Ado, usr.UserValue(UserItem.cfg), db.Settings, db.Settings)));
            return db;
        }

        /// <summary>
        /// Runs act while a timer answers the dialogs it opens: a message box with its first button
        /// (Yes, OK), a ViewTextDlg with Close after keeping its text, which is returned.
        /// </summary>
        private static List<string> Answering(Action act)
        {
            var shown = new List<string>();
            using (var timer = new Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // The form under test is left alone. ToList copies the open forms because the
                    // collection changes as dialogs close.
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => !(f is TCUtil.frmMain)).ToList())
                    {
                        if (f is ViewTextDlg)
                        {
                            // The text is read before Close, while the dialog still exists.
                            shown.Add(f.Controls.OfType<TextBox>().Single().Text);
                            ((Button)f.Controls.Find("btnClose", false)[0]).PerformClick();
                        }
                        else
                        {
                            // The first button is taken as the yes or OK one, so every
                            // confirmation lets the run go on.
                            f.Controls.OfType<Button>().First().PerformClick();
                        }
                    }
                };
                timer.Start();
                // A Windows Forms timer ticks only while messages are pumped, so it answers the
                // dialogs once act shows one modally.
                act();
            }
            return shown;
        }

        private static Button Btn(Form form, string name)
        {
            return (Button)form.Controls.Find(name, false)[0];
        }

        private static List<string> Messages(TCUtil.frmMain form)
        {
            // mcMsg is private. Reflection gives every message, including those that no summary
            // shows.
            return (List<string>)typeof(TCUtil.frmMain).GetField("mcMsg", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
        }

        private static string Scalar(TestDb db, string sql)
        {
            // @db is replaced as text by the quoted database name, not bound as a parameter.
            return db.Ado.ExecuteScalarString(sql.Replace("@db", "'" + db.Name + "'"));
        }

        [Fact]
        public void PreviewListsWhatIsMissingStartCreatesItAndASecondStartFindsNothing()
        {
            var db = Seed("t10_tcutil", "VNOTE2");
            using (var form = new TCUtil.frmMain())
            {
                form.Show();
                // Single: one summary covers both configurations.
                string preview = Answering(() => Btn(form, "btnPreview").PerformClick()).Single();
                Assert.Contains("The folder " + db.Folder + "/plant1/ does not exist and will be created.", preview);
                Assert.Contains("Table VDATA will be created.", preview);
                Assert.Contains("Table TRPRIMST will be created.", preview);
                Assert.Contains("Indexes will be created for table TRPRIMST.", preview);
                Assert.Contains("Table VDATA2 will be created.", preview);
                Assert.Contains("Indexes will be created for table VSTDS2.", preview);
                // Preview changes nothing: the table count and the folders are as they were
                // seeded.
                Assert.Equal("2", Scalar(db, "SELECT COUNT(*) FROM information_schema.TABLES WHERE TABLE_SCHEMA = @db"));
                Assert.False(Directory.Exists(db.Folder + "/plant1"));

                string review = Answering(() => Btn(form, "btnStart").PerformClick()).Single();
                Assert.Contains("Created table VDATA.", review);
                Assert.Contains("Created table VDATA2.", review);
                Assert.Contains("Created indexes for table TRPRIMST.", review);
                Assert.Contains("Created indexes for table VSTDS2.", review);
                Assert.True(Directory.Exists(db.Folder + "/plant1") && Directory.Exists(db.Folder + "/plant2"));
                // After Start the button becomes Review. It shows the same summary again, not a
                // fresh preview.
                Assert.Equal("&Review", Btn(form, "btnPreview").Text);
                Assert.Equal(review, Answering(() => Btn(form, "btnPreview").PerformClick()).Single());
            }
            // A new table gets the width of 30 that a new configuration gives.
            Assert.Equal("varchar(30)", Scalar(db, "SELECT COLUMN_TYPE FROM information_schema.COLUMNS WHERE TABLE_SCHEMA = @db AND TABLE_NAME = 'VDATA2' AND COLUMN_NAME = 'PARTNO'"));
            Assert.Equal("3", Scalar(db, "SELECT COUNT(DISTINCT INDEX_NAME) FROM information_schema.STATISTICS WHERE TABLE_SCHEMA = @db AND TABLE_NAME = 'TRPRIMST'"));
            Assert.Equal("2", Scalar(db, "SELECT COUNT(DISTINCT INDEX_NAME) FROM information_schema.STATISTICS WHERE TABLE_SCHEMA = @db AND TABLE_NAME = 'VSTDS2'"));
            Assert.Equal("65", Scalar(db, "SELECT COUNT(*) FROM EVENT"));

            using (var again = new TCUtil.frmMain())
            {
                again.Show();
                // A second run on a new form finds nothing to do: no summary and no messages.
                Assert.Empty(Answering(() => Btn(again, "btnStart").PerformClick()));
                Assert.Empty(Messages(again));
            }
        }

        [Fact]
        public void ConfigIDRunsOnlyThatConfigurationWhenTheWindowShowsAndGoesOnPastARefusedTable()
        {
            // VNOTE-2 has a hyphen, so its CREATE TABLE is refused.
            var db = Seed("t10_tcutil_one", "VNOTE-2", "ConfigID=2", "@");
            using (var form = new TCUtil.frmMain())
            {
                // -@: the run starts as the window shows, with no summary; ConfigID= keeps the window open.
                Assert.Empty(Answering(() => { form.Show(); Application.DoEvents(); }));
                List<string> messages = Messages(form);
                Assert.Contains("Created table VDATA2.", messages);
                int refused = messages.FindIndex(m => m.StartsWith("Error creating table VNOTE-2: The SQL statement failed. You have an error in your SQL syntax"));
                // The refusal has to come before VMON2 is created, which shows that the run went
                // on past it.
                Assert.InRange(refused, 0, messages.IndexOf("Created table VMON2.") - 1);
                Assert.True(form.Visible);
            }
            // ConfigID=2 keeps configuration 1's tables from being made.
            Assert.Equal("0", Scalar(db, "SELECT COUNT(*) FROM information_schema.TABLES WHERE TABLE_SCHEMA = @db AND TABLE_NAME IN ('VDATA', 'VSTDS')"));
        }

        [Fact]
        public void AConfigurationWhoseWidthsDifferFromItsTablesIsSkipped()
        {
            var db = Seed("t10_tcutil_width", "VNOTE2", "ConfigID=1");
            // Tables made at a new configuration's widths (30/14/30), then its part width set to 40.
            CfgTables.Create(db, TableName.Vdata, TableName.Udl1);
            // Set after the tables exist, so the stored PARTNO width no longer matches the
            // configured one.
            db.Run("INSERT INTO HSICFG VALUES (1, 3, 'expanded_db_psd', '40')", db.Name);
            using (var form = new TCUtil.frmMain())
            {
                form.Show();
                string review = Answering(() => Btn(form, "btnStart").PerformClick()).Single();
                Assert.Contains("Table VDATA: the width of column PARTNO does not match the configured size.", review);
                // The whole configuration is skipped: TRACE1 is not reported and VSTDS is not
                // created.
                Assert.DoesNotContain("TRACE1", review);
            }
            Assert.Equal("0", Scalar(db, "SELECT COUNT(*) FROM information_schema.TABLES WHERE TABLE_SCHEMA = @db AND TABLE_NAME = 'VSTDS'"));
        }
    }
}

using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Ionic.Zip;
using JalleRio;
using Tests.Support;
using Xunit;

namespace Tests.Programs
{
    /// <summary>
    /// DraneRel, started from a kit folder behind the licence check: the dialog fills the user,
    /// the roles, the configurations, the path and the suffix from configuration.xml and the
    /// database; OK installs the kit (configuration and user rows, suffixed tables, TCUtil, SCRIPTS
    /// rows and settings, DATA files, Import items) and returns what failed.
    /// </summary>
    public class DraneRelTests
    {
        /// <summary>
        /// A kit as its maker lays it out: configuration.xml, SCRIPTS, DATA and Import with 20 and an
        /// empty 23; one item of every kind.
        /// </summary>
        private static string Kit(TestDb db)
        {
            string kit = Path.Combine(db.Folder, "kit");
            // The settings folder outlives the database: a new kit and no configuration folder yet.
            foreach (string dir in new[] { kit, Path.Combine(db.Folder, "TOURMFG") })
            {
                if (Directory.Exists(dir)) Directory.Delete(dir, true);
            }
            foreach (string dir in new[] { "SCRIPTS", "DATA", "Import/20", "Import/23" })
            {
                Directory.CreateDirectory(Path.Combine(kit, dir));
            }
            File.WriteAllText(Path.Combine(kit, "configuration.xml"),
                "<configuration><name>Tour</name><user>TOUR USER</user><config>Tour</config><tableappend>_TOUR</tableappend>" +
                "<path>TOURMFG/</path><bsmcfg>Install into another configuration?</bsmcfg><bsmexists>Tour exists. Install over it?</bsmexists>" +
                "<instructions>Installs the {0} kit.</instructions></configuration>");
            File.WriteAllText(Path.Combine(kit, "SCRIPTS/ACTION.sql"), "(1, 'ADJ', 'Adjusted machine', 1, 0)\n(2, 'CLN', 'Cleaned', 1, 0)\n");
            File.WriteAllText(Path.Combine(kit, "SCRIPTS/FILTER.sql"), "('Shift A', 'SHIFT01')\n");
            File.WriteAllText(Path.Combine(kit, "SCRIPTS/HSICFG.sql"), "partlabel~Part Number\n");
            File.WriteAllText(Path.Combine(kit, "DATA/SHIFT01.vfl"), "\"SHIFT = 'A'\"\n");
            // Extensions match in any case, as on Windows.
            File.WriteAllText(Path.Combine(kit, "Import/Line Desktop.dtx"), "desktop 1");
            File.WriteAllText(Path.Combine(kit, "Import/Tour Script.pydash"), "{\"Name\":\"Tour Script\",\"Version\":1,\"Stages\":[]}");
            File.WriteAllText(Path.Combine(kit, "Import/20/Published.CPX"), "<inspection name=\"x\"><step/></inspection>");
            using (var zip = new ZipFile())
            {
                zip.AddEntry("Line check.cpx", "<inspection name=\"y\"/>");
                zip.Save(Path.Combine(kit, "Import/Line check.CPZ"));
            }
            using (var zip = new ZipFile())
            {
                zip.AddEntry("Board.dbx", "<dashboard name=\"z\"/>");
                zip.AddEntry("Night.vfl", "\"SHIFT = 'N'\"\r\n");
                zip.AddEntry("Scrap.dsf", "\"DEFECT = 'S'\"\r\n");
                zip.AddEntry("Board Script.pydash", "{\"Name\":\"Board Script\",\"Version\":1,\"Stages\":[]}");
                zip.AddEntry("Board Pull.pyvr", "{\"Name\":\"Board Pull\",\"Version\":1,\"Stages\":[]}");
                zip.Save(Path.Combine(kit, "Import/Tour Board.DBZ"));
            }
            return kit;
        }

        /// <summary>
        /// Runs act in the kit folder (the working directory DraneRel starts in, with a cms.ini naming
        /// the configuration folder) logged in behind the licence check.
        /// </summary>
        private static void InKit(TestDb db, string kit, Action act)
        {
            string cwd = Environment.CurrentDirectory;
            try
            {
                Environment.CurrentDirectory = kit;
                CMSFile.WriteValue("config_path", db.Folder + "\\");
                JalleRio.Main.SetMain(BehindLicence.Main(db));
                act();
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }

        /// <summary>
        /// Runs act while a timer answers the message boxes it opens with their first button (Yes,
        /// OK), returning their texts, and closes TCUtil's result window, returning its text too.
        /// </summary>
        private static List<string> Answering(Action act)
        {
            var shown = new List<string>();
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().ToList())
                    {
                        if (f.GetType().Name == "MessageBoxForm")
                        {
                            shown.Add((string)f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(f));
                            f.Controls.OfType<Button>().First().PerformClick();
                        }
                        else if (f is ViewTextDlg)
                        {
                            shown.Add(f.Controls.OfType<TextBox>().Single().Text);
                            ((Button)f.Controls.Find("btnClose", false)[0]).PerformClick();
                        }
                    }
                };
                timer.Start();
                act();
            }
            return shown;
        }

        /// <summary>
        /// The install as Program runs it: OK in the dialog (answering its question with Yes), then
        /// GPLKit.InstallIt. TCUtil's own start stops at the licence check and waits there on its
        /// message box, so a watcher ends it (by its id, a child of this process) once its command
        /// line is read; that command line comes back in tcutil.
        /// </summary>
        private static string Install(out string[] tcutil)
        {
            using (var form = new DraneRel.frmGPLKit())
            {
                form.Show();
                Answering(() => ((Button)form.Controls.Find("cmdOK", true)[0]).PerformClick());
                Assert.Equal(DialogResult.OK, form.DialogResult);

                string self = Process.GetCurrentProcess().Id.ToString();
                string cmdline = null;
                var watcher = new Thread(() =>
                {
                    for (int i = 0; i < 600 && cmdline == null; i++)
                    {
                        foreach (string proc in Directory.GetDirectories("/proc").Where(d => Path.GetFileName(d).All(char.IsDigit)))
                        {
                            try
                            {
                                string stat = File.ReadAllText(proc + "/stat");
                                string cmd = File.ReadAllText(proc + "/cmdline");
                                if (cmd.Contains("TCUtil.exe") && stat.Substring(stat.LastIndexOf(')') + 2).Split(' ')[1] == self)
                                {
                                    cmdline = cmd;
                                    Process.GetProcessById(int.Parse(Path.GetFileName(proc))).Kill();
                                }
                            }
                            catch (Exception) { }
                        }
                        Thread.Sleep(100);
                    }
                });
                watcher.Start();
                string message = (string)typeof(DraneRel.GPLKit).GetMethod("InstallIt", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { form });
                watcher.Join();
                tcutil = cmdline?.Split(new[] { '\0' }, StringSplitOptions.RemoveEmptyEntries);
                return message;
            }
        }

        /// <summary>
        /// The first install into a new configuration (its tables do not exist yet), then TCUtil's job
        /// behind the licence check: its window's Start, in this process, for every configuration.
        /// </summary>
        private static string Installed(out string[] tcutil)
        {
            string message = Install(out tcutil);
            using (var form = new TCUtil.frmMain())
            {
                form.Show();
                // Only the list of what it created: the configuration folder comes from the kit folder's
                // cms.ini, so no folder "" is asked about or fails.
                Assert.StartsWith("Created table", Assert.Single(Answering(() => ((Button)form.Controls.Find("btnStart", false)[0]).PerformClick())));
            }
            return message;
        }

        private static string Scalar(TestDb db, string sql)
        {
            return db.Ado.ExecuteScalarString(sql);
        }

        [Fact]
        public void TheDialogShowsTheKitUserTheRolesAndTheConfigurationsAndWhoUsesOne()
        {
            var db = new TestDb("k11_dialog");
            db.Run("INSERT INTO HSICFG VALUES (1, 3, 'name', 'Plant'), (4, 2, 'name', 'Inspector'), (2, 1, 'name', 'ANN'), (2, 1, 'cfg', '1')", db.Name);
            InKit(db, Kit(db), () =>
            {
                using (var form = new DraneRel.frmGPLKit())
                {
                    form.Show();
                    Assert.Equal(new[] { "TOUR USER" }, form.cboUser.Items.Cast<object>().Select(x => x.ToString()));
                    Assert.Equal(new[] { "Analyst", "Data Entry Operator", "Full Rights", "Inspector", "No Rights" }, form.cboRole.Items.Cast<object>().Select(x => x.ToString()).OrderBy(x => x));
                    Assert.Equal("Analyst", form.cboRole.Text);
                    Assert.Equal(new[] { "Plant", "Tour" }, form.cboCfg.Items.Cast<object>().Select(x => x.ToString()));
                    Assert.Equal("Tour", form.cboCfg.Text);
                    Assert.Equal(db.Folder + "\\TOURMFG/", form.txtPath.Text);
                    Assert.Equal("_TOUR", form.txtSuffix.Text);

                    ((CheckBox)form.Controls.Find("checkBox1", true)[0]).Checked = true;
                    form.cboCfgList.SelectedIndex = 0;
                    Button usedBy = (Button)form.Controls.Find("cmdUsedby", true)[0];
                    Assert.Equal(new[] { "Only ANN uses configuration Plant" }, Answering(() => usedBy.PerformClick()));
                    form.cboCfgList.SelectedIndex = 1;
                    Assert.Equal(new[] { "The configuration, Tour, does not exist." }, Answering(() => usedBy.PerformClick()));
                }
            });
        }

        [Fact]
        public void OkCreatesTheConfigurationAndUserAndOnceTheTablesExistInstallsTheKit()
        {
            var db = new TestDb("k11_install");
            // SPC MANAGER gets a password: TCUtil logs in as SPC MANAGER with the skip token instead.
            db.Run("UPDATE HSICFG SET HSIVALUE = '" + DRANERELStrings.Encrypt("1 secret") + "' WHERE HSITYPE = 1 AND HSIID = 1 AND HSIKEY = 'password'", db.Name);
            InKit(db, Kit(db), () =>
            {
                string[] tcutil;
                string first = Installed(out tcutil);

                // The first stored configuration: one past the highest (none) is 0.
                Assert.Equal("0", Scalar(db, "SELECT HSIID FROM HSICFG WHERE HSITYPE = 3 AND HSIKEY = 'name' AND HSIVALUE = 'Tour'"));
                Assert.Equal("ACTION_TOUR", Scalar(db, "SELECT HSIVALUE FROM HSICFG WHERE HSITYPE = 3 AND HSIID = 0 AND HSIKEY = 'tblaction'"));
                Assert.Equal("TRACE6_TOUR", Scalar(db, "SELECT HSIVALUE FROM HSICFG WHERE HSITYPE = 3 AND HSIID = 0 AND HSIKEY = 'tbludl6'"));
                Assert.Equal(db.Folder + "\\TOURMFG/", Scalar(db, "SELECT HSIVALUE FROM HSICFG WHERE HSITYPE = 3 AND HSIID = 0 AND HSIKEY = 'path5'"));
                var kitUser = new HSIUser(db.Ado, new DRANERELSettings(new[] { "Redirect=" + db.Folder, "UserName=TOUR USER" }), db.Settings, db.Settings);
                Assert.Equal(LoginStatus.OK, kitUser.State());
                Assert.Equal(-2, kitUser.RoleID);
                Assert.Equal("0", kitUser.UserValue(UserItem.cfg));

                // TCUtil was started for the new configuration, with a password that logs in SPC MANAGER.
                Assert.EndsWith("TCUtil.exe", tcutil[1]);
                Assert.Equal(new[] { "UserName=SPC MANAGER", "-@" }, tcutil.Skip(2).Take(2));
                Assert.Equal(new[] { "ConfigID=0", "Close" }, tcutil.Skip(5));
                var manager = new HSIUser(db.Ado, new DRANERELSettings(new[] { "Redirect=" + db.Folder }.Concat(tcutil.Skip(2)).ToArray()), db.Settings, db.Settings);
                Assert.Equal("SPC MANAGER", manager.Name);
                Assert.Equal(LoginStatus.OK, manager.State());

                // Without the kit's tables every item failed, and the message names each.
                foreach (string failed in new[] { "ACTION_TOUR' doesn't exist", "Line check.CPZ: ", "Published.CPX: ", "Unable to save Line Desktop.", "Tour Board.DBZ: ", "Unable to import script: " })
                {
                    Assert.Contains(failed, first);
                }

                // A row of another type under the DMS statistics filter's name shares its table.
                db.Run("INSERT INTO DASHSW_TOUR VALUES ('Scrap', 'OTHER', 1)", db.Name);
                string second = Install(out tcutil);
                Assert.Equal(string.Empty, second);
                Assert.Equal("2", Scalar(db, "SELECT COUNT(*) FROM ACTION_TOUR"));
                Assert.Equal("Part Number", Scalar(db, "SELECT HSIVALUE FROM HSICFG WHERE HSITYPE = 3 AND HSIID = 0 AND HSIKEY = 'partlabel'"));
                Assert.Equal("6 Line Desktop,18 Tour Board,20 Published,21 Line check", Scalar(db, "SELECT GROUP_CONCAT(CONCAT(HSITYPE, ' ', HSINAME) ORDER BY HSITYPE) FROM HSIRPT_TOUR"));
                Assert.Equal("<inspection name=\"Published\"><step/></inspection>", Scalar(db, "SELECT HSIFILE FROM HSIRPT_TOUR WHERE HSITYPE = 20"));
                Assert.Equal("4 Board Pull,2 Board Script,2 Tour Script", Scalar(db, "SELECT GROUP_CONCAT(CONCAT(HSITYPE, ' ', HSIID) ORDER BY HSIID) FROM HSISCRIPTS_TOUR"));
                // The filter row with its DATA file, and the dashboard's SPC filter and DMS statistics
                // filter, are read where the configuration keeps its filters.
                var filters = new JalleRio.Retrieval.LegacyFilterManager(db.Ado, new HSICfg(db.Ado, 0, db.Settings, db.Settings));
                Assert.Equal("\"SHIFT = 'A'\"\n", filters.GetText("Shift A", FilterType.SPC));
                Assert.Equal("\"SHIFT = 'N'\"\r\n", filters.GetText("Night", FilterType.SPC));
                Assert.Equal("\"DEFECT = 'S'\"\r\n", filters.GetText("Scrap", FilterType.DMSStatistics));
            });
        }

        [Fact]
        public void AKitWithoutItsCpxFolderIsNamedInsteadOfStoppingTheInstall()
        {
            var db = new TestDb("k11_nocpx23");
            string kit = Kit(db);
            Directory.Delete(Path.Combine(kit, "Import/23"), true);
            InKit(db, kit, () =>
            {
                string[] tcutil;
                Assert.EndsWith("Unable to find the kit folders.", Install(out tcutil));
            });
        }

        [Fact]
        public void AFilterFileThatCannotBeWrittenOrARetrievalTheReportTableRefusesIsNamedInTheMessage()
        {
            var db = new TestDb("k11_nowrite");
            string kit = Kit(db);
            InKit(db, kit, () =>
            {
                string[] tcutil;
                Installed(out tcutil);
                // A folder stands where the dashboard's SPC filter file would be written.
                string folder = Path.Combine(db.Folder, "TOURMFG", "Night000.vfl");
                Directory.CreateDirectory(folder);
                Assert.Contains("Tour Board.DBZ: ", Install(out tcutil));
                Directory.Delete(folder);

                // The retrieval's name is longer than the report table's 40-character name column.
                using (var zip = ZipFile.Read(Path.Combine(kit, "Import/Tour Board.DBZ")))
                {
                    zip.AddEntry("Scrap by Line and Machine over the Last Thirty Days.vret", "<retrieval spc=\"true\"/>");
                    zip.Save();
                }
                Assert.Equal("The following errors occurred:\r\n\r\nTour Board.DBZ: The SQL statement failed. Data too long for column 'HSINAME' at row 1\r\n", Install(out tcutil));
            });
        }

        [Fact]
        public void ASecondInstallUpdatesAndAMalformedCpxIsNamedWhileTheRestIsImported()
        {
            var db = new TestDb("k11_rules");
            string kit = Kit(db);
            InKit(db, kit, () =>
            {
                string[] tcutil;
                Installed(out tcutil);
                Install(out tcutil);

                File.WriteAllText(Path.Combine(kit, "Import/Line Desktop.dtx"), "desktop 2");
                File.WriteAllText(Path.Combine(kit, "Import/23/Broken.CPX"), "<inspection name=\"b\">");
                string message = Install(out tcutil);

                Assert.Equal("The following errors occurred:\r\n\r\nBroken.CPX: Not a valid CPX file\r\n", message);
                Assert.Equal("1", Scalar(db, "SELECT COUNT(*) FROM HSICFG WHERE HSITYPE = 3 AND HSIKEY = 'name'"));
                Assert.Equal("1", Scalar(db, "SELECT COUNT(*) FROM HSICFG WHERE HSITYPE = 1 AND HSIKEY = 'name' AND HSIVALUE = 'TOUR USER'"));
                Assert.Equal("2", Scalar(db, "SELECT COUNT(*) FROM ACTION_TOUR"));
                Assert.Equal("2", Scalar(db, "SELECT COUNT(*) FROM FILTER_TOUR"));
                Assert.Equal("4", Scalar(db, "SELECT COUNT(*) FROM HSIRPT_TOUR"));
                Assert.Equal("3", Scalar(db, "SELECT COUNT(*) FROM HSISCRIPTS_TOUR"));
                Assert.Equal("desktop 2", Scalar(db, "SELECT HSIFILE FROM HSIRPT_TOUR WHERE HSINAME = 'Line Desktop'"));
                // The replaced desktop was saved first, from the kit's report table, and so were the
                // dashboard's DMS statistics filter file and its SPC retrieval script, in the
                // configuration's user documents folder.
                string backup = Directory.GetFiles(Path.Combine(db.Folder, "TOURMFG"), "Line Desktop_*.dsk").Single();
                Assert.Equal("desktop 1", File.ReadAllText(backup).TrimEnd());
                Assert.Single(Directory.GetFiles(Path.Combine(db.Folder, "TOURMFG"), "Scrap000_*.dsf"));
                Assert.NotEmpty(Directory.GetFiles(Path.Combine(db.Folder, "TOURMFG"), "Board Pull_*.pydash"));
            });
        }
    }
}

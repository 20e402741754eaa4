using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using JalleRio.Retrieval;

namespace JalleRio
{
    /// <summary>
    /// The logged-in session of a program: StartUpErr logs in through DRANERELMain.Login and keeps
    /// what it returns; the dialogs and the programs then reach the connection, the user, the
    /// configuration and the other session objects through the static members here.
    /// </summary>
    public static class Main
    {
        private static DRANERELMain main;
        private static AuditWriter audit;
        private static UCType ucType = UCType.None;
        private static string appName = string.Empty;

        #region Start and end

        /// <summary>
        /// Logs in with the command line and the settings, asking for the user with LogonDlg when
        /// they do not name one that can log in, then checks the trial and the seat (LicenseErr)
        /// and the right hilType (none for HILType.None). Returns null when the program can go on,
        /// "" when the user cancelled and otherwise the message to show.
        /// </summary>
        public static string StartUpErr(string[] args, UCType ucType, string appName, HILType hilType)
        {
            Main.ucType = ucType;
            Main.appName = appName;
            // A start that stops before the login leaves no session, so ShutDown releases no seat.
            main = null;

            string error;
            DRANERELMain loggedIn = DRANERELMain.Login(args, out error, logOnAtStart);
            if (loggedIn == null)
            {
                return error;
            }
            SetMain(loggedIn);

            string licenseError = LicenseErr(ucType);
            if (licenseError != null)
            {
                return licenseError;
            }

            if (hilType != HILType.None)
            {
                bool cancelled = false;
                if (!HILWin.Passed(hilType, ref cancelled))
                {
                    return cancelled ? string.Empty : Properties.Resources.NoRights;
                }
            }

            return null;
        }

        /// <summary>
        /// The licence checks of a start that follow the serial-number check (Login) on the
        /// session SetMain gave: the trial's message when it has run out or cannot be read, then,
        /// for a UCType other than None, this workstation's concurrent-user seat (HSIUC.ConsumeSeat),
        /// refused without a readable licence row or when every licence is in use. Returns null
        /// when the program can go on, otherwise the message to show.
        /// </summary>
        public static string LicenseErr(UCType ucType)
        {
            Main.ucType = ucType;
            if (License.HasDemoError())
            {
                return License.DemoMessage();
            }
            if (ucType == UCType.None)
            {
                return null;
            }
            HSIUC uc = UserCount();
            switch (uc.ConsumeSeat(User().Name))
            {
                case ConsumeSeatResult.LicenseError:
                    // No licence row at all, or one that does not read.
                    return uc.GetCreateDate() == DateTime.MinValue ? Properties.Resources.LicenseNone : Properties.Resources.LicenseErr;
                case ConsumeSeatResult.AllLicensesInUse:
                    return Properties.Resources.LicenseFull;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Makes main the session every member of this class answers from.
        /// </summary>
        public static void SetMain(DRANERELMain main)
        {
            Main.main = main;
            audit = new AuditWriter();
        }

        /// <summary>
        /// Ends the session; safe after a start that stopped part way. Releases this workstation's
        /// seat of the program's kind (see LicenseErr) and flushes the logs.
        /// </summary>
        public static void ShutDown()
        {
            if (main != null && ucType != UCType.None)
            {
                UserCount().Clear(false);
            }
            NLog.LogManager.Flush();
        }

        private static bool logOnAtStart(HSIUser usr, DRANERELSettings settings)
        {
            string name = usr.UserSelect();
            if (name.Length == 0)
            {
                name = settings.LastUser;
            }
            if (!logOnDlg(usr, settings, name, false, true, false))
            {
                return false;
            }
            settings.LastUser = usr.Name;
            return true;
        }

        /// <summary>
        /// Shows LogonDlg until the user logs in as usr (true) or cancels (false).
        /// </summary>
        private static bool logOnDlg(HSIUser usr, ICommandArgParser args, string name, bool showActive, bool userFieldEnabled, bool passwordFocus)
        {
            while (true)
            {
                using (LogonDlg dlg = new LogonDlg(usr.UserList(), name, !showActive, appName))
                {
                    dlg.UserFieldEnabled = userFieldEnabled;
                    if (passwordFocus)
                    {
                        dlg.SetPWFocus();
                    }
                    dlg.ShowDialog();
                    if (dlg.Cancelled() || dlg.ShowActive())
                    {
                        return false;
                    }
                    if (usr.Validate(dlg.UserName(), dlg.Password(), args))
                    {
                        return true;
                    }
                    name = dlg.UserName();
                    DRANERELMsg.Show(usr.ErrorMessage());
                }
            }
        }

        /// <summary>
        /// Asks the logged-in user to log in again as user (e.g. to confirm the login password).
        /// </summary>
        public static bool TryLoginDlg(string user, bool showActive, bool userFieldEnabled, bool passwordFocus)
        {
            return logOnDlg(main.user, main.commandargs, user, showActive, userFieldEnabled, passwordFocus);
        }

        #endregion Start and end

        #region Session objects

        public static HSIADO ADO() { return main.ado; }

        public static HSICfg Config() { return main.cfg; }

        /// <summary>
        /// Reads the user's configuration again from the database.
        /// </summary>
        public static void resetConfig()
        {
            HSICfg cfg = new HSICfg(main.ado, main.cfg.ID, main.dbinfo, main.pathinfo);
            main.ado.SetCFG(cfg);
            main = GenerateDRANERELMain(cfg);
        }

        public static HSIUser User() { return main.user; }

        public static DRANERELSystem SystemWide() { return main.sys; }

        public static HSIHIL HIL() { return main.hil; }

        public static StatLabels StatsLabels() { return main.statlabels; }

        public static DRANERELSettings Settings() { return main.dbinfo as DRANERELSettings; }

        public static IDBInformation DB { get { return main.dbinfo; } }

        public static IPathInformation Paths { get { return main.pathinfo; } }

        public static ICommandArgParser CommandArgs { get { return main.commandargs; } }

        public static IWorkstationSettings Workstation { get { return main.workstation; } }

        public static ILicenseInformation License { get { return main.dbinfo as ILicenseInformation; } }

        public static IConfigStorage ConfigStorage { get { return new ConfigDBStorage(main.ado, main.dbinfo); } }

        /// <summary>The user's reports, desktops and skins (the configuration's report table).</summary>
        public static HSIReport Report { get { return new HSIReport(main.ado, main.cfg, main.user.UserValue(UserItem.name)); } }

        public static IFilterManager Filter { get { return main.filter; } }

        public static DMDLManager DMDL { get { return new DMDLManager(main.ado, main.cfg); } }

        public static SPCEventManager SPCEvent { get { return new SPCEventManager(main.ado, main.cfg); } }

        public static SPCCauseManager SPCCause { get { return new SPCCauseManager(main.ado, main.cfg); } }

        public static SPCActionManager SPCAction { get { return new SPCActionManager(main.ado, main.cfg); } }

        public static DRANERELTrace Traceability { get { return new DRANERELTrace(main.ado, main.cfg); } }

        /// <summary>
        /// The concurrent-user licence and the seats of this program's kind (UCType given at start).
        /// </summary>
        public static HSIUC UserCount()
        {
            return new HSIUC(main.ado, Settings().UCTableName, (int)ucType, main.workstation.PhysID);
        }

        public static AuditWriter Audit() { return audit; }

        /// <summary>
        /// True when the command line asks for no dialogs (messages go to the log).
        /// </summary>
        public static bool SilentMode()
        {
            return main != null && main.commandargs.CommandArgExists(CmdLineArg.Silent);
        }

        public static string Password(int level) { return main.Password(level); }

        /// <summary>
        /// A DRANERELMain of this session, on cfg or, when null, on the user's configuration.
        /// </summary>
        public static DRANERELMain GenerateDRANERELMain(HSICfg cfg)
        {
            return new DRANERELMain(main.ado, cfg ?? main.cfg, main.user, main.sys, main.hil, main.commandargs,
                main.dbinfo, main.pathinfo, main.workstation, main.statlabels);
        }

        public static DRANERELMain GenerateHSIMain(HSICfg cfg) { return GenerateDRANERELMain(cfg); }

        /// <summary>
        /// Opens url when the user has the right hil.
        /// </summary>
        public static void Link(HILType hil, string url, bool showFailedMsg)
        {
            if (HILWin.Passed(hil, showFailedMsg))
            {
                Process.Start(url);
            }
        }

        #endregion Session objects

        #region Lists

        public static int FindStringExactCaseSensitive(ListView lv, int column, string text)
        {
            return WinFunctions.FindStringExactCaseSensitive(lv, column, text);
        }

        public static int FindStringExactCaseSensitive(HSIListView lv, int column, string text)
        {
            return WinFunctions.FindStringExactCaseSensitive(lv, column, text);
        }

        public static int FindStringExactCaseSensitive(HSIListView lv, int column1, string text1, int column2, string text2)
        {
            return WinFunctions.FindStringExactCaseSensitive(lv, column1, text1, column2, text2);
        }

        /// <summary>
        /// The items whose text contains text, ignoring case; all of them for an empty text.
        /// </summary>
        public static ListViewItem[] SearchFilter(ListViewItem[] items, string text)
        {
            return items.Where(x => matches(x.Text, text)).ToArray();
        }

        public static HSIItem[] SearchFilter(HSIItem[] items, string text)
        {
            return items.Where(x => matches(x.Text, text)).ToArray();
        }

        public static ListItem[] SearchFilter(IEnumerable<ListItem> items, string text)
        {
            return items.Where(x => matches(x.ToString(), text)).ToArray();
        }

        /// <summary>
        /// The items whose second column (description or variable) contains text, ignoring case.
        /// </summary>
        public static HSIItem[] SearchFilterBySubItem(HSIItem[] items, string text)
        {
            return items.Where(x => x.SubItems.Count > 1 && matches(x.SubItems[1].Text, text)).ToArray();
        }

        private static bool matches(string itemText, string text)
        {
            return text.Length == 0 || (itemText ?? string.Empty).IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0;
        }

        /// <summary>
        /// Fills lst with the short statistics list when it shows the whole list (btn.Tag set),
        /// otherwise with every statistic, and sets btn and its tip to offer the other list. Items
        /// are ListItem(label, statistic number); btn.Tag is set while the whole list is shown.
        /// </summary>
        public static void SwitchStatList(Button btn, ListBox lst, bool spc, ToolTip toolTip, StatLabels labels)
        {
            bool showAll = btn.Tag == null;
            lst.Items.Clear();
            foreach (Tuple<int, string> stat in showAll ? labels.AllStatLabels(spc) : labels.ShortStatLabelList(spc))
            {
                lst.Items.Add(new ListItem(stat.Item2, stat.Item1));
            }
            btn.Tag = showAll ? (object)true : null;
            btn.Text = showAll ? Properties.Resources.ShortStatCaption : Properties.Resources.FullStatCaption;
            toolTip.SetToolTip(btn, showAll ? Properties.Resources.ShortStatToolTip : Properties.Resources.FullStatToolTip);
        }

        /// <summary>
        /// Adds to a DMS statistics list the per-defect (Pareto detail) statistics that a
        /// statistics filter evaluates under their negative numbers (OldFilter.statStrDetail),
        /// when dashOptions is set. The other flags are passed only by SelectDStatDlg and add
        /// nothing.
        /// </summary>
        public static void StatListAddDashOpt(ListBox lst, bool allOptions, bool useParen, bool ignoreParen, bool dashOptions, bool dashParen, bool forTitles)
        {
            if (!dashOptions)
            {
                return;
            }
            HSICfg cfg = Config();
            StatLabels labels = StatsLabels();
            lst.Items.Add(new ListItem(labels.LabelOrDefaultDMS(DStatItem.TotalDefects), -101));
            lst.Items.Add(new ListItem(DRANERELStrings.DetailColumnHeader(DDetailColumn.PctOfAllUnits, cfg), -103));
            lst.Items.Add(new ListItem(DRANERELStrings.DetailColumnHeader(DDetailColumn.DefectCost, cfg), -104));
            lst.Items.Add(new ListItem(DRANERELStrings.DetailColumnHeader(DDetailColumn.PctOfTotalCost, cfg), -106));
            lst.Items.Add(new ListItem(DRANERELStrings.DetailColumnHeader(DDetailColumn.Dpm, cfg), -107));
            lst.Items.Add(new ListItem(labels.LabelOrDefaultDMS(DStatItem.Sigma), -108));
        }

        #endregion Lists

        #region Settings tree

        /// <summary>
        /// The label of a configuration key in the chart settings tree. Line, marker and font keys
        /// sit under a node naming their line, marker or font, so they are labelled by what they
        /// set; other keys by their configuration text, or by the key itself.
        /// </summary>
        public static string ConfigNodeDescription(string key)
        {
            string[,] parts =
            {
                { "linetype", ChartStr.LineType }, { "linecolor", ChartStr.LineColor }, { "linewidth", ChartStr.LineWidth },
                { "markertype", ChartStr.MarkerType }, { "markercolor", ChartStr.MarkerColor }, { "markerwidth", ChartStr.MarkerWidth },
                { "chartfontname", ChartStr.Font }, { "chartfontcolor", ChartStr.Color },
                { "tablefont", ChartStr.Font }, { "tableforecolor", ChartStr.ForeColor },
                { "tablebackcolor", ChartStr.BackColor }, { "tablecoloralt", ChartStr.AltRowColor }
            };
            for (int i = 0; i < parts.GetLength(0); i++)
            {
                if (key.StartsWith(parts[i, 0], StringComparison.OrdinalIgnoreCase))
                {
                    return parts[i, 1];
                }
            }
            return CfgStr.ResourceManager.GetString(key) ?? key;
        }

        /// <summary>
        /// The text of a configuration node in the retrieval settings tree: "label = value".
        /// Retrieval keys without a configuration text take the statistic label of their setting.
        /// </summary>
        public static string ConfigDisplayString(string key, object val, HSICfg cfg, StatLabels labels)
        {
            string label = ConfigNodeDescription(key);
            if (label == key)
            {
                if (key.StartsWith("HSIRetr_"))
                    label = DRANERELStrings.RetrSettingLabel(key.Substring(3), false, labels);
                else if (key.StartsWith("InspRetr_"))
                    label = DRANERELStrings.RetrSettingLabel(key.Substring(4), true, labels);
                else
                    label = DRANERELStrings.RetrSettingLabel(key, true, labels);
            }

            string text;
            if (val == null)
            {
                text = Properties.Resources.NotSet;
            }
            else if (key.EndsWith("Retr_Period"))
            {
                // A colon marks a list of several periods.
                text = val.ToString().Contains(":")
                    ? new DRANERELPeriod(cfg).MultiplePeriodExpression(val.ToString())
                    : new DRANERELPeriod(cfg, val.ToString()).PeriodLabel();
            }
            else if (key == CfgItem.distpeakstimearound.ToString() && val is int)
            {
                // As the tree shows it: 0 is not set, any other value without its sign.
                text = (int)val == 0 ? CfgStr.notset : Math.Abs((int)val).ToString();
            }
            else
            {
                text = val.ToString();
            }
            return label + " = " + text;
        }

        #endregion Settings tree
    }
}

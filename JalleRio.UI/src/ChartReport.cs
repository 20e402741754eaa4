/*
 * Static helpers behind a chart window's export and launch commands: they build display text for
 * chart fonts, markers and lines, pick file formats from extensions, start external programs and
 * helper executables, send data to Excel, Word, WordPad, PowerPoint, Minitab, JMP and e-mail, and
 * let the user choose data columns, Minitab commands and DPU improvement values. Minitab and
 * Office automation objects sit in static fields that are created on first use and reused, JMP
 * gets a new object on each send, and KillInterops drops all three. Data sent to Minitab comes
 * either from a tab-delimited file whose column layout is derived from the chart options, or
 * straight from the chart family's DataTable using a report's column list. stringColumnList
 * derives the same layouts to type JMP's import columns. DPU improvement values are read from the
 * DPU table, chosen automatically or by dialog, and written into the family's retrieval overrides
 * before its statistics are recalculated.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using Microsoft.Win32;
using OpenFileDialog = System.Windows.Forms.OpenFileDialog;
using Microsoft.VisualBasic;
using System.Net.Mail;
using System.Runtime.InteropServices;

using JalleRio;
using JalleRio.Retrieval;
using JalleRio.Charting;
using JalleRio.Charting.Models;
using JalleRio.Properties;

namespace JalleRio
{
    /// <summary>
    /// Holds no instance state: every member is static, and the three automation fields further
    /// down are the only state shared between calls.
    /// </summary>
    public class ChartReport
    {
        /// <summary>
        /// Win32 call used to bring a newly started Minitab process's main window to the front.
        /// </summary>
        [DllImport("user32")]
        static extern bool SetForegroundWindow(IntPtr hwnd);

        /// <summary>
        /// Attaches a new NNCalcListener to each SPC family and leaves non-SPC families untouched.
        /// The list is changed in place and the same instance is returned, so GenerateChartFamilies
        /// can wrap the generator call in one expression. Any listener already set on an SPC family
        /// is replaced.
        /// </summary>
        public static List<ChartFamily> SetupNNListener(List<ChartFamily> families)
        {
            foreach (var f in families)
            {
                if (f.SPC)
                {
                    f.nnListener = new NNCalcListener();
                }
            }
            return families;
        }

        /// <summary>
        /// Counts rows of dataTbl joined to the process table on the UDL column for procId, keeping
        /// rows whose key matches and whose subgroup size exceeds 1 or whose process CODEM is not 3
        /// or is null; returns true when at least one such row exists. The caller's filter is ANDed
        /// on after a leading 'where ' is stripped, e.g. ' WHERE LINE=2' is trimmed, loses its
        /// first six characters and becomes ' And (LINE=2)'.
        /// </summary>
        static bool standardizedDataOk(string key, int procId, string orgWhere, string dataTbl)
        {
            var chkCol = dataTbl + "." + VDataColumn.SUBSIZE;
            // The process column is named by index, e.g. procId 4 gives dataTbl.UDL4, and the join
            // also requires the process row's INDEXUDL to equal that index as text.
            var procCol = dataTbl + ".UDL" + procId.ToString();
            var refTbl = Main.Config().GetTable(TableName.Process);
            // The join matches the process column against refTbl.PARTNO.
            var jnd = dataTbl + " Join " + refTbl + " On " + procCol + " = " + refTbl + ".PARTNO And " + refTbl + ".INDEXUDL = '" + procId.ToString() + "'";
            // The key passes through FixQuotes before it is placed inside the quoted literal.
            string where = procCol + " = '" + Main.ADO().FixQuotes(key) + "' And (" + dataTbl + "." + VDataColumn.SUBSIZE + " > 1 Or " + refTbl + ".CODEM <> 3 Or " + refTbl + ".CODEM is null)";
            orgWhere = orgWhere.Trim();
            // The prefix test ignores case but needs the trailing space, so only a filter that
            // really begins with the keyword and a space loses its first six characters.
            if (orgWhere.ToLower().StartsWith("where "))
            {
                orgWhere = orgWhere.Substring(6);
            }
            // An empty or all-blank filter adds nothing, so the count then depends only on the key
            // and the size/CODEM test.
            if (orgWhere.Length > 0)
            {
                where += " And (" + orgWhere + ")";
            }

            return Main.ADO().ExecuteCount(chkCol, jnd, where) > 0;
        }

        /// <summary>
        /// Looks up the resource text named ChartFont plus the enum name and, for the four
        /// label-driven fonts, fills it with the configured label through GetResourceString.
        /// Non-SPC GoalLine uses the variant ending in d, and non-SPC OEE fonts get extra text
        /// appended after the label is inserted.
        /// </summary>
        public static string ChartFontDesc(ChartFonts cf, HSICfg cfg, bool spc)
        {
            string desc = string.Empty;
            if (!spc && cf == ChartFonts.GoalLine)
            {
                // Only the non-SPC GoalLine combination reads the 'd' resource; SPC GoalLine and
                // every other font use the plain name.
                desc = ChartStr.ResourceManager.GetString("ChartFont" + cf.ToString() + "d");
            }
            else
            {
                desc = ChartStr.ResourceManager.GetString("ChartFont" + cf.ToString());
            }

            // Fonts not listed in this switch keep the raw resource text unchanged.
            switch (cf)
            {
                case ChartFonts.OEEGoal:
                    desc = HSIStrings.GetResourceString(desc, cfg.GetStr(CfgItem.oeelabelgoal));
                    // The suffix is appended after the label has been inserted, so it is not
                    // passed through GetResourceString.
                    if (!spc)
                    {
                        desc += ChartStr.CFOEEGoal;
                    }
                    break;
                case ChartFonts.OEEAccept:
                    desc = HSIStrings.GetResourceString(desc, cfg.GetStr(CfgItem.oeelabelaccept));
                    if (!spc)
                    {
                        desc += ChartStr.CFOEEAccept;
                    }
                    break;
                case ChartFonts.Tolerance:
                    desc = HSIStrings.GetResourceString(desc, cfg.GetStr(CfgItem.ToleranceLbl));
                    break;
                case ChartFonts.Serviceability:
                    desc = HSIStrings.GetResourceString(desc, cfg.GetStr(CfgItem.ServiceabilityLbl));
                    break;
            }
            return desc;
        }

        /// <summary>
        /// Maps a table font to its caption. Only StatTable differs between SPC and non-SPC, and
        /// any font not listed falls back to its enum name.
        /// </summary>
        public static string TableFontDesc(TableFonts tf, bool spc)
        {
            switch (tf)
            {
                case TableFonts.Data:
                    return ChartStr.DataTable;
                case TableFonts.StatList:
                    return ChartStr.StatisticsList;
                case TableFonts.StatTable:
                    if (spc)
                    {
                        return ChartStr.StatsOrDetailTable;
                    }
                    else
                    {
                        return ChartStr.StatsOrDetailTabled;
                    }
                default:
                    return tf.ToString();
            }
        }

        /// <summary>
        /// Reads the Marker-prefixed resource; when that text is empty the enum name itself is
        /// shown instead.
        /// </summary>
        public static string MarkerDesc(Markers marker)
        {
            string desc = ChartStr.ResourceManager.GetString("Marker" + marker.ToString());
            if (desc.Length == 0)
            {
                desc = marker.ToString();
            }
            return desc;
        }

        /// <summary>
        /// Builds a line caption the same way as MarkerDesc, then for six line kinds inserts a
        /// configured label into the text; other lines return the resource text or enum name
        /// unchanged.
        /// </summary>
        public static string LineDesc(Lines line, HSICfg cfg)
        {
            string desc = ChartStr.ResourceManager.GetString("Line" + line.ToString());
            if (desc.Length == 0)
            {
                desc = line.ToString();
            }
            switch (line)
            {
                case (Lines.Service):
                    return HSIStrings.GetResourceString(desc, cfg.GetStr(CfgItem.ServiceabilityLbl));
                case (Lines.OEEGoal):
                    return HSIStrings.GetResourceString(desc, cfg.GetStr(CfgItem.oeelabelgoal));
                case (Lines.OEEAccept):
                    return HSIStrings.GetResourceString(desc, cfg.GetStr(CfgItem.oeelabelaccept));
                // Target lines are filled with the ToleranceLbl setting, while FixedCenter lines
                // are filled with TargetLbl.
                case (Lines.Target):
                    return HSIStrings.GetResourceString(desc, cfg.GetStr(CfgItem.ToleranceLbl));
                case (Lines.FixedCenter):
                    return HSIStrings.GetResourceString(desc, cfg.GetStr(CfgItem.TargetLbl));
                case (Lines.Goal):
                    return HSIStrings.GetResourceString(desc, cfg.GetStr(CfgItem.GoalChangeLbl));
                default:
                    return desc;
            }
        }

        /// <summary>
        /// Fetches the priority list for the current user's acronym and SPC mode from the database
        /// and returns it as a new list that the caller may modify.
        /// </summary>
        private static List<string> priListKeys(bool spc)
        {
            HSICfg cfg = Main.Config();
            List<string> keys = new List<string>(HSIPriority.GetList(Main.ADO(), cfg, Main.User().UserValue(UserItem.Acronym), spc, false));
            return keys;
        }

        /// <summary>
        /// Both branches construct a fresh ChartOptions, so the result is never the same object as
        /// the argument.
        /// </summary>
        public static ChartOptions NewChartOptions(ChartFamily chtFamily, ChartOptions chartOptions = null)
        {
            // Without options to copy, defaults are built for the family's SPC mode, the family's
            // chart overrides are applied and its paired-sample trace setting is copied, and that
            // object is then copied once more through the copying constructor.
            if (chartOptions == default(ChartOptions))
            {
                ChartOptions chtOpt = new ChartOptions(Main.Config(), Main.ADO(), Main.User(), chtFamily.SPC);
                // GetRetrChoices(null) reads the family's retrieval choices without options; the
                // true flag and empty string are passed through to SetChartOverrides as given.
                chtOpt.SetChartOverrides(chtFamily.GetRetrChoices(null).ChartOverrides, true, "");
                chtOpt.PairedSampleTrace = chtFamily.PairedSampleTrace;
                return new ChartOptions(chtOpt, Main.Config(), Main.ADO(), Main.User());
            }
            else
            {
                return new ChartOptions(chartOptions, Main.Config(), Main.ADO(), Main.User());
            }
        }

        /// <summary>
        /// Depth-first search of a menu's drop-down tree for an item whose Text matches exactly,
        /// case included. Children are checked in order and a submenu is searched before later
        /// siblings, so the first match in that order wins; null comes back when nothing matches.
        /// Separators and other non-menu items are skipped.
        /// </summary>
        public static ToolStripMenuItem FindMenu(ToolStripMenuItem searchMe, string menuText)
        {
            ToolStripMenuItem found = null;
            foreach (Object item in searchMe.DropDownItems)
            {
                if (item is ToolStripMenuItem)
                {
                    ToolStripMenuItem menu = (ToolStripMenuItem)item;
                    if (menu.Text == menuText)
                    {
                        return menu;
                    }
                    else if (menu.HasDropDownItems)
                    {
                        // found is reused across siblings; a miss leaves it null, so the final
                        // return is null when no branch matched.
                        found = FindMenu(menu, menuText);
                        if (found != default(ToolStripMenuItem))
                        {
                            return found;
                        }
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// True when the subkey can be opened under HKEY_CLASSES_ROOT, false when OpenSubKey
        /// returns null.
        /// </summary>
        public static bool FoundKey(string subKey)
        {
            RegistryKey classesRoot = Registry.ClassesRoot;
            RegistryKey k = classesRoot.OpenSubKey(subKey);
            return (k != default(RegistryKey));
        }

        /// <summary>
        /// Picks a text export type from the last three characters of the file name, ignoring case.
        /// Desktop mode refuses XML and TXM, TXM also needs dataUC, and any unmatched or too-short
        /// name falls back to HTM on the desktop or TXT elsewhere. For example 'chart.xml' gives
        /// HTM when desktop is true and XML when it is false.
        /// </summary>
        public static string TextFileType(string fName, bool desktop, bool dataUC)
        {
            // Names of three characters or fewer skip the extension test and go straight to the
            // default.
            if (fName.Length > 3)
            {
                switch (fName.Substring(fName.Length - 3, 3).ToUpper())
                {
                    case "XML":
                        if (!desktop)
                        {
                            return "XML";
                        }
                        break;
                    case "HTM":
                        return "HTM";
                    case "RTF":
                        return "RTF";
                    case "TXM":
                        // TXM is only honoured off the desktop and when dataUC is set; otherwise
                        // control breaks out of the switch to the default.
                        if (!desktop & dataUC)
                        {
                            return "TXM";
                        }
                        break;
                    case "TXT":
                        return "TXT";
                    case "JPG":
                        return "JPG";
                }
            }
            if (desktop)
            {
                return "HTM";
            }
            else
            {
                return "TXT";
            }
        }

        /// <summary>
        /// Maps a file extension to a GDI+ image format, defaulting to JPEG for unknown or short
        /// names. Matching uses the last three characters, so '.tiff' ends in IFF and '.tif' in
        /// TIF, and both give TIFF.
        /// </summary>
        public static System.Drawing.Imaging.ImageFormat ImageFileType(string fName)
        {
            if (fName.Length > 3)
            {
                switch (fName.Substring(fName.Length - 3, 3).ToUpper())
                {
                    case "BMP":
                        return System.Drawing.Imaging.ImageFormat.Bmp;
                    case "GIF":
                        return System.Drawing.Imaging.ImageFormat.Gif;
                    case "PNG":
                        return System.Drawing.Imaging.ImageFormat.Png;
                    case "TIF":
                    case "IFF":
                        return System.Drawing.Imaging.ImageFormat.Tiff;
                    case "WMF":
                        return System.Drawing.Imaging.ImageFormat.Wmf;
                    default:
                        return System.Drawing.Imaging.ImageFormat.Jpeg;
                }
            }
            return System.Drawing.Imaging.ImageFormat.Jpeg;
        }

        /// <summary>
        /// Starts app with the file as its single argument, wrapped in quotes so a path with spaces
        /// stays one argument. A failure to start is shown in a message box with the app and the
        /// quoted file, and no exception escapes.
        /// </summary>
        public static void SendToApp(string file, string app)
        {
            Process p = new Process();
            p.EnableRaisingEvents = false;
            p.StartInfo.FileName = app;
            file = "\"" + file + "\"";
            p.StartInfo.Arguments = file;
            try
            {
                p.Start();
            }
            catch (Exception ex)
            {
                HSIMsg.Show(ex.Message + "\n\r\n\r" + app + " " + file);
            }
        }

        /// <summary>
        /// Opens a file or program with no arguments and without waiting for it to exit.
        /// </summary>
        public static void SendToAsok(string file)
        {
            SendToAsok(file, null, false);
        }

        /// <summary>
        /// Starts file directly, waits until it is idle for input and, when wait is set, until it
        /// exits, blocking the calling thread meanwhile. Any exception from starting or waiting is
        /// shown in a message box with the file name.
        /// </summary>
        public static void SendToAsok(string file, string arguments, bool wait)
        {
            Process p = new Process();
            p.EnableRaisingEvents = false;
            p.StartInfo.FileName = file;
            p.StartInfo.Arguments = arguments;
            try
            {
                p.Start();
                p.WaitForInputIdle();
                if (wait)
                {
                    p.WaitForExit();
                }
            }
            catch (Exception ex)
            {
                HSIMsg.Show(ex.Message + "\n\r\n\r" + file);
            }
        }

        /// <summary>
        /// Runs a template with no extra arguments.
        /// </summary>
        public static void RunTemplate(string template, bool wait)
        {
            RunTemplate(template, null, wait);
        }

        /// <summary>
        /// Launches the DE helper with the user's VB-style command line plus -T:'template' and the
        /// optional trimmed arguments. An empty template name does nothing; a failed launch is
        /// written to the Dashboard event log, not shown. For example template Daily with arguments
        /// ' -X ' appends -T:'Daily' -X to the base line.
        /// </summary>
        public static void RunTemplate(string template, string arguments, bool wait)
        {
            if (template.Length > 0)
            {
                string cmdLine = CommandLineBuilder.initializeCmdLineVB(Main.User());
                cmdLine += " -T:'" + template + "'";
                if (!string.IsNullOrEmpty(arguments))
                {
                    cmdLine += " " + arguments.Trim();
                }

                // RunDE returns false on any exception, including one raised while waiting, so the
                // log entry covers both cases.
                bool ran = RunDE(wait, cmdLine);
                if (!ran)
                {
                    string err = HSIStrings.GetResourceString(JalleRio.Properties.Resources.UnableRunTemplate, template);
                    WinFunctions.WriteEventLog(err, WinFunctions.EventLogArea.Dashboard);
                }
            }
        }

        /// <summary>
        /// Runs a planned session with no extra arguments.
        /// </summary>
        public static void RunPlannedSession(string plannedSession, bool wait)
        {
            RunPlannedSession(plannedSession, null, wait);
        }

        /// <summary>
        /// Same flow as RunTemplate, using the -P: switch and the planned-session error text.
        /// </summary>
        public static void RunPlannedSession(string plannedSession, string arguments, bool wait)
        {
            if (plannedSession.Length > 0)
            {
                string cmdLine = CommandLineBuilder.initializeCmdLineVB(Main.User());
                cmdLine += " -P:'" + plannedSession + "'";
                if (!string.IsNullOrEmpty(arguments))
                {
                    cmdLine += " " + arguments.Trim();
                }

                bool ran = RunDE(wait, cmdLine);
                if (!ran)
                {
                    string err = HSIStrings.GetResourceString(JalleRio.Properties.Resources.UnableRunPlannedSession, plannedSession);
                    WinFunctions.WriteEventLog(err, WinFunctions.EventLogArea.Dashboard);
                }
            }
        }

        /// <summary>
        /// Runs a stored session with no extra arguments.
        /// </summary>
        public static void RunStoredSession(string storedSession, bool wait)
        {
            RunStoredSession(storedSession, null, wait);
        }

        /// <summary>
        /// Same flow as RunTemplate, using the -S: switch and the stored-session error text.
        /// </summary>
        public static void RunStoredSession(string storedSession, string arguments, bool wait)
        {
            if (storedSession.Length > 0)
            {
                string cmdLine = CommandLineBuilder.initializeCmdLineVB(Main.User());
                cmdLine += " -S:'" + storedSession + "'";
                if (!string.IsNullOrEmpty(arguments))
                {
                    cmdLine += " " + arguments.Trim();
                }

                bool ran = RunDE(wait, cmdLine);
                if (!ran)
                {
                    string err = HSIStrings.GetResourceString(JalleRio.Properties.Resources.UnableRunStoredSession, storedSession);
                    WinFunctions.WriteEventLog(err, WinFunctions.EventLogArea.Dashboard);
                }
            }
        }

        /// <summary>
        /// Launches pccollect.exe with the .NET-style command line plus Inspection="name" and the
        /// optional trimmed arguments. An empty name does nothing, and a failed launch is logged to
        /// the Dashboard event log.
        /// </summary>
        public static void RunInspection(string inspection, string arguments, bool wait)
        {
            if (inspection.Length > 0)
            {
                string cmdLine = CommandLineBuilder.initializeCmdLineNET(Main.User());
                cmdLine += " Inspection=\"" + inspection + "\"";
                if (!string.IsNullOrEmpty(arguments))
                {
                    cmdLine += " " + arguments.Trim();
                }

                bool ran = RunPCC(wait, cmdLine);
                if (!ran)
                {
                    string err = HSIStrings.GetResourceString(JalleRio.Properties.Resources.UnableRunInspection, inspection);
                    WinFunctions.WriteEventLog(err, WinFunctions.EventLogArea.Dashboard);
                }
            }
        }

        /// <summary>
        /// Same as RunInspection but passes PythonScript="script" and logs the script error text.
        /// </summary>
        public static void RunPythonScript(string script, string arguments, bool wait)
        {
            if (script.Length > 0)
            {
                string cmdLine = CommandLineBuilder.initializeCmdLineNET(Main.User());
                cmdLine += " PythonScript=\"" + script + "\"";
                if (!string.IsNullOrEmpty(arguments))
                {
                    cmdLine += " " + arguments.Trim();
                }

                bool ran = RunPCC(wait, cmdLine);
                if (!ran)
                {
                    string err = HSIStrings.GetResourceString(JalleRio.Properties.Resources.UnableRunScript, script);
                    WinFunctions.WriteEventLog(err, WinFunctions.EventLogArea.Dashboard);
                }
            }
        }
        
        /// <summary>
        /// Starts despc.exe from the application's startup folder without the shell, so the file
        /// must exist at that exact path. Returns true once the process has started and gone idle
        /// (and exited, when wait is set); any exception returns false and leaves reporting to the
        /// caller.
        /// </summary>
        static bool RunDE(bool wait, string cmdLine)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            string dePath = System.Windows.Forms.Application.StartupPath;
            startInfo.FileName = dePath + "\\despc.exe";
            startInfo.Arguments = cmdLine;
            startInfo.UseShellExecute = false;
            try
            {
                Process p = Process.Start(startInfo);
                p.WaitForInputIdle();
                if (wait)
                {
                    p.WaitForExit();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Same as RunDE for pccollect.exe; the two differ only in the executable name.
        /// </summary>
        static bool RunPCC(bool wait, string cmdLine)
        {
            ProcessStartInfo startInfo = new ProcessStartInfo();
            string dePath = System.Windows.Forms.Application.StartupPath;
            startInfo.FileName = dePath + "\\pccollect.exe";
            startInfo.Arguments = cmdLine;
            startInfo.UseShellExecute = false;
            try
            {
                Process p = Process.Start(startInfo);
                p.WaitForInputIdle();
                if (wait)
                {
                    p.WaitForExit();
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Shows a file-open dialog filtered to programs and returns the chosen path, or an empty
        /// string when the user cancels or aborts.
        /// </summary>
        public static string SelectApp()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = FileExtensions.SelectApp;
            dlg.DefaultExt = FileExtensions.SelectAppDefault;
            dlg.AddExtension = true;
            dlg.Title = ChartStr.SelectAppTitle;

            DialogResult win = dlg.ShowDialog();
            if (win == DialogResult.Cancel || win == DialogResult.Abort)
            {
                return string.Empty;
            }

            return dlg.FileName;
        }

        /// <summary>
        /// Same dialog with the wider file filter and its own title.
        /// </summary>
        public static string SelectAppAll()
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = FileExtensions.SelectAppAll;
            dlg.DefaultExt = FileExtensions.SelectAppDefault;
            dlg.AddExtension = true;
            dlg.Title = ChartStr.SelectAppAllTitle;

            DialogResult win = dlg.ShowDialog();
            if (win == DialogResult.Cancel || win == DialogResult.Abort)
            {
                return string.Empty;
            }

            return dlg.FileName;
        }

        /// <summary>
        /// Finds Excel from the registry command for Excel.Workspace and starts it with the quoted
        /// file. The registry value is cut just after the first .EXE followed by a quote, so
        /// '"...EXCEL.EXE" /e' keeps '"...EXCEL.EXE"' and drops the switch. A missing key, a
        /// non-string value or a start failure each set err, and a non-empty err is shown once at
        /// the end.
        /// </summary>
        public static void SendToExcel(string file)
        {
            string err = string.Empty;
            RegistryKey classesRoot = Registry.ClassesRoot;
            RegistryKey k = classesRoot.OpenSubKey(@"Excel.Workspace\Shell\New\Command");

            if (k == default(RegistryKey))
            {
                err = ChartStr.NoRegistryKey;
            }
            else
            {
                object regKey = k.GetValue("");
                if (regKey is string)
                {
                    try
                    {
                        Process p = new Process();
                        // i + 5 keeps the four characters of .EXE and the closing quote; when
                        // there is no match the whole value is used as the file name.
                        int i = ((string)regKey).ToUpper().IndexOf(".EXE\"");
                        if (i > -1)
                        {
                            regKey = ((string)regKey).Substring(0, i + 5);
                        }
                        p.StartInfo.FileName = (string)regKey;
                        p.StartInfo.Arguments = "\"" + file + "\"";
                        p.Start();
                    }
                    catch (Exception ex)
                    {
                        err = ex.Message;
                    }
                }
                else
                {
                    err = ChartStr.UnexpectedRegistryEntry;
                }
            }

            if (err.Length > 0)
            {
                HSIMsg.Show(HSIStrings.GetResourceString(ChartStr.ExcelError, err));
            }
        }

        /// <summary>
        /// Resolves Word through two registry hops: Word.Document's CurVer value names the current
        /// versioned class, whose shell Open command gives the program. Nothing happens if the file
        /// does not exist. Errors collect in err, with an unexpected value taking precedence over
        /// the missing-key text, and are shown once at the end.
        /// </summary>
        public static void SendToWord(string file)
        {
            if (!File.Exists(file))
            {
                return;
            }

            string err = string.Empty;
            RegistryKey classesRoot = Registry.ClassesRoot;
            RegistryKey k = classesRoot.OpenSubKey(@"Word.Document\CurVer");
            RegistryKey k3 = null;

            if (k != default(RegistryKey))
            {
                object regKey = k.GetValue("");
                if (regKey is string)
                {
                    k3 = classesRoot.OpenSubKey((string)regKey + @"\shell\Open\command");
                }
                else
                {
                    err = ChartStr.UnexpectedRegistryEntry;
                }
            }

            if (k3 == default(RegistryKey))
            {
                if (err.Length == 0)
                {
                    err = ChartStr.NoRegistryKey;
                }
            }
            else
            {
                object regKey3 = k3.GetValue("");
                if (regKey3 is string)
                {
                    string appName = (string)regKey3;
                    // When the command has text after .EXE, it is cut just before .EXE and a
                    // closing quote is added if it opened with one, e.g. '"...WINWORD.EXE" /n'
                    // becomes '"...WINWORD"'. A command that already ends in .EXE is used as is.
                    if (!appName.ToUpper().EndsWith(".EXE") && appName.ToUpper().Contains(".EXE"))
                    {
                        appName = appName.Substring(0, appName.ToUpper().IndexOf(".EXE"));
                        if (appName.StartsWith("\""))
                        {
                            appName += "\"";
                        }
                    }

                    try
                    {
                        Process p = new Process();
                        p.StartInfo.FileName = appName;
                        p.StartInfo.Arguments = "\"" + file + "\"";
                        p.Start();
                    }
                    catch (Exception ex)
                    {
                        err = ex.Message;
                    }
                }
                else
                {
                    err = ChartStr.UnexpectedRegistryEntry;
                }
            }

            if (err.Length > 0)
            {
                HSIMsg.Show(HSIStrings.GetResourceString(ChartStr.WordError, err));
            }
        }

        /// <summary>
        /// Starts WordPad.exe by name with the quoted file. A missing file is ignored, and a start
        /// failure is shown in a message box.
        /// </summary>
        public static void SendToWordPad(string file)
        {
            if (!File.Exists(file))
            {
                return;
            }

            string err = string.Empty;

            try
            {
                Process p = new Process();
                p.StartInfo.FileName = "WordPad.exe";
                p.StartInfo.Arguments = "\"" + file + "\"";
                p.Start();
            }
            catch (Exception ex)
            {
                err = ex.Message;
            }

            if (err.Length > 0)
            {
                HSIMsg.Show(HSIStrings.GetResourceString(ChartStr.WordPadError, err));
            }
        }
        
        /// <summary>
        /// Office helper created lazily by addPowerPointSlide and kept for later slides;
        /// KillInterops resets it to null.
        /// </summary>
        static Office msOffice = null;
        /// <summary>
        /// Shared Minitab application; createMtbObj sets it to null before each creation attempt,
        /// and SendToMinitab sets it to null after quitting Minitab.
        /// </summary>
        static Mtb.Application mtb = null;
        /// <summary>
        /// Replaced with a new application object on each SendToJmp.
        /// </summary>
        static JMP.Application jmp = null;

        /// <summary>
        /// Adds one slide built from the file, text and title through the shared Office helper.
        /// </summary>
        public static void SendToPowerPoint(string file, string text, string title)
        {
            addPowerPointSlide(file, text, title);
        }

        /// <summary>
        /// Creates the Office helper lazily. If creation throws, the error is shown and the field
        /// stays null, so the slide is skipped and the next call tries again.
        /// </summary>
        static void addPowerPointSlide(string file, string text, string title)
        {
            if (msOffice == default(Office))
            {
                try
                {
                    msOffice = new Office();
                }
                catch (Exception ex)
                {
                    HSIMsg.Show(HSIStrings.GetResourceString(ChartStr.PowerPointError, ex.Message));
                }
            }
            if (msOffice != default(Office))
            {
                msOffice.AddPowerPointSlide(file, text, title);
            }
        }

        /// <summary>
        /// Opens a file in Minitab. The program comes from the first of four registry class keys
        /// that exists, tried in the order shown, and the command value is cut back to the
        /// executable as in SendToWord. Errors from the lookup or the start are collected and shown
        /// once.
        /// </summary>
        public static void SendToMinitab(string fileName)
        {
            string err = string.Empty;
            RegistryKey classesRoot = Registry.ClassesRoot;
            RegistryKey k = classesRoot.OpenSubKey(@"Minitab Project\Shell\Open\Command");
            if (k == default(RegistryKey))
            {
                k = classesRoot.OpenSubKey(@"Minitab.MSS.Project.17\Shell\Open\Command");
            }
            if (k == default(RegistryKey))
            {
                k = classesRoot.OpenSubKey(@"Minitab.MSS.Project.18\Shell\Open\Command");
            }
            if (k == default(RegistryKey))
            {
                k = classesRoot.OpenSubKey(@"Minitab.MSS.Project.19\Shell\Open\Command");
            }

            if (k == default(RegistryKey))
            {
                err = ChartStr.NoRegistryKey;
            }
            else
            {
                object regKey = k.GetValue("");
                if (regKey is string)
                {
                    // Trimmed first, so trailing spaces do not stop a value from counting as
                    // ending in .EXE.
                    string appName = ((string)regKey).Trim();
                    if (!appName.ToUpper().EndsWith(".EXE") && appName.ToUpper().Contains(".EXE"))
                    {
                        appName = appName.Substring(0, appName.ToUpper().IndexOf(".EXE"));
                        if (appName.StartsWith("\""))
                        {
                            appName += "\"";
                        }
                    }
                    try
                    {
                        Process p = new Process();
                        p.StartInfo.FileName = appName;
                        // The test is Contains on the upper-cased name, and the copy overwrites
                        // any existing file with the new name; e.g. 'out.txm' is copied to
                        // 'out.txt' and that copy is the file passed to Minitab.
                        if (fileName.ToUpper().Contains(".TXM") && Mtbv17pt3())
                        {   // indicate the file is a Minitab tab delimited file by giving it an extension ending in t
                            var orgFname = fileName;
                            fileName = fileName.Substring(0, fileName.Length - 1) + "t";
                            System.IO.File.Copy(orgFname, fileName, true);
                        }
                        p.StartInfo.Arguments = "\"" + fileName + "\"";
                        p.Start();
                        // Asks Windows to bring the new process's main window to the front right
                        // after it starts.
                        SetForegroundWindow(p.MainWindowHandle);
                    }
                    catch (Exception ex)
                    {
                        err = ex.Message;
                    }
                }
                else
                {
                    err = ChartStr.UnexpectedRegistryEntry;
                }
            }

            if (err.Length > 0)
            {
                HSIMsg.Show(HSIStrings.GetResourceString(ChartStr.MinitabError, err));
            }
        }

        /// <summary>
        /// Reports whether a Minitab product recorded under one of two Installer product keys has a
        /// numeric Version at or above the threshold below. No key, a missing Version, or a Version
        /// stored as anything other than an int gives false.
        /// </summary>
        public static bool Mtbv17pt3()
        {
            // only Minitab 17.3 and later handle the alternate extension
            RegistryKey minitabInstallKey = Registry.ClassesRoot.OpenSubKey(@"Installer\Products\E51CD41F49324EF4995BB85D4C1F69F5");
            if (minitabInstallKey == null)
            {
                minitabInstallKey = Registry.ClassesRoot.OpenSubKey(@"Installer\Products\4AFB42D86621F634E9FB8FF3C5AFDDE2");
            }
            if (minitabInstallKey == null)
            {
                return false;
            }
            object v = minitabInstallKey.GetValue("Version");
            if (v != null && v is int)
            {
                return (int)v >= 0x11030000; // Version 17.3
            }
            return false;
        }

        /// <summary>
        /// Pushes data into a Minitab worksheet through automation and runs the given commands
        /// against it, returning every Minitab error as one text block, or an empty string when
        /// Minitab cannot be created. mtbWasClosed records that a fresh instance is in use, which
        /// decides whether a new worksheet is added and whether focus is moved at the end. Data
        /// comes from fileName when that file exists, and the file is then deleted; otherwise it
        /// comes from the chart family.
        /// </summary>
        public static string SendToMinitab(ChartFamily chtFamily, ChartOptions chtOptions, List<string> commands, string fileName, ChartType chtType)
        {
            bool visible = true;
            bool display = true;
            string fileSave = string.Empty;
            bool mtbWasClosed = false;
            // With no cached instance, one is created, or the method gives up with an empty
            // result.
            if (mtb == default(Mtb.Application))
            {
                if (!createMtbObj())
                {
                    return string.Empty;
                }
                mtbWasClosed = true;
            }

            // Reading Interactive is the liveness test; a cached instance whose Minitab has been
            // closed throws here.
            try
            {
                mtb.UserInterface.Interactive = true;
            }
            catch (Exception ex)
            {
                // A fresh instance that already fails is reported and processing continues; a
                // stale cached one is replaced with a new instance.
                if (mtbWasClosed)
                {
                    HSIMsg.Show(HSIStrings.GetResourceString(ChartStr.MinitabCommunicationError, ex.Message));
                }
                else
                {
                    if (!createMtbObj())
                    {
                        return string.Empty;
                    }
                    mtbWasClosed = true;
                }
            }

            if (visible || (mtb.ActiveProject == default(Mtb.Project)))
            {
                // Starts a new project in the instance before any data is added.
                mtb.New();
            }

            // Probed again after New(), and the instance is recreated if the call now fails.
            try
            {
                mtb.UserInterface.Interactive = true;
            }
            catch (Exception)
            {
                if (!createMtbObj())
                {
                    return string.Empty;
                }
                mtbWasClosed = true;
            }

            if (display)
            {
                mtb.UserInterface.Visible = true;
            }

            // A reused instance gets an extra worksheet, and the last worksheet in the collection
            // becomes active; a fresh instance writes into its current active sheet.
            if (!mtbWasClosed)
            {
                mtb.ActiveProject.Worksheets.Add(1);
                mtb.ActiveProject.ActiveWorksheet = mtb.ActiveProject.Worksheets.Item(mtb.ActiveProject.Worksheets.Count);
            }

            // Stamps the sheet with the current time and fixed creator and comment text.
            Mtb.Worksheet sheet = mtb.ActiveProject.ActiveWorksheet;
            sheet.Date = DateTime.Now.ToString();
            sheet.Creator = "GainSeeker Suite - Belsavel Systems";
            sheet.Comment = "Send To MINITAB";

            // copy relevant data to the mtb app, either from an existing data file or
            // from the chart family's data
            //
            if (fileName != null && fileName.Length > 0 && File.Exists(fileName))
            {
                // if there is an existing text file with the required data, go to the file to 
                //   retrieve the data needed by Minitab
                fillSheetFromFile(sheet, fileName, chtFamily, chtOptions);

                // now the data has been transferred to Minitab, we have no need of the temp file
                try
                {
                    File.Delete(fileName);
                }
                catch(Exception)
                {
                    // we don't really care if the deletion fails
                }
            }
            else
            {
                // no file with the appropriate data is available, get what Minitab needs
                //  from the chart family, depending on the chart type being rendered
                fillSheetFromData(sheet, chtFamily, chtOptions, chtType);
            }

            bool continuing = true;
            string message = string.Empty;
            // Each command is preceded by a Note command, and any exception from ExecuteCommand is
            // ignored, since failures are read from LastError instead. For example two failing
            // commands A and B give 'Command = A' with its error, a blank line, then 'Command = B'
            // with its error.
            foreach (string cmd in commands)
            {
                if (continuing)
                {
                    mtb.ActiveProject.ExecuteCommand("Note:  Starting command interface", mtb.ActiveProject.ActiveWorksheet);
                    try
                    {
                        mtb.ActiveProject.ExecuteCommand(cmd, mtb.ActiveProject.ActiveWorksheet);
                    }
                    catch (Exception) { }
                     
                    if (mtb.LastError != null && mtb.LastError.Length > 0)
                    {
                        if (message.Length > 0)
                        {
                            message += "\r\n\r\n";
                        }
                        message += "Command = " + cmd + "\r\nMinitab Error = " + mtb.LastError;
                    }
                }
            }
            try
            {
                // Tries to activate a window titled Minitab; a failure to do so is ignored.
                Interaction.AppActivate("Minitab");
            }
            catch (Exception) { }

            if (fileSave.Length > 0 && fileSave != "do nothing")
            {
                Mtb.MtbOutputFileTypes t = Mtb.MtbOutputFileTypes.MtbTextOutput;
                if (fileSave.Contains(".rtf"))
                {
                    t = Mtb.MtbOutputFileTypes.MtbRtfOutput;
                }
                mtb.ActiveProject.Commands.OutputDocument.SaveAs(fileSave, true, t);
            }
            sheet = null;

            mtb.UserInterface.DisplayAlerts = display;
            if (fileSave.Length > 0)
            {
                if (!display)
                {
                    if (fileSave != "do nothing")
                    {
                        mtb.Quit();
                        mtb = null;
                    }
                }
            }
            else { 
                // Move focus to the Minitab app
                if (!mtbWasClosed)
                {
                    try
                    {
                        Interaction.AppActivate("MINITAB");
                    }
                    catch (Exception) { }
                }
            }

            return message;
        }

        /// <summary>
        /// Builds Minitab columns from a tab-delimited file whose first line holds headers and
        /// whose fields follow a fixed order derived from the options. Identifying columns come
        /// first: UDL, then DATE when bit 1 of MultDataTableMatch is set, then UDLn for each shown
        /// trace n whose bit 2^n is set. Then come value columns, one per retrieval for each bit 1,
        /// 2, 4 set in MultDataTableColumns. For example match bits 5 with trace 2 shown give UDL,
        /// DATE, UDL2, and column bits 3 with two retrievals add four, seven in all.
        /// </summary>
        static void fillSheetFromFile(Mtb.Worksheet mtbSheet, string fileName, ChartFamily chtFamily, ChartOptions chtOptions)
        {
            // first formulate exactly what the columns will be
            //
            // start with the pieces that are always there
            //
            List<string> columnNames = new List<string>();
            columnNames.Add(VDataColumn.UDL.ToString());

            long cols = chtOptions.MultDataTableMatch;
            if(HSIMath.BitIsSet(cols, 1L))  
            {
                columnNames.Add(VDataColumn.DATE.ToString());
            }

            for (int i = 1; i <= Main.Config().MaxTrace(false); i++)
            {
                if (HSIMath.BitIsSet(cols, Convert.ToInt64(Math.Pow(2, i))) && Main.Config().TraceIsShown(i))
                {
                    columnNames.Add("UDL" + i.ToString());
                }
            }

            if(columnNames.Count == 1)   // if none of the user data, there's always at least date
            {
                columnNames.Add(VDataColumn.DATE.ToString());
            }

            // next add on the range columns, where appropriate
            //
            List<string> rangeTypes = new List<string>();
            // Only the number of chosen value kinds matters below; the names in rangeTypes do not
            // label any column, since titles come from the file header.
            int rangeOption = chtOptions.MultDataTableColumns;
            if (HSIMath.BitIsSet(rangeOption, 1))
            {
                rangeTypes.Add(VDataColumn.DATA1.ToString());
            }
            if (HSIMath.BitIsSet(rangeOption, 2))
            {
                rangeTypes.Add(VDataColumn.LRANGE.ToString());
            }
            if (HSIMath.BitIsSet(rangeOption, 4))
            {
                rangeTypes.Add(VDataColumn.LSLINPUT.ToString());
            }

            // now create the space that we'll use for passing data from the old file to the
            //  sheet in Minitab
            List<List<object>> mtbSheetData = new List<List<object>>();
            // One list per output column; every data line of the file appends exactly one value to
            // each list, so all columns end with the same length.
            for (int i = 0; i < columnNames.Count + (rangeTypes.Count * chtFamily.RetrievalCount()); i++)
            {
                mtbSheetData.Add(new List<object>());
            }

            // pull relevant data out of the file and store it in the working data area for the
            //  Minitab sheet -- package the data so that at the end, it goes into the columns
            //  in the proper order
            //
            string[] lines = File.ReadAllLines(fileName);
            string[] headers = new string[0];
            // An empty file leaves headers empty and adds no rows, so every column is created
            // empty and titled '-'.
            if (lines.Length > 0)
            {
                headers = lines[0].Split('\t');
            }
            for (int r = 1; r < lines.Length; r++)  // start after the header line
            {
                // get the whole line of data, then break it up into its pieces
                string li = lines[r];
                string[] bits = li.Split('\t');

                // now that we've broken the line into bits, look at only those pieces that are
                //  actually important to Minitab
                for (int i = 0; i < mtbSheetData.Count; i++)
                {
                    if (i < columnNames.Count)
                    {
                        // Column 0 is UDL, parsed as an int and written as 0 when the field is
                        // missing or not a number.
                        if (i == 0)
                        {
                            int id = 0;
                            if (bits.Length > i)
                            {
                                int.TryParse(bits[i].ToString(), out id);
                            }
                            mtbSheetData[i].Add(id);
                        }
                        else if (columnNames[i] == VDataColumn.DATE.ToString())
                        {
                            DateTime date;
                            // A missing or unparsable date becomes 31 Dec 9999, so the column
                            // holds only dates.
                            if (bits.Length <= i || !DateTime.TryParse(bits[i].ToString(), out date))
                            {
                                date = new DateTime(9999, 12, 31);
                            }
                            mtbSheetData[i].Add(date);
                        }
                        else
                        {
                            string str = " ";
                            if (bits.Length > i)
                            {
                                str = bits[i].ToString();
                            }
                            if (str.Length == 0)
                            {
                                str = " ";  // MTB hates an empty string in the middle of a bunch of characters, but space is handled fine
                            }
                            mtbSheetData[i].Add(str);
                        }
                    }
                    else
                    {
                        // Value columns hold doubles; a missing field or text that does not parse
                        // is written as 1.23456e+30.
                        double data;
                        if (bits.Length <= i || !double.TryParse(bits[i].ToString(), out data))
                        {
                            data = 1.23456e+30;
                        }
                       mtbSheetData[i].Add(data);
                    }
                }
            }

            // now that we've got all the data, we can go ahead and create the necessary columns
            //  and do the data transfer...
            //
            for (int i = 0; i < mtbSheetData.Count; i++)
            {
                List<object> column = mtbSheetData[i];
            
                // The new column is taken to be the last one, so Columns.Count is its index; its
                // title comes from the header at the same position.
                mtbSheet.Columns.Add(null, null, 1);
                int addedCol = mtbSheet.Columns.Count;
                mtbSheet.Columns.Item(addedCol).Name = multDataColumnName(i, headers);
                object dataToSend = column.ToArray();
                // SetData starts at row 1 and writes all collected values for the column in one
                // call.
                mtbSheet.Columns.Item(addedCol).SetData(ref dataToSend, 1, column.Count);
            }
        }

        /// <summary>
        /// Fills a worksheet straight from chart-family data. The chart type picks both the
        /// DataTable (a DStats detail table or the family's data) and the report whose saved column
        /// list, or the default list when none is saved, decides which columns are sent and in what
        /// order. Vector or multi-defect rows can be expanded into several worksheet rows, and
        /// every column expands each source row by the same count so the columns stay aligned.
        /// </summary>
        static void fillSheetFromData(Mtb.Worksheet mtbSheet, ChartFamily chtFamily, ChartOptions chtOptions, ChartType chtType)
        {
            if (chtType == ChartType.none)
            {
                // With no chart type given, the type used for data tables is derived from the
                // family.
                chtType = DataTableType(chtFamily);
            }

            // get the relevant data for the command being requested
            DataTable data;
            ReportType rptType = ReportType.DataTableSPC;
            HSIReportType hsiRpt = HSIReportType.SPCDataColumns;
            DataColumnType dcType = DataColumnType.SPCData;
            string matchDate = string.Empty;

            switch (chtType)
            {
                case ChartType.DmsControlDetail:
                    // The detail chart types read the matching DStats table, which requires the
                    // family's stats object to be a DStats.
                    data = ((DStats)chtFamily.StatsObj()).ControlDetail();
                    rptType = ReportType.ControlDetail;
                    hsiRpt = HSIReportType.ControlDetailCol;
                    dcType = DataColumnType.ControlDetail;
                    break;
                case ChartType.DmsParetoDetail:
                case ChartType.DmsMultParetoDetail:
                    data = ((DStats)chtFamily.StatsObj()).ParetoDetail();
                    rptType = ReportType.ParetoDetail;
                    hsiRpt = HSIReportType.ParetoDetailCol;
                    dcType = DataColumnType.ParetoDetail;
                    break;
                case ChartType.DmsDPUDetail:
                case ChartType.DmsMultDPUDetail:
                    data = ((DStats)chtFamily.StatsObj()).DPUDetail(true);
                    rptType = ReportType.DPUDetail;
                    hsiRpt = HSIReportType.DPUDetailCol;
                    dcType = DataColumnType.DPUDetail;
                    break;
                // SPC data matches on VDataColumn.DATE. Non-SPC data switches to the DPU report
                // and matches on DDataColumn.DATETIME.
                default:  // everything else can get the same treatment
                    // matchDate names the column later converted to DateTime values:
                    // VDataColumn.DATETIME for SPC, DDataColumn.DATETIME otherwise.
                    data = chtFamily.Data(0, chtType);
                    if(chtFamily.SPC)
                    {
                        matchDate = VDataColumn.DATETIME.ToString();
                    }
                    else
                    {
                        rptType = ReportType.DataTableDMS;
                        hsiRpt = HSIReportType.DMSDataColumns;
                        dcType = DataColumnType.DMSData;
                        matchDate = DDataColumn.DATETIME.ToString();
                    }
                    break;
            }

            // set up the generalized parameters 
            int rowCount = data.Rows.Count;
            // The report name stored in the options selects the saved column list; a blank list
            // falls back to the defaults for the column type.
            string rptName = chtOptions.GetReportName(rptType);
            HSIReport report = Main.Report;
            string text = report.GetText(rptName, hsiRpt, true);
            string[] columns;
            if (text.Length == 0)
            {
                columns = report.DefaultColumns(dcType, Main.Config()).ToArray();
            }
            else
            {
                columns = HSIStrings.SplitPipes(text);
            }

            List<string> dateColumns = new List<string>();
            int count = 0;

            // Add the data values that are outside the standard columns for a chart
            bool addDataColumns = dcType == DataColumnType.SPCData && columns.Contains(VDataColumn.DATA1.ToString()) && data.Columns.Contains("DATA2");
            if (addDataColumns)
            {
                count = 2;
                while (data.Columns.Contains("DATA" + (count + 1).ToString()))
                {
                    count++;
                }
                // Columns named in dateColumns are written as 1.23456e+30 on the extra rows
                // instead of repeating the source row's value.
                dateColumns.Add(VDataColumn.NEWDATE.ToString());
                dateColumns.Add(VDataColumn.NEWTIME.ToString());
                dateColumns.Add(VDataColumn.NEWDASHTM.ToString());
                dateColumns.Add(VDataColumn.PROCDATE.ToString());
                dateColumns.Add(VDataColumn.FROMDATE.ToString());
                dateColumns.Add(VDataColumn.TODATE.ToString());
                dateColumns.Add(VDataColumn.USLINPUT.ToString());
                dateColumns.Add(VDataColumn.LSLINPUT.ToString());
                dateColumns.Add(VDataColumn.URANGE.ToString());
                dateColumns.Add(VDataColumn.SUBSIZE.ToString());
                dateColumns.Add(VDataColumn.LRANGE.ToString());
            }
            // The DMS counterpart needs DEFECT1 chosen and DEFECTCNT2 present; count becomes the
            // highest consecutive DEFECTCNTn.
            bool addDefectCnt = dcType == DataColumnType.DMSData && columns.Contains(DDataColumn.DEFECT1.ToString()) && data.Columns.Contains("DEFECTCNT2");
            if (addDefectCnt)
            {
                count = 2;
                while (data.Columns.Contains("DEFECTCNT" + (count + 1).ToString()))
                {
                    count++;
                }
                dateColumns.Add(DDataColumn.TOTALDEFECT.ToString());
                dateColumns.Add(DDataColumn.SORT.ToString());
                dateColumns.Add(DDataColumn.FREQUENCY.ToString());
                dateColumns.Add(DDataColumn.PERCENT.ToString());
                dateColumns.Add(DDataColumn.CUMFREQUENCY.ToString());
                dateColumns.Add(DDataColumn.CUMPERCENT.ToString());
                dateColumns.Add(DDataColumn.URANGE.ToString());
                dateColumns.Add(DDataColumn.FROMDATE.ToString());
                dateColumns.Add(DDataColumn.TODATE.ToString());
                dateColumns.Add(DDataColumn.RUNDATE.ToString());
                dateColumns.Add(DDataColumn.HIDECOLUMN.ToString());
            }

            foreach (string hdr in columns)
            {
                // Columns missing from the table, and UDLn columns for hidden traces, are skipped.
                if (data.Columns.Contains(hdr) && okToDisplay(hdr))
                {
                    List<object> mtbSheetData = new List<object>();
                    List<object> defCnts = null;
                    // Only the DEFECT1 column of DMS data collects counts, which become an extra
                    // Count column right after it.
                    if (dcType == DataColumnType.DMSData && hdr == DDataColumn.DEFECT1.ToString())
                    {
                        defCnts = new List<object>();
                    }
                    bool dateCheck = (matchDate.Length > 0 && hdr == matchDate);
                    bool stringCol = (data.Columns[hdr].DataType == typeof(string));
                    for (int r = 0; r < rowCount; r++)
                    {
                        if (dateCheck)
                        {
                            // Non-empty strings go through StrToDate; empty or non-string cells
                            // become 31 Dec 9999.
                            if (data.Rows[r][hdr] is string && data.Rows[r][hdr].ToString().Length > 0)
                            {
                                mtbSheetData.Add(HSIStrings.StrToDate(data.Rows[r][hdr].ToString()));
                            }
                            else
                            {
                                mtbSheetData.Add(new DateTime(9999, 12, 31));
                            }
                        }
                        else if (stringCol)
                        {
                            // DBNull and any other non-string cell in a string column become empty
                            // strings.
                            if (data.Rows[r][hdr] is string)
                            {
                                mtbSheetData.Add(data.Rows[r][hdr]);
                            }
                            else
                            {
                                mtbSheetData.Add(string.Empty);
                            }

                            if(defCnts != default(List<object>))
                            {
                                // The source row's own count comes from DEFECTCNT1 when it is
                                // numeric, else 0.
                                if(data.Rows[r]["DEFECTCNT1"] is double || data.Rows[r]["DEFECTCNT1"] is int)
                                {
                                    defCnts.Add(data.Rows[r]["DEFECTCNT1"]);
                                }
                                else 
                                {
                                    defCnts.Add(0);
                                }
                            }
                        }
                        else
                        {
                            if (data.Rows[r][hdr] is double || data.Rows[r][hdr] is int)
                            {
                                // RowIndex is shifted by one, so a stored 0 is sent as 1.
                                if (hdr == "RowIndex")
                                {
                                    mtbSheetData.Add(1 + (int)data.Rows[r][hdr]);
                                }
                                else
                                {
                                    mtbSheetData.Add(data.Rows[r][hdr]);
                                }
                            }
                            else
                            {
                                // Non-numeric cells in a numeric column, DBNull included, are sent
                                // as 1.23456e+30.
                                mtbSheetData.Add(1.23456e+30);
                            }
                        }

                        // Each source row adds v - 1 extra rows, where v is the row's SUBSIZE, or
                        // count when SUBSIZE is absent or not an integer. For SUBSIZE 3 with DATA1
                        // to DATA3 of 4, 5, 6, the DATA1 column gets 4, 5, 6, a part column gets
                        // P, P, P, and a column listed in dateColumns gets its value then two
                        // fillers.
                        if (addDataColumns)
                        {
                            // first, get the number of vector elements in the data
                            int extraData = count;
                            int v;
                            if (!data.Columns.Contains(VDataColumn.SUBSIZE.ToString()) || !int.TryParse(data.Rows[r][VDataColumn.SUBSIZE.ToString()].ToString(), out v))
                            {
                                v = extraData;
                            }

                            // now, for each vector element, prepare the data for that vector element
                            for (int i = 2; i <= v; i++)
                            {
                                if (hdr == VDataColumn.DATA1.ToString())
                                {
                                    if (data.Rows[r]["DATA" + i.ToString()] is double || data.Rows[r]["DATA" + i.ToString()] is int)
                                    {
                                        mtbSheetData.Add(data.Rows[r]["DATA" + i.ToString()]);
                                    }
                                    else
                                    {
                                        mtbSheetData.Add(1.23456e+30);
                                    }
                                }
                                else if (dateColumns.Contains(hdr))
                                {
                                    mtbSheetData.Add(1.23456e+30);
                                }
                                else
                                {
                                    mtbSheetData.Add(mtbSheetData[mtbSheetData.Count - 1]);
                                }
                            }
                        }
                        else if (addDefectCnt)
                        {
                            // Adds one row for each DEFECTCNTi from i = 2 that parses to a
                            // positive number; zero or blank counts add nothing, and the same test
                            // runs for every column so row counts match. The DEFECT1 column takes
                            // DEFECTi, or a space when blank, and cnt goes into the counts list.
                            for (int i = 2; i <= count; i++)
                            {
                                double cnt;
                                if (data.Columns.Contains("DEFECTCNT" + i.ToString()) && double.TryParse(data.Rows[r]["DEFECTCNT" + i.ToString()].ToString(), out cnt) && cnt > 0)
                                {
                                    // Minitab doesn't like to have an empty string, even when there are characters both before and after it, so a space is used instead.
                                    if (hdr == DDataColumn.DEFECT1.ToString())
                                    {
                                        if (data.Rows[r]["DEFECT" + i.ToString()] is string && data.Rows[r]["DEFECT" + i.ToString()].ToString().Length > 0)
                                        {
                                            mtbSheetData.Add(data.Rows[r]["DEFECT" + i.ToString()]);
                                        }
                                        else
                                        {
                                            mtbSheetData.Add(" ");
                                        }
                                        if (defCnts != default(List<object>))
                                        {
                                            defCnts.Add(cnt);
                                        }
                                    }
                                    else if (dateColumns.Contains(hdr))
                                    {
                                        mtbSheetData.Add(1.23456e+30);
                                    }
                                    else
                                    {
                                        mtbSheetData.Add(mtbSheetData[mtbSheetData.Count - 1]);
                                    }
                                }
                            }
                        }
                    }

                    // Each kept report column becomes one worksheet column, appended in report
                    // order.
                    mtbSheet.Columns.Add(null, null, 1);
                    int addedCol = mtbSheet.Columns.Count;
                    string colName;
                    // DATA1 is titled with the Data resource and DEFECT1 with the configured
                    // defect label; other headers use DataColumnHeader, and a missing or empty
                    // title becomes '-'.
                    if (dcType == DataColumnType.SPCData && hdr == VDataColumn.DATA1.ToString())
                    {
                        colName = Resources.Data;
                    }
                    else if (dcType == DataColumnType.DMSData && hdr == DDataColumn.DEFECT1.ToString())
                    {
                        colName = Main.Config().GetCfgStr(CfgItem.dfctlabel);
                    }
                    else
                    {
                        colName = HSIStrings.DataColumnHeader(hdr, dcType, Main.Config());
                    }
                    if (colName == default(string) || colName.Length == 0)
                    {
                        colName = "-";
                    }
                    mtbSheet.Columns.Item(addedCol).Name = colName;
                    object dataToSend = mtbSheetData.ToArray();
                    mtbSheet.Columns.Item(addedCol).SetData(ref dataToSend, 1, mtbSheetData.Count);

                    // The Count column follows DEFECT1, titled with the Count resource text, or
                    // '-' when that text is empty.
                    if(defCnts != default(List<object>))
                    {
                        mtbSheet.Columns.Add(null, null, 1);
                        addedCol = mtbSheet.Columns.Count;
                        string str = ChartStr.Count;
                        if (str == default(string) || str.Length == 0)
                        {
                            str = "-";
                        }
                        mtbSheet.Columns.Item(addedCol).Name = str;
                        dataToSend = defCnts.ToArray();
                        mtbSheet.Columns.Item(addedCol).SetData(ref dataToSend, 1, defCnts.Count);
                    }
                }
            }
        }

        /// <summary>
        /// Creates the Minitab automation object with one retry: the first failure pumps pending
        /// window messages through DoEvents and tries again, the second shows the error and returns
        /// false with mtb left null. A wait cursor is shown during the attempts and restored on
        /// both exits.
        /// </summary>
        private static bool createMtbObj()
        {
            // Clears the old reference first, so a failed attempt never leaves the previous
            // instance in mtb.
            mtb = default(Mtb.Application);
            bool resize = true;
            Cursor.Current = Cursors.WaitCursor;
            while (true)
            {
                try
                {
                    mtb = new Mtb.Application();
                    Cursor.Current = Cursors.Default;
                    return true;
                }
                catch (Exception ex)
                {
                    if (resize)
                    {
                        resize = false;
                        System.Windows.Forms.Application.DoEvents();
                        continue;
                    }
                    else
                    {
                        Cursor.Current = Cursors.Default;
                        HSIMsg.Show(HSIStrings.GetResourceString(ChartStr.MinitabCreateError, ex.Message));
                        return false;
                    }
                }
            }
        }

        /// <summary>
        /// Header text at position i, or '-' when i is past the end of the header row or the header
        /// is blank.
        /// </summary>
        private static string multDataColumnName(int i, string[] hdrs)
        {
            string h = string.Empty;
            if (i >= 0 && i < hdrs.Length)
            {
                h = hdrs[i];
            }
            if (h.Trim().Length == 0)
            {
                h = "-";
            }
            return h;
        }

        /// <summary>
        /// Hides UDLn columns whose trace n is not shown; 'UDL' alone, 'UDL' with a non-numeric
        /// tail and every other name pass. For example 'UDL3' returns TraceIsShown(3).
        /// </summary>
        private static bool okToDisplay(string c)
        {
            int i;
            if (c.StartsWith("UDL") && c.Length > 3 && int.TryParse(c.Substring(3), out i))
            {
                return Main.Config().TraceIsShown(i);
            }
            return true;
        }

        /// <summary>
        /// Opens fileName in a new JMP application through a tab-delimited, CRLF text import whose
        /// first line holds headers, names the document with caption and shows it. Column types
        /// come from stringColumnList, so its list must have one entry per file column in file
        /// order; columns flagged true are imported as strings and the rest are left untyped by
        /// this code. If JMP cannot be created the error is shown and nothing else happens.
        /// </summary>
        public static void SendToJmp(string fileName, ChartFamily chtFamily, ChartOptions chtOptions, ChartType chtType, string caption)
        {
            ChartType orgType = chtType;
            if (chtType == ChartType.none)
            {
                chtType = DataTableType(chtFamily);
            }

            Cursor.Current = Cursors.WaitCursor;
            try
            {
                jmp = new JMP.Application();
            }
            catch (Exception ex)
            {
                Cursor.Current = Cursors.Default;
                HSIMsg.Show(HSIStrings.GetResourceString(ChartStr.JmpCreateError, ex.Message));
                return;
            }
            Cursor.Current = Cursors.Default;

            List<bool> stringCol = stringColumnList(chtFamily, chtOptions, chtType);
            int colCount = stringCol.Count;
            // colCount is the length of the flag list, so chart types that produce no flags pass
            // 0.
            JMP.TextImport importOBJ = jmp.CreateTextImportObject(fileName, colCount);
            importOBJ.SetEndOfFieldOptions(JMP.jmpTIEndOfFieldConstants.jmpTIEndOfFieldTab);
            importOBJ.SetEndOfLineOptions(JMP.jmpTIEndOfLineConstants.jmpTIEndOfLineCRLF);
            for (int i = 0; i < stringCol.Count; i++)
            {
                if (stringCol[i])
                {
                    // JMP column numbers start at 1, so flag i maps to column i + 1.
                    importOBJ.SetColumnType(i + 1, JMP.colDataTypeConstants.colJmpString);
                }
            }
            importOBJ.FirstLineIsData(false);
            JMP.Document doc = importOBJ.OpenFile();
            doc.Name = caption;
            doc.FullName = caption;
            jmp.Visible = true;
            doc.Activate();
        }

        /// <summary>
        /// Returns one flag per column of the export file for this chart type, true for text
        /// columns. Single-series data types follow the saved or default data-table report,
        /// multi-series types mirror the layout fillSheetFromFile reads, Pareto types follow the
        /// statistics list, and DMS detail types follow their detail report; any other type yields
        /// an empty list.
        /// </summary>
        private static List<bool> stringColumnList(ChartFamily chtFamily, ChartOptions chtOptions, ChartType chtType)
        {
            List<bool> strCol = new List<bool>();
            switch (chtType)
            {
                case ChartType.Xbar:
                case ChartType.XbarRange:
                case ChartType.Ichart:
                case ChartType.IndividualsDataLimits:
                case ChartType.Imr:
                case ChartType.Histogram:
                case ChartType.Sixpack:
                case ChartType.XbarData:
                case ChartType.XbarRangeData:
                case ChartType.IChartData:
                case ChartType.ImrData:
                case ChartType.SixpackData:
                case ChartType.UnStdXbar:
                case ChartType.UnStdIchart:
                case ChartType.DiscreteDataPoint:
                case ChartType.DiscreteIChartData:
                case ChartType.DiscreteIndividualsDataLimits:
                case ChartType.DiscreteImrData:
                case ChartType.DiscreteSixpackData:
                case ChartType.DiscreteUnStdIchart:
                case ChartType.DiscreteUnStdSixpackData:
                case ChartType.DiscreteUnStdXbarData:
                case ChartType.DiscreteXbarData:
                case ChartType.DiscreteXbarRangeData:
                case ChartType.NP:
                case ChartType.P:
                case ChartType.DMS_CalDay:
                case ChartType.DMS_Shift:
                case ChartType.DMS_WorkDay:
                case ChartType.NPData:
                case ChartType.PData:
                case ChartType.NPAddOns:
                case ChartType.PAddOns:
                case ChartType.XmR_Xbar:
                case ChartType.XmR_Xbar_R:
                case ChartType.DiscreteMultipleLimits:
                case ChartType.UnStdSixpack:
                    ReportType rptType = ReportType.DataTableSPC;
                    HSIReportType hsiRpt = HSIReportType.SPCDataColumns;
                    DataColumnType dcType = DataColumnType.SPCData;
                    if (!chtFamily.SPC)
                    {
                        rptType = ReportType.DataTableDMS;
                        hsiRpt = HSIReportType.DMSDataColumns;
                        dcType = DataColumnType.DMSData;
                    }
                    string cols = chtOptions.GetReportName(rptType);
                    HSIReport report = Main.Report;
                    string text = report.GetText(cols, hsiRpt, true);
                    string[] columns;
                    if (text.Length == 0)
                    {
                        columns = report.DefaultColumns(dcType, Main.Config()).ToArray();
                    }
                    else
                    {
                        columns = HSIStrings.SplitPipes(text);
                    }

                    foreach (string item in columns)
                    {
                        // Names that are not VDataColumn members stay none and are marked as text;
                        // the listed value, size, limit and date/time columns are marked non-text.
                        if (chtFamily.SPC)
                        {
                            VDataColumn dc = VDataColumn.none;
                            if (Enum.IsDefined(typeof(VDataColumn), item))
                            {
                                dc = (VDataColumn)Enum.Parse(typeof(VDataColumn), item);
                            }
                            switch (dc)
                            {
                                case VDataColumn.INDIVIDUAL:
                                case VDataColumn.SUBSIZE:
                                case VDataColumn.DATA1:
                                case VDataColumn.UDL:
                                case VDataColumn.LRANGE:
                                case VDataColumn.LSLINPUT:
                                case VDataColumn.URANGE:
                                case VDataColumn.USLINPUT:
                                case VDataColumn.NEWDATE:
                                case VDataColumn.POINTDATE:
                                case VDataColumn.FROMDATE:
                                case VDataColumn.TODATE:
                                case VDataColumn.PROCDATE:
                                case VDataColumn.NEWTIME:
                                case VDataColumn.NEWDASHTM:
                                    strCol.Add(false);
                                    break;
                                default:
                                    strCol.Add(true);
                                    break;
                            }
                        }
                        else
                        {
                            DDataColumn dc = DDataColumn.none;
                            if (Enum.IsDefined(typeof(DDataColumn), item))
                            {
                                dc = (DDataColumn)Enum.Parse(typeof(DDataColumn), item);
                            }
                            switch (dc)
                            {
                                // DEFECT1 adds two flags, false then true, so each DEFECT1 makes
                                // the list one longer than the report's column count.
                                case DDataColumn.DEFECT1:
                                    strCol.Add(false);
                                    strCol.Add(true);
                                    break;
                                case DDataColumn.FROMDATE:
                                case DDataColumn.TOTALDEFECT:
                                case DDataColumn.TODATE:
                                case DDataColumn.QUANTITY:
                                case DDataColumn.PERCENT:
                                case DDataColumn.SORT:
                                case DDataColumn.URANGE:
                                case DDataColumn.CUMFREQUENCY:
                                case DDataColumn.RUNDATE:
                                case DDataColumn.FREQUENCY:
                                case DDataColumn.CUMPERCENT:
                                case DDataColumn.HIDECOLUMN:
                                    strCol.Add(false);
                                    break;
                                default:
                                    strCol.Add(true);
                                    break;
                            }
                        }
                    }
                    break;
                case ChartType.LeftRightMulti:
                case ChartType.MultipleIndividuals:
                case ChartType.MultipleLimits:
                case ChartType.MultipleXbar:
                    string dt = VDataColumn.DATE.ToString();
                    // The layout matches fillSheetFromFile: false for UDL, true for DATE when bit
                    // 1 is set, true for each shown trace whose bit is set, true for DATE when
                    // nothing else was added, then false for each value column.
                    strCol.Add(false);
                    long matchOpts = chtOptions.MultDataTableMatch;
                    if (HSIMath.BitIsSet(matchOpts, 1L))
                    {
                        strCol.Add(true);
                    }
                    for (int i = 1; i <= Main.Config().MaxTrace(false); i++)
                    {
                        if (HSIMath.BitIsSet(matchOpts, Convert.ToInt64(Math.Pow(2, i))) && Main.Config().TraceIsShown(i))
                        {
                            strCol.Add(true);
                        }
                    }
                    if (strCol.Count == 1)
                    {
                        strCol.Add(true);
                    }

                    string range = Resources.Range;
                    int numOptions = 0;
                    int colOpt = chtOptions.MultDataTableColumns;
                    if (HSIMath.BitIsSet(colOpt, 1))
                    {
                        numOptions++;
                    }
                    if (HSIMath.BitIsSet(colOpt, 2))
                    {
                        numOptions++;
                    }
                    if (HSIMath.BitIsSet(colOpt, 4))
                    {
                        numOptions++;
                    }
                    // Value columns number retrievals times chosen kinds, e.g. two retrievals and
                    // column bits 3 give four false flags.
                    for (int i = 0; i < chtFamily.RetrievalCount() * numOptions; i++)
                    {
                        strCol.Add(false);
                    }
                    break;
                case ChartType.Pareto:
                case ChartType.DMSPareto:
                    rptType = ReportType.StatisticsListSPC;
                    if (!chtFamily.SPC)
                    {
                        rptType = ReportType.StatisticsListDMS;
                    }
                    cols = chtOptions.GetReportName(rptType);
                    if (cols.Length > 0)
                    {
                        bool statData = false;
                        List<int> statCols = null;
                        StatsList statList = new StatsList(Main.Config(), Main.ADO(), chtFamily.SPC);
                        // Statistics fills statData and returns statistic ids; flags are added
                        // only when statData is set and ids exist, each true when that statistic
                        // is not numeric.
                        statCols = statList.Statistics(cols, ref statData);
                        if (statData && statCols.Count > 0)
                        {
                            foreach (int i in statCols)
                            {
                                bool t = !Main.StatsLabels().NumericStat(i, chtFamily.SPC, false);
                                strCol.Add(t);
                            }
                        }
                    }
                    break;
                case ChartType.DmsControlDetail:
                    rptType = ReportType.ControlDetail;
                    hsiRpt = HSIReportType.ControlDetailCol;
                    dcType = DataColumnType.ControlDetail;
                    addColumns(rptType, hsiRpt, dcType, chtOptions, ref strCol);
                    break;
                case ChartType.DmsParetoDetail:
                case ChartType.DmsMultParetoDetail:
                    rptType = ReportType.ParetoDetail;
                    hsiRpt = HSIReportType.ParetoDetailCol;
                    dcType = DataColumnType.ParetoDetail;
                    addColumns(rptType, hsiRpt, dcType, chtOptions, ref strCol);
                    break;
                case ChartType.DmsDPUDetail:
                case ChartType.DmsMultDPUDetail:
                    rptType = ReportType.DPUDetail;
                    hsiRpt = HSIReportType.DPUDetailCol;
                    dcType = DataColumnType.DPUDetail;
                    addColumns(rptType, hsiRpt, dcType, chtOptions, ref strCol);
                    break;
            }
            return strCol;
        }

        /// <summary>
        /// Appends flags for a detail report's columns: DATE and PARTNO are text, every other
        /// DDetailColumn is not. A name that is not a DDetailColumn keeps the PARTNO default and is
        /// therefore marked as text.
        /// </summary>
        private static void addColumns(ReportType rptType, HSIReportType hsiRpt, DataColumnType dcType, ChartOptions chtOptions, ref List<bool> strCol)
        {
            string cols = chtOptions.GetReportName(rptType);
            HSIReport report = Main.Report;
            string text = report.GetText(cols, hsiRpt, true);
            string[] columns;
            if (text.Length == 0)
            {
                columns = report.DefaultColumns(dcType, Main.Config()).ToArray();
            }
            else
            {
                columns = HSIStrings.SplitPipes(text);
            }

            foreach (string item in columns)
            {
                DDetailColumn dc = DDetailColumn.PARTNO;
                if (Enum.IsDefined(typeof(DDetailColumn), item))
                {
                    dc = (DDetailColumn)Enum.Parse(typeof(DDetailColumn), item);
                }
                switch (dc)
                {
                    case DDetailColumn.DATE:
                    case DDetailColumn.PARTNO:
                        strCol.Add(true);
                        break;
                    default:
                        strCol.Add(false);
                        break;
                }
            }
        }

        /// <summary>
        /// Chooses the chart type whose data table represents the family. SPC families first use
        /// the first chart's membership in the single or multiple chart lists, then the retrieval
        /// count, with a MultipleOverlay first chart giving MultipleData. Non-SPC families give
        /// DiscreteMultipleLimits only when the first chart is in the DMS single-mult list,
        /// otherwise DiscreteIndividualsDataLimits.
        /// </summary>
        public static ChartType DataTableType(ChartFamily chtFamily)
        {
            if (chtFamily.SPC)
            {
                if (chtFamily.Charts.Count > 0)
                {
                    if (Charts.SPCSingleCharts(false).Contains(chtFamily.Charts[0]))
                    {
                        return ChartType.IndividualsDataLimits;
                    }
                    else if (Charts.SPCMultCharts(false).Contains(chtFamily.Charts[0]))
                    {
                        return ChartType.MultipleLimits;
                    }
                }

                // This is also reached when Charts is empty. Then a family with several
                // retrievals uses MultipleLimits.
                if (chtFamily.RetrievalCount() > 1)
                {
                    if (chtFamily.Charts.Count > 0 && chtFamily.Charts[0] == ChartType.MultipleOverlay)
                    {
                        return ChartType.MultipleData;
                    }
                    else
                    {
                        return ChartType.MultipleLimits;
                    }
                }
                else
                {
                    // One retrieval, or none, uses IndividualsDataLimits.
                    return ChartType.IndividualsDataLimits;
                }
            }
            else
            {
                if (chtFamily.Charts.Count > 0)
                {
                    // Both DMS chart lists depend on the paretoviewavailable setting.
                    if (Charts.DMSSingleCharts(Main.Config().GetInt(CfgItem.paretoviewavailable), false).Contains(chtFamily.Charts[0]))
                    {
                        return ChartType.DiscreteIndividualsDataLimits;
                    }
                    else if (Charts.DMSSingleMultCharts(Main.Config().GetInt(CfgItem.paretoviewavailable), false).Contains(chtFamily.Charts[0]))
                    {
                        return ChartType.DiscreteMultipleLimits;
                    }
                }

                return ChartType.DiscreteIndividualsDataLimits;
            }
        }

        /// <summary>
        /// Sends the message through SMTP using the system-wide server, port and SSL setting.
        /// Credentials are set only when both the user's SMTP name and password are non-empty,
        /// otherwise the client's defaults apply. Every failure is shown as a message and none is
        /// rethrown; a blank server stops before any client is created.
        /// </summary>
        public static void SendToEmail(MailMessage message)
        {
            try
            {
                string system = Main.SystemWide().GetStr(SysItem.emailserver.ToString());
                if (string.IsNullOrEmpty(system))
                {
                    HSIMsg.Show(ChartStr.EmailNoServer);
                    return;
                }

                // The port is read with the literal key emailport rather than a SysItem member.
                int port = Main.SystemWide().GetInt("emailport");
                SmtpClient client = new SmtpClient(system, port);

                // if we've got authentication setup, we have to use it, otherwise the send may fail
                string userName = Main.User().UserValue(UserItem.SMTPName);
                string password = Main.User().UserValue(UserItem.SMTPPw);
                if (!string.IsNullOrEmpty(userName) && !string.IsNullOrEmpty(password))
                {
                    client.UseDefaultCredentials = false;
                    client.Credentials = new System.Net.NetworkCredential(userName, password);
                }
                client.EnableSsl = Main.SystemWide().GetBool(SysItem.enablessl);
                client.Send(message);
            }
            catch (ArgumentException)
            {
                HSIMsg.Show(ChartStr.EmailUndefinedSender);
            }
            catch (FormatException)
            {
                HSIMsg.Show(ChartStr.EmailInvalidSender);
            }
            catch (InvalidOperationException)
            {
                HSIMsg.Show(ChartStr.EmailUndefinedServer);
            }
            catch (SmtpFailedRecipientException)
            {
                HSIMsg.Show(ChartStr.EmailNoMailbox);
            }
            catch (SmtpException ex)
            {
                // GetBaseException returns the innermost exception, whose message is inserted into
                // the could-not-send text.
                Exception bx = ex.GetBaseException();
                HSIMsg.Show(HSIStrings.GetResourceString(ChartStr.EmailCouldNotSend, bx.Message));
            }
            catch (Exception ex)
            {
                HSIMsg.Show(ex.Message);
            }
        }

        /// <summary>
        /// Shows the Minitab options dialog. OK returns true with useApi from the dialog and, only
        /// when useApi is set, the dialog's commands; cancel returns false with an empty command
        /// list and useApi false.
        /// </summary>
        public static bool MinitabOptions(ChartFamily chtFamily, ChartOptions chtOptions, ChartType chtType, out List<string> commands, out bool useApi)
        {
            useApi = false;
            commands = new List<string>();
            MtbOptionsDlg dlg = new MtbOptionsDlg(chtFamily, chtOptions, chtType);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                useApi = dlg.UseApi;
                if (useApi)
                {
                    commands = dlg.Commands;
                }
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Lets the user choose which columns to send for the chart type. Returns false only when a
        /// dialog is cancelled; chart types with no column choice return true without asking.
        /// </summary>
        public static bool SelectDataColumns(ChartFamily chtFamily, ChartOptions chtOptions, ChartType chartType)
        {
            switch (chartType)
            {
                // Multi-limit charts pick value kinds from a pipe-separated list, and the chosen
                // items' positions become bits, so choosing the first and third items stores 1 + 4
                // = 5 in MultDataTableColumns, the bits that fillSheetFromFile and
                // stringColumnList read.
                case ChartType.MultipleLimits:
                    List<string> listItems = new List<string>();
                    string[] itms = CfgStr.mdtcolumnitems.Split('|');
                    foreach (string itm in itms)
                    {
                        listItems.Add(itm);
                    }
                    if (listItems.Count > 0)
                    {
                        ListDlg dlg = new ListDlg(listItems, ChartStr.SelectColumnsToSend, null, listItems[0], true);
                        if (dlg.ShowDialog() == DialogResult.OK && dlg.Selected() != default(ListBox.SelectedObjectCollection))
                        {
                            int selecteds = 0;
                            int i;
                            // IndexOf finds the first item with matching text, so duplicate texts
                            // map to the same bit.
                            foreach (Object item in (ListBox.SelectedObjectCollection)dlg.Selected())
                            {
                                i = listItems.IndexOf(item.ToString());
                                if (i > -1)
                                {
                                    selecteds += Convert.ToInt32(Math.Pow(2, i));
                                }
                            }
                            // An OK with nothing selected keeps the previous setting and still
                            // returns true.
                            if (selecteds > 0)
                            {
                                chtOptions.MultDataTableColumns = selecteds;
                            }
                        }
                        else
                        {
                            return false;
                        }
                    }
                    return true;
                case ChartType.IndividualsDataLimits:
                case ChartType.MultipleDataLimits:
                case ChartType.DiscreteIndividualsDataLimits:
                case ChartType.DiscreteMultipleLimits:
                    return changeDataColumns(chtOptions, chtFamily.SPC);
                case ChartType.DmsControlDetail:
                case ChartType.DmsParetoDetail:
                case ChartType.DmsDPUDetail:
                case ChartType.DmsMultParetoDetail:
                case ChartType.DmsMultDPUDetail:
                    return changeDetailColumns(chtOptions, chtFamily.SPC, chartType);
                case ChartType.Pareto:
                case ChartType.DMSPareto:
                    return changeStatColumns(chtOptions, chtFamily.SPC);
                default:
                    return true;
            }
        }

        /// <summary>
        /// Opens the data-column dialog for the SPC or DMS data-table report and, on OK with a
        /// selection, stores the chosen report name in the options under that report type.
        /// </summary>
        private static bool changeDataColumns(ChartOptions chtOpt, bool spc)
        {
            string select = ChartStr.SelectColumnsToSend;
            string list;
            DataColumnType type;
            ReportType rptType;
            if (spc)
            {
                type = DataColumnType.SPCData;
                rptType = ReportType.DataTableSPC;
                list = CfgStr.ResourceManager.GetString(CfgItem.DetailTblStd.ToString());
            }
            else
            {
                type = DataColumnType.DMSData;
                rptType = ReportType.DataTableDMS;
                list = CfgStr.ResourceManager.GetString(CfgItem.DetailTblDPU.ToString());
            }

            string rptName = chtOpt.GetReportName(rptType);
            DataColumnDlg dlg = new DataColumnDlg(Main.ADO(), Main.Config(), Main.HIL(), type, select, list, rptName);
            if (dlg.ShowDialog() == DialogResult.OK && dlg.Selected() != default(string))
            {
                chtOpt.SetReportName(rptType, dlg.Selected().ToString());
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Maps a detail chart type to its config item and report type, then lets the user pick a
        /// detail report that is stored back into the options. The config item's name is parsed
        /// back into a CfgItem for the dialog.
        /// </summary>
        private static bool changeDetailColumns(ChartOptions chtOpt, bool spc, ChartType chtType)
        {
            string cfgIndex = string.Empty;
            ReportType rptType = ReportType.ControlDetail;
            switch (chtType)
            {
                case ChartType.DmsControlDetail:
                    cfgIndex = CfgItem.reportcontroldetail.ToString();
                    rptType = ReportType.ControlDetail;
                    break;
                case ChartType.DmsParetoDetail:
                case ChartType.DmsMultParetoDetail:
                    cfgIndex = CfgItem.reportparetodetail.ToString();
                    rptType = ReportType.ParetoDetail;
                    break;
                case ChartType.DmsDPUDetail:
                case ChartType.DmsMultDPUDetail:
                    cfgIndex = CfgItem.reportdpudetail.ToString();
                    rptType = ReportType.DPUDetail;
                    break;
                case ChartType.PerfMonDefectList:
                case ChartType.ServiceabilityList:
                    cfgIndex = CfgItem.PerformanceTblStd.ToString();
                    rptType = ReportType.PerformanceList;
                    break;
            }

            string list = CfgStr.ResourceManager.GetString(cfgIndex);
            string select = ChartStr.SelectDisplayColumns;
            string rptName = chtOpt.GetReportName(rptType);
            CfgItem ix = (CfgItem)Enum.Parse(typeof(CfgItem), cfgIndex);
            DetailColumnDlg dlg = new DetailColumnDlg(Main.ADO(), Main.Config(), Main.HIL(), ix, select, list, rptName);
            if (dlg.ShowDialog() == DialogResult.OK && dlg.Selected() != default(string))
            {
                chtOpt.SetReportName(rptType, dlg.Selected().ToString());
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Same pattern for statistics lists, using the Pareto list for SPC and the DPU Pareto list
        /// otherwise.
        /// </summary>
        private static bool changeStatColumns(ChartOptions chtOpt, bool spc)
        {
            string cfgIndex;
            ReportType rptType = ReportType.StatisticsListSPC;
            StatListType t = StatListType.pareto;
            if (spc)
            {
                cfgIndex = CfgItem.DCSStatListStd.ToString();
            }
            else
            {
                rptType = ReportType.StatisticsListDMS;
                cfgIndex = CfgItem.DCSStatListDPU.ToString();
                t = StatListType.paretoDPU;
            }

            string rptName = chtOpt.GetReportName(rptType);
            string list = CfgStr.ResourceManager.GetString(cfgIndex);
            string select = ChartStr.SelectStatList;
            StatReportDlg dlg = new StatReportDlg(Main.ADO(), Main.Config(), Main.HIL(), t, select, list, rptName, true, false);
            bool isDirty = (dlg.Selected() == default(string) || rptName != dlg.Selected().ToString());
            if (dlg.ShowDialog() == DialogResult.OK && dlg.Selected() != default(string))
            {
                chtOpt.SetReportName(rptType, dlg.Selected().ToString());
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Built-in command sets, each entry a menu label and a Minitab command separated by a tab.
        /// DMS labels include the configured defect label in lower case.
        /// </summary>
        public static List<string> MinitabDefaultCommands(bool spc)
        {
            List<string> Cmds = new List<string>();
            if (spc)
            {
                Cmds.Add("Histogram\tHistogram %C1.");
                Cmds.Add("X/R chart\tXRchart %C1 %E.");
                Cmds.Add("I/MR chart\tIMRchart %C1.");
                Cmds.Add("Sixpack\tSixpack %C1 %E; Lspec %LS; Uspec %US.");
                Cmds.Add("Between/Within chart\tBWChart %C1 %E.");
                Cmds.Add("Bar chart\tChart %C1.");
                Cmds.Add("ANOVA\tOneway %C1 %C2.");
                Cmds.Add("Two Sample T-Test\tTwoSample %C1 %C2.");
            }
            else
            {
                string type = Main.Config().GetCfgStr(CfgItem.dfctlabel).ToLower();
                Cmds.Add("C chart - " + type + "\tCChart %C1.");
                Cmds.Add("U - " + type + " and sample size\tUChart %C1 %C2.");
                Cmds.Add("P - " + type + " and sample size\tPChart %C1 %C2.");
                Cmds.Add("P - constant sample size\tPChart %C1 %E.");
                Cmds.Add("Pie - description and count]\tPieChart %C1; Frequency %C2.");
            }
            return Cmds;
        }

        // if is not default commands set, add to storage
        public static void MinitabSetCommands(List<string> cmds, bool spc)
        {
            // Replaces all stored commands of the SPC or DMS type. The list is stored only when it
            // differs from the defaults in length or in any entry, so saving the defaults leaves
            // storage empty and MinitabGetCommands then returns nothing.
            CfgType t = CfgType.MtbCmdsSPC;
            if (!spc)
            {
                t = CfgType.MtbCmdsDMS;
            }
            Main.ConfigStorage.DeleteType(t);
            List<string> defaults = MinitabDefaultCommands(spc);
            bool isDefaults = (cmds.Count == defaults.Count);
            if (isDefaults)
            {
                for (int i = 0; i < cmds.Count; i++)
                {
                    if (cmds[i] != defaults[i])
                    {
                        isDefaults = false;
                        break;
                    }
                }
            }

            if (!isDefaults)
            {
                for (int i = 0; i < cmds.Count; i++)
                {
                    string s = cmds[i];
                    // The key is the text before the first tab when that tab sits at index 2 or
                    // later and is not the last character, and the value is the text after it.
                    // 'Hist', a tab, then 'Histogram %C1.' stores key Hist; 'A', a tab, then 'X'
                    // stores an empty key with value X; a string with no tab or only a trailing
                    // tab is stored whole with an empty key.
                    int j = s.IndexOf('\t');
                    string key = string.Empty;
                    string value = s;
                    if (j > -1 && j < s.Length - 1)
                    {
                        if (j > 1)
                        {
                            key = s.Substring(0, j);
                        }
                        value = s.Substring(j + 1);
                    }
                    // The list position i is passed as Upsert's first argument.
                    Main.ConfigStorage.Upsert(i, t, key, value);
                }
            }
        }

        // returns key/value pairs separated by tab
        public static List<string> MinitabGetCommands(bool spc)
        {
            // Reads the stored entries of the type in HSIID order and rebuilds key, tab, value
            // strings; entries with an empty value are dropped, and an empty key yields a string
            // that starts with the tab.
            List<string> retrs = new List<string>();
            CfgType t = CfgType.MtbCmdsSPC;
            if (!spc)
            {
                t = CfgType.MtbCmdsDMS;
            }
            var entries = Main.ConfigStorage.All(null, t, null).OrderBy(x => x.HSIID);
            foreach (var entry in entries)
            {
                string key = entry.HSIKey;
                string val = entry.HSIValue;

                if (val.Length > 0)
                {                    
                    retrs.Add(key + "\t" + val);
                }
            }
            return retrs;
        }

        /// <summary>
        /// Generates families for the retrieval choices and attaches NN listeners to the SPC ones.
        /// </summary>
        public static List<ChartFamily> GenerateChartFamilies(RetrChoices choices)
        {
            return ChartReport.SetupNNListener(new JalleRio.Retrieval.ChartFamilyGen(Main.GenerateHSIMain(null)).GenerateChartFamilies(choices)); 
        }

        /// <summary>
        /// Rebuilds the family's query list from its current retrieval choices combined with
        /// newRetr's standard settings and the chart's scope.
        /// </summary>
        public static void UpdateQueries(RetrChoices newRetr, ChartFamily chtFamily, ChartType chtType, ISynchronizeInvoke syncObj, string tempkey, bool keysModified)
        {
            var qyList = chtFamily.Queries;

            // keep the last key when refreshing a length chart in manual mode
            ChartListType chartScope = Charts.ChartScope(chtType);
            // For manual or date-plus-priority retrievals of a length-scope chart, when the keys
            // were not edited and a temporary key is given, the key list is narrowed to that one
            // key before the queries are built.
            if ((newRetr.StandardSettings.Mode == RetrievalMode.manual || newRetr.StandardSettings.Mode == RetrievalMode.datePlusPriority) && chartScope == ChartListType.length && !string.IsNullOrEmpty(tempkey) && !keysModified)
            {
                newRetr.StandardSettings.Keys = new List<string>(new string[] { tempkey });
            }

            chtFamily.Queries = new JalleRio.Retrieval.ChartFamilyGen(Main.GenerateHSIMain(null)).GenerateQueryList(chtFamily.GetRetrChoices(null), newRetr.StandardSettings, chartScope);
        }

        /// <summary>
        /// Offers the DPU improvement values from the DPU table for the user to choose. Rows with a
        /// positive DPUVAL and a non-blank DPUDATE are read, those whose process appears in the
        /// chart data are marked with the Retrieved text in the first column, and dates are
        /// reformatted to short date strings before the dialog. With no such rows a message naming
        /// the process label is shown and false is returned.
        /// </summary>
        public static bool SelectDPUValues(ChartFamily cf, ChartOptions co, ChartType chartType)
        {
            string retrStr = (HSIStrings.GetResourceString(Resources.Data, "")).Trim();
            // On Microsoft databases the blank-date test compares RTrim(DPUDATE) with a single
            // space, elsewhere with an empty string.
            string whereDateNull = (Main.ADO().DBType() == DatabaseProviders.Microsoft) ? " " : "";
            DataTable improvement = Main.ADO().GetDataTable(@"select '' As " + retrStr + @", PROCESS, DPUDATE, DPUVAL from " + Main.Config().GetTable(TableName.DPU) + " where DPUVAL > 0 and not DPUDATE is null and RTrim(DPUDATE) <> '" + whereDateNull + "' order by PROCESS");

            if (improvement.Rows.Count > 0)
            {
                // The chart's data is used only to test which processes were retrieved.
                DataTable dt = cf.Data(0, chartType);
                foreach (DataRow dr in improvement.Rows)
                {
                    string p = Main.ADO().FixQuotes(dr[@"PROCESS"].ToString());
                    // Chart data without a PROCESS column marks no rows.
                    if (dt.Columns.Contains("PROCESS") && Convert.ToInt32(dt.Compute("Count(PROCESS)", "PROCESS = '" + p + "'")) > 0)
                    {
                        dr[retrStr] = Resources.Retrieved;
                    }
                    dr[@"DPUDATE"] = HSIStrings.StrToDate(dr[@"DPUDATE"].ToString()).ToShortDateString();
                }
                return selectDPUValues(cf, improvement, co, chartType);
            }
            else
            {
                HSIMsg.Show(HSIStrings.GetResourceString(ChartStr.NoDpuValues, Main.Config().GetStr(CfgItem.proclabel)));
                return false;
            }
        }

        /// <summary>
        /// Shows a copy of the improvement rows under user-facing column titles and applies the
        /// chosen one. The copy keeps row order, so the selected index reads the date and value
        /// from the original table. Returns false on cancel or when nothing is selected.
        /// </summary>
        private static bool selectDPUValues(ChartFamily cf, DataTable dt, ChartOptions co, ChartType chartType)
        {
            DataTable use = dt.Copy();
            foreach (DataColumn column in use.Columns)
            {
                if (column.ColumnName == @"PROCESS") { column.ColumnName = Main.Config().GetStr(CfgItem.proclabel); }
                if (column.ColumnName == @"DPUDATE")
                {
                    column.ColumnName = cf.StatLabel(DStatItem.DPU_ImprovementDate);
                }
                if (column.ColumnName == @"DPUVAL") { column.ColumnName = cf.StatLabel(DStatItem.DPU_ImprovementValue); }
            }

            MultColDlg dlg = new MultColDlg(use, ChartStr.SelectDpuStartValues, ChartStr.AllDefinedImprovementValues, Resources.OK);
            DialogResult answer = dlg.ShowDialog();
            if (answer == DialogResult.OK)
            {
                int i = dlg.SelectedItem();
                if (i != -1)
                {
                    // DPUDATE already holds the short date string written by the caller, which
                    // Convert.ToDateTime parses back.
                    DateTime t = Convert.ToDateTime(dt.Rows[i]["DPUDATE"].ToString());
                    double v = Convert.ToDouble(dt.Rows[i]["DPUVAL"]);

                    // When the improvement line is off, the user is asked whether to show it; Yes
                    // turns on TenX and sets the ShowImprovementLine override.
                    if (!co.TenX)
                    {
                        if (HSIMsg.Show(ChartStr.ShowImprovementLine, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == System.Windows.Forms.DialogResult.Yes)
                        {
                            co.TenX = true;
                            Dictionary<string, object> ov = co.ChartOverrides();
                            ov[CfgItem.ShowImprovementLine.ToString()] = true;
                            co.SetChartOverrides(ov, false, "");
                        }
                    }

                    updateDpuValues(cf, co, t, v, chartType);
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// For non-SPC families that lack either DPU override, fills both from the DPU table when
        /// one choice is clear and asks otherwise. A single row, or rows that all share one value
        /// and date, is used directly; chart data from one process with exactly one improvement row
        /// uses that row; otherwise the rows for processes in the chart data decide.
        /// </summary>
        public static void CheckDpuValues(ChartFamily cf)
        {
            if (!cf.SPC)
            {
                ChartOptions co = new ChartOptions(Main.Config(), Main.ADO(), Main.User(), false);
                // The first chart picks the data set; a family with no charts uses
                // DiscreteIndividualsDataLimits.
                ChartType type = (cf.Charts.Count > 0) ? cf.Charts[0] : ChartType.DiscreteIndividualsDataLimits;
                RetrChoices retr = cf.GetRetrChoices(co);
                // Runs only when DPUDATE or DPUVAL is missing from the standard overrides, so a
                // family that has both keeps them.
                if (!retr.StandardOverrides.ContainsKey(DStdItem.DPUDATE.ToString()) || !retr.StandardOverrides.ContainsKey(DStdItem.DPUVAL.ToString()))
                {
                    DataTable dt = cf.Data(0, type);
                    string retrStr = (HSIStrings.GetResourceString(Resources.Retrieved, "")).Trim();
                    string whereDateNull = (Main.ADO().DBType() == DatabaseProviders.Microsoft) ? " " : "";
                    DataTable improvement = Main.ADO().GetDataTable(@"select '' As " + retrStr + @", PROCESS, DPUDATE, DPUVAL from " + Main.Config().GetTable(TableName.DPU) + " where DPUVAL > 0 and not DPUDATE is null and RTrim(DPUDATE) <> '" + whereDateNull + "' order by PROCESS");

                    if (improvement.Rows.Count > 0)
                    {
                        // a single improvement value can be used without asking
                        if (improvement.Rows.Count == 1 || (object.Equals(improvement.Compute("Max(DPUVAL)", string.Empty), improvement.Compute("Min(DPUVAL)", string.Empty)) && object.Equals(improvement.Compute("Max(DPUDATE)", string.Empty), improvement.Compute("Min(DPUDATE)", string.Empty))))
                        {
                            // DPUDATE is still the stored text here and is converted with
                            // StrToDate.
                            DateTime t = HSIStrings.StrToDate(improvement.Rows[0][@"DPUDATE"].ToString());
                            double v = Convert.ToDouble(improvement.Rows[0][@"DPUVAL"]);
                            updateDpuValues(cf, co, t, v, type);
                        }
                        else if (dt.Rows.Count > 0 && dt.Columns.Contains("PROCESS") && object.Equals(dt.Compute("Max(PROCESS)", string.Empty), dt.Compute("Min(PROCESS)", string.Empty)) && Convert.ToInt32(improvement.Compute("Count(PROCESS)", "PROCESS = '" + Main.ADO().FixQuotes(dt.Rows[0]["PROCESS"].ToString()) + "'")) == 1)
                        {
                            DataRow[] imRows = improvement.Select("PROCESS = '" + Main.ADO().FixQuotes(dt.Rows[0]["PROCESS"].ToString()) + "'");
                            int rowToUse = improvement.Rows.IndexOf(imRows[0]);
                            DateTime t = HSIStrings.StrToDate(improvement.Rows[rowToUse][@"DPUDATE"].ToString());
                            double v = Convert.ToDouble(improvement.Rows[rowToUse][@"DPUVAL"]);
                            updateDpuValues(cf, co, t, v, type);
                        }
                        else
                        {
                            // maxVal and maxDate are lowered to the smallest matching value and
                            // date while minVal and minDate are raised to the largest, so each
                            // pair is equal only when every matching row agrees. With no matching
                            // rows they stay at the type limits, differ, and the dialog is shown.
                            DateTime minDate = DateTime.MinValue;
                            DateTime maxDate = DateTime.MaxValue;
                            double minVal = double.MinValue;
                            double maxVal = double.MaxValue;
                            foreach (DataRow dr in improvement.Rows)
                            {
                                string p = Main.ADO().FixQuotes(dr[@"PROCESS"].ToString());
                                if (dt.Columns.Contains("PROCESS") && Convert.ToInt32(dt.Compute("Count(PROCESS)", "PROCESS = '" + p + "'")) > 0)
                                {
                                    // Matching rows are marked '*' in the first column for the
                                    // dialog.
                                    dr[retrStr] = @"*";
                                    double dprVal = (double)dr[@"DPUVAL"];
                                    DateTime dprDt = HSIStrings.StrToDate(dr[@"DPUDATE"].ToString());
                                    if (dprVal < maxVal)
                                    {
                                        maxVal = dprVal;
                                    }
                                    if (dprVal > minVal)
                                    {
                                        minVal = dprVal;
                                    }
                                    if (dprDt < maxDate)
                                    {
                                        maxDate = dprDt;
                                    }
                                    if (dprDt > minDate)
                                    {
                                        minDate = dprDt;
                                    }
                                }
                                dr[@"DPUDATE"] = HSIStrings.StrToDate(dr[@"DPUDATE"].ToString()).ToShortDateString();
                            }

                            if (maxVal == minVal && maxDate == minDate)
                            {
                                updateDpuValues(cf, co, maxDate, maxVal, type);
                            }
                            else
                            {
                                selectDPUValues(cf, improvement, co, type);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Writes the start date, converted with DateToLong, and the value into the family's
        /// standard overrides, saves the choices back for the chart's scope, then recalculates the
        /// DStats with the retrieval overrides, standard overrides and the chart overrides passed
        /// through setOtherInfo.
        /// </summary>
        private static void updateDpuValues(ChartFamily cf, ChartOptions co, DateTime startDate, double startVal, ChartType chartType)
        {
            Dictionary<string, object> ov = co.ChartOverrides();
            Dictionary<string, object> overrides = ChartFamily.setOtherInfo(Main.Config(), ov);

            RetrChoices rcs = cf.GetRetrChoices(co);

            rcs.StandardOverrides[DStdItem.DPUDATE.ToString()] = HSIStrings.DateToLong(startDate);
            rcs.StandardOverrides[DStdItem.DPUVAL.ToString()] = startVal;
            cf.UpdateRetrChoices(rcs, co, Charts.ChartScope(chartType));
            ((DStats)cf.StatsObj()).Recalculate(rcs.RetrievalOverrides, rcs.StandardOverrides, overrides);
        }

        /// <summary>
        /// Releases automation state. Minitab is killed only when an instance exists and reports
        /// itself non-interactive; if that probe throws, interactive stays true and nothing is
        /// killed. Every process named mtb is killed, not only the one behind this object. The JMP
        /// and Office references are set to null without being closed.
        /// </summary>
        public static void KillInterops()
        {
            if (mtb != default(Mtb.Application))
            {
                bool interactive = true;
                try
                {
                    interactive = (mtb.UserInterface.Interactive);
                }
                catch (Exception) { }
                if (!interactive)
                {
                    foreach (Process p in Process.GetProcessesByName("mtb"))
                    {
                        p.Kill();
                    }
                }
            }

            if (jmp != default(JMP.Application))
            {
                jmp = default(JMP.Application);
            }

            if (msOffice != default(Office))
            {
                msOffice = default(Office);
            }
        }
    }
}

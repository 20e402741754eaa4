/*
 * Checks every configuration, or only the one named on the command line, for missing folders,
 * database tables and indexes. It then either lists what would be created (preview) or creates
 * them (start). startIt resets the per-run lists, walks the configuration IDs and hands each one
 * to doConfig. doConfig checks expanded field lengths first and, if they pass, runs checkPaths,
 * checkTables and checkIndexes in that order. Those checks go through createTable and createIndex,
 * which handle each name once per run, run SQL only when forReal is set and add a line to mcMsg
 * either way. Cross-configuration table conflicts are appended at the end, and the button handlers
 * show mcMsg in a text dialog or a message box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using JalleRio;

namespace TCUtil
{
    /// <summary>
    /// Table Creation Utility
    /// </summary>
    public partial class frmMain : Form
    {
        #region "MEMBER VARIABLES"
        /// <summary>
        /// Set from an "@" argument unless a "^" argument is also present. When true, the Shown
        /// handler presses Start itself and btnStart_Click shows no result dialog.
        /// </summary>
        private bool autoRun = false;
        /// <summary>
        /// True when a config argument was passed. startIt then handles configNum alone, and Shown
        /// does not close the form after an automatic run unless closeIt is also set.
        /// </summary>
        private bool oneConfigOnly = false;
        /// <summary>
        /// Copied from startIt's argument for the whole run. createTable, createIndex and
        /// checkPaths read it to decide between doing the work and only describing it.
        /// </summary>
        private bool forReal = false;
        /// <summary>
        /// Set by the Close argument. Shown closes the form when this is true even if autoRun is
        /// false, so the form can close without having run anything.
        /// </summary>
        private bool closeIt = false;
        /// <summary>
        /// Starts at -1, is set to Main.Config().ID in one-config mode, and is overwritten by
        /// doConfig with each ID it handles. createIndex passes the current value to
        /// TableHelper.insertIndex.
        /// </summary>
        private int configNum = -1;
        /// <summary>
        /// Cleared at the start of each run and set by any failed table, index or directory
        /// creation. btnStart_Click then shows the generic error instead of the message list.
        /// </summary>
        private bool mbErr = false;
        /// <summary>
        /// Output lines of the latest run, in the order they were produced. startIt replaces the
        /// list, so Review always shows the most recent run only.
        /// </summary>
        private List<string> mcMsg = new List<string>();
        /// <summary>
        /// Upper-cased folder paths already reported or asked about in this run. A folder shared by
        /// several configurations therefore prompts or appears only once.
        /// </summary>
        private List<string> mcPaths = new List<string>();
        /// <summary>
        /// Upper-cased table names already handled in this run. This keeps shared tables, such as
        /// the audit table and HSISCRIPTS, from being created or listed once per configuration.
        /// </summary>
        private List<string> mcTables = new List<string>();
        /// <summary>
        /// Keys are the upper-cased table name followed by the index number. For example, table
        /// "trades" with index 2 gives "TRADES2"; a key is skipped once present.
        /// </summary>
        private List<string> mcIndexes = new List<string>();

        // Event SN Import definition warnings (or just diff warnings if not corrected)
        private Dictionary<string, string> EvSWarnings = new Dictionary<string, string>();
        /// <summary>
        /// CaWarnings and AcWarnings are keyed, like EvSWarnings, by the HSIIndex table name and
        /// hold the CalcDef and ActDef table names. startIt does not clear any of these
        /// dictionaries, so entries survive from one run to the next.
        /// </summary>
        private Dictionary<string, string> CaWarnings = new Dictionary<string, string>();
        private Dictionary<string, string> AcWarnings = new Dictionary<string, string>();
        /// <summary>
        /// EvDWarnings and DmdlWarnings are keyed instead by the DevPi table name and hold the
        /// DevEvSI and DevSeq table names respectively.
        /// </summary>
        private Dictionary<string, string> EvDWarnings = new Dictionary<string, string>();
        private Dictionary<string, string> DmdlWarnings = new Dictionary<string, string>();

        /// <summary>
        /// Set by checkTables before its first createTable call and passed by createTable to
        /// TableHelper.insertTable. createTable therefore depends on checkTables having stored the
        /// current configuration.
        /// </summary>
        private HSICfg cfgForCreate = null;
        #endregion

        #region "LOAD"

        /// <summary>
        /// Initialize
        /// </summary>
        public frmMain()
        {
            // Must run before the lines below touch helpProvider and lblCfg, because the designer
            // code creates those controls.
            InitializeComponent();
            // Associates the form with this keyword inside the help file the designer sets as
            // HelpNamespace. The keyword is passed through unchanged.
            this.helpProvider.SetHelpKeyword(this, "7998");

            // if user passes -configNum, only create for one configNumber
            // if didn't pass, don't autorun the remaining
            if (Main.CommandArgs.CommandArgExists(CmdLineArg.Config))
            {
                // Reading the ID here fixes which configuration a one-config run uses. doConfig
                // later rewrites configNum, but in this mode only with the same ID.
                this.oneConfigOnly = true;
                this.configNum = Main.Config().ID;
            }

            // check if user wants to run now
            if (Main.CommandArgs.CommandArgStartsWith("@") == "@")
            {
                // Any argument starting with "@" requests an automatic run when the form is first
                // shown.
                this.autoRun = true;
            }
            // but not if they explicitly setup ^
            if (this.autoRun && Main.CommandArgs.CommandArgStartsWith("^") == "^")
            {
                // This check only clears a flag already set by "@"; a "^" argument on its own
                // changes nothing.
                this.autoRun = false;
            }
            // check if we should close when done, if all are requested
            if (Main.CommandArgs.CommandArgExists(CmdLineArg.Close))
            {
                // Checked independently of "@". With Close alone the form is closed as soon as it
                // is shown, without a run.
                this.closeIt = true;
            }

            // Replaces the designer placeholder "x" so the label stays blank until
            // lsubUpdateCfgLbl names the first configuration.
            this.lblCfg.Text = string.Empty;
        }
        #endregion

        #region "FORM EVENTS"

        /// <summary>
        /// Exit
        /// </summary>
        private void btnExit_Click(object sender, EventArgs e)
        {
            // Closing the form is the only action here; any results of earlier runs are simply
            // discarded.
            this.Close();
        }

        /// <summary>
        /// Create/Preview/do stuff
        /// </summary>
        private void btnStart_Click(object sender, EventArgs e)
        {
            // Performs a real pass. startIt leaves the outcome in mcMsg and mbErr, and the
            // branches below read those.
            startIt(true);

            // Result dialogs are skipped in automatic runs so nothing waits for a click.
            // doConfig's length-mismatch box and checkPaths' folder prompt can still appear during
            // the run itself.
            if (!this.autoRun)
            {
                // there were errors
                if (this.mbErr == true)
                {
                    // A single failure replaces the whole report with a generic error. The
                    // detailed lines stay in mcMsg and can still be seen through the Review
                    // button.
                    HSIMsg.Show(TCUtil.error);
                }
                // there were messages (which are none or informational)
                else if (this.mcMsg.Count > 0)
                {
                    // The argument evaluates to false, so showResults uses the review caption
                    // rather than the preview one.
                    showResults(!true);
                }
                // nothing happened
                else
                {
                    // Reached when the run produced no lines at all: nothing was missing, no
                    // warnings were added and no length mismatch was found.
                    HSIMsg.Show(TCUtil.nothingR);
                }
            }
        }

        /// <summary>
        /// Preview what will be done
        /// </summary>
        private void btnPreview_Click(object sender, EventArgs e)
        {
            // After a real run startIt renames this button to the review text, so its caption is
            // how the handler tells Preview from Review. Review only redisplays the last run's
            // messages without running again.
            bool bPreview = this.btnPreview.Text != TCUtil.review;

            // Only a preview triggers a new pass. startIt(false) replaces mcMsg, so the check
            // below sees the preview's lines.
            if (bPreview)
            {
                // we only should check if they clicked preview
                startIt(false);
            }

            // nothing to show
            if (this.mcMsg.Count <= 0)
            {
                // The empty-result message matches the mode: the preview text, or the same
                // "nothing" text Start uses.
                if (bPreview)
                {
                    HSIMsg.Show(TCUtil.nothingP);
                }
                else
                {
                    HSIMsg.Show(TCUtil.nothingR);
                }
            }
            // there were messages
            else
            {
                // The flag picks the dialog caption: the preview caption after a preview pass, the
                // review caption when redisplaying a real run.
                showResults(bPreview);
            }
        }

        /// <summary>
        /// Joins all of mcMsg into one text for ViewTextDlg. The caption follows the preview flag,
        /// and every message is split on CRLF with each piece appended as its own line. For
        /// example, "a\r\nb" becomes lines "a" and "b", and every message ends with a line break.
        /// </summary>
        private void showResults(bool preview)
        {
            // Starts empty and is always replaced by one of the two resource captions below.
            string sCap = string.Empty;
            if (preview == true)
            {
                sCap = TCUtil.captionP;
            }
            else
            {
                sCap = TCUtil.captionR;
            }

            StringBuilder sb = new StringBuilder();
            foreach (string sM in this.mcMsg)
            {
                // The separator is a string array because String.Split needs that overload to
                // split on a two-character sequence.
                string[] p1 = { "\r\n" };
                // StringSplitOptions.None keeps empty pieces, so blank lines inside a message
                // survive in the dialog.
                string[] p2 = sM.Split(p1, StringSplitOptions.None);
                foreach (string st in p2)
                {
                    sb.AppendLine(st);
                }
            }
            // The assembled text and caption go to the dialog. ShowDialog is modal, so the handler
            // returns only after the user closes it.
            ViewTextDlg frm = new ViewTextDlg(sb.ToString(), sCap, true);
            frm.ShowDialog();
        }

        /// <summary>
        /// assume if one time during creating then these are one time creations
        /// </summary>
        private void frmMain_Shown(object sender, EventArgs e)
        {
            // run now
            if (this.autoRun == true)
            {
                // Calls the Start handler directly. Because autoRun is true, it runs a real pass
                // and shows no result dialogs.
                btnStart_Click(this, new EventArgs());
            }
            // close now
            if (this.closeIt == true || (this.autoRun == true && this.oneConfigOnly == false))
            {
                // Closes after any run when closeIt is set, or after an automatic run over all
                // configurations. An automatic one-config run leaves the form open unless Close
                // was also given.
                this.btnExit_Click(this, new EventArgs());
            }
        }
        #endregion

        #region "HELPERS"

        /// <summary>
        /// update the cfg id to the screen with its name also
        /// </summary>
        private void lsubUpdateCfgLbl(int tempI)
        {
            // Reads the configuration's name row from the configuration table. The integer ID is
            // turned into text and placed directly in the WHERE clause.
            DataTable dt = Main.ADO().GetDataTable("Select HSIVALUE from " + Main.DB.ConfigTableName + " WHERE HSITYPE = 3 and HSIKEY = 'name' and HSIID = " + tempI.ToString());

            // The label falls back to the bare ID when no name row exists. For example, ID 12 with
            // name "Test" shows "12 - Test", and without a row just "12".
            string desc = tempI.ToString();
            if (dt.Rows.Count > 0)
            {
                desc += " - " + dt.Rows[0][0].ToString();
            }

            this.lblCfg.Text = desc;
            // startIt runs synchronously on the UI thread. DoEvents lets the new label text and
            // the progress bar repaint between configurations.
            Application.DoEvents();
        }

        /// <summary>
        /// main startup event for creation and also preview
        /// </summary>
        private void startIt(bool real)
        {
            // Both buttons are disabled for the whole run, since DoEvents would otherwise let a
            // click start a second pass inside this one.
            this.btnPreview.Enabled = false;
            this.btnStart.Enabled = false;
            // Stored in a field because createTable, createIndex and checkPaths read it rather
            // than receiving it as a parameter.
            this.forReal = real;
            this.mbErr = false;
            // Fresh lists mean de-duplication of paths, tables and indexes applies within one run
            // only. A preview followed by Start therefore processes everything again.
            this.mcMsg = new List<string>();
            this.mcPaths = new List<string>();
            this.mcTables = new List<string>();
            this.mcIndexes = new List<string>();

            //if one-time creation, then just 1 and done
            if (this.oneConfigOnly == true)
            {
                // No PerformStep call happens in this branch, so the bar jumps straight to 100
                // once the single configuration is done.
                this.barPnl.Step = 5;
                lsubUpdateCfgLbl(this.configNum);
                doConfig(this.configNum);
                this.barPnl.Value = 100;
            }
            else
            {
                //create the tables
                DataTable dt = Main.ADO().GetDataTable("Select distinct HSIID from " + Main.DB.ConfigTableName + " WHERE HSITYPE = 3 and HSIKEY = 'name' ORDER BY HSIID");

                // The bar starts at 5 and the remaining 95 points are shared out by integer
                // division. For example, 4 configurations give Step 23 and values 5, 28, 51, 74,
                // 97, after which the bar is forced to 100. With more than 95 configurations the
                // step is 0, and the bar stays at 5 until the end.
                if (dt.Rows.Count > 0)
                {
                    this.barPnl.Step = 95 / dt.Rows.Count;
                }
                else
                {
                    // With no configuration rows the loop body never runs; this step value is set
                    // but not used.
                    this.barPnl.Step = 100;
                }

                this.barPnl.Value = 5;

                foreach (DataRow dr in dt.Rows)
                {
                    string tempId = dr[0].ToString();
                    // Convert.ToInt32 parses the ID text. IDs below zero are not processed, but
                    // PerformStep below still advances the bar for them.
                    int iId = Convert.ToInt32(tempId);
                    if (iId > -1)
                    {
                        lsubUpdateCfgLbl(iId);
                        doConfig(iId);
                    }
                    // PerformStep does not push the value past the bar's Maximum, so rounding
                    // leftovers never overflow; the final assignment fills the gap.
                    this.barPnl.PerformStep();
                }

                this.barPnl.Value = 100;
            }
            // Preview is re-enabled either way. After a real run Start stays disabled and Preview
            // turns into Review, so a real pass runs once per opening of the form.
            this.btnPreview.Enabled = true;
            if (real)
            {
                // This caption change is what btnPreview_Click tests to switch into redisplay
                // mode.
                this.btnPreview.Text = TCUtil.review;
            }
            else
            {
                // After a preview both buttons are usable again, so the user can preview
                // repeatedly or go on to Start.
                this.btnStart.Enabled = true;
            }

            // Do the warnings last, after all messages have been displayed
            foreach (KeyValuePair<string, string> pair in this.EvSWarnings)
            {
                // Only entries that checkTables marked with the "!!WARNING!!" marker produce a
                // line, and the shared table name (the key) is placed into the resource text.
                // These lines are added after the configuration loop, so they come last in mcMsg.
                if (pair.Value == "!!WARNING!!")
                {
                    this.mcMsg.Add(HSIStrings.GetResourceString(TCUtil.EvSWarn, pair.Key));
                }
            }
            // Same rule for CalcDef tables: each shared HSIIndex table name whose configurations
            // disagree on the CalcDef table adds one line.
            foreach (KeyValuePair<string, string> pair in this.CaWarnings)
            {
                if (pair.Value == "!!WARNING!!")
                {
                    this.mcMsg.Add(HSIStrings.GetResourceString(TCUtil.CaWarn, pair.Key));
                }
            }
            // Same rule for ActDef tables sharing one HSIIndex table.
            foreach (KeyValuePair<string, string> pair in this.AcWarnings)
            {
                if (pair.Value == "!!WARNING!!")
                {
                    this.mcMsg.Add(HSIStrings.GetResourceString(TCUtil.AcWarn, pair.Key));
                }
            }
            // Same rule for DevEvSI tables, keyed by the shared DevPi table name.
            foreach (KeyValuePair<string, string> pair in this.EvDWarnings)
            {
                if (pair.Value == "!!WARNING!!")
                {
                    this.mcMsg.Add(HSIStrings.GetResourceString(TCUtil.EvDWarn, pair.Key));
                }
            }
            // Same rule for DevSeq tables, keyed by the shared DevPi table name.
            foreach (KeyValuePair<string, string> pair in this.DmdlWarnings)
            {
                if (pair.Value == "!!WARNING!!")
                {
                    this.mcMsg.Add(HSIStrings.GetResourceString(TCUtil.DmdlWarn, pair.Key));
                }
            }

        }
        #endregion //helpers

        #region "CONFIGURATION RESOLVER"

        /// <summary>
        /// check this configuration to see if the tables exist
        /// </summary>
        private void doConfig(int configID)
        {
            // get db table names for check
            HSICfg cfg = new HSICfg(Main.ADO(), configID, Main.DB, Main.Paths);
            // Must be stored before checkIndexes runs, because createIndex uses this field when
            // building index SQL for the current configuration.
            this.configNum = configID;

            // The wait cursor covers only the field-length check and is reset right after it.
            Cursor.Current = Cursors.WaitCursor;

            // Maps each table kind that the length check inspects to this configuration's actual
            // table name. Each key is added once; a repeated key would make Dictionary.Add throw.
            Dictionary<TableName, string> tn = new Dictionary<TableName, string>();
            tn.Add(TableName.ChildDevice, cfg.GetTable(TableName.ChildDevice));
            tn.Add(TableName.ChildDeviceRtvAlloc, cfg.GetTable(TableName.ChildDeviceRtvAlloc));
            tn.Add(TableName.ChildPi, cfg.GetTable(TableName.ChildPi));
            tn.Add(TableName.ChildPiRtvAlloc, cfg.GetTable(TableName.ChildPiRtvAlloc));
            tn.Add(TableName.ChangedDeviceRtvAlloc, cfg.GetTable(TableName.ChangedDeviceRtvAlloc));
            tn.Add(TableName.DevSeqRtvAlloc, cfg.GetTable(TableName.DevSeqRtvAlloc));
            tn.Add(TableName.DevCont, cfg.GetTable(TableName.DevCont));
            tn.Add(TableName.ChangedDevice, cfg.GetTable(TableName.ChangedDevice));
            tn.Add(TableName.DevPi, cfg.GetTable(TableName.DevPi));
            tn.Add(TableName.DevPiRtvAlloc, cfg.GetTable(TableName.DevPiRtvAlloc));
            tn.Add(TableName.DevSeq, cfg.GetTable(TableName.DevSeq));
            tn.Add(TableName.EvDef, cfg.GetTable(TableName.EvDef));
            tn.Add(TableName.EvDefRtvAlloc, cfg.GetTable(TableName.EvDefRtvAlloc));
            tn.Add(TableName.Performance, cfg.GetTable(TableName.Performance));
            tn.Add(TableName.EvDSql, cfg.GetTable(TableName.EvDSql));
            tn.Add(TableName.TradeSug, cfg.GetTable(TableName.TradeSug));
            tn.Add(TableName.HsiStruct, cfg.GetTable(TableName.HsiStruct));
            tn.Add(TableName.WhSites, cfg.GetTable(TableName.WhSites));
            tn.Add(TableName.HSIIndex, cfg.GetTable(TableName.HSIIndex));
            tn.Add(TableName.TradeAct, cfg.GetTable(TableName.TradeAct));
            tn.Add(TableName.TradeComm, cfg.GetTable(TableName.TradeComm));
            tn.Add(TableName.TradeHist, cfg.GetTable(TableName.TradeHist));
            tn.Add(TableName.TradeWork, cfg.GetTable(TableName.TradeWork));

            // The three expanded size settings of this configuration, read as integers and passed
            // with the table names to the length check.
            Dictionary<CfgItem, int> sizes = new Dictionary<CfgItem, int>();
            sizes.Add(CfgItem.expanded_db_psd, cfg.GetInt(CfgItem.expanded_db_psd));
            sizes.Add(CfgItem.expanded_db_pd, cfg.GetInt(CfgItem.expanded_db_pd));
            sizes.Add(CfgItem.expanded_db_u, cfg.GetInt(CfgItem.expanded_db_u));

            // Returns one entry per table whose field lengths do not match the configured sizes.
            // An empty list lets the configuration go on to the path, table and index checks.
            List<string> sBadTbls = TableHelper.ExpLengthsOK(tn, sizes, Main.ADO(), Main.Config());
            Cursor.Current = Cursors.Default;
            // On any mismatch this configuration's paths, tables and indexes are skipped entirely.
            // mbErr is not set, so Start later shows these lines as ordinary results.
            if (sBadTbls.Count > 0)
            {
                // The header text names the configuration through its name setting and becomes the
                // first of this configuration's lines in mcMsg.
                string sMsg1 = TableRes.MismatchErrorBegin + HSIStrings.GetResourceString(TableRes.MismatchErrorBegin3, cfg.GetStr(CfgItem.name));
                this.mcMsg.Add(sMsg1);
                foreach (string tempMsg2 in sBadTbls)
                {
                    // sMsg1 grows into one combined text for the message box, with each table
                    // entry followed by CRLF. mcMsg instead gets each entry as a separate line.
                    sMsg1 = sMsg1 + tempMsg2 + "\r\n";
                    this.mcMsg.Add(tempMsg2);
                }
                // This box appears even in automatic runs and waits for the user before the next
                // configuration.
                HSIMsg.Show(sMsg1);
            }
            else
            {
                // The order is paths, tables, then indexes. In a real run, missing tables are
                // created before their indexes are counted, and checkTables stores cfgForCreate
                // before any createTable call needs it.
                checkPaths(cfg, configID.ToString());
                checkTables(cfg, configID.ToString());
                checkIndexes(cfg, configID.ToString());
            }
        }

        /// <summary>
        /// Compares each table's index count with TableHelper.NumIndexes and requests the missing
        /// ones. Some tables with several indexes are rebuilt only when they have none; if some but
        /// not all exist, only an indexesmissing line is added. The other tables get index 1
        /// whenever their count is below the expected number.
        /// </summary>
        private void checkIndexes(HSICfg cfg, string p)
        {
            // check if the table already exists, then check to see if there are anymore indexes that need to be created, first!

            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.TradeWork)) > 0)
            {
                // Partial index sets on this table are reported, not repaired.
                if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.TradeWork)) < TableHelper.NumIndexes(TableName.TradeWork))
                {
                    this.mcMsg.Add(HSIStrings.GetResourceString(TCUtil.indexesmissing, cfg.GetTable(TableName.TradeWork)));
                }
            }
            else
            {
                // With no indexes at all, both index numbers are requested. createIndex skips any
                // already handled in this run.
                createIndex(TableName.TradeWork, cfg.GetTable(TableName.TradeWork), 1);
                createIndex(TableName.TradeWork, cfg.GetTable(TableName.TradeWork), 2);
            }
            // Single-index pattern: falling short of the expected count requests index 1 only.
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.HSIIndex)) < TableHelper.NumIndexes(TableName.HSIIndex))
            {
                createIndex(TableName.HSIIndex, cfg.GetTable(TableName.HSIIndex), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.TradeAct)) < TableHelper.NumIndexes(TableName.TradeAct))
            {
                createIndex(TableName.TradeAct, cfg.GetTable(TableName.TradeAct), 1);
            }
            // TradeComm follows the same report-or-create-all rule as TradeWork.
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.TradeComm)) > 0)
            {
                if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.TradeComm)) < TableHelper.NumIndexes(TableName.TradeComm))
                    this.mcMsg.Add(HSIStrings.GetResourceString(TCUtil.indexesmissing, cfg.GetTable(TableName.TradeComm)));
            }
            else
            {
                createIndex(TableName.TradeComm, cfg.GetTable(TableName.TradeComm), 1);
                createIndex(TableName.TradeComm, cfg.GetTable(TableName.TradeComm), 2);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.TradeHist)) < TableHelper.NumIndexes(TableName.TradeHist))
            {
                createIndex(TableName.TradeHist, cfg.GetTable(TableName.TradeHist), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.TradeSug)) < TableHelper.NumIndexes(TableName.TradeSug))
            {
                createIndex(TableName.TradeSug, cfg.GetTable(TableName.TradeSug), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.QueryDef)) < TableHelper.NumIndexes(TableName.QueryDef))
            {
                createIndex(TableName.QueryDef, cfg.GetTable(TableName.QueryDef), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.QueryDefRtvAlloc)) < TableHelper.NumIndexes(TableName.QueryDefRtvAlloc))
            {
                createIndex(TableName.QueryDefRtvAlloc, cfg.GetTable(TableName.QueryDefRtvAlloc), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.QueryLayout)) < TableHelper.NumIndexes(TableName.QueryLayout))
            {
                createIndex(TableName.QueryLayout, cfg.GetTable(TableName.QueryLayout), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.FilterDef)) < TableHelper.NumIndexes(TableName.FilterDef))
            {
                createIndex(TableName.FilterDef, cfg.GetTable(TableName.FilterDef), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.FilterDefRtvAlloc)) < TableHelper.NumIndexes(TableName.FilterDefRtvAlloc))
            {
                createIndex(TableName.FilterDefRtvAlloc, cfg.GetTable(TableName.FilterDefRtvAlloc), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.SnapshotDef)) < TableHelper.NumIndexes(TableName.SnapshotDef))
            {
                createIndex(TableName.SnapshotDef, cfg.GetTable(TableName.SnapshotDef), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.Dashboard)) < TableHelper.NumIndexes(TableName.Dashboard))
            {
                createIndex(TableName.Dashboard, cfg.GetTable(TableName.Dashboard), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.ChartDef)) < TableHelper.NumIndexes(TableName.ChartDef))
            {
                createIndex(TableName.ChartDef, cfg.GetTable(TableName.ChartDef), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.ChartDefRtvAlloc)) < TableHelper.NumIndexes(TableName.ChartDefRtvAlloc))
            {
                createIndex(TableName.ChartDefRtvAlloc, cfg.GetTable(TableName.ChartDefRtvAlloc), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.ChartLayout)) < TableHelper.NumIndexes(TableName.ChartLayout))
            {
                createIndex(TableName.ChartLayout, cfg.GetTable(TableName.ChartLayout), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.EvDSql)) < TableHelper.NumIndexes(TableName.EvDSql))
            {
                createIndex(TableName.EvDSql, cfg.GetTable(TableName.EvDSql), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.EvDefRtvAlloc)) < TableHelper.NumIndexes(TableName.EvDefRtvAlloc))
            {
                createIndex(TableName.EvDefRtvAlloc, cfg.GetTable(TableName.EvDefRtvAlloc), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.DevSeq)) < TableHelper.NumIndexes(TableName.DevSeq))
            {
                createIndex(TableName.DevSeq, cfg.GetTable(TableName.DevSeq), 1);
            }
            // Performance follows the same report-or-create-all rule, with two indexes.
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.Performance)) > 0)
            {
                if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.Performance)) < TableHelper.NumIndexes(TableName.Performance))
                    this.mcMsg.Add(HSIStrings.GetResourceString(TCUtil.indexesmissing, cfg.GetTable(TableName.Performance)));
            }
            else
            {
                createIndex(TableName.Performance, cfg.GetTable(TableName.Performance), 1);
                createIndex(TableName.Performance, cfg.GetTable(TableName.Performance), 2);
            }
            // DevPi follows the same rule, with two indexes.
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.DevPi)) > 0)
            {
                if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.DevPi)) < TableHelper.NumIndexes(TableName.DevPi))
                    this.mcMsg.Add(HSIStrings.GetResourceString(TCUtil.indexesmissing, cfg.GetTable(TableName.DevPi)));
            }
            else
            {
                createIndex(TableName.DevPi, cfg.GetTable(TableName.DevPi), 1);
                createIndex(TableName.DevPi, cfg.GetTable(TableName.DevPi), 2);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.DevPiRtvAlloc)) < TableHelper.NumIndexes(TableName.DevPiRtvAlloc))
            {
                createIndex(TableName.DevPiRtvAlloc, cfg.GetTable(TableName.DevPiRtvAlloc), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.EvDef)) < TableHelper.NumIndexes(TableName.EvDef))
            {
                createIndex(TableName.EvDef, cfg.GetTable(TableName.EvDef), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.ReportLayout)) < TableHelper.NumIndexes(TableName.ReportLayout))
            {
                createIndex(TableName.ReportLayout, cfg.GetTable(TableName.ReportLayout), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.ReportDefRtvAlloc)) < TableHelper.NumIndexes(TableName.ReportDefRtvAlloc))
            {
                createIndex(TableName.ReportDefRtvAlloc, cfg.GetTable(TableName.ReportDefRtvAlloc), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.ReportDef)) < TableHelper.NumIndexes(TableName.ReportDef))
            {
                createIndex(TableName.ReportDef, cfg.GetTable(TableName.ReportDef), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.DevEvSI)) < TableHelper.NumIndexes(TableName.DevEvSI))
            {
                createIndex(TableName.DevEvSI, cfg.GetTable(TableName.DevEvSI), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.ChildDevice)) < TableHelper.NumIndexes(TableName.ChildDevice))
            {
                createIndex(TableName.ChildDevice, cfg.GetTable(TableName.ChildDevice), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.ChildDeviceRtvAlloc)) < TableHelper.NumIndexes(TableName.ChildDeviceRtvAlloc))
            {
                createIndex(TableName.ChildDeviceRtvAlloc, cfg.GetTable(TableName.ChildDeviceRtvAlloc), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.ChildPi)) < TableHelper.NumIndexes(TableName.ChildPi))
            {
                createIndex(TableName.ChildPi, cfg.GetTable(TableName.ChildPi), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.ChildPiRtvAlloc)) < TableHelper.NumIndexes(TableName.ChildPiRtvAlloc))
            {
                createIndex(TableName.ChildPiRtvAlloc, cfg.GetTable(TableName.ChildPiRtvAlloc), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.ChangedDeviceRtvAlloc)) < TableHelper.NumIndexes(TableName.ChangedDeviceRtvAlloc))
            {
                createIndex(TableName.ChangedDeviceRtvAlloc, cfg.GetTable(TableName.ChangedDeviceRtvAlloc), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.DevSeqRtvAlloc)) < TableHelper.NumIndexes(TableName.DevSeqRtvAlloc))
            {
                createIndex(TableName.DevSeqRtvAlloc, cfg.GetTable(TableName.DevSeqRtvAlloc), 1);
            }
            // DevCont follows the same rule, with two indexes.
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.DevCont)) > 0)
            {
                if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.DevCont)) < TableHelper.NumIndexes(TableName.DevCont))
                    this.mcMsg.Add(HSIStrings.GetResourceString(TCUtil.indexesmissing, cfg.GetTable(TableName.DevCont)));
            }
            else
            {
                createIndex(TableName.DevCont, cfg.GetTable(TableName.DevCont), 1);
                createIndex(TableName.DevCont, cfg.GetTable(TableName.DevCont), 2);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.ChangedDevice)) > 0)
            {
                if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.ChangedDevice)) < TableHelper.NumIndexes(TableName.ChangedDevice))
                    this.mcMsg.Add(HSIStrings.GetResourceString(TCUtil.indexesmissing, cfg.GetTable(TableName.ChangedDevice)));
            }
            else
            {
                createIndex(TableName.ChangedDevice, cfg.GetTable(TableName.ChangedDevice), 1);
                createIndex(TableName.ChangedDevice, cfg.GetTable(TableName.ChangedDevice), 2);
                // ChangedDevice is rebuilt with three index numbers when it has none.
                createIndex(TableName.ChangedDevice, cfg.GetTable(TableName.ChangedDevice), 3);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.HistRtvAlloc)) > 0)
            {
                if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.HistRtvAlloc)) < TableHelper.NumIndexes(TableName.HistRtvAlloc))
                    this.mcMsg.Add(HSIStrings.GetResourceString(TCUtil.indexesmissing, cfg.GetTable(TableName.HistRtvAlloc)));
            }
            else
            {
                createIndex(TableName.HistRtvAlloc, cfg.GetTable(TableName.HistRtvAlloc), 1);
                createIndex(TableName.HistRtvAlloc, cfg.GetTable(TableName.HistRtvAlloc), 2);
                // HistRtvAlloc also takes three index numbers when it has none.
                createIndex(TableName.HistRtvAlloc, cfg.GetTable(TableName.HistRtvAlloc), 3);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.HsiStruct)) < TableHelper.NumIndexes(TableName.HsiStruct))
            {
                createIndex(TableName.HsiStruct, cfg.GetTable(TableName.HsiStruct), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.WhSites)) < TableHelper.NumIndexes(TableName.WhSites))
            {
                createIndex(TableName.WhSites, cfg.GetTable(TableName.WhSites), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.EvSImport)) < TableHelper.NumIndexes(TableName.EvSImport))
            {
                createIndex(TableName.EvSImport, cfg.GetTable(TableName.EvSImport), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.CalcDef)) < TableHelper.NumIndexes(TableName.CalcDef))
            {
                createIndex(TableName.CalcDef, cfg.GetTable(TableName.CalcDef), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.ActDef)) < TableHelper.NumIndexes(TableName.ActDef))
            {
                createIndex(TableName.ActDef, cfg.GetTable(TableName.ActDef), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.HistSnap)) < TableHelper.NumIndexes(TableName.HistSnap))
            {
                createIndex(TableName.HistSnap, cfg.GetTable(TableName.HistSnap), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.UserPrefs)) < TableHelper.NumIndexes(TableName.UserPrefs))
            {
                createIndex(TableName.UserPrefs, cfg.GetTable(TableName.UserPrefs), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.UserGroups)) < TableHelper.NumIndexes(TableName.UserGroups))
            {
                createIndex(TableName.UserGroups, cfg.GetTable(TableName.UserGroups), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.Notes)) < TableHelper.NumIndexes(TableName.Notes))
            {
                createIndex(TableName.Notes, cfg.GetTable(TableName.Notes), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.Attachments)) < TableHelper.NumIndexes(TableName.Attachments))
            {
                createIndex(TableName.Attachments, cfg.GetTable(TableName.Attachments), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.DevEvCont)) < TableHelper.NumIndexes(TableName.DevEvCont))
            {
                createIndex(TableName.DevEvCont, cfg.GetTable(TableName.DevEvCont), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.HsiMdiDefaults)) < TableHelper.NumIndexes(TableName.HsiMdiDefaults))
            {
                createIndex(TableName.HsiMdiDefaults, cfg.GetTable(TableName.HsiMdiDefaults), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.Default)) < TableHelper.NumIndexes(TableName.Default))
            {
                createIndex(TableName.Default, cfg.GetTable(TableName.Default), 1);
            }
            if (Main.ADO().NumberOfIndexes(cfg.GetTable(TableName.Script)) < TableHelper.NumIndexes(TableName.Script))
            {
                createIndex(TableName.Script, cfg.GetTable(TableName.Script), 1);
            }
            // The audit table name comes from the database settings rather than the configuration,
            // so every configuration points at the same table. The index keys stop it being
            // handled more than once per run.
            string sTmp = Main.DB.AuditTableName;
            if (Main.ADO().NumberOfIndexes(sTmp) < TableHelper.NumIndexes(TableName.Audit))
            {
                // Unlike the multi-index tables above, both audit indexes are requested whenever
                // the count is short, even if one already exists.
                createIndex(TableName.Audit, sTmp, 1);
                createIndex(TableName.Audit, sTmp, 2);
            }
            // HSISCRIPTS is a fixed table name that uses the Script layout. It is shared by all
            // configurations and handled once per run through its index key.
            if (Main.ADO().NumberOfIndexes("HSISCRIPTS") < TableHelper.NumIndexes(TableName.Script))
            {
                createIndex(TableName.Script, "HSISCRIPTS", 1);
            }
        }

        /// <summary>
        /// Handles one index request. It skips the request if the table and index number pair was
        /// already handled this run. Otherwise, in a real run it builds and runs the index SQL and
        /// records success or failure; in a preview it only records that the index would be
        /// created.
        /// </summary>
        private void createIndex(TableName tableType, string tableName, int indexNum)
        {
            //write down it will be created
            if (this.mcIndexes.Contains(tableName.ToUpper() + indexNum.ToString()) == false)
            {
                //mark as done
                this.mcIndexes.Add(tableName.ToUpper() + indexNum.ToString());

                // The key is recorded before any SQL runs, so a failed creation is not retried for
                // later configurations in the same run.
                if (this.forReal)
                {
                    // create the index SQL string
                    string theSql = TableHelper.insertIndex(tableType, tableName, Main.ADO().DBType(), Main.Settings(), indexNum, this.configNum, Main.ADO());

                    // create the index
                    object[] parms2 = { Main.ADO(), theSql };
                    // Runs the statement through the portal method using the shared ADO object.
                    // Success is judged afterwards from Main.ADO().HasError(), not from the
                    // returned object.
                    object ret = Portal.PortalMethod(PortalType.TableDatabase, "iswtr", parms2);

                    if (!Main.ADO().HasError())
                    {
                        // Success adds a line naming the table, not the index number.
                        this.mcMsg.Add(HSIStrings.GetResourceString(TCUtil.createdindex, tableName));
                    }
                    else
                    {
                        // Any failed index marks the whole run as failed, so btnStart_Click shows
                        // the generic error.
                        this.mbErr = true;
                        this.mcMsg.Add(HSIStrings.GetResourceString(TCUtil.errorindex, tableName, Main.ADO().ErrorMessage(false)));
                    }
                }
                //just preview
                else
                {
                    // Preview adds the "would create" line without touching the database.
                    this.mcMsg.Add(HSIStrings.GetResourceString(TCUtil.createindex, tableName));
                }
            }
        }

        /// <summary>
        /// Requests creation of every table of this configuration that does not exist, plus the
        /// shared audit table and HSISCRIPTS. It also records, per shared HSIIndex or DevPi table,
        /// which dependent tables go with it, to detect configurations that share one table but
        /// differ on the others.
        /// </summary>
        private void checkTables(HSICfg cfg, string p)
        {
            // Must be stored before any createTable call below, because createTable passes this
            // object to TableHelper.insertTable.
            cfgForCreate = cfg;

            // These seven names are kept in locals because they are needed again for the conflict
            // bookkeeping at the end.
            string sIndex = cfg.GetTable(TableName.HSIIndex);
            string sDevPi = cfg.GetTable(TableName.DevPi);
            string sEvSImport = cfg.GetTable(TableName.EvSImport);
            string sCalcDef = cfg.GetTable(TableName.CalcDef);
            string sActDef = cfg.GetTable(TableName.ActDef);
            string sEvSci = cfg.GetTable(TableName.DevEvSI);
            string sDevSeq = cfg.GetTable(TableName.DevSeq);

            // Each table is checked against the live database, so a table created earlier in this
            // run is not requested again. In preview nothing is created, so later configurations
            // sharing a name rely on mcTables instead.
            if (Main.ADO().TableExists(cfg.GetTable(TableName.TradeWork)) == false)
            {
                createTable(TableName.TradeWork, cfg.GetTable(TableName.TradeWork));
            }
            if (Main.ADO().TableExists(sIndex) == false)
            {
                createTable(TableName.HSIIndex, sIndex);
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.TradeAct)) == false)
            {
                createTable(TableName.TradeAct, cfg.GetTable(TableName.TradeAct));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.TradeComm)) == false)
            {
                createTable(TableName.TradeComm, cfg.GetTable(TableName.TradeComm));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.TradeHist)) == false)
            {
                createTable(TableName.TradeHist, cfg.GetTable(TableName.TradeHist));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.TradeSug)) == false)
            {
                createTable(TableName.TradeSug, cfg.GetTable(TableName.TradeSug));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.QueryDef)) == false)
            {
                createTable(TableName.QueryDef, cfg.GetTable(TableName.QueryDef));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.QueryDefRtvAlloc)) == false)
            {
                createTable(TableName.QueryDefRtvAlloc, cfg.GetTable(TableName.QueryDefRtvAlloc));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.QueryLayout)) == false)
            {
                createTable(TableName.QueryLayout, cfg.GetTable(TableName.QueryLayout));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.FilterDef)) == false)
            {
                createTable(TableName.FilterDef, cfg.GetTable(TableName.FilterDef));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.FilterDefRtvAlloc)) == false)
            {
                createTable(TableName.FilterDefRtvAlloc, cfg.GetTable(TableName.FilterDefRtvAlloc));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.SnapshotDef)) == false)
            {
                createTable(TableName.SnapshotDef, cfg.GetTable(TableName.SnapshotDef));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.Dashboard)) == false)
            {
                createTable(TableName.Dashboard, cfg.GetTable(TableName.Dashboard));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.ChartDef)) == false)
            {
                createTable(TableName.ChartDef, cfg.GetTable(TableName.ChartDef));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.ChartDefRtvAlloc)) == false)
            {
                createTable(TableName.ChartDefRtvAlloc, cfg.GetTable(TableName.ChartDefRtvAlloc));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.ChartLayout)) == false)
            {
                createTable(TableName.ChartLayout, cfg.GetTable(TableName.ChartLayout));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.EvDSql)) == false)
            {
                createTable(TableName.EvDSql, cfg.GetTable(TableName.EvDSql));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.EvDefRtvAlloc)) == false)
            {
                createTable(TableName.EvDefRtvAlloc, cfg.GetTable(TableName.EvDefRtvAlloc));
            }
            if (Main.ADO().TableExists(sDevSeq) == false)
            {
                createTable(TableName.DevSeq, sDevSeq);
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.Performance)) == false)
            {
                createTable(TableName.Performance, cfg.GetTable(TableName.Performance));
            }
            if (Main.ADO().TableExists(sDevPi) == false)
            {
                createTable(TableName.DevPi, sDevPi);
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.DevPiRtvAlloc)) == false)
            {
                createTable(TableName.DevPiRtvAlloc, cfg.GetTable(TableName.DevPiRtvAlloc));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.EvDef)) == false)
            {
                createTable(TableName.EvDef, cfg.GetTable(TableName.EvDef));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.ReportLayout)) == false)
            {
                createTable(TableName.ReportLayout, cfg.GetTable(TableName.ReportLayout));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.ReportDefRtvAlloc)) == false)
            {
                createTable(TableName.ReportDefRtvAlloc, cfg.GetTable(TableName.ReportDefRtvAlloc));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.ReportDef)) == false)
            {
                createTable(TableName.ReportDef, cfg.GetTable(TableName.ReportDef));
            }
            if (Main.ADO().TableExists(sEvSci) == false)
            {
                createTable(TableName.DevEvSI, sEvSci);
                // Runs only when the DevEvSI table was found missing; it inserts that table's
                // fixed set of rows straight after the create request.
                fillEvents(sEvSci);
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.ChildDevice)) == false)
            {
                createTable(TableName.ChildDevice, cfg.GetTable(TableName.ChildDevice));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.ChildDeviceRtvAlloc)) == false)
            {
                createTable(TableName.ChildDeviceRtvAlloc, cfg.GetTable(TableName.ChildDeviceRtvAlloc));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.ChildPi)) == false)
            {
                createTable(TableName.ChildPi, cfg.GetTable(TableName.ChildPi));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.ChildPiRtvAlloc)) == false)
            {
                createTable(TableName.ChildPiRtvAlloc, cfg.GetTable(TableName.ChildPiRtvAlloc));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.ChangedDeviceRtvAlloc)) == false)
            {
                createTable(TableName.ChangedDeviceRtvAlloc, cfg.GetTable(TableName.ChangedDeviceRtvAlloc));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.DevSeqRtvAlloc)) == false)
            {
                createTable(TableName.DevSeqRtvAlloc, cfg.GetTable(TableName.DevSeqRtvAlloc));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.DevCont)) == false)
            {
                createTable(TableName.DevCont, cfg.GetTable(TableName.DevCont));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.ChangedDevice)) == false)
            {
                createTable(TableName.ChangedDevice, cfg.GetTable(TableName.ChangedDevice));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.HistRtvAlloc)) == false)
            {
                createTable(TableName.HistRtvAlloc, cfg.GetTable(TableName.HistRtvAlloc));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.HsiStruct)) == false)
            {
                createTable(TableName.HsiStruct, cfg.GetTable(TableName.HsiStruct));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.WhSites)) == false)
            {
                createTable(TableName.WhSites, cfg.GetTable(TableName.WhSites));
            }
            if (Main.ADO().TableExists(sEvSImport) == false)
            {
                createTable(TableName.EvSImport, sEvSImport);
            }
            if (Main.ADO().TableExists(sCalcDef) == false)
            {
                createTable(TableName.CalcDef, sCalcDef);
            }
            if (Main.ADO().TableExists(sActDef) == false)
            {
                createTable(TableName.ActDef, sActDef);
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.HistSnap)) == false)
            {
                createTable(TableName.HistSnap, cfg.GetTable(TableName.HistSnap));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.UserPrefs)) == false)
            {
                createTable(TableName.UserPrefs, cfg.GetTable(TableName.UserPrefs));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.UserGroups)) == false)
            {
                createTable(TableName.UserGroups, cfg.GetTable(TableName.UserGroups));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.Notes)) == false)
            {
                createTable(TableName.Notes, cfg.GetTable(TableName.Notes));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.Attachments)) == false)
            {
                createTable(TableName.Attachments, cfg.GetTable(TableName.Attachments));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.DevEvCont)) == false)
            {
                createTable(TableName.DevEvCont, cfg.GetTable(TableName.DevEvCont));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.HsiMdiDefaults)) == false)
            {
                createTable(TableName.HsiMdiDefaults, cfg.GetTable(TableName.HsiMdiDefaults));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.Default)) == false)
            {
                createTable(TableName.Default, cfg.GetTable(TableName.Default));
            }
            if (Main.ADO().TableExists(cfg.GetTable(TableName.Script)) == false)
            {
                createTable(TableName.Script, cfg.GetTable(TableName.Script));
            }

            // AUDIT table check
            string sAudit = Main.DB.AuditTableName;
            // The audit table name comes from the database settings, so every configuration checks
            // the same table and mcTables keeps it to one request per run.
            if (Main.ADO().TableExists(sAudit) == false)
            {
                createTable(TableName.Audit, sAudit);
            }
            // HSISCRIPTS is created with the Script layout under a fixed name shared by all
            // configurations.
            if (Main.ADO().TableExists("HSISCRIPTS") == false)
            {
                createTable(TableName.Script, "HSISCRIPTS");
            }

            // setup event-specific warnings
            if (EvSWarnings.ContainsKey(sIndex))
            {
                // The dictionary key is case-sensitive while the stored value is compared
                // upper-cased. For example, if two configurations both use index table "IDX" with
                // EvSImport tables "EVS1" and "EVS2", the entry becomes the warning marker. Once
                // marked, the comparison differs for any real table name, so the entry stays
                // marked.
                if (EvSWarnings[sIndex].ToUpper() != sEvSImport.ToUpper())
                {
                    // This is an error condition because two different configs are sharing one table
                    EvSWarnings[sIndex] = "!!WARNING!!";
                }
            }
            else
            {
                // The first configuration seen with this HSIIndex table fixes which EvSImport
                // table is expected with it.
                EvSWarnings.Add(sIndex, sEvSImport);
            }
            if (CaWarnings.ContainsKey(sIndex))
            {
                // Same conflict test for the CalcDef table tied to the shared HSIIndex table.
                if (CaWarnings[sIndex].ToUpper() != sCalcDef.ToUpper())
                {
                    CaWarnings[sIndex] = "!!WARNING!!";
                }
            }
            else
            {
                // The first CalcDef table seen for this HSIIndex table becomes the expected one.
                CaWarnings.Add(sIndex, sCalcDef);
            }
            if (AcWarnings.ContainsKey(sIndex))
            {
                // Same conflict test for the ActDef table tied to the shared HSIIndex table.
                if (AcWarnings[sIndex].ToUpper() != sActDef.ToUpper())
                {
                    AcWarnings[sIndex] = "!!WARNING!!";
                }
            }
            else
            {
                AcWarnings.Add(sIndex, sActDef);
            }
            if (EvDWarnings.ContainsKey(sDevPi))
            {
                // Keyed by the DevPi table name: a different DevEvSI table for the same DevPi
                // table marks a conflict.
                if (EvDWarnings[sDevPi].ToUpper() != sEvSci.ToUpper())
                {
                    EvDWarnings[sDevPi] = "!!WARNING!!";
                }
            }
            else
            {
                EvDWarnings.Add(sDevPi, sEvSci);
            }
            if (DmdlWarnings.ContainsKey(sDevPi))
            {
                // Keyed by the DevPi table name: a different DevSeq table for the same DevPi table
                // marks a conflict.
                if (DmdlWarnings[sDevPi].ToUpper() != sDevSeq.ToUpper())
                {
                    DmdlWarnings[sDevPi] = "!!WARNING!!";
                }
            }
            else
            {
                DmdlWarnings.Add(sDevPi, sDevSeq);
            }

        }

        /// <summary>
        /// Inserts one row per value of i from 1 to 65 into the given table. Each row holds a
        /// generated character, the database's character function applied to i, and a single space.
        /// </summary>
        private void fillEvents(string tbl)
        {
            // The SQL function name depends on the provider: Access uses chr, every other provider
            // uses char.
            string chr = "char";
            if (Main.ADO().DBType() == DatabaseProviders.Access)
            {
                chr = "chr";
            }

            // The bound adds up the groups below: 10 digits, 26 upper-case letters, 26 lower-case
            // letters and 3 symbols, 65 rows in all.
            for (int i = 1; i <= (10 + 26 + 26 + 3); i++)
            {
                char ch;
                if (i < 27)
                {
                    // For i from 1 to 26, adding 64 gives codes 65 to 90, the letters 'A' to 'Z'.
                    ch = (char)(i + 64);
                }
                else if (i < 53)
                {
                    // For i from 27 to 52, adding 70 gives codes 97 to 122, the letters 'a' to
                    // 'z'.
                    ch = (char)(i + 70);
                }
                else if (i < 63)
                {
                    // For i from 53 to 62, subtracting 5 gives codes 48 to 57, the digits '0' to
                    // '9'.
                    ch = (char)(i - 5);
                }
                else
                {
                    // The last three values, 63, 64 and 65, map to '!', '#' and '$'.
                    if (i == 63)
                    {
                        ch = '!';
                    }
                    else if (i == 64)
                    {
                        ch = '#';
                    }
                    else
                    {
                        ch = '$';
                    }
                }

                // For example, i = 1 on a non-Access database gives values('A', char(1), ' '). The
                // character and number are built from the loop, not from outside input.
                string sql = "Insert into " + tbl + " values('" + ch + "', " + chr + "(" + i + "), ' ')";

                // insert the row
                object[] parms2 = { Main.ADO(), sql };
                // Each insert goes through the same portal method as table creation; no result or
                // ADO error is checked here.
                object ret = Portal.PortalMethod(PortalType.TableDatabase, "iswtr", parms2);
            }
        }

        /// <summary>
        /// Handles one table request. It skips the name if already handled this run, otherwise in a
        /// real run it builds the CREATE SQL from cfgForCreate and runs it, and in a preview it
        /// only records the intent. The name is marked as handled before any SQL runs, so a failed
        /// table is not retried later in the same run.
        /// </summary>
        private void createTable(TableName tableType, string tableName)
        {
            //write down it will be created
            if (this.mcTables.Contains(tableName.ToUpper()) == false)
            {
                //mark as done
                this.mcTables.Add(tableName.ToUpper());

                if (this.forReal)
                {
                    // create the table SQL string
                    string theSql = TableHelper.insertTable(tableType, tableName, Main.ADO().DBType(), Main.Settings(), this.cfgForCreate);

                    // create the table
                    object[] parms2 = { Main.ADO(), theSql };
                    // Success or failure is read from Main.ADO().HasError() after the call; the
                    // returned object is not used.
                    object ret = Portal.PortalMethod(PortalType.TableDatabase, "iswtr", parms2);

                    if (!Main.ADO().HasError())
                    {
                        // A created table adds a success line naming it.
                        this.mcMsg.Add(HSIStrings.GetResourceString(TCUtil.createdtable, tableName));
                    }
                    else
                    {
                        // Any failed table marks the run as failed, so Start shows the generic
                        // error instead of the list.
                        this.mbErr = true;
                        this.mcMsg.Add(HSIStrings.GetResourceString(TCUtil.errortable, tableName, Main.ADO().ErrorMessage(false)));
                    }
                }
                //just preview
                else
                {
                    // Preview adds the "would create" line without touching the database.
                    this.mcMsg.Add(HSIStrings.GetResourceString(TCUtil.createtable, tableName));
                }
            }
        }

        /// <summary>
        /// path exists to create a table in for this config
        /// create if they want
        /// </summary>
        private void checkPaths(HSICfg cfg, string configNum)
        {
            // Goes through every value of the PathType enumeration and checks the folder this
            // configuration gives for each one.
            foreach (PathType pt in Enum.GetValues(typeof(PathType)))
            {

                // The folder for this path type comes from the configuration; shared folders are
                // matched upper-cased against mcPaths.
                string path = cfg.GetPath(pt);

                // Only folders that do not exist lead to any message or prompt; existing folders
                // are passed over silently.
                if (Directory.Exists(path) == false)
                {
                    //either it doesn't exist, create
                    if (this.forReal)
                    {
                        // make sure it should not be already be created
                        if (this.mcPaths.Contains(path.ToUpper()) == false)
                        {
                            // ask to create
                            if (HSIMsg.ShowTwoButton(HSIStrings.GetResourceString(TableRes.pathmissing, configNum, path), "Yes", "No", MessageBoxIcon.Question, MessageBoxDefaultButton.Button1) == 1)
                            {
                                // try to create
                                try
                                {
                                    // Directory.CreateDirectory also creates any missing parent
                                    // folders. Exceptions it throws are caught below and reported.
                                    Directory.CreateDirectory(path);
                                    // A created folder adds a success line naming the path.
                                    this.mcMsg.Add(HSIStrings.GetResourceString(TableRes.pathcreated, path));
                                }
                                // if error creating
                                catch (Exception ex)
                                {
                                    // A folder that cannot be created marks the run as failed, and
                                    // the exception message is placed in the report.
                                    this.mbErr = true;
                                    this.mcMsg.Add(HSIStrings.GetResourceString(TableRes.pathcreateerror, configNum, path, ex.Message));
                                }
                            }
                            // don't create
                            else
                            {
                                // Answering No records a skip line. The path is still added to
                                // mcPaths, so later configurations sharing it do not ask again.
                                this.mcMsg.Add(HSIStrings.GetResourceString(TableRes.pathskip, path));
                            }
                            // add to already done
                            this.mcPaths.Add(path.ToUpper());
                        }
                    }
                    // just preview
                    else
                    {
                        // A preview lists each missing folder once per run without asking.
                        if (this.mcPaths.Contains(path.ToUpper()) == false)
                        {
                            // The path is recorded before its message, keeping later
                            // configurations that share the folder from listing it again.
                            this.mcPaths.Add(path.ToUpper());
                            this.mcMsg.Add(HSIStrings.GetResourceString(TableRes.pathcreate, path));
                        }
                    }
                }
            }
        }
        #endregion //Cfg
    }
}

/*
 * Shows and saves edits to one stored record: either an SPC row of numbered DATA values, or a DMS
 * row of defect counts with sample size, NCU and number good, together with its traceability,
 * event, note and note links. One constructor takes the row from a ChartFamily's retrieval table,
 * and the other loads it from the database by part, process and date/time. Both then run initData,
 * initTrace, initNote and initForm in that order, and run initAuditTrail last, because its query
 * reads the labels that initForm fills. Each editable control keeps its starting value in Tag,
 * which DataChanged and btnSave_Click compare with the current text. btnSave_Click validates the
 * pages, sends the values through an SPCData or DMSData object, and mirrors each change into the
 * in-memory DataRow through updateData, which also writes audit entries.
 */
namespace JalleRio
{
    using JalleRio.Retrieval;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Diagnostics;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;

    public partial class EditDataDlg : Form
    {
        /// <summary>
        /// Created only when the audit-trail HIL check in initAuditTrail passes; its DoWork runs
        /// the audit query off the UI thread.
        /// </summary>
        private BackgroundWorker workerThread = null;
        /// <summary>
        /// Configuration and HIL objects are fetched once when the dialog is constructed and are
        /// used for labels, table names and permission checks throughout.
        /// </summary>
        private HSICfg cfg = Main.Config();
        private HSIHIL hil = Main.HIL();
        /// <summary>
        /// Scrolling panel that holds the DMS defect rows; addDMSDefects creates it, and it stays
        /// null on the SPC path.
        /// </summary>
        private Panel defectPanel = null;
        /// <summary>
        /// Numeric format for SPC DATA values: "0" plus one zero per decimal place, so a NUMDEC of
        /// 3 gives "0.000".
        /// </summary>
        private string format = "0";
        /// <summary>
        /// Starts as an empty table, so a bad retrieval index leaves dr null instead of failing.
        /// </summary>
        private DataTable dt = new DataTable();
        /// <summary>
        /// The row being edited; it is null when the index is out of range, and every init method
        /// checks for that before reading a column.
        /// </summary>
        private DataRow dr = null;
        private bool spc;
        /// <summary>
        /// Maps each defect count control to its label; the label text is the defect name, used as
        /// the key for orgDefects and when saving.
        /// </summary>
        private Dictionary<NumericUpDown, Label> dfctLabels;
        /// <summary>
        /// Edit rights for the data fields and for the note, taken from constructor arguments or
        /// set by setViewStatus.
        /// </summary>
        private bool chgData = true;
        private bool chgNote = true;
        /// <summary>
        /// When set, the event, cause, action, bypass and anchor controls are disabled, and the
        /// chart-family initForm turns Save off.
        /// </summary>
        private bool disableEdit = false;
        /// <summary>
        /// Defect name mapped to the count first shown; anyDefectCountChanged removes unchanged
        /// entries from it during save.
        /// </summary>
        private Dictionary<string, double> orgDefects;
        /// <summary>
        /// Last defect count control that took focus; btnRemove_Click removes this row.
        /// </summary>
        private NumericUpDown activeUD = null;
        /// <summary>
        /// Raised while showNCU writes txtNCU, so txtNCU_TextChanged does not call syncOK in the
        /// middle of that update.
        /// </summary>
        private bool skipNCUChange = false;
        /// <summary>
        /// When set, updateTotals overwrites the NCU box with the sum of the defect counts, capped
        /// at the sample size.
        /// </summary>
        private bool sumNCU = false;
        /// <summary>
        /// Set for chart families with external data; it turns off auditing, the duplicate date
        /// check and every database write on save.
        /// </summary>
        private bool externalData = false;
        /// <summary>
        /// Note history mode: the existing note is shown read-only in txtOldNote, and txtNote holds
        /// only a new entry, which is stamped and appended on save.
        /// </summary>
        private bool append;
        private bool audit = false;
        /// <summary>
        /// Set during save when defect rows were added, removed or recounted, because DataChanged
        /// does not scan the controls inside defectPanel.
        /// </summary>
        private bool defectChanged = false;
        /// <summary>
        /// Number of defect names available for the process; btnAdd is disabled once this many rows
        /// are shown. It stays 0 until setMaxListCount runs.
        /// </summary>
        private int maxListCount = 0;
        private TextBox txtOldNote;
        /// <summary>
        /// Chart family from the first constructor; it is null for the database constructor, which
        /// makes a DMS save set needRefresh.
        /// </summary>
        private ChartFamily cFam = null;
        /// <summary>
        /// Written by the worker thread and read by the completion handler on the UI thread.
        /// </summary>
        private DataTable AuditDT;
        /// <summary>
        /// Set on a DMS save when the sample size change can't be patched into the table directly;
        /// BypassChanged then reports true.
        /// </summary>
        private bool needRefresh = false;
        /// <summary>
        /// Set by FormClosing so the worker's completion handler leaves the closing form's controls
        /// alone.
        /// </summary>
        private bool workerCancelled = false;
        private bool dashMessage = false;

        /// <summary>
        /// Edits row dataIndex of retrieval retrIndex in chtFam's attribute-chart data and opens on
        /// tab showPage. canEditData and canEditNote grant editing directly, without going through
        /// setViewStatus, and disEd switches off the event, bypass and anchor controls and Save.
        /// </summary>
        public EditDataDlg(ChartFamily chtFam, int retrIndex, int dataIndex, int showPage, bool canEditData, bool canEditNote, bool disEd, bool dashmsg = false)
        {
            this.InitializeComponent();
            this.spc = chtFam.SPC;
            this.externalData = chtFam.ExternalData;
            // Audit entries are written only for data stored in the database, and only when the
            // auditdata option is set.
            this.audit = !this.externalData && (this.cfg.GetBool(CfgItem.auditdata));
            dashMessage = dashmsg;
            // The timer has a one-second interval; its handler disables it at the first tick, so
            // the dashboard notice appears once.
            if (dashMessage)
            {
                tmrTooltip.Enabled = true;
            }

            if (this.spc)
            {
                // The decimal places come from the chart statistics; a result that is not an int,
                // or is not positive, keeps the whole-number format.
                object _v1 = chtFam.StatValue(retrIndex, VStatItem.Std_NUMDEC);
                if (((_v1 is int) && ((int)_v1 > 0)))
                {
                    this.format = (this.format + ("." + new string('0', ((int)_v1))));
                }
            }
            else
            {
                // sumNCU matters only for DMS rows, so it is read only on that path.
                this.sumNCU = this.cfg.GetBool(CfgItem.sumncu);
            }

            // An out-of-range retrieval index keeps the empty table, so dr stays null and initForm
            // falls back to the chart's statistics for the header labels.
            if (((retrIndex >= 0) && (retrIndex < chtFam.RetrievalCount())))
            {
                this.dt = chtFam.Data(retrIndex, ChartType.ChtAttribute);
            }
            if (((dataIndex >= 0) && (dataIndex < this.dt.Rows.Count)))
            {
                this.dr = this.dt.Rows[dataIndex];
            }
            this.chgData = canEditData;
            this.chgNote = canEditNote;
            this.disableEdit = disEd;
            this.initData();
            this.initTrace();
            this.initNote();
            // cFam is kept for btnSave_Click's DS_SPCSum check; initForm receives chtFam directly.
            this.cFam = chtFam;
            this.initForm(showPage, chtFam);
            // setMaxListCount reads lblProcess, which initForm has just set. checkButtons must run
            // again because the call inside initData saw maxListCount still at 0.
            if (!this.spc)
            {
                this.setMaxListCount();
                this.checkButtons();
            }
            // Runs last because the audit query is built from lblPartNo, lblProcess and
            // lblDateTime, which initForm fills.
            this.initAuditTrail();
        }

        /// <summary>
        /// Loads the record for partno, process and dateTime straight from the database and asks
        /// setViewStatus for the edit rights. If no row matches, a message is shown and the dialog
        /// result is set to Cancel.
        /// </summary>
        public EditDataDlg(string partno, string process, string dateTime, bool spcCheck)
        {
            this.InitializeComponent();
            this.spc = spcCheck;
            this.externalData = false;
            this.audit = !this.externalData && (this.cfg.GetBool(CfgItem.auditdata));

            string desc = string.Empty;
            if (this.spc)
            {
                // getNumDec also returns the standard's description, which initForm shows in the
                // process label for SPC rows.
                int numDec = getNumDec(partno, out desc);
                if (numDec > 0)
                {
                    this.format = (this.format + ("." + new string('0', numDec)));
                }
            }
            else
            {
                this.sumNCU = this.cfg.GetBool(CfgItem.sumncu);
            }
            // Only the first row returned is edited.
            string sql = HSIADO.buildSelectWithJoin(this.spc, partno, process, dateTime, this.cfg, Main.ADO());
            this.dt = Main.ADO().GetDataTable(sql);
            if ((this.dt.Rows.Count > 0))
            {
                // OUTLIER and ANCHOR are not part of the query; they are derived below from VFLAGS
                // and BYPASS.
                this.dt.Columns.Add("OUTLIER", typeof(int));
                this.dt.Columns.Add("ANCHOR", typeof(bool));

                this.dr = this.dt.Rows[0];
                if (this.spc)
                {
                    // Bit value 8 of VFLAGS marks an anchor; for example, VFLAGS 9 gives 9 & 8 =
                    // 8, so ANCHOR is true.
                    int anchor = (int)this.dt.Rows[0]["VFLAGS"] & 8;
                    if (anchor == 8)
                    {
                        this.dt.Rows[0]["ANCHOR"] = true;
                    }
                    else
                    {
                        this.dt.Rows[0]["ANCHOR"] = false;
                    }

                    // The 0x0001 flag bit, as tested by HSIMath.AnyBitIsSet, marks the row as an
                    // outlier.
                    int flags = (int)this.dt.Rows[0]["VFLAGS"];
                    bool anyOut = HSIMath.AnyBitIsSet(flags, 0x0001);

                    // BYPASS takes precedence. A positive BYPASS gives OUTLIER -2 even when the
                    // outlier bit is set; otherwise the bit gives -1, and anything else gives 0.
                    // An unparseable BYPASS counts as 0.
                    int bypass = 0;
                    Int32.TryParse(this.dt.Rows[0]["BYPASS"].ToString(), out bypass);
                    if (bypass > 0)
                    {
                        this.dt.Rows[0]["OUTLIER"] = -2;
                    }
                    else if (anyOut)
                    {
                        this.dt.Rows[0]["OUTLIER"] = -1;
                    }
                    else
                    {
                        this.dt.Rows[0]["OUTLIER"] = 0;
                    }
                }
                // Writes the chgData and chgNote fields through out parameters; the user may be
                // prompted here.
                this.setViewStatus(out chgData, out chgNote);
                this.disableEdit = false;
                this.initData();
                this.initTrace();
                this.initNote();
                // This overload always opens on the first tab.
                this.initForm(desc);
                if (!this.spc)
                {
                    this.setMaxListCount();
                    this.checkButtons();
                }
                initAuditTrail();
            }
            else
            {
                HSIMsg.Show(JalleRio.Properties.Resources.Nolinked + " " + JalleRio.Properties.Resources.Runnote + " " + JalleRio.Properties.Resources.Betweendata);
                this.DialogResult = DialogResult.Cancel;
                this.Close();
            }
        }

        /// <summary>
        /// Removes the Audit Trail tab when the HIL check fails. Otherwise it starts the query in
        /// the background and leaves the completion handler to fill the grid or remove the tab.
        /// </summary>
        private void initAuditTrail()
        {
            if (!HILWin.Passed(HILType.AuditTrail))
            {
                tabL.TabPages.Remove(tabPageAudit);
            }
            else
            {
                // create the background worker for retrieving from the database and executing the commands
                workerThread = new BackgroundWorker();
                workerThread.DoWork += new DoWorkEventHandler(WorkerThread_DoWork);
                workerThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerThread_RunWorkerCompleted);
                workerThread.WorkerReportsProgress = false;
                // Cancellation support is declared, but closing is signalled through
                // workerCancelled, which the completion handler checks.
                workerThread.WorkerSupportsCancellation = true;
                workerThread.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Builds the audit query for both the data table and the note table of the row. AUDIT_KEY
        /// must match the key written by writeAudit and btnSave_Click: the quoted part number, then
        /// the displayed date for SPC, or the quoted part and process, then the date for DMS, as in
        /// "P1","OP10",&lt;date text&gt;.
        /// </summary>
        private void WorkerThread_DoWork(object sender, DoWorkEventArgs e)
        {
            string sql = "Select * from " + cfg.GetTable(TableName.TN_Audit) + " where (TABLE_NAME = '";
            if (spc)
            {
                sql += cfg.GetTable(TableName.TN_SPCData) + "' or TABLE_NAME ='" + cfg.GetTable(TableName.TN_SPCNote) + "') AND AUDIT_KEY = '";
                sql += "\"" + Main.ADO().FixQuotes(this.lblPartNo.Text.Trim()) + "\"," + Main.ADO().FixQuotes(this.lblDateTime.Text) + "'";
            }
            else
            {
                sql += cfg.GetTable(TableName.TN_DMSData) + "' or TABLE_NAME ='" + cfg.GetTable(TableName.TN_DMSNote) + "') AND AUDIT_KEY = '";
                sql += "\"" + Main.ADO().FixQuotes(this.lblPartNo.Text.Trim()) + "\",\"" + Main.ADO().FixQuotes(this.lblProcess.Text.Trim()) + "\"," + Main.ADO().FixQuotes(this.lblDateTime.Text) + "'";
            }
            // Newest audit entries come first.
            sql += " ORDER BY IDX DESC";
            // Shared with the completion handler, which runs on the UI thread after this method
            // returns.
            AuditDT = Main.ADO().GetDataTable(sql);
        }

        private void WorkerThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (workerCancelled)
            {
                // form was closed before the audit trail was loaded
            }
            else if (AuditDT != null && AuditDT.Rows.Count > 0)
            {
                //found recs. So fill grid, otherwise just hide
                fillAuditTrail(AuditDT);
            }
            else
            {
                tabL.TabPages.Remove(tabPageAudit);
            }
        }

        /// <summary>
        /// Reformats the rows in place, binds them to dbgView, then renames the columns to
        /// localized captions. dbgView_CellMouseDoubleClick looks cells up by those captions, so
        /// the two must stay in step.
        /// </summary>
        private void fillAuditTrail(DataTable dt)
        {
            // format date/time into configured format
            int dtType = JalleRio.Main.Config().GetInt(CfgItem.CD_DateTimeFormat);
            foreach (DataRow row in dt.Rows)
            {
                // DATE_TIME is replaced by its text in the configured display format, and literal
                // [CR] markers in CHANGES become line breaks for the multi-line cell.
                row["USER_NAME"] = row["USER_NAME"].ToString().Trim();
                string dtStr = row["DATE_TIME"].ToString();
                row["DATE_TIME"] = HSIStrings.StrToDateI(dtStr, dtType);
                row["TABLE_NAME"] = row["TABLE_NAME"].ToString().Trim();
                row["AUDIT_KEY"] = row["AUDIT_KEY"].ToString().Trim();
                row["CHANGES"] = row["CHANGES"].ToString().Trim().Replace("[CR]", "\r\n");
            }

            dbgView.DataSource = dt;
            // Renaming after binding also renames the grid's columns; each name looked up here
            // must exist in the audit table.
            dt.Columns["IDX"].ColumnName = JalleRio.Properties.Resources.AUDIT_IDX;
            dt.Columns["USER_NAME"].ColumnName = JalleRio.Properties.Resources.AUDIT_USER_NAME;
            dt.Columns["DATE_TIME"].ColumnName = JalleRio.Properties.Resources.AUDIT_DATE_TIME;
            dt.Columns["AUDIT_TYPE"].ColumnName = JalleRio.Properties.Resources.AUDIT_AUDIT_TYPE;
            dt.Columns["CONFIG_NO"].ColumnName = JalleRio.Properties.Resources.AUDIT_CONFIG_NO;
            dt.Columns["TABLE_NAME"].ColumnName = JalleRio.Properties.Resources.AUDIT_TABLE_NAME;
            dt.Columns["AUDIT_KEY"].ColumnName = JalleRio.Properties.Resources.AUDIT_AUDIT_KEY;
            dt.Columns["EVENT"].ColumnName = JalleRio.Properties.Resources.AUDIT_EVENT;
            dt.Columns["CHANGES"].ColumnName = JalleRio.Properties.Resources.AUDIT_CHANGES;

            // Columns are addressed by position: column 8 gets a fixed 350-pixel width, and the
            // others size to all of their cells.
            dbgView.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            // Programmatic sort mode stops a header click from sorting the date column, whose
            // cells now hold formatted text.
            dbgView.Columns[2].SortMode = DataGridViewColumnSortMode.Programmatic;
            dbgView.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[4].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[5].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[6].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[7].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[8].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dbgView.Columns[8].Width = 350;

            // Keeps each width measured from all cells while switching to DisplayedCells sizing;
            // setting Width after the mode change holds the measured value.
            for (int i = 0; i < dbgView.Columns.Count; i++)
            {
                int w = dbgView.Columns[i].Width;
                dbgView.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
                dbgView.Columns[i].Width = w;
            }
        }

        /// <summary>
        /// Fills the header labels and the date field for the database constructor; Description is
        /// the standard's description for SPC rows.
        /// </summary>
        private void initForm(string Description)
        {
            string colName;
            if (this.spc)
            {
                colName = VDataColumn.PARTNO.ToString();
                if (((this.dr != null) && this.dt.Columns.Contains(colName)))
                {
                    this.lblPartNo.Text = this.dr[colName].ToString();
                }
                this.lblProcess.Text = Description;
                colName = Enum.GetName(typeof(VDataColumn), VDataColumn.DATETIME);
            }
            else
            {
                this.tabPageData.Text = cfg.GetStr(CfgItem.CD_DataTabName);
                this.chkMon.Visible = false;
                colName = Enum.GetName(typeof(DDataColumn), DDataColumn.PARTNO);
                if (((this.dr != null) && this.dt.Columns.Contains(colName)))
                {
                    this.lblPartNo.Text = this.dr[colName].ToString();
                }
                colName = Enum.GetName(typeof(DDataColumn), DDataColumn.PROCESS);
                if (((this.dr != null) && this.dt.Columns.Contains(colName)))
                {
                    this.lblProcess.Text = this.dr[colName].ToString();
                }
                colName = Enum.GetName(typeof(DDataColumn), DDataColumn.DATETIME);
            }
            // lblDateTime shows the date in the configured format, while its Tag keeps the stored
            // text, which save passes on as the original key and as the old audit value.
            int dtType = JalleRio.Main.Config().GetInt(CfgItem.CD_DateTimeFormat);
            if (((this.dr != null) && this.dt.Columns.Contains(colName)))
            {
                this.lblDateTime.Text = HSIStrings.StrToDateI(this.dr[colName].ToString(), dtType);
                this.lblDateTime.Tag = this.dr[colName].ToString();
                // Format 0 is checked against seconds and milliseconds, and format 1 against
                // milliseconds only. If the stored value has such a part, the date field is locked
                // and shown in format 2, and the duplicate check in btnSave_Click, which needs the
                // field enabled, is skipped. For example, format 0 with 30 seconds gives 30 + 0 >
                // 0 and locks the field.
                bool overwrite = true;
                if ((dtType < 2))
                {
                    DateTime dt = HSIStrings.StrToDate(this.dr[colName].ToString());
                    int sec = dt.Second;
                    int ms = dt.Millisecond;
                    if (((((dtType == 0) && ((sec + ms) > 0))) || ((dtType == 1) && (ms > 0))))
                    {
                        this.txtDateTime.Enabled = false;
                        this.btnDT.Enabled = false;
                        this.txtDateTime.Text = HSIStrings.StrToDateI(this.dr[colName].ToString(), 2);
                        overwrite = false;
                    }
                }
                if (overwrite)
                {
                    this.txtDateTime.Text = this.lblDateTime.Text;
                }
            }
            else
            {
                // With no row or no date column, the date can't be edited.
                this.lblDateTime.Text = "";
                this.txtDateTime.Text = "";
                this.txtDateTime.Enabled = false;
                this.btnDT.Enabled = false;
            }
            // The Tag records the shown text, so DateChanged and the duplicate date check in
            // btnSave_Click can tell whether the date was edited.
            this.txtDateTime.Tag = this.txtDateTime.Text;

            this.tabL.SelectTab(0);
            // Save is enabled by either edit right, or by the visibility of the event, bypass or
            // (SPC only) anchor HIL items, whose controls initNote enables independently of those
            // rights.
            this.btnSave.Enabled = (chgData || chgNote || Main.HIL().Visible(HILType.DF_EventReason) || Main.HIL().Visible(HILType.VF_BypassReason) || (this.spc && Main.HIL().Visible(HILType.VF_AnchorReason)));
        }

        /// <summary>
        /// Reads NUMDEC and DESCRIPT from the standards table for the part's row with INDEXUDL '0'.
        /// Returns 0 and an empty description when there is no row, and 0 when NUMDEC doesn't
        /// parse.
        /// </summary>
        private int getNumDec(string partno, out string desc)
        {
            string sql = "SELECT NUMDEC,DESCRIPT from " + this.cfg.GetTable(TableName.Vstds) + " WHERE PARTNO = '" + Main.ADO().FixQuotes(partno) + "' AND INDEXUDL = '0'";
            DataTable dt = Main.ADO().GetDataTable(sql);
            if ((dt.Rows.Count > 0))
            {
                string aString = "";
                int numDec = 0;
                aString = dt.Rows[0]["NUMDEC"].ToString();
                Int32.TryParse(aString, out numDec);
                desc = dt.Rows[0]["DESCRIPT"].ToString();
                return numDec;
            }
            else
            {
                desc = string.Empty;
                return 0;
            }
        }

        /// <summary>
        /// Turns three HIL levels into separate data and note edit rights, prompting through
        /// HILWin.Passed where needed; the level values are compared only for equality.
        /// </summary>
        private void setViewStatus(out bool dataOK, out bool noteOK)
        {
            bool answer = false;
            int dataHil = hil.HILLevel(HILType.DF_EditReason);
            int noteHil = hil.HILLevel(HILType.DF_BypassReason);

            int bypassHil = hil.HILLevel(HILType.DF_EditComplete);
            // Merges the DF_EditComplete level into the note level by precedence: 3 always
            // overrides, 4 overrides anything but 3, 1 overrides anything but 3 or 4, and 2
            // replaces only 0. For example, note level 2 with complete level 1 becomes 1.
            switch (bypassHil)
            {
                case 3:
                    noteHil = 3;
                    break;
                case 4:
                    if (noteHil != 3)
                    {
                        noteHil = 4;
                    }
                    break;
                case 1:
                    if ((noteHil != 3) && (noteHil != 4))
                    {
                        noteHil = 1;
                    }
                    break;
                case 2:
                    if (noteHil == 0)
                    {
                        noteHil = 2;
                    }
                    break;
            }

            // The first matching branch wins: equal levels share one DF_EditReason check, then
            // come data 3, note 3, data 0 and note 0. For example, data 0 with note 3 reaches the
            // note-3 branch, so data still gets its own check instead of being denied.
            if (dataHil == noteHil)
            {
                dataOK = HILWin.Passed(HILType.DF_EditReason, ref answer);
                noteOK = dataOK;
                return;
            }
            else if ((dataHil == 3))
            {
                dataOK = true;
                noteOK = HILWin.Passed(HILType.DF_BypassReason, ref answer);
                return;
            }
            else if ((noteHil == 3))
            {
                dataOK = HILWin.Passed(HILType.DF_EditReason, ref answer);
                noteOK = true;
                return;
            }
            else if (((dataHil == 0)))
            {
                dataOK = false;
                noteOK = HILWin.Passed(HILType.DF_BypassReason, ref answer);
                return;
            }
            else if ((noteHil == 0))
            {
                dataOK = HILWin.Passed(HILType.DF_EditReason, ref answer);
                noteOK = false;
                return;
            }

            // The levels differ here and none is 0 or 3. The side at level 2, or else data at
            // level 1, gets the first prompt, worded for data and notes; passing it grants both
            // sides, and failing it falls back to a prompt for the other side alone. Data 4 with
            // note 1 reaches the last branch, which prompts the note side first.
            if (dataHil == 2)
            {
                dataOK = HILWin.Passed(HILType.DF_EditReason, HILStr.EditDataAndNotes, ref answer);
                if (dataOK)
                {
                    noteOK = true;
                }
                else
                {
                    noteOK = HILWin.Passed(HILType.DF_BypassReason, HILStr.EditNotes, ref answer);
                }
            }
            else if (noteHil == 2)
            {
                noteOK = HILWin.Passed(HILType.DF_BypassReason, HILStr.EditDataAndNotes, ref answer);
                if (noteOK)
                {
                    dataOK = true;
                }
                else
                {
                    dataOK = HILWin.Passed(HILType.DF_EditReason, HILStr.EditData, ref answer);
                }
            }
            else if (dataHil == 1)
            {
                dataOK = HILWin.Passed(HILType.DF_EditReason, HILStr.EditDataAndNotes, ref answer);
                if (dataOK)
                {
                    noteOK = true;
                }
                else
                {
                    noteOK = HILWin.Passed(HILType.DF_BypassReason, HILStr.EditNotes, ref answer);
                }
            }
            else
            {
                noteOK = HILWin.Passed(HILType.DF_BypassReason, HILStr.EditDataAndNotes, ref answer);
                if (noteOK)
                {
                    dataOK = true;
                }
                else
                {
                    dataOK = HILWin.Passed(HILType.DF_EditReason, HILStr.EditData, ref answer);
                }
            }
        }

        /// <summary>
        /// Fills the header labels and the date field for the chart-family constructor, using the
        /// chart's statistics when the row or its column is missing. It then selects showPage and
        /// decides whether Save and the monitor option are available.
        /// </summary>
        private void initForm(int showPage, ChartFamily chtFam)
        {
            string colName;
            if (this.spc)
            {
                colName = Enum.GetName(typeof(VDataColumn), VDataColumn.PARTNO);
                if (((this.dr != null) && this.dt.Columns.Contains(colName)))
                {
                    this.lblPartNo.Text = this.dr[colName].ToString();
                }
                else
                {
                    this.lblPartNo.Text = chtFam.StatStr(VStatItem.Std_PARTNO);
                }
                this.lblProcess.Text = chtFam.StatStr(VStatItem.Std_DESCRIPT);
                colName = Enum.GetName(typeof(VDataColumn), VDataColumn.DATETIME);
            }
            else
            {
                this.tabPageData.Text = cfg.GetStr(CfgItem.CD_DataTabName);
                this.chkMon.Visible = false;

                colName = Enum.GetName(typeof(DDataColumn), DDataColumn.PARTNO);
                if (((this.dr != null) && this.dt.Columns.Contains(colName)))
                {
                    this.lblPartNo.Text = this.dr[colName].ToString();
                }
                else
                {
                    this.lblPartNo.Text = chtFam.StatStr(DStatItem.DS_PartNum);
                }

                colName = Enum.GetName(typeof(DDataColumn), DDataColumn.PROCESS);
                if (((this.dr != null) && this.dt.Columns.Contains(colName)))
                {
                    this.lblProcess.Text = this.dr[colName].ToString();
                }
                else
                {
                    this.lblProcess.Text = chtFam.StatStr(DStatItem.DS_Process);
                }
                colName = Enum.GetName(typeof(DDataColumn), DDataColumn.DATETIME);
            }
            // Same date handling as the database initForm: display text, stored-text Tag, and a
            // lock when the configured format can't show the stored seconds or milliseconds.
            int dtType = JalleRio.Main.Config().GetInt(CfgItem.CD_DateTimeFormat);

            if (((this.dr != null) && this.dt.Columns.Contains(colName)))
            {
                this.lblDateTime.Text = HSIStrings.StrToDateI(this.dr[colName].ToString(), dtType);
                this.lblDateTime.Tag = this.dr[colName].ToString();
                bool overwrite = true;
                if ((dtType < 2))
                {
                    DateTime dt = HSIStrings.StrToDate(this.dr[colName].ToString());
                    int sec = dt.Second;
                    int ms = dt.Millisecond;
                    if (((((dtType == 0) && ((sec + ms) > 0))) || ((dtType == 1) && (ms > 0))))
                    {
                        this.txtDateTime.Enabled = false;
                        this.btnDT.Enabled = false;
                        this.txtDateTime.Text = HSIStrings.StrToDateI(this.dr[colName].ToString(), 2);
                        overwrite = false;
                    }
                }
                if (overwrite)
                {
                    this.txtDateTime.Text = this.lblDateTime.Text;
                }
            }
            else
            {
                this.lblDateTime.Text = "";
                this.txtDateTime.Text = "";
                this.txtDateTime.Enabled = false;
                this.btnDT.Enabled = false;
            }
            this.txtDateTime.Tag = this.txtDateTime.Text;

            // An out-of-range page leaves the first tab selected.
            if (((showPage >= 0) && (showPage < this.tabL.TabPages.Count)))
            {
                this.tabL.SelectTab(showPage);
            }
            // disableEdit overrides every other reason to allow Save, and a disabled Save also
            // disables the monitor option.
            this.btnSave.Enabled = ((this.chgData || (this.chgNote || Main.HIL().Visible(HILType.DF_EventReason)) || (Main.HIL().Visible(HILType.VF_BypassReason)))
                || (chtFam.SPC && (Main.HIL().Visible(HILType.VF_AnchorReason)))) && !this.disableEdit;
            if (!this.btnSave.Enabled)
            {
                this.chkMon.Enabled = false;
            }
        }

        /// <summary>
        /// Builds the Data tab. SPC rows get one label and one text box per DATA value, laid out in
        /// a grid. DMS rows get the defect panel with one row per defect whose count is above zero,
        /// then the sample size, NCU and number-good boxes.
        /// </summary>
        private void initData()
        {
            int i = 0;

            List<Control> ctrls;
            if (this.spc)
            {
                if (((this.dr != null) && this.dt.Columns.Contains(Enum.GetName(typeof(VDataColumn), VDataColumn.SUBSIZE))))
                {
                    // A row's sub-size column, when present, sets how many DATA fields are shown.
                    // Otherwise the count is how many consecutive DATA1, DATA2, ... columns exist.
                    i = Convert.ToInt32(this.dr[Enum.GetName(typeof(VDataColumn), VDataColumn.SUBSIZE)]);
                }
                else
                {
                    while (dt.Columns.Contains("DATA" + (i + 1).ToString()))
                    {
                        i++;
                    }
                }

                // Each DATA box is positioned from its index and the total count; a missing or
                // non-double value leaves the box empty.
                for (int j = 1; j <= i; j++)
                {
                    ctrls = this.newDataControls(j, i);
                    ctrls[0].Text = JalleRio.Properties.Resources.Data + " " + j.ToString();
                    string colName = "DATA" + j.ToString();
                    if (((this.dr != null) && this.dt.Columns.Contains(colName) && (this.dr[colName] is double)))
                    {
                        // The sentinel value shows as "*", which btnSave_Click maps back to the
                        // sentinel on save.
                        if (Convert.ToDouble(this.dr[colName]) == HSIMath.Sentinel())
                        {
                            ctrls[1].Text = "*";
                        }
                        else
                        {
                            ctrls[1].Text = ((double)this.dr[colName]).ToString(this.format);
                        }
                    }
                    // Tag keeps the shown text; btnSave_Click parses it back to decide whether the
                    // value changed, and DataChanged compares it as text.
                    ctrls[1].Tag = ctrls[1].Text;
                    this.tabPageData.Controls.Add(ctrls[0]);
                    this.tabPageData.Controls.Add(ctrls[1]);
                }
            }
            else
            {
                // Both dictionaries must exist before addDMSDefects and newDefectControls run,
                // since newDefectControls registers each row in dfctLabels.
                this.dfctLabels = new Dictionary<NumericUpDown, Label>();
                this.orgDefects = new Dictionary<string, double>();
                this.addDMSDefects(); // add defect controls
                // Counts DEFECTn/DEFECTCNTn column pairs up to the first missing one, so both
                // columns exist for every index used below.
                while ((this.dt.Columns.Contains("DEFECT" + (i + 1).ToString()) && this.dt.Columns.Contains("DEFECTCNT" + (i + 1).ToString())))
                {
                    i++;
                }
                for (int j = 1; j <= i; j++)
                {
                    string defectName = "DEFECT" + j.ToString();
                    string defectCount = "DEFECTCNT" + j.ToString();
                    // Only counts above zero get a row; zero or non-double counts are treated as
                    // empty slots.
                    if (((this.dr != null) && (this.dr[defectCount] is double) && ((double)this.dr[defectCount] > 0)))
                    {
                        ctrls = this.newDefectControls();
                        string txt = string.Empty;
                        if (((this.dr != null) && this.dt.Columns.Contains(defectName)))
                        {
                            txt = this.dr[defectName].ToString().Trim();
                        }
                        if ((txt.Length > 0))
                        {
                            ctrls[0].Text = txt;
                        }
                        else
                        {
                            // An unnamed defect is labelled from the configured defect label and
                            // its row number; with two rows already on the panel (four controls),
                            // it becomes row 3.
                            ctrls[0].Text = "[" + cfg.GetCfgStr(CfgItem.dfctlabel) + " " + ((this.defectPanel.Controls.Count / 2) + 1).ToString() + "]";
                        }
                        if (((this.dr != null) && this.dt.Columns.Contains(defectCount) && (this.dr[defectCount] is double)))
                        {
                            ctrls[1].Text = ((double)this.dr[defectCount]).ToString("0");
                            // A repeated defect name keeps only its first count in orgDefects.
                            if (!this.orgDefects.ContainsKey(ctrls[0].Text))
                            {
                                this.orgDefects.Add(ctrls[0].Text, (double)this.dr[defectCount]);
                            }
                        }
                        ctrls[1].Tag = ctrls[1].Text;
                        this.defectPanel.Controls.Add(ctrls[0]);
                        this.defectPanel.Controls.Add(ctrls[1]);
                        ctrls[1].BringToFront();
                    }
                }
                // checkButtons runs here while maxListCount is still 0, which disables Add until
                // the constructor calls it again.
                checkButtons();
                addDMSSummaryControls();
            }
        }

        /// <summary>
        /// Enables or disables the first direct child with the given name; deeper controls are not
        /// searched, and a missing name changes nothing.
        /// </summary>
        private void setEnabled(Control.ControlCollection controls, string name, bool enabled)
        {
            foreach (Control c in controls)
            {
                if ((c.Name == name))
                {
                    c.Enabled = enabled;
                    break;
                }
            }
        }

        /// <summary>
        /// Adds the defect headings, the scrolling defectPanel, and the Add and Remove buttons to
        /// the Data tab. checkButtons finds the buttons by these names and refines the state they
        /// get here from chgData.
        /// </summary>
        private void addDMSDefects()
        {
            Label dl10 = new Label();
            dl10.Name = "lblDefect";
            dl10.UseMnemonic = false;
            dl10.Text = cfg.GetCfgStr(CfgItem.dfctlabel);
            dl10.AutoSize = true;
            dl10.Location = new Point(25, 15);
            tabPageData.Controls.Add((Control)dl10);

            Label dl11 = new Label();
            dl11.Name = "lblCount";
            dl11.UseMnemonic = false;
            dl11.Text = ChartStr.Count;
            dl11.AutoSize = true;
            dl11.Location = new Point(545, 15);
            tabPageData.Controls.Add((Control)dl11);

            defectPanel = new Panel();
            defectPanel.Name = "pnlDefects";
            defectPanel.AutoScroll = true;
            defectPanel.BorderStyle = BorderStyle.Fixed3D;
            defectPanel.Location = new Point(25, 35);
            defectPanel.Size = new Size(600, 245);
            tabPageData.Controls.Add((Control)defectPanel);

            Button btn = new Button();
            btn.Location = new Point(650, 100);
            btn.Name = "btnAdd";
            btn.Size = new Size(100, 28);
            btn.TabIndex = 0;
            btn.Text = "&Add";
            btn.UseVisualStyleBackColor = true;
            btn.Enabled = chgData;
            btn.Click += new EventHandler(btnAdd_Click);
            tabPageData.Controls.Add((Control)btn);

            btn = new Button();
            btn.Location = new Point(650, 200);
            btn.Name = "btnRemove";
            btn.Size = new Size(100, 28);
            btn.TabIndex = 0;
            btn.Text = "&Remove";
            btn.UseVisualStyleBackColor = true;
            btn.Enabled = chgData;
            btn.Click += new EventHandler(btnRemove_Click);
            tabPageData.Controls.Add((Control)btn);
        }

        /// <summary>
        /// Creates one label and one count control for the next defect row and registers the pair
        /// in dfctLabels; the caller adds both to defectPanel. The row index is the panel's control
        /// count halved, which holds because every row adds exactly two controls.
        /// </summary>
        private List<Control> newDefectControls()
        {
            List<Control> lst = new List<Control>();

            int oneLine = txtDateTime.Height + 2;
            int cnt = (this.defectPanel.Controls.Count / 2) + 1;
            // Rows are one text-box height plus 2 apart; with a 20-pixel box, the third row starts
            // at 44, so its label sits at y 49 and its counter at y 46.
            int start = oneLine * (cnt - 1);
            Label lbl = new Label();
            lbl.AutoSize = true;
            lbl.Location = new Point(5, 5 + start);
            lbl.Click += new EventHandler(lbl_Click);
            lbl.UseMnemonic = false;
            lst.Add(lbl);

            NumericUpDown ud = new NumericUpDown();
            ud.Width = 70;
            ud.Location = new Point(505, 2 + start);
            // A minimum of 1 means a defect row can't hold zero; removing the row is the way to
            // clear a defect.
            ud.Minimum = 1;
            ud.Maximum = Int32.MaxValue;
            ud.DecimalPlaces = 0;
            ud.Enabled = chgData;
            ud.TabIndex = cnt;
            ud.GotFocus += new EventHandler(ud_GotFocus);
            ud.ValueChanged += new EventHandler(ud_ValueChanged);
            lst.Add(ud);

            this.dfctLabels.Add(ud, lbl);

            return lst;
        }

        /// <summary>
        /// Adds the sample size, NCU and number-good boxes along the bottom of the Data tab, filled
        /// from SSIZE, NCU and NumberGood. Each Tag keeps the initial text for DataChanged.
        /// </summary>
        private void addDMSSummaryControls()
        {
            string colName;
            // With a 344-pixel page, a 20-pixel box and a 13-pixel label, offset is 301 and line2
            // is 319.
            int offset = tabPageData.Height - 10 - txtDateTime.Height - lblDateTime.Height;
            int line2 = offset + lblDateTime.Height + 5;
            double ss = 0;
            double ncu = 0;
            double ng = 0;

            Label dl10 = new Label();
            dl10.Name = "lblSS";
            dl10.Text = cfg.GetCfgStr(CfgItem.ssizelabel);
            dl10.AutoSize = true;
            dl10.Location = new Point(25, offset);
            tabPageData.Controls.Add((Control)dl10);

            TextBox txt = new TextBox();
            txt.Name = "txtSS";
            txt.Width = 120;
            txt.Location = new Point(25, line2);
            colName = Enum.GetName(typeof(DDataColumn), DDataColumn.SSIZE);
            if (((this.dr != null) && this.dt.Columns.Contains(colName) && (this.dr[colName] is double)))
            {
                ss = (double)this.dr[colName];
            }
            txt.Text = ss.ToString("0"); // user editable
            txt.Tag = txt.Text; // to determine changed in DataChanged function
            txt.ReadOnly = !chgData;
            txt.TabIndex = 21;
            // Sample size accepts digits only and recalculates the totals when it loses focus.
            txt.KeyPress += new KeyPressEventHandler(intKeysOnly);
            txt.LostFocus += new EventHandler(txtSS_LostFocus);
            tabPageData.Controls.Add((Control)txt);

            dl10 = new Label();
            dl10.Name = "lblNCU";
            dl10.Text = cfg.GetCfgStr(CfgItem.nculabel);
            dl10.AutoSize = true;
            dl10.Location = new Point(265, offset);
            tabPageData.Controls.Add((Control)dl10);

            txt = new TextBox();
            txt.Name = "txtNCU";
            txt.Width = 120;
            txt.Location = new Point(265, line2);
            colName = Enum.GetName(typeof(DDataColumn), DDataColumn.NCU);
            if (((this.dr != null) && this.dt.Columns.Contains(colName) && (this.dr[colName] is double)))
            {
                ncu = (double)this.dr[colName];
            }
            txt.Text = ncu.ToString("0"); // user editable
            txt.Tag = txt.Text; // to determine changed in DataChanged function
            txt.ReadOnly = !chgData;
            // Typing in NCU resynchronizes the number-good box through syncOK.
            txt.TextChanged += new EventHandler(txtNCU_TextChanged);
            txt.KeyPress += new KeyPressEventHandler(intKeysOnly);
            txt.TabIndex = 21;
            tabPageData.Controls.Add((Control)txt);

            dl10 = new Label();
            dl10.Name = "lblNumGood";
            dl10.Text = cfg.GetCfgStr(CfgItem.numgoodlabel);
            dl10.AutoSize = true;
            dl10.Location = new Point(505, offset);
            tabPageData.Controls.Add((Control)dl10);

            txt = new TextBox();
            txt.Name = "txtNumGood";
            txt.Width = 120;
            txt.Location = new Point(505, line2);
            colName = Enum.GetName(typeof(DDataColumn), DDataColumn.NumberGood);
            if (((this.dr != null) && this.dt.Columns.Contains(colName) && (this.dr[colName] is double)))
            {
                ng = (double)this.dr[colName];
            }
            else
            {
                // Without a stored number good, it is derived as sample size minus NCU, floored at
                // 0; for example, 50 and 60 give 0.
                ng = ss - ncu;
                if (ng < 0)
                {
                    ng = 0;
                }
            }
            txt.Text = ng.ToString("0"); // user editable
            txt.Tag = txt.Text; // to determine changed in DataChanged function
            txt.ReadOnly = !chgData;
            txt.TabIndex = 21;
            // Number good has no handlers of its own; syncOK rewrites it when the sample size or
            // NCU changes.
            tabPageData.Controls.Add((Control)txt);
        }

        /// <summary>
        /// Creates the label and text box for DATA value grpNum out of max, using calcDataStart for
        /// the column and row and yOffset for the top margin.
        /// </summary>
        private List<Control> newDataControls(int grpNum, int max)
        {
            int num, dataWidth, x;
            calcDataStart(grpNum, max, out num, out dataWidth, out x);

            int oneLine = txtDateTime.Height + 2;
            int start = oneLine * (num - 1);
            int offset = yOffset(max, oneLine);
            List<Control> lst = new List<Control>();
            Label lbl = new Label();
            lbl.Name = "lblData" + grpNum.ToString();
            lbl.UseMnemonic = false;
            lbl.AutoSize = true;
            lbl.Location = new Point(x, offset + start);
            lst.Add(lbl);

            TextBox txt = new TextBox();
            txt.Name = "txtData" + grpNum.ToString();
            txt.Width = dataWidth;
            // The box sits 55 pixels right of the label and 3 pixels higher, so the two line up.
            txt.Location = new Point(x + 55, offset - 3 + start);
            txt.ReadOnly = !chgData;
            txt.TabIndex = grpNum;
            txt.KeyPress += new KeyPressEventHandler(numKeysOnly);
            lst.Add(txt);

            return lst;
        }

        /// <summary>
        /// Returns the top margin that vertically centres the tallest column of rows on the Data
        /// page. Below 15 values, all rows form one column; in the listed ranges, the tallest
        /// column has 10 to 14 rows, matching calcDataStart. For example, a 344-pixel page with
        /// 22-pixel rows and 8 values gives (344 - 176) / 2 = 84.
        /// </summary>
        private int yOffset(int max, int ctlOffset)
        {
            if ((max < 15))
            {
                return ((this.tabPageData.Height - (ctlOffset * max)) / 2);
            }
            else if (((max >= 16) && (max <= 20)) || ((max >= 25) && (max <= 30))
                        || ((max >= 35) && (max <= 40)) || ((max >= 45) && (max <= 50)))
            {
                return ((this.tabPageData.Height - (ctlOffset * 10)) / 2);
            }
            else if ((max == 21) || (max == 31) || (max == 41) || (max == 51))
            {
                return ((this.tabPageData.Height - (ctlOffset * 11)) / 2);
            }
            else if ((max == 22) || (max == 32) || (max == 42) || (max == 52))
            {
                return ((this.tabPageData.Height - (ctlOffset * 12)) / 2);
            }
            else if ((max == 23) || (max == 33) || (max == 43) || (max == 53))
            {
                return ((this.tabPageData.Height - (ctlOffset * 13)) / 2);
            }
            else if ((max == 24) || (max == 34) || (max == 44) || (max == 54))
            {
                return ((this.tabPageData.Height - (ctlOffset * 14)) / 2);
            }

            // Counts outside the listed ranges get a fixed margin of 15.
            return 15;
        }

        /// <summary>
        /// Picks the text box width and the column for each DATA value: num is its row within that
        /// column, and colStartX is the column's left edge. Up to 15 values use one column; larger
        /// counts fill columns of 10, and later columns take 15 rows once the count passes 55. For
        /// example, max 30 and grpNum 23 give width 120 and row 3 of the column at x 536.
        /// </summary>
        private void calcDataStart(int grpNum, int max, out int num, out int dataWidth, out int colStartX)
        {
            // The width narrows as columns are added: 120 below 35 values and above 75, 100 from
            // 35 to 44, and 95 from 45 to 75.
            if (((max < 35) || (max > 75)))
            {
                dataWidth = 120;
            }
            else if ((max < 45))
            {
                dataWidth = 100;
            }
            else
            {
                dataWidth = 95;
            }
            if ((max < 16))
            {
                num = grpNum;
                colStartX = 300;
            }
            else if ((max < 25))
            {
                if ((grpNum < 11))
                {
                    num = grpNum;
                    colStartX = 141;
                }
                else
                {
                    num = (grpNum - 10);
                    colStartX = 457;
                }
            }
            else if ((max < 35))
            {
                if ((grpNum < 11))
                {
                    num = grpNum;
                    colStartX = 62;
                }
                else if ((grpNum < 21))
                {
                    num = (grpNum - 10);
                    colStartX = 299;
                }
                else
                {
                    num = (grpNum - 20);
                    colStartX = 536;
                }
            }
            else if ((max < 45))
            {
                if ((grpNum < 11))
                {
                    num = grpNum;
                    colStartX = 30;
                }
                else if ((grpNum < 21))
                {
                    num = (grpNum - 10);
                    colStartX = 215;
                }
                else if ((grpNum < 31))
                {
                    num = (grpNum - 20);
                    colStartX = 400;
                }
                else
                {
                    num = (grpNum - 30);
                    colStartX = 585;
                }
            }
            else if ((max < 56))
            {
                if ((grpNum < 11))
                {
                    num = grpNum;
                    colStartX = 4;
                }
                else if ((grpNum < 21))
                {
                    num = (grpNum - 10);
                    colStartX = 158;
                }
                else if ((grpNum < 31))
                {
                    num = (grpNum - 20);
                    colStartX = 312;
                }
                else if ((grpNum < 41))
                {
                    num = (grpNum - 30);
                    colStartX = 466;
                }
                else
                {
                    num = (grpNum - 40);
                    colStartX = 620;
                }
            }
            else if ((max < 61))
            {
                if ((grpNum < 11))
                {
                    num = grpNum;
                    colStartX = 4;
                }
                else if ((grpNum < 21))
                {
                    num = (grpNum - 10);
                    colStartX = 158;
                }
                else if ((grpNum < 31))
                {
                    num = (grpNum - 20);
                    colStartX = 312;
                }
                else if ((grpNum < 46))
                {
                    num = (grpNum - 30);
                    colStartX = 466;
                }
                else
                {
                    num = (grpNum - 45);
                    colStartX = 620;
                }
            }
            else if ((max < 66))
            {
                if ((grpNum < 11))
                {
                    num = grpNum;
                    colStartX = 4;
                }
                else if ((grpNum < 21))
                {
                    num = (grpNum - 10);
                    colStartX = 158;
                }
                else if ((grpNum < 36))
                {
                    num = (grpNum - 20);
                    colStartX = 312;
                }
                else if ((grpNum < 51))
                {
                    num = (grpNum - 35);
                    colStartX = 466;
                }
                else
                {
                    num = (grpNum - 50);
                    colStartX = 620;
                }
            }
            else if ((max < 71))
            {
                if ((grpNum < 11))
                {
                    num = grpNum;
                    colStartX = 4;
                }
                else if ((grpNum < 26))
                {
                    num = (grpNum - 10);
                    colStartX = 158;
                }
                else if ((grpNum < 41))
                {
                    num = (grpNum - 25);
                    colStartX = 312;
                }
                else if ((grpNum < 56))
                {
                    num = (grpNum - 40);
                    colStartX = 466;
                }
                else
                {
                    num = (grpNum - 55);
                    colStartX = 620;
                }
            }
            else if ((max < 76))
            {
                if ((grpNum < 16))
                {
                    num = grpNum;
                    colStartX = 4;
                }
                else if ((grpNum < 31))
                {
                    num = (grpNum - 15);
                    colStartX = 158;
                }
                else if ((grpNum < 46))
                {
                    num = (grpNum - 30);
                    colStartX = 312;
                }
                else if ((grpNum < 61))
                {
                    num = (grpNum - 45);
                    colStartX = 466;
                }
                else
                {
                    num = (grpNum - 60);
                    colStartX = 620;
                }
            }
            else
            {
                // More than 75 values fall back to one column at x 300 that runs past the page;
                // the Data page scrolls.
                num = grpNum;
                colStartX = 300;
            }
        }

        /// <summary>
        /// Builds one label and one combo per defined trace index, reusing the designer's lblUDL1
        /// and cboUDL1 for the first. Each combo is renamed cboUDL plus the trace index rather than
        /// its position, so btnSave_Click recovers the index with Substring(6); for example,
        /// cboUDL12 gives 12.
        /// </summary>
        private void initTrace()
        {
            this.txtDateTime.ReadOnly = !chgData;
            this.btnDT.Enabled = chgData;
            int cnt = 1;
            foreach (int i in cfg.DefinedTrace(false))
            {
                List<Control> ctrls;
                if (cnt == 1)
                {
                    ctrls = new List<Control>() { this.lblUDL1, this.cboUDL1 };
                }
                else
                {
                    ctrls = newTraceControls(cnt);
                }
                ctrls[0].Text = cfg.TraceLabel(i).Trim();
                string colName = "UDL" + i.ToString();
                if (ctrls[1] is ComboBox)
                {
                    // blank entry at the top of the list
                    List<string> collection = Main.Traceability.GetTraceList(i).ToList();
                    collection.Insert(0, "");
                    foreach (string t in collection)
                    {
                        ((ComboBox)ctrls[1]).Items.Add(t);
                    }
                }
                if (((this.dr != null) && this.dt.Columns.Contains(colName)))
                {
                    // The stored text is shown even if it is not a list item, since these combos
                    // accept typed text.
                    ctrls[1].Text = this.dr[colName].ToString().Trim();
                }
                // Tag keeps the starting text; save sends every trace combo whose Tag is a string,
                // changed or not.
                ctrls[1].Tag = ctrls[1].Text;
                ctrls[1].Enabled = chgData;
                ctrls[1].Name = "cboUDL" + i.ToString(); // name controls we can get back
                // Trace entries are converted to upper case as they are typed.
                ctrls[1].KeyPress += new KeyPressEventHandler(any_KeyPress);
                this.tabPageTrace.Controls.Add(ctrls[0]);
                this.tabPageTrace.Controls.Add(ctrls[1]);
                cnt++;
            }
        }

        /// <summary>
        /// Replaces the typed character with the first character of its upper-case form under the
        /// current culture.
        /// </summary>
        private void any_KeyPress(object sender, KeyPressEventArgs e)
        {
            e.KeyChar = e.KeyChar.ToString().ToUpper().ToCharArray()[0];
        }

        /// <summary>
        /// Creates the label and combo for trace row grpNum below the first pair, one cboEvent
        /// height plus 2 per row, with MaxLength from the configured list length and tab order
        /// following cboUDL1.
        /// </summary>
        private List<Control> newTraceControls(int grpNum)
        {
            int start = (this.cboEvent.Height + 2) * (grpNum - 1);
            List<Control> lst = new List<Control>();
            Label lbl = new Label();
            lbl.Name = "lblUDL" + grpNum.ToString();
            lbl.UseMnemonic = false;
            lbl.AutoSize = true;
            lbl.Location = new Point(this.lblUDL1.Left, this.lblUDL1.Top + start);
            lst.Add(lbl);

            ComboBox cb = new ComboBox();
            cb.FormattingEnabled = true;
            cb.Name = "cboUDL" + grpNum.ToString();
            cb.Location = new Point(this.cboUDL1.Left, this.cboUDL1.Top + start);
            cb.Size = this.cboUDL1.Size;
            cb.MaxLength = cfg.GetInt(CfgItem.MT_ListLength);
            cb.TabIndex = this.cboUDL1.TabIndex + grpNum - 1;
            lst.Add(cb);

            return lst;
        }

        /// <summary>
        /// Fills the Note tab. SPC rows get event, cause, action, bypass and anchor controls
        /// stacked above the note; DMS rows get one event list whose items join the event character
        /// and description. It then sets up append mode and collects HTTP: and FILE: links from the
        /// note into the Note Links tab.
        /// </summary>
        private void initNote()
        {
            // The event controls depend on the HIL visibility of the reason item and on
            // disableEdit, not on chgData or chgNote.
            this.cboEvent.Enabled = this.hil.Visible(HILType.DF_EventReason) && !this.disableEdit;

            string colName;
            if (this.spc)
            {
                // The note box follows the three combos, the bypass list and the anchor box in tab
                // order.
                this.txtNote.TabIndex = this.cboEvent.TabIndex + 5;
                colName = VDataColumn.EVENT.ToString();
                // Items are the long descriptions with a blank first entry, so an event can be
                // cleared.
                List<string> listEvents = Main.SPCEvent.ReadAll(Retrieval.ECATManager.ReadAllEcatType.LongDesc).Select(x => x.LongDesc).ToList();
                listEvents.Insert(0, "");
                foreach (string s in listEvents)
                {
                    this.cboEvent.Items.Add(s);
                }

                if (((this.dr != null) && this.dt.Columns.Contains(colName)))
                {
                    this.cboEvent.Text = this.dr[colName].ToString().Trim();
                }
                this.cboEvent.Tag = this.cboEvent.Text;
                // Each extra SPC row sits one combo height plus 4 below the previous one.
                int onelinedown = this.cboEvent.Height + 4;

                Label lbl3 = new Label();
                lbl3.Name = "lblCause";
                lbl3.Text = JalleRio.Properties.Resources.Cause;
                lbl3.AutoSize = true;
                lbl3.Location = new Point(this.lblEvent.Left, this.lblEvent.Top + onelinedown - 1);
                this.tabPageNote.Controls.Add(lbl3);

                ComboBox cb = new ComboBox();
                cb.FormattingEnabled = true;
                cb.Name = "cboCause";
                cb.Location = new Point(this.cboEvent.Left, this.cboEvent.Top + onelinedown);
                cb.Size = this.cboEvent.Size;
                cb.DropDownStyle = ComboBoxStyle.DropDownList;
                cb.Visible = true;
                cb.Enabled = this.hil.Visible(HILType.DF_EventReason) && !this.disableEdit;
                cb.TabIndex = this.cboEvent.TabIndex + 1;
                colName = VDataColumn.CAUSE.ToString();
                List<string> listCause = Main.SPCCause.ReadAll(Retrieval.ECATManager.ReadAllEcatType.LongDesc).Select(x => x.LongDesc).ToList();
                listCause.Insert(0, "");
                foreach (string s in listCause)
                {
                    cb.Items.Add(s);
                }

                if (((this.dr != null) && this.dt.Columns.Contains(colName)))
                {
                    cb.Text = this.dr[colName].ToString().Trim();
                }
                cb.Tag = cb.Text;
                this.tabPageNote.Controls.Add(cb);

                Label lbl4 = new Label();
                lbl4.Name = "lblAction";
                lbl4.Text = JalleRio.Properties.Resources.ActionTaken;
                lbl4.AutoSize = true;
                lbl4.Location = new Point(this.lblEvent.Left, this.lblEvent.Top + ((onelinedown - 1) * 2));
                this.tabPageNote.Controls.Add(lbl4);

                cb = new ComboBox();
                cb.FormattingEnabled = true;
                cb.Name = "cboAction";
                cb.Location = new Point(this.cboEvent.Left, this.cboEvent.Top + onelinedown * 2);
                cb.Size = this.cboEvent.Size;
                cb.Visible = true;
                cb.DropDownStyle = ComboBoxStyle.DropDownList;
                cb.Enabled = this.hil.Visible(HILType.DF_EventReason) && !this.disableEdit;
                cb.TabIndex = this.cboEvent.TabIndex + 2;
                colName = VDataColumn.ACTIONTAKEN.ToString();
                List<string> listAction = Main.SPCAction.ReadAll(Retrieval.ECATManager.ReadAllEcatType.LongDesc).Select(x => x.LongDesc).ToList();
                listAction.Insert(0, "");
                foreach (string s in listAction)
                {
                    cb.Items.Add(s);
                }

                if (((this.dr != null) && this.dt.Columns.Contains(colName)))
                {
                    cb.Text = this.dr[colName].ToString().Trim();
                }
                cb.Tag = cb.Text;
                this.tabPageNote.Controls.Add(cb);

                Label lbl2 = new Label();
                lbl2.Name = "lblBypass";
                lbl2.Text = JalleRio.Properties.Resources.Bypass;
                lbl2.AutoSize = true;
                lbl2.Location = new Point(this.lblEvent.Left, this.lblEvent.Top + ((onelinedown - 1) * 3));
                this.tabPageNote.Controls.Add(lbl2);

                cb = new ComboBox();
                cb.FormattingEnabled = true;
                cb.Name = "cboBypass";
                cb.Location = new Point(this.cboEvent.Left, this.cboEvent.Top + onelinedown * 3);
                cb.Size = new Size(this.cboEvent.Size.Width, this.cboEvent.Size.Height);
                cb.Visible = true;
                cb.DropDownStyle = ComboBoxStyle.DropDownList;
                // Item order matters: initNote and btnSave_Click map index 0 to include, 1 to
                // include in the chart only, and 2 to bypass.
                cb.Items.Add(JalleRio.Properties.Resources.IncludeRecord);
                cb.Items.Add(JalleRio.Properties.Resources.IncludeChartOnly);
                cb.Items.Add(JalleRio.Properties.Resources.BypassRecord);
                cb.Enabled = this.hil.Visible(HILType.VF_BypassReason) && !this.disableEdit;
                cb.TabIndex = this.cboEvent.TabIndex + 3;
                colName = VDataColumn.BYPASS.ToString();
                // A stored BYPASS of -2 selects bypass and -1 selects chart only; anything else,
                // including a missing or non-int value, selects include.
                if (((this.dr != null) && this.dt.Columns.Contains(colName) && (this.dr[colName] is int) && ((int) this.dr[colName] == -2)))
                {
                    cb.SelectedIndex = 2;
                }
                else if (((this.dr != null) && this.dt.Columns.Contains(colName) && (this.dr[colName] is int) && ((int)this.dr[colName] == -1)))
                {
                    cb.SelectedIndex = 1;
                }
                else
                {
                    cb.SelectedIndex = 0;
                }
                // Tag holds the item text, which BypassChanged and the bypass audit compare with
                // the current text.
                cb.Tag = cb.Text;
                this.tabPageNote.Controls.Add(cb);

                CheckBox chk = new CheckBox();
                chk.Name = "chkAnchor";
                chk.Text = cfg.GetCfgStr(CfgItem.anchorlabel);
                chk.Location = new Point(this.cboEvent.Left + this.cboEvent.Width + 10, this.cboEvent.Top + onelinedown * 3);
                chk.Visible = true;
                chk.Enabled = this.hil.Visible(HILType.VF_AnchorReason) && !this.disableEdit;
                chk.TabIndex = this.cboEvent.TabIndex + 4;
                colName = VDataColumn.Anchor.ToString();
                if (((this.dr != null) && this.dt.Columns.Contains(colName) && (this.dr[colName] is bool)))
                {
                    chk.Checked = (bool)this.dr[colName];
                }
                // The anchor's Tag is a bool, which DataChanged compares with Checked.
                chk.Tag = chk.Checked;
                this.tabPageNote.Controls.Add(chk);

                // The note label and box move down three rows to make room, and the box shrinks by
                // the same amount.
                this.lblNote.Top = (this.lblNote.Top + (onelinedown * 3));
                this.txtNote.Top = (this.txtNote.Top + (onelinedown * 3));
                this.txtNote.Height = (this.txtNote.Height - (onelinedown * 3));
                colName = VDataColumn.Note.ToString();
                if (((this.dr != null) && this.dt.Columns.Contains(colName)))
                {
                    this.txtNote.Text = this.dr[colName].ToString().Trim();
                }
                this.txtNote.Tag = this.txtNote.Text;
                // SPC notes are capped at 476 * 4 = 1904 characters.
                this.txtNote.MaxLength = 476 * 4;
            }
            else
            {
                colName = DDataColumn.EVENT.ToString();
                //display event char + desc
                List<string> collection = new DMSEventManager(Main.ADO(), Main.Config()).GetAll().Select(x => x.EventChar + " " + x.Description).ToList();
                collection.Insert(0, "");
                foreach (string t in collection)
                {
                    this.cboEvent.Items.Add(t);
                }
                // The bypass choice is added last as "* " plus the resource text; save recognises
                // it by that exact text.
                cboEvent.Items.Add("* " + JalleRio.Properties.Resources.Bypass);
                string tag = "";
                if ((this.dr != null))
                {
                    string evChar = DDataColumn.ShortEvent.ToString();
                    if ((this.dt.Columns.Contains(colName) && this.dt.Columns.Contains(evChar)))
                    {
                        // The current entry is rebuilt from the ShortEvent character and the EVENT
                        // description, for example "X Misc"; a '*' character becomes the bypass
                        // entry. With no character, the event shows blank.
                        tag = this.dr[evChar].ToString().Trim();
                        if ((tag.Length > 0))
                        {
                            if ((tag == "*"))
                            {
                                tag += " " + JalleRio.Properties.Resources.Bypass;
                            }
                            else
                            {
                                tag += " " + this.dr[colName].ToString().Trim();
                            }
                        }
                    }
                }
                // Tag holds the same rebuilt text, which save splits back into the old event
                // character and description.
                this.cboEvent.Text = tag;
                this.cboEvent.Tag = tag;
                int onelinedown = this.cboEvent.Height + 4;

                // DMS has one event row, so the note moves down one row.
                lblNote.Top = (lblNote.Top + onelinedown);
                txtNote.Top = (txtNote.Top + onelinedown);
                txtNote.Height = (txtNote.Height - onelinedown);
                colName = DDataColumn.Note.ToString();
                if (((this.dr != null) && this.dt.Columns.Contains(colName)))
                {
                    this.txtNote.Text = this.dr[colName].ToString().Trim();
                }
                this.txtNote.Tag = this.txtNote.Text; // to determine changed in DataChanged function
                // DMS notes are capped at 120 * 4 = 480 characters.
                this.txtNote.MaxLength = 120 * 4;
            }
            string fullnote = this.txtNote.Text; // save the original before appending
            this.append = this.cfg.GetBool(CfgItem.appendnote);
            // if no bypass reason, no edit reason, but signing reason, allow append
            if ((!append && !chgNote && Main.HIL().Visible(HILType.DF_EditComplete)))
            {
                append = true;
            }
            // In append mode, the existing note moves into a read-only box on the upper half, and
            // txtNote starts empty with an empty Tag, so only the new entry counts as a note
            // change.
            if (append)
            {
                this.txtOldNote = new TextBox();
                this.txtOldNote.Name = "txtOldNote";
                this.txtOldNote.Size = new Size(this.txtNote.Width, (this.txtNote.Height / 2));
                this.txtOldNote.Location = new Point(this.txtNote.Location.X, this.txtNote.Location.Y);
                this.txtOldNote.Multiline = true;
                this.txtOldNote.ScrollBars = ScrollBars.Vertical;
                this.txtOldNote.ReadOnly = true;
                this.txtOldNote.TabStop = false;
                this.txtOldNote.Text = this.txtNote.Text;
                this.txtNote.Text = string.Empty;
                this.txtNote.Tag = string.Empty;
                // A fixed sample date is formatted with the current short date and time patterns
                // only to measure how long the stamp added at save will be.
                DateTime dt = new DateTime(2000, 11, 11, 11, 11, 11);
                string date = "\r\n" + dt.ToShortDateString() + " " + dt.ToShortTimeString() + "\r\n"; // append moves down a line and adds the date
                // The room left for a new entry is the cap minus the stamp and the old note; a 480
                // cap, a 20-character stamp and a 300-character note leave 160. If nothing is
                // left, the entry box is hidden, the old note takes the full height, and a tooltip
                // says the note is full.
                int maxNextTxtLength = this.txtNote.MaxLength - date.Length - this.txtOldNote.Text.Length;
                if ((maxNextTxtLength > 0))
                {
                    this.txtNote.MaxLength = maxNextTxtLength;
                    this.txtNote.Height = this.txtOldNote.Height;
                    this.txtNote.Top = (this.txtOldNote.Bottom + 2);
                }
                else
                {
                    this.txtNote.Visible = false;
                    this.txtOldNote.Height = this.txtNote.Height;
                    toolTip.SetToolTip(this.txtOldNote, ChartStr.NoteFull);
                }
                this.tabPageNote.Controls.Add(this.txtOldNote);
            }
            // ReadOnly is only tightened here: a box that is already read-only stays so, and
            // otherwise it follows chgNote.
            if (!this.txtNote.ReadOnly)
            {
                this.txtNote.ReadOnly = !this.chgNote;
            }
            // Links are found case-insensitively in the note as loaded, before append mode emptied
            // txtNote.
            int httpIndex = fullnote.ToUpper().IndexOf("HTTP:");
            int fileIndex = fullnote.ToUpper().IndexOf("FILE:");
            string filePath = string.Empty;
            imageList1.Images.Clear();
            List<string> lbls = new List<string>();
            List<string> files = new List<string>();
            // Each pass takes whichever marker comes first and advances only that index to its
            // next occurrence, so the loop ends once both searches return -1.
            while (httpIndex >= 0 || fileIndex >= 0)
            {
                // assuming first link ends before the second link or that there is only one link
                if (httpIndex >= 0 && (fileIndex == -1 || httpIndex < fileIndex))
                {
                    // http
                    filePath = linkDestination(fullnote, httpIndex);
                    httpIndex = fullnote.ToUpper().IndexOf("HTTP:", httpIndex + 1);
                    imageList1.Images.Add(filePath, Properties.Resources.INet);
                    lbls.Add(filePath);
                    files.Add(filePath);
                }
                else if (fileIndex >= 0)
                {
                    // file
                    filePath = linkDestination(fullnote, fileIndex);
                    fileIndex = fullnote.ToUpper().IndexOf("FILE:", fileIndex + 1);
                    string lbl = filePath;
                    // A file path that doesn't exist as written is retried relative to the
                    // configured note-links folder.
                    if ((!File.Exists(filePath) && File.Exists(Main.Config().GetPath(PathType.R_NoteLinks) + filePath)))
                    {
                        filePath = Main.Config().GetPath(PathType.R_NoteLinks) + filePath;
                    }
                    // If building the thumbnail or reading the file name fails, the entry gets the
                    // DlgStr.Cancel image and keeps the path as its label.
                    try
                    {
                        imageList1.Images.Add(filePath, this.getThumb(filePath));
                        lbl = (new FileInfo(filePath)).Name;
                    }
                    catch (Exception)
                    {
                        imageList1.Images.Add(filePath, DlgStr.Cancel);
                    }
                    lbls.Add(lbl);
                    files.Add(filePath);
                }
            }

            // Images, labels and paths are added in step, so item i uses image i, and its Tag
            // holds the path or address that a double-click opens and a selection previews.
            lvPic.Items.Clear();
            if ((imageList1.Images.Count > 0))
            {
                lnkLbl.Visible = true;
                lvPic.Visible = true;
                // Icons show at 96 x 96, scaled from the 100 x 100 thumbnails.
                imageList1.ImageSize = new Size(96, 96);
                lvPic.LargeImageList = imageList1;
                lvPic.View = View.LargeIcon;
                for (int i = 0; i < (imageList1.Images.Count); i++)
                {
                    ListViewItem lvi = new ListViewItem(lbls[i]);
                    lvi.ImageIndex = i;
                    lvi.Tag = files[i];
                    lvPic.Items.Add(lvi);
                }

                if (lvPic.Items.Count > 0)
                {
                    // Selecting the first item fires lvPic_SelectedIndexChanged, so the preview
                    // appears at once.
                    lvPic.Items[0].Selected = true;
                }
            }
            else
            {
                // With no links, the tab and its hint label go away.
                tabL.TabPages.Remove(tabPageLinks);
                lnkLbl.Visible = false;
            }
        }

        /// <summary>
        /// Draws the image centred on a 100 x 100 white bitmap, scaled to fit while keeping its
        /// aspect ratio. A 400 x 200 image becomes 100 x 50 at (0, 25); a 150 x 300 image becomes
        /// 50 x 100 at (25, 0). An image that fails to load is replaced by DlgStr.Cancel.
        /// </summary>
        private Bitmap getThumb(string filePath)
        {
            Image img;
            try
            {
                img = Image.FromFile(filePath);
            }
            catch (Exception)
            {
                img = DlgStr.Cancel;
            }

            int newW, newH, x, y;
            int origW = img.Width;
            int origH = img.Height;
            double ratio = (double)origW / (double)origH;
            if (img.Width >= img.Height)
            {
                newW = 100;
                newH = (int)(newW / ratio);
            }
            else
            {
                newH = 100;
                newW = (int)(newH * ratio);
            }

            x = (100 - newW) / 2;
            y = (100 - newH) / 2;
            Bitmap bmp = new Bitmap(100, 100, PixelFormat.Format24bppRgb);
            Graphics g = Graphics.FromImage(bmp);
            g.Clear(Color.White);
            g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.NearestNeighbor;
            g.DrawImage(img, new Rectangle(x, y, newW, newH), new Rectangle(0, 0, origW, origH), GraphicsUnit.Pixel);
            return bmp;
        }

        /// <summary>
        /// Returns the target after the five-character marker at linkPos. A quote right after the
        /// marker makes the target run to the closing quote; otherwise it runs to the next space.
        /// The result is cut at the first line break, and a leading "//" is removed, so web links
        /// return only what follows the scheme's slashes.
        /// </summary>
        private string linkDestination(string note, int linkPos)
        {
            string aLink;
            if (note[linkPos + 5] == '"')
            {
                aLink = note.Substring(linkPos + 6).Split(new Char[] { '"' })[0].Trim();
            }
            else
            {
                aLink = note.Substring(linkPos + 5).Split(new Char[] { ' ' })[0].Trim();
            }

            int lineEnd = aLink.IndexOf("\r\n");
            if ((lineEnd > 0))
            {
                aLink = aLink.Substring(0, lineEnd);
            }
            if (aLink.StartsWith("//"))
            {
                aLink = aLink.Substring(2);
            }
            return aLink;
        }

        /// <summary>
        /// Asks SelectDefectDlg for a defect, passing the process and the names already on the
        /// panel, and adds a row with count 1 when a name comes back. Focusing the new count makes
        /// it activeUD through ud_GotFocus.
        /// </summary>
        private void btnAdd_Click(object sender, EventArgs e)
        {
            string name = "";
            List<string> lst = new List<string>();
            foreach (Control c in this.defectPanel.Controls)
            {
                if ((c is NumericUpDown))
                {
                    lst.Add(this.dfctLabels[(NumericUpDown)c].Text);
                }
            }
            SelectDefectDlg sdd = new SelectDefectDlg(this.lblProcess.Text.Trim(), lst);
            if ((sdd.ShowDialog() == DialogResult.OK))
            {
                name = sdd.Description();
            }

            // A cancelled dialog leaves name empty, and nothing is added.
            if (name.Length > 0)
            {
                List<Control> ctrls = this.newDefectControls();
                ctrls[0].Text = name;
                ctrls[1].Text = "1";
                this.defectPanel.Controls.Add(ctrls[0]);
                this.defectPanel.Controls.Add(ctrls[1]);
                ctrls[1].Focus();
                updateTotals();
                this.checkButtons();
            }
        }

        /// <summary>
        /// After confirmation, removes the row of the last focused count control, then moves every
        /// row below it up one row height so the rows stay packed.
        /// </summary>
        private void btnRemove_Click(object sender, EventArgs e)
        {
            if (((this.activeUD != null) && this.dfctLabels.ContainsKey(this.activeUD)))
            {
                if ((HSIMsg.Show(HSIStrings.GetResourceString(JalleRio.Properties.Resources.RemoveItem, this.dfctLabels[this.activeUD].Text), MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes))
                {
                    double cnt = 0;
                    int top = this.activeUD.Top;
                    if (this.dfctLabels.ContainsKey(this.activeUD))
                    {
                        this.defectPanel.Controls.Remove(this.dfctLabels[this.activeUD]);
                        this.dfctLabels.Remove(this.activeUD);
                    }
                    cnt = Convert.ToDouble(this.activeUD.Value);
                    this.defectPanel.Controls.Remove(this.activeUD);
                    int removeOffset = txtDateTime.Height + 2;
                    Control nextFocus = null;
                    // The control that lands exactly on the removed row's top moved into its slot;
                    // removing a row at top 24 with 22-pixel spacing moves the row at 46 to 24,
                    // and that row gets focus.
                    foreach (Control c in this.defectPanel.Controls)
                    {
                        // move items below the deleted one up
                        if ((c is NumericUpDown) && c.Top > top)
                        {
                            c.Top -= removeOffset;
                            if (this.dfctLabels.ContainsKey((NumericUpDown)c))
                            {
                                this.dfctLabels[(NumericUpDown)c].Top -= removeOffset;
                            }
                            if (c.Top == top)
                            {
                                nextFocus = c;
                            }
                        }
                    }
                    updateTotals();
                    checkButtons();
                    // Focusing a row also makes it activeUD. When no count control takes focus,
                    // activeUD still refers to the removed control, which is no longer in
                    // dfctLabels, so another Remove asks the user to select an item.
                    if (nextFocus != null)
                    {
                        nextFocus.Focus();
                    }
                    else if (this.defectPanel.Controls.Count > 0)
                    {
                        // last defect was removed, focus the last one now
                        this.defectPanel.Controls[defectPanel.Controls.Count - 1].Focus();
                    }
                }
            }
            else
            {
                HSIMsg.Show(JalleRio.Properties.Resources.PleaseSelectItem);
            }
        }

        /// <summary>
        /// Add needs data rights, fewer than 20 rows, and fewer rows than names from
        /// setMaxListCount; for example, three names and three rows disable it. Remove needs data
        /// rights and at least one row.
        /// </summary>
        private void checkButtons()
        {
            // 20 defects max
            int cnt = (this.defectPanel.Controls.Count / 2);
            setEnabled(this.tabPageData.Controls, "btnAdd", chgData && (cnt < 20) && (cnt < this.maxListCount));
            setEnabled(this.tabPageData.Controls, "btnRemove", chgData && (cnt > 0));
        }

        /// <summary>
        /// Validates the entries, then, unless the data is external, writes them through SPCData or
        /// DMSData and mirrors each change into dr with audit entries. Any failed check shows a
        /// message, switches to the tab with the problem, focuses the control, and returns with the
        /// dialog still open.
        /// </summary>
        private void btnSave_Click(object sender, EventArgs e)
        {
            Main.Audit().ClearReason();
            if (this.spc)
            {
                double t;
                // On the SPC path, the only text boxes on the Data tab are the DATA boxes, so this
                // checks exactly the entered values.
                foreach (Control c in this.tabPageData.Controls)
                {
                    if ((c is TextBox) && !Double.TryParse(c.Text, out t))
                    {
                        if (c.Text.Length > 0 && c.Text != "*") // allow special value for sentinel
                        {
                            //its a textbox, and it is not a double, so it had better be an empty string
                            HSIMsg.Show(JalleRio.Properties.Resources.InvalidEntry);
                            this.tabL.SelectedIndex = 0;
                            c.Focus();
                            return;
                        }
                    }
                }
            }
            else
            {
                // verify valid number entered
                foreach (Control c in this.defectPanel.Controls)
                {
                    if ((c is NumericUpDown))
                    {
                        try
                        {
                            Convert.ToDouble(c.Text);
                        }
                        catch (Exception)
                        {
                            HSIMsg.Show(HSIStrings.GetResourceString(JalleRio.Properties.Resources.ValidGreater, "0"));
                            this.tabL.SelectedIndex = 0;
                            c.Focus();
                            return;
                        }
                    }
                }
                // Brings NCU and number good up to date before they are checked.
                updateTotals();

                Control cntrl = findControl(this.tabPageData.Controls, "txtNCU");
                if (cntrl != null && (cntrl.Text.Length == 0))
                {
                    HSIMsg.Show(HSIStrings.GetResourceString(JalleRio.Properties.Resources.NoEntryFound, cfg.GetStr(CfgItem.nculabel)));
                    this.tabL.SelectedIndex = 0;
                    cntrl.Focus();
                    return;
                }

                cntrl = findControl(this.tabPageData.Controls, "txtSS");
                if (cntrl != null && (cntrl.Text.Length == 0))
                {
                    HSIMsg.Show(HSIStrings.GetResourceString(JalleRio.Properties.Resources.NoEntryFound, cfg.GetStr(CfgItem.ssizelabel)));
                    this.tabL.SelectedIndex = 0;
                    cntrl.Focus();
                    return;
                }

                // syncOK returns false when the sample size is below NCU or either value doesn't
                // parse; cntrl here is the sample size box.
                if (!syncOK())
                {
                    HSIMsg.Show(HSIStrings.GetResourceString(JalleRio.Properties.Resources.Value1GreaterThanValue2, cfg.GetStr(CfgItem.ssizelabel), cfg.GetStr(CfgItem.nculabel)));
                    this.tabL.SelectedIndex = 0;
                    cntrl.Focus();
                    return;
                }
            }
            // An empty date is an error only while the date box is enabled; a locked box keeps its
            // format-2 text.
            if ((txtDateTime.Enabled && (this.txtDateTime.Text.Trim().Length == 0)))
            {
                HSIMsg.Show(HSIStrings.GetResourceString(JalleRio.Properties.Resources.NoEntryFound, JalleRio.Properties.Resources.DateTime));
                this.tabL.SelectedIndex = 1;
                this.txtDateTime.Focus();
            }
            else
            {
                // The duplicate check runs only when the date text differs from its starting Tag,
                // so an unchanged date never collides with its own row.
                if ((txtDateTime.Enabled && !externalData && (this.txtDateTime.Text.Trim() != this.txtDateTime.Tag.ToString().Trim())))
                {
                    DateTime check;
                    if (DateTime.TryParse(txtDateTime.Text.Trim(), out check))
                    {
                        if (keyExists(check))
                        {
                            HSIMsg.Show(HSIStrings.GetResourceString(JalleRio.Properties.Resources.AlreadyExists, txtDateTime.Text));
                            this.tabL.SelectedIndex = 1;
                            this.txtDateTime.Focus();
                            return;
                        }
                    }
                    else
                    {
                        HSIMsg.Show(JalleRio.Properties.Resources.InvalidEntry);
                        this.tabL.SelectedIndex = 1;
                        this.txtDateTime.Focus();
                        return;
                    }
                }

                // External data is written nowhere; the dialog just ends with OK.
                if (!externalData)
                {
                    string dtstr = string.Empty;
                    DateTime saveDate;
                    DateTime.TryParse(this.txtDateTime.Text, out saveDate);
                    // The date is stored to the minute, dropping seconds; a failed parse leaves
                    // DateTime.MinValue.
                    dtstr = HSIStrings.DateToStr(saveDate).Substring(0, 16); // yyyy-MM-dd HH:mm
                    if (this.spc) // Update SPC data
                    {
                        SPCData sd = new SPCData(Main.ADO(), cfg);
                        sd.PartNo = lblPartNo.Text.Trim();
                        foreach (Control c in this.tabPageData.Controls)
                        {
                            if (((c is TextBox) && (c.Tag is string)))
                            {
                                TextBox t = (TextBox)c;
                                string newVal = t.Text.Trim();
                                if (newVal == "*") { newVal = ""; } //sentinel represented with a star when shown
                                // Box names are txtData plus the index, so Substring(7) recovers
                                // it; txtData12 gives 12.
                                int dataIndex = Convert.ToInt32(c.Name.Substring(7));
                                double setVal;
                                if (newVal.Length == 0)
                                {
                                    setVal = HSIMath.Sentinel();
                                }
                                else
                                {
                                    setVal = Convert.ToDouble(newVal);
                                }
                                double oldDbl;
                                // The Tag holds the text first shown, so "*" or an empty Tag fails
                                // to parse and counts as the sentinel; an unchanged "*" therefore
                                // compares equal and is skipped.
                                if ((c.Tag == null || !Double.TryParse(c.Tag.ToString(), out oldDbl)))
                                {
                                    oldDbl = HSIMath.Sentinel(); //should only get here if newly added row and had null tag
                                }
                                if (setVal != oldDbl)
                                {
                                    // don't save if no change
                                    sd.SetData(dataIndex, setVal);
                                    // Only changed values are sent to sd and mirrored into dr,
                                    // with the Tag text as the old audit value.
                                    updateData("DATA" + dataIndex.ToString(), setVal, t.Tag.ToString().Trim()); // update grid row
                                }
                            }
                        }
                        sd.Datetime = dtstr;
                        // The old audit value is the stored date text from lblDateTime.Tag, and
                        // the row's date column takes the minute-resolution text.
                        updateData(Enum.GetName(typeof(VDataColumn), VDataColumn.DATETIME), dtstr, this.lblDateTime.Tag.ToString().Trim());
                        // Every trace combo with a string Tag is sent to sd, changed or not;
                        // writeAudit skips entries whose text matches the Tag.
                        foreach (Control c in this.tabPageTrace.Controls)
                        {
                            if (((c is ComboBox) && (c.Tag is string)))
                            {
                                int i = Convert.ToInt32(c.Name.Substring(6));
                                string val = c.Text.Trim();
                                sd.SetUDL(i, val);
                                updateData("UDL" + i.ToString(), val, c.Tag.ToString().Trim());
                            }
                        }
                        sd.Event = this.cboEvent.Text.Trim();
                        updateData(Enum.GetName(typeof(VDataColumn), VDataColumn.EVENT), 
                            this.cboEvent.Text.Trim(), 
                            this.cboEvent.Tag.ToString().Trim());

                        //save shortdesc
                        if (dt.Columns.Contains(Enum.GetName(typeof(VDataColumn), VDataColumn.ShortEvent)))
                        {
                            // Only dr gets the short description, looked up by the long text in
                            // the event code table; sd receives the long text alone. No match
                            // leaves the column unchanged.
                            string sqlevt = "Select * from " + cfg.GetTable(TableName.TN_EventCode) + " where LONGDESC = '" + Main.ADO().FixQuotes(cboEvent.Text.Trim()) + "'";
                            DataTable dtevt = Main.ADO().GetDataTable(sqlevt);
                            if (dtevt.Rows.Count > 0 && dtevt.Columns.Contains("SHORTDESC"))
                            {
                                dr[Enum.GetName(typeof(VDataColumn), VDataColumn.ShortEvent)] = dtevt.Rows[0]["SHORTDESC"];
                            }
                        }
                        Control ctrl = findControl(this.tabPageNote.Controls, "cboCause");
                        if (ctrl != null)
                        {
                            sd.Cause = ctrl.Text.Trim();
                            updateData(Enum.GetName(typeof(VDataColumn), VDataColumn.CAUSE), 
                                ctrl.Text.Trim(), 
                                ctrl.Tag.ToString().Trim());

                            //save shortdesc
                            if (dt.Columns.Contains(Enum.GetName(typeof(VDataColumn), VDataColumn.ShortCause)))
                            {
                                // Same short-description lookup as for the event, against the
                                // cause table.
                                string sqlevt = "Select * from " + cfg.GetTable(TableName.TN_Cause) + " where LONGDESC = '" + Main.ADO().FixQuotes(ctrl.Text.Trim()) + "'";
                                DataTable dtevt = Main.ADO().GetDataTable(sqlevt);
                                if (dtevt.Rows.Count > 0 && dtevt.Columns.Contains("SHORTDESC"))
                                {
                                    dr[Enum.GetName(typeof(VDataColumn), VDataColumn.ShortCause)] = dtevt.Rows[0]["SHORTDESC"];
                                }
                            }
                        }
                        ctrl = findControl(this.tabPageNote.Controls, "cboAction");
                        if (ctrl != null)
                        {
                            sd.Action = ctrl.Text.Trim();
                            updateData(Enum.GetName(typeof(VDataColumn), VDataColumn.ACTIONTAKEN), 
                                ctrl.Text.Trim(), 
                                ctrl.Tag.ToString().Trim());

                            //save shortdesc
                            if (dt.Columns.Contains(Enum.GetName(typeof(VDataColumn), VDataColumn.ShortAction)))
                            {
                                // Same short-description lookup, against the action table.
                                string sqlevt = "Select * from " + cfg.GetTable(TableName.TN_Action) + " where LONGDESC = '" + Main.ADO().FixQuotes(ctrl.Text.Trim()) + "'";
                                DataTable dtevt = Main.ADO().GetDataTable(sqlevt);
                                if (dtevt.Rows.Count > 0 && dtevt.Columns.Contains("SHORTDESC"))
                                {
                                    dr[Enum.GetName(typeof(VDataColumn), VDataColumn.ShortAction)] = dtevt.Rows[0]["SHORTDESC"];
                                }
                            }
                        }
                        ctrl = findControl(this.tabPageNote.Controls, "cboBypass");
                        if (ctrl != null)
                        {
                            string by = Enum.GetName(typeof(VDataColumn), VDataColumn.Outlier);
                            string by2 = Enum.GetName(typeof(VDataColumn), VDataColumn.BYPASS);
                            // Index 0 includes the record; index 1 keeps it on the chart only
                            // (sd.Outlier true, BYPASS -1 in dr); index 2 bypasses it (sd.Bypass
                            // 1, Outlier column true). Leaving chart-only resets a BYPASS of -1 to
                            // 0; other BYPASS values in dr are left alone.
                            switch (((ComboBox)ctrl).SelectedIndex)
                            {
                                case 0:
                                    {
                                        //include record
                                        sd.Bypass = 0;
                                        sd.Outlier = false;
                                        if (dt.Columns.Contains(by))
                                        {
                                            dr[by] = false;
                                        }
                                        if (dt.Columns.Contains(by2) && dr[by2] is int && ((int)dr[by2] == -1))
                                        {
                                            dr[by2] = 0;
                                        }
                                    }
                                    break;
                                case 1:
                                    {
                                        //include chart only
                                        sd.Bypass = 0;
                                        sd.Outlier = true;
                                        if (dt.Columns.Contains(by))
                                        {
                                            dr[by] = false;
                                        }
                                        if (dt.Columns.Contains(by2) && dr[by2] is int && ((int)dr[by2] != -1))
                                        {
                                            dr[by2] = -1;
                                        }
                                    }
                                    break;
                                case 2:
                                    {
                                        //bypass always
                                        sd.Bypass = 1;
                                        sd.Outlier = false;
                                        if (dt.Columns.Contains(by))
                                        {
                                            dr[by] = true;
                                        }
                                        if (dt.Columns.Contains(by2) && dr[by2] is int && ((int)dr[by2] == -1))
                                        {
                                            dr[by2] = 0;
                                        }
                                    }
                                    break;
                            }
                            // The bypass audit is written here rather than through updateData; it
                            // compares the item texts and labels the change with the Outlier
                            // column header.
                            if (audit)
                            {
                                string user = Main.User().UserValue(UserItem.UD_Name);
                                string login = Main.User().UserValue(UserItem.UD_Login);
                                AuditType atype = AuditType.SPCData;
                                string tbl = cfg.GetTable(TableName.TN_SPCData);
                                string key = "\"" + this.lblPartNo.Text.Trim() + "\"," + this.lblDateTime.Text;
                                string changed = HSIStrings.DataColumnHeader(VDataColumn.Outlier, DataColumnType.SPCData, cfg);
                                if ((ctrl.Text.Trim() != ctrl.Tag.ToString().Trim()))
                                {
                                    Main.Audit().WriteChange(atype, user, login, tbl, key, changed, ctrl.Tag.ToString().Trim(), ctrl.Text.Trim());
                                }
                            }
                        }
                        ctrl = findControl(tabPageNote.Controls, "chkAnchor");
                        if (ctrl != null)
                        {
                            sd.Anchor = ((CheckBox)ctrl).Checked;
                            // The anchor goes through updateData as bools, so the audit shows True
                            // or False.
                            updateData(Enum.GetName(typeof(VDataColumn), VDataColumn.Anchor), 
                                ((CheckBox)ctrl).Checked, 
                                (bool)ctrl.Tag);
                        }
                        string newNote = string.Empty;
                        string old = "";
                        // oldtxt is the old note plus the original entry; in append mode, the
                        // entry's Tag is empty, so oldtxt is just the old note.
                        if (append)
                        {
                            old = this.txtOldNote.Text.Trim();
                        }
                        string oldtxt = old + this.txtNote.Tag.ToString().Trim();
                        // Appending adds a line break only when both parts exist, then a current
                        // date and time line and the trimmed entry: old note "A" and entry "B"
                        // give "A", a line break, the stamp line, then "B". An empty entry leaves
                        // the old note unchanged.
                        if (append)
                        {
                            newNote = this.txtOldNote.Text;
                            if (((newNote.Length > 0) && (this.txtNote.Text.Trim().Length > 0)))
                            {
                                newNote += "\r\n";
                            }
                            if ((this.txtNote.Text.Trim().Length > 0))
                            {
                                newNote += (System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString() + "\r\n" + this.txtNote.Text.Trim());
                            }
                        }
                        else
                        {
                            newNote = this.txtNote.Text.Trim();
                        }
                        sd.Note = newNote;
                        updateData(Enum.GetName(typeof(VDataColumn), VDataColumn.Note), newNote, oldtxt);
                        // The sub-size is worked out as in initData: the SUBSIZE column if
                        // present, otherwise the count of consecutive DATA columns.
                        int subSize = 0;
                        if (dt.Columns.Contains(Enum.GetName(typeof(VDataColumn), VDataColumn.SUBSIZE)))
                        {
                            subSize = Convert.ToInt32(dr[Enum.GetName(typeof(VDataColumn), VDataColumn.SUBSIZE)]);
                        }
                        else
                        {
                            while (dt.Columns.Contains("DATA" + (subSize + 1).ToString()))
                            {
                                subSize++;
                            }
                        }
                        sd.SubSize = subSize;
                        // sd.Update receives the monitor option and the original stored date text
                        // from lblDateTime.Tag, which the edited date may differ from.
                        sd.Update(this.chkMon.Checked, this.lblDateTime.Tag.ToString().Trim());
                    }
                    else // Update DMS data
                    {
                        DMSData d = new DMSData(Main.ADO(), this.cfg);
                        d.PartNo = this.lblPartNo.Text.Trim();
                        d.Process = this.lblProcess.Text.Trim();

                        // A name repeated on the panel keeps only its first count here.
                        Dictionary<string, double> currentDefects = new Dictionary<string, double>();
                        foreach (Control c in this.defectPanel.Controls)
                        {
                            if (c is NumericUpDown)
                            {
                                if (!currentDefects.ContainsKey(dfctLabels[(NumericUpDown)c].Text))
                                {
                                    currentDefects.Add(dfctLabels[(NumericUpDown)c].Text, Convert.ToDouble(c.Text));
                                }
                            }
                        }
                        // anyDefectCountChanged also removes every unchanged name from both
                        // currentDefects and orgDefects, so the audit below sees only changes,
                        // additions and removals.
                        if (anyDefectCountChanged(currentDefects))
                        {
                            // an add, remove or change has been made
                            // need extra audit to capture complete change
                            defectChanged = true;
                        }

                        // Counts are sent in panel order as slots 1, 2, 3 and so on.
                        int cnt = 1;
                        foreach (Control c in this.defectPanel.Controls)
                        {
                            if ((c is NumericUpDown))
                            {
                                double val = Convert.ToDouble(c.Text);
                                d.SetDefectCount(cnt, val);
                                d.SetDefectID(cnt, this.dfctLabels[(NumericUpDown)c].Text, false);
                                cnt++;
                            }
                        }
                        // With no rows left but defects originally present, slot 1 is cleared to a
                        // zero count and an empty name.
                        if ((cnt == 1 && this.orgDefects.Count > 0))
                        {
                            // no controls on screen, but defects existed, so clear old out
                            d.SetDefectCount(1, 0);
                            d.SetDefectID(1, string.Empty, false);
                        }

                        string colName;
                        // dr is rewritten from the sorted defects, adding DEFECTn/DEFECTCNTn
                        // columns when they are missing, and dc totals the counts for SUMDEFECTS.
                        List<DMSData.DefectPair> sd = d.SortedDefects();
                        double dc = 0;
                        for (int i = 0; i < sd.Count; i++)
                        {
                            DMSData.DefectPair pair = sd[i];
                            colName = "DEFECT" + (i + 1).ToString();
                            if ((!this.dt.Columns.Contains(colName)))
                            {
                                this.dt.Columns.Add(colName, typeof(string));
                            }
                            this.dr[colName] = pair.DefectDescription;
                            colName = "DEFECTCNT" + (i + 1).ToString();
                            if ((!this.dt.Columns.Contains(colName)))
                            {
                                this.dt.Columns.Add(colName, typeof(double));
                            }
                            this.dr[colName] = pair.DefectCount;
                            dc = (dc + pair.DefectCount);
                        }
                        // Slots up to 20 beyond the saved defects are blanked in dr where their
                        // columns exist.
                        for (int i = sd.Count; i < 20; i++)
                        {
                            // clear any left over
                            colName = "DEFECT" + (i + 1).ToString();
                            if (this.dt.Columns.Contains(colName))
                            {
                                this.dr[colName] = "";
                            }
                            colName = "DEFECTCNT" + (i + 1).ToString();
                            if (this.dt.Columns.Contains(colName))
                            {
                                this.dr[colName] = 0d;
                            }
                        }
                        colName = DDataColumn.SUMDEFECTS.ToString();
                        if ((this.dt.Columns.Contains(colName)))
                        {
                            this.dr[colName] = dc;
                        }

                        // After pruning, each remaining current name is either a changed count or
                        // an addition, and each remaining original name that is absent now is a
                        // removal. Originals {A:2, B:1} and current {A:3, C:1} write A from 2 to
                        // 3, C added with 1, and B removed.
                        if ((audit && (currentDefects.Count > 0 || orgDefects.Count > 0)))
                        {
                            string user = Main.User().UserValue(UserItem.UD_Name);
                            string login = Main.User().UserValue(UserItem.UD_Login);
                            AuditType atype = AuditType.DMSData;
                            string tbl = cfg.GetTable(TableName.TN_DMSData);
                            string key = "\"" + this.lblPartNo.Text.Trim() + "\",\"" + this.lblProcess.Text.Trim() + "\"," + this.lblDateTime.Text;
                            foreach (string k in currentDefects.Keys)
                            {
                                if (this.orgDefects.ContainsKey(k))
                                {
                                    string changed = cfg.GetStr(CfgItem.dfctlabel) + " '" + k + "'";
                                    Main.Audit().WriteChange(atype, user, login, tbl, key, changed, orgDefects[k].ToString(), currentDefects[k].ToString());

                                }
                                else
                                {
                                    string changed = HSIStrings.GetResourceString(JalleRio.Properties.Resources.AuditDefectAdded,
                                        currentDefects[k].ToString("0"),
                                        cfg.GetStr(CfgItem.dfctlabel),
                                        k);
                                    Main.Audit().WriteChange(atype, user, login, tbl, key, changed);
                                }
                            }
                            foreach (string k in orgDefects.Keys)
                            {
                                if (!currentDefects.ContainsKey(k))
                                {
                                    string changed = HSIStrings.GetResourceString(JalleRio.Properties.Resources.AuditDefectRemoved,
                                        orgDefects[k].ToString(),
                                        cfg.GetStr(CfgItem.dfctlabel),
                                        k);
                                    Main.Audit().WriteChange(atype, user, login, tbl, key, changed);
                                }
                            }
                        }

                        Control c4 = findControl(tabPageData.Controls, "txtSS");
                        if (c4 != null)
                        {
                            d.SampleSize = Convert.ToDouble(c4.Text.Trim());
                            updateData(Enum.GetName(typeof(DDataColumn), DDataColumn.SSIZE), Convert.ToDouble(c4.Text.Trim()), c4.Tag);
                            // When the chart family's DS_SPCSum value is false, DA_Accepted in dr
                            // takes the new sample size directly; otherwise, or with no chart
                            // family, needRefresh makes BypassChanged report true.
                            if (this.cFam != null && !((bool)this.cFam.StatValue(DStatItem.DS_SPCSum)))
                            {
                                //chtFam.RefreshSetup() is overkill, just update the dataTable after insert and well before a refresh happens
                                if (dt.Columns.Contains(DDataColumn.DA_Accepted.ToString()))
                                {
                                    dr[DDataColumn.DA_Accepted.ToString()] = d.SampleSize;
                                }
                            }
                            else
                            {
                                //have to refresh from DB when doing standard sum or if sum not loaded
                                needRefresh = true;
                            }
                        }
                        Control c1 = findControl(this.tabPageData.Controls, "txtNCU");
                        if (c1 != null)
                        {
                            d.NCU = Convert.ToDouble(c1.Text.Trim()); ;
                            updateData(Enum.GetName(typeof(DDataColumn), DDataColumn.NCU), Convert.ToDouble(c1.Text.Trim()), c1.Tag);
                        }
                        // PercentDefects is recomputed for every row of dt as 100 * SUMDEFECTS /
                        // sample size, using DA_Accepted when present and SSIZE otherwise. It is
                        // set only where both values are numeric, the sum doesn't exceed the size,
                        // and the size is above zero; 5 defects in 200 gives 2.5.
                        colName = DDataColumn.PercentDefects.ToString();
                        if (dt.Columns.Contains(colName))
                        {
                            string ssc = DDataColumn.DA_Accepted.ToString();
                            if ((!dt.Columns.Contains(ssc)))
                            {
                                ssc = DDataColumn.SSIZE.ToString();
                            }
                            string ncuc = DDataColumn.SUMDEFECTS.ToString();
                            if ((this.dt.Columns.Contains(ssc) && this.dt.Columns.Contains(ncuc)))
                            {
                                for (int i = 0; i < this.dt.Rows.Count; i++)
                                {
                                    if ((HSIADO.IsNumericType(this.dt.Rows[i][ssc]) && HSIADO.IsNumericType(this.dt.Rows[i][ncuc])))
                                    {
                                        double ss = Convert.ToDouble(this.dt.Rows[i][ssc]);
                                        double ncu = Convert.ToDouble(this.dt.Rows[i][ncuc]);
                                        if ((ncu <= ss && ss > 0))
                                        {
                                            this.dt.Rows[i][colName] = ((100.0 * ncu) / ss);
                                        }
                                    }
                                }
                            }
                        }
                        // Number good for this row is SSIZE minus NCU, or 0 when NCU is larger.
                        colName = DDataColumn.NumberGood.ToString();
                        if (dt.Columns.Contains(colName))
                        {
                            string gc = DDataColumn.SSIZE.ToString();
                            string bc = DDataColumn.NCU.ToString();
                            if ((this.dt.Columns.Contains(gc) && this.dt.Columns.Contains(bc)))
                            {
                                if ((HSIADO.IsNumericType(this.dr[gc]) && HSIADO.IsNumericType(this.dr[bc])))
                                {
                                    double ss = Convert.ToDouble(this.dr[gc]);
                                    double ncu = Convert.ToDouble(this.dr[bc]);
                                    if ((ss >= ncu))
                                    {
                                        this.dr[colName] = (ss - ncu);
                                    }
                                    else
                                    {
                                        this.dr[colName] = 0;
                                    }
                                }
                            }
                        }
                        d.Datetime = dtstr;
                        updateData(Enum.GetName(typeof(DDataColumn), DDataColumn.DATETIME), dtstr, this.lblDateTime.Tag.ToString().Trim());
                        foreach (Control c in this.tabPageTrace.Controls)
                        {
                            if (((c is ComboBox) && (c.Tag is string)))
                            {
                                int i = Convert.ToInt32(c.Name.Substring(6));
                                string val = c.Text.Trim();
                                d.SetUDL(i, val);
                                updateData("UDL" + i.ToString(), val, c.Tag.ToString().Trim());
                            }
                        }
                        // Event entries read as a character, a space and a description, with "* "
                        // plus the bypass text as a special case. The new text gives newChar and
                        // longDesc, and the Tag gives oldChar and shortDesc; a Tag of "X Misc"
                        // gives 'X' and "Misc". A blank entry leaves the character as a space.
                        string longDesc = null;
                        char oldChar = ' ';
                        string shortDesc = null;
                        char newChar = ' ';
                        if (this.cboEvent.Text == "* " + JalleRio.Properties.Resources.Bypass)
                        {
                            longDesc = JalleRio.Properties.Resources.Bypass;
                            newChar = '*';
                        }
                        else
                        {
                            longDesc = string.Empty;
                        }
                        if (this.cboEvent.Tag.ToString() == "* " + JalleRio.Properties.Resources.Bypass)
                        {
                            shortDesc = JalleRio.Properties.Resources.Bypass;
                            oldChar = '*';
                        }
                        else
                        {
                            shortDesc = string.Empty;
                        }
                        if (newChar != '*')
                        {
                            //skip this if it was the bypass selected
                            // Expected format: x description
                            longDesc = this.cboEvent.Text.Trim();
                            if (longDesc.Length > 0)
                            {
                                newChar = longDesc[0];
                                if (longDesc.Length > 1)
                                {
                                    longDesc = longDesc.Substring(1).Trim();
                                }
                                else
                                {
                                    longDesc = string.Empty;
                                }
                            }
                        }
                        if (oldChar != '*')
                        {
                            //skip this if it was the bypass selected
                            // Expected format: x description
                            shortDesc = this.cboEvent.Tag.ToString();
                            if (shortDesc.Length > 0)
                            {
                                oldChar = shortDesc[0];
                                if (shortDesc.Length > 1)
                                {
                                    shortDesc = shortDesc.Substring(1).Trim();
                                }
                                else
                                {
                                    shortDesc = string.Empty;
                                }
                            }
                        }

                        // The event is written and audited only when its character differs from
                        // the old one.
                        if ((longDesc != null && newChar != oldChar))
                        {
                            // only when the event changed
                            d.EventChar = newChar;
                            updateData(
                                Enum.GetName(typeof(DDataColumn), DDataColumn.EVENT),
                                Enum.GetName(typeof(DDataColumn), DDataColumn.ShortEvent),
                                longDesc,
                                newChar,
                                shortDesc,
                                oldChar);
                        }

                        string newNote = "";
                        string old = "";
                        // In this branch, the stamp is always preceded by a line break, even when
                        // the old note is empty.
                        if (append)
                        {
                            old = this.txtOldNote.Text.Trim();
                        }
                        string oldtxt = old + this.txtNote.Tag.ToString().Trim();
                        if (append)
                        {
                            newNote = this.txtOldNote.Text;
                            if (this.txtNote.Text.Trim() != "")
                            {
                                newNote = newNote + "\r\n" + System.DateTime.Now.ToShortDateString() + " " + System.DateTime.Now.ToShortTimeString() + "\r\n" + this.txtNote.Text.Trim();
                            }
                        }
                        else
                        {
                            newNote = this.txtNote.Text.Trim();
                        }
                        d.Note = newNote; // new note
                        updateData(Enum.GetName(typeof(DDataColumn), DDataColumn.Note), newNote, oldtxt);
                        // d.Update receives the original stored date text as the row key.
                        d.Update(this.lblDateTime.Tag.ToString().Trim());
                    }
                }
                // Hiding ends ShowDialog with OK and keeps the controls available to DateChanged,
                // DataChanged and BypassChanged.
                DialogResult = DialogResult.OK;
                this.Hide();
            }
        }

        /// <summary>
        /// Sets the column in dr when the table has it, and writes an audit entry whenever auditing
        /// is on, whether or not the column exists.
        /// </summary>
        private void updateData(string col, object newValue, object oldValue)
        {
            if (dt.Columns.Contains(col))
            {
                dr[col] = newValue;
            }
            if (audit)
            {
                writeAudit(col, newValue.ToString().Trim(), oldValue.ToString().Trim());
            }
        }

        /// <summary>
        /// Variant for DMS events that also stores the event character in shortCol. For the audit,
        /// an empty description with a character shows as the bracketed character, so clearing to
        /// 'X' with no description reads "[X]".
        /// </summary>
        private void updateData(string col, string shortCol, object newValue, char newChar, object oldValue, char oldChar)
        {
            if ((dt.Columns.Contains(col)))
            {
                this.dr[col] = newValue;
            }
            if ((dt.Columns.Contains(shortCol)))
            {
                this.dr[shortCol] = newChar;
            }
            if (audit)
            {
                string newVal = newValue.ToString().Trim();
                if (newVal.Length == 0 && newChar != ' ')
                {
                    newVal = "[" + newChar + "]";
                }
                string oldVal = oldValue.ToString().Trim();
                if (oldVal.Length == 0 && oldChar != ' ')
                {
                    oldVal = "[" + oldChar + "]";
                }
                writeAudit(col, newVal, oldVal);
            }
        }

        /// <summary>
        /// Picks the audit type, table and key for the column and writes an entry only when the old
        /// and new texts differ. Note columns go to the note table, and every other column goes to
        /// the data table.
        /// </summary>
        private void writeAudit(string col, string newValue, string oldValue)
        {
            string user = Main.User().UserValue(UserItem.UD_Name);
            string login = Main.User().UserValue(UserItem.UD_Login);
            AuditType atype = AuditType.SPCData;
            string tbl = string.Empty;
            string key = string.Empty;
            string changed = string.Empty;
            if (this.spc)
            {
                if (col == Enum.GetName(typeof(VDataColumn), VDataColumn.Note))
                {
                    atype = AuditType.SPCNote;
                    tbl = cfg.GetTable(TableName.TN_SPCNote);
                }
                else
                {
                    tbl = cfg.GetTable(TableName.TN_SPCData);
                }
                // Any SPC column whose first four letters match DATA1's shows the sentinel as "*",
                // as the user saw it.
                if (col.Substring(0, 4) == Enum.GetName(typeof(VDataColumn), VDataColumn.DATA1).Substring(0, 4))
                {
                    if (newValue == HSIMath.Sentinel().ToString()) { newValue = "*"; }
                    if (oldValue == HSIMath.Sentinel().ToString()) { oldValue = "*"; }
                }
                // Keys follow the format that WorkerThread_DoWork searches for.
                key = "\"" + this.lblPartNo.Text.Trim() + "\"," + this.lblDateTime.Text;
                changed = HSIStrings.DataColumnHeader(col, DataColumnType.SPCData, cfg);
            }
            else
            {
                if (col == Enum.GetName(typeof(DDataColumn), DDataColumn.Note))
                {
                    atype = AuditType.DMSNote;
                    tbl = cfg.GetTable(TableName.TN_DMSNote);
                }
                else
                {
                    atype = AuditType.DMSData;
                    tbl = cfg.GetTable(TableName.TN_DMSData);
                }
                key = "\"" + this.lblPartNo.Text.Trim() + "\",\"" + this.lblProcess.Text.Trim() + "\"," + this.lblDateTime.Text;
                changed = HSIStrings.DataColumnHeader(col, DataColumnType.DMSData, cfg);
            }
            if ((oldValue != newValue))
            {
                Main.Audit().WriteChange(atype, user, login, tbl, key, changed, oldValue, newValue);
            }
        }

        /// <summary>
        /// Compares the note with its Tag after trimming both, ignoring leading and trailing spaces
        /// and line breaks.
        /// </summary>
        private bool noteChanged()
        {
            string currentNote = this.txtNote.Text.Trim();
            while ((currentNote.EndsWith("\r") || (currentNote.EndsWith("\n") || currentNote.EndsWith(" "))))
            {
                currentNote = currentNote.Substring(0, (currentNote.Length - 1));
            }
            string origNote = this.txtNote.Tag.ToString().Trim();
            while ((origNote.EndsWith("\r") || (origNote.EndsWith("\n") || origNote.EndsWith(" "))))
            {
                origNote = origNote.Substring(0, (origNote.Length - 1));
            }
            return (origNote != currentNote);
        }

        /// <summary>
        /// Returns true when any defect was added, removed or recounted. As a side effect,
        /// unchanged names are removed from both dictionaries, which btnSave_Click relies on for
        /// its audit.
        /// </summary>
        private bool anyDefectCountChanged(Dictionary<string, double> currentDefects)
        {
            //list of values that haven't changed
            List<string> removeKeys = new List<string>();
            foreach (string key in currentDefects.Keys)
            {
                if (this.orgDefects.ContainsKey(key) && (this.orgDefects[key] == currentDefects[key]))
                {
                    removeKeys.Add(key);
                }
            }

            foreach (string key in removeKeys)
            {
                //purge unchanged defects
                this.orgDefects.Remove(key);
                currentDefects.Remove(key);
            }
            //if any remain old or new, then counts changed
            return (this.orgDefects.Count > 0 || currentDefects.Count > 0);
        }

        /// <summary>
        /// True when a record with this part (and process, for DMS) already exists at the given
        /// date to the minute.
        /// </summary>
        private bool keyExists(DateTime date)
        {
            string where = whereClause(date);
            if (this.spc)
            {
                return Main.ADO().ExecuteCount(Enum.GetName(typeof(VDataColumn), VDataColumn.DATETIME), cfg.GetTable(TableName.TN_SPCData), where) > 0;
            }
            return Main.ADO().ExecuteCount(Enum.GetName(typeof(DDataColumn), DDataColumn.DATETIME), cfg.GetTable(TableName.TN_DMSData), where) > 0;
        }

        private string whereClause(DateTime date)
        {
            string dt = HSIStrings.DateToStr(date).Substring(0, 16); // yyyy-MM-dd HH:mm
            if (this.spc)
            {
                return Enum.GetName(typeof(VDataColumn), VDataColumn.PARTNO) +
                    " = '" + Main.ADO().FixQuotes(this.lblPartNo.Text) + "' And " +
                    Enum.GetName(typeof(VDataColumn), VDataColumn.DATETIME) +
                    " = '" + dt + "'";
            }
            return Enum.GetName(typeof(DDataColumn), DDataColumn.PARTNO) +
                " = '" + Main.ADO().FixQuotes(this.lblPartNo.Text) + "' And " +
                Enum.GetName(typeof(DDataColumn), DDataColumn.PROCESS) +
                " = '" + Main.ADO().FixQuotes(this.lblProcess.Text) + "' And " +
                Enum.GetName(typeof(DDataColumn), DDataColumn.DATETIME) +
                " = '" + dt + "'";
        }

        /// <summary>
        /// Compares the trimmed starting text with the current text as typed.
        /// </summary>
        public bool DateChanged()
        {
            return (this.txtDateTime.Tag.ToString().Trim() != this.txtDateTime.Text);
        }

        /// <summary>
        /// Reports a change when any control with a Tag on the Data, Traceability or Note tab
        /// differs from that Tag, trimming both sides. Defect rows live inside defectPanel, which
        /// has no Tag, so defect edits show only through defectChanged, which is set during save.
        /// </summary>
        public bool DataChanged()
        {
            if (!spc && defectChanged)
            {
                return true;
            }
            foreach (Control a in tabPageData.Controls)
            {
                if ((a.Tag != null && (a.Text.Trim() != a.Tag.ToString().Trim())))
                {
                    return true;
                }
            }
            foreach (Control a in tabPageTrace.Controls)
            {
                if ((a.Tag != null && (a.Text.Trim() != a.Tag.ToString().Trim())))
                {
                    return true;
                }
            }
            foreach (Control a in tabPageNote.Controls)
            {
                if ((a is CheckBox))
                {
                    if ((a.Tag is bool && ((((CheckBox)a).Checked != (bool)a.Tag))))
                    {
                        return true;
                    }
                }
                else if ((a.Tag != null && (a.Text.Trim() != a.Tag.ToString().Trim())))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// True when save flagged a refresh, or when the bypass choice moved to or from the bypass
        /// record item; switching between the two include options returns false.
        /// </summary>
        public bool BypassChanged()
        {
            if (needRefresh)
            {
                return true;
            }
            Control a = findControl(tabPageNote.Controls, "cboBypass");
            if ((a != null && ((a.Text.Trim() != a.Tag.ToString() && (a.Text.Trim() == JalleRio.Properties.Resources.BypassRecord || a.Tag.ToString().Trim() == JalleRio.Properties.Resources.BypassRecord)))))
            {
                return (true);
            }
            return (false);
        }

        /// <summary>
        /// Tracks which row btnRemove_Click will remove.
        /// </summary>
        private void ud_GotFocus(object sender, EventArgs e)
        {
            if ((sender is NumericUpDown))
            {
                this.activeUD = (NumericUpDown)sender;
            }
        }

        /// <summary>
        /// Any count change recomputes NCU or number good.
        /// </summary>
        private void ud_ValueChanged(object sender, EventArgs e)
        {
            if ((sender is NumericUpDown))
            {
                updateTotals();
            }
        }

        //sums total defect, if NCU shown puts there, other wise does sync check
        private void updateTotals()
        {
            if (sumNCU)
            {
                showNCU();
            }
            else
            {
                syncOK();
            }
        }

        /// <summary>
        /// Sums the panel's count controls as a decimal before converting to double.
        /// </summary>
        private double numDefects()
        {
            decimal total = new decimal();
            foreach (Control c in this.defectPanel.Controls)
            {
                if (c is NumericUpDown)
                {
                    // sum the numeric control
                    total += ((NumericUpDown)c).Value;
                }
            }
            return Convert.ToDouble(total);
        }

        /// <summary>
        /// Writes the defect total into NCU, capped at the sample size, then resyncs number good
        /// once. For example, a sample size of 10 with defect counts totalling 12 sets NCU to 10.
        /// </summary>
        private void showNCU()
        {
            // Suppresses txtNCU_TextChanged while NCU is written, so syncOK runs only once, at the
            // end.
            skipNCUChange = true;
            Control c1 = findControl(this.tabPageData.Controls, "txtNCU");
            if (c1 != null)
            {
                c1.Text = numDefects().ToString("0");
                Control c4 = findControl(this.tabPageData.Controls, "txtSS");
                double sstmp;
                double ncutmp;
                if ((c4 != null && (Double.TryParse(c4.Text, out sstmp) && (Double.TryParse(c1.Text, out ncutmp)))))
                {
                    if ((ncutmp > sstmp))
                    {
                        c1.Text = c4.Text;
                    }
                }
            }
            skipNCUChange = false;
            syncOK();
        }

        /// <summary>
        /// Recomputes number good from the sample size and NCU, and returns true only when both
        /// parse and the size is at least NCU. When NCU is larger, number good becomes 0, and under
        /// sumNCU, NCU is reset to 0. That reset fires txtNCU_TextChanged, whose own syncOK call
        /// sets number good to the full size: size 5 and NCU 8 end with NCU 0 and number good 5,
        /// but this call still returns false.
        /// </summary>
        private bool syncOK()
        {
            Control c4 = findControl(this.tabPageData.Controls, "txtSS");
            Control c1 = findControl(this.tabPageData.Controls, "txtNCU");
            Control c2 = findControl(this.tabPageData.Controls, "txtNumGood");
            if ((c4 != null && (c1 != null && (c2 != null))))
            {
                double ss;
                double ncu;
                if ((Double.TryParse(c4.Text, out ss) && (Double.TryParse(c1.Text, out ncu))))
                {
                    if (ss < ncu)
                    {
                        c2.Text = "0";
                    }
                    else
                    {
                        c2.Text = (ss - ncu).ToString("0");
                        return true;
                    }
                    if (sumNCU)
                    {
                        c1.Text = "0"; // have to dial back NCU
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the first direct child with the name, or null; controls nested deeper, such as
        /// those in defectPanel, are not searched.
        /// </summary>
        private Control findControl(Control.ControlCollection controlCollection, string name)
        {
            foreach (Control c in controlCollection)
            {
                if ((c.Name == name))
                {
                    return c;
                }
            }
            return null;
        }

        /// <summary>
        /// Clicking a defect label focuses its count control, which makes that row activeUD for
        /// Remove.
        /// </summary>
        private void lbl_Click(object sender, EventArgs e)
        {
            if ((sender is Label))
            {
                foreach (Control c in this.defectPanel.Controls)
                {
                    if (((c is NumericUpDown) && this.dfctLabels.ContainsKey((NumericUpDown)c) && (this.dfctLabels[(NumericUpDown)c] == ((Label)sender))))
                    {
                        c.Focus();
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Skipped while showNCU is writing the box.
        /// </summary>
        private void txtNCU_TextChanged(object sender, EventArgs e)
        {
            if (!skipNCUChange)
            {
                syncOK();
            }
        }

        /// <summary>
        /// Leaving the sample size box recomputes NCU (under sumNCU) or number good.
        /// </summary>
        private void txtSS_LostFocus(object sender, EventArgs e)
        {
            updateTotals();
        }

        /// <summary>
        /// Control characters such as backspace pass through; any other non-digit is dropped.
        /// </summary>
        private void intKeysOnly(object sender, KeyPressEventArgs e)
        {
            if ((!char.IsControl(e.KeyChar)))
            {
                e.Handled = !(((char.IsDigit(e.KeyChar) || e.KeyChar == 8)));
            }
        }

        /// <summary>
        /// Allows digits, the first character of the culture's decimal separator, signs, the
        /// exponent letters E, e, D and d, and the "*" sentinel mark; control characters pass
        /// through. Full validation happens in btnSave_Click.
        /// </summary>
        private void numKeysOnly(object sender, KeyPressEventArgs e)
        {
            if (!char.IsControl(e.KeyChar))
            {
                e.Handled = !((char.IsDigit(e.KeyChar) ||
                ((e.KeyChar == NumberFormatInfo.CurrentInfo.NumberDecimalSeparator[0] ||
                ((e.KeyChar == '-' || e.KeyChar == '+') ||
                ((e.KeyChar == 'E' || (e.KeyChar == 'e')) ||
                ((e.KeyChar == 'D' || e.KeyChar == 'd') || e.KeyChar == 8)))) || e.KeyChar == '*')));
            }
        }

        /// <summary>
        /// Marks the link visited and starts its link data through the shell, showing the error
        /// text if that fails.
        /// </summary>
        private void lnkLbl_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                e.Link.Visited = true;
                System.Diagnostics.Process.Start((string)e.Link.LinkData);
            }
            catch (Exception ex1)
            {
                HSIMsg.Show(JalleRio.Properties.Resources.LinkNotLoaded + "\r\n" + ex1.Message);
            }
        }

        /// <summary>
        /// Opens DatesDlg on the current date, or on now when the text doesn't parse, and writes
        /// the chosen date back in the configured format.
        /// </summary>
        private void btnDT_Click(object sender, EventArgs e)
        {
            int dtType = JalleRio.Main.Config().GetInt(CfgItem.CD_DateTimeFormat);
            DateTime dt;
            if (!DateTime.TryParse(this.txtDateTime.Text, out dt))
            {
                dt = System.DateTime.Now;
            }
            DatesDlg dd = new DatesDlg(dt, true, dtType, JalleRio.Properties.Resources.SelectDate, JalleRio.Properties.Resources.DateTime, false);
            if ((dd.ShowDialog() == DialogResult.OK))
            {
                this.txtDateTime.Text = HSIStrings.DateTimeToI(dd.StartDate(), dtType);
            }
        }

        /// <summary>
        /// Uses the defect labels configured for the process, or, when there are none, all distinct
        /// defect descriptions ignoring case; the count caps the number of rows in checkButtons.
        /// </summary>
        private void setMaxListCount()
        {
            List<string> lst = DMSProcess.GetDefectLabelsForProcess(Main.ADO(), Main.Config(), lblProcess.Text.Trim());
            if (lst.Count == 0)
            {
                lst = Main.DMDL.GetAll(true).Select(x => x.Description).Distinct(StringComparer.OrdinalIgnoreCase).ToList();
            }
            this.maxListCount = lst.Count;
        }

        /// <summary>
        /// Starts the item's path or address through the shell; only a single selection is acted
        /// on.
        /// </summary>
        private void lvPic_DoubleClick(object sender, EventArgs e)
        {
            if (lvPic.SelectedItems.Count == 1)
            {
                try
                {
                    System.Diagnostics.Process.Start(lvPic.SelectedItems[0].Tag.ToString());
                }
                catch (Exception ex1)
                {
                    HSIMsg.Show(JalleRio.Properties.Resources.LinkNotLoaded + "\r\n" + ex1.Message);
                }
            }
        }

        /// <summary>
        /// Shows the full file in the preview, falling back to the item's image-list thumbnail when
        /// the Tag can't be loaded as an image.
        /// </summary>
        private void lvPic_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (lvPic.SelectedItems.Count == 1)
            {
                try
                {
                    this.pictureBox1.Image = Image.FromFile(lvPic.SelectedItems[0].Tag.ToString());
                }
                catch (Exception)
                {
                    this.pictureBox1.Image = lvPic.LargeImageList.Images[lvPic.SelectedItems[0].ImageIndex];
                }
            }
        }

        /// <summary>
        /// Shows each selected audit row in a text dialog, reading cells by the localized captions
        /// set in fillAuditTrail. Rows with an empty first cell are skipped.
        /// </summary>
        private void dbgView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridViewSelectedRowCollection grdSelRows = ((DataGridView)sender).SelectedRows;
            foreach (DataGridViewRow rowView in grdSelRows)
            {
                DataGridViewCellCollection colCells = rowView.Cells;
                if (colCells[0].Value == null)
                {
                    continue;
                }

                string msg2 = JalleRio.Properties.Resources.AUDIT_IDX + "\t\t" + colCells[JalleRio.Properties.Resources.AUDIT_IDX].Value + "\r\n";
                msg2 += JalleRio.Properties.Resources.AUDIT_USER_NAME + "\t" + colCells[JalleRio.Properties.Resources.AUDIT_USER_NAME].Value + "\r\n";
                msg2 += JalleRio.Properties.Resources.AUDIT_DATE_TIME + "\t" + colCells[JalleRio.Properties.Resources.AUDIT_DATE_TIME].Value + "\r\n";
                msg2 += JalleRio.Properties.Resources.AUDIT_AUDIT_TYPE + "\t" + colCells[JalleRio.Properties.Resources.AUDIT_AUDIT_TYPE].Value + "\r\n";
                msg2 += JalleRio.Properties.Resources.AUDIT_CONFIG_NO + "\t\t" + colCells[JalleRio.Properties.Resources.AUDIT_CONFIG_NO].Value + "\r\n";
                msg2 += JalleRio.Properties.Resources.AUDIT_TABLE_NAME + "\t\t" + colCells[JalleRio.Properties.Resources.AUDIT_TABLE_NAME].Value + "\r\n";
                msg2 += JalleRio.Properties.Resources.AUDIT_AUDIT_KEY + "\t\t" + colCells[JalleRio.Properties.Resources.AUDIT_AUDIT_KEY].Value + "\r\n";
                msg2 += JalleRio.Properties.Resources.AUDIT_EVENT + "\t\t" + colCells[JalleRio.Properties.Resources.AUDIT_EVENT].Value + "\r\n\r\n";

                string changes = colCells[JalleRio.Properties.Resources.AUDIT_CHANGES].Value.ToString();
                string reason = string.Empty;
                // Text from "Reason: " onward is split off and shown last as a heading line, then
                // the reason, and the character before it is dropped. "Value changed Reason: typo"
                // gives changes "Value changed" and a reason of "Reason" then "typo".
                if (changes.Contains("Reason: "))
                {
                    int rIndex = changes.IndexOf("Reason: ");
                    reason = changes.Substring(rIndex);
                    if (rIndex > 0)
                    {
                        changes = changes.Substring(0, rIndex - 1).Trim();
                    }
                    else
                    {
                        changes = string.Empty;
                    }
                    rIndex = reason.IndexOf(": ");
                    reason = reason.Substring(0, rIndex) + "\r\n" + reason.Substring(rIndex + 2);
                }

                msg2 += JalleRio.Properties.Resources.AUDIT_CHANGES + "\r\n" + changes;
                if (reason.Length > 0)
                {
                    msg2 += "\r\n\r\n" + reason;
                }

                ViewTextDlg dlg2 = new ViewTextDlg(msg2, "Audit Trail Record", true);
                dlg2.ShowDialog();
            }
        }

        /// <summary>
        /// Flags the worker's completion handler to leave the closing form alone.
        /// </summary>
        private void EditDataDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            this.workerCancelled = true;
        }

        /// <summary>
        /// Fires once: it disables the timer, then shows the dashboard notice under lblProcess for
        /// 5000 ms.
        /// </summary>
        private void tmrTooltip_Tick(object sender, EventArgs e)
        {
            tmrTooltip.Enabled = false;
            if (dashMessage)
            {
                toolTip.Show("You must refresh the Dashboard grid to reflect any changes made to the data.", lblProcess, 5000);
            }
        }
    }
}

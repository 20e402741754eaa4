/*
 * Edits one SPC standard held in Std. Setup copies the standard into the tabbed controls while
 * settingUp is true, so the change handlers do not write anything back. After that, each handler
 * writes its control's value straight into Std, and numeric limit boxes are parsed into doubles,
 * with a sentinel meaning "blank". OK runs PreSaveActions, then TrySave, which validates, lets the
 * user accept overridable warnings one at a time, stores the standard and writes the audit. The
 * Limits tab redraws a small scaled diagram of the limits through lsubDoX and lsubDoR. The audit
 * trail loads on a background worker whose result is ignored once the form is closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Printing;
using JalleRio.Retrieval;

namespace JalleRio
{
    public partial class VStdDlg : Form
    {
        /// <summary>
        /// Data access object passed by the caller; used for trace-list lookups, the DMS selector
        /// and building new standards.
        /// </summary>
        private HSIADO ado;
        /// <summary>
        /// Configuration used for label texts, colours, table names, length limits and the
        /// subgroup-size maximum.
        /// </summary>
        private HSICfg cfg;
        /// <summary>
        /// Recorded as the user on every audit entry that DoAudit writes.
        /// </summary>
        private string username;

        /// <summary>
        /// Created only when the audit-trail check in initAuditTrail passes; otherwise it stays
        /// null.
        /// </summary>
        System.ComponentModel.BackgroundWorker workerThread = null;
        /// <summary>
        /// Set when the form starts closing, so the worker's completion handler does not touch the
        /// audit tab or grid of a closed dialog.
        /// </summary>
        bool workerCancelled = false;

        /// <summary>
        /// The standard being edited. Handlers change it in place as the user types, so Cancel
        /// closes without storing, but the in-memory object the caller passed in keeps the edits.
        /// </summary>
        SPCStandard Std;
        /// <summary>
        /// Filled on the worker thread in WorkerThread_DoWork and read on the UI thread in the
        /// completion handler.
        /// </summary>
        DataTable AuditDT;

        /// <summary>
        /// Backing field for ReadOnly.
        /// </summary>
        bool isreadonly = false;
        /// <summary>
        /// True while code fills controls; handlers that test it return early so programmatic text
        /// changes are not parsed back into Std. subsizeBox_ValueChanged,
        /// usePNProcDMS_CheckedChanged, lsubDoX, lsubDoR and the check/clear buttons do not test
        /// it.
        /// </summary>
        bool settingUp = false;

        /// <summary>
        /// Shared initialisation for the public constructors; it does not call Setup, because Std
        /// is only assigned by the caller constructor after this one returns.
        /// </summary>
        private VStdDlg(HSIADO ado, HSICfg cfg, String username)
        {
            InitializeComponent();
            this.ado = ado;
            this.cfg = cfg;
            this.username = username;

            // The designer text holds a placeholder length; the real limit comes from
            // configuration at runtime.
            label22.Text = "Variables may be defined for use by Data Entry templates and Python scripts. " +
                                 "These text variables may be up to " + cfg.GetInt(CfgInt.MaxStateTextLength) + " characters in length.";
            // The chained assignment gives all four variable boxes the same configured length
            // limit.
            var1Box.MaxLength = var2Box.MaxLength = var3Box.MaxLength = var4Box.MaxLength = cfg.GetInt(CfgInt.MaxStateTextLength);
            descriptionBox.MaxLength = cfg.GetInt(CfgInt.MaxTableNoteLength);
            // The four variable captions come from StatLabels, so they follow the configured names
            // rather than the designer's "Variable n".
            StatLabels labels = new StatLabels(ado, cfg, Main.ConfigStorage);
            label23.Text = labels.LabelSPC(VStatItem.Std_STDVAR1);
            label24.Text = labels.LabelSPC(VStatItem.Std_STDVAR2);
            label25.Text = labels.LabelSPC(VStatItem.Std_STDVAR3);
            label26.Text = labels.LabelSPC(VStatItem.Std_STDVAR4);
        }

        /// <summary>
        /// Std must be set before Setup runs, since Setup reads the standard on every tab.
        /// </summary>
        public VStdDlg(HSIADO ado, HSICfg cfg, String username, SPCStandard vStd) : this(ado, cfg, username)
        {
            Std = vStd;
            Setup();
        }

        /// <summary>
        /// Builds a fresh SPCStandard from the part number and trace index, then goes through the
        /// standard-taking constructor.
        /// </summary>
        public VStdDlg(HSIADO ado, HSICfg cfg, String username, String partno, String traceIndex) :
                this(ado, cfg, username, new SPCStandard(ado, cfg, partno, traceIndex)) { }

        /// <summary>
        /// Setting true disables every editing group and OK; Cancel, Copy To Clipboard and tab
        /// switching stay usable. The DMS selector is switched through its own ReadOnly property
        /// instead of Enabled.
        /// </summary>
        public Boolean ReadOnly
        {
            get { return isreadonly; }
            set
            {
                isreadonly = value;
                descriptionBox.Enabled = !value;
                miscGrpBox.Enabled = !value;
                rangeGrp.Enabled = !value;
                numericGrp.Enabled = !value;
                shortrunGrp.Enabled = !value;
                measurementGrp.Enabled = !value;
                addTraceChk.Enabled = !value;
                reasGrp.Enabled = !value;
                monitorGrp.Enabled = !value;
                dataentryBox.Enabled = !value;
                realtimeGrp.Enabled = !value;
                usePNProcDMS.Enabled = !value;
                dmsStdSelector.ReadOnly = value;
                limitXGrp.Enabled = !value;
                limitRGrp.Enabled = !value;
                xbarScaleGrp.Enabled = !value;
                rangeScaleGrp.Enabled = !value;
                var1Box.Enabled = !value;
                var2Box.Enabled = !value;
                var3Box.Enabled = !value;
                var4Box.Enabled = !value;
                okBtn.Enabled = !value;
            }
        }

        /// <summary>
        /// Populates every tab from Std, in tab order, then builds the audit trail.
        /// </summary>
        private void Setup()
        {
            // Guards the many Text and Checked assignments below from writing back into Std; it is
            // cleared at the end of Setup.
            settingUp = true;
            DoHeader();

            // General Tab
            descriptLbl.Text = Main.StatsLabels().LabelSPC(VStatItem.Std_DESCRIPT);
            descriptionBox.Text = Std.Description;
            // Short-run standards hide the subgroup and measurement groups and show the short-run
            // method group instead.
            if (ShortRun)
            {
                // In the Traceability table already?
                if (new HSITrace(ado, cfg).GetTraceList(Int32.Parse(Std.IndexUDL)).Contains(Std.PartNo))
                {
                    // The checkbox is hidden when the part number is already in the trace list for
                    // this IndexUDL. Int32.Parse throws if IndexUDL is not integer text.
                    addTraceChk.Visible = false;
                }

                miscGrpBox.Visible = false;
                measurementGrp.Visible = false;
                // A stored Range method is rewritten on Std as Target, so both cases check the
                // Target radio. A value not listed leaves every method radio unchecked.
                switch (Std.SRmethod)
                {
                    case SPCStandard.CodeMType.Range:
                    case SPCStandard.CodeMType.Target:
                        Std.SRmethod = SPCStandard.CodeMType.Target;
                        targetSRRdo.Checked = true;
                        break;
                    case SPCStandard.CodeMType.RangeShortRun:
                        rangeSRRdo.Checked = true;
                        break;
                    case SPCStandard.CodeMType.Standardized:
                        standardSRRdo.Checked = true;
                        break;
                    case SPCStandard.CodeMType.Uncoded:
                        uncodedSRRdo.Checked = true;
                        break;
                }
            }
            else
            {
                // Non-short-run standards never offer the traceability checkbox.
                addTraceChk.Visible = false;
                shortrunGrp.Visible = false;
                // Maximum is set before Value because NumericUpDown throws
                // ArgumentOutOfRangeException when Value is assigned above Maximum.
                subsizeBox.Maximum = cfg.MaxData();
                subsizeBox.Value = Std.SubGroupSize;
                // Called directly because ValueChanged does not fire when the value is unchanged,
                // for example when it stays at 1. Having no settingUp guard, it also writes
                // SubGroupSize and settles which range-chart radios are available.
                subsizeBox_ValueChanged(null, new EventArgs());
                lowLimZeroChk.Checked = Std.CntrlLimCnntBLtZero;
                // Metric 0 selects English and 1 selects Metric; any other value leaves both
                // radios unchecked.
                englishRdo.Checked = Std.Metric == 0;
                metricRdo.Checked = Std.Metric == 1;
                // The list is built from Std.Metric first; the unit text is then set directly, so
                // a unit that is not in the list still shows.
                FillMeasUnits();
                unitCmbo.Text = Std.MeasUnit;
            }
            // Unknown range-chart values fall into the default branch and display as Range.
            switch (Std.Rangechart)
            {
                case SPCStandard.RngeChtType.Range: default: rangeChtRdo.Checked = true; break;
                case SPCStandard.RngeChtType.MovingRange: movingRngeChtRdo.Checked = true; break;
                case SPCStandard.RngeChtType.Sigma: sigmaChtRdo.Checked = true; break;
            }
            // decimalBox accepts 0 to 10 and exponentUpDwn accepts -100 to 100; a stored value
            // outside these bounds makes the Value assignment throw.
            decimalBox.Value = Std.NumDecimals;
            expNotationChk.Checked = Std.UseExponent == 1;
            exponentUpDwn.Value = Std.Exponent;
            // The exponent box is only editable while exponential notation is on;
            // numericCntrls_Changed toggles it afterwards.
            if (Std.UseExponent == 0) exponentUpDwn.Enabled = false;

            // Data Entry Tab
            if (ShortRun)
            {
                // Short-run standards have no data entry constant, so both its label and its box
                // are hidden.
                dataentryLbl.Visible = false;
                dataentryBox.Visible = false;
            } else dataentryBox.Text = Std.DEConstant;
            // NumDispStr turns a sentinel into an empty string, so unset limits show as blank
            // boxes.
            upperReasBox.Text = NumDispStr(Std.UpperReasLim);
            lowerReasBox.Text = NumDispStr(Std.LowerReasLim);
            // Unknown monitor settings fall into the default branch and display as Never.
            switch (Std.MonitorSetting)
            {
                case SPCStandard.MonType.Never: default: neverMonRdo.Checked = true; break;
                case SPCStandard.MonType.WithoutFailures: withoutfailMonRdo.Checked = true; break;
                case SPCStandard.MonType.WithFailures: withfailuresMonRdo.Checked = true; break;
                case SPCStandard.MonType.All: alldataMonRdo.Checked = true; break;
            }
            // Rebuilds the real-time check list from configuration and ticks the flags already set
            // on Std.
            FillRealTime();
            reasLimChanged(this, new EventArgs());

            // Entry Forms Tab
            dmsStdSelector.SetFill(ado, cfg, StdSelectorControl.FillType.DMSPartnoProc);
            // A stored DMS pair counts only when both part and procedure are non-empty. Then the
            // selector row takes all of the percent height and the explanation panel collapses;
            // otherwise the opposite happens.
            if (Std.DMSPart != "" && Std.DMSProc != "")
            {
                dmsStdSelector.AddItem(Std.DMSPart, Std.DMSProc, false);
                dmsStdSelector.SelectItem(Std.DMSPart, Std.DMSProc);

                usePNProcDMS.Checked = true;
                // Row 1 holds the selector and row 2 the explanation label; both use percent
                // sizing, so 100 and 0 give one row all the space.
                dmsTable.RowStyles[1].Height = 100;
                dmsTable.RowStyles[2].Height = 0;
            }
            else
            {
                usePNProcDMS.Checked = false;
                dmsTable.RowStyles[1].Height = 0;
                dmsTable.RowStyles[2].Height = 100;
            }
            // The placeholders in these texts are replaced once per dialog, with labels taken from
            // configuration.
            dmsLbl.Text = dmsLbl.Text.Replace("[Type]", StdStr.Standard);
            dmsLbl.Text = dmsLbl.Text.Replace("[PN]", cfg.GetStr(CfgStr.StandardPartNumberLbl));
            dmsLbl.Text = dmsLbl.Text.Replace("[Proc]", cfg.GetStr(CfgStr.ProcedureLbl));
            usePNProcDMS.Text = usePNProcDMS.Text.Replace("[PN]", cfg.GetStr(CfgStr.StandardPartNumberLbl));
            usePNProcDMS.Text = usePNProcDMS.Text.Replace("[Proc]", cfg.GetStr(CfgStr.ProcedureLbl));

            // Limits Tab
            specLbl.Text = cfg.GetStr(CfgStr.SpecLbl);
            indLimLbl.Text = cfg.GetStr(CfgStr.IndLimLbl);
            gateLbl.Text = cfg.GetStr(CfgStr.GateLbl);
            // Only the "[Gate]" part of the designer caption is swapped, which keeps the "Range"
            // prefix.
            rangeGateLbl.Text = rangeGateLbl.Text.Replace("[Gate]", cfg.GetStr(CfgStr.GateLbl));
            if (ShortRun)
            {
                // For short-run standards the target boxes hold a center line, so both captions
                // change.
                targetXLbl.Text = StdStr.CenterLine;
                targetRLbl.Text = StdStr.CenterLine;
            }
            // These buttons are created in code and placed in the gap between the lower and upper
            // spec boxes, inset by 10 on each side. With the designer positions, the lower box
            // ends at 114+80=194 and the upper starts at 249, so the gap is 55 and the button sits
            // at left 204 with width 35.
            Button doMathSpecBtn = new Button();
            doMathSpecBtn.TabIndex = 0;
            doMathSpecBtn.Text = StdStr.TargetMathBtn;
            doMathSpecBtn.Top = upperSpecBox.Top;
            doMathSpecBtn.Height = upperSpecBox.Height;
            int left = lowerSpecBox.Left + lowerSpecBox.Width;
            int width = upperSpecBox.Left - left;
            doMathSpecBtn.Left = left + 10;
            doMathSpecBtn.Width = width - 20;
            doMathSpecBtn.Parent = limitXGrp;
            doMathSpecBtn.Click += new System.EventHandler(DoMathSpec);
            // The gate button reuses the spec button's size and left edge and lines up with the
            // top of the upper gate box.
            Button doMathGateBtn = new Button();
            doMathGateBtn.TabIndex = 4;
            doMathGateBtn.Text = StdStr.TargetMathBtn;
            doMathGateBtn.Size = doMathSpecBtn.Size;
            doMathGateBtn.Location = new Point(doMathSpecBtn.Left, upperGateBox.Top);
            doMathGateBtn.Parent = limitXGrp;
            doMathGateBtn.Click += new System.EventHandler(DoMathGate);
            // These assignments raise limitChanged, which returns at once while settingUp is true,
            // so Std keeps its exact stored values rather than the rounded display text.
            targetXBox.Text = NumDispStr(Std.TargetX);
            upperSpecBox.Text = NumDispStr(Std.UpperSpec);
            lowerSpecBox.Text = NumDispStr(Std.LowerSpec);
            upperIndLimBox.Text = NumDispStr(Std.UpperIndLim);
            lowerIndLimBox.Text = NumDispStr(Std.LowerIndLim);
            upperGateBox.Text = NumDispStr(Std.UpperGate);
            lowerGateBox.Text = NumDispStr(Std.LowerGate);
            targetRBox.Text = NumDispStr(Std.TargetR);
            upperRangeGateBox.Text = NumDispStr(Std.UpperRangeGate);
            lowerRangeGateBox.Text = NumDispStr(Std.LowerRangeGate);
            // Diagram lines and labels use the configured gate, spec and individual-limit colours.
            lblLG.ForeColor = lblUG.ForeColor = cfg.GetColor(CfgColor.GateText);
            lineLG.BackColor = lineUG.BackColor = cfg.GetColor(CfgColor.GateLine);
            lblLS.ForeColor = lblUS.ForeColor = cfg.GetColor(CfgColor.SpecText);
            lineLS.BackColor = lineUS.BackColor = cfg.GetColor(CfgColor.SpecLine);
            lblLI.ForeColor = lblUI.ForeColor = cfg.GetColor(CfgColor.IndLimText);
            lineLI.BackColor = lineUI.BackColor = cfg.GetColor(CfgColor.IndLimLine);
            lblLG.Text = cfg.GetStr(CfgStr.LowerGateLbl);
            lblUG.Text = cfg.GetStr(CfgStr.UpperGateLbl);
            lblLS.Text = cfg.GetStr(CfgStr.LowerSpecLbl);
            lblUS.Text = cfg.GetStr(CfgStr.UpperSpecLbl);
            lblLI.Text = cfg.GetStr(CfgStr.LowerIndLimLbl);
            lblUI.Text = cfg.GetStr(CfgStr.UpperIndLimLbl);
            lblRLG.ForeColor = lblRUG.ForeColor = cfg.GetColor(CfgColor.GateText);
            lineRLG.BackColor = lineRUG.BackColor = cfg.GetColor(CfgColor.GateLine);
            lblRLG.Text = cfg.GetStr(CfgStr.LowerGateLbl);
            lblRUG.Text = cfg.GetStr(CfgStr.UpperGateLbl);
            // Draws the initial diagrams from the box texts just filled; neither method checks
            // settingUp.
            lsubDoX(null, new EventArgs());
            lsubDoR(null, new EventArgs());

            // Scaling tab
            xScaleHighBox.Text = NumDispStr(Std.ScaleHigh);
            xScaleLowBox.Text = NumDispStr(Std.ScaleLow);
            rScaleHigh.Text = NumDispStr(Std.ScaleRange);
            scaleLbl1.Text = scaleLbl1.Text.Replace("[PN]", cfg.GetStr(CfgStr.StandardPartNumberLbl));
            scaleLbl2.Text = scaleLbl2.Text.Replace("[PN]", cfg.GetStr(CfgStr.StandardPartNumberLbl));
            scalingChanged(this, new EventArgs());

            // Variables tab
            var1Box.Text = Std.StdVar1;
            var2Box.Text = Std.StdVar2;
            var3Box.Text = Std.StdVar3;
            var4Box.Text = Std.StdVar4;

            // Runs before settingUp is cleared, and starts the asynchronous audit load.
            initAuditTrail();

            settingUp = false;
        }

        /// <summary>
        /// Removes the audit tab when the audit-trail check fails. Otherwise it shows a one-cell
        /// "loading" row and starts the worker, whose completion either binds the data or removes
        /// the tab.
        /// </summary>
        private void initAuditTrail()
        {
            if (!HILWin.Passed(HILType.AuditTrail))
            {
                tabControl1.TabPages.Remove(tabPageAudit);
                return;
            }
            // This temporary column and row are replaced when fillAuditTrail assigns the
            // DataSource.
            dbgView.Columns.Add("Col 1", "");
            dbgView.Rows.Add(new String[] { StdStr.Loading });

            workerThread = new System.ComponentModel.BackgroundWorker();
            workerThread.DoWork += new DoWorkEventHandler(WorkerThread_DoWork);
            workerThread.RunWorkerCompleted += new RunWorkerCompletedEventHandler(WorkerThread_RunWorkerCompleted);
            workerThread.WorkerReportsProgress = false;
            // DoWork runs on a thread-pool thread; because this starts on the UI thread,
            // RunWorkerCompleted is raised back on the UI thread.
            workerThread.RunWorkerAsync();
        }

        /// <summary>
        /// Runs off the UI thread, so it touches no controls and only stores its result in AuditDT.
        /// </summary>
        private void WorkerThread_DoWork(object sender, DoWorkEventArgs e)
        {
            AuditDT = Main.ADO().GetDataTable("select * from " + "vdata_tourbake where udl2 = '1' or udl2 = '2' or udl2 = '3'");
            // A null part number becomes empty, and single quotes are doubled for the SQL literal,
            // for example AB'1 becomes AB''1.
            String partNo = (Std.PartNo ?? "").Replace("'", "''");
            String cmd = "Select * from ";
            cmd += cfg.GetTable(TableName.Audit) + " where (TABLE_NAME = '";
            // Matches audit rows for the standard table whose key is the part number, either
            // wrapped in double quotes or bare, with the newest IDX first.
            cmd += cfg.GetTable(TableName.Standard) + "' AND (AUDIT_KEY = '\"" + partNo + "\"' OR ";
            cmd += "AUDIT_KEY = '" + partNo + "')) ORDER BY IDX DESC";
            AuditDT = Main.ADO().GetDataTable(cmd);
        }
        /// <summary>
        /// Runs on the UI thread after the query finishes.
        /// </summary>
        private void WorkerThread_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The dialog is closing, so the result is dropped.
            if (workerCancelled)
            {
                return;
            }
            // A null table or one with no rows removes the audit tab instead of showing an empty
            // grid.
            if (AuditDT != null && AuditDT.Rows.Count > 0)
            {
                fillAuditTrail(AuditDT);
            }
            else
            {
                tabControl1.TabPages.Remove(tabPageAudit);
            }
        }

        /// <summary>
        /// Cleans the audit rows, binds them, renames the columns to localized captions and fixes
        /// the column widths.
        /// </summary>
        private void fillAuditTrail(DataTable dt)
        {
            // The configured time offset is passed to the date conversion of each row.
            int offset = Main.Config().GetInt(CfgInt.TimeOffset);
            foreach (DataRow dr in dt.Rows)
            {
                dr["USER_NAME"] = dr["USER_NAME"].ToString().Trim();
                String oldDate = dr["DATE_TIME"].ToString();
                dr["DATE_TIME"] = HSIStrings.StrToDateI(oldDate, offset);
                dr["TABLE_NAME"] = dr["TABLE_NAME"].ToString().Trim();
                dr["AUDIT_KEY"] = dr["AUDIT_KEY"].ToString().Trim();
                // Stored change text encodes line breaks as "[CR]"; they become CRLF for display.
                dr["CHANGES"] = dr["CHANGES"].ToString().Trim().Replace("[CR]", "\r\n");
            }
            // Columns are generated from the table, so their order follows the SELECT *: IDX,
            // USER_NAME, DATE_TIME and so on, with CHANGES ninth at index 8. The index-based
            // settings below depend on that order.
            dbgView.DataSource = dt;
            // The renamed captions are the keys dbgView_CellMouseDoubleClick uses to find cells,
            // so both places must use the same resource names.
            dt.Columns["IDX"].ColumnName = Properties.Resources.AUDIT_IDX;
            dt.Columns["USER_NAME"].ColumnName = Properties.Resources.AUDIT_USER_NAME;
            dt.Columns["DATE_TIME"].ColumnName = Properties.Resources.AUDIT_DATE_TIME;
            dt.Columns["AUDIT_TYPE"].ColumnName = Properties.Resources.AUDIT_AUDIT_TYPE;
            dt.Columns["CONFIG_NO"].ColumnName = Properties.Resources.AUDIT_CONFIG_NO;
            dt.Columns["TABLE_NAME"].ColumnName = Properties.Resources.AUDIT_TABLE_NAME;
            dt.Columns["AUDIT_KEY"].ColumnName = Properties.Resources.AUDIT_AUDIT_KEY;
            dt.Columns["EVENT"].ColumnName = Properties.Resources.AUDIT_EVENT;
            dt.Columns["CHANGES"].ColumnName = Properties.Resources.AUDIT_CHANGES;
            dbgView.Columns[0].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[1].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[2].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            // Programmatic sort mode stops a header click from sorting the date column
            // automatically.
            dbgView.Columns[2].SortMode = DataGridViewColumnSortMode.Programmatic;
            dbgView.Columns[3].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[4].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[5].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[6].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            dbgView.Columns[7].AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            // The changes column gets a fixed width of 350 instead of growing to its longest text.
            dbgView.Columns[8].AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
            dbgView.Columns[8].Width = 350;
            // Each width measured under AllCells is read, the mode is switched to DisplayedCells,
            // and the width is written back, so later rows don't re-measure every cell.
            for (int i = 0; i < dbgView.Columns.Count; i++)
            {
                int width = dbgView.Columns[i].Width;
                dbgView.Columns[i].AutoSizeMode = DataGridViewAutoSizeColumnMode.DisplayedCells;
                dbgView.Columns[i].Width = width;
            }
        }

        /// <summary>
        /// Fills the spec pair as target minus and plus an offset the user enters.
        /// </summary>
        private void DoMathSpec(Object sender, EventArgs e)
        {
            DoMath(lowerSpecBox, upperSpecBox);
        }

        /// <summary>
        /// Fills the gate pair the same way as the spec pair.
        /// </summary>
        private void DoMathGate(Object sender, EventArgs e)
        {
            DoMath(lowerGateBox, upperGateBox);
        }

        /// <summary>
        /// Asks for an offset d and writes target−d and target+d into the given boxes. With target
        /// 10 and offset 0.5, lower becomes 9.5 and upper 10.5.
        /// </summary>
        private void DoMath(TextBox lowerB, TextBox upperB)
        {
            String prompt;
            // Short-run standards use a prompt worded for the center line.
            if (ShortRun) prompt = StdStr.TargetMathSR;
            else prompt = StdStr.TargetMath;
            InputBoxDlg whl = new InputBoxDlg(prompt);
            if (whl.ShowDialog() == DialogResult.OK)
            {
                // Get the offset
                double dval;
                double d = 0;
                prompt = whl.NewValue();
                // A blank or non-numeric offset leaves both boxes untouched.
                if ((prompt.Length > 0) && double.TryParse(prompt, out dval))
                {
                    d = dval;
                } else return; // Not formatted

                // Get the target
                double c = 0;
                prompt = targetXBox.Text.Trim();
                // A blank or non-numeric target counts as 0, so an offset of 2 gives -2 and 2.
                if ((prompt.Length > 0) && double.TryParse(prompt, out dval))
                {
                    c = dval;
                }

                // Write the new values
                lowerB.Text = (c - d).ToString();
                upperB.Text = (c + d).ToString();
                // The boxes never got focus, so their Leave handler will not redraw the diagram;
                // it is called here instead.
                lsubDoX(lowerB, new EventArgs()); // Kind of a kludge to do this here
            }
        }

        /// <summary>
        /// The title becomes the part number, replacing the designer's placeholder title.
        /// </summary>
        private void DoHeader()
        {
            Text = Std.PartNo;
        }

        /// <summary>
        /// Rebuilds the check list from the configured editor strings and ticks items whose flag is
        /// in Std.RTChkList.
        /// </summary>
        private void FillRealTime()
        {
            realtimeBox.Items.Clear();
            Dictionary<RTFCheckEnum, String> dict = RTFStrings.CreateEditorStrDict(cfg);
            for (int idx = 0; idx < dict.Count; idx++)
            {
                // List position idx maps to flag 2^idx, except positions 8 and 9, which map to
                // bits 10 and 11, and positions 10 and 11, which map to bits 8 and 9. Position 8
                // gives 2^10 = 1024. realtimeBox_ItemCheck applies the same mapping.
                RTFCheckEnum flg = (RTFCheckEnum)(int)Math.Pow(2, idx);
                // Swap these, there's a leftover history thing that messed this up
                if (idx == 8 || idx == 9)
                {
                    flg = (RTFCheckEnum)(int)Math.Pow(2, idx + 2);
                }
                else if (idx == 10 || idx == 11)
                {
                    flg = (RTFCheckEnum)(int)Math.Pow(2, idx - 2);
                }
                // The dictionary lookup throws if the configured dictionary has no entry for a
                // computed flag.
                realtimeBox.Items.Add(dict[flg]);
                if (Std.RTChkList.Contains(flg))
                {
                    // SetItemChecked raises ItemCheck; settingUp stops that from writing RTChk
                    // while the list is rebuilt.
                    realtimeBox.SetItemChecked(idx, true);
                }
            }
        }

        /// <summary>
        /// The remembered index is reapplied after the rebuild, so switching system keeps the same
        /// position, for example inch at 0 becomes millimeter at 0.
        /// </summary>
        private void FillMeasUnits()
        {
            int selected = unitCmbo.SelectedIndex;
            unitCmbo.Items.Clear();
            if (Std.Metric == 0) // English Units
            {
                unitCmbo.Items.Add(StdStr.Inch);
                unitCmbo.Items.Add(StdStr.Fahrenheit);
                unitCmbo.Items.Add(StdStr.Pound);
                unitCmbo.Items.Add(StdStr.FluidOunce);
                unitCmbo.Items.Add(StdStr.PSI);
                unitCmbo.Items.Add(StdStr.InchPound);
                unitCmbo.Items.Add(StdStr.Ounce);
            }
            else // Metric Units
            {
                unitCmbo.Items.Add(StdStr.Millimeter);
                unitCmbo.Items.Add(StdStr.Celsius);
                unitCmbo.Items.Add(StdStr.Kilogram);
                unitCmbo.Items.Add(StdStr.Milliliter);
                unitCmbo.Items.Add(StdStr.Kilopascal);
                unitCmbo.Items.Add(StdStr.DeciNMeter);
                unitCmbo.Items.Add(StdStr.Gram);
            }
            // These units follow either system's list, so they keep the same positions after a
            // switch.
            unitCmbo.Items.Add(StdStr.Percent);
            unitCmbo.Items.Add(StdStr.ppm);
            unitCmbo.Items.Add(StdStr.ph);
            // Some user might prefer these units inst. of the default
            unitCmbo.Items.AddRange(Std.AdditionalMeasUnits());
            // -1 means no list item was selected, for example when the unit was typed, and nothing
            // is reselected.
            if (selected != -1)
            {
                unitCmbo.SelectedIndex = selected;
            }
        }

        private void descriptionBox_TextChanged(object sender, EventArgs e)
        {
            if (settingUp) return;
            // The description is stored trimmed, so surrounding spaces are not saved.
            Std.Description = descriptionBox.Text.Trim();
        }

        private void rangeCht_Changed(object sender, EventArgs e)
        {
            if (settingUp) return;
            // Checked changes on any of the three radios write the chart type; the last branch
            // covers Sigma.
            if (rangeChtRdo.Checked) Std.Rangechart = SPCStandard.RngeChtType.Range;
            else if (movingRngeChtRdo.Checked) Std.Rangechart = SPCStandard.RngeChtType.MovingRange;
            else Std.Rangechart = SPCStandard.RngeChtType.Sigma;
        }

        /// <summary>
        /// Wired to Click rather than CheckedChanged, so it runs on user clicks only. SRmethod is
        /// assigned before DisableMovRange is read.
        /// </summary>
        private void srRdo_Click(object sender, EventArgs e)
        {
            if (settingUp) return;

            if (targetSRRdo.Checked) Std.SRmethod = SPCStandard.CodeMType.Target;
            else if (rangeSRRdo.Checked) Std.SRmethod = SPCStandard.CodeMType.RangeShortRun;
            else if (standardSRRdo.Checked) Std.SRmethod = SPCStandard.CodeMType.Standardized;
            else Std.SRmethod = SPCStandard.CodeMType.Uncoded;

            // When moving range is selected but not allowed, the dialog switches to Range, which
            // raises rangeCht_Changed and stores Range. Moving range is then disabled and an
            // information icon explains why.
            if (movingRngeChtRdo.Checked && Std.DisableMovRange)
            {
                rangeChtRdo.Checked = true;
                movingRngeChtRdo.Enabled = false;
                moveRngSRIcon.Show(IconDisplay.SymbolType.Information, StdStr.MovingRangeSR);
            }
            else
            {
                movingRngeChtRdo.Enabled = true;
                moveRngSRIcon.Hide();
            }
        }

        /// <summary>
        /// Shared by all three numeric-display controls; each call rewrites UseExponent and
        /// NumDecimals. Exponent is written only while notation is on, so turning it off keeps the
        /// last exponent on Std.
        /// </summary>
        private void numericCntrls_Changed(object sender, EventArgs e)
        {
            if (settingUp) return;
            if (expNotationChk.Checked)
            {
                Std.UseExponent = 1;
                Std.Exponent = (int)exponentUpDwn.Value;
                exponentUpDwn.Enabled = true;
            } else
            {
                Std.UseExponent = 0;
                exponentUpDwn.Enabled = false;
            }
            Std.NumDecimals = (int)decimalBox.Value;
        }

        /// <summary>
        /// May run for both radios of one switch; it reads englishRdo.Checked rather than the
        /// sender, so every call stores the same result.
        /// </summary>
        private void measSystem_Changed(object sender, EventArgs e)
        {
            if (settingUp) return;
            if (englishRdo.Checked)
            {
                Std.Metric = 0;
                FillMeasUnits();
            }
            else
            {
                Std.Metric = 1;
                FillMeasUnits();
            }
        }

        /// <summary>
        /// Wired to both SelectedIndexChanged and TextUpdate, so both picking from the list and
        /// typing store the trimmed text.
        /// </summary>
        private void measUnit_Changed(object sender, EventArgs e)
        {
            if (settingUp) return;
            Std.MeasUnit = unitCmbo.Text.Trim();
        }

        /// <summary>
        /// Has no settingUp guard, so it writes SubGroupSize even during Setup. If the new size
        /// disables Range and Range is selected, it moves to Moving Range and shows an icon. Range
        /// stays disabled until a size allows it again.
        /// </summary>
        private void subsizeBox_ValueChanged(object sender, EventArgs e)
        {
            Std.SubGroupSize = (int)subsizeBox.Value;
            if (Std.DisableRange)
            {
                if (rangeChtRdo.Checked)
                {
                    movingRngeChtRdo.Checked = true;
                    rangeChtIcon.Show(IconDisplay.SymbolType.Information, StdStr.SubSizeRange);
                }
                rangeChtRdo.Enabled = false;
            }
            else
            {
                rangeChtIcon.Hide();
                rangeChtRdo.Enabled = true;
            }
        }

        /// <summary>
        /// Stores whether the lower control limit is kept from dropping below zero.
        /// </summary>
        private void lowLimZeroChk_CheckedChanged(object sender, EventArgs e)
        {
            if (settingUp) return;
            Std.CntrlLimCnntBLtZero = lowLimZeroChk.Checked;
        }

        /// <summary>
        /// Parses both reasonable limits into Std; each blank box stores the sentinel.
        /// </summary>
        private void reasLimChanged(object sender, EventArgs e)
        {
            if (settingUp) return;
            // Hidden first because SetNumericField is called without hideOnSuccess, so it only
            // shows errors; without this, an old error would stay after the text is corrected.
            reasIcon.Hide();
            Std.UpperReasLim = SetNumericField(upperReasBox.Text, reasIcon);
            Std.LowerReasLim = SetNumericField(lowerReasBox.Text, reasIcon);
            // The order check runs only when both limits are set; upper 5 with lower 8 shows the
            // error, while one blank side never does.
            if ((Std.UpperReasLim != HSIMath.Sentinel()) && (Std.LowerReasLim != HSIMath.Sentinel()) && (Std.UpperReasLim < Std.LowerReasLim))
            {
                reasIcon.Show(IconDisplay.SymbolType.Error, StdStr.UpperValMustBeGreater);
            }
        }

        private void dataentryBox_TextChanged(object sender, EventArgs e)
        {
            if (settingUp) return;
            // Numeric text is stored trimmed; blank or non-numeric text stores "" (non-numeric
            // also shows the error icon), so "12.5" is kept and "ABC" is not.
            double val = SetNumericField(dataentryBox.Text, deConstIcon, true);
            if (val == HSIMath.Sentinel()) Std.DEConstant = "";
            else Std.DEConstant = dataentryBox.Text.Trim();
        }

        /// <summary>
        /// The last branch covers All.
        /// </summary>
        private void monitor_Changed(object sender, EventArgs e)
        {
            if (settingUp) return;
            if (neverMonRdo.Checked) Std.MonitorSetting = SPCStandard.MonType.Never;
            else if (withoutfailMonRdo.Checked) Std.MonitorSetting = SPCStandard.MonType.WithoutFailures;
            else if (withfailuresMonRdo.Checked) Std.MonitorSetting = SPCStandard.MonType.WithFailures;
            else Std.MonitorSetting = SPCStandard.MonType.All;
        }

        /// <summary>
        /// ItemCheck fires before the state changes, so e.NewValue is the coming state. The index
        /// gets the same 8–11 swap as FillRealTime: checking item 9 sets bit 11, which is 2048.
        /// </summary>
        private void realtimeBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (settingUp) return;
            int idx = e.Index;
            if (idx == 8 || idx == 9)
            {
                idx = idx + 2;
            } else if (idx == 10 || idx == 11)
            {
                idx = idx - 2;
            }
            if (e.NewValue == CheckState.Checked) Std.RTChk |= (1 << idx);
            else Std.RTChk &= (~(1 << idx));
        }

        /// <summary>
        /// Each SetItemChecked raises ItemCheck, which sets the remapped bit, and the loop also
        /// sets bit i. The swap only permutes positions 8–11, so both give the same set: bits 0 to
        /// n−1 for n items.
        /// </summary>
        private void checkallBtn_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < realtimeBox.Items.Count; i++)
            {
                realtimeBox.SetItemChecked(i, true);
                Std.RTChk |= (1 << i);
            }
        }

        /// <summary>
        /// ItemCheck clears each item's bit; the final assignment also clears any bits beyond the
        /// list.
        /// </summary>
        private void clearallBtn_Click(object sender, EventArgs e)
        {
            for (int i = 0; i < realtimeBox.Items.Count; i++)
            {
                realtimeBox.SetItemChecked(i, false);
            }
            Std.RTChk = 0;
        }

        /// <summary>
        /// Only shows or hides the selector row; the selection reaches Std in PreSaveActions when
        /// OK is pressed.
        /// </summary>
        private void usePNProcDMS_CheckedChanged(object sender, EventArgs e)
        {
            if (usePNProcDMS.Checked)
            {
                dmsTable.RowStyles[1].Height = 100;
                dmsTable.RowStyles[2].Height = 0;
            }
            else
            {
                dmsTable.RowStyles[1].Height = 0;
                dmsTable.RowStyles[2].Height = 100;
            }
        }

        /// <summary>
        /// Shared by all ten limit boxes; every keystroke reparses all of them into Std. Each
        /// target uses its own icon with hideOnSuccess. Each upper/lower pair shares one icon that
        /// is hidden first, so a valid box cannot clear its partner's format error.
        /// </summary>
        private void limitChanged(object sender, EventArgs e)
        {
            if (settingUp) return;
            Std.TargetX = SetNumericField(targetXBox.Text, targetXIcon, true);
            specIcon.Hide();
            Std.UpperSpec = SetNumericField(upperSpecBox.Text, specIcon);
            Std.LowerSpec = SetNumericField(lowerSpecBox.Text, specIcon);
            // Upper below lower is flagged only when both are set, for example spec upper 4 with
            // lower 6.
            if ((Std.UpperSpec != HSIMath.Sentinel()) && (Std.LowerSpec != HSIMath.Sentinel()) && (Std.UpperSpec < Std.LowerSpec))
            {
                specIcon.Show(IconDisplay.SymbolType.Error, StdStr.UpperValMustBeGreater);
            }
            indLimIcon.Hide();
            Std.UpperIndLim = SetNumericField(upperIndLimBox.Text, indLimIcon);
            Std.LowerIndLim = SetNumericField(lowerIndLimBox.Text, indLimIcon);
            if ((Std.UpperIndLim != HSIMath.Sentinel()) && (Std.LowerIndLim != HSIMath.Sentinel()) && (Std.UpperIndLim < Std.LowerIndLim))
            {
                indLimIcon.Show(IconDisplay.SymbolType.Error, StdStr.UpperValMustBeGreater);
            }
            gateIcon.Hide();
            Std.UpperGate = SetNumericField(upperGateBox.Text, gateIcon);
            Std.LowerGate = SetNumericField(lowerGateBox.Text, gateIcon);
            if ((Std.UpperGate != HSIMath.Sentinel()) && (Std.LowerGate != HSIMath.Sentinel()) && (Std.UpperGate < Std.LowerGate))
            {
                gateIcon.Show(IconDisplay.SymbolType.Error, StdStr.UpperValMustBeGreater);
            }
            Std.TargetR = SetNumericField(targetRBox.Text, targetRIcon, true);
            rangeGateIcon.Hide();
            Std.UpperRangeGate = SetNumericField(upperRangeGateBox.Text, rangeGateIcon);
            Std.LowerRangeGate = SetNumericField(lowerRangeGateBox.Text, rangeGateIcon);
            if ((Std.UpperRangeGate != HSIMath.Sentinel()) && (Std.LowerRangeGate != HSIMath.Sentinel()) && (Std.UpperRangeGate < Std.LowerRangeGate))
            {
                rangeGateIcon.Show(IconDisplay.SymbolType.Error, StdStr.UpperValMustBeGreater);
            }
        }

        /// <summary>
        /// Parses the scale values; the X-bar pair must be both set or both blank.
        /// </summary>
        private void scalingChanged(object sender, EventArgs e)
        {
            if (settingUp) return;
            xScaleIcon.Hide();
            Std.ScaleHigh = SetNumericField(xScaleHighBox.Text, xScaleIcon);
            Std.ScaleLow = SetNumericField(xScaleLowBox.Text, xScaleIcon);
            // Exactly one value set is an error, for example high 10 with low blank. When both are
            // blank they are equal sentinels, so the order check below stays quiet.
            if ((Std.ScaleHigh != HSIMath.Sentinel()) && (Std.ScaleLow == HSIMath.Sentinel()) ||
                    (Std.ScaleHigh == HSIMath.Sentinel()) && (Std.ScaleLow != HSIMath.Sentinel()))
            {
                xScaleIcon.Show(IconDisplay.SymbolType.Error, StdStr.ScaleLownHigh);
            }
            else if (Std.ScaleHigh < Std.ScaleLow)
            {
                xScaleIcon.Show(IconDisplay.SymbolType.Error, StdStr.UpperValMustBeGreater);
            }
            // The range scale has its own icon and hides it on success, since it has no partner
            // field.
            Std.ScaleRange = SetNumericField(rScaleHigh.Text, rScaleIcon, true);
        }

        /// <summary>
        /// settingUp is raised around the writes, so TextChanged does not parse the rounded display
        /// text back over the values SetInterval just computed.
        /// </summary>
        private void setIntervalBtn_Click(object sender, EventArgs e)
        {
            settingUp = true;
            Std.SetInterval();
            xScaleHighBox.Text = NumDispStr(Std.ScaleHigh);
            xScaleLowBox.Text = NumDispStr(Std.ScaleLow);
            settingUp = false;
        }

        /// <summary>
        /// Any change rewrites all four variables, each trimmed.
        /// </summary>
        private void varChanged(object sender, EventArgs e)
        {
            if (settingUp) return;
            Std.StdVar1 = var1Box.Text.Trim();
            Std.StdVar2 = var2Box.Text.Trim();
            Std.StdVar3 = var3Box.Text.Trim();
            Std.StdVar4 = var4Box.Text.Trim();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// PreSaveActions runs first so the DMS pair is on Std before validation; the dialog closes
        /// only when TrySave succeeds.
        /// </summary>
        private void okBtn_Click(object sender, EventArgs e)
        {
            PreSaveActions();
            if (TrySave(false))
            { 
                DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// Copies the first selected DMS pair into Std when the option is ticked and something is
        /// selected; otherwise it clears both fields.
        /// </summary>
        private void PreSaveActions()
        {
            if (usePNProcDMS.Checked && dmsStdSelector.GetSelection().Count > 0)
            {
                List<Tuple<String, String>> selectionList = dmsStdSelector.GetSelection();
                Std.DMSPart = selectionList[0].Item1;
                Std.DMSProc = selectionList[0].Item2;
            } else
            {
                Std.DMSPart = "";
                Std.DMSProc = "";
            }
        }

        /// <summary>
        /// Passed to StoreStandard as the audit callback; it records the user, configuration ID and
        /// standard table with each key and change text.
        /// </summary>
        private void DoAudit(String key, String data)
        {
            Main.Audit().WriteChange(AuditType.SPCStandard, username, this.cfg.ID.ToString(), cfg.GetTable(TableName.Standard), key, data);
        }

        /// <summary>
        /// Validates Std and stores it. Each warning that may be overridden and is accepted with
        /// Yes joins ignoreList, and validation runs again. Warnings A and B would take three
        /// rounds: show A, show B, then store. Returns false after switching to the tab of the
        /// first remaining warning.
        /// </summary>
        private bool TrySave(bool auditDone, List<VStdItem> ignoreList = null) 
        {
            if (ignoreList == null) ignoreList = new List<VStdItem>();

            List<Tuple<VStdItem, String, bool>> warnings;                       
            bool isValid = Std.Validate(false, false, out warnings);
            if (!isValid)
            {
                // Warnings already accepted are filtered out; if none remain, the standard is
                // stored even though Validate returned false.
                warnings = warnings.Where(x => !ignoreList.Contains(x.Item1)).ToList();
                
                if (warnings.Count > 0)
                {
                    VStdItem item = warnings[0].Item1;
                    // Item3 marks a warning the user may override with Yes/No; other warnings are
                    // only shown and block the save.
                    if (warnings[0].Item3)
                    {
                        DialogResult ans = HSIMsg.Show(warnings[0].Item2 + " " + StdStr.Continue, MessageBoxButtons.YesNo);
                        if (ans == DialogResult.Yes)
                        {
                            ignoreList.Add(item);
                            return TrySave(true, ignoreList);
                        }
                    }
                    else
                    {
                        HSIMsg.Show(warnings[0].Item2);
                    }
                    FindErrorTab(item);
                    return false;
                }
            }

            Std.StoreStandard(true, DoAudit);

            // The trace entry is added only for short-run standards with the checkbox ticked. The
            // box is hidden when the part is already listed.
            if (ShortRun && addTraceChk.Checked)
            {
                HSITrace trace = new HSITrace(ado, cfg);
                trace.InsertTraceValue(Int32.Parse(Std.IndexUDL), Std.PartNo);
            }

            return true;
        }

        /// <summary>
        /// Tab indices follow the designer order General, Data Entry, DMS, Limits, Scaling,
        /// Variables. The audit tab is last, so removing it does not shift these. Items not listed
        /// leave the selected tab unchanged.
        /// </summary>
        private void FindErrorTab(VStdItem stdItem)
        {
            switch (stdItem)
            {
                case VStdItem.CntrlLimCnntBLtZero:
                case VStdItem.METRIC:
                case VStdItem.MEASUNIT:
                case VStdItem.NUMDEC:
                case VStdItem.USEEXP:
                case VStdItem.DisableMovRange:
                case VStdItem.RCHART:
                case VStdItem.SUBSIZE:
                case VStdItem.CODEM:
                    tabControl1.SelectedIndex = 0;
                    break;
                case VStdItem.REASHI:
                case VStdItem.REASLO:
                case VStdItem.DECONST:
                case VStdItem.MonitorSetting:
                case VStdItem.RTCHK:
                    tabControl1.SelectedIndex = 1;
                    break;
                case VStdItem.DMSPN:
                case VStdItem.DMSPROC:
                    tabControl1.SelectedIndex = 2;
                    break;
                case VStdItem.INDLG:
                case VStdItem.SUBLG:
                case VStdItem.INDUG:
                case VStdItem.SUBUG:
                case VStdItem.INDLS:
                case VStdItem.INDUS:
                case VStdItem.TARGETX:
                case VStdItem.TARGETR:
                case VStdItem.RNGLG:
                case VStdItem.RNGUG:
                    tabControl1.SelectedIndex = 3;
                    break;
                case VStdItem.SCALELO:
                case VStdItem.SCALEHI:
                case VStdItem.SCALER:
                    tabControl1.SelectedIndex = 4;
                    break;
                case VStdItem.STDVAR1:
                case VStdItem.STDVAR2:
                case VStdItem.STDVAR3:
                case VStdItem.STDVAR4:
                    tabControl1.SelectedIndex = 5;
                    break;
            }
        }

        /// <summary>
        /// Replaces the clipboard contents with the text report from ToString and then confirms
        /// with a message.
        /// </summary>
        private void printBtn_Click(object sender, EventArgs e)
        {
            Clipboard.Clear();
            Clipboard.SetText(this.ToString());
            HSIMsg.Show(StdStr.PrintMsg);
        }

        /// <summary>
        /// Builds a tab-separated plain-text report of Std. Captions come from the controls, so it
        /// reflects the label replacements made in Setup.
        /// </summary>
        public override String ToString()
        {
            const String NEWLINE = "\r\n";
            String retVal = "";
            // Short-run standards label the part number with the trace label for their IndexUDL
            // instead of the part-number label.
            retVal = (ShortRun ? cfg.TraceLabel(Int32.Parse(Std.IndexUDL)) : cfg.GetStr(CfgStr.StandardPartNumberLbl)) + "=\t" + Std.PartNo;
            retVal += NEWLINE + descriptLbl.Text + " =\t" + Std.Description;
            retVal += NEWLINE + HSIStrings.GetResourceString(JalleRio.Properties.Resources.PrintedOn, DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString());
            retVal += NEWLINE;
            if (ShortRun)
            {
                retVal += NEWLINE + shortrunGrp.Text + " =\t";
                switch (Std.SRmethod)
                {
                    case SPCStandard.CodeMType.Target:
                        retVal += targetSRRdo.Text;
                        break;
                    case SPCStandard.CodeMType.RangeShortRun:
                        retVal += rangeSRRdo.Text;
                        break;
                    case SPCStandard.CodeMType.Standardized:
                        retVal += standardSRRdo.Text;
                        break;
                    case SPCStandard.CodeMType.Uncoded:
                        retVal += uncodedSRRdo.Text;
                        break;
                }
            }
            else
            {
                retVal += NEWLINE + subgroupLbl.Text + " =\t" + Std.SubGroupSize;
                retVal += NEWLINE + lowLimZeroChk.Text + " =\t" + Std.CntrlLimCnntBLtZero.ToString();
            }
            retVal += NEWLINE + rangeGrp.Text + " =\t";
            switch (Std.Rangechart)
            {
                case SPCStandard.RngeChtType.Range:
                    retVal += rangeChtRdo.Text;
                    break;
                case SPCStandard.RngeChtType.MovingRange:
                    retVal += movingRngeChtRdo.Text;
                    break;
                case SPCStandard.RngeChtType.Sigma:
                    retVal += sigmaChtRdo.Text;
                    break;
            }
            retVal += NEWLINE + decimalLbl.Text + " =\t" + Std.NumDecimals;
            // With exponential notation the exponent is printed; otherwise the checkbox caption is
            // printed with the value 0.
            if (Std.UseExponent == 1)
            {
                retVal += NEWLINE + StdStr.Exponent + " =\t" + Std.Exponent;
            }
            else retVal += NEWLINE + expNotationChk.Text + " =\t" + Std.UseExponent;
            retVal += NEWLINE + systemLbl.Text + " =\t" + (Std.Metric == 0 ? englishRdo.Text : metricRdo.Text);
            retVal += NEWLINE + unitLbl.Text + " =\t" + Std.MeasUnit;
            retVal += NEWLINE + NEWLINE + StdStr.DataEntryHeader;
            retVal += NEWLINE + dataentryLbl.Text + " =\t" + Std.DEConstant;
            retVal += NEWLINE + monitorGrp.Text + " =\t";
            switch (Std.MonitorSetting)
            {
                case SPCStandard.MonType.Never:
                    retVal += neverMonRdo.Text;
                    break;
                case SPCStandard.MonType.WithoutFailures:
                    retVal += withoutfailMonRdo.Text;
                    break;
                case SPCStandard.MonType.WithFailures:
                    retVal += withfailuresMonRdo.Text;
                    break;
                case SPCStandard.MonType.All:
                    retVal += alldataMonRdo.Text;
                    break;
            }
            retVal += NEWLINE + StdStr.Upper + " " + reasGrp.Text + " =\t" + NumDispStr(Std.UpperReasLim);
            retVal += NEWLINE + StdStr.Lower + " " + reasGrp.Text + " =\t" + NumDispStr(Std.LowerReasLim);
            retVal += NEWLINE + NEWLINE + StdStr.dmsdataentrystandard + " =\t" + Std.DMSPart + "\t" + Std.DMSProc;
            retVal += NEWLINE + realtimeGrp.Text + ": ";
            // Real-time checks are decoded by raw bit position: bit i prints list[i] from the
            // configured pipe-separated list. RTChk 5 prints list[0] and list[2].
            int val = Std.RTChk;
            if (val == 0)
            {
                retVal += NEWLINE + "\t" + JalleRio.Properties.Resources.None;
            }
            else
            {
                String[] list = HSIStrings.SplitPipes(CfgStr.rtchkitemsP4, cfg.GetStr(CfgStr.XBarLabel), cfg.GetStr(CfgStr.GateLbl), cfg.GetStr(CfgStr.SpecLbl), cfg.GetStr(CfgStr.IndLimLbl));
                for (int i = 0; i < list.Length; i++)
                {
                    int idx = Convert.ToInt32(Math.Pow(2, i));
                    if ((val & idx) == idx)
                    {
                        retVal += NEWLINE + "\t" + list[i];
                    }
                }
            }
            retVal += NEWLINE + NEWLINE + StdStr.Limits;
            // Short-run captions read as center lines, so the group name is prefixed to tell X
            // from R.
            if (ShortRun)
            {
                retVal += NEWLINE + limitXGrp.Text + " " + targetXLbl.Text + " =\t" + NumDispStr(Std.TargetX);
                retVal += NEWLINE + limitRGrp.Text + " " + targetRLbl.Text + " =\t" + NumDispStr(Std.TargetR);
            }
            else
            {
                retVal += NEWLINE + targetXLbl.Text + " =\t" + NumDispStr(Std.TargetX);
                retVal += NEWLINE + targetRLbl.Text + " =\t" + NumDispStr(Std.TargetR);
            }
            retVal += NEWLINE + NEWLINE + "\t" + StdStr.Upper + "\t" + StdStr.Lower;
            retVal += NEWLINE + specLbl.Text + " =\t" + NumDispStr(Std.UpperSpec) + "\t" + NumDispStr(Std.LowerSpec);
            retVal += NEWLINE + indLimLbl.Text + " =\t" + NumDispStr(Std.UpperIndLim) + "\t" + NumDispStr(Std.LowerIndLim);
            retVal += NEWLINE + gateLbl.Text + " =\t" + NumDispStr(Std.UpperGate) + "\t" + NumDispStr(Std.LowerGate);
            retVal += NEWLINE + rangeGateLbl.Text + " =\t" + NumDispStr(Std.UpperRangeGate) + "\t" + NumDispStr(Std.LowerRangeGate);
            retVal += NEWLINE + NEWLINE + StdStr.Scaling;
            retVal += NEWLINE + StdStr.Upper + " " + xbarScaleGrp.Text + " =\t" + NumDispStr(Std.ScaleHigh);
            retVal += NEWLINE + StdStr.Lower + " " + xbarScaleGrp.Text + " =\t" + NumDispStr(Std.ScaleLow);
            retVal += NEWLINE + rangeScaleGrp.Text + " =\t" + NumDispStr(Std.ScaleRange);
            retVal += NEWLINE;
            retVal += NEWLINE + StdStr.StdVar + " 1 =\t" + Std.StdVar1;
            retVal += NEWLINE + StdStr.StdVar + " 2 =\t" + Std.StdVar2;
            retVal += NEWLINE + StdStr.StdVar + " 3 =\t" + Std.StdVar3;
            retVal += NEWLINE + StdStr.StdVar + " 4 =\t" + Std.StdVar4;
            return retVal;
        }

        /// <summary>
        /// Read through Std each time, so it follows the standard's current setting.
        /// </summary>
        private Boolean ShortRun { get { return Std.ShortRun; } }

        /// <summary>
        /// Formats with one more decimal than NumDecimals: 2 decimals gives "0.000", so 12.3456
        /// shows as "12.346". With exponent 3 and 1 decimal, 1234.5 becomes 1.2345 and shows as
        /// "1.23E3". A sentinel shows as blank.
        /// </summary>
        private String NumDispStr(double val)
        {
            if (HSIMath.IsSentinel(val)) return "";
            int places = Std.NumDecimals + 1;
            String typ = "0." + new String('0', places);
            // An exponent of 0 falls through to plain formatting even when exponential notation is
            // on.
            if (Std.UseExponent == 1 && Std.Exponent != 0)
            {
                return (val * Math.Pow(10, -Convert.ToDouble(Std.Exponent))).ToString(typ) + "E" + Std.Exponent;
            }
            else return val.ToString(typ);
        }

        /// <summary>
        /// Returns the parsed number, or the sentinel for blank or non-numeric text; only
        /// non-numeric text shows the format error. With hideOnSuccess false the icon can only be
        /// shown, so callers that share an icon hide it first.
        /// </summary>
        private double SetNumericField(String text, IconDisplay icon = null, Boolean hideOnSuccess = false)
        {
            Boolean showError = false;
            text = text.Trim();
            double retVal;
            // double.TryParse uses the current culture, so the decimal separator follows the
            // user's locale.
            if (double.TryParse(text, out retVal))
            {
                if (hideOnSuccess && icon != null) icon.Hide();
                return retVal;
            }

            if (String.IsNullOrEmpty(text))
            {
                if (hideOnSuccess && icon != null) icon.Hide();
            }
            else
            {
                showError = true;
            }

            if (icon != null)
            {
                if (showError)
                {
                    icon.Show(IconDisplay.SymbolType.Error, StdStr.NumericFormat);
                } else if (hideOnSuccess)
                {
                    icon.Hide();
                }
            }
            return HSIMath.Sentinel();
        }

        /// <summary>
        /// When the user empties the edit text, the last Value is written back so the box doesn't
        /// stay blank.
        /// </summary>
        private void numericBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (sender is NumericUpDown)
            {
                if (((NumericUpDown)sender).Text == "")
                {
                    ((NumericUpDown)sender).Text = ((NumericUpDown)sender).Value.ToString();
                }
            }

        }

        /// <summary>
        /// Opens a text view for each selected row. Cells are found by the localized column names
        /// set in fillAuditTrail, and rows with a null first cell are skipped.
        /// </summary>
        private void dbgView_CellMouseDoubleClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            DataGridViewSelectedRowCollection rows = ((DataGridView)sender).SelectedRows;
            foreach (DataGridViewRow row in rows)
            {
                DataGridViewCellCollection cells = row.Cells;
                if (cells[0].Value == null) continue;
                String msg = Properties.Resources.AUDIT_IDX + "\t\t" + cells[Properties.Resources.AUDIT_IDX].Value + "\r\n";
                msg += Properties.Resources.AUDIT_USER_NAME + "\t" + cells[Properties.Resources.AUDIT_USER_NAME].Value + "\r\n";
                msg += Properties.Resources.AUDIT_DATE_TIME + "\t" + cells[Properties.Resources.AUDIT_DATE_TIME].Value + "\r\n";
                msg += Properties.Resources.AUDIT_AUDIT_TYPE + "\t" + cells[Properties.Resources.AUDIT_AUDIT_TYPE].Value + "\r\n";
                msg += Properties.Resources.AUDIT_CONFIG_NO + "\t\t" + cells[Properties.Resources.AUDIT_CONFIG_NO].Value + "\r\n";
                msg += Properties.Resources.AUDIT_TABLE_NAME + "\t\t" + cells[Properties.Resources.AUDIT_TABLE_NAME].Value + "\r\n";
                msg += Properties.Resources.AUDIT_AUDIT_KEY + "\t\t" + cells[Properties.Resources.AUDIT_AUDIT_KEY].Value + "\r\n";
                msg += Properties.Resources.AUDIT_EVENT + "\t\t" + cells[Properties.Resources.AUDIT_EVENT].Value + "\r\n\r\n";
                String changeStr = cells[Properties.Resources.AUDIT_CHANGES].Value.ToString();
                String reasonStr = String.Empty;
                // A "Reason: " part is split from the change text and shown under its own heading.
                // "Set X=1 Reason: typo" gives change "Set X=1" and reason "Reason" then "typo" on
                // the next line; a reason at the very start leaves the change empty.
                if (changeStr.Contains("Reason: "))
                {
                    int idx = changeStr.IndexOf("Reason: ");
                    reasonStr = changeStr.Substring(idx);
                    if (idx > 0) changeStr = changeStr.Substring(0, idx - 1).Trim();
                    else changeStr = String.Empty;
                    idx = reasonStr.IndexOf(": ");
                    reasonStr = reasonStr.Substring(0, idx) + "\r\n" + reasonStr.Substring(idx + 2);
                }
                msg += Properties.Resources.AUDIT_CHANGES + "\r\n" + changeStr;
                if (reasonStr.Length > 0) msg += "\r\n\r\n"+ reasonStr;
                
                ViewTextDlg dlg = new ViewTextDlg(msg, "Audit Trail Record", true);
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Draws the X limits diagram: every marker is hidden, the seven boxes are reparsed
        /// (unparseable text counts as the sentinel), and each present limit gets a line and label
        /// scaled inside picXLines. Runs on Leave of each X box and from Setup and DoMath.
        /// </summary>
        private void lsubDoX(object sender, EventArgs e)
        {
            Label lblMax = lblUG;
            Label lblMin = lblLG;
            Label lblB = lblUS;
            Label lblA = lblLS;
            Label lblC = lblUI;
            Label lblD = lblLI;
            Label lblT = this.lblT;
            Label lblLimMax = lineUG;
            Label lblLimMin = lineLG;
            Label lblLimB = lineUS;
            Label lblLimA = lineLS;
            Label lblLimC = lineUI;
            Label lblLimD = lineLI;

            lblA.Visible = lblB.Visible = lblC.Visible = lblD.Visible = lblT.Visible = lblMin.Visible = lblMax.Visible = false;
            lblLimA.Visible = lblLimB.Visible = lblLimC.Visible = lblLimD.Visible = lblLimMin.Visible = lblLimMax.Visible = false;
            double i, gu, gl, su, sl, ii, il;
            if (!double.TryParse(upperGateBox.Text, out gu))
            {
                gu = HSIMath.Sentinel();
            }
            if (!double.TryParse(lowerGateBox.Text, out gl))
            {
                gl = HSIMath.Sentinel();
            }
            if (!double.TryParse(upperSpecBox.Text, out su))
            {
                su = HSIMath.Sentinel();
            }
            if (!double.TryParse(lowerSpecBox.Text, out sl))
            {
                sl = HSIMath.Sentinel();
            }
            if (!double.TryParse(upperIndLimBox.Text, out ii))
            {
                ii = HSIMath.Sentinel();
            }
            if (!double.TryParse(lowerIndLimBox.Text, out il))
            {
                il = HSIMath.Sentinel();
            }
            if (!double.TryParse(targetXBox.Text, out i))
            {
                i = HSIMath.Sentinel();
            }
            // Without a typed target, the center is the midpoint of the first complete pair among
            // spec, gate and individual limit. The "T" label shows only for a typed target.
            if (i == HSIMath.Sentinel())
            {
                if (!HSIMath.IsSentinel(sl) && !HSIMath.IsSentinel(su))
                {
                    i = (sl + su) / 2;
                }
                else if (!HSIMath.IsSentinel(gl) && !HSIMath.IsSentinel(gu))
                {
                    i = (gl + gu) / 2;
                }
                else if (!HSIMath.IsSentinel(il) && !HSIMath.IsSentinel(ii))
                {
                    i = (il + ii) / 2;
                }
            }
            else
            {
                lblT.Visible = true;
            }

            // With no center there is nothing to scale around, so every marker stays hidden.
            if (HSIMath.IsSentinel(i))
                return;

            double imax = Math.Max(gl, gu);
            imax = Math.Max(imax, su);
            imax = Math.Max(imax, sl);
            imax = Math.Max(imax, ii);
            imax = Math.Max(imax, il);
            imax = Math.Max(imax, i);

            // The minimum skips blank values one by one, while the maximum above folds in all
            // seven with Math.Max.
            double imin = double.MaxValue;
            if (!HSIMath.IsSentinel(gu))
            {
                imin = Math.Min(imin, gu);
            }
            if (!HSIMath.IsSentinel(gl))
            {
                imin = Math.Min(imin, gl);
            }
            if (!HSIMath.IsSentinel(su))
            {
                imin = Math.Min(imin, su);
            }
            if (!HSIMath.IsSentinel(sl))
            {
                imin = Math.Min(imin, sl);
            }
            if (!HSIMath.IsSentinel(ii))
            {
                imin = Math.Min(imin, ii);
            }
            if (!HSIMath.IsSentinel(il))
            {
                imin = Math.Min(imin, il);
            }
            if (!HSIMath.IsSentinel(i))
            {
                imin = Math.Min(imin, i);
            }

            // balance the ends
            if ((imax - i) < (i - imin))
            {
                imax = i + (i - imin);
            }
            if ((imin - i) < (imax - i))
            {
                imin = i - (imax - i);
            }
            double s = (imax - imin) / 8;
            imax = imax + s;
            imin = imin - s;

            double m;
            // Zero scale happens only when every value equals the center; all lines then sit at
            // the picture top.
            if (imax == imin)
            {
                m = 0;
            }
            else
            {
                // Pixels per unit: with picture height 195 and span 5, m=39, so a gate at 11 lands
                // at (12.5−11)×39+22=80.5, which Convert.ToInt32 rounds to the even 80.
                m = picXLines.Height / (imax - imin);
            }
            int a = 0, b = 0;
            if (!HSIMath.IsSentinel(gu))
            {
                lblMax.Visible = lblLimMax.Visible = true;
                lblLimMax.Top = Convert.ToInt32(((imax - gu) * m) + picXLines.Top);
                lblMax.Top = lblLimMax.Top - lblMax.Height / 2;
                // Gate labels form the first column beside the picture; a holds the widest gate
                // label so spec labels start after it.
                lblMax.Left = picXLines.Left + picXLines.Width + 1;
                a = lblMax.Width;
            }
            if (!HSIMath.IsSentinel(gl))
            {
                lblMin.Visible = lblLimMin.Visible = true;
                lblLimMin.Top = Convert.ToInt32(((imax - gl) * m) + picXLines.Top);
                lblMin.Top = lblLimMin.Top - lblMin.Height / 2;
                lblMin.Left = picXLines.Left + picXLines.Width + 1;
                a = Math.Max(a, lblMin.Width);
            }
            if (!HSIMath.IsSentinel(su))
            {
                lblB.Visible = lblLimB.Visible = true;
                lblLimB.Top = Convert.ToInt32(((imax - su) * m) + picXLines.Top);
                lblB.Top = lblLimB.Top - lblB.Height / 2;
                // Spec labels sit right of the gate column; b holds the widest spec label, and
                // individual-limit labels start after a+b.
                lblB.Left = picXLines.Left + picXLines.Width + 1 + a;
                b = lblB.Width;
            }
            if (!HSIMath.IsSentinel(sl))
            {
                lblA.Visible = lblLimA.Visible = true;
                lblLimA.Top = Convert.ToInt32(((imax - sl) * m) + picXLines.Top);
                lblA.Top = lblLimA.Top - lblA.Height / 2;
                lblA.Left = picXLines.Left + picXLines.Width + 1 + a;
                b = Math.Max(b, lblA.Width);
            }
            if (!HSIMath.IsSentinel(ii))
            {
                lblC.Visible = lblLimC.Visible = true;
                lblLimC.Top = Convert.ToInt32(((imax - ii) * m) + picXLines.Top);
                lblC.Top = lblLimC.Top - lblC.Height / 2;
                lblC.Left = picXLines.Left + picXLines.Width + 1 + a + b;
            }
            if (!HSIMath.IsSentinel(il))
            {
                lblD.Visible = lblLimD.Visible = true;
                lblLimD.Top = Convert.ToInt32(((imax - il) * m) + picXLines.Top);
                lblD.Top = lblLimD.Top - lblD.Height / 2;
                lblD.Left = picXLines.Left + picXLines.Width + 1 + a + b;
            }
        }

        /// <summary>
        /// Draws the range limits diagram from the range gate pair and target in picRLines, using
        /// the same centering, balancing and padding as lsubDoX.
        /// </summary>
        private void lsubDoR(object sender, EventArgs e)
        {
            Label lblMax = lblRUG;
            Label lblMin = lblRLG;
            Label lblT = this.lblRT;

            Label lblRefN = lineRN;

            Label lblLimMax = lineRUG;
            Label lblLimMin = lineRLG;

            lblMax.Visible = lblMin.Visible = lblT.Visible = false;
            lblLimMax.Visible = lblLimMin.Visible = false;

            double ri, rgu, rgl;
            if (!double.TryParse(upperRangeGateBox.Text, out rgu))
            {
                rgu = HSIMath.Sentinel();
            }
            if (!double.TryParse(lowerRangeGateBox.Text, out rgl))
            {
                rgl = HSIMath.Sentinel();
            }
            if (!double.TryParse(targetRBox.Text, out ri))
            {
                ri = HSIMath.Sentinel();
            }

            // Without a typed target, the center is the midpoint of the two range gates when both
            // are set.
            if (ri == HSIMath.Sentinel())
            {
                if (!HSIMath.IsSentinel(rgl) && !HSIMath.IsSentinel(rgu))
                {
                    ri = (rgl + rgu) / 2;
                }
            }
            else
            {
                lblT.Visible = true;
            }

            // With no range gate at all nothing is drawn; a typed target alone only shows its "T"
            // label.
            if (HSIMath.IsSentinel(rgl) && HSIMath.IsSentinel(rgu))
                return;

            double rmax = Math.Max(rgl, rgu);
            rmax = Math.Max(rmax, ri);

            double rmin = double.MaxValue;
            if (!HSIMath.IsSentinel(rgu))
            {
                rmin = Math.Min(rmin, rgu);
            }
            if (!HSIMath.IsSentinel(rgl))
            {
                rmin = Math.Min(rmin, rgl);
            }
            if (!HSIMath.IsSentinel(ri))
            {
                rmin = Math.Min(rmin, ri);
            }

            if ((rmax - ri) < (ri - rmin))
            {
                rmax = ri + (ri - rmin);
            }
            if ((rmin - ri) < (rmax - ri))
            {
                rmin = ri - (rmax - ri);
            }
            double s = (rmax - rmin) / 8;
            rmax = rmax + s;
            rmin = rmin - s;

            double m;
            if (rmax == rmin)
            {
                m = 0;
            }
            else
            {
                m = picRLines.Height / (rmax - rmin);
            }

            if (!HSIMath.IsSentinel(rgu))
            {
                lblMax.Visible = lblLimMax.Visible = true;
                // With both gates present the line is scaled; a single gate goes to a fixed band
                // instead.
                if (!HSIMath.IsSentinel(rgl))
                {
                    lblLimMax.Top = Convert.ToInt32(((rmax - rgu) * m) + picRLines.Top);
                }
                else
                {
                    // Outside
                    if (HSIMath.IsSentinel(ri) || (rgu > ri))
                    {
                        // Using integer division, height 131 gives 131/6=21, so a lone upper gate
                        // above the target sits 21 pixels below the picture top, and one below it
                        // sits 5×21=105 pixels down.
                        lblLimMax.Top = picRLines.Top + picRLines.Height / 6;
                    }
                    else if (rgu < ri)
                    {
                        lblLimMax.Top = picRLines.Top + ((6 - 1) * (picRLines.Height / 6));
                    }
                    else
                    {
                        // A lone gate equal to the target sits on the nominal line.
                        lblLimMax.Top = lblRefN.Top;
                    }
                }
                lblMax.Top = lblLimMax.Top - (lblMax.Height / 2);
                lblMax.Left = picRLines.Left + picRLines.Width + 1;
            }
            if (!HSIMath.IsSentinel(rgl))
            {
                lblMin.Visible = lblLimMin.Visible = true;
                if (!HSIMath.IsSentinel(rgu))
                {
                    lblLimMin.Top = Convert.ToInt32(((rmax - rgl) * m) + picRLines.Top);
                }
                else
                {
                    // Outside
                    if (HSIMath.IsSentinel(ri) || (rgl < ri))
                    {
                        lblLimMin.Top = picRLines.Top + ((6 - 1) * (picRLines.Height / 6));
                    }
                    else if (rgl > ri)
                    {
                        lblLimMin.Top = picRLines.Top + picRLines.Height / 6;
                    }
                    else
                    {
                        lblLimMin.Top = lblRefN.Top;
                    }
                }
                lblMin.Top = lblLimMin.Top - (lblMin.Height / 2);
                lblMin.Left = picRLines.Left + picRLines.Width + 1;
            }
        }

        /// <summary>
        /// The worker is not stopped; only its completion handling is switched off.
        /// </summary>
        private void VStdDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            workerCancelled = true;
        }
    }
}

/*
 * Edits a chart title in which statistic tokens, written as [label] for label and value or {label}
 * for value only, sit among plain text. The box shows the text produced by ChartTitles.RTFDisplay,
 * with token ranges painted StatColor, while the title field keeps the encoded form returned by
 * decodeTitle. Each user edit decodes the box text back into title and refreshes the label preview
 * through ChartTitles.Display. Key, mouse and menu handlers insert, delete, reformat or swap whole
 * tokens. While code rewrites the box, the skip flag stops the box's own TextChanged and
 * SelectionChanged events from re-running that cycle. After the dialog closes, callers read Title,
 * Fnt and Clr.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;

namespace JalleRio {
public class ChartTitleDlg: Form {
#region "Private and internal declarations"
    /// <summary>
    /// True routes every stat lookup, decode and render through dStat and the DStats overloads;
    /// false uses vStat.
    /// </summary>
    bool dms;
    /// <summary>
    /// Set by txtTitle_KeyPress when a printable character is typed; the next user TextChanged then
    /// repaints that character in TextColor through setToBlack, which clears the flag.
    /// </summary>
    bool setBlack;
    /// <summary>
    /// Reflects whether Ctrl was held at the form's last key down; btnStat_Click reads it to wrap
    /// new tokens in braces instead of square brackets and clears it after each insertion.
    /// </summary>
    bool ctrl;
    /// <summary>
    /// Snapshot of one box character filled by selectChar: its color, and whether it is an opening
    /// or closing bracket painted StatColor, i.e. a token boundary.
    /// </summary>
    struct RTFChar {
        internal Color CharColor;
        internal bool StatBegin;
        internal bool StatEnd;
    }
    /// <summary>
    /// Encoded title as returned by decodeTitle; it differs from the text in txtTitle, which is its
    /// rendered form.
    /// </summary>
    string title;
    string defaultTitle;
    string defaultChtTitle;
    bool doingTitle1;
    Font fnt;
    Color clr;
    Color StatColor = Color.Blue;
    Color TextColor = Color.Black;
    DRANERELCfg cfg;
    /// <summary>
    /// Re-entrancy guard: while it is true, TextChanged and SelectionChanged ignore the events
    /// raised by code-driven text and selection changes.
    /// </summary>
    bool skip = false;
    VStats vStat = null;
    DStats dStat = null;
#endregion
#region "Private Windows-Generated Code"
    private System.ComponentModel.IContainer components = null;
    /// <summary>
    /// Disposes the designer container, which owns both context menus, before the base form
    /// cleanup.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (disposing && components != null) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
    private System.Windows.Forms.RichTextBox txtTitle;
    private System.Windows.Forms.Label lblPrev;
    private System.Windows.Forms.Label lblPreview;
    private System.Windows.Forms.Label lblBSM;
    private System.Windows.Forms.Button btnStat;
    private System.Windows.Forms.Button btnOK;
    private System.Windows.Forms.Button btnCancel;
    private System.Windows.Forms.ContextMenuStrip mnuPop;
    private System.Windows.Forms.ContextMenuStrip mnuAdd;
    private System.Windows.Forms.ToolStripMenuItem mnuAddStat;
    private System.Windows.Forms.ToolStripMenuItem mnuAddCht;
    private System.Windows.Forms.ToolStripMenuItem mnuPopBoth;
    private System.Windows.Forms.ToolStripMenuItem mnuPopValue;
    private System.Windows.Forms.ToolStripMenuItem mnuPopFormat;
    private System.Windows.Forms.Button btnChart;
    private System.Windows.Forms.Button btnDefault;
    private System.Windows.Forms.HelpProvider helpProvider1;
    private System.Windows.Forms.Button btnFont;
    private System.Windows.Forms.Button btnColor;
    /// <summary>
    /// Builds the controls and wires the handlers below; the box's key, mouse, selection and text
    /// events drive all token editing.
    /// </summary>
    private void InitializeComponent() {
        this.components = new System.ComponentModel.Container();
        this.txtTitle = new System.Windows.Forms.RichTextBox();
        this.lblPrev = new System.Windows.Forms.Label();
        this.lblPreview = new System.Windows.Forms.Label();
        this.lblBSM = new System.Windows.Forms.Label();
        this.btnStat = new System.Windows.Forms.Button();
        this.btnOK = new System.Windows.Forms.Button();
        this.btnCancel = new System.Windows.Forms.Button();
        this.mnuPop = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.mnuPopBoth = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuPopValue = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuPopFormat = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuAdd = new System.Windows.Forms.ContextMenuStrip(this.components);
        this.mnuAddStat = new System.Windows.Forms.ToolStripMenuItem();
        this.mnuAddCht = new System.Windows.Forms.ToolStripMenuItem();
        this.btnChart = new System.Windows.Forms.Button();
        this.btnDefault = new System.Windows.Forms.Button();
        this.helpProvider1 = new System.Windows.Forms.HelpProvider();
        this.btnFont = new System.Windows.Forms.Button();
        this.btnColor = new System.Windows.Forms.Button();
        this.mnuPop.SuspendLayout();
        this.mnuAdd.SuspendLayout();
        this.SuspendLayout();
        //
        //txtTitle
        //
        this.txtTitle.Location = new System.Drawing.Point(14, 12);
        this.txtTitle.Name = "txtTitle";
        this.txtTitle.Size = new System.Drawing.Size(739, 24);
        this.txtTitle.TabIndex = 0;
        this.txtTitle.Text = "";
        this.txtTitle.SelectionChanged += new System.EventHandler(txtTitle_SelectionChanged);
        this.txtTitle.TextChanged += new System.EventHandler(this.txtTitle_TextChanged);
        this.txtTitle.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtTitle_KeyDown);
        this.txtTitle.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtTitle_KeyPress);
        this.txtTitle.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtTitle_MouseDown);
        //
        //lblPrev
        //
        this.lblPrev.AutoSize = true;
        this.lblPrev.Location = new System.Drawing.Point(14, 86);
        this.lblPrev.Name = "lblPrev";
        this.lblPrev.Size = new System.Drawing.Size(52, 13);
        this.lblPrev.TabIndex = 4;
        this.lblPrev.Text = "Preview";
        //
        //lblPreview
        //
        this.lblPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.lblPreview.Location = new System.Drawing.Point(14, 99);
        this.lblPreview.Name = "lblPreview";
        this.lblPreview.Size = new System.Drawing.Size(909, 38);
        this.lblPreview.TabIndex = 5;
        this.lblPreview.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        //
        //lblBSM
        //
        this.lblBSM.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
        this.lblBSM.Location = new System.Drawing.Point(14, 149);
        this.lblBSM.Name = "lblBSM";
        this.lblBSM.Size = new System.Drawing.Size(909, 51);
        this.lblBSM.TabIndex = 6;
        this.lblBSM.Text = "Hint: Switch the page orientation to landscape when printing to display longer ti" + "tles";
        this.lblBSM.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
        //
        //btnStat
        //
        this.btnStat.Location = new System.Drawing.Point(14, 49);
        this.btnStat.Name = "btnStat";
        this.btnStat.Size = new System.Drawing.Size(167, 28);
        this.btnStat.TabIndex = 1;
        this.btnStat.Text = "Add Statistics...";
        this.btnStat.UseVisualStyleBackColor = true;
        this.btnStat.Click += new System.EventHandler(this.btnStat_Click);
        //
        //btnOK
        //
        this.btnOK.Location = new System.Drawing.Point(131, 225);
        this.btnOK.Name = "btnOK";
        this.btnOK.Size = new System.Drawing.Size(117, 28);
        this.btnOK.TabIndex = 7;
        this.btnOK.Text = "OK";
        this.btnOK.UseVisualStyleBackColor = true;
        this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
        //
        //btnCancel
        //
        this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.btnCancel.Location = new System.Drawing.Point(689, 225);
        this.btnCancel.Name = "btnCancel";
        this.btnCancel.Size = new System.Drawing.Size(117, 28);
        this.btnCancel.TabIndex = 8;
        this.btnCancel.Text = "Cancel";
        this.btnCancel.UseVisualStyleBackColor = true;
        this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
        //
        //mnuPop
        //
        this.mnuPop.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuPopBoth,
                this.mnuPopValue,
                this.mnuPopFormat
        });
        this.mnuPop.Name = "mnuPop";
        this.mnuPop.Size = new System.Drawing.Size(199, 70);
        //
        //mnuPopBoth
        //
        this.mnuPopBoth.Name = "mnuPopBoth";
        this.mnuPopBoth.Size = new System.Drawing.Size(198, 22);
        this.mnuPopBoth.Text = "Display Label and Value";
        this.mnuPopBoth.Click += new System.EventHandler(this.mnuPopBoth_Click);
        //
        //mnuPopValue
        //
        this.mnuPopValue.Name = "mnuPopValue";
        this.mnuPopValue.Size = new System.Drawing.Size(198, 22);
        this.mnuPopValue.Text = "Display Value Only";
        this.mnuPopValue.Click += new System.EventHandler(this.mnuPopValue_Click);
        //
        //mnuPopFormat
        //
        this.mnuPopFormat.Name = "mnuPopFormat";
        this.mnuPopFormat.Size = new System.Drawing.Size(198, 22);
        this.mnuPopFormat.Text = "&Format Value...";
        this.mnuPopFormat.Click += new System.EventHandler(this.mnuPopFormat_Click);
        //
        //mnuAdd
        //
        this.mnuAdd.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                this.mnuAddStat,
                this.mnuAddCht
        });
        this.mnuAdd.Name = "mnuAdd";
        this.mnuAdd.Size = new System.Drawing.Size(155, 48);
        //
        //mnuAddStat
        //
        this.mnuAddStat.Name = "mnuAddStat";
        this.mnuAddStat.Size = new System.Drawing.Size(154, 22);
        this.mnuAddStat.Text = "&Add Statistics...";
        this.mnuAddStat.Click += new System.EventHandler(this.mnuAddStat_Click);
        //
        //mnuAddCht
        //
        this.mnuAddCht.Name = "mnuAddCht";
        this.mnuAddCht.Size = new System.Drawing.Size(154, 22);
        this.mnuAddCht.Text = "Add &ChartTitle";
        this.mnuAddCht.Click += new System.EventHandler(this.mnuAddCht_Click);
        //
        //btnChart
        //
        this.btnChart.Location = new System.Drawing.Point(385, 49);
        this.btnChart.Name = "btnChart";
        this.btnChart.Size = new System.Drawing.Size(167, 28);
        this.btnChart.TabIndex = 2;
        this.btnChart.Text = "Add Chart Title";
        this.btnChart.UseVisualStyleBackColor = true;
        this.btnChart.Click += new System.EventHandler(this.btnChart_Click);
        //
        //btnDefault
        //
        this.btnDefault.Location = new System.Drawing.Point(755, 49);
        this.btnDefault.Name = "btnDefault";
        this.btnDefault.Size = new System.Drawing.Size(167, 28);
        this.btnDefault.TabIndex = 3;
        this.btnDefault.Text = "Reset to Default";
        this.btnDefault.UseVisualStyleBackColor = true;
        this.btnDefault.Click += new System.EventHandler(this.btnDefault_Click);
        //
        //helpProvider1
        //
        this.helpProvider1.HelpNamespace = "GainSeek.chm";
        //
        //btnFont
        //
        this.btnFont.Location = new System.Drawing.Point(755, 9);
        this.btnFont.Name = "btnFont";
        this.btnFont.Size = new System.Drawing.Size(80, 28);
        this.btnFont.TabIndex = 9;
        this.btnFont.Text = "Font...";
        this.btnFont.UseVisualStyleBackColor = true;
        this.btnFont.Click += new System.EventHandler(this.btnFont_Click);
        //
        //btnColor
        //
        this.btnColor.Location = new System.Drawing.Point(842, 9);
        this.btnColor.Name = "btnColor";
        this.btnColor.Size = new System.Drawing.Size(80, 28);
        this.btnColor.TabIndex = 10;
        this.btnColor.Text = "Color...";
        this.btnColor.UseVisualStyleBackColor = true;
        this.btnColor.Click += new System.EventHandler(this.btnColor_Click);
        //
        //ChartTitleDlg
        //
        this.AcceptButton = this.btnOK;
        this.AutoScaleDimensions = new System.Drawing.SizeF(7.0f, 13.0f);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.btnCancel;
        this.ClientSize = new System.Drawing.Size(937, 265);
        this.Controls.Add(this.btnColor);
        this.Controls.Add(this.btnFont);
        this.Controls.Add(this.btnDefault);
        this.Controls.Add(this.btnChart);
        this.Controls.Add(this.btnCancel);
        this.Controls.Add(this.btnOK);
        this.Controls.Add(this.btnStat);
        this.Controls.Add(this.lblBSM);
        this.Controls.Add(this.lblPreview);
        this.Controls.Add(this.lblPrev);
        this.Controls.Add(this.txtTitle);
        this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.helpProvider1.SetHelpKeyword(this, "4719");
        this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TopicId);
        this.Name = "ChartTitleDlg";
        this.helpProvider1.SetShowHelp(this, true);
        this.ShowIcon = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
        this.Text = "Define Chart Title";
        this.KeyDown += new System.Windows.Forms.KeyEventHandler(ChartTitleDlg_KeyDown);
        this.KeyUp += new System.Windows.Forms.KeyEventHandler(ChartTitleDlg_KeyUp);
        this.mnuPop.ResumeLayout(false);
        this.mnuAdd.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();

    }

#endregion
    /// <summary>
    /// A DStats or VStats statObj decides the stats path over dmsChart; with no stats object, the
    /// Add Statistics button is hidden. When t1 is true, both insertion buttons are disabled.
    /// </summary>
    public ChartTitleDlg (string titleText, int msgStyle, object statObj, bool dmsChart, string defChtTitle, string defTitle, DRANERELCfg c, Font ft, Color cl, bool t1) {
        InitializeComponent ();
        cfg = c;
        fnt = ft;
        clr = cl;
        if (statObj != null && statObj.GetType () == typeof(DStats)) {
            dStat = (DStats)statObj;
            dms = true;
        }
        else if (statObj != null && statObj.GetType () == typeof(VStats)) {
            vStat = (VStats)statObj;
            dms = false;
        }
        else {
            dms = dmsChart;
        }
        defaultTitle = defTitle;
        defaultChtTitle = defChtTitle;
        // An empty default chart title is replaced with the placeholder before any rendering uses
        // it.
        if (defaultChtTitle.Length == 0) {
            defaultChtTitle = ChartStr.ChartTitlePlaceholder;
        }
        title = titleText;
        displayText ();
        if (statObj == null) {
            btnStat.Visible = false;
        }
        string messageText = ChartStr.ChartTitleHint + DRANERELStrings.CrLfx2 ();
        // For msgStyle 2 the last two characters of the hint are cut before the multi-chart text
        // is appended; values other than 0, 1 and 2 keep only the first hint and its suffix.
        switch (msgStyle) {
        case 0:
            messageText += ChartStr.ChartTitleHint2;
            break;
        case 1:
            messageText += ChartStr.ChartTitleHint2NoStats;
            break;
        case 2:
            messageText = messageText.Substring (0, messageText.Length - 2) + ChartStr.ChartTitleHint2MultChart;
            break;
        }
        lblBSM.Text = messageText;
        doingTitle1 = t1;
        if (doingTitle1) {
            btnChart.Enabled = btnStat.Enabled = false;
        }
    }
    /// <summary>
    /// Redraws the box from title and refreshes the preview. skip is raised first because assigning
    /// Text and moving the selection would otherwise fire TextChanged and re-decode half-painted
    /// text.
    /// </summary>
    void displayText () {
        skip = true;
        doColors (title);
        preview ();
        // doColors leaves skip raised, so it is cleared here.
        skip = false;
    }
    void preview () {
        lblPreview.Font = fnt;
        lblPreview.ForeColor = clr;
        if (dms) {
            lblPreview.Text = ChartTitles.Display (title, dStat, defaultChtTitle, cfg);
        }
        else {
            lblPreview.Text = ChartTitles.Display (title, vStat, defaultChtTitle, cfg);
        }
    }
    /// <summary>
    /// Each ptrs entry is a start index and length of a token within the rendered text. The whole
    /// text is painted TextColor first, then each range StatColor; checkSel and selectChar later
    /// rely on this color to find token boundaries.
    /// </summary>
    void doColors (string text) {
        skip = true;
        List<int[]> ptrs;
        string rtf;
        if (dms) {
            rtf = ChartTitles.RTFDisplay (text, dStat, out ptrs, defaultChtTitle, cfg);
        }
        else {
            rtf = ChartTitles.RTFDisplay (text, vStat, out ptrs, defaultChtTitle, cfg);
        }
        // The rendered string goes into Text, so it shows as plain characters and all coloring is
        // done through the selections below.
        txtTitle.Text = rtf;
        txtTitle.SelectionStart = 0;
        txtTitle.SelectionLength = rtf.Length;
        txtTitle.SelectionColor = TextColor;
        if (ptrs.Count > 0) {
            for (int i = 0; (i <= ptrs.Count - 1); i++) {
                txtTitle.SelectionStart = (int)ptrs[i][0];
                txtTitle.SelectionLength = (int)ptrs[i][1];
                txtTitle.SelectionColor = StatColor;
            }
        }
        // The caret is collapsed at the end with TextColor as the insertion color, so text typed
        // next is not painted like a token.
        txtTitle.SelectionStart = txtTitle.Text.Length;
        txtTitle.SelectionLength = 0;
        txtTitle.SelectionColor = TextColor;
    }
    private void btnOK_Click (System.Object sender, System.EventArgs e) {
        DialogResult = System.Windows.Forms.DialogResult.OK;
        this.Close ();
    }
    private void btnCancel_Click (System.Object sender, System.EventArgs e) {
        DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.Close ();
    }
    /// <summary>
    /// Inserts tokens for the statistics picked in the selection dialog at the caret, or in place
    /// of the selection. The tokens are joined by the culture's list separator and a space. Nothing
    /// changes if the dialog is cancelled or nothing is picked.
    /// </summary>
    private void btnStat_Click (System.Object sender, System.EventArgs e) {
        List<int> statNumbers = new List<int> ();
        if (dms) {
            var dms = new SelectDStatDlg (JalleRio.Main.StatsLabels (), statNumbers, ChartStr.ChartTitleAddStats, true, false);
            if (dms.ShowDialog () == System.Windows.Forms.DialogResult.OK) {
                statNumbers = dms.StatNumbers ();
            }
        }
        else {
            var vms = new SelectVStatDlg (JalleRio.Main.StatsLabels (), statNumbers, ChartStr.ChartTitleAddStats, true, false);
            if (vms.ShowDialog () == System.Windows.Forms.DialogResult.OK) {
                statNumbers = vms.StatNumbers ();
            }
        }
        if (statNumbers.Count > 0) {
            string start = string.Empty;
            string end = string.Empty;
            getString (ref start, ref end);
            string tmp = string.Empty;
            string delim = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            int cursorPosn;
            for (int i = 0; (i <= statNumbers.Count - 1); i++) {
                if (tmp.Length > 0) {
                    tmp = tmp + delim + " ";
                }
                string lbl;
                // Codes 701 to 799 stand for trace labels: code 700 + i uses TraceLabel(i) through
                // the LastItem resource string, the same pairing decodeTitle builds to decode them
                // back.
                if (statNumbers[i] > 700 && statNumbers[i] < 800) {
                    lbl = DRANERELStrings.GetResourceString (ChartStr.LastItem, cfg.TraceLabel (statNumbers[i] - 700));
                }
                else {
                    if (dms) {
                        lbl = dStat.StatLabel (statNumbers[i]);
                    }
                    else {
                        lbl = vStat.StatLabel (statNumbers[i]);
                    }
                }
                if (ctrl) {
                    tmp = tmp + "{" + lbl + "}";
                }
                else {
                    tmp = tmp + "[" + lbl + "]";
                }
            }
            ctrl = false;
            // With "," as separator, a prefix "Sales" becomes "Sales, ". A prefix ending in the
            // separator, ':', '=' or '-' only gains a space, and one ending in a space is kept as
            // is.
            if (start.Length > 0) {
                char chrEnd = start[(start.Length - 1)];
                if (chrEnd.ToString () == delim || chrEnd == ':' || chrEnd == '=' || chrEnd == '-') {
                    start += " ";
                }
                else if (chrEnd != ' ') {
                    start = start + delim + " ";
                }
            }
            // Likewise a suffix starting with "Total" gets ", " added after the tokens, while one
            // starting with a space or punctuation mark is joined directly.
            if (end.Length > 0) {
                char chrBegin = end[0];
                if (chrBegin != ' ' && chrBegin.ToString () != delim && chrBegin != ':' && chrBegin != '=' && chrBegin != '-') {
                    tmp = tmp + delim + " ";
                }
            }
            tmp = start + tmp + end;
            cursorPosn = start.Length + tmp.Length - 1;
            // The combined text is decoded and then redrawn, so title never holds the raw box
            // text.
            title = decodeTitle (tmp);
            displayText ();
            txtTitle.SelectionStart = cursorPosn + 1;
        }
    }
    /// <summary>
    /// Splits the box text around the selection and drops the selected characters. Example: "Mean
    /// Max" with the caret at 4 and no selection gives "Mean" and " Max"; selecting "Mean" (start
    /// 0, length 4) gives "" and " Max".
    /// </summary>
    private void getString (ref string start, ref string end) {
        int selStart = txtTitle.SelectionStart;
        int selLength = txtTitle.SelectionLength;
        string tmp = txtTitle.Text;
        if (selLength == 0) {
            start = tmp.Substring (0, selStart);
            end = tmp.Substring (selStart);
        }
        else if (selStart == 0) {
            start = "";
            end = tmp.Substring (selLength);
        }
        else if ((selStart + selLength) >= tmp.Length) {
            start = tmp.Substring (0, selStart);
            end = "";
        }
        else {
            start = tmp.Substring (0, selStart);
            end = tmp.Substring (selLength + selStart);
        }
    }
    /// <summary>
    /// For user edits, recolors a just-typed printable character, re-decodes title from the box and
    /// refreshes the preview; code-driven changes are ignored through skip.
    /// </summary>
    private void txtTitle_TextChanged (object sender, System.EventArgs e) {
        if (!skip) {
            if (setBlack) {
                setToBlack ();
            }
            title = decodeTitle (txtTitle.Text);
            txtTitle.SelectionLength = 0;
            preview ();
        }
    }
    /// <summary>
    /// KeyUp clears the flag again, so ctrl stays true only while a key is held with Ctrl.
    /// </summary>
    private void ChartTitleDlg_KeyDown (object sender, System.Windows.Forms.KeyEventArgs e) {
        ctrl = e.Control;
    }
    private void ChartTitleDlg_KeyUp (object sender, System.Windows.Forms.KeyEventArgs e) {
        ctrl = false;
    }
    /// <summary>
    /// Paints the character just before the caret in TextColor and restores the caller's selection.
    /// skip is held while the one-character selection is made, so SelectionChanged does not widen
    /// it into a token.
    /// </summary>
    private void setToBlack () {
        int selStart = txtTitle.SelectionStart;
        int selLength = txtTitle.SelectionLength;
        skip = true;
        txtTitle.SelectionStart = txtTitle.SelectionStart - 1;
        txtTitle.SelectionLength = 1;
        txtTitle.SelectionColor = TextColor;
        skip = false;
        txtTitle.SelectionStart = selStart;
        txtTitle.SelectionLength = selLength;
        setBlack = false;
    }
    /// <summary>
    /// Backspace right after a closing bracket, or Delete right before an opening one with nothing
    /// selected, removes the whole token instead of one character. SuppressKeyPress stops the box
    /// from also deleting its own character. Any key clears setBlack first, and KeyPress sets it
    /// again for printable characters.
    /// </summary>
    private void txtTitle_KeyDown (object sender, System.Windows.Forms.KeyEventArgs e) {
        setBlack = false;
        if (e.KeyCode == Keys.Back && txtTitle.SelectionStart > 0) {
            char chr = txtTitle.Text[txtTitle.SelectionStart - 1];
            if (chr == ']' || chr == '}') {
                int selPtr = txtTitle.SelectionStart;
                // Needs at least two characters before the caret. Example: in "A [Mean] B" with
                // the caret at 8, the scan walks back from index 7 to the '[' at index 2. The
                // prefix "A " and the suffix " B" are joined, and the caret is put back at index 2
                // of the redrawn text.
                if (selPtr > 1) {
                    chr = matchingChar (chr);
                    skip = true;
                    txtTitle.SelectionStart = txtTitle.SelectionStart - 1;
                    while (txtTitle.Text[txtTitle.SelectionStart] != chr && txtTitle.SelectionStart > 0) {
                        txtTitle.SelectionStart = txtTitle.SelectionStart - 1;
                    }
                    string newText = String.Empty;
                    if (txtTitle.SelectionStart > 0) {
                        // The prefix ends just before the opening bracket, since SelectionStart
                        // stops on it. When the bracket is at index 0, the prefix is left empty.
                        newText += txtTitle.Text.Substring (0, txtTitle.SelectionStart);
                    }
                    if (selPtr < txtTitle.Text.Length) {
                        newText += txtTitle.Text.Substring (selPtr);
                    }
                    title = decodeTitle (newText);
                    selPtr = txtTitle.SelectionStart;
                    skip = false;
                    displayText ();
                    skip = true;
                    if (selPtr == 0) {
                        txtTitle.SelectionStart = 0;
                    }
                    else {
                        txtTitle.SelectionStart = selPtr;
                    }
                    txtTitle.SelectionLength = 0;
                    skip = false;
                    e.SuppressKeyPress = true;
                }
            }
        }
        else if (e.KeyValue == 46 && txtTitle.SelectionStart < (txtTitle.Text.Length - 1)) {
            char chr = txtTitle.Text[txtTitle.SelectionStart];
            if (txtTitle.SelectionLength == 0 && (chr == '[' || chr == '{')) {
                int selPtr = 1;
                chr = matchingChar (chr);
                // The token is removed only if a matching closer exists after the bracket.
                // Example: in "A [Mean] B" with the caret at 2, selPtr counts up to 5, where index
                // 7 holds ']', then becomes 8. "A " and " B" are joined and the caret stays at 2.
                if (txtTitle.Text.Substring (txtTitle.SelectionStart + 1).Contains (chr.ToString ())) {
                    skip = true;
                    while (txtTitle.Text[txtTitle.SelectionStart + selPtr] != chr && selPtr < txtTitle.Text.Length) {
                        selPtr++;
                    }
                    selPtr += txtTitle.SelectionStart + 1;
                    string newText = String.Empty;
                    if (txtTitle.SelectionStart > 0) {
                        newText += txtTitle.Text.Substring (0, txtTitle.SelectionStart);
                    }
                    if (selPtr < txtTitle.Text.Length) {
                        newText += txtTitle.Text.Substring (selPtr);
                    }
                    title = decodeTitle (newText);
                    selPtr = txtTitle.SelectionStart;
                    skip = false;
                    displayText ();
                    skip = true;
                    txtTitle.SelectionStart = selPtr;
                    txtTitle.SelectionLength = 0;
                    skip = false;
                    e.SuppressKeyPress = true;
                }
            }
        }
    }
    /// <summary>
    /// Swaps a bracket for its partner and returns any other character unchanged, so callers detect
    /// a bracket by the result differing from the input.
    /// </summary>
    private char matchingChar (char chr) {
        switch (chr) {
        case ']':
            return '[';
        case '}':
            return '{';
        case '[':
            return ']';
        case '{':
            return '}';
        default:
            return chr;
        }
    }
    /// <summary>
    /// Printable ASCII from space to '~' marks the typed character for recoloring; any other
    /// nonzero character, such as a control key, re-runs checkSel instead.
    /// </summary>
    private void txtTitle_KeyPress (object sender, System.Windows.Forms.KeyPressEventArgs e) {
        if (e.KeyChar != 0) {
            if (e.KeyChar >= ' ' && e.KeyChar <= '~') {
                setBlack = true;
            }
            else {
                checkSel ();
            }
        }
    }
    /// <summary>
    /// A right-click with no selection offers the insertion menu, whose wording switches to append
    /// when the caret is at the end. With a selection, the token menu appears only if the selection
    /// is exactly one bracketed token, its closer occurs once and only at the end, and it is not
    /// the chart title token.
    /// </summary>
    private void txtTitle_MouseDown (object sender, System.Windows.Forms.MouseEventArgs e) {
        if (e.Button == System.Windows.Forms.MouseButtons.Right) {
            if (txtTitle.SelectionLength == 0) {
                mnuAddCht.Visible = true;
                // Add Statistics is offered only when the button is both enabled and visible.
                mnuAddStat.Visible = (btnStat.Enabled && btnStat.Visible);
                if (txtTitle.SelectionStart == txtTitle.Text.Length) {
                    mnuAddStat.Text = ChartStr.ChartTitleAddStatMenu;
                    mnuAddCht.Text = ChartStr.ChartTitleAppendChtTitleMenu;
                }
                else {
                    mnuAddStat.Text = btnStat.Text;
                    mnuAddCht.Text = ChartStr.ChartTitleAddChtTitleMenu;
                }
                if (defaultChtTitle.Length == 0) {
                    if (mnuAddStat.Visible) {
                        mnuAddCht.Visible = false;
                    }
                    else {
                        return;
                    }
                }
                mnuAdd.Show (txtTitle, e.Location);
            }
            else {
                string selText = txtTitle.SelectedText;
                char matchChr = matchingChar (selText[0]);
                if (matchChr != selText[0]) {
                    if (selText.EndsWith (matchChr.ToString ())) {
                        if (selText.IndexOf (matchChr) == selText.Length - 1) {
                            if (selText != "{Chart Title}") {
                                // The checks show the bracket kind: ']' means label and value, '}'
                                // means value only.
                                mnuPopBoth.Checked = (matchChr == ']');
                                mnuPopValue.Checked = (matchChr == '}');
                                mnuPop.Show (txtTitle, e.Location);
                            }
                        }
                    }
                }
            }
        }
    }
    private void txtTitle_SelectionChanged (object sender, System.EventArgs e) {
        if (!skip) {
            checkSel ();
        }
    }
    /// <summary>
    /// Widens the selection so that neither end falls inside a StatColor token, so a click or drag
    /// picks a whole token. Example: in "A [Mean] B" with the caret at 5, the backward walk stops
    /// on the '[' at index 2. The forward walk passes the ']' at index 7, giving start 2, length 6
    /// and the text "[Mean]". If a walk reaches either end of the text without finding a bracket,
    /// that side stays where it was.
    /// </summary>
    private void checkSel () {
        if (!skip && !setBlack) {
            // skip is raised because selectChar moves the selection, which would re-enter this
            // method through SelectionChanged.
            skip = true;
            RTFChar rtfChar = new RTFChar ();
            var selBegin = txtTitle.SelectionStart;
            var selEnd = selBegin + txtTitle.SelectionLength;
            if (selBegin > 0) {
                int savBegin = selBegin;
                selectChar (ref rtfChar, selBegin);
                // A StatColor character before selBegin that is not a closing bracket means
                // selBegin lies inside a token; the loop stops with selBegin on the opening
                // bracket.
                if (rtfChar.CharColor == StatColor && !rtfChar.StatEnd) {
                    while (true) {
                        selBegin--;
                        if (rtfChar.StatBegin) {
                            break;
                        }
                        if (selBegin == 0) {
                            selBegin = savBegin;
                            break;
                        }
                        selectChar (ref rtfChar, selBegin);
                    }
                }
            }
            if (selEnd < txtTitle.Text.Length) {
                int savEnd = selEnd;
                selectChar (ref rtfChar, selEnd + 1);
                // Mirror case: a StatColor character at selEnd that is not an opening bracket is
                // walked forward until selEnd sits just past the closing bracket.
                if (rtfChar.CharColor == StatColor && !rtfChar.StatBegin) {
                    while (true) {
                        selEnd++;
                        if (rtfChar.StatEnd) {
                            break;
                        }
                        if (selEnd == txtTitle.Text.Length) {
                            selEnd = savEnd;
                            break;
                        }
                        selectChar (ref rtfChar, selEnd + 1);
                    }
                }
            }
            txtTitle.SelectionStart = selBegin;
            txtTitle.SelectionLength = selEnd - selBegin;
            skip = false;
        }
    }
    /// <summary>
    /// Reads the character at index pos - 1 by selecting it, since RichTextBox reports color only
    /// through SelectionColor; callers restore the selection afterward. Brackets count as
    /// boundaries only when they are painted StatColor, so brackets typed in TextColor are ignored.
    /// </summary>
    private void selectChar (ref RTFChar rtfChar, int pos) {
        txtTitle.SelectionStart = pos - 1;
        txtTitle.SelectionLength = 1;
        char chr = txtTitle.Text[pos - 1];
        rtfChar.CharColor = txtTitle.SelectionColor;
        rtfChar.StatBegin = (chr == '[' || chr == '{') && (rtfChar.CharColor == StatColor);
        rtfChar.StatEnd = (chr == ']' || chr == '}') && (rtfChar.CharColor == StatColor);
    }
    /// <summary>
    /// Turns a selected {label} into [label]; replacing SelectedText raises TextChanged, which
    /// re-decodes title and refreshes the preview.
    /// </summary>
    private void mnuPopBoth_Click (object sender, System.EventArgs e) {
        string tmp = txtTitle.SelectedText;
        if (tmp.Length > 0) {
            if (tmp[0] == '{' && tmp[tmp.Length - 1] == '}') {
                txtTitle.SelectedText = "[" + tmp.Substring (1, tmp.Length - 2) + "]";
            }
        }
    }
    /// <summary>
    /// Reverse of mnuPopBoth: a selected [label] becomes {label}.
    /// </summary>
    private void mnuPopValue_Click (object sender, System.EventArgs e) {
        string tmp = txtTitle.SelectedText;
        if (tmp.Length > 0) {
            if (tmp[0] == '[' && tmp[tmp.Length - 1] == ']') {
                txtTitle.SelectedText = "{" + tmp.Substring (1, tmp.Length - 2) + "}";
            }
        }
    }
    /// <summary>
    /// skip is held across the whole rewrite because FormatValue assigns Text; title is then
    /// decoded once and the box is repainted.
    /// </summary>
    private void mnuPopFormat_Click (object sender, System.EventArgs e) {
        skip = true;
        FormatValue (ref txtTitle);
        title = decodeTitle (txtTitle.Text);
        doColors (title);
        txtTitle.SelectionLength = 0;
        preview ();
        skip = false;
    }
    /// <summary>
    /// Adds, edits or removes a FORMAT prefix and a quoted format string around the selected token,
    /// using an input box prefilled with any existing format. The six characters before the
    /// selection are compared to "FORMAT" without regard to case. An existing format is the text
    /// between the quote right after the selection and the next quote.
    /// </summary>
    internal static void FormatValue (ref RichTextBox txtTitle) {
        int selBegin = txtTitle.SelectionStart;
        int selEnd = txtTitle.SelectionStart + txtTitle.SelectionLength;
        int suffixBegin = 0;
        bool hasFormat = false;
        bool quoted = false;
        string sFormat = String.Empty;
        if (selBegin > 5) {
            if (txtTitle.Text.ToUpper ().Substring (selBegin - 6, 6) == "FORMAT") {
                hasFormat = true;
                // Example: in "Avg FORMAT[Mean]\"0.00\" end" with "[Mean]" selected at 10 to 16,
                // the closing quote is found at 21 and sFormat is "0.00". Answering "0.0" rebuilds
                // "Avg FORMAT[Mean]\"0.0\" end".
                if (selEnd < txtTitle.Text.Length && txtTitle.Text[selEnd] == '\"') {
                    suffixBegin = txtTitle.Text.IndexOf ('\"', selEnd + 1);
                    if (suffixBegin > 0) {
                        quoted = true;
                        sFormat = txtTitle.Text.Substring (selEnd + 1, (suffixBegin - selEnd - 1));
                    }
                }
            }
        }
        var ibd = new InputBoxDlg (ChartStr.ChartTitleFormatTitle, ChartStr.ChartTitleFormatPrompt, sFormat, false);
        ibd.ShowDialog ();
        if (ibd.DialogResult == System.Windows.Forms.DialogResult.OK) {
            string newFormat = ibd.NewValue ();
            string pre = string.Empty;
            string suffix = string.Empty;
            if (selBegin > 1) {
                pre = txtTitle.Text.Substring (0, selBegin);
            }
            if (suffixBegin > 0) {
                if (suffixBegin < txtTitle.Text.Length) {
                    suffix = txtTitle.Text.Substring (suffixBegin + 1);
                }
            }
            else {
                if (selEnd < txtTitle.Text.Length) {
                    suffix = txtTitle.Text.Substring (selEnd);
                }
            }
            // An empty answer removes FORMAT and the quoted string only when both were found;
            // otherwise the text is left as it was. The right-hand side, including SelectedText,
            // is evaluated before Text is replaced.
            if (newFormat.Length == 0) {
                if (hasFormat && quoted) {
                    txtTitle.Text = pre.Substring (0, pre.Length - 6) + txtTitle.SelectedText + suffix;
                }
            }
            else {
                if (!hasFormat) {
                    pre += "FORMAT";
                }
                txtTitle.Text = pre + txtTitle.SelectedText + "\"" + newFormat + "\"" + suffix;
            }
        }
    }
    private void mnuAddStat_Click (object sender, System.EventArgs e) {
        btnStat_Click (this, new System.EventArgs ());
    }
    private void mnuAddCht_Click (object sender, System.EventArgs e) {
        btnChart_Click (this, new System.EventArgs ());
    }
    /// <summary>
    /// Builds the label-to-code table for traces, mapping TraceLabel(i) through LastItem to 700 +
    /// i, and passes it with the stats object to ChartTitles.Decode. Traces with an empty label are
    /// left out; two traces that yield the same string make Dictionary.Add throw ArgumentException.
    /// </summary>
    private string decodeTitle (string str) {
        Dictionary<string,int> str2str = new Dictionary<string,int> ();
        for (int i = 1; i <= cfg.MaxTrace (false); i++) {
            string lbl = cfg.TraceLabel (i);
            if (lbl.Length > 0) {
                str2str.Add (DRANERELStrings.GetResourceString (ChartStr.LastItem, lbl), 700 + i);
            }
        }
        if (dms) {
            return ChartTitles.Decode (str, dStat, str2str);
        }
        else {
            return ChartTitles.Decode (str, vStat, str2str);
        }
    }
    /// <summary>
    /// Read by the caller after the dialog closes; holds the encoded form, not the box text.
    /// </summary>
    public string Title {
        get {
            return title;
        }
    }
    public Color Clr {
        get {
            return clr;
        }
    }
    public Font Fnt {
        get {
            return fnt;
        }
    }
    /// <summary>
    /// Inserts the "{Chart Title}" token at the caret or in place of the selection, using the same
    /// separator rules as btnStat_Click, then decodes and redraws.
    /// </summary>
    private void btnChart_Click (object sender, System.EventArgs e) {
        string start = string.Empty;
        string end = string.Empty;
        getString (ref start, ref end);
        string delim = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
        string cht = "{Chart Title}";
        int cursorPosn;
        if (start.Length > 0) {
            string chrEnd = start.Substring (start.Length - 1);
            if (chrEnd == delim || chrEnd == ":" || chrEnd == "=" || chrEnd == "-") {
                start += " ";
            }
            else if (chrEnd != " ") {
                start = start + delim + " ";
            }
        }
        if (end.Length > 0) {
            string chrBegin = end.Substring (0, 1);
            if (chrBegin != " " && chrBegin != delim && chrBegin != ":" && chrBegin != "=" && chrBegin != "-") {
                cht = cht + delim + " ";
            }
        }
        cht = start + cht + end;
        cursorPosn = start.Length + cht.Length;
        title = decodeTitle (cht);
        displayText ();
        txtTitle.SelectionStart = cursorPosn;
    }
    /// <summary>
    /// Assigning Text raises TextChanged while skip is false, and that handler decodes the default
    /// display into title; displayText then repaints from that title.
    /// </summary>
    private void btnDefault_Click (object sender, System.EventArgs e) {
        List<int[]> ptrs;
        if (dms) {
            txtTitle.Text = ChartTitles.RTFDisplay (defaultTitle, dStat, out ptrs, defaultChtTitle, cfg);
        }
        else {
            txtTitle.Text = ChartTitles.RTFDisplay (defaultTitle, vStat, out ptrs, defaultChtTitle, cfg);
        }
        displayText ();
    }
    /// <summary>
    /// CustomColors takes ints with red in the low byte, then green, then blue, so the current
    /// color is seeded as a custom color; for example R 255, G 128, B 0 gives 255 + 32768 = 33023.
    /// Any result other than Cancel is accepted.
    /// </summary>
    private void btnColor_Click (object sender, System.EventArgs e) {
        ColorDialog cd = new ColorDialog ();
        cd.CustomColors = new int[] {clr.R + (clr.G << 8) + (clr.B << 16)};
        cd.Color = clr;
        if (cd.ShowDialog () != System.Windows.Forms.DialogResult.Cancel) {
            clr = cd.Color;
            preview ();
        }
    }
    /// <summary>
    /// The size is rounded to a whole number with Math.Round's default round-half-to-even rule, so
    /// 10.5 becomes 10 and 11.5 becomes 12; family and style are kept.
    /// </summary>
    private void btnFont_Click (object sender, System.EventArgs e) {
        FontDialog fd = new FontDialog ();
        fd.Font = fnt;
        if (fd.ShowDialog () != System.Windows.Forms.DialogResult.Cancel) {
            Font ft = fd.Font;
            fnt = new Font (ft.FontFamily, (Single)Math.Round (ft.Size), ft.Style);
            preview ();
        }
    }
}
}

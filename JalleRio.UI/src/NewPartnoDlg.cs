/*
 * Collects a new part number, and optionally a process and a priority-list flag, in a modal
 * dialog. Setup reads the labels and a segment layout from the configuration. A lengths string and
 * a format-letters string, each split on its own first separator character, become pnSegments.
 * pnSegments decides how many of the five text boxes show, and their MaxLength, casing and widths.
 * FormatPartno pads each box to its segment and joins them for PartNumber, and the PartNumber
 * setter cuts a string back into the boxes by the same lengths. In spc mode the process row is
 * hidden; otherwise the combo box is loaded from the process table, and New can add a process to
 * it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;

namespace JalleRio
{
    public partial class NewPartnoDlg : Form
    {
        /// <summary>
        /// Format letters map here by first character: l/L left-justify with trailing spaces, r/R
        /// right-justify with leading spaces, z/Z pad with leading zeros, and N or any other
        /// character means no padding; the Upper variants also force upper case, which isUpper
        /// detects by name.
        /// </summary>
        private enum Format { UpperLeft, Left, UpperRight, Right, UpperZeros, Zeros, UpperNone, None };

        /// <summary>
        /// One entry per part-number segment, holding its maximum length and format; an empty list
        /// means one free-form box, and only the first five entries drive text boxes.
        /// </summary>
        private List<Tuple<int, Format>> pnSegments = new List<Tuple<int, Format>>();
        /// <summary>
        /// True hides the process controls; Process then returns null and OK skips the process
        /// check.
        /// </summary>
        private bool spc;
        private HSICfg cfg;
        private HSIADO ado;

        /// <summary>
        /// The fields must be assigned before Setup, which reads cfg and, outside spc mode, ado.
        /// </summary>
        public NewPartnoDlg(HSIADO ado, HSICfg c, bool spc)
        {
            InitializeComponent();
            this.spc = spc;
            cfg = c;
            this.ado = ado;
            Setup();
        }

        private void Setup()
        {
            string proc = cfg.GetTable(TableName.Dproc);
            string partno = cfg.GetStr(CfgItem.partlabel);
            string process = cfg.GetStr(CfgItem.proclabel);
            lblPart.Text = partno;
            lblProc.Text = process;
            Text = Text.Replace("[part]", partno);
            if (spc)
            {
                // Moves everything below the hidden process row up by its 60-pixel band and
                // shrinks the form to match.
                Height -= 60;
                lblProc.Visible = false;
                cboProc.Visible = false;
                btnNew.Visible = false;
                btnOK.Top -= 60;
                btnCancel.Top -= 60;
                priListChk.Top -= 60;
            }
            else
            {

                DataTable dt = ado.GetDataTable("PROCESS", cfg.GetTable(TableName.Dproc), "", "PROCESS");
                foreach (DataRow dr in dt.Rows)
                {
                    // Each row's first column, trimmed, becomes an item and the first item is
                    // selected, so OK's process check passes whenever the table has rows.
                    cboProc.Items.Add(dr[0].ToString().Trim());
                    if (cboProc.Items.Count > 0)
                        cboProc.SelectedIndex = 0;
                }
            }

            // Stays false unless both strings parse completely; only then are the segments applied
            // to the boxes.
            bool goodLenFormat = false;
            string lenString = cfg.GetStr(CfgItem.partlens);
            string frmtString = cfg.GetStr(CfgItem.partchars);
            if (!string.IsNullOrEmpty(lenString) && !string.IsNullOrEmpty(frmtString))
            {
                char? lenSeparator = null;
                char? ftrmSeparator = null;
                
                // The separator is the first character that is neither a digit nor a space, and in
                // the format string neither a letter nor a space, e.g. '-' in "3-5" and in "L-z";
                // the two strings may use different separators.
                for (int i = 0; i < lenString.Length; i++)
                {
                    if (!char.IsDigit(lenString[i]) && lenString[i] != ' ')
                    {
                        lenSeparator = lenString[i];
                        break;
                    }
                }

                for (int i = 0; i < frmtString.Length; i++)
                {
                    if (!char.IsLetter(frmtString[i]) && frmtString[i] != ' ')
                    {
                        ftrmSeparator = frmtString[i];
                        break;
                    }
                }
                // A missing separator makes .Value throw, as do a non-numeric length, a format
                // list shorter than the length list, or an empty format item. The catch drops any
                // partial segments and leaves the single-box layout, so a one-segment setting
                // without a separator also ends up as one box.
                try
                {
                    string[] sLens = lenString.Split(lenSeparator.Value);
                    string[] sFrmts = frmtString.Split(ftrmSeparator.Value);

                    int cLen = 0;
                    for (int i = 0; i < sLens.Length; i++)
                    {
                        var sLen = sLens[i];
                        var sFrmt = sFrmts[i];
                        int len = int.Parse(sLen);
                        // Clamps lengths so their total never exceeds expanded_db_psd: with a
                        // limit of 10 and lengths 4-4-4 the third becomes 2, and any later segment
                        // becomes 0 and is skipped just below.
                        if (cLen + len > cfg.GetInt(CfgItem.expanded_db_psd))
                            len = cfg.GetInt(CfgItem.expanded_db_psd) - cLen;

                        if (len == 0)
                            continue;
                        cLen += len;
                        Format frmt;
                        // Only the first character of each format item is looked at.
                        if (sFrmt[0] == 'l')
                            frmt = Format.Left;
                        else if (sFrmt[0] == 'L')
                            frmt = Format.UpperLeft;
                        else if (sFrmt[0] == 'r')
                            frmt = Format.Right;
                        else if (sFrmt[0] == 'R')
                            frmt = Format.UpperRight;
                        else if (sFrmt[0] == 'z')
                            frmt = Format.Zeros;
                        else if (sFrmt[0] == 'Z')
                            frmt = Format.UpperZeros;
                        else if (sFrmt[0] == 'N')
                            frmt = Format.UpperNone;
                        else
                            frmt = Format.None;

                        pnSegments.Add(Tuple.Create(len, frmt));
                            
                    }
                    goodLenFormat = true;

                }
                catch (Exception)
                {
                    pnSegments.Clear();
                }
            }


            // Every box starts at the full field width; the segment lengths below then narrow it.
            txtPart5.MaxLength = txtPart4.MaxLength = txtPart3.MaxLength = txtPart2.MaxLength = txtPart1.MaxLength = cfg.GetInt(CfgItem.expanded_db_psd);
            // Each step applies the next segment to its box or, when segments run out, hides the
            // remaining boxes, spreads the visible ones across the row and returns early; with
            // five or more segments the designer layout stays.
            if (goodLenFormat && pnSegments.Count > 0)
            {
                txtPart1.MaxLength = pnSegments[0].Item1;
                if (isUpper(pnSegments[0].Item2))
                    txtPart1.CharacterCasing = CharacterCasing.Upper;
                if (pnSegments.Count > 1)
                {
                    txtPart2.MaxLength = pnSegments[1].Item1;
                    if (isUpper(pnSegments[1].Item2))
                        txtPart2.CharacterCasing = CharacterCasing.Upper;
                }
                else
                {
                    txtPart1.Width = 440;
                    txtPart2.Visible = false;
                    txtPart3.Visible = false;
                    txtPart4.Visible = false;
                    txtPart5.Visible = false;
                    return;
                }
                if (pnSegments.Count > 2)
                {
                    txtPart3.MaxLength = pnSegments[2].Item1;
                    if (isUpper(pnSegments[2].Item2))
                        txtPart3.CharacterCasing = CharacterCasing.Upper;
                }
                else
                {
                    txtPart1.Width = 220;
                    txtPart2.Width = 220;
                    txtPart2.Left = 252;
                    txtPart3.Visible = false;
                    txtPart4.Visible = false;
                    txtPart5.Visible = false;
                    return;
                }
                if (pnSegments.Count > 3)
                {
                    txtPart4.MaxLength = pnSegments[3].Item1;
                    if (isUpper(pnSegments[3].Item2))
                        txtPart4.CharacterCasing = CharacterCasing.Upper;
                }
                else
                {
                    txtPart1.Width = 147;
                    txtPart2.Width = 147;
                    txtPart2.Left = 179;
                    txtPart3.Width = 147;
                    txtPart3.Left = 332;
                    txtPart4.Visible = false;
                    txtPart5.Visible = false;
                    return;
                }
                if (pnSegments.Count > 4)
                {
                    txtPart5.MaxLength = pnSegments[4].Item1;
                    if (isUpper(pnSegments[4].Item2))
                        txtPart5.CharacterCasing = CharacterCasing.Upper;
                }
                else
                {
                    txtPart1.Width = 110;
                    txtPart2.Width = 110;
                    txtPart2.Left = 142;
                    txtPart3.Width = 110;
                    txtPart3.Left = 258;
                    txtPart4.Width = 110;
                    txtPart4.Left = 374;
                    txtPart5.Visible = false;
                    return;
                }
            }
            else
            {
                // With no usable segments, one wide box takes the whole part number.
                txtPart1.Width = 440;
                txtPart2.Visible = false;
                txtPart3.Visible = false;
                txtPart4.Visible = false;
                txtPart5.Visible = false;
            }
        }

        public bool ShowAddPriority
        {
            get { return priListChk.Visible; }
# pragma warning disable CS3003 // Type is not CLS-compliant
			set { priListChk.Visible = false; }
#pragma warning restore CS3003 // Type is not CLS-compliant
		}
        /// <summary>
        /// Meant to be read after the dialog closes: whether the priority box was ticked.
        /// </summary>
        public bool AddToPriority()
        {
            return priListChk.Checked;
        }

        private bool isUpper(Format frmt)
        {
            // Relies on the "Upper" prefix in the enum member names.
            return frmt.ToString().ToLower().Contains("upper");
        }
        /// <summary>
        /// Pads one box's text to its segment length according to the format and never shortens it.
        /// For example, segment (5, Zeros) turns "42" into "00042", and (4, UpperLeft) turns "ab"
        /// into "AB  ".
        /// </summary>
        private string Justify(string origin, int segmentIdx)
        {
            var frmt = pnSegments[segmentIdx].Item2;
            var len = pnSegments[segmentIdx].Item1;
            var newValue = isUpper(frmt) ? origin.ToUpper() : origin;

            switch(frmt)
            {
                case Format.Left:
                case Format.UpperLeft:
                    while (newValue.Length < len)
                        newValue = newValue + " ";
                    break;
                case Format.Right:
                case Format.UpperRight:
                    while (newValue.Length < len)
                        newValue = newValue.Insert(0, " ");
                    break;
                case Format.Zeros:
                case Format.UpperZeros:
                    while (newValue.Length < len)
                        newValue = newValue.Insert(0, "0");
                    break;
            }
            return newValue;
        }
        /// <summary>
        /// Joins the justified boxes in order. The final Trim drops leading padding of a Right
        /// segment at the front and trailing padding of a Left segment at the end, but keeps
        /// padding between segments, e.g. (4, Left) "AB" plus (3, Zeros) "7" gives "AB  007".
        /// Without segments the first box's text is returned, trimmed.
        /// </summary>
        private string FormatPartno()
        {
            string retValue = "";
            if (pnSegments.Count == 0)
                retValue = txtPart1.Text;
            else
            {
                if (pnSegments.Count > 0)
                    retValue += Justify(txtPart1.Text.Trim(), 0);

                if (pnSegments.Count > 1)
                    retValue += Justify(txtPart2.Text.Trim(), 1);

                if (pnSegments.Count > 2)
                    retValue += Justify(txtPart3.Text.Trim(), 2);

                if (pnSegments.Count > 3)
                    retValue += Justify(txtPart4.Text.Trim(), 3);

                if (pnSegments.Count > 4)
                    retValue += Justify(txtPart5.Text.Trim(), 4);
            }
            return retValue.Trim();
        }

        public string PartNumber
        {
            get {

                // Rebuilt from the boxes on each read, so it always reflects the current text.
                return FormatPartno(); 
            
            }
            set
            {
                // A null or empty value leaves the boxes untouched.
                if (string.IsNullOrEmpty(value))
                    return;

                value = value.Trim();

                List<string> splitValue = new List<string>();

                int vLen = 0;
                // Cuts the trimmed value into consecutive pieces of each segment's length. Pieces
                // after the value runs out are empty, and text beyond the total length is
                // discarded. For example, lengths 4,3 split "AB  007" into "AB  " and "007", and
                // split "AB" into "AB" and "".
                foreach (var segment in pnSegments)
                {
                    string ptN = value.Substring(0, segment.Item1 > value.Length ? value.Length : segment.Item1);
                    splitValue.Add(ptN);
                    value = value.Substring(ptN.Length, value.Length - ptN.Length);
                    vLen += segment.Item1;
                }

                // Without segments the whole value goes into the first box.
                if (splitValue.Count == 0)
                    txtPart1.Text = value;
                else
                    txtPart1.Text = splitValue[0];

                if (splitValue.Count > 1)
                    txtPart2.Text = splitValue[1];
                if (splitValue.Count > 2)
                    txtPart3.Text = splitValue[2];
                if (splitValue.Count > 3)
                    txtPart4.Text = splitValue[3];
                if (splitValue.Count > 4)
                    txtPart5.Text = splitValue[4];
            }
        }

        public string Process
        {
            get { return spc ? null :  cboProc.Text.Trim(); }
            set 
            {
                if (string.IsNullOrEmpty(value))
                    return;
                // Matches the loaded items without regard to case; an unknown value leaves the
                // current selection as it is.
                var existing = cboProc.Items.Cast<object>().Where(x => x.ToString().ToUpper() == value.ToUpper()).FirstOrDefault();
                if (existing != null)
                {
                    cboProc.SelectedItem = existing;
                }
            }
        }

        /// <summary>
        /// Returns at once unless HILWin.Passed(HILType.Engineering) is true. It then prompts until
        /// the name is non-blank and not already in the process table, or until the prompt is
        /// cancelled. Finally it opens EditDProcDlg for the name and adds it, selected, at the top
        /// of the list.
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            if (!HILWin.Passed(HILType.Engineering))
                return;
            string itemName = cfg.GetStr(CfgItem.proclabel);
            string itemNew = HSIStrings.GetResourceString(Properties.Resources.NewItem, itemName);
            string process = Process;
            InputBoxDlg dlg = new InputBoxDlg(itemNew, itemNew, process, true, cfg.GetInt(CfgItem.expanded_db_pd));
            bool good = false;
            while (!good)
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    process = dlg.NewValue().Trim();
                    // A blank name reopens the prompt without any message.
                    if (process == "")
                        continue;
                    if (ProcessExists(process))
                        HSIMsg.Show(HSIStrings.GetResourceString(Properties.Resources.ItemAlreadyExists, itemName, process));
                    else
                        good = true;
                }
                else
                    return;
            }
            // The name is added to the list after EditDProcDlg closes, whatever that dialog
            // returns.
            DMSStandard std = new DMSStandard(ado, cfg, process);
            EditDProcDlg epd = new EditDProcDlg(std, true, false, cfg, process);
            epd.ShowDialog();
            cboProc.Items.Insert(0, process);
            cboProc.SelectedIndex = 0;
        }

        private bool ProcessExists(string process)
        {
            if (!string.IsNullOrEmpty(process))
            {
                // The name passes through ado.FixQuotes before going into the quoted filter; the
                // process counts as existing only when exactly one row matches.
                string testWhere = "PROCESS = '" + ado.FixQuotes(process) + "'";
                string psTable = cfg.GetTable(TableName.Dproc);
                return ado.ExecuteCount("PROCESS", psTable, testWhere) == 1;
            }
            return false;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Hide();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Checks the part number first, then, outside spc mode, a selected process; a failure
            // shows a message, focuses the field and keeps the dialog open.
            if (PartNumber.Length == 0)
            {
                HSIMsg.Show(HSIStrings.GetResourceString(SysAdmin.PleaseEnter, lblPart.Text));
                txtPart1.Focus();
            }
            else if (!spc && cboProc.SelectedIndex == -1)
            {
                HSIMsg.Show(HSIStrings.GetResourceString(SysAdmin.PleaseSelect, lblProc.Text));
                cboProc.Focus();
            }
            else
            {
                DialogResult = DialogResult.OK;
                // Setting DialogResult ends ShowDialog; the form is only hidden, so the caller can
                // still read PartNumber, Process and AddToPriority from it.
                Hide();
            }
        }
    }
}

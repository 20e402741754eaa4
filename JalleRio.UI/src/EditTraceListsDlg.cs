/*
 * A Windows Forms dialog for editing traceability labels (left list) and the allowed values of the
 * selected label (right list), plus per-label display, restrict and require flags. The constructor
 * reads three flag strings from the configuration, pads each to 48 one-character entries and keeps
 * copies of them, then loads the label rows from cfg. Label and value edits go to storage at once,
 * through DRANERELTrace and Portal calls, and the lists are then reloaded from cfg. The checkbox
 * flags are only changed in memory; when the form closes they are audited against the copies and
 * written back to the configuration.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using JalleRio.Properties;
using JalleRio.Retrieval;
using System.Drawing;
using System.Linq;

namespace JalleRio
{
    public class EditTraceListsDlg : Form
    {
        /// <summary>
        /// One entry per label row: "X" means the label is not displayed and anything else means it
        /// is. Stays at least 48 entries long after need48Chars.
        /// </summary>
        private List<string> traceOnOff = new List<string>();
        /// <summary>
        /// Snapshot taken at load time; doAuditTrail compares it with traceOnOff on close to decide
        /// which audit entries to write.
        /// </summary>
        private List<string> oldTraceOnOff;

        /// <summary>
        /// One entry per label row: "1" means restrict to list and " " means not set.
        /// </summary>
        private List<string> dRestricts = new List<string>();
        private List<string> oldDRestricts;

        /// <summary>
        /// One entry per label row: "1" means an entry is required and " " means not set.
        /// </summary>
        private List<string> dRequires = new List<string>();
        private List<string> oldDRequires;

        private List<int> traceNums = new List<int>();
        /// <summary>
        /// Maps a trace number to its label text. It is refilled from cfg whenever the left list is
        /// rebuilt.
        /// </summary>
        private Dictionary<int, string> traceDict = new Dictionary<int, string>();

        private IContainer components = null;

        private ListBox lstLabels;
        private Label lblLabel;
        private Label lblValues;
        private ListBox lstTrace;
        private CheckBox chkTrace;
        private TextBox lblFieldLength;
        private Button btnNew;
        private Button btnEdit;
        private Button btnEditVal;
        private Button btnNewVal;
        private Button btnDelete;
        private GroupBox grpDMS;
        private CheckBox chkRequire;
        private CheckBox chkRestrict;

        /// <summary>
        /// show the dialog with no concern for which trace list is active
        /// </summary>
        /// <param name="hideDMS">this method to make dms check boxes invisible</param>
        public EditTraceListsDlg(bool hideDMS)
            : this(hideDMS, -1)
        {
        }

        /// <summary>
        /// Display the list box with what is in the selected index to the left
        /// </summary>
        /// <param name="JumpToTraceIndex">Index of defined trace level to jump to.</param>
        public EditTraceListsDlg(int JumpToTraceIndex)
            : this(false, -1)
        {
            // Out-of-range indexes are ignored, so the selection the main constructor made on row
            // 0 stays.
            if (JumpToTraceIndex > -1 && JumpToTraceIndex < lstLabels.Items.Count)
            {
                lstLabels.SelectedIndex = JumpToTraceIndex;
            }

        }

        /// <summary>
        /// Configuration shared by every load and save in this dialog. It is either a separately
        /// loaded configuration or the application's current one.
        /// </summary>
        private DRANERELCfg cfg = null;

        public EditTraceListsDlg(bool hideDMS, short configID)
        {
            InitializeComponent();
            // A non-negative configID loads that configuration; both shorter constructors pass -1,
            // so they edit Main.Config().
            if (configID >= 0)
            {
                cfg = new DRANERELCfg(Main.ADO(), configID, Main.DB, Main.Paths);
            }
            else
            {
                cfg = Main.Config();
            }

            // Each character of the stored string becomes one list entry, so "X X" gives ["X","
            // ","X"] before padding.
            String tmpListStr = cfg.GetCfgStr(CfgItem.traceonoff);
            foreach (char ch in tmpListStr)
            {
                traceOnOff.Add(ch.ToString());
            }
            // Padding must happen before the first selection below, because selecting a row fires
            // updateCheckBoxes, which indexes these lists by row position.
            traceOnOff = need48Chars(traceOnOff);
            // A separate copy, so later checkbox clicks change only traceOnOff and not the
            // snapshot used for auditing.
            oldTraceOnOff = new List<string>(traceOnOff);

            tmpListStr = cfg.GetCfgStr(CfgItem.drestricts);
            foreach (char ch in tmpListStr)
            {
                dRestricts.Add(ch.ToString());
            }
            dRestricts = need48Chars(dRestricts);
            oldDRestricts = new List<string>(dRestricts);

            tmpListStr = cfg.GetCfgStr(CfgItem.drequires);
            foreach (char ch in tmpListStr)
            {
                dRequires.Add(ch.ToString());
            }
            dRequires = need48Chars(dRequires);
            oldDRequires = new List<string>(dRequires);

            // load the sequences we are using
            traceNums = cfg.DefinedTrace(true);  // that is, is on
            // Only trace numbers that DefinedTrace(true) returns get a dictionary entry, and the
            // same numbers then drive the rows below.
            foreach (int num in traceNums)
            {
                traceDict[num] = cfg.TraceLabel(num);
            }

            // load the left column.  These are Trace1, Trace2, Trace3, etc.
            ListItem li = null;
            foreach (int index in traceNums)
            {
                li = new ListItem(traceDict[index], index);
                lstLabels.Items.Add(li);
            }
            // we are gauranteed that at least one will be drawn out.
            lstLabels.SelectedItem = lstLabels.Items[0];

            // Setting SelectedItem above already fires lstLabels_SelectedIndexChanged through the
            // handler wired in InitializeComponent. These calls refresh the same views again.
            updateRightList();
            updateLengthLabel();

            // no group editing abilities for mere mortals!
            if (!HILWin.Passed(HILType.M_TraceGroup))
            {
                hideDMS = true;
                btnDelete.Enabled = false;
                btnNew.Enabled = false;
                btnNewVal.Enabled = false;
                btnEdit.Enabled = false;
                btnEditVal.Enabled = false;
                chkTrace.Enabled = false;
                lstLabels.DoubleClick -= new EventHandler(lstLabels_DoubleClick);
                lstTrace.DoubleClick -= new EventHandler(lstTrace_DoubleClick);
            }

            // Hiding the group moves Close up to the group's old top edge and shrinks the form to
            // 45 pixels below that button.
            if (hideDMS)
            {
                grpDMS.Visible = false;
                btnOK.Top = grpDMS.Top;
                Height = btnOK.Bottom + 45;
            }

            lstLabels.Focus();
        }

        /// <summary>
        /// Hides the label-editing controls and lengthens the label list by 110 pixels into the
        /// freed space. Because btnEdit is then invisible, btnEdit_Click also returns early on a
        /// double-click.
        /// </summary>
        public void disableEditBtns()
        {
            btnEdit.Visible = false;
            btnNew.Visible = false;
            chkTrace.Visible = false;

            lstLabels.Height += 110;
        }

        private void btnNew_Click(object sender, EventArgs e)
        {
            // The new label takes the next trace number. With 48 rows present, count is 49 and the
            // method stops with the limit message.
            int count = lstLabels.Items.Count + 1;
            if (count > 48)
            {
                DRANERELMsg.Show(DlgStr.TooManyTrace);
                return;
            }

            EditTraceFieldTextDlg dlg = new EditTraceFieldTextDlg("", DlgStr.NewTraceField, DRANERELStrings.GetResourceString(DlgStr.NewTraceFieldPrompt, count.ToString()), false, this, false);
            string newText = string.Empty;
            bool ok = false;
            // Loops until the name is unique among the labels and contains no comma or apostrophe;
            // Cancel leaves without changes.
            while (!ok)
            {
                // get the new name
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    newText = dlg.getText();
                }
                else
                {
                    return;
                }

                // verify not a repeat
                ok = !dupValsExistLeftCol(newText, -1);

                // verify that no bad chars are in it
                if (ok)
                {
                    if (!newText.Contains(",") && !newText.Contains("'"))
                    {
                        ok = true;
                    }
                    else
                    {
                        ok = false;
                        DRANERELMsg.Show(CfgStr.BadTraceChar);
                    }
                }
            }
            if (newText.Length > 0)
            {
                DRANERELTrace Trace = new DRANERELTrace(Main.ADO(), cfg);

                object[] parms = { Trace, count, newText };
                // Stores the new label through the portal, using the trace object, the new trace
                // number and the text.
                Portal.PortalMethod(PortalType.HNTraceLabelInsert, "trcti", parms);

                // The added row only moves the selection to the new last position; updateLeftList
                // then clears and reloads lstLabels from cfg and reselects that index.
                lstLabels.Items.Add(new ListItem("test", 1));
                lstLabels.SelectedIndex = lstLabels.Items.Count - 1;
                updateLeftList("");
            }
        }

        private void btnEdit_Click(object sender, EventArgs e)
        {
            // Guards the double-click path, which calls this handler even when disableEditBtns has
            // hidden the button.
            if (!btnEdit.Visible) return;
            if (lstLabels.SelectedIndex == -1)
            {
                DRANERELMsg.Show(DlgStr.SelectItem);
                return;
            }

            // what is happening here
            string oldText = lstLabels.SelectedItem.ToString();
            string newText = lstLabels.SelectedItem.ToString();

            // get the data number for the trace sequence
            int traceNum = (int)((ListItem)lstLabels.Items[lstLabels.SelectedIndex]).Data();

            // display the edit box.
            EditTraceFieldTextDlg dlg = new EditTraceFieldTextDlg(oldText, DRANERELStrings.GetResourceString(DlgStr.EditTraceLabel, traceNum.ToString()), DRANERELStrings.GetResourceString(DlgStr.TraceLabel, traceNum.ToString()), false, this, false);
            string temp = string.Empty;
            bool ok = false;
            while (!ok)
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    temp = dlg.getText();
                }
                else
                {
                    return;
                }

                int index = lstLabels.SelectedIndex;

                // Passing the row's own index lets the label keep its current text without being
                // reported as a repeat.
                ok = !dupValsExistLeftCol(temp, index);
                if (ok)
                {
                    if (!temp.Contains(",") && !temp.Contains("'"))
                    {
                        ok = true;

                        AuditType type = AuditType.Configuration;
                        // The audit entry records the row position (SelectedIndex + 1) with the
                        // old and new text. It is written as soon as the text passes both checks.
                        Main.Audit().WriteChange(type, Main.User().UserValue(UserItem.ID), Main.User().UserValue(UserItem.Initials), Main.DB.ConfigTableName, DRANERELStrings.GetResourceString(Resources.audittraceconfigkey, Main.User().UserValue(UserItem.Initials)), DRANERELStrings.GetResourceString(Resources.audittraceeditdata, (lstLabels.SelectedIndex + 1).ToString(), oldText, temp));
                    }
                    else
                    {
                        ok = false;
                        DRANERELMsg.Show(CfgStr.BadTraceChar);
                    }
                }
            }

            // A cancelled dialog returns earlier, so this skips only empty or unchanged text.
            if (temp.Length > 0 && temp != oldText)
            {
                string Table = cfg.GetCfgStr(CfgItem.TraceCfgDataTable);

                DRANERELTrace Trace = new DRANERELTrace(Main.ADO(), cfg);

                //catch the case when label did not exsist
                if (oldText == Resources.NotSet + traceNum.ToString())
                {
                    oldText = "";
                }

                Trace.UpdateTraceLabel(Main.ConfigStorage, cfg.ID, traceNum, oldText, temp, Table);

                // update left
                lstLabels.Items[traceNum - 1] = new ListItem(temp, traceNum);
                lstLabels.SelectedIndex = traceNum - 1;

                string newTrace = "";
                // This joins the first six labels with "|" and drops the leading bar, giving
                // "A|B|C|D|E|F" for updateLeftList. Fewer parts are joined when fewer labels are listed.
                for (int i = 0; i < 6 && i < lstLabels.Items.Count; i++)
                {
                    newTrace += "|" + lstLabels.Items[i].ToString();
                }
                newTrace = newTrace.Substring(1);
                updateLeftList(newTrace);
            }
        }

        /// <summary>
        /// Replaces one value of the selected label, then reloads the configuration and the value
        /// list.
        /// </summary>
        private void btnEditVal_Click(object sender, EventArgs e)
        {
            if (lstTrace.SelectedIndex == -1)
            {
                DRANERELMsg.Show(DlgStr.SelectItem);
                return;
            }

            // what is happening here
            string oldText = lstTrace.SelectedItem.ToString();
            string label = lstLabels.SelectedItem.ToString();
            int traceNum = (int)((ListItem)lstLabels.Items[lstLabels.SelectedIndex]).Data();

            // display the edit box.
            EditTraceFieldTextDlg dlg = new EditTraceFieldTextDlg(oldText, DRANERELStrings.GetResourceString(DlgStr.EditTraceValue, label), label, false, this, true);
            string newText = string.Empty;
            // If the dialog is cancelled, newText stays empty; dupValsExist returns false for
            // empty input and the length check below skips the update.
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                newText = dlg.getText();
            }

            // dupValsExist skips the selected row, so the value being edited is not compared with
            // itself.
            if (dupValsExist(newText))
            {
                return;
            }
            if (newText.Length > 0 && newText != oldText)
            {
                string Table = cfg.GetTable(TableName.Traceprimst);

                DRANERELTrace Trace = new DRANERELTrace(Main.ADO(), cfg);

                object[] parms = { Trace, traceNum, oldText, newText, Table };
                Portal.PortalMethod(PortalType.HNTraceValueUpdate, "trcvu", parms);

                Main.resetConfig();
                updateRightList();
            }
        }

        /// <summary>
        /// Deletes the selected value at once, with no confirmation in this method, then reloads
        /// the configuration and the value list.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (lstTrace.SelectedIndex == -1)
            {
                DRANERELMsg.Show(DlgStr.SelectItem);
                return;
            }

            // set up for what has to happen
            string oldText = lstTrace.SelectedItem.ToString();
            int traceNum = (int)((ListItem)lstLabels.Items[lstLabels.SelectedIndex]).Data();
            string Table = cfg.GetTable(TableName.Traceprimst);

            DRANERELTrace Trace = new DRANERELTrace(Main.ADO(), cfg);

            object[] parms = { Trace, traceNum, oldText, Table };
            Portal.PortalMethod(PortalType.HNTraceValueDelete, "trcvd", parms);

            Main.resetConfig();
            updateRightList();

        }

        /// <summary>
        /// Reads the selected label without checking for -1; the constructor always selects row 0,
        /// so a row is normally selected.
        /// </summary>
        private void btnNewVal_Click(object sender, EventArgs e)
        {
            string label = lstLabels.SelectedItem.ToString();
            int traceNum = (int)((ListItem)lstLabels.Items[lstLabels.SelectedIndex]).Data();

            EditTraceFieldTextDlg dlg = new EditTraceFieldTextDlg("", DRANERELStrings.GetResourceString(DlgStr.NewTraceValue, label), label, true, this, true);
            string newVal = string.Empty;
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                newVal = dlg.getText();
                addTraceValue(newVal);
            }
        }

        /// <summary>
        /// Note the inverted coding: a checked box stores " " (displayed) and an unchecked box
        /// stores "X" (hidden).
        /// </summary>
        private void chkTrace_Click(object sender, EventArgs e)
        {
            if (lstLabels.SelectedIndex > -1)
            {
                int index = lstLabels.SelectedIndex;
                if (chkTrace.Checked)
                {
                    traceOnOff[index] = " ";
                }
                else
                {
                    traceOnOff[index] = "X";
                }
            }
        }

        private void chkRestrict_Click(object sender, EventArgs e)
        {
            if (lstLabels.SelectedIndex > -1)
            {
                int index = lstLabels.SelectedIndex;
                if (chkRestrict.Checked)
                {
                    dRestricts[index] = "1";
                }
                else
                {
                    dRestricts[index] = " ";
                }
            }

            // Runs after the flag is stored, so a label set to restrict with no values gets a
            // warning; the flag is still kept.
            restrictErrors();
        }

        private void chkRequire_Click(object sender, EventArgs e)
        {
            if (lstLabels.SelectedIndex > -1)
            {
                int index = lstLabels.SelectedIndex;
                if (chkRequire.Checked)
                {
                    dRequires[index] = "1";
                }
                else
                {
                    dRequires[index] = " ";
                }
            }
        }

        private void restrictErrors()
        {
            if (chkRestrict.Checked && lstTrace.Items.Count == 0 && lstLabels.SelectedIndex > -1)
            {
                DRANERELMsg.Show(DRANERELStrings.GetResourceString(DlgStr.RestrictError, lstLabels.SelectedItem.ToString()));
            }
        }

        /// <summary>
        /// Adds trace value.
        /// </summary>
        /// <param name="newValue">String value to add.</param>
        public void addTraceValue(string newValue)
        {
            if (newValue.Length == 0)
                return;
            // dupValsExist skips the selected row, so the selection is cleared for the check and
            // compares the new value with every row; it is then restored for later use.
            int selected = lstTrace.SelectedIndex;
            lstTrace.SelectedIndex = -1;
            bool dup = dupValsExist(newValue);
            lstTrace.SelectedIndex = selected;
            if (dup)
            {
                return;
            }
            // The value is stored under the trace number of the selected label row, not under its
            // position.
            int traceNum = (int)((ListItem)lstLabels.Items[lstLabels.SelectedIndex]).Data();

            DRANERELTrace Trace = new DRANERELTrace(Main.ADO(), cfg);

            object[] parms = { Trace, traceNum, newValue };
            Portal.PortalMethod(PortalType.HNTraceValueInsert, "trcvi", parms);

            Main.resetConfig();
            updateRightList();
        }

        /// <summary>
        /// Reports true and shows a message when s matches a value in lstTrace other than the
        /// selected row. Empty input never counts as a duplicate.
        /// </summary>
        private bool dupValsExist(string s)
        {
            if (s.Length == 0)
                return false;
            // The second label row has a one-character field (see updateLengthLabel), so only
            // first characters are compared: "Apple" matches an existing "Axe".
            if (lstLabels.SelectedIndex == 1)
            {
                s = s[0].ToString();
                for (int j = 0; j < lstTrace.Items.Count; j++)
                {
                    if (lstTrace.SelectedIndex != j && lstTrace.Items[j].ToString()[0].ToString() == s)
                    {
                        DRANERELMsg.Show(DlgStr.NoRepeats);
                        return true;
                    }
                }
            }
            else
            {
                for (int j = 0; j < lstTrace.Items.Count; j++)
                {
                    if (lstTrace.SelectedIndex != j && lstTrace.Items[j].ToString() == s)
                    {
                        DRANERELMsg.Show(DlgStr.NoRepeats);
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true when any label other than the one at index has exactly the text s. Pass -1
        /// to compare against all labels.
        /// </summary>
        private bool dupValsExistLeftCol(string s, int index)
        {
            for (int j = 0; j < lstLabels.Items.Count; j++)
            {
                if (lstLabels.Items[j].ToString() == s && j != index)
                {
                    DRANERELMsg.Show(DlgStr.RepeatLabel);
                    return true;
                }
            }

            return false;
        }

        private void lstLabels_SelectedIndexChanged(object sender, EventArgs e)
        {
            updateRightList();
            updateLengthLabel();
            updateCheckBoxes();
        }

        /// <summary>
        /// Reloads the values of the selected label from storage and tries to keep the same row
        /// position highlighted.
        /// </summary>
        private void updateRightList()
        {
            if (lstLabels.SelectedIndex > -1)
            {
                int index = this.lstTrace.SelectedIndex;
                lstTrace.Items.Clear();

                int traceNum = (int)((ListItem)lstLabels.Items[lstLabels.SelectedIndex]).Data();

                DRANERELTrace Trace = new DRANERELTrace(Main.ADO(), cfg);

                var lookups = Trace.GetTraceList(traceNum);
                lstTrace.Items.AddRange(lookups.ToArray());

                // try to hilite the line that was at the same place as this one
                if (index < 0)
                {
                    index = 0;
                }
                // Clamps the old position to the new list: old index 5 with 3 values gives index
                // 2. An empty list leaves nothing selected.
                if (index >= lstTrace.Items.Count)
                {
                    index = lstTrace.Items.Count - 1;
                }
                if (lstTrace.Items.Count > 0)
                {
                    lstTrace.SelectedIndex = index;
                }
            }
        }

        private void updateLeftList(string newTrace)
        {
            // Makes cfg reload its labels, given the "A|B|C" form built in btnEdit_Click or ""
            // after an insert, before DefinedTrace and TraceLabel are read again.
            cfg.resetTrace(newTrace);
            int index = lstLabels.SelectedIndex;
            lstLabels.Items.Clear();

            // load the sequences we are using
            traceNums = cfg.DefinedTrace(true);  // that is, is on
            foreach (int num in traceNums)
            {
                traceDict[num] = cfg.TraceLabel(num);
            }

            // load the left column.  These are Trace1, Trace2, Trace3, etc.
            ListItem li = null;
            foreach (int num in traceNums)
            {
                li = new ListItem(traceDict[num], num);
                lstLabels.Items.Add(li);
            }

            // try to hilite the line that was at the same place as this one
            if (index < 0)
            {
                index = 0;
            }

            // Reselects the previous position. Unlike updateRightList, the index is not capped at
            // the new row count.
            if (lstLabels.Items.Count > 0)
            {
                lstLabels.SelectedIndex = index;
            }
        }

        private void updateLengthLabel()
        {
            if (lstLabels.SelectedIndex != -1)
            {
                // Row position 1 is shown as a fixed one-character field; other rows show the
                // length from Main.Config() item expanded_db_u, with the trace number as an
                // ordinal.
                if (lstLabels.SelectedIndex == 1)
                {
                    lblFieldLength.Text = DRANERELStrings.GetResourceString(DlgStr.TraceFieldLength, "2nd", "1", "character");
                }
                else
                {
                    string aString = makeNumberOrdinal(((ListItem)lstLabels.Items[lstLabels.SelectedIndex]).Data().ToString());
                    lblFieldLength.Text = DRANERELStrings.GetResourceString(DlgStr.TraceFieldLength, aString, Main.Config().GetInt(CfgItem.expanded_db_u).ToString(), "characters");
                }
            }
        }

        /// <summary>
        /// Clears all three boxes, then checks each one from the flag lists at the selected row
        /// position. Setting Checked here does not fire the Click handlers, so the lists are not
        /// changed.
        /// </summary>
        private void updateCheckBoxes()
        {
            int index = lstLabels.SelectedIndex;
            if (index > -1)
            {
                chkTrace.Checked = false;
                chkRequire.Checked = false;
                chkRestrict.Checked = false;

                if (traceOnOff[index] != "X")
                {
                    chkTrace.Checked = true;
                }
                if (dRequires[index] != " ")
                {
                    chkRequire.Checked = true;
                }
                if (dRestricts[index] != " ")
                {
                    chkRestrict.Checked = true;
                }
            }
        }

        /// <summary>
        /// Adds an English ordinal suffix from the last digit: "1" gives "1st", "22" gives "22nd",
        /// "13" gives "13th". Only the exact strings 11, 12 and 13 get "th" regardless of last
        /// digit. Null is returned unchanged.
        /// </summary>
        private string makeNumberOrdinal(string s)
        {
            if (s != null)
            {
                if (s == "11" || s == "12" || s == "13")
                {
                    return s + "th";
                }

                switch (s[s.Length - 1].ToString())
                {
                    case "1":
                        return s + "st";
                    case "2":
                        return s + "nd";
                    case "3":
                        return s + "rd";
                    default:
                        return s + "th";
                }
            }

            return s;
        }

        /// <summary>
        /// Pads the given list in place with " " up to 48 entries and returns the same list. Longer
        /// lists are left as they are.
        /// </summary>
        private List<string> need48Chars(List<string> inList)
        {
            while (inList.Count < 48)
            {
                inList.Add(" ");
            }
            return inList;
        }

        private void lstLabels_DoubleClick(object sender, EventArgs e)
        {
            btnEdit_Click(sender, e);
        }

        private void lstTrace_DoubleClick(object sender, EventArgs e)
        {
            btnEditVal_Click(sender, e);
        }

        /// <summary>
        /// Runs after FormClosing has saved the flags, so cfg and the application configuration
        /// reload with the saved values.
        /// </summary>
        private void EditTraceListsDlg_FormClosed(object sender, FormClosedEventArgs e)
        {
            cfg.resetTrace("");
            Main.resetConfig();
        }

        /// <summary>
        /// Every way of closing the dialog, including Close, Esc and the title bar, passes through
        /// here, so flag changes are always written.
        /// </summary>
        private void EditTraceListsDlg_FormClosing(object sender, FormClosingEventArgs e)
        {
            saveCheckBoxesToDatabase();
        }
        /// <summary>
        /// Auditing comes first, while the old snapshots can still be compared with the edited
        /// lists.
        /// </summary>
        private void saveCheckBoxesToDatabase()
        {
            // do auditing now
            doAuditTrail();

            // save the Q trace items
            string trace = string.Join("", traceOnOff.ToArray());
            // When no label is hidden, an empty string is stored instead of a run of spaces. The
            // same applies to the two lists below when no "1" is present.
            if (!trace.Contains("X"))
            {
                trace = "";
            }
            cfg.Update(cfg.ID, CfgItem.traceonoff, trace);

            // save the dms restrict list
            trace = string.Join("", dRestricts.ToArray());
            if (!trace.Contains("1"))
            {
                trace = "";
            }
            cfg.Update(cfg.ID, CfgItem.drestricts, trace);

            // save the required to enter list
            trace = string.Join("", dRequires.ToArray());
            if (!trace.Contains("1"))
            {
                trace = "";
            }
            cfg.Update(cfg.ID, CfgItem.drequires, trace);
        }

        private void doAuditTrail()
        {
            AuditType type = AuditType.Configuration;
            // Walks every padded position (48 or more) and writes one audit entry for each flag
            // whose value changed, using position i + 1 in the text.
            for (int i = 0; i < oldTraceOnOff.Count; i++)
            {
                string key = DRANERELStrings.GetResourceString(DlgStr.auditTraceKey, (i+1).ToString());

                //QTrace check
                string oldValue = oldTraceOnOff[i];
                string newValue = traceOnOff[i];
                if (oldValue != newValue)
                {
                    // For the display flag, "X" means unchecked; for the two DMS flags below, "1"
                    // means checked.
                    oldValue = oldValue.Contains("X") ? DlgStr.Unchecked : DlgStr.Checked;
                    newValue = newValue.Contains("X") ? DlgStr.Unchecked : DlgStr.Checked;

                    string data = DRANERELStrings.GetResourceString(DlgStr.auditTraceDisplay, (i + 1).ToString(), oldValue, newValue);
                    Main.Audit().WriteChange(type, Main.User().UserValue(UserItem.ID), Main.User().UserValue(UserItem.Initials), Main.DB.ConfigTableName, key, data);
                }

                //DMS Require check
                oldValue = oldDRequires[i];
                newValue = dRequires[i];
                if (oldValue != newValue)
                {
                    oldValue = oldValue.Contains("1") ? DlgStr.Checked : DlgStr.Unchecked;
                    newValue = newValue.Contains("1") ? DlgStr.Checked : DlgStr.Unchecked;

                    string data = DRANERELStrings.GetResourceString(DlgStr.auditTraceRequire, (i + 1).ToString(), oldValue, newValue);
                    Main.Audit().WriteChange(type, Main.User().UserValue(UserItem.ID), Main.User().UserValue(UserItem.Initials), Main.DB.ConfigTableName, key, data);
                }

                //Restrict to list check
                oldValue = oldDRestricts[i];
                newValue = dRestricts[i];
                if (oldValue != newValue)
                {
                    oldValue = oldValue.Contains("1") ? DlgStr.Checked : DlgStr.Unchecked;
                    newValue = newValue.Contains("1") ? DlgStr.Checked : DlgStr.Unchecked;

                    string data = DRANERELStrings.GetResourceString(DlgStr.auditTraceRestrict, (i + 1).ToString(), oldValue, newValue);
                    Main.Audit().WriteChange(type, Main.User().UserValue(UserItem.ID), Main.User().UserValue(UserItem.Initials), Main.DB.ConfigTableName, key, data);
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases designer components, if any, before the base form disposes its controls.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private Button btnOK;
        private HelpProvider helpProvider;

        /// <summary>
        /// Builds and wires the controls. Close has DialogResult.Cancel and is both AcceptButton
        /// and CancelButton, so Enter and Esc both close the form and trigger the save in
        /// FormClosing.
        /// </summary>
        private void InitializeComponent()
        {
            lstLabels = new ListBox();
            lblLabel = new Label();
            lblValues = new Label();
            lstTrace = new ListBox();
            chkTrace = new CheckBox();
            lblFieldLength = new TextBox();
            btnNew = new Button();
            btnEdit = new Button();
            btnEditVal = new Button();
            btnNewVal = new Button();
            btnDelete = new Button();
            grpDMS = new GroupBox();
            chkRequire = new CheckBox();
            chkRestrict = new CheckBox();
            btnOK = new Button();
            helpProvider = new HelpProvider();
            grpDMS.SuspendLayout();
            SuspendLayout();
            // 
            // lstLabels
            // 
            lstLabels.FormattingEnabled = true;
            lstLabels.Location = new System.Drawing.Point(12, 28);
            lstLabels.Name = "lstLabels";
            lstLabels.Size = new Size(241, 147);
            lstLabels.TabIndex = 7;
            lstLabels.SelectedIndexChanged += new EventHandler(lstLabels_SelectedIndexChanged);
            lstLabels.DoubleClick += new EventHandler(lstLabels_DoubleClick);
            // 
            // lblLabel
            // 
            lblLabel.AutoSize = true;
            lblLabel.Location = new System.Drawing.Point(9, 12);
            lblLabel.Name = "lblLabel";
            lblLabel.Size = new Size(114, 13);
            lblLabel.TabIndex = 1;
            lblLabel.Text = "Traceability Labels";
            // 
            // lblValues
            // 
            lblValues.AutoSize = true;
            lblValues.Location = new System.Drawing.Point(286, 12);
            lblValues.Name = "lblValues";
            lblValues.Size = new Size(138, 13);
            lblValues.TabIndex = 2;
            lblValues.Text = "Traceability List values";
            // 
            // lstTrace
            // 
            lstTrace.FormattingEnabled = true;
            lstTrace.HorizontalScrollbar = true;
            lstTrace.Location = new System.Drawing.Point(289, 28);
            lstTrace.Name = "lstTrace";
            lstTrace.Size = new Size(389, 147);
            lstTrace.Sorted = true;
            lstTrace.TabIndex = 8;
            lstTrace.DoubleClick += new EventHandler(lstTrace_DoubleClick);
            // 
            // chkTrace
            // 
            chkTrace.AutoSize = true;
            chkTrace.Location = new System.Drawing.Point(12, 181);
            chkTrace.Name = "chkTrace";
            chkTrace.Size = new Size(164, 17);
            chkTrace.TabIndex = 9;
            chkTrace.Text = "Display traceability label";
            chkTrace.UseVisualStyleBackColor = true;
            chkTrace.Click += new EventHandler(chkTrace_Click);
            // 
            // lblFieldLength
            // 
            lblFieldLength.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            lblFieldLength.Enabled = false;
            lblFieldLength.Location = new System.Drawing.Point(289, 179);
            lblFieldLength.Name = "lblFieldLength";
            lblFieldLength.Size = new Size(389, 20);
            lblFieldLength.TabIndex = 5;
            lblFieldLength.Text = "traceability field's length is";
            lblFieldLength.TextAlign = HorizontalAlignment.Center;
            // 
            // btnNew
            // 
            btnNew.Location = new System.Drawing.Point(12, 208);
            btnNew.Name = "btnNew";
            btnNew.Size = new Size(111, 30);
            btnNew.TabIndex = 0;
            btnNew.Text = "New...";
            btnNew.UseVisualStyleBackColor = true;
            btnNew.Click += new EventHandler(btnNew_Click);
            // 
            // btnEdit
            // 
            btnEdit.Location = new System.Drawing.Point(142, 208);
            btnEdit.Name = "btnEdit";
            btnEdit.Size = new Size(111, 30);
            btnEdit.TabIndex = 1;
            btnEdit.Text = "Edit...";
            btnEdit.UseVisualStyleBackColor = true;
            btnEdit.Click += new EventHandler(btnEdit_Click);
            // 
            // btnEditVal
            // 
            btnEditVal.Location = new System.Drawing.Point(429, 208);
            btnEditVal.Name = "btnEditVal";
            btnEditVal.Size = new Size(111, 30);
            btnEditVal.TabIndex = 3;
            btnEditVal.Text = "Edit...";
            btnEditVal.UseVisualStyleBackColor = true;
            btnEditVal.Click += new EventHandler(btnEditVal_Click);
            // 
            // btnNewVal
            // 
            btnNewVal.Location = new System.Drawing.Point(289, 208);
            btnNewVal.Name = "btnNewVal";
            btnNewVal.Size = new Size(111, 30);
            btnNewVal.TabIndex = 2;
            btnNewVal.Text = "New...";
            btnNewVal.UseVisualStyleBackColor = true;
            btnNewVal.Click += new EventHandler(btnNewVal_Click);
            // 
            // btnDelete
            // 
            btnDelete.Location = new System.Drawing.Point(567, 208);
            btnDelete.Name = "btnDelete";
            btnDelete.Size = new Size(111, 30);
            btnDelete.TabIndex = 4;
            btnDelete.Text = "Delete...";
            btnDelete.UseVisualStyleBackColor = true;
            btnDelete.Click += new EventHandler(btnDelete_Click);
            // 
            // grpDMS
            // 
            grpDMS.Controls.Add(chkRequire);
            grpDMS.Controls.Add(chkRestrict);
            grpDMS.Location = new System.Drawing.Point(12, 253);
            grpDMS.Name = "grpDMS";
            grpDMS.Size = new Size(666, 88);
            grpDMS.TabIndex = 12;
            grpDMS.TabStop = false;
            grpDMS.Text = "DMS data entry options";
            // 
            // chkRequire
            // 
            chkRequire.AutoSize = true;
            chkRequire.Location = new System.Drawing.Point(22, 53);
            chkRequire.Name = "chkRequire";
            chkRequire.Size = new Size(263, 17);
            chkRequire.TabIndex = 1;
            chkRequire.Text = "Require entry - value cannot be left blank";
            chkRequire.UseVisualStyleBackColor = true;
            chkRequire.Click += new EventHandler(chkRequire_Click);
            // 
            // chkRestrict
            // 
            chkRestrict.AutoSize = true;
            chkRestrict.Location = new System.Drawing.Point(22, 30);
            chkRestrict.Name = "chkRestrict";
            chkRestrict.Size = new Size(370, 17);
            chkRestrict.TabIndex = 0;
            chkRestrict.Text = "Restrict to list - the user may only select a value from the list";
            chkRestrict.UseVisualStyleBackColor = true;
            chkRestrict.Click += new EventHandler(chkRestrict_Click);
            // 
            // btnOK
            // 
            btnOK.DialogResult = DialogResult.Cancel;
            btnOK.Location = new System.Drawing.Point(291, 347);
            btnOK.Name = "btnOK";
            btnOK.Size = new Size(111, 30);
            btnOK.TabIndex = 5;
            btnOK.Text = "Close";
            btnOK.UseVisualStyleBackColor = true;
            // 
            // helpProvider
            // 
            helpProvider.HelpNamespace = "GainSeek.chm";
            // 
            // EditTraceListsDlg
            // 
            AcceptButton = btnOK;
            AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnOK;
            ClientSize = new System.Drawing.Size(692, 386);
            Controls.Add(btnOK);
            Controls.Add(grpDMS);
            Controls.Add(btnDelete);
            Controls.Add(btnEditVal);
            Controls.Add(btnNewVal);
            Controls.Add(btnEdit);
            Controls.Add(btnNew);
            Controls.Add(lblFieldLength);
            Controls.Add(chkTrace);
            Controls.Add(lstTrace);
            Controls.Add(lblValues);
            Controls.Add(lblLabel);
            Controls.Add(lstLabels);
            Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, (byte)(0));
            FormBorderStyle = FormBorderStyle.FixedDialog;
            helpProvider.SetHelpKeyword(this, "8029");
            helpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "EditTraceListsDlg";
            helpProvider.SetShowHelp(this, true);
            StartPosition = FormStartPosition.CenterParent;
            Text = "Traceability Labels and Lists";
            FormClosing += new FormClosingEventHandler(EditTraceListsDlg_FormClosing);
            FormClosed += new FormClosedEventHandler(EditTraceListsDlg_FormClosed);
            grpDMS.ResumeLayout(false);
            grpDMS.PerformLayout();
            ResumeLayout(false);
            PerformLayout();

        }
        #endregion
    }
}

/*
 * Shows a dialog where the user picks a first grouping level and, if wanted, a second one. Each
 * level is a time or label button, or a trace field chosen from a combo. The constructor parses a
 * "first|second" string, fills the button labels and both trace combos, and checks the matching
 * controls. prepValues2 then enables only the second-level buttons that suit the first-level
 * choice. Designer-wired event handlers call back into prepValues2, and the inPrep2 flag stops
 * them from re-entering it. The prep2Value field keeps the wanted second value across first-level
 * changes, and GetGroupBy builds the result string from whatever is checked.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    /// OK and Cancel close the form with the DialogResult set in the designer, and GetGroupBy gives
    /// the choice. At each level a value of 0 to 10 stands for a button, and a value of 1000 plus a
    /// trace index stands for a trace field.
    /// </summary>
    public class GroupBy : System.Windows.Forms.Form
    {
        /// <summary>
        /// Supplies trace labels, the list of defined trace fields and the integer settings read by
        /// includeTrace. It is set once in the constructor, before any code that uses it runs.
        /// </summary>
        private HSICfg cfg;
        private System.Windows.Forms.GroupBox grpTime;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.RadioButton rbTime10;
        private System.Windows.Forms.RadioButton rbTime9;
        private System.Windows.Forms.RadioButton rbTime8;
        private System.Windows.Forms.RadioButton rbTime7;
        private System.Windows.Forms.RadioButton rbTime6;
        private System.Windows.Forms.RadioButton rbTime5;
        private System.Windows.Forms.RadioButton rbTime4;
        private System.Windows.Forms.RadioButton rbTime3;
        private System.Windows.Forms.RadioButton rbTime2;
        private System.Windows.Forms.RadioButton rbTime1;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton rbTime0;
        private System.Windows.Forms.RadioButton rboTrace;
        private System.Windows.Forms.ComboBox cboTrace;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.HelpProvider helpProvider1;
        private System.Windows.Forms.GroupBox grp2Time;
        private System.Windows.Forms.ComboBox cbo2Trace;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.RadioButton rbo2Trace;
        private System.Windows.Forms.RadioButton rb2Time10;
        private System.Windows.Forms.RadioButton rb2Time9;
        private System.Windows.Forms.RadioButton rb2Time8;
        private System.Windows.Forms.RadioButton rb2Time7;
        private System.Windows.Forms.RadioButton rb2Time6;
        private System.Windows.Forms.RadioButton rb2Time5;
        private System.Windows.Forms.RadioButton rb2Time4;
        private System.Windows.Forms.RadioButton rb2Time3;
        private System.Windows.Forms.RadioButton rb2Time2;
        private System.Windows.Forms.RadioButton rb2Time1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.RadioButton rb2Time0;
        private System.Windows.Forms.CheckBox chk2Group;
        /// <summary>
        /// Holds the wanted second-level value: -1 while second-level grouping is off, 0 to 10 for
        /// a button, and 1000 and up for a trace field. It outlives first-level changes, so
        /// prepValues2 can check that choice again whenever it is still enabled.
        /// </summary>
        private int prep2Value = -1;
        /// <summary>
        /// Set while the constructor fills the combos and while prepValues2 runs. prepValues2 and
        /// rb2Time_CheckedChanged both return at once while it is true.
        /// </summary>
        private bool inPrep2 = false;
        private bool doingDPU = false;

        // Required designer variable.
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Builds the dialog from a "first|second" value such as "3|1004": day first, then the
        /// trace field with data 1004. Values 0 to 10 select a radio button, and larger values are
        /// matched against the trace combo data (1000 + trace index). A missing second part means
        /// -1, no second level. Convert.ToInt32 throws if the first part is not an integer.
        /// </summary>
        public GroupBy(HSICfg c, string titleStr, string prepValue, string key)
        {
            // Must come first. Every control used below is created here, and this is also where
            // the CheckedChanged and SelectedIndexChanged handlers are wired that the rest of the
            // constructor triggers.
            InitializeComponent();

            cfg = c;

            int prepValue1 = 0;

            // The first part is required. Only a second part, if present, is read, and anything
            // after it is ignored.
            string[] parts = prepValue.Split("|".ToCharArray());
            prepValue1 = Convert.ToInt32(parts[0]);
            if (parts.Length > 1) {
                // An empty second part, as in "3|", or a non-integer one makes Convert.ToInt32
                // throw, just as a bad first part does.
                prep2Value = Convert.ToInt32(parts[1]);
            }
            else {
                prep2Value = -1;
            }

            this.Text = titleStr;

            string groupByItems;
            groupByItems = CfgStr.defaultgroupbyitems;
            // The item list must hold at least 11 entries, indexes 0 to 10. Fewer entries throw
            // when the labels are assigned below.
            string[] itemsList = groupByItems.Split("|".ToCharArray());

            for (int i = 0; i < itemsList.Length; i++) {
                // Only the first entry containing the placeholder is replaced, and the break stops
                // the search there.
                if (itemsList[i].Contains("<<UDL2>>")) {
                    // The placeholder is replaced by the label that cfg gives for trace index 2.
                    // If no entry holds it, the list stays unchanged.
                    itemsList[i] = itemsList[i].Replace("<<UDL2>>", cfg.TraceLabel(2));
                    break;
                }
            }

            // Year, Month, Week, Day
            rbTime0.Text = rb2Time0.Text = itemsList[3];
            // GetGroupBy returns the tag, not the button's position. rbTime0 sits at the top but
            // yields "3", and value 3 in the switch below checks it. Both panels share text and
            // tag, so a value means the same at both levels.
            rbTime0.Tag = rb2Time0.Tag = (int)3;
            rbTime1.Text = rb2Time1.Text = itemsList[2];
            rbTime1.Tag = rb2Time1.Tag = (int)2;
            rbTime2.Text = rb2Time2.Text = itemsList[1];
            rbTime2.Tag = rb2Time2.Tag = (int)1;
            rbTime3.Text = rb2Time3.Text = itemsList[0];
            rbTime3.Tag = rb2Time3.Tag = (int)0;

            // Hour, Line
            rbTime4.Text = rb2Time4.Text = itemsList[4];
            // From here on the tag equals the button's number and its list index, so values 4 to
            // 10 map straight to rbTime4 to rbTime10.
            rbTime4.Tag = rb2Time4.Tag = (int)4;
            rbTime5.Text = rb2Time5.Text = itemsList[5];
            rbTime5.Tag = rb2Time5.Tag = (int)5;

            // UDL1, UDL2, UDL3, UDL4, UDL5
            rbTime6.Text = rb2Time6.Text = itemsList[6];
            rbTime6.Tag = rb2Time6.Tag = (int)6;
            rbTime7.Text = rb2Time7.Text = itemsList[7];
            rbTime7.Tag = rb2Time7.Tag = (int)7;
            rbTime8.Text = rb2Time8.Text = itemsList[8];
            rbTime8.Tag = rb2Time8.Tag = (int)8;
            rbTime9.Text = rb2Time9.Text = itemsList[9];
            rbTime9.Tag = rb2Time9.Tag = (int)9;
            rbTime10.Text = rb2Time10.Text = itemsList[10];
            rbTime10.Tag = rb2Time10.Tag = (int)10;

            // Both combos get the same items in the same order, so an index found in one refers to
            // the same trace field in the other. A fresh ListItem is made for each combo.
            List<int> traceList = cfg.DefinedTrace(false);
            foreach (int i in traceList) {
                if (includeTrace(i)) {
                    // The data is 1000 plus the trace index, for example 1004 for index 4. Because
                    // trace data stays above 10, readers can tell a trace value from a button
                    // value by range alone. includeTrace drops indexes that cfg excludes.
                    ListItem li = new ListItem(cfg.TraceLabel(i), (1000 + i));
                    cboTrace.Items.Add(li);
                    li = new ListItem(cfg.TraceLabel(i), (1000 + i));
                    cbo2Trace.Items.Add(li);
                }
            }

            // Choosing index 0 raises SelectedIndexChanged, which checks the trace radio button
            // and then calls prepValues2. The flag makes that call return early, because the
            // second level is set up once at the end of the constructor.
            inPrep2 = true;
            if (cboTrace.Items.Count > 0)
                cboTrace.SelectedIndex = 0;
            // This also raises cbo2Trace_SelectedIndexChanged, which checks rbo2Trace.
            // rb2Time_CheckedChanged returns early while the flag is set, so the parsed prep2Value
            // is not overwritten by this default selection.
            if (cbo2Trace.Items.Count > 0)
                cbo2Trace.SelectedIndex = 0;
            inPrep2 = false;

                // Checking one of these radio buttons unchecks rboTrace, which was checked by the
                // default combo selection above. If a trace value matches no combo item, rboTrace
                // stays checked with index 0, so the first trace field becomes the result.
                if ((prepValue1 >= 0) && (prepValue1 < 11))
            {
                switch (prepValue1) {
                    case 0:     // year
                        // Each Checked assignment raises rbTime_CheckedChanged for the newly
                        // checked button and for the one it unchecks. So prepValues2 already runs
                        // here, with the parsed prep2Value, before the final call.
                        rbTime3.Checked = true;
                        break;
                    case 1:     // month
                        rbTime2.Checked = true;
                        break;
                    case 2:     // week
                        rbTime1.Checked = true;
                        break;
                    case 3:     // day
                        rbTime0.Checked = true;
                        break;
                    case 4:     // hour
                        rbTime4.Checked = true;
                        break;
                    case 5:     // line
                        rbTime5.Checked = true;
                        break;
                    case 6:
                        rbTime6.Checked = true;
                        break;
                    case 7:
                        rbTime7.Checked = true;
                        break;
                    case 8:
                        rbTime8.Checked = true;
                        break;
                    case 9:
                        rbTime9.Checked = true;
                        break;
                    case 10:
                        rbTime10.Checked = true;
                        break;
                }
            }
            else
            {
                for (int i = 0; i < cboTrace.Items.Count; i++)
                {
                    ListItem li = (ListItem)cboTrace.Items[i];
                    int idat = 0;
                    // A failed parse leaves 0. That can never equal prepValue1 in this branch,
                    // because 0 is handled above, so such an item is just skipped.
                    int.TryParse((li.Data()).ToString(), out idat);
                    if (idat == prepValue1)
                    {
                        // Changing the index raises cboTrace_SelectedIndexChanged, which checks
                        // rboTrace. Example: "1004|-1" with trace 4 listed second selects index 1.
                        cboTrace.SelectedIndex = i;
                        break;
                    }
                }
            }

            // This runs last, because it reads GetGroupBy() to decide which second-level choices
            // are allowed.
            prepValues2(prep2Value);

        }

        /// <summary>
        /// Syncs the second-level panel with the first-level choice and the wanted second value.
        /// The parameter shadows the field, so assignments here change only the local copy.
        /// </summary>
        private void prepValues2(int prep2Value) {

            // This guards against re-entry. Setting chk2Group.Checked fires
            // chk2Group_CheckedChanged, and checking buttons fires rb2Time_CheckedChanged, and
            // both of those call back into this method.
            if (inPrep2)
                return;

            // Set before any control changes below, so every event they raise is ignored. It is
            // cleared at the end on every path that does not throw.
            inPrep2 = true;

            if (prep2Value == -1) {
                // Unchecking raises chk2Group_CheckedChanged only if the box was checked; that
                // handler disables grp2Time and sets the field to -1. If the box was already
                // clear, nothing fires and grp2Time keeps its state, which the designer sets to
                // disabled.
                chk2Group.Checked = false;
            }
            else {
                // When the box was not already checked, this raises chk2Group_CheckedChanged,
                // which enables grp2Time. Its nested call to this method returns at once because
                // of the guard.
                chk2Group.Checked = true;

                // If the first part fails to parse, this stays 0 and the year case applies.
                int v1 = 0;
                // GetGroupBy() appends "|second" unless doingDPU is set, so only the part before
                // the bar is parsed. A trace value (1000 and up) falls through to the default
                // case.
                int.TryParse(GetGroupBy().Split("|".ToCharArray())[0], out v1);

                // rbo2Trace and cbo2Trace are never disabled here, so a trace field stays
                // available as the second level whatever the first level is.
                switch (v1) {
                    case 0:     // year
                        // Each first-level time choice allows only a finer or related second
                        // level. For example, year allows only hour (rb2Time4), and month allows
                        // year-button rb2Time3 and line rb2Time5. Hour and the user-defined labels
                        // allow no time choice at all, leaving only the trace option.
                        rb2Time0.Enabled = rb2Time1.Enabled = rb2Time2.Enabled = rb2Time3.Enabled
                            = rb2Time5.Enabled = rb2Time6.Enabled = rb2Time7.Enabled
                            = rb2Time8.Enabled = rb2Time9.Enabled = rb2Time10.Enabled = false;
                        rb2Time4.Enabled = true;
                        break;
                    case 1:     // month
                        rb2Time0.Enabled = rb2Time1.Enabled = rb2Time2.Enabled
                            = rb2Time4.Enabled = rb2Time6.Enabled = rb2Time7.Enabled
                            = rb2Time8.Enabled = rb2Time9.Enabled = rb2Time10.Enabled = false;
                        rb2Time3.Enabled = rb2Time5.Enabled = true;
                        break;
                    case 2:     // week
                        rb2Time0.Enabled = rb2Time1.Enabled = rb2Time3.Enabled
                            = rb2Time4.Enabled = rb2Time5.Enabled = rb2Time6.Enabled = rb2Time7.Enabled
                            = rb2Time8.Enabled = rb2Time9.Enabled = rb2Time10.Enabled = false;
                        // Week allows only the button tagged 1, which is month in the value switch
                        // below.
                        rb2Time2.Enabled = true;
                        break;
                    case 3:     // day
                        rb2Time0.Enabled = rb2Time3.Enabled
                            = rb2Time4.Enabled = rb2Time5.Enabled = rb2Time6.Enabled = rb2Time7.Enabled
                            = rb2Time8.Enabled = rb2Time9.Enabled = rb2Time10.Enabled = false;
                        // Day allows the buttons tagged 2 and 1, which are week and month in the
                        // value switch below.
                        rb2Time1.Enabled = rb2Time2.Enabled = true;
                        break;
                    case 4:     // hour
                        rb2Time0.Enabled = rb2Time1.Enabled = rb2Time2.Enabled = rb2Time3.Enabled
                            = rb2Time4.Enabled = rb2Time5.Enabled = rb2Time6.Enabled = rb2Time7.Enabled
                            = rb2Time8.Enabled = rb2Time9.Enabled = rb2Time10.Enabled = false;
                        break;
                    case 5:     // line
                        rb2Time0.Enabled = rb2Time1.Enabled = rb2Time2.Enabled = rb2Time3.Enabled
                            = rb2Time5.Enabled = rb2Time6.Enabled = rb2Time7.Enabled
                            = rb2Time8.Enabled = rb2Time9.Enabled = rb2Time10.Enabled = false;
                        // Line allows only the button tagged 4, hour, which is the same single
                        // choice that year allows.
                        rb2Time4.Enabled = true;

                        break;
                    case 6:
                    case 7:
                    case 8:
                    case 9:
                    case 10:
                        rb2Time0.Enabled = rb2Time1.Enabled = rb2Time2.Enabled = rb2Time3.Enabled
                            = rb2Time4.Enabled = rb2Time5.Enabled = rb2Time6.Enabled = rb2Time7.Enabled
                            = rb2Time8.Enabled = rb2Time9.Enabled = rb2Time10.Enabled = false;
                        break;
                    // When the first level is a trace field, every time choice is allowed as a
                    // second level.
                    default:
                        rb2Time0.Enabled = rb2Time1.Enabled = rb2Time2.Enabled = rb2Time3.Enabled
                            = rb2Time4.Enabled = rb2Time5.Enabled = rb2Time6.Enabled = rb2Time7.Enabled
                            = rb2Time8.Enabled = rb2Time9.Enabled = rb2Time10.Enabled = true;
                        break;
                }

                // If the wanted second value is disabled by the first-level choice, second-level
                // grouping is switched off and the trace option is checked instead. Unchecking
                // raises chk2Group_CheckedChanged, which resets the field prep2Value to -1.
                if ((prep2Value >= 0) && (prep2Value < 11)) {
                    // The value-to-button mapping mirrors the constructor's: 0 to 3 sit on
                    // rb2Time3 down to rb2Time0, and 4 to 10 on the button of the same number.
                    // Example: "0|3" makes year the first level, which enables only rb2Time4.
                    // Value 3 wants rb2Time0, which is disabled, so the second level is switched
                    // off and GetGroupBy returns "0|-1".
                    switch (prep2Value) {
                        case 0:     // year
                            if (rb2Time3.Enabled)
                                rb2Time3.Checked = true;
                            else {
                                chk2Group.Checked = false;
                                prep2Value = 1001;
                                // The guard is still set, so the CheckedChanged this raises
                                // records nothing in prep2Value.
                                rbo2Trace.Checked = true;
                            }
                            break;
                        case 1:     // month
                            if (rb2Time2.Enabled)
                                rb2Time2.Checked = true;
                            else {
                                chk2Group.Checked = false;
                                prep2Value = 1001;
                                rbo2Trace.Checked = true;
                            }
                            break;
                        case 2:     // week
                            if (rb2Time1.Enabled)
                                rb2Time1.Checked = true;
                            else {
                                chk2Group.Checked = false;
                                prep2Value = 1001;
                                rbo2Trace.Checked = true;
                            }
                            break;
                        case 3:     // day
                            if (rb2Time0.Enabled)
                                rb2Time0.Checked = true;
                            else {
                                chk2Group.Checked = false;
                                prep2Value = 1001;
                                rbo2Trace.Checked = true;
                            }
                            break;
                        case 4:     // hour
                            if (rb2Time4.Enabled)
                                rb2Time4.Checked = true;
                            else {
                                chk2Group.Checked = false;
                                prep2Value = 1001;
                                rbo2Trace.Checked = true;
                            }
                            break;

                        case 5:     // line
                            if (rb2Time5.Enabled)
                                rb2Time5.Checked = true;
                            else {
                                chk2Group.Checked = false;
                                prep2Value = 1001;
                                rbo2Trace.Checked = true;
                            }
                            break;
                        case 6:     //UDL1
                            if (rb2Time6.Enabled)
                                rb2Time6.Checked = true;
                            else {
                                chk2Group.Checked = false;
                                prep2Value = 1001;
                                rbo2Trace.Checked = true;
                            }
                            break;
                        case 7:     //UDL2
                            if (rb2Time7.Enabled)
                                rb2Time7.Checked = true;
                            else {
                                chk2Group.Checked = false;
                                prep2Value = 1001;
                                rbo2Trace.Checked = true;
                            }
                            break;
                        case 8:     //UDL3
                            if (rb2Time8.Enabled)
                                rb2Time8.Checked = true;
                            else {
                                chk2Group.Checked = false;
                                prep2Value = 1001;
                                rbo2Trace.Checked = true;
                            }
                            break;
                            case 9:     //UDL4
                            if (rb2Time9.Enabled)
                                rb2Time9.Checked = true;
                            else {
                                chk2Group.Checked = false;
                                prep2Value = 1001;
                                rbo2Trace.Checked = true;
                            }
                            break;
                        case 10:     //UDL5
                            if (rb2Time10.Enabled)
                                rb2Time10.Checked = true;
                            else {
                                chk2Group.Checked = false;
                                prep2Value = 1001;
                                rbo2Trace.Checked = true;
                            }
                            break;
                    }
                }
                else {
                    // Values outside 0 to 10 are trace data. If no combo item matches, the current
                    // combo selection is kept.
                    for (int i = 0; i < cbo2Trace.Items.Count; i++) {
                        ListItem li = (ListItem)cbo2Trace.Items[i];
                        int idat = 0;
                        int.TryParse((li.Data()).ToString(), out idat);
                        // Example: prep2Value 1003 selects the item built from trace index 3.
                        // Setting the index raises cbo2Trace_SelectedIndexChanged, which checks
                        // rbo2Trace while the guard is still set.
                        if (idat == prep2Value) {
                            cbo2Trace.SelectedIndex = i;
                            break;
                        }
                    }
                }
            }

            // Cleared here so that later user changes reach the handlers again.
            inPrep2 = false;
        }

        // Check for Time/Trace label to exclude the current Chart ID column
        private bool includeTrace(int index) {
     
            // Zero means no ID position is set, and the range test is skipped. Otherwise the four
            // indexes from c_idno up are dropped except c_idno + 1. With c_idno 5, indexes 5, 7
            // and 8 are dropped and 6 is kept.
            int c_idno = cfg.GetInt(CfgItem.IDNO_POS);
            if (c_idno != 0) {
                if ((index >= c_idno) && (index <= c_idno + 3)) {
                    if (index != c_idno + 1) 
                        return false;                             
                }
            }

            int ccflag = cfg.GetInt(CfgItem.RUNCC_FLAG);
            int   cpos = cfg.GetInt(CfgItem.CALIB_POS);
            // The index at CALIB_POS is dropped only when RUNCC_FLAG equals 3. With any other flag
            // value it stays in the list.
            if (index == cpos && ccflag == 3) {
                return false;
            }
            return true;
        }

            /// <summary>
            /// Returns "first" or "first|second", for example "1|-1". The first part is "1" (month)
            /// when nothing is checked, or when rboTrace is checked with no item selected in
            /// cboTrace.
            /// </summary>
            public string GetGroupBy()
        {
            // This default is kept when no first-level control matches below.
            string returnStr = "1";
            // The tests run in order and the last one that matches wins. The trace test comes
            // last, so it overrides any button.
            if (rbTime0.Checked) returnStr = rbTime0.Tag.ToString();
            if (rbTime1.Checked) returnStr = rbTime1.Tag.ToString();
            if (rbTime2.Checked) returnStr = rbTime2.Tag.ToString();
            if (rbTime3.Checked) returnStr = rbTime3.Tag.ToString();
            if (rbTime4.Checked) returnStr = rbTime4.Tag.ToString();
            if (rbTime5.Checked) returnStr = rbTime5.Tag.ToString();
            if (rbTime6.Checked) returnStr = rbTime6.Tag.ToString();
            if (rbTime7.Checked) returnStr = rbTime7.Tag.ToString();
            if (rbTime8.Checked) returnStr = rbTime8.Tag.ToString();
            if (rbTime9.Checked) returnStr = rbTime9.Tag.ToString();
            if (rbTime10.Checked) returnStr = rbTime10.Tag.ToString();
            if (rboTrace.Checked && cboTrace.SelectedIndex >= 0)
            {
                ListItem li = (ListItem)cboTrace.Items[cboTrace.SelectedIndex];
                // The combo item's data, such as "1004", becomes the first part. Every item is
                // built as 1000 plus an index, so a trace first level is never in the 0 to 10
                // button range.
                returnStr = li.Data().ToString();
            }

            // While doingDPU is set, only the first level is returned. prepValues2 relies on the
            // first part coming before the bar in either case.
            if (!doingDPU)
                returnStr += "|" + GetGroupBy2();

            return returnStr;
        }

        /// <summary>
        /// Returns "-1" when second-level grouping is off; otherwise it returns the checked
        /// button's tag or the trace data. With nothing checked, or with rbo2Trace checked and no
        /// item selected in cbo2Trace, it stays "-1".
        /// </summary>
        private string GetGroupBy2() {
            string returnStr = "-1";

            // While the box is off the result is "-1", whatever buttons stay checked in the
            // disabled panel.
            if (!chk2Group.Checked)
                return returnStr;

            if (rb2Time0.Checked) returnStr = rb2Time0.Tag.ToString();
            if (rb2Time1.Checked) returnStr = rb2Time1.Tag.ToString();
            if (rb2Time2.Checked) returnStr = rb2Time2.Tag.ToString();
            if (rb2Time3.Checked) returnStr = rb2Time3.Tag.ToString();
            if (rb2Time4.Checked) returnStr = rb2Time4.Tag.ToString();
            if (rb2Time5.Checked) returnStr = rb2Time5.Tag.ToString();
            if (rb2Time6.Checked) returnStr = rb2Time6.Tag.ToString();
            if (rb2Time7.Checked) returnStr = rb2Time7.Tag.ToString();
            if (rb2Time8.Checked) returnStr = rb2Time8.Tag.ToString();
            if (rb2Time9.Checked) returnStr = rb2Time9.Tag.ToString();
            if (rb2Time10.Checked) returnStr = rb2Time10.Tag.ToString();
            // As at the first level, a checked trace option with a selection overrides any button
            // tested above.
            if (rbo2Trace.Checked && cbo2Trace.SelectedIndex >= 0) {
                ListItem li = (ListItem)cbo2Trace.Items[cbo2Trace.SelectedIndex];
                returnStr = li.Data().ToString();
            }

            return returnStr;
        }

        /// <summary>
        /// Picking a trace field also selects the trace option for that level.
        /// </summary>
        private void cboTrace_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // If rboTrace was not already checked, this raises rbTime_CheckedChanged, so the
            // second level is filtered again for the trace first level.
            rboTrace.Checked = true;
        }

        private void cbo2Trace_SelectedIndexChanged(object sender, System.EventArgs e) {
            // If rbo2Trace was not already checked, this raises rb2Time_CheckedChanged, which
            // stores the selected trace data as prep2Value when prepValues2 is not running.
            rbo2Trace.Checked = true;
        }

        /// <summary>
        /// Turning the second level on with no remembered value defaults to 1001, a trace value, so
        /// the prepValues2 call enables all choices only when the first level is a trace field.
        /// Turning it off forgets the remembered value.
        /// </summary>
        private void chk2Group_CheckedChanged(object sender, System.EventArgs e) {
            if (chk2Group.Checked) {
                grp2Time.Enabled = true;
                // Example: the user ticks the box with nothing remembered. prep2Value becomes
                // 1001, and prepValues2 looks for the combo item with data 1001; if none exists,
                // the current combo selection stays.
                if (prep2Value == -1)
                    prep2Value = 1001;
            }
            else {
                grp2Time.Enabled = false;
                // Because the value is forgotten, ticking the box again starts from 1001 rather
                // than from the earlier choice.
                prep2Value = -1;
            }

            // After an uncheck this passes -1, so prepValues2 only sets a box that is already
            // clear, which raises nothing. When this handler fires from inside prepValues2, the
            // call returns at once because of the guard.
            prepValues2(prep2Value);
        }

        /// <summary>
        /// Every first-level change re-filters the second level, trying to keep the remembered
        /// second value.
        /// </summary>
        private void rbTime_CheckedChanged(object sender, System.EventArgs e) {
            // Raised both for the button being unchecked and for the one being checked, so a
            // single user change can run prepValues2 twice with the same remembered value.
            prepValues2(prep2Value);
        }

        /// <summary>
        /// Changes made by prepValues2 itself are ignored, so only user choices update the
        /// remembered value.
        /// </summary>
        private void rb2Time_CheckedChanged(object sender, System.EventArgs e) {
            if (inPrep2)
                return;

            // Keep track of this current setting, so if rbTime changes it can set the preferred 2nd time value.
            int tempPrep2 = 0;
            // A failed parse leaves 0, which means year.
            int.TryParse(GetGroupBy2(), out tempPrep2);
            // Example: picking the second-level button tagged 2 stores 2, and picking the trace
            // item for index 3 stores 1003. If the box is clear, GetGroupBy2 gives "-1", so -1 is
            // stored.
            prep2Value = tempPrep2;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            // disposing is true only for an explicit Dispose call, and only then is the component
            // container released. The base class is called on every path.
            if( disposing )
            {
                if( components != null )
                    components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.grpTime = new System.Windows.Forms.GroupBox();
            this.cboTrace = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.rboTrace = new System.Windows.Forms.RadioButton();
            this.rbTime10 = new System.Windows.Forms.RadioButton();
            this.rbTime9 = new System.Windows.Forms.RadioButton();
            this.rbTime8 = new System.Windows.Forms.RadioButton();
            this.rbTime7 = new System.Windows.Forms.RadioButton();
            this.rbTime6 = new System.Windows.Forms.RadioButton();
            this.rbTime5 = new System.Windows.Forms.RadioButton();
            this.rbTime4 = new System.Windows.Forms.RadioButton();
            this.rbTime3 = new System.Windows.Forms.RadioButton();
            this.rbTime2 = new System.Windows.Forms.RadioButton();
            this.rbTime1 = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.rbTime0 = new System.Windows.Forms.RadioButton();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.helpProvider1 = new System.Windows.Forms.HelpProvider();
            this.grp2Time = new System.Windows.Forms.GroupBox();
            this.cbo2Trace = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.rbo2Trace = new System.Windows.Forms.RadioButton();
            this.rb2Time10 = new System.Windows.Forms.RadioButton();
            this.rb2Time9 = new System.Windows.Forms.RadioButton();
            this.rb2Time8 = new System.Windows.Forms.RadioButton();
            this.rb2Time7 = new System.Windows.Forms.RadioButton();
            this.rb2Time6 = new System.Windows.Forms.RadioButton();
            this.rb2Time5 = new System.Windows.Forms.RadioButton();
            this.rb2Time4 = new System.Windows.Forms.RadioButton();
            this.rb2Time3 = new System.Windows.Forms.RadioButton();
            this.rb2Time2 = new System.Windows.Forms.RadioButton();
            this.rb2Time1 = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.rb2Time0 = new System.Windows.Forms.RadioButton();
            this.chk2Group = new System.Windows.Forms.CheckBox();
            this.grpTime.SuspendLayout();
            this.grp2Time.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpTime
            // 
            this.grpTime.Controls.Add(this.cboTrace);
            this.grpTime.Controls.Add(this.label2);
            this.grpTime.Controls.Add(this.rboTrace);
            this.grpTime.Controls.Add(this.rbTime10);
            this.grpTime.Controls.Add(this.rbTime9);
            this.grpTime.Controls.Add(this.rbTime8);
            this.grpTime.Controls.Add(this.rbTime7);
            this.grpTime.Controls.Add(this.rbTime6);
            this.grpTime.Controls.Add(this.rbTime5);
            this.grpTime.Controls.Add(this.rbTime4);
            this.grpTime.Controls.Add(this.rbTime3);
            this.grpTime.Controls.Add(this.rbTime2);
            this.grpTime.Controls.Add(this.rbTime1);
            this.grpTime.Controls.Add(this.label1);
            this.grpTime.Controls.Add(this.rbTime0);
            this.grpTime.Location = new System.Drawing.Point(20, 35);
            this.grpTime.Name = "grpTime";
            this.grpTime.Size = new System.Drawing.Size(299, 344);
            this.grpTime.TabIndex = 2;
            this.grpTime.TabStop = false;
            // 
            // cboTrace
            // 
            this.cboTrace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboTrace.FormattingEnabled = true;
            this.cboTrace.Location = new System.Drawing.Point(29, 312);
            this.cboTrace.Name = "cboTrace";
            this.cboTrace.Size = new System.Drawing.Size(246, 21);
            this.cboTrace.TabIndex = 14;
            this.cboTrace.SelectedIndexChanged += new System.EventHandler(this.cboTrace_SelectedIndexChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(27, 291);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(171, 13);
            this.label2.TabIndex = 13;
            this.label2.Text = "Data grouped by Traceability";
            // 
            // rboTrace
            // 
            this.rboTrace.AutoSize = true;
            this.rboTrace.Location = new System.Drawing.Point(10, 312);
            this.rboTrace.Name = "rboTrace";
            this.rboTrace.Size = new System.Drawing.Size(14, 13);
            this.rboTrace.TabIndex = 12;
            this.rboTrace.TabStop = true;
            this.rboTrace.UseVisualStyleBackColor = true;
            this.rboTrace.CheckedChanged += new System.EventHandler(this.rbTime_CheckedChanged);
            // 
            // rbTime10
            // 
            this.rbTime10.AutoSize = true;
            this.rbTime10.Location = new System.Drawing.Point(10, 259);
            this.rbTime10.Name = "rbTime10";
            this.rbTime10.Size = new System.Drawing.Size(104, 17);
            this.rbTime10.TabIndex = 11;
            this.rbTime10.TabStop = true;
            this.rbTime10.Text = "radioButton11";
            this.rbTime10.UseVisualStyleBackColor = true;
            this.rbTime10.CheckedChanged += new System.EventHandler(this.rbTime_CheckedChanged);
            // 
            // rbTime9
            // 
            this.rbTime9.AutoSize = true;
            this.rbTime9.Location = new System.Drawing.Point(10, 236);
            this.rbTime9.Name = "rbTime9";
            this.rbTime9.Size = new System.Drawing.Size(104, 17);
            this.rbTime9.TabIndex = 10;
            this.rbTime9.TabStop = true;
            this.rbTime9.Text = "radioButton10";
            this.rbTime9.UseVisualStyleBackColor = true;
            this.rbTime9.CheckedChanged += new System.EventHandler(this.rbTime_CheckedChanged);
            // 
            // rbTime8
            // 
            this.rbTime8.AutoSize = true;
            this.rbTime8.Location = new System.Drawing.Point(10, 213);
            this.rbTime8.Name = "rbTime8";
            this.rbTime8.Size = new System.Drawing.Size(97, 17);
            this.rbTime8.TabIndex = 9;
            this.rbTime8.TabStop = true;
            this.rbTime8.Text = "radioButton9";
            this.rbTime8.UseVisualStyleBackColor = true;
            this.rbTime8.CheckedChanged += new System.EventHandler(this.rbTime_CheckedChanged);
            // 
            // rbTime7
            // 
            this.rbTime7.AutoSize = true;
            this.rbTime7.Location = new System.Drawing.Point(10, 190);
            this.rbTime7.Name = "rbTime7";
            this.rbTime7.Size = new System.Drawing.Size(97, 17);
            this.rbTime7.TabIndex = 8;
            this.rbTime7.TabStop = true;
            this.rbTime7.Text = "radioButton8";
            this.rbTime7.UseVisualStyleBackColor = true;
            this.rbTime7.CheckedChanged += new System.EventHandler(this.rbTime_CheckedChanged);
            // 
            // rbTime6
            // 
            this.rbTime6.AutoSize = true;
            this.rbTime6.Location = new System.Drawing.Point(10, 167);
            this.rbTime6.Name = "rbTime6";
            this.rbTime6.Size = new System.Drawing.Size(97, 17);
            this.rbTime6.TabIndex = 7;
            this.rbTime6.TabStop = true;
            this.rbTime6.Text = "radioButton7";
            this.rbTime6.UseVisualStyleBackColor = true;
            this.rbTime6.CheckedChanged += new System.EventHandler(this.rbTime_CheckedChanged);
            // 
            // rbTime5
            // 
            this.rbTime5.AutoSize = true;
            this.rbTime5.Location = new System.Drawing.Point(10, 144);
            this.rbTime5.Name = "rbTime5";
            this.rbTime5.Size = new System.Drawing.Size(97, 17);
            this.rbTime5.TabIndex = 6;
            this.rbTime5.TabStop = true;
            this.rbTime5.Text = "radioButton6";
            this.rbTime5.UseVisualStyleBackColor = true;
            this.rbTime5.CheckedChanged += new System.EventHandler(this.rbTime_CheckedChanged);
            // 
            // rbTime4
            // 
            this.rbTime4.AutoSize = true;
            this.rbTime4.Location = new System.Drawing.Point(10, 121);
            this.rbTime4.Name = "rbTime4";
            this.rbTime4.Size = new System.Drawing.Size(97, 17);
            this.rbTime4.TabIndex = 5;
            this.rbTime4.TabStop = true;
            this.rbTime4.Text = "radioButton5";
            this.rbTime4.UseVisualStyleBackColor = true;
            this.rbTime4.CheckedChanged += new System.EventHandler(this.rbTime_CheckedChanged);
            // 
            // rbTime3
            // 
            this.rbTime3.AutoSize = true;
            this.rbTime3.Location = new System.Drawing.Point(10, 98);
            this.rbTime3.Name = "rbTime3";
            this.rbTime3.Size = new System.Drawing.Size(97, 17);
            this.rbTime3.TabIndex = 4;
            this.rbTime3.TabStop = true;
            this.rbTime3.Text = "radioButton4";
            this.rbTime3.UseVisualStyleBackColor = true;
            this.rbTime3.CheckedChanged += new System.EventHandler(this.rbTime_CheckedChanged);
            // 
            // rbTime2
            // 
            this.rbTime2.AutoSize = true;
            this.rbTime2.Location = new System.Drawing.Point(10, 75);
            this.rbTime2.Name = "rbTime2";
            this.rbTime2.Size = new System.Drawing.Size(97, 17);
            this.rbTime2.TabIndex = 3;
            this.rbTime2.TabStop = true;
            this.rbTime2.Text = "radioButton3";
            this.rbTime2.UseVisualStyleBackColor = true;
            this.rbTime2.CheckedChanged += new System.EventHandler(this.rbTime_CheckedChanged);
            // 
            // rbTime1
            // 
            this.rbTime1.AutoSize = true;
            this.rbTime1.Location = new System.Drawing.Point(10, 52);
            this.rbTime1.Name = "rbTime1";
            this.rbTime1.Size = new System.Drawing.Size(97, 17);
            this.rbTime1.TabIndex = 2;
            this.rbTime1.TabStop = true;
            this.rbTime1.Text = "radioButton2";
            this.rbTime1.UseVisualStyleBackColor = true;
            this.rbTime1.CheckedChanged += new System.EventHandler(this.rbTime_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(27, 12);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(132, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Data grouped by Time";
            // 
            // rbTime0
            // 
            this.rbTime0.AutoSize = true;
            this.rbTime0.Location = new System.Drawing.Point(10, 29);
            this.rbTime0.Name = "rbTime0";
            this.rbTime0.Size = new System.Drawing.Size(97, 17);
            this.rbTime0.TabIndex = 0;
            this.rbTime0.TabStop = true;
            this.rbTime0.Text = "radioButton1";
            this.rbTime0.UseVisualStyleBackColor = true;
            this.rbTime0.CheckedChanged += new System.EventHandler(this.rbTime_CheckedChanged);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(168, 395);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(103, 31);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(392, 395);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(103, 31);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // helpProvider1
            // 
            this.helpProvider1.HelpNamespace = "GainSeek.CHM";
            // 
            // grp2Time
            // 
            this.grp2Time.Controls.Add(this.cbo2Trace);
            this.grp2Time.Controls.Add(this.label4);
            this.grp2Time.Controls.Add(this.rbo2Trace);
            this.grp2Time.Controls.Add(this.rb2Time10);
            this.grp2Time.Controls.Add(this.rb2Time9);
            this.grp2Time.Controls.Add(this.rb2Time8);
            this.grp2Time.Controls.Add(this.rb2Time7);
            this.grp2Time.Controls.Add(this.rb2Time6);
            this.grp2Time.Controls.Add(this.rb2Time5);
            this.grp2Time.Controls.Add(this.rb2Time4);
            this.grp2Time.Controls.Add(this.rb2Time3);
            this.grp2Time.Controls.Add(this.rb2Time2);
            this.grp2Time.Controls.Add(this.rb2Time1);
            this.grp2Time.Controls.Add(this.label3);
            this.grp2Time.Controls.Add(this.rb2Time0);
            this.grp2Time.Enabled = false;
            this.grp2Time.Location = new System.Drawing.Point(349, 35);
            this.grp2Time.Name = "grp2Time";
            this.grp2Time.Size = new System.Drawing.Size(299, 344);
            this.grp2Time.TabIndex = 6;
            this.grp2Time.TabStop = false;
            // 
            // cbo2Trace
            // 
            this.cbo2Trace.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbo2Trace.FormattingEnabled = true;
            this.cbo2Trace.Location = new System.Drawing.Point(29, 312);
            this.cbo2Trace.Name = "cbo2Trace";
            this.cbo2Trace.Size = new System.Drawing.Size(246, 21);
            this.cbo2Trace.TabIndex = 14;
            this.cbo2Trace.SelectedIndexChanged += new System.EventHandler(this.cbo2Trace_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(27, 291);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(171, 13);
            this.label4.TabIndex = 13;
            this.label4.Text = "Data grouped by Traceability";
            // 
            // rbo2Trace
            // 
            this.rbo2Trace.AutoSize = true;
            this.rbo2Trace.Location = new System.Drawing.Point(10, 312);
            this.rbo2Trace.Name = "rbo2Trace";
            this.rbo2Trace.Size = new System.Drawing.Size(14, 13);
            this.rbo2Trace.TabIndex = 12;
            this.rbo2Trace.TabStop = true;
            this.rbo2Trace.UseVisualStyleBackColor = true;
            this.rbo2Trace.CheckedChanged += new System.EventHandler(this.rb2Time_CheckedChanged);
            // 
            // rb2Time10
            // 
            this.rb2Time10.AutoSize = true;
            this.rb2Time10.Location = new System.Drawing.Point(10, 259);
            this.rb2Time10.Name = "rb2Time10";
            this.rb2Time10.Size = new System.Drawing.Size(104, 17);
            this.rb2Time10.TabIndex = 11;
            this.rb2Time10.TabStop = true;
            this.rb2Time10.Text = "radioButton11";
            this.rb2Time10.UseVisualStyleBackColor = true;
            this.rb2Time10.CheckedChanged += new System.EventHandler(this.rb2Time_CheckedChanged);
            // 
            // rb2Time9
            // 
            this.rb2Time9.AutoSize = true;
            this.rb2Time9.Location = new System.Drawing.Point(10, 236);
            this.rb2Time9.Name = "rb2Time9";
            this.rb2Time9.Size = new System.Drawing.Size(104, 17);
            this.rb2Time9.TabIndex = 10;
            this.rb2Time9.TabStop = true;
            this.rb2Time9.Text = "radioButton10";
            this.rb2Time9.UseVisualStyleBackColor = true;
            this.rb2Time9.CheckedChanged += new System.EventHandler(this.rb2Time_CheckedChanged);
            // 
            // rb2Time8
            // 
            this.rb2Time8.AutoSize = true;
            this.rb2Time8.Location = new System.Drawing.Point(10, 213);
            this.rb2Time8.Name = "rb2Time8";
            this.rb2Time8.Size = new System.Drawing.Size(97, 17);
            this.rb2Time8.TabIndex = 9;
            this.rb2Time8.TabStop = true;
            this.rb2Time8.Text = "radioButton9";
            this.rb2Time8.UseVisualStyleBackColor = true;
            this.rb2Time8.CheckedChanged += new System.EventHandler(this.rb2Time_CheckedChanged);
            // 
            // rb2Time7
            // 
            this.rb2Time7.AutoSize = true;
            this.rb2Time7.Location = new System.Drawing.Point(10, 190);
            this.rb2Time7.Name = "rb2Time7";
            this.rb2Time7.Size = new System.Drawing.Size(97, 17);
            this.rb2Time7.TabIndex = 8;
            this.rb2Time7.TabStop = true;
            this.rb2Time7.Text = "radioButton8";
            this.rb2Time7.UseVisualStyleBackColor = true;
            this.rb2Time7.CheckedChanged += new System.EventHandler(this.rb2Time_CheckedChanged);
            // 
            // rb2Time6
            // 
            this.rb2Time6.AutoSize = true;
            this.rb2Time6.Location = new System.Drawing.Point(10, 167);
            this.rb2Time6.Name = "rb2Time6";
            this.rb2Time6.Size = new System.Drawing.Size(97, 17);
            this.rb2Time6.TabIndex = 7;
            this.rb2Time6.TabStop = true;
            this.rb2Time6.Text = "radioButton7";
            this.rb2Time6.UseVisualStyleBackColor = true;
            this.rb2Time6.CheckedChanged += new System.EventHandler(this.rb2Time_CheckedChanged);
            // 
            // rb2Time5
            // 
            this.rb2Time5.AutoSize = true;
            this.rb2Time5.Location = new System.Drawing.Point(10, 144);
            this.rb2Time5.Name = "rb2Time5";
            this.rb2Time5.Size = new System.Drawing.Size(97, 17);
            this.rb2Time5.TabIndex = 6;
            this.rb2Time5.TabStop = true;
            this.rb2Time5.Text = "radioButton6";
            this.rb2Time5.UseVisualStyleBackColor = true;
            this.rb2Time5.CheckedChanged += new System.EventHandler(this.rb2Time_CheckedChanged);
            // 
            // rb2Time4
            // 
            this.rb2Time4.AutoSize = true;
            this.rb2Time4.Location = new System.Drawing.Point(10, 121);
            this.rb2Time4.Name = "rb2Time4";
            this.rb2Time4.Size = new System.Drawing.Size(97, 17);
            this.rb2Time4.TabIndex = 5;
            this.rb2Time4.TabStop = true;
            this.rb2Time4.Text = "radioButton5";
            this.rb2Time4.UseVisualStyleBackColor = true;
            this.rb2Time4.CheckedChanged += new System.EventHandler(this.rb2Time_CheckedChanged);
            // 
            // rb2Time3
            // 
            this.rb2Time3.AutoSize = true;
            this.rb2Time3.Location = new System.Drawing.Point(10, 98);
            this.rb2Time3.Name = "rb2Time3";
            this.rb2Time3.Size = new System.Drawing.Size(97, 17);
            this.rb2Time3.TabIndex = 4;
            this.rb2Time3.TabStop = true;
            this.rb2Time3.Text = "radioButton4";
            this.rb2Time3.UseVisualStyleBackColor = true;
            this.rb2Time3.CheckedChanged += new System.EventHandler(this.rb2Time_CheckedChanged);
            // 
            // rb2Time2
            // 
            this.rb2Time2.AutoSize = true;
            this.rb2Time2.Location = new System.Drawing.Point(10, 75);
            this.rb2Time2.Name = "rb2Time2";
            this.rb2Time2.Size = new System.Drawing.Size(97, 17);
            this.rb2Time2.TabIndex = 3;
            this.rb2Time2.TabStop = true;
            this.rb2Time2.Text = "radioButton3";
            this.rb2Time2.UseVisualStyleBackColor = true;
            this.rb2Time2.CheckedChanged += new System.EventHandler(this.rb2Time_CheckedChanged);
            // 
            // rb2Time1
            // 
            this.rb2Time1.AutoSize = true;
            this.rb2Time1.Location = new System.Drawing.Point(10, 52);
            this.rb2Time1.Name = "rb2Time1";
            this.rb2Time1.Size = new System.Drawing.Size(97, 17);
            this.rb2Time1.TabIndex = 2;
            this.rb2Time1.TabStop = true;
            this.rb2Time1.Text = "radioButton2";
            this.rb2Time1.UseVisualStyleBackColor = true;
            this.rb2Time1.CheckedChanged += new System.EventHandler(this.rb2Time_CheckedChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(27, 12);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(132, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Data grouped by Time";
            // 
            // rb2Time0
            // 
            this.rb2Time0.AutoSize = true;
            this.rb2Time0.Location = new System.Drawing.Point(10, 29);
            this.rb2Time0.Name = "rb2Time0";
            this.rb2Time0.Size = new System.Drawing.Size(97, 17);
            this.rb2Time0.TabIndex = 0;
            this.rb2Time0.TabStop = true;
            this.rb2Time0.Text = "radioButton1";
            this.rb2Time0.UseVisualStyleBackColor = true;
            this.rb2Time0.CheckedChanged += new System.EventHandler(this.rb2Time_CheckedChanged);
            // 
            // chk2Group
            // 
            this.chk2Group.AutoSize = true;
            this.chk2Group.Location = new System.Drawing.Point(359, 12);
            this.chk2Group.Name = "chk2Group";
            this.chk2Group.Size = new System.Drawing.Size(177, 17);
            this.chk2Group.TabIndex = 7;
            this.chk2Group.Text = "Use second level grouping";
            this.chk2Group.UseVisualStyleBackColor = true;
            this.chk2Group.CheckedChanged += new System.EventHandler(this.chk2Group_CheckedChanged);
            // 
            // GroupBy
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(670, 440);
            this.Controls.Add(this.chk2Group);
            this.Controls.Add(this.grp2Time);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpTime);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider1.SetHelpKeyword(this, "7033");
            this.helpProvider1.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TopicId);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "GroupBy";
            this.helpProvider1.SetShowHelp(this, true);
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "GroupBy";
            this.grpTime.ResumeLayout(false);
            this.grpTime.PerformLayout();
            this.grp2Time.ResumeLayout(false);
            this.grp2Time.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}

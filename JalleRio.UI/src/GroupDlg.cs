/*
 * Shows a dialog for choosing how SPC data rows are grouped: no grouping, an anchor point, a
 * date/time unit, a traceability column, or manual row ranges. The constructor decodes an incoming
 * grouping object (null, int, string or int[]) into the controls, and Value encodes the chosen
 * option back into the same shapes. Manual ranges live in parallel lists of start and end text
 * boxes, which the TextChanged handlers keep aligned by adding rows through loadAnother and
 * dropping them through remove. expand and compress resize the form to fit the rows. The skip flag
 * stops the handlers from reacting to text the code writes itself.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections.Generic;
using JalleRio.Properties;

namespace JalleRio
   {
   public class GroupDlg : Form
      {
      #region Private/Protected Properties

      /// <summary>
      /// Number of manual rows the current form height can hold; it starts at minRows, rises in
      /// expand and falls in compress.
      /// </summary>
      private int maxRows = 5;
      /// <summary>
      /// Last data row; the final end box is pinned to this value.
      /// </summary>
      private int maxEnd = 0;

      /// <summary>
      /// Number of rows the designer layout fits without growing; compress never lowers maxRows
      /// below it.
      /// </summary>
      private int minRows = 5;
      #endregion

      #region Windows Form Designer generated code

      private GroupBox grpGroup;
      private RadioButton optDate;
      private RadioButton optTrace;
      private RadioButton optManual;
      private RadioButton optAnchor;
      private RadioButton optNone;
      private GroupBox grpManual;
      private GroupBox grpTrace;
      private Button btnOK;
      private Button btnCancel;
      private GroupBox grpDate;
      private CheckBox chkSort;
      private ListBox lstTrace;
      private ListBox lstDate;
      private TextBox txtEnd;
      private TextBox txtStart;
      private Label lblEnd;
      private Label lblStart;
      /// <summary>
      /// True while code writes into the range boxes, so start_TextChanged and end_TextChanged
      /// return at once instead of reacting to their own edits.
      /// </summary>
      private bool skip = false;
      /// <summary>
      /// Index i in start and end is one group; index 0 holds the designer's txtStart and txtEnd,
      /// and later pairs are created by loadAnother.
      /// </summary>
      private List<TextBox> start = new List<TextBox>();
      private List<TextBox> end = new List<TextBox>();

      //Required by the Windows Form Designer
      private System.ComponentModel.Container components = null;
      #endregion

      public GroupDlg(object grp, bool allowSort, int dataRows, DRANERELCfg cfg)
         {
         InitializeComponent();
         start.Add(txtStart);
         end.Add(txtEnd);
         maxRows = minRows;
         maxEnd = dataRows;
         // dt takes the int grouping code, 0 when grp is null and -1 for other types; trc takes a
         // string grouping in upper case.
         int dt = -1;
         string trc = String.Empty;
         if (grp == null)
            dt = 0;
         else if (grp is int)
            dt = (int)grp;
         else if (grp is string)
            trc = grp.ToString().ToUpper();
         // Without data rows, manual ranges cannot be edited, so an int[] grouping is dropped and
         // the dialog falls back to None.
         if (dataRows == 0)
            {
            if (grp != null && grp.GetType() == typeof(int[]))
               {
               grp = null;
               dt = 0;
               }
            optManual.Enabled = false;
            }
         optAnchor.Text = cfg.GetStr(CfgItem.anchorlabel); 
         // Each date item carries its grouping code as data and is preselected when dt matches
         // that code.
         lstDate.Items.Add(new ListItem(DateStr.Year, 11));
         if (dt == 11)
            lstDate.SelectedIndex = lstDate.FindStringExact(DateStr.Year);
         lstDate.Items.Add(new ListItem(DateStr.Quarter, 20));
         if (dt == 20)
            lstDate.SelectedIndex = lstDate.FindStringExact(DateStr.Quarter);
         lstDate.Items.Add(new ListItem(DateStr.Month, 12));
         if (dt == 12)
            lstDate.SelectedIndex = lstDate.FindStringExact(DateStr.Month);
         lstDate.Items.Add(new ListItem(DateStr.Week, 21));
         if (dt == 21)
            lstDate.SelectedIndex = lstDate.FindStringExact(DateStr.Week);
         lstDate.Items.Add(new ListItem(DateStr.Day, 13));
         if (dt == 13)
            lstDate.SelectedIndex = lstDate.FindStringExact(DateStr.Day);
         lstDate.Items.Add(new ListItem(DateStr.Hour, 14));
         if (dt == 14)
            lstDate.SelectedIndex = lstDate.FindStringExact(DateStr.Hour);
         string newTrc, label;
         // Trace entries carry "UDL" plus the trace index as data, followed by PARTNO; the entry
         // whose data equals trc is preselected.
         foreach (int i in cfg.DefinedTrace(false))
            {
            newTrc = "UDL" + i.ToString();
            label = cfg.TraceLabel(i);
            lstTrace.Items.Add(new ListItem(label, newTrc));
            if (trc == newTrc)
               lstTrace.SelectedIndex = lstTrace.FindStringExact(label);
            }
         newTrc = "PARTNO";
         label = cfg.GetStr(CfgItem.partlabel);
         lstTrace.Items.Add(new ListItem(label, newTrc));
         if (trc == newTrc)
            lstTrace.SelectedIndex = lstTrace.FindStringExact(label);
         if (allowSort)
            chkSort.Checked = true;
         else
            chkSort.Enabled = false;
         // Writes from here on must not trigger the range handlers.
         skip = true;
         start[0].Text = "1";
         // The selected option follows the incoming value: 1 selects Anchor, 11–21 selects Date, a
         // string selects Trace, an int[] selects Manual, and anything else selects None. For a
         // string, sort is ticked only when it differs from its upper-case form, because Value
         // lowercases the name to request sorting. For example, "udl3" ticks sort and "PARTNO"
         // does not.
         if (dt == 1)
            {
            optAnchor.Checked = true;
            }
         else if (dt > 10 && dt < 22)
            optDate.Checked = true;
         else if (grp != null && grp is string)
            {
            optTrace.Checked = true;
            chkSort.Checked = (allowSort && grp.ToString() != trc);
            }
         else
            {
            // Each array value is the first row of a new group. The previous group ends one row
            // earlier. For example, [10, 25] with 40 rows gives rows 1–9, 10–24 and 25–40.
            if (grp != null && grp.GetType() == typeof(int[]))
               {
               int[] pt = (int[])grp;
               for (int i = 0; i < pt.Length; i++)
                  {
                  loadAnother(i + 1);
                  int p = pt[i];
                  end[i].Text = (p - 1).ToString();
                  start[i + 1].Text = p.ToString();
                  }
               optManual.Checked = true;
               }
            else
               optNone.Checked = true;
            }
         // The last group always ends at the last data row.
         end[end.Count - 1].Text = maxEnd.ToString();
         skip = false;
         if (lstDate.SelectedIndex == -1)
            lstDate.SelectedIndex = lstDate.FindStringExact(DateStr.Hour);
         // If a "UDLn" value names a trace that is not in the defined list, an entry is appended
         // for it so the incoming selection is kept. Otherwise the first entry is selected.
         if (lstTrace.SelectedIndex == -1)
            {
            int p = 0;
            if (trc.StartsWith("UDL") && trc.Length > 3 && Int32.TryParse(trc.Substring(3), out p))
               {
               lstTrace.Items.Add(new ListItem(cfg.TraceLabel(p), trc));
               lstTrace.SelectedIndex = lstTrace.Items.Count - 1;
               }
            else
               lstTrace.SelectedIndex = 0;
            }
         }

      /// <summary>
      /// Appends one end box and one start box below the current last pair, copying size and left
      /// position from the designer boxes and tab order from the previous box. It hooks both boxes
      /// to the range handlers and grows the form once the rows exceed maxRows.
      /// </summary>
      private void loadAnother(int p)
         {
         System.Windows.Forms.TextBox txt = new System.Windows.Forms.TextBox();
         TextBox lbl = end[end.Count - 1];
         txt.Location = new Point(txtEnd.Left, lbl.Top + lbl.Height + 5);
         txt.Size = txtEnd.Size;
         txt.TabIndex = lbl.TabIndex + 1;
         txt.TextChanged += new System.EventHandler(end_TextChanged);
         end.Add(txt);
         grpManual.Controls.Add(txt);
         txt = new System.Windows.Forms.TextBox();
         lbl = start[start.Count - 1];
         txt.Location = new Point(txtStart.Left, lbl.Top + lbl.Height + 5);
         txt.Size = txtStart.Size;
         txt.TabIndex = lbl.TabIndex + 1;
         txt.TextChanged += new System.EventHandler(start_TextChanged);
         start.Add(txt);
         grpManual.Controls.Add(txt);
         if (end.Count > maxRows)
            expand();
         }

      /// <summary>
      /// Grows the manual panel and the form by one row (box height plus 5 pixels of spacing) and
      /// moves the form up by half of that so it stays centred. The top is clamped to the screen's
      /// top edge.
      /// </summary>
      private void expand()
         {
         maxRows = end.Count;
         int delta_h = txtEnd.Height + 5;
         grpManual.Height += delta_h;
         Screen scrn = Screen.FromPoint(this.Location);
         this.Top -= delta_h / 2;
         this.Height += delta_h;
         if (this.Top < scrn.Bounds.Top)
            this.Top = scrn.Bounds.Top;
         }

      /// <summary>
      /// Returns an object containing the grouping parameters, as follows:
      /// 0:    None
      /// int:  11, 12, 13, 14, 20 or 21 for a new group when the sample
      ///       time changes in the selected date/time unit
      /// 1:    Use anchor point
      /// int[]:Exact starting points for subgroups
      /// string: Trace column name for group change
      /// </summary>
      public object Value()
         {
         if (optNone.Checked)
            return 0;
         else if (optAnchor.Checked)
            return 1;
         else if (optDate.Checked)
            {
            // With no date item selected, control falls through to return null.
            if (lstDate.SelectedItem != null)
               {
               ListItem it = (ListItem)lstDate.SelectedItem;
               return it.Data();
               }
            }
         else if (optTrace.Checked)
            {
            if (lstTrace.SelectedItem != null)
               {
               ListItem it = (ListItem)lstTrace.SelectedItem;
               // Sorting is requested by returning the column name in lower case, which the
               // constructor decodes.
               if (chkSort.Enabled && chkSort.Checked)
                  return it.Data().ToString().ToLower();
               return it.Data();
               }
            }
         else if (optManual.Checked)
            {
            // Only the starts of the second and later rows are returned, since the first row
            // starts at 1 and each end is implied by the next start. For example, rows 1–9, 10–24
            // and 25–40 give [10, 25]. The boxes must hold integers, which btnOK_Click checks
            // through defineError.
            List<int> data = new List<int>();
            for (int i = 1; i < start.Count; i++)
               data.Add(Convert.ToInt32(start[i].Text));
            return data.ToArray();
            }
         return null;
         }

      #region Event Handlers

      private void optNone_CheckedChanged(object sender, EventArgs e)
         {
         showPanel(false, false, false);
         }

      private void optAnchor_CheckedChanged(object sender, EventArgs e)
         {
         showPanel(false, false, false);
         }

      private void optManual_CheckedChanged(object sender, EventArgs e)
         {
         showPanel(false, true, false);
         }

      private void optTrace_CheckedChanged(object sender, EventArgs e)
         {
         showPanel(false, false, true);
         }

      private void optDate_CheckedChanged(object sender, EventArgs e)
         {
         showPanel(true, false, false);
         }


      /// <summary>
      /// The three panels sit at the same place in the form, so only the requested one is shown.
      /// </summary>
      private void showPanel(bool date, bool manual, bool trace)
         {
         grpDate.Visible = date;
         grpManual.Visible = manual;
         grpTrace.Visible = trace;
         }

      private void lstTrace_SelectedIndexChanged(object sender, EventArgs e)
         {
          // Fills the sort checkbox caption with the selected trace label.
          chkSort.Text = DRANERELStrings.GetResourceString(Resources.SortBy, lstTrace.Text);
         }

      /// <summary>
      /// Finds which row's start box fired by comparing against the list. It acts only when both
      /// boxes parse, start is at least 1 and end is not below start.
      /// </summary>
      private void start_TextChanged(object sender, EventArgs e)
         {
         if (skip)
            return;
         int p = -1;
         for (int i = 0; i < start.Count; i++)
            {
            if (start[i] == sender)
               {
               p = i;
               break;
               }
            }
         if (p == -1)
            //We shouldn't be here
            return;
         int s, f;
         if (Int32.TryParse(start[p].Text, out s) && Int32.TryParse(end[p].Text, out f))
            {
            if (f >= s && s >= 1)
               {
               skip = true;
               // Typing a start above 1 in the first row inserts a new first row. It appends an
               // empty pair and shifts every row down one, then sets row 0 to run from 1 to one
               // below the typed value. For example, typing 5 in the first start gives rows 1–4
               // and 5 to the old end.
               if (p == 0)
                  {
                  if (s > 1)
                     {
                     // The caret is saved because the shift moves the text being typed into
                     // start[1], where editing then continues.
                     int sel = start[0].SelectionStart;
                     int sel_end = start[0].SelectionLength;
                     loadAnother(end.Count);
                     for (int i = end.Count - 1; i > 0; i--)
                        {
                        start[i].Text = start[i - 1].Text;
                        end[i].Text = end[i - 1].Text;
                        }
                     start[0].Text = "1";
                     end[0].Text = (Convert.ToInt32(start[1].Text) - 1).ToString();
                     start[1].SelectionStart = sel;
                     start[1].SelectionLength = sel_end;
                     try
                        {
                        start[1].Focus();
                        }
                     catch (Exception iex)
                        {
                        }
                     }
                  }
               else
                  {
                  // In a later row, the previous row's end follows this start, ending one row
                  // before it.
                  if (s > 1)
                     end[p - 1].Text = ((Convert.ToInt32(start[p].Text) - 1)).ToString();
                  else //a[p] becomes zero
                     end[p - 1].Text = String.Empty;
                  }
               skip = false;
               }
            return;
            }
         // Partial or invalid input leaves the rows untouched, unless both boxes of the row are
         // now empty, in which case the row is removed.
         if (start[p].Text.Length + end[p].Text.Length == 0)
            remove(p);
         }

      /// <summary>
      /// Shifts the rows after index up by one and drops the last pair of boxes. It re-pins the
      /// last end to maxEnd and shrinks the form if it had grown, then repairs the neighbour. For
      /// example, removing the middle of 1–9, 10–24, 25–40 leaves 1–9 and 25–40, and the first end
      /// is then raised to 24. A lone row is never removed.
      /// </summary>
      private void remove(int index)
         {
         if (end.Count <= 1)
            return;
         skip = true;
         for (int i = index; i < end.Count - 1; i++)
            {
            start[i].Text = start[i + 1].Text;
            end[i].Text = end[i + 1].Text;
            }
         int r = start.Count - 1;
         grpManual.Controls.Remove(start[r]);
         grpManual.Controls.Remove(end[r]);
         start.RemoveAt(r);
         end.RemoveAt(r);
         if (end[end.Count - 1].Text != maxEnd.ToString())
            end[end.Count - 1].Text = maxEnd.ToString();
         if (maxRows > minRows)
            compress(1);
         // Removing the first row restarts the new first row at 1.
         if (index == 0)
            {
            if (start[0].Text != "1")
               start[0].Text = "1";
            }
         else if (index == end.Count)
            {
            if (end[index - 1].Text != maxEnd.ToString())
               end[index - 1].Text = maxEnd.ToString();
            }
         else
            {
            int t, e;
            if (Int32.TryParse(start[index].Text, out t) && Int32.TryParse(end[index - 1].Text, out e))
               {
               // The previous end is only raised, so a gap is closed but an overlap is left as is.
               if (t - 1 > e)
                  end[index - 1].Text = (t - 1).ToString();
               }
            }
         skip = false;
         }

      /// <summary>
      /// While rows still reach minRows, maxRows simply tracks the row count. Otherwise maxRows
      /// drops by up to num, but not below minRows, and if it is already at minRows the method
      /// returns without resizing. Each call that resizes shrinks the panel and form by a single
      /// row height and moves the form down by half of it.
      /// </summary>
      private void compress(int num)
         {
         if (end.Count >= minRows)
            maxRows = end.Count;
         else
            {
            if (maxRows > minRows)
               {
               for (int i = 1; i <= num; i++)
                  {
                  if (maxRows > minRows)
                     maxRows--;
                  else
                     break;
                  }
               }
            else
               {
               maxRows = minRows;
               return;
               }
            }
         int delta_h = end[0].Height + 5;
         grpManual.Height -= delta_h;
         this.Height -= delta_h;
         this.Top += delta_h / 2;
         }

      /// <summary>
      /// Finds which row's end box fired. It acts only when both boxes parse, end is not below
      /// start and end does not exceed maxEnd.
      /// </summary>
      private void end_TextChanged(object sender, EventArgs e)
         {
         if (skip)
            return;
         int p = -1;
         for (int i = 0; i < end.Count; i++)
            {
            if (end[i] == sender)
               {
               p = i;
               break;
               }
            }
         if (p == -1)
            //We shouldn't be here
            return;
         int s, f;
         if (Int32.TryParse(start[p].Text, out s) && Int32.TryParse(end[p].Text, out f))
            {
            if (f >= s && f <= maxEnd)
               {
               skip = true;
               // Ending a row at the last data row deletes every row after it, then shrinks the
               // form by the number of rows removed.
               if (f == maxEnd)
                  {
                  int cnt = end.Count;
                  for (int i = cnt - 1; i > p; i--)
                     {
                     grpManual.Controls.Remove(start[i]);
                     grpManual.Controls.Remove(end[i]);
                     start.RemoveAt(i);
                     end.RemoveAt(i);
                     }
                  if (end[end.Count - 1].Text != maxEnd.ToString())
                     end[end.Count - 1].Text = maxEnd.ToString();
                  if (maxRows > minRows && end.Count < cnt)
                     compress(cnt - end.Count);
                  }
               else
                  {
                  // Ending the last row early appends a new row running from the next row to
                  // maxEnd.
                  if (p == end.Count - 1)
                     {
                     loadAnother(p + 1);
                     end[p + 1].Text = maxEnd.ToString();
                     start[p + 1].Text = (Convert.ToInt32(end[p].Text) + 1).ToString();
                     }
                  else
                     {
                     // The next row now starts one row after this end. While that start passes the
                     // next row's end, the next row is swallowed: the ends below it shift up and
                     // the last pair is removed. For example, setting the first end of 1–9, 10–24,
                     // 25–40 to 30 gives 1–30 and 31–40.
                     start[p + 1].Text = (Convert.ToInt32(end[p].Text) + 1).ToString();
                     while (Convert.ToInt32(start[p + 1].Text) > Convert.ToInt32(end[p + 1].Text))
                        {
                        for (int i = p + 1; i < end.Count - 1; i++)
                           {
                           if (i > p + 1)
                              start[i].Text = start[i + 1].Text;
                           end[i].Text = end[i + 1].Text;
                           }
                        grpManual.Controls.Remove(start[start.Count - 1]);
                        grpManual.Controls.Remove(end[end.Count - 1]);
                        start.RemoveAt(start.Count - 1);
                        end.RemoveAt(end.Count - 1);
                        if (end[end.Count - 1].Text != maxEnd.ToString())
                           end[end.Count - 1].Text = maxEnd.ToString();
                        if (maxRows > minRows)
                           compress(1);
                        if (p + 1 >= end.Count)
                           break;
                        }
                     }
                  }
               skip = false;
               }
            return;
            }
         if (start[p].Text.Length + end[p].Text.Length == 0)
            remove(p);
         }

      private void btnOK_Click(object sender, EventArgs e)
         {
         // Only manual ranges need checking; other options close at once.
         if (optManual.Checked)
            {
            if (defineError())
               return;
            }
         DialogResult = DialogResult.OK;
         Close();
         }

      /// <summary>
      /// Shows a message, focuses the first offending box and returns true on the first problem
      /// found. It first checks that each row parses and that its start does not exceed its end. It
      /// then checks that starts and ends strictly increase from one row to the next. For example,
      /// starts 10 and 10 report GroupUnique, and starts 25 then 10 report GroupOrder.
      /// </summary>
      private bool defineError()
         {
         int s, f;
         for (int i = 0; i < end.Count; i++)
            {
            if (!Int32.TryParse(start[i].Text, out s))
               {
               DRANERELMsg.Show(Resources.GroupErase);
               start[i].Focus();
               return true;
               }
            if (!Int32.TryParse(end[i].Text, out f))
               {
               DRANERELMsg.Show(Resources.GroupErase);
               end[i].Focus();
               return true;
               }
            if (s > f)
               {
               DRANERELMsg.Show(Resources.GroupStartSmaller);
               start[i].Focus();
               return true;
               }
            }
         for (int i = 0; i < end.Count - 1; i++)
            {
            int e = Convert.ToInt32(start[i].Text);
            int f2 = Convert.ToInt32(start[i + 1].Text);
            if (e == f2)
               {
               DRANERELMsg.Show(Resources.GroupUnique);
               start[i].Focus();
               return true;
               }
            if (e > f2)
               {
               DRANERELMsg.Show(Resources.GroupOrder);
               start[i].Focus();
               return true;
               }
            e = Convert.ToInt32(end[i].Text);
            f2 = Convert.ToInt32(end[i + 1].Text);
            if (e == f2)
               {
               DRANERELMsg.Show(Resources.GroupUnique);
               end[i].Focus();
               return true;
               }
            if (e > f2)
               {
               DRANERELMsg.Show(Resources.GroupOrder);
               end[i].Focus();
               return true;
               }
            }
         return false;
         }

      #endregion

      #region Windows Form Designer generated code
      protected override void Dispose(bool disposing)
         {
         if (disposing)
            {
            if (components != null)
               {
               components.Dispose();
               }
            }
         base.Dispose(disposing);
         }

      /// <summary>
      /// The manual, trace and date panels share one position and start hidden until an option is
      /// chosen; txtStart and txtEnd form the first manual row.
      /// </summary>
      private void InitializeComponent()
         {
            this.grpGroup = new System.Windows.Forms.GroupBox();
            this.optDate = new System.Windows.Forms.RadioButton();
            this.optTrace = new System.Windows.Forms.RadioButton();
            this.optManual = new System.Windows.Forms.RadioButton();
            this.optAnchor = new System.Windows.Forms.RadioButton();
            this.optNone = new System.Windows.Forms.RadioButton();
            this.grpManual = new System.Windows.Forms.GroupBox();
            this.txtEnd = new System.Windows.Forms.TextBox();
            this.txtStart = new System.Windows.Forms.TextBox();
            this.lblEnd = new System.Windows.Forms.Label();
            this.lblStart = new System.Windows.Forms.Label();
            this.grpTrace = new System.Windows.Forms.GroupBox();
            this.chkSort = new System.Windows.Forms.CheckBox();
            this.lstTrace = new System.Windows.Forms.ListBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.grpDate = new System.Windows.Forms.GroupBox();
            this.lstDate = new System.Windows.Forms.ListBox();
            this.grpGroup.SuspendLayout();
            this.grpManual.SuspendLayout();
            this.grpTrace.SuspendLayout();
            this.grpDate.SuspendLayout();
            this.SuspendLayout();
            // 
            // grpGroup
            // 
            this.grpGroup.Controls.Add(this.optDate);
            this.grpGroup.Controls.Add(this.optTrace);
            this.grpGroup.Controls.Add(this.optManual);
            this.grpGroup.Controls.Add(this.optAnchor);
            this.grpGroup.Controls.Add(this.optNone);
            this.grpGroup.ForeColor = System.Drawing.SystemColors.ControlText;
            this.grpGroup.Location = new System.Drawing.Point(14, 12);
            this.grpGroup.Name = "grpGroup";
            this.grpGroup.Size = new System.Drawing.Size(212, 192);
            this.grpGroup.TabIndex = 0;
            this.grpGroup.TabStop = false;
            this.grpGroup.Text = "Group data by";
            // 
            // optDate
            // 
            this.optDate.AutoSize = true;
            this.optDate.Location = new System.Drawing.Point(22, 149);
            this.optDate.Name = "optDate";
            this.optDate.Size = new System.Drawing.Size(127, 17);
            this.optDate.TabIndex = 4;
            this.optDate.TabStop = true;
            this.optDate.Text = "Date/time change";
            this.optDate.UseVisualStyleBackColor = true;
            this.optDate.CheckedChanged += new System.EventHandler(this.optDate_CheckedChanged);
            // 
            // optTrace
            // 
            this.optTrace.AutoSize = true;
            this.optTrace.Location = new System.Drawing.Point(22, 120);
            this.optTrace.Name = "optTrace";
            this.optTrace.Size = new System.Drawing.Size(137, 17);
            this.optTrace.TabIndex = 3;
            this.optTrace.TabStop = true;
            this.optTrace.Text = "Traceability change";
            this.optTrace.UseVisualStyleBackColor = true;
            this.optTrace.CheckedChanged += new System.EventHandler(this.optTrace_CheckedChanged);
            // 
            // optManual
            // 
            this.optManual.AutoSize = true;
            this.optManual.Location = new System.Drawing.Point(22, 91);
            this.optManual.Name = "optManual";
            this.optManual.Size = new System.Drawing.Size(121, 17);
            this.optManual.TabIndex = 2;
            this.optManual.TabStop = true;
            this.optManual.Text = "Manual selection";
            this.optManual.UseVisualStyleBackColor = true;
            this.optManual.CheckedChanged += new System.EventHandler(this.optManual_CheckedChanged);
            // 
            // optAnchor
            // 
            this.optAnchor.AutoSize = true;
            this.optAnchor.Location = new System.Drawing.Point(22, 62);
            this.optAnchor.Name = "optAnchor";
            this.optAnchor.Size = new System.Drawing.Size(104, 17);
            this.optAnchor.TabIndex = 1;
            this.optAnchor.TabStop = true;
            this.optAnchor.Text = "[anchor point]";
            this.optAnchor.UseVisualStyleBackColor = true;
            this.optAnchor.CheckedChanged += new System.EventHandler(this.optAnchor_CheckedChanged);
            // 
            // optNone
            // 
            this.optNone.AutoSize = true;
            this.optNone.Location = new System.Drawing.Point(22, 33);
            this.optNone.Name = "optNone";
            this.optNone.Size = new System.Drawing.Size(55, 17);
            this.optNone.TabIndex = 0;
            this.optNone.TabStop = true;
            this.optNone.Text = "None";
            this.optNone.UseVisualStyleBackColor = true;
            this.optNone.CheckedChanged += new System.EventHandler(this.optNone_CheckedChanged);
            // 
            // grpManual
            // 
            this.grpManual.Controls.Add(this.txtEnd);
            this.grpManual.Controls.Add(this.txtStart);
            this.grpManual.Controls.Add(this.lblEnd);
            this.grpManual.Controls.Add(this.lblStart);
            this.grpManual.ForeColor = System.Drawing.SystemColors.ControlText;
            this.grpManual.Location = new System.Drawing.Point(249, 12);
            this.grpManual.Name = "grpManual";
            this.grpManual.Size = new System.Drawing.Size(233, 166);
            this.grpManual.TabIndex = 2;
            this.grpManual.TabStop = false;
            this.grpManual.Text = "Define groups";
            this.grpManual.Visible = false;
            // 
            // txtEnd
            // 
            this.txtEnd.Location = new System.Drawing.Point(126, 40);
            this.txtEnd.Name = "txtEnd";
            this.txtEnd.Size = new System.Drawing.Size(101, 20);
            this.txtEnd.TabIndex = 3;
            this.txtEnd.Text = "0";
            this.txtEnd.TextChanged += new System.EventHandler(this.end_TextChanged);
            // 
            // txtStart
            // 
            this.txtStart.Location = new System.Drawing.Point(6, 41);
            this.txtStart.Name = "txtStart";
            this.txtStart.Size = new System.Drawing.Size(101, 20);
            this.txtStart.TabIndex = 2;
            this.txtStart.Text = "0";
            this.txtStart.TextChanged += new System.EventHandler(this.start_TextChanged);
            // 
            // lblEnd
            // 
            this.lblEnd.AutoSize = true;
            this.lblEnd.Location = new System.Drawing.Point(123, 23);
            this.lblEnd.Name = "lblEnd";
            this.lblEnd.Size = new System.Drawing.Size(61, 13);
            this.lblEnd.TabIndex = 1;
            this.lblEnd.Text = "End point";
            // 
            // lblStart
            // 
            this.lblStart.AutoSize = true;
            this.lblStart.Location = new System.Drawing.Point(6, 23);
            this.lblStart.Name = "lblStart";
            this.lblStart.Size = new System.Drawing.Size(66, 13);
            this.lblStart.TabIndex = 0;
            this.lblStart.Text = "Start point";
            // 
            // grpTrace
            // 
            this.grpTrace.Controls.Add(this.chkSort);
            this.grpTrace.Controls.Add(this.lstTrace);
            this.grpTrace.ForeColor = System.Drawing.SystemColors.ControlText;
            this.grpTrace.Location = new System.Drawing.Point(249, 12);
            this.grpTrace.Name = "grpTrace";
            this.grpTrace.Size = new System.Drawing.Size(262, 172);
            this.grpTrace.TabIndex = 3;
            this.grpTrace.TabStop = false;
            this.grpTrace.Text = "New group when traceability changes";
            this.grpTrace.Visible = false;
            // 
            // chkSort
            // 
            this.chkSort.AutoSize = true;
            this.chkSort.Location = new System.Drawing.Point(12, 145);
            this.chkSort.Name = "chkSort";
            this.chkSort.Size = new System.Drawing.Size(66, 17);
            this.chkSort.TabIndex = 1;
            this.chkSort.Text = "Sort by";
            this.chkSort.UseVisualStyleBackColor = true;
            // 
            // lstTrace
            // 
            this.lstTrace.FormattingEnabled = true;
            this.lstTrace.Location = new System.Drawing.Point(12, 22);
            this.lstTrace.Name = "lstTrace";
            this.lstTrace.Size = new System.Drawing.Size(238, 108);
            this.lstTrace.TabIndex = 0;
            this.lstTrace.SelectedIndexChanged += new System.EventHandler(this.lstTrace_SelectedIndexChanged);
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnOK.Location = new System.Drawing.Point(119, 224);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(93, 28);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(315, 222);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(93, 28);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // grpDate
            // 
            this.grpDate.Controls.Add(this.lstDate);
            this.grpDate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.grpDate.Location = new System.Drawing.Point(251, 12);
            this.grpDate.Name = "grpDate";
            this.grpDate.Size = new System.Drawing.Size(231, 120);
            this.grpDate.TabIndex = 1;
            this.grpDate.TabStop = false;
            this.grpDate.Text = "New group when date/time changes";
            this.grpDate.Visible = false;
            // 
            // lstDate
            // 
            this.lstDate.FormattingEnabled = true;
            this.lstDate.Location = new System.Drawing.Point(12, 22);
            this.lstDate.Name = "lstDate";
            this.lstDate.Size = new System.Drawing.Size(200, 82);
            this.lstDate.TabIndex = 0;
            // 
            // GroupDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(527, 264);
            this.Controls.Add(this.grpDate);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.grpManual);
            this.Controls.Add(this.grpTrace);
            this.Controls.Add(this.grpGroup);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "GroupDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Group SPC Data";
            this.grpGroup.ResumeLayout(false);
            this.grpGroup.PerformLayout();
            this.grpManual.ResumeLayout(false);
            this.grpManual.PerformLayout();
            this.grpTrace.ResumeLayout(false);
            this.grpTrace.PerformLayout();
            this.grpDate.ResumeLayout(false);
            this.ResumeLayout(false);

         }
		#endregion
		}
	}

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
{
  /// <summary>
  /// Edits the list of Minitab commands offered by MtbOptionsDlg. Each entry is
  /// "name&lt;TAB&gt;command". OK stores the list through ChartReport.MinitabSetCommands, which
  /// clears the stored list when it equals the defaults.
  /// </summary>
  public class MtbCmdsDlg : Form
  {
    private bool spc;

    private ListBox lstCmds;
    private Label lblName;
    private TextBox txtName;
    private Label lblCommand;
    private TextBox txtCommand;
    private Button btnAdd;
    private Button btnReplace;
    private Button btnDelete;
    private Button btnUp;
    private Button btnDown;
    private Button btnDefaults;
    private Button btnOK;
    private Button btnCancel;
    private IContainer components = null;

    /// <param name="items">current commands, "name&lt;TAB&gt;command"</param>
    /// <param name="spc">SPC (true) or DMS (false) command list</param>
    public MtbCmdsDlg(List<string> items, bool spc)
    {
      InitializeComponent();
      this.spc = spc;
      // One custom tab stop lines the names and commands up in two columns. The offsets apply only
      // once UseCustomTabOffsets is true.
      ListBox.IntegerCollection tabs = lstCmds.CustomTabOffsets;
      tabs.Clear();
      tabs.Add(124);
      lstCmds.UseCustomTabOffsets = true;
      foreach (string cmd in items)
        lstCmds.Items.Add(cmd);
      if (lstCmds.Items.Count > 0)
        lstCmds.SelectedIndex = 0;
    }

    /// <summary>
    /// Entry built from the two fields; empty when the command is empty.
    /// </summary>
    private string entry()
    {
      // A tab separates name from command, so tabs typed in either field become spaces.
      string name = txtName.Text.Trim().Replace("\t", " ");
      string command = txtCommand.Text.Trim().Replace("\t", " ");
      // An empty name is allowed but an empty command is not. The empty return tells the callers
      // to stop.
      if (command.Length == 0)
      {
        DRANERELMsg.Show(Properties.Resources.InvalidEntry);
        txtCommand.Focus();
        return string.Empty;
      }
      return name + "\t" + command;
    }

    private void lstCmds_SelectedIndexChanged(object sender, EventArgs e)
    {
      if (lstCmds.SelectedItem == null)
        return;
      string s = lstCmds.SelectedItem.ToString();
      int j = s.IndexOf('\t');
      // An entry without a tab is loaded entirely as the command, with a blank name.
      if (j > -1)
      {
        txtName.Text = s.Substring(0, j);
        txtCommand.Text = s.Substring(j + 1);
      }
      else
      {
        txtName.Text = string.Empty;
        txtCommand.Text = s;
      }
    }

    private void btnAdd_Click(object sender, EventArgs e)
    {
      string s = entry();
      if (s.Length == 0)
        return;
      // A new command goes below the selected one, or at the end.
      int pos = lstCmds.SelectedIndex + 1;
      if (pos <= 0)
        pos = lstCmds.Items.Count;
      lstCmds.Items.Insert(pos, s);
      lstCmds.SelectedIndex = pos;
    }

    private void btnReplace_Click(object sender, EventArgs e)
    {
      int i = lstCmds.SelectedIndex;
      if (i < 0)
      {
        DRANERELMsg.Show(Properties.Resources.PleaseSelectItem);
        return;
      }
      string s = entry();
      if (s.Length == 0)
        return;
      lstCmds.Items[i] = s;
      lstCmds.SelectedIndex = i;
    }

    private void btnDelete_Click(object sender, EventArgs e)
    {
      int i = lstCmds.SelectedIndex;
      if (i < 0)
      {
        DRANERELMsg.Show(Properties.Resources.PleaseSelectItem);
        return;
      }
      lstCmds.Items.RemoveAt(i);
      if (lstCmds.Items.Count > 0)
        lstCmds.SelectedIndex = Math.Min(i, lstCmds.Items.Count - 1);
    }

    private void move(int step)
    {
      int i = lstCmds.SelectedIndex;
      int j = i + step;
      if (i < 0 || j < 0 || j >= lstCmds.Items.Count)
        return;
      object item = lstCmds.Items[i];
      lstCmds.Items.RemoveAt(i);
      lstCmds.Items.Insert(j, item);
      lstCmds.SelectedIndex = j;
    }

    private void btnUp_Click(object sender, EventArgs e)
    {
      move(-1);
    }

    private void btnDown_Click(object sender, EventArgs e)
    {
      move(1);
    }

    private void btnDefaults_Click(object sender, EventArgs e)
    {
      // Only the dialog's list is reset. Nothing is stored until OK, so Cancel keeps the earlier
      // commands.
      lstCmds.Items.Clear();
      foreach (string cmd in ChartReport.MinitabDefaultCommands(spc))
        lstCmds.Items.Add(cmd);
      if (lstCmds.Items.Count > 0)
        lstCmds.SelectedIndex = 0;
    }

    private void btnOK_Click(object sender, EventArgs e)
    {
      List<string> cmds = new List<string>();
      foreach (object cmd in lstCmds.Items)
        cmds.Add(cmd.ToString());
      // btnOK has no DialogResult, so the list is stored here before closing. An emptied list is
      // passed on as it is.
      ChartReport.MinitabSetCommands(cmds, spc);
      DialogResult = DialogResult.OK;
      Close();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.lstCmds = new ListBox();
      this.lblName = new Label();
      this.txtName = new TextBox();
      this.lblCommand = new Label();
      this.txtCommand = new TextBox();
      this.btnAdd = new Button();
      this.btnReplace = new Button();
      this.btnDelete = new Button();
      this.btnUp = new Button();
      this.btnDown = new Button();
      this.btnDefaults = new Button();
      this.btnOK = new Button();
      this.btnCancel = new Button();
      this.SuspendLayout();
      //
      // lstCmds
      //
      this.lstCmds.FormattingEnabled = true;
      this.lstCmds.HorizontalScrollbar = true;
      this.lstCmds.IntegralHeight = false;
      this.lstCmds.Location = new Point(12, 12);
      this.lstCmds.Name = "lstCmds";
      this.lstCmds.Size = new Size(400, 200);
      this.lstCmds.TabIndex = 0;
      this.lstCmds.SelectedIndexChanged += new EventHandler(this.lstCmds_SelectedIndexChanged);
      //
      // btnUp
      //
      this.btnUp.Location = new Point(420, 12);
      this.btnUp.Name = "btnUp";
      this.btnUp.Size = new Size(87, 28);
      this.btnUp.TabIndex = 1;
      this.btnUp.Text = "Up";
      this.btnUp.UseVisualStyleBackColor = true;
      this.btnUp.Click += new EventHandler(this.btnUp_Click);
      //
      // btnDown
      //
      this.btnDown.Location = new Point(420, 46);
      this.btnDown.Name = "btnDown";
      this.btnDown.Size = new Size(87, 28);
      this.btnDown.TabIndex = 2;
      this.btnDown.Text = "Down";
      this.btnDown.UseVisualStyleBackColor = true;
      this.btnDown.Click += new EventHandler(this.btnDown_Click);
      //
      // btnDelete
      //
      this.btnDelete.Location = new Point(420, 94);
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.Size = new Size(87, 28);
      this.btnDelete.TabIndex = 3;
      this.btnDelete.Text = Properties.Resources.Delete;
      this.btnDelete.UseVisualStyleBackColor = true;
      this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
      //
      // btnDefaults
      //
      this.btnDefaults.Location = new Point(420, 184);
      this.btnDefaults.Name = "btnDefaults";
      this.btnDefaults.Size = new Size(87, 28);
      this.btnDefaults.TabIndex = 4;
      this.btnDefaults.Text = Properties.Resources.Default;
      this.btnDefaults.UseVisualStyleBackColor = true;
      this.btnDefaults.Click += new EventHandler(this.btnDefaults_Click);
      //
      // lblName
      //
      this.lblName.AutoSize = true;
      this.lblName.Location = new Point(12, 222);
      this.lblName.Name = "lblName";
      this.lblName.TabIndex = 5;
      this.lblName.Text = "Command name";
      //
      // txtName
      //
      this.txtName.Location = new Point(12, 240);
      this.txtName.Name = "txtName";
      this.txtName.Size = new Size(400, 20);
      this.txtName.TabIndex = 6;
      //
      // lblCommand
      //
      this.lblCommand.AutoSize = true;
      this.lblCommand.Location = new Point(12, 266);
      this.lblCommand.Name = "lblCommand";
      this.lblCommand.TabIndex = 7;
      this.lblCommand.Text = "Command contents";
      //
      // txtCommand
      //
      this.txtCommand.Location = new Point(12, 284);
      this.txtCommand.Name = "txtCommand";
      this.txtCommand.Size = new Size(400, 20);
      this.txtCommand.TabIndex = 8;
      //
      // btnAdd
      //
      this.btnAdd.Location = new Point(420, 238);
      this.btnAdd.Name = "btnAdd";
      this.btnAdd.Size = new Size(87, 28);
      this.btnAdd.TabIndex = 9;
      this.btnAdd.Text = DlgStr.New;
      this.btnAdd.UseVisualStyleBackColor = true;
      this.btnAdd.Click += new EventHandler(this.btnAdd_Click);
      //
      // btnReplace
      //
      this.btnReplace.Location = new Point(420, 280);
      this.btnReplace.Name = "btnReplace";
      this.btnReplace.Size = new Size(87, 28);
      this.btnReplace.TabIndex = 10;
      this.btnReplace.Text = Properties.Resources.Edit;
      this.btnReplace.UseVisualStyleBackColor = true;
      this.btnReplace.Click += new EventHandler(this.btnReplace_Click);
      //
      // btnOK
      //
      this.btnOK.Location = new Point(12, 322);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new Size(87, 28);
      this.btnOK.TabIndex = 11;
      this.btnOK.Text = DlgStr.BtnOk;
      this.btnOK.UseVisualStyleBackColor = true;
      this.btnOK.Click += new EventHandler(this.btnOK_Click);
      //
      // btnCancel
      //
      this.btnCancel.DialogResult = DialogResult.Cancel;
      this.btnCancel.Location = new Point(420, 322);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new Size(87, 28);
      this.btnCancel.TabIndex = 12;
      this.btnCancel.Text = DlgStr.BtnCancel;
      this.btnCancel.UseVisualStyleBackColor = true;
      //
      // MtbCmdsDlg
      //
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new Size(519, 362);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Controls.Add(this.btnReplace);
      this.Controls.Add(this.btnAdd);
      this.Controls.Add(this.txtCommand);
      this.Controls.Add(this.lblCommand);
      this.Controls.Add(this.txtName);
      this.Controls.Add(this.lblName);
      this.Controls.Add(this.btnDefaults);
      this.Controls.Add(this.btnDelete);
      this.Controls.Add(this.btnDown);
      this.Controls.Add(this.btnUp);
      this.Controls.Add(this.lstCmds);
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "MtbCmdsDlg";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.StartPosition = FormStartPosition.CenterParent;
      this.Text = "Minitab Commands";
      this.ResumeLayout(false);
      this.PerformLayout();
    }
  }
}

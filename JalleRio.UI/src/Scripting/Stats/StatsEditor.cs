using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using JalleRio.Scripting.Base;
using JalleRio.Scripting.Engines;

namespace JalleRio.Scripting.Stats
{
    /// <summary>
    /// Edits a custom statistic: its label, how its result is formatted and its python code, which
    /// can be tried on sample statistics (Test) or stepped through (Debug). Save stores the stat;
    /// changed code is stored as a new version, so earlier versions can be loaded back from the
    /// version list. ShowDialog returns OK only when the stat was saved.
    /// </summary>
    public class StatsEditor : Form
    {
        /// <summary>
        /// Edited in place: Save changes this object before writing it.
        /// </summary>
        private readonly CustomStat stat;

        private IContainer components = null;
        private Label indexLbl;
        private Label labelLbl;
        private TextBox labelBox;
        private Label typeLbl;
        private ComboBox typeBox;
        private Label formatLbl;
        private TextBox formatBox;
        private Label versionLbl;
        private ComboBox versionBox;
        private CodeBox codeBox;
        private Button testBtn;
        private Button debugBtn;
        private Button saveBtn;
        private Button cancelBtn;

        public StatsEditor(CustomStat stat)
        {
            InitializeComponent();
            this.stat = stat;

            Text = "Custom Statistic - " + (stat.SPC ? JalleRio.Properties.Resources.SPC : JalleRio.Properties.Resources.DMS);
            indexLbl.Text = "Index: " + stat.Index;
            labelBox.Text = stat.Label;
            typeBox.Items.AddRange(Enum.GetNames(typeof(CustomStat.ValueType)));
            // The list holds the enum names, so the type is chosen by name and SelectedType parses
            // it back.
            typeBox.SelectedItem = stat.ReturnType.ToString();
            formatBox.Text = stat.OtherFormat;
            formatBox.Enabled = stat.ReturnType == CustomStat.ValueType.Other;

            codeBox.InitCodeCompletion(StatsEngineBase.GetTypes(stat.SPC), "HC");

            // Newest version first; it is the one loaded into the editor.
            foreach (CustomStat.ScriptInfo script in stat.Scripts.OrderByDescending(x => x.Version))
                versionBox.Items.Add(new VersionItem(script));
            // Selecting the first item loads its code through versionBox_SelectedIndexChanged;
            // with no versions the code box stays empty.
            if (versionBox.Items.Count > 0)
                versionBox.SelectedIndex = 0;
        }

        /// <summary>
        /// One stored version as the version list shows it.
        /// </summary>
        private class VersionItem
        {
            public readonly CustomStat.ScriptInfo Script;

            public VersionItem(CustomStat.ScriptInfo script)
            {
                Script = script;
            }

            public override string ToString()
            {
                // Version -1 is a stat that has never been saved.
                if (Script.Version < 0)
                    return "New";
                return "Version " + Script.Version + " - " + Script.LastEdit + " - " + Script.LastEditor;
            }
        }

        private CustomStat.ValueType SelectedType
        {
            // Needs a selected item; with none, Enum.Parse gets null and throws.
            get { return (CustomStat.ValueType)Enum.Parse(typeof(CustomStat.ValueType), (string)typeBox.SelectedItem); }
        }

        private void versionBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            VersionItem item = versionBox.SelectedItem as VersionItem;
            if (item != null)
                codeBox.Text = item.Script.Code;
        }

        private void typeBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            formatBox.Enabled = SelectedType == CustomStat.ValueType.Other;
        }

        /// <summary>
        /// Runs the code once on generated sample statistics and shows the formatted result, the
        /// error, or that no value was calculated, with anything the code printed.
        /// </summary>
        private void testBtn_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            string message;
            try
            {
                StatsEngineDebug engine = new StatsEngineDebug(Main.GenerateDRANERELMain(null), stat.SPC);
                engine.Execute(codeBox.Text);
                object value;
                string formatted;
                // An engine error wins over any value. The type and format on screen are used, not
                // the stored ones, so they can be tried before saving.
                if (!String.IsNullOrEmpty(engine.ErrorMsg))
                    message = engine.ErrorMsg;
                else if (engine.TryGetStatValue(out value) && engine.TryFormat(value, stat.SPC, SelectedType, formatBox.Text, out formatted))
                    message = "Result: " + formatted;
                else
                    message = "No value was calculated. Assign the result to " + StatsEngineBase.statName + ".";

                string output = engine.Console.ReadAll();
                if (!String.IsNullOrEmpty(output.Trim()))
                    message += "\r\n\r\nOutput:\r\n" + output.Trim();
            }
            catch (Exception ex)
            {
                // Any exception from building or running the engine becomes the message; the
                // cursor is reset in finally before the message box opens.
                message = "Error: " + ex.Message;
            }
            finally
            {
                Cursor = Cursors.Default;
            }
            DRANERELMsg.Show(message);
        }

        /// <summary>
        /// Steps through the code on sample statistics; the code as left in the debugger comes back
        /// into the editor.
        /// </summary>
        private void debugBtn_Click(object sender, EventArgs e)
        {
            StatsEngineDebug engine = new StatsEngineDebug(Main.GenerateDRANERELMain(null), stat.SPC);
            using (DebuggerForm debugger = new DebuggerForm(engine, codeBox.Text))
            {
                debugger.SetVariables(StatsEngineBase.GetTypes(stat.SPC));
                debugger.ShowDialog(this);
                // The debugger's code replaces the editor text however the debugger was closed.
                codeBox.Text = debugger.Code;
            }
        }

        /// <summary>
        /// Stores the stat. Code that differs from the newest version becomes a new version by the
        /// current user; a never-saved stat's placeholder version is replaced by version 1.
        /// </summary>
        private void saveBtn_Click(object sender, EventArgs e)
        {
            // Makes every line break \r\n: "a\nb\r\nc" becomes "a\r\nb\r\nc". Folding \r\n to \n
            // first keeps an existing \r\n from turning into \r\r\n.
            string code = codeBox.Text.Replace("\r\n", "\n").Replace("\n", "\r\n");
            CustomStat.ScriptInfo current = stat.CurrentScript;
            string userName = Main.User().UserValue(UserItem.UserName);

            // These are set on the stat before the write, so they stay set on it even when the
            // write fails.
            stat.Label = labelBox.Text.Trim();
            stat.ReturnType = SelectedType;
            stat.OtherFormat = formatBox.Text;

            // A never-saved stat always gets a real version, even with untouched code.
            bool unsaved = current != null && current.Version < 0;
            // Compared with line breaks folded to \n, so code differing only in \r\n against \n
            // counts as unchanged. No current script always counts as changed.
            bool changed = current == null || (current.Code ?? "").Replace("\r\n", "\n") != code.Replace("\r\n", "\n");
            if (unsaved || changed)
            {
                CustomStat.ScriptInfo script = new CustomStat.ScriptInfo();
                // Example: a highest version of 3 gives 4; a highest of 0 or below gives 1.
                script.Version = Math.Max(stat.Highestversion, 0) + 1;
                script.LastEdit = DateTime.Now;
                script.LastEditor = userName;
                script.Code = code;
                // The placeholder is dropped before the new version is added, so "New" never sits
                // beside version 1.
                stat.Scripts.RemoveAll(x => x.Version < 0);
                stat.Scripts.Add(script);
            }

            try
            {
                CustomStat.Writer.Write(Main.ADO(), Main.SystemWide(), userName, stat);
            }
            catch (Exception ex)
            {
                // On failure the dialog stays open with DialogResult unset, so the user can retry
                // or cancel.
                DRANERELMsg.Show("The statistic could not be saved. \r\nError: " + ex.Message);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The code box gets shortcut keys first; null means it left the key to the form.
            bool? handled = codeBox.ManageCommandKey(ref msg, keyData);
            if (handled != null)
                return handled.Value;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region Windows Form Designer generated code

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.indexLbl = new System.Windows.Forms.Label();
            this.labelLbl = new System.Windows.Forms.Label();
            this.labelBox = new System.Windows.Forms.TextBox();
            this.typeLbl = new System.Windows.Forms.Label();
            this.typeBox = new System.Windows.Forms.ComboBox();
            this.formatLbl = new System.Windows.Forms.Label();
            this.formatBox = new System.Windows.Forms.TextBox();
            this.versionLbl = new System.Windows.Forms.Label();
            this.versionBox = new System.Windows.Forms.ComboBox();
            this.codeBox = new JalleRio.Scripting.Base.CodeBox();
            this.testBtn = new System.Windows.Forms.Button();
            this.debugBtn = new System.Windows.Forms.Button();
            this.saveBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // indexLbl
            // 
            this.indexLbl.AutoSize = true;
            this.indexLbl.Location = new System.Drawing.Point(12, 15);
            this.indexLbl.Name = "indexLbl";
            this.indexLbl.Size = new System.Drawing.Size(36, 13);
            this.indexLbl.TabIndex = 0;
            this.indexLbl.Text = "Index:";
            // 
            // labelLbl
            // 
            this.labelLbl.AutoSize = true;
            this.labelLbl.Location = new System.Drawing.Point(120, 15);
            this.labelLbl.Name = "labelLbl";
            this.labelLbl.Size = new System.Drawing.Size(36, 13);
            this.labelLbl.TabIndex = 1;
            this.labelLbl.Text = "Label:";
            // 
            // labelBox
            // 
            this.labelBox.Location = new System.Drawing.Point(162, 12);
            this.labelBox.Name = "labelBox";
            this.labelBox.Size = new System.Drawing.Size(200, 20);
            this.labelBox.TabIndex = 2;
            // 
            // typeLbl
            // 
            this.typeLbl.AutoSize = true;
            this.typeLbl.Location = new System.Drawing.Point(375, 15);
            this.typeLbl.Name = "typeLbl";
            this.typeLbl.Size = new System.Drawing.Size(45, 13);
            this.typeLbl.TabIndex = 3;
            this.typeLbl.Text = "Format:";
            // 
            // typeBox
            // 
            this.typeBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.typeBox.Location = new System.Drawing.Point(426, 12);
            this.typeBox.Name = "typeBox";
            this.typeBox.Size = new System.Drawing.Size(100, 21);
            this.typeBox.TabIndex = 4;
            this.typeBox.SelectedIndexChanged += new System.EventHandler(this.typeBox_SelectedIndexChanged);
            // 
            // formatLbl
            // 
            this.formatLbl.AutoSize = true;
            this.formatLbl.Location = new System.Drawing.Point(535, 15);
            this.formatLbl.Name = "formatLbl";
            this.formatLbl.Size = new System.Drawing.Size(36, 13);
            this.formatLbl.TabIndex = 5;
            this.formatLbl.Text = "Other:";
            // 
            // formatBox
            // 
            this.formatBox.Location = new System.Drawing.Point(577, 12);
            this.formatBox.Name = "formatBox";
            this.formatBox.Size = new System.Drawing.Size(100, 20);
            this.formatBox.TabIndex = 6;
            // 
            // versionLbl
            // 
            this.versionLbl.AutoSize = true;
            this.versionLbl.Location = new System.Drawing.Point(12, 45);
            this.versionLbl.Name = "versionLbl";
            this.versionLbl.Size = new System.Drawing.Size(45, 13);
            this.versionLbl.TabIndex = 7;
            this.versionLbl.Text = "Version:";
            // 
            // versionBox
            // 
            this.versionBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.versionBox.Location = new System.Drawing.Point(63, 42);
            this.versionBox.Name = "versionBox";
            this.versionBox.Size = new System.Drawing.Size(299, 21);
            this.versionBox.TabIndex = 8;
            this.versionBox.SelectedIndexChanged += new System.EventHandler(this.versionBox_SelectedIndexChanged);
            // 
            // codeBox
            // 
            this.codeBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.codeBox.Location = new System.Drawing.Point(12, 72);
            this.codeBox.Name = "codeBox";
            this.codeBox.Size = new System.Drawing.Size(665, 370);
            this.codeBox.TabIndex = 9;
            // 
            // testBtn
            // 
            this.testBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.testBtn.Location = new System.Drawing.Point(12, 452);
            this.testBtn.Name = "testBtn";
            this.testBtn.Size = new System.Drawing.Size(100, 36);
            this.testBtn.TabIndex = 10;
            this.testBtn.Text = "Test";
            this.testBtn.UseVisualStyleBackColor = true;
            this.testBtn.Click += new System.EventHandler(this.testBtn_Click);
            // 
            // debugBtn
            // 
            this.debugBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.debugBtn.Location = new System.Drawing.Point(118, 452);
            this.debugBtn.Name = "debugBtn";
            this.debugBtn.Size = new System.Drawing.Size(100, 36);
            this.debugBtn.TabIndex = 11;
            this.debugBtn.Text = "Debug...";
            this.debugBtn.UseVisualStyleBackColor = true;
            this.debugBtn.Click += new System.EventHandler(this.debugBtn_Click);
            // 
            // saveBtn
            // 
            this.saveBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.saveBtn.Location = new System.Drawing.Point(471, 452);
            this.saveBtn.Name = "saveBtn";
            this.saveBtn.Size = new System.Drawing.Size(100, 36);
            this.saveBtn.TabIndex = 12;
            this.saveBtn.Text = "Save";
            this.saveBtn.UseVisualStyleBackColor = true;
            this.saveBtn.Click += new System.EventHandler(this.saveBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(577, 452);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(100, 36);
            this.cancelBtn.TabIndex = 13;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            // 
            // StatsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(689, 500);
            this.Controls.Add(this.indexLbl);
            this.Controls.Add(this.labelLbl);
            this.Controls.Add(this.labelBox);
            this.Controls.Add(this.typeLbl);
            this.Controls.Add(this.typeBox);
            this.Controls.Add(this.formatLbl);
            this.Controls.Add(this.formatBox);
            this.Controls.Add(this.versionLbl);
            this.Controls.Add(this.versionBox);
            this.Controls.Add(this.codeBox);
            this.Controls.Add(this.testBtn);
            this.Controls.Add(this.debugBtn);
            this.Controls.Add(this.saveBtn);
            this.Controls.Add(this.cancelBtn);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(600, 400);
            this.Name = "StatsEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Custom Statistic";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

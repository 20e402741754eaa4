/*
 * Provides a modal form that edits one corrective action entry in place. The constructor fills the
 * controls from the entry, and both OK and Add Next run Save. Save copies the trimmed texts and
 * the chosen show setting onto the entry, then hands it to the manager to store. A failed store
 * puts the fields back and keeps the dialog open. A successful store on an entry that is not new
 * writes one audit change per changed field when auditing is switched on in the configuration.
 * After a successful save, OK closes the dialog and Add Next swaps in a fresh entry for another
 * round.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using JalleRio.Retrieval;

namespace JalleRio
{
    /// <summary>
    /// Dialog that adds or edits one corrective action entry. A Codenum of zero or more is loaded
    /// as an existing entry; a negative one is treated as new.
    /// </summary>
    public class CorrectiveActionListsEdit : Form
    {
        /// <summary>
        /// Supplies the audit switch and the ID that is written into every audit line.
        /// </summary>
        private readonly DRANERELCfg cfg;
        /// <summary>
        /// Stores each entry through Store and supplies the table name that is recorded with each
        /// audit line.
        /// </summary>
        private readonly ECATManager manager;
        /// <summary>
        /// Not readonly because Add Next replaces it. Until then, the caller's own object is the
        /// one edited and stored.
        /// </summary>
        private ECATEntry record;

        public CorrectiveActionListsEdit(DRANERELCfg cfg, ECATEntry record, ECATManager manager)
        {
            // The controls must exist before LoadFromRecord writes values into them.
            InitializeComponent();

            this.cfg = cfg;
            this.record = record;
            this.manager = manager;

            LoadFromRecord(record);
        }

         /// <summary>
         /// An existing entry hides Add Next, so that button only shows while adding. A new entry
         /// starts with empty text and Show Everywhere.
         /// </summary>
         private void LoadFromRecord(ECATEntry record)
        {
            if (record.Codenum >= 0)
            {
                // Nothing in the dialog makes the button visible again, so it stays hidden for the
                // dialog's whole life.
                addNextBtn.Visible = false;

                shortTxtBx.Text = record.ShortDesc;
                longTxtBx.Text = record.LongDesc;
                switch (record.SHOWINDE)
                {
                    case ECATEntry.ShowSetting.EVERYWHERE:
                        everywhereRdo.Checked = true;
                        break;
                    case ECATEntry.ShowSetting.HIDE_DATA_ENTRY:
                        hideDERdo.Checked = true;
                        break;
                    case ECATEntry.ShowSetting.HIDE_EVERYWHERE:
                        hideEverywhereRdo.Checked = true;
                        break;
                    default:
                        // Loading throws for any ShowSetting value that has no radio button to
                        // show it.
                        throw new NotImplementedException();
                }
            }
            else
            {
                shortTxtBx.Text = "";
                longTxtBx.Text = "";
                // Checking this radio clears the other two in the same container, so no earlier
                // choice lingers.
                everywhereRdo.Checked = true;
            }
        }

        private void okayBtn_Click(object sender, EventArgs e)
        {
            // The dialog closes with OK only after a successful store. After a failure it stays
            // open for correction.
            if (Save())
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void addNextBtn_Click(object sender, EventArgs e)
        {
            // A failed save leaves the current entry and its controls as they are, so the user can
            // retry.
            if (Save())
            {
                // After a successful save, the dialog starts over on a fresh object. A later save
                // works on it, not on the entry just stored.
                record = new ECATEntry();
                LoadFromRecord(record);
                shortTxtBx.Focus();
            }
        }

        /// <summary>
        /// Returns true once the manager has stored the entry. Returns false after restoring the
        /// entry's fields and showing the message. Both button handlers use this result to decide
        /// whether to close the dialog or start a new entry.
        /// </summary>
        private bool Save()
        {
            // This is the state before the controls are read, kept as the baseline for the audit
            // comparisons below. It must be taken before the assignments that follow.
            ECATEntry before = record.Copy();

            // Both texts are trimmed, so added leading or trailing spaces alone never count as an
            // audited change.
            record.ShortDesc = shortTxtBx.Text.Trim();
            record.LongDesc = longTxtBx.Text.Trim();
            if (everywhereRdo.Checked)
            {
                record.SHOWINDE = ECATEntry.ShowSetting.EVERYWHERE;
            }
            else if (hideDERdo.Checked)
            {
                record.SHOWINDE = ECATEntry.ShowSetting.HIDE_DATA_ENTRY;
            }
            else
            {
                // With neither of the other two radios checked, the entry is saved as Hide
                // Everywhere.
                record.SHOWINDE = ECATEntry.ShowSetting.HIDE_EVERYWHERE;
            }

           
            string mesg;
            // On failure the dialog stays open with the message shown. The entry is put back to the
            // values it held before the controls were read.
            if (!manager.Store(record, out mesg))
            {
                record.ShortDesc = before.ShortDesc;
                record.LongDesc = before.LongDesc;
                record.SHOWINDE = before.SHOWINDE;
                DRANERELMsg.Show(mesg);
                return false;
            }

            // avoid spurious audit records after insertion.
            if (!record.IsNew && cfg.GetBool(CfgItem.AUDIT))
            {
                // The first three '|' separated headers name the short, long and show fields, in
                // that order.
                string[] headers = ChartStr.CorrectiveActionListSPCHeaders.Split('|');
                string msg;
                // The manager's table name is recorded as the reference file of every audit line
                // written below.
                string reffile = manager.SqlTableName;

                // Each changed field gets its own audit line with old and new values, tagged with
                // the entry's Codenum.
                if (before.ShortDesc != record.ShortDesc)
                {
                    msg = DRANERELStrings.GetResourceString(ChartStr.CorrectiveActionListAudit, headers[0], before.ShortDesc, record.ShortDesc);
                    // Each audit line carries the user's title, the configuration ID, the table
                    // name, a description naming the field and the Codenum, and the formatted old
                    // and new values.
                    Main.Audit().WriteChange(AuditType.Configuration,
                                              Main.User().UserValue(UserItem.TITLE),
                                              cfg.ID.ToString(), reffile, ChartStr.CorrectiveActionListEdit + " " + headers[0] + ". CODENUM = " + record.Codenum, msg);
                }

                if (before.LongDesc != record.LongDesc)
                {
                    msg = DRANERELStrings.GetResourceString(ChartStr.CorrectiveActionListAudit, headers[1], before.LongDesc, record.LongDesc);
                    Main.Audit().WriteChange(AuditType.Configuration,
                                              Main.User().UserValue(UserItem.TITLE),
                                              cfg.ID.ToString(), reffile, ChartStr.CorrectiveActionListEdit + " " + headers[1] + ". CODENUM = " + record.Codenum, msg);
                }

                if (before.SHOWINDE != record.SHOWINDE)
                {
                    // The show setting is logged by its enum name, for example EVERYWHERE changing
                    // to HIDE_DATA_ENTRY.
                    msg = DRANERELStrings.GetResourceString(ChartStr.CorrectiveActionListAudit, headers[2], before.SHOWINDE.ToString(), record.SHOWINDE.ToString());
                    Main.Audit().WriteChange(AuditType.Configuration,
                                              Main.User().UserValue(UserItem.TITLE),
                                              cfg.ID.ToString(), reffile, ChartStr.CorrectiveActionListEdit + " " + headers[2] + ". CODENUM = " + record.Codenum, msg);
                }

                // The reason is cleared after the audit checks, even when no field changed and
                // nothing was written.
                Main.Audit().ClearReason();
            }

            // Also reached for a new entry or with auditing off, in which case no audit lines are
            // written.
            return true;
        }

        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            // Only the designer's component container is released here. The form's controls are
            // left to the base class.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The short text is capped at 4 characters and the long text at 60, both
        /// before trimming. AcceptButton and CancelButton make Enter run OK and Esc run Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            shortTxtBx = new TextBox();
            label1 = new Label();
            label2 = new Label();
            longTxtBx = new TextBox();
            okayBtn = new Button();
            cancelBtn = new Button();
            addNextBtn = new Button();
            helpProvider = new HelpProvider();
            everywhereRdo = new RadioButton();
            hideDERdo = new RadioButton();
            hideEverywhereRdo = new RadioButton();
            SuspendLayout();
            // 
            // shortTxtBx
            // 
            shortTxtBx.Location = new Point(14, 35);
            shortTxtBx.MaxLength = 4;
            shortTxtBx.Name = "shortTxtBx";
            shortTxtBx.Size = new Size(117, 20);
            shortTxtBx.TabIndex = 0;
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new Point(15, 16);
            label1.Name = "label1";
            label1.Size = new Size(219, 13);
            label1.TabIndex = 1;
            label1.Text = "Short Description (displays on charts)";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new Point(15, 79);
            label2.Name = "label2";
            label2.Size = new Size(103, 13);
            label2.TabIndex = 2;
            label2.Text = "Long Description";
            // 
            // longTxtBx
            // 
            longTxtBx.Location = new Point(14, 96);
            longTxtBx.MaxLength = 60;
            longTxtBx.Name = "longTxtBx";
            longTxtBx.Size = new Size(558, 20);
            longTxtBx.TabIndex = 2;
            // 
            // okayBtn
            // 
            okayBtn.Location = new Point(40, 132);
            okayBtn.Name = "okayBtn";
            okayBtn.Size = new Size(131, 29);
            okayBtn.TabIndex = 5;
            okayBtn.Text = "OK";
            okayBtn.UseVisualStyleBackColor = true;
            okayBtn.Click += new EventHandler(okayBtn_Click);
            // 
            // cancelBtn
            // 
            cancelBtn.DialogResult = DialogResult.Cancel;
            cancelBtn.Location = new Point(415, 132);
            cancelBtn.Name = "cancelBtn";
            cancelBtn.Size = new Size(131, 29);
            cancelBtn.TabIndex = 7;
            cancelBtn.Text = "Cancel";
            cancelBtn.UseVisualStyleBackColor = true;
            cancelBtn.Click += new EventHandler(cancelBtn_Click);
            // 
            // addNextBtn
            // 
            addNextBtn.Location = new Point(229, 132);
            addNextBtn.Name = "addNextBtn";
            addNextBtn.Size = new Size(131, 29);
            addNextBtn.TabIndex = 6;
            addNextBtn.Text = "Add Next...";
            addNextBtn.UseVisualStyleBackColor = true;
            addNextBtn.Click += new EventHandler(addNextBtn_Click);
            // 
            // helpProvider
            // 
            helpProvider.HelpNamespace = "GainSeek.chm";
            // 
            // everywhereRdo
            // 
            everywhereRdo.AutoSize = true;
            everywhereRdo.Checked = true;
            everywhereRdo.Location = new Point(422, 12);
            everywhereRdo.Name = "everywhereRdo";
            everywhereRdo.Size = new Size(126, 17);
            everywhereRdo.TabIndex = 8;
            everywhereRdo.TabStop = true;
            everywhereRdo.Text = "Show Everywhere";
            everywhereRdo.UseVisualStyleBackColor = true;
            // 
            // hideDERdo
            // 
            hideDERdo.AutoSize = true;
            hideDERdo.Location = new Point(422, 35);
            hideDERdo.Name = "hideDERdo";
            hideDERdo.Size = new Size(129, 17);
            hideDERdo.TabIndex = 9;
            hideDERdo.Text = "Hide in Data Entry";
            hideDERdo.UseVisualStyleBackColor = true;
            // 
            // hideEverywhereRdo
            // 
            hideEverywhereRdo.AutoSize = true;
            hideEverywhereRdo.Location = new Point(422, 58);
            hideEverywhereRdo.Name = "hideEverywhereRdo";
            hideEverywhereRdo.Size = new Size(121, 17);
            hideEverywhereRdo.TabIndex = 10;
            hideEverywhereRdo.Text = "Hide Everywhere";
            hideEverywhereRdo.UseVisualStyleBackColor = true;
            // 
            // CorrectiveActionListsEdit
            // 
            AcceptButton = okayBtn;
            AutoScaleDimensions = new SizeF(7F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = cancelBtn;
            ClientSize = new Size(587, 173);
            Controls.Add(hideEverywhereRdo);
            Controls.Add(hideDERdo);
            Controls.Add(everywhereRdo);
            Controls.Add(addNextBtn);
            Controls.Add(cancelBtn);
            Controls.Add(okayBtn);
            Controls.Add(longTxtBx);
            Controls.Add(label2);
            Controls.Add(label1);
            Controls.Add(shortTxtBx);
            Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            helpProvider.SetHelpKeyword(this, "8003");
            helpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "CorrectiveActionListsEdit";
            helpProvider.SetShowHelp(this, true);
            ShowIcon = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Add New";
            ResumeLayout(false);
            PerformLayout();
        }

        private TextBox shortTxtBx;
        private Label label1;
        private Label label2;
        private TextBox longTxtBx;
        private Button okayBtn;
        private Button cancelBtn;
        private Button addNextBtn;
        private HelpProvider helpProvider;
        private RadioButton everywhereRdo;
        private RadioButton hideDERdo;
        private RadioButton hideEverywhereRdo;

    }
}

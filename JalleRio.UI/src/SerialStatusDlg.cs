using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JalleRio.Properties;

namespace JalleRio
{
    /// <summary>
    /// Shown while a script waits for a serial (gauge) reading. It closes by itself when the
    /// script signals that the reading is done; Cancel asks the script to stop waiting. When the
    /// request allows it, Ctrl+K switches to keyboard input and the typed value is used as the
    /// reading.
    /// </summary>
    public class SerialStatusDlg : Form
    {
        private JalleRio.Scripting.Display.SerialStatusRequest request;

        private Label lblMsg;
        private Label lblKB;
        private TextBox txtKB;
        private Label lblHint;
        private Button btnCancel;
        private IContainer components = null;

        public SerialStatusDlg(JalleRio.Scripting.Display.SerialStatusRequest request)
        {
            InitializeComponent();
            this.request = request;
            if (!string.IsNullOrEmpty(request.Message))
            {
                lblMsg.Text = request.Message;
            }
            lblHint.Visible = request.AllowKB;
            showKBMode();
            request.FinishedEvent += new EventHandler(request_FinishedEvent);
        }

        private void showKBMode()
        {
            lblKB.Visible = request.KBMode;
            txtKB.Visible = request.KBMode;
            if (request.KBMode)
            {
                txtKB.Focus();
            }
        }

        /// <summary>
        /// Raised on the script's thread, so the close is passed to the dialog's thread.
        /// </summary>
        private void request_FinishedEvent(object sender, EventArgs e)
        {
            // BeginInvoke needs a window handle. If the reading finishes before there is one, the
            // Shown handler sees IsFinished and closes instead.
            if (IsHandleCreated && !IsDisposed)
            {
                try
                {
                    BeginInvoke(new MethodInvoker(closeFinished));
                }
                catch (InvalidOperationException)
                {
                    // The window went away in between; nothing is left to close.
                }
            }
        }

        private void closeFinished()
        {
            // A queued close can arrive after Cancel has already closed and disposed the form.
            if (!IsDisposed)
            {
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void serialStatusDlg_Shown(object sender, EventArgs e)
        {
            // The reading may have finished before the window existed.
            if (request.IsFinished)
            {
                closeFinished();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (request.Cancel != null)
            {
                request.Cancel();
            }
            DialogResult = DialogResult.Cancel;
            Close();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Handling Ctrl+K here makes it work whichever control has focus, and returning true
            // keeps the key from reaching the text box.
            if (keyData == (Keys.Control | Keys.K) && request.AllowKB)
            {
                request.CntrlKPressed();
                showKBMode();
                return true;
            }
            if (keyData == Keys.Return && request.KBMode && txtKB.Text.Trim().Length > 0)
            {
                // The script takes the typed value as the reading and then signals finished.
                request.KBInput = txtKB.Text.Trim();
                // Disabling the box stops a second Return from sending the value again while the
                // dialog waits for the finished signal.
                txtKB.Enabled = false;
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // Removal matches by target and method, so this detaches the handler added in the
            // constructor. Without it the request would keep calling into a closed dialog.
            request.FinishedEvent -= new EventHandler(request_FinishedEvent);
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// No CancelButton is set, so Escape cannot close the dialog without request.Cancel being
        /// called.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMsg = new Label();
            this.lblKB = new Label();
            this.txtKB = new TextBox();
            this.lblHint = new Label();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblMsg
            // 
            this.lblMsg.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.lblMsg.Location = new Point(12, 9);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new Size(400, 60);
            this.lblMsg.TabIndex = 0;
            this.lblMsg.Text = "Waiting for a reading...";
            this.lblMsg.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // lblKB
            // 
            this.lblKB.AutoSize = true;
            this.lblKB.Location = new Point(12, 78);
            this.lblKB.Name = "lblKB";
            this.lblKB.TabIndex = 1;
            this.lblKB.Text = Resources.KBInput;
            // 
            // txtKB
            // 
            this.txtKB.Location = new Point(120, 75);
            this.txtKB.Name = "txtKB";
            this.txtKB.Size = new Size(292, 20);
            this.txtKB.TabIndex = 2;
            // 
            // lblHint
            // 
            this.lblHint.AutoSize = true;
            this.lblHint.Location = new Point(12, 108);
            this.lblHint.Name = "lblHint";
            this.lblHint.TabIndex = 3;
            this.lblHint.Text = "Ctrl+K: " + Resources.KBInput;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(325, 102);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 28);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = DlgStr.BtnCancel;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // SerialStatusDlg
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(424, 142);
            this.ControlBox = false;
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.lblHint);
            this.Controls.Add(this.txtKB);
            this.Controls.Add(this.lblKB);
            this.Controls.Add(this.lblMsg);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SerialStatusDlg";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Serial Input";
            this.TopMost = true;
            this.Shown += new EventHandler(this.serialStatusDlg_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

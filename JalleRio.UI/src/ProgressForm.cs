using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    /// Modeless progress window for long work that runs on the UI thread and reports from time
    /// to time. The window appears only once the work has lasted the given delay, and every
    /// report lets Windows Forms process its messages so the window repaints and Cancel works.
    /// </summary>
    public class ProgressForm : Form
    {
        private IWin32Window owner;
        private double delaySeconds;
        private Stopwatch watch = Stopwatch.StartNew();
        private bool cancelled = false;

        private Label lblMsg;
        private ProgressBar bar;
        private Button btnCancel;
        private IContainer components = null;

        /// <param name="owner">window the progress window belongs to; may be null</param>
        /// <param name="title">window title</param>
        /// <param name="msg">first message</param>
        /// <param name="showNow">show at once instead of after the delay</param>
        /// <param name="delaySeconds">seconds of work before the window appears</param>
        /// <param name="allowCancel">show a Cancel button</param>
        public ProgressForm(IWin32Window owner, string title, string msg, bool showNow, double delaySeconds, bool allowCancel)
        {
            InitializeComponent();
            this.owner = owner;
            this.delaySeconds = delaySeconds;
            Text = title;
            lblMsg.Text = msg;
            btnCancel.Visible = allowCancel;
            if (showNow)
            {
                showWindow();
            }
        }

        private void showWindow()
        {
            if (Visible || IsDisposed)
            {
                return;
            }
            // Only an owner on this thread can own the window.
            Control ownerCtl = owner as Control;
            if (ownerCtl != null && !ownerCtl.IsDisposed && !ownerCtl.InvokeRequired)
            {
                Show(owner);
            }
            else
            {
                Show();
            }
            Refresh();
        }

        /// <summary>
        /// Shows the window once the delay is over and lets it process input.
        /// </summary>
        private void pump()
        {
            if (IsDisposed)
            {
                return;
            }
            if (!Visible && watch.Elapsed.TotalSeconds >= delaySeconds)
            {
                showWindow();
            }
            if (Visible)
            {
                Application.DoEvents();
            }
        }

        /// <summary>
        /// Replaces the message.
        /// </summary>
        public void ShowProgress(string msg)
        {
            if (IsDisposed)
            {
                return;
            }
            lblMsg.Text = msg;
            pump();
            if (Visible)
            {
                lblMsg.Refresh();
            }
        }

        /// <summary>
        /// True once the user has pressed Cancel or closed the window.
        /// </summary>
        public bool Cancelled()
        {
            pump();
            return cancelled;
        }

        /// <summary>
        /// The work is done: the window closes.
        /// </summary>
        public void Finish()
        {
            watch.Stop();
            if (!IsDisposed)
            {
                Close();
                Dispose();
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            cancelled = true;
            btnCancel.Enabled = false;
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // Closing the window by hand counts as Cancel; the window stays until Finish.
            if (e.CloseReason == CloseReason.UserClosing && watch.IsRunning)
            {
                cancelled = true;
                btnCancel.Enabled = false;
                e.Cancel = true;
            }
            base.OnFormClosing(e);
        }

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
            this.lblMsg = new Label();
            this.bar = new ProgressBar();
            this.btnCancel = new Button();
            this.SuspendLayout();
            // 
            // lblMsg
            // 
            this.lblMsg.Location = new Point(12, 9);
            this.lblMsg.Name = "lblMsg";
            this.lblMsg.Size = new Size(360, 48);
            this.lblMsg.TabIndex = 0;
            // 
            // bar
            // 
            this.bar.Location = new Point(12, 62);
            this.bar.MarqueeAnimationSpeed = 50;
            this.bar.Name = "bar";
            this.bar.Size = new Size(360, 18);
            this.bar.Style = ProgressBarStyle.Marquee;
            this.bar.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new Point(285, 90);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 28);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = DlgStr.BtnCancel;
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            // 
            // ProgressForm
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(384, 130);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.bar);
            this.Controls.Add(this.lblMsg);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ProgressForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ResumeLayout(false);
        }
    }
}

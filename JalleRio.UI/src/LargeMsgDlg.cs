using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
{
    /// <summary>
    /// LargeMsgDlg: message box in a large font whose text wraps, with a single OK button.
    /// The versions with more buttons are LargeMsgDlgTwoButton and LargeMsgDlgThreeBtn.
    /// </summary>
    public class LargeMsgDlg : Form
    {
        private HighLightButton btnOK;
        private Label msgLbl;
        private Panel panel1;
        private Timer alertTimer;
        private IContainer components = null;

        /// <summary>
        /// Colour the message area flashes to in alert mode; the other phase is the normal
        /// background.
        /// </summary>
        private Color alertColor = Color.Empty;
        private bool alertOn = false;

        /// <summary>
        /// A null or empty title becomes a single space, so the title bar stays.
        /// </summary>
        public LargeMsgDlg(string msg, string title)
        {
            InitializeComponent();
            msgLbl.Text = msg;
            this.Text = title;
            // With ControlBox off, an empty caption makes Windows Forms drop the title bar, so a
            // single space keeps it.
            if (string.IsNullOrEmpty(this.Text))
                this.Text = " ";
            btnOK.ButtonText = DlgStr.BtnOk;
        }

        /// <summary>
        /// Makes the message area flash between the given colour and white until the dialog
        /// closes.
        /// </summary>
        public void ActivateAlertMode(Color color)
        {
            alertColor = color;
            alertOn = true;
            setAlertColors();
            alertTimer.Start();
        }

        private void setAlertColors()
        {
            Color back = alertOn ? alertColor : Color.White;
            panel1.BackColor = back;
            msgLbl.BackColor = back;
        }

        private void alertTimer_Tick(object sender, EventArgs e)
        {
            alertOn = !alertOn;
            setAlertColors();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            alertTimer.Stop();
            DialogResult = DialogResult.OK;
            this.Close();
        }

        /// <summary>
        /// Return and Escape both close the dialog as OK.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape || keyData == Keys.Return)
            {
                btnOK_Click(this, new EventArgs());
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            alertTimer.Stop();
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Same size and look as LargeMsgDlgTwoButton, with one button across the bottom.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            this.msgLbl = new Label();
            this.panel1 = new Panel();
            this.btnOK = new HighLightButton();
            this.alertTimer = new Timer(this.components);
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // msgLbl
            // 
            this.msgLbl.Dock = DockStyle.Fill;
            this.msgLbl.Location = new Point(0, 0);
            this.msgLbl.Name = "msgLbl";
            this.msgLbl.Size = new Size(662, 348);
            this.msgLbl.TabIndex = 1;
            this.msgLbl.Text = "Message Goes Here";
            this.msgLbl.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.msgLbl);
            this.panel1.Dock = DockStyle.Top;
            this.panel1.Location = new Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new Size(662, 348);
            this.panel1.TabIndex = 2;
            // 
            // btnOK
            // 
            this.btnOK.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnOK.BackColor = Color.White;
            this.btnOK.ButtonImage = null;
            this.btnOK.ButtonText = "OK";
            this.btnOK.Location = new Point(0, 350);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(662, 66);
            this.btnOK.TabIndex = 0;
            this.btnOK.ButtonClicked += new EventHandler(this.btnOK_Click);
            // 
            // alertTimer
            // 
            this.alertTimer.Interval = 500;
            this.alertTimer.Tick += new EventHandler(this.alertTimer_Tick);
            // 
            // LargeMsgDlg
            // 
            this.AutoScaleDimensions = new SizeF(10F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.ClientSize = new Size(662, 416);
            this.ControlBox = false;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnOK);
            this.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Margin = new Padding(5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LargeMsgDlg";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "LargeMsgDlg";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}

/*
 * Shows a two-button message dialog whose label wraps long text, and reports which button closed
 * it through DialogResult. A constructor sets the message, the caption, the button captions and
 * the result each button returns. After that, a click or one of four keys stores the result for
 * its button and closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;

namespace JalleRio
{
    /// <summary>
    /// LargeMsgDlg: Customized message box that can hold random amounts of messages.
    /// This is the customized version of MessageDlg, where text will wrap
    /// (MessageBoxes don't handle that well)
    /// This version has two buttons at the bottom.  You specify the text and the result returned
    /// when you create it.
    /// </summary>
    public class LargeMsgDlgTwoButton : Form
    {
        /// <summary>
        /// Results stored by the click handlers. Both constructors assign them, so button one
        /// answers OK and button two answers Cancel unless a layout chooses otherwise.
        /// </summary>
        private DialogResult btnOneResult = DialogResult.OK;
        private DialogResult btnTwoResult = DialogResult.Cancel;
        private HighLightButton btnOne;
        private Label msgLbl;
        private Panel panel1;
        private HighLightButton btnTwo;
        private IContainer components = null;

        /// <summary>
        /// constructor.  Each button has text supplied, and a dialogresult as well.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="title"></param>
        /// <param name="btn1"></param>
        /// <param name="btn2"></param>
        public LargeMsgDlgTwoButton(string msg, string title, string btn1, string btn2)
        {
            InitializeComponent();
            msgLbl.Text = msg;
            this.Text = title;
            if (this.Text.Length == 0)
                this.Text = " ";
            // Custom captions do not change the results: whatever text is shown, button one still
            // returns OK and button two returns Cancel, so callers test for those two values.
            btnOneResult = DialogResult.OK;
            btnTwoResult = DialogResult.Cancel;
            btnOne.ButtonText = btn1;
            btnTwo.ButtonText = btn2;
        }

        /// <summary>
        /// supply the MessageBoxButtons layout (either OKCancel, RetryCancel, or YesNo),
        /// text will be standard, and buttons will have set dialogresults.
        /// </summary>
        /// <param name="title"></param>
        /// <param name="layout"></param>
        public LargeMsgDlgTwoButton(string msg, string title, MessageBoxButtons layout )
        {
            InitializeComponent();
            msgLbl.Text = msg;
            this.Text = title;
            if (this.Text.Length == 0)
                this.Text = " ";

            // Takes standard captions from DlgStr along with matching results; for example, YesNo
            // makes button one return Yes and button two return No. Any other layout, such as
            // YesNoCancel, throws NotImplementedException, so the constructor does not complete.
            switch (layout)
            {
                case MessageBoxButtons.OKCancel:
                    btnOneResult = DialogResult.OK;
                    btnOne.ButtonText = DlgStr.BtnOk;
                    btnTwoResult = DialogResult.Cancel;
                    btnTwo.ButtonText = DlgStr.BtnCancel;
                    break;
                case MessageBoxButtons.RetryCancel:
                    btnOneResult = DialogResult.Retry;
                    btnOne.ButtonText = DlgStr.BtnRetry;
                    btnTwoResult = DialogResult.Cancel;
                    btnTwo.ButtonText = DlgStr.BtnCancel;
                    break;
                case MessageBoxButtons.YesNo:
                    btnOneResult = DialogResult.Yes;
                    btnOne.ButtonText = DlgStr.BtnYes;
                    btnTwoResult = DialogResult.No;
                    btnTwo.ButtonText = DlgStr.BtnNo;
                    break;
                default:
                    throw new NotImplementedException("Button layout not supported.");
            }
            
        }

        /// <summary>
        /// Each click handler stores its button's result before closing, so the caller of
        /// ShowDialog receives that value.
        /// </summary>
        private void btnOne_Click(object sender, EventArgs e)
        {
            DialogResult = btnOneResult;
            this.Close();
        }

        private void btnTwo_Click(object sender, EventArgs e)
        {
            DialogResult = btnTwoResult;
            this.Close();
        }

        /// <summary>
        /// Escape and N act as button two, and Return and Y act as button one. keyData carries
        /// modifier flags, so only an unmodified key matches; Shift+Y, for example, is not handled
        /// here.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape)
                btnTwo_Click(this, new EventArgs());  // do same as cancel
            else if( keyData == Keys.Return )
                btnOne_Click(this, new EventArgs());  // do same as OK
            else if (keyData == Keys.Y )
                btnOne_Click(this, new EventArgs());  // do same as OK
            else if (keyData == Keys.N)
                btnTwo_Click(this, new EventArgs());  // do same as cancel
            // Every key, including one that has just triggered a click, still reaches the base
            // handling, whose result is returned.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// The label fills a 662x348 top panel, and the buttons sit below it at y 350 and are 66
        /// high, which gives the 416 client height. Button one spans x 0 to 332 and button two
        /// spans x 338 to 662.
        /// </summary>
        private void InitializeComponent()
        {
            this.msgLbl = new Label();
            this.panel1 = new Panel();
            this.btnTwo = new HighLightButton();
            this.btnOne = new HighLightButton();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // msgLbl
            // 
            this.msgLbl.Dock = DockStyle.Fill;
            this.msgLbl.Location = new Point(0, 0);
            this.msgLbl.Name = "msgLbl";
            this.msgLbl.Size = new Size(662, 348);
            this.msgLbl.TabIndex = 4;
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
            this.panel1.TabIndex = 5;
            // 
            // btnTwo
            // 
            this.btnTwo.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnTwo.BackColor = Color.White;
            this.btnTwo.ButtonImage = null;
            this.btnTwo.ButtonText = "Button 2";
            this.btnTwo.Location = new Point(338, 350);
            this.btnTwo.Name = "btnTwo";
            this.btnTwo.Size = new Size(324, 66);
            this.btnTwo.TabIndex = 6;
            this.btnTwo.ButtonClicked += new EventHandler(this.btnTwo_Click);
            // 
            // btnOne
            // 
            this.btnOne.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnOne.BackColor = Color.White;
            this.btnOne.ButtonImage = null;
            this.btnOne.ButtonText = "Button 1";
            this.btnOne.Location = new Point(0, 350);
            this.btnOne.Name = "btnOne";
            this.btnOne.Size = new Size(332, 66);
            this.btnOne.TabIndex = 3;
            this.btnOne.ButtonClicked += new EventHandler(this.btnOne_Click);
            // 
            // LargeMsgDlgTwoButton
            // 
            this.AutoScaleDimensions = new SizeF(10F, 20F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.White;
            this.BackgroundImageLayout = ImageLayout.None;
            this.ClientSize = new Size(662, 416);
            this.ControlBox = false;
            this.Controls.Add(this.btnTwo);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.btnOne);
            this.Font = new Font("Microsoft Sans Serif", 12F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.Margin = new Padding(5);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LargeMsgDlgTwoButton";
            this.SizeGripStyle = SizeGripStyle.Hide;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "LargeMsgDlg";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
   }
}

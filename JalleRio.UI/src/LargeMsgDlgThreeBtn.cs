/*
 * Shows a fixed dialog with a large centered message and three HighLightButton buttons whose
 * labels come from the constructor. Each button's ButtonClicked handler stores its index, 0, 1 or
 * 2, sets DialogResult.OK and closes the form. The caller reads the choice with GetIntResult after
 * the dialog closes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
{
    public class LargeMsgDlgThreeBtn : Form
    {
        public LargeMsgDlgThreeBtn(string msg, string caption, string btn1, string btn2,string btn3)
        {
            this.InitializeComponent();
            this.msgLbl.Text = msg;
            this.Text = caption;
            // With ControlBox false, an empty caption would hide the title bar, so a single space
            // keeps it.
            if (this.Text.Length == 0)
            {
                this.Text = " ";
            }
            this.btn1.ButtonText = btn1;
            this.btn2.ButtonText = btn2;
            this.btn3.ButtonText = btn3;
        }

        /// <summary>
        /// Starts at 0, the same value btn1 sets, so a close without any button click reads as the
        /// first choice.
        /// </summary>
        private int result = 0;

        public int GetIntResult()
        {
            return this.result;
        }

        private void btn1_Clicked(object sender, EventArgs e)
        {
            this.result = 0;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btn2_Clicked(object sender, EventArgs e)
        {
            this.result = 1;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void btn3_Clicked(object sender, EventArgs e)
        {
            this.result = 2;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
        #region 自动设计器代码

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
       
        private void InitializeComponent() {
            this.panel1 = new System.Windows.Forms.Panel();
            this.msgLbl = new System.Windows.Forms.Label();
            this.btn3 = new HighLightButton();
            this.btn2 = new HighLightButton();
            this.btn1 = new HighLightButton();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.msgLbl);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(712, 327);
            this.panel1.TabIndex = 0;
            // 
            // msgLbl
            // 
            this.msgLbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.msgLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.msgLbl.Location = new System.Drawing.Point(0, 0);
            this.msgLbl.Name = "msgLbl";
            this.msgLbl.Size = new System.Drawing.Size(712, 327);
            this.msgLbl.TabIndex = 0;
            this.msgLbl.Text = "Message Here.";
            this.msgLbl.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btn3
            // 
            this.btn3.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btn3.BackColor = System.Drawing.Color.White;
            this.btn3.ButtonImage = null;
            this.btn3.ButtonText = "Btn3";
            this.btn3.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn3.Location = new System.Drawing.Point(478, 349);
            this.btn3.MouseDownColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(232)))), ((int)(((byte)(242)))));
            this.btn3.MouseOverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(121)))), ((int)(((byte)(160)))), ((int)(((byte)(231)))));
            this.btn3.MouseOverColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(253)))), ((int)(((byte)(252)))));
            this.btn3.Name = "btn3";
            this.btn3.Size = new System.Drawing.Size(233, 66);
            this.btn3.TabIndex = 3;
            this.btn3.ButtonClicked += new System.EventHandler(this.btn3_Clicked);
            // 
            // btn2
            // 
            this.btn2.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btn2.BackColor = System.Drawing.Color.White;
            this.btn2.ButtonImage = null;
            this.btn2.ButtonText = "Btn2";
            this.btn2.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn2.Location = new System.Drawing.Point(239, 349);
            this.btn2.MouseDownColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(232)))), ((int)(((byte)(242)))));
            this.btn2.MouseOverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(121)))), ((int)(((byte)(160)))), ((int)(((byte)(231)))));
            this.btn2.MouseOverColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(253)))), ((int)(((byte)(252)))));
            this.btn2.Name = "btn2";
            this.btn2.Size = new System.Drawing.Size(233, 66);
            this.btn2.TabIndex = 2;
            this.btn2.ButtonClicked += new System.EventHandler(this.btn2_Clicked);
            // 
            // btn1
            // 
            this.btn1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btn1.BackColor = System.Drawing.Color.White;
            this.btn1.ButtonImage = null;
            this.btn1.ButtonText = "Btn1";
            this.btn1.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btn1.Location = new System.Drawing.Point(0, 349);
            this.btn1.MouseDownColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(232)))), ((int)(((byte)(242)))));
            this.btn1.MouseOverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(121)))), ((int)(((byte)(160)))), ((int)(((byte)(231)))));
            this.btn1.MouseOverColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(253)))), ((int)(((byte)(252)))));
            this.btn1.Name = "btn1";
            this.btn1.Size = new System.Drawing.Size(233, 66);
            this.btn1.TabIndex = 1;
            this.btn1.ButtonClicked += new System.EventHandler(this.btn1_Clicked);
            // 
            // LargeMsgDlgThreeBtn
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(712, 416);
            this.ControlBox = false;
            this.Controls.Add(this.btn3);
            this.Controls.Add(this.btn2);
            this.Controls.Add(this.btn1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "LargeMsgDlgThreeBtn";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "LargeMsgDlgThreeBtn";
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
 
       
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label msgLbl;
        #endregion
        private System.ComponentModel.IContainer components = null;
        private HighLightButton btn1;
        private HighLightButton btn2;
        private HighLightButton btn3;
    }
}

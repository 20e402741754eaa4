namespace JalleRio.Configuration
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using JalleRio;

    public class OEETopNDlg : Form
    {
        private RadioButton allRdo;
        private RadioButton topRdo;
        private RadioButton bottomRdo;
        private Label label1;
        private Button okBtn;
        private Button cancelBtn;
        private NumericUpDown topBox;
        private NumericUpDown bottomBox;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Create an instance of a top N dialog.
        /// </summary>
        /// <param name="topVal">Initial value for the dialog: 0=All, &lt;0=Bottom N, &gt;0 Top N</param>
        public OEETopNDlg(int topVal)
        {
            InitializeComponent();

            if (topVal == 0)
            {
                allRdo.Checked = true;
            }
            else if (topVal > 0)
            {
                topRdo.Checked = true;
                topBox.Value = topVal;
            }
            else
            {
                bottomRdo.Checked = true;
                bottomBox.Value = Math.Abs(topVal);
            }
        }

        /// <summary>
        /// Return the instantiated TopN value.
        /// </summary>
        /// <returns>0=All, &lt;0=Bottom N, &gt;0 Top N</returns>
        public int GetTopValue()
        {
            if (allRdo.Checked)
            {
                return 0;
            }
            else if (topRdo.Checked)
            {
                return Convert.ToInt32(topBox.Value);
            }
            else
            {
                return -Convert.ToInt32(bottomBox.Value);
            }
        }

        #region event handlers

        private void okBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        private void cancelBtn_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void topBox_Click(object sender, EventArgs e)
        {
            topRdo.Checked = true;
        }

        private void bottomBox_Click(object sender, EventArgs e)
        {
            bottomRdo.Checked = true;
        }
        #endregion

        #region Designer generated code

        // *** DESIGNER CONTROLS ***

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.allRdo = new System.Windows.Forms.RadioButton();
            this.topRdo = new System.Windows.Forms.RadioButton();
            this.bottomRdo = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.topBox = new System.Windows.Forms.NumericUpDown();
            this.bottomBox = new System.Windows.Forms.NumericUpDown();
            ((System.ComponentModel.ISupportInitialize)(this.topBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bottomBox)).BeginInit();
            this.SuspendLayout();
            // 
            // allRdo
            // 
            this.allRdo.AutoSize = true;
            this.allRdo.Location = new System.Drawing.Point(19, 50);
            this.allRdo.Name = "allRdo";
            this.allRdo.Size = new System.Drawing.Size(101, 17);
            this.allRdo.TabIndex = 0;
            this.allRdo.TabStop = true;
            this.allRdo.Text = "Show all bars";
            this.allRdo.UseVisualStyleBackColor = true;
            // 
            // topRdo
            // 
            this.topRdo.AutoSize = true;
            this.topRdo.Location = new System.Drawing.Point(19, 84);
            this.topRdo.Name = "topRdo";
            this.topRdo.Size = new System.Drawing.Size(166, 17);
            this.topRdo.TabIndex = 1;
            this.topRdo.TabStop = true;
            this.topRdo.Text = "Show top                bars";
            this.topRdo.UseVisualStyleBackColor = true;
            // 
            // bottomRdo
            // 
            this.bottomRdo.AutoSize = true;
            this.bottomRdo.Location = new System.Drawing.Point(19, 121);
            this.bottomRdo.Name = "bottomRdo";
            this.bottomRdo.Size = new System.Drawing.Size(186, 17);
            this.bottomRdo.TabIndex = 2;
            this.bottomRdo.TabStop = true;
            this.bottomRdo.Text = "Show bottom                bars";
            this.bottomRdo.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(15, 13);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(338, 34);
            this.label1.TabIndex = 3;
            this.label1.Text = "Select if all OEE bars for the retrieval will be shown, or if only the top or bot" +
    "tom n number of bars will be shown.";
            // 
            // okBtn
            // 
            this.okBtn.Location = new System.Drawing.Point(41, 152);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(106, 33);
            this.okBtn.TabIndex = 9;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new System.EventHandler(this.okBtn_Click);
            // 
            // cancelBtn
            // 
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(215, 152);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(106, 33);
            this.cancelBtn.TabIndex = 10;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new System.EventHandler(this.cancelBtn_Click);
            // 
            // topBox
            // 
            this.topBox.Location = new System.Drawing.Point(99, 84);
            this.topBox.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.topBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.topBox.Name = "topBox";
            this.topBox.Size = new System.Drawing.Size(45, 20);
            this.topBox.TabIndex = 11;
            this.topBox.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.topBox.Click += new System.EventHandler(this.topBox_Click);
            // 
            // bottomBox
            // 
            this.bottomBox.Location = new System.Drawing.Point(118, 121);
            this.bottomBox.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.bottomBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.bottomBox.Name = "bottomBox";
            this.bottomBox.Size = new System.Drawing.Size(45, 20);
            this.bottomBox.TabIndex = 12;
            this.bottomBox.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.bottomBox.Click += new System.EventHandler(this.bottomBox_Click);
            // 
            // OEETopNDlg
            // 
            this.AcceptButton = this.okBtn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(356, 196);
            this.ControlBox = false;
            this.Controls.Add(this.bottomBox);
            this.Controls.Add(this.topBox);
            this.Controls.Add(this.cancelBtn);
            this.Controls.Add(this.okBtn);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.bottomRdo);
            this.Controls.Add(this.topRdo);
            this.Controls.Add(this.allRdo);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "OEETopNDlg";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Top/Bottom n Values";
            ((System.ComponentModel.ISupportInitialize)(this.topBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bottomBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion


    }

}

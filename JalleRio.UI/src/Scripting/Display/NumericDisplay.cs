using System;
using System.Windows.Forms;

namespace JalleRio.Scripting.Display
{
    /// <summary>
    /// Runtime number entry of a script form: the field's text as a label above a spin box bounded
    /// by the field's minimum and maximum and showing its number of decimals.
    /// </summary>
    public class NumericDisplay : UserControl, IContainerDisplay, IContainerEditor
    {
        NumericFieldContainer field;

        public NumericDisplay()
        {
            InitializeComponent();
        }

        public NumericDisplay(NumericFieldContainer nfc)
            : this()
        {
            field = nfc;

            if (field.text != null)
                label.Text = field.text.ToString();

            // Maximum is set before Minimum so a minimum above the default maximum of 100 is kept.
            numericBox.Maximum = (decimal)field.maxvalue;
            numericBox.Minimum = (decimal)field.minvalue;
            numericBox.DecimalPlaces = field.numdecimals;
            // One step changes the last shown decimal: 2 decimals step by 0.01.
            numericBox.Increment = (decimal)Math.Pow(10, -field.numdecimals);

            // A value that reads as a number starts the box, pulled inside the bounds because the
            // spin box rejects values outside them; any other value leaves the box at its minimum.
            double start;
            if (field.value != null && Double.TryParse(field.value.ToString(), out start))
                numericBox.Value = Math.Min(numericBox.Maximum, Math.Max(numericBox.Minimum, (decimal)start));
        }

        #region IContainerDisplay Members

        /// <summary>
        /// Stores the number as a double, whatever type the value had on the way in.
        /// </summary>
        public void UpdateContainer()
        {
            field.value = (double)numericBox.Value;
        }

        public string GetError()
        {
            return null;
        }

        public BaseContainer DispContainer
        {
            get { return field; }
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private NumericUpDown numericBox;
        private Label label;
        private Panel panel1;
        private Panel panel2;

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
            this.numericBox = new System.Windows.Forms.NumericUpDown();
            this.label = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.numericBox)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // numericBox
            // 
            this.numericBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.numericBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.numericBox.Location = new System.Drawing.Point(0, 0);
            this.numericBox.Name = "numericBox";
            this.numericBox.Size = new System.Drawing.Size(309, 27);
            this.numericBox.TabIndex = 1;
            // 
            // label
            // 
            this.label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label.Location = new System.Drawing.Point(0, 0);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(309, 28);
            this.label.TabIndex = 0;
            this.label.Text = "";
            this.label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(309, 28);
            this.panel1.TabIndex = 2;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.numericBox);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 28);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(309, 176);
            this.panel2.TabIndex = 3;
            // 
            // NumericDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "NumericDisplay";
            this.Size = new System.Drawing.Size(309, 204);
            ((System.ComponentModel.ISupportInitialize)(this.numericBox)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

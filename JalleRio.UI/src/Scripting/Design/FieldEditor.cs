using System;
using System.ComponentModel;
using System.Windows.Forms;
using JalleRio.Scripting.Display;

namespace JalleRio.Scripting.Design
{
    /// <summary>
    /// Edits a field of a designed form in place: its name (the python variable that receives the
    /// value after the form is shown), the label text above it and the value it starts with.
    /// </summary>
    public class FieldEditor : UserControl, IContainerEditor
    {
        private FieldContainer fc;

        // Flag to tell if being setup
        private bool setup = false;
        private IContainer components = null;
        private Label titleLbl;
        private GroupBox groupBox1;
        private Label nameLbl;
        private TextBox nameBox;
        private Label textLbl;
        private TextBox textBox;
        private Label valueLbl;
        private TextBox valueBox;

        public FieldEditor()
        {
            InitializeComponent();
        }

        public FieldEditor(FieldContainer fc) : this()
        {
            // While set, the TextChanged handlers do not write back, so loading does not rewrite
            // fc; without it the name would already be trimmed and underscored on load.
            setup = true;
            this.fc = fc;

            // Null values are shown as empty text.
            nameBox.Text = fc.name ?? "";
            textBox.Text = (fc.text == null) ? "" : fc.text.ToString();
            valueBox.Text = (fc.value == null) ? "" : fc.value.ToString();

            setup = false;
        }

        /// <summary>
        /// For example, " first name " is stored as "first_name"; only the stored name changes, and
        /// the box keeps what was typed.
        /// </summary>
        private void nameBox_TextChanged(object sender, EventArgs e)
        {
            if (setup)
                return;
            // The name becomes a python variable, so spaces are not allowed in it.
            fc.name = nameBox.Text.Trim().Replace(" ", "_");
        }

        private void textBox_TextChanged(object sender, EventArgs e)
        {
            if (setup)
                return;
            fc.text = textBox.Text;
        }

        private void valueBox_TextChanged(object sender, EventArgs e)
        {
            if (setup)
                return;
            // The value is always stored as the box's string, whatever type it had when loaded.
            fc.value = valueBox.Text;
        }

        // Container
        public BaseContainer DispContainer
        {
            // The same container edited in place, not a copy.
            get { return fc; }
        }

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

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.titleLbl = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.nameLbl = new System.Windows.Forms.Label();
            this.nameBox = new System.Windows.Forms.TextBox();
            this.textLbl = new System.Windows.Forms.Label();
            this.textBox = new System.Windows.Forms.TextBox();
            this.valueLbl = new System.Windows.Forms.Label();
            this.valueBox = new System.Windows.Forms.TextBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // titleLbl
            // 
            this.titleLbl.AutoSize = true;
            this.titleLbl.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.titleLbl.Location = new System.Drawing.Point(21, 11);
            this.titleLbl.Name = "titleLbl";
            this.titleLbl.Size = new System.Drawing.Size(90, 24);
            this.titleLbl.TabIndex = 0;
            this.titleLbl.Text = "Text Field";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.nameLbl);
            this.groupBox1.Controls.Add(this.nameBox);
            this.groupBox1.Controls.Add(this.textLbl);
            this.groupBox1.Controls.Add(this.textBox);
            this.groupBox1.Controls.Add(this.valueLbl);
            this.groupBox1.Controls.Add(this.valueBox);
            this.groupBox1.Location = new System.Drawing.Point(25, 40);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(300, 150);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Field";
            // 
            // nameLbl
            // 
            this.nameLbl.AutoSize = true;
            this.nameLbl.Location = new System.Drawing.Point(12, 32);
            this.nameLbl.Name = "nameLbl";
            this.nameLbl.Size = new System.Drawing.Size(55, 20);
            this.nameLbl.TabIndex = 0;
            this.nameLbl.Text = "Name:";
            // 
            // nameBox
            // 
            this.nameBox.Location = new System.Drawing.Point(100, 29);
            this.nameBox.Name = "nameBox";
            this.nameBox.Size = new System.Drawing.Size(185, 26);
            this.nameBox.TabIndex = 1;
            this.nameBox.TextChanged += new System.EventHandler(this.nameBox_TextChanged);
            // 
            // textLbl
            // 
            this.textLbl.AutoSize = true;
            this.textLbl.Location = new System.Drawing.Point(12, 70);
            this.textLbl.Name = "textLbl";
            this.textLbl.Size = new System.Drawing.Size(52, 20);
            this.textLbl.TabIndex = 2;
            this.textLbl.Text = "Label:";
            // 
            // textBox
            // 
            this.textBox.Location = new System.Drawing.Point(100, 67);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(185, 26);
            this.textBox.TabIndex = 3;
            this.textBox.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // valueLbl
            // 
            this.valueLbl.AutoSize = true;
            this.valueLbl.Location = new System.Drawing.Point(12, 108);
            this.valueLbl.Name = "valueLbl";
            this.valueLbl.Size = new System.Drawing.Size(54, 20);
            this.valueLbl.TabIndex = 4;
            this.valueLbl.Text = "Value:";
            // 
            // valueBox
            // 
            this.valueBox.Location = new System.Drawing.Point(100, 105);
            this.valueBox.Name = "valueBox";
            this.valueBox.Size = new System.Drawing.Size(185, 26);
            this.valueBox.TabIndex = 5;
            this.valueBox.TextChanged += new System.EventHandler(this.valueBox_TextChanged);
            // 
            // FieldEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.titleLbl);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "FieldEditor";
            this.Size = new System.Drawing.Size(498, 301);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

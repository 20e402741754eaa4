using System.Windows.Forms;

namespace JalleRio.Scripting.Display
{
    /// <summary>
    /// Runtime text entry of a script form: the field's text as a label above a text box that
    /// starts with the field's value.
    /// </summary>
    public class TextBoxDisplay : UserControl, IContainerDisplay, IContainerEditor
    {
        TextBoxField field;

        /// <summary>
        /// Builds only the controls; field stays unset until the other constructor runs.
        /// </summary>
        public TextBoxDisplay()
        {
            InitializeComponent();
        }

        public TextBoxDisplay(TextBoxField tbf)
            : this()
        {
            field = tbf;

            if (field.text != null)
                label.Text = field.text.ToString();

            // A multi-line box fills the cell below the label; a single-line one sits at its top.
            if (field.multiline)
            {
                textBox.Multiline = true;
                textBox.ScrollBars = ScrollBars.Vertical;
                // Enter adds a line break in the box instead of activating the form's accept
                // button.
                textBox.AcceptsReturn = true;
                textBox.Dock = DockStyle.Fill;
            }

            // Any value is shown by its ToString, and UpdateContainer writes back that text, not
            // the original type.
            if (field.value != null)
                textBox.Text = field.value.ToString();
        }

        #region IContainerDisplay Members

        /// <summary>
        /// Stores the text, so the value comes back as a string.
        /// </summary>
        public void UpdateContainer()
        {
            field.value = textBox.Text;
        }

        public string GetError()
        {
            // Any text, empty included, is accepted.
            return null;
        }

        public BaseContainer DispContainer
        {
            get { return field; }
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private TextBox textBox;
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
            this.textBox = new System.Windows.Forms.TextBox();
            this.label = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // textBox
            // 
            this.textBox.Dock = System.Windows.Forms.DockStyle.Top;
            this.textBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.textBox.Location = new System.Drawing.Point(0, 0);
            this.textBox.Name = "textBox";
            this.textBox.Size = new System.Drawing.Size(309, 27);
            this.textBox.TabIndex = 1;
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
            this.panel2.Controls.Add(this.textBox);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 28);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(309, 176);
            this.panel2.TabIndex = 3;
            // 
            // TextBoxDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "TextBoxDisplay";
            this.Size = new System.Drawing.Size(309, 204);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}

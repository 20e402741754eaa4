using System.Windows.Forms;

namespace JalleRio.Scripting.Display
{
    /// <summary>
    /// Runtime message of a script form: shows the field's text across the whole cell. It takes no
    /// input, so nothing is written back.
    /// </summary>
    public class TextDisplay : UserControl, IContainerDisplay, IContainerEditor
    {
        FieldContainer fc;

        /// <summary>
        /// Builds only the label; fc stays unset until the other constructor runs.
        /// </summary>
        public TextDisplay()
        {
            InitializeComponent();
        }

        public TextDisplay(FieldContainer fc)
            : this()
        {
            this.fc = fc;

            if (fc.text != null)
                label.Text = fc.text.ToString();
        }

        #region IContainerDisplay Members

        /// <summary>
        /// Nothing to store: the field's value is left as it was.
        /// </summary>
        public void UpdateContainer()
        {
        }

        public string GetError()
        {
            // Takes no input, so there is never an error to report.
            return null;
        }

        public BaseContainer DispContainer
        {
            get { return fc; }
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private Label label;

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
            this.label = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label
            // 
            this.label.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label.Location = new System.Drawing.Point(0, 0);
            this.label.Name = "label";
            this.label.Padding = new System.Windows.Forms.Padding(7, 0, 0, 0);
            this.label.Size = new System.Drawing.Size(309, 204);
            this.label.TabIndex = 0;
            this.label.Text = "";
            this.label.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // TextDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label);
            this.Name = "TextDisplay";
            this.Size = new System.Drawing.Size(309, 204);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

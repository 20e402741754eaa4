using System;
using System.Windows.Forms;

namespace JalleRio.Scripting.Display
{
    /// <summary>
    /// Runtime date entry of a script form: the field's text as a label above a date picker that
    /// uses the field's format and date limits.
    /// </summary>
    public class DateTimeDisplay : UserControl, IContainerDisplay, IContainerEditor
    {
        DateTimeField field;

        /// <summary>
        /// Builds only the controls and leaves field unset; UpdateContainer and DispContainer need
        /// a display made with a field.
        /// </summary>
        public DateTimeDisplay()
        {
            InitializeComponent();
        }

        public DateTimeDisplay(DateTimeField dtf)
            : this()
        {
            field = dtf;

            if (field.text != null)
                label.Text = field.text.ToString();

            // The format is a .NET date format string, for example "yyyy-MM-dd HH:mm".
            if (!String.IsNullOrEmpty(field.format))
            {
                // CustomFormat is only used while Format is Custom.
                picker.Format = DateTimePickerFormat.Custom;
                picker.CustomFormat = field.format;
            }

            // Limits that do not read as dates are left out.
            DateTime limit;
            if (!String.IsNullOrEmpty(field.mindate) && DateTime.TryParse(field.mindate, out limit))
                picker.MinDate = limit;
            if (!String.IsNullOrEmpty(field.maxdate) && DateTime.TryParse(field.maxdate, out limit))
                picker.MaxDate = limit;

            // A date value, or text that reads as one, starts the picker, pulled inside the limits
            // because the picker rejects dates outside them; anything else starts at now.
            DateTime start;
            if (field.value is DateTime)
                start = (DateTime)field.value;
            else if (field.value == null || !DateTime.TryParse(field.value.ToString(), out start))
                start = DateTime.Now;
            // Example: a value one day before mindate starts the picker on mindate itself.
            if (start < picker.MinDate)
                start = picker.MinDate;
            if (start > picker.MaxDate)
                start = picker.MaxDate;
            picker.Value = start;
        }

        #region IContainerDisplay Members

        /// <summary>
        /// Stores the picked date as a DateTime.
        /// </summary>
        public void UpdateContainer()
        {
            // The time of day is kept even when the format shows only a date, so a picker that
            // started at now stores the current time.
            field.value = picker.Value;
        }

        public string GetError()
        {
            // Never reports an error, since the picker only holds dates within its limits.
            return null;
        }

        public BaseContainer DispContainer
        {
            get { return field; }
        }

        #endregion

        #region Component Designer generated code

        private System.ComponentModel.IContainer components = null;
        private DateTimePicker picker;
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
            this.picker = new System.Windows.Forms.DateTimePicker();
            this.label = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // picker
            // 
            this.picker.Dock = System.Windows.Forms.DockStyle.Top;
            this.picker.Font = new System.Drawing.Font("Microsoft Sans Serif", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.picker.Location = new System.Drawing.Point(0, 0);
            this.picker.Name = "picker";
            this.picker.Size = new System.Drawing.Size(309, 27);
            this.picker.TabIndex = 1;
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
            this.panel2.Controls.Add(this.picker);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 28);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(309, 176);
            this.panel2.TabIndex = 3;
            // 
            // DateTimeDisplay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "DateTimeDisplay";
            this.Size = new System.Drawing.Size(309, 204);
            this.panel1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

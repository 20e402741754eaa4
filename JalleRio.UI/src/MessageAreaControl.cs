/*
 * Shows a message in a NoFocusCueLabel that fills 95% of the control, and acts as a clickable
 * button while ButtonEnabled is true. The label's mouse events draw hover and press feedback
 * straight onto the control with CreateGraphics, Invalidate erases that feedback by repainting,
 * and a click raises Clicked. Setting Script to a non-empty name enables the button, and clearing
 * it disables the button. Text, BackColor and TextAlign pass through to the label.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
{
    public class MessageAreaControl : UserControl
    {
        private NoFocusCueLabel label;
        private IContainer components = null;

        public MessageAreaControl()
        {
            // Must come first: it creates the label that resizeAndRelocateLabel and the proxy
            // properties use.
            InitializeComponent();

            ButtonEnabled = false;

            this.SizeChanged += MessageAreaControl_SizeChanged;

            resizeAndRelocateLabel();

            this.TabStop = false;
        }

        private void MessageAreaControl_SizeChanged(object sender, EventArgs e)
        {
            resizeAndRelocateLabel();
        }

        private void label_Click(object sender, EventArgs e)
        {
            // Every mouse handler returns at once while ButtonEnabled is false, so the control
            // then acts as a plain message.
            if (!ButtonEnabled)
                return;
            if (Clicked != null)
                Clicked(this, new EventArgs());
        }

        private void label_MouseLeave(object sender, EventArgs e)
        {
            if (!ButtonEnabled)
                return;
            this.Invalidate();
        }

        private void label_MouseEnter(object sender, EventArgs e)
        {
            if (!ButtonEnabled)
                return;
            // Drawn outside any paint handler, so the border lasts only until the next repaint;
            // MouseLeave invalidates to clear it.
            ControlPaint.DrawBorder(this.CreateGraphics(), this.DisplayRectangle, DefaultMouseOverBorderColor, ButtonBorderStyle.Solid);
        }

        private void label_MouseDown(object sender, MouseEventArgs e)
        {
            if (!ButtonEnabled)
                return;
            // Fills both the control and the label with the translucent press colour (alpha 125),
            // then redraws the border.
            using (SolidBrush brush = new SolidBrush(DefaultMouseDownColor))
            {
                this.CreateGraphics().FillRectangle(brush, this.DisplayRectangle);
                label.CreateGraphics().FillRectangle(brush, label.DisplayRectangle);
            }
            ControlPaint.DrawBorder(this.CreateGraphics(), this.DisplayRectangle, DefaultMouseOverBorderColor, ButtonBorderStyle.Solid);
        }

        private void label_MouseUp(object sender, MouseEventArgs e)
        {
            if (!ButtonEnabled)
                return;
            this.Invalidate();
            label.Invalidate();
            ControlPaint.DrawBorder(this.CreateGraphics(), this.DisplayRectangle, DefaultMouseOverBorderColor, ButtonBorderStyle.Solid);
        }

        private void resizeAndRelocateLabel()
        {
            // Centres the label with 2.5% margins: a 200×40 control gives a 190×38 label at (5,
            // 1).
            label.Width = (int)Math.Round(this.Width * .95);
            label.Height = (int)Math.Round(this.Height * .95);
            label.Location = new System.Drawing.Point((int)Math.Round(this.Width * .025), (int)Math.Round(this.Height * .025));
        }

        public event EventHandler Clicked;

        private string scriptName;
        public static readonly Color DefaultMouseDownColor = Color.FromArgb(125, 181, 232, 242);
        public static readonly Color DefaultMouseOverBorderColor = Color.FromArgb(121, 160, 231);

        #region Hidden Properties
        /// <summary>
        /// Hides Control.Size, so setting Size through this type repositions the label directly as
        /// well as through SizeChanged.
        /// </summary>
        public new Size Size
        {
            get
            {
                return base.Size;
            }
            set
            {
                base.Size = value;
                resizeAndRelocateLabel();
            }
        }
        #endregion

        #region Proxy Properties

        /// <summary>
        /// Text and BackColor hide the control's own members only when called through this type;
        /// code holding it as a Control reaches the base values.
        /// </summary>
        public string Text
        {
            get { return label.Text; }
            set { label.Text = value; }
        }

        public Color BackColor
        {
            get { return label.BackColor; }
            set { label.BackColor = value; }
        }

        public Label Label
        {
            get { return label; }
        }

        public ContentAlignment TextAlign
        {
            get { return label.TextAlign; }
            set { label.TextAlign = value; }
        }


        public bool ButtonEnabled { get; set; }

        public string Script
        {
            get { return scriptName; }
            set
            {
                scriptName = value;
                // Any non-empty name enables the button; null or "" disables it.
                ButtonEnabled = !String.IsNullOrEmpty(scriptName);
            }
        }
        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label = new NoFocusCueLabel();
            this.SuspendLayout();
            // 
            // label
            // 
            this.label.Location = new System.Drawing.Point(0, 0);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(150, 150);
            this.label.TabIndex = 1;
            this.label.Click += new System.EventHandler(this.label_Click);
            this.label.MouseDown += new System.Windows.Forms.MouseEventHandler(this.label_MouseDown);
            this.label.MouseEnter += new System.EventHandler(this.label_MouseEnter);
            this.label.MouseLeave += new System.EventHandler(this.label_MouseLeave);
            this.label.MouseUp += new System.Windows.Forms.MouseEventHandler(this.label_MouseUp);
            // 
            // MessageAreaControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.label);
            this.Name = "MessageAreaControl";
            this.ResumeLayout(false);
        }
    }

    public class NoFocusCueLabel : Label
    {
        /// <summary>
        /// Clearing the Selectable style keeps the label from taking focus.
        /// </summary>
        public NoFocusCueLabel()
        {
            SetStyle(ControlStyles.Selectable, false);
        }
    }
}

/*
 * Prompts for a rotation angle in degrees and previews it. The text box, a set of preset radio
 * buttons and a rotating sample label are kept in step through the TextChanged and CheckedChanged
 * handlers. Typing a whole number turns the preview and checks the matching preset or the custom
 * option. Picking a preset writes its Tag into the text box, which runs the same TextChanged path.
 * One Validating handler, hooked to the text box, the OK button and the form, blocks empty or
 * out-of-range input, while Escape and Cancel skip it. The caller reads the result through
 * NewValue.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using JalleRio.Properties;

#endregion

namespace JalleRio
{
    public class RotateDlg : Form
    {
        /// <summary>
        /// Bounds and message checked by txtInput_Validating, built in the constructor for the
        /// range 0 to 360.
        /// </summary>
        private InputValidatingObject validationParameters;
        private Button btnOK;
        private Button btnCancel;
        private Label lblPrompt;
        private TextBox txtInput;
        private Label lblEntryReq;
        private Label lblInvalid;
        /// <summary>
        /// Preview of the angle; its RotationAngle follows every whole number typed into txtInput.
        /// </summary>
        private RotateLabel rotateLbl;
        private RadioButton rbHorizontal;
        private RadioButton rbVertical;
        private RadioButton rbAngleUp;
        private RadioButton rbAngleDown;
        private RadioButton rbCustom;
        private IContainer components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public RotateDlg(string caption, string prompt, string value)
        {
            InitializeComponent();

            // An empty caption keeps the title that comes from the form resources.
            if (caption.Length > 0)
            {
                Text = caption;
            }

            lblPrompt.Text = prompt;
            txtInput.Text = value;

            //
            // Set the rotatable label angle to the current value if possible
            //
            int cvtValue = 0;
            // TryParse leaves cvtValue at 0 when the value is not a whole number, so the preview
            // then starts unrotated.
            int.TryParse(value, out cvtValue);
            rotateLbl.RotationAngle = cvtValue;

            //
            // Set up the validation rules
            //
            string mesg = HSIStrings.GetResourceString(Resources.ValidBetween, "0", "360");
            validationParameters = new InputValidatingObject(0, 360, mesg, false);
        }

        /// <summary>
        /// Selects the whole entry on each activation so that typing replaces it rather than
        /// appending.
        /// </summary>
        private void RotateDlg_Activated(object sender, EventArgs e)
        {
            txtInput.SelectAll();
            txtInput.Focus();
        }

        /// <summary>
        /// Returns the trimmed text unconverted, so the caller does its own parsing.
        /// </summary>
        public string NewValue()
        {
            return txtInput.Text.Trim();
        }

        private void txtInput_TextChanged(object sender, EventArgs e)
        {
            // Any edit clears the error labels left by the last failed validation.
            if (lblEntryReq.Visible)
            {
                lblEntryReq.Visible = false;
            }
            if (lblInvalid.Visible)
            {
                lblInvalid.Visible = false;
            }

            int value = 0;
            bool ret = int.TryParse(txtInput.Text.Trim(), out value);
            if (ret)
            {
                rotateLbl.RotationAngle = value;
            }
            else
            {
                // Text that is not a whole number cannot match a preset, so only the custom option
                // is checked and the preview keeps its last angle.
                if (!rbCustom.Checked) rbCustom.Checked = true;
                return;
            }

            // Maps the four preset angles back to their buttons. For example, typing 0045 parses
            // to 45 and checks rbAngleUp, whose optionChanged then rewrites the text as 45. Any
            // other number, such as 90, checks rbCustom.
            switch (value)
            {
                case 0:
                    if (!rbHorizontal.Checked) rbHorizontal.Checked = true;
                    break;
                case 45:
                    if (!rbAngleUp.Checked) rbAngleUp.Checked = true;
                    break;
                case 270:
                    if (!rbVertical.Checked) rbVertical.Checked = true;
                    break;
                case 315:
                    if (!rbAngleDown.Checked) rbAngleDown.Checked = true;
                    break;
                default:
                    if (!rbCustom.Checked) rbCustom.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Shared by the text box, the OK button and the form. Setting e.Cancel holds focus on the
        /// control being left, so the entry must pass before the dialog moves on.
        /// </summary>
        private void txtInput_Validating(object sender, CancelEventArgs e)
        {
            // Blank input shows the entry-required label before any range check is made.
            if (txtInput.Text.Trim().Length == 0)
            {
                lblEntryReq.Visible = true;
                e.Cancel = true;
                return;
            }

            if (validationParameters == null)
            {
                return;
            }

            // Allow empty or "None"
            if (validationParameters.AllowNull &&
                (txtInput.Text.Trim().Length == 0 || txtInput.Text.Trim().ToUpper() == Resources.None.ToUpper()))
            {
                return;
            }

            bool outOfRange = false;

            int iVal;
            double dVal;
            // Upper bound: the text must parse as the bound's own type (int or double) and not
            // exceed it. With the 0 to 360 rule, "400" is rejected here.
            object oVal = validationParameters.Max;
            if (oVal != null)
            {
                if (oVal is int)
                {
                    if (int.TryParse(txtInput.Text, out iVal))
                    {
                        outOfRange = (iVal > (int)oVal);
                    }
                    else
                    {
                        outOfRange = true;
                    }
                }
                if (!outOfRange && oVal is double)
                {
                    if (double.TryParse(txtInput.Text, out dVal))
                    {
                        outOfRange = (dVal > (double)oVal);
                    }
                    else
                    {
                        outOfRange = true;
                    }
                }
            }

            // The lower bound is checked only if the upper check passed; with the constructor's
            // rule, "-5" fails here.
            oVal = validationParameters.Min;
            if (oVal != null)
            {
                if (!outOfRange && oVal is int)
                {
                    if (int.TryParse(txtInput.Text, out iVal))
                    {
                        outOfRange = (iVal < (int)oVal);
                    }
                    else
                    {
                        outOfRange = true;
                    }
                }
                if (!outOfRange && oVal is double)
                {
                    if (double.TryParse(txtInput.Text, out dVal))
                    {
                        outOfRange = (dVal < (double)oVal);
                    }
                    else
                    {
                        outOfRange = true;
                    }
                }
            }

            // Neither?
            if (validationParameters.Min == null && validationParameters.Max == null)
            {
                outOfRange = !double.TryParse(txtInput.Text, out dVal);
            }

            if (outOfRange)
            {
                // Shows the message given to the validation object, here the formatted
                // valid-between text for 0 and 360.
                lblInvalid.Text = validationParameters.Message;
                lblInvalid.Visible = true;
                e.Cancel = true;
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // btnOK carries DialogResult.OK, so closing leaves that result for the caller.
            this.Close();
        }

        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                // Switching AutoValidate off lets Escape close the dialog even while the entry is
                // invalid. The setting is restored afterwards so later focus changes validate
                // again.
                AutoValidate = AutoValidate.Disable;
                CancelButton.PerformClick();
                AutoValidate = AutoValidate.Inherit;
                return true;
            }
            return base.ProcessDialogKey(keyData);
        }

        /// <summary>
        /// Runs both for the button being checked and for the one being cleared. Only a newly
        /// checked button with a Tag writes its angle, and rbCustom has no Tag, so choosing it
        /// keeps the typed value.
        /// </summary>
        private void optionChanged(object sender, EventArgs e)
        {
            if (sender.GetType() == typeof(RadioButton))
            {
                RadioButton rbBtn = (RadioButton)sender;
                if (rbBtn.Checked == true && rbBtn.Tag != null)
                {
                    txtInput.Text = rbBtn.Tag.ToString();
                }
            }
        }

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
            ComponentResourceManager resources = new ComponentResourceManager(typeof(RotateDlg));
            btnOK = new Button();
            btnCancel = new Button();
            lblPrompt = new Label();
            txtInput = new TextBox();
            lblEntryReq = new Label();
            lblInvalid = new Label();
            rbHorizontal = new RadioButton();
            rbVertical = new RadioButton();
            rbAngleUp = new RadioButton();
            rbAngleDown = new RadioButton();
            rbCustom = new RadioButton();
            rotateLbl = new RotateLabel();
            SuspendLayout();
            //
            // btnOK
            //
            resources.ApplyResources(btnOK, "btnOK");
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Name = "btnOK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new EventHandler(btnOK_Click);
            btnOK.Validating += new CancelEventHandler(txtInput_Validating);
            //
            // btnCancel
            //
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.CausesValidation = false;
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            //
            // lblPrompt
            //
            resources.ApplyResources(lblPrompt, "lblPrompt");
            lblPrompt.Name = "lblPrompt";
            //
            // txtInput
            //
            resources.ApplyResources(txtInput, "txtInput");
            txtInput.Name = "txtInput";
            txtInput.TextChanged += new EventHandler(txtInput_TextChanged);
            txtInput.Validating += new CancelEventHandler(txtInput_Validating);
            //
            // lblEntryReq
            //
            resources.ApplyResources(lblEntryReq, "lblEntryReq");
            lblEntryReq.ForeColor = Color.Red;
            lblEntryReq.Name = "lblEntryReq";
            //
            // lblInvalid
            //
            resources.ApplyResources(lblInvalid, "lblInvalid");
            lblInvalid.ForeColor = Color.Red;
            lblInvalid.Name = "lblInvalid";
            //
            // rbHorizontal
            //
            resources.ApplyResources(rbHorizontal, "rbHorizontal");
            rbHorizontal.Name = "rbHorizontal";
            rbHorizontal.Tag = "0";
            rbHorizontal.UseVisualStyleBackColor = true;
            rbHorizontal.CheckedChanged += new EventHandler(optionChanged);
            //
            // rbVertical
            //
            resources.ApplyResources(rbVertical, "rbVertical");
            rbVertical.Name = "rbVertical";
            rbVertical.Tag = "270";
            rbVertical.UseVisualStyleBackColor = true;
            rbVertical.CheckedChanged += new EventHandler(optionChanged);
            //
            // rbAngleUp
            //
            resources.ApplyResources(rbAngleUp, "rbAngleUp");
            rbAngleUp.Name = "rbAngleUp";
            rbAngleUp.Tag = "45";
            rbAngleUp.UseVisualStyleBackColor = true;
            rbAngleUp.CheckedChanged += new EventHandler(optionChanged);
            //
            // rbAngleDown
            //
            resources.ApplyResources(rbAngleDown, "rbAngleDown");
            rbAngleDown.Name = "rbAngleDown";
            rbAngleDown.Tag = "315";
            rbAngleDown.UseVisualStyleBackColor = true;
            rbAngleDown.CheckedChanged += new EventHandler(optionChanged);
            //
            // rbCustom
            //
            resources.ApplyResources(rbCustom, "rbCustom");
            rbCustom.Checked = true;
            rbCustom.Name = "rbCustom";
            rbCustom.TabStop = true;
            rbCustom.UseVisualStyleBackColor = true;
            rbCustom.CheckedChanged += new EventHandler(optionChanged);
            //
            // rotateLbl
            //
            resources.ApplyResources(rotateLbl, "rotateLbl");
            rotateLbl.Name = "rotateLbl";
            rotateLbl.RotationAngle = 0;
            //
            // RotateDlg
            //
            AcceptButton = btnOK;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            CausesValidation = false;
            ControlBox = false;
            Controls.Add(rbCustom);
            Controls.Add(rbAngleDown);
            Controls.Add(rbAngleUp);
            Controls.Add(rbVertical);
            Controls.Add(rbHorizontal);
            Controls.Add(rotateLbl);
            Controls.Add(lblInvalid);
            Controls.Add(lblEntryReq);
            Controls.Add(txtInput);
            Controls.Add(lblPrompt);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Name = "RotateDlg";
            ShowInTaskbar = true;
            Validating += new CancelEventHandler(txtInput_Validating);
            ResumeLayout(false);
            PerformLayout();
        }
    }


    /// <summary>
    /// A rotatable label object.  Can also dock making it a rotatable banner.
    /// </summary>
    public class RotateLabel : Label
    {
        /// <summary>
        /// Angle in degrees; OnPaint turns the text counterclockwise on screen by this amount.
        /// </summary>
        private double rotationAngle = 0;
        /// <summary>
        /// The drawn text is kept in this field, and OnPaint draws it without calling the base
        /// painting.
        /// </summary>
        private string text = "sample";

        public RotateLabel()
        {
            this.AutoSize = false;
            this.Size = new Size(105, 105);
        }

        public double RotationAngle
        {
            get { return this.rotationAngle; }
            set
            {
                // Each change repaints the label at the new angle.
                rotationAngle = value;
                this.Invalidate();
            }
        }

        public override string Text
        {
            get { return this.text; }
            set
            {
                this.text = value;
                this.Invalidate();
            }
        }

        public override bool AutoSize
        {
            get { return base.AutoSize; }
            // Ignores the value and forces false, so auto-sizing cannot undo the square size that
            // OnPaint sets.
            set { base.AutoSize = false; }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // Alias the graphics context object
            Graphics gr = e.Graphics;

            StringFormat fmt = new StringFormat();
            fmt.Alignment = StringAlignment.Center;
            fmt.Trimming = StringTrimming.None;

            // Calculate label dimensions
            float width = gr.MeasureString(this.text, this.Font).Width;
            float height = gr.MeasureString(this.text, this.Font).Height;

            // Sizes the control to a square whose side is the longer text dimension, so both
            // horizontal and vertical text fit.
            if (width > height)
            {
                this.Size = new Size(Convert.ToInt32(width), Convert.ToInt32(width));
            }
            else
            {
                this.Size = new Size(Convert.ToInt32(height), Convert.ToInt32(height));
            }

            // rotate and shift label by "angle"
            double angleRot = 360 - this.rotationAngle;
            double angleM = angleRot / 180 * Math.PI;
            // Shifts the origin so the rotated text is centred. At angle 0 the sine is 0 and the
            // cosine is 1, which gives ((W - width)/2, (H - height)/2) with W and H as the client
            // size, the usual centring.
            gr.TranslateTransform(
                (this.ClientRectangle.Width + (float)(height * Math.Sin(angleM)) - 
                    (float)(width * Math.Cos(angleM))) / 2, 
                (this.ClientRectangle.Height - (float)(height * Math.Cos(angleM)) - 
                    (float)(width * Math.Sin(angleM))) / 2);

            gr.RotateTransform((float)angleRot);
            Brush br = new SolidBrush(this.ForeColor);
            gr.DrawString(this.text, this.Font, br, 0, 0);
            // Clears the rotation and shift so any later drawing on this Graphics starts
            // untransformed.
            gr.ResetTransform();
        }
    }
}

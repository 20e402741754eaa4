using System;
using System.Windows.Forms;
using JalleRio.Properties;

namespace JalleRio
{
    /// <summary>
    /// Summary description for InputBoxDlg.
    /// </summary>
    public partial class InputBoxDlg : Form
    {

        #region Constructor
        /// <summary>
        /// constructor for the input dialog box
        /// <example>This sample shows how to call the <c>InputBoxDlg</c> method.
        /// <code>
        ///		using (InputBoxDlg inputBoxDlg = new InputBoxDlg("prompt"))
        ///		{
        ///			bool duplicateProd;
        ///			if (DialogResult.OK == inputBoxDlg.ShowDialog())
        ///			{
        ///				if (!product.IndexOf(inputBoxDlg.NewValue()) > 0)
        ///				{
        ///					flag = true;
        ///				} 
        ///				else 
        ///				{
        ///					duplicateProd = true;
        ///					inputBoxDlg.Duplicate(duplicateProd);
        ///				}
        ///			}
        ///		}
        /// </code>
        /// </example>
        /// </summary>
        /// <param name="prompt">prompt for the dialog</param>
        public InputBoxDlg(string prompt)
        {
            // InitializeComponent must run first in every constructor, because it creates the
            // label and text box that the following lines write to.
            InitializeComponent();

            lblPrompt.Text = prompt;
        }


        /// <summary>
        /// constructor for the input dialog box
        /// </summary>
        /// <param name="prompt">prompt for the dialog</param>
        /// <param name="entryRequired">if the field is required</param>
        public InputBoxDlg(string prompt, bool entryRequired)
        {
            InitializeComponent();
            lblPrompt.Text = prompt;
            mbEntryRequired = entryRequired;
        }


        /// <summary>
        /// constructor for the input dialog box
        /// </summary>
        /// <param name="caption">caption for the Dialog window</param>
        /// <param name="prompt">prompt for the dialog</param>
        /// 
        public InputBoxDlg(string caption, string prompt)
        {
            InitializeComponent();
            // The caption must not be null. An empty caption keeps the window title from the
            // form's resources, and the same rule holds in every constructor that takes a caption.
            if (caption.Length > 0)
            {
                Text = caption;
            }
            lblPrompt.Text = prompt;
        }


        /// <summary>
        /// constructor for the input dialog box
        /// </summary>
        /// <param name="caption">caption for the Dialog window</param>
        /// <param name="prompt">prompt for the dialog</param>
        public InputBoxDlg(string caption, string prompt, InputValidatingObject constraints)
        {
            InitializeComponent();
            if (caption.Length > 0)
            {
                Text = caption;
            }
            lblPrompt.Text = prompt;
            // Without constraints the entry is only checked for being required. With them it must
            // also parse as a number within Min and Max, unless AllowNull lets it stay blank.
            validationParameters = constraints;
        }


        /// <summary>
        /// constructor for the input dialog box
        /// </summary>
        /// <param name="caption">caption for the Dialog window</param>
        /// <param name="prompt">prompt for the dialog</param>
        /// <param name="entryRequired">if the field is required</param>
        /// 
        public InputBoxDlg(string caption, string prompt, bool entryRequired)
        {
            InitializeComponent();
            if (caption.Length > 0)
            {
                Text = caption;
            }
            lblPrompt.Text = prompt;
            mbEntryRequired = entryRequired;
        }


        /// <summary>
        /// constructor for the input dialog box
        /// </summary>
        /// <param name="caption">caption for the Dialog window</param>
        /// <param name="prompt">prompt for the dialog</param>
        /// <param name="value">The initial value for the entered data.</param>
        /// 
        public InputBoxDlg(string caption, string prompt, string value)
        {
            InitializeComponent();
            if (caption.Length > 0)
            {
                Text = caption;
            }
            lblPrompt.Text = prompt;
            // The value becomes the starting text, and NewValue returns it if the user changes
            // nothing.
            txtInput.Text = value;
        }


        /// <summary>
        /// constructor for the input dialog box
        /// </summary>
        /// <param name="caption">caption for the Dialog window</param>
        /// <param name="prompt">prompt for the dialog</param>
        /// <param name="value">The initial value for the entered data.</param>
        /// <param name="entryRequired">if the field is required</param>
        /// 
        public InputBoxDlg(string caption, string prompt, string value, bool entryRequired)
        {
            InitializeComponent();
            if (caption.Length > 0)
            {
                Text = caption;
            }
            lblPrompt.Text = prompt;
            txtInput.Text = value;
            mbEntryRequired = entryRequired;
        }


        /// <summary>
        /// constructor for the input dialog box
        /// </summary>
        /// <param name="caption">caption for the Dialog window</param>
        /// <param name="prompt">prompt for the dialog</param>
        /// <param name="value">The initial value for the entered data.</param>
        /// <param name="entryRequired">if the field is required</param>
        /// <param name="constraints">A set of limits to be checked when validating field contents.</param>
        /// 
        public InputBoxDlg(string caption, string prompt, string value, bool entryRequired, InputValidatingObject constraints)
        {
            InitializeComponent();
            if (caption.Length > 0)
            {
                Text = caption;
            }
            lblPrompt.Text = prompt;
            txtInput.Text = value;
            mbEntryRequired = entryRequired;
            validationParameters = constraints;
        }


        /// <summary>
        /// constructor for the input dialog box
        /// </summary>
        /// <param name="prompt">prompt for the dialog</param>
        /// <param name="maxLength">maximum length of text entry</param>
        /// 
        public InputBoxDlg(string prompt, int maxLength)
        {
            InitializeComponent();

            lblPrompt.Text = prompt;
            // MaxLength only limits what the user types. A maxLength of 0 lifts the limit to the
            // control's own maximum.
            txtInput.MaxLength = maxLength;
        }


        /// <summary>
        /// constructor for the input dialog box
        /// </summary>
        /// <param name="prompt">prompt for the dialog</param>
        /// <param name="entryRequired">if the field is required</param>
        /// <param name="maxLength">maximum length of text entry</param>
        /// 
        public InputBoxDlg(string prompt, bool entryRequired, int maxLength)
        {
            InitializeComponent();

            lblPrompt.Text = prompt;
            mbEntryRequired = entryRequired;
            txtInput.MaxLength = maxLength;
        }


        /// <summary>
        /// constructor for the input dialog box
        /// </summary>
        /// <param name="caption">caption for the Dialog window</param>
        /// <param name="prompt">prompt for the dialog</param>
        /// <param name="maxLength">maximum length of text entry</param>
        /// 
        public InputBoxDlg(string caption, string prompt, int maxLength)
        {
            InitializeComponent();
            if (caption.Length > 0)
            {
                Text = caption;
            }
            lblPrompt.Text = prompt;
            txtInput.MaxLength = maxLength;
        }


        /// <summary>
        /// constructor for the input dialog box
        /// </summary>
        /// <param name="caption">caption for the Dialog window</param>
        /// <param name="prompt">prompt for the dialog</param>
        /// <param name="entryRequired">if the field is required</param>
        /// <param name="maxLength">maximum length of text entry</param>
        /// 
        public InputBoxDlg(string caption, string prompt, bool entryRequired, int maxLength)
        {
            InitializeComponent();
            if (caption.Length > 0)
            {
                Text = caption;
            }
            lblPrompt.Text = prompt;
            mbEntryRequired = entryRequired;
            txtInput.MaxLength = maxLength;
        }


        /// <summary>
        /// constructor for the input dialog box
        /// </summary>
        /// <param name="caption">caption for the Dialog window</param>
        /// <param name="prompt">prompt for the dialog</param>
        /// <param name="value">The initial value for the entered data.</param>
        /// <param name="maxLength">maximum length of text entry</param>
        /// 
        public InputBoxDlg(string caption, string prompt, string value, int maxLength)
        {
            InitializeComponent();
            if (caption.Length > 0)
            {
                Text = caption;
            }
            lblPrompt.Text = prompt;
            txtInput.Text = value;
            // Setting MaxLength after Text does not shorten a starting value that is longer than
            // the limit.
            txtInput.MaxLength = maxLength;
        }


        /// <summary>
        /// constructor for the input dialog box
        /// </summary>
        /// <param name="caption">caption for the Dialog window</param>
        /// <param name="prompt">prompt for the dialog</param>
        /// <param name="value">The initial value for the entered data.</param>
        /// <param name="entryRequired">if the field is required</param>
        /// <param name="maxLength">maximum length of text entry</param>
        /// 
        public InputBoxDlg(string caption, string prompt, string value, bool entryRequired, int maxLength)
        {
            InitializeComponent();
            if (caption.Length > 0)
            {
                Text = caption;
            }
            lblPrompt.Text = prompt;
            txtInput.Text = value;
            mbEntryRequired = entryRequired;
            txtInput.MaxLength = maxLength;
        }


        /// <summary>
        /// constructor for the input dialog box
        /// </summary>
        /// <param name="caption">caption for the Dialog window</param>
        /// <param name="prompt">prompt for the dialog</param>
        /// <param name="value">The initial value for the entered data.</param>
        /// <param name="entryRequired">if the field is required</param>
        /// <param name="maxLength">maximum length of text entry</param>
        /// <param name="duplicateMsg">message to be displayed if the item has a duplicate</param>
        /// 
        public InputBoxDlg(string caption, string prompt, string value, bool entryRequired, int maxLength, string duplicateMsg)
        {
            InitializeComponent();
            if (caption.Length > 0)
            {
                Text = caption;
            }
            lblPrompt.Text = prompt;
            txtInput.Text = value;
            mbEntryRequired = entryRequired;
            txtInput.MaxLength = maxLength;
            // duplicateMsg must not be null. An empty one keeps the label text from the resources,
            // and the label stays hidden until Duplicate(true) is called.
            if (duplicateMsg.Length > 0)
            {
                lblDup.Text = duplicateMsg;
            }
        }
        #endregion


        /// <summary>
        /// highlight the text when the form is activated
        /// </summary>
        /// <param name="sender"> the source of the event</param>
        /// <param name="e">the event object</param>
        /// 
        private void inputBoxDlg_Activated(object sender, EventArgs e)
        {
            // With all the text selected, typing replaces the starting value instead of adding to
            // it.
            txtInput.SelectAll();
            txtInput.Focus();
        }

        /// <summary>
        /// return the new inputed value
        /// </summary>
        /// <returns> the value of the text in the text box</returns>
        /// 
        public string NewValue()
        {
            // Get the entered string.
            string theString = txtInput.Text;
            // AllowNull only counts when constraints were supplied.
            bool allowNull = (validationParameters != null) && (validationParameters.AllowNull);

            // If the string was required, trim out any leading or trailing blanks.
            if (mbEntryRequired | allowNull)
            {
                // Blanks are trimmed only for required or null-allowing entries; otherwise the
                // text comes back exactly as typed. For example, "  12 " is returned as "12" only
                // in those two cases.
                theString = theString.Trim();

                // If null is allowed replace any occurrences of None with an empty string.
                if (allowNull && theString.ToUpper() == Resources.None.ToUpper())
                {
                    // "None" from the resources matches in any letter case, so with AllowNull "
                    // none " yields an empty string, the same input that validation accepts
                    // without checking.
                    theString = string.Empty;
                }
            }
            return theString;
        }


        /// <summary>
        /// event handler.  Hides the error message fields when the text is changed
        /// </summary>
        /// <param name="sender"> the source of the event</param>
        /// <param name="e">the event object</param>
        /// 
        private void txtInput_TextChanged(object sender, EventArgs e)
        {
            // Any edit hides all three error labels, so a message set by Duplicate or InvalidEntry
            // lasts only until the next keystroke.
            if (lblEntryReq.Visible)
            {
                lblEntryReq.Visible = false;
            }
            if (lblDup.Visible)
            {
                lblDup.Visible = false;
            }
            if (lblInvalid.Visible)
            {
                lblInvalid.Visible = false;
            }
        }


        /// <summary>
        /// mark the entry, Name, a duplicate
        /// </summary>
        /// <param name="isDuplicate">if the entry is a duplicate</param>
        /// 
        public void Duplicate(bool isDuplicate)
        {
            // Passing false never hides the label; only a text change does.
            if (isDuplicate)
            {
                lblDup.Visible = true;
            }
        }


        /// <summary>
        /// Marks the entry, Name, as invalid.
        /// </summary>
        /// <param name="isInvalid">True if the entered data is invalid.</param>
        /// <param name="errMsg">The error message displayed to the user.</param>
        /// 
        public void InvalidEntry(bool isInvalid, string errMsg)
        {
            // errMsg must not be null. An empty message shows nothing and leaves the label hidden.
            if (isInvalid && errMsg.Length > 0)
            {
                lblInvalid.Text = errMsg;
                lblInvalid.Visible = true;
            }
        }

        /// <summary>
        /// event handler.  Checks validity of entry
        /// </summary>
        /// <param name="sender"> the source of the event</param>
        /// <param name="e">the event object</param>
        /// 
        private void txtInput_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // This handler is attached to the text box, the OK button and the form, while Cancel
            // does not cause validation. A blank or all-space required entry takes priority over
            // every other check, even when AllowNull is set. Setting Cancel keeps focus in the
            // control being validated.
            if (mbEntryRequired && txtInput.Text.Trim().Length == 0)
            {
                lblEntryReq.Visible = true;
                e.Cancel = true;
            }
            else if (validationParameters != null)
            {
                // AllowNull is true and the string is empty or "None": nothing to check.
                if (validationParameters.AllowNull && (txtInput.Text.Trim().Length == 0 || txtInput.Text.Trim().ToUpper() == Resources.None.ToUpper()))
                {
                    // Blank or "None" passes with no range or number check, matching what NewValue
                    // turns into an empty string.
                    return;
                }

                bool valueOutOfRange = false;
                int intVal;
                double doubleVal;

                // Only a limit boxed as int or double is compared. A limit of any other type is
                // skipped, and the number check at the end is then not applied either.
                object val = validationParameters.Max;
                if (val != null)
                {
                    // With an int limit the text must parse as a whole number. Against Max 10,
                    // both "11" and "7.5" are refused, and "10" passes.
                    if (val is int)
                    {
                        // If parse is successful compare, otherwise flag error.
                        if (int.TryParse(txtInput.Text, out intVal))
                        {
                            valueOutOfRange = intVal > (int)val;
                        }
                        else
                        {
                            valueOutOfRange = true;
                        }
                    }
                    // This check is skipped once a failure is found. With a double Max of 9.5,
                    // "9.6" is refused and "9" passes.
                    if (!valueOutOfRange && val is double)
                    {
                        // If parse is successful compare, otherwise flag error.
                        if (double.TryParse(txtInput.Text, out doubleVal))
                        {
                            valueOutOfRange = doubleVal > (double)val;
                        }
                        else
                        {
                            valueOutOfRange = true;
                        }
                    }
                }

                val = validationParameters.Min;
                if (val != null)
                {
                    // Each Min check runs only if nothing has failed yet, so the first failure
                    // stands and Message is the one text shown for any of them. With int limits
                    // Min 1 and Max 10, "0" is refused by Min and "5" passes.
                    if (!valueOutOfRange && val is int)
                    {
                        // If parse is successful compare, otherwise flag error.
                        if (int.TryParse(txtInput.Text, out intVal))
                        {
                            valueOutOfRange = intVal < (int)val;
                        }
                        else
                        {
                            valueOutOfRange = true;
                        }
                    }
                    if (!valueOutOfRange && val is double)
                    {
                        // If parse is successful compare, otherwise flag error.
                        if (double.TryParse(txtInput.Text, out doubleVal))
                        {
                            valueOutOfRange = doubleVal < (double)val;
                        }
                        else
                        {
                            valueOutOfRange = true;
                        }
                    }
                }

                // If Max and Min are null make sure the entry is a float.
                if (validationParameters.Min == null && validationParameters.Max == null)
                {
                    // With no limits the entry must still parse as a number in the current
                    // culture's format. "abc" is refused and "1e3" passes.
                    valueOutOfRange = !double.TryParse(txtInput.Text, out doubleVal);
                }

                if (valueOutOfRange)
                {
                    // Message replaces any text set earlier through InvalidEntry.
                    lblInvalid.Text = validationParameters.Message;
                    lblInvalid.Visible = true;
                    e.Cancel = true;
                }
            }
        }





        /// <summary>
        /// event handler.  Finishes the dialog box process
        /// </summary>
        /// <param name="sender"> the source of the event</param>
        /// <param name="e">the event object</param>
        /// 
        private void btnOK_Click(object sender, EventArgs e)
        {
            Close();
        }


        protected override bool ProcessDialogKey(Keys keyData)
        {
            if (keyData == Keys.Escape)
            {
                // Escape clicks Cancel with validation switched off, so a blank or out-of-range
                // entry in the focused field cannot stop the dialog from closing. AutoValidate is
                // restored afterwards so that OK still validates.
                AutoValidate = AutoValidate.Disable;
                CancelButton.PerformClick();
                AutoValidate = AutoValidate.Inherit;
                // Returning true marks Escape as handled, so the base class does not process it
                // again.
                return true;
            }
            else
                return base.ProcessDialogKey(keyData);
        }
    }
}

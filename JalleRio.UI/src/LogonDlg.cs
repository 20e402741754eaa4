/*
 * A login dialog that collects a user name and password and records which of three exits the user
 * took: Login, Cancel, or the "Active..." switch-user button. The constructor fills a sorted
 * drop-down of names and preselects an exact, case-sensitive match for the given name. A second
 * mode swaps the drop-down for a free-text name box. Callers show the dialog and, after it closes,
 * read Cancelled, ShowActive, UserName and Password. The ok and active flags are reset on every
 * activation and set to true only by the button handlers. A timer started on Shown pops a typing
 * hint over the name label unless a button closes the dialog first.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;

namespace JalleRio {
    public class LogonDlg : Form {
        private Label lblName;
        private Label lblPassword;
        private ComboBox usernameCmbo;
        private TextBox passwordBox;
        private HighLightButton btnOk;
        private HighLightButton btnActive;
        private HighLightButton btnCancel;

        /// <summary>
        /// Together with ok, this encodes the outcome: ok true means Login, active true means
        /// switch-user, and both false means Cancel or closing by the title bar.
        /// </summary>
        private bool active = false;
        private bool ok = false;
        /// <summary>
        /// One-shot request set by SetPWFocus and consumed (cleared) by the Shown handler.
        /// </summary>
        private bool setPWFocus = false;
        private bool activedirectorymode = false;
        private TextBox usernameTxtBox;
        // Required designer variable.
        private System.ComponentModel.IContainer components = null;
        private ToolTip toolTip1;
        private System.Windows.Forms.Timer tmrToolTip;

        /// <summary>
        ///  ul is an array of user names for the combo box
        ///  us is the user name to be highlighted (default if blank)
        /// </summary>
        public LogonDlg(string[] ul, string us, bool noActive, string moduleName) {
            //
            // Required for Windows Form Designer support
            InitializeComponent();
            //
            foreach (string s in ul) {
                this.usernameCmbo.Items.Add(s);
            }
            // i stays -1 when no name is given, so the code falls through to selecting index 0.
            int i = -1;
            if (!String.IsNullOrEmpty(us)) {
                i = WinFunctions.FindStringExactCaseSensitive(this.usernameCmbo, us);
            }
            if (i >= 0) {
                // The name is already chosen, so focus goes straight to the password.
                this.usernameCmbo.SelectedIndex = i;
                this.ActiveControl = passwordBox;
            } else if (usernameCmbo.Items.Count > 0) {
                // The combo is Sorted, so index 0 is the alphabetically first name, not
                // necessarily ul[0].
                usernameCmbo.SelectedIndex = 0;
            }
            if (noActive) {
                btnActive.Visible = false;   
            }
            this.Text = DRANERELStrings.GetResourceString(JalleRio.Properties.Resources.LoginTitle, moduleName);
            this.Icon = JalleRio.Properties.Resources.LoginPW;
            // The setter rewrites lblName, so this replaces the designer's label text. Setting
            // UNLabel must therefore come after construction, and any later change of mode
            // overwrites it again.
            this.ActiveDirectoryMode = false;
            this.ok = false;
            this.active = false;
        }

        /// <summary>
        ///  Get the label that precedes the name/group combo box
        /// </summary>
        public string UNLabel {
            get { return lblName.Text; }
            set { lblName.Text = value; }
        }

        /// <summary>
        /// When OK Button Clicked
        /// </summary>
        private void btnOK_Click(object sender, System.EventArgs e) {
            this.active = false;
            this.ok = true;
            tmrToolTip.Enabled = false;
            this.Close();
        }

        /// <summary>
        /// When Cancel Button Clicked
        /// </summary>
        private void btnCancel_Click(object sender, System.EventArgs e) {
            this.active = false;
            this.ok = false;
            tmrToolTip.Enabled = false;
            this.Close();
        }

        /// <summary>
        /// returns true if the user canceled the entry, false otherwise
        /// </summary>
        public bool Cancelled() {
            // Closing the form any way other than the three buttons or Return/Escape leaves both
            // flags false, so it counts as cancelled.
            return !this.ok && !this.active;
        }

        /// <summary>
        /// returns entered username
        /// </summary>
        public string UserName() {
            // The mode at the time of the call decides which control is read, not the mode when
            // the user typed.
            if (this.ActiveDirectoryMode) {
                return this.usernameTxtBox.Text;
            } else {
                return this.usernameCmbo.Text;
            }
        }

        /// <summary>
        /// returns entered password
        /// </summary>
        public string Password() {
            return this.passwordBox.Text;
        }

        /// <summary>
        /// When Switch-User Button Clicked  (aka Active...)
        /// </summary>
        private void btnActive_Click(object sender, System.EventArgs e) {
            this.active = true;
            tmrToolTip.Enabled = false;
            this.Close();
        }

        /// <summary>
        // returns true if a switch-user request occurred (so the calling proc can handle it)
        /// </summary>
        public bool ShowActive() {
            return this.active;
        }

        /// <summary>
        /// Gets focus after the window is activated
        /// </summary>
        private void logonDlg_Activated(object sender, System.EventArgs e) {
            // Clearing the flags here keeps a result from an earlier showing of the same instance
            // from leaking into the next one.
            this.ok = false;
            this.active = false;
            if (this.ActiveDirectoryMode) {
                usernameTxtBox.Focus();
            } else {
                passwordBox.Focus();
                // Selecting any existing password means the first keystroke replaces it rather
                // than appending to it.
                if (passwordBox.Text.Length > 0) {
                    passwordBox.SelectionStart = 0;
                    passwordBox.SelectionLength = passwordBox.Text.Length;
                }
            }
        }

        /// <summary>
        ///  Call this method just before showing if you want to set the focus to the passwordBox
        /// </summary>
        public void SetPWFocus() {
            this.setPWFocus = true;
        }

        /// <summary>
        /// Handles the Shown Event
        /// </summary>
        private void LogonDlg_Shown(object sender, System.EventArgs e) {
            if (this.ActiveDirectoryMode) {
                usernameTxtBox.Focus();
            } else {
                // The hint is about typing into the list, so the 10000 ms timer runs only in list
                // mode.
                tmrToolTip.Enabled = true;
                if (this.setPWFocus) {
                    if (passwordBox.CanFocus) {
                        passwordBox.Focus();
                    }
                    this.setPWFocus = false;
                }
            }
        }

        /// <summary>
        /// Called to make the dialog call for username/group only
        /// </summary>
        internal void SkipPassword(string pwMsg) {
            lblPassword.Text = pwMsg;
            // The password box is hidden but not cleared, so Password() still returns whatever
            // text it holds.
            lblPassword.Left -= 5;
            passwordBox.Visible = false;
        }

        /// <summary>
        /// Handles Key commands (to ensure the OK/Cancel/Active still work
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
            // The buttons have TabStop off and never take focus, so Return and Escape are routed
            // to their handlers here. Returning true stops the focused control from also seeing
            // the key.
            if (keyData == Keys.Return) {
                this.btnOK_Click(null, new EventArgs());
            } else if (keyData == Keys.Escape) {
                this.btnCancel_Click(null, new EventArgs());
            } else {
                return base.ProcessCmdKey(ref msg, keyData);
            }
            return true;
        }

        /// <summary>
        /// Gets or sets the activedirectorymode property which changes display for simple/complex logins
        /// </summary>
        public bool ActiveDirectoryMode
        {
            get { return this.activedirectorymode; }
            set
            {
                this.activedirectorymode = value;
                // Both name controls sit at the same location, so toggling visibility swaps one
                // for the other in place.
                this.usernameTxtBox.Visible = value;
                this.usernameCmbo.Visible = !value;
                if (value) {
                    this.lblName.Text = JalleRio.DlgStr.LoginActivDir;
                } else {
                    this.lblName.Text = JalleRio.DlgStr.LoginNormal;
                }
            }
        }

        /// <summary>
        /// Gets or sets the UserFieldEnabled Property to control user entry
        /// </summary>
        public bool UserFieldEnabled
        {
            get { return this.usernameCmbo.Enabled; }
            // Only the drop-down is affected; the free-text box used in directory mode stays
            // editable.
            set { this.usernameCmbo.Enabled = value; }
        }

        private void tmrToolTip_Tick(object sender, EventArgs e) {
            // Disabling the timer first makes the hint appear once per showing, for 7000 ms.
            tmrToolTip.Enabled = false;
            toolTip1.Show("Type one or more characters to move to that position in the list", lblName, 7000);
        }
    
        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // components owns the tooltip and the timer, so disposing it releases both.
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
    
        #region Windows Form Designer generated code
        /// <summary>
        /// This method is required for Windows Form Designer support.
        /// Do not change the method contents inside the source code editor. The Forms designer might
        /// not be able to load this method if it was changed manually.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.lblName = new System.Windows.Forms.Label();
            this.lblPassword = new System.Windows.Forms.Label();
            this.usernameCmbo = new System.Windows.Forms.ComboBox();
            this.passwordBox = new System.Windows.Forms.TextBox();
            this.btnCancel = new JalleRio.HighLightButton();
            this.btnActive = new JalleRio.HighLightButton();
            this.btnOk = new JalleRio.HighLightButton();
            this.usernameTxtBox = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.tmrToolTip = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(23, 11);
            this.lblName.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(197, 24);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "User or group name";
            // 
            // lblPassword
            // 
            this.lblPassword.AutoSize = true;
            this.lblPassword.Location = new System.Drawing.Point(29, 94);
            this.lblPassword.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblPassword.Name = "lblPassword";
            this.lblPassword.Size = new System.Drawing.Size(100, 24);
            this.lblPassword.TabIndex = 2;
            this.lblPassword.Text = "Password";
            // 
            // usernameCmbo
            // 
            this.usernameCmbo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.usernameCmbo.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.usernameCmbo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.usernameCmbo.FormattingEnabled = true;
            this.usernameCmbo.Location = new System.Drawing.Point(27, 41);
            this.usernameCmbo.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.usernameCmbo.Name = "usernameCmbo";
            this.usernameCmbo.Size = new System.Drawing.Size(533, 32);
            this.usernameCmbo.Sorted = true;
            this.usernameCmbo.TabIndex = 1;
            this.toolTip1.SetToolTip(this.usernameCmbo, "Type one or more characters to move to that position in the list");
            // 
            // passwordBox
            // 
            this.passwordBox.Location = new System.Drawing.Point(27, 124);
            this.passwordBox.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.passwordBox.Name = "passwordBox";
            this.passwordBox.PasswordChar = '*';
            this.passwordBox.Size = new System.Drawing.Size(193, 29);
            this.passwordBox.TabIndex = 3;
            // 
            // btnCancel
            // 
            this.btnCancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnCancel.BackColor = System.Drawing.Color.White;
            this.btnCancel.ButtonImage = JalleRio.DlgStr.lockCancel;
            this.btnCancel.ButtonText = "Cancel";
            this.btnCancel.Location = new System.Drawing.Point(458, 94);
            this.btnCancel.MouseDownColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(232)))), ((int)(((byte)(242)))));
            this.btnCancel.MouseOverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(121)))), ((int)(((byte)(160)))), ((int)(((byte)(231)))));
            this.btnCancel.MouseOverColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(253)))), ((int)(((byte)(252)))));
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(104, 97);
            this.btnCancel.TabIndex = 15;
            this.btnCancel.TabStop = false;
            this.btnCancel.TextColor = System.Drawing.SystemColors.ControlText;
            this.btnCancel.ButtonClicked += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnActive
            // 
            this.btnActive.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnActive.BackColor = System.Drawing.Color.White;
            this.btnActive.ButtonImage = JalleRio.DlgStr.monitor;
            this.btnActive.ButtonText = "Active...";
            this.btnActive.Location = new System.Drawing.Point(348, 94);
            this.btnActive.MouseDownColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(232)))), ((int)(((byte)(242)))));
            this.btnActive.MouseOverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(121)))), ((int)(((byte)(160)))), ((int)(((byte)(231)))));
            this.btnActive.MouseOverColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(253)))), ((int)(((byte)(252)))));
            this.btnActive.Name = "btnActive";
            this.btnActive.Size = new System.Drawing.Size(104, 97);
            this.btnActive.TabIndex = 14;
            this.btnActive.TabStop = false;
            this.btnActive.TextColor = System.Drawing.SystemColors.ControlText;
            this.btnActive.ButtonClicked += new System.EventHandler(this.btnActive_Click);
            // 
            // btnOk
            // 
            this.btnOk.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.btnOk.BackColor = System.Drawing.Color.White;
            this.btnOk.ButtonImage = JalleRio.DlgStr.icon_115_lock_open_2x;
            this.btnOk.ButtonText = "Login";
            this.btnOk.Location = new System.Drawing.Point(238, 94);
            this.btnOk.MouseDownColor = System.Drawing.Color.FromArgb(((int)(((byte)(181)))), ((int)(((byte)(232)))), ((int)(((byte)(242)))));
            this.btnOk.MouseOverBorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(121)))), ((int)(((byte)(160)))), ((int)(((byte)(231)))));
            this.btnOk.MouseOverColor = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(253)))), ((int)(((byte)(252)))));
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(104, 97);
            this.btnOk.TabIndex = 13;
            this.btnOk.TabStop = false;
            this.btnOk.TextColor = System.Drawing.SystemColors.ControlText;
            this.btnOk.ButtonClicked += new System.EventHandler(this.btnOK_Click);
            // 
            // usernameTxtBox
            // 
            this.usernameTxtBox.Font = new System.Drawing.Font("Microsoft Sans Serif", 15F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.usernameTxtBox.Location = new System.Drawing.Point(27, 41);
            this.usernameTxtBox.Name = "usernameTxtBox";
            this.usernameTxtBox.Size = new System.Drawing.Size(533, 30);
            this.usernameTxtBox.TabIndex = 16;
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 7000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.IsBalloon = true;
            this.toolTip1.ReshowDelay = 100;
            // 
            // tmrToolTip
            // 
            this.tmrToolTip.Interval = 10000;
            this.tmrToolTip.Tick += new System.EventHandler(this.tmrToolTip_Tick);
            // 
            // LogonDlg
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(572, 203);
            this.Controls.Add(this.usernameTxtBox);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnActive);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.passwordBox);
            this.Controls.Add(this.usernameCmbo);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.lblName);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LogonDlg";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Login";
            this.TopMost = true;
            this.Activated += new System.EventHandler(this.logonDlg_Activated);
            this.Shown += new System.EventHandler(this.LogonDlg_Shown);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

/*
 * Shows text in a resizable multiline text box, with buttons to copy it to the clipboard or close
 * the dialog. The first constructor only sets the caption, the read-only state and the text. The
 * second also lets the box accept Tab and Enter, and sets a tab width from the text before
 * assigning it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
{
    public class ViewTextDlg : Form
    {
        Button btnClose;
        Button btnClip;
        HelpProvider helpProvider;
        ToolTip toolTip;
        TextBox txtView;
        /// <summary>
        /// Win32 edit-control message that sets the tab stops.
        /// </summary>
        const int EM_SETTABSTOPS = 0x00CB;

        System.ComponentModel.IContainer components = null;

        //-------- interops ----------------

        [System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern int SendMessage(int hWnd, int wMsg, int wParam, ref int lParam);
        
        //-------- constructor(s) ----------

        /// <summary>
        ///  Default constructor for view text dialog
        /// </summary>
        public ViewTextDlg(string text, string caption, bool readOnly)
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            //
            if (caption.Length > 0) Text = caption;
            txtView.ReadOnly = readOnly;
            txtView.Text = text;
        }

        /// <summary>
        /// Constructor for the view text dialog with the allow for tabs and new lines addition
        /// </summary>
        /// <param name="text">text</param>
        /// <param name="caption">caption</param>
        /// <param name="readOnly">readOnly</param>
        /// <param name="acceptTabReturn">acceptTabReturn</param>
        public ViewTextDlg(string text, string caption, bool readOnly, bool acceptTabReturn)
        {
            InitializeComponent();
            if (caption.Length > 0) Text = caption;
            txtView.ReadOnly = readOnly;
            txtView.AcceptsTab = acceptTabReturn;
            txtView.AcceptsReturn = acceptTabReturn;
            // Reading txtView.Handle here creates the control's window, so the tab stop is in
            // place before the text is shown.
            SetTextBoxTabWidth(txtView, text);
            txtView.Text = text;
        }

        //-------- utilities ---------------

        void SetTextBoxTabWidth(TextBox txtV, string txt)
        {
            // Starts with one stop at 130, which equals 30 * 4 + 10 for the initial maxLen of 30.
            int[] stops = { 130 };
            int maxLen = 30;
            string[] txtLines = txt.Split('\n');
            for (int i = 3; i < txtLines.Length; ++i)
            {
                string firstColor = txtLines[i].Split('\t')[0];
                if (firstColor.Length > maxLen)
                {
                    maxLen = firstColor.Length;
                    stops[0] = maxLen * 4 + 10;
                }
            }
            // With a count of 1, the edit control repeats this single stop at every multiple of
            // its distance, measured in dialog units.
            maxLen = SendMessage((int)txtV.Handle, EM_SETTABSTOPS, stops.Length, ref stops[0]);
        }


        //-------- event responses ---------

        void btnClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Clipboard.SetText rejects an empty string, hence the length check.
        /// </summary>
        void btnStatus_Click(object sender, EventArgs e)
        {
            if (txtView.Text.Length > 0)
                Clipboard.SetText(txtView.Text);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Enter copies the text through AcceptButton, and Escape closes the dialog through
        /// CancelButton.
        /// </summary>
        void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            btnClose = new Button();
            btnClip = new Button();
            helpProvider = new HelpProvider();
            toolTip = new ToolTip(components);
            txtView = new TextBox();
            SuspendLayout();
            //
            // btnClose
            //
            btnClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.Location = new Point(311, 304);
            btnClose.Name = "btnClose";
            btnClose.Size = new Size(161, 28);
            btnClose.TabIndex = 1;
            btnClose.Text = "C&lose";
            btnClose.UseVisualStyleBackColor = true;
            btnClose.Click += new EventHandler(btnClose_Click);
            //
            // btnClip
            //
            btnClip.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            btnClip.Location = new Point(12, 304);
            btnClip.Name = "btnClip";
            btnClip.Size = new Size(161, 28);
            btnClip.TabIndex = 0;
            btnClip.Text = "&Copy to Clipboard";
            btnClip.UseVisualStyleBackColor = true;
            btnClip.Click += new EventHandler(btnStatus_Click);
            //
            // helpProvider
            //
            helpProvider.HelpNamespace = "GainSeek.chm";
            //
            // txtView
            //
            txtView.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            txtView.Location = new Point(12, 12);
            txtView.Multiline = true;
            txtView.Name = "txtView";
            txtView.ScrollBars = ScrollBars.Both;
            txtView.Size = new Size(460, 276);
            txtView.TabIndex = 2;
            //
            // ViewTextDlg
            //
            AcceptButton = btnClip;
            AutoScaleDimensions = new SizeF(7F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = SystemColors.Control;
            BackgroundImageLayout = ImageLayout.None;
            CancelButton = btnClose;
            ClientSize = new Size(484, 344);
            Controls.Add(txtView);
            Controls.Add(btnClip);
            Controls.Add(btnClose);
            DoubleBuffered = true;
            Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            helpProvider.SetHelpKeyword(this, "8048");
            helpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);
            MinimizeBox = false;
            MinimumSize = new Size(361, 142);
            Name = "ViewTextDlg";
            helpProvider.SetShowHelp(this, true);
            ShowIcon = false;
            ShowInTaskbar = true;
            StartPosition = FormStartPosition.CenterParent;
            Text = "View";
            ResumeLayout(false);
            PerformLayout();
        }
    }
}

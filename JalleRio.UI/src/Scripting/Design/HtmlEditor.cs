using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace JalleRio.Scripting.Design
{
    /// <summary>
    /// Dialog for writing the html of a browser control: the markup on one tab and how it looks on
    /// the other. Html is only taken over by the caller on OK.
    /// </summary>
    public class HtmlEditor : Form
    {
        private IContainer components = null;
        private TabControl tabControl;
        private TabPage sourcePage;
        private TabPage previewPage;
        private TextBox htmlBox;
        private WebBrowser previewBrowser;
        private Panel buttonPanel;
        private Button okBtn;
        private Button cancelBtn;

        public HtmlEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The markup being edited.
        /// </summary>
        public string Html
        {
            get { return htmlBox.Text; }
            // Null becomes empty, and every line ending becomes \r\n, which the multiline box
            // needs to break lines. \r\n is first folded to \n so it is not doubled. Example:
            // "a\r\nb\nc" becomes "a\r\nb\r\nc".
            set { htmlBox.Text = (value ?? "").Replace("\r\n", "\n").Replace("\n", "\r\n"); }
        }

        /// <summary>
        /// The preview is drawn from the markup each time its tab is opened.
        /// </summary>
        private void tabControl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Edits made on the source tab show only after the preview tab is opened again.
            if (tabControl.SelectedTab == previewPage)
                previewBrowser.DocumentText = htmlBox.Text;
        }

        #region Windows Form Designer generated code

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
            this.tabControl = new System.Windows.Forms.TabControl();
            this.sourcePage = new System.Windows.Forms.TabPage();
            this.htmlBox = new System.Windows.Forms.TextBox();
            this.previewPage = new System.Windows.Forms.TabPage();
            this.previewBrowser = new System.Windows.Forms.WebBrowser();
            this.buttonPanel = new System.Windows.Forms.Panel();
            this.okBtn = new System.Windows.Forms.Button();
            this.cancelBtn = new System.Windows.Forms.Button();
            this.tabControl.SuspendLayout();
            this.sourcePage.SuspendLayout();
            this.previewPage.SuspendLayout();
            this.buttonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.sourcePage);
            this.tabControl.Controls.Add(this.previewPage);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(684, 455);
            this.tabControl.TabIndex = 0;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // sourcePage
            // 
            this.sourcePage.Controls.Add(this.htmlBox);
            this.sourcePage.Location = new System.Drawing.Point(4, 22);
            this.sourcePage.Name = "sourcePage";
            this.sourcePage.Size = new System.Drawing.Size(676, 429);
            this.sourcePage.TabIndex = 0;
            this.sourcePage.Text = "HTML";
            this.sourcePage.UseVisualStyleBackColor = true;
            // 
            // htmlBox
            // 
            this.htmlBox.AcceptsReturn = true;
            this.htmlBox.AcceptsTab = true;
            this.htmlBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.htmlBox.Font = new System.Drawing.Font("Courier New", 10F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.htmlBox.Location = new System.Drawing.Point(0, 0);
            this.htmlBox.MaxLength = 0;
            this.htmlBox.Multiline = true;
            this.htmlBox.Name = "htmlBox";
            this.htmlBox.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.htmlBox.Size = new System.Drawing.Size(676, 429);
            this.htmlBox.TabIndex = 0;
            this.htmlBox.WordWrap = false;
            // 
            // previewPage
            // 
            this.previewPage.Controls.Add(this.previewBrowser);
            this.previewPage.Location = new System.Drawing.Point(4, 22);
            this.previewPage.Name = "previewPage";
            this.previewPage.Size = new System.Drawing.Size(676, 429);
            this.previewPage.TabIndex = 1;
            this.previewPage.Text = "Preview";
            this.previewPage.UseVisualStyleBackColor = true;
            // 
            // previewBrowser
            // 
            this.previewBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.previewBrowser.Location = new System.Drawing.Point(0, 0);
            this.previewBrowser.MinimumSize = new System.Drawing.Size(20, 20);
            this.previewBrowser.Name = "previewBrowser";
            this.previewBrowser.ScriptErrorsSuppressed = true;
            this.previewBrowser.Size = new System.Drawing.Size(676, 429);
            this.previewBrowser.TabIndex = 0;
            // 
            // buttonPanel
            // 
            this.buttonPanel.Controls.Add(this.okBtn);
            this.buttonPanel.Controls.Add(this.cancelBtn);
            this.buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonPanel.Location = new System.Drawing.Point(0, 455);
            this.buttonPanel.Name = "buttonPanel";
            this.buttonPanel.Size = new System.Drawing.Size(684, 56);
            this.buttonPanel.TabIndex = 1;
            // 
            // okBtn
            // 
            this.okBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.okBtn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okBtn.Location = new System.Drawing.Point(466, 8);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new System.Drawing.Size(100, 40);
            this.okBtn.TabIndex = 0;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            // 
            // cancelBtn
            // 
            this.cancelBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelBtn.Location = new System.Drawing.Point(572, 8);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new System.Drawing.Size(100, 40);
            this.cancelBtn.TabIndex = 1;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            // 
            // HtmlEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new System.Drawing.Size(684, 511);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.buttonPanel);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "HtmlEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "HTML Editor";
            this.tabControl.ResumeLayout(false);
            this.sourcePage.ResumeLayout(false);
            this.sourcePage.PerformLayout();
            this.previewPage.ResumeLayout(false);
            this.buttonPanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}

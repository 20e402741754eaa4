/*
 * Provides a dialog for editing a Python script, with a code box filling the upper panel and a
 * description field, buttons and help links in a fixed-height lower panel. Callers construct it
 * with an editor type that selects which engine's types feed code completion. They set Code, Desc,
 * ShowDesc and ReadOnly, show the form, and read Code back after an OK result. Keyboard shortcuts
 * are handled in ProcessCmdKey before the code box's own command handling, and saving is delegated
 * to whatever the SaveDesign_Click action points to.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using JalleRio.Scripting.Engines;

namespace JalleRio.Scripting.Base {
    public class CodeEditor : Form {



        public enum EditorType {
            Inspection,
            Dashboard,
            StatSPC,
            StatDMS
        };
        /// <summary>
        /// Set by the host; both the Save Design button and Ctrl+S invoke it, and with no handler
        /// assigned they do nothing.
        /// </summary>
        public Action SaveDesign_Click;

        private CodeBox codeBox;
        private SplitContainer splitContainer1;
        private Button cancelBtn;
        private Button okBtn;
        private LinkLabel pyTutorialLink;
        private LinkLabel pyLibLink;
        private TextBox descBox;
        private Label descLbl;
        private LinkLabel libRefLink;
        private HelpProvider helpProvider;
        private Button saveDesignBtn;
        private IContainer components = null;



        public CodeEditor() {
            InitializeComponent();
            // The description is hidden by default, so callers that need it set ShowDesc after
            // construction.
            ShowDesc = false;
            // helpProvider exists only once InitializeComponent has run, so this setup must follow
            // it.
            helpProvider.SetHelpKeyword(this, "8500");
            helpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);
        }


        /// <summary>
        /// Chaining to the parameterless constructor builds the controls first, so codeBox is ready
        /// for InitCodeCompletion.
        /// </summary>
        public CodeEditor(EditorType type, bool showSave)
            :this() {

            switch ( type ) {
                // The two statistics types share one engine and differ only in the flag passed to
                // GetTypes.
                case EditorType.StatSPC:
                    codeBox.InitCodeCompletion(StatsEngineBase.GetTypes(true), "HC");
                    break;
                case EditorType.StatDMS:
                    codeBox.InitCodeCompletion(StatsEngineBase.GetTypes(false), "HC");
                    break;
                case EditorType.Dashboard:
                    codeBox.InitCodeCompletion(DashboardEngine.GetTypes(), "HC");
                    break;
                case EditorType.Inspection:
                    codeBox.InitCodeCompletion(InspectEngine.GetTypes(), "HC");
                    break;

            }

            if ( !showSave ) {
                saveDesignBtn.Visible = false;
            }
        }



        public bool ShowDesc {
            // Reads only the label; the setter keeps the label and the box in step, so the label
            // reflects both.
            get { return descLbl.Visible; }
            set { descLbl.Visible = descBox.Visible = value; }
        }



        public string Desc {
            get { return descBox.Text; }
            set { descBox.Text = value; }
        }



        public string Code {
            get { return codeBox.Text; }
            set { codeBox.Text = value; }
        }


        public bool ReadOnly {
            get { return codeBox.ReadOnly; }
            set { codeBox.ReadOnly = value; }
        }



        private void okBtn_Click( object sender, EventArgs e ) {
            // Setting the result before closing lets a ShowDialog caller tell OK apart from Cancel
            // or the close box.
            DialogResult = DialogResult.OK;
            this.Close();
        }



        private void cancelBtn_Click( object sender, EventArgs e ) {
            // cancelBtn already carries DialogResult.Cancel and is the form's CancelButton, so
            // Escape also ends up here.
            this.Close();
        }



        protected override bool ProcessCmdKey( ref Message msg, Keys keyData ) {
            // A read-only editor skips every custom shortcut, including save and comment toggling.
            if ( ReadOnly ) {
                return base.ProcessCmdKey(ref msg, keyData);
            }

            if ( keyData == ( Keys.S | Keys.Control ) ) {
                // Neither shortcut returns early, so the key still reaches the code box handler
                // below.
                saveDesignBtn_Click(this, new EventArgs());
            }
            else if ( keyData == (Keys.D3 | Keys.Shift | Keys.Control) ) {
                codeBox.Scintilla.Lexing.ToggleLineComment();
            }


            // A null result means the code box did not claim the key, so the form's default
            // handling runs instead.
            if ( codeBox.ManageCommandKey(ref msg, keyData) is var b && b != null ) {
                return b.Value;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }



        private void pyLibLink_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e ) {
            Process.Start("https://docs.python.org/2/reference/");
        }



        private void pyTutorialLink_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e ) {
            Process.Start("https://docs.python.org/2/tutorial/introduction.html");
        }



        private void libRefLink_LinkClicked( object sender, LinkLabelLinkClickedEventArgs e ) {
            // show the help content for the Belsavel Library.
            Help.ShowHelp(this, helpProvider.HelpNamespace, HelpNavigator.TopicId, "8500");
        }



        private void CodeEditor_HelpRequested( object sender, HelpEventArgs hlpevent ) {
            Help.ShowHelp(this, helpProvider.HelpNamespace, HelpNavigator.TopicId, "8500");
        }



        private void syntaxBtn_Click( object sender, EventArgs e ) {

            string codeCode = Code;

            // Only the first reported error is shown, with its message, line and column.
            if ( !PyCompiler.ValidCode(codeCode, out var errs) && errs.Count > 0 ) {
                string em = string.Concat("The first syntax error encountered was: \r\n");

                em += "\"" + errs[ 0 ].Message + "\" at line " + errs[ 0 ].Line + " and column " + errs[ 0 ].Column + " \r\n";

                DRANERELMsg.Show(em);
            }
            else {
                DRANERELMsg.Show("No errors encountered");
            }
        }



        private void saveDesignBtn_Click( object sender, EventArgs e ) {
            SaveDesign_Click?.Invoke();
        }



        protected override void Dispose( bool disposing ) {
            if ( disposing && ( components != null ) ) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        /// <summary>
        /// Panel2 is fixed and the splitter is locked, so resizing the form grows only the code
        /// box.
        /// </summary>
        private void InitializeComponent() {
            this.splitContainer1 = new SplitContainer();
            this.saveDesignBtn = new Button();
            this.libRefLink = new LinkLabel();
            this.descBox = new TextBox();
            this.descLbl = new Label();
            this.pyTutorialLink = new LinkLabel();
            this.pyLibLink = new LinkLabel();
            this.cancelBtn = new Button();
            this.okBtn = new Button();
            this.helpProvider = new HelpProvider();
            this.codeBox = new CodeBox();
            ( (ISupportInitialize)( this.splitContainer1 ) ).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.FixedPanel = FixedPanel.Panel2;
            this.splitContainer1.IsSplitterFixed = true;
            this.splitContainer1.Location = new Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.codeBox);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.saveDesignBtn);
            this.splitContainer1.Panel2.Controls.Add(this.libRefLink);
            this.splitContainer1.Panel2.Controls.Add(this.descBox);
            this.splitContainer1.Panel2.Controls.Add(this.descLbl);
            this.splitContainer1.Panel2.Controls.Add(this.pyTutorialLink);
            this.splitContainer1.Panel2.Controls.Add(this.pyLibLink);
            this.splitContainer1.Panel2.Controls.Add(this.cancelBtn);
            this.splitContainer1.Panel2.Controls.Add(this.okBtn);
            this.splitContainer1.Size = new Size(884, 561);
            this.splitContainer1.SplitterDistance = 463;
            this.splitContainer1.TabIndex = 1;
            // 
            // saveDesignBtn
            // 
            this.saveDesignBtn.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ( (byte)( 0 ) ));
            this.saveDesignBtn.Location = new Point(223, 35);
            this.saveDesignBtn.Name = "saveDesignBtn";
            this.saveDesignBtn.Size = new Size(124, 47);
            this.saveDesignBtn.TabIndex = 13;
            this.saveDesignBtn.Text = "Save Design";
            this.saveDesignBtn.UseVisualStyleBackColor = true;
            this.saveDesignBtn.Click += new EventHandler(this.saveDesignBtn_Click);
            // 
            // libRefLink
            // 
            this.libRefLink.AutoSize = true;
            this.libRefLink.Location = new Point(606, 65);
            this.libRefLink.Name = "libRefLink";
            this.libRefLink.Size = new Size(77, 13);
            this.libRefLink.TabIndex = 12;
            this.libRefLink.TabStop = true;
            this.libRefLink.Text = "Belsavel Library";
            this.libRefLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.libRefLink_LinkClicked);
            // 
            // descBox
            // 
            this.descBox.Location = new Point(90, 7);
            this.descBox.Name = "descBox";
            this.descBox.Size = new Size(179, 20);
            this.descBox.TabIndex = 11;
            // 
            // descLbl
            // 
            this.descLbl.AutoSize = true;
            this.descLbl.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ( (byte)( 0 ) ));
            this.descLbl.Location = new Point(13, 10);
            this.descLbl.Name = "descLbl";
            this.descLbl.Size = new Size(71, 13);
            this.descLbl.TabIndex = 10;
            this.descLbl.Text = "Description";
            // 
            // pyTutorialLink
            // 
            this.pyTutorialLink.AutoSize = true;
            this.pyTutorialLink.Location = new Point(606, 38);
            this.pyTutorialLink.Name = "pyTutorialLink";
            this.pyTutorialLink.Size = new Size(78, 13);
            this.pyTutorialLink.TabIndex = 9;
            this.pyTutorialLink.TabStop = true;
            this.pyTutorialLink.Text = "Python Tutorial";
            this.pyTutorialLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.pyTutorialLink_LinkClicked);
            // 
            // pyLibLink
            // 
            this.pyLibLink.AutoSize = true;
            this.pyLibLink.Location = new Point(591, 10);
            this.pyLibLink.Name = "pyLibLink";
            this.pyLibLink.Size = new Size(93, 13);
            this.pyLibLink.TabIndex = 8;
            this.pyLibLink.TabStop = true;
            this.pyLibLink.Text = "Python Reference";
            this.pyLibLink.LinkClicked += new LinkLabelLinkClickedEventHandler(this.pyLibLink_LinkClicked);
            // 
            // cancelBtn
            // 
            this.cancelBtn.DialogResult = DialogResult.Cancel;
            this.cancelBtn.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ( (byte)( 0 ) ));
            this.cancelBtn.Location = new Point(412, 35);
            this.cancelBtn.Name = "cancelBtn";
            this.cancelBtn.Size = new Size(124, 47);
            this.cancelBtn.TabIndex = 1;
            this.cancelBtn.Text = "Cancel";
            this.cancelBtn.UseVisualStyleBackColor = true;
            this.cancelBtn.Click += new EventHandler(this.cancelBtn_Click);
            // 
            // okBtn
            // 
            this.okBtn.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ( (byte)( 0 ) ));
            this.okBtn.Location = new Point(45, 35);
            this.okBtn.Name = "okBtn";
            this.okBtn.Size = new Size(124, 47);
            this.okBtn.TabIndex = 0;
            this.okBtn.Text = "OK";
            this.okBtn.UseVisualStyleBackColor = true;
            this.okBtn.Click += new EventHandler(this.okBtn_Click);
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "GainSeek.chm";
            // 
            // codeBox
            // 
            this.codeBox.Dock = DockStyle.Fill;
            this.codeBox.Location = new Point(0, 0);
            this.codeBox.Name = "codeBox";
            this.codeBox.ReadOnly = false;
            this.codeBox.ShowBreakPoints = false;
            this.codeBox.Size = new Size(884, 463);
            this.codeBox.TabIndex = 0;
            // 
            // CodeEditor
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.cancelBtn;
            this.ClientSize = new Size(884, 561);
            this.Controls.Add(this.splitContainer1);
            this.MinimizeBox = false;
            this.Name = "CodeEditor";
            this.ShowIcon = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Python Script";
            this.HelpRequested += new HelpEventHandler(this.CodeEditor_HelpRequested);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ( (ISupportInitialize)( this.splitContainer1 ) ).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }
}

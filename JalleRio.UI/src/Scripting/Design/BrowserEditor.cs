/*
 * Edits where a browser container gets its content: either a URL typed into a box, or HTML written
 * in a separate editor dialog. Changes go straight into the container. Picking a radio button
 * clears the other source there, typing updates the URL, and confirming the HTML dialog updates
 * the HTML. A setup flag mutes the change handlers while the constructor loads the container's
 * values into the controls.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using JalleRio.Scripting.Display;
using JalleRio;


namespace JalleRio.Scripting.Design
{
    public class BrowserEditor : UserControl, IContainerEditor
    {
        private JalleRio.Scripting.Display.BrowserContainer bc;

        // Cached HTML content
        private string htmlContent = "";

        // Flag to tell if being setup
        private bool setup = false;
        private GroupBox groupBox1;
        private RadioButton htmlRdo;
        private RadioButton urlRdo;
        private Label label1;
        private TextBox urlBox;
        private Button editHTMLBtn;
        private IconDisplay urlDisp;
        private IconDisplay htmlDisp;
        private IContainer components = null;

        // Base details
        public BrowserEditor()
        {
            InitializeComponent();
        }

        // Display details
        public BrowserEditor(JalleRio.Scripting.Display.BrowserContainer bc) : this()
        {
            // Setup flag
            setup = true;

            this.bc = bc;

            // Determine what to display
            if (!String.IsNullOrEmpty(bc.url))
            {
                // Using URL
                urlBox.Text = bc.url;
                urlRdo.Checked = true;
            }
            else
            {
                // Using HTML
                htmlContent = bc.html;
                // Checking HTML unchecks the URL button, which the designer starts as checked. The
                // CheckedChanged calls this raises are ignored while setup is true, so the
                // container is not overwritten halfway through loading.
                htmlRdo.Checked = true;
            }

            // Display python information
            urlDisp.Show(IconDisplay.SymbolType.Information, "Use {{{x}}} to access a python variable.");
            htmlDisp.Show(IconDisplay.SymbolType.Information, "Use {{{x}}} to access a python variable.");

            // For example, an empty url and html "<p>x</p>" leave HTML checked. The call below
            // then enables Edit..., disables the URL box and writes url "" and that HTML back to
            // the container.
            setup = false;

            // Force the update to handle url / html
            checkChanged(null, new EventArgs());
        }
        // Edit HTML
        private void editHTMLBtn_Click(object sender, EventArgs e)
        {
            // The dialog starts with the cached HTML. Cancel leaves both the cache and the
            // container unchanged.
            HtmlEditor dlg = new HtmlEditor();
            dlg.Html = htmlContent;

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                htmlContent = dlg.Html;
                bc.html = htmlContent;
            }
        }

        // Alternate url and html
        private void checkChanged(object sender, EventArgs e)
        {
            // Leave an setup
            if (setup)
            {}
            else
            {
                // Enable controls as needed
                editHTMLBtn.Enabled = htmlRdo.Checked;
                urlBox.Enabled = urlRdo.Checked;

                // Process outputs
                if (urlRdo.Checked)
                {
                    // Only one source is kept in the container at a time; the other is set to the
                    // empty string.
                    bc.url = urlBox.Text;
                    bc.html = "";
                }
                else
                {
                    bc.url = "";
                    bc.html = htmlContent;
                }
            }
        }

        // Update URL
        private void urlBox_TextChanged(object sender, EventArgs e)
        {
            // Leave an setup
            if (setup)
            {}
            else
            {
                // Pre-parse for quotes
                urlBox.Text = urlBox.Text.Replace("\"", "");
                // The container gets the text with double quotes removed, so typing a"b stores ab.
                // Assigning the cleaned text raises TextChanged again, and that pass finds nothing
                // left to strip.
                bc.url = urlBox.Text;
            }
        }

        // Container
        public BaseContainer DispContainer
        {
            // Null when the control was created with the parameterless constructor.
            get { return bc; }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
                if (components != null)
                    components.Dispose();
            base.Dispose( disposing );
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.htmlDisp = new JalleRio.IconDisplay();
            this.urlDisp = new JalleRio.IconDisplay();
            this.editHTMLBtn = new System.Windows.Forms.Button();
            this.urlBox = new System.Windows.Forms.TextBox();
            this.htmlRdo = new System.Windows.Forms.RadioButton();
            this.urlRdo = new System.Windows.Forms.RadioButton();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.htmlDisp);
            this.groupBox1.Controls.Add(this.urlDisp);
            this.groupBox1.Controls.Add(this.editHTMLBtn);
            this.groupBox1.Controls.Add(this.urlBox);
            this.groupBox1.Controls.Add(this.htmlRdo);
            this.groupBox1.Controls.Add(this.urlRdo);
            this.groupBox1.Location = new System.Drawing.Point(41, 40);
            this.groupBox1.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Padding = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.groupBox1.Size = new System.Drawing.Size(273, 136);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Content Source";
            // 
            // htmlDisp
            // 
            this.htmlDisp.Location = new System.Drawing.Point(234, 95);
            this.htmlDisp.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.htmlDisp.Name = "htmlDisp";
            this.htmlDisp.Size = new System.Drawing.Size(23, 23);
            this.htmlDisp.TabIndex = 6;
            this.htmlDisp.Visible = false;
            // 
            // urlDisp
            // 
            this.urlDisp.Location = new System.Drawing.Point(234, 38);
            this.urlDisp.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.urlDisp.Name = "urlDisp";
            this.urlDisp.Size = new System.Drawing.Size(23, 23);
            this.urlDisp.TabIndex = 5;
            this.urlDisp.Visible = false;
            // 
            // editHTMLBtn
            // 
            this.editHTMLBtn.Location = new System.Drawing.Point(95, 89);
            this.editHTMLBtn.Name = "editHTMLBtn";
            this.editHTMLBtn.Size = new System.Drawing.Size(132, 35);
            this.editHTMLBtn.TabIndex = 4;
            this.editHTMLBtn.Text = "Edit...";
            this.editHTMLBtn.UseVisualStyleBackColor = true;
            this.editHTMLBtn.Click += new System.EventHandler(this.editHTMLBtn_Click);
            // 
            // urlBox
            // 
            this.urlBox.Location = new System.Drawing.Point(95, 37);
            this.urlBox.Name = "urlBox";
            this.urlBox.Size = new System.Drawing.Size(132, 26);
            this.urlBox.TabIndex = 3;
            this.urlBox.TextChanged += new System.EventHandler(this.urlBox_TextChanged);
            // 
            // htmlRdo
            // 
            this.htmlRdo.AutoSize = true;
            this.htmlRdo.Location = new System.Drawing.Point(16, 94);
            this.htmlRdo.Name = "htmlRdo";
            this.htmlRdo.Size = new System.Drawing.Size(87, 24);
            this.htmlRdo.TabIndex = 1;
            this.htmlRdo.Text = "HTML = ";
            this.htmlRdo.UseVisualStyleBackColor = true;
            this.htmlRdo.CheckedChanged += new System.EventHandler(this.checkChanged);
            // 
            // urlRdo
            // 
            this.urlRdo.AutoSize = true;
            this.urlRdo.Checked = true;
            this.urlRdo.Location = new System.Drawing.Point(16, 38);
            this.urlRdo.Name = "urlRdo";
            this.urlRdo.Size = new System.Drawing.Size(73, 24);
            this.urlRdo.TabIndex = 0;
            this.urlRdo.TabStop = true;
            this.urlRdo.Text = "URL =";
            this.urlRdo.UseVisualStyleBackColor = true;
            this.urlRdo.CheckedChanged += new System.EventHandler(this.checkChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(21, 11);
            this.label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(124, 24);
            this.label1.TabIndex = 1;
            this.label1.Text = "Web Browser";
            // 
            // BrowserEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 20F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.groupBox1);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.Name = "BrowserEditor";
            this.Size = new System.Drawing.Size(498, 301);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

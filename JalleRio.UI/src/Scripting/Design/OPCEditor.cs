using System;
using System.ComponentModel;
using System.Windows.Forms;
using JalleRio.Scripting.Design.Support;

namespace JalleRio.Scripting.Design
{
    /// <summary>
    /// Edits an OPC action in place: the server (OPC Classic by ProgID, or OPC UA by namespace),
    /// and the tags to read, picked by double-clicking them in the server's address space. The
    /// chosen tags are shown with their live values.
    /// </summary>
    public class OPCEditor : UserControl
    {
        private readonly OPC opc;
        /// <summary>
        /// True while the constructor fills the controls, so the change handlers do not write the
        /// loaded values back into the action.
        /// </summary>
        private bool setup = false;

        private IContainer components = null;
        private Label hostLbl;
        private TextBox hostBox;
        private RadioButton classicRdo;
        private RadioButton uaRdo;
        private Label progIdLbl;
        private TextBox progIdBox;
        private Label nsIndexLbl;
        private NumericUpDown nsIndexBox;
        private Label nsUriLbl;
        private TextBox nsUriBox;
        private Button connectBtn;
        private Label browseLbl;
        private OPCTagBrowser tagBrowser;
        private Label tagsLbl;
        private OPCTagReader tagReader;
        private Button removeBtn;
        private CheckBox listChk;

        private OPCEditor()
        {
            InitializeComponent();
        }

        public OPCEditor(OPC opc) : this()
        {
            setup = true;
            this.opc = opc;
            hostBox.Text = opc.Host;
            classicRdo.Checked = !opc.IsUnifiedArchitecture;
            uaRdo.Checked = opc.IsUnifiedArchitecture;
            progIdBox.Text = opc.ProgID;
            // The box throws outside 0..65535, so the stored index is clamped for display only.
            // The action keeps its value until the index is edited.
            nsIndexBox.Value = Math.Min(nsIndexBox.Maximum, Math.Max(nsIndexBox.Minimum, opc.NamespaceIndex));
            nsUriBox.Text = opc.NamespaceUri;
            listChk.Checked = opc.ReadAsList;
            setup = false;

            // Runs after setup is cleared and reads the mode from the action, not from the radio
            // buttons.
            UpdateModeControls();

            // The chosen tags show their values from the start; the address space is only browsed
            // on Connect.
            ConnectReader();
            // The stored tags are added after the reader is connected to the action's server.
            foreach (string tag in opc.Tags)
                tagReader.AddTag(tag);
        }

        private void UpdateModeControls()
        {
            progIdBox.Enabled = !opc.IsUnifiedArchitecture;
            nsIndexBox.Enabled = opc.IsUnifiedArchitecture;
            nsUriBox.Enabled = opc.IsUnifiedArchitecture;
        }

        private void ConnectReader()
        {
            if (opc.IsUnifiedArchitecture)
                tagReader.ConnectUA(opc.Host, opc.NamespaceIndex, opc.NamespaceUri);
            else
                tagReader.ConnectDA(opc.Host, opc.ProgID);
        }

        private void connectBtn_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            try
            {
                if (opc.IsUnifiedArchitecture)
                    tagBrowser.ConnectUA(opc.Host, opc.NamespaceIndex, opc.NamespaceUri);
                else
                    tagBrowser.ConnectDA(opc.Host, opc.ProgID);
                // The reader is reconnected too, so the shown values come from the server just
                // browsed. A connect error is not caught here, and finally only restores the
                // cursor.
                ConnectReader();
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// A double-clicked item (Classic) or variable (UA) becomes a tag of the action, once.
        /// </summary>
        private void tagBrowser_ItemDoubleClick(object sender, EventArgs e)
        {
            string tag = null;
            if (opc.IsUnifiedArchitecture)
            {
                var node = tagBrowser.GetSelectedUANode();
                // A UA node without an identifier gives no tag.
                if (node != null && node.NodeId.Identifier != null)
                    tag = node.NodeId.Identifier.ToString();
            }
            else
            {
                var node = tagBrowser.GetSelectedDANode();
                if (node != null)
                    tag = node.ItemId;
            }
            if (String.IsNullOrEmpty(tag))
                return;

            // The action holds each tag once.
            if (!opc.Tags.Contains(tag))
                opc.Tags.Add(tag);
            tagReader.AddTag(tag);
        }

        private void removeBtn_Click(object sender, EventArgs e)
        {
            string tag = tagReader.ClearSelectedTag();
            // On null, Tags is left as it is.
            if (tag != null)
                opc.Tags.Remove(tag);
        }

        private void hostBox_TextChanged(object sender, EventArgs e)
        {
            if (setup)
                return;
            opc.Host = hostBox.Text.Trim();
        }

        private void modeRdo_CheckedChanged(object sender, EventArgs e)
        {
            if (setup)
                return;
            // Switching mode fires this for both radio buttons. Each call reads uaRdo, so both
            // store the same value.
            opc.IsUnifiedArchitecture = uaRdo.Checked;
            UpdateModeControls();
        }

        private void progIdBox_TextChanged(object sender, EventArgs e)
        {
            if (setup)
                return;
            opc.ProgID = progIdBox.Text.Trim();
        }

        private void nsIndexBox_ValueChanged(object sender, EventArgs e)
        {
            if (setup)
                return;
            opc.NamespaceIndex = (int)nsIndexBox.Value;
        }

        private void nsUriBox_TextChanged(object sender, EventArgs e)
        {
            if (setup)
                return;
            opc.NamespaceUri = nsUriBox.Text.Trim();
        }

        private void listChk_CheckedChanged(object sender, EventArgs e)
        {
            if (setup)
                return;
            opc.ReadAsList = listChk.Checked;
        }

        #region Component Designer generated code

        /// <summary>
        /// The reader polls the server on a timer that only its own Dispose stops.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Disposed here by hand because it is never added to components.
                tagReader.Dispose();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.hostLbl = new System.Windows.Forms.Label();
            this.hostBox = new System.Windows.Forms.TextBox();
            this.classicRdo = new System.Windows.Forms.RadioButton();
            this.uaRdo = new System.Windows.Forms.RadioButton();
            this.progIdLbl = new System.Windows.Forms.Label();
            this.progIdBox = new System.Windows.Forms.TextBox();
            this.nsIndexLbl = new System.Windows.Forms.Label();
            this.nsIndexBox = new System.Windows.Forms.NumericUpDown();
            this.nsUriLbl = new System.Windows.Forms.Label();
            this.nsUriBox = new System.Windows.Forms.TextBox();
            this.connectBtn = new System.Windows.Forms.Button();
            this.browseLbl = new System.Windows.Forms.Label();
            this.tagBrowser = new JalleRio.Scripting.Design.Support.OPCTagBrowser();
            this.tagsLbl = new System.Windows.Forms.Label();
            this.tagReader = new JalleRio.Scripting.Design.Support.OPCTagReader();
            this.removeBtn = new System.Windows.Forms.Button();
            this.listChk = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.nsIndexBox)).BeginInit();
            this.SuspendLayout();
            // 
            // hostLbl
            // 
            this.hostLbl.AutoSize = true;
            this.hostLbl.Location = new System.Drawing.Point(10, 14);
            this.hostLbl.Name = "hostLbl";
            this.hostLbl.Size = new System.Drawing.Size(29, 13);
            this.hostLbl.TabIndex = 0;
            this.hostLbl.Text = "Host";
            // 
            // hostBox
            // 
            this.hostBox.Location = new System.Drawing.Point(100, 11);
            this.hostBox.Name = "hostBox";
            this.hostBox.Size = new System.Drawing.Size(220, 20);
            this.hostBox.TabIndex = 1;
            this.hostBox.TextChanged += new System.EventHandler(this.hostBox_TextChanged);
            // 
            // classicRdo
            // 
            this.classicRdo.AutoSize = true;
            this.classicRdo.Checked = true;
            this.classicRdo.Location = new System.Drawing.Point(340, 12);
            this.classicRdo.Name = "classicRdo";
            this.classicRdo.Size = new System.Drawing.Size(84, 17);
            this.classicRdo.TabIndex = 2;
            this.classicRdo.TabStop = true;
            this.classicRdo.Text = "OPC Classic";
            this.classicRdo.UseVisualStyleBackColor = true;
            this.classicRdo.CheckedChanged += new System.EventHandler(this.modeRdo_CheckedChanged);
            // 
            // uaRdo
            // 
            this.uaRdo.AutoSize = true;
            this.uaRdo.Location = new System.Drawing.Point(440, 12);
            this.uaRdo.Name = "uaRdo";
            this.uaRdo.Size = new System.Drawing.Size(64, 17);
            this.uaRdo.TabIndex = 3;
            this.uaRdo.Text = "OPC UA";
            this.uaRdo.UseVisualStyleBackColor = true;
            this.uaRdo.CheckedChanged += new System.EventHandler(this.modeRdo_CheckedChanged);
            // 
            // progIdLbl
            // 
            this.progIdLbl.AutoSize = true;
            this.progIdLbl.Location = new System.Drawing.Point(10, 42);
            this.progIdLbl.Name = "progIdLbl";
            this.progIdLbl.Size = new System.Drawing.Size(43, 13);
            this.progIdLbl.TabIndex = 4;
            this.progIdLbl.Text = "ProgID";
            // 
            // progIdBox
            // 
            this.progIdBox.Location = new System.Drawing.Point(100, 39);
            this.progIdBox.Name = "progIdBox";
            this.progIdBox.Size = new System.Drawing.Size(220, 20);
            this.progIdBox.TabIndex = 5;
            this.progIdBox.TextChanged += new System.EventHandler(this.progIdBox_TextChanged);
            // 
            // nsIndexLbl
            // 
            this.nsIndexLbl.AutoSize = true;
            this.nsIndexLbl.Location = new System.Drawing.Point(10, 70);
            this.nsIndexLbl.Name = "nsIndexLbl";
            this.nsIndexLbl.Size = new System.Drawing.Size(88, 13);
            this.nsIndexLbl.TabIndex = 6;
            this.nsIndexLbl.Text = "Namespace index";
            // 
            // nsIndexBox
            // 
            this.nsIndexBox.Location = new System.Drawing.Point(100, 67);
            this.nsIndexBox.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.nsIndexBox.Name = "nsIndexBox";
            this.nsIndexBox.Size = new System.Drawing.Size(70, 20);
            this.nsIndexBox.TabIndex = 7;
            this.nsIndexBox.ValueChanged += new System.EventHandler(this.nsIndexBox_ValueChanged);
            // 
            // nsUriLbl
            // 
            this.nsUriLbl.AutoSize = true;
            this.nsUriLbl.Location = new System.Drawing.Point(180, 70);
            this.nsUriLbl.Name = "nsUriLbl";
            this.nsUriLbl.Size = new System.Drawing.Size(26, 13);
            this.nsUriLbl.TabIndex = 8;
            this.nsUriLbl.Text = "URI";
            // 
            // nsUriBox
            // 
            this.nsUriBox.Location = new System.Drawing.Point(210, 67);
            this.nsUriBox.Name = "nsUriBox";
            this.nsUriBox.Size = new System.Drawing.Size(294, 20);
            this.nsUriBox.TabIndex = 9;
            this.nsUriBox.TextChanged += new System.EventHandler(this.nsUriBox_TextChanged);
            // 
            // connectBtn
            // 
            this.connectBtn.Location = new System.Drawing.Point(520, 37);
            this.connectBtn.Name = "connectBtn";
            this.connectBtn.Size = new System.Drawing.Size(100, 27);
            this.connectBtn.TabIndex = 10;
            this.connectBtn.Text = "Connect";
            this.connectBtn.UseVisualStyleBackColor = true;
            this.connectBtn.Click += new System.EventHandler(this.connectBtn_Click);
            // 
            // browseLbl
            // 
            this.browseLbl.AutoSize = true;
            this.browseLbl.Location = new System.Drawing.Point(10, 100);
            this.browseLbl.Name = "browseLbl";
            this.browseLbl.Size = new System.Drawing.Size(200, 13);
            this.browseLbl.TabIndex = 11;
            this.browseLbl.Text = "Server tags (double-click to add)";
            // 
            // tagBrowser
            // 
            this.tagBrowser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.tagBrowser.Location = new System.Drawing.Point(13, 117);
            this.tagBrowser.Name = "tagBrowser";
            this.tagBrowser.Size = new System.Drawing.Size(300, 300);
            this.tagBrowser.TabIndex = 12;
            this.tagBrowser.ItemDoubleClick += new System.EventHandler(this.tagBrowser_ItemDoubleClick);
            // 
            // tagsLbl
            // 
            this.tagsLbl.AutoSize = true;
            this.tagsLbl.Location = new System.Drawing.Point(320, 100);
            this.tagsLbl.Name = "tagsLbl";
            this.tagsLbl.Size = new System.Drawing.Size(70, 13);
            this.tagsLbl.TabIndex = 13;
            this.tagsLbl.Text = "Tags to read";
            // 
            // tagReader
            // 
            this.tagReader.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tagReader.Location = new System.Drawing.Point(323, 117);
            this.tagReader.Name = "tagReader";
            this.tagReader.Size = new System.Drawing.Size(297, 265);
            this.tagReader.TabIndex = 14;
            // 
            // removeBtn
            // 
            this.removeBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.removeBtn.Location = new System.Drawing.Point(520, 390);
            this.removeBtn.Name = "removeBtn";
            this.removeBtn.Size = new System.Drawing.Size(100, 27);
            this.removeBtn.TabIndex = 16;
            this.removeBtn.Text = "Remove Tag";
            this.removeBtn.UseVisualStyleBackColor = true;
            this.removeBtn.Click += new System.EventHandler(this.removeBtn_Click);
            // 
            // listChk
            // 
            this.listChk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.listChk.AutoSize = true;
            this.listChk.Location = new System.Drawing.Point(323, 395);
            this.listChk.Name = "listChk";
            this.listChk.Size = new System.Drawing.Size(130, 17);
            this.listChk.TabIndex = 15;
            this.listChk.Text = "Read the tags as a list";
            this.listChk.UseVisualStyleBackColor = true;
            this.listChk.CheckedChanged += new System.EventHandler(this.listChk_CheckedChanged);
            // 
            // OPCEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.hostLbl);
            this.Controls.Add(this.hostBox);
            this.Controls.Add(this.classicRdo);
            this.Controls.Add(this.uaRdo);
            this.Controls.Add(this.progIdLbl);
            this.Controls.Add(this.progIdBox);
            this.Controls.Add(this.nsIndexLbl);
            this.Controls.Add(this.nsIndexBox);
            this.Controls.Add(this.nsUriLbl);
            this.Controls.Add(this.nsUriBox);
            this.Controls.Add(this.connectBtn);
            this.Controls.Add(this.browseLbl);
            this.Controls.Add(this.tagBrowser);
            this.Controls.Add(this.tagsLbl);
            this.Controls.Add(this.tagReader);
            this.Controls.Add(this.listChk);
            this.Controls.Add(this.removeBtn);
            this.Name = "OPCEditor";
            this.Size = new System.Drawing.Size(633, 428);
            ((System.ComponentModel.ISupportInitialize)(this.nsIndexBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using JalleRio.Scripting.Commands;

namespace JalleRio.Scripting.Design
{
    /// <summary>
    /// Edits an MTConnect action in place: the agent's address, and the data items to read, picked
    /// from the devices the agent describes.
    /// </summary>
    public class MTConnectEditor : UserControl
    {
        private readonly MTConnect mtconn;
        /// <summary>
        /// Client for the agent last browsed; null until Browse succeeds.
        /// </summary>
        private MTConnectExtended client;
        /// <summary>
        /// True while the constructor fills the controls, so the change handlers do not write the
        /// loaded values back into the action.
        /// </summary>
        private bool setup = false;

        private IContainer components = null;
        private Label schemeLbl;
        private ComboBox schemeBox;
        private Label hostLbl;
        private TextBox hostBox;
        private Label portLbl;
        private NumericUpDown portBox;
        private Button browseBtn;
        private Label devicesLbl;
        private ListBox deviceList;
        private Label itemsLbl;
        private ListBox dataItemList;
        private Button addBtn;
        private Label selectedLbl;
        private ListView selectedView;
        private ColumnHeader deviceCol;
        private ColumnHeader itemCol;
        private Button removeBtn;

        private MTConnectEditor()
        {
            InitializeComponent();
        }

        public MTConnectEditor(MTConnect mtconn) : this()
        {
            setup = true;
            this.mtconn = mtconn;
            schemeBox.Text = mtconn.Scheme;
            hostBox.Text = mtconn.Host;
            // The box throws on a value outside 1..65535, so the stored port is clamped for
            // display. E.g. 0 shows as 1, but the action keeps 0 until the port is edited.
            portBox.Value = Math.Min(portBox.Maximum, Math.Max(portBox.Minimum, mtconn.Port));
            setup = false;
            LoadSelected();
        }

        private void LoadSelected()
        {
            selectedView.Items.Clear();
            foreach (MTConnect.MTItems item in mtconn.Items)
            {
                ListViewItem row = new ListViewItem(item.DeviceUUID);
                row.SubItems.Add(item.DataItemID);
                // Removal finds the action's item by this reference.
                row.Tag = item;
                selectedView.Items.Add(row);
            }
        }

        private void schemeBox_TextChanged(object sender, EventArgs e)
        {
            if (setup)
                return;
            mtconn.Scheme = schemeBox.Text;
        }

        private void hostBox_TextChanged(object sender, EventArgs e)
        {
            if (setup)
                return;
            mtconn.Host = hostBox.Text.Trim();
        }

        private void portBox_ValueChanged(object sender, EventArgs e)
        {
            if (setup)
                return;
            mtconn.Port = (int)portBox.Value;
        }

        /// <summary>
        /// Asks the agent at the address for its devices; a failure is shown and leaves the lists
        /// empty.
        /// </summary>
        private void browseBtn_Click(object sender, EventArgs e)
        {
            deviceList.Items.Clear();
            dataItemList.Items.Clear();
            client = null;
            Cursor = Cursors.WaitCursor;
            try
            {
                MTConnectExtended newClient = new MTConnectExtended();
                newClient.setaddress(mtconn.Scheme + "://" + mtconn.Host, mtconn.Port);
                deviceList.Items.AddRange(newClient.GetAllDeviceUUIDs().Cast<object>().ToArray());
                // Set only after the device list was read, so a failed browse leaves client null
                // and the device list handler does nothing.
                client = newClient;
            }
            catch (Exception ex)
            {
                DRANERELMsg.Show("The MTConnect agent could not be read. \r\nError: " + ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void deviceList_SelectedIndexChanged(object sender, EventArgs e)
        {
            dataItemList.Items.Clear();
            if (client == null || deviceList.SelectedItem == null)
                return;
            Cursor = Cursors.WaitCursor;
            try
            {
                dataItemList.Items.AddRange(client.GetAllDataItems((string)deviceList.SelectedItem).Cast<object>().ToArray());
            }
            catch (Exception ex)
            {
                DRANERELMsg.Show("The data items of the device could not be read. \r\nError: " + ex.Message);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Adds the selected data items of the selected device. The list shows "ID (Name)"; only
        /// the ID is stored. An item already in the action is not added twice.
        /// </summary>
        private void addBtn_Click(object sender, EventArgs e)
        {
            if (deviceList.SelectedItem == null)
                return;
            string uuid = (string)deviceList.SelectedItem;
            foreach (string entry in dataItemList.SelectedItems)
            {
                // Entries look like "ID (Name)" and the ID is the text before the first " (", e.g.
                // "Xpos (X position)" gives "Xpos". An entry without " (" is taken whole.
                string id = entry.Split(new string[] { " (" }, 2, StringSplitOptions.None)[0];
                // A pair of device UUID and data item ID is stored once.
                if (!mtconn.Items.Any(x => x.DeviceUUID == uuid && x.DataItemID == id))
                    mtconn.Items.Add(new MTConnect.MTItems(uuid, id));
            }
            LoadSelected();
        }

        private void removeBtn_Click(object sender, EventArgs e)
        {
            foreach (ListViewItem row in selectedView.SelectedItems)
                mtconn.Items.Remove((MTConnect.MTItems)row.Tag);
            // The view is rebuilt after the loop, since rebuilding it inside the loop would change
            // the collection being enumerated.
            LoadSelected();
        }

        #region Component Designer generated code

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
            this.schemeLbl = new System.Windows.Forms.Label();
            this.schemeBox = new System.Windows.Forms.ComboBox();
            this.hostLbl = new System.Windows.Forms.Label();
            this.hostBox = new System.Windows.Forms.TextBox();
            this.portLbl = new System.Windows.Forms.Label();
            this.portBox = new System.Windows.Forms.NumericUpDown();
            this.browseBtn = new System.Windows.Forms.Button();
            this.devicesLbl = new System.Windows.Forms.Label();
            this.deviceList = new System.Windows.Forms.ListBox();
            this.itemsLbl = new System.Windows.Forms.Label();
            this.dataItemList = new System.Windows.Forms.ListBox();
            this.addBtn = new System.Windows.Forms.Button();
            this.selectedLbl = new System.Windows.Forms.Label();
            this.selectedView = new System.Windows.Forms.ListView();
            this.deviceCol = new System.Windows.Forms.ColumnHeader();
            this.itemCol = new System.Windows.Forms.ColumnHeader();
            this.removeBtn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.portBox)).BeginInit();
            this.SuspendLayout();
            // 
            // schemeLbl
            // 
            this.schemeLbl.AutoSize = true;
            this.schemeLbl.Location = new System.Drawing.Point(10, 15);
            this.schemeLbl.Name = "schemeLbl";
            this.schemeLbl.Size = new System.Drawing.Size(46, 13);
            this.schemeLbl.TabIndex = 0;
            this.schemeLbl.Text = "Scheme";
            // 
            // schemeBox
            // 
            this.schemeBox.Items.AddRange(new object[] {
            "http",
            "https"});
            this.schemeBox.Location = new System.Drawing.Point(65, 11);
            this.schemeBox.Name = "schemeBox";
            this.schemeBox.Size = new System.Drawing.Size(70, 21);
            this.schemeBox.TabIndex = 1;
            this.schemeBox.TextChanged += new System.EventHandler(this.schemeBox_TextChanged);
            // 
            // hostLbl
            // 
            this.hostLbl.AutoSize = true;
            this.hostLbl.Location = new System.Drawing.Point(145, 15);
            this.hostLbl.Name = "hostLbl";
            this.hostLbl.Size = new System.Drawing.Size(29, 13);
            this.hostLbl.TabIndex = 2;
            this.hostLbl.Text = "Host";
            // 
            // hostBox
            // 
            this.hostBox.Location = new System.Drawing.Point(180, 11);
            this.hostBox.Name = "hostBox";
            this.hostBox.Size = new System.Drawing.Size(220, 20);
            this.hostBox.TabIndex = 3;
            this.hostBox.TextChanged += new System.EventHandler(this.hostBox_TextChanged);
            // 
            // portLbl
            // 
            this.portLbl.AutoSize = true;
            this.portLbl.Location = new System.Drawing.Point(410, 15);
            this.portLbl.Name = "portLbl";
            this.portLbl.Size = new System.Drawing.Size(26, 13);
            this.portLbl.TabIndex = 4;
            this.portLbl.Text = "Port";
            // 
            // portBox
            // 
            this.portBox.Location = new System.Drawing.Point(442, 11);
            this.portBox.Maximum = new decimal(new int[] {
            65535,
            0,
            0,
            0});
            this.portBox.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.portBox.Name = "portBox";
            this.portBox.Size = new System.Drawing.Size(70, 20);
            this.portBox.TabIndex = 5;
            this.portBox.Value = new decimal(new int[] {
            80,
            0,
            0,
            0});
            this.portBox.ValueChanged += new System.EventHandler(this.portBox_ValueChanged);
            // 
            // browseBtn
            // 
            this.browseBtn.Location = new System.Drawing.Point(525, 8);
            this.browseBtn.Name = "browseBtn";
            this.browseBtn.Size = new System.Drawing.Size(90, 27);
            this.browseBtn.TabIndex = 6;
            this.browseBtn.Text = "Browse";
            this.browseBtn.UseVisualStyleBackColor = true;
            this.browseBtn.Click += new System.EventHandler(this.browseBtn_Click);
            // 
            // devicesLbl
            // 
            this.devicesLbl.AutoSize = true;
            this.devicesLbl.Location = new System.Drawing.Point(10, 45);
            this.devicesLbl.Name = "devicesLbl";
            this.devicesLbl.Size = new System.Drawing.Size(46, 13);
            this.devicesLbl.TabIndex = 7;
            this.devicesLbl.Text = "Devices";
            // 
            // deviceList
            // 
            this.deviceList.IntegralHeight = false;
            this.deviceList.Location = new System.Drawing.Point(13, 62);
            this.deviceList.Name = "deviceList";
            this.deviceList.Size = new System.Drawing.Size(200, 170);
            this.deviceList.TabIndex = 8;
            this.deviceList.SelectedIndexChanged += new System.EventHandler(this.deviceList_SelectedIndexChanged);
            // 
            // itemsLbl
            // 
            this.itemsLbl.AutoSize = true;
            this.itemsLbl.Location = new System.Drawing.Point(222, 45);
            this.itemsLbl.Name = "itemsLbl";
            this.itemsLbl.Size = new System.Drawing.Size(60, 13);
            this.itemsLbl.TabIndex = 9;
            this.itemsLbl.Text = "Data Items";
            // 
            // dataItemList
            // 
            this.dataItemList.IntegralHeight = false;
            this.dataItemList.Location = new System.Drawing.Point(225, 62);
            this.dataItemList.Name = "dataItemList";
            this.dataItemList.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
            this.dataItemList.Size = new System.Drawing.Size(290, 170);
            this.dataItemList.TabIndex = 10;
            // 
            // addBtn
            // 
            this.addBtn.Location = new System.Drawing.Point(525, 62);
            this.addBtn.Name = "addBtn";
            this.addBtn.Size = new System.Drawing.Size(90, 27);
            this.addBtn.TabIndex = 11;
            this.addBtn.Text = "Add";
            this.addBtn.UseVisualStyleBackColor = true;
            this.addBtn.Click += new System.EventHandler(this.addBtn_Click);
            // 
            // selectedLbl
            // 
            this.selectedLbl.AutoSize = true;
            this.selectedLbl.Location = new System.Drawing.Point(10, 242);
            this.selectedLbl.Name = "selectedLbl";
            this.selectedLbl.Size = new System.Drawing.Size(90, 13);
            this.selectedLbl.TabIndex = 12;
            this.selectedLbl.Text = "Data Items to Read";
            // 
            // selectedView
            // 
            this.selectedView.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.selectedView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.deviceCol,
            this.itemCol});
            this.selectedView.FullRowSelect = true;
            this.selectedView.HideSelection = false;
            this.selectedView.Location = new System.Drawing.Point(13, 259);
            this.selectedView.Name = "selectedView";
            this.selectedView.Size = new System.Drawing.Size(502, 150);
            this.selectedView.TabIndex = 13;
            this.selectedView.UseCompatibleStateImageBehavior = false;
            this.selectedView.View = System.Windows.Forms.View.Details;
            // 
            // deviceCol
            // 
            this.deviceCol.Text = "Device UUID";
            this.deviceCol.Width = 200;
            // 
            // itemCol
            // 
            this.itemCol.Text = "Data Item ID";
            this.itemCol.Width = 280;
            // 
            // removeBtn
            // 
            this.removeBtn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.removeBtn.Location = new System.Drawing.Point(525, 259);
            this.removeBtn.Name = "removeBtn";
            this.removeBtn.Size = new System.Drawing.Size(90, 27);
            this.removeBtn.TabIndex = 14;
            this.removeBtn.Text = "Remove";
            this.removeBtn.UseVisualStyleBackColor = true;
            this.removeBtn.Click += new System.EventHandler(this.removeBtn_Click);
            // 
            // MTConnectEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.schemeLbl);
            this.Controls.Add(this.schemeBox);
            this.Controls.Add(this.hostLbl);
            this.Controls.Add(this.hostBox);
            this.Controls.Add(this.portLbl);
            this.Controls.Add(this.portBox);
            this.Controls.Add(this.browseBtn);
            this.Controls.Add(this.devicesLbl);
            this.Controls.Add(this.deviceList);
            this.Controls.Add(this.itemsLbl);
            this.Controls.Add(this.dataItemList);
            this.Controls.Add(this.addBtn);
            this.Controls.Add(this.selectedLbl);
            this.Controls.Add(this.selectedView);
            this.Controls.Add(this.removeBtn);
            this.Name = "MTConnectEditor";
            this.Size = new System.Drawing.Size(628, 420);
            ((System.ComponentModel.ISupportInitialize)(this.portBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

/*
 * Lets the user choose, build, test and store a named database connection string in a modal
 * dialog. Saved names come from settings into cboConnectString, and picking one loads its stored
 * string and provider. setupProperties then lays out the fields that provider uses, and prepFields
 * splits the string into them. setConnString rebuilds the string from every field whose label and
 * control Tag are both 99; the Test button and validation open a connection with that string
 * through a DbProviderFactory. Callers enter through Edit, AddNew or PickConnection, each of which
 * sets a mode flag and calls dlgResult, which reshows the dialog until invalid() accepts it and,
 * outside edit mode, stores the connection or the current name.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.Sql;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using JalleRio.Settings;


namespace JalleRio
{
    /// <summary>
    ///  This dialog along with the method within provides the ability for the
    ///  user to choose one of several different connection strings that is
    ///  used to connect to a database.
    /// </summary>
	public class ADOPickDlg : Form
	{
		#region member variables
		private HSIADO ado;
		private HSISettings settings;
		private Button btnOK;
        private Button btnTest;
		private Label lblServer;
		private TextBox txtServer;
		private TextBox txtUserID;
		private Label lblUserID;
		private TextBox txtPassword;
		private Label lblPassword;
		private TextBox txtDatabase;
		private Label lblDatabase;
		private TextBox txtOther;
		private Label lblOther;
		private Button btnClose;
		private TextBox txtDatasource;
		private Label lblDatasource;
        private ComboBox cboServer;
        private ComboBox cboDatabase;
        private Label lblDSN;
        private Label lblProvider;
        private Label lblServerName;
        private Label lblDriver;
        private Label lblServerDSN;
        private TextBox txtProvider;
        private TextBox txtServerName;
        private TextBox txtServerDSN;
        private Button btnServers;
        private Button btnDatabase;
        private Label lblConnectString;
        private ComboBox cboConnectString;
        private Button btnSave;
        private Panel pnlLine;
        private CheckBox chkSave;
        private Label lblDBProvider;
        private ComboBox cboDBProvider;
        /// <summary>
        /// Set by any field edit and by a provider change, and cleared after each programmatic load
        /// or save; when true, switching to another saved connection first asks whether to save.
        /// </summary>
        private bool dirty = false;
        /// <summary>
        /// Set only by Edit. It keeps the save controls hidden, lets an empty string through
        /// validation, and skips saving, so the caller reads the result through ConnectionString
        /// and DataProvider.
        /// </summary>
        private bool editMode = false;
        /// <summary>
        /// Set by PickConnection. The entry fields stay hidden but still tagged, and invalid()
        /// takes the name from lstConn instead of cboConnectString.
        /// </summary>
        private bool pickMode = false;
        /// <summary>
        /// Set by AddNew; setupProperties then keeps the save checkbox and button hidden.
        /// </summary>
        private bool addNewMode = false;
        /// <summary>
        /// Filled only by setConnString and returned by ConnectionString(), so callers must rebuild
        /// it before reading it.
        /// </summary>
        private string connStr = "";
        /// <summary>
        /// Name of the connection whose fields are loaded. The selection handler compares against
        /// it to ignore repeat events, and saving uses it as the setting name.
        /// </summary>
        private string current = "";
        /// <summary>
        /// Provider table from HSIADO.GetProviders. Row i belongs to cboDBProvider item i, because
        /// the combo is filled from the rows in order; the factory lookups index this table with
        /// the combo's SelectedIndex.
        /// </summary>
        private DataTable tbl = new DataTable();
        /// <summary>
        /// Six field positions, 35 pixels apart vertically, used in order by each provider layout;
        /// the ODBC and OleDb layouts use all six.
        /// </summary>
        private Point[] ptTxt =
        {
            new Point(165,090),
            new Point(165,125),
            new Point(165,160),
            new Point(165,195),
            new Point(165,230),
            new Point(165,265)
        };
        /// <summary>
        /// Label positions paired by index with ptTxt, each 4 pixels lower to line up with its
        /// field; row 0 puts the field at (165,90) and its label at (14,94).
        /// </summary>
        private Point[] ptLbl = 
        {
            new Point(014,094),
            new Point(014,129),
            new Point(014,164),
            new Point(014,199),
            new Point(014,234),
            new Point(014,269)
        };
        /// <summary>
        /// The ten keys prepFields looks for in a connection string, in the order it handles them.
        /// A key with no tagged field for the current provider is appended to txtOther in this
        /// order.
        /// </summary>
        private string[] strKeys = {"Server","User id","Password","Database",
                                       "Data source","ServerName","Provider",
                                       "ServerDSN","DSN","Driver"};
        /// <summary> 
        /// Required designer variable.
        /// </summary>
		private System.ComponentModel.IContainer components = null;
        private ListBox lstConn;
        private CheckBox chkTrusted;
        private Button btnDSNs;
        private ComboBox cboDSN;
        private Button btnDriver;
        private ComboBox cboDriver;
        private HelpProvider helpProvider;



        #endregion
 
        #region constructors
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="hsiADO">object</param>
        /// <param name="hsiSettings">object</param>
        /// <param name="fromInstall">true to disable save option</param>
        /// <param name="showInTaskbar">true to display in taskbar</param>
        /// <remarks>when opening the dialog from another thread, set showInTaskbar to false</remarks>
        public ADOPickDlg(HSIADO hsiADO, HSISettings hsiSettings, bool fromInstall, bool showInTaskbar)
        {
            // The objects are stored before InitializeComponent, so handlers raised while the form
            // is built can reach settings.
            ado = hsiADO;
            settings = hsiSettings;
            // The controls must exist before turnOff hides them and resets their Tags to 0.
            InitializeComponent();
            ShowInTaskbar = showInTaskbar;
            turnOff();

            // Loading the table first and filling the combo in row order keeps each combo index
            // equal to its row index, which the factory lookups need.
            tbl = HSIADO.GetProviders();
            for(int i = 0; i < tbl.Rows.Count; i++)
            {
                // Column 0 of each row supplies the name shown and matched by the provider checks
                // in setupProperties.
                cboDBProvider.Items.Add(tbl.Rows[i].ItemArray[0]);
            }
            // Fills the saved names before one is selected below; the selection raises
            // cboConnectString_SelectedIndexChanged, which loads that connection.
            populateConnStrings();
            // Clears the flag that the provider combo's filling may have set, so the first load
            // does not offer to save.
            dirty = false;

            //  -- set the initial connection to the one that should 
            //     be the current on at start up of the connection dlg
            string connName = settings.ConnectionName;
            // Because current is still empty, the handler raised by this selection does load the
            // stored string; a name not found leaves nothing selected.
            int i2 = WinFunctions.FindStringExactCaseSensitive(cboConnectString, connName);
            if(i2 > -1) { cboConnectString.SelectedIndex = i2; }
            // Recorded after the load so a later reselection of the same name is ignored by the
            // handler's first check.
            current = cboConnectString.Text;

            //  -- from command line install
            if(fromInstall) { chkSave.Enabled = false; }

            //  -- eliminate change where no form currently active
            if(Form.ActiveForm == null)
            {
                // With no active form to center on, the dialog uses the screen instead of its
                // resource setting.
                this.StartPosition = FormStartPosition.CenterScreen;
            }
            Icon = Properties.Resources.LoginPW;
        }
        #endregion

        #region internal methods
        /// <summary>
        /// Read all of the registry settings and initial the combo box
        /// </summary>
        private void populateConnStrings()
        {
            //  -- set the initial connection to the one that should 
            //     be the current on at start up
            cboConnectString.Items.Clear();
            List<string> connList = settings.ConnectionNameList();
            foreach(string connName in connList)
            {
                cboConnectString.Items.Add(connName);
            }
            // The new-entry tag is always the last item. PickConnection leaves it out of the list,
            // and a count of one means there are no saved connections.
            cboConnectString.Items.Add(Properties.Resources.NewTag);
        }
        /// <summary>
        /// At start of dialog, turn off all the text fields
        /// </summary>
        private void turnOff()
        {
            //  -- labels
            lblServer.Visible =
            lblUserID.Visible =
            lblPassword.Visible =
            lblDatabase.Visible =
            lblOther.Visible =
            lblDatasource.Visible =
            lblDSN.Visible =
            lblProvider.Visible =
            lblServerName.Visible =
            lblDriver.Visible =
            lblServerDSN.Visible = false;
            //  -- text boxes
            txtServer.Visible =
            txtUserID.Visible =
            txtPassword.Visible =
            txtDatabase.Visible =
            txtOther.Visible =
            txtDatasource.Visible =
            cboDSN.Visible =
            txtProvider.Visible =
            txtServerName.Visible =
            cboDriver.Visible =
            txtServerDSN.Visible = false;
            //  -- combo boxes
            cboServer.Visible =
            cboDatabase.Visible =
            pnlLine.Visible =
            btnDatabase.Visible =
            btnServers.Visible =
            btnTest.Visible =
            btnSave.Visible =
            chkSave.Visible =
            chkTrusted.Visible =
            btnDSNs.Visible =
            btnDriver.Visible = false;
            //
            //  -- reset all tags to allow tracking
            lblServer.Tag =
            lblUserID.Tag = 
            lblPassword.Tag =
            lblDatabase.Tag =
            lblOther.Tag =
            lblDatasource.Tag =
            lblDSN.Tag =
            lblProvider.Tag =
            lblServerName.Tag =
            lblDriver.Tag =
            lblServerDSN.Tag = 0;
            // Tag 0 marks a field as not used by the current provider, so setConnString and
            // prepFields skip it; setupProperties sets 99 on the ones it shows.
            txtServer.Tag =
            txtUserID.Tag =
            txtPassword.Tag =
            txtDatabase.Tag =
            txtOther.Tag =
            txtDatasource.Tag =
            cboDSN.Tag =
            txtProvider.Tag =
            txtServerName.Tag =
            cboDriver.Tag =
            txtServerDSN.Tag = 0;
            // Both server and database exist as a text box and as a combo box. Only the pair
            // tagged 99 for the current provider is read, and the SQL layout uses the combos.
            cboServer.Tag =
            cboDatabase.Tag = 0;
            //
            //  -- disable connection string
            txtUserID.Enabled =
            txtPassword.Enabled = true;
            // Unchecking here runs chkTrusted_CheckedChanged, which re-enables the user and
            // password boxes and sets their Tags back to 99.
            chkTrusted.Checked = false;
        }
        /// <summary>
        /// return connection string
        /// </summary>
        /// <returns>string</returns>
        public string ConnectionString() { return connStr; }
        /// <summary>
        /// Returns the shown provider name, which is empty while no provider is selected.
        /// </summary>
        public string DataProvider() { return cboDBProvider.Text; }
        #endregion

        #region event handlers
        /// <summary>
        ///  handle the close button by only closing the dialog
        /// </summary>
        /// <param name="sender">standard</param>
        /// <param name="e">standard</param>
        private void btnOK_Click(object sender, System.EventArgs e) { Close(); }
        /// <summary>
        ///  Build the connection string from the selected prompts
        /// </summary>
        private void setConnString()
        {
            // Rebuilt from scratch each call. Each tagged, non-empty field adds "label
            // text=value;", so a label's Text must match the connection-string key. With the SQL
            // layout, a server of HOST1 and a database of Sales give
            // "Server=HOST1;Database=Sales;".
            connStr = "";
            // The single ampersand evaluates all three operands, which is harmless here because
            // each is a plain read.
            if(lblServer.Tag.Equals(99) & txtServer.Tag.Equals(99) & txtServer.Text.Length > 0) 
                connStr += lblServer.Text + "=" + txtServer.Text + ";";
            if(lblDatabase.Tag.Equals(99) & txtDatabase.Tag.Equals(99) & txtDatabase.Text.Length > 0)
                connStr += lblDatabase.Text + "=" + txtDatabase.Text + ";";
            // Shares lblServer with the text-box branch above; the Tags select which of the two
            // controls supplies the value.
            if(lblServer.Tag.Equals(99) & cboServer.Tag.Equals(99) & cboServer.Text.Length > 0) 
                connStr += lblServer.Text + "=" + cboServer.Text + ";";
            if(lblDatabase.Tag.Equals(99) & cboDatabase.Tag.Equals(99) & cboDatabase.Text.Length > 0)
                connStr += lblDatabase.Text + "=" + cboDatabase.Text + ";";
            if(lblPassword.Tag.Equals(99) & txtPassword.Text.Length > 0)
                connStr += lblPassword.Text + "=" + txtPassword.Text + ";";
            if(lblUserID.Tag.Equals(99) & txtUserID.Text.Length > 0) 
                connStr += lblUserID.Text + "=" + txtUserID.Text + ";";
            if(lblDatasource.Tag.Equals(99) & txtDatasource.Text.Length > 0)
                connStr += lblDatasource.Text + "=" + txtDatasource.Text + ";";
            if(lblDSN.Tag.Equals(99) & cboDSN.Text.Length > 0)
                connStr += lblDSN.Text + "=" + cboDSN.Text + ";";
            if(lblProvider.Tag.Equals(99) & txtProvider.Text.Length > 0) 
                connStr += lblProvider.Text + "=" + txtProvider.Text + ";";
            if(lblServerName.Tag.Equals(99) & txtServerName.Text.Length > 0)
                connStr += lblServerName.Text + "=" + txtServerName.Text + ";";
            if(lblDriver.Tag.Equals(99) & cboDriver.Text.Length > 0)
                connStr += lblDriver.Text + "=" + cboDriver.Text + ";";
            if(lblServerDSN.Tag.Equals(99) & txtServerDSN.Text.Length > 0) 
                connStr += lblServerDSN.Text + "=" + txtServerDSN.Text + ";";
            // Other text is copied as-is because it already holds key=value pairs, such as keys
            // prepFields could not place.
            if(lblOther.Tag.Equals(99) & txtOther.Text.Length > 0) 
                connStr += txtOther.Text + ";";
            // A trusted connection is added as a key rather than a field. The Oracle layout uses
            // the Integrated Security form, and every other layout uses Trusted_Connection.
            if(chkTrusted.Checked)
            {
                string s = this.cboDBProvider.Text;
                addTrustedString(s.Contains("Oracle"));
            }
        }
        /// <summary>
        /// prep the form for the chosen connection
        /// </summary>
        private void setupProperties()
        {
            // Read before turnOff, which does not touch the provider combo.
            string strProvider = cboDBProvider.Text;
            //
            turnOff();

            //  -- prepare visible fields
            if(!editMode) chkSave.Visible = btnSave.Visible = (!pickMode && !addNewMode);
            // In pick mode only the list of names is shown, so the test and save controls stay
            // hidden; outside edit mode, the save controls also stay hidden in add-new mode.
            btnTest.Visible = !pickMode;
            // Any earlier green or orange test result no longer applies to the new layout.
            btnTest.BackColor = btnOK.BackColor;
            //  -- save the connect string to the settings
            pnlLine.Visible = !pickMode;

            // Lines the connection-name row up with the first field column.
            lblConnectString.Left = ptLbl[0].X;
            cboConnectString.Left = ptTxt[0].X;

            //  -- setup based upon the data provider
            if(strProvider.Contains("Odbc"))
            {
                // The branches are tested in order, so a provider name containing two of these
                // words takes the first matching layout. A name matching none falls to the SQL
                // layout at the end.
                lblServerName.Visible =
                lblUserID.Visible =
                lblPassword.Visible =
                lblDriver.Visible =
                lblDSN.Visible =                
                lblOther.Visible = !pickMode;
                txtServerName.Visible =
                txtUserID.Visible =
                txtPassword.Visible =
                cboDriver.Visible =
                cboDSN.Visible =
                txtOther.Visible = !pickMode;
                btnDriver.Visible =
                btnDSNs.Visible = !pickMode;
                //
                //  -- clear existing labels and text boxes
                txtServerName.Location = ptTxt[0];
                cboDriver.Location = ptTxt[1];
                cboDSN.Location = ptTxt[2];
                txtUserID.Location = ptTxt[3];
                txtPassword.Location = ptTxt[4];
                txtOther.Location = ptTxt[5];
                lblServerName.Location = ptLbl[0];
                lblDriver.Location = ptLbl[1];
                lblDSN.Location = ptLbl[2];
                lblUserID.Location = ptLbl[3];
                lblPassword.Location = ptLbl[4];
                lblOther.Location = ptLbl[5];
                // The Tags are set to 99 even in pick mode while the fields stay hidden, so
                // setConnString can still build the string used for validation.
                lblServerName.Tag =
                lblUserID.Tag =
                lblPassword.Tag =
                lblDriver.Tag =
                lblDSN.Tag =
                lblOther.Tag = 99;
                txtServerName.Tag =
                txtUserID.Tag =
                txtPassword.Tag =
                cboDriver.Tag =
                cboDSN.Tag =
                txtOther.Tag = 99;
                // Browse buttons sit 5 pixels right of their combo and on the same top edge.
                btnDSNs.Top = cboDSN.Top;
                btnDSNs.Left = cboDSN.Left + cboDSN.Width + 5;
                btnDriver.Top = cboDriver.Top;
                btnDriver.Left = cboDriver.Left + cboDriver.Width + 5;
            }
            else if(strProvider.Contains("Pervasive"))
            {
                //  -- show pervasive fields
                lblServerName.Visible =
                lblServerDSN.Visible =
                lblOther.Visible = !pickMode;
                txtServerName.Visible =
                txtServerDSN.Visible =
                txtOther.Visible = !pickMode;
                //
                //  -- clear existing labels and text boxes
                txtServerName.Location = ptTxt[0];
                txtServerDSN.Location = ptTxt[1];
                txtOther.Location = ptTxt[2];
                lblServerName.Location = ptLbl[0];
                lblServerDSN.Location = ptLbl[1];
                lblOther.Location = ptLbl[2];
                lblServerName.Tag =
                lblServerDSN.Tag =
                lblOther.Tag = 99;
                txtServerName.Tag =
                txtServerDSN.Tag =
                txtOther.Tag = 99;
            }
            else if(strProvider.Contains("Oracle"))
            {
                // Only this layout and the SQL one show the trusted checkbox. Its check state
                // chooses which trusted key setConnString adds.
                lblDatasource.Visible =
                lblUserID.Visible =
                lblPassword.Visible =
                lblOther.Visible = !pickMode;
                txtDatasource.Visible =
                txtUserID.Visible =
                txtPassword.Visible =
                txtOther.Visible = 
                chkTrusted.Visible = !pickMode;
                //
                //  -- clear existing labels and text boxes
                txtDatasource.Location = ptTxt[0];
                txtUserID.Location = ptTxt[1];
                txtPassword.Location = ptTxt[2];
                txtOther.Location = ptTxt[3];
                // The checkbox takes a field slot, and its label position is left unused.
                chkTrusted.Location = ptTxt[4];
                lblDatasource.Location = ptLbl[0];
                lblUserID.Location = ptLbl[1];
                lblPassword.Location = ptLbl[2];
                lblOther.Location = ptLbl[3];
                lblDatasource.Tag = 
                lblUserID.Tag =
                lblPassword.Tag =
                lblOther.Tag = 99;
                txtDatasource.Tag =
                txtUserID.Tag =
                txtPassword.Tag =
                txtOther.Tag = 99;
            }
            else if(strProvider.Contains("MySQL"))
            {
                lblServer.Visible =
                lblUserID.Visible =
                lblPassword.Visible =
                lblDatabase.Visible =
                lblOther.Visible = !pickMode;
                txtServer.Visible =
                txtUserID.Visible =
                txtPassword.Visible =
                txtDatabase.Visible =
                txtOther.Visible = !pickMode;
                //
                //  -- clear existing labels and text boxes
                txtServer.Location = ptTxt[0];
                txtUserID.Location = ptTxt[1];
                txtPassword.Location = ptTxt[2];
                txtDatabase.Location = ptTxt[3];
                txtOther.Location = ptTxt[4];
                lblServer.Location = ptLbl[0];
                lblUserID.Location = ptLbl[1];
                lblPassword.Location = ptLbl[2];
                lblDatabase.Location = ptLbl[3];
                lblOther.Location = ptLbl[4];
                lblServer.Tag =
                lblUserID.Tag =
                lblPassword.Tag =
                lblDatabase.Tag =
                lblOther.Tag = 99;
                txtServer.Tag =
                txtUserID.Tag =
                txtPassword.Tag =
                txtDatabase.Tag =
                txtOther.Tag = 99;
            }
            else if(strProvider.Contains("OleDb"))
            {
                // OleDb strings carry their own Provider key, so it gets its own field in the
                // first row.
                lblProvider.Visible =
                lblUserID.Visible =
                lblPassword.Visible =
                lblServer.Visible =
                lblDatabase.Visible =
                lblOther.Visible = !pickMode;
                txtProvider.Visible =
                txtUserID.Visible =
                txtPassword.Visible =
                txtServer.Visible =
                txtDatabase.Visible =
                txtOther.Visible = !pickMode;
                //
                //  -- clear existing labels and text boxes
                txtProvider.Location = ptTxt[0];
                txtServer.Location = ptTxt[1];
                txtUserID.Location = ptTxt[2];
                txtPassword.Location = ptTxt[3];
                txtDatabase.Location = ptTxt[4];
                txtOther.Location = ptTxt[5];
                lblProvider.Location = ptLbl[0];
                lblServer.Location = ptLbl[1];
                lblUserID.Location = ptLbl[2];
                lblPassword.Location = ptLbl[3];
                lblDatabase.Location = ptLbl[4];
                lblOther.Location = ptLbl[5];
                lblProvider.Tag =
                lblUserID.Tag =
                lblPassword.Tag =
                lblServer.Tag =
                lblDatabase.Tag =
                lblOther.Tag = 99;
                txtProvider.Tag =
                txtUserID.Tag =
                txtPassword.Tag =
                txtServer.Tag =
                txtDatabase.Tag =
                txtOther.Tag = 99;
            }
            else    // -- assume SQL Data Provider
            {
                //  -- enable pertinent fields
                lblServer.Visible =
                lblUserID.Visible =
                lblPassword.Visible =
                lblDatabase.Visible =
                lblOther.Visible = !pickMode;
                // SQL layout: server and database are combos filled by the browse buttons, and the
                // trusted checkbox takes the sixth slot.
                cboServer.Visible =
                txtUserID.Visible =
                txtPassword.Visible =
                cboDatabase.Visible =
                txtOther.Visible= 
                chkTrusted.Visible = !pickMode;
                //
                //  -- clear existing labels and text boxes
                cboServer.Location = this.ptTxt[0];
                txtUserID.Location = ptTxt[1];
                txtPassword.Location = ptTxt[2];
                cboDatabase.Location = ptTxt[3];
                txtOther.Location = ptTxt[4];
                chkTrusted.Location = ptTxt[5];
                lblServer.Location = ptLbl[0];
                lblUserID.Location = ptLbl[1];
                lblPassword.Location = ptLbl[2];
                lblDatabase.Location = ptLbl[3];
                lblOther.Location = ptLbl[4];
                //
                btnServers.Top = cboServer.Top;
                // Placed after the combos move, so the buttons follow the rows assigned above.
                btnServers.Left = cboServer.Left + cboServer.Width + 5;
                btnDatabase.Top = cboDatabase.Top;
                btnDatabase.Left = cboDatabase.Left + cboDatabase.Width + 5;
                // Shown only outside pick mode, like the fields they fill.
                btnDatabase.Visible =
                btnServers.Visible = !pickMode;
                //
                lblServer.Tag =
                lblUserID.Tag =
                lblPassword.Tag =
                lblDatabase.Tag =
                lblOther.Tag = 99;
                // These Tags mark the combos, not txtServer and txtDatabase, as the server and
                // database source.
                cboServer.Tag =
                txtUserID.Tag =
                txtPassword.Tag =
                cboDatabase.Tag =
                txtOther.Tag = 99;
            }
        }
        /// <summary>
        /// Test the connection, alerting user to success or failure
        /// </summary>
        /// <param name="sender">standard</param>
        /// <param name="e">standard</param>
        private void btnTest_Click(object sender, EventArgs e)
        {
            // Opening a connection can block, so a wait cursor is shown until the method ends.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                // Uses the provider row matching the combo index. With no provider selected the
                // index is -1, the row lookup throws, and the catch below reports it.
                DataRow row = tbl.Rows[cboDBProvider.SelectedIndex];
                DbProviderFactory factory = DbProviderFactories.GetFactory(row);
                DbConnection conn = factory.CreateConnection();
                // The string is rebuilt from the fields so the test uses exactly what is on
                // screen.
                setConnString();
                conn.ConnectionString = ConnectionString();
                // Success means only that Open returned; the connection is closed at once.
                conn.Open();
                conn.Close();
                // Green marks a passing test. Any later edit resets the color through
                // textBox_TextChanged.
                btnTest.BackColor = Color.LightGreen;
                HSIMsg.Show(Properties.Resources.TestSucceeded);
            }
            catch(Exception ex)
            {
                // Orange marks a failure; the exception message is passed into the resource text
                // shown to the user.
                btnTest.BackColor = Color.Orange;
                HSIMsg.Show(HSIStrings.GetResourceString(Properties.Resources.ConnectFailed, ex.Message));
            }
            this.Cursor = Cursors.Default;
        }
        /// <summary>
        /// note that the connection string has changed (as in changed)
        /// </summary>
        /// <param name="sender">standard</param>
        /// <param name="e">standard</param>
        private void textBox_TextChanged(object sender, System.EventArgs e) 
        { 
            // Shared by the text boxes and by the server and database combos. An edit clears the
            // test color and marks the connection unsaved.
            btnTest.BackColor = btnOK.BackColor;
            dirty = true; 
        }
        /// <summary>
        /// Fills the server combo from a table whose column 0 is the machine name and column 1 the
        /// instance name, skipping repeats.
        /// </summary>
        private void getServers(ref ComboBox cboServer, DataTable t)
        {
            //  -- get all of the servers used in the WHL/JL setup
            cboServer.Items.Clear();
            foreach(DataRow r in t.Rows)
            {
                string s = r[0].ToString();
                // A named instance joins the two columns with a backslash: HOST1 and SQLEXPRESS
                // become "HOST1\SQLEXPRESS". An empty instance leaves just HOST1.
                if(r[1].ToString().Length > 0) s += "\\" + r[1].ToString();
                // The case-sensitive match lets names differing only in case both appear.
                if(WinFunctions.FindStringExactCaseSensitive(cboServer, s) == -1)
                {
                    cboServer.Items.Add(s);
                }
            }
            // Preselects this machine when it is listed; otherwise the index is -1 and nothing is
            // selected.
            cboServer.SelectedIndex = 
                WinFunctions.FindStringExactCaseSensitive(cboServer, Environment.MachineName);
        }
        /// <summary>
        /// Lists the databases on the server currently entered by opening a connection with the
        /// fields' string and reading its "Databases" schema.
        /// </summary>
        private void getDBs(ref ComboBox cmbDBs)
        {
            //  -- get the databases
            this.Cursor = Cursors.WaitCursor;
            // Cleared before connecting, so a failure leaves the list empty instead of showing an
            // earlier server's databases.
            cmbDBs.Items.Clear();
            try
            {
                DataRow row = tbl.Rows[cboDBProvider.SelectedIndex];
                DbProviderFactory factory = DbProviderFactories.GetFactory(row);
                DbConnection conn = factory.CreateConnection();
                // The server, user and password fields must already be filled, because the
                // connection uses them.
                setConnString();
                conn.ConnectionString = ConnectionString();
                conn.Open();
                // The database_name column read below is the one the SQL Server client supplies
                // for this schema; other providers may not have it and would land in the catch.
                DataTable t = conn.GetSchema("Databases");
                foreach(DataRow r in t.Rows)
                {
                    string s = r["database_name"].ToString();
                    if(WinFunctions.FindStringExactCaseSensitive(cmbDBs, s) == -1)
                    {
                        cmbDBs.Items.Add(s);
                    }
                }
                conn.Close();
                btnTest.BackColor = Color.LightGreen;
            }
            catch(Exception ex)
            {
                // A failure also clears the typed database name and closes the list.
                cmbDBs.Text = "";
                cmbDBs.DroppedDown = false;
                btnTest.BackColor = Color.Orange;
                HSIMsg.Show(HSIStrings.GetResourceString(Properties.Resources.ConnectFailed, ex.Message));
            }
            this.Cursor = Cursors.Default;
        }
        /// <summary>
        /// Find all of the availal servers on the network
        /// </summary>
        /// <param name="sender">standard</param>
        /// <param name="e">standard</param>
        private void btnServers_Click(object sender, System.EventArgs e)
        {
            // -- get the servers
            this.Cursor = Cursors.WaitCursor;
            // Asks the network for SQL Server instances. The call can take a while, hence the wait
            // cursor.
            SqlDataSourceEnumerator instance =  SqlDataSourceEnumerator.Instance;
            DataTable t = instance.GetDataSources();
            getServers(ref cboServer, t);
            this.Cursor = Cursors.Default;
            // Opens the list after filling it, so the user can choose at once.
            cboServer.DroppedDown = true;
        }
        /// <summary>
        /// When requested, list all databases on a given server
        /// </summary>
        /// <param name="sender">standard</param>
        /// <param name="e">standard</param>
        private void btnDatabase_Click(object sender, System.EventArgs e)
        {
            // The list is opened even after a failure, in which case it is empty.
            getDBs(ref cboDatabase);
            cboDatabase.DroppedDown = true;
        }
        /// <summary>
        /// Splits a stored string into the fields tagged for the current provider. Anything without
        /// a field goes to txtOther. Setting the field text raises textBox_TextChanged, so callers
        /// clear dirty afterwards.
        /// </summary>
        private void prepFields(string connStr)
        {
            // All unplaced keys are appended to the same text box.
            TextBox ctl;

            // -- get rid of all previous text data
            cboServer.Text =
            cboDatabase.Text =
            txtServer.Text =
            txtDatabase.Text =
            txtUserID.Text =
            txtPassword.Text =
            txtDatasource.Text =
            txtServerName.Text =
            txtProvider.Text =
            cboDSN.Text =
            txtServerDSN.Text =
            cboDriver.Text =
            txtOther.Text = "";

            //  -- get connection name -- get rid of it from connection string
            string s = "" + cboConnectString.Text + "=";
            // Stored strings may start with their own name. With the name Main, "Main=Server=X;"
            // becomes "Server=X;" before parsing.
            if(connStr.StartsWith(s)) { connStr = connStr.Substring(s.Length); }
            //
            //  -- get all keys at once
            Dictionary<string, string> keys = HSIStrings.GetAllKeys(strKeys, connStr);
            
            //  -- set all connection properties
            foreach(string strKey in strKeys)
            {
                // Keys missing from the dictionary are skipped, so fields for absent keys stay
                // empty after the clearing above.
                if(keys.ContainsKey(strKey))
                {
                    switch(strKey)
                    {
                        case "Server":
                            // Either server control may take the value; which one depends on the
                            // current layout's Tags.
                            if(txtServer.Tag.Equals(99))
                            {
                                txtServer.Text = keys[strKey];
                            }
                            if(cboServer.Tag.Equals(99))
                            {
                                cboServer.Text = keys[strKey];
                            }
                            // With neither server control tagged, as in the ODBC and Oracle
                            // layouts, the value is kept in txtOther so it is not lost from the
                            // string.
                            if(!txtServer.Tag.Equals(99) && 
                                !cboServer.Tag.Equals(99))
                            {
                                ctl = txtOther;
                                ctl.Text += strKey + "=" + keys[strKey] + ";";
                            }
                            break;
                        case "Database":
                            if(txtDatabase.Tag.Equals(99))
                            {
                                txtDatabase.Text = keys[strKey];
                            }
                            if(cboDatabase.Tag.Equals(99))
                            {
                                cboDatabase.Text = keys[strKey];
                            }
                            if(!txtDatabase.Tag.Equals(99) && 
                                !cboDatabase.Tag.Equals(99))
                            {
                                ctl = txtOther;
                                ctl.Text += strKey + "=" + keys[strKey] + ";";
                            }
                            break;
                        case "User id":
                            // Once the trusted box is checked, the user and password Tags are 0,
                            // so a stored user id then lands in txtOther.
                            if(txtUserID.Tag.Equals(99))
                            {
                                txtUserID.Text = keys[strKey];
                            }
                            else
                            {
                                ctl = txtOther;
                                ctl.Text += strKey + "=" + keys[strKey] + ";";
                            }
                            break;
                        case "Password":
                            if(txtPassword.Tag.Equals(99))
                            {
                                txtPassword.Text = keys[strKey];
                            }
                            else
                            {
                                ctl = txtOther;
                                ctl.Text += strKey + "=" + keys[strKey] + ";";
                            }
                            break;
                        case "Data source":
                            if(txtDatasource.Tag.Equals(99))
                            {
                                txtDatasource.Text = keys[strKey];
                            }
                            else
                            {
                                ctl = txtOther;
                                ctl.Text += strKey + "=" + keys[strKey] + ";";
                            }
                            break;
                        case "ServerName":
                            if(txtServerName.Tag.Equals(99))
                            {
                                txtServerName.Text = keys[strKey];
                            }
                            else
                            {
                                ctl = txtOther;
                                ctl.Text += strKey + "=" + keys[strKey] + ";";
                            }
                            break;
                        case "Provider":
                            if(txtProvider.Tag.Equals(99))
                            {
                                txtProvider.Text = keys[strKey];
                            }
                            else
                            {
                                ctl = txtOther;
                                ctl.Text += strKey + "=" + keys[strKey] + ";";
                            }
                            break;
                        case "ServerDSN":
                            if(txtServerDSN.Tag.Equals(99))
                            {
                                txtServerDSN.Text = keys[strKey];
                            }
                            else
                            {
                                ctl = txtOther;
                                ctl.Text += strKey + "=" + keys[strKey] + ";";
                            }
                            break;
                        case "DSN":
                            if(cboDSN.Tag.Equals(99))
                            {
                                cboDSN.Text = keys[strKey];
                            }
                            else
                            {
                                ctl = txtOther;
                                ctl.Text += strKey + "=" + keys[strKey] + ";";
                            }
                            break;
                        case "Driver":
                            if(cboDriver.Tag.Equals(99))
                            {
                                cboDriver.Text = keys[strKey];
                            }
                            else
                            {
                                ctl = txtOther;
                                ctl.Text += strKey + "=" + keys[strKey] + ";";
                            }
                            break;
                    }
                }
            }
            //
            //  -- remainder goes to other
            if(keys.ContainsKey("Other"))
            {
                // The remainder is dropped when txtOther is not tagged for the current layout.
                if(txtOther.Tag.Equals(99))
                {
                    // Appended after any keys placed above, so txtOther may hold both.
                    txtOther.Text += keys["Other"];
                    string s2 = this.cboDBProvider.Text;
                    // The trusted key depends on the provider, matching the forms addTrustedString
                    // writes.
                    if(s2.Contains("Oracle"))
                    {
                        if(txtOther.Text.ToUpper().Contains("INTEGRATED SECURITY=YES"))
                        {
                            chkTrusted.Checked = true;
                            // The key is removed from txtOther so setConnString does not write it
                            // twice: once from Other and once from the checkbox.
                            removeTrustedString("INTEGRATED SECURITY=YES");
                        }
                    }
                    else
                    {
                        if(txtOther.Text.ToUpper().Contains("TRUSTED_CONNECTION=YES"))
                        {
                            // In layouts without the checkbox the key is still removed from
                            // txtOther but not recorded, so setConnString no longer writes it.
                            if(chkTrusted.Visible)
                            {
                                chkTrusted.Checked = true; 
                            }
                            // Checking the box above runs chkTrusted_CheckedChanged, which
                            // disables the user and password fields and untags them.
                            removeTrustedString("TRUSTED_CONNECTION=YES");
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Adjust the form prompts to match the connection string
        /// </summary>
        /// <param name="sender">Standard</param>
        /// <param name="e">Standard</param>
        private void cboConnectString_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Reselecting the loaded name, including the reselection made below on Cancel, does
            // nothing.
            if(current == cboConnectString.Text) return;
            string picked = cboConnectString.Text;
            // Unsaved edits belong to the previous connection, so the user decides before its
            // fields are replaced.
            if(dirty)
            {
                switch(HSIMsg.Show(Properties.Resources.SaveChanges,
                    MessageBoxButtons.YesNoCancel))
                {
                    // saveCS reloads the names and selects the saved one, so the picked name is
                    // selected again here.
                    case DialogResult.Yes:
                        saveCS();
                        int k = WinFunctions.FindStringExactCaseSensitive(cboConnectString, picked);
                        // This selection raises this handler again, and that nested call loads the
                        // picked connection.
                        if(k > -1) { cboConnectString.SelectedIndex = k; }
                        break;
                    // Cancel puts the previous name back and keeps its edits; the nested event
                    // stops at the first check because the text equals current.
                    case DialogResult.Cancel:
                        int i = WinFunctions.FindStringExactCaseSensitive(cboConnectString, current);
                        if(i > -1) { cboConnectString.SelectedIndex = i; }
                        return;
                }
            }
            //
            string cs, provider;
            // A name without a stored connection, such as the new-entry tag, leaves the fields as
            // they are.
            if(Main.DB.TryGetConnection(cboConnectString.Text, out cs, out provider))
            {
                int i = WinFunctions.FindStringExactCaseSensitive(cboDBProvider, provider);
                if(i > -1)
                {
                    // Changing the provider runs cboDBProvider_SelectedIndexChanged, which lays
                    // out that provider's fields before prepFields fills them.
                    cboDBProvider.SelectedIndex = i;
                }
                else
                {
                    if(provider != string.Empty)
                    {
                        HSIMsg.Show(HSIStrings.GetResourceString(Properties.Resources.CannotFindProvider, provider));
                    }
                }
                // Loads the stored string after the layout, so its keys go into the controls that
                // are now tagged.
                prepFields(cs);
                dirty = false;
            }
            // The new entry becomes current too, so saving it asks for its name.
            current = cboConnectString.Text;
        }
        /// <summary>
        /// If user is a reader, set all fields to read only
        /// </summary>
        /// <param name="sender">standard</param>
        /// <param name="e">standard</param>
        private void adoPickDialog_Load(object sender, System.EventArgs e)
        {
            // The check box text is a resource template completed with the Windows user name.
            chkSave.Text = HSIStrings.GetResourceString(chkSave.Text, Environment.UserName);
            // Clears any flag set while the form was built and shown.
            dirty = false;
        }
        /// <summary>
        /// Save a connection
        /// </summary>
        private void saveCS()
        {
            //  -- prompt for connection name if new
            string name = current;
            // The new-entry tag or a blank name needs a real name before anything is stored.
            if(name == Properties.Resources.NewTag || name.Length == 0)
            {
                name = enterName();
                // Abandoning the name prompt saves nothing and leaves the selection as it is.
                if(name.Length == 0) { return; }
            }
            //
            setConnString();
            //  -- force connect string to match that expected for the given provider type
            string cs = ConnectionStringParser.ConnectProviderString(ConnectionString(), cboDBProvider.Text);
            // ConnectProviderString reshapes the string for the chosen provider before it is
            // stored.
            object[] o = {null, cs};
            // Passed through Portal.PortalMethod under PasswordUtils; the string it returns, not
            // the plain one, is what gets stored.
            cs = (string)Portal.PortalMethod(PortalType.PasswordUtils, "8hds6", o);
            //
            bool b = settings.SaveSetting(chkSave.Checked, SettingsSections.ConnectStrings, name, cs);
            if(!b) 
            { 
                HSIMsg.Show(Properties.Resources.UnableSave);
            }
            else
            {
                //  -- reset the combo box to the new connection
                populateConnStrings();
                // Reloading the names cleared the list, so only a successful save clears the
                // unsaved flag.
                dirty = false;
            }
            // Runs even after a failed save; an unknown name leaves the selection unchanged.
            int i = WinFunctions.FindStringExactCaseSensitive(cboConnectString, name);
            if(i > -1) { cboConnectString.SelectedIndex = i; }
        }
        /// <summary>
        /// Returns the name typed in the input box, or an empty string when the box is not
        /// confirmed with OK.
        /// </summary>
        private string enterName()
        {
            string s = string.Empty;
            InputBoxDlg fm = new InputBoxDlg(Properties.Resources.EnterName2,
                Properties.Resources.EnterName1, true);
            if(fm.ShowDialog() == DialogResult.OK) { s = fm.NewValue(); }
            return s;
        }
        /// <summary>
        /// handle the save button
        /// </summary>
        /// <param name="sender">standard</param>
        /// <param name="e">standard</param>
        private void btnSave_Click(object sender, System.EventArgs e)
        {
            saveCS();
        }
        /// <summary>
        /// Set the fields for the selected data provider
        /// </summary>
        /// <param name="sender">standard</param>
        /// <param name="e">standard</param>
        private void cboDBProvider_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // An index of -1 means no provider, so every field is hidden.
            if(cboDBProvider.SelectedIndex < 0)
            {
                turnOff();
            }
            else
            {
                // The current fields are gathered into a string before setupProperties resets the
                // Tags. Values that fit the new provider move across, and the rest go to Other.
                setConnString();
                string cs = ConnectionString();
                // Must come before prepFields, which places values by the Tags this sets.
                setupProperties();
                prepFields(cs);
            }
            // A provider change counts as an edit, so callers that select a provider in code clear
            // the flag afterwards.
            dirty = true;
        }
        /// <summary>
        /// Shows the dialog to change a given connection string without saving it. The caller reads
        /// the result through ConnectionString and DataProvider.
        /// </summary>
        public DialogResult Edit(string connName, string connStr)
        {
            // pickMode is cleared explicitly because the same dialog object may have been used in
            // pick mode.
            editMode = true;
            pickMode = false;
            dirty = false;
            
            // Clearing the selection first means the name below is selected fresh, whether or not
            // it was already listed.
            cboConnectString.SelectedIndex = -1;
            int i = WinFunctions.FindStringExactCaseSensitive(cboConnectString, connName);
            // A name not in the saved list is added so the combo can show it.
            if(i < 0) { cboConnectString.Items.Add(connName); }
            dirty = false;
            // On this drop-down list, setting Text selects the matching item, which can run the
            // selection handler. The provider and fields set below replace whatever it loaded.
            cboConnectString.Text = connName;
            current = cboConnectString.Text;
            //
            string provider = ConnectionStringParser.ParseHSIProvider(connStr);
            i = WinFunctions.FindStringExactCaseSensitive(cboDBProvider, provider);
            if(i > -1)
            {
                // Runs cboDBProvider_SelectedIndexChanged, which lays out the fields and sets
                // dirty; the line after clears it.
                cboDBProvider.SelectedIndex = i;
            }
            else
            { 
                if(provider != string.Empty)
                {
                    HSIMsg.Show(HSIStrings.GetResourceString(Properties.Resources.CannotFindProvider, provider));
                }
            }
            // An unknown provider leaves no layout and no tagged fields, so prepFields below
            // places nothing until the user picks one.
            dirty = false;
            //
            string cs = ConnectionStringParser.ParseConnectString(connStr);
            prepFields(cs);
            dirty = false;
            // Locked to the one connection being edited, with no save controls.
            cboConnectString.Enabled = false;
            chkSave.Visible = false;
            btnSave.Visible = false;
            // The dialog stays open until invalid() accepts it; in edit mode acceptance skips
            // saving.
            return dlgResult();
        }
        /// <summary>
        /// Shows an empty dialog for a new connection under a caller-given name. That name becomes
        /// current, so the save in invalid() uses it without prompting.
        /// </summary>
        public DialogResult AddNew(string connName)
        {
            addNewMode = true;
            dirty = false;

            cboConnectString.SelectedIndex = -1;
            // Added without checking for duplicates, unlike Edit.
            cboConnectString.Items.Add(connName);
            cboConnectString.Text = connName;
            // No stored string exists for the new name, so the fields stay empty until a provider
            // is chosen.
            current = cboConnectString.Text;
            // Locked to the new name; the connection is saved when the dialog is accepted.
            cboConnectString.Enabled = false;
            chkSave.Visible = false;
            btnSave.Visible = false;
            // No provider is preselected. Accepting without one fails the test connection, and
            // since this mode is not edit or pick, validation goes on to the save step.
            return dlgResult();
        }
        /// <summary>
        /// Shows the dialog repeatedly until invalid() returns false. Closing only hides a modal
        /// form, so entered values survive each repeat.
        /// </summary>
        private DialogResult dlgResult()
        {
            DialogResult result;
            do
            {
                // btnOK and the list double-click end ShowDialog; invalid() then checks the result
                // and may reopen the dialog.
                result = ShowDialog();
            }
            while(invalid()); 
            return result;
        }
        /// <summary>
        /// Let the user pick one of the saved connections
        /// </summary>
        /// <returns>DialogResult</returns>
        /// <remarks>
        /// if only one connection exists, it could be
        /// factory standard or corrupt, so start with a fresh slate
        /// </remarks>
        internal DialogResult PickConnection()
        {
            // A count of one means the list holds only the new-entry tag, so there is nothing to
            // pick and the user names a new connection instead.
            if(cboConnectString.Items.Count == 1)
            {
                InputBoxDlg f = new InputBoxDlg(SysAdmin.NewConnTitle, 
                    SysAdmin.NewConnPrompt, "", true);
                f.StartPosition = FormStartPosition.CenterScreen;
                f.ShowDialog();
                // Confirming the input box continues into AddNew; any other result ends as Cancel
                // without showing this dialog.
                if(f.DialogResult == DialogResult.OK)
                {
                    return AddNew(f.NewValue());
                }
                else
                {
                    return DialogResult.Cancel;
                }
            }
            else
            {
                //
                cboDBProvider.Visible = false;
                lblDBProvider.Visible = false;
                // Stops one short of the end to leave out the new-entry tag. lstConn is sorted, so
                // its order can differ from the combo's.
                for(int i = 0; i < cboConnectString.Items.Count - 1; i++)
                {
                    lstConn.Items.Add(cboConnectString.Items[i]);
                }
                // A single saved connection is preselected so OK works at once.
                if(lstConn.Items.Count == 1)
                {
                    lstConn.SelectedIndex = 0;
                }
                lstConn.Visible = true;
                cboConnectString.Visible = false;
                // Set just before showing so setupProperties and invalid() apply pick rules.
                pickMode = true;
                return dlgResult();
            }
        }

        private void chkTrusted_CheckedChanged(object sender, EventArgs e)
        {
            // Trusted and user/password logins are exclusive, so checking the box disables and
            // untags those fields.
            if(chkTrusted.Checked)
            {
                txtUserID.Enabled = txtPassword.Enabled = false;
                // Tag 0 keeps setConnString from writing user id and password, while the text
                // stays in the boxes.
                txtUserID.Tag = txtPassword.Tag = lblUserID.Tag = lblPassword.Tag = 0;
            }
            else
            {
                txtUserID.Enabled = txtPassword.Enabled = true;
                // Unchecking retags the user and password fields with 99, so they return to the
                // built string.
                txtUserID.Tag = txtPassword.Tag = lblUserID.Tag = lblPassword.Tag = 99;
            }
        }
        /// <summary>
        /// Appends the trusted key to connStr and needs setConnString to have filled it first.
        /// "Server=A" becomes "Server=A;Trusted_Connection=Yes;", or takes "Integrated
        /// Security=Yes;" when bOracle is true.
        /// </summary>
        private void addTrustedString(bool bOracle)
        {
            // An empty string needs no separator, and Substring on it would fail.
            if(connStr.Length > 0)
            {
                int i = connStr.Length;
                // Adds a separator only when one is missing.
                if(connStr.Substring(i - 1, 1) != ";") { connStr += ";"; }
            }
            if(bOracle)
            {
                connStr += "Integrated Security=Yes;";
            }
            else
            {
                connStr += "Trusted_Connection=Yes;";
            }
        }
        private void removeTrustedString(string strTC)
        {
            // Matching is case-insensitive, so any casing of the key is found.
            if(txtOther.Text.ToUpper().Contains(strTC.ToUpper()))
            {
                int i = txtOther.Text.ToUpper().IndexOf(strTC.ToUpper());
                // Removes the key at its first occurrence. With
                // "Trusted_Connection=Yes;Timeout=5", the 22 characters at index 0 go, leaving
                // ";Timeout=5".
                txtOther.Text = txtOther.Text.Remove(i, strTC.Length);
                if(txtOther.Text.Length > i)
                {
                    // The separator that followed the key is dropped too, so the example ends as
                    // "Timeout=5".
                    if(txtOther.Text.Substring(i, 1) == ";")
                    {
                        txtOther.Text = txtOther.Text.Remove(i, 1);
                    }
                }
            }
        }

        /// <summary>
        /// A double-click on a name accepts it like OK, provided validation of the form and its
        /// controls passes.
        /// </summary>
        private void lstConn_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            if(this.Validate() && this.ValidateChildren())
            {
                // Sets OK, since calling the click handler directly does not apply the button's
                // own DialogResult.
                DialogResult = btnOK.DialogResult;
                btnOK_Click(sender, new EventArgs());
            }
        }

        /// <summary>
        /// Fills the DSN list on demand and opens it.
        /// </summary>
        private void btnDSNs_Click(object sender, EventArgs e)
        {
            GetDSNs();
            cboDSN.DroppedDown = true;
        }
        /// <summary>
        /// Read the registry and get all Data sources
        /// </summary>
        private void GetDSNs()
        {
            // DSN names are the value names under the ODBC Data Sources key.
            cboDSN.Items.Clear();
            // Machine-wide names are read first, then the current user's. A missing key adds
            // nothing.
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ODBC\ODBC.INI\ODBC Data Sources");
            string[] sdbs = key != null ? key.GetValueNames() : new string[0];
            foreach(string value in sdbs)
            {
                if(WinFunctions.FindStringExactCaseSensitive(cboDSN, value) == -1)
                {
                    cboDSN.Items.Add(value);
                }
            }
            // A user DSN with the same name as a machine one is listed only once.
            key = Registry.CurrentUser.OpenSubKey(@"SOFTWARE\ODBC\ODBC.INI\ODBC Data Sources");
            sdbs = key != null ? key.GetValueNames() : new string[0];
            foreach(string value in sdbs)
            {
                if(WinFunctions.FindStringExactCaseSensitive(cboDSN, value) == -1)
                {
                    cboDSN.Items.Add(value);
                }
            }
        }

        /// <summary>
        /// Fills the driver list on demand and opens it.
        /// </summary>
        private void btnDriver_Click(object sender, EventArgs e)
        {
            GetDrivers();
            cboDriver.DroppedDown = true;
        }

        /// <summary>
        /// Installed ODBC drivers are the value names under the machine-wide ODBC Drivers key; a
        /// missing key leaves the list empty.
        /// </summary>
        private void GetDrivers()
        {
            cboDriver.Items.Clear();
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\ODBC\ODBCINST.INI\ODBC Drivers");
            string[] sdbs = key != null ? key.GetValueNames() : new string[0];
            foreach(string value in sdbs)
            {
                if(WinFunctions.FindStringExactCaseSensitive(cboDriver, value) == -1)
                {
                    cboDriver.Items.Add(value);
                }
            }
        }
        /// <summary>
        /// Runs after each close. Returning true reopens the dialog. Returning false ends it, with
        /// DialogResult set to OK on the normal path and Cancel when the user backs out.
        /// </summary>
        private bool invalid()
        {
            // Cancel is accepted without any checks.
            if(DialogResult == DialogResult.Cancel) { return false; }
            //
            if(pickMode)
            {
                // Pick mode needs a highlighted name before OK is accepted.
                if(lstConn.SelectedItem == null)
                {
                    HSIMsg.Show(Properties.Resources.SelectConnection);
                    return true;
                }
                // Selecting the name in the hidden combo runs its handler, which loads the stored
                // string and provider into the tagged fields read next.
                cboConnectString.SelectedIndex = 
                    WinFunctions.FindStringExactCaseSensitive(cboConnectString, lstConn.SelectedItem.ToString());
            }
            this.Cursor = Cursors.WaitCursor;
            // The string is rebuilt from the fields, since the user may have changed them after
            // the last test.
            setConnString();            
            string cs = ConnectionString();
            // An empty string means no tagged field had a value. Edit mode lets it through to the
            // connection test below.
            if(cs.Length == 0 && !editMode)
            {
                this.Cursor = Cursors.Default;
                HSIMsg.Show(Properties.Resources.CorruptConnectStr);
                // With just one saved connection, asking again would loop, so the dialog ends as
                // Cancel.
                if(pickMode && lstConn.Items.Count == 1) { DialogResult = DialogResult.Cancel; return false; }
                return true;
            }
            try
            {
                // The same factory steps as the Test button. A -1 provider index throws here and
                // is reported as no provider set.
                DataRow row = tbl.Rows[cboDBProvider.SelectedIndex];
                DbProviderFactory factory = DbProviderFactories.GetFactory(row);
                DbConnection conn = factory.CreateConnection();
                conn.ConnectionString = cs;
                conn.Open();
                conn.Close();
            }
            catch(Exception e)
            {
                this.Cursor = Cursors.Default;
                //  -- 1st check if the provider has been selected
                if(cboDBProvider.SelectedIndex == -1)
                {
                    // A missing provider gets its own message instead of the exception text.
                    HSIMsg.Show(Properties.Resources.InvalidConnection + HSIStrings.CrLfx2() + 
                        Properties.Resources.ProviderNotSet);
                }
                else
                {
                    HSIMsg.Show(Properties.Resources.InvalidConnection + HSIStrings.CrLfx2() + 
                        e.Message);
                }
                // In edit mode, or in pick mode when the Connect command-line argument is present,
                // the user must fix the fields, and the dialog reopens.
                if(editMode || (pickMode && Main.CommandArgs.CommandArgExists(CmdLineArg.Connect)))
                {
                    btnTest.BackColor = Color.Orange;
                    // Pick mode is switched to edit mode, showing the fields and provider combo so
                    // the failing connection can be corrected.
                    if(pickMode)
                    {
                        lstConn.Visible = false;
                        cboDBProvider.Visible = true;
                        lblDBProvider.Visible = true;
                        pickMode = false;
                        editMode = true;
                        setupProperties();
                    }
                    return true;
                }
                // Other pick-mode failures reopen the list only when there is another connection
                // to choose. With one, the dialog ends without saving.
                if(pickMode)
                {
                    return lstConn.Items.Count > 1;
                }
            }
            // In plain and add-new modes a failed test is reported and execution still continues
            // here to save; edit mode never saves.
            if(!editMode)
            {
                string name = current;
                bool b;
                // Picking reuses an already stored connection, so only the current name is
                // recorded.
                if(pickMode)
                {
                    b = true;
                }
                else
                {
                    //  -- prompt for connection name if new
                    if(name == Properties.Resources.NewTag || name.Length == 0)
                    {
                        // Declining to name a new connection ends the dialog as Cancel.
                        name = enterName();
                        if(name.Length == 0)
                        {
                            DialogResult = DialogResult.Cancel;
                            return false;
                        }
                    }
                    // The same reshaping and PasswordUtils pass as saveCS, but with a different
                    // selector.
                    object[] o = {null, ConnectionStringParser.ConnectProviderString(cs, cboDBProvider.Text)};
                    cs = (string)Portal.PortalMethod(PortalType.PasswordUtils, "666uu",o);
                    // The check box again chooses how SaveSetting stores the value.
                    b = settings.SaveSetting(chkSave.Checked, SettingsSections.ConnectStrings, name, cs);
                }
                // The current name is recorded only after the connection itself was stored, or in
                // pick mode.
                if(b)
                {
                    b = settings.SetCurrentName(chkSave.Checked, name, false);
                }
                // A failure is shown, yet the dialog still closes as OK.
                if(!b) 
                { 
                    this.Cursor = Cursors.Default;
                    HSIMsg.Show(Properties.Resources.UnableSave);
                }
            }
            this.Cursor = Cursors.Default;
            // Setting OK here makes the dialog return OK even when this run started from a
            // double-click or a reopened dialog.
            DialogResult = DialogResult.OK;
            return false;
        }
        #endregion

        #region Windows Form Designer generated code
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
		protected override void Dispose(bool disposing)
		{
			// Only managed disposal releases the component container; the base class then disposes
			// the controls.
			if(disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ADOPickDlg));
            this.btnOK = new System.Windows.Forms.Button();
            this.btnTest = new System.Windows.Forms.Button();
            this.lblServer = new System.Windows.Forms.Label();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.txtUserID = new System.Windows.Forms.TextBox();
            this.lblUserID = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.lblPassword = new System.Windows.Forms.Label();
            this.txtDatabase = new System.Windows.Forms.TextBox();
            this.lblDatabase = new System.Windows.Forms.Label();
            this.txtOther = new System.Windows.Forms.TextBox();
            this.lblOther = new System.Windows.Forms.Label();
            this.btnClose = new System.Windows.Forms.Button();
            this.txtDatasource = new System.Windows.Forms.TextBox();
            this.lblDatasource = new System.Windows.Forms.Label();
            this.cboServer = new System.Windows.Forms.ComboBox();
            this.cboDatabase = new System.Windows.Forms.ComboBox();
            this.lblDSN = new System.Windows.Forms.Label();
            this.lblProvider = new System.Windows.Forms.Label();
            this.lblServerName = new System.Windows.Forms.Label();
            this.lblDriver = new System.Windows.Forms.Label();
            this.lblServerDSN = new System.Windows.Forms.Label();
            this.txtProvider = new System.Windows.Forms.TextBox();
            this.txtServerName = new System.Windows.Forms.TextBox();
            this.txtServerDSN = new System.Windows.Forms.TextBox();
            this.btnServers = new System.Windows.Forms.Button();
            this.btnDatabase = new System.Windows.Forms.Button();
            this.lblConnectString = new System.Windows.Forms.Label();
            this.cboConnectString = new System.Windows.Forms.ComboBox();
            this.btnSave = new System.Windows.Forms.Button();
            this.pnlLine = new System.Windows.Forms.Panel();
            this.chkSave = new System.Windows.Forms.CheckBox();
            this.lblDBProvider = new System.Windows.Forms.Label();
            this.cboDBProvider = new System.Windows.Forms.ComboBox();
            this.lstConn = new System.Windows.Forms.ListBox();
            this.chkTrusted = new System.Windows.Forms.CheckBox();
            this.btnDSNs = new System.Windows.Forms.Button();
            this.cboDSN = new System.Windows.Forms.ComboBox();
            this.btnDriver = new System.Windows.Forms.Button();
            this.cboDriver = new System.Windows.Forms.ComboBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnTest
            // 
            resources.ApplyResources(this.btnTest, "btnTest");
            this.btnTest.Name = "btnTest";
            this.btnTest.UseVisualStyleBackColor = true;
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // lblServer
            // 
            resources.ApplyResources(this.lblServer, "lblServer");
            this.lblServer.Name = "lblServer";
            // 
            // txtServer
            // 
            resources.ApplyResources(this.txtServer, "txtServer");
            this.txtServer.Name = "txtServer";
            this.txtServer.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // txtUserID
            // 
            resources.ApplyResources(this.txtUserID, "txtUserID");
            this.txtUserID.Name = "txtUserID";
            this.txtUserID.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // lblUserID
            // 
            resources.ApplyResources(this.lblUserID, "lblUserID");
            this.lblUserID.Name = "lblUserID";
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // lblPassword
            // 
            resources.ApplyResources(this.lblPassword, "lblPassword");
            this.lblPassword.Name = "lblPassword";
            // 
            // txtDatabase
            // 
            resources.ApplyResources(this.txtDatabase, "txtDatabase");
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // lblDatabase
            // 
            resources.ApplyResources(this.lblDatabase, "lblDatabase");
            this.lblDatabase.Name = "lblDatabase";
            // 
            // txtOther
            // 
            resources.ApplyResources(this.txtOther, "txtOther");
            this.txtOther.Name = "txtOther";
            this.txtOther.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // lblOther
            // 
            resources.ApplyResources(this.lblOther, "lblOther");
            this.lblOther.Name = "lblOther";
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // txtDatasource
            // 
            resources.ApplyResources(this.txtDatasource, "txtDatasource");
            this.txtDatasource.Name = "txtDatasource";
            this.txtDatasource.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // lblDatasource
            // 
            resources.ApplyResources(this.lblDatasource, "lblDatasource");
            this.lblDatasource.Name = "lblDatasource";
            // 
            // cboServer
            // 
            this.cboServer.FormattingEnabled = true;
            resources.ApplyResources(this.cboServer, "cboServer");
            this.cboServer.Name = "cboServer";
            this.cboServer.SelectedIndexChanged += new System.EventHandler(this.textBox_TextChanged);
            this.cboServer.SelectedValueChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // cboDatabase
            // 
            this.cboDatabase.FormattingEnabled = true;
            resources.ApplyResources(this.cboDatabase, "cboDatabase");
            this.cboDatabase.Name = "cboDatabase";
            this.cboDatabase.SelectedIndexChanged += new System.EventHandler(this.textBox_TextChanged);
            this.cboDatabase.SelectedValueChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // lblDSN
            // 
            resources.ApplyResources(this.lblDSN, "lblDSN");
            this.lblDSN.Name = "lblDSN";
            // 
            // lblProvider
            // 
            resources.ApplyResources(this.lblProvider, "lblProvider");
            this.lblProvider.Name = "lblProvider";
            // 
            // lblServerName
            // 
            resources.ApplyResources(this.lblServerName, "lblServerName");
            this.lblServerName.Name = "lblServerName";
            // 
            // lblDriver
            // 
            resources.ApplyResources(this.lblDriver, "lblDriver");
            this.lblDriver.Name = "lblDriver";
            // 
            // lblServerDSN
            // 
            resources.ApplyResources(this.lblServerDSN, "lblServerDSN");
            this.lblServerDSN.Name = "lblServerDSN";
            // 
            // txtProvider
            // 
            resources.ApplyResources(this.txtProvider, "txtProvider");
            this.txtProvider.Name = "txtProvider";
            this.txtProvider.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // txtServerName
            // 
            resources.ApplyResources(this.txtServerName, "txtServerName");
            this.txtServerName.Name = "txtServerName";
            this.txtServerName.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // txtServerDSN
            // 
            resources.ApplyResources(this.txtServerDSN, "txtServerDSN");
            this.txtServerDSN.Name = "txtServerDSN";
            this.txtServerDSN.TextChanged += new System.EventHandler(this.textBox_TextChanged);
            // 
            // btnServers
            // 
            resources.ApplyResources(this.btnServers, "btnServers");
            this.btnServers.Name = "btnServers";
            this.btnServers.UseVisualStyleBackColor = true;
            this.btnServers.Click += new System.EventHandler(this.btnServers_Click);
            // 
            // btnDatabase
            // 
            resources.ApplyResources(this.btnDatabase, "btnDatabase");
            this.btnDatabase.Name = "btnDatabase";
            this.btnDatabase.UseVisualStyleBackColor = true;
            this.btnDatabase.Click += new System.EventHandler(this.btnDatabase_Click);
            // 
            // lblConnectString
            // 
            resources.ApplyResources(this.lblConnectString, "lblConnectString");
            this.lblConnectString.Name = "lblConnectString";
            // 
            // cboConnectString
            // 
            this.cboConnectString.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboConnectString.FormattingEnabled = true;
            resources.ApplyResources(this.cboConnectString, "cboConnectString");
            this.cboConnectString.Name = "cboConnectString";
            this.cboConnectString.SelectedIndexChanged += new System.EventHandler(this.cboConnectString_SelectedIndexChanged);
            // 
            // btnSave
            // 
            resources.ApplyResources(this.btnSave, "btnSave");
            this.btnSave.Name = "btnSave";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // pnlLine
            // 
            this.pnlLine.BackColor = System.Drawing.SystemColors.ControlText;
            resources.ApplyResources(this.pnlLine, "pnlLine");
            this.pnlLine.Name = "pnlLine";
            // 
            // chkSave
            // 
            resources.ApplyResources(this.chkSave, "chkSave");
            this.chkSave.Name = "chkSave";
            this.chkSave.UseVisualStyleBackColor = true;
            // 
            // lblDBProvider
            // 
            resources.ApplyResources(this.lblDBProvider, "lblDBProvider");
            this.lblDBProvider.Name = "lblDBProvider";
            // 
            // cboDBProvider
            // 
            this.cboDBProvider.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboDBProvider.FormattingEnabled = true;
            resources.ApplyResources(this.cboDBProvider, "cboDBProvider");
            this.cboDBProvider.Name = "cboDBProvider";
            this.cboDBProvider.SelectedIndexChanged += new System.EventHandler(this.cboDBProvider_SelectedIndexChanged);
            // 
            // lstConn
            // 
            this.lstConn.FormattingEnabled = true;
            resources.ApplyResources(this.lstConn, "lstConn");
            this.lstConn.Name = "lstConn";
            this.lstConn.Sorted = true;
            this.lstConn.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.lstConn_MouseDoubleClick);
            // 
            // chkTrusted
            // 
            resources.ApplyResources(this.chkTrusted, "chkTrusted");
            this.chkTrusted.Name = "chkTrusted";
            this.chkTrusted.UseVisualStyleBackColor = true;
            this.chkTrusted.CheckedChanged += new System.EventHandler(this.chkTrusted_CheckedChanged);
            // 
            // btnDSNs
            // 
            resources.ApplyResources(this.btnDSNs, "btnDSNs");
            this.btnDSNs.Name = "btnDSNs";
            this.btnDSNs.UseVisualStyleBackColor = true;
            this.btnDSNs.Click += new System.EventHandler(this.btnDSNs_Click);
            // 
            // cboDSN
            // 
            this.cboDSN.FormattingEnabled = true;
            resources.ApplyResources(this.cboDSN, "cboDSN");
            this.cboDSN.Name = "cboDSN";
            // 
            // btnDriver
            // 
            resources.ApplyResources(this.btnDriver, "btnDriver");
            this.btnDriver.Name = "btnDriver";
            this.btnDriver.UseVisualStyleBackColor = true;
            this.btnDriver.Click += new System.EventHandler(this.btnDriver_Click);
            // 
            // cboDriver
            // 
            this.cboDriver.FormattingEnabled = true;
            resources.ApplyResources(this.cboDriver, "cboDriver");
            this.cboDriver.Name = "cboDriver";
            // 
            // helpProvider
            // 
            resources.ApplyResources(this.helpProvider, "helpProvider");
            // 
            // ADOPickDlg
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.cboDriver);
            this.Controls.Add(this.btnDriver);
            this.Controls.Add(this.cboDSN);
            this.Controls.Add(this.btnDSNs);
            this.Controls.Add(this.chkTrusted);
            this.Controls.Add(this.lstConn);
            this.Controls.Add(this.cboDBProvider);
            this.Controls.Add(this.lblDBProvider);
            this.Controls.Add(this.chkSave);
            this.Controls.Add(this.pnlLine);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.cboConnectString);
            this.Controls.Add(this.lblConnectString);
            this.Controls.Add(this.btnDatabase);
            this.Controls.Add(this.btnServers);
            this.Controls.Add(this.txtServerDSN);
            this.Controls.Add(this.txtServerName);
            this.Controls.Add(this.txtProvider);
            this.Controls.Add(this.lblServerDSN);
            this.Controls.Add(this.lblDriver);
            this.Controls.Add(this.lblServerName);
            this.Controls.Add(this.lblProvider);
            this.Controls.Add(this.lblDSN);
            this.Controls.Add(this.txtServer);
            this.Controls.Add(this.txtPassword);
            this.Controls.Add(this.cboDatabase);
            this.Controls.Add(this.cboServer);
            this.Controls.Add(this.txtDatasource);
            this.Controls.Add(this.lblDatasource);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.txtOther);
            this.Controls.Add(this.lblOther);
            this.Controls.Add(this.txtDatabase);
            this.Controls.Add(this.lblDatabase);
            this.Controls.Add(this.lblPassword);
            this.Controls.Add(this.txtUserID);
            this.Controls.Add(this.lblUserID);
            this.Controls.Add(this.lblServer);
            this.Controls.Add(this.btnTest);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ADOPickDlg";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = true;
            this.Load += new System.EventHandler(this.adoPickDialog_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
		#endregion
    }
}

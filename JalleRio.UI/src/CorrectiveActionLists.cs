/*
 * Shows corrective-action code lists from configuration-named database tables in read-only grids,
 * and lets the user edit, add and export the entries. The constructor loads the configuration,
 * lays out the form for its mode, then fills the grids. Every handler picks its grid from the
 * selected tab index: 0 is event, 1 is cause, and anything else is action. In spc mode, edits and
 * additions go through CorrectiveActionListsEdit with the ECATManager for that tab, and the grid
 * is rebuilt on OK. In the other mode, a description is changed through an input box, optionally
 * audited, and written with an update statement. Export writes the current grid to a temporary
 * text file, and the checkbox stores a display flag in the configuration.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;
using System.IO;
using System.Diagnostics;
using JalleRio.Retrieval;

namespace JalleRio
{
    /// <summary>
    /// In spc mode this shows three grids: events, causes and actions. Otherwise only the event tab
    /// remains and entries can be edited but not added.
    /// </summary>
    public class CorrectiveActionLists : Form
    {
        /// <summary>
        /// Set once in the constructor and read by every handler to choose between the three-grid
        /// behaviour and the event-only behaviour.
        /// </summary>
        private bool spc;
        /// <summary>
        /// Configuration for the ID passed to the constructor. It supplies the table names that are
        /// queried and updated, the AUDITING flag and the DMSDISPLAYEV setting.
        /// </summary>
        private HSICfg cfg;

        private System.Windows.Forms.TabControl TabsControl;
        private System.Windows.Forms.TabPage EventTab;
        private System.Windows.Forms.TabPage CauseTab;
        private System.Windows.Forms.DataGridView eventTbl;
        private System.Windows.Forms.TabPage ActionTab;
        private System.Windows.Forms.Button EditBtn;
        private System.Windows.Forms.Button CloseBtn;
        private System.Windows.Forms.Button SendtoEditBtn;
        private System.Windows.Forms.Button NewBtn;
        private System.Windows.Forms.DataGridView causeTbl;
        private System.Windows.Forms.DataGridView actionTbl;
        private CheckBox dmsdisplayeventChkBox;
        private HelpProvider helpProvider;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;      

        /// <summary>
        /// index picks the starting tab and is ignored when out of range. cfg must be loaded before
        /// formatWindow, which reads DMSDISPLAYEV from it.
        /// </summary>
        public CorrectiveActionLists(int cfgID, bool spc, int index = 0, bool showDmsEventChkBx = false)
        {
            // Must run first, because formatWindow and the fill methods use the controls it
            // creates.
            InitializeComponent();
            this.spc = spc;
            cfg = new HSICfg(Main.ADO(), cfgID, Main.DB, Main.Paths);
            formatWindow(index, showDmsEventChkBx);
            // Filling happens after layout, so in the single-tab mode only eventTbl gets data. The
            // cause and action grids stay empty and cannot be reached.
            fillTables();            
        }

        /// <summary>
        /// Places the bottom buttons by fractions of the form width. Outside spc mode it also trims
        /// the tabs, hides New and loads the checkbox. Example: a width of 755 and EditBtn width
        /// 131 put Edit at x = 151 - 98 = 53 and Close at x = 604 - 32 = 572.
        /// </summary>
        private void formatWindow(int index, bool showDmsEventChkBx)
        {            
            if (spc)
            {
                // New sits near two fifths of the width and Export near three fifths, both using
                // EditBtn's width. Example: width 755 gives New at 302 - 87 + 10 = 225 and Export
                // at 453 - 43 - 10 = 400.
                NewBtn.Location = new System.Drawing.Point(Size.Width * 2 / 5 - EditBtn.Width * 2 / 3 + 10, 400);
                SendtoEditBtn.Location = new System.Drawing.Point(Size.Width * 3 / 5 - EditBtn.Width / 3 - 10, 400);
                dmsdisplayeventChkBox.Visible = false;               
            }
            else
            {
                this.Text = "Edit Event Information";
                // Removing index 1 twice drops Cause and then Action. SelectedIndex is then always
                // 0, so edit and export work on eventTbl.
                TabsControl.TabPages.RemoveAt(1);
                TabsControl.TabPages.RemoveAt(1);
                
                NewBtn.Visible = false;
                // Centres Export under the single grid. Example: width 755 and button width 131
                // give 377 - 65 = 312.
                SendtoEditBtn.Location = new System.Drawing.Point(Size.Width / 2 - SendtoEditBtn.Size.Width / 2, 400);
                dmsdisplayeventChkBox.Visible = showDmsEventChkBx;
                // The handler is detached while the stored value is loaded. Otherwise setting
                // Checked would write the same value back and audit it as a user change. It is
                // reattached right after.
                dmsdisplayeventChkBox.CheckedChanged -= new System.EventHandler(this.dmsdisplayeventChkBox_CheckedChanged);
                dmsdisplayeventChkBox.Checked = cfg.GetBool(CfgItem.DMSDISPLAYEV);
                dmsdisplayeventChkBox.CheckedChanged += new System.EventHandler(this.dmsdisplayeventChkBox_CheckedChanged);
            }
            EditBtn.Location = new System.Drawing.Point(Size.Width / 5 - EditBtn.Width * 3 / 4, 400);
            CloseBtn.Location = new System.Drawing.Point(Size.Width * 4 / 5 - EditBtn.Width / 4, 400);
            // Applied after the tabs are removed, so in the single-tab mode only 0 is accepted.
            if (index < TabsControl.TabCount && index >= 0)
                TabsControl.SelectedIndex = index;            
        }

        /// <summary>
        /// Each spc grid reads its own configured table. The other mode fills only eventTbl, from
        /// the DMS event table.
        /// </summary>
        private void fillTables()
        {
            if (spc)
            {
                filldatagridspc(eventTbl, TableName.SPCEventName);
                filldatagridspc(causeTbl, TableName.SPCCauseName);
                filldatagridspc(actionTbl, TableName.SPCActionName);
            }
            else
                filldatagriddms(eventTbl, TableName.DMSEventName);
        }    

	    /// <summary>
	    /// Refreshes only the grid that matches the manager's type. Any other manager changes
	    /// nothing.
	    /// </summary>
	    public void FillTableAddNext(ECATManager manager)
	    {
		    // The checks are independent of each other, and the grid is reloaded whatever tab is
		    // currently selected.
		    if (manager is SPCEventManager)
			    filldatagridspc(eventTbl, TableName.SPCEventName);
		    if (manager is SPCCauseManager)
			    filldatagridspc(causeTbl, TableName.SPCCauseName);
		    if (manager is SPCActionManager)
			    filldatagridspc(actionTbl, TableName.SPCActionName);
	    }

        /// <summary>
        /// Column order is relied on elsewhere: EditBtn reads CodeEnum as row[4], and export reads
        /// cells 4, 0 and 1. The header resource must split into at least four parts on '|'.
        /// </summary>
        private void filldatagridspc(DataGridView dgview, TableName table)
        {
            // A new table is built on each call and becomes the grid's data source, replacing the
            // rows bound before.
            DataTable spcTbl = new DataTable();
            string[] headers = ChartStr.CorrectiveActionListSPCHeaders.Split('|');
            spcTbl.Columns.Add(headers[0], typeof(string));
            spcTbl.Columns.Add(headers[1], typeof(string));
            // The two bool columns make the grid show check boxes. Because the grid is read-only,
            // they only display the flags.
            spcTbl.Columns.Add(headers[2], typeof(bool));
            spcTbl.Columns.Add(headers[3], typeof(bool));
            spcTbl.Columns.Add("CodeEnum", typeof(int));

            // Every row of the configured table is read. SHOWINDE, SHORTDESC, LONGDESC and CODENUM
            // are then looked up by column name.
            DataTable x = Main.ADO().GetDataTable("Select * from " + cfg.GetTable(table));
            foreach (DataRow row in x.Rows)
            {
                bool showInDE = false;
                bool showInEDMT = false;
                int show = -1;
                // SHOWINDE values: 0 shows neither, 1 shows EDMT only, 2 shows DE only. Any other
                // or unparsable value leaves both unchecked.
                if (int.TryParse(row["SHOWINDE"].ToString(), out show))
                {
                    if (show == 0)
                    {
                        showInDE = false;
                        showInEDMT = false;
                    }
                    else if (show == 1)
                    {
                        showInDE = false;
                        showInEDMT = true;
                    }
                    else if (show == 2)
                    {
                        showInDE = true;
                        showInEDMT = false;
                    }

                }
                // A row whose CODENUM is not an integer is skipped silently instead of aborting
                // the fill.
                try
                {
                    // Values follow the declared column order, with CODENUM last so it lands in
                    // the hidden column 4. Example: a CODENUM of "12" is stored as 12, while "A1"
                    // makes Convert throw and the row is dropped.
                    spcTbl.Rows.Add(new object[] { row["SHORTDESC"].ToString(), row["LONGDESC"].ToString(), showInDE,
                        showInEDMT, Convert.ToInt32(row["CODENUM"].ToString()) });
                }
                catch (Exception) { }
                
            }
            dgview.DataSource = spcTbl;
            // Hides the row headers, leaving only the data columns.
            dgview.RowHeadersVisible = false;

            // Column widths are 10/70/10/10 percent, with the scroll bar taken from the long
            // description. Example: width 735 with a 17-pixel bar gives 73, 497, 73, 73.
            dgview.Columns[0].Width = dgview.Width / 10;
            dgview.Columns[1].Width = dgview.Width * 7 / 10 - SystemInformation.VerticalScrollBarWidth;
            dgview.Columns[2].Width = dgview.Width / 10;
            dgview.Columns[3].Width = dgview.Width / 10;
            // Hidden but kept, because edit looks up the entry by this code.
            dgview.Columns[4].Visible = false;
        }

        /// <summary>
        /// Sort Char is hidden but needed: EVENTCHAR together with SORTFIELD identifies the row in
        /// the update.
        /// </summary>
        private void filldatagriddms(DataGridView dgview, TableName table)
        {
            // Three string columns. DMS rows are copied as text with no filtering or parsing.
            DataTable dmsTbl = new DataTable();
            string[] headers = ChartStr.CorrectiveActionListDMSHeaders.Split('|');
            dmsTbl.Columns.Add(headers[0], typeof(string));
            dmsTbl.Columns.Add(headers[1], typeof(string));
            dmsTbl.Columns.Add("Sort Char", typeof(string));

            // Every row of the configured DMS event table is shown. EVENTCHAR, EVENTDESCRIPTION
            // and SORTFIELD are read by name.
            DataTable x = Main.ADO().GetDataTable("Select * from " + cfg.GetTable(table));
            foreach (DataRow row in x.Rows)
            {
                dmsTbl.Rows.Add(new object[] { row["EVENTCHAR"].ToString(), row["EVENTDESCRIPTION"].ToString(), row["SORTFIELD"].ToString() });
            }
            dgview.DataSource = dmsTbl;
            dgview.RowHeadersVisible = false;

            dgview.Columns[0].Width = dgview.Width / 10;
            // Widths are 10 and 90 percent, with the scroll bar taken from the description.
            // Example: width 735 and a 17-pixel bar give 73 and 661 - 17 = 644.
            dgview.Columns[1].Width = dgview.Width * 9 / 10 - SystemInformation.VerticalScrollBarWidth;
            // Hidden, yet EditBtn_Click reads it as row[2] for the WHERE clause.
            dgview.Columns[2].Visible = false;
        }
        
        //Beginning methods for events

        private void CloseBtn_Click(object sender, System.EventArgs e)
        {
            // CloseBtn is also the form's CancelButton, so Escape reaches this handler too.
            Close();
        }

        /// <summary>
        /// Each double-click handler passes its cell arguments on. EditBtn_Click then uses the
        /// clicked row instead of the current selection.
        /// </summary>
        private void eventTbl_CellDoubleClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            EditBtn_Click(sender, e);
        }

        private void causeTbl_CellDoubleClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            EditBtn_Click(sender, e);
        }

        private void actionTbl_CellDoubleClick(object sender, System.Windows.Forms.DataGridViewCellEventArgs e)
        {
            EditBtn_Click(sender, e);
        }

        private void EditBtn_Click(object sender, System.EventArgs e)
        {
            // On the button path the arguments are not cell arguments, so ex is null and the
            // selection is used instead.
            DataGridViewCellEventArgs ex = e as DataGridViewCellEventArgs;
            // RowIndex -1 means the header was double-clicked, so there is no row to edit.
            if (ex != null && ex.RowIndex == -1) //Header is clicked
                return;
            DataRow row = null;
            DataGridView curr;
            
            // The tab index maps to a grid, and any index past 1 means the action grid.
            if (TabsControl.SelectedIndex == 0)
                curr = eventTbl;
            else if (TabsControl.SelectedIndex == 1)
                curr = causeTbl;
            else
                curr = actionTbl;

            if (ex != null)
            {
                // Goes through DataBoundItem rather than the bound table's row index, so the right
                // DataRow is found even after the user sorts by a column header.
                row = ((DataRowView)curr.Rows[ex.RowIndex].DataBoundItem).Row;
            }
            else
            {
                // The button path needs exactly one selected row. With MultiSelect off this is a
                // single highlighted row, or nothing.
                if (curr.SelectedRows.Count == 1)
                    row = ((DataRowView)curr.SelectedRows[0].DataBoundItem).Row;
            }
            if (row != null)
            {
                if (spc)
                {
                    // row[4] is the hidden CodeEnum column, declared as int, so the value unboxes
                    // directly.
                    int CODENUM = (int)row[4];
                    // The manager comes from the same tab index as curr, and Read loads the full
                    // entry by its code for the dialog.
                    ECATManager manager = GetECATManager();
                    ECATEntry entry = manager.Read(CODENUM);
                    CorrectiveActionListsEdit CorrActionListEdit = new CorrectiveActionListsEdit(cfg, entry, manager);
                    // The title is the edit text followed by the tab name, for example the edit
                    // text plus "Cause".
                    CorrActionListEdit.Text = ChartStr.CorrectiveActionListEdit + " " + TabsControl.SelectedTab.Text;
                    // The grid is reloaded only when the edit is confirmed.
                    if (CorrActionListEdit.ShowDialog() == DialogResult.OK)
                        filldatagridspc(curr, manager.Table);
                }
                else
                {
                    //update
                    string caption = HSIStrings.GetResourceString(ChartStr.CorrectiveActionListEditDesc, TabsControl.SelectedTab.Text, row[0].ToString());
                    // The current description is offered trimmed. The caption serves both as the
                    // title suffix and as the prompt.
                    InputBoxDlg input = new InputBoxDlg(ChartStr.CorrectiveActionListEdit + " " + caption, caption, row[1].ToString().Trim(), 60);
                    if (input.ShowDialog() == DialogResult.OK)
                    {
                        // Example: an entered O'Neil becomes 'O''Neil' in the statement below, and
                        // row[0] and row[2] are escaped the same way.
                        string evDesc = input.NewValue();
                        // Single quotes are doubled inside each literal. A null description is
                        // written as an empty string.
                        string update = "Update " + cfg.GetTable(TableName.DMSEventName) + " Set EVENTDESCRIPTION = '" + (evDesc ?? string.Empty).Replace("'", "''") + "'"
                            + " Where EVENTCHAR = '" + row[0].ToString().Replace("'", "''") + "' and SORTFIELD = '" + row[2].ToString().Replace("'", "''") + "'";
                        // The audit records the old text from the grid and the new text, and it is
                        // written before the update runs.
                        if (cfg.GetBool(CfgItem.AUDITING))
                        {
                            // The headers are split again only to name the description column in
                            // the audit text.
                            string[] headers = ChartStr.CorrectiveActionListDMSHeaders.Split('|');
                            string auditdescr = HSIStrings.GetResourceString(ChartStr.CorrectiveActionListAudit, headers[1], row[1].ToString(), evDesc);
                            // Recorded as a configuration change by the current user's ID, against
                            // this configuration ID and the DMS event table.
                            Main.Audit().WriteChange(AuditType.Configuration, Main.User().UserValue(UserItem.ID), 
                                cfg.ID.ToString(), cfg.GetTable(TableName.DMSEventName), ChartStr.CorrectiveActionListEdit +
                                " " + caption, auditdescr);
                        }
                        // The statement is passed together with the connection.
                        Portal.PortalMethod(PortalType.DMS, "gghil", new object[] { Main.ADO(), update });
                        // Reloads from the table so the grid shows what was stored.
                        filldatagriddms(curr, TableName.DMSEventName);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same tab-to-grid mapping as the edit and new handlers, so the manager and the
        /// grid always match.
        /// </summary>
        private ECATManager GetECATManager()
        {
            if (TabsControl.SelectedIndex == 0)
                return Main.SPCEvent;
            else if (TabsControl.SelectedIndex == 1)
                return Main.SPCCause;
            else
                return Main.SPCAction;
        }

        /// <summary>
        /// Only acts in spc mode. The button is hidden in the other mode.
        /// </summary>
        private void NewBtn_Click(object sender, System.EventArgs e)
        {
            if (spc)
            {
                DataGridView dgview = null;

                // Same mapping as GetECATManager, so dgview and manager refer to the same list.
                if (TabsControl.SelectedIndex == 0)                
                    dgview = eventTbl;
                else if (TabsControl.SelectedIndex == 1)
                    dgview = causeTbl;
                else
                    dgview = actionTbl;

                ECATManager manager = GetECATManager();
                // Unlike the edit path, the dialog gets a fresh ECATEntry rather than one read by
                // code.
                CorrectiveActionListsEdit CorrActionListEdit = new CorrectiveActionListsEdit(cfg, new ECATEntry(), manager);
                // The dialog's own title is kept and the tab name is appended, whereas edit
                // replaces the title.
                CorrActionListEdit.Text = CorrActionListEdit.Text + " " + (TabsControl.SelectedTab).Text;
                if (CorrActionListEdit.ShowDialog() == DialogResult.OK)
                    filldatagridspc(dgview, manager.Table);
            }
        }

        /// <summary>
        /// Writes a header, a timestamp and one tab-separated line per row to a temp .txt file,
        /// then opens it with the program associated with that file type. Spc rows give code, short
        /// and long description; the other mode gives character and description.
        /// </summary>
        private void SendtoEditBtn_Click(object sender, System.EventArgs e)
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(TabsControl.SelectedTab.Text + " " + this.Text + "\r\n");
            // DateTime.Now.ToString() formats the timestamp in the current culture.
            sb.Append(System.DateTime.Now.ToString() + "\r\n\r\n");

            DataGridView curr;
            if (TabsControl.SelectedIndex == 0)
                curr = eventTbl;
            else if (TabsControl.SelectedIndex == 1)
                curr = causeTbl;
            else
                curr = actionTbl;

            if (spc)
            {
                sb.Append(ChartStr.CorrectiveActionListSPCToText + "\r\n");
                // Rows are walked in the grid's display order, so a sorted grid exports its rows
                // sorted. Cells 4, 0 and 1 are code, short description and long description.
                foreach (DataGridViewRow x in curr.Rows)
                    sb.Append(x.Cells[4].Value.ToString() + "\t" + x.Cells[0].Value.ToString() + "\t" + x.Cells[1].Value.ToString() + "\r\n");
                sb.Append("\r\n");
            }
            else
            {
                sb.Append(ChartStr.CorrectiveActionListDMSToText + "\r\n");
                // Cells 0 and 1 are the event character and its description. The hidden sort
                // column is left out.
                foreach (DataGridViewRow x in curr.Rows)
                    sb.Append(x.Cells[0].Value.ToString() + "\t" + x.Cells[1].Value.ToString() + "\r\n");                
                sb.Append("\r\n");
            }            
            string file = HSIStrings.GetTempFileName("Note", "txt");
            // The note's own path ends up as its last line.
            sb.Append(file);
            // WriteAllText replaces any file already at that path.
            File.WriteAllText(file, sb.ToString());
            // Returns as soon as the program is started. The form does not wait for it to close.
            Process.Start(file);              
        }

        /// <summary>
        /// The new value goes both to the in-memory configuration and to storage. The audit's old
        /// value is the negation of the new one, since a checkbox has only two states.
        /// </summary>
        private void dmsdisplayeventChkBox_CheckedChanged(object sender, EventArgs e)
        {
            // The configuration key is the enum member's name, and the value is "True" or "False".
            string cfgE = CfgItem.DMSDISPLAYEV.ToString();
            string value = dmsdisplayeventChkBox.Checked.ToString();
            cfg.SetValue(cfgE, value);
            cfg.Update(cfg.ID, cfgE, value);
            if (cfg.GetBool(CfgItem.AUDITING))
            {
                // Logged against the main configuration table, with the checkbox text as the
                // description of the item.
                Main.Audit().WriteChange(AuditType.Configuration, Main.User().UserValue(UserItem.ID), cfg.ID.ToString(),
                    Main.DB.ConfigTableName, CfgItem.DMSDISPLAYEV.ToString(), dmsdisplayeventChkBox.Text,
                    (!dmsdisplayeventChkBox.Checked).ToString(), dmsdisplayeventChkBox.Checked.ToString());
            }
        }

        /// <summary>
        /// Only in the single-tab mode does F1 open topic 8013. In spc mode this handler does
        /// nothing.
        /// </summary>
        private void CorrectiveActionLists_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            if (!spc)
                Help.ShowHelp(this, helpProvider.HelpNamespace, HelpNavigator.TopicId, "8013");            
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the components container is released explicitly. base.Dispose then disposes the
            // form and the controls it holds.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.TabsControl = new System.Windows.Forms.TabControl();
            this.EventTab = new System.Windows.Forms.TabPage();
            this.eventTbl = new System.Windows.Forms.DataGridView();
            this.CauseTab = new System.Windows.Forms.TabPage();
            this.causeTbl = new System.Windows.Forms.DataGridView();
            this.ActionTab = new System.Windows.Forms.TabPage();
            this.actionTbl = new System.Windows.Forms.DataGridView();
            this.EditBtn = new System.Windows.Forms.Button();
            this.CloseBtn = new System.Windows.Forms.Button();
            this.SendtoEditBtn = new System.Windows.Forms.Button();
            this.NewBtn = new System.Windows.Forms.Button();
            this.dmsdisplayeventChkBox = new System.Windows.Forms.CheckBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.TabsControl.SuspendLayout();
            this.EventTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.eventTbl)).BeginInit();
            this.CauseTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.causeTbl)).BeginInit();
            this.ActionTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.actionTbl)).BeginInit();
            this.SuspendLayout();
            // 
            // TabsControl
            // 
            this.TabsControl.Controls.Add(this.EventTab);
            this.TabsControl.Controls.Add(this.CauseTab);
            this.TabsControl.Controls.Add(this.ActionTab);
            this.TabsControl.Dock = System.Windows.Forms.DockStyle.Top;
            this.TabsControl.Location = new System.Drawing.Point(0, 0);
            this.TabsControl.Name = "TabsControl";
            this.TabsControl.SelectedIndex = 0;
            this.TabsControl.Size = new System.Drawing.Size(749, 357);
            this.TabsControl.TabIndex = 0;
            // 
            // EventTab
            // 
            this.EventTab.Controls.Add(this.eventTbl);
            this.EventTab.Location = new System.Drawing.Point(4, 22);
            this.EventTab.Name = "EventTab";
            this.EventTab.Padding = new System.Windows.Forms.Padding(3);
            this.EventTab.Size = new System.Drawing.Size(741, 331);
            this.EventTab.TabIndex = 0;
            this.EventTab.Text = "Event";
            this.EventTab.UseVisualStyleBackColor = true;
            // 
            // eventTbl
            // 
            this.eventTbl.AllowUserToAddRows = false;
            this.eventTbl.AllowUserToDeleteRows = false;
            this.eventTbl.AllowUserToResizeColumns = false;
            this.eventTbl.AllowUserToResizeRows = false;
            this.eventTbl.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.eventTbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.eventTbl.Location = new System.Drawing.Point(3, 3);
            this.eventTbl.MultiSelect = false;
            this.eventTbl.Name = "eventTbl";
            this.eventTbl.ReadOnly = true;
            this.eventTbl.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.eventTbl.Size = new System.Drawing.Size(735, 325);
            this.eventTbl.TabIndex = 0;
            this.eventTbl.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.eventTbl_CellDoubleClick);
            // 
            // CauseTab
            // 
            this.CauseTab.Controls.Add(this.causeTbl);
            this.CauseTab.Location = new System.Drawing.Point(4, 22);
            this.CauseTab.Name = "CauseTab";
            this.CauseTab.Padding = new System.Windows.Forms.Padding(3);
            this.CauseTab.Size = new System.Drawing.Size(741, 331);
            this.CauseTab.TabIndex = 1;
            this.CauseTab.Text = "Cause";
            this.CauseTab.UseVisualStyleBackColor = true;
            // 
            // causeTbl
            // 
            this.causeTbl.AllowUserToAddRows = false;
            this.causeTbl.AllowUserToDeleteRows = false;
            this.causeTbl.AllowUserToResizeColumns = false;
            this.causeTbl.AllowUserToResizeRows = false;
            this.causeTbl.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.causeTbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.causeTbl.Location = new System.Drawing.Point(3, 3);
            this.causeTbl.MultiSelect = false;
            this.causeTbl.Name = "causeTbl";
            this.causeTbl.ReadOnly = true;
            this.causeTbl.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.causeTbl.Size = new System.Drawing.Size(735, 325);
            this.causeTbl.TabIndex = 1;
            this.causeTbl.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.causeTbl_CellDoubleClick);
            // 
            // ActionTab
            // 
            this.ActionTab.Controls.Add(this.actionTbl);
            this.ActionTab.Location = new System.Drawing.Point(4, 22);
            this.ActionTab.Name = "ActionTab";
            this.ActionTab.Size = new System.Drawing.Size(741, 331);
            this.ActionTab.TabIndex = 2;
            this.ActionTab.Text = "Action Taken";
            this.ActionTab.UseVisualStyleBackColor = true;
            // 
            // actionTbl
            // 
            this.actionTbl.AllowUserToAddRows = false;
            this.actionTbl.AllowUserToDeleteRows = false;
            this.actionTbl.AllowUserToResizeColumns = false;
            this.actionTbl.AllowUserToResizeRows = false;
            this.actionTbl.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.actionTbl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.actionTbl.Location = new System.Drawing.Point(0, 0);
            this.actionTbl.MultiSelect = false;
            this.actionTbl.Name = "actionTbl";
            this.actionTbl.ReadOnly = true;
            this.actionTbl.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.actionTbl.Size = new System.Drawing.Size(741, 331);
            this.actionTbl.TabIndex = 1;
            this.actionTbl.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.actionTbl_CellDoubleClick);
            // 
            // EditBtn
            // 
            this.EditBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.EditBtn.Location = new System.Drawing.Point(41, 399);
            this.EditBtn.Name = "EditBtn";
            this.EditBtn.Size = new System.Drawing.Size(131, 37);
            this.EditBtn.TabIndex = 1;
            this.EditBtn.Text = "Edit...";
            this.EditBtn.UseVisualStyleBackColor = true;
            this.EditBtn.Click += new System.EventHandler(this.EditBtn_Click);
            // 
            // CloseBtn
            // 
            this.CloseBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.CloseBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseBtn.Location = new System.Drawing.Point(573, 399);
            this.CloseBtn.Name = "CloseBtn";
            this.CloseBtn.Size = new System.Drawing.Size(131, 37);
            this.CloseBtn.TabIndex = 4;
            this.CloseBtn.Text = "Close";
            this.CloseBtn.UseVisualStyleBackColor = true;
            this.CloseBtn.Click += new System.EventHandler(this.CloseBtn_Click);
            // 
            // SendtoEditBtn
            // 
            this.SendtoEditBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.SendtoEditBtn.Location = new System.Drawing.Point(400, 399);
            this.SendtoEditBtn.Name = "SendtoEditBtn";
            this.SendtoEditBtn.Size = new System.Drawing.Size(131, 37);
            this.SendtoEditBtn.TabIndex = 3;
            this.SendtoEditBtn.Text = "Export...";
            this.SendtoEditBtn.UseVisualStyleBackColor = true;
            this.SendtoEditBtn.Click += new System.EventHandler(this.SendtoEditBtn_Click);
            // 
            // NewBtn
            // 
            this.NewBtn.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.NewBtn.Location = new System.Drawing.Point(220, 399);
            this.NewBtn.Name = "NewBtn";
            this.NewBtn.Size = new System.Drawing.Size(131, 37);
            this.NewBtn.TabIndex = 2;
            this.NewBtn.Text = "New...";
            this.NewBtn.UseVisualStyleBackColor = true;
            this.NewBtn.Click += new System.EventHandler(this.NewBtn_Click);
            // 
            // dmsdisplayeventChkBox
            // 
            this.dmsdisplayeventChkBox.AutoSize = true;
            this.dmsdisplayeventChkBox.Location = new System.Drawing.Point(202, 363);
            this.dmsdisplayeventChkBox.Name = "dmsdisplayeventChkBox";
            this.dmsdisplayeventChkBox.Size = new System.Drawing.Size(360, 17);
            this.dmsdisplayeventChkBox.TabIndex = 5;
            this.dmsdisplayeventChkBox.Text = "Display Event on Data Entry and Edit Data traceability lists";
            this.dmsdisplayeventChkBox.UseVisualStyleBackColor = true;
            this.dmsdisplayeventChkBox.CheckedChanged += new System.EventHandler(this.dmsdisplayeventChkBox_CheckedChanged);
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "GainSeek.chm";
            // 
            // CorrectiveActionLists
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.CloseBtn;
            this.ClientSize = new System.Drawing.Size(749, 451);
            this.Controls.Add(this.dmsdisplayeventChkBox);
            this.Controls.Add(this.NewBtn);
            this.Controls.Add(this.SendtoEditBtn);
            this.Controls.Add(this.CloseBtn);
            this.Controls.Add(this.EditBtn);
            this.Controls.Add(this.TabsControl);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.helpProvider.SetHelpKeyword(this, "8003");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TopicId);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CorrectiveActionLists";
            this.helpProvider.SetShowHelp(this, true);
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Corrective Action List";
            this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.CorrectiveActionLists_HelpRequested);
            this.TabsControl.ResumeLayout(false);
            this.EventTab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.eventTbl)).EndInit();
            this.CauseTab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.causeTbl)).EndInit();
            this.ActionTab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.actionTbl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}

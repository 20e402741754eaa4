/*
 * Lets a user pick a named column list for one data column type, and create, copy, edit or delete
 * those lists. The constructor maps the column type to a report type, loads the saved list names
 * after fixed leading entries, and preselects one entry; callers read the choice through Selected
 * once the dialog closes with OK. New, Copy and Edit all go through handleColumnList, which
 * gathers the allowed and current columns, shows them in a MultiListDlg and saves the result with
 * setList. The list box layout is shared state: an optional blank entry, then the Default entry,
 * then the names in sorted order. Button enabling and list rebuilding depend on those fixed
 * positions.
 */
using JalleRio.Retrieval;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace JalleRio
{
    public class DataColumnDlg : Form
    {
        /// <summary>
        /// When true, index 0 of lstX is an empty entry and Default sits at index 1; otherwise
        /// Default is at index 0.
        /// </summary>
        private bool allowBlank = false;
        private DataColumnType dcType;
        /// <summary>
        /// Stays None for any column type outside the constructor switch, and then fillList loads
        /// no saved names. Those same types fall outside both column sets in handleColumnList, so
        /// New, Copy and Edit do nothing for them.
        /// </summary>
        private HSIReportType hsiRptType = HSIReportType.None;

        private HSIADO ado = null;
        private HSICfg cfg = null;
        private HSIHIL hil = null;
        /// <summary>
        /// Created in the constructor; reads list names and stored text, and is passed to the
        /// portal calls that save and delete.
        /// </summary>
        private HSIReport rpt = null;

        private Button btnOK;
        private Button btnCancel;
        private Label lblList;
        private ListBox lstX;
        private Panel pnlList;
        private Button btnDelete;
        private Button btnCopy;
        private Button btnEdit;
        private Button btnNew;
        private IContainer components = null;


        /// <summary>
        /// The order of steps matters: rpt must exist before fillList calls GetNames, and
        /// selectItem can only search after the list is filled.
        /// </summary>
        public DataColumnDlg(HSIADO hsiado, HSICfg config, HSIHIL hsihil, DataColumnType statType, string prompt, string title, string selected)
        {
            InitializeComponent();
            ado = hsiado;
            cfg = config;
            hil = hsihil;
            dcType = statType;
            // Only the ViconStreaming and ViconTCP types offer a blank choice.
            allowBlank = (dcType == DataColumnType.ViconStreaming || dcType == DataColumnType.ViconTCP);
            switch (dcType)
            {
                case DataColumnType.DulcetCntrl:
                case DataColumnType.GroverSP: hsiRptType = HSIReportType.CntrlDataColumnList; break;
                case DataColumnType.Kevistar: hsiRptType = HSIReportType.KDataColumnList; break;
                case DataColumnType.ViconTCP: hsiRptType = HSIReportType.VDataColumnList; break;
                case DataColumnType.ViconStreaming: hsiRptType = HSIReportType.DDataColumnList; break;
                case DataColumnType.SPCData: hsiRptType = HSIReportType.SPCDataColumns; break;
                case DataColumnType.SPCGrid: hsiRptType = HSIReportType.SPCDataGridRows; break;
                case DataColumnType.DMSData: hsiRptType = HSIReportType.DMSDataColumns; break;
                case DataColumnType.DMSGrid: hsiRptType = HSIReportType.DMSDataGridRows; break;
            }
            rpt = new HSIReport(ado, cfg.GetTable(TableName.Hsirpt), Main.User().UserValue(UserItem.UserName));
            fillList();
            // An empty prompt or title keeps the text set in InitializeComponent.
            if (prompt.Length > 0)
            {
                lblList.Text = prompt;
            }
            if (title.Length > 0)
            {
                this.Text = title;
            }

            selectItem(selected);
        }


        /// <summary>
        /// Uses an exact, case-sensitive match. If that finds nothing, or nothing was selected, it
        /// falls back to the first entry, which is the blank when allowBlank is set and Default
        /// otherwise. For example, asking for "abc" when only "ABC" is listed selects index 0.
        /// </summary>
        private void selectItem(string selectedItem)
        {
            int i = WinFunctions.FindStringExactCaseSensitive(lstX, selectedItem);
            if (i > -1)
            {
                lstX.SelectedIndex = i;
            }
            if (lstX.SelectedItem == null && lstX.Items.Count > 0)
            {
                lstX.SelectedItem = lstX.Items[0];
            }
        }

        /// <summary>
        /// Adds the fixed leading entries first, so saved names always start at index 1, or at
        /// index 2 when allowBlank is set.
        /// </summary>
        private void fillList()
        {
            if (allowBlank)
            {
                lstX.Items.Add(string.Empty);
            }
            lstX.Items.Add(Properties.Resources.Default);
            if (hsiRptType != HSIReportType.None)
            {
                string[] list = rpt.GetNames(hsiRptType);
                // Sorting happens before trimming, so the order follows the untrimmed names.
                Array.Sort(list);
                foreach (string item in list)
                {
                    lstX.Items.Add(item.Trim());
                }
            }
            // Enables buttons from the user's visibility rights. Copy follows the right to create
            // new lists, because a copy makes a new list.
            btnDelete.Enabled = hil.Visible(HILType.DeleteReportColumns);
            btnNew.Enabled = hil.Visible(HILType.NewReportColumns);
            btnCopy.Enabled = btnNew.Enabled;
            btnEdit.Enabled = hil.Visible(HILType.EditReportColumns);
        }


        /// <summary>
        /// Returns the selected entry object, or null when nothing is selected. The blank and
        /// Default entries are returned like any other name.
        /// </summary>
        public object Selected()
        {
            if (lstX.SelectedItem == null)
            {
                return null;
            }
            else
            {
                return lstX.SelectedItem;
            }
        }

        /// <summary>
        /// Setting DialogResult before Close makes a double-click act like the OK button.
        /// </summary>
        private void lstX_DoubleClick(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Passes an empty read name, which is not the Default entry, so handleColumnList takes the
        /// starting columns from rpt.GetText for that empty name rather than from DefaultColumns.
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            if (HILWin.Passed(HILType.NewReportColumns))
            {
                string newList = string.Empty;
                if (newColumnListName(ref newList, ""))
                {
                    handleColumnList(newList, "");
                }
            }
        }

        /// <summary>
        /// Rebuilds the whole list so the new name lands in sorted order after the fixed entries.
        /// For example, with allowBlank set and entries ["", Default, B, D], inserting C collects
        /// [B, D, C], sorts it to [B, C, D] and yields ["", Default, B, C, D], with C selected at
        /// index 3.
        /// </summary>
        private void insertNewColumnList(string colListName, string fileName)
        {
            List<string> items = new List<string>();
            int first = 1;
            if (allowBlank)
            {
                first = 2;
            }
            for (int i = first; i < lstX.Items.Count; i++)
            {
                items.Add(lstX.Items[i].ToString());
            }
            items.Add(colListName);
            items.Sort();
            lstX.Items.Clear();
            if (allowBlank)
            {
                lstX.Items.Add(string.Empty);
            }
            lstX.Items.Add(Properties.Resources.Default);
            foreach (string item in items)
            {
                lstX.Items.Add(item);
            }
            // FindStringExact ignores case and returns the first match, so it is the first equal
            // name that gets selected.
            int idx = lstX.FindStringExact(colListName);
            if (idx != -1)
            {
                lstX.SelectedIndex = idx;
            }
        }

        /// <summary>
        /// Edits in place: the store name equals the read name, so handleColumnList treats the list
        /// as existing and leaves the list box unchanged.
        /// </summary>
        private void btnEdit_Click(object sender, EventArgs e)
        {
            List<string> selected = selectedList();
            if (selected.Count == 0)
            {
                noSelectionMsg();
            }
            else if (HILWin.Passed(HILType.EditReportColumns))
            {
                foreach (string item in selected)
                {
                    handleColumnList(item, item);
                }
            }
        }

        /// <summary>
        /// Prompts for a new name, prefilled with the source name, then reads columns from the
        /// source and stores them under the new name.
        /// </summary>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            List<string> selected = selectedList();
            if (selected.Count == 0)
            {
                noSelectionMsg();
            }
            else if (HILWin.Passed(HILType.NewReportColumns))
            {
                foreach (string item in selected)
                {
                    string newList = string.Empty;
                    if (newColumnListName(ref newList, item))
                    {
                        handleColumnList(newList, item);
                    }
                }
            }
        }

        /// <summary>
        /// readName picks the starting columns and storeName is where the result is saved. The two
        /// differ for New and Copy, which is how a new list is detected.
        /// </summary>
        private void handleColumnList(string storeName, string readName)
        {
            string header = string.Empty;
            List<ListItem> allColumns = new List<ListItem>(); 
            // These two flags split the column types between the VDataColumn and DDataColumn
            // enumerations; the nine mapped types each belong to exactly one of them.
            bool onlyVdata = (dcType == DataColumnType.DulcetCntrl || dcType == DataColumnType.ViconTCP || dcType == DataColumnType.GroverSP || dcType == DataColumnType.SPCData || dcType == DataColumnType.SPCGrid);
            bool onlyGdata = (dcType == DataColumnType.Kevistar || dcType == DataColumnType.ViconStreaming || dcType == DataColumnType.DMSData || dcType == DataColumnType.DMSGrid);
            if (onlyVdata)
            {
                foreach (VDataColumn column in Enum.GetValues(typeof(VDataColumn)))
                {
                    if (colOK(dcType, column))
                    {
                        if (column == VDataColumn.UDL1)
                        {
                            // The trace column UDL1 expands into one column per shown trace,
                            // keyed "UDL" plus the trace number. For example, a MaxTrace of 3 with
                            // trace 2 hidden gives UDL1 and UDL3.
                            for (int i = 1; i <= cfg.MaxTrace(false); i++)
                            {
                                // Hidden traces are skipped, and so is any trace whose header
                                // comes back empty.
                                if (cfg.TraceIsShown(i))
                                {
                                    string key = "UDL" + i.ToString();
                                    header = HSIStrings.DataColumnHeader(key, dcType, cfg);
                                    if (header.Length > 0)
                                    {
                                        allColumns.Add(new ListItem(header, key));
                                    }
                                }
                            }
                        }
                        else
                        {
                            header = HSIStrings.DataColumnHeader(column, dcType, cfg);
                            // A column whose header is empty for this type and configuration is
                            // left out of the choices.
                            if (header.Length > 0)
                            {
                                allColumns.Add(new ListItem(header, column.ToString()));
                            }
                        }
                    }
                }
            }
            else if (onlyGdata)
            {
                foreach (DDataColumn column in Enum.GetValues(typeof(DDataColumn)))
                {
                    if (colOK(dcType, column))
                    {
                        // Expands UDL1 into per-trace keys in the same way as the VDataColumn
                        // branch.
                        if (column == DDataColumn.UDL1)
                        {
                            for (int i = 1; i <= cfg.MaxTrace(false); i++)
                            {
                                if (cfg.TraceIsShown(i))
                                {
                                    string key = "UDL" + i.ToString();
                                    header = HSIStrings.DataColumnHeader(key, dcType, cfg);
                                    if (header.Length > 0)
                                    {
                                        allColumns.Add(new ListItem(header, key));
                                    }
                                }
                            }
                        }
                        else
                        {
                            header = HSIStrings.DataColumnHeader(column, dcType, cfg);
                            if (header.Length > 0)
                            {
                                allColumns.Add(new ListItem(header, column.ToString()));
                            }
                        }
                    }
                }
            }
            else
            {
                return;
            }

            // Choosing the Default entry as the source loads the built-in default columns; any
            // other name loads its stored text, split on pipes.
            bool default_list = (readName == Properties.Resources.Default);
            List<string> currentColumns = new List<string>();
            if (default_list)
            { 
                currentColumns = rpt.DefaultColumns(dcType, cfg);
            }
            else
            {
                string items = rpt.GetText(readName, hsiRptType, true);
                string[] item = HSIStrings.SplitPipes(items);
                foreach (string col in item)
                {
                    currentColumns.Add(col);
                }
            }

            // True for New and Copy, false for Edit; only a new list is inserted into the list box
            // after a save.
            bool newList = (storeName != readName);
            string caption = Text + " - " + storeName;
            string caption2 = string.Empty;
            List<ListItem> currentItems = new List<ListItem>();
            foreach (string col in currentColumns)
            {
                // The pre-vacuum column is compared to its enum name, and the enum overload of
                // DataColumnHeader is used for it. Every other stored name goes through the string
                // overload.
                if (onlyVdata && col == VDataColumn.OpHTSPreVacuum.ToString())
                {
                    header = HSIStrings.DataColumnHeader(VDataColumn.OpHTSPreVacuum, dcType, cfg);
                }
                else if (onlyGdata && col == DDataColumn.OpHTSpreVacuum.ToString())
                {
                    header = HSIStrings.DataColumnHeader(DDataColumn.OpHTSpreVacuum, dcType, cfg);
                }
                else
                {
                    header = HSIStrings.DataColumnHeader(col, dcType, cfg);
                }

                // Stored columns with an empty header are not shown in the dialog, so after OK
                // they are not part of the saved list.
                if (header.Length > 0)
                {
                    currentItems.Add(new ListItem(header, col));
                }
            }
   
            MultiListDlg mDlg = new MultiListDlg(caption, caption2, true, false, false, true, allColumns, currentItems, true, true, false);
            mDlg.ShowDialog();
            if (mDlg.DialogResult == DialogResult.OK)
            {
                // Each returned item's Data holds the column key, either an enum name or a UDL key
                // such as "UDL3", and these keys are what get stored.
                currentItems = mDlg.SelectedItems();
                currentColumns = new List<string>();
                foreach (ListItem item in currentItems)
                {
                    currentColumns.Add(item.Data().ToString());
                }
                bool ok = setList(storeName, currentColumns, newList);
                // The list box is changed only if the save succeeded and the name is new.
                if (ok && newList)
                {
                    insertNewColumnList(storeName, "");
                }
            }
        }

        /// <summary>
        /// Returns false only for the columns excluded for Kevistar or ViconStreaming. Every other
        /// column, and every column for the remaining types, passes.
        /// </summary>
        private bool colOK(DataColumnType dcType, DDataColumn col)
        {
            if (dcType == DataColumnType.Kevistar)
            {
                switch (col)
                {
                    case DDataColumn.OpHTSTotalRuntime:
                    case DDataColumn.OpHTSProcessRuntime:
                    case DDataColumn.McrSamInterval:
                    case DDataColumn.McrAlphaCorrection:
                    case DDataColumn.McrO2Measured:
                    case DDataColumn.OpHTSProcessCycleCount:
                        return false;
                }
            }
            else if (dcType == DataColumnType.ViconStreaming)
            {
                switch (col)
                {
                    case DDataColumn.Evacuated:
                    case DDataColumn.OpHTSpreVacuum:
                    case DDataColumn.OpHTSTotalRuntime:
                    case DDataColumn.OpHTSProcessRuntime:
                    case DDataColumn.McrSamInterval:
                    case DDataColumn.McrAlphaCorrection:
                    case DDataColumn.McrO2Measured:
                    case DDataColumn.OpHTSProcessCycleCount:
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns false only for the columns excluded for DulcetCntrl or ViconTCP. Every other
        /// column, and every column for the remaining types, passes.
        /// </summary>
        private bool colOK(DataColumnType dcType, VDataColumn col)
        {
            if (dcType == DataColumnType.DulcetCntrl)
            {
                switch (col)
                {
                    case VDataColumn.OpHTSVacuum:
                    case VDataColumn.OpPgmStart:
                    case VDataColumn.OpPgmEnd:
                    case VDataColumn.OpAbortTime:
                    case VDataColumn.OpProgramName:
                    case VDataColumn.OpProcessOrderNo:
                    case VDataColumn.OpOperatorId:
                    case VDataColumn.SlTreatmentType:
                        return false;
                }
            }
            else if (dcType == DataColumnType.ViconTCP)
            {
                switch (col)
                {
                    case VDataColumn.L1CustomerId:
                    case VDataColumn.L1Phone:
                    case VDataColumn.L1Extension:
                    case VDataColumn.L1Fax:
                    case VDataColumn.L1Email:
                    case VDataColumn.L1Weight:
                    case VDataColumn.L1OrganicLiquid:
                    case VDataColumn.L1Volume:
                    case VDataColumn.L1TreatmentType:
                    case VDataColumn.OpHTSRoomHumidity:
                    case VDataColumn.OpHTSRoomTemperature:
                    case VDataColumn.OpHTSRoomPressure:
                    case VDataColumn.OpHTSVacuum:
                    case VDataColumn.OpHTSPreVacuum:
                    case VDataColumn.OpProcessOrderNo:
                    case VDataColumn.SlTreatmentType:
                    case VDataColumn.OpPgmStart:
                    case VDataColumn.OpPgmEnd:
                    case VDataColumn.OpAbortTime:
                    case VDataColumn.OpOperatorId:
                        return false; 
                }
            }
            return true;
        }


        /// <summary>
        /// Joins the column keys with pipes and hands them, together with rpt, the name and the
        /// report type, to a portal method. An empty result string means success; any other result
        /// shows UnableToSave with the list name and returns false.
        /// </summary>
        private bool setList(string storeName, List<string> list, bool newList)
        {
            string items = HSIStrings.AddPipes(list);
            object[] oList = { rpt, storeName, hsiRptType, items };
            string result = (string)Portal.PortalMethod(PortalType.Report, "fykoz", oList);
            if (result.Length == 0)
            {
                return true;
            }
            else
            {
                HSIMsg.Show(HSIStrings.GetResourceString(Properties.Resources.UnableToSave, storeName));
                return false;
            }
        }

        /// <summary>
        /// Asks once for confirmation, then calls a portal method for each selected name. A name is
        /// removed from the list box only when that call returns true.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            List<string> selected = selectedList();
            if (selected.Count == 0)
            {
                noSelectionMsg();

            }
            else if (HILWin.Passed(HILType.DeleteReportColumns))
            {
                if (HSIMsg.Show(ChartStr.DeleteReports, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
                {
                    foreach (string item in selected)
                    {
                        object[] o = { rpt, item, hsiRptType };
                        bool ok = (bool)Portal.PortalMethod(PortalType.ReportInUse, "kvgdb", o);
                        if (ok)
                        {
                            lstX.Items.Remove(lstX.Items[lstX.FindStringExact(item)]);
                        }
                    }
                }
            }
        }

        private void noSelectionMsg()
        {
            HSIMsg.Show(Properties.Resources.PleaseSelectItem);
        }

        /// <summary>
        /// Holds zero or one name, because lstX keeps the default single-selection mode. Callers
        /// still loop over it.
        /// </summary>
        private List<string> selectedList()
        {
            List<string> list = new List<string>();
            if (lstX.SelectedItem != null)
            {
                list.Add(lstX.SelectedItem.ToString());
            }
            return list;
        }

        /// <summary>
        /// Keeps prompting until the name is not yet listed, the user agrees to replace an existing
        /// list, or the user cancels. Only cancelling returns false.
        /// </summary>
        private bool newColumnListName(ref string newName, string oldName)
        {
            bool ok = false;

            while (!ok)
            {
                InputBoxDlg inputDlg = new InputBoxDlg("", ChartStr.NewReportName, oldName, true, 40);
                inputDlg.ShowDialog();
                if (inputDlg.DialogResult == DialogResult.OK)
                {
                    newName = inputDlg.NewValue().Trim();
                    // Feeding the last entry back as oldName makes a repeated prompt show what the
                    // user typed.
                    oldName = newName;
                    // FindStringExact ignores case, so "default" counts as a match for the Default
                    // entry.
                    if (lstX.FindStringExact(newName) == -1)
                    {
                        ok = true;
                    }
                    else if (newName == Properties.Resources.Default)
                    {
                        HSIMsg.Show(HSIStrings.GetResourceString(Properties.Resources.AlreadyExists, Properties.Resources.Default));
                        ok = false;
                    }
                    else
                    {
                        // Answering No leaves ok false, so the loop prompts for another name.
                        ok = (HSIMsg.Show(HSIStrings.GetResourceString(Properties.Resources.ReplaceExisting, newName), MessageBoxButtons.YesNo) == DialogResult.Yes);
                    }
                }
                else
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// With allowBlank set, Edit and Delete need an index above 1, which excludes the blank and
        /// Default entries, while Copy only excludes the blank. Without the blank, only Default at
        /// index 0 disables them. These settings replace the rights-based ones from fillList, but
        /// the click handlers still check HILWin.Passed.
        /// </summary>
        private void lstX_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (allowBlank)
            {
                btnEdit.Enabled = (lstX.SelectedIndex > 1);
                btnCopy.Enabled = (lstX.SelectedIndex > 0);
            }
            else
            {
                btnEdit.Enabled = (lstX.SelectedIndex != 0);
            }
            btnDelete.Enabled = btnEdit.Enabled;
        }

        /// <summary>
        /// Disposes the designer components container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The OK and Cancel buttons carry DialogResult values and are set as
        /// AcceptButton and CancelButton, so Enter and Esc close the dialog with the matching
        /// result.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.lblList = new Label();
            this.lstX = new ListBox();
            this.pnlList = new Panel();
            this.btnDelete = new Button();
            this.btnCopy = new Button();
            this.btnEdit = new Button();
            this.btnNew = new Button();
            this.pnlList.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Location = new Point(15, 237);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(87, 28);
            this.btnOK.TabIndex = 2;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(459, 237);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(87, 28);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblList
            // 
            this.lblList.AutoSize = true;
            this.lblList.Location = new Point(15, 9);
            this.lblList.Name = "lblList";
            this.lblList.Size = new Size(161, 13);
            this.lblList.TabIndex = 0;
            this.lblList.Text = "Select a report from the list";
            // 
            // lstX
            // 
            this.lstX.FormattingEnabled = true;
            this.lstX.Location = new Point(15, 25);
            this.lstX.Name = "lstX";
            this.lstX.Size = new Size(429, 199);
            this.lstX.TabIndex = 1;
            this.lstX.SelectedIndexChanged += new EventHandler(this.lstX_SelectedIndexChanged);
            this.lstX.DoubleClick += new EventHandler(this.lstX_DoubleClick);
            // 
            // pnlList
            // 
            this.pnlList.Controls.Add(this.btnDelete);
            this.pnlList.Controls.Add(this.btnCopy);
            this.pnlList.Controls.Add(this.btnEdit);
            this.pnlList.Controls.Add(this.btnNew);
            this.pnlList.Controls.Add(this.lblList);
            this.pnlList.Controls.Add(this.lstX);
            this.pnlList.Location = new Point(0, 0);
            this.pnlList.Name = "pnlList";
            this.pnlList.Size = new Size(562, 231);
            this.pnlList.TabIndex = 0;
            // 
            // btnDelete
            // 
            this.btnDelete.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnDelete.Location = new Point(459, 154);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new Size(87, 28);
            this.btnDelete.TabIndex = 5;
            this.btnDelete.Text = "Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new EventHandler(this.btnDelete_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnCopy.Location = new Point(459, 111);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new Size(87, 28);
            this.btnCopy.TabIndex = 4;
            this.btnCopy.Text = "Copy...";
            this.btnCopy.UseVisualStyleBackColor = true;
            this.btnCopy.Click += new EventHandler(this.btnCopy_Click);
            // 
            // btnEdit
            // 
            this.btnEdit.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnEdit.Location = new Point(459, 69);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new Size(87, 28);
            this.btnEdit.TabIndex = 3;
            this.btnEdit.Text = "Edit...";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new EventHandler(this.btnEdit_Click);
            // 
            // btnNew
            // 
            this.btnNew.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.btnNew.Location = new Point(459, 25);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new Size(87, 28);
            this.btnNew.TabIndex = 2;
            this.btnNew.Text = "New...";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new EventHandler(this.btnNew_Click);
            // 
            // DataColumnDlg
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new SizeF(7F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new Size(562, 277);
            this.Controls.Add(this.pnlList);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DataColumnDlg";
            this.ShowInTaskbar = true;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Select Report";
            this.pnlList.ResumeLayout(false);
            this.pnlList.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}

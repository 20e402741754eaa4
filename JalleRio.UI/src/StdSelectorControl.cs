/*
 * A list control for choosing standards: part numbers with a description, part and process pairs,
 * or processes alone, loaded from database tables. Callers go through FillControl, which stores
 * the data source and display flags and then runs Setup. Setup labels the columns, may start a
 * background load of the full list, loads the priority list and picks which list is shown. The
 * full list and the priority list are held in two backing lists. ShowList and the search box
 * rebuild the view from whichever of the two the radio buttons select. The filling flag keeps
 * background loads from overlapping, and SelectItem waits on it before searching.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using JalleRio;
using JalleRio.Properties;
using JalleRio.Retrieval.Data.Models;

namespace JalleRio
{
    public partial class StdSelectorControl : UserControl
    {
        /// <summary>
        /// Picks the query and the columns. SPCPartno and ProcessSpec read PARTNO and DESCRIPT from
        /// the Vstds table filtered by INDEXUDL. DMSPartnoProc reads PARTNO and PROCESS from Dstds.
        /// DMSProc reads only PROCESS from Dproc, and its second column is removed.
        /// </summary>
        public enum FillType { SPCPartno = 0, ProcessSpec = 1, DMSPartnoProc = 2, DMSProc = 3 }
        /// <summary>
        /// Set by FillPriList, so ShowList loads the priority list the first time it is needed.
        /// </summary>
        private bool priListFilled = false;
        private bool isreadonly = false;
        /// <summary>
        /// When true, ShowList and AddItem treat fullPriorityList as the visible list instead of
        /// fullStdList.
        /// </summary>
        private bool showPriority = false;
        /// <summary>
        /// Matched against INDEXUDL when the SPC list is loaded.
        /// </summary>
        private int indexUDL = 0;

        /// <summary>
        /// Replaced as a whole when a background load completes, not appended to.
        /// </summary>
        private List<HSIItem> fullStdList = new List<HSIItem>();
        private List<HSIItem> fullPriorityList = new List<HSIItem>();
        private string username;

        /// <summary>
        /// True while a background load runs. FillFullList drops new requests while it is set, and
        /// SelectItem waits until it clears.
        /// </summary>
        private bool filling = false;

        public StdSelectorControl()
        {
            InitializeComponent();

            MultiSelect = false;
            stdList.FullRowSelect = true;
        }
        /// <summary>
        /// A nonzero indexUDL switches the query from SPC part numbers to process specs before the
        /// list is filled and spcPN is selected.
        /// </summary>
        public StdSelectorControl(HSIADO ado, HSICfg cfg, string username, string spcPN, int indexUDL):this()
        {
            FillType fillType = FillType.SPCPartno;
            if (indexUDL != 0)
                fillType = FillType.ProcessSpec;

            FillControl(ado, cfg, fillType, username, indexUDL);
            // Passing null for the second column matches on the first column alone.
            SelectItem(spcPN, null);
        }

        public StdSelectorControl(HSIADO ado, HSICfg cfg, string username, string dmsPN, string proc):this()
        {
            // Selection here must match both the part number and the process.
            FillControl(ado, cfg, FillType.DMSPartnoProc, username, 0);
            SelectItem(dmsPN, proc);
        }

        #region Event Handlers
        /// <summary>
        /// Splits the list width between the columns. For example, a width of 546 gives 546*3/5 =
        /// 327 and 546*2/5 = 218 in integer math. With a single column, 4/5 of the width is used.
        /// </summary>
        private void StdSelectorControl_Load(object sender, EventArgs e)
        {
            if(stdList.Columns.Count > 1)
            {
                stdList.Columns[0].Width = stdList.Width * 3 / 5;
                stdList.Columns[1].Width = stdList.Width * 2 / 5;
            }
            else
            {
                stdList.Columns[0].Width = stdList.Width * 4 / 5;
            }
            

        }

        /// <summary>
        /// Filters whichever backing list the radio buttons select, so the search covers every
        /// loaded item and not just the rows now visible.
        /// </summary>
        private void searchBox_TextChanged(object sender, EventArgs e)
        {
            string searchText = searchBox.Text.Trim();

            HSIItem[] items;
            if (priorityRdo.Checked)
            {
                items = fullPriorityList.ToArray();

            }
            else
            {
                items = fullStdList.ToArray();
            }

            searchPN(stdList, items, searchText);
        }

        /// <summary>
        /// Keeps clones of the selected rows, rebuilds the view from the filtered items, then
        /// selects each saved row again by an exact case-sensitive match. For DMSPartnoProc the
        /// match uses both columns, because one part number can appear with several processes.
        /// </summary>
        private void searchPN(HSIListView lv, HSIItem[] allItems, string srchText)
        {
            List<HSIItem> saveSelectedItems = new List<HSIItem>();
            foreach (HSIItem item in lv.SelectedItems)
            {
                HSIItem newItem = item.Clone();
                saveSelectedItems.Add(newItem);
            }

            lv.Items.Clear();
            lv.SelectedIndices.Clear();

            if (allItems != null)
            {
                var tmpList = Main.SearchFilter(allItems, srchText.Trim());
                lv.Items.AddRange(tmpList);
            }
            foreach (HSIItem item in saveSelectedItems)
            {
                int index = -1;

                if (Fill == FillType.DMSPartnoProc && lv.Columns.Count >= 2)
                {
                    index = Main.FindStringExactCaseSensitive(lv, 0, item.Text, 1, item.SubItems[1].Text);
                }
                else
                {
                    index = Main.FindStringExactCaseSensitive(lv, 0, item.Text);
                }

                // The saved row was filtered out, so it is appended to the view. This keeps the
                // user's selection alive through a search.
                if (index == -1)
                {
                    lv.Items.Add(item, false);

                    if (Fill == FillType.DMSPartnoProc && lv.Columns.Count >= 2)
                    {
                        index = Main.FindStringExactCaseSensitive(lv, 0, item.Text, 1, item.SubItems[1].Text);
                    }
                    else
                    {
                        index = Main.FindStringExactCaseSensitive(lv, 0, item.Text);
                    }
                }

                if (index > -1)
                {
                    lv.Items[index].Selected = true;
                }
            }
        }

        /// <summary>
        /// Both radio buttons share this handler, so it runs for the button that loses its check
        /// and for the one that gains it.
        /// </summary>
        private void rdo_CheckChanged(object sender, EventArgs e)
        {
            showPriority = priorityRdo.Checked;
            ShowList();
        }

        /// <summary>
        /// Asks for a part number prefix and reloads the full list filtered by PARTNO LIKE
        /// 'prefix%'. If case is not matched, both sides are uppercased. For example, "ab" without
        /// match case in SPC mode gives " AND UPPER(&lt;Vstds table&gt;.PARTNO) Like 'AB%'". An
        /// empty entry leaves the filter empty, loads the unfiltered list and hides the button.
        /// </summary>
        private void fillBtn_Click(object sender, EventArgs e)
        {
            bool matchCase = false;
            string partStr = Cfg.GetStr(CfgItem.partlabel);
            string msgToUse = HSIStrings.GetResourceString(Resources.FillPartProcList, partStr);
            string captionToUse = HSIStrings.GetResourceString(Resources.FillPartProcBeginsWith, partStr);
            SearchDlg dlg = new SearchDlg(msgToUse,captionToUse,"",matchCase);

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                string strWhere = "";
                string newValue = dlg.NewValue();
                matchCase = dlg.MatchCase();

                if (newValue.Length > 0)
                {
                    // The leading space keeps the clause apart from the SQL it is appended to.
                    strWhere = " ";
                    string tableName = "";
                    switch (Fill)
                    {
                        case FillType.SPCPartno:
                            tableName = Cfg.GetTable(TableName.Vstds);
                            break;
                        case FillType.DMSPartnoProc:
                            tableName = Cfg.GetTable(TableName.Dstds);
                            break;
                        case FillType.ProcessSpec:
                            break;

                    }
                    if (matchCase)
                        strWhere = string.Concat(strWhere, tableName, ".PARTNO Like '");
                    else
                    {
                        newValue = newValue.ToUpper();
                        strWhere = string.Concat(strWhere, "UPPER(", tableName, ".PARTNO) Like '");
                    }
                    // The SPC query already has a Where on INDEXUDL, so this clause is joined with
                    // AND. FillFullDMSList adds its own Where.
                    if (Fill == FillType.SPCPartno)
                        strWhere = " AND" + strWhere;
                    strWhere = string.Concat(strWhere, Main.ADO().FixQuotes(newValue), "%'");
                }
                else
                    fillBtn.Visible = false;

                // The SPC path reloads with INDEXUDL 0. Every other fill type goes through the DMS
                // query.
                if (Fill == FillType.SPCPartno)
                    FillFullSPCList(0, strWhere); //looks for Partnumbers
                else
                    FillFullDMSList(strWhere);

                // The new rows arrive later, when worker_RunWorkerCompleted runs ShowList again.
                ShowList();
            }
        }

        #endregion

        #region Public Functions
        /// <summary>
        /// For DMSPartnoProc this also labels the columns and checks the Full radio. That check
        /// fires rdo_CheckChanged, which shows the full list at once.
        /// </summary>
        public void SetFill(HSIADO ado, HSICfg cfg, FillType filltype)
        {
            Ado = ado;
            Cfg = cfg;
            Fill = filltype;
            if (filltype == FillType.DMSPartnoProc)
            {
                FillColumnHeaders();
                fullRdo.Checked = true;
            }
        }
        /// <summary>
        /// Setup does the loading, so every property it reads is assigned before it is called.
        /// </summary>
        public void FillControl(HSIADO ado, HSICfg cfg, FillType filltype, string username, bool fillstdlist, bool defaultfulllist, bool hideotherlist, int indexUDL = 0)
        {
            SetFill(ado, cfg, filltype);
            this.username = username;
            this.indexUDL = indexUDL;
            FillStdList = fillstdlist;
            DefaultFullList = defaultfulllist;
            HideOtherList = hideotherlist;

            Setup();
        }

        /// <summary>
        /// Takes the three display flags from configuration for SPC and DMS part numbers. Every
        /// other fill type sets all three to true.
        /// </summary>
        public void FillControl(HSIADO ado, HSICfg cfg, FillType filltype, string username, int indexUDL = 0)
        {
            bool fillstdlist;
            bool defaultfulllist;
            bool hideotherlist;
            switch(filltype)
            {
                case FillType.SPCPartno:
                    fillstdlist = cfg.GetBool(CfgItem.fillstdspc);
                    defaultfulllist = cfg.GetBool(CfgItem.showstdspc);
                    hideotherlist = cfg.GetBool(CfgItem.hideotherlistspc);
                    break;
                case FillType.ProcessSpec:
                    fillstdlist = true;
                    defaultfulllist = true;
                    hideotherlist = true;
                    break;
                case FillType.DMSPartnoProc:
                    fillstdlist = cfg.GetBool(CfgItem.fillstddms);
                    defaultfulllist = cfg.GetBool(CfgItem.showstddms);
                    hideotherlist = cfg.GetBool(CfgItem.hideotherlistdms);
                    break;
                case FillType.DMSProc:
                    fillstdlist = true;
                    defaultfulllist = true;
                    hideotherlist = true;
                    break;
                default:
                    fillstdlist = true;
                    defaultfulllist = true;
                    hideotherlist = true;
                    break;
            }
            
            FillControl(ado, cfg, filltype, username, fillstdlist, defaultfulllist, hideotherlist, indexUDL);
        }

        /// <summary>
        /// Returns one tuple per selected row. The first column always goes in; the second column
        /// is included only for DMSPartnoProc and is null otherwise.
        /// </summary>
        public List<Tuple<string, string>> GetSelection()
        {
            List<Tuple<string, string>> retItems = new List<Tuple<string, string>>();

            foreach (HSIItem item in stdList.SelectedItems)
            {
                if (Fill != FillType.DMSPartnoProc)
                    retItems.Add(Tuple.Create<string, string>(item.SubItems[0].Text, null));
                else
                    retItems.Add(Tuple.Create<string, string>(item.SubItems[0].Text, item.SubItems[1].Text));
            }
            return retItems;
        }
        public void ClearSelection()
        {
            stdList.SelectedItems.Clear();
        }
        /// <summary>
        /// Searches the visible rows for the first one whose text equals col1 and, when col2 is
        /// given, whose second column equals col2. If nothing matches, the selection is left
        /// unchanged.
        /// </summary>
        public void SelectItem(string col1, string col2)
        {
            // DoEvents lets worker_RunWorkerCompleted run on the UI thread and clear the flag, so
            // the search sees the loaded list.
            while (filling)
            {
                Application.DoEvents();
            }

            Focus();
            stdList.Focus();

            HSIItem searchItem = null;
            foreach (HSIItem item in stdList.Items)
            {
                if (item.Text == col1)
                {
                    if (col2 == null || (item.SubItems.Count > 1 && item.SubItems[1].Text == col2))
                    {
                        searchItem = item;
                        break;
                    }
                }

            }

            if (searchItem != null)
            {
                searchItem.Selected = true;
                stdList.Select();
            }
        }

        /// <summary>
        /// The new row is shown only if the full list is visible or the row is a priority one. It
        /// always goes into fullStdList, and into fullPriorityList when addPriority is true.
        /// </summary>
        public void AddItem(string col1, string col2, bool addPriority)
        {
            HSIItem item = new HSIItem();
            item.Text = col1;
            item.SubItems[1].Text = col2;

            // && binds tighter than ||, so this reads (showPriority && addPriority) ||
            // !showPriority.
            if (showPriority && addPriority || !showPriority)
            {
                stdList.Items.Add(item, true);
                item.Selected = true;
            }

            if (addPriority)
            {
                fullPriorityList.Add(item);
            }

            fullStdList.Add(item);
            stdList.Sort();
        }

        /// <summary>
        /// Edits the first selected row. A null argument leaves that column as it is. A selection
        /// is required.
        /// </summary>
        public void UpdateSelectedItem(string col1, string col2)
        {
            HSIItem item = (HSIItem)stdList.SelectedItems[0];
            if (col1 != null)
                item.Text = col1;
            if (col2 != null)
                item.SubItems[1].Text = col2;
        }

        /// <summary>
        /// Needs at least one selected row, and removes only the first one.
        /// </summary>
        public void RemoveSelectedItem()
        {
            HSIItem item = (HSIItem)stdList.SelectedItems[0];

            RemoveItem(item);
        }

        public void RemoveItem(int index)
        {
            HSIItem item = (HSIItem)stdList.Items[index];
            RemoveItem(item);
        }

        public void RemoveItemByItem(HSIItem item)
        {
            RemoveItem(item);
        }

        /// <summary>
        /// Scans the visible rows from the end and removes the first row whose trimmed part number
        /// gives an equal key, then stops. Rows hidden by a search or by the other list are not
        /// checked.
        /// </summary>
        public void RemoveItemBySPCStd(SPCStandardKey standard)
        {
            for(int i = stdList.Items.Count-1; i >=0; --i)
            {
                var skey = new SPCStandardKey(stdList.Items[i].SubItems[0].Text.Trim());
                if (standard.Equals(skey))
                {
                    RemoveItem(stdList.Items[i]);
                    return;
                }
            }
            
        }

        /// <summary>
        /// Same backward scan as RemoveItemBySPCStd, but the key is built from both trimmed
        /// columns.
        /// </summary>
        public void RemoveItemByDMSStd(DMSPartProcKey standard)
        {
            for(int i = stdList.Items.Count-1; i>=0; --i)
            {
                var skey = new DMSPartProcKey(stdList.Items[i].SubItems[0].Text.Trim(), stdList.Items[i].SubItems[1].Text.Trim());
                if (standard.Equals(skey))
                {
                    RemoveItem(stdList.Items[i]);
                    return;
                }
            }
        }
        /// <summary>
        /// Same backward scan, with a key built from the single process column.
        /// </summary>
        internal void RemoveItemByDMSProc(DMSProcessKey process)
        {
            for (int i = stdList.Items.Count - 1; i >= 0; --i)
            {
                var skey = new DMSProcessKey(stdList.Items[i].SubItems[0].Text.Trim());
                

                if (process.Equals(skey))
                {
                    RemoveItem(stdList.Items[i]);
                    return;
                }
            }
        }

        /// <summary>
        /// If the row is visible, it is removed and the selection moves to the same position,
        /// capped at the last row. For example, removing the selected row at index 4 of 5 leaves 4
        /// rows, so index 3 is selected. The row is then taken out of both backing lists whether or
        /// not it was visible.
        /// </summary>
        private void RemoveItem(HSIItem item)
        {
            int scrollToIndex = -1;

            int itemLocation = stdList.Items.FindItemIndex(item);

            if (itemLocation > -1)
            {
                if (stdList.SelectedIndices.Count > 0)
                    scrollToIndex = stdList.SelectedIndices[0];
                                
                stdList.Items.Remove(item);

                if (scrollToIndex != -1 && stdList.Items.Count > 0)
                {
                    if (scrollToIndex >= stdList.Items.Count)
                        scrollToIndex = stdList.Items.Count - 1;

                    stdList.Items[scrollToIndex].Selected = true;
                }
            }

            

            if(fullPriorityList.Contains(item))
            {
                fullPriorityList.Remove(item);
            }

            fullStdList.Remove(item);
        }


        #endregion

        #region Properties
        public bool FillStdList { get; set; }
        public bool DefaultFullList { get; set; }
        private bool HideOtherList {get; set;}
        public bool MultiSelect
        {
            get { return stdList.AllowMultiselect; }
            set { stdList.AllowMultiselect = value; }
        }
        /// <summary>
        /// Assigned only through SetFill.
        /// </summary>
        public FillType Fill { get; private set; }
        public HSIListView LV { get { return stdList; } }
        public HSICfg Cfg { get; set; }
        public HSIADO Ado { get; set; }
        public int SelectedCount { get { return stdList.SelectedItems.Count; } }
        /// <summary>
        /// Disables the list, the search box, the list choice and the fill button together.
        /// </summary>
        public bool ReadOnly
        {
            get { return isreadonly; }
            set 
            { 
                isreadonly = value;
                stdList.Enabled = !value;
                searchBox.Enabled = !value;
                listTypeGrp.Enabled = !value;
                fillBtn.Enabled = !value;
            }
        }
        #endregion

        #region Private Functions
        /// <summary>
        /// The column headers come first. With FillStdList set, the full list starts loading in the
        /// background and the Fill List button is hidden. Otherwise the user fills the list with
        /// the button.
        /// </summary>
        private void Setup()
        {
            FillColumnHeaders();

            if(FillStdList)
            {
                switch (Fill)
                {
                    case FillType.SPCPartno:
                        FillFullSPCList(indexUDL);
                        break;
                    case FillType.DMSPartnoProc:
                        FillFullDMSList();
                        break;
                    case FillType.ProcessSpec:
                        FillFullSPCList(indexUDL);
                        break;
                    case FillType.DMSProc:
                        FillFullDMSProc();
                        break;
                }
                fillBtn.Hide();
            }

            // Process specs and DMS processes have no priority list.
            if(Fill != FillType.ProcessSpec && Fill != FillType.DMSProc)
            {
                FillPriList();
            }

            // With the other list hidden, the radios go away. The fill button is also hidden
            // unless the full list is the default.
            if (HideOtherList)
            {
                listTypeGrp.Hide();
                if(!DefaultFullList)
                    fillBtn.Visible = false;
            }
            else
            {
                if(DefaultFullList)
                {

                    // Checking the radio fires rdo_CheckChanged, which sets showPriority and
                    // refreshes the view.
                    fullRdo.Checked = true;
                }
                else
                {
                    priorityRdo.Checked = true;
                    showPriority = true;
                }
            }

            // The full list may still be empty here while the worker runs. The completion handler
            // shows it later.
            ShowList();
        }

        /// <summary>
        /// Replaces the [Col1] and [Col2] placeholders with configured labels. Running it twice
        /// leaves the labels unchanged once the placeholders are gone. For DMSProc the second
        /// column is removed.
        /// </summary>
        private void FillColumnHeaders()
        {
            if (Fill == FillType.DMSPartnoProc)
            {
                stdList.Columns[0].Text = stdList.Columns[0].Text.Replace("[Col1]", Cfg.GetStr(CfgItem.partlabel));
                stdList.Columns[1].Text = stdList.Columns[1].Text.Replace("[Col2]", Cfg.GetStr(CfgItem.proclabel));
            }
            else if (Fill == FillType.SPCPartno || Fill == FillType.ProcessSpec)
            {
                stdList.Columns[0].Text = stdList.Columns[0].Text.Replace("[Col1]", Cfg.GetStr(CfgItem.partlabel));
                stdList.Columns[1].Text = stdList.Columns[1].Text.Replace("[Col2]", Main.StatsLabels().LabelSPC(VStatItem.Std_DESCRIPT));

            }
            else
            {
                stdList.Columns[0].Text = stdList.Columns[0].Text.Replace("[Col1]", Cfg.GetStr(CfgItem.proclabel));
                stdList.Columns.RemoveAt(1);
            }

        }

        /// <summary>
        /// Rebuilds the view from the selected backing list and sorts it. Search box text is not
        /// applied again here.
        /// </summary>
        private void ShowList()
        {
            stdList.BeginUpdate();
            stdList.Items.Clear();
            if (showPriority)
            {
                if (!priListFilled)
                {
                    FillPriList();
                }
                stdList.Items.AddRange(fullPriorityList.ToArray());
            }
            else
            {
                stdList.Items.AddRange(fullStdList.ToArray());
            }

            stdList.Sort();
            stdList.EndUpdate();
        }

        /// <summary>
        /// andWhere must start with its own " AND", because this query already has a Where clause.
        /// </summary>
        private void FillFullSPCList(int indexUdl, string andWhere = "")
        {
            string sql = "Select PARTNO, DESCRIPT from " + Cfg.GetTable(TableName.Vstds) + " Where INDEXUDL = '" + indexUdl + "' " + andWhere + " Order By PARTNO";
            FillFullList(sql, false);
        }

        /// <summary>
        /// A Where is added only when a filter was given. Otherwise the whole table is read.
        /// </summary>
        private void FillFullDMSList(string andWhere = "")
        {
            if (andWhere.Trim().Length > 0)
                andWhere = " Where " + andWhere;
            string sql = "Select PARTNO, PROCESS from " + Cfg.GetTable(TableName.Dstds) + andWhere + " Order By PARTNO, PROCESS";
            FillFullList(sql, false);
        }

        private void FillFullDMSProc()
        {
            string sql = "Select PROCESS from " + Cfg.GetTable(TableName.Dproc) + " Order By PROCESS";
            // singleColumn tells the worker to fill only the item text.
            FillFullList(sql, true);
        }

        /// <summary>
        /// Reads the user's priority lines. Each line is split on tabs and trimmed; the first field
        /// becomes the text and the rest fill the columns by position. For example,
        /// "P-100\tBracket" gives the text "P-100" and second column "Bracket". spcList is true
        /// only for SPCPartno.
        /// </summary>
        private void FillPriList()
        {
            fullPriorityList.Clear();
            bool spcList = Fill == FillType.SPCPartno;
            string[] priList = HSIPriority.GetList(Ado, Cfg, username, spcList, true);
            foreach (string line in priList)
            {
                string[] lineItems = line.Split('\t');
                string[] cleanedItems = lineItems.Select(x => x.Trim()).ToArray();

                HSIItem item = new HSIItem();
                if (cleanedItems.Length > 0)
                {
                    item.Text = cleanedItems[0];
                }

                for (int i = 1; i < cleanedItems.Length; i++)
                {
                    item.SubItems[i].Text = cleanedItems[i];
                }

                fullPriorityList.Add(item);
                
            }
            priListFilled = true;
        }
        #endregion
        #region Background Worker
        /// <summary>
        /// If a load is already running, this request is dropped. Otherwise the loading icon is
        /// shown, the fill button is disabled, and the query and column flag are passed to the
        /// worker in an object array.
        /// </summary>
        private void FillFullList(string sql, bool singleColumn)
        {
            if (!filling)
            {
                filling = true;

                loadingIcon.Show(IconDisplay.SymbolType.Loading);
                fillBtn.Enabled = false;
                BackgroundWorker importFromFileWorker = new BackgroundWorker();
                importFromFileWorker.DoWork += new DoWorkEventHandler(worker_DoWork);
                importFromFileWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(worker_RunWorkerCompleted);
                importFromFileWorker.RunWorkerAsync(new object[] { sql, singleColumn });
            }
        }

        /// <summary>
        /// A list result replaces fullStdList and is shown. A string result is the error message
        /// from worker_DoWork. In both cases the icon, the button and the flag are reset before
        /// returning or throwing.
        /// </summary>
        void worker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Result is List<HSIItem>)
            {
                fullStdList = e.Result as List<HSIItem>;
                ShowList();
                loadingIcon.Hide();
                fillBtn.Enabled = true;
                filling = false;
            }
            else
            {
                loadingIcon.Hide();
                fillBtn.Enabled = true;
                filling = false;
                throw new Exception(e.Result.ToString());
            }
        }

        /// <summary>
        /// Runs off the UI thread and touches no controls. It builds the items from the query rows.
        /// A failure is passed back as the message string, so the completion handler can tell the
        /// two cases apart by type.
        /// </summary>
        void worker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var args = (object[])e.Argument;
                string sql = args[0] as string;
                bool singleColumn = (bool)args[1];

                List<HSIItem> items = new List<HSIItem>();

                DataTable results = Main.ADO().GetDataTable(sql);
                foreach (DataRow row in results.Rows)
                {
                    if (singleColumn)
                    {
                        var rowItems = row.ItemArray;
                        HSIItem item = new HSIItem();
                        item.Text = rowItems[0].ToString().Trim();
                        items.Add(item);
                    }
                    else
                    {
                        var rowItems = row.ItemArray;
                        HSIItem item = new HSIItem();
                        item.Text = rowItems[0].ToString();
                        item.SubItems[1].Text = rowItems[1].ToString().Trim();
                        items.Add(item);
                    }
                }
                
                e.Result = items;
            }
            catch (Exception ex)
            {
                e.Result = ex.Message;
            }
        }
        #endregion
    }
}

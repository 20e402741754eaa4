/*
 * A modal dialog that lists the saved detail-column lists for one detail report type, with Default
 * at the top, and lets the user pick one or create, copy, edit and delete lists. The constructor
 * maps the CfgItem to a report type, builds an HSIReport for the current user, fills the list and
 * preselects an item. New, Copy and Edit all end in handleColumnList, which shows a MultiListDlg
 * of allowed and chosen columns and saves the result through setList. Names for new lists come
 * from newColumnListName, and insertNewColumnList merges them into the list box. The caller reads
 * the pick with Selected after the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace JalleRio
  {
  public class DetailColumnDlg : Form
    {
    private Button btnOK;
    private Button btnCancel;
    private Label lblList;
    /// <summary>
    /// Index 0 holds Default and the stored names follow in sorted order; insertNewColumnList and
    /// lstX_SelectedIndexChanged both depend on that position.
    /// </summary>
    private ListBox lstX;
    private Panel pnlList;
    /// <summary>
    /// Stays DetailReports when the constructor gets a type other than the control, Pareto, DPU
    /// or OEE detail report key. In that case fillList shows only Default.
    /// </summary>
    private Retrieval.HSIReportType hsiRptType = JalleRio.Retrieval.HSIReportType.DetailReports;
    private Button btnDelete;
    private Button btnCopy;
    private Button btnEdit;
    private Button btnNew;
    private HSIADO ado = null;
    private HSICfg cfg = null;
    private HSIHIL hil = null;
    /// <summary>
    /// Report store for the current user. It supplies names and stored list text and is the first
    /// argument to the portal calls that save and delete lists.
    /// </summary>
    private Retrieval.HSIReport rpt = null;
    private CfgItem cfgItem; // reportcontroldetail, reportparetodetail, reportdpudetail or reportoeedetail
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Create DetailColumnDlg.
    /// </summary>
    /// <param name="detailType">Must be reportcontroldetail, reportparetodetail, reportdpudetail or reportoeedetail</param>
    public DetailColumnDlg(HSIADO hsiado, HSICfg config, HSIHIL hsihil, CfgItem detailType, string prompt, string title, string selected)
      {
      // Must run first, because fillList and selectItem write to lstX and the buttons that it
      // creates.
      InitializeComponent();
      ado = hsiado;
      cfg = config;
      hil = hsihil;
      cfgItem = detailType;
      switch (cfgItem)
        {
        case CfgItem.reportcontroldetail: hsiRptType = Retrieval.HSIReportType.ControlDetailCol; break;
        case CfgItem.reportparetodetail: hsiRptType = Retrieval.HSIReportType.ParetoDetailCol; break;
        case CfgItem.reportdpudetail: hsiRptType = Retrieval.HSIReportType.DPUDetailCol; break;
        case CfgItem.reportoeedetail: hsiRptType = Retrieval.HSIReportType.OEEDetailCol; break;
        }
      // Built before fillList, which asks it for the stored names of hsiRptType.
      rpt = new Retrieval.HSIReport(ado, cfg.GetTable(TableName.Hsirpt),
        Main.User().UserValue(UserItem.uID));
      fillList();
      // An empty prompt or title keeps the designer text.
      if (prompt.Length > 0)
        {
        lblList.Text = prompt;
        }
      if (title.Length > 0)
        {
        this.Text = title;
        }
      // Runs after fillList so the items to match are already in lstX.
      selectItem(selected);
      } // DetailColumnDlg

    /// <summary>
    /// Looks up the caller's name through WinFunctions and selects it if found. If nothing ends up
    /// selected, it falls back to item 0 (Default), so an item is selected whenever the list has
    /// items.
    /// </summary>
    private void selectItem( string selectedItem)
      {
      // select the item the caller wants selected
      int idx = WinFunctions.FindStringExactCaseSensitive(lstX, selectedItem);
      if (idx > -1)
        {
        lstX.SelectedIndex = idx;
        }

      // if nothing is selected, try again with the first item (default) selected
      if (lstX.SelectedItem == null && lstX.Items.Count > 0)
        {
        lstX.SelectedItem = lstX.Items[0];
        }
      } // selectItem
    private void fillList()
      {
      // add Default first
      lstX.Items.Add(JalleRio.Properties.Resources.Default);

      // add list items
      if (hsiRptType != Retrieval.HSIReportType.DetailReports)
        {
        // just list the lines for the detail report requested
        string[] s = rpt.GetNames(hsiRptType);
        // Sorted so that named lists appear in order below Default, the same order that
        // insertNewColumnList rebuilds.
        Array.Sort(s);
        foreach (string item in s)
          {
          lstX.Items.Add(item.Trim() // remove the newline that mysql appended
            );
          }
        }
      // Buttons start enabled or disabled by HIL visibility. Copy follows New because both create
      // a list.
      btnDelete.Enabled = hil.Visible(NameRef.hilHSICfgDelReport);
      btnNew.Enabled = hil.Visible(NameRef.hilHSICfgOpenNew);
      btnCopy.Enabled = btnNew.Enabled; // same function as New for right now
      btnEdit.Enabled = hil.Visible(NameRef.hilHSICfgCntrlTypeEdit);
      } // fillList

    /// <summary>
    /// Returns the selected list item object, which is a string in this dialog.
    /// </summary>
    public object Selected()
      {
      // returns null if nothing is selected    
      if (lstX.SelectedItem == null)
        return null;

      return lstX.SelectedItem;
      } // Selected

    /// <summary>
    /// Double-clicking accepts the item, as the OK button (DialogResult.OK) does.
    /// </summary>
    private void lstX_DoubleClick(object sender, EventArgs e)
      {
      DialogResult = DialogResult.OK;
      Close();
      } // lstX_DoubleClick

    private void btnNew_Click(object sender, EventArgs e)
      {
      if (HILWin.Passed(NameRef.hilHSICfgOpenNew))
        {
        // get a list name
        string colListName = string.Empty;
        // With readName empty, the chosen name differs from it, so handleColumnList saves it as a
        // new list and adds it to lstX.
        if (newColumnListName(ref colListName, ""))
          {
          handleColumnList(colListName, "");
          }
        }
      } // btnNew_Click

    /// <summary>
    /// Rebuilds lstX. It copies every name after Default, adds colListName only if absent, sorts,
    /// then re-adds Default and the names and selects colListName. Example: [Default, B, D] plus
    /// "C" gives [Default, B, C, D] with C at index 2 selected. Replacing an existing name adds no
    /// duplicate.
    /// </summary>
    private void insertNewColumnList( string colListName, string fileName)
      {
      List<string> space = new List<string>();
      for (int i = 1; i < lstX.Items.Count; i++)
        {
        space.Add(lstX.Items[i].ToString());
        }
      // add new column list to the list
      if (!space.Contains(colListName))
        {
        space.Add(colListName);
        }
      space.Sort();
      lstX.Items.Clear();
      // add Default back
      lstX.Items.Add(JalleRio.Properties.Resources.Default);
      foreach (string item in space)
        {
        lstX.Items.Add(item);
        }
      // select new item
      int idx = lstX.FindStringExact(colListName);
      if (idx != -1)
        {
        lstX.SelectedIndex = idx;
        }
      } // insertNewColumnList

    private void btnEdit_Click(object sender, EventArgs e)
      {
      // Holds at most one name. If it equals readName, handleColumnList treats the call as an edit
      // in place.
      List<string> list = selectedList();

      if (list.Count == 0)
        {
        noSelectionMsg();
        }
      else
        {
        if (HILWin.Passed(NameRef.hilHSICfgCntrlTypeEdit))
          {
          foreach (string item in list)
            {
            handleColumnList(item, item);
            } // foreach
          } // if HILWin.Passed...
        } // else
      } // btnEdit_Click

    private void btnCopy_Click(object sender, EventArgs e)
      {
      // At most one name, as in btnEdit_Click.
      List<string> list = selectedList();

      if (list.Count == 0)
        {
        noSelectionMsg();
        }
      else
        {
        if (HILWin.Passed(NameRef.hilHSICfgOpenNew))
          {
          foreach (string item in list)
            {
            // get a list name based on the item in the list
            string storeName = string.Empty;
            // The name prompt starts with the selected name. The copy reads its columns from item
            // and saves them under storeName, so copying Default starts from the default column
            // set.
            if (newColumnListName(ref storeName, item))
              {
              handleColumnList(storeName, item);
              }
            } // foreach
          } // if HILWin.Passed...
        } // else
      } // btnCopy_Click

    /// <summary>
    /// Edit or copy a column list
    /// </summary>
    /// <param name="storeName">name of the list to be saved</param>
    /// <param name="readName">if same as storeName this is an edit.
    /// If different, getText is called on readName and storeName indicates a new list</param>
    private void handleColumnList(string storeName, string readName) {
      // do all available values contain the list to be edited (left listbox)
      string columnVal = string.Empty;
      // Offered columns are every DDetailColumn that colOK allows for cfgItem and that has a
      // non-empty header. Each ListItem pairs the header text with the enum name.
      List<ListItem> avail = new List<ListItem>();
      foreach (DDetailColumn col in Enum.GetValues(typeof(DDetailColumn)))
        {
        // get the detail column header from its DetailColumn name
        if (colOK(cfgItem,col))
          {
          columnVal = HSIStrings.DetailColumnHeader(col, cfg);
          if (columnVal.Length > 0)
            {
            avail.Add(new ListItem(columnVal, col.ToString()));
            }
          }
        } // foreach DDetailColumn
      // get the list of selected columns (existing list or Default)
      // Default list depends on caller
      bool defaultSelection = readName == JalleRio.Properties.Resources.Default;
      List<string> sel = new List<string>();
      if (defaultSelection)
        {
        // Default has no stored text, so its columns come from the report's built-in default for
        // this detail type.
        sel = rpt.DefaultDetailColumns(cfgItem,cfg);
        }
      else
        {
        // Stored lists are pipe-separated column names, split back into one name per entry.
        string s = rpt.GetText(readName, hsiRptType, true);
        string[] items = HSIStrings.SplitPipes(s);
        foreach (string item in items)
          {
          sel.Add(item);
          }
        }

      // if the list name exists, editing, otherwise makeing a copy
      bool newList = storeName != readName;
      // edit list of columns dialog
      string title = this.Text + " - " + storeName;
      string prompt = string.Empty;
      // Holds the list's current columns as header and name pairs. Names whose header resolves to
      // empty are dropped here.
      List<ListItem> unSel = new List<ListItem>();
      foreach (string col in sel)
        {
        columnVal = HSIStrings.DetailColumnHeader(col, cfg);
        if (columnVal.Length > 0)
          {
          unSel.Add(new ListItem(columnVal, col));
          }
        }
      MultiListDlg mlDlg = new MultiListDlg(title, prompt, true, false, false, true, avail, unSel, true, true, false);
      mlDlg.ShowDialog();
      if (mlDlg.DialogResult == DialogResult.OK)
        {
        // On OK, sel is rebuilt from each chosen item's Data, which is the column name. On Cancel
        // nothing is saved.
        unSel = mlDlg.SelectedItems();
        sel = new List<string>();
        foreach (ListItem value in unSel)
          {
          sel.Add(value.Data().ToString());
          }
        if (setList(storeName, sel,newList))
          {
          // Only a successful save of a new name changes lstX. An edit keeps the same name, so the
          // list box needs no update.
          if (newList)
            {
            insertNewColumnList(storeName, "");
            }
          }
        }
      } // handleColumnList

    /// <summary>
    /// Returns false for columns that the given detail type excludes. Any column missing from its
    /// switch, and any CfgItem outside the four checked, returns true. For example, OEE excludes
    /// only ClassID and CatalogNumber, while control detail also excludes the cause and action
    /// columns.
    /// </summary>
    private bool colOK(CfgItem cType, DDetailColumn col)
      {
      if (cType == CfgItem.reportcontroldetail)
        {
        switch (col)
          {
          case DDetailColumn.LinkID: case DDetailColumn.CauseID: case DDetailColumn.ClassID:
          case DDetailColumn.Comment: case DDetailColumn.CauseCode: case DDetailColumn.CauseText: case DDetailColumn.ActionCode:
          case DDetailColumn.ActionText: case DDetailColumn.ActionStatus: case DDetailColumn.AssignedTo: case DDetailColumn.DueDate:
          case DDetailColumn.ClosedDate: case DDetailColumn.ClosedBy:
            return false;
          } // switch
        }
      else if (cType == CfgItem.reportparetodetail)
        {
        switch (col)
          {
          case DDetailColumn.CauseID: case DDetailColumn.ClassID: case DDetailColumn.CatalogNumber:
          case DDetailColumn.CauseCode: case DDetailColumn.CauseText: case DDetailColumn.ActionCode:
          case DDetailColumn.ActionText: case DDetailColumn.ActionStatus: case DDetailColumn.AssignedTo: case DDetailColumn.DueDate:
          case DDetailColumn.ClosedDate: case DDetailColumn.ClosedBy:
            return false;
          } // switch
        }
      else if (cType == CfgItem.reportoeedetail)
      {
        switch (col)
        {
          case DDetailColumn.ClassID: case DDetailColumn.CatalogNumber:
            return false;
        } // switch
      }
      else if (cType == CfgItem.reportdpudetail)
        {
        switch (col)
          {
          case DDetailColumn.LinkID: case DDetailColumn.CauseID: case DDetailColumn.CatalogNumber:
          case DDetailColumn.CauseCode: case DDetailColumn.CauseText: case DDetailColumn.ActionCode:
          case DDetailColumn.ActionText: case DDetailColumn.ActionStatus: case DDetailColumn.AssignedTo: case DDetailColumn.DueDate:
          case DDetailColumn.ClosedDate: case DDetailColumn.ClosedBy:
            return false;
          } // switch
        } // else
      return true;
      } // colOK

    /// <summary>
    /// Joins the column names with pipes and saves them through the portal with rpt, the name and
    /// hsiRptType. An empty returned string means success. Any other text shows UnableToSave for
    /// storeName and returns false, so the caller does not touch lstX.
    /// </summary>
    private bool setList(string storeName, List<string> list, bool newList)
      {
      string pipes = HSIStrings.AddPipes(list);
      object[] parms = { rpt, storeName, hsiRptType, pipes };
      string s = (string)Portal.PortalMethod(PortalName.pnHSIReportSetText, "fykoz", parms);
      if (s.Length != 0)
        {
        HSIMsg.Show( HSIStrings.GetResourceString(
          JalleRio.Properties.Resources.UnableToSave,storeName));
        return false;
        }
      return true;
      } // setList

    /// <summary>
    /// Asks for confirmation once. Each name is then deleted through the portal and removed from
    /// lstX only when the call returns true, so names that failed to delete stay listed.
    /// </summary>
    private void btnDelete_Click(object sender, EventArgs e)
      {
      // get selected value(s)
      List<string> list = selectedList();
      if (list.Count == 0)
        {
        noSelectionMsg();
        }
      else
        {
        if (HILWin.Passed(NameRef.hilHSICfgDelReport))
          {
          // make sure the user wants to delete these user list(s)
          if (HSIMsg.Show(ChartStr.DeleteReports, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.Yes)
            {
            foreach (string item in list)
              {
              object[] parms = { rpt, item, hsiRptType };
              bool b = (bool)Portal.PortalMethod(PortalName.pnHSIReport, "kvgdb", parms);
              if (b)
                {
                lstX.Items.Remove(lstX.Items[lstX.FindStringExact(item)]);
                }
              }
            }
          }
        }
      } // btnDelete_Click
    private void noSelectionMsg()
      {
      HSIMsg.Show(JalleRio.Properties.Resources.PleaseSelectItem);
      } // noSelectionMsg

    /// <summary>
    /// Returns zero or one name, because the designer leaves lstX in its default single selection.
    /// Callers loop over it anyway.
    /// </summary>
    private List<string> selectedList()
      {
      // get selected value(s)
      List<string> list = new List<string>();
      if (lstX.SelectedItem != null)
        {
        list.Add(lstX.SelectedItem.ToString());
        }
      return list;
      } // selectedList

    /// <summary>
    /// Prompts until a usable name is given and returns true with newName set. A name not yet in
    /// lstX is accepted. The name Default is rejected with a message and the prompt repeats. Any
    /// other existing name is accepted only if the user agrees to replace it. Cancel returns false.
    /// Example: typing " Q1 " gives "Q1". If Q1 already exists and the user answers No, the prompt
    /// reopens prefilled with "Q1".
    /// </summary>
    private bool newColumnListName(ref string newName, string oldName )
      {
      // OK to terminate loop?
      bool retVal = false;
      while (!retVal)
        {
        // get a name for the new list
        InputBoxDlg dlg = new InputBoxDlg(string.Empty, ChartStr.NewReportName, oldName, true, 40);
        dlg.ShowDialog();
        if (dlg.DialogResult == DialogResult.OK)
          {
          // Trimmed to match the trimmed names that fillList loads.
          newName = dlg.NewValue().Trim();
          // if OK is pressed, don't show old name again
          oldName = newName;
          if (lstX.FindStringExact(newName) == -1)
            {
            // new name doesn't already exist, OK to terminate loop
            retVal = true;
            }
          else if (newName == JalleRio.Properties.Resources.Default)
            {
            HSIMsg.Show(HSIStrings.GetResourceString(
              JalleRio.Properties.Resources.AlreadyExists,
              JalleRio.Properties.Resources.Default));
            retVal = false;
            }
          else
            {
            // hsiList already exists, as user if they want to replace as a new list
            retVal = HSIMsg.Show(HSIStrings.GetResourceString(
              JalleRio.Properties.Resources.ReplaceExisting,
              newName), MessageBoxButtons.YesNo) == DialogResult.Yes;
            }
          } // if (dlg.DialogResult
        else
          {
          return false;
          }
        } // while (!retVal)
      return true;
      } // newColumnListName

    /// <summary>
    /// Default (index 0) cannot be edited or deleted. Any other index, including -1, enables both
    /// buttons regardless of what fillList set, so the click handlers check HILWin.Passed again and
    /// handle an empty selection.
    /// </summary>
    private void lstX_SelectedIndexChanged(object sender, EventArgs e)
      {
      btnEdit.Enabled = lstX.SelectedIndex != 0; // can't edit Default
      btnDelete.Enabled = btnEdit.Enabled;
      } // lstX_SelectedIndexChanged

      /// <summary>
      /// Disposes designer components and then the form.
      /// </summary>
      protected override void Dispose(bool disposing)
        {
        if (disposing && (components != null))
          {
          components.Dispose();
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
      this.btnOK = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.lblList = new System.Windows.Forms.Label();
      this.lstX = new System.Windows.Forms.ListBox();
      this.pnlList = new System.Windows.Forms.Panel();
      this.btnDelete = new System.Windows.Forms.Button();
      this.btnCopy = new System.Windows.Forms.Button();
      this.btnEdit = new System.Windows.Forms.Button();
      this.btnNew = new System.Windows.Forms.Button();
      this.pnlList.SuspendLayout();
      this.SuspendLayout();
      // 
      // btnOK
      // 
      this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.btnOK.Location = new System.Drawing.Point(15, 237);
      this.btnOK.Name = "btnOK";
      this.btnOK.Size = new System.Drawing.Size(87, 28);
      this.btnOK.TabIndex = 2;
      this.btnOK.Text = "OK";
      this.btnOK.UseVisualStyleBackColor = true;
      // 
      // btnCancel
      // 
      this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(459, 237);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(87, 28);
      this.btnCancel.TabIndex = 4;
      this.btnCancel.Text = "Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      // 
      // lblList
      // 
      this.lblList.AutoSize = true;
      this.lblList.Location = new System.Drawing.Point(15, 9);
      this.lblList.Name = "lblList";
      this.lblList.Size = new System.Drawing.Size(161, 13);
      this.lblList.TabIndex = 0;
      this.lblList.Text = "Select a report from the list";
      // 
      // lstX
      // 
      this.lstX.FormattingEnabled = true;
      this.lstX.Location = new System.Drawing.Point(15, 25);
      this.lstX.Name = "lstX";
      this.lstX.Size = new System.Drawing.Size(429, 199);
      this.lstX.TabIndex = 1;
      this.lstX.SelectedIndexChanged += new System.EventHandler(this.lstX_SelectedIndexChanged);
      this.lstX.DoubleClick += new System.EventHandler(this.lstX_DoubleClick);
      // 
      // pnlList
      // 
      this.pnlList.Controls.Add(this.btnDelete);
      this.pnlList.Controls.Add(this.btnCopy);
      this.pnlList.Controls.Add(this.btnEdit);
      this.pnlList.Controls.Add(this.btnNew);
      this.pnlList.Controls.Add(this.lblList);
      this.pnlList.Controls.Add(this.lstX);
      this.pnlList.Location = new System.Drawing.Point(0, 0);
      this.pnlList.Name = "pnlList";
      this.pnlList.Size = new System.Drawing.Size(562, 231);
      this.pnlList.TabIndex = 0;
      // 
      // btnDelete
      // 
      this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnDelete.Location = new System.Drawing.Point(459, 154);
      this.btnDelete.Name = "btnDelete";
      this.btnDelete.Size = new System.Drawing.Size(87, 28);
      this.btnDelete.TabIndex = 5;
      this.btnDelete.Text = "Delete";
      this.btnDelete.UseVisualStyleBackColor = true;
      this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
      // 
      // btnCopy
      // 
      this.btnCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnCopy.Location = new System.Drawing.Point(459, 111);
      this.btnCopy.Name = "btnCopy";
      this.btnCopy.Size = new System.Drawing.Size(87, 28);
      this.btnCopy.TabIndex = 4;
      this.btnCopy.Text = "Copy...";
      this.btnCopy.UseVisualStyleBackColor = true;
      this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
      // 
      // btnEdit
      // 
      this.btnEdit.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnEdit.Location = new System.Drawing.Point(459, 69);
      this.btnEdit.Name = "btnEdit";
      this.btnEdit.Size = new System.Drawing.Size(87, 28);
      this.btnEdit.TabIndex = 3;
      this.btnEdit.Text = "Edit...";
      this.btnEdit.UseVisualStyleBackColor = true;
      this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
      // 
      // btnNew
      // 
      this.btnNew.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.btnNew.Location = new System.Drawing.Point(459, 25);
      this.btnNew.Name = "btnNew";
      this.btnNew.Size = new System.Drawing.Size(87, 28);
      this.btnNew.TabIndex = 2;
      this.btnNew.Text = "New...";
      this.btnNew.UseVisualStyleBackColor = true;
      this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
      // 
      // DetailColumnDlg
      // 
      this.AcceptButton = this.btnOK;
      this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(562, 277);
      this.Controls.Add(this.pnlList);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnOK);
      this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DetailColumnDlg";
      this.ShowInTaskbar = true;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
      this.Text = "Select Report";
      this.pnlList.ResumeLayout(false);
      this.pnlList.PerformLayout();
      this.ResumeLayout(false);

        } //InitializeComponent

      #endregion
    } // DetailColumnDlg
  } // namespace JalleRio

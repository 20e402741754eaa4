/*
 * Runs a modal Windows Forms dialog that lists SPC standards, SPC process specs, DMS part/process
 * standards or DMS processes in a StdSelectorControl, and lets the user edit, create, duplicate,
 * delete, batch delete, print to a text file and find items with no data. The constructor turns
 * the StdType into the spc and dmsProc flags plus indexUDL, and InitForm loads the database object
 * and configuration that the handlers below rely on. Those three values then pick the fill type,
 * the editor form, the table, the columns and the delete routine in each handler. tryStdDlg is the
 * shared path for edit, new and duplicate: it asks for a unique key, checks edit rights, builds an
 * SPCStandard or DMSStandard, shows the matching editor and returns a tuple the caller uses to
 * update the list. Deletions go through CleanupSPC or CleanupDMS, and a row leaves the selector
 * only when that call returns true.
 */
namespace JalleRio
{
    using System;
    using System.Drawing;
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Data;
    using System.Diagnostics;
    using System.Collections.Generic;
    using System.IO;
    using JalleRio.Retrieval.Data.Models;
    using System.Linq;

    /// <summary>
    /// Dialog to select, edit, create and delete standards.
    /// </summary>
    public class PickStdDlg : System.Windows.Forms.Form
    {
        /// <summary>
        /// What type of standard selector is needed
        /// </summary>
        public enum StdType
        {
            /// <summary>
            /// SPC Standard which does not have a process
            /// </summary>
            SPCPartno,
            /// <summary>
            /// DMS Standard which has a partnumber and process
            /// </summary>
            DMSPartno,
            /// <summary>
            /// DMS Standard which only has a process
            /// </summary>
            DMSProc,
            /// <summary>
            /// A variable process specification
            /// </summary>
            ProcessSpec
        }

        private System.Windows.Forms.HelpProvider helpProvider;

        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Button btnNew;
        private System.Windows.Forms.Button btnCopy;
        private System.Windows.Forms.Button btnDeleteRange;
        private System.Windows.Forms.Button btnPrintRange;
        private System.Windows.Forms.Button btnDelete;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Database access object taken from Main in InitForm; every query, count and standard
        /// object in this dialog is built on it, so no handler can run before InitForm.
        /// </summary>
        private HSIADO ado;
        /// <summary>
        /// Either the default configuration or one opened for the configID passed to the
        /// constructor; table names, part and process labels, the new-item length limit and the
        /// cost precision all come from it.
        /// </summary>
        private HSICfg cfg;
        /// <summary>
        /// True for SPCPartno and ProcessSpec. Most methods test spc first, then dmsProc, and fall
        /// through to the DMS part/process branch when both are false.
        /// </summary>
        private bool spc;
        /// <summary>
        /// True only for the DMSProc type, where each list row is a process with no part number and
        /// the process name sits in the first column.
        /// </summary>
        private bool dmsProc;
        /// <summary>
        /// Stays -1 for both DMS types because only the SPC branch of the constructor assigns it;
        /// for SPC, 0 means base standards and a value above 0 means process specs, which changes
        /// the fill type, the editor defaults, the printed columns and the queries.
        /// </summary>
        private int indexUDL = -1;
        /// <summary>
        /// Message shown by Edit, Duplicate and Delete when the selector has no selected row.
        /// </summary>
        private string noItemSelected = JalleRio.Properties.Resources.PleaseSelectItem;
        /// <summary>
        /// Configured part label, used in the title, in the header of printed lists and in several
        /// messages.
        /// </summary>
        private string partLbl;
        /// <summary>
        /// Configured process label, used when prompting for a new process name.
        /// </summary>
        private string procLbl;

        /// <summary>
        /// List control holding the standards; PartNumber, Process and the range handlers all read
        /// its rows, and the delete paths remove rows from it.
        /// </summary>
        private StdSelectorControl stdSelector;		// Needed for VStat
        private Button closeBtn;
        /// <summary>
        /// Hidden and disabled in InitForm when the dialog shows process specs.
        /// </summary>
        private Button btn_FindNoData;

        /// <summary>
        /// Dialog Pick standard dialog constructor. Not
        /// allowed to have blank partnumber or process
        /// fields.
        /// </summary>
        public PickStdDlg(StdType type, int indexUdl = 0, string configID = null)
        {
            // Must run first: InitForm reads stdSelector and btn_FindNoData and rewrites the title
            // text that the designer sets to "Select [PN]".
            InitializeComponent();

            // Called once per dialog, before any of the delete handlers below can reach CleanupSPC
            // or CleanupDMS.
            Cleanup.InitAudit();
            // All four StdType values are handled, so the two flags are set on every path; for
            // example DMSProc gives spc false and dmsProc true, while DMSPartno gives both false.
            switch (type)
            {
                case StdType.SPCPartno:
                // ProcessSpec shares the SPC branch and differs only by the indexUdl the caller
                // passes; with the default of 0 it behaves exactly like SPCPartno.
                case StdType.ProcessSpec:
                    {
                        // indexUDL = 0 is for base SPC Standards.
                        //          > 0 is for specs in the UDL
                        this.indexUDL = indexUdl;
                        spc = true;
                        dmsProc = false;
                        break;
                    }
                // Neither flag set means the DMS part number plus process mode; indexUDL keeps its
                // -1 field default here.
                case StdType.DMSPartno:
                    {
                        spc = false;
                        dmsProc = false;
                        break;
                    }
                case StdType.DMSProc:
                    {
                        spc = false;
                        dmsProc = true;
                        break;
                    }
            }

            // Runs after the switch because InitForm reads spc, dmsProc and indexUDL to pick the
            // title text and fill type.
            InitForm(configID);
        }

        /// <summary>
        /// Connects the dialog to the database and configuration, fixes the title and fills the
        /// selector for the chosen mode. With a configID a separate HSICfg is built from that ID,
        /// Main.DB and Main.Paths; without one the shared Main configuration is used. The same
        /// mode-to-fill-type mapping is repeated in RefreshStds, so the two must be changed
        /// together.
        /// </summary>
        private void InitForm(string configID)
        {
            // Set before cfg because the alternate HSICfg constructor below takes this object.
            ado = Main.ADO();
            /// CfgName - Allows you to have another database named configuration to be used instead of the Default one.
            if (configID != null)
            {
                cfg = new HSICfg(ado, configID, Main.DB, Main.Paths);
            }
            else
            {
                cfg = Main.Config();
            }

            /// Get Part Labels and such
            partLbl = cfg.GetStr(CfgItem.partlabel);
            /// Get Process Labels
            procLbl = cfg.GetStr(CfgItem.proclabel);

            // Only the DMS process mode puts the process label in the title; the other three modes
            // use the part label, so "Select [PN]" becomes "Select " followed by that label.
            if (!dmsProc)
            {
                /// Set Title
                this.Text = this.Text.Replace("[PN]", partLbl);
            }
            else
            {
                /// Set Title
                this.Text = this.Text.Replace("[PN]", cfg.GetStr(CfgItem.proclabel));
            }

            /// Get User
            string user = Main.User().UserValue(UserItem.Init);
            StdSelectorControl.FillType fillType;

            // Mode to fill type: spc with indexUDL 0 gives SPCPartno, spc with any other indexUDL
            // gives ProcessSpec, neither flag gives DMSPartnoProc, and the remaining case,
            // dmsProc, gives DMSProc.
            if (spc && indexUDL == 0)
            {
                fillType = StdSelectorControl.FillType.SPCPartno;
            }
            else if (spc && indexUDL != 0)
            {
                fillType = StdSelectorControl.FillType.ProcessSpec;
                // The find-with-no-data action is turned off only for process specs.
                btn_FindNoData.Visible = false;
                btn_FindNoData.Enabled = false;
            }
            else if (!spc && !dmsProc)
            {
                fillType = StdSelectorControl.FillType.DMSPartnoProc;
            }
            else
            {
                fillType = StdSelectorControl.FillType.DMSProc;
            }
            // PartNumber and Process read only the first entry of GetSelection, so the selector is
            // kept to one row at a time.
            stdSelector.MultiSelect = false;	// Need this mostly for VStat
            // indexUDL is passed for all modes, including -1 for the DMS ones.
            stdSelector.FillControl(ado, cfg, fillType, user, this.indexUDL);
            // Double-clicking a row runs the same handler as the Edit button, which is also the
            // dialog's AcceptButton.
            stdSelector.LV.DoubleClick += new System.EventHandler(this.btnEdit_Click);

            // Range delete is turned off for DMS processes, leaving the single Delete button as
            // the way to remove a process.
            if (dmsProc)
            {
                btnDeleteRange.Enabled = false;
            }
        }

        /// <summary>
        /// Select item from list and scroll to show it
        /// </summary>
        public void SelectItem(string col1, string col2 = null)
        {
            // Passes through to the selector, which chooses the matching row and scrolls it into
            // view.
            stdSelector.SelectItem(col1, col2);
        }

        /// <summary>
        /// Return partnumber of selected row.
        /// </summary>
        public string PartNumber()
        {
            // Returns the first column of the first selected row, or an empty string when nothing
            // is selected; in the DMS process mode and the process-spec mode that column holds the
            // process rather than a part number.
            if (stdSelector.SelectedCount > 0)
            {
                return stdSelector.GetSelection()[0].Item1;
            } else
                return "";
        }

        /// <summary>
        /// Public method returning process.
        /// </summary>
        public string Process()
        {
            // Process specs and DMS processes keep their key in the first column, so the key comes
            // back through PartNumber; otherwise the second column of the first selected row is
            // returned, or an empty string when nothing is selected.
            if ((spc && indexUDL > 0) || dmsProc)
            {
                return PartNumber();
            }
            else if (stdSelector.SelectedCount > 0)
            {
                return stdSelector.GetSelection()[0].Item2;
            } else 
                return "";
        }

        #region Change Events

        /// <summary>
        /// Opens the selected standard in its editor. Only the SPC modes write a result back to the
        /// list, replacing the second column of the selected row with the description returned by
        /// tryStdDlg.
        /// </summary>
        private void btnEdit_Click(object sender, System.EventArgs e)
        {
            if (stdSelector.SelectedCount == 0)
            {
                HSIMsg.Show(noItemSelected);
            }
            else
            {
                Tuple<string, string> newStd;
                bool addpriority;
                // isNew and copy are both false, so tryStdDlg skips the key prompts and goes
                // straight to the rights check and the editor; its true/false result is not used
                // here.
                tryStdDlg(false, false, out newStd, out addpriority);
                // newStd is null when the user cancels, so the row is touched only after an OK;
                // DMS edits leave the displayed row as it was.
                if (spc && newStd != null)
                {
                    stdSelector.UpdateSelectedItem(null, newStd.Item2);
                }
            }
            // Focus goes back to the list whether or not the edit went through.
            stdSelector.Focus();
        }

        /// <summary>
        /// Create, edit, or copy a new standard
        /// </summary>
        /// <param name="isNew">True to create new standard</param>
        /// <param name="copy">True to copy standard data</param>
        /// <param name="newStd">Returns tuple for new std to add or update</param>
        /// <param name="addpriority">Returns true if standard needs to be added to priority files</param>
        /// <returns>false if user cancels</returns>
        public bool tryStdDlg(bool isNew, bool copy, out Tuple<string, string> newStd, out bool addpriority)
        {
            // Both outputs are cleared first; newStd is set only after the editor returns OK, so
            // each false return leaves it null, while addpriority may already have been set by a
            // key prompt before a later cancel.
            newStd = null;
            addpriority = false;

            // Taken from the current selection even for a plain New, where it is used only to load
            // a standard that is then replaced; with no selection it is an empty string.
            string part = PartNumber();
            if (!string.IsNullOrEmpty(part))
            {
                part = part.Trim();
            }
            string newPart = null;

            // In process-spec and DMS process modes this is the same value as part, because
            // Process returns PartNumber there.
            string proc = Process();
            if (!string.IsNullOrEmpty(proc))
            {
                proc = proc.Trim();
            }
            string newProc = null;
            #region Create new SPC or DMS Standard
            // Key prompts for New and Duplicate. Each mode loops on its prompt until the entered
            // key is not found by alreadyExists, shows an exists message for each clash, and
            // returns false as soon as the prompt is cancelled.
            if (isNew)
            {
                if (spc)
                {
                    // The true argument selects the SPC form of the new part number prompt.
                    NewPartnoDlg dlg = new NewPartnoDlg(ado, cfg, true);
                    // Process specs do not offer the add-to-priority choice.
                    if (indexUDL > 0)
                    {
                        dlg.ShowAddPriority = false;
                    }
                    // Duplicate starts the prompt with the source part number, so the user only
                    // has to change it.
                    if (copy == true)
                    {
                        dlg.PartNumber = part;
                    }

                    // The same dialog instance is shown again after a clash, so what the user
                    // typed is kept; for example entering an existing part shows the message and
                    // reopens the prompt with that part still filled in.
                    bool loop = true;
                    while (loop)
                    {
                        dlg.ShowDialog();
                        if (dlg.DialogResult == DialogResult.OK)
                        {
                            newPart = dlg.PartNumber;
                            // Read on each OK, so the value left at the end reflects the accepted
                            // key.
                            addpriority = dlg.AddToPriority();
                            if (alreadyExists(newPart, null))
                            {
                                HSIMsg.Show(HSIStrings.GetResourceString(JalleRio.Properties.Resources.ItemAlreadyExists, partLbl, newPart));
                            }
                            else
                            {
                                loop = false;
                            }
                        }
                        else
                            return false;
                    }
                }
                else if (dmsProc)
                {
                    // The localized new-item text with the process label is used as both title and
                    // prompt of the input box; the maximum length comes from the NewItemMaxLen
                    // setting.
                    string hdr = HSIStrings.GetResourceString(JalleRio.Properties.Resources.NewItem, procLbl);
                    // Duplicate starts from the selected process name, a plain New from an empty
                    // box.
                    string def = copy ? proc : "";
                    InputBoxDlg ibdlg = new InputBoxDlg(hdr, hdr, def, true, cfg.GetInt(CfgItem.NewItemMaxLen));
                    bool loop = true;
                    while (loop)
                    {
                        ibdlg.ShowDialog();
                        if (ibdlg.DialogResult == DialogResult.OK)
                        {
                            // Trimmed before the exists check and before it becomes the new
                            // process name.
                            newProc = ibdlg.NewValue().Trim();
                            if (alreadyExists(null, newProc))
                            {
                                HSIMsg.Show(HSIStrings.GetResourceString(JalleRio.Properties.Resources.ItemAlreadyExists, partLbl, newProc));
                            }
                            else
                            {
                                loop = false;
                            }
                        }
                        else
                            return false;
                    }
                }
                else
                {
                    // The false argument selects the DMS form of the prompt, which has both a part
                    // number and a process field.
                    NewPartnoDlg dlg = new NewPartnoDlg(ado, cfg, false);
                    if (copy == true)
                        dlg.PartNumber = part;
                    // The process field is filled from the selection for New as well as Duplicate;
                    // only the part number depends on copy.
                    dlg.Process = proc;
                    bool loop = true;
                    while (loop)
                    {
                        dlg.ShowDialog();
                        if (dlg.DialogResult == DialogResult.OK)
                        {
                            newPart = dlg.PartNumber;
                            newProc = dlg.Process;
                            addpriority = dlg.AddToPriority();
                            if (alreadyExists(newPart, newProc))
                            {
                                // Part number and process are joined with one space in the clash
                                // message.
                                HSIMsg.Show(HSIStrings.GetResourceString(JalleRio.Properties.Resources.ItemAlreadyExists, partLbl, newPart + " " + newProc));
                            }
                            else
                            {
                                loop = false;
                            }
                        }
                        else
                            return false;
                    }
                }
            }

            #endregion

            // A new standard opens editable. For an existing one the ModifySpecifications right
            // decides; without it the user is asked whether to open it read-only, and choosing the
            // second button ends the call with false.
            bool readOnly;
            if (isNew == true)
            {
                readOnly = false;
            }
            else
            {
                readOnly = !HILWin.Passed(HILType.ModifySpecifications);
                if (readOnly)
                {
                    if (HSIMsg.ShowTwoButton(DlgStr.StdNoEditRights,
                        DlgStr.BtnYes, DlgStr.BtnNo, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1) == 2)
                        return false;
                }
            }

            // User initials, passed to the SPC editor and to the priority list.
            string user = Main.User().UserValue(UserItem.Init);
            #region PickStdDlg
            SPCStandard spcStd = null;
            DMSStandard dmsStd = null;
            Form stdDlg;

            // Builds the standard object and editor for the mode. Each branch first loads the
            // selected standard; for New that object is replaced by a blank one, while for
            // Duplicate the loaded values stay and only the key is changed to the new one.
            if (spc)
            {
                // Loaded by part number and indexUDL as a string, the key SPC standards use within
                // a given index.
                spcStd = new SPCStandard(ado, cfg, part, indexUDL.ToString());
                if (isNew == true)
                {
                    if (copy == false)
                    {
                        // The boolean marks a blank process spec when indexUDL is above 0; the
                        // index is then copied onto the new object.
                        spcStd = new SPCStandard(ado, cfg, indexUDL > 0);
                        spcStd.IndexUDL = indexUDL.ToString();
                    }
                    // Set for New and Duplicate alike, so a duplicate opens with the source's
                    // values under the new part number.
                    spcStd.PartNo = newPart;
                }
                stdDlg = new VStdDlg(ado, cfg, user, spcStd);
                ((VStdDlg)stdDlg).ReadOnly = readOnly;
            }
            else if (dmsProc)
            {
                // Loaded by the selected process name.
                dmsStd = new DMSStandard(ado, cfg, proc);
                // Handed to EditDProcDlg: the selected name when editing or duplicating, and an
                // empty string for a brand-new process.
                string oldProc = proc;
                if (isNew == true)
                {
                    if (copy == false)
                    {
                        // Blank DMS process object; the true argument distinguishes it from the
                        // blank part/process standard built at the DMS standard branch.
                        dmsStd = new DMSStandard(ado, cfg, true);
                        oldProc = "";
                    }
                    dmsStd.Process = newProc;
                }
                stdDlg = new EditDProcDlg(dmsStd, isNew, readOnly, cfg, oldProc);
            }
            else
            {
                // Loaded by the selected part number and process pair.
                dmsStd = new DMSStandard(ado, cfg, part, proc);
                if (isNew == true)
                {
                    // Blank DMS part/process standard; its new key is assigned on the next two
                    // lines for New and Duplicate.
                    if (copy == false)
                        dmsStd = new DMSStandard(ado, cfg, false);
                    dmsStd.PartNo = newPart;
                    dmsStd.Process = newProc;
                }
                stdDlg = new EditDStdDlg(cfg, dmsStd, isNew, readOnly);
            }

            // Modal; nothing below runs until the editor closes.
            DialogResult result = stdDlg.ShowDialog();
            // On OK the tuple handed back to the caller is built for the mode. For SPC and DMS
            // standards Item1 is newPart, which stays null when editing an existing standard;
            // btnEdit reads only Item2.
            if (result == DialogResult.OK)
            {
                string desc = "";
                if (spc)
                {
                    // The standard is loaded again by its own key before its Description is read,
                    // so the tuple carries the description as the database holds it after the
                    // editor closes.
                    spcStd.Load(spcStd.PartNo, spcStd.IndexUDL);
                    desc = spcStd.Description;
                    newStd = Tuple.Create<string, string>(newPart, desc);
                }
                else if (dmsProc)
                {
                    // DMS processes have no part number, so Item1 is empty and the process name
                    // travels in Item2.
                    newStd = Tuple.Create<string, string>("", dmsStd.Process);
                }
                else
                {
                    // For DMS standards the second column shown is the process, so desc takes the
                    // process name.
                    desc = dmsStd.Process;
                    newStd = Tuple.Create<string, string>(newPart, desc);
                }
                // addpriority can only become true in the New and Duplicate prompts, so plain
                // edits never add to the priority list here.
                if (addpriority)
                {
                    // The spc flag tells the priority list which kind of standard newPart is.
                    HSIPriority.AddItem(ado, cfg, user, newPart, desc, spc);
                }
                return true;
            }
            else
            {
                return false;
            }
            #endregion
        }

        /// <summary>
        /// Checks the database for a key in the current mode: DMS processes are looked up by
        /// process alone, SPC standards by part number within the current indexUDL, and DMS
        /// standards by the part number and process pair. The argument that a mode does not use is
        /// ignored, so callers may pass null for it.
        /// </summary>
        private bool alreadyExists(string part, string process)
        {
            if (dmsProc)
            {
                return DMSStandard.ProcessExists(ado, cfg, process);
            }
            else
            {
                if (spc)
                {
                    return SPCStandard.Exists(ado, cfg, part, indexUDL);
                }
                else
                {
                    return DMSStandard.Exists(ado, cfg, part, process);
                }
            }
        }

        /// <summary>
        /// Starts the create path with copy off, so the prompts and editor start empty.
        /// </summary>
        private void btnNew_Click(object sender, EventArgs e)
        {
            CreateStd(false);
        }

        /// <summary>
        /// Duplicates the selected standard under a new key entered by the user.
        /// </summary>
        private void btnCopy_Click(object sender, EventArgs e)
        {
            if (stdSelector.SelectedCount == 0)
            {
                HSIMsg.Show(noItemSelected);
            }
            else
            {
                // The copy goes ahead only when the selected source is still found in the
                // database; if it is not, nothing happens and no message is shown.
                if (alreadyExists(PartNumber(), Process()))
                {
                    CreateStd(true);
                }
            }
        }

        /// <summary>
        /// Shared by New and Duplicate. It runs only when the AddSpecification right passes, calls
        /// tryStdDlg in create mode, then adds the returned key to the selector, selects it and
        /// gives the list focus.
        /// </summary>
        private void CreateStd(bool copy)
        {
            if (HILWin.Passed(HILType.AddSpecification) == true)
            {
                Tuple<string, string> newStd;
                bool addpriority;
                if (tryStdDlg(true, copy, out newStd, out addpriority))
                {
                    // For a DMS process the name arrives in Item2 and is placed in the first
                    // column with an empty second column.
                    if (dmsProc)
                    {
                        stdSelector.AddItem(newStd.Item2, "", addpriority);
                    }
                    else
                    {
                        // Part number, or part number with description or process, depending on
                        // the mode, plus the priority flag returned by the prompt.
                        stdSelector.AddItem(newStd.Item1, newStd.Item2, addpriority);
                    }
                    stdSelector.SelectItem(newStd.Item1, newStd.Item2);
                    stdSelector.Focus();
                }
            }
        }

        #endregion

        #region Range Print/Delete

        /// <summary>
        /// Lets the user pick several rows of the selector and delete those standards, optionally
        /// with their data. The stricter of the DeleteSpec and DeleteData rights must pass first.
        /// Only SPC and DMS part/process standards reach this handler, since InitForm disables the
        /// button for DMS processes.
        /// </summary>
        private void btnDeleteRange_Click(object sender, EventArgs e)
        {
            if (HILWin.PassedStrictest(HILType.DeleteSpec, HILType.DeleteData) == false)
                    return; // Auto Aborts if not allowed

            // The two delete options the dialog shows: standard and data, or standard only; the
            // default comes from SysAdmin.DeleteOpt.
            List<string> modifiable = new List<string>(new string[] { SysAdmin.StdAndData, SysAdmin.StdOnly });
            string defaultOpt = SysAdmin.DeleteOpt;
            // The selection dialog is built over the selector's own list view, so the indices it
            // returns refer to rows of stdSelector.LV.
            MultSelDlg dlg = new MultSelDlg(stdSelector.LV, SysAdmin.DeleteStd, partLbl, JalleRio.Properties.Resources.Delete,
                modifiable, defaultOpt, false);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                bool deldata = (dlg.OptionSelected() == 1);		// Passed code to cleanupXXX, if 1 then delete data.
                // Row indices chosen in the dialog; an empty list skips the delete loop but still
                // refreshes the selector.
                List<int> sel = dlg.SelectedItems();
                if (sel.Count > 0)
                {
                    Cursor = Cursors.WaitCursor;
                    // Walking from the last chosen index keeps the indices not yet visited
                    // pointing at the same rows after RemoveItem, provided the chosen indices rise
                    // through the list; for example with rows 2 and 5 chosen, removing row 5 first
                    // leaves row 2 where it was.
                    for (int i = sel.Count - 1; i >= 0; i--)
                    {
                        int index = sel[i];
                        // Both columns are read and trimmed; the SPC branch uses only the first,
                        // the DMS branch uses both as part number and process.
                        string part = stdSelector.LV.Items[index].SubItems[0].Text.Trim();
                        string proc = stdSelector.LV.Items[index].SubItems[1].Text.Trim();
                        if (spc)
                        {
                            // The two booleans are true for the first call of the batch (i equal
                            // to the last index) and for the final call (i equal to 0); with three
                            // rows the pairs go (true, false), (false, false), (false, true), and
                            // a single row gets (true, true), as in the single Delete handler.
                            if (CleanupSPC.DeleteStd(part, indexUDL, deldata, i == (sel.Count - 1), i == 0))
                            {
                                // The row leaves the selector only when the delete routine reports
                                // success, so a failed delete stays visible.
                                stdSelector.RemoveItem(index);
                            }
                        }
                        else // DMS Std
                        {
                            if (CleanupDMS.DeleteStd(part, proc, deldata, i == (sel.Count - 1), i == 0))
                            {
                                stdSelector.RemoveItem(index);
                            }
                        }
                    }
                    // The wait cursor is restored after the loop.
                    Cursor = Cursors.Default;
                }
            }
            // Runs whether the dialog was accepted or cancelled.
            stdSelector.Refresh();
            stdSelector.Invalidate();
        }

        // Prints selected standards to a text file and opens the file.
        private void btnPrintRange_Click(object sender, EventArgs e)
        {
            // Writes the chosen standards as tab-separated text with a dated header line and a
            // column header row to a temporary .txt file, then opens it. Each row is fetched again
            // from the mode's table by its key, so values come from the database rather than the
            // list. Runs only when the SpecificationReport right passes.
            if (HILWin.Passed(HILType.SpecificationReport) == false)
                return; // Auto Aborts if not allowed

            // Short tag for the mode, passed to the selection dialog and matching the temp file
            // prefix chosen below.
            string defaultAppendTag;
            if (spc)
            {
                defaultAppendTag = indexUDL == 0 ? "VSTDS" : "VPROC";
            }
            else
            {
                defaultAppendTag = dmsProc ? "DPROC" : "DSTDS";
            }
            MultSelDlg dlg = new MultSelDlg(stdSelector.LV, SysAdmin.PrintStd, partLbl,
                DlgStr.SendToNotePad, defaultAppendTag);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                List<int> sel = dlg.SelectedItems();
                if (sel.Count > 0)
                {
                    List<string> cols = getStdDisplayColumns();
                    string crlf = HSIStrings.CrLf();
                    // The header line carries the current short date and short time, followed by a
                    // blank line.
                    string text = HSIStrings.GetResourceString(SysAdmin.StdListHdr,
                        DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString()) + crlf + crlf;

                    string table;
                    string tempPrefix;

                    // Table and temp file prefix for the mode: DMS processes, SPC specifications
                    // for both base standards and process specs, or DMS standards.
                    if (dmsProc)
                    {
                        table = cfg.GetTable(TableName.DMSProcesses);
                        tempPrefix = "DPROC";
                    }
                    else if (spc)
                    {
                        table = cfg.GetTable(TableName.SPCSpecifications);
                        tempPrefix = indexUDL == 0 ? "VSTDS" : "VPROC";
                    }
                    else
                    {
                        table = cfg.GetTable(TableName.DMSStandard);
                        tempPrefix = "DSTDS";
                    }

                    // getStdHeader and getStdInfo use the same column list and the same skip rule,
                    // so each data line lines up under the header.
                    text += getStdHeader(cols, table) + crlf;

                    // Rows are printed in the order the dialog returned them.
                    for (int i = 0; i < sel.Count; i++)
                    {
                        int row = sel[i];
                        // Items[row].Text is the first column: the process name in DMS process
                        // mode, otherwise the part number.
                        string part = stdSelector.LV.Items[row].Text.Trim();
                        string proc = dmsProc ? "" : stdSelector.LV.Items[row].SubItems[1].Text.Trim();
                        string where;
                        // Key filter for one row. For example SPC part AB at indexUDL 0 gives
                        // PARTNO = 'AB' AND INDEXUDL = '0', and DMS part AB with process P1 gives
                        // PARTNO = 'AB' AND PROCESS = 'P1'; text values pass through ado.FixQuotes
                        // before being placed in quotes.
                        if (dmsProc)
                        {
                            where = "PROCESS = '" + ado.FixQuotes(part) + "'";
                        }
                        else
                        {
                            where = "PARTNO = '" + ado.FixQuotes(part);
                            where += spc ? "' AND INDEXUDL = '" + indexUDL.ToString() + "'" :
                                "' AND PROCESS = '" + ado.FixQuotes(proc) + "'";
                        }
                        DataTable dt = ado.GetDataTable("Select * from " + table + " Where " + where);
                        // Exactly one matching row is printed; zero or several rows produce a line
                        // ending in "was not found." with the part number, plus the process for
                        // DMS standards.
                        if (dt.Rows.Count == 1)
                        {
                            text += getStdInfo(cols, dt.Rows[0]) + crlf;
                        }
                        else
                        {
                            // Shouldn't get here, but we are checking anyway
                            text += part.Trim();
                            if (!spc && !dmsProc) { text += " " + proc.Trim(); }
                            text += " was not found." + crlf;
                        }
                    }
                    string extension = "txt";
                    string filenametemp = HSIStrings.GetTempFileName(tempPrefix, extension);
                    // Temporary file name built from the mode prefix and the txt extension.
                    string tempfile = HSIStrings.GetTempFileName(tempPrefix, extension);
                    // The whole report is built in memory first and written in one call.
                    TextWriter w = new StreamWriter(tempfile);
                    w.Write(text);
                    w.Close();
                    // The file path is handed to Process.Start so the system opens it with the
                    // application tied to the extension.
                    System.Diagnostics.Process.Start(tempfile);
                }
            }
        }

        /// <summary>
        /// Refresh standards after changing display options.
        /// </summary>
        private void RefreshStds()
        {
            // Refills the selector for the current mode with the same mode-to-fill-type mapping as
            // InitForm; unlike InitForm it leaves the find-with-no-data button and the
            // double-click handler as they are.
            string user = Main.User().UserValue(UserItem.Init);
            StdSelectorControl.FillType fillType;

            if (spc && indexUDL == 0)
            {
                fillType = StdSelectorControl.FillType.SPCPartno;
            }
            else if (spc && indexUDL != 0)
            {
                fillType = StdSelectorControl.FillType.ProcessSpec;
            }
            else if (!spc && !dmsProc)
            {
                fillType = StdSelectorControl.FillType.DMSPartnoProc;
            }
            else
            {
                fillType = StdSelectorControl.FillType.DMSProc;
            }
            stdSelector.FillControl(ado, cfg, fillType, user, this.indexUDL);
        }
        
        /// <summary>
        /// Get the columns to display for current std or process type.
        /// </summary>
        private List<string> getStdDisplayColumns()
        {
            // The printed columns are the fixed defaults for the mode.
            return getStdDisplayDefaults();
        }

        /// <summary>
        /// Returns a list of default columns to display depending on type.
        /// </summary>
        private List<string> getStdDisplayDefaults()
        {
            // Column names for printing, in output order. Names with a hyphen refer to the column
            // before the hyphen, read a second way; GYIELD and AYIELD are not table columns and
            // are worked out from UGATE and LGATE in getStdInfo.
            List<string> defaultCols = new List<string>();
            // Base SPC standards add SUBSIZE, METRIC, MEASUNIT, DECONST and VFLAGS-ZEROLCL;
            // process specs add INDEXUDL and CODEM instead.
            if (spc)
            {
                defaultCols.Add("PARTNO");
                defaultCols.Add("DESCRIPT");
                if (indexUDL == 0)
                {
                    defaultCols.Add("SUBSIZE");
                }
                else
                {
                    defaultCols.Add("INDEXUDL");
                    defaultCols.Add("CODEM");
                }
                defaultCols.Add("RCHART");
                defaultCols.Add("NUMDEC");
                defaultCols.Add("EXPO");
                defaultCols.Add("USEEXP");
                if (indexUDL == 0)
                {
                    defaultCols.Add("METRIC");
                    defaultCols.Add("MEASUNIT");
                    defaultCols.Add("DECONST");
                }
                // Reads the VFLAGS column as the monitor setting; VFLAGS-ZEROLCL below reads the
                // same column for a different bit.
                defaultCols.Add("VFLAGS-MONITOR");
                defaultCols.Add("DMSPN");
                defaultCols.Add("DMSPROC");
                defaultCols.Add("RTCHK");
                defaultCols.Add("INDLS");
                defaultCols.Add("INDUS");
                defaultCols.Add("SUBLG");
                defaultCols.Add("SUBUG");
                defaultCols.Add("RNGLG");
                defaultCols.Add("RNGUG");
                defaultCols.Add("INDLG");
                defaultCols.Add("INDUG");
                defaultCols.Add("REASLO");
                defaultCols.Add("REASHI");
                defaultCols.Add("SCALELO");
                defaultCols.Add("SCALEHI");
                defaultCols.Add("SCALER");
                defaultCols.Add("TARGETX");
                defaultCols.Add("TARGETR");
                defaultCols.Add("STDVAR1");
                defaultCols.Add("STDVAR2");
                defaultCols.Add("STDVAR3");
                defaultCols.Add("STDVAR4");
                if (indexUDL == 0)
                {
                    defaultCols.Add("VFLAGS-ZEROLCL");
                }
            }
            else if (dmsProc)
            {
                // DMS processes print only the process, its memo and the DPU value and date.
                defaultCols.Add("PROCESS");
                defaultCols.Add("PROCMEMO");
                defaultCols.Add("DPUVAL");
                defaultCols.Add("DPUDATE");
            }
            else // DMS Standards
            {
                // DMS standards print the key pair, cost, opportunities, sample size, both gates
                // and the two yields derived from the gates.
                defaultCols.Add("PARTNO");
                defaultCols.Add("PROCESS");
                defaultCols.Add("NCUCOST");
                defaultCols.Add("NUMOPP");
                defaultCols.Add("SSIZE");
                defaultCols.Add("UGATE");
                defaultCols.Add("LGATE");
                defaultCols.Add("GYIELD");
                defaultCols.Add("AYIELD");
            }
            return defaultCols;
        }

        /// <summary>
        /// Returns a string of columns to display as a header row.
        /// </summary>
        /// <param name="cols">A decendant of List of strings representing the columns</param>
        /// <param name="table">Name of columns in table.  Sometimes SQL versions don't have same column, so I have to skip those.</param>
        private string getStdHeader(List<string> cols, string table)
        {
            // Builds one tab-separated line of display labels for the chosen columns. A column
            // absent from the table is dropped, except GYIELD and AYIELD, which are always kept
            // because they are computed. A kept name that matches no case below still adds its
            // tab, which keeps the field count equal to getStdInfo's.
            StatLabels labels = Main.StatsLabels();
            string result = "";
            // Column names of the actual table, used to drop columns that this database does not
            // have.
            List<string> columns = ado.ColumnNames(table);

            foreach (string name in cols)
            {
                // Strips the suffix after the hyphen; for example VFLAGS-ZEROLCL is checked as
                // VFLAGS.
                string colName = name.Contains("-") ? name.Substring(0, name.IndexOf("-")) : name;
                if (!columns.Contains(colName) && colName != "GYIELD" && colName != "AYIELD")
                {   // Not given column name, so skip it.
                    continue;
                }
                // A tab goes before each label except the first, so the line has no leading or
                // trailing tab.
                if (result.Length > 0)
                {
                    result += HSIStrings.Tab();
                }
                if (spc)
                {
                    // The switch uses the full name with its suffix, so the two VFLAGS entries get
                    // different labels.
                    switch (name.ToUpper())
                    {
                        case "PARTNO":
                            result += partLbl;
                            break;
                        case "DESCRIPT":
                            result += labels.LabelSPC(VStatItem.Std_DESCRIPT);
                            break;
                        case "SUBSIZE":
                            // The sub-group size label comes from the configuration strings rather
                            // than the SPC label set.
                            result += CfgStr.stddefsubsize;
                            break;
                        case "INDEXUDL":
                            result += labels.LabelSPC(VStatItem.Std_INDEXUDL);
                            break;
                        case "CODEM":
                            result += labels.LabelSPC(VStatItem.Std_CODEM);
                            break;
                        case "RCHART":
                            result += labels.LabelSPC(VStatItem.Std_RCHART);
                            break;
                        case "NUMDEC":
                            result += labels.LabelSPC(VStatItem.Std_NUMDEC);
                            break;
                        case "EXPO":
                            result += labels.LabelSPC(VStatItem.Std_EXPO);
                            break;
                        case "USEEXP":
                            result += labels.LabelSPC(VStatItem.Std_USEEXP);
                            break;
                        case "METRIC":
                            result += labels.LabelSPC(VStatItem.Std_METRIC);
                            break;
                        case "MEASUNIT":
                            result += labels.LabelSPC(VStatItem.Std_MEASUNIT);
                            break;
                        case "DECONST":
                            result += labels.LabelSPC(VStatItem.Std_DECONST);
                            break;
                        case "VFLAGS-MONITOR":
                            result += SysAdmin.Monitor;
                            break;
                        case "DMSPN":
                            result += labels.LabelSPC(VStatItem.Std_DMSPN);
                            break;
                        case "DMSPROC":
                            result += labels.LabelSPC(VStatItem.Std_DMSPROC);
                            break;
                        case "RTCHK":
                            result += labels.LabelSPC(VStatItem.Std_RTCHK);
                            break;
                        case "INDLS":
                            result += labels.LabelSPC(VStatItem.Std_INDLS);
                            break;
                        case "INDUS":
                            result += labels.LabelSPC(VStatItem.Std_INDUS);
                            break;
                        case "SUBLG":
                            result += labels.LabelSPC(VStatItem.Std_SUBLG);
                            break;
                        case "SUBUG":
                            result += labels.LabelSPC(VStatItem.Std_SUBUG);
                            break;
                        case "RNGLG":
                            result += labels.LabelSPC(VStatItem.Std_RNGLG);
                            break;
                        case "RNGUG":
                            result += labels.LabelSPC(VStatItem.Std_RNGUG);
                            break;
                        case "INDLG":
                            result += labels.LabelSPC(VStatItem.Std_INDLG);
                            break;
                        case "INDUG":
                            result += labels.LabelSPC(VStatItem.Std_INDUG);
                            break;
                        case "REASLO":
                            result += labels.LabelSPC(VStatItem.Std_REASLO);
                            break;
                        case "REASHI":
                            result += labels.LabelSPC(VStatItem.Std_REASHI);
                            break;
                        case "SCALELO":
                            result += labels.LabelSPC(VStatItem.Std_SCALELO);
                            break;
                        case "SCALEHI":
                            result += labels.LabelSPC(VStatItem.Std_SCALEHI);
                            break;
                        case "SCALER":
                            result += labels.LabelSPC(VStatItem.Std_SCALER);
                            break;
                        case "TARGETX":
                            result += labels.LabelSPC(VStatItem.Std_TARGETX);
                            break;
                        case "TARGETR":
                            result += labels.LabelSPC(VStatItem.Std_TARGETR);
                            break;
                        case "STDVAR1":
                            result += labels.LabelSPC(VStatItem.Std_STDVAR1);
                            break;
                        case "STDVAR2":
                            result += labels.LabelSPC(VStatItem.Std_STDVAR2);
                            break;
                        case "STDVAR3":
                            result += labels.LabelSPC(VStatItem.Std_STDVAR3);
                            break;
                        case "STDVAR4":
                            result += labels.LabelSPC(VStatItem.Std_STDVAR4);
                            break;
                        case "VFLAGS-ZEROLCL":
                            result += SysAdmin.LCLGreaterThanZero;
                            break;
                    }
                }
                else if (dmsProc)
                {
                    // DMS process labels, taken from the DMS label set.
                    switch (name.ToUpper())
                    {
                        case "PROCESS":
                            result += labels.LabelDMS(DStatItem.ProcessText);
                            break;
                        case "PROCMEMO":
                            result += labels.LabelDMS(DStatItem.ProcessComments);
                            break;
                        case "DPUVAL":
                            result += labels.LabelDMS(DStatItem.DPUVal);
                            break;
                        case "DPUDATE":
                            result += labels.LabelDMS(DStatItem.DPUDateTime);
                            break;
                    }
                }
                else
                {
                    // DMS standard labels; GYIELD and AYIELD get their own labels even though they
                    // share the gate columns.
                    switch (name.ToUpper())
                    {
                        case "PARTNO":
                            result += labels.LabelDMS(DStatItem.PartNumber);
                            break;
                        case "PROCESS":
                            result += labels.LabelDMS(DStatItem.ProcessText);
                            break;
                        case "NCUCOST":
                            result += labels.LabelDMS(DStatItem.NCUCost);
                            break;
                        case "NUMOPP":
                            result += labels.LabelDMS(DStatItem.Opportunities);
                            break;
                        case "SSIZE":
                            result += labels.LabelDMS(DStatItem.SampleSize);
                            break;
                        case "UGATE":
                            result += labels.LabelDMS(DStatItem.UpperGateRaw);
                            break;
                        case "LGATE":
                            result += labels.LabelDMS(DStatItem.LowerGateRaw);
                            break;
                        case "GYIELD":
                            result += labels.LabelDMS(DStatItem.GoodYield);
                            break;
                        case "AYIELD":
                            result += labels.LabelDMS(DStatItem.AvgYield);
                            break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Returns string of standard information of current object
        /// </summary>
        /// <param name="cols">A decendant of List of strings which is the columns</param>
        /// <param name="dataRow">Current row of StdDisplay.LV</param>
        private string getStdInfo(List<string> cols, DataRow dataRow)
        {
            // Builds one tab-separated line of values for a fetched row, using the same column
            // list and skip rule as getStdHeader. Empty or sentinel values print as the localized
            // None text; the rest are turned into display text by mode-specific rules such as
            // decimal formatting, code-to-name lookups and bit tests.
            string result = "";
            // Shared parse target for the numeric cases in all three modes.
            double val;
            foreach (string name in cols)
            {
                string colName = name.Contains("-") ? name.Substring(0, name.IndexOf("-")) : name;
                // Same keep rule as the header, checked against the row's own table columns.
                if (!dataRow.Table.Columns.Contains(colName) && colName != "GYIELD" && colName != "AYIELD")
                {
                    continue;
                }
                if (result.Length > 0)
                {
                    result += HSIStrings.Tab();
                }
                // GYIELD and AYIELD are exempt because they have no column of their own; their
                // emptiness is tested on the gate columns in their cases.
                if ((colName != "GYIELD" && colName != "AYIELD" ) 
                    && ((dataRow[colName] == DBNull.Value) || HSIMath.IsSentinel(dataRow[colName])))
                {
                    result += JalleRio.Properties.Resources.None;
                }
                else
                {
                    // Stays empty for the two derived yields until their cases fill it in.
                    string val2 = string.Empty;
                    if (colName != "GYIELD" && colName != "AYIELD")
                    {
                        val2 = dataRow[colName].ToString().Trim();
                    }
                    if (spc)
                    {
                        switch (name.ToUpper())
                        {
                            case "INDLS":
                            case "INDUS":
                            case "SUBLG":
                            case "SUBUG":
                            case "RNGLG":
                            case "RNGUG":
                            case "INDLG":
                            case "INDUG":
                            case "REASLO":
                            case "REASHI":
                            case "SCALELO":
                            case "SCALEHI":
                            case "SCALER":
                            case "TARGETX":
                            case "TARGETR":
                                // Limit, scale and target values are redrawn with the standard's
                                // NUMDEC decimals; if the value or NUMDEC does not parse, or
                                // NUMDEC is absent, the raw trimmed text is kept.
                                if (Double.TryParse(val2, out val))
                                {
                                    int numdec;
                                    if (dataRow.Table.Columns.Contains("NUMDEC") && Int32.TryParse(dataRow["NUMDEC"].ToString(), out numdec))
                                    {
                                        // An exponent is passed only when USEEXP is 1 and EXPO is
                                        // above 0; for example NUMDEC 3, USEEXP 1 and EXPO 2 give
                                        // FormatDouble(val, 3, 2, true), while USEEXP 0 gives a
                                        // null exponent.
                                        int? useExp = null;
                                        int expo;
                                        if (dataRow.Table.Columns.Contains("USEEXP") && Int32.TryParse(dataRow["USEEXP"].ToString(), out expo) && expo == 1)
                                        {
                                            if (dataRow.Table.Columns.Contains("EXPO") && Int32.TryParse(dataRow["EXPO"].ToString(), out expo) && expo > 0)
                                            {
                                                useExp = expo;
                                            }
                                        }
                                        val2 = HSIStrings.FormatDouble(val, numdec, useExp, true);
                                    }
                                }
                                break;
                            // Chart type codes 0, 1 and 2 become the localized range, moving range
                            // and sigma names; any other value prints as stored.
                            case "RCHART":
                                int rchart;
                                if (Int32.TryParse(val2, out rchart))
                                {
                                    switch (rchart)
                                    {
                                        case 0:
                                            val2 = JalleRio.Properties.Resources.Range;
                                            break;
                                        case 1:
                                            val2 = JalleRio.Properties.Resources.MovingRange;
                                            break;
                                        case 2:
                                            val2 = JalleRio.Properties.Resources.Sigma;
                                            break;
                                    }
                                }
                                break;
                            // Process specs print NA; base standards print the metric name for "1"
                            // and the English name for any other value.
                            case "METRIC":
                                // Not considered standard unless indexUDL < 2
                                if (indexUDL > 0)
                                {
                                    val2 = JalleRio.Properties.Resources.NA;
                                }
                                else
                                {
                                    val2 = val2 == "1" ? StatsStr.Metric : StatsStr.English;
                                }
                                break;
                            // These three columns print NA for process specs and their stored text
                            // for base standards.
                            case "MEASUNIT":
                            case "DECONST":
                            case "SUBSIZE":
                                // Not considered standard unless indexUDL < 2
                                if (indexUDL > 0)
                                {
                                    val2 = JalleRio.Properties.Resources.NA;
                                }
                                break;
                            case "USEEXP":
                                // Prints True only for "1", via bool.ToString.
                                val2 = (val2 == "1").ToString();
                                break;
                            // Bits 1 and 2 of VFLAGS, as tested by HSIMath.BitIsSet, are summed as
                            // 1 and 2: only bit 1 gives 1 and Green, only bit 2 gives 2 and Red,
                            // both give 3 and Both, and neither bits nor an unparseable value give
                            // None.
                            case "VFLAGS-MONITOR":
                                int king = 0;
                                int tmp;
                                if (Int32.TryParse(val2, out tmp))
                                {
                                    if (HSIMath.BitIsSet(tmp, 1))
                                    {
                                        king++;
                                    }
                                    if (HSIMath.BitIsSet(tmp, 2))
                                    {
                                        king += 2;
                                    }
                                }
                                switch (king)
                                {
                                    case 1:
                                        val2 = "Green";
                                        break;
                                    case 2:
                                        val2 = "Red";
                                        break;
                                    case 3:
                                        val2 = "Both";
                                        break;
                                    default:
                                        val2 = "None";
                                        break;
                                }
                                break;
                            // Process specs print NA; base standards print True when bit 4 of
                            // VFLAGS is set and False otherwise, including when the value does not
                            // parse.
                            case "VFLAGS-ZEROLCL":
                                // Not considered standard unless indexUDL < 2
                                if (indexUDL > 0)
                                {
                                    val2 = JalleRio.Properties.Resources.NA;
                                }
                                else
                                {
                                    bool zeroLow = false;
                                    int mask16;
                                    if (Int32.TryParse(val2, out mask16))
                                    {
                                        zeroLow = HSIMath.BitIsSet(mask16, 4);
                                    }
                                    val2 = zeroLow.ToString();
                                }
                                break;
                            // Only process specs have a coding method; base standards print NA.
                            // Codes 1 to 4 are named, and any other number prints as stored.
                            case "CODEM":
                                // Not considered standard unless indexUDL < 2
                                if (indexUDL == 0)
                                {
                                    val2 = JalleRio.Properties.Resources.NA;
                                }
                                else
                                {
                                    int codeMethod = 0;
                                    if (Int32.TryParse(val2, out codeMethod))
                                    {
                                        switch (codeMethod)
                                        {
                                            case 1:
                                                val2 = "Target/Nominal";
                                                break;
                                            case 2:
                                                val2 = "Range/Short Run";
                                                break;
                                            case 3:
                                                val2 = "Standardized";
                                                break;
                                            case 4:
                                                val2 = "Uncoded";
                                                break;
                                        }
                                    }
                                }
                                break;
                            // The index column means something only for process specs, so base
                            // standards print NA.
                            case "INDEXUDL":
                                // Not considered standard unless indexUDL < 2
                                if (indexUDL == 0)
                                {
                                    val2 = JalleRio.Properties.Resources.NA;
                                }
                                break;
                        }
                    }
                    else if (dmsProc)
                    {
                        switch (name.ToUpper())
                        {
                            // HSIStrings.StrToDate returns DateTime.MaxValue when it cannot read
                            // the text; then the raw text is kept, otherwise the short date is
                            // printed.
                            case "DPUDATE":
                                DateTime dtConvert = HSIStrings.StrToDate(val2);
                                if (dtConvert != DateTime.MaxValue)
                                {
                                    val2 = dtConvert.ToShortDateString();
                                }
                                break;
                        }
                    }
                    else // DMS Standards
                    {
                        switch (name.ToUpper())
                        {
                            // Cost uses the configured dcostnumdec precision; for example 2 gives
                            // the format "0.00", so 12.5 prints as 12.50, and 0 gives "0", so 12.5
                            // is rounded to a whole number.
                            case "NCUCOST":
                                if (Double.TryParse(val2, out val))
                                {
                                    int prec = cfg.GetInt(CfgItem.dcostnumdec);
                                    if (prec == 0)
                                    {
                                        val2 = val.ToString("0");
                                    }
                                    else
                                    {
                                        val2 = val.ToString("0." + new string('0', prec));
                                    }
                                }
                                break;
                            // A non-negative gate prints with the cost precision; a negative gate
                            // prints as None, because negative stored gates are shown as yields
                            // instead.
                            case "UGATE":
                            case "LGATE":
                                if (Double.TryParse(val2, out val))
                                {
                                    if (val >= 0)
                                    {
                                        int prec = cfg.GetInt(CfgItem.dcostnumdec);
                                        if (prec == 0)
                                        {
                                            val2 = val.ToString("0");
                                        }
                                        else
                                        {
                                            val2 = val.ToString("0." + new string('0', prec));
                                        }
                                    }
                                    else
                                    {
                                        val2 = JalleRio.Properties.Resources.None;
                                    }
                                }
                                break;
                            // GYIELD is read from UGATE: a negative stored value prints as its
                            // magnitude with the cost precision, so UGATE -95 prints as 95 at
                            // precision 0, while a non-negative UGATE prints None. UGATE and
                            // GYIELD thus show the same stored value, selected by its sign.
                            case "GYIELD":
                                bool isGSentinel = dataRow["UGATE"] == DBNull.Value || HSIMath.IsSentinel(dataRow["UGATE"]);
                                if (isGSentinel)
                                {
                                    val2 = JalleRio.Properties.Resources.None;       //converting sentinel value of -1 to None
                                }
                                else if (Double.TryParse((dataRow["UGATE"].ToString().Trim()), out val))
                                {
                                    if (val < 0)
                                    {
                                        val = val * -1;
                                        int prec = cfg.GetInt(CfgItem.dcostnumdec);
                                        if (prec == 0)
                                        {
                                            val2 = val.ToString("0");
                                        }
                                        else
                                        {
                                            val2 = val.ToString("0." + new string('0', prec));
                                        }
                                    }
                                    else
                                    {
                                        val2 = JalleRio.Properties.Resources.None;
                                    }
                                }
                                break;
                            // AYIELD mirrors GYIELD, reading LGATE and printing the magnitude of a
                            // negative value.
                            case "AYIELD":
                                bool isASentinel = dataRow["LGATE"] == DBNull.Value || HSIMath.IsSentinel(dataRow["LGATE"]);
                                if (isASentinel)
                                {
                                    val2 = JalleRio.Properties.Resources.None;       //converting sentinel value of -1 to None
                                }
                                else if (Double.TryParse((dataRow["LGATE"].ToString().Trim()), out val))
                                {
                                    if (val < 0)
                                    {
                                        val = val * -1;
                                        int prec = cfg.GetInt(CfgItem.dcostnumdec);
                                        if (prec == 0)
                                        {
                                            val2 = val.ToString("0");
                                        }
                                        else
                                        {
                                            val2 = val.ToString("0." + new string('0', prec));
                                        }
                                    }
                                    else
                                    {
                                        val2 = JalleRio.Properties.Resources.None;
                                    }
                                }
                                break;
                        }
                    }
                    // Each kept column adds exactly one field, which keeps the line aligned with
                    // the header.
                    result += val2;
                }
            }
            return result;
        }

        #endregion

        #region Delete Events

        /// <summary>
        /// Deletes the one selected row. Requires the DeleteSpec right and a selection, and then
        /// takes one of two paths: DMS processes are refused while any DMS standard still uses
        /// them, while standards are removed through DeleteStdDlg with an extra warning when data
        /// rows exist.
        /// </summary>
        private void btnDelete_Click(object sender, System.EventArgs e)
        {
            if (HILWin.Passed(HILType.DeleteSpec) == false)
                    return; // Auto Aborts if not allowed
            if (stdSelector.SelectedCount == 0)
            {
                HSIMsg.Show(noItemSelected);
                stdSelector.Focus();
            }
            else if (dmsProc)
            {
                int stdCount;
                // The count of DMS standards naming this process is shown in the refusal message
                // together with the plural process label.
                if (standardsExist(Process(), out stdCount))
                {
                    HSIMsg.Show(HSIStrings.GetResourceString(SysAdmin.DeleteProcMsg, stdCount.ToString(), Process().Trim(), cfg.GetCfgStr(CfgItem.proclabel_p)));
                    return;
                }
                else
                {
                    // The confirmation defaults to the second button, Cancel; only the first
                    // button goes on to delete.
                    string delateStr = HSIStrings.GetResourceString(JalleRio.Properties.Resources.DeleteItem, Process().Trim());
                    if (HSIMsg.ShowTwoButton(delateStr, JalleRio.Properties.Resources.OK, JalleRio.Properties.Resources.Cancel,
                        MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == 1)
                    {
                        // A one-call batch, so both batch flags are true as for a single range
                        // delete.
                        bool success = CleanupDMS.DeleteProcess(Process(), true, true);
                        if (success)
                        {
                            // The selector row is removed only on success; otherwise a not-found
                            // message is shown.
                            stdSelector.RemoveSelectedItem();
                        }
                        else
                        {
                            HSIMsg.Show(HSIStrings.GetResourceString(JalleRio.Properties.Resources.ItemNotFound, partLbl, Process()));
                        }
                    }
                }
            }
            else
            {
                // The dialog offers the choice of deleting the data with the standard; its
                // DeleteData value decides both the warning text and the delete call.
                DeleteStdDlg dlgCntrl = new DeleteStdDlg(PartNumber());
                dlgCntrl.ShowDialog();
                if (dlgCntrl.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // Counts data rows for the standard: SPC data by part number alone, DMS data
                    // by part number and process.
                    int stdCount = 0;
                    if (spc)
                    {
                        stdCount = ado.ExecuteCount("PARTNO", cfg.GetTable(TableName.SPCData), "PARTNO = '" + ado.FixQuotes(PartNumber()) + "'");
                    }
                    else
                    {
                        stdCount = ado.ExecuteCount("PARTNO", cfg.GetTable(TableName.DMSData), "PARTNO = '" + ado.FixQuotes(PartNumber()) + "' And PROCESS = '" + ado.FixQuotes(Process()) + "'");
                    }
                    // With no data rows there is no second warning and the delete goes ahead.
                    bool yesDelete = true;
                    string partProcString = PartNumber().Trim();
                    if (!spc) { partProcString += " " + Process().Trim(); }
                    if (stdCount > 0)
                    {
                        // The warning names the standard and says whether its data goes too; it
                        // defaults to No.
                        string msg = dlgCntrl.DeleteData ? JalleRio.Properties.Resources.DeleteStdAndData : JalleRio.Properties.Resources.DeleteStdNotData;
                        yesDelete = HSIMsg.ShowTwoButton(HSIStrings.GetResourceString(msg, partProcString), 
                            JalleRio.Properties.Resources.Yes, JalleRio.Properties.Resources.No, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button2) == 1;
                    }
                    if (yesDelete)
                    {
                        bool success;
                        if (spc)
                        {
                            // Single delete within the current indexUDL, with both batch flags
                            // true.
                            success = CleanupSPC.DeleteStd(PartNumber(), indexUDL, dlgCntrl.DeleteData, true, true);
                        }
                        else // DMS Std
                        {
                            success = CleanupDMS.DeleteStd(PartNumber(), Process(), dlgCntrl.DeleteData, true, true);
                        }
                        if (success)
                        {
                            // The selector row is removed only on success; a false result shows
                            // the not-found message and leaves the row.
                            stdSelector.RemoveSelectedItem();
                        }
                        else
                        {
                            HSIMsg.Show(HSIStrings.GetResourceString(JalleRio.Properties.Resources.ItemNotFound, partLbl + " " + partProcString));
                        }

                    }
                }
            }
        }

        private bool standardsExist(string proc, out int stdCount)
        {
            // Counts rows in the DMS standards table whose PROCESS equals the given name; true
            // when at least one exists.
            stdCount = ado.ExecuteCount("PROCESS", cfg.GetTable(TableName.DMSStandard),
                "PROCESS = '" + ado.FixQuotes(proc) + "'");
            return (stdCount > 0);
        }
        #endregion

        /// <summary>
        /// Support function to update the value of the selected row description
        /// </summary>
        internal void UpdateDescription(string newDesc)
        {
            // Changes the second column of the selected row only when exactly one row is selected
            // and it has more than one column.
            if (stdSelector.LV.SelectedItems.Count == 1 && ((HSIItem)stdSelector.LV.SelectedItems[0]).SubItems.Count > 1)
                ((HSIItem)stdSelector.LV.SelectedItems[0]).SubItems[1].Text = newDesc;
        }

        private void closeBtn_Click(object sender, EventArgs e)
        {
            // The button is also the dialog's CancelButton with a Cancel result, so Escape closes
            // the form the same way.
            this.Close();
        }

        /// <summary>
        /// Cleanup steps as necessary and find any standards/processes that no longer have access to their configuration data.
        /// </summary>
        private void btn_FindNoData_Click(object sender, EventArgs e)
        {
            // Find Standards (or processes) that no longer have config data.
            // If it's just an item in DMS Standards then delete.
            // If there's a config item, then show list to delete after delete any associated configs.

            HSIListView lv;
            // Finds items with no data for the mode, lets the user pick from them in a separate
            // list, and deletes the picked ones without data deletion, removing each from the
            // selector by key. Processes are deleted only when no DMS standard uses them; the rest
            // are listed in a message at the end.
            if (spc)
            {
                lv = findSPCStdsWithNoData();
            }
            else if (dmsProc)
            {
                lv = findDMSProcsWithNoData();
            }
            else
            {
                lv = findDMSStdsWithNoData();
            }
            // Process names that were picked but left in place because DMS standards still use
            // them.
            List<string> notDeleted = new List<string>();
            List<DMSProcessKey> dmsProcs = new List<DMSProcessKey>();
            // The process list is fetched at most once, on the first picked process.
            bool checkedProcs = false;

            string title = dmsProc ? SysAdmin.ProcessesWithNoData : SysAdmin.StdsWithNoData;
            string partStr = dmsProc ? procLbl : partLbl;

            // An empty result shows a message with the plural process or part label instead of the
            // dialog.
            if (lv.Items.Count > 0)
            {
                MultSelDlg dlg = new MultSelDlg(lv, title, partStr, Properties.Resources.Delete, null, null, true);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The picked rows come from the temporary list, not from stdSelector, so the
                    // selector rows are later found by key rather than by index.
                    List<HSIItem> sel = dlg.ReturnSelectedHSIItems();
                    int count = sel.Count();
                    if (count > 0)
                    {
                        Cursor = Cursors.WaitCursor;
                        // Reverse order with the same first and last batch flags as the range
                        // delete.
                        for (int i = sel.Count - 1; i >= 0; i--)
                        {
                            string key0 = "";
                            string key1;
                            // Process lists have one column, so only key1 is set; part lists carry
                            // the key pair or part and description.
                            if (dmsProc)
                            {
                                key1 = sel[i].SubItems[0].Text;
                            }
                            else
                            {
                                key0 = sel[i].SubItems[0].Text;
                                key1 = sel[i].SubItems[1].Text;
                            }
                            if (spc)
                            {
                                // false: these standards were listed because they have no data, so
                                // only the standard is deleted.
                                if (CleanupSPC.DeleteStd(key0, indexUDL, false, i == (count - 1), i == 0))
                                {
                                    SPCStandardKey std = new SPCStandardKey(key0.Trim());
                                    stdSelector.RemoveItemBySPCStd(std);
                                }
                            }
                            else if (dmsProc)
                            {
                                // findDMSProcsWithNoData also lists processes that still have
                                // standards but no data, so each pick is checked against the
                                // processes with no standards before it is deleted.
                                if (!checkedProcs)
                                {
                                    dmsProcs = findDmsProcsWithNoStds();
                                    checkedProcs = true;
                                }
                                DMSProcessKey proc = new DMSProcessKey(key1.Trim());
                                if (dmsProcs.Contains(proc))
                                {
                                    if (CleanupDMS.DeleteProcess(key1, (i == (count - 1)), i == 0))
                                    {
                                        stdSelector.RemoveItemByDMSProc(proc);
                                    }
                                }
                                else
                                {
                                    // Kept so the user is told which processes were skipped.
                                    notDeleted.Add(key1);
                                }
                            }
                            else // DMS Std
                            {
                                // DMS standards are deleted by their part number and process pair,
                                // without data.
                                if (CleanupDMS.DeleteStd(key0, key1, false, i == (count - 1), i == 0))
                                {
                                    DMSPartProcKey dmsStd = new DMSPartProcKey(key0.Trim(), key1.Trim());
                                    stdSelector.RemoveItemByDMSStd(dmsStd);
                                }
                            }
                        }
                        Cursor = Cursors.Default;
                        if (notDeleted.Count > 0)
                        {
                            // Each skipped process goes on its own line after a blank line, placed
                            // into the multi-process message with the plural process label.
                            string missed = "\r\n\r\n";
                            foreach (var p in notDeleted)
                            {
                                missed += p + "\r\n";
                            }
                            HSIMsg.Show(HSIStrings.GetResourceString(SysAdmin.DeleteMultProcMsg, cfg.GetCfgStr(CfgItem.proclabel_p), missed));
                        }
                    }
                }
                // Refreshes after the dialog whether or not anything was deleted.
                stdSelector.Refresh();
                stdSelector.Invalidate();
            }
            else
            {
                if (dmsProc)
                {
                    HSIMsg.Show(HSIStrings.GetResourceString(DlgStr.NoStdsWithNoDataFound, cfg.GetStr(CfgItem.proclabel_p)));
                }
                else
                {
                    HSIMsg.Show(HSIStrings.GetResourceString(DlgStr.NoStdsWithNoDataFound, cfg.GetStr(CfgItem.partlabel_p)));
                }
            }
        }

        /// <summary>
        /// Get DMS Processes with not associated stds
        /// </summary>
        private List<DMSProcessKey> findDmsProcsWithNoStds()
        {
            // Returns the processes in the DMS processes table that no DMS standard names, as
            // trimmed keys; the find handler checks picked processes against this list before
            // deleting them.
            string dmsProcTbl = cfg.GetTable(TableName.DMSProcesses);
            string dmsStdTbl = cfg.GetTable(TableName.DMSStandard);
            string sql = string.Format("Select PROCESS From {0} Where PROCESS not in " +
                "(Select Distinct PROCESS From {1})", dmsProcTbl, dmsStdTbl);
            DataTable procsToCheck = Main.ADO().GetDataTable(sql);
            List<DMSProcessKey> procs = new List<DMSProcessKey>();
            foreach (DataRow dr in procsToCheck.Rows)
            {
                object[] row = dr.ItemArray;
                DMSProcessKey proc = new DMSProcessKey(row[0].ToString().Trim());
                procs.Add(proc);
            }
            return procs;
        }

        /// <summary>
        /// Find DMS Processes that no longer have related data
        /// </summary>
        private HSIListView findDMSProcsWithNoData()
        {
            string dmsProcTbl = cfg.GetTable(TableName.DMSProcesses);
            string dmsStdTbl = cfg.GetTable(TableName.DMSStandard);
            string dmsDataTbl = cfg.GetTable(TableName.DMSData);
            // Lists a process when it is missing from the standards table or from the data table;
            // for example a process with standards but no data rows is included, in process order.
            string query = string.Format("Select PROCESS From {0} Where PROCESS " +
                "not in (Select Distinct PROCESS From {1}) or PROCESS " +
                "not in (Select Distinct PROCESS From {2}) Order By PROCESS", dmsProcTbl, dmsStdTbl, dmsDataTbl);
            return getListViewFromQuery(query, cfg.GetStr(CfgItem.proclabel));
        }

        /// <summary>
        /// Find SPC Standards that no longer have related data
        /// </summary>
        private HSIListView findSPCStdsWithNoData()
        {
            string spcData = cfg.GetTable(TableName.SPCData);
            string spcStds = cfg.GetTable(TableName.SPCSpecifications);
            // Lists standards at the current indexUDL whose part number appears nowhere in the SPC
            // data table, with their descriptions, in part number order.
            string query = string.Format("Select PARTNO, DESCRIPT From {0} " +
                "Where INDEXUDL = '{1}' and PARTNO not in (Select Distinct PARTNO From {2}) " +
                "Order By PARTNO", spcStds, indexUDL, spcData);
            return getListViewFromQuery(query, cfg.GetStr(CfgItem.partlabel), Main.StatsLabels().LabelSPC(VStatItem.Std_DESCRIPT));
        }

        /// <summary>
        /// Find DMS Standards that no longer have related data
        /// </summary>
        private HSIListView findDMSStdsWithNoData()
        {
            string dmsData = cfg.GetTable(TableName.DMSData);
            string dmsStds = cfg.GetTable(TableName.DMSStandard);

            // Need to review unique key.  In most cases data table has PARTNO
            // and PROCESS while std/process tables have UNQID.  Just doing a 
            // simple concat of PARTNO and PROCESS seems to work if needed.
            string query = string.Format("Select PARTNO, PROCESS From {0} Where " +
                "(PARTNO + PROCESS) not in (Select Distinct (PARTNO + PROCESS) From {1}) " +
                "Order By PARTNO", dmsStds, dmsData);

            // The + join is rewritten per provider: CONCAT for MSSQL and || for SQLite; other
            // providers keep the query as written.
            var handlerType = Main.ADO().DBType();
            if (handlerType == DatabaseProviders.MSSQL)
            {
                query = query.Replace("(PARTNO + PROCESS)", "Concat(PARTNO,PROCESS)");
            }
            else if (handlerType == DatabaseProviders.SQLite)
            {
                query = query.Replace("(PARTNO + PROCESS)", "(PARTNO || PROCESS)");
            }

            return getListViewFromQuery(query, cfg.GetStr(CfgItem.partlabel), cfg.GetStr(CfgItem.proclabel));
        }

        /// <summary>
        /// Support function for stats with no info
        /// </summary>
        private HSIListView getListViewFromQuery(string sql, string col1, string col2 = "")
        {
            // Runs the query and builds a fresh list view with one column, or two when col2 is not
            // empty, filled from the first one or two fields of each result row.
            DataTable dt = Main.ADO().GetDataTable(sql);
            HSIListView lv = new HSIListView();
            lv.Columns.Add(new HSIColumn(col1));
            if (col2 != "")
            {
                lv.Columns.Add(new HSIColumn(col2));
            }
            // Takes the size and location of the selector's list so the picking dialog shows it
            // with the same layout.
            lv.CopySizeAndLocationSettings(stdSelector.LV);
            foreach (DataRow row in dt.Rows)
            {
                object[] obj = row.ItemArray;
                HSIItem item = new HSIItem();
                item.Text = obj[0].ToString();
                if (col2 != "")
                {
                    // The second field goes into SubItems[1], the same position the delete loop
                    // reads it from.
                    item.SubItems[1].Text = obj[1].ToString();
                }
                lv.Items.Add(item);
            }
            return lv;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the base form disposes its own
            // controls.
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
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.btnEdit = new System.Windows.Forms.Button();
            this.btnNew = new System.Windows.Forms.Button();
            this.btnCopy = new System.Windows.Forms.Button();
            this.btnDeleteRange = new System.Windows.Forms.Button();
            this.btnPrintRange = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.stdSelector = new JalleRio.StdSelectorControl();
            this.closeBtn = new System.Windows.Forms.Button();
            this.btn_FindNoData = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // helpProvider
            // 
            this.helpProvider.HelpNamespace = "GainSeek.chm";
            // 
            // btnEdit
            // 
            this.btnEdit.Location = new System.Drawing.Point(571, 12);
            this.btnEdit.Name = "btnEdit";
            this.btnEdit.Size = new System.Drawing.Size(120, 28);
            this.btnEdit.TabIndex = 5;
            this.btnEdit.Text = "Edit...";
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // btnNew
            // 
            this.btnNew.Location = new System.Drawing.Point(571, 60);
            this.btnNew.Name = "btnNew";
            this.btnNew.Size = new System.Drawing.Size(120, 28);
            this.btnNew.TabIndex = 6;
            this.btnNew.Text = "New...";
            this.btnNew.UseVisualStyleBackColor = true;
            this.btnNew.Click += new System.EventHandler(this.btnNew_Click);
            // 
            // btnCopy
            // 
            this.btnCopy.Location = new System.Drawing.Point(572, 108);
            this.btnCopy.Name = "btnCopy";
            this.btnCopy.Size = new System.Drawing.Size(120, 28);
            this.btnCopy.TabIndex = 7;
            this.btnCopy.Text = "Duplicate...";
            this.btnCopy.UseVisualStyleBackColor = true;
            this.btnCopy.Click += new System.EventHandler(this.btnCopy_Click);
            // 
            // btnDeleteRange
            // 
            this.btnDeleteRange.Location = new System.Drawing.Point(572, 156);
            this.btnDeleteRange.Name = "btnDeleteRange";
            this.btnDeleteRange.Size = new System.Drawing.Size(120, 28);
            this.btnDeleteRange.TabIndex = 8;
            this.btnDeleteRange.Text = "Delete range...";
            this.btnDeleteRange.UseVisualStyleBackColor = true;
            this.btnDeleteRange.Click += new System.EventHandler(this.btnDeleteRange_Click);
            // 
            // btnPrintRange
            // 
            this.btnPrintRange.Location = new System.Drawing.Point(571, 204);
            this.btnPrintRange.Name = "btnPrintRange";
            this.btnPrintRange.Size = new System.Drawing.Size(120, 28);
            this.btnPrintRange.TabIndex = 9;
            this.btnPrintRange.Text = "Print range...";
            this.btnPrintRange.UseVisualStyleBackColor = true;
            this.btnPrintRange.Click += new System.EventHandler(this.btnPrintRange_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.Location = new System.Drawing.Point(571, 252);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(120, 28);
            this.btnDelete.TabIndex = 10;
            this.btnDelete.Text = "Delete...";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // stdSelector
            // 
            this.stdSelector.Ado = null;
            this.stdSelector.Cfg = null;
            this.stdSelector.DefaultFullList = false;
            this.stdSelector.FillStdList = false;
            this.stdSelector.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.stdSelector.Location = new System.Drawing.Point(13, 12);
            this.stdSelector.MultiSelect = false;
            this.stdSelector.Name = "stdSelector";
            this.stdSelector.ReadOnly = false;
            this.stdSelector.Size = new System.Drawing.Size(552, 514);
            this.stdSelector.TabIndex = 11;
            // 
            // closeBtn
            // 
            this.closeBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeBtn.Location = new System.Drawing.Point(571, 447);
            this.closeBtn.Name = "closeBtn";
            this.closeBtn.Size = new System.Drawing.Size(120, 63);
            this.closeBtn.TabIndex = 12;
            this.closeBtn.Text = "Close";
            this.closeBtn.UseVisualStyleBackColor = true;
            this.closeBtn.Click += new System.EventHandler(this.closeBtn_Click);
            // 
            // btn_FindNoData
            // 
            this.btn_FindNoData.Location = new System.Drawing.Point(571, 301);
            this.btn_FindNoData.Name = "btn_FindNoData";
            this.btn_FindNoData.Size = new System.Drawing.Size(120, 28);
            this.btn_FindNoData.TabIndex = 13;
            this.btn_FindNoData.Text = "Find w/ No Data";
            this.btn_FindNoData.UseVisualStyleBackColor = true;
            this.btn_FindNoData.Click += new System.EventHandler(this.btn_FindNoData_Click);
            // 
            // PickStdDlg
            // 
            this.AcceptButton = (IButtonControl)btnEdit;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = (IButtonControl)closeBtn;
            this.ClientSize = new System.Drawing.Size(708, 522);
            this.Controls.Add(this.btn_FindNoData);
            this.Controls.Add(this.closeBtn);
            this.Controls.Add(this.stdSelector);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnPrintRange);
            this.Controls.Add(this.btnDeleteRange);
            this.Controls.Add(this.btnCopy);
            this.Controls.Add(this.btnNew);
            this.Controls.Add(this.btnEdit);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, "7315");
            this.helpProvider.SetHelpNavigator(this, System.Windows.Forms.HelpNavigator.TopicId);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PickStdDlg";
            this.helpProvider.SetShowHelp(this, true);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select [PN]";
            this.ResumeLayout(false);

        }
        #endregion
    }
}

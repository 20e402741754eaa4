/*
 * A modal Windows Forms dialog edits one process standard's DPU date, DPU value and memo, along
 * with the defects linked to the process, and can copy the shown values to the clipboard. The
 * constructor fills the text boxes from the standard and tags each one with its label and starting
 * text. It also builds lookup tables of every defect from the DMDL manager and loads the process's
 * current defect labels as one tab-separated string. The defects button opens a multi-select list
 * that rewrites that string and queues defects created or edited there in pending dictionaries,
 * without touching the database. Only OK validates and saves: the standard is stored and audited,
 * then new defects are added, changed ones updated, and the process links rewritten and audited,
 * in that order.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;


namespace JalleRio
{
    public class EditDProcDlg : Form
    {
        readonly HSIADO ado = Main.ADO();
        /// <summary>
        /// The constructor replaces this with its cfg argument, so every method after construction
        /// uses the caller's configuration.
        /// </summary>
        readonly DRANERELCfg cfg = Main.Config();
        readonly JalleRio.Retrieval.DMDLManager dmdlManager = Main.DMDL;


        /// <summary>
        /// Maps database defect IDs to descriptions. It is built once in the constructor and
        /// updated in place when the selector reports an edited defect.
        /// </summary>
        Dictionary<int, string> dmdl = null;
        /// <summary>
        /// Defects created in the selector during this session, keyed by the selector's item data.
        /// They wait here until save inserts them, and costNew holds their cost text under the same
        /// keys.
        /// </summary>
        Dictionary<int, string> dmdlNew = new Dictionary<int, string>();
        Dictionary<int, string> costNew = new Dictionary<int, string>();
        /// <summary>
        /// Edited defects, keyed as in dmdl or dmdlNew, with costChange holding the cost text under
        /// the same key. changeDefects applies them on save.
        /// </summary>
        Dictionary<int, string> dmdlChange = new Dictionary<int, string>();
        Dictionary<int, string> costChange = new Dictionary<int, string>();

        DMSStandard std;
        bool newStd;
        /// <summary>
        /// Tab-separated defect labels as loaded at open. saveStandard compares this with defectstr
        /// to decide whether links are rewritten and the differences audited.
        /// </summary>
        string orgDefects;
        string defectstr;
        /// <summary>
        /// Description to key, used to turn selected labels back into IDs. Its keys must stay
        /// unique, so edits remove the old description before adding the new one.
        /// </summary>
        Dictionary<string, int> dmdlReverse;
        Dictionary<int, string> cost;
        Button btnOk;
        Button btnPrint;
        Button btnCancel;
        Label lblProc;
        Label lblDpuDate;
        Label lblDpuValue;
        Label lblMemo;
        Button btnDefects;
        TextBox txtDpuDate;
        TextBox txtMemo;
        TextBox txtDpuValue;
        Panel panel1;
        Panel panel2;
        Button btnCalendar;

        /// <summary>
        /// The process argument, trimmed, selects which defect labels start out linked, while
        /// std.Process is what the title, save and audit use. With viewOnly the OK button is
        /// disabled, so nothing can be saved.
        /// </summary>
        public EditDProcDlg(DMSStandard std, bool isNew, bool viewOnly, DRANERELCfg cfg, string process)
        {
            InitializeComponent();
            this.cfg = cfg;
            this.newStd = isNew;

            btnOk.Enabled = !viewOnly;

            this.std = std;
            lblProc.Text = std.Process;
            btnDefects.Text = cfg.GetStr(CfgItem.dfctlabel_p) + "...";
            this.Text = DRANERELStrings.GetResourceString(JalleRio.Properties.Resources.EditItem, cfg.GetStr(CfgItem.proclabel));

            // DPU DATE
            lblDpuDate.Text = Main.StatsLabels().LabelOrDefaultDMS(DStatItem.DpuDate);
            // An empty stored date stays empty; otherwise the stored string is converted and shown
            // in the current culture's short date format.
            txtDpuDate.Text = (std.DPUDate.Length == 0 ? "" : DRANERELStrings.StrToDate(std.DPUDate).ToShortDateString());
            // The tag keeps the label and the text as first shown. writeToAuditTrail compares that
            // text with the text at save time, and btnPrint_Click prints the label.
            txtDpuDate.Tag = new TagItem(lblDpuDate, txtDpuDate.Text);

            // DPU VALUE
            // Adding decimal values per display settings
            string fmtStr = "0.";
            // With 2 decimals the format becomes "0.00", so 3.14159 shows as 3.14. With 0 the
            // format stays "0." and no fractional digits are shown.
            if (cfg.GetInt(CfgItem.Decimals) > 0)
            {
                fmtStr = "0." + new string('0', cfg.GetInt(CfgItem.Decimals));
            }

            lblDpuValue.Text = Main.StatsLabels().LabelOrDefaultDMS(DStatItem.DpuValue);
            // The sentinel means no DPU value is stored and is shown as an empty box. setValues
            // maps an empty or unparseable box back to it.
            txtDpuValue.Text = (std.DPUValue == DRANERELMath.Sentinel() ? "" : std.DPUValue.ToString(fmtStr));
            txtDpuValue.Tag = new TagItem(lblDpuValue, txtDpuValue.Text);

            // MEMO
            lblMemo.Text = Main.StatsLabels().LabelOrDefaultDMS(DStatItem.Memo);
            txtMemo.Text = std.Memo;
            txtMemo.Tag = new TagItem(lblMemo, txtMemo.Text);

            //DEFECTS
            if (dmdl == null)
            {
                dmdl = new Dictionary<int, string>();
                cost = new Dictionary<int, string>();
                dmdlReverse = new Dictionary<string, int>();

                // Each entry fills three tables under the same ID. An entry with no description
                // gets a placeholder such as "[Not Set 7]" for ID 7, so it can still be listed and
                // looked up. An ID below one only triggers a warning, and the entry is still
                // added.
                foreach (var entry in dmdlManager.GetAll(true))
                {
                    if (string.IsNullOrEmpty(entry.Description))
                    {
                        entry.Description = string.Format("[Not Set {0}]", entry.ID);
                    }
                    else if (entry.ID < 1)
                    {
                        DRANERELMsg.Show("Warning: The defect '" + entry.Description + "' has an ID of less than one. Please contact your database administrator and modify the ID to be greater than zero.");
                    }

                    // Add throws if two entries share an ID, while the reverse indexer lets a
                    // repeated description map to the later ID.
                    dmdl.Add(entry.ID, entry.Description);
                    cost.Add(entry.ID, entry.Cost.ToString());
                    dmdlReverse[entry.Description] = entry.ID;
                }
            }

            defectstr = "";
            // Labels are joined with tabs, so A and B give "A\tB". No labels give "", which
            // orgDefects then copies.
            var codes = DMSProcess.GetDefectLabelsForProcess(ado, cfg, process.Trim());

            foreach (var tmp in codes)
            {
                defectstr += (defectstr.Length == 0 ? tmp : "\t" + tmp);
            }
            orgDefects = defectstr;
        }

        private void saveStandard()
        {
            Main.Audit().ClearReason();

            setValues();
            std.StoreStandard();

            // If this is a new record, no need to write to audit, it will just create a MOST RECENT ADDED entry...
            if (!newStd && cfg.GetBool(CfgItem.auditstd))
            {
                writeToAuditTrail();
            }

            // Nothing defect-related runs when the label string is unchanged and no defect was
            // created or edited.
            if (orgDefects != defectstr || dmdlNew.Count > 0 || dmdlChange.Count > 0)
            {
                // addDefects runs first because changeDefects and storeDefects look up defects
                // with negative keys in the cache by description, so those defects must be
                // inserted before the lookup.
                if (dmdlNew.Count > 0) { addDefects(); }
                if (dmdlChange.Count > 0) { changeDefects(); }
                if (orgDefects != defectstr) { storeDefects(); }

                if (!newStd && cfg.GetBool(CfgItem.auditstd))
                {
                    writeDefectsToAuditTrail();
                }
            }
        }

        private void changeDefects()
        {
            var cache = dmdlManager.GetCache();

            foreach (var defect in dmdlChange)
            {
                string costStr = costChange[defect.Key];
                double cost = 0;
                // An unparseable cost leaves cost at 0, since TryParse sets its output to zero on
                // failure.
                double.TryParse(costStr, out cost);

                // If this defect is new, it has a key that is negative, change key to new value in db
                int key = defect.Key;
                if (key < 0)
                {
                    // Looks up the just-inserted defect by its current description to get the ID
                    // it was given.
                    key = cache[defect.Value].ID;
                }

                // Get current values for the defect, needed for logging changes to audit trail...
                JalleRio.Retrieval.DMDLEntry current;
                // A defect not found in the cache is skipped, with no update and no audit entry.
                if (cache.TryGet(key, out current))
                {
                    string errorMsg;
                    // The audit entry is written only on success. On failure the manager's message
                    // is shown and the loop moves on to the next defect.
                    if (dmdlManager.UpdateDefect(key, defect.Value, cost, out errorMsg))
                    {
                        writeChangedDefectsToAuditTrail(current.Description, current.Cost.ToString(), defect.Value, cost.ToString());
                    }
                    else
                    {
                        DRANERELMsg.Show(errorMsg);
                    }
                }
            }
        }

        /// <summary>
        /// Writes one audit entry that names the old description, adding each part only when that
        /// value differs. A cost change from 5 to 7 with the same description gives the label,
        /// "changed: " and only the cost text.
        /// </summary>
        private void writeChangedDefectsToAuditTrail(string oldDesc, string oldCost, string newDesc, string newCost)
        {
            AuditType type = AuditType.DMSDefect;
            string username = Main.User().UserValue(UserItem.Username);
            string appname = Main.User().UserValue(UserItem.AppName);
            string table = cfg.GetTable(TableName.DMDL);

            string recordDetail = "\"" + oldDesc + "\"";

            string resStr = cfg.GetStr(CfgItem.dfctlabel);
            string pinfo = resStr + " changed: ";
            if (oldDesc != newDesc)
            {
                pinfo += DRANERELStrings.GetResourceString(StdStr.DefectDescChange, oldDesc, newDesc) + ".  ";
            }
            if (oldCost != newCost)
            {
                pinfo += DRANERELStrings.GetResourceString(StdStr.DefectCostChange, oldCost, newCost) + ".";
            }

            Main.Audit().WriteAudit(type, username, appname, table, "Change", recordDetail, pinfo);
        }

        /// <summary>
        /// IDs start one above the highest existing ID, or at 1 when that maximum is negative, and
        /// grow by one per defect. With a maximum of 41 and two new defects, they get 42 and 43.
        /// </summary>
        private void addDefects()
        {
            int newDefectID = dmdlManager.GetMaxDefectID();
            if (newDefectID < 0) { newDefectID = 0; }
            newDefectID++; // start with one unser

            foreach (var pair in dmdlNew)
            {
                string costStr = costNew[pair.Key];
                double cost = 0;
                double.TryParse(costStr, out cost);

                string errorMsg;
                if (!dmdlManager.AddDefect(newDefectID, pair.Value, cost, out errorMsg))
                {
                    DRANERELMsg.Show(errorMsg);
                }

                // The ID advances even when AddDefect fails, so a failure leaves a gap in the
                // sequence.
                newDefectID++; // Next unique ID...
            }
        }

        /// <summary>
        /// An empty selection clears every link for the process. Otherwise each selected label
        /// known to dmdlReverse becomes an ID, and the whole set is written at once.
        /// </summary>
        private void storeDefects()
        {
            if (string.IsNullOrEmpty(defectstr))
            {
                DMSProcess.ClearProcessDefects(ado, cfg, std.Process);
            }
            else
            {
                var cache = dmdlManager.GetCache();

                List<int> defectID = new List<int>();

                // Convert defect list to IDs...
                foreach (var defect in defectstr.Split('\t'))
                {
                    // Labels missing from dmdlReverse are dropped from the stored set.
                    if (dmdlReverse.ContainsKey(defect))
                    {
                        int key = dmdlReverse[defect];
                        // A negative key marks a defect added this session and is replaced by its
                        // database ID found by description. If that lookup fails, the negative key
                        // is kept.
                        if (key < 0)
                        {
                            JalleRio.Retrieval.DMDLEntry entry;
                            if(cache.TryGet(defect, out entry))
                            {
                                key = entry.ID;
                            }
                        }
                        defectID.Add(key);
                    }
                }
                DMSProcess.SetProcessDefects(ado, cfg, std.Process, defectID);
            }
        }

        private void writeToAuditTrail()
        {
            // Visits the form's direct controls with a TagItem tag, which are the three text
            // boxes. It writes one change record for each field whose text differs from its text
            // at open, comparing as text, so retyping the same day in another date format still
            // counts.
            foreach (Control control in Controls)
            {
                if (control.Tag is TagItem)
                {
                    TagItem ti = (TagItem)control.Tag;
                    if (valueChanged(ti.OrgValue, control.Text))
                    {
                        AuditType type = AuditType.DMSProcess;
                        string username = Main.User().UserValue(UserItem.Username);
                        string appname = Main.User().UserValue(UserItem.AppName);
                        string table = cfg.GetTable(TableName.DMProc);
                        string recordDetail = "\"" + std.PartNo + "\",\"" + std.Process + "\"";
                        string description = ti.Description;
                        string oldValue = ti.OrgValue;
                        string newValue = control.Text;

                        Main.Audit().WriteChange(type, username, appname, table, recordDetail, description, oldValue, newValue);
                    }
                }
            }
        }

        private bool valueChanged(string oldVal, string newVal)
        {
            // Plain string inequality, so differences in case or spacing count as a change.
            return (newVal != oldVal);
        }

        /// <summary>
        /// Compares the two tab-separated lists and drops labels found in both, leaving additions
        /// in defs and removals in orgDefs. Each remaining label gets its own audit entry. For
        /// example, original "A\tB" and current "B\tC" give one Added entry for C and one Removed
        /// entry for A.
        /// </summary>
        private void writeDefectsToAuditTrail()
        {
            AuditType type = AuditType.DMSProcess;
            string username = Main.User().UserValue(UserItem.Username);
            string appname = Main.User().UserValue(UserItem.AppName);
            string ptable = cfg.GetTable(TableName.DMProc);
            string recordDetail = "\"" + std.Process + "\"";
            string pinfo = cfg.GetStr(CfgItem.dfctlabel_p);
            var defs = new List<string>(defectstr.Split('\t'));

            var orgDefs = new List<string>(orgDefects.Split('\t'));

            foreach (var def in defectstr.Split('\t'))
            {
                if (defs.Contains(def) && orgDefs.Contains(def))
                {
                    defs.Remove(def);
                    orgDefs.Remove(def);
                }
            }

            string resStr = cfg.GetStr(CfgItem.dfctlabel);
            foreach (var def in defs)
            {
                string outstr = DRANERELStrings.GetResourceString(StdStr.DefectAdded, def, resStr);
                Main.Audit().WriteAudit(type, username, appname, ptable, "Change", recordDetail, outstr);
            }

            foreach (var def in orgDefs)
            {
                string outstr = DRANERELStrings.GetResourceString(StdStr.DefectRemoved, def, resStr);
                Main.Audit().WriteAudit(type, username, appname, ptable, "Change", recordDetail, outstr);
            }
        }

        /// <summary>
        /// Copies the boxes into std. readyToSave runs first, so a non-empty date already parses
        /// here.
        /// </summary>
        private void setValues()
        {
            double tmp;
            // The DPU DATE
            if (txtDpuDate.Text.Length == 0)
            {
                std.DPUDate = "";
            }
            else
            {
                DateTime dt;
                DateTime.TryParse(txtDpuDate.Text, out dt);
                // Only the first eight characters of DateToStr's result are stored.
                std.DPUDate = DRANERELStrings.DateToStr(dt).Substring(0, 8);
            }

            // An empty or unparseable DPU value becomes the sentinel, and the memo is stored
            // trimmed.
            std.DPUValue = (double.TryParse(txtDpuValue.Text, out tmp) ? tmp : DRANERELMath.Sentinel());
            std.Memo = txtMemo.Text.Trim();
        }

        /// <summary>
        /// Returns "" when the input can be saved; otherwise it returns the message to show after
        /// focusing the offending box. Both boxes are trimmed in place first, so the trimmed text
        /// is what setValues and the audit see.
        /// </summary>
        private string readyToSave()
        {
            txtDpuDate.Text = txtDpuDate.Text.Trim();
            txtDpuValue.Text = txtDpuValue.Text.Trim();

            DateTime dt;
            if (txtDpuDate.Text.Length > 0 && !DateTime.TryParse(txtDpuDate.Text, out dt))
            {
                txtDpuDate.Focus();
                return JalleRio.Properties.Resources.InvalidEntry;
            }

            // Empty fields pass. A value must parse and be zero or more, so -1 is rejected and 0
            // accepted.
            if (txtDpuValue.Text.Length > 0)
            {
                double dpuVal;
                if (!double.TryParse(txtDpuValue.Text, out dpuVal))
                {
                    txtDpuValue.Focus();
                    return JalleRio.Properties.Resources.InvalidEntry;
                }
                if (dpuVal < 0)
                {
                    txtDpuValue.Focus();
                    return StdStr.NotZeroOrAbove;
                }
            }

            return "";
        }

        private void btnOk_Click(System.Object sender, System.EventArgs e)
        {
            string errMsg = readyToSave();
            if (string.IsNullOrEmpty(errMsg))
            {
                saveStandard();
                // Setting DialogResult closes the modal dialog. saveStandard reports errors only
                // through messages, so the dialog closes with OK even if a defect write failed.
                this.DialogResult = DialogResult.OK;
            }
            else if (errMsg != "SKIP")
            {
                DRANERELMsg.Show(errMsg);
            }
        }

        private void btnCancel_Click(System.Object sender, System.EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        // ==========================================================================	
        // Copies the data into clipboard for easy pasting...
        // ==========================================================================	
        private void btnPrint_Click(System.Object sender, System.EventArgs e)
        {
            string crlf = "\r\n";
            // Lists the process, the current date and time, then one "label = text" line for each
            // tagged control in the order of the Controls collection.
            string outstr = cfg.GetStr(CfgItem.proclabel) + " = " + lblProc.Text;
            outstr += crlf + DRANERELStrings.GetResourceString(JalleRio.Properties.Resources.PrintedOn, DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString());

            outstr += crlf;
            foreach (Control control in Controls)
            {
                if (control.Tag is TagItem)
                {
                    TagItem ti = (TagItem)control.Tag;
                    outstr += crlf + ti.Description + " = " + control.Text;
                }
            }
            Clipboard.SetText(outstr);
            DRANERELMsg.Show(StdStr.PrintMsg);
        }

        /// <summary>
        /// Offers every known defect, from the database and pending new ones, as
        /// "description\tcost" items, and preselects the labels now in defectstr. On OK it rebuilds
        /// defectstr, queues new and changed defects and keeps dmdlReverse pointing each
        /// description at its key. Nothing is written to the database here.
        /// </summary>
        private void btnDefects_Click(object sender, System.EventArgs e)
        {
            List<ListItem> poss = new List<ListItem>();
            foreach (var key in dmdl.Keys)
            {
                poss.Add(new ListItem(dmdl[key] + "\t" + cost[key], key));
            }

            foreach (var key in dmdlNew.Keys)
            {
                poss.Add(new ListItem(dmdlNew[key] + "\t" + costNew[key], key));
            }

            List<ListItem> sels = new List<ListItem>();
            string[] tmp = defectstr.Split('\t');
            foreach (var code in tmp)
            {
                if (string.IsNullOrEmpty(code) || !dmdlReverse.ContainsKey(code)) { continue; }

                int key = dmdlReverse[code];
                
                // A pending new cost wins over the database cost, which wins over "0".
                string lookup = "0";
                if (cost.ContainsKey(key))
                {
                    lookup = cost[key];
                }

                if (costNew.ContainsKey(key))
                {
                    lookup = costNew[key];
                }

                if (dmdlReverse.ContainsKey(code))
                {
                    sels.Add(new ListItem(code + "\t" + lookup, key));
                }
            }

            string title = cfg.GetStr(CfgItem.dfctlabel_p);
            string msg = DRANERELStrings.GetResourceString(StdStr.DefectsForProc, title, std.Process);
            MultiListDlg selector = new MultiListDlg(msg, title, true, true, true, true, poss, sels, true, true, true, std.Process);
            DialogResult dr = selector.ShowDialog();
            if (dr == DialogResult.OK)
            {
                sels = selector.SelectedItems();
                defectstr = "";
                if (sels.Count > 0)
                {
                    for (int ii = 0; ii < sels.Count; ii++)
                    {
                        string tmpsel = sels[ii].ToString(); ;
                        if (tmpsel.Contains("\t"))
                        {
                            // Only the description before the tab is kept, so "Scratch\t2.5"
                            // becomes "Scratch".
                            tmpsel = tmpsel.Substring(0, tmpsel.IndexOf("\t"));
                        }
                        defectstr += (ii == 0 ? tmpsel : "\t" + tmpsel);
                    }
                }

                // New defects
                var newOnes = selector.NewItems();

                foreach (var store in newOnes)
                {
                    string[] split = store.ToString().Split('\t');
                    // The item's data carries its key, and Convert.ToInt32 throws if that is not
                    // an integer string.
                    int newkey = Convert.ToInt32(store.Data().ToString());

                    dmdlNew.Add(newkey, split[0]);
                    costNew.Add(newkey, split[1]);

                    // remove master, if new defect key is already in list
                    if (dmdlReverse.ContainsValue(newkey) &&
                        dmdl.ContainsKey(newkey))
                    {
                        dmdlReverse.Remove(dmdl[newkey]);
                    }

                    // Add throws if the same description is already mapped.
                    dmdlReverse.Add(split[0], newkey);
                }

                // Changed defects
                var updated = selector.ChangedItems();

                foreach (var update in updated)
                {
                    int key = Convert.ToInt32(update.Data().ToString());
                    string[] args = update.ToString().Split('\t');
                    string oldDefect = string.Empty;

                    // The old description comes from the pending new entry if there is one, else
                    // from the database map. It is needed to remove the stale reverse mapping.
                    if (dmdl.ContainsKey(key))
                    {
                        oldDefect = dmdl[key];
                    }
                    if (dmdlNew.ContainsKey(key))
                    {
                        oldDefect = dmdlNew[key];
                    }

                    // dmdl pertains to defects with IDs from database
                    if (dmdl.ContainsKey(key))
                    {
                        dmdl[key] = args[0];
                        cost[key] = args[1];
                    }
                    // dmdlNew pertains to defects with key that's negative, they were new and changed before saving the standard, pending change...
                    else if (dmdlNew.ContainsKey(key))
                    {
                        dmdlNew[key] = args[0];
                        costNew[key] = args[1];
                    }

                    // Editing one defect several times in a session keeps only the latest
                    // description and cost.
                    if (dmdlChange.ContainsKey(key))
                    {
                        dmdlChange[key] = args[0];
                        costChange[key] = args[1];
                    }
                    else
                    {
                        dmdlChange.Add(key, args[0]);
                        costChange.Add(key, args[1]);
                    }

                    // remove defect from reverse defect collection
                    if (dmdlReverse.ContainsValue(key))
                    {
                        dmdlReverse.Remove(oldDefect);
                    }

                    // update reverse defect collection
                    dmdlReverse.Add(args[0], key);
                }
            }
        }

        /// <summary>
        /// Opens the date picker on the typed date, or on today when the box is empty or
        /// unparseable, and writes the chosen start date back in short date format.
        /// </summary>
        private void btnCalendar_Click(object sender, EventArgs e)
        {
            DateTime lastDate;
            
            if (!DateTime.TryParse(txtDpuDate.Text, out lastDate))
            {
                lastDate = DateTime.Now;
            }

            DatesDlg dlg = new DatesDlg(lastDate, true, 0, JalleRio.Properties.Resources.SelectDate, lblDpuDate.Text, false);
            DialogResult result = dlg.ShowDialog();
            if (result == DialogResult.OK)
            {
                txtDpuDate.Text = dlg.StartDate().ToShortDateString();
            }
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose call, not during
            // finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnOk = new System.Windows.Forms.Button();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblProc = new System.Windows.Forms.Label();
            this.lblDpuDate = new System.Windows.Forms.Label();
            this.lblDpuValue = new System.Windows.Forms.Label();
            this.lblMemo = new System.Windows.Forms.Label();
            this.btnDefects = new System.Windows.Forms.Button();
            this.txtDpuDate = new System.Windows.Forms.TextBox();
            this.txtMemo = new System.Windows.Forms.TextBox();
            this.txtDpuValue = new System.Windows.Forms.TextBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnCalendar = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.Location = new System.Drawing.Point(33, 297);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(100, 42);
            this.btnOk.TabIndex = 13;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.Location = new System.Drawing.Point(195, 297);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(100, 42);
            this.btnPrint.TabIndex = 14;
            this.btnPrint.Text = "Copy To Clipboard";
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(519, 297);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(100, 42);
            this.btnCancel.TabIndex = 16;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblProc
            // 
            this.lblProc.AutoSize = true;
            this.lblProc.Location = new System.Drawing.Point(30, 32);
            this.lblProc.Name = "lblProc";
            this.lblProc.Size = new System.Drawing.Size(33, 13);
            this.lblProc.TabIndex = 0;
            this.lblProc.Text = "Proc";
            // 
            // lblDpuDate
            // 
            this.lblDpuDate.Location = new System.Drawing.Point(16, 104);
            this.lblDpuDate.Name = "lblDpuDate";
            this.lblDpuDate.Size = new System.Drawing.Size(300, 13);
            this.lblDpuDate.TabIndex = 2;
            this.lblDpuDate.Text = "Dpu Date";
            this.lblDpuDate.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblDpuValue
            // 
            this.lblDpuValue.Location = new System.Drawing.Point(16, 150);
            this.lblDpuValue.Name = "lblDpuValue";
            this.lblDpuValue.Size = new System.Drawing.Size(300, 13);
            this.lblDpuValue.TabIndex = 4;
            this.lblDpuValue.Text = "Dpu Value";
            this.lblDpuValue.TextAlign = System.Drawing.ContentAlignment.TopRight;
            // 
            // lblMemo
            // 
            this.lblMemo.AutoSize = true;
            this.lblMemo.Location = new System.Drawing.Point(33, 200);
            this.lblMemo.Name = "lblMemo";
            this.lblMemo.Size = new System.Drawing.Size(40, 13);
            this.lblMemo.TabIndex = 6;
            this.lblMemo.Text = "Memo";
            // 
            // btnDefects
            // 
            this.btnDefects.Location = new System.Drawing.Point(357, 297);
            this.btnDefects.Name = "btnDefects";
            this.btnDefects.Size = new System.Drawing.Size(100, 42);
            this.btnDefects.TabIndex = 15;
            this.btnDefects.Text = "[Defects]...";
            this.btnDefects.UseVisualStyleBackColor = true;
            this.btnDefects.Click += new System.EventHandler(this.btnDefects_Click);
            // 
            // txtDpuDate
            // 
            this.txtDpuDate.Location = new System.Drawing.Point(344, 99);
            this.txtDpuDate.Name = "txtDpuDate";
            this.txtDpuDate.Size = new System.Drawing.Size(100, 20);
            this.txtDpuDate.TabIndex = 3;
            // 
            // txtMemo
            // 
            this.txtMemo.Location = new System.Drawing.Point(33, 222);
            this.txtMemo.Name = "txtMemo";
            this.txtMemo.Size = new System.Drawing.Size(585, 20);
            this.txtMemo.TabIndex = 7;
            // 
            // txtDpuValue
            // 
            this.txtDpuValue.Location = new System.Drawing.Point(344, 146);
            this.txtDpuValue.Name = "txtDpuValue";
            this.txtDpuValue.Size = new System.Drawing.Size(100, 20);
            this.txtDpuValue.TabIndex = 5;
            // 
            // panel1
            // 
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel1.Location = new System.Drawing.Point(33, 278);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(585, 2);
            this.panel1.TabIndex = 12;
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panel2.Location = new System.Drawing.Point(33, 62);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(585, 2);
            this.panel2.TabIndex = 1;
            // 
            // btnCalendar
            // 
            this.btnCalendar.Image = ((System.Drawing.Image)(Filter.calndr20));
            this.btnCalendar.Location = new System.Drawing.Point(453, 97);
            this.btnCalendar.Name = "btnCalendar";
            this.btnCalendar.Size = new System.Drawing.Size(25, 25);
            this.btnCalendar.TabIndex = 18;
            this.btnCalendar.UseVisualStyleBackColor = true;
            this.btnCalendar.Click += new System.EventHandler(this.btnCalendar_Click);
            // 
            // EditDProcDlg
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(652, 350);
            this.Controls.Add(this.btnCalendar);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.txtDpuValue);
            this.Controls.Add(this.txtMemo);
            this.Controls.Add(this.txtDpuDate);
            this.Controls.Add(this.btnDefects);
            this.Controls.Add(this.lblMemo);
            this.Controls.Add(this.lblDpuValue);
            this.Controls.Add(this.lblDpuDate);
            this.Controls.Add(this.lblProc);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.btnOk);
            this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EditDProcDlg";
            this.ShowInTaskbar = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Edit [Process]";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }

    /// <summary>
    /// Pairs a field's label with the text shown when the dialog opened. Description reads the
    /// label's text at each call, so it reflects the label as set in the constructor.
    /// </summary>
    internal class TagItem
    {
        private Label label;
        private string originalValue;

        public TagItem(Label lbl, string val)
        {
            this.label = lbl;
            this.originalValue = val;
        }

        public string Description
        {
            get
            {
                return this.label.Text;
            }
        }

        public string OrgValue
        {
            get
            {
                return this.originalValue;
            }
        }
    }
}

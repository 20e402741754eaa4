/*
 * Edits a retrieval object in place: each button, list or count handler writes the user's choice
 * straight into retr, then SetDisplay redraws every control from retr. retr.SPC picks between two
 * shapes, SPC and DMS. The Partno and Process properties cast retr to the matching type, while the
 * DMS-only and SPC-only handlers cast directly. SetDisplay hides the controls that don't apply to
 * the current shape. Only the two-argument constructor sets retr and main, which every handler and
 * SetDisplay read.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace JalleRio.Scripting.Design
{
    public partial class RetrievalEditor : UserControl
    {
        SetRetrieval retr;
        DRANERELMain main;
        String partlbl;
        String proclbl;
        /// <summary>
        /// Guards the one-time 240-pixel narrowing for SPC, since SetDisplay runs again after every
        /// edit.
        /// </summary>
        bool narrowed;

        public RetrievalEditor()
        {
            InitializeComponent();
        }

        public RetrievalEditor(SetRetrieval retr, DRANERELMain main) 
            : this()
        {
            this.retr = retr;
            this.main = main;

            // The configured labels replace the placeholders in the radio texts, e.g. labels
            // "Part" and "Op" turn "[PN] and [Proc]" into "Part and Op".
            partlbl = main.cfg.GetStr(CfgItem.partlabel);
            proclbl = main.cfg.GetStr(CfgItem.proclabel);
            procRdo.Text = proclbl;
            pnprocRdo.Text = pnprocRdo.Text.Replace("[Proc]", proclbl).Replace("[PN]", partlbl);

            //If they fill in a partno and then open the editor (example: C&M then Chart Control)
            //select the first button right away since that's more likely what they want
            if (!retr.SPC && !string.IsNullOrWhiteSpace(((SetRetrievalDMS)retr).Partno))
            {
                // Checking this radio fires contents_CheckChanged for both radios; procRdo is then
                // unchecked, so Partno is kept.
                pnprocRdo.Checked = true;
            }
            SetDisplay();
        }

        void SetDisplay()
        {
            if (retr.SPC)
            {
                // SPC has no process choice, so the part group takes over the hidden process
                // group's position.
                partnoGrp.Text = partlbl;
                procGrp.Visible = false;
                partnoGrp.Location = procGrp.Location;
                // Process is not read here because its getter throws for SPC.
                partnoBox.Text = Partno;
            }
            else
            {
                String propText = Process;
                if (!String.IsNullOrEmpty(Partno))
                {
                    // A part number is shown before the process, tab-separated, e.g. "A1" and "P2"
                    // display as "A1\tP2".
                    propText = Partno + "\t" + propText;
                }
                partnoBox.Text = propText;
                if (procRdo.Checked)
                {
                    partnoGrp.Text = procRdo.Text;
                }
                else
                {
                    partnoGrp.Text = pnprocRdo.Text;
                }
            }

            daterangeLbl.Text = GetDateRangeStr(retr.PeriodStr);
            filterLbl.Text = retr.Filter.Replace("{", "").Replace("}", "");

            if (!retr.SPC)
            {
                // Both lists are rebuilt on every SetDisplay, and setting their selection fires
                // the index-changed handlers, which write the selection back into retr.
                FillSortBy();
                countBox.Visible = countLbl.Visible = false;
            }
            else //SPC
            {
                dmsSettingsGrp.Visible = false;
                if (!narrowed)
                {
                    Width -= 240;
                    narrowed = true;
                }
                // Setting Value fires countBox_ValueChanged, which writes it back. A Count outside
                // the box's range of 0 to 1,000,000 makes this assignment throw.
                countBox.Value = ((SetRetrievalSPC)retr).Count;
            }
        }

        void FillSortBy()
        {
            // Only the first item that contains <<UDL2>> gets trace label 2 substituted; the loop
            // stops there.
            List<String> SortByItems = new List<string>(DRANERELStrings.SplitPipes(CfgStr.defaultgroupbyitems));
            for(int i=0; i<SortByItems.Count; i++)
            {
                if (SortByItems[i].Contains("<<UDL2>>"))
                {
                    SortByItems[i] = SortByItems[i].Replace("<<UDL2>>", main.cfg.TraceLabel(2));
                    break;
                }
            }

            //bit of repeated work here to get the traces since we don't save them with the retrievals because they
            //won't change mid session
            List<int> traces = main.cfg.DefinedTrace(false);
            // Each defined trace label is appended after the default items, so dpuCmbo offers
            // both.
            List<String> traceStrs = traces.Select(x => main.cfg.TraceLabel(x)).ToList();
            SortByItems.AddRange(traceStrs);

            var paretoOpts = main.cfg.ParetoSortOptions();
            paretoCmbo.Items.Clear();
            dpuCmbo.Items.Clear();
            // The pareto options map integers to labels; the combo shows only the labels, and
            // paretoCmbo_SelectedIndexChanged maps a label back to its integer.
            paretoCmbo.Items.AddRange(paretoOpts.Select(x => x.Value).ToArray());
            dpuCmbo.Items.AddRange(SortByItems.ToArray());

            SetRetrievalDMS rdms = (SetRetrievalDMS)retr;
            // ParetoSortBy is stored as a string; a value that isn't one of the option keys leaves
            // paretoCmbo with no selection and ParetoSortBy unchanged.
            int paretoInt = Convert.ToInt32(rdms.ParetoSortBy);
            if (paretoOpts.ContainsKey(paretoInt))
            {
                paretoCmbo.SelectedItem = paretoOpts[paretoInt];
            }
            // IndexOf gives -1 when the stored group-by's label is not in the list, which leaves
            // dpuCmbo unselected.
            dpuCmbo.SelectedIndex = SortByItems.IndexOf(Scripting.Commands.RetrievalDMS.GetDPUStr(main.cfg, Convert.ToInt32(rdms.DPUGroupBy)));
        }

        String GetDateRangeStr(String periodStr)
        {
            DRANERELPeriod d = new DRANERELPeriod(main.cfg, periodStr);
            return d.PeriodLabel();
        }

        //pick a new partno or process we're loading
        //PickProcDlg || PickPartDlg
        private void editPNBtn_Click(object sender, EventArgs e)
        {
            // The process picker is used only for DMS with the process-only radio; an empty pick
            // changes nothing, otherwise the process is set and the part number cleared.
            if (!retr.SPC && procRdo.Checked)
            {
                PickProcDlg dlg = new PickProcDlg(false);
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    String proc = dlg.Process();
                    if (proc.Length > 0)
                    {
                        Process = proc;
                        Partno = "";
                    }
                }
            }
            else
            {
                // SPC picks a part alone; DMS picks part and process together and writes both
                // back, and the Process setter ignores the value for SPC.
                PickPartDlg dlg;
                if (retr.SPC)
                {
                    dlg = new PickPartDlg(Partno);
                }
                else
                {
                    dlg = new PickPartDlg(Partno, Process);
                }
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    Partno = dlg.PartNumber();
                    Process = dlg.Process();
                }
            }
            SetDisplay();
        }

        //PeriodDlg
        private void daterangeBtn_Click(object sender, EventArgs e)
        {
            // The dialog opens on the current period; on cancel PeriodStr stays as it was.
            PeriodDlg dlg = new PeriodDlg(main.cfg, retr.PeriodStr, false, 0);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                retr.PeriodStr = dlg.Period();
            }
            SetDisplay();
        }

        private void filterBtn_Click(object sender, EventArgs e)
        {
            // The filter kind follows the retrieval shape.
            FilterType ft;
            if (retr.SPC)
            {
                ft = JalleRio.FilterType.SPCPart;
            }
            else
            {
                ft = JalleRio.FilterType.Header;
            }
            FilterDlg h = new FilterDlg(main.ado, main.cfg, main.hil, main.filter, ft, "", "", retr.Filter);
            if (h.ShowDialog() == DialogResult.OK)
            {
                  Object s = h.Selected();
                  // A null selection from the dialog is stored as "All Data".
                  if (s == null)
                  {
                      retr.Filter = "All Data";
                  }
                  else
                  {
                      retr.Filter = s.ToString();
                  }
            }
            SetDisplay();
        }

        private void contents_CheckChanged(object sender, EventArgs e)
        {
            // Switching to process-only drops any part number so SetDisplay shows just the
            // process.
            if (procRdo.Checked)
            {
                Partno = "";
            }
            SetDisplay();
        }

        String Partno
        {
            get
            {
                if (retr.SPC)
                {
                    return ((SetRetrievalSPC)retr).Partno;
                }
                else
                {
                    return ((SetRetrievalDMS)retr).Partno;
                }
            }
            set
            {
                if (retr.SPC)
                {
                    ((SetRetrievalSPC)retr).Partno = value;
                }
                else
                {
                    ((SetRetrievalDMS)retr).Partno = value;
                }
            }
        }

        /// <summary>
        /// The getter throws for SPC, so callers read it only after checking retr.SPC; the setter
        /// ignores values for SPC.
        /// </summary>
        String Process
        {
            get
            {
                if (retr.SPC)
                {
                    throw new Exception("There is not process for SPC");
                }
                return ((SetRetrievalDMS)retr).Process;
            }
            set
            {
                if (retr.SPC)
                {
                    //skip it
                }
                else
                {
                    ((SetRetrievalDMS)retr).Process = value;
                }
            }
        }

        private void paretoCmbo_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected, e.g. while FillSortBy clears the
            // items, and then nothing is written.
            if (paretoCmbo.SelectedIndex != -1)
            {
                // The shown label is turned back into its integer through GetParetoInt and stored
                // as a string.
                String s = paretoCmbo.Items[paretoCmbo.SelectedIndex].ToString();
                ((SetRetrievalDMS)retr).ParetoSortBy = Commands.RetrievalDMS.GetParetoInt(main.cfg, s).ToString();
            }
        }

        private void dpuCmbo_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (dpuCmbo.SelectedIndex != -1)
            {
                // As for the pareto list, the label is mapped to its integer through GetDPUInt and
                // stored as a string.
                String s = dpuCmbo.Items[dpuCmbo.SelectedIndex].ToString();
                ((SetRetrievalDMS)retr).DPUGroupBy = Commands.RetrievalDMS.GetDPUInt(main.cfg, s).ToString();
            }
        }

        private void oeeBtn_Click(object sender, EventArgs e)
        {
            String oee = DStatItem.OEE.ToString();
            String label = DRANERELStrings.RetrSettingLabel(oee, false, Main.StatsLabels());
            // The dialog starts from the current OEE group-by, which is replaced only when the
            // dialog returns OK.
            GroupBy g = new GroupBy(Main.Config(), label, ((SetRetrievalDMS)retr).OEEGroupBy, oee);
            if (g.ShowDialog() == DialogResult.OK)
            {
                ((SetRetrievalDMS)retr).OEEGroupBy = g.GetGroupBy();
            }
        }

        /// <summary>
        /// Runs on user edits and whenever SetDisplay sets Value for an SPC retrieval; the box is
        /// hidden for DMS.
        /// </summary>
        private void countBox_ValueChanged(object sender, EventArgs e)
        {
            ((SetRetrievalSPC)retr).Count = (int)countBox.Value;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace JalleRio
{
	/// <summary>
	/// Variable (SPC) statistic selection dialog; the DMS version is SelectDStatDlg.
	/// </summary>
	public partial class SelectVStatDlg : Form
	{
		#region Class Data and Properties
		ListItem[] allStat;		// the whole list
		StatLabels statLbl;		// all the stat labels

		bool addDashOpt = false;	// dash and parenthesis options were asked for
		bool forTitles = false;		// the title variant of those options was asked for
		#endregion Class Data and Properties

		/// <summary>
		/// class constructor
		/// </summary>
		/// <param name="statsLbls">all the normal labels, without dashes, etc.</param>
		/// <param name="statNumber">original selection, -1 for none</param>
		/// <param name="title">title</param>
		public SelectVStatDlg(StatLabels statsLbls, int statNumber, string title)
		{
			InitializeComponent();

			if (title.Length > 0) this.Text = title;		// provide a default for the dialog title

			statLbl = statsLbls;			// save the stat labels

			fillStat();			// get ready to choose a stat
			// -1 means no initial choice, so the first row is selected when the list has any.
			if (statNumber == -1)
			{
				if (lstStat.Items.Count > 0) lstStat.SelectedIndex = 0;
			}
			else selectStat(statNumber);
		}

		/// <summary>
		/// class constructor for a multiple selection with possible dot and parenthesis choices
		/// </summary>
		/// <param name="statsLbls">all the normal labels, without dashes, etc.</param>
		/// <param name="statNumbers">list of original selections</param>
		/// <param name="title">title</param>
		/// <param name="addDashOptions">how to display dashes and parentheses options</param>
		/// <param name="graphicOptions">should there be graphic options; false gives the title variant</param>
		public SelectVStatDlg(StatLabels statsLbls, List<int> statNumbers, string title, bool addDashOptions, bool graphicOptions)
		{
			InitializeComponent();

			if (title.Length > 0) this.Text = title;		// provide a default for the dialog title

			statLbl = statsLbls;			// save the stat labels
			addDashOpt = addDashOptions;	// save how to display dashes and parentheses options
			forTitles = !graphicOptions;	// if we want special graphic options
			fillStat();			// get ready to choose a stat

			lstStat.SelectionMode = SelectionMode.MultiExtended;

			foreach (int statNumber in statNumbers)
				selectStat(statNumber);
		}

		/// <summary>
		/// select a statistic in the list; a number not in the list is added at the end
		/// </summary>
		/// <param name="statNumber">the statistic number</param>
		void selectStat(int statNumber)
		{
			bool found = false;

			foreach (object obj in lstStat.Items)
			{
				ListItem itm = (ListItem)obj;
				if ((int)itm.Data() == statNumber)
				{
					lstStat.SetSelected(WinFunctions.FindStringExactCaseSensitive(lstStat, itm.ToString()), true);
					found = true;
					break;
				}
			}

			if (!found)			// we didn't find it, so add it to the end of the list and select
			{
				string lbl;
				// Trace items: below -999 (trace 1 is -1000) and, in titles, 701 to 799
				// (trace 1 is 701).
				if (statNumber < -999) lbl = HSIStrings.GetResourceString(ChartStr.LastItem, Main.Config().TraceLabel(Math.Abs(statNumber) - 999));
				else if (statNumber > 700 && statNumber < 800) lbl = HSIStrings.GetResourceString(ChartStr.LastItem, Main.Config().TraceLabel(statNumber - 700));
				else lbl = statLbl.LabelOrDefaultSPC(statNumber);
				lstStat.Items.Add(new ListItem(lbl, statNumber));
				lstStat.SetSelected(WinFunctions.FindStringExactCaseSensitive(lstStat, lbl), true);
			}
		}

		/// <summary>
		/// fill up the stat list
		/// </summary>
		void fillStat()
		{
			btnMagnify.Tag = 0;

			btnMagnify_Click(this, new EventArgs());
		}

		/// <summary>
		/// switch between the short and the full list of statistics
		/// </summary>
		private void btnMagnify_Click(object sender, EventArgs e)
		{
			Main.SwitchStatList(btnMagnify, lstStat, true, toolTip, statLbl);

			// Main.StatListAddDashOpt adds DMS (Pareto detail) choices only, so it is not called
			// for this SPC list; the dash and title flags therefore add nothing here.
			bool all = btnMagnify.Tag != null;
			lstStat.Sorted = all;			// if we're showing the whole list, then sort it

			// The search filter always works from this copy, so it is retaken after every rebuild.
			allStat = new ListItem[lstStat.Items.Count];
			lstStat.Items.CopyTo(allStat, 0);
		}

		private void txtStatSearch_TextChanged(object sender, EventArgs e)
		{
			searchStat(allStat, txtStatSearch.Text);
		}

		/// <summary>
		/// show the statistics matching the filter; selected ones stay listed and selected
		/// </summary>
		void searchStat(ListItem[] allItems, string srchText)
		{
			List<ListItem> unmatched = new List<ListItem>();

			foreach (ListItem itm in lstStat.SelectedItems)
			{
				unmatched.Add(new ListItem(itm.ToString(), itm.Data()));
			}

			lstStat.Items.Clear();
			if (allItems != null)
			{
				lstStat.Items.AddRange(Main.SearchFilter(allItems, srchText.Trim()));
			}

			foreach (ListItem itm in unmatched)
			{
				if (WinFunctions.FindStringExactCaseSensitive(lstStat, itm.ToString()) == -1)
				{
					lstStat.Items.Add(new ListItem(itm.ToString(), itm.Data()));
				}
				lstStat.SetSelected(WinFunctions.FindStringExactCaseSensitive(lstStat, itm.ToString()), true);
			}
		}

		/// <summary>
		/// return the stat number of the selection, -1 when nothing is selected
		/// </summary>
		public int StatNumber()
		{
			if (lstStat.SelectedItem == null) return -1;
			ListItem sel = (ListItem)lstStat.SelectedItem;
			return (int)sel.Data();
		}

		/// <summary>
		/// return numbers for a multiple selection listbox
		/// </summary>
		public List<int> StatNumbers()
		{
			List<int> statNumbers = new List<int>();

			foreach (ListItem itm in lstStat.SelectedItems)
			{
				statNumbers.Add((int)itm.Data());
			}

			return statNumbers;
		}

		private void lstStat_DoubleClick(object sender, EventArgs e)
		{
			if (lstStat.SelectionMode == SelectionMode.One || lstStat.SelectedItems.Count == 1)
			{
				this.DialogResult = btnOK.DialogResult;
				this.Close();
			}
		}
	}
}

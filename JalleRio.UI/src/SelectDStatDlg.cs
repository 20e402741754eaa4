using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace JalleRio
{
	/// <summary>
	/// This file manages the stat selection dialog.
	/// </summary>
	
	/// <summary>
	/// Class manages the dialog.
	/// </summary>
	public partial class SelectDStatDlg : Form
	{
		#region Class Data and Properties
		ListItem[] allStat;		// the whole list
		StatLabels statLbl;		// all the stat labels

		bool addDashOpt = false;	// do we want display the options to use dashes for n and N
		bool forTitles = false;		// do we want display the options to use dashes for titles
		#endregion Class Data and Properties

		/// <summary>
		/// class constructor
		/// </summary>
		/// <param name="statsLbls">all the normal labels, without dashes, etc.</param>
		/// <param name="statNumber">original selection</param>
		/// <param name="title">title</param>
		public SelectDStatDlg(StatLabels statsLbls, int statNumber, string title)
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
		/// class constructor for a dialogue with possible dot and parenthesis choices for the statistic
		/// </summary>
		/// <param name="statsLbls">all the normal labels, without dashes, etc.</param>
		/// <param name="statNumber">original selection may be special between -1000 and -1009</param>
		/// <param name="title">title</param>
		/// <param name="addDashOptions">how to display dashes and parentheses options</param>
		public SelectDStatDlg(StatLabels statsLbls, int statNumber, string title, bool addDashOptions)
		{
			InitializeComponent();

			if (title.Length > 0) this.Text = title;		// provide a default for the dialog title

			statLbl = statsLbls;			// save the stat labels
			addDashOpt = addDashOptions;	// how to display dashes and parenthese options

			fillStat();			// get ready to choose a stat
			// With dash options -1 is a valid selection, so only int.MinValue means no initial
			// choice here.
			if (statNumber == -1 && !addDashOpt || statNumber == int.MinValue)
			{
				if (lstStat.Items.Count > 0) lstStat.SelectedIndex = 0;
			}
			else selectStat(statNumber);
		}

		/// <summary>
		/// class constructor
		/// </summary>
		/// <param name="statsLbls">all the normal labels, without dashes, etc.</param>
		/// <param name="statNumbers">list of original selections</param>
		/// <param name="title">title</param>
		public SelectDStatDlg(StatLabels statsLbls, List<int> statNumbers, string title)
		{
			InitializeComponent();

			if (title.Length > 0) this.Text = title;		// provide a default for the dialog title

			statLbl = statsLbls;			// save the stat labels
			fillStat();			// get ready to choose a stat

			// Multiple selection is set after filling and before restoring choices, since
			// SetSelected with several rows needs a multi-select list.
			lstStat.SelectionMode = SelectionMode.MultiExtended;

			foreach (int statNumber in statNumbers)
				selectStat(statNumber);
		}

		/// <summary>
		/// class constructor for a dialogue with possible dot and parenthesis choices for the statistic
		/// </summary>
		/// <param name="statsLbls">all the normal labels, without dashes, etc.</param>
		/// <param name="statNumbers">list of original selections which may be special between -1000 and -1009</param>
		/// <param name="title">title</param>
		/// <param name="addDashOptions">how to display dashes and parentheses options</param>
		/// <param name="graphicOptions">should there be graphic options, like is used for titles</param>
		public SelectDStatDlg(StatLabels statsLbls, List<int> statNumbers, string title, bool addDashOptions, bool graphicOptions)
		{
			InitializeComponent();

			if (title.Length > 0) this.Text = title;		// provide a default for the dialog title

			statLbl = statsLbls;			// save the stat labels
			addDashOpt = addDashOptions;	// save how to display dashes and parentheses options
			// The stored flag is the inverse of the parameter: passing false turns on the title
			// variant of the options.
			forTitles = !graphicOptions;	// if we want special graphic options
			fillStat();			// get ready to choose a stat

			lstStat.SelectionMode = SelectionMode.MultiExtended;

			foreach (int statNumber in statNumbers)
				selectStat(statNumber);
		}

		/// <summary>
		/// select a statistic from the combobox
		/// </summary>
		/// <param name="statNumber">the FL statistic number</param>
		void selectStat(int statNumber)
		{
			bool found = false;
			
			// search for the statistic in the list
			foreach (object obj in lstStat.Items)
			{
				ListItem itm = (ListItem)obj;
				if ((int)itm.Data() == statNumber)
				{
					// The row is located again by its exact text because the list may be sorted
					// and its index can differ from the loop position.
					lstStat.SetSelected(WinFunctions.FindStringExactCaseSensitive(lstStat, itm.ToString()), true);
					found = true;
					break;
				}
			}

			// A number missing from the current list is appended and selected, so an earlier
			// selection is never silently dropped.
			if (!found)			// we didn't find it, so add it to the end of the list and select
			{
				string lbl;
				// Numbers below -999 name a trace rather than a stat; for example -1002 gives
				// trace label 1002 - 999 = 3.
				if (statNumber < -999) lbl = HSIStrings.GetResourceString(ChartStr.LastItem, Main.Config().TraceLabel(Math.Abs(statNumber) - 999));
				else lbl = statLbl.LabelOrDefaultDMS(statNumber);
				lstStat.Items.Add(new ListItem(lbl, statNumber));
				lstStat.SetSelected(WinFunctions.FindStringExactCaseSensitive(lstStat, lbl), true);
			}
		}


		/// <summary>
		/// fill up the stat combobox
		/// </summary>
		void fillStat()
		{
			// The tag is reset to 0 before the shared click handler runs, so the first fill starts
			// from a known state; the handler sets the list as full exactly when the tag is
			// non-null afterwards.
			btnMagnify.Tag = 0;

			btnMagnify_Click(this, new EventArgs());
		}

		/// <summary>
		/// the expand the stat choices
		/// </summary>
		private void btnMagnify_Click(object sender, EventArgs e)
		{
			// Sorting is switched on before the list is rebuilt when dash options are wanted, and
			// the final sort mode is set only after the options are added.
			if (addDashOpt) lstStat.Sorted = true;			// we're going to need to sort this

			Main.SwitchStatList(btnMagnify, lstStat, false, toolTip, statLbl);

			bool all = btnMagnify.Tag != null;
			bool addParen = addDashOpt && !forTitles;  // show options to use and ignore parentheses if we're not adding titles
			bool addDashParen = addDashOpt && all;		// draw separator without headings if we're not showing both dash and parenthese options
			Main.StatListAddDashOpt(lstStat, false, addParen, addParen, addDashOpt, addDashParen, forTitles);

			lstStat.Sorted = all;			// if we're showing the whole list, then sort it

			// The full set of choices is snapshotted here; the search filter always works from
			// this copy, so it must be retaken after every rebuild.
			allStat = new ListItem[lstStat.Items.Count];		// all the stat choices
			lstStat.Items.CopyTo(allStat, 0);

			return;
		}

		/// <summary>
		/// parse the search filter through the stat list
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void txtStatSearch_TextChanged(object sender, EventArgs e)
		{
			searchStat(allStat, txtStatSearch.Text);
		}

		/// <summary>
		/// search the stat list for statistics matching the filter
		/// </summary>
		/// <param name="allItems"></param>
		/// <param name="srchText"></param>
		void searchStat(ListItem[] allItems, string srchText)
		{
			// Selected rows are copied before the list is cleared, because clearing also empties
			// SelectedItems.
			List<ListItem> unmatched = new List<ListItem>();

			// first remember what is selected but not matching the search filter
			foreach (ListItem itm in lstStat.SelectedItems)
			{
				unmatched.Add(new ListItem(itm.ToString(), itm.Data()));
			}

			lstStat.Items.Clear();
			if (allItems != null)		// if it isn't empty
			{
				lstStat.Items.AddRange(Main.SearchFilter(allItems, srchText.Trim()));
			}

			// Rows selected before the search stay visible and selected even when they do not
			// match the filter.
			foreach (ListItem itm in unmatched)		// check for all the ones that didn't match; we need to re-add them and select them
			{
				if (WinFunctions.FindStringExactCaseSensitive(lstStat, itm.ToString()) == -1)	// not found, so need to add
				{
					lstStat.Items.Add(new ListItem(itm.ToString(), itm.Data()));
				}
				lstStat.SetSelected(WinFunctions.FindStringExactCaseSensitive(lstStat, itm.ToString()), true);
			}

			return;
		}

		/// <summary>
		/// return the stat number of the selection
		/// </summary>
		/// <returns>the number</returns>
		public int StatNumber()
		{
			// Returns -1 when nothing is selected, matching the constructor's no-choice value.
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
			// A double click accepts only when it leaves a single clear choice; in multi-select
			// mode with several rows the dialog stays open.
			if (lstStat.SelectionMode == SelectionMode.One || lstStat.SelectedItems.Count == 1)
			{
				this.DialogResult = btnOK.DialogResult;
				this.Close();
			}

			return;
		}
	}
}

/*
 * Lets the user search Active Directory users and groups in two lists and pick entries from
 * either. Each change to a search box starts a background query against the domain given to
 * SetDomain. The result is applied on completion only if the box still holds the text that was
 * searched. MultiSelect decides whether a selection in one list clears the other and raises
 * SelectedChanged. ShowCheckBoxes decides whether GetSelection reads checked or selected rows, and
 * whether checked rows survive a new search.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace JalleRio.ActiveDirectory
{
	public partial class ADUserGroupBrowser : UserControl
	{
		#region Instance Variables

		/// <summary>
		/// Domain passed to every user and group query; it stays unset until SetDomain is called.
		/// </summary>
		private string domain;
		/// <summary>
		/// Created once by the MultiSelect setter and reused, so the same instances can later be
		/// detached.
		/// </summary>
		private EventHandler clearUser;
		private EventHandler clearGroup;

		#endregion

		public ADUserGroupBrowser()
		{
			InitializeComponent();
			userLoader.Hide();
			groupLoader.Hide();

			// Setting false here attaches the cross-clearing handlers from the start, so by
			// default a selection lives in only one list at a time.
			MultiSelect = false;
			ShowCheckBoxes = false;
		}

		public void SetDomain(string domain)
		{
			ADAuthenticator.TryValidateDomain(domain);
			this.domain = domain;
		}

		#region Properties

		/// <summary>
		/// When false, a selection or check in one list clears the other list's selection and
		/// raises SelectedChanged. When true, the handlers are detached, so both lists may hold
		/// selections at once.
		/// </summary>
		public bool MultiSelect
		{
			get { return userView.MultiSelect; }
			set
			{
				userView.MultiSelect = groupView.MultiSelect = value;

				if (clearUser == null)
					clearUser = new EventHandler((sender, e) =>
				{
					if (userView.SelectedIndices.Count > 0)
						groupView.SelectedItems.Clear();

					if (SelectedChanged != null)
						SelectedChanged(sender, e);
				});
				if (clearGroup == null)
					clearGroup = new EventHandler((sender, e) =>
				{
					if (groupView.SelectedIndices.Count > 0)
						userView.SelectedItems.Clear();

					if (SelectedChanged != null)
						SelectedChanged(sender, e);
				});

				// The handlers are created once and kept, so the removals detach those added
				// earlier; they are removed before being added so they are never attached twice.
				if (value == true)
				{
					userView.SelectedIndexChanged -= clearUser;
					userView.ItemChecked -= new ItemCheckedEventHandler(clearUser);
					groupView.SelectedIndexChanged -= clearGroup;
					groupView.ItemChecked -= new ItemCheckedEventHandler(clearGroup);
				}
				else
				{
					userView.SelectedIndexChanged -= clearUser;
					userView.ItemChecked -= new ItemCheckedEventHandler(clearUser);
					groupView.SelectedIndexChanged -= clearGroup;
					groupView.ItemChecked -= new ItemCheckedEventHandler(clearGroup);
					userView.SelectedIndexChanged += clearUser;
					userView.ItemChecked += new ItemCheckedEventHandler(clearUser);
					groupView.SelectedIndexChanged += clearGroup;
					groupView.ItemChecked += new ItemCheckedEventHandler(clearGroup);
				}
			}
		}

		public bool ShowCheckBoxes
		{
			get { return userView.CheckBoxes; }
			set { userView.CheckBoxes = groupView.CheckBoxes = value; }
		}

		#endregion

		/// <summary>
		/// Raised only through the cross-clearing handlers, so subscribers hear nothing while
		/// MultiSelect is true.
		/// </summary>
		public EventHandler SelectedChanged;

		/// <summary>
		/// Returns row texts, user account names first and then group names: checked rows when
		/// checkboxes are shown, selected rows otherwise.
		/// </summary>
		public List<string> GetSelection()
		{
			List<string> ret = new List<string>();
			if (ShowCheckBoxes)
			{
				foreach (ListViewItem i in userView.CheckedItems)
					ret.Add(i.Text);
				foreach (ListViewItem i in groupView.CheckedItems)
					ret.Add(i.Text);
			}
			else
			{
				foreach (ListViewItem i in userView.SelectedItems)
					ret.Add(i.Text);
				foreach (ListViewItem i in groupView.SelectedItems)
					ret.Add(i.Text);
			}
			return ret;
		}
		
		#region Loading Helpers

		/// <summary>
		/// Runs the group query off the UI thread and returns at once; the completion handler runs
		/// back on the UI thread that started the worker.
		/// </summary>
		private void GetGroups(string search)
		{
			helpLabel2.Hide();
			groupLoader.Show(IconDisplay.SymbolType.Loading);

			BackgroundWorker bw = new BackgroundWorker();
			bw.DoWork += new DoWorkEventHandler((sender, e) =>
			{
				var grps = ADAuthenticator.AllGroups(domain, search);
				// The search text travels with the result so the completion step can tell whether
				// the result is stale.
				e.Result = new object[] { grps, search };
			});

			bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((sender, e) =>
			{
				var args = e.Result as object[];
				var grps = args[0] as List<ADGroup>;
				string sea = args[1] as string;
				// Results for an older phrase are dropped. For example, typing "ab" quickly starts
				// queries for "a" and "ab", and only the "ab" result is shown, whichever finishes
				// first.
				if (sea != groupSearch.Text)
					return;

				// Checked rows are captured before clearing. With checkboxes shown they are put
				// back first, and matching names in the new result are skipped, so checked choices
				// persist across searches without duplicates.
				var checkedItems = groupView.CheckedItems.Cast<ListViewItem>()
					.Select(x => x).ToList();
				groupView.Items.Clear();

				if (ShowCheckBoxes)
					groupView.Items.AddRange(checkedItems.ToArray());

				if (grps != null)
				{
					foreach (var grp in grps)
					{
						if (ShowCheckBoxes)
						{
							var names = checkedItems.Select(x => x.Text).ToList();
							if (names.Contains(grp.Name))
								continue;
						}

						ListViewItem lvi = new ListViewItem(grp.Name);
						lvi.SubItems.Add(grp.DisplayName);
						groupView.Items.Add(lvi);
					}
				}

				if (grps == null) groupLoader.Show(IconDisplay.SymbolType.Error); else groupLoader.Hide();
			});

			bw.RunWorkerAsync();
		}

		/// <summary>
		/// Same flow as GetGroups, with a third column that joins the user's group names.
		/// </summary>
		private void GetUsers(string search)
		{
			helpLabel1.Hide();
			userLoader.Show(IconDisplay.SymbolType.Loading);

			BackgroundWorker bw = new BackgroundWorker();
			bw.DoWork += new DoWorkEventHandler((sender, e) =>
				{
					var users = ADAuthenticator.AllUsers(domain, search);
					e.Result = new object[] { users, search };
				});

			bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler((sender, e) =>
				{
					var args = e.Result as object[];
					var users = args[0] as List<ADUser>;
					string sea = args[1] as string;
					if (sea != userSearch.Text)
						return;

					var checkedItems = userView.CheckedItems.Cast<ListViewItem>()
						.Select(x => x).ToList();
					userView.Items.Clear();

					if (ShowCheckBoxes)
						userView.Items.AddRange(checkedItems.ToArray());

					if (users != null)
					{
						foreach (var user in users)
						{
							if (ShowCheckBoxes)
							{
								var names = checkedItems.Select(x => x.Text).ToList();
								if (names.Contains(user.SAMAccount))
									continue;
							}

							ListViewItem lvi = new ListViewItem(user.SAMAccount);
							lvi.SubItems.Add(user.DisplayName);
							// An empty Groups list gives an empty column.
							lvi.SubItems.Add(string.Join(", ", user.Groups.ToArray()));
							userView.Items.Add(lvi);

							// Stops once the list passes 500 rows, so at most 501 are shown,
							// retained checked rows included.
							if (userView.Items.Count > 500)
								break;
						}
					}

					// No list at all means the directory could not be searched; the error symbol says so.
					if (users == null) userLoader.Show(IconDisplay.SymbolType.Error); else userLoader.Hide();
				});

			bw.RunWorkerAsync();
		}
		#endregion

		#region Event Handlers

		private void userPanel_Resize(object sender, EventArgs e)
		{
			// Centres the loader horizontally at one third of the panel height and splits the
			// columns evenly; for a 521-pixel list each column is 521 / 3 - 2 = 171.
			userLoader.Location = new Point(userPanel.Width / 2 - userLoader.Width / 2, userPanel.Height / 3);
			userView.Columns[0].Width = userView.Width / 3 - 2;
			userView.Columns[1].Width = userView.Width / 3 - 2;
			userView.Columns[2].Width = userView.Width / 3 - 2;
		}

		private void groupPanel_Resize(object sender, EventArgs e)
		{
			// Same layout rule with two columns: 521 / 2 - 2 = 258 each.
			groupLoader.Location = new Point(groupPanel.Width / 2 - groupLoader.Width / 2, groupPanel.Height / 3);
			groupView.Columns[0].Width = groupView.Width / 2 - 2;
			groupView.Columns[1].Width = groupView.Width / 2 - 2;
		}

		/// <summary>
		/// Every text change starts a new query with no delay; stale results are discarded when
		/// they complete.
		/// </summary>
		private void userSearch_TextChanged(object sender, EventArgs e)
		{
			GetUsers(userSearch.Text);
		}

		private void groupSearch_TextChanged(object sender, EventArgs e)
		{
			GetGroups(groupSearch.Text);
		}

		#endregion
	}
}

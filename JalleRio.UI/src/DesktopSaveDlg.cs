/*
 * A modal dialog for picking a name to save under, in one of two modes chosen by the constructor:
 * desktops (static and dynamic) or chart skins (one of two skin report types, chosen by spc). The
 * constructor adjusts labels and layout for the mode, then fillList loads the existing names from
 * Main.Report into a full item array that the search box filters against. OK and double-click both
 * run nameOK, which sets DialogResult to OK only for a new name or a confirmed replacement. After
 * the dialog closes, the caller reads DesktopName, FixedDates and AddToPriList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace JalleRio
{
	public class DesktopSaveDlg : System.Windows.Forms.Form
	{
		/// <summary>
		/// The unfiltered items built by fillList; txtSearch_TextChanged refilters from this array,
		/// so items hidden by one search come back when the text changes.
		/// </summary>
		ListViewItem[] desktopItemsFullList;
		const string staticStr = "Static";
		const string dynamicStr = "Dynamic";

		/// <summary>
		/// Selects which skin report type is listed, checked for existence and read for the lock
		/// flag; it is only assigned in chart-skin mode, so it stays false for desktops.
		/// </summary>
		bool spc = false;

		System.Windows.Forms.Label lblSearch;
		System.Windows.Forms.TextBox txtSearch;
		System.Windows.Forms.Button btnCancel;
		System.Windows.Forms.Button btnSave;
		System.Windows.Forms.HelpProvider helpProvider;
		System.Windows.Forms.Label lblNew;
		System.Windows.Forms.TextBox txtName;
		System.Windows.Forms.CheckBox chkFixed;
		System.Windows.Forms.Label lblOld;
		System.Windows.Forms.CheckBox chkPriList;
		System.Windows.Forms.Button btnDelete;
		System.Windows.Forms.Label lblPriList;
		System.Windows.Forms.ListView desktopListView;

		private bool isChartSkinList = false; // is the chart skin list?
		/// <summary>
		/// A name to preselect, matched against item keys (Name) when the list's visibility
		/// changes.
		/// </summary>
		private string selecteditem = "";

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		System.Windows.Forms.Button btn_OpenWOSaving;

		public DesktopSaveDlg(bool isChartSkinList = false, bool spc = false, string selectitem = "", bool openWOSaving = false)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			selecteditem = selectitem;

			if (isChartSkinList)
			{
				this.isChartSkinList = isChartSkinList;
				this.Text = ChartStr.ChtSkinSave;
				chkFixed.Text = ChartStr.ChtSkinLock;
				this.spc = spc;
				lblNew.Text = ChartStr.ChtSkinNewSkin;
				lblOld.Text = ChartStr.ChtSkinExisting;
				chkPriList.Visible = false;
				lblPriList.Visible = false;
				btnDelete.Visible = false;
				int colWidth = desktopListView.Width;
				desktopListView.Columns.Add("Chart Skin", colWidth);
			}
			else
			{
				chkPriList.Visible = true;
				lblPriList.Visible = true;
				chkPriList.Checked = Properties.Settings.Default.DesktopAddToPriList;
				btnDelete.Visible = true;
				btn_OpenWOSaving.Visible = openWOSaving;

				// Moves lblOld, the list and chkFixed down 29 pixels to make room for chkPriList
				// at y 54; the list shrinks by the same amount so its bottom stays at 328 (77+251
				// becomes 106+222).
				lblOld.Top += 29;
				desktopListView.Top += 29;


				desktopListView.Height -= 29;
				chkFixed.Top += 29;
				int colWidth = desktopListView.Width;
				// The columns take 68% and 28% of the list width, e.g. 524 gives 356 and 146 after
				// truncation.
				desktopListView.Columns.Add("Desktop Name", (int)(colWidth * .68));
				desktopListView.Columns.Add("Dynamic/Static", (int)(colWidth * .28));
				btnCancel.Text = JalleRio.Properties.Resources.Close;
				if (openWOSaving) { btnCancel.Text = Properties.Resources.Cancel; }

				// Preselection is hooked only in desktop mode, so selectitem has no effect for
				// chart skins.
				desktopListView.VisibleChanged += DesktopListView_VisibleChanged;
			}

			fillList();
		}

		void fillList()
		{
			var Report = Main.Report;
			desktopListView.Items.Clear();

			if (isChartSkinList)
			{
				if (spc)
				{
					// Each item's Name is set to its text so keyed lookups such as
					// Items.ContainsKey and Items[name] work.
					desktopItemsFullList = Report.GetNames(Retrieval.HSIReportType.DynamicSkinSPC).Select(x => { var item = new System.Windows.Forms.ListViewItem(x); item.Name = x; return item; }).ToArray();
				}
				else
				{
					desktopItemsFullList = Report.GetNames(Retrieval.HSIReportType.DynamicSkinSPCTop5).Select(x => { var item = new System.Windows.Forms.ListViewItem(x); item.Name = x; return item; }).ToArray();
				}
			}
			else
			{
				// Distinct compares the List<string> instances by reference, so every pair passes
				// through; a name stored as both static and dynamic gives two rows with the same
				// key.
				desktopItemsFullList =
				Report.GetNames(Retrieval.HSIReportType.StaticDesktop).Select(x => new List<string>() { x, staticStr })
				.Concat(Report.GetNames(Retrieval.HSIReportType.DynamicDesktop).Select(x => new List<string>() { x, dynamicStr })).Distinct()
				.Select(x => {
					var item = new System.Windows.Forms.ListViewItem(x[0]);
					item.Name = x[0];
					// The second column holds staticStr or dynamicStr; btnDelete_Click reads it to
					// choose which report type to delete.
					item.SubItems.Add(x[1]);
					return item;
				}).ToArray();
			}

			desktopListView.Items.AddRange(desktopItemsFullList);
		}

		private void DesktopListView_VisibleChanged(object sender, EventArgs e)
		{
			// An empty selecteditem matches no key, so nothing gets selected.
			if (desktopListView.Items.ContainsKey(selecteditem))
			{
				desktopListView.Items[selecteditem].Selected = true;
				desktopListView.Items[selecteditem].EnsureVisible();
			}
		}

		void btnSave_Click(object sender, EventArgs e)
		{
			// If the check fails, the dialog stays open so the user can correct the name.
			if (nameOK())
			{
				DialogResult = DialogResult.OK;
				Close();
			}
		}

		bool nameOK()
		{
			var name = txtName.Text.Trim();
			if (name.Length == 0)
			{
				HSIMsg.Show(Properties.Resources.EnterName2);
				txtName.Focus();
				return false;
			}

			var Report = Main.Report;
			// In desktop mode the name must be absent from both static and dynamic desktops; in
			// skin mode it must be absent only from the skin type matching spc. For example, a
			// desktop name stored as dynamic fails the second term, skips the lock check and goes
			// to the replace prompt.
			if ((isChartSkinList || !Report.Exists(name, Retrieval.HSIReportType.StaticDesktop)) &&
				(isChartSkinList || !Report.Exists(name, Retrieval.HSIReportType.DynamicDesktop)) &&
				!(isChartSkinList && spc && Report.Exists(name, Retrieval.HSIReportType.DynamicSkinSPC)) &&
				!(isChartSkinList && !spc && Report.Exists(name, Retrieval.HSIReportType.DynamicSkinSPCTop5)))
			{
				return true;
			}
			// A locked existing skin can't be overwritten at all, so the user is not asked to
			// replace it.
			if (isChartSkinList && SkinLocked(name))
			{
				HSIMsg.Show(ChartStr.ChartSkinLocked);
				return false;
			}

			// Only a Yes answer accepts the existing name; No leaves the dialog open.
			return HSIMsg.Show(HSIStrings.GetResourceString(Properties.Resources.ReplaceExisting, name), MessageBoxButtons.YesNo) == DialogResult.Yes;
		}

		/// <summary>
		/// A skin counts as locked when the first node of its stored XML has an attribute named
		/// Locked, whatever its value; an empty stored text means unlocked.
		/// </summary>
		bool SkinLocked(string name)
		{
			var Report = Main.Report;
			string text = "";
			if (spc)
			{
				text = Report.GetText(name, Retrieval.HSIReportType.DynamicSkinSPC, false);
			}
			else
			{
				text = Report.GetText(name, Retrieval.HSIReportType.DynamicSkinSPCTop5, false);

			}
			if (text == "")
			{
				return false;
			}
			XmlDocument xmlArguments = new XmlDocument();
			// With no resolver, external resources referenced by the text are not fetched while it
			// loads.
			xmlArguments.XmlResolver = null;
			xmlArguments.LoadXml(text);
			XmlNode xmlDesktop = xmlArguments.ChildNodes[0];
			foreach (XmlAttribute attr in xmlDesktop.Attributes)
			{
				if (attr.Name == "Locked")
				{
					return true;
				}
			}
			return false;
		}

		public string DesktopName()
		{
			return txtName.Text.Trim();
		}

		public bool FixedDates()
		{
			return chkFixed.Checked;
		}

		void btnCancel_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Keeps the current selection across searches: it remembers the selected item, refills the
		/// list from the filtered full array, then adds that item back if the filter dropped it and
		/// selects it again.
		/// </summary>
		private void txtSearch_TextChanged(object sender, EventArgs e)
		{
			ListViewItem item = null;
			if (desktopListView.SelectedItems != null && desktopListView.SelectedItems.Count > 0)
			{
				item = desktopListView.SelectedItems[0];
			}
			desktopListView.Items.Clear();
			if (desktopItemsFullList != null)
			{
				desktopListView.Items.AddRange(Main.SearchFilter(desktopItemsFullList, txtSearch.Text.Trim()));
			}
			if (item != null)
			{
				// -1 means the remembered item is not among the filtered rows.
				int index = Main.FindStringExactCaseSensitive(desktopListView, 0, item.Text);
				if (index == -1) { desktopListView.Items.Add(item); }
				desktopListView.Items[item.Name].Selected = true;
			}
		}

		private void desktopListView_DoubleClick(object sender, EventArgs e)
		{
			btnSave_Click(sender, e);
		}

		private void desktopListView_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (desktopListView.SelectedItems.Count > 0)
			{
				// SubItems[0] is the name column, so picking a row copies its name into the name
				// box for saving over it.
				txtName.Text = desktopListView.SelectedItems[0].SubItems[0].Text.ToString().Trim();
			}
		}

		public bool AddToPriList()
		{
			return chkPriList.Checked;
		}

		public bool FixedDateVisible { get { return chkFixed.Visible; } set { chkFixed.Visible = value; } }

		private void btnDelete_Click(object sender, EventArgs e)
		{
			if (desktopListView.SelectedItems == null || desktopListView.SelectedItems.Count == 0) { return; }
			var name = desktopListView.SelectedItems[0].Text;
			// Both the confirmation and the HILWin.Passed check must succeed; either failure
			// returns before anything changes.
			if (HSIMsg.Show(HSIStrings.GetResourceString(DlgStr.DeleteDesktop, name), MessageBoxButtons.YesNo) != DialogResult.Yes || !HILWin.Passed(HILType.DeleteReport)) { return; }

			var Report = Main.Report;
			var desktopType = Retrieval.HSIReportType.StaticDesktop;
			// Rows without a second column, or with staticStr there, are deleted as static
			// desktops.
			if (desktopListView.SelectedItems[0].SubItems.Count > 1 && desktopListView.SelectedItems[0].SubItems[1].Text == dynamicStr)
			{
				desktopType = Retrieval.HSIReportType.DynamicDesktop;
			}

			if (Report.Delete(name, desktopType))
			{
				// After removal, the row that moved into the same index is selected, or the new
				// last row; deleting index 4 of 5 rows leaves 4, so index 3 is selected.
				var index = desktopListView.SelectedIndices[0];
				desktopListView.Items.Remove(desktopListView.SelectedItems[0]);
				if (index < desktopListView.Items.Count) { desktopListView.Items[index].Selected = true; }
				else if (desktopListView.Items.Count > 0) { desktopListView.Items[desktopListView.Items.Count - 1].Selected = true; }
			}

			// Each user's priority list is rebuilt without the name, compared after trimming and
			// upper-casing, and written back only when the name was found in it.
			var userList = Main.User().UserList();
			for (int usr = 0; usr < userList.Length; usr++)
			{
				bool dkInPriList = false;
				var priItems = HSIPriority.GetDesktopPriList(Main.ADO(), Main.Config(), userList[usr]);
				var newItems = new List<string>();
				for (int i = 0; i < priItems.Length; i++)
				{
					if (name.ToUpper().Trim() != priItems[i].ToUpper().Trim()) { newItems.Add(priItems[i]); } // remove name from the list
					else { dkInPriList = true; }
				}
				if (dkInPriList) { HSIPriority.SetDesktopPriList(Main.ADO(), Main.Config(), userList[usr], newItems.ToArray()); }
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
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
			this.lblSearch = new System.Windows.Forms.Label();
			this.txtSearch = new System.Windows.Forms.TextBox();
			this.btnCancel = new System.Windows.Forms.Button();
			this.btnSave = new System.Windows.Forms.Button();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.lblNew = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.chkFixed = new System.Windows.Forms.CheckBox();
			this.lblOld = new System.Windows.Forms.Label();
			this.chkPriList = new System.Windows.Forms.CheckBox();
			this.btnDelete = new System.Windows.Forms.Button();
			this.lblPriList = new System.Windows.Forms.Label();
			this.desktopListView = new System.Windows.Forms.ListView();
			this.btn_OpenWOSaving = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblSearch
			// 
			this.lblSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.lblSearch.AutoSize = true;
			this.lblSearch.Location = new System.Drawing.Point(562, 13);
			this.lblSearch.Name = "lblSearch";
			this.lblSearch.Size = new System.Drawing.Size(47, 13);
			this.lblSearch.TabIndex = 4;
			this.lblSearch.Text = "Search";
			// 
			// txtSearch
			// 
			this.txtSearch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.txtSearch.Location = new System.Drawing.Point(565, 29);
			this.txtSearch.Name = "txtSearch";
			this.txtSearch.Size = new System.Drawing.Size(116, 20);
			this.txtSearch.TabIndex = 5;
			this.txtSearch.TextChanged += new System.EventHandler(this.txtSearch_TextChanged);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(277, 354);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(140, 28);
			this.btnCancel.TabIndex = 10;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// btnSave
			// 
			this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnSave.Location = new System.Drawing.Point(14, 354);
			this.btnSave.Name = "btnSave";
			this.btnSave.Size = new System.Drawing.Size(140, 28);
			this.btnSave.TabIndex = 9;
			this.btnSave.Text = "OK";
			this.btnSave.UseVisualStyleBackColor = true;
			this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
			// 
			// helpProvider
			// 
			this.helpProvider.HelpNamespace = "GainSeek.chm";
			// 
			// lblNew
			// 
			this.lblNew.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lblNew.AutoSize = true;
			this.lblNew.Location = new System.Drawing.Point(14, 13);
			this.lblNew.Name = "lblNew";
			this.lblNew.Size = new System.Drawing.Size(115, 13);
			this.lblNew.TabIndex = 0;
			this.lblNew.Text = "New desktop name";
			// 
			// txtName
			// 
			this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.txtName.Location = new System.Drawing.Point(14, 29);
			this.txtName.MaxLength = 40;
			this.txtName.Name = "txtName";
			this.txtName.Size = new System.Drawing.Size(524, 20);
			this.txtName.TabIndex = 1;
			// 
			// chkFixed
			// 
			this.chkFixed.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.chkFixed.AutoSize = true;
			this.chkFixed.Location = new System.Drawing.Point(565, 77);
			this.chkFixed.Name = "chkFixed";
			this.chkFixed.Size = new System.Drawing.Size(91, 17);
			this.chkFixed.TabIndex = 6;
			this.chkFixed.Text = "Fixed dates";
			this.chkFixed.UseVisualStyleBackColor = true;
			// 
			// lblOld
			// 
			this.lblOld.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.lblOld.AutoSize = true;
			this.lblOld.Location = new System.Drawing.Point(13, 61);
			this.lblOld.Name = "lblOld";
			this.lblOld.Size = new System.Drawing.Size(106, 13);
			this.lblOld.TabIndex = 3;
			this.lblOld.Text = "Existing desktops";
			// 
			// chkPriList
			// 
			this.chkPriList.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.chkPriList.AutoSize = true;
			this.chkPriList.Location = new System.Drawing.Point(13, 54);
			this.chkPriList.Name = "chkPriList";
			this.chkPriList.Size = new System.Drawing.Size(139, 17);
			this.chkPriList.TabIndex = 2;
			this.chkPriList.Text = "Add to priority list(s)";
			this.chkPriList.UseVisualStyleBackColor = true;
			this.chkPriList.Visible = false;
			// 
			// btnDelete
			// 
			this.btnDelete.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnDelete.Location = new System.Drawing.Point(565, 174);
			this.btnDelete.Name = "btnDelete";
			this.btnDelete.Size = new System.Drawing.Size(116, 28);
			this.btnDelete.TabIndex = 12;
			this.btnDelete.Text = "Delete";
			this.btnDelete.UseVisualStyleBackColor = true;
			this.btnDelete.Visible = false;
			this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
			// 
			// lblPriList
			// 
			this.lblPriList.Location = new System.Drawing.Point(13, 331);
			this.lblPriList.Name = "lblPriList";
			this.lblPriList.Size = new System.Drawing.Size(405, 19);
			this.lblPriList.TabIndex = 8;
			this.lblPriList.Text = "To add existing desktops to a priority list, use the Priority List Utility.";
			// 
			// desktopListView
			// 
			this.desktopListView.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.desktopListView.FullRowSelect = true;
			this.desktopListView.HideSelection = false;
			this.desktopListView.Location = new System.Drawing.Point(14, 77);
			this.desktopListView.MultiSelect = false;
			this.desktopListView.Name = "desktopListView";
			this.desktopListView.Size = new System.Drawing.Size(524, 251);
			this.desktopListView.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.desktopListView.TabIndex = 7;
			this.desktopListView.UseCompatibleStateImageBehavior = false;
			this.desktopListView.View = System.Windows.Forms.View.Details;
			this.desktopListView.SelectedIndexChanged += new System.EventHandler(this.desktopListView_SelectedIndexChanged);
			this.desktopListView.DoubleClick += new System.EventHandler(this.desktopListView_DoubleClick);
			// 
			// btn_OpenWOSaving
			// 
			this.btn_OpenWOSaving.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btn_OpenWOSaving.AutoSize = true;
			this.btn_OpenWOSaving.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.btn_OpenWOSaving.Location = new System.Drawing.Point(539, 354);
			this.btn_OpenWOSaving.Name = "btn_OpenWOSaving";
			this.btn_OpenWOSaving.Size = new System.Drawing.Size(140, 28);
			this.btn_OpenWOSaving.TabIndex = 11;
			this.btn_OpenWOSaving.Text = "Open without Saving";
			this.btn_OpenWOSaving.UseVisualStyleBackColor = true;
			// 
			// DesktopSaveDlg
			// 
			this.AcceptButton = this.btnSave;
			this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(695, 394);
			this.Controls.Add(this.btn_OpenWOSaving);
			this.Controls.Add(this.desktopListView);
			this.Controls.Add(this.btnDelete);
			this.Controls.Add(this.lblOld);
			this.Controls.Add(this.chkFixed);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblNew);
			this.Controls.Add(this.lblSearch);
			this.Controls.Add(this.txtSearch);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnSave);
			this.Controls.Add(this.chkPriList);
			this.Controls.Add(this.lblPriList);
			this.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "DesktopSaveDlg";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Save Desktop";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}

}

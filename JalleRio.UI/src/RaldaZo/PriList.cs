/*
 * Lets one chosen login view, edit, delete, export or copy its SPC and DMS priority lists. On load
 * the form fills the login combo, selects a login and calls ResetLists, which tags every list
 * choice with an integer code: 0 for parts, 1 for desktop, 1000 plus the trace number for traces,
 * and 101 for the DMS list. Each button handler reads the selected item's code and calls the
 * matching DRANERELPriority get, set or delete method for the login in cboLogins.Text. Changing
 * the login replaces the shared cfg and rebuilds the lists, so the handlers always work from the
 * configuration of the selected login.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Linq;
using System.IO;
using JalleRio;
using JalleRio.Retrieval;
using JalleRio.Properties;

namespace RaldaZo
{
	public partial class PriList : Form
	{
		/// <summary>
		/// Starts as the main configuration; cboLogins_SelectedIndexChanged replaces it with one
		/// built for the selected login, and ResetLists and the edit handlers read labels, tables
		/// and defined traces from it.
		/// </summary>
		private DRANERELCfg cfg = Main.Config();
		private HSIADO ado = Main.ADO();
		/// <summary>
		/// Login to preselect on load; the empty-string default keeps the current login's
		/// selection.
		/// </summary>
		private String username;

		public PriList(String username = "")
		{
			InitializeComponent();
			this.username = username;
		}

		private void btnCloseDMS_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void btnCloseSPC_Click(object sender, EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Each programmatic SelectedIndex change below raises cboLogins_SelectedIndexChanged,
		/// which rebuilds cfg and the lists; the final ResetLists still fills the lists when no
		/// selection change happened.
		/// </summary>
		private void PriList_Load(object sender, EventArgs e)
		{
			cboLogins.Items.Clear();
			String[] userlist = Main.User().UserList();
			foreach (string user in userlist)
				cboLogins.Items.Add(user);

			for (Int32 x = 0; x < cboLogins.Items.Count; x++)
			{
				if (cboLogins.Items[x].ToString() == Main.User().UserValue(UserItem.Login))
				{
					cboLogins.SelectedIndex = x;
					break;
				}
			}

			if (username != "")
			{
				Boolean found = false;
				for (Int32 x = 0; x < cboLogins.Items.Count; x++)
				{
					if (cboLogins.Items[x].ToString() == username)
					{
						cboLogins.SelectedIndex = x;
						found = true;
						break;
					}
				}

				// A requested username that is not in the list moves the selection to the first
				// entry, even if the current login was matched above.
				if (!found && cboLogins.Items.Count > 0)
					cboLogins.SelectedIndex = 0;
			}

			ResetLists();
		}

		/// <summary>
		/// Codes set here drive every handler: part list 0, desktop 1, each trace 1000 plus its
		/// number (trace 7 becomes 1007), DMS 101. Traces below 10 get a leading space, so trace 3
		/// shows as " 3" and lines up with two-digit numbers.
		/// </summary>
		private void ResetLists()
		{
			cboPriLstSPC.Items.Clear();
			ListItem li = new ListItem(cfg.GetCfgStr(CfgItem.partlabel), 0);
			cboPriLstSPC.Items.Add(li);
			li = new ListItem(Resources.Desktop, 1);
			cboPriLstSPC.Items.Add(li);
			List<Int32> definedTraces = cfg.DefinedTrace(false);
			foreach (Int32 traceno in definedTraces)
			{
				String numstr = traceno.ToString();
				if (traceno < 10)
					numstr = ' ' + numstr;
				li = new ListItem(DRANERELStrings.GetResourceString(Resources.Trace, numstr, cfg.TraceLabel(traceno)), 1000 + traceno);
				cboPriLstSPC.Items.Add(li);
			}

			// Index 0 always exists, because the part entry is added first.
			cboPriLstSPC.SelectedIndex = 0;

			cboPriLstDMS.Items.Clear();
			li = new ListItem(cfg.GetCfgStr(CfgItem.partlabel) + '\\' + cfg.GetCfgStr(CfgItem.proclabel), 101);
			cboPriLstDMS.Items.Add(li);
			cboPriLstDMS.SelectedIndex = 0;
		}

		/// <summary>
		/// Codes 1001 to 1006 read TRACEFIELD from the table named "Udl" plus the trace number
		/// (1003 parses to TableName.Udl3); codes 1007 to 1048 read UDLVALUE from Tracemst for that
		/// UDL. Code 0 reads parts, and code 1 takes report names instead of running SQL.
		/// </summary>
		private void btnEditSPC_Click(object sender, EventArgs e)
		{
			String[] srclist = {};
			ListItem li = (ListItem)cboPriLstSPC.SelectedItem;
			Int32 thetype = (Int32)li.Data();
			String sql = String.Empty, label = String.Empty;
			String[] priorlist = {};
			if (thetype >= 1001 && thetype <= 1006)
			{
				TableName tn = (TableName)Enum.Parse(typeof(TableName), "Udl" + (thetype - 1000));
				sql = "Select TRACEFIELD from " + cfg.GetTable(tn) + " Order by TRACEFIELD";
				priorlist = DRANERELPriority.GetTracePriList(ado, cfg, cboLogins.Text, thetype - 1000);
			}
			else if (thetype >= 1007 && thetype <= 1048)
			{
				sql = "Select UDLVALUE From " + cfg.GetTable(TableName.Tracemst) + " Where UDLPOS > 0 and UDL = " + (thetype - 1000).ToString() + " Order By UDLVALUE";
				priorlist = DRANERELPriority.GetTracePriList(ado, cfg, cboLogins.Text, thetype - 1000);
			}
			else
			{
				switch (thetype)
				{
				case 0:
					sql = "Select PARTNO,DESCRIPT from " + cfg.GetTable(TableName.Vstds) + " Where INDEXUDL = '0' Order By PARTNO";
					label = Main.StatsLabels().LabelSPC(VStatItem.Std_PARTNO);
					priorlist = DRANERELPriority.GetList(ado, cfg, cboLogins.Text, true);
					break;
				case 1:
					DRANERELReport report = new DRANERELReport(ado, cfg.GetTable(TableName.Reports), cboLogins.Text);
					srclist = report.GetNames(DRANERELReportType.Traceall);
					priorlist = DRANERELPriority.GetDesktopPriList(ado, cfg, cboLogins.Text);
					break;
				}
			}

			// Code 0 builds "PARTNO\tDESCRIPT" entries. For traces, a blank value leaves its slot
			// null, because x still advances.
			if (thetype != 1)
			{
				DataTable dt = ado.GetDataTable(sql);
				srclist = new String[dt.Rows.Count];
				Int32 x = 0;
				foreach (DataRow dr in dt.Rows)
				{
					if (thetype == 0)
						srclist[x] = dr[0].ToString() + '\t' + dr[1].ToString();
					else
					{
						if (dr[0].ToString().Trim().Length > 0)
							srclist[x] = dr[0].ToString();
					}
					x++;
				}
			}


			// The last argument is true only for trace codes. Nothing is saved unless the editor
			// returns OK.
			ListEditor editor = new ListEditor(srclist, cboPriLstSPC.Text, label, priorlist, thetype > 1000);
			if (editor.ShowDialog() == DialogResult.OK)
			{
				String[] newvals = editor.getreturnvals();
				// The save path uses the same code ranges as the load path above, so a trace list
				// is written back under the trace it was read from.
				if (thetype >= 1001 && thetype <= 1048)
					DRANERELPriority.SetTracePriList(ado, cfg, cboLogins.Text, thetype - 1000, newvals);
				else
				{
					switch (thetype)
					{
					case 0:
						DRANERELPriority.SetList(ado, cfg, cboLogins.Text, true, newvals);
						break;
					case 1:
						DRANERELPriority.SetDesktopPriList(ado, cfg, cboLogins.Text, newvals);
						break;
					}
				}
			}
		}

		/// <summary>
		/// The DMS tab offers only code 101; each source entry is "PARTNO\tPROCESS", and the
		/// process label is passed to the editor.
		/// </summary>
		private void btnEditDMS_Click(object sender, EventArgs e)
		{
			ListItem li = (ListItem)cboPriLstDMS.SelectedItem;
			Int32 thetype = (Int32)li.Data();

			String sql = String.Empty, label = String.Empty;
			String[] priorlist = {};
			switch (thetype)
			{
			case 101:
				sql = "Select PARTNO, PROCESS From " + cfg.GetTable(TableName.Dstds) + " Order By PARTNO, PROCESS";
				label = cfg.GetCfgStr(CfgItem.proclabel);
				priorlist = DRANERELPriority.GetList(ado, cfg, cboLogins.Text, false);
				break;
			}

			DataTable dt = ado.GetDataTable(sql);
			String[] srclist = new String[dt.Rows.Count];
			int x = 0;
			foreach (DataRow dr in dt.Rows)
			{
				switch (thetype)
				{
				case 101:
					srclist[x] = dr[0].ToString() + '\t' + dr[1].ToString();
					break;
				}
				x++;
			}

			ListEditor editor = new ListEditor(srclist, cboPriLstDMS.Text, label, priorlist, false);
			if (editor.ShowDialog() == DialogResult.OK)
			{
				String[] newvals = editor.getreturnvals();
				switch (thetype)
				{
				case 101:
					DRANERELPriority.SetList(ado, cfg, cboLogins.Text, false, newvals);
					break;
				}
			}
		}

		private void btnDeleteSPC_Click(object sender, EventArgs e)
		{
			// The desktop entry is recognised by its display text, not its code. A trace choice
			// deletes that trace's list; the part choice deletes the SPC list through DeleteList.
			if (cboPriLstSPC.Text != Resources.Desktop)
			{
				Int32 thetype = (Int32)((ListItem)cboPriLstSPC.SelectedItem).Data();
				// The list is deleted only when ShowTwoButton returns 1; the second button is
				// passed as the default, so an accidental Enter does not delete.
				if (DRANERELMsg.ShowTwoButton(DRANERELStrings.GetResourceString(Resources.DeletePrilist, "SPC " + cboPriLstSPC.Text, cboLogins.Text),
				                   Resources.Yes, Resources.No, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == 1)
				{
					if (thetype > 1000)
						DRANERELPriority.DeleteTracePriList(ado, cfg, cboLogins.Text, thetype - 1000);
					else
						DRANERELPriority.DeleteList(ado, cfg, cboLogins.Text, true);
				}
			}
			else
			{
				if (DRANERELMsg.ShowTwoButton(DRANERELStrings.GetResourceString(Resources.DeletePrilist, cboPriLstSPC.Text, cboLogins.Text),
				                   Resources.Yes, Resources.No, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == 1)
					DRANERELPriority.DeleteDesktopPriList(ado, cfg, cboLogins.Text);
			}
		}

		/// <summary>
		/// Only one DMS list exists, so this always calls DeleteList with false after the same
		/// confirmation.
		/// </summary>
		private void btnDeleteDMS_Click(object sender, EventArgs e)
		{
			if (DRANERELMsg.ShowTwoButton(DRANERELStrings.GetResourceString(Resources.DeletePrilist, "DMS " + cboPriLstDMS.Text, cboLogins.Text),
			                   Resources.Yes, Resources.No, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2) == 1)
				DRANERELPriority.DeleteList(ado, cfg, cboLogins.Text, false);
		}

		/// <summary>
		/// Builds a text report: a header with the list name, the login and the current time, then
		/// one line per entry. Codes 1001 to 1048 (thetype - 1000 from 1 to 48) are treated as
		/// traces.
		/// </summary>
		private void btnSendEditorSPC_Click(object sender, EventArgs e)
		{
			String fmtString = String.Empty;
			fmtString = Resources.SPC + ' ' + cboPriLstSPC.Text + ' ' + Resources.PriList + ' ' + cboLogins.Text + "\r\n" + DateTime.Now +
				"\r\n\r\n";

			ListItem li = (ListItem)cboPriLstSPC.SelectedItem;
			Int32 thetype = (Int32)li.Data();

			String[] priorlist = {};

			if (thetype - 1000 > 0 && thetype - 1000 < 49)
				priorlist = DRANERELPriority.GetTracePriList(ado, cfg, cboLogins.Text, thetype - 1000);
			else
			{
				switch (thetype)
				{
				case 0:
					priorlist = DRANERELPriority.GetList(ado, cfg, cboLogins.Text, true);
					break;
				case 1:
					priorlist = DRANERELPriority.GetDesktopPriList(ado, cfg, cboLogins.Text);
					break;
				}
			}

			// Tab-separated fields become padded columns of 35, 15 and 35 characters. For example,
			// "P100\tDrill\tX" gives "P100" padded to 35, "Drill" padded to 15, then "X". Text
			// after a third tab stays in the last column.
			for (int x = 0; x < priorlist.Length; x++)
			{
				String line = priorlist[x];
				int idx = line.IndexOf("\t");

				if (idx < 0)
					fmtString += priorlist[x] + "\r\n";
				else
				{
					fmtString += line.Substring(0, idx).PadRight(35, ' ');
					line = line.Substring(idx+1);
					idx = line.IndexOf("\t");

					if (idx < 0)
						fmtString += line + "\r\n";
					else
					{
						fmtString += line.Substring(0, idx).PadRight(15, ' ');
						line = line.Substring(idx+1);
						idx = line.IndexOf("\t");

						if (idx < 0)
							fmtString += line + "\r\n";
						else
						{
							fmtString += line.Substring(0, idx).PadRight(35, ' ');
							line = line.Substring(idx+1);
							fmtString += line + "\r\n";
						}
					}
				}
			}

			fmtString += "\r\n\r\n\r\n" + Resources.Attention;

			// The report goes to a temporary .txt file, and its path is handed to Process.Start.
			String filename = DRANERELStrings.GetTempFileName("Priority List", "txt");
			System.IO.File.WriteAllText(filename, fmtString);

			System.Diagnostics.Process.Start(filename);
		}

		/// <summary>
		/// The DMS export writes each entry as stored, with no column splitting.
		/// </summary>
		private void btnSendEditorDMS_Click(object sender, EventArgs e)
		{
			String fmtString = String.Empty;
			fmtString = Resources.DMS + ' ' + cboPriLstDMS.Text + ' ' + Resources.PriList + ' ' + cboLogins.Text + "\r\n" + DateTime.Now +
				"\r\n\r\n";

			ListItem li = (ListItem)cboPriLstDMS.SelectedItem;
			Int32 thetype = (Int32)li.Data();

			String[] priorlist = {};
			switch (thetype)
			{
			case 101:
				priorlist = DRANERELPriority.GetList(ado, cfg, cboLogins.Text, false);
				break;
			}

			for (int x = 0; x < priorlist.Length; x++)
				fmtString += priorlist[x] + "\r\n";

			fmtString += "\r\n\r\n\r\n" + Resources.Attention;

			String filename = DRANERELStrings.GetTempFileName("Priority List", "txt");
			System.IO.File.WriteAllText(filename, fmtString);

			System.Diagnostics.Process.Start(filename);
		}

		/// <summary>
		/// Copies the selected login's DMS list over the list of the user chosen in CpyUser; a
		/// cancelled dialog changes nothing.
		/// </summary>
		private void btnCopyUserDMS_Click(object sender, EventArgs e)
		{
			CpyUser copyTo = new CpyUser(cboLogins.Text, cboPriLstDMS.Text, false);

			if (copyTo.ShowDialog() == DialogResult.OK)
			{
				ListItem li = (ListItem)cboPriLstDMS.SelectedItem;
				Int32 thetype = (Int32)li.Data();

				String sendTo = copyTo.sendtouser();

				String[] priorlist = {};
				switch (thetype)
				{
				case 101:
					priorlist = DRANERELPriority.GetList(ado, cfg, cboLogins.Text, false);
					DRANERELPriority.SetList(ado, cfg, sendTo, false, priorlist);
					break;
				}
			}
		}

		/// <summary>
		/// Reads the selected login's SPC list for the chosen code and writes it to the target
		/// user, with the same trace range as the export.
		/// </summary>
		private void btnCopyUserSPC_Click(object sender, EventArgs e)
		{
			CpyUser copyTo = new CpyUser(cboLogins.Text, cboPriLstSPC.Text, true);

			if (copyTo.ShowDialog() == DialogResult.OK)
			{
				ListItem li = (ListItem)cboPriLstSPC.SelectedItem;
				Int32 thetype = (Int32)li.Data();

				String[] priorlist = {};
				String sendTo = copyTo.sendtouser();

				if (thetype - 1000 > 0 && thetype - 1000 < 49)
				{
					priorlist = DRANERELPriority.GetTracePriList(ado, cfg, cboLogins.Text, thetype - 1000);
					DRANERELPriority.SetTracePriList(ado, cfg, sendTo, thetype - 1000, priorlist);
				}
				else
				{
					switch (thetype)
					{
					case 0:
						priorlist = DRANERELPriority.GetList(ado, cfg, cboLogins.Text, true);
						DRANERELPriority.SetList(ado, cfg, sendTo, true, priorlist);
						break;
					case 1:
						priorlist = DRANERELPriority.GetDesktopPriList(ado, cfg, cboLogins.Text);
						DRANERELPriority.SetDesktopPriList(ado, cfg, sendTo, priorlist);
						break;
					}
				}
			}
		}

		/// <summary>
		/// Finds the HSIID whose login matches the combo text (-1 if none), then reads that user's
		/// UserNo (defaulting to "-1"). Int32.Parse throws if the stored value is not an integer.
		/// </summary>
		private void cboLogins_SelectedIndexChanged(object sender, EventArgs e)
		{
			Int32 uid = Main.ConfigStorage.EveryUser(UserItem.Login).Where(x => x.DRANERELValue == cboLogins.Text).FirstOrDefault()?.HSIID ?? -1;
			Int32 newid = Int32.Parse(Main.ConfigStorage.GetUser(uid, UserItem.UserNo)?.DRANERELValue ?? "-1");
			// A new configuration built for that user number replaces cfg. ResetLists then
			// rebuilds both combos, so the labels and defined traces follow the selected login.
			cfg = new DRANERELCfg(ado, newid, Main.DB, Main.Paths);
			ResetLists();
		}
	}
}

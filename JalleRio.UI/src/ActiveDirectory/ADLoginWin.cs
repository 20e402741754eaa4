/*
 * Overrides the base login's user-choice step with a modal LogonDlg built from the candidate
 * names. Cancelling sets Canceled and returns false; otherwise the chosen name replaces
 * selectedUser.
 */
using JalleRio.Retrieval;
using System.Collections.Generic;
using System.Linq;
using System.Security;

namespace JalleRio.ActiveDirectory
{
	public class ADLoginWin : ADLogin
	{
		public ADLoginWin(IConfigStorage cfgStorage, HSISystem sys)
			: base(cfgStorage, sys)
		{
		}

		protected override bool SelectGSUser(List<string> users, ref string selectedUser, out bool Canceled)
		{
			Canceled = false;

			LogonDlg ldlg = new LogonDlg(users.ToArray(), selectedUser, true, "GainSeeker");
			ldlg.UNLabel = DlgStr.GSUser;
			ldlg.SkipPassword("");
			ldlg.ShowDialog();
			if (ldlg.Cancelled())
			{
				Canceled = true;
				return false;
			}

			selectedUser = ldlg.UserName();
			return true;
		}
	}
}

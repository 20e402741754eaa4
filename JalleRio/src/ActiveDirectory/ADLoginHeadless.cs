/*
 * Non-interactive choice among several linked application users. The caller's preselected name is
 * accepted only if it is in the list; otherwise the login counts as canceled and selectedUser is
 * cleared.
 */
using System.Collections.Generic;
using JalleRio.Retrieval;

namespace JalleRio.ActiveDirectory {
  public class ADLoginHeadless : ADLogin {
    public ADLoginHeadless(IConfigStorage cfgStorage, HSISystem sys) : base(cfgStorage, sys) {
    }

    protected override bool SelectGSUser(List<string> users, ref string selectedUser, out bool Canceled) {
      if (!string.IsNullOrEmpty(selectedUser) && users.Contains(selectedUser)) {
        Canceled = false;
        return true;
      }
      Canceled = true;
      selectedUser = null;
      return false;
    }
  }
}

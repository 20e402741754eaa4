/*
 * Snapshot of a directory user's names, email and group names, copied at construction so that it
 * does not depend on the principal afterwards.
 */
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Linq;

namespace JalleRio.ActiveDirectory {
  public class ADUser {
    public ADUser(UserPrincipal up) {
      DisplayName = up.DisplayName;
      SAMAccount = up.SamAccountName;
      PrincipalName = up.UserPrincipalName;
      this.Email = up.EmailAddress;
      // GetGroups yields the direct memberships. Null or unnamed groups are dropped, and ToList
      // evaluates the query immediately.
      IEnumerable<Principal> groups = up.GetGroups().AsEnumerable();
      groups = groups.Where(x => x != null).Where(x => !string.IsNullOrEmpty(x.Name));
      Groups = groups.Select(x => x.Name).ToList();
    }

    public string DisplayName { get; private set; }

    public string SAMAccount { get; private set; }

    public string PrincipalName { get; private set; }

    public List<string> Groups { get; private set; }

    public string Email { get; private set; }

    public override string ToString() {
      return "User: " + DisplayName;
    }
  }
}

/*
 * Copies a directory group's name and display name into a plain object, and its direct members'
 * names only when readUsers is true; otherwise Members stays null.
 */
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;
using System.Linq;

namespace JalleRio.ActiveDirectory {
  public class ADGroup {
    public ADGroup(GroupPrincipal gp, bool readUsers) {
      Name = gp.Name;
      DisplayName = gp.DisplayName;
      if (readUsers) {
        // Null members and members without a name are skipped.
        Members = gp.GetMembers()
          .Where(member => member != null && !string.IsNullOrEmpty(member.Name))
          .Select(member => member.Name)
          .ToList();
      }
    }

    public string Name { get; private set; }

    public string DisplayName { get; private set; }

    public List<string> Members { get; private set; }

    public override string ToString() {
      return "Group: " + Name;
    }
  }
}

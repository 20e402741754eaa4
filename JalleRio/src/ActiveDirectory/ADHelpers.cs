/*
 * Maps an Active Directory user to application user names. A configured user is included when its
 * activedirlink entry lists one of the AD user's group names or its SAM account name.
 */
using System.Collections.Generic;
using JalleRio.Retrieval;

namespace JalleRio.ActiveDirectory {
  public static class ADHelpers {
    public static List<string> GetGSUsers(IConfigStorage cfgStorage, ADUser aduser) {
      List<string> vectors = aduser.Groups;
      if (!string.IsNullOrEmpty(aduser.SAMAccount)) {
        vectors.Add(aduser.SAMAccount);
      }
      return GetGSUsers(cfgStorage, vectors);
    }

    public static List<string> GetGSUsers(IConfigStorage cfgStorage, List<string> vectors) {
      List<string> users = new List<string>();
      IEnumerable<ConfigEntry> entries = ConfigStorageExtensions.EveryUser(cfgStorage, UserItem.activedirlink);
      foreach (ConfigEntry entry in entries) {
        if (string.IsNullOrEmpty(entry.HSIValue)) {
          continue;
        }
        // The entry is split on commas, each part is trimmed and then matched case-sensitively.
        // For example, the value "Sales, Ops" matches a user in group Ops. The configured user is
        // added only once, even if several of its links match.
        foreach (string link in entry.HSIValue.Split(',')) {
          if (vectors.Contains(link.Trim())) {
            string name = HSIUser.ConvertIDToName(cfgStorage, entry.HSIID.ToString(), UserItem.name.ToString());
            if (!users.Contains(name)) {
              users.Add(name);
            }
          }
        }
      }
      return users;
    }
  }
}

/*
 * Wraps the .NET account-management API for one Active Directory domain per call: password checks,
 * user and group listings, single-user lookup and a domain reachability probe. Each method opens
 * and disposes its own PrincipalContext, so no connection state survives between calls. The
 * listing and lookup methods catch every exception and return null, so callers must read null as a
 * failed lookup, not as an empty result.
 */
using System;
using System.Collections.Generic;
using System.DirectoryServices.AccountManagement;

namespace JalleRio.ActiveDirectory {
  public static class ADAuthenticator {
    /// <summary>
    /// Success needs a non-empty password that validates. Otherwise a SAM-name lookup separates
    /// UserLocked from Failure, and Failure covers both an unknown account and a wrong password.
    /// Any exception fills error with its message and yields NoDomain; on every other path error
    /// stays null.
    /// </summary>
    public static LoginResult Authenticate(string domain, string username, string pwd, out string error) {
      error = null;
      try {
        using (PrincipalContext context = new PrincipalContext(ContextType.Domain, domain)) {
          // An empty password skips ValidateCredentials entirely, so it can never return Success.
          if (!string.IsNullOrEmpty(pwd) && context.ValidateCredentials(username, pwd)) {
            return LoginResult.Success;
          }
          using (UserPrincipal user = UserPrincipal.FindByIdentity(context, IdentityType.SamAccountName, username)) {
            if (user == null) {
              return LoginResult.Failure;
            }
            if (user.IsAccountLockedOut()) {
              return LoginResult.UserLocked;
            }
          }
          return LoginResult.Failure;
        }
      } catch (Exception ex) {
        error = ex.Message;
      }
      return LoginResult.NoDomain;
    }

    /// <summary>
    /// A non-empty search becomes the SAM account name in the query-by-example filter; otherwise
    /// all users are returned. Non-user principals in the results are skipped.
    /// </summary>
    public static List<ADUser> AllUsers(string domain, string search = null) {
      try {
        using (PrincipalContext context = new PrincipalContext(ContextType.Domain, domain)) {
          UserPrincipal filter = new UserPrincipal(context);
          if (!string.IsNullOrEmpty(search)) {
            filter.SamAccountName = search;
          }
          using (PrincipalSearcher searcher = new PrincipalSearcher(filter)) {
            List<ADUser> users = new List<ADUser>();
            foreach (Principal principal in searcher.FindAll()) {
              UserPrincipal user = principal as UserPrincipal;
              if (user != null) {
                users.Add(new ADUser(user));
              }
            }
            return users;
          }
        }
      } catch (Exception) {
      }
      return null;
    }

    /// <summary>
    /// Filters on Name instead of the SAM name, and builds each ADGroup without members, so their
    /// Members stays null.
    /// </summary>
    public static List<ADGroup> AllGroups(string domain, string search = null) {
      try {
        using (PrincipalContext context = new PrincipalContext(ContextType.Domain, domain)) {
          GroupPrincipal filter = new GroupPrincipal(context);
          if (!string.IsNullOrEmpty(search)) {
            filter.Name = search;
          }
          using (PrincipalSearcher searcher = new PrincipalSearcher(filter)) {
            List<ADGroup> groups = new List<ADGroup>();
            foreach (Principal principal in searcher.FindAll()) {
              GroupPrincipal group = principal as GroupPrincipal;
              if (group != null) {
                groups.Add(new ADGroup(group, false));
              }
            }
            return groups;
          }
        }
      } catch (Exception) {
      }
      return null;
    }

    public static List<ADUser> AllUsersInGroup(string domain, string groupname) {
      try {
        using (PrincipalContext context = new PrincipalContext(ContextType.Domain, domain)) {
          using (GroupPrincipal group = GroupPrincipal.FindByIdentity(context, groupname)) {
            List<ADUser> users = new List<ADUser>();
            // GetMembers(true) expands nested groups and only user principals are kept. An unknown
            // group name leaves group null, so this line throws and the method returns null like
            // any other failure.
            foreach (Principal principal in group.GetMembers(true)) {
              UserPrincipal user = principal as UserPrincipal;
              if (user != null) {
                users.Add(new ADUser(user));
              }
            }
            return users;
          }
        }
      } catch (Exception) {
      }
      return null;
    }

    public static ADUser GetUser(string domain, string username) {
      try {
        using (PrincipalContext context = new PrincipalContext(ContextType.Domain, domain)) {
          // The ADUser copy is taken before the principal is disposed. An unknown account and a
          // directory error both give null.
          using (UserPrincipal user = UserPrincipal.FindByIdentity(context, IdentityType.SamAccountName, username)) {
            if (user != null) {
              return new ADUser(user);
            }
          }
        }
      } catch (Exception) {
      }
      return null;
    }

    public static string GetEmail(string domain, string username) {
      ADUser user = GetUser(domain, username);
      if (user == null) {
        return null;
      }
      return user.Email;
    }

    /// <summary>
    /// True only when Domain.GetDomain returns without throwing; the domain object it returns is
    /// discarded.
    /// </summary>
    public static bool TryValidateDomain(string domainStr) {
      try {
      System.DirectoryServices.ActiveDirectory.DirectoryContext context = new System.DirectoryServices.ActiveDirectory.DirectoryContext(System.DirectoryServices.ActiveDirectory.DirectoryContextType.Domain, domainStr);
        System.DirectoryServices.ActiveDirectory.Domain.GetDomain(context);
      } catch (Exception) {
        return false;
      }
      return true;
    }
  }
}

/*
 * Base login flow: authenticate against the configured AD domain, either implicitly from the
 * Windows session or by password, then choose which application user to act as. The authenticated
 * name is kept in AuthenticatedUser. The parameterless TryGetGSUser and GetAvailableGSUsers use
 * it, so they need a prior successful login or Windows-auth start. Subclasses decide how to choose
 * when several application users are linked.
 */
using System;
using System.Collections.Generic;
using JalleRio.Retrieval;

namespace JalleRio.ActiveDirectory {
  public abstract class ADLogin {
    private readonly IConfigStorage cfgStorage;
    private readonly HSISystem sys;

    /// <summary>
    /// Called only with two or more candidates. It must set Canceled, and it receives selectedUser
    /// as the caller passed it.
    /// </summary>
    protected abstract bool SelectGSUser(List<string> users, ref string selectedUser, out bool Canceled);

    public ADLogin(IConfigStorage cfgStorage, HSISystem sys) {
      this.cfgStorage = cfgStorage;
      this.sys = sys;
      // sys must be assigned before this check because UseWindowsAuth reads it. With Windows
      // authentication on, the current Windows account name is accepted without any password
      // check.
      if (UseWindowsAuth && !string.IsNullOrEmpty(Environment.UserName)) {
        AuthenticatedUser = Environment.UserName;
        IsAuthenticated = true;
      }
    }

    public bool UseWindowsAuth {
      get { return sys.GetBool(SysItem.activedirwinauth); }
    }

    public string ActiveDirDomain {
      get { return sys.GetStr(SysItem.activedirdomain); }
    }

    public bool IsAuthenticated { get; private set; }

    public string AuthenticatedUser { get; private set; }

    public LoginResult TryLogin(string username, string pwd, out string error) {
      // An empty name returns Failure without contacting the directory.
      if (string.IsNullOrEmpty(username)) {
        error = null;
        return LoginResult.Failure;
      }
      LoginResult result = ADAuthenticator.Authenticate(ActiveDirDomain, username, pwd, out error);
      if (result == LoginResult.Success) {
        AuthenticatedUser = username;
        IsAuthenticated = true;
      }
      return result;
    }

    public bool TryGetGSUser(ref string selectedUser, out bool Canceled) {
      if (!IsAuthenticated) {
        throw new Exception("Active Directory: The user has not been logged in.");
      }
      return TryGetGSUser(AuthenticatedUser, ref selectedUser, out Canceled);
    }

    /// <summary>
    /// No linked users gives false and one user is chosen automatically; only two or more reach
    /// SelectGSUser.
    /// </summary>
    public bool TryGetGSUser(string adUser, ref string selectedUser, out bool Canceled) {
      List<string> users = GetAvailableGSUsers(adUser);
      if (users.Count == 0) {
        Canceled = false;
        selectedUser = null;
        return false;
      }
      if (users.Count == 1) {
        Canceled = false;
        selectedUser = users[0];
        return true;
      }
      return SelectGSUser(users, ref selectedUser, out Canceled);
    }

    public List<string> GetAvailableGSUsers() {
      return GetAvailableGSUsers(AuthenticatedUser);
    }

    public List<string> GetAvailableGSUsers(string adUser) {
      ADUser user = ADAuthenticator.GetUser(ActiveDirDomain, adUser);
      List<string> users;
      if (user != null) {
        users = ADHelpers.GetGSUsers(cfgStorage, user);
      } else {
        users = ADHelpers.GetGSUsers(cfgStorage, new List<string>(new string[] { AuthenticatedUser }));
      }
      return users;
    }
  }
}

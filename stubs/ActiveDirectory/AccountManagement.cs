// Stands in for System.DirectoryServices.AccountManagement (Windows' directory sign-in and
// user/group lookup), which Mono does not ship. No directory domain is reachable from this build:
// opening a domain context fails as it does when no domain controller answers, so no other member
// is ever reached.
using System;
using System.Collections.Generic;

namespace System.DirectoryServices.AccountManagement
{
    public enum ContextType
    {
        Machine,
        Domain,
        ApplicationDirectory
    }

    public enum IdentityType
    {
        SamAccountName,
        Name,
        UserPrincipalName,
        DistinguishedName,
        Sid,
        Guid
    }

    public class PrincipalException : Exception
    {
        public PrincipalException(string message) : base(message)
        {
        }
    }

    public class PrincipalServerDownException : PrincipalException
    {
        public PrincipalServerDownException(string message) : base(message)
        {
        }
    }

    public class PrincipalContext : IDisposable
    {
        public PrincipalContext(ContextType contextType, string name)
        {
            // This stub throws for every context type, Machine included, unlike the real class,
            // which binds a Machine context to the local computer without any domain controller.
            throw new PrincipalServerDownException(string.Format(
                "The server could not be contacted: no directory domain '{0}' is reachable from this build.", name));
        }

        public bool ValidateCredentials(string userName, string password)
        {
            return false;
        }

        public void Dispose()
        {
        }
    }

    public abstract class Principal : IDisposable
    {
        public string Name { get; set; }

        public string DisplayName { get; set; }

        public string SamAccountName { get; set; }

        public void Dispose()
        {
        }
    }

    public class UserPrincipal : Principal
    {
        public UserPrincipal(PrincipalContext context)
        {
        }

        public string UserPrincipalName { get; set; }

        public string EmailAddress { get; set; }

        public static UserPrincipal FindByIdentity(PrincipalContext context, IdentityType identityType, string identityValue)
        {
            return null;
        }

        public IEnumerable<Principal> GetGroups()
        {
            return new Principal[0];
        }

        public bool IsAccountLockedOut()
        {
            return false;
        }
    }

    public class GroupPrincipal : Principal
    {
        public GroupPrincipal(PrincipalContext context)
        {
        }

        public static GroupPrincipal FindByIdentity(PrincipalContext context, string identityValue)
        {
            return null;
        }

        public IEnumerable<Principal> GetMembers()
        {
            return new Principal[0];
        }

        public IEnumerable<Principal> GetMembers(bool recursive)
        {
            return new Principal[0];
        }
    }

    public class PrincipalSearcher : IDisposable
    {
        public PrincipalSearcher(Principal queryFilter)
        {
        }

        public IEnumerable<Principal> FindAll()
        {
            return new Principal[0];
        }

        public void Dispose()
        {
        }
    }
}

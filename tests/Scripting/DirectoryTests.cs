using System;
using System.Collections.Generic;
using JalleRio;
using JalleRio.ActiveDirectory;
using JalleRio.Retrieval;
using Tests.Support;
using Xunit;

namespace Tests.Scripting
{
    /// <summary>
    /// Directory groups mapped to product users over the configuration table, and
    /// sign-in where no directory domain is reachable (its client is a stand-in).
    /// </summary>
    public class DirectoryTests
    {
        static ConfigDBStorage Users(TestDb db)
        {
            db.Run("INSERT INTO HSICFG VALUES (2, 1, 'name', 'Operator A'), (2, 1, 'activedirlink', 'QA, " + Environment.UserName + "'),"
                + " (3, 1, 'name', 'Operator B'), (3, 1, 'activedirlink', '" + Environment.UserName + "'),"
                + " (4, 1, 'name', 'Auditor'), (4, 1, 'activedirlink', 'qa'), (0, 4, 'activedirdomain', 'corp.example')", db.Name);
            return new ConfigDBStorage(db.Ado, db.Settings as IDBInformation);
        }

        [Fact]
        public void GroupsMapToTheUsersLinkedToThem()
        {
            var db = new TestDb("sc_ad_groups");
            ConfigDBStorage storage = Users(db);
            Assert.Equal(new[] { "Operator A" }, ADHelpers.GetGSUsers(storage, new List<string> { "QA" }));
            Assert.Equal(new[] { "Operator A", "Operator B", "Auditor" }, ADHelpers.GetGSUsers(storage, new List<string> { "qa", Environment.UserName, "QA" }));
            Assert.Empty(ADHelpers.GetGSUsers(storage, new List<string> { "Line 2" }));
        }

        [Fact]
        public void SignInWithoutTheDomainFailsAndWindowsSignInIsMapped()
        {
            var db = new TestDb("sc_ad_signin");
            ConfigDBStorage storage = Users(db);
            var login = new ADLoginHeadless(storage, new DRANERELSystem(db.Ado, db.Settings.ConfigTableName));
            string error, user = null;
            bool canceled;
            Assert.Equal(LoginResult.NoDomain, login.TryLogin("jo", "secret", out error));
            Assert.Contains("could not be contacted", error);
            Assert.Equal(LoginResult.Failure, login.TryLogin("", "secret", out error));
            Assert.Throws<Exception>(() => login.TryGetGSUser(ref user, out canceled));

            // With Windows sign-in the account is taken as signed in; two users link to it, and
            // without a prompt only a preselected one of them is taken.
            db.Run("INSERT INTO HSICFG VALUES (0, 4, 'activedirwinauth', 'True')", db.Name);
            var windows = new ADLoginHeadless(storage, new DRANERELSystem(db.Ado, db.Settings.ConfigTableName));
            Assert.True(windows.IsAuthenticated);
            Assert.False(windows.TryGetGSUser(ref user, out canceled));
            Assert.True(canceled);
            user = "Operator B";
            Assert.True(windows.TryGetGSUser(ref user, out canceled));
            Assert.Equal("Operator B", user);
        }
    }
}

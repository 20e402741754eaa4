using System;
using JalleRio;
using JalleRio.Retrieval;
using Tests.Support;
using Xunit;

namespace Tests.Core
{
    /// <summary>The obsolete Portal dispatch.</summary>
#pragma warning disable CS0612
    public class PortalTests
    {
        [Fact]
        public void CasesReachTheirTargets()
        {
            var db = new TestDb("la_portal");
            HSIADO ado = db.Ado;

            // As TCUtil creates a table: the text from TableHelper, run through the portal.
            string create = TableHelper.insertTable(TableName.Tracemst, "TRACEMST", ado.DBType(), null, new HSICfg());
            Assert.Equal(0L, Portal.PortalMethod(PortalType.TableDatabase, "iswtr", ado, create));
            Assert.True(ado.TableExists("TRACEMST"));
            Assert.Equal(1L, Portal.PortalMethod(PortalType.ADO_ES, "drkst", ado, "INSERT INTO TRACEMST VALUES (7, 0, 'Lot')"));
            Assert.Equal("Lot", Portal.PortalMethod(PortalType.ADO_EScale, "abcde", ado, "SELECT UDLVALUE FROM TRACEMST WHERE UDL = 7"));

            string encrypted = (string)Portal.PortalMethod(PortalType.PasswordUtils, "8hds6", null, "Server=h;");
            Assert.Equal("Server=h;", Portal.PortalMethod(PortalType.STR_D, "sjrvo", null, encrypted));
            Assert.Equal(DRANERELStrings.BackDoor(), Portal.PortalMethod(PortalType.Misc, "46614", new object[1]));

            Assert.Equal(true, Portal.PortalMethod(PortalType.SYS_U, "abcde", new DRANERELSystem(ado, "HSICFG"), "emailport", "587"));
            Assert.Equal(587, new DRANERELSystem(ado, "HSICFG").GetInt(SysItem.emailport));
            Assert.Equal(true, Portal.PortalMethod(PortalType.HNTraceValueInsert, "abcde", new DRANERELTrace(ado, new HSICfg(ado, "-1", "HSICFG", "", "")), 7, "A"));
            Assert.Equal("1", ado.ExecuteScalarString("SELECT UDLPOS FROM TRACEMST WHERE UDLVALUE = 'A'"));
            var user = new HSIUser(ado, 1, "HSICFG");
            Assert.Equal(true, Portal.PortalMethod(PortalType.User, "ttuol", user, user.UserValue(UserItem.UserID), UserItem.email.ToString(), "a@b.c"));
            Assert.Equal("a@b.c", new HSIUser(ado, 1, "HSICFG").UserValue(UserItem.email));
        }

        [Fact]
        public void AFailedOrRefusedCallGivesTheFallbackValue()
        {
            var db = new TestDb("la_portal_bad");
            // A caller tag that is not five characters long is refused: nothing runs.
            Assert.Equal(0L, Portal.PortalMethod(PortalType.TableDatabase, "toolong", db.Ado, "DROP TABLE HSIUC"));
            Assert.True(db.Ado.TableExists("HSIUC"));
            Assert.Equal(string.Empty, Portal.PortalMethod(PortalType.ADO_EScale, "abcde", db.Ado));
            // A report save succeeds with "" and a temporary password with null; a failure says why.
            Assert.NotEmpty((string)Portal.PortalMethod(PortalType.Upsert, "fykoz", new HSIReport(db.Ado, "HSIRPT"), "Blue", HSIReportType.ChartSkin));
            Assert.NotEmpty((string)Portal.PortalMethod(PortalType.USER_UPT, "abcde", null, "pw", "SPC MANAGER"));
            Assert.Matches("^[0-9]+$", (string)Portal.PortalMethod(PortalType.STR_D, "sjrvo", null, "not hex"));
        }
    }
#pragma warning restore CS0612
}

using System.Data;
using System.Linq;
using JalleRio;
using Tests.Support;
using Xunit;

namespace Tests.Core
{
    /// <summary>SQL through HSIADO on MariaDB.</summary>
    public class DatabaseTests
    {
        [Fact]
        public void RunsSqlAndReadsTablesScalarsAndIndexes()
        {
            var db = new TestDb("la_db");
            var ado = new HSIADO("MySql.Data.MySqlClient", TestDb.Server + "Database=" + db.Name, 120);
            Assert.False(ado.HasError(), ado.ErrorMessage());
            Assert.Equal(DatabaseProviders.MySQL, ado.DBType());

            ado.ExecuteSQL("CREATE TABLE T1 (A int, B varchar(10))");
            // FixQuotes lets the quote and the backslash read back exactly as O'B\.
            Assert.Equal(3, ado.ExecuteSQL("INSERT INTO T1 VALUES (1, 'x'), (2, '" + ado.FixQuotes("O'B\\") + "'), (5, 'z')"));
            ado.ExecuteSQL("CREATE UNIQUE INDEX T1_1 ON T1 (A)");

            Assert.True(ado.TableExists("T1"));
            Assert.False(ado.TableExists("T2"));
            Assert.Equal(1, ado.NumberOfIndexes("T1"));
            DataTable dt = ado.GetDataTable("A, B", "T1", "A > 1", "A");
            // With A > 1 ordered by A, the first row is A = 2.
            Assert.Equal(new object[] { 2, "O'B\\" }, dt.Rows[0].ItemArray);
            Assert.Equal(2, ado.GetDataTable("select * from T1", 2, false).Rows.Count);
            Assert.Equal("z", ado.ExecuteScalarString("select B from T1 where A = 5"));
            // Rows with A > 1 are 2 and 5.
            Assert.Equal(2, ado.ExecuteCount("A", "T1", "A > 1"));
            // An empty condition takes every row.
            Assert.Equal(5, ado.ExecuteMaxInt("A", "T1", ""));
            // The width comes from the varchar(10) declaration.
            Assert.Equal(10, ado.FieldWidth("B", "T1", "HSICFG"));

            // The last defect count column in use, when later count columns hold only NULLs.
            ado.ExecuteSQL("CREATE TABLE D1 (" + string.Join(", ", Enumerable.Range(1, 20).Select(n => "DEFECTCNT" + n + " int")) + ")");
            ado.ExecuteSQL("INSERT INTO D1 (DEFECTCNT1, DEFECTCNT2, DEFECTCNT3) VALUES (1, 2, 3)");
            Assert.Equal(3, ado.MaxDefectColumn("D1", "", false, ""));

            // Whole numbers held in a decimal column keep their value as integers.
            var nums = new DataTable();
            nums.Columns.Add("RTF", typeof(decimal));
            nums.Rows.Add(3.0m);
            Assert.True(HSIADO.ConvertColToInt(nums, "RTF"));
            Assert.Equal(3, nums.Rows[0]["RTF"]);
            Assert.False(ado.HasError(), ado.ErrorMessage());
        }

        [Fact]
        public void FailedStatementsSetTheErrorInsteadOfThrowing()
        {
            var db = new TestDb("la_db_err");
            HSIADO ado = db.Ado;

            // A failed query returns an empty table instead of throwing, and sets the error.
            Assert.Equal(0, ado.GetDataTable("select * from NOPE").Rows.Count);
            Assert.True(ado.HasError());
            Assert.Contains("NOPE", ado.ErrorMessage());

            ado.ExecuteSQL("INSERT INTO HSICFG VALUES (1, 1, 'name', 'again')");
            // Passing true clears the error as it is read, so HasError is false afterwards.
            Assert.Contains("Duplicate", ado.ErrorMessage(true));
            Assert.False(ado.HasError());

            // No matching rows gives -1 and sets the error.
            Assert.Equal(-1, ado.ExecuteMaxInt("HSIID", "HSICFG", "HSITYPE = 99"));
            Assert.True(ado.HasError());

            // Port 1 with a short timeout makes the connection fail quickly. The error is already
            // set once construction ends.
            var noServer = new HSIADO("MySql.Data.MySqlClient", "Server=127.0.0.1;Port=1;Database=x;Uid=a;Pwd=b;Connect Timeout=2", 5);
            Assert.True(noServer.HasError());
            Assert.StartsWith("The connection failed.", noServer.ErrorMessage());
        }
    }
}

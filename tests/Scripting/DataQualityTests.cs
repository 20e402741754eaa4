using System.Data;
using System.Linq;
using JalleRio;
using Tests.Support;
using Xunit;

namespace Tests.Scripting
{
    /// <summary>
    /// The data-quality checks on a table, and the Btrieve record-length check through
    /// the stand-in of the Btrieve engine (which answers that no engine is running).
    /// </summary>
    public class DataQualityTests
    {
        [Fact]
        public void ChecksFindCountsRangesAndBadDates()
        {
            var db = new TestDb("sc_quality");
            db.Run("CREATE TABLE VDATA (PARTNO varchar(30), DATETIME varchar(16), DATA1 double);"
                + " INSERT INTO VDATA VALUES ('A', '2024051510300000', 10.1), ('A', '2024051510400000', -1.6E98), ('B', '2024130110000000', 9.5), ('B', '2099010110000000', -1.6E98)", db.Name);
            string result = null, sql = null, error = null;
            DataTable dt = null;

            DataQuality.TableRows(db.Ado, "VDATA", "PARTNO = 'A'", ref result, ref sql);
            Assert.Equal("Table VDATA has 2 rows.", result);
            // The no-data value (sentinel) is left out of the range and counted as one empty value.
            DataQuality.MaxMinValues(db.Ado, "VDATA", "DATA1", "", ref result, ref sql);
            Assert.Equal("Values of DATA1 range from 9.5 to 10.1.", result);
            DataQuality.DistinctValues(db.Ado, "VDATA", "DATA1", "", ref dt, ref error, ref sql);
            Assert.Equal(new[] { "=2", "9.5=1", "10.1=1" }, dt.Rows.Cast<DataRow>().Select(r => r[0] + "=" + r[1]));
            // Empty cells make a group of their own (counted 0), which is kept as it is.
            db.Run("CREATE TABLE VNULL (DATA1 double); INSERT INTO VNULL VALUES (10.1), (NULL)", db.Name);
            DataQuality.DistinctValues(db.Ado, "VNULL", "DATA1", "", ref dt, ref error, ref sql);
            Assert.Equal(new[] { "10.1=1", "=0" }, dt.Rows.Cast<DataRow>().Select(r => r[0] + "=" + r[1]));

            DataQuality.BadDates(db.Ado, "VDATA", "DATETIME", "", ref dt, ref error, ref sql);
            Assert.Equal("2024130110000000", dt.Rows.Cast<DataRow>().Single()["DATETIME"]);
            DataQuality.FutureDates(db.Ado, "VDATA", "DATETIME", "", ref dt, ref error, 1, ref sql);
            Assert.Equal("2099010110000000", dt.Rows.Cast<DataRow>().Single()["DATETIME"]);

            Assert.Equal("Btrieve record length: 0  ODBC record length: 0  Failed (status 20)", DataQuality.PervasiveCheck(db.Ado, "VDATA", db.Folder + "/VDATA.DAT"));
        }
    }
}

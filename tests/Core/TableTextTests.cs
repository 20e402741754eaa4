using System;
using System.IO;
using System.Linq;
using JalleRio;
using Tests.Support;
using Xunit;

namespace Tests.Core
{
    /// <summary>CREATE TABLE/INDEX text run on MariaDB, width checks and copy scripts.</summary>
    public class TableTextTests
    {
        [Fact]
        public void EveryTableKindAndItsIndexesCanBeCreated()
        {
            var db = new TestDb("la_tables");
            HSIADO ado = db.Ado;
            var cfg = new HSICfg();
            int kinds = 0;
            // This is asked before any table exists, so the plain index name VD1_1 is still free.
            Assert.Equal("CREATE UNIQUE INDEX VD1_1 ON VDATA(PARTNO, DATETIME)", TableHelper.insertIndex(TableName.Vdata, "VDATA", DatabaseProviders.MySQL, null, 1, 1, ado));
            // The demo tables (ERPFT_*, WORKHOURS) have no index text and are created by no program.
            foreach (TableName t in Enum.GetValues(typeof(TableName)).Cast<TableName>().Distinct()
                .Where(t => !t.ToString().StartsWith("ERPFT_") && t != TableName.WORKHOURS))
            {
                string name = t.ToString().ToUpper();
                string sql = TableHelper.insertTable(t, name, DatabaseProviders.MySQL, null, cfg);
                if (!sql.Contains("(")) continue; // kinds of another schema: no text here
                kinds++;
                ado.ExecuteSQL(sql);
                Assert.False(ado.HasError(), name + ": " + ado.ErrorMessage());
                for (int i = 1; i <= TableHelper.NumIndexes(t); i++)
                {
                    ado.ExecuteSQL(TableHelper.insertIndex(t, name, DatabaseProviders.MySQL, null, i, 1, ado));
                    Assert.False(ado.HasError(), name + " index " + i + ": " + ado.ErrorMessage());
                }
                Assert.True(ado.TableExists(name), name);
                // The database must report exactly the number of indexes the helper declares.
                Assert.Equal(TableHelper.NumIndexes(t), ado.NumberOfIndexes(name));
            }
            // Only kinds that produced CREATE text are counted, so a new table kind changes this
            // number.
            Assert.Equal(51, kinds);
            // VD1_1 is taken now (in this database only), so the next one gets a suffix.
            Assert.Equal("CREATE UNIQUE INDEX VD1_1_0 ON VDATA(PARTNO, DATETIME)", TableHelper.insertIndex(TableName.Vdata, "VDATA", DatabaseProviders.MySQL, null, 1, 1, ado));
        }

        [Fact]
        public void WidthCheckReportsAMismatchedColumnAndCopyScriptCopiesTheRows()
        {
            var db = new TestDb("la_widths");
            HSIADO ado = db.Ado;
            // Configuration 1 widens part numbers to 40; configuration 2 maps VDATA and TRACEMST
            // to other table names.
            db.Run("INSERT INTO HSICFG VALUES (1, 3, 'expanded_db_psd', '40'), (2, 3, 'tblvdata', 'VDATA_2'), (2, 3, 'tbltracemst', 'TRACEMST_2')", db.Name);
            var std = new HSICfg(ado, "-1", "HSICFG", "", "");
            var wide = new HSICfg(ado, "1", "HSICFG", "", "");
            var other = new HSICfg(ado, "2", "HSICFG", "", "");
            // Tables are built only for std and other; wide uses std's table names, so its check
            // finds the 30-wide PARTNO.
            foreach (HSICfg cfg in new[] { std, other })
                foreach (TableName t in new[] { TableName.Vdata, TableName.Tracemst })
                    ado.ExecuteSQL(TableHelper.insertTable(t, cfg.GetTable(t), DatabaseProviders.MySQL, null, cfg));

            string msg;
            Assert.True(TableHelper.CheckValidExpandedAll(ado, std, out msg, null, null, 30, 30, 14));
            Assert.False(TableHelper.CheckValidExpandedAll(ado, wide, out msg, null, null, 40, 30, 14));
            // Each mismatched column gives one line ending in CR LF.
            Assert.Equal("VDATA:PARTNO column length is 30 (should be 40).\r\n", msg);
            var lengths = new System.Collections.Generic.Dictionary<CfgItem, int> { { CfgItem.expanded_db_psd, 40 }, { CfgItem.expanded_db_pd, 14 }, { CfgItem.expanded_db_u, 30 } };
            var bad = TableHelper.ExpLengthsOK(TableHelper.buildTNamesExpanded(wide), lengths, ado, wide);
            Assert.Single(bad);
            Assert.Contains("PARTNO", bad[0]);

            ado.ExecuteSQL("INSERT INTO VDATA (PARTNO, DATETIME, UDL1, UDL2, UDL3, UDL4, UDL5, UDL6, DATA1) VALUES ('P1', '2026010100000000', 'a', 'b', 'c', 'd', 'e', 'f', 1.5)");
            ado.ExecuteSQL("INSERT INTO TRACEMST VALUES (7, 0, 'Lot')");
            string file = Path.Combine(db.Folder, "copy.sql");
            // The script copies the rows from std's tables into other's.
            TableHelper.CreateCopyScripts(file, std, other, ado);
            // The script asks for its USE line to name the database.
            db.Run(File.ReadAllText(file).Replace("USE SPC;", "USE " + db.Name + ";"), db.Name);
            Assert.Equal("P1", ado.ExecuteScalarString("SELECT PARTNO FROM VDATA_2"));
            Assert.Equal("Lot", ado.ExecuteScalarString("SELECT UDLVALUE FROM TRACEMST_2"));
        }
    }
}

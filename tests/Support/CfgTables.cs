using JalleRio;
using Xunit;

namespace Tests.Support
{
    /// <summary>
    /// Configuration 1 of a test database with the given tables made as TCUtil makes them:
    /// TableHelper's CREATE TABLE and CREATE INDEX text for MySQL, run through HSIADO.
    /// Every path of the configuration is the database's settings folder.
    /// </summary>
    public static class CfgTables
    {
        public static HSICfg Create(TestDb db, params TableName[] tables)
        {
            var cfg = new HSICfg(db.Ado, "1", db.Settings.ConfigTableName, db.Folder + "/", db.Folder + "/");
            foreach (TableName table in tables)
            {
                string name = cfg.GetTable(table);
                db.Ado.ExecuteSQL(TableHelper.insertTable(table, name, DatabaseProviders.MySQL, null, cfg));
                Assert.False(db.Ado.HasError(), db.Ado.ErrorMessage(false));
                for (int i = 1; i <= TableHelper.NumIndexes(table); i++)
                {
                    db.Ado.ExecuteSQL(TableHelper.insertIndex(table, name, DatabaseProviders.MySQL, null, i, cfg.ID, db.Ado));
                    Assert.False(db.Ado.HasError(), db.Ado.ErrorMessage(false));
                }
            }
            return cfg;
        }
    }
}

using JalleRio;
using JalleRio.Retrieval;
using Tests.Support;
using Xunit;

namespace Tests.Dialogs
{
    /// <summary>
    /// The session every scripting dialog test runs in: a database with the script, standard and
    /// filter tables, configuration 1 named "Plant 1" and one SPC standard, behind the licence check.
    /// </summary>
    public sealed class ScriptingSession
    {
        public readonly TestDb Db = new TestDb("ds_scripting");
        public readonly DRANERELMain Main;

        public ScriptingSession()
        {
            Assert.True(new ConfigDBStorage(Db.Ado, Db.Settings).Upsert(1, CfgType.Cfg, CfgItem.name.ToString(), "Plant 1"));
            HSICfg cfg = CfgTables.Create(Db, TableName.Hsiscripts, TableName.Vstds, TableName.Dstds, TableName.Dproc, TableName.Tracemst, TableName.Filter);
            Assert.True(new SPCStandard(Db.Ado, cfg, false) { PartNo = "SHAFT-1", Description = "Shaft", SubGroupSize = 3 }.StoreStandard());
            Main = BehindLicence.Main(Db, cfg);
            JalleRio.Main.SetMain(Main);
        }
    }

    [CollectionDefinition("ds scripting")]
    public class ScriptingCollection : ICollectionFixture<ScriptingSession>
    {
    }
}

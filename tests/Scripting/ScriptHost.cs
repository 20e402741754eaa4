using System.Collections.Generic;
using System.Linq;
using System.Threading;
using IronPython.Runtime;
using IronPython.Runtime.Operations;
using JalleRio;
using JalleRio.Retrieval;
using JalleRio.Scripting.Design;
using JalleRio.Scripting.Engines;
using Tests.Support;
using Xunit;

namespace Tests.Scripting
{
    /// <summary>
    /// A test database with configuration 1 and the given tables (and always the defect, event,
    /// cause and action lists, which the engine reads when it starts), the main object built over
    /// it as login builds it (behind the licence check), and script runs through the product's
    /// script engine.
    /// </summary>
    public sealed class ScriptHost
    {
        public readonly TestDb Db;
        public readonly HSICfg Cfg;
        public readonly List<string> Errors = new List<string>();

        public ScriptHost(string name, params TableName[] tables)
        {
            Db = new TestDb(name);
            Cfg = CfgTables.Create(Db, tables.Concat(new[] { TableName.Dmdl, TableName.Event, TableName.Eventca, TableName.Cause, TableName.Action }).ToArray());
        }

        public DRANERELMain Main()
        {
            string cfgTable = Db.Settings.ConfigTableName;
            var labels = new StatLabels(Db.Ado, Cfg, new ConfigDBStorage(Db.Ado, Db.Settings as IDBInformation));
            return new DRANERELMain(Db.Ado, Cfg, new HSIUser(Db.Ado, 1, cfgTable), new DRANERELSystem(Db.Ado, cfgTable), null, Db.Settings, labels);
        }

        /// <summary>
        /// Runs a design or Python code to its end; errors the engine reports go to Errors.
        /// </summary>
        public GainseekerEngine Run(object script)
        {
            var engine = new GainseekerEngine(Main(), new Dictionary<string, object>());
            var done = new ManualResetEventSlim();
            engine.HandleError = (message, detail) => Errors.Add(message);
            engine.EngineFinished += (s, e) => done.Set();
            if (script is ScriptDesign)
                engine.Execute((ScriptDesign)script);
            else
                engine.Execute((string)script);
            Assert.True(done.Wait(60000), "The script is still running.");
            return engine;
        }

        /// <summary>
        /// A script variable as Python shows it.
        /// </summary>
        public static string Py(GainseekerEngine engine, string name)
        {
            return PythonOps.Repr(DefaultContext.Default, engine.GetVariable(name));
        }
    }
}

using System.IO;
using System.Linq;
using JalleRio;
using JalleRio.Scripting.Design;
using Xunit;

namespace Tests.Scripting
{
    /// <summary>
    /// A script design run by the product's script engine against its command objects
    /// on a seeded database, and the way script errors reach the host.
    /// </summary>
    public class ScriptRunTests
    {
        [Fact]
        public void DesignStoresRetrievesAndReports()
        {
            var host = new ScriptHost("sc_run_design", TableName.Vdata, TableName.Vdat_aux, TableName.Vnote, TableName.Vmon, TableName.Vmon_aux,
                TableName.Vstds, TableName.Tracemst, TableName.Audittrl, TableName.Filter);
            Assert.True(new SPCStandard(host.Db.Ado, host.Cfg, false) { PartNo = "SHAFT-1", SubGroupSize = 3, NumDecimals = 2, LowerSpec = 9.5, UpperSpec = 10.5 }.StoreStandard());
            string report = Path.Combine(host.Db.Folder, "report.txt");

            var design = ScriptDesign.DefaultGen1();
            design.Stages[0].Actions.Add(new CustomCode { Code = string.Join("\n",
                "dataspc.partno = 'SHAFT-1'",
                "for when, values in [('20240515103000', [10.1, 10.3, 9.9]), ('20240515104000', [10.0, 10.2, 10.4])]:",
                "    dataspc.datetime = when",
                "    for i in range(3): dataspc.setdata(i + 1, values[i])",
                "    stored = dataspc.store()") });
            design.Stages[0].Actions.Add(new SetRetrievalSPC { Partno = "SHAFT-1", Count = 10, PeriodStr = "8192|0|0|0" });
            design.Stages[0].Actions.Add(new SQLQuery { Query = "select DATETIME, SUBSIZE from VDATA order by DATETIME", VariableName = "rows" });
            design.Stages[0].Actions.Add(new CustomCode { Code = string.Join("\n",
                "mean = statspc.getstat(23)",
                "rbar = statspc.getstat(24)",
                "file.text.write(r'" + report + "', 'SHAFT-1 mean %.2f rbar %.2f' % (mean, rbar), False)") });
            var engine = host.Run(design);

            Assert.Empty(host.Errors);
            Assert.Equal("[['2024051510300000', 3], ['2024051510400000', 3]]", ScriptHost.Py(engine, "rows"));
            Assert.Equal("SHAFT-1 mean 10.15 rbar 0.40", File.ReadAllText(report));
        }

        [Fact]
        public void ErrorsStopTheScriptUnlessItAsksToGoOn()
        {
            var host = new ScriptHost("sc_run_errors");
            var engine = host.Run("a = 1\nn = sql.execute('delete from NOTATABLE')\nb = 2");
            Assert.Equal("None", ScriptHost.Py(engine, "b"));
            Assert.Contains("An error occurred at line 2 with message", host.Errors.Single());
            Assert.Contains("NOTATABLE", host.Errors.Single());

            host.Errors.Clear();
            engine = host.Run("error.stoponerror = False\nn = sql.execute('delete from NOTATABLE')\nlast = error.mostrecent");
            Assert.Empty(host.Errors);
            Assert.Equal("-1", ScriptHost.Py(engine, "n"));
            Assert.Contains("NOTATABLE", ScriptHost.Py(engine, "last"));
            // The same on a connection the script opens itself.
            engine = host.Run("error.stoponerror = False\nsql[0].encryptconnstr = False\nsql[0].providerstr = 'MySQL Data Provider'\nsql[0].connstr = '" +
                Tests.Support.TestDb.Server + "Database=" + host.Db.Name + ";'\nsql[0].connect()\nm = sql[0].execute('delete from NOTATABLE')\nlast = error.mostrecent");
            Assert.Equal("-1", ScriptHost.Py(engine, "m"));
            Assert.Contains("NOTATABLE", ScriptHost.Py(engine, "last"));

            host.Run("x = (");
            Assert.StartsWith("A syntax error occurred at line 1", host.Errors.Single());
        }
    }
}

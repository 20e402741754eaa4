using System;
using System.IO;
using System.Linq;
using JalleRio;
using JalleRio.Retrieval.Data;

namespace StoreAndRead
{
    /// <summary>
    /// Stores two SPC subgroups with SPCData and reads them back through SPCSqlGenerator and
    /// SPCRecordDBReader. The argument is either Redirect=folder (a settings folder holding
    /// settings.dranerel) or a MariaDB connection string, from which a settings folder is made the
    /// way the tests make theirs; the default is the README's local database spc.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            string arg = args.Length > 0 ? args[0] : "Server=localhost;Port=3306;Uid=spc;Pwd=spc;Database=spc;";
            if (!arg.StartsWith("Redirect=", StringComparison.OrdinalIgnoreCase))
            {
                string folder = Path.Combine(Path.GetTempPath(), "storeandread");
                Directory.CreateDirectory(folder);
                File.WriteAllText(Path.Combine(folder, "settings.dranerel"),
                    "[CurrentConnection]\nCurrentConnectString=Local\n[ConnectStrings]\nLocal=" +
                    DRANERELStrings.Encrypt(arg.TrimEnd(';') + ";HSIProvider=MySQL Data Provider;") + "\n");
                arg = "Redirect=" + folder;
            }
            var settings = new DRANERELSettings(new[] { arg });
            var ado = new HSIADO(settings);
            if (ado.HasError())
            {
                Console.Error.WriteLine(ado.ErrorMessage(true));
                return 1;
            }

            // The configuration's data tables, created as TCUtil does when they are missing.
            var cfg = new HSICfg(ado, "1", settings.ConfigTableName, "", "");
            foreach (TableName table in new[] { TableName.Vdata, TableName.Vdat_aux, TableName.Vnote, TableName.Tracemst, TableName.Eventca, TableName.Cause, TableName.Action })
            {
                string name = cfg.GetTable(table);
                if (ado.TableExists(name)) continue;
                ado.ExecuteSQL(TableHelper.insertTable(table, name, ado.DBType(), settings, cfg));
                for (int i = 1; i <= TableHelper.NumIndexes(table); i++)
                    ado.ExecuteSQL(TableHelper.insertIndex(table, name, ado.DBType(), settings, i, cfg.ID, ado));
            }
            cfg = new HSICfg(ado, "1", settings.ConfigTableName, "", "");

            double[][] subgroups = { new[] { 10.1, 10.3, 9.9 }, new[] { 10.0, 10.2, 10.4 } };
            for (int s = 0; s < subgroups.Length; s++)
            {
                var data = new SPCData(ado, cfg) { PartNo = "SHAFT-1", Datetime = "2024051510" + (30 + 10 * s) + "00" };
                for (int i = 0; i < subgroups[s].Length; i++) data.SetData(i + 1, subgroups[s][i]);
                Console.WriteLine("store " + data.Datetime + ": " + data.StoreData(0, DuplicateAction.Replace));
            }

            var sql = new SPCSqlGenerator(ado, cfg);
            sql.AddWhereFragment(new SPCStdFragment(ado, cfg, new JalleRio.Retrieval.Data.Models.SPCStandardKey("SHAFT-1")));
            sql.SetOrderBy(DataOrderBy.DefaultSPC(cfg));
            foreach (var record in new SPCRecordDBReader(ado).Read(sql.Emit()))
                Console.WriteLine(record.PartNumber + " " + record.DateTime.ToString("yyyy-MM-dd HH:mm") + " n=" + record.SubgroupSize + " " + string.Join(" ", record.Data));
            return 0;
        }
    }
}

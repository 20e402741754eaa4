using System;
using System.IO;
using System.Linq;
using JalleRio;
using MySql.Data.MySqlClient;

namespace Tests.Support
{
    /// <summary>
    /// A fresh MariaDB database with the shipped base schema, and a settings folder whose
    /// settings.dranerel points at it (no serial number: tests start behind the licence check);
    /// args are the program's command line (e.g. ConfigID=2) as the settings read it.
    /// The server is SPC_TEST_SERVER, by default the local MariaDB that .ci/run starts.
    /// </summary>
    public sealed class TestDb
    {
        public static readonly string Server = Environment.GetEnvironmentVariable("SPC_TEST_SERVER") ?? "Server=localhost;Port=3306;Uid=spc;Pwd=spc;";

        public readonly string Name;
        public readonly string Folder;
        public readonly DRANERELSettings Settings;
        public readonly HSIADO Ado;

        public TestDb(string name, params string[] args)
        {
            Name = "spc_test_" + name.ToLowerInvariant();
            Run("DROP DATABASE IF EXISTS " + Name + "; CREATE DATABASE " + Name, null);
            Run(File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "base-mariadb.sql")), Name);

            Folder = Path.Combine(Path.GetTempPath(), Name);
            Directory.CreateDirectory(Folder);
            File.WriteAllText(Path.Combine(Folder, "settings.dranerel"),
                "[CurrentConnection]\nCurrentConnectString=Local\n[ConnectStrings]\nLocal=" +
                DRANERELStrings.Encrypt(Server + "Database=" + Name + ";HSIProvider=MySQL Data Provider;") + "\n");
            Settings = new DRANERELSettings(new[] { "Redirect=" + Folder }.Concat(args).ToArray());
            Ado = new HSIADO(Settings);
        }

        public void Run(string sql, string database)
        {
            using (var conn = new MySqlConnection(Server + (database == null ? "" : "Database=" + database + ";") + "AllowUserVariables=true"))
            {
                conn.Open();
                using (var cmd = new MySqlCommand(sql, conn)) cmd.ExecuteNonQuery();
            }
        }
    }
}

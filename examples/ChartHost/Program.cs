using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JalleRio;
using JalleRio.Charting.Models;
using JalleRio.Retrieval;
using SelroVo;

namespace ChartHost
{
    /// <summary>
    /// Shows one X-bar/R control chart in a window, filled by BelsavelSupport from subgroups stored with SPCData
    /// (eight subgroups of part ROD-1, stored on the first run). The database argument is taken as in
    /// examples/StoreAndRead: Redirect=folder (a settings folder holding settings.dranerel) or a MariaDB connection
    /// string, by default the README's local database spc. Screenshot=file.png saves the window to a PNG and exits.
    /// </summary>
    public static class Program
    {
        const string Part = "ROD-1";

        [STAThread]
        public static int Main(string[] args)
        {
            string screenshot = args.Where(a => a.StartsWith("Screenshot=", StringComparison.OrdinalIgnoreCase)).Select(a => a.Substring(11)).FirstOrDefault();
            string arg = args.FirstOrDefault(a => !a.StartsWith("Screenshot=", StringComparison.OrdinalIgnoreCase)) ?? "Server=localhost;Port=3306;Uid=spc;Pwd=spc;Database=spc;";
            if (!arg.StartsWith("Redirect=", StringComparison.OrdinalIgnoreCase))
            {
                string folder = Path.Combine(Path.GetTempPath(), "charthost");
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

            // The configuration's SPC tables, created as TCUtil does when they are missing.
            var cfg = new HSICfg(ado, "1", settings.ConfigTableName, "", "");
            foreach (TableName table in new[] { TableName.Vdata, TableName.Vdat_aux, TableName.Vnote, TableName.Vstds, TableName.Tracemst, TableName.Eventca, TableName.Cause, TableName.Action, TableName.Filter })
            {
                string name = cfg.GetTable(table);
                if (ado.TableExists(name)) continue;
                ado.ExecuteSQL(TableHelper.insertTable(table, name, ado.DBType(), settings, cfg));
                for (int i = 1; i <= TableHelper.NumIndexes(table); i++)
                    ado.ExecuteSQL(TableHelper.insertIndex(table, name, ado.DBType(), settings, i, cfg.ID, ado));
            }
            cfg = new HSICfg(ado, "1", settings.ConfigTableName, "", "");
            var main = new DRANERELMain(ado, cfg, new HSIUser(ado, 1, settings.ConfigTableName), new DRANERELSystem(ado, settings.ConfigTableName),
                null, settings, new StatLabels(ado, cfg, new ConfigDBStorage(ado, settings)));

            // The standard and its subgroups, one an hour up to now, on the first run.
            var standard = new SPCStandard(ado, cfg, false) { PartNo = Part, SubGroupSize = 4, NumDecimals = 2 };
            if (!standard.Exists() && standard.StoreStandard())
            {
                double[][] subgroups = { new[] { 10.1, 10.3, 9.9, 10.0 }, new[] { 10.0, 10.2, 10.4, 10.1 }, new[] { 9.8, 10.0, 10.1, 9.9 }, new[] { 10.2, 10.4, 10.3, 10.1 },
                                         new[] { 10.0, 9.9, 10.1, 10.2 }, new[] { 10.3, 10.5, 10.2, 10.4 }, new[] { 9.9, 10.0, 9.8, 10.1 }, new[] { 10.1, 10.2, 10.0, 10.3 } };
                for (int s = 0; s < subgroups.Length; s++)
                {
                    var data = new SPCData(ado, cfg) { PartNo = Part, Datetime = DateTime.Now.AddHours(s - subgroups.Length).ToString("yyyyMMddHHmmss") };
                    for (int i = 0; i < subgroups[s].Length; i++) data.SetData(i + 1, subgroups[s][i]);
                    Console.WriteLine("store " + data.Datetime + ": " + data.StoreData(0, DuplicateAction.Replace));
                }
            }

            // The chart family of one control chart of the part over the default period.
            var retr = new RetrChoices(true);
            retr.Charts.Add(ChartType.SpcControlChart);
            retr.StandardSettings = new StandardSettings(new[] { Part }.ToList());
            retr.Period = "0|0|0|0";
            ChartFamily family = new ChartFamilyGen(main).GenerateChartFamilies(retr).First();

            // The chart options of the user, as stored in the settings.
            var options = new ChartOptions(cfg, ado, main.user, true);

            var form = new Form { ClientSize = new Size(900, 640) };
            var chart = new SPCTimeVariableControlChart { Dock = DockStyle.Fill };
            form.Controls.Add(chart);
            new BelsavelSupport(main, true, null).InitializeChart(form, chart, ChartType.SpcControlChart, family, options,
                new StatisticsList(), new DataGridView(), false, form.ClientSize, false);

            if (screenshot != null)
            {
                form.Shown += (s, e) =>
                {
                    form.Refresh();
                    Application.DoEvents();
                    // What the screen shows of the window's client area.
                    using (var image = new Bitmap(form.ClientSize.Width, form.ClientSize.Height))
                    {
                        using (Graphics g = Graphics.FromImage(image))
                            g.CopyFromScreen(form.PointToScreen(new System.Drawing.Point(0, 0)), new System.Drawing.Point(0, 0), form.ClientSize);
                        image.Save(screenshot, ImageFormat.Png);
                    }
                    Console.WriteLine("saved " + screenshot);
                    form.Close();
                };
            }
            Application.Run(form);
            return 0;
        }
    }
}

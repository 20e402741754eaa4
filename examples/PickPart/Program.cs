using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using JalleRio;
using JalleRio.Retrieval;

namespace PickPart
{
    /// <summary>
    /// Sets the dialog library's session (JalleRio.Main) from a DRANERELMain and opens PickPartDlg on the
    /// configuration's standards (three parts stored with SPCStandard on the first run), then prints the part
    /// chosen. The database argument is taken as in examples/StoreAndRead: Redirect=folder (a settings folder
    /// holding settings.dranerel) or a MariaDB connection string, by default the README's local database spc.
    /// Screenshot=file.png picks the first part, saves the dialog to a PNG and presses OK, so it runs unattended.
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static int Main(string[] args)
        {
            string screenshot = args.Where(a => a.StartsWith("Screenshot=", StringComparison.OrdinalIgnoreCase)).Select(a => a.Substring(11)).FirstOrDefault();
            string arg = args.FirstOrDefault(a => !a.StartsWith("Screenshot=", StringComparison.OrdinalIgnoreCase)) ?? "Server=localhost;Port=3306;Uid=spc;Pwd=spc;Database=spc;";
            if (!arg.StartsWith("Redirect=", StringComparison.OrdinalIgnoreCase))
            {
                string folder = Path.Combine(Path.GetTempPath(), "pickpart");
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

            // The standards and priority tables of configuration 1, created as TCUtil does when they are missing.
            var cfg = new HSICfg(ado, "1", settings.ConfigTableName, "", "");
            foreach (TableName table in new[] { TableName.Vstds, TableName.Vpri })
            {
                string name = cfg.GetTable(table);
                if (ado.TableExists(name)) continue;
                ado.ExecuteSQL(TableHelper.insertTable(table, name, ado.DBType(), settings, cfg));
                for (int i = 1; i <= TableHelper.NumIndexes(table); i++)
                    ado.ExecuteSQL(TableHelper.insertIndex(table, name, ado.DBType(), settings, i, cfg.ID, ado));
            }
            cfg = new HSICfg(ado, "1", settings.ConfigTableName, "", "");
            foreach (string[] part in new[] { new[] { "BOLT-3", "Bolt M8x40" }, new[] { "ROD-1", "Rod 12 mm" }, new[] { "SHAFT-2", "Shaft 30 mm" } })
            {
                var standard = new SPCStandard(ado, cfg, false) { PartNo = part[0], SubGroupSize = 4, Description = part[1] };
                if (!standard.Exists()) standard.StoreStandard();
            }

            // The session the dialogs read: user 1 (SPC MANAGER) on configuration 1.
            var user = new HSIUser(ado, 1, settings.ConfigTableName);
            var storage = new ConfigDBStorage(ado, settings);
            ado.SetCFG(cfg);
            JalleRio.Main.SetMain(new DRANERELMain(ado, cfg, user, new DRANERELSystem(ado, settings.ConfigTableName),
                new HSIHIL(storage, user.RoleID), settings, new StatLabels(ado, cfg, storage)));

            using (var dlg = new PickPartDlg(""))
            {
                if (screenshot != null)
                {
                    dlg.Shown += (s, e) =>
                    {
                        var list = dlg.Controls.OfType<HSIListView>().First(l => l.Visible);
                        list.Items[0].Selected = true;
                        dlg.Refresh();
                        Application.DoEvents();
                        // What the screen shows of the dialog.
                        using (var image = new Bitmap(dlg.Width, dlg.Height))
                        {
                            using (Graphics g = Graphics.FromImage(image))
                                g.CopyFromScreen(dlg.Location, new Point(0, 0), dlg.Size);
                            image.Save(screenshot, ImageFormat.Png);
                        }
                        Console.WriteLine("saved " + screenshot);
                        dlg.AcceptButton.PerformClick();
                    };
                }
                if (dlg.ShowDialog() == DialogResult.OK)
                    Console.WriteLine("picked " + dlg.PartNumber());
                else
                    Console.WriteLine("cancelled");
            }
            return 0;
        }
    }
}

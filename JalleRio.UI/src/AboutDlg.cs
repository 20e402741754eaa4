/*
 * Fills a read-only About dialog's list with product, version, license, user, database, table and
 * folder details when the form loads, and handles its buttons and links. The load handler reads
 * each value from the shared Main services and adds one list item per line, with empty strings
 * used as blank separator rows. Double-clicking the list copies every line to the clipboard. Each
 * link passes its Tag text to Main.Link. One button starts the Windows system information tool,
 * and another shows third-party attributions in a message box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using FileIo = Microsoft.VisualBasic.FileIO;

namespace JalleRio
{
    public partial class AboutDlg : Form
    {
        public AboutDlg()
        {
            // This call must run before anything else touches the controls, because it creates
            // lstInfo and the links and wires aboutDlg_Load to the Load event.
            InitializeComponent();
        }

        private void aboutDlg_Load(object sender, EventArgs e)
        {
            this.lstInfo.Items.Add(Application.ProductName);
            DataTable activeUsers;
            string modeText;
            List<string> tableList;
            string[] tableNames;
            try
            {
                Version version = Assembly.GetExecutingAssembly().GetName().Version;
                if (version.MinorRevision == 0)
                {
                    this.lstInfo.Items.Add(HSIStrings.GetResourceString(Properties.Resources.VersionNoBuild, version.ToString(3)));
                }
                else
                {
                    this.lstInfo.Items.Add(HSIStrings.GetResourceString(Properties.Resources.Version, version.ToString(3), version.MinorRevision.ToString()));
                }
            }
            catch (Exception)
            {
                // If reading the assembly version throws, the line falls back to
                // Application.ProductVersion and uses "?" in place of the build number.
                this.lstInfo.Items.Add(HSIStrings.GetResourceString(Properties.Resources.Version, Application.ProductVersion, "?"));
            }
            if (Environment.Is64BitProcess)
            {
                this.lstInfo.Items.Add("64-bit: true");
            }
            // In demo mode, the line added is the license's own demo message.
            if (Main.License.IsDemoMode)
            {
                string demoText = Properties.Resources.Demo;
                if (Main.License.IsDemoMode)
                {
                    demoText = Main.License.DemoMessage();
                }
                this.lstInfo.Items.Add(demoText);
            }
            this.lstInfo.Items.Add(Properties.Resources.Copyright);
            this.lstInfo.Items.Add(string.Empty);
            this.lstInfo.Items.Add(HSIStrings.GetResourceString(Properties.Resources.SerialNumber, Main.License.SerialNumber));
            this.lstInfo.Items.Add(string.Empty);
            this.lstInfo.Items.Add(HSIStrings.GetResourceString(Properties.Resources.User, Main.User().UserValue(UserItem.UserName)));
            this.lstInfo.Items.Add(HSIStrings.GetResourceString(Properties.Resources.Role, Main.User().ConvertIDToName(Main.User().UserValue(UserItem.Role), UserItem.Role.ToString())));
            this.lstInfo.Items.Add(HSIStrings.GetResourceString(Properties.Resources.Configuration, Main.User().ConvertIDToName(Main.Config().GetCfgStr(CfgItem.ConfigID), UserItem.Config.ToString())));
            this.lstInfo.Items.Add(HSIStrings.GetResourceString(Properties.Resources.WindowsLogin, Environment.UserName));
            this.lstInfo.Items.Add(string.Empty);
            // The connection name is listed only when more than one named connection exists, since
            // a single connection needs no identifying.
            if (Main.DB.ConnectionNameList().Count > 1)
            {
                this.lstInfo.Items.Add(HSIStrings.GetResourceString(Properties.Resources.ConnectString, Main.DB.ConnectionName));
            }
            this.lstInfo.Items.Add(HSIStrings.GetResourceString(Properties.Resources.DataProvider, Main.DB.ProviderName));
            this.lstInfo.Items.Add(HSIStrings.GetResourceString(Properties.Resources.DatabaseType, Main.ADO().DBTypeString()));
            this.lstInfo.Items.Add(HSIStrings.GetResourceString(Properties.Resources.ColLengths,
                Main.Config().GetInt(CfgItem.expanded_db_psd).ToString(),
                Main.Config().GetInt(CfgItem.expanded_db_pd).ToString(),
                Main.Config().GetInt(CfgItem.expanded_db_u).ToString()));
            this.lstInfo.Items.Add(string.Empty);
            // A license total of 1,000,000 or more is shown as unlimited rather than as a count.
            // The same threshold also suppresses the reserved-licenses line below.
            if (Main.UserCount().TotalLicenses() >= 1000000)
            {
                this.lstInfo.Items.Add(Properties.Resources.UnlimitedLicenses);
            }
            else
            {
                this.lstInfo.Items.Add(HSIStrings.GetResourceString(Properties.Resources.LicensesTotal, Main.UserCount().TotalLicenses().ToString()));
            }
            activeUsers = Main.UserCount().GetActive(false);
            // Licenses in use are counted as the number of rows in the active-user table, not read
            // from a separate counter.
            this.lstInfo.Items.Add(HSIStrings.GetResourceString(Properties.Resources.LicensesInUse, activeUsers.Rows.Count.ToString()));
            if (Main.UserCount().TotalLicenses() < 1000000)
            {
                this.lstInfo.Items.Add(HSIStrings.GetResourceString(Properties.Resources.LicensesReserved, Main.UserCount().RemainingReservedLicenses().ToString()));
            }
            // modeText is reused for two lines. It is set from ServerMode first and then
            // reassigned for OfflineMode, so each line reflects its own flag.
            modeText = "disabled";
            if (Main.UserCount().ServerMode())
            {
                modeText = "enabled";
            }
            this.lstInfo.Items.Add(HSIStrings.GetResourceString(Properties.Resources.ServerMode, modeText));
            if (Main.UserCount().OfflineAllowed())
            {
                modeText = "enabled";
            }
            else
            {
                modeText = "disabled";
            }
            this.lstInfo.Items.Add(HSIStrings.GetResourceString(Properties.Resources.OfflineMode, modeText));
            // Each of the three LA lines appears only when its value is non-null and non-empty.
            if (!string.IsNullOrEmpty(Main.UserCount().LAGainSeekerName))
            {
                this.lstInfo.Items.Add(HSIStrings.GetResourceString(Properties.Resources.LAGainSeekerName, Main.UserCount().LAGainSeekerName));
            }
            if (!string.IsNullOrEmpty(Main.UserCount().LAMachineName))
            {
                this.lstInfo.Items.Add(HSIStrings.GetResourceString(Properties.Resources.LAMachineName, Main.UserCount().LAMachineName));
            }
            if (!string.IsNullOrEmpty(Main.UserCount().LADate))
            {
                this.lstInfo.Items.Add(HSIStrings.GetResourceString(Properties.Resources.LADate, Main.UserCount().LADate));
            }
            this.lstInfo.Items.Add(string.Empty);
            this.lstInfo.Items.Add(HSIStrings.GetResourceString(Properties.Resources.SettingsPath, Main.Paths.SettingsPath));
            this.lstInfo.Items.Add(string.Empty);
            tableList = new List<string>();
            // The config and audit tables are added by hand with a description prefix. That way
            // they sort together with the enum-derived tables below.
            tableList.Add(WinFunctions.TableDesc("Cfg", false, Main.Config()) + ":  " + Main.DB.ConfigTableName);
            tableList.Add(WinFunctions.TableDesc("Audit", false, Main.Config()) + ":  " + Main.DB.AuditTableName);
            tableNames = Enum.GetNames(typeof(TableName));
            foreach (string tableName in tableNames)
            {
                string upper = tableName.ToUpper();
                // The filter keeps names that do not start with HSI, plus HSIRPT, HSISCRIPTS and
                // HSICT. For example, HSICT is kept, while any other HSI-prefixed name is dropped.
                // Names starting with ERPFT or WORKHOURS are then excluded.
                if (!(upper.StartsWith("HSI") && upper != "HSIRPT" && upper != "HSISCRIPTS") || upper == "HSICT")
                {
                    if (!upper.StartsWith("ERPFT") && !upper.StartsWith("WORKHOURS"))
                    {
                        // The case-sensitive Enum.Parse cannot fail here, because tableName comes
                        // straight from Enum.GetNames for the same type.
                        tableList.Add(WinFunctions.TableDesc(tableName, true, Main.Config()) + ":  " + Main.Config().GetTable((TableName)Enum.Parse(typeof(TableName), tableName, false)));
                    }
                }
            }
            // Each entry begins with its description, so sorting orders the table block
            // alphabetically by description rather than by enum order or table name.
            tableList.Sort();
            foreach (string tableEntry in tableList)
            {
                this.lstInfo.Items.Add(tableEntry);
            }
            this.lstInfo.Items.Add(string.Empty);
            this.lstInfo.Items.Add("Configuration Path " + Main.Config().GetPath(PathType.Config));
            this.lstInfo.Items.Add("Traceability " + Main.Config().GetPath(PathType.Traceability));
            this.lstInfo.Items.Add("Archive " + Main.Config().GetPath(PathType.Archive));
            this.lstInfo.Items.Add("Import/Export " + Main.Config().GetPath(PathType.ImportExport));
            this.lstInfo.Items.Add("User Documents 1 " + Main.Config().GetPath(PathType.UserDocs1));
            this.lstInfo.Items.Add("User Documents 2 " + Main.Config().GetPath(PathType.UserDocs2));
            this.lstInfo.Items.Add(string.Empty);
            this.lstInfo.Items.Add("DMS Standards " + Main.Config().GetPath(PathType.DMSStandards));
            this.lstInfo.Items.Add("DMS Data " + Main.Config().GetPath(PathType.DMSData));
            this.lstInfo.Items.Add(string.Empty);
            this.lstInfo.Items.Add("SPC Standards " + Main.Config().GetPath(PathType.SPCStandards));
            this.lstInfo.Items.Add("SPC Data " + Main.Config().GetPath(PathType.SPCData));
            this.lstInfo.Items.Add("SPC Templates " + Main.Config().GetPath(PathType.SPCTemplates));
            // The window title is set last, formatted with the product name.
            this.Text = HSIStrings.GetResourceString(Properties.Resources.About, Application.ProductName);
        }

        private void link4_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The link's Tag, set in the designer, holds the target handed to Main.Link as a URL.
            // Changing a link's destination means changing its Tag, not its Text.
            Main.Link(HILType.Url, this.link4.Tag.ToString(), true);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // btnClose is also the form's Accept and Cancel button, so Enter and Escape reach the
            // same close.
            Close();
        }

        private void link1_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Main.Link(HILType.Url, this.link1.Tag.ToString(), true);
        }

        private void link2_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Main.Link(HILType.Url, this.link2.Tag.ToString(), true);
        }

        private void link3_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            Main.Link(HILType.Url, this.link3.Tag.ToString(), true);
        }

        private void btnStatus_Click(object sender, EventArgs e)
        {
            try
            {
                // The executable path is built from the Program Files special directory plus the
                // fixed MSInfo subfolder. If the file is absent or cannot start, the exception is
                // caught and an error message is shown instead.
                System.Diagnostics.Process.Start(FileIo.SpecialDirectories.ProgramFiles + "\\Common Files\\Microsoft Shared\\MSInfo\\msinfo32.exe");
            }
            catch (Exception)
            {
                HSIMsg.Show(Properties.Resources.SysInfoErr);
            }
        }

        private void lstInfo_DoubleClick(object sender, EventArgs e)
        {
            StringBuilder text = new StringBuilder();
            // Every item is written on its own line, including the empty separator items, which
            // become blank lines. The copied text therefore keeps the same grouping as the list.
            foreach (object item in this.lstInfo.Items)
            {
                text.AppendLine(item.ToString());
            }
            Clipboard.SetText(text.ToString());
        }

        private void attribBtn_Click(object sender, EventArgs e)
        {
            // The gap string puts a blank line between attribution entries. It is not added after
            // the last entry, which carries its own two-line text.
            string gap = "\r\n\r\n";
            string message = "Example Software would like to thank the following parties for use of their resources:" + gap;
            message = message + "Designmodo, Linecons Vector Icons Pack: http://designmodo.com/ \r\nLicense: http://creativecommons.org/licenses/by/3.0/legalcode" + gap;
            message = message + "Jordan Miller, WHSR January Flaticon Set: https://www.jmiller.example/" + gap;
            message = message + "Robin Meyer, Hawcons: http://www.rmeyer.example/" + gap;
            message += "Sam Ortega, NRtfTree: http://nrtftree.sourceforge.net\r\nIf you would like to replace our copy of nrtftree with your own, replace the nrtftree.dll provided with GainSeeker.";
            HSIMsg.Show(message);
        }
    }
}

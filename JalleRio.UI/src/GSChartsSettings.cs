/*
 * Holds the chart window's saved settings as public fields whose initial values are the defaults,
 * with GSSettingsSerializer tying them to the "gscharts.settings" file. They cover list column
 * widths and search modes, window state, size and location, toolbar and start options, and timing
 * values.
 */
using System.Drawing;
using System.Windows.Forms;
using JalleRio.Settings;

namespace JalleRio
{
    public class GSChartsSettings : GSSettingsSerializer
    {
        protected override string SettingsFile { get { return "gscharts.settings"; } }
        /// <summary>
        /// One shared instance, created when the type is first used.
        /// </summary>
        public static GSChartsSettings Default = new GSChartsSettings();

        /// <summary>
        /// Each Col1/Col2 pair is two widths for one list, 404 and 100 by default, with a parallel
        /// dmslv set for the DMS lists.
        /// </summary>
        public int lvPriCol1 = 404;
        public int lvPriCol2 = 100;
        public int lvProcCol1 = 404;
        public int lvProcCol2 = 100;
        public int lvPNCol1 = 404;
        public int lvPNCol2 = 100;
        public int lvPriSearchBy = 0;
        public int lvProcSearchBy = 0;
        public int lvPNSearchBy = 0;
        public int dmslvPriSearchBy = 0;
        public int dmslvProcSearchBy = 0;
        public int dmslvPNSearchBy = 0;
        public int dmslvPriCol1 = 404;
        public int dmslvPriCol2 = 100;
        public int dmslvProcCol1 = 404;
        public int dmslvProcCol2 = 100;
        public int dmslvPNCol1 = 404;
        public int dmslvPNCol2 = 100;
        public FormWindowState WindowState = FormWindowState.Normal;
        public Size WindowSize = new Size(0, 0);
        public Point WindowLocation = new Point(-1, -1);
        public bool ShowToolbar = true;
        public bool ShowChildMax = false;
        public bool ShowStartWindow = true;
        public bool DesktopSelectPriList = false;
        public decimal SS_ShowSeconds = 15;
        public decimal SS_RefreshMinutes = 30;
        public string SS_HTMLPath = string.Empty;
        public int SS_HTMLAnimation = 0;
        public int SS_Direction = 1;
        public int SS_Animation = 0;
        public string VW_DiscreteSettings = string.Empty;

        public long TimerValue = 0;
        public int DashboardCapturePythonScriptTimeout = 10;
        public bool DashboardGridConcurrentRetrieval = true;
    }
}

/*
 * Decides what a retrieval dialog shows for each mode. The constructor maps the mode to a fixed
 * set of tabs and clears CanRefresh for the two external modes. The read-only properties derive
 * feature flags from Mode and the public fields, and GetCaption picks the window title, checking
 * SettingsOnly before any mode.
 */
using System.Collections.Generic;

namespace JalleRio
{
    public class RetrDlgOptions
    {
        public enum RetrMode
        {
            NewChart,
            ExistingChart,
            Dashboard,
            Inspection,
            NewExternal,
            PairedSampleXAxis,
            PairedSampleYAxis,
            PairedSampleChartOpts,
            DynamicDesktops
        }

        public enum DlgTabs
        {
            StandardList,
            ChartList,
            Settings,
            Summary
        }
        /// <summary>
        /// Set once in the constructor; every defined mode gets its own set.
        /// </summary>
        public readonly HashSet<DlgTabs> Tabs;
        public readonly RetrMode Mode;
        public bool SettingsOnly = false;
        public int DataRowCount = 0;
        public bool CanRefresh = true;
        public bool MultChart = false;
        public bool ParetoSPC = false;

        public RetrDlgOptions(RetrMode mode)
        {
            Mode = mode;
            // Only NewChart gets the Summary tab, ExistingChart and PairedSampleChartOpts get only
            // Settings, and every mode gets Settings.
            switch (Mode)
            {
                case RetrMode.NewChart:
                    Tabs = new HashSet<DlgTabs> { DlgTabs.StandardList, DlgTabs.ChartList, DlgTabs.Settings, DlgTabs.Summary };
                    break;
                case RetrMode.Inspection:
                    Tabs = new HashSet<DlgTabs> { DlgTabs.StandardList, DlgTabs.ChartList, DlgTabs.Settings };
                    break;
                case RetrMode.ExistingChart:
                case RetrMode.PairedSampleChartOpts:
                    Tabs = new HashSet<DlgTabs> { DlgTabs.Settings };
                    break;
                case RetrMode.Dashboard:
                case RetrMode.PairedSampleXAxis:
                case RetrMode.PairedSampleYAxis:
                    Tabs = new HashSet<DlgTabs> { DlgTabs.StandardList, DlgTabs.Settings };
                    break;
                case RetrMode.NewExternal:
                case RetrMode.DynamicDesktops:
                    // These are the only modes the constructor sets to no refresh; the field stays
                    // public and can be changed afterward.
                    CanRefresh = false;
                    Tabs = new HashSet<DlgTabs> { DlgTabs.ChartList, DlgTabs.Settings };
                    break;
            }
        }

        public bool ShowChartOverrides
        {
            get
            {
                return Mode == RetrMode.NewChart || Mode == RetrMode.ExistingChart || Mode == RetrMode.NewExternal || Mode == RetrMode.PairedSampleChartOpts;
            }
        }

        public bool ShowChartSkinNode
        {
            get
            {
                return Mode == RetrMode.Inspection || Mode == RetrMode.DynamicDesktops;
            }
        }
        public bool AllowMultSPCStandards
        {
            get
            {
                return Mode == RetrMode.NewChart || Mode == RetrMode.Inspection;
            }
        }
        public bool ExternalData
        {
            get
            {
                // For example NewExternal with SettingsOnly false gives true, while setting
                // SettingsOnly makes it false for any mode.
                return !SettingsOnly && !CanRefresh;
            }
        }

        public string GetCaption(bool spc)
        {
            // SettingsOnly wins over the mode: a Dashboard with SettingsOnly set gets the
            // ChartSettings caption.
            if (SettingsOnly)
            {
                return ChartStr.ChartSettings;
            }
            else if (Mode == RetrMode.Dashboard)
            {
                return ChartStr.RetrievalSettings;
            }
            else if (Mode == RetrMode.PairedSampleXAxis)
            {
                return ChartStr.PairedSampleXAxis;
            }
            else if (Mode == RetrMode.PairedSampleYAxis)
            {
                return ChartStr.PairedSampleYAxis;
            }
            else if (Mode == RetrMode.PairedSampleChartOpts)
            {
                return ChartStr.PairedSampleChartOptions;
            }
            else
            {
                if (spc)
                {
                    return DRANERELStrings.GetResourceString(ChartStr.NewCharts, CfgStr.spcHeader);
                }
                else
                {
                    // A RETR_OPTION_SET of 0 picks dmsHeader, and any other value picks
                    // dmsoeeHeader.
                    string gopt = Main.Config().GetInt(CfgItem.RETR_OPTION_SET) == 0 ? CfgStr.dmsHeader : CfgStr.dmsoeeHeader;
                    return DRANERELStrings.GetResourceString(ChartStr.NewCharts, gopt);
                }
            }
        }
    }
}

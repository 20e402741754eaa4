/*
 * Records chart usage for the charts application and merges it into the local log file through the
 * shared logger base. ChartsLog holds counters for chart kinds, wizards and external charts, plus
 * tallies per chart type and per setting name. The Increment methods add to those tallies, and
 * CombineLocalLog sums an old and a new log into a fresh one.
 */
using System.Collections.Generic;

namespace JalleRio.RemoteLib
{
    public class LoggerCharts : LoggerBase<ChartsLog, ChartsLogRemote>
    {
        public LoggerCharts(HSIADO ado, DRANERELSystem sys) : base(ado, sys)
        {

        }

        protected override ChartsLog CombineLocalLog(ChartsLog oldLog, ChartsLog newLog)
        {
            return CombineLog(oldLog, newLog);
        }
        /// <summary>
        /// Generic so the result can be any ChartsLog subtype with a parameterless constructor;
        /// here T is inferred as ChartsLog. Every counter is summed and both dictionaries are
        /// merged with CombineDicts, while base fields such as UserID are left for the caller to
        /// set.
        /// </summary>
        private T CombineLog<T>(T oldLog, ChartsLog newLog) where T : ChartsLog, new()
        {
            T log = new T();
            log.SPCChartCount = oldLog.SPCChartCount + newLog.SPCChartCount;
            log.DMSChartCount = oldLog.DMSChartCount + newLog.DMSChartCount;
            log.DashboardCount = oldLog.DashboardCount + newLog.DashboardCount;
            log.DesktopCount = oldLog.DesktopCount + newLog.DesktopCount;
            log.VariationWizCount = oldLog.VariationWizCount + newLog.VariationWizCount;
            log.DrillDwnWizCount = oldLog.DrillDwnWizCount + newLog.DrillDwnWizCount;
            log.ExternalSPC = oldLog.ExternalSPC + newLog.ExternalSPC;
            log.ExternalDMS = oldLog.ExternalDMS + newLog.ExternalDMS;
            log.ChartTypeCount = CombineDicts(oldLog.ChartTypeCount, newLog.ChartTypeCount);
            log.ChartSettingCount = CombineDicts(oldLog.ChartSettingCount, newLog.ChartSettingCount);
            return log;
        }

        protected override string ApplicationName => "DRANERELChartOpts";
    }

    public class ChartsLog : DRANERELAppLog
    {
        public int SPCChartCount = 0;
        public int DMSChartCount = 0;
        public int DashboardCount = 0;
        public int DesktopCount = 0;
        public int VariationWizCount = 0;
        public int DrillDwnWizCount = 0;
        public int ExternalSPC = 0;
        public int ExternalDMS = 0;
        public Dictionary<ChartType, int> ChartTypeCount = new Dictionary<ChartType, int>();
        public Dictionary<string, int> ChartSettingCount = new Dictionary<string, int>();

        public ChartsLog() { }

        public void IncrementChartType(ChartType type)
        {
            IncrementDict(ChartTypeCount, type);
        }

        public void IncrementChartSetting(string setting)
        {
            IncrementDict(ChartSettingCount, setting);
        }
    }

    public class ChartsLogRemote : ChartsLog
    {
        public Dictionary<int, ChartsLog> LogDict = new Dictionary<int, ChartsLog>();

        public ChartsLogRemote() { }
    }
}

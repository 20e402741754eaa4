/*
 * Keeps, for each of fifteen report types, the chosen report name, a stored list and an error
 * flag, and turns them into the list a caller should use. Names come from configuration or from
 * chart options at construction. Items returns the stored list or fetches one through getReport: a
 * statistics list via StatsList, or, via HSIReport, either default columns or a saved report text
 * split into entries. When a fetch fails, defaultReport substitutes built-in defaults and rewrites
 * the name, while SetReport and SetName store a name and list and reset the flag. DStatsOptions
 * holds settings and lookup tables for statistics work, with optional overrides over configuration
 * values.
 */
using JalleRio.Retrieval;
using JalleRio.Statistics.DMS;
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio
{
    /// <summary>
    /// Every call is keyed by ReportType, and each type maps to its own name, list and error field
    /// through parallel switches in Items, defaultReport, getReport, Name, setName, setList and
    /// setErr; adding a type means adding a case to each of them.
    /// </summary>
    public class Report
    {
        /// <summary>
        /// Report name chosen for each type. An empty name makes getReport fail, and a name equal
        /// to Properties.Resources.Default selects built-in defaults instead of a saved report
        /// text.
        /// </summary>
        private string statListSPCName, statListDMSName, statTableSPCName, statTableDMSName, dataTableSPCName,
                       dataTableDMSName, paretoDetailName, dpuDetailName, controlDetailName, oeeDetailName,
                       controlDataGridStaticSPCName, controlDataGridDynamicSPCName,
                       controlDataGridStaticDMSName, controlDataGridDynamicDMSName, monitorTableName;
        /// <summary>
        /// Per-type failure flags. While a flag is true Items skips fetching and returns
        /// defaultReport output; SetReport, SetName or a successful statistics, data-table,
        /// dynamic-grid or monitor fetch in getReport clears it.
        /// </summary>
        private bool statListSPCErr = false, statListDMSErr = false, statTableSPCErr = false, statTableDMSErr = false,
                     dataTableSPCErr = false, dataTableDMSErr = false, paretoDetailErr = false, dpuDetailErr = false,
                     controlDetailErr = false, oeeDetailErr = false, 
                     controlDataGridStaticSPCErr = false, controlDataGridDynamicSPCErr = false, 
                     controlDataGridStaticDMSErr = false, controlDataGridDynamicDMSErr = false, monitorTableErr = false;
        /// <summary>
        /// Stored statistics lists; null means nothing is stored yet, which is what makes Items
        /// call getReport.
        /// </summary>
        private List<int> statListSPC = null, statListDMS = null, statTableSPC = null, statTableDMS = null;
        /// <summary>
        /// Stored column or entry lists for the data tables, detail reports and grids, with the
        /// same null rule.
        /// </summary>
        private List<string> dataTableSPC = null, dataTableDMS = null, paretoDetail = null, dpuDetail = null,
                             controlDetail = null, oeeDetail = null, 
                             controlDataGridStaticSPC = null, controlDataGridDynamicSPC = null, 
                             controlDataGridStaticDMS = null, controlDataGridDynamicDMS = null;
        private List<string> monitorTable = null;

        /// <summary>
        /// Configuration, database access and current user; each HSIReport built in this class gets
        /// cfg's Hsirpt table and the user's name.
        /// </summary>
        private DRANERELCfg cfg;
        private HSIADO ado;
        private DRANERELUser user;


        /// <summary>
        /// Reads every report name from configuration; lists stay null and flags false, so the
        /// first Items call for each type fetches.
        /// </summary>
        public Report(DRANERELCfg dranerelCfg, HSIADO dranerelAdo, DRANERELUser dranerelUser)
        {
            cfg = dranerelCfg;
            ado = dranerelAdo;
            user = dranerelUser;
            
            statListSPCName = cfg.GetStr(CfgItem.reportstatisticslistspc);
            statListDMSName = cfg.GetStr(CfgItem.reportstatisticslistdms);
            statTableSPCName = cfg.GetStr(CfgItem.reportstatisticstablespc);
            statTableDMSName = cfg.GetStr(CfgItem.reportstatisticstabledms);
            dataTableSPCName = cfg.GetStr(CfgItem.reportdatatablespc);
            dataTableDMSName = cfg.GetStr(CfgItem.reportdatatabledms);
            paretoDetailName = cfg.GetStr(CfgItem.reportparetodetail);
            dpuDetailName = cfg.GetStr(CfgItem.reportdpudetail);
            oeeDetailName = cfg.GetStr(CfgItem.reportoeedetail);
            controlDetailName = cfg.GetStr(CfgItem.reportcontroldetail);
            controlDataGridStaticSPCName = cfg.GetStr(CfgItem.reportctldatagridstaticspc);
            controlDataGridDynamicSPCName = cfg.GetStr(CfgItem.reportctldatagriddynamicspc);
            controlDataGridStaticDMSName = cfg.GetStr(CfgItem.reportctldatagridstaticdms);
            controlDataGridDynamicDMSName = cfg.GetStr(CfgItem.reportctldatagriddynamicdms);
            monitorTableName = cfg.GetStr(CfgItem.reportmonitortable);
        }

        /// <summary>
        /// Same setup as the other constructor, except that every name comes from chtOpt instead of
        /// configuration.
        /// </summary>
        public Report(ChartOptions chtOpt, DRANERELCfg dranerelCfg, HSIADO dranerelAdo, DRANERELUser dranerelUser)
        {
            cfg = dranerelCfg;
            ado = dranerelAdo;
            user = dranerelUser;

            statListSPCName = chtOpt.GetReportName(ReportType.StatisticsListSPC);
            statListDMSName = chtOpt.GetReportName(ReportType.StatisticsListDMS);
            statTableSPCName = chtOpt.GetReportName(ReportType.StatisticsTableSPC);
            statTableDMSName = chtOpt.GetReportName(ReportType.StatisticsTableDMS);
            dataTableSPCName = chtOpt.GetReportName(ReportType.DataTableSPC);
            dataTableDMSName = chtOpt.GetReportName(ReportType.DataTableDMS);
            paretoDetailName = chtOpt.GetReportName(ReportType.ParetoDetail);
            dpuDetailName = chtOpt.GetReportName(ReportType.DPUDetail);
            oeeDetailName = chtOpt.GetReportName(ReportType.OEEDetail);
            controlDetailName = chtOpt.GetReportName(ReportType.ControlDetail);
            controlDataGridStaticSPCName = chtOpt.GetReportName(ReportType.CtlDataGridStaticSPC);
            controlDataGridDynamicSPCName = chtOpt.GetReportName(ReportType.CtlDataGridDynamicSPC);
            controlDataGridStaticDMSName = chtOpt.GetReportName(ReportType.CtlDataGridStaticDMS);
            controlDataGridDynamicDMSName = chtOpt.GetReportName(ReportType.CtlDataGridDynamicDMS);
            monitorTableName = chtOpt.GetReportName(ReportType.MonitorTable);
        }



        /// <summary>
        /// Returns the list for repType and sets listFound. A stored list with no error is returned
        /// with true; no stored list and no error triggers getReport; any error, stored or from
        /// that fetch, gives false and defaultReport's fallback, which also rewrites the type's
        /// name. The fetched list is returned but not stored here, so until SetReport or SetName
        /// stores one, each call fetches again.
        /// </summary>
        public object Items(ReportType repType, ref bool listFound)
        {
            object itemList = null;
            var listErr = false;

            // A type outside these cases leaves itemList null and listErr false, so it reaches
            // getReport, whose empty Name makes it fail, and defaultReport then returns null.
            switch (repType)
            {
                case ReportType.StatisticsListSPC:
                    itemList = statListSPC;
                    listErr = statListSPCErr;
                    break;
                case ReportType.StatisticsListDMS:
                    itemList = statListDMS;
                    listErr = statListDMSErr;
                    break;
                case ReportType.StatisticsTableSPC:
                    itemList = statTableSPC;
                    listErr = statTableSPCErr;
                    break;
                case ReportType.StatisticsTableDMS:
                    itemList = statTableDMS;
                    listErr = statTableDMSErr;
                    break;
                case ReportType.DataTableSPC:
                    itemList = dataTableSPC;
                    listErr = dataTableSPCErr;
                    break;
                case ReportType.DataTableDMS:
                    itemList = dataTableDMS;
                    listErr = dataTableDMSErr;
                    break;
                case ReportType.ParetoDetail:
                    itemList = paretoDetail;
                    listErr = paretoDetailErr;
                    break;
                case ReportType.DPUDetail:
                    itemList = dpuDetail;
                    listErr = dpuDetailErr;
                    break;
                case ReportType.ControlDetail:
                    itemList = controlDetail;
                    listErr = controlDetailErr;
                    break;
                case ReportType.OEEDetail:
                    itemList = oeeDetail;
                    listErr = oeeDetailErr;
                    break;
                case ReportType.CtlDataGridDynamicSPC:
                    itemList = controlDataGridDynamicSPC;
                    listErr = controlDataGridDynamicSPCErr;
                    break;
                case ReportType.CtlDataGridStaticSPC:
                    itemList = controlDataGridStaticSPC;
                    listErr = controlDataGridStaticSPCErr;
                    break;
                case ReportType.CtlDataGridDynamicDMS:
                    itemList = controlDataGridDynamicDMS;
                    listErr = controlDataGridDynamicDMSErr;
                    break;
                case ReportType.CtlDataGridStaticDMS:
                    itemList = controlDataGridStaticDMS;
                    listErr = controlDataGridStaticDMSErr;
                    break;
                case ReportType.MonitorTable:
                    itemList = monitorTable;
                    listErr = monitorTableErr;
                    break;
            }

            // A stored error flag skips the fetch entirely, so a failed type keeps getting
            // defaults until a setter clears the flag.
            if (itemList == null && listErr == false)
                itemList = getReport(repType, ref listErr);

            // Computed before the fallback replaces itemList, so a default list never counts as
            // found. Example: DataTableSPC with an empty name and nothing stored gives an error
            // from getReport, listFound false, default SPC columns, and the name becomes Default.
            listFound = listErr == false && itemList != null;

            // getReport's empty-name path sets only the local flag, not the stored one. Data and
            // grid types renamed to Default therefore fetch default columns through getReport on
            // the next call, while statistics types get an empty name and fail again.
            if (listErr == true)
                itemList = defaultReport(repType);

            return itemList;
        }






        /// <summary>
        /// Builds the fallback list for repType and rewrites its name. Statistics types get an
        /// empty List&lt;int&gt; and an empty name. Every other type gets the name
        /// Properties.Resources.Default and the built-in columns or grid entries from a fresh
        /// HSIReport, the same data getReport returns when that name is chosen. A type outside the
        /// switch returns null.
        /// </summary>
        private object defaultReport(ReportType repType)
        {
            // Only a starting value; every case that uses item first replaces it with a new
            // HSIReport.
            var item = JalleRio.Retrieval.HSIReport.Null;
            var list = new List<string>();
            switch (repType)
            {
                case ReportType.StatisticsListSPC:
                    // With the name emptied, any later getReport for this type fails at once, so
                    // the empty fallback persists.
                    statListSPCName = string.Empty;
                    var empty = new List<int>() { };
                    return empty;

                case ReportType.StatisticsListDMS:
                    statListDMSName = string.Empty;
                    var empty1 = new List<int>() { };
                    return empty1;

                case ReportType.StatisticsTableSPC:
                    statTableSPCName = string.Empty;
                    var empty2 = new List<int>() { };
                    return empty2;

                case ReportType.StatisticsTableDMS:
                    statTableDMSName = string.Empty;
                    var empty3 = new List<int>() { };
                    return empty3;
                    
                case ReportType.DataTableSPC:
                    dataTableSPCName = Properties.Resources.Default;
                    item = new JalleRio.Retrieval.HSIReport(ado, cfg.GetTable(TableName.Hsirpt), user.UserValue(UserItem.name));
                    return item.DefaultColumns(DataColumnType.SPCData, cfg);
                    
                case ReportType.DataTableDMS:
                    dataTableDMSName = Properties.Resources.Default;
                    item = new JalleRio.Retrieval.HSIReport(ado, cfg.GetTable(TableName.Hsirpt), user.UserValue(UserItem.name));
                    return item.DefaultColumns(DataColumnType.DMSData, cfg);
                    
                case ReportType.ParetoDetail:
                    paretoDetailName = Properties.Resources.Default;
                    item = new JalleRio.Retrieval.HSIReport(ado, cfg.GetTable(TableName.Hsirpt), user.UserValue(UserItem.name));
                    // The detail cases pass the same configuration item the first constructor
                    // reads the type's name from.
                    return item.DefaultDetailColumns(CfgItem.reportparetodetail, cfg);
                    
                case ReportType.DPUDetail:
                    dpuDetailName = Properties.Resources.Default;
                    item = new JalleRio.Retrieval.HSIReport(ado, cfg.GetTable(TableName.Hsirpt), user.UserValue(UserItem.name));
                    return item.DefaultDetailColumns(CfgItem.reportdpudetail, cfg);
                    
                case ReportType.ControlDetail:
                    controlDetailName = Properties.Resources.Default;
                    item = new JalleRio.Retrieval.HSIReport(ado, cfg.GetTable(TableName.Hsirpt), user.UserValue(UserItem.name));
                    return item.DefaultDetailColumns(CfgItem.reportcontroldetail, cfg);

                case ReportType.OEEDetail:
                    oeeDetailName = Properties.Resources.Default;
                    item = new JalleRio.Retrieval.HSIReport(ado, cfg.GetTable(TableName.Hsirpt), user.UserValue(UserItem.name));
                    return item.DefaultDetailColumns(CfgItem.reportoeedetail, cfg);

                case ReportType.CtlDataGridDynamicSPC:
                    controlDataGridDynamicSPCName = Properties.Resources.Default;
                    item = new JalleRio.Retrieval.HSIReport(ado, cfg.GetTable(TableName.Hsirpt), user.UserValue(UserItem.name));
                    return item.DefaultColumns(DataColumnType.SPCGrid, cfg);
                    
                case ReportType.CtlDataGridStaticSPC:
                    controlDataGridStaticSPCName = Properties.Resources.Default;
                    item = new JalleRio.Retrieval.HSIReport(ado, cfg.GetTable(TableName.Hsirpt), user.UserValue(UserItem.name));
                    // The entries are copied one by one into a List<string>, so this fallback has
                    // the same list type as the other string fallbacks; true selects SPC entries
                    // and the DMS case passes false.
                    var entsSPC = item.DefaultGridEntries(true);
                    for (int i = 0; i < entsSPC.Length; i++) list.Add(entsSPC[i]);
                    return list;
                    
                case ReportType.CtlDataGridDynamicDMS:
                    controlDataGridDynamicDMSName = Properties.Resources.Default;
                    item = new JalleRio.Retrieval.HSIReport(ado, cfg.GetTable(TableName.Hsirpt), user.UserValue(UserItem.name));
                    return item.DefaultColumns(DataColumnType.DMSGrid, cfg);
                    
                case ReportType.CtlDataGridStaticDMS:
                    controlDataGridStaticDMSName = Properties.Resources.Default;
                    item = new JalleRio.Retrieval.HSIReport(ado, cfg.GetTable(TableName.Hsirpt), user.UserValue(UserItem.name));
                    var entsDMS = item.DefaultGridEntries(false);
                    for (int i = 0; i < entsDMS.Length; i++) list.Add(entsDMS[i]);
                    return list;
                    
                case ReportType.MonitorTable:
                    monitorTableName = Properties.Resources.Default;
                    item = new JalleRio.Retrieval.HSIReport(ado, cfg.GetTable(TableName.Hsirpt), user.UserValue(UserItem.name));
                    return item.DefaultColumns(DataColumnType.SPCMonitorTable, cfg);
            }

            return null;
        }







        /// <summary>
        /// Fetches the list for repType by its current name without storing it; error reports
        /// failure. An empty name sets error and returns null without touching the stored flag.
        /// Statistics types ask StatsList and fail when the name is not found. Other types return
        /// default columns or entries when the name equals Properties.Resources.Default, otherwise
        /// the saved report text split into entries. Only the statistics and
        /// data/dynamic-grid/monitor branches set error and the stored flag.
        /// </summary>
        private object getReport(ReportType repType, ref bool error)
        {
            object getReport = null;
            // The stored name decides everything below: empty means failure, Default means
            // built-in data, anything else is looked up as saved text.
            string comboText = Name(repType);
            
            if (comboText.Length > 0)
            {
                // True only for the SPC data table and the SPC grids. The statistics cases below
                // work out the SPC setting from their own report type.
                bool SPC = repType == ReportType.DataTableSPC || repType == ReportType.CtlDataGridDynamicSPC || repType == ReportType.CtlDataGridStaticSPC;                
                switch (repType)
                {
                    case ReportType.StatisticsListSPC:
                    case ReportType.StatisticsListDMS:
                    case ReportType.StatisticsTableSPC:
                    case ReportType.StatisticsTableDMS:
                        bool found = false;
                        // The SPC flag given to StatsList is true for StatisticsListSPC and
                        // StatisticsTableSPC and false for the two DMS kinds.
                        var stats = new StatsList(cfg, ado, repType == ReportType.StatisticsListSPC || repType == ReportType.StatisticsTableSPC);
                        getReport = stats.Statistics(comboText, ref found);
                        // A name StatsList cannot find marks the type failed both in the out flag
                        // and in the stored flag; a found name clears the stored flag.
                        error = found == false;
                        setErr(repType, error);
                        break;

                    case ReportType.DataTableSPC:
                    case ReportType.DataTableDMS:
                    case ReportType.CtlDataGridDynamicSPC:
                    case ReportType.CtlDataGridDynamicDMS:
                    case ReportType.MonitorTable:
                        // A fresh HSIReport is built on every call; none is kept between calls.
                        var repObj = new JalleRio.Retrieval.HSIReport(ado, cfg.GetTable(TableName.Hsirpt), user.UserValue(UserItem.name));
                        // Exact, case-sensitive comparison; the setters trim names, so surrounding
                        // spaces do not prevent a match.
                        if (comboText == Properties.Resources.Default)
                        {
                            switch (repType)
                            {
                                case ReportType.DataTableDMS:
                                    getReport = repObj.DefaultColumns(DataColumnType.DMSData, cfg);
                                    break;
                                case ReportType.DataTableSPC:
                                    getReport = repObj.DefaultColumns(DataColumnType.SPCData, cfg);
                                    break;
                                case ReportType.CtlDataGridDynamicSPC:
                                    getReport = repObj.DefaultColumns(DataColumnType.SPCGrid, cfg);
                                    break;
                                case ReportType.CtlDataGridDynamicDMS:
                                    getReport = repObj.DefaultColumns(DataColumnType.DMSGrid, cfg);
                                    break;
                                case ReportType.MonitorTable:
                                    getReport = repObj.DefaultColumns(DataColumnType.SPCMonitorTable, cfg);
                                    break;
                            }
                        }
                        else
                        {
                            // Entries are copied into a new List<string>, so the count check below
                            // and setList's exact type test both work on a List<string>.
                            getReport = new List<string>();
                            // The starting value covers DataTableSPC and MonitorTable, so a named
                            // MonitorTable reads SPC data columns, whereas its default uses the
                            // monitor-table column set.
                            var repType2 = JalleRio.Retrieval.HSIReportType.SPCDataColumns;
                            switch (repType)
                            {
                                case ReportType.DataTableDMS:
                                    repType2 = JalleRio.Retrieval.HSIReportType.DMSDataColumns;
                                    break;
                                case ReportType.DataTableSPC:
                                case ReportType.MonitorTable:
                                    repType2 = JalleRio.Retrieval.HSIReportType.SPCDataColumns;
                                    break;
                                case ReportType.CtlDataGridDynamicSPC:
                                    repType2 = JalleRio.Retrieval.HSIReportType.SPCDataGridRows;
                                    break;
                                case ReportType.CtlDataGridDynamicDMS:
                                    repType2 = JalleRio.Retrieval.HSIReportType.DMSDataGridRows;
                                    break;
                            }

                            // GetText reads the saved text for this name and kind, and its split
                            // entries are appended to the list.
                            var report = repObj.GetText(comboText, repType2, true);
                            var report2 = DRANERELStrings.SplitPipes(report);
                            foreach (var item in report2) ((List<string>)getReport).Add(item);
                        }
                        // comboText is never empty in this branch, so the test reduces to an empty
                        // result: a name with no entries, or defaults with no columns, counts as
                        // failure.
                        error = comboText.Length > 0 && ((List<string>)getReport).Count == 0;
                        setErr(repType, error);
                        break;

                    case ReportType.ParetoDetail:
                    case ReportType.DPUDetail:
                    case ReportType.ControlDetail:
                    case ReportType.OEEDetail:
                        // Detail types set neither error nor the stored flag, so whatever comes
                        // back, even from a name with no saved text, is reported by Items as found
                        // whenever it is not null.
                        repObj = new JalleRio.Retrieval.HSIReport(ado, cfg.GetTable(TableName.Hsirpt), user.UserValue(UserItem.name));
                        if (comboText == Properties.Resources.Default)
                        {
                            // Pareto is the starting value; the ifs below switch to the
                            // configuration item of the other three detail kinds.
                            var repCfg = CfgItem.reportparetodetail;
                            if (repType == ReportType.DPUDetail)
                                repCfg = CfgItem.reportdpudetail;
                            if (repType == ReportType.ControlDetail)
                                repCfg = CfgItem.reportcontroldetail;
                            if (repType == ReportType.OEEDetail)
                                repCfg = CfgItem.reportoeedetail;

                            getReport = repObj.DefaultDetailColumns(repCfg, cfg);
                        }
                        else
                        {
                            var repType2 = JalleRio.Retrieval.HSIReportType.ParetoDetailCol;
                            if (repType == ReportType.DPUDetail)
                                repType2 = JalleRio.Retrieval.HSIReportType.DPUDetailCol;
                            if (repType == ReportType.ControlDetail)
                                repType2 = JalleRio.Retrieval.HSIReportType.ControlDetailCol;
                            if (repType == ReportType.OEEDetail)
                                repType2 = JalleRio.Retrieval.HSIReportType.OEEDetailCol;

                            var report = repObj.GetText(comboText, repType2, true);
                            // SplitPipes' result is returned as is, without copying; setList
                            // stores it only if it is exactly a List<int> or List<string>.
                            getReport = DRANERELStrings.SplitPipes(report);
                        }
                        break;

                    case ReportType.CtlDataGridStaticSPC:
                    case ReportType.CtlDataGridStaticDMS:
                        repObj = new JalleRio.Retrieval.HSIReport(ado, cfg.GetTable(TableName.Hsirpt), user.UserValue(UserItem.name));
                        if (comboText == Properties.Resources.Default)
                        {                            
                            // SPC is true here only for CtlDataGridStaticSPC. The
                            // DefaultGridEntries result is returned directly, whereas
                            // defaultReport copies the same entries into a List<string>.
                            getReport = repObj.DefaultGridEntries(SPC);
                        }
                        else
                        {
                            var report = string.Empty;
                            if (SPC)
                                report = repObj.GetText(comboText, JalleRio.Retrieval.HSIReportType.SPCDataGridTitles, true);
                            else
                                report = repObj.GetText(comboText, JalleRio.Retrieval.HSIReportType.DMSDataGridTitles, true);

                            getReport = DRANERELStrings.SplitPipes(report);
                        }
                        break;

                }
            }
            else
            {
                // Only the out flag is set; the stored flag stays as it was.
                error = true;
            }

            return getReport;
        }






        /// <summary>
        /// Stores a caller-chosen name and list and clears the error, so the next Items call
        /// returns this list, with listFound true when it is not null. name must not be null
        /// because it is trimmed. A list that is not exactly List&lt;int&gt; for statistics types
        /// or List&lt;string&gt; for the others is stored as null.
        /// </summary>
        public void SetReport(ReportType repType, string name, object list)
        {
            setName(repType, name.Trim());
            setList(repType, list);
            setErr(repType, false);
        }








        /// <summary>
        /// Returns the stored name for repType, or an empty string for a type not in the switch,
        /// which getReport treats as failure.
        /// </summary>
        internal string Name(ReportType repType)
        {
            switch (repType)
            {
                case ReportType.CtlDataGridDynamicDMS:
                    return controlDataGridDynamicDMSName;

                case ReportType.CtlDataGridStaticDMS:
                    return controlDataGridStaticDMSName;

                case ReportType.CtlDataGridDynamicSPC:
                    return controlDataGridDynamicSPCName;

                case ReportType.CtlDataGridStaticSPC:
                    return controlDataGridStaticSPCName;

                case ReportType.ControlDetail:
                    return controlDetailName;

                case ReportType.DataTableDMS:
                    return dataTableDMSName;

                case ReportType.DataTableSPC:
                    return dataTableSPCName;

                case ReportType.DPUDetail:
                    return dpuDetailName;

                case ReportType.ParetoDetail:
                    return paretoDetailName;

                case ReportType.StatisticsListDMS:
                    return statListDMSName;

                case ReportType.OEEDetail:
                    return oeeDetailName;

                case ReportType.StatisticsListSPC:
                    return statListSPCName;

                case ReportType.StatisticsTableDMS:
                    return statTableDMSName;

                case ReportType.StatisticsTableSPC:
                    return statTableSPCName;

                case ReportType.MonitorTable:
                    return monitorTableName;
            }

            return string.Empty;
        }








        /// <summary>
        /// Writes one name field; a type not in the switch changes nothing.
        /// </summary>
        private void setName(ReportType repType, string value)
        {
            switch (repType)
            {
                case ReportType.CtlDataGridDynamicDMS:
                    controlDataGridDynamicDMSName = value;
                    break;

                case ReportType.CtlDataGridDynamicSPC:
                    controlDataGridDynamicSPCName = value;
                    break;

                case ReportType.CtlDataGridStaticDMS:
                    controlDataGridStaticDMSName = value;
                    break;

                case ReportType.CtlDataGridStaticSPC:
                    controlDataGridStaticSPCName = value;
                    break;

                case ReportType.ControlDetail:
                    controlDetailName = value;
                    break;

                case ReportType.DataTableDMS:
                    dataTableDMSName = value;
                    break;

                case ReportType.DataTableSPC:
                    dataTableSPCName = value;
                    break;

                case ReportType.DPUDetail:
                    dpuDetailName = value;
                    break;

                case ReportType.ParetoDetail:
                    paretoDetailName = value;
                    break;

                case ReportType.OEEDetail:
                    oeeDetailName = value;
                    break;

                case ReportType.StatisticsListDMS:
                    statListDMSName = value;
                    break;

                case ReportType.StatisticsListSPC:
                    statListSPCName = value;
                    break;

                case ReportType.StatisticsTableDMS:
                    statTableDMSName = value;
                    break;

                case ReportType.StatisticsTableSPC:
                    statTableSPCName = value;
                    break;

                case ReportType.MonitorTable:
                    monitorTableName = value;
                    break;
            }
        }

        /// <summary>
        /// Stores value in the field for repType. The exact runtime type is checked, so null, a
        /// subclass, an array or any other collection stores null. Statistics types keep only a
        /// List&lt;int&gt; and all others only a List&lt;string&gt;.
        /// </summary>
        private void setList(ReportType repType, object value)
        {
            List<int> intValue = null;
            List<string> stringValue = null;
            if (value != null && value.GetType() == typeof(List<int>)) intValue = (List<int>)value;
            if (value != null && value.GetType() == typeof(List<string>)) stringValue = (List<string>)value;

            switch (repType)
            {
                case ReportType.CtlDataGridDynamicDMS:
                    controlDataGridDynamicDMS = stringValue;
                    break;

                case ReportType.CtlDataGridDynamicSPC:
                    controlDataGridDynamicSPC = stringValue;
                    break;

                case ReportType.CtlDataGridStaticDMS:
                    controlDataGridStaticDMS = stringValue;
                    break;

                case ReportType.CtlDataGridStaticSPC:
                    controlDataGridStaticSPC = stringValue;
                    break;

                case ReportType.ControlDetail:
                    controlDetail = stringValue;
                    break;

                case ReportType.DataTableDMS:
                    dataTableDMS = stringValue;
                    break;

                case ReportType.DataTableSPC:
                    dataTableSPC = stringValue;
                    break;

                case ReportType.DPUDetail:
                    dpuDetail = stringValue;
                    break;

                case ReportType.ParetoDetail:
                    paretoDetail = stringValue;
                    break;

                case ReportType.OEEDetail:
                    oeeDetail = stringValue;
                    break;

                case ReportType.StatisticsListDMS:
                    statListDMS = intValue;
                    break;

                case ReportType.StatisticsListSPC:
                    statListSPC = intValue;
                    break;

                case ReportType.StatisticsTableDMS:
                    statTableDMS = intValue;
                    break;

                case ReportType.StatisticsTableSPC:
                    statTableSPC = intValue;
                    break;

                case ReportType.MonitorTable:
                    monitorTable = stringValue;
                    break;
            }
        }

        /// <summary>
        /// Writes one error flag; a type not in the switch changes nothing.
        /// </summary>
        private void setErr(ReportType repType, bool error)
        {
            switch (repType)
            {
                case ReportType.CtlDataGridDynamicDMS:
                    controlDataGridDynamicDMSErr = error;
                    break;

                case ReportType.CtlDataGridDynamicSPC:
                    controlDataGridDynamicSPCErr = error;
                    break;

                case ReportType.CtlDataGridStaticDMS:
                    controlDataGridStaticDMSErr = error;
                    break;

                case ReportType.CtlDataGridStaticSPC:
                    controlDataGridStaticSPCErr = error;
                    break;

                case ReportType.ControlDetail:
                    controlDetailErr = error;
                    break;

                case ReportType.DataTableDMS:
                    dataTableDMSErr = error;
                    break;

                case ReportType.DataTableSPC:
                    dataTableSPCErr = error;
                    break;

                case ReportType.DPUDetail:
                    dpuDetailErr = error;
                    break;

                case ReportType.ParetoDetail:
                    paretoDetailErr = error;
                    break;

                case ReportType.OEEDetail:
                    oeeDetailErr = error;
                    break;

                case ReportType.StatisticsListDMS:
                    statListDMSErr = error;
                    break;

                case ReportType.StatisticsListSPC:
                    statListSPCErr = error;
                    break;

                case ReportType.StatisticsTableDMS:
                    statTableDMSErr = error;
                    break;

                case ReportType.StatisticsTableSPC:
                    statTableSPCErr = error;
                    break;

                case ReportType.MonitorTable:
                    monitorTableErr = error;
                    break;
            }
        }





        /// <summary>
        /// Selects a new name for repType, drops any stored list and error, then fetches at once.
        /// getReport's error flag lands in found, so found true means the fetch failed: the new
        /// name stays, the failure flag is set and nothing is stored. Otherwise the fetched list
        /// goes through setList, and Items returns it later without fetching again.
        /// </summary>
        internal void SetName(ReportType repType, string value)
        {
            setName(repType, value.Trim());
            setList(repType, null);
            setErr(repType, false);

            var found = false;
            var list = getReport(repType, ref found);
            if (found)
            {
                // Writes the current name back unchanged, so the name set above stays in place.
                setName(repType, Name(repType));
                setErr(repType, true);
            }
            else
                setList(repType, list);
        }
    }

    /// <summary>
    /// Settings bag for statistics runs: overrides that fall back to Main's configuration, defect
    /// and event lookups, and free-form info dictionaries.
    /// </summary>
    public class DStatsOptions
    {
        /// <summary>
        /// Must be set before FirstOEETrace or QualityMethod is read without an override, since
        /// both getters then go through Main.cfg.
        /// </summary>
        public DRANERELMain Main;

        /// <summary>
        /// null means no override, and the getter then reads firstoeetrace from configuration on
        /// every access.
        /// </summary>
        private int? _firstOEETraceOverride = null;
        public int FirstOEETrace
        {
            get { return _firstOEETraceOverride ?? Main.cfg.GetInt(CfgItem.firstoeetrace); }
            set { _firstOEETraceOverride = value; }
        }

        private OEEQualityMethod? _qualMethodOverride = null;
        public OEEQualityMethod QualityMethod
        {
            // Without an override, a configuration value of true maps to Percent and false to
            // Value; an assigned value always wins.
            get { return _qualMethodOverride ?? (Main.cfg.GetBool(CfgItem.oeequalmethod) ? OEEQualityMethod.Percent : OEEQualityMethod.Value); }
            set { _qualMethodOverride = value; }
        }

        public DefectCache DefectCache = DefectCache.Empty;
        /// <summary>
        /// Maps each process name to its defect names, as filled by LoadProcessDefectsFromDPROCDL.
        /// </summary>
        public Dictionary<string, List<string>> ProcDefectsDict = new Dictionary<string, List<string>>();
        public Dictionary<string, string> EventDict = null;
        public Dictionary<string, object> RetrievalInfo = new Dictionary<string, object>();
        public Dictionary<string, object> StandardInfo = new Dictionary<string, object>();
        public Dictionary<string, object> OEEInfo = new Dictionary<string, object>();
        /// <summary>
        /// Tick count at construction as text; Copy passes it on, so a copy shares the key of its
        /// source.
        /// </summary>
        public string StatKey = DateTime.Now.Ticks.ToString();
        public bool IsBrushedData = false;
        public bool IsExternalData = false;




        /// <summary>
        /// Rebuilds ProcDefectsDict from a table with a PROCESS column and DEFECT1 to DEFECT20
        /// columns. Rows for the same process add to one list, blank cells are skipped and repeated
        /// defects are kept. Example: two rows for process P with DEFECT1 'a' and 'b' give P mapped
        /// to [a, b]. A missing column throws from the DataRow indexer.
        /// </summary>
        public void LoadProcessDefectsFromDPROCDL(System.Data.DataTable dprocdl)
        {
            // Replaced rather than cleared, so a dictionary obtained earlier from this property
            // keeps its contents.
            ProcDefectsDict = new Dictionary<string, List<string>>();
            foreach (System.Data.DataRow row in dprocdl.Rows)
            {
                var process = row["PROCESS"].ToString();
                if (!ProcDefectsDict.ContainsKey(process))
                {
                    ProcDefectsDict.Add(process, new List<string>());
                }

                for (int i = 1; i <= 20; i++)
                {
                    // ToString on a DBNull cell gives an empty string, so null cells are skipped
                    // like blank ones.
                    var defect = row["DEFECT" + i.ToString()].ToString().Trim();
                    if (defect.Length > 0)
                    {
                        ProcDefectsDict[process].Add(defect);
                    }
                }
            }
        }

        /// <summary>
        /// Creates new dictionaries for ProcDefectsDict and the three info dictionaries, but their
        /// values are shared: the same defect lists and info objects. Main, DefectCache and StatKey
        /// carry over. EventDict, both override fields and the IsBrushedData and IsExternalData
        /// flags do not, so the copy has a null EventDict, reads FirstOEETrace and QualityMethod
        /// from configuration, and has both flags false.
        /// </summary>
        public DStatsOptions Copy()
        {
            return new DStatsOptions()
            {
                Main = Main,
                DefectCache = DefectCache,
                ProcDefectsDict = ProcDefectsDict.ToDictionary(x => x.Key, y => y.Value),
                RetrievalInfo = RetrievalInfo.ToDictionary(x => x.Key, y => y.Value),
                StandardInfo = StandardInfo.ToDictionary(x => x.Key, y => y.Value),
                OEEInfo = OEEInfo.ToDictionary(x => x.Key, y => y.Value),
                StatKey = StatKey
            };
        }
    }
}

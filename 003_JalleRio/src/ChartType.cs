namespace JalleRio
{
    /// <summary>
    /// Values are grouped by family: SPC single charts 1 to 14, SPC multiple 100 to 107, DMS 200 to
    /// 220, DMS multiple 300 to 318, and 400 and above for the rest. New types should take a free
    /// value inside their own family's range.
    /// </summary>
    public enum ChartType
    {
        // SPC
        SpcControlChart = 1,
        SpcHistogram = 2,
        SpcStatisticsList = 3,
        SpcDataTable = 4,
        SpcCombinationChart = 5,
        SpcCusumChart = 6,
        SpcXBarMRRange = 7,
        SpcScatterChart = 8,
        SpcTrendChart = 9,
        SpcEwmaChart = 10,
        SpcMovingAverageChart = 11,
        SpcTimeAxisChart = 12,
        SpcProbabilityPlot = 13,
        SpcPerformance = 14,
        
        // SpcMult
        SpcMultCharts = 100,
        SpcMultBoxWhisker = 101,
        SpcMultStatisticsTable = 102,
        SpcMultDataTable = 103,
        SpcMultCombinedControlChart = 104,
        SpcPairedSample = 105,
        SpcPairedSampleTable = 106,
        SpcMonitorTable = 107,

        // DMS
        DmsControlChart = 200,
        /// <summary>
        /// The values follow the single-chart order. A DMS single chart and its multiple
        /// counterpart differ by varying amounts, so there is no fixed offset between them;
        /// DmsDPUChart 210 matches DmsMultDPUChart 306.
        /// </summary>
        DmsControlDetail = 201,
        DmsStatisticsList = 202,
        DmsDataTable = 203,
        DmsParetoDfctPctTotalDfct = 204,
        DmsParetoDfctPctTotalSS = 205,
        DmsParetoCostPctDfctCost = 206,
        DmsParetoCostPctTotalCost = 207,
        DmsParetoDfctPerUnit = 208,
        DmsParetoSigma = 209,
        DmsDPUChart = 210,
        DmsYieldChart = 211,
        DmsCostChart = 212,
        DmsParetoDetail = 213,
        DmsDPUDetail = 214,
        DmsOEE = 215,
        DmsOEEAvail = 216,
        DmsOEEPerf = 217,
        DmsOEEQual = 218,
        DmsOEECombined = 219,
        DmsOEEDetail = 220,

        // DMS Mult
        DmsMultParetoDfctPctTotalDfct = 300,
        DmsMultParetoDfctPctTotalSS = 301,
        DmsMultParetoCostPctDfctCost = 302,
        DmsMultParetoCostPctTotalCost = 303,
        DmsMultParetoDfctPerUnit = 304,
        DmsMultParetoSigma = 305,
        DmsMultDPUChart = 306,
        DmsMultYieldChart = 307,
        DmsMultCostChart = 308,
        DmsMultParetoDetail = 309,
        DmsMultDPUDetail = 310,
        DmsMultDataTable = 311,
        DmsMultStatisticsList = 312,
        DmsMultOEE = 313,
        DmsMultOEEAvail = 314,
        DmsMultOEEPerf = 315,
        DmsMultOEEQual = 316,
        DmsMultOEECombined = 317,
        DmsMultOEEDetail = 318,

        // DMS Other
        DmsMultStatisticsTable = 400,

        DialGauge = 500,
        /// <summary>
        /// SpcMultWebProcessCapability is 601, right next to DialGaugeMult at 600. Any grouping of
        /// values by hundreds puts the two together.
        /// </summary>
        DialGaugeMult = 600,

        // Spc Web-Based Mult Charts
        SpcMultWebProcessCapability = 601, 

        /// <summary>
        /// NotUsed is 0, so default(ChartType) is NotUsed. DesktopNote and Dashboard are negative
        /// so they stay clear of every chart family.
        /// </summary>
        NotUsed = 0,
        DesktopNote = -1,
        Dashboard = -101
   }
}

/*
 * Names kinds of data column and table by fixed integer codes. Codes 0 through 41 run without
 * gaps, with chartCfg at 13 between the table kinds and the plainer names that follow. Because
 * each value is explicit, reordering members changes no code. A cast from 42 to 45 gives an
 * unnamed value.
 */
namespace JalleRio
{
    public enum DataColumnType
    {
        SPCData = 0,
        DMSData = 1,
        SPCGrid = 2,
        DMSGrid = 3,
        ControlDetail = 4,
        DPUDetail = 5,
        ParetoDetail = 6,
        OEEDetail = 7,
        SPCStatTable = 8,
        DMSStatTable = 9,
        SPCMultData = 10,
        SPCPairedSample = 11,
        SPCMonitorTable = 12,
        /// <summary>
        /// Names used by the chart library (SelroVo), the dialogs (JalleRio.UI) and the programs; each has its own value.
        /// </summary>
        chartCfg = 13,
        Key = 14,
        Value = 15,
        Detail = 16,
        NCDetail = 17,
        RawData = 18,
        AggData = 19,
        WithSpaces = 20,
        NoSpaces = 21,
        Display = 22,
        Data = 23,
        SPCSPC = 24,
        DMSEvents = 25,
        SPCDetail = 26,
        DMSDetail = 27,
        SPCStat = 28,
        DMSStat = 29,
        PairedSampleData = 30,
        MultSPC = 31,
        Monitor = 32,
        Variables = 33,
        Chart = 34,
        MultData = 35,
        VarsMonitor = 36,
        Attributes = 37,
        AttrsMonitor = 38,
        FullControlLimits = 39,
        FullCapability = 40,
        CpkControlDetail = 41,
        /// <summary>
        /// 42 to 45 are unused; the last run goes 46 to 55, ending at HistProb.
        /// </summary>
        ViconStreaming = 46,
        ViconTCP = 47,
        DulcetCntrl = 48,
        GroverSP = 49,
        Kevistar = 50,
        Unspecified = 51,
        OM = 52,
        ISO = 53,
        Component = 54,
        HistProb = 55
    }
}

/*
 * Maps retrieval settings to fixed integer codes. Codes 0 through 24 run without gaps, ending at
 * Filter. After that the codes skip some numbers, so a loop from 0 to the highest value would meet
 * unnamed codes.
 */
namespace JalleRio
{
    public enum DRetrItem
    {
        FilterName = 0,
        FilterContent = 1,
        Period = 2,
        Query = 3,
        ExcludeOutliers = 4,
        NumDec = 5,
        CostNumDec = 6,
        Opportunities = 7,
        DPMAcrossProcess = 8,
        DPMMethod = 9,
        DPMConservative = 10,
        DPMNoZero = 11,
        ShowEmptyBars = 12,
        ShowTime = 13,
        TenXGoal = 14,
        ParetoSort = 15,
        DPUGroup = 16,
        SumNCU = 17,
        SelectedDefects = 18,
        DataType = 19,
        ScaleDMSCtrlData = 20,
        OEEGroup = 21,
        CostCalculation = 22,
        Name = 23,
        /// <summary>
        /// Names used by the chart library (SelroVo), the dialogs (JalleRio.UI) and the programs; each has its own value.
        /// </summary>
        Filter = 24,
        /// <summary>
        /// Codes 25 and 26 are unused; this run goes 27 to 30, skips 31, then 32 to 37.
        /// </summary>
        CPCPKCalc = 27,
        DefaultDecimals = 28,
        RoundingDecimals = 29,
        ShowTimeWithDate = 30,
        DPMUnits = 32,
        DPMOutput = 33,
        VerifyOCAP = 34,
        ParetoCutoff = 35,
        ParetoDyn = 36,
        LotDef = 37,
        /// <summary>
        /// 38 is skipped before CtrlData, and 40 to 42 before SPCFilter at 43, the highest code.
        /// </summary>
        CtrlData = 39,
        SPCFilter = 43
    }
}

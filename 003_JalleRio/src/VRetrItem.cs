namespace JalleRio
{
    /// <summary>
    /// Retrieval settings of SPC statistics. VStats keeps them by key.ToString() and VStatItem has the same
    /// names with the prefix "Retr_", so the member names are the contract; the numbers are not stored.
    /// </summary>
    public enum VRetrItem
    {
        Name,
        Query,
        FilterName,
        FilterContent,
        // The dialogs' other names of Period, Count and Filter; each name that ToString() must give
        // sits where Enum.ToString finds its number.
        CtrlBarCol,
        Period = CtrlBarCol,
        dateperiod = CtrlBarCol,
        Count,
        CtrlBarSS = Count,
        SPCCount = Count,
        Group,
        Column,
        ControlMethod,
        StdDevMethod,
        ExcludeOutliers,
        RunSumLen,
        RunValue,
        ShowTime,
        ForceDistribution,
        NonNormalLimits,
        NonNormalLimitSlices,
        NonNormalMedian,
        NonNormal95Pct,
        TrendChartLimits,
        MovingAverageSpan,
        EWMAWeight,
        CuSum_k,
        CuSum_h,
        CuSum_L,
        ConversionMultiplier,
        VSS_AddGroup,
        VSS_Pct,
        VSS_DF,
        VSS_Std,
        VSS_Exc,
        pairedsampletrace,
        /// <summary>
        /// Retrieval settings used by the dialogs (004).
        /// </summary>
        DataFlag,
        restrictfilter = DataFlag,
        Filter = DataFlag,
        PairedSampleGroupOptions,
        CusumH,
        CusumK,
        CusumType,
        NonNormal,
        NonNormalInd,
        NonNormalXBR,
        NonNormalR,
        NonNormalAlg,
        SigmaDetAlg,
        WinsorVal,
        SkipNoData,
        ChangeWarning,
        SigmaHigh,
        SelectX,
        VarianceCalc,
        LowYAxis,
        TSTime,
        RefreshUpDown,
        RefreshValue,
        RefreshType,
        Limit,
        Phase2,
        Phase3,
        PSSpec,
        vssenable,
        vssbooknumber,
        vssrecentelapsedhours,
        vss24hourclock,
        forcelastdate
    }
}

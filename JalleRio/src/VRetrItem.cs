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
        Period,
        Count,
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
        /// Retrieval settings used by the dialogs (JalleRio.UI).
        /// </summary>
        Filter,
        NonNormal,
        NonNormalInd,
        NonNormalXBR,
        NonNormalR,
        WinsorVal,
        ChangeWarning,
        SigmaHigh,
        VarianceCalc,
        LowYAxis,
        RefreshUpDown,
        RefreshValue,
        RefreshType
    }
}

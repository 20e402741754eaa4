namespace JalleRio
{
    /// <summary>
    /// Numbered 0 to 23. DStatItem holds Retr_ members with the same names but different numbers.
    /// </summary>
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
        Name = 23
    }
}

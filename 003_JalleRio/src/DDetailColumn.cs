namespace JalleRio
{
    /// <summary>
    /// Columns are numbered 0 to 29, and the OEE sums take the last positions.
    /// </summary>
    public enum DDetailColumn
    {
        SUMDEFECTS = 0,
        NCU = 1,
        NUMOPP = 2,
        SSIZE = 3,
        NCUCOST = 4,
        Group = 5,
        Group2 = 6,
        Category = 7,
        Point = 8,
        DefectCost = 9,
        Dpm = 10,
        Ppm = 11,
        PctOfAllDefects = 12,
        PctOfAllUnits = 13,
        PctOfTotalDefectCost = 14,
        PctOfTotalCost = 15,
        Sigma = 16,
        PctOfTotalNCU = 17,
        Yield = 18,
        PctOfTotalNCUCost = 19,
        Occurrences = 20,
        OeeAvail = 21,
        OeePerf = 22,
        OeeQual = 23,
        Oee = 24,
        OeeSumAT = 25,
        OeeSumST = 26,
        OeeSumGoodCT = 27,
        OeeSumTotalCT = 28, 
        OeeSumDT = 29
    }
}

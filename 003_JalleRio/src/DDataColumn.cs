namespace JalleRio
{
    /// <summary>
    /// These numbers are column positions 0 to 32.
    /// </summary>
    public enum DDataColumn
    {
        PARTNO = 0,
        PROCESS = 1,
        DATETIME = 2,
        UDL1 = 3,
        EVENT = 4,
        SSIZE = 5,
        NCU = 6,
        SUMDEFECTS = 7,
        DEFECT1 = 8,
        DEFECTCNT1 = 9,
        NOTE = 10,
        /// <summary>
        /// NOTE and Note differ only in case and hold separate values, 10 and 11. A
        /// case-insensitive name lookup cannot tell them apart.
        /// </summary>
        Note = 11,
        RTF = 12,
        RowIndex = 13,
        NUMOPP = 14,
        NCUCOST = 15,
        SampleCost = 16,
        Outlier = 17,
        PreviousOutlier = 18,
        p = 19,
        u = 20,
        DataMarker = 21,
        ShortEvent = 22,
        NumberGood = 23,
        PercentDefects = 24,
        UnitCost = 25, 
        OeeAvailable = 26, 
        OeeScheduled = 27, 
        OeeGood = 28, 
        OeeTotal = 29, 
        OeeIdeal = 30, 
        PeriodKey = 31, 
        TraceCost = 32
    }
}

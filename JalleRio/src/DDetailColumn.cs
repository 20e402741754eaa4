/*
 * Maps detail columns to fixed integer codes. Codes 0 through 29 run without gaps, Supplier stands
 * alone at 57, and 78 through 93 follow. Because every value is explicit, adding or reordering
 * members shifts no code. Casting a gap number such as 30 or 60 gives an unnamed value that
 * Enum.IsDefined rejects.
 */
namespace JalleRio
{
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
        OeeSumDT = 29,
        /// <summary>
        /// Names used by the chart library (SelroVo), the dialogs (JalleRio.UI) and the programs; each has its own value.
        /// </summary>
        Supplier = 57,
        /// <summary>
        /// Codes 58 to 77 are unused; numbering picks up again here at 78 and runs to 93.
        /// </summary>
        PARTNO = 78,
        DATE = 79,
        LinkID = 80,
        CauseID = 81,
        ClassID = 82,
        Comment = 83,
        CauseCode = 84,
        CauseText = 85,
        ActionCode = 86,
        ActionText = 87,
        ActionStatus = 88,
        AssignedTo = 89,
        DueDate = 90,
        ClosedDate = 91,
        ClosedBy = 92,
        CatalogNumber = 93
    }
}

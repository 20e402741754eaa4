namespace JalleRio
{
    /// <summary>
    /// Real-time check flags, one bit each. SPCStandard.RTChkList casts 2^0..2^25 to this type, and
    /// the stored rtchk value is the sum of the checked flags (default 3087 = control limits on X-bar
    /// and range plus the two spec checks).
    /// The order is the check list of RTFStrings.CreateEditorStrDict, except that the individual
    /// limit checks take bits 8/9 and the spec checks bits 10/11 (VStdDlg swaps those rows back).
    /// </summary>
    public enum RTFCheckEnum
    {
        XbaraboveUCL = 1 << 0,
        XbarbelowLCL = 1 << 1,
        RangeaboveUCL = 1 << 2,
        RangebelowLCL = 1 << 3,
        XbaraboveGate = 1 << 4,
        XbarbelowGate = 1 << 5,
        RangeaboveGate = 1 << 6,
        RangebelowGate = 1 << 7,
        XaboveIndLim = 1 << 8,
        XbelowIndLim = 1 << 9,
        XaboveSpec = 1 << 10,
        XbelowSpec = 1 << 11,
        XbarrunaboveMean = 1 << 12,
        XbarrunbelowMean = 1 << 13,
        RangerunaboveRbar = 1 << 14,
        RangerunbelowRbar = 1 << 15,
        Xbartrendincreasing = 1 << 16,
        Xbartrenddecreasing = 1 << 17,
        Rangetrendincreasing = 1 << 18,
        Rangetrenddecreasing = 1 << 19,
        TwoOf3aboveTwoSD = 1 << 20,
        TwoOf3belowTwoSD = 1 << 21,
        FourOf5aboveOneSD = 1 << 22,
        FourOf5belowOneSD = 1 << 23,
        CuSumfailureAbove = 1 << 24,
        CuSumfailureBelow = 1 << 25,
        /// <summary>
        /// Messages only (RTF string file lines 1-3); never part of a stored check value.
        /// </summary>
        XAboveReasonableLimit = 1 << 26,
        XBelowReasonableLimit = 1 << 27,
        PressEnter = 1 << 28,
        /// <summary>
        /// Markers that RTCheckSPC.IsIndividualCheck counts as individual checks; never stored.
        /// Own values, so ToString of a real flag always gives the flag's name.
        /// </summary>
        __Range_Indicator_Low = 1 << 29,
        __Range_Indicator_High = 1 << 30
    }
}

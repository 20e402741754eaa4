namespace JalleRio
{
    /// <summary>
    /// Members take implicit values starting at zero in declaration order, so inserting or
    /// reordering shifts every later value. The order matches the Std_ group in VStatItem by name
    /// only, and the numbers differ.
    /// </summary>
    public enum VStdItem
    {
        PARTNO,
        DESCRIPT,
        NUMDEC,
        RCHART,
        SUBSIZE,
        MEASUNIT,
        DECONST,
        RTCHK,
        INDLS,
        INDUS,
        SUBLG,
        SUBUG,
        RNGLG,
        RNGUG,
        INDLG,
        INDUG,
        REASLO,
        REASHI,
        SCALELO,
        SCALEHI,
        SCALER,
        TARGETX,
        TARGETR,
        VFLAGS,
        INDEXUDL,
        CODEM,
        METRIC,
        USEEXP,
        EXPO,
        DMSPN,
        DMSPROC,
        STDVAR1,
        STDVAR2,
        STDVAR3,
        STDVAR4,
        /// <summary>
        /// Names the standard dialog (JalleRio.UI) and the retrieval dialog's standard overrides use with no
        /// field of the standard behind them; each has its own value.
        /// </summary>
        CntrlLimCnntBLtZero,
        DisableMovRange,
        MonitorSetting,
        ControlUpperComp,
        ControlLowerComp,
        SpecUpperComp,
        SpecLowerComp,
        BarSize,
        BarSizeSS,
        SigmaTotal,
        SigmaWithin,
        SigmaCountDPM,
        SigmaCountOPPM,
        SigmaCount,
        DataForRoundingMetric,
        DataForRoundingMetricOld,
        DataForRoundingMetricP,
        PackID,
        Unit,
        ResourceID,
        VarDet,
        UserFill7,
        TimeStamp,
        DataForRounding,
        VFlag,
        BatchSize,
        Labels
    }
}

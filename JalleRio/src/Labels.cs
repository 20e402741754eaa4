namespace JalleRio
{
    /// <summary>
    /// Chart label keys: ChartOptions keeps one text per member (GetLabel/SetLabel) in a dictionary, and
    /// the settings XML stores them by CfgItem name. The numbers are not stored.
    /// </summary>
    public enum Labels
    {
        Title1,
        Title2,
        Title3,
        LCLabel,
        UCLabel,
        MCLabel,
        LGLabel,
        UGLabel,
        MGLabel,
        LSLabel,
        USLabel,
        MSLabel,
        LILabel,
        UILabel,
        MILabel,
        Anchor,
        DefectsLabel,
        NCULabelAbv,
        OEEAccept,
        OEEGoal,
        /// <summary>
        /// Names no setting fills, so GetLabel answers "" for them: the probability plot's sigma lines
        /// (SelroVo) and the retrieval dialog's own label nodes (JalleRio.UI).
        /// </summary>
        Limit1SigUp,
        Limit1SigLow,
        HighCtrl1Sig,
        Limit2SigLow,
        Limit2SigUp,
        HighCtrl2SigDef,
        Limit3SigLow,
        Limit3SigUp,
        HighCtrl3SigDef,
        Primary,
        Zero,
        CL,
        Secondary,
        SL,
        ST,
        EmailTitle,
        ScreenTitle,
        WhiskerMean,
        WhiskerUL,
        WhiskerSL,
        CUSUMCP,
        CUSUMCPUL,
        CUSUMCPSL,
        ParetoLabel,
        ParetoStackLabel
    }
}

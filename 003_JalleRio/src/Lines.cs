namespace JalleRio
{
    /// <summary>
    /// Chart line kinds. ChartOptions keeps type, colour and width per member; the settings XML writes
    /// them as CfgItem linetype/linecolor/linewidth plus the member name, and reads them back with
    /// Enum.Parse, so the names are the contract. The numbers are not stored.
    /// </summary>
    public enum Lines
    {
        Data,
        Control,
        Gate,
        Spec,
        IndLim,
        Part,
        Anchor,
        HistoCurve,
        Axis,
        Grid,
        TenX,
        OEEAccept,
        OEEGoal,
        /// <summary>
        /// Names used by the chart library (002) and the dialogs (004); keys only.
        /// </summary>
        Process,
        _ProcessVariableData,
        _Target,
        _ControlLimits,
        limits,
        userLimits,
        socSpecs,
        PChanged,
        XGrid,
        XAxis,
        Curve,
        ESL,
        LSNA,
        LAD,
        LSD,
        SpecLimitDef,
        Limit1SigDef,
        Limit2SigDef,
        Limit3SigDef,
        Primary,
        IndividualData,
        SpecLine,
        GateLine,
        CtrlLine,
        IndividualLine,
        PerfCht,
        DataLine,
        MeanLine,
        LimitLine,
        ControlLine3,
        USLLine,
        LSLLine,
        Solid,
        LongDash,
        Dashed,
        PointLines,
        Specification,
        BoxWhisker,
        DASHNO34,
        OEELIMIT,
        OEEGOAL,
        A,
        DATA_LINE,
        Service,
        Target,
        FixedCenter,
        Goal
    }
}

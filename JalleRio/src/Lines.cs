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
        /// Names used by the dialogs (JalleRio.UI); keys only.
        /// </summary>
        Service,
        Target,
        FixedCenter,
        Goal
    }
}

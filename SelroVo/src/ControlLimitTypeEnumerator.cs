namespace SelroVo
{
    /// <summary>
    /// Kinds of control limit lines (the limit kind of a plot object and the alarm direction of its
    /// limit record). Inactive is the "no alarm" entry of the per-record alarm arrays; it shares 0
    /// with the target line, which never alarms.
    /// </summary>
    public enum ControlLimitTypeEnumerator
    {
        Inactive = 0,
        SPCTargetCenterLine = SPCChartObjects.SPC_CONTROL_TARGET,
        SPCLowerControlLimit = SPCChartObjects.SPC_LOWER_CONTROL_LIMIT,
        SPCUpperControlLimit = SPCChartObjects.SPC_UPPER_CONTROL_LIMIT
    }
}

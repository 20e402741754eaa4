namespace SelroVo
{
    /// <summary>Control line modes (SPCControlPlotObjectData.limitMode, SPCChartObjects.CONTROL_LINE_*).</summary>
    public enum SPCControlLimitMode
    {
        /// <summary>
        /// Values are the CONTROL_LINE_* constants, so casting between the two keeps the meaning.
        /// </summary>
        NoneMode = SPCChartObjects.CONTROL_LINE_DISABLE,
        FixedMode = SPCChartObjects.CONTROL_LINE_FIXED,
        VariableMode = SPCChartObjects.CONTROL_LINE_VARIABLE
    }
}

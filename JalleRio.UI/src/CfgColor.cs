namespace JalleRio
{
    /// <summary>
    /// Configuration colors of the gate, specification and individual limit labels and lines,
    /// read through HSICfg.GetColor(CfgItem).
    /// </summary>
    public static class CfgColor
    {
        public const CfgItem GateText = CfgItem.chartfontcolorgatelabels;
        public const CfgItem GateLine = CfgItem.linecolorgate;
        public const CfgItem SpecText = CfgItem.chartfontcolorspeclabels;
        public const CfgItem SpecLine = CfgItem.linecolorspec;
        public const CfgItem IndLimText = CfgItem.chartfontcolorindlimlabels;
        public const CfgItem IndLimLine = CfgItem.linecolorindlim;
    }
}

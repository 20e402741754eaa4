namespace JalleRio
{
    /// <summary>
    /// The standard's stored range-chart and short-run codes under the names VStats reads them by;
    /// the values are those of SPCStandard's enums.
    /// </summary>
    public static class HSIStdCalc
    {
        public enum VEnumRChart
        {
            Range = SPCStandard.RngeChtType.RangeChart,
            MovingRange = SPCStandard.RngeChtType.MovingRange,
            Sigma = SPCStandard.RngeChtType.SigmaChart
        }

        public enum VEnumCodeM
        {
            TargetNominalX = SPCStandard.CodeMType.TargetNom,
            ShortRun = SPCStandard.CodeMType.RangeShortRun,
            Standardized = SPCStandard.CodeMType.Standardized,
            Uncoded = SPCStandard.CodeMType.Uncoded
        }
    }
}

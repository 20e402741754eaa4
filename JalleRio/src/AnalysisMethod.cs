namespace JalleRio
{
    /// <summary>
    /// Value of VStatItem.Distribution, compared as int in VStats+statValue.cs. 1 is normal; the others are
    /// the curve types NonNormal.CurveType() reports: 2 and 3 are not modelled, 4, 6 and 9 are shown as
    /// uniform, 7 and 8 (the skewed fitted curves) as non-normal. 5 is the multivariate case.
    /// </summary>
    public enum AnalysisMethod
    {
        Normal = 1,
        NotModeled = 2,
        NotModeled2 = 3,
        HuberUniform4 = 4,
        Multivariate = 5,
        UniformTest = 6,
        Extended = 7,
        Combination = 8,
        HuberUniform = 9
    }
}

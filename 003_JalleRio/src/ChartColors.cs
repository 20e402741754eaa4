namespace JalleRio
{
    /// <summary>
    /// The order of members matches the chartcolor keys in CfgItem.
    /// </summary>
    public enum ChartColors
    {
        Background,
        Plot,
        Data,
        CuSumBar,
        C1C2Zone,
        Zone1,
        Zone2,
        Zone3,
        DataGridEven,
        DataGridOdd
    }
}

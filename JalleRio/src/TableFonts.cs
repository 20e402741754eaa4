namespace JalleRio
{
    /// <summary>
    /// Fonts and colours of chart tables. The settings XML writes them as CfgItem tablefont,
    /// tableforecolor, tablebackcolor and tablecoloralt plus the member name (read back with Enum.Parse).
    /// </summary>
    public enum TableFonts
    {
        Data,
        StatList,
        StatTable
    }
}

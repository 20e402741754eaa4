namespace JalleRio
{
    /// <summary>
    /// Fonts and colours of chart tables. The settings XML writes them as CfgItem tablefont,
    /// tableforecolor, tablebackcolor and tablecoloralt plus the member name (read back with Enum.Parse).
    /// </summary>
    public enum TableFonts
    {
        // Datasheet, StatsList and NotesCalcs are the dialogs' names of the three table fonts (ChartReport).
        // Data is listed first so that ToString() gives "Data".
        Data,
        Datasheet = Data,
        StatList,
        StatsList = StatList,
        StatTable,
        NotesCalcs = StatTable
    }
}

namespace JalleRio
{
    /// <summary>
    /// Chart marker kinds. ChartOptions keeps type, colour and width per member; the settings XML writes
    /// them as CfgItem markertype/markercolor/markerwidth plus the member name (read back with
    /// Enum.Parse). The numbers are not stored.
    /// </summary>
    public enum Markers
    {
        Data,
        IndData,
        Out,
        Popup,
        Failure,
        Event,
        Bypass,
        OEE,
        OEEA,
        OEEP,
        OEEQ
    }
}

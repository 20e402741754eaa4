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
        OEEQ,
        /// <summary>
        /// Names used by the chart library (002) and the dialogs (004); keys only.
        /// </summary>
        BlockMean,
        Outlier,
        OperatorNotes,
        FailureNotes,
        Program,
        _ProcessVariableData,
        OEETotalOEE,
        OEEAvailability,
        OEEEfficiency,
        Quality,
        Process,
        Primary,
        PerfCht,
        DataPoint,
        Custom_Mark1,
        PointMarkers,
        Markers,
        Point,
        A,
        DATA_MARKER_1
    }
}

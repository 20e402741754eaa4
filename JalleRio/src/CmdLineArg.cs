namespace JalleRio
{
    /// <summary>
    /// Values run in sequence from ConfigID 0 to SS_Animation 39. Inserting a member renumbers
    /// every argument after it.
    /// </summary>
    public enum CmdLineArg
    {
        // Same number as ConfigID; listed first so that ToString() gives "ConfigID".
        Config = 0,
        ConfigID = Config,
        ConnectString,
        EditConnect, 
        Password,
        UserName,
        Redirect,
        MAC,
        Location,
        Size,
        StartOption,
        WindowState,
        Silent,
        Charts,
        Open,
        OpenList,
        OpenType,
        Keys,
        DateRange,
        Filter,
        Prompt,
        ShortRunIndex,
        Close,
        Export,
        ExportType,
        ExportList,
        View,
        AddTourMFG,
        AddTourBAKE,
        Inspection,
        PythonScript, 
        Debug,
        PlannedInspection, 
        /// <summary>
        /// The SS_ members follow Slideshow and run from 33 to 39.
        /// </summary>
        Slideshow, 
        SS_ChartInterval, 
        SS_RefreshInterval, 
        SS_Path, 
        SS_HTMLAnimation, 
        SS_UseAnimation, 
        SS_Direction, 
        SS_Animation,
        /// <summary>
        /// Names used by the chart library (SelroVo), the dialogs (JalleRio.UI) and the programs; each has its own value.
        /// </summary>
        Connect
    };
}

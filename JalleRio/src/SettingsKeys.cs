namespace JalleRio
{
    /// <summary>
    /// Keys of the settings files. The key is written as the member name, so the names are the contract.
    /// </summary>
    public enum SettingsKeys
    {
        SerialNumber,
        CurrentConnectString,
        HSICFG,
        HSIUC,
        AUDITTRL,
        RequireNetworkID,
        QueryTimeout,
        RowSetSize,
        ComputerName,
        OpenCursor,
        SQLLevel,
        Data_Tablespace,
        Index_Tablespace,
        Redirect,
        User_Name,
        User_Last,
        PhysID
    }
}

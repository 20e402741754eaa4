namespace JalleRio
{
    /// <summary>
    /// Sections of the settings files (settings.dranerel, redirect.dranerel). The section is written as the
    /// member name, so the names are the contract. Database (JalleRio.UI) is the same section as DataBase (INI names
    /// ignore case) and its ToString() gives "DataBase": the values ascend in declaration order and the pair
    /// is ordered so that the binary search of Enum.ToString lands on DataBase.
    /// </summary>
    public enum SettingsSections
    {
        SerialNumber = 0,
        CurrentConnection = 1,
        ConnectStrings = 2,
        TableNames = 3,
        System = 4,
        Database = DataBase,
        DataBase = 5,
        Oracle = 6,
        Redirect = 7
    }
}

namespace JalleRio
{
    /// <summary>
    /// Explicit values, so reordering the members does not change any number.
    /// </summary>
    public enum DatabaseProviders
    {
        Oracle = 0,
        SQLServer = 1, 
        MSSQL = SQLServer,
        MySQL = 2, 
        Pervasive = 3, 
        // Same number as MSAccess; listed first so that ToString() gives "MSAccess".
        Access = 4,
        MSAccess = Access,
        /// <summary>
        /// Used by the other parts (SelroVo charts, JalleRio.UI dialogs, programs); own values.
        /// </summary>
        Microsoft = 5,
        SQLite = 6
    }
}

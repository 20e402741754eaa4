namespace JalleRio
{
    /// <summary>
    /// Explicit values, so reordering the members does not change any number.
    /// </summary>
    public enum DatabaseProviders
    {
        Oracle = 0,
        SQLServer = 1, 
        MySQL = 2, 
        Pervasive = 3, 
        MSAccess = 4
    }
}

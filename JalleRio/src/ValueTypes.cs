namespace JalleRio
{
    /// <summary>
    /// HSITYPE of rows in the configuration table. HSIADO casts Configuration to ushort and writes it
    /// into SQL, so it has the configuration row type 3 (CfgType.Cfg).
    /// </summary>
    public enum ValueTypes : ushort
    {
        Configuration = 3
    }
}

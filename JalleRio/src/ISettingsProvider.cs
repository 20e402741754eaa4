namespace JalleRio
{
    /// <summary>
    /// Everything DRANERELMain takes from one settings object; DRANERELSettings provides it all.
    /// </summary>
    public interface ISettingsProvider : ICommandArgParser, IDBInformation, IPathInformation, IWorkstationSettings, ILicenseInformation
    {
    }
}

namespace JalleRio
{
    /// <summary>
    /// Serial number and trial state from the settings file.
    /// </summary>
    public interface ILicenseInformation
    {
        bool IsDemoMode { get; }
        int? DemoDaysLeft { get; }
        string SerialNumber { get; }
    }
}

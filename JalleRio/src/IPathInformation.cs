namespace JalleRio
{
    /// <summary>
    /// Folders the configuration and settings are read from.
    /// </summary>
    public interface IPathInformation
    {
        string ConfigPath { get; }
        string OverridePath { get; }
        string SettingsPath { get; }
    }
}

using JalleRio.Settings;

namespace JalleRio
{
    /// <summary>
    /// Settings kept for this workstation and Windows user.
    /// </summary>
    public interface IWorkstationSettings
    {
        string LastUser { get; }
        string Username { get; }
        bool UseSystemUsername { get; }
        string PhysID { get; }
        LocalGSSettings UserLocalSettings { get; }
    }
}

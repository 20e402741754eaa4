/*
 * Maps a license's demo state to an error flag and a user-facing message, using only IsDemoMode
 * and DemoDaysLeft.
 */
using JalleRio.Properties;

namespace JalleRio
{
    public static class LicenseInformationExtensions
    {
        public static bool HasDemoError(this ILicenseInformation provider)
        {
            // Licenses not in demo mode never report an error; in demo mode a null count or one
            // such as -1 does, while 0 (last day) does not.
            return provider.IsDemoMode && (provider.DemoDaysLeft == null || provider.DemoDaysLeft < 0);
        }

        public static string DemoMessage(this ILicenseInformation provider)
        {
            if (provider.IsDemoMode)
            {
                switch (provider.DemoDaysLeft)
                {
                    case null:
                        {
                            return Resources.DemoInvalid;
                        }
                    case 0:
                        {
                            return Resources.DemoToday;
                        }
                    case 1:
                        {
                            return Resources.DemoTomorrow;
                        }
                    default:
                        {
                            // Reached for counts of 2 or more and for negative ones: 5 passes "5"
                            // with Resources.DemoDays to DRANERELStrings.GetResourceString, while
                            // -1 falls through to DemoExpired.
                            if (provider.DemoDaysLeft > 0)
                                return DRANERELStrings.GetResourceString(Resources.DemoDays, provider.DemoDaysLeft.ToString());
                            return Resources.DemoExpired;
                        }
                }
            }
            
            // Licenses not in demo mode get an empty string, not null.
            return "";
        }
    }
}

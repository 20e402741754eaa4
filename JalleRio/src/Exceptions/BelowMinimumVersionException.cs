/*
 * Exception that carries the required version and the current version when the current one falls
 * below a minimum. GetWarningMessage turns both versions into a localized warning text.
 */
using JalleRio.Properties;
using System;

namespace JalleRio.Exceptions
{
    public class BelowMinimumVersionException : Exception
    {
        public readonly Version RequiredVersion;
        public readonly Version CurrentVersion;

        public BelowMinimumVersionException(Version requiredversion, Version currentversion)
        {
            RequiredVersion = requiredversion;
            CurrentVersion = currentversion;
        }

        public string GetWarningMessage()
        {
            // ToString(3) shows major.minor.build only.
            return HSIStrings.GetResourceString(Resources.BelowMinGSVersionWarning, RequiredVersion.ToString(3), CurrentVersion.ToString(3));
        }
    }
}

using System.Collections.Generic;
using JalleRio.Properties;
using JalleRio.Retrieval;

namespace JalleRio
{
    /// <summary>
    /// The rights of one role. Role -1 (full rights) has full access and role 0 (no rights) is
    /// denied everything; any other role has the levels stored in the configuration table as
    /// rows of type CfgType.HIL under the role's id, keyed by the HILType name with the HILLevel
    /// number as value. A right with no row is NotSet, which grants nothing.
    /// </summary>
    public class HSIHIL
    {
        private const int fullRightsRole = -1;
        private const int noRightsRole = 0;

        private readonly int roleID;
        private readonly Dictionary<string, int> levels = new Dictionary<string, int>();

        public HSIHIL(IConfigStorage storage, int roleID)
        {
            this.roleID = roleID;
            if (roleID != fullRightsRole && roleID != noRightsRole)
            {
                foreach (ConfigEntry entry in storage.All(roleID, CfgType.HIL))
                {
                    int level;
                    if (entry.HSIKey != null && int.TryParse(entry.HSIValue, out level))
                    {
                        levels[entry.HSIKey] = level;
                    }
                }
            }
        }

        /// <summary>
        /// The role's level for the right, as a HILLevel number.
        /// </summary>
        public int HILLevel(HILType type)
        {
            if (type == HILType.None || roleID == fullRightsRole)
            {
                return (int)JalleRio.HILLevel.FullAccess;
            }
            if (roleID == noRightsRole)
            {
                return (int)JalleRio.HILLevel.DenyAccess;
            }
            int level;
            return levels.TryGetValue(type.ToString(), out level) ? level : (int)JalleRio.HILLevel.NotSet;
        }

        public JalleRio.HILLevel HILLevelEnum(HILType type)
        {
            return (JalleRio.HILLevel)HILLevel(type);
        }

        /// <summary>
        /// True when the right can be used, at once or after a password.
        /// </summary>
        public bool Visible(HILType type)
        {
            switch (HILLevelEnum(type))
            {
                case JalleRio.HILLevel.FullAccess:
                case JalleRio.HILLevel.Level1Password:
                case JalleRio.HILLevel.Level2Password:
                case JalleRio.HILLevel.LoginPassword:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// The display name of the role's level for the right.
        /// </summary>
        public string RightLevel(HILType type)
        {
            JalleRio.HILLevel level = HILLevelEnum(type);
            switch (level)
            {
                case JalleRio.HILLevel.FullAccess: return Resources.FullAccess;
                case JalleRio.HILLevel.Level1Password: return Resources.Level1Password;
                case JalleRio.HILLevel.Level2Password: return Resources.Level2Password;
                case JalleRio.HILLevel.LoginPassword: return Resources.LoginPassword;
                case JalleRio.HILLevel.DenyAccess: return Resources.DenyAccess;
                case JalleRio.HILLevel.NotSet: return Resources.NotSet;
                default: return ((int)level).ToString();
            }
        }
    }
}

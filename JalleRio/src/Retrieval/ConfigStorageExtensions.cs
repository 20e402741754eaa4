using System.Collections.Generic;

namespace JalleRio.Retrieval
{
    /// <summary>
    /// Typed reads of the configuration storage. Configuration and user settings are keyed by the
    /// item name; a configuration's table names by "tbl" and the lower-case table name, as
    /// HSICfg.GetTable reads them. System settings are stored under HSIID 0.
    /// </summary>
    public static class ConfigStorageExtensions
    {
        /// <summary>
        /// The item's row for every configuration.
        /// </summary>
        public static IEnumerable<ConfigEntry> EveryConfig(this IConfigStorage storage, CfgItem key)
        {
            return storage.All(null, CfgType.Cfg, key.ToString());
        }

        /// <summary>
        /// The table-name row for every configuration that names its own table.
        /// </summary>
        public static IEnumerable<ConfigEntry> EveryConfig(this IConfigStorage storage, TableName table)
        {
            return storage.All(null, CfgType.Cfg, "tbl" + table.ToString().ToLower());
        }

        /// <summary>
        /// The item's row for every user.
        /// </summary>
        public static IEnumerable<ConfigEntry> EveryUser(this IConfigStorage storage, UserItem key)
        {
            return storage.All(null, CfgType.User, key.ToString());
        }

        public static ConfigEntry GetUser(this IConfigStorage storage, int userID, UserItem key)
        {
            return storage.Get(userID, CfgType.User, key.ToString());
        }

        public static IEnumerable<ConfigEntry> AllConfig(this IConfigStorage storage, int configID)
        {
            return storage.All(configID, CfgType.Cfg);
        }

        public static IEnumerable<ConfigEntry> AllUser(this IConfigStorage storage, int userID)
        {
            return storage.All(userID, CfgType.User);
        }

        public static IEnumerable<ConfigEntry> AllSystem(this IConfigStorage storage)
        {
            return storage.All(0, CfgType.System);
        }

        public static ConfigEntry GetSystem(this IConfigStorage storage, SysItem key)
        {
            return storage.Get(0, CfgType.System, key.ToString());
        }
    }
}

/*
 * Collects usage counts for the admin application and merges them into the locally stored log
 * through the shared logger base. AdminLog holds creation counts and per-key property tallies for
 * users, roles and configs. Callers bump tallies with the Increment methods and hand the log to
 * UpdateLocalLog, which calls CombineLocalLog to add it onto what is on disk.
 */
using System.Collections.Generic;

namespace JalleRio.RemoteLib
{
    public class LoggerAdmin : LoggerBase<AdminLog, AdminLog>
    {
        public LoggerAdmin(HSIADO ado, DRANERELSystem sys) : base(ado, sys)
        {

        }

        protected override AdminLog CombineLocalLog(AdminLog oldLog, AdminLog newLog)
        {
            return CombineLog(oldLog, newLog);
        }
        /// <summary>
        /// Returns a new log whose counts are sums of both inputs and whose dictionaries are merged
        /// key by key; e.g. user tallies {a:1} and {a:2,b:1} give {a:3,b:1}. UserID and LastUpload
        /// are not copied here; the base restores them.
        /// </summary>
        private AdminLog CombineLog(AdminLog oldLog, AdminLog newLog)
        {
            AdminLog log = new AdminLog();
            log.UserCreationCount = oldLog.UserCreationCount + newLog.UserCreationCount;
            log.RoleCreationCount = oldLog.RoleCreationCount + newLog.RoleCreationCount;
            log.ConfigCreationCount = oldLog.ConfigCreationCount + newLog.ConfigCreationCount;
            log.UserProperties = CombineDicts(oldLog.UserProperties, newLog.UserProperties);
            log.RoleProperties = CombineDicts(oldLog.RoleProperties, newLog.RoleProperties);
            log.ConfigProperties = CombineDicts(oldLog.ConfigProperties, newLog.ConfigProperties);
            return log;
        }

        protected override string ApplicationName => "DRANERELAdmin";
    }
    
    public class AdminLog : DRANERELAppLog
    {
        public Dictionary<string, int> UserProperties = new Dictionary<string, int>();
        public int UserCreationCount = 0;

        public Dictionary<string, int> ConfigProperties = new Dictionary<string, int>();
        public int ConfigCreationCount = 0;

        public Dictionary<string, int> RoleProperties = new Dictionary<string, int>();
        public int RoleCreationCount = 0;

        public AdminLog() { }

        public void IncrementUser(string key)
        {
            IncrementDict(UserProperties, key);
        }
        public void IncrementConfig(string key)
        {
            IncrementDict(ConfigProperties, key);
        }
        public void IncrementRole(string key)
        {
            IncrementDict(RoleProperties, key);
        }
    }
}

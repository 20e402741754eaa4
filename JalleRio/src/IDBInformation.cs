using System.Collections.Generic;

namespace JalleRio
{
    /// <summary>
    /// Database connection and table-name settings (DRANERELSettings reads them from the settings
    /// files).
    /// </summary>
    public interface IDBInformation
    {
        string ConfigTableName { get; }
        string AuditTableName { get; }
        string ConnectionString { get; }
        string ProviderName { get; }
        string ConnectionName { get; }
        int QueryTimeout { get; }
        List<string> ConnectionNameList();
        bool TryGetConnection(string connectionName, out string connectionStr, out string providerName);
    }
}

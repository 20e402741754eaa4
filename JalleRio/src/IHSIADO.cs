using System.Data;
using System.Data.Common;

namespace JalleRio
{
    /// <summary>
    /// The part of HSIADO that the table managers use.
    /// </summary>
    public interface IHSIADO
    {
        string ErrorMessage(bool clear = false);
        bool HasError();
        long ExecuteSQL(string sql);
        int ExecuteMaxInt(string intColumn, string table, string where);
        string FixQuotes(string item);
        DbConnection GetConnection();
        IDataReader GetDataReader(DbConnection conn, string sql, DbTransaction transaction = null);
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Text.RegularExpressions;
using NLog;

namespace JalleRio
{
    /// <summary>
    /// Runs SQL whose values travel as command parameters. The SQL text marks each value with
    /// {0}, {1} ... and the marker is replaced by the provider's own parameter syntax: @p0 for
    /// SQL Server and MySQL, :p0 for Oracle, and a positional ? for OLE DB, ODBC and Pervasive.
    /// Errors are thrown to the caller; HSIADO's own error state is not touched.
    /// </summary>
    internal static class ParameterizedSql
    {
        private static readonly Logger DBLog = LogManager.GetLogger("db");
        private static readonly Regex placeholder = new Regex(@"\{(\d+)\}");

        /// <summary>
        /// Returns the number of rows affected.
        /// </summary>
        internal static int Execute(this HSIADO ado, string sql, params object[] values)
        {
            using (DbConnection conn = open(ado))
            using (DbCommand cmd = createCommand(ado, conn, sql, values))
            {
                return cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns the first column of the first row, or null when there is no row or the value is
        /// NULL.
        /// </summary>
        internal static object Scalar(this HSIADO ado, string sql, params object[] values)
        {
            using (DbConnection conn = open(ado))
            using (DbCommand cmd = createCommand(ado, conn, sql, values))
            {
                object result = cmd.ExecuteScalar();
                return result == DBNull.Value ? null : result;
            }
        }

        internal static DataTable Query(this HSIADO ado, string sql, params object[] values)
        {
            using (DbConnection conn = open(ado))
            using (DbCommand cmd = createCommand(ado, conn, sql, values))
            using (DbDataReader reader = cmd.ExecuteReader())
            {
                DataTable dt = new DataTable();
                dt.Load(reader);
                return dt;
            }
        }

        private static DbConnection open(HSIADO ado)
        {
            DbConnection conn = ado.GetConnection();
            if (conn == null)
            {
                throw new InvalidOperationException(ado.ErrorMessage(false));
            }
            conn.Open();
            return conn;
        }

        private static DbCommand createCommand(HSIADO ado, DbConnection conn, string sql, object[] values)
        {
            DbCommand cmd = conn.CreateCommand();
            cmd.CommandType = CommandType.Text;
            cmd.CommandTimeout = ado.QueryTimeout;

            string style = markerStyle(ado);
            HashSet<int> added = new HashSet<int>();
            cmd.CommandText = placeholder.Replace(sql, m =>
            {
                int index = int.Parse(m.Groups[1].Value);
                if (style == "?")
                {
                    // Positional markers take one parameter per occurrence, in text order.
                    cmd.Parameters.Add(newParameter(cmd, "p" + cmd.Parameters.Count, values[index]));
                    return "?";
                }
                if (added.Add(index))
                {
                    cmd.Parameters.Add(newParameter(cmd, "p" + index, values[index]));
                }
                return style + "p" + index;
            });
            DBLog.Debug(cmd.CommandText);
            return cmd;
        }

        private static DbParameter newParameter(DbCommand cmd, string name, object value)
        {
            DbParameter p = cmd.CreateParameter();
            p.ParameterName = name;
            p.Value = value ?? DBNull.Value;
            return p;
        }

        private static string markerStyle(HSIADO ado)
        {
            string factory = ado.DBProvider == null ? string.Empty : ado.DBProvider.GetType().FullName.ToUpperInvariant();
            if (factory.Contains("OLEDB") || factory.Contains("ODBC") || factory.Contains("PSQL") || factory.Contains("PERVASIVE"))
            {
                return "?";
            }
            if (factory.Contains("ORACLE"))
            {
                return ":";
            }
            return "@";
        }
    }
}

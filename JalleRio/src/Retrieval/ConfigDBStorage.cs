using System;
using System.Collections.Generic;
using System.Data;
using NLog;

namespace JalleRio.Retrieval
{
    /// <summary>
    /// IConfigStorage over the configuration table (HSIID, HSITYPE, HSIKEY, HSIVALUE), one row per
    /// (HSITYPE, HSIID, HSIKEY).
    /// </summary>
    public class ConfigDBStorage : IConfigStorage
    {
        /// <summary>
        /// Errors from Upsert and the deletes are logged here and reported as false instead of
        /// thrown.
        /// </summary>
        private static readonly Logger log = LogManager.GetLogger("db");
        private readonly HSIADO ado;
        private readonly string configTable;

        public ConfigDBStorage(HSIADO ado, IDBInformation dbInfo) : this(ado, dbInfo.ConfigTableName) { }

        public ConfigDBStorage(HSIADO ado, string configTable)
        {
            this.ado = ado;
            this.configTable = configTable;
        }

        /// <summary>
        /// Each null argument drops that filter, and all null returns the whole table. Placeholder
        /// numbers follow the order of values, so filtering on id and key gives "HSIID = {0} AND
        /// HSIKEY = {1}".
        /// </summary>
        public IEnumerable<ConfigEntry> All(int? hsiid = null, CfgType? hsitype = null, string hsikey = null)
        {
            List<object> values = new List<object>();
            List<string> conditions = new List<string>();
            if (hsiid != null)
            {
                conditions.Add("HSIID = {" + values.Count + "}");
                values.Add(hsiid.Value);
            }
            if (hsitype != null)
            {
                conditions.Add("HSITYPE = {" + values.Count + "}");
                values.Add((int)hsitype.Value);
            }
            if (hsikey != null)
            {
                conditions.Add("HSIKEY = {" + values.Count + "}");
                values.Add(hsikey);
            }

            // The table name is concatenated into the SQL; only the filter values go through
            // placeholders.
            string sql = "SELECT HSIID, HSITYPE, HSIKEY, HSIVALUE FROM " + configTable;
            if (conditions.Count > 0)
            {
                sql += " WHERE " + string.Join(" AND ", conditions);
            }
            // Rows with the same type and id have no fixed order among themselves.
            sql += " ORDER BY HSITYPE, HSIID";

            DataTable dt = ado.Query(sql, values.ToArray());
            List<ConfigEntry> entries = new List<ConfigEntry>();
            foreach (DataRow row in dt.Rows)
            {
                entries.Add(new ConfigEntry
                {
                    HSIID = Convert.ToInt32(row[0]),
                    HSIType = (CfgType)Convert.ToInt32(row[1]),
                    HSIKey = Convert.ToString(row[2]),
                    HSIValue = Convert.ToString(row[3])
                });
            }
            return entries;
        }

        /// <summary>
        /// Returns the first match or null. Under the one-row-per-key rule, at most one row
        /// matches.
        /// </summary>
        public ConfigEntry Get(int hsiid, CfgType hsitype, string hsikey)
        {
            foreach (ConfigEntry entry in All(hsiid, hsitype, hsikey))
            {
                return entry;
            }
            return null;
        }

        /// <summary>
        /// Updates when a row for (type, id, key) exists, otherwise inserts, which keeps one row
        /// per key. Returns false on any database error.
        /// </summary>
        public bool Upsert(int hsiid, CfgType hsitype, string hsikey, string hsivalue)
        {
            try
            {
                object count = ado.Scalar("SELECT COUNT(*) FROM " + configTable + " WHERE HSIID = {0} AND HSITYPE = {1} AND HSIKEY = {2}",
                    hsiid, (int)hsitype, hsikey);
                if (Convert.ToInt32(count) > 0)
                {
                    ado.Execute("UPDATE " + configTable + " SET HSIVALUE = {0} WHERE HSIID = {1} AND HSITYPE = {2} AND HSIKEY = {3}",
                        hsivalue, hsiid, (int)hsitype, hsikey);
                }
                else
                {
                    ado.Execute("INSERT INTO " + configTable + " (HSIID, HSITYPE, HSIKEY, HSIVALUE) VALUES ({0}, {1}, {2}, {3})",
                        hsiid, (int)hsitype, hsikey, hsivalue);
                }
                return true;
            }
            catch (Exception ex)
            {
                log.Error(ex, "Config upsert failed");
                return false;
            }
        }

        public bool Delete(int hsiid, CfgType hsitype, string hsikey)
        {
            return delete(" WHERE HSIID = {0} AND HSITYPE = {1} AND HSIKEY = {2}", hsiid, (int)hsitype, hsikey);
        }

        public bool DeleteID(CfgType hsitype, int hsiid)
        {
            // Removes every key belonging to one id under the given type.
            return delete(" WHERE HSITYPE = {0} AND HSIID = {1}", (int)hsitype, hsiid);
        }

        public bool DeleteType(CfgType hsitype)
        {
            // Removes all rows of the type, across every id.
            return delete(" WHERE HSITYPE = {0}", (int)hsitype);
        }

        /// <summary>
        /// True when the statement ran; deleting rows that are not there is not an error.
        /// </summary>
        private bool delete(string where, params object[] values)
        {
            try
            {
                ado.Execute("DELETE FROM " + configTable + where, values);
                return true;
            }
            catch (Exception ex)
            {
                log.Error(ex, "Config delete failed");
                return false;
            }
        }
    }
}

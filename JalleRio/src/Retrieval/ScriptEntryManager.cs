using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace JalleRio.Retrieval
{
    /// <summary>
    /// Reads and writes the script table (HSITYPE, HSIVER, HSIID, HSILABEL, HSIFORMAT,
    /// HSIRETURNTYPE, LASTEDIT, LASTEDITBY, BONUS, HSISCRIPT). Without a configuration the system
    /// table HSISCRIPTS is used.
    /// </summary>
    public class ScriptEntryManager
    {
        private const string systemTable = "HSISCRIPTS";
        private const string metaColumns = "HSITYPE, HSIVER, HSIID, HSILABEL, HSIFORMAT, HSIRETURNTYPE, LASTEDIT, LASTEDITBY";

        private readonly HSIADO ado;
        private readonly string table;

        public ScriptEntryManager(HSIADO ado) : this(ado, systemTable) { }

        public ScriptEntryManager(HSIADO ado, DRANERELCfg cfg) : this(ado, cfg.GetTable(TableName.Hsiscripts)) { }

        public ScriptEntryManager(HSIADO ado, string table)
        {
            this.ado = ado;
            this.table = table;
        }

        /// <summary>
        /// The entry of this type and ID, or null. Version 0 or less means the highest stored
        /// version.
        /// </summary>
        public ScriptEntry GetEntry(ScriptType type, string id, int version, bool includeCode)
        {
            string sql = "SELECT " + metaColumns + (includeCode ? ", HSISCRIPT" : "") + " FROM " + table + " WHERE HSITYPE = {0} AND HSIID = {1}";
            DataTable dt;
            if (version > 0)
            {
                dt = ado.Query(sql + " AND HSIVER = {2}", (int)type, id, version);
            }
            else
            {
                dt = ado.Query(sql + " ORDER BY HSIVER DESC", (int)type, id);
            }
            return dt.Rows.Count == 0 ? null : toEntry(dt.Rows[0], includeCode);
        }

        /// <summary>
        /// Every entry of this type, by ID and version. A search text keeps only the entries whose
        /// code contains it, ignoring case.
        /// </summary>
        public List<ScriptEntry> GetEntries(ScriptType type, bool includeCode, string search = null)
        {
            bool filter = !string.IsNullOrEmpty(search);
            bool readCode = includeCode || filter;
            DataTable dt = ado.Query("SELECT " + metaColumns + (readCode ? ", HSISCRIPT" : "") + " FROM " + table +
                " WHERE HSITYPE = {0} ORDER BY HSIID, HSIVER", (int)type);

            List<ScriptEntry> entries = new List<ScriptEntry>();
            foreach (DataRow row in dt.Rows)
            {
                ScriptEntry entry = toEntry(row, readCode);
                if (filter && (entry.Script == null || entry.Script.IndexOf(search, StringComparison.OrdinalIgnoreCase) < 0))
                {
                    continue;
                }
                if (!includeCode)
                {
                    entry.Script = null;
                }
                entries.Add(entry);
            }
            return entries;
        }

        /// <summary>
        /// Stores the entry, replacing the one with the same type, ID and version. The entry's
        /// LastEditor is kept; username is stored when the entry has none.
        /// </summary>
        public void WriteEntry(string username, ScriptEntry entry)
        {
            string editor = string.IsNullOrEmpty(entry.LastEditor) ? username : entry.LastEditor;
            long lastEdit = long.Parse(HSIStrings.DateToStr(entry.LastEdit == DateTime.MinValue ? DateTime.Now : entry.LastEdit));

            object count = ado.Scalar("SELECT COUNT(*) FROM " + table + " WHERE HSITYPE = {0} AND HSIID = {1} AND HSIVER = {2}",
                (int)entry.Type, entry.ID, entry.Version);
            if (Convert.ToInt32(count) > 0)
            {
                ado.Execute("UPDATE " + table + " SET HSILABEL = {0}, HSIFORMAT = {1}, HSIRETURNTYPE = {2}, LASTEDIT = {3}, LASTEDITBY = {4}, HSISCRIPT = {5}" +
                    " WHERE HSITYPE = {6} AND HSIID = {7} AND HSIVER = {8}",
                    entry.Label, entry.Format, entry.ReturnType, lastEdit, editor, entry.Script ?? string.Empty,
                    (int)entry.Type, entry.ID, entry.Version);
            }
            else
            {
                ado.Execute("INSERT INTO " + table + " (HSITYPE, HSIVER, HSIID, HSILABEL, HSIFORMAT, HSIRETURNTYPE, LASTEDIT, LASTEDITBY, HSISCRIPT)" +
                    " VALUES ({0}, {1}, {2}, {3}, {4}, {5}, {6}, {7}, {8})",
                    (int)entry.Type, entry.Version, entry.ID, entry.Label, entry.Format, entry.ReturnType, lastEdit, editor, entry.Script ?? string.Empty);
            }
        }

        /// <summary>
        /// Deletes one version of the script, or every version when version is null.
        /// </summary>
        public void Delete(ScriptType type, string id, int? version = null)
        {
            if (version == null)
            {
                ado.Execute("DELETE FROM " + table + " WHERE HSITYPE = {0} AND HSIID = {1}", (int)type, id);
            }
            else
            {
                ado.Execute("DELETE FROM " + table + " WHERE HSITYPE = {0} AND HSIID = {1} AND HSIVER = {2}", (int)type, id, version.Value);
            }
        }

        private static ScriptEntry toEntry(DataRow row, bool includeCode)
        {
            return new ScriptEntry
            {
                Type = (ScriptType)Convert.ToInt32(row["HSITYPE"]),
                Version = Convert.ToInt32(row["HSIVER"]),
                ID = Convert.ToString(row["HSIID"]).Trim(),
                Label = Convert.ToString(row["HSILABEL"]).Trim(),
                Format = Convert.ToString(row["HSIFORMAT"]).Trim(),
                ReturnType = Convert.ToInt32(row["HSIRETURNTYPE"]),
                LastEdit = toDate(row["LASTEDIT"]),
                LastEditor = Convert.ToString(row["LASTEDITBY"]).Trim(),
                Script = includeCode ? Convert.ToString(row["HSISCRIPT"]) : null
            };
        }

        private static DateTime toDate(object value)
        {
            if (value == DBNull.Value || Convert.ToInt64(value) == 0)
            {
                return DateTime.MinValue;
            }
            return HSIStrings.StrToDate(Convert.ToInt64(value).ToString());
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace JalleRio.Retrieval
{
    /// <summary>
    /// Reads and stores the codes of one SPC event, cause or action table (CODENUM, SHORTDESC,
    /// LONGDESC, SHOWINDE, NOT_USED).
    /// </summary>
    public abstract class ECATManager
    {
        /// <summary>
        /// Which codes ReadAll returns, and in what order.
        /// </summary>
        public enum ReadAllEcatType
        {
            /// <summary>Codes shown in data entry, by code number.</summary>
            Entered,
            /// <summary>Every code not hidden everywhere: the data-entry codes first, then the
            /// ones hidden only from data entry, each group by code number.</summary>
            CombinationWithPriority,
            /// <summary>Every code not hidden everywhere, by code number.</summary>
            ExcludingHideEverywhere,
            /// <summary>Every code not hidden everywhere, by long description.</summary>
            LongDesc
        }

        private readonly HSIADO ado;
        private readonly TableName table;
        private readonly string sqlTableName;

        protected ECATManager(HSIADO ado, DRANERELCfg cfg, TableName table)
        {
            this.ado = ado;
            this.table = table;
            this.sqlTableName = cfg.GetTable(table);
        }

        public TableName Table { get { return table; } }

        public string SqlTableName { get { return sqlTableName; } }

        public IEnumerable<ECATEntry> ReadAll(ReadAllEcatType type)
        {
            IEnumerable<ECATEntry> all = readTable();
            switch (type)
            {
                case ReadAllEcatType.Entered:
                    return all.Where(x => x.SHOWINDE == ECATEntry.ShowSetting.EVERYWHERE).ToList();
                case ReadAllEcatType.CombinationWithPriority:
                    return all.Where(x => x.SHOWINDE == ECATEntry.ShowSetting.EVERYWHERE)
                        .Concat(all.Where(x => x.SHOWINDE == ECATEntry.ShowSetting.HIDE_DATA_ENTRY)).ToList();
                case ReadAllEcatType.LongDesc:
                    return all.Where(x => x.SHOWINDE != ECATEntry.ShowSetting.HIDE_EVERYWHERE)
                        .OrderBy(x => x.LongDesc, StringComparer.CurrentCultureIgnoreCase).ToList();
                default:
                    return all.Where(x => x.SHOWINDE != ECATEntry.ShowSetting.HIDE_EVERYWHERE).ToList();
            }
        }

        /// <summary>
        /// The stored entry with this code, or null.
        /// </summary>
        public ECATEntry Read(int codenum)
        {
            return readTable().FirstOrDefault(x => x.Codenum == codenum);
        }

        /// <summary>
        /// Whether a code with this long description (ignoring case) exists; with dataEntryOnly
        /// only codes shown in data entry count.
        /// </summary>
        public bool Exists(string longDesc, bool dataEntryOnly)
        {
            if (longDesc == null)
            {
                return false;
            }
            IEnumerable<ECATEntry> entries = dataEntryOnly ? ReadAll(ReadAllEcatType.Entered) : readTable();
            return entries.Any(x => string.Equals(x.LongDesc, longDesc.Trim(), StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Every stored code, hidden ones included, for turning stored code numbers into text.
        /// </summary>
        public ECATCache GetCache()
        {
            return new ECATCache(readTable().ToArray());
        }

        /// <summary>
        /// Inserts a new entry under the next free code number, or updates a stored one. The entry
        /// object itself is not changed.
        /// </summary>
        public bool Store(ECATEntry entry, out string message)
        {
            try
            {
                if (entry.IsNew)
                {
                    object max = ado.Scalar("SELECT MAX(CODENUM) FROM " + sqlTableName);
                    int codenum = (max == null ? 0 : Math.Max(Convert.ToInt32(max), 0)) + 1;
                    ado.Execute("INSERT INTO " + sqlTableName + " (CODENUM, SHORTDESC, LONGDESC, SHOWINDE, NOT_USED) VALUES ({0}, {1}, {2}, {3}, {4})",
                        codenum, entry.ShortDesc, entry.LongDesc, (int)entry.SHOWINDE, 0);
                }
                else
                {
                    ado.Execute("UPDATE " + sqlTableName + " SET SHORTDESC = {0}, LONGDESC = {1}, SHOWINDE = {2} WHERE CODENUM = {3}",
                        entry.ShortDesc, entry.LongDesc, (int)entry.SHOWINDE, entry.Codenum);
                }
                message = string.Empty;
                return true;
            }
            catch (Exception ex)
            {
                message = HSIStrings.GetResourceString(Properties.Resources.SQLFailed, ex.Message);
                return false;
            }
        }

        private List<ECATEntry> readTable()
        {
            DataTable dt = ado.Query("SELECT CODENUM, SHORTDESC, LONGDESC, SHOWINDE FROM " + sqlTableName + " ORDER BY CODENUM");
            List<ECATEntry> entries = new List<ECATEntry>();
            foreach (DataRow row in dt.Rows)
            {
                entries.Add(new ECATEntry
                {
                    Codenum = Convert.ToInt32(row[0]),
                    ShortDesc = Convert.ToString(row[1]).Trim(),
                    LongDesc = Convert.ToString(row[2]).Trim(),
                    // A row that never had the setting is shown everywhere.
                    SHOWINDE = row[3] == DBNull.Value ? ECATEntry.ShowSetting.EVERYWHERE : (ECATEntry.ShowSetting)Convert.ToInt32(row[3])
                });
            }
            return entries;
        }
    }
}

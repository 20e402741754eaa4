using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace JalleRio.Retrieval
{
    /// <summary>
    /// Reads the DMS event table (TableName.Event). A DMS event is stored in the data as its one
    /// character.
    /// </summary>
    public class DMSEventManager
    {
        /// <summary>
        /// The characters an event can be stored as: the letters A to Z, then the digits 0 to 9.
        /// "*" (bypass) and blank (no event) are not events.
        /// </summary>
        public static string[] AllEventShorts
        {
            get
            {
                return "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789".Select(c => c.ToString()).ToArray();
            }
        }

        private readonly HSIADO ado;
        private readonly string eventTable;

        public DMSEventManager(HSIADO ado, DRANERELCfg cfg)
        {
            this.ado = ado;
            this.eventTable = cfg.GetTable(TableName.Event);
        }

        /// <summary>
        /// Every event with a character, in sort-field order.
        /// </summary>
        public List<DMSEventEntry> GetAll()
        {
            DataTable dt = ado.Query("SELECT EVENTCHAR, SORTFIELD, EVENTDESCRIPTION FROM " + eventTable + " ORDER BY SORTFIELD, EVENTCHAR");
            List<DMSEventEntry> entries = new List<DMSEventEntry>();
            foreach (DataRow row in dt.Rows)
            {
                if (row[0] == DBNull.Value)
                {
                    continue;
                }
                entries.Add(new DMSEventEntry
                {
                    EventChar = Convert.ToString(row[0]).Trim(),
                    SortField = Convert.ToString(row[1]).Trim(),
                    Description = Convert.ToString(row[2]).Trim()
                });
            }
            return entries;
        }

        /// <summary>
        /// Whether an event has this description (trimmed, case as stored), the text DMSData.Event
        /// accepts.
        /// </summary>
        public bool Exists(string description)
        {
            if (description == null)
            {
                return false;
            }
            string wanted = description.Trim();
            return GetAll().Any(x => x.Description == wanted);
        }
    }
}

using System;

namespace JalleRio
{
    /// <summary>
    /// This class is used to manage an audit trail of users changing configuration settings in CMS.
    /// </summary>
    public class AuditCommon
    {
        #region fields...

        private readonly HSIADO ado;
        private readonly string auditTableName;
        private readonly string configTable;

        private string user = string.Empty;
        private string date = string.Empty;
        private string auditType = string.Empty;
        private string cfgNumber = string.Empty;
        private string tableName = string.Empty;
        private string auditEvent = string.Empty;
        private string auditKey = string.Empty;
        private string changes = string.Empty;
        private int changesMaxLen = 0;

        private string error = string.Empty;

        // ReSharper disable InconsistentNaming
        private const string reasonLabel = "  Reason: ";
        private const string reasonDisplay = "\r\n\r\nReason\r\n";
        // ReSharper restore InconsistentNaming

        #endregion fields...

        #region constructor and methods...

        public AuditCommon(HSIADO ado, IDBInformation dbInfo)
        {
            this.ado = ado;

            auditTableName = dbInfo.AuditTableName;
            configTable = dbInfo.ConfigTableName;
        }

        public string ErrorMessage()
        {
            return error;
        }

        /// <summary>
        /// Called to prepare for a save of audit data.
        /// </summary>
        /// <param name="aType">The audit type.</param>
        /// <param name="userName">User name.</param>
        /// <param name="cfgID">Configuration number.</param>
        /// <param name="table">Table name to audit.</param>
        /// <param name="action">Operation performed.</param>
        /// <param name="key">Key information for this object.</param>
        /// <param name="data">Data information for this object.</param>
        public void Prep(AuditType aType, string userName, string cfgID, string table,
            string action, string key, string data)
        {
            // Sets up every field for the next Write and clears any earlier error.
            user = userName;
            // Keeps the first 12 characters of the database date string. AuditInfo parses this
            // same string back into a DateTime.
            date = DRANERELStrings.DateToStr(DateTime.Now).Substring(0, 12);
            auditType = typeDesc(aType);
            cfgNumber = cfgID;
            int testCfgID;
            // A configuration number that is not an integer is stored as 0, because it is placed
            // into the insert without quotes.
            if (!int.TryParse(cfgNumber, out testCfgID))
                cfgNumber = "0";

            tableName = table;
            auditKey = key;
            auditEvent = action;
            changes = data;
            error = string.Empty;
        }

        /// <summary>
        /// Write the data to the audit trail.
        /// </summary>
        /// <param name="reason"></param>
        /// <returns>True if successful.</returns>
        public bool Write(string reason)
        {
            // The reason is appended to changes itself under reasonLabel, which AuditInfo later
            // finds and replaces. Calling Write twice without Prep appends the reason again.
            if (reason.Length > 0)
                changes += reasonLabel + reason;

            // The column width is looked up only once per instance and then cached. Anything under
            // 1000, including a failed lookup, is raised to 1000, so each chunk is at least that
            // long.
            if (changesMaxLen == 0)
            {
                changesMaxLen = ado.FieldWidth("CHANGES", auditTableName, configTable);
                if (changesMaxLen < 1000)
                    changesMaxLen = 1000;
            }

            // -1 from the max query leaves idx at "0". Otherwise the next index is zero-padded to
            // 10 digits, so 41 becomes "0000000042" and string order matches numeric order.
            int maxIDX = ado.ExecuteMaxInt("IDX", auditTableName, "");
            string idx = "0";
            if (maxIDX != -1)
            {
                // Incrementing Int32.MaxValue would overflow, so the write is refused and the
                // message is left for ErrorMessage.
                if (maxIDX == Int32.MaxValue)
                {
                    error = "The Audit Trail table is full.  Please see the help file to decide " +
                        "how to proceed.";
                    return false;
                }
                maxIDX++;
                idx = maxIDX.ToString();
                if (idx.Length < 10)
                {
                    idx = new string('0', 10 - idx.Length) + idx;
                }
            }
            string crlf = DRANERELStrings.CrLf();
            // Line breaks are stored as the [CR] marker, so each stored row is a single line. The
            // replacement happens before splitting, so the lengths counted are those of the stored
            // text.
            changes = changes.Replace(crlf, "[CR]");

            string saveChanges;
            if (changes.Length > changesMaxLen)
                saveChanges = changes.Substring(0, changesMaxLen);
            else
                saveChanges = changes;

            // Long change text is stored as consecutive rows with consecutive idx values (IDX is
            // a unique index) and one user, date and key, each holding at most changesMaxLen
            // characters. With a limit of 1000 and 2500 characters, three rows are written: 1000,
            // 1000, then 500. An empty change text writes no row and still returns true.
            while (changes.Length > 0)
            {
                // Fields are cut to fixed lengths before quoting, so the cut applies to the
                // unescaped text.
                if (user.Length > 20)
                    user = user.Substring(0, 20);
                if (auditType.Length > 14)
                    auditType = auditType.Substring(0, 14);
                if (tableName.Length > 76)
                    tableName = tableName.Substring(0, 76);
                if (auditKey.Length > 72)
                    auditKey = auditKey.Substring(0, 72);
                if (auditEvent.Length > 8)
                    auditEvent = auditEvent.Substring(0, 8);

                long added = ado.ExecuteSQL("Insert into " + auditTableName + " Values('" + idx + "','" +
                    ado.FixQuotes(user) + "','" + date + "','" + ado.FixQuotes(auditType) + "'," + cfgNumber +
                        ",'" + ado.FixQuotes(tableName) + "','" + ado.FixQuotes(auditKey) + "','" +
                        ado.FixQuotes(auditEvent) + "','" + ado.FixQuotes(saveChanges) + "')");
                if (added == 0)
                {
                    error = "Could not save audit entry";
                    return false;
                }

                if (changes.Length > changesMaxLen)
                {
                    // Drops the part just written. saveChanges is exactly changesMaxLen long here,
                    // so the remainder starts right after it.
                    changes = changes.Substring(saveChanges.Length);
                    idx = (++maxIDX).ToString("D10");
                    if (changes.Length > changesMaxLen)
                        saveChanges = changes.Substring(0, changesMaxLen);
                    else
                        saveChanges = changes;
                }
                else
                    changes = string.Empty;
            }

            return true;
        }

        /// <summary>
        /// Given an AuditType enumeration, return a description.
        /// </summary>
        /// <param name="aType"></param>
        /// <returns></returns>
        private string typeDesc(AuditType aType)
        {
            // Several types share one description, so the stored type is not always enough to
            // recover the enum value. Any type not listed falls back to "Configuration".
            switch (aType)
            {
                case AuditType.DMSData:
                    return "DMS Data";
                case AuditType.DMSDefect:
                    return "DMS Standard";
                case AuditType.DMSNote:
                    return "DMS Note";
                case AuditType.DMSProcess:
                    return "DMS Standard";
                case AuditType.DMSStandard:
                    return "DMS Standard";
                case AuditType.Ini:
                    return "CMS.ini";
                case AuditType.SelectColumns:
                    return "Select columns";
                case AuditType.SPCData:
                    return "SPC Data";
                case AuditType.SPCNote:
                    return "SPC Note";
                case AuditType.SPCStandard:
                    return "SPC Standard";
                case AuditType.SQLUtility:
                    return "SQL Utility";
                case AuditType.Template:
                    return "Template";
                case AuditType.Connection:
                    return "Connection";
                case AuditType.License:
                    return "License";
                case AuditType.PythonScript:
                    return "Python Script";
                case AuditType.Dashboard:
                    return "Dashboard";
                case AuditType.DashboardRetrieval:
                    return "Dashboard Retrieval";
                case AuditType.Inspection:
                    return "Inspection";
                case AuditType.PlannedInspection:
                    return "Planned Inspection";
                default:
                    return "Configuration";
            }
        }

        /// <summary>
        /// Prepare a display of audit information.
        /// </summary>
        /// <returns></returns>
        public string AuditInfo()
        {
            string display = "User Name\t" + user + DRANERELStrings.CrLf();
            DateTime dateTime = DRANERELStrings.LongToDate(DRANERELStrings.DatabaseDateStrToLong(date));
            display += "Date/Time\t" + dateTime.ToString("d") + " " + dateTime.ToString("t") + DRANERELStrings.CrLf();
            display += "Audit Type\t" + auditType + DRANERELStrings.CrLf();
            display += "Cfg No\t" + cfgNumber + DRANERELStrings.CrLf();
            display += "Table\t" + tableName + DRANERELStrings.CrLf();
            display += "Key\t" + auditKey + DRANERELStrings.CrLf();
            display += "Event\t" + auditEvent + DRANERELStrings.CrLfx2();
            display += "Changes:" + DRANERELStrings.CrLf();
            // Turns the inline reason label into a separate "Reason" heading. Line breaks in
            // changes are still shown as [CR] after a Write.
            display += changes.Replace(reasonLabel, reasonDisplay);

            return display;
        }

        public static System.Collections.Generic.List<string> GetChanges(
            System.Collections.Generic.List<string> labels, System.Collections.Generic.List<object>
            oldVals, System.Collections.Generic.List<object> newVals)
        {
            System.Collections.Generic.List<string> changes
                = new System.Collections.Generic.List<string>();
            // When the three lists differ in length, no comparison is done and an empty list is
            // returned. Equals is called on the old value, so a null old value throws.
            if (labels.Count == oldVals.Count && oldVals.Count == newVals.Count)
            {
                for (int i = 0; i < labels.Count; i++)
                {
                    string label = labels[i];
                    object oldVal = oldVals[i];
                    object newVal = newVals[i];
                    if (!oldVal.Equals(newVal))
                        changes.Add(DRANERELStrings.GetResourceString(Properties.Resources.AuditChanged,
                            label, oldVal.ToString(), newVal.ToString()));
                }
            }

            return changes;
        }
        #endregion constructor and methods...
    }
}

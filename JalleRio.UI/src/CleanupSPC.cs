/*
 * Deletes a part's SPC records (data rows with their aux rows, monitor rows with their limit rows,
 * notes, and standards) and records audit entries for them. DeletePN and both DeleteStd overloads
 * bracket a batch: InitAudit runs when first is true and WriteAudit when last is true, so a caller
 * looping over items passes first only on the first call and last only on the final one. Each
 * private helper that audits first selects the rows it is about to delete, then fills audit fields
 * with GetAuditInfo, then deletes, and calls SetAuditInfo only if rows were removed. Data and
 * monitor deletes take two filters: one on PARTNO/DATETIME for the main table and one on
 * PARTNOAUX/DATETIMEAUX for its aux table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace JalleRio
{
    public class CleanupSPC : Cleanup
    {
        /// <summary>
        /// Returns false, and starts and writes no audit, unless keys hold both the PARTNO and
        /// DATETIME column names; a skipped first or last call therefore leaves the audit batch
        /// unopened or unwritten.
        /// </summary>
        public new static bool DeletePN(Dictionary<string, string> keys, bool first, bool last)
        {
            string sKeyPN = VDataColumn.PARTNO.ToString();
            string sKeyTime = VDataColumn.DATETIME.ToString();
            bool bDel = false;
            if (keys.ContainsKey(sKeyPN) && keys.ContainsKey(sKeyTime))
            {
                if (first)
                {
                    InitAudit();
                }
                // Both values go through FixQuotes before being placed inside single quotes, so
                // the same record is matched in the main and aux tables.
                string sWhere = sKeyPN + " = '" + Main.ADO().FixQuotes(keys[sKeyPN]) + "' And DATETIME = '" + Main.ADO().FixQuotes(keys[sKeyTime]) + "'";
                string sWhereAux = "PARTNOAUX = '" + Main.ADO().FixQuotes(keys[sKeyPN]) + "' And DATETIMEAUX = '" + Main.ADO().FixQuotes(keys[sKeyTime]) + "'";

                // Monitor and note rows are removed only when the data delete removed at least one
                // row.
                bDel = deleteData(sWhere, sWhereAux, false);
                if (bDel)
                {
                    deleteMon(sWhere, sWhereAux, true);
                    deleteNote(sWhere);
                }
                if (last)
                {
                    WriteAudit(false, true);
                }
            }
            return bDel;
        }

        // Private.
        private static bool deleteData(string where, string whereAux, bool savePN)
        {
            // Deletes Vdata rows matching where and, if any went, the Vdat_aux rows matching
            // whereAux and the matching monitor rows; returns whether any Vdata row was deleted.
            bool bDel = false;
            HSIADO ado = Main.ADO();

            string sSet = Main.Config().GetTable(TableName.Vdata);
            string sGoal = Main.Config().GetTable(TableName.Vdat_aux);
            string sFrom = sSet + " LEFT OUTER JOIN " + sGoal + " ON " + sSet + ".PARTNO = " + sGoal + ".PARTNOAUX" +
                " AND " + sSet + ".DATETIME = " + sGoal + ".DATETIMEAUX";

            bool bAudit = Main.Config().GetBool(CfgItem.auditdata);
            DataTable dt = null;
            // Stays true when no select is run, so the delete still goes ahead without an audit or
            // save step.
            bool bFound = true;
            if (bAudit || savePN)
            {
                string sEvent = Main.Config().GetTable(TableName.Eventca);
                string sCause = Main.Config().GetTable(TableName.Cause);
                string sAction = Main.Config().GetTable(TableName.Action);
                // These joins add the Eventca, Cause and Action rows whose CODENUM equals the
                // record's EVENT, CAUSE and ACTIONTAKEN codes to the selected row.
                string sLeft1 = " LEFT OUTER JOIN " + sEvent + " on " + sSet + ".EVENT = " + sEvent + ".CODENUM";
                string sLeft2 = " LEFT OUTER JOIN " + sCause + " on " + sSet + ".CAUSE = " + sCause + ".CODENUM";
                string sLeft3 = " LEFT OUTER JOIN " + sAction + " on " + sSet + ".ACTIONTAKEN = " + sAction + ".CODENUM";
                

                dt = ado.GetDataTable("Select * From " + sFrom + sLeft1 + sLeft2 + sLeft3 + " Where " + where);
                // With no matching rows, audit and SaveKeys are skipped but the delete below still
                // runs.
                bFound = (dt.Rows.Count > 0);
            }

            // Audit variables.
            string sTable = string.Empty;
            string sPN = string.Empty;
            int iUdl = 0;
            string sFacets = string.Empty;
            string sNotes = string.Empty;
            List<string> alSrch = null;
            List<string> alAddl = null;
            if (bAudit && bFound)
            {
                GetAuditInfo(AuditType.SPCData, dt, out sTable, out sPN, out iUdl, out sFacets, out sNotes, out alSrch, out alAddl);
            }
            if (savePN && bFound)
            {
                SaveKeys(dt, true);
            }

            string sSql = "Delete From " + sSet + " Where " + where;
            bDel = (ado.ExecuteSQL(sSql) > 0);
            if (bDel)
            {
                // The aux delete and the monitor delete depend on the main delete so aux rows are
                // only removed alongside their parent record.
                sSql = "Delete From " + sGoal + " Where " + whereAux;
                ado.ExecuteSQL(sSql);
                if (bAudit && bFound)
                {
                    SetAuditInfo(AuditType.SPCData, sTable, null, iUdl, sFacets, sNotes, alSrch, alAddl);
                }
                deleteMon(where, whereAux, true);
            }
            return bDel;
        }

        private static bool deleteNote(string where)
        {
            bool bDel = false;
            HSIADO ado = Main.ADO();

            // Same read, audit, delete, record sequence as deleteData, but against Vnote only,
            // with no aux table.
            string sTable = Main.Config().GetTable(TableName.Vnote);

            bool bAudit = Main.Config().GetBool(CfgItem.auditdata);
            DataTable dt = null;
            bool bFound = true;
            if (bAudit)
            {
                dt = ado.GetDataTable("Select * from " + sTable + " Where " + where);
                bFound = (dt.Rows.Count > 0);
            }

            // Audit variables.
            string sNoteTable = string.Empty;
            string sPN = string.Empty;
            int iUdl = 0;
            string sUser = string.Empty;
            string sNote = string.Empty;
            List<string> alSrch = null;
            List<string> alAddl = null;
            if (bAudit && bFound)
            {
                GetAuditInfo(AuditType.SPCNote, dt, out sNoteTable, out sPN, out iUdl, out sUser, out sNote, out alSrch, out alAddl);
            }

            string sSql = "Delete From " + sTable + " Where " + where;
            object[] args = new object[] { ado, sSql };
            // The delete goes through Portal.PortalMethod with the ADO object and SQL; its result
            // is converted to a row count and any count above zero means success.
            bDel = (Convert.ToInt64(Portal.PortalMethod(PortalType.Data, "nstej", args)) > 0);

            if (bDel && bAudit && bFound)
            {
                SetAuditInfo(AuditType.SPCNote, sNoteTable, null, iUdl, sUser, sNote, alSrch, alAddl);
            }
            return bDel;
        }

        /// <summary>
        /// Before deleting, gathers the parts whose LASTREC = 'T' row matches where, so that
        /// afterwards the newest remaining row of each part can be flagged as last.
        /// </summary>
        private static bool deleteMon(string where, string whereAux, bool onePN)
        {
            bool bDel = false;
            HSIADO ado = Main.ADO();

            string sMon = Main.Config().GetTable(TableName.Vmon);
            string sMonLimit = Main.Config().GetTable(TableName.Vmon_aux);


            List<string> alPN = new List<string>();
            // Cuts off a trailing ORDER BY so the LASTREC test can be appended; for example
            // "PARTNO = 'A' ORDER BY DATETIME" becomes "PARTNO = 'A'  AND LASTREC = 'T'", and an
            // empty where becomes just "LASTREC = 'T'". An ORDER BY at position 0 is not cut.
            int iPos = where.ToUpper().IndexOf("ORDER BY");
            string sFindLR = string.Empty;
            if (iPos > 0)
            {
                sFindLR = where.Substring(0, iPos) + " AND ";
            }
            else
            {
                if (where.Length > 0)
                {
                    sFindLR = where + " AND ";
                }
            }
            sFindLR += "LASTREC = 'T'";
            if (onePN)
            {
                DataTable dt = ado.GetDataTable("Select PARTNO From " + sMon + " Where " + sFindLR);
                // A part is kept only when exactly one last-record row matched; zero or several
                // matches leave the list empty.
                if (dt.Rows.Count == 1)
                {
                    alPN.Add(dt.Rows[0][0].ToString().Trim());
                }
            }
            else
            {
                sFindLR += " ORDER BY PARTNO";
                DataTable dt = ado.GetDataTable("Select DISTINCT PARTNO From " + sMon + " Where " + sFindLR);
                foreach (DataRow dr in dt.Rows)
                {
                    alPN.Add(dr[0].ToString().Trim());
                }
            }

            // The delete itself uses where unchanged, including any ORDER BY.
            string sSql = "Delete From " + sMon + " Where " + where;

            object[] args = new object[] { ado, sSql };
            bDel = (Convert.ToInt64(Portal.PortalMethod(PortalType.Data, "vfkjg", args)) > 0);

            if (bDel)
            {
                sSql = "Delete From " + sMonLimit + " Where " + whereAux;

                args = new object[] { ado, sSql };
                Portal.PortalMethod(PortalType.Data, "vkltf", args);

                // Adjust LASTREC in Monitor table for all part numbers that had
                // the one deleted as the last record.
                if (alPN.Count > 0)
                {
                    foreach (string s in alPN)
                    {
                        // Rows come back newest first, so row 0 is the latest remaining record; a
                        // part with no rows left gets no update.
                        DataTable dt = ado.GetDataTable("Select PARTNO, DATETIME From " + sMon + " Where PARTNO = '" + ado.FixQuotes(s) + "' Order By DATETIME DESC");
                        if (dt.Rows.Count > 0)
                        {
                            string sUpd = "Update " + sMon +
                              " Set LASTREC = 'T' Where PARTNO = '" + ado.FixQuotes(dt.Rows[0]["PARTNO"].ToString()) +
                              "' And DATETIME = '" + ado.FixQuotes(dt.Rows[0]["DATETIME"].ToString()) + "'";
                            args = new object[] { ado, sUpd };
                            Portal.PortalMethod(PortalType.Data, "vkltf", args);
                        }
                    }
                }
            }
            return bDel;
        }


        /// <summary>
        /// Deletes the part's standard whose INDEXUDL is the string '0'; if it existed, optionally
        /// deletes all of the part's data and notes (the filter has no DATETIME, so every record of
        /// the part), then removes the part through HSIPriority.DeleteItem.
        /// </summary>
        internal static bool DeleteStd(string part, bool delData, bool first, bool last)
        {
            if (first)
            {
                InitAudit();
            }

            string sWhereMon = "PARTNO = '" + Main.ADO().FixQuotes(part) + "'";
            bool bDel = deleteStd(sWhereMon + " And INDEXUDL = '0'");

            if (bDel)
            {
                string sWhere = "PARTNOAUX = '" + Main.ADO().FixQuotes(part) + "'";
                // Notes are deleted only when delData is set and the data delete removed rows.
                if (delData && deleteData(sWhereMon, sWhere, false))
                {
                    deleteNote(sWhereMon);
                }
                HSIPriority.DeleteItem(Main.ADO(), Main.Config(), part, null, true);
            }

            if (last)
            {
                WriteAudit(false, true);
            }
            return bDel;
        }

        /// <summary>
        /// Same as the other overload, except the standard is chosen by the given indexUdl, written
        /// into the SQL as an unquoted number.
        /// </summary>
        internal static bool DeleteStd(string part, int indexUdl, bool delData, bool first, bool last)
        {
            if (first)
            {
                InitAudit();
            }

            string sWhereMon = "PARTNO = '" + Main.ADO().FixQuotes(part) + "'";
            bool bDel = deleteStd(sWhereMon + " And INDEXUDL = " + indexUdl);

            if (bDel)
            {
                string sWhere = "PARTNOAUX = '" + Main.ADO().FixQuotes(part) + "'";
                if (delData && deleteData(sWhereMon, sWhere, false))
                {
                    deleteNote(sWhereMon);
                }
                HSIPriority.DeleteItem(Main.ADO(), Main.Config(), part, null, true);
            }

            if (last)
            {
                WriteAudit(false, true);
            }
            return bDel;
        }

        /// <summary>
        /// Deletes Vstds rows matching where, audited under the auditstd setting rather than
        /// auditdata.
        /// </summary>
        private static bool deleteStd(string where)
        {
            bool bDel = false;
            HSIADO ado = Main.ADO();

            string sTable = Main.Config().GetTable(TableName.Vstds);

            bool bAudit = Main.Config().GetBool(CfgItem.auditstd);
            DataTable dt = null;
            bool bFound = true;
            if (bAudit)
            {
                dt = ado.GetDataTable("Select * From " + sTable + " Where " + where);
                bFound = (dt.Rows.Count > 0);
            }

            string sTableAudit = string.Empty;
            string sPN = string.Empty;
            int iUdl = 0;
            string sUser = string.Empty;
            string sNote = string.Empty;
            List<string> alSrch = null;
            List<string> alAddl = null;
            if (bAudit && bFound)
            {
                GetAuditInfo(AuditType.SPCStandard, dt, out sTableAudit, out sPN, out iUdl, out sUser, out sNote, out alSrch, out alAddl);
            }

            string sSql = "Delete From " + sTable + " Where " + where;
            object[] args = new object[] { ado, sSql };
            bDel = (Convert.ToInt64(Portal.PortalMethod(PortalType.Data, "lsevy", args)) > 0);
            if (bDel && bAudit && bFound)
            {
                SetAuditInfo(AuditType.SPCStandard, sTableAudit, null, iUdl, sUser, sNote, alSrch, alAddl);
            }
            return bDel;
        }
    }
}

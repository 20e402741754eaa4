/*
 * Deletes DMS standards, processes, data rows and notes from the database, queues an audit record
 * for each deletion, and then writes the queued records as audit entries in one batch. A batch
 * starts with InitAudit, which the public delete methods run when their first flag is set, and
 * ends with WriteAudit, run when last is set; WriteAudit writes everything and then sets the
 * shared static collections to null. Between those calls, each private delete reads the rows it is
 * about to remove, and GetAuditInfo turns them into a count, a date range and per-row XML. Only
 * after the delete reports success does SetAuditInfo append that information to the lists and
 * per-key dictionaries for that kind of record. When a kind holds at most five records, each one
 * is written on its own; past that, the writers fall back to summaries built from the dictionaries
 * or the key lists. The base class handles both SPC and DMS audit types, while CleanupDMS issues
 * only DMS deletes.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace JalleRio
{
    #region Cleanup
    /// <summary>
    /// All state is static and shared by every caller, so the batch opened by InitAudit is shared
    /// until WriteAudit closes it.
    /// </summary>
    public class Cleanup
    {
        /// <summary>
        /// Queued audit payloads per kind, one entry per record holding its XML string, or the
        /// marker strings that deepSix inserts.
        /// </summary>
        private static List<string> std, prc, data, note;
        /// <summary>
        /// Key lists run parallel to the payload lists by index, so entry i of keyS names the
        /// record whose XML is std[i]. Keys are the part number and process joined by tabs.
        /// </summary>
        protected static List<string> keyS;
        /// <summary>
        /// keyP holds bare process names; keyD and keyN add the record's date as the last
        /// tab-separated part.
        /// </summary>
        private static List<string> keyP, keyD, keyN;
        /// <summary>
        /// Filled by SaveKeys with one WHERE condition per row; each SaveKeys call replaces it, and
        /// neither InitAudit nor WriteAudit touches it.
        /// </summary>
        private static List<string> slow;
        /// <summary>
        /// Per-kind group totals keyed by part number plus tab-prefixed process, without a date.
        /// The value holds [0] the row count as text, [1] the earliest and [2] the latest date
        /// string, and [3] the single record's XML while the count is 1.
        /// </summary>
        private static Dictionary<string, string[]> dStd, dProc, dData, dNote;

        /// <summary>
        /// Must run before any SetAuditInfo call in a batch. WriteAudit leaves these collections
        /// null, so queuing without a fresh InitAudit would throw a NullReferenceException.
        /// </summary>
        internal static void InitAudit()
        {
            std = new List<string>();     // keys for all standard deleted records for audit
            keyS = new List<string>();
            prc = new List<string>();     // process deleted records for audit
            keyP = new List<string>();
            data = new List<string>();    // data deleted records for audit
            keyD = new List<string>();
            note = new List<string>();    // note deleted records for audit
            keyN = new List<string>();

            dData = new Dictionary<string, string[]>();
            dNote = new Dictionary<string, string[]>();
            dStd = new Dictionary<string, string[]>();
            dProc = new Dictionary<string, string[]>();
        }

        /// <summary>
        /// Writes each non-empty kind in a fixed order: standards, then processes (DMS only), then
        /// data, then notes. It then nulls all queues, which ends the batch. The reverse flag is
        /// passed through so each writer emits its entries last-queued first.
        /// </summary>
        internal static void WriteAudit(bool reverse, bool spc)
        {
            // Starts the written entries with no reason carried over from earlier audit calls.
            Main.Audit().ClearReason();
            if (spc)
            {
                if (std.Count > 0)
                    writeStd(AuditType.SPCStandard, reverse);
                if (data.Count > 0)
                {
                    writeData(AuditType.SPCData, reverse);
                    // When GetPreviousReason returns text after the data entries,
                    // ReusePreviousReason is called before the notes are written. The ClearReason
                    // call below keeps that reason from reaching the next batch.
                    if (!(String.IsNullOrEmpty(Main.Audit().GetPreviousReason())))
                        Main.Audit().ReusePreviousReason();
                }
                if (note.Count > 0)
                    writeData(AuditType.SPCNote, reverse);
                Main.Audit().ClearReason();
            }
            else
            {
                if (std.Count > 0)
                    writeStd(AuditType.DMSStandard, reverse);
                if (prc.Count > 0)
                    writeProc(AuditType.DMSProcess, reverse);
                if (data.Count > 0)
                {
                    writeData(AuditType.DMSData, reverse);
                    if (!(String.IsNullOrEmpty(Main.Audit().GetPreviousReason())))
                        Main.Audit().ReusePreviousReason();
                }
                if (note.Count > 0)
                    writeData(AuditType.DMSNote, reverse);
                Main.Audit().ClearReason();
            }
            // Nulling the queues ends the batch, so the next batch needs InitAudit again; slow is
            // left as it is.
            std = null;
            keyS = null;
            prc = null;
            keyP = null;
            data = null;
            keyD = null;
            note = null;
            keyN = null;

            dData = null;
            dStd = null;
            dNote = null;
            dProc = null;
        }

        /// <summary>
        /// Extracts audit details from the rows about to be deleted. dt must hold at least one row
        /// because row 0 is read unconditionally; callers guarantee this through their goAhead
        /// check. The current queue length for the kind decides whether per-row XML is built.
        /// </summary>
        internal static void GetAuditInfo(AuditType auditType, DataTable dt, out string pn, out string proc, out int count,
            out string first, out string last, out List<string> xml, out List<string> dates)
        {
            bool isData = false, isNote = false, isStd = false, isProc = false;
            List<string> auditLst;
            switch (auditType)
            {
                case AuditType.SPCData:
                case AuditType.DMSData:
                    isData = true;
                    auditLst = data;
                    break;
                case AuditType.SPCNote:
                case AuditType.DMSNote:
                    isNote = true;
                    auditLst = note;
                    break;
                case AuditType.SPCStandard:
                case AuditType.DMSStandard:
                    isStd = true;
                    auditLst = std;
                    break;
                case AuditType.DMSProcess:
                    isProc = true;
                    auditLst = prc;
                    break;
                default:
                    auditLst = new List<string>();
                    break;
            }
            // SPC rows carry no process, so proc is empty and the VDataColumn names apply; DMS
            // rows use DDataColumn.
            bool isSPC = auditType == AuditType.SPCData || auditType == AuditType.SPCNote || auditType == AuditType.SPCStandard;
            string defColName;
            if (isSPC)
            {
                pn = dt.Rows[0][VDataColumn.PARTNO.ToString()].ToString().Trim();
                proc = string.Empty;
                defColName = VDataColumn.DATETIME.ToString();
            }
            else
            {
                // Process rows have no part number, so pn stays empty and the process name alone
                // becomes the key.
                pn = auditType == AuditType.DMSProcess ? string.Empty : dt.Rows[0][DDataColumn.PARTNO.ToString()].ToString().Trim();
                proc = dt.Rows[0][DDataColumn.PROCESS.ToString()].ToString().Trim();
                defColName = DDataColumn.DATETIME.ToString();
            }

            count = dt.Rows.Count;
            // Only data and notes have a date range. The first and last rows are taken in table
            // order, so the range follows the row order the query returned.
            if (isData | isNote)
            {
                first = dt.Rows[0][defColName].ToString().Trim();
                last = dt.Rows[dt.Rows.Count - 1][defColName].ToString().Trim();
            }
            else
            {
                first = "";
                last = "";
            }
            xml = new List<string>();
            dates = new List<string>();
            int showTime = Main.Config().GetInt(CfgItem.showtime);
            int traceDec = Main.Config().MaxTrace(true);
            // Per-row XML is built only while the queue would stay at five or fewer. Example: 3
            // queued plus 2 rows gives 5, so both rows get XML and a date. With 4 queued plus 2
            // rows the total is 6, so xml stays empty and SetAuditInfo switches the kind to
            // summary mode.
            if (count + auditLst.Count <= 5)
            {
                foreach (DataRow dr in dt.Rows)
                {
                    if (isSPC)
                    {
                        if (isData)
                            xml.Add(XML.VDataDeleteStr(dr, showTime, traceDec));
                        else if (isNote)
                            xml.Add(XML.VNoteDeleteStr(dr, showTime));
                        else if (isStd)
                            xml.Add(XML.VStdDeleteStr(dr));
                    }
                    else
                    {
                        if (isData)
                            xml.Add(XML.DDataDeleteStr(dr, showTime, traceDec));
                        else if (isNote)
                            xml.Add(XML.DNoteDeleteStr(dr, showTime));
                        else if (isStd)
                            xml.Add(XML.DStdDeleteStr(dr));
                        else if (isProc)
                            xml.Add(XML.DProcDeleteStr(dr, getProcessDefectsXml(dr["PROCESS"].ToString())));
                    }
                    // dates stays parallel to xml for data and notes; SetAuditInfo checks that the
                    // two lengths match before putting dates into keys.
                    if (isData | isNote)
                        dates.Add(dr[defColName].ToString().Trim());
                }
            }
            else if (count == 1)
            {
                // A single row is described even past the five-record limit, so its XML can be
                // stored in the dictionary entry and used as the reason if its group stays at one
                // record.
                if (isSPC)
                {
                    if (isData)
                        xml.Add(XML.VDataDeleteStr(dt.Rows[0], showTime, traceDec));
                    else if (isNote)
                        xml.Add(XML.VNoteDeleteStr(dt.Rows[0], showTime));
                    else if (isStd)
                        xml.Add(XML.VStdDeleteStr(dt.Rows[0]));
                }
                else
                {
                    if (isData)
                        xml.Add(XML.DDataDeleteStr(dt.Rows[0], showTime, traceDec));
                    else if (isNote)
                        xml.Add(XML.DNoteDeleteStr(dt.Rows[0], showTime));
                    else if (isStd)
                        xml.Add(XML.DStdDeleteStr(dt.Rows[0]));
                    else if (isProc)
                        xml.Add(XML.DProcDeleteStr(dt.Rows[0], getProcessDefectsXml(dt.Rows[0]["PROCESS"].ToString())));
                }
                // Here first already holds the only row's date.
                if (isData | isNote)
                    dates.Add(first);
            }
        }

        /// <summary>
        /// Wraps each defect label of the process in its own Defect_Description element and
        /// concatenates them; a process with no labels gives an empty string. The labels are read
        /// from the database, so this must run before the defects are cleared, which DeleteProcess
        /// does only after deleteProc returns.
        /// </summary>
        private static string getProcessDefectsXml(string proc)
        {
            List<string> lst = DMSProcess.GetDefectLabelsForProcess(Main.ADO(), Main.Config(), proc);
            string xml = "";
            foreach (string str in lst)
            {
                xml += "<Defect_Description>" + str + "</Defect_Description>";
            }
            return xml;
        }

        /// <summary>
        /// Queues what GetAuditInfo extracted and is called only after the delete reports success.
        /// It requires InitAudit since the last WriteAudit. The key built from pn and proc feeds
        /// both the per-record key list and the group dictionary.
        /// </summary>
        internal static void SetAuditInfo(AuditType auditType, string pn, string proc, int count,
            string first, string last, List<string> xml, List<string> dates)
        {
            List<string> auditLst;
            List<string> keyLst;
            Dictionary<string, string[]> dictLst;
            switch (auditType)
            {
                case AuditType.SPCData:
                case AuditType.DMSData:
                    auditLst = data;
                    keyLst = keyD;
                    dictLst = dData;
                    break;
                case AuditType.SPCNote:
                case AuditType.DMSNote:
                    auditLst = note;
                    keyLst = keyN;
                    dictLst = dNote;
                    break;
                case AuditType.SPCStandard:
                case AuditType.DMSStandard:
                    auditLst = std;
                    keyLst = keyS;
                    dictLst = dStd;
                    break;
                case AuditType.DMSProcess:
                    auditLst = prc;
                    keyLst = keyP;
                    dictLst = dProc;
                    break;
                default:
                    auditLst = new List<string>();
                    keyLst = new List<string>();
                    dictLst = new Dictionary<string, string[]>();
                    break;
            }
            // A tab prefix on the process lets auditKey split the key back apart. DMS data for
            // part P1 and process OP10 gets the key P1, tab, OP10, tab, date. SPC keys have no
            // process part, and DMSProcess keys are the bare process name because pn is empty.
            if (proc == null || (proc.Length == 0 && (auditType == AuditType.SPCData || auditType == AuditType.SPCNote || auditType == AuditType.SPCStandard)))
                proc = String.Empty;
            else if (auditType != AuditType.DMSProcess)
                proc = "\t" + proc;

            if (xml.Count == 0)
            {
                // An empty xml means the kind has gone past five records. After deepSix the first
                // entry is the marker "1", so later empty results leave the queue as it is. The
                // markers keep the count above five so the writers take their summary path, and
                // the dictionary still holds every group queued before the switch.
                if (auditLst.Count == 0 || auditLst[0] != "1")
                    deepSix(auditLst, keyLst);
            }
            else
            {
                for (int i = 0; i < xml.Count; i++)
                {
                    auditLst.Add(xml[i]);
                    // Standards and processes have no dates, so their key is pn plus proc; data
                    // and notes append the row's date as the last tab-separated part.
                    keyLst.Add(dates.Count == xml.Count ? (pn + proc + "\t" + dates[i]) : (pn + proc));
                }
            }
            // The dictionary key drops the date, so all rows of one part and process fall into one
            // group across calls.
            string key = pn + proc;
            if (dictLst.ContainsKey(key))
            {
                var val = dictLst[key];
                val[0] = (Convert.ToInt32(val[0]) + count).ToString();
                // The earliest and latest dates are kept by String.Compare on the date strings, so
                // the range follows the text order of those values.
                if (String.Compare(first, val[1]) < 0)
                    val[1] = first;
                if (String.Compare(last, val[2]) > 0)
                    val[2] = last;
                // Once the group has more than one record, no single XML describes it.
                val[3] = String.Empty;
                dictLst[key] = val;
            }
            else
            {
                string[] vals = new string[4];
                vals[0] = count.ToString();
                vals[1] = first;
                vals[2] = last;
                // Example: a first call with one row stores "1", d, d and its XML; a later call
                // adding 2 rows turns it into "3", the min date, the max date and an empty string.
                // When count is above 1, vals[3] stays null.
                if (count == 1)
                    vals[3] = xml[xml.Count - 1];
                dictLst.Add(key, vals);
            }
        }

        /// <summary>
        /// The caller's lists are cleared, and the data list then holds the six markers "1" to "6".
        /// </summary>
        private static void deepSix(List<string> dat, List<string> keys)
        {
            dat.Clear();
            keys.Clear();
            // Six entries are one more than the five-record limit the writers check.
            for (int i = 1; i < 7; i++)
                dat.Add(i.ToString());
        }

        /// <summary>
        /// Writes up to five standards as one entry each, keyed by auditKey. More than five become
        /// a single entry whose reason lists every key in keyS joined by commas. std and keyS are
        /// read by the same index, which relies on SetAuditInfo adding to both in step.
        /// </summary>
        private static void writeStd(AuditType auditType, bool reverse)
        {
            if (std.Count > 0)
            {
                string key;
                if (std.Count <= 5)
                {
                    if (reverse)
                    {
                        for (int i = std.Count - 1; i >= 0; i--)
                        {
                            key = auditKey(keyS[i], auditType, 0);
                            // An empty key comes from a DMS standard key without a tab part; that
                            // record is skipped.
                            if (key.Length > 0)
                                Main.Audit().WriteDelete(auditType, Main.User().UserValue(UserItem.ID), Main.User().UserValue(UserItem.Code), Main.DB.AuditTableName,
                                    key, std[i]);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < std.Count; i++)
                        {
                            key = auditKey(keyS[i], auditType, 0);
                            if (key.Length > 0)
                                Main.Audit().WriteDelete(auditType, Main.User().UserValue(UserItem.ID), Main.User().UserValue(UserItem.Code), Main.DB.AuditTableName,
                                    key, std[i]);
                        }
                    }
                }
                else
                {
                    string reason = string.Empty;
                    if (reverse)
                    {
                        for (int i = keyS.Count - 1; i >= 0; i--)
                        {
                            if (reason.Length > 0)
                                reason += ", ";
                            reason += auditKey(keyS[i], auditType, 0);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < keyS.Count; i++)
                        {
                            if (reason.Length > 0)
                                reason += ", ";
                            reason += auditKey(keyS[i], auditType, 0);
                        }
                    }
                    // In summary mode only keyS is read, and the XML held in std is not written.
                    key = auditType == AuditType.SPCStandard ? "Multiple SPC Standard" : "Multiple DMS Standard";
                    Main.Audit().WriteDelete(auditType, Main.User().UserValue(UserItem.ID), Main.User().UserValue(UserItem.Code), Main.DB.AuditTableName, 
                        key, reason);
                }
            }
        }

        /// <summary>
        /// Writes data or note deletions in one of three forms chosen by size: per record when at
        /// most five are queued, one entry per part and process group when more are queued but
        /// there are fewer than six groups, and otherwise a single combined entry.
        /// </summary>
        private static void writeData(AuditType auditType, bool reverse)
        {
            List<string> auditLst;
            List<string> keyLst;
            Dictionary<string, string[]> dictLst;
            switch (auditType)
            {
                case AuditType.SPCData:
                case AuditType.DMSData:
                    auditLst = data;
                    keyLst = keyD;
                    dictLst = dData;
                    break;
                case AuditType.SPCNote:
                case AuditType.DMSNote:
                    auditLst = note;
                    keyLst = keyN;
                    dictLst = dNote;
                    break;
                case AuditType.SPCStandard:
                case AuditType.DMSStandard:
                    auditLst = std;
                    keyLst = keyS;
                    dictLst = dStd;
                    break;
                case AuditType.DMSProcess:
                    auditLst = prc;
                    keyLst = keyP;
                    dictLst = dProc;
                    break;
                default:
                    auditLst = new List<string>();
                    keyLst = new List<string>();
                    dictLst = new Dictionary<string, string[]>();
                    break;
            }
            if (auditLst.Count > 0)
            {
                // showtime is passed to StrToDateI for every date put into keys and reasons.
                int showTime = Main.Config().GetInt(CfgItem.showtime);
                if (auditLst.Count <= 5)
                {
                    if (reverse)
                    {
                        for (int i = auditLst.Count - 1; i >= 0; i--)
                        {
                            string key = auditKey(keyLst[i], auditType, showTime);
                            if (key.Length > 0) // protect against no longer unique keys for audit trail
                                Main.Audit().WriteDelete(auditType, Main.User().UserValue(UserItem.ID), Main.User().UserValue(UserItem.Code), Main.DB.AuditTableName,
                                    key, auditLst[i]);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < auditLst.Count; i++)
                        {
                            string key = auditKey(keyLst[i], auditType, showTime);
                            if (key.Length > 0) // protect against no longer unique keys for audit trail
                                Main.Audit().WriteDelete(auditType, Main.User().UserValue(UserItem.ID), Main.User().UserValue(UserItem.Code), Main.DB.AuditTableName,
                                    key, auditLst[i]);
                        }
                    }
                }
                else
                {
                    // Groups are written in sorted key order, which means by part number text and
                    // then process, or in the reverse order.
                    List<string> keyL = new List<string>();
                    foreach (string str in dictLst.Keys)
                    {
                        keyL.Add(str);
                    }
                    keyL.Sort();
                    if (reverse)
                        keyL.Reverse();
                    string key, reason;
                    // Example: 10 rows deleted across 3 parts give 3 groups, so three entries are
                    // written; 7 groups would fold into one entry.
                    if (dictLst.Count < 6)
                    {
                        foreach (string str in keyL)
                        {
                            reason = string.Empty;
                            var vals = dictLst[str];
                            string count = vals[0];
                            string first = vals[1];

                            // Group keys carry no date part, so they are formatted with the
                            // standard type: quoted parts for DMS and the bare part number for
                            // SPC.
                            if (auditType == AuditType.SPCData || auditType == AuditType.SPCNote)
                                key = auditKey(str, AuditType.SPCStandard, showTime);
                            else
                                key = auditKey(str, AuditType.DMSStandard, showTime);

                            // A group of one record adds its date to the key and uses the XML
                            // stored for that record as the reason.
                            if (count == "1")
                            {
                                key = key + "," + DRANERELStrings.StrToDateI(first, showTime);
                                reason = vals[3];
                            }
                            else
                            {
                                string last = vals[2];
                                reason = count + " records between " + DRANERELStrings.StrToDateI(first, showTime) + " and " + DRANERELStrings.StrToDateI(last, showTime);
                            }
                            Main.Audit().WriteDelete(auditType, Main.User().UserValue(UserItem.ID), Main.User().UserValue(UserItem.Code), Main.DB.AuditTableName,
                                key, reason);
                        }
                    }
                    else
                    {
                        reason = string.Empty;
                        foreach (string str in keyL)
                        {
                            if (reason.Length > 0)
                                reason += ", ";
                            var vals = dictLst[str];
                            string count = vals[0];
                            string first = vals[1];
                            string last = vals[2];

                            if (auditType == AuditType.SPCData || auditType == AuditType.SPCNote)
                                reason += auditKey(str, AuditType.SPCStandard, showTime) + ": ";
                            else
                                reason += auditKey(str, AuditType.DMSStandard, showTime) + ": ";

                            // The count is compared as text: "1" and "2" get their own wording,
                            // and any other count is shown as a range.
                            switch (count)
                            {
                                case "1":
                                    reason += "1 record - " + DRANERELStrings.StrToDateI(first, showTime);
                                    break;
                                case "2":
                                    reason += "2 records - " + DRANERELStrings.StrToDateI(first, showTime) + " and " + DRANERELStrings.StrToDateI(last, showTime);
                                    break;
                                default:
                                    reason += count.ToString() + " records between " + DRANERELStrings.StrToDateI(first, showTime) + " and " + DRANERELStrings.StrToDateI(last, showTime);
                                    break;
                            }
                        }
                        key = string.Empty;

                        // WriteAudit calls writeData only with data and note types, and each of
                        // those has a label here.
                        switch (auditType)
                        {
                            case AuditType.DMSData:
                                key = "Multiple DMS Data";
                                break;
                            case AuditType.DMSNote:
                                key = "Multiple DMS Notes";
                                break;
                            case AuditType.SPCData:
                                key = "Multiple SPC Data";
                                break;
                            case AuditType.SPCNote:
                                key = "Multiple SPC Notes";
                                break;
                        }
                        Main.Audit().WriteDelete(auditType, Main.User().UserValue(UserItem.ID), Main.User().UserValue(UserItem.Code), Main.DB.AuditTableName, 
                            key, reason);
                    }
                }
            }
        }

        /// <summary>
        /// Turns a tab-separated queue key into the text stored as the audit key. SPC standards and
        /// processes pass through unchanged, while the other types quote their parts and format the
        /// trailing date with StrToDateI. A key with fewer tab parts than its type needs gives an
        /// empty string; per-record writers skip it, but summary lists append it as empty text.
        /// </summary>
        private static string auditKey(string key, AuditType auditType, int showTime)
        {
            string[] vals;
            switch (auditType)
            {
                case AuditType.SPCStandard:
                case AuditType.DMSProcess:
                    return key;
                case AuditType.DMSStandard:
                    vals = key.Split('\t');
                    if (vals.Length > 1)
                        return "\"" + vals[0].Trim() + "\",\"\"" + vals[1].Trim() + "\"";
                    break;
                case AuditType.SPCData:
                case AuditType.SPCNote:
                    vals = key.Split('\t');
                    if (vals.Length > 1)
                        return "\"" + vals[0].Trim() + "\"," + DRANERELStrings.StrToDateI(vals[1], showTime);
                    break;
                case AuditType.DMSData:
                case AuditType.DMSNote:
                    vals = key.Split('\t');
                    if (vals.Length > 2)
                        return "\"" + vals[0].Trim() + "\",\"\"" + vals[1].Trim() + "\"," + DRANERELStrings.StrToDateI(vals[2], showTime);
                    break;
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds one WHERE condition per row that matches it by part number and date, plus process
        /// for DMS, and stores the conditions in slow, replacing earlier ones. Part number and
        /// process go through FixQuotes, and the date is inserted from the row value's ToString().
        /// </summary>
        internal static void SaveKeys(DataTable dt, bool spc)
        {
            slow = new List<string>();
            if (spc)
            {
                string partNo = VDataColumn.PARTNO.ToString(), dateTime = VDataColumn.DATETIME.ToString();
                foreach (DataRow dr in dt.Rows)
                    slow.Add(partNo + " = '" + Main.ADO().FixQuotes(dr[partNo].ToString().Trim()) + "' AND " + dateTime + " = '" + dr[dateTime].ToString() + "'");
            }
            else
            {
                string partNo = DDataColumn.PARTNO.ToString(), process = DDataColumn.PROCESS.ToString(), dateTime = DDataColumn.DATETIME.ToString();
                foreach (DataRow dr in dt.Rows)
                    slow.Add(partNo + " = '" + Main.ADO().FixQuotes(dr[partNo].ToString().Trim()) + "' AND " 
                        + process + " = '" + Main.ADO().FixQuotes(dr[process].ToString().Trim()) + "' AND " 
                        + dateTime + " = '" + dr[dateTime].ToString() + "'");
            }
        }

        /// <summary>
        /// Uses the same two modes as writeStd, over prc and keyP. DMSProcess keys pass through
        /// auditKey unchanged, so a per-record key is empty only when the process name is.
        /// </summary>
        private static void writeProc(AuditType auditType, bool reverse)
        {
            if (prc.Count > 0)
            {
                string key;
                if (prc.Count <= 5)
                {
                    if (reverse)
                    {
                        for (int i = prc.Count - 1; i >= 0; i--)
                        {
                            // Entries are paired by index with keyP, which SetAuditInfo fills
                            // with the bare process name.
                            key = auditKey(keyP[i], auditType, 0);
                            if (key.Length > 0)
                                Main.Audit().WriteDelete(auditType, Main.User().UserValue(UserItem.ID), Main.User().UserValue(UserItem.Code), Main.DB.AuditTableName,
                                    key, prc[i]);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < prc.Count; i++)
                        {
                            key = auditKey(keyP[i], auditType, 0);
                            if (key.Length > 0)
                                Main.Audit().WriteDelete(auditType, Main.User().UserValue(UserItem.ID), Main.User().UserValue(UserItem.Code), Main.DB.AuditTableName,
                                    key, prc[i]);
                        }
                    }
                }
                else
                {
                    string reason = string.Empty;
                    if (reverse)
                    {
                        for (int i = keyP.Count - 1; i >= 0; i--)
                        {
                            if (reason.Length > 0)
                                reason += ", ";
                            reason += auditKey(keyP[i], auditType, 0);
                        }
                    }
                    else
                    {
                        for (int i = 0; i < keyP.Count; i++)
                        {
                            if (reason.Length > 0)
                                reason += ", ";
                            reason += auditKey(keyP[i], auditType, 0);
                        }
                    }
                    // The summary key is "Multiple DMS " followed by the configured process label
                    // text.
                    key = "Multiple DMS " + Main.Config().GetStr(CfgItem.proclabel);
                    Main.Audit().WriteDelete(auditType, Main.User().UserValue(UserItem.ID), Main.User().UserValue(UserItem.Code), Main.DB.AuditTableName,
                        key, reason);
                }
            }
        }
    }
    #endregion

    #region CleanupDMS
    public class CleanupDMS : Cleanup
    {
        /// <summary>
        /// Deletes one DMS data row named by its part number, process and date, then its notes,
        /// queuing audit records as it goes. first opens a new audit batch and last writes it. When
        /// any of the three keys is missing, nothing is deleted, no batch is opened or written, and
        /// false is returned.
        /// </summary>
        public static bool DeletePN(Dictionary<string, string> keys, bool first, bool last)
        {
            // this method deletes one data record identified by partno, process, and datetime
            string pnCol = DDataColumn.PARTNO.ToString(), procCol = DDataColumn.PROCESS.ToString(), dateCol = DDataColumn.DATETIME.ToString();
            bool rc = false;
            if (keys.ContainsKey(pnCol) && keys.ContainsKey(procCol) && keys.ContainsKey(dateCol))
            {
                if (first)
                    InitAudit();
                // The aux table uses its own column names with an AUX suffix for the same three
                // values.
                string dbWhere = pnCol + " = '" + Main.ADO().FixQuotes(keys[pnCol]) + "' And " + procCol + " = '" + Main.ADO().FixQuotes(keys[procCol]) + "' And DATETIME = '" + Main.ADO().FixQuotes(keys[dateCol]) + "'";
                string dbAuxWhere = "PARTNOAUX = '" + Main.ADO().FixQuotes(keys[pnCol]) + "' And PROCESSAUX = '" + Main.ADO().FixQuotes(keys[procCol]) + "' And DATETIMEAUX = '" + Main.ADO().FixQuotes(keys[dateCol]) + "'";
                rc = deleteData(dbWhere, dbAuxWhere, false);
                // Notes are deleted only when the data row delete reported success.
                if (rc)
                    deleteNote(dbWhere);
                if (last)
                    WriteAudit(false, false);
            }
            return rc;
        }

        /// <summary>
        /// Deletes the data rows matching where and their aux rows matching whereAux, returning
        /// true when the delete call yields a number above zero. When the rows are read first, the
        /// read uses a left join with the aux table, so aux columns and event descriptions become
        /// part of what gets audited.
        /// </summary>
        private static bool deleteData(string where, string whereAux, bool savePN)
        {
            bool rc = false;
            HSIADO ado = Main.ADO();
            string table = Main.Config().GetTable(TableName.DMSDataTable), auxTable = Main.Config().GetTable(TableName.DMSAuxTable);
            string tableJoin = table + " LEFT OUTER JOIN " + auxTable + " ON " + table + ".PARTNO = " + auxTable + ".PARTNOAUX AND " + table + ".PROCESS = " + auxTable + ".PROCESSAUX AND " + table + ".DATETIME = " + auxTable + ".DATETIMEAUX";
            bool getAudit = Main.Config().GetBool(CfgItem.auditdata);
            DataTable dt = null;
            bool goAhead = true;
            // savePN forces the read even with auditing off, because SaveKeys needs the rows.
            if (getAudit | savePN)
            {
                string defTable = Main.Config().GetTable(TableName.DMSDefectsTable);
                dt = ado.GetDataTable("Select * From " + tableJoin + " Where " + where);
                dt = ado.AddDMSEventDescription(defTable, dt);
                // With no rows, GetAuditInfo would fail on row 0, so it and SaveKeys are skipped,
                // but the delete still runs.
                goAhead = dt.Rows.Count > 0;
            }
            string pn = string.Empty, proc = string.Empty;
            int count = 0;
            string first = string.Empty, last = string.Empty;
            List<string> xml = null, dates = null;
            if (getAudit & goAhead)
                GetAuditInfo(AuditType.DMSData, dt, out pn, out proc, out count, out first, out last, out xml, out dates);
            if (savePN && goAhead)
                SaveKeys(dt, false);
            string sql = "Delete From " + table + " Where " + where;
            object[] p = { ado, sql };
            // A null result converts to 0 and counts as failure.
            rc = Convert.ToInt64(Portal.PortalMethod(PortalType.DMS, "stxyf", p)) > 0;
            if (rc)
            {
                // The aux delete runs only after the main delete succeeds; its result is not
                // checked and does not change rc.
                sql = "Delete From " + auxTable + " Where " + whereAux;
                object[] o = { ado, sql };
                Portal.PortalMethod(PortalType.DMS, "sburh", o);
                // Queuing after the delete limits the audit to rows that were actually removed.
                if (getAudit && goAhead)
                    SetAuditInfo(AuditType.DMSData, pn, proc, count, first, last, xml, dates);
            }
            return rc;
        }

        /// <summary>
        /// Follows the same read, delete, then queue pattern as deleteData for the note table,
        /// without aux rows, and is audited under the same auditdata setting.
        /// </summary>
        private static bool deleteNote(string where)
        {
            bool rc = false;
            HSIADO ado = Main.ADO();
            string table = Main.Config().GetTable(TableName.DMSNoteTable);
            bool getAudit = Main.Config().GetBool(CfgItem.auditdata);
            DataTable dt = null;
            bool goAhead = true;
            if (getAudit)
            {
                dt = ado.GetDataTable("Select * from " + table + " Where " + where);
                goAhead = dt.Rows.Count > 0;
            }
            string pn = string.Empty, proc = string.Empty;
            int count = 0;
            string first = string.Empty, last = string.Empty;
            List<string> xml = null, dates = null;
            if (getAudit & goAhead)
                GetAuditInfo(AuditType.DMSNote, dt, out pn, out proc, out count, out first, out last, out xml, out dates);

            string sql = "Delete From " + table + " Where " + where;
            object[] p = { ado, sql };
            rc = Convert.ToInt64(Portal.PortalMethod(PortalType.DMS, "nsbej", p)) > 0;

            if ((rc) && (getAudit && goAhead))
                SetAuditInfo(AuditType.DMSNote, pn, proc, count, first, last, xml, dates);
            return rc;
        }

        /// <summary>
        /// Deletes the standard for a part and process and, when delData is set, all its data rows,
        /// their aux rows and its notes. Data and notes are touched only after the standard delete
        /// succeeds, and the audit batch is written when last is set whatever rc is.
        /// </summary>
        internal static bool DeleteStd(string part, string proc, bool delData, bool first, bool last)
        {
            // delete one standard and data and notes
            if (first)
                InitAudit();
            // The same filter serves the standard, data and note tables, so rows for every date of
            // that part and process match.
            string std = "PARTNO = '" + Main.ADO().FixQuotes(part) + "' AND PROCESS = '" + Main.ADO().FixQuotes(proc) + "'";
            bool rc = deleteStd(std);
            if (rc)
            {
                string dbAuxWhere = "PARTNOAUX = '" + Main.ADO().FixQuotes(part) + "' And PROCESSAUX = '" + Main.ADO().FixQuotes(proc) + "'";
                if (delData)
                {
                    if (deleteData(std, dbAuxWhere, false))
                        deleteNote(std);
                }
                DRANERELPriority.DeleteItem(Main.ADO(), Main.Config(), part, proc, false);  // don't worry about rc value
            }
            if (last)
                WriteAudit(false, false);
            return rc;
        }

        /// <summary>
        /// Audited under the auditstd setting; otherwise follows the same read, delete, then queue
        /// pattern as deleteData.
        /// </summary>
        private static bool deleteStd(string where)
        {
            bool rc = false;
            HSIADO ado = Main.ADO();
            string table = Main.Config().GetTable(TableName.DMSStandardTable);
            bool getAudit = Main.Config().GetBool(CfgItem.auditstd);
            DataTable dt = null;
            bool goAhead = true;
            if (getAudit)
            {
                dt = ado.GetDataTable("Select * From " + table + " Where " + where);
                goAhead = dt.Rows.Count > 0;
            }
            string pn = string.Empty, proc = string.Empty;
            int count = 0;
            string first = string.Empty, last = string.Empty;
            List<string> xml = null, dates = null;
            if (getAudit & goAhead)
                GetAuditInfo(AuditType.DMSStandard, dt, out pn, out proc, out count, out first, out last, out xml, out dates);

            string sql = "Delete From " + table + " Where " + where;
            object[] p = { ado, sql };
            rc = Convert.ToInt64(Portal.PortalMethod(PortalType.DMS, "stxyf", p)) > 0;

            if ((rc) && (getAudit && goAhead))
                SetAuditInfo(AuditType.DMSStandard, pn, proc, count, first, last, xml, dates);
            return rc;
        }

        /// <summary>
        /// Deletes a process row and, on success, clears its defect list. The order matters:
        /// deleteProc reads the defect labels into the audit XML before ClearProcessDefects removes
        /// them.
        /// </summary>
        internal static bool DeleteProcess(string proc, bool first, bool last)
        {
            // delete one process
            if (first)
                InitAudit();
            string std = "PROCESS = '" + Main.ADO().FixQuotes(proc) + "'";
            bool rc = deleteProc(std);
            if (rc)
            {
                DMSProcess.ClearProcessDefects(Main.ADO(), Main.Config(), proc);
            }
            if (last)
                WriteAudit(false, false);
            return rc;
        }

        /// <summary>
        /// Process deletions are audited under auditstd, like standards, and each row's audit XML
        /// includes its defect labels.
        /// </summary>
        private static bool deleteProc(string where)
        {
            bool rc = false;
            HSIADO ado = Main.ADO();
            string table = Main.Config().GetTable(TableName.DMSProcessTable);
            bool getAudit = Main.Config().GetBool(CfgItem.auditstd);
            DataTable dt = null;
            bool goAhead = true;
            if (getAudit)
            {
                dt = ado.GetDataTable("Select * From " + table + " Where " + where);
                goAhead = dt.Rows.Count > 0;
            }
            string pn = string.Empty, proc = string.Empty;
            int count = 0;
            string first = string.Empty, last = string.Empty;
            List<string> xml = null, dates = null;
            if (getAudit & goAhead)
                GetAuditInfo(AuditType.DMSProcess, dt, out pn, out proc, out count, out first, out last, out xml, out dates);

            string sql = "Delete From " + table + " Where " + where;
            object[] p = { ado, sql };
            rc = Convert.ToInt64(Portal.PortalMethod(PortalType.DMS, "iuwon", p)) > 0;

            if ((rc) && (getAudit && goAhead))
                SetAuditInfo(AuditType.DMSProcess, pn, proc, count, first, last, xml, dates);
            return rc;
        }
    }
    #endregion
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using JalleRio.Retrieval;
using Newtonsoft.Json;
using JalleRio.Retrieval.Data.Models;

namespace JalleRio
{
    public static class DMSProcess
    {
        public struct ProcInfo
        {
            /// <summary>Process name</summary>
            [JsonProperty(PropertyName = "process")]
            public String Process;
        }

        public struct StdInfo
        {
            /// <summary>part number</summary>
            [JsonProperty(PropertyName = "partnumber")]
            public String PartNumber;
            /// <summary>Process name</summary>
            [JsonProperty(PropertyName = "process")]
            public String Process;
        }


        #region processDefectBuilder
        public static List<string> getAllPartnosForProc(HSIADO ado, HSICfg cfg, string proc)
        {
            string selectSQL = "Select PARTNO From "
                + cfg.GetTable(TableName.Dstds)
                + " Where PROCESS='" + ado.FixQuotes(proc)
                + "' ORDER BY PARTNO";
            DataTable dt = ado.GetDataTable(selectSQL);
            List<string> retval = new List<string>();
            if (dt.Rows.Count > 0)
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    string holder = dt.Rows[i]["PARTNO"].ToString().Trim();
                    retval.Add(holder);
                }
            }

            return retval;
        }


        /// <summary>
        /// Simplified version of GetDefectIDsForProcess
        /// </summary>
        /// <param name="ado"></param>
        /// <param name="cfg"></param>
        /// <param name="proc"></param>
        /// <returns></returns>
        public static List<string> GetDefectLabelsForProcess(HSIADO ado, HSICfg cfg, string proc)
        {
            return GetDefectsForProcess(ado, cfg, proc).Select(x => x.Description).ToList();
        }


        /// <summary>
        /// Returns all defect ids associated with a provided process
        /// </summary>
        /// <param name="ado">adodb</param>
        /// <param name="cfg">config object</param>
        /// <param name="proc">process name</param>
        /// <returns></returns>
        public static List<int> GetDefectIDsForProcess(HSIADO ado, HSICfg cfg, string proc)
        {
            var defectTbl = cfg.GetTable(TableName.Dprocdl);
            var retval = new List<int>();

            if (defectTbl.Length > 0)
            {
                bool dlPosExists = DLPosExists(ado, cfg);

                // DLPOS holds the order in which the rows were entered. When the column is
                // missing, rows come back in whatever order the database returns them.
                var selectSql = "Select * from " + defectTbl + " WHERE PROCESS='" + ado.FixQuotes(proc) + "'" + (dlPosExists ? " ORDER BY DLPOS" : "");

                var dt = ado.GetDataTable(selectSql);
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow dr in dt.Rows)
                    {
                        // Each row holds up to twenty defect slots, DEFECT1 to DEFECT20. A zero
                        // marks an empty slot, and a value that does not parse as an int is
                        // skipped, so rows may be partly filled.
                        for (int j = 1; j < 21; j++)
                        {
                            string colname = "DEFECT" + j.ToString();
                            string val = dr[colname].ToString().Trim();
                            if (val != "0")
                            {
                                int ival;
                                if (int.TryParse(val, out ival))
                                {
                                    retval.Add(ival);
                                }

                            }
                        }
                    }
                }
            }

            return retval;
        }


        /// <summary>
        /// Returns a list of <see cref="DMDLEntry"/> for a given process
        /// </summary>
        /// <param name="ado"></param>
        /// <param name="cfg"></param>
        /// <param name="proc"></param>
        /// <returns></returns>
        public static List<DMDLEntry> GetDefectsForProcess(HSIADO ado, HSICfg cfg, string proc)
        {
            var dman = new DMDLManager(ado, cfg);
            var cache = dman.GetCache();

            // Ids with no entry in the defect cache are dropped without notice, so the result can
            // be shorter than the stored id list.
            return GetDefectIDsForProcess(ado, cfg, proc).Where(defectid => cache.ContainsId(defectid))
                .Select(defectid => cache[defectid])
                .ToList();
        }


        /// <summary>
        /// Clears a process's defects and sets the provided defect ids for it
        /// </summary>
        /// <param name="ado"></param>
        /// <param name="cfg"></param>
        /// <param name="process"></param>
        /// <param name="defectIDs"></param>
        public static void SetProcessDefects(HSIADO ado, HSICfg cfg, string process, IEnumerable<int> defectIDs)
        {
            // The delete runs first so the new rows replace the old ones and are not merged with
            // them.
            ClearProcessDefects(ado, cfg, process);

            // determine whether the db supports DLPOS in DPROCDL. The DLPOS represents the order in which
            // defects were originally entered for a process. If this doesn't exist, the defects are simply sorted in
            // alphabetical order
            int pos = DLPosExists(ado, cfg) ? 1 : 0;

            var defectTbl = cfg.GetTable(TableName.Dprocdl);

            var idList = defectIDs.ToList();

            // insert each record
            while (idList.Count > 0)
            {
                string qry = "Insert Into " + defectTbl + " Values(";

                // defect values
                qry = qry + "'" + ado.FixQuotes(process) + "'";                
                for (var i = 0; i < 20; ++i)
                {
                    qry = qry + "," + (idList.Count > 0 ? idList[0].ToString() : "0");
                    if (idList.Count > 0)
                        idList.RemoveAt(0);
                }

                // position (if supported)
                if (pos > 0)
                {
                    qry = qry + "," + pos.ToString();
                    ++pos;
                }

                qry += ")";

                ado.ExecuteSQL(qry);
            }
        }


        /// <summary>
        /// Remove all defects saved for a given process
        /// </summary>
        /// <param name="ado"></param>
        /// <param name="cfg"></param>
        /// <param name="process"></param>
        /// <returns></returns>
        public static bool ClearProcessDefects(HSIADO ado, HSICfg cfg, string process)
        {
            string defectTbl = cfg.GetTable(TableName.Dprocdl);
            string deleteSql = String.Format("Delete From {0} Where PROCESS = '{1}'", cfg.GetTable(TableName.Dprocdl), ado.FixQuotes(process));
            return ado.ExecuteSQL(deleteSql) > 0;
        }


        /// <summary>
        /// determines whether the defect table has a "DLPOS" column that can be used to store the order the defects were entered
        /// for a process
        /// </summary>
        /// <param name="ado"></param>
        /// <param name="cfg"></param>
        /// <returns></returns>
        private static bool DLPosExists(HSIADO ado, HSICfg cfg)
        {            
            string tblName = cfg.GetTable(TableName.Dprocdl);
            string qry = "Select * From " + tblName + " Where 0 = 1";

            DataTable dt = ado.GetDataTable(qry);
            if (dt.Columns.Contains("DLPOS"))
                return true;
            return false;
        }


        /// <summary>
        /// copies all defects from one process to another
        /// </summary>
        /// <param name="ado"></param>
        /// <param name="cfg"></param>
        /// <param name="oldProc"></param>
        /// <param name="newProc"></param>
        /// <returns></returns>
        public static bool duplicateProcessDefects(HSIADO ado, HSICfg cfg, string oldProc, string newProc)
        {
            DataTable dt;
            string tblName = cfg.GetTable(TableName.Dprocdl);
            string qry = "Select * From " + tblName + " Where PROCESS='" + ado.FixQuotes(oldProc) + "'";
            // see if the old process has any defects currently
            dt = ado.GetDataTable(qry);
            // Returns false when the source process has no defect rows. In that case the target
            // process's existing rows are left alone.
            if (dt.Rows.Count < 1) return false;

            // make a list of the statements to duplicate with the new process
            List<string> stmts = new List<string>();
            // All insert statements are built before the delete runs, so if oldProc and newProc
            // name the same process its rows are still read before they are removed.
            foreach (DataRow dr in dt.Rows)
            {
                stmts.Add(
                    buildDPROCDLInsertStatement(ado, tblName, newProc, dr, dt.Columns.Contains("DLPOS")));
            }
            // delete existing dprocdl records for the new process - don't care if this fails
            ado.ExecuteSQL("Delete From " + tblName + " Where PROCESS='" + ado.FixQuotes(newProc) + "'");
            foreach (string ins in stmts)
            {
                // Stops at the first insert that affects no rows. Rows already inserted stay in
                // place and the old rows of the target are already gone.
                if (ado.ExecuteSQL(ins) < 1) return false;
            }
            return true;
        }

        private static string buildDPROCDLInsertStatement(HSIADO ado, string dprocTable, string newProc, DataRow dr, bool hasDLPOS)
        {
            string qry = "INSERT into " + dprocTable + " VALUES ('" + ado.FixQuotes(newProc) + "', ";
            // Slots 1 to 19 are copied as the raw stored text, each followed by a comma, and
            // DEFECT20 is appended last with no trailing comma. The values are assumed to be
            // numeric, and the column order must match the table.
            for (int i = 1; i < 20; i++)
            {
                string hold = dr["DEFECT" + i.ToString()].ToString().Trim();
                qry = qry + hold + ", ";
            }
            string last = dr["DEFECT20"].ToString().Trim();
            qry = qry + last;
            if (hasDLPOS)
            {
                // An empty DLPOS is written as 0 so the VALUES list keeps the same number of
                // columns as the table.
                if (dr["DLPOS"].ToString().Trim().Length < 1) qry += ", 0";
                else
                    qry = qry + ", " + dr["DLPOS"].ToString().Trim();
            }
            qry += ")";
            return qry;
        }
        #endregion


        public static IEnumerable<StdInfo> getAllStds(HSIADO ado, HSICfg cfg, string process, string search)
        {
            if (string.IsNullOrEmpty(search))
                search = "";
            if (string.IsNullOrEmpty(process))
                process = "";
            // An empty search gives LIKE '%%', which matches every part number. An empty process
            // adds no process filter.
            string where = "UPPER(" + DStdItem.PARTNO + ") Like '%" + ado.FixQuotes(search.Trim().ToUpper()) + "%'"; 
            if (!string.IsNullOrEmpty(process))
                where += " And " + DStdItem.PROCESS + "='" + ado.FixQuotes(process) + "'";

            using (DbConnection conn = ado.GetConnection())
            using (IDataReader reader = ado.GetDataReader(conn, 
                DStdItem.PROCESS + ", " + DStdItem.PARTNO, cfg.GetTable(TableName.Dstds), where, DStdItem.PARTNO.ToString()))
            {
                // loop through all
                while (reader.Read())
                {
                    var proc = reader[0].ToString().Trim();
                    var part = reader[1].ToString().Trim();
                    // This is an iterator, so the connection and reader stay open until
                    // enumeration finishes or the enumerator is disposed.
                    yield return new StdInfo() { Process = proc, PartNumber = part };
                }
            }
        }


        public static IEnumerable<ProcInfo> getAllProcesses(HSIADO ado, HSICfg cfg, string search)
        {
            if (string.IsNullOrEmpty(search))
                search = "";

            using (DbConnection conn = ado.GetConnection())
            using (IDataReader reader = ado.GetDataReader(conn, 
                DStdItem.PROCESS.ToString(), cfg.GetTable(TableName.Dproc), "UPPER(" + DStdItem.PROCESS + ") Like '%" + ado.FixQuotes(search.Trim().ToUpper()) + "%'", DStdItem.PROCESS.ToString()))
            {
                while (reader.Read())
                {
                    var name = reader[0].ToString().Trim();
                    yield return new ProcInfo() { Process = name };
                }
            }
        }
    }


    /// <summary>
    /// Represents a standard within the dimension management system
    /// </summary>
    public class DMSStandard
    {
        /// <summary>
        /// name of std table in database
        /// </summary>
        private string stdTbl;
        /// <summary>
        /// name of proc table in database
        /// </summary>
        private string procTbl;
        /// <summary>
        /// adodb object for making calls
        /// </summary>
        private HSIADO ado;
        /// <summary>
        /// config object
        /// </summary>
        private HSICfg cfg;
        /// <summary>
        /// in-memory storage of loaded data. Note that setting a value to this collection does not automatically
        /// update the field within the stored dms table. Fields must be saved via the StoreStandard function
        /// </summary>
        private Dictionary<DStdItem, object> data = new Dictionary<DStdItem, object>();


        /// <summary>
        /// If true (default), StoreStandard function will write standard information to the db.
        /// </summary>
        public bool storeStd = true;
        /// <summary>
        /// If true (default), StoreStandard function will write the process information to the db.
        /// </summary>
        public bool storeProc = true;
        /// <summary>
        /// determines whether we are using yield mode. If this is true, yield values are stored in the
        /// gate fields as negative numbers
        /// </summary>
        private bool yieldMode = false;

        public DMSStandard() { }

        /// <summary>
        /// creates a standard with no data loaded. If isProcess is true, only the process information is stored.
        /// </summary>
        /// <param name="isProcess"></param>
        public DMSStandard(HSIADO hsiAdo, HSICfg hsiCfg, bool isProcess = false)
        {
            ado = hsiAdo;
            cfg = hsiCfg;
            storeStd = !isProcess;
            stdTbl = cfg.GetTable(TableName.Dstds);
            procTbl = cfg.GetTable(TableName.Dproc);
        }


        /// <summary>
        /// standard constructor for both an std and process.
        /// </summary>
        /// <param name="proc"></param>
        public DMSStandard(HSIADO hsiAdo, HSICfg hsiCfg, string partNo, string proc)
        {
            ado = hsiAdo;
            cfg = hsiCfg;
            stdTbl = cfg.GetTable(TableName.Dstds);
            procTbl = cfg.GetTable(TableName.Dproc);
            PartNo = (partNo ?? "");
            // Only a single, case-insensitive match is loaded. When there are no rows or more than
            // one, the object keeps only the given part number and process.
            Process = (proc ?? "");
            // The process row is not written by StoreStandard from this object, because no process
            // fields are loaded here.
            storeProc = false;
            string query = String.Format("Select * from {0} Where UPPER({1}) = '{2}' And UPPER({3}) = '{4}'",
                stdTbl,
                DStdItem.PARTNO.ToString(),
                ado.FixQuotes(PartNo).ToUpper(),
                DStdItem.PROCESS.ToString(),
                ado.FixQuotes(Process).ToUpper());
            DataTable dt = ado.GetDataTable(query);
            if (dt.Rows.Count == 1) // standard found
            {
                DataRow dr = dt.Rows[0];
                PartNo = dr[DStdItem.PARTNO.ToString()].ToString().Trim();
                Process = dr[DStdItem.PROCESS.ToString()].ToString().Trim();
                SampleSize = System.Convert.ToDouble(dr[DStdItem.SSIZE.ToString()]);
                NCUCost = Convert.ToDouble(dr[DStdItem.NCUCOST.ToString()]);
                NumOpp = Convert.ToDouble(dr[DStdItem.NUMOPP.ToString()]);
                double lGate = Convert.ToDouble(dr[DStdItem.LGATE.ToString()]);
                double uGate = Convert.ToDouble(dr[DStdItem.UGATE.ToString()]);
                // A negative gate on either side marks a yield-mode row: the gates hold yields
                // stored negated, so they are flipped back into GoalYield and AcceptableYield and
                // both gates become the sentinel. For example LGATE -95 and UGATE -98 load as
                // AcceptableYield 95 and GoalYield 98. Sentinel values are never negated.
                if (lGate != ado.Sentinel() && lGate < 0 || uGate != ado.Sentinel() && uGate < 0)
                {
                    HighGate = ado.Sentinel();
                    LowGate = ado.Sentinel();
                    GoalYield = (uGate == ado.Sentinel()) ? uGate : uGate * -1.0;
                    AcceptableYield = (lGate == ado.Sentinel()) ? lGate : lGate * -1.0;
                    yieldMode = true;
                }
                else
                {
                    HighGate = uGate;
                    LowGate = lGate;
                    GoalYield = ado.Sentinel();
                    AcceptableYield = ado.Sentinel();
                }
            }
            
        }


        /// <summary>
        /// standard constructor for a process only
        /// </summary>
        /// <param name="proc"></param>
        public DMSStandard(HSIADO hsiAdo, HSICfg hsiCfg, string proc)
        {
            ado = hsiAdo;
            cfg = hsiCfg;
            stdTbl = cfg.GetTable(TableName.Dstds);
            procTbl = cfg.GetTable(TableName.Dproc);
            Process = (proc ?? "");
            storeStd = false;
            // This lookup is case-sensitive, unlike the part/process lookup above. Only an exact
            // single match loads the memo, the DPU date and the DPU value.
            string query = "Select * from " + procTbl + " Where " + DStdItem.PROCESS.ToString() + " = '" + ado.FixQuotes(proc) + "'";
            DataTable tbl = ado.GetDataTable(query);
            if (tbl.Rows.Count == 1) // process found
            {
                DataRow dr = tbl.Rows[0];
                Memo = dr[DStdItem.PROCMEMO.ToString()].ToString().Trim();
                DPUDate = dr[DStdItem.DPUDATE.ToString()].ToString().Trim();
                DPUValue = Convert.ToDouble(dr[DStdItem.DPUVAL.ToString()]);
            }
        }

        /// <summary>
        /// If true, this object was created without a database connection and will throw an exception
        /// when database operations are attempted. It is used for general purpose manipulation.
        /// </summary>
        public bool InMemoryOnly { get { return ado == null; } }

        #region value properties
        public string PartNo
        {
            get
            {
                return (data.ContainsKey(DStdItem.PARTNO) ? (string)data[DStdItem.PARTNO] : "");
            }
            set
            {
                data[DStdItem.PARTNO] = value;
            }
        }

        public string Process
        {
            get
            {
                return (data.ContainsKey(DStdItem.PROCESS) ? (string)data[DStdItem.PROCESS] : "");
            }
            set
            {
                data[DStdItem.PROCESS] = value;
            }
        }

        public string Memo
        {
            get
            {
                return (data.ContainsKey(DStdItem.PROCMEMO) ? (string)data[DStdItem.PROCMEMO] : "");
            }
            set
            {
                data[DStdItem.PROCMEMO] = value;
            }
        }

        public string DPUDate
        {
            get
            {
                return (data.ContainsKey(DStdItem.DPUDATE) ? (string)data[DStdItem.DPUDATE] : "");
            }
            set
            {
                data[DStdItem.DPUDATE] = value;
            }
        }

        public double DPUValue
        {
            get
            {
                return (data.ContainsKey(DStdItem.DPUVAL) ? (double)data[DStdItem.DPUVAL] : HSIMath.Sentinel());
            }
            set
            {
                // Negative values are ignored unless they are the sentinel, so the stored value
                // stays non-negative or the sentinel. This holds for every numeric setter that
                // uses this check.
                if (value >= 0 || HSIMath.IsSentinel(value)) data[DStdItem.DPUVAL] = value;
            }
        }

        public double LowGate
        {
            get
            {
                return (data.ContainsKey(DStdItem.LGATE) ? (double)data[DStdItem.LGATE] : HSIMath.Sentinel());
            }
            set
            {
                if (value >= 0 || HSIMath.IsSentinel(value)) data[DStdItem.LGATE] = value;
            }
        }

        public double HighGate
        {
            get
            {
                return (data.ContainsKey(DStdItem.UGATE) ? (double)data[DStdItem.UGATE] : HSIMath.Sentinel());
            }
            set
            {
                if (value >= 0 || HSIMath.IsSentinel(value)) data[DStdItem.UGATE] = value;
            }
        }

        /// <summary>
        /// determines how std data is stored. If true, the yield values are stored in the gate fields
        /// </summary>
        public bool YieldMode { get { return yieldMode; } set { yieldMode = value; } }

        public double GoalYield
        {
            get
            {
                return (data.ContainsKey(DStdItem.GYIELD) ? (double)data[DStdItem.GYIELD] : HSIMath.Sentinel());
            }
            set
            {
                if (value >= 0 || HSIMath.IsSentinel(value)) data[DStdItem.GYIELD] = value;
            }
        }

        public double AcceptableYield
        {
            get
            {
                return (data.ContainsKey(DStdItem.AYIELD) ? (double)data[DStdItem.AYIELD] : HSIMath.Sentinel());
            }
            set
            {
                if (value >= 0 || HSIMath.IsSentinel(value)) data[DStdItem.AYIELD] = value;
            }
        }

        public double NCUCost
        {
            get
            {
                return (data.ContainsKey(DStdItem.NCUCOST) ? (double)data[DStdItem.NCUCOST] : 0.0);
            }
            set
            {
                if (value >= 0) data[DStdItem.NCUCOST] = value;
            }
        }

        public double NumOpp
        {
            get
            {
                return (data.ContainsKey(DStdItem.NUMOPP) ? (double)data[DStdItem.NUMOPP] : 1.0);
            }
            set
            {
                // NumOpp must be strictly positive, and it reads as 1.0 when it has never been
                // set.
                if (value > 0) data[DStdItem.NUMOPP] = value;
            }
        }

        public double SampleSize
        {
            get
            {
                return (data.ContainsKey(DStdItem.SSIZE) ? (double)data[DStdItem.SSIZE] : HSIMath.Sentinel());
            }
            set
            {
                if (value >= 0 || HSIMath.IsSentinel(value)) data[DStdItem.SSIZE] = value;
            }
        }
        #endregion

        /// <summary>
        /// Store process and standard information to the database. Throws an exception if the
        /// standard was created for in-memory operations only.
        /// </summary>
        /// <returns>true if changes were actually made</returns>
        public bool StoreStandard()
        {
            if (InMemoryOnly)
                throw new System.InvalidOperationException("This standard was created for in-memory operations only, it cannot be used for storage calls.");
            bool procRes = false, stdRes = false;

            // must at least have the process name before second part of if statement
            if (data.ContainsKey(DStdItem.PROCESS) && data[DStdItem.PROCESS].ToString().Length > 0)
            {
                if (storeProc)
                {
                    // build where statement for checking process existence
                    string procWhere = DMSDataField.PROCESS + " = '" + ado.FixQuotes(data[DStdItem.PROCESS].ToString()) + "'";
                    // The existence check is case-sensitive even though the constructors match
                    // case-insensitively.
                    if (ado.ExecuteCount(DStdItem.PROCESS.ToString(), procTbl, procWhere) == 0) // process doesn't exist - insert it
                    {
                        // The VALUES order is the process name, memo, DPU value, then DPU date. It
                        // must follow the column order of the process table.
                        string procInsert = "Insert Into " + procTbl + " Values('" + ado.FixQuotes(data[DStdItem.PROCESS].ToString()) + "'";
                        if (data.ContainsKey(DStdItem.PROCMEMO))
                        {
                            procInsert = procInsert + ",'" + ado.FixQuotes(data[DStdItem.PROCMEMO].ToString()) + "'";
                        }
                        else
                            procInsert += ",''";
                        if (data.ContainsKey(DStdItem.DPUVAL))
                        {
                            procInsert = procInsert + "," + Convert.ToString(data[DStdItem.DPUVAL], CultureInfo.InvariantCulture);
                        }
                        else
                            procInsert = procInsert + "," + HSIMath.Sentinel().ToString(CultureInfo.InvariantCulture);
                        if (data.ContainsKey(DStdItem.DPUDATE))
                        {
                            procInsert = procInsert + ",'" + ado.FixQuotes(data[DStdItem.DPUDATE].ToString()) + "'";
                        }
                        else
                            procInsert += ",''";
                        procInsert += ")";
                        // fix up empty strings if needed
                        if (ado.DBType() == DatabaseProviders.Oracle)
                        {
                            procInsert = ado.SpaceForEmptyStrings(procInsert);
                        }
                        procRes = (ado.ExecuteSQL(procInsert) > 0);
                    }
                    else
                    {
                        string procUpdate = "Update " + procTbl + " Set " + DStdItem.PROCMEMO + " = ";
                        procUpdate += (data.ContainsKey(DStdItem.PROCMEMO) ? ("'" + ado.FixQuotes(data[DStdItem.PROCMEMO].ToString()) + "'") : "''");
                        procUpdate = procUpdate + ", " + DStdItem.DPUVAL + " = ";
                        procUpdate += (data.ContainsKey(DStdItem.DPUVAL) ? ado.FixQuotes(Convert.ToString(data[DStdItem.DPUVAL], CultureInfo.InvariantCulture)) : HSIMath.Sentinel().ToString(CultureInfo.InvariantCulture));
                        procUpdate = procUpdate + ", " + DStdItem.DPUDATE + " = ";
                        procUpdate += (data.ContainsKey(DStdItem.DPUDATE) ? "'" + ado.FixQuotes(data[DStdItem.DPUDATE].ToString()) + "'" : "''");
                        procUpdate = procUpdate + " Where " + procWhere;
                        // fix up empty strings if needed
                        if (ado.DBType() == DatabaseProviders.Oracle)
                        {
                            procUpdate = ado.SpaceForEmptyStrings(procUpdate);
                        }
                        procRes = (ado.ExecuteSQL(procUpdate) > 0);
                    }
                }
                // intialize undefined variables to sentinel
                if (storeStd)
                {
                    double ll = ado.Sentinel();
                    double ul = ado.Sentinel();

                    // the process must be stored for this to work
                    if (yieldMode)
                    {
                        if (data.ContainsKey(DStdItem.AYIELD))
                            ll = (double)data[DStdItem.AYIELD];
                        if (!HSIMath.IsSentinel(ll))
                            ll = -1 * ll;
                        if (data.ContainsKey(DStdItem.GYIELD))
                            ul = (double)data[DStdItem.GYIELD];
                        if (!HSIMath.IsSentinel(ul))
                            ul = -1 * ul;
                    }
                    else
                    {
                        if (data.ContainsKey(DStdItem.LGATE))
                            ll = (double)data[DStdItem.LGATE];
                        if (data.ContainsKey(DStdItem.UGATE))
                            ul = (double)data[DStdItem.UGATE];
                    }
                    // Partnumber cannot be null
                    string part = string.Empty;
                    if (data.ContainsKey(DStdItem.PARTNO))
                        part = ado.FixQuotes(data[DStdItem.PARTNO].ToString());
                    string stdWhere = DMSDataField.PARTNO + " = '" + part +
                        "' And " + DMSDataField.PROCESS + " = '" + ado.FixQuotes(data[DStdItem.PROCESS].ToString()) + "'";
                    if (ado.ExecuteCount(DStdItem.PROCESS.ToString(), stdTbl, stdWhere) == 0) // std doesn't exist - insert it
                    {
                        // The VALUES order is the part number, process, NCU cost, number of
                        // opportunities, sample size, lower limit, then upper limit. It must
                        // follow the column order of the standards table.
                        string stdInsert = "Insert Into " + stdTbl + " Values('" + part + "','" + ado.FixQuotes(data[DStdItem.PROCESS].ToString()) + "'";
                        if (data.ContainsKey(DStdItem.NCUCOST))
                        {
                            stdInsert = stdInsert + "," + Convert.ToString(data[DStdItem.NCUCOST], CultureInfo.InvariantCulture);
                        }
                        else
                            stdInsert = stdInsert + ",0";
                        if (data.ContainsKey(DStdItem.NUMOPP))
                        {
                            stdInsert = stdInsert + "," + Convert.ToString(data[DStdItem.NUMOPP], CultureInfo.InvariantCulture);
                        }
                        else
                            stdInsert = stdInsert + ",1";
                        if (data.ContainsKey(DStdItem.SSIZE))
                        {
                            stdInsert = stdInsert + "," + Convert.ToString(data[DStdItem.SSIZE], CultureInfo.InvariantCulture);
                        }
                        else
                            stdInsert = stdInsert + "," + HSIMath.Sentinel().ToString(CultureInfo.InvariantCulture);
                        stdInsert = stdInsert + "," + ll.ToString(CultureInfo.InvariantCulture);
                        stdInsert = stdInsert + "," + ul.ToString(CultureInfo.InvariantCulture);
                        stdInsert += ")";
                        // fix up empty strings if needed
                        if (ado.DBType() == DatabaseProviders.Oracle)
                        {
                            stdInsert = ado.SpaceForEmptyStrings(stdInsert);
                        }
                        stdRes = (ado.ExecuteSQL(stdInsert) > 0);
                    }
                    else
                    {
                        string stdUpdate = "Update " + stdTbl + " Set " + DStdItem.NCUCOST + " = ";
                        stdUpdate += (data.ContainsKey(DStdItem.NCUCOST) ? ado.FixQuotes(Convert.ToString(data[DStdItem.NCUCOST], CultureInfo.InvariantCulture)) : "0");
                        stdUpdate = stdUpdate + ", " + DStdItem.NUMOPP + " = ";
                        stdUpdate += (data.ContainsKey(DStdItem.NUMOPP) ? ado.FixQuotes(Convert.ToString(data[DStdItem.NUMOPP], CultureInfo.InvariantCulture)) : "1");
                        stdUpdate = stdUpdate + ", " + DStdItem.SSIZE + " = ";
                        stdUpdate += (data.ContainsKey(DStdItem.SSIZE) ? ado.FixQuotes(Convert.ToString(data[DStdItem.SSIZE], CultureInfo.InvariantCulture)) : HSIMath.Sentinel().ToString(CultureInfo.InvariantCulture));
                        stdUpdate = stdUpdate + ", " + DStdItem.LGATE + " = ";
                        stdUpdate += ado.FixQuotes(ll.ToString(CultureInfo.InvariantCulture));
                        stdUpdate = stdUpdate + ", " + DStdItem.UGATE + " = ";
                        stdUpdate += ado.FixQuotes(ul.ToString(CultureInfo.InvariantCulture));
                        stdUpdate = stdUpdate + " Where " + stdWhere;
                        // fix up empty strings if needed
                        if (ado.DBType() == DatabaseProviders.Oracle)
                        {
                            stdUpdate = ado.SpaceForEmptyStrings(stdUpdate);
                        }
                        stdRes = (ado.ExecuteSQL(stdUpdate) > 0);
                    }
                }
            }
            // Returns true if either write affected a row. Any failure detail can be read through
            // TryGetAdoError.
            return (stdRes || procRes);
        }





        /// <summary>
        /// Returns a list all part/process keys
        /// </summary>
        /// <param name="ado"></param>
        /// <param name="cfg"></param>
        /// <returns></returns>
        public static IEnumerable<DMSPartProcKey> List(HSIADO ado, HSICfg cfg)
        {
            string stdTable = cfg.GetTable(TableName.Dstds);

            string selectSql = String.Format("Select PARTNO, PROCESS From {0}", stdTable);

            using (DbConnection conn = ado.GetConnection())
            using (IDataReader reader = ado.GetDataReader(conn, selectSql))
            {
                while (reader.Read())
                {
                    string partno = reader[0].ToString().Trim();
                    string process = reader[1].ToString().Trim();
                    yield return new DMSPartProcKey() { partnumber = partno, process = process } ;
                }
            }
        }



        /// <summary>
        /// Reteive any HSIADO errors. To be used in Process mode
        /// </summary>
        /// <param name="error"></param>
        /// <param name="clearerror"></param>
        /// <returns></returns>
        public bool TryGetAdoError(out string error, bool clearerror)
        {
            if (InMemoryOnly)
                throw new System.InvalidOperationException("This standard was created for in-memory operations only, it cannot be used for storage calls.");
            error = null;
            if (ado.HasError())
            {
                error = ado.ErrorMessage(clearerror);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Clear all settings values
        /// </summary>
        public void Reset()
        {
            // Reset clears every value, including the part number and process, but keeps the
            // connection, the table names and the store flags.
            data = new Dictionary<DStdItem, object>();
            yieldMode = false;
        }

        /// <summary>
        /// Counts the stds in the database matching a part number and process
        /// </summary>
        /// <param name="ado"></param>
        /// <param name="cfg"></param>
        /// <param name="partno"></param>
        /// <param name="process"></param>
        /// <returns></returns>
        public static int StdCount(HSIADO ado, HSICfg cfg, String partno, String process)
        {
            // A null or blank part number, or an empty process, counts as zero without querying
            // the database.
            if (partno.IsNullOrWhiteSpace() || String.IsNullOrEmpty(process))
                return 0;

            String colname = DStdItem.PARTNO.ToString();
            return ado.ExecuteCount(colname, cfg.GetTable(TableName.Dstds),
                "UPPER(" + colname + ") = '" + ado.FixQuotes(partno.Trim()).ToUpper() + "' And UPPER(" + DStdItem.PROCESS + ") = '" + ado.FixQuotes(process.Trim()).ToUpper() + "'");
        }

        /// <summary>
        /// Counts the stds in the database matching a part number
        /// </summary>
        /// <param name="ado"></param>
        /// <param name="cfg"></param>
        /// <param name="partno"></param>
        /// <returns></returns>
        private static int StdCount(HSIADO ado, HSICfg cfg, string partno)
        {
            if (partno.IsNullOrWhiteSpace()) return 0;

            String colname = DStdItem.PARTNO.ToString();
            return ado.ExecuteCount(colname, cfg.GetTable(TableName.Dstds),
                String.Format("UPPER({0}) = '{1}'", colname, ado.FixQuotes(partno.Trim()).ToUpper()));
        }

        /// <summary>
        /// Determines wether a std exists in the database for a given process
        /// </summary>
        /// <param name="ado"></param>
        /// <param name="cfg"></param>
        /// <param name="partno"></param>
        /// <param name="process"></param>
        /// <returns></returns>
        static public bool Exists(HSIADO ado, HSICfg cfg, String partno, String process)
        {
            return StdCount(ado, cfg, partno, process) != 0;
        }

        /// <summary>
        /// determines wether a std exists for any process
        /// </summary>
        /// <param name="ado"></param>
        /// <param name="cfg"></param>
        /// <param name="partno"></param>
        /// <returns></returns>
        static public bool ExistsForAnyProcess(HSIADO ado, HSICfg cfg, string partno)
        {
            return StdCount(ado, cfg, partno) != 0;
        }

        /// <summary>
        /// determines whether a process exists in the database
        /// </summary>
        /// <param name="ado"></param>
        /// <param name="cfg"></param>
        /// <param name="process"></param>
        /// <returns></returns>
        static public bool ProcessExists(HSIADO ado, HSICfg cfg, String process)
        {
            if (String.IsNullOrEmpty(process))
                return false;

            String colname = DStdItem.PROCESS.ToString();
            int count = ado.ExecuteCount(colname, cfg.GetTable(TableName.Dproc),
                "UPPER(" + DStdItem.PROCESS + ") = '" + ado.FixQuotes(process.Trim()).ToUpper() + "'");
            return count != 0;
        }

        /// <summary>
        /// Returns a list of stds for the DMS priority list
        /// </summary>
        /// <param name="ado"></param>
        /// <param name="cfg"></param>
        /// <param name="username"></param>
        /// <param name="search"></param>
        /// <returns></returns>
        public static List<StdInfo> PriorityList(HSIADO ado, HSICfg cfg, string username, string search)
        {
            var stds = HSIPriority.GetList(ado, cfg, username, false, true, search);
            var retval = new List<StdInfo>();

            foreach (var entry in stds)
            {
                var info = new StdInfo() { Partnumber = entry.Partnumber, Process = entry.Item2 };
                retval.Add(info);
            }
            return retval;
        }


        public struct StdInfo
        {
            /// <summary>part number</summary>
            [JsonProperty(PropertyName = "partnumber")]
            public String Partnumber;
            /// <summary>Process name</summary>
            [JsonProperty(PropertyName = "process")]
            public String Process;
        }
    }
}

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using JalleRio.Retrieval;
using NLog;

namespace JalleRio
{
    /// <summary>
    /// Traceability labels and the lists of values offered for each trace field. Labels 1 to 6
    /// are the configuration's "tracelabels" (separated by "|"); higher labels are rows of the
    /// trace master table with UDLPOS 0. The value lists of traces 1 to 6 are the tables Udl1 to
    /// Udl6 (column TRACEFIELD); the lists of higher traces are trace master rows with UDLPOS 1
    /// and up. Each user's priority lists (trace priority table) hold values of these lists too.
    /// Also known as HSITrace.
    /// </summary>
    public class DRANERELTrace
    {
        private static readonly Logger log = LogManager.GetLogger("db");
        private const int tablesPerTrace = 6;

        private readonly HSIADO ado;
        private readonly DRANERELCfg cfg;
        private readonly Dictionary<int, List<string>> lists = new Dictionary<int, List<string>>();

        public DRANERELTrace(HSIADO ado, DRANERELCfg cfg)
        {
            this.ado = ado;
            this.cfg = cfg;
        }

        /// <summary>
        /// The table that holds trace traceNum's list of values.
        /// </summary>
        public static string GetTraceTable(DRANERELCfg cfg, int traceNum)
        {
            if (traceNum >= 1 && traceNum <= tablesPerTrace)
            {
                return cfg.GetTable((TableName)Enum.Parse(typeof(TableName), "Udl" + traceNum));
            }
            return cfg.GetTable(TableName.Tracemst);
        }

        /// <summary>
        /// Trace numbers and labels, in trace order; visibleOnly leaves out the hidden traces.
        /// </summary>
        public Dictionary<int, string> TraceLabels(bool visibleOnly)
        {
            return cfg.DefinedTrace(!visibleOnly).ToDictionary(x => x, x => cfg.TraceLabel(x));
        }

        public string Label(int traceNum)
        {
            return cfg.TraceLabel(traceNum);
        }

        public bool Visible(int traceNum)
        {
            return cfg.TraceIsShown(traceNum);
        }

        /// <summary>
        /// The values offered for the trace, sorted. The list is read once and kept until
        /// ResetTraceList or a change made through this object.
        /// </summary>
        public List<string> GetTraceList(int traceNum)
        {
            List<string> list;
            if (!lists.TryGetValue(traceNum, out list))
            {
                DataTable dt;
                if (traceNum <= tablesPerTrace)
                {
                    dt = ado.Query("SELECT TRACEFIELD FROM " + GetTraceTable(cfg, traceNum) + " ORDER BY TRACEFIELD");
                }
                else
                {
                    dt = ado.Query("SELECT UDLVALUE FROM " + GetTraceTable(cfg, traceNum) + " WHERE UDL = {0} AND UDLPOS > 0 ORDER BY UDLVALUE", traceNum);
                }
                list = dt.Rows.Cast<DataRow>().Select(x => Convert.ToString(x[0]).Trim()).ToList();
                lists[traceNum] = list;
            }
            return new List<string>(list);
        }

        /// <summary>
        /// Forgets the lists read so far, so the next GetTraceList reads the table again.
        /// </summary>
        public void ResetTraceList()
        {
            lists.Clear();
        }

        /// <summary>
        /// Adds the label of a trace above 6 to the trace master table.
        /// </summary>
        public bool InsertTraceLabel(int traceNum, string label)
        {
            return run(() => ado.Execute("INSERT INTO " + cfg.GetTable(TableName.Tracemst) + " (UDL, UDLPOS, UDLVALUE) VALUES ({0}, {1}, {2})", traceNum, 0, label));
        }

        /// <summary>
        /// Renames a trace. Labels 1 to 6 are rewritten in the configuration cfgID through
        /// storage; higher labels in labelTable, which gets a new row when the label was not set
        /// (oldText empty).
        /// </summary>
        public bool UpdateTraceLabel(IConfigStorage storage, int cfgID, int traceNum, string oldText, string newText, string labelTable)
        {
            if (traceNum <= tablesPerTrace)
            {
                List<string> labels = cfg.GetCfgStr(CfgItem.tracelabels.ToString()).Split('|').ToList();
                while (labels.Count < tablesPerTrace)
                {
                    labels.Add(string.Empty);
                }
                labels[traceNum - 1] = newText;
                return storage.Upsert(cfgID, CfgType.Cfg, CfgItem.tracelabels.ToString(), string.Join("|", labels));
            }
            if (string.IsNullOrEmpty(oldText))
            {
                return run(() => ado.Execute("INSERT INTO " + labelTable + " (UDL, UDLPOS, UDLVALUE) VALUES ({0}, {1}, {2})", traceNum, 0, newText));
            }
            return run(() => ado.Execute("UPDATE " + labelTable + " SET UDLVALUE = {0} WHERE UDL = {1} AND UDLPOS = 0", newText, traceNum));
        }

        /// <summary>
        /// Adds a value to the trace's list; above trace 6 it takes the next position.
        /// </summary>
        public bool InsertTraceValue(int traceNum, string value)
        {
            string table = GetTraceTable(cfg, traceNum);
            bool ok = run(() =>
            {
                if (traceNum <= tablesPerTrace)
                {
                    ado.Execute("INSERT INTO " + table + " (TRACEFIELD) VALUES ({0})", value);
                }
                else
                {
                    object max = ado.Scalar("SELECT MAX(UDLPOS) FROM " + table + " WHERE UDL = {0}", traceNum);
                    int pos = (max == null ? 0 : Math.Max(Convert.ToInt32(max), 0)) + 1;
                    ado.Execute("INSERT INTO " + table + " (UDL, UDLPOS, UDLVALUE) VALUES ({0}, {1}, {2})", traceNum, pos, value);
                }
            });
            lists.Remove(traceNum);
            return ok;
        }

        /// <summary>
        /// Renames a value in the trace's list and in the users' priority lists (priorityTable).
        /// </summary>
        public bool UpdateTraceValue(int traceNum, string oldValue, string newValue, string priorityTable)
        {
            string table = GetTraceTable(cfg, traceNum);
            bool ok = run(() =>
            {
                if (traceNum <= tablesPerTrace)
                {
                    ado.Execute("UPDATE " + table + " SET TRACEFIELD = {0} WHERE TRACEFIELD = {1}", newValue, oldValue);
                }
                else
                {
                    ado.Execute("UPDATE " + table + " SET UDLVALUE = {0} WHERE UDL = {1} AND UDLPOS > 0 AND UDLVALUE = {2}", newValue, traceNum, oldValue);
                }
                ado.Execute("UPDATE " + priorityTable + " SET UDLVALUE = {0} WHERE UDL = {1} AND UDLVALUE = {2}", newValue, traceNum, oldValue);
            });
            lists.Remove(traceNum);
            return ok;
        }

        /// <summary>
        /// Removes a value from the trace's list and from the users' priority lists
        /// (priorityTable).
        /// </summary>
        public bool DeleteTraceValue(int traceNum, string value, string priorityTable)
        {
            string table = GetTraceTable(cfg, traceNum);
            bool ok = run(() =>
            {
                if (traceNum <= tablesPerTrace)
                {
                    ado.Execute("DELETE FROM " + table + " WHERE TRACEFIELD = {0}", value);
                }
                else
                {
                    ado.Execute("DELETE FROM " + table + " WHERE UDL = {0} AND UDLPOS > 0 AND UDLVALUE = {1}", traceNum, value);
                }
                ado.Execute("DELETE FROM " + priorityTable + " WHERE UDL = {0} AND UDLVALUE = {1}", traceNum, value);
            });
            lists.Remove(traceNum);
            return ok;
        }

        private static bool run(Action action)
        {
            try
            {
                action();
                return true;
            }
            catch (Exception ex)
            {
                log.Error(ex, "Trace table update failed");
                return false;
            }
        }
    }
}

/*
 * Exposes rows of a DataTable to scripts as IronPython lists, one list per column, with each cell
 * passed through PurgeBadValues first so DBNull, missing and sentinel cells reach the script as
 * None. DTBase holds the table and config and supplies the shared columns: date/time, trace values
 * and row count. DTSPC and DTDMS add columns for their record kinds, plus derived lists such as
 * grouped subgroup readings, flag names, defect rates and good counts. Lookups go through
 * GetColumn, which filters lazily, and then GetColumnList, which builds the list; a missing column
 * yields null rather than an empty list.
 */
using IronPython.Runtime;
using System.Data;
using System.Collections.Generic;
using System;
using System.Linq;

namespace JalleRio.Scripting.Commands {

    /// <summary>
    /// Basic functions/properties to perform on a datatable item. Provides a translation between a list of objects to a list that
    /// can be read within the DE scripting language.
    /// </summary>
    public abstract class DTBase {
        protected readonly DRANERELCfg cfg;
        protected readonly DataTable data;

        /// <summary>
        /// A null table is rejected here so every accessor can read data without checking it; cfg
        /// is not checked.
        /// </summary>
        protected DTBase(DRANERELCfg cfg, DataTable dt) {
            if(dt == null) {
                throw new Exception("Datatable cannot be null!");
            }
            data = dt;
            this.cfg = cfg;
        }

        /// <summary>
        /// Each DATETIME cell is converted from its stored string to the long form. A cell that
        /// fails to convert, including a null cell whose ToString throws, becomes null instead of
        /// aborting the whole list.
        /// </summary>
        public List datetime() { //Translates a date from the internal db format to a long for use in code
            var dt = GetColumnList(data, "DATETIME");
            if(dt != null) {
                for(int i = 0; i < dt.Count; i++) {
                    try {
                        dt[i] = DRANERELStrings.DatabaseDateStrToLong(dt[i].ToString());
                    } catch(Exception) { dt[i] = null; }
                }
            }
            return dt;
        }

        /// <summary>
        /// Builds on datetime(), so cells that could not be converted stay null. The date part uses
        /// the current culture's short date pattern and the time part uses the configured showtime
        /// index. Trim drops the leading space when includedate is false, so only the time text
        /// remains.
        /// </summary>
        public List datetimedisp(bool includedate = true, bool includetime = true) { //Translates date/time as string for easy printing
            var dt = datetime();
            if(dt != null) {
                int timeindex = cfg.GetInt(CfgItem.showtime);
                for(int i = 0; i < dt.Count; i++) {
                    if(dt[i] != null) {
                        DateTime dtStr = DRANERELStrings.LongToDate((long)dt[i]);
                        var strTog = "";
                        if(includedate) {
                            strTog += dtStr.ToString("d");
                        }
                        if(includetime) {
                            strTog += " " + DRANERELStrings.TimeToI(dtStr, timeindex);
                        }
                        dt[i] = strTog.Trim();
                    }
                }
            }
            return dt;
        }

        /// <summary>
        /// The index is appended directly, so trace(3) reads column UDL3; an index with no matching
        /// column gives null.
        /// </summary>
        public List trace(int index) { //User data values
            return GetColumnList(data, "UDL" + index);
        }

        //Helper functions
        //Datatable cells can contain DBNull or other invalid/special values. The next two functions are "filters" that return null.

        public static object PurgeBadValues(object dataVal) {
            // Order matters here. Null-like cells are caught first, and the sentinel test runs
            // before the numeric pass-through so a sentinel number still becomes null. Only
            // Double, int and long keep their type; anything else, such as a decimal or a padded
            // string, becomes trimmed text, e.g. "  A12 " gives "A12".
            if(dataVal == null) {
                return null;
            }
            if(dataVal is DBNull) {
                return null;
            }
            if(dataVal is NA || dataVal is None) {
                return null;
            }
            // NotSet is kept as its string form rather than dropped.
            if(dataVal is NotSet) {
                return dataVal.ToString();
            }
            if(DRANERELMath.IsSentinel(dataVal)) {
                return null;
            }
            if(dataVal is Double || dataVal is int || dataVal is long) {
                return dataVal;
            }
            return dataVal.ToString().Trim(); // Trims all data values before return
        }

        /// <summary>
        /// The column index is resolved once and each row is read by position. The Select is
        /// deferred, so PurgeBadValues runs only when the sequence is enumerated.
        /// </summary>
        public static IEnumerable<object> GetColumn(DataTable dt, string name) { //Gets a column from a datatable corresponding a name string
            var colIndex = dt.Columns.IndexOf(name);
            if(colIndex != -1) {
                return dt.AsEnumerable().Select(row => PurgeBadValues(row[colIndex]));
            }
            return null;
        }

        public static List GetColumnList(DataTable dt, string name) { //Returns a column as a list
            var col = GetColumn(dt, name);
            if(col == null) {
                return null;
            }
            var ret = new List();
            foreach(var b in col) {
                ret.Add(b);
            }
            return ret;
        }

        public int rowcnt { get { return data.Rows.Count; } }
    }

    public class DTSPC : DTBase {
        public DTSPC(DRANERELCfg cfg, DataTable dt) : base(cfg, dt) {
        }

        public List partno() {
            return GetColumnList(data, "PARTNO");
        }
        public List note() {
            return GetColumnList(data, "NOTE");
        }

        /// <summary>
        /// Groups each row's subgroup readings into a nested list, where SUBSIZE says how many
        /// DATAn columns to read starting at DATA1. For example, SUBSIZE 3 on a table holding only
        /// DATA1 and DATA2 gives a two-item sublist. Without a SUBSIZE column the whole result is
        /// null.
        /// </summary>
        public List datapts() {
            if(!data.Columns.Contains("SUBSIZE")) {
                return null;
            }
            var ret = new List();
            foreach(DataRow row in data.Rows) {
                int subsize;
                if(int.TryParse(row["SUBSIZE"].ToString(), out subsize)) {
                    var tmp = new List();
                    for(int i = 1; i <= subsize; i++) {
                        if(data.Columns.Contains("DATA" + i)) { //May not know for sure sample size, so may not have this column - so need to check its existence
                            tmp.Add(PurgeBadValues(row["DATA" + i]));
                        }
                    }
                    ret.Add(tmp);
                }
            }
            return ret;
        }

        public List eventspc() {
            return GetColumnList(data, "EVENT");
        }

        public List cause() {
            return GetColumnList(data, "CAUSE");
        }

        public List actiontaken() {
            return GetColumnList(data, "ACTIONTAKEN");
        }

        /// <summary>
        /// Only cells whose text is exactly True become true; null and any other text, including
        /// lower-case true, become false.
        /// </summary>
        public List anchorpoint() {
            var col = GetColumnList(data, "ANCHOR");
            for(var i = 0; i < col.Count; i++) {
                if(col[i] != null && col[i].ToString() == "True") {
                    col[i] = true;
                } else {
                    col[i] = false;
                }
            }
            return col;
        }

        public List outlier() {
            return GetColumnList(data, "OUTLIER");
        }

        public List rtf() { //Returns bits
            return GetColumnList(data, "RTF");
        }
        /// <summary>
        /// Decodes the RTF bit field into readable names per row, where each set bit among bits 0
        /// to 23 contributes the dictionary string for that bit's value. For example, a cell of 5
        /// sets the values 1 and 4, giving two strings in that order; 0 or null gives an empty
        /// sublist.
        /// </summary>
        public List rtfstr() { //Returns strs
            var col = GetColumn(data, "RTF");
            if(col == null) {
                return null;
            }
            var dict = RTFStrings.CreateEditorStrDict(cfg);
            var ret = new List();
            // Each column value is converted to int here; a null cell counts as no bits set.
            foreach(var cell in col) {
                int rtfVal = cell == null ? 0 : Convert.ToInt32(cell);
                var sublist = new List();
                if(rtfVal != 0) { //Checking from 1 to 2^23 to see if set. Then get str for it.
                    for(int i = 0; i < 24; i++) {
                        // k is the single-bit mask 2^i, which is also the RTFCheckEnum value used
                        // as the dictionary key.
                        var k = (int)Math.Pow(2, i);
                        if(DRANERELMath.BitIsSet(rtfVal, k)) {
                            sublist.Add(dict[(RTFCheckEnum)k]);
                        }
                    }
                }
                ret.Add(sublist);
            }
            return ret;
        }
    }

    public class DTDMS : DTBase {
        public DTDMS(DRANERELCfg cfg, DataTable dt) : base(cfg, dt) {
        }

        public List partno() {
            return GetColumnList(data, "PARTNO");
        }

        public List process() {
            return GetColumnList(data, "PROCESS");
        }

        public List note() {
            return GetColumnList(data, "NOTE");
        }

        public List samplesize() {
            return GetColumnList(data, "SSIZE");
        }

        public List ncu() {
            return GetColumnList(data, "NCU");
        }

        public List sumdefects() {
            return GetColumnList(data, "SUMDEFECTS");
        }

        /// <summary>
        /// The rate is SUMDEFECTS divided by NUMOPP for the same row, e.g. 3 defects over 12
        /// opportunities gives 0.25. NUMOPP is parsed as an int, and a row gets null when
        /// opportunities are zero or defects exceed them.
        /// </summary>
        public List percentdefects() {
            var ops = GetColumnList(data, "NUMOPP");
            var sums = sumdefects();
            var ret = new List();
            for(var i = 0; i < ops.Count; i++) {
                if(DRANERELMath.isNumericType(ops[i], true) && DRANERELMath.isNumericType(sums[i], true)) {
                    int test = 0;
                    int.TryParse(ops[i].ToString(), out test);
                    double sum = Convert.ToDouble(sums[i]);
                    if(sum <= test && test > 0) {
                        ret.Add(sum / test);
                    } else {
                        ret.Add(null);
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// Good units are sample size minus non-conforming units, using only cells held as double.
        /// For example, 50 and 4 give 46, while an NCU above the sample size gives null.
        /// </summary>
        public List numgood() {
            var samp = samplesize();
            var ncu = this.ncu();
            var ret = new List();
            for(var i = 0; i < samp.Count; i++) {
                if(samp[i] is double && ncu[i] is double) {
                    double sampD = (double)samp[i];
                    double ncuD = (double)ncu[i];
                    if(sampD >= ncuD) {
                        ret.Add(sampD - ncuD);
                    } else {
                        ret.Add(null);
                    }
                }

            }
            return ret;
        }

        /// <summary>
        /// Defect columns are numbered from 1, so index 0 returns null without a lookup; any other
        /// index with no column also gives null.
        /// </summary>
        public List defect(int index) {
            if(index == 0) {
                return null;
            }
            return GetColumnList(data, "DEFECT" + index);
        }

        public List defectcnt(int index) {
            if(index == 0) {
                return null;
            }
            return GetColumnList(data, "DEFECTCNT" + index);
        }

        public List eventdms() {
            return GetColumnList(data, "EVENT");
        }
    }
}

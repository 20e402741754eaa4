/*
 * Builds static lookup tables for filtering: trace columns with their selectable values, fixed SPC
 * and DMS data columns, and SPC and DMS statistic fields, each mapped to a Field that holds a
 * column name, a display label and a data type. The static constructor fills every table on first
 * use, and Reset runs the same build again. Each build creates new dictionaries and queries the
 * database and config through Main, so a reference taken before Reset still points at the old
 * contents.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using JalleRio.Properties;

namespace JalleRio {
    public class FilterSets {
        public static Dictionary<string, Field> SPCColumns;
        public static Dictionary<string, Field> DMSColumns;
        public static Dictionary<string, Field> TraceColumns;
        public static Dictionary<string, Field> SPCStats;
        public static Dictionary<string, Field> DMSStats;
        /// <summary>
        /// Maps a trace label to its sorted values. The empty key is seeded with one empty value,
        /// so a blank label always resolves to a list.
        /// </summary>
        public static Dictionary<string, object[]> ListValues;

        static FilterSets() {
            initFilterSets();
        }
        /// <summary>
        /// Reruns the full build, including every database query.
        /// </summary>
        internal static void Reset() {
            initFilterSets();
        }

        private static void initFilterSets() {
            SPCColumns = new Dictionary<string, Field>();
            DMSColumns = new Dictionary<string, Field>();
            TraceColumns = new Dictionary<string, Field>();
            SPCStats = new Dictionary<string, Field>();
            DMSStats = new Dictionary<string, Field>();
            ListValues = new Dictionary<string, object[]> { { "", new object[] { "" } } };

            HSIADO ado = Main.ADO();
            DRANERELCfg cfg = Main.Config();

            // Only trace slots 1 to 6 are visited.
            for (int i = 1; i < 7; i++) {
                if (cfg.TraceIsShown(i)) {
                    string label = cfg.TraceLabel(i).Trim();
                    // A blank label gets no column. Its values are still read, but they are
                    // dropped because the empty key is already in ListValues.
                    if (label.Length > 0 && !TraceColumns.ContainsKey(label)) {
                        TraceColumns.Add(label, new Field("UDL" + i, label, FieldType.String));
                    }
                    List<string> values = new List<string>();
                    // For each shown slot, the name "Udl" plus the slot number must exist in
                    // TableName with matching case, otherwise Enum.Parse throws.
                    TableName udlTable = (TableName)Enum.Parse(typeof(TableName), "Udl" + i, false);
                    DataTable valTable = ado.GetDataTable("Select TRACEFIELD From " + cfg.GetTable(udlTable));
                    foreach (DataRow row in valTable.Rows) {
                        values.Add(row["TRACEFIELD"].ToString().Trim());
                    }
                    values.Sort();
                    // The first source to add a label keeps its values; later duplicates are
                    // ignored.
                    if (!ListValues.ContainsKey(label)) {
                        ListValues.Add(label, values.ToArray());
                    }
                }
            }
            // A row with UDLPOS 0 supplies a slot's label. Rows with UDLPOS above 0 and the same
            // UDL supply that label's values.
            DataTable table = ado.GetDataTable("Select UDLVALUE, UDL, UDLPOS From " + cfg.GetTable(TableName.Tracemst));
            foreach (DataRow row in table.Select("UDLPOS = 0", "UDL Asc")) {
                string label = row["UDLVALUE"].ToString().Trim();
                string udl = row["UDL"].ToString().Trim();
                // Convert.ToInt32 throws if UDL is not numeric. A label already added by the slot
                // loop is skipped here, values included.
                if (cfg.TraceIsShown(Convert.ToInt32(udl))) {
                    if (!TraceColumns.ContainsKey(label)) {
                        TraceColumns.Add(label, new Field("UDL" + udl, label, FieldType.String));
                        List<string> values = new List<string>();
                        // udl is inserted unquoted, so the filter compares UDL as a number.
                        DataRow[] valueRows = table.Select("UDLPOS > 0 And UDL = " + udl, "UDLVALUE Asc");
                        foreach (DataRow rin in valueRows) {
                            values.Add(rin["UDLVALUE"].ToString().Trim());
                        }
                        values.Sort();
                        if (!ListValues.ContainsKey(label)) {
                            ListValues.Add(label, values.ToArray());
                        }
                    }
                }
            }

            string display = Resources.Event;
            // Dictionary.Add throws on a duplicate key. If the configured part label equals one of
            // these resource strings, the whole build fails.
            SPCColumns.Add(display, new Field(VDataColumn.EVENT.ToString(), display, FieldType.Integer));
            display = Resources.Cause;
            SPCColumns.Add(display, new Field(VDataColumn.CAUSE.ToString(), display, FieldType.Integer));
            display = Resources.ActionTaken;
            SPCColumns.Add(display, new Field(VDataColumn.ACTIONTAKEN.ToString(), display, FieldType.Integer));
            display = Resources.Bypass;
            SPCColumns.Add(display, new Field(VDataColumn.BYPASS.ToString(), display, FieldType.Integer));
            display = Resources.DateTime;
            SPCColumns.Add(display, new Field(VDataColumn.DATETIME.ToString(), display, FieldType.String));
            display = cfg.GetStr(CfgItem.partlabel);
            SPCColumns.Add(display, new Field(VDataColumn.PARTNO.ToString(), display, FieldType.String));
            
            display = Resources.Event;
            DMSColumns.Add(display, new Field(DDataColumn.EVENT.ToString(), display, FieldType.String));
            display = Resources.DateTime;
            DMSColumns.Add(display, new Field(DDataColumn.DATETIME.ToString(), display, FieldType.String));
            display = cfg.GetStr(CfgItem.partlabel);
            DMSColumns.Add(display, new Field(DDataColumn.PARTNO.ToString(), display, FieldType.String));
            display = cfg.GetStr(CfgItem.proclabel);
            DMSColumns.Add(display, new Field(DDataColumn.PROCESS.ToString(), display, FieldType.String));
            display = cfg.GetStr(CfgItem.ssizelabel);
            DMSColumns.Add(display, new Field(DDataColumn.SSIZE.ToString(), display, FieldType.Float));
            display = cfg.GetStr(CfgItem.nculabel);
            DMSColumns.Add(display, new Field(DDataColumn.NCU.ToString(), display, FieldType.Float));
            display = DRANERELStrings.GetResourceString(Resources.DefectCount, cfg.GetStr(CfgItem.dfctlabel));
            DMSColumns.Add(display, new Field(DDataColumn.SUMDEFECTS.ToString(), display, FieldType.Float));

            // t is overwritten on every pass of both loops below.
            FieldType t = FieldType.None;

            StatLabels lbls = Main.StatsLabels();

            foreach (var stat in lbls.AllSPCStatLabels()) {
                // Numeric statistics become Float fields and all others become String. The only
                // difference between the SPC and DMS checks is the second argument.
                if (lbls.NumericStat(stat.Item1, true, false)) {
                    t = FieldType.Float;
                } else {
                    t = FieldType.String;
                }

                // Statistics are keyed by their enum name rather than their display label, which
                // is taken from Item2. For a repeated name, the first entry wins.
                string n = stat.Item1.ToString();
                if (!SPCStats.ContainsKey(n)) {
                    SPCStats.Add(n, new Field(n, stat.Item2, t));
                }
            }
            foreach (var stat in lbls.AllDMSStatLabels()) {
                if (lbls.NumericStat(stat.Item1, false, false)) {
                    t = FieldType.Float;
                } else {
                    t = FieldType.String;
                }

                string n = stat.Item1.ToString();
                if (!DMSStats.ContainsKey(n)) {
                    DMSStats.Add(n, new Field(n, stat.Item2, t));
                }
            }
        }
    }

    /// <summary>
    /// Pairs a database column name with a display label and a data type. ToString returns the
    /// label, so anything that shows the object as a string shows the label.
    /// </summary>
    public class Field {

        public string FieldName;
        public string Label;

        public FieldType DataType;
        public Field(string db, string n, FieldType t) {
            FieldName = db;
            Label = n;
            DataType = t;
        }

        public override string ToString() {
            return Label;
        }
    }
}

/*
 * Represents one row of the inspection UID table, identified by the pair UNIQUEID and INSPECTNAME,
 * and moves it to and from the database with SQL text built by concatenation. Besides the plain
 * columns, it keeps a private string dictionary of trace values, part number and process. That
 * dictionary is serialized into the TRACEREC column and deserialized when rows are loaded. Store
 * chooses between Insert and Update by first looking up the pair with GetUID. TryClearOldUIDs and
 * DeleteAll remove rows either by age or all at once.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace JalleRio.Retrieval
{
    public class InspectionUID
    {
        private static readonly string DMSPartnoKey = "DPN";
        private static readonly string DMSProcKey = "DPROC";
        /// <summary>
        /// Trace values are stored under T plus the trace number, e.g. trace 3 under T3; DPN and
        /// DPROC hold the DMS part number and process in the same dictionary.
        /// </summary>
        private static readonly string TraceBaseKey = "T";

        public InspectionUID()
        {
            this.TraceDic = new Dictionary<string, string>();
        }

        public string UniqueID { get; set; }
        public string InspectionName { get; set; }
        public DateTime DateTime { get; set; }
        public string Editor { get; set; }
        public string State { get; set; }

        /// <summary>
        /// Replaced by the deserialized dictionary when a row is loaded, so the empty one from the
        /// constructor serves only new objects.
        /// </summary>
        private Dictionary<string, string> TraceDic { get; set; }

        /// <summary>
        /// Getters return null for a key that was never set; setters add the key or overwrite its
        /// value.
        /// </summary>
        public string GetDMSPartnoName()
        {
            if (this.TraceDic.ContainsKey(DMSPartnoKey))
                return this.TraceDic[DMSPartnoKey];
            else
                return null;
        }
        public void SetDMSPartnoName(string name)
        {
            if (this.TraceDic.ContainsKey(DMSPartnoKey))
                this.TraceDic[DMSPartnoKey] = name;
            else
                this.TraceDic.Add(DMSPartnoKey, name);
        }
        public string GetDMSProcName()
        {
            if (this.TraceDic.ContainsKey(DMSProcKey))
                return this.TraceDic[DMSProcKey];
            else
                return null;
        }
        public void SetDMSProcName(string name)
        {
            if (this.TraceDic.ContainsKey(DMSProcKey))
                this.TraceDic[DMSProcKey] = name;
            else
                this.TraceDic.Add(DMSProcKey, name);
        }
        public string GetTrace(int index)
        {
            string key = TraceBaseKey + index;
            if (this.TraceDic.ContainsKey(key))
                return this.TraceDic[key];
            else
                return null;
        }
        public void SetTrace(int index, string value)
        {
            string key = TraceBaseKey + index;
            if (this.TraceDic.ContainsKey(key))
                this.TraceDic[key] = value;
            else
                this.TraceDic.Add(key, value);
        }

        /// <summary>
        /// Overwrites the single character at index with the status's numeric value, e.g. State
        /// 0000 with index 2 and a status of value 1 becomes 0010; index must lie within State.
        /// </summary>
        public void SetState(int index, SubInspectStatus status)
        {
            var current = new System.Text.StringBuilder(this.State);
            current.Remove(index, 1);
            current.Insert(index, ((int)status).ToString());
            this.State = current.ToString();
        }

        public static void TryClearOldUIDs(HSIADO ado, DRANERELCfg cfg)
        {
            // The interval is read as whole minutes; if it does not parse as an integer, nothing
            // is deleted.
            var periodstr = cfg.GetStr(CfgItem.inspectclearinterval);
            int minutes;
            if (int.TryParse(periodstr, out minutes))
            {
                // With 30 minutes at 10:00, rows whose DATETIME is before 09:30 are deleted.
                var MaxAge = new TimeSpan(0, minutes, 0);
                DeleteAll(ado, cfg, MaxAge);
            }
        }
        public static IList<InspectionUID> GetList(HSIADO ado, DRANERELCfg cfg, string inspectionName = null)
        {
            // A null or empty name leaves the where clause empty, so every row is returned.
            var where = "";
            if (!string.IsNullOrEmpty(inspectionName))
            {
                where = " where INSPECTNAME = '" + ado.FixQuotes(inspectionName) + "'";
            }
            return InspectionUID.getListInternal(ado, cfg, where);
        }
        public static InspectionUID GetUID(HSIADO ado, DRANERELCfg cfg, string uniqueid, string inspectionName)
        {
            // String values go through FixQuotes before they are placed inside quotes.
            var where = "where UNIQUEID = '" + ado.FixQuotes(uniqueid) + "' and INSPECTNAME = '" + ado.FixQuotes(inspectionName) + "'";
            var list = getListInternal(ado, cfg, where);
            if (list.Count > 0)
                return list.First();
            else
                return null;
        }
        /// <summary>
        /// Without MaxAge every row of the table is deleted; with it, only rows whose DATETIME text
        /// compares before the cutoff's DateToStr text are deleted.
        /// </summary>
        public static void DeleteAll(HSIADO ado, DRANERELCfg cfg, TimeSpan? MaxAge = null)
        {
            string table = cfg.GetTable(TableName.Inspectionuid);
            var sql = "Delete from " + table;
            if (MaxAge.HasValue)
            {
                var cutoff = DateTime.Now - MaxAge.Value;
                sql += " where DATETIME < '" + DRANERELStrings.DateToStr(cutoff) + "'";
            }
            ado.ExecuteSQL(sql);
        }

        private static IList<InspectionUID> getListInternal(HSIADO ado, DRANERELCfg cfg, string where)
        {
            string table = cfg.GetTable(TableName.Inspectionuid);
            // Columns are aliased so the loop below can read them under short names.
            string stmt = "Select UNIQUEID as ID, INSPECTNAME as INSPECT, DATETIME as DT, LASTUSER as EDITOR, STATEINFO as STATE, TRACEREC as TRACEREC from " + table + " " + where;
            var data = ado.GetDataTable(stmt);
            List<InspectionUID> list = new List<InspectionUID>();
            foreach (DataRow dr in data.Rows)
            {
                InspectionUID uid = new InspectionUID();
                uid.UniqueID = dr["ID"].ToString();
                uid.InspectionName = dr["INSPECT"].ToString();
                // DATETIME is stored as DateToStr text and parsed back here with StrToDate.
                uid.DateTime = DRANERELStrings.StrToDate(dr["DT"].ToString());
                uid.Editor = dr["EDITOR"].ToString();
                uid.State = dr["STATE"].ToString();
                string dic_ser = dr["TRACEREC"].ToString();
                uid.TraceDic = DRANERELStrings.DeserializeObject<Dictionary<string, string>>(dic_ser);
                list.Add(uid);
            }
            return list;
        }


        public void Store(HSIADO ado, DRANERELCfg cfg)
        {
            // Existence is checked by reading the row first: a matching UniqueID and
            // InspectionName pair is updated, and any other is inserted.
            if (GetUID(ado, cfg, this.UniqueID, this.InspectionName) == null)
            {
                Insert(ado, cfg);
            }
            else
            {
                Update(ado, cfg);
            }
        }
        private void Update(HSIADO ado, DRANERELCfg cfg)
        {
            string table = cfg.GetTable(TableName.Inspectionuid);
            // Every column is set, the key columns to their current values, and the row is found
            // by the same key pair.
            var inner = "UNIQUEID = '" + ado.FixQuotes(this.UniqueID) + "', "
                + "INSPECTNAME = '" + ado.FixQuotes(this.InspectionName) + "', "
                + "DATETIME = '" + DRANERELStrings.DateToStr(this.DateTime) + "', "
                + "LASTUSER = '" + ado.FixQuotes(this.Editor) + "', "
                + "STATEINFO = '" + ado.FixQuotes(this.State) + "', "
                + "TRACEREC = '" + ado.FixQuotes(DRANERELStrings.SerializeObject(TraceDic)) + "'";

            var sql = "Update " + table + " Set " + inner
                + " Where UNIQUEID = '" + ado.FixQuotes(this.UniqueID) + "' "
                + "and INSPECTNAME = '" + ado.FixQuotes(this.InspectionName) + "'";
            ado.ExecuteSQL(sql);
        }
        private void Insert(HSIADO ado, DRANERELCfg cfg)
        {
            string table = cfg.GetTable(TableName.Inspectionuid);

            // Values follow the column order in the statement below: UNIQUEID, INSPECTNAME,
            // DATETIME, LASTUSER, STATEINFO, TRACEREC.
            string columns = "('" + ado.FixQuotes(this.UniqueID) + "', "
                + "'" + ado.FixQuotes(this.InspectionName) + "', "
                + "'" + DRANERELStrings.DateToStr(this.DateTime) + "', "
                + "'" + ado.FixQuotes(this.Editor) + "', "
                + "'" + ado.FixQuotes(this.State) + "', "
                + "'" + ado.FixQuotes(DRANERELStrings.SerializeObject(TraceDic)) + "')";

            var sql = "Insert Into " + table + " (UNIQUEID, INSPECTNAME, DATETIME, LASTUSER, STATEINFO, TRACEREC) "
                + " Values " + columns;
            ado.ExecuteSQL(sql);
        }
    }
}

/*
 * Exposes one SPC record being built by a script as properties and methods that read and write a
 * single SPCData object, which the nested MonitorSPC and SPCRTF helpers share with the outer
 * class. Setting partno looks up the part's standard and, when one is found, keeps it and copies
 * its subgroup size. store() fills a missing datetime and can compute real-time failures through
 * SPCRTF, putting their note in front of the record's note. It then writes the record, feeds it
 * into SPCRTF's cached statistics and clears the per-record fields so the next record can be
 * filled. SPCRTF keeps one context per part number, and reloads that context's standard and
 * retrieval when the filter, the period or the store count call for it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.Scripting.Commands {
    public class DataSPC : CommandBase,IDataShared {
        /// <summary>
        /// Shared with monitor and rtf, and most properties below are thin views over it, so a
        /// value set through one of them is seen by the others.
        /// </summary>
        private SPCData data;
        /// <summary>
        /// Standard of the current part, set only when partno names an existing standard; it
        /// supplies the default store mode and enables automatic RTF calculation in store().
        /// </summary>
        private SPCStandard std = null;

        public DataSPC(DEState state) : base(state) {
            data = new SPCData(State.Ado,State.Cfg);

            // Both helpers receive this same data instance, so they read the values the script
            // sets through this class.
            monitor = new MonitorSPC(data);
            rtf = new SPCRTF(State,data);
        }

        public string partno {
            get {
                return data.PartNo;
            }
            set {
                // Compares against the untrimmed input, so assigning the same part number again
                // does nothing, while " A" after "A" is looked up again.
                if(data.PartNo!=value) {
                    if(SPCStandard.Exists(State.Ado,State.Cfg,value,0)) {
                        std = new SPCStandard(State.Ado,State.Cfg,value,"0");
                        // A found standard supplies the stored part number and overwrites the
                        // subgroup size, so a size set before partno is replaced.
                        data.PartNo = std.PartNo;
                        subgroupsize = std.SubGroupSize;
                    }
                    else {
                        // Unknown part numbers are still kept, trimmed or null when blank, but std
                        // is cleared, so store() falls back to mode 0 and skips automatic RTFs.
                        if(string.IsNullOrWhiteSpace(value)) {
                            data.PartNo = null;
                        }
                        else {
                            data.PartNo = value.Trim();
                        }
                        std = null;

                        WriteConsole("SPC data: The part number '" + (value ?? "None") + "' was not found");
                    }
                }
            }
        }

        public string datetime {
            get {
                return data.Datetime;
            }
            set {
                data.Datetime = value;

                // data.Datetime is read back after the assignment; a non-blank input that leaves
                // it empty is reported as a bad format, while blank input clears it with no
                // message.
                if(!string.IsNullOrWhiteSpace(value) && string.IsNullOrEmpty(data.Datetime)) {
                    WriteError("SPC Datetime value '" + value + "' is in an invalid format.");
                }
            }
        }

        public string eventspc {
            get {
                return data.Event;
            }
            set {
                data.Event = value;
            }
        }

        public string cause {
            get {
                return data.Cause;
            }
            set {
                data.Cause = value;
            }
        }

        public string actiontaken {
            get {
                return data.Action;
            }
            set {
                data.Action = value;
            }
        }

        public int subgroupsize {
            get {
                return data.SubSize;
            }
            set {
                data.SubSize = value;
            }
        }

        public int bypass {
            get {
                return data.Bypass;
            }
            set {
                data.Bypass = value;
            }
        }

        public bool bypassvisible {
            get {
                return data.Outlier;
            }
            set {
                data.Outlier = value;
            }
        }

        public string note {
            get {
                return data.Note;
            }
            set {
                // Only warns; the value is passed to data.Note as given.
                if(value != null && value.Length > 1894) {
                    WriteConsole("Note field cannot be longer than 1894 characters, and will be truncated.");
                }
                data.Note = value;
            }
        }

        public bool anchorpoint {
            get {
                return data.Anchor;
            }
            set {
                data.Anchor = value;
            }
        }

        public void settrace(int index,string value) {
            data.SetUDL(index,value);
        }

        public string gettrace(int index) {
            return data.GetUDL(index);
        }

        /// <summary>
        /// Slots are 1-based. Values accepted by DRANERELMath.isNumericType are converted to
        /// double, strings go through double.TryParse, and a string that does not parse leaves the
        /// slot as it was with no error. Null clears the slot.
        /// </summary>
        public void setdata(int index,object value) {
            if(index < 1) {
                WriteError("Index for set data begins at 1.");
            }
            else if(value == null) {
                data.SetData(index,null);
            }
            else if(DRANERELMath.isNumericType(value,false)) {
                double? d = Convert.ToDouble(value);
                data.SetData(index,d);
            }
            else if(value is string) {
                double argument;

                if(double.TryParse((string)value,out argument)) {
                    data.SetData(index,argument);
                }
            }
            else {
                WriteError("Invalid value: " + value.ToString());
            }
        }

        public double? getdata(int index) {
            return data.GetData(index);
        }

        public MonitorSPC monitor {
            get;
            private set;
        }

        public SPCRTF rtf {
            get;
            private set;
        }

        public void clear() {
            data.Clear();
        }

        public bool partnoexists() {
            return data.StandardExists();
        }

        /// <summary>
        /// With no datetime set, the current time goes through the datetime property so its format
        /// check runs; otherwise the existing value is advanced by IncrementByMinimumDT.
        /// </summary>
        public void incrementdt() {
            string showtime = data.Datetime;

            if(string.IsNullOrEmpty(showtime)) {
                WriteConsole("No datetime has been set, using the current datetime");
                datetime = DateTime.Now.DateToLong().ToString();
            }
            else {
                data.IncrementByMinimumDT();
            }
        }

        /// <summary>
        /// Uses the loaded standard's monitor setting as the store mode, or mode 0 when no standard
        /// is loaded.
        /// </summary>
        public bool store() {
            int mode = 0;
            if(std != null) {
                mode = (int)std.MonitorSetting;
            }
            return store(mode);
        }
        
        /// <summary>
        /// Returns true only when SPCData.StoreData succeeds; a blank part number, a mode outside 0
        /// to 3 or a failed store each return false.
        /// </summary>
        public bool store(int mode) {
            if(string.IsNullOrEmpty(partno)) {
                WriteError("SPC Data: Records cannot be stored with a blank " + State.Cfg.GetStr(CfgItem.partlabel));
            }
            else {
                if(mode < 0 || mode > 3) {
                    WriteError("SPC Data: Monitor store mode must be between 0 and 3.");
                }
                else {
                    if(string.IsNullOrEmpty(datetime)) {
                        WriteConsole("Datetime was not set. Setting datetime to current datetime");
                        // Unlike incrementdt, this default time is truncated with the showtime
                        // setting before it is assigned.
                        datetime = DateTime.Now.DateToLong().ToString().GetTruncatedDBDateTime(State.Cfg.GetInt(CfgItem.showtime));
                    }

                    // Automatic RTFs need a loaded standard; when the calculation returns null,
                    // the RTF value and the note stay as they were.
                    if(rtf.autocalcrtfs && std != null) {
                        Tuple<int,string> rtfs = rtf.calculatertfs();

                        if(rtfs != null) {
                            rtf.value = rtfs.Item1;

                            if(note == null) {
                                note = "";
                            }
                            // Example: an RTF note "X" and an existing note "abc" give "X\r\nabc";
                            // an empty RTF note leaves the note unchanged, except that null has
                            // become "".
                            if(rtfs.Item2.Length > 0) {
                                note = rtfs.Item2 + "\r\n" + note;
                            }
                        }
                    }

                    // AppendRow reads the record through data.ToRecord(), so it has to run before
                    // ClearEssential wipes the values.
                    if(data.StoreData(mode)) {
                        rtf.AppendRow();
                        ClearEssential();
                        return true;
                    }

                    string msg = "SPC record store failed. ";
                    string errOut;
                    // Adds the ADO error text to the console message when one is available.
                    if(data.TryGetAdoError(out errOut,true)) {
                        msg += errOut;
                    }
                    WriteConsole(msg);

                    return false;
                }
            }
            return false;
        }

        /// <summary>
        /// Resets only per-record fields; part number, datetime, subgroup size, anchor point and
        /// trace values are kept for the next record.
        /// </summary>
        private void ClearEssential() {
            bypass = 0;
            eventspc = "";
            cause = "";
            actiontaken = "";
            data.RTF = 0;
            data.VFlags = 0;
            monitor.status = "";
            note = "";
            // Clears all 72 data slots through setdata, whatever the subgroup size.
            for(int i = 1; i <= 72; i++) {
                setdata(i,null);
            }
        }

        /// <summary>
        /// Exposes the monitor status field of the shared SPCData to scripts.
        /// </summary>
        public class MonitorSPC {
            private SPCData data;

            public MonitorSPC(SPCData data) {
                this.data = data;
            }

            public string status {
                get {
                    return data.MonitorStatus;
                }
                set {
                    data.MonitorStatus = value;
                }
            }
        }

        /// <summary>
        /// Computes real-time failure counts for the current record against a standard and
        /// retrieval cached per part number, and adds each record stored by the outer class to that
        /// retrieval.
        /// </summary>
        public class SPCRTF : CommandBase {
            private SPCData data;
            private SPCRealTimeValidator validator;

            private string filterInternal;

            /// <summary>
            /// Keyed by part number with the default case-sensitive comparison; part numbers with
            /// no standard are never added, so they are checked again on each call.
            /// </summary>
            private Dictionary<string,RTContext> contextLookup = new Dictionary<string,RTContext>();

            public SPCRTF(DEState state,SPCData data) : base(state) {
                this.data = data;
                this.validator = new SPCRealTimeValidator(state.Main);

                // Upper bound on the rows AppendRow keeps in the cached statistics; a
                // requeryaftercount of 0 turns off reloading by store count.
                maxretrievalcount = state.Cfg.GetInt(CfgItem.deretrievalcount);
                requeryaftercount = 0;
                autocalcrtfs = true;
            }

            public bool autocalcrtfs {
                get;
                set;
            }

            public int requeryaftercount {
                get;
                set;
            }

            public string filter {
                get {
                    return filterInternal;
                }
                set {
                    if(string.IsNullOrWhiteSpace(value)) {
                        filterInternal = null;
                    }
                    else {
                        // Matches a known SPC filter name without regard to case and stores the
                        // name in its registered spelling; an unknown name writes an error and
                        // leaves no filter set.
                        string filter = State.Filter.AllNames(FilterType.SPC).Where(x => x.ToUpper() == value.ToUpper()).FirstOrDefault();

                        if(filter == null) {
                            WriteError("Filter '" + value + "' does not exist. No filter will be applied.");
                            filterInternal = null;
                        }
                        else {
                            filterInternal = filter;
                        }
                    }
                }
            }

            public string period {
                get;
                set;
            }

            public int maxretrievalcount {
                get;
                set;
            }

            public int value {
                get {
                    return data.RTF;
                }
                set {
                    data.RTF = value;
                }
            }

            /// <summary>
            /// Returns -1 when no calculation is possible, for example with no part number or no
            /// standard.
            /// </summary>
            public int calculatertfvalue() {
                Tuple<int,string> ret = calculatertfs();

                if(ret == null) {
                    return -1;
                }
                return ret.Item1;
            }

            public string calculatertfnote() {
                Tuple<int,string> ret = calculatertfs();

                if(ret == null) {
                    return null;
                }
                return ret.Item2;
            }

            internal Tuple<int,string> calculatertfs() {
                if(string.IsNullOrEmpty(data.PartNo)) {
                    WriteError("The partno has not been set.");
                    return null;
                }

                RTContext context = GetContext(data.PartNo);

                if(context == null) {
                    WriteError("The standard does not exist so real-time failures cannot be calculated.");
                    return null;
                }

                // Reads slots 1 to SubSize; a subgroup size of 0 gives an empty list.
                List<double?> values = Enumerable.Range(1,data.SubSize).Select(x => data.GetData(x)).ToList();

                string periodStr;
                int periodInt;

                // An integer period is turned into a template date code; any other text, including
                // null, is passed on as it is.
                if(int.TryParse(period,out periodInt)) {
                    periodStr = periodInt.ConvertTemplateDateCode();
                }
                else {
                    periodStr = period;
                }

                // Reloads the standard and drops the validator's cached retrieval when the store
                // count reaches a positive requeryaftercount, or when the filter or period differ
                // from those the context was built with. Example: with requeryaftercount 5 and
                // five stores since the last load, the next call reloads and resets the count to
                // 0.
                if((requeryaftercount > 0 && context.storecount >= requeryaftercount) || context.filter != filter || context.period != periodStr) {
                    context.standard = new SPCStandard(State.Ado,State.Cfg,data.PartNo,"0");
                    validator.ClearRetrieval(context.standard);
                    context.storecount = 0;
                    context.filter = filter;
                    context.period = periodStr;
                }

                // Set on every call because one validator serves all part numbers.
                validator.Filter = filter;
                validator.PeriodStr = periodStr;

                return validator.GetRTFTotalandNote(context.standard,values);
            }

            //call only after SPCData.Store

            internal void AppendRow() {
                RTContext context = GetContext(data.PartNo);

                if(context == null) {
                    return;
                }

                // When RTCheckSPC reports that no retrieval is needed, only the store count
                // advances.
                if(!RTCheckSPC.RetrievalRequired(context.standard,State.Cfg)) {
                    ++context.storecount;
                    return;
                }

                VStats stats = validator.GetVStats(context.standard);
                stats.AddRecord(data.ToRecord());

                // Drops the oldest rows until at most maxretrievalcount remain, and the RowCount
                // check stops the loop at 0 when the limit is negative. Example: a limit of 100
                // with 101 rows removes one row.
                while(stats.RowCount != 0 && stats.RowCount > maxretrievalcount) {
                    stats.RemoveFirstRow();
                }

                stats.Recalculate(true,-1);

                ++context.storecount;
            }

            /// <summary>
            /// On first use of a part number, creates a context with its loaded standard and caches
            /// it; returns null, without caching, when no standard exists.
            /// </summary>
            private RTContext GetContext(string partno) {
                if(!contextLookup.ContainsKey(partno)) {
                    if(!data.StandardExists(partno)) {
                        return null;
                    }

                    SPCStandard std = new SPCStandard(State.Ado,State.Cfg,partno,"0");

                    RTContext context = new RTContext(std);

                    contextLookup.Add(partno,context);

                    return context;
                }
                else {
                    return contextLookup[partno];
                }
            }

            /// <summary>
            /// Per-part state: the loaded standard, the stores made since it was loaded, and the
            /// filter and period it was loaded for.
            /// </summary>
            private class RTContext {
                public SPCStandard standard;
                public int storecount;
                public string filter;
                public string period;

                public RTContext(SPCStandard std) {
                    standard = std;
                    storecount = 0;
                }
            }
        }
    }
}

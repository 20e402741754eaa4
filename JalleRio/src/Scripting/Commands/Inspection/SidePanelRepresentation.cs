/*
 * Supplies the objects an inspection script works with at run time. These are a side panel of
 * labelled files and web pages, a message area naming a follow-up script, and a wrapper holding
 * the inspection's process, DMS part number, trace values, date/time, persisted values and where
 * to go next. Most script-visible members change this state and report problems through WriteError
 * or WriteConsole rather than throwing. Members marked MethodHidden let the host read the results
 * back. The wrapper's constructor sets process before the DMS part number because the part-number
 * setter builds its standard from the current process.
 */
using JalleRio.Scripting.Base;
using IronPython.Runtime;
using Microsoft.Scripting;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace JalleRio.Scripting.Commands.Inspection {
    /// <summary>
    /// itemtofront moves an item to the end of Items, so the last entry is the front one.
    /// </summary>
    public class SidePanelRepresentation : CommandBase {
        public List<SidePanelItem> Items;
        public SidePanelItem SelectedItem;
        public bool clearexistingitems;

        public SidePanelRepresentation(DEState state, IEnumerable<SidePanelItem> items, bool frontonrefresh) : base(state) {
            // The incoming sequence is copied into a new list, so adding and reordering here don't
            // touch the caller's collection.
            Items = items.ToList();
            this.frontonrefresh = frontonrefresh;
        }
        public bool frontonrefresh { get; set; }

        public int count { get => Items.Count; }

        /// <summary>
        /// Labels are rebuilt on each read, so changing the returned list has no effect on the
        /// panel.
        /// </summary>
        public List labels {
            get {
                List ret = new List();
                Items.ForEach(x => ret.Add(x.Label));
                return ret;
            }
        }

        public void selectitem(int index) {
            // An index past the end finds nothing because Skip does not throw, so SelectedItem
            // becomes null.
            SelectedItem = FindItemByIndex(index);
        }

        public void selectitem(string label) {
            SelectedItem = FindItemByLabel(label ?? "");
        }

        /// <summary>
        /// For example, with A, B, C the call itemtofront(0) leaves B, C, A; an index past the end
        /// does nothing.
        /// </summary>
        public void itemtofront(int index) {
            if(index < 0) {
                WriteError("index cannot be less than zero");
                return;
            }
            var item = FindItemByIndex(index);
            if(item != null) {
                Items.Remove(item);
                Items.Add(item);
            }
        }

        public void itemtofront(string label) {
            var item = FindItemByLabel(label ?? "");
            if(item != null) {
                Items.Remove(item);
                Items.Add(item);
            }
        }

        public void clear() {
            Items.Clear();
        }

        /// <summary>
        /// The path must name an existing file at the time of the call; a blank or missing path
        /// only writes an error and adds nothing. The new item has no PanelID, so IsNew reports it
        /// as new.
        /// </summary>
        public void addfile(string label, string path) {
            label = label ?? "";
            if(string.IsNullOrWhiteSpace(path)) {
                WriteError(DRANERELStrings.GetResourceString(ScriptStr.CannotBeEmpty, "Path"));
                return;
            }
            if(!System.IO.File.Exists(path)) {
                WriteError(DRANERELStrings.GetResourceString(ScriptStr.DoesNotExist, path));
                return;
            }
            Items.Add(new BrowserFilePanelItem() { Label = label, Resource = path });
        }

        /// <summary>
        /// Only blankness is checked here, with no existence check as in addfile. Files and web
        /// pages share BrowserFilePanelItem, with the path or URL held in Resource.
        /// </summary>
        public void addwebpage(string label, string url) {
            label = label ?? "";
            if(string.IsNullOrWhiteSpace(url)) {
                WriteError(DRANERELStrings.GetResourceString(ScriptStr.CannotBeEmpty, "URL"));
                return;
            }
            Items.Add(new BrowserFilePanelItem() { Label = label, Resource = url });
        }

        /// <summary>
        /// Matching ignores case and surrounding spaces, and the first match wins when labels
        /// repeat.
        /// </summary>
        private SidePanelItem FindItemByLabel(string label) => Items.Where(x => x.Label.ToUpper().Trim() == label.ToUpper().Trim()).FirstOrDefault();
        private SidePanelItem FindItemByIndex(int index) => Items.Skip(index).FirstOrDefault();

    }


    public class SidePanelItem {
        public Guid? PanelID;
        public string Label;
        /// <summary>
        /// An item counts as new until it has been given a PanelID.
        /// </summary>
        public bool IsNew { get => !PanelID.HasValue; }
    }

    public class BrowserFilePanelItem : SidePanelItem {
        public string Resource;
    }

    /// <summary>
    /// This acts a wrapper for the inspection - that way we can keep the messages separate from the actual info being tracked in layers.
    /// </summary>
    public class InspectionRepresentation : CommandBase {
        /// <summary>
        /// dmsStd is the current DMS standard and dtRepr is null while no valid date/time is set.
        /// traceValues is the caller's dictionary, so changes made here are seen by whoever passed
        /// it in.
        /// </summary>
        private DMSStandard dmsStd;
        private string origProc;
        private SubInspectionRepresentation curSubI;
        private Dictionary<int, string> traceValues;
        private DTRepresentation dtRepr;

        public InspectionRepresentation(DEState state, string name, string uniqueid, Dictionary<int, string> currentTraceValues, string proc, string dmspart, string dt,
            SubInspectionRepresentation si, List subilistIn, Dictionary<string, object> persistDict, bool storeRecords, MessageArea messagearea, SidePanelRepresentation sidepanel) : base(state) {
            dmsStd = null;
            traceValues = currentTraceValues;
            process = proc;
            // origProc keeps the starting process so ProcessChanged can compare against it.
            origProc = proc;
            // A null date/time leaves dtRepr null.
            if(dt != null) {
                datetime = dt;
            }
            if(!string.IsNullOrWhiteSpace(dmspart)) {
                dmspartnumber = dmspart;
            }
            curSubI = si;
            subinspectionlist = subilistIn;
            this.name = name;
            this.uniqueid = uniqueid;
            storerecords = storeRecords;
            persist = new Persistence(persistDict, WriteError);
            this.messagearea = messagearea;
            this.sidepanel = sidepanel;
        }

        //Method to register an update trigger - when this is called, an event should be thrown to force the GUI to update.
        [MethodHidden]
        public void RegisterUpdateTrigger(EventHandler handler) {
            // Assigning replaces any earlier handler, so only the handler registered last is fired
            // by update.
            TriggerUpdate = handler;
        }
        internal event EventHandler TriggerUpdate;
        public void update() { //This will fire the update event, IF it is registered - otherwise, nothing will happen.
            if(TriggerUpdate != null) {
                TriggerUpdate(this, new EventArgs());
            }
        }


        //Complete shutdown method
        [DebuggerNonUserCode]
        public void shutdown() {
            // The flag is set before throwing so it is already true while UserStopException
            // unwinds the running script.
            shutdownRequested = true;
            throw new UserStopException();
        }
        public bool shutdownRequested;

        //Interop Methods
        [MethodHidden]
        public DMSStandard GetDMSPartno() {
            return dmsStd;
        }

        [MethodHidden]
        public bool ProcessChanged() {
            // True once setprocess has replaced the starting process with a different string.
            return process != origProc;
        }


        [MethodHidden]
        public Dictionary<int, string> GetTraceDict() {
            return traceValues;
        }

        [MethodHidden]
        public DTRepresentation GetDTRep() {
            return dtRepr;
        }


        //Base methods and properties

        public SidePanelRepresentation sidepanel { get; private set; }

        public List subinspectionlist { get; private set; }
        private JumpLocation jumpTo = JumpLocation.None;

        public string process { get; private set; }
        public string name { get; private set; }
        public string uniqueid { get; private set; }
        public bool storerecords { get; set; }

        public Persistence persist { get; private set; }
        public string dmspartnumber {
            get {
                if(dmsStd == null) {
                    return null;
                }
                return dmsStd.PartNo;
            }
            set {
                // The standard is always rebuilt, even when the part/process pair doesn't exist.
                // That case only writes a console message, showing None for a null part or
                // process.
                dmsStd = new DMSStandard(State.Ado, State.Cfg, value, process);
                if(!DMSStandard.Exists(State.Ado, State.Cfg, value, process)) {
                    if(value == null) {
                        value = "None";
                    }
                    WriteConsole(DRANERELStrings.GetResourceString(ScriptStr.DMSPartProcNotExist, value, process ?? "None"));
                }
            }
        }
        /// <summary>
        /// First an empty process is rejected and the new one stored. Then every DMS part-number
        /// test of the current sub-inspection is rebound to it, and finally the inspection's own
        /// part. An explicit partno wins over the current part; with neither, the method stops
        /// after the tests. For example, setprocess("P2") with part X active rebuilds the standard
        /// as X on P2. False means the process or the pair was not found, but the changes are still
        /// applied.
        /// </summary>
        public bool setprocess(string process, string partno = null) {
            if(process.IsNullOrEmpty()) {
                WriteError(ScriptStr.ProcessNotBlankOrNull);
                return false;
            }
            bool ret = true;
            this.process = process;
            // Tests that are empty, of another type, or without a part are left alone.
            foreach(var test in curSubI.GetTests()) {
                if(test.Value == null) {
                    continue;
                }
                if(test.Value.Type != TestType.DMSPartNumber) {
                    continue;
                }
                DMSPartRepresentation part = (DMSPartRepresentation)test.Value;
                if(part.partno == null) {
                    continue;
                }
                part.partno = new DMSStandard(State.Ado, State.Cfg, part.partno.PartNo, process);
            }
            if(!DMSStandard.ProcessExists(State.Ado, State.Cfg, process)) {
                WriteConsole(DRANERELStrings.GetResourceString(ScriptStr.ProcessNotExist, process));
                ret = false;
            }

            if(partno == null && dmsStd != null) {
                partno = dmsStd.PartNo;
            } else if(partno == null) {
                return ret;
            }
            dmsStd = new DMSStandard(State.Ado, State.Cfg, partno, process);
            if(!DMSStandard.Exists(State.Ado, State.Cfg, partno, process)) {
                WriteConsole(DRANERELStrings.GetResourceString(ScriptStr.DMSPartProcNotExist, partno, process));
                ret = false;
            }
            return ret;
        }

        public MessageArea messagearea { get; private set; }
        /// <summary>
        /// Gets the trace value from the current trace values dict. If the index is not found, null is returned.
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string gettracevalue(int index) {
            if(traceValues.ContainsKey(index)) {
                return traceValues[index];
            }
            return null;
        }

        /// <summary>
        /// Sets the tracevalue dictionary to the passed in value for the corresponding key (index). If the key does not exist, the value is added.
        /// If the value param is null, it is translated into the empty string.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        public void settracevalue(int index, object value) {
            if(value == null) {
                value = "";
            }
            if(index < 1 || index > 48) {
                WriteError(ScriptStr.BadIndexNotExist);
            }
            // Values are stored as strings, e.g. 12.5 becomes "12.5", so gettracevalue returns
            // text whatever was set.
            if(traceValues.ContainsKey(index)) {
                traceValues[index] = value.ToString();
            } else {
                traceValues.Add(index, value.ToString());
            }
        }

        //Date/time stuff
        public string datetime {
            get {
                if(dtRepr == null) {
                    return null;
                }
                // Returns the internal long form as text, not a formatted date.
                return dtRepr.datetime.ToString();
            }
            set {
                long lng;
                // Input that parses as a whole number is taken as the internal long form directly.
                // Otherwise it is parsed as a date/time string, and input matching neither clears
                // the value.
                if(long.TryParse(value, out lng)) {
                    dtRepr = new DTRepresentation(lng, State, true, true);
                } else {
                    DateTime dt;
                    if(DateTime.TryParse(value, out dt)) {
                        dtRepr = new DTRepresentation(DRANERELStrings.DateToLong(dt), State, true, true);
                    } else {
                        dtRepr = null;
                    }
                }
            }
        }

        public void setnextsubi(string subiname) {
            // Each setnext call overwrites jumpTo and jumpName, so only the last target the script
            // asked for is kept.
            jumpTo = JumpLocation.SubInspection;
            jumpName = subiname;
        }
        public void setnextinspection(string name, bool isplannedinspection = false) {
            if(isplannedinspection) {
                jumpTo = JumpLocation.PlannedInspection;
            } else {
                jumpTo = JumpLocation.Inspection;
            }
            jumpName = name;
        }
        private string jumpName;
        [MethodHidden]
        public bool TryGetNextInspection(out string inspectionname) {
            // Each TryGet reports only its own jump kind, so at most one of the three returns
            // true.
            inspectionname = null;
            if(jumpTo == JumpLocation.Inspection) {
                inspectionname = jumpName;
                return true;
            }
            return false;
        }
        [MethodHidden]
        public bool TryGetNextPlannedInspection(out string plannedinspectionname) {
            plannedinspectionname = null;
            if(jumpTo == JumpLocation.PlannedInspection) {
                plannedinspectionname = jumpName;
                return true;
            }
            return false;
        }
        [MethodHidden]
        public bool TryGetNextSubInspection(out string nextsubi) {
            nextsubi = null;
            if(jumpTo == JumpLocation.SubInspection) {
                nextsubi = jumpName;
                return true;
            }
            return false;
        }

        public SubInspectionRepresentation cursubi { get { return curSubI; } }

        //Subclasses
        public class Persistence {
            /// <summary>
            /// dict is the caller's dictionary, so values set here are visible to the owner of that
            /// dictionary.
            /// </summary>
            private Dictionary<string, object> dict;
            private Action<string> error;
            public Persistence(Dictionary<string, object> dict, Action<string> writeErr) {
                this.dict = dict;
                error = writeErr;
            }

            public object this[string key] {
                get {
                    // A missing key reads as null; a blank key reports an error and also reads as
                    // null.
                    if(string.IsNullOrWhiteSpace(key)) {
                        error("Key cannot be empty");
                        return null;
                    }
                    if(!dict.ContainsKey(key)) {
                        return null; //Return null if not existing.
                    }
                    return dict[key];
                }
                set {
                    if(string.IsNullOrWhiteSpace(key)) {
                        error("Key cannot be empty");
                        return;
                    }
                    // Only strings and numbers are stored. Anything else, such as a list, is
                    // refused with an error and leaves any existing value in place.
                    if(!(value is string) && !DRANERELMath.isNumericType(value, false)) {
                        error("Input value is not a string or number");
                        return;
                    }
                    if(dict.ContainsKey(key)) {
                        dict[key] = value;
                    } else {
                        dict.Add(key, value);
                    }
                }
            }
        }
        /// <summary>
        /// None means no jump was requested.
        /// </summary>
        private enum JumpLocation { None, SubInspection, Inspection, PlannedInspection }
    }

    public class MessageArea : CommandBase {
        /// <summary>
        /// Holds the resolved inspection script design; it is null when no script is set or the
        /// name wasn't found.
        /// </summary>
        Design.ScriptDesign scriptDesign = null;
        public MessageArea(DEState state) : base(state) {
        }
        public string color { get; set; }
        public string text { get; set; }
        public string script {
            get {
                return scriptDesign?.Name;
            }
            set {
                // An empty name clears the script. A name not found writes a console message and
                // leaves the design null, so script then reads back null.
                if(string.IsNullOrEmpty(value)) {
                    scriptDesign = null;
                    return;
                }
                scriptDesign = Design.ScriptStorage.Get(State.Ado, State.Cfg, Design.DesignType.Inspection, value);
                if(scriptDesign == null) {
                    WriteConsole(DRANERELStrings.GetResourceString(ScriptStr.ScriptNotFound, value));
                }
            }
        }
        [MethodHidden]
        public Design.ScriptDesign GetScriptDesign() {
            return scriptDesign;
        }
    }
}

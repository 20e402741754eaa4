/*
 * Script-facing model of a rating test, with values running from min to max inside 0..9 and an
 * optional N/A slot at index 10. Per-value labels, defects and colors sit in three dictionaries,
 * which updateDictionaries fills for every value in range whenever min, max or showna changes.
 * Setters check their input; in the branches that reject it, they report through WriteError or
 * WriteConsole and leave the field unchanged. Force-note settings come either from setforcenote
 * or, for ecat -1, from the host's GetSubiForceEcat and GetSubiForceNote callbacks.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using JalleRio.Scripting.Base;
using IronPython.Runtime;
using IronPython.Runtime.Operations;
using IronPython.Runtime.Types;
using Microsoft.Scripting.Hosting;

namespace JalleRio.Scripting.Commands.Inspection
{
    public class RatingRepresentation : IndividualECATandEventDMSTest
    {
        private int sampleSize;
        private int minimum;
        private int maximum;
        private int ratingValue;
        private Dictionary<int, string> labels;
        private Dictionary<int, string> defects;
        private Dictionary<int, string> colors;
        private SPCStandard spcstd;
        private int vertSize;
        private int traceIdx;
        private int datStorage;
        private int secondRow;
        private bool showNA;
        /// <summary>
        /// 10 is one above the largest allowed max of 9, so the N/A slot never collides with a
        /// regular value.
        /// </summary>
        private readonly int naIdx = 10;
        private bool forceNote;
        private int forceEvent;
        private bool useSubiSettings;

        [MethodHidden]
        public Func<bool> GetSubiForceNote;

        [MethodHidden]
        public Func<int> GetSubiForceEcat;

        public RatingRepresentation(DEState state, int minimum, int maximum, int sampleSize, int ratingValue,
            SPCStandard spcstd, int vertSize, int traceIdx, Dictionary<int, string> trace, Dictionary<int, string> labels,
            Dictionary<int, string> defects, Dictionary<int, string> colors, string note, string label, bool visible,
            bool enabled, bool setncu, bool showna, int datastorage, int secondrowbeginswith, string eventSPC,
            string eventDMS, string cause, string actionTaken, 
            bool forceNote, int forceEvent, bool useSubiSettings, bool anchorPoint)
            : base(TestType.Rating, state, trace, eventSPC, eventDMS, cause, actionTaken, anchorPoint)
        {
            // The raw range fields are set before the property setters below, because showna and
            // secondrowbeginswith validate against, and fill dictionaries from, min and max.
            this.maximum = maximum;
            this.minimum = minimum;
            this.sampleSize = sampleSize;
            this.ratingValue = ratingValue;
            this.spcstd = spcstd;
            this.vertSize = vertSize;
            this.traceIdx = traceIdx;
            this.labels = labels;
            this.defects = defects;
            this.colors = colors;
            this.note = note;
            this.visible = visible;
            this.label = label;
            this.enabled = enabled;
            this.setncu = setncu;
            // Goes through the showna setter, so the dictionaries get entries for min..max (plus
            // 10 if enabled) right away.
            this.showna = showna;
            this.datastorage = datastorage;
            this.secondrowbeginswith = secondrowbeginswith;

            this.forceNote = forceNote;
            this.forceEvent = forceEvent;
            this.useSubiSettings = useSubiSettings;
        }

        public int samplesize
        {
            get { return this.sampleSize; }
            set 
            {
                if (value < 0)
                    WriteError(ScriptStr.BadValueNegative);
                this.sampleSize = value;
            }
        }

        public int min
        {
            get { return this.minimum; }
            set 
            {
                // Rejected when not below the current max or outside 0..9; for example, with max
                // 5, min = 5 is rejected.
                if (value >= this.max)
                    WriteError(DRANERELStrings.GetResourceString(ScriptStr.MinCannotBeGreaterOrEqualToMax, value.ToString(), this.max.ToString()));
                else if (value < 0 || value > 9)
                    WriteError(DRANERELStrings.GetResourceString(ScriptStr.ValueMustBeBetween0and8, value.ToString()));
                else
                {
                    this.minimum = value;
                    // Adds missing entries for the new range; entries that fall outside it stay in
                    // the dictionaries.
                    this.updateDictionaries();
                }
            }
        }

        public int max
        {
            get { return this.maximum; }
            set 
            {
                // Rejected when not above the current min or outside 0..9; for example, with min
                // 2, max = 2 is rejected.
                if (value <= this.min)
                    WriteError(DRANERELStrings.GetResourceString(ScriptStr.MaxCannotBeLessOrEqualToMin, value.ToString(), this.min.ToString()));
                else if (value < 0 || value > 9)
                    WriteError(DRANERELStrings.GetResourceString(ScriptStr.ValueMustBeBetween1and9, value.ToString()));
                else
                {
                    this.maximum = value;
                    this.updateDictionaries();
                }
            }
        }

        public int valuenumber
        {
            get { return this.ratingValue; }
            set 
            {
                // Accepts min..max, -1 for "no value", or 10 when showna is on; for example, with
                // min 1 and max 5, 10 is rejected unless N/A is shown.
                if((value < this.min || value > this.max) && value != -1 && (!this.showna || value != this.naIdx || !this.showNA))
                    WriteError(DRANERELStrings.GetResourceString(ScriptStr.ValueNumberInvalidValue, value.ToString(), this.min.ToString(), this.max.ToString()));
                else
                    this.ratingValue = value;
            }
        }

        public string valuelabel
        {
            get 
            {
                // -1 means no rating is chosen, so there is no label.
                if (this.ratingValue == -1)
                    return null;
                else if (!this.labels.ContainsKey(this.ratingValue))
                {
                    this.WriteConsole(DRANERELStrings.GetResourceString(ScriptStr.NoBlankSetForSpecifiedValue, ScriptStr.Label));
                    return null;
                }
                else
                    return this.labels[this.ratingValue];
            }
        }

        public string partno
        {
            get 
            {
                if (this.spcstd != null)
                    return this.spcstd.PartNo;
                else
                    return null;
            }
            set 
            {
                // A blank value clears the standard; any other value must exist as an SPC standard
                // and is loaded with "0" as its second key.
                if (string.IsNullOrWhiteSpace(value))
                {
                    this.spcstd = null;
                }
                else if (!SPCStandard.Exists(this.State.Ado, this.State.Cfg, value, 0))
                    this.WriteError(DRANERELStrings.GetResourceString(ScriptStr.SPCStdNotExists, value));
                else
                    this.spcstd = new SPCStandard(this.State.Ado, this.State.Cfg, value, "0");
            }
        }

        public int trace
        {
            get { return this.traceIdx; }
            set 
            {
                // Valid trace indices run from 0 to MaxTraceField inclusive.
                if (value < 0 || value > this.State.Cfg.MaxTraceField())
                    this.WriteError(DRANERELStrings.GetResourceString(ScriptStr.TraceNotBetween0andMaxTraceField, value.ToString(), this.State.Cfg.MaxTraceField().ToString()));
                else
                    this.traceIdx = value;
            }
        }

        public bool enabled { get; set; }
        public string note { get; set; }
        public bool visible { get; set; }

        public int verticalsize
        {
            get { return this.vertSize; }
            set 
            {
                // Only 0 and 1 are stored; anything else goes to the console and is ignored.
                if (value == 0 || value == 1)
                    this.vertSize = value;
                else
                    this.WriteConsole(DRANERELStrings.GetResourceString(ScriptStr.VerticalSizeNotValid, value.ToString()));
            }
        }

        public int datastorage
        {
            get { return this.datStorage; }
            set 
            {
                if (value < 0 || value > 3)
                    this.WriteError(DRANERELStrings.GetResourceString(ScriptStr.DataStorageInvalidValue, value.ToString()));
                else
                    this.datStorage = value;
            }
        }

        public int secondrowbeginswith
        {
            get { return this.secondRow; }
            set 
            {
                // Valid values are -1, 10, or min+1..max; for example, min 1 and max 5 allow 2..5.
                if(value != -1 && value != this.naIdx && (value <= this.min || value > this.max))
                    this.WriteConsole(DRANERELStrings.GetResourceString(ScriptStr.SecondRowInvalidValue, value.ToString(), (this.min + 1).ToString(), this.max.ToString()));
                else
                    this.secondRow = value;
            }
        }

        public string label { get; set; }
        public bool setncu { get; set; }

        public bool showna
        {
            get { return this.showNA; }
            set
            {
                // Turning showna off does not remove an existing N/A entry from the dictionaries.
                this.showNA = value;
                this.updateDictionaries();
            }
        }

        public void setforcenote(int ecat, bool note = false)
        {
            // ecat must be -1, 0 or 1; -1 switches to the host's settings, and any other value
            // stores ecat and note directly.
            if (ecat < -1 || ecat > 1)
                this.WriteError(DRANERELStrings.GetResourceString(ScriptStr.EcatIsNotValidDMSTest, ecat.ToString()));
            else if (ecat == -1)
            {
                this.useSubiSettings = true;
                int? c = GetSubiForceEcat?.Invoke();
                // If a host callback is missing, the method returns early; useSubiSettings is
                // already true, but the remaining fields keep their old values.
                if (c == null)
                    return;
                this.forceEvent = (int)c;
                bool? d = GetSubiForceNote?.Invoke();
                if (d == null)
                    return;
                this.forceNote = (bool)d;
            }
            else
            {
                this.useSubiSettings = false;
                this.forceEvent = ecat;
                this.forceNote = note;
            }

        }

        public List getforcenote()
        {
            // Returns an IronPython list of [event, note], where event is -1 while host settings
            // are in use.
            return new List() { this.useSubiSettings ? -1 : this.forceEvent, this.forceNote };
        }

        public void setlabel(int value, string newlabel)
        {
            if (!this.idxIsValid(value))
                return;
            // An empty label falls back to the default: the N/A text for index 10, otherwise, for
            // example, "3: " for value 3.
            if (string.IsNullOrEmpty(newlabel))
                newlabel = value == this.naIdx ? ScriptStr.NA : string.Format("{0}: ", value.ToString());
            this.labels[value] = newlabel;
        }

        public string getlabel(int value)
        {

            if (!this.idxIsValid(value))
                return null;
            else if (!this.labels.ContainsKey(value))
            {
                this.WriteConsole(DRANERELStrings.GetResourceString(ScriptStr.NoBlankSetForSpecifiedValue, ScriptStr.Label));
                return null;
            }
            else
                return this.labels[value];
        }

        public void setdefect(int value, string newDefect)
        {
            if (!this.idxIsValid(value))
                return;
            else if (string.IsNullOrEmpty(newDefect))
                this.defects[value] = null;
            else
            {
                // A non-empty defect must match a description in the defect cache, which is
                // fetched anew on every call.
                JalleRio.Retrieval.DMDLManager dmdlM = new Retrieval.DMDLManager(this.State.Ado, this.State.Cfg);
                JalleRio.Retrieval.DefectCache dc = dmdlM.GetCache();
                if (!dc.ContainsDescription(newDefect))
                    this.WriteError(DRANERELStrings.GetResourceString(ScriptStr.DefectDoesNotExist, newDefect));
                else
                    this.defects[value] = newDefect;
            }
        }

        public string getdefect(int value)
        {
            if (!this.idxIsValid(value))
                return null;
            else if (!this.defects.ContainsKey(value))
            {
                this.WriteConsole(DRANERELStrings.GetResourceString(ScriptStr.NoBlankSetForSpecifiedValue, ScriptStr.Defect));
                return null;
            }
            else
                return string.IsNullOrEmpty(this.defects[value]) ? null : this.defects[value];
        }

        public void setcolor(int value, string newColor)
        {
            if (!this.idxIsValid(value))
                return;
            else
                this.colors[value] = newColor;
        }

        public string getcolor(int value)
        {
            if (!this.idxIsValid(value))
                return null;
            else if (!this.colors.ContainsKey(value))
            {
                this.WriteConsole(DRANERELStrings.GetResourceString(ScriptStr.NoBlankSetForSpecifiedValue, ScriptStr.Color));
                return null;
            }
            else
                return this.colors[value];
        }

        private bool idxIsValid(int value)
        {
            // An index is valid when it lies within min..max, or when it is 10 and N/A is shown.
            if ((value < this.min || value > this.max) && (value != this.naIdx || !this.showNA))
            {
                this.WriteError(DRANERELStrings.GetResourceString(ScriptStr.ValueMustBeBetweenMinAndMax, value.ToString(), this.min.ToString(), this.max.ToString()));
                return false;
            }
            else
                return true;
        }

        private void updateDictionaries()
        {
            // Only fills keys that are missing, so labels, defects and colors set earlier survive
            // range changes; for example, min 1, max 3 with showna on yields keys 1, 2, 3 and 10.
            Action<int> addNotExisting = (i) =>
            {
                if (!this.labels.ContainsKey(i))
                    this.labels[i] = i == this.naIdx ? ScriptStr.NA : string.Format("{0}: ", i.ToString());
                if (!this.defects.ContainsKey(i))
                    this.defects[i] = string.Empty;
                if (!this.colors.ContainsKey(i))
                    this.colors[i] = null;
            };
            for (int i = this.min; i < this.max + 1; i++)
                addNotExisting(i);
            if (this.showna)
                addNotExisting(this.naIdx);
        }

        [MethodHidden]
        public Dictionary<int, string> GetLabels() => this.labels;

        [MethodHidden]
        public Dictionary<int, string> GetDefects() => this.defects;

        [MethodHidden]
        public Dictionary<int, string> GetColors() => this.colors;

        [MethodHidden]
        public SPCStandard GetSPCStandard() => this.spcstd;

        [MethodHidden]
        public void UpdateForceNote(bool forceNote) => this.forceNote = forceNote;

        [MethodHidden]
        public void UpdateForceEvent(int forceEvent) => this.forceEvent = forceEvent;

        /// <summary>
        /// True when forceEvent is odd or equals 8; for example, 1 and 8 give true, while 0 and 2
        /// give false.
        /// </summary>
        [MethodHidden]
        public bool GetForceEventValue() => ((this.forceEvent & 1) == 1 || this.forceEvent == 8);

        [MethodHidden]
        public bool GetForceNoteValue() => this.forceNote;

        [MethodHidden]
        public bool GetUseSubiSettings() => this.useSubiSettings;
    }
}

/*
 * Defines the keys that identify standards and the DMS record keyed by them. SPCStandardKey,
 * DMSPartProcKey and DMSProcessKey compare their string fields with ordinal case-insensitive rules
 * and hash them the same way, so they behave consistently as dictionary or set keys. FormatStr
 * gives a display form, and IsValid requires every field to be non-empty. DMSRecord exposes its
 * part and process as a DMSPartProcKey and can copy itself into new containers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.Retrieval.Data.Models
{
    public abstract class StandardKey
    {
        protected StandardKey() { }
        public abstract String FormatStr();
        public abstract bool IsValid { get; }
    }

    public class SPCStandardKey : StandardKey, IEquatable<SPCStandardKey>
    {
        public string partnumber;

        public SPCStandardKey() { }
        public SPCStandardKey(String partnumber) { this.partnumber = partnumber; }

        public override bool IsValid { get { return !String.IsNullOrEmpty(this.partnumber); } }
        /// <summary>
        /// StringComparer.OrdinalIgnoreCase.GetHashCode throws ArgumentNullException on null, so
        /// partnumber must be set before the key is hashed, for example by adding it to a
        /// dictionary.
        /// </summary>
        public override int GetHashCode() { return StringComparer.OrdinalIgnoreCase.GetHashCode(this.partnumber); }
        /// <summary>
        /// "ABC" and "abc" are equal here, which matches the hash above.
        /// </summary>
        public bool Equals(SPCStandardKey other) { return String.Equals(this.partnumber, other.partnumber, StringComparison.OrdinalIgnoreCase); }
        public override bool Equals(Object obj)
        {
            SPCStandardKey ostd;
            if ((ostd = obj as SPCStandardKey) != null)
                return this.Equals(ostd);
            return false;
        }

        public override String FormatStr() { return this.partnumber; }

        public override String ToString() { return String.Format("SPC Partno Key: {0}", this.FormatStr()); }
    }

    public abstract class DMSStandardKey : StandardKey
    {
        protected DMSStandardKey() { }
    }

    public class DMSPartProcKey : DMSStandardKey, IEquatable<DMSPartProcKey>
    {
        public string partnumber, process;

        public DMSPartProcKey() { }
        public DMSPartProcKey(String partnumber, String process)
        {
            this.partnumber = partnumber;
            this.process = process;
        }

        public override int GetHashCode()
        {
            // Multiply-add over both case-insensitive hashes, so swapping part number and process
            // usually changes the hash; both fields must be non-null to hash.
            int hash = 17;
            hash = (hash * 23) + StringComparer.OrdinalIgnoreCase.GetHashCode(partnumber);
            hash = (hash * 23) + StringComparer.OrdinalIgnoreCase.GetHashCode(process);
            return hash;
        }
        public override bool Equals(object obj)
        {
            DMSPartProcKey pp_key;
            if ((pp_key = obj as DMSPartProcKey) != null)
                return this.Equals(pp_key);
            return false;
        }
        /// <summary>
        /// Both fields must match ignoring case, and other must not be null.
        /// </summary>
        public bool Equals(DMSPartProcKey other)
        {
            return String.Equals(this.partnumber, other.partnumber, StringComparison.OrdinalIgnoreCase)
                && String.Equals(this.process, other.process, StringComparison.OrdinalIgnoreCase);
        }

        public override bool IsValid
        {
            get { return !String.IsNullOrEmpty(this.partnumber) && !String.IsNullOrEmpty(this.process); }
        }
        /// <summary>
        /// Joins the two fields with a tab, so part "P1" and process "WELD" give "P1\tWELD".
        /// </summary>
        public override string FormatStr() { return this.partnumber + "\t" + this.process; }
        public override String ToString()
        {
            return String.Format("DMS Part/Proc Key: {0}", this.FormatStr());
        }
    }

    public class DMSProcessKey : DMSStandardKey, IEquatable<DMSProcessKey>
    {
        public string process;

        public override bool IsValid
        {
            get { return !String.IsNullOrEmpty(this.process); }
        }
        public override int GetHashCode() { return StringComparer.OrdinalIgnoreCase.GetHashCode(this.process); }
        public override bool Equals(Object obj)
        {
            DMSProcessKey pr_key;
            if ((pr_key = obj as DMSProcessKey) != null)
                return this.Equals(pr_key);
            return false;
        }
        public bool Equals(DMSProcessKey other) { return String.Equals(this.process, other.process, StringComparison.OrdinalIgnoreCase); }

        public DMSProcessKey() { }
        public DMSProcessKey(String process) { this.process = process; }

        public override String FormatStr() { return this.process; }

        public override String ToString() { return String.Format("DMS Process Key: {0}", this.FormatStr()); }
    }

    public class DMSRecord : KeyedDataRecord<DMSPartProcKey>
    {
        public String PartNumber;
        public String Process;
        public int SampleSize, NCU, SumDefects;
        public int NoteFlag;
        public String NoteContents;
        public String EventShort;

        public List<DefectEntry> Defects = new List<DefectEntry>();

        public bool IsNoteRetrieved { get { return this.NoteContents != null; } }
        /// <summary>
        /// Only bit 0 of NoteFlag is tested: 1 and 3 mean a note exists, 2 does not.
        /// </summary>
        public bool HasNote { get { return (NoteFlag & 1) == 1; } }
        /// <summary>
        /// Exact ordinal match: only a single asterisk marks an outlier.
        /// </summary>
        public bool IsOutlier { get { return this.EventShort == "*"; } }

        public override DMSPartProcKey Standard
        {
            get { return new DMSPartProcKey(this.PartNumber, this.Process); }
        }

        /// <summary>
        /// Trace and Defects are rebuilt into new containers, so adding or removing entries on the
        /// copy leaves this record unchanged; the containers hold the same entries.
        /// </summary>
        public DMSRecord Copy()
        {
            return new DMSRecord()
            {
                PartNumber = this.PartNumber,
                Process = this.Process,

                DateTime = this.DateTime,
                Trace = this.Trace.ToDictionary(x => x.Key, y => y.Value),
                SampleSize = this.SampleSize,
                NCU = this.NCU,
                SumDefects = this.SumDefects,
                NoteFlag = this.NoteFlag,
                EventShort = this.EventShort,
                NoteContents = this.NoteContents,
                Defects = this.Defects.ToList()
            };
        }

        public override String ToString()
        {
            // The defect total is the sum of each entry's Count, so an empty list prints 0.
            return String.Format("DMS Record, {0}, {1}, {2} Defects", this.PartNumber, this.Process, this.Defects.Select(x => x.Count).Sum());
        }
    }
}

/*
 * Defines the bundle of retrieval parameters (standards, period, filter, config and count) and the
 * SPC record, whose key and flag properties are derived from its fields.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace JalleRio.Retrieval.Data.Models
{
    public class RetrievalInfo
    {
        public bool spc;
        public StdList standards;
        public Period period;
        public JalleRio.Retrieval.Data.Models.Filter filter;
        public int configID;
        public int count;
    }


    public class SPCRecord : KeyedDataRecord<SPCStandardKey>
    {
        public String PartNumber;
        public int SubgroupSize;
        public int Event;
        public int Cause;
        public int ActionTaken;
        public int RTF;
        public int Bypass;
        public int VFlags;
        public List<double?> Data;
        public string NoteContents;

        /// <summary>
        /// Only a positive Bypass counts, so zero and negative values mean not bypassed.
        /// </summary>
        public bool IsBypassed { get { return this.Bypass > 0; } }
        public bool AnchorPoint
        {
            // Flag 8 of VFlags, read and written through the DRANERELMath helpers.
            get { return DRANERELMath.BitIsSet(this.VFlags, 8); }
            set { this.VFlags = DRANERELMath.SetBit(this.VFlags, 8, value); }
        }

        public bool Outlier { get { return DRANERELMath.BitIsSet(this.VFlags, 1); } }

        /// <summary>
        /// Null means the note has not been fetched; an empty string still counts as retrieved.
        /// </summary>
        public bool IsNoteRetrieved { get { return this.NoteContents != null; } }

        public override SPCStandardKey Standard
        {
            // Returns a new key on each call; keys compare part numbers case-insensitively.
            get { return new SPCStandardKey(this.PartNumber); }
        }

        public override string ToString()
        {
            return String.Format("SPC Record: {0} {1}", PartNumber ?? "", DateTimeDisplayStr ?? "");
        }
    }
}

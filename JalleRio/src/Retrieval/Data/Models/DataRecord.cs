/*
 * Base shape for a retrieved record: a timestamp, where DateTime.MinValue marks it absent, and
 * trace values keyed by trace index. Both the DB string form and the display string form yield
 * null when no timestamp is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.Retrieval.Data.Models
{
    public abstract class DataRecord
    {
        protected DataRecord() { }
        
        public DateTime DateTime = InvalidDateTime;
        public readonly static DateTime InvalidDateTime = DateTime.MinValue;
        public string DateTimeDBStr
        {
            get
            {
                if (HasDateTime)
                {
                    return HSIStrings.DateToStr(this.DateTime);
                }
                else
                {
                    return null;
                }
            }
            // Parsing is left to HSIStrings.StrToDate, and whatever it returns becomes the stored
            // timestamp.
            set { DateTime = HSIStrings.StrToDate(value); }
        }
        public string DateTimeDisplayStr
        {
            get
            {
                if (HasDateTime)
                {
                    return this.DateTime.ToString();
                }
                else
                {
                    return null;
                }
            }
        }

        public bool HasDateTime => this.DateTime != InvalidDateTime;

        /// <summary>
        /// This is the largest trace key, not the count. Keys 1 and 5 give 5, and an empty map
        /// gives 0.
        /// </summary>
        public int MaxTrace => Trace.Count == 0 ? 0 : Trace.Keys.Max();

        public Dictionary<int, string> Trace = new Dictionary<int, string>();
    }

    public abstract class KeyedDataRecord<TStandard> : DataRecord where TStandard : StandardKey
    {
        public abstract TStandard Standard { get; }
    }

    public static class DataRecordExtensions
    {
        /// <summary>
        /// Returns null rather than throwing when the index has no value.
        /// </summary>
        public static string GetTrace(this DataRecord record, int traceidx)
        {
            if(record.Trace.ContainsKey(traceidx))
            {
                return record.Trace[traceidx];
            }
            return null;
        }
    }
}

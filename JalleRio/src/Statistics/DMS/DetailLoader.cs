/*
 * GroupedStats receives records as a RecordConsumer and asks the subclass to split each one into
 * (group key, record) pairs. It forwards each pair to a consumer kept per key and creates that
 * consumer on first use. GroupKey is a value key of string fragments compared element by element,
 * so keys built from equal strings share a bucket. DMSGroupedStats fixes the record type to
 * DMSRecord.
 */
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data.Models;
using JalleRio.Statistics.DMS;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Diagnostics;
using System.Collections.Concurrent;
namespace JalleRio.Statistics.DMS
{
    public abstract class DMSGroupedStats<ZEntry, WConsumer> : GroupedStats<DMSRecord, ZEntry, WConsumer>
        where ZEntry : DetailEntry
        where WConsumer : IRecordConsumer<DMSRecord>
    { }
    
    public abstract class GroupedStats<TRecord, ZEntry, WConsumer> : RecordConsumer<TRecord>
        where TRecord : DataRecord
        where ZEntry : DetailEntry
        where WConsumer : IRecordConsumer<TRecord>
    {
        /// <summary>
        /// The comparer defers to GroupKey's own Equals and GetHashCode, so lookups compare
        /// fragment contents rather than array references.
        /// </summary>
        protected readonly Dictionary<GroupKey, WConsumer> statLookup = new Dictionary<GroupKey, WConsumer>(new GroupKeyComparer());

        protected override void Update(TRecord record)
        {
            foreach (RecordGroup rg in GetRecordCategories(record))
            {
                if (!statLookup.ContainsKey(rg.Group))
                {
                    // A record can yield several pairs, so one record may be added to several
                    // group consumers.
                    statLookup[rg.Group] = GetNewConsumer();
                }
                this.statLookup[rg.Group].AddRecord(rg.Record);
            }
        }

        protected abstract WConsumer GetNewConsumer();

        /// <returns>RecordGroup, with DataRecord only having fragment stats necessary to build correct GroupKey.</returns>
        protected abstract IEnumerable<RecordGroup> GetRecordCategories(TRecord record);

        public abstract IEnumerable<ZEntry> GetGroupEntries();

        public virtual IEnumerable<GroupKey> GetCategories()
        {
            return this.statLookup.Keys;
        }

        private class GroupKeyComparer : IEqualityComparer<GroupKey>
        {
            public bool Equals(GroupKey x, GroupKey y)
            {
                return x.Equals(y);
            }

            public int GetHashCode(GroupKey obj)
            {
                return obj.GetHashCode();
            }
        }

        protected struct RecordGroup
        {
            public GroupKey Group;
            public TRecord Record;
        }
    }

    public struct GroupKey
    {
        /// <summary>
        /// Fragments and every fragment in it must be non-null; otherwise hashing or the length
        /// check throws.
        /// </summary>
        public readonly string[] Fragments;

        public GroupKey(string fragment)
            : this(new[] { fragment })
        { }

        public GroupKey(IEnumerable<string> fragments)
        {
            this.Fragments = fragments.ToArray();
        }
        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                // The hash depends on order because each step multiplies the running value by 31
                // before adding the next hash. One fragment with hash h gives 19*31+h = 589+h.
                int accumalator = 19;
                foreach (string fragment in this.Fragments)
                {
                    accumalator = (accumalator * 31) + fragment.GetHashCode();
                }
                return accumalator;
            }
        }
        public override bool Equals(object obj)
        {
            return obj is GroupKey && Equals((GroupKey)obj);
        }

        public bool Equals(GroupKey key)
        {
            // Keys are equal only when they have the same length and ordinal, case-sensitive
            // string equality at each position, so ("a") and ("a","") differ.
            if (key.Fragments.Length != this.Fragments.Length)
            {
                return false;
            }
            for (int i = 0; i < this.Fragments.Length; i++)
            {
                if (this.Fragments[i] != key.Fragments[i])
                {
                    return false;
                }
            }
            return true;
        }
    }
    /// <summary>
    /// Base for result rows; each row carries the key of the group it summarises.
    /// </summary>
    public abstract class DetailEntry
    {
        public GroupKey Group;
    }
}

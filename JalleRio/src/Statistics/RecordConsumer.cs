/*
 * Base for record accumulators: records arrive singly or as a sequence, each passes IncludeRecord,
 * which accepts all unless overridden, and then reaches the subclass's Update.
 */
using System.Collections.Generic;
using JalleRio.Retrieval.Data.Models;

namespace JalleRio.Statistics
{
    public abstract class RecordConsumer<T> : IRecordConsumer<T> where T : DataRecord
    {
        public const long OneHundred = 100;
        public const long OneThousand = OneHundred * 10;
        public const long OneMillion = OneThousand * OneThousand;
        /// <summary>
        /// Integer scale constants; OneBillion is 10^9, which fits in a long.
        /// </summary>
        public const long OneBillion = OneThousand * OneMillion;

        public void AddRecord(IEnumerable<T> records)
        {
            foreach (T record in records)
                AddRecord(record);
        }

        public void AddRecord(T record)
        {
            if (IncludeRecord(record))
                Update(record);
        }

        protected abstract void Update(T record);

        protected virtual bool IncludeRecord(T record) => true;
    }
}

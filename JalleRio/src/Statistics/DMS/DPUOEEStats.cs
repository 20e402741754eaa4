/*
 * Groups DMS records into multi-level categories, one key part per configured GroupLevel, taken
 * from a trace field or a calendar-based date bucket. Each record goes to exactly one GroupKey
 * built in GroupLevels order. SharedStats follows the full date range seen so far, and
 * GenerateCategories uses it to list every bucket in that range per level and combines the lists
 * as a Cartesian product. GetCategories caches that list, and Update clears the cache so new
 * records can widen the range.
 */
using JalleRio.Retrieval.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.Statistics.DMS
{
    /// <summary>
    /// Describes one grouping dimension; GroupBy is Defect by default, which GetRecordCategories
    /// does not handle.
    /// </summary>
    public class GroupLevel
    {
        public GroupSortType GroupBy = GroupSortType.Defect;
        public List<string> TraceList = new List<string>();
        /// <summary>
        /// Passed to record.GetTrace when GroupBy is Trace.
        /// </summary>
        public int TraceGroupIndex = -1;
        public DateChunkSize GroupByDateChunkSize = DateChunkSize.Week;
    }

    public class DPUOEEConfig : DMSStatsConfig
    {
        /// <summary>
        /// The order of this list fixes the order of the parts in every GroupKey.
        /// </summary>
        public List<GroupLevel> GroupLevels = new List<GroupLevel>();
    }

    public abstract class DPUOEEDetail<TDetail, VConfig, ZStats> : DMSGroupedStats<TDetail, ZStats>
        where TDetail : DetailEntry
        where VConfig : DPUOEEConfig
        where ZStats : RecordConsumer<DMSRecord>
    {
        /// <summary>
        /// Cached result of GetCategories; null means it must be rebuilt.
        /// </summary>
        public List<GroupKey> CategoryLookup = null;
        public readonly VConfig Config;
        /// <summary>
        /// Tracks the low and high record dates that GenerateIndividualCategoryValues enumerates
        /// for date levels.
        /// </summary>
        private readonly SimpleStats<DMSRecord, VConfig> SharedStats;
        private readonly CalendarHelper CalendarHelper;

        public DPUOEEDetail(VConfig config)
        {
            Config = config;
            SharedStats = new SimpleStats<DMSRecord, VConfig>(config);
            CalendarHelper = new CalendarHelper(Config.Calendar);
        }

        protected override void Update(DMSRecord record)
        {
            // The cache is dropped before the new record is counted, so the next GetCategories
            // sees the widened date range.
            CategoryLookup = null;
            SharedStats.AddRecord(record);
            base.Update(record);
        }

        protected override IEnumerable<RecordGroup> GetRecordCategories(DMSRecord record)
        {
            // Any GroupBy other than Trace or Datetime throws here, including the Defect default
            // of GroupLevel.
            var list = Config.GroupLevels.Select(level =>
            {
                switch (level.GroupBy)
                {
                    case GroupSortType.Trace:
                        return record.GetTrace(level.TraceGroupIndex);
                    case GroupSortType.Datetime:
                        return GetDateCategoryString(level, record.DateTime);
                    default:
                        throw new NotImplementedException();
                }
            }).ToArray();
            // Each record belongs to exactly one group, whose key has one string per GroupLevel.
            return new RecordGroup[]
            {
                new RecordGroup { Group = new GroupKey(list), Record = record }
            };
        }

        private string GetDateCategoryString(GroupLevel level, DateTime dt)
        {
            switch (level.GroupByDateChunkSize)
            {
                case DateChunkSize.Quarter:
                    var quarter = CalendarHelper.GetQuarter(dt);
                    return $"Q{quarter.Quarter} {quarter.Year}";
                case DateChunkSize.Month:
                    var month = CalendarHelper.GetMonth(dt);
                    // The month name in "MMM yyyy" comes from the current culture.
                    return new DateTime(month.Year, month.Month, 1).ToString("MMM yyyy");
                case DateChunkSize.Week:
                    var week = CalendarHelper.GetWeek(dt);
                    return $"W{week.Week} {week.Year.ToString()}";
                case DateChunkSize.Day:
                    // In "d/M/yyyy" the "/" is the culture's date separator, so these strings
                    // depend on the current culture.
                    return CalendarHelper.StartOfDayOffset(dt).ToString("d/M/yyyy");
                case DateChunkSize.Hour:
                    return $"H{CalendarHelper.StartOfDayOffset(dt).ToString("HH d/M/yyyy")}";
                case DateChunkSize.ShiftDay:
                    dt = CalendarHelper.StartOfDayOffset(dt);
                    var shift = CalendarHelper.GetShift(dt, false);
                    // The shift is looked up on the day-offset time, and the day is printed
                    // alongside it.
                    return $"{dt.ToString("d/M/yyyy")} Shift {shift}";
                case DateChunkSize.Minute30:
                    // The time-slice formats use the same "d/M/yyyy HH:mm" pattern and differ only
                    // in the slice length passed to CalendarHelper.
                    return CalendarHelper.GetTimeSlice(dt, 30).ToString("d/M/yyyy HH:mm");
                case DateChunkSize.Minute20:
                    return CalendarHelper.GetTimeSlice(dt, 20).ToString("d/M/yyyy HH:mm");
                case DateChunkSize.Minute10:
                    return CalendarHelper.GetTimeSlice(dt, 10).ToString("d/M/yyyy HH:mm");
                case DateChunkSize.Minute15:
                    return CalendarHelper.GetTimeSlice(dt, 15).ToString("d/M/yyyy HH:mm");
                case DateChunkSize.Minute5:
                    return CalendarHelper.GetTimeSlice(dt, 5).ToString("d/M/yyyy HH:mm");
                default:
                    throw new NotImplementedException();
            }
        }

        public IEnumerable<GroupKey> GenerateCategories()
        {
            // Each level's values are materialised as an array before the product is built.
            var individualFields = Config.GroupLevels.Select(x => GenerateIndividualCategoryValues(x).ToArray()).ToArray();
            var cartesian = CartesianProduct(individualFields);
            return cartesian.Select(x => new GroupKey(x));
        }

        private static IEnumerable<IEnumerable<T>> CartesianProduct<T>(IEnumerable<IEnumerable<T>> sequences)
        {
            // Seeding with one empty sequence makes zero levels yield one empty combination, while
            // any level with no values yields none.
            IEnumerable<IEnumerable<T>> empty = new[] { Enumerable.Empty<T>() };
            IEnumerable<IEnumerable<T>> result = empty;
            foreach (var s in sequences)
            {
                var s1 = s;
                // Example: levels {A, B} and {W1, W2} give A W1, A W2, B W1, B W2, with the last
                // level varying fastest.
                result = result.SelectMany(_ => s1.Select(x => _.Concat(new[] { x })));
            }

            return result;
        }

        public IEnumerable<string> GenerateIndividualCategoryValues(GroupLevel level)
        {
            if (level.GroupBy == GroupSortType.Trace)
            {
                // Trace categories are the configured TraceList as given, not the values seen in
                // records.
                return level.TraceList;
            }
            else if (level.GroupBy == GroupSortType.Datetime)
            {
                // With no records seen there are no date buckets, so the Cartesian product yields
                // no categories at all.
                if (!SharedStats.HighDateTime.HasValue)
                    return new string[0];
                var timespan = SharedStats.HighDateTime - SharedStats.LowDateTime;

                switch (level.GroupByDateChunkSize)
                {
                    case DateChunkSize.Day:
                    case DateChunkSize.Week:
                    case DateChunkSize.Month:
                    case DateChunkSize.Quarter:
                        // Dates are sampled once per day from the low date up to the high date,
                        // which is sampled too, and Distinct merges days that fall in the same
                        // week, month or quarter. A span under one day gives one category.
                        return Enumerable.Range(0, timespan.Value.Days + 1).Select(x => GetDateCategoryString(level, SharedStats.LowDateTime.Value.AddDays(x))).Concat(new[] { GetDateCategoryString(level, SharedStats.HighDateTime.Value) }).Distinct();
                    case DateChunkSize.Hour:
                    case DateChunkSize.ShiftDay:
                        // Hourly sampling covers whole hours of the span: 2h30m gives offsets 0, 1
                        // and 2 hours plus the high date.
                        return Enumerable.Range(0, timespan.Value.Days * 24 + timespan.Value.Hours + 1).Select(x => GetDateCategoryString(level, SharedStats.LowDateTime.Value.AddHours(x))).Concat(new[] { GetDateCategoryString(level, SharedStats.HighDateTime.Value) }).Distinct();
                    case DateChunkSize.Minute5:
                    case DateChunkSize.Minute10:
                    case DateChunkSize.Minute15:
                    case DateChunkSize.Minute20:
                    case DateChunkSize.Minute30:
                        // Every minute chunk size samples in 5-minute steps, and Distinct removes
                        // repeats at the coarser sizes. Example: a 1h7m span gives 14 samples
                        // and the high date.
                        return Enumerable.Range(0, timespan.Value.Days * 24 * 12 + timespan.Value.Hours * 12 + timespan.Value.Minutes / 5 + 1).Select(x => GetDateCategoryString(level, SharedStats.LowDateTime.Value.AddMinutes(x * 5))).Concat(new[] { GetDateCategoryString(level, SharedStats.HighDateTime.Value) }).Distinct();
                    default:
                        throw new NotImplementedException();
                }
            }
            
            // Reached only for GroupBy values other than Trace and Datetime.
            throw new NotImplementedException();
        }

        public override IEnumerable<GroupKey> GetCategories()
        {
            // The list is built once per batch of updates and reused until the next Update clears
            // it.
            if (CategoryLookup == null)
                CategoryLookup = GenerateCategories().ToList();
            return CategoryLookup;
        }
    }
}

/*
 * Extends the DMS totals with optional per-process breakdowns: when the configuration needs
 * cumulative yield or additive DPM, each record passed to Update is also added to a DMSStatistics
 * kept for its process name, all sharing one configuration. AdditiveDPM sums the per-process
 * averaged DPM and CumulativeYield multiplies the per-process yields; both throw
 * InvalidOperationException when the breakdowns were not requested.
 */
using JalleRio.Retrieval.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.Statistics.DMS
{
    public class DMSProcessStats : DMSProcessStats<DMSStatsConfig>
    {
        public DMSProcessStats() : base(new DMSStatsConfig()) { }
        public DMSProcessStats(DMSStatsConfig config) : base(config) { }
    }

    public class DMSProcessStats<T> : DMSStatistics<T> where T : DMSStatsConfig
    {
        private readonly Dictionary<string, DMSStatistics> processStatsLookup = new Dictionary<string, DMSStatistics>();

        public DMSProcessStats(T config) : base(config) { }

        protected override void Update(DMSRecord record)
        {
            // Overall totals are updated whether or not per-process figures are needed.
            base.Update(record);

            if (!Config.NeedProcessStatistics) return;

            if (!processStatsLookup.ContainsKey(record.Process))
            {
                processStatsLookup.Add(record.Process, new DMSStatistics(Config));
            }
            processStatsLookup[record.Process].AddRecord(record);
        }

        public override double AdditiveDPM
        {
            get
            {
                if (!Config.NeedProcessStatistics)
                    throw new InvalidOperationException("Additive DPM is not available, process statistics were not requested.");

                // Processes with NaN averaged DPM are skipped, so none usable gives 0.
                return processStatsLookup.Count == 0 ? 0.0d :
                    processStatsLookup.Select(x => x.Value.AveragedDPM).Where(x => !double.IsNaN(x)).Sum();
            }
        }

        public override double CumulativeYield
        {
            get
            {
                if (!Config.NeedProcessStatistics)
                    throw new InvalidOperationException("Cumulative Yield is not available, process statistics were not requested.");

                // Starts as NaN so processes without a yield are skipped; yields 0.9 and 0.8 give
                // 0.72, returned as 72.0, and no usable yield returns NaN.
                var result = double.NaN;
                foreach (var stats in processStatsLookup.Values)
                {
                    var yield = stats.YieldFraction;
                    if (double.IsNaN(yield))
                    {
                        continue;
                    }
                    else if (double.IsNaN(result))
                    {
                        result = yield;
                    }
                    else
                    {
                        result *= yield;
                    }
                }
                return result * 100.0;
            }
        }
    }
}

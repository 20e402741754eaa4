/*
 * Holds shared statistics settings, a current-time snapshot and a calendar, plus the simplest
 * accumulator, which counts records and tracks their earliest and latest timestamps.
 */
using JalleRio.Retrieval.Data.Models;
using System;

namespace JalleRio.Statistics
{
    public class SimpleStatsConfig
    {
        /// <summary>
        /// Captured once when the configuration is created, not on each read.
        /// </summary>
        public DateTime CurrentDateTime = DateTime.Now;
        public CalendarConfig Calendar = new CalendarConfig();

        /// <summary>
        /// Load in a configuration by loading the in-memory colon file for the DRANERELCfg instance
        /// </summary>
        /// <param name="cfg"></param>
        public virtual void LoadDefaults(DRANERELCfg cfg)
        {
            // Replaces the default calendar with one loaded from cfg; subclasses call this first.
            Calendar = CalendarConfig.LoadDefaults(cfg);
        }
    }

    public class SimpleStats<T, V> : RecordConsumer<T> where T : DataRecord where V : SimpleStatsConfig
    {
        public readonly V Config;
        public long Count = 0;
        public DateTime? HighDateTime = null;
        public DateTime? LowDateTime = null;

        public SimpleStats(V config)
        {
            Config = config;
        }

        protected override void Update(T record)
        {
            Count += 1;

            // Null bounds are set by the first record; later records only widen them.
            if (HighDateTime == null || record.DateTime > HighDateTime)
            {
                HighDateTime = record.DateTime;
            }
            if (LowDateTime == null || record.DateTime < LowDateTime)
            {
                LowDateTime = record.DateTime;
            }
        }

        public DateTime CurrentDateTime { get { return Config.CurrentDateTime; } }

        public bool Empty { get { return Count == 0; } }
    }
}

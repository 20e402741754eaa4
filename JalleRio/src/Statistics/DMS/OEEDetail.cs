/*
 * Computes OEE per group. OEEStatsConfig locates five consecutive trace columns, OEEStats sums the
 * parsed trace values of each record, and its properties turn those sums into percentages.
 * OEEDetail uses OEEStats as the per-group consumer and copies each category's results into an
 * OEEDetailEntry row.
 */
using JalleRio.Retrieval.Data.Models;
using JalleRio.Settings;
using JalleRio.Statistics.DMS;
using System;
using System.Collections.Generic;
using System.Linq;
namespace JalleRio.Statistics.DMS
{
    /// <summary>
    /// Percent and Value share the underlying values of Time and UnitsGood, so they compare equal
    /// to them.
    /// </summary>
    public enum OEEQualityMethod { Time,  UnitsGood, Percent = Time, Value = UnitsGood }
    
    public class OEEStatsConfig : DPUOEEConfig
    {
        public int AvailableTimeTrace;
        public int ScheduleTimeTrace;
        public int GoodPartsTrace;
        public int TotalPartsTrace;
        public int IdealCycleTimeTrace;
        public OEEQualityMethod QualityMethod;

        public override void LoadDefaults(DRANERELCfg cfg)
        {
            base.LoadDefaults(cfg);
            this.AvailableTimeTrace = cfg.GetInt(CfgItem.firstoeetrace);
            // The five traces sit at consecutive indexes. With firstoeetrace 10: available 10,
            // scheduled 11, good parts 12, total parts 13, ideal cycle time 14.
            this.ScheduleTimeTrace = AvailableTimeTrace + 1;
            this.GoodPartsTrace = AvailableTimeTrace + 2;
            this.TotalPartsTrace = AvailableTimeTrace + 3;
            this.IdealCycleTimeTrace = AvailableTimeTrace + 4;
            this.QualityMethod = cfg.GetBool(CfgItem.oeequalmethod) ? OEEQualityMethod.Time : OEEQualityMethod.UnitsGood;
        }
    }

    public class OEEStats : RecordConsumer<DMSRecord>
    {
        public double TotalScheduledTime = 0.0D;
        public double TotalAvailableTime = 0.0D;

        public long TotalParts = 0;
        public long TotalGoodParts = 0;
        public double TotalGoodPartsTime = 0.0D;
        public double TotalPartsTime = 0.0D;
        private readonly OEEStatsConfig Config;

        public OEEStats(OEEStatsConfig config)
        {
            this.Config = config;
        }

        /// <summary>
        /// Each trace is parsed on its own. An empty or unparsable value adds nothing but does not
        /// stop the other columns of the same record from counting.
        /// </summary>
        protected override void Update(DMSRecord record)
        {
            double recScheduleTime;
            if (double.TryParse(record.GetTrace(this.Config.ScheduleTimeTrace), out recScheduleTime))
            {
                this.TotalScheduledTime += recScheduleTime;
            }
            double recAvailTime;
            if (double.TryParse(record.GetTrace(this.Config.AvailableTimeTrace), out recAvailTime))
            {
                this.TotalAvailableTime += recAvailTime;
            }
            long recTotalParts = -1L;
            if (long.TryParse(record.GetTrace(this.Config.TotalPartsTrace), out recTotalParts))
            {
                this.TotalParts += recTotalParts;
            }
            long recGoodParts = -1L;
            if (long.TryParse(record.GetTrace(this.Config.GoodPartsTrace), out recGoodParts))
            {
                this.TotalGoodParts += recGoodParts;
            }
            double recCycleTime;
            // Ideal cycle time times part count gives the ideal running time. A cycle of 2.5 with
            // 40 parts adds 100.
            if (double.TryParse(record.GetTrace(this.Config.IdealCycleTimeTrace), out recCycleTime))
            {
                if (recTotalParts != -1 )
                {
                    this.TotalPartsTime += recCycleTime * recTotalParts;
                }
                if (recGoodParts != -1 )
                {
                    this.TotalGoodPartsTime += recCycleTime * recGoodParts;
                }
            }
        }

        public double TotalDownTime { get => this.TotalScheduledTime - this.TotalAvailableTime; }
        //percentage of loss for missing shifts or down time
        public double Availability { get => this.TotalScheduledTime == 0 ? double.NaN : this.TotalAvailableTime / this.TotalScheduledTime * 100.0D; }
        //percentage of loss running slower than ideal time
        public double Performance { get => this.TotalAvailableTime == 0 ? double.NaN : this.TotalPartsTime / this.TotalAvailableTime * 100.0D; }
        //percentage of loss due to defects
        public double Quality
        {
            get
            {
                // Time mode weights parts by ideal cycle time. Unit mode divides good parts by
                // total parts, so 38 of 40 gives 95.
                if (this.Config.QualityMethod == OEEQualityMethod.Time)
                {
                    if (this.TotalPartsTime == 0)
                    {
                        return double.NaN;
                    }
                    return this.TotalGoodPartsTime / this.TotalPartsTime * 100.0D;
                }
                else
                {

                    if (this.TotalParts == 0)
                    {
                        return double.NaN;
                    }
                    return (double)this.TotalGoodParts / (double)this.TotalParts * 100.0D;
                }
            }
        }
        //OEE the combined effect of the above (Availability%*Performance%*Quality%/10000)
        public double Overall { get => this.Availability * this.Performance * this.Quality / 10000.0D; }

        /// <summary>
        /// Returns the chosen value boxed as object; ids without a value case throw
        /// NotImplementedException.
        /// </summary>
        public object GetStatValue(DStatItem item)
        {
            switch (item)
            {
                case DStatItem.Availability:
                    return this.Availability;
                case DStatItem.Quality:
                    return this.Quality;
                case DStatItem.Performance:
                    return this.Performance;
                case DStatItem.OEE:
                    return this.Overall;
                case DStatItem.OEESumAT:
                    return this.TotalAvailableTime;
                case DStatItem.OEESumST:
                    return this.TotalScheduledTime;
                case DStatItem.OEESumGoodCT:
                    return this.TotalGoodPartsTime;
                case DStatItem.OEESumTotalCT:
                    return this.TotalPartsTime;
                case DStatItem.OEESumDT:
                    return this.TotalDownTime;
                case DStatItem.Retr_OEEGroup:
                case DStatItem.OEEAcceptA:
                case DStatItem.OEEAcceptP:
                case DStatItem.OEEAcceptQ:
                case DStatItem.OEEGoal:
                case DStatItem.OEEGoalA:
                case DStatItem.OEEGoalP:
                case DStatItem.OEEGoalQ:
                    throw new NotImplementedException();
                default:
                    throw new NotImplementedException();
            }
        }
    }
    
    public class OEEDetailEntry : DetailEntry
    {
        public double OEE;
        public double OEEAvailability;
        public double OEEPerformance;
        public double OEEQuality;
        
        public double SumAvailableTime;
        public double SumScheduledTime;
        public double SumDownTime { get => this.SumScheduledTime - this.SumAvailableTime; }
        public double SumGoodPartsTime;
        public double SumPartsTime;
    }
    
    public class OEEDetail : DPUOEEDetail<OEEDetailEntry, OEEStatsConfig, OEEStats>
    {
        public OEEDetail(OEEStatsConfig config) : base(config)
        {
        }

        /// <summary>
        /// A category with no records gets a fresh OEEStats, so its sums are 0 and its percentages
        /// NaN. Select is lazy, so values are read from the consumers when the sequence is
        /// enumerated.
        /// </summary>
        public override IEnumerable<OEEDetailEntry> GetGroupEntries()
        {
            if (CategoryLookup == null)
            {
                CategoryLookup = GenerateCategories().ToList();
            }
            return CategoryLookup.Select(x =>
            {
                OEEStats oee;
                if (statLookup.ContainsKey(x))
                {
                    oee = statLookup[x];                    
                }
                else
                {
                    oee = new OEEStats(Config);
                }
                return new OEEDetailEntry { Group = x,
                    OEE = oee.Overall,
                    OEEAvailability = oee.Availability,
                    OEEPerformance = oee.Performance,
                    OEEQuality = oee.Quality,
                    SumAvailableTime = oee.TotalAvailableTime,
                    SumScheduledTime = oee.TotalScheduledTime,
                    SumPartsTime = oee.TotalPartsTime,
                    SumGoodPartsTime = oee.TotalGoodPartsTime
                };
            });
        }

        /// <summary>
        /// GroupedStats.Update calls this the first time a key appears; every consumer shares one
        /// config.
        /// </summary>
        protected override OEEStats GetNewConsumer()
        {
            return new OEEStats(Config);
        }
    }
}

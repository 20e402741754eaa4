/*
 * Accumulates defect, NCU and cost totals from each DMSRecord given to Update, while SimpleStats
 * keeps the raw record count and date range. Part number and process hold a single value until two
 * records differ, after which they stay at the multi markers. The single-standard properties use
 * that pair to look up Config.StdLookup. Calculated properties are recomputed from the running
 * totals on every read. GetStatValue maps a DStatItem to one of them, and Combine or + merges two
 * instances into a new one without replaying records.
 */
using JalleRio.Retrieval.Data.Models;
using System;
using System.Security.Cryptography;

namespace JalleRio.Statistics.DMS
{
    /// <summary>
    /// T supplies the standards lookups, cost mode, DPM method and sample-size choice used by every
    /// total and calculated value below.
    /// </summary>
    public class DMSStatistics<T> : RecordConsumer<DMSRecord> where T : DMSStatsConfig
    {
        /// <summary>
        /// Sentinel stored in PartNumber once two different part numbers have been seen;
        /// ResolveFieldConflict also returns it when two combined instances disagree.
        /// </summary>
        public const string MultiPart = "Multi-Part Number";
        public const string MultiProc = "Multi-Process";

        public readonly T Config;

        /// <summary>
        /// Holds the raw record count and low/high date times; Count, IncludedCount and the date
        /// items of GetStatValue read through to it.
        /// </summary>
        private readonly SimpleStats<DMSRecord, T> SimpleStats;
        /// <summary>
        /// Most recent record given to Update, read by the Last* items of GetStatValue.
        /// </summary>
        private DMSRecord lastRecord = null;

        public string Process;
        public string PartNumber;
        public long TotalUnits;
        /// <summary>
        /// Sum over records of SampleSize times the standard opportunities per unit for that
        /// record's part and process.
        /// </summary>
        public long TotalOpportunities;
        public long TotalNCU;
        public long TotalDefects;
        public long ZeroDefectsCount;
        public long ZeroNCUCount;
        public double TotalDefectCost;
        public double TotalUnitCost;
        public double TotalNCUCost;
        /// <summary>
        /// Update never changes BypassedCount or ExcludedCount; they are only subtracted from the
        /// SimpleStats count in IncludedCount and summed by Combine.
        /// </summary>
        public long BypassedCount;
        public long ExcludedCount;

        public DMSStatistics(T config) : base()
        {
            Config = config;
            SimpleStats = new SimpleStats<DMSRecord,T>(config);
        }

        protected override bool IncludeRecord(DMSRecord record)
        {
            // Only records not flagged as outliers are accepted by this hook.
            return record.IsOutlier == false;
        }

        protected override void Update(DMSRecord record)
        {
            // SimpleStats is fed first, so its count and date range include this record as well as
            // the totals below.
            SimpleStats.AddRecord(record);
            TotalUnits += record.SampleSize;
            // Example: SampleSize 10 with 4 standard opportunities per unit adds 40 opportunities.
            TotalOpportunities += record.SampleSize * Config.GetStandardOppsPerUnit(record.PartNumber, record.Process);
            TotalNCU += record.NCU;
            TotalDefects += record.SumDefects;
            //Costs
            TotalDefectCost += GetRecordDefectCost(record);
            // Unit cost charges the standard NCU cost for every sampled unit, not just the
            // nonconforming ones: SampleSize 10 at cost 2.5 adds 25.
            TotalUnitCost += record.SampleSize * Config.GetStandardNCUCost(record.PartNumber, record.Process);
            // In Trace mode the parsed trace value is added to NCU cost here, and
            // GetRecordDefectCost adds the same value to defect cost.
            if (Config.CostFrom == DMSStatsConfig.CostLocation.Trace)
            {
                TotalNCUCost += GetRecordTraceCost(record);
            }
            else
            {
                // In the other modes NCU cost is the NCU count times the standard NCU cost, so 3
                // NCU at 2.5 adds 7.5.
                TotalNCUCost += record.NCU * Config.GetStandardNCUCost(record.PartNumber, record.Process);
            }

            //Additional calculated fields
            if (record.SumDefects == 0)
                ZeroDefectsCount++;
            if (record.NCU == 0)
                ZeroNCUCount++;

            // Example: starting from null, records with part A, A, then B leave PartNumber as A,
            // A, then MultiPart, which no later record changes.
            if ((PartNumber != record.PartNumber) && (PartNumber != MultiPart))
            {
                if (PartNumber == null)
                {
                    PartNumber = record.PartNumber;
                }
                else
                {
                    PartNumber = MultiPart;
                }
            }

            // Process follows the same rule as PartNumber, with MultiProc as its sticky marker.
            if ((Process != record.Process) && (Process != MultiProc))
            {
                if (Process == null)
                {
                    Process = record.Process;
                }
                else
                {
                    Process = MultiProc;
                }
            }

            lastRecord = record;
        }

        public long Count
        {
            get { return SimpleStats.Count; }
            // Setting Count writes into SimpleStats; Combine uses this to carry the summed record
            // count into a new instance.
            set { SimpleStats.Count = value; }
        }

        /// <summary>
        /// Also true while PartNumber is still null, before any record has been seen.
        /// </summary>
        public bool SinglePartNumber => PartNumber != MultiPart;
        public bool SingleProcess => Process != MultiProc;

        /// <summary>
        /// Null when either field is multi-valued or when Config.StdLookup has no entry for the
        /// part and process pair.
        /// </summary>
        public DMSStandard SingleStandardInfo
        {
            get
            {
                if (SinglePartNumber && SingleProcess)
                {
                    DMSStandard result;
                    if (!Config.StdLookup.TryGetValue(new DMSPartProcKey { partnumber = PartNumber, process = Process }, out result))
                    {
                        result = null;
                    }

                    return result;
                }
                else
                {
                    return null;
                }
            }
        }

        public long OpportunitiesPerUnit
        {
            get
            {
                if (SinglePartNumber && SingleProcess)
                {
                    // The cast to long truncates, so a NumOpp of 2.7 gives 2; the value -1 below
                    // marks a multi-part or multi-process result.
                    return (long)Config.GetStandardProp<double>(new DMSPartProcKey { partnumber = PartNumber, process = Process }, val => val.NumOpp, 1);
                }
                else
                {
                    return -1;
                }
            }
        }

        public double CostPerUnit
        {
            get
            {
                if (SinglePartNumber && SingleProcess)
                {
                    return Config.GetStandardProp<double>(new DMSPartProcKey { partnumber = PartNumber, process = Process }, val => val.NCUCost, 0);
                }
                else
                {
                    // NaN marks a multi-part or multi-process result, since no single standard
                    // cost applies.
                    return double.NaN;
                }
            }
        }

        #region CALCULATED FIELDS
        /// <summary>
        /// Selects the denominator for the defect rates: opportunities when the config asks for
        /// them, otherwise units.
        /// </summary>
        public long TotalSampleSize => Config.UseOpportunitesForSampleSize ? TotalOpportunities : TotalUnits;
        /// <summary>
        /// Counts included records that had at least one NCU.
        /// </summary>
        public long NonZeroNCUCount => IncludedCount - ZeroNCUCount;

        public bool Total_SS_GT_Zero => TotalSampleSize > 0;
        /// <summary>
        /// Example: 3 zero-defect records out of 12 included gives 25.
        /// </summary>
        public double PercentZeroDefects => IncludedCount == 0 ? double.NaN : (double)ZeroDefectsCount / IncludedCount * 100;
        /// <summary>
        /// Example: 5 defects over a sample size of 2000 gives 0.0025.
        /// </summary>
        public double DefectRatio => Total_SS_GT_Zero ? (double)TotalDefects / TotalSampleSize : double.NaN;
        public double NCURatio => Total_SS_GT_Zero ? (double)TotalNCU / TotalUnits : double.NaN;
        public double PercentDefects => double.IsNaN(DefectRatio) ? double.NaN : DefectRatio * 100;
        /// <summary>
        /// NaN when defects exceed the sample size; 5 defects over 2000 gives 99.75.
        /// </summary>
        public double PercentNoDefects => (TotalSampleSize < TotalDefects) ? double.NaN : ((double)(TotalSampleSize - TotalDefects)) / TotalSampleSize * 100;

        /// <summary>
        /// Returns 0 rather than NaN when there is no sample size; a ratio of 0.0025 gives 2500.
        /// </summary>
        public double AveragedDPM => double.IsNaN(DefectRatio) ? 0 : DefectRatio * 1000000;
        public virtual double AdditiveDPM
        {
            // Reading this base implementation throws NotImplementedException, so DPM in Additive
            // mode throws unless a subclass overrides it.
            get => throw new NotImplementedException();
        }

        public double DPM
        {
            get
            {
                // The DPM method comes from the config, so DPB, DPK and DefectSigma all follow the
                // same choice.
                if (Config.DPMMethod == DMSStatsConfig.DPMMethodType.Additive)
                {
                    return AdditiveDPM;
                }
                else
                {
                    return AveragedDPM;
                }
            }
        }
        
        /// <summary>
        /// Example: DPM 250 gives DPB 250000 and DPK 0.25.
        /// </summary>
        public double DPB => double.IsNaN(DPM) ? double.NaN : DPM * 1000;
        public double DPK => double.IsNaN(DPM) ? double.NaN : DPM / 1000;
        public double PPM
        {
            get
            {
                // The rate is capped: when TotalNCU is at least TotalUnits, including both being
                // 0, the result is 1,000,000.
                if (TotalNCU < TotalUnits)
                {
                    return ((double)TotalNCU / TotalUnits) * 1000000;
                }
                else
                {
                    return 1000000;
                }
            }
        }
        /// <summary>
        /// PPK and PPB scale PPM by 1000 in the same way as DPK and DPB scale DPM.
        /// </summary>
        public double PPK => PPM / 1000;
        public double PPB => PPM * 1000;

        public double PercentNCU => double.IsNaN(NCURatio) ? double.NaN : NCURatio * 100;

        /// <summary>
        /// Example: 100 units with 3 NCU gives 0.97, so YieldPercent is 97.
        /// </summary>
        public double YieldFraction => (TotalUnits == 0) ? double.NaN : 1 - ((double)TotalNCU / TotalUnits);
        public double YieldPercent => double.IsNaN(YieldFraction) ? double.NaN : YieldFraction * 100;

        public double PercentGoodUnits => YieldPercent;

        public virtual double CumulativeYield => throw new NotImplementedException();

        /// <summary>
        /// Good units are units minus NCU, so each NCU counts as exactly one bad unit.
        /// </summary>
        public long TotalGoodUnits => TotalUnits - TotalNCU;

        /// <summary>
        /// Gives the share of included records with nonzero NCU, the same numerator as
        /// NonZeroNCUCount, as a percentage.
        /// </summary>
        public double PercentBadRows => ((double)(IncludedCount - ZeroNCUCount) / IncludedCount) * 100;
        /// <summary>
        /// Raw SimpleStats count less the bypassed and excluded counts; NumSamples in GetStatValue
        /// reports the raw count instead.
        /// </summary>
        public long IncludedCount => SimpleStats.Count - BypassedCount - ExcludedCount;

        #endregion

        #region MORE CRAZY

        public double DefectSigma => GetSigma(DPM);
        public double NCUSigma => GetSigma(PPM);

        /// <summary>
        /// NaN short-circuits here, so DStats.GetSigma only ever receives a number.
        /// </summary>
        private double GetSigma(double input)
        {
            if (double.IsNaN(input))
                return double.NaN;
            return DStats.GetSigma(input);
        }

        private double GetRecordDefectCost(DMSRecord record)
        {
            // Any cost location other than the three handled here throws.
            switch (Config.CostFrom)
            {
                case DMSStatsConfig.CostLocation.Standard:
                    return record.SumDefects * Config.GetStandardNCUCost(record.PartNumber, record.Process);
                case DMSStatsConfig.CostLocation.Trace:
                    return GetRecordTraceCost(record);
                case DMSStatsConfig.CostLocation.Defect:
                    double value = 0;
                    // Each defect is costed by its own count times the cost configured for its id;
                    // ids not found in Config.Defects add nothing.
                    foreach (var defect in record.Defects)
                    {
                        if (Config.Defects.TryGet(defect.Id, out var entry))
                        {
                            value += defect.Count * entry.Cost;
                        }
                    }
                    return value;
                default: throw new NotImplementedException();
            }
        }

        private double GetRecordTraceCost(DMSRecord record)
        {
            double output;
            // double.TryParse uses the current culture; a trace value that does not parse counts
            // as 0.
            if (double.TryParse(record.GetTrace(Config.TraceCostIndex), out output))
            {
                return output;
            }
            return 0;
        }
        #endregion

        /// <summary>
        /// Values are returned boxed as object; the Std_ items give null through the ?. operator
        /// whenever SingleStandardInfo is null.
        /// </summary>
        public object GetStatValue(DStatItem item)
        {
            switch (item)
            {
                case DStatItem.Std_LGATE:
                    return SingleStandardInfo?.LowGate;
                case DStatItem.Std_UGATE:
                    return SingleStandardInfo?.HighGate;
                case DStatItem.Std_PROCESS:
                    return SingleStandardInfo?.Process;
                case DStatItem.Std_PARTNO:
                    return SingleStandardInfo?.PartNo;
                case DStatItem.Std_NCUCOST:
                    return SingleStandardInfo?.NCUCost;
                case DStatItem.Std_NUMOPP:
                    return SingleStandardInfo?.NumOpp;
                case DStatItem.Std_SSIZE:
                    return SingleStandardInfo?.SampleSize;
                case DStatItem.Std_DPUVAL:
                    return SingleStandardInfo?.DPUValue;
                case DStatItem.Std_DPUDATE:
                    return SingleStandardInfo?.DPUDate;
                case DStatItem.Std_PROCMEMO:
                    return SingleStandardInfo?.Memo;
                
                case DStatItem.StatKey:
                    return Config.StatKey;
                case DStatItem.CurrentDateTime:
                    // CurrentDateTime, CurrentDate and CurrentTime all return the same SimpleStats
                    // value.
                    return SimpleStats.CurrentDateTime;
                case DStatItem.CurrentDate:
                    return SimpleStats.CurrentDateTime;
                case DStatItem.CurrentTime:
                    return SimpleStats.CurrentDateTime;
                // Each of the three High and Low retrieved variants returns the full date time
                // from SimpleStats.
                case DStatItem.HighDateTimeRetrieved:
                case DStatItem.HighDateRetrieved:
                case DStatItem.HighTimeRetrieved:
                    return SimpleStats.HighDateTime;
                case DStatItem.LowDateTimeRetrieved:
                case DStatItem.LowDateRetrieved:
                case DStatItem.LowTimeRetrieved:
                    return SimpleStats.LowDateTime;
                case DStatItem.TotalSampleSize:
                    // This item follows UseOpportunitesForSampleSize, like the TotalSampleSize
                    // property.
                    return TotalSampleSize;
                case DStatItem.TotalDPB:
                    return DPB;
                case DStatItem.TotalDPM:
                    return DPM;
                // NumSamples is the raw record count, while TotalIncluded subtracts the bypassed
                // and excluded counts.
                case DStatItem.NumSamples:
                    return SimpleStats.Count;
                case DStatItem.ZeroValues:
                    return PercentZeroDefects;
                case DStatItem.TotalUnits:
                    return TotalUnits;
                case DStatItem.TotalDefects:
                    return TotalDefects;
                case DStatItem.DefectCost:
                    return TotalDefectCost;
                case DStatItem.TotalCost:
                    return TotalUnitCost;
                case DStatItem.PercentDefects:
                    return PercentDefects;
                case DStatItem.PercentGood:
                    return PercentNoDefects;
                case DStatItem.Sigma:
                    return DefectSigma;
                case DStatItem.TotalNCU:
                    return TotalNCU;
                case DStatItem.TotalDPK:
                    return DPK;
                case DStatItem.TotalPPK:
                    return PPK;
                case DStatItem.TotalPPM:
                    return PPM;
                case DStatItem.TotalPPB:
                    return PPB;
                case DStatItem.NCUSigma:
                    return NCUSigma;
                case DStatItem.NCUPercent:
                    return PercentNCU;
                case DStatItem.GoodUnitsPercent:
                    return PercentGoodUnits;
                case DStatItem.Yield:
                    return YieldPercent;
                case DStatItem.TotalGoodUnits:
                    return TotalGoodUnits;
                case DStatItem.TotalGoodSamples:
                    // Good and bad samples count records by whether their NCU was zero, not by
                    // units.
                    return ZeroNCUCount;
                case DStatItem.TotalBadSamples:
                    return NonZeroNCUCount;
                case DStatItem.TotalNCUCost:
                    return TotalNCUCost;
                case DStatItem.CumulativeYield:
                    return CumulativeYield;
                case DStatItem.PercentBad:
                    return PercentBadRows;
                case DStatItem.TotalIncluded:
                    return IncludedCount;
                case DStatItem.TotalExcluded:
                    return ExcludedCount;

                case DStatItem.Bypassed:
                    return BypassedCount;

                // The Last* items read lastRecord as set by the most recent Update.
                case DStatItem.LastProcess:
                    return lastRecord.Process;
                case DStatItem.LastEvent:
                    // EventShort is mapped through Config.EventLookup, giving null when it has no
                    // entry.
                    if (!Config.EventLookup.TryGetValue(lastRecord.EventShort, out var result))
                        result = null;
                    return result;
                case DStatItem.LastSampleSize:
                    return lastRecord.SampleSize;
                case DStatItem.LastSumDefects:
                    return lastRecord.SumDefects;
                case DStatItem.LastNote:
                    return lastRecord.NoteContents;
                case DStatItem.LastPartNo:
                    return lastRecord.PartNumber;

                // Every case listed from here on falls through to the same NotImplementedException
                // as default.
                case DStatItem.HighDateTimeQueried:
                case DStatItem.HighDateQueried:
                case DStatItem.HighTimeQueried:
                case DStatItem.LowDateTimeQueried:
                case DStatItem.LowDateQueried:
                case DStatItem.LowTimeQueried:

                case DStatItem.Retr_Period:
                case DStatItem.Retr_Query:
                case DStatItem.Retr_Name:
                case DStatItem.Retr_SelectedDefects:
                case DStatItem.Retr_ExcludeOutliers:
                case DStatItem.Retr_FilterName:
                case DStatItem.Retr_FilterContent:
                case DStatItem.Retr_Opportunities:
                case DStatItem.Retr_NumDec:
                case DStatItem.Retr_CostNumDec:
                case DStatItem.Retr_CostCalculation:
                case DStatItem.Retr_DPMMethod:
                case DStatItem.Retr_DPMConservative:
                case DStatItem.Retr_DPMNoZero:
                case DStatItem.Retr_DPUGroup:
                case DStatItem.Retr_ShowEmptyBars:
                case DStatItem.Retr_ShowTime:
                case DStatItem.Retr_DPMAcrossProcess:
                case DStatItem.Retr_SumNCU:
                case DStatItem.Retr_TenXGoal:
                case DStatItem.Retr_ScaleDMSCtrlData:
                case DStatItem.Retr_DataType:
                case DStatItem.Retr_ParetoSort:
                case DStatItem.Retr_OEEGroup:

                case DStatItem.Standardized:
                case DStatItem.BrushedData:

                case DStatItem.ExternalData:

                case DStatItem.Availability:
                case DStatItem.Quality:
                case DStatItem.Performance:
                case DStatItem.OEE:
                case DStatItem.OEEAccept:
                case DStatItem.OEEAcceptA:
                case DStatItem.OEEAcceptP:
                case DStatItem.OEEAcceptQ:
                case DStatItem.OEEGoal:
                case DStatItem.OEEGoalA:
                case DStatItem.OEEGoalP:
                case DStatItem.OEEGoalQ:
                case DStatItem.OEESumDT:
                case DStatItem.OEESumGoodCT:
                case DStatItem.OEESumAT:
                case DStatItem.OEESumST:
                case DStatItem.OEESumTotalCT:

                case DStatItem.MaximumValue:
                case DStatItem.MinimumValue:
                case DStatItem.MaximumParetoCategory:
                case DStatItem.MinimumParetoCategory:
                case DStatItem.MaximumDPUGroup:
                case DStatItem.MinimumDPUGroup:
                case DStatItem.DrillDown:

                case DStatItem.WinLogin:
                    throw new NotImplementedException();

                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// The record counts, including bypassed and excluded counts, and the costs are summed.
        /// The last record is not carried over. The configuration is always taken from the first
        /// argument.
        /// </summary>
        public static DMSStatistics<T> Combine(DMSStatistics<T> stat1, DMSStatistics<T> stat2)
        {
            // Config is taken from stat1, and Count goes through its setter into the new
            // SimpleStats; the SimpleStats date fields are not copied.
            return new DMSStatistics<T>(stat1.Config)
            {
                Process = ResolveFieldConflict(stat1.Process, stat2.Process, MultiProc),
                PartNumber = ResolveFieldConflict(stat1.PartNumber, stat2.PartNumber, MultiPart),

                TotalUnits = stat1.TotalUnits + stat2.TotalUnits,
                TotalOpportunities = stat1.TotalOpportunities + stat2.TotalOpportunities,
                TotalNCU = stat1.TotalNCU + stat2.TotalNCU,
                TotalDefects = stat1.TotalDefects + stat2.TotalDefects,

                ZeroDefectsCount = stat1.ZeroDefectsCount + stat2.ZeroDefectsCount,
                ZeroNCUCount = stat1.ZeroNCUCount + stat2.ZeroNCUCount,

                TotalDefectCost = stat1.TotalDefectCost + stat2.TotalDefectCost,
                TotalUnitCost = stat1.TotalUnitCost + stat2.TotalUnitCost,
                TotalNCUCost = stat1.TotalNCUCost + stat2.TotalNCUCost,

                Count = stat1.Count + stat2.Count,
                BypassedCount = stat1.BypassedCount + stat2.BypassedCount,
                ExcludedCount = stat1.ExcludedCount + stat2.ExcludedCount
            };
        }

        /// <summary>
        /// The + operator is a shorthand for Combine, so a + b keeps a's Config.
        /// </summary>
        public static DMSStatistics<T> operator +(DMSStatistics<T> stat1, DMSStatistics<T> stat2)
        {
            return Combine(stat1, stat2);
        }

        /// <summary>
        /// Examples: ("A", null) gives "A", (null, null) gives null, and ("A", "B") gives the tie
        /// value; a side already holding the tie value also yields the tie value.
        /// </summary>
        private static string ResolveFieldConflict(string statfield1, string statfield2, string tievalue)
        {
            if (statfield1 == statfield2)
            {
                return statfield1;
            }
            else
            {
                if (statfield1 == null)
                {
                    return statfield2;
                }
                else
                {
                    if (statfield2 == null)
                    {
                        return statfield1;
                    }
                    else
                    {
                        return tievalue;
                    }
                }
            }
        }
    }
}

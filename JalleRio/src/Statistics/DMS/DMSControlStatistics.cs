/*
 * Builds control-chart figures for a set of DMS records: outliers are dropped, the rest feed a
 * DMSStatistics for totals and a SimpleStats for the record count, and the spread of sample sizes
 * is measured. GetDataType picks the p, u, np or c chart, calcControlLimits derives the process
 * mean, and calcControl turns it into three-sigma limits, one pair for the whole set or one per
 * record when sizes vary widely. All results are public fields filled once by the constructor;
 * without usable data Mean stays NaN and the limit lists stay null.
 */
using JalleRio.Retrieval.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.Statistics.DMS
{
    public class DMSControlStatistics
    {
        private readonly DMSControlConfig Config;

        private DMSStatistics dmsStats;
        private SimpleStats<DMSRecord, DMSControlConfig> simpleStats;

        /// <summary>
        /// NaN and null mean no chart was computed; the size bounds stay -1 when load finds no
        /// usable data, making ConstantSampleSize true.
        /// </summary>
        public double Mean = double.NaN;
        public List<double> LowerControlLimit = null;
        public List<double> UpperControlLimit = null;
        public int MaxSampleSize = -1;
        public int MinSampleSize = -1;

        public DMSControlStatistics(DMSControlConfig config, IEnumerable<DMSRecord> records)
        {
            Config = config;

            dmsStats = new DMSStatistics(config);
            simpleStats = new SimpleStats<DMSRecord, DMSControlConfig>(config);
            // Outliers are removed once so the totals, the count and the per-record limits all see
            // the same list.
            load(records.Where(x => !x.IsOutlier).ToList());
        }

        public bool ConstantSampleSize { get { return MaxSampleSize == MinSampleSize; } }

        public long GoodCount { get { return (long)simpleStats.Count; } }

        public bool IsStandardized
        {
            get
            {
                // Sizes more than 25% below or above the average units per record switch to
                // per-record limits. Example: 300 units over 3 records average 100, and a smallest
                // size of 50 is under 75, so true.
                if (GoodCount > 0 && dmsStats.TotalUnits > 0)
                {
                    var avgSampleSize = (double)dmsStats.TotalUnits / (double)GoodCount;
                    if (MinSampleSize < avgSampleSize * 0.75 || MaxSampleSize > avgSampleSize * 1.25)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        private void load(List<DMSRecord> goodRecords)
        {
            // Both accumulators are filled first because the guard and GetDataType read their
            // totals.
            dmsStats.AddRecord(goodRecords);
            simpleStats.AddRecord(goodRecords);

            if (goodRecords.Count == 0 || dmsStats.TotalSampleSize == 0)
                return;

            MaxSampleSize = goodRecords[0].SampleSize;
            MinSampleSize = goodRecords[0].SampleSize;

            foreach (DMSRecord r in goodRecords)
            {
                if (r.SampleSize > MaxSampleSize)
                {
                    MaxSampleSize = r.SampleSize;
                }

                if (r.SampleSize < MinSampleSize)
                {
                    MinSampleSize = r.SampleSize;
                }
            }

            // Min and max must be set first, since GetDataType checks ConstantSampleSize and the
            // limits check IsStandardized.
            calcControlLimits(GetDataType(), goodRecords);
        }

        private void calcControlLimits(DMSDataType dataType, List<DMSRecord> goodRecords)
        {
            // calculate process mean
            switch (dataType)
            {
                // p is NCU per unit, u defects per opportunity, np NCU per record and c defects
                // per record; a zero denominator leaves Mean NaN and skips the limits.
                case DMSDataType.p:
                    if (dmsStats.TotalUnits > 0)
                        Mean = (double)dmsStats.TotalNCU / dmsStats.TotalUnits;
                    break;

                case DMSDataType.u:
                    if (dmsStats.TotalOpportunities > 0)
                        Mean = (double)dmsStats.TotalDefects / dmsStats.TotalOpportunities;
                    break;

                case DMSDataType.np:
                    if (simpleStats.Count > 0)
                        Mean = (double)dmsStats.TotalNCU / simpleStats.Count;
                    break;

                case DMSDataType.c:
                    if (simpleStats.Count > 0)
                        Mean = (double)dmsStats.TotalDefects / simpleStats.Count;
                    break;

                default:
                    throw new NotImplementedException();
            }

            // don't calculate limites if mean is invalid
            if (!double.IsNaN(Mean))
            {
                // Without per-record limits, one pair comes from the whole set: total
                // opportunities for u or total units otherwise, over the record count.
                UpperControlLimit = new List<double>();
                LowerControlLimit = new List<double>();

                // if using standardized sample size, calculate for each piece of data
                if (IsStandardized)
                {
                    // One pair per record in order, each using the record's own size as a single
                    // sample, so index i matches goodRecords[i]; only p and u have a per-record
                    // size here.
                    foreach (DMSRecord record in goodRecords)
                    {
                        long samplesize;
                        switch(dataType)
                        {
                            case DMSDataType.p:
                                samplesize = record.SampleSize;
                                break;
                            case DMSDataType.u:
                                // u charts use the record's units times the standard opportunities
                                // per unit, which default to 1 when no standard is found.
                                samplesize = record.SampleSize * Config.GetStandardOppsPerUnit(record.PartNumber, record.Process);
                                break;
                            default:
                                throw new NotImplementedException();
                        }

                        calcControl(dataType, Mean, samplesize, 1, out double ucl, out double lcl);
                        UpperControlLimit.Add(ucl);
                        LowerControlLimit.Add(lcl);
                    }
                }
                else
                {
                    // else calculate as a single value
                    calcControl(dataType, Mean, dataType == DMSDataType.u ? dmsStats.TotalOpportunities : dmsStats.TotalUnits, simpleStats.Count, out double ucl, out double lcl);
                    UpperControlLimit.Add(ucl);
                    LowerControlLimit.Add(lcl);
                }
            }
        }

        private void calcControl(DMSDataType dataType, double mean, long totalSampleSize, long totalRecords, out double ucl, out double lcl)
        {
            switch (dataType)
            {
                // use average sample size to estimate deviation of population mean
                case DMSDataType.p:
                case DMSDataType.np:
                case DMSDataType.u:

                    if (totalRecords > 0 && totalSampleSize > 0)
                    {
                        // Three-sigma half-width from average sample size n: p uses
                        // 3·sqrt(p(1−p))/sqrt(n), np 3·sqrt(np(1−np/n)), u 3·sqrt(u)/sqrt(n).
                        // Example p: mean 0.02, n 400 give 3 × 0.14 / 20 = 0.021, so limits 0
                        // (clamped from −0.001) and 0.041.
                        double avgsamplesize = (double)totalSampleSize / totalRecords;

                        double delta;
                        switch (dataType)
                        {
                            case DMSDataType.p: // NCUs / units
                                delta = (3 * Math.Sqrt(
                                    mean * (1 - mean))) / Math.Sqrt(avgsamplesize);
                                break;

                            case DMSDataType.np: // NCUs per production run
                                delta = 3 * Math.Sqrt(mean * (1 - (mean / avgsamplesize)));
                                break;

                            case DMSDataType.u: // defects / opportunities
                                delta = (3 * Math.Sqrt(mean)) / Math.Sqrt(avgsamplesize);
                                break;

                            default:
                                throw new NotImplementedException();
                        }

                        lcl = mean - delta;
                        ucl = mean + delta;
                    }
                    else
                    {
                        // The clamp below leaves NaN limits alone, since NaN < 0 is false.
                        lcl = double.NaN;
                        ucl = double.NaN;
                    }
                    break;

                // Defects per trial, Poisson distribution has same mean and variance
                case DMSDataType.c:
                    // Sample size is not used; mean 4 gives 4 ± 6, so limits 0 and 10.
                    lcl = mean - 3 * Math.Sqrt(mean);
                    ucl = mean + 3 * Math.Sqrt(mean);
                    break;

                default:
                    throw new NotImplementedException();
            }

            if (lcl < 0) lcl = 0;
        }

        /// <summary>
        /// Determine if it probably ought to be p, u, c, or np
        /// </summary>
        /// <returns></returns>
        public DMSDataType GetDataType()
        {
            // automatic, can't be standardized or constant sample size
            if (Config.RetrievalDataType == null)
            {
                // p only when nonconforming units exist without defects; u otherwise, including no
                // data at all.
                if (dmsStats.TotalDefects == 0 && dmsStats.TotalNCU > 0)
                {
                    return DMSDataType.p;
                }
                else
                {
                    return DMSDataType.u;
                }
            }
            // manual selection
            else
            {
                switch (Config.RetrievalDataType)
                {
                    case DMSDataType.p:
                    case DMSDataType.u:
                        return Config.RetrievalDataType.Value;

                    case DMSDataType.np:
                        // np and c need one sample size across all records; otherwise they fall
                        // back to p and u.
                        return ConstantSampleSize ? Config.RetrievalDataType.Value : DMSDataType.p;

                    case DMSDataType.c:
                        return ConstantSampleSize ? Config.RetrievalDataType.Value : DMSDataType.u;

                    default:
                        throw new NotImplementedException();
                }
            }
        }

        public void GetStatValue(DStatItem item)
        {
            switch (item)
            {
                case DStatItem.SSizeConstant:
                case DStatItem.DataType:
                case DStatItem.Standardized:
                case DStatItem.NominalGate:
                case DStatItem.ToleranceGate:
                case DStatItem.AboveGatePct:
                case DStatItem.BelowGatePct:
                case DStatItem.InsideGatePct:
                case DStatItem.OutsideGatePct:
                case DStatItem.LCL:
                case DStatItem.UCL:
                case DStatItem.Mean:
                case DStatItem.AboveControlPct:
                case DStatItem.BelowControlPct:
                case DStatItem.InsideControlPct:
                case DStatItem.OutsideControlPct:
                case DStatItem.ChartInControl:
                    throw new NotImplementedException();

                default:
                    throw new NotImplementedException();
            }
        }
    }
}

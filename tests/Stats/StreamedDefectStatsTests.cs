using System;
using System.Collections.Generic;
using System.Linq;
using JalleRio;
using JalleRio.Retrieval.Data.Models;
using JalleRio.Statistics;
using JalleRio.Statistics.DMS;
using Xunit;

namespace Tests.Stats
{
    /// <summary>
    /// Defect statistics streamed record by record (DMSStatistics and its grouped details), no database.
    /// The samples are those of DefectStatsTests: 5 hourly samples, WELD then PAINT.
    /// </summary>
    public class StreamedDefectStatsTests
    {
        [Fact]
        public void StreamedTotalsDpmYieldAndCost()
        {
            // Costs come from the defect list; the expected 75 is the two pareto costs, 30 plus
            // 45.
            var stats = new DMSStatistics(new DMSStatsConfig { Defects = DefectStatsTests.Defects, CostFrom = DMSStatsConfig.CostLocation.Defect });
            stats.AddRecord(DefectStatsTests.Samples(100));

            Assert.Equal(5L, stats.GetStatValue(DStatItem.NumSamples));
            Assert.Equal(24L, stats.GetStatValue(DStatItem.TotalDefects));
            // 500 units from 5 samples of 100: 24 defects give 48000 DPM, and 20 nonconforming
            // units give 40000 PPM and a yield of 96.
            Assert.Equal(48000.0, stats.GetStatValue(DStatItem.TotalDPM));
            Assert.Equal(40000.0, stats.GetStatValue(DStatItem.TotalPPM));
            Assert.Equal(96.0, stats.GetStatValue(DStatItem.Yield));
            Assert.Equal(75.0, stats.GetStatValue(DStatItem.DefectCost));
            // The last of the five hourly samples.
            Assert.Equal(new DateTime(2024, 3, 4, 12, 0, 0), stats.GetStatValue(DStatItem.HighDateTimeRetrieved));
            // Records from two processes give the multi-process name.
            Assert.Equal(DMSStatistics.MultiProc, stats.Process);

            // Additive DPM sums the processes: WELD 12/300, PAINT 12/200; cumulative yield multiplies 290/300 and 190/200.
            var perProcess = new DMSProcessStats(new DMSStatsConfig { DPMMethod = DMSStatsConfig.DPMMethodType.Additive, NeedCumulativeYield = true });
            perProcess.AddRecord(DefectStatsTests.Samples(100));
            // 12/300 + 12/200 = 0.04 + 0.06, that is 100000 per million.
            Assert.Equal(100000, perProcess.DPM, 6);
            Assert.Equal(290.0 / 300 * 190 / 200 * 100, perProcess.CumulativeYield, 6);
        }

        [Fact]
        public void SampleSizeFollowsTheOpportunitiesSettingAndCombinedStatsAddUp()
        {
            // 4 opportunities and an NCU cost of 10 a unit; opportunities are not the sample size, so it is the 500 units.
            var config = new DMSStatsConfig();
            foreach (string process in new[] { "WELD", "PAINT" })
                config.StdLookup[new DMSPartProcKey("P1", process)] = new DMSStandard { NumOpp = 4, NCUCost = 10 };
            var first = new DMSStatistics(config);
            first.AddRecord(DefectStatsTests.Samples(100));
            Assert.Equal(500L, first.GetStatValue(DStatItem.TotalSampleSize));

            // Two sets of 5 samples with 20 NCU each.
            var second = new DMSStatistics(config);
            second.AddRecord(DefectStatsTests.Samples(100));
            var both = first + second;
            Assert.Equal(10L, both.GetStatValue(DStatItem.NumSamples));
            Assert.Equal(10L, both.GetStatValue(DStatItem.TotalIncluded));
            // 40 nonconforming units at 10 each give 400.
            Assert.Equal(400.0, both.GetStatValue(DStatItem.TotalNCUCost));
        }

        [Fact]
        public void GroupedDetailsCoverEveryPeriodUpToTheLastRecord()
        {
            // Adds a date-time group level of the given size and returns the same config object,
            // so an OEEStatsConfig keeps its type for the cast below.
            Func<DateChunkSize, DPUOEEConfig, DPUOEEConfig> by = (size, config) =>
            {
                config.GroupLevels.Add(new GroupLevel { GroupBy = GroupSortType.Datetime, GroupByDateChunkSize = size });
                return config;
            };
            var hours = new DPUDetail(by(DateChunkSize.Hour, new DPUOEEConfig()));
            hours.AddRecord(DefectStatsTests.Samples(100));
            // One group per hourly sample; the sums add up to the 24 defects.
            Assert.Equal(new long[] { 4, 6, 2, 5, 7 }, hours.GetGroupEntries().Select(e => e.SumDefects));

            // All samples fall on one day: one group for the day.
            var day = new DPUDetail(by(DateChunkSize.Day, new DPUOEEConfig()));
            day.AddRecord(DefectStatsTests.Samples(100));
            // The single day holds everything, so it has the same 48000 as the totals.
            Assert.Equal(48000, day.GetGroupEntries().Single().DPM);

            var oeeConfig = (OEEStatsConfig)by(DateChunkSize.Hour, new OEEStatsConfig { AvailableTimeTrace = 1, ScheduleTimeTrace = 2, GoodPartsTrace = 3, TotalPartsTrace = 4, IdealCycleTimeTrace = 5, QualityMethod = OEEQualityMethod.UnitsGood });
            var oee = new OEEDetail(oeeConfig);
            oee.AddRecord(DefectStatsTests.Samples(100));
            OEEDetailEntry first = oee.GetGroupEntries().First();
            Assert.Equal(450.0 / 480 * 100, first.OEEAvailability, 6);
            Assert.Equal(400.0 / 450 * 100, first.OEEPerformance, 6);
            Assert.Equal(95, first.OEEQuality, 6);
            // One OEE group per hour as well.
            Assert.Equal(5, oee.GetGroupEntries().Count());

            var pareto = new ParetoDetail(new ParetoConfig { Defects = DefectStatsTests.Defects, CostFrom = DMSStatsConfig.CostLocation.Defect });
            pareto.AddRecord(DefectStatsTests.Samples(100));
            // Scratch is 15 of 24 defects, 62.5 percent, and Dent is 9, 37.5 percent; Scratch is
            // listed first although its cost is lower.
            Assert.Equal(new[] { "Scratch 15 62.5 30", "Dent 9 37.5 45" },
                pareto.GetGroupEntries().Select(e => e.Group.Fragments[0] + " " + e.SumDefects + " " + e.PercentofDefects + " " + e.DefectCost));
        }

        [Fact]
        public void ControlLimitsByDataTypeAndPerSampleWhenSizesVary()
        {
            Func<DMSDataType?, List<DMSRecord>, DMSControlStatistics> control = (type, records) => new DMSControlStatistics(new DMSControlConfig { RetrievalDataType = type }, records);
            List<DMSRecord> samples = DefectStatsTests.Samples(100);

            // No data type set gives u.
            Assert.Equal(DMSDataType.u, control(null, samples).GetDataType());
            DMSControlStatistics p = control(DMSDataType.p, samples);
            // 20 nonconforming of 500 units; the limit uses the sample size 100.
            Assert.Equal(0.04, p.Mean, 9);
            Assert.Equal(0.04 + 3 * Math.Sqrt(0.04 * 0.96 / 100), p.UpperControlLimit.Single(), 9);
            // The np centre is 0.04 × 100 = 4, with sigma sqrt(4 × 0.96).
            Assert.Equal(4 + 3 * Math.Sqrt(4 * 0.96), control(DMSDataType.np, samples).UpperControlLimit.Single(), 9);
            // The c centre is 24 defects / 5 samples = 4.8, with sigma sqrt(4.8).
            Assert.Equal(4.8 + 3 * Math.Sqrt(4.8), control(DMSDataType.c, samples).UpperControlLimit.Single(), 9);

            // With 4 opportunities a unit, u counts defects per opportunity: 24 / 2000, 400 a sample.
            var fourPerUnit = new DMSControlConfig { RetrievalDataType = DMSDataType.u };
            foreach (string process in new[] { "WELD", "PAINT" })
                fourPerUnit.StdLookup[new DMSPartProcKey("P1", process)] = new DMSStandard { NumOpp = 4 };
            Assert.Equal(0.012 + 3 * Math.Sqrt(0.012 / 400), new DMSControlStatistics(fourPerUnit, samples).UpperControlLimit.Single(), 9);

            // Sizes 40 and 200 are more than 25% off the average: u limits per sample from its own size.
            samples[0].SampleSize = 40;
            samples[1].SampleSize = 200;
            DMSControlStatistics u = control(DMSDataType.u, samples);
            Assert.True(u.IsStandardized);
            // Total size 100 × 3 + 40 + 200 = 540, an average of 108.
            Assert.Equal(24.0 / 540, u.Mean, 9);
            Assert.Equal(24.0 / 540 + 3 * Math.Sqrt(24.0 / 540 / 40), u.UpperControlLimit[0], 9);
            Assert.Equal(24.0 / 540 + 3 * Math.Sqrt(24.0 / 540 / 200), u.UpperControlLimit[1], 9);
            // np and c need one sample size: they fall back to p and u.
            Assert.Equal(DMSDataType.p, control(DMSDataType.np, samples).GetDataType());
        }

        [Fact]
        public void NoRecordsGiveEmptyTotals()
        {
            var stats = new DMSStatistics();
            Assert.Equal(0L, stats.GetStatValue(DStatItem.NumSamples));
            // Zero units give NaN, not zero, for the ratios.
            Assert.True(double.IsNaN((double)stats.GetStatValue(DStatItem.Yield)));
            Assert.True(double.IsNaN((double)stats.GetStatValue(DStatItem.PercentDefects)));

            var simple = new SimpleStats<DMSRecord, SimpleStatsConfig>(new SimpleStatsConfig());
            Assert.True(simple.Empty);
            Assert.Null(simple.LowDateTime);
            // No records give no limits at all: null rather than an empty list.
            Assert.Null(new DMSControlStatistics(new DMSControlConfig(), new DMSRecord[0]).UpperControlLimit);
        }
    }
}

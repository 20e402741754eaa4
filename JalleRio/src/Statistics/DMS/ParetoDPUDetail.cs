/*
 * Builds Pareto tables of defect statistics. ParetoConfig chooses the grouping: a trace column,
 * defect, part number, process or event. ParetoDetail splits each record into groups and keeps one
 * DMSProcessStats per group plus SharedStats over all records. ParetoDPUDetailEntry.Create turns a
 * group's stats and those totals into a row of counts and shares of the whole.
 */
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data.Models;
using JalleRio.Settings;
using JalleRio.Statistics.DMS;
using System;
using System.Collections.Generic;
using System.Linq;
namespace JalleRio.Statistics.DMS
{
    public class ParetoConfig : DMSStatsConfig
    {
        /// <summary>
        /// These defaults hold until LoadDefaults runs; TraceSortIndex is read only for Trace
        /// sorting.
        /// </summary>
        public GroupSortType SortBy = GroupSortType.Defect;
        public int TraceSortIndex = -1;

        public override void LoadDefaults(DRANERELCfg cfg)
        {
            base.LoadDefaults(cfg);
            int sortInt = cfg.GetInt(CfgItem.defaultsortby);
            // Values 0 to 3 cast straight to GroupSortType. Any other value means trace sorting
            // with the index offset by 3, so 5 selects trace 2.
            if (sortInt < 0 || sortInt > 3)
            {
                this.SortBy = GroupSortType.Trace;
                this.TraceSortIndex = sortInt - 3;
            }
            else
            {
                this.SortBy = (GroupSortType)sortInt;
            }
        }
    }
    public class ParetoDetail : DMSGroupedStats<ParetoDPUDetailEntry, DMSProcessStats<ParetoConfig>>
    {
        private readonly ParetoConfig Config;
        private readonly DMSProcessStats<ParetoConfig> SharedStats;

        public ParetoDetail(ParetoConfig config)
        {
            this.Config = config;
            SharedStats = new DMSProcessStats<ParetoConfig>(config);
        }

        protected override DMSProcessStats<ParetoConfig> GetNewConsumer()
        {
            return new DMSProcessStats<ParetoConfig>(Config);
        }

        protected override IEnumerable<RecordGroup> GetRecordCategories(DMSRecord record)
        {
            // Each case except Defect places the whole record in exactly one group.
            switch (this.Config.SortBy)
            {
                case GroupSortType.Trace:
                    return new[] { new RecordGroup { Group = new GroupKey(record.GetTrace(Config.TraceSortIndex)), Record = record } };
                case GroupSortType.Defect:
                    //recreate defects into empty datarecords
                    return (from defect in record.Defects
                            where defect.Count > 0
                            select new { Def = defect, SigDetCount = new DMSRecord { PartNumber = record.PartNumber, Process= record.Process} }).Select(pair =>
                            {
                                // Each defect with a positive count becomes its own record
                                // carrying only part number, process and that defect. For example,
                                // defects A×2, B×0 and C×1 give two records with SumDefects 2 and
                                // 1.
                                DMSRecord rec2 = pair.SigDetCount;
                                rec2.Defects.Add(pair.Def);
                                rec2.SumDefects = pair.Def.Count;

                                string desc;
                                DMDLEntry entry;
                                // Defects sharing a description merge into one group. Unknown
                                // defect ids, like unknown event codes below, all fall into one
                                // "[NA]" group.
                                if (this.Config.Defects.TryGet(pair.Def.Id, out entry))
                                {
                                    desc = entry.Description;
                                }
                                else
                                {
                                    desc = "[NA]";
                                }
                                return new RecordGroup
                                {
                                    Group = new GroupKey(desc),
                                    Record = rec2
                                };
                            });
                case GroupSortType.PartNumber:
                    return new[] { new RecordGroup { Group = new GroupKey(record.PartNumber), Record = record } };
                case GroupSortType.Process:
                    return new[] { new RecordGroup { Group = new GroupKey(record.Process), Record = record } };
                case GroupSortType.Event:
                    string evtReal;
                    if (!this.Config.EventLookup.TryGetValue(record.EventShort, out evtReal)) { evtReal = "[NA]"; }
                    return new[] { new RecordGroup { Group = new GroupKey(evtReal), Record = record } };
                case GroupSortType.Datetime:
                default:
                    throw new NotImplementedException();
            }
        }
        
        public override IEnumerable<ParetoDPUDetailEntry> GetGroupEntries()
        {
            // Only groups that received a record are listed, unsorted, and the sequence is built
            // lazily. NCU cost is split by defect share only when grouping by defect.
            return statLookup.Select(group => ParetoDPUDetailEntry.Create(group.Key, this.SharedStats, group.Value, this.Config.SortBy == GroupSortType.Defect));
        }

        protected override void Update(DMSRecord record)
        {
            // SharedStats gets each original record once, while the group consumers may receive
            // split copies of it.
            SharedStats.AddRecord(record);
            base.Update(record);
        }
    }
    public class ParetoDPUDetailEntry : DetailEntry
    {
        public long SumDefects;
        public long TotalOpportunities;
        public long TotalUnits;
        public long Count;
        public long NonZeroNCUCount;
        public double PercentofDefects;
        public double PercentofTotalUnits;
        public double DefectCost;
        public double PercentofDefectCost;
        public long NCU;
        public double PercentofTotalNCU;
        public double NCUCost;
        public double NCU_Cost_as_Percent_of_Total_Unit_Cost;
        public double Yield;
        public double DPM;
        public double Sigma;
        
        public static ParetoDPUDetailEntry Create<T>(GroupKey group, DMSProcessStats<T> combinedStats, DMSProcessStats<T> groupStats, bool splitNCUCost)
            where T : DMSStatsConfig
        {
            double splitNCUCostCalc;
            // When splitting, a group's NCU cost follows its share of defects: total 1000 with 30
            // of 120 defects gives 250. With no defects overall the result is NaN; without
            // splitting, the group's own NCU cost is used.
            if (splitNCUCost)
            {
                if (combinedStats.TotalDefects == 0)
                {
                    splitNCUCostCalc = double.NaN;
                }
                else
                {
                    splitNCUCostCalc = combinedStats.TotalNCUCost * ((double)groupStats.TotalDefects / (double)combinedStats.TotalDefects);
                }
            }
            else
            {
                splitNCUCostCalc = groupStats.TotalNCUCost;
            }
            return new ParetoDPUDetailEntry
            {
                Group = group,
                SumDefects = groupStats.TotalDefects,
                TotalOpportunities = groupStats.TotalOpportunities,
                TotalUnits = groupStats.TotalUnits,
                Count = groupStats.Count,
                PercentofDefects = combinedStats.TotalDefects == 0 ? double.NaN : (double)groupStats.TotalDefects / (double)combinedStats.TotalDefects * 100.0D,
                PercentofTotalUnits = combinedStats.TotalUnits == 0 ? double.NaN : (double)groupStats.TotalUnits / (double)combinedStats.TotalUnits * 100,
                DefectCost = groupStats.TotalDefectCost,
                PercentofDefectCost = combinedStats.TotalDefectCost == 0 ? double.NaN : groupStats.TotalDefectCost / combinedStats.TotalDefectCost * 100.0D,
                NCU = groupStats.TotalNCU,
                PercentofTotalNCU = combinedStats.TotalNCU == 0 ? double.NaN : (double)groupStats.TotalNCU / (double)combinedStats.TotalNCU * 100.0D,
                NCUCost = splitNCUCostCalc,
                NCU_Cost_as_Percent_of_Total_Unit_Cost = combinedStats.TotalUnitCost == 0 ? double.NaN : groupStats.TotalNCUCost / combinedStats.TotalUnitCost * 100.0D,
                Yield = groupStats.YieldPercent,
                DPM = groupStats.DPM,
                Sigma = groupStats.DefectSigma,
                NonZeroNCUCount = groupStats.NonZeroNCUCount
            };
        }
        public override string ToString()
        {
            return string.Format("Group Detail, {0}, {1} Defects", Group.ToString(), SumDefects);
        }
    }
}

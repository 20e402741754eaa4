/*
 * Settings for DMS statistics: on top of the calendar it holds the DPM method, cost source,
 * opportunity handling, defect and event lookups and per part-and-process standards, and answers
 * standard lookups with fallback values.
 */
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data.Models;
using System;
using System.Collections.Generic;

namespace JalleRio.Statistics.DMS
{
    public class DMSStatsConfig : SimpleStatsConfig
    {
        public enum DPMMethodType { Average, Additive }
        public enum CostLocation { Defect, Standard, Trace }

        public bool UseOpportunitesForSampleSize = false;
        public DefectCache Defects = DefectCache.Empty;
        public CostLocation CostFrom = CostLocation.Standard;
        public int TraceCostIndex = -1;
        public DPMMethodType DPMMethod = DPMMethodType.Average;

        public Dictionary<DMSPartProcKey, DMSStandard> StdLookup = new Dictionary<DMSPartProcKey, DMSStandard>();
        public bool NeedCumulativeYield = false;
        public Dictionary<string, string> EventLookup = new Dictionary<string, string>();
        /// <summary>
        /// Defaults to the creation time in ticks, so configurations made at different moments get
        /// different keys.
        /// </summary>
        public string StatKey = DateTime.Now.Ticks.ToString();

        /// <summary>
        /// DMSProcessStats collects per-process breakdowns only when this is true.
        /// </summary>
        public bool NeedProcessStatistics { get { return this.NeedCumulativeYield || this.DPMMethod == DPMMethodType.Additive; } }

        public override void LoadDefaults( DRANERELCfg cfg )
        {
            base.LoadDefaults(cfg); // load in the calendar

            // Integers are cast to the enums without range checks: 0 is Average or Defect, 1
            // Additive or Standard.
            this.DPMMethod = (DPMMethodType)cfg.GetInt(CfgItem.dpmacrossprocess);
            this.TraceCostIndex = cfg.GetInt(CfgItem.costtrace);
            this.CostFrom = (CostLocation)cfg.GetInt(CfgItem.dmscost);
            this.UseOpportunitesForSampleSize = cfg.GetBool(CfgItem.opportunities);
        }

        public double GetStandardNCUCost(string partno, string process)
        {
            return GetStandardNCUCost(new DMSPartProcKey { partnumber = partno, process = process });
        }
        public double GetStandardNCUCost(DMSPartProcKey key)
        {
            return GetStandardProp(key, x => x.NCUCost, 0);
        }

        public long GetStandardOppsPerUnit(string partno, string process)
        {
            return GetStandardOppsPerUnit(new DMSPartProcKey { partnumber = partno, process = process });
        }
        public long GetStandardOppsPerUnit(DMSPartProcKey key)
        {
            // Without a standard a part counts one opportunity per unit, and GetStandardNCUCost
            // returns 0.
            return (long)GetStandardProp(key, x => x.NumOpp, 1);
        }

        public V GetStandardProp<V>(DMSPartProcKey standard, Func<DMSStandard, V> getter, V defaultval)
        {
            // Matches on DMSPartProcKey equality; returns defaultval when no standard exists.
            return StdLookup.ContainsKey(standard) ? getter(StdLookup[standard]) : defaultval;
        }
    }
}

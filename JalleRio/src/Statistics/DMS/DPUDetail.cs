/*
 * Groups DMS records by category and reports each group's process stats next to totals over every
 * record. Update passes each record both to the per-group consumers in the base class and to
 * SharedStats. GetGroupEntries then lists every generated category with NCU cost not split, using
 * a fresh, empty stats object for categories that no record reached.
 */
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data.Models;
using JalleRio.Settings;
using JalleRio.Statistics.DMS;
using System.Collections.Generic;
using System.Linq;
namespace JalleRio.Statistics.DMS
{
	public class DPUDetail : DPUOEEDetail<ParetoDPUDetailEntry, DPUOEEConfig, DMSProcessStats<DPUOEEConfig>>
	{
		private DMSProcessStats<DPUOEEConfig> SharedStats;

		public DPUDetail(DPUOEEConfig config) : base(config)
		{
			this.SharedStats = new DMSProcessStats<DPUOEEConfig>(config);
		}

		protected override DMSProcessStats<DPUOEEConfig> GetNewConsumer()
		{
			return new DMSProcessStats<DPUOEEConfig>(this.Config);
		}

		public override IEnumerable<ParetoDPUDetailEntry> GetGroupEntries()
		{
			if (this.CategoryLookup == null)
			{
				// The category list is generated once and then reused on later calls.
				this.CategoryLookup = this.GenerateCategories().ToList<GroupKey>();
			}
			return this.CategoryLookup.Select<GroupKey, ParetoDPUDetailEntry>(delegate (GroupKey x)
			{
				if (!this.statLookup.ContainsKey(x))
				{
					DMSProcessStats<DPUOEEConfig> dMSProcessStat = new DMSProcessStats<DPUOEEConfig>(this.Config);
					return ParetoDPUDetailEntry.Create<DPUOEEConfig>(x, this.SharedStats, dMSProcessStat, false);
				}
				else
				{
					return ParetoDPUDetailEntry.Create<DPUOEEConfig>(x, this.SharedStats, this.statLookup[x], false);
				}
			});
		}

		protected override void Update(DMSRecord record)
		{
			base.Update(record);
			this.SharedStats.AddRecord(record);
		}
	}
}

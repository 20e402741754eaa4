/*
 * Binds the generic DMS statistics to DMSStatsConfig, defaulting to a fresh configuration.
 */
using JalleRio.Retrieval.Data.Models;

namespace JalleRio.Statistics.DMS
{
    public class DMSStatistics : DMSStatistics<DMSStatsConfig>
    {
        public DMSStatistics() : base(new DMSStatsConfig()) { }
        public DMSStatistics(DMSStatsConfig config) : base(config) { }
    }
}

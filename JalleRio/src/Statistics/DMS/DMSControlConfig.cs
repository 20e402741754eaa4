/*
 * Control-chart settings: everything DMSStatsConfig loads, plus a chosen chart data type.
 */
namespace JalleRio.Statistics.DMS
{
    public class DMSControlConfig : DMSStatsConfig
    {
        public DMSDataType? RetrievalDataType = null;

        public override void LoadDefaults(DRANERELCfg cfg)
        {
            base.LoadDefaults(cfg);

            var dmsdt = cfg.GetInt(CfgItem.ctrldatatype);
            switch (dmsdt)
            {
                case 1:
                case 2:
                case 3:
                case 4:
                    // Values 1 to 4 map to the enum's underlying values 0 to 3; any other number
                    // leaves the type null, which GetDataType treats as automatic.
                    RetrievalDataType = (DMSDataType)(dmsdt - 1);
                    break;
                default:
                    RetrievalDataType = null;
                    break;
            }
        }
    }
}

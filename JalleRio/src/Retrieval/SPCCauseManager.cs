namespace JalleRio.Retrieval
{
    /// <summary>
    /// The SPC cause codes (table TableName.Cause).
    /// </summary>
    public class SPCCauseManager : ECATManager
    {
        public SPCCauseManager(HSIADO ado, DRANERELCfg cfg) : base(ado, cfg, TableName.Cause) { }
    }
}

namespace JalleRio.Retrieval
{
    /// <summary>
    /// The SPC event codes (table TableName.Eventca).
    /// </summary>
    public class SPCEventManager : ECATManager
    {
        public SPCEventManager(HSIADO ado, DRANERELCfg cfg) : base(ado, cfg, TableName.Eventca) { }
    }
}

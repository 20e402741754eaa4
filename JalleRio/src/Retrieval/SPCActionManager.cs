namespace JalleRio.Retrieval
{
    /// <summary>
    /// The SPC corrective action codes (table TableName.Action).
    /// </summary>
    public class SPCActionManager : ECATManager
    {
        public SPCActionManager(HSIADO ado, DRANERELCfg cfg) : base(ado, cfg, TableName.Action) { }
    }
}

namespace SelroVo
{
    /// <summary>Alarm direction of a control limit record (SPCControlLimitRecord.ControlLimitType).</summary>
    public enum SPCControlLimitPositions
    {
        LCLPosition = SPCControlLimitRecord.SPC_LOWERTHAN_LIMIT,
        UCLPosition = SPCControlLimitRecord.SPC_GREATERTHAN_LIMIT
    }
}

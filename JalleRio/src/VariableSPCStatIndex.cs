namespace JalleRio
{
    /// <summary>
    /// Bounds of the statistic numbers whose text values the script command getstat converts to
    /// numbers (CmdOther.TryCustomParse). The range lies above every VStatItem number and below the
    /// custom statistics (1000 and up), so none of the current statistics falls into it.
    /// </summary>
    public enum VariableSPCStatIndex
    {
        QAvg = 320,
        ChangedComptOverCnt = 399
    }
}

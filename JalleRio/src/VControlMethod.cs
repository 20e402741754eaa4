namespace JalleRio
{
    /// <summary>
    /// Control-limit method of the SPC retrieval (VStatItem.Retr_ControlMethod), compared as int.
    /// 1 is the local (standard deviation) method; 0 means factors.
    /// </summary>
    public enum VControlMethod
    {
        Local = 1
    }
}

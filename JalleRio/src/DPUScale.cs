namespace JalleRio
{
    /// <summary>
    /// Scale of DPU chart values, compared as int in Group.GroupDataTable. None (0) is the simple
    /// percent; the others count defects per hundred, per ten thousand and per million units.
    /// </summary>
    public enum DPUScale
    {
        None = 0,
        PerHundred = 1,
        PerTenThousand = 2,
        PerMillion = 3
    }
}

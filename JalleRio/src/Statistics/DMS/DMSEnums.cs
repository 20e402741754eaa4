using JalleRio.Retrieval.Data;
using JalleRio.Retrieval.Data.Models;

namespace JalleRio.Statistics.DMS
{
    /// <summary>
    /// Lower-case names, so text produced from these values is lower case.
    /// </summary>
    public enum DMSDataType
    {
        p,
        np,
        u,
        c
    }

    /// <summary>
    /// Variables used to determine how to process date axis for chunked data.
    /// </summary>
    public enum DateChunkSize
    {
        Day,
        Week,
        Month,
        Quarter,
        Hour,
        ShiftDay,
        Minute5,
        Minute10,
        Minute15,
        Minute20,
        Minute30
    }

    /// <summary>
    /// Values are positional, so reordering changes stored choices.
    /// </summary>
    public enum GroupSortType
    {
        Process,
        PartNumber,
        Defect,
        Event,
        Trace,
        Datetime
    }
}

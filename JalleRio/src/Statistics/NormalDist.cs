using System.Collections.Generic;
using System.Linq;

using JalleRio.Retrieval.Data.Models;

namespace JalleRio.Statistics
{
    /// <summary>
    /// Defines an interface for a data consumer that accepts data records from the DMS data retrieval. 
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IRecordConsumer<T>
        where T : DataRecord
    {
        /// <summary>
        /// Adds a sequence of records to the IDataSummary object.
        /// </summary>
        /// <param name="records"></param>
        void AddRecord(IEnumerable<T> records);

        /// <summary>
        /// Adds a single record to the IDataSummary object.
        /// </summary>
        /// <param name="record"></param>
        void AddRecord(T record);
    }

    /// <summary>
    /// Allows access to a given statistic based on string value, integer identifier, or a string
    /// label for that statistic.
    /// </summary>
    public interface IStats
    {
        /// <summary>
        /// Tells whether the statistics are SPC rather than DMS.
        /// </summary>
        bool SPC { get; }

        /// <summary>
        /// The same integer index selects a statistic in all three accessors: string, value and
        /// label.
        /// </summary>
        string StatStr(int statIndex);

        object StatValue(int statIndex);

        string StatLabel(int statIndex);

        string GetLastTrace(int traceindex);
    }

    /// <summary>
    /// Gregorian is zero and therefore the default.
    /// </summary>
    public enum CalendarMode
    {
        Gregorian,
        Fiscal445,
        Fiscal544,
        FiscalMonth
    }

    #region DMS New Data Management

    /// <summary>
    /// Fixed is zero and therefore the default mode.
    /// </summary>
    public enum LowDateMode
    {
        Fixed,
        Subtract
    }

    public enum TimeResolution
    {
        Minute,
        Second,
        Hundredth
    }

    #endregion
}

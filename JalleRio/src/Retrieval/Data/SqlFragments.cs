using System;

using JalleRio.Retrieval.Data.Models;

namespace JalleRio.Retrieval.Data
{
    /// <summary>
    /// Default is zero, so an unset EmitType means ordinary output.
    /// </summary>
    public enum EmitType
    {
        Default,
        Count,
        DistinctStd
    }

    /// <summary>
    /// Defines an interface for common actions related to constructing a SQL statement as a string.
    /// </summary>
    public interface ISqlFragment
    {
        /// <summary>
        /// Outputs the SQL code for a fragment of a SQL statement.
        /// </summary>
        /// <returns></returns>
        string Emit();
    }

    /// <summary>
    /// Extends interface ISqlFragment to add support for cross-dependency checking and 
    /// construction
    /// </summary>
    public interface IDataWhereFragment : IWhereFragment, ISqlFragment
    {
        /// <summary>
        /// Returns a value that indicates if this object depends on the table required for 
        /// selecting Event, Cause, and Action data.
        /// </summary>
        bool NeedAux { get; }
    }
    /// <summary>
    /// Mirrors IDataWhereFragment, so order-by terms can report the same auxiliary table
    /// dependency.
    /// </summary>
    public interface IDataOrderByFragment : IOrderByFragment, ISqlFragment
    {
        /// <summary>
        /// Returns a value that indicates if this object depends on the table required for 
        /// selecting Event, Cause, and Action data.
        /// </summary>
        bool NeedAux { get; }
    }
}

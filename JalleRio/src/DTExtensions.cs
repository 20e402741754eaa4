/*
 * Extends DataTable to turn each row into an object array holding the requested columns' values,
 * in the order given.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace JalleRio
{
    public static class DTExtensions
    {
        public static IEnumerable<object[]> GetColumnValues(this DataTable dt, IEnumerable<string> columns)
        {
            return dt.AsEnumerable().Select(row => columns.Select(colName => row[colName]).Cast<object>().ToArray());
        }
    }
}

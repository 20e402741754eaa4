using System;

namespace JalleRio
{
    /// <summary>
    /// Which grid lines an HSIListView draws: Rows are the horizontal lines under each row,
    /// Columns the vertical lines at the right edge of each column.
    /// </summary>
    [Flags]
    public enum HSIGridTypes
    {
        Rows = 1,
        Columns = 2,
        Both = Rows | Columns,
        Horizontal = Rows,
        gridAlways = Both
    }
}

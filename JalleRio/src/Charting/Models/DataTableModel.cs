using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.Charting.Models
{
    /// <summary>
    /// Table rows are lists of cell strings that line up with Columns by position.
    /// </summary>
    public class DataTableModel
    {
        public List<List<string>> Data;
        public List<DataTableColumn> Columns;
        public int Index;
        public string Title;

        public class DataTableColumn
        {
            /// <summary>
            /// There are two types of columns, a column from a selected group
            /// and a "data information" column which always has the same value
            /// like data ID, or data filters. Thus to control decimals on both types
            /// but the filters do not usually need the directive to set decimals, we must
            /// use a null-able int
            /// </summary>
            public string ColumnHeader;
            /// <summary>
            /// Null means no decimal formatting is applied, for example on filter columns.
            /// </summary>
            public int? NumDecimals;
            public int? NumExponent;

            /// <summary>
            /// This is for the case when a upon retrieiving a series of values, the
            /// format of the statistics varies. 
            /// </summary>
            public string Suffix;
        }
        public DataTableModel()
        {
            Data = new List<List<string>>();
            Columns = new List<DataTableColumn>();
            Index = 0;
        }
    }
}

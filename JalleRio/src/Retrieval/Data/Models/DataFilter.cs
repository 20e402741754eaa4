/*
 * Models the legacy filter choices and turns each into the string read by the filter manager
 * through GetFilterStr. NameFilter gives a plain name, while SqlFilter and RowFilter give a
 * brace-wrapped condition. RowFilter builds its condition from column/test/value rows joined by
 * AND.
 */
using System.Collections.Generic;
using System.Text;

namespace JalleRio.Retrieval.Data.Models
{
    public abstract class Filter
    {
        public enum Modes
        {
            Name, Row, Sql
        }
        //Properties
        public Modes mode = Modes.Name;
        //Methods
        public abstract string GetFilterStr();
    }

    public class NameFilter : Filter
    {
        public string name;
        
        public NameFilter() { mode = Modes.Name; }

        /// <summary>
        /// Returns the name as it is, including null.
        /// </summary>
        public override string GetFilterStr() => name;
    }

    public class SqlFilter : Filter
    {
        public string where;

        public SqlFilter() { mode = Modes.Row; }

        /// <summary>
        /// Wraps the raw where text in braces, e.g. "A = 1" becomes "{A = 1}".
        /// </summary>
        public override string GetFilterStr() => @"{" + where + @"}";
    }

    public class RowFilter : Filter
    {
        public List<Row> rows;

        public RowFilter() { mode = Modes.Row; }

        /// <summary>
        /// Each row becomes a column, an operator and a quoted value, and the rows are joined by "
        /// AND " inside braces. No rows give "{}". Example: Trace index 0, Contains, value O'K
        /// gives {UDL1 LIKE '%O''K%'}.
        /// </summary>
        public override string GetFilterStr()
        {
            StringBuilder f = new StringBuilder("{");
            bool first = true;
            foreach (var row in rows)
            {
                if (!first)
                {
                    f.Append(" AND ");
                }
                first = false;
                switch (row.column.mode)
                {
                    case RowFilter.Row.Col.Modes.Trace:
                        // The trace index here is zero-based, while UDL columns start at 1.
                        f.Append("UDL" + (row.column.index + 1));
                        break;
                    case RowFilter.Row.Col.Modes.Partnumber:
                        f.Append("PARTNO");
                        break;
                    case RowFilter.Row.Col.Modes.Process:
                        f.Append("PROCESS");
                        break;
                    default:
                        throw new System.NotImplementedException("Invalid column type for quick filter");
                }
                // Single quotes are doubled so the value stays inside its SQL literal. A null
                // value ends up as an empty literal.
                var value = row.value?.Replace("'", "''");
                // A test outside these four cases appends nothing after the column name.
                switch (row.test)
                {
                    case RowFilter.Row.Tests.Equal:
                        f.Append(@" = '" + value + "'");
                        break;
                    case RowFilter.Row.Tests.DoesntEqual:
                        f.Append(@" <> '" + value + "'");
                        break;
                    case RowFilter.Row.Tests.Contains:
                        f.Append(@" LIKE '%" + value + "%'");
                        break;
                    case RowFilter.Row.Tests.DoesntContain:
                        f.Append(@" NOT LIKE '%" + value + "%'");
                        break;
                }
            }
            f.Append(@"}");
            return f.ToString();
        }

        public class Row
        {
            public enum Tests
            {
                Equal, DoesntEqual, Contains, DoesntContain
            }

            public Col column;
            public Tests test;
            public string value;

            public class Col
            {
                public enum Modes
                {
                    Trace, Partnumber, Process
                }

                public Modes mode;
                public int index;
            }
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio
{
    public partial class OldFilter
    {
        private const string columnSeparator = "|-|";

        /// <summary>
        /// Turns saved filter lines ("field|-|test|-|value|-|operation|-|parentheses") into the
        /// [column, row] array: stored field numbers and test codes become column names and SQL
        /// operators, and a missing operation becomes NONE. Lines without the separator are
        /// skipped. With forQuery set (the constructors) a LIKE or NOT LIKE value is wrapped in %
        /// wildcards for the query; FilterValues passes false to get the value as saved.
        /// </summary>
        private string[,] filterArray(List<string> filter, bool forQuery)
        {
            List<string> lines = filter.Where(x => x != null && x.Contains(columnSeparator)).ToList();
            string[,] array = new string[5, lines.Count];
            for (int row = 0; row < lines.Count; row++)
            {
                string[] parts = lines[row].Split(new[] { columnSeparator }, StringSplitOptions.None);
                Func<int, string> part = i => i < parts.Length ? parts[i] : string.Empty;

                array[0, row] = field(part(0).Trim());
                array[1, row] = test(part(1).Trim());
                string val = value(part(2));
                if (forQuery && (array[1, row] == "LIKE" || array[1, row] == "NOT LIKE"))
                {
                    val = "%" + val + "%";
                }
                array[2, row] = val;
                array[3, row] = operation(part(3).Trim());
                array[4, row] = part(4).Trim();
            }
            return array;
        }
    }
}

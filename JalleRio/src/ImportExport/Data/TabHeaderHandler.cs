namespace JalleRio.ImportExport.Data
{
    using System.Collections.Generic;
    using System.IO;

    /// <summary>
    /// Skips a single optional header row at the top of a tab file.
    /// </summary>
    public static class TabHeaderHandler
    {
        public static bool LineIsHeader(string line)
        {
            // Matches anywhere in the line, so a data row containing that text would also be taken
            // as a header.
            return line.Contains("Date/Time"); // SMS header has this in the first column
        }

        public static IEnumerable<string> FilterLines(IEnumerable<string> inputs)
        {
            var enumerator = inputs.GetEnumerator();

            // Only the first line is tested; header text further down is passed through as data.
            if (!enumerator.MoveNext()) { yield break; }

            var line = enumerator.Current;

            // if first line shouldn't be filtered, yield it immediately
            if (!LineIsHeader(line))
            {
                yield return line;
            }

            // return the rest...
            while (enumerator.MoveNext())
            {
                yield return enumerator.Current;
            }
        }

        public static IEnumerable<string> FilterLines(string filename)
        {
            // File.ReadLines is lazy, so the file is opened each time the result is enumerated.
            return FilterLines(File.ReadLines(filename));
        }
    }
}

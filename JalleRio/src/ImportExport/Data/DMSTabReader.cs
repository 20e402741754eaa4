/*
 * Turns tab-separated DMS rows into records, part/process keys or defect descriptions, read lazily
 * line by line after TabHeaderHandler drops a leading header. A row holds part, process and date
 * in columns 0 to 2, then trace values in configured trace order. Four fixed columns end just
 * before firstDefectCol, and from there on the cells are pairs of defect description and count.
 * Descriptions are matched against a DefectCache, and only known ones with a positive count become
 * defects.
 */
namespace JalleRio.ImportExport.Data
{
    using JalleRio.Retrieval;
    using JalleRio.Retrieval.Data.Models;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class DMSTabReader
    {
        private readonly List<int> definedTrace;
        private readonly int firstDefectCol;
        /// <summary>
        /// Read once per type and used to parse every date cell.
        /// </summary>
        private static string IntlFormat = DRANERELStrings.GetIntlFormat();

        public DMSTabReader(List<int> definedTrace, int firstDefectCol)
        {
            this.definedTrace = definedTrace;
            this.firstDefectCol = firstDefectCol;
        }

        public DMSTabReader(DRANERELCfg cfg, int firstDefectCol) : this(cfg.DefinedTrace(false), firstDefectCol) { }

        public IEnumerable<DMSRecord> ReadRecords(string filename, DefectCache defectCache)
        {
            foreach (var line in TabHeaderHandler.FilterLines(filename))
            {
                yield return LineToRecord(line, defectCache);
            }
        }

        public IEnumerable<DMSPartProcKey> ReadPartProcs(string filename)
        {
            foreach (var line in TabHeaderHandler.FilterLines(filename))
            {
                var fields = SplitRow(line);

                yield return new DMSPartProcKey { partnumber = fields[0], process = fields[1] };
            }
        }

        public IEnumerable<string> ReadDefectDescriptions(string filename)
        {
            foreach (var line in TabHeaderHandler.FilterLines(filename))
            {
                foreach (var description in GetLineDefectDescriptions(line))
                {
                    yield return description;
                }
            }
        }

        /// <summary>
        /// Fields are trimmed, so a cell holding only spaces counts as empty in the "" checks
        /// below.
        /// </summary>
        private static string[] SplitRow(string line)
        {
            return line.Split('\t').Select(x => x.Trim()).ToArray();
        }

        /// <summary>
        /// Yields only the description cell of each pair, starting at firstDefectCol and stepping
        /// by two, and leaves out a last description that has no count cell after it. Example: with
        /// 13 fields and firstDefectCol 10, index 10 is yielded and index 12 is not.
        /// </summary>
        public IEnumerable<string> GetLineDefectDescriptions(string line)
        {
            var fields = SplitRow(line);

            int index = firstDefectCol;

            while (index + 1 < fields.Length)
            {
                // defect amount we are skipping

                yield return fields[index++];
                index++;
            }
        }

        /// <summary>
        /// A blank part number or process throws and ends the enumeration of ReadRecords. A blank
        /// date is allowed and leaves DateTime unset, which the importer later reports through
        /// HasDateTime.
        /// </summary>
        public DMSRecord LineToRecord(string line, DefectCache defectCache)
        {
            string[] fields = SplitRow(line);

            var record = new DMSRecord();
            int col = 0;

            if (fields[col] != "")
            {
                record.PartNumber = fields[col].Trim();
            }
            else
            {
                throw new Exception("Part Number not set and cannot be blank\r\n");
            }
            col++;

            if (fields[col] != "")
            {
                record.Process = fields[col].Trim();
            }
            else
            {
                throw new Exception("Process not set and cannot be blank\r\n");
            }
            col++;

            if (fields[col] != "")
            {
                try
                {
                    record.DateTime = DRANERELStrings.DateTimeIntToDate(fields[col], IntlFormat);
                }
                catch (Exception)
                {
                    throw new Exception("Date/Time provided cannot be converted in the supplied format.\r\n");
                }
            }
            col++;

            // read traces
            foreach (var traceid in definedTrace)
            {
                // Example with firstDefectCol 10: traces fill columns 3 to 5 and stop at 6, and
                // with fewer defined traces the column is still reset to 6 below.
                if (col >= firstDefectCol - 4) { break; }

                if (fields[col] != "")
                {
                    record.Trace.Add(traceid, fields[col]);
                }

                col++;
            }

            // move over to first defect col (minus colum offset)
            col = firstDefectCol - 4;

            // Columns firstDefectCol-4 to -2 hold the event text, sample size and NCU, and
            // unparsable numbers leave those properties untouched; column firstDefectCol-1 is
            // passed over.
            if (fields[col] != "")
            {
                record.EventShort = fields[col];
            }
            col++;

            int val;
            if (int.TryParse(fields[col], out val))
            {
                record.SampleSize = val;
            }
            col++;

            if (int.TryParse(fields[col], out val))
            {
                record.NCU = val;
            }
            col++;
            col++;

            // Reads at most 40 description/count pairs, and a count that is not a number, zero or
            // negative adds nothing.
            for (int i = 0; i < 40; i++)
            {
                if (col >= fields.Length) { break; }

                string desc = fields[col++];

                if (defectCache.ContainsDescription(desc))
                {
                    if (int.TryParse(fields[col], out val))
                    {
                        if (val > 0)
                        {
                            record.Defects.Add(new DefectEntry { Id = defectCache[desc].ID, Count = val });
                        }
                    }
                }

                // defect # field
                col++;
            }

            // Sums only the counts that were added above.
            record.SumDefects = record.Defects.Sum(x => x.Count);

            return record;
        }
    }
}

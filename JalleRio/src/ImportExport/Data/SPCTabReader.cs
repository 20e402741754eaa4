/*
 * Parses tab-separated SPC rows into SPCRecord objects, skipping a leading header line through
 * TabHeaderHandler. Column 0 is the part number and column 1 the date, and traces follow in
 * configured order until firstDataCol. After them come maxSubSize measurement cells, then event,
 * cause and action long descriptions, bypass, RTF, VFlags and subgroup size. Example: firstDataCol
 * 5 and maxSubSize 3 put traces in 2 to 4, data in 5 to 7 and subgroup size in 14. Event, cause
 * and action texts become code numbers through their caches.
 */
namespace JalleRio.ImportExport.Data
{
    using JalleRio.Retrieval;
    using JalleRio.Retrieval.Data.Models;

    using System;
    using System.Collections.Generic;
    using System.Linq;

    public class SPCTabReader
    {
        /// <summary>
        /// Marks files without data columns: traces are then bounded only by the trace list, and
        /// parsing ends after them.
        /// </summary>
        public const int DATACOLNOTUSED = -1;

        private readonly List<int> definedTrace;
        private readonly ECATCache eventCache;
        private readonly ECATCache causeCache;
        private readonly ECATCache actionCache;
        private readonly int maxSubSize;
        private readonly int firstDataCol;

        private static string IntlFormat = DRANERELStrings.GetIntlFormat();

        public SPCTabReader(List<int> definedTrace,
            ECATCache eventCache,
            ECATCache causeCache,
            ECATCache actionCache,
            int maxSubSize, int firstDataCol)
        {
            this.definedTrace = definedTrace;
            this.maxSubSize = maxSubSize;
            this.firstDataCol = firstDataCol;
            this.eventCache = eventCache;
            this.causeCache = causeCache;
            this.actionCache = actionCache;
        }

        public SPCTabReader(HSIADO ado, DRANERELCfg cfg, int maxSubSize, int firstDataCol) : this(
            cfg.DefinedTrace(false),
            new SPCEventManager(ado, cfg).GetCache(),
            new SPCCauseManager(ado, cfg).GetCache(),
            new SPCActionManager(ado, cfg).GetCache(),
            maxSubSize,
            firstDataCol
            ) { }

        /// <summary>
        /// Returns the trimmed first cell without parsing the rest of the row.
        /// </summary>
        public string GetRowPartno(string line)
        {
            var fields = line.Split('\t').Select(x => x.Trim()).ToArray();
            return fields[0];
        }

        public IEnumerable<SPCRecord> Import(string filename)
        {
            foreach (var line in TabHeaderHandler.FilterLines(filename))
            {
                yield return RowToRecord(line);
            }
        }

        /// <summary>
        /// Does the same as the file overload for lines already in memory.
        /// </summary>
        public IEnumerable<SPCRecord> Import(IEnumerable<string> lines)
        {
            foreach (var line in TabHeaderHandler.FilterLines(lines))
            {
                yield return RowToRecord(line);
            }
        }

        /// <summary>
        /// Cells are trimmed, so only blank cells count as empty.
        /// </summary>
        public SPCRecord RowToRecord(string line)
        {
            var fields = line.Split('\t').Select(x => x.Trim()).ToArray();
            var data = new SPCRecord();
            int col = 0;

            data.PartNumber = fields[col].Trim();
            col++;

            // An unparsable date becomes DataRecord.InvalidDateTime instead of throwing, while a
            // blank one leaves DateTime unset.
            if (fields[col] != "")
            {
                try
                {
                    data.DateTime = DRANERELStrings.DateTimeIntToDate(fields[col], IntlFormat);
                }
                catch (Exception)
                {
                    data.DateTime = DataRecord.InvalidDateTime;
                }
            }
            col++;

            // read traces
            foreach (var traceid in definedTrace)
            {
                if (firstDataCol != DATACOLNOTUSED && col >= firstDataCol) { break; }

                if (fields[col] != "")
                {
                    data.Trace.Add(traceid, fields[col]);
                }

                col++;
            }

            col = firstDataCol;
            if (col == DATACOLNOTUSED)
            {
                // Data and every later field stay unset.
                return data;
            }

            data.Data = new List<double?>();
            for (int i = 0; i < maxSubSize; i++)
            {
                double val;
                // A non-numeric or blank cell adds null, so each value keeps its position in the
                // subgroup.
                if (double.TryParse(fields[col], out val))
                {
                    data.Data.Add(val);
                }
                else
                {
                    data.Data.Add(null);
                }

                col++;
            }

            // Text not found in a cache leaves that code unset.
            if (eventCache.ContainsLongDesc(fields[col]))
            {
                data.Event = eventCache[fields[col]].Codenum;
            }
            col++;

            if (causeCache.ContainsLongDesc(fields[col]))
            {
                data.Cause = causeCache[fields[col]].Codenum;
            }
            col++;

            if (actionCache.ContainsLongDesc(fields[col]))
            {
                data.ActionTaken = actionCache[fields[col]].Codenum;
            }
            col++;

            bool bypassBool;
            bypassBool = false;
            // Only a cell that parses as true sets 1; anything else, blank included, gives 0.
            if (bool.TryParse(fields[col], out bypassBool) && bypassBool)
            {
                data.Bypass = 1;
            }
            else
            {
                data.Bypass = 0;
            }
            col++;

            int val2 = 0;
            if (int.TryParse(fields[col], out val2))
            {
                data.RTF = val2;
            }
            col++;

            int val1 = 0;
            if (int.TryParse(fields[col], out val1))
            {
                data.VFlags = val1;
            }
            col++;

            int size = 1;
            // A missing or non-numeric size falls back to 1.
            if (int.TryParse(fields[col], out size))
            {
                data.SubgroupSize = size;
            }
            else
            {
                data.SubgroupSize = 1;
            }

            return data;
        }
    }
}

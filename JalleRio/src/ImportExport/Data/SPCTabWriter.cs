/*
 * Writes SPCRecord objects as tab-separated lines, and BeginArchive can write a header row of
 * configured column names. Columns run in the order SPCTabReader reads when its first data column
 * sits right after the traces: part number, date, one cell per defined trace, maxSubgroup data
 * cells, then event, cause and action long descriptions, bypass, RTF, VFlags and subgroup size.
 * Every cell, the last included, is followed by a tab. Code numbers are turned back into long
 * descriptions through caches, and Dispose closes the writer.
 */
namespace JalleRio.ImportExport.Data
{
    using JalleRio.Retrieval;
    using JalleRio.Retrieval.Data.Models;
    using System;
    using System.Collections.Generic;
    using System.IO;

    public class SPCTabWriter : IDataRecordWriter<SPCRecord>, IDisposable
    {
        private readonly List<int> definedTrace;
        private readonly ECATCache eventCache;
        private readonly ECATCache causeCache;
        private readonly ECATCache actionCache;

        private const string TAB = "\t";
        private readonly int maxSubgroup;
        private readonly StreamWriter writer;

        public SPCTabWriter(
            Stream stream,
            int maxSubgroup,
            List<int> definedTrace,
            ECATCache eventCache,
            ECATCache causeCache,
            ECATCache actionCache
            )
        {
            this.definedTrace = definedTrace;
            this.eventCache = eventCache;
            this.causeCache = causeCache;
            this.actionCache = actionCache;
            this.maxSubgroup = maxSubgroup;
            // Owned by this object and closed in Dispose, which also closes the given stream.
            this.writer = new StreamWriter(stream);
        }

        public SPCTabWriter(Stream stream, int maxSubgroup, HSIADO ado, DRANERELCfg cfg) : this(
            stream,
            maxSubgroup,
            cfg.DefinedTrace(false),
            new SPCEventManager(ado, cfg).GetCache(),
            new SPCCauseManager(ado, cfg).GetCache(),
            new SPCActionManager(ado, cfg).GetCache()
            ) { }

        public void AddRecords(IEnumerable<SPCRecord> records)
        {
            foreach (var record in records)
            {
                AddRecord(record);
            }
        }

        public void AddRecord(SPCRecord record)
        {
            writer.Write(record.PartNumber + TAB);
            writer.Write(DRANERELStrings.DateTimeToI(record.DateTime, 3) + TAB);

            // Write in trace columns in the order defined by trace manager
            foreach (var traceid in definedTrace)
            {
                // A missing trace still writes an empty cell so later columns stay aligned.
                if (record.Trace.ContainsKey(traceid))
                {
                    writer.Write(record.Trace[traceid] + TAB);
                }
                else
                {
                    writer.Write(TAB);
                }
            }

            // Write out Data
            for (int i = 0; i < maxSubgroup; i++)
            {
                // Pads with empty cells up to maxSubgroup, so a record with 2 values and
                // maxSubgroup 5 gets 3 empty cells.
                if (record.Data.Count <= i || !record.Data[i].HasValue)
                {
                    writer.Write(TAB);
                }
                else
                {
                    writer.Write(record.Data[i] + TAB);
                }
            }

            // A code of 0 or less writes an empty cell instead of a cache lookup.
            if (record.Event > 0)
            {
                writer.Write(eventCache[record.Event].LongDesc + TAB);
            }
            else
            {
                writer.Write(TAB);
            }

            if (record.Cause > 0)
            {
                writer.Write(causeCache[record.Cause].LongDesc + TAB);
            }
            else
            {
                writer.Write(TAB);
            }

            if (record.ActionTaken > 0)
            {
                writer.Write(actionCache[record.ActionTaken].LongDesc + TAB);
            }
            else
            {
                writer.Write(TAB);
            }

            writer.Write(record.IsBypassed.ToString() + TAB);
            writer.Write(record.RTF + TAB);
            writer.Write(record.VFlags + TAB);
            writer.Write(record.SubgroupSize + TAB);
            writer.WriteLine();
            // Flushes after each record so the stream holds every completed line.
            writer.Flush();
        }

        public void Dispose()
        {
            writer.Close();
        }

        /// <summary>
        /// Header cells follow the column order of AddRecord, with one label per trace taken in the
        /// given list's order.
        /// </summary>
        public void BeginArchive(DRANERELCfg cfg, List<string> traceLabels)
        {
            writer.Write(cfg.GetCfgStr(CfgItem.partlabel) + TAB);
            writer.Write(cfg.NiceDataBaseColumnName("DATETIME") + TAB);

            foreach (string label in traceLabels)
            {
                writer.Write(label + TAB);
            }

            for (int i = 1; i <= maxSubgroup; i++)
            {
                writer.Write(cfg.NiceDataBaseColumnName("DATA" + i) + TAB);
            }

            writer.Write(cfg.NiceDataBaseColumnName("EVENT") + TAB);
            writer.Write(cfg.NiceDataBaseColumnName("CAUSE") + TAB);
            writer.Write(cfg.NiceDataBaseColumnName("ACTIONTAKEN") + TAB);
            writer.Write(cfg.NiceDataBaseColumnName("BYPASS") + TAB);
            writer.Write(cfg.NiceDataBaseColumnName("RTF") + TAB);
            writer.Write(cfg.NiceDataBaseColumnName("VFLAGS") + TAB);
            writer.Write(cfg.NiceDataBaseColumnName("SUBSIZE") + TAB);
            writer.WriteLine();
            writer.Flush();
        }

        /// <summary>
        /// Nothing to finish, since each record is already flushed.
        /// </summary>
        public void EndArchive() { }
    }
}

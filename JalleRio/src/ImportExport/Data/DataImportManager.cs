/*
 * Drives the import of parsed records into the database for two record kinds, DMS and SPC.
 * Subclasses supply records through GetRecords, and the generic base filters them by selected
 * standard and period. It counts them for Preview and Validate, and in Start stores each one
 * through TryImportRecord, asking the UI how to treat duplicates. Each of Preview, Validate and
 * Start enumerates GetRecords afresh. The DMS and SPC classes check required fields, load each
 * record into one reused data object to store it, and audit a replaced record by saving the stored
 * version as XML.
 */
namespace JalleRio.ImportExport.Data
{
    using JalleRio.Retrieval;
    using JalleRio.Retrieval.Data;
    using JalleRio.Retrieval.Data.Models;
    using NLog;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;

    /// <summary>
    /// Lets callers hold and run any import manager without its type arguments.
    /// </summary>
    public abstract class DataImportManager
    {
        protected DataImportManager() { }
        public abstract bool Start(CancellationToken token);
        public abstract void Preview();
        public abstract bool Validate(CancellationToken token);
    }

    public abstract class DataImportManager<TRecord, VStandard, WImportUI> : DataImportManager
        where TRecord : KeyedDataRecord<VStandard>
        where VStandard : StandardKey
        where WImportUI : IImportUI<VStandard>
    {
        protected static readonly Logger log = LogManager.GetLogger("import/export");
        /// <summary>
        /// Inclusive bounds taken from the period string; records outside them are dropped by
        /// GetFilteredRecords.
        /// </summary>
        private readonly DateTime lowdate;
        private readonly DateTime highdate;
        private readonly Dictionary<VStandard, bool> selectedStandards;

        protected readonly DRANERELMain main;
        protected readonly WImportUI ui;

        /// <summary>
        /// Stores one record, where count is its 1-based position in Start and is used only in
        /// messages; on any result but Success the caller logs and reports error.
        /// </summary>
        protected abstract StoreResult TryImportRecord(TRecord record, int count, DuplicateAction duplicateAction, out string error);
        protected abstract IEnumerable<TRecord> GetRecords();
        protected abstract void WriteAuditEntry(TRecord record);

        public DataImportManager(DRANERELMain main, string periodstr, Dictionary<VStandard, bool> selectedStandards, WImportUI ui)
        {
            this.main = main;
            lowdate = new DRANERELPeriod(main.cfg, periodstr).startdatetime;
            highdate = new DRANERELPeriod(main.cfg, periodstr).enddatetime;
            this.selectedStandards = selectedStandards;
            this.ui = ui;
        }

        public sealed override void Preview()
        {
            // No token can cancel here, so the report is never null.
            var report = BuildImportCountReport(CancellationToken.None);
            ui.DisplayImportCount(report, report.Sum(x => x.Value), isPreview: true);
        }

        /// <summary>
        /// Reads every filtered record once, then runs the ValidImport hook. False when cancelled
        /// during the read or when the hook stops the import.
        /// </summary>
        public sealed override bool Validate(CancellationToken token)
        {
            if (BuildImportCountReport(token) == null) { return false; }
            return ValidImport();
        }

        /// <summary>
        /// Stores the filtered records one by one. A duplicate is first returned untouched, so the
        /// user can choose what to do and the old record can be audited before it is replaced.
        /// The bool of the duplicate prompt keeps its choice for the remaining duplicates.
        /// </summary>
        public sealed override bool Start(CancellationToken token)
        {
            var watch = System.Diagnostics.Stopwatch.StartNew();
            var errors = new List<string>();
            var importCount = new Dictionary<VStandard, int>();
            // Stays null until the user asks to keep an answer, and from then on every later
            // duplicate gets that action without a prompt.
            DuplicateAction? keptAction = null;
            int count = 0;

            foreach (var record in GetFilteredRecords())
            {
                if (token.IsCancellationRequested) { break; }
                count++;

                string error;
                var result = TryImportRecord(record, count, DuplicateAction.Return, out error);
                if (result == StoreResult.Duplicate)
                {
                    DuplicateAction action;
                    if (keptAction.HasValue)
                    {
                        action = keptAction.Value;
                    }
                    else
                    {
                        // The prompt shows the standard and display date separated by a tab; Item1
                        // is the chosen action and Item2 whether to keep it.
                        var answer = ui.PromptHandleDuplicateAction(record.Standard.FormatStr() + "\t" + record.DateTimeDisplayStr);
                        action = answer.Item1;
                        if (answer.Item2) { keptAction = action; }
                    }

                    // A skipped duplicate still advances the progress count but is neither
                    // imported nor counted as an error.
                    if (action == DuplicateAction.Skip)
                    {
                        ui.UpdateCount(count, watch.Elapsed, false);
                        continue;
                    }
                    // The audit runs before the second store so the record it retrieves is the one
                    // about to be replaced.
                    if (action == DuplicateAction.Replace && auditNeeded)
                    {
                        WriteAuditEntry(record);
                    }
                    result = TryImportRecord(record, count, action, out error);
                }

                // Any result other than Success from either attempt is logged with its 1-based
                // position, and its error text is collected.
                if (result == StoreResult.Success)
                {
                    if (!importCount.ContainsKey(record.Standard)) { importCount.Add(record.Standard, 0); }
                    importCount[record.Standard]++;
                }
                else
                {
                    log.Error("Import of record {0} failed: {1}", count, error);
                    errors.Add(error);
                }
                ui.UpdateCount(count, watch.Elapsed, false);
            }

            // The final call passes true to mark the progress as finished.
            ui.UpdateCount(count, watch.Elapsed, true);
            if (errors.Count > 0) { ui.DisplayImportErrors(errors); }

            int imported = importCount.Sum(x => x.Value);
            // Skips and errors can leave nothing imported even when records passed the filter.
            if (imported == 0) { ui.DisplayMessage(ImportExportStr.ImportDataNoRecords); }
            else { ui.DisplayImportCount(importCount, imported, isPreview: false); }

            // Returns false after cancellation or any failed record, even though earlier records
            // stay stored.
            return !token.IsCancellationRequested && errors.Count == 0;
        }

        /// <summary>
        /// Read from configuration each time a duplicate is replaced.
        /// </summary>
        private bool auditNeeded
        {
            get
            {
                return main.cfg.GetBool(CfgItem.auditdata);
            }
        }

        /// <summary>
        /// Lazy, so nothing is read until enumerated. Example: a record with a valid, selected
        /// standard dated exactly at highdate is kept, while one with an invalid standard is
        /// dropped without any error.
        /// </summary>
        private IEnumerable<TRecord> GetFilteredRecords()
        {
            // Only standards present in selectedStandards and mapped to true are imported.
            return GetRecords().Where(x => x.Standard.IsValid && selectedStandards.ContainsKey(x.Standard) && selectedStandards[x.Standard])
                .Where(x => x.DateTime >= lowdate && x.DateTime <= highdate);
        }

        /// <summary>
        /// Counts filtered records per standard and returns null as soon as cancellation is seen,
        /// so a partial count is never returned.
        /// </summary>
        private Dictionary<VStandard, int> BuildImportCountReport(CancellationToken token)
        {
            var importCount = new Dictionary<VStandard, int>();

            foreach (var record in GetFilteredRecords())
            {
                if (token.IsCancellationRequested) { return null; }

                var standard = record.Standard;

                if (!importCount.ContainsKey(standard))
                {
                    importCount.Add(standard, 0);
                }

                importCount[standard]++;
            }

            return importCount;
        }

        /// <summary>
        /// Hook run by Validate after a complete count; returning false stops the import.
        /// </summary>
        protected virtual bool ValidImport()
        {
            return true;
        }
    }

    /// <summary>
    /// Adds GetDefectDescriptions so ValidImport can create defects that the source names but the
    /// defect list lacks.
    /// </summary>
    public abstract class DMSDataImportManager : DataImportManager<DMSRecord, DMSPartProcKey, IDMSDefectImportUI>
    {
        private readonly DMSData dmsData;
        protected readonly DMDLManager dmdlManager;
        private readonly DMSSingleRecordRetriever recordRetriever;

        protected abstract IEnumerable<string> GetDefectDescriptions();

        public DMSDataImportManager(DRANERELMain main, string periodstr, Dictionary<DMSPartProcKey, bool> selectedStandards, IDMSDefectImportUI ui)
            : base(main, periodstr, selectedStandards, ui)
        {
            dmsData = new DMSData(main.ado, main.cfg);
            dmdlManager = new DMDLManager(main.ado, main.cfg);
            recordRetriever = new DMSSingleRecordRetriever(main.ado, main.cfg);
        }

        /// <summary>
        /// Rejects a blank or whitespace part number, an empty process (whitespace is not checked
        /// here) and a record without a date, using count in the message. dmsData is shared across
        /// records, so Clear runs before LoadRecord. The error text is read from the database layer
        /// after every store, also on success, where the caller ignores it.
        /// </summary>
        protected override StoreResult TryImportRecord(DMSRecord record, int count, DuplicateAction duplicateAction, out string error)
        {
            if (string.IsNullOrWhiteSpace(record.PartNumber))
            {
                error = DRANERELStrings.GetResourceString(ImportExportStr.RecordInvalidField, count.ToString(), main.cfg.GetStr(CfgItem.partlabel));
                return StoreResult.Error;
            }

            if (string.IsNullOrEmpty(record.Process))
            {
                error = DRANERELStrings.GetResourceString(ImportExportStr.RecordInvalidField, count.ToString(), main.cfg.GetStr(CfgItem.proclabel));
                return StoreResult.Error;
            }

            if (!record.HasDateTime)
            {
                error = DRANERELStrings.GetResourceString(ImportExportStr.RecordInvalidDatetime, count.ToString());
                return StoreResult.Error;
            }

            dmsData.Clear();
            dmsData.LoadRecord(record);

            var result = dmsData.StoreData(duplicateAction);
            error = main.ado.ErrorMessage(true);

            return result;
        }

        /// <summary>
        /// Collects the descriptions the cache lacks, once each ignoring case, and asks the user
        /// whether to create them; declining stops the import. New IDs continue from the largest
        /// cached ID, or start at 1 when the cache is empty, so with IDs 1, 2 and 5 two new defects
        /// get 6 and 7. The first failing AddDefect stops the loop without undoing the ones already
        /// added.
        /// </summary>
        protected override bool ValidImport()
        {
            var cache = dmdlManager.GetCache();

            var missingDefect = GetDefectDescriptions().Distinct(StringComparer.OrdinalIgnoreCase)
                .Where(x => !cache.ContainsDescription(x)).ToArray();

            if (missingDefect.Length > 0)
            {
                if (!ui.PromptCreateDefects(missingDefect)) { return false; }

                int nextID = 1;
                if (cache.Count > 0)
                {
                    nextID = cache.IDs.Max() + 1;
                }

                foreach (var defect in missingDefect)
                {
                    string error;
                    var result = dmdlManager.AddDefect(nextID, defect, 0, out error);
                    if (!result)
                    {
                        ui.DisplayMessage("Defect creation error: " + error);
                        return false;
                    }

                    nextID++;
                }

                // Refreshes the defects held by dmsData so later stores see the new ones.
                dmsData.RefreshDefects();
            }

            return true;
        }

        /// <summary>
        /// Retrieves the stored record with the same standard and date, writes it as XML into
        /// memory, and records that text as a Change audit entry labelled with part, process and
        /// display date.
        /// </summary>
        protected override void WriteAuditEntry(DMSRecord newRecord)
        {
            var auditWriter = new AuditCommon(main.ado, main.dbinfo);

            using (var stream = new System.IO.MemoryStream())
            {
                var xmlWriter = new DMSXmlWriter(stream, main.ado, main.cfg);

                var oldRecord = recordRetriever.Retrieve(newRecord.Standard, newRecord.DateTime);
                xmlWriter.AddRecord(oldRecord);

                // Rewinds after writing so the reader starts at the beginning of the XML.
                stream.Position = 0;
                var reader = new System.IO.StreamReader(stream);
                string data = reader.ReadToEnd();

                var from = string.Format("{0}, {1}, {2}", newRecord.PartNumber, newRecord.Process, newRecord.DateTimeDisplayStr);

                auditWriter.Prep(AuditType.DMSData, main.user.Name, main.cfg.ID.ToString(), main.cfg.GetTable(TableName.Ddata), "Change", from, data);
                auditWriter.Write("Import/Export Utility");
            }
        }
    }

    /// <summary>
    /// Follows the same flow for SPC records, with no ValidImport override; each store also passes
    /// the stddefmon configuration value read once in the constructor.
    /// </summary>
    public abstract class SPCDataImportManager : DataImportManager<SPCRecord, SPCStandardKey, IImportUI<SPCStandardKey>>
    {
        private readonly SPCData spcData;
        private readonly SPCSingleRecordRetriever recordRetriever;
        private readonly int storeMonitor;

        public SPCDataImportManager(DRANERELMain main, string periodstr, Dictionary<SPCStandardKey, bool> selectedStandards, IImportUI<SPCStandardKey> ui)
            : base(main, periodstr, selectedStandards, ui)
        {
            spcData = new SPCData(main.ado, main.cfg);
            recordRetriever = new SPCSingleRecordRetriever(main.ado, main.cfg);
            storeMonitor = main.cfg.GetInt(CfgItem.stddefmon);
        }

        /// <summary>
        /// Checks only part number and date, since SPC records carry no process, and clears the
        /// reused spcData before LoadRecord.
        /// </summary>
        protected override StoreResult TryImportRecord(SPCRecord record, int count, DuplicateAction duplicateAction, out string error)
        {
            if (string.IsNullOrWhiteSpace(record.PartNumber))
            {
                error = DRANERELStrings.GetResourceString(ImportExportStr.RecordInvalidField, count.ToString(), main.cfg.GetStr(CfgItem.partlabel));
                return StoreResult.Error;
            }

            if (!record.HasDateTime)
            {
                error = DRANERELStrings.GetResourceString(ImportExportStr.RecordInvalidDatetime, count.ToString());
                return StoreResult.Error;
            }

            spcData.Clear();
            spcData.LoadRecord(record);

            var result = spcData.StoreData(storeMonitor, duplicateAction);
            error = main.ado.ErrorMessage(true);

            return result;
        }

        /// <summary>
        /// Writes the same audit as the DMS class, but with the SPC XML writer, the Vdata table and
        /// a label of part number and date only.
        /// </summary>
        protected override void WriteAuditEntry(SPCRecord newRecord)
        {
            var auditWriter = new AuditCommon(main.ado, main.dbinfo);

            using (var stream = new System.IO.MemoryStream())
            {
                var xmlWriter = new SPCXmlWriter(stream, main.ado, main.cfg);

                var oldRecord = recordRetriever.Retrieve(newRecord.Standard, newRecord.DateTime);
                xmlWriter.AddRecord(oldRecord);

                // Rewinds before reading the written XML.
                stream.Position = 0;
                var reader = new System.IO.StreamReader(stream);
                string data = reader.ReadToEnd();

                var from = string.Format("{0}, {1}", newRecord.PartNumber, newRecord.DateTimeDisplayStr);

                auditWriter.Prep(AuditType.SPCData, main.user.Name, main.cfg.ID.ToString(), main.cfg.GetTable(TableName.Vdata), "Change", from, data);
                auditWriter.Write("Import/Export Utility");
            }
        }
    }
}

/*
 * Connects the DMS import flow to one tab-separated file. The base class calls
 * GetDefectDescriptions while validating and GetRecords on each counting or import pass. Both
 * delegate to a DMSTabReader built once from the configuration's defined traces and the given
 * first defect column, so the file is read again on every pass.
 */
namespace JalleRio.ImportExport.Data
{
    using JalleRio.Retrieval;
    using JalleRio.Retrieval.Data.Models;

    using System.Collections.Generic;

    public class DMSTabImportManager : DMSDataImportManager
    {
        private readonly DMSTabReader importer;
        private readonly string filename;

        public DMSTabImportManager(
            DRANERELMain main,
            string periodstr,
            Dictionary<DMSPartProcKey, bool> selectedStandards,
            IDMSDefectImportUI ui,
            string filename,
            int firstDefectCol
            )
            : base(main, periodstr, selectedStandards, ui)
        {
            this.filename = filename;
            this.importer = new DMSTabReader(main.cfg, firstDefectCol);
        }

        protected override IEnumerable<string> GetDefectDescriptions()
        {
            return importer.ReadDefectDescriptions(filename);
        }

        protected override IEnumerable<DMSRecord> GetRecords()
        {
            return importer.ReadRecords(filename, dmdlManager.GetCache());
        }
    }
}

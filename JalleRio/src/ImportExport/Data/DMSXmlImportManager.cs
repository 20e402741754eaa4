/*
 * Supplies a DMS defect import with data from one XML file. The base import manager drives the
 * import and calls these overrides, and each override streams the file afresh through a
 * DMSXmlReader.
 */
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data.Models;
using System.Collections.Generic;

namespace JalleRio.ImportExport.Data
{
    public class DMSXmlImportManager : DMSDataImportManager
    {
        private readonly DMSXmlReader importer;
        private readonly string filename;

        public DMSXmlImportManager(HSIMain main, string periodstr,
            Dictionary<DMSPartProcKey, bool> selectedStandards, IDMSDefectImportUI ui,
            string filename)
            : base(main, periodstr, selectedStandards, ui)
        {
            this.filename = filename;
            importer = new DMSXmlReader();
        }

        protected override IEnumerable<string> GetDefectDescriptions()
        {
            return importer.ReadDefectDescriptions(filename);
        }

        protected override IEnumerable<DMSRecord> GetRecords()
        {
            // Defect descriptions resolve through the base class's DMDL cache, and the reader
            // drops any it can't match.
            return importer.ReadRecords(filename, this.dmdlManager.GetCache());
        }
    }
}

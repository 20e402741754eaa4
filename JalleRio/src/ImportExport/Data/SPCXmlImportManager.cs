/*
 * Supplies an SPC variables import with records from one XML file, which reach the base import
 * manager through GetRecords.
 */
using JalleRio.Retrieval;
using JalleRio.Retrieval.Data.Models;
using System.Collections.Generic;

namespace JalleRio.ImportExport.Data
{
    public class SPCXmlImportManager : SPCDataImportManager
    {
        private readonly SPCXmlReader importer;
        private readonly string filename;

        public SPCXmlImportManager(HSIMain main, string periodstr, Dictionary<SPCStandardKey, bool> selectedStandards, IImportUI<SPCStandardKey> ui, string filename)
            : base(main, periodstr, selectedStandards,ui)
        {
            this.filename = filename;
            // The event, cause and action caches are built once here and reused by every
            // GetRecords call.
            this.importer = new SPCXmlReader(main.ado, main.cfg);
        }

        protected override IEnumerable<SPCRecord> GetRecords()
        {
            return importer.ReadRecords(filename);
        }
    }
}

/*
 * Feeds SPC import from one tab-separated file. An SPCTabReader built from the database
 * connection, configuration, maximum subgroup size and first data column parses it, and GetRecords
 * re-reads the file on each counting or import pass of the base class.
 */
namespace JalleRio.ImportExport.Data
{
    using JalleRio.Retrieval.Data.Models;

    using System.Collections.Generic;

    public class SPCTabImportManager : SPCDataImportManager
    {
        private readonly SPCTabReader importer;
        private readonly string filename;

        public SPCTabImportManager(
            DRANERELMain main,
            string periodstr,
            Dictionary<SPCStandardKey, bool> selectedStandards,
            IImportUI<SPCStandardKey> ui,
            string filename,
            int maxSubsize,
            int firstDataCol)
            : base(main, periodstr, selectedStandards, ui)
        {
            this.filename = filename;
            this.importer = new SPCTabReader(main.ado, main.cfg, maxSubsize, firstDataCol);
        }

        protected override IEnumerable<SPCRecord> GetRecords()
        {
            return importer.Import(filename);
        }
    }
}

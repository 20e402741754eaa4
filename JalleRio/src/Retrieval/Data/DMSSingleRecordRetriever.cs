/*
 * Fetches the single DMS record for one part-process key at one exact date and time, using a query
 * built from two where fragments, and returns the first record read, or null when no row matches.
 */
using JalleRio.Retrieval.Data.Models;
using System;
using System.Linq;

namespace JalleRio.Retrieval.Data
{
    public class DMSSingleRecordRetriever : SingleRecordRetriever<DMSRecord, DMSPartProcKey>
    {
        public DMSSingleRecordRetriever(HSIADO ado, DRANERELCfg cfg) : base(ado, cfg) { }

        public override DMSRecord Retrieve(DMSPartProcKey key, DateTime dt)
        {
            var gen = new DMSSqlGenerator(this.ado, this.cfg);
            // The reader fills NoteContents only if the emitted query has a NOTESTR column;
            // IncludeNote is passed to the generator that emits it.
            gen.IncludeNote = this.IncludeNote;

            // include standard via where
            gen.AddWhereFragment(new DMSPartProcStdFragment(ado, cfg, new DMSPartProcKey[] { key }));

            // include datetime via where
            gen.AddWhereFragment(new ExactDateTimeFragment(cfg, false, dt));

            string sql = gen.Emit(EmitType.Default);

            var reader = new DMSRecordDBReader(this.ado);
            return reader.Read(sql).FirstOrDefault();
        }
    }
}

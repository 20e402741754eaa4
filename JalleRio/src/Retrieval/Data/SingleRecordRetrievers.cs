/*
 * Gives a base for fetching one record by standard key and exact date and time, with an SPC
 * implementation. Both share ado, cfg and IncludeNote; the string overload converts the date text
 * and dispatches to the subclass override.
 */
using JalleRio.Retrieval.Data.Models;
using System;
using System.Linq;

namespace JalleRio.Retrieval.Data
{
    public abstract class SingleRecordRetriever<T, V> where T : DataRecord where V : StandardKey
    {
        protected readonly HSIADO ado;
        protected readonly DRANERELCfg cfg;

        public SingleRecordRetriever(HSIADO ado, DRANERELCfg cfg)
        {
            this.ado = ado;
            this.cfg = cfg;
        }

        public bool IncludeNote { get; set; }

        public abstract T Retrieve(V key, DateTime dt);
        public T Retrieve(V key, string dtstr)
        {
            // StrToDate turns the stored date text back into a DateTime before the subclass query
            // runs.
            return this.Retrieve(key, DRANERELStrings.StrToDate(dtstr));
        }
    }

    public class SPCSingleRecordRetriever : SingleRecordRetriever<SPCRecord, SPCStandardKey>
    {
        public SPCSingleRecordRetriever(HSIADO ado, DRANERELCfg cfg) : base(ado, cfg) { }

        /// <summary>
        /// Narrows the SPC data table to the one standard key and the exact time, and returns the
        /// first record read, or null if no row matches.
        /// </summary>
        public override SPCRecord Retrieve(SPCStandardKey key, DateTime dt)
        {
            var gen = new SPCSqlGenerator(this.ado, this.cfg);
            gen.IncludeNote = this.IncludeNote;

            // include standard via where
            gen.AddWhereFragment(new SPCStdFragment(ado, cfg, new SPCStandardKey[] { key }));

            // include datetime via where
            gen.AddWhereFragment(new ExactDateTimeFragment(cfg, true, dt));

            string sql = gen.Emit(EmitType.Default);
            var reader = new SPCRecordDBReader(this.ado);
            return reader.Read(sql).FirstOrDefault();
        }
    }
}

/*
 * Base for the DMS and SPC SQL generators, holding the connection and configuration, the where and
 * order-by fragments collected through the public methods, and the trace and note options.
 * Subclasses read this state in Emit, so it has to be set before Emit is called.
 */
using JalleRio.Retrieval.Data.Models;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.Retrieval.Data
{
    public abstract class DataSqlQueryGenerator
    {
        protected readonly HSIADO ado;
        protected readonly HSICfg cfg;
        protected readonly List<IWhereFragment> whereFragments = new List<IWhereFragment>();
        protected IDataOrderByFragment orderBy = null;
        public int? ForcedMaxTrace = null;
        public bool IncludeHiddenTrace = false;
        public bool IncludeNote = false;

        public DataSqlQueryGenerator(HSIADO ado, HSICfg cfg)
        {
            this.ado = ado;
            this.cfg = cfg;
        }

        public int MaxTraceColumn
        {
            get
            {
                // ForcedMaxTrace, when set, overrides the configured maximum, e.g. 3 limits the
                // trace columns to 1..3.
                if (this.ForcedMaxTrace != null)
                {
                    return ForcedMaxTrace.Value;
                }
                else
                {
                    return cfg.MaxTrace(true);
                }
            }
        }

        /// <summary>
        /// Indices run from 1 to MaxTraceColumn, and hidden ones are skipped unless
        /// IncludeHiddenTrace is set. A maximum of 0 gives no indices.
        /// </summary>
        public IEnumerable<int> TraceIndicies => Enumerable.Range(1, MaxTraceColumn).Where(x => this.IncludeHiddenTrace || cfg.TraceIsShown(x));

        public abstract string Emit(EmitType emitType = EmitType.Default);

        /// <summary>
        /// The aux join is needed in three cases: UDL columns are wanted and more than 6 trace
        /// columns exist, any data where fragment reports NeedAux, or the order-by does. Fragments
        /// that are not IDataWhereFragment count as false.
        /// </summary>
        public bool NeedAuxTable(bool needUDLColumns) => (needUDLColumns && MaxTraceColumn > 6) || whereFragments.Any(x => ((x as IDataWhereFragment)?.NeedAux).GetValueOrDefault()) || (orderBy?.NeedAux).GetValueOrDefault();
        public void AddWhereFragment(IWhereFragment fragment) => this.whereFragments.Add(fragment);
        public void ClearWhereFragments() => whereFragments.Clear();
        public void SetOrderBy(IDataOrderByFragment orderBy) => this.orderBy = orderBy;
    }
}

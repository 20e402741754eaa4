/*
 * Exposes DMS statistics to scripts. A single stats object supplies the statistic values and is
 * wrapped into record, Pareto, DPU and OEE table views. StatsCmdDMS keeps whatever stats object it
 * was given. StatsCmdDMSDynamic asks its retrieval for the current one before every statistic call
 * or table read and rebuilds the views only when that object has changed.
 */
using IronPython.Runtime;
using System;

namespace JalleRio.Scripting.Commands {
    public class StatsCmdDMS : StatsCommandsBase {
        protected DStats dStats;
        public StatsCmdDMS(DEState state, DStats dstats) : base(state) {
			LoadDStats(dstats);
        }

        /// <summary>
        /// The pareto, dpu and oee objects come from the same stats object; DPUDetail(true) feeds
        /// dpu and DPUDetail(false) feeds oee. A null argument clears dStats and sets every table
        /// to null.
        /// </summary>
        protected void LoadDStats(DStats dstats) {
			dStats = dstats;
			if(dstats != null) {
				data = new DTDMS(State.Cfg, dstats.GetDataTable());
				pareto = new DTPareto(dstats.ParetoDetail());
				dpu = new DTDPU(dstats.DPUDetail(true));
				oee = new DTOEE(dstats.DPUDetail(false));
			} else {
				data = null;
				pareto = null;
				dpu = null;
				oee = null;
			}
		}

        public override object getstat(int index) {
            if(dStats != null) {
                // The raw value goes through PurgeBadValues, so DBNull and sentinel results reach
                // the script as null; the string form from getstatstr is returned unfiltered.
                return DTBase.PurgeBadValues(dStats.StatValue(index));
            } else {
                WriteError("Statistics cannot be calculated. Have you set DMS retrieval settings?");
                return null;
            }
        }

        public override string getstatstr(int index) {
            if(dStats != null) {
                return dStats.StatStr(index);
            } else {
                WriteError("Statistics cannot be calculated. Have you set DMS retrieval settings?");
                return null;
            }
        }

        //Properties
        public virtual DTDMS data { get; protected set; }
        public virtual DTPareto pareto { get; protected set; }
        public virtual DTDPU dpu { get; protected set; }
        public virtual DTOEE oee { get; protected set; }
    }

    public class StatsCmdDMSDynamic : StatsCmdDMS {
        public RetrievalDMS Retrieval;
        /// <summary>
        /// Null is passed to the base so every view starts null; tryrefresh below then loads them
        /// from the retrieval.
        /// </summary>
        public StatsCmdDMSDynamic(DEState state, RetrievalDMS retrdms) : base(state, null) {
            if(retrdms == null) {
                throw new Exception("Dyn stats dms: retrieval cannot be null");
            }
            Retrieval = retrdms;
            tryrefresh(); //Set initial stats from the retrieval
        }

        //If retrieval has changed, reload stats obj - otherwise do nothing
        public void tryrefresh() {
            var dStats = Retrieval.GetDStats();
            // This is a reference comparison: the views are rebuilt only when the retrieval hands
            // back a different stats object, and a null result clears them.
            if(dStats != base.dStats) {
                LoadDStats(dStats);
            }
        }

        //stat calls
        public override object getstat(int index) {
            tryrefresh();
            return base.getstat(index);
        }

        public override string getstatstr(int index) {
            tryrefresh();
            return base.getstatstr(index);
        }

        //Properties

        public override DTDMS data {
            get {
                tryrefresh();
                // The message is only a warning; null is still returned to the script.
                if(base.data == null) {
                    WriteError("The retrieval is currently not valid, attempting to access data will fail.");
                }
                return base.data;
            }
        }

        public override DTPareto pareto {
            get {
                tryrefresh();
                if(base.pareto == null) {
                    WriteError("The retrieval is currently not valid, attempting to access data will fail.");
                }
                return base.pareto;
            }
        }

        public override DTDPU dpu {
            get {
                tryrefresh();
                if(base.dpu == null) {
                    WriteError("The retrieval is currently not valid, attempting to access data will fail.");
                }
                return base.dpu;
            }
        }

        public override DTOEE oee {
            get {
                tryrefresh();
                if(base.oee == null) {
                    WriteError("The retrieval is currently not valid, attempting to access data will fail.");
                }
                return base.oee;
            }
        }
    }
}

/*
 * Read-only script views over the summary tables built for Pareto, DPU and OEE analysis. Each
 * method returns one named column through DTBase.GetColumnList, so cells are filtered the same way
 * as record data and a missing column comes back as null. DTPareto and DTDPU share the column set
 * of DTParetoDPUBase and differ only in the label column they add. DTOEE stands alone with
 * availability, performance, quality and time-sum columns.
 */
using IronPython.Runtime;
using System.Data;

namespace JalleRio.Scripting.Commands {
    /// <summary>
    /// Holds the table passed in as it is. Unlike DTBase, no config is needed because none of these
    /// columns are reformatted.
    /// </summary>
    public class DTParetoDPUBase {
        protected DataTable dt;
        public DTParetoDPUBase(DataTable dt) {
            this.dt = dt;
        }

        public int rowcnt { get { return dt.Rows.Count; } }

        /// <summary>
        /// The per-category total is exposed under this name, but the column read is SUMDEFECTS.
        /// </summary>
        public List defectcnt() {
            return DTBase.GetColumnList(dt, "SUMDEFECTS");
        }

        public List percentdefects() {
            return DTBase.GetColumnList(dt, "PctOfAllDefects");
        }

        public List percenttotalunits() {
            return DTBase.GetColumnList(dt, "PctOfAllUnits");
        }

        public List defectcost() {
            return DTBase.GetColumnList(dt, "DefectCost");
        }

        public List percentdefectcost() {
            return DTBase.GetColumnList(dt, "PctOfTotalDefectCost");
        }

        public List ncucost() {
            return DTBase.GetColumnList(dt, "NCUCOST");
        }

        public List percenttotalcost() {
            return DTBase.GetColumnList(dt, "PctOfTotalCost");
        }

        public List dpm() {
            return DTBase.GetColumnList(dt, "Dpm");
        }

        public List sigma() {
            return DTBase.GetColumnList(dt, "Sigma");
        }

        public List ncu() {
            return DTBase.GetColumnList(dt, "NCU");
        }

        public List percenttotalncu() {
            return DTBase.GetColumnList(dt, "PctOfTotalNCU");
        }

        public List yield() {
            return DTBase.GetColumnList(dt, "Yield");
        }

        public List samplesize() {
            return DTBase.GetColumnList(dt, "SSIZE");
        }
    }

    /// <summary>
    /// Gives access to Pareto summary data - for Pareto chart analysis
    /// </summary>
    public class DTPareto : DTParetoDPUBase {
        public DTPareto(DataTable dt) : base(dt) { }

        /// <summary>
        /// The label for each Pareto row comes from the Category column, in table row order, so it
        /// lines up by position with the inherited metric lists.
        /// </summary>
        public List sort() {
            return DTBase.GetColumnList(dt, "Category");
        }
    }

    /// <summary>
    /// Gives access to DPU summary data - for DPU and DPM rate per processing group
    /// </summary>
    public class DTDPU : DTParetoDPUBase {
        public DTDPU(DataTable dt) : base(dt) { }

        /// <summary>
        /// Each row's processing group label, aligned by position with the rate lists inherited
        /// from the base.
        /// </summary>
        public List group() {
            return DTBase.GetColumnList(dt, "Group");
        }
    }

    /// <summary>
    /// OEE rows carry two grouping levels, Group and Group2, read as separate lists that line up
    /// with the metric lists by row position.
    /// </summary>
    public class DTOEE {
        private DataTable dt;
        public DTOEE(DataTable dt) {
            this.dt = dt;
        }

        public int rowcnt { get { return dt.Rows.Count; } }

        public List group() {
            return DTBase.GetColumnList(dt, "Group");
        }
        public List group2() {
            return DTBase.GetColumnList(dt, "Group2");
        }

        public List oee() {
            return DTBase.GetColumnList(dt, "Oee");
        }
        public List oeeavailability() {
            return DTBase.GetColumnList(dt, "OeeAvail");
        }
        public List oeeperformance() {
            return DTBase.GetColumnList(dt, "OeePerf");
        }
        public List oeequality() {
            return DTBase.GetColumnList(dt, "OeeQual");
        }

        public List sumavailabletime() {
            return DTBase.GetColumnList(dt, "OeeSumAT");
        }
        public List sumdowntime() {
            return DTBase.GetColumnList(dt, "OeeSumDT");
        }
        public List sumscheduledtime() {
            return DTBase.GetColumnList(dt, "OeeSumST");
        }
        public List sumgoodcycletime() {
            return DTBase.GetColumnList(dt, "OeeSumGoodCT");
        }
        public List sumtotalcycletime() {
            return DTBase.GetColumnList(dt, "OeeSumTotalCT");
        }
    }
}

/*
 * Computes SPC statistics over a DataTable whose rows are subgroups holding values in Data1,
 * Data2, … columns, storing results in a dictionary keyed by VStatItem. The constructors take or
 * build the table and then run initStats, which can initialize standardization info before
 * Recalculate. doBasics records identifying stats and then runs counts, sums, standard deviation,
 * control limits and outlier pruning, in that order. groupData marks the rows that start groups in
 * the NewGroup column, using the rule chosen by Retr_Group. evalGroups then slices the table at
 * those marks, and each slice gets its own child VStats through createGroupStatsObj. Each child's
 * results become one Group with its own limits in groupLimits.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using MathNet.Numerics.LinearAlgebra;
using System.DirectoryServices;
using JalleRio.Retrieval.Data.Models;
using JalleRio.Scripting.Stats;
using MathNet.Numerics.Distributions;
using JalleRio.Scripting.Engines;
using System.Linq;
using JalleRio.Statistics;

namespace JalleRio {
    public partial class VStats : IStats , IRecordConsumer<SPCRecord>{

		#region Shorthand properties
		/// <summary>
		/// Each shorthand reads through options on every access, so options must be assigned before
		/// any of them is used; the constructor does this before calling cfg.
		/// </summary>
		private HSICfg cfg { get { return options.Main.cfg; } }
		public StatLabels statLabels { get { return options.Main.statlabels; } }
		public Dictionary<string, object> retrValues { get { return options.RetrievalInfo; } }
        private Dictionary<string, object> standardValues { get { return options.StandardInfo; } }
        #endregion

        /// <summary>
        /// Table that every calculation reads and writes: groupData sets NewGroup and RowIndex,
        /// evaluateOutliers resets Outlier, and createGroupStatsObj slices it by RowIndex.
        /// </summary>
        private DataTable data;
		private readonly VStatsOptions options;

        // Consturct stats based on records:
        public VStats(VStatsOptions options, IEnumerable<SPCRecord> records, int maxTrace = -1, int maxData = -1) : this(options, maxTrace, -1)
		{
            // Add each record:
            foreach( var item in records)
                this.AddRecord(item);

            // Calc:
            this.Recalculate(true, maxData);
        }

        // Construct:
        public VStats(VStatsOptions options, int maxTrace = -1, int maxData = -1)  {

		// Must come before the next line, because cfg resolves through options.
		this.options = options;

			// -1 means "use the configured maximum": maxTrace 50 stays 50, while -1 is replaced by
			// cfg.MaxTrace(true).
			maxTrace = maxTrace != -1 ? maxTrace : cfg.MaxTrace(true);

			data = GenerateEmptyDataTable(maxTrace);

			initStats(true, maxData);
		} // VStats

		public VStats(VStatsOptions options, DataTable data) {

			// The caller's table is kept by reference, so later writes to NewGroup, RowIndex or
			// Outlier land in the caller's table.
			this.data = data;
			this.options = options;


			initStats(true, -1);
		} // VStats

		public VStats(VStatsOptions options, DataTable data, bool initData, bool stdized) {

			this.data = data;
			this.options = options;

			// Set before initStats so the first calculation already sees it; createGroupStatsObj
			// passes the parent's flag here, so a standardized parent yields standardized group
			// children.
			standardizedSubgroup = stdized;

			// With initData false, initStdInfo is skipped; createGroupStatsObj builds every
			// per-group child through this path.
			initStats(initData, -1);
        } //VStats

		// Shared logic
		private void initStats(bool initData, int maxData = -1)
		{

            if (initData)
            {
                // Possible to waste CPU cycles from the stdize thumb scroll, so we control this one for now:
                initStdInfo();
            }

			// Calc
			Recalculate(initData, maxData);
		} // initStats

		public bool SPC {
			get { return true; }
		}

		public int MaxDataColumn { get; private set; } // XBar
		/// <summary>
		/// Results keyed by VStatItem; a value may be an int, long, double, string, array or NA
		/// placeholder, so readers test the type before converting, as setGroupInfo does.
		/// </summary>
		private readonly Dictionary<VStatItem, object> statValues = new Dictionary<VStatItem, object>();
		/// <summary>
		/// Rebuilt by evalGroups with one Group per run of rows between NewGroup marks, numbered
		/// from 1 in row order.
		/// </summary>
		private readonly List<Group> groupLimits = new List<Group>();
		private List<StatsEngineRuntime> statsEngineList = new List<StatsEngineRuntime>();

		private int statsdepth = 0;
		/// <summary>
		/// When true, addGroup gives every group fixed limits of ±3 around 0 instead of computed
		/// ones.
		/// </summary>
		private bool standardizedSubgroup = false;
		private int stdizedCodeM = -1;

		private object pnFromData = null;

		private string drillExpr = Properties.Resources.None; // Encodes filter that used to create this - used for intellidrilling
		private string lastMarkerPri = string.Empty;
		private double stdizedMean;
		private double stdizedRBar;
		private NonNormal aNN;

		/// <summary>
		/// Returns the live table, so edits by the caller affect later recalculations.
		/// </summary>
		public DataTable GetDataTable() {
			return data;
		}

		/// <summary>
		/// A built-in VStatItem index returns true without reading storage; any other index loads
		/// the custom stats from ado and scans them for a matching Index.
		/// </summary>
		public static bool StatExists(int index, HSIADO ado, HSISystem sys) {
			if (Enum.IsDefined(typeof(VStatItem), index))
				return true;

			List<CustomStat> custom = CustomStat.Reader.AllStats(ado, true, false);
			foreach (CustomStat st in custom) {
				if (st.Index == index)
					return true;
			}
			return false;
		}

		public bool StatExists(int index) {
			return StatExists(index, options.Main.ado, options.Main.sys);
		}

		/// <summary>
		/// The rule depends on the runtime type of Retr_Group: an int[] lists 1-based starting
		/// rows, a string names a column whose value changes start groups, and an int selects
		/// anchor or date-period grouping. Row 0 is never marked, because it opens the first group
		/// implicitly.
		/// </summary>
		private void groupData() {

			bool first = true;
			string prior = string.Empty;
			object oGrp = StatValue(VStatItem.Retr_Group);
			string gCol = VDataColumn.NewGroup.ToString();

			// Init new group data:
			foreach (DataRow dr in data.Rows) {
				// Clear all marks first so marks from an earlier pass or another grouping rule do
				// not survive.
				dr[gCol] = false;
			}

			// Calc new groups:
			if (grpOK() && data.Rows.Count > 0) {
				if (oGrp is int[]) {
					int[] intGrp = (int[])oGrp;
					// Only the last entry is checked against the row count: {4, 9} with 8 rows
					// marks nothing at all.
					if (intGrp[intGrp.GetUpperBound(0)] <= data.Rows.Count) {
						foreach (int grpValue in intGrp) {
							// Entries are 1-based, so value 4 marks row index 3; a value of 1 or
							// less is skipped because row 0 already starts a group.
							if (grpValue - 1 > 0)
								data.Rows[grpValue - 1][gCol] = true;
						}
					}
				}
				else if (oGrp is string) {
					string strGrp = oGrp.ToString().ToUpper(); // Deprecate support for lower case
					if (data.Columns.Contains(strGrp)) {

						// A name given entirely in lower case first sorts the table through
						// SortDataTable on that column and DATETIME, which makes equal values
						// adjacent before changes are detected.
						if (oGrp.ToString() == strGrp.ToLower())
							HSIADO.SortDataTable(ref data, strGrp, false, VDataColumn.DATETIME.ToString(), false);

						string rCol = VDataColumn.RowIndex.ToString();
						bool hasRow = data.Columns.Contains(rCol);
						for (int i = 0; i < data.Rows.Count; i++) {
							DataRow dr = data.Rows[i];
							if (hasRow) {
								// RowIndex is rewritten to the row's position after any sort;
								// evalGroups and createGroupStatsObj slice groups by this column.
								dr[rCol] = i.ToString(); // Row index (lame but have to this so we can create groups for H-chart)
							}
							string val = string.Empty;
							// Values are compared upper-cased and trimmed, and a null cell counts
							// as an empty string, so "ab " and "AB" stay in one group.
							if (notDBNull(dr[strGrp]))
								val = dr[strGrp].ToString().ToUpper().Trim();
							if (first)
								first = false;
							else if (val != prior) {
								dr[gCol] = true;
							}
							prior = val;
						}
					}
				}
				else if (oGrp is int) {
					int intGrp = Convert.ToInt32(oGrp);

					// In anchor mode, each row after the first whose Anchor cell is true starts a
					// new group.
					if ( intGrp == (int)RetrForceGroup.Anchor ) {
						// Anchor
						string aCol = VDataColumn.Anchor.ToString();
						if ( data.Columns.Contains(aCol) ) {
							first = true;
							foreach ( DataRow dr in data.Rows ) {
								if ( first ) {
									first = false;
								}
								else if ( notDBNull(dr[aCol]) && Convert.ToBoolean(dr[aCol]) ) {
									dr[gCol] = true;
								}
							}
						}
					}
					else {
						// Date based:
						string dtcol = VDataColumn.DATETIME.ToString();
						long dt;
						// Date modes run only when DATETIME exists and the first row's value
						// parses as a long; each mode also checks the length of row 0's text
						// before taking substrings.
						if (data.Columns.Contains(dtcol) && long.TryParse(data.Rows[0][dtcol].ToString(), out dt)) {
							if (intGrp == (int)RetrForceGroup.Date && data.Rows[0][dtcol].ToString().Length > 7) {
								// by date
								string val = string.Empty;
								foreach (DataRow dr in data.Rows) {
									if (notDBNull(dr[dtcol])) {
										val = dr[dtcol].ToString().Substring(0, 8);
										if (first)
											first = false;
										else if (val != prior)
											dr[gCol] = true;
										prior = val;
									}
								}
							}
							// A separate if chain begins here, but intGrp equals at most one mode,
							// so at most one date loop runs.
							if (intGrp == (int)RetrForceGroup.Date_xb2 && data.Rows[0][dtcol].ToString().Length > 9) {
								// by hour
								string val = string.Empty;
								foreach (DataRow dr in data.Rows) {
									if (notDBNull(dr[dtcol])) {
										val = dr[dtcol].ToString().Substring(0, 10);
										if (first)
											first = false;
										else if (val != prior)
											dr[gCol] = true;
										prior = val;
									}
								}
							}
							else if (intGrp == (int)RetrForceGroup.Month_Period && data.Rows[0][dtcol].ToString().Length > 5) {
								// by month of the period:
								string val = string.Empty;
								// Each DATETIME is mapped to a period number, and a change in that
								// number from the previous non-null row starts a group.
								HSIPeriod period = new HSIPeriod(cfg);
								foreach (DataRow dr in data.Rows) {
									if (notDBNull(dr[dtcol])) {
										val = period.PeriodNumber(dr[dtcol].ToString(), PeriodSpecific.Month).ToString();
										if (first)
											first = false;
										else if (val != prior)
											dr[gCol] = true;
										prior = val;
									}
								}

							}
							else if (intGrp == (int)RetrForceGroup.Year_Period && data.Rows[0][dtcol].ToString().Length > 3) {
								// by year
								string val = string.Empty;
								HSIPeriod period = new HSIPeriod(cfg);
								foreach (DataRow dr in data.Rows) {
									if (notDBNull(dr[dtcol])) {
										val = period.PeriodNumber(dr[dtcol].ToString(), PeriodSpecific.Year).ToString();
										if (first)
											first = false;
										else if (val != prior)
											dr[gCol] = true;
										prior = val;
									}
								}
							}
							else if (intGrp == (int)RetrForceGroup.Quarter_Period && data.Rows[0][dtcol].ToString().Length > 7) {
								// by quarter
								string val = string.Empty;
								HSIPeriod period = new HSIPeriod(cfg);
								foreach (DataRow dr in data.Rows) {
									if (notDBNull(dr[dtcol])) {
										val = period.PeriodNumber(dr[dtcol].ToString(), PeriodSpecific.Quarter).ToString();
										if (first)
											first = false;
										else if (val != prior)
											dr[gCol] = true;
										prior = val;
									}
								}
							}
							else if (intGrp == (int)RetrForceGroup.Week_Period && data.Rows[0][dtcol].ToString().Length > 7) {
								// by calendar week
								string val = string.Empty;
								HSIPeriod period = new HSIPeriod(cfg);
								foreach (DataRow dr in data.Rows) {
									if (notDBNull(dr[dtcol])) {
										val = period.PeriodNumber(dr[dtcol].ToString(), PeriodSpecific.Week).ToString();
										if (first)
											first = false;
										else if (val != prior)
											dr[gCol] = true;
										prior = val;
									}
								}
							}
						}
					}
				}
			}

			// Along with groups, we can add VSS/CSS columns:
			if (Convert.ToBoolean(StatValue(VStatItem.Retr_VSS_AddGroup))) {
				first = true;
				int prId = 0, id = 0;
				string sc = VDataColumn.ActualSubSize.ToString();
				foreach (DataRow dr in data.Rows) {
					id = Convert.ToInt32(dr[sc]);
					if (id <= 0)
						continue;
					if (first)
						first = false;
					else if (prId != id)
						dr[gCol] = true;
					prId = id;
				}
			}
		} // groupData

		/// <summary>
		/// Drops an int[] group list that is empty or whose last entry exceeds the row count, for
		/// example {3, 12} with 10 rows. It removes the list from the retrieval dictionary itself,
		/// not from a copy.
		/// </summary>
		private void initGroupInfo() {

			object oGrp = StatValue(VStatItem.Retr_Group);
			string key = VRetrItem.Group.ToString();
			if (oGrp != null && oGrp is int[]) {
				int[] iArr = (int[])oGrp;
				if (iArr.Length == 0 || iArr[iArr.GetUpperBound(0)] > data.Rows.Count) {
					retrValues.Remove(key);
					oGrp = null;
				}
			}
		} // initGroupInfo

		/// <summary>
		/// For an empty table, counts are set to 0 and mean, sums, spread and limits to NA.
		/// Otherwise the calculation steps run in order, and a failed doSums sends the limits to NA
		/// through setInsufficient.
		/// </summary>
		private void doBasics() {
			setStat(VStatItem.StatKey, options.StatKey);
			setStat(VStatItem.DrillDown, drillExpr);
			setStat(VStatItem.BrushedData, options.IsBrushedData);
			setStat(VStatItem.ExternalData, options.IsExternalData);

            handleSubgroups();

			if (data.Rows.Count == 0) {
				setStat(VStatItem.GoodSubgroups, 0);
				setStat(VStatItem.TotalSubgroups, 0);
				setStat(VStatItem.BypassedSubgroups, 0);
				setStat(VStatItem.ExcludedSubgroups, 0);
				setStat(VStatItem.MissingSubgroups, 0);
				setStat(VStatItem.GoodValues, 0);
				setStat(VStatItem.TotalValues, 0);
				setStat(VStatItem.BypassedValues, 0);
				setStat(VStatItem.ExcludedValues, 0);
				setStat(VStatItem.MissingValues, 0);
				setStat(VStatItem.Mean, new NA());
				setStat(VStatItem.SumValues, new NA());
				setStat(VStatItem.SumValuesSqr, new NA());
				setStat(VStatItem.RBar, new NA());
				setStat(VStatItem.StdDeviationFactors, new NA());
				setStat(VStatItem.StdDeviationSSD, new NA());
				setStat(VStatItem.Variance, new NA());
				setStat(VStatItem.UCLx, new NA());
				setStat(VStatItem.UCLr, new NA());
				setStat(VStatItem.LCLx, new NA());
				setStat(VStatItem.LCLr, new NA());
				setStat(VStatItem.LCLforZones, new NA());
			}
			else {

				doCounts();

				if (doSums()) {

					calcStdDeviation();

					calcControlLimits();

					evaluateOutliers();
				}
				else {
					setInsufficient();
				}
			}
        }

        /// <summary>
        /// Builds one list per row from Data1 to DataN, where N is Std_SUBSIZE. Missing columns and
        /// unparsable cells are skipped, so a list can be shorter than N.
        /// </summary>
        public List<List<double>> GetDataValues() {
            List<List<double>> dataValues = new List<List<double>>();

            int nSubsize = (int)StatValue(VStatItem.Std_SUBSIZE);

            // Create a data set:
            foreach (DataRow dr in data.Rows)
            {
                List<double> dblList = new List<double>();

                for (int cnt = 1; cnt <= nSubsize; cnt++)
                {
                    try
                    {
                        if (data.Columns.Contains("Data" + cnt))
                        {
                            double val;
                            if (double.TryParse(dr["Data" + cnt].ToString(), out val))
                                dblList.Add(val);
                        }
                    }
                    catch (Exception ex)
                    {
                        throw;
                    }
                }
                dataValues.Add(dblList);
            }
            return dataValues;
        }

        /// <summary>
        /// Positive Outlier codes are cleared while zero and negative codes stay. Then up to 11
        /// passes run: whenever foundOuts reports outliers, sums, standard deviation, limits and
        /// groups are recomputed. The loop stops when no outliers are found or the data becomes
        /// insufficient.
        /// </summary>
        private void evaluateOutliers() {
			string colOutlier = VDataColumn.Outlier.ToString();
			foreach (DataRow dr in data.Rows) {
				if (Convert.ToInt32(dr[colOutlier]) > 0)
					dr[colOutlier] = 0;
			}

            // Use groups to identify outliers as well:
            if (grpOK())
				evalGroups();

			// Check for outliers:
			int count = 0;
			do {
				count++;
				if (foundOuts(false)) {
					if (doSums()) {
						setStat(VStatItem.SubgroupStdDev, null);

						calcStdDeviation();
						calcControlLimits();

						evalGroups();
					}
					else {
						setInsufficient();
						evalGroups();
						break;
					}
				}
				else
					break;
			} while (count < 11);

			// count exceeds 1 only when the first pass found outliers and recomputed successfully;
			// distribution and six-sigma stats are redone only if they were already computed.
			if (count > 1) {
				if (statValues.ContainsKey(VStatItem.Distribution))
					calcNormality();
				if (statValues.ContainsKey(VStatItem.SixSD))
					calcPlusMinus();

			}
		} // evaluateOutliers

		/// <summary>
		/// Mean, sums and counts keep their values; only spread, limits, moving-average and shape
		/// statistics become NA.
		/// </summary>
		private void setInsufficient() {
			// Not enough valid data to calc alarm limits so null them:
			setStat(VStatItem.LCLr, new NA());
			setStat(VStatItem.LCLforZones, new NA());
			setStat(VStatItem.LCLx, new NA());
			setStat(VStatItem.MovingAverageLCLr, new NA());
			setStat(VStatItem.MovingAverageLCLx, new NA());
			setStat(VStatItem.MovingAverageMean, new NA());
			setStat(VStatItem.MovingAverageRBar, new NA());
			setStat(VStatItem.MovingAverageUCLr, new NA());
			setStat(VStatItem.MovingAverageUCLx, new NA());
			setStat(VStatItem.StdDeviationFactors, new NA());
			setStat(VStatItem.RangeStdDev, new NA());
			setStat(VStatItem.StdDeviationSSD, new NA());
			setStat(VStatItem.SubgroupStdDev, new NA());
			setStat(VStatItem.UCLr, new NA());
			setStat(VStatItem.UCLx, new NA());
			setStat(VStatItem.Variance, new NA());
			setStat(VStatItem.Distribution, new NA());
			setStat(VStatItem.KurtOK, new NA());
			setStat(VStatItem.Kurtosis, new NA());
			setStat(VStatItem.Skewness, new NA());
			setStat(VStatItem.SkewOK, new NA());
			setStat(VStatItem.SpreadUsed, new NA());
		} // setInsufficient

		// This function also assigns group items to the data table - used for data output, reports that show groups
		private void evalGroups() {
			// Because && binds tighter than ||, groups are built when grpOK holds, or when VSS
			// grouping is on and the subgroup size varies.
			groupLimits.Clear();
			if (grpOK() || Convert.ToBoolean( StatValue(VStatItem.Retr_VSS_AddGroup)) && isTrue(VStatItem.VaryingSubsize)) {

				int start = 0;
				string gCol = VDataColumn.NewGroup.ToString();
				string rCol = VDataColumn.RowIndex.ToString();
				foreach (DataRow dr in data.Rows) {
					// Each marked row closes the group that runs from start up to that row's
					// RowIndex; the call after the loop covers the rows after the last mark.
					if ((bool)dr[gCol])
						addGroup(ref start, (int)dr[rCol]);
				}

				// final group:
				if (start < data.Rows.Count)
					addGroup(ref start, data.Rows.Count);
			}
		} // evalGroups

		// Adds single group
		private void addGroup(ref int start, int nextStart) {
			// Builds a child VStats for the rows from start up to nextStart and converts its
			// results into a Group. Limits are fixed at ±3 for standardized data; short-run data
			// gets mean 0, RBar 1 and factors for its subgroup size; other data copies the child's
			// limits.
			DataTable dt;
			VStats stat;
			createGroupStatsObj(start, nextStart, null, out dt, out stat);

			// Create the group with limits:
			Group group = new Group();
			group.GroupNumber = groupLimits.Count + 1;

			// Add info from sub-stat-obj:
			if (stat.StatValue(VStatItem.GoodSubgroups) is int)
				group.XTotal = Convert.ToInt32(stat.StatValue(VStatItem.GoodSubgroups));
			if (stat.StatValue(VStatItem.HighDateTimeRetrieved) is long)
				group.HighDate = Convert.ToInt64(stat.StatValue(VStatItem.HighDateTimeRetrieved));
			if (stat.StatValue(VStatItem.LowDateTimeRetrieved) is long)
				group.LowDate = Convert.ToInt64(stat.StatValue(VStatItem.LowDateTimeRetrieved));

			// Set limits for the group:
			if (standardizedSubgroup) {
				group.UCLx = (double)3;
				group.Mean = (double)0;
				group.LCLx = (double)-3;
				group.LCLz = (double)-3;

				group.UCLr = (double)3;
				group.RBar = (double)0;
				group.LCLr = (double)(-3);
			}
			else if (group.XTotal != null && group.XTotal > 0) {
				if (stat.StatStr(VStatItem.Std_CODEM) == StatsStr.ShortRun) {
					// Distribution error: Use Mean = 0 and RBar=1 and compute factors based on UCL_Xbar
					group.Mean = (double)0;
					group.RBar = (double)1;
					int subSize = Convert.ToInt32(stat.StatValue(VStatItem.SubSize));
					bool sig = stat.StatStr(VStatItem.Std_RCHART) == StatsStr.Sigma;
					double sigma3 = HSIMath.FactorX(subSize, true, sig);
					group.UCLx = sigma3;
					group.LCLx = -sigma3;
					group.LCLz = -sigma3;
					group.UCLr = HSIMath.FactorR(subSize, true, sig);
					group.LCLr = HSIMath.FactorR(subSize, false, sig);
				}
				else
					setGroupInfo(stat, ref group, true);
			}

			// Subgroup size:
			if (stat.StatValue(VStatItem.SubSize) is int)
				group.GroupSS = Convert.ToInt32(stat.StatValue(VStatItem.SubSize));

			group.GroupID = groupLabel(start, nextStart, dt, group.LowDate);

			groupLimits.Add(group);
			// Moves start forward so the next call begins where this group ended.
			start = nextStart;
		} // addGroup
		/// <summary>
		/// Collects each child VStats with a label instead of building a Group; the key is the
		/// child's position as a string: "0", "1", and so on.
		/// </summary>
		private void addGroup(ref int start, int nextStart, ref List<VStats> groupObj, ref Dictionary<string, string> groupLabels) {
			DataTable dt;
			VStats stat;

			string key = groupObj.Count.ToString();
			createGroupStatsObj(start, nextStart, key, out dt, out stat);

			groupObj.Add(stat);

			// Add info from sub-stat-obj:
			long? lowDate = null;
			if (stat.StatValue(VStatItem.LowDateTimeRetrieved) is long) {
				lowDate = Convert.ToInt64(stat.StatValue(VStatItem.LowDateTimeRetrieved));
			}

			groupLabels.Add(key, groupLabel(start, nextStart, dt, lowDate));
			start = nextStart;
		} // addGroup
		/// <summary>
		/// Period modes build the label from the group's lowest date, and string grouping uses the
		/// first row's value in the named column. Any other case gives a 1-based row range: start 0
		/// and nextStart 5 give "1 - 5", start 4 and nextStart 5 give "5". An int mode not in the
		/// switch, or a missing date or column, returns an empty string.
		/// </summary>
		private string groupLabel(int start, int nextStart, DataTable dt, long? lowDateLng) {

			object oGroup = StatValue(VStatItem.Retr_Group);

			if (oGroup is int && (int)oGroup != 1) {

				if (lowDateLng != null) {
					string date = lowDateLng.ToString();

					HSIPeriod period = new HSIPeriod(cfg);
					switch ((RetrForceGroup)oGroup) {
						case RetrForceGroup.Year_Period:
							return period.PeriodNumber(date, PeriodSpecific.Year).ToString();
						case RetrForceGroup.Month_Period:
							return period.PeriodNumber(date, PeriodSpecific.Month).ToString();
						case RetrForceGroup.Date:
							return (HSIStrings.StrToDate(date)).Day.ToString();
						case RetrForceGroup.Date_xb2:
							// Characters 8 and 9 of the date text are parsed as an int, which
							// drops a leading zero: "07" becomes "7".
							return Convert.ToInt32(date.Substring(8, 2)).ToString();
						case RetrForceGroup.Quarter_Period:
							return period.PeriodNumber(date, PeriodSpecific.Quarter).ToString();
						case RetrForceGroup.Week_Period:
							return period.PeriodNumber(date, PeriodSpecific.Week).ToString();
                    }
                }
			}
			else if (oGroup is string) {
				if (dt.Rows.Count > 0 && dt.Columns.Contains(oGroup.ToString())) {
					return dt.Rows[0][oGroup.ToString()].ToString();
				}
			}
			else {
				if (start + 1 == nextStart)
					return nextStart.ToString();
				else
					return (start + 1).ToString() + " - " + nextStart.ToString();
			}
			return "";
		} // groupLabe

		// Supporting functions:
		// Function used for both data table, and group chart to get limits for groups of data:
		private void createGroupStatsObj(int start, int nextStart, string groupKey, out DataTable dt, out VStats stat) {
			string colIndex = VDataColumn.RowIndex.ToString();
			string colOutlier = VDataColumn.Outlier.ToString();
			string colMRange = VDataColumn.MRange.ToString();

			// The range is half-open on RowIndex: start 0 and nextStart 5 select rows 0 to 4.
			DataRow[] dr = data.Select(string.Format("{0} >= {1} And {0} < {2}", colIndex, start, nextStart));

			dt = new DataTable();

			// Copy the structure of the original table:
			dt = data.Clone();

			// Resolve outliers:
			foreach (DataRow dr_temp in dr) {
				DataRow row = dt.NewRow();
				row.ItemArray = dr_temp.ItemArray;

				int iOutlier = Convert.ToInt32(row[colOutlier]);
				// Other negative codes are kept in the child table.
				if (iOutlier > 0 || iOutlier == -3) {
					// Identifed in the detect outliers call by the percent of data that was an outlier within the group
					row[colOutlier] = 0;
				}

				// Don't list the mRange limit on excluded groups...there is no moving range for these groups
				if (dt.Rows.Count == 0)
					row[colMRange] = System.DBNull.Value;

				dt.Rows.Add(row);
			}

			// Options for groups:
			Dictionary<string, object> dic = new Dictionary<string, object>(retrValues);

			string key = VRetrItem.ExcludeOutliers.ToString();
			if (dic.ContainsKey(key))
				dic[key] = 0;
			else
				dic.Add(key, 0);


			key = VRetrItem.ForceDistribution.ToString();
			if (dic.ContainsKey(key))
				dic[key] = 0;
			else
				dic.Add(key, 0);

			// Unlimited slices so we can get statistical distribution for many subgroups
			key = VRetrItem.NonNormalLimitSlices.ToString();
			if (dic.ContainsKey(key))
				dic[key] = true;
			else
				dic.Add(key, true);

			key = VRetrItem.Group.ToString();
			if (dic.ContainsKey(key))
				dic[key] = 0;
			else
				dic.Add(key, 0);

			VStatsOptions optionsGrp = new VStatsOptions() {
				Main = options.Main,
				RetrievalInfo = dic,
				NNCalcEventHandler = options.NNCalcEventHandler,
				StandardInfo = standardValues
			};
			stat = new VStats(optionsGrp, dt, false, standardizedSubgroup);
		} // createGroupStatsObj
		/// <summary>
		/// Only values that are doubles are copied, so an NA or missing statistic leaves that Group
		/// field as it was; getOther adds the second range limits.
		/// </summary>
		private void setGroupInfo(VStats stat, ref Group g, bool getOther) {
			if (stat.StatValue(VStatItem.Mean) is double)
				g.Mean = Convert.ToDouble(stat.StatValue(VStatItem.Mean));
			if (stat.StatValue(VStatItem.RBar) is double)
				g.RBar = Convert.ToDouble(stat.StatValue(VStatItem.RBar));
			if (stat.StatValue(VStatItem.UCLx) is double)
				g.UCLx = Convert.ToDouble(stat.StatValue(VStatItem.UCLx));
			if (stat.StatValue(VStatItem.LCLx) is double)
				g.LCLx = Convert.ToDouble(stat.StatValue(VStatItem.LCLx));
			if (stat.StatValue(VStatItem.UCLr) is double)
				g.UCLr = Convert.ToDouble(stat.StatValue(VStatItem.UCLr));
			if (stat.StatValue(VStatItem.LCLr) is double)
				g.LCLr = Convert.ToDouble(stat.StatValue(VStatItem.LCLr));
			if (stat.StatValue(VStatItem.LCLforZones) is double)
				g.LCLz = Convert.ToDouble(stat.StatValue(VStatItem.LCLforZones));

			// Other distribution (for H&S chart)
			if (getOther) {
				stat.OtherRangeLimits(ref g.UCLr2, ref g.RBar2, ref g.LCLr2);
			}
		} // setGroupInfo
		/// <summary>
		/// Limits for the range column the chart does not use as primary: a MovingRange chart reads
		/// Range, any other chart reads MRange. A subgroup size of "1" gives null limits.
		/// </summary>
		public void OtherRangeLimits(ref double? ucl, ref double? rbar, ref double? lcl) {
			int lineCount;
			string Range = string.Empty;
			string Outlier = VDataColumn.Outlier.ToString();

			if (StatStr(VStatItem.SubSize) == "1") {
				lineCount = 0;
			}
			else {
				if (StatStr(VStatItem.Std_RCHART) == StatsStr.MovingRange)
					Range = VDataColumn.Range.ToString();
				else
					Range = VDataColumn.MRange.ToString();

				// Count skips nulls and includes only rows with Outlier 0, so it matches the rows
				// summed below.
				lineCount = (int)data.Compute("Count(" + Range + ")", Outlier + " = 0");
			}
			if (lineCount == 0) {
				ucl = rbar = lcl = null;
			}
			else {
				double rBarSigma = 0;
				object temp = data.Compute("Sum(" + Range + ")", Outlier + " = 0");
				if (notDBNull(temp))
					rBarSigma = Convert.ToDouble(temp);

				// Averages over the counted rows, so ranges 1, 2 and 3 give rbar 2.
				rbar = rBarSigma / lineCount;

				bool checkValue = false;
				if (cInt(VStatItem.Retr_ControlMethod) == (int)VControlMethod.Local) {
					double sum = 0.0;
					if ( lineCount > 1 ) {
						object val;
						double sumSq = 0.0;
						foreach ( DataRow dr in data.Rows ) {
							if ( Convert.ToInt32(dr[Outlier]) == 0 && notDBNull( dr[Range] ) ) 
								sumSq += Convert.ToDouble( dr[Range] ) * Convert.ToDouble( dr[Range] );
						}
						
						// The SSD result only has to be non-null; the spread actually used is 3 ×
						// RangeStdDev, and if either check fails the limits become null.
						val = HSIMath.StdDevSSD(rBarSigma, sumSq, lineCount);
						if (   checkValue = (val != null) ) {
							sum = Convert.ToDouble( val );
							if ( checkValue = isDbl(VStatItem.RangeStdDev) )
								sum = 3.0 * (double)StatValue(VStatItem.RangeStdDev);
						}
					}
					
					if (checkValue) {
						ucl = rbar + sum;
						// The lower limit is clamped at 0: rbar 2 and RangeStdDev 1 give a sum of
						// 3, so ucl is 5 and lcl is 0, while RangeStdDev 0.5 gives ucl 3.5 and lcl
						// 0.5.
						if (sum > rbar)
							lcl = 0;
						else
							lcl = rbar - sum;
					}
					else {
						ucl = lcl = null;
					}
				}
				else {
					// Non-local control scales rbar by the range factors for the subgroup size,
					// passing false as the sigma flag.
					bool stutter = false;
					if (isInt(VStatItem.SubSize)) {
						int subSize = cInt(VStatItem.SubSize);
						ucl = rbar * HSIMath.FactorR(subSize, true, stutter);
						lcl = rbar * HSIMath.FactorR(subSize, false, stutter);
					}
					else {
						ucl = lcl = null;
					}
				}
			}
		} // OtherRangeLimits
	}
}

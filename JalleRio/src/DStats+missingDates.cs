/*
 * Fills gaps in date-keyed groupings, builds a grouping key for each data row, works out OEE
 * figures for each period key and builds a per-row control table. Date keys are "yyyyMMdd/NN" for
 * Hour, Minute and Shift modes and "YYYY/NN" for the other modes. The two gap fillers read the
 * first and last key from a sorted DataView and step forward between them, adding a row to
 * tmpGrouping for each key that detail lacks. addOEEColumns fills columns on an existing detail
 * table from sums over the rows in data that share each row's PeriodKey. ControlDetail builds its
 * table on first use, and Recalculate drops the cached tables so they are built again.
 */
using JalleRio.Statistics;
using JalleRio.Retrieval.Data.Models;
using JalleRio;
using MathNet.Numerics;
using MathNet.Numerics.Distributions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace JalleRio
{
	public partial class DStats : IStats, IRecordConsumer<DMSRecord>
	{
		#region STATIC METHODS 
		/// <summary>
		/// Takes the first and last rows of dv as the bounds, so dv must be sorted ascending on
		/// grpCol and must not be empty. It splits each key into a date or year part and a number
		/// part, then walks forward from the first key. Trace mode adds nothing. startYear is set
		/// only in the Hour, Minute and Shift branch, so other modes return 0 for it.
		/// </summary>
		private static void addMissingDateEntries(string grpCol, string fmt, int groupMax, DStats.GroupByMode grpMode, string shiftseq, Dictionary<string, Dictionary<string, double?>> detail, DataTable tmpGrouping, DataView dv, out int startYear, out int endYear)
		{
			int currentFirstYear = 0, currentFirstSec = 0;
			startYear = 0; endYear = 0;
			int currentLastSec = 0;
			string dateStr = dv[0].Row[grpCol].ToString().Trim();
			if (grpMode == DStats.GroupByMode.Hour || grpMode == DStats.GroupByMode.Minute || grpMode == DStats.GroupByMode.Shift)
			{
				// For example, "20240115/07" gives currentFirstYear 20240115 and currentFirstSec
				// 7, while a key of nine characters or fewer gives 0.
				currentFirstYear = Convert.ToInt32(dateStr.Substring(0, 8));
				if (dateStr.Length > 9)
					currentFirstSec = Convert.ToInt32(dateStr.Substring(9));
				else
					currentFirstSec = 0;
				startYear = currentFirstYear;
			}
			else
			{
				if (grpMode == DStats.GroupByMode.Trace)
				{
					//nada
				}
				else
				{
					// For example, "2024/05" gives year 2024 and number 5. Day mode replaces the
					// groupMax that was passed in with the length of that year.
					currentFirstYear = Convert.ToInt32(dateStr.Substring(0, 4));
					currentFirstSec = Convert.ToInt32(dateStr.Substring(5));
					if (grpMode == GroupByMode.Day)
					{   //calculate number of days this year - 365 or 366?
						if (DateTime.IsLeapYear(currentFirstYear))
							groupMax = 366;
						else
							groupMax = 365;
					}
				}
			}

			dateStr = dv[dv.Count - 1].Row[grpCol].ToString().Trim();
			if (grpMode == DStats.GroupByMode.Hour || grpMode == DStats.GroupByMode.Minute || grpMode == DStats.GroupByMode.Shift)
			{
				endYear = Convert.ToInt32(dateStr.Substring(0, 8));
				if (dateStr.Length > 9)
					currentLastSec = Convert.ToInt32(dateStr.Substring(9));
				else
					currentLastSec = 0;
			}
			else
			{
				if (grpMode == DStats.GroupByMode.Trace)
				{
					//nada
				}
				else
				{
					endYear = Convert.ToInt32(dateStr.Substring(0, 4));
					currentLastSec = Convert.ToInt32(dateStr.Substring(5));
					// If groupMax is 52 and the last key's number is higher, such as 53, the bound
					// is raised to that number so the walk can reach it. The raised bound holds
					// for every year in the walk.
					if (groupMax == 52 && currentLastSec > 52)
					{
						groupMax = currentLastSec;
					}
				}
			}

			if (grpMode != DStats.GroupByMode.Trace)
			{
				// Each pass steps first and then builds its key, so the first existing key is
				// never generated again. The loop ends once the date part has reached endYear and
				// the number has reached currentLastSec.
				while (currentFirstYear < endYear || currentFirstSec < currentLastSec)
				{
					if (grpMode == DStats.GroupByMode.Shift)
					{
						// Each Shift pass covers one whole day and adds one key per character of
						// shiftseq. With "ABC" on 20240115 the keys are "20240115/A", "20240115/B"
						// and "20240115/C".
						DateTime dtIter = DRANERELStrings.StrToDate(currentFirstYear.ToString());
						for (int i = 0; i < shiftseq.Length; i++)
						{
							dateStr = dtIter.ToString("yyyyMMdd/") + shiftseq[i];
							if (!detail.ContainsKey(dateStr))
							{
								DataRow newDr = tmpGrouping.NewRow();
								newDr[grpCol] = dateStr;
								tmpGrouping.Rows.Add(newDr);
							}
						}
						// On the last day this makes the number condition false, so the loop stops
						// after that day's keys.
						if (currentFirstYear == endYear)
							currentFirstSec = currentLastSec;
						// Stepping through a date rather than adding 1 handles month and year
						// ends, so 20240131 becomes 20240201.
						currentFirstYear = Convert.ToInt32(DRANERELStrings.DateToStr(dtIter.AddDays(1)).Substring(0, 8));
					}
					else
					{
						if (currentFirstSec < groupMax)
						{
							currentFirstSec++;
						}
						else
						{
							// Hour and Minute numbers wrap to 0 on the next calendar day; with
							// groupMax 23, "20240115/23" is followed by "20240116/00".
							if (grpMode == GroupByMode.Hour || grpMode == GroupByMode.Minute)
							{
								currentFirstSec = 0;
								currentFirstYear = Convert.ToInt32(DRANERELStrings.DateToStr(DRANERELStrings.StrToDate(currentFirstYear.ToString()).AddDays(1)).Substring(0, 8));
							}
							else
							{
								// Other modes wrap to 1 in the next year; with groupMax 12 and fmt
								// "00", "2023/12" is followed by "2024/01".
								currentFirstSec = 1;
								currentFirstYear++;
								if (grpMode == GroupByMode.Day)
								{   //calculate number of days this year - 365 or 366?
									if (DateTime.IsLeapYear(currentFirstYear))
										groupMax = 366;
									else
										groupMax = 365;
								}
							}
						}
						// The text must match detail's keys exactly, so fmt decides the padding:
						// "2024/05" and "2024/5" are different keys.
						dateStr = currentFirstYear.ToString() + "/" + currentFirstSec.ToString(fmt);
						if (!detail.ContainsKey(dateStr))
						{
							// Only the grouping column is set, and every other column of the new
							// row keeps its column default.
							DataRow newDr = tmpGrouping.NewRow();
							newDr[grpCol] = dateStr;
							tmpGrouping.Rows.Add(newDr);
						}
					}
				}
			}
		}

		/// <summary>
		/// Two-level form of the gap filler. It sets dv's Sort itself, which changes the caller's
		/// view, and takes the date bounds across all groups. It then repeats the walk for each
		/// distinct grp1Col value, looking up keys of the form "grp1~date". It has no Trace branch
		/// and sets startYear in every mode.
		/// </summary>
		private static void addMissingGrp2DateEntries(string grp1Col, string grp2Col, string fmt,
						int groupMax,
						DStats.GroupByMode grpMode, string shiftseq,
						Dictionary<string, Dictionary<string, double?>> detail, DataTable tmpGrouping,
						DataView dv, out int startYear, out int endYear)
		{
			dv.Sort = grp2Col + " asc";
			int currentFirstYear = 0, currentFirstSec = 0, fgs = 0;
			startYear = 0; endYear = 0;
			int currentLastSec = 0;

			string dateStr = dv[0].Row[grp2Col].ToString().Trim();
			if (grpMode == DStats.GroupByMode.Hour || grpMode == DStats.GroupByMode.Minute || grpMode == DStats.GroupByMode.Shift)
			{
				currentFirstYear = Convert.ToInt32(dateStr.Substring(0, 8));
				if (dateStr.Length > 9)
					currentFirstSec = Convert.ToInt32(dateStr.Substring(9));
				else
					currentFirstSec = 0;
			}
			else
			{
				currentFirstYear = Convert.ToInt32(dateStr.Substring(0, 4));
				currentFirstSec = Convert.ToInt32(dateStr.Substring(5));
			}
			startYear = currentFirstYear;
			// Saves the starting number so each group's walk begins at the same first key.
			fgs = currentFirstSec;


			dateStr = dv[dv.Count - 1].Row[grp2Col].ToString().Trim();
			if (grpMode == DStats.GroupByMode.Hour || grpMode == DStats.GroupByMode.Minute || grpMode == DStats.GroupByMode.Shift)
			{
				endYear = Convert.ToInt32(dateStr.Substring(0, 8));
				if (dateStr.Length > 9)
					currentLastSec = Convert.ToInt32(dateStr.Substring(9));
				else
					currentLastSec = 0;
			}
			else
			{
				endYear = Convert.ToInt32(dateStr.Substring(0, 4));
				currentLastSec = Convert.ToInt32(dateStr.Substring(5));
				if (groupMax == 52 && currentLastSec > 52)
				{
					groupMax = currentLastSec;
				}
			}

			// The list is built before the loop, so rows added below are not enumerated and do not
			// become new groups.
			List<string> secondGrps = tmpGrouping.AsEnumerable().Select(x => x.Field<string>(grp1Col)).Distinct().ToList<string>();
			foreach (string grp1 in secondGrps)
			{
				currentFirstYear = startYear;
				currentFirstSec = fgs;
				// This is reset for each group because the previous group's walk may have left
				// groupMax at another year's day count.
				if (grpMode == GroupByMode.Day)
				{   //calculate number of days this year - 365 or 366?
					groupMax = DateTime.IsLeapYear(currentFirstYear) ? 366 : 365;
				}
				while (currentFirstYear < endYear || currentFirstSec < currentLastSec)
				{
					if (grpMode == DStats.GroupByMode.Shift)
					{
						DateTime dtIter = DRANERELStrings.StrToDate(currentFirstYear.ToString());
						for (int i = 0; i < shiftseq.Length; i++)
						{
							dateStr = dtIter.ToString("yyyyMMdd/") + shiftseq[i];
							// For example, group "X" and date "20240115/A" are looked up as
							// "X~20240115/A".
							if (!detail.ContainsKey(grp1 + "~" + dateStr))
							{
								DataRow newDr = tmpGrouping.NewRow();
								newDr[grp1Col] = grp1;
								newDr[grp2Col] = dateStr;
								tmpGrouping.Rows.Add(newDr);
							}
						}
						if (currentFirstYear == endYear)
							currentFirstSec = currentLastSec;
						currentFirstYear = Convert.ToInt32(DRANERELStrings.DateToStr(dtIter.AddDays(1)).Substring(0, 8));
					}
					else
					{
						if (currentFirstSec < groupMax)
						{
							currentFirstSec++;
						}
						else
						{
							if (grpMode == GroupByMode.Hour || grpMode == GroupByMode.Minute)
							{
								currentFirstSec = 0;
								currentFirstYear = Convert.ToInt32(DRANERELStrings.DateToStr(DRANERELStrings.StrToDate(currentFirstYear.ToString()).AddDays(1)).Substring(0, 8));
							}
							else
							{
								currentFirstSec = 1;
								currentFirstYear++;
								if (grpMode == GroupByMode.Day)
								{   //calculate number of days this year - 365 or 366?
									groupMax = DateTime.IsLeapYear(currentFirstYear) ? 366 : 365;
								}
							}
						}
						dateStr = currentFirstYear.ToString() + "/" + currentFirstSec.ToString(fmt);
						if (!detail.ContainsKey(grp1 + "~" + dateStr))
						{
							DataRow newDr = tmpGrouping.NewRow();
							newDr[grp1Col] = grp1;
							newDr[grp2Col] = dateStr;
							tmpGrouping.Rows.Add(newDr);
						}
					}
				}
			}
		}

		/// <summary>
		/// Builds the grouping key for one row according to grpMode; numSeconds is used only by
		/// Minute mode and traceCol only by Trace mode.
		/// </summary>
		private static string calcKey(PeriodSpecific grpPeriod, int numSeconds, string traceCol, string fmt,
				DStats.GroupByMode grpMode,
				int sodoffset, string shiftseq, DRANERELPeriod hp, DataRow dr, string dateStr)
		{
			string splitRow1;
			switch (grpMode)
			{
				case DStats.GroupByMode.Hour:
					DateTime dtIter = DRANERELStrings.StrToDate(dateStr);
					// The offset can move a time into the next day; 20240115 23:30 with sodoffset
					// 60 gives "20240116/00".
					dtIter = dtIter.AddMinutes(sodoffset);
					splitRow1 = dtIter.ToString("yyyyMMdd") + "/" + dtIter.ToString("HH");
					break;
				case DStats.GroupByMode.Minute:
					splitRow1 = DStats.getMinPeriod(sodoffset, dateStr, numSeconds);
					break;
				case DStats.GroupByMode.Shift:
					// Shift mode reads the shift letter from the row's UDL2 column, so that column
					// must exist.
					string udl2Str = dr["UDL2"].ToString();
					splitRow1 = DStats.getShiftPeriod(sodoffset, dateStr, udl2Str, shiftseq);
					break;
				case DStats.GroupByMode.Trace:
					// Trace keys are the trimmed, upper-cased value of traceCol, or "" when no
					// trace column is given.
					if (traceCol.Length > 0)
						splitRow1 = dr[traceCol].ToString().ToUpper().Trim();
					else
						splitRow1 = "";
					break;
				default:
					// In Week mode, shifted is true for both the year and the period lookups. The
					// key is the PeriodNumber result for the year, then "/", then DayOfYear for
					// Day mode or PeriodNumber for grpPeriod in other modes, formatted with fmt.
					bool shifted = (grpPeriod == PeriodSpecific.Week);
					splitRow1 = hp.PeriodNumber(dateStr, PeriodSpecific.Year, shifted, sodoffset).ToString();
					if (grpMode == GroupByMode.Day)
						splitRow1 += "/" + hp.DayOfYear(dateStr, sodoffset).ToString(fmt);
					else
						splitRow1 += "/" + hp.PeriodNumber(dateStr, grpPeriod, shifted, sodoffset).ToString(fmt);
					break;
			}
			return splitRow1;
		}

		/// <summary>
		/// Returns the zero-based index, as three digits, of the numSeconds-long slot of the day
		/// that holds the shifted time. Input that is neither a string nor a DateTime falls back to
		/// DateTime.Now.
		/// </summary>
		public static string getMinPeriod(int minshift, object dtStr, int numSeconds)
		{
			DateTime findDt = DateTime.Now;
			if (dtStr is string)
				findDt = DRANERELStrings.StrToDate(dtStr.ToString());
			else if (dtStr is DateTime)
				findDt = (DateTime)dtStr;

			findDt = findDt.AddMinutes(minshift);
			string shiftStr = findDt.ToString("yyyyMMdd/");
			DateTime fd2 = new DateTime(findDt.Year, findDt.Month, findDt.Day, 0, 0, 0);
			TimeSpan tsFindDt = findDt - fd2;
			// With numSeconds 900, 00:20:00 gives ceil(1200/900) - 1 = 1, or "001". Exactly
			// 00:15:00 gives 0, so a boundary time falls in the earlier slot, and midnight's -1 is
			// clamped to 0.
			int numShifts = (int)Math.Ceiling(tsFindDt.TotalSeconds / numSeconds) - 1;
			if (numShifts == -1)
				numShifts = 0;
			return shiftStr + numShifts.ToString("000");
		}

		/// <summary>
		/// Finds the calendar day a shift belongs to by stepping back eight hours for each position
		/// of the shift letter in shiftseq, then adding two hours. With shiftseq "ABC" and letter
		/// "C" at 20240116 05:00, it goes back 16 hours to 20240115 13:00, then forward to 15:00,
		/// giving "20240115/C". When the letter is not in shiftseq, the shifted time's own date is
		/// used.
		/// </summary>
		public static string getShiftPeriod(int minshift, object dtStr, string udl2Str, string shiftseq)
		{
			DateTime findDt = DateTime.Now;
			if (dtStr is string)
				findDt = DRANERELStrings.StrToDate(dtStr.ToString());
			else if (dtStr is DateTime)
				findDt = (DateTime)dtStr;

			findDt = findDt.AddMinutes(minshift);
			int hr = 0;
			hr = 8;

			DateTime revDt;
			if (shiftseq.Contains(udl2Str))
			{
				for (int i = 0; i < shiftseq.Length; i++)
				{
					if (shiftseq[i].ToString() == udl2Str)
					{
						revDt = findDt.AddHours(-1 * (hr * i));
						findDt = revDt;
						break;
					}
				}
				findDt = findDt.AddHours(2);
			}
			return findDt.ToString("yyyyMMdd/") + udl2Str;
		}
		#endregion

		/// <summary>
		/// Adds nine double columns in every case. It fills them only when oeeColumnsAvailable() is
		/// true, one detail row at a time, from rows in data with the same PeriodKey. Rows with an
		/// empty key are left blank.
		/// </summary>
		private void addOEEColumns(ref DataTable dpuDetail)
		{
			string oeeavailCol = DDetailColumn.OeeAvail.ToString();
			string oeeperfCol = DDetailColumn.OeePerf.ToString();
			string oeequalCol = DDetailColumn.OeeQual.ToString();
			string oeeCol = DDetailColumn.Oee.ToString();
			string oeesumatCol = DDetailColumn.OeeSumAT.ToString();
			string oeesumstCol = DDetailColumn.OeeSumST.ToString();
			string oeesumdtCol = DDetailColumn.OeeSumDT.ToString();
			string oeesumgreenCol = DDetailColumn.OeeSumGoodCT.ToString();
			string oeesumredCol = DDetailColumn.OeeSumTotalCT.ToString();
			string pkCol = DDataColumn.PeriodKey.ToString();
			string grpCol = DDetailColumn.Group.ToString();

			dpuDetail.Columns.Add(oeeavailCol, typeof(double));
			dpuDetail.Columns.Add(oeeperfCol, typeof(double));
			dpuDetail.Columns.Add(oeequalCol, typeof(double));
			dpuDetail.Columns.Add(oeeCol, typeof(double));
			dpuDetail.Columns.Add(oeesumatCol, typeof(double));
			dpuDetail.Columns.Add(oeesumdtCol, typeof(double));
			dpuDetail.Columns.Add(oeesumstCol, typeof(double));
			dpuDetail.Columns.Add(oeesumgreenCol, typeof(double));
			dpuDetail.Columns.Add(oeesumredCol, typeof(double));

			if ((oeeColumnsAvailable()))
			{
				bool sqlMethod = cfg.GetBool(CfgItem.oeequalmethod);

				string avColName = DDataColumn.OeeAvailable.ToString();
				string schColName = DDataColumn.OeeScheduled.ToString();
				string goodColName = DDataColumn.OeeGood.ToString();
				string totColName = DDataColumn.OeeTotal.ToString();
				string cycColName = DDataColumn.OeeIdeal.ToString();
				string outColName = DDataColumn.Outlier.ToString();

				string dataFilter = goodDataFilter();

				foreach (DataRow dr in dpuDetail.Rows)
				{
					string perKey = dr[pkCol].ToString().Trim();
					if (perKey.Length > 0)
					{
						// Joining the good-data filter with "and" makes each Compute sum cover
						// only the rows that pass it.
						string findRowsExp = pkCol + " = '" + perKey + "'";
						if (!string.IsNullOrEmpty(dataFilter))
							findRowsExp = dataFilter + " and " + findRowsExp;
						//availability sums
						object tot = data.Compute("SUM(" + avColName + ")", findRowsExp);
						// A sum is kept only when isDbl accepts the Compute result; SUM over no
						// matching rows returns DBNull, so the sum stays null.
						double? sumAT = null;
						if (isDbl(tot))
						{
							sumAT = Convert.ToDouble(tot);
						}
						tot = data.Compute("SUM(" + schColName + ")", findRowsExp);
						double? sumST = null;
						if (isDbl(tot))
						{
							sumST = Convert.ToDouble(tot);
						}

						//performance sums
						double? sumAttGreenIC = null;
						// Compute aggregates take a single column, so the sum of good × ideal is
						// built row by row. Rows where either value is not a double are skipped.
						foreach (DataRow drs in data.Rows)
						{
							if (drs[pkCol] is string && (string)drs[pkCol] == perKey &&
									drs[goodColName] is double && drs[cycColName] is double
									)
							{
								// When a good-data filter is configured, rows with a missing or
								// non-zero outlier flag are skipped, matching the Compute sums.
								if (string.IsNullOrEmpty(dataFilter) || (drs[outColName] is Int32 && (Int32)drs[outColName] == 0))
								{
									if (sumAttGreenIC != null)
										sumAttGreenIC = sumAttGreenIC + (double)drs[goodColName] * (double)drs[cycColName];
									else
										sumAttGreenIC = (double)drs[goodColName] * (double)drs[cycColName];
								}
							}
						}

						//quality sums
						tot = data.Compute("SUM(" + totColName + ")", findRowsExp);
						double? sumATot = null;
						if (isDbl(tot))
						{
							sumATot = Convert.ToDouble(tot);
						}
						tot = data.Compute("SUM(" + goodColName + ")", findRowsExp);
						double? sumATotGreen = null;
						if (isDbl(tot))
						{
							sumATotGreen = Convert.ToDouble(tot);
						}


						double? oeeAvail = null;
						double? oeePerf = null;
						double? oeeQual = null;
						double? tgreen = null;
						// Builds the sum of total × ideal for the same rows in the same way, and
						// it serves as the numerator for performance.
						foreach (DataRow drs in data.Rows)
						{
							if (drs[pkCol] is string && (string)drs[pkCol] == perKey &&
									drs[totColName] is double && drs[cycColName] is double)
							{
								if (string.IsNullOrEmpty(dataFilter) || (drs[outColName] is Int32 && (Int32)drs[outColName] == 0))
								{
									if (tgreen != null)
										tgreen = tgreen + (double)drs[totColName] * (double)drs[cycColName];
									else
										tgreen = (double)drs[totColName] * (double)drs[cycColName];
								}
							}
						}

						if (sumAT != null)
							dr[oeesumatCol] = sumAT;
						// The scheduled sum is written only when it is positive, matching the
						// availability guard below.
						if (sumST != null && sumST > 0)
							dr[oeesumstCol] = sumST;
						int numDecimals = cfg.GetInt(CfgItem.dnumdec);
						if (sumAT != null && sumST != null && sumST > 0)
						{
							// For example, 450 available over 500 scheduled gives 90, and downtime
							// is 500 - 450 = 50.
							oeeAvail = sumAT / sumST * 100;
							dr[oeeavailCol] = DRANERELMath.RoundDecimals((double)oeeAvail, numDecimals);
							dr[oeesumdtCol] = sumST - sumAT;
						}

						if (sumAttGreenIC != null)
							dr[oeesumgreenCol] = DRANERELMath.RoundDecimals((double)sumAttGreenIC, numDecimals);
						if (tgreen != null && tgreen > 0)
							dr[oeesumredCol] = DRANERELMath.RoundDecimals((double)tgreen, numDecimals);

						// The config flag picks the quality ratio. When set, it is (good × ideal)
						// / (total × ideal). Otherwise it is good / total, so 95 good out of 100
						// gives 95.
						if (sqlMethod)
						{
							if (sumAttGreenIC != null && tgreen != null && tgreen > 0)
							{
								oeeQual = sumAttGreenIC / tgreen * 100;
								dr[oeequalCol] = DRANERELMath.RoundDecimals((double)oeeQual, numDecimals);
							}
						}
						else
						{
							if (sumATotGreen != null && sumATot != null && sumATot > 0)
							{
								oeeQual = sumATotGreen / sumATot * 100;
								dr[oeequalCol] = DRANERELMath.RoundDecimals((double)oeeQual, numDecimals);
							}
						}

						if (tgreen != null && sumAT != null && sumAT > 0)
						{
							// For example, 405 over 450 gives 90. Values above 100 are capped.
							oeePerf = (double)tgreen / (double)sumAT * 100;
							if (oeePerf > 100) //if OEE perf is above 100, then cap it
								oeePerf = 100;
							dr[oeeperfCol] = DRANERELMath.RoundDecimals((double)oeePerf, numDecimals);
						}

						if (oeeAvail != null && oeeQual != null && oeePerf != null)
						{
							// Each factor is a percentage, so the product is divided by 10000; 90
							// × 95 × 90 / 10000 = 76.95.
							dr[oeeCol] = DRANERELMath.RoundDecimals((double)(oeeAvail * oeeQual * oeePerf / 10000.0), numDecimals);
						}
						else
						{
							// This runs only when at least one factor is missing, so at most two
							// are known. Two known factors are multiplied and divided by 100, so
							// 90 × 95 gives 85.5, and a single known factor is used as it is.
							if (cfg.GetBool(CfgItem.calcoeeifcan) && (oeeAvail != null || oeeQual != null || oeePerf != null))
							{
								double availOEE = 1, qualOEE = 0, countIns = 1;
								if (oeeAvail != null)
								{
									availOEE *= (double)oeeAvail;
									qualOEE += 1;
								}
								if (oeeQual != null)
								{
									availOEE *= (double)oeeQual;
									qualOEE += 1;
								}
								if (oeePerf != null)
								{
									availOEE *= (double)oeePerf;
									qualOEE += 1;
								}
								if (qualOEE == 2)
									countIns = 100;
								dr[oeeCol] = DRANERELMath.RoundDecimals(availOEE / countIns, numDecimals);
							}
						}


					}
				}
			}
		}

		#region Public Methods
		/// <summary>
		/// The table is cached and built again only after Recalculate sets it back to null.
		/// </summary>
		public DataTable ControlDetail()
		{
			if (controlDetail == null)
			{
				buildControlDetail();
			}
			return controlDetail;
		}

		/// <summary>
		/// Makes one control row per data row. rowAry is sized to the column count after prepDetail
		/// and index 16 is written, so the table must have at least 17 columns by then.
		/// </summary>
		private void buildControlDetail()
		{
			string ptCol = DDetailColumn.Point.ToString();
			string sdCol = DDetailColumn.SUMDEFECTS.ToString();
			string ncuCol = DDetailColumn.NCU.ToString();
			string oppCol = DDetailColumn.NUMOPP.ToString();
			string ssCol = DDetailColumn.SSIZE.ToString();
			string ncCol = DDetailColumn.NCUCOST.ToString();
			string dpmCol = DDetailColumn.Dpm.ToString();
			string ppmCol = DDetailColumn.Ppm.ToString();
			string dcCol = DDetailColumn.DefectCost.ToString();
			string ucCol = DDataColumn.UnitCost.ToString();
			string irCol = DDataColumn.RowIndex.ToString();   //value must be an integer for this to be used

			controlDetail = new DataTable();
			controlDetail.Columns.Add(ptCol, typeof(string));
			controlDetail.Columns.Add(sdCol, typeof(double));
			controlDetail.Columns.Add(ncuCol, typeof(double));
			controlDetail.Columns.Add(oppCol, typeof(double));
			controlDetail.Columns.Add(ssCol, typeof(double));
			controlDetail.Columns.Add(ncCol, typeof(double));
			controlDetail.Columns.Add(dpmCol, typeof(double));
			controlDetail.Columns.Add(ppmCol, typeof(double));
			controlDetail.Columns.Add(dcCol, typeof(double));

			prepDetail(ref controlDetail);

			double defectCnt, ncuCnt, oppCnt, sampCnt, totInspCost, defectCost;
			int numDefects = 0;
			// Counts matching DEFECTn/DEFECTCNTn pairs from 1 up to the first gap, so columns 1 to
			// 3 and 5 give 3.
			while (data.Columns.Contains("DEFECT" + (numDefects + 1).ToString()) && data.Columns.Contains("DEFECTCNT" + (numDefects + 1).ToString()))
				numDefects++;

			int colCnt = controlDetail.Columns.Count, rowCnt = 1;
			foreach (DataRow dr in data.Rows)
			{
				object[] rowAry = new object[colCnt];
				if (data.Columns.Contains(irCol))
				{
					// When RowIndex is present and parses, the Point is that index plus one, so
					// index 4 gives "5". Without the column, Points run 1, 2, 3.
					if (int.TryParse(dr[irCol].ToString(), out rowCnt))
					{
						rowCnt++;
					}
				}
				rowAry[0] = rowCnt.ToString();
				rowCnt++;

				defectCnt = 0d;
				// SUMDEFECTS and SSIZE are read without a column check, so data must contain both
				// columns; a failed parse leaves 0.
				double.TryParse(dr[sdCol].ToString(), out defectCnt);
				rowAry[1] = defectCnt;

				ncuCnt = 0d;
				if (data.Columns.Contains(ncuCol))
				{
					double.TryParse(dr[ncuCol].ToString(), out ncuCnt);
					rowAry[2] = ncuCnt;
				}

				oppCnt = 0d;
				if (data.Columns.Contains(oppCol))
				{
					double.TryParse(dr[oppCol].ToString(), out oppCnt);
					rowAry[3] = oppCnt;
				}

				sampCnt = 0d;
				double.TryParse(dr[ssCol].ToString(), out sampCnt);
				rowAry[4] = sampCnt;

				totInspCost = 0d;
				if (data.Columns.Contains(ncCol))
				{
					double.TryParse(dr[ncCol].ToString(), out totInspCost);
					// With trace costing, the NCUCOST value is left blank for rows with no
					// nonconforming units.
					if (useTraceCost && ncuCnt == 0)
					{

					}
					else
					{
						rowAry[5] = totInspCost;
					}
				}

				// Trace costing copies the same NCUCOST value into slot 8 only when the row has
				// defects and into slot 16 only when it has nonconforming units.
				if (useTraceCost)
				{
					if (useTraceCost && defectCnt == 0)
					{ }
					else
					{
						rowAry[8] = totInspCost;
					}
					if (useTraceCost && ncuCnt == 0)
					{ }
					else
					{
						rowAry[16] = totInspCost;
					}

				}
				else
				{
					// Otherwise each defect count is multiplied by its cached cost, and a null or
					// non-positive cost adds nothing. Counts 2 and 3 with costs 1.5 and 4 give 15.
					defectCost = 0d;
					for (int i = 1; i <= numDefects; i++)
					{
						defectCnt = 0d;
						double.TryParse(dr["DEFECTCNT" + i.ToString()].ToString(), out defectCnt);
						string dfName = dr["DEFECT" + i.ToString()].ToString().Trim();
						double? tdc = options.DefectCache[dfName]?.Cost;
						if (defectCnt > 0 && tdc > 0)
						{
							defectCost += defectCnt * (double)tdc;
						}

					}
					rowAry[8] = defectCost;
					rowAry[16] = defectCost;
				}
				DataRow dNew = controlDetail.Rows.Add(rowAry);
				// Rates run only when both values are present and the divisor is positive. DPM for
				// 3 defects over 1500 opportunities is 2000, and PPM for 2 units over a sample of
				// 400 is 5000.
				if (isDbl(dNew[sdCol]) && isDbl(dNew[oppCol]) && Convert.ToDouble(dNew[oppCol]) > 0)
				{
					dNew[dpmCol] = (Convert.ToDouble(dNew[sdCol]) / Convert.ToDouble(dNew[oppCol])) * 1000000;
				}
				if (isDbl(dNew[ncuCol]) && isDbl(dNew[ssCol]) && Convert.ToDouble(dNew[ssCol]) > 0)
				{
					dNew[ppmCol] = (Convert.ToDouble(dNew[ncuCol]) / Convert.ToDouble(dNew[ssCol])) * 1000000;
				}
			}
			finishDetail(ref controlDetail);
		}


		public void Recalculate()
		{
			Recalculate(false);
		}

		/// <summary>
		/// Clears statValues and every cached table so the next accessor call builds it again. When
		/// the data has changed, MaxDefectColumn becomes the highest DEFECTn column from 1 to 20,
		/// gaps allowed. If no such column exists, it keeps its old value.
		/// </summary>
		public void Recalculate(bool dataChanged)
		{
			statValues.Clear();
			if (dataChanged)
			{
				lastMarkerPri = string.Empty;
				for (int i = 1; i <= 20; i++)
				{
					if (data.Columns.Contains(string.Format("DEFECT{0}", i)))
						MaxDefectColumn = i;
				}
			}
			expandData();
			paretoDetail = null;
			dpuDetail = null;
			oeeDetail = null;
			controlDetail = null;
			pnFromData = null;
			doBasics();
			initOEEInfo();
		}
		#endregion
	}
}

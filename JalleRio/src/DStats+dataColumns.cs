using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Globalization;
using System.Resources;
using JalleRio;
using JalleRio.Properties;
using JalleRio.Statistics;
using JalleRio.Scripting.Engines;
using JalleRio.Retrieval.Data.Models;

namespace JalleRio {
	#region *****   DStats   *****

	public partial class DStats : IStats, IRecordConsumer<DMSRecord> {

		private void expandData() {
			string colRowIndex = DDataColumn.RowIndex.ToString();
			string colSSIZE = DDataColumn.SSIZE.ToString();
			string colSUMDEFECTS = DDataColumn.SUMDEFECTS.ToString();
			string colNCU = DDataColumn.NCU.ToString();
			string colRTF = DDataColumn.RTF.ToString();
			string colp = DDataColumn.p.ToString();
			string colu = DDataColumn.u.ToString();
			string colNUMOPP = DDataColumn.NUMOPP.ToString();
			string colOutlier = DDataColumn.Outlier.ToString();
			string colEVENT = DDataColumn.EVENT.ToString();

			// clean up the table
			if (data.Columns.Contains(colOutlier) && data.Columns[colOutlier].DataType == typeof(string)) {
				data.Columns.Remove(colOutlier);
			}

			if (!data.Columns.Contains(colOutlier)) {
				DataColumn col = new DataColumn(colOutlier, typeof(int));
				col.DefaultValue = 0;
				data.Columns.Add(col);
			}

			// This must run before the SUMDEFECTS and NCU checks below. CheckDataColumns can
			// remove those columns when they fail to convert to double, and they are then rebuilt
			// and summed here.
			int constDEFECTCNT = CheckDataColumns(data);

			if (!data.Columns.Contains(colp))
				data.Columns.Add(colp, typeof(double));
			if (!data.Columns.Contains(colu))
				data.Columns.Add(colu, typeof(double));
			if (!data.Columns.Contains(colRowIndex))
				data.Columns.Add(colRowIndex, typeof(int));

			// for defect and NCU retrieval, they should be sums, but if not, make them sums
			bool boolHasSumDefects = false;
			if (!data.Columns.Contains(colSUMDEFECTS)) {
				data.Columns.Add(colSUMDEFECTS, typeof(double));
				boolHasSumDefects = true;
			}
			bool boolSumNCU = Convert.ToBoolean(StatValue(DStatItem.Retr_SumNCU));
			bool boolHasSumNCU = boolSumNCU;
			if (!data.Columns.Contains(colNCU)) {
				data.Columns.Add(colNCU, typeof(double));
				boolHasSumNCU = true;
			}
			bool boolCurrentOpp = Convert.ToBoolean(StatValue(DStatItem.Retr_Opportunities));
			if (!data.Columns.Contains(colNUMOPP))
				data.Columns.Add(colNUMOPP, typeof(double));

			int defCostCol = options.FirstOEETrace;
			//OEE
			bool availableOEETraces = oeeColumnsAvailable();

			string colOeeAvailable = DDataColumn.OeeAvailable.ToString();
			string colOeeScheduled = DDataColumn.OeeScheduled.ToString();
			string colOeeGood = DDataColumn.OeeGood.ToString();
			string colOeeTotal = DDataColumn.OeeTotal.ToString();
			string colOeeIdeal = DDataColumn.OeeIdeal.ToString();
			// set access event columns for OEE if columns did not previously exist
			if (availableOEETraces) {
				if (!data.Columns.Contains(colOeeAvailable))
					data.Columns.Add(colOeeAvailable, typeof(double));
				if (!data.Columns.Contains(colOeeScheduled))
					data.Columns.Add(colOeeScheduled, typeof(double));
				if (!data.Columns.Contains(colOeeGood))
					data.Columns.Add(colOeeGood, typeof(double));
				if (!data.Columns.Contains(colOeeTotal))
					data.Columns.Add(colOeeTotal, typeof(double));
				if (!data.Columns.Contains(colOeeIdeal))
					data.Columns.Add(colOeeIdeal, typeof(double));				
			}
			// The early return comes after every derived column has been added, so callers always
			// see the full schema even when there are no defect columns or no sample size.
			if (constDEFECTCNT == 0 || !data.Columns.Contains(colSSIZE))
				return;

			bool hasDefectPerSS = data.Columns.Contains(colRTF) && data.Columns[colRTF].DataType == typeof(int);
			bool hasEvent = data.Columns.Contains(colEVENT);

			// run through each row in the data
			for (int i = 0; i < data.Rows.Count; i++) {

				DataRow row = data.Rows[i];

				/* 
				 * calculate ("fill in")
				 *  sum defect and sum opportunities columns if necessary
				 *  RowIndex
				 *  p, u
				 */

				if (boolHasSumDefects) {
					double dblSum = 0;
					for (int j = 1; j <= constDEFECTCNT; j++) {
						if (HSIADO.IsNumericType(row["DEFECTCNT" + j.ToString()]))
							dblSum += Convert.ToDouble(row["DEFECTCNT" + j.ToString()]);
					}
					row[colSUMDEFECTS] = dblSum;
				}

				// When Retr_SumNCU is set, NCU is overwritten with the defect sum even if the
				// column already existed. SUMDEFECTS is filled above first so this copy sees the
				// current row's sum. When the flag is off and NCU was missing, it is filled with
				// 0.
				if (boolHasSumNCU) {
					if (boolSumNCU)
						row[colNCU] = row[colSUMDEFECTS];
					else
						row[colNCU] = 0;
				}

				if (HSIADO.IsNumericType(row[colSSIZE])) {
					double dblNumOpp = Convert.ToDouble(row[colSSIZE]);
					if (boolCurrentOpp && HSIADO.IsNumericType(row[colNUMOPP])) {//use current opportunities
						dblNumOpp *= Convert.ToDouble(row[colNUMOPP]);
					}
					// Opportunities are capped at Int32.MaxValue. For example, SSIZE 50000 times
					// NUMOPP 60000 gives 3e9, which is stored as 2147483647.
					if (dblNumOpp > Int32.MaxValue)
						dblNumOpp = Int32.MaxValue;
					row[colNUMOPP] = dblNumOpp;
				}

				// if data is manually entered, defect per SS may be null
				if (hasDefectPerSS && HSIADO.IsIntegerType(row[colRTF])) {
					// Null or values below 2 are stored as 0, so only counts of 2 or more remain
					// as defect-per-sample markers; setDataMarkerCol later tests RTF > 0.
					if (row[colRTF] == Convert.DBNull || Convert.ToInt32(row[colRTF]) < 2)
						row[colRTF] = 0;
				}

				double dblTest;
				if (HSIADO.IsNumericType ( row[colSSIZE] )) {
					dblTest = Convert.ToDouble(row[colSSIZE]);
					if (dblTest != 0) {
						if (HSIADO.IsNumericType(row[colNCU]))
							row[colp] = Convert.ToDouble(row[colNCU]) / dblTest;
					}
				}

				if (HSIADO.IsNumericType(row[colNUMOPP])) {
					dblTest = Convert.ToDouble(row[colNUMOPP]);
					if (dblTest != 0) {
						if (HSIADO.IsNumericType(row[colSUMDEFECTS]))
							row[colu] = Convert.ToDouble(row[colSUMDEFECTS]) / dblTest;
					}
				}

				if (hasEvent && row[colEVENT].ToString() == Properties.Resources.Bypass) {
					// Bypass events get -2, so they fall in the "< 0" outlier group and are greyed
					// out on charts.
					row[colOutlier] = -2;
				}

				row[colRowIndex] = i;

				//Oee columns
				if (availableOEETraces) {
					double result1;
					// Five consecutive UDL traces starting at FirstOEETrace map in order to
					// Available, Scheduled, Good, Total and Ideal. Only string cells that parse as
					// double are copied; other cells leave the OEE value null.
					for (int tracenumber = defCostCol; tracenumber < defCostCol + 5; tracenumber++) {
						if (row["UDL" + tracenumber.ToString()] is string && double.TryParse((string)row["UDL" + tracenumber.ToString()],out result1)) {

							if(tracenumber == defCostCol) {
								row[colOeeAvailable] = result1;
							} else if (tracenumber == defCostCol + 1) {
								row[colOeeScheduled] = result1;
							} else if (tracenumber == defCostCol + 2) {
								row[colOeeGood] = result1;
							} else if (tracenumber == defCostCol + 3) {
								row[colOeeTotal] = result1;
							} else if (tracenumber == defCostCol + 4) {
								row[colOeeIdeal] = result1;
							}
						}
					}
				}
			}

			// data for defect per sample size may be out of order because defect codes can be added or removed,
			// or they may be partially blank if defect names and defect counts can be added or removed independently...
			//	  these are all handled below

			// if applicable, cleanup after pareto/workspace merge . . .
			constDEFECTCNT++;
			// Leftover DEFECTn/DEFECTCNTn columns beyond the counted range are removed. The loop
			// stops at the first n where neither column exists, so columns after a gap stay.
			while (data.Columns.Contains("DEFECT" + constDEFECTCNT) || data.Columns.Contains("DEFECTCNT" + constDEFECTCNT)) {
				if (data.Columns.Contains("DEFECT" + constDEFECTCNT))
					data.Columns.Remove("DEFECT" + constDEFECTCNT);
				if (data.Columns.Contains("DEFECTCNT" + constDEFECTCNT))
					data.Columns.Remove("DEFECTCNT" + constDEFECTCNT);

				constDEFECTCNT++;
			}

			// if applicable, add NCU Cost and Unit Cost
			string colNCUCOST = DDataColumn.NCUCOST.ToString();
			string colTraceCost = DDataColumn.TraceCost.ToString();
			useTraceCost = false;

			StatValue(DStatItem.Retr_CostCalculation);

			// if a defect cost trace is specified, then use it to calculate the cost . . .
			if (options.RetrievalInfo.ContainsKey(CfgItem.dmscost.ToString())) {
				// Cost calculation option "3" means "use the defect cost trace", matching case 3
				// in StatStr for Retr_CostCalculation.
				useTraceCost = options.RetrievalInfo[CfgItem.dmscost.ToString()].ToString() == "3";
			}

			string colCOSTDEFECT = "UDL" + cfg.GetInt(CfgItem.costtrace);
			if (options.RetrievalInfo.ContainsKey(CfgItem.costtrace.ToString())) {
				// A cost trace given in the retrieval info overrides the configured one.
				colCOSTDEFECT = "UDL" + options.RetrievalInfo[CfgItem.costtrace.ToString()];
			}

			// however, if the user doesn't have the defect cost trace, then assume not trace cost
			if (useTraceCost && !data.Columns.Contains(colCOSTDEFECT))
				useTraceCost = false;

			if (useTraceCost && !data.Columns.Contains(colNCUCOST)) {
				DataColumn col = new DataColumn(colNCUCOST, typeof(double));
				col.DefaultValue = 0;
				data.Columns.Add(col);
			}

			if (data.Columns.Contains(colNCUCOST)) {
				String colCOST = DDataColumn.UnitCost.ToString();
				if (!data.Columns.Contains(colCOST)) {
					DataColumn col = new DataColumn(colCOST, typeof(double));
					col.DefaultValue = 0;
					data.Columns.Add(col);
					// don't remove full $ here - - these were set and used elsewhere for other columns
					foreach (DataRow row in data.Rows) {
						if (HSIADO.IsNumericType(row[colNCUCOST]))
							row[colCOST] = Convert.ToDouble(row[colNCUCOST]); // NCU cost is not multiplied by the NCU count, the query does this
						else
							row[colCOST] = 0;
					}
				}

				// if cost trace value is not number, then strip out the type of currency, e.g. $, and then re-test
				// (only checking first defect)
				// get it into costdefect double column
				if (useTraceCost) {
					colTraceCost = DDataColumn.TraceCost.ToString();
					if (useTraceCost && !data.Columns.Contains(colTraceCost)) {
						DataColumn col = new DataColumn(colTraceCost, typeof(double));
						col.DefaultValue = 0;
						data.Columns.Add(col);
						double dblResult;
						string currency = CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;
						foreach (DataRow row in data.Rows) {
							string costRow = row[colCOSTDEFECT].ToString().Trim();
							bool ok = double.TryParse(costRow, out dblResult);
							if (!ok) {
								// Only a single leading character equal to the culture's currency
								// symbol is stripped. For example, "$12.50" with symbol "$"
								// becomes 12.5. Anything still unparsable becomes 0.
								if ((costRow.Length > 1) && (costRow.Substring(0, 1) == currency)) {
									costRow = costRow.Substring(1);
									ok = double.TryParse(costRow, out dblResult);
								}
							}
							if (ok) {
								row[colTraceCost] = dblResult;
							}
							else {
								row[colTraceCost] = 0;
							}
						}
					}
				}

				string colSampleCost = DDataColumn.SampleCost.ToString();
				if (!data.Columns.Contains(colSampleCost)) {
					DataColumn col = new DataColumn(colSampleCost, typeof(double));
					col.DefaultValue = 0;
					data.Columns.Add(col);
				}
				foreach (DataRow row in data.Rows) {

					Double dblDefectCost = 0;

					Double dblSampleCost = 0;
					// Defect cost is either the parsed trace cost or UnitCost × NCU, for example
					// 2.5 × 4 = 10. Sample cost is UnitCost × SSIZE, for example 2.5 × 50 = 125.
					// Rows with non-numeric UnitCost get 0 for both.
					if (HSIADO.IsNumericType(row[colCOST])) {
						Double dblCost = Convert.ToDouble(row[colCOST]);

						// get column info for cost trace or not, 
						// remove currency symbol to put into double column
						if (useTraceCost)
							dblDefectCost = Convert.ToDouble(row[colTraceCost]);// NCU cost = dblCost
						else {
							if (HSIADO.IsNumericType(row[colNCU]))
								dblDefectCost = dblCost * Convert.ToDouble(row[colNCU]);
						}
						if (HSIADO.IsNumericType(row[colSSIZE]))
							dblSampleCost = dblCost * Convert.ToDouble(row[colSSIZE]);
					}
					row[colNCUCOST] = dblDefectCost;
					row[colSampleCost] = dblSampleCost;
				}

			}

		}

		private bool oeeColumnsAvailable() {
			int defCostCol = options.FirstOEETrace;
			for (int IndexCostCol = defCostCol; IndexCostCol < defCostCol + 5; IndexCostCol++) {
				if (!data.Columns.Contains("UDL" + IndexCostCol.ToString())) {
					return false;
				}
			}
			return true;
		}

		// the defect and count fields can be different widths, so handle discrepancies
		// create/modify defect col to accommodate the values coming in
		public static int CheckDataColumns(DataTable data) {

			// An empty table cannot be sampled for types. The result is the highest j from 20 down
			// where both DEFECTj and a numeric DEFECTCNTj exist, or 1 if none exist.
			if (data.Rows.Count == 0) {
				if (!data.Columns.Contains(DDataColumn.DEFECT1.ToString()))
					data.Columns.Add(DDataColumn.DEFECT1.ToString(), typeof(string));
				if (!data.Columns.Contains(DDataColumn.DEFECTCNT1.ToString()))
					data.Columns.Add(DDataColumn.DEFECTCNT1.ToString(), typeof(double));
				if (!data.Columns.Contains(DDataColumn.SSIZE.ToString()))
					data.Columns.Add(DDataColumn.SSIZE.ToString(), typeof(double));
				// check if data.Columns["DEFECTCNT" + j].DataType is numeric
				for (int j = 20; j > 0; j--) {
					string colDEFECTCNT = "DEFECTCNT" + j.ToString();
					if (data.Columns.Contains(colDEFECTCNT) && data.Columns.Contains("DEFECT" + j.ToString())) {
						if (HSIADO.IsNumericType(data.Columns[colDEFECTCNT].DataType))
							return j;
					}
				}
				return 1; // return existing column count or 1
			}

			string colName;
			int defectCols = 0;

			// NEW WAY - first check for defect columns known type
			double result;
			List<string> textToDouble = new List<string>();
			// Defect pairs must be contiguous from 1. Counting stops at the first missing pair or
			// at the first count column that is neither numeric nor parsable in row 0.
			for (int j = 1; j <= 20; j++) {
				colName = "DEFECTCNT" + j.ToString();
				if (data.Columns.Contains(colName) && data.Columns.Contains("DEFECT" + j.ToString())) {
					// So this part is kind of goofy because we were incorrectly using these cells as a double!  We need to convert back to a string . . .
					if (HSIADO.IsNumericType(data.Columns[colName].DataType) || double.TryParse(data.Rows[0][colName].ToString(), out result)) {
						defectCols++;
						//convert the col to a double column
						if (data.Columns[colName].DataType != typeof(double)) textToDouble.Add(colName);
					}
					else {
						break;
					}
				}
				else {
					break;
				}
			}

			// if (defectCols == 0) then ALTERNATIVE METHOD -- check for ANY defectcntXX columns e.g. DEFECTCNT1/DEFECTCNT01 duplicate defect columns,
			//										run query for each with same dated, compare
			if (defectCols == 0) {
				List<string> colList = new List<string>();
				foreach (DataColumn col in data.Columns) {
					if (col.ColumnName.ToUpper().StartsWith("DEFECTCNT")) {
						if (data.Columns.Contains("DEFECT" + col.ColumnName.Substring(9).ToString())) {
							string colTempCntName = "TEMPORARY_" + col.ColumnName;
							col.ColumnName = colTempCntName;
							if (HSIADO.IsNumericType(col.DataType)) {
								colList.Add(colTempCntName);
								//convert the col to a double column
								if (col.DataType != typeof(double)) textToDouble.Add(colTempCntName);
							}
						}
					}
				}
				defectCols = colList.Count;
				if (defectCols > 0) {
					int colIndex = 1;
					// The sort is by string, so TEMPORARY_DEFECTCNT10 comes before
					// TEMPORARY_DEFECTCNT2. Non-numeric matches are left under their TEMPORARY_
					// name.
					colList.Sort();
					foreach (String colname in colList) {
						data.Columns[colname].ColumnName = "DEFECTCNT" + colIndex.ToString();
						colIndex++;
					}
				}
			}

			// if we still don't have any defect columns, there was no data, so add a blank defect
			if (defectCols == 0) {
				if (!data.Columns.Contains(DDataColumn.DEFECT1.ToString()))
					data.Columns.Add(DDataColumn.DEFECT1.ToString(), typeof(string));
				if (!data.Columns.Contains(DDataColumn.DEFECTCNT1.ToString()))
					data.Columns.Add(DDataColumn.DEFECTCNT1.ToString(), typeof(double));
				defectCols = 1;
			}

			// if need to further convert each string to double column do it now without causing problems for other functions
			if (textToDouble.Count > 0) {
				foreach (string colDefCnt in textToDouble) {
					HSIADO.ConvertColToDouble(data, colDefCnt);
				}
			}

			//For sample size,5 possibilities: 1.NotDouble  2.Integer  3.Double  4.Not NULL  5.No Column

			if (!HSIADO.ConvertColToDouble(data, DDataColumn.SSIZE.ToString())) {
				DataColumn col = new DataColumn(DDataColumn.SSIZE.ToString(), typeof(double));
				col.DefaultValue = 0d;
				data.Columns.Add(col);
			}

			colName = DDataColumn.SUMDEFECTS.ToString();
			// SUMDEFECTS and NCU are removed when they cannot be made double; expandData then
			// recreates and recomputes them.
			if (data.Columns.Contains(colName) && !HSIADO.ConvertColToDouble(data, colName))
				data.Columns.Remove(colName);

			colName = DDataColumn.NCU.ToString();
			if (data.Columns.Contains(colName) && !HSIADO.ConvertColToDouble(data, colName))
				data.Columns.Remove(colName);

			colName = DDataColumn.RTF.ToString();
			if (data.Columns.Contains(colName)) {
				HSIADO.ConvertColToInt(data, colName); // Convert defect-per-sample info to an integer
			}

			return defectCols;
		}

		private bool notDBNull(object obj) {
			return !(obj is DBNull);
		}

		public string StatStr(int statIndex) {
			// Values below 1000 are built-in DStatItem values. Higher values are evaluated by a
			// script engine.
			if (statIndex < 1000) {
				return this.StatStr((DStatItem)statIndex);
			}
			else {
				// There is one engine per nesting depth, created on first need and reused. A
				// nested StatStr call from inside a script therefore runs on its own engine
				// instead of the caller's.
				if (statsEngineList.Count == statsdepth) {
					statsEngineList.Add(new StatsEngineRuntime(options.Main, this));
				}
				++statsdepth;
				string result = statsEngineList[statsdepth - 1].CalculateStr(statIndex);
				--statsdepth;
				return result;
			}
		}

		public string StatStr(DStatItem statItem) {
			object oStat = StatValue(statItem);
			if (oStat == null) {
				return String.Empty;
			}
			if (isDbl(oStat)) {
				return formatDbl(Convert.ToDouble(oStat), GetFormatType(statItem));
			}
			if (oStat is Boolean) {
				// For Retr_Opportunities, true shows the opportunities label and false shows the
				// plural unit label, not Yes/No.
				if (statItem == DStatItem.Retr_Opportunities) {
					if (Convert.ToBoolean(oStat)) {
						return Resources.Opportunities;
					}
					else {
						return cfg.GetStr(CfgItem.unitlabel_p);
					}
				}
				else {
					if (Convert.ToBoolean(oStat)) {
						return StatsStr.Yes;
					}
					else {
						return StatsStr.No;
					}
				}
			} // bool
			switch (statItem) {
				case DStatItem.Retr_FilterContent:      // text query
				case DStatItem.Retr_FilterName:         // queary name
				case DStatItem.Std_PROCMEMO: {
						if (oStat.ToString().Length == 0) {
							object proc = StatValue(DStatItem.Std_PROCESS);
							if (proc is NA) {
								return proc.ToString();
							}
							return CfgStr.notset;
						}

						if (statItem == DStatItem.Retr_FilterContent) {
							string X = oStat.ToString();
							string tableDDataName = cfg.GetTable(TableName.Ddata);
							string tableDDatAuxName = cfg.GetTable(TableName.Ddat_aux);
							// Table-qualified column names in the filter text are replaced with
							// their user labels, then any remaining table prefixes are stripped.
							X = X.Replace(tableDDataName + "." + DDataColumn.PARTNO, cfg.GetStr(CfgItem.partlabel));
							X = X.Replace(tableDDataName + "." + DDataColumn.PROCESS, cfg.GetStr(CfgItem.proclabel));
							X = X.Replace(tableDDataName + "." + DDataColumn.SSIZE, cfg.GetStr(CfgItem.ssizelabel));
							X = X.Replace(DDataColumn.NCU.ToString(), cfg.GetStr(CfgItem.nculabel_abv));

							int numcosts = cfg.MaxTrace(false);
							// Traces are replaced from the highest number down, so "UDL1" does not
							// rewrite the front of "UDL12" first.
							for (int IndexCostCol = numcosts; IndexCostCol > 0; IndexCostCol--) {
								X = X.Replace("UDL" + IndexCostCol, cfg.TraceLabel(IndexCostCol));
							}
							return X.Replace(tableDDataName + ".", string.Empty).Replace(tableDDatAuxName + ".", string.Empty);
						}

						return oStat.ToString();
					}
				case DStatItem.Std_SSIZE:
					if (oStat is NotSet) {
						object proc = StatValue(DStatItem.Std_PROCESS);
						if (proc is NA) {
							return proc.ToString();
						}
						object part = StatValue(DStatItem.Std_PARTNO);
						if (part is NA) {
							return part.ToString();
						}
					}
					return oStat.ToString();
				case DStatItem.Retr_ParetoSort: {
						// who wins when there are defect and sample size traces (both defkt)
						int i = 2;
						int.TryParse(oStat.ToString(), out i);
						switch (i) {
							case 0:
								return cfg.GetStr(CfgItem.proclabel);
							case 1:
								return cfg.GetStr(CfgItem.partlabel);
							case 3:
								return Resources.Event;
							default:
								if (i > 3) {
									return cfg.TraceLabel(i - 3);
								}
								else {
									return cfg.GetStr(CfgItem.dfctlabel);
								}
						}
					}
				case DStatItem.Retr_OEEGroup:
				case DStatItem.Retr_DPUGroup: {
						return DRANERELStrings.GroupByText(oStat.ToString(), cfg);

					}
				case DStatItem.Retr_ShowTime: {
						string[] aryTime = CfgStr.showtimeitems.Split('|');
						int intTime = 0;
						int.TryParse(oStat.ToString(), out intTime);
						// Index into the pipe-separated show-time labels. Unparsable values give
						// 0.
						return aryTime[intTime];
					}
				case DStatItem.HighDateTimeQueried:
				case DStatItem.LowDateTimeQueried:
				case DStatItem.HighDateTimeRetrieved:
				case DStatItem.LowDateTimeRetrieved:
				case DStatItem.CurrentDateTime: {
						if (oStat is NA || oStat is StatError)
							return oStat.ToString();

						int sTime = cInt(DStatItem.Retr_ShowTime);
						DateTime dte = DRANERELStrings.LongToDate(Convert.ToInt64(oStat));
						return DRANERELStrings.DateTimeToI(dte, sTime);
					}
				case DStatItem.Std_DPUDATE: {
						if (oStat is string && String.IsNullOrEmpty(oStat as string))
							return Resources.NotSet;
						// Accommodate any other special values
						if (oStat is NotSet || oStat is NA || oStat is StatError)
							return oStat.ToString();
						// the below will lose ddpu date:time . . .
						return DRANERELStrings.StrToDate(oStat.ToString()).ToShortDateString();
					}
				case DStatItem.Std_DPUVAL: {
						// use count NCU goodunits whatever - return DPUVAL
						// if not set then return NotSet
						if (oStat is None || oStat is NA || oStat is StatError)
							return Resources.NotSet;
						return oStat.ToString();
					}
				case DStatItem.Retr_Period: {
						if (oStat is NA || oStat is StatError)
							return oStat.ToString();
						DRANERELPeriod period = new DRANERELPeriod(cfg, oStat.ToString());
						return period.PeriodLabel();
					}
				case DStatItem.Retr_SelectedDefects: {
						return DRANERELStrings.SelectedDefectsText(oStat.ToString(), cfg.GetStr(CfgItem.dfctlabel_p));
					}
				case DStatItem.Retr_DataType: {
						string[] item = DRANERELStrings.SplitPipes(CfgStr.ctrldatatypeitems);
						// 1 to 4 select p, np, u or c; a type letter given as a string (DPULimits)
						// is kept; every other value falls back to item[0].
						if (isInt(oStat) && (Convert.ToInt32(oStat) > 0) && (Convert.ToInt32(oStat) <= 4))
							return item[Convert.ToInt32(oStat)];
						return oStat is string ? (string)oStat : item[0];
					}
				case DStatItem.LCL:
				case DStatItem.UCL: {
						if (oStat is List<object>) {
							return DRANERELStrings.GetResourceString(Resources.MultCtrlMsg, (((List<object>)oStat).Count).ToString());
						}
						// Special case when temporarily "Unknown" when below the minimum sample count required for control/trial limits.
						return DRANERELStrings.GetResourceString(Resources.UnknownPlus, statItem.ToString());
					}
				case DStatItem.Retr_DPMMethod: {
						if (Convert.ToInt32(oStat) == 1) {
							return StatsStr.Yes;
						}
						else {
							return StatsStr.No;
						}
					}
				case DStatItem.Retr_DPMAcrossProcess: {
						string[] labArr = DRANERELStrings.SplitPipes(CfgStr.dpmacrossprocessitems);
						return labArr[Convert.ToInt32(oStat)];
					}
				case DStatItem.Retr_ScaleDMSCtrlData: {
						string[] labArr = DRANERELStrings.SplitPipes(CfgStr.scaledmsctrldataitems);
						return labArr[Convert.ToInt32(oStat)];
					}
				case DStatItem.Retr_CostCalculation: {
						string[] labArr = DRANERELStrings.SplitPipes(CfgStr.dmscostitemsP1, cfg.GetStr(CfgItem.dfctlabel));
						int result = 0;
						int.TryParse(oStat.ToString(), out result);
						// "using NCU Cost (COST)" is shown as the first option
						if (result == 2) {
							result = 0;
						}
						// For option 3 the label names the chosen cost trace, taking the retrieval
						// info over the config, or shows "not set" when the trace number is 0.
						if (result == 3) {
							int intCostTrace = cfg.GetInt(CfgItem.costtrace);
							if (options.RetrievalInfo.ContainsKey(CfgItem.costtrace.ToString())) {
								intCostTrace = Convert.ToInt32(options.RetrievalInfo[CfgItem.costtrace.ToString()]);
							}
							if (intCostTrace == 0) {
								labArr[3] = CfgStr.notset;
							}
							else {
								labArr[3] = cfg.TraceLabel(intCostTrace);
							}
						}
						return labArr[result];
					} // dmscost
			} // switch
			return oStat.ToString();
		}

		/// returns updated dms data with new calculations, used for charts primarily
		public DataTable UpdatedDataTable(ChartType chtType, string markerPri) {
			switch (chtType) {
				case ChartType.DmsControlChart: {
						setDataTableCol();
						// a major processing step in Dms ctrl charts: must be the first command after Periodic control called
						// The operation must only be performed to a newly retrieved datatable, preferrably a copy of the raw data table
						// since the calculated fields will be overwritten if the periodic control is ran more than once.
						if (markerPri.Length > 0 && markerPri != lastMarkerPri) {
							setDataMarkerCol(markerPri);
						}
						break;
					}
				case ChartType.DmsDataTable: {
						setDataTableCol();
						break;
					}
			}
			return data;
		}

		private void setDataTableCol() {
			string colNumberGood = DDataColumn.NumberGood.ToString();
			if (!data.Columns.Contains(colNumberGood)) {
				data.Columns.Add(new DataColumn(colNumberGood, typeof(double)));
				string colSSIZE = DDataColumn.SSIZE.ToString();
				string colNCU = DDataColumn.NCU.ToString();
				if (data.Columns.Contains(colSSIZE) && data.Columns.Contains(colNCU)) {
					for (int i = 0; i < data.Rows.Count; i++) {
						if (isDbl(data.Rows[i][colSSIZE]) && isDbl(data.Rows[i][colNCU])) {
							double dblSSIZE = Convert.ToDouble(data.Rows[i][colSSIZE]);
							double dblNCU = Convert.ToDouble(data.Rows[i][colNCU]);
							// NumberGood is only filled when SSIZE ≥ NCU, for example 50 − 3 = 47.
							// It is computed only when the column is first added.
							if (dblSSIZE >= dblNCU) {
								data.Rows[i][colNumberGood] = dblSSIZE - dblNCU;
							}
						}
					}
				}
			}
			string colPercentDefect = DDataColumn.PercentDefects.ToString();
			if (!data.Columns.Contains(colPercentDefect)) {
				data.Columns.Add(new DataColumn(colPercentDefect, typeof(double)));
				string colNUMOPP = DDataColumn.NUMOPP.ToString();
				// NUMOPP falls back to SSIZE when there is no opportunities column.
				if (!data.Columns.Contains(colNUMOPP)) {
					colNUMOPP = DDataColumn.SSIZE.ToString();
				}
				string colSUMDEFECTS = DDataColumn.SUMDEFECTS.ToString();
				if (data.Columns.Contains(colNUMOPP) && data.Columns.Contains(colSUMDEFECTS)) {
					for (int i = 0; i < data.Rows.Count; i++) {
						if (HSIADO.IsNumericType(data.Rows[i][colNUMOPP]) && HSIADO.IsNumericType(data.Rows[i][colSUMDEFECTS])) {
							double dblNUMOPP = Convert.ToDouble(data.Rows[i][colNUMOPP]);
							double dblSUMDEFECTS = Convert.ToDouble(data.Rows[i][colSUMDEFECTS]);
							// Percent is only filled when 0 < opportunities and defects ≤
							// opportunities, for example 100 × 5 / 200 = 2.5.
							if (dblSUMDEFECTS <= dblNUMOPP && dblNUMOPP > 0) {
								data.Rows[i][colPercentDefect] = 100 * dblSUMDEFECTS / dblNUMOPP;
							}
						}
					}
				}
			}
		}

		private void setDataMarkerCol(string markerPri) {
			string colDataMarker = DDataColumn.DataMarker.ToString();
			if (!data.Columns.Contains(colDataMarker)) {
				DataColumn col = new DataColumn(colDataMarker, typeof(string));
				col.DefaultValue = String.Empty;
				data.Columns.Add(col);
			}
			// Every row starts at the placeholder char 3. Each later step only fills rows still
			// holding it, so outliers win over events and notes. Within markerPri, characters
			// earlier in the string take priority.
			const char emptyMarker = (char)3;
			foreach (DataRow row in data.Rows) {
				row[colDataMarker] = emptyMarker;
			}
			// to grey out the outliers
			string colOutlier = DDataColumn.Outlier.ToString();
			if (data.Columns.Contains(colOutlier)) {
				foreach (DataRow row in data.Select(colOutlier + " < 0", String.Empty)) {
					// Negative outliers, including -2 bypass events, get char 5 and positive
					// outliers get char 4.
					row[colDataMarker] = (char)5;
				}
				foreach (DataRow row in data.Select(colOutlier + " > 0", String.Empty)) {
					row[colDataMarker] = (char)4;
				}
			}
			foreach (char c in markerPri) {
				switch (c) {
					case '1': {
							setCAMarkers(colDataMarker, DDataColumn.EVENT.ToString(), DDataColumn.ShortEvent.ToString(), emptyMarker);
							break;
						}
					case '4': {
							string colRTF = DDataColumn.RTF.ToString();
							if (data.Columns.Contains(colRTF)) {
								string rtfExpr = " And " + colRTF + " > 0";
								setNoteMarkers(colDataMarker, emptyMarker, (char)31, rtfExpr);
							}
							break;
						}
					case '5': {
							setNoteMarkers(colDataMarker, emptyMarker, (char)30, String.Empty);
							break;
						}
					default: {
							break;
						}
				}
			}
			foreach (DataRow row in data.Select(colDataMarker + " = '" + emptyMarker.ToString() + "'", String.Empty)) {
				// Rows no step claimed get the default char 43.
				row[colDataMarker] = (char)43;
			}
			lastMarkerPri = markerPri;
		}

		private void setNoteMarkers(string dataMarkerCol, char emptyMarker, char markerChar, string rtfExpr) {
			string colDataMarker = DDataColumn.Note.ToString();
			if (data.Columns.Contains(colDataMarker)) {
				// rtfExpr, when given, also restricts note markers to rows with RTF > 0.
				foreach (DataRow row in data.Select("LEN(TRIM(" + colDataMarker + ")) > 0" + rtfExpr + " And " + dataMarkerCol + " = '" + emptyMarker.ToString() + "'", String.Empty)) {
					row[dataMarkerCol] = markerChar;
				}
			}
			else {
				// When there is no Note text column, a numeric NOTE value above 1 counts as having
				// a note.
				string colNOTE = DDataColumn.NOTE.ToString();
				if (data.Columns.Contains(colNOTE)) {
					foreach (DataRow row in data.Select(colNOTE + " > 1" + " And " + dataMarkerCol + " = '" + emptyMarker.ToString() + "'", String.Empty)) {
						row[dataMarkerCol] = markerChar;
					}
				}
			}
		}

		private void setCAMarkers(string dataMarkerCol, string caCol, string shortCaCol, char emptyMarker) {
			if (data.Columns.Contains(caCol)) {
				foreach (DataRow row in data.Select("LEN(TRIM(" + caCol + ")) > 0" + " And " + dataMarkerCol + " = '" + emptyMarker.ToString() + "'", String.Empty)) {
					if (data.Columns.Contains(shortCaCol)) {
						// Event rows show their short event text, or an empty string. Either value
						// clears the placeholder, so later markers skip these rows.
						row[dataMarkerCol] = row[shortCaCol].ToString().Trim();
					}
					else {
						row[dataMarkerCol] = String.Empty;
					}
				}
			}
		}

		private int cInt(DStatItem statItem) {
			return Convert.ToInt32(this.StatValue(statItem));
		}

		/// <summary>
		/// Maps a statistic to its display format. Any item not listed is formatted as General.
		/// </summary>
		public static FormatType GetFormatType(DStatItem statItem) {
			switch (statItem) {
				// % and ratio values
				case DStatItem.ZeroValues:
				case DStatItem.PercentDefects:
				case DStatItem.PercentGood:
				case DStatItem.NCUPercent: //FMTNCUPCT
				case DStatItem.GoodUnitsPercent://FMTGDPCT
				case DStatItem.Yield: //FMTYLD,
				case DStatItem.CumulativeYield: //FMTYLD,
				case DStatItem.PercentBad:
				case DStatItem.Availability:
				case DStatItem.Quality:
				case DStatItem.Performance:
				case DStatItem.OEE:
				case DStatItem.OEEAccept:
				case DStatItem.OEEAcceptA:
				case DStatItem.OEEAcceptP:
				case DStatItem.OEEAcceptQ:
				case DStatItem.OEEGoal:
				case DStatItem.OEEGoalA:
				case DStatItem.OEEGoalP:
				case DStatItem.OEEGoalQ:
				case DStatItem.Std_GYIELD:
				case DStatItem.Std_AYIELD:
				// Capability Analysis
				case DStatItem.AboveGatePct:
				case DStatItem.BelowGatePct:
				case DStatItem.InsideGatePct:
				case DStatItem.OutsideGatePct:
				case DStatItem.AboveControlPct:
				case DStatItem.BelowControlPct:
				case DStatItem.InsideControlPct:
				case DStatItem.OutsideControlPct:
					return FormatType.Percent;

				// Count values (percent not needed)
				case DStatItem.Std_NUMOPP: //opportunities
				case DStatItem.NumSamples:
				case DStatItem.TotalSampleSize:
				case DStatItem.TotalDefects:
				case DStatItem.TotalNCU: //was FMTCNT
				case DStatItem.TotalGoodUnits:
				case DStatItem.TotalGoodSamples:
				case DStatItem.Std_SSIZE: //<- should be count, but is really NotSet or NA
				case DStatItem.TotalUnits: //FMTCNT
				case DStatItem.TotalBadSamples: //FMTCNT
				case DStatItem.MaximumParetoCategory:
				case DStatItem.MinimumParetoCategory:
				case DStatItem.Std_DPUVAL:
				case DStatItem.TotalExcluded:
				case DStatItem.TotalIncluded:
					return FormatType.Count;

				// cost 
				case DStatItem.Std_NCUCOST: //FMTCOST
				case DStatItem.DefectCost:
				case DStatItem.TotalCost:
				case DStatItem.TotalNCUCost:
					return FormatType.Cost;
				// PPM values (rounding applied) 
				case DStatItem.TotalDPB: //FMTDEFPMIL
				case DStatItem.TotalDPM:
				case DStatItem.TotalDPK: //FMTDEFPTHO
				case DStatItem.TotalPPK: //FMTNCUPTHO
				case DStatItem.TotalPPM: //FMTNCUPMIL
				case DStatItem.TotalPPB:
					return FormatType.PPM;

				// sigma level values (rounding applied) 
				case DStatItem.Sigma:
				case DStatItem.NCUSigma:
					return FormatType.Sigma;
			}
			return FormatType.General;
		}
	}
	#endregion  //DStats
}

/*
 * Builds a frequency histogram model for the first retrieval of a chart family: bar edges, bar
 * counts, limit lines and an overlaid distribution curve. Convert sets titles, scaling and limits,
 * then SetDataH gathers the raw DATA cells, lets ScaleHisto pick a rounded cell width and range,
 * and counts the values per cell. The distribution code picks the curve: code 1 gets a normal
 * density scaled to the bar area, codes 4, 7, 8 and 9 get a non-normal curve, and any other code
 * gets none. The binning step passes histoArea and Data.BarWidth to the curve step, so the two
 * calls must keep their order.
 */
using JalleRio.Charting;
using JalleRio.Charting.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace JalleRio.Charting.RetrievalToModel
{
	public static class RTCDHistogram
	{
		public static Histogram Convert(HSICfg cfg, ChartFamily family, ChartRequest request, bool doTitle = true)
		{
			double histoArea = 0.0;
			int distCT = 1;
			int temp = 0;
			// If the Distribution stat cannot be read as an int, distCT stays 1 and the chart is
			// treated as normal.
			bool success = family.IsStatInt(0, VStatItem.Distribution, ref temp);
			if (success)
			{
				distCT = temp;
			}
			Histogram histo = new Histogram();
			if (doTitle)
			{
				histo.Title1 = RTCDBase.GetDefaultChartTitle1(request.chartinfo.type[0], cfg, (VStats)family.StatsObj(0));
				histo.Title2 = RTCDBase.GetDefaultChartTitle2(request.chartinfo.type[0], cfg, (VStats)family.StatsObj(0));
				histo.Title3 = RTCDBase.GetDefaultChartTitle3(request.chartinfo.type[0], cfg, (VStats)family.StatsObj(0));
			}
			histo.Footer = "";

			RTCDSPC.SetChartScaling(histo, family);

			histo.XAxis = "";
			histo.YAxis = "";
			histo.Data = new HistData();

			// Define specification/gate/control limits

			histo.Data.Limits = RTCDBase.SetXLimitValuesAndLabels(family, cfg, request.chartinfo.type[0]);

			SetDataH(family, histo, request.chartinfo.type[0], ref histoArea, distCT);
			DoHCurve(family, histo, histoArea, distCT);

			return histo;
		}

		private static void SetDataH(ChartFamily family, Histogram histo, ChartType chtType, ref double histoArea, int distCT)
		{
			double[] freqLims;
			double[] yvals = getIndArray(family, chtType);
			// The starting cell count only sizes the first increment guess; for example, 50 values
			// give 4 * round(7.07 + 0.5) = 32, so 31 is passed in, and ScaleHisto then replaces it
			// with the real number of cells.
			int numCells = maxCells(yvals.Length) - 1;
			double xInc = 0.0;
			double minData = 0.0;
			double maxData = 0.0;
			ScaleHisto(ref minData, ref maxData, ref xInc, ref numCells, family, histo, distCT);
			// ScaleHisto returns a count of cells, and one more edge than cells is needed.
			numCells++;
			freqLims = new double[numCells];
			// Rounding to 12 decimals removes floating-point residue from minData + i * xInc, so
			// the edges line up with the round increment.
			for (int i = 0; i < numCells; i++) freqLims[i] = Math.Round(minData + i * xInc, 12);

			histo.Data.BarStart = minData;
			histo.Data.BarWidth = xInc;
			histo.Data.ChartMax = maxData;
			var uspecObj = family.StatValue(0, VStatItem.Std_INDUS);
			double? uspec = null;
			// Only a boxed double counts as an upper spec; anything else leaves it null and turns
			// off the boundary adjustment below.
			if (uspecObj is double)
				uspec = (double?)uspecObj;
			InitFrequencyHistogramDataset(freqLims, yvals, uspec, histo, ref histoArea, distCT);
		}

		private static void InitFrequencyHistogramDataset(double[] freqLims, double[] yvals, double? uSpec, Histogram histo, ref double histoArea, int distCT)
		{
			List<double> yvalues = yvals.ToList();
			int i, j, numCells = 0;
			bool uspec = uSpec.HasValue;

			Sort(yvalues);
			double[] barCounts = new double[freqLims.Length - 1];
			for (i = 0; i < yvalues.Count; i++)
			{
				j = 0;
				do
				{
					// Each cell is closed on the left and open on the right; if no cell matches,
					// the search ends with j equal to the number of bars.
					if ((yvalues[i] >= freqLims[j]) && (yvalues[i] < freqLims[j + 1]))
						break;
					j++;
				} while (j < barCounts.Length);
				// this is a kluge for bar chart rather than histogram.
				if (uspec && yvalues[i] == uSpec && uSpec == freqLims[j] && j > 0)
					j--;

				if (j < barCounts.Length)
					barCounts[j]++;
				else
					barCounts[barCounts.Length - 1]++;
			}
			histo.Data.BarValues = new double?[barCounts.Length + 1];
			for (int ix = 0; ix < barCounts.Length; ix++)
			{
				histo.Data.BarValues[ix] = barCounts[ix];
			}
			// BarValues has one extra trailing entry, fixed at zero.
			histo.Data.BarValues[barCounts.Length] = 0;

			// compute histoarea
			// only for normal distributions
			if (distCT != 1)
				return;
			numCells = freqLims.Length - 1;
			double width = 1.0;
			histoArea = 0.0;
			// The area is the total count times the width of the first cell, since all cells share
			// the same width; for example, 40 values in 0.5-wide cells give 20. Other
			// distributions leave histoArea at the caller's value.
			for (i = 0; i < numCells; i++)
			{
				if (i == 0) width = Math.Round(freqLims[i + 1] - freqLims[i], 12);
				histoArea += barCounts[i];
			}
			histoArea *= width;
		}

		private static void Sort(List<double> r)
		{

			// Sorts the list in place, ascending, with a comb sort: the gap shrinks by a factor of
			// 1.3, gaps of 9 or 10 become 11, and passes go on until the gap is 1 and a pass makes
			// no swap.
			int numPoints = r.Count;
			if (numPoints <= 0)
			{
				return;
			}

			int a, b, c, d, e;
			double tmp1, tmp2;
			a = numPoints;

			do
			{
				a = (int)(a / 1.3);
				switch (a)
				{
					case 9:
					case 10:
						a = 11;
						break;
					case 0:
						a = 1;
						break;
					default:
						break;
				}
				e = 0;
				d = numPoints - a;
				for (b = 0; b < d; b++)
				{
					c = b + a;
					tmp2 = r[c];
					tmp1 = r[b];
					if (tmp2 < tmp1)
					{
						r[c] = tmp1;
						r[b] = tmp2;
						e++;
					}
				}
			} while (e != 0 || a > 1);
		}

		/// <summary>
		/// Collects the non-null DATA cells of each row; DBNull cells are skipped, so the array
		/// holds only real values whatever TotalValues reports.
		/// </summary>
		private static double[] getIndArray(ChartFamily family, ChartType chtType)
		{
			int numPts = 0;
			family.IsStatInt(0, VStatItem.TotalValues, ref numPts);
			List<double> indVarArray = new List<double>();
			DataTable dt = family.Data(0, chtType);

			bool varSubsize = false;
			int staticSubsize = 0;
			string subName = VDataColumn.SUBSIZE.ToString();
			// The subgroup size comes from the SubSize stat if it exists; otherwise a SUBSIZE
			// column gives it per row, and failing that the Std_SUBSIZE stat is used.
			bool staticSetting = family.IsStatInt(0, VStatItem.SubSize, ref staticSubsize);
			if (!staticSetting)
			{
				if (dt.Columns.Contains(subName))
				{
					varSubsize = true;
				}
				else
				{
					family.IsStatInt(0, VStatItem.Std_SUBSIZE, ref staticSubsize);
				}
			}
			int dataPointCounter = 0;
			for (int r = 0; r < dt.Rows.Count; r++)
			{
				if (varSubsize)
				{
					staticSubsize = System.Convert.ToInt32(dt.Rows[r][subName]);
				}
				// Data columns are named DATA1 to DATAn for a subgroup size of n.
				for (int i = 1; i <= staticSubsize; i++)
				{
					if (!(dt.Rows[r]["DATA" + i.ToString()] is DBNull))
					{
						indVarArray.Add(System.Convert.ToDouble(dt.Rows[r]["DATA" + i.ToString()].ToString()));
						dataPointCounter++;
					}
				}
			}
			return indVarArray.ToArray();
		}
		private static void DoHCurve(ChartFamily family, Histogram histo, double histoArea, int distCT)
		{
			// Distribution codes not listed here get bars with no curve.
			switch (distCT)
			{
				case 1:
					double mean = 0, stddev = 0;
					var meanSuccess = family.IsStatDbl(0, VStatItem.Mean, ref mean);
					var sdSuccess = family.IsStatDbl(0, VStatItem.StdDeviationSSD, ref stddev);
					// Without both a mean and a standard deviation, no normal curve is drawn.
					if (meanSuccess && sdSuccess)
					{
						drawNormalCurve(mean, stddev, histo, histoArea);
					}
					break;
				//Non-Normal
				case 4:
				case 7:
				case 8:
				case 9:
					drawNNCurve(family, histo, distCT);
					break;
			}
		}

		private static void drawNormalCurve(double mean, double stddev, Histogram histo, double histoArea)
		{
			double yvalue = 0.0, xvalue = 0.0;
			double sqr2pi = Math.Sqrt(2.0 * Math.PI);
			for (int i = 0; i < 100; i++)
			{
				// There are 100 points starting at mean - 5 sd, with a step of sd / 10, so the
				// last one is at mean + 4.9 sd; for mean 10 and sd 2, x runs from 0 to 19.8 in
				// steps of 0.2.
				xvalue = mean - 5.0 * stddev + i * (5.0 * stddev) / 50.0;
				yvalue = Math.Exp(-0.5 * Math.Pow((xvalue - mean) / stddev, 2)) * (1.0 / (stddev * sqr2pi));
				histo.Data.CurveValues.Add(new CurvePoint()
				{
					X = xvalue,
					Y = histoArea * yvalue
				});
			}
		}

		private static void drawNNCurve(ChartFamily family, Histogram histo, int distCT)
		{
			double nonNormalDistributionArea = 0;

			if (family.IsStatDbl(0, VStatItem.NonNormalArea, ref nonNormalDistributionArea) && nonNormalDistributionArea != 0)
			{

				// A zero bar width falls back to 1 so that the scale factor is not zero.
				double inc = histo.Data.BarWidth;
				if (inc == 0)
					inc = 1.0;
				double good = 0;
				family.IsStatDbl(0, VStatItem.GoodValues, ref good);

				// konstant rescales the non-normal density from its own area to GoodValues times
				// the bar width, the same area the bars cover.
				double konstant = good * inc / nonNormalDistributionArea;
				double meanOffset = 0.0;
				family.IsStatDbl(0, VStatItem.Mean, ref meanOffset);
				lsubDraw_LG(konstant, meanOffset, family, histo, distCT);
			}
		}

		private static void lsubDraw_LG(double konstant, double meanOffset, ChartFamily family, Histogram histo, int distCT)
		{

			// This function draws a curve for non-normal distributions.  It scales the curve height
			// by the proper height ratio
			//
			// Note:  mult factor----Our stuff is normalized
			//          - konstant -- it is some sort of a ratio
			int numPoints = 100;

			double delx = 0.0;
			double x = 0.0;
			double A1 = 0.0, A2 = 0.0, sum = 0.0;
			family.IsStatDbl(0, VStatItem.A1, ref A1);
			family.IsStatDbl(0, VStatItem.A2, ref A2);

			// The curve opens at zero height at A1 and closes at zero height at A2, both shifted
			// by the mean.
			histo.Data.CurveValues.Add(new CurvePoint()
			{
				X = A1 + meanOffset,
				Y = 0
			});

			if (distCT == 4 || distCT == 9)
			{
				// Codes 4 and 9 are drawn as a flat top of height konstant * area / (A2 - A1)
				// between A1 and A2; if A2 equals A1, only the two zero-height end points are
				// added.
				if (A2 - A1 != 0)
				{
					family.IsStatDbl(0, VStatItem.NonNormalArea, ref sum);

					histo.Data.CurveValues.Add(new CurvePoint()
					{
						X = A1 + meanOffset,
						Y = (konstant * sum) / (A2 - A1)
					});
					histo.Data.CurveValues.Add(new CurvePoint()
					{
						X = A2 + meanOffset,
						Y = (konstant * sum) / (A2 - A1)
					});
				}
			}
			else
			{
				delx = (A2 - A1) / ((double)numPoints + 1);
				// delx splits A1..A2 into 101 steps, and the 99 interior points run from A1 + delx
				// to A1 + 99 * delx.
				for (int i = 0; i < numPoints - 1; i++)
				{
					x = A1 + ((i + 1) * delx);
					histo.Data.CurveValues.Add(new CurvePoint()
					{
						X = x + meanOffset,
						Y = konstant * family.tw(0, x)
					});
				}
			}
			histo.Data.CurveValues.Add(new CurvePoint()
			{
				X = A2 + meanOffset,
				Y = 0
			});
		}

		private static int maxCells(int numPoints)
		{
			int maxCells = 0;
			// Fewer than 3 points gives 4 cells; up to 224 points gives 4 * round(sqrt(n) + 0.5),
			// for example 40 for n = 100 under round-half-to-even; larger data sets are capped at
			// 60.
			if (numPoints < 3)
			{
				maxCells = 4;
			}
			else if (numPoints < 225)
			{
				maxCells = System.Convert.ToInt32(4.0 * (Math.Round(Math.Sqrt(numPoints) + 0.5)));
			}
			else
			{
				maxCells = 60;
			}
			return maxCells;
		}

		private static void ScaleHisto(ref double minData, ref double maxData, ref double xInc, ref int numCells, ChartFamily family, Histogram histo, int distCT)
		{

			// This function performs the data axis scaling for charts like histogram, potential capability, bar chart, and like, custom valued charts.
			//   maxData: largest value on the "measured" axis.
			//   minData: smallest data value.
			//      xInc: spacing between cells on the measured axis.
			//  numCells: number of cells on the measured axis.
			//Small bulletproofing added to make mmm = float.MaxValue OR -float.MaxValue impossible
			double value = 0;
			// Starting at the opposite extremes lets each Math.Min and Math.Max below adopt the
			// first real value.
			minData = double.MaxValue;
			maxData = double.MinValue;

			double stddev = 0;
			bool Mminus4sdSuccess = double.TryParse(family.StatValue(0, VStatItem.StdDeviationSSD).ToString(), out stddev);
			double mean = 0;
			bool Mplus4sdSuccess = double.TryParse(family.StatValue(0, VStatItem.Mean).ToString(), out mean);

			// Normal data reserves mean ± 4 sd; other distributions reserve ± 3 sd, and add
			// MeanMinus4SD and MeanPlus4SD further down.
			if (distCT == 1)
			{
				if (Mminus4sdSuccess && Mplus4sdSuccess)
				{
					minData = Math.Min(minData, mean - 4 * stddev);
					maxData = Math.Max(maxData, mean + 4 * stddev);
				}
			}
			else
			{
				if (Mminus4sdSuccess && Mplus4sdSuccess)
				{
					minData = Math.Min(minData, mean - 3 * stddev);
					maxData = Math.Max(maxData, mean + 3 * stddev);
				}
			}

			if (family.IsStatDbl(0, VStatItem.MinimumValue, ref value))
			{
				minData = Math.Min(minData, (double)value);
			}
			if (family.IsStatDbl(0, VStatItem.MaximumValue, ref value))
			{
				maxData = Math.Max(maxData, (double)value);
			}

			if (histo.Data.Limits.Control.CanDrawLowerLine)
			{
				minData = Math.Min(minData, (double)histo.Data.Limits.Control.Lower);
			}
			if (histo.Data.Limits.Control.CanDrawUpperLine)
			{
				maxData = Math.Max(maxData, (double)histo.Data.Limits.Control.Upper);
			}
			// Gate, individual and spec limits feed both bounds, so a lower limit lying above all
			// the data still widens the maximum.
			if (histo.Data.Limits.Gate.CanDrawLowerLine)
			{
				minData = Math.Min(minData, (double)histo.Data.Limits.Gate.Lower);
				maxData = Math.Max(maxData, (double)histo.Data.Limits.Gate.Lower);
			}
			if (histo.Data.Limits.IndLimit.CanDrawLowerLine)
			{
				minData = Math.Min(minData, (double)histo.Data.Limits.IndLimit.Lower);
				maxData = Math.Max(maxData, (double)histo.Data.Limits.IndLimit.Lower);
			}
			if (histo.Data.Limits.Spec.CanDrawLowerLine)
			{
				minData = Math.Min(minData, (double)histo.Data.Limits.Spec.Lower);
				maxData = Math.Max(maxData, (double)histo.Data.Limits.Spec.Lower);
			}
			if (histo.Data.Limits.Gate.CanDrawUpperLine)
			{
				minData = Math.Min(minData, (double)histo.Data.Limits.Gate.Upper);
				maxData = Math.Max(maxData, (double)histo.Data.Limits.Gate.Upper);
			}
			if (histo.Data.Limits.IndLimit.CanDrawUpperLine)
			{
				minData = Math.Min(minData, (double)histo.Data.Limits.IndLimit.Upper);
				maxData = Math.Max(maxData, (double)histo.Data.Limits.IndLimit.Upper);
			}
			if (histo.Data.Limits.Spec.CanDrawUpperLine)
			{
				minData = Math.Min(minData, (double)histo.Data.Limits.Spec.Upper);
				maxData = Math.Max(maxData, (double)histo.Data.Limits.Spec.Upper);
			}

			switch (distCT)
			{
				case 4:
				case 7:
				case 8:
				case 9:
					if (family.IsStatDbl(0, VStatItem.MeanMinus4SD, ref value))
					{
						minData = Math.Min(minData, (double)value);
					}
					if (family.IsStatDbl(0, VStatItem.MeanPlus4SD, ref value))
					{
						maxData = Math.Max(maxData, (double)value);
					}
					break;
				default:
					break;
			}
			// If no bound was found at all, the axis falls back to 0..1.
			if (minData == double.MaxValue || maxData == double.MinValue)
			{
				minData = 0.0;
				maxData = 1.0;
			}
			if (Object.Equals(minData, maxData))
			{
				// When min equals max, the range would be zero, so the single value sets the
				// increment; a value of 0 gives an increment of 1.
				xInc = lfnInc(maxData / System.Convert.ToDouble(numCells));
			}
			else
			{
				xInc = lfnInc((maxData - minData) / System.Convert.ToDouble(numCells));
			}

			// minData snaps down to a multiple of xInc; for example, min 3.2 and max 9.7 with 31
			// cells give an increment of 0.5, a start of 3.0, 14 cells and an end of 10.0.
			minData = minData / xInc;
			minData = Math.Floor(minData) * xInc;
			minData = Math.Round(minData, 12);
			numCells = 1;
			double coor = minData + xInc;
			// The xInc / 1000 tolerance stops float drift from adding an extra cell when the last
			// edge falls almost on maxData.
			while (maxData - coor > xInc / 1000)
			{
				coor += xInc;
				numCells++;
			}
			maxData = Math.Round(coor, 12);
			if (double.IsNaN(minData) || double.IsNaN(maxData))
			{
				minData = 0;
				maxData = 1;
			}
		}

		/// <summary>
		/// Rounds a step up to 1, 2, 5 or 10 times its power of ten; for example, 0.2097 gives 0.5,
		/// and NaN gives 1.
		/// </summary>
		private static double lfnInc(double rVal)
		{
			if (double.IsNaN(rVal))
			{
				return 1.0;
			}
			string outVal = rVal.ToString("0.00000E+000");  // should give us form like "1.23456E+004"
			int splitOn = outVal.IndexOf("E");
			double number = System.Convert.ToDouble(outVal.Substring(0, splitOn));
			//number = the bit before the "E+"
			if (number > 5.0)
			{
				number = 10.0;
			}
			else if (number > 2.0)
			{
				number = 5.0;
			}
			else if (number > 1.0)
			{
				number = 2.0;
			}
			else
			{
				number = 1.0;
			}
			//now number = one of {10,5,2,1}
			outVal = number.ToString() + HSIStrings.Right(outVal, outVal.Length - splitOn);
			//but increased slightly, and same power of ten.
			//e.g. 1.23456E+004 -> 2.0E+004
			return System.Convert.ToDouble(outVal);
		}
	}
}

/*
 * Turns per-population statistic dictionaries and raw samples into normalized plot columns, then
 * draws each population as a sideways distribution curve, a box, a recentered box or a
 * box-whisker. Callers add populations with AddPopulation, call AutoBWChart to rebuild the three
 * group datasets, the scatter dataset and the per-slot draw flags, and then let Draw render them.
 * Every value is mapped by normalizeData so that a population's lower and upper limits land at -1
 * and 1. Column 0 and the last column are padding, so population i always lives in column i+1 and
 * in drawArray[i+1].
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using JalleRio;

namespace SelroVo
{
	/// <summary>
	/// A box, box-whisker or distribution curve plot of normalized populations
	/// </summary>
	public class DRANERELBoxWhiskerPlot : GroupPlot
	{
		/// <summary>
		/// Parallel lists: entry i holds the raw samples of population i, and the same entry in
		/// bwDictArray holds its statistics keyed by VStatItem. Add and remove keep both lists in
		/// step.
		/// </summary>
		private ArrayList populationArray = new ArrayList();
		private ArrayList bwDictArray = new ArrayList();
		/// <summary>
		/// One string flag per column of the group datasets, with a "False" slot at each end. Box
		/// drawing uses only "True" slots. Curve drawing skips "False" and sends "Nonnormal" slots
		/// to the non-normal path.
		/// </summary>
		private ArrayList drawArray = new ArrayList();

		/// <summary>
		/// Handed to the scatter plot in AutoBWChart as its attributes, so sample points are styled
		/// apart from the boxes.
		/// </summary>
		private ChartAttribute symbolAttributes = new ChartAttribute(Color.Black);

		internal int scatterPlotSymbol = 12;
		internal int bwFormat = 0;
		internal SimpleDataset scatterPlotDataset = new SimpleDataset();
		internal SimpleScatterPlot scatterPlot = null;
		internal int	outlierToolTipFormat = 4;
		/// <summary>
		/// Set at the end of AutoBWChart and cleared by Copy, since a copy has not rebuilt its
		/// datasets.
		/// </summary>
		internal bool	processedBW = false;

		/// <summary>
		/// With this set, box layouts use Median for the middle line, but only when Distribution
		/// parses to a value other than 1. Otherwise they use Mean.
		/// </summary>
		internal bool	useMedian = false;

		/// <summary>
		/// 0 selects curves, 1 plain boxes, 2 recentered boxes, and any other value box-whiskers.
		/// Draw routes 0 to the curve drawer and every other value to the box drawer.
		/// </summary>
		internal int	graphType = 0;
		internal bool	drawNumericValues = false;
		/// <summary>
		/// Raw, unnormalized values in the same rows and columns as groupDataset. The box drawer
		/// prints them as labels and skips cells holding rBadDataValue.
		/// </summary>
		internal GroupDataset unnormalizedGroupDataset = null;

		/// <summary>
		/// Nine rows per column. Normal curves use rows 1 (width) and 3 (step). Non-normal slots
		/// store their raw shape parameters in all nine rows.
		/// </summary>
		internal GroupDataset nonnormalGroupDataset = null;

		public DRANERELBoxWhiskerPlot()
		{
			InitDefaults();
		}

		/// <summary>
		/// Clears all three lists. The group datasets keep their old columns until AutoBWChart runs
		/// again.
		/// </summary>
		public void ResetPopulations()
		{
			populationArray.Clear();
			bwDictArray.Clear();
			drawArray.Clear();
		}
		/// <summary>
		/// Appends to both parallel lists. No datasets are rebuilt until AutoBWChart is called.
		/// </summary>
		public void AddPopulation(Dictionary<int, string> bw, DoubleArray pop)
		{
			populationArray.Add(pop);
			bwDictArray.Add(bw);
		}

		/// <summary>
		/// Removes the last population from both lists. On an empty list RemoveAt(-1) throws
		/// ArgumentOutOfRangeException. drawArray is left unchanged.
		/// </summary>
		public int RemovePopulation()
		{
			int len = this.populationArray.Count;
			this.populationArray.RemoveAt(len-1);
			this.bwDictArray.RemoveAt(len-1);
			return populationArray.Count;
		}

		public int RemovePopulationAt(int el)
		{
			this.populationArray.RemoveAt(el);
			this.bwDictArray.RemoveAt(el);
			// The draw flag for population el sits at el+1 because of the leading padding slot.
			// The guard skips removal when that slot does not exist.
			if (this.drawArray.Count > el+1)
				this.drawArray.RemoveAt(el+1);
			return populationArray.Count;
		}

		/// <summary>
		/// Maps rawData linearly so that pdLo goes to -1, the midpoint to 0 and pdHi to 1. Values
		/// outside the range go past ±1. Example with pdLo 10 and pdHi 20: center 15, so 17.5 gives
		/// 2.5/5 = 0.5, and 12 gives 3/(10-15) = -0.6.
		/// </summary>
		private double normalizeData(double rawData, double pdLo, double pdHi)
		{
			double center = (pdHi+pdLo)/2;

			if (rawData == center)
				return 0.0;
			else if (rawData > center)
			{
				// pdHi equals center only when pdLo equals pdHi. In that case every value maps to
				// 0 instead of dividing by zero.
				if (pdHi == center)
					return 0.0;
				else
					return (rawData-center)/(pdHi-center);
			}
			else
			{
				if (pdLo == center)
					return 0.0;
				else
					return (center-rawData)/(pdLo-center);
			}
		}

		/// <summary>
		/// Rebuilds everything derived from the populations. For each population with both limit
		/// keys, it adds its samples as scatter points at x = i+1 and fills column i+1 through the
		/// setter chosen by gt. It then wraps the three arrays in group datasets that share one x
		/// array, and configures the scatter plot.
		/// </summary>
		public void AutoBWChart(int gt)
		{
			graphType = gt;

			int popCount = populationArray.Count;
			// Rows are statistic slots and columns are populations plus one padding column at each
			// end. Cells that no setter writes stay 0.
			double[,] groupArray = new double[5,popCount+2];
			double[,] unGroupArray = new double[5,popCount+2];
			double[,] nonnormalArray = new double[9,popCount+2];

			double[] xarray = new double[popCount+2];

			// Drops points from the previous run, because points are only appended below.
			this.scatterPlotDataset.Resize(0);

			this.drawArray = new ArrayList(popCount+2);
			// Leading padding slot that matches column 0.
			drawArray.Add("False");
			for (int i = 0; i < popCount; i++)
			{
				xarray[i] = i;
				Dictionary<int, string> bw = (Dictionary<int, string>)bwDictArray[i];

				// Without both limits the population cannot be normalized. It keeps an all-zero
				// column and a "False" flag, but its x value is still set.
				if (!bw.ContainsKey((int)VStatItem.Std_INDLS) || !bw.ContainsKey((int)VStatItem.Std_INDUS))
				{
					drawArray.Add("False");
					continue;
				}
				drawArray.Add("True");

				double pdLo, pdHi;

				// A value that does not parse leaves the limit at 0, because TryParse sets its out
				// value to 0 on failure.
				double.TryParse(bw[(int)VStatItem.Std_INDLS], out pdLo);
				double.TryParse(bw[(int)VStatItem.Std_INDUS], out pdHi);

				// plot out the datapoints as a simple scatter plot on the index
				DoubleArray pop = (DoubleArray)populationArray[i];
				// The scatter x of i+1 matches the group column that holds this population.
				for (int j = 0; j < pop.Length; j++)
					scatterPlotDataset.AddDataPoint(i+1, normalizeData(pop[j], pdLo, pdHi));

				// draw the range graphics

				if (graphType == 0)
				{
					setHistoCurve(groupArray,nonnormalArray,i,bw,pdLo,pdHi);
				}
				else if (graphType == 1)
				{
					setBox(groupArray,unGroupArray,i,bw,pdLo,pdHi);
				}
				else if (graphType == 2)
				{
					setCenteredBox(groupArray,unGroupArray,i,bw,pdLo,pdHi);
				}
				else
				{
					setBoxWhisker(groupArray,unGroupArray,i,bw,pdLo,pdHi);
				}
			}
			// kludge to make the plotline an index element
			xarray[popCount] = popCount;
			// The trailing padding column sits half a step past the last population.
			xarray[popCount+1] = popCount + 0.5;
			drawArray.Add("False");

			// All three datasets share xarray, so a column index means the same population in
			// each, and the drawers can index them with one clipped index.
			GroupDataset dataset = new GroupDataset("bw",xarray,groupArray);
			this.groupDataset = dataset;
			GroupDataset unnormalizedDataset = new GroupDataset("ubw",xarray,unGroupArray);
			this.unnormalizedGroupDataset = unnormalizedDataset;
			GroupDataset nonnormalDataset = new GroupDataset("nnbw",xarray,nonnormalArray);
			this.nonnormalGroupDataset = nonnormalDataset;
			if (scatterPlotDataset != null)
			{
				// scatterPlot is only created by the constructors that take a transform; without it
				// the points are not handed on.
				if (this.scatterPlotDataset.NumberDatapoints > 0 && this.scatterPlot != null)
				{
					this.scatterPlot.SetDataset(scatterPlotDataset);
					this.scatterPlot.ScatterPlotSymbol = this.scatterPlotSymbol;
					this.scatterPlot.ChartObjAttributes = this.symbolAttributes;
					scatterPlot.barDatapointLabelPosition = this.barDatapointLabelPosition;
					scatterPlot.PlotLabelTemplate = this.PlotLabelTemplate;
					scatterPlot.segmentAttributesArrayList = null;
				}
			}
			processedBW = true;
		}
		/// <summary>
		/// Fills the curve layout for one population. It first tries the non-normal parameters when
		/// Distribution parses to a value other than 1, and falls back to a normal curve built from
		/// the good-value range, Mean and StdDeviationSSD.
		/// </summary>
		private void setHistoCurve(double[,] groupArray, double[,] nonnormalArray, int idx, Dictionary<int, string> bw, double pdLo, double pdHi)
		{
			int dist;

			// If setNNHistoCurve fails it has already set the flag to "NormalNoMean", and the
			// normal path below keeps that flag.
			if (bw.ContainsKey((int)VStatItem.Distribution) && int.TryParse(bw[(int)VStatItem.Distribution], out dist) && dist != 1)
			{
				if (this.setNNHistoCurve(groupArray,nonnormalArray,idx,bw,pdLo,pdHi, dist))
				{
					return;
				}
			}

			double lowPoint,midPoint,highPoint,stdDev;
			if (bw.ContainsKey((int)VStatItem.MaximumGoodValue) && bw.ContainsKey((int)VStatItem.MinimumGoodValue) && bw.ContainsKey((int)VStatItem.Mean) && bw.ContainsKey((int)VStatItem.StdDeviationSSD))
			{
				if (!double.TryParse(bw[(int)VStatItem.MaximumGoodValue], out highPoint) ||
					!double.TryParse(bw[(int)VStatItem.MinimumGoodValue], out lowPoint) ||
					!double.TryParse(bw[(int)VStatItem.Mean], out midPoint) ||
					!double.TryParse(bw[(int)VStatItem.StdDeviationSSD], out stdDev))
				{
					// A missing or unparsable value hides this slot in every drawing mode,
					// overwriting any flag set earlier.
					drawArray[idx+1] = "False";
					return;
				}
			}
			else
			{
				drawArray[idx+1] = "False";
				return;
			}
			// Rows 0, 2 and 4 hold the normalized minimum, mean and maximum that the curve drawer
			// walks between.
			double normedLo = normalizeData(lowPoint,pdLo,pdHi);
			double normedHi = normalizeData(highPoint,pdLo,pdHi);

			groupArray[0,idx+1] = normedLo;						// arithMin
			groupArray[2,idx+1] = normalizeData(midPoint,pdLo,pdHi);	// arithMean
			groupArray[4,idx+1] = normedHi;						// arithMax

			// Gives about 100 drawing steps from min to max. Example: normalized -0.6 to 0.6 gives
			// a step of 0.012.
			nonnormalArray[3,idx+1] = (normedHi-normedLo)/100.0;		// step
			// Rescales the raw standard deviation into normalized units. Example with limits 10
			// and 20, good range 12 to 18 and stdDev 1.5: 1.2 × 1.5 / 6 = 0.3.
			nonnormalArray[1,idx+1] = (normedHi-normedLo)*stdDev/(highPoint-lowPoint);	// curve width
			if ((string)this.drawArray[idx+1] != "NormalNoMean")
			{
				drawArray[idx+1] = "Normal";
			}
		}
		/// <summary>
		/// Fills the non-normal layout and returns true, or sets "NormalNoMean" and returns false
		/// so the caller falls back to the normal curve.
		/// </summary>
		private bool setNNHistoCurve(double[,] groupArray, double[,] nonnormalArray, int idx, Dictionary<int, string> bw, double pdLo, double pdHi, int dist)
		{
			/* for any non-normal set of parameters to be valid, we must have the following:
				A1
				A2
				M1
				M2
				Mean
				NonNormalArea

				otherwise the normal distribution should be used.
			 */

			if (!bw.ContainsKey((int)VStatItem.A1) ||
				!bw.ContainsKey((int)VStatItem.A2) ||
				!bw.ContainsKey((int)VStatItem.M1) ||
				!bw.ContainsKey((int)VStatItem.M2) ||
				!bw.ContainsKey((int)VStatItem.Mean) ||
				!bw.ContainsKey((int)VStatItem.NonNormalArea))
			{
				drawArray[idx+1] = "NormalNoMean"; // indicates cannot/does not want to draw curve wihout mean
				return false;
			}

			double midPoint;
			double meanPtr, stdPtr, pdMean;
			double adminLo, adminHi;
			double adminMin, adminMax;

			adminLo = adminHi = adminMin = adminMax = 0;

			// These four values must parse. M1 and M2 below are present but default to 0 when
			// unparsable.
			if (!double.TryParse(bw[(int)VStatItem.A1], out meanPtr) ||
				!double.TryParse(bw[(int)VStatItem.A2], out stdPtr) ||
				!double.TryParse(bw[(int)VStatItem.Mean], out midPoint) ||
				!double.TryParse(bw[(int)VStatItem.NonNormalArea], out pdMean))
			{
				drawArray[idx+1] = "NormalNoMean";
				return false;
			}
			// This check repeats the key test above, so it always holds here.
			if (bw.ContainsKey((int)VStatItem.M1) && bw.ContainsKey((int)VStatItem.M2))
			{
				double.TryParse(bw[(int)VStatItem.M1], out adminLo);
				double.TryParse(bw[(int)VStatItem.M2], out adminHi);
			}
			if (bw.ContainsKey((int)VStatItem.MinimumGoodValue) && bw.ContainsKey((int)VStatItem.MaximumGoodValue))
			{
				double.TryParse(bw[(int)VStatItem.MinimumGoodValue], out adminMin);
				double.TryParse(bw[(int)VStatItem.MaximumGoodValue], out adminMax);
			}
			// Rows 0–4 here hold min, max, mean, and the two limits. Row 1 is the maximum, unlike
			// the normal layout, which keeps the maximum in row 4.
			groupArray[0,idx+1] = normalizeData(adminMin,pdLo,pdHi);		// arithMin
			groupArray[1,idx+1] = normalizeData(adminMax,pdLo,pdHi);		// arithMax
			groupArray[2,idx+1] = normalizeData(midPoint,pdLo,pdHi);		// arithMean
			// The limits normalize to -1 and 1, or both to 0 when pdLo equals pdHi.
			groupArray[3,idx+1] = normalizeData(pdLo,pdLo,pdHi);			// pdMin
			groupArray[4,idx+1] = normalizeData(pdHi,pdLo,pdHi);			// pdMax

			// These are raw, not normalized. drawDRANERELCurveNN reads rows 0 and 1 as the curve
			// span and rows 7 and 8 as shape exponents.
			nonnormalArray[0,idx+1] = meanPtr;
			nonnormalArray[1,idx+1] = stdPtr;
			nonnormalArray[2,idx+1] = midPoint;
			nonnormalArray[3,idx+1] = pdLo;
			nonnormalArray[4,idx+1] = pdHi;
			nonnormalArray[5,idx+1] = dist;
			nonnormalArray[6,idx+1] = pdMean;
			nonnormalArray[7,idx+1] = adminLo;
			nonnormalArray[8,idx+1] = adminHi;

			// Routes this slot to drawDRANERELCurveNN during curve drawing.
			drawArray[idx+1] = "Nonnormal";

			return true;
		}
	/// <summary>
	/// Keeps the width of the good range but recenters it on the midpoint of the limits. Example:
	/// limits 10 and 20 give a center of 15. A good range of 12 to 16 gives ao = 2, so the box
	/// spans 13 to 17.
	/// </summary>
	private void setCenteredBox(double[,] groupArray, double[,] unGroupArray, int idx, Dictionary<int, string> bw, double pdLo, double pdHi)
		{
			int dist;
			double pdCenter = pdLo + (pdHi-pdLo)/2;

			double arithMin,arithMax;

			if (bw.ContainsKey((int)VStatItem.MaximumGoodValue) && bw.ContainsKey((int)VStatItem.MinimumGoodValue))
			{
				double.TryParse(bw[(int)VStatItem.MaximumGoodValue], out arithMax);
				double.TryParse(bw[(int)VStatItem.MinimumGoodValue], out arithMin);
			}
			else
			{
				// Without both good-value keys the column stays all zeros, while the flag remains
				// "True".
				return;
			}
			double ao = (arithMax - arithMin)/2;

			groupArray[0,idx+1] = normalizeData(pdCenter+ao,pdLo,pdHi);				// center line
			// Rows 0 and 1 are equal, so the upper whisker has zero length. Row 2 keeps this value
			// unless a middle value is found below.
			groupArray[1,idx+1] = groupArray[0,idx+1];
			groupArray[2,idx+1] = groupArray[1,idx+1];	// median line

			unGroupArray[0,idx+1] = pdCenter+ao;
			// rBadDataValue keeps the box drawer from printing the same raw value twice for rows
			// that only duplicate another row.
			unGroupArray[1,idx+1] = rBadDataValue;
			unGroupArray[2,idx+1] = rBadDataValue;

			double median = rBadDataValue;
			// If the Median branch is chosen but its key is missing, median stays rBadDataValue
			// and the middle line stays at the top.
			if (useMedian && bw.ContainsKey((int)VStatItem.Distribution) && int.TryParse(bw[(int)VStatItem.Distribution], out dist) && dist != 1)
			{
				if (bw.ContainsKey((int)VStatItem.Median))
				{
					double.TryParse(bw[(int)VStatItem.Median], out median);
				}
			}
			else
			{
				if (bw.ContainsKey((int)VStatItem.Mean))
				{
					double.TryParse(bw[(int)VStatItem.Mean], out median);
				}
			}
			if (median != rBadDataValue)
			{
				// Keeps the middle value's distance from the maximum. In the example above, a mean
				// of 15 becomes 17 - (16 - 15) = 16, which normalizes to 0.2.
				median = pdCenter + ao - (arithMax - median);
				groupArray[2,idx+1] = normalizeData(median,pdLo,pdHi);
				unGroupArray[2,idx+1] = median;
			}

			groupArray[3,idx+1] = normalizeData(pdCenter-ao,pdLo,pdHi);			// center line
			groupArray[4,idx+1] = groupArray[3,idx+1];

			unGroupArray[3,idx+1] = rBadDataValue;
			unGroupArray[4,idx+1] = pdCenter-ao;
		}
		/// <summary>
		/// Plain box: rows 0 and 1 are the maximum good value, row 2 is the median or mean, and
		/// rows 3 and 4 are the minimum. The whiskers therefore collapse onto the box edges.
		/// Missing keys leave their rows at 0.
		/// </summary>
		private void setBox(double[,] groupArray, double[,] unGroupArray, int idx, Dictionary<int, string> bw, double pdLo, double pdHi)
		{
			double arithMax;

			if (bw.ContainsKey((int)VStatItem.MaximumGoodValue))
			{
				double.TryParse(bw[(int)VStatItem.MaximumGoodValue], out arithMax);
				groupArray[0,idx+1] = normalizeData(arithMax,pdLo,pdHi);
				// Provisional middle line at the top, overwritten below when a mean or median is
				// available.
				groupArray[1,idx+1] = groupArray[0,idx+1];	// median line
				unGroupArray[0,idx+1] = arithMax;
				unGroupArray[1,idx+1] = rBadDataValue;
			}

			int dist;
			if (useMedian && bw.ContainsKey((int)VStatItem.Distribution) && int.TryParse(bw[(int)VStatItem.Distribution], out dist) && dist != 1)
			{
				if (bw.ContainsKey((int)VStatItem.Median))
				{
					double.TryParse(bw[(int)VStatItem.Median], out arithMax);
					groupArray[2,idx+1] = normalizeData(arithMax,pdLo,pdHi);
					unGroupArray[2,idx+1] = arithMax;
				}
			}
			else
			{
				if (bw.ContainsKey((int)VStatItem.Mean))
				{
					double.TryParse(bw[(int)VStatItem.Mean], out arithMax);
					groupArray[2,idx+1] = normalizeData(arithMax,pdLo,pdHi);
					unGroupArray[2,idx+1] = arithMax;
				}
			}

			if (bw.ContainsKey((int)VStatItem.MinimumGoodValue))
			{
				double.TryParse(bw[(int)VStatItem.MinimumGoodValue], out arithMax);
				groupArray[3,idx+1] = normalizeData(arithMax,pdLo,pdHi);
				groupArray[4,idx+1] = groupArray[3,idx+1];
				unGroupArray[3,idx+1] = arithMax;
				// The duplicated bottom row gets rBadDataValue in the raw copy so only one label
				// is printed for it.
				unGroupArray[4,idx+1] = rBadDataValue;
			}
		}
		/// <summary>
		/// Box-whisker: rows run from Mean+3SD, the third quartile, the median and the first
		/// quartile down to Mean-3SD, all normalized. Missing keys leave 0.
		/// </summary>
		private void setBoxWhisker(double[,] groupArray, double[,] unGroupArray, int idx, Dictionary<int, string> bw, double pdLo, double pdHi)
		{
			double arithMax;

			// Without Mean+3SD the whisker end falls back to the median, so the whisker runs from
			// the median to the box edge.
			if (bw.ContainsKey((int)VStatItem.MeanPlus3SD))
			{
				double.TryParse(bw[(int)VStatItem.MeanPlus3SD], out arithMax);
				groupArray[0,idx+1] = normalizeData(arithMax,pdLo,pdHi);
				unGroupArray[0,idx+1] = arithMax;
			}
			else
			{
				if (bw.ContainsKey((int)VStatItem.Median))
				{
					double.TryParse(bw[(int)VStatItem.Median], out arithMax);
					groupArray[0,idx+1] = normalizeData(arithMax,pdLo,pdHi);
					unGroupArray[0,idx+1] = arithMax;
				}
			}

			if (bw.ContainsKey((int)VStatItem.ThirdQuartile))
			{
				double.TryParse(bw[(int)VStatItem.ThirdQuartile], out arithMax);
				groupArray[1,idx+1] = normalizeData(arithMax,pdLo,pdHi);
				unGroupArray[1,idx+1] = arithMax;
			}

			if (bw.ContainsKey((int)VStatItem.Median))
			{
				double.TryParse(bw[(int)VStatItem.Median], out arithMax);
				groupArray[2,idx+1] = normalizeData(arithMax,pdLo,pdHi);
				unGroupArray[2,idx+1] = arithMax;
			}

			if (bw.ContainsKey((int)VStatItem.FirstQuartile))
			{
				double.TryParse(bw[(int)VStatItem.FirstQuartile], out arithMax);
				groupArray[3,idx+1] = normalizeData(arithMax,pdLo,pdHi);
				unGroupArray[3,idx+1] = arithMax;
			}

			if (bw.ContainsKey((int)VStatItem.MeanMinus3SD))
			{
				double.TryParse(bw[(int)VStatItem.MeanMinus3SD], out arithMax);
				groupArray[4,idx+1] = normalizeData(arithMax,pdLo,pdHi);
				unGroupArray[4,idx+1] = arithMax;
			}
			else
			{
				if (bw.ContainsKey((int)VStatItem.Median))
				{
					double.TryParse(bw[(int)VStatItem.Median], out arithMax);
					groupArray[4,idx+1] = normalizeData(arithMax,pdLo,pdHi);
					unGroupArray[4,idx+1] = arithMax;
				}
			}
		}

		public override int ErrorCheck(int nerror)
		{
			int ndr = 0;

			ndr = base.ErrorCheck(nerror);

			return ndr;
		}

		private void InitDefaults()
		{
			chartObjType = 28;
			chartObjClipping = 2;
			moveableType = 2;
			barDatapointLabelPosition = 6;
		}

		/// <summary>
		/// Copies the base state and this plot's settings. ArrayList.Clone is shallow, so the copy
		/// shares the population arrays and dictionaries with source, and the two extra group
		/// datasets are shared references.
		/// </summary>
		public void Copy(DRANERELBoxWhiskerPlot source)
		{
			if (source != null)
			{
				base.Copy(source);
				if (source.symbolAttributes != null)				symbolAttributes = (ChartAttribute)source.symbolAttributes.Clone();
				if (source.populationArray != null)				populationArray = (ArrayList)source.populationArray.Clone();
				if (source.bwDictArray != null)					bwDictArray = (ArrayList)source.bwDictArray.Clone();
				if (source.drawArray != null)					drawArray = (ArrayList)source.drawArray.Clone();
				scatterPlotSymbol = source.scatterPlotSymbol;
				bwFormat = source.bwFormat;
				if (source.scatterPlotDataset != null)			scatterPlotDataset = (SimpleDataset)source.scatterPlotDataset.Clone();
				if (source.scatterPlot != null)					scatterPlot = (SimpleScatterPlot)source.scatterPlot.Clone();
				outlierToolTipFormat = source.outlierToolTipFormat;
				graphType = source.graphType;
				useMedian = source.useMedian;
				drawNumericValues = source.drawNumericValues;
				unnormalizedGroupDataset = source.unnormalizedGroupDataset;
				nonnormalGroupDataset = source.nonnormalGroupDataset;
				processedBW = false; // reset because we don't know what it was like on the source!
			}
		}

		/// <summary>
		/// Builds through the default constructor, so the copy has a scatter plot only when source
		/// had one.
		/// </summary>
		public override Object Clone()
		{
			DRANERELBoxWhiskerPlot newObject = new DRANERELBoxWhiskerPlot();
			newObject.Copy(this);
			return newObject;
		}

		/// <summary>
		/// Creates the scatter plot on the same transform. AutoBWChart hands points to it only when
		/// it exists.
		/// </summary>
		public DRANERELBoxWhiskerPlot(PhysicalCoordinates transform)
		{
			InitDefaults();
			this.SetChartObjScale(transform);
			scatterPlot = new SimpleScatterPlot(transform);
		}

		/// <summary>
		/// Like the transform-only constructor, and also sets the bar width and copies attrib into
		/// the plot's own attributes.
		/// </summary>
		public DRANERELBoxWhiskerPlot(PhysicalCoordinates transform, double rwidth, ChartAttribute attrib)
		{
			InitDefaults();
			SetChartObjScale(transform);
			barWidth = rwidth;
			chartObjAttributes.Copy(attrib);
			scatterPlot = new SimpleScatterPlot(transform);
		}

		/// <summary>
		/// Draws one box figure per "True" slot from rows 0–4 of the clipped group dataset. It
		/// draws caps at rows 0 and 4, whiskers to the nearer box edge, a filled box between rows 1
		/// and 3, and a full-width middle line at row 2. It can then print the raw values beside
		/// them.
		/// </summary>
		private void DrawDRANERELBoxWhiskerPlot(Graphics g2, GraphicsPath path)
		{
			double x,x0,halfWidth,yM,yT,yU,yL,yC;
			ChartAttribute tempAttrib = new ChartAttribute(chartObjAttributes);
			scatterPlot.ChartObjScale = ChartObjScale;
			// Clipping may drop leading columns, so i + fastClipOffset maps a displayed index back
			// to its drawArray slot.
			DisplayDataset = this.groupDataset.GetFastClipDataset("",chartObjScale,fastClipMode,0,ref fastClipOffset);
			DoubleArray xra = DisplayDataset.XData;
			DoubleArray2D yca = ((DoubleArray2D)DisplayDataset.YGroupData);

			int maxpoints = DisplayDataset.GetNumberDatapoints();
			halfWidth = barWidth / 2;
			chartObjScale.SetCurrentAttributes(this.chartObjAttributes);

			for (int i = 0; i < maxpoints; i++)
			{
				if (DisplayDataset.CheckValidGroupData(chartObjScale, i) && drawArray.Count > i+fastClipOffset && (string)drawArray[i+fastClipOffset] == "True")
				{
					this.SegmentAttributesSet(i+fastClipOffset);
					// Top whisker end, upper box edge, middle line, lower box edge and bottom
					// whisker end, in that order.
					yT = yca[0][i];
					yU = yca[1][i];
					yM = yca[2][i];
					yL = yca[3][i];
					yC = yca[4][i];

					Pen boxPen = this.chartObjAttributes.GetCurrentPen();

					chartObjScale.SetCurrentAttributes(tempAttrib);
					x = chartObjScale.PhysAddX(xra[i],-halfWidth);
					x0 = chartObjScale.PhysAddX(xra[i],halfWidth);
					// Caps span only the middle third of the bar: from one third in from the left
					// edge to one third in from the right edge.
					chartObjScale.WLineAbs(g2,path,x+barWidth/3,yT,x0-barWidth/3,yT,boxPen,true,false);
					chartObjScale.WLineAbs(g2,path,x+barWidth/3,yC,x0-barWidth/3,yC,boxPen,true,false);
					// Using Max and Min makes each whisker stop at the box edge nearest its end,
					// whichever of rows 1 and 3 is higher.
					chartObjScale.WLineAbs(g2,path,xra[i],yT,xra[i],System.Math.Max(yU,yL),boxPen,true,false);
					chartObjScale.WLineAbs(g2,path,xra[i],yC,xra[i],System.Math.Min(yU,yL),boxPen,true,false);
					chartObjScale.WRectangle(path,x,yU,barWidth,yL-yU);
					chartObjScale.DrawFillPath(g2,path);

					// Resetting after the fill keeps the middle line out of the filled box path.
					path.Reset();
					chartObjScale.WLineAbs(g2,path,x,yM,x0,yM,boxPen,true,false);

					if (drawNumericValues)
					{
						// The raw dataset is clipped the same way, so column i lines up with the
						// normalized values being drawn.
						DoubleArray2D unnormalValues = this.unnormalizedGroupDataset.GetFastClipDataset("",chartObjScale,fastClipMode,0,ref fastClipOffset).YGroupData;
						// CalcShowValueOffsets changes justification and nudge on the label
						// template. Its returned offset is zero for positions 5 and 6, so avgoffx
						// is the bar's x for every label.
						Point2D offset = CalcShowValueOffsets(6);
						double avgoffx = xra[i] + offset.X;

						if (unnormalValues[0,i] != rBadDataValue)
						{
							DrawSimpleDatapointValue(g2, avgoffx, yT, unnormalValues[0,i]);
						}

						if (unnormalValues[3,i] != rBadDataValue)
						{
							DrawSimpleDatapointValue(g2, avgoffx, yL, unnormalValues[3,i]);
						}

						offset = CalcShowValueOffsets(5);
						if (unnormalValues[1,i] != rBadDataValue)
						{
							DrawSimpleDatapointValue(g2, avgoffx, yU, unnormalValues[1,i]);
						}

						if (unnormalValues[2,i] != rBadDataValue)
						{
							DrawSimpleDatapointValue(g2, avgoffx, yM, unnormalValues[2,i]);
						}

						if (unnormalValues[4,i] != rBadDataValue)
						{
							DrawSimpleDatapointValue(g2, avgoffx, yC, unnormalValues[4,i]);
						}
					}
				}
			}
		}
		/// <summary>
		/// Sets label justification and nudge on plotLabelTemplate for a position code, and returns
		/// an extra x offset. Only code 7 gives a nonzero offset, half the bar width. Unknown codes
		/// change nothing.
		/// </summary>
		private Point2D CalcShowValueOffsets(int labelPos)
		{
			Point2D offsetPoint = new Point2D();

			switch (labelPos)
			{
				case 5:
				{
					plotLabelTemplate.XJust = 1;
					plotLabelTemplate.YJust = 2;
					plotLabelTemplate.TextNudge.Y = -2;
					break;
				}

				case 6:
				{
					plotLabelTemplate.XJust = 1;
					plotLabelTemplate.YJust = 0;
					plotLabelTemplate.TextNudge.Y = 2;
					break;
				}

				case 7:
				{
					plotLabelTemplate.XJust = 0;
					plotLabelTemplate.YJust = 1;
					plotLabelTemplate.TextNudge.X = 3;
					offsetPoint.SetLocation(barWidth/2,0);
					break;
				}

				default:
				{
					break;
				}
			}

			return offsetPoint;
		}

		/// <summary>
		/// Registers the scatter plot with the component so its sample points are drawn as their
		/// own chart object.
		/// </summary>
		public override void AddInternalObjects()
		{
			ChartObjComponent.AddChartObject(this.scatterPlot);
		}

		/// <summary>
		/// Stops early when the plot is disabled or the error check reports a problem, then
		/// prepares the plot and dispatches on graphType.
		/// </summary>
		public override void Draw(Graphics g2)
		{
			if (GetChartObjEnable() != 1) return;
			if (ErrorCheck(0) != 0) return;

			PrePlot(g2);

			if (graphType == 0)
			{
				DrawDRANERELCurve(g2, thePath);
			}
			else
			{
				DrawDRANERELBoxWhiskerPlot(g2, thePath);
			}
		}
		/// <summary>
		/// Slots flagged "Nonnormal" go to drawDRANERELCurveNN. "Normal" and "NormalNoMean" are
		/// drawn here, and the mean line is omitted for "NormalNoMean".
		/// </summary>
		private void DrawDRANERELCurve(Graphics g2, GraphicsPath path)
		{
			// Curves lie sideways: the value runs along y and the curve height runs along x from
			// the left edge of the bar.
			double xS,xE,yC;
			ChartAttribute tempAttrib = new ChartAttribute(chartObjAttributes);
			DisplayDataset = groupDataset.GetFastClipDataset("",chartObjScale,fastClipMode,0,ref fastClipOffset);
			DoubleArray xra = DisplayDataset.XData;
			DoubleArray2D yca = DisplayDataset.YGroupData;

			// Clipped with the same parameters as the main dataset, so index i addresses the same
			// column in both.
			GroupDataset nnds = nonnormalGroupDataset.GetFastClipDataset("",chartObjScale,fastClipMode,0,ref fastClipOffset);
			DoubleArray2D highlowa = nnds.YGroupData;

			int maxpoints = DisplayDataset.GetNumberDatapoints();
			// Here yC is half the bar width, not a value row.
			yC = barWidth / 2;
	
			chartObjScale.SetCurrentAttributes(this.chartObjAttributes);

			for (int i = 0; i < maxpoints; i++)
			{
				if (DisplayDataset.CheckValidGroupData(chartObjScale, i) && drawArray.Count > i+fastClipOffset && (string)drawArray[i+fastClipOffset] != "False")
				{
					if ((string)drawArray[i+fastClipOffset] == "Nonnormal")
					{
						this.drawDRANERELCurveNN(g2,path,i);
					}
					else
					{
						this.SegmentAttributesSet(i+fastClipOffset);
						double lowPoint = yca[0,i];		// arithMin
						double stdDev = highlowa[1,i];	// curve width
						double midPoint = yca[2,i];		// arithMean
						double steps = highlowa[3,i];	// step
						double highPoint = yca[4,i];	// arithMax
						chartObjScale.SetCurrentAttributes(tempAttrib);
						xS = chartObjScale.PhysAddX(xra[i],-yC);
						xE = chartObjScale.PhysAddX(xra[i],yC);
						double deltaX = xE - xS;
						double curveFactor = lowPoint;
						Point2D drawPoint = null;
						Point2D last = null;
						// Walks y from the normalized minimum toward the maximum in the stored
						// steps. The loop never runs when the width is 0 or the step is not
						// positive.
						for (;curveFactor < highPoint && stdDev != 0;)
						{
							if (drawPoint != null)
							{
								last = (Point2D)drawPoint.Clone();
							}

							// Gaussian height scaled to the bar width. At the mean exp(0) = 1
							// reaches the right edge. One width away from the mean gives exp(-0.5)
							// ≈ 0.61 of the bar width.
							double pointFactor = (-1)*(System.Math.Pow(((curveFactor-midPoint)/stdDev),2)/2);
							pointFactor = System.Math.Exp(pointFactor) * deltaX;

							drawPoint = new Point2D(pointFactor+xS, curveFactor);
							if (last != null)
							{
								chartObjScale.WLineAbs(path, drawPoint, last);
							}

							curveFactor += steps;
						}

						// Fills the accumulated curve, then resets so the next slot starts a fresh
						// path.
						chartObjScale.DrawFillPath(g2,path);
						path.Reset();

						// don't draw a "horizontal line" in the bar,
						// this is a normal distribution, because there is no mean.
						if ((string)this.drawArray[i+fastClipOffset] != "NormalNoMean")
						{
							drawPoint = new Point2D(xS,midPoint);
							last = new Point2D(xE,midPoint);
							chartObjScale.WLineAbs(path, drawPoint, last);
							chartObjScale.DrawFillPath(g2,path);
							path.Reset();
						}
					}
				}
			}
		}

		/// <summary>
		/// Draws one non-normal slot as an outline. It builds a list of (value, height) points
		/// whose shape depends on the distribution code, normalizes each value against the stored
		/// limits, and offsets each height from the bar's left edge.
		/// </summary>
		private void drawDRANERELCurveNN(Graphics g2,GraphicsPath path, int idx)
		{
			GroupDataset nnds = nonnormalGroupDataset.GetFastClipDataset("",chartObjScale,fastClipMode,0,ref fastClipOffset);
			DoubleArray xra = nnds.XData;
			DoubleArray2D yca = nnds.YGroupData;

			int maxpoints = nnds.GetNumberDatapoints();

			double yC = barWidth / 2;

			int nSteps = 100;
			double xS = chartObjScale.PhysAddX(xra[idx],-yC);
			double xE = chartObjScale.PhysAddX(xra[idx],yC);
			double deltaX = xE - xS;

			double mean = yca[2,idx];		// arithMean
			double maxFactor = 0;
			// Starts as 1/NonNormalArea. For codes 7 and 8 it cancels out in the rescale below. An
			// area of 0 leaves it at 0, which makes that curve flat.
			if (yca[6,idx] != 0)
			{
				maxFactor = 1 / yca[6,idx];	// pdMean
			}
			double lowPoint = yca[0,idx];	// ln_mean
			double highPoint = yca[1,idx];	// ln_std
			double pdHigh = yca[4,idx];		// pd_max

			// dist
			int dist = 0;
			// Row 5 holds the integer code stored as a double, so its text form parses back as an
			// integer.
			if (!int.TryParse((string)yca[5,idx].ToString(), out dist))
			{
				/*
				 * should never fail ... but just in case it does
				 * no error reporting is done and function exits critically
				 */
				return;
			}

			double pdLow = yca[3,idx];		// pd_min
			double adminLo = yca[7,idx];	// ad_min
			double adminHi = yca[8,idx];	// ad_max

			ArrayList ptsX = new ArrayList();		// arrayList

			ArrayList ptsY = new ArrayList();		// arrayList
			double[] xVals = new double[nSteps];
			double[] yVals = new double[nSteps];

			// Every shape starts and ends at zero height at A1 and A2 shifted by the mean.
			ptsX.Add(lowPoint + mean);		// x array
			ptsY.Add(0);		// y array
			// Codes 4 and 9 give a flat top at 0.9 of the bar width between A1 and A2.
			if (dist == 4 || dist == 9)
			{
				if (highPoint - lowPoint != 0)
				{
					ptsX.Add(lowPoint + mean);
					ptsY.Add(.9);
					ptsX.Add(highPoint + mean);
					ptsY.Add(.9);
				}
			}
			else if (dist == 7 || dist == 8)
			{
				// Samples 100 points starting at A1. Dividing the span by 101 means the last
				// sample falls short of A2.
				double step = (highPoint - lowPoint)/(nSteps+1);
				for (int j = 0; j < nSteps; j++)
				{
					xVals[j] = lowPoint + j * step;
					yVals[j] = maxFactor * lfnTW(xVals[j],idx,lowPoint,highPoint,adminLo,adminHi);
				}

				double maxValue = double.MinValue;
				for (int j = 0; j < nSteps; j++)
				{
					if (yVals[j] > maxValue)
					{
						maxValue = yVals[j];
					}
				}
				// Rescales so the tallest sample sits at 1/1.1 ≈ 0.91 of the bar width. An
				// all-zero curve keeps factor 1.
				if (maxValue == 0)
				{
					maxFactor = 1;
				}
				else
				{
					maxFactor = 1 / (maxValue * 1.1);
				}


				for (int j = 0; j < nSteps; j++)
				{
					ptsY.Add(yVals[j] * maxFactor);
					ptsX.Add(xVals[j] + mean);
				}
			}
			else // assume normal
			{
				// Any other code draws a V shape: 0.9 at both ends and 0.45 at the midpoint.
				if (highPoint - lowPoint != 0)
				{
					ptsX.Add(lowPoint + mean);
					ptsY.Add(.9);
					ptsX.Add((highPoint + lowPoint)/2 + mean);
					ptsY.Add(.45);
					ptsX.Add(highPoint + mean);
					ptsY.Add(.9);
				}
			}
			ptsX.Add(highPoint + mean);
			ptsY.Add(0);

			Point2D drawPoint = null;
			Point2D last = null;

			Pen boxPen = this.chartObjAttributes.GetCurrentPen();
			for (int i = 0; i < ptsX.Count;i++)
			{
				if (drawPoint != null)
				{
					last = (Point2D)drawPoint.Clone();
				}

				// ptsY mixes boxed ints (the 0 end points) with boxed doubles. Casting a boxed int
				// to double would throw, so the value goes through its text form.
				string temp1 = ptsY[i].ToString();
				double temp2 = System.Convert.ToDouble(temp1);
				// The normalized value is the y coordinate, and the height fraction moves x across
				// the bar.
				drawPoint = new Point2D(xS + temp2 * deltaX,this.normalizeData((double)ptsX[i], pdLow, pdHigh));
				if (drawPoint != null && last != null)
				{
					chartObjScale.WLineAbs(path, drawPoint, last);
					// Each segment is stroked and reset on its own, so this outline is never
					// filled.
					chartObjScale.DrawPath(g2, boxPen, path);
					path.Reset();
				}
			}
		}
		/// <summary>
		/// Returns (x-A1)^M1 · (A2-x)^M2 strictly inside (A1, A2), and 0 at or outside the ends.
		/// Example: A1 0, A2 4, M1 = M2 = 1, x 1 gives 1 × 3 = 3, with the peak of 4 at x 2.
		/// </summary>
		private double lfnTW(double rInNum, int idx, double A1,double A2,double M1,double M2)
		{
			if (rInNum <= A1 || rInNum >= A2)
			{
				return 0;
			}
			else
			{
				double temp, temp2;
				double v1, v2;
				v1 = rInNum - A1;
				v2 = A2 - rInNum;
				temp = System.Math.Pow(v1,M1);
				temp2 = System.Math.Pow(v2,M2);
				try
				{
					return temp*temp2;
				}
				catch (Exception)
				{
					return 1e300;
				}
			}
		}

		/// <summary>
		/// Hit-tests against the DisplayDataset left by the last draw. Each column's box spans rows
		/// 0 to 4 across the bar width, and the first column whose device rectangle contains the
		/// point wins.
		/// </summary>
		public override Boolean CheckIntersection(Point2D testpoint, NearestPointData np)
		{
			double npDist = 0;
			Rectangle2D boundBox = new Rectangle2D();
			Rectangle2D deviceBox = new Rectangle2D();
			Boolean found = false;

			DoubleArray xvals = DisplayDataset.XData;
			DoubleArray2D yvals = DisplayDataset.YGroupData;
			int numValues = DisplayDataset.GetNumberDatapoints();
			double barsWidth = barWidth;
			double yC = barsWidth / 2;
			// The inverse-transformed point supplies the coordinate used to find the nearest group
			// row.
			Point2D invPoint = chartObjScale.ConvertCoord(1,testpoint,0);

			for (int i =0; i < numValues; i++)
			{
				if (!DisplayDataset.CheckValidGroupData(chartObjScale, i)) continue;
				// The argument order to SetFrameFromDiagonal depends on bar orientation.
				if (barOrient == 0)
					boundBox.SetFrameFromDiagonal(yvals[0][i],chartObjScale.PhysAddX(xvals[i],-yC), yvals[4][i], chartObjScale.PhysAddX(xvals[i],yC));
				else
					boundBox.SetFrameFromDiagonal(chartObjScale.PhysAddX(xvals[i],-yC),yvals[0][i],chartObjScale.PhysAddX(xvals[i],yC), yvals[4][i]);

				chartObjScale.ConvertRect(deviceBox,0,boundBox,1);

				if (deviceBox != null)
				{
					if (deviceBox.Contains((int)testpoint.GetX(),(int)testpoint.GetY()))
					{
						found = true;

						np.nearestPointValid = true;
						np.actualPoint.SetLocation (invPoint);
						np.nearestPointMinDistance = 0;
						np.nearestPointIndex = i;
						if (this.coordinateSwap)
							npDist = invPoint.GetX();
						else
							npDist = invPoint.GetY();
						np.nearestGroupIndex = DisplayDataset.FindNearestGroup(i, npDist);
						np.nearestPoint.SetLocation(DisplayDataset.GetXDataValue(np.nearestPointIndex),DisplayDataset.GetYDataValue(np.nearestGroupIndex,np.nearestPointIndex));
						if (coordinateSwap)
							ChartSupport.SwapCoords (np.nearestPoint);
						// Adds the clip offset back so callers get the unclipped column index.
						np.nearestPointIndex += this.fastClipOffset;
						break;
					}
				}
			}

			return found;
		}

		/// <summary>
		/// Shows as many decimals as the value's default text form has. Example: 12.345 gives
		/// "12.345", with the dot at 2, so 6 - 3 = 3 decimals. Text without a dot gives 0.
		/// </summary>
		public override void DrawSimpleDatapointValue(Graphics g2, double x, double y, double displayvalue1)
		{
			NumericLabel numlabel = GetPlotLabelTemplate();

			string valuestring = displayvalue1.ToString();
			int ndecimal = 0;
			if (valuestring.IndexOf('.') > -1)
			{
				ndecimal = valuestring.Length - (valuestring.IndexOf('.') + 1);
			}
			numlabel.DecimalPos = ndecimal;
			numlabel.SetLocation (x,y);
			numlabel.SetNumericValue(displayvalue1);
			numlabel.Draw(g2);

			// Resets the scale's attributes and clipping after the label is drawn.
			chartObjScale.SetCurrentAttributes(this.chartObjAttributes);
			chartObjScale.SetClippingArea(chartObjClipping);
		}

		public void SetSymbolAttributes(ChartAttribute attrib)
		{
			symbolAttributes.Copy(attrib);
		}

		/// <summary>
		/// Returns a copy, so changes to it do not affect this plot.
		/// </summary>
		public ChartAttribute GetSymbolAttributes()
		{
			ChartAttribute newAttrib = new ChartAttribute(symbolAttributes);
			return newAttrib;
		}

		/// <summary>
		/// The getter returns the live attribute object, while the setter copies into it instead of
		/// replacing it.
		/// </summary>
		public ChartAttribute SymbolAttributes		{ get{return symbolAttributes;}  set {symbolAttributes.Copy(value);} }
		public int ScatterPlotSymbol				{ get{return scatterPlotSymbol;}  set {scatterPlotSymbol = value;} }
		public SimpleDataset ScatterPlotDataset		{ get{return scatterPlotDataset;} }
		public SimpleScatterPlot ScatterPlot		{ get{return scatterPlot;} }
		public int BWFormat							{ get{return (bwFormat);}  set {bwFormat = value;} }
		public int OutlierToolTipFormat				{ get{return (outlierToolTipFormat);}  set {outlierToolTipFormat = value;} }
		public bool UseMedian						{ get{return (useMedian);}  set {useMedian = value;} }
		public bool DrawNumericValues				{ get{return (drawNumericValues);}  set {drawNumericValues = value;} }
	}
}

using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Collections.Generic;
using JalleRio;

namespace SelroVo
{
	/// <summary>
	/// HSIPerformancePlot displays statistics for each population as a
	/// histogram curve, box plot, centered box plot or box-whisker plot, with a scatter plot of the values.
	/// </summary>    
	public class HSIPerformancePlot : GroupPlot
	{
		private ArrayList populationArray = new ArrayList();
		private ArrayList bwDictArray = new ArrayList();
		private ArrayList drawArray = new ArrayList();
		private ChartAttribute symbolAttributes = new ChartAttribute(Color.Black);
		internal int scatterPlotSymbol = 12;
		internal int bwFormat = 0;
		internal SimpleDataset scatterPlotDataset = new SimpleDataset();
		internal SimpleScatterPlot scatterPlot = null;
		internal int outlierToolTipFormat = 4;
		internal bool processedBW = false;
		internal bool useMedian=false;
		internal int graphType = 0;
		internal bool drawNumericValues = false;
		internal GroupDataset nonnormalGroupDataset = null;
		internal double totalMean= double.MaxValue;
		internal int numDec = 0;

		public void ResetPopulations()
		{
			populationArray.Clear();
			bwDictArray.Clear();
			drawArray.Clear();
		}

		public void AddPopulation(Dictionary<int,string> bw, DoubleArray pop)
		{
			populationArray.Add(pop);
			bwDictArray.Add(bw);
		}

		public int RemovePopulation()
		{
			int numbw = populationArray.Count;
			// Throws when no population is present; drawArray is left untouched here.
			populationArray.RemoveAt(numbw - 1);
			bwDictArray.RemoveAt(numbw - 1);
			return populationArray.Count;
		}

		public int RemovePopulationAt(int el)
		{
			populationArray.RemoveAt(el);
			bwDictArray.RemoveAt(el);
			if (drawArray.Count > el + 1)
				drawArray.RemoveAt(el + 1);
			return populationArray.Count;
		}


		public void AutoBWChart(int gt)
		{
			// Each population i is written to column i+1; column 0 and the two trailing columns
			// are padding, so the arrays are numbw+2 wide and drawArray gets a leading and a
			// trailing "False".
			graphType = gt;
			int numbw = populationArray.Count;
			double[,] dArray = new double[5, numbw + 2];
			double[,] dArray2 = new double[9, numbw + 2];
			double[] iArray = new double[numbw + 2];
			scatterPlotDataset.Resize(0);
			// drawArray is rebuilt from scratch on every call; the set* methods below then
			// overwrite entry idx+1 with "Normal", "NormalNoMean", "Nonnormal" or "False" for the
			// histogram mode, while box modes keep "True".
			drawArray=new ArrayList(numbw + 2);
			drawArray.Add("False");
			for (int i = 0; i < numbw; i++)
			{
				iArray[i] = (double)i;
				Dictionary<int,string> dict = (Dictionary<int,string>)bwDictArray[i];
				drawArray.Add ("True");

				DoubleArray pop = (DoubleArray)populationArray[i];
				for(int j=0;j<pop.Length;++j)
					scatterPlotDataset.AddDataPoint((double)(i + 1), pop[j]);
				if (graphType == 0)
					setHistoCurve(dArray, dArray2, i, dict); 
				else if (graphType == 1)
					setBox(dArray, i, dict); 
				else if (graphType == 2)
					setCenteredBox(dArray, i, dict); 
				else
					setBoxWhisker(dArray, i, dict); 
			}

			// The last two x positions carry only padding columns; the half step at numbw+0.5
			// leaves room to the right of the last population.
			iArray[numbw] = (double)numbw;
			iArray[numbw + 1] = (double)numbw + 0.5;
			drawArray.Add("False");			
			GroupDataset groupDataset = new GroupDataset("bw", iArray, dArray);
			this.groupDataset = groupDataset;

			GroupDataset nonnormalGroupDataset = new GroupDataset("nnbw", iArray, dArray2);
			this.nonnormalGroupDataset = nonnormalGroupDataset;


			if (scatterPlotDataset != null)
			{
				// scatterPlot exists only when a constructor taking a PhysicalCoordinates set it up.
				if (scatterPlotDataset.NumberDatapoints > 0 && scatterPlot != null)
				{
					scatterPlot.SetDataset(scatterPlotDataset);
					scatterPlot.ScatterPlotSymbol = scatterPlotSymbol;
					scatterPlot.ChartObjAttributes = symbolAttributes;
					scatterPlot.barDatapointLabelPosition = barDatapointLabelPosition;
					scatterPlot.PlotLabelTemplate = PlotLabelTemplate;
					scatterPlot.segmentAttributesArrayList=null;
				}
			}
			// Copy clears this flag, so a copied plot is marked as needing this method run again.
			processedBW = true;
		}

		/// <summary>
		/// Converts population data to the display values for the histogram curve. A non-normal
		/// distribution is handled by setNNHistoCurve; otherwise the normal curve values are used.
		/// </summary>
		private void setHistoCurve(double[,] groupArray, double[,] nonnormalArray, int idx, Dictionary<int,string> bw)
		{
			int distribution;
			// A distribution value of 1, a missing entry or an unparsable entry all take the
			// normal path below.
			if (bw.ContainsKey(VStatItem.Distribution.GetHashCode()) && int.TryParse(bw[VStatItem.Distribution.GetHashCode()], out distribution) && distribution != 1)
			{
				// On failure setNNHistoCurve marks the entry "NormalNoMean"; the normal path then
				// keeps that mark so the mean line is left out.
				if (setNNHistoCurve(groupArray, nonnormalArray, idx, bw, distribution))
					return;
			}

			if(!bw.ContainsKey(VStatItem.MinimumGoodValue.GetHashCode()) || !bw.ContainsKey(VStatItem.MaximumGoodValue.GetHashCode()) || !bw.ContainsKey(VStatItem.Mean.GetHashCode()) || !bw.ContainsKey(VStatItem.StdDeviationSSD.GetHashCode()))
			{
				drawArray[idx+1] = "False";
				return;
			}

			double mean, std;
			double max, min;

			if(!double.TryParse(bw[VStatItem.MinimumGoodValue.GetHashCode()], out max) ||
				!double.TryParse(bw[VStatItem.MaximumGoodValue.GetHashCode()], out min) ||
				!double.TryParse(bw[VStatItem.Mean.GetHashCode()], out mean) ||
				!double.TryParse(bw[VStatItem.StdDeviationSSD.GetHashCode()], out std))
			{
				drawArray[idx+1] = "False";
				return;
			}

			// Rows 0 and 4 hold the start and end of the curve's y range; DrawHSICurve steps
			// upward from row 0 while below row 4, so nothing is drawn unless row 0 is smaller
			// than row 4.
			groupArray[0,idx+1] = max;
			groupArray[2,idx+1] = mean;
			groupArray[4,idx+1] = min;

			// Row 3 is the y step, one hundredth of the range, giving about 100 segments; for
			// example rows 0 and 4 of 2 and 12 give a step of 0.1.
			nonnormalArray[3,idx+1] = (min - max) / 100;
			// Row 1 carries the standard deviation used in the Gaussian; DrawHSICurve skips the
			// curve when it is zero.
			nonnormalArray[1,idx+1] = (min - max) * std / (min - max);

			if((string)drawArray[idx+1] != "NormalNoMean")
			{
				drawArray[idx+1] = "Normal";
			}
		}

		private bool setNNHistoCurve(double[,] groupArray, double[,] nonnormalArray, int idx, Dictionary<int,string> bw, int dist)
		{
			// M1 and M2 are required here even though the parse below treats them as
			// optional and leaves them at zero on failure.
			if(!bw.ContainsKey(VStatItem.A1.GetHashCode()) || !bw.ContainsKey(VStatItem.A2.GetHashCode()) || !bw.ContainsKey(VStatItem.M1.GetHashCode()) || !bw.ContainsKey(VStatItem.M2.GetHashCode()) || !bw.ContainsKey(VStatItem.Mean.GetHashCode()) || !bw.ContainsKey(VStatItem.NonNormalArea.GetHashCode()))
			{
				drawArray[idx+1] = "NormalNoMean";
				return false;
			}

			double SK, K, mean, param4, param5, param6, param7, histoMin, histoMax, omega;

			param6 = 0;
			param7 = 0;
			param4 = 0;
			param5 = 0;
			omega = 0;
			histoMin = 0;
			histoMax = 0;
			if(!double.TryParse(bw[VStatItem.A1.GetHashCode()], out SK) ||
				!double.TryParse(bw[VStatItem.A2.GetHashCode()], out K) ||
				!double.TryParse(bw[VStatItem.Mean.GetHashCode()], out mean) ||
				!double.TryParse(bw[VStatItem.NonNormalArea.GetHashCode()], out omega))
			{
				drawArray[idx+1] = "NormalNoMean";
				return false;
			}

			if(bw.ContainsKey(VStatItem.M1.GetHashCode()) && bw.ContainsKey(VStatItem.M2.GetHashCode()))
			{
				double.TryParse(bw[VStatItem.M1.GetHashCode()], out param6);
				double.TryParse(bw[VStatItem.M2.GetHashCode()], out param7);
			}

			if(bw.ContainsKey(VStatItem.MinimumGoodValue.GetHashCode()) && bw.ContainsKey(VStatItem.MaximumGoodValue.GetHashCode()))
			{
				double.TryParse(bw[VStatItem.MinimumGoodValue.GetHashCode()], out param4);
				double.TryParse(bw[VStatItem.MaximumGoodValue.GetHashCode()], out param5);
			}

			if(bw.ContainsKey(VStatItem.MeanPlus3SD.GetHashCode()) && bw.ContainsKey(VStatItem.MeanMinus3SD.GetHashCode()))
			{
				double.TryParse(bw[VStatItem.MeanPlus3SD.GetHashCode()], out histoMin);
				double.TryParse(bw[VStatItem.MeanMinus3SD.GetHashCode()], out histoMax);
			}

			// Rows 0 to 4 here feed the tooltip rectangle in CheckIntersection, while the
			// nonnormal array below carries what drawHSICurveNN reads.
			groupArray[0,idx+1] = param4;
			groupArray[1,idx+1] = param5;
			groupArray[2,idx+1] = mean;
			groupArray[3,idx+1] = histoMin;
			groupArray[4,idx+1] = histoMax;

			nonnormalArray[0,idx+1] = SK;
			nonnormalArray[1,idx+1] = K;
			nonnormalArray[2,idx+1] = mean;
			nonnormalArray[3,idx+1] = histoMin;
			nonnormalArray[4,idx+1] = histoMax;
			// Row 5 selects the curve shape in drawHSICurveNN and row 6 is inverted there as the
			// height scale, with zero meaning no scale.
			nonnormalArray[5,idx+1] = dist;
			nonnormalArray[6,idx+1] = omega;
			nonnormalArray[7,idx+1] = param6;
			nonnormalArray[8,idx+1] = param7;

			drawArray[idx+1] = "Nonnormal";
			return true;
		}

		/// <summary>
		/// Converts population data to the display values for an autocentered box plot.
		/// The values are centered by shifting them onto the "totalMean".
		/// </summary>
		private void setCenteredBox(double[,] groupArray, int idx, Dictionary<int,string> bw)
		{
			double max, min;
			double peakEstimate = rBadDataValue;
			if (bw.ContainsKey(VStatItem.Mean.GetHashCode()))
			{
				double.TryParse(bw[VStatItem.Mean.GetHashCode()], out peakEstimate);
			}
			else return;
			if (bw.ContainsKey(VStatItem.MaximumGoodValue.GetHashCode()) && bw.ContainsKey(VStatItem.MinimumGoodValue.GetHashCode()))
			{
				double.TryParse(bw[VStatItem.MaximumGoodValue.GetHashCode()], out max);
				double.TryParse(bw[VStatItem.MinimumGoodValue.GetHashCode()], out min);
			}
			else return;
			// totalMean starts at double.MaxValue, so it must be set through TotalMean before
			// centered boxes produce values.
			if (totalMean == rBadDataValue) return;
			// The shift moves every value by the same amount so this population's mean lands on
			// totalMean; for example totalMean 10, mean 8 and min 6 give a shifted min of 8.
			double temp = totalMean - peakEstimate;
			int tempInt = 0;
			min = min + temp;
			// The int cast truncates toward zero to numDec+1 decimals; with numDec 1, 3.14159
			// becomes 3.14 and -3.14159 becomes -3.14. Values beyond the int range do not survive
			// this cast.
			tempInt = (int)((min) * Math.Pow(10, (double)(numDec + 1)));
			min = ((double)tempInt) / Math.Pow(10, (double)(numDec + 1));
			max = max + temp;
			tempInt = (int)((max) * Math.Pow(10, (double)(numDec + 1)));
			max = ((double)tempInt) / Math.Pow(10, (double)(numDec + 1));
			peakEstimate = peakEstimate + temp;
			tempInt = (int)((peakEstimate) * Math.Pow(10, (double)(numDec + 1)));
			peakEstimate = ((double)tempInt) / Math.Pow(10, (double)(numDec + 1));
			// Rows 0/1 and 3/4 are set equal, so the box spans min to max and the whiskers
			// collapse to zero length.
			groupArray[0,idx+1] = min;
			groupArray[1,idx+1] = groupArray[0,idx+1];
			groupArray[2,idx+1] = peakEstimate;
			groupArray[3,idx+1] = max;
			groupArray[4,idx+1] = groupArray[3,idx+1];
		}

		/// <summary>
		/// Converts population data to the display values for a box plot.
		/// </summary>
		private void setBox(double[,] groupArray, int idx, Dictionary<int,string> bw)
		{
			double max;
			if(bw.ContainsKey(VStatItem.MinimumGoodValue.GetHashCode()))
			{
				// A failed parse writes zero into the row, since TryParse sets its out value to
				// zero on failure.
				double.TryParse(bw[VStatItem.MinimumGoodValue.GetHashCode()], out max);
				groupArray[0,idx+1] = max;
				groupArray[1,idx+1] = groupArray[0,idx+1];
			}
			if(bw.ContainsKey(VStatItem.Mean.GetHashCode()))
			{
				double.TryParse(bw[VStatItem.Mean.GetHashCode()], out max);
				groupArray[2,idx+1] = max;
			}
			// Rows 3 and 4 both take the max, so the box edge and whisker end coincide.
			if(bw.ContainsKey(VStatItem.MaximumGoodValue.GetHashCode()))     // We only need 1 value here so use Max
			{
				double.TryParse(bw[VStatItem.MaximumGoodValue.GetHashCode()], out max);
				groupArray[3,idx+1] = max;
				groupArray[4,idx+1] = groupArray[3,idx+1];
			}
		}

		/// <summary>
		/// Converts population data to the display values for a box and whisker plot
		/// these are not centered.
		/// </summary>
		private void setBoxWhisker(double[,] groupArray, int idx, Dictionary<int,string> bw)
		{
			double max;
			// Each outer whisker end falls back to the median when its own mean -+ 3 SD is absent;
			// keys that are missing leave the row at zero.
			if(bw.ContainsKey(VStatItem.MeanMinus3SD.GetHashCode()))
			{
				double.TryParse(bw[VStatItem.MeanMinus3SD.GetHashCode()], out max);
				groupArray[0,idx+1] = max;
			}
			else
			{
				if(bw.ContainsKey(VStatItem.Median.GetHashCode()))
				{
					double.TryParse(bw[VStatItem.Median.GetHashCode()], out max);
					groupArray[0,idx+1] = max;
				}
			}
			if(bw.ContainsKey(VStatItem.FirstQuartile.GetHashCode()))
			{
				double.TryParse(bw[VStatItem.FirstQuartile.GetHashCode()], out max);
				groupArray[1,idx+1] = max;
			}
			if(bw.ContainsKey(VStatItem.Mean.GetHashCode()))
			{
				double.TryParse(bw[VStatItem.Mean.GetHashCode()], out max);
				groupArray[2,idx+1] = max;
			}
			if(bw.ContainsKey(VStatItem.ThirdQuartile.GetHashCode()))
			{
				double.TryParse(bw[VStatItem.ThirdQuartile.GetHashCode()], out max);
				groupArray[3,idx+1] = max;
			}
			if(bw.ContainsKey(VStatItem.MeanPlus3SD.GetHashCode()))
			{
				double.TryParse(bw[VStatItem.MeanPlus3SD.GetHashCode()], out max);
				groupArray[4,idx+1] = max;
			}
			else
			{
				if(bw.ContainsKey(VStatItem.Median.GetHashCode()))
				{
					double.TryParse(bw[VStatItem.Median.GetHashCode()], out max);
					groupArray[4,idx+1] = max;
				}
			}
		}

		public HSIPerformancePlot()
		{
			InitDefaults();
		}

		public override int ErrorCheck(int nerror)
		{
			int rReturn = 0;
			rReturn = base.ErrorCheck(nerror);
			return rReturn;
		}


		private void InitDefaults()
		{
			chartObjType = 28;
			chartObjClipping = 2;
			moveableType = 2;
			barDatapointLabelPosition = 6;
		}

		public void Copy(HSIPerformancePlot source)
		{
			if (source != null)
			{
				base.Copy(source);
				totalMean = source.totalMean;
				numDec = source.numDec;
				if (source.symbolAttributes != null)
					symbolAttributes = (ChartAttribute) source.symbolAttributes.Clone();
				if (source.populationArray != null)
					populationArray = (ArrayList) source.populationArray.Clone();
				if (source.bwDictArray != null)
					bwDictArray = (ArrayList) source.bwDictArray.Clone();
				if (source.drawArray != null)
					drawArray = (ArrayList) source.drawArray.Clone();
				scatterPlotSymbol = source.scatterPlotSymbol;
				bwFormat = source.bwFormat;
				if (source.scatterPlotDataset != null)
					scatterPlotDataset = (SimpleDataset) source.scatterPlotDataset.Clone();
				if (source.scatterPlot != null)
					scatterPlot = (SimpleScatterPlot) source.scatterPlot.Clone();
				outlierToolTipFormat = source.outlierToolTipFormat;
				graphType = source.graphType;
				nonnormalGroupDataset = source.nonnormalGroupDataset;
				processedBW = false;
			}
		}

		public override object Clone()
		{
			HSIPerformancePlot rReturn = new HSIPerformancePlot();
			rReturn.Copy(this);
			return rReturn;
		}

		public HSIPerformancePlot(PhysicalCoordinates transform)
		{
			InitDefaults();
			SetChartObjScale(transform);
			scatterPlot = new SimpleScatterPlot(transform);
		}

		public HSIPerformancePlot(PhysicalCoordinates transform, double rwidth, ChartAttribute attrib)
		{
			InitDefaults();
			SetChartObjScale(transform);
			barWidth = rwidth;
			chartObjAttributes.Copy(attrib);
			scatterPlot = new SimpleScatterPlot(transform);
		}

		/// <summary>
		/// Draws the box plots.</summary>
		/// <param name="g2">- a Graphics object allowing access to drawing tools.</param>
		/// <param name="path">- the active drawing path.</param>
		private void DrawHSIPerformancePlot(Graphics g2, GraphicsPath path)
		{

			double mins = 0;
			double maxs = 0;
			double max = 0;
			double min = 0;
			double mean = 0;
			// The original attributes are kept because SegmentAttributesSet changes the current
			// ones per segment; the pen is taken first, then the originals are restored for the
			// lines.
			ChartAttribute orig_Attributes = new ChartAttribute(chartObjAttributes);
			scatterPlot.ChartObjScale = ChartObjScale;
			DisplayDataset = groupDataset.GetFastClipDataset("", chartObjScale, fastClipMode, 0, ref fastClipOffset);
			DoubleArray xData = DisplayDataset.XData;
			DoubleArray2D yData = DisplayDataset.YGroupData;
			int numDatapoints = DisplayDataset.GetNumberDatapoints();
			double hw = barWidth / 2;
			// initialize the current attributes for the transformation
			chartObjScale.SetCurrentAttributes(chartObjAttributes);
            for (int i = 0; i < numDatapoints; i++)
			{
				// CheckValidData checks for valid data within the
				// specified range
				if (DisplayDataset.CheckValidGroupData(chartObjScale,i) && drawArray.Count > i + fastClipOffset && (string)drawArray[i + fastClipOffset]=="True")
				{
					// actually draws the cross bar as well as the color of the "fill"
					SegmentAttributesSet(i + fastClipOffset);
					// Row layout: 0 and 4 are the whisker ends, 1 and 3 the box edges, 2 the mean
					// line.
					max = yData[0, i];
					mean = yData[2, i];
					min = yData[4, i];
					maxs = yData[3, i];
					mins = yData[1, i];
					// draw the cross bar at the correct size and location
					Pen drawPen = chartObjAttributes.GetCurrentPen();
					chartObjScale.SetCurrentAttributes(orig_Attributes);
					double xs = chartObjScale.PhysAddX(xData[i],-hw);
					double xe = chartObjScale.PhysAddX(xData[i],hw);

					// draw max and min cross bar
					chartObjScale.WLineAbs(g2, path, xs + barWidth/3, max, xe - barWidth/3, max,drawPen, true, false);
					chartObjScale.WLineAbs(g2, path, xs + barWidth/3, min, xe - barWidth/3, min,drawPen, true, false);
					// draw whiskers
					chartObjScale.WLineAbs(g2, path, xData[i], max, xData[i], System.Math.Max(mins, maxs),drawPen, true, false);
					chartObjScale.WLineAbs(g2, path, xData[i], min, xData[i], System.Math.Min(mins, maxs),drawPen, true, false);
					// draw Box
					chartObjScale.WRectangle(path, xs,mins,barWidth,maxs - mins);
					chartObjScale.DrawFillPath(g2,path);
					// The path is reset after each fill so the next box does not refill earlier
					// shapes.
					path.Reset();
					// draw mean line
					chartObjScale.WLineAbs(g2, path, xs, mean, xe, mean,drawPen, true, false);
					
					if (drawNumericValues)
					{ // Draw the values associated with the plot points
						// Labels read the unclipped groupDataset with the clipped index i, so they
						// match the drawn values only when fastClipOffset is zero.
						DoubleArray2D yBWData = groupDataset.YGroupData;
						Point2D Offset = CalcShowValueOffsets(6);
						double showvaluex = xData[i] + Offset.GetX();
						if (yBWData[0,i] != rBadDataValue)
						{	// max
							DrawSimpleDatapointValue(g2, showvaluex, max, yBWData[0,i]);
						}
						// Box edges are labelled only for box-whisker plots, because in the other
						// box modes rows 1 and 3 repeat rows 0 and 4.
						if (yBWData[3,i] != rBadDataValue && graphType > 2)
						{	// max sigma
							DrawSimpleDatapointValue(g2, showvaluex, maxs, yBWData[3,i]);
						}
						Offset = CalcShowValueOffsets(5);
						if (yBWData[1,i] != rBadDataValue && graphType > 2)
						{	// min 
							DrawSimpleDatapointValue(g2, showvaluex, mins, yBWData[1,i]);
						}
						if (yBWData[2,i] != rBadDataValue)
						{	// mean
							DrawSimpleDatapointValue(g2, showvaluex, mean, yBWData[2,i]);
						}
						if (yBWData[4,i] != rBadDataValue)
						{	// min sigma
							DrawSimpleDatapointValue(g2, showvaluex, min, yBWData[4,i]);
						}
					}
				}
			}
		}

		private Point2D CalcShowValueOffsets(int labelPos)
		{
			Point2D offset = new Point2D();
			// This changes the shared plot label template, so every later label uses the last
			// position chosen; only the right position gives a non-zero x offset of half a bar.
			switch (labelPos)
			{ // for drawing the values on the plot
				case 5: // Top
					plotLabelTemplate.XJust = 1;
					plotLabelTemplate.YJust = 2;
					plotLabelTemplate.TextNudge.Y = -2.0;
					break;
				case 6: // Bottom
					plotLabelTemplate.XJust = 1;
					plotLabelTemplate.YJust = 0;
					plotLabelTemplate.TextNudge.Y = 2.0;
					break;
				case 7: // right
					plotLabelTemplate.XJust = 0;
					plotLabelTemplate.YJust = 1;
					plotLabelTemplate.TextNudge.X = 3.0;
					offset.SetLocation(this.barWidth/2, 0.0);
					break;
			}
			return offset;
		}

		/// <summary>
		/// Adds the scatterplot object to the internal chart object list in ChartObjectComponent.
		/// This allows the scatterplot to be handled by ChartObjectComponent methods correctly.
		/// </summary>
		public override void AddInternalObjects()
		{
			ChartObjComponent.AddChartObject(scatterPlot);
		}

		/// <summary>
		/// Draw calls the appropriate methods for drawing the plot.
		/// </summary>
		/// <param name="g2">- a Graphics object allowing access to drawing tools.</param>
		public override void Draw(Graphics g2)
		{
			if (GetChartObjEnable() != 1)
				return;
			if (ErrorCheck(0) != 0)
			{
				return;
			}
			PrePlot(g2); // also sets graph clip region & transform scale
			if (graphType == 0)
			{
				DrawHSICurve(g2, thePath);
			}
			else
			{
				DrawHSIPerformancePlot(g2, thePath);
			}
		}

		/// <summary>
		/// Draws the histogram curves.</summary>
		/// <param name="g2">
		///           - a Graphics object allowing access to drawing tools.</param>
		/// <param name="path">
		///           - the active drawing path.</param>
		private void DrawHSICurve(Graphics g2, GraphicsPath path)
		{		
			ChartAttribute old = new ChartAttribute(chartObjAttributes);
			DisplayDataset = groupDataset.GetFastClipDataset("",chartObjScale,fastClipMode,0, ref fastClipOffset); // filter dataset based on cur transform
			DoubleArray xData = DisplayDataset.XData;
			DoubleArray2D yData = DisplayDataset.YGroupData;
			GroupDataset nonnormalGroupDataset = this.nonnormalGroupDataset.GetFastClipDataset("",chartObjScale,fastClipMode,0, ref fastClipOffset);
			DoubleArray2D nndata = nonnormalGroupDataset.YGroupData;
			int numDatapoints = DisplayDataset.GetNumberDatapoints();
			double hw = barWidth/2;
			// initialize the current attributes for the transformation
			chartObjScale.SetCurrentAttributes(chartObjAttributes);
			int i=0;
			while (i < numDatapoints)
			{
				// CheckValidData checks for valid data within the
				// specified range
				if (DisplayDataset.CheckValidGroupData(chartObjScale, i) && drawArray.Count>i + fastClipOffset && (string)drawArray[i + fastClipOffset]!="False")
				{
					if ((string)drawArray[i + fastClipOffset]=="Nonnormal")
					{
						drawHSICurveNN(g2,path,i);
					}
					else
					{
						// set appropriate colors
						SegmentAttributesSet(i + fastClipOffset);
						double max = yData[0, i];
						double STD = nndata[1,i];
						double mean = yData[2, i];
						double SKdMiner = nndata[3,i];
						double min = yData[4, i];
						chartObjScale.SetCurrentAttributes(old);
						double xs = chartObjScale.PhysAddX(xData[i],-hw);
						double xe = chartObjScale.PhysAddX(xData[i],hw);
						double width = xe-xs;
						double y = max;
						Point2D p = null;
						Point2D q = null;
						// Segments start only from the second point, since q is unset for the
						// first sample.
						while(y < min && STD != 0)
						{
							if(p != null)
							{
								q = (Point2D)p.Clone();
							}
							// Gaussian shape scaled so the peak at the mean reaches the full bar
							// width from the left edge; one standard deviation away gives
							// exp(-0.5), about 0.61 of the width.
							double dzwert  = -1 * (System.Math.Pow((y-mean)/STD,2)/2);
							dzwert = System.Math.Exp(dzwert) * width;
							p = new Point2D(dzwert+xs,y);
							if(q != null)
							{
								chartObjScale.WLineAbs(path,p,q);
                            }
							y += SKdMiner;
						}

						chartObjScale.DrawFillPath(g2,path);
						path.Reset();
						
						// "NormalNoMean" entries get the curve but no horizontal mean line.
						if((string)drawArray[i + fastClipOffset] != "NormalNoMean")
						{
							p = new Point2D((xs), mean);
							q = new Point2D((xe), mean);
							chartObjScale.WLineAbs(path,p,q);
							chartObjScale.DrawFillPath(g2,path);
							path.Reset();
						}						
					}
					
				}
				i++;
			}
		}

		private void drawHSICurveNN(Graphics g2, GraphicsPath path, int idx)
		{
			// The nonnormal dataset is clipped into a local, so DisplayDataset and fastClipOffset
			// stay as DrawHSICurve set them.
			int nnClipOffset = fastClipOffset;
			GroupDataset nnDataset = nonnormalGroupDataset.GetFastClipDataset("",chartObjScale,fastClipMode,0, ref nnClipOffset);
			DoubleArray xData = nnDataset.XData;
			DoubleArray2D yData = nnDataset.YGroupData;
			int numDatapoints = nnDataset.GetNumberDatapoints();
			double hw = barWidth/2;
			// prepare "drawing information"
			int numIncr = 100;
			double xs = chartObjScale.PhysAddX(xData[idx],-hw);
			double xe = chartObjScale.PhysAddX(xData[idx],hw);
			double width = xe-xs;
			double mean = yData[2,idx];
			double fmax = 0; // pre-calc function max
			// Row 6 is stored as a divisor; zero leaves fmax at zero.
			if(yData[6,idx] != 0)
			{
				fmax = 1 / yData[6,idx];
			}
			double min = yData[0, idx];
			double max = yData[1, idx];
			double incr = yData[4, idx];
			int distribution = 0;

			// The distribution code is stored as a double and read back through its string form;
			// anything not printing as an integer ends the draw.
			if(!int.TryParse(yData[5,idx].ToString(), out distribution))
				return;
			double mins = yData[3,idx];
			double t2 = yData[7,idx];
			double t3 = yData[8,idx];
			
			// this is an array that contains the y values (where to draw the lines)
			// and another array that contains the width
			ArrayList offset = new ArrayList();
			ArrayList weight = new ArrayList();
			double[] dx = new double[numIncr];
			double[] dy = new double[numIncr];

			// Add the first leg
			offset.Add(min + mean);
			// Each point pairs a y offset with a weight, the fraction of bar width drawn from the
			// left edge; both ends get weight 0 so the shape closes onto the bar's left edge.
			weight.Add(0);

			if(distribution == 4 || distribution == 9)
			{
				if(max - min != 0)
				{
					offset.Add(min + mean);
					weight.Add(.9);

					offset.Add(max + mean);
					weight.Add(.9);
				}
			}
			else if(distribution == 7 || distribution == 8)
			{
				// Dividing by numIncr+1 keeps every sample below max; the first sample sits on
				// min, where lfnTW returns 0.
				double step = (max - min) / (numIncr + 1);
				for(int j=0; j<numIncr; j++)
				{
					dx[j] = (double)(min + j * step);
					dy[j] = (double)(fmax * lfnTW(dx[j],idx,min,max,t2,t3));
				}

				// search for the function max
				double pmax = double.MinValue;
				for(int j=0; j<numIncr; j++)
				{
					if(dy[j] > pmax)
					{
						pmax = dy[j];
					}
				}

				if(pmax == 0)
				{	  
					fmax = 1;
				}
				else
				{
					// Normalising by 1.1 times the peak makes the widest sample reach about 0.91
					// of the bar width; an all-zero shape keeps fmax at 1 so weights stay zero.
					fmax = 1 / (pmax * 1.1);
				}

				// pre-calc it all
				for(int j = 0; j < numIncr; j++)
				{
					weight.Add (dy[j] * fmax);
					offset.Add (dx[j] + mean);
				}

			}
			else
			{
				if(max - min != 0)
				{
                    offset.Add(min + mean);
					weight.Add(.9);

                    offset.Add(((max + min) / 2) + mean);
					weight.Add(.45);

                    offset.Add(max + mean);
					weight.Add(.9);
				}
			}
			
			// Add the other leg
            offset.Add( max + mean);
			weight.Add(0);

			// lets draw
			Point2D p = null;
			Point2D q = null;
			Pen drawPen = chartObjAttributes.GetCurrentPen();
			for(int i=0; i<offset.Count; i++)
			{
				if(p != null)
				{
					q = (Point2D)p.Clone();
				}
				
				// Weights are a mix of int and double in the list, so they pass through a string
				// to get a double.
				string d = weight[i].ToString();
				double d2 = System.Convert.ToDouble(d);
				p = new Point2D(xs + d2 * width, (double)offset[i]);
				
				if(p != null && q != null)
				{
					chartObjScale.WLineAbs(path,p,q);
					chartObjScale.DrawPath(g2, drawPen, path);
					path.Reset();
				}
			}
		}

		private double lfnTW(double rInNum, int idx, double A1, double A2, double M1, double M2)
		{
			// The shape is zero outside the open interval A1 to A2, so both end samples give zero
			// width.
			if(rInNum <= A1 || rInNum >= A2)
			{
				return 0;
			}

			double qt1, qt2;

			double qsc1 = rInNum - A1;
			double qsc2 = A2 - rInNum;
			// (x-A1)^M1 * (A2-x)^M2; for example A1 0, A2 1, M1 M2 1 and x 0.5 give 0.25.
			qt1 = System.Math.Pow(qsc1, M1);
			qt2 = System.Math.Pow(qsc2, M2);
			try
			{
				return (qt1 * qt2);
			}
			catch(Exception)
			{
				return 1e300;
			}
		}

		/// <summary>
		/// Checks the intersections between the data values and the test point for tool
		/// tips.
		/// </summary>
		/// <param name="testpoint">
		///           test point for tool tips </param>
		/// <param name="np">
		///           receives the nearest point data </param>
		/// <returns> true if a data item intersects the test point. </returns>
		public override bool CheckIntersection(Point2D testpoint, NearestPointData np)
		{
            double currentpoint = 0;
			Rectangle2D pt = new Rectangle2D();
			Rectangle2D ptxf = new Rectangle2D();
			bool rReturn = false;
			DoubleArray xData = DisplayDataset.XData;
			DoubleArray2D yData = DisplayDataset.YGroupData;
			int numDatapoints = DisplayDataset.GetNumberDatapoints();
			// calculate the half-width of each bar (physical units) for resizing
			double hw = barWidth / 2;
            Point2D tp = chartObjScale.ConvertCoord(1, testpoint, 0);
			for (int i = 0; i < numDatapoints; i++)
			{
				// CheckValidData checks for valid data within the specified range

				if (DisplayDataset.CheckValidGroupData(chartObjScale,i))
				{
					if (barOrient == 0)
						pt.SetFrameFromDiagonal(yData[0, i], chartObjScale.PhysAddX(xData[i],-hw), yData[4, i], chartObjScale.PhysAddX(xData[i],hw));
					else
						pt.SetFrameFromDiagonal(chartObjScale.PhysAddX(xData[i],-hw), yData[0, i], chartObjScale.PhysAddX(xData[i],hw), yData[4, i]);

                    chartObjScale.ConvertRect(ptxf, 0, pt, 1);
					// test the point according to orientation of the plot and to see if you need to
					// swap the coordinates to find the correct nearest point.

					if (ptxf != null)
					{
						// The test point is truncated to whole device pixels before the
						// containment test.
						if (ptxf.Contains((double)(int)testpoint.GetX(), (double)(int)testpoint.GetY()))
						{
							rReturn = true;
							np.nearestPointValid = true;
							np.actualPoint.SetLocation(tp);
							np.nearestPointMinDistance = 0;
							np.nearestPointIndex = i;

							if (coordinateSwap)
								currentpoint = tp.GetX();
							else
								currentpoint = tp.GetY();
							np.nearestGroupIndex = DisplayDataset.FindNearestGroup(i, currentpoint);

							np.nearestPoint.SetLocation(DisplayDataset.GetXDataValue(np.nearestPointIndex), DisplayDataset.GetYDataValue(np.nearestGroupIndex, np.nearestPointIndex));

							if (coordinateSwap)
								ChartSupport.SwapCoords(np.nearestPoint);
							// Handle clip offset
							np.nearestPointIndex = i + fastClipOffset;
							break;
						}
					}
				}
			}
			return rReturn;
		}

		/// <summary>
		/// Draw the datapoint labels on the chart.
		/// </summary>
		/// <param name="g2">
		/// Graphics context to draw on. </param>
		/// <param name="x">
		/// X (numeric) point to draw string using </param>
		/// <param name="y">
		/// Y (numeric) point to draw string using </param>
		/// <param name="displayvalue1">
		/// Value to be displayed with string </param>
		public override void DrawSimpleDatapointValue(Graphics g2, double x, double y, double displayvalue1)
		{
			// handle the drawing of the data label values
			NumericLabel lb = GetPlotLabelTemplate(); // template other items come from
			string point = displayvalue1.ToString();
			int numDec = 0;
			// Decimal places come from the value's default string form; 3.25 shows 2 decimals, 3
			// shows none, and exponent forms are not handled.
			if (point.IndexOf('.') > -1)
                numDec = (point.Length - (point.IndexOf('.') + 1));
			lb.DecimalPos = numDec;
			lb.SetLocation(x, y);
			lb.SetNumericValue(displayvalue1);
			lb.Draw(g2);
			// Restores attributes and clipping that drawing the label may have changed.
			chartObjScale.SetCurrentAttributes(chartObjAttributes);
			chartObjScale.SetClippingArea(chartObjClipping);
		}

		// setters and getters
		public void SetSymbolAttributes(ChartAttribute attrib)
		{
			symbolAttributes.Copy(attrib);
		}

		public ChartAttribute GetSymbolAttributes()
		{
			ChartAttribute rReturn = new ChartAttribute(symbolAttributes);
			return rReturn;
		}

		public ChartAttribute SymbolAttributes
		{
			get
			{
				return symbolAttributes;
			}
			set
			{
				symbolAttributes.Copy(value);
			}
		}
		
		public int ScatterPlotSymbol
		{
			get
			{
				return scatterPlotSymbol;
			}
			set
			{
				scatterPlotSymbol = value;
			}
		}

		public SimpleDataset ScatterPlotDataset
		{
			get
			{
				return scatterPlotDataset;
			}
		}

		public SimpleScatterPlot ScatterPlot
		{
			get
			{
				return scatterPlot;
			}
		}

		public int BWFormat
		{
			get
			{
				return bwFormat;
			}
			set
			{
				bwFormat = value;
			}
		}
		
		
		public int OutlierToolTipFormat
		{
			get
			{
				return outlierToolTipFormat;
			}
			set
			{
				outlierToolTipFormat = value;
			}
		}

		public bool UseMedian
		{
			get
			{
				return useMedian;
			}
			set
			{
				useMedian = value;
			}
		}

		public bool DrawNumericValues
		{
			get
			{
				return drawNumericValues;
			}
			set
			{
				drawNumericValues = value;
			}
		}

		public ArrayList BWDictArray
		{
			get
			{
				return bwDictArray;
			}
			set
			{
				bwDictArray = value;
			}
		}

		public double TotalMean
		{
			get
			{
				return totalMean;
			}
			set
			{
				totalMean = value;
			}
		}

		public int NumDec
		{
			get
			{
				return numDec;
			}
			set
			{
				numDec = value;
			}
		}
	}
}

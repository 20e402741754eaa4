using System;
using System.Collections.Generic;
using JalleRio.Charting;
using JalleRio.Charting.Models;

namespace JalleRio.Charting.RetrievalToModel
{
	/// <summary>
	/// Builds one normalized curve per retrieval so parts with different spec limits share one axis
	/// where lower spec is -1, nominal 0 and upper spec 1.
	/// </summary>
	public static class RTCDHistoCurve
	{
		public static HistogramCurveContainer Convert(HSICfg cfg, ChartFamily family, ChartRequest request)
		{
			HistogramCurveContainer hist = new HistogramCurveContainer();

			VStats stats = (VStats)family.StatsObj(0);

			hist.Title1 = RTCDBase.GetDefaultChartTitle1(request.chartinfo.type[0], cfg, stats);
			hist.Title2 = RTCDBase.GetDefaultChartTitle3(request.chartinfo.type[0], cfg, stats);
			int multCap = cfg.GetInt(CfgItem.multcapvalue);
			hist.Title3 = stats.StatLabels.LabelOrDefaultSPC(multCap);

			hist.XAxis = "";
			hist.YAxis = "";
			hist.Limits = new ChartLimit()
			{
				Lower = -1,
				LowerLabel = cfg.GetStr(CfgItem.lslabel),
				Center = 0,
				CenterLabel = cfg.GetStr(CfgItem.mslabel),
				Upper = 1,
				UpperLabel = cfg.GetStr(CfgItem.uslabel)
			};
			hist.DrawOutsideSpec = cfg.GetBool(CfgItem.multcapshowall);

			int numBWs = family.RetrievalCount();

			// Both arrays are reused across retrievals, so every slot a draw routine reads must be
			// rewritten by the set routine for that retrieval.
			double[] groupArray = new double[5];
			double[] nonnormalGroupArray = new double[9];
			hist.Curves = new List<HistogramCurve>();

			for (int i = 0; i < numBWs; i++)
			{
				Dictionary<int, string> bw = RTCDSPC.GetSingleBoxAndWhiskerDictionary(family, i, multCap);
				// A retrieval without both individual spec limits cannot be normalized, so it gets
				// no curve.
				if (!bw.ContainsKey(VStatItem.Std_INDLS.GetHashCode()) || !bw.ContainsKey(VStatItem.Std_INDUS.GetHashCode()))
					continue;

				HistogramCurve histCurve = new HistogramCurve();
				histCurve.Name = family.StatStr(i, VStatItem.Std_PARTNO);
				double pdLo, pdHi;
				double.TryParse(bw[VStatItem.Std_INDLS.GetHashCode()], out pdLo);
				double.TryParse(bw[VStatItem.Std_INDUS.GetHashCode()], out pdHi);

				int distCT = 1;
				bool isNN = false;

				// distCT stays 1 when the distribution entry is missing or unparsable, so such
				// retrievals fall back to the normal curve.
				if (bw.ContainsKey(VStatItem.Distribution.GetHashCode()) && int.TryParse(bw[VStatItem.Distribution.GetHashCode()], out distCT))
					if (distCT != 1)
						if (setNNHistoCurve(groupArray, nonnormalGroupArray, i, bw, pdLo, pdHi, distCT))
							isNN = true;

				// A non-normal retrieval whose parameters are incomplete is retried as normal; if
				// that also fails it is dropped.
				if (!isNN)
					if (!setNHistoCurve(groupArray, nonnormalGroupArray, i, bw, pdLo, pdHi))
						continue;

				histCurve.CurveValues = new List<CurvePoint>();

				//for NN when we don't plot outside spec points, not all distributions will have 0 width complex glyphs, which makes it hard to interpolate... so we just hardcode it
				double halfBarWidth = .375;

				// This branches on isNN, so a non-normal retrieval that fell back to normal data
				// is drawn by the normal routine.
				if (isNN)
					DrawHSICurveNN(histCurve, nonnormalGroupArray, i, halfBarWidth);
				else
					DrawHSICurve(histCurve, groupArray, nonnormalGroupArray, i, halfBarWidth);
				// multCap is used as the dictionary key of the chosen capability statistic.
				if (bw.ContainsKey(multCap))
				{
					double statCapValue = 0;
					double.TryParse(bw[multCap], out statCapValue);
					histCurve.StatisticsValue = statCapValue.ToString();
				}
				hist.Curves.Add(histCurve);
			}

			return hist;
		}

		/// <summary>
		/// Returns true if a valid set of histo data is available
		/// </summary>
		private static bool setNHistoCurve(double[] groupArray, double[] nonnormalGroupArray, int idx, Dictionary<int, string> histoDict, double lowerSpec, double upperSpec)
		{
			if (!histoDict.ContainsKey(VStatItem.MeanMinus3SD.GetHashCode()) || !histoDict.ContainsKey(VStatItem.MeanPlus3SD.GetHashCode()) || !histoDict.ContainsKey(VStatItem.Mean.GetHashCode()) || !histoDict.ContainsKey(VStatItem.StdDeviationSSD.GetHashCode()))
				return false;
			double MeanMinus3SD, MeanPlus3SD, Mean, StdDeviationSSD;
			if (!double.TryParse(histoDict[VStatItem.MeanMinus3SD.GetHashCode()], out MeanMinus3SD) || !double.TryParse(histoDict[VStatItem.MeanPlus3SD.GetHashCode()], out MeanPlus3SD) || !double.TryParse(histoDict[VStatItem.Mean.GetHashCode()], out Mean) || !double.TryParse(histoDict[VStatItem.StdDeviationSSD.GetHashCode()], out StdDeviationSSD))
				return false;

			// The normalized values depend on the lower and upper spec, so they are only
			// meaningful when the two specs differ.
			double pdMeanMinus3SD = RTCDSPC.normalizeData(MeanMinus3SD, lowerSpec, upperSpec);
			double pdMeanPlus3SD = RTCDSPC.normalizeData(MeanPlus3SD, lowerSpec, upperSpec);
			groupArray[0] = pdMeanMinus3SD; //MeanMinus3SD (normalized)
			groupArray[2] = RTCDSPC.normalizeData(Mean, lowerSpec, upperSpec); //Mean (normalized)
			groupArray[4] = pdMeanPlus3SD; //MeanPlus3SD (normalized)

			// Holds the standard deviation scaled into normalized units. For example, a raw 3SD
			// span of 6 that maps to a normalized span of 0.6 turns a raw SD of 1 into 0.1.
			nonnormalGroupArray[1] = (pdMeanPlus3SD - pdMeanMinus3SD) * StdDeviationSSD / (MeanPlus3SD - MeanMinus3SD);
			// Step size that gives about 100 curve points across the normalized ±3SD span.
			nonnormalGroupArray[3] = (pdMeanPlus3SD - pdMeanMinus3SD) / 100.0; // delta x
			return true;
		}

		/// <summary>
		/// Returns true if a valid set of histo data is available
		/// </summary>
		private static bool setNNHistoCurve(double[] groupArray, double[] nonnormalArray, int idx, Dictionary<int, string> bw, double pdLo, double pdHi, int dist)
		{
			// Get non-normal mean, min, max, and unnormalized NN curve parameters A1, A2, M1, M2
			if (!bw.ContainsKey(VStatItem.A1.GetHashCode()) || !bw.ContainsKey(VStatItem.A2.GetHashCode()) || !bw.ContainsKey(VStatItem.M1.GetHashCode()) || !bw.ContainsKey(VStatItem.M2.GetHashCode()) || !bw.ContainsKey(VStatItem.Mean.GetHashCode()) || !bw.ContainsKey(VStatItem.NonNormalArea.GetHashCode()))
				return false;

			double A1, A2, M1 = 0, M2 = 0, Mean, MeanMinus3SD = 0, MeanPlus3SD = 0, NonNormalArea;

			if (!double.TryParse(bw[VStatItem.A1.GetHashCode()], out A1) || !double.TryParse(bw[VStatItem.A2.GetHashCode()], out A2) || !double.TryParse(bw[VStatItem.Mean.GetHashCode()], out Mean) || !double.TryParse(bw[VStatItem.NonNormalArea.GetHashCode()], out NonNormalArea))
				return false;
			// M1 and M2 are already required above, so this check always passes; they stay 0 only
			// if parsing fails.
			if (bw.ContainsKey(VStatItem.M1.GetHashCode()) && bw.ContainsKey(VStatItem.M2.GetHashCode()))
			{
				double.TryParse(bw[VStatItem.M1.GetHashCode()], out M1);
				double.TryParse(bw[VStatItem.M2.GetHashCode()], out M2);
			}
			// When either 3SD bound is missing, both stay 0 and normalize as raw 0.
			if (bw.ContainsKey(VStatItem.MeanMinus3SD.GetHashCode()) && bw.ContainsKey(VStatItem.MeanPlus3SD.GetHashCode()))
			{
				double.TryParse(bw[VStatItem.MeanMinus3SD.GetHashCode()], out MeanMinus3SD);
				double.TryParse(bw[VStatItem.MeanPlus3SD.GetHashCode()], out MeanPlus3SD);
			}

			groupArray[0] = RTCDSPC.normalizeData(MeanMinus3SD, pdLo, pdHi);
			groupArray[1] = RTCDSPC.normalizeData(MeanPlus3SD, pdLo, pdHi);
			groupArray[2] = RTCDSPC.normalizeData(Mean, pdLo, pdHi);
			groupArray[3] = RTCDSPC.normalizeData(pdLo, pdLo, pdHi);
			groupArray[4] = RTCDSPC.normalizeData(pdHi, pdLo, pdHi);

			// Slot order is fixed and is read by position in DrawHSICurveNN: 0 A1, 1 A2, 2 Mean, 3
			// lower spec, 4 upper spec, 5 distribution, 6 area, 7 M1, 8 M2.
			nonnormalArray[0] = A1;
			nonnormalArray[1] = A2;
			nonnormalArray[2] = Mean;
			nonnormalArray[3] = pdLo;
			nonnormalArray[4] = pdHi;
			nonnormalArray[5] = dist;
			nonnormalArray[6] = NonNormalArea;
			nonnormalArray[7] = M1;
			nonnormalArray[8] = M2;
			return true;
		}

		/// <summary>
		/// The curve lies on its side, with value on Y and density on X, growing rightward from the
		/// left edge of the bar at position index.
		/// </summary>
		private static void DrawHSICurve(HistogramCurve histoCurve, double[] ydata, double[] nnYdata, double index, double halfBarWidth)
		{
			// This function plots a normal distribution curve on the current histogram
			//
			// calculate plot statistics

			double groupBarWidth, pdX, dy, dMean, dLineHeight, histoBarMax, the_random_number;

			dMean = nnYdata[1];
			dLineHeight = ydata[2];
			dy = nnYdata[3];

			histoBarMax = index + halfBarWidth;

			var curveValues = histoCurve.CurveValues;

			// Set up bar width in normalized coordinates (scale 0 to 1)
			//diff between two half bar widths
			groupBarWidth = (histoBarMax - (index - halfBarWidth));

			// Plot curve

			pdX = ydata[0];
			while (pdX < ydata[4])
			{
				CurvePoint point = null;
				// A zero standard deviation would divide by zero, so no points are plotted.
				if (dMean == 0)
					break;
				// Gaussian peak scaled to height 1 and then stretched to the bar width, so the
				// peak touches the bar's right edge.
				the_random_number = -1 * (Math.Pow((pdX - dLineHeight) / dMean, 2) / 2);
				the_random_number = Math.Exp(the_random_number) * groupBarWidth;

				//keep portion of normal curve, attach to bar.
				point = new CurvePoint()
				{
					X = the_random_number + (index - halfBarWidth),
					Y = pdX
				};
				if (point != null)
					curveValues.Add(point);
				pdX = pdX + dy;
			}

			histoCurve.Mean = new List<CurvePoint>();
			histoCurve.Mean.Add(new CurvePoint()
			{
				X = (index - halfBarWidth),
				Y = dLineHeight
			});
			histoCurve.Mean.Add(new CurvePoint()
			{
				X = (index + halfBarWidth),
				Y = dLineHeight
			});
		}

		/// <summary>
		/// Curve heights are fractions of the bar width, running 0 to 1, placed from the bar's left
		/// edge. The value coordinates are raw values that are normalized only when the points are
		/// emitted.
		/// </summary>
		private static void DrawHSICurveNN(HistogramCurve histoCurve, double[] ydata, double index, double halfBarWidth)
		{
			// This function plots a curve for a non-normal distribution on the current histogram
			//
			// calculate plot statistics
			int distType;

			double A1, A2, MEAN, M1, M2, histoBarMax, pdLo, pdHi, factor, myMax;
			int numPoints = 100;

			histoBarMax = index + halfBarWidth;
			MEAN = ydata[2];

			factor = 0.0;
			// A zero area leaves factor at 0; distributions 7 and 8 then hit the myMax == 0
			// branch.
			if (ydata[6] != 0)
			{
				factor = 1.0 / ydata[6];  //1.0 / nonNormalDistributionArea
			}
			A1 = ydata[0];
			A2 = ydata[1];
			pdHi = ydata[4];
			if (!int.TryParse(ydata[5].ToString(), out distType))
				return;
			pdLo = ydata[3];
			M1 = ydata[7];
			M2 = ydata[8];

			var curveValues = histoCurve.CurveValues;

			List<double> xdata = new List<double>();
			List<double> ydata2 = new List<double>();

			double[] xP = new double[numPoints];
			double[] yR = new double[numPoints];

			xdata.Add(A1 + MEAN);
			ydata2.Add(0);
			// Distributions 4 and 9 are drawn as a flat top at 0.9 of the bar width; a zero-width
			// A1..A2 range leaves only the two baseline points.
			if (distType == 4 || distType == 9)
			{
				if (A2 - A1 != 0)
				{
					xdata.Add(A1 + MEAN);
					ydata2.Add(0.9);
					xdata.Add(A2 + MEAN);
					ydata2.Add(0.9);
				}
			}
			else if (distType == 7 || distType == 8)
			{
				// A divisor of numPoints + 1 keeps the samples inside A1..A2, but i = 0 lands
				// exactly on A1, where lfnTW returns 0.
				double step = (A2 - A1) / ((double)numPoints + 1);
				for (int i = 0; i < numPoints; i++)
				{
					xP[i] = A1 + i * step;
					yR[i] = factor * lfnTW(xP[i], A1, A2, M1, M2);
				}
				myMax = double.MinValue;
				for (int i = 0; i < numPoints; i++)
				{
					if (yR[i] > myMax)
					{
						myMax = yR[i];
					}
				}
				if (myMax == 0)
				{
					factor = 1.0;
				}
				else
				{
					// Rescales so the tallest sample reaches 1/1.1 of the bar width, leaving
					// headroom; the first factor only mattered before this rescale.
					factor = 1.0 / (myMax * 1.1);
				}
				for (int i = 0; i < numPoints; i++)
				{
					ydata2.Add(yR[i] * factor);
					xdata.Add(xP[i] + MEAN);
				}
			}
			else if (A2 - A1 != 0)
			{
				xdata.Add(A1 + MEAN);
				ydata2.Add(0.9);
				xdata.Add((A2 + A1) / 2.0 + MEAN);
				ydata2.Add(0.45);
				xdata.Add(A2 + MEAN);
				ydata2.Add(0.9);
			}

			xdata.Add(A2 + MEAN);
			ydata2.Add(0);
			CurvePoint point = null;
			for (int i = 0; i < xdata.Count; i++)
			{
				var tempstring = ydata2[i].ToString();
				double dTempString = System.Convert.ToDouble(tempstring);
				point = new CurvePoint()
				{
					X = index - halfBarWidth + ((dTempString) * ((histoBarMax) - (index - halfBarWidth))),
					Y = RTCDSPC.normalizeData((double)xdata[i], pdLo, pdHi)
				};
				if (point != null)
					curveValues.Add(point);

			}
		}

		private static double lfnTW(double rInNum, double A1, double A2, double M1, double M2)
		{
			// this function computes the value of a "weibullish-looking" curve between an 'A1' lower
			// endpoint and an 'A2' upper endpoint
			//
			// the shape of the curve betwee 'A1' and 'A2' is given by two, independent shape parameters
			// 'M1' and 'M2.'
			//
			// lfnTW RETURNS " .. if both (rLoc-L) and (U-rLoc) are positive and if, within their respective
			// ranges, either (rLoc-L) or (U-rLoc) or both are greater than 1, then distribution MUST be
			// tending toward being a "weibullish looking" curve .. else NOT (at least on the 'A2' side)
			// and we return 0 = "happy" value"
			//

			double wkLV, wkUV, wkM1, wkM2;
			// At or outside either endpoint the result is 0, which also keeps Pow off non-positive
			// bases that could give NaN or infinity.
			if (rInNum <= A1 || rInNum >= A2)  //to trap divide by zero condition
				return 0;
			wkLV = rInNum - A1;
			wkUV = A2 - rInNum;
			wkM1 = Math.Pow(wkLV, M1);
			wkM2 = Math.Pow(wkUV, M2);
			try
			{
				return (wkM1 * wkM2);
			}
			catch (Exception)
			{
				return 1e300;
			}
		}
	}
}

/*
 * Builds a box-and-whisker chart model with one plot per retrieval in the family, each scaled
 * against that part's own spec limits. The titles come from the first statistics object, and the
 * third title is the label of the statistic chosen by the multcapvalue setting. For each retrieval
 * it fetches a dictionary of statistic strings and skips parts that lack either spec bound. It
 * then fills the box from the dictionary, storing a normalized value and, in the NN fields, the
 * raw one.
 */
using JalleRio.Charting.Models;
using System;
using System.Collections.Generic;

namespace JalleRio.Charting.RetrievalToModel
{
    public static class RTCDBoxAndWhisker
    {
        public static BoxAndWhiskerContainer Convert(DRANERELCfg cfg, ChartFamily family, ChartRequest request)
        {
            BoxAndWhiskerContainer bw = new BoxAndWhiskerContainer();
            VStats firstStatObj = (VStats)family.StatsObj(0);

            bw.Title1 = RTCDBase.GetDefaultChartTitle1(request.chartinfo.type[0], cfg, firstStatObj);
            // Title2 is built from the third-title format, not the second.
            bw.Title2 = RTCDBase.GetDefaultChartTitle3(request.chartinfo.type[0], cfg, firstStatObj);

            int VStatCode = cfg.GetInt(CfgItem.multcapvalue);
            bw.Title3 = firstStatObj.StatLabels.LabelOrDefaultSPC(VStatCode);

            bw.XAxis = "";
            bw.YAxis = "";
            // Limits are fixed at -1, 0 and 1 for every part and use the spec labels. Plotted
            // values pass through normalizeData with each part's spec bounds, while the NN fields
            // keep the raw numbers.
            bw.Limits = new ChartLimit()
            {
                Lower = -1.0,
                LowerLabel = cfg.GetStr(CfgItem.lslabel),
                Center = 0,
                CenterLabel = cfg.GetStr(CfgItem.mslabel),
                Upper = 1.0,
                UpperLabel = cfg.GetStr(CfgItem.uslabel),

            };
            bw.DrawOutsideSpec = cfg.GetBool(CfgItem.multcapshowall);

            int numParts = family.RetrievalCount();
            for (int prtNum = 0; prtNum < numParts; prtNum++)
            {
                Dictionary<int, string> dictSingle = RTCDSPC.GetSingleBoxAndWhiskerDictionary(family, prtNum, VStatCode);
                // Without both spec bounds there is nothing to normalize against, so that
                // retrieval gets no plot.
                if (!dictSingle.ContainsKey(VStatItem.Std_INDLS.GetHashCode()) || !dictSingle.ContainsKey(VStatItem.Std_INDUS.GetHashCode()))
                    continue;

                BoxAndWhisker b = new BoxAndWhisker();
                b.Name = family.StatStr(prtNum, VStatItem.Std_PARTNO);

                double lowerBound, upperBound;
                // TryParse leaves 0 when the text does not parse, so a bad bound becomes 0 rather
                // than raising an error.
                Double.TryParse(dictSingle[VStatItem.Std_INDLS.GetHashCode()], out lowerBound);
                Double.TryParse(dictSingle[VStatItem.Std_INDUS.GetHashCode()], out upperBound);

                double outlderVal;
                // When the maximum good value is missing, the upper whisker falls back to the
                // median, and the minimum does the same below. A part with only a median and
                // quartiles therefore draws both whiskers collapsed onto the median.
                if (dictSingle.ContainsKey(VStatItem.MaximumGoodValue.GetHashCode()))
                {
                    Double.TryParse(dictSingle[VStatItem.MaximumGoodValue.GetHashCode()], out outlderVal);
                    b.Maximum = RTCDSPC.normalizeData(outlderVal, lowerBound, upperBound);
                    b.NNMaximum = outlderVal;
                }
                else
                {
                    if (dictSingle.ContainsKey(VStatItem.Median.GetHashCode()))
                    {
                        Double.TryParse(dictSingle[VStatItem.Median.GetHashCode()], out outlderVal);
                        b.Maximum = RTCDSPC.normalizeData(outlderVal, lowerBound, upperBound);
                        b.NNMaximum = outlderVal;
                    }
                }

                if (dictSingle.ContainsKey(VStatItem.ThirdQuartile.GetHashCode()))
                {
                    Double.TryParse(dictSingle[VStatItem.ThirdQuartile.GetHashCode()], out outlderVal);
                    b.ThirdQuartile = RTCDSPC.normalizeData(outlderVal, lowerBound, upperBound);
                    b.NNThirdQuartile = outlderVal;
                }

                if (dictSingle.ContainsKey(VStatItem.Median.GetHashCode()))
                {
                    Double.TryParse(dictSingle[VStatItem.Median.GetHashCode()], out outlderVal);
                    b.Median = RTCDSPC.normalizeData(outlderVal, lowerBound, upperBound);
                    b.NNMedian = outlderVal;
                }

                if (dictSingle.ContainsKey(VStatItem.FirstQuartile.GetHashCode()))
                {
                    Double.TryParse(dictSingle[VStatItem.FirstQuartile.GetHashCode()], out outlderVal);
                    b.FirstQuartile = RTCDSPC.normalizeData(outlderVal, lowerBound, upperBound);
                    b.NNFirstQuartile = outlderVal;
                }

                if (dictSingle.ContainsKey(VStatItem.MinimumGoodValue.GetHashCode()))
                {
                    Double.TryParse(dictSingle[VStatItem.MinimumGoodValue.GetHashCode()], out outlderVal);
                    b.Minimum = RTCDSPC.normalizeData(outlderVal, lowerBound, upperBound);
                    b.NNMinimum = outlderVal;
                }
                else
                {
                    if (dictSingle.ContainsKey(VStatItem.Median.GetHashCode()))
                    {
                        Double.TryParse(dictSingle[VStatItem.Median.GetHashCode()], out outlderVal);
                        b.Minimum = RTCDSPC.normalizeData(outlderVal, lowerBound, upperBound);
                        b.NNMinimum = outlderVal;
                    }
                }

                // The chosen statistic is parsed and turned back into text, so a value that does
                // not parse shows as "0".
                if (dictSingle.ContainsKey(VStatCode))
                {
                    Double.TryParse(dictSingle[VStatCode], out outlderVal);
                    b.StatisticsValue = outlderVal.ToString();
                }

                // Plots is created when the first part is kept; if every part is skipped, it stays
                // as the container constructed it.
                if (bw.Plots == null)
                    bw.Plots = new List<BoxAndWhisker>();
                bw.Plots.Add(b);
            }
            return bw;
        }
    }
}

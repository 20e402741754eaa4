/*
 * Static helpers that turn retrieval and statistics values into chart model values: nullable plot
 * doubles and dates, point markers chosen from single-character flags, Highcharts symbols from
 * numeric codes, Y-axis scaling from a ChartFamily, a dictionary of box-and-whisker statistics for
 * one retrieval, and a center-relative normalization. The only state they share is the four
 * read-only marker strings, and each method works on its arguments alone, so they can be called in
 * any order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using JalleRio.Charting.Models;

namespace JalleRio.Charting.RetrievalToModel
{
    public static class RTCDSPC
    {
        /// <summary>
        /// Single-character strings that GetDataMarker compares whole against a point's flag field;
        /// a field must equal one exactly to get that marker.
        /// </summary>
        private static string outlier = new string('\u0004', 1);
        private static string bypass = new string('\u0005', 1);
        private static string operNote = new string('\u001E', 1);
        private static string failNote = new string('\u001F', 1);

        public static double? GetPlotPointDouble(Object col, int? numDec)
        {
            if (col is double)
            {
                if ((double)col == double.MaxValue) return null;
                double d = Convert.ToDouble(col.ToString());

                if ((d == double.MaxValue) || double.IsNaN(d))
                    return null;

                if (numDec.HasValue) return DRANERELMath.FormatDblAsDbl(d, numDec.Value);

                return d;
            }

            return null; //non-numeric values
        }
        /// <summary>
        /// A null flag or "+" means a plain point and returns null. Each of the four marker strings
        /// picks its own symbol and color, and any other text is treated as an extended-category
        /// marker that also becomes the point's Label.
        /// </summary>
        public static PointInformation GetDataMarker(Object col, Color failureColor, MarkerSymbol failureMarker, Color ecatColor, MarkerSymbol ecatMarker, Color bypassColor, MarkerSymbol bypassMarker, Color outlierColor, MarkerSymbol outlierMarker, Color operNoteColor, MarkerSymbol operNoteMarker)
        {
            if (col == null) return null;

            string field = col.ToString();

            if (field == "+") return null;  //null, or plain, so return null
            if (field == outlier) return new PointInformation { Type = outlierMarker, Color = outlierColor };
            if (field == bypass) return new PointInformation { Type = bypassMarker, Color = bypassColor };
            if (field == operNote) return new PointInformation  { Type = operNoteMarker, Color = operNoteColor };
            if (field == failNote) return new PointInformation { Type = failureMarker, Color = failureColor}; //failure marker

            //e-catagory marker
            return new PointInformation { Type = ecatMarker, Color = ecatColor, Label = col.ToString() };
        }

        public static MarkerSymbol ConvertDRANERELMarkerToHighchartSymbol(int marker)
        {
            // Several codes share one symbol, and -1, 17 and any unknown code all fall back to
            // circle.
            switch (marker)
            {
                case -1: return MarkerSymbol.circle;    // NoSymbol
                case 0: return MarkerSymbol.circle;     // Circle
                case 1: return MarkerSymbol.circle;     // Dot
                case 2: return MarkerSymbol.triangle;  // TriUp
                case 3: return MarkerSymbol.triangle;  // TriDwn
                case 4: return MarkerSymbol.triangledown;  // veeDwn
                case 5: return MarkerSymbol.triangledown;  // veeUp
                case 6: return MarkerSymbol.square;    // SquarSolid
                case 7: return MarkerSymbol.square;    // SquarOpen
                case 8: return MarkerSymbol.diamond;   // DiamSolid
                case 9: return MarkerSymbol.diamond;   // DiamOpen
                case 10: return MarkerSymbol.square;   // LongDash
                case 11: return MarkerSymbol.diamond;  // ShortDash
                case 12: return MarkerSymbol.circle;   // Asterisk
                case 13: return MarkerSymbol.circle;   // PlusSymbol
                case 14: return MarkerSymbol.circle;   // DotCross
                case 15: return MarkerSymbol.circle;   // DotSymbol
                case 16: return MarkerSymbol.circle;   // DotNoSymbol
                case 17: return MarkerSymbol.circle;   // Custom

                default:
                    return MarkerSymbol.circle;
            }
        }

        
        /// <summary>
        /// Null, blank or whitespace-only values return null without calling
        /// DRANERELStrings.StrToDate.
        /// </summary>
        public static DateTime? GetPlotPointDateTime(object col)
        {
            if (col == null) return null;

            string colStr = col.ToString();
            if (string.IsNullOrWhiteSpace(colStr)) return null;
            
            return DRANERELStrings.StrToDate(colStr);
        }
        /// <summary>
        /// Scales the Y axis of the chart from the family's high and low scale statistics,
        /// each one only when it holds a value.
        /// </summary>
        /// <param name="chart"></param>
        /// <param name="family"></param>
        public static void SetChartScaling(ChartBase chart, ChartFamily family)
        {
            // Any result that is not a double leaves YAxisMax as it was, which is null unless set
            // earlier.
            object hiScale = family.StatValue(VStatItem.Std_SCALEHI);
            if (hiScale is double)
            {
                chart.YAxisMax = (double)hiScale;
            }

            object lowScale = family.StatValue(VStatItem.Std_SCALELO);
            if (lowScale is double)
            {
                chart.YAxisMin = (double)lowScale;
            }
        }

        /// <summary>
        /// Builds a map from statistic number to its text for retrieval i. Each statistic is added
        /// only when its text parses as a number, and the original text is what gets stored. The
        /// fixed keys are all distinct, and statIndexAboveChart is added only if absent, so
        /// Dictionary.Add never meets a duplicate key.
        /// </summary>
        public static Dictionary<int, string> GetSingleBoxAndWhiskerDictionary(ChartFamily family, int i, int statIndexAboveChart)
        {
            var list = new Dictionary<int, string>();

            int int_value;
            double d;
            double lower1;
            double upper1;

            var gotLower1 = double.TryParse(family.StatStr(i, VStatItem.Std_INDLS), out lower1);
            var gotUpper1 = double.TryParse(family.StatStr(i, VStatItem.Std_INDUS), out upper1);

            // If both individual limits parse and differ, they go under keys 42 and 43. If only
            // one parses, the missing side comes from the mean plus or minus 4 SD; for example,
            // INDLS "2", a blank INDUS and MeanPlus4SD "9" give 42="2" and 43="9". Equal bounds
            // add neither key.
            if (gotLower1 && gotUpper1)
            {
                if (lower1 != upper1)
                {
                    list.Add(42, family.StatStr(i, VStatItem.Std_INDLS));
                    list.Add(43, family.StatStr(i, VStatItem.Std_INDUS));
                }
            }
            else if (gotLower1)
            {
                if (double.TryParse(family.StatStr(i, VStatItem.MeanPlus4SD), out upper1))
                {
                    if (lower1 != upper1)
                    {
                        list.Add(42, family.StatStr(i, VStatItem.Std_INDLS));
                        list.Add(43, family.StatStr(i, VStatItem.MeanPlus4SD));
                    }
                }
            }
            else if (gotUpper1)
            {
                if (double.TryParse(family.StatStr(i, VStatItem.MeanMinus4SD), out lower1))
                {
                    if (lower1 != upper1)
                    {
                        list.Add(42, family.StatStr(i, VStatItem.MeanMinus4SD));
                        list.Add(43, family.StatStr(i, VStatItem.Std_INDUS));
                    }
                }
            }


            // Each remaining statistic follows the same rule: a parse check, then the raw text
            // stored under its fixed key.
            if (double.TryParse(family.StatStr(i, VStatItem.MinimumGoodValue), out d))
            {
                list.Add(66, family.StatStr(i, VStatItem.MinimumGoodValue));
            }

            if (double.TryParse(family.StatStr(i, VStatItem.MaximumGoodValue), out d))
            {
                list.Add(65, family.StatStr(i, VStatItem.MaximumGoodValue));
            }

            if (double.TryParse(family.StatStr(i, VStatItem.FirstQuartile), out d))
            {
                list.Add(229, family.StatStr(i, VStatItem.FirstQuartile));
            }

            if (double.TryParse(family.StatStr(i, VStatItem.ThirdQuartile), out d))
            {
                list.Add(230, family.StatStr(i, VStatItem.ThirdQuartile));
            }

            if (double.TryParse(family.StatStr(i, VStatItem.Mean), out d))
            {
                list.Add(23, family.StatStr(i, VStatItem.Mean));
            }

            if (double.TryParse(family.StatStr(i, VStatItem.Median), out d))
            {
                list.Add(67, family.StatStr(i, VStatItem.Median));
            }

            if (double.TryParse(family.StatStr(i, VStatItem.StdDeviationSSD), out d))
            {
                list.Add(27, family.StatStr(i, VStatItem.StdDeviationSSD));
            }

            if (double.TryParse(family.StatStr(i, VStatItem.MeanPlus3SD), out d))
            {
                list.Add(87, family.StatStr(i, VStatItem.MeanPlus3SD));
            }

            if (double.TryParse(family.StatStr(i, VStatItem.MeanMinus3SD), out d))
            {
                list.Add(88, family.StatStr(i, VStatItem.MeanMinus3SD));
            }

            // When Distribution does not parse, TryParse leaves int_value at 0, so the block below
            // still runs.
            if (Int32.TryParse(family.StatValue(i, VStatItem.Distribution).ToString(), out int_value))
            {
                list.Add(117, family.StatValue(i, VStatItem.Distribution).ToString());
            }

            // skewness and kurtosis are important only if the distribution is not normal.
            if (int_value != 1)
            {
                if (double.TryParse(family.StatStr(i, VStatItem.A1), out d))
                {
                    list.Add(110, family.StatStr(i, VStatItem.A1));
                }

                if (double.TryParse(family.StatStr(i, VStatItem.A2), out d))
                {
                    list.Add(111, family.StatStr(i, VStatItem.A2));
                }

                if (double.TryParse(family.StatStr(i, VStatItem.M1), out d))
                {
                    list.Add(112, family.StatStr(i, VStatItem.M1));
                }

                if (double.TryParse(family.StatStr(i, VStatItem.M2), out d))
                {
                    list.Add(113, family.StatStr(i, VStatItem.M2));
                }

                if (double.TryParse(family.StatStr(i, VStatItem.NonNormalArea), out d))
                {
                    list.Add(114, family.StatStr(i, VStatItem.NonNormalArea));
                }
            }

            //Also, if user decided to put a statistic above the chart, then take care of that
            var vstats = (VStats)family.StatsObj(i);
            // The extra statistic is added only if this retrieval's VStats has it and no earlier
            // step already added that key.
            if ((vstats.StatExists(statIndexAboveChart)) && !list.ContainsKey(statIndexAboveChart))
            {
                list.Add(statIndexAboveChart, family.StatStr(i, statIndexAboveChart));
            }

            return list;
        }

        /// <summary>
        /// Maps rawData onto a scale where the midpoint of pdLo and pdHi is 0, pdHi is 1 and pdLo
        /// is -1. With pdLo 0 and pdHi 10 the center is 5, so 7.5 gives 2.5/5 = 0.5 and 2.5 gives
        /// 2.5/-5 = -0.5. Values outside the range go beyond 1 in size, as 15 gives 2.
        /// </summary>
        public static double normalizeData(double rawData, double pdLo, double pdHi)
        {
            double center = (pdHi + pdLo)/2;
            if (rawData == center) return 0; //on universal center of the plot data

            if (rawData > center) //positive direction of center line
            {
                // pdHi equals the center only when pdLo equals pdHi, which would make the divisor
                // 0, so 0 is returned instead.
                if (pdHi == center) return 0;
                return (rawData - center)/(pdHi - center);
            }

            //negative direction of center line
            if (pdLo == center) return 0;
            return (center - rawData)/(pdLo - center);
        }

    }
}

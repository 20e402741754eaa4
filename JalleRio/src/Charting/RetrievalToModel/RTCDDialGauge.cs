/*
 * Builds a gauge model from the request's gauge options. Min, max, value and the optional target
 * each resolve either to a user-entered number or to a family statistic that is parsed to a
 * double. Color bands are laid end to end, starting at Min. When min, max or value cannot be
 * resolved, no gauge is built and null is returned.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalleRio.Charting.Models;
using Newtonsoft.Json.Linq;

namespace JalleRio.Charting.RetrievalToModel
{
    public static class RTCDDialGauge
    {
        public static Gauge Convert(ChartFamily family, ChartRequest request)
        {
            var model = new Gauge();

            var isSPC = request.retrieval.spc;

            model.Title = RTCDBase.GetChartTitleForDataTable(family, isSPC);

            model.Min = GetStatValueDouble(family, request.chartinfo.gauge.min);
            model.Max = GetStatValueDouble(family, request.chartinfo.gauge.max);

            model.InnerTitle = family.StatLabel(request.chartinfo.gauge.value.statindex);

            model.Value = GetStatValueDouble(family, request.chartinfo.gauge.value);

            // A gauge needs all three of min, max and value, so Convert returns null when any of
            // them is missing.
            if (!(model.Min != null && model.Max != null && model.Value != null))
            {
                return null;
            }

            // The target is optional; it is null when none is requested or when its stat does not
            // parse.
            model.TargetValue = request.chartinfo.gauge.target == null ? null : GetStatValueDouble(family, request.chartinfo.gauge.target);

            if (request.chartinfo.gauge.bands != null && request.chartinfo.gauge.bands.Count > 0)
            {
                model.Bands = new List<Gauge.GaugeBand>();

                foreach (var band in request.chartinfo.gauge.bands)
                {
                    // Each band starts where the last accepted band ended, and the first band
                    // starts at Min.
                    var previousMax = (double?)null;
                    if (model.Bands.Count > 0)
                    {
                        previousMax = model.Bands[model.Bands.Count - 1].End;
                    }
                    else if (model.Min != null)
                    {
                        previousMax = model.Min;
                    }

                    var bandMax = GetStatValueDouble(family, band.max);

                    // A band is skipped when its max cannot be resolved or is not above its start.
                    // For example, with Min 0, band maxima 50, 40 and 80 give [0,50], then skip
                    // 40, then [50,80].
                    if (previousMax == null || bandMax == null ||
                        DRANERELMath.DblGreaterEqual(previousMax.Value, bandMax.Value))
                    {
                        continue;
                    }

                    //Check that we don't go over the max.
                    if (model.Max != null && bandMax > model.Max)
                    {
                        bandMax = model.Max;
                    }

                    model.Bands.Add(new Gauge.GaugeBand()
                    {
                        Color = System.Drawing.ColorTranslator.FromHtml(band.color.ToUpper()),
                        Start = previousMax,
                        End = bandMax
                    });
                }
            }

            return model;
        }

        private static double? GetStatValueDouble(ChartFamily family, GaugeOptions.StatValue stat)
        {
            // A statindex of -1 means the user value is returned as is, which may itself be null.
            if (stat.statindex == -1)
            {
                return stat.uservalue;
            }

            dynamic statValue;

            string strValue = null;

            // The stats object for the first family member is read as VStats or DStats, depending
            // on whether the family is SPC.
            if (family.SPC)
            {
                var familySPC = (VStats)family.StatsObj(0);
                statValue = familySPC.StatStr(stat.statindex);
            }
            else
            {
                var familyDMS = (DStats)family.StatsObj(0);
                statValue = familyDMS.StatStr(stat.statindex);
            }

            if(statValue != null)
            {
                strValue = statValue.ToString();
                // Only digits, the culture's decimal separator and minus signs are kept before
                // parsing, so exponents and units are dropped; for example "-12.5%" parses as -12.5.
                string decSep = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                strValue = new String(strValue.Where(x => Char.IsDigit(x) || decSep.IndexOf(x) >= 0 || x == '-').ToArray());

                // A string left empty by the filtering, or one that still fails to parse, yields
                // null.
                if(strValue.Length > 0)
                {
                    if(Double.TryParse(strValue.ToString(), out double actualValue))
                    {
                        return actualValue;
                    }
                }
            }
            
            return null;
        }

        /// <summary>
        /// Wraps a bare stat index in a StatValue with no user value, so an index of -1 here
        /// resolves to null.
        /// </summary>
        private static double? GetStatValueDouble(ChartFamily family, int index)
        {
            return GetStatValueDouble(family, new GaugeOptions.StatValue() { statindex = index, uservalue = null });
        }
    }
}

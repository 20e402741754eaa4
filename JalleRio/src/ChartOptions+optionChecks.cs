/*
 * Answers, as true-or-false lookups, whether a font, colour, line, report or marker option fits a
 * chart. Each kind of option comes as a pair of checks. The public check looks only at the option
 * and the spc flag. The private check first calls that public check and then narrows the answer by
 * ChartType, so an option passes only when both the flag and the chart type allow it. The
 * table-font check is the exception: it takes no spc flag and looks at the chart type alone. No
 * method reads or writes fields, so the checks can run in any order, and an option value that no
 * switch lists always ends in false.
 */
namespace JalleRio
{
    public partial class ChartOptions
    {
        /// <summary>
        /// Return true if table font option should not be disabled
        /// </summary>
        private bool tableFontOK(TableFonts tf, ChartType chtType)
        {
            // The answer depends on the chart type only. A TableFonts value other than Data,
            // StatList or StatTable skips every case and reaches the final false.
            switch (tf)
            {
                // The Data font is accepted only on the four data-table chart types: SPC and DMS,
                // single and multiple.
                case TableFonts.Data:
                    // A chart type that is not listed leaves this inner switch without returning,
                    // and the break below then leads to the final false.
                    switch (chtType)
                    {
                        case ChartType.SpcDataTable:
                        case ChartType.SpcMultDataTable:
                        case ChartType.DmsDataTable:
                        case ChartType.DmsMultDataTable:
                            return true;
                    }
                    break;
                // StatList works the other way round from the other two cases. The four listed
                // chart types break out to false, and every other chart type reaches the default
                // and returns true. For example, SpcDataTable gives true, while
                // SpcMultStatisticsTable gives false.
                case TableFonts.StatList:
                    switch (chtType)
                    {
                        case ChartType.SpcMultDataTable:
                        case ChartType.SpcMultStatisticsTable:
                        case ChartType.SpcMultCombinedControlChart:
                        case ChartType.DmsMultStatisticsTable:
                            // This break exits only the inner switch. The outer break that follows
                            // then reaches the final false, so the four types above are the only
                            // chart types that exclude StatList.
                            break;
                        default:
                            return true;
                    }
                    break;
                // StatTable is accepted on eleven chart types: the seven detail types,
                // SpcMultBoxWhisker, SpcMultCombinedControlChart and the two multiple statistics
                // tables. DmsStatisticsList, for example, gives false.
                case TableFonts.StatTable:
                    switch (chtType)
                    {
                        case ChartType.SpcMultBoxWhisker:
                        case ChartType.SpcMultStatisticsTable:
                        case ChartType.SpcMultCombinedControlChart:
                        case ChartType.DmsControlDetail:
                        case ChartType.DmsParetoDetail:
                        case ChartType.DmsDPUDetail:
                        case ChartType.DmsOEEDetail:
                        case ChartType.DmsMultParetoDetail:
                        case ChartType.DmsMultDPUDetail:
                        case ChartType.DmsMultOEEDetail:
                        case ChartType.DmsMultStatisticsTable:
                            return true;
                    }
                    break;
            }
            // Reached by Data or StatTable on a chart type they do not list, by StatList on its
            // four excluded types, and by any other TableFonts value.
            return false;
        }

        /// <summary>
        /// The coarse check uses only whether the chart is SPC. Group, spec and individual-limit
        /// label fonts need spc to be true, and every other listed font is accepted. A font not listed
        /// is not an option.
        /// </summary>
        public bool ChartFontOK(ChartFonts chartFont, bool spc)
        {
            // The chart type is not looked at here; the private chartFontOK adds that check on
            // top. Fourteen fonts are listed. Eleven pass for either spc value, and three depend
            // on it.
            switch (chartFont)
            {
                case ChartFonts.Title1:
                case ChartFonts.Title2:
                case ChartFonts.Title3:
                case ChartFonts.ControlLabels:
                case ChartFonts.GateLabels:
                case ChartFonts.XAxisLabels:
                case ChartFonts.YAxisLabels:
                case ChartFonts.AxisTitle:
                case ChartFonts.AddText:
                case ChartFonts.DataLabels:
                case ChartFonts.DataGrid:
                    return true;
                case ChartFonts.GrpLabels:
                case ChartFonts.SpecLabels:
                case ChartFonts.IndLimLabels:
                    // Comparing with true gives the same result as spc itself. GrpLabels with spc
                    // false therefore returns false, and chartFontOK then rejects it for every
                    // chart type.
                    return (spc == true);
            }
            // The members not listed are the chart library's own names, with no configuration keys.
            return false;
        }

        /// <summary>
        /// Return false if chart font option should be disabled
        /// </summary>
        private bool chartFontOK(ChartFonts chartFont, bool spc, ChartType chtType)
        {
            // The coarse check runs first. A font that needs spc true fails here when spc is
            // false, before any chart type is looked at. The switch below then limits each font to
            // its own chart types.
            if (ChartFontOK(chartFont, spc))
            {
                switch (chartFont)
                {
                    // These nine fonts take the plotted SPC and DMS chart types but no table,
                    // list, monitor or detail type. For example, Title1 with SpcDataTable falls
                    // through to the final false, while Title1 with DmsOEE returns true.
                    case ChartFonts.Title1:
                    case ChartFonts.Title2:
                    case ChartFonts.Title3:
                    case ChartFonts.XAxisLabels:
                    case ChartFonts.YAxisLabels:
                    case ChartFonts.AxisTitle:
                    case ChartFonts.AddText:
                    case ChartFonts.DataLabels:
                    case ChartFonts.DataGrid:
                        switch (chtType)
                        {
                            case ChartType.SpcControlChart:
                            case ChartType.SpcHistogram:
                            case ChartType.SpcCombinationChart:
                            case ChartType.SpcCusumChart:
                            case ChartType.SpcXBarMRRange:
                            case ChartType.SpcScatterChart:
                            case ChartType.SpcTrendChart:
                            case ChartType.SpcEwmaChart:
                            case ChartType.SpcMovingAverageChart:
                            case ChartType.SpcTimeAxisChart:
                            case ChartType.SpcProbabilityPlot:
                            case ChartType.SpcPerformance:
                            case ChartType.SpcMultCharts:
                            case ChartType.SpcMultBoxWhisker:
                            case ChartType.SpcMultCombinedControlChart:
                            case ChartType.SpcPairedSample:
                            case ChartType.DmsControlChart:
                            case ChartType.DmsParetoDfctPctTotalDfct:
                            case ChartType.DmsParetoDfctPctTotalSS:
                            case ChartType.DmsParetoCostPctDfctCost:
                            case ChartType.DmsParetoCostPctTotalCost:
                            case ChartType.DmsParetoDfctPerUnit:
                            case ChartType.DmsParetoSigma:
                            case ChartType.DmsDPUChart:
                            case ChartType.DmsYieldChart:
                            case ChartType.DmsCostChart:
                            case ChartType.DmsOEE:
                            case ChartType.DmsOEEAvail:
                            case ChartType.DmsOEEPerf:
                            case ChartType.DmsOEEQual:
                            case ChartType.DmsOEECombined:
                            case ChartType.DmsMultParetoDfctPctTotalDfct:
                            case ChartType.DmsMultParetoDfctPctTotalSS:
                            case ChartType.DmsMultParetoCostPctDfctCost:
                            case ChartType.DmsMultParetoCostPctTotalCost:
                            case ChartType.DmsMultParetoDfctPerUnit:
                            case ChartType.DmsMultParetoSigma:
                            case ChartType.DmsMultDPUChart:
                            case ChartType.DmsMultYieldChart:
                            case ChartType.DmsMultCostChart:
                            case ChartType.DmsMultOEE:
                            case ChartType.DmsMultOEEAvail:
                            case ChartType.DmsMultOEEPerf:
                            case ChartType.DmsMultOEEQual:
                            case ChartType.DmsMultOEECombined:
                                return true;
                        }
                        // Ends this font's case when no chart type matched, so control reaches the
                        // final false.
                        break;
                    // Control and gate label fonts use a narrower list than the general fonts.
                    // SpcMultBoxWhisker, SpcPairedSample and every Pareto and OEE chart type are
                    // left out. For example, GateLabels on DmsParetoSigma gives false, while
                    // GateLabels on DmsCostChart gives true.
                    case ChartFonts.ControlLabels:
                    case ChartFonts.GateLabels:
                        switch (chtType)
                        {
                            case ChartType.SpcControlChart:
                            case ChartType.SpcHistogram:
                            case ChartType.SpcCombinationChart:
                            case ChartType.SpcCusumChart:
                            case ChartType.SpcXBarMRRange:
                            case ChartType.SpcScatterChart:
                            case ChartType.SpcTrendChart:
                            case ChartType.SpcEwmaChart:
                            case ChartType.SpcMovingAverageChart:
                            case ChartType.SpcTimeAxisChart:
                            case ChartType.SpcProbabilityPlot:
                            case ChartType.SpcPerformance:
                            case ChartType.SpcMultCharts:
                            case ChartType.SpcMultCombinedControlChart:
                            case ChartType.DmsControlChart:
                            case ChartType.DmsDPUChart:
                            case ChartType.DmsYieldChart:
                            case ChartType.DmsCostChart:
                            case ChartType.DmsMultDPUChart:
                            case ChartType.DmsMultYieldChart:
                            case ChartType.DmsMultCostChart:
                                return true;
                        }
                        break;
                    // Group labels pass the coarse check only when spc is true, and then only on
                    // eleven SPC chart types. Histogram, probability plot, box-whisker, combined
                    // control and paired-sample charts fall to false. For example, GrpLabels with
                    // spc true gives true on SpcTrendChart and false on SpcHistogram.
                    case ChartFonts.GrpLabels:
                        switch (chtType)
                        {
                            case ChartType.SpcControlChart:
                            case ChartType.SpcCombinationChart:
                            case ChartType.SpcCusumChart:
                            case ChartType.SpcXBarMRRange:
                            case ChartType.SpcScatterChart:
                            case ChartType.SpcTrendChart:
                            case ChartType.SpcEwmaChart:
                            case ChartType.SpcMovingAverageChart:
                            case ChartType.SpcTimeAxisChart:
                            case ChartType.SpcPerformance:
                            case ChartType.SpcMultCharts:
                                return true;
                        }
                        break;
                    // Spec and individual-limit labels take the SPC types of the general list
                    // except SpcPairedSample. No DMS type is listed, and the coarse check already
                    // requires spc to be true.
                    case ChartFonts.SpecLabels:
                    case ChartFonts.IndLimLabels:
                        switch (chtType)
                        {
                            case ChartType.SpcControlChart:
                            case ChartType.SpcHistogram:
                            case ChartType.SpcCombinationChart:
                            case ChartType.SpcCusumChart:
                            case ChartType.SpcXBarMRRange:
                            case ChartType.SpcScatterChart:
                            case ChartType.SpcTrendChart:
                            case ChartType.SpcEwmaChart:
                            case ChartType.SpcMovingAverageChart:
                            case ChartType.SpcTimeAxisChart:
                            case ChartType.SpcProbabilityPlot:
                            case ChartType.SpcPerformance:
                            case ChartType.SpcMultCharts:
                            case ChartType.SpcMultBoxWhisker:
                            case ChartType.SpcMultCombinedControlChart:
                                return true;
                        }
                        break;
                }
            }
            // Reached when the coarse check fails, or when the font's case found no matching chart
            // type.
            return false;
        }

        /// <summary>
        /// Background, plot, data and grid row colours are accepted for any spc value. CuSum and
        /// zone colours need spc true; no other colour is an option.
        /// </summary>
        public bool ChartColorOK(ChartColors chartColor, bool spc)
        {
            // Like ChartFontOK, this checks only the colour and the spc flag; chartColorOK narrows
            // the answer by chart type. Five colours pass for either flag, and five need spc true.
            switch (chartColor)
            {
                case ChartColors.Background:
                case ChartColors.Plot:
                case ChartColors.Data:
                case ChartColors.DataGridEven:
                case ChartColors.DataGridOdd:
                    return true;
                case ChartColors.CuSumBar:
                case ChartColors.C1C2Zone:
                case ChartColors.Zone1:
                case ChartColors.Zone2:
                case ChartColors.Zone3:
                    return (spc == true);
            }
            // The members not listed are the chart library's own names, with no configuration keys.
            return false;
        }

        /// <summary>
        /// Return true if chart color option should not be disabled
        /// </summary>
        private bool chartColorOK(ChartColors chartColor, bool spc, ChartType chtType)
        {
            // Colours that need spc true fail at this first step when spc is false. Every other
            // listed colour goes on to the chart-type switch.
            if (ChartColorOK(chartColor, spc))
            {
                switch (chartColor)
                {
                    // Background, plot and data colours use the same chart list as the general
                    // fonts in chartFontOK, so table, list, monitor and detail chart types get
                    // false.
                    case ChartColors.Background:
                    case ChartColors.Plot:
                    case ChartColors.Data:
                        switch (chtType)
                        {
                            case ChartType.SpcControlChart:
                            case ChartType.SpcHistogram:
                            case ChartType.SpcCombinationChart:
                            case ChartType.SpcCusumChart:
                            case ChartType.SpcXBarMRRange:
                            case ChartType.SpcScatterChart:
                            case ChartType.SpcTrendChart:
                            case ChartType.SpcEwmaChart:
                            case ChartType.SpcMovingAverageChart:
                            case ChartType.SpcTimeAxisChart:
                            case ChartType.SpcProbabilityPlot:
                            case ChartType.SpcPerformance:
                            case ChartType.SpcMultCharts:
                            case ChartType.SpcMultBoxWhisker:
                            case ChartType.SpcMultCombinedControlChart:
                            case ChartType.SpcPairedSample:
                            case ChartType.DmsControlChart:
                            case ChartType.DmsParetoDfctPctTotalDfct:
                            case ChartType.DmsParetoDfctPctTotalSS:
                            case ChartType.DmsParetoCostPctDfctCost:
                            case ChartType.DmsParetoCostPctTotalCost:
                            case ChartType.DmsParetoDfctPerUnit:
                            case ChartType.DmsParetoSigma:
                            case ChartType.DmsDPUChart:
                            case ChartType.DmsYieldChart:
                            case ChartType.DmsCostChart:
                            case ChartType.DmsOEE:
                            case ChartType.DmsOEEAvail:
                            case ChartType.DmsOEEPerf:
                            case ChartType.DmsOEEQual:
                            case ChartType.DmsOEECombined:
                            case ChartType.DmsMultParetoDfctPctTotalDfct:
                            case ChartType.DmsMultParetoDfctPctTotalSS:
                            case ChartType.DmsMultParetoCostPctDfctCost:
                            case ChartType.DmsMultParetoCostPctTotalCost:
                            case ChartType.DmsMultParetoDfctPerUnit:
                            case ChartType.DmsMultParetoSigma:
                            case ChartType.DmsMultDPUChart:
                            case ChartType.DmsMultYieldChart:
                            case ChartType.DmsMultCostChart:
                            case ChartType.DmsMultOEE:
                            case ChartType.DmsMultOEEAvail:
                            case ChartType.DmsMultOEEPerf:
                            case ChartType.DmsMultOEEQual:
                            case ChartType.DmsMultOEECombined:
                                return true;
                        }
                        break;
                    // The CuSum bar and C1C2 zone colours apply to exactly one chart type. With
                    // spc true they give true on SpcCusumChart and false on SpcControlChart.
                    case ChartColors.CuSumBar:
                    case ChartColors.C1C2Zone:
                        if (chtType == ChartType.SpcCusumChart)
                            return true;
                        break;
                    // Zone colours cover nine SPC chart types. Compared with the data-grid colours
                    // below, SpcMultCharts is included here and SpcTrendChart is not, so Zone1 on
                    // a trend chart gives false.
                    case ChartColors.Zone1:
                    case ChartColors.Zone2:
                    case ChartColors.Zone3:
                        switch (chtType)
                        {
                            case ChartType.SpcControlChart:
                            case ChartType.SpcCombinationChart:
                            case ChartType.SpcCusumChart:
                            case ChartType.SpcXBarMRRange:
                            case ChartType.SpcScatterChart:
                            case ChartType.SpcEwmaChart:
                            case ChartType.SpcMovingAverageChart:
                            case ChartType.SpcTimeAxisChart:
                            case ChartType.SpcMultCharts:
                                return true;
                        }
                        break;
                    // Data-grid row colours pass the coarse check for either spc value. Here they
                    // keep nine SPC chart types plus DmsControlChart, which is also the only chart
                    // type paired with the DMS control data-grid reports in reportOK.
                    case ChartColors.DataGridEven:
                    case ChartColors.DataGridOdd:
                        switch (chtType)
                        {
                            case ChartType.SpcControlChart:
                            case ChartType.SpcCombinationChart:
                            case ChartType.SpcCusumChart:
                            case ChartType.SpcXBarMRRange:
                            case ChartType.SpcScatterChart:
                            case ChartType.SpcTrendChart:
                            case ChartType.SpcEwmaChart:
                            case ChartType.SpcMovingAverageChart:
                            case ChartType.SpcTimeAxisChart:
                            case ChartType.DmsControlChart:
                                return true;
                        }
                        break;
                }
            }
            // Reached when the coarse check fails or when no chart type matched the colour's case.
            return false;
        }

        /// <summary>
        /// Spec, individual-limit, part, anchor and histogram-curve lines need spc true. Ten-times
        /// and OEE goal and accept lines need spc false. Data, control, gate, axis and grid lines
        /// are accepted for either; a line not listed is not an option.
        /// </summary>
        public bool LineOK(Lines line, bool spc)
        {
            // The lines fall into three groups. Five need spc true, five pass for either value,
            // and three need spc false. A line not listed gives false.
            switch (line)
            {
                case Lines.Spec:
                case Lines.IndLim:
                case Lines.Part:
                case Lines.Anchor:
                case Lines.HistoCurve:
                    return (spc == true);
                case Lines.Data:
                case Lines.Control:
                case Lines.Gate:
                case Lines.Axis:
                case Lines.Grid:
                    return true;
                case Lines.TenX:
                case Lines.OEEGoal:
                case Lines.OEEAccept:
                    return (spc == false);
            }
            // The members not listed are the dialogs' own names, with no configuration keys.
            return false;
        }

        /// <summary>
        /// Return true if line option should not be disabled
        /// </summary>
        private bool lineOK(Lines line, bool spc, ChartType chtType)
        {
            // LineOK's spc requirement decides first. For example, Lines.TenX with spc true stops
            // here with false, even on DmsDPUChart.
            if (LineOK(line, spc))
            {
                switch (line)
                {
                    // Part and anchor lines need spc true and one of eleven SPC chart types.
                    // SpcPairedSample is included, but the histogram, probability plot,
                    // performance, box-whisker and combined control chart types are not.
                    case Lines.Part:
                    case Lines.Anchor:
                        switch (chtType)
                        {
                            case ChartType.SpcControlChart:
                            case ChartType.SpcCombinationChart:
                            case ChartType.SpcCusumChart:
                            case ChartType.SpcXBarMRRange:
                            case ChartType.SpcScatterChart:
                            case ChartType.SpcTrendChart:
                            case ChartType.SpcEwmaChart:
                            case ChartType.SpcMovingAverageChart:
                            case ChartType.SpcTimeAxisChart:
                            case ChartType.SpcMultCharts:
                            case ChartType.SpcPairedSample:
                                return true;
                        }
                        break;
                    // Spec and individual-limit lines accept all sixteen SPC plotted chart types,
                    // including SpcPairedSample, which the spec label font in chartFontOK does not
                    // accept.
                    case Lines.Spec:
                    case Lines.IndLim:
                        switch (chtType)
                        {
                            case ChartType.SpcControlChart:
                            case ChartType.SpcHistogram:
                            case ChartType.SpcCombinationChart:
                            case ChartType.SpcCusumChart:
                            case ChartType.SpcXBarMRRange:
                            case ChartType.SpcScatterChart:
                            case ChartType.SpcTrendChart:
                            case ChartType.SpcEwmaChart:
                            case ChartType.SpcMovingAverageChart:
                            case ChartType.SpcTimeAxisChart:
                            case ChartType.SpcProbabilityPlot:
                            case ChartType.SpcPerformance:
                            case ChartType.SpcMultCharts:
                            case ChartType.SpcMultBoxWhisker:
                            case ChartType.SpcMultCombinedControlChart:
                            case ChartType.SpcPairedSample:
                                return true;
                        }
                        break;
                    // The histogram curve needs spc true and applies to only three chart types.
                    // SpcControlChart, for example, gives false.
                    case Lines.HistoCurve:
                        switch (chtType)
                        {
                            case ChartType.SpcHistogram:
                            case ChartType.SpcCombinationChart:
                            case ChartType.SpcMultBoxWhisker:
                                return true;
                        }
                        break;
                    // Gate, axis and grid lines pass LineOK for either spc value. They take the
                    // plotted SPC and DMS types except the OEE ones, so Grid on DmsOEE gives
                    // false, while Grid on DmsParetoSigma gives true.
                    case Lines.Gate:
                    case Lines.Axis:
                    case Lines.Grid:
                        switch (chtType)
                        {
                            case ChartType.SpcControlChart:
                            case ChartType.SpcHistogram:
                            case ChartType.SpcCombinationChart:
                            case ChartType.SpcCusumChart:
                            case ChartType.SpcXBarMRRange:
                            case ChartType.SpcScatterChart:
                            case ChartType.SpcTrendChart:
                            case ChartType.SpcEwmaChart:
                            case ChartType.SpcMovingAverageChart:
                            case ChartType.SpcTimeAxisChart:
                            case ChartType.SpcProbabilityPlot:
                            case ChartType.SpcPerformance:
                            case ChartType.SpcMultCharts:
                            case ChartType.SpcMultBoxWhisker:
                            case ChartType.SpcMultCombinedControlChart:
                            case ChartType.SpcPairedSample:
                            case ChartType.DmsControlChart:
                            case ChartType.DmsParetoDfctPctTotalDfct:
                            case ChartType.DmsParetoDfctPctTotalSS:
                            case ChartType.DmsParetoCostPctDfctCost:
                            case ChartType.DmsParetoCostPctTotalCost:
                            case ChartType.DmsParetoDfctPerUnit:
                            case ChartType.DmsParetoSigma:
                            case ChartType.DmsDPUChart:
                            case ChartType.DmsYieldChart:
                            case ChartType.DmsCostChart:
                            case ChartType.DmsMultParetoDfctPctTotalDfct:
                            case ChartType.DmsMultParetoDfctPctTotalSS:
                            case ChartType.DmsMultParetoCostPctDfctCost:
                            case ChartType.DmsMultParetoCostPctTotalCost:
                            case ChartType.DmsMultParetoDfctPerUnit:
                            case ChartType.DmsMultParetoSigma:
                            case ChartType.DmsMultDPUChart:
                            case ChartType.DmsMultYieldChart:
                            case ChartType.DmsMultCostChart:
                                return true;
                        }
                        break;
                    // Data and control lines share one chart list. SpcHistogram is not on it, so
                    // neither line applies there.
                    case Lines.Data:
                    case Lines.Control:
                        switch (chtType)
                        {
                            // The scatter chart is handled apart from the rest: only the control
                            // line returns true, and a data line breaks to the final false.
                            case ChartType.SpcScatterChart:
                                if (line == Lines.Control)
                                    return true;
                                break;
                            case ChartType.SpcControlChart:
                            case ChartType.SpcCombinationChart:
                            case ChartType.SpcCusumChart:
                            case ChartType.SpcXBarMRRange:
                            case ChartType.SpcTrendChart:
                            case ChartType.SpcEwmaChart:
                            case ChartType.SpcMovingAverageChart:
                            case ChartType.SpcTimeAxisChart:
                            case ChartType.SpcProbabilityPlot:
                            case ChartType.SpcPerformance:
                            case ChartType.SpcMultCharts:
                            case ChartType.SpcMultCombinedControlChart:
                            case ChartType.SpcPairedSample:
                            case ChartType.DmsControlChart:
                            case ChartType.DmsDPUChart:
                            case ChartType.DmsYieldChart:
                            case ChartType.DmsCostChart:
                            case ChartType.DmsMultDPUChart:
                            case ChartType.DmsMultYieldChart:
                            case ChartType.DmsMultCostChart:
                                return true;
                        }
                        break;
                    // The OEE goal and accept lines need spc false and one of sixteen DMS types:
                    // the single and multiple DPU, yield and cost charts, and every OEE chart.
                    // Because of the default, this inner switch returns on every path, so no break
                    // follows it.
                    case Lines.OEEGoal:
                    case Lines.OEEAccept:
                        switch (chtType)
                        {
                            case ChartType.DmsDPUChart:
                            case ChartType.DmsYieldChart:
                            case ChartType.DmsCostChart:
                            case ChartType.DmsOEE:
                            case ChartType.DmsOEEAvail:
                            case ChartType.DmsOEEPerf:
                            case ChartType.DmsOEEQual:
                            case ChartType.DmsOEECombined:
                            case ChartType.DmsMultDPUChart:
                            case ChartType.DmsMultYieldChart:
                            case ChartType.DmsMultCostChart:
                            case ChartType.DmsMultOEE:
                            case ChartType.DmsMultOEEAvail:
                            case ChartType.DmsMultOEEPerf:
                            case ChartType.DmsMultOEEQual:
                            case ChartType.DmsMultOEECombined:
                                return true;
                            default:
                                return false;
                        }
                    // TenX needs spc false and one of the two DPU chart types. DmsYieldChart, for
                    // example, gives false.
                    case Lines.TenX:
                        if (chtType == ChartType.DmsDPUChart || chtType == ChartType.DmsMultDPUChart)
                            return true;
                        break;

                }
            }
            // Reached when LineOK fails, or when a line's case found no matching chart type.
            return false;
        }

        /// <summary>
        /// Each report type belongs to one side. SPC reports need spc true, and DMS reports such as
        /// the detail reports and the DMS control data grids need spc false. A report not listed is
        /// not an option.
        /// </summary>
        public bool ReportOK(ReportType report, bool spc)
        {
            // SPC reports return spc itself, and DMS reports return its negation, so for any flag
            // value only one of the two groups can pass. Six reports are SPC and nine are DMS.
            switch (report)
            {
                case ReportType.StatisticsListSPC:
                case ReportType.StatisticsTableSPC:
                case ReportType.DataTableSPC:
                case ReportType.CtlDataGridStaticSPC:
                case ReportType.CtlDataGridDynamicSPC:
                case ReportType.MonitorTable:
                    // Returning spc directly is the same as comparing it with true.
                    return spc;
                case ReportType.StatisticsListDMS:
                case ReportType.StatisticsTableDMS:
                case ReportType.DataTableDMS:
                case ReportType.ParetoDetail:
                case ReportType.DPUDetail:
                case ReportType.ControlDetail:
                case ReportType.OEEDetail:
                case ReportType.CtlDataGridStaticDMS:
                case ReportType.CtlDataGridDynamicDMS:
                    return (spc == false);
            }
            // The members not listed are the chart library's own names, with no configuration keys.
            return false;
        }

        /// <summary>
        /// Returns true only when ReportOK accepts the report for this spc value and the chart type
        /// is one of the types paired with that report. Every report accepts either one or two
        /// chart types, except the SPC control data grids, which take nine.
        /// </summary>
        private bool reportOK(ReportType report, bool spc, ChartType chtType)
        {
            // For example, DataTableDMS with spc false and DmsMultDataTable gives true. With spc
            // true, the same report stops here with false.
            if (ReportOK(report, spc))
            {
                switch (report)
                {
                    // The two SPC control data-grid reports take the same nine SPC chart types as
                    // the data-grid row colours in chartColorOK.
                    case ReportType.CtlDataGridStaticSPC:
                    case ReportType.CtlDataGridDynamicSPC:
                        switch (chtType)
                        {
                            case ChartType.SpcControlChart:
                            case ChartType.SpcCombinationChart:
                            case ChartType.SpcCusumChart:
                            case ChartType.SpcXBarMRRange:
                            case ChartType.SpcScatterChart:
                            case ChartType.SpcTrendChart:
                            case ChartType.SpcEwmaChart:
                            case ChartType.SpcMovingAverageChart:
                            case ChartType.SpcTimeAxisChart:
                                return true;
                        }
                        break;
                    // DataTableSPC is paired with SpcDataTable only. SpcMultDataTable is not
                    // listed here, so it gives false for this report.
                    case ReportType.DataTableSPC:
                        if (chtType == ChartType.SpcDataTable)
                            return true;
                        break;
                    case ReportType.MonitorTable:
                        if (chtType == ChartType.SpcMonitorTable)
                            return true;
                        break;
                    case ReportType.StatisticsListSPC:
                        if (chtType == ChartType.SpcStatisticsList)
                            return true;
                        break;
                    // The SPC statistics table is paired only with SpcMultStatisticsTable.
                    case ReportType.StatisticsTableSPC:
                        if (chtType == ChartType.SpcMultStatisticsTable)
                            return true;
                        break;
                    // Both DMS control data-grid reports are paired only with DmsControlChart.
                    case ReportType.CtlDataGridStaticDMS:
                    case ReportType.CtlDataGridDynamicDMS:
                        if (chtType == ChartType.DmsControlChart)
                            return true;
                        break;
                    case ReportType.DataTableDMS:
                        if (chtType == ChartType.DmsDataTable ||
                           chtType == ChartType.DmsMultDataTable)
                            return true;
                        break;
                    case ReportType.ControlDetail:
                        if (chtType == ChartType.DmsControlDetail)
                            return true;
                        break;
                    case ReportType.DPUDetail:
                        if (chtType == ChartType.DmsDPUDetail ||
                            chtType == ChartType.DmsMultDPUDetail)
                            return true;
                        break;
                    // The OEE, DPU, Pareto and DMS list reports each accept a single-chart type
                    // and its multiple-chart counterpart.
                    case ReportType.OEEDetail:
                        if (chtType == ChartType.DmsMultOEEDetail ||
                            chtType == ChartType.DmsOEEDetail)
                            return true;
                        break;
                    case ReportType.ParetoDetail:
                        if (chtType == ChartType.DmsParetoDetail ||
                            chtType == ChartType.DmsMultParetoDetail)
                            return true;
                        break;
                    case ReportType.StatisticsListDMS:
                        if (chtType == ChartType.DmsStatisticsList ||
                            chtType == ChartType.DmsMultStatisticsList)
                            return true;
                        break;
                    // The DMS statistics table is paired only with DmsMultStatisticsTable.
                    case ReportType.StatisticsTableDMS:
                        if (chtType == ChartType.DmsMultStatisticsTable)
                            return true;
                        break;
                }
            }
            // Reached when ReportOK fails or when the chart type is not one of the report's pairs.
            return false;
        }

        /// <summary>
        /// Only individual-data markers need spc true, and the four OEE markers need spc false. The
        /// other listed markers are accepted; a marker not listed is not an option.
        /// </summary>
        public bool MarkerOK(Markers marker, bool spc)
        {
            // The markers split three ways by spc. Data and the five markers from Out to Bypass
            // pass for either value, IndData needs spc true, and the four OEE markers need spc
            // false.
            switch (marker)
            {
                case Markers.Data:
                    return true;
                case Markers.IndData:
                    return (spc == true);
                case Markers.Out:
                case Markers.Popup:
                case Markers.Failure:
                case Markers.Event:
                case Markers.Bypass:
                    return true;
                case Markers.OEE:
                case Markers.OEEA:
                case Markers.OEEP:
                case Markers.OEEQ:
                    return (spc == false);
            }
            // A marker value not listed above ends here as false.
            return false;
        }

        /// <summary>
        /// Return true if marker option should not be disabled
        /// </summary>
        private bool markerOK(Markers marker, bool spc, ChartType chtType)
        {
            // MarkerOK must pass first. IndData with spc false, or an OEE marker with spc true,
            // therefore fails before the chart type is checked.
            if (MarkerOK(marker, spc))
            {
                switch (marker)
                {
                    // Data markers accept twenty chart types. SpcHistogram and SpcPerformance are
                    // not among them, so a data marker on either gives false.
                    case Markers.Data:
                        switch (chtType)
                        {
                            case ChartType.SpcControlChart:
                            case ChartType.SpcCombinationChart:
                            case ChartType.SpcCusumChart:
                            case ChartType.SpcXBarMRRange:
                            case ChartType.SpcScatterChart:
                            case ChartType.SpcTrendChart:
                            case ChartType.SpcEwmaChart:
                            case ChartType.SpcMovingAverageChart:
                            case ChartType.SpcTimeAxisChart:
                            case ChartType.SpcProbabilityPlot:
                            case ChartType.SpcMultCharts:
                            case ChartType.SpcMultCombinedControlChart:
                            case ChartType.SpcPairedSample:
                            case ChartType.DmsControlChart:
                            case ChartType.DmsDPUChart:
                            case ChartType.DmsYieldChart:
                            case ChartType.DmsCostChart:
                            case ChartType.DmsMultDPUChart:
                            case ChartType.DmsMultYieldChart:
                            case ChartType.DmsMultCostChart:
                                return true;
                        }
                        break;
                    // Individual-data markers need spc true and apply only to SpcMultBoxWhisker.
                    case Markers.IndData:
                        if (chtType == ChartType.SpcMultBoxWhisker)
                            return true;
                        break;
                    // The five markers from Out to Bypass share one list: eleven SPC chart types
                    // plus DmsControlChart.
                    case Markers.Out:
                    case Markers.Popup:
                    case Markers.Failure:
                    case Markers.Event:
                    case Markers.Bypass:
                        switch (chtType)
                        {
                            case ChartType.SpcControlChart:
                            case ChartType.SpcCombinationChart:
                            case ChartType.SpcCusumChart:
                            case ChartType.SpcXBarMRRange:
                            case ChartType.SpcScatterChart:
                            case ChartType.SpcTrendChart:
                            case ChartType.SpcEwmaChart:
                            case ChartType.SpcMovingAverageChart:
                            case ChartType.SpcTimeAxisChart:
                            case ChartType.SpcMultCharts:
                            case ChartType.SpcPairedSample:
                            case ChartType.DmsControlChart:
                                return true;
                        }
                        break;
                    // OEE markers need spc false and one of the ten OEE chart types, single or
                    // multiple. DmsDPUChart, for example, gives false.
                    case Markers.OEE:
                    case Markers.OEEA:
                    case Markers.OEEP:
                    case Markers.OEEQ:
                        switch (chtType)
                        {
                            case ChartType.DmsOEE:
                            case ChartType.DmsOEEAvail:
                            case ChartType.DmsOEEPerf:
                            case ChartType.DmsOEEQual:
                            case ChartType.DmsOEECombined:
                            case ChartType.DmsMultOEE:
                            case ChartType.DmsMultOEEAvail:
                            case ChartType.DmsMultOEEPerf:
                            case ChartType.DmsMultOEEQual:
                            case ChartType.DmsMultOEECombined:
                                return true;
                        }
                        break;
                }
            }
            // Reached when MarkerOK fails or when the marker's case found no matching chart type.
            return false;
        }
    }
}

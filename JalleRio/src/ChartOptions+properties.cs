using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace JalleRio
{
    /// <summary>
    /// A class for holding user defined chart settings.
    /// </summary>
    public partial class ChartOptions
    {
        /// <summary>
        /// Snapshots the current text colour of all three table kinds from another options object.
        /// Each read goes through GetTableForeColor, so missing entries come back as black rather
        /// than being left out.
        /// </summary>
        private Dictionary<TableFonts, Color> existingTableForeColors(ChartOptions chartOpt)
        {
            Dictionary<TableFonts, Color> colors = new Dictionary<TableFonts, Color>();

            // Add throws on a duplicate key, but each key is added once to a fresh dictionary, so
            // this cannot fail.
            colors.Add(TableFonts.Data, chartOpt.GetTableForeColor(TableFonts.Data));
            colors.Add(TableFonts.StatList, chartOpt.GetTableForeColor(TableFonts.StatList));
            colors.Add(TableFonts.StatTable, chartOpt.GetTableForeColor(TableFonts.StatTable));

            return colors;
        }

        /// <summary>
        /// Builds the background colours for the three table kinds from the configuration store,
        /// one configuration item per table kind.
        /// </summary>
        private Dictionary<TableFonts, Color> defaultTableBackColors()
        {
            Dictionary<TableFonts, Color> colors = new Dictionary<TableFonts, Color>();

            colors.Add(TableFonts.Data, cfg.GetColor(CfgItem.tablebackcolordata));
            colors.Add(TableFonts.StatList, cfg.GetColor(CfgItem.tablebackcolorstatlist));
            colors.Add(TableFonts.StatTable, cfg.GetColor(CfgItem.tablebackcolorstattable));

            return colors;
        }

        /// <summary>
        /// Snapshots the background colour of all three table kinds from another options object;
        /// missing entries come back as white through GetTableBackColor.
        /// </summary>
        private Dictionary<TableFonts, Color> existingTableBackColors(ChartOptions chartOpt)
        {
            Dictionary<TableFonts, Color> colors = new Dictionary<TableFonts, Color>();

            colors.Add(TableFonts.Data, chartOpt.GetTableBackColor(TableFonts.Data));
            colors.Add(TableFonts.StatList, chartOpt.GetTableBackColor(TableFonts.StatList));
            colors.Add(TableFonts.StatTable, chartOpt.GetTableBackColor(TableFonts.StatTable));

            return colors;
        }

        /// <summary>
        /// Builds the alternating-colour flags for the three table kinds from the configuration
        /// store.
        /// </summary>
        private Dictionary<TableFonts, bool> defaultTableColorAlt()
        {
            Dictionary<TableFonts, bool> colors = new Dictionary<TableFonts, bool>();

            colors.Add(TableFonts.Data, cfg.GetBool(CfgItem.tablecoloraltdata));
            colors.Add(TableFonts.StatList, cfg.GetBool(CfgItem.tablecoloraltstatlist));
            colors.Add(TableFonts.StatTable, cfg.GetBool(CfgItem.tablecoloraltstattable));

            return colors;
        }

        /// <summary>
        /// Snapshots the alternating-colour flags from another options object; missing entries come
        /// back as false through GetTableColorAlt.
        /// </summary>
        private Dictionary<TableFonts, bool> existingTableColorAlt(ChartOptions chartOpt)
        {
            Dictionary<TableFonts, bool> colors = new Dictionary<TableFonts, bool>();

            colors.Add(TableFonts.Data, chartOpt.GetTableColorAlt(TableFonts.Data));
            colors.Add(TableFonts.StatList, chartOpt.GetTableColorAlt(TableFonts.StatList));
            colors.Add(TableFonts.StatTable, chartOpt.GetTableColorAlt(TableFonts.StatTable));

            return colors;
        }

        /// <summary>
        /// Allows the RTF Border Mode Chart to be set.
        /// </summary>
        public ChartRTFBorderMode RTFBorderMode { get; set; }

        /// <summary>
        /// Allows the width of the RTF Border lines to be set.
        /// </summary>
        public int RTFBorderWidth { get; set; }

        /// <summary>
        /// Allows the number of records to include to be set.
        /// </summary>
        public int RTFBorderRecordsToInclude { get; set; }

        /// <summary>
        /// Allows the display pareto values option to be set/changed.
        /// </summary>
        public bool DisplayParetoValues
        {
            get
            {
                return displayParetoValues;
            }
            set
            {
                displayParetoValues = value;
            }
        }

        /// <summary>
        /// Allows the XGrid value to be set.
        /// </summary>
        public bool XGrid
        {
            get
            {
                return xGrid;
            }
            set
            {
                xGrid = value;
            }
        }

        /// <summary>
        /// Allows the YGrid value to be set.
        /// </summary>
        public bool YGrid
        {
            get
            {
                return yGrid;
            }
            set
            {
                yGrid = value;
            }
        }

        /// <summary>
        /// Allows the LogDPUAxis value to be set/changed.
        /// </summary>
        public bool LogDPUAxis
        {
            get
            {
                return logDPUAxis;
            }
            set
            {
                logDPUAxis = value;
            }
        }

        /// <summary>
        /// Allows the ShowMarkers flag to be set/changed.
        /// </summary>
        public bool ShowMarkers
        {
            get
            {
                return showMarkers;
            }
            set
            {
                showMarkers = value;
            }
        }

        /// <summary>
        /// Allows the SkipNoData flag to be set.
        /// </summary>
        public bool SkipNoData
        {
            get
            {
                return skipNoData;
            }
            set
            {
                skipNoData = value;
            }
        }

        /// <summary>
        /// Allows the SkipNoDataMultCharts flag to be set/changed 
        /// </summary>
        public bool SkipNoDataMultCharts
        {
            get
            {
                return skipNoDataMultCharts;
            }
            set
            {
                skipNoDataMultCharts = value;
            }
        }

        /// <summary>
        /// Allows the DispDelims flag to be set/changed.
        /// </summary>
        public bool DispDelims
        {
            get
            {
                return dispDelims;
            }
            set
            {
                dispDelims = value;
            }
        }

        /// <summary>
        /// Allows AnchorLines flag to be set/changed.
        /// </summary>
        public bool AnchorLines
        {
            get
            {
                return doAnchorLines;
            }
            set
            {
                doAnchorLines = value;
            }
        }

        /// <summary>
        /// Allows PartLines flag to be set/changed.
        /// </summary>
        public bool PartLines
        {
            get
            {
                return doPartLines;
            }
            set
            {
                doPartLines = value;
            }
        }

        /// <summary>
        /// Allows the MaxCats to be set/changed.
        /// </summary>
        public int MaxCats
        {
            get
            {
                return maxCats;
            }
            set
            {
                maxCats = value;
            }
        }

        /// <summary>
        /// Allows XLab to be set/changed.
        /// </summary>
        public int XLabel
        {
            get
            {
                return xLab;
            }
            set
            {
                xLab = value;
            }
        }

        /// <summary>
        /// Allows the DispSegments to be set/changed.
        /// </summary>
        public string DispSegments
        {
            get
            {
                return dispSegments;
            }
            set
            {
                dispSegments = value;
            }
        }

        /// <summary>
        /// Allows TraceLabel to be set/changed.
        /// </summary>
        public int TraceLabel
        {
            get
            {
                return traceLabel;
            }
            set
            {
                traceLabel = value;
            }
        }

        /// <summary>
        /// Allows the TraceLen to be set/changed.
        /// </summary>
        public int TraceLen
        {
            get
            {
                return traceLen;
            }
            set
            {
                traceLen = value;
            }
        }

        /// <summary>
        /// Allows YLab to be set/changed.
        /// </summary>
        public int YAxisLabel
        {
            get
            {
                return yLab;
            }
            set
            {
                yLab = value;
            }
        }

        /// <summary>
        /// Allows SmartLimits to be set or changed.
        /// </summary>
        public int SmartLimits
        {
            get
            {
                return smartLimits;
            }
            set
            {
                smartLimits = value;
            }
        }

        /// <summary>
        /// Allows the bar chart and range to be combined into 1 graph with 2 sections.
        /// </summary>
        public int CombinedChart
        {
            get
            {
                return combinedChart;
            }
            set
            {
                combinedChart = value;
            }
        }

        /// <summary>
        /// Allows the 2nd part of a combined chart to be set/changed.
        /// </summary>
        public int CombinedX
        {
            get
            {
                return combinedX;
            }
            set
            {
                combinedX = value;
            }
        }

        /// <summary>
        /// Allows the 2nd part of a combined chart to be set or changed.
        /// </summary>
        public int CombinedR
        {
            get
            {
                return combinedR;
            }
            set
            {
                combinedR = value;
            }
        }

        /// <summary>
        /// Allows the mean line to be displayed in a combined chart.
        /// </summary>
        public bool CombinedMean
        {
            get
            {
                return combinedMean;
            }
            set
            {
                combinedMean = value;
            }
        }

        /// <summary>
        /// Allows the DataPattern fill to be set or changed.
        /// </summary>
        public HatchStyle DataPattern
        {
            get
            {
                return dataPattern;
            }
            set
            {
                dataPattern = value;
            }
        }

        /// <summary>
        /// Allows the TraceStyle to be set or changed.
        /// </summary>
        public int TraceStyle
        {
            get
            {
                return traceStyle;
            }
            set
            {
                traceStyle = value;
            }
        }

        /// <summary>
        /// Allows the TickStyle to be set or changed.
        /// </summary>
        public int TickStyle
        {
            get
            {
                return tickStyle;
            }
            set
            {
                tickStyle = value;
            }
        }

        /// <summary>
        /// Allows the DPUBar value to be set or changed.
        /// </summary>
        public bool DPUBar
        {
            get
            {
                return dpubar;
            }
            set
            {
                dpubar = value;
            }
        }

        /// <summary>
        /// Allows the DPUCostBar value to be set or changed.
        /// </summary>
        public bool DPUCostBar
        {
            get
            {
                return dpucostbar;
            }
            set
            {
                dpucostbar = value;
            }
        }

        /// <summary>
        /// Allows the DPUDisplayValues flag to be set or changed.
        /// </summary>
        public bool DPUDisplayValues
        {
            get
            {
                return dpudispvals;
            }
            set
            {
                dpudispvals = value;
            }
        }

        /// <summary>
        /// Allows the ShowMultCapData Flag to be set or changed.
        /// </summary>
        public bool ShowMultCapData
        {
            get
            {
                return showmultcapdata;
            }
            set
            {
                showmultcapdata = value;
            }
        }

        /// <summary>
        /// Allows the MultCapGraph value to be set or changed.
        /// </summary>
        public int MultCapGraph
        {
            get
            {
                return multcapgraph;
            }
            set
            {
                multcapgraph = value;
            }
        }

        /// <summary>
        /// Allows the MultCapValue value to be set or changed.
        /// </summary>
        public int MultCapValue
        {
            get
            {
                return multcapvalue;
            }
            set
            {
                multcapvalue = value;
            }
        }

        /// <summary>
        /// Allows the MultCapBoxValues flag to be set or changed.
        /// </summary>
        public bool MultCapBoxValues
        {
            get
            {
                return multcapboxvalues;
            }
            set
            {
                multcapboxvalues = value;
            }
        }

        /// <summary>
        /// Allows the MultCapShowAll flag to be set or changed.
        /// </summary>
        public bool MultCapShowAll
        {
            get
            {
                return multcapshowall;
            }
            set
            {
                multcapshowall = value;
            }
        }

        /// <summary>
        /// Allows the MultChart value to be set or changed.
        /// </summary>
        public int MultChart
        {
            get
            {
                return multchart;
            }
            set
            {
                multchart = value;
            }
        }

        /// <summary>
        /// Allows the MarkerPri string to be set or changed.
        /// </summary>
        public string MarkerPri
        {
            get
            {
                return markerPri;
            }
            set
            {
                markerPri = value;
            }
        }

        /// <summary>
        /// Allows the ControlDrawBarChart flag to be set or changed.
        /// </summary>
        public bool ControlDrawBarChart
        {
            get
            {
                return controlDrawBarChart;
            }
            set
            {
                controlDrawBarChart = value;
            }
        }

        /// <summary>
        /// Allows the ControlDrawIndData flag to be set or changed.
        /// </summary>
        public bool ControlDrawIndData
        {
            get
            {
                return controlDrawIndData;
            }
            set
            {
                controlDrawIndData = value;
            }
        }

        /// <summary>
        /// Allows the ControlScrollData flag to be set or changed.
        /// </summary>
        public bool ControlScrollData
        {
            get
            {
                return controlScrollData;
            }
            set
            {
                controlScrollData = value;
            }
        }

        /// <summary>
        /// Allows the ControlDrawRangeChart flag to be set or changed.
        /// </summary>
        public bool ControlDrawRangeChart
        {
            get
            {
                return controlDrawRangeChart;
            }
            set
            {
                controlDrawRangeChart = value;
            }
        }

        /// <summary>
        /// Allows the ControlShowDataTable flag to be set or changed.
        /// </summary>
        public bool ControlShowDataTable
        {
            get
            {
                return controlShowDataTable;
            }
            set
            {
                controlShowDataTable = value;
            }
        }

        /// <summary>
        /// Allows the SigmaStripesBasedOn value to be set or changed.
        /// </summary>
        public int SigmaStripesBasedOn
        {
            get
            {
                return sigmaStripesBasedOn;
            }
            set
            {
                sigmaStripesBasedOn = value;
            }
        }

        /// <summary>
        /// Allows the C1C2 Bar chart flag to be set or changed.
        /// </summary>
        public bool CusumC1C2Bar
        {
            get
            {
                return cusumC1C2;
            }
            set
            {
                cusumC1C2 = value;
            }
        }

        /// <summary>
        /// Allows the LabelAngle value to be set/changed.
        /// </summary>
        public int LabelAngle
        {
            get
            {
                return labelAngle;
            }
            set
            {
                labelAngle = value;
            }
        }

        /// <summary>
        /// Allows LabelFrequency value to be set/changed.
        /// </summary>
        public int LabelFrequency
        {
            get
            {
                return labelFrequency;
            }
            set
            {
                labelFrequency = value;
            }
        }

        /// <summary>
        /// Allows the ScrollQuantity value to be set/changed.
        /// </summary>
        public int ScrollQuantity
        {
            get
            {
                return scrollQuantity;
            }
            set
            {
                scrollQuantity = value;
            }
        }

        /// <summary>
        /// Allows the ShowStats flag to be set/changed.
        /// </summary>
        public bool ShowStats
        {
            get
            {
                return showStats;
            }
            set
            {
                showStats = value;
            }
        }

        /// <summary>
        /// Allows the TenX flag to be set/changed.
        /// </summary>
        public bool TenX
        {
            get
            {
                return tenX;
            }
            set
            {
                tenX = value;
            }
        }

        /// <summary>
        /// Allows the DPUData value to be set/changed.
        /// </summary>
        public int DPUData
        {
            get
            {
                return dpudata;
            }
            set
            {
                dpudata = value;
            }
        }

        /// <summary>
        /// Allows the ChartBackgroundPicture string to be set/changed.
        /// </summary>
        public string ChartBackgroundPicture
        {
            get
            {
                return chartbackgroundpic;
            }
            set
            {
                chartbackgroundpic = value;
            }
        }

        /// <summary>
        /// Allows the ParetoBarOrientation value to be set/changed.
        /// </summary>
        public int ParetoBarOrientation
        {
            get
            {
                return paretobarorientation;
            }
            set
            {
                paretobarorientation = value;
            }
        }

        /// <summary>
        /// Allows the ParetoHideOther flag to be set/changed. 
        /// </summary>
        public bool ParetoHideOther
        {
            get
            {
                return paretohideother;
            }
            set
            {
                paretohideother = value;
            }
        }

        /// <summary>
        /// Allows the Pareto cumulative line on flag to be set/changed.
        /// </summary>
        public bool ParetoCumulativeLineOn
        {
            get
            {
                return paretocumulativelineon;
            }
            set
            {
                paretocumulativelineon = value;
            }
        }

        /// <summary>
        /// Allows the ColorDataWithRTF flag to be set or changed.
        /// </summary>
        public bool ColorDataWithRTF
        {
            get
            {
                return colordatawithrtf;
            }
            set
            {
                colordatawithrtf = value;
            }
        }

        /// <summary>
        /// Allows the Multiple Chart Data Table Columns to be Set or Changed.
        /// </summary>
        public int MultDataTableColumns
        {
            get
            {
                // A stored value of zero is read as one column, so callers never see zero columns;
                // negative values are returned unchanged.
                if (mdtcolumns == 0)
                {
                    return 1;
                }
                else
                    return mdtcolumns;
            }
            set
            {
                mdtcolumns = value;
            }
        }

        /// <summary>
        /// Allows the Multiple Chart Data Table Date Span to be Set or Changed.
        /// </summary>
        public int MultDataTableDateSpan
        {
            get
            {
                return mdtdatespan;
            }
            set
            {
                mdtdatespan = value;
            }
        }

        /// <summary>
        /// Allows the Multiple Chart Data Table Match to be Set or Changed.
        /// </summary>
        public long MultDataTableMatch
        {
            get
            {
                return mdtmatch;
            }
            set
            {
                mdtmatch = value;
            }
        }

        /// <summary>
        /// Allows the Multiple Chart Data Table Row flag to be set or changed.
        /// - If the multiple chart data table row flag is true, when multiple
        /// charts are displayed with the data table enabled, the data table
        /// row display is used.
        /// - If the multiple chart data table row flag is false, when multiple
        /// charts are displayed with data table enabled, the data table column
        /// display is used.
        /// </summary>
        public bool MultDataTableRow
        {
            get
            {
                return mdtrow;
            }
            set
            {
                mdtrow = value;
            }
        }

        /// <summary>
        /// Allows the Bar3D flag to be set or changed.
        /// </summary>
        public bool Bar3D
        {
            get
            {
                return bar3D;
            }
            set
            {
                bar3D = value;
            }
        }

        /// <summary>
        /// Indicates whether or not we're using the spc chart.
        /// </summary>
        public bool SPC
        {
            // There is no setter, so this flag can only be changed from inside the class.
            get
            {
                return spc;
            }
        }

        /// <summary>
        /// Allows the PerfChtShowData flag to be set or changed.
        /// </summary>
        public bool PerfChtShowData
        {
            get
            {
                return perfchtshowdata;
            }
            set
            {
                perfchtshowdata = value;
            }
        }

        /// <summary>
        /// Allows the PerfChtGraph value to be set or changed.
        /// </summary>
        public int PerfChtGraph
        {
            get
            {
                return perfchtgraph;
            }
            set
            {
                perfchtgraph = value;
            }
        }

        /// <summary>
        /// Allows the PerfChtValue value to be set or changed.
        /// </summary>
        public int PerfChtValue
        {
            get
            {
                return perfchtvalue;
            }
            set
            {
                perfchtvalue = value;
            }
        }

        /// <summary>
        /// Allows the PerfChtBoxValues flag to be set or changed.
        /// </summary>
        public bool PerfChtBoxValues
        {
            get
            {
                return perfchtboxvalues;
            }
            set
            {
                perfchtboxvalues = value;
            }
        }

        /// <summary>
        /// Allows the PerfChtShowAll flag to be set or changed.
        /// </summary>
        public bool PerfChtShowAll
        {
            get
            {
                return perfchtshowall;
            }
            set
            {
                perfchtshowall = value;
            }
        }

        /// <summary>
        /// Allows the PerfChtDispSpecValues flag to be set or changed.
        /// </summary>
        public bool PerfChtDispSpecValues
        {
            get
            {
                return perfchtdisplayspecvalues;
            }
            set
            {
                perfchtdisplayspecvalues = value;
            }
        }

        /// <summary>
        /// Allows the DMSCost value to be set or changed.
        /// </summary>
        public int DMSCost
        {
            get
            {
                return dmsCost;
            }
            set
            {
                dmsCost = value;
            }
        }

        /// <summary>
        /// Allows the OEEColorOptions value to be set or changed.
        /// </summary>
        public int OEEColorOptions
        {
            get
            {
                return oeecoloroptions;
            }
            set
            {
                oeecoloroptions = value;
            }
        }

        /// <summary>
        /// Allows the MonitorMaxCountStd to be changed or set.
        /// </summary>
        public int MonitorMaxCountStd
        {
            get
            {
                return monitormaxcountstd;
            }
            set
            {
                monitormaxcountstd = value;
            }
        }

        /// <summary>
        /// Allows the MonitorTableMode value to be set or changed.
        /// </summary>
        public int MonitorTableMode
        {
            get
            {
                return monitortablemode;
            }
            set
            {
                monitortablemode = value;
            }
        }

        /// <summary>
        /// Allows the OEEColorAbove value to be changed.
        /// </summary>
        public Color OEEColorAbove
        {
            get
            {
                return oeecolorabove;
            }
            set
            {
                oeecolorabove = value;
            }
        }

        /// <summary>
        /// Allows the OEEColorBelow value to be changed.
        /// </summary>
        public Color OEEColorBelow
        {
            get
            {
                return oeecolorbelow;
            }
            set
            {
                oeecolorbelow = value;
            }
        }

        /// <summary>
        /// Allows the OEEColorBetween value to be changed.
        /// </summary>
        public Color OEEColorBetween
        {
            get
            {
                return oeecolorbetween;
            }
            set
            {
                oeecolorbetween = value;
            }
        }

        /// <summary>
        /// Allows the OEEDispBars value to be set or changed.
        /// </summary>
        public bool OEEDispBars
        {
            get
            {
                return oeedispbars;
            }
            set
            {
                oeedispbars = value;
            }
        }

        /// <summary>
        /// Allows the OEEDispVals value to be set or changed.
        /// </summary>
        public bool OEEDispVals
        {
            get
            {
                return oeedispvals;
            }
            set
            {
                oeedispvals = value;
            }
        }

        /// <summary>
        /// Allows the OEEScaleUpper value to be set or changed.
        /// </summary>
        public double OEEScaleUpper
        {
            get
            {
                return oeescaleupper;
            }
            set
            {
                oeescaleupper = value;
            }
        }

        /// <summary>
        /// Allows the OEEScaleLower value to be set or changed.
        /// </summary>
        public double OEEScaleLower
        {
            get
            {
                return oeescalelower;
            }
            set
            {
                oeescalelower = value;
            }
        }

        /// <summary>
        /// Allows the OEEChartLimits value to be set or changed.
        /// </summary>
        public int OEEChcartLimits
        {
            get
            {
                return oeechartlimits;
            }
            set
            {
                oeechartlimits = value;
            }
        }

        /// <summary>
        /// Allows the OEE TopN value to be set or changed.
        /// </summary>
        public int OEETopN { get; set; }

        /// <summary>
        /// Gets the color of a certain type of chart.
        /// </summary>
        /// <param name="color">The type of chart to get the color for.</param>
        /// <returns>A color.</returns>
        public Color GetChartColor(ChartColors color)
        {
            if (chartColors.ContainsKey(color))
            {
                return chartColors[color];
            }
            else
                return Color.White;
        }

        /// <summary>
        /// Gets the font of a chart.
        /// </summary>
        /// <param name="font">The type of font to get(title/subtitle/note).</param>
        /// <returns>A font.</returns>
        public Font GetChartFont(ChartFonts font)
        {
            if (chartFonts.ContainsKey(font))
            {
                return chartFonts[font];
            }
            else
                return new Font("SansSerif", 10, FontStyle.Bold);
        }

        /// <summary>
        /// Gets the font color for a certain type of chart.
        /// </summary>
        /// <param name="font">The type of font to get the color for.</param>
        /// <returns>A color</returns>
        public Color GetChartFontColor(ChartFonts font)
        {
            if (chartFontColors.ContainsKey(font))
            {
                return chartFontColors[font];
            }
            else
                return Color.Black;
        }

        /// <summary>
        /// Gets the font of a chart's table.
        /// </summary>
        /// <param name="font">The table font(data table, statistic list, or statistic table).</param>
        /// <returns>A font.</returns>
        public Font GetTableFont(TableFonts font)
        {
            if (tableFonts.ContainsKey(font))
            {
                return tableFonts[font];
            }
            else
                return new Font("SansSerif", 8, FontStyle.Bold);
        }

        /// <summary>
        /// Gets the color of a chart table's font.
        /// </summary>
        /// <param name="font">The type of the table.</param>
        /// <returns>A color.</returns>
        public Color GetTableForeColor(TableFonts font)
        {
            if (tableForeColors.ContainsKey(font))
            {
                return tableForeColors[font];
            }
            else
                return Color.Black;
        }

        /// <summary>
        /// Gets the color behind each line of a table.
        /// </summary>
        /// <param name="font">The table font (data, statistic list, or statistic table)</param>
        /// <returns>A background color</returns>
        public Color GetTableBackColor(TableFonts font)
        {
            if (tableBackColors.ContainsKey(font))
            {
                return tableBackColors[font];
            }
            else
                return Color.White;
        }

        /// <summary>
        /// Gets the alternating colors boolean for a table's font.
        /// </summary>
        /// <param name="font">The table font (data, stat list, stat table)</param>
        /// <returns>Yes if alternating colors, no if not.</returns>
        public bool GetTableColorAlt(TableFonts font)
        {
            if (tableColorAlt.ContainsKey(font))
            {
                return tableColorAlt[font];
            }
            else
                return false;
        }

        /// <summary>
        /// Gets the dash style(solid, dashes, etc.) of all lines of a certain type.
        /// </summary>
        /// <param name="line">The type of lines to get the style of.</param>
        /// <returns>A DashStyle</returns>
        public DashStyle GetLineType(Lines line)
        {
            if (lineTypes.ContainsKey(line))
            {
                return lineTypes[line];
            }
            else
                return DashStyle.Solid;
        }

        /// <summary>
        /// Gets the line width for lines of a certain type.
        /// </summary>
        /// <param name="line">The type of lines to get the width of.</param>
        /// <returns>The width.</returns>
        public int GetLineWidth(Lines line)
        {
            if (lineWidths.ContainsKey(line))
            {
                return lineWidths[line];
            }
            else
                return 0;
        }

        /// <summary>
        /// Gets the color of a certain type of line(centerline, control limits, spec limits, etc.)
        /// </summary>
        /// <param name="line">The type of line to get the color of.</param>
        /// <returns>A color.</returns>
        public Color GetLineColor(Lines line)
        {
            if (lineColors.ContainsKey(line))
            {
                return lineColors[line];
            }
            else
                return Color.Black;
        }

        /// <summary>
        /// Gets the type of a certain data marker.
        /// </summary>
        /// <param name="marker">The type of marker to get.</param>
        /// <returns>An integer that corresponds to the type of marker.</returns>
        public int GetMarkerType(Markers marker)
        {
            if (markerTypes.ContainsKey(marker))
            {
                return markerTypes[marker];
            }
            else
                return 0;
        }

        /// <summary>
        /// Gets the chart skin.
        /// </summary>
        public string ChartSkin { get; set; }

        /// <summary>
        /// Gets the color of a certain kind of data marker.
        /// </summary>
        /// <param name="marker">The type of marker to get the color of.</param>
        /// <returns>A color.</returns>
        public Color GetMarkerColor(Markers marker)
        {
            if (markerColors.ContainsKey(marker))
            {
                return markerColors[marker];
            }
            else
                return Color.Blue;
        }

        /// <summary>
        /// Gets the width of a certain kind of data marker.
        /// </summary>
        /// <param name="marker">The type of marker to get the width of.</param>
        /// <returns>An integer describing the width of the marker.</returns>
        public int GetMarkerWidth(Markers marker)
        {
            if (markerWidths.ContainsKey(marker))
            {
                return markerWidths[marker];
            }
            else
                return 8;
        }

        /// <summary>
        /// Gets OEE Target (percentage).
        /// </summary>
        /// <param name="target">The type of OEE to get target for.</param>
        /// <returns>A Percentage.</returns>
        public double GetOEETarget(OEETarget target)
        {
            if (oeetargets.ContainsKey(target))
            {
                return oeetargets[target];
            }
            else
                return HSIMath.Sentinel();
        }

        /// <summary>
        /// Gets the text for a certain kind of chart note.
        /// </summary>
        /// <param name="label">The type of chart note to get.</param>
        /// <returns>The text of the chart note.</returns>
        public string GetLabel(Labels label)
        {
            if (labels.ContainsKey(label))
            {
                return labels[label];
            }
            else
                return string.Empty;
        }

        /// <summary>
        /// Gets the type of limit(post control limit, production limit, etc.) to display(high,low,none).
        /// </summary>
        /// <param name="limit">The type of limit to get.</param>
        /// <returns>An enumerated type describing if to display the high or low or no limits.</returns>
        public LimitsToDisplay GetLimits(Limits limit)
        {
            if (limits.ContainsKey(limit))
            {
                return limits[limit];
            }
            else
                return LimitsToDisplay.Both;
        }

        /// <summary>
        /// Gets the value of flag for whether or not those chart settings are set/unset.
        /// </summary>
        /// <param name="chart">The number of the chart to check.</param>
        /// <returns>Whether or not setting is set/unset.</returns>
        public bool GetSigmaStripes(ChartType chart)
        {
            if (sigmaStripes.ContainsKey(chart))
            {
                return sigmaStripes[chart];
            }
            else
                return false;
        }

        /// <summary>
        /// Allows the PSAC chart name to be retrieved if a certain class of psac charts is displayed.
        /// </summary>
        /// <param name="pt">The value of the PSAC class to retrieve.</param>
        /// <returns>A string representing the name of the PSAC chart type.</returns>
        public string GetPSACName(PSACType pt)
        {
            // Naming is delegated to the psac member; a rename through SetPSACName without setDict
            // is reflected here too.
            return psac.Name(pt);
        }

        /// <summary>
        /// Allows the Report chart name to be retrieved if a certain report row or name is displayed.
        /// </summary>
        /// <param name="rt">The value of the Report class to retrieve.</param>
        /// <returns>A string representing the name of the Report chart type.</returns>
        public string GetReportName(ReportType rt)
        {
            return report.Name(rt);
        }

        /// <summary>
        /// Allows the specific PSAC statistics to be retrieved.
        /// </summary>
        /// <param name="pt">An enum value that represents a certain class of PSAC chart.</param>
        /// <param name="found">If the information was found or not.</param>
        /// <returns>If a string list containing the statistics is found for that type.</returns>
        public List<int> GetPSACStats(PSACType pt, ref bool found)
        {
            // The found flag is written by the psac lookup, so callers should check it before
            // using the returned list.
            return psac.Statistics(pt, ref found);
        }

        /// <summary>
        /// Allows the specific Report items to be retrieved.
        /// </summary>
        /// <param name="rt">An enum value that represents a certain class of Report chart.</param>
        /// <param name="found">If the information was found or not.</param>
        /// <returns>If a string list containing the report items is found for that type.</returns>
        public object GetReportItems(ReportType rt, ref bool found)
        {
            // The result is typed as object, so callers must cast it, and should check found
            // before doing so.
            return report.Items(rt, ref found);
        }

        /// <summary>
        /// Sets the chart color of a specific chart.
        /// </summary>
        /// <param name="color">The type of chart to be set/changed.</param>
        /// <param name="value">An RGB value for the color.</param>
        public void SetChartColor(ChartColors color, Color value)
        {
            // The indexer adds the key when absent and replaces it when present, so setting the
            // same colour twice never throws; the same holds for every setter below that writes to
            // a dictionary.
            chartColors[color] = value;
        }

        /// <summary>
        /// Sets the font of the chart label, or subtitle, etc.
        /// </summary>
        /// <param name="font">The type of chart font to be set/changed.</param>
        /// <param name="value">A font.</param>
        public void SetChartFont(ChartFonts font, Font value)
        {
            // The stored Font is kept by reference, and the previous font for this key is dropped
            // without being disposed.
            chartFonts[font] = value;
        }

        /// <summary>
        /// Sets the font color for a chart label or subtitle or etc.
        /// </summary>
        /// <param name="font">The type of chart font to be set/changed.</param>
        /// <param name="value">An RGB value for the color of the font.</param>
        public void SetChartFontColor(ChartFonts font, Color value)
        {
            chartFontColors[font] = value;
        }

        /// <summary>
        /// Sets the font of a chart's table.
        /// </summary>
        /// <param name="font">the type of table to set.</param>
        /// <param name="value">A font object.</param>
        public void SetTableFont(TableFonts font, Font value)
        {
            // The stored Font is kept by reference, and the previous table font for this key is
            // dropped without being disposed.
            tableFonts[font] = value;
        }

        /// <summary>
        /// Sets the color of the text of a chart's table.
        /// </summary>
        /// <param name="font">The type of table font.</param>
        /// <param name="value">An RGB color.</param>
        public void SetTableForeColor(TableFonts font, Color value)
        {
            tableForeColors[font] = value;
        }

        /// <summary>
        /// Sets the color of the background of the tables being shown with the chart.
        /// </summary>
        /// <param name="font">The type of table font.</param>
        /// <param name="value">An RGB value.</param>
        public void SetTableBackColor(TableFonts font, Color value)
        {
            tableBackColors[font] = value;
        }

        /// <summary>
        /// Sets the alternating colors flag for the tables of a chart.
        /// </summary>
        /// <param name="font">The type of table font.</param>
        /// <param name="value">The flag that indicates whether or not the table colors will be alternated.</param>
        public void SetTableColorAlt(TableFonts font, bool value)
        {
            tableColorAlt[font] = value;
        }

        /// <summary>
        /// Sets the dash pattern for a certain kind of line.
        /// For example, the control or spec lines might be set to dashed instead of solid.
        /// </summary>
        /// <param name="line">The type of line to have its dash pattern set/changed.</param>
        /// <param name="value">The type of dash pattern.</param>
        public void SetLineType(Lines line, DashStyle value)
        {
            lineTypes[line] = value;
        }

        /// <summary>
        /// Sets the line width for a certain kinf of line(control,spec, etc.)
        /// </summary>
        /// <param name="line">The line thickness to be set/changed.</param>
        /// <param name="value">The value for the thickness of the line. This corresponds to a ChartLineWidth object.</param>
        public void SetLineWidth(Lines line, int value)
        {
            lineWidths[line] = value;
        }

        /// <summary>
        /// Sets the color of a certain kind of line.
        /// </summary>
        /// <param name="line">The type of line to have its color set/changed.</param>
        /// <param name="value">An RGB value that represents the color of the line desired.</param>
        public void SetLineColor(Lines line, Color value)
        {
            lineColors[line] = value;
        }

        /// <summary>
        /// Sets the type of marker to use on a chart.
        /// </summary>
        /// <param name="marker">The type of available markers.</param>
        /// <param name="value">The corresponding number of the type of marker.</param>
        public void SetMarkerType(Markers marker, int value)
        {
            markerTypes[marker] = value;
        }

        /// <summary>
        /// Sets the width of a certain type of marker to use on charts.
        /// </summary>
        /// <param name="marker">The type of available markers.</param>
        /// <param name="value">The thickness of the marker.</param>
        public void SetMarkerWidth(Markers marker, int value)
        {
            markerWidths[marker] = value;
        }

        /// <summary>
        /// Sets the color that a certain marker should have.
        /// </summary>
        /// <param name="marker">The type of marker to be set/changed.</param>
        /// <param name="value">An RGB value representing the color.</param>
        public void SetMarkerColor(Markers marker, Color value)
        {
            markerColors[marker] = value;
        }

        /// <summary>
        /// Sets OEE Target (percentage) for a given type of OEE value.
        /// </summary>
        /// <param name="target">The type of OEE value to set target for.</param>
        /// <param name="value">The value (percentage) of the type of OEE target.</param>
        public void SetOEETarget(OEETarget target, double value)
        {
            // No range check is made, so values outside 0 to 100 are stored as given.
            oeetargets[target] = value;
        }

        /// <summary>
        /// Sets the values of a specific type of chart note.
        /// </summary>
        /// <param name="label">The type of chart note to be set.</param>
        /// <param name="value">The text of the note.</param>
        public void SetLabel(Labels label, string value)
        {
            // A null value is stored as given, and GetLabel then returns null for that note
            // instead of the empty-string default.
            labels[label] = value;
        }

        /// <summary>
        /// Sets the flag for which limits should be shown on a chart(high,low,both,none).
        /// </summary>
        /// <param name="limit">The type of limit that is to have its flag set/changed.</param>
        /// <param name="value">An enum value that represents the limits to display in an enumerated type.</param>
        public void SetLimits(Limits limit, LimitsToDisplay value)
        {
            limits[limit] = value;
        }

        /// <summary>
        /// Sets the flag that says whether sigma strips should be shown for a given chart type or not.
        /// </summary>
        /// <param name="chart">The number of the chart to have its flag set/changed.</param>
        /// <param name="value">The flag of whether the sigma stripes should be shown for that chart type or not.</param>
        public void SetSigmaStripes(ChartType chart, bool value)
        {
            sigmaStripes[chart] = value;
        }

        /// <summary>
        /// Allows the psac name(for the dropdown/title) to be changed/set.
        /// </summary>
        /// <param name="pt">The psac type to change the name of.</param>
        /// <param name="value">The name to set for the psac type.</param>
        public void SetPSACName(PSACType pt, string value)
        {
            psac.SetName(pt, value);
        }

        /// <summary>
        /// Allows the psac name (for the dropdown/title) to be changed/set.
        /// </summary>
        /// <param name="pt">The psac type to change the name of.</param>
        /// <param name="value">The name to set for the psac type.</param>
        /// <param name="setDict">A flag for whether or not to update the chart override dictionary.</param>
        public void SetPSACName(PSACType pt, string value, bool setDict)
        {
            // The in-memory name changes even when setDict is false; only the override entry is
            // conditional.
            psac.SetName(pt, value);
            // Passing false renames the PSAC type for this instance only, without recording it as
            // an override.
            if (setDict)
            {
                // The override key is "psac" plus the lowercased enum name; renaming an enum
                // member changes the key and leaves any saved override under the old key
                // unmatched.
                chtOvr["psac" + pt.ToString().ToLower()] = value;
            }
        }

        /// <summary>
        /// Allows the report name (for the dropdown/title) to be changed/set.
        /// </summary>
        /// <param name="rt">The report name to change the name of.</param>
        /// <param name="value">The name to set for the report.</param>
        public void SetReportName(ReportType rt, string value)
        {
            report.SetName(rt, value);
        }

        /// <summary>
        /// Allows the report name (for the dropdown/title) to be changed/set.
        /// </summary>
        /// <param name="rt">The report name to change the name of.</param>
        /// <param name="value">The name to set for the report.</param>
        /// <param name="setDict">A flag for whether or not to update the chart override dictionary.</param>
        public void SetReportName(ReportType rt, string value, bool setDict)
        {
            // The in-memory name is always updated first, whether or not the override is saved, so
            // the displayed name and the stored override agree whenever setDict is true.
            SetReportName(rt, value);
            if (setDict)
            {
                // Each report type maps to exactly one override key, and a later call for the same
                // type replaces the earlier value rather than adding another entry.
                switch (rt)
                {
                    case ReportType.Report1:
                    case ReportType.Report2:
                    case ReportType.Report3:
                    case ReportType.Report4:
                        // Report1 to Report4 drop the first three characters of the enum name
                        // before lowercasing, so the key differs from the plain lowercased name
                        // used by every other report type; with the name "Report1" the key becomes
                        // "report" plus "ort1". Changing this changes which key the override is
                        // stored under.
                        chtOvr["report" + rt.ToString().Substring(3).ToLower()] = value;
                        break;
                    default:
                        // Every report type other than Report1 to Report4 uses "report" plus its
                        // whole enum name in lower case as the override key.
                        chtOvr["report" + rt.ToString().ToLower()] = value;
                        break;
                }
            }
        }
    }
}

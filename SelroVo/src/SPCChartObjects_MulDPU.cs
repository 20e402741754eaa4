/*
 * Sets up a panel to draw several data series, one row per series, over the same numbered X
 * positions as a grouped plot. SetMultDPU stores the formatted values and axis labels, builds a
 * GroupDataset with X positions 1 to N, marks each position valid if any series has a good value
 * there, and picks one ChartAttribute per row. It then replaces the parent's legend with one entry
 * per row, named from dpuLineNames. The colors depend on the plot type of ProcessVariableData and
 * on the chart options passed in.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using JalleRio;

namespace SelroVo
{
    // DPU multiline plot usage: one or more series of data values,
    // shown through the GroupPlot data structures.
    public partial class SPCChartObjects : ChartObj
    {
        // for MultLine GroupPlots
        private List<string> dpuLineNames = new List<string>();
        /// <summary>
        /// Kept with dpuLineNames; the shown code replaces neither during SetMultDPU.
        /// </summary>
        private GroupVersaPlotOEE multiLinePlot = new GroupVersaPlotOEE();
        private bool doingMultiLineDPU = false;

        private GroupDataset gds;
        private string[,] formattedDataValues;

        private ChartAttribute[] chartattribarry;
        private string[] axisLabels;
        internal GroupDataset GroupData { get { return gds; } }
        internal string[,] FormattedDataValues { get { return formattedDataValues; } }
        internal ChartAttribute[] ChtAttribsMultDPU { get { return chartattribarry; } }
        internal string[] AxisLabels { get { return axisLabels; } }

        internal List<string> DPULineNames { get { return dpuLineNames; } set { dpuLineNames = value; } }
        internal GroupVersaPlotOEE MultiLinePlot { get { return multiLinePlot; } set { multiLinePlot = value; } }
        internal bool DoingMultiLineDPU { get { return doingMultiLineDPU; } }

        internal void SetMultDPU(double[,] dataarray, string[,] barlabels, string[] aLabels, ChartOptions chartOptions)
        {
            // The flag is never cleared in this part of the class. Once set it stays true for this
            // object.
            doingMultiLineDPU = true;
            formattedDataValues = barlabels;
            axisLabels = aLabels;

            // Columns are positions along X and rows are series. A 3 by 10 array gives 10
            // positions and 3 attributes.
            int datasize = dataarray.GetLength(1);
            double[] xData = new double[datasize];

            // The X Axis runs from 1.0 to X
            for (int dataiterator = 0; dataiterator < datasize; dataiterator++)
            {
                // Positions are whole numbers starting at 1. With 5 columns xData becomes 1, 2, 3,
                // 4, 5.
                xData[dataiterator] = dataiterator + 1; // Faked positions.
            }

            Color dataColor = new Color();
            ChartAttribute dataSelSpacerAttribute;

            gds = new GroupDataset("DPUChart", xData, dataarray);

            // A position is valid if any of its values is valid
            for (int xdataloop = 0; xdataloop < xData.Length; xdataloop++)
            {
                // A position counts as valid if at least one series has a value that
                // ChartSupport.BGoodValue accepts there. A column whose values all fail is marked
                // invalid.
                bool anyvalids = false;
                for (int ydataloop = 0; ydataloop < dataarray.GetLength(0); ydataloop++)
                    anyvalids = anyvalids || ChartSupport.BGoodValue(xData[xdataloop], dataarray[ydataloop, xdataloop]);
                gds.ValidData[xdataloop] = anyvalids;
            }

            // One attribute per row, i.e. per subgroup
            chartattribarry = new ChartAttribute[dataarray.GetLength(0)];
            // One attribute is built per row, so the attribute count and the number of legend
            // entries equal the number of series.
            for (int i = 0; i < chartattribarry.Length; i++)
            {
                chartattribarry[i] = new ChartAttribute();

                Color subgroupcolor = chartOptions.GetChartColor(ChartColors.SUBGROUP_COLOR_1);

                // Row 0 takes SUBGROUP_COLOR_1. Each later row derives its color from the previous
                // row's fill color and the graph background, so the colors form a chain.
                if (i > 0)
                {
                    // Make a new color from the previous color
                    subgroupcolor = HSLColor.NextColor(chartattribarry[i - 1].GetFillColor(), GraphBackground.FillColor, null);
                }

                // Plot type 3 gets filled attributes with a brush. Any other type takes the line
                // branch, where every row gets the same data line color and marker.
                if (ProcessVariableData.SPCPlotObj.plotType == 3)
                {
                    chartattribarry[i].SetColor(subgroupcolor);
                    chartattribarry[i].SetFillColor(subgroupcolor);
                    chartattribarry[i].SetPrimaryColor(subgroupcolor);
                    chartattribarry[i].SetFillFlag(true);

                    // Percent90 is mapped to a solid brush. Any other pattern uses a hatch brush
                    // with the first text box fore color as its second color.
                    if (chartOptions.DataPattern == HatchStyle.Percent90)
                    {
                        // Color the block solid.
                        chartattribarry[i].CurrentBrush = new SolidBrush(subgroupcolor);
                    }
                    else
                    {
                        chartattribarry[i].CurrentBrush = new HatchBrush(chartOptions.DataPattern, subgroupcolor, chartOptions.GetChartColor(ChartColors.FIRST_TEXTBOX_FORE_COLOR));
                    }

                    // With more than 12 positions the outline takes the fill color, and with 12 or
                    // fewer it is black.
                    if (datasize > 12) chartattribarry[i].SetLineColor(subgroupcolor);
                    else chartattribarry[i].SetLineColor(Color.Black);
                }
                else
                {
                    // Line chart: each line uses the data line color and marker.
                    subgroupcolor = chartOptions.GetLineColor(Lines.Data);
                    chartattribarry[i].SetLineColor(subgroupcolor);
                    chartattribarry[i].SetColor(subgroupcolor);
                    chartattribarry[i].SetPrimaryColor(subgroupcolor);
                    chartattribarry[i].SetFillColor(subgroupcolor);

                    chartattribarry[i].LineMarkerSymbol = chartOptions.GetMarkerType(Markers.Data);
                    chartattribarry[i].SetSymbolSize(chartOptions.GetMarkerWidth(Markers.Data));
                    chartattribarry[i].SetLineStyle(chartOptions.GetLineType(Lines.Data));
                    chartattribarry[i].SetLineWidth(chartOptions.GetLineWidth(Lines.Data));
                }
            }

            // Set the attribute for the legend.
            dataColor = chartOptions.GetChartFontColor(ChartFonts.AddText);
            dataSelSpacerAttribute = new ChartAttribute(dataColor, 1.0, DashStyle.Solid);
            dataSelSpacerAttribute.SetLineFlag(true);

            // The parent's legend is replaced on each call, so legend entries from earlier calls
            // are dropped.
            parentSPCChartBase.legend = new StandardLegend(0.84, 0.03, 1.5, 1.0, dataSelSpacerAttribute, 1);
            for (int y = 0; y < chartattribarry.Length; y++)
            {
                // dpuLineNames is indexed by row, so it must have at least as many names as
                // dataarray has rows.
                parentSPCChartBase.legend.AddLegendItem(dpuLineNames[y], chartattribarry[y].LineMarkerSymbol, chartattribarry[y], chartOptions.GetChartFont(ChartFonts.AddText));
                parentSPCChartBase.legend.GetLegendItem(y).ChartObjType = 3;
                parentSPCChartBase.legend.GetLegendItem(y).SetLegendItemSymbol(new ChartSymbol(PPhysTransform1, 7, chartattribarry[y]));
            }
        }
    }
}

/*
 * Plots several groups of SPC data as an X chart, a range-type chart, or both stacked in one
 * Windows Forms chart view. Init stores the group count and display switches, and the line and
 * axis attributes must be set before Draw. Draw clears earlier chart objects, lays out the plot
 * frames, calls drawChart and finally makes a zoom handler the current mouse listener. drawChart
 * reads each group's columns from the data table and that group's limits, mean and colour from the
 * matching row of the second table. It can rescale values so the limits land at -1 and 1, then
 * adds plots, axes, labels, tooltips, grids and limit and mean lines through drawLine. The
 * chartColor and lineAttribute fields are changed per group during each draw and keep their final
 * values afterwards.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;

namespace SelroVo
{
    public class SPCMultCombinedCChart : ChartView
    {
        /// <summary>
        /// Designer container, released in Dispose when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Colour that chartColor is compared with after each per-group step; when the colour
        /// sequence comes back to it, the shared line style moves to the next dash pattern.
        /// </summary>
        private Color originalColor = Color.Black;
        /// <summary>
        /// Sizes the per-group arrays in drawChart. Each group index from 0 to numGroups - 1 reads
        /// the row with the same index in the second table passed to Draw, so that table needs at
        /// least this many rows. Zero leaves every plot empty.
        /// </summary>
        internal int numGroups = 0;

        /// <summary>
        /// Template for group lines, null until a caller sets it. drawChart overwrites its colour
        /// on every group and may change its line style, then uses it as the marker attributes of
        /// both plots.
        /// </summary>
        internal ChartAttribute lineAttribute = null;
        /// <summary>
        /// Shared attributes for every axis and axis-label object built in drawChart; null until a
        /// caller sets it.
        /// </summary>
        internal ChartAttribute axisAttribute = null;

        /// <summary>
        /// Label templates cloned for each new axis, so changes to a template show on the next
        /// Draw; the y template also supplies the font for the per-group normalized labels.
        /// </summary>
        internal NumericAxisLabels xAxisLabTemplate = new NumericAxisLabels();
        internal NumericAxisLabels yAxisLabTemplate = new NumericAxisLabels();

        /// <summary>
        /// Colour given to the next group. drawChart starts from it and advances it once per group
        /// without resetting it, so a second Draw continues the sequence from where the first
        /// stopped.
        /// </summary>
        internal Color chartColor = Color.Black;
        internal DashStyle chartLineType = DashStyle.Solid;

        // This determines whether to stack x, r or both
        private int dispChart = 0;
        // This determines whether to show the mean line
        private bool dispMean = true;
        // This determines if values get normalized, linear or log scale for the x chart
        private int xScale = 0;
        // This determines if values get normalized, linear or log scale for the r chart
        private int rScale = 0;
        // This determines if we use smart limits where we will hide unneccesary duplication
        private int smartLimits = 0;

        internal ChartTitle mainTitle = new ChartTitle();
        internal ChartTitle subHead = new ChartTitle();
        /// <summary>
        /// Separate coordinate systems for the X chart and the range chart; Draw replaces their
        /// border frames on each call and drawChart rescales them from the data.
        /// </summary>
        internal CartesianCoordinates xCoordinateSystem = new CartesianCoordinates(0, 0);
        internal CartesianCoordinates rCoordinateSystem = new CartesianCoordinates(0, 0);
        /// <summary>
        /// Placeholder backgrounds without a coordinate system; InitDefaults replaces both with
        /// ones bound to the X coordinate system.
        /// </summary>
        internal Background graphBackground = new Background(null, (int)Background.BackgroundType.BKG_GRAPH, Color.White);
        internal Background plotBackground = new Background(null, (int)Background.BackgroundType.BKG_PLOT, Color.White);
        /// <summary>
        /// Marker symbol assigned to both the X and range plots.
        /// </summary>
        internal int lineMarkerSymbol = (int)MultiCCPlot.MarkerSymbolType.MARKER_DIAMOND;
        /// <summary>
        /// Grids for the X chart and the range chart, re-initialised against the new axes on each
        /// draw and exposed through read-only accessors.
        /// </summary>
        internal Grid xGridX = new Grid();
        internal Grid yGridX = new Grid();
        internal Grid xGridR = new Grid();
        internal Grid yGridR = new Grid();

        /// <summary>
        /// Mean-line style used by drawLine for any type other than "L" or "U" when the caller
        /// passes Color.Transparent; meanLineFont and meanLineLabel are also measured to offset the
        /// limit labels.
        /// </summary>
        internal Color meanLineColor = Color.Black;
        internal int meanLineWidth = 1;
        internal DashStyle meanLineType = DashStyle.Solid;
        internal Font meanLineFont = new Font("Verdana", 10, FontStyle.Bold);
        internal Color meanLineFontColor = Color.Black;
        internal string meanLineLabel = string.Empty;

        /// <summary>
        /// X chart limit-line style used by drawLine for types "L" and "U"; only the lower and
        /// upper label texts differ between the two.
        /// </summary>
        internal Color limitLineColorX = Color.Black;
        internal int limitLineWidthX = 1;
        internal DashStyle limitLineTypeX = DashStyle.Solid;
        internal Font limitLineFontX = new Font("Verdana", 10, FontStyle.Bold);
        internal Color limitLineFontColorX = Color.Black;
        internal string limitLineLabelLX = string.Empty;
        internal string limitLineLabelUX = string.Empty;

        /// <summary>
        /// The same limit-line settings, applied when drawLine targets the range chart.
        /// </summary>
        internal Color limitLineColorR = Color.Black;
        internal int limitLineWidthR = 1;
        internal DashStyle limitLineTypeR = DashStyle.Solid;
        internal Font limitLineFontR = new Font("Verdana", 10, FontStyle.Bold);
        internal Color limitLineFontColorR = Color.Black;
        internal string limitLineLabelLR = string.Empty;
        internal string limitLineLabelUR = string.Empty;

        internal int clickIndex = -1;
        internal int clickGroup = -1;
        internal int zoomLevel = -1;

        #region Constructors

        public SPCMultCombinedCChart()
        {
            InitializeComponent();
            InitDefaults();
        }

        /// <summary>
        /// Sets starting layouts that Draw later replaces. Both coordinate systems span 0 to 1
        /// physically, with the X frame above the range frame. The titles and both backgrounds are
        /// rebuilt bound to the X coordinate system.
        /// </summary>
        private void InitDefaults()
        {
            xCoordinateSystem.SetPhysScale(0, 0, 1, 1);
            xCoordinateSystem.GraphBorderFrame = new Rectangle2D(0.05, 0.1, .9, 0.45);
            xCoordinateSystem.AutoScale(2, 2);
            rCoordinateSystem.SetPhysScale(0, 0, 1, 1);
            rCoordinateSystem.GraphBorderFrame = new Rectangle2D(0.05, 0.6, .9, 0.38);
            rCoordinateSystem.AutoScale(2, 2);

            mainTitle = new ChartTitle(xCoordinateSystem, new Font("Verdana", 12, FontStyle.Bold), "", 0, 0);
            subHead = new ChartTitle(xCoordinateSystem, new Font("Verdana", 10, FontStyle.Bold), "", 1, 0);

            graphBackground = new Background(xCoordinateSystem, (int)Background.BackgroundType.BKG_GRAPH, Color.White);
            plotBackground = new Background(xCoordinateSystem, (int)Background.BackgroundType.BKG_PLOT, Color.White);
        }

        /// <summary>
        /// Must run before Draw. dispchart 0 draws both charts, 1 only the X chart and 2 only the
        /// range chart; the scale and smart-limit values are compared with the SelroVo enums in
        /// drawChart and drawLine.
        /// </summary>
        internal void Init(int numgroups, int dispchart, bool dispmean, int xscale, int rscale, int smartlimits)
        {
            numGroups = numgroups;
            dispChart = dispchart;
            dispMean = dispmean;
            xScale = xscale;
            rScale = rscale;
            smartLimits = smartlimits;
        }


        #endregion

        #region Drawing Routine

        /// <summary>
        /// dt supplies per-group value columns, one row per point, and xtraStuff supplies one row
        /// per group with limit, mean and colour columns. Clearing the object list and mouse
        /// listeners first keeps repeated calls from piling new plots and handlers on top of old
        /// ones.
        /// </summary>
        public void Draw(DataTable dt, DataTable xtraStuff)
        {
            ResetChartObjectList();
            ResetMouseListeners();

            AddChartObject(mainTitle);
            AddChartObject(subHead);
            AddChartObject(graphBackground);
            AddChartObject(plotBackground);

            // dispChart 0 sets both flags, 1 only doingX and 2 only doingR. Any other value sets
            // neither, takes the combined layout below, and drawChart then adds no plots, axes or
            // lines.
            bool doingX = dispChart == 0 || dispChart == 1 ? true : false;
            bool doingR = dispChart == 0 || dispChart == 2 ? true : false;

            PhysicalCoordinates[] pcoords = new PhysicalCoordinates[2];
            // A single chart gets nearly the full height. With smart limits the axis labels are
            // not drawn, so the left margin shrinks from 0.08 to 0.02.
            if (doingX && !doingR)
            {
                if (smartLimits == (int)EnumSelroVo.SmartLimits.SMARTLIMITS_YES)
                {
                    xCoordinateSystem.GraphBorderFrame = new Rectangle2D(0.02, 0.1, .96, 0.86);
                }
                else
                {
                    xCoordinateSystem.GraphBorderFrame = new Rectangle2D(0.08, 0.1, .87, 0.82);
                }
                pcoords = new PhysicalCoordinates[1];
                pcoords[0] = xCoordinateSystem;

            }
            else if (doingR && !doingX)
            {
                if (smartLimits == (int)EnumSelroVo.SmartLimits.SMARTLIMITS_YES)
                {
                    rCoordinateSystem.GraphBorderFrame = new Rectangle2D(0.02, 0.1, .96, 0.86);
                }
                else
                {
                    rCoordinateSystem.GraphBorderFrame = new Rectangle2D(0.08, 0.1, .87, 0.82);
                }
                pcoords = new PhysicalCoordinates[1];
                pcoords[0] = rCoordinateSystem;
            }
            else
            {
                // Combined layout, with the X chart on top and the range chart below; pcoords
                // keeps both of its slots for the zoom handler.
                if (smartLimits == (int)EnumSelroVo.SmartLimits.SMARTLIMITS_YES)
                {
                    xCoordinateSystem.GraphBorderFrame = new Rectangle2D(0.02, 0.1, .96, 0.43);
                    rCoordinateSystem.GraphBorderFrame = new Rectangle2D(0.02, 0.57, .96, 0.39);
                }
                else
                {
                    xCoordinateSystem.GraphBorderFrame = new Rectangle2D(0.08, 0.1, .87, 0.43);
                    rCoordinateSystem.GraphBorderFrame = new Rectangle2D(0.08, 0.6, .87, 0.36);
                }

                pcoords[0] = xCoordinateSystem;
                pcoords[1] = rCoordinateSystem;
            }
            // Plots are built before the zoom handler, and drawChart registers the tooltip
            // listeners before the zoom becomes the current listener.
            drawChart(dt, xtraStuff, doingX, doingR);

            // The zoom handler receives every coordinate system currently shown, so in the
            // combined layout both charts are passed to it.
            ChartZoom zoom = new ChartZoom(this, pcoords, true);
            zoom.SetButtonMask(MouseButtons.Left);
            zoom.SetZoomYEnable(true);
            zoom.SetZoomXEnable(true);
            // Zoom limits are not rounded on either axis.
            zoom.SetZoomXRoundMode((int)ChartZoom.ZOOMROUNDMODE.ZOOM_NO_ROUND);
            zoom.SetZoomYRoundMode((int)ChartZoom.ZOOMROUNDMODE.ZOOM_NO_ROUND);
            zoom.InternalZoomStackProcesssing = true;
            zoom.SetEnable(true);
            SetCurrentMouseListener(zoom);
        }

        /// <summary>
        /// Builds one value matrix per chart, indexed [group, row], with x positions equal to the
        /// row index, and hands each matrix to its own plot. Cells that are not double become
        /// double.MaxValue, as do values whose group limits do not parse under a scale other than
        /// linear.
        /// </summary>
        private void drawChart(DataTable dt, DataTable xtraStuff, bool doingX, bool doingR)
        {
            int numRows = dt.Rows.Count;

            // xArray and rArray hold the row index 0 to numRows - 1, filled while group 0's column
            // is read.
            double[] xArray = new double[numRows];
            double[,] workingData = new double[numGroups, numRows];
            double[] rArray = new double[numRows];
            double[,] workingDataR = new double[numGroups, numRows];
            ChartAttribute[] lineAttrs = new ChartAttribute[numGroups];

            // Also clones one line attribute per group, so each group gets its own entry in
            // lineAttrs even when dt lacks its columns.
            for (int i = 0; i < numGroups; i++)
            {
                // Column names are the letter R, then the group index, then the enum member name.
                // For example, group 2 reads "R2" followed by the XBar name.
                string xname = "R" + i.ToString() + JalleRio.VDataColumn.XBar.ToString();
                string rname = "R" + i.ToString() + JalleRio.VDataColumn.Range.ToString();
                // The range column is chosen in order of preference: MRange first, then Sigma, and
                // Range only when neither is present.
                if (dt.Columns.Contains("R" + i.ToString() + JalleRio.VDataColumn.MRange.ToString()))
                {
                    rname = "R" + i.ToString() + JalleRio.VDataColumn.MRange.ToString();
                }
                else if (dt.Columns.Contains("R" + i.ToString() + JalleRio.VDataColumn.Sigma.ToString()))
                {
                    rname = "R" + i.ToString() + JalleRio.VDataColumn.Sigma.ToString();
                }

                // A missing X column leaves that group's row at 0.0 in workingData.
                if (doingX)
                {
                    if (dt.Columns.Contains(xname))
                    {
                        for (int k = 0; k < numRows; k++)
                        {
                            if (i == 0) xArray[k] = k;
                            if (dt.Rows[k][xname] is double)
                            {
                                // The value is scaled against lcx and ucx from row i of xtraStuff;
                                // under a linear scale those strings are ignored.
                                workingData[i, k] = normalizeData((double)dt.Rows[k][xname], xScale, xtraStuff.Rows[i]["lcx"].ToString(), xtraStuff.Rows[i]["ucx"].ToString());
                            }
                            else
                            {
                                // Cells that are not double, such as DBNull, get the
                                // double.MaxValue marker in place of a value.
                                workingData[i, k] = double.MaxValue;
                            }
                        }
                    }
                }

                if (doingR)
                {
                    if (dt.Columns.Contains(rname))
                    {
                        for (int k = 0; k < numRows; k++)
                        {
                            if (i == 0) rArray[k] = k;
                            if (dt.Rows[k][rname] is double)
                            {
                                // Range values are scaled against the group's lcr and ucr, not the
                                // X limits.
                                workingDataR[i, k] = normalizeData((double)dt.Rows[k][rname], rScale, xtraStuff.Rows[i]["lcr"].ToString(), xtraStuff.Rows[i]["ucr"].ToString());
                            }
                            else
                            {
                                workingDataR[i, k] = double.MaxValue;
                            }
                        }
                    }
                }

                // since color of line needs to change for each group, we create an individual line attribute for this group
                lineAttribute.SetColor(chartColor);
                // Cloning right after SetColor fixes this group's colour; the shared template is
                // recoloured on the next pass.
                ChartAttribute la = (ChartAttribute)lineAttribute.Clone();
                lineAttrs[i] = la;
                // The next group's colour comes from NextColor applied to the current one.
                chartColor = JalleRio.HSLColor.NextColor(chartColor, chartColor, null);
                // When the colour sequence returns to originalColor the template's dash advances,
                // for example Solid to Dash, so groups beyond one colour cycle differ by line
                // style.
                if (chartColor == originalColor)
                {
                    lineAttribute.LineStyle = nextLineType(lineAttribute.LineStyle);
                }
            }
            if (doingX)
            {
                // One dataset holds all groups as rows of workingData, sharing xArray for x.
                GroupDataset workingDataset = new GroupDataset("XBar", xArray, workingData);
                workingDataset.SetXData(xArray);

                LinearAxis xAxisX = new LinearAxis(xCoordinateSystem, (int)Axis.Orientation.HORIZONTAL);
                NumericAxisLabels xLabXAxisX = (NumericAxisLabels)xAxisLabTemplate.Clone();
                xLabXAxisX.SetBaseAxis(xAxisX);

                LinearAxis yAxisX = new LinearAxis(xCoordinateSystem, (int)Axis.Orientation.VERTICAL);
                NumericAxisLabels xLabYAxisX = (NumericAxisLabels)yAxisLabTemplate.Clone();
                xLabYAxisX.SetBaseAxis(yAxisX);

                // we do a max's and min's test with a clone to get the scale to work correctly
                GroupDataset cloneWorkingDataset = (GroupDataset)workingDataset.Clone();
                // When xScale is nonzero the clone gets an extra group spanning -1 to 1, so
                // auto-scaling includes the normalized limit lines at -1 and 1 and the mean at 0
                // even when every point lies inside the limits. The plotted dataset does not
                // receive that extra group.
                if (xScale != 0)
                {
                    cloneWorkingDataset.AddGroup(new double[] { -1, 1 });
                }
                xCoordinateSystem.AutoScale(cloneWorkingDataset, (int)PhysicalCoordinates.COORDINATES_ORIENT.ORIENT_VERTICAL, 2);

                // Each group line uses its own entry in lineAttrs; the shared template only styles
                // the markers.
                MultiCCPlot plot = new MultiCCPlot(xCoordinateSystem, workingDataset, lineAttrs);
                plot.LineMarkerSymbol = lineMarkerSymbol;
                plot.SymbolAttributes = lineAttribute;
                plot.DoingMarkers = true;
                AddChartObject(plot);

                xAxisX.SetChartObjAttributes(axisAttribute);
                xAxisX.CalcAutoAxis();
                xLabXAxisX.SetChartObjAttributes(axisAttribute);

                AddChartObject(xAxisX);
                // Under smart limits the x-axis numbers are left out.
                if (smartLimits != (int)EnumSelroVo.SmartLimits.SMARTLIMITS_YES)
                {
                    AddChartObject(xLabXAxisX);
                }

                yAxisX.SetChartObjAttributes(axisAttribute);
                yAxisX.CalcAutoAxis();
                xLabYAxisX.SetChartObjAttributes(axisAttribute);
                AddChartObject(yAxisX);

                // tool tips
                MultiCCToolTip ttx = new MultiCCToolTip(workingDataset);
                // The tooltip is bound to this view; it is registered as a mouse listener only
                // after its per-group axes are attached below.
                ttx.SetChartObjComponent(this);
                ttx.enabled = true;

                // A linear scale shows ordinary y labels. Any other scale shows one label set per
                // group, each built from that group's lcx and ucx and coloured like its line.
                if (xScale == (int)EnumSelroVo.ChartScale.SCALE_LINEAR)
                {
                    if (smartLimits != (int)EnumSelroVo.SmartLimits.SMARTLIMITS_YES)
                    {
                        AddChartObject(xLabYAxisX);
                    }
                }
                else
                {
                    if (smartLimits != (int)EnumSelroVo.SmartLimits.SMARTLIMITS_YES)
                    {
                        for (int k = 0; k < numGroups; k++)
                        {
                            // draw the special axis with the correct scaling on the proper side
                            NormalizedAxisLabels lab = new NormalizedAxisLabels(yAxisX, xtraStuff.Rows[k]["lcx"].ToString(), xtraStuff.Rows[k]["ucx"].ToString());
                            lab.TextFont = yAxisLabTemplate.TextFont;
                            lab.SetChartObjAttributes(axisAttribute);
                            lab.SetColor(lineAttrs[k].FillColor);
                            // The mean string sets label precision: for "12.345" the dot is at
                            // index 2 and the length is 6, so 6 - 2 - 1 = 3 decimals. A mean
                            // without a dot keeps the default precision.
                            if (xtraStuff.Rows[k]["mean"].ToString().Contains("."))
                            {
                                int decIndex = xtraStuff.Rows[k]["mean"].ToString().IndexOf('.');
                                lab.SetAxisLabelsDecimalPos(xtraStuff.Rows[k]["mean"].ToString().Length - decIndex - 1);
                            }

                            // These labels go to the tooltip; they are not passed to
                            // AddChartObject here.
                            ttx.AddAxis(lab);
                        }
                    }
                    // Draw the out of control lines
                    drawLine(true, -1, "L", Color.Transparent);
                    // Normalized lower and upper limits are -1 and 1 for every group, so one pair
                    // of lines serves all; drawLine replaces the transparent colour with the
                    // configured X limit colour.
                    drawLine(true, 1, "U", Color.Transparent);
                }
                // The tooltip listener is added whatever the scale, after any per-group axes have
                // been attached.
                AddMouseListener(ttx);

                // draw the mean line last, 
                if (dispMean)
                {
                    // With a normalized scale every group's limit midpoint maps to 0, so one line
                    // in the configured mean-line colour is drawn there.
                    if (xScale == (int)EnumSelroVo.ChartScale.SCALE_NORMALIZED)
                    {
                        drawLine(true, 0, "M", Color.Transparent);

                    }
                    else
                    {
                        // Otherwise each row of xtraStuff gets its own mean line, scaled like that
                        // group's data and drawn in its "color2" colour; rows whose mean does not
                        // parse are skipped. This loop covers every row, not just numGroups.
                        for (int k = 0; k < xtraStuff.Rows.Count; k++)
                        {
                            double mean = 0;
                            if (double.TryParse(xtraStuff.Rows[k]["mean"].ToString(), out mean))
                            {
                                mean = normalizeData(mean, xScale, xtraStuff.Rows[k]["lcx"].ToString(), xtraStuff.Rows[k]["ucx"].ToString());

                                // The stored value is converted to an int and read as an ARGB
                                // colour by Color.FromArgb.
                                int clrval = Convert.ToInt32(xtraStuff.Rows[k]["color2"]);

                                drawLine(true, mean, "M", Color.FromArgb(clrval));
                            }
                        }
                    }
                }

                // Grids are re-initialised against the axes created in this call.
                xGridX.InitGrid(xAxisX, yAxisX, (int)Grid.GridType.X_GRID, (int)Grid.GridOrient.GRID_DRAW_IN_OUT);
                yGridX.InitGrid(xAxisX, yAxisX, (int)Grid.GridType.Y_GRID, (int)Grid.GridOrient.GRID_DRAW_IN_OUT);
                AddChartObject(xGridX);
                AddChartObject(yGridX);

            }
            if (doingR)
            {
                // The range chart follows the same steps as the X chart, using rScale and the lcr
                // and ucr limits.
                GroupDataset workingDatasetR = new GroupDataset("Range", rArray, workingDataR);
                workingDatasetR.SetXData(rArray);

                LinearAxis xAxisR = new LinearAxis(rCoordinateSystem, (int)Axis.Orientation.HORIZONTAL);
                NumericAxisLabels xLabXAxisR = (NumericAxisLabels)xAxisLabTemplate.Clone();
                xLabXAxisR.SetBaseAxis(xAxisR);

                LinearAxis yAxisR = new LinearAxis(rCoordinateSystem, (int)Axis.Orientation.VERTICAL);
                NumericAxisLabels xLabYAxisR = (NumericAxisLabels)yAxisLabTemplate.Clone();
                xLabYAxisR.SetBaseAxis(yAxisR);

                // we do a max's and min's test with a clone to get the scale to work correctly
                GroupDataset cloneWorkingDataset = (GroupDataset)workingDatasetR.Clone();
                // Same clone step as the X chart: a nonzero rScale adds a -1 to 1 group so the
                // normalized limits stay inside the auto-scaled range.
                if (rScale != 0)
                {
                    cloneWorkingDataset.AddGroup(new double[] { -1, 1 });
                }
                rCoordinateSystem.AutoScale(cloneWorkingDataset, (int)PhysicalCoordinates.COORDINATES_ORIENT.ORIENT_VERTICAL, 2);

                MultiCCPlot plotR = new MultiCCPlot(rCoordinateSystem, workingDatasetR, lineAttrs);
                plotR.LineMarkerSymbol = lineMarkerSymbol;
                plotR.SymbolAttributes = lineAttribute;
                plotR.DoingMarkers = true;
                AddChartObject(plotR);

                xAxisR.SetChartObjAttributes(axisAttribute);
                xAxisR.CalcAutoAxis();
                AddChartObject(xAxisR);
                // In the combined layout the x-axis numbers come from the X chart only; the range
                // chart adds its own only when shown alone and smart limits are off.
                if (!doingX)
                {
                    xLabXAxisR.SetChartObjAttributes(axisAttribute);
                    if (smartLimits != (int)EnumSelroVo.SmartLimits.SMARTLIMITS_YES)
                    {
                        AddChartObject(xLabXAxisR);
                    }
                }

                yAxisR.SetChartObjAttributes(axisAttribute);
                yAxisR.CalcAutoAxis();
                AddChartObject(yAxisR);
                xLabYAxisR.SetChartObjAttributes(axisAttribute);

                // tool tips
                MultiCCToolTip ttr = new MultiCCToolTip(workingDatasetR);
                ttr.SetChartObjComponent(this);
                ttr.enabled = true;

                // Same label choice as the X chart, using the range limits lcr and ucr per group.
                if (rScale == (int)EnumSelroVo.ChartScale.SCALE_LINEAR)
                {
                    if (smartLimits != (int)EnumSelroVo.SmartLimits.SMARTLIMITS_YES)
                    {
                        AddChartObject(xLabYAxisR);
                    }
                }
                else
                {
                    if (smartLimits != (int)EnumSelroVo.SmartLimits.SMARTLIMITS_YES)
                    {
                        for (int k = 0; k < numGroups; k++)
                        {
                            // draw the special axis with the correct scaling on the proper side
                            NormalizedAxisLabels lab = new NormalizedAxisLabels(yAxisR, xtraStuff.Rows[k]["lcr"].ToString(), xtraStuff.Rows[k]["ucr"].ToString());
                            lab.TextFont = yAxisLabTemplate.TextFont;
                            lab.SetChartObjAttributes(axisAttribute);
                            lab.SetColor(lineAttrs[k].FillColor);
                            if (xtraStuff.Rows[k]["mean"].ToString().Contains("."))
                            {
                                int decIndex = xtraStuff.Rows[k]["mean"].ToString().IndexOf('.');
                                lab.SetAxisLabelsDecimalPos(xtraStuff.Rows[k]["mean"].ToString().Length - decIndex - 1);
                            }

                            ttr.AddAxis(lab);
                        }
                    }

                    // Draw the out of control lines
                    drawLine(false, -1, "L", Color.Transparent);
                    // Range limit lines sit at -1 and 1 in the range chart's style.
                    drawLine(false, 1, "U", Color.Transparent);
                }

                AddMouseListener(ttr);

                // draw the mean line last, 
                if (dispMean)
                {
                    // The range mean line is drawn only when dispMean is set and xScale is
                    // SCALE_NORMALIZED; no per-group mean lines are drawn on this chart.
                    if (xScale == (int)EnumSelroVo.ChartScale.SCALE_NORMALIZED)
                    {
                        drawLine(false, 0, "M", Color.Transparent);
                    }
                }

                xGridR.InitGrid(xAxisR, yAxisR, (int)Grid.GridType.X_GRID, (int)Grid.GridOrient.GRID_DRAW_IN_OUT);
                yGridR.InitGrid(xAxisR, yAxisR, (int)Grid.GridType.Y_GRID, (int)Grid.GridOrient.GRID_DRAW_IN_OUT);
                AddChartObject(xGridR);
                AddChartObject(yGridR);
            }
            // The base class's ChartBackground image is always anchored to the range coordinate
            // system, also when only the X chart is shown, with ZOrder 11.
            if (ChartBackground != null)
            {
                Image img = ChartBackground;
                ChartImage ci = new ChartImage(rCoordinateSystem, img, 0, 0, (int)ChartImage.IMAGE_XJUST.HORIZONTAL_JUST_LEFT, (int)ChartImage.IMAGE_YJUST.VERTICAL_JUST_TOP);
                ci.SetSizeMode((int)ChartImage.IMAGE_SIZE_MODE.SIZE_MODE_NORTH_WEST_COORDINATE_AND_IMAGE_SIZE);
                ci.SetImageSize(new Dimension(1, 1));
                ci.ZOrder = 11;
                AddChartObject(ci);

            }
        }

        /// <summary>
        /// Adds one horizontal line at height limitValue across the chart's current x range, plus a
        /// label at its right end. "L" and "U" take the per-chart limit styles; any other type,
        /// such as "M", takes the mean-line style. For a mean line, Color.Transparent selects
        /// meanLineColor and meanLineFontColor, while any other colour is used for both the line
        /// and its label.
        /// </summary>
        private void drawLine(bool doingX, double limitValue, string limitType, Color clr)
        {
            CartesianCoordinates cc = null;
            Font lineFont = new Font("Verdana", 10, FontStyle.Bold);
            Color lineFontColor = clr;
            string lineLabel = string.Empty;
            ChartAttribute limitLine = new ChartAttribute(clr);

            Point2D textPos = new Point2D();

            // This label is only measured and never added; its text width becomes the horizontal
            // nudge applied to limit labels further down.
            StringLabel sl = new StringLabel(xCoordinateSystem, meanLineFont, meanLineLabel, xCoordinateSystem.ScaleMaxX, limitValue, ChartObj.PHYS_POS);
            textPos.X = sl.GetTextSizeX(this.CreateGraphics(), 0);

            if (doingX)
            {
                cc = xCoordinateSystem;
                switch (limitType)
                {
                    case "L":
                        lineFont = limitLineFontX;
                        lineFontColor = limitLineFontColorX;
                        lineLabel = limitLineLabelLX;
                        limitLine.LineWidth = limitLineWidthX;
                        limitLine.LineStyle = limitLineTypeX;
                        limitLine.SetColor(limitLineColorX);
                        break;
                    case "U":
                        lineFont = limitLineFontX;
                        lineFontColor = limitLineFontColorX;
                        lineLabel = limitLineLabelUX;
                        limitLine.LineWidth = limitLineWidthX;
                        limitLine.LineStyle = limitLineTypeX;
                        limitLine.SetColor(limitLineColorX);
                        break;
                    default:
                        lineFont = meanLineFont;
                        // A non-transparent clr keeps the colour given to the ChartAttribute
                        // constructor and the label colour taken from clr.
                        if (clr == Color.Transparent)
                        {
                            lineFontColor = meanLineFontColor;
                            limitLine.SetColor(meanLineColor);
                        }
                        lineLabel = meanLineLabel;
                        limitLine.LineWidth = meanLineWidth;
                        limitLine.LineStyle = meanLineType;
                        break;
                }
            }
            else
            {
                cc = rCoordinateSystem;
                switch (limitType)
                {
                    case "L":
                        lineFont = limitLineFontR;
                        lineFontColor = limitLineFontColorR;
                        lineLabel = limitLineLabelLR;
                        limitLine.LineWidth = limitLineWidthR;
                        limitLine.LineStyle = limitLineTypeR;
                        limitLine.SetColor(limitLineColorR);
                        break;
                    case "U":
                        lineFont = limitLineFontR;
                        lineFontColor = limitLineFontColorR;
                        lineLabel = limitLineLabelUR;
                        limitLine.LineWidth = limitLineWidthR;
                        limitLine.LineStyle = limitLineTypeR;
                        limitLine.SetColor(limitLineColorR);
                        break;
                    default:
                        lineFont = meanLineFont;
                        if (clr == Color.Transparent)
                        {
                            lineFontColor = meanLineFontColor;
                            limitLine.SetColor(meanLineColor);
                        }
                        lineLabel = meanLineLabel;
                        limitLine.LineWidth = meanLineWidth;
                        limitLine.LineStyle = meanLineType;
                        break;
                }
            }

            // xcoords holds the constant height and ycoords the x span; the dataset takes ycoords
            // as x values and xcoords as y values, which makes the line horizontal.
            double[] xcoords = new double[2] { limitValue, limitValue };
            double[] ycoords = new double[2] { cc.ScaleMinX, cc.ScaleMaxX };
            SimpleDataset limits = new SimpleDataset("Primary FH High Limit", ycoords, xcoords);
            SimpleLinePlot newLimits = new SimpleLinePlot(cc, limits, limitLine);
            AddChartObject(newLimits);

            // Smart limits keep the line but blank its label; the empty label is still added.
            if (smartLimits == (int)EnumSelroVo.SmartLimits.SMARTLIMITS_YES)
            {
                lineLabel = string.Empty;
            }

            // The label's left edge sits at the right end of the x scale, centred vertically on
            // the line.
            StringLabel labelLimits = new StringLabel(cc, lineFont, lineLabel, cc.ScaleMaxX, limitValue, ChartObj.PHYS_POS);
            labelLimits.XJust = ChartObj.JUSTIFY_MIN;
            labelLimits.YJust = ChartObj.JUSTIFY_CENTER;
            labelLimits.SetColor(lineFontColor);
            // Only limit labels are shifted by the mean label's width; the mean label stays at the
            // edge.
            if (limitType != "M")
            {
                labelLimits.TextNudge = textPos;
            }
            AddChartObject(labelLimits);
        }

        
        /// <summary>
        /// Returns rawData unchanged for SCALE_LINEAR. Any other scale maps linearly on each side
        /// so the midpoint of the limits becomes 0, the upper limit 1 and the lower limit -1. With
        /// lowLimit "2" and highLimit "10" the midpoint is 6, 8 gives (8-6)/(10-6) = 0.5 and 3
        /// gives (6-3)/(2-6) = -0.75.
        /// </summary>
        private double normalizeData(Double rawData, int scale, string lowLimit, string highLimit)
        {
            double normalData;
            if (scale == (int)EnumSelroVo.ChartScale.SCALE_LINEAR)
            {
                normalData = rawData;
            }
            else
            {
                double ucl, lcl;
                // Both limit strings must parse; if either fails the value becomes
                // double.MaxValue.
                if (!double.TryParse(lowLimit, out lcl) || !double.TryParse(highLimit, out ucl))
                {
                    normalData = double.MaxValue;
                }
                else
                {
                    double mean = (ucl + lcl) / 2;
                    // Equal limits make ucl and lcl equal the midpoint, which would divide by
                    // zero; those branches return 0 instead.
                    if (rawData == mean)
                    {
                        normalData = 0;
                    }
                    else if (rawData > mean)
                    {
                        if (ucl == mean)
                        {
                            normalData = 0;
                        }
                        else
                        {
                            normalData = (rawData - mean) / (ucl - mean);
                        }
                    }
                    else
                    {
                        if (lcl == mean)
                        {
                            normalData = 0;
                        }
                        else
                        {
                            // Below the midpoint, lcl - mean is negative while mean - rawData is
                            // positive, so the result is negative and reaches -1 at the lower
                            // limit.
                            normalData = (mean - rawData) / (lcl - mean);
                        }
                    }
                }
            }
            return normalData;

        }

        /// <summary>
        /// Cycles Solid, Dash, Dot, DashDot, DashDotDot and back to Solid; a style outside that
        /// list, such as Custom, also moves to Dash.
        /// </summary>
        private DashStyle nextLineType(DashStyle currentLineType)
        {
            switch (currentLineType)
            {
                case DashStyle.Dash:
                    return DashStyle.Dot;
                case DashStyle.Dot:
                    return DashStyle.DashDot;
                case DashStyle.DashDot:
                    return DashStyle.DashDotDot;
                case DashStyle.DashDotDot:
                    return DashStyle.Solid;
                default:
                    return DashStyle.Dash;

            }
        }


        #endregion

        // public methods
        #region Public Methods

        public void Copy(SPCMultCombinedCChart source)
        {
            // A null source leaves this chart unchanged.
            if (null != source)
            {
                base.Copy(source);
                graphBackground = (Background)source.graphBackground.Clone();
                plotBackground = (Background)source.plotBackground.Clone();

                // Mean-line and limit-line settings and the click and zoom fields are not copied
                // and keep this instance's values.
                originalColor = source.originalColor;
                numGroups = source.numGroups;

                xCoordinateSystem = (CartesianCoordinates)source.xCoordinateSystem.Clone();
                rCoordinateSystem = (CartesianCoordinates)source.rCoordinateSystem.Clone();
                // Cloned from the source, so the source must have lineAttribute and axisAttribute
                // set.
                lineAttribute = (ChartAttribute)source.lineAttribute.Clone();
                axisAttribute = (ChartAttribute)source.axisAttribute.Clone();
                xAxisLabTemplate = (NumericAxisLabels)source.xAxisLabTemplate.Clone();
                yAxisLabTemplate = (NumericAxisLabels)source.yAxisLabTemplate.Clone();
                chartColor = source.chartColor;
                chartLineType = source.chartLineType;
                dispChart = source.dispChart;
                dispMean = source.dispMean;
                xScale = source.xScale;
                rScale = source.rScale;
                smartLimits = source.smartLimits;
                mainTitle = (ChartTitle)source.mainTitle.Clone();
                subHead = (ChartTitle)source.subHead.Clone();
                lineMarkerSymbol = source.lineMarkerSymbol;
                // The four grids are assigned by reference, so both charts hold the same Grid
                // objects and a draw of either re-initialises them for both.
                xGridX = source.xGridX;
                yGridX = source.yGridX;
                xGridR = source.xGridR;
                yGridR = source.yGridR;

            }
        }

        /// <summary>
        /// The new instance gets constructor defaults first, then Copy overwrites the copied
        /// fields.
        /// </summary>
        public object Clone()
        {
            SPCMultCombinedCChart newClone = new SPCMultCombinedCChart();
            newClone.Copy(this);
            return newClone;
        }

        #endregion

        /// <summary>
        /// Releases the designer container before the base class cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // SPCMultCombinedCChart
            // 
            this.Name = "SPCMultCombinedCChart";
            this.PreferredSize = new System.Drawing.Size(1000, 645);
            this.ResumeLayout(false);
        }
        #endregion

        #region Accessors and Modifiers

        /// <summary>
        /// Reference colour for the per-group colour cycle; reaching it again switches the line
        /// style.
        /// </summary>
        public Color OriginalColor
        {
            get
            {
                return originalColor;
            }
            set
            {
                originalColor = value;
            }
        }

        /// <summary>
        /// Must be set before Draw. Draw recolours, and may restyle, this same object, so callers
        /// see those changes afterwards.
        /// </summary>
        public ChartAttribute LineAttribute
        {
            get
            {
                return lineAttribute;
            }
            set
            {
                lineAttribute = value;
            }
        }

        /// <summary>
        /// Needed by Draw for every axis and label object.
        /// </summary>
        public ChartAttribute AxisAttribute
        {
            get
            {
                return axisAttribute;
            }
            set
            {
                axisAttribute = value;
            }
        }

        /// <summary>
        /// Cloned for each horizontal axis on every draw.
        /// </summary>
        public NumericAxisLabels XAxisLabTemplate
        {
            get
            {
                return xAxisLabTemplate;
            }
            set
            {
                xAxisLabTemplate = value;
            }
        }

        /// <summary>
        /// Cloned for each vertical axis; its font also goes to the per-group normalized labels.
        /// </summary>
        public NumericAxisLabels YAxisLabTemplate
        {
            get
            {
                return yAxisLabTemplate;
            }
            set
            {
                yAxisLabTemplate = value;
            }
        }

        /// <summary>
        /// Start colour for the first group. After Draw it holds the colour the next group would
        /// have received.
        /// </summary>
        public Color ChartColor
        {
            get
            {
                return chartColor;
            }
            set
            {
                chartColor = value;
            }
        }

        public DashStyle ChartLineType
        {
            get
            {
                return chartLineType;
            }
            set
            {
                chartLineType = value;
            }
        }

        public ChartTitle MainTitle
        {
            get
            {
                return mainTitle;
            }
            set
            {
                mainTitle = value;
            }
        }

        public ChartTitle SubHead
        {
            get
            {
                return subHead;
            }
            set
            {
                subHead = value;
            }
        }

        public Background GraphBackground
        {
            get
            {
                return graphBackground;
            }
            set
            {
                graphBackground = value;
            }
        }

        public Background PlotBackground
        {
            get
            {
                return plotBackground;
            }
            set
            {
                plotBackground = value;
            }
        }

        /// <summary>
        /// Marker symbol applied to both plots on the next Draw.
        /// </summary>
        public int LineMarkerSymbol
        {
            get
            {
                return lineMarkerSymbol;
            }
            set
            {
                lineMarkerSymbol = value;
            }
        }

        /// <summary>
        /// Re-initialised on each Draw; read-only, so it can be styled but not replaced.
        /// </summary>
        public Grid XGridX
        {
            get
            {
                return xGridX;
            }
        }

        public Grid YGridX
        {
            get
            {
                return yGridX;
            }
        }

        public Grid XGridR
        {
            get
            {
                return xGridR;
            }
        }

        public Grid YGridR
        {
            get
            {
                return yGridR;
            }
        }

        /// <summary>
        /// Used only when drawLine gets Color.Transparent for a mean line; per-group mean lines use
        /// each group's "color2".
        /// </summary>
        public Color MeanLineColor
        {
            get
            {
                return meanLineColor;
            }
            set
            {
                meanLineColor = value;
            }
        }

        public int MeanLineWidth
        {
            get
            {
                return meanLineWidth;
            }
            set
            {
                meanLineWidth = value;
            }
        }

        public DashStyle MeanLineType
        {
            get
            {
                return meanLineType;
            }
            set
            {
                meanLineType = value;
            }
        }

        /// <summary>
        /// Also measured in drawLine to set how far limit labels are shifted.
        /// </summary>
        public Font MeanLineFont
        {
            get
            {
                return meanLineFont;
            }
            set
            {
                meanLineFont = value;
            }
        }

        public Color MeanLineFontColor
        {
            get
            {
                return meanLineFontColor;
            }
            set
            {
                meanLineFontColor = value;
            }
        }

        /// <summary>
        /// Its width shifts the limit labels, and it is blanked under smart limits.
        /// </summary>
        public string MeanLineLabel
        {
            get
            {
                return meanLineLabel;
            }
            set
            {
                meanLineLabel = value;
            }
        }

        public Color LimitLineColorX
        {
            get
            {
                return limitLineColorX;
            }
            set
            {
                limitLineColorX = value;
            }
        }

        public int LimitLineWidthX
        {
            get
            {
                return limitLineWidthX;
            }
            set
            {
                limitLineWidthX = value;
            }
        }

        public DashStyle LimitLineTypeX
        {
            get
            {
                return limitLineTypeX;
            }
            set
            {
                limitLineTypeX = value;
            }
        }

        public Font LimitLineFontX
        {
            get
            {
                return limitLineFontX;
            }
            set
            {
                limitLineFontX = value;
            }
        }

        public Color LimitLineFontColorX
        {
            get
            {
                return limitLineFontColorX;
            }
            set
            {
                limitLineFontColorX = value;
            }
        }

        /// <summary>
        /// Lower X limit label, blanked under smart limits.
        /// </summary>
        public string LimitLineLabelLX
        {
            get
            {
                return limitLineLabelLX;
            }
            set
            {
                limitLineLabelLX = value;
            }
        }

        public string LimitLineLabelUX
        {
            get
            {
                return limitLineLabelUX;
            }
            set
            {
                limitLineLabelUX = value;
            }
        }

        /// <summary>
        /// Colour of the range chart's lower and upper limit lines.
        /// </summary>
        public Color LimitLineColorR
        {
            get
            {
                return limitLineColorR;
            }
            set
            {
                limitLineColorR = value;
            }
        }

        public int LimitLineWidthR
        {
            get
            {
                return limitLineWidthR;
            }
            set
            {
                limitLineWidthR = value;
            }
        }

        public DashStyle LimitLineTypeR
        {
            get
            {
                return limitLineTypeR;
            }
            set
            {
                limitLineTypeR = value;
            }
        }

        public Font LimitLineFontR
        {
            get
            {
                return limitLineFontR;
            }
            set
            {
                limitLineFontR = value;
            }
        }

        public Color LimitLineFontColorR
        {
            get
            {
                return limitLineFontColorR;
            }
            set
            {
                limitLineFontColorR = value;
            }
        }

        /// <summary>
        /// Lower range limit label, blanked under smart limits.
        /// </summary>
        public string LimitLineLabelLR
        {
            get
            {
                return limitLineLabelLR;
            }
            set
            {
                limitLineLabelLR = value;
            }
        }

        public string LimitLineLabelUR
        {
            get
            {
                return limitLineLabelUR;
            }
            set
            {
                limitLineLabelUR = value;
            }
        }

        public int ClickIndex
        {
            get
            {
                return clickIndex;
            }
            set
            {
                clickIndex = value;
            }
        }

        public int ClickGroup
        {
            get
            {
                return clickGroup;
            }
            set
            {
                clickGroup = value;
            }
        }

        public int ZoomLevel
        {
            get
            {
                return zoomLevel;
            }
            set
            {
                zoomLevel = value;
            }
        }


        #endregion
    }
}

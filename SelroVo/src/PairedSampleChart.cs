/*
 * Builds a scatter chart of paired samples, with X values against Y values, on a reusable chart
 * view, and can add a regression line, limit lines, titles and a tooltip. BuildChart is the single
 * entry point and clears and rebuilds everything on each call. It first scales the shared
 * coordinate system to the data, then widens and pads that scale so the enabled limit lines fit.
 * Only after that does it add the axes, grids, backgrounds and overlays. The regression line and
 * limit lines read their end points from the final scale, so they must be added after scaling.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using JalleRio;
using JalleRio.Charting.Models;

namespace SelroVo
{
    public class PairedSampleChart : ChartView
    {

        // Coordinate systems
        private LinearAxis xAxis;
        private LinearAxis yAxis;
        /// <summary>
        /// One coordinate system is shared by the axes, grids, plots and labels. BuildChart
        /// rescales it in place on every rebuild.
        /// </summary>
        private CartesianCoordinates coordinateSystem = new CartesianCoordinates();

        //Grids
        Grid xGrid = new Grid();
        Grid yGrid = new Grid();

        /// <summary>
        /// Static, so all instances share this font. It is passed to InitChartText for every
        /// limit-line label.
        /// </summary>
        private static readonly Font DefaultChartFont = new Font("Microsoft Sans Serif", 10f, FontStyle.Bold);

        /// <summary>
        /// These three flags are read only inside BuildChart. Changing one takes effect on the next
        /// BuildChart call.
        /// </summary>
        public bool ShowRegressionLine = true;
        public bool EnableToolTip = true;
        public bool ShowLabels = true;

        /// <summary>
        /// The axes and grids are created once here and kept. BuildChart re-initialises them
        /// against the current scale instead of creating new ones.
        /// </summary>
        public PairedSampleChart()
        {
            // initialize CartesianCoordinate
            coordinateSystem.GraphBorderFrame = new Rectangle2D(.12, .2, .83, .65);

            // create axes
            xAxis = new LinearAxis(coordinateSystem, 0);
            yAxis = new LinearAxis(coordinateSystem, 1);

            // create grids
            xGrid = new Grid(xAxis, yAxis, 1, 0);
            // BuildChart calls InitGrid on both grids with its own arguments before adding them.
            // The arguments given here are therefore not the ones in effect when a grid is drawn.
            yGrid = new Grid(xAxis, yAxis, 0, 0);
        }

        //rebuild chart for new data or options
        public void BuildChart(JalleRio.Charting.Models.PairedSample pairedSample, ChartOptions options)
        {
            // Listeners and chart objects are cleared first so that repeated builds replace the
            // previous chart rather than stacking onto it, for example a second tooltip listener.
            ResetMouseListeners();
            chartObjectsArrayList.Clear();
            // Caller-supplied pre-objects are added before anything else, so they come first in
            // the object list.
            PreAddCustomChartObjects(this);

            // Scale to data range
            var ds = new SimpleDataset("data", pairedSample.Data.XAxisValues.ToArray(), pairedSample.Data.YAxisValues.ToArray());
            // AutoScale sets the initial range from the data points only. scaleAxesToLimitLines
            // then widens it, so the two calls must stay in this order.
            coordinateSystem.AutoScale(ds, 2, 2);

            // scale to limit lines, just in case. we don't want degenerate cases where control limits or specs or whatever was outside the range, and the chart doesn't look informative
            scaleAxesToLimitLines(pairedSample, options.GetLimits(Limits.PairedSample));

            //Create SimpleScatterPlot
            var chartAttributes = new ChartAttribute
            {
                LineMarkerSymbol = options.GetMarkerType(Markers.Data),
                PrimaryColor = options.GetMarkerColor(Markers.Data),
                FillColor = options.GetMarkerColor(Markers.Data),
                FillFlag = true,
                SymbolSize = options.GetMarkerWidth(Markers.Data),
            };
            // The marker type goes both into the attributes and into the constructor argument, and
            // both come from the same Markers.Data option.
            var scatterPlot = new SimpleScatterPlot(coordinateSystem, ds, options.GetMarkerType(Markers.Data), chartAttributes);
            AddChartObject(scatterPlot);

            // Add custom background image if one is given
            if (ChartBackground != null)
            {
                Image ImageBkg = ChartBackground;
                // The image is tied to the shared coordinate system, and its size and z-order
                // settings come from fixed arguments.
                ChartImage imageObj = new ChartImage(coordinateSystem, ImageBkg, 0, 0, 3, 0);
                imageObj.SetSizeMode(2);
                imageObj.SetImageSize(new Dimension(1, 1));
                imageObj.ZOrder = 11;
                AddChartObject(imageObj);
            }

            //Create and add X axis
            xAxis.InitAxis(coordinateSystem, 0);
            // CalcAutoAxis runs after all scaling is finished, so the tick positions follow the
            // padded, limit-aware range rather than the raw data range.
            xAxis.CalcAutoAxis();
            AddChartObject(xAxis);

            //Create and add Y axis
            yAxis.InitAxis(coordinateSystem, 1);
            yAxis.CalcAutoAxis();
            AddChartObject(yAxis);

            //Create and add grid
            if (options.XGrid)
            {
                // Each grid is added only when its option is set. Otherwise it stays out of the
                // rebuilt object list.
                xGrid.InitGrid(xAxis, yAxis, 0, 0);
                AddChartObject(xGrid);
            }
            if (options.YGrid)
            {
                yGrid.InitGrid(xAxis, yAxis, 1, 0);
                AddChartObject(yGrid);
            }

            //Background objects
            var pbg2 = new Background { FillColor = options.GetChartColor(ChartColors.B) };
            // Two backgrounds are added, each initialised with a different index and its own
            // option colour, B and A.
            pbg2.InitBackground(coordinateSystem, 1, pbg2.FillColor);
            AddChartObject(pbg2);
            var pbg1 = new Background { FillColor = options.GetChartColor(ChartColors.A) };
            pbg1.InitBackground(coordinateSystem, 0, pbg1.FillColor);
            AddChartObject(pbg1);

            if (ShowLabels)
            {
                // addLabels builds numeric axis labels from the axes set up above, so it has to
                // run after CalcAutoAxis.
                addLabels(pairedSample, options);
            }

            if (ShowRegressionLine)
            {
                // The regression line spans the final X scale, so it must be added after scaling.
                addRegressionLine(pairedSample, options);
            }

            //draw limit lines
            addLimitlines(pairedSample, options);

            //DataToolTip
            if (EnableToolTip)
            {
                // The tooltip's decimal formatting comes from each axis's standard, not from the
                // chart options.
                addTooltip(pairedSample.XAxisStd, pairedSample.YAxisStd);
            }

        }

        /// <summary>
        /// Only widens the scale, never narrows it, and then pads both ends. Only the upper and
        /// lower values of the four line groups feed the scale; the center-line toggles do not
        /// affect it. Control lines read from the control limits, while spec, gate and
        /// individual-limit lines read from the axis standards. Ticks are left for CalcAutoAxis in
        /// BuildChart.
        /// </summary>
        private void scaleAxesToLimitLines(JalleRio.Charting.Models.PairedSample pairedSample, LimitsToDisplay limits)
        {
            // update the scaled axis to reflect the limit lines of both datasets. we do this so that the user always sees the full range of the limit lines, but we don't address ticks here
            if (limits.ControlLines)
            {
                // A lower limit pulls the start down and an upper limit pushes the stop up. With a
                // Y start of 10 and a lower control limit of 8, the start becomes 8; with a limit
                // of 12, it stays 10.
                coordinateSystem.ScaleStartY = ExpandToLimit(coordinateSystem.ScaleStartY, pairedSample.YAxisControlLimits.Lower, false);
                coordinateSystem.ScaleStopY = ExpandToLimit(coordinateSystem.ScaleStopY, pairedSample.YAxisControlLimits.Upper, true);
                coordinateSystem.ScaleStartX = ExpandToLimit(coordinateSystem.ScaleStartX, pairedSample.XAxisControlLimits.Lower, false);
                coordinateSystem.ScaleStopX = ExpandToLimit(coordinateSystem.ScaleStopX, pairedSample.XAxisControlLimits.Upper, true);
            }
            if (limits.SpecLines)
            {
                coordinateSystem.ScaleStartY = ExpandToLimit(coordinateSystem.ScaleStartY, pairedSample.YAxisStd.LowerSpec, false);
                coordinateSystem.ScaleStopY = ExpandToLimit(coordinateSystem.ScaleStopY, pairedSample.YAxisStd.UpperSpec, true);
                coordinateSystem.ScaleStartX = ExpandToLimit(coordinateSystem.ScaleStartX, pairedSample.XAxisStd.LowerSpec, false);
                coordinateSystem.ScaleStopX = ExpandToLimit(coordinateSystem.ScaleStopX, pairedSample.XAxisStd.UpperSpec, true);
            }
            if (limits.GateLines)
            {
                coordinateSystem.ScaleStartY = ExpandToLimit(coordinateSystem.ScaleStartY, pairedSample.YAxisStd.LowerGate, false);
                coordinateSystem.ScaleStopY = ExpandToLimit(coordinateSystem.ScaleStopY, pairedSample.YAxisStd.UpperGate, true);
                coordinateSystem.ScaleStartX = ExpandToLimit(coordinateSystem.ScaleStartX, pairedSample.XAxisStd.LowerGate, false);
                coordinateSystem.ScaleStopX = ExpandToLimit(coordinateSystem.ScaleStopX, pairedSample.XAxisStd.UpperGate, true);
            }
            if (limits.IndLimitLines)
            {
                coordinateSystem.ScaleStartY = ExpandToLimit(coordinateSystem.ScaleStartY, pairedSample.YAxisStd.LowerIndLim, false);
                coordinateSystem.ScaleStopY = ExpandToLimit(coordinateSystem.ScaleStopY, pairedSample.YAxisStd.UpperIndLim, true);
                coordinateSystem.ScaleStartX = ExpandToLimit(coordinateSystem.ScaleStartX, pairedSample.XAxisStd.LowerIndLim, false);
                coordinateSystem.ScaleStopX = ExpandToLimit(coordinateSystem.ScaleStopX, pairedSample.XAxisStd.UpperIndLim, true);
            }

            // Each bound is padded away from the opposite bound by 5% of the span. An X range of
            // 10 to 30 has a span of 20, so it becomes 9 to 31. A zero-width range, where start
            // equals stop, is left unpadded.
            coordinateSystem.ManualScale(
                PadAxisValue(coordinateSystem.ScaleStartX, coordinateSystem.ScaleStopX),
                PadAxisValue(coordinateSystem.ScaleStopX, coordinateSystem.ScaleStartX),
                PadAxisValue(coordinateSystem.ScaleStartY, coordinateSystem.ScaleStopY),
                PadAxisValue(coordinateSystem.ScaleStopY, coordinateSystem.ScaleStartY)
            );
        }

        /// <summary>
        /// For each enabled group, draws a vertical line for every X-axis value and a horizontal
        /// line for every Y-axis value. Values that are null or flagged as sentinels are skipped
        /// inside the add methods, so partly defined limits draw only their defined lines.
        /// </summary>
        private void addLimitlines(JalleRio.Charting.Models.PairedSample pairedSample, ChartOptions options)
        {
            var limits = options.GetLimits(Limits.PairedSample);
            if (limits.ControlLines)
            {
                // Upper and lower control lines share one colour and font, both taken from the
                // ControlLabels font option.
                Color upperColor = options.GetChartFontColor(ChartFonts.ControlLabels);
                Font upperFont = options.GetChartFont(ChartFonts.ControlLabels);

                addXLimitLineWithLabel(pairedSample.XAxisControlLimits.Upper, options.GetLabel(Labels.UCLabel), upperColor, upperFont);
                addXLimitLineWithLabel(pairedSample.XAxisControlLimits.Lower, options.GetLabel(Labels.LCLabel), upperColor, upperFont);
                addYLimitLineWithLabel(pairedSample.YAxisControlLimits.Upper, options.GetLabel(Labels.UCLabel), upperColor, upperFont);
                addYLimitLineWithLabel(pairedSample.YAxisControlLimits.Lower, options.GetLabel(Labels.LCLabel), upperColor, upperFont);
            }
            if (limits.ControlCenter)
            {
                // The center line uses the same ControlLabels colour and font as the control
                // limits. Only the label text differs.
                Color centerColor = options.GetChartFontColor(ChartFonts.ControlLabels);
                Font centerFont = options.GetChartFont(ChartFonts.ControlLabels);

                addXLimitLineWithLabel(pairedSample.XAxisControlLimits.Mean, options.GetLabel(Labels.MCLabel), centerColor, centerFont);
                addYLimitLineWithLabel(pairedSample.YAxisControlLimits.Mean, options.GetLabel(Labels.MCLabel), centerColor, centerFont);
            }
            if (limits.SpecLines)
            {
                // Spec, gate and individual-limit groups follow the same pattern, each with its
                // own label font option.
                Color upperColor = options.GetChartFontColor(ChartFonts.SpecLabels);
                Font upperFont = options.GetChartFont(ChartFonts.SpecLabels);

                addXLimitLineWithLabel(pairedSample.XAxisStd.UpperSpec, options.GetLabel(Labels.USLabel), upperColor, upperFont);
                addXLimitLineWithLabel(pairedSample.XAxisStd.LowerSpec, options.GetLabel(Labels.LSLabel), upperColor, upperFont);
                addYLimitLineWithLabel(pairedSample.YAxisStd.UpperSpec, options.GetLabel(Labels.USLabel), upperColor, upperFont);
                addYLimitLineWithLabel(pairedSample.YAxisStd.LowerSpec, options.GetLabel(Labels.LSLabel), upperColor, upperFont);
            }
            if (limits.SpecCenter)
            {
                Color centerColor = options.GetChartFontColor(ChartFonts.SpecLabels);
                Font centerFont = options.GetChartFont(ChartFonts.SpecLabels);

                addXLimitLineWithLabel(pairedSample.XAxisStd.CenterSpec, options.GetLabel(Labels.MSLabel), centerColor, centerFont);
                addYLimitLineWithLabel(pairedSample.YAxisStd.CenterSpec, options.GetLabel(Labels.MSLabel), centerColor, centerFont);
            }
            if (limits.GateLines)
            {
                Color upperColor = options.GetChartFontColor(ChartFonts.GateLabels);
                Font upperFont = options.GetChartFont(ChartFonts.GateLabels);

                addXLimitLineWithLabel(pairedSample.XAxisStd.UpperGate, options.GetLabel(Labels.UGLabel), upperColor, upperFont);
                addXLimitLineWithLabel(pairedSample.XAxisStd.LowerGate, options.GetLabel(Labels.LGLabel), upperColor, upperFont);
                addYLimitLineWithLabel(pairedSample.YAxisStd.UpperGate, options.GetLabel(Labels.UGLabel), upperColor, upperFont);
                addYLimitLineWithLabel(pairedSample.YAxisStd.LowerGate, options.GetLabel(Labels.LGLabel), upperColor, upperFont);
            }
            if (limits.GateCenter)
            {
                Color centerColor = options.GetChartFontColor(ChartFonts.GateLabels);
                Font centerFont = options.GetChartFont(ChartFonts.GateLabels);

                addXLimitLineWithLabel(pairedSample.XAxisStd.CenterGate, options.GetLabel(Labels.MGLabel), centerColor, centerFont);
                addYLimitLineWithLabel(pairedSample.YAxisStd.CenterGate, options.GetLabel(Labels.MGLabel), centerColor, centerFont);
            }
            if (limits.IndLimitLines)
            {
                Color upperColor = options.GetChartFontColor(ChartFonts.IndLimLabels);
                Font upperFont = options.GetChartFont(ChartFonts.IndLimLabels);

                addXLimitLineWithLabel(pairedSample.XAxisStd.UpperIndLim, options.GetLabel(Labels.UILabel), upperColor, upperFont);
                addXLimitLineWithLabel(pairedSample.XAxisStd.LowerIndLim, options.GetLabel(Labels.LILabel), upperColor, upperFont);
                addYLimitLineWithLabel(pairedSample.YAxisStd.UpperIndLim, options.GetLabel(Labels.UILabel), upperColor, upperFont);
                addYLimitLineWithLabel(pairedSample.YAxisStd.LowerIndLim, options.GetLabel(Labels.LILabel), upperColor, upperFont);
            }
            if (limits.IndLimitCenter)
            {
                Color centerColor = options.GetChartFontColor(ChartFonts.IndLimLabels);
                Font centerFont = options.GetChartFont(ChartFonts.IndLimLabels);

                addXLimitLineWithLabel(pairedSample.XAxisStd.CenterIndLim, options.GetLabel(Labels.MILabel), centerColor, centerFont);
                addYLimitLineWithLabel(pairedSample.YAxisStd.CenterIndLim, options.GetLabel(Labels.MILabel), centerColor, centerFont);
            }
        }

        /// <summary>
        /// Reads the tick layout from the axes, so BuildChart calls it only after CalcAutoAxis. The
        /// axis titles use each axis standard's PartNo, and the headers and footer come from the
        /// sample's Title1, Title2, Title3 and Footer.
        /// </summary>
        private void addLabels(JalleRio.Charting.Models.PairedSample pairedSample, ChartOptions options)
        {
            // axis labels
            var xAxisLabels = new NumericAxisLabels();
            xAxisLabels.SetColor(options.GetChartFontColor(ChartFonts.XAxisLabels));
            xAxisLabels.SetTextFont(options.GetChartFont(ChartFonts.XAxisLabels));
            xAxisLabels.SetBaseAxis(xAxis);
            // The label values come from the base axis's current tick layout.
            xAxisLabels.CalcAutoAxisLabels();
            AddChartObject(xAxisLabels);

            var xAxisTitle = new AxisTitle();
            xAxisTitle.SetTitleAxis(xAxis);
            xAxisTitle.SetColor(options.GetChartFontColor(ChartFonts.XAxisLabels));
            xAxisTitle.SetTextFont(options.GetChartFont(ChartFonts.XAxisLabels));
            xAxisTitle.SetTextString(pairedSample.XAxisStd.PartNo);
            AddChartObject(xAxisTitle);

            var yAxisLabels = new NumericAxisLabels();
            yAxisLabels.SetColor(options.GetChartFontColor(ChartFonts.YAxisLabels));
            yAxisLabels.SetTextFont(options.GetChartFont(ChartFonts.YAxisLabels));
            yAxisLabels.SetBaseAxis(yAxis);
            yAxisLabels.CalcAutoAxisLabels();
            AddChartObject(yAxisLabels);

            var yAxisTitle = new AxisTitle();
            yAxisTitle.SetTitleAxis(yAxis);
            yAxisTitle.SetColor(options.GetChartFontColor(ChartFonts.YAxisLabels));
            yAxisTitle.SetTextFont(options.GetChartFont(ChartFonts.YAxisLabels));
            yAxisTitle.SetTextString(pairedSample.YAxisStd.PartNo);
            AddChartObject(yAxisTitle);

            // header
            var header1 = new ChartTitle();
            header1.SetColor(options.GetChartFontColor(ChartFonts.Title1));
            header1.SetTextFont(options.GetChartFont(ChartFonts.Title1));
            header1.SetTextString(pairedSample.Title1);
            header1.ChartObjScale = coordinateSystem;
            // The three headers and the footer differ only in their text, font option and
            // TitleType value.
            header1.TitleType = 0;
            AddChartObject(header1);

            var header2 = new ChartTitle();
            header2.SetColor(options.GetChartFontColor(ChartFonts.Title2));
            header2.SetTextFont(options.GetChartFont(ChartFonts.Title2));
            header2.SetTextString(pairedSample.Title2);
            header2.ChartObjScale = coordinateSystem;
            header2.TitleType = 1;
            AddChartObject(header2);

            var header3 = new ChartTitle();
            header3.SetColor(options.GetChartFontColor(ChartFonts.Title3));
            header3.SetTextFont(options.GetChartFont(ChartFonts.Title3));
            header3.SetTextString(pairedSample.Title3);
            header3.ChartObjScale = coordinateSystem;
            header3.TitleType = 3;
            AddChartObject(header3);

            var footer = new ChartTitle();
            footer.SetColor(options.GetChartFontColor(ChartFonts.AddText));
            footer.SetTextFont(options.GetChartFont(ChartFonts.AddText));
            footer.SetTextString(pairedSample.Footer);
            footer.ChartObjScale = coordinateSystem;
            footer.TitleType = 2;
            AddChartObject(footer);
        }

        /// <summary>
        /// Sets the tooltip's number formats from the two standards and registers it as a mouse
        /// listener. It is the only listener that BuildChart adds back after clearing.
        /// </summary>
        private void addTooltip(SPCStandard xStandard, SPCStandard yStandard)
        {
            var tooltip = new DataToolTip(this)
            {
                // this is the tooltip label format (how the tooltip actually looks when you scroll over a point)
                DataToolTipFormat = 3
            };

            // this is the format the tool tip contents are displayed as (the standard's number of decimals)
            var templateX = tooltip.XValueTemplate as NumericLabel;
            // The decimal count is the standard's NumDecimals, plus one when
            // XBarShowAdditionalDecimal is set. For example, 2 decimals become 3.
            templateX.DecimalPos = xStandard.XBarShowAdditionalDecimal ? (xStandard.NumDecimals + 1) : xStandard.NumDecimals;
            templateX.SetNumericFormat(1);

            var templateY = tooltip.YValueTemplate as NumericLabel;
            templateY.DecimalPos = yStandard.XBarShowAdditionalDecimal ? (yStandard.NumDecimals + 1) : yStandard.NumDecimals;
            templateY.SetNumericFormat(1);

            // set up the tool tip
            tooltip.SetChartObjComponent(this); //this displays the things scrolled over as a tooltip on the GraphObj
            tooltip.SetEnable(true);
            // The tooltip symbol is built with a fixed argument and default attributes.
            tooltip.ToolTipSymbol = new ChartSymbol(coordinateSystem, -1, new ChartAttribute());
            AddMouseListener(tooltip);
        }

        /// <summary>
        /// Draws the fitted line y = slope·x + intercept as one segment between the final X-scale
        /// bounds. With slope 2, intercept 1 and an X scale from 0 to 10, the end points are (0, 1)
        /// and (10, 21). The Y end values are computed from the fit alone and are not limited to
        /// the Y scale.
        /// </summary>
        private void addRegressionLine(JalleRio.Charting.Models.PairedSample pairedSample, ChartOptions options)
        {
            Func<double, double> f = x => pairedSample.RegressionSlope * x + pairedSample.RegressionYIntercept;

            var ds = new SimpleDataset("Regression Line", new double[] { coordinateSystem.ScaleStartX, coordinateSystem.ScaleStopX },
                new double[] { f(coordinateSystem.ScaleStartX), f(coordinateSystem.ScaleStopX) });

            // The line takes its width, style and colour from the Lines.Data options.
            var attr = new ChartAttribute
            {
                LineWidth = options.GetLineWidth(Lines.Data),
                LineStyle = options.GetLineType(Lines.Data),
                FillColor = options.GetLineColor(Lines.Data),
                PrimaryColor = options.GetLineColor(Lines.Data)
            };

            var LinePlot = new SimpleLinePlot(coordinateSystem, ds, attr);
            AddChartObject(LinePlot);
        }

        /// <summary>
        /// Adds every pre-object to the given view in list order. Each entry is cast to GraphObj,
        /// so an entry of any other type throws InvalidCastException.
        /// </summary>
        private void PreAddCustomChartObjects(ChartView cv)
        {
            for (var i = 0; i < preChartObjectsArrayList.Count; i++)
            {
                var thisys = (GraphObj)preChartObjectsArrayList[i];
                cv.AddChartObject(thisys);
            }
        }

        // test the current scale value against a limit, and take whichever value brackets the limit the most
        internal static double ExpandToLimit(double current, double? limit, bool isUpper)
        {
            if (limit == null || DRANERELMath.IsSentinel(limit))
            {
                return current;
            }

            // upper -> keep the larger value so the limit stays within the scale
            if (isUpper)
            {
                // The limit is known to be non-null here, so the lifted comparison compares the
                // actual value.
                return current > limit ? current : limit.Value;
            }
            return current < limit ? current : limit.Value;
        }

        // to be used for the axis. insert a 5% gap, if the value and comparison aren't the same
        internal static double PadAxisValue(double value, double comparison)
        {
            if (value == comparison)
            {
                return value;
            }
            if (value > comparison)
            {
                return value + Math.Abs(value - comparison) * 0.05;
            }
            // less than
            return value - Math.Abs(value - comparison) * 0.05;
        }

        /// <summary>
        /// Draws a vertical dashed line at the X value, spanning the current Y scale. Its label
        /// sits at the top end, at the Y scale stop, so it depends on the scale being final.
        /// </summary>
        private void addXLimitLineWithLabel(double? value, string label, Color color, Font font)
        {
            if (value == null || DRANERELMath.IsSentinel(value))
            {
                return;
            }
            // Both points share the X value, which makes the segment vertical.
            var xPositions = new[] { value.Value, value.Value };
            var yPositions = new[] { coordinateSystem.ScaleStartY, coordinateSystem.ScaleStopY };
            var ds = new SimpleDataset("accept", xPositions, yPositions);
            addDashedLine(ds, label, value.Value, coordinateSystem.ScaleStopY, color, font);
        }

        /// <summary>
        /// Draws a horizontal dashed line at the Y value, spanning the current X scale. Its label
        /// sits at the right end, at the X scale stop.
        /// </summary>
        private void addYLimitLineWithLabel(double? value, string label, Color color, Font font)
        {
            if (value == null || DRANERELMath.IsSentinel(value))
            {
                return;
            }
            var xPositions = new[] { coordinateSystem.ScaleStartX, coordinateSystem.ScaleStopX };
            var yPositions = new[] { value.Value, value.Value };
            var ds = new SimpleDataset("accept", xPositions, yPositions);
            // Null and sentinel values returned early above, so Value is safe to read here.
            addDashedLine(ds, label, coordinateSystem.ScaleStopX, value.Value, color, font);
        }

        /// <summary>
        /// Adds the line and its text label as two separate chart objects on the shared coordinate
        /// system, with the label placed at the given data position.
        /// </summary>
        private void addDashedLine(SimpleDataset ds, string text, double xPosition, double yPosition, Color color, Font font)
        {
            var attr = new ChartAttribute
            {
                LineStyle = DashStyle.DashDot
            };

            // Only the dash style is set on the line attributes, so everything else stays at the
            // ChartAttribute defaults.
            var limitLine = new SimpleLinePlot(coordinateSystem, ds, attr);
            AddChartObject(limitLine);

            var label = new StringLabel();
            label.SetTextFont(font);
            label.SetColor(color);
            // The label receives its colour and font through the setters above, and
            // DefaultChartFont is also passed to InitChartText here.
            label.InitChartText(coordinateSystem, DefaultChartFont, text,
                xPosition, yPosition, 1, 0, 1, 0d);
            AddChartObject(label);
        }

        public override void Draw(Graphics g)
        {
            // Adds no drawing of its own. Everything shown comes from the objects registered by
            // BuildChart.
            base.Draw(g);
        }
    }
}

/*
 * Turns a script chart descriptor into a finished ChartView. BuildChart first loads chart options,
 * with skin overrides when a skin is named. It then picks the line or bar builder from the chart
 * type, and finally sets anti-aliasing, the resize mode and the right-click menu. Both builders
 * start from BuildSharedChartObjects, which converts the descriptor's X and Y data into one
 * GroupDataset, derives the coordinates from it, and adds the background, axes, labels, grids,
 * zero line and titles. Each builder then adds its plots and a draggable legend whose item styles
 * come from the same attribute array as the plots.
 */
namespace JalleRio.Scripting.Display.Charts
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Linq;
    using SelroVo;

    /// <summary>
    /// Builds the chart views for the script chart descriptors.
    /// </summary>
    public static class ChartGenerator
    {
        /// <summary>
        /// Builds the chart described by the given descriptor.
        /// </summary>
        public static ChartView BuildChart(ChartDescriptor descript, HSICfg cfg, HSIADO ado, HSIUser user)
        {
            // This flag goes both into ChartOptions and into RetrChoices, so the base options and
            // any skin overrides are loaded in the same mode.
            bool isSPC = true;
            string chartskin = descript.ChartSkin;
            ChartOptions options = LoadChartOptions(cfg, ado, user, isSPC, chartskin);

            ChartView view;
            // Only line and bar descriptors are handled, and any other chart type throws
            // NotSupportedException before the shared view settings below run. Each cast relies on
            // the descriptor's runtime type matching its ChartType.
            switch (descript.ChartType)
            {
                case ChartDescriptType.Line:
                    view = BuildLineChart((LineDescriptor)descript, options, cfg);
                    break;
                case ChartDescriptType.Bar:
                    view = BuildBarChart((BarDescriptor)descript, options, cfg);
                    break;
                default:
                    throw new NotSupportedException();
            }

            // These settings come after the type-specific build so that they apply the same way to
            // every chart type.
            view.SmoothingMode = SmoothingMode.AntiAlias;
            view.SetResizeMode(1);
            // The menu gets both the view and the descriptor, and its export actions act on them.
            view.ContextMenu = ChartRightClickGenerator.CreateRightClickMenu(view, descript);
            return view;
        }

        /// <summary>
        /// Builds the base options first. Only when a skin name is given does it fill a RetrChoices
        /// with that skin, hand it to a RetrDlg set to existing-chart mode with SettingsOnly and
        /// CanRefresh on, and then apply the chart overrides from the returned choices on top of
        /// the base options.
        /// </summary>
        private static ChartOptions LoadChartOptions(HSICfg cfg, HSIADO ado, HSIUser user, bool isSPC, string chartskin)
        {
            ChartOptions options = new ChartOptions(Main.Config(), Main.ADO(), Main.User(), isSPC);
            // A null, empty or whitespace skin returns the base options unchanged.
            if (!string.IsNullOrWhiteSpace(chartskin))
            {
                RetrChoices choices = new RetrChoices(isSPC);
                choices.ChartSkin = chartskin;
                RetrDlgOptions dlgOptions = new RetrDlgOptions(RetrDlgOptions.RetrMode.ExistingChart)
                {
                    SettingsOnly = true,
                    CanRefresh = true
                };
                RetrDlg dlg = new RetrDlg(choices, dlgOptions);
                choices = dlg.RetrChoices();
                // The cast requires ChartOverrides to hold a Dictionary<string, object> at
                // runtime.
                options.SetChartOverrides((Dictionary<string, object>)choices.ChartOverrides, true, "");
            }

            return options;
        }

        /// <summary>
        /// Adds one line-and-marker plot per Y series and steps the colour after each one. It also
        /// collects each series' marker attributes, so the legend shows matching symbols in the
        /// same order as the labels.
        /// </summary>
        private static ChartView BuildLineChart(LineDescriptor descript, ChartOptions options, HSICfg cfg)
        {
            ChartView view = new ChartView();
            GroupDataset data;
            CartesianCoordinates cc;
            BuildSharedChartObjects(descript, options, ref view, out cc, out data);

            Color datacolor = options.GetLineColor(Lines.Data);
            // There is one slot per series. CreateLinePlot fills slot i through its out parameter,
            // and the legend later pairs slot i with the label of series i.
            ChartAttribute[] markerattribs = new ChartAttribute[descript.YData.Count];
            for (int i = 0; i < descript.YData.Count; i++)
            {
                // This is series i of the group dataset built by BuildSharedChartObjects, in the
                // same order as descript.YData.
                SimpleDataset dataset = data.GetSimpleDataset("dataset", i);
                view.AddChartObject(CreateLinePlot(cc, dataset, options, datacolor, out markerattribs[i]));
                // The next colour comes from the current one and the plot colour. Series 0
                // therefore uses the configured data line colour, and each later series steps from
                // the one before it.
                datacolor = HSLColor.NextColor(datacolor, options.GetChartColor(ChartColors.Plot), cfg);
            }

            view.AddChartObject(CreateLegend(view, cc, descript.YData.Select(x => x.Label).ToArray(), markerattribs, options));
            return view;
        }

        /// <summary>
        /// The marker attribute is filled even when markers are hidden, because the legend still
        /// reads its colour and symbol size.
        /// </summary>
        private static SimpleLineMarkerPlot CreateLinePlot(CartesianCoordinates cc, SimpleDataset ds, ChartOptions options, Color datacolor, out ChartAttribute markerattrib)
        {
            ChartAttribute lineattrib = new ChartAttribute(datacolor, (double)options.GetLineWidth(Lines.Data), options.GetLineType(Lines.Data));

            markerattrib = new ChartAttribute();
            markerattrib.PrimaryColor = datacolor;
            markerattrib.FillColor = datacolor;
            markerattrib.SymbolSize = (double)options.GetMarkerWidth(Markers.Data);
            markerattrib.LineMarkerSymbol = options.GetMarkerType(Markers.Data);

            // -1 is kept when ShowMarkers is off. Otherwise the plot gets the configured data
            // marker type.
            int markertype = -1;
            if (options.ShowMarkers)
            {
                markertype = options.GetMarkerType(Markers.Data);
            }

            SimpleLineMarkerPlot plot = new SimpleLineMarkerPlot(cc, ds, markertype, lineattrib, markerattrib, 0, 0);
            plot.SetSegmentAttributesMode(true);
            return plot;
        }

        /// <summary>
        /// Builds the shared objects and then draws every series in one bar plot. The plot also
        /// shows each bar's value in the data-label font, and the legend reuses the bar attributes.
        /// </summary>
        private static ChartView BuildBarChart(BarDescriptor descript, ChartOptions options, HSICfg cfg)
        {
            ChartView view = new ChartView();
            GroupDataset data;
            CartesianCoordinates cc;
            BuildSharedChartObjects(descript, options, ref view, out cc, out data);

            // There is one attribute per Y series, and the same array goes to the legend so its
            // swatches match the bars.
            ChartAttribute[] attribs = GetBarAttributes(options, cfg, descript.YData.Count);

            ChartPlot plot;
            // With more than one group, GroupBarPlot takes the whole attribute array. Otherwise
            // SimpleBarPlot takes only the first series of the dataset and attribs[0].
            if (data.GetNumberGroups() > 1)
            {
                plot = new GroupBarPlot(cc, data, 0.6, 0, attribs, 1);
            }
            else
            {
                plot = new SimpleBarPlot(cc, data.GetSimpleDataset("", 0), 0.6, 0, attribs[0], 1);
            }

            plot.ShowDatapointValue = true;
            plot.DataLabelFont = options.GetChartFont(ChartFonts.DataLabels);
            view.AddChartObject(plot);

            view.AddChartObject(CreateLegend(view, cc, descript.YData.Select(x => x.Label).ToArray(), attribs, options));
            return view;
        }

        /// <summary>
        /// Gives each series its own colour, starting from the chart data colour and stepping with
        /// HSLColor.NextColor as the line chart does. For example, with three series, entry 0 uses
        /// the data colour, entry 1 the colour derived from it, and entry 2 the colour derived from
        /// entry 1. The Percent90 pattern becomes a solid fill with a thin black outline, and every
        /// other pattern becomes a hatch of the series colour over the plot colour.
        /// </summary>
        private static ChartAttribute[] GetBarAttributes(ChartOptions options, HSICfg cfg, int groupCount)
        {
            Color datacolor = options.GetChartColor(ChartColors.Data);
            ChartAttribute[] attribs = new ChartAttribute[groupCount];
            for (int i = 0; i < attribs.Length; i++)
            {
                ChartAttribute attrib = new ChartAttribute();
                attrib.PrimaryColor = datacolor;
                attrib.FillColor = datacolor;
                attrib.FillFlag = true;
                attrib.LineWidth = (double)options.GetLineWidth(Lines.Data);
                attrib.LineStyle = options.GetLineType(Lines.Data);
                if (options.DataPattern == HatchStyle.Percent90)
                {
                    attrib.CurrentBrush = new SolidBrush(datacolor);
                    attrib.SetLineColor(Color.Black);
                    attrib.SetLineWidth(0.5);
                }
                else
                {
                    attrib.CurrentBrush = new HatchBrush(options.DataPattern, datacolor, options.GetChartColor(ChartColors.Plot));
                }

                attribs[i] = attrib;
                datacolor = HSLColor.NextColor(datacolor, options.GetChartColor(ChartColors.Plot), cfg);
            }

            return attribs;
        }

        /// <summary>
        /// Fills data and cc for the caller and adds the common objects to the view in this order:
        /// background picture or colour, plot background, axes, axis labels, optional grids, zero
        /// line, then the non-blank titles. The dataset's X values, Y rows and valid flags all come
        /// from the descriptor.
        /// </summary>
        private static void BuildSharedChartObjects(LineBarScatterDescriptor lcd, ChartOptions options, ref ChartView view, out CartesianCoordinates cc, out GroupDataset data)
        {
            // The cast requires XData to be a List<object> at runtime.
            List<object> xdata = (List<object>)lcd.XData;
            double[] xvalues = new double[xdata.Count];
            // Numeric X entries are unboxed straight to double, so each one must be a boxed
            // double. Non-numeric X data is placed at positions 1, 2, 3 and so on, so string
            // labels line up by index.
            if (lcd.isNumericXLabel)
            {
                for (int i = 0; i < xvalues.Length; i++)
                {
                    xvalues[i] = (double)xdata[i];
                }
            }
            else
            {
                for (int i = 0; i < xvalues.Length; i++)
                {
                    xvalues[i] = i + 1;
                }
            }

            // Every point is flagged valid, and the array length follows the first series' count.
            bool[] valid = lcd.YData[0].Values.Select(x => true).ToArray();

            // Every series is sized by the first one's count. A longer later series is cut to
            // that count, and a shorter one leaves zeros at the end.
            double[,] yvalues = new double[lcd.YData.Count, lcd.YData[0].Values.Count];
            for (int group = 0; group < lcd.YData.Count; group++)
            {
                for (int i = 0; i < Math.Min(lcd.YData[group].Values.Count, yvalues.GetLength(1)); i++)
                {
                    // A null Y value is stored as double.MaxValue, so every cell of the array
                    // holds a number.
                    yvalues[group, i] = lcd.YData[group].Values[i] ?? double.MaxValue;
                }
            }

            data = new GroupDataset("dataset", xvalues, yvalues, valid);
            // The coordinates are first auto-scaled from the dataset, and then the X scale is
            // widened by one unit on each side. For example, positional X values 1..5 give an X
            // scale of 0..6, so the first and last points sit inside the axis ends.
            cc = ChartHelper.GetCartesianCoordinates(data);
            cc.SetScaleX(xvalues.Min() - 1, xvalues.Max() + 1);
            // With manual scaling, the descriptor's Y range replaces the auto-scaled one, while X
            // keeps its padded range.
            if (lcd.manualscaleyaxis)
            {
                cc.SetScaleY(lcd.yscalelow, lcd.yscalehigh);
            }

            ChartHelper chartHelper = new ChartHelper(cc, options);
            AxisHelper axisHelper = new AxisHelper(cc, options);

            ChartImage image;
            // A background picture that loads takes the place of the graph background colour. When
            // none loads, the colour background is added instead.
            if (chartHelper.TryGetChartImage(out image))
            {
                view.AddChartObject(image);
            }
            else
            {
                view.AddChartObject(chartHelper.GetGraphBackground());
            }

            view.AddChartObject(chartHelper.GetPlotBackground());

            // For non-numeric X, GetAxis gives the axis one tick per unit, so each positional
            // point has a tick for its string label.
            Axis xAxis = axisHelper.GetAxis(AxisHelper.AxisType.XLinear, lcd.isNumericXLabel);
            view.AddChartObject(xAxis);
            Axis yAxis = axisHelper.GetAxis(AxisHelper.AxisType.YLinear, true);
            view.AddChartObject(yAxis);

            if (lcd.isNumericXLabel)
            {
                view.AddChartObject(axisHelper.GetNumericLabels(xAxis, true));
            }
            else
            {
                // An empty string goes first, so xdata[k] sits at index k+1, the same number as
                // its X position k+1, and index 0 matches the padded axis start at 0.
                List<string> labels = xdata.Select(x => x.ToString()).ToList();
                labels.Insert(0, "");
                view.AddChartObject(axisHelper.GetStringLabels(xAxis, labels, true));
            }

            view.AddChartObject(axisHelper.GetNumericLabels(yAxis, false));

            if (options.XGrid)
            {
                view.AddChartObject(ChartHelper.GetGrid(xAxis, yAxis, ChartHelper.GridType.XMajor));
            }

            if (options.YGrid)
            {
                view.AddChartObject(ChartHelper.GetGrid(xAxis, yAxis, ChartHelper.GridType.YMajor));
            }

            // The zero line is black, lies at Y = 0 (new double[2] holds two zeros) and spans the
            // same padded X range as the scale.
            double[] zeroX = new double[] { xvalues.Min() - 1, xvalues.Max() + 1 };
            SimpleDataset zeroData = new SimpleDataset("zeroline", zeroX, new double[2]);
            ChartAttribute zeroAttrib = new ChartAttribute(Color.Black);
            SimpleLinePlot zeroLine = new SimpleLinePlot(cc, zeroData, zeroAttrib);
            view.AddChartObject(zeroLine);

            if (!string.IsNullOrWhiteSpace(lcd.Title))
            {
                view.AddChartObject(chartHelper.GetChartTitle(lcd.Title, ChartHelper.TitleType.Header));
            }

            if (!string.IsNullOrWhiteSpace(lcd.XAxisTitle))
            {
                view.AddChartObject(axisHelper.GetAxisTitle(xAxis, lcd.XAxisTitle));
            }

            if (!string.IsNullOrWhiteSpace(lcd.YAxisTitle))
            {
                view.AddChartObject(axisHelper.GetAxisTitle(yAxis, lcd.YAxisTitle));
            }
        }

        /// <summary>
        /// Builds one legend item per label, pairing text[i] with attribs[i], so attribs needs at
        /// least as many entries as text. It also makes the legend draggable through a MoveObj that
        /// is limited to StandardLegend objects.
        /// </summary>
        private static StandardLegend CreateLegend(ChartView cv, CartesianCoordinates cc, string[] text, ChartAttribute[] attribs, ChartOptions options)
        {
            Color fontcolor = options.GetChartFontColor(ChartFonts.AddText);
            ChartAttribute legendattrib = new ChartAttribute(fontcolor, 1, DashStyle.Solid);
            legendattrib.SetLineFlag(true);

            StandardLegend legend = new StandardLegend(0.84, 0.04, legendattrib, 1);
            for (int i = 0; i < text.Length; i++)
            {
                // Every item uses the data marker type, while its colour and fill come from
                // attribs[i]. For bar charts these are the hatch or solid bar attributes.
                LegendItem item = new LegendItem(cc, text[i], options.GetMarkerType(Markers.Data), attribs[i], options.GetChartFont(ChartFonts.DataLabels));
                item.LegendItemText.SetYJust(2);
                legend.AddLegendItem(item);
            }

            MoveObj mover = new MoveObj(cv);
            mover.SetEnable(true);
            mover.SetMoveObjectFilter("StandardLegend");
            // The drag listener is the view's current listener, and the tooltip listener is added
            // beside it.
            cv.SetCurrentMouseListener(mover);

            HoverToolTip tooltip = new HoverToolTip(cv);
            tooltip.SetEnable(true);
            tooltip.ToolTipText = "Drag to different location";
            tooltip.selectedPlotObj = legend;
            cv.AddMouseListener(tooltip);

            return legend;
        }

        /// <summary>
        /// Holds the coordinates and options so the shared builder can make backgrounds, the
        /// optional picture and titles with the configured colours and fonts. Its static members
        /// use neither field.
        /// </summary>
        private class ChartHelper
        {
            private readonly CartesianCoordinates cc;
            private readonly ChartOptions options;

            public ChartHelper(CartesianCoordinates cc, ChartOptions options)
            {
                this.cc = cc;
                this.options = options;
            }

            public Background GetGraphBackground()
            {
                return new Background(cc, 0, options.GetChartColor(ChartColors.Background));
            }

            public Background GetPlotBackground()
            {
                return new Background(cc, 1, options.GetChartColor(ChartColors.Plot));
            }

            /// <summary>
            /// Returns false with a null image when no picture path is set, when the file does not
            /// exist, or when loading throws. Any exception while loading is caught here, so the
            /// caller falls back to the colour background.
            /// </summary>
            public bool TryGetChartImage(out ChartImage chtImage)
            {
                chtImage = null;
                string path = options.ChartBackgroundPicture;
                if (!string.IsNullOrWhiteSpace(path) && File.Exists(path))
                {
                    try
                    {
                        Image image = Image.FromFile(path);
                        chtImage = new ChartImage(cc, image, 0, 0, 3, 0);
                        chtImage.SetSizeMode(2);
                        chtImage.SetImageSize(new Dimension(1, 1));
                        return true;
                    }
                    catch (Exception)
                    {
                    }
                }

                return false;
            }

            /// <summary>
            /// Each title kind maps to its own title type code and font slot: Header goes to
            /// Title1, SubHeader to Title2, and SubHeader2 to Title3 with type code 3. Every kind
            /// gets title position 0.
            /// </summary>
            public ChartTitle GetChartTitle(string text, TitleType type)
            {
                ChartTitle title = new ChartTitle();
                title.SetChartObjScale(cc);
                title.TextString = text;
                switch (type)
                {
                    case TitleType.Header:
                        title.SetTitleType(0);
                        title.SetTextFont(options.GetChartFont(ChartFonts.Title1));
                        title.SetColor(options.GetChartFontColor(ChartFonts.Title1));
                        break;
                    case TitleType.SubHeader:
                        title.SetTitleType(1);
                        title.SetTextFont(options.GetChartFont(ChartFonts.Title2));
                        title.SetColor(options.GetChartFontColor(ChartFonts.Title2));
                        break;
                    case TitleType.SubHeader2:
                        title.SetTitleType(3);
                        title.SetTextFont(options.GetChartFont(ChartFonts.Title3));
                        title.SetColor(options.GetChartFontColor(ChartFonts.Title3));
                        break;
                    default:
                        throw new NotSupportedException();
                }

                title.SetTitlePosition(0);
                return title;
            }

            /// <summary>
            /// Auto-scales both axes to the data and fixes the plot area. BuildSharedChartObjects
            /// later overrides the X scale and, with manual scaling, the Y scale.
            /// </summary>
            public static CartesianCoordinates GetCartesianCoordinates(ChartDataset data)
            {
                CartesianCoordinates coordinates = new CartesianCoordinates(0, 0);
                coordinates.AutoScale(data, 2, 2);
                coordinates.SetGraphBorderDiagonal(0.15, 0.15, 0.95, 0.87);
                return coordinates;
            }

            public static Grid GetGrid(Axis xAxis, Axis yAxis, GridType type)
            {
                // Even enum values are X grids and odd ones are Y grids, so the direction is 0 for
                // X and 1 for Y. For example, YMinor = 3 gives direction 1 and grid type 1.
                int direction = (int)type % 2 == 0 ? 0 : 1;
                int gridtype;
                switch (type)
                {
                    case GridType.XMajor:
                    case GridType.YMajor:
                        gridtype = 0;
                        break;
                    case GridType.XMinor:
                    case GridType.YMinor:
                        gridtype = 1;
                        break;
                    case GridType.XMajorMinor:
                    case GridType.YMajorMinor:
                        gridtype = 2;
                        break;
                    default:
                        throw new NotSupportedException();
                }

                return new Grid(xAxis, yAxis, direction, gridtype);
            }

            /// <summary>
            /// The values alternate X and Y so that GetGrid can take the direction from parity.
            /// Reordering them would change which direction a grid uses.
            /// </summary>
            public enum GridType
            {
                XMajor = 0,
                YMajor = 1,
                XMinor = 2,
                YMinor = 3,
                XMajorMinor = 4,
                YMajorMinor = 5,
            }

            public enum TitleType
            {
                Header = 0,
                SubHeader = 1,
                SubHeader2 = 2,
            }
        }

        private class AxisHelper
        {
            private readonly CartesianCoordinates cc;
            private readonly ChartOptions options;

            public AxisHelper(CartesianCoordinates cc, ChartOptions options)
            {
                this.cc = cc;
                this.options = options;
            }

            public Axis GetAxis(AxisType type, bool isNumericAxis = true)
            {
                // The direction comes from the enum's parity, as in GetGrid, so XLinear = 0 gives
                // 0 and YLinear = 1 gives 1.
                int direction = (int)type % 2 == 0 ? 0 : 1;
                switch (type)
                {
                    case AxisType.XLinear:
                    case AxisType.YLinear:
                        LinearAxis axis = new LinearAxis(cc, direction);
                        axis.AxisTickDir = options.TickStyle;
                        // A non-numeric X axis gets a tick spacing of 1 and a zero minor tick
                        // length, so its ticks fall on the positional points 1, 2, 3 and so on.
                        if (type == AxisType.XLinear && !isNumericAxis)
                        {
                            axis.AxisTickSpace = 1;
                            axis.AxisMinorTicksPerMajor = 1;
                            axis.AxisMinorTickLength = 0;
                        }

                        return axis;
                    default:
                        throw new NotSupportedException();
                }
            }

            public AxisTitle GetAxisTitle(Axis axis, string text)
            {
                AxisTitle title = new AxisTitle();
                title.SetTitleAxis(axis);
                title.TextString = text;
                title.SetTextFont(options.GetChartFont(ChartFonts.AxisTitle));
                title.SetColor(options.GetChartFontColor(ChartFonts.AxisTitle));
                return title;
            }

            /// <summary>
            /// The isXAxis flag only chooses between the X and Y label font and colour.
            /// </summary>
            public NumericAxisLabels GetNumericLabels(Axis axis, bool isXAxis)
            {
                NumericAxisLabels labels = new NumericAxisLabels(axis);
                if (isXAxis)
                {
                    labels.SetTextFont(options.GetChartFont(ChartFonts.XAxisLabels));
                    labels.SetColor(options.GetChartFontColor(ChartFonts.XAxisLabels));
                }
                else
                {
                    labels.SetTextFont(options.GetChartFont(ChartFonts.YAxisLabels));
                    labels.SetColor(options.GetChartFontColor(ChartFonts.YAxisLabels));
                }

                return labels;
            }

            /// <summary>
            /// Only the font is taken from the options here, and labels is enumerated twice, once
            /// for the array and once for the count.
            /// </summary>
            public StringAxisLabels GetStringLabels(Axis axis, IEnumerable<string> labels, bool isXAxis)
            {
                StringAxisLabels axisLabels = new StringAxisLabels(axis);
                axisLabels.SetAxisLabelsStrings(labels.ToArray(), labels.Count());
                if (isXAxis)
                {
                    axisLabels.SetTextFont(options.GetChartFont(ChartFonts.XAxisLabels));
                }
                else
                {
                    axisLabels.SetTextFont(options.GetChartFont(ChartFonts.YAxisLabels));
                }

                axisLabels.SetOverlapLabelMode(0);
                return axisLabels;
            }

            /// <summary>
            /// The values follow the same even-X, odd-Y rule that GetAxis uses for the direction.
            /// </summary>
            public enum AxisType
            {
                XLinear = 0,
                YLinear = 1,
            }
        }
    }
}

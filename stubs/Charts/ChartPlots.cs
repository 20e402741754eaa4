// Stands in for the outside 2-D chart engine that SelroVo and JalleRio.UI draw their charts with
// (no registry serves it): plot objects - the bases for single-series (SimplePlot) and grouped
// (GroupPlot) data, their line, scatter, line-marker, bar, cell, stacked, floating, OHLC,
// candlestick plots and the pie chart, with per-point attributes, value labels and hit testing.
// Written from the callers in SelroVo and JalleRio.UI.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SelroVo
{
    /// <summary>
    /// Base of the plots: label template and value labels, per-segment attributes, fast clipping,
    /// bar geometry settings and the nearest-point hit test (within intersectionTestDistance pixels).
    /// </summary>
    public class ChartPlot : GraphObj
    {
        public static class chartEnableType
        {
            public const int DISABLED = 0;
            public const int ENABLED = 1;
        }

        public double intersectionTestDistance = 5;
        public bool showDatapointValue;
        public NumericLabel plotLabelTemplate = new NumericLabel();
        public int barDatapointLabelPosition = DataValueLabel.POSITION_ABOVE;
        public ArrayList segmentAttributesArrayList;
        public bool segmentColorMode;
        public int fastClipMode;
        public int fastClipOffset;
        public bool coordinateSwap;
        public int stepMode;
        public double barWidth = 1.0;
        public int barOrient = (int)BarOrientEnum.VERTICAL;
        public int barJust = 1;
        public double fillBaseValue;

        public ChartPlot()
        {
            chartObjClipping = 2;
        }

        public Font DataLabelFont
        {
            get { return plotLabelTemplate.TextFont; }
            set { plotLabelTemplate.TextFont = value; }
        }

        public bool ShowDatapointValue { get { return showDatapointValue; } set { showDatapointValue = value; } }

        public void SetShowDatapointValue(bool show) { showDatapointValue = show; }

        public NumericLabel PlotLabelTemplate
        {
            get { return plotLabelTemplate; }
            set { if (value != null) plotLabelTemplate = value; }
        }

        public NumericLabel GetPlotLabelTemplate() { return plotLabelTemplate; }

        public void SetPlotLabelTemplate(NumericLabel template) { PlotLabelTemplate = template; }

        public int LabelTemplateDecimalPos
        {
            get { return plotLabelTemplate.DecimalPos; }
            set { plotLabelTemplate.DecimalPos = value; }
        }

        public int LabelTemplateNumericFormat
        {
            get { return plotLabelTemplate.NumericFormat; }
            set { plotLabelTemplate.NumericFormat = value; }
        }

        public int BarDatapointLabelPosition
        {
            get { return barDatapointLabelPosition; }
            set { barDatapointLabelPosition = value; }
        }

        public void SetBarDatapointLabelPosition(int pos) { barDatapointLabelPosition = pos; }

        public void SetIntersectionTestDistance(double d) { intersectionTestDistance = d; }

        public int FastClipMode { get { return fastClipMode; } set { fastClipMode = value; } }
        public int StepMode { get { return stepMode; } set { stepMode = value; } }
        public double BarWidth { get { return barWidth; } set { barWidth = value; } }
        public int BarJust { get { return barJust; } set { barJust = value; } }
        public int BarOrient { get { return barOrient; } set { barOrient = value; } }
        public double FillBaseValue { get { return fillBaseValue; } set { fillBaseValue = value; } }

        // ---- per-segment (per point, or per group) attributes ----

        /// <summary>On: each point (group) is drawn with its own attributes from the segment list.</summary>
        public void SetSegmentAttributesMode(bool mode) { segmentColorMode = mode; }

        /// <summary>Fills the segment list with n copies of attrib.</summary>
        protected void FillSegmentAttributes(ChartAttribute attrib, int n)
        {
            segmentAttributesArrayList = new ArrayList();
            for (int i = 0; i < n; i++) segmentAttributesArrayList.Add((ChartAttribute)(attrib ?? chartObjAttributes).Clone());
        }

        /// <summary>Number of entries in the segment attribute list.</summary>
        public int numSegments
        {
            get { return segmentAttributesArrayList == null ? 0 : segmentAttributesArrayList.Count; }
        }

        public void ResizeSegmentAttributes(int n)
        {
            if (segmentAttributesArrayList == null) segmentAttributesArrayList = new ArrayList();
            while (segmentAttributesArrayList.Count > n) segmentAttributesArrayList.RemoveAt(segmentAttributesArrayList.Count - 1);
            while (segmentAttributesArrayList.Count < n) segmentAttributesArrayList.Add((ChartAttribute)chartObjAttributes.Clone());
        }

        public void SetSegmentAttributes(int i, ChartAttribute attrib)
        {
            if (i < 0) return;
            if (segmentAttributesArrayList == null || i >= segmentAttributesArrayList.Count) ResizeSegmentAttributes(i + 1);
            segmentAttributesArrayList[i] = attrib;
        }

        /// <summary>The attributes of segment i (the plot's own when there is no entry).</summary>
        public ChartAttribute GetSegmentAttributes(int i)
        {
            if (segmentAttributesArrayList != null && i >= 0 && i < segmentAttributesArrayList.Count && segmentAttributesArrayList[i] != null)
                return (ChartAttribute)segmentAttributesArrayList[i];
            return chartObjAttributes;
        }

        public void SetSegmentFillColor(int i, Color c)
        {
            ChartAttribute a = (ChartAttribute)GetSegmentAttributes(i).Clone();
            a.SetFillColor(c);
            SetSegmentAttributes(i, a);
        }

        public void SetSegmentLineColor(int i, Color c)
        {
            ChartAttribute a = (ChartAttribute)GetSegmentAttributes(i).Clone();
            a.SetLineColor(c);
            SetSegmentAttributes(i, a);
        }

        /// <summary>Makes segment i's attributes (in segment mode) the transform's current ones.</summary>
        public void SegmentAttributesSet(int i)
        {
            if (chartObjScale == null) return;
            chartObjScale.SetCurrentAttributes(segmentColorMode ? GetSegmentAttributes(i) : chartObjAttributes);
        }

        public virtual ChartDataset GetDataset() { return null; }

        /// <summary>Finds the data point nearest the physical point testpoint; false when there is none.</summary>
        public virtual bool CalcNearestPoint(Point2D testpoint, int nmode, NearestPointData nearestpoint)
        {
            return false;
        }

        /// <summary>True when a data point lies within intersectionTestDistance pixels of the device point.</summary>
        public override bool CheckIntersection(Point2D testpoint, NearestPointData np)
        {
            if (chartObjScale == null) return false;
            Point2D p = chartObjScale.ConvertCoord(PhysicalTransform.PHYS_POS, testpoint, PhysicalTransform.DEV_POS);
            if (!CalcNearestPoint(p, ChartSupport.NEAREST_EUCLIDEAN, np)) return false;
            return np.nearestPointMinDistance <= intersectionTestDistance;
        }

        /// <summary>Draws a value label at the physical point (x, y) with the label template.</summary>
        public virtual void DrawSimpleDatapointValue(Graphics g2, double x, double y, double displayvalue1)
        {
            NumericLabel t = (NumericLabel)plotLabelTemplate.Clone();
            t.SetChartObjScale(chartObjScale);
            t.SetNumericValue(displayvalue1);
            t.SetLocation(x, y, PhysicalTransform.PHYS_POS);
            t.xJust = CENTERJUST;
            t.yJust = barDatapointLabelPosition == DataValueLabel.POSITION_ABOVE ? BOTTOMJUST : CENTERJUST;
            t.TextNudge = new Point2D(0, barDatapointLabelPosition == DataValueLabel.POSITION_ABOVE ? -4 : 0);
            t.resizeMultiplier = resizeMultiplier;
            t.Draw(g2);
        }

        public void Copy(ChartPlot source)
        {
            if (source == null) return;
            base.Copy(source);
            intersectionTestDistance = source.intersectionTestDistance;
            showDatapointValue = source.showDatapointValue;
            plotLabelTemplate = (NumericLabel)source.plotLabelTemplate.Clone();
            barDatapointLabelPosition = source.barDatapointLabelPosition;
            segmentAttributesArrayList = source.segmentAttributesArrayList == null ? null : (ArrayList)source.segmentAttributesArrayList.Clone();
            segmentColorMode = source.segmentColorMode;
            fastClipMode = source.fastClipMode;
            fastClipOffset = source.fastClipOffset;
            coordinateSwap = source.coordinateSwap;
            stepMode = source.stepMode;
            barWidth = source.barWidth;
            barOrient = source.barOrient;
            barJust = source.barJust;
            fillBaseValue = source.fillBaseValue;
        }

        public override object Clone()
        {
            ChartPlot p = (ChartPlot)base.Clone();
            p.plotLabelTemplate = (NumericLabel)plotLabelTemplate.Clone();
            if (segmentAttributesArrayList != null) p.segmentAttributesArrayList = (ArrayList)segmentAttributesArrayList.Clone();
            return p;
        }

        /// <summary>
        /// The physical rectangle of a bar at (x, y): barJust 1 centres it on x, 2 ends it at x,
        /// others start it at x; vertical bars rise from fillBaseValue, horizontal ones (barOrient 0)
        /// run from it.
        /// </summary>
        public void CalcBarRectangle(double x, double y, Rectangle2D rect)
        {
            double hbw = barJust == 1 ? barWidth / 2 : barJust == 2 ? barWidth : 0;
            if (barOrient == 0)
                rect.SetFrame(fillBaseValue, chartObjScale.PhysAddY(y, -hbw), x - fillBaseValue, barWidth);
            else
                rect.SetFrame(chartObjScale.PhysAddX(x, -hbw), fillBaseValue, barWidth, y - fillBaseValue);
        }
    }

    /// <summary>A plot of one SimpleDataset.</summary>
    public class SimplePlot : ChartPlot
    {
        public SimpleDataset theDataset;
        public SimpleDataset DisplayDataset;

        public void SetDataset(SimpleDataset dataset)
        {
            theDataset = dataset;
            DisplayDataset = dataset;
        }

        public override ChartDataset GetDataset() { return theDataset; }

        /// <summary>Seeds one segment attribute per data point from attrib.</summary>
        public void InitSegmentAttributes(ChartAttribute attrib)
        {
            FillSegmentAttributes(attrib, theDataset == null ? 0 : theDataset.NumberDatapoints);
        }

        public void InitSegmentAttributes(ChartAttribute attrib, int count)
        {
            FillSegmentAttributes(attrib, count);
        }

        protected void PrepareDisplayDataset()
        {
            if (theDataset == null) return;
            DisplayDataset = theDataset.GetFastClipDataset("", chartObjScale, fastClipMode, coordinateSwap ? 1 : 0, ref fastClipOffset);
        }

        protected double Xv(int i) { return coordinateSwap ? DisplayDataset.YData[i] : DisplayDataset.XData[i]; }

        protected double Yv(int i) { return coordinateSwap ? DisplayDataset.XData[i] : DisplayDataset.YData[i]; }

        public override int ErrorCheck(int nerror)
        {
            if (nerror != 0) return nerror;
            if (chartObjScale == null) return ERROR_NULL_SCALE;
            if (theDataset == null) return ERROR_NULL_DATASET;
            return base.ErrorCheck(nerror);
        }

        public override bool CalcNearestPoint(Point2D testpoint, int nmode, NearestPointData nearestpoint)
        {
            return ChartSupport.CalcNearestPoint(chartObjScale, theDataset, coordinateSwap, testpoint, nmode, nearestpoint);
        }

        /// <summary>Draws a value label at the bar's end with the plot's label template.</summary>
        public virtual void DrawBarDatapointValue(Graphics g2, double x, double y, Rectangle2D barrect)
        {
            BarDatapointValue v = new BarDatapointValue();
            v.InitBarDatapointValue(plotLabelTemplate, this, new Point2D(x, y), barrect);
            v.SetChartObjEnable(GetChartObjEnable());
            v.Draw(g2);
        }

        public void Copy(SimplePlot source)
        {
            if (source == null) return;
            base.Copy(source);
            theDataset = source.theDataset;
            DisplayDataset = source.DisplayDataset;
        }

        protected void DrawLines(Graphics g2, GraphicsPath path)
        {
            int n = DisplayDataset.NumberDatapoints;
            bool open = false;
            for (int i = 0; i < n; i++)
            {
                if (!DisplayDataset.CheckValidData(chartObjScale, i))
                {
                    open = false;
                    continue;
                }
                if (!open)
                {
                    chartObjScale.WMoveToAbs(path, Xv(i), Yv(i));
                    open = true;
                }
                else chartObjScale.WStepLineToAbs(path, Xv(i), Yv(i), stepMode);
            }
            if (segmentColorMode && segmentAttributesArrayList != null)
            {
                using (Pen pen = GetSegmentAttributes(fastClipOffset).GetCurrentPen()) chartObjScale.DrawPath(g2, pen, path);
            }
            else
                using (Pen pen = chartObjAttributes.GetCurrentPen()) chartObjScale.DrawPath(g2, pen, path);
        }

        protected void DrawSymbols(Graphics g2, int symbol, ChartAttribute attrib)
        {
            bool segments = segmentColorMode && segmentAttributesArrayList != null;
            if (symbol < 0 && !segments) return;
            ChartSymbol s = new ChartSymbol(chartObjScale, symbol, attrib);
            s.resizeMultiplier = resizeMultiplier;
            s.chartObjClipping = chartObjClipping;
            int n = DisplayDataset.NumberDatapoints;
            for (int i = 0; i < n; i++)
            {
                if (!DisplayDataset.CheckValidData(chartObjScale, i)) continue;
                s.chartObjAttributes = segments ? GetSegmentAttributes(i + fastClipOffset) : attrib;
                s.symbolNumber = segments && s.chartObjAttributes.LineMarkerSymbolSet ? s.chartObjAttributes.LineMarkerSymbol : symbol;
                s.DrawAt(g2, chartObjScale.PhysToDevice(Xv(i), Yv(i)));
                if (s.thePath.PointCount > 0) thePath.AddPath(s.thePath, false);
                s.thePath.Reset();
                if (showDatapointValue) DrawSimpleDatapointValue(g2, Xv(i), Yv(i), coordinateSwap ? Xv(i) : Yv(i));
            }
        }

        protected void DrawBars(Graphics g2, GraphicsPath path)
        {
            Rectangle2D r = new Rectangle2D();
            int n = DisplayDataset.NumberDatapoints;
            for (int i = 0; i < n; i++)
            {
                if (!DisplayDataset.CheckValidData(chartObjScale, i)) continue;
                CalcBarRectangle(Xv(i), Yv(i), r);
                SegmentAttributesSet(i + fastClipOffset);
                path.Reset();
                chartObjScale.WRectangle(path, r.X, r.Y, r.Width, r.Height);
                chartObjScale.DrawFillPath(g2, path);
                if (path.PointCount > 0) thePath.AddPath(path, false);
                if (showDatapointValue) DrawBarDatapointValue(g2, Xv(i), Yv(i), r);
            }
            chartObjScale.SetCurrentAttributes(chartObjAttributes);
        }
    }

    /// <summary>A line through the points of a dataset (broken at invalid points).</summary>
    public class SimpleLinePlot : SimplePlot
    {
        public SimpleLinePlot() { }

        public SimpleLinePlot(PhysicalCoordinates transform, SimpleDataset dataset, ChartAttribute attrib)
        {
            SetChartObjScale(transform);
            SetDataset(dataset);
            if (attrib != null) chartObjAttributes = (ChartAttribute)attrib.Clone();
        }

        public override void Draw(Graphics g2)
        {
            if (GetChartObjEnable() != 1 || ErrorCheck(0) != 0) return;
            PrePlot(g2);
            PrepareDisplayDataset();
            GraphicsPath path = new GraphicsPath();
            DrawLines(g2, path);
            if (path.PointCount > 0) thePath.AddPath(path, false);
        }
    }

    /// <summary>A marker symbol at each point of a dataset.</summary>
    public class SimpleScatterPlot : SimplePlot
    {
        public int ScatterPlotSymbol { get; set; } = ChartSymbol.SQUARE;

        public SimpleScatterPlot() { }

        public SimpleScatterPlot(PhysicalCoordinates transform)
        {
            SetChartObjScale(transform);
        }

        public SimpleScatterPlot(PhysicalCoordinates transform, SimpleDataset dataset, int symbol, ChartAttribute attrib)
        {
            SetChartObjScale(transform);
            SetDataset(dataset);
            ScatterPlotSymbol = symbol;
            if (attrib != null) chartObjAttributes = (ChartAttribute)attrib.Clone();
        }

        public void SetScatterPlotSymbol(int symbol) { ScatterPlotSymbol = symbol; }

        public override void Draw(Graphics g2)
        {
            if (GetChartObjEnable() != 1 || ErrorCheck(0) != 0) return;
            PrePlot(g2);
            PrepareDisplayDataset();
            DrawSymbols(g2, ScatterPlotSymbol, chartObjAttributes);
        }
    }

    /// <summary>A line (ChartObjAttributes) with a marker (SymbolAttributes) at each point.</summary>
    public class SimpleLineMarkerPlot : SimplePlot
    {
        public ChartAttribute symbolAttributes = new ChartAttribute();

        public int LineMarkerSymbol { get; set; } = ChartSymbol.SQUARE;

        public ChartAttribute SymbolAttributes
        {
            get { return symbolAttributes; }
            set { symbolAttributes = value; }
        }

        /// <summary>The line attributes (the plot's own attributes).</summary>
        public ChartAttribute lineAttributes
        {
            get { return chartObjAttributes; }
            set { chartObjAttributes = value; }
        }

        public ChartAttribute LineAttributes
        {
            get { return chartObjAttributes; }
            set { chartObjAttributes = value; }
        }

        public SimpleLineMarkerPlot() { }

        public SimpleLineMarkerPlot(PhysicalCoordinates transform, SimpleDataset dataset, int symbol, ChartAttribute lineattrib, ChartAttribute symbolattrib, int fastclipmode, int stepmode)
        {
            SetChartObjScale(transform);
            SetDataset(dataset);
            LineMarkerSymbol = symbol;
            if (lineattrib != null) chartObjAttributes = (ChartAttribute)lineattrib.Clone();
            if (symbolattrib != null) symbolAttributes = (ChartAttribute)symbolattrib.Clone();
            fastClipMode = fastclipmode;
            stepMode = stepmode;
        }

        public override void Draw(Graphics g2)
        {
            if (GetChartObjEnable() != 1 || ErrorCheck(0) != 0) return;
            PrePlot(g2);
            PrepareDisplayDataset();
            GraphicsPath path = new GraphicsPath();
            if (chartObjAttributes.LineFlag) DrawLines(g2, path);
            if (path.PointCount > 0) thePath.AddPath(path, false);
            DrawSymbols(g2, LineMarkerSymbol, symbolAttributes);
        }

        public void Copy(SimpleLineMarkerPlot source)
        {
            if (source == null) return;
            base.Copy(source);
            symbolAttributes = (ChartAttribute)source.symbolAttributes.Clone();
            LineMarkerSymbol = source.LineMarkerSymbol;
        }

        public override object Clone()
        {
            SimpleLineMarkerPlot p = (SimpleLineMarkerPlot)base.Clone();
            p.symbolAttributes = (ChartAttribute)symbolAttributes.Clone();
            return p;
        }
    }

    /// <summary>A bar for each point of a dataset.</summary>
    public class SimpleBarPlot : SimplePlot
    {
        public SimpleBarPlot() { }

        public SimpleBarPlot(PhysicalCoordinates transform, SimpleDataset dataset, double barwidth, double barbase, ChartAttribute attrib, int barjust)
        {
            SetChartObjScale(transform);
            SetDataset(dataset);
            barWidth = barwidth;
            fillBaseValue = barbase;
            barJust = barjust;
            if (attrib != null) chartObjAttributes = (ChartAttribute)attrib.Clone();
        }

        public override void Draw(Graphics g2)
        {
            if (GetChartObjEnable() != 1 || ErrorCheck(0) != 0) return;
            PrePlot(g2);
            PrepareDisplayDataset();
            DrawBars(g2, new GraphicsPath());
        }
    }

    /// <summary>
    /// Filled cells: for each x, the cell starts at (x, group 0) and is group 1 wide and group 2 high.
    /// </summary>
    public class CellPlot : SimplePlot
    {
        public GroupDataset cellDataset;

        public CellPlot(PhysicalCoordinates transform, GroupDataset dataset, ChartAttribute attrib)
        {
            SetChartObjScale(transform);
            cellDataset = dataset;
            if (attrib != null) chartObjAttributes = (ChartAttribute)attrib.Clone();
        }

        public override ChartDataset GetDataset() { return cellDataset; }

        public override int ErrorCheck(int nerror)
        {
            if (nerror != 0) return nerror;
            if (chartObjScale == null) return ERROR_NULL_SCALE;
            if (cellDataset == null || cellDataset.GetNumberGroups() < 3) return ERROR_NULL_DATASET;
            return 0;
        }

        public override void Draw(Graphics g2)
        {
            if (GetChartObjEnable() != 1 || ErrorCheck(0) != 0) return;
            PrePlot(g2);
            GraphicsPath path = new GraphicsPath();
            for (int i = 0; i < cellDataset.NumberDatapoints; i++)
            {
                path.Reset();
                chartObjScale.WRectangle(path, cellDataset.XData[i], cellDataset.YGroupData[0, i], cellDataset.YGroupData[1, i], cellDataset.YGroupData[2, i]);
                chartObjScale.DrawFillPath(g2, path);
                if (path.PointCount > 0) thePath.AddPath(path, false);
            }
        }
    }

    /// <summary>A plot of a GroupDataset: each group (row) is a series.</summary>
    public class GroupPlot : ChartPlot
    {
        public GroupDataset groupDataset;
        public GroupDataset DisplayDataset;

        public GroupDataset GroupDataset
        {
            get { return groupDataset; }
            set { SetDataset(value); }
        }

        public void SetDataset(GroupDataset dataset)
        {
            groupDataset = dataset;
            DisplayDataset = dataset;
        }

        public override ChartDataset GetDataset() { return groupDataset; }

        /// <summary>One segment attribute per group, from attribs (cycled).</summary>
        public void InitSegmentAttributes(ChartAttribute[] attribs, GroupDataset dataset)
        {
            int n = dataset == null ? (attribs == null ? 0 : attribs.Length) : dataset.GetNumberGroups();
            segmentAttributesArrayList = new ArrayList();
            for (int i = 0; i < n; i++)
            {
                ChartAttribute a = attribs != null && attribs.Length > 0 ? attribs[i % attribs.Length] : chartObjAttributes;
                segmentAttributesArrayList.Add(a);
            }
            segmentColorMode = true;
        }

        /// <summary>Hook for plots that add helper objects to the view before drawing.</summary>
        public virtual void AddInternalObjects() { }

        protected void PrepareDisplayDataset()
        {
            if (groupDataset == null) return;
            DisplayDataset = groupDataset.GetFastClipDataset("", chartObjScale, fastClipMode, coordinateSwap ? 1 : 0, ref fastClipOffset);
        }

        public override int ErrorCheck(int nerror)
        {
            if (nerror != 0) return nerror;
            if (chartObjScale == null) return ERROR_NULL_SCALE;
            if (groupDataset == null) return ERROR_NULL_DATASET;
            return base.ErrorCheck(nerror);
        }

        /// <summary>Nearest (x, group value) to the physical point, searched over all groups.</summary>
        public override bool CalcNearestPoint(Point2D testpoint, int nmode, NearestPointData np)
        {
            GroupDataset d = DisplayDataset ?? groupDataset;
            if (d == null || chartObjScale == null) return false;
            PointF t = chartObjScale.PhysToDevice(testpoint.X, testpoint.Y);
            bool found = false;
            double best = double.MaxValue;
            for (int k = 0; k < d.GetNumberGroups(); k++)
                for (int i = 0; i < d.NumberDatapoints; i++)
                {
                    if (!d.CheckValidGroupData(chartObjScale, k, i)) continue;
                    double x = d.XData[i], y = d.YGroupData[k, i];
                    PointF p = coordinateSwap ? chartObjScale.PhysToDevice(y, x) : chartObjScale.PhysToDevice(x, y);
                    double dist = ChartSupport.Distance(t, p, nmode);
                    if (dist < best)
                    {
                        best = dist;
                        found = true;
                        np.nearestPointIndex = i;
                        np.nearestGroupIndex = k;
                        np.nearestPoint.SetLocation(x, y);
                    }
                }
            np.nearestPointValid = found;
            np.nearestPointMinDistance = best;
            np.actualPoint.SetLocation(testpoint);
            return found;
        }

        public void Copy(GroupPlot source)
        {
            if (source == null) return;
            base.Copy(source);
            groupDataset = source.groupDataset;
            DisplayDataset = source.DisplayDataset;
        }

        protected double GroupX(int i) { return DisplayDataset.XData[i]; }

        protected double GroupY(int k, int i) { return DisplayDataset.YGroupData[k, i]; }

        protected void FillRect(Graphics g2, GraphicsPath path, double x, double y, double w, double h, int group)
        {
            path.Reset();
            if (barOrient == 0) chartObjScale.WRectangle(path, y, x, h, w);
            else chartObjScale.WRectangle(path, x, y, w, h);
            SegmentAttributesSet(group);
            chartObjScale.DrawFillPath(g2, path);
            if (path.PointCount > 0) thePath.AddPath(path, false);
        }

        protected PointF Dev(double x, double y)
        {
            return barOrient == 0 ? chartObjScale.PhysToDevice(y, x) : chartObjScale.PhysToDevice(x, y);
        }
    }

    /// <summary>Bars of every group side by side within barWidth at each x.</summary>
    public class GroupBarPlot : GroupPlot
    {
        public const int ChartOn = 1;

        public GroupBarPlot() { }

        public GroupBarPlot(PhysicalCoordinates transform, GroupDataset dataset, double barwidth, double barbase, ChartAttribute[] attribs, int barjust)
        {
            SetChartObjScale(transform);
            InitGroupBarPlot(dataset, barwidth, barbase, attribs, barjust);
        }

        public void InitGroupBarPlot(GroupDataset dataset, double barwidth, double barbase, ChartAttribute[] attribs, int barjust)
        {
            SetDataset(dataset);
            barWidth = barwidth;
            fillBaseValue = barbase;
            barJust = barjust;
            InitSegmentAttributes(attribs, dataset);
        }

        public override void Draw(Graphics g2)
        {
            if (GetChartObjEnable() != 1 || ErrorCheck(0) != 0) return;
            PrePlot(g2);
            PrepareDisplayDataset();
            int groups = DisplayDataset.GetNumberGroups();
            if (groups == 0) return;
            double w = barWidth / groups;
            GraphicsPath path = new GraphicsPath();
            for (int i = 0; i < DisplayDataset.NumberDatapoints; i++)
            {
                double x0 = barJust == 1 ? GroupX(i) - barWidth / 2 : barJust == 2 ? GroupX(i) - barWidth : GroupX(i);
                for (int k = 0; k < groups; k++)
                {
                    if (!DisplayDataset.CheckValidGroupData(chartObjScale, k, i)) continue;
                    double y = GroupY(k, i);
                    FillRect(g2, path, x0 + k * w, fillBaseValue, w, y - fillBaseValue, k);
                    if (showDatapointValue) DrawSimpleDatapointValue(g2, x0 + k * w + w / 2, y, y);
                }
            }
            chartObjScale.SetCurrentAttributes(chartObjAttributes);
        }
    }

    /// <summary>The groups stacked into one bar at each x.</summary>
    public class StackedBarPlot : GroupPlot
    {
        public override void Draw(Graphics g2)
        {
            if (GetChartObjEnable() != 1 || ErrorCheck(0) != 0) return;
            PrePlot(g2);
            PrepareDisplayDataset();
            GraphicsPath path = new GraphicsPath();
            for (int i = 0; i < DisplayDataset.NumberDatapoints; i++)
            {
                double x0 = barJust == 1 ? GroupX(i) - barWidth / 2 : GroupX(i), pos = fillBaseValue, neg = fillBaseValue;
                for (int k = 0; k < DisplayDataset.GetNumberGroups(); k++)
                {
                    if (!DisplayDataset.CheckValidGroupData(chartObjScale, k, i)) continue;
                    double v = GroupY(k, i);
                    if (v >= 0)
                    {
                        FillRect(g2, path, x0, pos, barWidth, v, k);
                        pos += v;
                    }
                    else
                    {
                        FillRect(g2, path, x0, neg, barWidth, v, k);
                        neg += v;
                    }
                }
            }
            chartObjScale.SetCurrentAttributes(chartObjAttributes);
        }
    }

    /// <summary>A bar from group 0 to group 1 at each x.</summary>
    public class FloatingBarPlot : GroupPlot
    {
        public override void Draw(Graphics g2)
        {
            if (GetChartObjEnable() != 1 || ErrorCheck(0) != 0 || groupDataset.GetNumberGroups() < 2) return;
            PrePlot(g2);
            PrepareDisplayDataset();
            GraphicsPath path = new GraphicsPath();
            for (int i = 0; i < DisplayDataset.NumberDatapoints; i++)
            {
                if (!DisplayDataset.CheckValidGroupData(chartObjScale, 0, i) || !DisplayDataset.CheckValidGroupData(chartObjScale, 1, i)) continue;
                double x0 = barJust == 1 ? GroupX(i) - barWidth / 2 : GroupX(i);
                FillRect(g2, path, x0, GroupY(0, i), barWidth, GroupY(1, i) - GroupY(0, i), 0);
            }
            chartObjScale.SetCurrentAttributes(chartObjAttributes);
        }
    }

    /// <summary>Bars stacked from group 0 upward: group k spans from the sum of groups 0..k-1.</summary>
    public class FloatingStackedBarPlot : GroupPlot
    {
        public override void Draw(Graphics g2)
        {
            if (GetChartObjEnable() != 1 || ErrorCheck(0) != 0 || groupDataset.GetNumberGroups() < 2) return;
            PrePlot(g2);
            PrepareDisplayDataset();
            GraphicsPath path = new GraphicsPath();
            for (int i = 0; i < DisplayDataset.NumberDatapoints; i++)
            {
                double x0 = barJust == 1 ? GroupX(i) - barWidth / 2 : GroupX(i), b = GroupY(0, i);
                for (int k = 1; k < DisplayDataset.GetNumberGroups(); k++)
                {
                    if (!DisplayDataset.CheckValidGroupData(chartObjScale, k, i)) continue;
                    FillRect(g2, path, x0, b, barWidth, GroupY(k, i), k);
                    b += GroupY(k, i);
                }
            }
            chartObjScale.SetCurrentAttributes(chartObjAttributes);
        }
    }

    /// <summary>One line per group.</summary>
    public class MultiLinePlot : GroupPlot
    {
        public override void Draw(Graphics g2)
        {
            if (GetChartObjEnable() != 1 || ErrorCheck(0) != 0) return;
            PrePlot(g2);
            PrepareDisplayDataset();
            DrawGroupLines(g2, false);
        }

        protected void DrawGroupLines(Graphics g2, bool stacked)
        {
            int n = DisplayDataset.NumberDatapoints;
            double[] sums = new double[n];
            for (int k = 0; k < DisplayDataset.GetNumberGroups(); k++)
            {
                GraphicsPath path = new GraphicsPath();
                bool open = false;
                for (int i = 0; i < n; i++)
                {
                    if (!DisplayDataset.CheckValidGroupData(chartObjScale, k, i))
                    {
                        open = false;
                        continue;
                    }
                    double y = GroupY(k, i) + (stacked ? sums[i] : 0);
                    if (stacked) sums[i] = y;
                    PointF p = Dev(GroupX(i), y);
                    if (!open)
                    {
                        chartObjScale.WMoveToAbs(path, barOrient == 0 ? y : GroupX(i), barOrient == 0 ? GroupX(i) : y);
                        open = true;
                    }
                    else chartObjScale.WStepLineToAbs(path, barOrient == 0 ? y : GroupX(i), barOrient == 0 ? GroupX(i) : y, stepMode);
                    if (showDatapointValue) DrawSimpleDatapointValue(g2, GroupX(i), y, GroupY(k, i));
                }
                using (Pen pen = GetSegmentAttributes(k).GetCurrentPen()) chartObjScale.DrawPath(g2, pen, path);
                if (path.PointCount > 0) thePath.AddPath(path, false);
            }
        }
    }

    /// <summary>Group lines stacked on the sum of the groups below them.</summary>
    public class StackedLinePlot : MultiLinePlot
    {
        public override void Draw(Graphics g2)
        {
            if (GetChartObjEnable() != 1 || ErrorCheck(0) != 0) return;
            PrePlot(g2);
            PrepareDisplayDataset();
            DrawGroupLines(g2, true);
        }
    }

    /// <summary>Open-high-low-close marks: groups 0..3 are open, high, low, close.</summary>
    public class OHLCPlot : GroupPlot
    {
        public override void Draw(Graphics g2)
        {
            if (GetChartObjEnable() != 1 || ErrorCheck(0) != 0 || groupDataset.GetNumberGroups() < 4) return;
            PrePlot(g2);
            PrepareDisplayDataset();
            GraphicsPath path = new GraphicsPath();
            double hw = barWidth / 2;
            for (int i = 0; i < DisplayDataset.NumberDatapoints; i++)
            {
                if (!DisplayDataset.CheckValidGroupData(chartObjScale, 1, i) || !DisplayDataset.CheckValidGroupData(chartObjScale, 2, i)) continue;
                double x = GroupX(i);
                path.StartFigure();
                path.AddLine(Dev(x, GroupY(2, i)), Dev(x, GroupY(1, i)));
                path.StartFigure();
                path.AddLine(Dev(x - hw, GroupY(0, i)), Dev(x, GroupY(0, i)));
                path.StartFigure();
                path.AddLine(Dev(x, GroupY(3, i)), Dev(x + hw, GroupY(3, i)));
            }
            using (Pen pen = chartObjAttributes.GetCurrentPen()) chartObjScale.DrawPath(g2, pen, path);
            if (path.PointCount > 0) thePath.AddPath(path, false);
        }
    }

    /// <summary>Candlesticks: groups 0..3 are open, high, low, close; the body spans open to close.</summary>
    public class CandlestickPlot : GroupPlot
    {
        public override void Draw(Graphics g2)
        {
            if (GetChartObjEnable() != 1 || ErrorCheck(0) != 0 || groupDataset.GetNumberGroups() < 4) return;
            PrePlot(g2);
            PrepareDisplayDataset();
            GraphicsPath path = new GraphicsPath();
            GraphicsPath wicks = new GraphicsPath();
            for (int i = 0; i < DisplayDataset.NumberDatapoints; i++)
            {
                if (!DisplayDataset.CheckValidGroupData(chartObjScale, 1, i) || !DisplayDataset.CheckValidGroupData(chartObjScale, 2, i)) continue;
                double x = GroupX(i), o = GroupY(0, i), c = GroupY(3, i);
                wicks.StartFigure();
                wicks.AddLine(Dev(x, GroupY(2, i)), Dev(x, GroupY(1, i)));
                FillRect(g2, path, x - barWidth / 2, Math.Min(o, c), barWidth, Math.Abs(c - o), c >= o ? 0 : Math.Min(1, DisplayDataset.GetNumberGroups() - 1));
            }
            using (Pen pen = chartObjAttributes.GetCurrentPen()) chartObjScale.DrawPath(g2, pen, wicks);
            if (wicks.PointCount > 0) thePath.AddPath(wicks, false);
            chartObjScale.SetCurrentAttributes(chartObjAttributes);
        }
    }

    /// <summary>
    /// A pie (or, with ringFlag, a ring) of the y values of a dataset, one slice per point, with a
    /// label per slice placed at textRadiusPercentage of the radius (or outside with labelInOut 1).
    /// </summary>
    public class PieChart : GraphObj
    {
        public SimpleDataset theDataset;
        public Arc2D[] pieSlices = new Arc2D[0];
        public string[] pieSliceStrings = new string[0];
        public ChartLabel[] pieTextObj = new ChartLabel[0];
        public int[] labelInOut = new int[0];
        public int pieSliceLabelFormat;
        public bool ringFlag;
        public double textRadiusPercentage = 0.7;
        public ArrayList segmentAttributesArrayList = new ArrayList();

        public void InitSegmentAttributes(ChartAttribute[] attribs, int count)
        {
            segmentAttributesArrayList = new ArrayList();
            for (int i = 0; i < count; i++)
                segmentAttributesArrayList.Add(attribs != null && attribs.Length > 0 ? attribs[i % attribs.Length] : chartObjAttributes);
        }

        public override int ErrorCheck(int nerror)
        {
            if (nerror != 0) return nerror;
            if (chartObjScale == null) return ERROR_NULL_SCALE;
            if (theDataset == null) return ERROR_NULL_DATASET;
            return base.ErrorCheck(nerror);
        }

        public override void Draw(Graphics g2)
        {
            if (GetChartObjEnable() != 1 || ErrorCheck(0) != 0) return;
            PrePlot(g2);
            Rectangle2D plot = chartObjScale.GetPlotRect();
            float d = (float)Math.Min(plot.Width, plot.Height);
            RectangleF r = new RectangleF((float)plot.GetCenterX() - d / 2, (float)plot.GetCenterY() - d / 2, d, d);
            int n = theDataset.NumberDatapoints;
            double total = 0;
            for (int i = 0; i < n; i++)
                if (theDataset.YData[i] > 0 && theDataset.YData[i] != rBadDataValue) total += theDataset.YData[i];
            if (total <= 0) return;
            double start = 0;
            for (int i = 0; i < n; i++)
            {
                double v = theDataset.YData[i];
                if (v <= 0 || v == rBadDataValue) continue;
                double sweep = 360.0 * v / total;
                ChartAttribute a = i < segmentAttributesArrayList.Count ? (ChartAttribute)segmentAttributesArrayList[i] : chartObjAttributes;
                using (GraphicsPath p = new GraphicsPath())
                {
                    p.AddPie(r.X, r.Y, r.Width, r.Height, (float)start, (float)sweep);
                    g2.FillPath(a.CurrentBrush, p);
                    using (Pen pen = new Pen(Color.White)) g2.DrawPath(pen, p);
                    if (p.PointCount > 0) thePath.AddPath(p, false);
                }
                if (i < pieSlices.Length && pieSlices[i] != null)
                {
                    pieSlices[i].SetFrame(r.X, r.Y, r.Width, r.Height);
                    pieSlices[i].StartAngle = start;
                    pieSlices[i].Extent = sweep;
                }
                if (i < pieTextObj.Length && pieTextObj[i] != null)
                {
                    double mid = (start + sweep / 2) * Math.PI / 180.0;
                    double rr = d / 2 * (i < labelInOut.Length && labelInOut[i] == 1 ? 1.15 : textRadiusPercentage);
                    ChartLabel t = pieTextObj[i];
                    string s = i < pieSliceStrings.Length ? pieSliceStrings[i] : "";
                    if (pieSliceLabelFormat == 1) s = ChartSupport.NumToString(v / total, ChartSupport.PERCENTFORMAT, 1, "");
                    else if (pieSliceLabelFormat == 2) s = s + " " + ChartSupport.NumToString(v / total, ChartSupport.PERCENTFORMAT, 1, "");
                    t.SetTextString(s);
                    t.SetChartObjScale(chartObjScale);
                    t.SetLocation(r.X + d / 2 + rr * Math.Cos(mid), r.Y + d / 2 + rr * Math.Sin(mid), PhysicalTransform.DEV_POS);
                    t.xJust = CENTERJUST;
                    t.yJust = CENTERJUST;
                    t.Draw(g2);
                }
                start += sweep;
            }
            if (ringFlag)
            {
                float inner = d * 0.5f;
                Color bg = chartObjComponent != null ? chartObjComponent.BackColor : Color.White;
                using (Brush b = new SolidBrush(bg)) g2.FillEllipse(b, r.X + (d - inner) / 2, r.Y + (d - inner) / 2, inner, inner);
            }
        }

        public void Copy(PieChart source)
        {
            if (source == null) return;
            base.Copy(source);
            theDataset = source.theDataset;
            pieSlices = (Arc2D[])source.pieSlices.Clone();
            pieSliceStrings = (string[])source.pieSliceStrings.Clone();
            pieTextObj = (ChartLabel[])source.pieTextObj.Clone();
            labelInOut = (int[])source.labelInOut.Clone();
            pieSliceLabelFormat = source.pieSliceLabelFormat;
            ringFlag = source.ringFlag;
            textRadiusPercentage = source.textRadiusPercentage;
            segmentAttributesArrayList = (ArrayList)source.segmentAttributesArrayList.Clone();
        }
    }
}

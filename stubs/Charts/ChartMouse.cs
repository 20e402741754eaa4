// Stands in for the outside 2-D chart engine that SelroVo and JalleRio.UI draw their charts with
// (no registry serves it): mouse interaction - the listener base a ChartView forwards its mouse
// events to, the data tooltip (nearest data point of the plot under the mouse), dragging chart
// objects, rubber-band zooming, and the dataset grid view. Written from the callers in SelroVo and JalleRio.UI.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SelroVo
{
    /// <summary>Receives the mouse events of a ChartView (see ChartView.AddMouseListener).</summary>
    public class MouseListener : ChartObj
    {
        public const int ERROR_FREE = 0;
        public const int GRAPHPOINT = PhysicalTransform.PHYS_POS;

        public ChartView chartObjComponent;
        public PhysicalCoordinates chartObjScale;
        public ChartAttribute chartObjAttributes = new ChartAttribute(Color.Black, 1, DashStyle.Solid);
        public MouseButtons buttonMask = MouseButtons.Left;
        public Graphics tempGraphics;
        public bool enabled;

        public MouseListener() { }

        public ChartView ChartObjComponent
        {
            get { return chartObjComponent; }
            set { chartObjComponent = value; }
        }

        public void SetChartObjComponent(ChartView component) { chartObjComponent = component; }

        public void SetChartObjScale(PhysicalCoordinates scale) { chartObjScale = scale; }

        public PhysicalCoordinates GetChartObjScale() { return chartObjScale; }

        public MouseButtons ButtonMask { get { return buttonMask; } set { buttonMask = value; } }

        public void SetButtonMask(MouseButtons mask) { buttonMask = mask; }

        public Graphics TempGraphics { get { return tempGraphics; } set { tempGraphics = value; } }

        public bool ObjEnable { get { return enabled; } set { enabled = value; } }

        public void SetEnable(bool e) { enabled = e; }

        public int PositionType { get; set; } = PhysicalTransform.DEV_POS;

        public Color LineColor
        {
            get { return chartObjAttributes.PrimaryColor; }
            set { chartObjAttributes.PrimaryColor = value; }
        }

        public void SetLineStyle(DashStyle s) { chartObjAttributes.LineStyle = s; }

        public virtual void OnMouseDown(MouseEventArgs mouseevent) { }
        public virtual void OnMouseMove(MouseEventArgs mouseevent) { }
        public virtual void OnMouseUp(MouseEventArgs mouseevent) { }
        public virtual void OnClick(EventArgs mouseevent) { }
        public virtual void OnDoubleClick(EventArgs mouseevent) { }

        public virtual void Draw(Graphics g2) { }

        public void Copy(MouseListener source)
        {
            if (source == null) return;
            base.Copy(source);
            chartObjComponent = source.chartObjComponent;
            chartObjScale = source.chartObjScale;
            chartObjAttributes = (ChartAttribute)source.chartObjAttributes.Clone();
            buttonMask = source.buttonMask;
            enabled = source.enabled;
            PositionType = source.PositionType;
        }

        public override object Clone()
        {
            MouseListener m = (MouseListener)MemberwiseClone();
            m.chartObjAttributes = (ChartAttribute)chartObjAttributes.Clone();
            m.tempGraphics = null;
            return m;
        }

        /// <summary>The chart objects of the view, the last added first.</summary>
        protected ArrayList ViewObjects()
        {
            ArrayList all = new ArrayList();
            if (chartObjComponent == null) return all;
            all.AddRange(chartObjComponent.chartObjectsArrayList);
            all.Reverse();
            return all;
        }
    }

    /// <summary>
    /// On a mouse press, finds the plot with a data point near the mouse and shows that point's
    /// values in a text box (formats: 1 "x, y", 2 "y, x", 3 x and y on two lines); the box is
    /// removed when the button is released.
    /// </summary>
    public class DataToolTip : MouseListener
    {
        public ChartPlot selectedPlotObj;
        public ChartDataset selectedDataset;
        public PhysicalCoordinates selectedCoordinateSystem;
        public NearestPointData nearestPoint = new NearestPointData();
        public Point2D nearestDataValue = new Point2D();
        public Point2D actualCursorPosition = new Point2D();
        public Graphics toolTipGraphics;
        public ChartText textTemplate = new ChartText(new Font("Verdana", 8.25f), "");
        public ChartLabel xValueTemplate = new NumericLabel(ChartSupport.DECIMALFORMAT, 2);
        public ChartLabel yValueTemplate = new NumericLabel(ChartSupport.DECIMALFORMAT, 2);
        public ChartSymbol toolTipSymbol = new ChartSymbol(null, ChartSymbol.NOSYMBOL, new ChartAttribute(Color.Green));
        public int dataToolTipFormat = 1;
        public double hitTestThreshold = 5;
        public bool tooltipActive;

        public DataToolTip()
        {
            textTemplate.SetTextBgMode(true);
            textTemplate.SetTextBgColor(Color.FromArgb(255, 255, 204));
            textTemplate.positionType = PhysicalTransform.PHYS_POS;
            textTemplate.yJust = BOTTOMJUST;
        }

        public DataToolTip(ChartView component) : this()
        {
            chartObjComponent = component;
        }

        public ChartText TextTemplate { get { return textTemplate; } set { textTemplate = value; } }
        public ChartLabel XValueTemplate { get { return xValueTemplate; } set { xValueTemplate = value; } }
        public ChartLabel YValueTemplate { get { return yValueTemplate; } set { yValueTemplate = value; } }
        public ChartSymbol ToolTipSymbol { get { return toolTipSymbol; } set { toolTipSymbol = value; } }
        public int DataToolTipFormat { get { return dataToolTipFormat; } set { dataToolTipFormat = value; } }
        public bool TooltipActive { get { return tooltipActive; } set { tooltipActive = value; } }

        public void SetTextTemplate(ChartText t) { textTemplate = t; }
        public void SetXValueTemplate(ChartLabel t) { xValueTemplate = t; }
        public void SetYValueTemplate(ChartLabel t) { yValueTemplate = t; }
        public void SetToolTipSymbol(ChartSymbol s) { toolTipSymbol = s; }
        public void SetDataToolTipFormat(int f) { dataToolTipFormat = f; }
        public ChartSymbol GetToolTipSymbol() { return toolTipSymbol; }
        public ChartLabel GetXValueTemplate() { return xValueTemplate; }
        public ChartLabel GetYValueTemplate() { return yValueTemplate; }
        public ChartPlot GetSelectedPlotObj() { return selectedPlotObj; }
        public ChartDataset GetSelectedDataset() { return selectedDataset; }
        public PhysicalCoordinates GetSelectedCoordinateSystem() { return selectedCoordinateSystem; }
        public NearestPointData GetNearestPoint() { return nearestPoint; }
        public Point2D GetActualCursorPosition() { return actualCursorPosition; }
        public Graphics GetToolTipGraphics() { return toolTipGraphics; }

        /// <summary>The topmost enabled plot with a data point near the device point (its hit goes to nearestPoint).</summary>
        public ChartPlot FindObj(Point2D testpoint)
        {
            foreach (object o in ViewObjects())
            {
                ChartPlot p = o as ChartPlot;
                if (p == null || p.GetChartObjEnable() != 1 || p.GetChartObjScale() == null) continue;
                NearestPointData np = new NearestPointData();
                p.SetIntersectionTestDistance(hitTestThreshold);
                if (p.CheckIntersection(testpoint, np))
                {
                    nearestPoint = np;
                    return p;
                }
            }
            return null;
        }

        /// <summary>The nearest point's x and y formatted by the value templates, in the tooltip format.</summary>
        public string MakeDefaultDataToolTipString()
        {
            if (!nearestPoint.nearestPointValid) return "";
            xValueTemplate.SetNumericValue(nearestPoint.nearestPoint.X);
            yValueTemplate.SetNumericValue(nearestPoint.nearestPoint.Y);
            if (xValueTemplate is TimeLabel) ((TimeLabel)xValueTemplate).TimeValue = new ChartCalendar(nearestPoint.nearestPoint.X);
            string xs = xValueTemplate.GetTextString(), ys = yValueTemplate.GetTextString();
            switch (dataToolTipFormat)
            {
                case 2: return ys + ", " + xs;
                case 3: return "x = " + xs + "\ny = " + ys;
                case 4: return ys;
                case 5: return xs;
                default: return xs + ", " + ys;
            }
        }

        public override void OnMouseDown(MouseEventArgs mouseevent)
        {
            if (!enabled || chartObjComponent == null || (mouseevent.Button & buttonMask) == 0) return;
            Point2D mouse = new Point2D(mouseevent.X, mouseevent.Y);
            selectedPlotObj = FindObj(mouse);
            if (selectedPlotObj == null) return;
            selectedDataset = selectedPlotObj.GetDataset();
            selectedCoordinateSystem = selectedPlotObj.GetChartObjScale();
            actualCursorPosition = selectedCoordinateSystem.ConvertCoord(selectedPlotObj.GetPositionType(), mouse, PhysicalTransform.DEV_POS);
            nearestDataValue = (Point2D)nearestPoint.nearestPoint.Clone();
            toolTipGraphics = chartObjComponent.CreateGraphics();
            if (dataToolTipFormat != 0) Draw(toolTipGraphics);
        }

        public override void OnMouseUp(MouseEventArgs mouseevent)
        {
            if (toolTipGraphics != null)
            {
                toolTipGraphics.Dispose();
                toolTipGraphics = null;
            }
            if (tooltipActive && chartObjComponent != null) chartObjComponent.Invalidate();
            tooltipActive = false;
        }

        /// <summary>Draws the default tooltip: the symbol at the nearest point and the value text beside it.</summary>
        public override void Draw(Graphics g2)
        {
            if (g2 == null || selectedCoordinateSystem == null) return;
            string s = MakeDefaultDataToolTipString();
            if (s.Length == 0) return;
            if (toolTipSymbol != null && toolTipSymbol.SymbolNumber >= 0)
            {
                toolTipSymbol.SetChartObjScale(selectedCoordinateSystem);
                toolTipSymbol.SetLocation(nearestPoint.nearestPoint.X, nearestPoint.nearestPoint.Y, PhysicalTransform.PHYS_POS);
                toolTipSymbol.Draw(g2);
            }
            textTemplate.SetTextString(s);
            textTemplate.SetChartObjScale(selectedCoordinateSystem);
            textTemplate.SetLocation(actualCursorPosition.X, actualCursorPosition.Y, selectedPlotObj.GetPositionType());
            textTemplate.chartObjClipping = 0;
            textTemplate.SetChartObjEnable(1);
            textTemplate.Draw(g2);
            tooltipActive = true;
        }

        public void Copy(DataToolTip source)
        {
            if (source == null) return;
            base.Copy(source);
            textTemplate = (ChartText)source.textTemplate.Clone();
            xValueTemplate = (ChartLabel)source.xValueTemplate.Clone();
            yValueTemplate = (ChartLabel)source.yValueTemplate.Clone();
            toolTipSymbol = source.toolTipSymbol == null ? null : (ChartSymbol)source.toolTipSymbol.Clone();
            dataToolTipFormat = source.dataToolTipFormat;
            hitTestThreshold = source.hitTestThreshold;
        }

        public override object Clone()
        {
            DataToolTip d = new DataToolTip();
            d.Copy(this);
            return d;
        }
    }

    /// <summary>Drags chart objects of the view whose type name matches the filter (all when empty).</summary>
    public class MoveObj : MouseListener
    {
        private string filter = "";
        private GraphObj selected;
        private Point lastMouse;

        public MoveObj(ChartView component)
        {
            chartObjComponent = component;
        }

        public void SetMoveObjectFilter(string typename) { filter = typename ?? ""; }

        public override void OnMouseDown(MouseEventArgs mouseevent)
        {
            selected = null;
            if (!enabled || (mouseevent.Button & buttonMask) == 0) return;
            Point2D p = new Point2D(mouseevent.X, mouseevent.Y);
            foreach (object o in ViewObjects())
            {
                GraphObj g = o as GraphObj;
                if (g == null || g.GetChartObjEnable() != 1) continue;
                if (filter.Length > 0 && !ChartSupport.IsKindOf(g, filter)) continue;
                if (g.CheckIntersection(p, new NearestPointData()))
                {
                    selected = g;
                    lastMouse = mouseevent.Location;
                    return;
                }
            }
        }

        public override void OnMouseMove(MouseEventArgs mouseevent)
        {
            if (selected == null) return;
            PhysicalCoordinates s = selected.GetChartObjScale();
            int pt = selected.GetPositionType();
            double dx = mouseevent.X - lastMouse.X, dy = mouseevent.Y - lastMouse.Y;
            if (s != null)
            {
                Point2D a = s.ConvertCoord(pt, new Point2D(lastMouse.X, lastMouse.Y), PhysicalTransform.DEV_POS);
                Point2D b = s.ConvertCoord(pt, new Point2D(mouseevent.X, mouseevent.Y), PhysicalTransform.DEV_POS);
                dx = b.X - a.X;
                dy = b.Y - a.Y;
            }
            else if (pt == PhysicalTransform.NORM_GRAPH_POS)
            {
                dx /= Math.Max(1, chartObjComponent.ClientSize.Width);
                dy /= Math.Max(1, chartObjComponent.ClientSize.Height);
            }
            selected.MoveRel(dx, dy);
            lastMouse = mouseevent.Location;
            chartObjComponent.Invalidate();
        }

        public override void OnMouseUp(MouseEventArgs mouseevent)
        {
            selected = null;
        }
    }

    /// <summary>
    /// Rubber-band zoom: dragging a rectangle sets the scales of the coordinate systems to it
    /// (x and/or y, rounded by the zoom round modes); the right button (with the internal zoom
    /// stack) goes back one zoom.
    /// </summary>
    public class ChartZoom : MouseListener
    {
        public enum ZOOMROUNDMODE
        {
            ZOOM_NO_ROUND = AutoScale.ROUND_NONE,
            ZOOM_NEAR_ROUND = AutoScale.ROUND_NEAR,
            ZOOM_FAR_ROUND = AutoScale.ROUND_FAR
        }

        private readonly PhysicalCoordinates[] transforms;
        private readonly Stack zoomStack = new Stack();
        private bool zoomX = true, zoomY = true;
        private int roundX, roundY;
        private Point start, current;
        private bool dragging;

        public bool InternalZoomStackProcesssing { get; set; }

        public ChartZoom(ChartView component, PhysicalCoordinates[] transforms, bool enable)
        {
            chartObjComponent = component;
            this.transforms = transforms ?? new PhysicalCoordinates[0];
            if (this.transforms.Length > 0) chartObjScale = this.transforms[0];
            enabled = enable;
        }

        public void SetZoomXEnable(bool e) { zoomX = e; }
        public void SetZoomYEnable(bool e) { zoomY = e; }
        public void SetZoomXRoundMode(int m) { roundX = m; }
        public void SetZoomYRoundMode(int m) { roundY = m; }

        private Rectangle Frame()
        {
            Rectangle r = Rectangle.FromLTRB(Math.Min(start.X, current.X), Math.Min(start.Y, current.Y), Math.Max(start.X, current.X), Math.Max(start.Y, current.Y));
            return chartObjComponent.RectangleToScreen(r);
        }

        public override void OnMouseDown(MouseEventArgs mouseevent)
        {
            if (!enabled || chartObjComponent == null) return;
            if (mouseevent.Button == MouseButtons.Right && InternalZoomStackProcesssing)
            {
                if (zoomStack.Count > 0)
                {
                    double[][] saved = (double[][])zoomStack.Pop();
                    for (int i = 0; i < transforms.Length && i < saved.Length; i++)
                        transforms[i].SetPhysScale(saved[i][0], saved[i][1], saved[i][2], saved[i][3]);
                    chartObjComponent.Invalidate();
                }
                return;
            }
            if ((mouseevent.Button & buttonMask) == 0) return;
            start = current = mouseevent.Location;
            dragging = true;
        }

        public override void OnMouseMove(MouseEventArgs mouseevent)
        {
            if (!dragging) return;
            ControlPaint.DrawReversibleFrame(Frame(), Color.White, FrameStyle.Dashed);
            current = mouseevent.Location;
            ControlPaint.DrawReversibleFrame(Frame(), Color.White, FrameStyle.Dashed);
        }

        public override void OnMouseUp(MouseEventArgs mouseevent)
        {
            if (!dragging) return;
            dragging = false;
            ControlPaint.DrawReversibleFrame(Frame(), Color.White, FrameStyle.Dashed);
            current = mouseevent.Location;
            if (Math.Abs(current.X - start.X) < 3 && Math.Abs(current.Y - start.Y) < 3) return;
            double[][] saved = new double[transforms.Length][];
            for (int i = 0; i < transforms.Length; i++)
            {
                PhysicalCoordinates t = transforms[i];
                saved[i] = new[] { t.ScaleStartX, t.ScaleStartY, t.ScaleStopX, t.ScaleStopY };
                Point2D a = t.ConvertCoord(PhysicalTransform.PHYS_POS, new Point2D(start.X, start.Y), PhysicalTransform.DEV_POS);
                Point2D b = t.ConvertCoord(PhysicalTransform.PHYS_POS, new Point2D(current.X, current.Y), PhysicalTransform.DEV_POS);
                if (zoomX)
                {
                    AutoScale ax = t.XScale.GetCompatibleAutoScale();
                    ax.CalcRoundAxisValues(Math.Min(a.X, b.X), Math.Max(a.X, b.X), roundX);
                    t.SetScaleX(ax.GetFinalMin(), ax.GetFinalMax());
                }
                if (zoomY)
                {
                    AutoScale ay = t.YScale.GetCompatibleAutoScale();
                    ay.CalcRoundAxisValues(Math.Min(a.Y, b.Y), Math.Max(a.Y, b.Y), roundY);
                    t.SetScaleY(ay.GetFinalMin(), ay.GetFinalMax());
                }
            }
            zoomStack.Push(saved);
            chartObjComponent.Invalidate();
        }
    }

    /// <summary>A grid view that shows datasets as columns of values.</summary>
    public class DatasetViewer : DataGridView
    {
    }
}

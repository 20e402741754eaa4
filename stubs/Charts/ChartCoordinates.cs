// Stands in for the outside 2-D chart engine that SelroVo and JalleRio.UI draw their charts with
// (no registry serves it): coordinate transforms - 1-D scales (linear, log), auto-scaling from data
// and scale ranges, and the physical <-> device transforms (Cartesian, time, antenna) with the
// path and drawing helpers the plots use. Written from the callers in SelroVo and JalleRio.UI.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SelroVo
{
    /// <summary>
    /// A 1-D scale: the physical range [ScaleStart, ScaleStop] and the map from physical values to
    /// the linear "working" values the transforms interpolate in.
    /// </summary>
    public class Scale : ChartObj
    {
        public static double DEF_PROB_MIN = 0.001;
        public static double DEF_PROB_MAX = 0.999;

        public double ScaleStart { get; set; }
        public double ScaleStop { get; set; } = 1.0;

        public void SetScale(double start, double stop)
        {
            ScaleStart = start;
            ScaleStop = stop;
        }

        public virtual double PhysToWorkingScale(double v) { return v; }

        public virtual double WorkingToPhysScale(double v) { return v; }

        /// <summary>Adds an increment to a physical value.</summary>
        public virtual double CoordinateAdd(double v, double rincrement) { return v + rincrement; }

        public virtual AutoScale GetCompatibleAutoScale() { return new LinearAutoScale(); }

        public virtual Axis GetCompatibleAxis() { return new LinearAxis(); }

        /// <summary>A scale whose ends map to the same working value cannot be drawn.</summary>
        public override int ErrorCheck(int nerror)
        {
            if (nerror != 0) return nerror;
            double a = PhysToWorkingScale(ScaleStart), b = PhysToWorkingScale(ScaleStop);
            if (a == b || double.IsNaN(a) || double.IsNaN(b) || double.IsInfinity(a) || double.IsInfinity(b))
                return ERROR_SCALE;
            return base.ErrorCheck(nerror);
        }

        public void Copy(Scale source)
        {
            if (source == null) return;
            base.Copy(source);
            ScaleStart = source.ScaleStart;
            ScaleStop = source.ScaleStop;
        }

        public override object Clone()
        {
            return MemberwiseClone();
        }
    }

    public class LinearScale : Scale
    {
        public LinearScale() { }

        public LinearScale(double start, double stop)
        {
            SetScale(start, stop);
        }
    }

    /// <summary>Base-10 logarithmic scale.</summary>
    public class LogScale : Scale
    {
        public LogScale()
        {
            SetScale(PhysicalCoordinates.DEF_LOG_MIN, PhysicalCoordinates.DEF_LOG_MAX);
        }

        public LogScale(double start, double stop)
        {
            SetScale(start, stop);
        }

        public override double PhysToWorkingScale(double v)
        {
            return Math.Log10(Math.Max(v, MIN_LOG_VALUE));
        }

        public override double WorkingToPhysScale(double v)
        {
            return Math.Pow(10.0, v);
        }

        public override AutoScale GetCompatibleAutoScale() { return new LogAutoScale(); }

        public override Axis GetCompatibleAxis() { return new LogAxis(); }
    }

    /// <summary>
    /// Works out axis end points for a value range: from a dataset (or several), from the current
    /// range of a transform, or from given values; then rounds them (CalcRoundAxisValues) and
    /// derives the tick spacing, the first labelled value and the label decimals.
    /// </summary>
    public class AutoScale : ChartObj
    {
        /// <summary>Round modes: keep the values, round outward to ticks, round outward coarser.</summary>
        public const int ROUND_NONE = 0;
        public const int ROUND_NEAR = 1;
        public const int ROUND_FAR = 2;

        protected ChartDataset dataset;
        protected ChartDataset[] datasets;
        protected int axis;
        protected int roundMode;

        public double InitialMin { get; set; }
        public double InitialMax { get; set; }
        public double MinValue { get; set; }
        public double MaxValue { get; set; }
        public double FinalMin { get; set; }
        public double FinalMax { get; set; } = 1.0;
        public double LabelsOrigin { get; set; }
        public double AxisTickSpace { get; set; } = 0.1;
        public int AxisMinorTicksPerMajor { get; set; } = 5;
        public PhysicalCoordinates TheChartCoordinates { get; set; }

        public AutoScale() { }

        public void SetChartAutoScale(ChartDataset dataset, int axis, int roundmode)
        {
            this.dataset = dataset;
            this.axis = axis;
            roundMode = roundmode;
        }

        public void SetChartAutoScale(ChartDataset[] datasets, int axis, int roundmode)
        {
            this.datasets = datasets;
            this.axis = axis;
            roundMode = roundmode;
        }

        public void SetChartAutoScale(PhysicalCoordinates transform, int axis, int roundmode)
        {
            TheChartCoordinates = transform;
            this.axis = axis;
            roundMode = roundmode;
        }

        public void SetChartAutoScale(double rmin, double rmax, int axis, int roundmode)
        {
            InitialMin = rmin;
            InitialMax = rmax;
            this.axis = axis;
            roundMode = roundmode;
        }

        public void CalcChartAutoScaleDataset()
        {
            if (dataset == null) return;
            CalcRoundAxisValues(dataset.GetDatasetMin(axis), dataset.GetDatasetMax(axis), roundMode);
        }

        public void CalcChartAutoScaleDatasets()
        {
            if (datasets == null) return;
            double mn = double.MaxValue, mx = -double.MaxValue;
            foreach (ChartDataset d in datasets)
            {
                if (d == null || d.NumberDatapoints == 0) continue;
                mn = Math.Min(mn, d.GetDatasetMin(axis));
                mx = Math.Max(mx, d.GetDatasetMax(axis));
            }
            CalcRoundAxisValues(mn, mx, roundMode);
        }

        /// <summary>Takes the transform's current range for the axis.</summary>
        public void CalcChartAutoScaleTransform()
        {
            if (TheChartCoordinates == null)
            {
                CalcChartAutoScaleInitialValues();
                return;
            }
            double a = TheChartCoordinates.GetStart(axis), b = TheChartCoordinates.GetStop(axis);
            CalcRoundAxisValues(Math.Min(a, b), Math.Max(a, b), roundMode);
        }

        public void CalcChartAutoScaleInitialValues()
        {
            CalcRoundAxisValues(InitialMin, InitialMax, roundMode);
        }

        /// <summary>
        /// Widens an empty range so that it can be drawn: equal ends move apart by 10% of the value
        /// (or by 1 around zero); a range with no valid data becomes 0..1.
        /// </summary>
        public void AdjustForZeroEndpoints(double rmin, double rmax)
        {
            if (rmin == double.MaxValue || rmax == -double.MaxValue || double.IsNaN(rmin) || double.IsNaN(rmax))
            {
                MinValue = 0;
                MaxValue = 1;
                return;
            }
            MinValue = rmin;
            MaxValue = rmax;
            if (rmin == rmax)
            {
                double d = rmin == 0 ? 1.0 : Math.Abs(rmin) * 0.1;
                MinValue = rmin - d;
                MaxValue = rmax + d;
            }
        }

        /// <summary>A 1, 2 or 5 times a power of ten step that splits range into about n parts.</summary>
        public static double NiceStep(double range, int n)
        {
            if (range <= 0 || double.IsNaN(range) || double.IsInfinity(range)) return 1.0;
            double raw = range / n;
            double p = Math.Pow(10.0, Math.Floor(Math.Log10(raw)));
            double f = raw / p;
            double nice = f <= 1 ? 1 : f <= 2 ? 2 : f <= 5 ? 5 : 10;
            return nice * p;
        }

        /// <summary>Linear rounding: sets MinValue/MaxValue, FinalMin/FinalMax, tick space and labels origin.</summary>
        public virtual void CalcRoundAxisValues(double raxmin, double raxmax, int nroundmode)
        {
            InitialMin = raxmin;
            InitialMax = raxmax;
            AdjustForZeroEndpoints(raxmin, raxmax);
            if (MinValue > MaxValue)
            {
                double t = MinValue;
                MinValue = MaxValue;
                MaxValue = t;
            }
            double range = MaxValue - MinValue;
            if (nroundmode == LinearAutoScale.Y_IND_PLUS_10_PERCENT)
            {
                FinalMin = MinValue;
                FinalMax = MaxValue + 0.1 * Math.Abs(range);
                AxisTickSpace = NiceStep(FinalMax - FinalMin, 10);
            }
            else if (nroundmode == ROUND_NEAR || nroundmode == ROUND_FAR)
            {
                AxisTickSpace = NiceStep(range, nroundmode == ROUND_NEAR ? 10 : 5);
                FinalMin = Math.Floor(MinValue / AxisTickSpace) * AxisTickSpace;
                FinalMax = Math.Ceiling(MaxValue / AxisTickSpace) * AxisTickSpace;
                if (FinalMax == FinalMin) FinalMax = FinalMin + AxisTickSpace;
            }
            else
            {
                FinalMin = MinValue;
                FinalMax = MaxValue;
                AxisTickSpace = NiceStep(range, 10);
            }
            AxisMinorTicksPerMajor = 5;
            LabelsOrigin = Math.Ceiling(FinalMin / AxisTickSpace - 1e-9) * AxisTickSpace;
        }

        public double GetFinalMin() { return FinalMin; }

        public double GetFinalMax() { return FinalMax; }

        public double GetLabelsOrigin() { return LabelsOrigin; }

        public double GetAxisTickSpace() { return AxisTickSpace; }

        /// <summary>Decimals needed to show the tick values (0 for whole-number steps).</summary>
        public int GetAxisLabelsDecimalPos()
        {
            return ChartSupport.DecimalsFor(AxisTickSpace);
        }

        public void Copy(AutoScale source)
        {
            if (source == null) return;
            base.Copy(source);
            dataset = source.dataset;
            datasets = source.datasets;
            axis = source.axis;
            roundMode = source.roundMode;
            InitialMin = source.InitialMin;
            InitialMax = source.InitialMax;
            MinValue = source.MinValue;
            MaxValue = source.MaxValue;
            FinalMin = source.FinalMin;
            FinalMax = source.FinalMax;
            LabelsOrigin = source.LabelsOrigin;
            AxisTickSpace = source.AxisTickSpace;
            AxisMinorTicksPerMajor = source.AxisMinorTicksPerMajor;
            TheChartCoordinates = source.TheChartCoordinates;
        }

        public override object Clone()
        {
            AutoScale a = new AutoScale();
            a.Copy(this);
            return a;
        }
    }

    public class LinearAutoScale : AutoScale
    {
        /// <summary>Round mode: keep the minimum and add 10% of the range above the maximum.</summary>
        public const int Y_IND_PLUS_10_PERCENT = 3;

        public LinearAutoScale() { }

        public LinearAutoScale(ChartDataset dataset, int axis, int roundmode)
        {
            SetChartAutoScale(dataset, axis, roundmode);
            CalcChartAutoScaleDataset();
        }

        public override object Clone()
        {
            LinearAutoScale a = new LinearAutoScale();
            a.Copy(this);
            return a;
        }
    }

    /// <summary>Rounds to whole decades; values must be positive.</summary>
    public class LogAutoScale : AutoScale
    {
        public override void CalcRoundAxisValues(double raxmin, double raxmax, int nroundmode)
        {
            InitialMin = raxmin;
            InitialMax = raxmax;
            double mn = raxmin > 0 && raxmin != double.MaxValue ? raxmin : PhysicalCoordinates.DEF_LOG_MIN;
            double mx = raxmax > 0 && raxmax != -double.MaxValue ? raxmax : PhysicalCoordinates.DEF_LOG_MAX;
            if (mn > mx)
            {
                double t = mn;
                mn = mx;
                mx = t;
            }
            MinValue = mn;
            MaxValue = mx;
            if (nroundmode == ROUND_NONE && mn < mx)
            {
                FinalMin = mn;
                FinalMax = mx;
            }
            else
            {
                FinalMin = Math.Pow(10.0, Math.Floor(Math.Log10(mn)));
                FinalMax = Math.Pow(10.0, Math.Ceiling(Math.Log10(mx)));
                if (FinalMax <= FinalMin) FinalMax = FinalMin * 10.0;
            }
            AxisTickSpace = 1.0;
            AxisMinorTicksPerMajor = 9;
            LabelsOrigin = Math.Pow(10.0, Math.Ceiling(Math.Log10(FinalMin) - 1e-9));
        }

        public override object Clone()
        {
            LogAutoScale a = new LogAutoScale();
            a.Copy(this);
            return a;
        }
    }

    /// <summary>
    /// The base of the transforms: where the plot area (graph border, normalized 0..1 of the view,
    /// origin top-left) sits inside the device rectangle of the view, and the drawing state the
    /// plots set on it (current attributes, font, clipping).
    /// </summary>
    public class PhysicalTransform : ChartObj
    {
        /// <summary>Coordinate kinds for ConvertCoord/ConvertRect and object positions.</summary>
        public const int DEV_POS = 0;
        public const int PHYS_POS = 1;
        public const int NORM_PLOT_POS = 2;
        public const int NORM_GRAPH_POS = 3;

        /// <summary>Normalized view coordinates (0..1 of the whole view, origin top-left).</summary>
        public const int DEVICE = NORM_GRAPH_POS;

        public Rectangle2D graphBorder = new Rectangle2D(0.1, 0.1, 0.8, 0.8);
        protected RectangleF deviceRect = new RectangleF(0, 0, 640, 480);
        public ChartAttribute currentAttributes = new ChartAttribute();
        protected Font currentFont = new Font("Microsoft Sans Serif", 10);
        protected int clippingArea;

        public Rectangle2D GraphBorderFrame
        {
            get { return graphBorder; }
            set { graphBorder = value; }
        }

        public void SetGraphBorderDiagonal(double x1, double y1, double x2, double y2)
        {
            graphBorder = new Rectangle2D();
            graphBorder.SetFrameFromDiagonal(x1, y1, x2, y2);
        }

        /// <summary>Sets the plot area from a device-pixel rectangle of the current view.</summary>
        public void SetGraphBorderFrame(double x, double y, double width, double height)
        {
            graphBorder = new Rectangle2D((x - deviceRect.X) / deviceRect.Width, (y - deviceRect.Y) / deviceRect.Height,
                width / deviceRect.Width, height / deviceRect.Height);
        }

        /// <summary>The view rectangle (pixels) the transform maps onto; the view sets it before drawing.</summary>
        public void SetDeviceRect(RectangleF r)
        {
            if (r.Width > 0 && r.Height > 0) deviceRect = r;
        }

        public RectangleF GetDeviceRect() { return deviceRect; }

        /// <summary>The plot area in device pixels.</summary>
        public Rectangle2D GetPlotRect()
        {
            return new Rectangle2D(deviceRect.X + graphBorder.X * deviceRect.Width, deviceRect.Y + graphBorder.Y * deviceRect.Height,
                graphBorder.Width * deviceRect.Width, graphBorder.Height * deviceRect.Height);
        }

        /// <summary>The whole view in device pixels.</summary>
        public Rectangle2D GetGraphRect()
        {
            return new Rectangle2D(deviceRect.X, deviceRect.Y, deviceRect.Width, deviceRect.Height);
        }

        /// <summary>Height over width of the plot area in pixels.</summary>
        public double GetGraphAspectRatio()
        {
            Rectangle2D r = GetPlotRect();
            return r.Width == 0 ? 1.0 : r.Height / r.Width;
        }

        /// <summary>Physical to plot-normalized (0..1, origin top-left); the scales live in the subclass.</summary>
        public virtual void PhysToNormPlot(double x, double y, out double nx, out double ny)
        {
            nx = x;
            ny = y;
        }

        public virtual void NormPlotToPhys(double nx, double ny, out double x, out double y)
        {
            x = nx;
            y = ny;
        }

        private void ToDevice(double x, double y, int from, out double dx, out double dy)
        {
            Rectangle2D plot = GetPlotRect();
            switch (from)
            {
                case PHYS_POS:
                    PhysToNormPlot(x, y, out x, out y);
                    goto case NORM_PLOT_POS;
                case NORM_PLOT_POS:
                    dx = plot.X + x * plot.Width;
                    dy = plot.Y + y * plot.Height;
                    return;
                case NORM_GRAPH_POS:
                    dx = deviceRect.X + x * deviceRect.Width;
                    dy = deviceRect.Y + y * deviceRect.Height;
                    return;
                default:
                    dx = x;
                    dy = y;
                    return;
            }
        }

        private void FromDevice(double dx, double dy, int to, out double x, out double y)
        {
            Rectangle2D plot = GetPlotRect();
            switch (to)
            {
                case PHYS_POS:
                case NORM_PLOT_POS:
                    double nx = plot.Width == 0 ? 0 : (dx - plot.X) / plot.Width;
                    double ny = plot.Height == 0 ? 0 : (dy - plot.Y) / plot.Height;
                    if (to == PHYS_POS) NormPlotToPhys(nx, ny, out x, out y);
                    else
                    {
                        x = nx;
                        y = ny;
                    }
                    return;
                case NORM_GRAPH_POS:
                    x = deviceRect.Width == 0 ? 0 : (dx - deviceRect.X) / deviceRect.Width;
                    y = deviceRect.Height == 0 ? 0 : (dy - deviceRect.Y) / deviceRect.Height;
                    return;
                default:
                    x = dx;
                    y = dy;
                    return;
            }
        }

        /// <summary>Converts src (of kind srctype) into dest (of kind desttype).</summary>
        public void ConvertCoord(Point2D dest, int desttype, Point2D src, int srctype)
        {
            double dx, dy, x, y;
            ToDevice(src.X, src.Y, srctype, out dx, out dy);
            FromDevice(dx, dy, desttype, out x, out y);
            dest.SetLocation(x, y);
        }

        public Point2D ConvertCoord(int desttype, Point2D src, int srctype)
        {
            Point2D p = new Point2D();
            ConvertCoord(p, desttype, src, srctype);
            return p;
        }

        /// <summary>Converts a rectangle through its two corners; the result has positive size.</summary>
        public void ConvertRect(Rectangle2D dest, int desttype, Rectangle2D src, int srctype)
        {
            Point2D a = ConvertCoord(desttype, new Point2D(src.X, src.Y), srctype);
            Point2D b = ConvertCoord(desttype, new Point2D(src.X + src.Width, src.Y + src.Height), srctype);
            dest.SetFrameFromDiagonal(a.X, a.Y, b.X, b.Y);
        }

        public Rectangle2D ConvertRect(int desttype, Rectangle2D src, int srctype)
        {
            Rectangle2D r = new Rectangle2D();
            ConvertRect(r, desttype, src, srctype);
            return r;
        }

        /// <summary>Converts a size (width, height measured from the origin of its kind).</summary>
        public Dimension ConvertDimension(int desttype, Dimension src, int srctype)
        {
            Point2D o = ConvertCoord(desttype, new Point2D(0, 0), srctype);
            Point2D p = ConvertCoord(desttype, new Point2D(src.Width, src.Height), srctype);
            return new Dimension(Math.Abs(p.X - o.X), Math.Abs(p.Y - o.Y));
        }

        /// <summary>Keeps device values where GDI+ can still draw them (far outside the view is as good as infinite).</summary>
        private static float DeviceClamp(double v)
        {
            if (double.IsNaN(v)) return 0f;
            return (float)Math.Max(-1.0e6, Math.Min(1.0e6, v));
        }

        public PointF PhysToDevice(double x, double y)
        {
            double dx, dy;
            ToDevice(x, y, PHYS_POS, out dx, out dy);
            return new PointF(DeviceClamp(dx), DeviceClamp(dy));
        }

        public PointF ToDevicePoint(double x, double y, int srctype)
        {
            double dx, dy;
            ToDevice(x, y, srctype, out dx, out dy);
            return new PointF(DeviceClamp(dx), DeviceClamp(dy));
        }

        // ---- drawing state and helpers ----

        /// <summary>Prepares drawing on g (nothing to keep: device bounds come from the view).</summary>
        public void ChartTransform(Graphics g) { }

        public void SetCurrentAttributes(ChartAttribute attr)
        {
            if (attr != null) currentAttributes = attr;
        }

        public ChartAttribute GetCurrentAttributes() { return currentAttributes; }

        public void SetCurrentFont(Font f)
        {
            if (f != null) currentFont = f;
        }

        public Font GetCurrentFont() { return currentFont; }

        public Font CurrentFont
        {
            get { return currentFont; }
            set { SetCurrentFont(value); }
        }

        /// <summary>0: no clipping, 1: clip to the whole view, 2 (or more): clip to the plot area.</summary>
        public void SetClippingArea(int mode)
        {
            clippingArea = mode;
        }

        public int GetClippingArea() { return clippingArea; }

        private GraphicsState ApplyClip(Graphics g)
        {
            GraphicsState st = g.Save();
            if (clippingArea == 1) g.SetClip(GetGraphRect().GetRectangleF(), CombineMode.Intersect);
            else if (clippingArea >= 2) g.SetClip(GetPlotRect().GetRectangleF(), CombineMode.Intersect);
            return st;
        }

        public void DrawPath(Graphics g, Pen pen, GraphicsPath path)
        {
            if (g == null || path == null || path.PointCount == 0) return;
            GraphicsState st = ApplyClip(g);
            g.DrawPath(pen, path);
            g.Restore(st);
        }

        /// <summary>Fills the path with the current attributes (when their fill flag is set) and outlines it.</summary>
        public void DrawFillPath(Graphics g, GraphicsPath path)
        {
            if (g == null || path == null || path.PointCount == 0) return;
            GraphicsState st = ApplyClip(g);
            if (currentAttributes.FillFlag) g.FillPath(currentAttributes.CurrentBrush, path);
            if (currentAttributes.LineFlag && currentAttributes.LineWidth > 0)
                using (Pen pen = currentAttributes.GetCurrentPen()) g.DrawPath(pen, path);
            g.Restore(st);
        }

        public void DrawString(Graphics g, string s, Font font, Brush brush, float x, float y)
        {
            if (g == null || string.IsNullOrEmpty(s)) return;
            GraphicsState st = ApplyClip(g);
            g.DrawString(s, font, brush, x, y);
            g.Restore(st);
        }

        /// <summary>Starts a rubber-band drag on the component (frames are drawn reversibly).</summary>
        public void StartXORMode(Control component, Color color, int mode) { }

        public void EndXORMode(Control component) { }

        /// <summary>Draws (or, drawn again, removes) a frame in screen coordinates.</summary>
        public void DrawReversibleFrame(Rectangle rect, Color color, FrameStyle style)
        {
            ControlPaint.DrawReversibleFrame(rect, color, style);
        }
    }

    /// <summary>
    /// A transform with an x scale and a y scale: physical values map linearly (after each scale's
    /// working transform) onto the plot area, x to the right and y upward.
    /// </summary>
    public class PhysicalCoordinates : PhysicalTransform
    {
        public const int ROUND_TO_USE_VALUE = SelroVo.AutoScale.ROUND_NONE;
        public static double DEF_LOG_MIN = 1.0;
        public static double DEF_LOG_MAX = 1000.0;
        public static double DEF_LINEAR_MIN = 0.0;
        public static double DEF_LINEAR_MAX = 1.0;

        public enum COORDINATES_ORIENT
        {
            ORIENT_VERTICAL = 0,
            ORIENT_HORIZONTAL = 1
        }

        public Scale XScale { get; set; } = new LinearScale(0, 1);
        public Scale YScale { get; set; } = new LinearScale(0, 1);

        public void SetXScale(Scale s) { XScale = s; }
        public void SetYScale(Scale s) { YScale = s; }

        public double ScaleStartX { get { return XScale.ScaleStart; } set { XScale.ScaleStart = value; } }
        public double ScaleStopX { get { return XScale.ScaleStop; } set { XScale.ScaleStop = value; } }
        public double ScaleStartY { get { return YScale.ScaleStart; } set { YScale.ScaleStart = value; } }
        public double ScaleStopY { get { return YScale.ScaleStop; } set { YScale.ScaleStop = value; } }
        public double ScaleMinX { get { return Math.Min(ScaleStartX, ScaleStopX); } }
        public double ScaleMaxX { get { return Math.Max(ScaleStartX, ScaleStopX); } }
        public double ScaleMinY { get { return Math.Min(ScaleStartY, ScaleStopY); } }
        public double ScaleMaxY { get { return Math.Max(ScaleStartY, ScaleStopY); } }

        public double GetScaleStartX() { return ScaleStartX; }
        public double GetScaleStopX() { return ScaleStopX; }
        public double GetScaleStartY() { return ScaleStartY; }
        public double GetScaleStopY() { return ScaleStopY; }
        public double GetStartX() { return ScaleStartX; }
        public double GetStopX() { return ScaleStopX; }
        public double GetStartY() { return ScaleStartY; }
        public double GetStopY() { return ScaleStopY; }

        /// <summary>Start of the x (axis == ChartConstants.X) or y scale.</summary>
        public double GetStart(int axis) { return axis == ChartConstants.X ? ScaleStartX : ScaleStartY; }

        public double GetStop(int axis) { return axis == ChartConstants.X ? ScaleStopX : ScaleStopY; }

        public void SetScaleStartX(double v) { ScaleStartX = v; }
        public void SetScaleStopX(double v) { ScaleStopX = v; }
        public void SetScaleStartY(double v) { ScaleStartY = v; }
        public void SetScaleStopY(double v) { ScaleStopY = v; }

        public void SetScaleX(double start, double stop)
        {
            XScale.SetScale(start, stop);
        }

        public void SetScaleY(double start, double stop)
        {
            YScale.SetScale(start, stop);
        }

        /// <summary>Sets both scales from the corners (x1, y1) - (x2, y2).</summary>
        public void SetPhysScale(double x1, double y1, double x2, double y2)
        {
            XScale.SetScale(x1, x2);
            YScale.SetScale(y1, y2);
        }

        public void SetCoordinateBounds(double x1, double y1, double x2, double y2)
        {
            SetPhysScale(x1, y1, x2, y2);
        }

        public void ManualScale(double xmin, double xmax, double ymin, double ymax)
        {
            SetPhysScale(xmin, ymin, xmax, ymax);
        }

        /// <summary>Swaps the ends of the x scale so that it runs the other way.</summary>
        public void InvertScaleX()
        {
            XScale.SetScale(ScaleStopX, ScaleStartX);
        }

        public void InvertScaleY()
        {
            YScale.SetScale(ScaleStopY, ScaleStartY);
        }

        public double PhysAddX(double x, double dx) { return XScale.CoordinateAdd(x, dx); }

        public double PhysAddY(double y, double dy) { return YScale.CoordinateAdd(y, dy); }

        public override void PhysToNormPlot(double x, double y, out double nx, out double ny)
        {
            double xs = XScale.PhysToWorkingScale(ScaleStartX), xe = XScale.PhysToWorkingScale(ScaleStopX);
            double ys = YScale.PhysToWorkingScale(ScaleStartY), ye = YScale.PhysToWorkingScale(ScaleStopY);
            nx = xe == xs ? 0 : (XScale.PhysToWorkingScale(x) - xs) / (xe - xs);
            ny = ye == ys ? 1 : 1.0 - (YScale.PhysToWorkingScale(y) - ys) / (ye - ys);
        }

        public override void NormPlotToPhys(double nx, double ny, out double x, out double y)
        {
            double xs = XScale.PhysToWorkingScale(ScaleStartX), xe = XScale.PhysToWorkingScale(ScaleStopX);
            double ys = YScale.PhysToWorkingScale(ScaleStartY), ye = YScale.PhysToWorkingScale(ScaleStopY);
            x = XScale.WorkingToPhysScale(xs + nx * (xe - xs));
            y = YScale.WorkingToPhysScale(ys + (1.0 - ny) * (ye - ys));
        }

        /// <summary>False for points a scale cannot show (log scales need positive values).</summary>
        public virtual bool CheckValidPoint(double x, double y)
        {
            double wx = XScale.PhysToWorkingScale(x), wy = YScale.PhysToWorkingScale(y);
            if (XScale is LogScale && x <= 0) return false;
            if (YScale is LogScale && y <= 0) return false;
            return !double.IsNaN(wx) && !double.IsNaN(wy) && !double.IsInfinity(wx) && !double.IsInfinity(wy);
        }

        // ---- auto scaling ----

        private void CalcAutoScale(AutoScale xs, AutoScale ys)
        {
            SetPhysScale(xs.GetFinalMin(), ys.GetFinalMin(), xs.GetFinalMax(), ys.GetFinalMax());
        }

        /// <summary>Scales both axes to the dataset's range, rounded by the given modes.</summary>
        public virtual void AutoScale(ChartDataset dataset, int nroundmodex, int nroundmodey)
        {
            AutoScale xs = XScale.GetCompatibleAutoScale(), ys = YScale.GetCompatibleAutoScale();
            xs.SetChartAutoScale(dataset, ChartConstants.X, nroundmodex);
            xs.CalcChartAutoScaleDataset();
            ys.SetChartAutoScale(dataset, ChartConstants.Y, nroundmodey);
            ys.CalcChartAutoScaleDataset();
            CalcAutoScale(xs, ys);
        }

        public virtual void AutoScale(ChartDataset dataset)
        {
            AutoScale(dataset, ROUND_TO_USE_VALUE, ROUND_TO_USE_VALUE);
        }

        public virtual void AutoScale(ChartDataset[] datasets, int nroundmodex, int nroundmodey)
        {
            AutoScale xs = XScale.GetCompatibleAutoScale(), ys = YScale.GetCompatibleAutoScale();
            xs.SetChartAutoScale(datasets, ChartConstants.X, nroundmodex);
            xs.CalcChartAutoScaleDatasets();
            ys.SetChartAutoScale(datasets, ChartConstants.Y, nroundmodey);
            ys.CalcChartAutoScaleDatasets();
            CalcAutoScale(xs, ys);
        }

        public virtual void AutoScale(ChartDataset[] datasets)
        {
            AutoScale(datasets, ROUND_TO_USE_VALUE, ROUND_TO_USE_VALUE);
        }

        /// <summary>Rounds the current scale ranges by the given modes.</summary>
        public virtual void AutoScale(int nroundmodex, int nroundmodey)
        {
            AutoScale xs = XScale.GetCompatibleAutoScale(), ys = YScale.GetCompatibleAutoScale();
            xs.SetChartAutoScale(this, ChartConstants.X, nroundmodex);
            xs.CalcChartAutoScaleTransform();
            ys.SetChartAutoScale(this, ChartConstants.Y, nroundmodey);
            ys.CalcChartAutoScaleTransform();
            CalcAutoScale(xs, ys);
        }

        /// <summary>An axis that suits the x (ChartConstants.X) or the y scale.</summary>
        public virtual Axis GetCompatibleAxis(int axis)
        {
            Axis a = axis == ChartConstants.X ? XScale.GetCompatibleAxis() : YScale.GetCompatibleAxis();
            a.SetAxisType(axis);
            return a;
        }

        public override int ErrorCheck(int nerror)
        {
            if (nerror != 0) return nerror;
            int e = XScale.ErrorCheck(0);
            if (e == 0) e = YScale.ErrorCheck(0);
            if (e != 0) return e;
            return base.ErrorCheck(nerror);
        }

        public void Copy(PhysicalCoordinates source)
        {
            if (source == null) return;
            base.Copy(source);
            XScale = (Scale)source.XScale.Clone();
            YScale = (Scale)source.YScale.Clone();
            graphBorder = (Rectangle2D)source.graphBorder.Clone();
            deviceRect = source.deviceRect;
            currentAttributes = source.currentAttributes;
            currentFont = source.currentFont;
            clippingArea = source.clippingArea;
        }

        public virtual void Copy(object source)
        {
            Copy(source as PhysicalCoordinates);
        }

        public override object Clone()
        {
            PhysicalCoordinates c = (PhysicalCoordinates)Activator.CreateInstance(GetType(), true);
            c.Copy(this);
            return c;
        }

        // ---- paths in physical coordinates ----

        private PointF lastPoint;

        public void WMoveToAbs(GraphicsPath path, double x, double y)
        {
            lastPoint = PhysToDevice(x, y);
            path.StartFigure();
        }

        public void WLineToAbs(GraphicsPath path, double x, double y)
        {
            PointF p = PhysToDevice(x, y);
            path.AddLine(lastPoint, p);
            lastPoint = p;
        }

        /// <summary>
        /// A line to (x, y) from the last point. Step modes: 0 straight, 1 horizontal then
        /// vertical, 2 vertical then horizontal, 3 horizontal to halfway, vertical, horizontal.
        /// </summary>
        public void WStepLineToAbs(GraphicsPath path, double x, double y, int stepmode)
        {
            PointF p = PhysToDevice(x, y);
            switch (stepmode)
            {
                case 1:
                    path.AddLine(lastPoint, new PointF(p.X, lastPoint.Y));
                    path.AddLine(new PointF(p.X, lastPoint.Y), p);
                    break;
                case 2:
                    path.AddLine(lastPoint, new PointF(lastPoint.X, p.Y));
                    path.AddLine(new PointF(lastPoint.X, p.Y), p);
                    break;
                case 3:
                    float mx = (lastPoint.X + p.X) / 2;
                    path.AddLine(lastPoint, new PointF(mx, lastPoint.Y));
                    path.AddLine(new PointF(mx, lastPoint.Y), new PointF(mx, p.Y));
                    path.AddLine(new PointF(mx, p.Y), p);
                    break;
                default:
                    path.AddLine(lastPoint, p);
                    break;
            }
            lastPoint = p;
        }

        /// <summary>A polyline through the (x[i], y[i]) points, joined in the given step mode.</summary>
        public void WPolyLineAbs(GraphicsPath path, DoubleArray x, DoubleArray y, int stepmode)
        {
            int n = Math.Min(x.Length, y.Length);
            if (n == 0) return;
            WMoveToAbs(path, x[0], y[0]);
            for (int i = 1; i < n; i++) WStepLineToAbs(path, x[i], y[i], stepmode);
        }

        public void WPolyLineAbs(GraphicsPath path, DoubleArray x, DoubleArray y)
        {
            WPolyLineAbs(path, x, y, 0);
        }

        /// <summary>Adds the line to path; with draw set, also draws it with pen (and then clears path when reset is set).</summary>
        public void WLineAbs(Graphics g, GraphicsPath path, double x1, double y1, double x2, double y2, Pen pen, bool draw, bool reset)
        {
            path.StartFigure();
            path.AddLine(PhysToDevice(x1, y1), PhysToDevice(x2, y2));
            if (draw)
            {
                DrawPath(g, pen, path);
                path.Reset();
            }
            else if (reset) path.Reset();
        }

        public void WLineAbs(GraphicsPath path, Point2D p1, Point2D p2)
        {
            path.StartFigure();
            path.AddLine(PhysToDevice(p1.X, p1.Y), PhysToDevice(p2.X, p2.Y));
        }

        /// <summary>Adds the rectangle with corner (x, y) and physical size (w, h).</summary>
        public void WRectangle(GraphicsPath path, double x, double y, double w, double h)
        {
            PointF a = PhysToDevice(x, y), b = PhysToDevice(XScale.CoordinateAdd(x, w), YScale.CoordinateAdd(y, h));
            RectangleF r = RectangleF.FromLTRB(Math.Min(a.X, b.X), Math.Min(a.Y, b.Y), Math.Max(a.X, b.X), Math.Max(a.Y, b.Y));
            path.AddRectangle(r);
        }
    }

    /// <summary>A transform with linear (or log, or probability) x and y scales.</summary>
    public class CartesianCoordinates : PhysicalCoordinates
    {
        /// <summary>
        /// Unscaled: x 0..1 left to right and y 0..1 top to bottom over the whole view, so physical
        /// positions are the view's normalized positions.
        /// </summary>
        public CartesianCoordinates()
        {
            graphBorder = new Rectangle2D(0, 0, 1, 1);
            SetPhysScale(0, 1, 1, 0);
        }

        /// <summary>Scale kinds for x and y: ChartConstants.SCALE_LINEAR or SCALE_LOG.</summary>
        public CartesianCoordinates(int xscaletype, int yscaletype)
        {
            if (xscaletype == ChartConstants.SCALE_LOG) XScale = new LogScale();
            if (yscaletype == ChartConstants.SCALE_LOG) YScale = new LogScale();
        }

        public CartesianCoordinates(double x1, double y1, double x2, double y2)
        {
            SetPhysScale(x1, y1, x2, y2);
        }

        public CartesianCoordinates(double x1, double y1, double x2, double y2, int xscaletype, int yscaletype)
            : this(xscaletype, yscaletype)
        {
            SetPhysScale(x1, y1, x2, y2);
        }
    }

    /// <summary>A transform whose x scale is calendar time (milliseconds, see ChartCalendar).</summary>
    public class TimeCoordinates : PhysicalCoordinates
    {
        public TimeCoordinates()
        {
            ChartObjType = (int)GraphObjconstants.TIME_COORD_TYPE;
            DateTime now = DateTime.Now.Date;
            SetScaleX(new ChartCalendar(now).GetCalendarMsecs(), new ChartCalendar(now.AddDays(1)).GetCalendarMsecs());
        }

        public ChartCalendar TimeScaleStart
        {
            get { return new ChartCalendar(ScaleStartX); }
            set { ScaleStartX = value.GetCalendarMsecs(); }
        }

        public ChartCalendar TimeScaleStop
        {
            get { return new ChartCalendar(ScaleStopX); }
            set { ScaleStopX = value.GetCalendarMsecs(); }
        }

        public void SetTimeScaleStart(ChartCalendar c) { TimeScaleStart = c; }

        public void SetTimeScaleStop(ChartCalendar c) { TimeScaleStop = c; }

        public override Axis GetCompatibleAxis(int axis)
        {
            if (axis != ChartConstants.X) return base.GetCompatibleAxis(axis);
            TimeAxis a = new TimeAxis();
            a.SetAxisType(axis);
            return a;
        }
    }

    /// <summary>
    /// A polar transform for antenna plots: x is the angle in degrees, y the radius between
    /// radialMinimum and radialMaximum; physical x/y are the Cartesian position.
    /// </summary>
    public class AntennaCoordinates : PhysicalCoordinates
    {
        public double radialMinimum;
        public double radialMaximum = 1.0;

        public AntennaCoordinates() { }

        public AntennaCoordinates(double rmin, double rmax)
        {
            radialMinimum = rmin;
            radialMaximum = rmax;
            SetPhysScale(-rmax, -rmax, rmax, rmax);
        }

        /// <summary>Adds the line between two (angle, radius) points.</summary>
        public void AntennaLineAbs(GraphicsPath path, double a1, double r1, double a2, double r2, bool cont)
        {
            PointF p1 = PolarToDevice(a1, r1), p2 = PolarToDevice(a2, r2);
            if (!cont) path.StartFigure();
            path.AddLine(p1, p2);
        }

        public PointF PolarToDevice(double angle, double radius)
        {
            double rad = angle * Math.PI / 180.0;
            double r = radius - radialMinimum;
            return PhysToDevice(r * Math.Cos(rad), r * Math.Sin(rad));
        }

        public override object Clone()
        {
            AntennaCoordinates c = new AntennaCoordinates();
            c.Copy(this);
            c.radialMinimum = radialMinimum;
            c.radialMaximum = radialMaximum;
            return c;
        }
    }
}

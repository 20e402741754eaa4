// Stands in for the outside 2-D chart engine that SelroVo and JalleRio.UI draw their charts with
// (no registry serves it): axes (linear, log, time) with their tick marks, and the axis label
// objects (numeric, string, time). Written from the callers in SelroVo and JalleRio.UI.
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SelroVo
{
    /// <summary>One tick of an axis: its device end points, its value and whether it carries a label.</summary>
    public class TickMark
    {
        public Point2D TickStart { get; set; }
        public Point2D TickStop { get; set; }
        public double TickLocation { get; set; }
        public int TickType { get; set; }
        public bool TickLabelFlag { get; set; }

        public TickMark(Point2D start, Point2D stop, double location, int ticktype)
        {
            TickStart = start;
            TickStop = stop;
            TickLocation = location;
            TickType = ticktype;
            TickLabelFlag = ticktype == ChartConstants.Y_MAJOR_TICK;
        }

        public bool GetTickLabelFlag() { return TickLabelFlag; }
        public double GetTickLocation() { return TickLocation; }
        public Point2D GetTickStart() { return TickStart; }
        public Point2D GetTickStop() { return TickStop; }
    }

    /// <summary>
    /// An axis line at an intercept of the other scale, from AxisMin to AxisMax, with major ticks
    /// every AxisTickSpace from AxisTickOrigin and minor ticks between them. Tick direction 0 points
    /// up (x axis) or right (y axis), 1 centres the tick on the axis, 2 points down or left.
    /// </summary>
    public class Axis : GraphObj
    {
        public const double TICK_LENGTH_LONG = 8;
        public const double TICK_LENGTH_SHORT = 4;

        public enum Orientation
        {
            HORIZONTAL = 0,
            VERTICAL = 1
        }

        public int axisType;
        public double axisMin;
        public double axisMax = 1.0;
        public double axisIntercept;
        public double axisTickSpace = 0.1;
        public double axisTickOrigin;
        public int axisMinorTicksPerMajor = 5;
        public int axisTickDir;
        public double axisMajorTickLength = TICK_LENGTH_LONG;
        public double axisMinorTickLength = TICK_LENGTH_SHORT;
        public int axisMajorNthTick = 1;
        public AxisLabels axisLabels;
        public ArrayList axisTicksArrayList = new ArrayList();

        public Axis()
        {
            chartObjAttributes = new ChartAttribute(Color.Black, 1, DashStyle.Solid);
        }

        public int AxisType { get { return axisType; } set { axisType = value; } }
        public double AxisMin { get { return axisMin; } set { axisMin = value; } }
        public double AxisMax { get { return axisMax; } set { axisMax = value; } }
        public double AxisIntercept { get { return axisIntercept; } set { axisIntercept = value; } }
        public double AxisTickSpace { get { return axisTickSpace; } set { axisTickSpace = value; } }
        public double AxisTickOrigin { get { return axisTickOrigin; } set { axisTickOrigin = value; } }
        public int AxisMinorTicksPerMajor { get { return axisMinorTicksPerMajor; } set { axisMinorTicksPerMajor = value; } }
        public int AxisTickDir { get { return axisTickDir; } set { axisTickDir = value; } }
        public double AxisMajorTickLength { get { return axisMajorTickLength; } set { axisMajorTickLength = value; } }
        public double AxisMinorTickLength { get { return axisMinorTickLength; } set { axisMinorTickLength = value; } }
        public AxisLabels AxisLabelsObj { get { return axisLabels; } set { axisLabels = value; } }

        public void SetAxisType(int t) { axisType = t; }
        public void SetAxisIntercept(double v) { axisIntercept = v; }
        public void SetAxisTickOrigin(double v) { axisTickOrigin = v; }
        public void SetAxisTickDir(int d) { axisTickDir = d; }
        public void SetAxisLabels(AxisLabels labels) { axisLabels = labels; }
        public double GetAxisMin() { return axisMin; }
        public double GetAxisMax() { return axisMax; }
        public double GetAxisIntercept() { return axisIntercept; }
        public double GetAxisRange() { return axisMax - axisMin; }
        public double GetAxisMajorTickLength() { return axisMajorTickLength; }
        public double GetAxisMinorTickLength() { return axisMinorTickLength; }
        public int GetAxisMajorNthTick() { return Math.Max(1, axisMajorNthTick); }
        public ArrayList GetAxisTicksArrayList() { return axisTicksArrayList; }

        /// <summary>Sets the major tick origin and spacing and the minor ticks per major.</summary>
        public void SetAxisTicks(double origin, double tickspace, int minorpermajor)
        {
            axisTickOrigin = origin;
            axisTickSpace = tickspace;
            axisMinorTicksPerMajor = minorpermajor;
        }

        public void SetAxisTicks(double origin, double tickspace, int minorpermajor, double minorlength, double majorlength, int tickdir)
        {
            SetAxisTicks(origin, tickspace, minorpermajor);
            axisMinorTickLength = minorlength;
            axisMajorTickLength = majorlength;
            axisTickDir = tickdir;
        }

        /// <summary>An axis of the given kind over the transform's range, placed at the other scale's start.</summary>
        public void InitAxis(PhysicalCoordinates transform, int axtype)
        {
            if (transform == null)
            {
                axisType = axtype;
                return;
            }
            InitAxis(transform, axtype, transform.GetStart(axtype), transform.GetStop(axtype));
        }

        public void InitAxis(PhysicalCoordinates transform, int axtype, double minval, double maxval)
        {
            SetChartObjScale(transform);
            axisType = axtype;
            axisMin = Math.Min(minval, maxval);
            axisMax = Math.Max(minval, maxval);
            if (transform != null)
                axisIntercept = axtype == ChartConstants.X ? transform.ScaleStartY : transform.ScaleStartX;
        }

        /// <summary>Spans the transform's current range and picks tick spacing for it.</summary>
        public virtual void CalcAutoAxis()
        {
            if (chartObjScale == null) return;
            AutoScale a = GetAutoScaleFor(chartObjScale);
            a.SetChartAutoScale(chartObjScale, axisType, AutoScale.ROUND_NONE);
            a.CalcChartAutoScaleTransform();
            axisMin = a.GetFinalMin();
            axisMax = a.GetFinalMax();
            axisTickSpace = a.GetAxisTickSpace();
            axisTickOrigin = a.GetLabelsOrigin();
            axisMinorTicksPerMajor = a.AxisMinorTicksPerMajor;
            axisIntercept = axisType == ChartConstants.X ? chartObjScale.ScaleStartY : chartObjScale.ScaleStartX;
            if (axisLabels != null) axisLabels.SetAxisLabelsDecimalPos(CalcAxisLabelsDecimalPos());
        }

        protected virtual AutoScale GetAutoScaleFor(PhysicalCoordinates t)
        {
            return (axisType == ChartConstants.X ? t.XScale : t.YScale).GetCompatibleAutoScale();
        }

        /// <summary>Decimals that show the major tick values.</summary>
        public virtual int CalcAxisLabelsDecimalPos()
        {
            return ChartSupport.DecimalsFor(axisTickSpace);
        }

        public virtual AxisLabels GetCompatibleAxisLabels()
        {
            return new NumericAxisLabels(this);
        }

        /// <summary>The device end points of a tick at value v.</summary>
        public void CalcCartesianTickPoint(double v, int ticktype, Point2D start, Point2D stop, int mode)
        {
            if (chartObjScale == null) return;
            PointF p = axisType == ChartConstants.X ? chartObjScale.PhysToDevice(v, axisIntercept) : chartObjScale.PhysToDevice(axisIntercept, v);
            double len = (ticktype == ChartConstants.Y_MAJOR_TICK ? axisMajorTickLength : axisMinorTickLength) * resizeMultiplier;
            double a = 0, b = len;
            if (axisTickDir == 1)
            {
                a = -len / 2;
                b = len / 2;
            }
            else if (axisTickDir == 2)
            {
                a = 0;
                b = -len;
            }
            if (axisType == ChartConstants.X)
            {
                start.SetLocation(p.X, p.Y - a);
                stop.SetLocation(p.X, p.Y - b);
            }
            else
            {
                start.SetLocation(p.X + a, p.Y);
                stop.SetLocation(p.X + b, p.Y);
            }
        }

        public void AddAxisTick(Point2D start, Point2D stop, double location, int ticktype)
        {
            axisTicksArrayList.Add(new TickMark(start, stop, location, ticktype));
        }

        public void ResetAxisTicks()
        {
            axisTicksArrayList.Clear();
        }

        protected void CreateTick(double v, int ticktype)
        {
            Point2D a = new Point2D(), b = new Point2D();
            CalcCartesianTickPoint(v, ticktype, a, b, 0);
            AddAxisTick(a, b, v, ticktype);
        }

        /// <summary>Major ticks at origin + k * space inside [AxisMin, AxisMax], minor ticks between.</summary>
        public virtual void DefineAxisTicks()
        {
            ResetAxisTicks();
            if (axisTickSpace <= 0 || axisMax <= axisMin) return;
            double eps = axisTickSpace * 1e-6;
            double first = axisTickOrigin - Math.Floor((axisTickOrigin - axisMin) / axisTickSpace) * axisTickSpace;
            int minor = Math.Max(1, axisMinorTicksPerMajor);
            double mstep = axisTickSpace / minor;
            int guard = 0;
            for (double v = first - axisTickSpace; v <= axisMax + eps && guard < 5000; v += axisTickSpace, guard++)
            {
                if (v >= axisMin - eps) CreateTick(v, ChartConstants.Y_MAJOR_TICK);
                for (int k = 1; k < minor; k++)
                {
                    double m = v + k * mstep;
                    if (m >= axisMin - eps && m <= axisMax + eps) CreateTick(m, ChartConstants.Y_MINOR_TICK);
                }
            }
        }

        /// <summary>
        /// The ticks for the current range: defined afresh for the engine's own axes; axes that
        /// build their own ticks when they draw keep the ticks of their last draw.
        /// </summary>
        public ArrayList CalcTicks()
        {
            Type t = GetType();
            if (t == typeof(Axis) || t == typeof(LinearAxis) || t == typeof(LogAxis) || t == typeof(TimeAxis) || axisTicksArrayList.Count == 0)
                DefineAxisTicks();
            return axisTicksArrayList;
        }

        public void DrawAxisTicks(GraphicsPath path)
        {
            foreach (TickMark t in axisTicksArrayList)
            {
                path.StartFigure();
                path.AddLine((float)t.TickStart.X, (float)t.TickStart.Y, (float)t.TickStop.X, (float)t.TickStop.Y);
            }
        }

        /// <summary>Adds the axis line and its ticks to path.</summary>
        public void DrawAxis(GraphicsPath path)
        {
            if (chartObjScale == null) return;
            PointF a = axisType == ChartConstants.X ? chartObjScale.PhysToDevice(axisMin, axisIntercept) : chartObjScale.PhysToDevice(axisIntercept, axisMin);
            PointF b = axisType == ChartConstants.X ? chartObjScale.PhysToDevice(axisMax, axisIntercept) : chartObjScale.PhysToDevice(axisIntercept, axisMax);
            path.StartFigure();
            path.AddLine(a, b);
            DrawAxisTicks(path);
        }

        public override int ErrorCheck(int nerror)
        {
            if (nerror != 0) return nerror;
            if (chartObjScale == null) return ERROR_NULL_SCALE;
            return base.ErrorCheck(nerror);
        }

        public override void Draw(Graphics g2)
        {
            if (ErrorCheck(0) != 0) return;
            PrePlot(g2);
            DefineAxisTicks();
            DrawAxis(thePath);
            if (GetChartObjEnable() == 1)
                using (Pen pen = chartObjAttributes.GetCurrentPen()) chartObjScale.DrawPath(g2, pen, thePath);
            boundingBox.Reset();
            if (thePath.PointCount > 0) boundingBox.AddRectangle(thePath.GetBounds());
        }

        public override bool CheckIntersection(Point2D testpoint, NearestPointData np)
        {
            return DefaultCheckIntersection(testpoint, np);
        }

        public void Copy(Axis source)
        {
            if (source == null) return;
            base.Copy(source);
            axisType = source.axisType;
            axisMin = source.axisMin;
            axisMax = source.axisMax;
            axisIntercept = source.axisIntercept;
            axisTickSpace = source.axisTickSpace;
            axisTickOrigin = source.axisTickOrigin;
            axisMinorTicksPerMajor = source.axisMinorTicksPerMajor;
            axisTickDir = source.axisTickDir;
            axisMajorTickLength = source.axisMajorTickLength;
            axisMinorTickLength = source.axisMinorTickLength;
            axisMajorNthTick = source.axisMajorNthTick;
            axisLabels = source.axisLabels;
        }

        public override object Clone()
        {
            Axis a = (Axis)base.Clone();
            a.axisTicksArrayList = new ArrayList();
            return a;
        }
    }

    public class LinearAxis : Axis
    {
        public const double AXIS_TICK_MAJ = 30;
        public const int ANGLE_MINMAJ = 3;

        public LinearAxis() { }

        public LinearAxis(PhysicalCoordinates transform, int axtype)
        {
            axisType = axtype;
            if (transform == null) return;
            InitAxis(transform, axtype);
            CalcAutoAxis();
        }

        public void SetChartObjScale(CartesianCoordinates transform) { base.SetChartObjScale(transform); }
    }

    /// <summary>An axis for a log scale: major ticks at decades, minor ticks at 2..9 times them.</summary>
    public class LogAxis : Axis
    {
        public LogAxis() { }

        public LogAxis(PhysicalCoordinates transform, int axtype)
        {
            axisType = axtype;
            if (transform == null) return;
            InitAxis(transform, axtype);
            CalcAutoAxis();
        }

        public override void DefineAxisTicks()
        {
            ResetAxisTicks();
            double lo = Math.Max(axisMin, MIN_LOG_VALUE), hi = axisMax;
            if (hi <= lo) return;
            int d0 = (int)Math.Floor(Math.Log10(lo)), d1 = (int)Math.Ceiling(Math.Log10(hi));
            for (int d = d0; d <= d1 && d - d0 < 300; d++)
            {
                double decade = Math.Pow(10, d);
                for (int k = 1; k <= 9; k++)
                {
                    double v = decade * k;
                    if (v < lo * (1 - 1e-9) || v > hi * (1 + 1e-9)) continue;
                    CreateTick(v, k == 1 ? ChartConstants.Y_MAJOR_TICK : ChartConstants.Y_MINOR_TICK);
                }
            }
        }

        public override int CalcAxisLabelsDecimalPos()
        {
            return axisMin < 1 ? ChartSupport.DecimalsFor(Math.Max(axisMin, MIN_LOG_VALUE)) : 0;
        }
    }

    /// <summary>An x axis over calendar milliseconds, ticked at whole time units.</summary>
    public class TimeAxis : Axis
    {
        private static readonly double[] Steps =
        {
            1000, 5000, 15000, 30000, 60000, 300000, 900000, 1800000, 3600000, 10800000,
            21600000, 43200000, 86400000, 604800000, 2592000000, 31536000000
        };

        public TimeAxis() { }

        public override void CalcAutoAxis()
        {
            if (chartObjScale == null) return;
            axisMin = chartObjScale.GetStart(axisType);
            axisMax = chartObjScale.GetStop(axisType);
            if (axisMin > axisMax)
            {
                double t = axisMin;
                axisMin = axisMax;
                axisMax = t;
            }
            double range = axisMax - axisMin, step = Steps[Steps.Length - 1];
            foreach (double s in Steps)
            {
                if (range / s <= 10)
                {
                    step = s;
                    break;
                }
            }
            axisTickSpace = step;
            axisTickOrigin = Math.Ceiling(axisMin / step) * step;
            axisMinorTicksPerMajor = 1;
            axisIntercept = axisType == ChartConstants.X ? chartObjScale.ScaleStartY : chartObjScale.ScaleStartX;
        }

        public override AxisLabels GetCompatibleAxisLabels()
        {
            TimeAxisLabels l = new TimeAxisLabels();
            l.InitAxisLabels(this);
            return l;
        }
    }

    /// <summary>
    /// Labels at the labelled ticks of a base axis, drawn on one side of it (direction 0: below an
    /// x axis / left of a y axis; 2: above / right), skipping labels that would overlap the previous
    /// one when the overlap mode asks for it.
    /// </summary>
    public class AxisLabels : ChartText
    {
        public const int OK = 0;
        public const int GROUPAXISLABELS = 40;
        public const int NORMALIZEDAXISLABELS = 41;
        public const int STRINGAXISLABELS = 42;
        public const int ANTENNAAXESLABELS = 43;
        /// <summary>axisLabelsEnds bits: label at the axis minimum, at the intercept, at the maximum.</summary>
        public const int ND_CLIP_TICK = 7;

        public Axis baseAxis;
        public int axisLabelsDir;
        public int axisLabelsEnds = ND_CLIP_TICK;
        public int axisLabelsFormat = ChartSupport.DECIMALFORMAT;
        public int axisLabelsDecimalPos = 1;
        public int overlapLabelMode = 1;
        public Rectangle2D lastLabelBoundingBox = new Rectangle2D();
        public Font defaultChartFont = new Font("Microsoft Sans Serif", 8);

        public AxisLabels()
        {
            textFont = defaultChartFont;
            positionType = PhysicalTransform.DEV_POS;
        }

        public int AxisLabelsDir { get { return axisLabelsDir; } set { axisLabelsDir = value; } }
        public int AxisLabelsFormat { get { return axisLabelsFormat; } set { axisLabelsFormat = value; } }
        public int AxisLabelsTickOffsetX { get; set; } = 2;
        public int AxisLabelsTickOffsetY { get; set; } = 2;

        public void InitAxisLabels(Axis baseaxis)
        {
            SetBaseAxis(baseaxis);
        }

        public virtual void SetBaseAxis(Axis baseaxis)
        {
            baseAxis = baseaxis;
            if (baseaxis == null) return;
            SetChartObjScale(baseaxis.GetChartObjScale());
            baseaxis.SetAxisLabels(this);
        }

        public virtual Axis GetBaseAxis() { return baseAxis; }

        /// <summary>Takes the label decimals from the base axis's tick spacing.</summary>
        public virtual void CalcAutoAxisLabels()
        {
            if (baseAxis != null) SetAxisLabelsDecimalPos(baseAxis.CalcAxisLabelsDecimalPos());
        }

        public virtual void SetAxisLabelsDecimalPos(int decimalpos) { axisLabelsDecimalPos = decimalpos; }

        public virtual ChartLabel GetCompatibleLabel() { return new NumericLabel(); }

        public virtual int GetAxisLabelsFormat(TickMark tickmark) { return axisLabelsFormat; }

        public void SetAxisLabelsFormat(int format) { axisLabelsFormat = format; }

        public void SetAxisLabelsEnds(int ends) { axisLabelsEnds = ends; }

        /// <summary>0 draws every label; any other value skips a label that overlaps the previous one.</summary>
        public void SetOverlapLabelMode(int mode) { overlapLabelMode = mode; }

        /// <summary>Places the label beside the tick, justified away from the axis, and draws it unless it overlaps.</summary>
        public void OutAxisLabel(Graphics g2, ChartLabel label, TickMark tick)
        {
            Axis a = baseAxis;
            if (a == null || chartObjScale == null) return;
            PointF p = a.axisType == ChartConstants.X ? chartObjScale.PhysToDevice(tick.TickLocation, a.axisIntercept)
                : chartObjScale.PhysToDevice(a.axisIntercept, tick.TickLocation);
            bool other = axisLabelsDir == 2;
            float ox = AxisLabelsTickOffsetX, oy = AxisLabelsTickOffsetY;
            if (a.axisType == ChartConstants.X)
            {
                float tickout = a.axisTickDir == 2 && !other || a.axisTickDir == 0 && other ? (float)a.axisMajorTickLength : 0;
                label.SetLocation(p.X, other ? p.Y - oy - tickout : p.Y + oy + tickout, PhysicalTransform.DEV_POS);
                label.xJust = textRotation == 0 ? CENTERJUST : other ? LEFTJUST : RIGHTJUST;
                label.yJust = textRotation == 0 ? (other ? BOTTOMJUST : TOPJUST) : CENTERJUST;
            }
            else
            {
                float tickout = a.axisTickDir == 2 && !other || a.axisTickDir == 0 && other ? (float)a.axisMajorTickLength : 0;
                label.SetLocation(other ? p.X + ox + tickout : p.X - ox - tickout, p.Y, PhysicalTransform.DEV_POS);
                label.xJust = other ? LEFTJUST : RIGHTJUST;
                label.yJust = CENTERJUST;
            }
            label.SetChartObjScale(chartObjScale);
            label.chartObjClipping = 0;
            label.resizeMultiplier = resizeMultiplier;
            label.PreCalcTextBoundingBox(g2);
            Rectangle2D tb = label.GetTextBox();
            if (overlapLabelMode != 0 && tb.IntersectsWith(lastLabelBoundingBox)) return;
            label.Draw(g2);
            lastLabelBoundingBox = (Rectangle2D)tb.Clone();
            boundingBox.AddRectangle(tb.GetRectangleF());
        }

        /// <summary>Sets the label's text for a tick; each labels kind formats its own way.</summary>
        protected virtual void FormatTickLabel(ChartLabel label, TickMark tick, int index)
        {
            label.SetNumericValue(tick.TickLocation);
            label.SetLabelFormat(GetAxisLabelsFormat(tick));
            label.SetDecimalPos(axisLabelsDecimalPos);
        }

        public override void Draw(Graphics g2)
        {
            if (ErrorCheck(0) != 0 || baseAxis == null) return;
            // The labels follow the transform their axis has now (an axis may be given a new one).
            SetChartObjScale(baseAxis.GetChartObjScale());
            PrePlot(g2);
            boundingBox.Reset();
            lastLabelBoundingBox.SetFrame(0, 0, 0, 0);
            ChartLabel label = GetCompatibleLabel();
            label.Copy(this);
            ArrayList ticks = baseAxis.CalcTicks();
            int nth = baseAxis.GetAxisMajorNthTick(), k = 0;
            foreach (TickMark t in ticks)
            {
                if (!t.GetTickLabelFlag()) continue;
                if (k++ % nth != 0) continue;
                FormatTickLabel(label, t, k - 1);
                OutAxisLabel(g2, label, t);
            }
        }

        public override int ErrorCheck(int nerror)
        {
            if (nerror != 0) return nerror;
            return base.ErrorCheck(nerror);
        }

        public void Copy(AxisLabels source)
        {
            if (source == null) return;
            base.Copy(source);
            baseAxis = source.baseAxis;
            axisLabelsDir = source.axisLabelsDir;
            axisLabelsEnds = source.axisLabelsEnds;
            axisLabelsFormat = source.axisLabelsFormat;
            axisLabelsDecimalPos = source.axisLabelsDecimalPos;
            overlapLabelMode = source.overlapLabelMode;
            AxisLabelsTickOffsetX = source.AxisLabelsTickOffsetX;
            AxisLabelsTickOffsetY = source.AxisLabelsTickOffsetY;
        }

        public override object Clone()
        {
            AxisLabels a = (AxisLabels)base.Clone();
            a.lastLabelBoundingBox = new Rectangle2D();
            return a;
        }
    }

    /// <summary>Numbers at the ticks, in the labels' format and decimals.</summary>
    public class NumericAxisLabels : AxisLabels
    {
        public NumericAxisLabels() { }

        public NumericAxisLabels(Axis baseaxis)
        {
            InitAxisLabels(baseaxis);
            CalcAutoAxisLabels();
        }

        public int AxisLabelsDecimalPos
        {
            get { return axisLabelsDecimalPos; }
            set { axisLabelsDecimalPos = value; }
        }

        public void FormatAxisLabel(NumericLabel label, TickMark tick)
        {
            label.SetNumericFormat(GetAxisLabelsFormat(tick));
            label.SetNumericValue(tick.TickLocation);
            label.SetDecimalPos(axisLabelsDecimalPos);
        }

        public void OutAxisLabel(Graphics g2, NumericLabel label, TickMark tick)
        {
            base.OutAxisLabel(g2, label, tick);
        }
    }

    /// <summary>Strings at the labelled ticks: the k-th labelled tick shows the k-th string.</summary>
    public class StringAxisLabels : AxisLabels
    {
        public const int SHOW_ALL = 0;
        public const int ROTATIONS_ALLOWED = 1;

        public string[] axisLabelsStrings = new string[0];

        public StringAxisLabels() { }

        public StringAxisLabels(Axis baseaxis)
        {
            InitAxisLabels(baseaxis);
            CalcAutoAxisLabels();
        }

        public void SetAxisLabelsStrings(string[] strings, int count)
        {
            count = Math.Max(0, Math.Min(count, strings == null ? 0 : strings.Length));
            axisLabelsStrings = new string[count];
            if (count > 0) Array.Copy(strings, axisLabelsStrings, count);
        }

        public override ChartLabel GetCompatibleLabel() { return new ChartLabel(); }

        public void FormatAxisLabel(ChartLabel label, int index)
        {
            label.SetTextString(index >= 0 && index < axisLabelsStrings.Length ? axisLabelsStrings[index] : "");
        }

        protected override void FormatTickLabel(ChartLabel label, TickMark tick, int index)
        {
            FormatAxisLabel(label, index);
        }

        public override void CalcAutoAxisLabels() { }
    }

    /// <summary>Calendar times at the ticks of a time axis.</summary>
    public class TimeAxisLabels : AxisLabels
    {
        public string CustomTimeFormatString { get; set; } = "";
        public int TimeFormat { get; set; }

        public TimeAxisLabels() { }

        public override ChartLabel GetCompatibleLabel() { return new TimeLabel(TimeFormat); }

        protected override void FormatTickLabel(ChartLabel label, TickMark tick, int index)
        {
            TimeLabel t = (TimeLabel)label;
            t.TimeValue = new ChartCalendar(tick.TickLocation);
            if (CustomTimeFormatString.Length > 0)
            {
                t.TimeFormat = TimeLabel.CUSTOM_FORMAT;
                t.SetCustomTimeFormatString(CustomTimeFormatString);
            }
            else if (TimeFormat == 0 && baseAxis != null)
                t.TimeFormat = baseAxis.axisTickSpace < 86400000 ? 5 : 1;
        }

        public override void CalcAutoAxisLabels() { }
    }
}

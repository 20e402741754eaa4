// Stands in for the outside 2-D chart engine that SelroVo and JalleRio.UI draw their charts with
// (no registry serves it): the object bases (ChartObj, GraphObj), the view that holds and paints
// chart objects (ChartView), and the frame objects - backgrounds, grids, symbols, shapes, images,
// legends - plus rendering a view into a bitmap. Written from the callers in SelroVo and JalleRio.UI.
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

namespace SelroVo
{
    /// <summary>Root of the chart objects: type tag, error check, copy/clone, shared constants.</summary>
    public class ChartObj : ICloneable
    {
        /// <summary>Marks a value that is missing; plots and auto-scaling skip it.</summary>
        public const double rBadDataValue = double.MaxValue;
        public const double MIN_LOG_VALUE = 1.0e-20;
        public const int MARKER = 1000;

        public const int ERROR_NONE = 0;
        public const int ERROR_NULL_PROCESSVAR = 1;
        public const int ERROR_FILEREAD = 2;
        public const int ERROR_NULL_SCALE = 3;
        public const int ERROR_SCALE = 4;
        public const int ERROR_NULL_DATASET = 5;

        /// <summary>Text justification: x LEFT/CENTER/RIGHT and y BOTTOM/CENTER/TOP.</summary>
        public const int LEFTJUST = 0;
        public const int CENTERJUST = 1;
        public const int RIGHTJUST = 2;
        public const int BOTTOMJUST = 0;
        public const int TOPJUST = 2;
        public const int JUSTIFY_MIN = 0;
        public const int JUSTIFY_CENTER = 1;
        public const int JUSTIFY_MAX = 2;

        public const int PHYS_POS = PhysicalTransform.PHYS_POS;
        public const int Rotation90 = 90;

        /// <summary>Alarm transitions of a control limit between two samples.</summary>
        public const int ALARM_NOTATION_NO_CHANGE = 0;
        public const int ALARM_NOTATION_LO_ALARM = 1;
        public const int ALARM_NOTATION_LO_CONTINUING = 2;
        public const int ALARM_NOTATION_LO_CLEAR = 3;
        public const int ALARM_NOTATION_HI_ALARM = 4;
        public const int ALARM_NOTATION_HI_CONTINUING = 5;
        public const int ALARM_NOTATION_HI_CLEAR = 6;

        public enum jJustTypes
        {
            jLeft = LEFTJUST,
            jCenter = CENTERJUST,
            jRight = RIGHTJUST
        }

        public enum NumberFormats
        {
            Decimal = ChartSupport.DECIMALFORMAT,
            StandardNotation = ChartSupport.NUMBERFORMAT,
            Scientific = ChartSupport.SCIENTIFICFORMAT,
            Percent = ChartSupport.PERCENTFORMAT
        }

        public int chartObjType;

        public int ChartObjType
        {
            get { return chartObjType; }
            set { chartObjType = value; }
        }

        public int GetChartObjType() { return chartObjType; }

        /// <summary>Returns nerror, or a code of this object's own first problem; 0 means drawable.</summary>
        public virtual int ErrorCheck(int nerror)
        {
            return nerror;
        }

        public void Copy(ChartObj source)
        {
            if (source != null) chartObjType = source.chartObjType;
        }

        public virtual object Clone()
        {
            return MemberwiseClone();
        }

        /// <summary>A darker shade of c (for the sides of 3-D bars).</summary>
        public static Color shadeColor(Color c)
        {
            return Color.FromArgb(c.A, (int)(c.R * 0.7), (int)(c.G * 0.7), (int)(c.B * 0.7));
        }
    }

    /// <summary>
    /// A drawable chart object: its transform (chartObjScale), attributes, location and position
    /// kind, enable state, clipping, z-order and the device path it built on its last draw.
    /// </summary>
    public class GraphObj : ChartObj
    {
        public const int ANNOTATE_CIRCLE = 0;
        public const int ANNOTATE_RADIUS = 1;

        public enum MarkerSymbolType
        {
            MARKER_NULL = ChartSymbol.NOSYMBOL,
            MARKER_SQUARE = ChartSymbol.SQUARE,
            MARKER_TRIANGLE = ChartSymbol.TRIANGLE,
            MARKER_DIAMOND = ChartSymbol.DIAMOND,
            MARKER_CROSS = ChartSymbol.CROSS,
            MARKER_PLUS = ChartSymbol.PLUS,
            MARKER_CIRCLE = ChartSymbol.CIRCLE
        }

        public PhysicalCoordinates chartObjScale;
        public ChartAttribute chartObjAttributes = new ChartAttribute();
        public Point2D location = new Point2D();
        public int positionType = PhysicalTransform.PHYS_POS;
        public int moveableType;
        public int chartObjClipping;
        public int chartObjEnable = 1;
        // Paths are added to it only when they hold points: libgdiplus (Mono) crashes adding an empty path.
        public GraphicsPath thePath = new GraphicsPath();
        public GraphicsPath boundingBox = new GraphicsPath();
        public double resizeMultiplier = 1.0;
        public ChartView chartObjComponent;
        /// <summary>The device rectangle of the view the object was last drawn in.</summary>
        public RectangleF viewBounds = new RectangleF(0, 0, 640, 480);

        /// <summary>Drawing depth: the view draws larger values first (further back); equal values in the order added.</summary>
        public int ZOrder { get; set; } = 5;

        public PhysicalCoordinates ChartObjScale
        {
            get { return chartObjScale; }
            set { chartObjScale = value; }
        }

        public void SetChartObjScale(PhysicalCoordinates scale) { chartObjScale = scale; }

        public PhysicalCoordinates GetChartObjScale() { return chartObjScale; }

        public ChartAttribute ChartObjAttributes
        {
            get { return chartObjAttributes; }
            set { chartObjAttributes = value; }
        }

        public virtual void SetChartObjAttributes(ChartAttribute attr)
        {
            if (attr != null) chartObjAttributes = (ChartAttribute)attr.Clone();
        }

        public ChartAttribute GetChartObjAttributes() { return chartObjAttributes; }

        public Color LineColor
        {
            get { return chartObjAttributes.PrimaryColor; }
            set { chartObjAttributes.PrimaryColor = value; }
        }

        public DashStyle LineStyle
        {
            get { return chartObjAttributes.LineStyle; }
            set { chartObjAttributes.LineStyle = value; }
        }

        public double LineWidth
        {
            get { return chartObjAttributes.LineWidth; }
            set { chartObjAttributes.LineWidth = value; }
        }

        public Color FillColor
        {
            get { return chartObjAttributes.FillColor; }
            set { chartObjAttributes.SetFillColor(value); }
        }

        public virtual void SetColor(Color c) { chartObjAttributes.SetColor(c); }

        public Color GetColor() { return chartObjAttributes.PrimaryColor; }

        public void SetLineWidth(double w) { chartObjAttributes.LineWidth = w; }

        public void SetLineStyle(DashStyle s) { chartObjAttributes.LineStyle = s; }

        public void SetLocation(double x, double y)
        {
            location.SetLocation(x, y);
        }

        public void SetLocation(double x, double y, int postype)
        {
            location.SetLocation(x, y);
            positionType = postype;
        }

        /// <summary>Moves the location by (dx, dy) in its own position units.</summary>
        public void MoveRel(double dx, double dy)
        {
            location.SetLocation(location.X + dx, location.Y + dy);
        }

        public int PositionType
        {
            get { return positionType; }
            set { positionType = value; }
        }

        public int GetPositionType() { return positionType; }

        public int MoveableType
        {
            get { return moveableType; }
            set { moveableType = value; }
        }

        public int GetMoveableType() { return moveableType; }

        public int ChartObjClipping
        {
            get { return chartObjClipping; }
            set { chartObjClipping = value; }
        }

        public void SetChartObjClipping(int c) { chartObjClipping = c; }

        /// <summary>1 draws the object; any other value hides it.</summary>
        public int ChartObjEnable
        {
            get { return chartObjEnable; }
            set { chartObjEnable = value; }
        }

        public void SetChartObjEnable(int e) { chartObjEnable = e; }

        public int GetChartObjEnable() { return chartObjEnable; }

        public GraphicsPath ThePath
        {
            get { return thePath; }
            set { thePath = value; }
        }

        public ChartView ChartObjComponent
        {
            get { return chartObjComponent; }
            set { chartObjComponent = value; }
        }

        public double ResizeMultiplier
        {
            get { return resizeMultiplier; }
            set { resizeMultiplier = value; }
        }

        public void SetResizeMultiplier(double m) { resizeMultiplier = m; }

        public double GetResizeMultiplier() { return resizeMultiplier; }

        /// <summary>The device rectangle around what the object drew last.</summary>
        public Rectangle2D GetBoundingBox()
        {
            RectangleF r = boundingBox.PointCount > 0 ? boundingBox.GetBounds() : thePath != null && thePath.PointCount > 0 ? thePath.GetBounds() : RectangleF.Empty;
            return new Rectangle2D(r.X, r.Y, r.Width, r.Height);
        }

        public Rectangle2D BoundingBoxRect { get { return GetBoundingBox(); } }

        /// <summary>Starts a draw: a fresh device path, and the object's attributes and clipping on its transform.</summary>
        public void PrePlot(Graphics g2)
        {
            thePath = new GraphicsPath();
            if (chartObjScale != null)
            {
                chartObjScale.ChartTransform(g2);
                chartObjScale.SetCurrentAttributes(chartObjAttributes);
                chartObjScale.SetClippingArea(chartObjClipping);
            }
        }

        public virtual void Draw(Graphics g2) { }

        /// <summary>The location in device pixels (normalized view positions use the view when there is no transform).</summary>
        public PointF GetDeviceLocation()
        {
            if (chartObjScale != null) return chartObjScale.ToDevicePoint(location.X, location.Y, positionType);
            if (positionType == PhysicalTransform.NORM_GRAPH_POS)
                return new PointF(viewBounds.X + (float)location.X * viewBounds.Width, viewBounds.Y + (float)location.Y * viewBounds.Height);
            return new PointF((float)location.X, (float)location.Y);
        }

        /// <summary>True when the device point lies inside (or within 3 pixels of) what the object drew.</summary>
        public bool DefaultCheckIntersection(Point2D testpoint, NearestPointData np)
        {
            Rectangle2D r = GetBoundingBox();
            bool hit = r.Width + r.Height > 0 && testpoint.X >= r.X - 3 && testpoint.X <= r.X + r.Width + 3
                && testpoint.Y >= r.Y - 3 && testpoint.Y <= r.Y + r.Height + 3;
            if (hit && np != null)
            {
                np.nearestPointValid = true;
                np.nearestPoint.SetLocation(location);
                np.actualPoint.SetLocation(testpoint);
                np.nearestPointMinDistance = 0;
            }
            return hit;
        }

        public virtual bool CheckIntersection(Point2D testpoint, NearestPointData np)
        {
            return DefaultCheckIntersection(testpoint, np);
        }

        public override int ErrorCheck(int nerror)
        {
            if (nerror != 0) return nerror;
            return base.ErrorCheck(nerror);
        }

        public void Copy(GraphObj source)
        {
            if (source == null) return;
            base.Copy(source);
            chartObjScale = source.chartObjScale;
            chartObjAttributes = (ChartAttribute)source.chartObjAttributes.Clone();
            location = (Point2D)source.location.Clone();
            positionType = source.positionType;
            moveableType = source.moveableType;
            chartObjClipping = source.chartObjClipping;
            chartObjEnable = source.chartObjEnable;
            resizeMultiplier = source.resizeMultiplier;
            chartObjComponent = source.chartObjComponent;
            ZOrder = source.ZOrder;
        }

        public override object Clone()
        {
            GraphObj g = (GraphObj)MemberwiseClone();
            g.chartObjAttributes = (ChartAttribute)chartObjAttributes.Clone();
            g.location = (Point2D)location.Clone();
            g.thePath = new GraphicsPath();
            g.boundingBox = new GraphicsPath();
            return g;
        }
    }

    /// <summary>
    /// A WinForms control that holds chart objects and paints them in z-order. The pre and post
    /// lists hold objects the charts add to the main list before and after their own when they
    /// build. Mouse events go to its mouse listeners. It also keeps the extra lines and the
    /// statistics list printed with it.
    /// </summary>
    public class ChartView : UserControl
    {
        public const int SECONDS_PER_MINUTE = 60;

        public ArrayList chartObjectsArrayList = new ArrayList();
        public ArrayList preChartObjectsArrayList = new ArrayList();
        public ArrayList postChartObjectsArrayList = new ArrayList();
        public ArrayList addTextList = new ArrayList();
        public MultiMouseListener mouseListeners = new MultiMouseListener();
        /// <summary>The one listener SetCurrentMouseListener sets; it gets the events before the added listeners.</summary>
        public MouseListener currentMouseListener;
        public Size preferredSize = new Size(1000, 645);
        public Size minimumSize = new Size(10, 10);
        public double resizeMultiplier = 1.0;
        public int resizeMode;
        public bool giveOOMMsg = true;
        public int printIndex;
        public int extraIndex;
        public Font extraArrayFont = new Font("Microsoft Sans Serif", 8);
        public StatisticsList slPSAC;

        public ArrayList addTextObjectsArrayList = new ArrayList();
        private readonly ArrayList suspendedListeners = new ArrayList();

        public ChartView()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
        }

        /// <summary>A view placed at positionRect inside parent.</summary>
        public ChartView(Rectangle positionRect, Control parent) : this()
        {
            Bounds = positionRect;
            if (parent != null) parent.Controls.Add(this);
        }

        public ChartView(Rectangle positionRect, Form parent) : this(positionRect, (Control)parent) { }

        /// <summary>Name of the user text object last picked for editing.</summary>
        public string AddTextName { get; set; } = "";

        /// <summary>The user-added text and shape objects (drawn after the other objects).</summary>
        public ArrayList GetAddTextObjectsArrayList() { return addTextObjectsArrayList; }

        public ArrayList GetChartObjectsArrayList() { return chartObjectsArrayList; }

        /// <summary>The view caches no drawing between paints, so there is nothing to drop here.</summary>
        public void ResetPreviousChartObjectList() { }

        /// <summary>Disables every mouse listener but keep, until TurnOnAllListners.</summary>
        public void TurnOffOtherListners(MouseListener keep)
        {
            ArrayList all = new ArrayList(mouseListeners.mouseListeners) { currentMouseListener };
            foreach (MouseListener ml in all)
            {
                if (ml == null || ml == keep || !ml.enabled) continue;
                ml.enabled = false;
                suspendedListeners.Add(ml);
            }
        }

        public void TurnOnAllListners()
        {
            foreach (MouseListener ml in suspendedListeners) ml.enabled = true;
            suspendedListeners.Clear();
        }

        public SmoothingMode SmoothingMode { get; set; } = SmoothingMode.AntiAlias;

        /// <summary>An image some charts draw behind their objects.</summary>
        public Image ChartBackground { get; set; }

        /// <summary>Extra text lines printed after the chart, with their colours.</summary>
        public StringArray ExtraArray { get; set; } = new StringArray();

        public ArrayList ExtraArrayColor { get; set; } = new ArrayList();

        /// <summary>The statistics list printed after the chart.</summary>
        public StatisticsList StatListPSAC
        {
            get { return slPSAC; }
            set { slPSAC = value; }
        }

        public ArrayList AddTextList { get { return addTextList; } }

        public void ResetAddTextObjectList()
        {
            addTextObjectsArrayList.Clear();
        }

        public bool GiveOOMMsg
        {
            get { return giveOOMMsg; }
            set { giveOOMMsg = value; }
        }

        /// <summary>The size the chart is laid out for; fonts scale from it in resize mode 1.</summary>
        public new Size PreferredSize
        {
            get { return preferredSize; }
            set { preferredSize = value; }
        }

        public void SetMinimumSize(Size s) { minimumSize = s; }

        public bool IsDesignMode
        {
            get { return DesignMode || LicenseManager.UsageMode == LicenseUsageMode.Designtime; }
        }

        /// <summary>0: objects keep their sizes; 1: text and marker sizes follow the view size.</summary>
        public void SetResizeMode(int mode)
        {
            resizeMode = mode;
        }

        public MultiMouseListener MouseListeners { get { return mouseListeners; } }

        public int AddChartObject(GraphObj obj)
        {
            if (obj == null) return -1;
            obj.chartObjComponent = this;
            return chartObjectsArrayList.Add(obj);
        }

        public int AddPreChartObject(GraphObj obj)
        {
            if (obj == null) return -1;
            obj.chartObjComponent = this;
            return preChartObjectsArrayList.Add(obj);
        }

        public int AddPostChartObject(GraphObj obj)
        {
            if (obj == null) return -1;
            obj.chartObjComponent = this;
            return postChartObjectsArrayList.Add(obj);
        }

        public void ResetChartObjectList()
        {
            chartObjectsArrayList.Clear();
        }

        public void AddMouseListener(MouseListener ml)
        {
            if (ml == null) return;
            ml.chartObjComponent = ml.chartObjComponent ?? this;
            mouseListeners.AddMouseListener(ml);
        }

        /// <summary>Makes ml the current mouse listener, replacing the previous one (null leaves none); the added listeners stay.</summary>
        public void SetCurrentMouseListener(MouseListener ml)
        {
            if (ml != null) ml.chartObjComponent = ml.chartObjComponent ?? this;
            currentMouseListener = ml;
        }

        public void ResetMouseListeners()
        {
            currentMouseListener = null;
            mouseListeners.ResetArrayList();
        }

        public void UpdateDraw()
        {
            Invalidate();
        }

        public void Copy(ChartView source)
        {
            if (source == null) return;
            ChartBackground = source.ChartBackground;
            SmoothingMode = source.SmoothingMode;
            preferredSize = source.preferredSize;
            minimumSize = source.minimumSize;
            resizeMode = source.resizeMode;
            giveOOMMsg = source.giveOOMMsg;
            extraArrayFont = source.extraArrayFont;
        }

        /// <summary>The chart objects of list, deepest (largest ZOrder) first; ties keep their order.</summary>
        private static GraphObj[] InZOrder(ArrayList list)
        {
            ArrayList objs = new ArrayList();
            foreach (object o in list)
                if (o is GraphObj) objs.Add(o);
            GraphObj[] a = (GraphObj[])objs.ToArray(typeof(GraphObj));
            int[] idx = new int[a.Length];
            for (int i = 0; i < idx.Length; i++) idx[i] = i;
            Array.Sort(idx, (p, q) => a[p].ZOrder != a[q].ZOrder ? a[q].ZOrder.CompareTo(a[p].ZOrder) : p.CompareTo(q));
            GraphObj[] result = new GraphObj[a.Length];
            for (int i = 0; i < a.Length; i++) result[i] = a[idx[i]];
            return result;
        }

        private void DrawList(Graphics g, ArrayList list, RectangleF bounds)
        {
            foreach (GraphObj obj in InZOrder(list))
            {
                if (obj.chartObjScale != null) obj.chartObjScale.SetDeviceRect(bounds);
                obj.viewBounds = bounds;
                if (resizeMode == 1) obj.resizeMultiplier = resizeMultiplier;
                if (obj.chartObjEnable != 1) continue;
                obj.Draw(g);
            }
        }

        /// <summary>Draws every enabled object onto g, mapped onto bounds.</summary>
        public void DrawAll(Graphics g, RectangleF bounds)
        {
            if (resizeMode == 1 && preferredSize.Width > 0 && preferredSize.Height > 0)
                resizeMultiplier = Math.Min(bounds.Width / preferredSize.Width, bounds.Height / preferredSize.Height);
            else
                resizeMultiplier = 1.0;
            g.SmoothingMode = SmoothingMode;
            DrawList(g, chartObjectsArrayList, bounds);
            DrawList(g, addTextObjectsArrayList, bounds);
        }

        /// <summary>Draws the chart onto g over the whole client area.</summary>
        public virtual void Draw(Graphics g)
        {
            DrawAll(g, new RectangleF(0, 0, Math.Max(ClientSize.Width, 1), Math.Max(ClientSize.Height, 1)));
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Draw(e.Graphics);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (currentMouseListener != null) currentMouseListener.OnMouseDown(e);
            mouseListeners.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (currentMouseListener != null) currentMouseListener.OnMouseMove(e);
            mouseListeners.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (currentMouseListener != null) currentMouseListener.OnMouseUp(e);
            mouseListeners.OnMouseUp(e);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (currentMouseListener != null) currentMouseListener.OnClick(e);
            mouseListeners.OnClick(e);
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            if (currentMouseListener != null) currentMouseListener.OnDoubleClick(e);
            mouseListeners.OnDoubleClick(e);
        }

        /// <summary>The chart drawn into a new bitmap of the client size.</summary>
        public Bitmap RenderToBitmap()
        {
            Size s = ClientSize.Width > 1 && ClientSize.Height > 1 ? ClientSize : preferredSize;
            int w = Math.Max(s.Width, 1), h = Math.Max(s.Height, 1);
            Bitmap bmp = new Bitmap(w, h);
            using (Graphics g = Graphics.FromImage(bmp))
            {
                g.Clear(BackColor);
                if (s == ClientSize) Draw(g);
                else DrawAll(g, new RectangleF(0, 0, w, h));
            }
            return bmp;
        }

        /// <summary>
        /// Prints one page: the chart (on the first page) scaled into the margins, then the extra
        /// lines and the statistics list rows that fit; printIndex/extraIndex carry on across pages.
        /// </summary>
        public void PrintPage(PrintPageEventArgs ev)
        {
            Rectangle m = ev.MarginBounds;
            float top = m.Top;
            if (printIndex == 0 && extraIndex == 0)
            {
                float sx = m.Width / (float)Math.Max(ClientSize.Width, 1), sy = m.Height / (float)Math.Max(ClientSize.Height, 1);
                float s = Math.Min(sx, sy);
                float w = ClientSize.Width * s, h = ClientSize.Height * s;
                GraphicsState st = ev.Graphics.Save();
                ev.Graphics.TranslateTransform(m.Left, m.Top);
                ev.Graphics.ScaleTransform(s, s);
                DrawAll(ev.Graphics, new RectangleF(0, 0, Math.Max(ClientSize.Width, 1), Math.Max(ClientSize.Height, 1)));
                ev.Graphics.Restore(st);
                top += h + extraArrayFont.GetHeight(ev.Graphics);
            }
            float lh = extraArrayFont.GetHeight(ev.Graphics);
            while (extraIndex < ExtraArray.Length)
            {
                if (top + lh > m.Bottom)
                {
                    ev.HasMorePages = true;
                    return;
                }
                Color c = extraIndex < ExtraArrayColor.Count && ExtraArrayColor[extraIndex] is Color ? (Color)ExtraArrayColor[extraIndex] : Color.Black;
                using (Brush b = new SolidBrush(c)) ev.Graphics.DrawString(ExtraArray[extraIndex], extraArrayFont, b, m.Left, top);
                top += lh;
                extraIndex++;
            }
            if (slPSAC != null)
            {
                ListView lv = slPSAC.StatsListView;
                Font f = lv.Font;
                float fh = f.GetHeight(ev.Graphics);
                while (printIndex < lv.Items.Count)
                {
                    if (top + fh > m.Bottom)
                    {
                        ev.HasMorePages = true;
                        return;
                    }
                    ev.Graphics.DrawString(slPSAC.RowText(lv.Items[printIndex]), f, Brushes.Black, m.Left, top);
                    top += fh;
                    printIndex++;
                }
            }
            ev.HasMorePages = false;
        }
    }

    /// <summary>Fills the whole view (type 0) or the plot area (type 1) with a colour.</summary>
    public class Background : GraphObj
    {
        public enum BackgroundType
        {
            BKG_GRAPH = 0,
            BKG_PLOT = 1
        }

        public int backgroundType;

        /// <summary>Draws the plot area's outline too.</summary>
        public bool EnableBorder { get; set; }

        public Background()
        {
            chartObjAttributes.FillFlag = true;
            ZOrder = 13;
        }

        public Background(PhysicalCoordinates transform, int bgtype, Color color) : this()
        {
            InitBackground(transform, bgtype, color);
        }

        public void InitBackground(PhysicalCoordinates transform, int bgtype, Color color)
        {
            SetChartObjScale(transform);
            backgroundType = bgtype;
            chartObjAttributes.SetFillColor(color);
            chartObjAttributes.PrimaryColor = Color.Black;
            chartObjAttributes.FillFlag = true;
            ZOrder = bgtype == (int)BackgroundType.BKG_GRAPH ? 13 : 12;
        }

        public override void Draw(Graphics g2)
        {
            if (chartObjScale == null) return;
            PrePlot(g2);
            Rectangle2D r = backgroundType == (int)BackgroundType.BKG_GRAPH ? chartObjScale.GetGraphRect() : chartObjScale.GetPlotRect();
            thePath.AddRectangle(r.GetRectangleF());
            g2.FillPath(chartObjAttributes.CurrentBrush, thePath);
            if (EnableBorder)
                using (Pen p = chartObjAttributes.GetCurrentPen()) g2.DrawRectangle(p, (float)r.X, (float)r.Y, (float)r.Width, (float)r.Height);
        }
    }

    /// <summary>Grid lines across the plot area at the ticks of an axis.</summary>
    public class Grid : GraphObj
    {
        public const int X_SIDE = 0;
        public const int Y_SIDE = 1;

        public enum GridType
        {
            X_GRID = 0,
            Y_GRID = 1
        }

        /// <summary>Which ticks carry lines: major, minor, or both.</summary>
        public enum GridOrient
        {
            GRID_MAJOR = 0,
            GRID_MINOR = 1,
            GRID_DRAW_IN_OUT = 2
        }

        public Axis xAxis;
        public Axis yAxis;
        public int gridAxis;
        public int gridTicks;

        public Grid()
        {
            chartObjAttributes = new ChartAttribute(Color.LightGray, 1, DashStyle.Solid);
            chartObjClipping = 2;
            ZOrder = 9;
        }

        /// <summary>gridaxis 0: lines at the x axis ticks (vertical), 1: at the y axis ticks.</summary>
        public Grid(Axis xaxis, Axis yaxis, int gridaxis, int gridticks) : this()
        {
            InitGrid(xaxis, yaxis, gridaxis, gridticks);
        }

        public void InitGrid(Axis xaxis, Axis yaxis, int gridaxis, int gridticks)
        {
            xAxis = xaxis;
            yAxis = yaxis;
            gridAxis = gridaxis;
            gridTicks = gridticks;
            Axis a = gridaxis == X_SIDE ? xaxis : yaxis;
            if (a != null) SetChartObjScale(a.GetChartObjScale());
        }

        public override void Draw(Graphics g2)
        {
            Axis a = gridAxis == X_SIDE ? xAxis : yAxis;
            if (a == null || chartObjScale == null) return;
            PrePlot(g2);
            Rectangle2D plot = chartObjScale.GetPlotRect();
            foreach (TickMark t in a.CalcTicks())
            {
                bool major = t.TickType == ChartConstants.Y_MAJOR_TICK;
                if (gridTicks == (int)GridOrient.GRID_MAJOR && !major) continue;
                if (gridTicks == (int)GridOrient.GRID_MINOR && major) continue;
                PointF p = chartObjScale.PhysToDevice(a.axisType == ChartConstants.X ? t.TickLocation : chartObjScale.ScaleStartX,
                    a.axisType == ChartConstants.X ? chartObjScale.ScaleStartY : t.TickLocation);
                thePath.StartFigure();
                if (a.axisType == ChartConstants.X) thePath.AddLine(p.X, (float)plot.Y, p.X, (float)(plot.Y + plot.Height));
                else thePath.AddLine((float)plot.X, p.Y, (float)(plot.X + plot.Width), p.Y);
            }
            using (Pen pen = chartObjAttributes.GetCurrentPen()) chartObjScale.DrawPath(g2, pen, thePath);
        }
    }

    /// <summary>A marker symbol at a location.</summary>
    public class ChartSymbol : GraphObj
    {
        // The numbers of the product's marker types (JalleRio.UI ChartSymbolListBox): -1 none, 0 plus,
        // 1 cross, each outline shape followed by its solid one, then star, line and the bars.
        public const int NOSYMBOL = -1;
        public const int PLUS = 0;
        public const int CROSS = 1;
        public const int TRIANGLE = 2;
        public const int TRIANGLE_DOWN = 4;
        public const int SQUARE = 6;
        /// <summary>A filled box, used for legend entries of bars.</summary>
        public const int BOX = 7;
        public const int DIAMOND = 8;
        public const int CIRCLE = 12;
        public const int STAR = 14;
        public const int HBAR = 16;
        public const int VBAR = 17;

        public int symbolNumber;

        public ChartSymbol()
        {
            chartObjClipping = 2;
        }

        public ChartSymbol(PhysicalCoordinates transform, int symbol, ChartAttribute attrib) : this()
        {
            SetChartObjScale(transform);
            symbolNumber = symbol;
            if (attrib != null) chartObjAttributes = (ChartAttribute)attrib.Clone();
        }

        public int SymbolNumber
        {
            get { return symbolNumber; }
            set { symbolNumber = value; }
        }

        public void SetSymbolNumber(int symbol) { symbolNumber = symbol; }

        public void SetSymbolSize(double size) { chartObjAttributes.SymbolSize = size; }

        /// <summary>The outline of a symbol, centred on (0, 0), in pixels.</summary>
        public GraphicsPath CalcSymbolShape(int symbol)
        {
            float s = (float)(chartObjAttributes.SymbolSize * resizeMultiplier) / 2f;
            if (s <= 0) s = 3;
            GraphicsPath p = new GraphicsPath();
            switch (symbol)
            {
                case SQUARE:
                case BOX:
                    p.AddRectangle(new RectangleF(-s, -s, 2 * s, 2 * s));
                    break;
                case 10:
                    p.AddRectangle(new RectangleF(-s, -s, 2 * s, 2 * s));
                    goto case CROSS;
                case TRIANGLE:
                case TRIANGLE + 1:
                    p.AddPolygon(new[] { new PointF(0, -s), new PointF(s, s), new PointF(-s, s) });
                    break;
                case TRIANGLE_DOWN:
                case TRIANGLE_DOWN + 1:
                    p.AddPolygon(new[] { new PointF(0, s), new PointF(s, -s), new PointF(-s, -s) });
                    break;
                case DIAMOND:
                case DIAMOND + 1:
                case 11:
                    p.AddPolygon(new[] { new PointF(0, -s), new PointF(s, 0), new PointF(0, s), new PointF(-s, 0) });
                    if (symbol == 11) goto case PLUS;
                    break;
                case CROSS:
                    p.StartFigure();
                    p.AddLine(-s, -s, s, s);
                    p.StartFigure();
                    p.AddLine(-s, s, s, -s);
                    break;
                case PLUS:
                    p.StartFigure();
                    p.AddLine(-s, 0, s, 0);
                    p.StartFigure();
                    p.AddLine(0, -s, 0, s);
                    break;
                case CIRCLE:
                case CIRCLE + 1:
                    p.AddEllipse(-s, -s, 2 * s, 2 * s);
                    break;
                case 15:
                    p.AddLine(-s, 0, s, 0);
                    break;
                case HBAR:
                    p.AddRectangle(new RectangleF(-s, -s / 3, 2 * s, 2 * s / 3));
                    break;
                case VBAR:
                    p.AddRectangle(new RectangleF(-s / 3, -s, 2 * s / 3, 2 * s));
                    break;
                case STAR:
                    PointF[] pts = new PointF[10];
                    for (int i = 0; i < 10; i++)
                    {
                        double a = Math.PI / 2 + i * Math.PI / 5;
                        float r = i % 2 == 0 ? s : s / 2;
                        pts[i] = new PointF((float)(r * Math.Cos(a)), (float)(-r * Math.Sin(a)));
                    }
                    p.AddPolygon(pts);
                    break;
            }
            return p;
        }

        /// <summary>Draws the symbol centred on the device point p.</summary>
        public void DrawAt(Graphics g2, PointF p)
        {
            using (GraphicsPath shape = CalcSymbolShape(symbolNumber))
            {
                if (shape.PointCount == 0) return;
                using (Matrix m = new Matrix())
                {
                    m.Translate(p.X, p.Y);
                    shape.Transform(m);
                }
                if (shape.PointCount > 0) thePath.AddPath(shape, false);
                // The solid kinds (3, 5, 7, 9, 13) and the bars are always filled.
                bool filled = (symbolNumber % 2 == 1 && symbolNumber > 2 && symbolNumber < 14 && symbolNumber != 11) || symbolNumber >= HBAR || chartObjAttributes.FillFlag;
                if (filled && symbolNumber > CROSS && symbolNumber != 15) g2.FillPath(chartObjAttributes.CurrentBrush, shape);
                using (Pen pen = new Pen(chartObjAttributes.PrimaryColor, 1f)) g2.DrawPath(pen, shape);
            }
        }

        public override void Draw(Graphics g2)
        {
            if (chartObjEnable != 1) return;
            PrePlot(g2);
            DrawAt(g2, GetDeviceLocation());
        }
    }

    /// <summary>A GraphicsPath drawn at a location, optionally rotated, with the object's attributes.</summary>
    public class ChartShape : GraphObj
    {
        public GraphicsPath shapeObj = new GraphicsPath();
        public int shapePositionType = PhysicalTransform.DEV_POS;
        public double shapeRotation;

        public ChartShape() { }

        /// <summary>shape in shapepostype units, placed at (x, y) of kind postype.</summary>
        public ChartShape(PhysicalCoordinates transform, GraphicsPath shape, int shapepostype, double x, double y, int postype, int rotation)
        {
            SetChartObjScale(transform);
            shapeObj = shape;
            shapePositionType = shapepostype;
            SetLocation(x, y, postype);
            shapeRotation = rotation;
        }

        public void SetShapeObj(GraphicsPath shape) { shapeObj = shape; }

        public void SetShapeRotation(double degrees) { shapeRotation = degrees; }

        public override void Draw(Graphics g2)
        {
            if (shapeObj == null || chartObjScale == null) return;
            PrePlot(g2);
            GraphicsPath p = (GraphicsPath)shapeObj.Clone();
            if (shapePositionType != PhysicalTransform.DEV_POS && p.PointCount > 0)
            {
                PointF[] pts = p.PathPoints;
                for (int i = 0; i < pts.Length; i++) pts[i] = chartObjScale.ToDevicePoint(pts[i].X, pts[i].Y, shapePositionType);
                p = new GraphicsPath(pts, p.PathTypes);
            }
            using (Matrix m = new Matrix())
            {
                PointF loc = GetDeviceLocation();
                if (shapePositionType == PhysicalTransform.DEV_POS) m.Translate(loc.X, loc.Y);
                if (shapeRotation != 0) m.Rotate((float)shapeRotation);
                p.Transform(m);
            }
            thePath = p;
            chartObjScale.DrawFillPath(g2, p);
        }
    }

    /// <summary>An image placed at a location, natural size, stretched, or scaled to a height.</summary>
    public class ChartImage : GraphObj
    {
        public const int REC_JUSTIFY_BOTTOM_LEFT = PhysicalTransform.NORM_GRAPH_POS;
        public const int BACKGROUND_STYLE = 0;
        public const int REC_BEST_FIT = 2;

        public enum IMAGE_XJUST
        {
            HORIZONTAL_JUST_LEFT = 0
        }

        public enum IMAGE_YJUST
        {
            VERTICAL_JUST_TOP = 0
        }

        /// <summary>0: natural pixel size; 1: height = ImageSize.Height of the view, width by aspect; 2: ImageSize in view fractions.</summary>
        public enum IMAGE_SIZE_MODE
        {
            SIZE_MODE_NATURAL = 0,
            SIZE_MODE_HEIGHT = 1,
            SIZE_MODE_NORTH_WEST_COORDINATE_AND_IMAGE_SIZE = 2
        }

        public Image image;
        public int sizeMode;
        public Dimension imageSize = new Dimension(1, 1);

        public ChartImage(PhysicalCoordinates transform, Image img, double x, double y, int postype, int style)
        {
            SetChartObjScale(transform);
            image = img;
            SetLocation(x, y, postype);
            ZOrder = 11;
        }

        public void SetSizeMode(int mode) { sizeMode = mode; }

        public void SetImageSize(Dimension d) { imageSize = d; }

        public override void Draw(Graphics g2)
        {
            if (image == null || chartObjScale == null) return;
            PrePlot(g2);
            PointF p = GetDeviceLocation();
            RectangleF dev = chartObjScale.GetDeviceRect();
            RectangleF r;
            if (sizeMode == (int)IMAGE_SIZE_MODE.SIZE_MODE_NORTH_WEST_COORDINATE_AND_IMAGE_SIZE)
                r = new RectangleF(p.X, p.Y, (float)(imageSize.Width * dev.Width), (float)(imageSize.Height * dev.Height));
            else if (sizeMode == (int)IMAGE_SIZE_MODE.SIZE_MODE_HEIGHT)
            {
                float h = (float)(imageSize.Height * dev.Height);
                r = new RectangleF(p.X, p.Y, h * image.Width / Math.Max(image.Height, 1), h);
            }
            else r = new RectangleF(p.X, p.Y, image.Width, image.Height);
            thePath.AddRectangle(r);
            g2.DrawImage(image, r);
        }
    }

    /// <summary>A ChartView rendered into a bitmap, saved to a file or put on the clipboard.</summary>
    public class BufferedImage
    {
        private readonly ChartView view;
        private readonly ImageFormat format;
        public Bitmap bufferedImage;

        public BufferedImage(ChartView view, ImageFormat format)
        {
            this.view = view;
            this.format = format;
        }

        public void Render()
        {
            bufferedImage = view.RenderToBitmap();
        }

        public Bitmap RenderBitmap()
        {
            Render();
            return bufferedImage;
        }

        public Bitmap GetBufferedImage() { return bufferedImage; }

        public void SaveImage(string fileName)
        {
            if (bufferedImage == null) Render();
            bufferedImage.Save(fileName, format);
        }

        public void PutImageOnClipboard()
        {
            if (bufferedImage == null) Render();
            Clipboard.SetImage(bufferedImage);
        }
    }

    /// <summary>One legend entry: a symbol (or a line) and its text.</summary>
    public class LegendItem : GraphObj
    {
        public ChartSymbol symbol;
        public ChartText LegendItemText { get; set; }

        /// <summary>ChartObjType 2 shows a line with the marker; 3 (and others) the symbol alone.</summary>
        public LegendItem(PhysicalCoordinates transform, string text, int symbolnumber, ChartAttribute attrib, Font font)
        {
            SetChartObjScale(transform);
            if (attrib != null) chartObjAttributes = (ChartAttribute)attrib.Clone();
            symbol = new ChartSymbol(transform, symbolnumber, attrib);
            LegendItemText = new ChartText(font, text);
            LegendItemText.SetColor(Color.Black);
            chartObjType = 3;
        }

        public void SetLegendItemSymbol(ChartSymbol s) { symbol = s; }

        /// <summary>Draws the entry with its symbol box at (x, y) pixels; returns the height used.</summary>
        public float DrawItem(Graphics g2, float x, float y, Color textColor)
        {
            Font f = LegendItemText.TextFont;
            SizeF ts = g2.MeasureString(LegendItemText.TextString, f);
            float h = Math.Max(ts.Height, 10);
            PointF c = new PointF(x + 10, y + h / 2);
            if (chartObjType == 2)
                using (Pen pen = chartObjAttributes.GetCurrentPen()) g2.DrawLine(pen, x, c.Y, x + 20, c.Y);
            if (symbol != null)
            {
                symbol.thePath = new GraphicsPath();
                symbol.DrawAt(g2, c);
            }
            using (Brush b = new SolidBrush(textColor)) g2.DrawString(LegendItemText.TextString, f, b, x + 24, y);
            thePath = new GraphicsPath();
            thePath.AddRectangle(new RectangleF(x, y, 24 + ts.Width, h));
            return h;
        }
    }

    /// <summary>A box of legend entries whose top-left corner is at a normalized view position.</summary>
    public class StandardLegend : GraphObj
    {
        public ArrayList legendItems = new ArrayList();
        public double legendWidth;
        public double legendHeight;
        public int legendOrientation;

        public StandardLegend(double x, double y, ChartAttribute attrib, int orientation)
        {
            // A legend comes with a transform of its own for its normalized position, which a hover
            // tooltip on it converts through.
            SetChartObjScale(new CartesianCoordinates());
            SetLocation(x, y, PhysicalTransform.NORM_GRAPH_POS);
            if (attrib != null) chartObjAttributes = (ChartAttribute)attrib.Clone();
            legendOrientation = orientation;
        }

        public StandardLegend(double x, double y, double width, double height, ChartAttribute attrib, int orientation)
            : this(x, y, attrib, orientation)
        {
            legendWidth = width;
            legendHeight = height;
        }

        public void AddLegendItem(LegendItem item)
        {
            legendItems.Add(item);
        }

        public void AddLegendItem(string text, int symbolnumber, ChartAttribute attrib, Font font)
        {
            legendItems.Add(new LegendItem(chartObjScale, text, symbolnumber, attrib, font));
        }

        public LegendItem GetLegendItem(int i)
        {
            return (LegendItem)legendItems[i];
        }

        public override void Draw(Graphics g2)
        {
            PrePlot(g2);
            PointF p = GetDeviceLocation();
            float x = p.X + 4, y = p.Y + 4, maxw = 0;
            boundingBox.Reset();
            foreach (LegendItem item in legendItems)
            {
                float h = item.DrawItem(g2, x, y, chartObjAttributes.PrimaryColor);
                RectangleF b = item.thePath.GetBounds();
                maxw = Math.Max(maxw, b.Width);
                if (legendOrientation == 1) y += h + 2;
                else x += b.Width + 8;
            }
            RectangleF box = legendOrientation == 1
                ? new RectangleF(p.X, p.Y, maxw + 8, y - p.Y + 2)
                : new RectangleF(p.X, p.Y, x - p.X, y - p.Y + 24);
            boundingBox.AddRectangle(box);
            thePath.AddRectangle(box);
            if (chartObjAttributes.LineFlag)
                using (Pen pen = chartObjAttributes.GetCurrentPen()) g2.DrawRectangle(pen, box.X, box.Y, box.Width, box.Height);
        }
    }
}

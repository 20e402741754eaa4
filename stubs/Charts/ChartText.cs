// Stands in for the outside 2-D chart engine that SelroVo and JalleRio.UI draw their charts with
// (no registry serves it): text objects - plain text, labels (numeric, time, group), chart and axis
// titles, the bar value labels and the in-place cell editor. Written from the callers in SelroVo and JalleRio.UI.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SelroVo
{
    /// <summary>
    /// Text at a location: font, colour (primary colour), justification, rotation, a pixel nudge
    /// and an optional background box.
    /// </summary>
    public class ChartText : GraphObj
    {
        public string textString = "";
        public Font textFont = new Font("Microsoft Sans Serif", 10);
        public int xJust;
        public int yJust;
        public double textRotation;
        public bool textBgMode;
        public Color textBgColor = Color.White;
        protected Point2D textNudge = new Point2D();
        protected Rectangle2D textBox = new Rectangle2D();

        public ChartText()
        {
            // A text made without a transform still measures in its font (callers size margins before BuildChart).
            chartObjScale = new CartesianCoordinates();
            chartObjAttributes.SetColor(Color.Black);
            positionType = PhysicalTransform.NORM_GRAPH_POS;
        }

        public ChartText(Font font, string text) : this()
        {
            if (font != null) textFont = font;
            textString = text ?? "";
        }

        public ChartText(PhysicalCoordinates transform, Font font, string text, double x, double y, int postype) : this(font, text)
        {
            SetChartObjScale(transform);
            SetLocation(x, y, postype);
        }

        public string TextString
        {
            get { return GetTextString(); }
            set { textString = value ?? ""; }
        }

        public Font TextFont
        {
            get { return textFont; }
            set { if (value != null) textFont = value; }
        }

        public int XJust { get { return xJust; } set { xJust = value; } }

        public int YJust { get { return yJust; } set { yJust = value; } }

        /// <summary>Pixel offset added to the drawn position (y grows downward).</summary>
        public Point2D TextNudge
        {
            get { return textNudge; }
            set { textNudge = value ?? new Point2D(); }
        }

        public double TextRotation { get { return textRotation; } set { textRotation = value; } }

        public void SetTextString(string s) { TextString = s; }

        /// <summary>The text to draw; label subclasses format it from their value.</summary>
        public virtual string GetTextString() { return textString; }

        public void SetTextFont(Font f) { TextFont = f; }

        public Font GetTextFont() { return textFont; }

        public void SetXJust(int j) { xJust = j; }

        public void SetYJust(int j) { yJust = j; }

        public void SetTextNudge(double x, double y) { textNudge = new Point2D(x, y); }

        public void SetTextRotation(double degrees) { textRotation = degrees; }

        public void SetTextBgMode(bool mode) { textBgMode = mode; }

        public bool GetTextBgMode() { return textBgMode; }

        public void SetTextBgColor(Color c) { textBgColor = c; }

        public Color GetTextBgColor() { return textBgColor; }

        /// <summary>The font scaled by the view's resize multiplier.</summary>
        public Font GetResizedTextFont()
        {
            if (resizeMultiplier == 1.0 || resizeMultiplier <= 0) return textFont;
            return new Font(textFont.FontFamily, (float)Math.Max(1.0, textFont.Size * resizeMultiplier), textFont.Style);
        }

        public void SetResizedTextFont()
        {
            if (chartObjScale != null) chartObjScale.SetCurrentFont(GetResizedTextFont());
        }

        private SizeF Measure(Graphics g)
        {
            string s = GetTextString();
            if (string.IsNullOrEmpty(s)) return SizeF.Empty;
            return g.MeasureString(s, GetResizedTextFont());
        }

        /// <summary>Width of the text in pixels (mode is not used).</summary>
        public double GetTextSizeX(Graphics g, int mode) { return Measure(g).Width; }

        public double GetTextSizeX(Graphics g, StringAlignment align) { return Measure(g).Width; }

        /// <summary>Height of the text in pixels (mode is not used).</summary>
        public double GetTextSizeY(Graphics g, int mode) { return Measure(g).Height; }

        /// <summary>Height of a line of the font in pixels, whether or not there is text (mode is not used).</summary>
        public double GetTextMaxSizeY(Graphics g, int mode)
        {
            return g.MeasureString("Ay", GetResizedTextFont()).Height;
        }

        /// <summary>The device position the text is anchored at (location, converted, plus the nudge).</summary>
        protected virtual PointF AnchorPoint()
        {
            PointF p = GetDeviceLocation();
            return new PointF(p.X + (float)(textNudge.X * resizeMultiplier), p.Y + (float)(textNudge.Y * resizeMultiplier));
        }

        /// <summary>Works out the device box of the text (unrotated size, justified at the anchor).</summary>
        public void PreCalcTextBoundingBox(Graphics g)
        {
            SizeF s = Measure(g);
            PointF a = AnchorPoint();
            bool vertical = Math.Abs(Math.Abs(textRotation) % 180 - 90) < 1;
            float w = vertical ? s.Height : s.Width, h = vertical ? s.Width : s.Height;
            float x = xJust == CENTERJUST ? a.X - w / 2 : xJust == RIGHTJUST ? a.X - w : a.X;
            float y = yJust == CENTERJUST ? a.Y - h / 2 : yJust == TOPJUST ? a.Y : a.Y - h;
            textBox.SetFrame(x, y, w, h);
        }

        public Rectangle2D GetTextBox() { return textBox; }

        /// <summary>Prepares the text for measuring (the text comes from GetTextString).</summary>
        public void MakeLabel() { }

        public override void Draw(Graphics g2)
        {
            if (chartObjEnable != 1) return;
            string s = GetTextString();
            if (string.IsNullOrEmpty(s)) return;
            PrePlot(g2);
            PreCalcTextBoundingBox(g2);
            RectangleF box = textBox.GetRectangleF();
            boundingBox.Reset();
            boundingBox.AddRectangle(box);
            GraphicsState st = g2.Save();
            if (chartObjScale != null && chartObjClipping != 0)
            {
                RectangleF clip = (chartObjClipping == 1 ? chartObjScale.GetGraphRect() : chartObjScale.GetPlotRect()).GetRectangleF();
                g2.SetClip(clip, CombineMode.Intersect);
            }
            if (textBgMode)
                using (Brush bg = new SolidBrush(textBgColor)) g2.FillRectangle(bg, box);
            Font f = GetResizedTextFont();
            using (Brush b = new SolidBrush(chartObjAttributes.PrimaryColor))
            {
                if (textRotation == 0) g2.DrawString(s, f, b, box.X, box.Y);
                else
                {
                    g2.TranslateTransform(box.X + box.Width / 2, box.Y + box.Height / 2);
                    g2.RotateTransform(-(float)textRotation);
                    SizeF sz = g2.MeasureString(s, f);
                    g2.DrawString(s, f, b, -sz.Width / 2, -sz.Height / 2);
                }
            }
            g2.Restore(st);
        }

        public override bool CheckIntersection(Point2D testpoint, NearestPointData np)
        {
            return DefaultCheckIntersection(testpoint, np);
        }

        public void Copy(ChartText source)
        {
            if (source == null) return;
            base.Copy(source);
            textString = source.textString;
            textFont = source.textFont;
            xJust = source.xJust;
            yJust = source.yJust;
            textRotation = source.textRotation;
            textBgMode = source.textBgMode;
            textBgColor = source.textBgColor;
            textNudge = (Point2D)source.textNudge.Clone();
        }

        public override object Clone()
        {
            ChartText t = (ChartText)base.Clone();
            t.textNudge = (Point2D)textNudge.Clone();
            t.textBox = new Rectangle2D();
            return t;
        }
    }

    /// <summary>A text label; subclasses format their text from a value.</summary>
    public class ChartLabel : ChartText
    {
        public const int STRINGLABEL = 30;
        public const int UNADVANCED_FORMATTING = ChartSupport.DECIMALFORMAT;

        public enum eOverlapModeType
        {
            ALLOW_ALL_STRINGS = 0,
            ALLOW_SOME_STRINGS = 1
        }

        public ChartLabel() { }

        public void InitChartText(PhysicalCoordinates transform, Font font, string text, double x, double y, int postype, int xjust, int yjust, double rotation)
        {
            SetChartObjScale(transform);
            if (font != null) textFont = font;
            textString = text ?? "";
            SetLocation(x, y, postype);
            xJust = xjust;
            yJust = yjust;
            textRotation = rotation;
        }

        public virtual void SetLabelFormat(int format) { }

        public virtual int GetLabelFormat() { return 0; }

        public virtual void SetDecimalPos(int decs) { }

        public virtual int GetDecimalPos() { return 0; }

        public virtual double GetNumericValue() { return 0; }

        public virtual void SetNumericValue(double rvalue) { }
    }

    /// <summary>A number formatted by its numeric format and decimal places.</summary>
    public class NumericLabel : ChartLabel
    {
        public const int JUSTIFY_TOP = TOPJUST;

        public double NumericValue { get; set; }
        public int NumericFormat { get; set; } = ChartSupport.DECIMALFORMAT;
        public int DecimalPos { get; set; } = 1;

        public NumericLabel() { }

        public NumericLabel(int format, int decimalpos)
        {
            NumericFormat = format;
            DecimalPos = decimalpos;
        }

        public NumericLabel(Font font, int format, int decimalpos) : this(format, decimalpos)
        {
            if (font != null) textFont = font;
        }

        public void SetNumericFormat(int format) { NumericFormat = format; }

        public override void SetLabelFormat(int format) { NumericFormat = format; }

        public override int GetLabelFormat() { return NumericFormat; }

        public override void SetDecimalPos(int decs) { DecimalPos = decs; }

        public override int GetDecimalPos() { return DecimalPos; }

        public override double GetNumericValue() { return NumericValue; }

        public override void SetNumericValue(double rvalue) { NumericValue = rvalue; }

        public override string GetTextString()
        {
            return ChartSupport.NumToString(NumericValue, NumericFormat, DecimalPos, "");
        }
    }

    /// <summary>A calendar value formatted by a time format code or a custom format string.</summary>
    public class TimeLabel : ChartLabel
    {
        /// <summary>The format code that uses the custom format string.</summary>
        public const int CUSTOM_FORMAT = 31;

        public ChartCalendar TimeValue { get; set; } = new ChartCalendar();
        public int TimeFormat { get; set; }
        public string CustomTimeFormatString { get; set; } = "";

        public TimeLabel() { }

        public TimeLabel(int format)
        {
            TimeFormat = format;
        }

        public void SetCustomTimeFormatString(string s) { CustomTimeFormatString = s ?? ""; }

        public override string GetTextString()
        {
            return ChartSupport.TimeToString(TimeValue.GetDateTimeValue(), TimeFormat, CustomTimeFormatString);
        }
    }

    /// <summary>A group axis label that keeps its full text for the group tooltip.</summary>
    public class GroupLabel : ChartLabel
    {
        public string OriginalText { get; set; } = "";
        public Font GroupToolTipFont { get; set; }

        public GroupLabel()
        {
            positionType = PhysicalTransform.DEV_POS;
        }
    }

    /// <summary>
    /// A title across the view: type 0 header, 1 subhead, 3 second subhead (stacked from the top)
    /// or 2 footer (at the bottom); position 0 centred, 1 left, 2 right.
    /// </summary>
    public class ChartTitle : ChartText
    {
        public int TitleType { get; set; }
        public int TitlePosition { get; set; }
        public double TitleOffset { get; set; } = 2;

        public ChartTitle() { }

        public ChartTitle(PhysicalCoordinates transform, Font font, string text, int titletype, int titleposition) : this()
        {
            SetChartObjScale(transform);
            if (font != null) textFont = font;
            textString = text ?? "";
            TitleType = titletype;
            TitlePosition = titleposition;
        }

        public void SetTitleType(int t) { TitleType = t; }

        public void SetTitlePosition(int p) { TitlePosition = p; }

        /// <summary>Pixels between the title and its edge slot.</summary>
        public void SetTitleOffset(double offset) { TitleOffset = offset; }

        protected override PointF AnchorPoint()
        {
            RectangleF dev = chartObjScale != null ? chartObjScale.GetDeviceRect() : viewBounds;
            float lineh = textFont.GetHeight() * (float)resizeMultiplier;
            float x = TitlePosition == 1 ? dev.Left + 4 : TitlePosition == 2 ? dev.Right - 4 : dev.Left + dev.Width / 2;
            xJust = TitlePosition == 1 ? LEFTJUST : TitlePosition == 2 ? RIGHTJUST : CENTERJUST;
            float y;
            if (TitleType == 2)
            {
                yJust = BOTTOMJUST;
                y = dev.Bottom - (float)TitleOffset;
            }
            else
            {
                yJust = TOPJUST;
                int slot = TitleType == 1 ? 1 : TitleType == 3 ? 2 : 0;
                y = dev.Top + (float)TitleOffset + slot * lineh;
            }
            return new PointF(x + (float)textNudge.X, y + (float)textNudge.Y);
        }
    }

    /// <summary>The title of an axis, centred beside it (below an x axis, left of a y axis, rotated).</summary>
    public class AxisTitle : ChartText
    {
        public Axis titleAxis;

        public AxisTitle() { }

        public AxisTitle(Axis axis, Font font, string text) : this()
        {
            if (font != null) textFont = font;
            textString = text ?? "";
            SetTitleAxis(axis);
        }

        public void SetTitleAxis(Axis axis)
        {
            titleAxis = axis;
            if (axis != null) SetChartObjScale(axis.GetChartObjScale());
        }

        /// <summary>
        /// Beside the axis, outside its labels (their last drawn box), centred along the plot:
        /// below an x axis (above one at the top), left of a y axis (right of one on the right).
        /// </summary>
        protected override PointF AnchorPoint()
        {
            if (titleAxis == null || chartObjScale == null) return base.AnchorPoint();
            Rectangle2D plot = chartObjScale.GetPlotRect();
            float n = (float)resizeMultiplier;
            PointF ax = chartObjScale.PhysToDevice(titleAxis.AxisIntercept, titleAxis.AxisIntercept);
            RectangleF labels = titleAxis.axisLabels != null && titleAxis.axisLabels.boundingBox.PointCount > 0
                ? titleAxis.axisLabels.boundingBox.GetBounds() : RectangleF.Empty;
            float gap = 4 + (float)titleAxis.axisMajorTickLength * n;
            if (titleAxis.axisType == ChartConstants.X)
            {
                textRotation = 0;
                xJust = CENTERJUST;
                bool top = ax.Y < plot.GetCenterY();
                yJust = top ? BOTTOMJUST : TOPJUST;
                float y = top ? (labels.IsEmpty ? ax.Y - gap - textFont.GetHeight() : labels.Top - 2) : (labels.IsEmpty ? ax.Y + gap + textFont.GetHeight() : labels.Bottom + 2);
                return new PointF((float)plot.GetCenterX() + (float)textNudge.X * n, y + (float)textNudge.Y * n);
            }
            textRotation = 90;
            yJust = CENTERJUST;
            bool right = ax.X > plot.GetCenterX();
            xJust = right ? LEFTJUST : RIGHTJUST;
            float x = right ? (labels.IsEmpty ? ax.X + gap + 3 * textFont.GetHeight() : labels.Right + 2) : (labels.IsEmpty ? ax.X - gap - 3 * textFont.GetHeight() : labels.Left - 2);
            return new PointF(x + (float)textNudge.X * n, (float)plot.GetCenterY() + (float)textNudge.Y * n);
        }
    }

    /// <summary>Draws the value of one bar (with the plot's label template) above the bar.</summary>
    public class BarDatapointValue : ChartText
    {
        protected ChartLabel template;
        protected Point2D dataPoint;
        protected Rectangle2D barRect;
        protected GraphObj plot;

        public void InitBarDatapointValue(ChartLabel template, GraphObj plot, Point2D datapoint, Rectangle2D barrect)
        {
            this.template = template;
            this.plot = plot;
            dataPoint = datapoint;
            barRect = barrect;
            if (template != null) Copy(template);
            if (plot != null) SetChartObjScale(plot.GetChartObjScale());
        }

        /// <summary>The template's text for a value.</summary>
        protected string FormatValue(double v)
        {
            if (template == null) return ChartSupport.NumToString(v, ChartSupport.DECIMALFORMAT, 1, "");
            ChartLabel t = (ChartLabel)template.Clone();
            t.SetNumericValue(v);
            return t.GetTextString();
        }

        /// <summary>Draws textString above the top edge of the bar (physical coordinates).</summary>
        protected void DrawAtBar(Graphics g2)
        {
            double x = barRect != null ? barRect.X + barRect.Width / 2 : dataPoint.X;
            double y = barRect != null ? Math.Max(barRect.Y, barRect.Y + barRect.Height) : dataPoint.Y;
            SetLocation(x, y, PhysicalTransform.PHYS_POS);
            if (textRotation == 0)
            {
                xJust = CENTERJUST;
                yJust = BOTTOMJUST;
            }
            base.Draw(g2);
        }

        public override void Draw(Graphics g2)
        {
            textString = FormatValue(dataPoint != null ? dataPoint.Y : 0);
            DrawAtBar(g2);
        }
    }

    /// <summary>The Pareto bar value: a number, or its label (which holds the number), above the bar.</summary>
    public class ParetoBarDatapointValue : BarDatapointValue
    {
        public void InitParetoBarDatapointValue(ChartLabel template, GraphObj plot, Point2D datapoint, Rectangle2D barrect)
        {
            InitBarDatapointValue(template, plot, datapoint, barrect);
        }

        public void Draw(Graphics g2, double value, string label)
        {
            string s = FormatValue(value);
            textString = string.IsNullOrEmpty(label) ? s : label;
            DrawAtBar(g2);
        }
    }

    /// <summary>
    /// Edits a cell of a DataGridBase in place: a click opens a text box at the mouse position;
    /// CloseEdit(true) hands the text to the grid's UpdateMatrixWithEditBox.
    /// </summary>
    public class EditTextObj : MouseListener
    {
        public DataGridBase matViewer;
        private TextBox editBox;
        private int editRow = -1, editCol = -1;

        public override void OnMouseDown(MouseEventArgs mouseevent)
        {
            if (!enabled || chartObjComponent == null) return;
            CloseEdit(true);
            editBox = new TextBox { Left = mouseevent.X, Top = mouseevent.Y, Width = 80 };
            editBox.KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter) CloseEdit(true);
                else if (e.KeyCode == Keys.Escape) CloseEdit(false);
            };
            chartObjComponent.Controls.Add(editBox);
            editBox.Focus();
        }

        /// <summary>Sets the grid cell the next edit writes to.</summary>
        public void SetEditCell(int row, int col)
        {
            editRow = row;
            editCol = col;
        }

        public void CloseEdit(bool update)
        {
            if (editBox == null) return;
            TextBox box = editBox;
            editBox = null;
            if (update && matViewer != null) matViewer.UpdateMatrixWithEditBox(box.Text, editRow, editCol);
            if (box.Parent != null) box.Parent.Controls.Remove(box);
            box.Dispose();
        }

        public override object Clone()
        {
            EditTextObj e = new EditTextObj();
            e.Copy(this);
            e.matViewer = matViewer;
            return e;
        }
    }
}

// Stands in for the outside 2-D chart engine that SelroVo and JalleRio.UI draw their charts with
// (no registry serves it): containers - growable int/bool arrays, a 2-D double array, the line/fill
// attribute set and the datasets the plots read. Written from the callers in SelroVo and JalleRio.UI.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace SelroVo
{
    /// <summary>A growable array of ints.</summary>
    public class IntArray
    {
        private int[] buffer = new int[8];
        private int length;

        public int Length { get { return length; } }

        public int this[int index]
        {
            get { return index >= 0 && index < length ? buffer[index] : 0; }
            set
            {
                if (index == length) Add(value);
                else if (index >= 0 && index < length) buffer[index] = value;
            }
        }

        public int Add(int v)
        {
            if (length == buffer.Length) Array.Resize(ref buffer, buffer.Length * 2);
            buffer[length++] = v;
            return length - 1;
        }

        public int Delete(int index)
        {
            if (index < 0 || index >= length) return length;
            Array.Copy(buffer, index + 1, buffer, index, length - index - 1);
            length--;
            return length;
        }

        /// <summary>Sets every element that is in use to v.</summary>
        public void InitializeArray(int v)
        {
            for (int i = 0; i < length; i++) buffer[i] = v;
        }

        public void Clear()
        {
            length = 0;
            buffer = new int[8];
        }

        public void Reset()
        {
            length = 0;
        }

        public int[] GetElements()
        {
            int[] x = new int[length];
            Array.Copy(buffer, x, length);
            return x;
        }

        public object Clone()
        {
            IntArray a = new IntArray();
            a.buffer = (int[])buffer.Clone();
            a.length = length;
            return a;
        }
    }

    /// <summary>A growable array of bools.</summary>
    public class BoolArray
    {
        private bool[] buffer = new bool[8];
        private int length;

        public int Length { get { return length; } }

        public bool this[int index]
        {
            get { return index >= 0 && index < length && buffer[index]; }
            set
            {
                if (index == length) Add(value);
                else if (index >= 0 && index < length) buffer[index] = value;
            }
        }

        public int Add(bool v)
        {
            if (length == buffer.Length) Array.Resize(ref buffer, buffer.Length * 2);
            buffer[length++] = v;
            return length - 1;
        }

        public int Delete(int index)
        {
            if (index < 0 || index >= length) return length;
            Array.Copy(buffer, index + 1, buffer, index, length - index - 1);
            length--;
            return length;
        }

        public void Clear()
        {
            length = 0;
            buffer = new bool[8];
        }

        public object Clone()
        {
            BoolArray a = new BoolArray();
            a.buffer = (bool[])buffer.Clone();
            a.length = length;
            return a;
        }
    }

    /// <summary>Rows of DoubleArray: row = group, column = data point.</summary>
    public class DoubleArray2D
    {
        private DoubleArray[] rows = new DoubleArray[0];

        public DoubleArray2D() { }

        public DoubleArray2D(double[,] values)
        {
            int nrows = values.GetLength(0), ncols = values.GetLength(1);
            rows = new DoubleArray[nrows];
            for (int r = 0; r < nrows; r++)
            {
                double[] row = new double[ncols];
                for (int c = 0; c < ncols; c++) row[c] = values[r, c];
                rows[r] = new DoubleArray(row);
            }
        }

        public int Rows { get { return rows.Length; } }

        public int Columns { get { return rows.Length > 0 ? rows[0].Length : 0; } }

        public DoubleArray this[int row] { get { return rows[row]; } }

        public double this[int row, int col]
        {
            get { return rows[row][col]; }
            set { rows[row][col] = value; }
        }

        /// <summary>The live row; changes to it change this array.</summary>
        public DoubleArray GetRowObject(int row)
        {
            return rows[row];
        }

        public void AddRow(double[] values)
        {
            Array.Resize(ref rows, rows.Length + 1);
            rows[rows.Length - 1] = new DoubleArray(values);
        }

        public double[,] GetElements()
        {
            double[,] x = new double[Rows, Columns];
            for (int r = 0; r < Rows; r++)
                for (int c = 0; c < Columns; c++) x[r, c] = rows[r][c];
            return x;
        }

        public object Clone()
        {
            DoubleArray2D a = new DoubleArray2D();
            a.rows = new DoubleArray[rows.Length];
            for (int r = 0; r < rows.Length; r++) a.rows[r] = (DoubleArray)rows[r].Clone();
            return a;
        }
    }

    /// <summary>
    /// Line, fill and marker settings of a chart object: line colour (primary colour), width and
    /// dash style, fill colour and brush, and the marker symbol and its size.
    /// </summary>
    public class ChartAttribute
    {
        private Brush currentBrush;

        public Color PrimaryColor { get; set; } = Color.Black;
        public Color FillColor { get; set; } = Color.Black;
        public double LineWidth { get; set; } = 1.0;
        public DashStyle LineStyle { get; set; } = DashStyle.Solid;
        public bool LineFlag { get; set; } = true;
        public bool FillFlag { get; set; }
        private int? lineMarkerSymbol;
        /// <summary>The marker symbol; a plot in segment mode draws a point with its segment's symbol once one is set.</summary>
        public int LineMarkerSymbol { get { return lineMarkerSymbol ?? 0; } set { lineMarkerSymbol = value; } }
        public bool LineMarkerSymbolSet { get { return lineMarkerSymbol.HasValue; } }
        public double SymbolSize { get; set; } = 6;

        /// <summary>The brush fills use: one set here, else a solid brush of the fill colour.</summary>
        public Brush CurrentBrush
        {
            get { return currentBrush ?? new SolidBrush(FillColor); }
            set { currentBrush = value; }
        }

        public ChartAttribute() { }

        public ChartAttribute(Color color)
        {
            PrimaryColor = color;
            FillColor = color;
        }

        public ChartAttribute(Color color, double linewidth, DashStyle linestyle)
        {
            PrimaryColor = color;
            FillColor = color;
            LineWidth = linewidth;
            LineStyle = linestyle;
        }

        public ChartAttribute(Color color, double linewidth, DashStyle linestyle, Color fillcolor)
        {
            PrimaryColor = color;
            LineWidth = linewidth;
            LineStyle = linestyle;
            FillColor = fillcolor;
            FillFlag = true;
        }

        public ChartAttribute(ChartAttribute source)
        {
            Copy(source);
        }

        public void Copy(ChartAttribute source)
        {
            if (source == null) return;
            PrimaryColor = source.PrimaryColor;
            FillColor = source.FillColor;
            LineWidth = source.LineWidth;
            LineStyle = source.LineStyle;
            LineFlag = source.LineFlag;
            FillFlag = source.FillFlag;
            lineMarkerSymbol = source.lineMarkerSymbol;
            SymbolSize = source.SymbolSize;
            currentBrush = source.currentBrush;
        }

        public object Clone()
        {
            return new ChartAttribute(this);
        }

        /// <summary>Sets the line and the fill colour.</summary>
        public void SetColor(Color c)
        {
            PrimaryColor = c;
            FillColor = c;
            currentBrush = null;
        }

        public Color GetColor() { return PrimaryColor; }
        public Color GetFillColor() { return FillColor; }
        public void SetPrimaryColor(Color c) { PrimaryColor = c; }
        public void SetLineColor(Color c) { PrimaryColor = c; }

        public void SetFillColor(Color c)
        {
            FillColor = c;
            currentBrush = null;
        }

        public void SetLineWidth(double w) { LineWidth = w; }
        public void SetLineStyle(DashStyle s) { LineStyle = s; }
        public void SetLineFlag(bool f) { LineFlag = f; }
        public void SetFillFlag(bool f) { FillFlag = f; }
        public void SetSymbolSize(double size) { SymbolSize = size; }

        public Pen GetCurrentPen()
        {
            Pen pen = new Pen(PrimaryColor, (float)Math.Max(LineWidth, 0.0));
            if (LineStyle != DashStyle.Custom) pen.DashStyle = LineStyle;
            return pen;
        }
    }

    /// <summary>Base of the datasets: a name, the x values and a group number.</summary>
    public abstract class ChartDataset
    {
        public string DataName { get; set; } = "";
        public DoubleArray XData { get; set; } = new DoubleArray();
        public int GroupNumber { get; set; }

        public int NumberDatapoints { get { return XData.Length; } }

        public int GetNumberDatapoints() { return XData.Length; }

        public double[] GetXData() { return XData.GetElements(); }

        public double GetXDataValue(int i) { return XData[i]; }

        public void SetXData(double[] x) { XData = new DoubleArray(x); }

        /// <summary>The smallest (axis 0: x, else y) value among the valid points.</summary>
        public abstract double GetDatasetMin(int axis);

        public abstract double GetDatasetMax(int axis);

        /// <summary>True when point i has usable values in the given coordinates.</summary>
        public abstract bool CheckValidData(PhysicalCoordinates scale, int i);

        public abstract object Clone();

        protected static bool Good(double v)
        {
            return v != ChartObj.rBadDataValue && !double.IsNaN(v) && !double.IsInfinity(v);
        }

        /// <summary>
        /// The range [first, last] of point indices that fast clipping keeps: the points whose
        /// (x, or y when swapped) value lies inside the scale range, plus one neighbour each side.
        /// Mode 0 keeps all; NO_SINGLE_POINT_CLIP keeps all when fewer than two would remain.
        /// </summary>
        protected void FastClipRange(double[] v, PhysicalCoordinates scale, int mode, out int first, out int last)
        {
            first = 0;
            last = v.Length - 1;
            if (mode == 0 || scale == null || v.Length == 0) return;
            double lo = Math.Min(scale.ScaleStartX, scale.ScaleStopX), hi = Math.Max(scale.ScaleStartX, scale.ScaleStopX);
            int f = -1, l = -1;
            for (int i = 0; i < v.Length; i++)
            {
                if (v[i] >= lo && v[i] <= hi)
                {
                    if (f < 0) f = i;
                    l = i;
                }
            }
            if (f < 0 || (mode == (int)ChartObject.NO_SINGLE_POINT_CLIP && l - f < 1)) return;
            first = Math.Max(0, f - 1);
            last = Math.Min(v.Length - 1, l + 1);
        }
    }

    /// <summary>x/y pairs.</summary>
    public class SimpleDataset : ChartDataset
    {
        public DoubleArray YData { get; set; } = new DoubleArray();

        public SimpleDataset() { }

        public SimpleDataset(string name, double[] x, double[] y)
        {
            InitDataset(name, x, y);
        }

        public void InitDataset(string name, double[] x, double[] y)
        {
            DataName = name;
            XData = new DoubleArray(x);
            YData = new DoubleArray(y);
        }

        public double[] GetYData() { return YData.GetElements(); }

        /// <summary>Point i as (x, y).</summary>
        public Point2D this[int i]
        {
            get { return new Point2D(XData[i], YData[i]); }
        }

        public double GetYDataValue(int i) { return YData[i]; }

        public void AddDataPoint(double x, double y)
        {
            XData.Add(x);
            YData.Add(y);
        }

        public void Resize(int n)
        {
            XData.Resize(n);
            YData.Resize(n);
        }

        public void ResetBuffer()
        {
            XData.Clear();
            YData.Clear();
        }

        public override bool CheckValidData(PhysicalCoordinates scale, int i)
        {
            if (i < 0 || i >= NumberDatapoints) return false;
            double x = XData[i], y = YData[i];
            if (!Good(x) || !Good(y)) return false;
            return scale == null || scale.CheckValidPoint(x, y);
        }

        public override double GetDatasetMin(int axis)
        {
            double m = double.MaxValue;
            for (int i = 0; i < NumberDatapoints; i++)
            {
                double v = axis == 0 ? XData[i] : YData[i];
                if (Good(XData[i]) && Good(YData[i])) m = Math.Min(m, v);
            }
            return m;
        }

        public override double GetDatasetMax(int axis)
        {
            double m = -double.MaxValue;
            for (int i = 0; i < NumberDatapoints; i++)
            {
                double v = axis == 0 ? XData[i] : YData[i];
                if (Good(XData[i]) && Good(YData[i])) m = Math.Max(m, v);
            }
            return m;
        }

        /// <summary>A copy holding only the points fast clipping keeps; offset is its first index.</summary>
        public SimpleDataset GetFastClipDataset(string name, PhysicalCoordinates scale, int mode, int swap, ref int offset)
        {
            double[] x = GetXData(), y = GetYData();
            int first, last;
            FastClipRange(swap != 0 ? y : x, scale, mode, out first, out last);
            offset = first;
            int n = Math.Max(0, last - first + 1);
            double[] nx = new double[n], ny = new double[n];
            Array.Copy(x, first, nx, 0, n);
            Array.Copy(y, first, ny, 0, n);
            SimpleDataset d = new SimpleDataset(name, nx, ny);
            d.GroupNumber = GroupNumber;
            return d;
        }

        protected void CopyTo(SimpleDataset d)
        {
            d.DataName = DataName;
            d.GroupNumber = GroupNumber;
            d.XData = (DoubleArray)XData.Clone();
            d.YData = (DoubleArray)YData.Clone();
        }

        public override object Clone()
        {
            SimpleDataset d = new SimpleDataset();
            CopyTo(d);
            return d;
        }
    }

    /// <summary>Calendar/value pairs: the x values are the calendar milliseconds.</summary>
    public class TimeSimpleDataset : SimpleDataset
    {
        public TimeSimpleDataset() { }

        public TimeSimpleDataset(string name, ChartCalendar[] x, double[] y)
        {
            InitDataset(name, x, y);
        }

        public void InitDataset(string name, ChartCalendar[] x, double[] y)
        {
            double[] ms = new double[x.Length];
            for (int i = 0; i < x.Length; i++) ms[i] = x[i].GetCalendarMsecs();
            InitDataset(name, ms, y);
        }

        public ChartCalendar GetTimeXDataValue(int i)
        {
            return new ChartCalendar(XData[i]);
        }

        public override object Clone()
        {
            TimeSimpleDataset d = new TimeSimpleDataset();
            CopyTo(d);
            return d;
        }
    }

    /// <summary>One x array and several y rows (groups): y[group, point].</summary>
    public class GroupDataset : ChartDataset
    {
        public DoubleArray2D YGroupData { get; set; } = new DoubleArray2D();

        /// <summary>Per point: false leaves the point out of the plots.</summary>
        public bool[] ValidData { get; set; }

        public GroupDataset() { }

        /// <summary>y[group, point]; x values past the last y column are left out.</summary>
        public GroupDataset(string name, double[] x, double[,] y)
        {
            DataName = name;
            int n = Math.Min(x.Length, y.GetLength(1));
            double[] xs = new double[n];
            Array.Copy(x, xs, n);
            XData = new DoubleArray(xs);
            YGroupData = new DoubleArray2D(y);
            ValidData = new bool[n];
            for (int i = 0; i < n; i++) ValidData[i] = true;
        }

        public GroupDataset(string name, double[] x, double[,] y, bool[] valid)
            : this(name, x, y)
        {
            ValidData = (bool[])valid.Clone();
        }

        public int GetNumberGroups() { return YGroupData.Rows; }

        public double[,] GetYData() { return YGroupData.GetElements(); }

        public double GetYDataValue(int group, int i) { return YGroupData[group, i]; }

        public void AddGroup(double[] y)
        {
            YGroupData.AddRow(y);
        }

        public SimpleDataset GetSimpleDataset(string name, int group)
        {
            return new SimpleDataset(name, GetXData(), YGroupData.GetRowObject(group).GetElements());
        }

        private bool PointFlag(int i)
        {
            return ValidData == null || i >= ValidData.Length || ValidData[i];
        }

        /// <summary>True when point i is flagged valid and at least one group has a usable value.</summary>
        public override bool CheckValidData(PhysicalCoordinates scale, int i)
        {
            return CheckValidGroupData(scale, i);
        }

        public bool CheckValidGroupData(PhysicalCoordinates scale, int i)
        {
            for (int k = 0; k < GetNumberGroups(); k++)
                if (CheckValidGroupData(scale, k, i)) return true;
            return false;
        }

        public bool CheckValidGroupData(PhysicalCoordinates scale, int group, int i)
        {
            if (i < 0 || i >= NumberDatapoints || group < 0 || group >= GetNumberGroups()) return false;
            if (!PointFlag(i)) return false;
            double x = XData[i], y = YGroupData[group, i];
            if (!Good(x) || !Good(y)) return false;
            return scale == null || scale.CheckValidPoint(x, y);
        }

        /// <summary>Index of the first usable value of a group (0 when there is none).</summary>
        public int GetFirstValidIndex(int group)
        {
            for (int i = 0; i < NumberDatapoints; i++)
                if (PointFlag(i) && Good(XData[i]) && Good(YGroupData[group, i])) return i;
            return 0;
        }

        /// <summary>The group whose value at point i lies nearest to v.</summary>
        public int FindNearestGroup(int i, double v)
        {
            int best = -1;
            double bestd = double.MaxValue;
            for (int k = 0; k < GetNumberGroups(); k++)
            {
                double y = YGroupData[k, i];
                if (!Good(y)) continue;
                double d = Math.Abs(y - v);
                if (d < bestd)
                {
                    bestd = d;
                    best = k;
                }
            }
            return best;
        }

        public override double GetDatasetMin(int axis)
        {
            double m = double.MaxValue;
            for (int i = 0; i < NumberDatapoints; i++)
            {
                if (!PointFlag(i) || !Good(XData[i])) continue;
                if (axis == 0) m = Math.Min(m, XData[i]);
                else
                    for (int k = 0; k < GetNumberGroups(); k++)
                        if (Good(YGroupData[k, i])) m = Math.Min(m, YGroupData[k, i]);
            }
            return m;
        }

        public override double GetDatasetMax(int axis)
        {
            double m = -double.MaxValue;
            for (int i = 0; i < NumberDatapoints; i++)
            {
                if (!PointFlag(i) || !Good(XData[i])) continue;
                if (axis == 0) m = Math.Max(m, XData[i]);
                else
                    for (int k = 0; k < GetNumberGroups(); k++)
                        if (Good(YGroupData[k, i])) m = Math.Max(m, YGroupData[k, i]);
            }
            return m;
        }

        /// <summary>A copy holding only the points fast clipping keeps; offset is its first index.</summary>
        public GroupDataset GetFastClipDataset(string name, PhysicalCoordinates scale, int mode, int swap, ref int offset)
        {
            double[] x = GetXData();
            int first, last;
            FastClipRange(x, scale, mode, out first, out last);
            offset = first;
            int n = Math.Max(0, last - first + 1), groups = GetNumberGroups();
            double[] nx = new double[n];
            double[,] ny = new double[groups, n];
            bool[] nv = new bool[n];
            for (int i = 0; i < n; i++)
            {
                nx[i] = x[first + i];
                nv[i] = PointFlag(first + i);
                for (int k = 0; k < groups; k++) ny[k, i] = YGroupData[k, first + i];
            }
            GroupDataset d = new GroupDataset(name, nx, ny, nv);
            d.GroupNumber = GroupNumber;
            return d;
        }

        public override object Clone()
        {
            GroupDataset d = new GroupDataset();
            d.DataName = DataName;
            d.GroupNumber = GroupNumber;
            d.XData = (DoubleArray)XData.Clone();
            d.YGroupData = (DoubleArray2D)YGroupData.Clone();
            d.ValidData = ValidData == null ? null : (bool[])ValidData.Clone();
            return d;
        }
    }
}

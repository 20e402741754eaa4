// Stands in for the outside 2-D chart engine that SelroVo and JalleRio.UI draw their charts with
// (no registry serves it): value and geometry types - points, rectangles, sizes, arcs, calendar
// values, nearest-point results and a line-width value. Written from the callers in SelroVo and JalleRio.UI.
using System;
using System.Drawing;

namespace SelroVo
{
    /// <summary>A point with double coordinates, in whatever units its user keeps.</summary>
    public class Point2D
    {
        public double X { get; set; }
        public double Y { get; set; }

        public Point2D() { }

        public Point2D(double x, double y)
        {
            X = x;
            Y = y;
        }

        public double GetX() { return X; }

        public double GetY() { return Y; }

        public void SetLocation(double x, double y)
        {
            X = x;
            Y = y;
        }

        public void SetLocation(Point2D p)
        {
            X = p.X;
            Y = p.Y;
        }

        public bool EqualValues(Point2D p)
        {
            return p != null && p.X == X && p.Y == Y;
        }

        public object Clone()
        {
            return new Point2D(X, Y);
        }
    }

    /// <summary>A rectangle with double coordinates: X, Y is the corner with the smaller values.</summary>
    public class Rectangle2D
    {
        public double X { get; set; }
        public double Y { get; set; }
        public double Width { get; set; }
        public double Height { get; set; }

        public Rectangle2D() { }

        public Rectangle2D(double x, double y, double width, double height)
        {
            SetFrame(x, y, width, height);
        }

        public Rectangle2D(Rectangle2D source)
        {
            SetFrame(source.X, source.Y, source.Width, source.Height);
        }

        public void SetFrame(double x, double y, double width, double height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        /// <summary>Sets the frame from two opposite corners given in any order.</summary>
        public void SetFrameFromDiagonal(double x1, double y1, double x2, double y2)
        {
            SetFrame(Math.Min(x1, x2), Math.Min(y1, y2), Math.Abs(x2 - x1), Math.Abs(y2 - y1));
        }

        public double GetX() { return X; }
        public double GetY() { return Y; }
        public double GetWidth() { return Width; }
        public double GetHeight() { return Height; }
        public double GetX1() { return X; }
        public double GetY1() { return Y; }
        public double GetX2() { return X + Width; }
        public double GetY2() { return Y + Height; }
        public double GetCenterX() { return X + Width / 2; }
        public double GetCenterY() { return Y + Height / 2; }

        /// <summary>Moves the left edge; the width is kept.</summary>
        public void SetX1(double x) { X = x; }

        /// <summary>Moves the top (smaller y) edge; the height is kept.</summary>
        public void SetY1(double y) { Y = y; }

        public bool Contains(double x, double y)
        {
            return x >= X && x <= X + Width && y >= Y && y <= Y + Height;
        }

        public bool Contains(Rectangle2D r)
        {
            return r.X >= X && r.Y >= Y && r.X + r.Width <= X + Width && r.Y + r.Height <= Y + Height;
        }

        public bool IntersectsWith(Rectangle2D r)
        {
            if (r == null) return false;
            return r.X < X + Width && X < r.X + r.Width && r.Y < Y + Height && Y < r.Y + r.Height;
        }

        public RectangleF GetRectangleF()
        {
            return new RectangleF((float)X, (float)Y, (float)Width, (float)Height);
        }

        public Rectangle GetRectangle()
        {
            return new Rectangle((int)Math.Round(X), (int)Math.Round(Y), (int)Math.Round(Width), (int)Math.Round(Height));
        }

        public object Clone()
        {
            return new Rectangle2D(this);
        }
    }

    /// <summary>A width and a height.</summary>
    public class Dimension
    {
        public double Width { get; set; }
        public double Height { get; set; }

        public Dimension() { }

        public Dimension(double width, double height)
        {
            SetSize(width, height);
        }

        public void SetSize(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double GetWidth() { return Width; }

        public double GetHeight() { return Height; }

        public object Clone()
        {
            return new Dimension(Width, Height);
        }
    }

    /// <summary>An elliptical arc: its bounding frame and the angles (degrees) it spans.</summary>
    public class Arc2D
    {
        public Rectangle2D Frame { get; } = new Rectangle2D();
        public double StartAngle { get; set; }
        public double Extent { get; set; }

        public void SetFrame(double x, double y, double width, double height)
        {
            Frame.SetFrame(x, y, width, height);
        }

        public RectangleF GetRectangle()
        {
            return Frame.GetRectangleF();
        }
    }

    /// <summary>
    /// A calendar value. Time axes and datasets use it as a number of milliseconds
    /// (GetCalendarMsecs), counted from 1 January 0001.
    /// </summary>
    public class ChartCalendar
    {
        /// <summary>Calendar fields for Add and GetCalendarWidthValue.</summary>
        public const int BC_MILLISECOND = 0;
        public const int BC_SECOND = 1;
        public const int BC_MINUTE = 2;
        public const int BC_HOUR = 3;
        public const int BC_DAY = 4;
        public const int BC_MONTH = 5;
        public const int BC_YEAR = 6;

        private DateTime value;

        public ChartCalendar()
        {
            value = DateTime.Now;
        }

        public ChartCalendar(DateTime dt)
        {
            value = dt;
        }

        /// <summary>month is 1..12.</summary>
        public ChartCalendar(int year, int month, int day, int hour, int minute, int second, int millisecond)
        {
            value = new DateTime(year, month, day, hour, minute, second, millisecond);
        }

        public ChartCalendar(double msecs)
        {
            value = FromMsecs(msecs);
        }

        public static DateTime FromMsecs(double msecs)
        {
            return new DateTime((long)Math.Round(msecs * TimeSpan.TicksPerMillisecond));
        }

        public void SetDateTimeValue(DateTime dt)
        {
            value = dt;
        }

        public DateTime GetDateTimeValue()
        {
            return value;
        }

        public long GetCalendarMsecs()
        {
            return value.Ticks / TimeSpan.TicksPerMillisecond;
        }

        public void SetCalendarMsecs(double msecs)
        {
            value = FromMsecs(msecs);
        }

        /// <summary>Adds amount units of the calendar field (BC_SECOND, BC_MINUTE ...).</summary>
        public void Add(int field, double amount)
        {
            switch (field)
            {
                case BC_MILLISECOND: value = value.AddMilliseconds(amount); break;
                case BC_SECOND: value = value.AddSeconds(amount); break;
                case BC_MINUTE: value = value.AddMinutes(amount); break;
                case BC_HOUR: value = value.AddHours(amount); break;
                case BC_DAY: value = value.AddDays(amount); break;
                case BC_MONTH: value = value.AddMonths((int)amount); break;
                case BC_YEAR: value = value.AddYears((int)amount); break;
            }
        }

        /// <summary>The width in milliseconds of count units of a calendar field.</summary>
        public static double GetCalendarWidthValue(int field, double count)
        {
            switch (field)
            {
                case BC_MILLISECOND: return count;
                case BC_SECOND: return count * 1000.0;
                case BC_MINUTE: return count * 60000.0;
                case BC_HOUR: return count * 3600000.0;
                case BC_DAY: return count * 86400000.0;
                case BC_MONTH: return count * 30.0 * 86400000.0;
                case BC_YEAR: return count * 365.0 * 86400000.0;
            }
            return count;
        }

        public override string ToString()
        {
            return value.ToString();
        }

        public string ToString(string format)
        {
            return value.ToString(format);
        }

        public object Clone()
        {
            return new ChartCalendar(value);
        }
    }

    /// <summary>Result of a nearest-point search over a plot object.</summary>
    public class NearestPointData
    {
        public int nearestPointIndex = -1;
        public int nearestGroupIndex = -1;
        public Point2D nearestPoint = new Point2D();
        public Point2D actualPoint = new Point2D();
        public double nearestPointMinDistance = double.MaxValue;
        public bool nearestPointValid;

        public int NearestPointIndex
        {
            get { return nearestPointIndex; }
            set { nearestPointIndex = value; }
        }

        public int GetNearestPointIndex() { return nearestPointIndex; }

        public int GetNearestGroupIndex() { return nearestGroupIndex; }

        public void Copy(NearestPointData source)
        {
            if (source == null) return;
            nearestPointIndex = source.nearestPointIndex;
            nearestGroupIndex = source.nearestGroupIndex;
            nearestPoint = (Point2D)source.nearestPoint.Clone();
            actualPoint = (Point2D)source.actualPoint.Clone();
            nearestPointMinDistance = source.nearestPointMinDistance;
            nearestPointValid = source.nearestPointValid;
        }

        public void Reset()
        {
            nearestPointIndex = -1;
            nearestGroupIndex = -1;
            nearestPointMinDistance = double.MaxValue;
            nearestPointValid = false;
        }
    }

    /// <summary>A plot line width in pixels.</summary>
    public struct PlotLineWidth
    {
        private readonly int width;

        public PlotLineWidth(int width)
        {
            this.width = width;
        }

        public static explicit operator PlotLineWidth(int width)
        {
            return new PlotLineWidth(width);
        }

        public static implicit operator int(PlotLineWidth w)
        {
            return w.width;
        }
    }
}

// Stands in for the outside 2-D chart engine that SelroVo and JalleRio.UI draw their charts with
// (no registry serves it): utilities - number/time formatting, min/max, nearest-point search,
// comma-separated data log reading/writing, and printing a ChartView. Written from the callers in
// SelroVo and JalleRio.UI.
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace SelroVo
{
    /// <summary>Static helpers of the chart engine.</summary>
    public static class ChartSupport
    {
        public const int NOERROR = 0;

        /// <summary>Number formats (NumToString, labels): fixed, fixed with group separators,
        /// scientific, percent (value x 100), currency, probability (value x 100, no sign),
        /// sigma (signed), general.</summary>
        public const int DECIMALFORMAT = 0;
        public const int NUMBERFORMAT = 1;
        public const int SCIENTIFICFORMAT = 2;
        public const int PERCENTFORMAT = 5;
        public const int CURRENCYFORMAT = 8;
        public const int PROBABILITYFORMAT = 10;
        public const int SIGMAFORMAT = 12;
        public const int GENERALFORMAT = 30;

        /// <summary>Nearest-point modes: by x only, by y only, by distance.</summary>
        public const int NEAREST_X = 0;
        public const int NEAREST_Y = 1;
        public const int NEAREST_EUCLIDEAN = 2;

        private static readonly Random random = new Random();

        /// <summary>
        /// Formats v with decpos decimals in the given format. suffixes (e.g. "KMBT") abbreviate
        /// thousands, millions, billions, trillions when given.
        /// </summary>
        public static string NumToString(double v, int format, int decpos, string suffixes)
        {
            if (double.IsNaN(v) || double.IsInfinity(v)) return "";
            int dp = Math.Max(0, Math.Min(decpos, 15));
            string suffix = "";
            if (!string.IsNullOrEmpty(suffixes) && (format == DECIMALFORMAT || format == NUMBERFORMAT))
            {
                int k = 0;
                while (Math.Abs(v) >= 1000 && k < suffixes.Length)
                {
                    v /= 1000;
                    suffix = suffixes[k].ToString();
                    k++;
                }
            }
            switch (format)
            {
                case NUMBERFORMAT: return v.ToString("N" + dp, CultureInfo.CurrentCulture) + suffix;
                case SCIENTIFICFORMAT: return v.ToString("E" + dp, CultureInfo.CurrentCulture);
                case PERCENTFORMAT: return (v * 100).ToString("F" + dp, CultureInfo.CurrentCulture) + "%";
                case CURRENCYFORMAT: return v.ToString("C" + dp, CultureInfo.CurrentCulture);
                case PROBABILITYFORMAT: return (v * 100).ToString("F" + dp, CultureInfo.CurrentCulture);
                case SIGMAFORMAT: return (v > 0 ? "+" : "") + v.ToString("F" + dp, CultureInfo.CurrentCulture);
                case GENERALFORMAT: return v.ToString(CultureInfo.CurrentCulture) + suffix;
                default: return v.ToString("F" + dp, CultureInfo.CurrentCulture) + suffix;
            }
        }

        /// <summary>
        /// Formats a time: 0 general, 1 short date, 2 short time, 3 long time, 4 month/day,
        /// 5 month/day hour:minute, 6 date and time with seconds, 7 time with seconds, 31 custom.
        /// </summary>
        public static string TimeToString(DateTime t, int format, string custom)
        {
            switch (format)
            {
                case 1: return t.ToString("d");
                case 2: return t.ToString("t");
                case 3: return t.ToString("T");
                case 4: return t.ToString("MM/dd");
                case 5: return t.ToString("MM/dd HH:mm");
                case 6: return t.ToString("MM/dd/yy HH:mm:ss");
                case 7: return t.ToString("HH:mm:ss");
                case TimeLabel.CUSTOM_FORMAT: return string.IsNullOrEmpty(custom) ? t.ToString("g") : t.ToString(custom);
                default: return string.IsNullOrEmpty(custom) ? t.ToString("g") : t.ToString(custom);
            }
        }

        /// <summary>Decimals needed to show multiples of step (0 for whole numbers, at most 10).</summary>
        public static int DecimalsFor(double step)
        {
            step = Math.Abs(step);
            if (step == 0 || double.IsNaN(step) || double.IsInfinity(step)) return 0;
            int d = 0;
            while (d < 10 && Math.Abs(step * Math.Pow(10, d) - Math.Round(step * Math.Pow(10, d))) > 1e-6 * step * Math.Pow(10, d)) d++;
            return d;
        }

        public static double GetMinimum(double[] v)
        {
            double m = double.MaxValue;
            foreach (double x in v) if (x < m) m = x;
            return m;
        }

        public static double GetMaximum(double[] v)
        {
            double m = -double.MaxValue;
            foreach (double x in v) if (x > m) m = x;
            return m;
        }

        public static double GetMinimum(DoubleArray v) { return GetMinimum(v.GetElements()); }

        public static double GetMaximum(DoubleArray v) { return GetMaximum(v.GetElements()); }

        public static bool BGoodValue(double v)
        {
            return v != ChartObj.rBadDataValue && !double.IsNaN(v) && !double.IsInfinity(v);
        }

        public static bool BGoodValue(double x, double y) { return BGoodValue(x) && BGoodValue(y); }

        public static double GetRandomDouble()
        {
            lock (random) return random.NextDouble();
        }

        public static int ClampInt(int v, int min, int max)
        {
            return Math.Max(min, Math.Min(max, v));
        }

        /// <summary>True when a and b differ by no more than epsilon.</summary>
        public static bool NearTest(double a, double b, double epsilon)
        {
            return Math.Abs(a - b) <= Math.Abs(epsilon);
        }

        /// <summary>log10 that returns a large negative number for values at or below zero.</summary>
        public static double Log10Ex(double v)
        {
            return v > 0 ? Math.Log10(v) : -300;
        }

        /// <summary>An antenna angle (0 at north, clockwise) as a polar angle (0 at east, anticlockwise).</summary>
        public static double AntennaToPolar(double angle)
        {
            double a = 90.0 - angle;
            while (a < 0) a += 360.0;
            while (a >= 360.0) a -= 360.0;
            return a;
        }

        public static void SwapCoords(Point2D p)
        {
            p.SetLocation(p.Y, p.X);
        }

        /// <summary>True when o's class, or one of its base classes, has the given name.</summary>
        public static bool IsKindOf(object o, string typename)
        {
            for (Type t = o == null ? null : o.GetType(); t != null; t = t.BaseType)
                if (t.Name == typename) return true;
            return false;
        }

        public static double Distance(PointF a, PointF b, int nmode)
        {
            if (nmode == NEAREST_X) return Math.Abs(a.X - b.X);
            if (nmode == NEAREST_Y) return Math.Abs(a.Y - b.Y);
            double dx = a.X - b.X, dy = a.Y - b.Y;
            return Math.Sqrt(dx * dx + dy * dy);
        }

        /// <summary>
        /// The point of dataset nearest the physical point testpoint, measured in device pixels
        /// (by x, by y or by distance); fills np and returns whether a valid point was found.
        /// </summary>
        public static bool CalcNearestPoint(PhysicalCoordinates scale, SimpleDataset dataset, bool swap, Point2D testpoint, int nmode, NearestPointData np)
        {
            if (scale == null || dataset == null || np == null) return false;
            PointF t = scale.PhysToDevice(testpoint.X, testpoint.Y);
            double best = double.MaxValue;
            bool found = false;
            for (int i = 0; i < dataset.NumberDatapoints; i++)
            {
                if (!dataset.CheckValidData(scale, i)) continue;
                double x = swap ? dataset.YData[i] : dataset.XData[i], y = swap ? dataset.XData[i] : dataset.YData[i];
                double d = Distance(t, scale.PhysToDevice(x, y), nmode);
                if (d < best)
                {
                    best = d;
                    found = true;
                    np.nearestPointIndex = i;
                    np.nearestPoint.SetLocation(dataset.XData[i], dataset.YData[i]);
                }
            }
            np.nearestPointValid = found;
            np.nearestPointMinDistance = best;
            np.actualPoint.SetLocation(testpoint);
            return found;
        }
    }

    /// <summary>Comma-separated values: one field per Write/Read, Writeln/Readln end a row.</summary>
    public class CSV
    {
        public string TimeDateFormatString { get; set; } = "yyyy-MM-dd HH:mm:ss";

        private static string Quote(string s)
        {
            s = s ?? "";
            if (s.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0) return s;
            return "\"" + s.Replace("\"", "\"\"") + "\"";
        }

        public void Write(StreamWriter w, string s) { w.Write(Quote(s) + ","); }

        public void WriteLong(StreamWriter w, long v) { w.Write(v.ToString(CultureInfo.InvariantCulture) + ","); }

        public void WriteDouble(StreamWriter w, double v) { w.Write(v.ToString("R", CultureInfo.InvariantCulture) + ","); }

        public void WriteTime(StreamWriter w, ChartCalendar t) { Write(w, t.GetDateTimeValue().ToString(TimeDateFormatString, CultureInfo.InvariantCulture)); }

        public void Writeln(StreamWriter w) { w.WriteLine(); }

        /// <summary>The next field of the current row ("" at the end of the row).</summary>
        public string Read(StreamReader r)
        {
            StringBuilder sb = new StringBuilder();
            int c = r.Peek();
            if (c == '"')
            {
                r.Read();
                while ((c = r.Read()) != -1)
                {
                    if (c == '"')
                    {
                        if (r.Peek() == '"') sb.Append((char)r.Read());
                        else break;
                    }
                    else sb.Append((char)c);
                }
            }
            else
                while ((c = r.Peek()) != -1 && c != ',' && c != '\r' && c != '\n') sb.Append((char)r.Read());
            if (r.Peek() == ',') r.Read();
            return sb.ToString();
        }

        public long ReadLong(StreamReader r)
        {
            long v;
            return long.TryParse(Read(r).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : 0;
        }

        public double ReadDouble(StreamReader r)
        {
            double v;
            return double.TryParse(Read(r).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0;
        }

        public ChartCalendar ReadTime(StreamReader r)
        {
            string s = Read(r).Trim();
            DateTime t;
            if (!DateTime.TryParseExact(s, TimeDateFormatString, CultureInfo.InvariantCulture, DateTimeStyles.None, out t))
                DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out t);
            return new ChartCalendar(t);
        }

        /// <summary>Skips the rest of the current row.</summary>
        public void Readln(StreamReader r)
        {
            int c;
            while ((c = r.Read()) != -1 && c != '\n') { }
        }

        /// <summary>Counts the rows of the stream, then goes back to its start.</summary>
        public int GetFileNumRows(StreamReader r)
        {
            int n = 0;
            while (r.ReadLine() != null) n++;
            r.BaseStream.Seek(0, SeekOrigin.Begin);
            r.DiscardBufferedData();
            return n;
        }

        public object Clone()
        {
            return new CSV { TimeDateFormatString = TimeDateFormatString };
        }
    }

    /// <summary>Prints, previews and sets up the page of a ChartView (see ChartView.PrintPage).</summary>
    public class ChartPrint
    {
        private readonly bool silent;

        public ChartView PrintChartView { get; set; }
        public PrintDocument PrintDoc { get; } = new PrintDocument();
        public PageSettings PrintPageSettings { get; set; }

        public ChartPrint()
        {
            PrintPageSettings = PrintDoc.DefaultPageSettings;
            PrintDoc.PrintPage += PrintDocPrintPage;
        }

        public ChartPrint(ChartView view, bool silent) : this()
        {
            PrintChartView = view;
            this.silent = silent;
        }

        private void PrintDocPrintPage(object sender, PrintPageEventArgs ev)
        {
            if (PrintChartView == null)
            {
                ev.HasMorePages = false;
                return;
            }
            PrintChartView.PrintPage(ev);
        }

        /// <summary>Shows the printer dialog (skipped when silent); true to go on printing.</summary>
        public bool DoPrintDialog()
        {
            if (silent) return true;
            using (PrintDialog d = new PrintDialog())
            {
                d.Document = PrintDoc;
                d.UseEXDialog = true;
                return d.ShowDialog() == DialogResult.OK;
            }
        }

        /// <summary>Prints the view.</summary>
        public void DocPrintPage(object sender, EventArgs e)
        {
            if (PrintChartView == null) return;
            PrintDoc.DefaultPageSettings = PrintPageSettings;
            PrintDoc.Print();
        }

        public void PageSetupItem(object sender, EventArgs e)
        {
            using (PageSetupDialog d = new PageSetupDialog())
            {
                d.PageSettings = PrintPageSettings;
                d.PrinterSettings = PrintDoc.PrinterSettings;
                if (d.ShowDialog() == DialogResult.OK) PrintPageSettings = d.PageSettings;
            }
        }

        public void PrintPreviewItem(object sender, EventArgs e)
        {
            if (PrintChartView == null) return;
            PrintDoc.DefaultPageSettings = PrintPageSettings;
            using (PrintPreviewDialog d = new PrintPreviewDialog())
            {
                d.Document = PrintDoc;
                d.ShowDialog();
            }
        }
    }
}

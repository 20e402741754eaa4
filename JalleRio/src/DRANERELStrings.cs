using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using JalleRio.Properties;
using Newtonsoft.Json;

namespace JalleRio
{
    /// <summary>
    /// String, date and format helpers shared by every part of the product; also known as
    /// HSIStrings (a global using alias). Stored dates are packed digit strings
    /// "yyyyMMddHHmmssfff" (17 digits, the long form); database DATETIME columns keep the first
    /// 16 digits. The show-time setting picks the time precision: 0 minutes, 1 seconds,
    /// 2 hundredths, 3 milliseconds.
    /// </summary>
    public static partial class DRANERELStrings
    {
        /// <summary>Marker value of a defect list's overproc attribute meaning "the current inspection process".</summary>
        public const string USETHECURRENTINSPECTIONPROCESS = "USETHECURRENTINSPECTIONPROCESS";

        private const string LongDateFormat = "yyyyMMddHHmmssfff";

        #region Text

        /// <summary>Fills the {0}.. placeholders of a resource text.</summary>
        public static string GetResourceString(string fmt, params object[] args)
        {
            return string.Format(CultureInfo.CurrentCulture, fmt, args);
        }

        public static string CrLf() { return "\r\n"; }

        public static string CrLfx2() { return "\r\n\r\n"; }

        public static string Tab() { return "\t"; }

        public static string Left(string s, int length)
        {
            return s.Length <= length ? s : s.Substring(0, length);
        }

        public static string Right(string s, int length)
        {
            return s.Length <= length ? s : s.Substring(s.Length - length);
        }

        public static string ReplaceFirst(string s, string oldValue, string newValue)
        {
            int pos = s.IndexOf(oldValue, StringComparison.Ordinal);
            return pos < 0 ? s : s.Substring(0, pos) + newValue + s.Substring(pos + oldValue.Length);
        }

        /// <summary>
        /// Splits at separator; separators inside a pair of qualifier strings do not split, and
        /// the qualifiers are removed.
        /// </summary>
        public static string[] Split(string text, string separator, string qualifier, bool removeEmpty)
        {
            StringSplitOptions opt = removeEmpty ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None;
            if (string.IsNullOrEmpty(qualifier))
                return text.Split(new[] { separator }, opt);
            List<string> parts = new List<string>();
            StringBuilder part = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; )
            {
                if (string.CompareOrdinal(text, i, qualifier, 0, qualifier.Length) == 0)
                {
                    quoted = !quoted;
                    i += qualifier.Length;
                }
                else if (!quoted && string.CompareOrdinal(text, i, separator, 0, separator.Length) == 0)
                {
                    parts.Add(part.ToString());
                    part.Clear();
                    i += separator.Length;
                }
                else
                {
                    part.Append(text[i++]);
                }
            }
            parts.Add(part.ToString());
            return parts.Where(p => !removeEmpty || p.Length > 0).ToArray();
        }

        /// <summary>Pipe-separated list to items; with args the text is first filled like GetResourceString. Empty text gives no items.</summary>
        public static string[] SplitPipes(string s, params object[] args)
        {
            if (args.Length > 0)
                s = GetResourceString(s, args);
            return string.IsNullOrEmpty(s) ? new string[0] : s.Split('|');
        }

        public static string AddPipes(List<string> items)
        {
            return string.Join("|", items);
        }

        public static bool ContainsWord(string text, string word)
        {
            return Regex.IsMatch(text, @"\b" + Regex.Escape(word) + @"\b", RegexOptions.IgnoreCase);
        }

        /// <summary>Web and file links found in a text, each once.</summary>
        public static List<string> FindLinks(string text)
        {
            return Regex.Matches(text, @"(https?://|ftp://|file://|www\.)[^\s""<>]+", RegexOptions.IgnoreCase)
                .Cast<Match>().Select(m => m.Value).Distinct().ToList();
        }

        /// <summary>True when position index lies inside a quoted SQL string (an odd number of quotes precede it).</summary>
        public static bool InsideSQLString(string sql, int index)
        {
            int quotes = 0;
            for (int i = 0; i < index && i < sql.Length; i++)
                if (sql[i] == '\'') quotes++;
            return quotes % 2 == 1;
        }

        /// <summary>Removes -- line comments and /* */ block comments that are outside quoted strings.</summary>
        public static string LoseSQLComments(string sql)
        {
            StringBuilder sb = new StringBuilder(sql.Length);
            bool inString = false;
            for (int i = 0; i < sql.Length; i++)
            {
                if (!inString && string.CompareOrdinal(sql, i, "--", 0, 2) == 0)
                {
                    while (i < sql.Length && sql[i] != '\n' && sql[i] != '\r') i++;
                    if (i < sql.Length) sb.Append(sql[i]);
                    continue;
                }
                if (!inString && string.CompareOrdinal(sql, i, "/*", 0, 2) == 0)
                {
                    int end = sql.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = end < 0 ? sql.Length : end + 1;
                    continue;
                }
                if (sql[i] == '\'') inString = !inString;
                sb.Append(sql[i]);
            }
            return sb.ToString();
        }

        /// <summary>One address, or several separated by ';' or ','; a blank text passes only when allowBlank is set.</summary>
        public static bool ValidEmailAddress(string address, bool allowBlank)
        {
            if (string.IsNullOrWhiteSpace(address))
                return allowBlank;
            return address.Split(';', ',').Where(a => a.Trim().Length > 0)
                .All(a => Regex.IsMatch(a.Trim(), @"^[^@\s]+@[^@\s]+\.[^@\s]+$"));
        }

        /// <summary>Value of key in a "key=value;key=value" text, or "" when absent.</summary>
        public static string GetKeyValue(string connStr, string key)
        {
            Dictionary<string, string> d = GetAllKeys(new[] { key }, connStr);
            return d.ContainsKey(key) ? d[key] : string.Empty;
        }

        /// <summary>The listed keys found in a "key=value;key=value" text (names compared without case), under the caller's spelling.</summary>
        public static Dictionary<string, string> GetAllKeys(string[] keys, string connStr)
        {
            Dictionary<string, string> found = new Dictionary<string, string>();
            foreach (string part in connStr.Split(';'))
            {
                int eq = part.IndexOf('=');
                if (eq < 0) continue;
                string name = part.Substring(0, eq).Trim();
                string key = keys.FirstOrDefault(k => string.Equals(k, name, StringComparison.OrdinalIgnoreCase));
                if (key != null && !found.ContainsKey(key))
                    found.Add(key, part.Substring(eq + 1).Trim());
            }
            return found;
        }

        /// <summary>Value of an attribute in the first start tag of element in XML text, or "".</summary>
        public static string GetAttribute(string text, string element, string attribute)
        {
            Match tag = Regex.Match(text, "<" + Regex.Escape(element) + @"\b[^>]*>");
            if (!tag.Success) return string.Empty;
            Match attr = Regex.Match(tag.Value, @"\s" + Regex.Escape(attribute) + @"\s*=\s*(""([^""]*)""|'([^']*)')");
            return attr.Success ? WebUtility.HtmlDecode(attr.Groups[2].Success ? attr.Groups[2].Value : attr.Groups[3].Value) : string.Empty;
        }

        /// <summary>
        /// Sets (or adds) an attribute in the first start tag of element in XML text; fix escapes
        /// quotes in the value.
        /// </summary>
        public static string SetAttr(string text, string element, string attribute, string value, bool fix = true)
        {
            Match tag = Regex.Match(text, "<" + Regex.Escape(element) + @"\b[^>]*>");
            if (!tag.Success) return text;
            string attrText = attribute + "=\"" + (fix ? XML.FixAttribute(value) : value) + "\"";
            Regex attr = new Regex(@"(?<=\s)" + Regex.Escape(attribute) + @"\s*=\s*(""[^""]*""|'[^']*')");
            string newTag = attr.IsMatch(tag.Value)
                ? attr.Replace(tag.Value, attrText.Replace("$", "$$"), 1)
                : Regex.Replace(tag.Value, @"\s*/?>$", m => " " + attrText + m.Value.Trim());
            return text.Substring(0, tag.Index) + newTag + text.Substring(tag.Index + tag.Length);
        }

        #endregion Text

        #region Dates

        /// <summary>Packed long-date text "yyyyMMddHHmmssfff".</summary>
        public static string DateToStr(this DateTime dt)
        {
            return dt.ToString(LongDateFormat, CultureInfo.InvariantCulture);
        }

        public static long DateToLong(this DateTime dt)
        {
            return long.Parse(DateToStr(dt), CultureInfo.InvariantCulture);
        }

        public static DateTime LongToDate(long value)
        {
            return StrToDate(value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// Reads a packed date of at least 8 digits (yyyyMMdd, then HH, mm, ss and a fraction of
        /// a second; missing parts are 0). Other text is read as a date in the current culture.
        /// DateTime.MaxValue means it could not be read.
        /// </summary>
        public static DateTime StrToDate(this string text)
        {
            string s = (text ?? string.Empty).Trim();
            DateTime dt;
            if (s.Length > 0 && s.All(char.IsDigit))
            {
                if (s.Length < 8) return DateTime.MaxValue;
                s = s.PadRight(14, '0');
                string fraction = s.Length > 14 ? s.Substring(14) : "0";
                if (!DateTime.TryParseExact(s.Substring(0, 14), "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out dt))
                    return DateTime.MaxValue;
                return dt.AddMilliseconds(Math.Floor(double.Parse("0." + fraction, CultureInfo.InvariantCulture) * 1000));
            }
            return DateTime.TryParse(s, out dt) ? dt : DateTime.MaxValue;
        }

        /// <summary>A database DATETIME text (16 digits, or fewer) as a 17-digit long date.</summary>
        public static long DatabaseDateStrToLong(string dbDate)
        {
            return long.Parse(dbDate.Trim().PadRight(17, '0'), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The 16-digit DATETIME key cut to the show-time precision: 0 keeps minutes, 1 seconds,
        /// 2 and above hundredths; the dropped digits become 0.
        /// </summary>
        public static string GetTruncatedDBDateTime(this string dtStr, int showTime)
        {
            string s = dtStr.Trim().PadRight(16, '0').Substring(0, 16);
            int keep = showTime == 0 ? 12 : showTime == 1 ? 14 : 16;
            return s.Substring(0, keep).PadRight(16, '0');
        }

        /// <summary>Short date pattern of the regional settings, the date part DateTimeToI writes.</summary>
        public static string GetIntlFormat()
        {
            return CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;
        }

        /// <summary>Time in the regional time format at the show-time precision.</summary>
        public static string TimeToI(DateTime dt, int showTime)
        {
            return dt.ToString(timePattern(showTime));
        }

        /// <summary>Date and time in the regional format at the show-time precision; DateTimeIntToDate reads it back.</summary>
        public static string DateTimeToI(DateTime dt, int showTime = 3)
        {
            return dt.ToString(GetIntlFormat() + " " + timePattern(showTime));
        }

        public static string DateTimeToI(DateTime dt, JalleRio.Statistics.TimeResolution resolution)
        {
            return DateTimeToI(dt, (int)resolution);
        }

        /// <summary>Parses text written by DateTimeToI, with intlFormat as the date pattern. Throws when it cannot.</summary>
        public static DateTime DateTimeIntToDate(string value, string intlFormat)
        {
            DateTimeFormatInfo info = (DateTimeFormatInfo)CultureInfo.CurrentCulture.DateTimeFormat.Clone();
            info.ShortDatePattern = intlFormat;
            return DateTime.Parse(value, info);
        }

        /// <summary>A stored long date shown as DateTimeToI does; text that is not a date comes back unchanged.</summary>
        public static string StrToDateI(string dbDate, int showTime)
        {
            DateTime dt = StrToDate(dbDate);
            return dt == DateTime.MaxValue ? dbDate : DateTimeToI(dt, showTime);
        }

        /// <summary>Custom format string (DateTimePicker and ToString) for a time, with the short date first when date is set.</summary>
        public static string DateTimeFormat(bool date, TimeFormat format)
        {
            int showTime = format == TimeFormat.Minute ? 0
                : format == TimeFormat.TIME_LONG ? 2
                : format == TimeFormat.TIME_LONG_MS ? 3 : 1;
            return (date ? GetIntlFormat() + " " : string.Empty) + timePattern(showTime);
        }

        /// <summary>
        /// Date prefix for hour groups spanning start to end: divisor 1 with a month/day format
        /// inside one year, 2 (the short date) across years.
        /// </summary>
        public static void SetHourFormat(ref int timeDivisor, ref string timeSplitter, DateTime start, DateTime end)
        {
            if (start.Year == end.Year)
            {
                timeDivisor = 1;
                timeSplitter = CultureInfo.CurrentCulture.DateTimeFormat.MonthDayPattern;
            }
            else
            {
                timeDivisor = 2;
            }
        }

        /// <summary>
        /// Splits "period|spec|low|high". Missing or unreadable dates give defaultLow and the end
        /// of today.
        /// </summary>
        public static void ParsePeriodStr(string periodStr, out int period, out int spec, out DateTime lo, out DateTime hi, DateTime defaultLow)
        {
            string[] parts = (periodStr ?? string.Empty).Split('|');
            int.TryParse(parts[0], out period);
            spec = 0;
            if (parts.Length > 1) int.TryParse(parts[1], out spec);
            lo = parts.Length > 2 ? StrToDate(parts[2]) : DateTime.MaxValue;
            hi = parts.Length > 3 ? StrToDate(parts[3]) : DateTime.MaxValue;
            if (lo == DateTime.MaxValue) lo = defaultLow;
            if (hi == DateTime.MaxValue) hi = DateTime.Today.AddDays(1).AddMilliseconds(-1);
        }

        /// <summary>
        /// Header text for a fixed date range: the year, the month or the day when the range
        /// covers exactly that, otherwise the period's short label.
        /// </summary>
        public static string SmartPeriodLabel(HSICfg cfg, string periodStr)
        {
            int period, spec;
            DateTime lo, hi;
            ParsePeriodStr(periodStr, out period, out spec, out lo, out hi, DateTime.MinValue);
            DateTime next = hi.AddMilliseconds(1);
            if (lo.TimeOfDay == TimeSpan.Zero && next.TimeOfDay == TimeSpan.Zero)
            {
                if (lo.DayOfYear == 1 && next == lo.AddYears(1)) return lo.Year.ToString();
                if (lo.Day == 1 && next == lo.AddMonths(1)) return lo.ToString("Y");
                if (next == lo.AddDays(1)) return lo.ToShortDateString();
            }
            return new DRANERELPeriod(cfg, periodStr).PeriodLabel(true);
        }

        private static string timePattern(int showTime)
        {
            DateTimeFormatInfo f = CultureInfo.CurrentCulture.DateTimeFormat;
            switch (showTime)
            {
                case 0: return f.ShortTimePattern;
                case 1: return f.LongTimePattern;
                case 3: return f.LongTimePattern.Replace("ss", "ss.fff");
                default: return f.LongTimePattern.Replace("ss", "ss.ff");
            }
        }

        #endregion Dates

        #region Numbers, colours and fonts

        /// <summary>Fixed decimals (one more with showAdditionalDecimal); with an exponent the value is scaled and "E" + exponent appended.</summary>
        public static string FormatDouble(double value, int numDecimals, int? exponent = null, bool showAdditionalDecimal = false)
        {
            return DRANERELMath.FormatDbl(value, numDecimals + (showAdditionalDecimal ? 1 : 0), exponent.HasValue, exponent ?? 0);
        }

        /// <summary>A percentage value (already times 100) with two decimals and "%".</summary>
        public static string FormatPercent(double value)
        {
            return value.ToString("0.00") + "%";
        }

        public static string StripPercent(string s)
        {
            return s.Replace("%", string.Empty).Trim();
        }

        /// <summary>"#RRGGBB" (html, the stored form); otherwise the colour's name, or "#RRGGBB" when it has none.</summary>
        public static string ColorAsString(Color c, bool html = true)
        {
            if (!html && c.IsNamedColor) return c.Name;
            return "#" + c.R.ToString("X2") + c.G.ToString("X2") + c.B.ToString("X2");
        }

        /// <summary>Reads "#RRGGBB", a colour name or an ARGB number; Color.Transparent when it cannot.</summary>
        public static Color ColorFromString(string text)
        {
            string s = (text ?? string.Empty).Trim();
            int argb;
            try
            {
                if (s.StartsWith("#")) return ColorTranslator.FromHtml(s);
                Color named = Color.FromName(s);
                if (named.IsKnownColor) return named;
                if (int.TryParse(s, out argb)) return Color.FromArgb(argb);
            }
            catch (Exception) { }
            return Color.Transparent;
        }

        /// <summary>"name|size|style" (stored form, style bits 1 bold, 2 italic, 4 underline, 8 strikeout); otherwise the usual display text.</summary>
        public static string FontAsString(Font f, bool stored)
        {
            if (!stored) return new FontConverter().ConvertToString(f);
            return f.Name + "|" + f.SizeInPoints.ToString() + "|" + ((int)f.Style).ToString();
        }

        /// <summary>Reads the stored form of FontAsString; null when it cannot.</summary>
        public static Font FontFromString(string text)
        {
            string[] parts = (text ?? string.Empty).Split('|');
            float size = 8F;
            int style = 0;
            if (parts[0].Trim().Length == 0 || (parts.Length > 1 && !float.TryParse(parts[1], out size)) || (parts.Length > 2 && !int.TryParse(parts[2], out style)) || size <= 0)
                return null;
            return new Font(parts[0], size, (FontStyle)style);
        }

        #endregion Numbers, colours and fonts

        #region Product labels

        /// <summary>
        /// Header for a data column: a text from the column header resources, else the database
        /// column's configured label (part, trace, data ...), else the name itself. For the SPC and
        /// DMS data and grid types (the column picker's) a name that neither the header resources
        /// (some hold only the name) nor a label knows is no column of the data: its header is empty.
        /// </summary>
        public static string DataColumnHeader(object column, DataColumnType type, HSICfg cfg)
        {
            string name = column.ToString();
            bool dms = type.ToString().IndexOf("DMS", StringComparison.OrdinalIgnoreCase) >= 0
                || type == DataColumnType.DPUDetail || type == DataColumnType.ParetoDetail || type == DataColumnType.OEEDetail;
            System.Resources.ResourceManager rm = dms ? DColumnHeader.ResourceManager : VColumnHeader.ResourceManager;
            string text = resourceText(name, rm, DetColumnHeader.ResourceManager) ?? cfg.NiceDataBaseColumnName(name);
            bool dataColumn = type == DataColumnType.SPCData || type == DataColumnType.DMSData || type == DataColumnType.SPCGrid || type == DataColumnType.DMSGrid;
            return dataColumn && text.Equals(name, StringComparison.OrdinalIgnoreCase) && rm.GetString(name) == null && DetColumnHeader.ResourceManager.GetString(name) == null ? string.Empty : text;
        }

        /// <summary>Header for a detail column (DDetailColumn name).</summary>
        public static string DetailColumnHeader(object column, HSICfg cfg)
        {
            string name = column.ToString();
            return resourceText(name, DetColumnHeader.ResourceManager) ?? cfg.NiceDataBaseColumnName(name);
        }

        /// <summary>Label of a retrieval setting key (a VStatItem or DStatItem name); the key itself when it names neither.</summary>
        public static string RetrSettingLabel(string key, bool spc, StatLabels labels)
        {
            VStatItem v;
            DStatItem d;
            if (spc && Enum.TryParse(key, out v)) return labels.LabelOrDefaultSPC(v);
            if (!spc && Enum.TryParse(key, out d)) return labels.LabelOrDefaultDMS(d);
            return key;
        }

        /// <summary>Text of a DPU/OEE group-by value ("code" or "code|code2", -1 = none): standard groupings and 1000 + trace number.</summary>
        public static string GroupByText(string groupBy, HSICfg cfg)
        {
            List<string> texts = new List<string>();
            foreach (string part in groupBy.Split('|').Where(p => p.Trim() != "-1"))
            {
                int code;
                string text = int.TryParse(part, out code) ? JalleRio.Scripting.Commands.RetrievalDMS.GetDPUStr(cfg, code) : null;
                texts.Add(text ?? part);
            }
            return string.Join(", ", texts);
        }

        /// <summary>
        /// Text of an SPC grouping value (see GroupDlg.Value): "" for none, the anchor label, a
        /// date unit, a column's label, or the list of group start rows.
        /// </summary>
        public static string GroupText(object group, HSICfg cfg)
        {
            if (group is int[])
                return string.Join(", ", (int[])group);
            if (group is string)
                return cfg.NiceDataBaseColumnName(group.ToString().ToUpper());
            int code = group == null ? 0 : Convert.ToInt32(group);
            switch (code)
            {
                case 0: return string.Empty;
                case (int)RetrForceGroup.Anchor: return cfg.GetStr(CfgItem.anchorlabel);
                case (int)RetrForceGroup.Year_Period: return DateStr.Year;
                case (int)RetrForceGroup.Month_Period: return DateStr.Month;
                case (int)RetrForceGroup.Date: return DateStr.Day;
                case (int)RetrForceGroup.Date_xb2: return DateStr.Hour;
                case (int)RetrForceGroup.Quarter_Period: return DateStr.Quarter;
                case (int)RetrForceGroup.Week_Period: return DateStr.Week;
                default: return code.ToString();
            }
        }

        /// <summary>Text of a selected-defects value: "[process]" for a process's defects, else the number of listed defect ids.</summary>
        public static string SelectedDefectsText(string selected, string defectLabel)
        {
            if (string.IsNullOrWhiteSpace(selected))
                return Resources.NotSet;
            if (selected.StartsWith("[") && selected.EndsWith("]"))
                return GetResourceString(StdStr.DefectsForProc, defectLabel, selected.Substring(1, selected.Length - 2));
            return selected.Split(',').Count(s => s.Trim().Length > 0) + " " + defectLabel;
        }

        /// <summary>
        /// Name shown for a multiple filter ("a|b", "a||b") or a quick filter ("{...}"); RetrDlg
        /// finds multiple-filter nodes by this text.
        /// </summary>
        public static string MultipleFilterString(string filter)
        {
            if (filter.StartsWith("{") && filter.EndsWith("}"))
                return Resources.QuickFilter;
            return Resources.MultipleFilters;
        }

        /// <summary>An SPC filter's SQL with the database column names replaced by their configured labels (quoted text is left alone).</summary>
        public static string DisplaySPCFilter(string filter, HSICfg cfg)
        {
            return Regex.Replace(filter, @"\b(UDL\d+|DATA\d+|PARTNO|DATETIME|BYPASS|EVENT|CAUSE|ACTIONTAKEN|RTF|VFLAGS|SUBSIZE)\b",
                m => InsideSQLString(filter, m.Index) ? m.Value : cfg.NiceDataBaseColumnName(m.Value), RegexOptions.IgnoreCase);
        }

        /// <summary>Default report subtitle: the queried date range ("low - high" date/time stats).</summary>
        public static string DefaultSubTitle(bool spc)
        {
            return spc ? "^^012 - ^^011" : "^^007 - ^^006";
        }

        /// <summary>Name of a chart type from the chart resources (the default chart title).</summary>
        public static string DRANERELChartDesc(ChartType type, HSICfg cfg)
        {
            string key;
            if (!chartDescKeys.TryGetValue(type, out key))
                key = Regex.Replace(type.ToString(), "^(SpcMult|DmsMult|Spc|Dms)", string.Empty);
            return ChartStr.ResourceManager.GetString(key) ?? type.ToString();
        }

        public static string HSIChartDesc(ChartType type, HSICfg cfg)
        {
            return DRANERELChartDesc(type, cfg);
        }

        // Chart types whose resource name is not the type name without its family prefix.
        private static readonly Dictionary<ChartType, string> chartDescKeys = new Dictionary<ChartType, string>
        {
            { ChartType.SpcCusumChart, "CusumControlChart" },
            { ChartType.SpcEwmaChart, "EWMAChart" },
            { ChartType.SpcProbabilityPlot, "NormalProbabilityPlot" },
            { ChartType.SpcPerformance, "PerformanceChart" },
            { ChartType.SpcMultBoxWhisker, "BoxandWhiskerChart" },
            { ChartType.SpcPairedSampleTable, "PairedSampleData" },
            { ChartType.DmsYieldChart, "DPUYieldChart" },
            { ChartType.DmsMultYieldChart, "DPUYieldChart" },
            { ChartType.DmsCostChart, "DPUCostChart" },
            { ChartType.DmsMultCostChart, "DPUCostChart" },
            { ChartType.DialGaugeMult, "DialGauge" },
            { ChartType.SpcMultWebProcessCapability, "ProcessCapability" },
        };

        /// <summary>
        /// Reason text for an SPC outlier flag: negative = bypassed; bits 1-8 control limits,
        /// 4096-524288 runs, 1048576-8388608 zone rules.
        /// </summary>
        public static string SPCOutlierReason(object outlier, string ctrlLabel)
        {
            int flag;
            if (outlier == null || !int.TryParse(outlier.ToString(), out flag) || flag == 0)
                return string.Empty;
            if (flag < 0)
                return Resources.Bypass;
            List<string> reasons = new List<string>();
            if ((flag & 0xF) != 0) reasons.Add(GetResourceString(ChartStr.OutlierCtrl, ctrlLabel));
            if ((flag & 0xFF000) != 0) reasons.Add(ChartStr.OutlierRun);
            if ((flag & 0xF00000) != 0) reasons.Add(ChartStr.OutlierZone);
            return string.Join(", ", reasons);
        }

        /// <summary>Reason text for a DMS outlier flag: negative = bypassed, 1/2 = outside the control limits.</summary>
        public static string DMSOutlierReason(object outlier, string ctrlLabel)
        {
            int flag;
            if (outlier == null || !int.TryParse(outlier.ToString(), out flag) || flag == 0)
                return string.Empty;
            return flag < 0 ? Resources.Bypass : GetResourceString(ChartStr.OutlierCtrl, ctrlLabel);
        }

        /// <summary>
        /// One label per row of dt (columns Key, Filter, DateRange, Column, Index), made of the
        /// listed columns whose values differ between rows, joined by separator; the ListItem data
        /// is the row's Index.
        /// </summary>
        public static List<ListItem> SmartLabels(HSIADO ado, DataTable dt, string[] columns, string separator)
        {
            columns = columns ?? new[] { "Key", "Filter", "DateRange", "Column" };
            separator = separator ?? " - ";
            string[] used = columns.Where(c => dt.Columns.Contains(c)
                && (dt.Rows.Count == 1 || dt.AsEnumerable().Select(r => r[c].ToString()).Distinct().Count() > 1)).ToArray();
            List<ListItem> labels = new List<ListItem>();
            foreach (DataRow row in dt.Rows)
            {
                string label = string.Join(separator, used.Select(c => row[c].ToString().Trim()).Where(v => v.Length > 0));
                labels.Add(new ListItem(label.Length > 0 ? label : row["Key"].ToString(), row["Index"]));
            }
            return labels;
        }

        public static string MissingTablesMessage(IEnumerable<string> missing)
        {
            return GetResourceString(Resources.TablesMissing, string.Join(", ", missing));
        }

        // The first non-empty text found for name in the resource classes; a text equal to the
        // name is a placeholder and does not count.
        private static string resourceText(string name, params System.Resources.ResourceManager[] managers)
        {
            foreach (System.Resources.ResourceManager rm in managers)
            {
                string text = rm.GetString(name);
                if (!string.IsNullOrEmpty(text) && text != name) return text;
            }
            return null;
        }

        #endregion Product labels

        #region Files

        /// <summary>Backup path in the first user documents folder: name (encoded for a file name), the date and time, and the extension.</summary>
        public static string GetUserDocFilePath(HSICfg cfg, string name, string extension, DateTime dt)
        {
            if (!extension.StartsWith(".")) extension = "." + extension;
            return Path.Combine(cfg.GetPath(PathType.UserDoc1), FileNameUtility.Encode(name) + "_" + dt.ToString("yyyyMMddHHmmss") + extension);
        }

        /// <summary>A new file name in the temp folder starting with prefix.</summary>
        public static string GetTempFileName(string prefix, string extension)
        {
            string root = FileNameUtility.Clean(Path.GetFileNameWithoutExtension(prefix));
            return Path.Combine(Path.GetTempPath(), root + "_" + Guid.NewGuid().ToString("N").Substring(0, 8) + "." + extension.TrimStart('.'));
        }

        /// <summary>Up to length letters and digits of name, for building file names.</summary>
        public static string FileNameRoot(string name, int length)
        {
            return new string(name.Where(char.IsLetterOrDigit).Take(length).ToArray());
        }

        /// <summary>The first folder/root + two-digit number + extension that does not exist yet.</summary>
        public static string GetNewFileName(string folder, string root, string extension)
        {
            for (int i = 1; ; i++)
            {
                string path = Path.Combine(folder, root + i.ToString("00") + "." + extension);
                if (!File.Exists(path)) return path;
            }
        }

        #endregion Files

        #region Serialization

        public static string SerializeObject(object value)
        {
            return JsonConvert.SerializeObject(value);
        }

        public static string SerializeObject(object value, Formatting formatting)
        {
            return JsonConvert.SerializeObject(value, formatting);
        }

        public static string SerializeObject(object value, JsonSerializerSettings settings)
        {
            return JsonConvert.SerializeObject(value, settings);
        }

        public static string SerializeObject(object value, Formatting formatting, JsonSerializerSettings settings)
        {
            return JsonConvert.SerializeObject(value, formatting, settings);
        }

        public static T DeserializeObject<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        public static T DeserializeObject<T>(string json, JsonSerializerSettings settings)
        {
            return JsonConvert.DeserializeObject<T>(json, settings);
        }

        #endregion Serialization

        #region Passwords and encryption

        // The product's own key: the transform is reversible by anyone with this code and only
        // keeps values from being read at a glance.
        private static readonly byte[] cipherKey = Encoding.ASCII.GetBytes("DRANEREL");

        private static byte keyByte(int i)
        {
            return (byte)(cipherKey[i % cipherKey.Length] ^ (i * 29 + 113));
        }

        /// <summary>
        /// UTF-8 bytes XORed with a position key and chained to the previous output byte, plus a
        /// check byte, written as upper-case hex (safe in INI values and SQL text). "" stays "".
        /// </summary>
        public static string Encrypt(this string text)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;
            byte[] plain = Encoding.UTF8.GetBytes(text);
            StringBuilder sb = new StringBuilder((plain.Length + 1) * 2);
            byte prev = 0x5A, check = 0;
            for (int i = 0; i <= plain.Length; i++)
            {
                byte b = i < plain.Length ? plain[i] : check;
                check += b;
                prev = (byte)(b ^ keyByte(i) ^ prev);
                sb.Append(prev.ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>Reverses Encrypt; throws FormatException for text Encrypt did not make.</summary>
        public static string Decrypt(this string text)
        {
            if (string.IsNullOrEmpty(text)) return string.Empty;
            if (text.Length % 2 != 0 || text.Length < 4) throw new FormatException(Resources.DecryptError);
            byte[] plain = new byte[text.Length / 2 - 1];
            byte prev = 0x5A, check = 0;
            for (int i = 0; i <= plain.Length; i++)
            {
                byte c = byte.Parse(text.Substring(i * 2, 2), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture);
                byte b = (byte)(c ^ keyByte(i) ^ prev);
                prev = c;
                if (i < plain.Length) { plain[i] = b; check += b; }
                else if (b != check) throw new FormatException(Resources.DecryptError);
            }
            return Encoding.UTF8.GetString(plain);
        }

        /// <summary>
        /// The back-door password. No back-door value exists for this product, so it is a text no
        /// one can type (it holds control characters), the same on every run.
        /// </summary>
        public static string BackDoor()
        {
            return "\u0001\u0002BACKDOOR\u0003";
        }

        /// <summary>The password of the day for day; as BackDoor(), nothing that can be typed.</summary>
        public static string BackDoor(DateTime day)
        {
            return BackDoor();
        }

        /// <summary>
        /// A decrypted stored password is "&lt;id&gt; &lt;password&gt;". When it starts with this
        /// user's (or configuration's) id, pw becomes the password alone and the result is false;
        /// otherwise it is bad (true) and pw is left as it was.
        /// </summary>
        public static bool BadPassword(int id, ref string pw)
        {
            string prefix = id.ToString(CultureInfo.InvariantCulture) + " ";
            if (pw == null || !pw.StartsWith(prefix, StringComparison.Ordinal)) return true;
            pw = pw.Substring(prefix.Length);
            return false;
        }

        #endregion Passwords and encryption

        #region Machine

        /// <summary>Whether this runs in a remote desktop session (Windows only).</summary>
        public static bool IsRemoteSession()
        {
            return Environment.OSVersion.Platform == PlatformID.Win32NT && SystemInformation.TerminalServerSession;
        }

        /// <summary>"-" and the session id in a remote session, otherwise "" (appended to the physical id).</summary>
        public static string RemoteSessionID()
        {
            return IsRemoteSession() ? "-" + Process.GetCurrentProcess().SessionId : string.Empty;
        }

        /// <summary>MAC address "XX:XX:XX:XX:XX:XX" of the first working network adapter, or "".</summary>
        public static string GetMACAddress()
        {
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus != OperationalStatus.Up || nic.NetworkInterfaceType == NetworkInterfaceType.Loopback)
                    continue;
                byte[] mac = nic.GetPhysicalAddress().GetAddressBytes();
                if (mac.Length == 6)
                    return string.Join(":", mac.Select(b => b.ToString("X2")));
            }
            return string.Empty;
        }

        #endregion Machine

        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (T item in items)
                action(item);
        }
    }
}

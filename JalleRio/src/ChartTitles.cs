/*
 * Converts chart titles between three forms: text with labels in braces or brackets, text with
 * numbered placeholders (^^ or ~~ followed by three or four digits), and text with stat values
 * filled in. Decode turns known labels into placeholders using a label-to-number dictionary that
 * is cached in static fields and rebuilt only when the stats object's key changes. RTFDisplay
 * turns placeholders back into bracketed labels and reports where each substitution landed.
 * Display replaces placeholders with values, applying any FORMAT"..." pattern first. All paths
 * read values from DStats or VStats objects and share blankAllowed to decide when an empty value
 * still counts.
 */
using JalleRio.Statistics;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;

namespace JalleRio
{
    public class ChartTitles
    {
        /// <summary>
        /// Sentinel that statNum returns for a label with no dictionary entry; replaceLabels leaves
        /// such a label untouched.
        /// </summary>
        private const int NotFound = 9999;

        // keep the Label : Stat # in a dictionary for quick lookup
        // since many of these titles will occur in group or long
        // runs of reports
        private static string lastKey = string.Empty;
        /// <summary>
        /// Maps label text to stat number and is shared by every call. buildDictionary replaces it
        /// when the stat key changes, and Decode writes caller-supplied extra entries into it,
        /// which then persist until the next rebuild.
        /// </summary>
        private static Dictionary<string, int> lblDict;

        /// <summary>
        /// Returns the title with each resolved placeholder turned back into its label. It fills
        /// num with one {start, length} pair per substitution, in the order the markers were
        /// handled, giving the marker's index at that moment and the length of the inserted text.
        /// </summary>
        public static string RTFDisplay(string text, object statObj, out List<int[]> num, string defChtTitle, HSICfg cfg)
        {
            num = new List<int[]>();
            // "~~999" stands for an empty title and is returned as empty before any scanning, so
            // num stays empty; Display treats it the same way.
            if (text == "~~999") return string.Empty;
            return displayText(text, statObj, ref num, defChtTitle, cfg);
        }

        private static string displayText(string text, object statObj, ref List<int[]> num, string defChtTitle, HSICfg cfg)
        {
            if (text == null) {
                return string.Empty;
            }

            string z = text;
            // location of next substitution string ^^ or ~~
            int xStart = 0, yStart = 0;
            // xStart and yStart are separate search origins for the two marker kinds, so a marker
            // left in place can be skipped without losing the other kind's position.
            int x = z.IndexOf("^^", xStart), y = z.IndexOf("~~", yStart);

            if (z.Length == 0) {
                return string.Empty;
            }

            while (x > -1 || y > -1) {
                bool both = false;
                // The earlier of the two markers is handled first; for example, with x = 6 and y =
                // 0 the ~~ marker at 0 is taken. ~~ is also chosen whenever no ^^ remains.
                bool usey = y > -1 && (y < x || x == -1);
                int start = x;
                if (usey) {
                    start = y;
                }
                // The placeholder is two marker characters followed by three digits, or four when
                // a fourth digit follows; a marker within five characters of the end is left as
                // it is.
                string num2 = z.Length - start - 2 >= 3 ? z.Substring(start + 2, 3) : string.Empty;
                if (z.Substring(start + 2).Length > 3) {
                    if (char.IsDigit(z.Substring(start + 2)[3])) {
                        num2 = z.Substring(start + 2, 4);
                    }
                }
                int statn;
                // A non-numeric tail such as "^^ab1" fails to parse, so the marker is left as it
                // is and skipped.
                if (int.TryParse(num2, out statn)) {
                    // 888 always becomes "{Chart Title}" with braces, whichever marker was used,
                    // and needs no stats object; Decode maps that text back to ^^888. Since both
                    // stays false here, the search origin also moves on by one.
                    if (statn == 888) {
                        // chart title, hasn't been set yet
                        num2 = "{Chart Title}";
                        z = replaceText(z, num2, start, ref num);
                    }
                    else {
                        string lblStr;
                        // The exact-type test means a subclass of DStats or VStats is not matched.
                        // With any other stats object, or a null one, only the 888 placeholder is
                        // replaced.
                        if (statObj != null && statObj.GetType() == typeof(DStats)) {
                            DStats ds = (DStats)statObj;
                            // Numbers 701 to 999 refer to user-defined columns read from the last
                            // row of the data table; for example, 703 reads column "UDL3". With no
                            // rows or no such column the value is empty. The label comes from the
                            // LastItem resource with that trace's label.
                            if (statn > 700 && statn < 1000) {
                                DataTable dt = ds.GetDataTable();
                                string udlVar = "UDL" + (statn - 700);
                                if (dt.Rows.Count > 0 && dt.Columns.Contains(udlVar)) {
                                    num2 = dt.Rows[dt.Rows.Count - 1][udlVar].ToString().Trim();
                                }
                                else {
                                    num2 = string.Empty;
                                }
                                lblStr = HSIStrings.GetResourceString(ChartStr.LastItem, cfg.TraceLabel(statn - 700));
                            }
                            else {
                                num2 = ds.StatStr(statn).Trim();
                                lblStr = ds.StatLabel(statn);
                            }
                            // The value only decides whether the placeholder becomes a label; the
                            // inserted text is always the label, in brackets for ~~ and braces for
                            // ^^. An empty value keeps the placeholder unless blankAllowed permits
                            // it.
                            if (num2.Length > 0 || blankAllowed(statn, false)) {
                                num2 = lblStr;
                                if (usey) {
                                    num2 = "[" + num2 + "]";
                                }
                                else {
                                    num2 = "{" + num2 + "}";
                                }
                                z = replaceText(z, num2, start, ref num);
                                both = true;
                            }
                        }
                        else if (statObj != null && statObj.GetType() == typeof(VStats)) {
                            VStats vs = (VStats)statObj;
                            // StatIDNumber maps the placeholder number to a VStats id, and
                            // int.MaxValue means there is none, so the placeholder is left in the
                            // text.
                            if (VStats.StatIDNumber(statn) == int.MaxValue) {
                                // not a valid ID
                            }
                            else {
                                bool blanksOrZeroAllowed = false;
                                if (statn > 700 && statn < 1000) {
                                    DataTable dt = vs.GetDataTable();
                                    string udlVar = "UDL" + (statn - 700);
                                    if (dt.Rows.Count > 0 && dt.Columns.Contains(udlVar)) {
                                        num2 = dt.Rows[dt.Rows.Count - 1][udlVar].ToString().Trim();
                                    }
                                    else {
                                        num2 = string.Empty;
                                    }
                                    lblStr = HSIStrings.GetResourceString(ChartStr.LastItem, cfg.TraceLabel(statn - 700));
                                }
                                else {
                                    int statID = VStats.StatIDNumber(statn);
                                    num2 = vs.StatStr(statID).Trim();
                                    lblStr = vs.StatLabel(statID);
                                    // For ids 13, 16 and 41 the not-set or NA text is cleared.
                                    // blanksOrZeroAllowed is still set, so these placeholders
                                    // always become labels even when empty.
                                    switch (statID) {
                                        case 13:
                                        case 16:
                                            if (num2 == CfgStr.notset) {
                                                num2 = string.Empty;
                                            }
                                            blanksOrZeroAllowed = true;
                                            break;
                                        case 41:
                                            if (num2 == JalleRio.Properties.Resources.NA) {
                                                num2 = string.Empty;
                                            }
                                            blanksOrZeroAllowed = true;
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                // blankAllowed is given the placeholder number statn, not the
                                // mapped statID.
                                if ((blanksOrZeroAllowed || num2.Length > 0) || blankAllowed(statn, true)) {
                                    num2 = lblStr;
                                    if (usey) {
                                        num2 = "[" + num2 + "]";
                                    }
                                    else {
                                        num2 = "{" + num2 + "}";
                                    }
                                    z = replaceText(z, num2, start, ref num);
                                    both = true;
                                }
                            }
                        }
                    }
                }
                // When nothing was replaced, the origin of the marker kind just handled moves
                // forward one character, so that marker is found again until the origin passes it.
                // For example, a marker left at index 10 with xStart at 0 is revisited until
                // xStart reaches 11. After a replacement the origin stays put, because the marker
                // is gone from the text.
                if (!both) {
                    if (usey) {
                        yStart++;
                    }
                    else {
                        xStart++;
                    }
                }
                // String.IndexOf throws when the start index exceeds the length, so a search
                // origin past the end simply ends the search for that marker kind.
                if (xStart > z.Length) {
                    x = -1;
                }
                else {
                    x = z.IndexOf("^^", xStart);
                }
                if (yStart > z.Length) {
                    y = -1;
                }
                else {
                    y = z.IndexOf("~~", yStart);
                }
            }
            return z;
        }

        /// <summary>
        /// Cuts out the five-character code at start, or six characters when a fourth digit
        /// follows, matching the digits displayText parsed. It hands that code and the label to
        /// HSIStrings.ReplaceFirst, then records start and the label's length in num. displayText
        /// only calls this after a successful parse, so at least five characters remain.
        /// </summary>
        private static string replaceText(string str, string stat, int start, ref List<int[]> num)
        {
            string x = str.Substring(start, 5);
            if (str.Substring(start).Length > 5) {
                if (char.IsDigit(str.Substring(start)[5])) {
                    x = str.Substring(start, 6);
                }
            }
            string st = HSIStrings.ReplaceFirst(str, x, stat);
            num.Add(new int[] { start, stat.Length });
            return st;
        }

        //if formatting specified, do not include in the string returned
        //and format the stat value string ("NA" != n/a)
        private static string checkFormat(ref string str, string stat, ref int z, ref int xStart, ref int yStart, bool both)
        {
            // Checks whether "FORMAT" directly precedes the code at z and a quoted pattern
            // directly follows the five-character code. For example, with str = FORMAT^^012"0.0"
            // end and z = 6, the closing quote is found at 15 and format is "0.0". str then
            // becomes ^^012 end, and z moves back to 0.
            if (z > 5 && str.Substring(z - 6, 6).ToUpper() == "FORMAT") {
                if ((str.Length > z + 6) && str[z + 5] == '"') {
                    int y = str.IndexOf('"', z + 7);
                    if (y > z + 6) {
                        string format = str.Substring(z + 6, y - z - 6);
                        // format numeric and dates
                        try {
                            double n;
                            // Numbers are tried before dates, so a value that parses as both is
                            // formatted as a number. A pattern the type rejects raises an
                            // exception that is swallowed, leaving stat as it was.
                            if (!double.TryParse(stat, out n)) {
                                DateTime dt;
                                if (DateTime.TryParse(stat, out dt)) {
                                    stat = dt.ToString(format);
                                }
                            }
                            else {
                                stat = n.ToString(format);
                            }
                        }
                        catch (Exception) {
                        }

                        // The text before FORMAT is kept only when FORMAT does not start the
                        // string (z of 6 means it does). The code is kept and the quoted pattern
                        // is dropped.
                        if (z > 6) {
                            if (y == (str.Length - 1)) {
                                str = str.Substring(0, z - 6) + str.Substring(z, 5);
                            }
                            else {
                                str = str.Substring(0, z - 6) + str.Substring(z, 5) + str.Substring(y + 1);
                            }
                        }
                        else {
                            if (y == (str.Length - 1)) {
                                str = str.Substring(z, 5);
                            }
                            else {
                                str = str.Substring(z, 5) + str.Substring(y + 1);
                            }
                        }
                        // Six characters were removed before the code, so z and the chosen search
                        // origin move back six to keep pointing into the shortened string; both
                        // selects yStart, otherwise xStart.
                        z = z - 6;
                        if (both) {
                            if (yStart > 6) yStart = yStart - 6;
                        }
                        else {
                            if (xStart > 6) xStart = xStart - 6;
                        }
                    }
                }
            }
            return stat;
        }

        /// <summary>
        /// Returns the title with every placeholder replaced by its stat value; a null stats object
        /// leaves the input unchanged. Placeholders with any number of digits are matched here,
        /// unlike displayText's three or four.
        /// </summary>
        public static string Display(string input, IStats statsObj, string chartTitle, HSICfg cfg)
        {
            if (String.IsNullOrEmpty(input) || input == "~~999") {
                return "";
            }
            if (statsObj == null) {
                return input;
            }

            //if the stats aren't there, replace the date range with "All Dates"
            if (statsObj.SPC) {
                // When the start-of-range stat has the NA value, the paired date placeholders are
                // swapped for the "All Dates" text before any other substitution. SPC stats check
                // stat 221 and the others check stat 43. The (object) cast makes this a reference
                // comparison with NA.Value.
                string dateRange = "^^012 - ^^011";
                if (input.Contains(dateRange) && statsObj.StatValue(221) == (object)NA.Value) {
                    input = input.Replace(dateRange, DateStr.AllDates);
                }
            }
            else {
                string dateRange = "^^007 - ^^006";
                if (input.Contains(dateRange) && statsObj.StatValue(43) == (object)NA.Value) {
                    input = input.Replace(dateRange, DateStr.AllDates);
                }
            }

            // The FORMAT forms are handled first; otherwise the bare-placeholder passes would
            // replace the code inside them and leave the FORMAT word and quoted pattern in the
            // title. The lazy .+? ends each pattern at its first closing quote. Each Replace
            // changes every copy of the matched text, so a repeated placeholder is resolved on its
            // first match.
            foreach (Match item in Regex.Matches(input, "FORMAT~~[0-9]+\".+?\"")) {
                input = input.Replace(item.Value, ReplaceFormatStr(item.Value, statsObj, chartTitle, cfg));
            }
            foreach (Match item in Regex.Matches(input, "FORMAT\\^\\^[0-9]+\".+?\"")) {
                input = input.Replace(item.Value, ReplaceFormatStr(item.Value, statsObj, chartTitle, cfg));
            }
            // ~~ placeholders yield "Label: value" and ^^ placeholders the bare value, as decided
            // in ReplaceStatStr.
            foreach (Match item in Regex.Matches(input, "~~[0-9]+")) {
                input = input.Replace(item.Value, ReplaceStatStr(item.Value, statsObj, chartTitle, cfg));
            }
            foreach (Match item in Regex.Matches(input, "\\^\\^[0-9]+")) {
                input = input.Replace(item.Value, ReplaceStatStr(item.Value, statsObj, chartTitle, cfg));
            }
            return input;
        }

        /// <summary>
        /// Splits one FORMAT match into its placeholder and pattern; for example, FORMAT^^012"0.0"
        /// gives the placeholder ^^012 and the format 0.0.
        /// </summary>
        private static string ReplaceFormatStr(string input, IStats statsObj, string chartTitle, HSICfg cfg)
        {
            input = input.Replace("FORMAT", "");
            string format = Regex.Match(input, '"' + @".+" + '"').Value;
            input = input.Replace(format, "");
            format = format.Replace("\"", "");
            return ReplaceStatStr(input, statsObj, chartTitle, cfg, format);
        }

        /// <summary>
        /// The callers' regexes guarantee that only digits remain once the markers are stripped, so
        /// int.Parse sees a number. 888 returns the chart title as given, with no label or format
        /// applied.
        /// </summary>
        private static string ReplaceStatStr(string input, IStats statsObj, string chartTitle, HSICfg cfg, string format = null)
        {
            bool isGroupStat = input.Contains("~~");
            input = input.Replace("~~", "").Replace("^^", "");
            int x = int.Parse(input);
            string lblStr = "";
            if (x == 888) {
                return chartTitle;
            }
            // Numbers 701 to 999 read the last value of trace x - 700; for example, 705 reads
            // trace 5, labelled with the LastItem resource.
            if (x > 700 && x < 1000) {
                //last item
                int trace = x - 700;
                input = statsObj.GetLastTrace(trace);
                lblStr = HSIStrings.GetResourceString(ChartStr.LastItem, cfg.TraceLabel(trace));
            }
            else {
                // SPC stats first map the placeholder number to their own id. Ids 13 and 16 treat
                // the not-set text as blank, and id 41 treats the NA text as blank; in both cases
                // the "Label: " prefix is also dropped.
                if (statsObj.SPC) {
                    int statID = VStats.StatIDNumber(x);
                    input = statsObj.StatStr(statID).Trim();
                    lblStr = statsObj.StatLabel(statID);
                    switch (statID) {
                        case 13:
                        case 16:
                            //blank is blank
                            if (input == CfgStr.notset) {
                                input = null;
                                isGroupStat = false;
                            }
                            break;
                        case 41:
                            //make NA as blank
                            if (input == JalleRio.Properties.Resources.NA) {
                                input = null;
                                isGroupStat = false;
                            }
                            break;
                        default:
                            break;
                    }
                }
                else {
                    input = statsObj.StatStr(x).Trim();
                    lblStr = statsObj.StatLabel(x);
                    //none is blank
                    if (x == 5 && input == CfgStr.notset) {
                        input = null;
                    }
                    else if ((x == 0 || x == 1) && input == "NA") {
                        // Stats 0 and 1 with the value "NA" return "Multi-" plus the trimmed label
                        // straight away, skipping the format and the group prefix.
                        return "Multi-" + lblStr.Trim();
                    }
                }
            }
            // An empty value returns "" unless blankAllowed lets the number through. The format is
            // tried as a number first, then as a date, so with format "0.00" the value 3.14159
            // becomes 3.14. A rejected pattern leaves the value unformatted.
            if (!String.IsNullOrEmpty(input) || blankAllowed(x, statsObj.SPC)) {
                if (!String.IsNullOrEmpty(format)) {
                    try {
                        double n;
                        if (!double.TryParse(input, out n)) {
                            DateTime dt;
                            if (DateTime.TryParse(input, out dt)) {
                                input = dt.ToString(format);
                            }
                        }
                        else {
                            input = n.ToString(format);
                        }
                    }
                    catch (Exception) {
                    }
                }
                // ~~ placeholders give "Label: value", such as "Mean: 3.14"; ^^ placeholders give
                // the value alone.
                if (isGroupStat) {
                    return lblStr + ": " + input;
                }
                else {
                    return input;
                }
            }
            else {
                return "";
            }
        }

        private static bool blankAllowed(int id, bool spc)
        {
            //some stats can be zero and blank in while others cannot.
            if (spc) {
                // For SPC stats, numbers 10, 96 to 99, 265 and 266 are substituted even when
                // empty; for other stats, numbers 0 and 1.
                switch (id) {
                    case 10:
                    case 96:
                    case 97:
                    case 98:
                    case 99:
                    case 265:
                    case 266:
                        return true;
                    default:
                        break;
                }
            }
            else {
                switch (id) {
                    case 0:
                    case 1:
                        return true;
                    default:
                        break;
                }
            }

            //to allow a stat chart of multiple user defined labels
            if (id > 700 && id < 800) {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Turns a title with readable labels into placeholder form. {Chart Title} always becomes
        /// ^^888, and with a stats object, labels in brackets become ~~NNN and labels in braces
        /// ^^NNN. For example, with "Mean" mapped to 12, "{Mean} vs [Mean]" becomes "^^012 vs
        /// ~~012". Entries in extraValues add to or override the cached dictionary. Bracketed or
        /// braced text that matches no label is left unchanged.
        /// </summary>
        public static string Decode(string encodedTitle, object statObj, Dictionary<string, int> extraValues)
        {
            string title = encodedTitle.Replace("{Chart Title}", "^^888");
            if ((statObj != null) && (title.Contains("{") || title.Contains("["))) {
                buildDictionary(statObj);
                if (extraValues != null && extraValues.Count > 0) {
                    foreach (var item in extraValues.Keys) {
                        lblDict[item] = extraValues[item];
                    }
                }
                // replace labels in [] with ~~000
                // replace labels in {} with ^^000
                title = replaceLabels(title, statObj, '[', ']', "~~");
                title = replaceLabels(title, statObj, '{', '}', "^^");
            }

            return title;
        }

        /// <summary>
        /// Rebuilds lblDict only when the stats key differs from lastKey or no dictionary exists
        /// yet, so consecutive calls with the same stats reuse it; lastKey is shared by both stats
        /// types. Any object other than VStats or DStats leaves the current dictionary in place.
        /// </summary>
        private static void buildDictionary(object statObj)
        {
            bool goForDict = false;
            List<Tuple<int, string>> list = null;
            VStats vs = null;
            DStats ds = null;
            if (statObj.GetType() == typeof(VStats)) {
                vs = (VStats)statObj;
                if (vs.StatStr(VStatItem.StatKey) != lastKey || lblDict == null) {
                    list = vs.StatLabels.AllSPCStatLabels();
                    lastKey = vs.StatStr(VStatItem.StatKey);
                    goForDict = true;
                }
            }
            else if (statObj.GetType() == typeof(DStats)) {
                ds = (DStats)statObj;
                if (ds.StatStr(DStatItem.StatKey) != lastKey || lblDict == null) {
                    list = ds.StatLabels.AllDMSStatLabels();
                    lastKey = ds.StatStr(DStatItem.StatKey);
                    goForDict = true;
                }
            }
            if (goForDict) {
                if (vs != null) {
                    lblDict = new Dictionary<string, int>();
                    foreach (var item in list) {
                        string key = vs.StatLabel(item.Item1);
                        // A repeated label is stored with its number appended; for example, a
                        // second "Range" for stat 45 becomes "Range-45". Only the first stat with
                        // that label is reachable by the plain label.
                        if (lblDict.ContainsKey(key)) {
                            lblDict.Add(key + "-" + item.Item1, item.Item1);
                        }
                        else {
                            lblDict.Add(key, item.Item1);
                        }
                    }
                }
                else {
                    //DMS
                    lblDict = new Dictionary<string, int>();
                    foreach (var item in list) {
                        string key = ds.StatLabel(item.Item1);
                        if (lblDict.ContainsKey(key)) {
                            lblDict.Add(key + "-" + item.Item1, item.Item1);
                        }
                        else {
                            lblDict.Add(key, item.Item1);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Scans left to right for text between startChar and the next endChar. Every copy of a
        /// known bracketed label is replaced with secretCode plus the number padded to three
        /// digits, so 7 gives "007"; a four-digit number keeps its four digits, which displayText
        /// also reads.
        /// </summary>
        private static string replaceLabels(string title, object statObj, char startChar, char endChar, string secretCode)
        {
            int start = -1;
            int end = -1;
            start = title.IndexOf(startChar);
            if (start > -1)
                end = title.IndexOf(endChar, start);
            while (start > -1 && end > start) {
                string lbl = title.Substring(start + 1, end - start - 1);
                int num = statNum(lbl);
                if (num != NotFound) {
                    title = title.Replace(startChar + lbl + endChar, secretCode + num.ToString("000"));
                }
                // The next search starts one past the current opening character, so an unknown
                // label stays and the scan moves on. The loop stops when no opening character
                // remains or none has a closing character after it.
                start = title.IndexOf(startChar, start + 1);
                if (start > -1)
                    end = title.IndexOf(endChar, start);
            }
            return title;
        }

        /// <summary>
        /// Looks up a label in the cached dictionary, returning NotFound when there is no
        /// dictionary or no entry.
        /// </summary>
        private static int statNum(string label)
        {
            if (lblDict != null && lblDict.ContainsKey(label)) {
                return lblDict[label];
            }
            return NotFound;
        }
    }
}

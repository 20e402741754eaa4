/*
 * Holds the shared state of the filter dialog and turns its filter and sort rows into SQL
 * condition text. SetForm binds the dialog and empties both row lists, and rows then register in
 * FilterRows and SortRows. Row controls call back here to delete, clear, move or reorder
 * themselves, with moves and status forwarded to the dialog. Validate walks the rows, checks each
 * with validateRow, resolves its field through FilterField for the given FilterType and renders it
 * through testAndValue. testAndValue may turn lookup descriptions into codes by database queries
 * and normalize date text through DateValue, and the result lands in CurrentSQL and ValidSQL and
 * is shown by the dialog.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;


namespace JalleRio
    
{
    public static class FilterStatus
    {
        /// <summary>
        /// The dialog that every forwarding method calls into; it stays null until SetForm, so
        /// those methods need SetForm to have run first.
        /// </summary>
        private static FilterEditDlg filterForm;
        /// <summary>
        /// Rows in display order; Validate joins them in this order, and KillRow treats the last
        /// entry as the row whose connector is hidden.
        /// </summary>
        public static List<FilterRow> FilterRows = new List<FilterRow>();
        public static List<SortRow> SortRows = new List<SortRow>();

        /// <summary>
        /// When true, Validate returns false at once and leaves CurrentSQL, ValidSQL and the dialog
        /// untouched.
        /// </summary>
        public static bool DoNotValidateFilter { get; set; }
        
        /// <summary>
        /// Outcome of the most recent Validate call that ran past the DoNotValidateFilter check.
        /// </summary>
        public static bool ValidSQL = false;
        /// <summary>
        /// Condition text built by that call, with rows joined by a connector and CRLF and an
        /// optional Order By clause on its own line.
        /// </summary>
        public static string CurrentSQL = "";

        public static FilterEditDlg GetForm()
        {
            return filterForm;
        }
        
        /// <summary>
        /// Empties both row lists before binding, so rows of a previously bound dialog are dropped
        /// rather than mixed into the new one.
        /// </summary>
        public static void SetForm(FilterEditDlg f)
        {
            FilterRows.Clear();
            SortRows.Clear();
           filterForm = f ;
        }
        
        public static void KillRow(FilterRow r)
        {
            // Removing the last of several rows makes the row before it the last one. Its
            // connector combo is hidden and disabled because Validate reads a row's operator only
            // when oper.Enabled is true, which keeps a trailing connector out of the SQL.
            if ((FilterRows.Count > 1) && (r == FilterRows[FilterRows.Count -1]))
            {
                FilterRows[FilterRows.Count-2].oper.Visible = false;
                FilterRows[FilterRows.Count - 2].oper.Enabled = false;
            }

            r.DisposeControls();
            // The row leaves FilterRows before RemovedFilterRow runs, so the dialog already sees
            // the list without it.
            FilterRows.Remove(r);
            filterForm.RemovedFilterRow();

        }

        public static void KillRow(SortRow r)
        {
            r.DisposeControls();
            // SortRows no longer holds the row when RemovedSortRow runs.
            SortRows.Remove(r);
            filterForm.RemovedSortRow();

        }

        public static void ShiftUp(FilterRow r)
        {
            // Reordering is left to the dialog; each ShiftUp and ShiftDown overload only forwards
            // the row.
            filterForm.ShiftUp(r);            
        }

        internal static void ShiftDown(FilterRow r)
        {
            filterForm.ShiftDown(r);
        }

        public static void ShiftUp(SortRow r)
        {
            filterForm.ShiftUp(r);
        }

        public static void ShiftDown(SortRow r)
        {
            filterForm.ShiftDown(r);
        }
        
        public static void ClearRow(FilterRow r)
        {
            // Blanks the inputs, sets the connector to its first item and both parenthesis counts
            // to zero; the row stays in the list and keeps its controls.
            r.fields.Text = string.Empty;
            r.tests.Text = string.Empty;
            r.oper.SelectedIndex = 0;
            r.values.Text = string.Empty;
            r.parenL.Value = 0;
            r.parenR.Value = 0;

        }

        public static void ClearRow(SortRow r)
        {
            r.fields.Text = string.Empty;
            r.values.Text = string.Empty;

        }

        /// <summary>
        /// Rebuilds CurrentSQL from scratch on every call and returns ValidSQL. A failing row, an
        /// exception while rendering, unbalanced parentheses or an empty result make it false. Each
        /// check overwrites the status text, so the dialog shows the last message set.
        /// </summary>
        public static bool Validate(FilterType fType)
        {
            if (DoNotValidateFilter)
            {
                return false;
            }


            // Starts as true; every check below can only clear it.
            ValidSQL = true;

            CurrentSQL = "";
            int parenR = 0;
            int parenL = 0;
            // Connector of the previous non-empty row, held back until a later non-empty row
            // appears, so the last row's connector is never written. Example: row A with 'And'
            // followed by row B gives 'A And', a line break, then 'B'.
            string oper = string.Empty;

            foreach (FilterRow r in FilterRows)
            {
                // Empty rows add nothing: no text, no connector and no parenthesis counts.
                if (!r.IsEmpty())
                {

                    // A failing row is still rendered, so the dialog can show the SQL text even
                    // while it is invalid.
                    if (!validateRow(r, FilterRows, fType))
                    {
                        ValidSQL = false;
                    }

                    if (oper.Length > 0)
                    {
                        CurrentSQL += " " + oper + "\r\n";
                        oper = string.Empty;
                    }

                    // Exceptions from FilterField, testAndValue or DateValue, such as a number too
                    // large for Int32 or an impossible date, land here; the marker text is
                    // appended and the whole filter becomes invalid.
                    try
                    {
                        // Each left parenthesis count becomes that many '(' characters, followed
                        // by one space if any were written, and the right side mirrors this.
                        // Example: parenL 2 gives '(( '.
                        for (int i = 0; i < r.LeftParenthesis(); i++)
                        {
                            CurrentSQL += "(";
                        }

                        if (r.LeftParenthesis() > 0)
                        {
                            CurrentSQL += " ";
                        }

                        if (r.fields.Text != string.Empty)
                        {
                            Field fld = FilterField(r.fields.Text, fType);
                            string x = fld.FieldName + " " + testAndValue(r.tests, r.values.Text, fld, fType);

                            // testAndValue closes its 'Or field Is NULL' form with ')' without
                            // opening one, so the matching '(' is added here. Example: string
                            // field UDL12 under FromChart or ViewOnly with '=' and a blank value
                            // gives '(UDL12 = ' ' Or UDL12 Is NULL)'.
                            if (x.EndsWith(")"))
                            {
                                x = "(" + x;
                            }

                            CurrentSQL += x;
                        }

                        if (r.RightParenthesis() > 0)
                        {
                            CurrentSQL += " ";
                        }

                        for (int i = 0; i < r.RightParenthesis(); i++)
                        {
                            CurrentSQL += ")";
                        }

                    }
                    catch
                    {
                        CurrentSQL += Filter.AppendInvalidFilter;
                        ValidSQL = false;

                    }

                    // Only an enabled connector is kept; KillRow disables the connector of the row
                    // that becomes last.
                    if (r.oper.Enabled == true)
                    {
                        oper = r.oper.Text;
                    }

                    // Totals are compared after the loop, so parentheses may balance across rows,
                    // such as '(' on one row and ')' on a later one.
                    parenR += r.RightParenthesis();
                    parenL += r.LeftParenthesis();

                }
            }

            // Only the totals are compared: two opening and one closing parenthesis give the
            // mismatch status.
            if (parenL != parenR)
            {
                ValidSQL = false;
                filterForm.SetStatusText(Filter.MismatchParen);
            }

            string sort = string.Empty;
            // Every sort row is checked, empty or not, but a row adds to the clause only when both
            // field and direction are set.
            foreach (SortRow r in SortRows)
            {
                if (!validateRow(r))
                {
                    ValidSQL = false;
                }

                try
                {

                    if (r.fields.Text != string.Empty && r.values.Text != string.Empty)
                    {

                        // The first contributing row opens the clause and later ones are comma
                        // separated. Example: rows (A, Descending) and (B, any other direction)
                        // give 'Order By A Desc, B Asc', using each field's FieldName.
                        if (sort.Length == 0)
                        {
                            sort = "Order By ";
                        }
                        else
                        {
                            sort += ", ";
                        }


                        sort += FilterField(r.fields.Text, fType).FieldName + " ";

                        // The direction is compared with the localized Descending resource text;
                        // any other non-empty text sorts ascending.
                        if (r.values.Text == Properties.Resources.Descending)
                        {
                            sort += "Desc";
                        }
                        else
                        {
                            sort += "Asc";
                        }
                    }
                }
                catch
                {
                    // If FilterField or the name lookup throws, the AppendInvalidSort marker is
                    // appended to the clause text.
                    sort += Filter.AppendInvalidSort;
                }

            }

            // The clause goes on its own line after the condition, even when there is no condition
            // text.
            if (sort.Length > 0)
                CurrentSQL += "\r\n" + sort;
                
            // The stat filter types skip UpdateSQL, but the status text and picture below are
            // still updated.
            if (fType != FilterType.FileStat && fType != FilterType.ChartStat)
            {
                filterForm.UpdateSQL(CurrentSQL);
            }
            

            if (ValidSQL)
            {

                // A valid run that produced no text, such as one with no filled rows, is reported
                // with the NoInformation status and returns false.
                if (CurrentSQL.Length == 0)
                {
                    filterForm.SetStatusText(Filter.NoInformation);
                    ValidSQL = false;
                }
                else
                {
                    filterForm.SetStatusText(Filter.ValidStatement);
                }
            }

            filterForm.UpdatePic(ValidSQL);
            // The cursor is reset to default on every path past the DoNotValidateFilter check.
            filterForm.Cursor = Cursors.Default;

            return ValidSQL;

        }

        /// <summary>
        /// Checks one non-empty filter row in this order: field, test, value, then value type, and
        /// stops at the first problem. The offending control gets a tinted background, the status
        /// text names the problem and false is returned.
        /// </summary>
        private static bool validateRow(FilterRow r, List<FilterRow> tempRows, FilterType fType)
        {

            // Resolved before the emptiness check; an unknown field name yields a None-typed
            // Field, which skips the missing-value and type checks.
            Field fld = FilterField(r.fields.Text, fType);
            bool hasLookup = lookupField(fld, fType);

            if (!r.IsEmpty())
            {        
                if (r.fields.Text == string.Empty)
                {
                    r.fields.BackColor = Color.FromArgb(255, 240, 200, 200); 
                    filterForm.SetStatusText(Filter.MissingField);
                    return false;
                }

                if (r.tests.Text == string.Empty)
                {
                    r.tests.BackColor = Color.FromArgb(255,240,200,200);
                    filterForm.SetStatusText(Filter.MissingTest);
                    return false;
                }

                // A blank value is an error unless the field is a lookup field, has type None, or
                // is a string that is not one of the DATETIME columns; UDL79, when it reaches this
                // check, needs a value even as a string. Example: an Integer field with no value
                // fails with MissingValue, while an ordinary string field may filter on blank.
                if (r.values.Text == string.Empty && hasLookup == false && fld.DataType != FieldType.None)
                {
                    if (!(fld.DataType == FieldType.String && fld.FieldName != VDataColumn.DATETIME.ToString()
                        && fld.FieldName != DDataColumn.DATETIME.ToString()) || fld.FieldName == "UDL79")
                    {
                        r.values.BackColor = Color.FromArgb(255, 240, 200, 200);
                        filterForm.SetStatusText(Filter.MissingValue);
                        return false;
                    }
                }
            }

            // Lookup fields are skipped because testAndValue replaces their text with a looked-up
            // code, so the typed text need not be numeric. Types other than Integer and Float are
            // not checked here.
            if (!hasLookup)
            {
                switch (fld.DataType)
                {
                    case FieldType.Integer:
                        int i;
                        // Parsing follows the current culture's number rules; '12.5' fails for an
                        // Integer field but passes the Float check where '.' is the decimal
                        // separator.
                        if (!int.TryParse(r.values.Text, out i))
                        {
                            r.values.BackColor = Color.FromArgb(255, 240, 200, 200);
                            filterForm.SetStatusText(Filter.ValueMismatch);
                            return false;
                        }
                        break;

                    case FieldType.Float:
                        float s;
                        if (!float.TryParse(r.values.Text, out s))
                        {
                            r.values.BackColor = Color.FromArgb(255, 240, 200, 200);
                            filterForm.SetStatusText(Filter.ValueMismatch);
                            return false;
                        }
                        break;
                }
            }

            // Reached only when every check passed; the failure returns above leave their tinted
            // background in place.
            r.Recolor(true);

            return true;
        }

        /// <summary>
        /// True only under FromChart for the four listed field names, whose typed description or
        /// True text LookupValue turns into a stored code.
        /// </summary>
        private static bool lookupField(Field fld, FilterType fType)
        {
            if (fType == FilterType.FromChart)
            {
                string fName = fld.FieldName;

                if (fName == "UDL82" || fName == "UDL83"
                    || fName == "UDL84" || fName == "UDL79")
                {
                    return true;
                }
                
            }
            return false;
        }


        /// <summary>
        /// Searches the column sets allowed for the filter type in a fixed order. FromChart tries
        /// TraceColumns then SPCColumns, ViewOnly tries TraceColumns then DMSColumns, ChartStat
        /// uses SPCStats and FileStat uses DMSStats. Any other type, or an unknown key, gives a new
        /// Field with an empty name and type None rather than null.
        /// </summary>
        public static Field FilterField(string key, FilterType fType)
        {

            if ((fType == FilterType.FromChart  || fType == FilterType.ViewOnly) && FilterSets.TraceColumns.ContainsKey(key))
            {
                return FilterSets.TraceColumns[key];
            }
            else if (fType == FilterType.FromChart && FilterSets.SPCColumns.ContainsKey(key))
            {
                return FilterSets.SPCColumns[key];
            }
            else if (fType == FilterType.ViewOnly && FilterSets.DMSColumns.ContainsKey(key))
            {
                return FilterSets.DMSColumns[key];
            }
            else if(fType == FilterType.ChartStat && FilterSets.SPCStats.ContainsKey(key)) 
            {
                return FilterSets.SPCStats[key];
            } 
            else if(fType == FilterType.FileStat && FilterSets.DMSStats.ContainsKey(key)) 
            {
                return FilterSets.DMSStats[key];
            }
            else
                return new Field(string.Empty, string.Empty, FieldType.None);
        }


        /// <summary>
        /// Flags a non-empty sort row that lacks its field or its direction, using the same tinting
        /// and status text as filter rows; an empty row passes.
        /// </summary>
        private static bool validateRow(SortRow r)
        {

            if (!r.IsEmpty())
            { 

                if (r.fields.Text == string.Empty)
                {
                    r.fields.BackColor = Color.FromArgb(255, 240, 200, 200);
                    filterForm.SetStatusText(Filter.MissingSortField);
                    return false;
                }

                if (r.values.Text == string.Empty)
                {
                    r.values.BackColor = Color.FromArgb(255, 240, 200, 200);
                    filterForm.SetStatusText(Filter.MissingSortDirection);
                    return false;
                }
            }

            r.Recolor(true);

            return true;

        }

        /// <summary>
        /// Renders the operator and value of one row, such as "= 'abc'", and Validate puts the
        /// field name in front. The operator comes from the ListItem data of the test combo, and
        /// 'Like' or 'Not Like' turn on contains matching. Lookup fields yield the operator and an
        /// unquoted code, strings are quoted with doubled single quotes, and other types are
        /// written bare.
        /// </summary>
        public static string testAndValue(ComboBox cbo, string val, Field fld, FilterType fType)
        {
            bool str = fld.DataType == FieldType.String;

            bool contains = false;

            string oper = string.Empty;

            if (val.Length == 0)             // filter on blank value
            {
                val = " ";                  // replace blank with single space value
            }

            // Any other kind of selected item, or no selection, leaves the operator empty.
            if(cbo.SelectedItem != null && cbo.SelectedItem.GetType() == typeof(ListItem))
            {
                ListItem li = (ListItem)cbo.SelectedItem;
                oper = li.Data().ToString();
                contains = oper.Contains("Like");
            }

            string fName = fld.FieldName;

            // Date columns are normalized first, so the truncation and quoting below act on the
            // converted text.
            if (fName == VDataColumn.DATETIME.ToString() || fName == DDataColumn.DATETIME.ToString())
            {
                val = DateValue(val, contains);
            }

            if (lookupField(fld, fType))  
            {
                return oper + " " + lookupValue(val, fld, fType);
            }
            else if (str)
            {
                string table = string.Empty;
                string viewTable = string.Empty;
                // Tables are known only for FromChart and ViewOnly; other types skip the width and
                // NULL handling below.
                if (fType == FilterType.FromChart)
                {
                    table = Main.Config().GetTable(TableName.V_DATA_DEF);
                    viewTable = Main.Config().GetTable(TableName.V_VIEW_DATA);
                }
                else if (fType == FilterType.ViewOnly)
                {
                    table = Main.Config().GetTable(TableName.EVENTTIMESTAMP);
                    viewTable = Main.Config().GetTable(TableName.D_VIEW_DATA);
                    // Under ViewOnly only the first character of a UDL1 value is kept; LookupDesc
                    // also treats UDL1 values as codes looked up by EVENTCHAR.
                    if (val.Length > 1 && fName == DDataColumn.UDL1.ToString())
                    {
                        val = val.Substring(0, 1);
                    }
                }

                bool nullAlso = false;
                if (table.Length > 0)
                {
                    // A width of 0 means no column width was found and no truncation happens.
                    int width = 0;
                    // if UDL but not UDL0 thru UDL6
                    if (fName.Length > 3 && fName.StartsWith("UDL") && (fName.Length > 4 || fName[3] > '6'))
                    {
                        // Example: UDL7 qualifies by its fourth character and UDL12 by its length,
                        // while UDL5 does not. Qualifying fields take their width from the view
                        // table and may also match NULL.
                        if (viewTable.Length > 0)
                        {
                            width = Main.ADO().FieldWidth(fName.ToUpper(), viewTable, Main.Config());
                        }

                        // nullAlso sets which cases also match NULL columns: a blank value with
                        // '=', 'Like' or '>=', a non-blank value with '<>', 'Not Like' or '<', and
                        // every '<='. The check trims, so the single space substituted for an
                        // empty value counts as blank.
                        if (oper == "=" || oper == "Like" || oper == ">=")
                        {
                            nullAlso = val.Trim().Length == 0;
                        }
                        else if (oper == "<>" || oper == "Not Like" || oper == "<")
                        {
                            nullAlso = val.Trim().Length > 0;
                        }
                        else if (oper == "<=")
                        {
                            nullAlso = true;
                        }
                    }
                    else
                    {
                        width = Main.ADO().FieldWidth(fName.ToUpper(), table, Main.Config());
                    }
                    // Values longer than the column are cut before wildcards are added. Example:
                    // width 4 and 'abcdef' with Like becomes '%abcd%'.
                    if (width > 0 && val.Length > width)
                    {
                        val = val.Substring(0, width);
                    }

                }

                if (contains)
                {
                    val = "%" + val + "%";
                }

                if (nullAlso)
                {
                    return oper + " '" + sqlText(val) + "' Or " + fName + " Is NULL)";
                }
                else
                {
                    return oper + " '" + sqlText(val) + "'";
                }
            }
            else
            {
                double f;
                // Float text is parsed with the current culture and rewritten in invariant
                // round-trip form, so '1,5' under a comma-decimal culture becomes 1.5. Text that
                // does not parse, and Integer values, pass through unchanged.
                if (fld.DataType == FieldType.Float && double.TryParse(val, out f))
                {
                    val = f.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
                }
                return oper + " " + val;
            }

        }

        /// <summary>
        /// Doubles each single quote so the value stays inside one quoted literal; it's becomes
        /// it''s.
        /// </summary>
        private static string sqlText(string s)
        {
            return s.Replace("'", "''");
        }


        /// <summary>
        /// Converts typed date or time text into the compact digit form used for the DATETIME
        /// columns. All-digit input is taken as already in that form. Other text is split into
        /// numbers, which are assigned to date and time parts by their separators and ranges. Those
        /// parts are then concatenated for Like, or completed with defaults and formatted.
        /// </summary>
        internal static string DateValue(string val, bool contains)
        {
            long ttlTimeTicks;
            // Example: 8 digits without Like gain 8 zeros to reach 16 characters, while with Like
            // the digits stay as typed for substring matching.
            if (Int64.TryParse(val, out ttlTimeTicks))
            {
                // assume already in standard format
                if (val.Length < 16 && !contains)
                {
                    // right fill with zeroes
                    val = val.PadRight(16, '0');
                }
            }
            else
            {
                // Test if valid datetime content
                string dateSep = System.Globalization.DateTimeFormatInfo.CurrentInfo.DateSeparator;
                string timeSep = System.Globalization.DateTimeFormatInfo.CurrentInfo.TimeSeparator;
                string decimalSep = System.Globalization.NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
                string numberSep = " ";

                List<string> parts = new List<string>();

                // split into numeric parts and separators; any other character becomes a number separator
                string txt = val.TrimStart();
                // parts alternates number entries with separator entries. With '/' and ':' as
                // separators, '1/2/3 4:5' gives 1, /, 2, /, 3, space, 4, :, 5.
                for (int i = 0; i < txt.Length; i++)
                {
                    char c = txt[i];
                    if (parts.Count == 0)
                    {
                        parts.Add(string.Empty);
                    }
                    string s = c.ToString();
                    if (s == dateSep || s == timeSep || s == decimalSep)
                    {
                        parts.Add(s);
                        parts.Add(string.Empty);
                        continue;
                    }

                    if ("1234567890".Contains(s))
                    {
                        parts[parts.Count - 1] += s;
                        continue;
                    }

                    if (parts[parts.Count - 1] != numberSep)
                    {
                        parts.Add(numberSep);
                        parts.Add(string.Empty);
                    }

                }

                int year = -1;
                int month = -1;
                int day = -1;
                int hours = -1;
                int minutes = -1;
                int seconds = -1;
                int fractSec = -1;

                List<string> datePart = new List<string>();
                List<string> timePart = new List<string>();

                // Each number is classified by its neighbours. Next to a date separator, or
                // followed by a space, it is a date part. After a space or time separator, or
                // before a time or decimal separator, it is a time part, and after a decimal
                // separator only, the fraction. In the example above 1, 2 and 3 are date parts and
                // 4 and 5 time parts.
                for (int i = 0; i < parts.Count; i++)
                {
                    string type = parts[i];
                    string prevType = string.Empty;
                    string nextType = string.Empty;


                    if (i > 0) prevType = parts[i - 1];
                    if (i < parts.Count - 1) nextType = parts[i + 1];

                    if (type.Length > 0 && type != dateSep && type != timeSep && type != decimalSep)
                    {

                        if (prevType == dateSep || nextType == dateSep || nextType == numberSep)
                        {
                            datePart.Add(type);
                        }
                        else if (prevType == timeSep || prevType == numberSep || nextType == timeSep || nextType == decimalSep)
                        {
                            timePart.Add(type);
                        }
                        else if (prevType == decimalSep)
                        {
                            fractSec = Convert.ToInt32(type);
                        }

                    }
                }

                // determine if there is a part that can only be a year

                for (int i = 0; i < datePart.Count; i++)
                {
                    // Only a value from 32 to 9998 can be a year. The first such value is taken
                    // and marked -1 so later searches skip it, and two-digit values get 1900
                    // added; Convert.ToInt32 throws for numbers beyond Int32 range.
                    int d = Convert.ToInt32(datePart[i]);

                    if (d > 31 && d < 9999)
                    {
                        datePart[i] = "-1";
                        if (d < 100) d += 1900;
                        year = d;
                        break;
                    }
                }

                // Day and month are searched by range only after a year is found; when all three
                // are known, datePart is emptied so the pattern-based steps below are skipped.
                if(year > -1)
                {
                    // if year saved find first part beyond valid month range > 12 and < 32   (could be day)
                    for (int i = 0; i < datePart.Count; i++)
                    {
                        int d = Convert.ToInt32(datePart[i]);

                        if (d > 12 && d < 32)
                        {
                            datePart[i] = "-1";
                            day = d;
                            break;
                        }
                    }

                    if (day > -1)
                    {
                        // find first part between 0 and 13
                        for (int i = 0; i < datePart.Count; i++)
                        {
                            int m = Convert.ToInt32(datePart[i]);
                            if (m > 0 && m < 13)
                            {
                                datePart[i] = "-1";
                                month = m;
                                break;
                            }
                        }

                        if (month > -1)
                        {
                            datePart.Clear();
                        }

                    }
                }

                // Only '/' splits the pattern, so a pattern written with another separator stays a
                // single element and only its first letter guides checkShortDate.
                string shortDate = System.Globalization.DateTimeFormatInfo.CurrentInfo.ShortDatePattern;
                string[] sd = shortDate.Split('/');

                // if 3 date parts determine yy mm dd from short date format
                if (datePart.Count == 3)
                {
                    // Works on copies and keeps them only if all three parts resolve; otherwise
                    // the range-based results stay and the fallback below fills what it can.
                    int y = year;
                    int m = month;
                    int d = day;

                    checkShortDate(ref y, ref m, ref d, datePart, sd);

                    if(y > -1 && m > -1 && d > -1)
                    {
                        year = y;
                        month = m;
                        day = d;
                        datePart.Clear();
                    }
                }

                // if date part left determine other date parts
                if (datePart.Count > 0)
                {
                    // With the year known and two numbers left, the one not marked -1 becomes the
                    // month without a range check; other counts fall back to the pattern
                    // positions.
                    if (year > -1)
                    {
                        // already found year
                        if (datePart .Count == 2)
                        {
                            // pick the other part as month
                            if (datePart[0] == "-1")
                            {
                                month = Convert.ToInt32(datePart[1]);
                            }
                            else
                            {
                                month = Convert.ToInt32(datePart[0]);
                            }
                        }
                        else
                        {
                            checkShortDate (ref year, ref month, ref day, datePart, sd);
                        }
                    }
                    else if (day > -1)
                    {
                        if (datePart.Count == 2)
                        {
                            // pick the other part as month
                            if (datePart[0] == "-1")
                            {
                                month = Convert.ToInt32(datePart[1]);
                            }
                            else
                            {
                               month = Convert.ToInt32(datePart[0]);
                            }
                        }
                        else
                        {
                            checkShortDate(ref year, ref month, ref day, datePart, sd);
                        }
                    }
                    else
                    {
                        checkShortDate(ref year, ref month, ref day, datePart, sd);
                    }
                }

                // Three time numbers are hours, minutes and seconds. With fewer, when a fraction
                // follows or the text ends with the decimal separator, they count from the end as
                // seconds then minutes; otherwise from the start as hours then minutes. Example:
                // '4:5' gives hours 4 and minutes 5, while '4:5.6' gives minutes 4, seconds 5 and
                // fraction 6.
                if(timePart.Count == 3)
                {
                    hours = Convert.ToInt32(timePart[0]);
                    minutes = Convert.ToInt32(timePart[1]);
                    seconds = Convert.ToInt32(timePart[2]);
                }
                else if(timePart.Count > 0)
                {
                    if(fractSec > -1 || parts[parts.Count - 1] == decimalSep)
                    {
                        seconds = Convert.ToInt32(timePart[timePart.Count-1]);
                        if(timePart .Count > 1)
                        {
                          minutes = Convert.ToInt32(timePart[timePart.Count-2]);
                        }
                    }
                    else
                    {
                        hours = Convert.ToInt32(timePart[0]);
                        if (timePart.Count > 1)
                        {
                            minutes = Convert.ToInt32(timePart[1]);
                        }
                    }
                }

                // For Like, the known parts are joined in year, month, day, hour, minute, second,
                // fraction order, four digits for the year and two for the rest, and unknown parts
                // are left out; hours 4 and minutes 5 alone give '0405'. If nothing was
                // recognized, the text stays as typed.
                if (contains)
                {
                    string newVal = string.Empty;

                    if (year > -1)
                    {
                        newVal = year.ToString("0000");
                    }
                    if (month > -1)
                    {
                        newVal += month.ToString("00");
                    }
                    if (day > -1)
                    {
                        newVal += day.ToString("00");
                    }

                    if (hours > -1)
                    {
                        newVal += hours.ToString("00");
                    }
                    if (minutes > -1)
                    {
                        newVal += minutes.ToString("00");
                    }
                    if (seconds > -1)
                    {
                        newVal += seconds.ToString("00");
                    }
                    if (fractSec > -1)
                    {
                        newVal += fractSec.ToString("00");
                    }

                    if (newVal.Length > 0)
                    {
                        val = newVal;
                    }

                }
                else
                {
                    // For comparisons, missing parts default to the current year, month and day 1
                    // and a zero time, so blank text gives midnight on the first day of the
                    // current year. The fraction counts hundredths of a second, so 6 becomes 60
                    // milliseconds. A fraction above 99 or an impossible day makes the DateTime
                    // constructor throw, which Validate catches.
                    if (val.Length > 0)
                    {
                        if (year < 0)
                        {
                            year = DateTime.Now.Year;
                        }
                        if (month < 0)
                        {
                            month = 1;
                        }
                        if (day < 0)
                        {
                            day = 1;
                        }

                        if (hours < 0)
                        {
                            hours = 0;
                        }
                        if (minutes < 0)
                        {
                            minutes = 0;
                        }
                        if (seconds < 0)
                        {
                            seconds = 0;
                        }
                        if (fractSec < 0)
                        {
                            fractSec = 0;
                        }

                        // The formatted text is cut to 16 characters, the same length that
                        // all-digit input is padded to.
                        val = DRANERELStrings.DateToStr(new DateTime(year, month, day, hours, minutes, seconds, fractSec * 10)).Substring(0, 16);
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Assigns still-unknown date parts using the position of each short date pattern element.
        /// Out-of-range values are left unset, and years 0 to 99 become 19xx. Pattern elements
        /// beyond the last entry of datePart are left unset.
        /// </summary>
        private static void checkShortDate(ref int year, ref int month, ref int day, List<string> datePart, string [] sd)
        {
            for (int i = 0; i < sd.Length && i < datePart.Count; i++)
            {
                // Only the first letter of each element counts, compared in lower case, so 'yyyy',
                // 'M' and 'dd' select year, month and day; entries marked -1 fail every range
                // check and leave their part unset.
                if (sd[i].Substring(0, 1).ToLower() == "y" && year < 0)
                {
                    int yr = Convert.ToInt32(datePart[i]);
                    if (yr >= 0 && yr < 100)
                    {
                        yr += 1900;
                    }
                    if (yr > 99 && yr < 9999)
                    {
                        year = yr;
                    }
                }
                if (sd[i].Substring(0, 1).ToLower() == "m" && month < 0)
                {
                    int mth = Convert.ToInt32(datePart[i]);
                    if (mth > 0 && mth < 13)
                    {
                        month = mth;
                    }
                }
                if (sd[i].Substring(0, 1).ToLower() == "d" && day < 0)
                {
                    int dy = Convert.ToInt32(datePart[i]);
                    if (dy > 0 && dy < 32)
                    {
                        day = dy;
                    }
                }
            }
        }

        /// <summary>
        /// Turns user text for a lookup field into the stored value. Under FromChart, UDL82, UDL83
        /// and UDL84 query their code table for the CODENUM whose LONGDESC equals the text,
        /// returning '0' unless exactly one row matches. UDL79 gives '1' for the localized True
        /// text, compared case-insensitively after trimming, and '0' otherwise. Everything else
        /// returns the text unchanged.
        /// </summary>
        internal static string LookupValue(string val, string fldName, FilterType fType)
        {
            if (fType == FilterType.FromChart)
            {
                if (fldName == "UDL82")
                {
                    DataTable dt = Main.ADO().GetDataTable("Select CODENUM from " + Main.Config().GetTable(TableName.LOCATION) + " Where LONGDESC = '" + sqlText(val) + "'");
                    if (dt.Rows.Count == 1)
                    {
                        return dt.Rows[0][0].ToString();
                    }
                    else
                        return "0";

                }
                else if (fldName == "UDL83")
                {
                    DataTable dt = Main.ADO().GetDataTable("Select CODENUM from " + Main.Config().GetTable(TableName.ITEMCODE) + " Where LONGDESC = '" + sqlText(val) + "'");
                    if (dt.Rows.Count == 1)
                    {
                        return dt.Rows[0][0].ToString();
                    }
                    else
                        return "0";


                }
                else if (fldName == "UDL84")
                {
                    DataTable dt = Main.ADO().GetDataTable("Select CODENUM from " + Main.Config().GetTable(TableName.ASSEMCODE) + " Where LONGDESC = '" + sqlText(val) + "'");
                    if (dt.Rows.Count == 1)
                    {
                        return dt.Rows[0][0].ToString();
                    }
                    else
                        return "0";

                }
                else if (fldName == "UDL79")
                {
                    if (val.Trim().ToUpper() == Properties.Resources.True.ToUpper())
                    {
                        return "1";
                    }
                    return "0";
                }
            }

            return val;
        }

        private static string lookupValue(string val, Field fld, FilterType fType)
        {
            return LookupValue(val, fld.FieldName, fType);

        }

        /// <summary>
        /// The reverse of LookupValue, for display. Under FromChart a numeric code other than '0'
        /// is looked up by CODENUM in the same table LookupValue uses, and non-numeric text gives
        /// an empty string. Under ViewOnly a non-blank UDL1 code gives '* ' plus the Bypass text
        /// for '*', or the code and its trimmed EVENTDESCRIPTION for one matching row, or else the
        /// code followed by itself in brackets, such as 'A [A]'. All other cases give an empty
        /// string.
        /// </summary>
        internal static string LookupDesc(string codeNum, string fldName, FilterType fType)
        {

            if (fType == FilterType.FromChart && codeNum != "0")
            {
                long code;
                // Parsing to long means the query receives a number rather than the raw text.
                if (!long.TryParse(codeNum, out code))
                {
                    return string.Empty;
                }

                if (fldName == "UDL82")
                {
                    DataTable dt = Main.ADO().GetDataTable("Select LONGDESC from " + Main.Config().GetTable(TableName.LOCATION) + " Where CODENUM = " + code);
                    if (dt.Rows.Count == 1)
                    {
                        return dt.Rows[0][0].ToString();
                    }

                }
                else if (fldName == "UDL83")
                {
                    DataTable dt = Main.ADO().GetDataTable("Select LONGDESC from " + Main.Config().GetTable(TableName.ITEMCODE) + " Where CODENUM = " + code);
                    if (dt.Rows.Count == 1)
                    {
                        return dt.Rows[0][0].ToString();
                    }

                }
                else if (fldName == "UDL84")
                {
                    DataTable dt = Main.ADO().GetDataTable("Select LONGDESC from " + Main.Config().GetTable(TableName.ASSEMCODE) + " Where CODENUM = " + code);
                    if (dt.Rows.Count == 1)
                    {
                        return dt.Rows[0][0].ToString();
                    }


                }
            }
            else if (fType == FilterType.ViewOnly && codeNum.Trim().Length > 0)
            {
                if (fldName == DDataColumn.UDL1.ToString())
                {
                    if (codeNum == "*")
                    {
                        return "* " + Properties.Resources.Bypass;
                    }

                    DataTable dt = Main.ADO().GetDataTable("Select EVENTDESCRIPTION from " + Main.Config().GetTable(TableName.EVENTCODE) + " Where EVENTCHAR = '" + sqlText(codeNum) + "'");

                    if (dt.Rows.Count == 1)
                    {
                        return codeNum + " " + dt.Rows[0][0].ToString().Trim();
                    }
                    else
                    {
                        return codeNum + " [" + codeNum + "]";
                    }
                }
            }
            return string.Empty;
        }


        /// <summary>
        /// Finds the row that owns a control by comparing references across each row's Controls();
        /// returns null when no row holds it.
        /// </summary>
        public static FilterRow RowOfControl(Control ctl, List<FilterRow> rows)
        {
            foreach (FilterRow r in rows)
            {
                foreach (Control c in r.Controls())
                {
                    if (c == ctl)
                    {
                        return r;
                    }
                }
            }
            return null;
        }

        public static SortRow RowOfControl(Control ctl, List<SortRow> rows)
        {
            foreach (SortRow r in rows)
            {
                foreach (Control c in r.Controls())
                {
                    if (c == ctl)
                    {
                        return r;
                    }
                }
            }
            return null;
        }

        internal static void SetLastFilterControl(Control control)
        {
            filterForm.SetLastFilterControl(control);
        }

        internal static void SetShowExistingValuesCheckBox(bool existingDTValuesShown)
        {
            filterForm.SetShowExistingValuesCheckBox(existingDTValuesShown);
        }

        internal static void SetBuildMultiRowFilterBtnEnabled(bool enableBuildMultiRowFilter)
        {
            filterForm.SetBuildMultiRowFilterBtnEnabled(enableBuildMultiRowFilter);
        }

        internal static void SetShowExistingValuesEnabled(bool enableExistingDTValuesCheckBox)
        {
            filterForm.SetShowExistingValuesEnabled(enableExistingDTValuesCheckBox);
        }

        internal static void SetLastSortControl(Control control)
        {
            filterForm.SetLastSortControl(control);
        }

        /// <summary>
        /// Numbers controls row by row in visual order, seven per filter row, so row r starts at 7
        /// * r; the second row's parenL gets 7 and its delete button 13.
        /// </summary>
        internal static void SetFilterRowsTabOrder()
        {
            int i = 0;

            for (int r = 0; r < FilterRows.Count; r++)
            {

                FilterRow fr = FilterRows[r];

                fr.parenL.TabIndex = i++;
                fr.fields.TabIndex = i++;
                fr.tests.TabIndex = i++;
                fr.values.TabIndex = i++;
                fr.parenR.TabIndex = i++;
                fr.oper.TabIndex = i++;
                fr.delete.TabIndex = i++;
            }
        }

        /// <summary>
        /// Same scheme with three controls per sort row, so row r uses 3 * r to 3 * r + 2.
        /// </summary>
        internal static void SetSortRowsTabOrder()
        {
            int i = 0;

            for (int r = 0; r < SortRows.Count; r++)
            {
                SortRow fr = SortRows[r];

                fr.fields.TabIndex = i++;
                fr.values.TabIndex = i++;
                fr.delete.TabIndex = i++;
            }
        }



        internal static void GiveFocus(FilterRow row)
        {
            row.delete.Focus();
        }


    }
}

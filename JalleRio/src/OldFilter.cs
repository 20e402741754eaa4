/*
 * Holds filter rows built by filterArray in fArr and turns them either into SQL text or into an
 * in-memory test on statistics objects. For a regular filter, FilterContents builds the WHERE text
 * row by row through addStr, and Sort builds the ORDER BY list; both qualify columns with the main
 * or aux table prefix. As a side effect, these builders set the auxFilter and keyOnlyFilter flags
 * that AuxFilter and KeyOnlyFilter report, so those flags are meaningful only after the builders
 * run. For a stat filter, PassedStatFilter checks each row with chkStat against VStats or DStats
 * values and combines the results left to right, using a stack for parentheses. FileText, field
 * and test convert between displayed names and operators and the stored codes of the row format.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
namespace JalleRio
{
    public partial class OldFilter
    {
        /// <summary>
        /// Filter rows run along the second dimension. Along the first, 0 holds the field name, 1
        /// the SQL operator or SORT, 2 the value, 3 the join word (AND, OR or NONE) and 4 a string
        /// of L or R parenthesis markers.
        /// </summary>
        string[,] fArr;
        /// <summary>
        /// Used for quote escaping in SQL text and for column width lookups in FileText.
        /// </summary>
        private readonly HSIADO ado;
        private readonly DRANERELCfg cfg;
        string sql = string.Empty;
        /// <summary>
        /// Table prefixes including the trailing dot, or empty so that columns stay unqualified;
        /// FileText strips the dot to get the table name.
        /// </summary>
        string table = string.Empty;
        string auxTable = string.Empty;
        /// <summary>
        /// True for DMS data; it changes the meaning of field codes 9 and 10 and how addStr treats
        /// EVENT.
        /// </summary>
        bool dms = false;
        /// <summary>
        /// Set when any UDL field numbered above 6 is filtered or sorted on.
        /// </summary>
        bool auxFilter = false;
        /// <summary>
        /// Starts true and is cleared by any filtered row whose field is not PARTNO, PROCESS or
        /// DATETIME; sort rows never clear it.
        /// </summary>
        bool keyOnlyFilter = true;
        /// <summary>
        /// Selects stat-filter mode, where fields are numeric statistic codes and PassedStatFilter
        /// applies.
        /// </summary>
        bool statFilter=false;
        /// <summary>
        /// Ctor for regular filter
        /// </summary>
        /// <param name="filter">Filter list</param>
        /// <param name="tableName">Table containing time_based data</param>
        /// <param name="auxTableName">Table containing aux data</param>
        /// <param name="spc">SPC if true, otherwise DMS</param>
        public OldFilter(HSIADO ado,DRANERELCfg cfg,List<string> filter, string tableName, string auxTableName, bool spc)
        {
            // A null table name leaves its prefix empty rather than adding a lone dot.
            if (tableName != null)
                table = tableName + ".";
            if (auxTableName != null)
                auxTable = auxTableName + ".";
            dms = !(spc);
            this.ado = ado;
            this.cfg = cfg;
            fArr = filterArray(filter,true);
        }

        /// <summary>
        /// Ctor for stat filter
        /// </summary>
        /// <param name="filter"></param>
        /// <param name="spc"></param>
        public OldFilter(HSIADO ado, DRANERELCfg cfg, List<string> filter, bool spc)
        {
            // No table prefixes are set here, so column names stay unqualified and FileText makes
            // no field width lookups.
            statFilter = true;
            dms = !(spc);
            this.ado = ado;
            this.cfg = cfg;
            fArr = filterArray(filter,true);
        }

        /// <summary>
        /// Return sql for filter
        /// </summary>
        /// <returns>SQL string from filter array</returns>
        public string FilterContents()
        {
            if (fArr == null)
                return string.Empty;
            return filterContents();
        }

        private string filterContents()
        {
            string addedString = string.Empty;
            // Any RTF row other than = 0 or <> 0 aborts the build and returns a user message in
            // place of SQL; rows already processed have still updated the flags and fArr.
            for (int row = 0; row < fArr.GetLength(1); row++)
            {
                if ((fArr[0, row] == "RTF") && ((fArr[1,row] != "=" && fArr[1,row] != "<>") || fArr[2,row] != "0"))
                    return "The Real-time failure field values selected for this filter are no longer valid.  Please select valid values for this filter.  Filter not applied.";
                addedString = addStr(addedString, row);
            }
            return addedString;
        }
        
        /// <summary>
        /// Appends one row's condition to fc and returns the new text: opening parentheses, the
        /// qualified column, operator and value, an optional NULL alternative for aux fields,
        /// closing parentheses and the join word. It also rewrites some fArr cells and updates
        /// auxFilter and keyOnlyFilter.
        /// </summary>
        private string addStr(string fc,int row)
        {
            if (fArr[1, row] == "SORT")
            {   // Order by statement, not filter.
                // A SORT row adds nothing. When it is the last row, the join word left by the
                // previous row is stripped, so "t.A = '1' AND" becomes "t.A = '1' ".
                if (row == fArr.GetLength(1) - 1 && fc.Length > 2)
                {   // End of sort - remove trailing operation
                    if (fc.EndsWith("AND"))
                    {
                        fc = fc.Substring(0, fc.Length - 3);
                    }
                    if (fc.EndsWith("OR"))
                    {
                        fc = fc.Substring(0, fc.Length - 2);
                    }
                }
                return fc;
            }

            // For DMS, "EVENT = *" removes an earlier "EVENT <> '*'" clause. The cut starts 5
            // characters before it, to take the preceding join word and spaces with it. When it
            // starts the filter, the join word after it is taken instead.
            if (dms && fArr[0, row] == "EVENT" && fArr[1, row] == "=" && fArr[2, row] == "*")
            {
                string clause = table + "EVENT <> '*'";
                int index = fc.IndexOf(clause);
                if (index > 4)
                    fc = fc.Substring(0, index - 5) + fc.Substring(index + clause.Length);
                else if (index > -1)
                {
                    string rest = fc.Substring(index + clause.Length).TrimStart();
                    if (rest.StartsWith("AND"))
                        rest = rest.Substring(3);
                    else if (rest.StartsWith("OR"))
                        rest = rest.Substring(2);
                    fc = fc.Substring(0, index) + rest.TrimStart();
                }
            }
            // For SPC data these fields hold integer codes, so a non-integer value is replaced by
            // 0 and LIKE becomes =. The changes are written back into fArr and persist for later
            // calls.
            if (!dms && (fArr[0, row] == "EVENT" || fArr[0, row] == "CAUSE" || fArr[0,row]=="ACTIONTAKEN"))
            {
                int val2;
                if (! Int32.TryParse(fArr[2,row],out val2))
                    fArr[2,row] = "0";
                if (fArr[1, row].Contains("LIKE") || fArr[1, row].Contains("SORT"))
                    fArr[1, row] = "=";
            }
            // Separates this row's text from the previous row's.
            if (fc.Length > 0) fc += " ";
            // Each L marker opens one parenthesis, so "LL" adds "((".
            string remParen = fArr[4, row].Trim();
            for (int j = 0; j < remParen.Length; j++)
            {
                char c = remParen[j];
                if (c == 'L')
                    fc += "(";
            }
            // Records where the column name starts, so a NULL alternative can later wrap the
            // condition in a parenthesis from this point.
            int length = fc.Length;
            // UDL fields numbered above 6 get the aux prefix and lower ones the main prefix, so
            // UDL7 goes to the aux table and UDL3 to the main one. A number that fails to parse
            // counts as 0.
            if (fArr[0, row].Substring(0, 3) == "UDL")
            {
                int valueInt = 0;
                Int32.TryParse(fArr[0, row].Substring(3), out valueInt);
                if (valueInt > 6)
                    fc = fc + auxTable + fArr[0, row] + " ";
                else
                    fc = fc + table + fArr[0, row] + " ";
            }
            else
                fc = fc + table + fArr[0, row] + " ";
            // Numeric columns get their value unquoted through numericValue, with EVENT treated as
            // numeric only for SPC. All other values are quoted after FixQuotes, and an empty
            // value becomes ' ' (a space between quotes).
            if (fArr[0, row].Contains("SSIZE") || fArr[0, row].Contains("NCU") || fArr[0,row].Contains("SUMDEFECTS")
                || fArr[0, row].Contains("RTF") || (!dms && fArr[0, row].Contains("EVENT")) || fArr[0, row].Contains("ACTIONTAKEN")
                || fArr[0, row].Contains("CAUSE") || fArr[0,row].Contains("BYPASS"))
                fc = fc + fArr[1, row] + " " + numericValue(fArr[2, row]);
            else
            {
                 fc = fc + fArr[1, row] + " '";
                if (fArr[2, row].Length == 0)
                    fc += " '";
                else
                    fc = fc + ado.FixQuotes(fArr[2, row]) + "'";
            }
            if (!fArr[0, row].Contains("PARTNO") && !fArr[0, row].Contains("PROCESS") && !fArr[0, row].Contains("DATETIME"))
                keyOnlyFilter = false;
            // For aux UDL fields, some combinations also accept NULL: = or >= with a blank value,
            // <> or < with a non-blank value, LIKE with a two-character value, NOT LIKE with a
            // longer one, and always <=. Any other operator adds nothing. For example, prefix.UDL8
            // <> 'x' becomes (prefix.UDL8 <> 'x' Or UDL8 Is NULL).
            if (fArr[0, row].Substring(0, 3) == "UDL")
            {
                int valueInt = 0;
                Int32.TryParse(fArr[0, row].Substring(3), out valueInt);
                if (valueInt > 6)
                {
                    auxFilter = true;
                    bool addParen = false;
                    switch (fArr[1, row])
                    {
                        case "=":
                        case ">=":
                            addParen = (fArr[2, row].Trim().Length == 0);
                            break;
                        case "<>":
                        case "<":
                            addParen = (fArr[2, row].Trim().Length > 0);
                            break;
                        case "LIKE":
                            addParen = (fArr[2, row].Trim().Length == 2);
                            break;
                        case "NOT LIKE":
                            addParen = (fArr[2, row].Trim().Length > 2);
                            break;
                        case "<=":
                            addParen = true;
                            break;

                    }
                    if (addParen)
                    {
                        fc = fc.Substring(0, length) + "(" + fc.Substring(length);
                        fc = fc + " Or " + fArr[0, row] +" Is NULL)";
                    }
                }
            }
            // Each R marker closes one parenthesis after the condition.
            string remParenR = fArr[4, row].Trim();
            for (int j = 0; j < remParenR.Length; j++)
            {
                char c = remParenR[j];
                if (c == 'R')
                    fc += ")";
            }
            // The join word is appended except on the last row or when it is NONE, so the next
            // row's text follows it.
            if (row < fArr.GetLength(1)-1 && fArr[3,row] != "NONE")
            {
                fc = fc + " " + fArr[3, row];
            }
            return fc;
        }
    
        /// <summary>
        /// Returns the trimmed value when it parses as an invariant-culture number with only an
        /// optional sign and decimal point, and "0" otherwise. So "1,5", "1e3" or an empty string
        /// become 0, while "-2.5" passes through.
        /// </summary>
        private static string numericValue(string str)
        {
            string trimmed = (str ?? string.Empty).Trim();
            double parsed;
            if (double.TryParse(trimmed, NumberStyles.AllowLeadingSign | NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out parsed))
                return trimmed;
            return "0";
        }

        /// <summary>
        /// Normalises a stored join word to AND, OR or NONE regardless of case, treating an empty
        /// string as NONE; anything else yields a message string instead of an operator.
        /// </summary>
        private string operation(string str)
        {
            switch (str.ToUpper())
            {
                case "AND":
                case "OR":
                case "NONE":
                    return str.ToUpper();
                case "":
                    return "NONE";
                default:
                    return "Unrecognized operation (" + str + ").";
            }
        }

        private string value(string str)
        {
            return str;
        }
        /// <summary>
        /// Maps two-letter stored operator codes to SQL operators, with SO marking a sort row;
        /// FileText performs the reverse mapping.
        /// </summary>
        private string test(string str)
        {
            switch (str)
            {
                case "EQ":
                    return "=";
                case "NE":
                    return "<>";
                case "GR":
                    return ">";
                case "GE":
                    return ">=";
                case "LS":
                    return "<";
                case "LE":
                    return "<=";
                case "CO":
                    return "LIKE";
                case "DC":
                    return "NOT LIKE";
                case "SO":
                    return "SORT";
                default:
                    return "Unrecognized test (" + str + ").";
            }
        }
        /// <summary>
        /// For stat filters, a numeric code is returned as is. Otherwise codes 2 and 3 and codes 5
        /// to 8 are first moved to 1000 to 1005, and any code above 999 names UDL(code - 999): 2
        /// becomes UDL1, 8 becomes UDL6 and 1006 becomes UDL7. Codes 9 and 10 depend on dms.
        /// </summary>
        private string field(string str)
        {
            int index;
            if (statFilter)
            {
                if (Int32.TryParse(str, out index))
                    return index.ToString();
            }
            else
            {
                if (Int32.TryParse(str, out index))
                {
                    if (index == 2 || index == 3)
                        index += 998;
                    if (index == 5 || index == 6 || index == 7 || index == 8)
                        index += 997;
                }
                switch (index)
                {
                    case 0:
                        return "PARTNO";
                    case 1:
                        return "DATETIME";
                    case 4:
                        return "EVENT";
                    case 9:
                        if (dms)
                            return "SSIZE";
                        else
                            return "RTF";
                    case 10:
                        if (dms)
                            return "NCU";
                        else
                            return "STATUS";
                    case 11:
                        return "SUMDEFECTS";
                    case 12:
                        return "PROCESS";
                    case 13:
                        return "ACTIONTAKEN";
                    case 14:
                        return "CAUSE";
                    case 15:
                        return "BYPASS";
                }
                if (index > 999)
                    return "UDL" + (index - 999).ToString();
            }
            return "Unrecognized field name ( " + str + ").";
        }

        /// <summary>
        /// Builds "ORDER BY" followed by the SORT rows in row order, such as "ORDER BY t.PARTNO,
        /// t.DATETIME DESC", or returns an empty string when there are none.
        /// </summary>
        public string Sort()
        {
            if (fArr == null)
                return string.Empty;
            string sortString = "ORDER BY";
            for (int row = 0; row < fArr.GetLength(1); row++)
            {
                if (fArr[1, row] == "SORT")
                    sortString = addSort(sortString, fArr[0, row], fArr[2, row]);
            }
            if (sortString == "ORDER BY")
                sortString = string.Empty;
            return sortString;
        }

        /// <summary>
        /// Every entry after the first is preceded by a comma. A direction of DESCENDING in any
        /// case adds DESC, and any other direction leaves the default order. Sorting on an aux UDL
        /// also sets auxFilter.
        /// </summary>
        private string addSort(string sort, string field, string direction)
        {
            if (!sort.EndsWith("ORDER BY"))
                sort += ",";
            if (field.Substring(0, 3) == "UDL")
            {
                int valueInt = 0;
                Int32.TryParse(field.Substring(3), out valueInt);
                if (valueInt > 6)
                {
                    sort = sort + " " + auxTable + field;
                    auxFilter = true;
                }
                else
                    sort = sort + " " + table + field;
            }
            else
                sort = sort + " " + table + field;
            if (direction.ToUpper() == "DESCENDING")
                sort += " DESC";
            return sort;
        }

        /// <summary>
        /// Returns true if filter includes a userdefined sample-based field
        /// </summary>
        /// <returns>Boolean if one or more sample-based udcs are included in the filter.</returns>
        public bool AuxFilter()
        {
            // Reflects only the rows that FilterContents or Sort have processed so far.
            return this.auxFilter;
        }

        /// <summary>
        /// Returns true if the filter includes only the key columns - PARTNO, PROCESS and DATETIME.
        /// </summary>
        /// <returns>Boolean </returns>
        public bool KeyOnlyFilter()
        {
            // Stays true until FilterContents meets a non-key field, so it reports true before
            // that call.
            return this.keyOnlyFilter;
        }

        /// <summary>
        /// Returns list of fields in the filter.
        /// </summary>
        /// <returns>List of fields in filter.</returns>
        public List<string> Fields()
        {
            // Returns each field name once, in first-seen order, including the fields of sort
            // rows.
            List<string> fields = new List<string>();
            for (int row = 0; row < fArr.GetLength(1); row++)
            {
                string name = fArr[0, row];
                if (!fields.Contains(name))
                {
                    fields.Add(name);
                }
            }
            return fields;
        }

        /// <summary>
        /// Parses one row string, passing false as filterArray's second argument, and returns the
        /// cells of that row, one per first-dimension index of the result.
        /// </summary>
        public List<string> FilterValues(string filterRow)
        {
            // Filter format: fieldName|-|operator|-|fieldValue|-|Operation|-|parentheses
            List<string> fa = new List<string>();
            fa.Add(filterRow);
            string[,] array = filterArray(fa,false);
            List<string> retList = new List<string>();
            for (int i = 0; i < array.GetLength(0); i++)
            {
                retList.Add(array[i, 0]);
            }
            return retList;
        }

        /// <summary>
        /// Returns strings for saving a filter.
        /// </summary>
        /// <param name="filterValues"></param>
        /// <returns></returns>
        public string FileText(List<string> filterValues)
        {
            // fieldName|-|operator|-|fieldValue|-|Operation|-|parentheses
            while (filterValues.Count < 5) filterValues.Add(string.Empty);
            // Converts displayed values back into the stored row format: UDLn becomes n + 999
            // (UDL3 becomes 1002, which field maps back to UDL3), and operators become the codes
            // that test reverses. The list is padded to five entries first, which also changes the
            // caller's list.
            string text = string.Empty;
            string field = filterValues[0].ToUpper();
            switch (field)
            {
                case "PARTNO":
                    text = "0";
                    break;
                case "DATETIME":
                    text = "1";
                    break;
                case "EVENT":
                    text = "4";
                    break;
                case "SSIZE":
                case "RTF":
                    text = "9";
                    break;
                case "NCU":
                case "STATUS":
                    text = "10";
                    break;
                case "SUMDEFECTS":
                    text = "11";
                    break;
                case "PROCESS":
                    text = "12";
                    break;
                case "ACTIONTAKEN":
                    text = "13";
                    break;
                case "CAUSE":
                    text = "14";
                    break;
                case "BYPASS":
                    text = "15";
                    break;
                // A field that is neither a known name, a parseable UDL nor a stat code leaves the
                // field code empty.
                default:
                    if (field.StartsWith("UDL"))
                    {
                        int valueInt;
                        if (Int32.TryParse(field.Substring(3), out valueInt))
                            text = (valueInt + 999).ToString();
                    }
                    else if (statFilter)
                    {
                        int valueInt;
                        if (Int32.TryParse(field, out valueInt))
                            text = valueInt.ToString();
                    }
                    break;
            }
            text += "|-|";
            // An unknown operator appends nothing, leaving an empty operator code.
            switch (filterValues[1].ToUpper())
            {
                case "=":
                    text += "EQ";
                    break;
                case "<>":
                    text += "NE";
                    break;
                case ">":
                    text += "GR";
                    break;
                case ">=":
                    text += "GE";
                    break;
                case "<":
                    text += "LS";
                    break;
                case "<=":
                    text += "LE";
                    break;
                case "LIKE":
                    text += "CO";
                    break;
                case "NOT LIKE":
                    text += "DC";
                    break;
                case "SORT":
                    text += "SO";
                    break;
            }
            // A sort row with ASC or DESC stores Ascending or Descending, which addSort compares
            // case-insensitively against DESCENDING.
            if (filterValues[1].ToUpper() == "SORT" && (filterValues[2] == "ASC" || filterValues[2] == "DESC"))
            {
                if (filterValues[2] == "ASC")
                {
                    text += "|-|Ascending|-|";
                }
                else if (filterValues[2] == "DESC")
                {
                    text += "|-|Descending|-|";
                }
            }
            else
            {
                // Other values are cut to the column's width when one is known. UDL fields with
                // more than one character after UDL, or a single digit above 6, are looked up in
                // the aux table and others in the main table, so UDL12 uses the aux table and UDL5
                // the main one; with no prefix, no lookup is made.
                int fieldWidth=0;
                if (field.Length > 3 && field.StartsWith("UDL") && (field.Length>4 || field[3] > '6'))
                {
                    if (auxTable.Length > 0)
                        fieldWidth = ado.FieldWidth(field.ToUpper(),auxTable.Substring(0,auxTable.Length-1), cfg);
                }
                else if (table.Length > 0)
                        fieldWidth = ado.FieldWidth(field.ToUpper(), table.Substring(0, table.Length - 1), cfg);
                string val = filterValues[2];
                if (fieldWidth > 0 && val.Length > fieldWidth)
                    val = val.Substring(0, fieldWidth);
                text = text + "|-|" + val + "|-|";
            }
            // The join word is stored upper-case, and anything other than AND or OR is saved as
            // NONE.
            if (filterValues[3].ToUpper() == "AND" || filterValues[3].ToUpper() == "OR")
                text += filterValues[3].ToUpper();
            else
                text += "NONE";
            text = text + "|-|" + filterValues[4];
            return text;
        }

        /// <summary>
        /// Maps negative stat codes to pareto detail columns and returns the value in the row whose
        /// Category equals defect. An unknown code, missing column or missing row gives "0". Code
        /// -104 reads DefectCost when dmsCost is 1 and NCUCOST otherwise.
        /// </summary>
        private string statStrDetail(int column, object statObj, string defect, int dmsCost)
        {
            DataTable dt;
            string field = string.Empty;
            switch (column)
            {
                case -101:
                    field = DDetailColumn.SUMDEFECTS.ToString();
                    break;
                case -104:
                    if (dmsCost == 1)  // per part
                        field = DDetailColumn.DefectCost.ToString();
                    else
                        field = DDetailColumn.NCUCOST.ToString();
                    break;

                case -106:
                    field = DDetailColumn.PctOfTotalCost.ToString();
                    break;
                case -108:
                    field = DDetailColumn.Sigma.ToString();
                    break;
                case -107:
                    field = DDetailColumn.Dpm.ToString();
                    break;
                case -103:
                    field = DDetailColumn.PctOfAllUnits.ToString();
                    break;
            }
            if (field.Length > 0)  // Only detail statfilters avail using pareto detail.
            {
                dt = ((DStats)statObj).ParetoDetail();
                if (dt.Columns.Contains(field))
                {
                    // The defect text passes through FixQuotes before it is placed in the
                    // DataTable.Select expression.
                    DataRow[] dr = dt.Select(DDetailColumn.Category.ToString() + " = '" + ado.FixQuotes(defect) + "'");
                    if (dr.Length > 0)
                    {
                        return dr[0][field].ToString();
                    }
                }
            }
            return "0";
        }

        /// <summary>
        /// Tests one statistic string against the row at index. An empty statistic never passes,
        /// and both sides are upper-cased, so comparisons ignore case.
        /// </summary>
        private bool chkStat(string[,] fArr, int index, string statStr)
        {
            if (statStr.Length == 0)
                return false;
            string ss = statStr.ToUpper();
            string fs = fArr[2, index].ToUpper();
            // Operators longer than two characters are treated as LIKE or NOT LIKE: the first and
            // last characters of the value are dropped and the rest is tested as a substring, so a
            // value xABCy matches a statistic containing ABC.
            if (fArr[1, index].Length > 2)
            {   // LIKE or NOT LIKE
                fs = fs.Substring(1, fs.Length - 2);
                switch (fArr[1, index])
                {
                    case "LIKE":
                        if (ss.Contains(fs))
                            return true;
                        break;
                    case "NOT LIKE":
                        if (!ss.Contains(fs))
                            return true;
                        break;
                }
            }
            else
            {
                // Both sides pass through StripPercent; when both then parse as doubles in the
                // current culture, the six operators compare numerically.
                ss = DRANERELStrings.StripPercent(ss);
                fs = DRANERELStrings.StripPercent(fs);
                double iss;
                double ifs;
                if (double.TryParse(ss, out iss) && double.TryParse(fs, out ifs))
                {
                    switch (fArr[1, index])
                    {
                        case "=":
                            if (iss == ifs)
                                return true;
                            break;
                        case ">=":
                            if (iss >= ifs)
                                return true;
                            break;
                        case "<=":
                            if (iss <= ifs)
                                return true;
                            break;
                        case "<>":
                            if (iss != ifs)
                                return true;
                            break;
                        case "<":
                            if (iss < ifs)
                                return true;
                            break;
                        case ">":
                            if (iss > ifs)
                                return true;
                            break;
                    }
                }
                else
                {
                    // Otherwise a culture-sensitive string comparison decides.
                    int comp = string.Compare(ss, fs);
                    if (ss == "NA" || fs == "NA" || ss == "NONE" || fs == "NONE")
                    {
                        switch (fArr[1, index])
                        {
                            case "=":
                                if (comp == 0)
                                    return true;
                                break;
                            case "<>":
                                if (comp != 0)
                                    return true;
                                break;
                        }   // Don't include <, >, <=, or >= in this list - NA is greater than number.
                    }
                    else
                    {           
                        switch (fArr[1, index])
                        {
                            case "=":
                                if (comp == 0)
                                    return true;
                                break;
                            case ">=":
                                if (comp >= 0)
                                    return true;
                                break;
                            case "<=":
                                if (comp <= 0)
                                    return true;
                                break;
                            case "<>":
                                if (comp != 0)
                                    return true;
                                break;
                            case "<":
                                if (comp < 0)
                                    return true;
                                break;
                            case ">":
                                if (comp > 0)
                                    return true;
                                break;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Evaluates a stat filter against a VStats or DStats object; any other object, or a
        /// regular filter, gives false, and a filter with no rows gives true. Rows combine strictly
        /// left to right using the previous row's join word, with no precedence between AND and OR,
        /// so only parentheses group them.
        /// </summary>
        public bool PassedStatFilter(object statObj, List<string> detailDefects, int dmsCost)
        {
            VStats variableStats = null;
            if (statObj is VStats)
            {
                variableStats = (VStats)statObj;
            }
            DStats dmsStats = null;
            if (statObj is DStats)
            {
                dmsStats = (DStats)statObj;
            }
            if (statFilter && (variableStats != null || dmsStats != null))
            {   // Stat filter.
                // parenVal and parenOp form a stack. Each opening parenthesis pushes the value so
                // far and the join word before its row (empty on the first row or for a nested
                // parenthesis), and evaluation then restarts inside.
                List<bool> parenVal = new List<bool>();
                List<string> parenOp = new List<string>();
                bool start = true;
                bool val = (fArr.GetLength(1) == 0);
                for (int i = 0; i < fArr.GetLength(1); i++)
                {
                    string remParen = fArr[4, i].ToUpper();
                    bool paren = (remParen.Length > 0);
                    if (paren)
                    {
                        // Only the first marker is checked, so a marker string is treated as all L
                        // or all R. For example, A AND (B OR C) stored as rows A with AND, B with
                        // OR and L, and C with R gives val = A, then B after the push, then B ||
                        // C, and the pop yields (B || C) && A.
                        if (remParen[0] == 'L')
                        {
                            for (int j = 0; j < remParen.Length; j++)
                            {
                                parenVal.Add(val);
                                if (i > 0 && j == 0)
                                {
                                    parenOp.Add(fArr[3, i - 1]);
                                }
                                else
                                    parenOp.Add(string.Empty);
                                val = true;
                                start = true;
                            }
                        }
                    }

                    bool newBool = false;
                    // Stat filter fields must be integer codes; Convert.ToInt32 throws on any
                    // other text.
                    int column = Convert.ToInt32(fArr[0, i]);
                    // Negative codes read per-defect pareto detail values. With several detail
                    // defects, the results are combined by this row's own join word: AND requires
                    // all of them, and anything else requires one.
                    if (column < 0 && detailDefects.Count>0)
                    {  // Special
                        newBool = chkStat(fArr, i, statStrDetail(column, statObj, detailDefects[0], dmsCost));
                        for (int j = 1; j < detailDefects.Count; j++)
                        {
                            bool newBool2 = chkStat(fArr, i, statStrDetail(column, statObj, detailDefects[j], dmsCost));
                            if (fArr[3, i] == "AND")
                            {
                                newBool &= newBool2;
                            }
                            else
                            {
                                newBool |= newBool2;
                            }
                        }
                    }
                    else
                    {
                        // dmsStats is null here only when variableStats is set, as checked on
                        // entry; a statistic that does not exist leaves the row false.
                        if (dmsStats == null)
                        {
                            if (variableStats.StatExists(column))
                            {
                                newBool = chkStat(fArr, i, variableStats.StatStr(column));
                            }
                        }
                        else
                        {
                            if (dmsStats.StatExists(column))
                            {
                                newBool = chkStat(fArr, i, dmsStats.StatStr(column));
                            }
                        }
                    }
                    // The first row, and the first row inside a parenthesis, replaces val instead
                    // of combining with it.
                    if (start)
                    {
                        val = newBool;
                    }
                    else
                    {
                        if (fArr[3, i - 1] == "AND")
                        {
                            val = val & newBool;
                        }
                        else
                        {
                            val = val || newBool;
                        }
                    }
                    if (paren)
                    {
                        // Each R marker pops one level: the saved value is combined using the
                        // saved join word, and an empty word keeps the inner value alone.
                        if (remParen[0] == 'R')
                        {
                            for (int j = 0; j < remParen.Length; j++)
                            {
                                switch (parenOp[parenOp.Count - 1])
                                {
                                    case "AND":
                                        val = val && parenVal[parenVal.Count - 1];
                                        break;
                                    case "OR":
                                        val = val || parenVal[parenVal.Count - 1];
                                        break;
                                }
                                parenVal.RemoveAt(parenVal.Count - 1);
                                parenOp.RemoveAt(parenOp.Count - 1);
                            }
                        }
                    }
                    start = false;
                }
                return val;
            }
            return false;
        }
    }
}

/*
 * Turns database rows into XML text for archived records, standards, notes and processes, mostly
 * by string concatenation, and swaps configured SQL table names for placeholders and back. Column
 * names pass through ValidDataTag, which maps known columns to fixed tags and otherwise falls back
 * to ValidStatsTag and ValidTag. Cell values pass through getVal, which turns sentinels and
 * missing columns into empty text, and ElementStr, which escapes them. EncodeTableNames and
 * DecodeTableNames share checkTables and notFieldOrAlias, so both directions use the same table
 * list and skip rules.
 */
using System;
using System.Data;
using NLog;

namespace JalleRio
{
    [Obsolete("Use BelsavelMath.Xml class within Stat2K project instead.  This helper is not designed to work with individual IP applications, it should stay within the Stat2K database project")]
    public class XML
    {

        /// <summary>
        /// Symbols are rewritten to letters before ValidTag runs. For example, "X/R (%)" becomes
        /// "X_R (%)", then "X_R %", then "X_R Pct". ValidTag then turns the space into '_', giving
        /// "X_R_Pct".
        /// </summary>
        public static string ValidStatsTag(string xmlTag)
        {
            xmlTag = xmlTag.Replace('+', 'p');
            xmlTag = xmlTag.Replace('/', '_');
            xmlTag = xmlTag.Replace("(", "");
            xmlTag = xmlTag.Replace(")", "");
            xmlTag = xmlTag.Replace("[", "");
            xmlTag = xmlTag.Replace("]", "");
            xmlTag = xmlTag.Replace("%", "Pct");
            // This runs before ValidTag, so a name starting with "10X" gets "TenX" rather than an
            // underscore prefix for its leading digit.
            xmlTag = xmlTag.Replace("10X", "TenX");
            xmlTag = xmlTag.Replace("^2", "_Squared");
            xmlTag = xmlTag.Replace('>', '_');
            xmlTag = xmlTag.Replace('<', '_');
            return ValidTag(xmlTag);
        }//endmethod ValidStatsTag

        //xml doesn't allow writing '&'.  Build the element meticulously
        public static string ElementStr(string xmlTag, string value)
        {
            // Only the value is escaped. The tag is inserted as given, so callers must pass a name
            // that is already legal, such as one from ValidDataTag or a literal.
            return "<" + xmlTag + ">" + System.Security.SecurityElement.Escape(value) + "</" + xmlTag + ">";
        }//endmethod ElementStr

        public static string ValidDataTag(string xmlTag)
        {
            // Replace swaps every "UDL" in the name, so "UDL3" becomes "Trace_3". StartsWith is
            // case-sensitive, so the enum member DataColumn does not match the "DATA" branch.
            if (xmlTag.StartsWith("UDL"))
            {
                return xmlTag.Replace("UDL", "Trace_");
            }
            else if (xmlTag.StartsWith("DATA"))
            {
                // Every column whose name starts with DATA collapses to the single tag
                // "Data_Value". Because of this, sample values in a record repeat one element
                // name.
                return "Data_Value";
            }
            else if (xmlTag.StartsWith("DEFECTCNT"))
            {
                return "Defect_Count";
            }
            else if (xmlTag.StartsWith("DEFECT"))
            {
                return "Defect_Description";
            }
            else
            {
                //VDataColumn
                if (Enum.IsDefined(typeof(VDataColumn), xmlTag))
                {
                    switch ((VDataColumn)Enum.Parse(typeof(VDataColumn), xmlTag, true))
                    {
                        case VDataColumn.ACTIONTAKEN: return "Action_Taken";
                        case VDataColumn.ActualSubSize: return "Actual_SubSize";
                        case VDataColumn.Anchor: return "Anchor";
                        case VDataColumn.BYPASS: return "Bypass";
                        case VDataColumn.CAUSE: return "Cause";
                        case VDataColumn.CusumHiGate: return "Cusum_HiGate";
                        case VDataColumn.CusumLoGate: return "Cusum_LoGate";
                        case VDataColumn.DataColumn: return "Data_Column";
                        case VDataColumn.DATETIME: return "DateTime";
                        case VDataColumn.EVENT: return "Event";
                        case VDataColumn.EWMAData: return "EWMA";
                        case VDataColumn.MovingAverageData: return "MovingAverage";
                        case VDataColumn.MovingAverageRange: return "MovingAverage_Range";
                        case VDataColumn.MRange: return "MovingRange";
                        case VDataColumn.NewGroup: return "New_Group";
                        case VDataColumn.Note: return "User_Note";
                        case VDataColumn.Outlier: return "Outlier";
                        case VDataColumn.PARTNO: return "Part_Number";
                        case VDataColumn.Range: return "Range";
                        case VDataColumn.RowIndex: return "Row";
                        case VDataColumn.RTF: return "Failure";
                        case VDataColumn.ShortAction: return "Short_Action";
                        case VDataColumn.ShortCause: return "Short_Cause";
                        case VDataColumn.ShortEvent: return "Short_Event";
                        case VDataColumn.Sigma: return "Sigma";
                        case VDataColumn.SUBSIZE: return "Sub_size";
                        case VDataColumn.VFLAGS: return "Vflags";
                        case VDataColumn.XBar: return "X-Bar";
                        default: return ValidStatsTag(xmlTag);
                    }
                }//endif

                //DDataColumn
                if (Enum.IsDefined(typeof(DDataColumn), xmlTag))
                {
                    switch ((DDataColumn)Enum.Parse(typeof(DDataColumn), xmlTag))
                    {
                        case DDataColumn.DATETIME: return "DateTime";
                        case DDataColumn.EVENT: return "Event";
                        case DDataColumn.NCU: return "NCU";
                        case DDataColumn.NCUCOST: return "Cost";
                        case DDataColumn.Note: return "User_Note";
                        // Note and NOTE are distinct members that map to different tags, so the
                        // exact case of the column name decides the tag.
                        case DDataColumn.NOTE: return "DMS_Note_Flag";
                        case DDataColumn.NUMOPP: return "Opportunities";
                        case DDataColumn.Outlier: return "Outlier";
                        case DDataColumn.p: return "p";
                        case DDataColumn.PARTNO: return "Part_Number";
                        case DDataColumn.PROCESS: return "Process";
                        case DDataColumn.RowIndex: return "Row";
                        case DDataColumn.RTF: return "Failure";
                        case DDataColumn.SampleCost: return "Sample_Cost";
                        case DDataColumn.ShortEvent: return "Short_Event";
                        case DDataColumn.SSIZE: return "Sample_Size";
                        case DDataColumn.SUMDEFECTS: return "Total_Defects";
                        case DDataColumn.u: return "u";
                        case DDataColumn.UnitCost: return "Unit_Cost";
                    }
                }//endif

                return ValidStatsTag(xmlTag);
            }//endif
        }//endmethod ValidDataTag

        /// <summary>
        /// A leading digit or punctuation character gets an '_' prefix, as does any name beginning
        /// with "xml" in any case. Colons, spaces and parentheses are then replaced or removed. For
        /// example, "1st Shift" becomes "_1st Shift" and then "_1st_Shift".
        /// </summary>
        public static string ValidTag(string xmlTag)
        {
            if (xmlTag.Length > 0)
            {
                if (Char.IsDigit(xmlTag[0]) || (Char.IsPunctuation(xmlTag[0])))
                    xmlTag = '_' + xmlTag;
                if (xmlTag.ToLower().StartsWith("xml"))
                    xmlTag = '_' + xmlTag;
            }//endif
            xmlTag = xmlTag.Replace(':', '_');
            xmlTag = xmlTag.Replace(' ', '_');
            xmlTag = xmlTag.Replace("(", "").Replace(")", "");
            if (xmlTag.Length == 0)
                xmlTag = "";
            try
            {
                // VerifyName throws when the text is not a legal XML name. The catch then escapes
                // the offending characters with EncodeName instead of failing.
                System.Xml.XmlConvert.VerifyName(xmlTag);
            }
            catch (Exception)
            {
                xmlTag = System.Xml.XmlConvert.EncodeName(xmlTag);
            }
            return xmlTag;
        }//endmethod ValidTag

        /// <summary>
        /// Opens only the archive root with a Notes flag of "1" or "0". The two record builders
        /// here pass false and write the closing tags themselves.
        /// </summary>
        private static string RootElement(bool notes)
        {
            String val="<DRANEREL_Archive Notes=";
            if (notes)
                return val= val+"\"1\">";
            else
                return val= val+"\"0\">";
        }//endmethod RootElement

        /// <summary>
        /// Escapes what an attribute value cannot hold as it is: both quotes, &amp;, &lt; and &gt;.
        /// </summary>
        public static string FixAttribute(string val)
        {
            val = System.Security.SecurityElement.Escape(val);
            return val;
        }//endmethod FixAttribute

        /// <summary>
        /// Builds a complete archive string for one variables row. The record element carries
        /// Part_Number as an attribute and Type "Variables", and its children come in a fixed
        /// order: date, traces, event, cause, action, bypass, failure, flags, subgroup size and
        /// data values. Most fields are left out when empty, and showTime controls the date format.
        /// </summary>
        public static string VDataDeleteStr(DataRow dr, int showTime, int maxTrace)
        {
            string dataColumn;
            string output;
            
            String returnValue = RootElement(false);

            dataColumn = VDataColumn.PARTNO.ToString();
            output = getVal(dr, dataColumn);
            returnValue += "<DRANEREL_Record Part_Number=\"" + XML.FixAttribute (output) + "\"";
            returnValue += " Type=\"Variables\">";

            dataColumn = VDataColumn.DATETIME.ToString();
            output = getVal (dr, dataColumn);
            if (output.Length > 0)
            {
                // When StrToDate yields DateTime.MaxValue, the raw column text is written
                // unchanged; otherwise the date is reformatted by DateTimeToI using showTime.
                DateTime dt = DRANERELStrings.StrToDate(output);
                if (dt != DateTime.MaxValue)
                {
                    output = DRANERELStrings.DateTimeToI (dt, showTime);
                }
                returnValue += XML.ElementStr (XML.ValidDataTag (dataColumn), output);
            }

            // The loop runs from 1 to maxTrace - 1, so a maxTrace of 5 reads UDL1 through UDL4,
            // and a maxTrace of 1 or less writes no traces. Missing columns read as empty through
            // getVal and are skipped.
            for (int n = 1; n < maxTrace; n++)
            {
                dataColumn = "UDL" + n.ToString();
                output = getVal (dr, dataColumn);
                if (output.Length > 0)
                {
                    returnValue += ElementStr (XML.ValidDataTag (dataColumn), output);
                }
            }//next n

            dataColumn = VDataColumn.EVENT.ToString();
            output = getVal (dr, dataColumn);
            if (output.Length > 0)
            {
                returnValue += ElementStr (XML.ValidDataTag (dataColumn), output);
            }
            dataColumn = VDataColumn.CAUSE.ToString();
            output = getVal(dr, dataColumn);
            if (output.Length > 0)
            {
                returnValue += ElementStr(XML.ValidDataTag(dataColumn), output);
            }
            dataColumn = VDataColumn.ACTIONTAKEN.ToString();
            output = getVal(dr, dataColumn);
            if (output.Length > 0)
            {
                returnValue += ElementStr(XML.ValidDataTag(dataColumn), output);
            }
            dataColumn = VDataColumn.BYPASS.ToString();
            output = getVal (dr, dataColumn);
            if (output.Length > 0)
            {
                returnValue += ElementStr (XML.ValidDataTag (dataColumn), output);
            }
            dataColumn = VDataColumn.RTF.ToString();
            output = getVal(dr, dataColumn);
            // Failure is omitted when it is "0" as well as when it is empty, so only nonzero
            // values appear. Vflags below follows the same rule.
            if (output.Length > 0 && output != "0")
            {
                returnValue += ElementStr(XML.ValidDataTag(dataColumn), output);
            }
            dataColumn = VDataColumn.VFLAGS.ToString();
            output = getVal(dr, dataColumn);
            if (output.Length > 0 && output != "0")
            {
                returnValue += ElementStr(XML.ValidDataTag(dataColumn), output);
            }
            dataColumn = VDataColumn.SUBSIZE.ToString();
            output = getVal(dr, dataColumn);
            if (output.Length > 0)
            {
                returnValue += ElementStr(XML.ValidDataTag(dataColumn), output);
            }

            //DATA Values
            int subSize = 0;
            // output still holds the SUBSIZE text from the previous step, so nothing may be read
            // between the two. Empty or non-numeric text writes no data values. A size of 3 writes
            // one Data_Value for each of DATA1 to DATA3, even where a cell is empty, so the
            // element count matches the parsed size.
            if (Int32.TryParse(output, out subSize))
            {
                // The tag is computed once because ValidDataTag gives "Data_Value" for every DATA
                // column.
                string dataCol  = XML.ValidDataTag (VDataColumn.DATA1.ToString());
                for (int n = 1; n <= subSize; n++)
                {
                    dataColumn = "DATA" + n.ToString();
                    output = getVal (dr, dataColumn);
                    if (output.Length == 0)
                    {
                        returnValue += ElementStr(dataCol, string.Empty);
                    }
                    else
                    {
                        returnValue += ElementStr (dataCol, output);
                    }
                }//next
            }//endif

            returnValue += "</DRANEREL_Record></DRANEREL_Archive>";
            return returnValue;
        }//endmethod VDataDeleteStr

        /// <summary>
        /// Returns trimmed cell text, or empty when DRANERELMath.IsSentinel flags the cell or
        /// reading it throws. An unknown column name makes the DataRow indexer throw, so the
        /// builders can probe trace and data columns that a row may not have.
        /// </summary>
        private static string getVal(DataRow dr, string dataColumn)
        {
            try
            {
                if (DRANERELMath.IsSentinel(dr[dataColumn]))
                {
                    return string.Empty;
                }
                else
                {
                    return dr[dataColumn].ToString().Trim();
                }
            }
            catch (Exception)
            {
                return string.Empty;
            }
            
        }//endmethod

        /// <summary>
        /// Gives empty text for DBNull or for text that StrToDate turns into DateTime.MaxValue.
        /// Otherwise it reformats the date with StrToDateI and mode 0. If either step throws, the
        /// catch falls through to return the raw cell text.
        /// </summary>
        private static string getDateVal(DataRow dr, string dataColumn)
        {
            try
            {
                if ((dr[dataColumn] is DBNull) || (DRANERELStrings.StrToDate(dr[dataColumn].ToString().Trim()) == DateTime.MaxValue))
                {
                    return string.Empty;
                }
                else
                {
                    return DRANERELStrings.StrToDateI(dr[dataColumn].ToString().Trim(), 0);
                }
            }
            catch { }
            return dr[dataColumn].ToString();
        }//endmeethod

        /// <summary>
        /// Attributes counterpart of VDataDeleteStr. It writes the Type "Attributes" record with
        /// process, date, traces, event, sample size, NCU and total defects, each only when
        /// non-empty, followed by a fixed block of defect pairs.
        /// </summary>
        public static string DDataDeleteStr(DataRow dr, int showTime, int maxTrace)
        {
            string dataColumn;
            string output;
            
            string returnValue = RootElement (false);
            dataColumn = DDataColumn.PARTNO.ToString();
            output = getVal(dr, dataColumn);
            returnValue += "<DRANEREL_Record Part_Number=\"" + XML.FixAttribute (output) + "\"";
            returnValue += " Type=\"Attributes\">";

            dataColumn = DDataColumn.PROCESS.ToString();
            output = getVal (dr, dataColumn);
            if (output.Length > 0)
            {
                returnValue += ElementStr (XML.ValidDataTag(dataColumn), output);
            }

            dataColumn = DDataColumn.DATETIME.ToString();
            output = getVal (dr, dataColumn);
            if (output.Length > 0)
            {
                DateTime dt = DRANERELStrings.StrToDate(output);
                if (dt != DateTime.MaxValue)
                {
                    output = DRANERELStrings.DateTimeToI (dt, showTime);
                }
                returnValue += ElementStr (XML.ValidDataTag(dataColumn), output);
            }

            for (int n = 1; n < maxTrace; n++)
            {
                dataColumn = "UDL" + n.ToString();
                output = getVal (dr, dataColumn);
                if (output.Length > 0)
                {
                    returnValue += ElementStr (XML.ValidDataTag(dataColumn), output);
                }
            }//next n

            dataColumn = DDataColumn.EVENT.ToString();
            output = getVal (dr, dataColumn);
            if (output.Length > 0)
            {
                returnValue += ElementStr (XML.ValidDataTag(dataColumn), output);
            }

            dataColumn = DDataColumn.SSIZE.ToString();
            output = getVal (dr, dataColumn);
            if (output.Length > 0)
            {
                returnValue += ElementStr (XML.ValidDataTag(dataColumn), output);
            }

            dataColumn = DDataColumn.NCU.ToString();
            output = getVal (dr, dataColumn);
            if (output.Length > 0)
            {
                returnValue += ElementStr (XML.ValidDataTag(dataColumn), output);
            }

            dataColumn = DDataColumn.SUMDEFECTS.ToString();
            output = getVal (dr, dataColumn);
            if (output.Length > 0)
            {
                returnValue += ElementStr (XML.ValidDataTag(dataColumn), output);
            }

            string dataColDef = XML.ValidDataTag (DDataColumn.DEFECT1.ToString());
            string dataColCnt = XML.ValidDataTag (DDataColumn.DEFECTCNT1.ToString());
            // Always writes 20 description/count pairs, 40 elements in all, whatever the row
            // holds. Descriptions are written even when empty, and an empty count is written as
            // "0".
            for (int n = 1; n <= 20; n++)
            {
                dataColumn = "DEFECT" + n.ToString();
                output = getVal (dr, dataColumn); 
	            returnValue += ElementStr (dataColDef, output);
                dataColumn = "DEFECTCNT" + n.ToString();
                output = getVal(dr, dataColumn);
                if (output.Length == 0)
                    output = "0";
	            returnValue += ElementStr (dataColCnt, output);
            }//next

            returnValue += "</DRANEREL_Record></DRANEREL_Archive>";
            return returnValue;
        }//endmethod DDataDeleteStr

        /// <summary>
        /// Creates the child through the parent's owner document so it can be appended to that
        /// document. Setting InnerText stores the text as character data, so no manual escaping is
        /// needed.
        /// </summary>
        public static void AppendChild(System.Xml.XmlElement elem, string tag, string text)
        {
            System.Xml.XmlElement child = elem.OwnerDocument.CreateElement(tag);
            child.InnerText = text;
            elem.AppendChild(child);
        }//endmethod

        /// <summary>
        /// The attribute is added only when both its name and value are non-null. Otherwise this
        /// behaves like the three-argument overload.
        /// </summary>
        public static void AppendChild(System.Xml.XmlElement elem, string tag, string attrName, string attrValue, string text)
        {
            System.Xml.XmlElement child = elem.OwnerDocument.CreateElement(tag);
            if (attrName != null && attrValue != null)
            {
                System.Xml.XmlAttribute attr = elem.OwnerDocument.CreateAttribute(attrName);
                attr.InnerText = attrValue;
                child.Attributes.Append(attr);
            }//endif
            child.InnerText = text;
            elem.AppendChild(child);
        }//endmethod

        /// <summary>
        /// Replaces each occurrence of a configured table name from cfg.GetTable with "_" + enum
        /// name + "_". Occurrences are skipped when InsideSQLString reports them inside a literal
        /// or when notFieldOrAlias rejects them. For example, if the Vdata table is configured as
        /// T, "SELECT * FROM T" becomes "SELECT * FROM _Vdata_".
        /// </summary>
        public static string EncodeTableNames(string sql, DRANERELCfg cfg, bool spc)
        {
            TableName[] tables = checkTables(spc);

            foreach (TableName table in tables)
            {
                string rTable = cfg.GetTable(table);
                string name = "_" + table.ToString() + "_";
                int index = sql.IndexOf(rTable);
                while (index > -1)
                {
                    //ignore table names found inside the sql string.
                    if (!DRANERELStrings.InsideSQLString(sql, index))
                    {
                        //ignore alias (as name) and tablename.column
                        if (notFieldOrAlias(sql, index))
                        {
                            //encode table name with name in result table
                            if (index == 0)
                            {
                                sql = name + sql.Substring(index + rTable.Length);
                            }
                            else if (index == sql.Length - rTable.Length)
                            {
                                sql = sql.Substring(0, index) + name;
                            }
                            else
                            {
                                sql = sql.Substring(0, index) + name + sql.Substring(index + rTable.Length);
                            }
                        }//endif notfield or alias
                    }//endif not inside sql string
                    // If a placeholder was just written at index, the search resumes after it;
                    // otherwise it resumes after the skipped real name. This way the loop neither
                    // rematches text it produced nor finds the same skipped occurrence again.
                    index = sql.IndexOf(rTable, index + (string.CompareOrdinal(sql, index, name, 0, name.Length) == 0 ? name.Length : rTable.Length));
                }//wend
            }//end foreach

            return sql;
        }//endmethod

        /// <summary>
        /// Inverse of EncodeTableNames. It turns each "_" + enum name + "_" placeholder back into
        /// the configured table name, using the same literal, dot and alias skip rules.
        /// </summary>
        public static string DecodeTableNames(string sql, DRANERELCfg cfg, bool spc)
        {
            TableName[] tables = checkTables(spc);

            foreach (TableName table in tables)
            {
                string rTable = cfg.GetTable(table);
                string name = "_" + table.ToString() + "_";
                int index = sql.IndexOf (name);
                while (index > -1)
                {
                    //ignore table names found inside the sql string.
                    if (!DRANERELStrings.InsideSQLString(sql, index))
                    {
                        //ignore alias (as name) and tablename.column
                        if (notFieldOrAlias(sql, index))
                        {
                            // As in the encoding direction, each branch replaces exactly
                            // name.Length characters at index with the real table name.
                            if (index == 0)
                            {
                                sql = rTable + sql.Substring(index + name.Length);
                            }
                            else if (index == sql.Length - name.Length)
                            {
                                sql = sql.Substring(0, index) + rTable;
                            }
                            else
                            {
                                sql = sql.Substring(0, index) + rTable + sql.Substring(index + name.Length);
                            }
                        }//endif notFieldOrAlias
                    }//endif not inside sql string
                    // Skips past the real name just inserted, or past the skipped placeholder, so a
                    // configured name that itself contains a placeholder cannot be expanded again.
                    index = sql.IndexOf(name, index + (string.CompareOrdinal(sql, index, rTable, 0, rTable.Length) == 0 ? rTable.Length : name.Length));
                }//wend
                // Every placeholder contains underscores, so once none remain in the text, no
                // later table in the list can have a placeholder to decode.
                if (sql.IndexOf('_') == -1)
                    break;//no reason to continue searching
            }//end foreach

            return sql;
        }//endmethod

        /// <summary>
        /// Returns false when the match directly follows a '.' or when the four characters before
        /// it are " AS " in any case. For example, in "FROM q AS T" a match at T is left alone. The
        /// pos &gt; 3 test keeps Substring(pos - 4, 4) in range.
        /// </summary>
        private static bool notFieldOrAlias(string sql, int pos)
        {
            if (pos > 0 && sql[pos - 1] == '.')
                return false;
            else if (pos > 3 && sql.Substring(pos - 4, 4).ToUpper() == " AS ")
                return false;
            else
                return true;
        }//endmethod

        private static TableName[] checkTables(bool spc)
        {
            // Encoding and decoding both call this with the same flag, so they walk the same list
            // in the same order. That is seven V-side tables when spc is true and six D-side
            // tables when it is false.
            if (spc)
            {
                return new TableName[] { TableName.Vdata, TableName.Vdat_aux, TableName.Vnote, 
                                            TableName.Eventca, TableName.Cause, TableName.Action, TableName.Vstds };
            }
            else
            {
                return new TableName[] { TableName.Ddata, TableName.Ddat_aux, TableName.Dnote, 
                                            TableName.Event, TableName.Dmdl, TableName.Dstds };
            }
        }//endmethod

        /// <summary>
        /// Returns the declaration &lt;?xml version="1.0"?&gt; with no encoding attribute.
        /// </summary>
        public static string Header()
        {
            String returnValue = "<?xml version=\"1.0\""; ;
            string encoding = "";
            if (encoding.Length > 0)
                returnValue += " encoding=\"" + encoding + "\"";
            returnValue += "?>";
            return returnValue;
        }//endmethod Header()

        /// <summary>
        /// Builds a variables standard element with no archive root around it. PARTNO and INDEXUDL
        /// are read straight from the row, so both columns must exist. The other columns go through
        /// getVal and fall back to empty text.
        /// </summary>
        public static string VStdDeleteStr(DataRow dr)
        {
            String returnValue = "<DRANEREL_Standard Part_Number=\"" + XML.FixAttribute (dr ["PARTNO"].ToString().Trim()) + "\"";
            returnValue += " Type=\"Variables\">";

            // INDEXUDL text of exactly "0" selects the subgroup-size and Greater_0 elements, and
            // later Metric, Meas_Unit and De_Const. Any other value writes the short-run index and
            // method instead.
            bool noShortRun = (dr["INDEXUDL"].ToString() == "0");

            returnValue += ElementStr ("Descript", getVal (dr, "DESCRIPT"));

            Int32 vFlags = 0;
            // A failed parse leaves vFlags at 0, so every flag bit tested below reads as clear.
            Int32.TryParse(getVal(dr, "VFLAGS"), out vFlags);

            if (noShortRun)
            {
                returnValue += ElementStr ("Sub_Size", getVal (dr, "SUBSIZE"));
                // Writes "True" or "False" from bit 4 as tested by DRANERELMath.BitIsSet.
                returnValue += ElementStr ("Greater_0", DRANERELMath.BitIsSet(vFlags, 4).ToString());
            }
            else
            {
                returnValue += ElementStr ("Short_Run_Index", getVal(dr, "INDEXUDL"));
                returnValue += ElementStr ("Short_Run_Method", getVal (dr, "CODEM"));
            }

            // An RCHART of "1" gives Moving Range and "2" gives Sigma. Anything else, including an
            // empty cell, keeps Range.
            String rChartValue = "Range";

            switch (getVal(dr, "RCHART"))
            {
                case "1": rChartValue = "Moving Range"; break;
                case "2": rChartValue = "Sigma"; break;
            }//endswitch

            returnValue += ElementStr ("R_Chart", rChartValue);
            returnValue += ElementStr ("Num_Dec", getVal (dr, "NUMDEC"));
            returnValue += ElementStr ("Expo", getVal (dr, "EXPO"));
            // rChartValue is reused as a scratch string for USEEXP, METRIC and the monitor text.
            // Use_Exp is "True" only for exactly "1".
            rChartValue = getVal (dr, "USEEXP");
            returnValue += ElementStr ("Use_Exp", (rChartValue == "1").ToString());

            if (noShortRun)
            {
                rChartValue = getVal(dr, "METRIC");
                if (rChartValue == "1")
                    returnValue += ElementStr ("Metric", StatsStr.Metric);
                else
                    returnValue += ElementStr ("Metric", StatsStr.English);
                returnValue += ElementStr ("Meas_Unit", getVal (dr, "MEASUNIT"));
                returnValue += ElementStr ("De_Const", getVal (dr, "DECONST"));
            }//endif

            // Bit 1 adds 1 and bit 2 adds 2, giving a code from 0 to 3. For example, only bit 2
            // set gives 2, "Real-Time", and both set give 3, "All". All four codes have a case, so
            // rChartValue is always overwritten before it is written.
            int monitor = (DRANERELMath.BitIsSet(vFlags, 1)) ? 1 : 0;
            if (DRANERELMath.BitIsSet(vFlags, 2))
                monitor += 2;
            
            switch (monitor)
            {
                case 0: rChartValue = "Never"; break;
                case 1: rChartValue = "Without"; break;
                case 2: rChartValue = "Real-Time"; break;
                case 3: rChartValue = "All"; break;
            }//endswitch
            
            returnValue += ElementStr ("Monitor", rChartValue);
            returnValue += ElementStr ("Dms_PN", getVal(dr, "DMSPN"));
            returnValue += ElementStr ("Dms_Proc", getVal(dr, "DMSPROC"));
            
            returnValue += ElementStr ("RT_Chk", getVal(dr, "RTCHK"));
            returnValue += ElementStr ("Ind_LS", getVal(dr, "INDLS"));
            returnValue += ElementStr ("Ind_US", getVal(dr, "INDUS"));
            returnValue += ElementStr ("Sub_LG", getVal(dr, "SUBLG"));
            returnValue += ElementStr ("Sub_UG", getVal(dr, "SUBUG"));
            returnValue += ElementStr ("Rng_LG", getVal(dr, "RNGLG"));
            returnValue += ElementStr ("Rng_UG", getVal(dr, "RNGUG"));
            returnValue += ElementStr ("Ind_LG", getVal(dr, "INDLG"));
            returnValue += ElementStr ("Ind_UG", getVal(dr, "INDUG"));
            returnValue += ElementStr ("Reas_Lo", getVal(dr, "REASLO"));
            returnValue += ElementStr ("Reas_Hi", getVal(dr, "REASHI"));
            returnValue += ElementStr ("Scale_Lo", getVal(dr, "SCALELO"));
            returnValue += ElementStr ("Scale_Hi", getVal(dr, "SCALEHI"));
            returnValue += ElementStr ("Scaler", getVal(dr, "SCALER"));
            returnValue += ElementStr ("Target_X", getVal(dr, "TARGETX"));
            returnValue += ElementStr ("Target_R", getVal(dr, "TARGETR"));
            returnValue += ElementStr ("Std_Var1", getVal(dr, "STDVAR1"));
            returnValue += ElementStr ("Std_Var2", getVal(dr, "STDVAR2"));
            returnValue += ElementStr ("Std_Var3", getVal(dr, "STDVAR3"));
            returnValue += ElementStr ("Std_Var4", getVal(dr, "STDVAR4"));

            returnValue += @"</DRANEREL_Standard>";

            return returnValue;
        }//endmethod VStdDeleteStr()

        /// <summary>
        /// Writes a flat DMS_Standard element with seven children. Missing or sentinel columns come
        /// out as empty elements rather than being left out.
        /// </summary>
        public static string DStdDeleteStr(DataRow dr)
        {
            String returnValue = @"<DMS_Standard>";

            returnValue += ElementStr ("Part_Number", getVal (dr, "PARTNO"));
            returnValue += ElementStr ("Process", getVal (dr, "PROCESS"));
            returnValue += ElementStr ("Ncu_Cost", getVal (dr, "NCUCOST"));
            returnValue += ElementStr ("Num_Opp", getVal (dr, "NUMOPP"));
            returnValue += ElementStr ("SSize", getVal (dr, "SSIZE"));
            returnValue += ElementStr ("LGate", getVal (dr, "LGATE"));

            returnValue += ElementStr ("UGate", getVal (dr, "UGATE"));

            returnValue += @"</DMS_Standard>";
            return returnValue;
        }//endmethod DStdDeleteStr

        /// <summary>
        /// Returns sibling elements with no enclosing element, so the caller must wrap them. The
        /// date follows the same MaxValue fallback as the record builders.
        /// </summary>
        public static string VNoteDeleteStr(DataRow dr, int showTime)
        {
            String returnValue = "";
            returnValue += ElementStr ("Part_Number", getVal (dr, "PARTNO"));
            string val = getVal(dr, "DATETIME");
            if (val.Length > 0)
            {
                DateTime dt = DRANERELStrings.StrToDate(val);
                if (dt != DateTime.MaxValue)
                {
                    val = DRANERELStrings.DateTimeToI (dt, showTime);
                }
                returnValue += ElementStr ("DateTime", val);
            }//endif

            // getVal trims each of the eight pieces before they are joined, so a space at a piece
            // boundary is lost. For example, "ab " in S1 and "cd" in S2 give "abcd".
            string note = getVal(dr, "S1") + getVal(dr, "S2")
                        + getVal(dr, "S3") + getVal(dr, "S4") + getVal(dr, "S5") + getVal(dr, "S6") + getVal(dr, "S7")
                        + getVal(dr, "S8");

            returnValue += ElementStr ("Note", note.Trim());

            return returnValue;
        }//endmethod VNoteDeleteStr

        /// <summary>
        /// Same layout as VNoteDeleteStr with an added Process element. It also returns bare
        /// sibling elements for the caller to wrap.
        /// </summary>
        public static string DNoteDeleteStr(DataRow dr, int showTime)
        {
            String returnValue = "";
            returnValue += ElementStr ("Part_Number", getVal(dr, "PARTNO"));
            returnValue += ElementStr ("Process", getVal(dr, "PROCESS"));

            string val = getVal(dr, "DATETIME");
            if (val.Length > 0)
            {
                DateTime dt = DRANERELStrings.StrToDate(val);
                if (dt != DateTime.MaxValue)
                {
                    val = DRANERELStrings.DateTimeToI (dt, showTime);
                }
                returnValue += ElementStr ("DateTime", val);
            }//endif

            string note =  getVal(dr, "S1") + getVal(dr, "S2")
                        + getVal(dr, "S3") + getVal(dr, "S4") + getVal(dr, "S5") + getVal(dr, "S6") + getVal(dr, "S7")
                        + getVal(dr, "S8");

            returnValue += ElementStr ("Note", note);
            return returnValue;
        }//endmethod DNoteDeleteStr

        /// <summary>
        /// Wraps process fields in a DMS_Proc element. The date goes through getDateVal, so a null
        /// or unparseable date becomes empty. processDefects is appended verbatim without escaping,
        /// so the caller must pass well-formed XML.
        /// </summary>
        public static string DProcDeleteStr(DataRow dr, string processDefects)
        {
            String returnValue = "<DMS_Proc>";
            returnValue += ElementStr ("Process", getVal (dr, "PROCESS"));
            returnValue += ElementStr ("Proc_Demo", getVal (dr, "ProcMemo"));
            returnValue += ElementStr ("Dpu_Val", getVal (dr, "DPUVal"));
            returnValue += ElementStr ("Dpu_Date", getDateVal(dr, "DPUDate"));
            returnValue += processDefects;
            returnValue += @"</DMS_Proc>";
            return returnValue;
        }
    }//endclass XML
}//endnamespace JalleRio

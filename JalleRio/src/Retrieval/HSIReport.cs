/*
 * Stores and reads named text entries in one report table, where each row is keyed by a name
 * (HSINAME) and the integer value of a report type (HSITYPE), and also holds a position, a bonus
 * string, last-used and last-edit stamps, and the editor's name. Every method builds SQL against
 * the table name fixed at construction and runs it through the shared HSIADO object. Failures come
 * back as message strings read from ado's error state, except on the Oracle write path, which
 * rethrows. Upsert picks a write path per database provider. The class also builds default column
 * lists and grid templates, and maps configuration user IDs to user names.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;

namespace JalleRio.Retrieval
{
    public class HSIReport
    {
        /// <summary>
        /// The only table every query here targets; set once by the constructor and never changed.
        /// </summary>
        private readonly string tablename;
        /// <summary>
        /// Written into LASTEDITBY by inserts and edit updates; null when the object is built with
        /// the two-argument constructor.
        /// </summary>
        private readonly string username;
        private readonly HSIADO ado;

        /// <summary>
        /// One table row as produced by GetItems; LastUsed and LastEdit stay null when the stored
        /// value is 0.
        /// </summary>
        public class Item
        {
            public string Name;
            public DateTime? LastUsed;
            public DateTime? LastEdit;
            public string LastEditBy;
            public int Pos;
            public string Bonus;

            /// <summary>
            /// Returning Name lets a list of Items display by name.
            /// </summary>
            public override string ToString()
            {
                return Name;
            }
        }

        /// <summary>
        /// Looks up the table name for the Hsirpt entry in configuration, then chains to the
        /// explicit-table constructor.
        /// </summary>
        public HSIReport(HSIADO ado, HSICfg cfg, string username) : this(ado, cfg.GetTable(TableName.Hsirpt), username)
        {
        }

        public HSIReport(HSIADO ado, string tablename, string username)
        {
            this.ado = ado;
            this.tablename = tablename;
            this.username = username;
        }

        /// <summary>Read-only use (no user is written to LASTEDITBY).</summary>
        public HSIReport(HSIADO ado, string tablename) : this(ado, tablename, null)
        {
        }

        /// <summary>Typed null for a report variable that is assigned later.</summary>
        public static readonly HSIReport Null = null;





        /// <summary>
        /// Returns an empty string on success or an error message; an empty name returns a message
        /// before any database call. doSimple stays true only for Oracle or Pervasive when the row
        /// already existed, because their LOB paths write just the text. For Access, a missing row
        /// is inserted with a single space, and then the generic branch below finds it and updates
        /// the text.
        /// </summary>
        public string Upsert(string name, HSIReportType type, string text)
        {
            if (string.IsNullOrEmpty(name)) return "Name cannot be empty";

            // True means the text was written to an existing row by a provider-specific path, so
            // LASTEDIT and LASTEDITBY still need the separate update at the end.
            var doSimple = true;
            string sql;
            // Identifies the row by name and the integer of the enum; every statement below reuses
            // it.
            var whereClause = "HSINAME = '" + ado.FixQuotes(name) + "' AND HSITYPE = " + ((int) type);
            // For these three providers a missing row is created first with placeholder text, so
            // that the later update or LOB write has a row to work on. The fresh insert already
            // stamps the edit columns, so doSimple is cleared.
            if (ado.DBType() == DatabaseProviders.Access || ado.DBType() == DatabaseProviders.Pervasive || ado.DBType() == DatabaseProviders.Oracle)
            {
                if (ado.ExecuteCount("HSINAME", tablename, whereClause) < 1)
                {
                    sql = insertSQL(type, name, " ");
                    ado.ExecuteSQL(sql);
                    doSimple = false;
                }
            }

            // Oracle writes the text into the HSIFILE LOB of the row locked inside a transaction,
            // not through a literal in the SQL.
            if (ado.DBType() == DatabaseProviders.Oracle)
            {
                using (var connection = ado.GetConnection())
                {
                    connection.Open();
                    var transaction = connection.BeginTransaction();
                    try
                    {
                        var reader = (System.Data.OracleClient.OracleDataReader) ado.GetDataReader(connection, "HSIFILE", tablename, whereClause + " FOR UPDATE", "", transaction); //fills the reader with the "for update" lock on it until the transaction is closed
                        // The count-and-insert step above ensures that a matching row exists, so
                        // the first Read is expected to land on it.
                        reader.Read();
                        var lob = reader.GetOracleLob(0);
                        // Clears the existing LOB content before the new bytes are written from
                        // offset 0.
                        lob.Erase();
                        var byteEnc = new System.Text.UnicodeEncoding();
                        // UnicodeEncoding is UTF-16 little-endian with two bytes per character, so
                        // "abc" becomes 6 bytes and data.Length is twice text.Length.
                        var data = byteEnc.GetBytes(text); //always do the unicode encoding for oracle clob.
                        lob.Write(data, 0, data.Length);
                        transaction.Commit();//lob.Close is called in the dispose of the lob. OracleLob.Close really commits any changes made to the lob at that point. So we need to commit off everything before that happens.
                    }
                    catch (Exception)
                    {
                        // Rolling back discards any partial LOB write and releases the row lock;
                        // the rethrow means Oracle failures reach the caller as exceptions, not as
                        // the returned message.
                        transaction.Rollback();
                        throw;
                    }
                }
            }
            else if (ado.DBType() == DatabaseProviders.Pervasive)
            {
                // The "?" is a positional parameter marker, so the text goes in as a parameter
                // value instead of being quoted into the statement.
                ado.UpdatePsqlClob("UPDATE " + tablename + " SET HSIFILE = ? WHERE " + whereClause, text);
            }
            else
            {
                // This branch stamps LASTEDIT and LASTEDITBY together with the text, so the
                // trailing update is not needed.
                doSimple = false;
                if (ado.ExecuteCount("HSINAME", tablename, whereClause) < 1)
                {
                    //double the single quotes because MSSQL doesn't allow backslash quotes
                    sql = insertSQL(type, name, text);
                    ado.ExecuteSQL(sql);
                }
                else
                {
                    sql = "UPDATE " + tablename + " SET LASTEDIT = " + HSIStrings.DateToStr(DateTime.Now) + ", LASTEDITBY = '" + ado.FixQuotes(username) + "', HSIFILE = '" + ado.FixQuotes(text) + "' WHERE " + whereClause;
                    ado.ExecuteSQL(sql);
                }
            }
            // Runs only for an existing Oracle or Pervasive row; it stamps the edit time and user
            // that the LOB write did not set.
            if (doSimple)
            {
                sql = "UPDATE " + tablename + " SET LASTEDIT = " + HSIStrings.DateToStr(DateTime.Now) + ", LASTEDITBY = '" + ado.FixQuotes(username) + "' WHERE " + whereClause;
                ado.ExecuteSQL(sql);
            }
            // Errors are read once, after all statements have run. On MySQL, text longer than
            // 1048575 characters gets the size message put in front of the provider's message.
            if (ado.HasError())
            {
                string msg = string.Empty;
                if (ado.DBType() == DatabaseProviders.MySQL && text.Length > 1048575) msg = Properties.Resources.SizeError;
                return msg + ado.ErrorMessage(false);
            }
            return string.Empty;
        }

        /// <summary>
        /// With setLastEdit true, the same statement also stamps LASTEDIT and LASTEDITBY. No
        /// existence check is made, so an absent name/type pair matches no row.
        /// </summary>
        public string UpdateBonus(string name, HSIReportType type, string bonus, bool setLastEdit)
        {
            string sql;
            var whereClause = "HSINAME = '" + ado.FixQuotes(name) + "' AND HSITYPE = " + ((int) type);
            if (setLastEdit)
            {
                sql = "UPDATE " + tablename + " SET LASTEDIT = " + HSIStrings.DateToStr(DateTime.Now) + ", LASTEDITBY = '" + ado.FixQuotes(username) + "', BONUS = '" + ado.FixQuotes(bonus) + "' WHERE " + whereClause;
                ado.ExecuteSQL(sql);
            }
            else
            {
                sql = "UPDATE " + tablename + " SET BONUS = '" + ado.FixQuotes(bonus) + "' WHERE " + whereClause;
                ado.ExecuteSQL(sql);
            }
            if (ado.HasError()) return ado.ErrorMessage(false);
            return string.Empty;
        }

        /// <summary>
        /// pos is written as a quoted literal, for example pos 5 becomes HSIPOS = '5'. With
        /// setLastEdit true, the edit stamp is set too.
        /// </summary>
        public string UpdatePOS(string name, HSIReportType type, int pos, bool setLastEdit)
        {
            string sql;
            var whereClause = "HSINAME = '" + ado.FixQuotes(name) + "' AND HSITYPE = " + ((int) type);
            if (setLastEdit)
            {
                sql = "UPDATE " + tablename + " SET LASTEDIT = " + HSIStrings.DateToStr(DateTime.Now) + ", LASTEDITBY = '" + ado.FixQuotes(username) + "', HSIPOS = '" + pos + "' WHERE " + whereClause;
                ado.ExecuteSQL(sql);
            }
            else
            {
                sql = "UPDATE " + tablename + " SET HSIPOS = '" + pos + "' WHERE " + whereClause;
                ado.ExecuteSQL(sql);
            }
            if (ado.HasError()) return ado.ErrorMessage(false);
            return string.Empty;
        }

        /// <summary>
        /// Takes type before name, unlike the other update methods; it stamps only LASTUSED and
        /// leaves the edit columns alone.
        /// </summary>
        public string UpdateLastUsed(HSIReportType type, string name)
        {
            var sql = "UPDATE " + tablename + " SET LASTUSED = " + HSIStrings.DateToStr(DateTime.Now) + " WHERE HSITYPE = " + ((int) type) + " AND HSINAME = '" + ado.FixQuotes(name) +"'";
                ado.ExecuteSQL(sql);
            if (ado.HasError()) return ado.ErrorMessage(false);
            return string.Empty;
        }

        /// <summary>
        /// The VALUES list has no column list, so it relies on the table's column order: type,
        /// zero, name, zero, the current date, the user, a single space, then the text.
        /// </summary>
        private string insertSQL(HSIReportType type, string name, string text)
        {
            return "INSERT INTO " + tablename + " VALUES (" + (int)type + ",0,'" + ado.FixQuotes(name) + "',0," + HSIStrings.DateToStr(DateTime.Now) + ",'" + ado.FixQuotes(username) + "',' ','" + ado.FixQuotes(text) + "')";
        }



        /// <summary>
        /// The table is fetched right away, but conversion is deferred: convertRow runs each time
        /// the result is enumerated, so enumerating twice converts twice. Rows with an empty
        /// HSINAME are skipped. A stored "0" in LASTUSED or LASTEDIT means no date.
        /// </summary>
        public IEnumerable<Item> GetItems(HSIReportType type)
        {
            Func<DataRow, Item> convertRow = (row) =>
            {
                DateTime? last = null;
                DateTime? latEd = null;
                if (row["LASTUSED"].ToString() != "0")
                {
                    // Oracle returns these numeric columns as Double, so the value is turned into
                    // Int64 before it is formatted for StrToDate. Other providers are cast
                    // straight to long, so the column must come back as a 64-bit integer there or
                    // the cast throws.
                    if (ado.DBType() == DatabaseProviders.Oracle) last = HSIStrings.StrToDate(Convert.ToInt64((Double) row["LASTUSED"]).ToString());
                    else last = HSIStrings.StrToDate(((long) row["LASTUSED"]).ToString());
                }
                if (row["LASTEDIT"].ToString() != "0")
                {
                    if (ado.DBType() == DatabaseProviders.Oracle) latEd = HSIStrings.StrToDate(Convert.ToInt64((Double) row["LASTEDIT"]).ToString());
                    else latEd = HSIStrings.StrToDate(((long) row["LASTEDIT"]).ToString());
                }

                // Name is trimmed but LastEditBy and Bonus are not. Pos is parsed from text, so a
                // non-integer HSIPOS throws FormatException during enumeration.
                return new Item {
                    Name = row["HSINAME"].ToString().Trim(),
                    LastUsed = last,
                    LastEdit = latEd,
                    LastEditBy = row["LASTEDITBY"].ToString(),
                    Bonus = row["BONUS"].ToString(),
                    Pos = int.Parse(row["HSIPOS"].ToString())
                };
            };

            var data = ado.GetDataTable("HSIPOS, HSINAME, LASTUSED, LASTEDIT, LASTEDITBY, BONUS", 
                tablename, "HSITYPE = " + ((int) type), "");
            var convertedRows = from row in data.AsEnumerable() 
               where !String.IsNullOrEmpty(row["HSINAME"].ToString())
               select convertRow(row);
            return convertedRows;
        }
        /// <summary>
        /// ToArray forces the deferred query, so the names are converted once here.
        /// </summary>
        public string[] GetNames(HSIReportType type)
        {
            return GetItems(type).Select(x => x.Name).ToArray();
        }
        /// <summary>
        /// Unlike GetItems, names here are neither trimmed nor filtered for being empty.
        /// </summary>
        public List<string> GetNamesByPos(HSIReportType type, int pos)
        {
            var tbl = ado.GetDataTable("HSINAME", tablename, "HSIPOS = " + pos + " AND HSITYPE = " + ((int) type), "");
            var clbBox = new List<string>();
            for (var i = 0; i < tbl.Rows.Count; i++)
            {
                clbBox.Add(tbl.Rows[i]["HSINAME"].ToString());
            }
            return clbBox;
        }

        /// <summary>
        /// Returns the trimmed text, or an empty string when there is no row or the text is empty.
        /// With lastUsed set and non-empty text, it also stamps LASTUSED.
        /// </summary>
        public string GetText(string name, HSIReportType type, bool lastUsed = false)
        {
            using (var connection = ado.GetConnection())
            {
                var txt = string.Empty;
                if (ado.DBType() == DatabaseProviders.Oracle)
                {
                    var reader = (System.Data.OracleClient.OracleDataReader) ado.GetDataReader(connection, "HSIFILE", tablename, "HSITYPE = " + ((int) type) + " AND HSINAME = '" + ado.FixQuotes(name) + "'", "", null);
                    reader.Read();
                    // HasRows is checked after Read, so a missing row leaves txt empty instead of
                    // calling GetString.
                    if (reader.HasRows)
                    {
                        txt = reader.GetString(0);
                    }
                }
                else
                {
                        txt = ado.ExecuteScalarString("Select HSIFILE From " + tablename + " Where HSITYPE = " + ((int) type) + " AND HSINAME = '" + ado.FixQuotes(name) + "'");
                }
                if (txt.Length > 0)
                {
                    if (lastUsed)
                    {
                        // The type is changed only for the LASTUSED stamp below; the text was
                        // already read from the row of the requested type.
                        if (type == HSIReportType.PCPublishedXML ||
                            type == HSIReportType.MobilePublishedXML) type = HSIReportType.InspectionCombinedXML; // published updates the inspection _XML_. This is what the user wants to see.
                        var sql = "UPDATE " + tablename + " SET LASTUSED = " + HSIStrings.DateToStr(DateTime.Now) + " WHERE HSITYPE = " + ((int) type) + " AND HSINAME = '" + ado.FixQuotes(name) + "'";
                        ado.ExecuteSQL(sql);
                    }
                    return txt.Trim();
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns BONUS from the first matching row unchanged, or an empty string when nothing
        /// matches.
        /// </summary>
        public string GetBonus(string name, HSIReportType type)
        {
            var tbl = ado.GetDataTable("BONUS", tablename, "HSITYPE = " + ((int) type) + " AND HSINAME = '" + ado.FixQuotes(name) + "'", "");
            if (tbl.Rows.Count > 0)
            {
                return tbl.Rows[0]["BONUS"].ToString();
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns the raw stored LASTUSED, LASTEDIT and LASTEDITBY strings, trimmed and not
        /// converted with StrToDate. Returns null when no row matches, so callers must check for
        /// null.
        /// </summary>
        public Tuple<string, string, string> GetLastUsedInfo(string name, HSIReportType type)
        {
            var tbl = ado.GetDataTable("Select LASTUSED, LASTEDIT, LASTEDITBY From " + tablename + " Where HSITYPE = " + ((int) type) + " AND HSINAME = '" + ado.FixQuotes(name) + "'");
            if (tbl.Rows.Count > 0)
            {
                return Tuple.Create(tbl.Rows[0]["LASTUSED"].ToString().Trim(), tbl.Rows[0]["LASTEDIT"].ToString().Trim(), tbl.Rows[0]["LASTEDITBY"].ToString().Trim());
            }
            return null;
        }

        /// <summary>
        /// An empty name returns false without querying; otherwise it is true when ExecuteCount
        /// finds at least one row.
        /// </summary>
        public bool Exists(string name, HSIReportType type)
        {
            if (string.IsNullOrEmpty(name)) return false;
            var whereClause = "HSINAME = '" + ado.FixQuotes(name) + "' AND HSITYPE = " + ((int) type);
            return ado.ExecuteCount("HSINAME", tablename, whereClause) > 0;
        }

        /// <summary>
        /// For PlannedInspection rows, BONUS is compared as text against deletePrevious formatted
        /// as yyyyMMdd. Fixed-width digits sort in date order, so the string comparison picks
        /// earlier dates. Rows with a blank BONUS are excluded. Each hit deletes both the
        /// PlannedInspection and the PlannedInspUserList entries of that name. The count returned
        /// is the number of names found, not the number of rows deleted.
        /// </summary>
        public int DeletePlannedInspections(DateTime deletePrevious)
        {
            var deleteBeforeDateStr = deletePrevious.ToString("yyyyMMdd");
            string sql;
            // SQL Server spells the string-length function LEN; the other providers use LENGTH.
            if (ado.DBType() == DatabaseProviders.SQLServer)
            {
                sql = "SELECT HSINAME FROM " + tablename + " WHERE HSITYPE = " + ((int) HSIReportType.PlannedInspection) + " AND LEN(RTRIM(BONUS)) > 0 AND BONUS < '" + deleteBeforeDateStr + "'";
            }
            else
            {
                sql = "SELECT HSINAME FROM " + tablename + " WHERE HSITYPE = " + ((int) HSIReportType.PlannedInspection) + " AND LENGTH(RTRIM(BONUS)) > 0 AND BONUS < '" + deleteBeforeDateStr + "'";
            }
            var dates = ado.GetDataTable(sql);

            foreach (DataRow row in dates.Rows)
            {
                Delete(row["HSINAME"].ToString().Trim(), HSIReportType.PlannedInspection);
                Delete(row["HSINAME"].ToString().Trim(), HSIReportType.PlannedInspUserList);
            }
            return dates.Rows.Count;
        }

        /// <summary>
        /// An empty name returns false with no statement run; otherwise it is true when ExecuteSQL
        /// returns a positive count.
        /// </summary>
        public bool Delete(string name, HSIReportType type)
        {
            if (string.IsNullOrEmpty(name)) return false;
            var whereClause = "HSINAME = '" + ado.FixQuotes(name) + "' AND HSITYPE = " + ((int) type);
            var sql = "Delete from " + tablename + " Where " + whereClause;
            return ado.ExecuteSQL(sql) > 0;
        }

        /// <summary>
        /// Builds fixed leading columns per data type, plus numbered trace columns. The trace
        /// prefix is the UDL1 name with its last character removed: "UDL1" becomes "UDL", and with
        /// MaxTrace 3 this gives UDL1, UDL2, UDL3. If MaxTrace is 0, no trace columns are added. A
        /// dcType not listed returns an empty list.
        /// </summary>
        public List<string> DefaultColumns(DataColumnType dcType, HSICfg cfg)
        {
            var cols = new List<string>();
            var colName = string.Empty;
            switch (dcType)
            {
                case DataColumnType.SPCData:
                case DataColumnType.SPCMonitorTable:
                    cols.Add(VDataColumn.RowIndex.ToString());
                    cols.Add(VDataColumn.DATETIME.ToString());
                    cols.Add(VDataColumn.DATA1.ToString());
                    cols.Add(VDataColumn.XBar.ToString());
                    cols.Add(VDataColumn.Range.ToString());
                    cols.Add(VDataColumn.EVENT.ToString());
                    cols.Add(VDataColumn.CAUSE.ToString());
                    cols.Add(VDataColumn.ACTIONTAKEN.ToString());
                    cols.Add(VDataColumn.PARTNO.ToString());
                    colName = VDataColumn.UDL1.ToString();
                    colName = colName.Substring(0, colName.Length - 1);
                    for (var i = 1; i <= cfg.MaxTrace(false); i++)
                    {
                        cols.Add(colName + i);
                    }
                    break;
                case DataColumnType.DMSData:
                    cols.Add(DDataColumn.RowIndex.ToString());
                    cols.Add(DDataColumn.DATETIME.ToString());
                    cols.Add(DDataColumn.PARTNO.ToString());
                    cols.Add(DDataColumn.PROCESS.ToString());
                    cols.Add(DDataColumn.SSIZE.ToString());
                    cols.Add(DDataColumn.NCU.ToString());
                    cols.Add(DDataColumn.NumberGood.ToString());
                    cols.Add(DDataColumn.SUMDEFECTS.ToString());
                    cols.Add(DDataColumn.PercentDefects.ToString());
                    colName = DDataColumn.UDL1.ToString();
                    colName = colName.Substring(0, colName.Length - 1);
                    // For DMSData the trace columns come before EVENT and DEFECT1, while for SPC
                    // they end the list.
                    for (var i = 1; i <= cfg.MaxTrace(false); i++)
                    {
                        cols.Add(colName + i);
                    }
                    cols.Add(DDataColumn.EVENT.ToString());
                    cols.Add(DDataColumn.DEFECT1.ToString());
                    break;
                case DataColumnType.SPCGrid:
                    cols.Add(VDataColumn.DATETIME.ToString());
                    cols.Add(VDataColumn.XBar.ToString());
                    cols.Add(VDataColumn.Range.ToString());
                    cols.Add(VDataColumn.Note.ToString());
                    break;
                case DataColumnType.DMSGrid:
                    cols.Add(DDataColumn.DATETIME.ToString());
                    cols.Add(DDataColumn.SUMDEFECTS.ToString());
                    cols.Add(DDataColumn.SSIZE.ToString());
                    cols.Add(DDataColumn.Note.ToString());
                    break;
            }
            return cols;
        }

        /// <summary>
        /// Always returns twelve slots. Codes are padded to three digits after a "^^" or "~~"
        /// marker, for example 10.ToString("000") gives "010". Slots 5 and 9 to 11 are left empty
        /// in both variants.
        /// </summary>
        public string[] DefaultGridEntries(bool spc)
        {
            var entries = new string[12];
            if (spc)
            {
                entries[0] = "^^" + 10.ToString("000");
                entries[1] = "^^" + 16.ToString("000");
                entries[2] = "^^" + 218.ToString("000");
                entries[3] = "^^888";
                entries[4] = "^^012 - ^^011";
                entries[5] = string.Empty;
                entries[6] = "^^" + 13.ToString("000");
                entries[7] = "~~" + 121.ToString("000");
                entries[8] = "~~" + 23.ToString("000") + "  ~~" + 24.ToString("000");
                entries[9] = string.Empty;
                entries[10] = string.Empty;
                entries[11] = string.Empty;
            }
            else
            {
                entries[0] = "^^" + 1.ToString("000");
                entries[1] = "^^" + 0.ToString("000");
                entries[2] = "^^" + 36.ToString("000");
                entries[3] = "^^888";
                entries[4] = "^^007 - ^^006";
                entries[5] = string.Empty;
                entries[6] = "^^" + 5.ToString("000");
                entries[7] = "~~" + 18.ToString("000");
                entries[8] = "~~" + 14.ToString("000");
                entries[9] = string.Empty;
                entries[10] = string.Empty;
                entries[11] = string.Empty;
            }
            return entries;
        }

        /// <summary>
        /// Picks the grouping columns for cfgItem first, then appends the OEE metrics for
        /// reportoeedetail, or the defect and cost metrics for every other value, including ones
        /// the switch does not list.
        /// </summary>
        public List<string> DefaultDetailColumns(CfgItem cfgItem, HSICfg cfg)
        {
            var cols = new List<string>();
            switch (cfgItem)
            {
                case CfgItem.reportcontroldetail:
                    cols.Add(DDetailColumn.Point.ToString());
                    break;
                case CfgItem.reportdpudetail:
                case CfgItem.reportoeedetail:
                    cols.Add(DDetailColumn.Group.ToString());
                    cols.Add(DDetailColumn.Group2.ToString());
                    break;
                case CfgItem.reportparetodetail:
                    cols.Add(DDetailColumn.Category.ToString());
                    break;
            }
            if (cfgItem == CfgItem.reportoeedetail)
            {
                cols.Add(DDetailColumn.Oee.ToString());
                cols.Add(DDetailColumn.OeeAvail.ToString());
                cols.Add(DDetailColumn.OeePerf.ToString());
                cols.Add(DDetailColumn.OeeQual.ToString());
                cols.Add(DDetailColumn.OeeSumAT.ToString());
                cols.Add(DDetailColumn.OeeSumDT.ToString());
                cols.Add(DDetailColumn.OeeSumST.ToString());
                cols.Add(DDetailColumn.OeeSumGoodCT.ToString());
                cols.Add(DDetailColumn.OeeSumTotalCT.ToString());
            }
            else
            {
                cols.Add(DDetailColumn.SUMDEFECTS.ToString());
                cols.Add(DDetailColumn.PctOfAllDefects.ToString());
                cols.Add(DDetailColumn.PctOfAllUnits.ToString());
                cols.Add(DDetailColumn.DefectCost.ToString());
                cols.Add(DDetailColumn.PctOfTotalDefectCost.ToString());
                cols.Add(DDetailColumn.NCUCOST.ToString());
                cols.Add(DDetailColumn.PctOfTotalCost.ToString());
                cols.Add(DDetailColumn.Dpm.ToString());
                cols.Add(DDetailColumn.Sigma.ToString());
                cols.Add(DDetailColumn.NCU.ToString());
                cols.Add(DDetailColumn.PctOfTotalNCU.ToString());
                cols.Add(DDetailColumn.Yield.ToString());
                cols.Add(DDetailColumn.SSIZE.ToString());
            }
            return cols;
        }

        /// <summary>
        /// Finds the configuration IDs that belong to this table, then the users whose cfg entry
        /// points at one of them, then those users' names. When the table is the default one, the
        /// matching configurations are those with no Hsirpt entry at all; otherwise they are those
        /// whose Hsirpt value equals tablename. Returns ID-to-name and name-to-ID dictionaries.
        /// </summary>
        public Tuple<Dictionary<string, string>, Dictionary<string, string>> getUserDictionariesForCurrentRptTable(IConfigStorage configStorage, string defaultReportTableName)
        {
            var hsirptEntries = configStorage.EveryConfig(TableName.Hsirpt).ToList();

            //confIDs matching our rpt file.
            List<int> matchingConfigIDs;
            if (tablename == defaultReportTableName)
            {
                matchingConfigIDs = configStorage.EveryConfig(CfgItem.name)
                    .Select(entry => entry.HSIID)
                    .Where(id => !hsirptEntries.Any(x => x.HSIID == id))
                    .ToList(); //names without any cfg in current rptfile
            }
            else //is the current rpt file
            {
                matchingConfigIDs = hsirptEntries.
                    Where(x => x.HSIValue == tablename).
                    Select(x => x.HSIID).
                    ToList();
            }

            //userIDs matching our cfg
            var matchingUserIDs = configStorage.EveryUser(UserItem.cfg)
                .Where(entry => matchingConfigIDs.Contains(int.Parse(entry.HSIValue)))
                .Select(x => x.HSIID)
                .ToList();

            //combine the above two. based on userID, find their name.
            var userNameConfigEntries = configStorage.EveryUser(UserItem.name).
                Where(x => matchingUserIDs.Contains(x.HSIID)).ToList();

            //so we have the conf-username matches, but we need usernames in the order of data col config
            var nameToIndex = new Dictionary<string, string>();
            // The indexer assignment lets a later entry with the same ID overwrite an earlier one
            // instead of throwing.
            foreach (var entry in userNameConfigEntries)
            {
                nameToIndex[entry.HSIID.ToString()] = entry.HSIValue;
            }

            // The reverse map is built with ToDictionary, so two users with the same name throw
            // ArgumentException.
            var tupNameIndex = Tuple.Create(nameToIndex, nameToIndex.ToDictionary(x => x.Value, x => x.Key));
            return tupNameIndex;
        }
    }
}

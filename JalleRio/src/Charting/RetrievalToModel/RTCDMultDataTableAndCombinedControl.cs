/*
 * Builds two views from a family of retrievals: a multiple data table model and a combined control
 * chart whose series are scaled to each retrieval's limits. Both paths share one core:
 * GetTraceCols picks the match columns, CreateDTOutline makes a table keyed on them, and
 * getMultDataTable visits each retrieval in turn, adds that retrieval's value columns, and either
 * merges each source row into an existing row with equal trace values and a nearby date or appends
 * a new row. The merged table is then sorted by date and renumbered. The table view is flattened
 * to strings by FillGrid, while the chart view pairs the table with a per-retrieval summary from
 * CreateExtraDT and turns its value columns into series. The static fields hold only fixed column
 * names, so calls share no changing state.
 */
using System;
using System.Data;
using System.Collections.Generic;
using JalleRio.Charting.Models;
using System.Linq;
using System.Drawing;

namespace JalleRio.Charting.RetrievalToModel
{
    /// <summary>
    /// Stateless converter; every method takes what it needs as arguments, and the column layout
    /// built by one step is read back by name or position in the later steps.
    /// </summary>
    public static class RTCDMultDataTableAndCombinedControl
    {
        #region Private Variables
        /// <summary>
        /// Column names are built from enum names so they match the column names in each
        /// retrieval's SpcDataTable; per-retrieval columns add the prefix "R" plus the retrieval
        /// index, such as "R0DATA1".
        /// </summary>
        private static string dateTimeCol = VDataColumn.DATETIME.ToString();
        private static string data1Col = VDataColumn.DATA1.ToString();
        private static string rangeCol = VDataColumn.Range.ToString();
        private static string rowCol = VDataColumn.RowIndex.ToString();
        /// <summary>
        /// Suffix for the hidden per-retrieval column that stores the source row's position in its
        /// retrieval table, so a merged row can be traced back even after the table is sorted.
        /// </summary>
        private static string orgRowCol = "OrgRowIndex";
        /// <summary>
        /// These five names must stay equal to the literals "lcx", "ucx", "lcr" and "ucr" that
        /// SetDataInCombinedControlChart reads from the summary table, and to the mean column it
        /// builds.
        /// </summary>
        private static string lclx = "lcx";
        private static string uclx = "ucx";
        private static string lclr = "lcr";
        private static string uclr = "ucr";
        private static string mean = "mean";
        /// <summary>
        /// Name of the summary column holding each retrieval's part number; CreateExtraDT places it
        /// at position 2, which the tab-joined caption code relies on.
        /// </summary>
        private static string key = "key";
        #endregion

        #region Convert MultDataTable
        /// <summary>
        /// Produces the table model: chooses the data fields from configuration, builds and fills
        /// the merged table, then copies it into the model with per-retrieval headers and number
        /// formats.
        /// </summary>
        public static DataTableModel ConvertMultDataTable(DRANERELCfg cfg, ChartFamily family, ChartRequest request)
        {
            DataTableModel model = new DataTableModel();

            #region Setting Properties
            model.Title = "Multiple Data Table";
            
            // multdatatable view probably doesn't need an index... does it?
            if (request.chartinfo.tableSPC != null && request.chartinfo.tableSPC.index != null)
                model.Index = request.chartinfo.tableSPC.index.Value;
            #endregion

            #region Removing RawData regardless of need
            //this is to qualify that the user must decide if he/she wants rawdata - it will also clean it up nice so that the "data1 dafs" are added first.
            List<string> dataCols = new List<string>();
            // The mdtcolumns value is tested with masks 1, 2 and 4 for Data1, XBar and Range; the
            // list order sets the column order inside every retrieval's block, so Data1 and its
            // extra DATA columns always come first. With no mask set, each block holds only the
            // two hidden columns.
            int rawDat = cfg.GetInt(CfgItem.mdtcolumns);
            
            if (DRANERELMath.BitIsSet(rawDat, 1)) dataCols.Add(data1Col);
            
            if (DRANERELMath.BitIsSet(rawDat, 2)) dataCols.Add(VDataColumn.XBar.ToString());
            
            if (DRANERELMath.BitIsSet(rawDat, 4)) dataCols.Add(rangeCol);
            #endregion
            
            #region Creating Empty DataTable OutLine
            //this creates the generic structure/outline of the resulting datatable
            List<string> traceCols = GetTraceCols(cfg);

            // With true, a hidden DATETIME column is appended when none was chosen, and it is also
            // appended to traceCols itself, so the trace count passed to FillGrid below includes
            // it.
            DataTable dt = CreateDTOutline(traceCols, true);
            #endregion

            #region Filling DataTable With Data
            dt = getMultDataTable(dt, traceCols, dataCols, family, cfg);
            #endregion

            #region Create and Fill DataTableModel
            // Retrievals are matched to keys, decimals and exponents by index, so every list here
            // is built in RetrievalCount order, the same order used to name the "R" + index
            // columns.
            FillGrid(model, dt, traceCols.Count(), dataCols.Count(), GetKeys(family), GetNumDecs(family),
                            GetSSize(family), GetNumExps(family), cfg);
            #endregion

            return model;
        }

        #region Get Empty Table Outline
        /// <summary>
        /// Returns the match columns: RowIndex first, DATETIME when mask 1 of mdtmatch is set, and
        /// "UDL" + n for each shown trace n whose mask 2^n is set (trace 1 uses 2, trace 2 uses 4,
        /// and so on).
        /// </summary>
        private static List<string> GetTraceCols(DRANERELCfg cfg)
        {
            List<string> traceCols = new List<string>();
            traceCols.Add(rowCol);

            long dtValue = cfg.GetInt(CfgItem.mdtmatch);
            if (DRANERELMath.BitIsSet(dtValue, 1))
                traceCols.Add(dateTimeCol);

            // MaxTrace(false) bounds the loop; traces not shown are skipped even when their mask
            // is set.
            for (int tr = 1; tr <= cfg.MaxTrace(false); tr++)
            {
                if (DRANERELMath.BitIsSet(dtValue, Convert.ToInt64(Math.Pow(2, tr))) && cfg.TraceIsShown(tr))
                {
                    traceCols.Add("UDL" + tr);
                }
            }

            // If nothing beyond RowIndex was chosen, DATETIME is added as a visible key, so
            // matching never runs with RowIndex alone; RowIndex itself is never used to match
            // rows.
            if (traceCols.Count() == 1)
                traceCols.Add(dateTimeCol);

            return traceCols;
        }

        /// <summary>
        /// Creates one column per trace name, RowIndex as int and the rest as strings, and makes
        /// them together the primary key, so two rows with identical trace values cannot both be
        /// added.
        /// </summary>
        private static DataTable CreateDTOutline(List<string> trCol, bool addDateTime)
        {
            List<DataColumn> newCols = new List<DataColumn>();
            DataTable newDT = new DataTable();
            
            foreach (var col in trCol)
            {
                if (col == rowCol)
                {
                    DataColumn newCol = new DataColumn(col, typeof(int));
                    newCols.Add(newCol);
                }
                else
                {
                    DataColumn newCol = new DataColumn(col, typeof(string));
                    newCols.Add(newCol);                   
                }
            }

            // add the hidden datetiem - only doing it in this manner because we want to ALWAYS have DateTime Here as hidden
            if (addDateTime)
            {
                // The hidden date is only added when DATETIME is not already a chosen trace
                // column; the hidden caption is what later keeps it out of the match keys and out
                // of the grid.
                if (!newCols.Select(x => x.ColumnName).Contains(dateTimeCol))
                {
                    // Mutates the caller's list so NewRow writes the retrieval's date into this
                    // column like any other trace value.
                    trCol.Add(dateTimeCol);
                    DataColumn newCol = new DataColumn(dateTimeCol, typeof(string));
                    newCol.Caption = Properties.Resources.HiddenCaption;
                    newCols.Add(newCol);
                }
            }
            
            newDT.Columns.AddRange(newCols.ToArray());
            // The key spans every outline column, including RowIndex and any hidden DATETIME; a
            // row whose outline values all equal an existing row makes Rows.Add throw.
            newDT.PrimaryKey = newCols.ToArray();      

            return newDT;
        }
        #endregion

        #region Main Data Fill & Match
        /// <summary>
        /// Core merge. Retrievals are visited in index order; for each, its value columns are
        /// appended to newDT before any of its rows are placed, because NewRow and the matcher read
        /// those columns by position and by name.
        /// </summary>
        private static DataTable getMultDataTable(DataTable newDT, List<string> traceCols, List<string> dataCols, 
                                                                                    ChartFamily chtFamily, DRANERELCfg cfg)
        {
            int statCount = chtFamily.RetrievalCount();
            // The first data column decides which per-retrieval cell is checked for emptiness
            // during matching. When it is Range, it is replaced by each retrieval's actual range
            // column name, which may be MRange or Sigma. With no data column, none is checked.
            string rCol = dataCols.FirstOrDefault();
            for (int rc = 0; rc < statCount; rc++)
            {
                // Each retrieval's rows come from its own SpcDataTable, whose column names match
                // the names built from VDataColumn.
                DataTable rData = chtFamily.Data(rc, ChartType.SpcDataTable);
                
                int extraDatCol; // send down extra columns for Data1 DAF.
                string pnRCol;
                // extraDatCol receives how many DATA2, DATA3 and so on columns were added for this
                // retrieval, and pnRCol receives the range column it uses (Range, MRange or
                // Sigma), or an empty string when Range was not chosen.
                AddPNColumns(ref newDT, rc, dataCols, rData, out extraDatCol, out pnRCol, chtFamily, cfg);
                if (dataCols.FirstOrDefault() == rangeCol)
                    rCol = pnRCol;
                
                foreach (DataRow stdRow in rData.Rows)
                {
                    // A null result means no existing row fits, which is always the case for
                    // retrieval 0 since there is nothing to merge with yet.
                    DataRow newRow = fuzzyDataRow(stdRow, newDT, traceCols, rCol, rc, cfg);
                    if (newRow == null)
                    {
                        #region NEW ROW
                        // The new row fills the trace cells and this retrieval's block, leaving
                        // every earlier retrieval's cells empty for later retrievals to fill.
                        List<object> items = NewRow(newDT.Columns.Count, rData, stdRow, traceCols, dataCols, 
                                                          extraDatCol, pnRCol);

                        newDT.Rows.Add(items.ToArray());
                        #endregion
                    }
                    else
                    {
                        #region FUZZY ROW
                        // Writing into the matched row's block for this retrieval is what joins
                        // values from different retrievals on one line.
                        UpdateRow(ref newRow, stdRow, rData, dataCols, rc, extraDatCol, pnRCol);
                        #endregion
                    }
                }
            }


            // Sorting happens only after all retrievals are merged, so the positions used while
            // building, and the stored source row indexes, are unaffected.
            newDT = ConvertDTCol(newDT, cfg);
            newDT = ResetRowIndex(newDT);

            return newDT;
        }
        #endregion

        #region Add PN Columns
        
        /// <summary>
        /// Will alter rCol by reference IF a non traditional chart name in used
        /// </summary>
        private static void AddPNColumns(ref DataTable dt, int statIndex, 
                                            List<string> dataCols, DataTable rData, out int extraDatCol, out string rCol, ChartFamily chtFamily, DRANERELCfg cfg)
        {
            // Stays empty when Range is not among the data fields, so UpdateRow and NewRow only
            // use it in the Range branch.
            rCol = string.Empty;
           
            // adding pn columns for each data columns
            foreach (string dat in dataCols)
            {
                // handle shifted R column!
                if (dat == rangeCol)
                {
                    rCol = dat; // for now.. will update soon.
                    // The retrieval's R chart type decides which of its columns carries the range
                    // value; for a moving range chart the block column becomes, for retrieval 1,
                    // "R1MRange" instead of "R1Range".
                    if (chtFamily.StatStr(statIndex, VStatItem.Std_RCHART) == StatsStr.MovingRange)
                    {
                        rCol = VDataColumn.MRange.ToString(); 
                    }
                    else if (chtFamily.StatStr(statIndex, VStatItem.Std_RCHART) == StatsStr.Sigma)
                    {
                        rCol = VDataColumn.Sigma.ToString(); 
                    }

                    DataColumn dc = new DataColumn("R" + statIndex + rCol, typeof(double));
                    dt.Columns.Add(dc);
                }
                else
                {
                    DataColumn dc = new DataColumn("R" + statIndex + dat, typeof(double));
                    dt.Columns.Add(dc);
                }
            }

            // check for and add extra data1 DAF column
            extraDatCol = 0;
            // Extra DATA columns are only added when Data1 was chosen; they are counted upward
            // from DATA2 and stop at the first number the retrieval table lacks or at MaxData.
            if (dataCols.Contains(data1Col) && rData != null)
            {
                for (int ct = 2; ct <= cfg.MaxData(); ct++)
                {
                    string daf = "DATA" + ct;
                    if (rData.Columns.Contains(daf))
                    {
                        DataColumn dc = new DataColumn("R" + statIndex + daf, typeof(double));
                        dt.Columns.Add(dc);
                        // Moves each new DATA column right after the previous one, so for
                        // retrieval 0 the order becomes R0DATA1, R0DATA2, R0DATA3 before R0XBar,
                        // matching the order NewRow writes values in.
                        dt.Columns[dt.Columns.Count - 1].SetOrdinal(dt.Columns.IndexOf("R" + statIndex + "DATA" + (ct - 1)) + 1);

                        extraDatCol++;
                    }
                    else break;
                }
            }

            // Adding a date when in a hidden column above... just saving it below for SimpleSortCol
            DataColumn ndc = new DataColumn("R" + statIndex + dateTimeCol, typeof(string));
            ndc.Caption = Properties.Resources.HiddenCaption;
            // The default value is the retrieval's key from the family.
            ndc.DefaultValue = chtFamily.Key(statIndex);
            dt.Columns.Add(ndc);


            // a place holder when comparing to the original table in case the datatable gets reordered.
            ndc = new DataColumn("R" + statIndex + orgRowCol, typeof(int));
            ndc.Caption = Properties.Resources.HiddenCaption;
            dt.Columns.Add(ndc);

        }
        #endregion

        #region Find Row
        /// <summary>
        /// <para>For the following, stdRow refers to the original table and fuzzyRow refers to the table being built</para>
        /// <para>A new row will be created if there is no table with this primary Key (Trace Columns)</para>
        /// <para>1. Check Key Col against data within the fuzzy Date Time span provided</para>
        /// <para>2. For each column check against fuzzyRow</para>
        /// <para>3. If there is a value in that column, skip</para>
        /// <para>4. If there is no value, check that datetime is within Fuzzy Span.</para>
        /// <para>5. if datetime is with span, add value to fuzzyRow, else new row</para>
        /// <para>Returns datarow to be updated or null to make a new row</para>
        /// </summary>
        private static DataRow fuzzyDataRow(DataRow stdRow, DataTable newDT, List<string> traceCols, string datCol, int statIndex, DRANERELCfg cfg)
        {
            long dtVal;
            // The configured date span is multiplied by 1000 and compared against dates read as
            // 16-digit numbers.
            int fuzzyDate = cfg.GetInt(CfgItem.mdtdatespan) * 1000;
            // Hidden DATETIME and RowIndex are dropped, so only chosen trace columns and a visible
            // DATETIME narrow the candidates.
            List<string> simpSort = GetSortCols(newDT, traceCols);
            DataRow retVal;

            // The first retrieval and an empty table always produce a new row.
            if (statIndex == 0 || newDT.Rows.Count == 0)
                retVal = null;
            else
            {
                // Stays at long.MaxValue when DATETIME is not a match key; in that case the
                // closest-date choice below ends up picking the candidate with the largest date
                // value.
                dtVal = long.MaxValue;
                List<DataRow> unFilledRows = newDT.AsEnumerable().ToList();
                // Only rows whose cell for this retrieval is still empty are candidates, so one
                // table row never receives two values from the same retrieval. With no data
                // column (datCol null) every row is a candidate.
                var matchingRows = unFilledRows.Where(x => datCol == null || x.Field<double?>("R" + statIndex + datCol) == null);
                foreach (var sort in simpSort)
                {
                    if (sort == dateTimeCol)
                    {
                        // The incoming date is right-padded with zeros to 16 digits so values of
                        // different precision compare on one scale; for example "123456789012"
                        // becomes "1234567890120000".
                        string dateVal = stdRow[dateTimeCol].ToString();
                        if (dateVal.Length < 16)
                            dateVal = dateVal + new string('0', 16 - dateVal.Length);

                        // If the incoming date does not parse, no date filter is applied, and
                        // TryParse leaves dtVal at 0 for the closest-date step.
                        if (long.TryParse(dateVal, out dtVal))
                        {
                            // Keeps rows strictly inside the open window (dtVal - span, dtVal +
                            // span); a row whose stored date does not parse is dropped. With a
                            // span setting of 5 the window is 5000 either side.
                            matchingRows = matchingRows.Where(delegate(DataRow myrow)
                            {
                                long val;
                                if (long.TryParse(myrow.Field<string>(dateTimeCol), out val))
                                    return val > dtVal - fuzzyDate;
                                return false;
                            });


                            matchingRows = matchingRows.Where(delegate(DataRow myrow)
                            {
                                long val;
                                if (long.TryParse(myrow.Field<string>(dateTimeCol), out val))
                                    return val < dtVal + fuzzyDate;
                                return false;
                            });

                           
                        }
                    }
                    else
                    {
                        // Trace values are compared as trimmed strings, so padding differences
                        // between retrievals do not stop a match.
                        string traceVal = stdRow[sort].ToString().Trim();
                        matchingRows = matchingRows.Where(x => x.Field<string>(sort).Trim() == traceVal);
                    }
                }
                DataRow[] rows = matchingRows.ToArray();

                // all criteria supplied in this case
                if (rows.Length == 1 || (rows.Length > 1 && !newDT.Columns.Contains(dateTimeCol)))
                {
                    retVal = rows[0];
                }
                // if multiple rows have a value, pick the one closest in the time range
                else if (rows.Length > 0)
                {
                   

                    long standardVal = long.MaxValue;
                    long smallestDifference = long.MaxValue;
                    // Starts with the first candidate and replaces it only when a later one is
                    // strictly closer, so ties keep the earlier row in table order.
                    DataRow smallestMatch = rows[0];
                    string dateVal = smallestMatch[dateTimeCol].ToString();
                    // These candidates are padded to 16 digits, like the incoming value, so the
                    // differences here are measured on the same scale as the span filter above.
                    if (dateVal.Length < 16)
                        dateVal = dateVal + new string('0', 16 - dateVal.Length);

                    // A candidate whose date does not parse keeps the smallest difference at
                    // long.MaxValue and is passed over by any later parsable row.
                    if (long.TryParse(dateVal, out standardVal))
                        smallestDifference = Math.Abs(standardVal - dtVal);
                        
                    for (int i = 1; i < rows.Length; i++)
                    {
                        dateVal = rows[i][dateTimeCol].ToString();
                        if (dateVal.Length < 16)
                            dateVal = dateVal + new string('0', 16 - dateVal.Length);

                        if (long.TryParse(dateVal, out standardVal))
                        {
                            if (Math.Abs(standardVal - dtVal) < smallestDifference)
                            {
                                smallestDifference = Math.Abs(standardVal - dtVal);
                                smallestMatch = rows[i];
                            }
                        }
                    }
                    retVal = smallestMatch;
                }
                else
                {
                    retVal = null;
                }
                    
            }

            return retVal;
        }
        #endregion

        #region NEW ROW
        /// <summary>
        /// Lists the trace columns used as match keys, skipping RowIndex and a DATETIME that
        /// carries the hidden caption; the order follows traceCols.
        /// </summary>
        private static List<string> GetSortCols(DataTable dt, List<string> traceCols)
        {
            List<string> simpSort = new List<string>();
            foreach (var sort in traceCols)
            {
                if (sort == rowCol || (sort == dateTimeCol && dt.Columns[dateTimeCol].Caption == Properties.Resources.HiddenCaption))
                    continue;

                simpSort.Add(sort);
            }
            return simpSort;
        }

        /// <summary>
        /// Builds the value array for Rows.Add in table column order: trace values, empty cells for
        /// all earlier retrieval blocks, then this retrieval's block.
        /// </summary>
        private static List<object> NewRow(int columnCount, DataTable rData, DataRow dr, List<string> traceCols, 
                                                                List<string> dataCols, int extraDatCol, string rCol)
        {
            List<object> items = new List<object>();
            foreach (var tr in traceCols)
            {
                // Trace cells are part of the primary key, so DBNull is written as an empty
                // string.
                if (dr[tr] is DBNull)
                    items.Add("");
                else
                    items.Add(dr[tr]);
            }

            // this will begin the new row with blanks in the proper spot
            if (columnCount > traceCols.Count + dataCols.Count + extraDatCol + 2)
            {
                for (int i = 1; i < columnCount - (traceCols.Count + dataCols.Count + extraDatCol + 1); i++)
                    items.Add(null);
            }

            foreach (var dc in dataCols)
            {
                // Range reads from the retrieval's own range column, which may be MRange or Sigma.
                if (dc == rangeCol)
                    items.Add(dr[rCol]);
                else
                    items.Add(dr[dc]);

                if (dc == data1Col && rData != null)
                {
                    // Writes DATA2 up to DATA(extraDatCol + 1) directly after Data1, the same
                    // order AddPNColumns set with SetOrdinal.
                    for (int ct = 2; ct <= extraDatCol + 1; ct++)
                    {
                        string daf = "DATA" + ct;
                        items.Add(dr[daf]);
                    }
                }
            }

            // These two fill the block's hidden date and source row index columns, which are
            // always last.
            items.Add(dr[dateTimeCol]);
            items.Add(rData.Rows.IndexOf(dr));

            return items;
        }
        #endregion

        #region FUZZY UPDATE
        /// <summary>
        /// Fills the matched row's cells for this retrieval by column name, so unlike NewRow it
        /// does not depend on column positions.
        /// </summary>
        private static void UpdateRow(ref DataRow fuzzyRow, DataRow dr, DataTable rData, List<string> dataCols, 
                                                                        int statIndex, int extraDatCol, string rCol)
        {
            foreach (var dc in dataCols)
            {
                if (dc == rangeCol)
                    fuzzyRow["R" + statIndex + rCol] = dr[rCol];
                else
                    fuzzyRow["R" + statIndex + dc] = dr[dc];

                if (dc == data1Col && rData != null)
                {
                    for (int ct = 2; ct <= extraDatCol + 1; ct++)
                    {
                        string daf = "DATA" + ct;
                        fuzzyRow["R" + statIndex + daf] = dr[daf];
                    }
                }
            }

            fuzzyRow["R" + statIndex + dateTimeCol] = dr[dateTimeCol];
            fuzzyRow["R" + statIndex + orgRowCol] = rData.Rows.IndexOf(dr);
        }
        #endregion

        #region Finalize Datatable
        /// <summary>
        /// Sorts by the DATETIME column as text, then converts each value to the display format
        /// chosen by showtime; the sort must come first because formatted text need not sort in
        /// date order.
        /// </summary>
        private static DataTable ConvertDTCol(DataTable dt, DRANERELCfg cfg)
        {
            if (dt.Columns.Contains(dateTimeCol))
            {
                DataView dv = dt.DefaultView;
                dv.Sort = dateTimeCol + " asc";
                // ToTable returns a new table in view order, which becomes the working table
                // returned to the caller.
                dt = dv.ToTable();

                // convert the format
                int dtFormat = cfg.GetInt(CfgItem.showtime);
                foreach (DataRow dr in dt.Rows)
                    dr[dateTimeCol] = DRANERELStrings.StrToDateI(dr[dateTimeCol].ToString(), dtFormat);
            }

            return dt;
        }

        /// <summary>
        /// Renumbers RowIndex 1 to n in the final sorted order, replacing whatever row numbers came
        /// from the retrievals.
        /// </summary>
        private static DataTable ResetRowIndex(DataTable dt)
        {
            if (dt.Columns.Contains(rowCol))
            {
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    dt.Rows[i][rowCol] = i + 1;
                }
            }
                return dt;
        }
        #endregion
        #endregion

        #region Base Datatable Filler and extraStuff
        /// <summary>
        /// Copies the merged table into the model: hidden columns are dropped, trace columns keep
        /// their own headers, and each value column gets a header of its retrieval's key plus the
        /// field name along with that retrieval's decimals and exponent. The passed table loses its
        /// hidden columns in the process.
        /// </summary>
        public static void FillGrid(DataTableModel dataTable, DataTable dataTableToCopy, int traceCol, int dataCol, List<string> keys, List<int> nDec, 
                                  List<int> subSize, List<int> nExps, DRANERELCfg cfg)
        {
            List<string> hiddenColumns = new List<string>();
            
            // first pull out hidden datatable columns
            foreach (DataColumn col in dataTableToCopy.Columns)
            {
                if (col.Caption == Properties.Resources.HiddenCaption)
                    hiddenColumns.Add(col.ColumnName);
            }

            List<string> columnNames = new List<string>();

            #region Create Columns
            foreach (DataColumn col in dataTableToCopy.Columns)
            {
                if (hiddenColumns.Contains(col.ColumnName))
                    continue; // we don't need any hidden columns - simple sorting is preformediwthin the list.
                
                int index = dataTableToCopy.Columns.IndexOf(col);

                // Columns before traceCol are trace columns; traceCol counts the hidden DATETIME
                // too, which is skipped above, so visible trace columns keep their positions.
                if (index < traceCol) // trace columns
                    dataTable.Columns.Add(new DataTableModel.DataTableColumn() { ColumnHeader = DRANERELStrings.DataColumnHeader(col.ColumnName, DataColumnType.SPCData,cfg) , });
                else //  PN data columns
                {
                    // parse out the pn index
                    string mod = col.ColumnName.Substring(1);
                    string indexOrder = string.Empty;
                    while (mod.Length > 1 && "0123456789".Contains(mod[0]))
                    {
                        indexOrder += mod[0];
                        mod = mod.Substring(1);
                    }

                    int pnIndex;

                    // add if a parsable # is found, otherwise remove the column entirely (data1daf columns)
                    if (int.TryParse(indexOrder, out pnIndex))
                    {
                        // keys, nDec and nExps are indexed by retrieval, so the parsed number must
                        // be below RetrievalCount.
                        string probeHeader = keys[pnIndex] + " " + DRANERELStrings.DataColumnHeader(mod, DataColumnType.SPCData, cfg); 

                        // added with nDec and nexp needed for formatting
                        dataTable.Columns.Add(new DataTableModel.DataTableColumn() { ColumnHeader = probeHeader, NumDecimals = nDec[pnIndex], NumExponent = nExps[pnIndex] });
                    }
                    else
                    {
                        // need to add to the list
                        hiddenColumns.Add(col.ColumnName);
                    }
                }

            }
            #endregion

            // Removing these columns leaves the table's column order equal to the model's column
            // order, which the row copy below depends on.
            foreach (var hcol in hiddenColumns)
                dataTableToCopy.Columns.Remove(hcol);

            #region Data
            // insert data - I know, I know... this isn't ideal and it's a lot of nasty conversions, but it will allow us to reuse
            // much of the codiding aspect for future need
            foreach (DataRow dat in dataTableToCopy.Rows)
            {
                List<string> ll = new List<string>();
                // Every cell is turned into trimmed text; null and DBNull cells become empty
                // strings.
                for (int i = 0; i < dat.ItemArray.Length; i++)
                    ll.Add(dat[i].ToString().Trim());

                dataTable.Data.Add(ll);
            }
            #endregion
        }

        /// <summary>
        /// Part number of each retrieval, in retrieval order, used as the column header prefix and
        /// as the standard name.
        /// </summary>
        private static List<string> GetKeys(ChartFamily chtFamily)
        {
            List<string> keys = new List<string>();
            int count = chtFamily.RetrievalCount();
            for (int i = 0; i < count; i++)
                keys.Add(chtFamily.StatStr(i, VStatItem.Std_PARTNO));

            return keys;
        }

        private static List<int> GetNumDecs(ChartFamily chtFamily)
        {
            List<int> numDecs = new List<int>();
            int count = chtFamily.RetrievalCount();
            for (int i = 0; i < count; i++)
            {
                int numDec;
                // A decimal count that does not parse is stored as -1.
                string value = chtFamily.StatStr(i, VStatItem.Std_NUMDEC);
                if (int.TryParse(value, out numDec))
                    numDecs.Add(numDec);
                else
                    numDecs.Add(-1);
            }

            return numDecs;
        }

        /// <summary>
        /// Subgroup size per retrieval, with -1 when it does not parse.
        /// </summary>
        private static List<int> GetSSize(ChartFamily chtFamily)
        {
            List<int> subSizes = new List<int>();
            int count = chtFamily.RetrievalCount();
            for (int i = 0; i < count; i++)
            {
                int subSize;
                string value = chtFamily.StatStr(i, VStatItem.SubSize);
                if (int.TryParse(value, out subSize))
                    subSizes.Add(subSize);
                else
                    subSizes.Add(-1);
            }

            return subSizes;
        }

        private static List<int> GetNumExps(ChartFamily chtFamily)
        {
            List<int> numExps = new List<int>();
            int count = chtFamily.RetrievalCount();
            for (int i = 0; i < count; i++)
            {
                // The exponent is read only when the retrieval's use-exponent setting equals the
                // localized Yes text; otherwise 0 is stored.
                if (chtFamily.StatStr(i, VStatItem.Std_USEEXP) == Properties.Resources.Yes)
                    numExps.Add((int)chtFamily.StatValue(i, VStatItem.Std_EXPO));
                else
                    numExps.Add(0);
            }

            return numExps;
        }

        /// <summary>
        /// Creates collection of color values used throughout application
        /// </summary>
        /// <returns>returns a 'mini datatable'</returns>
        private static DataTable CreateExtraDT(DataTable xtraStuff, ChartFamily chtFamily, DRANERELCfg cfg)
        {
            System.Drawing.Color useColor = cfg.GetColor(CfgItem.linecolordata);
            
            string col_desc = "desc"; // need to be separate due to computer language.
            string col_filter = "filter";
            string col_qcol = "column";
            string col_lowDate = "lowdate";
            string col_highDate = "highdate";
            string col_totalSub = "subgroups";

            string chartLX = chtFamily.StatLabel(0, VStatItem.LCLx);
            string chartUX = chtFamily.StatLabel(0, VStatItem.UCLx);
            string chartLR = chtFamily.StatLabel(0, VStatItem.LCLr);
            string chartUR = chtFamily.StatLabel(0, VStatItem.UCLr);

            // combinedx selects which pair of limits stands for the X chart: 2, 3 and 4 pick
            // alternative stat items, any other value keeps LCLx and UCLx. combinedr 2 picks the
            // range group limits, otherwise LCLr and UCLr.
            int xCombined = cfg.GetInt(CfgItem.combinedx);
            int rCombined = cfg.GetInt(CfgItem.combinedr);

            if (xCombined == 2) // individual
            {
                chartLX = chtFamily.StatLabel(0, VStatItem.Std_INDLS);
                chartUX = chtFamily.StatLabel(0, VStatItem.Std_INDUS);
            }
            else if (xCombined == 3) // sub
            {
                chartLX = chtFamily.StatLabel(0, VStatItem.Std_SUBLG);
                chartUX = chtFamily.StatLabel(0, VStatItem.Std_SUBUG);
            }
            else if (xCombined == 4) // ind
            {
                chartLX = chtFamily.StatLabel(0, VStatItem.Std_INDLG);
                chartUX = chtFamily.StatLabel(0, VStatItem.Std_INDUG);
            }

            if (rCombined == 2)//  rgrp
            {
                chartLR = chtFamily.StatLabel(0, VStatItem.Std_RNGLG);
                chartUR = chtFamily.StatLabel(0, VStatItem.Std_RNGUG);
            }


            xtraStuff.Columns.Add("color", typeof(string));
            xtraStuff.Columns.Add("color2", typeof(string));
            // Column order matters: key must sit at position 2, and positions 3 to 7 (description
            // to high date) are the ones whose captions may be cleared below.
            xtraStuff.Columns.Add(key, typeof(string));
            xtraStuff.Columns.Add(col_desc, typeof(string));
            xtraStuff.Columns.Add(col_filter, typeof(string));
            xtraStuff.Columns.Add(col_qcol, typeof(string));
            xtraStuff.Columns.Add(col_lowDate, typeof(string));
            xtraStuff.Columns.Add(col_highDate, typeof(string));
            xtraStuff.Columns.Add(mean, typeof(string));
            xtraStuff.Columns.Add(lclx, typeof(string));
            xtraStuff.Columns.Add(uclx, typeof(string));
            xtraStuff.Columns.Add(lclr, typeof(string));
            xtraStuff.Columns.Add(uclr, typeof(string));
            xtraStuff.Columns.Add(col_totalSub, typeof(string));

            xtraStuff.Columns["color"].Caption = "Color"; // even though it's not hidden, it's parsing causes problems due to "DraneRelSPC currently reads color from the first column"
            xtraStuff.Columns["color2"].Caption = string.Empty;
            xtraStuff.Columns[key].Caption = chtFamily.StatLabel(0, VStatItem.Std_PARTNO);
            xtraStuff.Columns[col_desc].Caption = chtFamily.StatLabel(0, VStatItem.Std_DESCRIPT);
            xtraStuff.Columns[col_filter].Caption = chtFamily.StatLabel(0, VStatItem.Retr_FilterName);
            xtraStuff.Columns[col_qcol].Caption = chtFamily.StatLabel(0, VStatItem.Retr_Column);
            xtraStuff.Columns[col_lowDate].Caption = chtFamily.StatLabel(0, VStatItem.LowDateTimeQueried);
            xtraStuff.Columns[col_highDate].Caption = chtFamily.StatLabel(0, VStatItem.HighDateTimeQueried);
            xtraStuff.Columns[col_totalSub].Caption = chtFamily.StatLabel(0, VStatItem.TotalSubgroups);
            xtraStuff.Columns[mean].Caption = chtFamily.StatLabel(0, VStatItem.Mean);
            xtraStuff.Columns[lclx].Caption = chartLX;
            xtraStuff.Columns[uclx].Caption = chartUX;
            xtraStuff.Columns[lclr].Caption = chartLR;
            xtraStuff.Columns[uclr].Caption = chartUR;

            
            int count = chtFamily.RetrievalCount();
            for (int i = 0; i < count; i++)
            {
                DataRow dr = xtraStuff.NewRow();
                dr[key] = chtFamily.StatStr(i, VStatItem.Std_PARTNO);
                
                string descript = chtFamily.StatStr(i, VStatItem.Std_DESCRIPT);
                // Placeholder values are swapped for display text: unset description becomes
                // empty, an unset filter becomes None (case-insensitive), and NA column or dates
                // become All or the retrieved date range.
                if (descript == CfgStr.notset)
                    descript = "";
                dr[col_desc] = descript;

                dr[col_filter] = chtFamily.StatStr(i, VStatItem.Retr_FilterName);
                
                if (dr[col_filter].ToString().ToLower() == Properties.Resources.NotSet.ToLower())
                    dr[col_filter] = Properties.Resources.None;


                dr[col_qcol] = chtFamily.StatStr(i, VStatItem.Retr_Column);

                if ((string)dr[col_qcol] == Properties.Resources.NA)
                        dr[col_qcol] = SysAdmin.All;


                dr[col_lowDate] = chtFamily.StatStr(i, VStatItem.LowDateTimeQueried);

                if ((string)dr[col_lowDate] == Properties.Resources.NA)
                    dr[col_lowDate] = chtFamily.StatStr(i, VStatItem.LowDateTimeRetrieved);

                dr[col_highDate] = chtFamily.StatStr(i, VStatItem.HighDateTimeQueried);

                if ((string)dr[col_highDate] == Properties.Resources.NA)
                    dr[col_highDate] = chtFamily.StatStr(i, VStatItem.HighDateTimeRetrieved);

                dr[col_totalSub] = chtFamily.StatStr(i, VStatItem.TotalSubgroups);
                dr[mean] = chtFamily.StatStr(i, VStatItem.Mean);


                // Per row, the limits follow the same combinedx and combinedr choice as the
                // captions, so normalizeData receives the pair named in the chart labels.
                if (xCombined == 2) // individual
                {
                    dr[lclx] = chtFamily.StatStr(i, VStatItem.Std_INDLS);
                    dr[uclx] = chtFamily.StatStr(i, VStatItem.Std_INDUS);
                }
                else if (xCombined == 3) // sub
                {
                    dr[lclx] = chtFamily.StatStr(i, VStatItem.Std_SUBLG);
                    dr[uclx] = chtFamily.StatStr(i, VStatItem.Std_SUBUG);
                }
                else if (xCombined == 4) // ind
                {
                    dr[lclx] = chtFamily.StatStr(i, VStatItem.Std_INDLG);
                    dr[uclx] = chtFamily.StatStr(i, VStatItem.Std_INDUG);
                }
                else
                {
                    dr[lclx] = chtFamily.StatStr(i, VStatItem.LCLx);
                    dr[uclx] = chtFamily.StatStr(i, VStatItem.UCLx);
                }



                if (rCombined == 2)//  rgrp
                {
                    dr[lclr] = chtFamily.StatStr(i, VStatItem.Std_RNGLG);
                    dr[uclr] = chtFamily.StatStr(i, VStatItem.Std_RNGUG);
                }
                else
                {
                    dr[lclr] = chtFamily.StatStr(i, VStatItem.LCLr);
                    dr[uclr] = chtFamily.StatStr(i, VStatItem.UCLr);
                }

                // Each retrieval gets the next colour from HSLColor, starting from the configured
                // data line colour, stored as the ARGB integer in text form.
                dr["color2"] = useColor.ToArgb().ToString();
                xtraStuff.Rows.Add(dr);

                // this notTheCol version will remove a color for Failed to parse.  They won't show in DraneRelSPC.  This 
                // change was made to allow for more normalized compare and scales.
                useColor = HSLColor.NextColor(useColor, useColor, null);
            }

            // Adding Tabbed Data
            string tabbedData = xtraStuff.Columns[2].Caption;  // the actual data for the char is key, which for historical purposes is c[2]
            // Columns 3 to 7 keep their caption only when ColumnContainsVariation reports
            // differences across retrievals; mean, limits and subgroups (index 8 on) always keep
            // theirs.
            for (int c = 3; c < xtraStuff.Columns.Count; c++)
            {
                if (c > 7 || HSIADO.ColumnContainsVariation(xtraStuff, xtraStuff.Columns[c].ColumnName))
                    tabbedData += ("\t" + xtraStuff.Columns[c].Caption);
                else
                    xtraStuff.Columns[c].Caption = string.Empty;
            }
            foreach (DataRow dr in xtraStuff.Rows)
            {
                // the actual data for the char is key, which for historical purposes is c[2]
                string data = dr[2].ToString();

                for (int c = 3; c < xtraStuff.Columns.Count; c++)
                {
                    if (xtraStuff.Columns[c].Caption.Length > 0)
                        data += ("\t" + dr[c].ToString());
                }
            }

            return xtraStuff;
        }
        #endregion

        #region Converts and combines DataTables into a CombinedControl
        /// <summary>
        /// Produces the combined control chart: always merges XBar and Range for every retrieval,
        /// builds the summary table, then adds X and R series according to combinedchart.
        /// </summary>
        public static CombinedControl ConvertCombinedControlChart(DRANERELCfg cfg, ChartFamily family, ChartRequest request)
        {
            CombinedControl charting = new CombinedControl();

            // if we can get the title from any other source, we should change - i don't like hardcoded locations like this.
            VStats stats = (VStats)family.StatsObj(0);
            // Titles use the first requested chart type and retrieval 0's stats.
            charting.Title1 = RTCDBase.GetDefaultChartTitle1(request.chartinfo.type[0], cfg, stats);
            charting.Title2 = RTCDBase.GetDefaultChartTitle2(request.chartinfo.type[0], cfg, stats);
            charting.Title3 = RTCDBase.GetDefaultChartTitle3(request.chartinfo.type[0], cfg, stats);
            charting.XAxis = "";
            charting.YAxis = "";

            #region Creating Empty DataTable OutLine

            List<string> dataCols = new List<string>();
            dataCols.Add(VDataColumn.XBar.ToString());
            dataCols.Add(rangeCol);


            List<string> traceCols = GetTraceCols(cfg);

            // With false, no hidden DATETIME is added, so when DATETIME is not a chosen trace the
            // merged table has no date column, rows stay unsorted, and several matches resolve to
            // the first.
            DataTable dt = CreateDTOutline(traceCols, false);
            #endregion

            #region Filling DataTable With Data
            dt = getMultDataTable(dt, traceCols, dataCols, family, cfg);
            #endregion

            #region Extra Data and Standard info
            DataTable xtraStuff = new DataTable(); //for multDataTable and combinedControl - stores standard*, data set, descriptor, etc
            xtraStuff = CreateExtraDT(xtraStuff, family, cfg);
            #endregion

            #region add columns and data
            int combined = cfg.GetInt(CfgItem.combinedchart);
            // combinedchart 0 draws both charts, 1 only X and 2 only R; any other value draws
            // neither, and their series lists stay unset.
            bool xChart = combined == 0 || combined == 1;
            bool rChart = combined == 0 || combined == 2;

            int xScale = cfg.GetInt(CfgItem.combinedx);
            int rScale = cfg.GetInt(CfgItem.combinedr);

            bool centerLine = cfg.GetBool(CfgItem.combinedmean);

            if (xChart)
            {
                charting.XData = new List<List<double?>>();
                charting.OrigXData = new List<List<double?>>();

                // A nonzero scale means the series are normalized, so limits are drawn at the
                // fixed positions -1 and 1 with the centre at 0, matching the values normalizeData
                // returns.
                if (xScale != 0)
                {
                    charting.XLimit = new ChartLimit()
                    {
                        DrawLowerLine = true,
                        DrawUpperLine = true,
                        LowerLabel = ChartLimit.GetXChartLimitLabelFromTypes(cfg, xScale, 0),
                        Lower = -1,

                        DrawCenterLine = centerLine,
                        CenterLabel = centerLine ? ChartLimit.GetXChartLimitLabelFromTypes(cfg, xScale, 1) : null,
                        Center = centerLine ? 0 : (double?)null,

                        UpperLabel = ChartLimit.GetXChartLimitLabelFromTypes(cfg, xScale, 2),
                        Upper = 1,
                    };
                }
            }
            if (rChart)
            {
                charting.RData = new List<List<double?>>();
                charting.OrigRData = new List<List<double?>>();

                if (rScale != 0)
                {
                    charting.RLimit = new ChartLimit()
                    {
                        DrawUpperLine = true,
                        DrawLowerLine = true,
                        LowerLabel = ChartLimit.GetRChartLimitLabelFromTypes(cfg, rScale, 0),
                        Lower = -1,

                        DrawCenterLine = centerLine,
                        CenterLabel = centerLine ? ChartLimit.GetRChartLimitLabelFromTypes(cfg, rScale, 1) : null,
                        Center = centerLine ? 0 : (double?)null,

                        UpperLabel = ChartLimit.GetRChartLimitLabelFromTypes(cfg, rScale, 2),
                        Upper = 1,
                    };
                }
            }

            SetDataInCombinedControlChart(charting, dt, xtraStuff, xChart, rChart, xScale, rScale);
            #endregion

            return charting;
        }
        /// <summary>
        /// Walks the summary rows, whose order equals the retrieval index, and turns that
        /// retrieval's XBar and range columns into one series each, plus an unscaled copy.
        /// </summary>
        private static void SetDataInCombinedControlChart(CombinedControl controlChart, DataTable dt, DataTable xtraStuff, bool doingX, bool doingR, int xScale, int rScale)
        {
            int rowCt = dt.Rows.Count;
            for (int i = 0; i < xtraStuff.Rows.Count; i++)
            {


                string xbarCol = "R" + i + VDataColumn.XBar;
                string rangeCol = "R" + i + VDataColumn.Range;

                // The range column is MRange if present, else Sigma, else Range, mirroring the
                // choice AddPNColumns made for this retrieval.
                if (dt.Columns.Contains("R" + i + VDataColumn.MRange))
                {
                    rangeCol = "R" + i + VDataColumn.MRange;
                }
                else if (dt.Columns.Contains("R" + i + VDataColumn.Sigma))
                {
                    rangeCol = "R" + i + VDataColumn.Sigma;
                }

                if (doingX)
                {
                    List<double?> xData = new List<double?>();
                    List<double?> origXData = new List<double?>();

                    // A missing column still adds an empty series, so series position i always
                    // stays paired with retrieval i and its standard.
                    if (dt.Columns.Contains(xbarCol))
                    {
                        for (int j = 0; j < rowCt; j++)
                        {
                            // Only double cells become points; empty cells become null so every
                            // series has one slot per merged row.
                            if (dt.Rows[j][xbarCol] is double)
                            {
                                xData.Add(normalizeData(((double)dt.Rows[j][xbarCol]), xScale, xtraStuff.Rows[i]["lcx"].ToString(), xtraStuff.Rows[i]["ucx"].ToString()));
                                origXData.Add((double)dt.Rows[j][xbarCol]);
                            }
                            else
                            {
                                xData.Add(null);
                                origXData.Add(null);
                            }
                        }
                    }

                    controlChart.XData.Add(xData);
                    controlChart.OrigXData.Add(origXData);
                }

                if (doingR)
                {
                    List<double?> rData = new List<double?>();
                    List<double?> origrData = new List<double?>();
                    if (dt.Columns.Contains(rangeCol))
                    {
                        for (int j = 0; j < rowCt; j++)
                        {
                            if (dt.Rows[j][rangeCol] is double)
                            {
                                rData.Add(normalizeData(((double)dt.Rows[j][rangeCol]), rScale, xtraStuff.Rows[i]["lcr"].ToString(), xtraStuff.Rows[i]["ucr"].ToString()));
                                origrData.Add((double)dt.Rows[j][rangeCol]);
                            }
                            else
                            {
                                rData.Add(null);
                                origrData.Add(null);
                            }
                        }
                    }

                    controlChart.RData.Add(rData);
                    controlChart.OrigRData.Add(origrData);
                }

                // The standard name is the trimmed key from the summary row for retrieval i.
                controlChart.Standards.Add(xtraStuff.Rows[i][key].ToString().Trim());
            }
        }
        #endregion

        #region Normalize Data Function
        /// <summary>
        /// if scale is 0, the raw data will be returned with no alterations, for all other scales... the data will be normalized accordingly
        /// </summary>
        private static double? normalizeData(double rawData, int scale, string lowLimit, string highLimit)
        {
            if (scale == 0) return rawData;

            double h, l;
            // A limit that does not parse yields null, leaving a gap in the scaled series while
            // the unscaled copy keeps the value.
            if (!double.TryParse(lowLimit, out l) || !double.TryParse(highLimit, out h))
                return null;
            
            double mid = (h + l) / 2;
            if (rawData == mid)
                return 0;
            else if (rawData > mid)
            {
                // Equal limits put the midpoint on the limit, so values on either side return 0.
                if (h == mid)
                    return 0;
                else 
                    return (rawData - mid) / (h - mid);
            }
            else
            {
                if (l == mid)
                    return 0;
                else 
                    return (mid - rawData) / (l - mid);
            }
        }
        #endregion



    }
}

/*
 * Merges the data tables of several retrievals into one wide table, lining up readings that share
 * trace values and, when chosen, a date within a tolerance. It also builds a per-retrieval
 * statistics summary for a combined control chart. The entry points create a keyed shell from the
 * shared trace columns. MergeRetrievals then adds an "R<index>"-prefixed column block per
 * retrieval and either appends each source row or writes it into an earlier row found by
 * fuzzyDataRow. Only after every retrieval is merged are rows sorted by date, dates converted for
 * display and RowIndex renumbered from 1.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data;
using System.Linq;
using System.Drawing;

using JalleRio;

namespace SelroVo
{
  public class MultDataTable
  {
    private readonly ChartOptions chartOptions;
    private readonly DRANERELCfg cfg;
    private readonly ChartFamily chtFamily;
    private readonly HSIADO ado;

    /// <summary>
    /// Names of source columns in each retrieval table; a retrieval's copy in the merged table is
    /// the name prefixed with "R" and its index, e.g. R1DATA1.
    /// </summary>
    private static readonly string dateTimeCol = VDataColumn.DATETIME.ToString();
    private static readonly string data1Col = VDataColumn.DATA1.ToString();
    private static readonly string rangeCol = VDataColumn.Range.ToString();
    private static readonly string rowCol = VDataColumn.RowIndex.ToString();
    /// <summary>
    /// OrgRowIndex holds each source row's position within its own retrieval, so a merged cell can
    /// be traced back to that row.
    /// </summary>
    private static readonly string orgRowCol = "OrgRowIndex";

    public MultDataTable(HSIADO ado, DRANERELCfg cfg, ChartOptions chartOptions, ChartFamily chtFamily)
    {
      this.ado = ado;
      this.cfg = cfg;
      this.chartOptions = chartOptions;
      this.chtFamily = chtFamily;
    }

    #region public

    /// <summary>
    /// Styles the grid and, when any retrieval has data, builds the merged table and passes it to
    /// FillGrid with per-retrieval keys, decimals, subgroup sizes and exponents, each indexed by
    /// retrieval number.
    /// </summary>
    public void InitMultDataTable(DRANERELDataTable dataTbl, ChartType chtType)
    {
      dataTbl.SetFont(chartOptions.GetTableBackColor(TableFonts.Data), chartOptions.GetTableForeColor(TableFonts.Data), chartOptions.GetTableFont(TableFonts.Data), chartOptions.GetTableColorAlt(TableFonts.Data), chartOptions.GetChartColor(ChartColors.DataGridEven), chartOptions.GetChartColor(ChartColors.DataGridOdd));
      dataTbl.PrintTitle = chartOptions.GetLabel(Labels.Title1);

      if (chtFamily.NoDataFoundAll())
      {
        dataTbl.SetMessage(ChartStr.NoDataFound);
      }
      else
      {
        List<string> sharedColumns = new List<string>();
        // Flags 1, 2 and 4 pick DATA1, XBar and Range; e.g. 5 gives DATA1 and Range.
        // CreateMultDataTableDT builds the columns from the same flags, and only the count is
        // passed on here, so both must stay in step.
        int cols = chartOptions.MultDataTableColumns;
        if (DRANERELMath.BitIsSet(cols, 1))
        {
          sharedColumns.Add(data1Col);
        }
        if (DRANERELMath.BitIsSet(cols, 2))
        {
          sharedColumns.Add(VDataColumn.XBar.ToString());
        }
        if (DRANERELMath.BitIsSet(cols, 4))
        {
          sharedColumns.Add(rangeCol);
        }

        DataTable newDT = CreateMultDataTableDT();
        // GetSharedTrace is called afresh, so its count excludes a DATETIME column that
        // CreateTableShell appends to its own list when date matching is off.
        dataTbl.FillGrid(newDT, true , GetSharedTrace().Count, sharedColumns.Count, GetKeys(), GetNumDecs(), GetSSize(), GetNumExps(), chartOptions.MultDataTableRow);
      }
    }

    /// <summary>
    /// Builds the merged XBar/range table and a detail table with one row per retrieval, then turns
    /// the detail table into tab-separated text lines with matching colours for the chart's extra
    /// array. retrievalStatIndexes maps each retrieval to its statistics slot when no-data
    /// retrievals are skipped or the desktop is dynamic.
    /// </summary>
    public DataTable InitCombinedControlTable(SPCMultCombinedCChart spcMCCC, ref DataTable xtraStuff, List<DataTable> retrievals, List<int> retrievalStatIndexes)
    {
      DataTable newDT = CreateCombinedControlDT(retrievals, retrievalStatIndexes);
      CreateCombinedControlDetailTable(ref xtraStuff, retrievals.Count, retrievalStatIndexes);

      spcMCCC.ExtraArray = new StringArray();
      spcMCCC.ExtraArrayColor = new ArrayList();
      spcMCCC.extraArrayFont = chartOptions.GetTableFont(TableFonts.StatTable);
      // The first colour belongs to the header line, keeping ExtraArrayColor aligned one-to-one
      // with ExtraArray.
      spcMCCC.ExtraArrayColor.Add(Color.Black);

      // Columns 0 and 1 hold colours and are never printed; column 2 (the key) always starts the
      // line. Columns 3 to 7 (description through high date) are shown only when
      // ColumnContainsVariation returns true for them, while 8 onward (mean, limits, subgroups)
      // always are.
      string line1 = xtraStuff.Columns[2].Caption;
      for (int x = 3; x < xtraStuff.Columns.Count; x++)
      {
        if (x > 7 || HSIADO.ColumnContainsVariation(xtraStuff, xtraStuff.Columns[x].ColumnName))
        {
          line1 = line1 + "\t" + xtraStuff.Columns[x].Caption;
        }
        else
        {
          // An empty caption marks the column as dropped; the row loop below tests caption length
          // instead of repeating the check.
          xtraStuff.Columns[x].Caption = string.Empty;
        }
      }
      spcMCCC.ExtraArray.Add(line1);

      foreach (DataRow dr in xtraStuff.Rows)
      {
        string thisLine = dr[2].ToString();
        for (int x = 3; x < xtraStuff.Columns.Count; x++)
        {
          if (xtraStuff.Columns[x].Caption.Length > 0)
          {
            thisLine = thisLine + "\t" + dr[x].ToString();
          }
        }
        spcMCCC.ExtraArray.Add(thisLine);
        int iClr;
        // color2 holds Color.ToArgb() as decimal text, so parsing it and calling FromArgb restores
        // the retrieval's colour.
        iClr = Convert.ToInt32(dr[1].ToString());
        spcMCCC.ExtraArrayColor.Add(Color.FromArgb(iClr));
      }
      return newDT;
    }

    #endregion public

    #region private

    public DataTable CreateMultDataTableDT()
    {
      // Takes the control-chart table of each retrieval in index order.
      List<DataTable> retrievals = Enumerable.Range(0, chtFamily.RetrievalCount()).Select(x => chtFamily.Data(x, ChartType.SpcControlChart)).ToList();
      return CreateMultDataTableDT(retrievals);
    }

    /// <summary>
    /// Builds the grid table. CreateTableShell may append DATETIME to traceColumns, and
    /// MergeRetrievals needs that updated list to lay out new rows by position.
    /// </summary>
    public DataTable CreateMultDataTableDT(List<DataTable> retrievals)
    {
      List<string> sharedColumns = new List<string>();
      if (DRANERELMath.BitIsSet(chartOptions.MultDataTableColumns, 1))
      {
        sharedColumns.Add(data1Col);
      }
      if (DRANERELMath.BitIsSet(chartOptions.MultDataTableColumns, 2))
      {
        sharedColumns.Add(VDataColumn.XBar.ToString());
      }
      if (DRANERELMath.BitIsSet(chartOptions.MultDataTableColumns, 4))
      {
        sharedColumns.Add(rangeCol);
      }

      List<string> traceColumns = GetSharedTrace();
      DataTable newDT = CreateTableShell(traceColumns, true);
      MergeRetrievals(ref newDT, retrievals, traceColumns, sharedColumns);

      return newDT;
    }

    /// <summary>
    /// XBar and the range column are always merged here, and DATETIME is not forced into the keys,
    /// so with only UDL matching the table has no date column and keeps merge order.
    /// </summary>
    public DataTable CreateCombinedControlDT(List<DataTable> retrievals, List<int> retrievalStatIndexes)
    {
      List<string> dataCols = new List<string>();
      dataCols.Add(VDataColumn.XBar.ToString());
      dataCols.Add(rangeCol);

      List<string> traceColumns = GetSharedTrace();
      DataTable newDT = CreateTableShell(traceColumns, false);
      MergeRetrievals(ref newDT, retrievals, traceColumns, dataCols, retrievalStatIndexes);

      return newDT;
    }

    /// <summary>
    /// For each retrieval, adds its column block, then places each source row: a new row when
    /// fuzzyDataRow finds no open match, otherwise into the matched row. Dates must still be raw
    /// digit strings while matching, so sorting and conversion wait until every retrieval is
    /// merged; newDT is passed by ref because ConvertDTCol returns a new table.
    /// </summary>
    private void MergeRetrievals(ref DataTable newDT, List<DataTable> retrievals, List<string> sharedTrace, List<string> dataCols, List<int> retrievalStatIndexes = null)
    {
      for (int retrIdx = 0; retrIdx < retrievals.Count; retrIdx++)
      {
        int statIdx = retrIdx;
        // Without the index list, the retrieval index doubles as the statistics index.
        if ((chartOptions.SkipNoDataMultCharts || chtFamily.DynamicDesktop) && retrievalStatIndexes != null)
        {
          statIdx = retrievalStatIndexes[retrIdx];
        }

        DataTable rData = retrievals[retrIdx];

        //add columns corresponding to this _retrieval_  
        //names based on numeric index assigned to each retrieval
        int extraDatCol;
        string rCol;
        AddPNColumns(ref newDT, retrIdx, statIdx, dataCols, rData, out extraDatCol, out rCol, chartOptions.ColorDataWithRTF);
        // The row lookup uses this retrieval's own range column (MovingRan, StdDevData or Range).
        string matchCol = dataCols[0];
        // dataCols needs at least one entry. A range-first list stores its column under rCol, e.g.
        // R1MRange, so looking up "Range" would name a column that does not exist.
        if (dataCols[0] == rangeCol) //update dataCol as per default chart name of moving range
        {
          matchCol = rCol;
        }

        //add a row for each row in the data table for this retrieval.
        foreach (DataRow dr in rData.Rows)
        {
          // Rows of retrieval 0 never match, so they seed the table; later rows land in an
          // existing row only where this retrieval's match column is still empty.
          DataRow fuzzyRow = fuzzyDataRow(dr, newDT, sharedTrace, matchCol, retrIdx);
          if (fuzzyRow == null)
          {
            //add the new row
            List<object> row = NewRow(newDT.Columns.Count, rData, dr, sharedTrace, dataCols, extraDatCol, rCol, chartOptions.ColorDataWithRTF);
            newDT.Rows.Add(row.ToArray());
          }
          else
          {
            UpdateRow(ref fuzzyRow, dr, rData, dataCols, retrIdx, extraDatCol, rCol, chartOptions.ColorDataWithRTF);
          }
        }
      }
      newDT = ConvertDTCol(newDT);
      newDT = ResetRowIndex(newDT);
    }

    /// <summary>
    /// Builds an item array in column order: trace values, one null per column of earlier
    /// retrievals, then this retrieval's block (data, extra DATA columns, date, source position,
    /// optional RTF). The block order matches AddPNColumns only while DATA1, when present, is first
    /// in dataCols, as the callers arrange it.
    /// </summary>
    private List<object> NewRow(int columnCount, DataTable rData, DataRow dr, List<string> traceCols, List<string> dataCols, int extraDatCol, string rCol, bool colorRTF)
    {
      List<object> row = new List<object>();
      foreach (string traceCol in traceCols)
      {
        //trace cols are the same
        if (dr[traceCol] is DBNull)
        {
          // Storing "" rather than DBNull keeps trace cells non-null, which the Trim calls in
          // fuzzyDataRow rely on.
          row.Add("");
        }
        else
        {
          row.Add(dr[traceCol]);
        }
      }
      // lastIdx counts the block's trailing columns: date and OrgRowIndex, plus RTF when present.
      int lastIdx = 2;
      if (colorRTF && dr.Table.Columns.Contains(VDataColumn.RTF.ToString()))
      {
        lastIdx++;
      }
      // The gap is columnCount minus the trace columns and this block. Example: trace RowIndex and
      // DATETIME, dataCols [DATA1], no extras, no RTF. Retrieval 1 brings the table to 8 columns,
      // and 8 - (2+1+0+2) = 3, so the loop runs x = 1..3 and adds three nulls for retrieval 0's
      // block.
      if (columnCount > (traceCols.Count + dataCols.Count + extraDatCol + lastIdx))
      {
        for (int x = 1; x < columnCount - (traceCols.Count + dataCols.Count + extraDatCol + lastIdx - 1); x++)
        {
          row.Add(null);
        }
      }

      foreach (string dataCol in dataCols)
      {
        //data cols are different
        if (dataCol == rangeCol)
        {
          row.Add(dr[rCol]);
        }
        else
        {
          row.Add(dr[dataCol]);
        }
        if (dataCol == data1Col && rData != null)
        {
          // DATA2 through DATA(extraDatCol+1), the same consecutive run AddPNColumns found.
          for (int x = 2; x <= extraDatCol + 1; x++)
          {
            string extraData = "DATA" + x.ToString();
            row.Add(dr[extraData]);
          }
        }
      }
      row.Add(dr[dateTimeCol]);
      // IndexOf scans rData to give the row's zero-based position in its retrieval.
      row.Add(rData.Rows.IndexOf(dr));

      if (colorRTF && dr.Table.Columns.Contains(VDataColumn.RTF.ToString()))
      {
        row.Add(dr[VDataColumn.RTF.ToString()]);
      }

      return row;
    }

    /// <summary>
    /// Writes this retrieval's values into a row created by an earlier retrieval, addressing cells
    /// by their R&lt;index&gt; names so column position doesn't matter; trace cells keep the values
    /// the seeding row set.
    /// </summary>
    private void UpdateRow(ref DataRow fuzzyRow, DataRow dr, DataTable rData, List<string> dataCols, int retrIdx, int extraDatCol, string rCol, bool colorRTF)
    {
      foreach (string dataCol in dataCols)
      {
        //data cols are different
        if (dataCol == rangeCol)
        {
          fuzzyRow["R" + retrIdx.ToString() + rCol] = dr[rCol];
        }
        else
        {
          fuzzyRow["R" + retrIdx.ToString() + dataCol] = dr[dataCol];
        }
        if (dataCol == data1Col && rData != null)
        {
          for (int x = 2; x <= extraDatCol + 1; x++)
          {
            string extraData = "DATA" + x.ToString();
            fuzzyRow["R" + retrIdx.ToString() + extraData] = dr[extraData];
          }
        }
      }

      fuzzyRow["R" + retrIdx.ToString() + dateTimeCol] = dr[dateTimeCol];
      fuzzyRow["R" + retrIdx.ToString() + orgRowCol] = rData.Rows.IndexOf(dr);

      if (colorRTF && dr.Table.Columns.Contains(VDataColumn.RTF.ToString()))
      {
        fuzzyRow["R" + retrIdx.ToString() + VDataColumn.RTF.ToString()] = dr[VDataColumn.RTF.ToString()];
      }
    }

    /// <summary>
    /// Appends this retrieval's column block, naming each column R&lt;retrIdx&gt; plus the source
    /// name, and reports how many extra DATA columns it added and which range column name it chose.
    /// When no-data retrievals are skipped or the desktop is dynamic, an empty retrieval's columns
    /// get the hidden caption; the date and OrgRowIndex columns are always hidden.
    /// </summary>
    private void AddPNColumns(ref DataTable dt, int retrIdx, int statIdx, List<string> dataCols, DataTable rData, out int extraDatCol, out string rCol, bool colorRTF)
    {
      bool hideRetrieval = (chartOptions.SkipNoDataMultCharts || chtFamily.DynamicDesktop) && rData.Rows.Count == 0;
      if (dataCols.Contains(data1Col))
      {
        //add the first data column (named(this way for backwards compatibility purposes))
        DataColumn dataCol = new DataColumn("R" + retrIdx.ToString() + data1Col, typeof(double));
        if (hideRetrieval)
        {
          dataCol.Caption = JalleRio.Properties.Resources.HiddenCaption;
        }
        dt.Columns.Add(dataCol);
      }

      extraDatCol = 0;
      // Extra columns must be consecutive: with DATA2 and DATA4 but no DATA3, only DATA2 is added
      // and extraDatCol is 1.
      if (dataCols.Contains(data1Col) && rData != null)
      {
        for (int x = 2; x <= cfg.MaxData(); x++)
        {
          string extraDat = "DATA" + x.ToString();
          if (rData.Columns.Contains(extraDat))
          {
            DataColumn dataCol = new DataColumn("R" + retrIdx.ToString() + extraDat, typeof(double));
            dt.Columns.Add(dataCol);
            if (hideRetrieval)
            {
              dataCol.Caption = JalleRio.Properties.Resources.HiddenCaption;
            }
            extraDatCol++;
          }
          else
          {
            break;
          }
        }
      }

      rCol = string.Empty;
      foreach (string dataCol in dataCols)
      {
        DataColumn newColumn;
        if (dataCol == rangeCol)
        {
          // The range column follows the retrieval's R-chart statistic: MRange for moving range,
          // Sigma for sigma, Range otherwise. rCol returns that name for row building and
          // matching.
          rCol = dataCol;
          if (chtFamily.StatStr(statIdx, VStatItem.Std_RCHART) == StatsStr.MovingRange)
          {
            rCol = VDataColumn.MRange.ToString();
          }
          else if (chtFamily.StatStr(statIdx, VStatItem.Std_RCHART) == StatsStr.Sigma)
          {
            rCol = VDataColumn.Sigma.ToString();
          }
          newColumn = new DataColumn("R" + retrIdx.ToString() + rCol, typeof(double));
        }
        else if (dataCol == data1Col)
        {
          // DATA1 was already added above, ahead of its extra columns.
          continue;
        }
        else
        {
          newColumn = new DataColumn("R" + retrIdx.ToString() + dataCol, typeof(double));
        }
        
        if (hideRetrieval)
        {
          newColumn.Caption = JalleRio.Properties.Resources.HiddenCaption;
        }
        dt.Columns.Add(newColumn);
      }

      DataColumn newDateCol = new DataColumn("R" + retrIdx.ToString() + dateTimeCol, typeof(string));
      newDateCol.Caption = JalleRio.Properties.Resources.HiddenCaption;
      // The default value is the key of the retrieval's statistics slot.
      newDateCol.DefaultValue = chtFamily.Key(statIdx);
      dt.Columns.Add(newDateCol);

      DataColumn newColorCol = new DataColumn("R" + retrIdx.ToString() + orgRowCol, typeof(int));
      newColorCol.Caption = JalleRio.Properties.Resources.HiddenCaption;
      dt.Columns.Add(newColorCol);

      // Uses the same test as NewRow and UpdateRow, so the block width they assume matches the
      // columns added here.
      if (colorRTF && rData.Columns.Contains(VDataColumn.RTF.ToString()))
      {
        DataColumn newCol = new DataColumn("R" + retrIdx.ToString() + VDataColumn.RTF.ToString(), typeof(int));
        if (hideRetrieval)
        {
          newCol.Caption = JalleRio.Properties.Resources.HiddenCaption;
        }
        dt.Columns.Add(newCol);
      }
    }

    /// <summary>
    /// Looks for an earlier-created row that this retrieval hasn't filled yet and whose sort
    /// columns agree with stdRow. UDL columns must match as trimmed text; when date matching is on,
    /// the date must fall strictly within MultDataTableDateSpan * 1000 of stdRow's padded date. One
    /// candidate, or several with no DATETIME column, returns the first. Several otherwise return
    /// the nearest in date, the earliest on ties. None returns null.
    /// </summary>
    private DataRow fuzzyDataRow(DataRow stdRow, DataTable newDT, List<string> traceCols, string datCol, int retrIdx)
    {
      if (retrIdx == 0 || newDT.Rows.Count == 0)
      {
        return null;
      }
      //find all rows where traceCols match stdRow and cur data value is not null.
      Int64 dtVal = Int64.MaxValue;
      // Dates are compared as integers after right-padding to 16 digits. Example: span 2 gives
      // 2000, and "123000000000500" pads to 1230000000005000, accepting rows strictly between
      // 1230000000003000 and 1230000000007000.
      int fuzzyDate = chartOptions.MultDataTableDateSpan * 1000;
      List<string> sortCols = GetSortCols(newDT, traceCols);

      List<DataRow> allRows = newDT.AsEnumerable().ToList();
      // Only rows whose cell for this retrieval's match column is still null are candidates, so
      // each merged row takes at most one row from each retrieval.
      IEnumerable<DataRow> matchRows = allRows.Where(x => (x.Field<double?>("R" + retrIdx.ToString() + datCol).HasValue==false));
      foreach (string sort in sortCols)
      {
        if (sort == dateTimeCol)
        {
          string priorDate = stdRow[dateTimeCol].ToString();
          if (priorDate.Length < 16)
          {
            priorDate += new string('0', 16 - priorDate.Length);
          }
          // If stdRow's date doesn't parse, no date filter is applied and TryParse leaves dtVal at
          // 0.
          if (Int64.TryParse(priorDate, out dtVal))
          {
            // These filters are deferred until ToArray below; dtVal isn't changed after this
            // point, so the lambdas see the parsed value.
            matchRows = matchRows.Where(myrow =>
            {
              Int64 curRowDate;
              if (Int64.TryParse(PadDate(myrow.Field<string>(dateTimeCol)), out curRowDate))
              {
                return curRowDate > (dtVal - fuzzyDate);
              }
              return false;
            });

            matchRows = matchRows.Where(myrow =>
            {
              Int64 curRowDate;
              if (Int64.TryParse(PadDate(myrow.Field<string>(dateTimeCol)), out curRowDate))
              {
                return curRowDate < (dtVal + fuzzyDate);
              }
              return false;
            });
          }
        }
        else
        {
          string traceVal = stdRow[sort].ToString().Trim();
          // Each foreach iteration has its own sort variable, so every deferred filter tests its
          // own column.
          matchRows = matchRows.Where(x => x.Field<string>(sort).Trim() == traceVal);
        }
      }
      DataRow[] foundRows = matchRows.ToArray();
      // Without a DATETIME column there's nothing to measure closeness by, so the first candidate
      // in table order wins.
      if (foundRows.Length == 1
        || (foundRows.Length > 1 && newDT.Columns.Contains(dateTimeCol) == false))
      {
        //found a match!
        return foundRows[0];
      }
      else if (foundRows.Length > 0)
      {
        //pick the closest one!
        Int64 newdt = Int64.MaxValue;
        Int64 totDiff = Int64.MaxValue;

        // Keeps the candidate with the smallest absolute padded-date difference; a later one must
        // be strictly closer to replace it, and rows whose date doesn't parse are passed over.
        DataRow mostsimRow = foundRows[0];
        string thisDT = mostsimRow[dateTimeCol].ToString();
        if (thisDT.Length < 16)
        {
          thisDT += new string('0', 16 - thisDT.Length);
        }
        if (Int64.TryParse(thisDT, out newdt))
        {
          totDiff = Math.Abs(newdt - dtVal);
        }
        for (int x = 1; x < foundRows.Length; x++)
        {
          thisDT = foundRows[x][dateTimeCol].ToString();
          if (thisDT.Length < 16)
          {
            thisDT += new string('0', 16 - thisDT.Length);
          }
          if (Int64.TryParse(thisDT, out newdt))
          {
            Int64 testval = Math.Abs(newdt - dtVal);
            if (testval < totDiff)
            {
              totDiff = testval;
              mostsimRow = foundRows[x];
            }
          }
        }


        return mostsimRow;
      }

      return null;
    }

    /// <summary>
    /// Right-pads to 16 characters with zeros so dates of different lengths compare as numbers;
    /// longer strings are left unchanged, and null stays null and then fails to parse, which drops
    /// that row from the date filter.
    /// </summary>
    private static string PadDate(string date)
    {
      if (date != null && date.Length < 16)
      {
        date += new string('0', 16 - date.Length);
      }
      return date;
    }

    /// <summary>
    /// Returns the trace columns used for matching. RowIndex is left out; its values are
    /// overwritten by ResetRowIndex anyway. DATETIME is left out when its caption is hidden, which
    /// marks a column CreateTableShell added for display, not one chosen for matching.
    /// </summary>
    private static List<string> GetSortCols(DataTable dt, List<string> traceCols)
    {
      //date is a special case when its blank (no desired sort)
      List<string> sortCols = new List<string>();
      foreach (string col in traceCols)
      {
        if (col == rowCol || (col == dateTimeCol && dt.Columns[dateTimeCol].Caption == JalleRio.Properties.Resources.HiddenCaption))
        {
          continue;
        }
        sortCols.Add(col);
      }
      return sortCols;
    }

    /// <summary>
    /// RowIndex always comes first. Bit 1 of MultDataTableMatch adds DATETIME, and bit 2^x adds
    /// UDLx for each shown trace x up to MaxTrace(false); e.g. 5 gives DATETIME and UDL2. With no
    /// key chosen, DATETIME is added so matching has something to compare.
    /// </summary>
    private List<string> GetSharedTrace()
    {
      List<string> traceCols = new List<string>();
      traceCols.Add(rowCol);
      if (DRANERELMath.BitIsSet(chartOptions.MultDataTableMatch, 1L))
      {
        traceCols.Add(dateTimeCol);
      }
      for (int x = 1; x <= cfg.MaxTrace(false); x++)
      {
        if (DRANERELMath.BitIsSet(chartOptions.MultDataTableMatch, Convert.ToInt64(Math.Pow(2, x))) && cfg.TraceIsShown(x))
        {
          traceCols.Add("UDL" + x.ToString());
        }
      }

      if (traceCols.Count == 1)
      {
        traceCols.Add(dateTimeCol);
      }
      return traceCols;
    }

    /// <summary>
    /// This list and the three below have one entry per retrieval, indexed by retrieval number
    /// rather than through retrievalStatIndexes.
    /// </summary>
    private List<string> GetKeys()
    {
      List<string> keys = new List<string>();
      int numRetrievals = chtFamily.RetrievalCount();
      for (int x = 0; x < numRetrievals; x++)
      {
        keys.Add(chtFamily.Key(x));
      }
      return keys;
    }

    private List<int> GetNumDecs()
    {
      List<int> numDecs = new List<int>();
      int numRetrievals = chtFamily.RetrievalCount();
      for (int x = 0; x < numRetrievals; x++)
      {
        int res;
        string str = chtFamily.StatStr(x, VStatItem.Std_NUMDEC);
        if (int.TryParse(str, out res))
        {
          numDecs.Add(res);
        }
        else
        {
          // A decimals setting that isn't an integer is passed on as -1.
          numDecs.Add(-1);
        }
      }
      return numDecs;
    }

    private List<int> GetSSize()
    {
      List<int> ssize = new List<int>();
      int numRetrievals = chtFamily.RetrievalCount();
      for (int x = 0; x < numRetrievals; x++)
      {
        int res;
        string str = chtFamily.StatStr(x, VStatItem.SubSize);
        if (int.TryParse(str, out res))
        {
          ssize.Add(res);
        }
        else
        {
          // -1 likewise stands for a subgroup size that doesn't parse.
          ssize.Add(-1);
        }
      }
      return ssize;
    }

    private List<int> GetNumExps()
    {
      List<int> numExps = new List<int>();
      int numRetrievals = chtFamily.RetrievalCount();
      for (int x = 0; x < numRetrievals; x++)
      {
        // The exponent is read from Std_EXPO only when Std_USEEXP equals the Yes resource;
        // otherwise 0 is used.
        if (chtFamily.StatStr(x, VStatItem.Std_USEEXP) == JalleRio.Properties.Resources.Yes)
        {
          numExps.Add(Convert.ToInt32(chtFamily.StatValue(x, VStatItem.Std_EXPO)));
        }
        else
        {
          numExps.Add(0);
        }
      }
      return numExps;
    }
    #endregion private

    #region control

    /// <summary>
    /// Adds fourteen text columns to xtraStuff and one row per retrieval with its key, description,
    /// filter, column, date range, mean, X and R limits and subgroup count. Column positions
    /// matter: InitCombinedControlTable reads the colour at 1 and the key at 2, and always shows
    /// index 8 onward.
    /// </summary>
    private void CreateCombinedControlDetailTable(ref DataTable xtraStuff, int numRetrievals, List<int> retrievalStatIndexes)
    {
      Color curClr = chartOptions.GetLineColor(Lines.Data);
      string key = "key", desc = "desc", filter = "filter", column = "column", lowdate = "lowdate", highdate = "highdate", subgroups = "subgroups"
        , mean = "mean", lcx = "lcx", ucx = "ucx", lcr = "lcr", ucr = "ucr";

      // Captions come from statistics slot 0, so every row shares the first retrieval's labels.
      string pLabel = chtFamily.StatLabel(0, VStatItem.LCLx), pLabel2 = chtFamily.StatLabel(0, VStatItem.UCLx)
        , pLabelR = chtFamily.StatLabel(0, VStatItem.LCLr), pLabelR2 = chtFamily.StatLabel(0, VStatItem.UCLr);

      // CombinedX 2 uses the spec limits, 3 the subgroup gates, 4 the individual gates and anything
      // else the control limits; CombinedR 2 uses the range gates. The same choice is repeated per
      // row below.
      if (chartOptions.CombinedX == 2)
      {
        pLabel = chtFamily.StatLabel(0, VStatItem.Std_INDLS);
        pLabel2 = chtFamily.StatLabel(0, VStatItem.Std_INDUS);
      }
      else if (chartOptions.CombinedX == 3)
      {
        pLabel = chtFamily.StatLabel(0, VStatItem.Std_SUBLG);
        pLabel2 = chtFamily.StatLabel(0, VStatItem.Std_SUBUG);
      }
      else if (chartOptions.CombinedX == 4)
      {
        pLabel = chtFamily.StatLabel(0, VStatItem.Std_INDLG);
        pLabel2 = chtFamily.StatLabel(0, VStatItem.Std_INDUG);
      }

      if (chartOptions.CombinedR == 2)
      {
        pLabelR = chtFamily.StatLabel(0, VStatItem.Std_RNGLG);
        pLabelR2 = chtFamily.StatLabel(0, VStatItem.Std_RNGUG);
      }

      xtraStuff.Columns.Add("color", typeof(string));
      xtraStuff.Columns.Add("color2", typeof(string));//extra info
      xtraStuff.Columns.Add(key, typeof(string));
      xtraStuff.Columns.Add(desc, typeof(string));
      xtraStuff.Columns.Add(filter, typeof(string));
      xtraStuff.Columns.Add(column, typeof(string));
      xtraStuff.Columns.Add(lowdate, typeof(string));
      xtraStuff.Columns.Add(highdate, typeof(string));
      xtraStuff.Columns.Add(mean, typeof(string));
      xtraStuff.Columns.Add(lcx, typeof(string));
      xtraStuff.Columns.Add(ucx, typeof(string));
      xtraStuff.Columns.Add(lcr, typeof(string));
      xtraStuff.Columns.Add(ucr, typeof(string));
      xtraStuff.Columns.Add(subgroups, typeof(string));

      xtraStuff.Columns["color"].Caption = "Color";
      xtraStuff.Columns["color2"].Caption = string.Empty;//extra info
      xtraStuff.Columns[key].Caption = chtFamily.StatLabel(0, VStatItem.Std_PARTNO);
      xtraStuff.Columns[desc].Caption = chtFamily.StatLabel(0, VStatItem.Std_DESCRIPT);
      xtraStuff.Columns[filter].Caption = chtFamily.StatLabel(0, VStatItem.Retr_FilterName);
      xtraStuff.Columns[column].Caption = chtFamily.StatLabel(0, VStatItem.Retr_Column);
      xtraStuff.Columns[lowdate].Caption = chtFamily.StatLabel(0, VStatItem.LowDateTimeQueried);
      xtraStuff.Columns[highdate].Caption = chtFamily.StatLabel(0, VStatItem.HighDateTimeQueried);
      xtraStuff.Columns[subgroups].Caption = chtFamily.StatLabel(0, VStatItem.TotalSubgroups);
      xtraStuff.Columns[mean].Caption = chtFamily.StatLabel(0, VStatItem.Mean);
      xtraStuff.Columns[lcx].Caption = pLabel;
      xtraStuff.Columns[ucx].Caption = pLabel2;
      xtraStuff.Columns[lcr].Caption = pLabelR;
      xtraStuff.Columns[ucr].Caption = pLabelR2;

      for (int x = 0; x < numRetrievals; x++)
      {
        int statIdx = x;
        // retrievalStatIndexes must then hold at least numRetrievals entries; unlike in
        // MergeRetrievals, it isn't tested for null here.
        if (chartOptions.SkipNoDataMultCharts || chtFamily.DynamicDesktop)
        {
          statIdx = retrievalStatIndexes[x];
        }

        DataRow newRow = xtraStuff.NewRow();
        newRow[key] = chtFamily.StatStr(statIdx, VStatItem.Std_PARTNO);
        string thisDesc = chtFamily.StatStr(statIdx, VStatItem.Std_DESCRIPT);
        if (thisDesc == CfgStr.notset)
        {
          thisDesc = "";
        }
        newRow[desc] = thisDesc;
        newRow[filter] = chtFamily.StatStr(statIdx, VStatItem.Retr_FilterName);
        // The filter comparison ignores case; the other substitutions below compare exactly.
        if (newRow[filter].ToString().ToLower() == JalleRio.Properties.Resources.NotSet.ToLower())
        {
          newRow[filter] = JalleRio.Properties.Resources.None;
        }
        newRow[column] = chtFamily.StatStr(statIdx, VStatItem.Retr_Column);
        if ((string)newRow[column] == JalleRio.Properties.Resources.NA)
        {
          newRow[column] = SysAdmin.All;
        }
        newRow[lowdate] = chtFamily.StatStr(statIdx, VStatItem.LowDateTimeQueried);
        if ((string)newRow[lowdate] == JalleRio.Properties.Resources.NA) //only x stats know their low/high date
        {
          newRow[lowdate] = chtFamily.StatStr(statIdx, VStatItem.LowDateTimeRetrieved);
        }
        newRow[highdate] = chtFamily.StatStr(statIdx, VStatItem.HighDateTimeQueried);
        if ((string)newRow[highdate] == JalleRio.Properties.Resources.NA)
        {
          newRow[highdate] = chtFamily.StatStr(statIdx, VStatItem.HighDateTimeRetrieved);
        }
        newRow[subgroups] = chtFamily.StatStr(statIdx, VStatItem.TotalSubgroups);
        newRow[mean] = chtFamily.StatStr(statIdx, VStatItem.Mean);

        if (chartOptions.CombinedX == 2)//spec
        {
          newRow[lcx] = chtFamily.StatStr(statIdx, VStatItem.Std_INDLS);
          newRow[ucx] = chtFamily.StatStr(statIdx, VStatItem.Std_INDUS);
        }
        else if (chartOptions.CombinedX == 3)//subgroup gate
        {
          newRow[lcx] = chtFamily.StatStr(statIdx, VStatItem.Std_SUBLG);
          newRow[ucx] = chtFamily.StatStr(statIdx, VStatItem.Std_SUBUG);
        }
        else if (chartOptions.CombinedX == 4)//individual gate
        {
          newRow[lcx] = chtFamily.StatStr(statIdx, VStatItem.Std_INDLG);
          newRow[ucx] = chtFamily.StatStr(statIdx, VStatItem.Std_INDUG);
        }
        else
        {
          newRow[lcx] = chtFamily.StatStr(statIdx, VStatItem.LCLx);
          newRow[ucx] = chtFamily.StatStr(statIdx, VStatItem.UCLx);
        }

        if (chartOptions.CombinedR == 2)//range gate
        {
          newRow[lcr] = chtFamily.StatStr(statIdx, VStatItem.Std_RNGLG);
          newRow[ucr] = chtFamily.StatStr(statIdx, VStatItem.Std_RNGUG);
        }
        else
        {
          newRow[lcr] = chtFamily.StatStr(statIdx, VStatItem.LCLr);
          newRow[ucr] = chtFamily.StatStr(statIdx, VStatItem.UCLr);
        }

        // Stored as ToArgb's decimal text, which InitCombinedControlTable parses back into a
        // colour.
        newRow["color2"] = curClr.ToArgb().ToString();

        xtraStuff.Rows.Add(newRow);

        // Each following retrieval gets the next colour from HSLColor.NextColor, starting from the
        // data line colour.
        curClr = HSLColor.NextColor(curClr, curClr, null);
      }
    }

    #endregion control

    /// <summary>
    /// Builds an empty table with one column per trace name, RowIndex as int and the rest as text,
    /// all forming the primary key, so no two rows may share the same trace values. With
    /// addDateTime, a missing DATETIME column is added hidden and also appended to the caller's
    /// traceColumns list, which later steps rely on.
    /// </summary>
    private static DataTable CreateTableShell(List<string> traceColumns, bool addDateTime)
    {
      List<DataColumn> columns = new List<DataColumn>();
      foreach (string traceName in traceColumns)
      {
        if (traceName == rowCol)
        {
          DataColumn newDC = new DataColumn(traceName, typeof(int));
          columns.Add(newDC);
        }
        else
        {
          DataColumn newDC = new DataColumn(traceName, typeof(string));
          columns.Add(newDC);
        }
      }

      if (addDateTime)
      {
        if (!columns.Select(x => x.ColumnName).Contains(dateTimeCol))
        {
          traceColumns.Add(dateTimeCol);
          DataColumn newDC = new DataColumn(dateTimeCol, typeof(string));
          newDC.Caption = JalleRio.Properties.Resources.HiddenCaption;
          columns.Add(newDC);
        }
      }
      DataTable newDT = new DataTable();
      newDT.Columns.AddRange(columns.ToArray());
      newDT.PrimaryKey = columns.ToArray();
      return newDT;
    }

    private DataTable ConvertDTCol(DataTable dt)
    {
      if (dt.Columns.Contains(dateTimeCol))
      {
        // The sort runs on the raw digit text, before conversion, so equal-length date strings
        // come out in value order; ToTable returns a new table, which is why the result must be
        // used.
        DataView dv = dt.DefaultView;
        dv.Sort = dateTimeCol + " asc";
        dt = dv.ToTable();

        int lookup = cfg.GetInt(CfgItem.DateFormatting);
        foreach (DataRow dr in dt.Rows)
        {
          // Each date string is converted by StrToDateI using the configured date-format setting.
          dr[dateTimeCol] = DRANERELStrings.StrToDateI(dr[dateTimeCol].ToString(), lookup);
        }
      }
      return dt;
    }

    /// <summary>
    /// Renumbers RowIndex 1..n in the final sorted order, replacing the source indices NewRow
    /// copied.
    /// </summary>
    private static DataTable ResetRowIndex(DataTable dt)
    {
      if (dt.Columns.Contains(rowCol))
      {
        for (int x = 0; x < dt.Rows.Count; x++)
        {
          dt.Rows[x][rowCol] = x + 1;
        }
      }
      return dt;
    }
  }
}

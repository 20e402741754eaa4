/*
 * Shows a DataTable in a read-only grid and prints, exports, searches and sorts what that grid
 * displays. One FillGrid overload binds a single table and sets headers, hidden columns, formats
 * and widths; the other binds a table with several retrievals side by side and also fills hdrGrid,
 * a header row above the data whose columns span each retrieval and are kept aligned by the scroll
 * and column-width handlers. Numbers are shaped for display in dataGrid_CellFormatting from the
 * decimal, exponent and subgroup fields, and the text, RTF, HTML, XML, tab-file and print outputs
 * read each cell's FormattedValue, so they show the numbers as displayed. Printing spreads over
 * PrintPage callbacks and carries its place in printIndex, columnIndex and statPrintIndex;
 * printIndex is reset whenever a print document is built, and printPage and drawPSAC put the other
 * two back to 0 when a run finishes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Xml;
using System.IO;
using System.Text.RegularExpressions;

using JalleRio;
using System.Reflection;

namespace SelroVo {
    public partial class HSIDataTable : UserControl {
        /// <summary>
        /// Index of the next data row printPage will draw; it carries over between the PrintPage
        /// callbacks of one print run and goes back to 0 whenever a PrintDocument is created here
        /// and when the last row of the last band has printed.
        /// </summary>
        int printIndex;
        /// <summary>
        /// Kind of table shown; it selects header text lookups, column formats, row colouring, the
        /// print title and which writer SaveAsFile uses. It is set only by the constructors, and
        /// neither FillGrid changes it.
        /// </summary>
        DataColumnType dcType = DataColumnType.Variables;
        HSICfg cfg;
        /// <summary>
        /// Display settings read by formatColumn, dataGrid_CellFormatting and formattedNumber:
        /// numDec is the decimal places for readings, numDecCost the places in currency formats,
        /// numExp the power of ten written after 'E' (0 means none), and sgSize the subgroup size
        /// that decides whether Sigma columns get one extra place. The multi-retrieval FillGrid
        /// overwrites numDec and sgSize column by column, leaving the values of the last retrieval
        /// column it visits.
        /// </summary>
        int numDec, numDecCost, numExp, sgSize;
        string printTitle = string.Empty;
        /// <summary>
        /// Page and printer settings kept after a dialog closes with OK or after PrintPage prints,
        /// and handed to the next dialog, preview or print so the user's choices persist for the
        /// life of the control.
        /// </summary>
        PageSettings savePageSettings = null;
        PrinterSettings savePrintSettings = null;
        /// <summary>
        /// State of the statistics section printed after the table: 0 means none is in progress, -1
        /// means it must begin at the top of the next page, and a positive value is the index of
        /// the next statistics item to draw.
        /// </summary>
        int statPrintIndex = 0;
        /// <summary>
        /// Statistics layout measured on the first statistics page (widest label, column width, and
        /// 1 to 3 columns) and kept so that continuation pages line up with it.
        /// </summary>
        float widthLbl = 0;
        int colWidth = 0, numCols = 0;
        /// <summary>
        /// Set when the first band of the first page cannot hold every visible column, so the table
        /// prints in column bands and any statistics go on a page of their own.
        /// </summary>
        bool multColPages = false;
        /// <summary>
        /// First column of the band being printed when printPage starts; during the call it is
        /// moved to the band's last column, and at the end to the next band's start or back to 0.
        /// </summary>
        int columnIndex = 0;
        /// <summary>
        /// Statistics list printed below or after the table; null means nothing is printed after
        /// it.
        /// </summary>
        StatisticsList slPSAC = null;
        /// <summary>
        /// Upper-cased text of the current search and the cell where that search began, which is
        /// the stopping point of the wrap-around scan in foundText; an empty searchText means no
        /// search is active.
        /// </summary>
        string searchText = string.Empty;
        int searchRow = 0, searchCol = 0;
        /// <summary>
        /// multDataCol and sendRowCol come from the multi-retrieval FillGrid and only shape the
        /// tab-separated export; multData turns true once that overload has run and switches
        /// selection, formatting, export and header-grid behaviour over to per-retrieval columns.
        /// </summary>
        int multDataCol = 0;
        bool sendRowCol = true;
        bool multData = false;
        /// <summary>
        /// Set from outside through MonitorData; when true, formatting and index lookups read the
        /// StatsIdx and MonitorRow cells of the row.
        /// </summary>
        bool monitorData = false;
        /// <summary>
        /// Re-entrancy guards: scrolling stops the two grids' scroll handlers from echoing each
        /// other, and sizing stops dataGrid_ColumnWidthChanged while the resize methods set widths
        /// themselves. sizing starts true, so width events are ignored until resizeTraceColumns
        /// first finishes.
        /// </summary>
        bool scrolling = false;
        bool sizing = true;
        /// <summary>
        /// Number of visible traceability columns (untagged, after column 0) that the "Shared
        /// Traceability" header in hdrGrid spans.
        /// </summary>
        int visibleTrCol = 0;
        HSISystem sysWide = null;
        /// <summary>
        /// The DataTable last bound by either FillGrid; sortcolumns adds its numeric sort key
        /// column to this table.
        /// </summary>
        DataTable datatable = null;
        /// <summary>
        /// Per-retrieval decimals, subgroup sizes and exponents, indexed by the retrieval number in
        /// a column name or by the row's StatsIdx cell in monitor mode; dataGrid_CellFormatting
        /// reads them when multData or monitorData is set.
        /// </summary>
        List<int> numDecs = null;
        List<int> subSizes = null;
        List<int> numExps = null;
        /// <summary>
        /// RTF colour table, loaded from cfg the first time any row colouring or export needs it
        /// and reused afterwards.
        /// </summary>
        List<RTFColors> colorList = null;
        string crlf = "\r\n";

        /// <summary>
        /// Creates the grids without data; a FillGrid overload or SetMessage must follow before
        /// anything is shown. Unlike the other constructor, this one stores numExp.
        /// </summary>
        public HSIDataTable(DataColumnType colType, HSICfg hsiCfg, int nDec, int nDecCost, int subSize, int nExp, HSISystem sys) {
            InitializeComponent();
            dcType = colType;
            cfg = hsiCfg;
            numDec = nDec;
            numDecCost = nDecCost;
            sgSize = subSize;
            sysWide = sys;
            numExp = nExp;
        }

        /// <summary>
        /// Creates the control, applies colours and fills it in one step. numExp is not set here,
        /// so it stays 0 and formattedNumber adds no exponent until SetNumExp is called; sysWide is
        /// stored only after FillGrid, which does not read it.
        /// </summary>
        public HSIDataTable(DataColumnType colType, HSICfg hsiCfg, DataTable dt, Color backColor, Color foreColor, Font font, bool altColorRows, int nDec, int nDecCost, int subSize, string hdr, HSISystem sys, Color eRC, Color oRC) {
            InitializeComponent();
            dcType = colType;
            cfg = hsiCfg;
            numDec = nDec;
            numDecCost = nDecCost;
            sgSize = subSize;
            SetFont(backColor, foreColor, font, altColorRows, eRC, oRC);
            FillGrid(dt, hdr);
            sysWide = sys;
        }

        /// <summary>
        /// The three numDec setters all write the same field. The value reaches
        /// dataGrid_CellFormatting on the next repaint and formatColumn on the next FillGrid;
        /// Format strings already placed on columns are left as they are.
        /// </summary>
        internal void SetNumDecNoData(int numDecimals) {
            numDec = numDecimals;
        }

        public void SetNumDecDashboard(int numDecimals) {
            numDec = numDecimals;
        }


        public void SetNumDec(int numDecimals) {
            numDec = numDecimals;
        }

        /// <summary>
        /// Currency decimals go into the "c" format strings that formatColumn places on columns, so
        /// a change shows only after the next FillGrid.
        /// </summary>
        public void SetNumDecCost(int numDecimals) {
            numDecCost = numDecimals;
        }

        /// <summary>
        /// Power of ten used by formattedNumber when no per-retrieval exponent is passed; 0
        /// switches the 'E' suffix off.
        /// </summary>
        public void SetNumExp(int exp) {
            numExp = exp;
        }

        /// <summary>
        /// Applies colours and font to both grids. With altColorRows, oddRowColor becomes the
        /// default row colour and evenRowColor the alternating one; the grid applies the
        /// alternating style to zero-based rows 1, 3, 5, so the first row (row 1 counted from one)
        /// gets oddRowColor. Without it both styles get backColor, and that equality is what
        /// GetTextRTF, getRTFBodyMultDataTblRTFColors and the HTML writers test to decide whether
        /// to stripe exported rows.
        /// </summary>
        public void SetFont(Color backColor, Color foreColor, Font font, bool altColorRows, Color evenRowColor, Color oddRowColor) {
            dataGrid.ForeColor = foreColor;
            dataGrid.Font = font;
            hdrGrid.ForeColor = foreColor;
            hdrGrid.Font = font;
            dataGrid.BackgroundColor = backColor;
            if (altColorRows) {
                dataGrid.DefaultCellStyle.BackColor = oddRowColor;
                dataGrid.AlternatingRowsDefaultCellStyle.BackColor = evenRowColor;
                dataGrid.AlternatingRowsDefaultCellStyle.ForeColor = foreColor;
                dataGrid.AlternatingRowsDefaultCellStyle.Font = dataGrid.Font;
                dataGrid.AlternatingRowsDefaultCellStyle.WrapMode = DataGridViewTriState.False;

                hdrGrid.DefaultCellStyle.BackColor = oddRowColor;
                hdrGrid.AlternatingRowsDefaultCellStyle.BackColor = evenRowColor;
                // In the alternating branch the header grid's alternating text uses the system
                // control-text colour rather than foreColor.
                hdrGrid.AlternatingRowsDefaultCellStyle.ForeColor = SystemColors.ControlText;
                hdrGrid.AlternatingRowsDefaultCellStyle.WrapMode = DataGridViewTriState.False;
                hdrGrid.AlternatingRowsDefaultCellStyle.Font = hdrGrid.Font;
            }
            else {
                dataGrid.DefaultCellStyle.BackColor = backColor;
                dataGrid.AlternatingRowsDefaultCellStyle.BackColor = backColor;
                dataGrid.AlternatingRowsDefaultCellStyle.ForeColor = foreColor;
                dataGrid.AlternatingRowsDefaultCellStyle.Font = dataGrid.Font;
                dataGrid.AlternatingRowsDefaultCellStyle.WrapMode = DataGridViewTriState.False;

                hdrGrid.DefaultCellStyle.BackColor = backColor;
                hdrGrid.AlternatingRowsDefaultCellStyle.BackColor = backColor;
                hdrGrid.AlternatingRowsDefaultCellStyle.ForeColor = foreColor;
                hdrGrid.AlternatingRowsDefaultCellStyle.WrapMode = DataGridViewTriState.False;
                hdrGrid.AlternatingRowsDefaultCellStyle.Font = hdrGrid.Font;
            }
        }

        /// <summary>
        /// Runs before each row is painted; rows are recoloured only when the table carries an RTF
        /// column, with R0RTF standing for the per-retrieval set in multi-data tables.
        /// </summary>
        private void dataGrid_RowPrePaint(object sender, System.Windows.Forms.DataGridViewRowPrePaintEventArgs e) {
            if ((dcType == DataColumnType.Variables || dcType == DataColumnType.Chart) && dataGrid.Columns.Contains(VDataColumn.RTF.ToString())) {
                PaintCells(e);
            }
            else if (dcType == DataColumnType.MultData && dataGrid.Columns.Contains("R0" + VDataColumn.RTF.ToString())) {
                PaintCells(e);
            }
        }

        /// <summary>
        /// Colours a row from its RTF value. For Variables and Chart tables the whole row takes the
        /// colour of its RTF column, with a text colour from DeterminForeColorForVisibility chosen
        /// against that background. Otherwise the columns R0RTF, R1RTF and so on must appear left
        /// to right in that order, and each colours only the earlier cells whose names contain that
        /// retrieval's DATA, XBar, Range or MRange prefix, leaving traceability cells in their
        /// normal style.
        /// </summary>
        public void PaintCells(System.Windows.Forms.DataGridViewRowPrePaintEventArgs e) {
            if (colorList == null) {
                colorList = RTFColors.GetRTFColorList(cfg);
            }
            if (dcType == DataColumnType.Variables || dcType == DataColumnType.Chart) {
                int colIndex = -1;
                // The scan runs from the right and stops at index 1, so column 0 is never taken as
                // the RTF column; colIndex left at -1 means the row keeps its style.
                for (int i = dataGrid.Columns.Count - 1; i > 0; i--) {
                    if (dataGrid.Columns[i].Name == VDataColumn.RTF.ToString()) {
                        colIndex = i;
                        break;
                    }
                }
                if (colIndex != -1) {
                    int rtfIndex = Convert.ToInt32(dataGrid.Rows[e.RowIndex].Cells[colIndex].Value);
                    Color color = RTFColors.GetColorForRTFValue(rtfIndex, colorList);

                    dataGrid.Rows[e.RowIndex].DefaultCellStyle.BackColor = color;
                    dataGrid.Rows[e.RowIndex].DefaultCellStyle.ForeColor = RTFColors.DeterminForeColorForVisibility(color, dataGrid.ForeColor);
                }
            }
            else {
                int i = 0;
                // i counts retrievals, and the name searched for advances only after R{i}RTF is
                // found. For example, with R0RTF at column 9 and R1RTF at column 19, column 9
                // colours the R0 cells among columns 0 to 8 and column 19 colours the R1 cells
                // among columns 0 to 18.
                string colName = string.Concat("R", i.ToString(), VDataColumn.RTF.ToString());
                for (int j = 0; j < dataGrid.Columns.Count; j++) {
                    if (dataGrid.Columns[j].Name == colName) {
                        int rtfIndex;
                        // A value that does not parse as an integer, such as an empty cell, leaves
                        // that retrieval's cells uncoloured, but the scan still moves on to the
                        // next retrieval.
                        if (int.TryParse(dataGrid.Rows[e.RowIndex].Cells[j].Value.ToString(), out rtfIndex)) {

                            Color color = RTFColors.GetColorForRTFValue(rtfIndex, colorList);
                            string dataName = string.Concat("R", i.ToString(), "DATA");
                            string xbarName = string.Concat("R", i.ToString(), "XBar");
                            string rangeName = string.Concat("R", i.ToString(), "Range");
                            string mRangeName = string.Concat("R", i.ToString(), "MRange");

                            for (int k = 0; k < j; k++) {
                                string tmp = dataGrid.Rows[e.RowIndex].Cells[k].OwningColumn.Name;
                                if (tmp.Contains(dataName) || tmp.Contains(xbarName) || tmp.Contains(rangeName) || tmp.Contains(mRangeName)) {
                                    dataGrid.Rows[e.RowIndex].Cells[k].Style.BackColor = color;
                                    dataGrid.Rows[e.RowIndex].Cells[k].Style.ForeColor = RTFColors.DeterminForeColorForVisibility(color, dataGrid.ForeColor);
                                }
                            }
                        }
                        i++;
                        colName = string.Concat("R", i.ToString(), VDataColumn.RTF.ToString());
                    }
                }
            }
        }

        /// <summary>
        /// Binds a single-retrieval table. Key columns are renamed to their expected spelling, the
        /// table is bound so the grid generates one column per DataColumn, internal columns are
        /// hidden, and every other column gets a header from HSIStrings (or hdr, or its own name),
        /// a format and a width fitted to its contents. Columns whose header resolves to empty text
        /// are removed from the DataTable itself, so the caller's table changes too.
        /// </summary>
        public void FillGrid(DataTable dt, string hdr) {
            if ((dcType == DataColumnType.Variables || dcType == DataColumnType.VarsMonitor) || dcType == DataColumnType.Chart) {
                checkUCColumn(dt, VDataColumn.RowTitle.ToString());
                checkUCColumn(dt, VDataColumn.SubgroupName.ToString());
                checkUCColumn(dt, VDataColumn.PARTNO.ToString());
                checkUCColumn(dt, VDataColumn.PartDesc.ToString());
            }
            else if (dcType == DataColumnType.Attributes || dcType == DataColumnType.AttrsMonitor) {
                checkUCColumn(dt, DDataColumn.RowTitle.ToString());
                checkUCColumn(dt, DDataColumn.SupplierName.ToString());
            }

            // Layout is suspended while columns are regenerated and sized, so the grid lays out
            // once at ResumeLayout.
            dataGrid.SuspendLayout();
            // Clearing first drops the columns of any earlier binding, so setting DataSource
            // regenerates the full set from dt.
            dataGrid.Columns.Clear();
            dataGrid.DataSource = dt;
            datatable = dt;

            List<string> removeColumnNames = new List<string>();
            foreach (DataColumn dc in dt.Columns) {
                // Columns with these captions stay bound but are hidden further down: RTF values
                // feed row colouring, and StatsIdx and MonitorRow feed the monitor lookups.
                if (dc.Caption == JalleRio.Properties.Resources.HiddenCaption || dc.Caption == "RTF" || dc.Caption == "StatsIdx" || dc.Caption == "MonitorRow") {
                    removeColumnNames.Add(dc.ColumnName);
                }
                else {
                    // Programmatic mode stops the grid from sorting on its own; a header click
                    // goes to dataGrid_ColumnHeaderMouseClick, which sorts the DataView. The
                    // indexer relies on the generated grid column carrying the DataColumn's name.
                    dataGrid.Columns[dc.ColumnName].SortMode = DataGridViewColumnSortMode.Programmatic;
                }
            }

            List<string> removeColumnsNoCaption = new List<string>();
            foreach (DataGridViewColumn dgvc in dataGrid.Columns) {
                // A non-empty hdr replaces the header of the Group or Supplier column; full
                // statistics tables show raw column names, and all other tables take header text
                // from HSIStrings.DataColumnHeader.
                if (hdr.Length > 0 && (dgvc.Name == DDetailColumn.Group.ToString() || dgvc.Name == DDetailColumn.Supplier.ToString())) {
                    dgvc.HeaderText = hdr;
                }
                else if (dcType == DataColumnType.FullControlLimits || dcType == DataColumnType.FullCapability) {
                    dgvc.HeaderText = dgvc.Name;
                }
                else {
                    dgvc.HeaderText = HSIStrings.DataColumnHeader(dgvc.Name, dcType, cfg);
                }

                if (removeColumnNames.Contains(dgvc.Name)) {
                    continue;
                }

                // An empty header marks a column that should not appear. Its name is only
                // collected here, because removing it from dt inside this foreach would change the
                // grid column collection being enumerated.
                if (dgvc.HeaderText.Length == 0) {
                    if (dgvc.Name.Length > 0) {
                        removeColumnsNoCaption.Add(dgvc.Name);
                    }
                }
                else {
                    formatColumn(dgvc);
                    // The width fits the widest cell and the header; a row-title column whose
                    // contents need 800 ends up 500 wide, so one long title cannot take the whole
                    // view.
                    int w = dgvc.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, false);
                    if (dgvc.Name == VDataColumn.RowTitle.ToString() || dgvc.Name == DDataColumn.RowTitle.ToString()) {
                        if (w > 500) {
                            w = 500;
                        }
                    }
                    dgvc.Width = w;
                }
            }

            // Removing the DataColumn from the bound table also removes its generated grid column.
            if (removeColumnsNoCaption.Count > 0) {
                foreach (string dc in removeColumnsNoCaption) {
                    dt.Columns.Remove(dc);
                }
            }

            if (removeColumnNames.Count > 0) {
                foreach (string dc in removeColumnNames) {
                    dataGrid.Columns[dc].Visible = false;
                }
            }

            // When RowIndex, or else SharedTraceability, is the first column it is frozen so it
            // stays in view during horizontal scrolling; at any other position it is left
            // unfrozen.
            string shrCol = VDataColumn.RowIndex.ToString();
            if (dataGrid.Columns.Contains(shrCol) && dataGrid.Columns[shrCol].Index == 0) {
                dataGrid.Columns[shrCol].Frozen = true;
            }
            else {
                shrCol = DDataColumn.SharedTraceability.ToString();
                if (dataGrid.Columns.Contains(shrCol) && dataGrid.Columns[shrCol].Index == 0) {
                    dataGrid.Columns[shrCol].Frozen = true;
                }
            }

            // sizeRows must run after binding, because it measures the first row.
            sizeRows();
            dataGrid.ResumeLayout();
        }

        /// <summary>
        /// Binds a table that puts several retrievals side by side. Columns before traceCol are
        /// shared traceability; later names carry a retrieval number after 'R', as in R2DATA1, and
        /// that number indexes keys, nDec, subSize and nExps. The method sets headers and tags,
        /// hides RTF and hidden-caption columns, then builds hdrGrid above the data: a blank column
        /// over column 0, "Shared Traceability" over the traceability columns, and one column per
        /// shown retrieval titled with its key.
        /// </summary>
        public void FillGrid(DataTable dt, bool showdatetime, int traceCol, int dataCol, List<string> keys, List<int> nDec, List<int> subSize, List<int> nExps,
                bool sendRow) {
            dataGrid.SuspendLayout();
            numDecs = nDec;
            subSizes = subSize;
            numExps = nExps;

            dataGrid.Columns.Clear();

            // DoubleBuffered is protected on DataGridView, so it is set through reflection to
            // reduce flicker when the wide grid repaints.
            typeof(DataGridView).InvokeMember(
              "DoubleBuffered",
              BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.SetProperty,
              null,
              dataGrid,
              new object[] { true });

            // Each column the binding generates gets FillWeight 10 instead of the default 100;
            // DataGridView caps the sum of FillWeight values at 65535, which at 100 each limits a
            // grid to 655 columns. The handler has to be attached before DataSource is set in
            // order to see the generated columns.
            dataGrid.ColumnAdded += (sender, e) => {
                e.Column.FillWeight = 10f;
            };

            dataGrid.DataSource = dt;
            datatable = dt;
            // Kept for rowStrSPCMult: a multDataCol above 1 prefixes numeric column headers with
            // the retrieval key, and sendRowCol false drops RowIndex from the export.
            multDataCol = dataCol;
            sendRowCol = sendRow;

            multData = true;
            // Cell selection lets a click pick a retrieval as well as a row; NoRowSelected,
            // CurrentRowIndex and RowKeys read SelectedCells and the current column while multData
            // is set.
            dataGrid.SelectionMode = DataGridViewSelectionMode.CellSelect;

            List<string> removeColumnNames = new List<string>();

            string dSplit = VDataColumn.RTF.ToString();
            foreach (DataColumn dc in dt.Columns) {
                // Captions ending in RTF, such as R0RTF and R1RTF, hold row-colour values, so
                // those columns stay bound but are hidden.
                if (dc.Caption == JalleRio.Properties.Resources.HiddenCaption || dc.Caption.EndsWith(dSplit)) {
                    removeColumnNames.Add(dc.ColumnName);
                }
                else {
                    dataGrid.Columns[dc.ColumnName].SortMode = DataGridViewColumnSortMode.Programmatic;
                }
            }

            foreach (DataGridViewColumn dgvc in dataGrid.Columns) {
                if (removeColumnNames.Contains(dgvc.Name)) {
                    continue;
                }

                if (dgvc.Index < traceCol) {
                    dgvc.HeaderText = HSIStrings.DataColumnHeader(dgvc.Name, DataColumnType.Variables, cfg);
                }
                else {
                    // Drops the leading 'R' and then peels digits, so "R12XBar" gives colIndex
                    // "12" and c "XBar". The Length > 1 test leaves at least one character, so a
                    // name such as "R7" keeps "7" as its field part.
                    string c = dgvc.Name.Substring(1);
                    string colIndex = string.Empty;
                    while (c.Length > 1 && "0123456789".Contains(c[0].ToString())) {
                        colIndex += c[0].ToString();
                        c = c.Substring(1);
                    }
                    // The header comes from the field part alone, so every retrieval's XBar column
                    // shows the same header text and hdrGrid names the retrieval above it.
                    dgvc.HeaderText = HSIStrings.DataColumnHeader(c, DataColumnType.Variables, cfg);
                    int cIndex;
                    // When the number is in range, the column's Tag becomes that retrieval's key.
                    // A non-null Tag is how later code tells data columns from traceability ones:
                    // the trace-column count, dataGrid_ColumnWidthChanged, InnerXML part grouping
                    // and the tab export headers all test it.
                    if (int.TryParse(colIndex, out cIndex)) {
                        if (cIndex >= 0 && cIndex < nDec.Count) {
                            numDec = nDec[cIndex];
                        }
                        if (cIndex >= 0 && cIndex < subSize.Count) {
                            sgSize = subSize[cIndex];
                        }
                        if (cIndex >= 0 && cIndex < keys.Count) {
                            dgvc.Tag = keys[cIndex];
                        }
                    }
                    // With multData set, formatColumn assigns no Format, so these values are
                    // formatted in dataGrid_CellFormatting from the per-retrieval lists instead.
                    formatColumn(dgvc);
                }
                dgvc.Width = dgvc.GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, false);
            }

            if (removeColumnNames.Count > 0) {
                foreach (string dc in removeColumnNames) {
                    dataGrid.Columns[dc].Visible = false;
                }
            }

            string shrCol = VDataColumn.RowIndex.ToString();
            if (dataGrid.Columns.Contains(shrCol) && dataGrid.Columns[shrCol].Index == 0) {
                dataGrid.Columns[shrCol].Frozen = true;
            }

            hdrGrid.Visible = true;
            hdrGrid.Columns.Clear();

            // Header column 0 sits over dataGrid column 0 and copies its frozen state, so both
            // grids keep the same frozen part when scrolled.
            hdrGrid.Columns.Add("row", string.Empty);
            hdrGrid.Columns[0].Frozen = dataGrid.Columns[0].Frozen;
            visibleTrCol = 0;
            // Counts visible untagged columns after column 0, and one is subtracted when
            // showdatetime is false; for example RowIndex plus three visible traceability columns
            // gives 3, or 2 without showdatetime.
            foreach (DataGridViewColumn dgvc in dataGrid.Columns) {
                if (dgvc.Tag == null && dgvc.Visible && dgvc.Index > 0) {
                    visibleTrCol++;
                }
            }
            if (!showdatetime) {
                visibleTrCol--;
            }
            // With no traceability columns left, no trace header is added and hdrGrid holds only
            // the blank column and the retrieval columns.
            if (visibleTrCol > 0) {
                hdrGrid.Columns.Add("trace", "Shared Traceability");
                resizeTraceColumns(false);
            }

            int hdrGridIndex = 0;
            // A retrieval gets a header only if its R{i}DATA1 column is shown. hdrGridIndex counts
            // the headers added, and resizeDataColumns reads column hdrGridIndex + 2, the 2
            // skipping the blank and trace columns; widths are matched only when showdatetime is
            // true.
            for (int i = 0; i < keys.Count; i++) {
                if (!removeColumnNames.Contains(string.Format("R{0}DATA1", i))) {
                    hdrGrid.Columns.Add("R" + i.ToString(), keys[i]);
                    if (showdatetime) {
                        resizeDataColumns(hdrGridIndex, i, false);
                    }
                    ++hdrGridIndex;
                }
            }
            // hdrGrid columns are headers only, so clicking them must not sort.
            foreach (DataGridViewColumn dgvc in hdrGrid.Columns) {
                dgvc.SortMode = DataGridViewColumnSortMode.NotSortable;
            }

            // Docking lays controls out from the back of the z-order forward, so bringing the Fill
            // grid to the front lets hdrGrid take its Top strip first and dataGrid fill the space
            // below it.
            dataGrid.BringToFront();
            sizeRows();
            dataGrid.ResumeLayout();
        }

        /// <summary>
        /// Takes the preferred height of the first row and makes it the fixed template height with
        /// auto-sizing off, so rows are not measured one by one; in multi-data mode hdrGrid uses
        /// the same height. An empty grid is left as it is.
        /// </summary>
        private void sizeRows() {
            if (dataGrid.Rows.Count > 0) {
                int defaultRowHeight = dataGrid.Rows[0].GetPreferredHeight(0, DataGridViewAutoSizeRowMode.AllCells, false);
                dataGrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
                dataGrid.RowTemplate.Height = defaultRowHeight;
                if (multData) {
                    hdrGrid.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.None;
                    hdrGrid.RowTemplate.Height = defaultRowHeight;
                }
            }
        }

        /// <summary>
        /// Matches the width of retrieval header hdrGridIndex + 2 to the data columns of retrieval
        /// colNameIndex. The columns counted are visible ones named "R{n}" followed by a non-digit,
        /// so for n = 1 "R1DATA1" counts and "R10DATA1" does not. If those columns together are at
        /// least as wide as the header text needs, or dataResize is set, the header takes their
        /// total; otherwise the header keeps its needed width and the columns are widened to fill
        /// it.
        /// </summary>
        private void resizeDataColumns(int hdrGridIndex, int colNameIndex, bool dataResize) {
            int trcolWidth = hdrGrid.Columns[hdrGridIndex + 2].GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, false);
            int colsWidth = 0;
            int colcount = 0;
            int colIdx = -1;
            string dataName = string.Concat("R", colNameIndex.ToString());
            foreach (DataGridViewColumn c in dataGrid.Columns) {
                if (c.Visible && c.Name.StartsWith(dataName) && c.Name.Length > dataName.Length && !"0123456789".Contains(c.Name[dataName.Length].ToString())) {
                    if (colsWidth == 0) {
                        colIdx = c.Index;
                    }
                    ++colcount;
                    colsWidth += c.Width;
                }
            }
            // The first call stores how many columns the retrieval spans; GetText, GetTextRTF,
            // AppendWord and HtmlBody read it as the span (tabs or colspan) of this header. Later
            // calls leave the stored count alone even if column visibility changes.
            if (hdrGrid.Columns[hdrGridIndex + 2].Tag == null) {
                hdrGrid.Columns[hdrGridIndex + 2].Tag = colcount;
            }

            // The non-short-circuit | evaluates both operands, which for these two bools gives the
            // same result as ||.
            if (colsWidth >= trcolWidth | dataResize) {
                hdrGrid.Columns[hdrGridIndex + 2].Width = colsWidth;
            }
            else {
                hdrGrid.Columns[hdrGridIndex + 2].Width = trcolWidth;
                if (colcount == 1) {
                    dataGrid.Columns[colIdx].Width = trcolWidth;
                }
                else {
                    // The shortfall is split evenly and the last column also takes the remainder:
                    // a header needing 130 over four columns totalling 100 gives each 7 more and
                    // the last 2 more again, 100 + 28 + 2 = 130. The walk assumes the counted
                    // columns are contiguous from colIdx.
                    int colAddedWidth = (trcolWidth - colsWidth) / colcount;
                    int remainder = (trcolWidth - colsWidth) % colcount;
                    for (int j = colIdx; j < colIdx + colcount; j++) {
                        dataGrid.Columns[j].Width += colAddedWidth;
                        if (remainder != 0 && j == (colIdx + colcount) - 1) {
                            dataGrid.Columns[j].Width += remainder;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Matches hdrGrid's blank and trace headers to the data grid: column 0 copies dataGrid
        /// column 0, and the trace header spans dataGrid columns 1 to visibleTrCol. As in
        /// resizeDataColumns, the header follows the data width when that is wide enough or
        /// dataResize is set, and otherwise the traceability columns are widened to the header's
        /// needed width. sizing is held true throughout so the widths set here do not re-enter
        /// dataGrid_ColumnWidthChanged.
        /// </summary>
        private void resizeTraceColumns(bool dataResize) {
            sizing = true;
            hdrGrid.Columns[0].Width = dataGrid.Columns[0].Width;
            int trcolWidth = hdrGrid.Columns[1].GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, false);
            int colsWidth = 0;
            for (int i = 0; i < visibleTrCol; i++) {
                if (dataGrid.Columns.Count > i + 1 && dataGrid.Columns[i + 1].Visible) {
                    colsWidth += dataGrid.Columns[i + 1].Width;
                }
            }
            // The first call stores the span of the trace header for the exported header rows and
            // HTML colspan.
            if (hdrGrid.Columns[1].Tag == null) {
                hdrGrid.Columns[1].Tag = visibleTrCol;
            }

            if (colsWidth >= trcolWidth | dataResize) {
                hdrGrid.Columns[1].Width = colsWidth;
            }
            else {
                hdrGrid.Columns[1].Width = trcolWidth;
                if (visibleTrCol == 1) {
                    dataGrid.Columns[1].Width = trcolWidth;
                }
                else {
                    // Columns 1..n-1 each grow by an even share of the shortfall. The last trace
                    // column is then given whatever remains (its share plus the remainder), so
                    // that the header and the data columns end up the same total width.
                    int colAddedWidth = (trcolWidth - colsWidth) / visibleTrCol;
                    int lastColWidth = 0;
                    for (int i = 1; i < visibleTrCol; i++) {
                        dataGrid.Columns[i].Width += colAddedWidth;
                        lastColWidth += dataGrid.Columns[i].Width;
                    }
                    // For example three columns of 40, 50 and 60 (150) under a header needing 180:
                    // each share is 10, columns 1 and 2 become 50 and 60 for a sum of 110, and
                    // column 3 becomes 180 - 110 = 70.
                    dataGrid.Columns[visibleTrCol].Width = trcolWidth - lastColWidth;
                }
            }
            sizing = false;
        }

        /// <summary>
        /// Gives a column exactly the spelling colName, caption included. DataColumnCollection
        /// lookups by name fall back to a case-insensitive match, so a column spelled ROWTITLE or
        /// RowTitle is found through the upper-case form and renamed; a table without the column is
        /// left unchanged.
        /// </summary>
        static private void checkUCColumn(DataTable dt, string colName) {
            if (dt.Columns.Contains(colName.ToUpper())) {
                dt.Columns[colName.ToUpper()].Caption = colName;
                dt.Columns[colName.ToUpper()].ColumnName = colName;
            }
        }

        /// <summary>
        /// Places a display Format on attribute and detail columns; variable, monitor and
        /// multi-data columns get none because dataGrid_CellFormatting formats them. dec starts as
        /// "0", a whole number, which count columns keep; "c" plus numDecCost gives currency, and
        /// "0.00'%" prints two decimals with a literal percent sign, so 12.5 shows as 12.50% with
        /// no scaling by 100. With numDec 3, the per-unit columns get "0.000".
        /// </summary>
        private void formatColumn(DataGridViewColumn col) {
            Boolean frmt = false;
            string dec = "0";
            if ((dcType == DataColumnType.Variables || dcType == DataColumnType.VarsMonitor) || multData) {
                frmt = false;
            }
            else if (dcType == DataColumnType.Attributes || dcType == DataColumnType.AttrsMonitor) {
                // Prefixes are the enum names minus their last character, so numbered copies of
                // the Count, Defect and OutOfControl columns match as well as the base column.
                if (col.Name.StartsWith(DDataColumn.Count.ToString().Substring(0, DDataColumn.Count.ToString().Length - 1))) {
                    // format count columns
                    frmt = true;
                }
                else if (col.Name.StartsWith(DDataColumn.Defect.ToString().Substring(0, DDataColumn.Defect.ToString().Length - 1))) {
                    // defect column uses string
                    frmt = false;
                }
                else if (col.Name.StartsWith(DDataColumn.OutOfControl.ToString().Substring(0, DDataColumn.OutOfControl.ToString().Length - 1))) {
                    // OOC Flags column uses string
                }
                else {
                    // Any other name must be a DDataColumn member, since Enum.Parse throws
                    // ArgumentException for names it does not know; members not listed keep no
                    // Format.
                    switch ((DDataColumn)Enum.Parse(typeof(DDataColumn), col.Name)) {
                        case DDataColumn.DefectsPerSet:
                        case DDataColumn.StdDefPerSet:
                        case DDataColumn.CostPerPart:
                            frmt = true;
                            // With numDecCost 0 the bare "c" format uses the current culture's
                            // default number of currency decimals.
                            dec = "c" + (numDecCost > 0 ? numDecCost.ToString() : string.Empty);
                            break;
                        case DDataColumn.DefectsPerUnit:
                        case DDataColumn.StdDefPerUnit:
                            frmt = true;
                            dec += (numDec > 0 ? "." + new string('0', numDec) : string.Empty);
                            break;
                        case DDataColumn.PercentNG:
                            frmt = true;
                            dec += ".00'%";
                            break;
                        case DDataColumn.VarSetZeroOOC:
                        case DDataColumn.VarSetFailOOC:
                        case DDataColumn.TestResult:
                        case DDataColumn.TestStatus:
                        case DDataColumn.TestFlags:
                            frmt = true;
                            break;
                    }
                }
            }
            else if (dcType == DataColumnType.CpkControlDetail || dcType == DataColumnType.DPUDetail || dcType == DataColumnType.ParetoDetail) {
                // Detail tables likewise require every formatted column name to be a DDetailColumn
                // member; Sigma is listed with no Format and keeps the grid's default text.
                switch ((DDetailColumn)Enum.Parse(typeof(DDetailColumn), col.Name)) {
                    case DDetailColumn.SUMDEFECTS:
                    case DDetailColumn.NCU:
                    case DDetailColumn.NUMOPP:
                    case DDetailColumn.SSIZE:
                    case DDetailColumn.Dpm:
                    case DDetailColumn.Ppm:
                        frmt = true;
                        break;
                    case DDetailColumn.NCUCOST:
                    case DDetailColumn.DefectCost:
                        frmt = true;
                        dec = "c" + (numDecCost > 0 ? numDecCost.ToString() : string.Empty);
                        break;
                    case DDetailColumn.PctOfAllDefects:
                    case DDetailColumn.PctOfAllUnits:
                    case DDetailColumn.PctOfTotalDefectCost:
                    case DDetailColumn.PctOfTotalCost:
                    case DDetailColumn.PctOfTotalNCU:
                    case DDetailColumn.Yield:
                    case DDetailColumn.PctOfTotalNCUCost:
                    case DDetailColumn.OeeAvail:
                    case DDetailColumn.OeePerf:
                    case DDetailColumn.OeeQual:
                    case DDetailColumn.Oee:
                        frmt = true;
                        dec += ".00'%";
                        break;
                    case DDetailColumn.Sigma:
                        break;
                }
            }
            if (frmt) {
                col.DefaultCellStyle.Format = dec;
            }
        }

        /// <summary>
        /// Replaces the table with one text cell. Virtual mode is turned off and the binding
        /// dropped first because rows cannot be added to a bound grid; the grid is then cut to a
        /// single unnamed column, or one is created, and that column is sized to the message.
        /// </summary>
        public void SetMessage(string message) {
            dataGrid.VirtualMode = false;
            dataGrid.DataSource = null;
            dataGrid.Rows.Clear();

            if (dataGrid.Columns.Count == 0) {
                dataGrid.Columns.Add(string.Empty, string.Empty);
            }
            else {
                dataGrid.ColumnCount = 1;
                dataGrid.Columns[0].Name = string.Empty;
            }
            string[] vals = { message };
            dataGrid.Rows.Add(vals);
            dataGrid.Columns[0].Width = dataGrid.Columns[0].GetPreferredWidth(DataGridViewAutoSizeColumnMode.AllCells, false);
        }

        #region printing
        /// <summary>
        /// Shows page setup over the saved settings and keeps the result only on OK. The
        /// PrintDocument is there so the dialog has a document to work against; Margins are in
        /// hundredths of an inch, so the minimum margin is a quarter inch.
        /// </summary>
        internal void PageSetup() {
            PageSetupDialog pd = new PageSetupDialog();
            PrintDocument doc = new PrintDocument();
            doc.PrintPage += new PrintPageEventHandler(printPage);
            printIndex = 0;
            pd.Document = doc;
            pd.MinMargins = new Margins(25, 25, 25, 25);
            if (savePageSettings != null) {
                pd.PageSettings = savePageSettings;
            }
            if (savePrintSettings != null) {
                pd.PrinterSettings = savePrintSettings;
            }
            if (pd.ShowDialog() == DialogResult.OK) {
                savePageSettings = pd.PageSettings;
                savePrintSettings = pd.PrinterSettings;
            }
        }

        /// <summary>
        /// Lets the user pick a printer; the choice is kept only on OK and used by later PrintPage
        /// and PrintPreview calls.
        /// </summary>
        internal void PrinterSetup() {
            PrintDocument doc;
            PrintDialog pd = setPrintDialog(out doc);

            if (savePrintSettings != null) {
                pd.PrinterSettings = savePrintSettings;
            }
            if (pd.ShowDialog() == DialogResult.OK) {
                savePrintSettings = pd.PrinterSettings;
            }
        }

        /// <summary>
        /// The printer settings kept from the last dialog or print, or null before any.
        /// </summary>
        internal PrinterSettings PrinterSettings {
            get { return savePrintSettings; }
        }

        /// <summary>
        /// Prints the table. With printerSettings given, no dialog is shown (the || short-circuits
        /// past ShowDialog), and those settings with their default page settings are used and
        /// saved; otherwise the saved settings seed the print dialog. Returns true when printing
        /// was started and false when the dialog was cancelled.
        /// </summary>
        internal Boolean PrintPage(PrinterSettings printerSettings = null) {
            PrintDocument doc;
            PrintDialog pd = setPrintDialog(out doc);

            if (printerSettings != null) {
                doc.PrinterSettings = printerSettings;
                pd.PrinterSettings = printerSettings;
                doc.DefaultPageSettings = printerSettings.DefaultPageSettings;
            }
            else {
                if (savePageSettings != null) {
                    doc.DefaultPageSettings = savePageSettings;
                }
                if (savePrintSettings != null) {
                    pd.PrinterSettings = savePrintSettings;
                }
            }

            if (printerSettings != null || pd.ShowDialog() == DialogResult.OK) {
                savePrintSettings = pd.PrinterSettings;
                savePageSettings = doc.DefaultPageSettings;
                // The printer chosen in the dialog is copied back to the document before Print,
                // which then raises printPage once per page.
                doc.PrinterSettings = savePrintSettings;
                doc.Print();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Shows a maximised preview; the preview runs printPage page by page just as printing
        /// does, starting from printIndex 0.
        /// </summary>
        internal void PrintPreview() {
            PrintPreviewDialog pd = new PrintPreviewDialog();
            PrintDocument doc = new PrintDocument();
            doc.PrintPage += new PrintPageEventHandler(printPage);
            printIndex = 0;

            if (savePageSettings != null) {
                doc.DefaultPageSettings = savePageSettings;
            }
            if (savePrintSettings != null) {
                doc.PrinterSettings = savePrintSettings;
            }
            pd.Document = doc;
            pd.WindowState = FormWindowState.Maximized;
            pd.ShowDialog();
        }

        /// <summary>
        /// Creates a print dialog bound to a new document whose pages come from printPage, with
        /// current-page and page-range options enabled; printIndex is reset here so each print
        /// starts at row 0.
        /// </summary>
        private PrintDialog setPrintDialog(out PrintDocument printDoc) {
            PrintDialog pd = new PrintDialog();
            printDoc = new PrintDocument();
            printDoc.PrintPage += new PrintPageEventHandler(printPage);
            printIndex = 0;
            pd.AllowCurrentPage = true;
            pd.AllowSomePages = true;
            pd.Document = printDoc;
            return pd;
        }

        /// <summary>
        /// Draws one page. The table prints in bands of columns that fit the margin width, and each
        /// band prints the same run of rows before the next band does, so with two bands the pages
        /// go rows 1-50 of band A, rows 1-50 of band B, rows 51-100 of band A, and so on. Progress
        /// is kept in printIndex, columnIndex and multColPages between calls, and the statistics
        /// list follows the table, either below it on the last page or on pages of its own.
        /// </summary>
        private void printPage(object sender, PrintPageEventArgs ev) {
            // A non-zero statPrintIndex means the table is done and statistics are still pending,
            // so the whole page goes to them.
            if (statPrintIndex != 0) {
                drawPSAC(ev.MarginBounds.Top, ev);
                return;
            }
            // saveIndex remembers the page's first row so that the next band can reprint the same
            // rows.
            int printLine = 0, saveIndex = printIndex;
            float linesPerPage;
            float y = 0.0F;
            float left = ev.MarginBounds.Left;
            float top = ev.MarginBounds.Top;
            float width = ev.MarginBounds.Width;
            string outputLine = null;
            Font font = dataGrid.Font;
            System.Drawing.Brush brush = new SolidBrush(dataGrid.ForeColor);
            float height = font.GetHeight(ev.Graphics);
            // Lines that fit between the margins at the font's line height; a margin height of 900
            // and a line height of 15 give 60.
            linesPerPage = ev.MarginBounds.Height / height;

            int startColumn = columnIndex;
            int endColumn = columnIndex;
            int widthSum = 0;
            List<int> tabs = new List<int>();
            // Builds the band: visible columns are added while their running width stays below the
            // margin width. With margins 700 wide and columns 200, 300 and 250 the sums are 200,
            // 500 and 750, so the band holds the first two. If even the first column is too wide,
            // endColumn stays at startColumn and that column prints alone, cut down by the
            // truncation below.
            for (int colIndex = startColumn; colIndex < dataGrid.Columns.Count; colIndex++) {
                if (!dataGrid.Columns[colIndex].Visible) {
                    continue;
                }
                widthSum += dataGrid.Columns[colIndex].Width;
                if (widthSum < ev.MarginBounds.Width) {
                    endColumn = colIndex;
                    tabs.Add(dataGrid.Columns[colIndex].Width);
                }
                else {
                    // Only the first band of the first page can switch multi-band printing on.
                    if (printIndex == 0 && columnIndex == 0) {
                        multColPages = true;
                    }
                    break;
                }
            }
            columnIndex = endColumn;

            // Tab stops at the column widths place each tab-separated value under its own column.
            StringFormat tabStops = new StringFormat();
            if (tabs.Count > 0) {
                float[] widths = new float[tabs.Count];
                for (int i = 0; i < tabs.Count; i++) {
                    widths[i] = Convert.ToSingle(tabs[i]);
                }
                tabStops.SetTabStops(0, widths);
            }

            // The first page of the first band carries the title, the print time and a blank line;
            // the first page of each later band skips the same three lines so its rows line up
            // with the first band's.
            if (printIndex == 0) {
                if (startColumn == 0) {
                    if (dcType == DataColumnType.FullControlLimits || dcType == DataColumnType.FullCapability) {
                        outputLine = ChartStr.StatisticsTable;
                    }
                    else if (dcType == DataColumnType.CpkControlDetail) {
                        outputLine = JalleRio.ChartStr.ControlDetail;
                    }
                    else if (dcType == DataColumnType.ParetoDetail) {
                        outputLine = JalleRio.ChartStr.ParetoDetail;
                    }
                    else if (dcType == DataColumnType.DPUDetail) {
                        outputLine = JalleRio.ChartStr.DPUDetail;
                    }
                    else if (dcType == DataColumnType.MultData) {
                        outputLine = JalleRio.ChartStr.MultDataTable;
                    }
                    else {
                        outputLine = ChartStr.DataTable;
                    }

                    y = top + (printLine * height);
                    ev.Graphics.DrawString(outputLine, font, brush, left, y, tabStops);
                    ++printLine;

                    outputLine = DateTime.Now.ToShortDateString() + " " + DateTime.Now.ToShortTimeString();
                    y = top + (printLine * height);
                    ev.Graphics.DrawString(outputLine, font, brush, left, y, tabStops);
                    ++printLine;
                    ++printLine;
                }
                else {
                    ++printLine;
                    ++printLine;
                    ++printLine;
                }
            }

            outputLine = string.Empty;
            for (int colIndex = startColumn; colIndex <= columnIndex; colIndex++) {
                if (dataGrid.Columns[colIndex].Visible) {
                    if (colIndex > startColumn) {
                        outputLine += "\t";
                    }
                    string headText = dataGrid.Columns[colIndex].HeaderText;
                    // Header text is shortened one character at a time until it fits the column
                    // width, keeping at least one character.
                    while (headText.Length > 1 && ev.Graphics.MeasureString(headText, font).Width > dataGrid.Columns[colIndex].Width) {
                        headText = headText.Substring(0, headText.Length - 1);
                    }
                    outputLine += headText;
                }
            }
            y = top + (printLine * height);
            ev.Graphics.DrawString(outputLine, font, brush, left, y, tabStops);
            ++printLine;

            float threeDotwidth = ev.Graphics.MeasureString("...", font).Width;
            while (printLine < linesPerPage && printIndex < dataGrid.Rows.Count) {
                outputLine = string.Empty;
                for (int colIndex = startColumn; colIndex <= columnIndex; colIndex++) {
                    if (!dataGrid.Columns[colIndex].Visible) {
                        continue;
                    }
                    if (colIndex > startColumn) {
                        outputLine += "\t";
                    }
                    // Line breaks inside a cell become spaces so each row stays on one printed
                    // line. A cell too wide for its column is shortened until it fits together
                    // with room for "...", which is then appended; a cell that fits is printed
                    // unchanged.
                    string cellText = dataGrid.Rows[printIndex].Cells[colIndex].FormattedValue.ToString();
                    cellText = cellText.Replace("\n", " ");
                    cellText = cellText.Replace("\r", " ");
                    float extraWidth = 0.0F;
                    while (cellText.Length > 1 && ev.Graphics.MeasureString(cellText, font).Width + extraWidth > dataGrid.Columns[colIndex].Width) {
                        cellText = cellText.Substring(0, cellText.Length - 1);
                        extraWidth = threeDotwidth;
                    }
                    if (extraWidth > 0.0F) cellText += "...";
                    outputLine += cellText;
                }
                y = top + (printLine * height);
                ev.Graphics.DrawString(outputLine, font, brush, left, y, tabStops);
                ++printIndex;
                ++printLine;
            }
            // Last visible column, found from the right; column 0 is never tested, so 0 also
            // stands for no visible column after it.
            int lastVisibleIndex = 0;
            for (int i = dataGrid.Columns.Count - 1; i > 0; i--) {
                if (dataGrid.Columns[i].Visible) {
                    lastVisibleIndex = i;
                    break;
                }
            }

            // Another page is requested while rows are left or, on multi-band tables, columns.
            ev.HasMorePages = ((printIndex < dataGrid.Rows.Count) || (multColPages && columnIndex < lastVisibleIndex));
            // All rows of the last band are done, so the counters go back to 0 for the next print
            // run. In multi-band mode any statistics start on a fresh page; otherwise drawPSAC
            // runs on this page three lines below the last row, and it may itself move to a new
            // page.
            if (printIndex >= dataGrid.Rows.Count && columnIndex >= lastVisibleIndex) {
                printIndex = 0;
                columnIndex = 0;
                if (multColPages) {
                    if (slPSAC != null) {
                        statPrintIndex = -1;
                        ev.HasMorePages = true;
                    }
                }
                else {
                    drawPSAC(y + (3 * height), ev);
                }
                multColPages = false;
            }
            else if (columnIndex < lastVisibleIndex) {
                // More bands remain for this run of rows: rewind to the page's first row and start
                // the next band just after the last column printed.
                printIndex = saveIndex;
                columnIndex++;
            }
            else {
                // Rows remain and the last band is done, so the next page starts again at column 0
                // with printIndex where the rows left off.
                columnIndex = 0;
            }
        }

        /// <summary>
        /// Prints the statistics list from slPSAC starting at vertical position top. On the first
        /// call it checks that one line fits and otherwise sets statPrintIndex to -1 and asks for
        /// another page. It then picks 3, 2 or 1 columns by whether the widest label and value plus
        /// two small gaps fit in a third or a half of the width, and lays items out row by row
        /// across those columns until the page is full; HasMorePages stays true while items remain.
        /// </summary>
        public void drawPSAC(double top, PrintPageEventArgs ev) {
            if (slPSAC == null) return;
            int printLine = 0;
            double topPSAC = 0;
            string outputLinePSAC = null;
            ListView lv = slPSAC.StatsListView;
            Font fontp = lv.Font;
            float heightPSAC = fontp.GetHeight(ev.Graphics);

            if (statPrintIndex == 0 && top + heightPSAC > ev.MarginBounds.Height) {
                statPrintIndex = -1;
                ev.HasMorePages = true;
                return;
            }
            // -1 marks a deferred start; it becomes 0 so the first-page measuring below runs on
            // this page.
            if (statPrintIndex < 0) statPrintIndex = 0;

            // A gap of one hundredth of the margin width in whole units, since MarginBounds.Width
            // is an integer; a width of 750 gives 7.
            float widthM = ev.MarginBounds.Width / 100;
            if (statPrintIndex == 0) {
                // Drawing is allowed anywhere on the page rather than only inside the margins.
                ev.Graphics.SetClip(ev.PageBounds);
                widthLbl = 0;
                float widthDta = 0;
                foreach (ListViewItem lvi in lv.Items) {
                    float width = ev.Graphics.MeasureString(lvi.SubItems[0].Text, fontp).Width;
                    if (width > widthLbl) {
                        widthLbl = width;
                    }
                    if (lvi.SubItems.Count > 1) {
                        width = ev.Graphics.MeasureString(lvi.SubItems[1].Text, fontp).Width;
                        if (width > widthDta) {
                            widthDta = width;
                        }
                    }
                }
                // With margins 750 wide, labels up to 120 and values up to 100 need 120 + 100 + 14
                // = 234, which fits in 250, so three columns are used; labels of 150 would need
                // 264, fail at 250 and fit in 375, giving two.
                colWidth = ev.MarginBounds.Width / 3;
                numCols = 3;
                if (colWidth < (widthLbl + widthDta + (2 * widthM))) {
                    numCols = 2;
                    colWidth = ev.MarginBounds.Width / 2;
                    if (colWidth < (widthLbl + widthDta + (2 * widthM))) {
                        numCols = 1;
                        colWidth = ev.MarginBounds.Width;
                    }
                }
            }

            // Lines left between top and the bottom margin at the statistics font height, at least
            // 1 so each call prints something.
            double linesPerPage = (ev.MarginBounds.Height - top + ev.MarginBounds.Top) / heightPSAC;
            if (linesPerPage < 1) linesPerPage = 1;

            StringFormat tabStops = new StringFormat();
            // One tab stop just past the widest label, so the label and value of each RowText line
            // align across items.
            tabStops.SetTabStops(0, new float[] { widthLbl + widthM });

            float x = 0;
            // Items fill a line across the columns before moving down: with three columns x goes
            // 0, colWidth, 2 × colWidth, and then a new line starts at 0.
            while (printLine < linesPerPage && statPrintIndex < lv.Items.Count) {
                outputLinePSAC = slPSAC.RowText(lv.Items[statPrintIndex]);
                topPSAC = top + (printLine * heightPSAC);
                ev.Graphics.DrawString(outputLinePSAC, fontp, Brushes.Black, (float)(x + ev.MarginBounds.Left), (float)topPSAC, tabStops);
                ++statPrintIndex;
                if (numCols == 1) ++printLine;
                else if (numCols == 2) {
                    if (x == 0) x = colWidth;
                    else {
                        x = 0;
                        ++printLine;
                    }
                }
                else {
                    if (x == 0) x = colWidth;
                    else if (x == colWidth) x = colWidth * 2;
                    else {
                        x = 0;
                        ++printLine;
                    }
                }
            }
            // statPrintIndex is reset once every item is printed so the next print run starts
            // clean.
            ev.HasMorePages = statPrintIndex < lv.Items.Count;
            if (statPrintIndex >= lv.Items.Count) {
                statPrintIndex = 0;
            }
        }
        #endregion

        #region writeData

        /// <summary>
        /// Writes the table to fileName in the format fileType names. RTF builds styled text in a
        /// RichTextBox (statistics appended when given) and, on IOException, offers Retry until a
        /// save succeeds or the user cancels. Other types overwrite the file through a
        /// StreamWriter: HTM wraps HtmlBody in a page, XML goes to writeXML, TXM and TXJ go to the
        /// tab-separated writers with TXM passing true for minitab, and anything else writes
        /// GetText followed by the statistics text.
        /// </summary>
        public void SaveAsFile(string fileName, string fileType, string chartCaption, bool addTitles, StatisticsList statsList) {
            if (fileType == "RTF") {
                RichTextBox rtf = new RichTextBox();
                GetTextRTF(rtf);
                if (statsList != null) {
                    statsList.GetTextRTF(rtf);
                }
                try {
                    rtf.SaveFile(fileName);
                }
                catch (System.IO.IOException) {
                    while (ChartMsg.Show(HSIStrings.GetResourceString(ChartStr.UnableToSaveFile, ""), MessageBoxButtons.RetryCancel) == DialogResult.Retry) {
                        try {
                            rtf.SaveFile(fileName);
                            break;
                        }
                        catch (System.IO.IOException) { 
                        }
                    }
                }
            }
            else {
                StreamWriter sr = new StreamWriter(fileName, false);
                if (fileType == "HTM") {
                    String cr = "\r\n";
                    String htmStr = "<html>" + cr + "<head>";
                    if (addTitles) {
                        htmStr += "<title>" + printTitle + " - " + chartCaption + "</title>" + cr;
                        htmStr += "<h3>" + printTitle + "<br>" + cr + chartCaption + "</h3>" + cr;
                    }
                    htmStr += "</head>" + cr + HTML.BodyTag("<body BGCOLOR=\"#FFFFFF\">", 0, sysWide.GetStr(SysItem.HTMLWindowId.ToString())) + HtmlBody(false) + cr;
                    // Statistics are added to the HTML only when the system-wide
                    // StatisticsTableSaveOnAutoSave setting reads exactly "False"; sysWide must be
                    // set for this branch.
                    if (statsList != null && sysWide.GetStr(SysItem.StatisticsTableSaveOnAutoSave.ToString()) == "False") {
                        htmStr += cr + "<p>" + cr;
                        htmStr += statsList.HtmlBody();
                    }
                    htmStr += "</body>" + cr + "</html>";
                    sr.Write(htmStr);
                }
                else if (fileType == "XML") {
                    writeXML(statsList, sr);
                }
                else if (fileType == "TXM" && dcType == DataColumnType.Variables) {
                    writeSPCData(sr, true);
                }
                else if (fileType == "TXM" && dcType == DataColumnType.Attributes) {
                    writeDMSData(sr, true);
                }
                else if (fileType == "TXM" && multData) {
                    writeSPCMultData(sr, true);
                }
                else if (fileType == "TXJ" && dcType == DataColumnType.Variables) {
                    writeSPCData(sr, false);
                }
                else if (fileType == "TXJ" && dcType == DataColumnType.Attributes) {
                    writeDMSData(sr, false);
                }
                else if (fileType == "TXJ" && multData) {
                    writeSPCMultData(sr, false);
                }
                else {
                    sr.WriteLine(GetText());
                    if (statsList != null) {
                        sr.WriteLine(string.Empty);
                        sr.WriteLine(statsList.GetText());
                    }
                }
                sr.Close();
            }
        }

        /// <summary>
        /// Wraps InnerXML, and the statistics XML when given, in a root element named DataTable_Doc
        /// or MultiData_Doc. The declared encoding comes from the writer itself so the header
        /// matches the bytes written, for example "utf-8" for a default StreamWriter.
        /// </summary>
        private void writeXML(StatisticsList statsList, StreamWriter sr) {
            string recordRoot = "DataTable_Doc";
            if (multData) {
                recordRoot = "MultiData_Doc";
            }
            sr.WriteLine("<?xml version=\"1.0\" encoding=\"" + sr.Encoding.WebName + "\"?>");
            sr.WriteLine("<" + recordRoot + ">");
            sr.Write(InnerXML());
            if (statsList != null) {
                sr.WriteLine(statsList.InnerXML());
            }
            sr.WriteLine("</" + recordRoot + ">");
        }

        /// <summary>
        /// Turns each grid row into a record element with one child per visible, non-zero-width
        /// column. Empty values are skipped except in data columns, so a blank reading still leaves
        /// an element in its place. In multi-data mode tagged columns are grouped under Part
        /// elements keyed by the column Tag: a new Part opens whenever the key changes and closes
        /// at the next key or the end of the record, and inside a Part element names lose their
        /// "R{n}" prefix, so R0DATA1 and R1DATA1 both become DATA1.
        /// </summary>
        public string InnerXML() {
            // Any single-retrieval table that is not Variables is labelled Attributes.
            bool var = (dcType == DataColumnType.Variables);
            string hsiRec = "HSI_Record";
            if (multData) {
                hsiRec = "MultiData_Rec";
            }
            string partRec = "Part";
            string partTag = string.Empty;
            StringWriter sr = new StringWriter();
            foreach (DataGridViewRow dgvRow in dataGrid.Rows) {
                if (multData) {
                    sr.WriteLine("\t<" + hsiRec + ">");
                    partTag = string.Empty;
                }
                else if (var) {
                    sr.WriteLine("\t<" + hsiRec + " Type=\"Variables\">");
                }
                else {
                    sr.WriteLine("\t<" + hsiRec + " Type=\"Attributes\">");
                }
                for (int c = 0; c < dataGrid.Columns.Count; c++) {
                    if (dataGrid.Columns[c].Width > 0 && dataGrid.Columns[c].Visible) {
                        string str = dgvRow.Cells[c].FormattedValue.ToString().Trim();
                        if (multData) {
                            if (str.Length > 0 || dataGrid.Columns[c].Name.Contains("DATA")) {
                                // Untagged columns before the first Part go straight under the
                                // record; once a Part is open, later untagged columns are also
                                // written inside it, since partTag stays set.
                                if (dataGrid.Columns[c].Tag != null && dataGrid.Columns[c].Tag.ToString() != partTag) {
                                    if (partTag.Length > 0) {
                                        sr.WriteLine("\t\t</" + partRec + ">");
                                    }
                                    partTag = dataGrid.Columns[c].Tag.ToString();
                                    sr.WriteLine("\t\t<" + partRec + " Part_Number=\"" + XML.FixAttribute(partTag) + "\">");
                                }
                                if (partTag.Length > 0) {
                                    string tag = dataGrid.Columns[c].Name.Substring(1);
                                    while (tag.Length > 1 && "0123456789".Contains(tag[0].ToString())) {
                                        tag = tag.Substring(1);
                                    }
                                    tag = XML.ValidDataTag(tag);
                                    sr.WriteLine("\t\t\t" + XML.ElementStr(tag, str));
                                }
                                else {
                                    string tag = XML.ValidDataTag(dataGrid.Columns[c].Name);
                                    sr.WriteLine("\t\t" + XML.ElementStr(tag, str));
                                }
                            }
                        }
                        else {
                            if (str.Length > 0 || dataGrid.Columns[c].Name.StartsWith("DATA")) {
                                string tag = XML.ValidDataTag(dataGrid.Columns[c].Name);
                                // A column whose name yields no valid tag is written under column
                                // plus its index, for example column7.
                                if (tag.Trim().Length == 0) {
                                    tag = "column" + c.ToString();
                                }
                                sr.WriteLine("\t\t" + XML.ElementStr(tag, str));
                            }
                        }
                    }
                }
                if (partTag.Length > 0) {
                    sr.WriteLine("\t\t</" + partRec + ">");
                }
                sr.WriteLine("\t</" + hsiRec + ">");
            }
            return sr.ToString();
        }


        /// <summary>
        /// Writes a header line, then for every grid row one line per reading index: ndx starts at
        /// 1 and rowStrSPCMult sets it to the next index present in any retrieval, or to 0 to end
        /// the row. firstRow is true only for the first data line, which is the one that gets
        /// quoted text.
        /// </summary>
        private void writeSPCMultData(StreamWriter sr, bool minitab) {
            string dataRoot = VDataColumn.DATA1.ToString().Substring(0, VDataColumn.DATA1.ToString().Length - 1);
            int ndx = 0;
            sr.WriteLine(rowStrSPCMult(null, ref ndx, dataRoot, false, minitab));
            bool firstRow = true;
            foreach (DataGridViewRow dgvr in dataGrid.Rows) {
                ndx = 1;
                while (ndx > 0) {
                    sr.WriteLine(rowStrSPCMult(dgvr, ref ndx, dataRoot, firstRow, minitab));
                    firstRow = false;
                }
            }
        }

        /// <summary>
        /// Same line scheme as writeSPCData for attribute tables: each grid row yields one line per
        /// defect and count pair, and rowStrDMS decides when the pairs end.
        /// </summary>
        private void writeDMSData(StreamWriter sr, bool minitab) {
            string defectRoot = DDataColumn.Defect.ToString().Substring(0, DDataColumn.Defect.ToString().Length - 1);
            string countRoot = DDataColumn.Count.ToString().Substring(0, DDataColumn.Count.ToString().Length - 1);
            int ndx = 0;
            sr.WriteLine(rowStrDMS(null, ref ndx, defectRoot, countRoot, false, minitab));
            bool firstRow = true;
            foreach (DataGridViewRow dgvr in dataGrid.Rows) {
                ndx = 1;
                while (ndx > 0) {
                    sr.WriteLine(rowStrDMS(dgvr, ref ndx, defectRoot, countRoot, firstRow, minitab));
                    firstRow = false;
                }
            }
        }

        /// <summary>
        /// Builds one tab-separated line. With row null it is the header: only the base Count and
        /// Defect columns are titled, so the header has one count and one defect column, and other
        /// columns use their header text. With a row it writes the count and defect whose suffix
        /// equals num, a count that is not an integer as 0, and the other columns as formatted.
        /// Afterwards num becomes num + 1 if that next count column exists and holds a positive
        /// integer, else 0, so counts 5, 3, 0 give two lines.
        /// </summary>
        private string rowStrDMS(DataGridViewRow row, ref int num, string defectRoot, string countRoot, bool firstRow, bool minitab) {
            string str = string.Empty;
            for (int colNdx = 0; colNdx < dataGrid.Columns.Count; colNdx++) {
                DataGridViewColumn dgvc = dataGrid.Columns[colNdx];
                if (!dgvc.Visible) continue;
                string txt = null;
                if (row == null) {
                    if (dgvc.Name.StartsWith(countRoot)) {
                        if (dgvc.Name == (DDataColumn.Count.ToString())) {  // original count column only
                            txt = ChartStr.Count;
                        }
                    }
                    else if (dgvc.Name.StartsWith(defectRoot)) {
                        if (dgvc.Name == (DDataColumn.Defect.ToString())) { // original defect column only
                            txt = cfg.GetCfgStr(CfgItem.dfctlabel);   // minitab - use name of the first defect column
                        }
                    }
                    else {
                        txt = dgvc.HeaderText;
                    }
                }
                else {
                    if (dgvc.Name.StartsWith(countRoot)) {
                        if (dgvc.Name == (countRoot + num.ToString())) { // count column only
                            txt = row.Cells[colNdx].FormattedValue.ToString();
                            int checkVal;
                            if (!int.TryParse(txt, out checkVal)) {
                                txt = "0";
                            }
                        }
                    }
                    else if (dgvc.Name.StartsWith(defectRoot)) {
                        if (dgvc.Name == (defectRoot + num.ToString())) { // defect column only
                            txt = row.Cells[colNdx].FormattedValue.ToString();
                            // On the first data line the defect text is quoted, as are text
                            // columns when minitab is true; isText also marks numeric columns by
                            // setting their Tag to 0 during that pass.
                            if (firstRow) {
                                txt = "\"" + txt + "\"";
                            }
                        }
                    }
                    else {
                        txt = row.Cells[colNdx].FormattedValue.ToString();
                        if (minitab) {
                            if (firstRow) {
                                if (isText(dgvc, false)) {
                                    if (txt.ToString().Length == 0) {
                                        txt = "\" \"";
                                    }
                                    else {
                                        txt = "\"" + txt + "\"";
                                    }
                                }
                            }
                            else {
                                // On continuation lines (num above 1) columns marked with a Tag
                                // are written as * instead of repeating the row's value, so
                                // per-row statistics appear once per row.
                                if (num > 1 && dgvc.Tag != null) {
                                    txt = "*";
                                }
                            }
                        }
                    }
                }
                if (txt != null) {
                    if (colNdx > 0) str += "\t";
                    str += txt;
                }
            }
            if (row != null) {
                int nxtnum = num + 1;
                string nxtCol = countRoot + nxtnum.ToString();
                num = 0;
                if (dataGrid.Columns.Contains(nxtCol)) {
                    int debug = 0;
                    if (int.TryParse(row.Cells[nxtCol].FormattedValue.ToString(), out debug)) {
                        if (debug > 0) {
                            num = nxtnum;
                        }
                    }
                }
            }
            return str;
        }

        /// <summary>
        /// Tells whether a column should be quoted as text in the tab export: false for the listed
        /// statistic, flag and internal columns, true for every other name, including names outside
        /// the enum. Numeric statistic columns also get Tag set to 0, which marks them for * on
        /// continuation lines. spc chooses between VDataColumn and DDataColumn names.
        /// </summary>
        private bool isText(DataGridViewColumn col, bool spc) {
            if (spc) {
                if (Enum.IsDefined(typeof(VDataColumn), col.Name)) {
                    switch ((VDataColumn)Enum.Parse(typeof(VDataColumn), col.Name)) {
                        case VDataColumn.SUBSIZE:
                        case VDataColumn.Sigma:
                        case VDataColumn.XBar:
                        case VDataColumn.MRange:
                        case VDataColumn.XBarSigma:
                        case VDataColumn.Range:
                        case VDataColumn.RawXBar:
                        case VDataColumn.RawMRange:
                        case VDataColumn.RawFirstRange:
                        case VDataColumn.RawStdDev:
                        case VDataColumn.RawMRRBar:
                            col.Tag = 0;
                            return false;
                        case VDataColumn.ShrDescr:
                        case VDataColumn.LegCont:
                        case VDataColumn.RTF:
                        case VDataColumn.DataFormatted:
                        case VDataColumn.RowIndex:
                        case VDataColumn.UCFormatted:
                        case VDataColumn.TargetVal:
                        case VDataColumn.LCFormatted:
                            return false;
                    }
                }
            }
            else {
                if (Enum.IsDefined(typeof(DDataColumn), col.Name)) {
                    switch ((DDataColumn)Enum.Parse(typeof(DDataColumn), col.Name)) {
                        case DDataColumn.VarSetZeroOOC:
                        case DDataColumn.VarSetFailOOC:
                        case DDataColumn.TestResult:
                        case DDataColumn.TestStatus:
                        case DDataColumn.DefectsPerSet:
                        case DDataColumn.StdDefPerSet:
                        case DDataColumn.DefectsPerUnit:
                        case DDataColumn.StdDefPerUnit:
                        case DDataColumn.TestFlags:
                        case DDataColumn.PercentNG:
                        case DDataColumn.CostPerPart:
                            col.Tag = 0;
                            return false;
                        case DDataColumn.RawDefDesc:
                        case DDataColumn.RTF:
                        case DDataColumn.Size:
                        case DDataColumn.SharedTraceability:
                        case DDataColumn.Inspector:
                        case DDataColumn.Legend:
                            return false;
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Header line first, then one line per reading of every grid row; rowStrSPC advances ndx
        /// and sets it to 0 when the row's readings are used up.
        /// </summary>
        private void writeSPCData(StreamWriter sr, bool minitab) {
            string dataRoot = VDataColumn.DATA1.ToString().Substring(0, VDataColumn.DATA1.ToString().Length - 1);
            int ndx = 0;
            sr.WriteLine(rowStrSPC(null, ref ndx, dataRoot, false, minitab));
            bool firstRow = true;
            foreach (DataGridViewRow dgvr in dataGrid.Rows) {
                ndx = 1;
                while (ndx > 0) {
                    sr.WriteLine(rowStrSPC(dgvr, ref ndx, dataRoot, firstRow, minitab));
                    firstRow = false;
                }
            }
        }

        /// <summary>
        /// Builds one tab-separated line for variables data. The header titles only DATA1, so the
        /// output has a single data column; a data line writes DATA{num}, as * when minitab is true
        /// and the text is not a number, next to the other columns. num then becomes num + 1 if
        /// that column exists and the row's integer SUBSIZE is not below it, so SUBSIZE 3 with
        /// columns DATA1 to DATA5 yields three lines; when SUBSIZE is absent or not an int, lines
        /// continue while data columns exist.
        /// </summary>
        private string rowStrSPC(DataGridViewRow row, ref int num, string dataRoot, bool firstRow, bool minitab) {
            string str = string.Empty;
            for (int colNdx = 0; colNdx < dataGrid.Columns.Count; colNdx++) {
                DataGridViewColumn dgvc = dataGrid.Columns[colNdx];
                if (!dgvc.Visible) continue;
                string txt = null;
                if (row == null) {
                    if (dgvc.Name.StartsWith(dataRoot)) {
                        if (dgvc.Name == (VDataColumn.DATA1.ToString())) {  // original data column only
                            txt = JalleRio.Properties.Resources.Data;
                        }
                    }
                    else {
                        txt = dgvc.HeaderText;
                    }
                }
                else {
                    if (dgvc.Name.StartsWith(dataRoot)) {
                        if (dgvc.Name == (dataRoot + num.ToString())) { // data column only
                            txt = row.Cells[colNdx].FormattedValue.ToString();
                            double checkD1;
                            if (minitab && !double.TryParse(txt, out checkD1)) {
                                txt = "*";
                            }
                        }
                    }
                    else {
                        txt = row.Cells[colNdx].FormattedValue.ToString();
                        if (minitab) {
                            if (firstRow) {
                                if (isText(dgvc, true)) {
                                    if (txt.ToString().Length == 0) {
                                        txt = "\" \"";
                                    }
                                    else {
                                        txt = "\"" + txt + "\"";
                                    }
                                }
                            }
                            else {
                                if (num > 1 && dgvc.Tag != null) {
                                    txt = "*";
                                }
                            }
                        }
                    }
                }
                if (txt != null) {
                    if (colNdx > 0) str += "\t";
                    str += txt;
                }
            }
            if (row != null) {
                int nxtnum = num + 1;
                string nxtCol = dataRoot + nxtnum.ToString();
                num = 0;
                if (dataGrid.Columns.Contains(nxtCol)) {
                    num = nxtnum;
                    string subCol = VDataColumn.SUBSIZE.ToString();
                    if (dataGrid.Columns.Contains(subCol)) {
                        if (row.Cells[subCol].Value is int && (int)row.Cells[subCol].Value < nxtnum) {
                            num = 0;
                        }
                    }
                }
            }
            return str;
        }

        /// <summary>
        /// Builds one tab-separated line for the multi-retrieval table, where each retrieval has
        /// its own R{n}DATA columns. The header titles each retrieval's DATA1 column with its key
        /// and, when multDataCol is above 1, prefixes double-typed columns with the key. A data
        /// line writes each retrieval's reading for index num. Tabs go only between written values,
        /// so skipped columns leave no empty fields.
        /// </summary>
        private string rowStrSPCMult(DataGridViewRow row, ref int num, string dataRoot, bool firstRow, bool minitab) {
            bool checkBlank = false;
            string str = string.Empty;
            for (int colNdx = 0; colNdx < dataGrid.Columns.Count; colNdx++) {
                DataGridViewColumn dgvc = dataGrid.Columns[colNdx];
                if (!dgvc.Visible) continue;
                string txt = null;
                if (row == null) {
                    if (dgvc.Name.Contains(dataRoot)) {
                        if (dgvc.Name.EndsWith(VDataColumn.DATA1.ToString())) {
                            txt = dgvc.Tag.ToString();
                        }
                    }
                    else {
                        txt = dgvc.HeaderText;
                        if (multDataCol > 1 && dgvc.ValueType == typeof(double)) {
                            txt = dgvc.Tag.ToString() + " (" + txt + ")";
                        }
                    }
                }
                else {
                    if (dgvc.Name.Contains(dataRoot)) {
                        if (dgvc.Name.EndsWith(dataRoot + num.ToString())) { // data column only
                            txt = row.Cells[colNdx].FormattedValue.ToString();
                            double checkD1;
                            if (minitab && !double.TryParse(txt, out checkD1)) {
                                txt = "*";
                            }
                            checkBlank = false;
                        }
                        if (minitab && dgvc.Name.EndsWith(dataRoot + 1) && num > 1) {
                            if (checkBlank) {
                                txt = "*";
                            }
                            checkBlank = true;
                        }
                    }
                    else {
                        txt = row.Cells[colNdx].FormattedValue.ToString();
                        if (minitab) {
                            if (firstRow) {
                                if (dgvc.Name.StartsWith(VDataColumn.UDL1.ToString().Substring(0, VDataColumn.UDL1.ToString().Length - 1))) {
                                    txt = "\"" + txt + "\"";
                                }
                            }
                            else {
                                // When minitab is true, double-typed columns become * on
                                // continuation lines, so values belonging to the whole row appear
                                // only on its first line.
                                if (num > 1 && dgvc.ValueType == typeof(double)) {
                                    txt = "*";
                                }
                            }
                        }
                    }
                }
                // With sendRowCol false the RowIndex column is left out of both the header and the
                // data lines.
                if (!sendRowCol && dgvc.Name == VDataColumn.RowIndex.ToString()) {  // no SM Table record
                    txt = null;
                }
                if (txt != null) {
                    if (str.Length > 0) str += "\t";
                    str += txt;
                }
            }
            if (checkBlank) {
                if (str.Length > 0) str += "\t";
                str += "*";
            }
            // Any retrieval having a DATA{num+1} column keeps the row going; retrievals with fewer
            // readings are then filled with * as described above.
            if (row != null) {
                int nxtnum = num + 1;
                string nxtCol = dataRoot + nxtnum.ToString();
                num = 0;
                foreach (DataGridViewColumn dgvc in dataGrid.Columns) {
                    if (dgvc.Name.EndsWith(nxtCol)) {
                        num = nxtnum;
                        break;
                    }
                }
            }
            return str;
        }
        #endregion
        public DataColumnType DataType() {
            return dcType;
        }

        /// <summary>
        /// Formats numeric cells for display and export. Blank values are left alone and
        /// non-numeric ones are trimmed. For variable-type tables DATA columns use numDec, the
        /// listed statistic columns one decimal more, and Sigma columns one more unless sgSize is
        /// 1. In multi-data or monitor mode the same rules use the retrieval's own decimals and
        /// exponent, the retrieval number coming from the column name or from the row's StatsIdx
        /// cell. Any exception, such as a name Enum.Parse does not know or an index past the end of
        /// the lists, ends in the catch, which shows the trimmed raw text.
        /// </summary>
        private void dataGrid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e) {

            try {
                if (e.Value != null && !e.Value.ToString().IsNullOrWhiteSpace()) {

                    DataGridViewColumn col = dataGrid.Columns[e.ColumnIndex];

                    double val;
                    if (!double.TryParse(e.Value.ToString(), out val)) {
                        e.Value = e.Value.ToString().Trim();
                        return;
                    }
                    // The chart window's data table (Data, SPCSPC) formats as the variables table.
                    if (dcType == DataColumnType.Variables || dcType == DataColumnType.VarsMonitor || dcType == DataColumnType.Data || dcType == DataColumnType.SPCSPC) {
                        if (col.Name.StartsWith(VDataColumn.DATA1.ToString().Substring(0, VDataColumn.DATA1.ToString().Length - 1))) {
                            e.Value = formattedNumber(val, false); 
                            e.FormattingApplied = true;
                            return;
                        }
                        // UDL columns skip the switch because their names are not enum members;
                        // other names outside the enum throw in Enum.Parse and are caught below.
                        if (!col.Name.StartsWith(VDataColumn.UDL1.ToString().Substring(0, VDataColumn.UDL1.ToString().Length - 1))) {
                            switch ((VDataColumn)Enum.Parse(typeof(VDataColumn), col.Name)) {
                                case VDataColumn.XBar:
                                case VDataColumn.MRange:
                                case VDataColumn.Range:
                                case VDataColumn.RawXBar:
                                case VDataColumn.RawMRange:
                                case VDataColumn.RawFirstRange:
                                case VDataColumn.RawStdDev:
                                case VDataColumn.RawMRRBar:
                                    // With numDec 2 an XBar of 12.3456 shows as 12.346, while the
                                    // same value in a DATA column shows as 12.35.
                                    e.Value = formattedNumber(val, true); 
                                    e.FormattingApplied = true;
                                    return;
                                case VDataColumn.Sigma:
                                case VDataColumn.XBarSigma:
                                    if (sgSize == 1) {
                                        e.Value = formattedNumber(val, false); 
                                    }
                                    else {
                                        e.Value = formattedNumber(val, true); 
                                    }
                                    e.FormattingApplied = true;
                                    return;
                            }
                        }
                    }
                    else if (multData || monitorData) {
                        int rNdx = 0;
                        int subSize = 1;
                        if (multData) {
                            string rNum = col.Name.Substring(1);
                            string valStr = string.Empty;
                            // "R3XBar" yields valStr "3" and rNum "XBar"; an index outside
                            // subSizes keeps subSize at 1.
                            while (rNum.Length > 1 && "0123456789".Contains(rNum[0].ToString())) {
                                valStr += rNum[0].ToString();
                                rNum = rNum.Substring(1);
                            }
                            if (int.TryParse(valStr, out rNdx)) {
                                if (rNdx >= 0 && rNdx < subSizes.Count) {
                                    subSize = subSizes[rNdx];
                                }
                            }
                        }
                        else {
                            rNdx = Convert.ToInt32(dataGrid.Rows[e.RowIndex].Cells["StatsIdx"].Value.ToString());
                            subSize = subSizes[rNdx];
                        }
                        if (col.Name.Contains(VDataColumn.DATA1.ToString().Substring(0, VDataColumn.DATA1.ToString().Length - 1))) {
                            e.Value = formattedNumber(val, false, numDecs[rNdx], numExps[rNdx]); 
                            e.FormattingApplied = true;
                            return;
                        }
                        VDataColumn dcol = VDataColumn.RowIndex;
                        // Endings are tested in this order; XBarSigma ends in Sigma and MRange
                        // ends in Range, so those columns take the Sigma and Range cases, and a
                        // column matching none of them is only trimmed.
                        if (col.Name.EndsWith(VDataColumn.Sigma.ToString())) {
                            dcol = VDataColumn.Sigma;
                        }
                        else if (col.Name.EndsWith(VDataColumn.XBarSigma.ToString())) {
                            dcol = VDataColumn.XBarSigma;
                        }
                        else if (col.Name.EndsWith(VDataColumn.XBar.ToString())) {
                            dcol = VDataColumn.XBar;
                        }
                        else if (col.Name.EndsWith(VDataColumn.Range.ToString())) {
                            dcol = VDataColumn.Range;
                        }
                        switch (dcol) {
                            case VDataColumn.XBar:
                            case VDataColumn.Range:
                                e.Value = formattedNumber(val, true, numDecs[rNdx], numExps[rNdx]); 
                                e.FormattingApplied = true;
                                return;
                            case VDataColumn.XBarSigma:
                            case VDataColumn.Sigma:
                                if (subSize == 1) {
                                    e.Value = formattedNumber(val, false, numDecs[rNdx], numExps[rNdx]); 
                                }
                                else {
                                    e.Value = formattedNumber(val, true, numDecs[rNdx], numExps[rNdx]); 
                                }
                                e.FormattingApplied = true;
                                return;
                            default:
                                e.Value = e.Value.ToString().Trim();
                                return;
                        }
                    }
                }
            }
            catch
            {
                e.Value = e.Value.ToString().Trim();
                return;
            }
            // Reached by numeric text that no rule above handled: string columns show it trimmed,
            // and other types keep the grid's own formatting.
            if (dataGrid.Columns[e.ColumnIndex].ValueType == typeof(string)) {
                e.Value = e.Value.ToString().Trim();
                return;
            }
        }

        public StatisticsList StatListPSAC {
            get { return slPSAC; }
            set { slPSAC = value; }
        }

        #region selectRow
        /// <summary>
        /// Returns the grid as tab-separated text: in multi-data mode a line of retrieval headers,
        /// then the visible column headers, then one line per row. A cell containing a line break
        /// is written as [n] and its text is listed after the table under the same [n], so each row
        /// stays on one line. Text is collected in chunks of just over 1,000,000 characters in a
        /// 50-slot array; if more chunks are needed, the last slot gets the OutOfMemory message and
        /// the remaining rows are dropped.
        /// </summary>
        public string GetText() {
            int maxChars = 50;
            string[] result = new string[maxChars];
            StringBuilder next = new StringBuilder();
            int resultNdx = 0;
            string cr = "\r\n";
            string row1 = string.Empty;
            string row2 = string.Empty;
            if (multData) {
                // The leading tab stands for column 0, and each header is followed by as many tabs
                // as columns it spans, one fewer after the last header so the line has no trailing
                // tab: a trace span of 2 and retrieval spans of 3 and 3 give a tab, the trace
                // title, two tabs, the first key, three tabs, the second key and two tabs.
                row1 += "\t";
                for (int i = 1; i < hdrGrid.Columns.Count; i++) {
                    row1 += hdrGrid.Columns[i].HeaderText;
                    int size = 1;
                    if (hdrGrid.Columns[i].Tag is int && (int)hdrGrid.Columns[i].Tag > 0) {
                        size = (int)hdrGrid.Columns[i].Tag;
                    }
                    if (i == hdrGrid.Columns.Count - 1) {
                        --size;
                    }
                    if (size > 0) {
                        row1 += new string('\t', size);
                    }
                }
                row1 += cr;
            }
            foreach (DataGridViewColumn dgvc in dataGrid.Columns) {
                if (dgvc.Visible) {
                    if (row2.Length > 0) row2 += "\t";
                    row2 += dgvc.HeaderText;
                }
            }
            next.Append(row1 + row2 + cr);
            List<string> multipleRows = new List<string>();
            foreach (DataGridViewRow r in dataGrid.Rows) {
                string rowStr = string.Empty;
                foreach (DataGridViewCell c in r.Cells) {
                    if (dataGrid.Columns[c.ColumnIndex].Visible) {
                        if (rowStr.Length > 0) rowStr += "\t";
                        string txt = c.FormattedValue.ToString().Trim();
                        if (txt.Contains("\r") || txt.Contains("\n")) { // problem with csv files
                            multipleRows.Add(txt);
                            rowStr += "[" + multipleRows.Count.ToString() + "]";
                        }
                        else {
                            rowStr += c.FormattedValue.ToString().Trim();
                        }
                    }
                }
                next.Append(rowStr + cr);
                if (next.Length > 1000000) {
                    result[resultNdx] = next.ToString();
                    next = new StringBuilder();
                    resultNdx++;
                    // After the 50th chunk the slot index is moved back to 49, so the message is
                    // added to the last stored chunk.
                    if (resultNdx > maxChars - 1) {
                        resultNdx--;
                        result[resultNdx] += cr + ChartStr.OutOfMemory;
                        break;
                    }
                }
            }

            if (next.Length > 0) {
                result[resultNdx] = next.ToString();
            }

            if (multipleRows.Count > 0) {
                for (int i = 0; i < multipleRows.Count; i++) {
                    result[resultNdx] += cr + "[" + (i + 1).ToString() + "]" + cr;
                    result[resultNdx] += multipleRows[i] + cr;
                }
            }

            // string.Join treats the unused null slots as empty strings.
            return string.Join(string.Empty, result);
        }

        /// <summary>
        /// Appends the table to rtb with colours: a retrieval header line in multi-data mode, the
        /// column header line, then one line per row, with line-broken cells footnoted as in
        /// GetText. Rows take their RTF colour when the table has an RTF column, stripe colours
        /// when the two row styles differ, and the default colour otherwise; multi-data tables with
        /// R0RTF are coloured per retrieval by getRTFBodyMultDataTblRTFColors.
        /// </summary>
        public void GetTextRTF(RichTextBox rtb) {
            Color bgcolor = dataGrid.DefaultCellStyle.BackColor;

            int dClrCol = -1;
            List<int> mClrCols = new List<int>();
            int rowclrindx = 0;
            List<string> multipleRows = new List<string>();
            if (multData) {
                string row1 = string.Empty;
                for (int i = 1; i < hdrGrid.Columns.Count; i++) {
                    row1 += hdrGrid.Columns[i].HeaderText;
                    int size = 1;
                    if (hdrGrid.Columns[i].Tag is int && (int)hdrGrid.Columns[i].Tag > 0) {
                        size = (int)hdrGrid.Columns[i].Tag;
                    }
                    if (i == hdrGrid.Columns.Count - 1) {
                        --size;
                    }
                    if (size > 0) {
                        row1 += new string('\t', size);
                    }
                }
                addTextToRTB(rtb, row1 + crlf, Color.White, Color.Black, hdrGrid.Font);
            }

            string row2 = string.Empty;
            foreach (DataGridViewColumn dgvc in dataGrid.Columns) {
                if (dgvc.Visible) {
                    if (row2.Length > 0) row2 += "\t";
                    row2 += dgvc.HeaderText;
                }
            }
            addTextToRTB(rtb, row2 + crlf, Color.White, Color.Black, hdrGrid.Font);

            if (multData && dataGrid.Columns.Contains("R0" + VDataColumn.RTF.ToString())) {
                getRTFBodyMultDataTblRTFColors(rtb);
            }
            else {
                foreach (DataGridViewRow r in dataGrid.Rows) {
                    string rowStr = string.Empty;
                    foreach (DataGridViewCell c in r.Cells) {
                        if (dataGrid.Columns[c.ColumnIndex].Visible) {
                            if (rowStr.Length > 0) rowStr += "\t";
                            string txt = c.FormattedValue.ToString().Trim();
                            if (txt.Contains("\r") || txt.Contains("\n")) { // problem with csv files
                                multipleRows.Add(txt);
                                rowStr += "[" + multipleRows.Count.ToString() + "]";
                            }
                            else {
                                rowStr += c.FormattedValue.ToString().Trim();
                            }
                        }
                    }
                    if ((dcType == DataColumnType.Variables || dcType == DataColumnType.Chart) && dataGrid.Columns.Contains(VDataColumn.RTF.ToString())) {
                        if (colorList == null) {
                            colorList = RTFColors.GetRTFColorList(cfg);
                        }
                        // The RTF column is found once, on the first row, and reused; rowclrindx
                        // serves both as the grid row index for the RTF lookup and as the stripe
                        // counter.
                        if (rowclrindx == 0) {
                            for (int i = dataGrid.Columns.Count - 1; i > 0; i--) {
                                if (dataGrid.Columns[i].Name == VDataColumn.RTF.ToString()) {
                                    dClrCol = i;
                                    break;
                                }
                            }
                        }
                        int rtfNum = Convert.ToInt32(dataGrid.Rows[rowclrindx].Cells[dClrCol].Value);
                        bgcolor = RTFColors.GetColorForRTFValue(rtfNum, colorList);
                        Color forecolor = RTFColors.DeterminForeColorForVisibility(bgcolor, dataGrid.ForeColor);
                        addTextToRTB(rtb, rowStr + crlf, bgcolor, forecolor, dataGrid.Font);
                        rowclrindx++;
                    }
                    else if (dataGrid.DefaultCellStyle.BackColor != dataGrid.AlternatingRowsDefaultCellStyle.BackColor) {
                        // Even rows take the default colour and odd rows the alternating one,
                        // matching what the grid shows.
                        if ((rowclrindx % 2) == 0) {
                            bgcolor = dataGrid.DefaultCellStyle.BackColor;
                        }
                        else {
                            bgcolor = dataGrid.AlternatingRowsDefaultCellStyle.BackColor;
                        }
                        addTextToRTB(rtb, rowStr + crlf, bgcolor, dataGrid.ForeColor, dataGrid.Font);
                        rowclrindx++;
                    }
                    else {
                        rowclrindx++;
                        addTextToRTB(rtb, rowStr + crlf, dataGrid.DefaultCellStyle.BackColor, dataGrid.ForeColor, dataGrid.Font);
                    }
                }

                if (multipleRows.Count > 0) {
                    for (int i = 0; i < multipleRows.Count; i++) {
                        string strm = string.Empty; ;
                        strm += crlf + "[" + (i + 1).ToString() + "]" + crlf;
                        strm += multipleRows[i] + crlf;
                        addTextToRTB(rtb, strm + crlf, dataGrid.DefaultCellStyle.BackColor, dataGrid.ForeColor, dataGrid.Font);
                    }
                }
            }
        }

        /// <summary>
        /// Writes the rows of a multi-data table to rtb, colouring each retrieval separately.
        /// Walking a row left to right, the first of a retrieval's DATA1, XBar, Range or MRange
        /// columns starts a span that runs up to that retrieval's RTF column; the span is written
        /// in the colour of the row's RTF value, or in the stripe colour when that value is not an
        /// integer, and the walk resumes after the RTF column with the next retrieval. Other
        /// visible columns get the stripe colour, and each row ends with a line break in its stripe
        /// colour.
        /// </summary>
        private void getRTFBodyMultDataTblRTFColors(RichTextBox rtb) {
            Color bgcolor = dataGrid.DefaultCellStyle.BackColor;
            int rowindx = 0;
            bool firstRow = true;
            List<int> testCols = new List<int>();
            List<string> multipleRows = new List<string>();
            foreach (DataGridViewRow r in dataGrid.Rows) {
                string rowStr = string.Empty;
                int rNdx = 0;
                string cntCol = string.Concat("R", rNdx.ToString(), VDataColumn.RTF.ToString());
                string dataCol = string.Concat("R", rNdx.ToString(), "DATA");
                string xbarCol = string.Concat("R", rNdx.ToString(), "XBar");
                string rangeCol = string.Concat("R", rNdx.ToString(), "Range");
                string mrangeCol = string.Concat("R", rNdx.ToString(), "MRange");
                int colNdx = 0;
                while (true) {
                    Color fgcolor = dataGrid.ForeColor;
                    if (dataGrid.Columns[colNdx].Name == dataCol + "1" || dataGrid.Columns[colNdx].Name == xbarCol || dataGrid.Columns[colNdx].Name == rangeCol || dataGrid.Columns[colNdx].Name == mrangeCol) {
                        // RTF column positions are recorded only while reading the first row, so
                        // all rows share one layout and testCols[rNdx] is the RTF column of
                        // retrieval rNdx.
                        if (firstRow) {
                            for (int k = colNdx; k < dataGrid.Columns.Count; k++) {
                                if (dataGrid.Columns[k].Name == cntCol) {
                                    testCols.Add(k);
                                    break;
                                }
                            }

                        }
                        int rtfNum;
                        if (int.TryParse(r.Cells[testCols[rNdx]].Value.ToString(), out rtfNum)) {
                            if (colorList == null) {
                                colorList = RTFColors.GetRTFColorList(cfg);
                            }
                            bgcolor = RTFColors.GetColorForRTFValue(rtfNum, colorList);
                            fgcolor = RTFColors.DeterminForeColorForVisibility(bgcolor, fgcolor);
                        }
                        else {
                            if ((rowindx % 2) == 0) {
                                bgcolor = dataGrid.DefaultCellStyle.BackColor;
                            }
                            else {
                                bgcolor = dataGrid.AlternatingRowsDefaultCellStyle.BackColor;
                            }
                        }
                        for (int j = colNdx; j < testCols[rNdx]; j++) {
                            string rtfTxt = string.Empty;
                            string tmp = r.Cells[j].OwningColumn.Name;
                            // Inside a span, cells named for the retrieval's data columns are
                            // written even when hidden, and other cells only when visible.
                            if (tmp.Contains(dataCol) || tmp.Contains(xbarCol) || tmp.Contains(rangeCol) || tmp.Contains(mrangeCol) ||
                                dataGrid.Columns[r.Cells[j].ColumnIndex].Visible) {
                                if (colNdx != 0) rtfTxt += "\t";
                                string txt = r.Cells[j].FormattedValue.ToString().Trim();
                                if (txt.Contains("\r") || txt.Contains("\n")) { // problem with csv files
                                    multipleRows.Add(txt);
                                    rtfTxt += "[" + multipleRows.Count.ToString() + "]";
                                }
                                else {
                                    rtfTxt += r.Cells[j].FormattedValue.ToString().Trim();
                                }
                                addTextToRTB(rtb, rtfTxt, bgcolor, fgcolor, dataGrid.Font);
                            }
                        }
                        colNdx = testCols[rNdx] + 1;
                        if (colNdx >= dataGrid.Columns.Count) {
                            break;
                        }
                        rNdx++;
                        cntCol = string.Concat("R", rNdx.ToString(), VDataColumn.RTF.ToString());
                        dataCol = string.Concat("R", rNdx.ToString(), "DATA");
                        xbarCol = string.Concat("R", rNdx.ToString(), "XBar");
                        rangeCol = string.Concat("R", rNdx.ToString(), "Range");
                        mrangeCol = string.Concat("R", rNdx.ToString(), "MRange");
                    }
                    else if (dataGrid.Columns[r.Cells[colNdx].ColumnIndex].Visible) {
                        if ((rowindx % 2) == 0) {
                            bgcolor = dataGrid.DefaultCellStyle.BackColor;
                        }
                        else {
                            bgcolor = dataGrid.AlternatingRowsDefaultCellStyle.BackColor;
                        }
                        string rtfTxt = string.Empty;
                        if (colNdx != 0) rtfTxt += "\t";
                        string txt = r.Cells[colNdx].FormattedValue.ToString().Trim();
                        if (txt.Contains("\r") || txt.Contains("\n")) { // problem with csv files
                            multipleRows.Add(txt);
                            rtfTxt += "[" + multipleRows.Count.ToString() + "]";
                        }
                        else {
                            rtfTxt += r.Cells[colNdx].FormattedValue.ToString().Trim();
                        }
                        addTextToRTB(rtb, rtfTxt, bgcolor, fgcolor, dataGrid.Font);
                        colNdx++;
                    }
                    else {
                        colNdx++;
                        if (colNdx >= dataGrid.Columns.Count) {
                            break;
                        }
                    }
                }
                // rowindx drives the stripe colour and advances once per row in both branches.
                if (dataGrid.DefaultCellStyle.BackColor != dataGrid.AlternatingRowsDefaultCellStyle.BackColor) {
                    if ((rowindx % 2) == 0) {
                        bgcolor = dataGrid.DefaultCellStyle.BackColor;
                    }
                    else {
                        bgcolor = dataGrid.AlternatingRowsDefaultCellStyle.BackColor;
                    }
                    addTextToRTB(rtb, crlf, bgcolor, dataGrid.ForeColor, dataGrid.Font);
                    rowindx++;
                }
                else {
                    rowindx++;
                    addTextToRTB(rtb, crlf, dataGrid.DefaultCellStyle.BackColor, dataGrid.ForeColor, dataGrid.Font);
                }
                firstRow = false;
            }

            if (multipleRows.Count > 0) {
                for (int i = 0; i < multipleRows.Count; i++) {
                    string strm = string.Empty; ;
                    strm += crlf + "[" + (i + 1).ToString() + "]" + crlf;
                    strm += multipleRows[i] + crlf;
                    addTextToRTB(rtb, strm + crlf, dataGrid.DefaultCellStyle.BackColor, dataGrid.ForeColor, dataGrid.Font);
                }
            }
        }

        /// <summary>
        /// Appends txt and styles only the appended range: the new text is selected, given colour,
        /// back colour and font, and the selection is then collapsed so nothing stays selected.
        /// </summary>
        private void addTextToRTB(RichTextBox rtb, string txt, Color bgcolor, Color forecolor, Font font) {
            int startPos = rtb.TextLength;
            rtb.AppendText(txt);
            rtb.Select(startPos, rtb.TextLength - startPos);
            rtb.SelectionColor = forecolor;
            rtb.SelectionBackColor = bgcolor;
            rtb.SelectionFont = font;
            rtb.SelectionLength = 0;
        }

        /// <summary>
        /// Selects and scrolls to a row clamped into range: with 5 rows, 9 becomes 4 and -3 becomes
        /// 0. The current cell is set to the row's first visible cell because the grid refuses an
        /// invisible cell as current. An empty grid is left unchanged.
        /// </summary>
        public void SelectRow(int row) {
            if (dataGrid.Rows.Count > 0) {
                if (row >= (dataGrid.Rows.Count - 1)) {
                    row = dataGrid.Rows.Count - 1;
                }
                else if (row < 1) {
                    row = 0;
                }

                for (int i = 0; i < dataGrid.Rows[row].Cells.Count; i++) {
                    if (dataGrid.Rows[row].Cells[i].Visible) {
                        dataGrid.CurrentCell = dataGrid.Rows[row].Cells[i];
                        break;
                    }
                }

                dataGrid.Rows[row].Selected = true;
                dataGrid.FirstDisplayedScrollingRowIndex = row;
            }
        }

        /// <summary>
        /// Selects or deselects a row; an index outside the grid does nothing. Selecting also makes
        /// cell 0 current and scrolls to the row, so column 0 must be visible.
        /// </summary>
        public void SelectRow(int row, bool selected) {
            if (row >= 0 && row < dataGrid.Rows.Count) {
                if (selected) {
                    dataGrid.CurrentCell = dataGrid.Rows[row].Cells[0];
                }
                dataGrid.Rows[row].Selected = selected;
                if (selected) {
                    dataGrid.FirstDisplayedScrollingRowIndex = row;
                }
            }
        }

        /// <summary>
        /// Selects a row belonging to one retrieval. With orgRetrIndex, row is an original row
        /// number: the grid row whose R{retrieval}OrgRowIndex holds it is selected, or, if none
        /// does, the last row with an integer there, and the current cell becomes the first column
        /// of that retrieval's block. Without it, row is a grid row index and the retrieval's first
        /// column is selected. Single-retrieval tables fall back to SelectRow(row).
        /// </summary>
        public void SelectRow(int retrieval, int row, bool orgRetrIndex) {
            if (dataGrid.Rows.Count > 0) {
                string cNm = "R" + retrieval.ToString();
                if (orgRetrIndex) {
                    string orgRowIndex = cNm + "OrgRowIndex";
                    if (multData && dataGrid.Columns.Contains(orgRowIndex)) {
                        DataGridViewColumn col = dataGrid.Columns[orgRowIndex];
                        int firstIndex = col.Index;
                        // Walks left while names keep the R{retrieval} prefix, to find the first
                        // column of the block.
                        for (int i = firstIndex - 1; i >= 0; --i) {
                            if (dataGrid.Columns[i].Name.StartsWith(cNm)) {
                                firstIndex = i;
                            }
                            else {
                                break;
                            }
                        }
                        int selectNdx = -1, firstNdx = -1;
                        if (row < 0) row = 0;
                        // firstNdx is overwritten by each non-matching integer row, so it ends as
                        // the last one seen; for OrgRowIndex values 0, 1, 2 and a requested 7, the
                        // row holding 2 is chosen.
                        for (int i = 0; i < dataGrid.Rows.Count; i++) {
                            if (dataGrid.Rows[i].Cells[orgRowIndex].Value is int) {
                                if ((int)dataGrid.Rows[i].Cells[orgRowIndex].Value == row) {
                                    selectNdx = i;
                                    break;
                                }
                                else {
                                    firstNdx = i;
                                }
                            }
                        }
                        if (selectNdx == -1) selectNdx = firstNdx;
                        if (selectNdx > -1) {
                            dataGrid.CurrentCell = dataGrid.Rows[selectNdx].Cells[firstIndex];
                            dataGrid.Rows[selectNdx].Selected = true;
                            dataGrid.FirstDisplayedScrollingRowIndex = selectNdx;
                        }
                    }
                    else {
                        SelectRow(row);
                    }
                }
                else {
                    if (multData) {
                        int selectNdx = -1;
                        for (int i = 0; i < dataGrid.Columns.Count; i++) {
                            if (dataGrid.Columns[i].Name.StartsWith(cNm)) {
                                selectNdx = i;
                                break;
                            }
                        }
                        if (selectNdx > -1 && row > -1) {
                            dataGrid.CurrentCell = dataGrid.Rows[row].Cells[selectNdx];
                            dataGrid.CurrentCell.Selected = true;
                            dataGrid.FirstDisplayedScrollingRowIndex = dataGrid.CurrentCell.RowIndex;
                        }
                    }
                    else {
                        SelectRow(row);
                    }
                }
            }
        }

        /// <summary>
        /// Re-finds a row by the key values RowKeys returned. Keys named ShrDescr or RawDefDesc are
        /// looked up in the DTKeyColumn column. Every key column must exist or nothing is selected;
        /// the first row whose trimmed cells equal all the trimmed key values is selected, with
        /// column 1 as current cell, and scrolled into view.
        /// </summary>
        public void SelectRow(Dictionary<string, string> rowKeys) {
            if (dataGrid.Rows.Count > 0 && rowKeys.Count > 0) {
                List<string> keys = new List<string>(rowKeys.Keys);
                bool foundkeys = true;
                string key = string.Empty;
                foreach (string k in keys) {
                    key = k;
                    if (k == VDataColumn.ShrDescr.ToString() || k == DDataColumn.RawDefDesc.ToString()) {
                        key = JalleRio.Properties.Resources.DTKeyColumn;
                    }
                    if (!dataGrid.Columns.Contains(key)) {
                        foundkeys = false;
                        break;
                    }
                }
                if (foundkeys) {
                    foreach (DataGridViewRow r in dataGrid.Rows) {
                        foundkeys = true;
                        foreach (string k in keys) {
                            key = k;
                            if (k == VDataColumn.ShrDescr.ToString() || k == DDataColumn.RawDefDesc.ToString()) {
                                key = JalleRio.Properties.Resources.DTKeyColumn;
                            }
                            if (string.Compare(r.Cells[key].Value.ToString().Trim(), rowKeys[k].Trim()) != 0) {
                                foundkeys = false;
                                break;
                            }
                        }
                        if (foundkeys) {
                            dataGrid.CurrentCell = dataGrid.Rows[r.Index].Cells[1];
                            r.Selected = true;
                            dataGrid.FirstDisplayedScrollingRowIndex = r.Index;
                            break;
                        }
                    }
                }
            }
        }
        #endregion
        #region search
        /// <summary>
        /// Starts a case-insensitive search from the current cell; an empty text returns false and
        /// clears the search.
        /// </summary>
        public Boolean FindText(string text) {
            searchText = text.ToUpper();
            if (searchText.Length > 0) {
                return foundText(true);
            }
            else return false;
        }

        /// <summary>
        /// Continues the last search; returns false when there is none or when a previous call ran
        /// out of matches.
        /// </summary>
        public Boolean FindNext() {
            if (searchText.Length > 0) {
                return foundText(false);
            }
            else return false;
        }

        /// <summary>
        /// Searches visible cells in row order, wrapping from the last cell to the first. A new
        /// search first tests the current cell: if it matches it stays put, and the stopping point
        /// moves one cell back so later FindNext calls test every other cell once. If it does not
        /// match, the scan runs from the next cell round to the current one. Each call stops at the
        /// stopping point, and a call that finds nothing clears the search text, so the next
        /// FindNext returns false.
        /// </summary>
        private Boolean foundText(Boolean newSearch) {
            if (dataGrid.CurrentCell == null) {
                // With no current cell the search starts at column 1, row 1 (the indexer takes the
                // column first), so the grid needs at least two rows and two columns here.
                dataGrid.CurrentCell = dataGrid[1, 1];
            }
            bool found = false;
            if (newSearch) {
                searchRow = dataGrid.CurrentCell.RowIndex;
                searchCol = dataGrid.CurrentCell.ColumnIndex;
                found = dataGrid.Columns[searchCol].Visible && dataGrid.CurrentCell.FormattedValue.ToString().ToUpper().Contains(searchText);
            }
            if (found) {
                // Steps the stopping point back one cell, wrapping to the last column of the
                // previous row, or from row 0 to the last row.
                if (searchCol == 0) {
                    searchCol = dataGrid.Columns.Count - 1;
                    if (searchRow == 0) {
                        searchRow = dataGrid.Rows.Count - 1;
                    }
                    else {
                        searchRow--;
                    }
                }
                else {
                    searchCol--;
                }
            }
            else {
                int currCol = dataGrid.CurrentCell.ColumnIndex;
                int currRow = dataGrid.CurrentCell.RowIndex;
                do {
                    if (currCol == dataGrid.Columns.Count - 1) {
                        currCol = 0;
                        if (currRow == dataGrid.Rows.Count - 1) {
                            currRow = 0;
                        }
                        else {
                            currRow++;
                        }
                    }
                    else {
                        currCol++;
                    }
                    if (dataGrid.Columns[currCol].Visible && dataGrid.Rows[currRow].Cells[currCol].FormattedValue.ToString().ToUpper().Contains(searchText)) {
                        dataGrid.CurrentCell = dataGrid[currCol, currRow];
                        found = true;
                        break;
                    }
                } while (currRow != searchRow || currCol != searchCol);
            }

            if (!found) {
                searchText = string.Empty;
            }
            return found;
        }
        #endregion
        /// <summary>
        /// Multi-data grids select cells and other grids select whole rows, so the matching
        /// selection collection is tested.
        /// </summary>
        public Boolean NoRowSelected() {
            if (multData) {
                return dataGrid.SelectedCells.Count == 0;
            }
            else {
                return dataGrid.SelectedRows.Count == 0;
            }
        }

        /// <summary>
        /// Grid index of the first selected row, or of the first selected cell's row in multi-data
        /// mode, or -1 when nothing is selected.
        /// </summary>
        public int CurrentRowIndex() {
            if (multData) {
                if (dataGrid.SelectedCells.Count > 0) {
                    return dataGrid.SelectedCells[0].RowIndex;
                }
            }
            else {
                if (dataGrid.SelectedRows.Count > 0) {
                    return dataGrid.SelectedRows[0].Index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns the key values that identify a row so SelectRow(Dictionary) can find it again
        /// after a sort. Variables tables give PARTNO and ShrDescr, attribute tables Subgroup,
        /// Supplier and RawDefDesc, each only if its column exists; multi-data mode uses the
        /// current column's Tag and that retrieval's R{n}ShrDescr. Description keys hold the
        /// DTKeyColumn cell under the ShrDescr or RawDefDesc name, and SelectRow maps them back.
        /// Returns null when row is past the end or the table kind has no keys.
        /// </summary>
        public Dictionary<string, string> RowKeys(int row) {
            if (row == -1) {
                row = 0; // can have a header but no data
            }
            if (row < dataGrid.Rows.Count && (((dcType == DataColumnType.Variables || dcType == DataColumnType.Attributes || multData) || monitorData))) {
                Dictionary<string, string> keys = new Dictionary<string, string>();
                string part = VDataColumn.PARTNO.ToString();
                string desc = VDataColumn.ShrDescr.ToString();
                string value = JalleRio.Properties.Resources.DTKeyColumn;
                if (multData) {
                    DataGridViewColumn col = dataGrid.Columns[dataGrid.CurrentCell.ColumnIndex];
                    // RowIndex also starts with 'R', so it is excluded to keep only retrieval
                    // columns; an empty selected cell leaves the dictionary empty.
                    if (col.Name.StartsWith("R") && col.Name != VDataColumn.RowIndex.ToString()) {
                        if (dataGrid.SelectedCells.Count > 0 && dataGrid.SelectedCells[0].Value.ToString().Length > 0) {
                            keys.Add(part, col.Tag.ToString());
                            string index = "R";
                            for (int i = 1; i < col.Name.Length; i++)
                                if (col.Name[i] >= '0' && col.Name[i] <= '9') {
                                    index += col.Name[i].ToString();
                                }
                                else {
                                    break;
                                }
                            value = index + desc;
                            if (dataGrid.Columns.Contains(value)) {
                                keys.Add(desc, dataGrid.Rows[row].Cells[value].FormattedValue.ToString());
                            }
                        }
                    }
                }
                else {
                    if (dcType == DataColumnType.Attributes) {
                        part = DDataColumn.Supplier.ToString();
                        desc = DDataColumn.RawDefDesc.ToString();
                        string subgp = DDataColumn.Subgroup.ToString();
                        if (dataGrid.Columns.Contains(subgp)) {
                            keys.Add(subgp, dataGrid.Rows[row].Cells[subgp].FormattedValue.ToString().Trim());
                        }
                    }
                    if (dataGrid.Columns.Contains(part)) {
                        keys.Add(part, dataGrid.Rows[row].Cells[part].FormattedValue.ToString().Trim());
                    }
                    if (dataGrid.Columns.Contains(value)) {
                        keys.Add(desc, dataGrid.Rows[row].Cells[value].FormattedValue.ToString());
                    }
                }
                return keys;
            }
            return null;
        }

        /// <summary>
        /// Retrieval of the current cell: the digits after 'R' in a multi-data column name (R12XBar
        /// gives 12), the row's StatsIdx in monitor mode, and 0 otherwise, including for
        /// non-retrieval columns.
        /// </summary>
        public int RetrievalIndex() {
            if (multData) {
                DataGridViewColumn col = dataGrid.Columns[dataGrid.CurrentCell.ColumnIndex];
                if (col.Name.StartsWith("R") && col.Name != VDataColumn.RowIndex.ToString()) {
                    string num = string.Empty;
                    for (int i = 1; i < col.Name.Length; i++)
                        if (col.Name[i] >= '0' && col.Name[i] <= '9') {
                            num += col.Name[i].ToString();
                        }
                        else {
                            break;
                        }
                    if (num.Length > 0) 
                        return Convert.ToInt32(num);
                }
            }
            else if (monitorData) {
                return Convert.ToInt32(dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells["StatsIdx"].Value.ToString());
            }
            return 0;
        }

        /// <summary>
        /// On a right click the clicked cell becomes current and, unless it (or its row outside
        /// multi-data mode) is already selected, the selection is replaced by it, so a context menu
        /// acts on the clicked item while an existing selection that includes it is kept.
        /// </summary>
        private void dataGrid_MouseDown(object sender, MouseEventArgs e) {
            if (e.Button == MouseButtons.Right) {
                DataGridView.HitTestInfo hitTest = dataGrid.HitTest(e.X, e.Y);
                if (hitTest.Type == DataGridViewHitTestType.Cell) {
                    dataGrid.CurrentCell = dataGrid.Rows[hitTest.RowIndex].Cells[hitTest.ColumnIndex];
                    if (multData) {
                        if (!dataGrid.CurrentCell.Selected) {
                            dataGrid.ClearSelection();
                            dataGrid.CurrentCell.Selected = true;
                        }
                    }
                    else {
                        if (!dataGrid.Rows[hitTest.RowIndex].Selected) {
                            dataGrid.ClearSelection();
                            dataGrid.Rows[hitTest.RowIndex].Selected = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the table as HTML: an optional retrieval header row whose cells span their
        /// column counts, a row of visible column headers, then the body from fillRowsForHTML. A
        /// table bgcolor is written when the default cell colour is not white or
        /// alwaysIncludeBackgroundColor is set, and the pair of strings from BuildFontString wraps
        /// each header's text.
        /// </summary>
        public string HtmlBody(bool alwaysIncludeBackgroundColor = false) {
            string bodyAtts = string.Empty;
            string fntFmt1 = string.Empty;
            string fntFmt2 = string.Empty;
            HTML.BuildFontString(ref fntFmt1, ref fntFmt2, dataGrid.Font);
            if (sysWide != null) {
                bodyAtts = sysWide.GetStr(SysItem.HTMLBodyAttr.ToString());
            }
            string htmStr = HTML.TableTag("<table" + HTML.DefaultTableAttr() + ">", bodyAtts);
            if (dataGrid.DefaultCellStyle.BackColor != Color.White | alwaysIncludeBackgroundColor) {
                htmStr = HTML.TableTag(htmStr, " bgcolor=" + HSIStrings.ColorAsString(dataGrid.DefaultCellStyle.BackColor, true));
            }
            htmStr += crlf;
            string str1 = string.Empty;

            if (multData) {
                str1 += "<th></th>";
                for (int i = 1; i < hdrGrid.Columns.Count; i++) {
                    int size = 1;
                    // A header spanning 3 columns becomes a th with colspan="3"; a span of 1, or
                    // an untagged header, gets no attribute.
                    if (hdrGrid.Columns[i].Tag is int && (int)hdrGrid.Columns[i].Tag > 0) {
                        size = (int)hdrGrid.Columns[i].Tag;
                    }
                    string span = string.Empty;
                    if (size > 1) {
                        span = " colspan=\"" + size.ToString() + "\"";
                    }

                    str1 += "<th" + span + ">" + fntFmt1 + HTML.CheckBlank(hdrGrid.Columns[i].HeaderText) + fntFmt2 + "</th>";
                }
                str1 = "<tr bgcolor=White>" + str1 + "</tr>" + crlf;
            }
            string str2 = string.Empty;
            foreach (DataGridViewColumn dgvc in dataGrid.Columns) {
                if (!dgvc.Visible) continue;
                str2 += "<th>" + fntFmt1 + HTML.CheckBlank(dgvc.HeaderText) + fntFmt2 + "</th>" + crlf;
            }
            htmStr += str1 + "<tr bgcolor=White>" + str2 + "</tr>" + crlf;
            htmStr += fillRowsForHTML();
            htmStr += "</table>";
            return htmStr;
       }

        /// <summary>
        /// Builds the HTML rows; each row's first visible cell is written as a th and the rest as
        /// right-aligned td cells. The row bgcolor comes from the RTF column in Variables and Chart
        /// tables, from the stripe pattern when the two row styles differ, and is left out
        /// otherwise; only the RTF case picks a contrasting text colour. Multi-data tables with
        /// R0RTF go to buildMultDataTableHTMLForRTFColors instead.
        /// </summary>
        private string fillRowsForHTML() {
            if (multData && dataGrid.Columns.Contains("R0" + VDataColumn.RTF.ToString())) {
                return buildMultDataTableHTMLForRTFColors();
            }
            string body = string.Empty;
            int rowclrindx = 0;
            int dClrCol = -1;
            List<int> mClrCols = new List<int>();
            foreach (DataGridViewRow dgvRow in dataGrid.Rows) {
                bool setBkColor = false;
                string rowAtt = string.Empty;
                string fontFmt = string.Empty;
                string bkColor = string.Empty;
                Color bgcolor = dataGrid.BackgroundColor;
                Color fgcolor = dataGrid.ForeColor;
                if ((dcType == DataColumnType.Variables || dcType == DataColumnType.Chart) && dataGrid.Columns.Contains(VDataColumn.RTF.ToString())) {
                    if (colorList == null) {
                        colorList = RTFColors.GetRTFColorList(cfg);
                    }
                    if (rowclrindx == 0) {
                        for (int i = dataGrid.Columns.Count - 1; i > 0; i--) {
                            if (dataGrid.Columns[i].Name == VDataColumn.RTF.ToString()) {
                                dClrCol = i;
                                break;
                            }
                        }
                    }
                    int rtfNum = Convert.ToInt32(dgvRow.Cells[dClrCol].Value);
                    bgcolor = RTFColors.GetColorForRTFValue(rtfNum, colorList);
                    fgcolor = RTFColors.DeterminForeColorForVisibility(bgcolor, dataGrid.ForeColor);
                    setBkColor = true;
                    rowclrindx++;
                }
                else if (dataGrid.DefaultCellStyle.BackColor != dataGrid.AlternatingRowsDefaultCellStyle.BackColor) {
                    if ((rowclrindx % 2) == 0) {
                        bgcolor = dataGrid.DefaultCellStyle.BackColor;
                    }
                    else {
                        bgcolor = dataGrid.AlternatingRowsDefaultCellStyle.BackColor;
                    }
                    setBkColor = true;
                    rowclrindx++;
                }
                // The two strings BuildFontString returns for this row's text colour open and
                // close each cell's text.
                HTML.BuildFontString(ref fontFmt, ref bkColor, dataGrid.Font, fgcolor);
                foreach (DataGridViewCell rCell in dgvRow.Cells) {
                    if (!dataGrid.Columns[rCell.ColumnIndex].Visible) {
                        continue;
                    }
                    if (rowAtt.Length == 0) {
                        rowAtt += "<th>" + fontFmt + HTML.CheckBlank(rCell.FormattedValue.ToString()) + bkColor + "</th>";
                    }
                    else {
                        rowAtt += "<td align=right>" + fontFmt + HTML.CheckBlank(rCell.FormattedValue.ToString()) + bkColor + "</td>";
                    }
                }
                if (setBkColor) {
                    body += string.Format("<tr bgcolor={0}>{1}</tr>{2}", HSIStrings.ColorAsString(bgcolor, true), rowAtt, crlf);
                }
                else {
                    body += string.Format("<tr>{0}</tr>{1}", rowAtt, crlf);
                }
            }
            return body;
        }

        /// <summary>
        /// HTML counterpart of getRTFBodyMultDataTblRTFColors: within each retrieval's span up to
        /// its RTF column, cells named for the retrieval's data columns get a td bgcolor from the
        /// row's RTF value and a contrasting font colour when that value parses, and other visible
        /// cells are written plain. RTF column positions are recorded while body is still empty,
        /// that is while reading the first row.
        /// </summary>
        private string buildMultDataTableHTMLForRTFColors() {
            string body = string.Empty;
            string bkColor = string.Empty;
            List<int> testCols = new List<int>();
            int rowindx = 0;
            foreach (DataGridViewRow dgvRow in dataGrid.Rows) {
                int rNdx = 0;
                string cntCol = "R" + rNdx.ToString() + VDataColumn.RTF.ToString();
                string dataCol = "R" + rNdx.ToString() + "DATA";
                string xbarCol = "R" + rNdx.ToString() + "XBar";
                string rangeCol = "R" + rNdx.ToString() + "Range";
                string mrangeCol = "R" + rNdx.ToString() + "MRange";
                int colNdx = 0;
                bool textFmt;
                string cellAtt = string.Empty;
                while (true) {
                    string fontFmt = string.Empty;
                    string bkNAColor = string.Empty;
                    HTML.BuildFontString(ref fontFmt, ref bkNAColor, dataGrid.Font, dataGrid.ForeColor);
                    if (dataGrid.Columns[colNdx].Name == dataCol + "1" || dataGrid.Columns[colNdx].Name == xbarCol || dataGrid.Columns[colNdx].Name == rangeCol || dataGrid.Columns[colNdx].Name == mrangeCol) {
                        if (body == string.Empty) {
                            for (int k = colNdx; k < dataGrid.Columns.Count; k++) {
                                if (dataGrid.Columns[k].Name == cntCol) {
                                    testCols.Add(k);
                                    break;
                                }
                            }

                        }
                        textFmt = false;
                        int rtfNum;
                        if (int.TryParse(dgvRow.Cells[testCols[rNdx]].Value.ToString(), out rtfNum)) {
                            if (colorList == null) {
                                colorList = RTFColors.GetRTFColorList(cfg);
                            }
                            Color bgcolor = RTFColors.GetColorForRTFValue(rtfNum, colorList);
                            bkColor = HSIStrings.ColorAsString(bgcolor, true);
                            textFmt = true;
                            Color fgcolor = RTFColors.DeterminForeColorForVisibility(bgcolor, dataGrid.ForeColor);
                            HTML.BuildFontString(ref fontFmt, ref bkNAColor, dataGrid.Font, fgcolor);
                        }
                        for (int j = colNdx; j < testCols[rNdx]; j++) {
                            string tmp = dgvRow.Cells[j].OwningColumn.Name;
                            if ((tmp.Contains(dataCol) || tmp.Contains(xbarCol) || tmp.Contains(rangeCol) || tmp.Contains(mrangeCol)) && textFmt) {
                                cellAtt += "<td align=right bgcolor=" + bkColor + ">" + fontFmt + HTML.CheckBlank(dgvRow.Cells[j].FormattedValue.ToString()) + bkNAColor + "</td>";
                            }
                            else if (dataGrid.Columns[dgvRow.Cells[j].ColumnIndex].Visible) {
                                cellAtt += "<td align=right>" + fontFmt + HTML.CheckBlank(dgvRow.Cells[j].FormattedValue.ToString()) + bkNAColor + "</td>";
                            }
                        }
                        colNdx = testCols[rNdx] + 1;
                        if (colNdx >= dataGrid.Columns.Count) {
                            break;
                        }
                        rNdx++;
                        cntCol = "R" + rNdx.ToString() + VDataColumn.RTF.ToString();
                        dataCol = "R" + rNdx.ToString() + "DATA";
                        xbarCol = "R" + rNdx.ToString() + "XBar";
                        rangeCol = "R" + rNdx.ToString() + "Range";
                        mrangeCol = "R" + rNdx.ToString() + "MRange";
                    }
                    else if (dataGrid.Columns[dgvRow.Cells[colNdx].ColumnIndex].Visible) {
                        cellAtt += "<td align=right>" + fontFmt + HTML.CheckBlank(dgvRow.Cells[colNdx].FormattedValue.ToString()) + bkNAColor + "</td>";
                        colNdx++;
                    }
                    else {
                        colNdx++;
                        if (colNdx >= dataGrid.Columns.Count) {
                            break;
                        }
                    }
                }
                // Here rowindx advances only in the striping branch, the only place it is read.
                if (dataGrid.DefaultCellStyle.BackColor != dataGrid.AlternatingRowsDefaultCellStyle.BackColor) {
                    if ((rowindx % 2) == 0) {
                        bkColor = HSIStrings.ColorAsString(dataGrid.DefaultCellStyle.BackColor, true);
                    }
                    else {
                        bkColor = HSIStrings.ColorAsString(dataGrid.AlternatingRowsDefaultCellStyle.BackColor, true);
                    }
                    body += "<tr bgcolor = " + bkColor + ">" + cellAtt + "</tr>" + crlf;
                    rowindx++;
                }
                else {
                    body += "<tr>" + cellAtt + "</tr>" + crlf;
                }
            }
            return body;
        }

        /// <summary>
        /// Gives callers direct access to the inner data grid.
        /// </summary>
        public DataGridView DataGrid() { return dataGrid; }

        /// <summary>
        /// Mirrors a horizontal scroll of hdrGrid onto dataGrid. The scrolling flag keeps the other
        /// grid's handler from writing the offset back should setting it raise that grid's Scroll
        /// event.
        /// </summary>
        private void dataGridHdr_Scroll(object sender, ScrollEventArgs e) {
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll && !scrolling) {
                scrolling = true;
                dataGrid.HorizontalScrollingOffset = e.NewValue;
                scrolling = false;
            }
        }

        /// <summary>
        /// Mirrors horizontal scrolling of the data grid onto the header grid, only while the
        /// header grid is shown.
        /// </summary>
        private void dataGrid_Scroll(object sender, ScrollEventArgs e) {
            if (hdrGrid.Visible && e.ScrollOrientation == ScrollOrientation.HorizontalScroll && !scrolling) {
                scrolling = true;
                hdrGrid.HorizontalScrollingOffset = e.NewValue;
                scrolling = false;
            }
        }

        /// <summary>
        /// Keeps the header grid aligned when a data column's width changes outside the resize
        /// methods. Untagged columns belong to the traceability span, and tagged ones to the
        /// retrieval whose number is read from the name, as R3DATA1 gives 3. dataResize is passed
        /// as true so the header follows the new data width even below the width its text needs.
        /// </summary>
        private void dataGrid_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e) {
            if (hdrGrid.Visible && !sizing) {
                sizing = true;
                if (e.Column.Tag == null) {
                    resizeTraceColumns(true);
                }
                else {
                    string rNum = string.Empty;
                    for (int i = 1; i < e.Column.Name.Length; i++)
                        if (e.Column.Name[i] >= '0' && e.Column.Name[i] <= '9') {
                            rNum += e.Column.Name[i].ToString();
                        }
                        else {
                            break;
                        }
                    int rNdx = 0;
                    if (int.TryParse(rNum, out rNdx)) {
                        if (hdrGrid.Columns.Contains(string.Format("r{0}", rNdx))) {
                            // Two is subtracted because resizeDataColumns adds it back to reach
                            // the header column.
                            int hdrGridIndex = hdrGrid.Columns[string.Format("r{0}", rNdx)].Index - 2;
                            resizeDataColumns(hdrGridIndex, rNdx, true);
                        }
                    }
                }
                sizing = false;
            }
        }

        /// <summary>
        /// hdrGrid holds no rows, so its height is kept equal to its column header row.
        /// </summary>
        private void hdrGrid_ColumnHeadersHeightChanged(object sender, EventArgs e) {
            hdrGrid.Height = hdrGrid.ColumnHeadersHeight;
        }

        public Boolean MultipleRetrievals() {
            return multData;
        }

        /// <summary>
        /// Maps the selected grid row back to its row in the source data. Multi-data: the
        /// R{n}OrgRowIndex value of the current retrieval, -1 when DBNull or when the current
        /// column is not a retrieval column. Monitor: the MonitorRow cell. Otherwise OrgRowIndex,
        /// or RowIndex minus 1 since RowIndex counts from 1 (RowIndex 5 gives 4). If none of these
        /// columns exists the grid row itself is returned; with nothing selected the result is -1.
        /// </summary>
        public int OriginalRetrievalRowIndex() {
            int result = CurrentRowIndex();
            if (result >= 0) {
                if (multData) {
                    DataGridViewColumn col = dataGrid.Columns[dataGrid.CurrentCell.ColumnIndex];
                    if (col.Name.StartsWith("R") && col.Name != VDataColumn.RowIndex.ToString()) {
                        string rNum = "R";
                        for (int i = 1; i < col.Name.Length; i++)
                            if (col.Name[i] >= '0' && col.Name[i] <= '9') {
                                rNum += col.Name[i].ToString();
                            }
                            else {
                                break;
                            }
                        string cNm = rNum + "OrgRowIndex";
                        if (dataGrid.Columns.Contains(cNm)) {
                            if (dataGrid.Rows[result].Cells[cNm].Value == DBNull.Value) {
                                result = -1;
                            }
                            else {
                                result = Convert.ToInt32(dataGrid.Rows[result].Cells[cNm].Value);
                            }
                        }
                    }
                    else {
                        result = -1;
                    }
                }
                else if (monitorData) {
                    result = Convert.ToInt32(dataGrid.Rows[dataGrid.CurrentCell.RowIndex].Cells["MonitorRow"].Value.ToString());
                }
                else {
                    string cName = "OrgRowIndex";
                    if (dataGrid.Columns.Contains(cName)) {
                        if (dataGrid.Rows[result].Cells[cName].Value == DBNull.Value) {
                            result = -1;
                        }
                        else {
                            result = Convert.ToInt32(dataGrid.Rows[result].Cells[cName].Value);
                        }
                    }
                    else {
                        cName = "RowIndex";
                        if (dataGrid.Columns.Contains(cName)) {
                            if (dataGrid.Rows[result].Cells[cName].Value == DBNull.Value) {
                                result = -1;
                            }
                            else {
                                result = Convert.ToInt32(dataGrid.Rows[result].Cells[cName].Value) - 1;
                            }
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Sorts the bound DataView when a header is clicked. The sort string starts with the
        /// clicked column, ascending unless its glyph already shows ascending, and adds ascending
        /// tie-break columns by table kind. In Variables tables clicking ShrDescr sorts by the
        /// DTKeyColumn column and other columns add it as a tie-break; in attribute tables
        /// Subgroup, Supplier and the key column break ties in an order set by the clicked column.
        /// sortcolumns may swap the main column for a numeric key column.
        /// </summary>
        private void dataGrid_ColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e) {
            string secondary = dataGrid.Columns[e.ColumnIndex].Name;
            string primary = JalleRio.Properties.Resources.DTKeyColumn;
            string val = string.Empty;
            string primaryCaption = secondary;
            string next = string.Empty;
            string next2 = string.Empty;
            string ignore = string.Empty;
            // Keys of the selected row are read before the sort so that row can be selected again
            // after it moves.
            Dictionary<string, string> keys = RowKeys(CurrentRowIndex());
            val = secondary;
            if ((dcType == DataColumnType.Variables || dcType == DataColumnType.VarsMonitor) && dataGrid.Columns.Contains(primary)) {
                if (secondary == VDataColumn.ShrDescr.ToString()) {
                    if (dataGrid.Columns.Contains(primary)) {
                        primaryCaption = primary;
                        val = secondary;
                    }
                }
                else {
                    if (dataGrid.Columns.Contains(primary)) {
                        next = primary;
                    }
                }
            }
            else if (dcType == DataColumnType.Attributes || dcType == DataColumnType.AttrsMonitor) {
                if (secondary == DDataColumn.RawDefDesc.ToString()) {
                    if (dataGrid.Columns.Contains(primary)) {
                        primaryCaption = primary;
                        val = secondary;
                    }
                    if (dataGrid.Columns.Contains(DDataColumn.Subgroup.ToString())) {
                        next = DDataColumn.Subgroup.ToString();
                    }
                    if (dataGrid.Columns.Contains(DDataColumn.Supplier.ToString())) {
                        next2 = DDataColumn.Supplier.ToString();
                    }
                }
                else if (dataGrid.Columns[e.ColumnIndex].Name == DDataColumn.Subgroup.ToString()) {
                    if (dataGrid.Columns.Contains(DDataColumn.Supplier.ToString())) {
                        next = DDataColumn.Supplier.ToString();
                    }
                    if (dataGrid.Columns.Contains(primary)) {
                        next2 = primary;
                    }
                }
                else if (secondary == DDataColumn.Supplier.ToString()) {
                    if (dataGrid.Columns.Contains(DDataColumn.Subgroup.ToString())) {
                        next = DDataColumn.Subgroup.ToString();
                    }
                    if (dataGrid.Columns.Contains(primary)) {
                        next2 = primary;
                    }
                }
                else {
                    if (dataGrid.Columns.Contains(DDataColumn.Subgroup.ToString())) {
                        next = DDataColumn.Subgroup.ToString();
                    }
                    if (dataGrid.Columns.Contains(DDataColumn.Supplier.ToString())) {
                        next2 = DDataColumn.Supplier.ToString();
                    }
                    if (dataGrid.Columns.Contains(primary)) {
                        ignore = primary;
                    }
                }
            }
            string defaultDirection = " Asc";
            if (val.Length > 0) {
                if (dataGrid.Columns[val].HeaderCell.SortGlyphDirection == SortOrder.Ascending) {
                    defaultDirection = " Desc";
                }
            }
            else {
                if (dataGrid.Columns[secondary].HeaderCell.SortGlyphDirection == SortOrder.Ascending) {
                    defaultDirection = " Desc";
                }
            }
            // The horizontal scroll position is saved and restored around the sort and
            // reselection, which can move it.
            int oldOffset = dataGrid.HorizontalScrollingOffset;
            primaryCaption = sortcolumns(primaryCaption);
            string sortStr = primaryCaption + defaultDirection;
            if (next.Length > 0) {
                sortStr += ", " + next + " Asc";
            }
            if (next2.Length > 0) {
                sortStr += ", " + next2 + " Asc";
            }
            if (ignore.Length > 0) {
                sortStr += ", " +  ignore + " Asc";
            }
            // The cast yields null when nothing is bound, in which case no sort is applied.
            if ((DataTable)dataGrid.DataSource != null) {
                DataView dv = ((DataTable)dataGrid.DataSource).DefaultView;
                dv.Sort = sortStr;
            }
            if (val.Length > 0) {
                if (defaultDirection == " Asc") {
                    dataGrid.Columns[val].HeaderCell.SortGlyphDirection = SortOrder.Ascending;
                }
                else {
                    dataGrid.Columns[val].HeaderCell.SortGlyphDirection = SortOrder.Descending;
                }
            }
            if (keys != null) {
                SelectRow(keys);
            }
            dataGrid.HorizontalScrollingOffset = oldOffset;
        }

        /// <summary>
        /// Prepares a numeric sort key for a column whose text should sort by value. Each row's
        /// text, upper-cased and trimmed, is parsed as a number (a trailing % removed), a
        /// date-time, W{week} {year}, H{hour} {month}/{day} or Q{quarter} {year}, and the result
        /// goes into a hidden double column "Sort Column"; NA, NONE, *, NOT SET and blanks get
        /// double.MinValue so they sort first when ascending. If any value fits none of these, the
        /// original column name is returned and the text sort is used.
        /// </summary>
        private string sortcolumns(string sortColStr) {
            if (dataGrid.DataSource == null || string.IsNullOrEmpty(sortColStr)) {
                return sortColStr;
            }

            // A name that is not a grid column, or an unbound grid, is returned unchanged.
            int sortColIndex = 0;
            if (dataGrid.Columns.Contains(sortColStr)) {
                sortColIndex = dataGrid.Columns[sortColStr].Index;
            }
            else {
                return sortColStr;
            }


            if (!datatable.Columns.Contains("Sort Column")) {
                datatable.Columns.Add("Sort Column", typeof(double));
            }

            // A column added to a bound DataTable is generated at the end of the grid, so the last
            // grid column is taken to be "Sort Column" and hidden. Row values are read by the grid
            // column's index, which relies on the grid and table columns sharing one order.
            int colIndex = dataGrid.Columns.Count - 1;
            dataGrid.Columns[colIndex].Visible = false;

            bool success = true;

            for (int i = 0; i < datatable.Rows.Count; i++) {
                string origVal = datatable.Rows[i][sortColIndex].ToString().ToUpper().Trim();
                if (origVal != "NA" && origVal != "NONE" && origVal != "*" && origVal != "NOT SET" && origVal != "") {
                    if (origVal.LastIndexOf("%") == origVal.Length - 1) {
                        origVal = origVal.Substring(0, origVal.Length - 1).Trim();
                    }
                    double val;
                    DateTime dt;
                    if (double.TryParse(origVal, out val)) {
                        datatable.Rows[i][colIndex] = val;
                    }
                    else if (DateTime.TryParse(origVal, out dt)) {
                        datatable.Rows[i][colIndex] = dt.Ticks;
                    }
                    else if (Regex.IsMatch(origVal, @"^W\d+\s\d+$")) { //W{week} {year}
                        string[] values = origVal.Split(' ');
                        values[0] = values[0].Replace("W", "");
                        int week = int.Parse(values[0]);
                        int year = int.Parse(values[1]);
                        // Week w of year y becomes y × 100 + w, so W7 123 gives 12307 and weeks
                        // order within their year.
                        datatable.Rows[i][colIndex] = year * 100 + week;
                    }
                    else if (Regex.IsMatch(origVal, @"^H\d+\s\d+/\d+$")) { //H{hour} {MM}/{dd}
                        string[] values = origVal.Split(' ');
                        values[0] = values[0].Replace("H", "");
                        int hour = int.Parse(values[0]);
                        string[] values2 = values[1].Split('/');
                        int month = int.Parse(values2[0]);
                        int day = int.Parse(values2[1]);
                        // Only month, day and hour matter here, so a fixed year 1 is used and the
                        // ticks order the values within a year.
                        dt = new DateTime(1, month, day, hour, 1, 1);
                        datatable.Rows[i][colIndex] = dt.Ticks;
                    }
                    else if (Regex.IsMatch(origVal, @"^Q\d\s\d+$")) { //Q{quarter} {year}
                        string[] values = origVal.Split(' ');
                        values[0] = values[0].Replace("Q", "");
                        int quarter = int.Parse(values[0]);
                        int year = int.Parse(values[1]);
                        // Quarter q of year y becomes y × 10 + q, so Q3 123 gives 1233.
                        datatable.Rows[i][colIndex] = year * 10 + quarter;
                    }
                    else {
                        success = false;
                        break;
                    }
                }
                else {
                    datatable.Rows[i][colIndex] = double.MinValue;
                }
            }
            if (!success) {
                return sortColStr;
            }
            return "Sort Column";
        }

        /// <summary>
        /// Title written into the HTML page title and heading by SaveAsFile when addTitles is set.
        /// </summary>
        public string PrintTitle {
            get { return printTitle; }
            set { printTitle = value; }
        }

        /// <summary>
        /// Marks a cell with the grid's selection colours as a lasting highlight; DesktopXml later
        /// finds highlighted cells by this back colour.
        /// </summary>
        public void HighlightCell(int row, string col) {
            dataGrid.Rows[row].Cells[col].Style.BackColor = dataGrid.DefaultCellStyle.SelectionBackColor;
            dataGrid.Rows[row].Cells[col].Style.ForeColor = dataGrid.DefaultCellStyle.SelectionForeColor;
        }

        /// <summary>
        /// Highlights every DATA cell whose double value equals val exactly; cells holding other
        /// types are skipped.
        /// </summary>
        public void HighlightCell(double val) {
            string dataRoot = VDataColumn.DATA1.ToString().Substring(0, VDataColumn.DATA1.ToString().Length - 1);
            for (int i = 0; i < dataGrid.Columns.Count; i++) {
                if (dataGrid.Columns[i].Name.StartsWith(dataRoot)) {
                    foreach (DataGridViewRow r in dataGrid.Rows) {
                        if (r.Cells[i].Value is double && (double)r.Cells[i].Value == val) {
                            r.Cells[i].Style.BackColor = dataGrid.DefaultCellStyle.SelectionBackColor;
                            r.Cells[i].Style.ForeColor = dataGrid.DefaultCellStyle.SelectionForeColor;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Collects the distinct double values of highlighted DATA cells and, if there are any,
        /// adds a selectcells element with one value child per value to elem. Values are written
        /// with double.ToString, so the current culture's number format applies.
        /// </summary>
        public void DesktopXml(XmlElement elem) {
            List<double> data = new List<double>();
            string dataRoot = VDataColumn.DATA1.ToString().Substring(0, VDataColumn.DATA1.ToString().Length - 1);
            for (int i = 0; i < dataGrid.Columns.Count; i++) {
                if (dataGrid.Columns[i].Name.StartsWith(dataRoot)) {
                    foreach (DataGridViewRow r in dataGrid.Rows) {
                        if (r.Cells[i].Style.BackColor == dataGrid.DefaultCellStyle.SelectionBackColor) {
                            if (r.Cells[i].Value is double && !data.Contains((double)r.Cells[i].Value)) {
                                data.Add((double)r.Cells[i].Value);
                            }
                        }
                    }
                }
            }
            if (data.Count > 0) {
                XmlElement xmlCells = elem.OwnerDocument.CreateElement("selectcells");
                elem.AppendChild(xmlCells);
                foreach (double d in data) {
                    XML.AppendChild(xmlCells, "value", d.ToString());
                }
            }
        }

        /// <summary>
        /// Sets the parent form's background image layout to Zoom and then Stretch, so it ends as
        /// Stretch; the control must be on a form for ParentForm to be set.
        /// </summary>
        private void dataGrid_DoubleClick(object sender, EventArgs e) {
            ParentForm.BackgroundImageLayout = ImageLayout.Zoom;
            ParentForm.BackgroundImageLayout = ImageLayout.Stretch;
        }

        /// <summary>
        /// Sends the grid through ow in the same layout as GetText: retrieval headers in multi-data
        /// mode, column headers, all rows as one block, then the footnotes for cells with line
        /// breaks. Headers use hdrGrid's row-header colours, and rows use the grid's text and
        /// default back colour without striping or RTF colours.
        /// </summary>
        internal void AppendWord(OfficeWord ow) {
            string newLine = "\r\n";
            if (multData) {
                string row1 = string.Empty;
                row1 += "\t";
                for (int i = 1; i < hdrGrid.Columns.Count; i++) {
                    row1 += hdrGrid.Columns[i].HeaderText;
                    int size = 1;
                    if (hdrGrid.Columns[i].Tag is int && (int)hdrGrid.Columns[i].Tag > 0) {
                        size = (int)hdrGrid.Columns[i].Tag;
                    }
                    if (i == hdrGrid.Columns.Count - 1) {
                        --size;
                    }
                    if (size > 0) {
                        row1 += new string('\t', size);
                    }
                }
                ow.AddTextToDocument(row1, hdrGrid.RowHeadersDefaultCellStyle.ForeColor, hdrGrid.RowHeadersDefaultCellStyle.BackColor, hdrGrid.Font);
            }

            string row2 = string.Empty;
            foreach (DataGridViewColumn dgvc in dataGrid.Columns) {
                if (dgvc.Visible) {
                    if (row2.Length > 0) row2 += "\t";
                    row2 += dgvc.HeaderText;
                }
            }
            ow.AddTextToDocument(row2, hdrGrid.RowHeadersDefaultCellStyle.ForeColor, hdrGrid.RowHeadersDefaultCellStyle.BackColor, hdrGrid.Font);
            
            List<string> multipleRows = new List<string>();
            StringBuilder next = new StringBuilder();
            foreach (DataGridViewRow r in dataGrid.Rows) {
                string rowStr = string.Empty;
                foreach (DataGridViewCell c in r.Cells) {
                    if (dataGrid.Columns[c.ColumnIndex].Visible) {
                        if (rowStr.Length > 0) rowStr += "\t";
                        string txt = c.FormattedValue.ToString().Trim();
                        if (txt.Contains("\r") || txt.Contains("\n")) { // problem with csv files
                            multipleRows.Add(txt);
                            rowStr += "[" + multipleRows.Count.ToString() + "]";
                        }
                        else {
                            rowStr += c.FormattedValue.ToString().Trim();
                        }
                    }
                }
                next.Append(rowStr + newLine);
            }
            ow.AddTextToDocument(next.ToString(), dataGrid.ForeColor, dataGrid.DefaultCellStyle.BackColor, dataGrid.Font);

            if (multipleRows.Count > 0) {
                next = new StringBuilder();
                for (int i = 0; i < multipleRows.Count; i++) {
                    string strm = string.Empty;
                    strm += newLine + "[" + (i + 1).ToString() + "]" + newLine;
                    strm += multipleRows[i] + newLine;
                    next.Append(strm);
                }
                ow.AddTextToDocument(next.ToString(), dataGrid.ForeColor, dataGrid.DefaultCellStyle.BackColor, dataGrid.Font);

            }
        }

        /// <summary>
        /// Returns a copy of the bound table, so callers can change it without touching the grid;
        /// the copy includes hidden columns and any "Sort Column" added by sorting.
        /// </summary>
        public DataTable GetParetoDataTable() {
            return ((DataTable)dataGrid.DataSource).Copy();
        }

        /// <summary>
        /// Formats a number with dec decimals, plus one when plusOne is set, in the invariant
        /// culture so the separator is always a dot; inDec and inExp override numDec and numExp for
        /// one call. A sentinel value gives an empty string. With a non-zero exponent the value is
        /// divided by ten to that power and E plus the exponent is appended, so 12340 with exp 3
        /// and dec 1 gives 12.3E3.
        /// </summary>
        public string formattedNumber(double value, bool plusOne, int? inDec = null, int? inExp = null) {
            int dec = numDec;
            int exp = numExp;
            if (inDec.HasValue) dec = inDec.Value;
            if (inExp.HasValue) exp = inExp.Value;
            string fmt = "0";
            if (HSIMath.IsSentinel(value)) {
                return string.Empty;
            }
            if (dec + (plusOne ? 1 : 0) > 0) {
                fmt += "." + new string('0', dec + (plusOne ? 1 : 0));
            }
            if (exp != 0) {
                return (value * Math.Pow(10, -exp)).ToString(fmt, System.Globalization.CultureInfo.InvariantCulture) + 'E' + exp.ToString();
            }
            else
                return value.ToString(fmt, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Switches the StatsIdx and MonitorRow lookups on for formatting, RetrievalIndex and
        /// OriginalRetrievalRowIndex.
        /// </summary>
        public bool MonitorData {
            set { monitorData = value; }
        }

        /// <summary>
        /// Per-retrieval lists for monitor tables, set from outside; the multi-retrieval FillGrid
        /// fills the same fields itself. In monitor mode dataGrid_CellFormatting indexes them by
        /// the row's StatsIdx value.
        /// </summary>
        public List<int> NumDecs {
            set { numDecs = value; }
        }

        public List<int> NumExps {
            set { numExps = value; }
        }

        public List<int> SubSizes {
            set { subSizes = value; }
        }
    }
}

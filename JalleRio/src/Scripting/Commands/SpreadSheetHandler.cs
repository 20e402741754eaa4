/*
 * Wraps a single SmartXLS WorkBook for scripts: choosing sheets, writing values and formulas,
 * styling fonts and borders, placing pictures, reading cells, columns and rows, and loading or
 * saving xlsx, xls or delimited text. Cells are addressed either by zero-based row and column or
 * by Excel names such as "B3"; CellNameToLocation converts names to zero-based coordinates so the
 * name overloads delegate to the numeric ones. Row and column calls carry no sheet argument, so
 * they act on whichever sheet sheetidx or setsheetbyname last selected. Automatic calculation is
 * off from construction until write turns it on, and calculate forces a recalculation in between.
 * filePath remembers the last file read successfully, which GetCellText uses to detect a
 * delimited-text source.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Drawing;

using IronPython.Runtime;
using SmartXLS;

namespace JalleRio.Scripting.Commands
{
    public class SpreadSheetHandler : CommandBase
    {
        /// <summary>
        /// Null until read succeeds; replacing the WorkBook in clear leaves it set.
        /// </summary>
        private string filePath = null;
        public SpreadSheetHandler(DEState state) : base(state)
        {
            // Formulas are not recalculated on each edit until calculate or write is called.
            WorkBook = new SmartXLS.WorkBook();
            WorkBook.AutoCalc = false;
            // Stored as a char; read accepts any value whose text form is exactly one character.
            readdelim = ',';
        }

        /// <summary>
        /// Gives scripts the underlying SmartXLS WorkBook for calls this wrapper lacks; after clear
        /// it returns the new instance.
        /// </summary>
        public WorkBook @internal
        {
            get { return WorkBook; }
        }

        /// <summary>
        /// Needed while AutoCalc is off so formula results read back by getcell reflect earlier
        /// setformula and setcell calls.
        /// </summary>
        public void calculate()
        {
            WorkBook.recalc();
        }

        protected WorkBook WorkBook { get; set; }

        #region Worksheet Routines

        public int sheetcnt
        {
            get { return WorkBook.NumSheets; }
        }

        public string sheetname
        {
            get { return WorkBook.getSheetName(sheetidx); }
        }

        /// <summary>
        /// Matches case-insensitively by comparing upper-cased names; the first match wins and its
        /// stored name is looked up again to get the index passed to sheetidx.
        /// </summary>
        public bool setsheetbyname(string name)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                WriteError("Sheet name cannot be empty.");
                return false;
            }
            else
            {
                for (int x = 0; x < sheetcnt; x++)
                {
                    if (WorkBook.getSheetName(x).ToUpper() == name.ToUpper())
                    {
                        sheetidx = WorkBook.findSheetByName(WorkBook.getSheetName(x));
                        return true;
                    }
                }
                WriteError("Sheet name not found.");
                return false;
            }
        }

        /// <summary>
        /// Zero-based index of the selected sheet in the workbook.
        /// </summary>
        public int sheetidx
        {
            get
            {
                return WorkBook.Sheet;
            }
            set
            {
                // An out-of-range value writes an error and leaves the selection unchanged instead
                // of throwing; with 3 sheets, setting 3 reports a maximum index of 2.
                if (value < 0 || value >= sheetcnt)
                {
                    WriteError("The sheet index specified (" + value + ") is beyond the maximum sheet index(" + (sheetcnt - 1) + ").");
                }
                else
                {
                    WorkBook.Sheet = value;
                }
            }
        }

        #endregion

        #region Set Cell Routines

        /// <summary>
        /// A null formula becomes an empty string; the only false return is for an empty cell name.
        /// </summary>
        public bool setformula(string name, string value)
        {
            if (string.IsNullOrEmpty(name))
            {
                WriteError("Cell name cannot be empty.");
                return false;
            }
            else
            {
                if (value == null)
                {
                    value = "";
                }
                WorkBook.setFormula(name, value);
                return true;
            }
        }

        /// <summary>
        /// No validation here; always returns true once SmartXLS accepts the call.
        /// </summary>
        public bool setformula(int row, int column, string value)
        {
            if (value == null)
            {
                value = "";
            }
            WorkBook.setFormula(row, column, value);
            return true;
        }

        /// <summary>
        /// An invalid cell name makes CellNameToLocation throw rather than return false.
        /// </summary>
        public bool setcell(string name, object value, bool isnumeric)
        {
            SpreadSheetHandler.Location loc = CellNameToLocation(name);
            return this.setcell(loc.Row, loc.Column, value, isnumeric);
        }

        /// <summary>
        /// A value is stored as a number only when isnumeric is set and its text parses as a
        /// double, e.g. "3.5" becomes 3.5 but "abc" is stored as text; null is stored as empty
        /// text. Always returns true.
        /// </summary>
        public bool setcell(int row, int column, object value, bool isnumeric)
        {
            if (value == null)
            {
                value = "";
            }
            double number;
            if (isnumeric && double.TryParse(value.ToString(), out number))
            {
                WorkBook.setNumber(row, column, number);
            }
            else
            {
                WorkBook.setText(row, column, value.ToString());
            }
            return true;
        }
        #endregion

        #region Cell Styling

        #region Column Width

        /// <summary>
        /// Width is in characters and SmartXLS takes 1/256ths of one, so the default 8 becomes
        /// 2048; autosizing is switched off first.
        /// </summary>
        public void setcolumnwidth(int column, int width = 8)
        {
            WorkBook.setColWidthAutoSize(column, false);
            WorkBook.setColWidth(column, width * 256);
        }

        public void autosizecolumn(int column)
        {
            WorkBook.setColWidthAutoSize(column, true);
        }

        /// <summary>
        /// The column name is converted with GetColumnNumber, e.g. "C" is 2; the letters are not
        /// validated.
        /// </summary>
        public void setcolumnwidth(string columnName, int width = 8)
        {
            WorkBook.setColWidthAutoSize(GetColumnNumber(columnName), false);
            WorkBook.setColWidth(GetColumnNumber(columnName), width * 256);
        }

        public void autosizecolumn(string columnName)
        {
            WorkBook.setColWidthAutoSize(GetColumnNumber(columnName), true);
        }
        #endregion

        #region Cell Font

        /// <summary>
        /// A single cell is styled as a one-cell range.
        /// </summary>
        public void setcellfont(string name, string color = "black", double size = 10, bool bold = false, bool italic = false, int orientation = 0)
        {
            SpreadSheetHandler.Location loc = CellNameToLocation(name);
            this.setrangefont(loc.Row, loc.Column, loc.Row, loc.Column, color, size, bold, italic, orientation);
        }

        public void setcellfont(int row, int column, string color = "black", double size = 10, bool bold = false, bool italic = false, int orientation = 0)
        {
            this.setrangefont(row, column, row, column, color, size, bold, italic, orientation);
        }

        public void setrangefont(string startname, string endname, string color = "black", double size = 10, bool bold = false, bool italic = false, int orientation = 0)
        {
            SpreadSheetHandler.Location startloc = CellNameToLocation(startname);
            SpreadSheetHandler.Location endloc = CellNameToLocation(endname);
            this.setrangefont(startloc.Row, startloc.Column, endloc.Row, endloc.Column, color, size, bold, italic, orientation);
        }

        /// <summary>
        /// Starts from the range's existing style and writes it back with only font size, bold,
        /// italic, orientation and color changed. Orientation 1 is clockwise, 2 counterclockwise,
        /// any other value none; a null or empty color falls back to black.
        /// </summary>
        public void setrangefont(int startrow, int startcolumn, int endrow, int endcolumn, string color = "black", double size = 10, bool bold = false, bool italic = false, int orientation = 0)
        {
            SmartXLS.RangeStyle style = WorkBook.getRangeStyle(startrow, startcolumn, endrow, endcolumn);
            // Points become twips through FontSizeToTwip, e.g. 10 becomes 200.
            style.FontSize = FontSizeToTwip(size);
            style.FontBold = bold;
            style.FontItalic = italic;
            switch (orientation)
            {
                case 1:
                    style.Orientation = RangeStyle.OrientationClockwise;
                    break;
                case 2:
                    style.Orientation = RangeStyle.OrientationCounterClockwise;
                    break;
                default:
                    style.Orientation = RangeStyle.OrientationNone;
                    break;
            }
            if (String.IsNullOrEmpty(color))
            {
                style.FontColor = Color.Black.ToArgb();
            }
            else
            {
                style.FontColor = Color.FromName(color).ToArgb();
            }
            WorkBook.setRangeStyle(style, startrow, startcolumn, endrow, endcolumn);
        }
        #endregion

        #region Cell Border

        /// <summary>
        /// Border colors default to null, meaning that side is left unchanged; type defaults to 2.
        /// </summary>
        public void setcellborder(string name, string topcolor = null, string bottomcolor = null, string leftcolor = null, string rightcolor = null, int type = 2)
        {
            SpreadSheetHandler.Location loc = CellNameToLocation(name);
            this.setrangeborder(loc.Row, loc.Column, loc.Row, loc.Column, topcolor, bottomcolor, leftcolor, rightcolor, type);
        }

        public void setcellborder(int row, int column, string topcolor = null, string bottomcolor = null, string leftcolor = null, string rightcolor = null, int type = 2)
        {
            this.setrangeborder(row, column, row, column, topcolor, bottomcolor, leftcolor, rightcolor, type);
        }

        public void setrangeborder(string startname, string endname, string topcolor = null, string bottomcolor = null, string leftcolor = null, string rightcolor = null, int type = 2)
        {
            SpreadSheetHandler.Location startloc = CellNameToLocation(startname);
            SpreadSheetHandler.Location endloc = CellNameToLocation(endname);
            this.setrangeborder(startloc.Row, startloc.Column, endloc.Row, endloc.Column, topcolor, bottomcolor, leftcolor, rightcolor, type);
        }

        /// <summary>
        /// A type outside 0 to 12 writes an error and changes nothing. Only sides given a non-empty
        /// color receive the type and color; the other sides keep their existing borders.
        /// </summary>
        public void setrangeborder(int startrow, int startcolumn, int endrow, int endcolumn, string topcolor = null, string bottomcolor = null, string leftcolor = null, string rightcolor = null, int type = 2)
        {
            if (type < 0 || type > 12)
            {
                WriteError("Invalid type value. Valid types are 0 through 12.");
            }
            else
            {
                SmartXLS.RangeStyle style = WorkBook.getRangeStyle(startrow, startcolumn, endrow, endcolumn);
                if (!String.IsNullOrEmpty(topcolor))
                {
                    style.TopBorder = (short)type;
                    style.TopBorderColor = Color.FromName(topcolor).ToArgb();
                }
                if (!String.IsNullOrEmpty(bottomcolor))
                {
                    style.BottomBorder = (short)type;
                    style.BottomBorderColor = Color.FromName(bottomcolor).ToArgb();
                }
                if (!String.IsNullOrEmpty(leftcolor))
                {
                    style.LeftBorder = (short)type;
                    style.LeftBorderColor = Color.FromName(leftcolor).ToArgb();
                }
                if (!String.IsNullOrEmpty(rightcolor))
                {
                    style.RightBorder = (short)type;
                    style.RightBorderColor = Color.FromName(rightcolor).ToArgb();
                }
                WorkBook.setRangeStyle(style, startrow, startcolumn, endrow, endcolumn);
            }
        }
        #endregion

        #endregion

        #region Inserting Objects

        #region Images

        public void addpicture(string startname, string endname, string filename)
        {
            SpreadSheetHandler.Location startloc = CellNameToLocation(startname);
            SpreadSheetHandler.Location endloc = CellNameToLocation(endname);
            this.addpicture(startloc.Row, startloc.Column, endloc.Row, endloc.Column, filename);
        }

        public void addpicture(int startrow, int startcolumn, int endrow, int endcolumn, string filename)
        {
            // Passes columns before rows and adds 1 to the end coordinates so the end cell is
            // covered; cells (0,0) to (2,1) span column 0 to 2 and row 0 to 3.
            WorkBook.addPicture((double)startcolumn, (double)startrow, (double)(endcolumn + 1), (double)(endrow + 1), filename); //Seems to work with any number of size, the picture will be chopped by the size
        }
        #endregion

        #endregion

        #region Cell Get Routines

        public object getcell(string name, bool isnumeric)
        {
            SpreadSheetHandler.Location loc = CellNameToLocation(name);
            return getcell(loc.Row, loc.Column, isnumeric);
        }

        /// <summary>
        /// Numeric reads return SmartXLS's number for the cell; text reads go through GetCellText
        /// for its formatted text.
        /// </summary>
        public object getcell(int row, int column, bool isnumeric)
        {
            if (isnumeric)
            {
                return WorkBook.getNumber(row, column);
            }
            else
            {
                return GetCellText(row, column);
            }
        }

        public string getcelldt(string name, bool hasdate, bool hastime)
        {
            SpreadSheetHandler.Location loc = CellNameToLocation(name);
            return getcelldt(loc.Row, loc.Column, hasdate, hastime);
        }

        /// <summary>
        /// Treats the cell's number as a spreadsheet date serial; a value of 0 returns null. Date
        /// and time use the current culture's short formats and are joined by one space when both
        /// flags are set; with both flags false the result is an empty string.
        /// </summary>
        public string getcelldt(int row, int column, bool hasdate, bool hastime)
        {
            double num = (double)getcell(row, column, true);
            if (num == 0)
            {
                return null;
            }
            else
            {
                string date = "";
                if(hasdate)
                {
                    date += WorkBook.ConvertNumberToDateTime(num).ToShortDateString();
                }
                if(hastime)
                {
                    if(date.Length > 0)
                    {
                        date += " ";
                    }
                    date += WorkBook.ConvertNumberToDateTime(num).ToShortTimeString();
                }
                return date;
            }
        }

        /// <summary>
        /// index is a zero-based column checked against the last column index, inclusive; rows run
        /// from startrow to endrow inclusive without bounds checks, and startrow greater than
        /// endrow gives an empty list.
        /// </summary>
        public IronPython.Runtime.PythonList getcolumn(int index, bool isnumeric, int startrow, int endrow)
        {
            if (index < 0 || index > columncnt)
            {
                WriteError("Index out of bounds");
                return null;
            }
            IronPython.Runtime.PythonList rtn2 = new IronPython.Runtime.PythonList();

            for (int rownum = startrow; rownum <= endrow; rownum++)
                 
            {
                rtn2.Add(this.getcell(rownum, index, isnumeric));
            }

            return rtn2;
        }
        

        /// <summary>
        /// name holds column letters and rows are one-based as in Excel, so "B" with rows 1 to 3
        /// reads B1, B2 and B3 (zero-based rows 0 to 2). A start row of 0 would produce a name like
        /// "B0", which maps to row -1.
        /// </summary>
        public IronPython.Runtime.PythonList getcolumn(string name, bool isnumeric, int startrow, int endrow)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                WriteError("Cell name cannot be empty.");
                return null;
            }
            if (startrow < 1)
            {
                WriteError("startrow must be equal to or greater than one when using excel-formatted column names");
                return null;
            }
            IronPython.Runtime.PythonList rtn2 = new IronPython.Runtime.PythonList();
            for (int rownum = startrow; rownum <= endrow; rownum++)
            {
                rtn2.Add(this.getcell(name + rownum, isnumeric));
            }
            return rtn2;
        }

        /// <summary>
        /// Date variant of getcolumn; each element is what getcelldt returns, including null for
        /// cells holding 0.
        /// </summary>
        public IronPython.Runtime.PythonList getcolumndt(int index, bool hasdate, bool hastime, int startrow, int endrow)
        {
            if (index < 0 || index > columncnt)
            {
                WriteError("Index out of bounds");
                return null;
            }
            IronPython.Runtime.PythonList rtn2 = new IronPython.Runtime.PythonList();
            for (int rownum = startrow; rownum <= endrow; rownum++)
            {
                rtn2.Add(this.getcelldt(rownum, index, hasdate, hastime));
            }
            return rtn2;
        }

        /// <summary>
        /// Date variant of the name-based getcolumn with the same one-based row rule.
        /// </summary>
        public IronPython.Runtime.PythonList getcolumndt(string name, bool hasdate, bool hastime, int startrow, int endrow)
        {
            if (string.IsNullOrWhiteSpace(name))
            {
                WriteError("Cell name cannot be empty.");
                return null;
            }
            if (startrow < 1)
            {
                WriteError("startrow must be equal to or greater than one when using excel-formatted column names");
                return null;
            }
            IronPython.Runtime.PythonList rtn2 = new IronPython.Runtime.PythonList();
            for (int rownum = startrow; rownum <= endrow; rownum++)
            {
                rtn2.Add(this.getcelldt(name + rownum, hasdate, hastime));
            }
            return rtn2;
        }
        

        /// <summary>
        /// rownumber is zero-based up to the last used row; every column from 0 to the last used
        /// column is read as formatted text, whatever that row holds.
        /// </summary>
        public IronPython.Runtime.PythonList getrow(int rownumber)
        {
            if (rownumber < 0 || rownumber > WorkBook.LastRow)
            {
                WriteError("The row number is outside the range of valid rows for this WorkBook.");
                return null;
            }
            else
            {
                IronPython.Runtime.PythonList rtn2 = new IronPython.Runtime.PythonList();
                for (int colnum = 0; colnum <= WorkBook.LastCol; colnum++)
                {
                    rtn2.Add(this.GetCellText(rownumber, colnum));
                }
                return rtn2;
            }
        }

        /// <summary>
        /// Gets the index of the last row in the worksheet as of the last read or set operation
        /// </summary>
        public int rowcnt
        {
            get { return WorkBook.LastRow; }
        }

        /// <summary>
        /// Same value as rowcnt; rowcount adds one.
        /// </summary>
        public int lastrow
        {
            get { return WorkBook.LastRow; }
        }

        /// <summary>
        /// Gets the index of the last column in the worksheet as of the last read or set operation
        /// </summary>
        public int columncnt
        {
            get { return WorkBook.LastCol; }
        }

        /// <summary>
        /// Same value as columncnt; columncount adds one.
        /// </summary>
        public int lastcol
        {
            get { return WorkBook.LastCol; }
        }

        /// <summary>
        /// Gets the count of rows in the worksheet as of the last read or set operation
        /// </summary>
        public int rowcount
        {
            get { return WorkBook.LastRow + 1; }
        }

        /// <summary>
        /// Gets the count of columns in the worksheet as of the last read or set operation
        /// </summary>
        public int columncount
        {
            get { return WorkBook.LastCol+ 1; }
        }

        #endregion

        #region Manipulation Routines

        /// <summary>
        /// Discards every sheet, value and style by replacing the WorkBook; filePath and readdelim
        /// keep their values.
        /// </summary>
        public void clear()
        {
            WorkBook = new SmartXLS.WorkBook();
        }
        
        public void clearworksheet()
        {
            // Clears the used range of the selected sheet only; other sheets are not touched.
            WorkBook.clearRange(0, 0, lastrow, lastcol);
        }
        #endregion

        #region Reading and Writing from/to files

        /// <summary>
        /// Attempts to read the contents of the specified file into the in-memory worksheet.
        /// </summary>
        /// <param name="filepath">The full path of the files to read.</param>
        /// <returns>True for success, False for any failure.</returns>
        public bool read(String filepath)
        {
            // The format is chosen by a case-sensitive extension check, so "DATA.XLSX" goes to the
            // delimited-text branch. filePath is set only when a read succeeds.
            if (File.Exists(filepath))
            {
                try
                {
                    if (filepath.EndsWith(".xlsx"))
                    {
                        WorkBook.readXLSX(filepath);
                        filePath = filepath;
                        return true;
                    }
                    else if (filepath.EndsWith(".xls"))
                    {
                        WorkBook.read(filepath);
                        filePath = filepath;
                        return true;
                    }
                    else if (readdelim != null && readdelim.ToString().Length == 1)
                    {
                        WorkBook.CSVSeparator = readdelim.ToString()[0];
                        WorkBook.read(filepath);
                        WriteConsole("Read file: " + filepath);
                        filePath = filepath;
                        return true;
                    }
                    else
                    {
                        WriteError("Delimiter must be a single character");
                    }
                }
                catch (Exception er)
                {
                    // Read failures from SmartXLS are reported and the method returns false.
                    WriteError("Failed to read file: " + filepath + " Error: " + er.Message);
                }
            }
            else
            {
                WriteError("File does not exist: " + filepath);
            }
            return false;
        }

        /// <summary>
        /// Typed as object so a script can assign either a one-character string or a char.
        /// </summary>
        public object readdelim { get; set; }

        /// <summary>
        /// Attempts to write the contents of the in-memory worksheet to the specified file.
        /// </summary>
        /// <param name="filepath">The full path of the file to write.</param>
        public void write(String filepath)
        {
            try
            {
                // AutoCalc remains true after write returns.
                WorkBook.AutoCalc = true;   //Important to recalculate before writing to the same file
                if (filepath.EndsWith(".xlsx"))
                {
                    WorkBook.writeXLSX(filepath);
                }
                else if (filepath.EndsWith(".xls"))
                {
                    WorkBook.write(filepath);
                }
                else
                {
                    // Any extension other than .xlsx or .xls is written as CSV.
                    WorkBook.writeCSV(filepath);
                }
            }
            catch (Exception er)
            {
                // write returns nothing, so scripts learn of a failure only through this error
                // message.
                WriteError("Write failed with error: " + er.Message + ". Is the filepath valid? Do you have write permissions?");
            }
        }
        #endregion
        #region Protected and Other Methods

        /// <summary>
        /// Returns the cell's formatted text. For a non-General cell in a workbook last read from
        /// delimited text, the cell is first displayed as hh:mm; "00:00" means no time part, so the
        /// cell gets mm/dd/yyyy, otherwise it keeps hh:mm and shows only the time. Either format is
        /// saved into the cell's style and persists for later reads and writes.
        /// </summary>
        private string GetCellText(int row, int column)
        {
            SmartXLS.RangeStyle style = WorkBook.getRangeStyle(row, column, row, column);
            if (style.CustomFormat != "General")
            {
                // Nothing read yet, or an xls/xlsx source, leaves the cell's format untouched.
                if (filePath is not null && !filePath.EndsWith(".xls") && !filePath.EndsWith(".xlsx"))
                {
                    // We are reading a CSV file. This SDK has a problem where cells with time n/d/yyyy h:mm:ss AM/PM are returned as n/d/yyyy only.
                    style.CustomFormat = "hh:mm";
                    // The style must be written back before getFormattedText will use the probe
                    // format.
                    WorkBook.setRangeStyle(style, row, column, row, column);
                    string data = WorkBook.getFormattedText(row, column);
                    if (data == "00:00")
                    {
                        style.CustomFormat = "mm/dd/yyyy";
                    }
                    else
                    {
                        style.CustomFormat = "hh:mm";
                    }
                    WorkBook.setRangeStyle(style, row, column, row, column);
                }
            }
            return WorkBook.getFormattedText(row, column);
        }

        /// <summary>
        /// Converts a cell name from Excel format(A...Z, AA...) to a zero-based row and zero-based column number.
        /// </summary>
        /// <param name="name">Excel-style cell name (e.g. A1, AA12, CC500).</param>
        /// <returns>A <see cref="Location"/> structure containing the zero-based row and column of the specified cell.</returns>
        /// <exception cref="Exception">The specified cell name is invalid.</exception>
        private static SpreadSheetHandler.Location CellNameToLocation(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new Exception("Invalid cell name");
            }
            // The whole name must be letters followed by digits, upper-cased first, so "a1" is
            // accepted while "$A$1", "A1:B2" or " A1" throw. Example: "AA12" gives column 26 and
            // row 11; "A0" gives row -1, and a row part too large for int makes int.Parse throw.
            Match match = Regex.Match(name.ToUpper(), "^([A-Z]+)([0-9]+)$");
            if (!match.Success)
            {
                throw new Exception("Invalid cell name");
            }
            var colGroup = match.Groups[1];
            var rowGroup = match.Groups[2];
            return new SpreadSheetHandler.Location
            {
                Row = int.Parse(rowGroup.Value) - 1,
                Column = SpreadSheetHandler.GetColumnNumber(colGroup.Value)
            };
        }
        /// <summary>
        /// Converts an Excel column name to a zero-based column number.
        /// </summary>
        /// <param name="name">An Excel column name.</param>
        /// <returns>A zero-based column number.</returns>
        private static int GetColumnNumber(string name)
        {
            // Reads letters right to left as base 26 with digits 1 to 26, then subtracts 1: "A"
            // gives 0, "Z" 25, "AA" 26*1+1-1 = 26, "AB" 27. Characters outside A to Z are not
            // checked here.
            int number = 0;
            int pow = 1;
            for (int i = name.Length - 1; i >= 0; i--)
            {
                number += (char.ToUpperInvariant(name[i]) - 'A' + 1) * pow;
                pow *= 26;
            }
            return number - 1;
        }
        private static int FontSizeToTwip(double font)
        {
            // 1 inch = 72 points, 1 inch = 1440 twips, 1 pt = 20 twip
            //  pt * 20 = twip
            // Or percentage of inch
            double percent = .0138889;
            double twip = 1440;

            // 0.0138889 approximates 1/72 inch per point and the result is truncated: 10 pt gives
            // 0.138889 * 1440 = 200.0002, so 200; 11 pt gives 220.
            double inch = font * percent;
            int fontSizeInTwip = (int)(inch * twip);
            return fontSizeInTwip;
        }

        /// <summary>
        /// A structure for holding the zero-based row and column of a cell.
        /// </summary>
        private struct Location
        {
            /// <summary>
            /// Zero-based, as produced by CellNameToLocation.
            /// </summary>
            public int Row;
            public int Column;

            /// <summary>
            /// Determines whether both fields are valid.
            /// </summary>
            public bool IsValid
            {
                // A negative row comes from a name whose row number is 0, such as "A0".
                get { return this.Row >= 0 && this.Column >= 0; }
            }
        }

        #endregion
    }
}

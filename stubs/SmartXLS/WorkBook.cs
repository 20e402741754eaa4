// Stands in for SmartXLS.WorkBook, the SmartXLS spreadsheet engine. This is a small in-memory
// workbook: sheets of text and number cells with styles and column widths, read from and
// written to delimited text (CSV). Formulas, pictures in files and the binary .xls / .xlsx
// formats need the SmartXLS engine and throw NotSupportedException.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace SmartXLS
{
    public class WorkBook
    {
        private sealed class Picture
        {
            public double X1, Y1, X2, Y2;
            public byte[] Image;
        }

        private sealed class Worksheet
        {
            public string Name;
            public readonly Dictionary<(int Row, int Col), object> Cells = new Dictionary<(int Row, int Col), object>();
            public readonly Dictionary<(int Row, int Col), RangeStyle> Styles = new Dictionary<(int Row, int Col), RangeStyle>();
            public readonly Dictionary<int, int> ColWidths = new Dictionary<int, int>();
            public readonly HashSet<int> AutoSizeCols = new HashSet<int>();
            public readonly List<Picture> Pictures = new List<Picture>();

            public Worksheet(string name)
            {
                Name = name;
            }
        }

        private readonly List<Worksheet> sheets = new List<Worksheet>();
        private int sheet;

        public WorkBook()
        {
            sheets.Add(new Worksheet("Sheet1"));
            AutoCalc = true;
            CSVSeparator = ',';
        }

        /// <summary>Recalculate formulas on every change.</summary>
        public bool AutoCalc { get; set; }

        /// <summary>Field separator for delimited-text read and write.</summary>
        public char CSVSeparator { get; set; }

        #region Sheets

        public int NumSheets
        {
            get { return sheets.Count; }
        }

        /// <summary>Index of the current sheet, which the cell methods work on.</summary>
        public int Sheet
        {
            get { return sheet; }
            set { sheet = value; }
        }

        public string getSheetName(int index)
        {
            return sheets[index].Name;
        }

        /// <summary>Index of the sheet with that name, or -1.</summary>
        public int findSheetByName(string name)
        {
            return sheets.FindIndex(s => s.Name == name);
        }

        private Worksheet Current
        {
            get { return sheets[sheet]; }
        }

        #endregion

        #region Cells

        /// <summary>Highest row index holding a value on the current sheet, -1 when empty.</summary>
        public int LastRow
        {
            get { return Current.Cells.Count == 0 ? -1 : Current.Cells.Keys.Max(k => k.Row); }
        }

        /// <summary>Highest column index holding a value on the current sheet, -1 when empty.</summary>
        public int LastCol
        {
            get { return Current.Cells.Count == 0 ? -1 : Current.Cells.Keys.Max(k => k.Col); }
        }

        public void setText(int row, int col, string text)
        {
            if (string.IsNullOrEmpty(text))
                Current.Cells.Remove((row, col));
            else
                Current.Cells[(row, col)] = text;
        }

        public void setNumber(int row, int col, double number)
        {
            Current.Cells[(row, col)] = number;
        }

        public void setFormula(int row, int col, string formula)
        {
            throw new NotSupportedException("Formulas need the SmartXLS calculation engine, which this build does not include.");
        }

        public void setFormula(string cellName, string formula)
        {
            throw new NotSupportedException("Formulas need the SmartXLS calculation engine, which this build does not include.");
        }

        /// <summary>
        /// Recalculates the formulas. Cells here hold only text and numbers, so nothing changes.
        /// </summary>
        public void recalc()
        {
        }

        /// <summary>The number in the cell; 0 for an empty or text cell.</summary>
        public double getNumber(int row, int col)
        {
            object value;
            if (Current.Cells.TryGetValue((row, col), out value) && value is double)
                return (double)value;
            return 0;
        }

        /// <summary>
        /// The cell as displayed: text as stored, numbers in the General format of the current
        /// culture, "" for an empty cell.
        /// </summary>
        public string getFormattedText(int row, int col)
        {
            object value;
            if (!Current.Cells.TryGetValue((row, col), out value))
                return "";
            if (value is double)
                return ((double)value).ToString(CultureInfo.CurrentCulture);
            return (string)value;
        }

        /// <summary>Removes values and styles from the range (inclusive).</summary>
        public void clearRange(int row1, int col1, int row2, int col2)
        {
            Func<(int Row, int Col), bool> inRange = k => k.Row >= row1 && k.Row <= row2 && k.Col >= col1 && k.Col <= col2;
            foreach (var key in Current.Cells.Keys.Where(inRange).ToList())
                Current.Cells.Remove(key);
            foreach (var key in Current.Styles.Keys.Where(inRange).ToList())
                Current.Styles.Remove(key);
        }

        /// <summary>Excel serial day number (days since 30 December 1899) as a date.</summary>
        public DateTime ConvertNumberToDateTime(double number)
        {
            return DateTime.FromOADate(number);
        }

        #endregion

        #region Styles, widths and pictures

        /// <summary>A copy of the style of the range's first cell.</summary>
        public RangeStyle getRangeStyle(int row1, int col1, int row2, int col2)
        {
            RangeStyle style;
            if (Current.Styles.TryGetValue((row1, col1), out style))
                return style.Clone();
            return new RangeStyle();
        }

        /// <summary>Gives every cell of the range (inclusive) a copy of the style.</summary>
        public void setRangeStyle(RangeStyle style, int row1, int col1, int row2, int col2)
        {
            for (int row = row1; row <= row2; row++)
                for (int col = col1; col <= col2; col++)
                    Current.Styles[(row, col)] = style.Clone();
        }

        /// <summary>Column width in 1/256ths of a character.</summary>
        public void setColWidth(int col, int width)
        {
            Current.ColWidths[col] = width;
        }

        public void setColWidthAutoSize(int col, bool autoSize)
        {
            if (autoSize)
                Current.AutoSizeCols.Add(col);
            else
                Current.AutoSizeCols.Remove(col);
        }

        /// <summary>
        /// Places a picture file over the area from (x1, y1) to (x2, y2), in column and row units.
        /// </summary>
        public void addPicture(double x1, double y1, double x2, double y2, string fileName)
        {
            Current.Pictures.Add(new Picture { X1 = x1, Y1 = y1, X2 = x2, Y2 = y2, Image = File.ReadAllBytes(fileName) });
        }

        #endregion

        #region Files

        /// <summary>
        /// Reads a delimited text file (fields separated by CSVSeparator) into a new single-sheet
        /// workbook. Fields that parse as numbers become number cells. Binary Excel files throw
        /// NotSupportedException.
        /// </summary>
        public void read(string fileName)
        {
            byte[] head = new byte[4];
            using (var stream = File.OpenRead(fileName))
                stream.Read(head, 0, head.Length);
            if ((head[0] == 0xD0 && head[1] == 0xCF && head[2] == 0x11 && head[3] == 0xE0) || (head[0] == 'P' && head[1] == 'K'))
                throw new NotSupportedException("Reading Excel workbook files needs the SmartXLS engine, which this build does not include.");

            var book = new Worksheet("Sheet1");
            List<List<string>> rows = ParseDelimited(File.ReadAllText(fileName), CSVSeparator);
            for (int row = 0; row < rows.Count; row++)
            {
                for (int col = 0; col < rows[row].Count; col++)
                {
                    string field = rows[row][col];
                    double number;
                    if (field.Length == 0)
                        continue;
                    if (double.TryParse(field, NumberStyles.Float, CultureInfo.CurrentCulture, out number))
                        book.Cells[(row, col)] = number;
                    else
                        book.Cells[(row, col)] = field;
                }
            }
            sheets.Clear();
            sheets.Add(book);
            sheet = 0;
        }

        public void readXLSX(string fileName)
        {
            throw new NotSupportedException("Reading .xlsx files needs the SmartXLS engine, which this build does not include.");
        }

        public void write(string fileName)
        {
            throw new NotSupportedException("Writing .xls files needs the SmartXLS engine, which this build does not include.");
        }

        public void writeXLSX(string fileName)
        {
            throw new NotSupportedException("Writing .xlsx files needs the SmartXLS engine, which this build does not include.");
        }

        /// <summary>
        /// Writes the current sheet as delimited text, rows 0..LastRow and columns 0..LastCol,
        /// fields separated by CSVSeparator and quoted when they contain it, a quote or a line
        /// break.
        /// </summary>
        public void writeCSV(string fileName)
        {
            var text = new StringBuilder();
            int lastRow = LastRow, lastCol = LastCol;
            for (int row = 0; row <= lastRow; row++)
            {
                for (int col = 0; col <= lastCol; col++)
                {
                    if (col > 0)
                        text.Append(CSVSeparator);
                    string field = getFormattedText(row, col);
                    if (field.IndexOf(CSVSeparator) >= 0 || field.IndexOf('"') >= 0 || field.IndexOf('\n') >= 0 || field.IndexOf('\r') >= 0)
                        field = "\"" + field.Replace("\"", "\"\"") + "\"";
                    text.Append(field);
                }
                text.Append("\r\n");
            }
            File.WriteAllText(fileName, text.ToString());
        }

        /// <summary>
        /// Splits delimited text into rows of fields. A quoted field may hold the separator, line
        /// breaks and doubled quotes.
        /// </summary>
        private static List<List<string>> ParseDelimited(string text, char separator)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else if (c == '"')
                        quoted = false;
                    else
                        field.Append(c);
                }
                else if (c == '"' && field.Length == 0)
                    quoted = true;
                else if (c == separator)
                {
                    row.Add(field.ToString());
                    field.Clear();
                }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                        i++;
                    row.Add(field.ToString());
                    field.Clear();
                    rows.Add(row);
                    row = new List<string>();
                }
                else
                    field.Append(c);
            }
            if (field.Length > 0 || row.Count > 0)
            {
                row.Add(field.ToString());
                rows.Add(row);
            }
            return rows;
        }

        #endregion
    }
}

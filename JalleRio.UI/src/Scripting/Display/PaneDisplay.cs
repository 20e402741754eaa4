/*
 * Lays out a pane's containers in a grid of percentage-sized rows and columns, with one control
 * per container placed at its row and column and spanned by its width and height. The grid size
 * comes from the furthest extent of any container, and Redraw rebuilds the table, clips or drops
 * containers that fall outside it, then creates each control by container type. When InDesign is
 * true, an empty pane still gets a 1x1 grid and unoccupied cells get filler panels. The
 * ColumnCount and RowCount setters accept only 1 to 9, adjust the containers and redraw.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using JalleRio.Scripting.Base;

namespace JalleRio.Scripting.Display
{
    /// <summary>
    /// A TablePanel style container that holds instances of containers (charts, textboxes, text displays, etc)
    /// </summary>
    public class PaneDisplay: UserControl
    {
        #region Instance Data
        /// <summary>
        /// Source of the container descriptors; Redraw and the count setters remove and resize
        /// entries in its Containers list.
        /// </summary>
        protected FormPane pane;
        private PyConsole console;
        private TableLayoutPanel table;
        private int columncount = 1;
        private int rowcount = 1;
        /// <summary>
        /// Every control made in Redraw is added here; UpdateDescriptor walks this list to write
        /// control state back to the containers.
        /// </summary>
        private readonly List<IContainerEditor> ContainerControls = new List<IContainerEditor>();
        private System.ComponentModel.IContainer components = null;
        #endregion

        #region Constructors
        /// <summary>
        /// Builds only the table and leaves pane unset; the second constructor chains here, then
        /// sizes and fills the grid.
        /// </summary>
        public PaneDisplay()
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
        }

        public PaneDisplay(FormPane pane, PyConsole console)
            : this()
        {
            this.pane = pane;
            this.console = console;
            // The counts must be computed before Redraw, because SetupTable sizes the table from
            // them.
            columncount = CalcColumns();
            rowcount = CalcRows();
            Redraw();
        }
        #endregion

        #region Save Current Containerproperties
        public void UpdateDescriptor()
        {
            foreach (IContainerDisplay container in ContainerControls)
                container.UpdateContainer();
        }
        #endregion

        #region Setup ddescriptor to layout Containers
        /// <summary>
        /// The needed column count is the largest column plus width, so a container at column 2
        /// with width 2 needs 4 columns; an empty pane gives 0.
        /// </summary>
        private int CalcColumns()
        {
            int maxcol = 0;
            foreach (BaseContainer container in pane.Containers)
            {
                int col = container.column + container.width;
                if (col > maxcol) maxcol = col;
            }
            // In design mode an empty pane still gets one column, so FillEmpty has a cell to fill.
            if (InDesign && maxcol == 0) maxcol = 1;
            return maxcol;
        }

        /// <summary>
        /// Same rule for rows: a container at row 1 with height 3 needs 4 rows.
        /// </summary>
        private int CalcRows()
        {
            int maxrow = 0;
            foreach (BaseContainer container in pane.Containers)
            {
                int row = container.row + container.height;
                if (row > maxrow) maxrow = row;
            }
            if (InDesign && maxrow == 0) maxrow = 1;
            return maxrow;
        }

        public void Redraw()
        {
            // Existing controls are cleared so that re-adding does not stack them; the table must
            // be sized before ClearOutofBoundControls, which reads its row and column counts.
            table.Controls.Clear();
            SetupTable();
            ClearOutofBoundControls();
            foreach (BaseContainer container in pane.Containers)
            {
                Control control = GetContainer(container);
                // With zero margin and fill docking, a spanned control covers its whole cell
                // block.
                control.Margin = Padding.Empty;
                ContainerControls.Add((IContainerEditor)control);
                control.Dock = DockStyle.Fill;
                table.Controls.Add(control, container.column, container.row);
                table.SetColumnSpan(control, container.width);
                table.SetRowSpan(control, container.height);
            }
            // Runs after every container is placed, so filler panels go only into cells still
            // empty.
            if (InDesign)
                FillEmpty();
        }

        /// <summary>
        /// Walks backwards so RemoveAt does not skip the next entry. With 3 rows, a container at
        /// row 3 is removed, and one at row 1 with height 4 is clipped to height 2.
        /// </summary>
        private void ClearOutofBoundControls()
        {
            for (int cntr = pane.Containers.Count - 1; cntr > -1; cntr--)
            {
                BaseContainer container = pane.Containers[cntr];
                if (container.row >= table.RowCount || container.column >= table.ColumnCount)
                {
                    pane.Containers.RemoveAt(cntr);
                    continue;
                }

                if ((container.row + container.height) > table.RowCount)
                    container.height = table.RowCount - container.row;
                if ((container.column + container.width) > table.ColumnCount)
                    container.width = table.ColumnCount - container.column;
            }
        }

        private void SetupTable()
        {
            table.ColumnStyles.Clear();
            for (int cntr = 0; cntr < columncount; cntr++)
            {
                ColumnStyle cs = new ColumnStyle();
                cs.SizeType = SizeType.Percent;
                // Each column gets the ceiling of 100 divided by the count, so the total can pass
                // 100: 3 columns give 34 each, 102 in all.
                cs.Width = Convert.ToSingle(Math.Ceiling(100.0m / (decimal)columncount));
                table.ColumnStyles.Add(cs);
            }
            // The count is set after the styles so that the table has one style per column.
            table.ColumnCount = columncount;
            table.RowStyles.Clear();
            for (int cntr = 0; cntr < rowcount; cntr++)
            {
                RowStyle rs = new RowStyle();
                rs.SizeType = SizeType.Percent;
                rs.Height = Convert.ToSingle(Math.Ceiling(100.0m / (decimal)rowcount));
                table.RowStyles.Add(rs);
            }
            table.RowCount = rowcount;
        }
        #endregion

        #region Conainter display
        /// <summary>
        /// Maps the container type to a control; PyConsole uses the console passed to the
        /// constructor rather than the descriptor. Unknown types throw, which aborts Redraw.
        /// </summary>
        protected virtual Control GetContainer(BaseContainer container)
        {
            switch (container.Type)
            {
                case ContainerType.Field: return GetField((FieldContainer)container);
                case ContainerType.Browser: return new BrowserDisplay((BrowserContainer)container);
                case ContainerType.Chart: return new ChartDisplay((ChartDescriptor)container);
                case ContainerType.PyConsole: return new ConsoleDisplay(console);
                default:
                    throw new NotImplementedException("This container type has not been implemented!");
            }
        }

        /// <summary>
        /// Dropdown and LocalDropdown both map to DropDownDisplay; HyperLink and any unlisted field
        /// type throw NotImplementedException.
        /// </summary>
        private Control GetField(FieldContainer fc)
        {
            switch (fc.Fieldtype)
            {
                case DEFieldType.Text: return new TextBoxDisplay((TextBoxField)fc);
                case DEFieldType.Dropdown: // will get same treatment as LocalDropdown
                case DEFieldType.LocalDropdown: return new DropDownDisplay((DropDownField)fc);
                case DEFieldType.ListSelector: return new ListSelectorDisplay((ListSelectorField)fc);
                case DEFieldType.Numeric: return new NumericDisplay((NumericFieldContainer)fc);
                case DEFieldType.DateTimePicker: return new DateTimeDisplay((DateTimeField)fc);
                case DEFieldType.CheckBox: return new CheckBoxDisplay(fc);
                case DEFieldType.HyperLink: throw new NotImplementedException();
                case DEFieldType.Text_Block: return new TextDisplay(fc);
                default:
                    throw new NotImplementedException();
            }
        }

        /// <summary>
        /// Scans every cell row by row and adds a filler control wherever GetControlFromPosition
        /// returns null.
        /// </summary>
        protected void FillEmpty()
        {
            for (int row = 0; row < Table.RowCount; row++)
            {
                for (int col = 0; col < Table.ColumnCount; col++)
                    if (Table.GetControlFromPosition(col, row) == null)
                    {
                        Control panel = GetEmptyCntrl(row, col);
                        Table.Controls.Add(panel, col, row);
                    }
            }
        }

        /// <summary>
        /// Overridable; by default the filler is a plain docked Panel.
        /// </summary>
        protected virtual Control GetEmptyCntrl(int row, int column)
        {
            Panel panel = new Panel();
            panel.Dock = DockStyle.Fill;
            return panel;
        }

        /// <summary>
        /// Gives subclasses access to the grid, for example for FillEmpty and their own filler
        /// controls.
        /// </summary>
        protected TableLayoutPanel Table
        { get { return table; } }
        #endregion

        /// <summary>
        /// TableLayoutPanel's column count
        /// </summary>
        public int ColumnCount
        {
            get { return columncount; }
            set
            {
                // Values outside 1 to 9 are ignored without error and leave the grid unchanged.
                if (value <= 0 || value >= 10)
                    return;

                columncount = value;
                // delete cntrls outside the table boundries
                for (int cntr = pane.Containers.Count - 1; cntr > -1; cntr--)
                {
                    BaseContainer container = pane.Containers[cntr];
                    if (container.column > value)
                        pane.Containers.Remove(container);
                    if (container.column + container.width > value)
                        container.width = value - container.column;
                }
                Redraw();
            }
        }

        /// <summary>
        /// TableLayoutPanel's row count
        /// </summary>
        public int RowCount
        {
            get { return rowcount; }
            set
            {
                // Same bounds as ColumnCount: only 1 to 9 are applied.
                if (value <= 0 || value >= 10)
                    return;

                rowcount = value;
                // delete cntrls outside the table boundries
                for (int cntr = pane.Containers.Count - 1; cntr > -1; cntr--)
                {
                    BaseContainer container = pane.Containers[cntr];
                    if (container.row > value)
                        pane.Containers.Remove(container);
                    if (container.row + container.height > value)
                        container.height = value - container.row;
                }
                Redraw();
            }
        }

        /// <summary>
        /// False here; subclasses that return true get a minimum 1x1 grid and filler panels in
        /// empty cells.
        /// </summary>
        public virtual bool InDesign
        { get { return false; } }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer component container only when disposing managed resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            table = new TableLayoutPanel();
            SuspendLayout();
            // 
            // table
            // 
            table.ColumnCount = 2;
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 289F));
            table.Dock = DockStyle.Fill;
            table.Location = new System.Drawing.Point(0, 0);
            table.Margin = new Padding(1);
            table.Name = "table";
            table.RowCount = 2;
            table.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            table.RowStyles.Add(new RowStyle(SizeType.Absolute, 146F));
            table.Size = new System.Drawing.Size(519, 286);
            table.TabIndex = 0;
            // 
            // PaneDisplay
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(table);
            Name = "PaneDisplay";
            Size = new System.Drawing.Size(519, 286);
            ResumeLayout(false);
        }
        #endregion

    }
}

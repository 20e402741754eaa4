/*
 * Provides an abstract chart view for showing a window onto a larger table. It keeps the first
 * visible row and column, the visible counts, the table's position fractions, the number format,
 * the headers, the cell attributes and an in-place text editor. Scroll bars are docked at the
 * bottom and right. A scroll moves the start row or column to the bar's value, commits any open
 * edit, has the subclass rebuild the table through InitMatViewTable, and redraws. EnableEdit
 * routes mouse input to the editor, and AddLineSement adds grid lines in the coordinates of
 * datasetTable, which must be set before lines are added.
 */
using SelroVo;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;

namespace SelroVo {
	#region DataGridBase 

	public abstract class DataGridBase : ChartView {
		internal HScrollBar hScrollBar1;
		internal VScrollBar vScrollBar1;
		internal ChartView parentChartView =null;  
		internal ChartGeneralizedTableDisplay datasetTable = null;
		internal bool firstUpdate = true;
		/// <summary>
		/// The first visible column and row; the scroll handlers set them from the scroll bar
		/// values.
		/// </summary>
		internal int startCol = 0, startRow = 0;
		internal int numCols = 1, numRows = 1;
		/// <summary>
		/// Default horizontal and vertical extents of the table run from 0.002 to 0.998, leaving a
		/// thin margin on each side.
		/// </summary>
		internal double tableStartPosX = .002, tableStopPosX = .998;
		internal double tableStartPosY = .002, tableStopPosY = .998;
		internal bool tableGreenBarFlag = false;
		internal bool borderEnable = true;
		internal int numericFormat = 1;
		internal int decimals = 2;
		internal string title = "";
		internal StringArray columnHeads = new StringArray();
		internal StringArray rowHeads = new StringArray();
		internal EditTextObj editObj = new EditTextObj();
		internal Rectangle2D tableRect = new Rectangle2D(.25,.25,.5,.5);
		internal ArrayList transformList = new ArrayList();
		/// <summary>
		/// The four cell attributes share the black, 1.0 and solid settings and differ only in
		/// their last color argument: Bisque for both header kinds, White for the grid and
		/// LightGreen for the alternate grid.
		/// </summary>
		private ChartAttribute columnHeaderAttribute = new ChartAttribute(Color.Black, 1.0, DashStyle.Solid, Color.Bisque);     
		private ChartAttribute rowHeaderAttribute = new ChartAttribute(Color.Black, 1.0, DashStyle.Solid, Color.Bisque);   
		private ChartAttribute gridAttribute = new ChartAttribute(Color.Black, 1.0, DashStyle.Solid, Color.White);   
		private ChartAttribute altGridAttribute = new ChartAttribute(Color.Black, 1.0, DashStyle.Solid, Color.LightGreen);
		internal bool useStripedGridBackground =false;
		#region Creator

		/// <summary>
		/// InitializeComponent creates the scroll bars, and Copy and the scroll handlers rely on
		/// them existing.
		/// </summary>
		public DataGridBase() {
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
		}
		#endregion

		#region Methods

		/// <summary>
		/// Subclasses rebuild the visible part of the table here; the scroll handlers call it after
		/// changing startRow or startCol.
		/// </summary>
		public abstract void InitMatViewTable();

		/// <summary>
		/// InitDefaults used to set defaults
		/// </summary>
		public void InitDefaults() {

		} //eom 

		/// <summary>
		/// check for error condition 
		/// </summary>
		public int ErrorCheck(int nerror) {
			// There are no checks here, so the result is always 0.
			int ret = 0;
			return ret;
			//eom 
		}


		/// <summary>
		/// Copy
		/// </summary>
		/// <param name="source"></param>
		public void Copy(DataGridBase source) {

			if(source != null) {
				base.Copy(source);
				// Requires source.datasetTable to be non-null, otherwise this throws
				// NullReferenceException. The table display, editor, rectangle and attributes are
				// duplicated, while columnHeads and rowHeads are shared by reference with the
				// source.
				datasetTable = (ChartGeneralizedTableDisplay)source.datasetTable.Clone();
				firstUpdate = source.firstUpdate;
				startCol = source.startCol;
				startRow = source.startRow;
				numCols = source.numCols;
				numRows = source.numRows;
				tableStartPosX = source.tableStartPosX;
				tableStopPosX = source.tableStopPosX ;
				tableStartPosY = source.tableStartPosY ;
				tableStopPosY = source.tableStopPosY ;
				tableGreenBarFlag = source.tableGreenBarFlag ;
				borderEnable = source.borderEnable ;
				// A Windows Forms control can have only one parent, so the copy keeps its own scroll
				// bars and takes only their range and position from the source's.
				hScrollBar1.Minimum = source.hScrollBar1.Minimum;
				// Minimum and Maximum are set before Value because a ScrollBar throws
				// ArgumentOutOfRangeException for a Value outside its current range.
				hScrollBar1.Maximum = source.hScrollBar1.Maximum;
				hScrollBar1.Value = source.hScrollBar1.Value;
				vScrollBar1.Minimum = source.vScrollBar1.Minimum;
				vScrollBar1.Maximum = source.vScrollBar1.Maximum;
				vScrollBar1.Value = source.vScrollBar1.Value;
				numericFormat = source.numericFormat;
				decimals = source.decimals ;
				title = source.title ;
				columnHeads = source.columnHeads;
				rowHeads = source.rowHeads ;
				editObj = (EditTextObj)source.editObj.Clone();
				tableRect = new Rectangle2D(source.tableRect);
				columnHeaderAttribute = (ChartAttribute)source.columnHeaderAttribute.Clone();
				rowHeaderAttribute = (ChartAttribute)source.rowHeaderAttribute.Clone();
				gridAttribute = (ChartAttribute)source.gridAttribute.Clone();
				altGridAttribute = (ChartAttribute)source.altGridAttribute.Clone();
				// parentChartView and transformList are left as they are on the copy.
				useStripedGridBackground = source.useStripedGridBackground;
			}
		} //eom

		/// <summary>
		/// Wraps a single straight segment, with its endpoints cast to float, in a ChartShape that
		/// uses the default coordinates of datasetTable. It sets the line width to 0.0 and adds the
		/// shape to this view's chart objects.
		/// </summary>
		protected void AddLineSement(double x1, double y1, double x2, double y2) {
		
			GraphicsPath line1 = new GraphicsPath();
			line1.AddLine((float)x1, (float)y1, (float)x2, (float)y2);
			ChartShape grid = new ChartShape((PhysicalCoordinates)datasetTable.DefaultCoordinates, line1, 3, 0.0, 0.0, 3, 0);
			grid.SetLineWidth(0.0);
			AddChartObject(grid);
		} //eom

		/// <summary>
		/// Does nothing here; a subclass can override it to take the edited text for the given row
		/// and column.
		/// </summary>
		public virtual void UpdateMatrixWithEditBox(string s, int row, int col) {}

		/// <summary>
		/// Enabling links editObj to this view and makes it the current mouse listener. Disabling
		/// clears the current listener. In both cases the editor's own enable flag is set to match.
		/// </summary>
		public void EnableEdit(bool enable) {
			if(enable) {
				editObj.ChartObjComponent=this;
				editObj.matViewer = this;
				SetCurrentMouseListener(editObj);
			}
			else SetCurrentMouseListener(null);
			editObj.SetEnable(enable);
		} //eom 
		public void CloseEdit(bool update) {
			editObj.CloseEdit(update);
		}//eom 

		#endregion

		private void InitializeComponent () {  
			// The control stays hidden and its layout suspended while the scroll bars are created
			// and docked, and the layout is resumed only after both are added.
			this.Visible = false;
			this.hScrollBar1 = new System.Windows.Forms.HScrollBar();
			this.vScrollBar1 = new System.Windows.Forms.VScrollBar();
			this.SuspendLayout();
			// 
			// hScrollBar1
			// 
			this.hScrollBar1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.hScrollBar1.Name = "hScrollBar1";
			this.hScrollBar1.TabIndex = 0;
			this.hScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar1_Scroll);

			// 
			// vScrollBar1
			// 
			this.vScrollBar1.Dock = System.Windows.Forms.DockStyle.Right;
			this.vScrollBar1.Name = "vScrollBar1";
			this.vScrollBar1.TabIndex = 1;
			this.vScrollBar1.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar1_Scroll);

			this.Controls.AddRange(new System.Windows.Forms.Control[] {this.vScrollBar1, this.hScrollBar1});
			this.ResumeLayout(false);
			this.Visible = true;
		}

		private void vScrollBar1_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e) {
			// Any pending edit is committed before the table is rebuilt, so the edited value is
			// not lost when the visible window shifts. The same order is used for the horizontal
			// bar.
			startRow = vScrollBar1.Value;
			editObj.CloseEdit(true);
			InitMatViewTable();
			UpdateDraw();;
		}//eom
		private void hScrollBar1_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e) {
			startCol = hScrollBar1.Value;
			editObj.CloseEdit(true);
			InitMatViewTable(); 
			UpdateDraw();
		}//eom


		#region Properties

		public bool BorderEnable { get { return borderEnable;} set {borderEnable = value;} }

		/// <summary>
		/// Hidden keeps the Windows Forms designer from writing this property into generated code.
		/// BorderEnable has no such attribute and remains serializable.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int NumericFormat { get { return numericFormat;} set {numericFormat = value;} }
         
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Decimals { get { return decimals; } set { decimals = value; } }
 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartGeneralizedTableDisplay DatasetTable { get {return datasetTable;} set {datasetTable= value;} }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int StartCol { get { return startCol;} set { startCol = value;}}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int StartRow { get { return startRow; } set { startRow = value; } }
 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int NumCols { get { return numCols; } set { numCols = value; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int NumRows { get { return numRows; } set { numRows = value; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double TableStartPosX { get { return tableStartPosX; } set { tableStartPosX = value; } }
 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double TableStopPosX { get { return tableStopPosX; } set { tableStopPosX = value; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double TableStartPosY { get { return tableStartPosY; } set { tableStartPosY = value; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double TableStopPosY { get { return tableStopPosY; } set { tableStopPosY = value; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public HScrollBar HScrollBar1 { get { return hScrollBar1; } set { hScrollBar1 = value; } }
 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public VScrollBar VScrollBar1 { get { return vScrollBar1; } set { vScrollBar1 = value; } }
 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool TableGreenBarFlag { get { return tableGreenBarFlag; } set { tableGreenBarFlag =value; } }
 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool FirstUpdate { get { return firstUpdate; } set { firstUpdate = value; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public string Title { get { return title; } set { title = value; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StringArray ColumnHeads { get { return columnHeads; } set { columnHeads = value; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public StringArray RowHeads { get { return rowHeads; } set { rowHeads = value; } }
 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartAttribute RowHeaderAttribute { get { return rowHeaderAttribute; } set { rowHeaderAttribute = value; } }
 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartAttribute ColumnHeaderAttribute { get { return columnHeaderAttribute; } set { columnHeaderAttribute = value; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartAttribute GridAttribute { get { return gridAttribute; } set { gridAttribute = value; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartAttribute AltGridAttribute { get { return altGridAttribute; } set { altGridAttribute = value; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool UseStripedGridBackground { get { return useStripedGridBackground; } set { useStripedGridBackground =value; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ChartView ParentChartView { get { return parentChartView; } set {parentChartView = value; } }

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public ArrayList TransformList { get { return transformList; } set { transformList = value; } }

		/// <summary>
		/// This setter writes a static default of ChartGeneralizedTableDisplay, so it affects every
		/// table that reads that default. A null value is ignored.
		/// </summary>
		public static Font DefaultFont { get { return ChartGeneralizedTableDisplay.DefaultTableFont;} set { if(value!=null)ChartGeneralizedTableDisplay.DefaultTableFont = value;}}

		#endregion
	}//eoc
	#endregion
}

/*
 * Lays out a table of text, numeric, time and note labels on a ChartView by moving a cursor across
 * and down, adding each label and any background rectangles to the view as it goes. A caller
 * resets the layout with InitDefaults, then builds each row. For each item, the item methods place
 * a label at the current column and advance the column by that item's spacing. IncrementRow then
 * moves the row cursor down by a row spacing and returns the column cursor to its start. Unless
 * the background mode is none, it also draws a full-width bar over the strip it just passed. Most
 * items are cloned from a per-kind template, so a font or justification set on a template applies
 * to every later item of that kind. Each added label is also kept in chartLabelArray in order of
 * addition, so GetChartLabel can return it by index.
 */
namespace SelroVo
{
	using System;
	using JalleRio;
	using System.Collections;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	
	public class SPCGeneralizedTableDisplay : ChartObj
	{
		/// <summary>
		/// Every label added by the item methods, in the order they were added; the index
		/// ArrayList.Add returns is the index GetChartLabel expects.
		/// </summary>
		internal  ArrayList chartLabelArray = new ArrayList();
		/// <summary>
		/// Row the layout starts from; InitDefaults copies it into currentRowPosition, which
		/// IncrementRow then advances by one row spacing per row.
		/// </summary>
		internal  double startRowPosition = 0.001;
		internal  double currentRowPosition = 0.001;
	
		/// <summary>
		/// Column each row starts from; InitDefaults and every IncrementRow reset
		/// currentColumnPosition to it, and each added item advances the current column by its
		/// spacing.
		/// </summary>
		internal  double startColumnPosition = 0.010;
		internal  double currentColumnPosition = 0.010;
		
		/// <summary>
		/// Default advances: the single-argument AddStringItem uses textColumnSpacing, the numeric,
		/// calculated, process-capability, column-string and TT adders use numericColumnSpacing,
		/// and AddTimeItem without a spacing uses timeColumnSpacing.
		/// </summary>
		internal  double textRowSpacing = 0.035;
		internal  double textColumnSpacing = 0.33;
		internal  double numericRowSpacing = 0.030;
		internal  double numericColumnSpacing = 0.053750;
		
		internal  double timeRowSpacing = 0.030 ;
		internal  double timeColumnSpacing = 0.053750 ;
		/// <summary>
		/// Rows advanced since InitDefaults; striped backgrounds pick their colour from its parity.
		/// </summary>
		internal  int rowCounter = 0;
		
		/// <summary>
		/// View that receives every label and background shape; the item and bar methods
		/// dereference it, and only the ChartView constructor sets it, so the parameterless
		/// constructor leaves it null.
		/// </summary>
		internal  ChartView chartVu = null;
		
		/// <summary>
		/// Per-kind prototypes that the value-taking overloads clone before filling in the value,
		/// so changes to a template affect only items added afterwards.
		/// </summary>
		internal  TimeLabel timeItemTemplate = new TimeLabel();
		internal  NumericLabel sampleItemTemplate = new NumericLabel();
		internal  NumericLabel calculatedItemTemplate = new NumericLabel();
    internal NumericLabel processCapabilityItemTemplate = new NumericLabel();

      internal  StringLabel stringItemTemplate = new StringLabel();
		internal  NotesLabel notesItemTemplate = new NotesLabel();
		
		/// <summary>
		/// Fonts start as the shared default font; only their property setters also push a font
		/// onto the matching template.
		/// </summary>
		internal  Font timeLabelFont = defaultTableFont;
		internal  Font sampleLabelFont = defaultTableFont;
		internal  Font calculatedLabelFont = defaultTableFont;
    internal Font processCapabilityLabelFont = defaultTableFont;

      internal  Font stringLabelFont = defaultTableFont;
		internal  Font notesLabelFont = defaultTableFont;
		
		/// <summary>
		/// In striped mode, odd values of rowCounter use backgroundColor2 and even ones
		/// backgroundColor1; the grid modes pass both colours to a single attribute.
		/// </summary>
		internal  Color backgroundColor2 = Color.White;
		internal  Color backgroundColor1 = Color.LightGray;
		internal  int tableBackgroundMode = TABLE_STRIPED_COLOR_BACKGROUND;
		
		internal  CartesianCoordinates defaultCoordinates = new CartesianCoordinates();

		/// <summary>The device-position coordinates the table cells are laid out in.</summary>
		public CartesianCoordinates DefaultCoordinates { get { return defaultCoordinates; } }
		
		/// <summary>
		/// Static, so replacing it through DefaultTableFont changes the font fields of instances
		/// built afterwards, not those of instances already built.
		/// </summary>
		internal static Font  defaultTableFont = new Font("Microsoft Sans Serif",10,FontStyle.Regular);
	
		/// <summary>
		/// textRowOffset is added to the row position for each label's y; backgroundBarXOffset
		/// insets full-width row bars from both edges, giving x from 0.002 to 0.998 by default.
		/// </summary>
		internal  double textRowOffset = 0.003;
		internal  double backgroundBarXOffset = 0.002;
		internal int backgroundLineWidth = 1;

    /// <summary>
    /// Selectors for IncrementRow(int): NUMERIC_ROW_SPACING picks numericRowSpacing and any other
    /// value picks textRowSpacing.
    /// </summary>
    public const int TEXT_ROW_SPACING = 0;
		public const int NUMERIC_ROW_SPACING = 1;
		/// <summary>
		/// Values for tableBackgroundMode. IncrementRow draws a bar for any mode above
		/// TABLE_NO_COLOR_BACKGROUND. In TABLE_SINGLE_COLOR_BACKGROUND_GRIDCELL, the notes, time,
		/// numeric, calculated, process-capability, column-string and TT adders also draw a cell
		/// rectangle for each item.
		/// </summary>
		public const int TABLE_NO_COLOR_BACKGROUND = 0;
		public const int TABLE_SINGLE_COLOR_BACKGROUND = 1;
		public const int TABLE_STRIPED_COLOR_BACKGROUND = 2;
    public const int TABLE_SINGLE_COLOR_BACKGROUND_GRID = 3;
    public const int TABLE_SINGLE_COLOR_BACKGROUND_GRIDCELL = 4;




    /// <summary>
    /// Copies layout state and templates from source; a null source leaves this object unchanged.
    /// </summary>
    public void  Copy(SPCGeneralizedTableDisplay source)
		{
			if (source != null)
			{ 
				base.Copy(source);
				
				// ArrayList.Clone is shallow: the new list is separate, but it holds the same
				// label objects as the source's list.
				chartLabelArray = (ArrayList) source.chartLabelArray.Clone();
				startRowPosition = source.startRowPosition;
				currentRowPosition = source.currentRowPosition;
				startColumnPosition = source.startColumnPosition;
				currentColumnPosition = source.currentColumnPosition;
				textRowSpacing = source.textRowSpacing;
				textColumnSpacing = source.textColumnSpacing;
				numericRowSpacing = source.numericRowSpacing;
				numericColumnSpacing = source.numericColumnSpacing;
        timeRowSpacing = source.timeRowSpacing;
				timeColumnSpacing = source.timeColumnSpacing;
				rowCounter = source.rowCounter;
				// Templates are cloned, so later changes to one table's templates do not reach the
				// other; the fonts below are shared references.
				timeItemTemplate = (TimeLabel) source.timeItemTemplate.Clone();
				sampleItemTemplate = (NumericLabel) source.sampleItemTemplate.Clone();
				calculatedItemTemplate = (NumericLabel) source.calculatedItemTemplate.Clone();
        processCapabilityItemTemplate = (NumericLabel)source.processCapabilityItemTemplate.Clone();

          stringItemTemplate = (StringLabel) source.stringItemTemplate.Clone();
				notesItemTemplate = (NotesLabel) source.notesItemTemplate.Clone();
				timeLabelFont = source.timeLabelFont;
				sampleLabelFont = source.sampleLabelFont;
        calculatedLabelFont = source.calculatedLabelFont;
        stringLabelFont = source.stringLabelFont;
				notesLabelFont = source.notesLabelFont;
				backgroundColor2 = source.backgroundColor2;
				backgroundColor1 = source.backgroundColor1;
        backgroundLineWidth = source.backgroundLineWidth;
			}
		}
		
		/// <summary>
		/// The parameterless constructor runs InitDefaults first, then Copy overwrites the layout
		/// state with this instance's.
		/// </summary>
		public override System.Object Clone()
		{  
			SPCGeneralizedTableDisplay clone = new SPCGeneralizedTableDisplay();
			clone.Copy(this);
			return clone;
		}
		
		/// <summary>
		/// Restarts the layout: empties the label list, zeroes the row count, puts both cursors
		/// back at their start positions and resets template justification, with the numeric
		/// templates' DecimalPos set to -1.
		/// </summary>
		public  void  InitDefaults()
		{
			chartLabelArray.Clear();
			rowCounter = 0;
			timeItemTemplate.XJust = CENTERJUST;
			sampleItemTemplate.XJust = CENTERJUST;
			sampleItemTemplate.DecimalPos = -1;
			calculatedItemTemplate.XJust = CENTERJUST;
			calculatedItemTemplate.DecimalPos = -1;
      processCapabilityItemTemplate.XJust = CENTERJUST;
      processCapabilityItemTemplate.DecimalPos = -1;

      stringItemTemplate.XJust = LEFTJUST;
			notesItemTemplate.XJust = LEFTJUST;
			currentRowPosition = startRowPosition;
			currentColumnPosition = startColumnPosition;
		}
		
		/// <summary>
		/// Picks a bar attribute from the background mode and rowCounter, then draws the bar. In
		/// striped mode IncrementRow has already incremented the counter, so the first row sees 1
		/// and gets backgroundColor2, and the second sees 2 and gets backgroundColor1. The grid
		/// modes use backgroundColor2 then backgroundColor1 in one attribute. Any other mode uses
		/// backgroundColor1 for both colours.
		/// </summary>
		public  void  AddHorizontalBar(double startx, double starty, double stopx, double stopy)
		{
			Color c = backgroundColor1;
			ChartAttribute atter = new ChartAttribute((Color)backgroundColor1, 1.0, DashStyle.Solid, (Color)backgroundColor1);
			if (tableBackgroundMode == TABLE_STRIPED_COLOR_BACKGROUND)
			{
				if (rowCounter % 2 == 0) 
					c = backgroundColor1; 
				else c = backgroundColor2;
				atter = new ChartAttribute((Color)c, 1.0, DashStyle.Solid, (Color)c);
			}
			else if ((tableBackgroundMode == TABLE_SINGLE_COLOR_BACKGROUND_GRID) || (tableBackgroundMode == TABLE_SINGLE_COLOR_BACKGROUND_GRIDCELL))
			{
				c = backgroundColor2;
				atter = new ChartAttribute(backgroundColor2, 1.0, DashStyle.Solid, backgroundColor1);
			}
			AddHorizontalBar(startx, starty, stopx, stopy, atter);
		}
		
		/// <summary>
		/// Builds a rectangle from the two corners and adds it to the view as a shape in
		/// defaultCoordinates with the given attribute; both the full-width row bars and the
		/// per-item grid cells go through here.
		/// </summary>
		public  void AddHorizontalBar(double startx, double starty, double stopx, double stopy, ChartAttribute attrib1)
		{
			Rectangle2D rect = new Rectangle2D();
			double penoffset = .001;
			if (chartVu.Width > 0)
				penoffset = attrib1.LineWidth / chartVu.Width;
			rect.SetFrameFromDiagonal(startx, starty, stopx, stopy);
			GraphicsPath bound = new GraphicsPath();
			bound.AddRectangle(rect.GetRectangleF());
			// The rectangle is built in defaultCoordinates with normalized graph positioning, the same scale
			// given to every label, so bars and text line up.
			ChartShape shape1 = new ChartShape(defaultCoordinates, bound, PhysicalCoordinates.NORM_GRAPH_POS, 0.0, 0.0, PhysicalCoordinates.NORM_GRAPH_POS, DrawingTools.Belsavel_None);
			shape1.SetChartObjAttributes(attrib1);
			chartVu.AddChartObject(shape1);
		}
		
		public  SPCGeneralizedTableDisplay()
		{
		   InitDefaults();
		}
	
		public  SPCGeneralizedTableDisplay(ChartView chartvu)
		{
		   chartVu = chartvu;
		   InitDefaults();
		} 
		
		/// <summary>
		/// Ends the current row: advances the row cursor by spacing and returns the column cursor
		/// to startColumnPosition. For any background mode above none, it also draws a bar over the
		/// strip between the old and new row positions. Example with the defaults: a row at 0.001
		/// with spacing 0.035 gives a bar from y 0.001 to 0.036, spanning x 0.002 to 0.998.
		/// </summary>
		public  void IncrementRow(double spacing)
		{
			double starty = currentRowPosition;
			// Incremented before the bar is drawn, so AddHorizontalBar sees the new count when
			// choosing a stripe colour.
			rowCounter++;
			currentRowPosition += spacing;
			double stopy = currentRowPosition;
			currentColumnPosition = startColumnPosition;
			if (tableBackgroundMode > TABLE_NO_COLOR_BACKGROUND)
				AddHorizontalBar(backgroundBarXOffset, starty, 1-backgroundBarXOffset, stopy);
		}
		
		public  void  IncrementRow(int spaceid)
		{
			double spaceinc = textRowSpacing;
			if (spaceid == NUMERIC_ROW_SPACING) 
				spaceinc = numericRowSpacing;
			IncrementRow(spaceinc);
		}
		
      
		/// <summary>
		/// Places a prepared string label at the current cursor, top-justified and in
		/// defaultCoordinates, records it in the list and advances the column by spacing; the label
		/// returned is the one passed in.
		/// </summary>
		public StringLabel AddStringItem(StringLabel stringlabel, double spacing)
		{
			int textid = chartLabelArray.Add(stringlabel);
			double localx =  currentColumnPosition;
			double localy = currentRowPosition + textRowOffset;
			stringlabel.YJust = TOPJUST;
			stringlabel.SetLocation(localx,localy);
			stringlabel.ChartObjScale = defaultCoordinates;
			currentColumnPosition += spacing;
			
			if (tableBackgroundMode == TABLE_SINGLE_COLOR_BACKGROUND_GRIDCELL)
			{
				double width = spacing/2.0;
        ChartAttribute attrib = new ChartAttribute((Color)backgroundColor2, 1.0, DashStyle.Solid, backgroundColor1);
			}
			chartVu.AddChartObject(stringlabel);
			return stringlabel;
		}
		
		/// <summary>
		/// The label is a clone of stringItemTemplate, so it inherits the template's font and
		/// justification.
		/// </summary>
		public StringLabel AddStringItem(string stringvalue, double spacing)
		{
			StringLabel strlab = (StringLabel) stringItemTemplate.Clone();
			strlab.TextString = stringvalue;
			return AddStringItem(strlab, spacing);
		}
		
		public StringLabel AddStringItem(string stringvalue, double spacing, int xjust)
		{
			StringLabel strlab = (StringLabel) stringItemTemplate.Clone();
			strlab.TextString = stringvalue;
			strlab.XJust = xjust;
			return AddStringItem(strlab, spacing);
		}
		
		/// <summary>
		/// Uses textColumnSpacing, which is far wider than the numeric spacing by default (0.33
		/// against 0.05375).
		/// </summary>
		public StringLabel AddStringItem(string stringvalue)
		{
			return AddStringItem(stringvalue, textColumnSpacing);
		}
		
		/// <summary>
		/// Same placement as AddStringItem. In grid-cell mode it also draws a cell textRowSpacing
		/// high that ends at the current row position, which is the strip IncrementRow covered when
		/// it advanced to that position.
		/// </summary>
		public NotesLabel AddNotesItem(NotesLabel noteslabel, double spacing)
		{
			int textid = chartLabelArray.Add(noteslabel);
			double localx = currentColumnPosition;
			double localy = currentRowPosition + textRowOffset;
			noteslabel.YJust = TOPJUST;
			noteslabel.SetLocation(localx,localy);
			noteslabel.ChartObjScale = defaultCoordinates;
			currentColumnPosition += spacing;
			if (tableBackgroundMode == TABLE_SINGLE_COLOR_BACKGROUND_GRIDCELL)
			{
				// The cell is spacing wide and centred on the label's x: at column 0.010 with
				// spacing 0.05375 it runs from -0.016875 to 0.036875. It is added to the view
				// before the label.
				double width = spacing/2.0;
        ChartAttribute attrib = new ChartAttribute((Color)backgroundColor2, (double)backgroundLineWidth, DashStyle.Solid, backgroundColor1);
				AddHorizontalBar(localx - width, 
					currentRowPosition - textRowSpacing, 
					currentColumnPosition - width, 
					currentRowPosition, 
					attrib);
			}
			chartVu.AddChartObject(noteslabel);
			return noteslabel;
		}
		
		/// <summary>
		/// The short string is also the displayed text; LongString is what SPCGenericToolTip shows
		/// once the label is registered with AddTTObject.
		/// </summary>
		public NotesLabel AddNotesItem(string shortstring, string longstring, double spacing, int xjust)
		{
			NotesLabel textlab = (NotesLabel) notesItemTemplate.Clone();
			textlab.TextString = shortstring;
			textlab.ShortString = shortstring;
			textlab.LongString = longstring;
			textlab.XJust = xjust;
			return AddNotesItem(textlab, spacing);
		}
		
		/// <summary>
		/// Unlike the string and notes adders it leaves YJust as the template's; grid cells here
		/// are numericRowSpacing high.
		/// </summary>
		public TimeLabel AddTimeItem(TimeLabel timelabel, double spacing)
		{
			int timeid = chartLabelArray.Add(timelabel);
			double localx = currentColumnPosition;
			double localy = currentRowPosition + textRowOffset;
			timelabel.SetLocation(localx,localy);
			timelabel.ChartObjScale = defaultCoordinates;
			currentColumnPosition += spacing;
			if (tableBackgroundMode == TABLE_SINGLE_COLOR_BACKGROUND_GRIDCELL)
			{
				double width = spacing/2.0;
        ChartAttribute attrib = new ChartAttribute((Color)backgroundColor2, (double)backgroundLineWidth, DashStyle.Solid, backgroundColor1);
				AddHorizontalBar(localx - width, 
					currentRowPosition - numericRowSpacing, 
					currentColumnPosition - width, 
					currentRowPosition, 
					attrib);
			}
			chartVu.AddChartObject(timelabel);
			return timelabel;
		}
		
		public TimeLabel AddTimeItem(ChartCalendar timevalue, double spacing)
		{
			TimeLabel timelab = (TimeLabel) timeItemTemplate.Clone();
			timelab.TimeValue = timevalue;
			return AddTimeItem(timelab, spacing);
		}
		
		public TimeLabel AddTimeItem(ChartCalendar timevalue, double spacing, int xjust)
		{
			TimeLabel timelab = (TimeLabel) timeItemTemplate.Clone();
			timelab.TimeValue = timevalue;
			timelab.XJust = xjust;
			return AddTimeItem(timelab, spacing);
		}
		
		/// <summary>
		/// format is stored as the label's TimeFormat; overloads without it keep the template's
		/// format.
		/// </summary>
		public TimeLabel AddTimeItem(ChartCalendar timevalue, double spacing, int xjust, int format)
		{
			TimeLabel timelab = (TimeLabel) timeItemTemplate.Clone();
			timelab.TimeValue = timevalue;
			timelab.XJust = xjust;
			timelab.TimeFormat = format;
			return AddTimeItem(timelab, spacing);
		}
		
		public TimeLabel AddTimeItem(ChartCalendar timevalue)
		{
			return AddTimeItem(timevalue, timeColumnSpacing);
		}
		
		public TimeLabel AddTimeItem(ChartCalendar timevalue, int format)
		{
			TimeLabel timelab = (TimeLabel) timeItemTemplate.Clone();
			timelab.TimeValue = timevalue;
			timelab.TimeFormat = format;
			return AddTimeItem(timelab, timeColumnSpacing);
		}

		/// <summary>
		/// The numeric, calculated and process-capability adders share this placement and differ
		/// only in which template their value overloads clone.
		/// </summary>
		public NumericLabel AddNumericItem(NumericLabel numericlabel, double spacing)
		{
			int numericid = chartLabelArray.Add(numericlabel);
			double localx = currentColumnPosition;
			double localy = currentRowPosition + textRowOffset;
			numericlabel.SetLocation(localx,localy);
			numericlabel.ChartObjScale = defaultCoordinates;
			currentColumnPosition += spacing;
			if (tableBackgroundMode == TABLE_SINGLE_COLOR_BACKGROUND_GRIDCELL)
			{
				double width = spacing/2.0;
        ChartAttribute attrib = new ChartAttribute((Color)backgroundColor2, (double)backgroundLineWidth, DashStyle.Solid, backgroundColor1);
				AddHorizontalBar(localx - width, 
					currentRowPosition - numericRowSpacing, 
					currentColumnPosition - width, 
					currentRowPosition, 
					attrib);
			}
			chartVu.AddChartObject(numericlabel);
			return numericlabel;
		}
		
		public NumericLabel AddNumericItem(double numericvalue, double spacing)
		{
			NumericLabel sampeltli = (NumericLabel) sampleItemTemplate.Clone();
			sampeltli.NumericValue = numericvalue;
			return AddNumericItem(sampeltli, spacing);
		}
		
		public NumericLabel AddNumericItem(double numericvalue, double spacing, int xjust)
		{
			NumericLabel sampeltli = (NumericLabel) sampleItemTemplate.Clone();
			sampeltli.NumericValue = numericvalue;
			sampeltli.XJust = xjust;
			return AddNumericItem(sampeltli, spacing);
		}
		
		/// <summary>
		/// A decs of -1 keeps the template's DecimalPos; any other value overrides it for this
		/// label only.
		/// </summary>
		public NumericLabel AddNumericItem(double numericvalue, double spacing, int xjust, int decs)
		{
			NumericLabel sampeltli = (NumericLabel) sampleItemTemplate.Clone();
			sampeltli.NumericValue = numericvalue;
			sampeltli.XJust = xjust;
			if (decs != -1)
				sampeltli.DecimalPos = decs;
			return AddNumericItem(sampeltli, spacing);
		}
		
		public NumericLabel AddNumericItem(double numericvalue, int decs)
		{
			NumericLabel sampeltli = (NumericLabel) sampleItemTemplate.Clone();
			sampeltli.NumericValue = numericvalue;
			if (decs != -1)
				sampeltli.DecimalPos = decs;
			return AddNumericItem(sampeltli, numericColumnSpacing);
		}
		
		public NumericLabel AddNumericItem(double numericvalue)
		{
			return AddNumericItem(numericvalue, numericColumnSpacing);
		}
		
		public NumericLabel AddCalculatedItem(NumericLabel numericlabel, double spacing)
		{
			int numericid = chartLabelArray.Add(numericlabel);
			double localx = currentColumnPosition;
			double localy = currentRowPosition + textRowOffset;
			numericlabel.SetLocation(localx,localy);
			numericlabel.ChartObjScale = defaultCoordinates;
			currentColumnPosition += spacing;
			if (tableBackgroundMode == TABLE_SINGLE_COLOR_BACKGROUND_GRIDCELL)
			{
				double width = spacing/2.0;
        ChartAttribute attrib = new ChartAttribute((Color)backgroundColor2, (double)backgroundLineWidth, DashStyle.Solid, backgroundColor1);
				AddHorizontalBar(localx - width, 
					currentRowPosition - numericRowSpacing, 
					currentColumnPosition - width, 
					currentRowPosition, 
					attrib);
			}
			chartVu.AddChartObject(numericlabel);
			return numericlabel;
		}
		
		/// <summary>
		/// Clones calculatedItemTemplate rather than sampleItemTemplate, so calculated values can
		/// carry their own font and decimal setting.
		/// </summary>
		public NumericLabel AddCalculatedItem(double numericvalue, double spacing)
		{
			NumericLabel sampeltli = (NumericLabel) calculatedItemTemplate.Clone();
			sampeltli.NumericValue = numericvalue;
			return AddCalculatedItem(sampeltli, spacing);
		}
		
		public NumericLabel AddCalculatedItem(double numericvalue, int decs)
		{
			NumericLabel sampeltli = (NumericLabel) calculatedItemTemplate.Clone();
			sampeltli.NumericValue = numericvalue;
			if (decs != -1)
				sampeltli.DecimalPos = decs;
			return AddCalculatedItem(sampeltli, numericColumnSpacing);
		}
		
		public NumericLabel AddCalculatedItem(double numericvalue)
		{
			return AddCalculatedItem(numericvalue, numericColumnSpacing);
		}

    public NumericLabel AddProcessCapabilityItem(NumericLabel numericlabel, double spacing)
    {
      int numericid = chartLabelArray.Add(numericlabel);
      double localx = currentColumnPosition;
      double localy = currentRowPosition + textRowOffset;
      numericlabel.SetLocation(localx, localy);
      numericlabel.ChartObjScale = defaultCoordinates;
      currentColumnPosition += spacing;
      if (tableBackgroundMode == TABLE_SINGLE_COLOR_BACKGROUND_GRIDCELL)
      {
        double width = spacing / 2.0;
        ChartAttribute attrib = new ChartAttribute((Color)backgroundColor2, (double)backgroundLineWidth, DashStyle.Solid, backgroundColor1);
        AddHorizontalBar(localx - width,
          currentRowPosition - numericRowSpacing,
          currentColumnPosition - width,
          currentRowPosition,
          attrib);
      }
      chartVu.AddChartObject(numericlabel);
      return numericlabel;
    }

    /// <summary>
    /// Clones processCapabilityItemTemplate; decs follows the same -1 rule as AddNumericItem.
    /// </summary>
    public NumericLabel AddProcessCapabilityItem(double numericvalue, int decs)
    {
      NumericLabel sampeltli = (NumericLabel) processCapabilityItemTemplate.Clone();
      sampeltli.NumericValue = numericvalue;
      if (decs != -1)
        sampeltli.DecimalPos = decs;
      return AddProcessCapabilityItem(sampeltli, numericColumnSpacing);
    }

    public NumericLabel AddProcessCapabilityItem(double numericvalue)
    {
      NumericLabel sampeltli = (NumericLabel) processCapabilityItemTemplate.Clone();
      sampeltli.NumericValue = numericvalue;
      return AddProcessCapabilityItem(sampeltli, numericColumnSpacing);
    }
      /// <summary>
      /// Column-header variant of the string adder: it keeps the template's YJust instead of
      /// forcing top justification, and in grid-cell mode draws a cell textRowSpacing high.
      /// </summary>
      public StringLabel AddColumnStringItem(StringLabel columnlabel, double spacing)
		{
			int textid = chartLabelArray.Add(columnlabel);
			double localx =  currentColumnPosition;
			double localy = currentRowPosition + textRowOffset;
			columnlabel.SetLocation(localx,localy);
			columnlabel.ChartObjScale = defaultCoordinates;
			currentColumnPosition += spacing;
			
			if (tableBackgroundMode == TABLE_SINGLE_COLOR_BACKGROUND_GRIDCELL)
			{
				double width = spacing/2.0;
        ChartAttribute attrib = new ChartAttribute((Color)backgroundColor2, (double)backgroundLineWidth, DashStyle.Solid, backgroundColor1);
				AddHorizontalBar(localx - width,
					currentRowPosition - textRowSpacing, 
					currentColumnPosition - width, 
					currentRowPosition,
					attrib);
			}
			chartVu.AddChartObject(columnlabel);
			return columnlabel;
		}
		
		public StringLabel AddColumnStringItem(string columnstring, double spacing)
		{
			StringLabel strlab = (StringLabel) stringItemTemplate.Clone();
			strlab.TextString = columnstring;
			return AddColumnStringItem(strlab, spacing);
		}
		
		public StringLabel AddColumnStringItem(string columnstring, double spacing, int xjust)
		{
			StringLabel strlab = (StringLabel) stringItemTemplate.Clone();
			strlab.TextString = columnstring;
			strlab.XJust = xjust;
			return AddColumnStringItem(strlab, spacing);
		}
		
		public StringLabel AddColumnStringItem(string columnstring, double spacing, int xjust, int format)
		{
			StringLabel strlab = (StringLabel) stringItemTemplate.Clone();
			strlab.TextString = columnstring;
			strlab.XJust = xjust;
			return AddColumnStringItem(strlab, spacing);
		}
		
		/// <summary>
		/// Defaults to numericColumnSpacing, so a header advances the column by the same width as a
		/// default numeric or calculated item.
		/// </summary>
		public StringLabel AddColumnStringItem(string columnstring)
		{
			return AddColumnStringItem(columnstring, numericColumnSpacing);
		}
		
		public StringLabel AddColumnStringItem(string columnstring, int format)
		{
			StringLabel strlab = (StringLabel) stringItemTemplate.Clone();
			strlab.TextString = columnstring;
			return AddColumnStringItem(strlab, numericColumnSpacing);
		}

    /// <summary>
    /// Builds a centred notes label from notesItemTemplate and places it like AddNotesItem, using
    /// NumericColumnSpacing as its width. Passing the result to SPCGenericToolTip.AddTTObject makes
    /// a click on it show longTT.
    /// </summary>
    public NotesLabel AddTTStringItem(string label, string longTT)
    {
      NotesLabel textlab = (NotesLabel)notesItemTemplate.Clone();
      textlab.TextString = label;
      textlab.ShortString = label;
      textlab.LongString = longTT;
      textlab.XJust = CENTERJUST;

      int textid = chartLabelArray.Add(textlab);
      double localx = currentColumnPosition;
      double localy = currentRowPosition + textRowOffset;
      textlab.YJust = TOPJUST;
      textlab.SetLocation(localx, localy);
      textlab.ChartObjScale = defaultCoordinates;
      currentColumnPosition += NumericColumnSpacing;
      if (tableBackgroundMode == TABLE_SINGLE_COLOR_BACKGROUND_GRIDCELL)
      {
        double width = NumericColumnSpacing / 2.0;
        ChartAttribute attrib = new ChartAttribute((Color)backgroundColor2, (double)backgroundLineWidth, DashStyle.Solid, backgroundColor1);
        AddHorizontalBar(localx - width,
          currentRowPosition - textRowSpacing,
          currentColumnPosition - width,
          currentRowPosition,
          attrib);
      }
      chartVu.AddChartObject(textlab);
      return textlab;
    }

    /// <summary>
    /// Derives all three row spacings from the string template's font size: a 10-point font gives
    /// 10 × 0.0042 = 0.042. Rows already laid out keep their old spacing.
    /// </summary>
    public void SetRowSpacing()
		{
			double height = stringItemTemplate.textFont.Size * 0.0042;
			textRowSpacing = height;
		    timeRowSpacing = height;
		    numericRowSpacing = height;
		}
		
		/// <summary>
		/// Setting a cursor directly moves where the next item or row goes; IncrementRow still
		/// resets the column to startColumnPosition.
		/// </summary>
		public double CurrentColumnPosition
		{
			get
			{
				return currentColumnPosition;
			}

			set
			{
				currentColumnPosition = value;
			}
		}

		public double CurrentRowPosition
		{
			get
			{
				return currentRowPosition;
			}

			set
			{
				currentRowPosition = value;
			}
		}
		
		public double TextRowSpacing
		{
			get
			{
				return textRowSpacing;
			}

			set
			{
				textRowSpacing = value;
			}
		}

		public double TextColumnSpacing
		{
			get
			{
				return textColumnSpacing;
			}

			set
			{
				textColumnSpacing = value;
			}
		}

		public double NumericRowSpacing
		{
			get
			{
				return numericRowSpacing;
			}

			set
			{
				numericRowSpacing = value;
			}
		}

		public double NumericColumnSpacing
		{
			get
			{
				return numericColumnSpacing;
			}

			set
			{
				numericColumnSpacing = value;
			}
		}

		public double TimeRowSpacing
		{
			get
			{
				return timeRowSpacing ;
			}

			set
			{
				timeRowSpacing = value;
			}
		}

		public double TimeColumnSpacing
		{
			get
			{
				return timeColumnSpacing;
			}

			set
			{
				timeColumnSpacing = value;
			}
		}
		
		/// <summary>
		/// The index follows the order of addition across all item kinds; an out-of-range index
		/// makes ArrayList throw ArgumentOutOfRangeException.
		/// </summary>
		public ChartLabel GetChartLabel(int item)
		{
			return (ChartLabel) chartLabelArray[item];
		}
		
		/// <summary>
		/// StartRowPosition is read only by InitDefaults, while StartColumnPosition is also read by
		/// every IncrementRow.
		/// </summary>
		public double StartRowPosition
		{
			get
			{
				return startRowPosition;
			}

			set
			{
				startRowPosition = value;
			}
		}

		public double StartColumnPosition
		{
			get
			{
				return startColumnPosition;
			}

			set
			{
				startColumnPosition = value;
			}
		}

		/// <summary>
		/// Template setters ignore null, so these properties cannot leave the adders without a
		/// template to clone.
		/// </summary>
		public TimeLabel TimeItemTemplate
		{
			get
			{
				return timeItemTemplate;
			}

			set
			{
				if (value != null)
					timeItemTemplate = value;
			}
		}

		public NumericLabel SampleItemTemplate
		{
			get
			{
				return sampleItemTemplate;
			}

			set
			{
				if (value != null) 
					sampleItemTemplate = value;
			}
		}

		public NumericLabel CalculatedItemTemplate
		{
			get
			{
				return calculatedItemTemplate;
			}

			set
			{
				if (value != null) 
				
					calculatedItemTemplate = value;
			}
		}

    public NumericLabel ProcessCapabilityItemTemplate
    {
      get
      {
        return processCapabilityItemTemplate;
      }

      set
      {
        if (value != null)
          processCapabilityItemTemplate = value;
      }
    }
      public StringLabel StringItemTemplate
		{
			get
			{
				return stringItemTemplate;
			}

			set
			{
				if (value != null) 
					stringItemTemplate = value;
			}
		}

		public NotesLabel NotesItemTemplate
		{
			get
			{
				return notesItemTemplate;
			}

			set
			{
				if (value != null) 
					notesItemTemplate = value;
			}
		}

		/// <summary>
		/// Font setters ignore null and also set the template's TextFont, so items added afterwards
		/// use the new font.
		/// </summary>
		public Font TimeLabelFont
		{
			get
			{
				return timeLabelFont;
			}

			set
			{
				if (value != null)
				{
					timeLabelFont = value;
					timeItemTemplate.TextFont = timeLabelFont; 
				}
			}
		}

		public Font SampleLabelFont
		{
			get
			{
				return sampleLabelFont;
			}

			set
			{
				if (value != null )
				{
					sampleLabelFont = value;
					sampleItemTemplate.TextFont = sampleLabelFont;
				}
			}
		}

		public Font CalculatedLabelFont
		{
			get
			{
				return calculatedLabelFont;
			}

			set
			{
				if (value != null) 
				{
					calculatedLabelFont  = value;
					calculatedItemTemplate.TextFont = calculatedLabelFont; 
				}
			}
		}

    public Font ProcessCapabilityLabelFont
    {
      get
      {
        return processCapabilityLabelFont;
      }

      set
      {
        if (value != null)
        {
          processCapabilityLabelFont = value;
          processCapabilityItemTemplate.TextFont = processCapabilityLabelFont;
        }
      }
    }

		public Font StringLabelFont
		{
			get
			{
				return stringLabelFont;
			}

			set
			{
				if (value != null) 
				{
					stringLabelFont = value;
					stringItemTemplate.TextFont = stringLabelFont; 
				}
			}
		}

		public Font NotesLabelFont
		{
			get
			{
				return notesLabelFont;
			}

			set
			{
				if (value != null) 
				{ 
					notesLabelFont  = value;
					notesItemTemplate.TextFont = notesLabelFont;
				}
			}
		}

		public Color BackgroundColor2
		{
			get
			{
				return backgroundColor2;
			}

			set
			{
				backgroundColor2 = value;
			}
		}

		public Color BackgroundColor1
		{
			get
			{
				return backgroundColor1;
			}

			set
			{
				backgroundColor1 = value;
			}
		}

		/// <summary>
		/// No range check: a value above 4 still makes IncrementRow draw bars, which then use
		/// backgroundColor1 for both colours.
		/// </summary>
		public int TableBackgroundMode
		{
			get
			{
				return tableBackgroundMode;
			}

			set
			{
				tableBackgroundMode = value;
			}
		}
		
		public static Font DefaultTableFont
		{
			get
			{
				return defaultTableFont;
			}

			set
			{
				if (value != null) defaultTableFont = value;
			}
		}

		/// <summary>
		/// Applies only to items added afterwards; labels already placed keep their location.
		/// </summary>
		public double TextRowOffset
		{
			get
			{
				return textRowOffset;
			}

			set
			{
				textRowOffset = value;
			}
		}

		public double BackgroundBarXOffset
		{
			get
			{
				return backgroundBarXOffset;
			}

			set
			{
				backgroundBarXOffset = value;
			}
		}
	}
}

/*
 * A small preview control that draws one chart symbol in a chosen color on a plain background.
 * Setting Symbol, Color or BackgroundColor invalidates the control so it repaints. The chart
 * object list is rebuilt only when Build is called. Build clears the target view's objects, adds
 * two backgrounds, and then adds a filled shape whose outline comes from
 * ChartSymbol.CalcSymbolShape for the current symbol.
 */
using System.Drawing;
using System.Windows.Forms;

namespace SelroVo
{
	/// <summary>
	/// Symbol Preview Panel.
	/// </summary>
	public class SymbolControl : ChartView
	{
		private int symbol = 1;
		private Color color = Color.Blue;
		private Color backColor = Color.White;
		private System.ComponentModel.IContainer components = null;


		public SymbolControl()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
            InitDefaults();
		}

        private void InitDefaults()
        {
            minimumSize = new Size(24, 24);
            this.Size = minimumSize;
        }

		public int Symbol
		{
			get{return symbol;}
			set{symbol = value; this.Invalidate();}
		}

		public Color Color
		{
			get{return color;}
			set{color = value; this.Invalidate();}
		}

		public Color BackgroundColor
		{
			get{return backColor;}
			set{backColor = value; this.Invalidate();}
		}

		public void Build()
		{
			// Builds the preview into this control's own object list.
			Build((ChartView)this);
		}

		public void Build(ChartView chartVu)
		{
			CartesianCoordinates cart_transform = new CartesianCoordinates();

			// Clearing first means repeated Build calls replace the objects rather than stack
			// them.
			chartVu.ResetChartObjectList();
			chartVu.AddChartObject(new Background(cart_transform, 0, backColor));
			chartVu.AddChartObject(new Background(cart_transform, 1, backColor));

			cart_transform.GraphBorderFrame = new Rectangle2D(0, 0, 0.99, 0.99);

            // The transform spans the current client size in pixels, so call Build again after the
            // control is resized.
            PhysicalCoordinates transform = new CartesianCoordinates(
                0, 0, ClientSize.Width, ClientSize.Height);

			transform.SetGraphBorderFrame(0, 0.0, 13, 13);		// apply graphborder to transform

			ChartShape shapeobj = new ChartShape();
			shapeobj.FillColor = color;
			// Fill color, fill flag and line color are all set on the attributes that are later
			// passed to ChartSymbol.
			shapeobj.ChartObjAttributes.FillColor = color;
			shapeobj.ChartObjAttributes.FillFlag = true;
			shapeobj.ChartObjAttributes.SetColor(color);

			// The position is in the pixel-sized units of the transform: x is 1.3 and y is 0.3
			// above the client height.
			shapeobj.SetLocation(1.3, ClientSize.Height-0.3);
			shapeobj.SetShapeRotation(180);
			shapeobj.SetChartObjScale(transform);

			ChartSymbol chartsym = new ChartSymbol(transform, symbol, shapeobj.chartObjAttributes);
			chartsym.SetColor(color);

			// The shape's geometry is replaced with the outline computed for the selected symbol
			// number.
			shapeobj.SetShapeObj(chartsym.CalcSymbolShape(symbol));

			chartVu.AddChartObject(shapeobj);
		}

		public override void Draw(Graphics g)
		{
			 base.Draw(g);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		private void InitializeComponent()
		{ 
			// 
			// SymbolControl
			// 
			this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
            this.AutoScaleMode = AutoScaleMode.Font;
			AutoSizeMode = AutoSizeMode.GrowAndShrink;
  			this.Name = "SymbolControl";
			this.Size = new Size(50, 50);
			this.ResumeLayout(false);
		}

		#endregion
	}
}

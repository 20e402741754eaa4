/*
 * Defines a text label chart object. Every constructor first calls InitDefaults, which sets the
 * object type to STRINGLABEL, turns clipping on and marks the label as moveable and positioned in
 * plot-area coordinates. Most constructors then pass font, text and placement to InitChartText.
 * Draw renders only when ErrorCheck(0) returns zero. The numeric format and value accessors do
 * nothing and return 0.
 */
using System.Drawing;
using SelroVo;

namespace SelroVo
{
	public class StringLabel : ChartLabel
	{
		public StringLabel ()
		{
			InitDefaults();
		}

		public override int ErrorCheck(int nerror)
		{
			int errorcode = 0;
			errorcode = base.ErrorCheck(nerror);
			return errorcode;
		}
		

		/// <summary>
		/// The scale is set before InitDefaults; this is safe because InitDefaults does not touch
		/// the scale.
		/// </summary>
		public StringLabel(PhysicalCoordinates transform)
		{
			SetChartObjScale(transform);
            InitDefaults();
		}

        public StringLabel(PhysicalCoordinates transform, Font tfont, string tstring,
            double x, double y, int npostype, int xjust, int yjust, double rotation)
		{
			// InitDefaults runs first, so anything InitChartText sets is not overwritten by the
			// defaults.
			InitDefaults();
			InitChartText(transform, tfont, tstring, x, y, npostype, xjust, yjust, rotation);
		}

        public StringLabel(PhysicalCoordinates transform, Font tfont, string tstring,
            double x, double y, int npostype)
		{
			InitDefaults();
			InitChartText(transform, tfont, tstring,	x, y, npostype, 0, 0, 0);
		}

        public StringLabel(Font tfont)
        {
            InitDefaults();
            // There is no transform here, so the label is placed at (0, 0) with position type 1
            // and no justification or rotation.
            InitChartText(null, tfont, "", 0, 0, 1, 0, 0, 0);
        }

        public StringLabel(Font tfont, string tstring)
        {
            InitDefaults();
            InitChartText(null, tfont, tstring, 0, 0, 1, 0, 0, 0);
        }

        private void InitDefaults()
        {
            chartObjType = STRINGLABEL;
            chartObjClipping = 1;
            moveableType = 1;     // 1 = render moveable, -1 = render non-moveable, 0 = no effect
            positionType = 1;      // 0 - device, 1 - plot area position which will be transformed to device
        }

		public void Copy(StringLabel source)
		{
			if (source != null)
			{
				base.Copy(source);
			}
		}

		public override object Clone()
		{
			// The new label is built with defaults, and then Copy takes over the base state.
			StringLabel str_label = new StringLabel();
			str_label.Copy(this);
			return str_label;
		}


		public override void Draw(Graphics g2)
		{
			if (ErrorCheck(0) != 0) return;

			base.Draw(g2);

			return;
		}

        public override void SetLabelFormat(int format) { }
        public override int GetLabelFormat() { return 0; }
        public override void SetDecimalPos(int decs) { }
        public override int GetDecimalPos() { return 0; }
        public override double GetNumericValue() { return 0; }
        public override void SetNumericValue(double rvalue) { }

    }
}

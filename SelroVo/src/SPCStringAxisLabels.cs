/*
 * String axis labels that draw one label for every majortickskip-th labelled tick. Each label is
 * formatted from the tick position rounded to an integer. Draw clears the label bounding box and
 * rebuilds it from each label drawn.
 */
using System;
using System.Drawing;
using System.Collections;

namespace SelroVo
{
	public class SPCStringAxisLabels : StringAxisLabels
	{
		public SPCStringAxisLabels()
		{
			InitDefaults();
		}
		public SPCStringAxisLabels(Axis baseaxis)
		{
			InitAxisLabels(baseaxis);
			CalcAutoAxisLabels();
		}
		public void Copy(SPCStringAxisLabels source)
		{
			if (source != null)
			{
				base.Copy(source);
			}
		}
		public override Object Clone()
		{
			SPCStringAxisLabels cClone = new SPCStringAxisLabels();
			cClone.Copy(this);
			return cClone;
		}

		private void InitDefaults()
		{
			chartObjType = STRINGAXISLABELS;

		}
		/// <summary>
		/// Counts only ticks flagged for a label and draws every majortickskip-th of them; six
		/// labelled ticks with a skip of 2 draw at counts 0, 2 and 4, and a tick at 2.6 is
		/// formatted as 3.
		/// </summary>
		private void CalcAxisLabels(System.Drawing.Graphics g2)
		{
			int j=0, labelcount=0;
			if(baseAxis==null)
				return;  // not a valid axis object
			StringLabel templabel = new StringLabel();
			// The template label takes this object's label formatting, so every label drawn shares
			// it.
			templabel.Copy(this);  // use axis label formatting
			int majortickskip = baseAxis.GetAxisMajorNthTick();
			TickMark tempTick;
			System.Collections.ArrayList axisTicks = baseAxis.GetAxisTicksArrayList();
			int numaxisticks = axisTicks.Count;
			templabel.SetChartObjClipping(1);
			lastLabelBoundingBox.SetFrame(0.0, 0.0, 0.0, 0.0);
			for (int i = 0; i < numaxisticks; i++)
			{
				tempTick = (TickMark) axisTicks[i];
				if (tempTick.GetTickLabelFlag()) // only those ticks labeled
				{
					if ((j%majortickskip) == 0)
					{
						FormatAxisLabel(templabel,(int)Math.Round(tempTick.TickLocation));
						OutAxisLabel(g2, templabel,tempTick);
						boundingBox.AddRectangle(templabel.GetBoundingBox().GetRectangleF());
						labelcount++;
					}
					j++;
				}
			}
			templabel = null;
		}
		public override void Draw(System.Drawing.Graphics g2)
		{
			if (ErrorCheck(OK) != OK) return;// no background with error
			// The box is cleared before drawing so it holds only this pass's labels.
			boundingBox.Reset();
			CalcAxisLabels(g2);
		}
	}
}

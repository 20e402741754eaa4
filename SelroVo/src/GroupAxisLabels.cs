/*
 * Draws text labels at chosen positions along a chart axis, and holds per-row format settings for
 * a data grid. GroupAxisLabels keeps a sorted map from axis position to label text. Draw checks
 * for errors, resets the bounding box, then CalcAxisLabels places each string below its tick
 * through OutAxisLabel and collects every drawn label into a new GroupToolTip, which replaces an
 * existing GroupToolTip mouse listener. OutAxisLabel shortens a label until it no longer overlaps
 * the label drawn just before it, tracked in lastLabelBoundingBox. GridRowInfo records a dataset
 * index, data type, dimension, group index and a format template picked from the data type.
 */
using System;
using System.Windows;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace SelroVo
{
	/// <summary>
	/// The constructors with arguments pick the template: data type 2 or 4 gets TimeLabel(5), any
	/// other type gets NumericLabel(1, 2), and the default constructor leaves formatTemplate null.
	/// </summary>
	class GridRowInfo:ChartObj
	{

		internal int datasetIndex;
		internal int dataType;
		internal int dataDimension;
		internal int groupIndex;

		internal int timeFormat = 21;
		internal int numericFormat = 1;
		internal ChartLabel formatTemplate;
		internal int decimalPos;

		public const int GRID_DISABLED = 0;

		public GridRowInfo()
		{
			datasetIndex = 0;
			dataType = 0;
			dataDimension = 1;
			groupIndex = 0;
		}

		public GridRowInfo(int datasetindex, int datatype,int datadimension)
		{
			datasetIndex = datasetindex;
			dataType = datatype;
			dataDimension = 1;
			if (datatype == 2) formatTemplate = new TimeLabel(5);
			else if (datatype == 4) formatTemplate = new TimeLabel(5);
			else formatTemplate = new NumericLabel(1, 2);
			dataDimension = datadimension;
		}

		/// <summary>
		/// Same as the three-argument constructor, plus the group index.
		/// </summary>
		public GridRowInfo(int datasetindex, int datatype, int datadimension, int groupindex)
		{
			datasetIndex = datasetindex;
			dataType = datatype;
			if (datatype == 2) formatTemplate = new TimeLabel(5);
			else if (datatype == 4) formatTemplate = new TimeLabel(5);
			else formatTemplate = new NumericLabel(1, 2);
			dataDimension = datadimension;
			groupIndex = groupindex;
		}
	

		/// <summary>
		/// Adds no checks of its own and returns the base result unchanged.
		/// </summary>
		public override int ErrorCheck(int nerror)
		{
			int ret = 0;
			ret = base.ErrorCheck(nerror);
			return ret;
		}

		/// <summary>
		/// A null source is ignored, and the template is cloned so the two rows never share one. If
		/// the source has no template, this row keeps its own.
		/// </summary>
		public void Copy(GridRowInfo source)
		{
			if (source != null)
			{
				base.Copy(source);
				datasetIndex = source.datasetIndex;
				dataType = source.dataType;
				dataDimension = source.dataDimension;
				groupIndex = source.groupIndex;
				if (source.formatTemplate != null) formatTemplate = (ChartLabel)source.FormatTemplate.Clone();
			}
		}

		/// <summary>
		/// Builds through the default constructor, so the template comes only from Copy.
		/// </summary>
		public override Object Clone()
		{
			GridRowInfo temp = new GridRowInfo();
			temp.Copy(this);
			return temp;
		}

		public int DatasetIndex
		{
			set { datasetIndex = value; }
			get { return datasetIndex; }
		}

		public int DataType
		{
			set { dataType = value; }
			get { return dataType; }
		}

		public int DataDimension
		{
			set { dataDimension = value; }
			get { return dataDimension; }
		}

		public int GroupIndex
		{
			set { groupIndex = value; }
			get { return groupIndex; }
		}

		public int TimeFormat
		{
			get { return timeFormat; }
			set { timeFormat = value; }
		}

		public int NumericFormat
		{
			get { return numericFormat; }
			set { numericFormat = value; }
		}

		public ChartLabel FormatTemplate
		{
			get { return formatTemplate; }
			set { formatTemplate = value; }
		}

		public int DecimalPos
		{
			get { return decimalPos; }
			set { decimalPos = value; }
		}

	}
    public class GroupAxisLabels : AxisLabels
	{
		

		/// <summary>
		/// The key is the axis position passed to CalcCartesianTickPoint, and the value is the
		/// label text; SortedList keeps keys ascending and throws on a duplicate key.
		/// </summary>
		internal SortedList<int, string> userTickStrings = new SortedList<int, string>();
		/// <summary>
		/// Applied to a clone of the base axis when labels are placed, so labels can sit off the
		/// base axis without changing it.
		/// </summary>
		internal Double intercept = 0;
		internal Font groupToolTipFont = new Font("Verdana", 10, FontStyle.Bold);
		/// <summary>
		/// Has no view yet; CalcAxisLabels builds a fresh one on every draw.
		/// </summary>
		internal GroupToolTip groupToolTip = new GroupToolTip((ChartView)null, MouseButtons.Left) ;
		public GroupAxisLabels()
		{
			InitDefaults();
		}

		private void InitDefaults()
		{
			chartObjType = GROUPAXISLABELS;
			
		}

		/// <summary>
		/// A null string map forces error code 110 into the base check, and Draw skips all drawing
		/// on any nonzero result.
		/// </summary>
		public override int ErrorCheck(int nerror)
		{
			int ret = 0;

			if (userTickStrings == null) nerror = 110;
			ret = base.ErrorCheck(nerror);
			return (ret);
		}

		/// <summary>
		/// Takes on the axis scale and registers itself as that axis's labels; a null axis leaves
		/// the scale untouched.
		/// </summary>
		public void InitAxisLabels(Axis baseaxis)
		{
	
			InitDefaults();
			baseAxis = baseaxis;
			if (baseAxis != null)
			{
				SetChartObjScale(baseAxis.GetChartObjScale());
				baseAxis.SetAxisLabels(this);
			}

		}

		/// <summary>
		/// The target's entries are cleared before refilling, so none of its old positions survive.
		/// </summary>
		public void Copy(GroupAxisLabels source)
		{
			if (source != null)
			{
				base.Copy(source);
				if (source.userTickStrings != null)
				{			
					userTickStrings.Clear();
					// deep copy
					foreach (Int32 key in source.userTickStrings.Keys)
					{
						userTickStrings.Add(key, source.userTickStrings[key]);
					}
				}
				
			}
		}

		public override Object Clone()
		{
			GroupAxisLabels temp = new GroupAxisLabels();
			temp.Copy(this);
			return temp;
		}

		/// <summary>
		/// Attaches to the axis first, because CalcAutoAxisLabels only sets the direction when an
		/// axis is present.
		/// </summary>
		public GroupAxisLabels(Axis baseaxis)
		{
			InitAxisLabels(baseaxis);
			CalcAutoAxisLabels();
		}

		public void SetAxisLabels(Font font, double rotation, int labdir, int labelends, Color labcolor, string[] tickstring1s, int[] numtickstring1s)
		{
			SetTextFont(font);
			textRotation = rotation;
			axisLabelsDir = labdir;
			axisLabelsEnds = labelends;
			chartObjAttributes.SetPrimaryColor(labcolor);
			SetAxisLabelsStrings(tickstring1s, numtickstring1s);
		}

		public override void CalcAutoAxisLabels()
		{
			if (baseAxis != null) axisLabelsDir = 0;
		}

		/// <summary>
		/// n sets the count, and tstring1s must be at least as long. Example: n {0, 2} with strings
		/// {"A", "B"} gives {0:"A", 2:"B"}. A duplicate position throws after the clear, which
		/// leaves a partly filled map.
		/// </summary>
		public void SetAxisLabelsStrings(String[] tstring1s, int[] n)
		{
			userTickStrings.Clear();
			for (int i = 0; i < n.Length; i++)
			{
				userTickStrings.Add(n[i],tstring1s[i]);
			}
		}

		/// <summary>
		/// Returns the live map, so changes to it alter the next draw.
		/// </summary>
		public SortedList<int, string> GetAxisLabelsStrings()
		{
			return userTickStrings;
		}

		public int GetNumAxisLabelsStrings()
		{
			return userTickStrings.Count;
		}

		public override ChartLabel GetCompatibleLabel()
		{
			return new StringLabel();

		}

		public override int GetAxisLabelsFormat(TickMark tickmark)
		{
			return axisLabelsFormat;
		}


		/// <summary>
		/// Writes the counter as text, not the stored string, for example 3 becomes "3". It writes
		/// an empty string when the map is empty.
		/// </summary>
		protected void FormatAxisLabel(StringLabel textobj, int strcntr)
		{
			String tmp = "";
			if (userTickStrings.Count > 0)
			{
				tmp = strcntr.ToString();
				
			}
			textobj.SetTextString(tmp);
		}


		private void CalcAxisLabels(Graphics g2)
		{

			if (baseAxis == null) return;
			// Cleared so the first label is never trimmed against a label from an earlier draw.
			lastLabelBoundingBox.SetFrame(0, 0, 0, 0);

			// A clone, so setting the intercept does not move the real axis.
			Axis label_axis = (Axis)baseAxis.Clone();
			label_axis.SetAxisIntercept (this.intercept);

			groupToolTip = new GroupToolTip(chartObjComponent, MouseButtons.Left);

			// Runs from the highest key down, so each label is tested only against the neighbour
			// with the next higher key.
			for (int i = userTickStrings.Count - 1; i >= 0; i--)
			{
				
				GroupLabel textobj = new GroupLabel();
				((ChartText)textobj).Copy(this);
				textobj.GroupToolTipFont = groupToolTipFont;
				textobj.SetChartObjClipping(1);
				if (userTickStrings.Values[i] == null) textobj.SetTextString("");
				else   textobj.SetTextString(userTickStrings.Values[i]);
				// Saves the full text before OutAxisLabel may shorten it.
				textobj.OriginalText = textobj.TextString;

				Point2D lpoint = new Point2D();
				Point2D ignore = new Point2D();

				label_axis.CalcCartesianTickPoint(userTickStrings.Keys[i],0, lpoint, ignore, 0);
				lpoint.Y = lpoint.GetY() + label_axis.AxisMajorTickLength / 2;   // move the labels down below the tick mark
				OutAxisLabel(g2,textobj, lpoint);

				groupToolTip.AddGroupObject(textobj);
				groupToolTip.enabled = true;
				boundingBox.AddRectangle(textobj.GetBoundingBox().GetRectangleF());

				textobj = null;
			}

			// Removes the first GroupToolTip found before adding the new one, so repeated draws do
			// not pile up listeners.
			MouseListener foundListener = null;
			foreach (MouseListener guy in chartObjComponent.MouseListeners.mouseListeners)
			{
				if ((guy) is GroupToolTip)
				{
					foundListener = guy;
					break;
				}
			}
			if (foundListener != null)
			{
				chartObjComponent.MouseListeners.mouseListeners.Remove(foundListener);
			}
			chartObjComponent.MouseListeners.AddMouseListener(groupToolTip);

		}



		/// <summary>
		/// The tested value is 0. With axis min 0 and range 100, epsilon is 0.1, rltype becomes 1,
		/// and the label is drawn only if axisLabelsEnds has bit 1; bits 2 and 4 match the
		/// intercept and the max.
		/// </summary>
		public virtual void OutAxisLabel(Graphics g2, ChartLabel textobj, Point2D p)
		{
			Double val = 0;
			Double epsilon = 0.00001;
			int rltype = 0;
			bool displayok;


			epsilon = baseAxis.GetAxisRange() / 1000;

			// first check for near min,max equivalence near non label-ends

			if (ChartSupport.NearTest(val, baseAxis.GetAxisMin(), epsilon)) rltype = 1;
			if (ChartSupport.NearTest(val, baseAxis.GetAxisIntercept(), epsilon)) rltype |= 2;
			if (ChartSupport.NearTest(val, baseAxis.GetAxisMax(), epsilon)) rltype |= 4;
			if (rltype > 0)
			{
				displayok = false;
				if ((1 & axisLabelsEnds) != 0 && (rltype & 1) != 0) displayok = true;
				if ((2 & axisLabelsEnds) != 0 && (rltype & 2) != 0) displayok = true;
				if ((4 & axisLabelsEnds) != 0 && (rltype & 4) != 0) displayok = true;
			}
			else displayok = true;

			if (displayok)
			{
				textobj.MakeLabel();
				textobj.SetLocation(p.GetX(), p.GetY(), 0);
				CalcAxisLabelsJust(textobj);
				textobj.PreCalcTextBoundingBox(g2);
				Rectangle2D tb = textobj.GetTextBox();
				bool wasshortened = false;
				// Removes one character at a time until the box clears or one character is left.
				// The last kept character is then replaced by "..": "Apples" that clears at "App"
				// ends as "Ap..".
				if (tb.IntersectsWith(lastLabelBoundingBox))
				{
					wasshortened = true;

					do
					{
						if (textobj.textString.Length > 0)
						{
							textobj.textString = textobj.textString.Substring(0, textobj.textString.Length - 1);
						}

						textobj.PreCalcTextBoundingBox(g2);
						tb = textobj.GetTextBox();
					} while (tb.IntersectsWith(lastLabelBoundingBox) && textobj.textString.Length>1);

				}

				if (wasshortened)
				{
					if (textobj.textString.Length > 1)
					{
						textobj.textString = textobj.textString.Substring(0, textobj.textString.Length - 1) + "..";
					}
					else
					{
					}
				}
				textobj.Draw(g2);
				// Kept so the next, lower-key label is tested against this one.
				lastLabelBoundingBox = textobj.GetTextBox();

			}
		}

		private void CalcAxisLabelsJust(ChartText textobj)
		{
			textobj.SetXJust(0);
			textobj.SetYJust(0);
		}


		public override void SetAxisLabelsDecimalPos(int decimalpos)
		{
					

		}

		/// <summary>
		/// Resets the bounding box before CalcAxisLabels adds each label's rectangle.
		/// </summary>
		public override void Draw(Graphics g2)
		{
			if (ErrorCheck(ChartSupport.NOERROR) != 0) return;
			boundingBox.Reset();
			CalcAxisLabels(g2);


		}

		public double Intercept
		{
			get { return intercept; }
			set { intercept = value; }
		}

		public Font GroupToolTipFont
		{
			get { return groupToolTipFont; }
			set { groupToolTipFont = value; }
		}
	}
}

/*
 * Labels the ticks of an axis that carries normalized values, printing each tick as the real value
 * mapped back through a lower, mean and upper limit. The three-argument constructor binds to the
 * axis, takes its decimal places from the axis, and parses the two limit strings. Labels are
 * produced only when both strings parse. Draw clears the bounding box, then CalcAxisLabels walks
 * the axis ticks, formats every chosen labelled tick through unNormalizeData, draws it, and merges
 * its bounds into the bounding box.
 */
using System;

namespace SelroVo
{
    public class NormalizedAxisLabels : AxisLabels
    {
        // member variables
        //
        internal int axisLabelsDecimalPos = 0;
        double lowerLimit;
        double upperLimit;
        double meanLimit;
        /// <summary>
        /// Set only by the three-argument constructor, or copied by Copy. While false,
        /// CalcAxisLabels draws nothing.
        /// </summary>
        bool validLimits = false;

        public NormalizedAxisLabels()
        {
            InitDefaults();
        }

        private void InitDefaults()
        {
            ChartObjType = NORMALIZEDAXISLABELS;
        }

        public override int ErrorCheck(int nerror)
        {
            int c0 = 0;

            c0 = base.ErrorCheck(nerror);
            return c0;
        }

        /// <summary>
        /// Adopts the axis scale and registers this object as the axis's labels. A null axis leaves
        /// only the defaults set.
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
        /// A null source is ignored; otherwise the base state and all limit fields are copied.
        /// </summary>
        public void Copy(NormalizedAxisLabels source)
        {
            if (source != null)
            {
                InitDefaults();
                base.Copy(source);
                axisLabelsDecimalPos = source.axisLabelsDecimalPos;
                lowerLimit = source.lowerLimit;
                upperLimit = source.upperLimit;
                meanLimit = source.meanLimit;
                validLimits = source.validLimits;
            }
        }

        public override Object Clone()
        {
            NormalizedAxisLabels normAL = new NormalizedAxisLabels();
            normAL.Copy(this);
            return normAL;
        }

        /// <summary>
        /// The decimal places are taken from the axis before the limits are parsed. Both strings
        /// must parse, using the current culture, for labels to be shown. With "10" and "30", the
        /// mean is 20.
        /// </summary>
        public NormalizedAxisLabels(Axis baseaxis, string lc, string uc)
        {
            this.InitAxisLabels(baseaxis);
            CalcAutoAxisLabels();
            if(double.TryParse(lc, out lowerLimit) && double.TryParse(uc, out upperLimit))
            {
                validLimits = true;
                meanLimit = (upperLimit + lowerLimit) / 2.0;
            }
        }

        public void SetAxisLabels(System.Drawing.Font font, double rotation, int labdir, int decimalpos, int labelends,
                    System.Drawing.Color labcolor)
        {
            SetTextFont(font);
            textRotation = rotation;
            axisLabelsDecimalPos = decimalpos;
            axisLabelsDir = labdir;
            axisLabelsEnds = labelends;
            chartObjAttributes.SetPrimaryColor(labcolor);
        }


        /// <summary>
        /// Without an axis, the decimal places and direction keep their current values.
        /// </summary>
        public override void CalcAutoAxisLabels()
        {
            if (baseAxis != null)
            {
                axisLabelsDecimalPos = baseAxis.CalcAxisLabelsDecimalPos();
                axisLabelsDir = 0;
            }
        }
        public override void SetAxisLabelsDecimalPos(int decimalpos)
        {
            axisLabelsDecimalPos = decimalpos;
        }
        /// <summary>
        /// r is ignored; every value gets the same decimal places.
        /// </summary>
        public int GetAxisLabelsDecimalPos(double r)
        {
            return axisLabelsDecimalPos;
        }

        public override ChartLabel GetCompatibleLabel()
        {
            return (ChartLabel)new NumericLabel();
        }

        /// <summary>
        /// The label shows the tick location mapped back to the original scale, not the raw
        /// normalized location.
        /// </summary>
        public void FormatAxisLabel(NumericLabel textobj, TickMark ticmark)
        {
            double r = ticmark.GetTickLocation();
            int decimalString = axisLabelsDecimalPos;
            int format = GetAxisLabelsFormat(ticmark);
            textobj.SetNumericFormat(format);
            textobj.SetNumericValue(unNormalizeData(r));
            textobj.SetDecimalPos(decimalString);
        }

        /// <summary>
        /// k1 counts only ticks whose label flag is set, and every l0-th of those is labelled. With
        /// l0 = 2, the 1st, 3rd, 5th and so on are labelled.
        /// </summary>
        private void CalcAxisLabels(System.Drawing.Graphics g2)
        {
            if (!validLimits) return;

            int k1 = 0;
            if (baseAxis == null)
                return;
            NumericLabel numText = new NumericLabel();
            numText.Copy(this);
            int l0 = baseAxis.GetAxisMajorNthTick();
            System.Collections.ArrayList traceTicmark = baseAxis.GetAxisTicksArrayList();
            int i = traceTicmark.Count;
            // The last-label box is cleared before the pass, so overlap checks start fresh on each
            // draw.
            lastLabelBoundingBox.SetFrame(0.0, 0.0, 0.0, 0.0);
            numText.SetChartObjClipping(1);
            for (int index = 0; index < i; ++index)
            {

                TickMark tticmark = (TickMark)traceTicmark[index];
                if (tticmark.GetTickLabelFlag())
                {
                    if (k1 % l0 == 0)
                    {
                                FormatAxisLabel(numText, tticmark);
                                OutAxisLabel(g2, numText, tticmark);
                                Rectangle2D bb = numText.GetBoundingBox();

                                boundingBox.AddRectangle(bb.GetRectangleF());
                    }
                    ++k1;
                }
            }
            numText = (NumericLabel)null;

        }

        /// <summary>
        /// This is a piecewise-linear map: 0 gives the mean, 1 gives the upper limit and -1 gives
        /// the lower limit. With limits 10 and 30 (mean 20), 0.5 maps to 25 and -0.5 maps to 15.
        /// </summary>
        private double unNormalizeData(double normData)
        {
            if(!validLimits)
            {
                return normData;
            }

            double nData = 0.0;

            if(normData == 0.0)
            {
                nData = this.meanLimit;
            }
            else if(normData > 0.0)
            {
                nData = normData * (this.upperLimit - this.meanLimit) + this.meanLimit;
            }
            else
            {
                nData = normData * (this.meanLimit - this.lowerLimit) + this.meanLimit;
            }
            return nData;
        }
        
        // Axis labels format
        public override int GetAxisLabelsFormat(TickMark tickmark)
        {
            return axisLabelsFormat;
        }

        /// <summary>
        /// A non-zero error check skips drawing and leaves the bounding box untouched.
        /// </summary>
        public override void Draw(System.Drawing.Graphics g2)
        {
            if (ErrorCheck(0) != 0)
            {
                return;
            }
            boundingBox.Reset();
            CalcAxisLabels(g2);
        }

        #region Properties
        #region short, straightforward gets and sets

        public int AxisLabelsDecimalPos
        {
            get
            {
                return axisLabelsDecimalPos;
            }
            set
            {
                axisLabelsDecimalPos = value;
            }
        }
        #endregion
        #endregion
    }
}

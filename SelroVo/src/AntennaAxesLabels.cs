using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using SpcGdiPlusCanvas = System.Drawing.Graphics;
namespace SelroVo
{
    /// <summary>
    /// Labels for antenna axes: the radial axis numbers are drawn through the base class, and the
    /// angle values around the ring.
    /// </summary>
    public class AntennaAxesLabels : NumericAxisLabels
    {
        /// <summary>
        /// Replaced by the axis passed to the other constructor.
        /// </summary>
        internal AntennaAxes antennaAxes = new AntennaAxes();

        public AntennaAxesLabels()
        {
           InitDefaults();
        }

        private void InitDefaults()
        {
            chartObjType = ANTENNAAXESLABELS;
            SetTextFont(defaultChartFont);
        }

        public override int ErrorCheck(int nerror)
        {
            int retcode = 0;
            if (nerror == 0)
            {
                // A missing base axis gives error 160, but only when no earlier error was passed
                // in.
                if (antennaAxes == null) nerror = 160;
            }
            retcode = base.ErrorCheck(nerror);
            return retcode;
        }

        public void Copy(AntennaAxesLabels source)
        {
            if (source != null)
            {
                InitDefaults();
                base.Copy(source);
                // The base axes object is shared, not cloned. Update then rebuilds the labels from
                // its radial axis.
                antennaAxes = source.antennaAxes;
                Update();
            }
        }


        public override Object Clone()
        {
            AntennaAxesLabels newaxislabel = new AntennaAxesLabels();
            newaxislabel.Copy(this);
            return newaxislabel;
        }

        public void SetChartObjScale(AntennaCoordinates transform)
        {
            // Both the labels and the base axes receive the transform, so the radial axis scale
            // stays in step.
            base.SetChartObjScale(transform);
            antennaAxes.SetChartObjScale(transform);
        }

        /// <summary>
        /// Performs all actions to update Axis Label object after any SetXXX() functions
        /// </summary>
        public void Update()
        {
            // Labels are initialised from the radial axis, not the ring, so base.Draw writes the
            // radial numbers.
            InitAxisLabels(antennaAxes.GetAntennaYAxis());
            // just initialize ticks and then do "autoscale
            CalcAutoAxisLabels();
            SetAxisLabelsEnds(ND_CLIP_TICK);
        }



        public AntennaAxesLabels (AntennaAxes baseaxis)
        {
            InitDefaults();
            antennaAxes = baseaxis;
            if (antennaAxes != null)
            {
                // The labels are registered on the axes before the scale is set. Setting the scale
                // refreshes the axes' radial axis before Update reads it.
                antennaAxes.SetAntennaAxesLabels(this);
                this.SetChartObjScale(antennaAxes.GetChartObjScale());
                Update();
            }
        }

        /// <summary>
        /// sets the text justification for the outer angle labels
        /// </summary>
        ///<param name="text">
        /// label to justify
        ///</param>
        ///<param name="rangle">
        /// angle of tick
        ///</param>
        private void SetOuterLabelsTextJust(ChartText text, double rangle)
        {
            // Tick locations arrive in antenna degrees and are compared in polar degrees. Each
            // sector puts the label outside the ring: near 90 it is centred above the tick end,
            // near 180 it is right-justified.
            rangle = ChartSupport.AntennaToPolar(rangle);

            // Angles of 322.5 or more use the same justification as 0 to 37.5. A value matching no
            // branch keeps whatever justification the reused text already had.
            if (rangle >= 0 && rangle < 37.5)
            {
                text.SetXJust(Position2D.JUST_LEFT);
                text.SetYJust(Position2D.JUST_MIDDLE);
                text.SetTextNudge(4, 0);
            }
            else if (rangle >= 37.5 && rangle < 67.5)
            {
                text.SetXJust(Position2D.JUST_LEFT);
                text.SetYJust(Position2D.JUST_BOTTOM);
                text.SetTextNudge(2, -2);
            }
            else if (rangle >= 67.5 && rangle < 112.5)
            {
                text.SetXJust(Position2D.JUST_CENTER);
                text.SetYJust(Position2D.JUST_BOTTOM);
                text.SetTextNudge(0, -2);
            }
            else if (rangle >= 112.5 && rangle < 142.5)
            {
                text.SetXJust(Position2D.JUST_RIGHT);
                text.SetYJust(Position2D.JUST_BOTTOM);
                text.SetTextNudge(-2, -2);
            }
            else if (rangle >= 142.5 && rangle < 217.5)
            {
                text.SetXJust(Position2D.JUST_RIGHT);
                text.SetYJust(Position2D.JUST_MIDDLE);
                text.SetTextNudge(-2, 0);
            }
            else if (rangle >= 217.5 && rangle < 247.5)
            {
                text.SetXJust(Position2D.JUST_RIGHT);
                text.SetYJust(Position2D.JUST_TOP);
                text.SetTextNudge(-2, 2);
            }
            else if (rangle >= 247.5 && rangle < 292.5)
            {
                text.SetXJust(Position2D.JUST_CENTER);
                text.SetYJust(Position2D.JUST_TOP);
                text.SetTextNudge(0, 2);
            }
            else if (rangle >= 292 && rangle < 322.5)
            {
                text.SetXJust(Position2D.JUST_LEFT);
                text.SetYJust(Position2D.JUST_TOP);
                text.SetTextNudge(2, 2);
            }
            else if (rangle >= 322.5)
            {
                text.SetXJust(Position2D.JUST_LEFT);
                text.SetYJust(Position2D.JUST_MIDDLE);
                text.SetTextNudge(4, 0);
            }

        }


        /// <summary>
        /// Calculate location of labels on 8 axes; this function used from 
        /// Draw(); Sets up the "Antenna type labels that are drawn around the 
        /// outside of the circle.
        /// </summary>
        ///<param name="g2">
        /// graphics object
        ///</param>
        private void CalcAntennaAxisLabels(Graphics g2)
        {
            int i;
            int j = 0;
            double rangle;
            // One label object is reused for every tick, so its settings carry over from one label
            // to the next.
            NumericLabel thetext = new NumericLabel();
            ((ChartText)thetext).Copy(this);
            Point2D tickpoint = new Point2D();

            TickMark ticks;
            System.Collections.ArrayList currentdatums;
            if (antennaAxes == null) return;
            currentdatums = antennaAxes.GetAxisTicksArrayList();
            int ndatums = currentdatums.Count;


            thetext.SetColor(GetColor());
            thetext.SetChartObjClipping(1);
            thetext.SetTextBgMode(GetTextBgMode());
            thetext.SetTextBgColor(GetTextBgColor());
            thetext.SetTextRotation(textRotation);

            // Cleared before each pass so the last label from a previous draw does not suppress
            // the first one now.
            lastLabelBoundingBox.SetFrame(0, 0, 0, 0);

            for (i = 0; i < ndatums; i++)
            {
                ticks = (TickMark)currentdatums[i];
               
                if (ticks.GetTickLabelFlag())
                {
                    // setup start label coords at tick mark end
                    tickpoint = ticks.GetTickStop();
                    rangle = ticks.GetTickLocation();
                    FormatAxisLabel(thetext, ticks);
                    thetext.SetLocation(tickpoint.GetX(), tickpoint.GetY(), 0);
                    SetOuterLabelsTextJust(thetext, rangle);
                    thetext.PreCalcTextBoundingBox(g2);
                    // give it the innerstart start and get the label bounding box
                    // if it doesn't intersect our last label then draw
                    Rectangle2D thisBoundingBox = thetext.GetTextBox();
                    // With overlapLabelMode 0 every label is drawn. Otherwise a label is skipped
                    // only if it overlaps the last label drawn, not earlier ones.
                    if (overlapLabelMode == 0 || !thisBoundingBox.IntersectsWith(lastLabelBoundingBox))
                    {
                        //doesn't intersect, so draw and update our last label
                        thetext.Draw(g2);
                        lastLabelBoundingBox = new Rectangle2D(thisBoundingBox);
                    }
                    j++;
                }
            }
        }

        /// <summary>
        /// set the font and decimal position and color of label
        ///</summary>
        ///<param name="font">
        /// font of the axis labels
        ///</param>
        ///<param name="decimalpos">
        /// position of decimal place in coordinate writing
        ///</param>
        ///<param name="labcolor">
        /// color of the axis labels
        ///</param>
        public void SetAxisLabels(Font font, int decimalpos, Color labcolor)
        {
            SetTextFont(font);
            // The decimal position is stored directly; the colour goes in as the primary colour.
            axisLabelsDecimalPos = decimalpos;
            chartObjAttributes.SetPrimaryColor(labcolor);
        }


        public AntennaAxes GetBaseAntennaAxis()
        {
            return antennaAxes;
        }


        public void SetBaseAntennaAxis(AntennaAxes axis)
        {
            // Setting the base axis rebuilds the labels at once. A null axis throws in Update.
            antennaAxes = axis;
            Update();
        }

        public override Axis GetBaseAxis()
        {
            return antennaAxes;
        }

        public override void SetBaseAxis(Axis baseaxis)
        {
            // An axis that is not AntennaAxes throws InvalidCastException.
            antennaAxes = (AntennaAxes)baseaxis;
            Update();
        }


        public override void Draw(Graphics g2)
        {
            if (ErrorCheck(0) != 0) return;

            // The radial axis is drawn here, with this object's enable state, before base.Draw
            // writes its numbers. The ring labels come last, after the bounding box is reset.
            chartObjScale.ChartTransform(g2);
        
            // draw the labels and ticks
            SetResizedTextFont();

            // draw the right linear axis
            antennaAxes.GetAntennaYAxis().SetChartObjEnable(GetChartObjEnable());
            antennaAxes.GetAntennaYAxis().Draw(g2);
            // draw the y axis labels right
            base.Draw(g2);


            boundingBox.Reset();
            CalcAntennaAxisLabels(g2);
        }

    }
}

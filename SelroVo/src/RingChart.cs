using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace SelroVo
{
    /// <summary>
    /// A pie chart drawn as a ring. It adds no drawing of its own and only changes the defaults set
    /// in InitDefaults.
    /// </summary>
    public class RingChart : PieChart
    {
        /// <summary>
        /// constructor,  init without param
        /// </summary>
        public RingChart()
        {
            InitDefaults();
        }

        /// <summary>
        /// checking for PieChart
        /// </summary>
        /// <param name="nerror"></param>
        /// <returns></returns>
        public override int ErrorCheck(int nerror)
        {
            // This adds no checks of its own, so the result is whatever the pie chart check
            // returns.
            int NumError = 0;

            NumError = base.ErrorCheck(nerror);

            return NumError;
        }


        /// <summary>
        /// init variables
        /// to be called from contructor
        /// </summary>
        private void InitDefaults()
        {
            chartObjType = 50;		// PIECHART;
            chartObjClipping = 0;
            ringFlag = true;
            // This is a fraction of the radius. With a radius of 100 the slice labels sit at 72,
            // inside the band of the ring.
            textRadiusPercentage = 0.72;
        }

        /// <summary>
        /// copy
        ///  copies param chartobject to this one
        /// </summary>
        /// <param name="source"></param>
        public void Copy(RingChart source)
        {
            // A null source leaves this object unchanged.
            if (source == null)	// nothing to copy
                return;

            base.Copy(source);		// copy chart object

        }

        /// <summary>
        /// clone
        /// </summary>
        /// <returns></returns>
        public override object Clone()
        {
            RingChart ringchart = new RingChart();

            ringchart.Copy(this);

            return ringchart;
        }

        /// <summary>
        /// funky
        /// and most important constructor, takes most params
        /// </summary>
        /// <param name="transform"></param>
        /// <param name="dataset"></param>
        /// <param name="spiestring1s"></param>
        /// <param name="attribs"></param>
        /// <param name="labelinout1"></param>
        /// <param name="pielabelformat"></param>
        public RingChart(PhysicalCoordinates transform, SimpleDataset dataset,
            String[] spiestring1s, ChartAttribute[] attribs,
            int labelinout1, int pielabelformat)
        {
            // Dataset must not be null. spiestring1s needs at least count non-null entries, or the
            // loop throws.
            int count = dataset.GetNumberDatapoints();

            SetChartObjScale(transform);               // base member function

            InitDefaults();

            theDataset = dataset;

            InitSegmentAttributes(attribs, count);

            pieTextObj = new StringLabel[count];
            pieSliceStrings = new String[count];
            pieSlices = new Arc2D[count];
            labelInOut = new int[count];

            for (int index = 0; index < count; index++) {
                pieSliceStrings[index] = string.Copy(spiestring1s[index]);
                pieTextObj[index] = new StringLabel();
                pieSlices[index] = new Arc2D();
                // Every slice gets the same label placement. Per-slice values must be set after
                // construction.
                labelInOut[index] = labelinout1;
            }

            pieSliceLabelFormat = pielabelformat;
        }
    }
}

using System;
using System.Drawing;

namespace SelroVo
{
    //    ************************************************************************/
    //    *		common	SimpleVersaPlot			
    //    ************************************************************************/
    /// <summary>
    /// Plot that draws a dataset as a line, line and symbol, bar or scatter graph.
    /// </summary>
    public class SimpleVersaPlot : SimpleLineMarkerPlot
    {
        /// <summary>
        /// Same codes as PlotType: 1 line, 2 line and symbol, 3 bar, 5 scatter; other values draw
        /// nothing.
        /// </summary>
        internal int plotType = 2;
        /// <summary>
        /// Helper plots are created on the first draw of their type and then kept, so switching
        /// PlotType back and forth reuses them.
        /// </summary>
        private SimpleLinePlot lp = null;
        private SimpleBarPlot bp = null;
        private SimpleScatterPlot sp = null;

        
        private void InitDefaults()
        {
            ChartObjType = 7;
            ChartObjClipping = 2;
            MoveableType = 2;
        }


        public void Copy(SimpleVersaPlot source)
        {
            if (source != null)
            {
                base.Copy(source);
                plotType = source.plotType;
            }
        }


        /// <summary>
        /// Create a copy and return a reference to it.
        /// </summary>
        /// <returns>SimpleVersaPlot reference</returns>
        public override Object Clone()
        {
            SimpleVersaPlot dest = new SimpleVersaPlot();
            dest.Copy(this);
            return dest;
        }


        /// <summary>
        /// Constructor for SimpleVersaPlot.
        /// </summary>
        public SimpleVersaPlot()
        {
            InitDefaults();
        }

        /// <summary>
        /// Constructor for SimpleVersaPlot.
        /// </summary>
        /// <param name="transform">see PhysicalCoordinates</param>
        public SimpleVersaPlot(PhysicalCoordinates transform)
        {
            InitDefaults();
            SetChartObjScale(transform);
        }

        /// <summary>
        /// Constructor for SimpleVersaPlot.
        /// </summary>
        /// <param name="transform">see PhysicalCoordinates</param>
        /// <param name="dataset">see SimpleDataset</param>
        /// <param name="symtype">see LinePlotSymbol</param>
        /// <param name="lineattrib">see ChartAttribute</param>
        /// <param name="symbolattrib">see ChartAttribute</param>
        /// <param name="barwidth">bar width in units of independent variable, 0 for none</param>
        public SimpleVersaPlot(PhysicalCoordinates transform, SimpleDataset dataset, int symtype, ChartAttribute lineattrib, ChartAttribute symbolattrib, double barwidth)
        {
            InitDefaults();
            SetChartObjScale(transform);
            SetDataset(dataset);
            LineMarkerSymbol = symtype;
            ChartObjAttributes.Copy(lineattrib);
            // The line and bar helpers receive ChartObjAttributes and the scatter helper
            // SymbolAttributes, so all of them are seeded here.
            lineAttributes.Copy(lineattrib);
            SymbolAttributes.Copy(symbolattrib);
            BarWidth = barwidth;
            BarJust = 1;
            plotType = 2;
        }


        /// <summary>
        /// Constructor for SimpleVersaPlot.
        /// </summary>
        /// <param name="transform">see PhysicalCoordinates</param>
        /// <param name="dataset">see SimpleDataset</param>
        /// <param name="barwidth">bar width in units of independent variable</param>
        /// <param name="barbase">position of bar bottom or bar left, dependant vars</param>
        /// <param name="attrib">bar outline and fill colors</param>
        /// <param name="barjust">see SimpleBarPlot</param>
        public SimpleVersaPlot(PhysicalCoordinates transform, SimpleDataset dataset, double barwidth, double barbase, ChartAttribute attrib, int barjust)
        {
            InitDefaults();
            SetChartObjScale(transform);
            SetDataset(dataset);
            BarWidth = barwidth;
            FillBaseValue = barbase;
            BarJust = barjust;
            ChartObjAttributes.Copy(attrib);
            lineAttributes.Copy(attrib);
            // Fill flag and color are set after Copy so it does not overwrite them.
            ChartObjAttributes.FillFlag = true;
            ChartObjAttributes.FillColor = ChartObjAttributes.PrimaryColor;
            // The bar attribute also seeds SymbolAttributes, which the scatter helper receives if
            // PlotType is later set to 5.
            SymbolAttributes.Copy(attrib);
            plotType = 3;
        }


        /// <summary>
        /// Constructor for SimpleVersaPlot.
        /// </summary>
        /// <param name="transform">see PhysicalCoordinates</param>
        /// <param name="dataset">see SimpleDataset</param>
        /// <param name="symtype">see LinePlotSymbol</param>
        /// <param name="symbolattrib">see ChartAttribute</param>
        public SimpleVersaPlot(PhysicalCoordinates transform, SimpleDataset dataset, int symtype, ChartAttribute symbolattrib)
        {
            InitDefaults();
            SetChartObjScale(transform);
            SetDataset(dataset);
            LineMarkerSymbol = symtype;
            ChartObjAttributes.Copy(symbolattrib);
            lineAttributes.Copy(symbolattrib);
            SymbolAttributes.Copy(symbolattrib);
            plotType = 5;
        }

        /// <summary>
        /// Constructor for SimpleVersaPlot.
        /// </summary>
        /// <param name="transform">see PhysicalCoordinates</param>
        /// <param name="dataset">see SimpleDataset</param>
        /// <param name="lineattrib">see ChartAttribute</param>
        public SimpleVersaPlot(PhysicalCoordinates transform, SimpleDataset dataset, ChartAttribute lineattrib)
        {
            InitDefaults();
            SetChartObjScale(transform);
            SetDataset(dataset);
            ChartObjAttributes.Copy(lineattrib);
            // Fill is turned off after Copy, so the attributes handed to the line helper never
            // carry a fill from lineattrib.
            ChartObjAttributes.FillFlag = false;
            lineAttributes.Copy(lineattrib);
            SymbolAttributes.Copy(lineattrib);
            plotType = 1;
        }

        private void DrawMultiPlot(Graphics g2)
        {
            switch (plotType)
            {
                case 2: // line and symbol
                    base.Draw(g2);
                    break;
                case 1: // line
                    if (lp == null)
                    {
                        lp = new SimpleLinePlot();
                    }
                    // Copy runs on every draw so the helper takes this plot's current dataset
                    // and scale.
                    lp.Copy(this);
                    // Attributes are copied on every draw so colour changes made on this plot
                    // still show.
                    lp.ChartObjAttributes.Copy(ChartObjAttributes);
                    lp.Draw(g2);
                    break;
                case 3: // bar
                    if (bp == null)
                    {
                        bp = new SimpleBarPlot();
                    }
                    bp.Copy(this);
                    bp.ChartObjAttributes.Copy(ChartObjAttributes);
                    bp.Draw(g2);
                    break;
                case 5: // scatter
                    if (sp == null)
                    {
                        sp = new SimpleScatterPlot();
                    }
                    sp.Copy(this);
                    // The scatter helper gets the symbol and SymbolAttributes, not
                    // ChartObjAttributes, on every draw.
                    sp.ScatterPlotSymbol = LineMarkerSymbol;
                    sp.ChartObjAttributes.Copy(SymbolAttributes);
                    sp.Draw(g2);
                    break;
            }
        }

        /*!
        * Draw the graphic.
        * @param g2 Graphics
        */
        public override void Draw(Graphics g2)
        {
            // Nothing is drawn when the object is disabled or ErrorCheck reports a problem;
            // PrePlot runs only after both checks pass.
            if (GetChartObjEnable() != 1)
                return;

            if (ErrorCheck(0) != 0)
                return;

            PrePlot(g2);

            ThePath = null;

            DrawMultiPlot(g2);
        }

        /*!
        * Gets or sets the plot type: 1 line, 2 line and symbol, 3 bar, 5 scatter.
        */
        public int PlotType
        {
            get
            {
                return plotType;
            }

            set
            {
                // Any int is accepted; the cached helpers stay alive, so switching back to a type
                // reuses the helper built earlier.
                plotType = value;
            }

        }
    }
}

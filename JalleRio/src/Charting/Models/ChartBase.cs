namespace JalleRio.Charting.Models
{
    /// <summary>
    /// Shared titles, axis labels and optional Y-axis bounds for every chart model.
    /// </summary>
    public abstract class ChartBase
    {
        public string Title1;
        public string Title2;
        public string Title3;
        public string Footer;
        public string XAxis;
        public string YAxis;
        public string YAxis2;

        /// <summary>
        /// This can be the Max value on the Y axis for standard XY kind of plots. 
        /// However, for charts with mulitple plots that are scaled differently,
        /// the YAxisMax value on the plot point will take precedent when including a value
        /// 
        /// These are double? to support "automatic" calculation when not specified
        /// </summary>
        public double? YAxisMax;

        /// <summary>
        /// Null means the client works out the minimum itself, in the same way as YAxisMax.
        /// </summary>
        public double? YAxisMin;
    }
}

namespace JalleRio.Scripting.Display
{
    /// <summary>
    /// A numeric field container
    /// </summary>
    public class NumericFieldContainer : FieldContainer
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="max"></param>
        /// <param name="min"></param>
        public NumericFieldContainer(double max, double min) : base(DEFieldType.Numeric)
        {
            // The maximum comes first and the minimum second; both are stored as given, with no
            // check that min is not above max.
            this.maxvalue = max;
            this.minvalue = min;
        }

        public double maxvalue { get; set; }
        public double minvalue { get; set; }

        /// <summary>
        /// This is not set by the constructor, so it stays 0 until assigned.
        /// </summary>
        public int numdecimals { get; set; }
    }
}

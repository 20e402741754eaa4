/*
 * Holds hue, saturation and lightness as doubles, each one clamped into the range 0 to 1 when it
 * is set.
 */
namespace JalleRio
{
    public class HSL
    {
        private double h = 0;
        private double s = 0;
        private double l = 0;

        public HSL()
        {

        }
        /// <summary>
        /// Out-of-range values are clamped rather than rejected: setting 1.5 stores 1 and setting
        /// -0.2 stores 0. S and L behave the same way.
        /// </summary>
        public double H
        {
            get { return h; }
            set
            {
                h = value;
                h = h > 1 ? 1 : h < 0 ? 0 : h;
            }
        }

        public double S
        {
            get { return s; }
            set
            {
                s = value;
                s = s > 1 ? 1 : s < 0 ? 0 : s;
            }
        }

        public double L
        {
            get { return l; }
            set
            {
                l = value;
                l = l > 1 ? 1 : l < 0 ? 0 : l;
            }
        }
    }
}

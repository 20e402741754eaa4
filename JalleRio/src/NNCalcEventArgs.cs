/*
 * Carries a slice count, an area and an error text as read-only event arguments, set once in the
 * constructor.
 */
using System;

namespace JalleRio
{
	public class NNCalcEventArgs:EventArgs
	{
		private double slices;
		private double area;
		private string err;

        public NNCalcEventArgs(double nnSlices, double nnArea, string error)
        {
            this.slices = nnSlices;
			this.area = nnArea;
			this.err = error;
		}

        public double Slices { get { return slices; } }
		public double Area { get { return area; } }
        public string Error { get { return err; } }
    }
}

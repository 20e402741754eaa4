using System.Drawing.Drawing2D;

namespace SelroVo
{
	public class ProbabilityAutoScale:AutoScale
	{
		void InitDefaults()
		{
			ChartObjType = 204;
		}

		public ProbabilityAutoScale()
		{
			InitDefaults();
		}

		public ProbabilityAutoScale(ChartDataset dataset, int naxis, int nmode)
		{
			InitDefaults();
			// Initialize the Autoscale object given the dataset.
			SetChartAutoScale(dataset, naxis, nmode);
			// compute the autoscale parameters for a dataset
			CalcChartAutoScaleDataset();
		}

		public ProbabilityAutoScale(ChartDataset[] datasets, int naxis, int nmode)
		{
			InitDefaults();
			// Initialize the Autoscale object given the datasets.
			SetChartAutoScale(datasets, naxis, nmode);
			// compute the autoscale parameters for the datasets
			CalcChartAutoScaleDatasets();
		}

		public ProbabilityAutoScale(PhysicalCoordinates transform)
		{
			InitDefaults();
			// get the pointer to the transform and store it in this Autoscale.
			TheChartCoordinates = transform;
			// compute the autoscale parameters for a transform
			CalcChartAutoScaleTransform();
		}

		public ProbabilityAutoScale(PhysicalCoordinates transform, int naxis, int nmode)
		{
			InitDefaults();
			SetChartAutoScale(transform, naxis, nmode);
			CalcChartAutoScaleTransform();
		}

		public ProbabilityAutoScale(double rmin, double rmax, int naxis, int nmode)
		{
			InitDefaults();
			SetChartAutoScale(rmin, rmax, naxis, nmode);
			CalcChartAutoScaleInitialValues();
		}
		
		public void Copy(ProbabilityAutoScale source) {
			base.Copy(source);
		}
		
		public override int ErrorCheck(int nerror)
		{
			int nerr = 0;
			nerr = base.ErrorCheck(nerror);
			return nerr;
		}

		public override object Clone()
		{
			ProbabilityAutoScale nas = new ProbabilityAutoScale();
			nas.Copy(this);
			return nas;
		}

		/// <summary>
		/// Clamps rmin into the allowed probability range; rmax and nroundmode do not affect the
		/// result.
		/// </summary>
		double CalcLogMin(double rmin, double rmax, int nroundmode)
		{
			if(rmin < ProbabilityScale.MinAllowableValue) rmin = ProbabilityScale.MinAllowableValue;
			if(rmin > ProbabilityScale.MaxAllowableValue) rmin = ProbabilityScale.MaxAllowableValue;
			return rmin;
		}
		
		/// <summary>
		/// Clamps rmax into the allowed probability range; rmin and nroundmode do not affect the
		/// result.
		/// </summary>
		double CalcLogMax(double rmin, double rmax, int nroundmode)
		{
			if(rmax < ProbabilityScale.MinAllowableValue) rmax = ProbabilityScale.MinAllowableValue;
			if(rmax > ProbabilityScale.MaxAllowableValue) rmax = ProbabilityScale.MaxAllowableValue;
			return rmax;
		}
		
		//---------------------------------------------------------
		//
		/// <summary> Stores the initial axis minimum and maximum values,
		/// then sets the axis endpoints to the full allowable
		/// probability range. The rounding mode is not used.</summary>
		/// 
		/// <param name="raxmin">The initial minimum value.</param> 
		/// <param name="raxmax">The intial maximum value.</param> 
		/// <param name="nroundmode">The endpoint rounding mode.</param> 
		//
		//---------------------------------------------------------
		public override void CalcRoundAxisValues(double raxmin, double raxmax, int nroundmode)
		{
			double rmin, rmax;

			InitialMin = rmin = raxmin;
			MinValue = rmin;
			InitialMax = rmax = raxmax;
			MaxValue = rmax;
			AdjustForZeroEndpoints(InitialMin, InitialMax);
			
			// Swapping reversed endpoints keeps MinValue at or below MaxValue, but both are
			// replaced by the fixed limits just below.
			if(MinValue > MaxValue)
			{
				double rtemp = MinValue;
				MinValue = MaxValue;
				MaxValue = rtemp;
			}

			
			// Overriding with the allowed limits makes the result independent of the data, so
			// there is no rounding to do and nroundmode is never read.
			MinValue = ProbabilityScale.MinAllowableValue;
			MaxValue = ProbabilityScale.MaxAllowableValue;

			// set the final min and max to re-round the initial values
			// this will supress additional rounding later if these
			// values are passed on to an axis for display.
			FinalMin = MinValue;
			FinalMax = MaxValue;
			// Labels start at the lowest allowed value, which is also where the first major tick
			// sits.
			LabelsOrigin = FinalMin;
		}
	}
}

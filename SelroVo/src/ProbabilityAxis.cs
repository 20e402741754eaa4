using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Drawing2D;


namespace SelroVo
{
	/// <summary>
	/// Axis on a normal-probability scale. Ticks are placed at fixed probability values rather than
	/// evenly spaced intervals, and the scale can be inverted.
	/// </summary>
	public class ProbabilityAxis: Axis
	{
		const int XAxisType = 0;
		const int MajorTick = 0;
		const int MinorTick = 1;
		const int TickInward = 2;
		const int MinTickFormat = 0;
		const int MaxTickFormat = 8;

		internal int probabilityTickFormat = 3;	// how probability ticks should be displayed
		internal bool probabilityInversion = false;
		/// <summary>
		/// Copy replaces this with a clone of the source's sigmaAxis, so two copied axes never
		/// share the same LinearAxis.
		/// </summary>
		internal LinearAxis sigmaAxis = new LinearAxis();
		
		#region Object copy and clone methods
		public void Copy(ProbabilityAxis source)
		{
			if (source != null)
			{
				base.Copy(source);
				probabilityTickFormat = source.probabilityTickFormat;
				probabilityInversion = source.probabilityInversion;
				sigmaAxis = (LinearAxis)source.sigmaAxis.Clone();
			}
		}
		#endregion

		public ProbabilityAxis()
		{
			InitDefaults();
		}

		void InitDefaults()
		{
			ChartObjType = 127;
		}
		
		public override int ErrorCheck(int nerror)
		{
			int nerr = 0;
			nerr = base.ErrorCheck(nerror);
			return nerr;
		}

		public override object Clone()
		{
			ProbabilityAxis na = new ProbabilityAxis();
			na.Copy(this);
			return na;
		}

		/// <summary>
		/// Orders the endpoints, clamps them into the allowed range, and falls back to the full
		/// range when they collapse to a single value, which would leave no span to scale.
		/// </summary>
		void FixAxisValues() {
			double min = AxisMin;
			double max = AxisMax;
			AxisMin = Math.Min(min, max);
			AxisMax = Math.Max(min, max);
			
			if(AxisMin < ProbabilityScale.MinAllowableValue) {
				AxisMin = ProbabilityScale.MinAllowableValue;
			}
			if(AxisMax > ProbabilityScale.MaxAllowableValue) {
				AxisMax = ProbabilityScale.MaxAllowableValue;
			}
			if(AxisMin == AxisMax) {
				AxisMin = ProbabilityScale.MinAllowableValue;
				AxisMax = ProbabilityScale.MaxAllowableValue;
			}
			
			// The tick origin is reset only when an endpoint actually changed, so an origin the
			// caller set on a valid range is kept.
			if(min != AxisMin || max != AxisMax)
				AxisTickOrigin = AxisMin;
		}
		/// <summary>
		/// Reinitializes an existing axis in the same way as the constructor that takes an
		/// inversion flag.
		/// </summary>
		public void InitProbabilityAxis(ProbabilityCoordinates transform, int axtype, bool axisinversion) {
			InitDefaults();
			probabilityInversion = axisinversion;
			if(transform == null)
				return;
			// Inversion is applied to a clone, so the caller's transform is left untouched and
			// other axes sharing it are not flipped.
			ProbabilityCoordinates t2 = (ProbabilityCoordinates)transform.Clone();
			if(probabilityInversion) {
				if(axtype == XAxisType)
					t2.InvertScaleX();
				else
					t2.InvertScaleY();
			}
			InitAxis(t2, axtype, t2.GetStart(axtype), t2.GetStop(axtype));
			CalcAutoAxis();
		}
		
		//------------------------------------------------------------------------------
		//
		/// <summary> Constructor: Create an axis for a probability scaled ChartObject.
		/// Initialize the axis for a given transform and axis type.
		/// Creates a {@link ProbabilityAutoScale} object and computes axis scaling
		/// information for the axis, including initial axis positions (intercepts)
		/// axis tick formatting parameters and axis labels decimal positioning info.<br>
		/// It also calls {@link Axis#CalcAutoAxis()}, so changing methods such
		/// as the label font, tick lengths, label formatting code and others after
		/// calling this method will override the autoscale calculations.</summary>
		/// <param name = "transform">The chart transform that will provide the
		/// physical viewport for the axis.</param>
		/// <param name = "axtype">The axis type: Chartdefs.XAXIS or Chartdefs.YAXIS.</param>
		//------------------------------------------------------------------------------
		public ProbabilityAxis(ProbabilityCoordinates transform, int axtype) {
			InitDefaults();
			// A null transform leaves the axis with defaults only; no scale or ticks are computed.
			if(transform == null)
				return;
			InitAxis(transform, axtype, transform.GetStart(axtype), transform.GetStop(axtype));
			CalcAutoAxis();
		}

		//------------------------------------------------------------------------------
		//
		/// <summary> Constructor: Create an axis for a probability scaled ChartObject.
		/// Initialize the axis for a given transform and axis type, optionally
		/// inverting the probability scale along that axis.
		/// Creates a {@link ProbabilityAutoScale} object and computes axis scaling
		/// information for the axis, including initial axis positions (intercepts)
		/// axis tick formatting parameters and axis labels decimal positioning info.<br>
		/// It also calls {@link Axis#CalcAutoAxis()}, so changing methods such
		/// as the label font, tick lengths, label formatting code and others after
		/// calling this method will override the autoscale calculations.</summary>
		/// <param name = "transform">The chart transform that will provide the
		/// physical viewport for the axis.</param>
		/// <param name = "axtype">The axis type: Chartdefs.XAXIS or Chartdefs.YAXIS.</param>
		/// <param name = "axisinversion">True to invert the probability scale.</param>
		//------------------------------------------------------------------------------
		public ProbabilityAxis(ProbabilityCoordinates transform, int axtype, bool axisinversion) {
			InitDefaults();
			probabilityInversion = axisinversion;
			if(transform == null)
				return;
			ProbabilityCoordinates t2 = (ProbabilityCoordinates)transform.Clone();
			if(probabilityInversion) {
				if(axtype == XAxisType)
					t2.InvertScaleX();
				else
					t2.InvertScaleY();
			}
			InitAxis(t2, axtype, t2.GetStart(axtype), t2.GetStop(axtype));
			CalcAutoAxis();
		}

		//------------------------------------------------------------------------------
		//
		/// <summary> Constructor: Create an axis for a probability scaled ChartObject.
		/// Initializes the axis for a specified value range instead of using the
		/// transform's range. Creates a {@link ProbabilityAutoScale} object
		/// and computes axis scaling information for the axis.</summary>
		/// <param name = "transform">The chart transform that will provide the
		/// physical viewport for the axis.</param>
		/// <param name = "axtype">The axis type: Chartdefs.XAXIS or Chartdefs.YAXIS.</param>
		/// <param name = "minval">The minimum value to display on the axis.</param>
		/// <param name = "maxval">The maximum value to display on the axis.</param>
		//------------------------------------------------------------------------------
		public ProbabilityAxis(ProbabilityCoordinates transform, int axtype, double minval, double maxval) {
			InitDefaults();
			if(transform == null)
				return;
			InitAxis(transform, axtype, minval, maxval);
			CalcAutoAxis(minval, maxval);
		}

		/// <summary>
		/// The axis crosses the other axis at that axis's start, or at its stop when inverted, so
		/// it stays on the low-probability edge after flipping.
		/// </summary>
		void CalcAutoAxisIntercept() {
			if(AxisType == XAxisType) {
					if(!probabilityInversion)
						SetAxisIntercept(ChartObjScale.GetStartY());
					else
						SetAxisIntercept(ChartObjScale.GetStopY());
			}
			else {
					if(!probabilityInversion)
						SetAxisIntercept(ChartObjScale.GetStartX());
					else
						SetAxisIntercept(ChartObjScale.GetStopX());
			}
			// Inverted axes always get inward ticks, which overrides any direction set earlier.
			if(probabilityInversion)
				AxisTickDir = TickInward;
		}

		//------------------------------------------------------------------------------
		//
		/// <summary> Compute a probability autoscaled axis for the initial region limits.
		/// Creates a {@link ProbabilityAutoScale} object, initializes the axis, then calls
		/// SetAxisTicks to set the tick parameters.  Calls InitAxis and
		/// CalcAutoAxisIntercept to set up the axis endpoints and intercept.</summary>
		//------------------------------------------------------------------------------
		public override void CalcAutoAxis() {
			// Mode 0 is passed through; CalcRoundAxisValues ignores rounding anyway.
			ProbabilityAutoScale pas = new ProbabilityAutoScale(ChartObjScale, AxisType, 0);
			pas.CalcChartAutoScaleTransform();
			InitAxis(ChartObjScale, AxisType, pas.GetFinalMin(), pas.GetFinalMax());
			CalcAutoAxisIntercept();
			SetAxisTicks(pas.GetLabelsOrigin(), probabilityTickFormat);
			if(AxisLabelsObj != null) 
				AxisLabelsObj.SetAxisLabelsDecimalPos(pas.GetAxisLabelsDecimalPos());
		}
		
	
		//------------------------------------------------------------------------------
		//
		/// <summary> Computes a probability autoscaled axis for the explicitly specified values.
		/// Creates a {@link ProbabilityAutoScale} object, initializes the axis, then calls
		/// SetAxisTicks to set the tick parameters.  Calls InitAxis and
		/// CalcAutoAxisIntercept to set up the axis endpoints and intercept.</summary>
		/// <param name = "rmin">Minimum axis endpoint.</param>
		/// <param name = "rmax">Maximum axis endpoint.</param>
		//------------------------------------------------------------------------------
		
		public void CalcAutoAxis(double rmin, double rmax) {
			// The rmin and rmax values only seed the autoscaler; the final endpoints still come
			// out as the full allowed range.
			ProbabilityAutoScale pas = new ProbabilityAutoScale(rmin, rmax, AxisType, 0);
			pas.CalcChartAutoScaleTransform();
			InitAxis(ChartObjScale, AxisType, pas.GetFinalMin(), pas.GetFinalMax());
			CalcAutoAxisIntercept();
			SetAxisTicks(pas.GetLabelsOrigin(), probabilityTickFormat);
			if(AxisLabelsObj != null)
				AxisLabelsObj.SetAxisLabelsDecimalPos(pas.GetAxisLabelsDecimalPos());
		}
	
		//------------------------------------------------------------------------------
		//
		/// <summary> Sets the axis tick generation values.
		/// tickorigin is any arbitrary point on the axis.
		/// </summary>
		/// <param name = "tickorigin">The location where a major tick intersects the axis.</param>
		/// <param name = "tickformat">The probability axis tick scheme to use.</param>
		//------------------------------------------------------------------------------
		public void SetAxisTicks(double tickorigin, int tickformat) {
			// Out-of-range formats are clamped to 0..8 instead of being rejected.
			AxisTickOrigin = tickorigin;
			probabilityTickFormat = ChartSupport.ClampInt(tickformat, MinTickFormat, MaxTickFormat);
		}

		//------------------------------------------------------------------------------
		//
		/// <summary> Sets all of the axis tick generation parameters.
		/// tickorigin is any arbitrary point on the axis.
		/// </summary>
		/// <param name = "origin">The location where a major tick intersects the axis.</param>
		/// <param name = "tickformat">The probability axis tick scheme to use.</param>
		/// <param name = "minorticklength">The length of the minor tick marks.</param>
		/// <param name = "majorticklength">The length of the major tick marks.</param>
		/// <param name = "tickdir">The tick direction, inward or outward.</param>
		//------------------------------------------------------------------------------
		public void SetAxisTicks(double origin, int tickformat, double minorticklength, double majorticklength, int tickdir) {
			AxisTickOrigin = origin;
			probabilityTickFormat = ChartSupport.ClampInt(tickformat, MinTickFormat, MaxTickFormat);
			AxisMinorTickLength = minorticklength;
			AxisMajorTickLength = majorticklength;
			AxisTickDir = tickdir;
		}
		
		//------------------------------------------------------------------------------
		//
		/// <summary> Draws a probability axis with tick marks and labels.</summary>
		/// <param name = "path">The GraphicsPath to draw in.</param>
		//------------------------------------------------------------------------------
		void DrawProbabilityAxis(GraphicsPath path){
			// Ticks are rebuilt on every draw, after the current attributes are applied and before
			// the axis line is emitted.
			ChartObjScale.SetCurrentAttributes(ChartObjAttributes);
			DefineProbabilityAxisTicks();
			DrawAxis(path);
		}
			
		/// <summary>
		/// This override always returns the constant -98 and does not use the axis range.
		/// </summary>
		public override int CalcAxisLabelsDecimalPos() {
			const int LABELCOUNT = -98;
			int ndp = LABELCOUNT;
			return ndp;
		}
		
		void CreateTickAt(double p1, int ticktype) {
			Point2D p1start = new Point2D();
			Point2D p1stop = new Point2D();
			CalcCartesianTickPoint(p1, ticktype, p1start, p1stop, 0);
			AddAxisTick(p1start, p1stop, p1, ticktype);
		}
		
		/// <summary>
		/// Places count minor ticks above majortickstart, each at the previous one plus increment.
		/// For example, 0.1 with 0.01 and count 9 gives 0.11 through 0.19.
		/// </summary>
		void AddMinorTicks(double majortickstart, double increment, int count)
		{
			double minortickstart = majortickstart;
			for(int i=0;i<count;i++)
			{
				minortickstart += increment;
				CreateTickAt(minortickstart, MinorTick);
			}
		}

		//------------------------------------------------------------------------------
		//
		/// <summary> Generate and store tick locations for a probability axis.</summary>
		//------------------------------------------------------------------------------
		void DefineProbabilityAxisTicks() {
			// Ticks are added in ascending order. Spacing is finest near the tails and coarsest
			// around the median, matching the stretched ends of a probability scale. Each minor
			// run stops one step short of the next major tick, for example 0.2 plus four steps of
			// 0.02 reaches 0.28 before the 0.3 major tick.
			ResetAxisTicks();

			// The tick list is fixed at 0.002 through 0.998 and does not depend on AxisMin,
			// AxisMax or probabilityTickFormat.
			CreateTickAt(0.002, MajorTick);
			
			AddMinorTicks(0.002, ProbabilityScale.MinAllowableValue, 2);
			CreateTickAt(0.005, MajorTick);
			
			AddMinorTicks(0.005, ProbabilityScale.MinAllowableValue, 4);
			CreateTickAt(0.010, MajorTick);

			AddMinorTicks(0.010, 0.002, 4);
			CreateTickAt(0.02, MajorTick);
			
			AddMinorTicks(0.020, 0.010, 2);
			CreateTickAt(0.05, MajorTick);
			
			AddMinorTicks(0.050, 0.010, 4);
			CreateTickAt(0.1, MajorTick);
			
			AddMinorTicks(0.1, 0.010, 9);
			CreateTickAt(0.2, MajorTick);
			
			AddMinorTicks(0.2, 0.020, 4);
			CreateTickAt(0.3, MajorTick);
			
			AddMinorTicks(0.3, 0.020, 4);
			CreateTickAt(0.4, MajorTick);
			
			AddMinorTicks(0.4, 0.020, 4);
			CreateTickAt(0.5, MajorTick);

			AddMinorTicks(0.5, 0.020, 4);
			CreateTickAt(0.6, MajorTick);
			
			AddMinorTicks(0.6, 0.020, 4);
			CreateTickAt(0.7, MajorTick);
			
			AddMinorTicks(0.7, 0.020, 4);
			CreateTickAt(0.8, MajorTick);
			
			AddMinorTicks(0.8, 0.010, 9);
			CreateTickAt(0.9, MajorTick);
			
			AddMinorTicks(0.9, 0.010, 4);
			CreateTickAt(0.95, MajorTick);
			
			AddMinorTicks(0.95, 0.010, 2);
			CreateTickAt(0.98, MajorTick);
			
			AddMinorTicks(0.98, 0.002, 4);
			CreateTickAt(0.99, MajorTick);

			AddMinorTicks(0.99, ProbabilityScale.MinAllowableValue, 4);
			CreateTickAt(0.995, MajorTick);

			AddMinorTicks(0.995, ProbabilityScale.MinAllowableValue, 2);
			CreateTickAt(0.998, MajorTick);
		}


		/// <summary>
		/// Values in the tails, below 0.0999 or above 0.9901, get one decimal place and the rest
		/// get none. For example, 0.05 gives 1 and 0.5 gives 0.
		/// </summary>
		public int CalcAxisLabelsDecimalPos(double r)
		{
			int	ndp;
			
			ndp = 0;
			// compute the axis labels decimal position
			if (r < 0.0999)
				ndp = 1;
			else if(r > 0.9901)
				ndp = 1;
			return ndp;
		}

		public override void Draw(Graphics g2){
			// Endpoints are normalized before the error check, so a reversed or collapsed range
			// set through properties can still draw.
			FixAxisValues();
			if (ErrorCheck(0)!= 0)
				return;
			PrePlot(g2);
			DrawProbabilityAxis(ThePath);
			// The path is always built, but it is drawn only when the object is enabled.
			if (GetChartObjEnable() == 1)
				ChartObjScale.DrawPath(g2, ChartObjAttributes.GetCurrentPen(), ThePath);
		}
		#region IChartObject class members
		//------------------------------------------------------------------------------
		//
		/// <summary> Returns a NumericAxisLabels type label.</summary>
		//
		//------------------------------------------------------------------------------
		public override AxisLabels GetCompatibleAxisLabels(){
			return new NumericAxisLabels((Axis)this);
		}

		public override bool CheckIntersection(Point2D testpoint, NearestPointData np) {
			return DefaultCheckIntersection(testpoint, np);
		}
		#endregion

		public void SetProbabilityTickFormat(int tickformat) {
			probabilityTickFormat = ChartSupport.ClampInt(tickformat, MinTickFormat, MaxTickFormat);
		}
		
		public int GetProbabilityTickFormat() {
			return probabilityTickFormat;
		}
		public int ProbabilityTickFormat
		{
			get { return probabilityTickFormat; }
			// This setter stores the value without the 0..8 clamp that SetProbabilityTickFormat
			// and SetAxisTicks apply.
			set { probabilityTickFormat = value; }
		}

	}
}

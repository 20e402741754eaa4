namespace JalleRio
{
	/// <summary>
	/// Holds a combination of bit flags; the implicit int conversions let a stored integer be used
	/// directly, for example 5 means control lines and gate lines.
	/// </summary>
	public struct LimitsToDisplay
	{
		private int cumulative;
		public LimitsToDisplay( int cumulative)
		{
			this.cumulative = cumulative;
		}
		public static implicit operator int(LimitsToDisplay limits)
		{
			return limits.cumulative;
		}
		public static implicit operator LimitsToDisplay(int cumulative)
		{
			return new LimitsToDisplay(cumulative);
		}
		/// <summary>
		/// Bit order is not the order of the properties: gate flags are 4 and 8, spec flags are 16
		/// and 32.
		/// </summary>
		public bool ControlLines { get => DRANERELMath.BitIsSet(cumulative, 1 << 0); }	//1
		public bool ControlCenter { get => DRANERELMath.BitIsSet(cumulative, 1 << 1); }	//2
		public bool SpecLines { get => DRANERELMath.BitIsSet(cumulative, 1 << 4); }	//16
		public bool SpecCenter { get => DRANERELMath.BitIsSet(cumulative, 1 << 5); }	//32
		public bool GateLines {get => DRANERELMath.BitIsSet(cumulative, 1 << 2); } //4
		public bool GateCenter { get => DRANERELMath.BitIsSet(cumulative, 1 << 3); }	//8
		public bool IndLimitLines { get => DRANERELMath.BitIsSet(cumulative, 1 << 6); } //64
		public bool IndLimitCenter { get => DRANERELMath.BitIsSet(cumulative, 1 << 7); }    //128
		public override string ToString() => cumulative.ToString();
		/// <summary>
		/// No limit lines.
		/// </summary>
		public static LimitsToDisplay None => new LimitsToDisplay(0);
		/// <summary>
		/// Control lines and control centre line (1 + 2), the same as the default ctrllimx setting;
		/// ChartOptions.GetLimits returns it for a limit that has no setting.
		/// </summary>
		public static LimitsToDisplay Both => new LimitsToDisplay(3);
	}
}

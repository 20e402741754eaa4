namespace JalleRio
{
	/// <summary>
	/// Graphics helpers for the DPU charts; the chart library imports it under the alias G.
	/// No member is called yet.
	/// </summary>
	public static class ChartGraphics
	{
	}
}

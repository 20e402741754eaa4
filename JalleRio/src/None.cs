/*
 * Sentinel for "none": every None instance equals any other, all hash to 0, and its text comes
 * from StatsStr.
 */
namespace JalleRio
{
	public class None
	{
		public static readonly None Value = new None();

		// Outlaw equality
		public override bool Equals(object obj)
		{
			if (obj is None)
				return true;
			return false;
		}

		public override int GetHashCode() { return 0; }

		// Nice to have ToString()
		public override string ToString()
		{
			return StatsStr.NONE;
		}

	}
}

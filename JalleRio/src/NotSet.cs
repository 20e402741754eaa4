/*
 * Sentinel for "not set": every NotSet instance equals any other, all hash to 0, and its text
 * comes from CfgStr.
 */
namespace JalleRio
{
	public class NotSet
	{
		public static readonly NotSet Value = new NotSet();

		// Outlaw equality
		public override bool Equals(object obj)
		{
			if (obj is NotSet)
				return true;
			return false;
		}

		public override int GetHashCode() { return 0; }

		// Nice to have ToString()
		public override string ToString()
		{
			return CfgStr.notset;
		}

	}
}

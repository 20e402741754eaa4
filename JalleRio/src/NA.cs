/*
 * Not-applicable sentinel: every NA instance equals any other, all hash to 0, and its text comes
 * from resources.
 */
namespace JalleRio
{
	public class NA
	{
		public static readonly NA Value = new NA();

		// Outlaw equality
		public override int GetHashCode() { return 0; }
		public override bool Equals(object obj)
		{
			if (obj is NA)
				return true;
			return false;
		}
		
		public override string ToString()
		{
			return Properties.Resources.NA;
		}

	}
}

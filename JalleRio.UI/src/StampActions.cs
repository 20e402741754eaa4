using System;

namespace JalleRio
{
	/// <summary>
	/// What sort of stamp information do we want included in this file?
	/// </summary>
	public enum StampActions
	{
		/// <summary>
		/// Values are powers of two so actions can be combined as flags, e.g. EditedBy | DateTime =
		/// 3.
		/// </summary>
		EditedBy = 1,
		DateTime = 2,
		Custom = 4,
	}
}

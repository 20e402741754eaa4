using System;
using System.Collections.Generic;

namespace JalleRio
{
	/// <summary>
	/// The values, field and test selected when the OK button of a checked list query is pressed.
	/// </summary>
	public class CheckedListViewOKEventArgs : EventArgs
	{
		/// <summary>
		/// The trace values list is kept as passed, not copied.
		/// </summary>
		public CheckedListViewOKEventArgs(List<object> traceSelected, string fieldSelected, string testSelected)
		{
			FieldSelected = fieldSelected;
			TestSelected = testSelected;
			TraceValuesSelected = traceSelected;
		}

		/// <summary>
		/// Values ticked in the list when OK was pressed.
		/// </summary>
		public List<object> TraceValuesSelected { get; private set; }

		public string FieldSelected { get; private set; }

		public string TestSelected { get; private set; }
	}
}

/*
 * A titled source of string lists chosen by integer config id.
 */
using System.Collections.Generic;

namespace JalleRio
{
	public interface IConfigSpecificListProvider
	{
		string Title { get; }
		IEnumerable<string> GetList(int configid);
	}
}

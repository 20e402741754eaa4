using System.Collections;
using IronPython.Runtime;

namespace JalleRio.Scripting
{
    /// <summary>
    /// IronPython 3 lists extend only from another list or tuple without a code context; this
    /// appends the items of any .NET sequence, as the IronPython 2 list did.
    /// </summary>
    public static class PythonListExtensions
    {
        public static void extend(this PythonList list, IEnumerable items)
        {
            foreach (object item in items)
            {
                list.append(item);
            }
        }
    }
}

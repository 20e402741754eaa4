// Stands in for the Microsoft Office shared interop (office.dll, Microsoft.Office.Core) and
// for the COM activation failure that the Office interop types give where Office is not
// installed. Office is a separate host program that this build never starts.
using System.Runtime.InteropServices;

namespace Microsoft.Office.Core
{
    public enum MsoTriState
    {
        msoTrue = -1,
        msoFalse = 0,
        msoCTrue = 1
    }
}

namespace Stubs.Office
{
    internal static class OfficeApp
    {
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        /// <summary>
        /// The error COM gives when the application's class is not registered.
        /// </summary>
        public static COMException NotInstalled(string application)
        {
            return new COMException(
                "Microsoft " + application + " is not available: this build does not start Office applications (class not registered).",
                REGDB_E_CLASSNOTREG);
        }
    }
}

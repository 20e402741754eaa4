// Stands in for the Microsoft Excel interop assembly (Microsoft.Office.Interop.Excel). Excel is
// a separate host program started through COM; where it is not installed no Application
// object exists, so these interfaces are never reached.
using System.Collections;

namespace Microsoft.Office.Interop.Excel
{
    public interface Application
    {
        Workbooks Workbooks { get; }

        void Quit();
    }

    public interface Workbooks
    {
        Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
            object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter, object Editable,
            object Notify, object Converter, object AddToMru, object Local, object CorruptLoad);
    }

    public interface Workbook
    {
        Sheets Sheets { get; }
        Worksheet ActiveSheet { get; }
        void Close(object SaveChanges, object Filename, object RouteWorkbook);
        void ExportAsFixedFormat(XlFixedFormatType Type, object Filename, object Quality, object IncludeDocProperties,
            object IgnorePrintAreas, object From, object To, object OpenAfterPublish, object FixedFormatExtClassPtr);
    }

    public interface Sheets : IEnumerable
    {
    }

    public interface Worksheet
    {
        PageSetup PageSetup { get; }
        void ExportAsFixedFormat(XlFixedFormatType Type, object Filename);
    }

    public interface PageSetup
    {
        XlPageOrientation Orientation { get; set; }
    }

    public enum XlPageOrientation
    {
        xlPortrait = 1,
        xlLandscape = 2
    }

    public enum XlFixedFormatType
    {
        xlTypePDF = 0
    }
}

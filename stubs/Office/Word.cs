// Stands in for the Microsoft Word interop assembly (Microsoft.Office.Interop.Word). Word is a
// separate host program: creating a Document or Application fails as it does where Word is not
// installed, so no other member is ever reached.
namespace Microsoft.Office.Interop.Word
{
    public interface _Document
    {
        void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public class Document : _Document
    {
        public Document()
        {
            // Unlike the interop class, which starts Word with a new blank document, this always
            // throws, so no Document ever exists.
            throw Stubs.Office.OfficeApp.NotInstalled("Word");
        }

        public Shapes Shapes { get; }

        public Paragraphs Paragraphs { get; }

        public Application Application { get; }

        public void SaveAs(ref object FileName, ref object FileFormat, ref object LockComments, ref object Password,
            ref object AddToRecentFiles, ref object WritePassword, ref object ReadOnlyRecommended, ref object EmbedTrueTypeFonts,
            ref object SaveNativePictureFormat, ref object SaveFormsData, ref object SaveAsAOCELetter, ref object Encoding,
            ref object InsertLineBreaks, ref object AllowSubstitutions, ref object LineEnding, ref object AddBiDiMarks)
        {
            throw Stubs.Office.OfficeApp.NotInstalled("Word");
        }

        public void Close(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument)
        {
            throw Stubs.Office.OfficeApp.NotInstalled("Word");
        }
    }

    public class Application
    {
        public Application()
        {
            // Unlike the interop class, which starts a Word instance, this always throws.
            throw Stubs.Office.OfficeApp.NotInstalled("Word");
        }

        public Documents Documents { get; }
    }

    public interface _Application
    {
        Documents Documents { get; }

        void Quit(ref object SaveChanges, ref object OriginalFormat, ref object RouteDocument);
    }

    public interface Documents
    {
        int Count { get; }

        Document Open(ref object FileName, ref object ConfirmConversions, ref object ReadOnly, ref object AddToRecentFiles,
            ref object PasswordDocument, ref object PasswordTemplate, ref object Revert, ref object WritePasswordDocument,
            ref object WritePasswordTemplate, ref object Format, ref object Encoding, ref object Visible,
            ref object OpenAndRepair, ref object DocumentDirection, ref object NoEncodingDialog, ref object XMLTransform);
    }

    public interface Shapes
    {
        void AddPicture(string FileName, object LinkToFile, object SaveWithDocument, object Left, object Top,
            object Width, object Height, object Anchor);
    }

    public interface Paragraphs
    {
        float SpaceAfter { get; set; }
        Paragraph Add(object Range);
    }

    public interface Paragraph
    {
        Range Range { get; }
    }

    public interface Range
    {
        string Text { get; set; }
        Font Font { get; }
        InlineShapes InlineShapes { get; }
        void InsertParagraphAfter();
    }

    public interface InlineShapes
    {
        void AddPicture(string FileName, object LinkToFile, object SaveWithDocument, object Range);
    }

    public interface Font
    {
        string Name { get; set; }
        float Size { get; set; }
        int Bold { get; set; }
        WdUnderline Underline { get; set; }
        WdColor Color { get; set; }
        Shading Shading { get; }
    }

    public interface Shading
    {
        WdColor BackgroundPatternColor { get; set; }
    }

    /// <summary>Colour as an OLE (BGR) value.</summary>
    public enum WdColor
    {
    }

    public enum WdUnderline
    {
        wdUnderlineSingle = 1
    }
}

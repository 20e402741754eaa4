// Stands in for the Microsoft PowerPoint interop assembly (Microsoft.Office.Interop.PowerPoint).
// PowerPoint is a separate host program: creating its Application fails as it does where
// PowerPoint is not installed, so no other member is ever reached.
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Application
    {
        public Application()
        {
            throw Stubs.Office.OfficeApp.NotInstalled("PowerPoint");
        }

        public MsoTriState Visible { get; set; }

        public Presentations Presentations { get; }
    }

    public interface Presentations
    {
        Presentation Add(MsoTriState WithWindow);
    }

    public interface Presentation
    {
        Slides Slides { get; }
    }

    public interface Slides
    {
        object Parent { get; }
        int Count { get; }
        Slide Add(int Index, PpSlideLayout Layout);
    }

    public interface Slide
    {
        Shapes Shapes { get; }
        void Select();
    }

    public interface Shapes
    {
        Shape this[object Index] { get; }
        Shape AddPicture(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width, float Height);
    }

    public interface Shape
    {
        TextFrame TextFrame { get; }
    }

    public interface TextFrame
    {
        TextRange TextRange { get; }
    }

    public interface TextRange
    {
        string Text { get; set; }
    }

    public enum PpSlideLayout
    {
        ppLayoutText = 2,
        ppLayoutTitleOnly = 11
    }
}

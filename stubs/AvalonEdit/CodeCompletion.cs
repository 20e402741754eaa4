// Stands in for AvalonEdit (ICSharpCode.AvalonEdit), the WPF text editor: the shapes that a
// completion entry and an overload list implement, and the editing surface a chosen entry is
// written into. No AvalonEdit editor is hosted in this build.
using System;
using System.ComponentModel;
using System.Windows.Media;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Editing;

namespace ICSharpCode.AvalonEdit.CodeCompletion
{
    /// <summary>
    /// One entry of a completion list.
    /// </summary>
    public interface ICompletionData
    {
        ImageSource Image { get; }
        string Text { get; }
        object Content { get; }
        object Description { get; }
        double Priority { get; }
        void Complete(TextArea textArea, ISegment completionSegment, EventArgs insertionRequestEventArgs);
    }

    /// <summary>
    /// The overloads shown in an insight window, one at a time.
    /// </summary>
    public interface IOverloadProvider : INotifyPropertyChanged
    {
        int SelectedIndex { get; set; }
        int Count { get; }
        string CurrentIndexText { get; }
        object CurrentHeader { get; }
        object CurrentContent { get; }
    }
}

namespace ICSharpCode.AvalonEdit.Document
{
    /// <summary>
    /// A range of a document.
    /// </summary>
    public interface ISegment
    {
        int Offset { get; }
        int Length { get; }
    }

    /// <summary>
    /// The text being edited.
    /// </summary>
    public class TextDocument
    {
        public string Text { get; set; } = "";

        public void Replace(int offset, int length, string text)
        {
            Text = Text.Remove(offset, length).Insert(offset, text);
        }
    }
}

namespace ICSharpCode.AvalonEdit.Editing
{
    /// <summary>
    /// The editing surface of the editor.
    /// </summary>
    public class TextArea
    {
        public TextDocument Document { get; set; } = new TextDocument();
    }
}

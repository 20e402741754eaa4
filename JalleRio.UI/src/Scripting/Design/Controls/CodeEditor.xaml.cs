using JalleRio.Scripting.Design.Models;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace JalleRio.Scripting.Design.Controls
{
    /// <summary>
    /// Interaction logic for CodeEditor.xaml: a plain text editor for a CodeEditorModel. The text
    /// and read-only state are bound in the XAML; this class gives the model its Undo and Redo
    /// actions, applies its font size and selects the line the debugger is on.
    /// </summary>
    public partial class CodeEditor : UserControl
    {
        public CodeEditor()
        {
            InitializeComponent();
        }

        private void CodeEditor_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            CodeEditorModel oldModel = e.OldValue as CodeEditorModel;
            if (oldModel != null)
            {
                oldModel.PropertyChanged -= Model_PropertyChanged;
            }

            CodeEditorModel model = e.NewValue as CodeEditorModel;
            if (model == null)
            {
                return;
            }

            // The model's undo and redo commands act on whichever editor shows it last.
            model.Undo = () => textBox.Undo();
            model.Redo = () => textBox.Redo();
            if (model.FontSize.HasValue)
            {
                textBox.FontSize = model.FontSize.Value;
            }
            model.PropertyChanged += Model_PropertyChanged;
            highlightLine(model.HighlightLine);
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName != CodeEditorModel.HighlightLineProperty)
            {
                return;
            }

            // The debugger raises this from its own thread.
            CodeEditorModel model = (CodeEditorModel)sender;
            Dispatcher.Invoke(new Action(() => highlightLine(model.HighlightLine)));
        }

        /// <summary>
        /// Selects the 1-based line and scrolls to it; no line (or one past the end) leaves the
        /// text as it is.
        /// </summary>
        private void highlightLine(int? line)
        {
            if (!line.HasValue || line.Value < 1 || line.Value > textBox.LineCount)
            {
                return;
            }

            int index = line.Value - 1;
            int start = textBox.GetCharacterIndexFromLineIndex(index);
            int length = textBox.GetLineLength(index);
            textBox.Select(start, length);
            textBox.ScrollToLine(index);
        }
    }
}

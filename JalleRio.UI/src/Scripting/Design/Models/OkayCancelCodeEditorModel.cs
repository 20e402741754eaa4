using System;
using System.Windows.Input;

namespace JalleRio.Scripting.Design.Models
{
    /// <summary>
    /// A small wrapper class around the base code editor, so that it can be used
    /// wherever an expression input is required.
    /// </summary>
    public class OkayCancelCodeEditorModel
    {
        readonly CodeEditorModel _codeEditorModel;
        readonly ICommand _okayCommand;
        readonly ICommand _cancelCommand;

        /// <summary>
        /// The two actions are wrapped as commands so a view can bind its OK and Cancel buttons to
        /// them.
        /// </summary>
        public OkayCancelCodeEditorModel(CodeEditorModel codeEditorModel, Action onOkay, Action onCancel)
        {
            _codeEditorModel = codeEditorModel;
            _okayCommand = new RelayCommand(onOkay);
            _cancelCommand = new RelayCommand(onCancel);
        }

        public CodeEditorModel CodeEditor { get { return _codeEditorModel; } }
        public ICommand OkayCommand { get { return _okayCommand; } }
        public ICommand CancelCommand { get { return _cancelCommand; } }
    }
}

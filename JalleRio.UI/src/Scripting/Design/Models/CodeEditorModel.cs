/*
 * Holds the text and editing state of a code editor and raises PropertyChanged so a bound view can
 * follow it. Each constructor first sets CodeCompletion and then calls Init. Init subscribes to
 * the debugger, so its current line, error flag and status flow into HighlightLine, HighlightError
 * and Readonly. Readonly also drives the computed AllowCodeChanges. Text notifies listeners only
 * when the new value differs.
 */
using JalleRio.Scripting.Design.Controls;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace JalleRio.Scripting.Design.Models
{
    /// <summary>
    /// Model for viewing and editing code, wired up to a debugger.
    /// </summary>
    public class CodeEditorModel : INotifyPropertyChanged
    {
        // names of properties
        public const string TextProperty = "Text";
        public const string AllowBreakpointsProperty = "AllowBreakpoints";
        public const string ReadonlyProperty = "Readonly";
        public const string AllowCodeChangesProperty = "AllowCodeChanges";
        public const string HighlightLineProperty = "HighlightLine";
        public const string HighlightErrorProperty = "HighlightError";


        /// <summary>
        /// Chooses the completion type list by design type. Test and Measure share one engine's
        /// types. Any other value throws NotImplementedException before Init runs, so no debugger
        /// handlers get attached.
        /// </summary>
        public CodeEditorModel(DebuggerModel debugger, DesignType designType)
        {
            switch (designType)
            {
                case (DesignType.Dashboard):
                    CodeCompletion = new CodeCompletionWpf(Engines.DashboardEngine.GetTypes());
                    break;
                case (DesignType.Inspection):
                    CodeCompletion = new CodeCompletionWpf(Engines.InspectEngine.GetTypes());
                    break;
                case (DesignType.Test):
                case (DesignType.Measure):
                    CodeCompletion = new CodeCompletionWpf(Engines.GainseekerEngine.GetTypes());
                    break;
                default:
                    throw new NotImplementedException();
            }
            Init(debugger);
        }

        /// <summary>
        /// Takes a completion object built elsewhere as is, without choosing a type list by design
        /// type.
        /// </summary>
        public CodeEditorModel(DebuggerModel debugger, CodeCompletionWpf cc)
        {
            CodeCompletion = cc;
            Init(debugger);
        }
    
        /// <summary>
        /// The handlers ignore any event data and read the debugger's current values at the moment
        /// each event fires.
        /// </summary>
        private void Init(DebuggerModel debugger)
        {
             //wire up debugger events
            debugger.CurrentLineChanged += () => { HighlightLine = debugger.CurrentLine; };
            debugger.ErrorMessageChanged += () => { HighlightError = debugger.HasError; };
            // Editing is open only while the new status is Stopped. Every other status, whatever
            // the old one was, makes the editor read-only.
            debugger.StatusChanged += (oldStatus, newStatus) => { if (newStatus == DebuggerModel.DebuggerStatus.Stopped) { Readonly = false; } else { Readonly = true; } };
        }

        /// <summary>
        /// Assigned once, in either constructor, before Init runs.
        /// </summary>
        public readonly CodeCompletionWpf CodeCompletion;

        bool _readonly = false;
        string _text = "";
        bool _allowBreakpoints = true; //allow debugging
        int? _highlightLine = null; //line to highlight
        bool _highlightError;

        public bool Readonly
        {
            get { return _readonly; }
            // Raises both names because AllowCodeChanges has no setter and is computed from
            // _readonly.
            set { _readonly = value; OnPropertyChanged(ReadonlyProperty); OnPropertyChanged(AllowCodeChangesProperty); }
        }
        public bool AllowCodeChanges { get { return !_readonly; } }

        // current breakpoints
        public ObservableCollection<int> Breakpoints { get; set; }

        // the code text
        public string Text
        {
            get { return _text; }
            set
            {
                // An equal string returns early and fires neither PropertyChanged nor
                // OnTextChanged. For example, assigning "" to a new model raises nothing.
                if (value == _text) { return; }
                _text = value;
                OnPropertyChanged(TextProperty);
                // OnTextChanged fires after PropertyChanged and carries an empty EventArgs.
                if (OnTextChanged != null) { OnTextChanged.Invoke(this, new EventArgs()); }
            }
        }

        // allow breakpointing or not
        public bool AllowBreakpoints
        {
            get { return _allowBreakpoints; }
            set { _allowBreakpoints = value; OnPropertyChanged(AllowBreakpointsProperty); }
        }

        // highlight a line for debugging
        public int? HighlightLine
        {
            get { return _highlightLine; }
            // Notifies on every set, even when the value is unchanged, so setting the same line
            // again still reaches listeners. Null means no line.
            set { _highlightLine = value; OnPropertyChanged(HighlightLineProperty); }
        }

        public bool HighlightError
        {
            get { return _highlightError; }
            set { _highlightError = value; OnPropertyChanged(HighlightErrorProperty); }
        }

        /// <summary>
        /// Plain auto-property with no change notification.
        /// </summary>
        public double? FontSize { get; set; }

        public event EventHandler OnTextChanged;

        /// <summary>
        /// Public delegate fields with no default value, so a caller must check for null before
        /// invoking them.
        /// </summary>
        public System.Action Undo;
        public System.Action Redo;

        void OnPropertyChanged(string prop)
        {
            // Skips raising when there are no subscribers, since invoking a null event would
            // throw.
            if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(prop)); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

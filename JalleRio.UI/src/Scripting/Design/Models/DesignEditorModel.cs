/*
 * Keeps a script editor's mode, toolbar enabled flags and displayed item consistent with a
 * DebuggerModel. The constructor wires RelayCommands to the click handlers and subscribes to the
 * debugger's StatusChanged, so every status transition and most user actions end in
 * UpdateEditorState, which derives the mode and then the button flags and editor settings from it,
 * raising PropertyChanged for each. Edited text flows back from the code editor into the displayed
 * item or the open custom code block, and a run copies the code and breakpoints of the item to run
 * into the debugger. The item to run follows the item displayed unless
 * SynchronizingDebuggerItemWithItemDisplayed is set.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using JalleRio.Scripting.Base;
using NLog;

namespace JalleRio.Scripting.Design.Models
{
    public class DesignEditorModel : System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Modes in which the editor can be; UpdateEditorState is the only place that assigns one
        /// after construction.
        /// </summary>
        public enum DesignEditorMode
        {
            Empty, 
            Gen1Actions, 
            Gen1CustomCode,
            Gen2Code,
            Debug,
            InspectionShowing
        }

        public const string ItemProperty = "Item";
        public const string EditorModeProperty = "EditorMode";

        protected static Logger logger = LogManager.GetLogger("python-editor");

        private readonly bool _userHasLockRights;
        private readonly DebuggerModel _debugger;

        private readonly CodeEditorModel _codeEditorModel;

        // Provide hooks into the application for debugging and stopping
        public Action HandlePlayClick;

        /// <summary>
        /// When set, OnStopClick calls it after stopping the debugger; HandlePlayClick, when set,
        /// replaces Debugger.Start in OnPlayClick.
        /// </summary>
        public Action HandleStopClick;


        private DesignItemModel _currentDesign = null;

        // Properties for button enabling
        private bool _saveEnabled = true;
        private bool _lockEnabled = true;
        private bool _undoRedoEnabled = true;
        private bool _playStepEnabled = true;
        private bool _pauseEnabled = false;
        private bool _stopEnabled = false;

        private DesignEditorMode _editorMode = DesignEditorMode.Empty;

        // Command handlers
        private ICommand _onSave;
        private ICommand _onUndo;
        private ICommand _onRedo;
        private ICommand _onLock;
        private ICommand _onPlay;
        private ICommand _onStep;
        private ICommand _onStop;
        private ICommand _onPause;
        /// <summary>
        /// Non-null only between OnEnterCustomCode and OnExitCustomCode; InsideCustomCode and the
        /// Gen1CustomCode mode depend on it.
        /// </summary>
        private CustomCode _currentCustomCode;
        /// <summary>
        /// Text the custom code block reverts to on a canceled exit; OnSaveClick moves it forward
        /// to the saved text.
        /// </summary>
        private string _customCodeOriginalText;
        private DesignItemModel _itemToRun;
        private bool _inspectionRunning;

        public DesignEditorModel(DebuggerModel debugger, CodeEditorModel codeEditor, bool userHasLockRights)
        {
            _debugger = debugger;
            _codeEditorModel = codeEditor;
            _userHasLockRights = userHasLockRights;
            //setup commands
            _onUndo = new RelayCommand(() => _codeEditorModel.Undo());
            _onRedo = new RelayCommand(() => _codeEditorModel.Redo());
            _onSave = new RelayCommand(OnSaveClick);
            _onLock = new RelayCommand(OnLockClick);
            _onPlay = new RelayCommand(OnPlayClick);
            _onPause = new RelayCommand(OnPauseClick);
            _onStep = new RelayCommand(OnStepClick);
            _onStop = new RelayCommand(OnStopClick);

            // Edits are written back into the model as they happen, so Save and Play see the
            // current text.
            CodeEditor.OnTextChanged += CodeEditor_OnTextChanged;

            // StatusChanged is raised only when the status really changes, so actions that alter
            // only PauseRequested must call UpdateEditorState themselves.
            _debugger.StatusChanged += (oldStatus, newStatus) => { UpdateEditorState(); };
        }

        private void CodeEditor_OnTextChanged(object sender, EventArgs e)
        {
            // In every other mode the text is not written anywhere, so edits in Debug or
            // InspectionShowing do not reach the item.
            if (EditorMode == DesignEditorMode.Gen2Code)
            {
                ItemDisplayed.ContentCode = CodeEditor.Text;
            }
            else if (EditorMode == DesignEditorMode.Gen1CustomCode)
            {
                _currentCustomCode.Code = CodeEditor.Text;
            }
        }

        public DebuggerModel Debugger { get => _debugger; }

        public CodeEditorModel CodeEditor { get => _codeEditorModel; }

        public bool InsideCustomCode { get => _currentCustomCode != null; }

        /// <summary>
        /// Items may be switched only in Empty, Gen1Actions or Gen2Code.
        /// </summary>
        public bool ChangeItemAllowed { get => EditorMode != DesignEditorMode.Debug &&
                                               EditorMode != DesignEditorMode.Gen1CustomCode && EditorMode != DesignEditorMode.InspectionShowing; }

        /// <summary>
        /// The currently selected DesignItemModel, i.e. the one being edited
        /// </summary>
        public DesignItemModel ItemDisplayed
        {
            get { return _currentDesign; }

            set
            {
                //prevent modification of item in certain situations
                if (!SynchronizingDebuggerItemWithItemDisplayed && !ChangeItemAllowed)
                {
                    // The stored mode may lag behind the debugger or custom code state, so it is
                    // recomputed before refusing; if the debugger has since stopped, the change
                    // goes through.
                    UpdateEditorState(); // Revert button back to what it should be for what is being viewed right now
                    if (!ChangeItemAllowed) // if still not allowed by state of debugger
                        throw new InvalidOperationException(
                            "The design item cannot be changed while debugging or while editing a custom code block");
                }

                _currentDesign = value;
                // Displaying an item also makes it the one to run. Its breakpoints are copied into
                // the debugger here, unless the display only follows a running debugger, while its
                // code is copied when Play starts a run.
                _itemToRun = value;

                if (value != null)
                {
                    CodeEditor.Breakpoints = _currentDesign.BreakPoints;
                    if (!SynchronizingDebuggerItemWithItemDisplayed)
                        CurrentItemBreakpointsChanged(this, EventArgs.Empty);
                }

                UpdateEditorState();
                OnPropertyChanged("Item");
            }
        }

        /// <summary>
        /// Retrieves and sets the DesignItemModel to be executed in the next debugger run
        /// </summary>
        public DesignItemModel ItemInDebugger
        {
            get
            {
                return _itemToRun;
            }

            set
            {
                _itemToRun = value;
                // The debugger's Code setter throws unless it is Stopped, so this property can
                // only be set between runs.
                Debugger.Code = _itemToRun.ContentCode;

                // Keep the debugger breakpoints simmulated to the breakpoints
                // of the item in the debugger
                Debugger.DebuggingBreakpoints.Clear();
                // Duplicates are skipped, so item breakpoints 3, 3, 7 become debugger breakpoints
                // 3 and 7.
                foreach (int i in _itemToRun.BreakPoints)
                {
                    if (!Debugger.DebuggingBreakpoints.Contains(i))
                        Debugger.DebuggingBreakpoints.Add(i);
                }
            }
        }

        /// <summary>
        /// Has an event handler signature so it can be attached to a breakpoint change
        /// notification; it rebuilds the debugger list the same way as ItemInDebugger.
        /// </summary>
        internal void CurrentItemBreakpointsChanged(object sender, EventArgs e)
        {
            //only change the breakpoints if the visible item is the item being run
            if (ItemDisplayed.Name != ItemInDebugger.Name)
            {
                return; // different item, breakpoints shouldn't change
            }
            Debugger.DebuggingBreakpoints.Clear();
            foreach (int i in ItemDisplayed.BreakPoints)
            {
                if (!Debugger.DebuggingBreakpoints.Contains(i))
                    Debugger.DebuggingBreakpoints.Add(i);
            }
        }

        /// <summary>
        /// The original text is kept so OnExitCustomCode(true) can restore it; UpdateEditorState
        /// then switches to Gen1CustomCode when the item is Gen1, stopped and not locked out.
        /// </summary>
        public void OnEnterCustomCode(CustomCode cc)
        {
            logger.Info("Entering custom code block");
            _currentCustomCode = cc;
            CodeEditor.Text = cc.Code;
            _customCodeOriginalText = cc.Code;
            UpdateEditorState();
        }

        /// <summary>
        /// Pass true to discard edits made since entry or since the last save; false keeps them.
        /// </summary>
        public void OnExitCustomCode(bool canceled)
        {
            logger.Info("Exiting custom code block");
            if (canceled)
            {
                logger.Info("Reverting custom code block");
                _currentCustomCode.Code = _customCodeOriginalText;
            }
            _currentCustomCode = null;
            UpdateEditorState();
        }

        public void OnSaveClick()
        {
            logger.Info("Beginning save process...");
            if (_currentCustomCode != null)
            {
                // Saving makes the current block text the new baseline, so a later cancel no
                // longer undoes the saved edits.
                _customCodeOriginalText = _currentCustomCode.Code;
            }

            ItemDisplayed.Save();
        }

        public void OnLockClick()
        {
            ItemDisplayed.Locked = !ItemDisplayed.Locked;
            UpdateEditorState();
        }

        private void OnPauseClick()
        {
            // The debugger checks this flag on each traced line and pauses at the next one; the
            // flag alone fires no status event, hence the explicit refresh that disables Pause.
            Debugger.PauseRequested = true;
            UpdateEditorState();
        }

        /// <summary>
        /// Advances to the next pause or finishes
        /// </summary>
        public void OnStepClick()
        {
            // From Stopped, a step starts a run with PauseRequested set, so it halts on the first
            // traced line; otherwise the debugger advances one traced line.
            if (Debugger.Status == DebuggerModel.DebuggerStatus.Stopped)
                OnPlayClick(true);
            else
                Debugger.Step();
        }

        public void OnPlayClick()
        {
            OnPlayClick(false);
        }

        /// <summary>
        /// Does nothing while the debugger is Running; Stopped starts a run and Paused resumes
        /// without pausing.
        /// </summary>
        private void OnPlayClick(bool pause)
        {
            if (Debugger.Status == DebuggerModel.DebuggerStatus.Stopped)
            {
                // Deselect any custom code modes
                if (EditorMode == DesignEditorMode.Gen1CustomCode)
                    OnExitCustomCode(false);

                // Sychronize debuggebe and item run
                if (ItemInDebugger != null)
                    Debugger.Code = ItemInDebugger.ContentCode;

                Debugger.ResetBetweenRuns = true;
                // True when called from OnStepClick, making the run pause at its first traced
                // line.
                Debugger.PauseRequested = pause;
                // If we're not integrated, handle it like users
                // of this library would; i.e. not a "pro" software with
                // the editor aware of the debugger
                if (HandlePlayClick == null)
                {
                    Debugger.Start();
                }
                // Else we rely on external logic; in go-dranerel we want
                // to start from wherever the user is now
                else
                    HandlePlayClick();
            }
            else if (Debugger.Status == DebuggerModel.DebuggerStatus.Paused)
            {
                // TryResume clears this too; if an exception was met during the run, TryResume
                // stops the debugger instead of resuming.
                Debugger.PauseRequested = false;
                Debugger.TryResume();
            }
        }

        public bool InspectionRunning
        {
            get { return _inspectionRunning;}
            set
            {
                // Requests made in Debug mode are dropped, so the flag cannot change while a
                // script runs or is paused.
                if (_editorMode == DesignEditorMode.Debug) //can't run dashboard dialogs while running a script
                    return;
                _inspectionRunning = value;
                UpdateEditorState();
            }
        }
            
        /// <summary>
        /// Mode precedence is: no item gives Empty, then a running inspection gives
        /// InspectionShowing, then a non-Stopped debugger gives Debug, otherwise the item decides.
        /// Example: a locked Gen1 item, user without lock rights and debugger Stopped gives Empty,
        /// which disables Save, Lock, Undo/Redo and Play/Step.
        /// </summary>
        public void UpdateEditorState()
        {
            var oldState = _editorMode;

            // Debugger takes precendence over item display
            if (Debugger.Status == DebuggerModel.DebuggerStatus.Paused)
            {
                _editorMode = DesignEditorMode.Debug;
            }

            // If nothing selected...
            if (ItemDisplayed == null)
            {
                _editorMode = DesignEditorMode.Empty;
            }
            else if (InspectionRunning)
            {
                _editorMode = DesignEditorMode.InspectionShowing;
            }
            else
            {
                // If not paused (debug always overrides item select)
                if (Debugger.Status == DebuggerModel.DebuggerStatus.Stopped)
                {
                    // Check if locked + no perms
                    if (ItemDisplayed.Locked && !_userHasLockRights)  
                    {
                        _editorMode = DesignEditorMode.Empty;
                    }
                    else if (ItemDisplayed.IsGen1) 
                    {
                        if (InsideCustomCode)
                        {
                            _editorMode = DesignEditorMode.Gen1CustomCode;
                        }
                        else
                        {
                            _editorMode = DesignEditorMode.Gen1Actions;
                        }
                    }
                    else
                    {
                        _editorMode = DesignEditorMode.Gen2Code;
                    }
                }
                else // Debugger is running or paused
                {
                    _editorMode = DesignEditorMode.Debug;
                }
            }

            logger.Info($"Editor state has been updated from {oldState} to {_editorMode}");

            OnPropertyChanged(EditorModeProperty);

            // Update save button
            //only save if user has rights or if the item is not locked, AND in an editing state
            if ((_userHasLockRights || ItemDisplayed?.Locked == false)  && (EditorMode == DesignEditorMode.Gen1Actions || EditorMode == DesignEditorMode.Gen1CustomCode || EditorMode == DesignEditorMode.Gen2Code))
            {
                _saveEnabled = true;
            }
            else
            {
                _saveEnabled = false;
            }

            OnPropertyChanged("SaveEnabled");

            if (_userHasLockRights && (EditorMode == DesignEditorMode.Gen1Actions || EditorMode == DesignEditorMode.Gen1CustomCode || EditorMode == DesignEditorMode.Gen2Code))
            {
                _lockEnabled = true;
            }
            else
            {
                _lockEnabled = false;
            }

            OnPropertyChanged("LockEnabled");
            OnPropertyChanged("LockTooltip");
            OnPropertyChanged("LockSymbol");


            if (EditorMode == DesignEditorMode.Gen1CustomCode || EditorMode == DesignEditorMode.Gen2Code)
                _undoRedoEnabled = true;
            else
                _undoRedoEnabled = false;

            OnPropertyChanged("UndoRedoEnabled");

            // Play/Step is disabled while a run is active with no pause pending, and enabled once
            // paused or once a pause is requested.
            if(EditorMode == DesignEditorMode.Empty || 
                EditorMode == DesignEditorMode.InspectionShowing || 
                (EditorMode == DesignEditorMode.Debug && !Debugger.PauseRequested && Debugger.Status == DebuggerModel.DebuggerStatus.Running))
            {
                _playStepEnabled = false;
            }
            else
            {
                _playStepEnabled = true;
            }

            OnPropertyChanged("PlayText");
            OnPropertyChanged("PlayStepEnabled");

            // Pause is the complement of the running case above: only an active run with no
            // pending pause can be paused.
            if (EditorMode == DesignEditorMode.Debug && !Debugger.PauseRequested && Debugger.Status == DebuggerModel.DebuggerStatus.Running)
            {
                _pauseEnabled = true;
            }
            else
            {
                _pauseEnabled = false;
            }
            OnPropertyChanged("PauseEnabled");

            if (EditorMode == DesignEditorMode.Debug)
            {
                _stopEnabled = true;
            }
            else
            {
                _stopEnabled = false;
            }
            OnPropertyChanged("StopEnabled");

            // In these modes ItemDisplayed is never null, since a null item yields Empty; the
            // editor is reloaded from the item's code on every refresh.
            if (EditorMode == DesignEditorMode.Debug || EditorMode == DesignEditorMode.InspectionShowing || EditorMode == DesignEditorMode.Gen2Code)
            {
                CodeEditor.AllowBreakpoints = true;
                CodeEditor.Text = ItemDisplayed.ContentCode;
            }
            else
            {
                CodeEditor.AllowBreakpoints = false;
            }

        }

        /// <summary>
        /// Debugger.Stop returns early when already Stopped, but the external hook is still
        /// invoked.
        /// </summary>
        public void OnStopClick()
        {

            Debugger.Stop();
            HandleStopClick?.Invoke();
        }

        // DATA BINDING VALUES--PLAY
        public string PlayText
        {
            get
            {
                // Debug covers both Running and Paused, though Play/Step is disabled during an
                // active run without a pending pause.
                if (EditorMode == DesignEditorMode.Debug)
                    return "Continue (F5)";
                else
                    return "Start (F5)";
            }
        }

        // Lock/Unlock
        public string LockTooltip
        {
            // Names the action the button performs, so a locked item offers Unlock.
            get
            {
                if (_currentDesign == null)
                {
                    return "";
                }
                else if (_currentDesign.Locked)
                {
                    return "Unlock";
                }
                else
                {
                    return "Lock";
                }
            }
        }

        /// <summary>
        /// Shows the current state rather than the action, the opposite of LockTooltip.
        /// </summary>
        public string LockSymbol
        {
            get
            {
                if (_currentDesign == null)
                {
                    return "Lock"; // Symbol will be invisible anyway
                }
                else if (_currentDesign.Locked)
                {
                    return "Lock";
                }
                else
                {
                    return "Unlock";
                }
            }
            
        }

        // BIND TO BUTTONS
        public bool UndoRedoEnabled { get { return _undoRedoEnabled; } }
        public bool SaveEnabled { get { return _saveEnabled;} }
        public bool LockEnabled { get { return _lockEnabled; } }
        public bool PlayStepEnabled { get { return _playStepEnabled; } }
        public bool PauseEnabled { get { return _pauseEnabled; } }
        public bool StopEnabled { get { return _stopEnabled; } }

        public DesignEditorMode EditorMode { get { return _editorMode;} }

        #region COMMAND PROPERTIES

        public ICommand OnSave { get { return _onSave; } }

        public ICommand OnLock { get { return _onLock; } }

        public ICommand OnUndo { get { return _onUndo; } }

        public ICommand OnRedo { get { return _onRedo; } }

        public ICommand OnPlay { get { return _onPlay; } }

        public ICommand OnPause { get { return _onPause; } }

        public ICommand OnStep { get { return _onStep; } }

        public ICommand OnStop { get { return _onStop; } }
        #endregion COMMANDS

        /// <summary>
        /// While true, ItemDisplayed skips the allowed-mode check and leaves the debugger's
        /// breakpoints untouched, letting the display follow the running item.
        /// </summary>
        public bool SynchronizingDebuggerItemWithItemDisplayed
        {
            get; internal set;
        }

        private void OnPropertyChanged(string prop)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(prop));
        }
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
    }
}

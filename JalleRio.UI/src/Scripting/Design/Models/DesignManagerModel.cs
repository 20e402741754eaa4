/*
 * Runs a design editing window for one DesignType, loading that type's scripts from ScriptStorage
 * into an observable list. It wraps the list in a list model next to an editor model and a
 * debugger model. Selection changes pass through the list's collection view: the outgoing design
 * is captured on CurrentChanging and offered for saving on CurrentChanged, then
 * SynchronizeCurrentItem pushes the new item's code and breakpoints into the editor and debugger.
 * Editor mode changes switch ListOpsEnabled, which gates most of the exposed commands. New, Copy,
 * Import and library installs all go through RenameDesign for a unique name, then
 * ScriptStorage.Store, then into the list and selection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Windows.Input;

using JalleRio.Scripting.Base;
using JalleRio.Scripting.Base.Programming;
using JalleRio.RemoteLib;
using JalleRio.Scripting;

namespace JalleRio.Scripting.Design.Models
{
    /// <summary>
    /// Model class aggregating the Design list, editor, and debugger.  
    /// This pretty much runs the whole back end of the Design Manager.
    /// </summary>
    public class DesignManagerModel : INotifyPropertyChanged
    {
        // my property names
        public const string ShownProp = "Shown";
        /// <summary>
        /// Holds the same value as the literal that BringToFront raises.
        /// </summary>
        public const string BringToFrontProp = "BringToFront";
        /// <summary>
        /// Supplies the database, configuration, user, system settings and access levels used by
        /// storage calls and the constructor.
        /// </summary>
        private readonly HSIMain main;
        // members
        private readonly ObservableCollection<DesignItemModel> _designList;
        /// <summary>
        /// Passed to every ScriptStorage call and item factory, so listing, storing and deleting
        /// all stay within one design type.
        /// </summary>
        private readonly DesignType _dtype;
        // sub-models
        private readonly DesignListModel _designListModel;
        private readonly DesignEditorModel _designEditorModel;
        private readonly DebuggerModel _debuggerModel;


        #region Constructor
        /// <summary>
        /// Builds the list, editor and debugger models, wires their events and commands, then
        /// selects the first design so the editor opens with content. The design-level flag passed
        /// to the editor is true only when the current user's HILUSER level is HILDESIGN, that is
        /// FullAccess, as the full-rights role has it.
        /// </summary>
        public DesignManagerModel( DesignType dtype, HSIMain main, IDebuggable engine = null )
        {
            {
                this.main = main;

                this._dtype = dtype;

                // The list is read from storage only once. Later changes are mirrored by adding to
                // or removing from this collection right after the matching storage call.
                this._designList = new ObservableCollection<DesignItemModel>( LoadDesignList() );
                this._designListModel = new DesignListModel( _designList );
                this._debuggerModel = new DebuggerModel( engine );
                // The debugger model is built first because both the editor model and the code
                // editor model receive it.
                this._designEditorModel = new DesignEditorModel( _debuggerModel, new CodeEditorModel( _debuggerModel, dtype ),
                    main.hil.HILLevelEnum(HILType.HILUSER) == HILLevel.HILDESIGN ); 

                _designEditorModel.PropertyChanged += DesignEditor_PropertyChanged;
                // Breakpoint changes reported by the list model are re-raised through this event
                // and reach the editor model.
                this.OnCurrentItemBreakpointsChanged += _designEditorModel.CurrentItemBreakpointsChanged;
                _designListModel.PropertyChanged += DesignList_PropertyChanged;

                // Each list command's CanExecute is ListOpsEnabled, so all of them disable while
                // the editor is in custom code, debug or inspection mode.
                _onNew = new RelayCommand( () => New(), () => ListOpsEnabled);
                // With nothing selected, Copy, Delete and Export receive null and show the
                // select-a-design message instead of acting.
                _onCopy = new RelayCommand( () => Copy( CurrentDesign?.Name ), () => ListOpsEnabled );
                _onDelete = new RelayCommand( () => Delete( CurrentDesign?.Name ), () => ListOpsEnabled );
                _onImport = new RelayCommand(() => Import(), () => ListOpsEnabled);
                _onExport = new RelayCommand(() => Export( CurrentDesign?.Name ), () => ListOpsEnabled);
                _onScriptLibrary = new RelayCommand(() => ShowScriptLibrary(), () => ListOpsEnabled)
;                _onUsedBy = new RelayCommand(OnUsedByClick, () => ListOpsEnabled && EnabledUsedBy);
                _onCompare = new RelayCommand( () => ScriptCompareWin.Start( dtype, CurrentDesign?.ScriptDesign ), () => ListOpsEnabled );


                // Executing is possible only while the debugger is paused and the box holds
                // non-blank text; HandleExecuteBoxEnter checks the same conditions again.
                this._onExecuteButtonClick = new RelayCommand( HandleExecuteBoxEnter,
                    () => DesignDebugger.Status == DebuggerModel.DebuggerStatus.Paused && !String.IsNullOrWhiteSpace(ExecuteBoxText));
                // Cancel clears the selection before raising the close event with false.
                this._onCancel = new RelayCommand( () => { CurrentDesign = null; OnCloseRequested?.Invoke(false); }, () => ListOpsEnabled);
                // Select raises the close event only when a design is selected.
                this._onSelect = new RelayCommand( () => { if (CurrentDesign == null) return; OnCloseRequested?.Invoke(true); }, () => ListOpsEnabled );
                // Shared by the two handlers below, this holds the design that was current just
                // before a selection move.
                DesignItemModel previousDesign = null;

                this.DesignList.CollectionView.CurrentChanging += 
                    delegate( object s, System.ComponentModel.CurrentChangingEventArgs e)
                    {
                        // CurrentChanging fires before the move, so CurrentDesign still returns
                        // the outgoing item here.
                        previousDesign = CurrentDesign;
                    };

                this.DesignList.CollectionView.CurrentChanged += 
                    delegate( object s, EventArgs e )
                    {
                        // Deleted designs are skipped, and Delete sets that flag before moving the
                        // selection, so a removed script is never offered for saving.
                        if( previousDesign != null && !previousDesign.Deleted && 
                            previousDesign != this.CurrentDesign )
                        {
                            this.CheckForSave( previousDesign );
                        }
                        SynchronizeCurrentItem();
                    };
            }


            // Selecting the first design fills the editor. The explicit sync covers the case where
            // the move raises no CurrentChanged, and SynchronizeCurrentItem returns at once if the
            // item is already displayed.
            DesignList.CollectionView.MoveCurrentToFirst();
            SynchronizeCurrentItem();
            EditorVisible = true;
            ShowSelectButtons = false;
        }
        #endregion

        /// <summary>
        /// Asks whether to save a changed design; saves it or reloads it from storage
        /// </summary>
        public void CheckForSave( DesignItemModel designToCheck = null )
        {
            // With no argument, the check applies to the current design.
            if( designToCheck == null )
            {
                designToCheck = CurrentDesign;
            }

            if( designToCheck?.Dirty == true )
            {
                // Answering No does not stop the selection change; LoadScript(true) replaces the
                // in-memory edits with the stored version.
                if( HSIMsg.Show( ScriptStr.ScriptChangedSave, MessageBoxButtons.YesNo ) == DialogResult.Yes )
                {
                    designToCheck.Save();
                }
                else
                {
                    designToCheck.LoadScript( true );
                }
            }
        }

        /// <summary>
        /// Returns true when closing has to be canceled
        /// </summary>
        public bool ShouldCancelClose()
        {
            // Confirmation is needed when AllowClose is false or the debugger status is anything
            // but the enum's default value. OK stops the debugger and lets the close continue,
            // while Cancel keeps the window open.
            if( !AllowClose || DesignDebugger.Status != default(DebuggerModel.DebuggerStatus) )
            {
                if( HSIMsg.Show( ScriptStr.ScriptMustBeStopped, MessageBoxButtons.OKCancel ) == DialogResult.OK )
                {
                    DesignDebugger.Stop();
                }
                else
                {
                    return true;
                }
            }

            // Custom code mode is left first, with false passed to OnExitCustomCode.
            if( DesignEditor.EditorMode == DesignEditorModel.DesignEditorMode.Gen1CustomCode )
            {
                DesignEditor.OnExitCustomCode( false );
            }

            // Unlike CheckForSave, answering No here reloads nothing, and there is no way to
            // cancel; from this point the method always allows the close.
            if( CurrentDesign?.Dirty ?? false )
            {
                if( HSIMsg.Show( ScriptStr.ScriptChangedSave, MessageBoxButtons.YesNo ) == DialogResult.Yes )
                {
                    CurrentDesign.Save();
                }
            }
            return false;
        }

        #region Properties
        /// <summary>
        /// The flag lives on the list model; the setter re-raises it under this model's own
        /// property name.
        /// </summary>
        public bool ListOpsEnabled
        {
            get { return DesignList.Enabled; }
            set { DesignList.Enabled = value; OnPropertyChanged( nameof(ListOpsEnabled) ); }
        }

        private bool _enabledUsedBy = true;
        public bool EnabledUsedBy
        {
            get { return _enabledUsedBy; }
            set { _enabledUsedBy = value; }
        }

        public bool ShowSelectButtons { get; set; }
        public bool EditorVisible { get; set; }

        #endregion


        /// <summary>
        /// Returns the new name, or null if the naming dialog was canceled. RenameDesign turns the
        /// null script into a new one with a single stage, which is why Stages[0] can be used
        /// below.
        /// </summary>
        public string New()
        {
            ScriptDesign script = null;

            if (this.RenameDesign(ref script))
            {

                if (main.sys.GetBool(SysItem.PREVERSION142))
                {
                    script.Version = ScriptDesign.DesignVersion.ShowScript;
                    script.Stages[0].Actions.Add(new CustomCode());
                }

                script.Metadata.LastEdit = DateTime.Now;
                script.Metadata.LastEditor = main.user.Name;

                // The script is stored before it joins the list, so a storage failure leaves the
                // list unchanged.
                ScriptStorage.Store(main.ado, main.cfg, main.user.Name, script, this._dtype );

                var tds = DesignItemModel.FromScriptDesign( main, this._dtype, script);

                this._designList.Add(tds);

                // Moving the selection runs the CurrentChanged handler, which offers to save the
                // previously selected design and then loads the new one into the editor.
                DesignList.CollectionView.MoveCurrentTo(tds);

                return tds.Name;
            }
            return null;
        }

        /// <summary>
        /// The source is read back from storage rather than taken from the list, so edits that are
        /// not yet saved are not copied.
        /// </summary>
        public string Copy( string designName)
        {
            if( designName == null )
            {
                HSIMsg.Show(DlgStr.SelectPyDesign);
                return null;
            }

            ScriptDesign scr = ScriptStorage.Get( main.ado, main.cfg, this._dtype, designName);

            // The copy still carries the source's name, which is already in the list, so the
            // naming dialog always appears: copying "Alpha" prompts with "Alpha" until a
            // different, unused name is entered.
            if (this.RenameDesign(ref scr))
            {

                // save off the new script
                ScriptStorage.Store(main.ado, main.cfg, main.user.Name, scr, this._dtype );
                // The stored copy is explicitly unlocked, even when the source design is locked.
                ScriptStorage.SetLock( main.ado, main.cfg, scr.Name, _dtype, false );

                // now create and add local wrapper
                addAndSelectItem(scr);

                return scr.Name;
            }
            return null;
        }
        
        /// <summary>
        /// Does nothing but show a message if the name is not in the list or the design is locked.
        /// </summary>
        public void Delete( string designName)
        {
            var td = (from x in this._designList where x.Name == designName select x).FirstOrDefault();
            if( td == null )
            {
                HSIMsg.Show(DlgStr.SelectPyDesign);
                return;
            }

            if (td.Locked)
            {
                HSIMsg.Show("Locked items cannot be deleted");
                return;
            }

            DialogResult device = HSIMsg.Show("Are you sure you want to delete this script?", MessageBoxButtons.YesNo);
            if (device == DialogResult.Yes)
            {
                // The generated code of every action in the first stage is joined, one action per
                // line, and recorded in the audit entry after the delete.
                td.Deleted = true;
                string text = string.Empty;
                foreach (ScriptAction allAction in td.ScriptDesign.Stages[0].Actions)
                {
                    text = text + allAction.GenerateCode() + "\r\n";
                }
                ScriptStorage.Delete(main.ado, main.cfg, this._dtype, td.Name );
                // The selection moves to the next item before the removal, so the selection change
                // fires while the item is still present; deleting the last item moves past the
                // end, leaving no current design.
                this.DesignList.CollectionView.MoveCurrentToNext();
                this._designList.Remove(td);

                Main.Audit().WriteDelete(AuditType.PythonScript, Main.User().Name, Main.Config().ID.ToString(), Main.Config().GetTable(TableName.SCRIPTS), designName, text);
            }
        }

        #region Import / Export
        /// <summary>
        /// Returns the imported name, or null on cancel or error. Only the error path reaches the
        /// message box, because both a successful import and a canceled rename return inside the
        /// try.
        /// </summary>
        public string Import()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.Filter = "PyDash File (*.pydash)|*.pydash|All files (*.*)|*.*";
            openFileDialog.CheckFileExists = true;

            if (openFileDialog.ShowDialog() == DialogResult.OK)
            {
                string jsonString;
                using ( StreamReader streamReader = new StreamReader(openFileDialog.OpenFile() ))
                {
                    jsonString = streamReader.ReadToEnd();
                }                

                string message = "The Python script imported successfully.";
                try
                {
                    var script = ScriptStorage.Deserialize(jsonString);
                    // A unique, non-empty name of at most 40 characters is kept from the file;
                    // otherwise the user is asked for one.
                    if (this.RenameDesign(ref script))
                    {
                        ScriptStorage.Store(main.ado, main.cfg, main.user.Name, script, this._dtype );

                        this.addAndSelectItem(script);
                        return script.Name;
                    }
                    return null;
                }
                catch (Exception ex)
                {
                    // Both parse and storage errors land here, and the message includes the stack
                    // trace.
                    message = "There was an error importing your Python script. " + ex.Message + "\r\n" + ex.StackTrace;
                }

                HSIMsg.Show(message);
            }
            return null;
        }

        public void Export( string designName)
        {
            var td = ( from x in this._designList where x.Name == designName select x ).FirstOrDefault();
            if (td == null)
            {
                HSIMsg.Show(DlgStr.SelectPyDesign);
                return;
            }

            SaveFileDialog saveFileDialog = new SaveFileDialog();
            saveFileDialog.Filter = "PyDash File (*.pydash)|*.pydash";
            saveFileDialog.CheckPathExists = true;
            saveFileDialog.FileName = td.Name;

            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                // An existing file of the same name is overwritten, not appended to.
                using (StreamWriter streamWriter = new StreamWriter(saveFileDialog.FileName, false ))
                {
                    streamWriter.Write(ScriptStorage.Serialize(td.ScriptDesign, true));
                }                
            }
        }
        #endregion

        #region Script Library
        private void ShowScriptLibrary()
        {
            var theLib = new PyDashLibrary(_dtype);
            var theForm = new LibraryDisplay(theLib);
            // Can run once per Install click while the modal library dialog is open, so several
            // scripts can be installed in one session.
            theForm.Install_Clicked += item =>
            {
                try
                {
                    ScriptDesign script = ScriptStorage.Deserialize(item.Code);
                    // Clearing the name forces RenameDesign to ask the user for one.
                    script.Name = "";
                    script.Metadata.LastEdit = DateTime.Now;
                    script.Metadata.LastEditor = main.user.Name;

                    if (!this.RenameDesign(ref script)) return;

                    ScriptStorage.Store(main.ado, main.cfg, main.user.Name, script, this._dtype );

                    this.addAndSelectItem(script);

                    HSIMsg.Show("The Python script imported successfully.");

                }
                catch (Exception ex)
                {
                    HSIMsg.Show("There was an error importing the Python script. " + ex.Message );
                }
            };
            theForm.ShowDialog();
        }
        #endregion

        #region Used By

        /// <summary>
        /// Show a dialog for the query UsedBy
        /// </summary>
        private void OnUsedByClick()
        {
            if( CurrentDesign != null )
            {
                // The usage list for the current design is shown in a modal text dialog titled
                // with the application's product name.
                var used = ScriptStorage.UsedBy( main.ado, main.cfg, this._dtype, CurrentDesign.Name );

                var title = Application.ProductName;
                var usedByDialog = new ViewTextDlg(used, title, true);
                usedByDialog.ShowDialog();
            }
        }
        #endregion

        /// <summary>
        /// Wraps a design that is already stored, appends it to the list, and selects it, which
        /// triggers the same save-and-sync handling as a manual selection.
        /// </summary>
        private void addAndSelectItem( ScriptDesign design )
        {
            var item = DesignItemModel.FromScriptDesign( main, this._dtype, design );
            this._designList.Add( item );
            DesignList.CollectionView.MoveCurrentTo( item );
        }

        /// <summary>
        /// Does whatever it takes to bring the currently selected Design List Item into the editor
        /// </summary>
        private void SynchronizeCurrentItem()
        {
            // Returning early when the item is already displayed keeps the editor from being
            // reloaded, as happens when the constructor syncs after MoveCurrentToFirst.
            if( this.DesignEditor.ItemDisplayed == this.DesignList.CurrentItem )
            {
                return;
            }

            DesignEditor.ItemDisplayed = DesignList.CurrentItem;

            // With no current item, only ItemDisplayed is cleared; the editor text and debugger
            // state are left as they were.
            if (DesignList.CurrentItem != null )
            {
                DesignEditor.CodeEditor.Text = DesignList.CurrentItem.ContentCode;

                // When the switch comes from ShowItemInDebuggerAsCurrentItem, only the editor text
                // changes, and the debugger's code, breakpoints and highlight stay untouched.
                if( DesignEditor.SynchronizingDebuggerItemWithItemDisplayed ) return;

                DesignEditor.CodeEditor.HighlightLine = null;
                DesignDebugger.Code = DesignList.CurrentItem.ContentCode;
                // Breakpoints are replaced with the item's own, and duplicate line numbers are
                // added only once.
                DesignDebugger.DebuggingBreakpoints.Clear();
                foreach (int breakpoint in DesignList.CurrentItem.BreakPoints)
                {
                    if (!DesignDebugger.DebuggingBreakpoints.Contains(breakpoint))
                        DesignDebugger.DebuggingBreakpoints.Add(breakpoint);
                }
            }
        }

        /// <summary>
        /// Displays what the debugger is executing (from Next, Step Over, or Step In) in the CodeEditor
        /// </summary>
        public void ShowItemInDebuggerAsCurrentItem()
        {
            // The flag is raised only around the selection change, so the sync it triggers leaves
            // the running debugger's state alone.
            DesignEditor.SynchronizingDebuggerItemWithItemDisplayed = true;
            DesignList.CurrentItem = DesignEditor.ItemInDebugger;
            DesignEditor.SynchronizingDebuggerItemWithItemDisplayed = false;
        }

        /// <summary>
        /// Checks uniqueness against the names of every design currently in the list.
        /// </summary>
        private bool RenameDesign(ref ScriptDesign script)
        {
            return RenameDesign(this._designList.Select(x => x.ScriptDesign), ref script);            
        }

        public static bool RenameDesign( IEnumerable<ScriptDesign> existingScripts, ref ScriptDesign script )
        {
            return RenameDesign( existingScripts.Select( x => x.Name ), ref script );
        }

        /// <summary>
        /// Asks for a name until the script has a unique one of at most 40 characters
        /// </summary>
        public static bool RenameDesign( IEnumerable<string> existingScripts, ref ScriptDesign script )
        {
            // The ref parameter is replaced even if the user later cancels, so callers always
            // receive a script with at least one stage.
            script = script ?? new ScriptDesign();
            if( script.Stages.Count == 0 )
            {
                script.Stages.Add( new Stage() );
            }

            string name = script.Name;
            // The comparison is exact and case-sensitive. With existing names {"A","B"} and name
            // "A", entering "B" shows the exists message and asks again, while entering "C" ends
            // the loop.
            while( String.IsNullOrEmpty( name ) || existingScripts.Contains( name ) || name.Length > 40 )
            {
                var inputBox = new InputBoxDlg( "Enter Value", "Please give the script a unique name", name, true, 40 );
                if( inputBox.ShowDialog() != DialogResult.OK )
                {
                    // Canceling the dialog leaves script.Name unchanged and reports failure.
                    return false;
                }
                name = inputBox.NewValue();

                if( existingScripts.Contains( name ) )
                {
                    HSIMsg.Show( HSIStrings.GetResourceString( DlgStr.PyDesignExists, name ) );
                }
            }

            script.Name = name;
            return true;
        }

        private IEnumerable<DesignItemModel> LoadDesignList()
        {
            // The Select is lazy and is materialized by the ObservableCollection that receives it.
            return ScriptStorage.GetList( main.ado, main.cfg, this._dtype, false, null).Select(x => DesignItemModel.FromScriptDesign(main, _dtype, x));
        }


        #region DesignEditor handling
        private void DesignEditor_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {            
            // Only EditorMode changes matter here; a mode not covered below throws.
            if (e.PropertyName == "EditorMode")
            {
                switch (DesignEditor.EditorMode)
                {
                    case DesignEditorModel.DesignEditorMode.Empty:
                    case DesignEditorModel.DesignEditorMode.Gen1Actions:
                    case DesignEditorModel.DesignEditorMode.Gen2Code:
                        ListOpsEnabled = true;
                        break;
                    case DesignEditorModel.DesignEditorMode.Gen1CustomCode:
                    case DesignEditorModel.DesignEditorMode.Debug:
                    case DesignEditorModel.DesignEditorMode.InspectionShowing:
                        ListOpsEnabled = false;
                        break;
                    default:
                        throw new NotImplementedException();
                }
            }
        }

        /// <summary>
        /// Forwards the list model's breakpoint changes as OnCurrentItemBreakpointsChanged.
        /// </summary>
        private void DesignList_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Breakpoints")
            {
                OnCurrentItemBreakpointsChanged?.Invoke(this, new EventArgs());
            }
        }
        #endregion



        /// <summary>
        /// Recently executed entries of the execute box, newest first
        /// </summary>
        public ObservableCollection<string> ExecuteBoxPreviousItems
        {
            get { return _executeBoxPreviousItems; }
        }
        private readonly ObservableCollection<string> _executeBoxPreviousItems = new ObservableCollection<string>();




        /// <summary>
        /// Text currently entered in the execute box
        /// </summary>
        public string ExecuteBoxText
        {
            get { return _executeBoxText; }
            set
            {
                _executeBoxText = value;
                OnPropertyChanged(nameof(ExecuteBoxText));
            }
        }
        private string _executeBoxText = "";

        /// <summary>
        /// Grabs text from the executionBox, calls the ScriptEngine to execute it, and adds to the recent items lists
        /// </summary>
        public void HandleExecuteBoxEnter()
        {
            // The checks repeat the command's CanExecute because this method is public and can be
            // called directly.
            if (DesignDebugger.Status != DebuggerModel.DebuggerStatus.Paused || String.IsNullOrWhiteSpace(ExecuteBoxText))
                return;

            var executeString = ExecuteBoxText;

            // Moves a repeated entry to the front instead of duplicating it: with history
            // ["b","a"], executing "a" gives ["a","b"].
            if (ExecuteBoxPreviousItems.Contains(executeString))
                ExecuteBoxPreviousItems.Remove(executeString);
            ExecuteBoxPreviousItems.Insert(0, executeString);

            // The box is cleared before the text is passed to the debugger.
            ExecuteBoxText = "";
            DesignDebugger.InterruptExecute(executeString);
        }





        public delegate void OnCloseRequestedHandler( bool itemSelected );

        /// <summary>
        /// Raised when the close editor has been requested, whether for saving or canceling.
        /// </summary>
        public event OnCloseRequestedHandler OnCloseRequested;
        public event EventHandler OnCurrentItemBreakpointsChanged;

        /// <summary>
        /// When false, ShouldCancelClose asks to stop the debugger even if it is idle.
        /// </summary>
        public bool AllowClose = true;


        // OnPropertyChanged stuff
        public event PropertyChangedEventHandler PropertyChanged;
        private void OnPropertyChanged( string prop )
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(prop));
        }

        #region Public bindable properties
        /// <summary>
        /// Raises a change notification for a name with no matching property; it carries no value
        /// and only signals.
        /// </summary>
        public void BringToFront()
        {
            OnPropertyChanged("BringToFront");
        }

        // sub-models
        public DesignListModel DesignList { get { return _designListModel; } }
        public DesignEditorModel DesignEditor { get { return _designEditorModel; } }
        /// <summary>
        /// Reads and writes the selection through the list model, so setting it moves the list's
        /// current item.
        /// </summary>
        public DesignItemModel CurrentDesign { get { return DesignList.CurrentItem; } set { DesignList.CurrentItem = value; } }
        public DebuggerModel DesignDebugger { get { return _debuggerModel; } }

        // commands
        private readonly ICommand _onNew;
        private readonly ICommand _onCopy;
        private readonly ICommand _onImport;
        private readonly ICommand _onExport;
        private readonly ICommand _onDelete;
        private readonly ICommand _onScriptLibrary;
        private readonly ICommand _onUsedBy;
        private readonly ICommand _onSelect;
        private readonly ICommand _onCancel;
        private readonly ICommand _onExecuteButtonClick;
        private readonly ICommand _onCompare;
        public ICommand OnNew { get { return _onNew; } }
        public ICommand OnCopy { get { return _onCopy; } }
        public ICommand OnImport { get { return _onImport; } }
        public ICommand OnExport { get { return _onExport; } }
        public ICommand OnDelete { get { return _onDelete; } }
        public ICommand OnScriptLibrary { get { return _onScriptLibrary; } }
        public ICommand OnSelect { get { return _onSelect; } }
        public ICommand OnUsedBy { get { return _onUsedBy; } }
        public ICommand OnCompare { get { return _onCompare; } }
        public ICommand OnCancel { get { return _onCancel; } }
        public ICommand OnExecuteBoxButtonClick { get { return _onExecuteButtonClick; } }
        
        // state
        private bool _shown;
        /// <summary>
        /// The setter always raises ShownProp, even when the value is unchanged.
        /// </summary>
        public bool Shown
        {
            get { return _shown; }
            set { _shown = value; OnPropertyChanged(ShownProp); }
        }
        #endregion
    }
}

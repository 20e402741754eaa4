/*
 * A WPF window for the script design manager, made through CreateWithWinformHost so that a
 * WinForms window can own it and pass it keyboard input. Its DataContext is a DesignManagerModel.
 * When that is set, the window subscribes to the model's close request, collection-view changes
 * and debugger events. In selection-only mode it also collapses the editor, the tabs and the extra
 * columns. The design list and the debugger columns toggle the same way: hiding saves the current
 * width and pins the column to hiddenSize, and showing restores the saved width within 200 to
 * 1000. Debugger callbacks are moved to the UI thread with Dispatcher.Invoke, and keyboard
 * shortcuts map onto the model's editor commands.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Forms.Integration;
using JalleRio.Scripting.Design.Models;
using System.Windows.Forms;
using System.Windows.Interop;
using JalleRio.Scripting.Base;
using JalleRio.Scripting.Design.Util;

namespace JalleRio.Scripting.Design {
    /// <summary>
    /// Interaction logic for DesignManagerWindow.xaml
    /// </summary>
    public partial class DesignManagerWindow : Window {
        // Height of the buttons with the rotated titles
        private const int hiddenSize = 30;

        /// <summary>
        /// Starting width of the design list column, replaced by the current width each time the
        /// list is hidden.
        /// </summary>
        private double PrevDispListWidth = 500;
        /// <summary>
        /// A WinForms tree placed into variableTreeHost in Window_Initialized and refilled whenever
        /// the debugger reports new variables.
        /// </summary>
        private readonly DebugVariableTree _variableTree = new DebugVariableTree();

        // Used when attaching to main application
        public static DesignManagerWindow CreateWithWinformHost(DesignManagerModel model, System.Windows.Forms.Form owner) {
            // Passes the form's native window handle on to the handle-based overload.
            return CreateWithWinformHost(model, owner.Handle);
        }

        public static DesignManagerWindow CreateWithWinformHost(DesignManagerModel model, IntPtr ownerHandle) {
            DesignManagerWindow designEditor = new DesignManagerWindow();
            designEditor.DataContext = model;
            // Lets a WPF window opened modelessly from a WinForms application receive keyboard
            // input such as text entry and tab navigation.
            ElementHost.EnableModelessKeyboardInterop(designEditor);

            WindowInteropHelper wih = new WindowInteropHelper(designEditor);
            // Makes the WinForms window the native owner, which gives CenterOwner on the next line
            // a window to centre on.
            wih.Owner = ownerHandle;

            designEditor.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            return designEditor;
        }

        private DesignManagerWindow() {
            InitializeComponent();

            // Same minimum that DesignListHidden restores when the list is shown again.
            this.designListColDef.MinWidth = 200;
            this.designListColDef.Width = new GridLength(this.PrevDispListWidth);
        }

        private bool _designListHidden = false;
        private void scriptListTab_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            DesignManagerModel designModel = DataContext as DesignManagerModel;

            // In selection mode the list is the whole window, so collapsing it would leave nothing
            // to use.
            if(!designModel.EditorVisible) {
                // Don't let the user hide the editor while in selection mode
                return;
            }

            DesignListHidden = !DesignListHidden;
        }

        public bool DesignListHidden {
            get {
                return this._designListHidden;
            }
            set {
                if (value) {
                    // Saves the width before shrinking; e.g. a 500-wide list hides to 30 and later
                    // comes back at 500, bounded to 200 to 1000.
                    this.PrevDispListWidth = this.designListColDef.Width.Value;
                    this.designListColDef.Width = new GridLength(DesignManagerWindow.hiddenSize);
                    this.designListColDef.MaxWidth = DesignManagerWindow.hiddenSize;
                    this.designListColDef.MinWidth = DesignManagerWindow.hiddenSize;
                } else {
                    this.designListColDef.Width = new GridLength(PrevDispListWidth);
                    this.designListColDef.MaxWidth = 1000;
                    this.designListColDef.MinWidth = 200;
                }

                this._designListHidden = value;
            }
        }

        private void Window_Initialized(object sender, EventArgs e) {
            // Strips the window icon from the title bar.
            IconHelper.RemoveIcon(this);

            this.variableTreeHost.Child = this._variableTree;

            // _debuggerTabHidden starts false, so this gets past the guard in the setter and saves
            // the XAML width of the debug column into PrevDebugTabWidth before collapsing it.
            this.DebuggerTabHidden = true;
        }

        private void handleCloseRequested(bool isItemSelected) {
            // The bool becomes the result of ShowDialog for whoever opened this window.
            DialogResult = isItemSelected;
            Close();
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e) {
            // Detaches from a replaced model so it can no longer close this window.
            DesignManagerModel oldModel = e.OldValue as DesignManagerModel;
            if (oldModel != null) {
                oldModel.OnCloseRequested -= this.handleCloseRequested;
            }

            DesignManagerModel designModel = e.NewValue as DesignManagerModel;

            designModel.OnCloseRequested += this.handleCloseRequested;

            // Selection-only layout: no button row, a zero-width editor, and the list given all
            // the star space.
            if(!designModel.EditorVisible) {
                buttonRow.Height = new GridLength(0);
                buttonRow.IsEnabled = false;
                designEditor.IsEnabled = false;
                designEditor.Width = 0;
                designEditor.MaxWidth = 0;
                designListColDef.Width = new GridLength(100, GridUnitType.Star);

                // A style that collapses each tab item, hiding the list's tab headers.
                Style collapsedTabs = new Style();
                collapsedTabs.Setters.Add(new Setter(UIElement.VisibilityProperty, Visibility.Collapsed));
                listTabControl.ItemContainerStyle = collapsedTabs;

                debugTabControl.Visibility = Visibility.Hidden;
                // Zeroes both splitters and the debug column so nothing sits beside the list.
                this.listSplitterColDef.Width = new GridLength(0);
                this.debugSplitterColDef.Width = new GridLength(0);
                this.debugColDef.Width = new GridLength(0);

                // These are set for the runtime prompt of values that get updated
                this.MinWidth = 550;
                this.Width = 550;
            }

            if(!designModel.ShowSelectButtons) {
                // Without select buttons the select row takes no height and is disabled.
                selectRow.Height = new GridLength(0);
                selectRow.IsEnabled = false;
            }

            // Called once directly so the title is right before the current item first changes.
            this.CollectionView_CurrentChanged(null, null);
            designModel.DesignList.CollectionView.CurrentChanged += this.CollectionView_CurrentChanged;
            designModel.DesignDebugger.VariablesChanged += this.DesignDebugger_VariablesChanged;
            // Invoke runs the body on the window's UI thread whatever thread raised the event;
            // only a move out of Stopped opens the debugger tab (e.g. Stopped to running), and
            // nothing here hides it again.
            designModel.DesignDebugger.StatusChanged += (oldStatus, newStatus) => {
                Dispatcher.Invoke(() => {
                    if (oldStatus == DebuggerModel.DebuggerStatus.Stopped) {
                        this.DebuggerTabHidden = false;
                    }
                });
            };

            // Debugger messages are shown as message boxes on the UI thread.
            designModel.DesignDebugger.DebuggerMessage += (msg) => {
                Dispatcher.Invoke(() => {
                    HSIMsg.Show(msg);
                });
            };
        }

        private void CollectionView_CurrentChanged(object sender, EventArgs e) {
            DesignManagerModel designModel = DataContext as DesignManagerModel;

            // Builds titles such as "Script Selector - " plus the current design's name, or the
            // base title alone when nothing is current.
            if (designModel.ShowSelectButtons) {
                this.Title = "Script Selector";
            } else {
                this.Title = "Script Editor";
            }

            if (designModel.CurrentDesign != null) {
                this.Title += " - " + designModel.CurrentDesign.ScriptDesign.Name;
            }
        }

        private void DesignDebugger_VariablesChanged() {
            // Rebuilds the variable tree on the UI thread from the model's current Variables.
            this.Dispatcher.Invoke(() => {
                DesignManagerModel designModel = this.DataContext as DesignManagerModel;
                this._variableTree.UpdateTree(designModel.DesignDebugger.Variables);
            });
        }

        private bool _debuggerTabHidden;
        private void DebuggerTab_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e) {
            this.DebuggerTabHidden = !this.DebuggerTabHidden;
        }

        public bool DebuggerTabHidden {
            get {
                return this._debuggerTabHidden;
            }
            set {
                // The guard keeps a repeated hide from saving hiddenSize over the remembered
                // width.
                if(value == _debuggerTabHidden) {
                    return;
                }

                if (value) {
                    this.PrevDebugTabWidth = this.debugColDef.Width.Value;
                    this.debugColDef.Width = new GridLength(DesignManagerWindow.hiddenSize);
                    this.debugColDef.MaxWidth = DesignManagerWindow.hiddenSize;
                    this.debugColDef.MinWidth = DesignManagerWindow.hiddenSize;
                } else {
                    this.debugColDef.Width = new GridLength(PrevDebugTabWidth);
                    this.debugColDef.MaxWidth = 1000;
                    this.debugColDef.MinWidth = 200;
                }

                this._debuggerTabHidden = value;
            }
        }

        /// <summary>
        /// Width the debug column returns to when shown; first filled by the hide in
        /// Window_Initialized.
        /// </summary>
        public double PrevDebugTabWidth {
            get;
            private set;
        }

        private void executeBox_KeyUp(object sender, System.Windows.Input.KeyEventArgs e) {
            DesignManagerModel designModel = this.DataContext as DesignManagerModel;
            if (e.Key == System.Windows.Input.Key.Return) {
                // Enter in the execute box hands the command over to the model.
                designModel.HandleExecuteBoxEnter();
            }
        }

        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e) {
            DesignManagerModel designManager = DataContext as DesignManagerModel;
            // The model decides whether closing goes ahead; a true result keeps the window open.
            e.Cancel = designManager.ShouldCancelClose();
        }

        private void Window_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            DesignManagerModel model = DataContext as DesignManagerModel;
            // F5 plays, F8 steps, Escape stops or closes, and Ctrl+S saves; Modifiers must equal
            // Control exactly, so Ctrl+Shift+S is not matched.
            if(e.Key == System.Windows.Input.Key.F5) {
                model.DesignEditor.OnPlayClick();
                e.Handled = true;
            } else if(e.Key == System.Windows.Input.Key.F8) {
                model.DesignEditor.OnStepClick();
                e.Handled = true;
            } else if(e.Key == System.Windows.Input.Key.Escape) {
                // Escape closes only a stopped debugger session; while one runs, the first press
                // stops it.
                if (model.DesignDebugger.Status == DebuggerModel.DebuggerStatus.Stopped) {
                    this.Close();
                } else {
                    model.DesignEditor.OnStopClick();
                }

                e.Handled = true;
            }else if(e.Key == System.Windows.Input.Key.S && System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control) {
                model.DesignEditor.OnSaveClick();
                e.Handled = true;
            }
        }

        private void Window_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            // Handled in the preview event so F1 is caught before any child control sees it; it
            // opens a fixed topic in the compiled help file.
            if (e.Key == System.Windows.Input.Key.F1) {
                System.Windows.Forms.Help.ShowHelp(null, "GainSeek.chm", HelpNavigator.TopicId, "8504");
                e.Handled = true;
            }
        }

        private void consoleOutput_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
            // Ctrl+Home and Ctrl+End scroll the console to its top or bottom.
            if (e.Key == System.Windows.Input.Key.Home && System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control) {
                consoleOutput.ScrollToHome();
                e.Handled = true;
            } else if (e.Key == System.Windows.Input.Key.End && System.Windows.Input.Keyboard.Modifiers == System.Windows.Input.ModifierKeys.Control) {
                consoleOutput.ScrollToEnd();
                e.Handled = true;
            }
        }
    }
}

/*
 * Replaces the presenter's content with a view matching the EditorMode of the DesignEditorModel in
 * DataContext. On load it subscribes to PropertyChanged and builds the first view. Each later
 * EditorMode change rebuilds through the dispatcher. _prevMode and _prevItem remember the last
 * build. If the mode and item are unchanged, or the mode only moves among the three code-editor
 * modes on the same item, the existing CodeEditor is kept instead of replaced.
 */
using JalleRio.Scripting.Design.Models;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

namespace JalleRio.Scripting.Design.Controls
{
    /// <summary>
    /// Interaction logic for DesignEditor.xaml
    /// </summary>
    public partial class DesignEditor : UserControl
    {
        public DesignEditor()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both start null, and a null nullable never equals a real mode, so the first call always
        /// builds content.
        /// </summary>
        DesignEditorModel.DesignEditorMode? _prevMode;
        DesignItemModel _prevItem;

        // if the editor is a code editor and the design is the same as the last refresh (cursor movement or debug)
        // no-op
        private void SetEditorContent()
        {
            var ctx = (DataContext as DesignEditorModel);

            if (!updateIsNecessary(ctx))
                return;

            // Recorded before building, so the next call compares against what is now displayed.
            _prevItem = ctx.ItemDisplayed;
            _prevMode = ctx.EditorMode;

            switch (ctx.EditorMode)
            {
                case DesignEditorModel.DesignEditorMode.Empty:
                    presenter.Content = null;
                    break;

                case DesignEditorModel.DesignEditorMode.Gen1Actions:

                    // A design without stages shows nothing; otherwise only the first stage's
                    // actions are edited, in a WinForms editor hosted in WPF, which hands custom
                    // code to ctx.OnEnterCustomCode.
                    if (ctx.ItemDisplayed.ScriptDesign.Stages.Count == 0)
                    {
                        presenter.Content = null;
                    }
                    else
                    {
                        var host = new System.Windows.Forms.Integration.WindowsFormsHost();
                        host.Child = new ActionListEditor(Main.GenerateDRANERELMain(null), ctx.ItemDisplayed.ScriptDesign.Stages[0].Actions,
                                                          (CustomCode customCode) => ctx.OnEnterCustomCode(customCode));
                        presenter.Content = host;
                    }

                    break;

                case DesignEditorModel.DesignEditorMode.Gen1CustomCode:
                    var gen5CCAE = new JalleRio.Scripting.Design.Controls
                                    .OkayCancelCodeEditor();
                    // The two callbacks call OnExitCustomCode with false and true, in the order
                    // the model's constructor takes them.
                    gen5CCAE.DataContext = new OkayCancelCodeEditorModel(ctx.CodeEditor,
                                                                   () => ctx.OnExitCustomCode(false),
                                                                   () => ctx.OnExitCustomCode(true));
                    presenter.Content = gen5CCAE;

                    break;

                // These three modes share one CodeEditor view bound to ctx.CodeEditor; any mode
                // not listed throws.
                case DesignEditorModel.DesignEditorMode.Gen2Code:
                case DesignEditorModel.DesignEditorMode.Debug:
                case DesignEditorModel.DesignEditorMode.InspectionShowing:
                    var codeEditor = new CodeEditor();
                    codeEditor.DataContext = ctx.CodeEditor;
                    presenter.Content = codeEditor;
                    break;

                default:
                    throw new NotImplementedException();
            }


        }

        private bool updateIsNecessary(DesignEditorModel ctx)
        {
            // Example: Gen2Code to Debug on the same item returns false and keeps the CodeEditor,
            // while Gen2Code to Gen1CustomCode returns true and rebuilds.
            if (ctx.EditorMode == _prevMode && ctx.ItemDisplayed == _prevItem)
                return false;
            else
                 if ((ctx.EditorMode == DesignEditorModel.DesignEditorMode.Gen2Code || 
                         ctx.EditorMode == DesignEditorModel.DesignEditorMode.InspectionShowing || 
                         ctx.EditorMode == DesignEditorModel.DesignEditorMode.Debug) &&
                         (_prevMode == DesignEditorModel.DesignEditorMode.Gen2Code ||
                         _prevMode == DesignEditorModel.DesignEditorMode.InspectionShowing ||
                         _prevMode == DesignEditorModel.DesignEditorMode.Debug) &&
                         ctx.ItemDisplayed == _prevItem)
            {
               _prevItem = ctx.ItemDisplayed;
                _prevMode = ctx.EditorMode;

                return false;
            }

            return true;
        }

        private void DesignEditor_Loaded(object sender, RoutedEventArgs e)
        {
            DesignEditorModel ctx = this.DataContext as DesignEditorModel;
            if (ctx != null)
            {
                ctx.PropertyChanged += Ctx_PropertyChanged;
                SetEditorContent();
            }
        }

        private void Ctx_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only EditorMode changes trigger a rebuild; a change of ItemDisplayed alone is picked
            // up at the next mode change. Invoke runs the rebuild on the control's dispatcher
            // thread.
            if (e.PropertyName == "EditorMode")
            {
                this.Dispatcher.Invoke(new Action(() =>
                {
                    SetEditorContent();
                }));
            }
        }
    }
}

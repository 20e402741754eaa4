/*
 * Creates new script actions and opens the right editor for an existing one. PromptForNewAction
 * shows an ActionSelector and builds a new action of the chosen type, returning null if the user
 * cancels. EditAction switches on the action's type, embeds the matching editor control in an
 * ActionEditorForm and shows that form modally. Custom code is handed to the caller's delegate
 * instead, either directly or from inside the conditional editor. An unknown type throws
 * NotImplementedException in both methods.
 */
using JalleRio.Scripting.Design;
using System;
using System.Windows.Forms;
using NLog;
using System.Drawing;

namespace JalleRio.Scripting.Design
{
    public static class ActionOperations
    {
        // Holds the logger for python failures
        static readonly Logger log = LogManager.GetLogger("python-editor");

        public static ScriptAction PromptForNewAction(bool includeCustomCode=true)
        {
            // Display selection dialog
            ActionSelector selector = new ActionSelector(includeCustomCode);
            // The selector's Cancel button is also its CancelButton, so Escape returns Cancel as
            // well and leads to null here.
            if (selector.ShowDialog() == DialogResult.Cancel)
            {
                return null;
            }

            // Create whichever action is selected
            switch (selector.GetResult())
            {
                case ActionTypes.Display:
                    DisplayForm df = new DisplayForm();
                    // A new display form starts with one FormPane tab, so the form editor opens
                    // with a pane to work on.
                    df.Descriptor.Tabs.Add(new Display.FormPane());
                    return df;

                case ActionTypes.SetRetrievalSPC:
                    // Both retrieval actions are built from the configuration returned by
                    // Main.Config().
                    return new SetRetrievalSPC(Main.Config());

                case ActionTypes.SetRetrievalDMS:
                    return new SetRetrievalDMS(Main.Config());

                case ActionTypes.CustomCode:
                    return new CustomCode();

                case ActionTypes.SQLQuery:
                    return new SQLQuery();

                case ActionTypes.Conditional:
                    return new Conditional(Conditional.CondType.Conditional);

                case ActionTypes.SerialSetup:
                    return new SerialSetup();

                case ActionTypes.MTConnect:
                    return new MTConnect();

                case ActionTypes.OPCConnect:
                    return new OPC();


                default:
                    throw new NotImplementedException("This action type cannot be created.");
            }
        }

        // This delegate gives a reference to the custom code to users of this method
        public static void EditAction(ScriptAction action, DRANERELMain main, Action<CustomCode> editCustomCode)
        {
            // Prepare the form to receive the editor
            ActionEditorForm dlg = new ActionEditorForm((ScriptAction)action);

            // Embed the editor that matches the action type
            switch (action.ActionType)
            {
                case ActionTypes.Display:
                    DisplayForm df = (DisplayForm)action;
                    dlg.EmbedEditor(new FormEditor(df));

                    // Reset the sizing of the dlg
                    dlg.FormBorderStyle = FormBorderStyle.Sizable;
                    // Display forms get a resizable editor dialog that cannot be made smaller than
                    // 550 by 400.
                    dlg.MinimumSize = new Size(550, 400);
                    break;

                case ActionTypes.SetRetrievalSPC:
                case ActionTypes.SetRetrievalDMS:
                    dlg.EmbedEditor(new RetrievalEditor((SetRetrieval)action, main));
                    break;

                case ActionTypes.SQLQuery:
                    dlg.EmbedEditor(new SQLEditor((SQLQuery)action));
                    break;

                case ActionTypes.CustomCode:
                    // Custom code skips the dialog: the caller's delegate does the editing, and
                    // nothing is shown here.
                    editCustomCode((CustomCode)action);
                    return;

                case ActionTypes.Conditional:
                    // The conditional editor can ask to edit its custom code. The callback first
                    // closes this dialog, which ends its ShowDialog call, and then passes the code
                    // to the caller's editor.
                    Action<CustomCode> callback = (CustomCode cc) =>
                    {
                        dlg.Close();
                        editCustomCode(cc);
                    };
                    dlg.EmbedEditor(new ConditionalEditor((Conditional)action, main, callback));
                    break;

                case ActionTypes.SerialSetup:
                    dlg.EmbedEditor(new SerialSetupEditor((SerialSetup)action));
                    break;


                case ActionTypes.MTConnect:
                    dlg.EmbedEditor(new MTConnectEditor((MTConnect)action));
                    // The MTConnect editor gets a control box, a resizable border and a maximize
                    // button.
                    dlg.ControlBox = true;
                    dlg.FormBorderStyle = FormBorderStyle.Sizable;
                    dlg.MaximizeBox = true;
                    break;

                case ActionTypes.OPCConnect:
                    // If the OPC editor cannot be built, the exception is logged, its message is
                    // shown to the user, and the method returns without showing the dialog.
                    try
                    {
                        dlg.EmbedEditor(new OPCEditor((OPC)action));
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex, "OPC editor error: ");
                        DRANERELMsg.Show(DRANERELStrings.GetResourceString(ScriptStr.OPCSetupError, ex.Message));
                        return;
                    }
                    break;

                default:
                    throw new NotImplementedException("This action type has no editor implemented.");
            }

            // Blocks until the editor dialog closes. The dialog result is not checked.
            dlg.ShowDialog();
        }
    }
}

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using JalleRio;
using JalleRio.Scripting.Design;
using JalleRio.Scripting.Design.Controls;
using JalleRio.Scripting.Design.Models;
using JalleRio.Scripting.Engines;
using Xunit;
using static Tests.Dialogs.ScriptingUi;

namespace Tests.Dialogs
{
    /// <summary>
    /// Scripting: the models behind the WPF design manager (its windows do not run here), tried
    /// through their code: the debugger, the code editor, a stored design and the editor that
    /// decides what can be done with it.
    /// </summary>
    [Collection("ds scripting")]
    public class ScriptDesignModelTests
    {
        readonly ScriptingSession session;

        public ScriptDesignModelTests(ScriptingSession session)
        {
            this.session = session;
            JalleRio.Main.SetMain(session.Main);
        }

        /// <summary>
        /// PumpUntil keeps the message loop running while the debugger works on its own thread. If
        /// the state never arrives, the assert fails with this text.
        /// </summary>
        static void WaitFor(Func<bool> done)
        {
            Assert.True(PumpUntil(done), "the debugger did not get there");
        }

        [Fact]
        public void DebuggerModelStopsAtABreakpointEvaluatesAndResumes()
        {
            var debugger = new DebuggerModel(new StatsEngineDebug(session.Main, true));
            // The code editor follows this debugger: it highlights the paused line and is
            // read-only while a run is paused.
            var editor = new CodeEditorModel(debugger, (CodeCompletionWpf)null);
            var statuses = new List<DebuggerModel.DebuggerStatus>();
            // Every transition is recorded so that the whole sequence can be checked at the end.
            debugger.StatusChanged += (from, to) => statuses.Add(to);
            debugger.Code = "a = 1\nb = a + 1\nprint(b)\nnewstat = b * 3\n";
            // The breakpoint is on print(b), so the run pauses before that statement with b
            // already 2.
            debugger.DebuggingBreakpoints.Add(3);
            debugger.Start();
            // The status turns Paused just before the line and variables are filled in.
            WaitFor(() => debugger.Status == DebuggerModel.DebuggerStatus.Paused && debugger.Variables.ContainsKey("b"));
            Assert.Equal(3, debugger.CurrentLine);
            Assert.Equal(3, editor.HighlightLine);
            Assert.True(editor.Readonly);
            Assert.Equal(2, debugger.Variables["b"]);
            // The code cannot be replaced while a run is paused.
            Assert.Throws<InvalidOperationException>(() => debugger.Code = "x = 1");

            // Runs in the paused scope, so the rest of the run sees b = 10: print shows 10 and
            // newstat = 10 * 3 = 30.
            debugger.InterruptExecute("b = 10");
            Assert.Equal(10, debugger.Variables["b"]);
            debugger.TryResume();
            // The final variables follow the Stopped status.
            WaitFor(() => debugger.Variables.TryGetValue("newstat", out object newstat) && Equals(newstat, 30));
            Assert.Equal(DebuggerModel.DebuggerStatus.Stopped, debugger.Status);
            // The console is read every 50 ms.
            WaitFor(() => debugger.ConsoleOutput.Trim() == "10");
            Assert.False(editor.Readonly);
            Assert.Null(editor.HighlightLine);
            // Evaluating code while paused adds no transition of its own.
            Assert.Equal(new[] { DebuggerModel.DebuggerStatus.Running, DebuggerModel.DebuggerStatus.Paused,
                DebuggerModel.DebuggerStatus.Running, DebuggerModel.DebuggerStatus.Stopped }, statuses.ToArray());
        }

        [Fact]
        public void DebuggerModelHoldsAnErrorUntilStepEndsTheRun()
        {
            var debugger = new DebuggerModel(new StatsEngineDebug(session.Main, true));
            // Dividing by zero in the second statement pauses the run there with the error held,
            // and c is never reached.
            debugger.Code = "a = 1\nb = a / 0\nc = 2\n";
            debugger.Start();
            WaitFor(() => debugger.Status == DebuggerModel.DebuggerStatus.Paused);
            Assert.Equal(2, debugger.CurrentLine);
            Assert.Contains("zero", debugger.ErrorMessage);
            Assert.False(debugger.Variables.ContainsKey("c"));
            // Step on an errored run ends it at once, with no wait needed.
            debugger.Step();
            Assert.Equal(DebuggerModel.DebuggerStatus.Stopped, debugger.Status);

            // Stop ends a paused run where it is. The errored run's thread may still be finishing
            // in its engine, so this run takes its own.
            debugger = new DebuggerModel(new StatsEngineDebug(session.Main, true));
            debugger.Code = "a = 1\nb = 2\n";
            debugger.DebuggingBreakpoints.Add(2);
            debugger.Start();
            WaitFor(() => debugger.Status == DebuggerModel.DebuggerStatus.Paused);
            Assert.Null(debugger.ErrorMessage);
            // Checked at once: Stop ends the run before the second assignment, so b is never set.
            debugger.Stop();
            Assert.Equal(DebuggerModel.DebuggerStatus.Stopped, debugger.Status);
            Assert.True(debugger.StopRequested);
            Assert.False(debugger.Variables.ContainsKey("b"));
        }

        /// <summary>
        /// Stores a Gen2 design whose first action holds the code, saved under SPC MANAGER. The
        /// save test later reads that name back as LastEditor.
        /// </summary>
        DesignItemModel StoredDesign(string name, string code)
        {
            ScriptDesign design = ScriptDesign.DefaultGen2();
            design.Name = name;
            ((CustomCode)design.Stages[0].Actions[0]).Code = code;
            ScriptStorage.Store(session.Main.ado, session.Main.cfg, "SPC MANAGER", design, DesignType.Inspection);
            // The list holds metadata only, as the design list loads it.
            ScriptDesign listed = ScriptStorage.GetList(session.Main.ado, session.Main.cfg, DesignType.Inspection, false, null).Single(x => x.Name == name);
            return DesignItemModel.FromScriptDesign(session.Main, DesignType.Inspection, listed);
        }

        [Fact]
        public void DesignEditorEditsSavesLocksAndRunsTheDisplayedDesign()
        {
            DesignItemModel item = StoredDesign("Edited", "x = 1");
            var debugger = new DebuggerModel(new StatsEngineDebug(session.Main, true));
            // The last argument grants lock rights. Without them, a locked design can be shown but
            // not edited or run.
            var editor = new DesignEditorModel(debugger, new CodeEditorModel(debugger, (CodeCompletionWpf)null), true);
            editor.ItemDisplayed = item;
            Assert.Equal(DesignEditorModel.DesignEditorMode.Gen2Code, editor.EditorMode);
            Assert.Equal("x = 1", editor.CodeEditor.Text);
            // Editing the text marks the displayed item dirty. Saving writes the code to the store
            // and clears the flag.
            editor.CodeEditor.Text = "x = 2\nnewstat = x";
            Assert.True(item.Dirty);
            editor.OnSave.Execute(null);
            Assert.False(item.Dirty);
            ScriptDesign stored = ScriptStorage.Get(session.Main.ado, session.Main.cfg, DesignType.Inspection, "Edited");
            Assert.Equal("x = 2\nnewstat = x", ((CustomCode)stored.Stages[0].Actions[0]).Code);
            Assert.Equal("SPC MANAGER", item.LastEditor);

            // OnLock toggles the lock, and once the design is locked the tooltip offers the
            // opposite action.
            editor.OnLock.Execute(null);
            Assert.True(item.Locked);
            Assert.Equal("Unlock", editor.LockTooltip);
            item.Save();
            Assert.True(ScriptStorage.IsLocked(session.Main.ado, session.Main.cfg, "Edited", DesignType.Inspection));

            // Running it puts the editor into debugging, where the design cannot be swapped.
            editor.ItemInDebugger = item;
            // Pauses on newstat = x, so the run stops inside the debugging mode asserted below.
            debugger.DebuggingBreakpoints.Add(2);
            editor.OnPlay.Execute(null);
            WaitFor(() => debugger.Status == DebuggerModel.DebuggerStatus.Paused);
            Assert.Equal(DesignEditorModel.DesignEditorMode.Debug, editor.EditorMode);
            Assert.True(editor.StopEnabled);
            Assert.False(editor.SaveEnabled);
            // The displayed design cannot be swapped while debugging.
            Assert.Throws<InvalidOperationException>(() => editor.ItemDisplayed = null);
            // Play while paused resumes the run. newstat = x = 2, and the editor returns to code
            // mode once the run ends.
            editor.OnPlay.Execute(null);
            WaitFor(() => debugger.Variables.TryGetValue("newstat", out object newstat) && Equals(newstat, 2));
            Assert.Equal(DesignEditorModel.DesignEditorMode.Gen2Code, editor.EditorMode);

            // Without lock rights a locked design is shown but cannot be edited or run.
            var viewer = new DesignEditorModel(debugger, new CodeEditorModel(debugger, (CodeCompletionWpf)null), false);
            // Read fresh from the store so that the viewer sees the lock saved above.
            viewer.ItemDisplayed = StoredDesignFromStore("Edited");
            Assert.Equal(DesignEditorModel.DesignEditorMode.Empty, viewer.EditorMode);
            Assert.False(viewer.SaveEnabled);
            Assert.False(viewer.PlayStepEnabled);
            // Removed so the shared session database keeps no leftover design of this name.
            ScriptStorage.Delete(session.Main.ado, session.Main.cfg, DesignType.Inspection, "Edited");
        }

        [Fact]
        public void SpcManagerLocksAndUnlocksADesign()
        {
            DesignItemModel item = StoredDesign("Lockable", "x = 1");
            var debugger = new DebuggerModel(new StatsEngineDebug(session.Main, true));
            // The lock right as DesignManagerModel passes it (its design list needs WPF, which does not run here).
            var editor = new DesignEditorModel(debugger, new CodeEditorModel(debugger, (CodeCompletionWpf)null),
                session.Main.hil.HILLevelEnum(HILType.HILUSER) == HILLevel.HILDESIGN);
            editor.ItemDisplayed = item;
            Assert.True(editor.LockEnabled);
            editor.OnLock.Execute(null);
            Assert.True(item.Locked);
            editor.OnLock.Execute(null);
            Assert.False(item.Locked);
            ScriptStorage.Delete(session.Main.ado, session.Main.cfg, DesignType.Inspection, "Lockable");
        }

        DesignItemModel StoredDesignFromStore(string name)
        {
            ScriptDesign listed = ScriptStorage.GetList(session.Main.ado, session.Main.cfg, DesignType.Inspection, false, null).Single(x => x.Name == name);
            return DesignItemModel.FromScriptDesign(session.Main, DesignType.Inspection, listed);
        }

        [Fact]
        public void CustomCodeOfAnActionDesignIsEditedInPlaceAndCancelReverts()
        {
            ScriptDesign design = ScriptDesign.DefaultGen1();
            var code = new CustomCode { Code = "a = 1" };
            design.Stages[0].Actions.Add(code);
            var item = new DesignItemModel(design, () => design, x => { }, () => true);
            var debugger = new DebuggerModel(new StatsEngineDebug(session.Main, true));
            var editor = new DesignEditorModel(debugger, new CodeEditorModel(debugger, (CodeCompletionWpf)null), true);
            editor.ItemDisplayed = item;
            Assert.Equal(DesignEditorModel.DesignEditorMode.Gen1Actions, editor.EditorMode);
            // A Gen1 design's code is made from its actions, so it cannot be set directly.
            Assert.Throws<InvalidOperationException>(() => item.ContentCode = "x");

            // Okay passes false to OnExitCustomCode and Cancel passes true. As the asserts show,
            // true reverts the action's code.
            var box = new OkayCancelCodeEditorModel(editor.CodeEditor, () => editor.OnExitCustomCode(false), () => editor.OnExitCustomCode(true));
            editor.OnEnterCustomCode(code);
            Assert.Equal(DesignEditorModel.DesignEditorMode.Gen1CustomCode, editor.EditorMode);
            Assert.False(editor.ChangeItemAllowed);
            // The editor writes straight into the action, before Okay or Cancel is pressed.
            box.CodeEditor.Text = "a = 2";
            Assert.Equal("a = 2", code.Code);
            // Cancel puts back the code held on entry and returns to the actions view.
            box.CancelCommand.Execute(null);
            Assert.Equal("a = 1", code.Code);
            Assert.Equal(DesignEditorModel.DesignEditorMode.Gen1Actions, editor.EditorMode);

            editor.OnEnterCustomCode(code);
            box.CodeEditor.Text = "a = 3";
            box.OkayCommand.Execute(null);
            // Okay keeps the edit, and the design's generated content includes it.
            Assert.Contains("a = 3", item.ContentCode);
        }

        [Fact]
        public void NewDesignNeedsAUniqueName()
        {
            ScriptDesign script = new ScriptDesign { Name = "Taken" };
            var typed = new Queue<string>(new[] { "Taken", "Fresh" });
            bool named = false;
            // The first name typed collides with an existing one and is refused with a message,
            // which is answered with OK. The second name is accepted.
            List<string> seen = Answering(() => named = DesignManagerModel.RenameDesign(new[] { "Taken" }, ref script), f =>
            {
                if (f is InputBoxDlg)
                {
                    Field<TextBox>(f, "txtInput").Text = typed.Dequeue();
                    Click(f, "OK");
                }
                else
                    Click(f, "OK");
            });
            Assert.True(named);
            Assert.Equal("Fresh", script.Name);
            Assert.Single(script.Stages);
            // Three forms were seen: the two name prompts and the refusal between them.
            Assert.Equal(3, seen.Count);

            // Cancelling the name leaves the design unnamed.
            script = null;
            // With the prompt cancelled, RenameDesign returns false.
            Answering(() => named = DesignManagerModel.RenameDesign(new string[0], ref script), f => Click(f, "Cancel"));
            Assert.False(named);
        }
    }
}

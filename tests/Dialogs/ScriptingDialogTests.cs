using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using JalleRio;
using JalleRio.Scripting.Base;
using JalleRio.Scripting.Design;
using JalleRio.Scripting.Engines;
using JalleRio.Scripting.Stats;
using Xunit;
using static Tests.Dialogs.ScriptingUi;

namespace Tests.Dialogs
{
    /// <summary>
    /// Scripting: the Python code editor and its code box, the debugger and its variable tree, the
    /// script error dialog, the custom statistics list and the design compare.
    /// </summary>
    [Collection("ds scripting")]
    public class ScriptingDialogTests
    {
        readonly ScriptingSession session;

        public ScriptingDialogTests(ScriptingSession session)
        {
            this.session = session;
            JalleRio.Main.SetMain(session.Main);
        }

        [Fact]
        public void CodeEditorGivesBackTheEditedCodeAndSavesOnCtrlS()
        {
            using (var editor = new CodeEditor(CodeEditor.EditorType.StatSPC, false))
            {
                int saves = 0;
                editor.SaveDesign_Click = () => saves++;
                editor.Code = "x = 1\ny = 2";
                List<string> seen = Answering(() =>
                {
                    editor.Shown += (s, e) =>
                    {
                        RichTextBox box = Field<RichTextBox>(Field<CodeBox>(editor, "codeBox"), "editor");
                        box.Select(0, box.TextLength);
                        var msg = new Message();
                        Raise(editor, "ProcessCmdKey", msg, Keys.D3 | Keys.Shift | Keys.Control);
                        Raise(editor, "ProcessCmdKey", msg, Keys.S | Keys.Control);
                        Field<Button>(editor, "okBtn").PerformClick();
                    };
                    Assert.Equal(DialogResult.OK, editor.ShowDialog());
                }, f => f.Close());
                Assert.Empty(seen);
                Assert.Equal("#x = 1\n#y = 2", editor.Code);
                Assert.Equal(1, saves);
            }
        }

        [Fact]
        public void CodeBoxCompletesMembersAndTogglesBreakPoints()
        {
            using (var host = new Form())
            {
                var box = new CodeBox { Dock = DockStyle.Fill, ShowBreakPoints = true };
                host.Controls.Add(box);
                box.InitCodeCompletion(StatsEngineBase.GetTypes(true), "HC");
                host.Show();
                RichTextBox editor = Field<RichTextBox>(box, "editor");
                ListBox members = Field<ListBox>(box, "completionList");
                Action<string> type = text =>
                {
                    foreach (char c in text)
                    {
                        editor.SelectedText = c.ToString();
                        Raise(editor, "OnKeyPress", new KeyPressEventArgs(c));
                        Application.DoEvents();
                    }
                };
                box.Text = "m = 1\n";
                editor.Select(editor.TextLength, 0);
                type("x = statspc.");
                Assert.True(members.Visible);
                Assert.Contains("getstat", members.Items.Cast<CommandDocumentation>().Select(d => d.Name));
                type("getstatst");
                var msg = new Message();
                Assert.True(box.ManageCommandKey(ref msg, Keys.Enter));
                Assert.False(members.Visible);
                Assert.Equal("m = 1\nx = statspc.getstatstr", box.Text);
                Assert.Null(box.ManageCommandKey(ref msg, Keys.Enter));

                // A click beside a line sets its break point, a second click clears it.
                PictureBox gutter = Field<PictureBox>(box, "gutter");
                int y = editor.GetPositionFromCharIndex(editor.GetFirstCharIndexFromLine(1)).Y + 2;
                Raise(box, "gutter_MouseClick", gutter, new MouseEventArgs(MouseButtons.Left, 1, 5, y, 0));
                Assert.Equal(new[] { 2 }, box.GetAllBreakPoints());
                Raise(box, "gutter_MouseClick", gutter, new MouseEventArgs(MouseButtons.Left, 1, 5, y, 0));
                Assert.Empty(box.GetAllBreakPoints());
            }
        }

        [Fact]
        public void VariableTreeHidesModuleNamesAndOpensLists()
        {
            using (var view = new DebugVariableTree())
            {
                var list = new IronPython.Runtime.PythonList();
                list.append(1);
                list.append("a\tb");
                view.UpdateTree(new Dictionary<string, object> { { "items", list }, { "third", 1.0 / 3 }, { "__name__", "__main__" }, { "statspc", new object() }, { "ok", true } });
                TreeNode root = Field<TreeView>(view, "tree").Nodes[0];
                Assert.Equal(new[] { "items = List", "ok = True", "third = 0.333333333333" }, root.Nodes.Cast<TreeNode>().Select(n => n.Text));
                root.Nodes[0].Expand();
                Assert.Equal(new[] { "[0] = 1", "[1] = \"a\\tb\"" }, root.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text));
            }
        }

        static string[] Variables(DebuggerForm dbg)
        {
            TreeView tree = Field<TreeView>(Field<DebugVariableTree>(dbg, "variableTree"), "tree");
            return tree.Nodes.Count == 0 ? new string[0] : tree.Nodes[0].Nodes.Cast<TreeNode>().Select(n => n.Text).ToArray();
        }

        static int[] Halted(DebuggerForm dbg)
        {
            return Field<Dictionary<int, bool>>(Field<CodeBox>(dbg, "codeBox"), "highlights").Keys.ToArray();
        }

        [Fact]
        public void DebuggerHaltsStepsAndEvaluatesInTheStoppedScript()
        {
            var engine = new StatsEngineDebug(session.Main, true);
            using (var dbg = new DebuggerForm(engine, "a = 1\nb = a + 1\nnewstat = b * 3\n"))
            {
                dbg.SetVariables(StatsEngineBase.GetTypes(true));
                dbg.Show();
                Label status = Field<Label>(dbg, "statusLbl");
                Field<RadioButton>(dbg, "pauseRdo").Checked = true;
                Field<Button>(dbg, "StartBtn").PerformClick();
                Assert.True(PumpUntil(() => status.Text == "Halted by debugger"));
                // The module's call halts on line 1, before it runs; the engine set newstat to None.
                Assert.Equal(new[] { 1 }, Halted(dbg));
                Assert.Equal(new[] { "newstat = None" }, Variables(dbg));
                Field<Button>(dbg, "stepBtn").PerformClick();
                Assert.True(PumpUntil(() => Halted(dbg).SequenceEqual(new[] { 2 })));
                Assert.Equal(new[] { "a = 1", "newstat = None" }, Variables(dbg));

                Field<RadioButton>(dbg, "continueRdo").Checked = true;
                Field<Button>(dbg, "stepBtn").PerformClick();
                Assert.True(PumpUntil(() => status.Text == "Stopped"));
                Assert.Equal(new[] { "a = 1", "b = 2", "newstat = 6" }, Variables(dbg));

                TextBox evalBox = Field<TextBox>(dbg, "evalBox");
                evalBox.Text = "newstat = newstat + 1";
                Field<Button>(dbg, "evalBtn").PerformClick();
                Assert.Equal("", evalBox.Text);
                Assert.Contains("newstat = 7", Variables(dbg));

                // An error is shown with its line and leaves the variables of the failing line.
                Assert.True(PumpUntil(() => !Field<System.Threading.Thread>(dbg, "EngThread").IsAlive));
                dbg.Code = "x = 1\ny = x / 0\nz = 2\n";
                Field<Button>(dbg, "StartBtn").PerformClick();
                Assert.True(PumpUntil(() => status.Text == "Stopped" && Field<Button>(dbg, "StartBtn").Enabled));
                Assert.StartsWith("An error occured on line 2: ", Field<RichTextBox>(dbg, "outputBox").Text);
                Assert.Equal(new[] { "newstat = None", "x = 1" }, Variables(dbg));
                Field<Button>(dbg, "closeBtn").PerformClick();
                Assert.True(dbg.IsDisposed || !dbg.Visible);
            }
        }

        [Fact]
        public void ScriptErrorDialogShowsTheDetailOnlyOnRequest()
        {
            using (var dlg = new ScriptErrorDialog("Line 3: name 'q' is not defined", "Traceback:\n  line 3"))
            {
                dlg.Show();
                TextBox detail = Field<TextBox>(dlg, "detailBox");
                int collapsed = dlg.Height;
                Assert.Equal("Line 3: name 'q' is not defined", Field<Label>(dlg, "errorLabel").Text);
                Assert.False(detail.Visible);
                Field<Button>(dlg, "detailBtn").PerformClick();
                Assert.True(detail.Visible);
                Assert.Equal(collapsed + detail.Height, dlg.Height);
                Assert.Equal("Traceback:\n  line 3", detail.Text);
                Field<Button>(dlg, "detailBtn").PerformClick();
                Assert.Equal(collapsed, dlg.Height);
                Field<Button>(dlg, "okBtn").PerformClick();
                Assert.False(dlg.Visible);
            }
        }

        [Fact]
        public void CustomStatsListAddsAStatThroughItsEditorAndDeletesOne()
        {
            var old = CustomStat.NewCustomStat(true, CustomStat.StartIndex);
            old.Label = "Old";
            CustomStat.Writer.Write(session.Main.ado, session.Main.sys, "SPC MANAGER", old);
            using (var list = new CustStatsList(true))
            {
                list.Show();
                ListView stats = Field<ListView>(list, "statList");
                Assert.Equal(new[] { "1000 Old" }, stats.Items.Cast<ListViewItem>().Select(x => x.Text + " " + x.SubItems[1].Text));
                List<string> seen = Answering(() => Field<Button>(list, "newBtn").PerformClick(), f =>
                {
                    if (f is StatsEditor)
                    {
                        Field<TextBox>(f, "labelBox").Text = "Twice mean";
                        Field<CodeBox>(f, "codeBox").Text = "newstat = statspc.getstat(1) * 2";
                        Field<Button>(f, "testBtn").PerformClick();
                        Field<Button>(f, "saveBtn").PerformClick();
                    }
                    else
                        Click(f, "OK");
                });

                // The test run uses generated sample statistics.
                Assert.Contains(": Result: ", seen[1]);
                Assert.Equal("1001", stats.SelectedItems[0].Text);

                stats.Items[0].Selected = true;
                seen = Answering(() => Field<Button>(list, "deleteBtn").PerformClick(), f => Click(f, "Yes"));
                Assert.Contains("Old", seen.Single());
                Assert.Equal(new[] { "1001" }, stats.Items.Cast<ListViewItem>().Select(x => x.Text));
            }
            CustomStat stored = CustomStat.Reader.AllStats(session.Main.ado, true).Single();
            Assert.Equal("Twice mean", stored.Label);
            Assert.Equal("newstat = statspc.getstat(1) * 2", stored.CurrentScript.Code);
            Assert.Equal("SPC MANAGER", stored.CurrentScript.LastEditor);
            CustomStat.Writer.Delete(session.Main.ado, stored, null);
        }

        [Fact]
        public void CachedSerialSetupWithoutThePortShowsItsErrorOnTheCallersThread()
        {
            var engine = new RS232EngineCached(session.Main, new Dictionary<string, object>());
            var profile = new JalleRio.Retrieval.RS232DeviceProfile { ProfileName = "Gauge", PortNumber = 9, Message = "" };
            List<string> seen = Answering(() =>
            {
                engine.TryRegister(profile);
                engine.Execute("Gauge", "SHAFT-1", "Shaft", 1, "Data 1", new Dictionary<string, object>());
            }, f => f.Close());
            // The setup ran on a pool thread; its error waits for the reading, as the debug engine shows it.
            Assert.Contains(": Runtime error at line: ", seen.Single());
            Assert.Null(engine.GetResult());
        }

        [Fact]
        public void CachedSerialProfileOnAPortBeingSetUpReadsOnlyAfterTheSetup()
        {
            var engine = new RS232EngineCached(session.Main, new Dictionary<string, object>());
            engine.TryRegister(new JalleRio.Retrieval.RS232DeviceProfile { ProfileName = "Gauge", PortNumber = 9, BaudRate = 4800, Message = "" });
            engine.TryRegister(new JalleRio.Retrieval.RS232DeviceProfile { ProfileName = "Caliper", PortNumber = 9, UseCustomCode = true, CustomCode = "result = serial[9].baudrate" });
            // The second profile on the port is ready no sooner than the first one's setup.
            var regs = Field<System.Collections.IDictionary>(engine, "profileDict");
            bool caliperReady = Field<System.Threading.ManualResetEvent>(regs["Caliper"], "mre").WaitOne(0);
            Assert.True(Field<System.Threading.ManualResetEvent>(regs["Gauge"], "mre").WaitOne(0) || !caliperReady);
            // Its reading then sees the port as that setup left it.
            Answering(() => engine.Execute("Caliper", "SHAFT-1", "Shaft", 1, "Data 1", new Dictionary<string, object>()), f => f.Close());
            Assert.Equal(4800, engine.GetResult());
        }

        [Fact]
        public void CompareWritesBothScriptsForTheCompareTool()
        {
            HSICfg cfg = session.Main.cfg;
            var first = ScriptDesign.DefaultGen2();
            first.Name = "Check A";
            ((CustomCode)first.Stages[0].Actions[0]).Code = "a = 1";
            var second = ScriptDesign.DefaultGen2();
            second.Name = "Check B";
            ((CustomCode)second.Stages[0].Actions[0]).Code = "b = 2";
            ScriptStorage.Store(session.Main.ado, cfg, "SPC MANAGER", first, DesignType.Inspection);
            ScriptStorage.Store(session.Main.ado, cfg, "SPC MANAGER", second, DesignType.Inspection);
            DateTime start = DateTime.Now.AddSeconds(-1);

            List<string> offered = null;
            List<string> seen = Answering(() => ScriptCompareWin.Start(DesignType.Inspection, first), f =>
            {
                if (f is ConfigSpecificListDlg)
                {
                    ListBox scripts = Field<ListBox>(f, "listBox");
                    offered = scripts.Items.Cast<string>().ToList();
                    scripts.SelectedItem = "Check B";
                    Click(f, "OK");
                }
                else
                    Click(f, "OK");
            });
            Assert.Equal(new[] { "Check A", "Check B" }, offered);
            // The compare tool (cmd, by default) is not there: the launch failure is reported.
            Assert.Contains(": Error launching compare: ", seen[1]);
            string[] written = System.IO.Directory.GetFiles(System.IO.Path.GetTempPath(), "Check_?_f?_*.py")
                .Where(x => System.IO.File.GetLastWriteTime(x) >= start).OrderBy(x => x).ToArray();
            Assert.Equal(new[] { "a = 1", "b = 2" }, written.Select(System.IO.File.ReadAllText));
            foreach (string file in written)
                System.IO.File.Delete(file);
            ScriptStorage.Delete(session.Main.ado, cfg, DesignType.Inspection, "Check A");
            ScriptStorage.Delete(session.Main.ado, cfg, DesignType.Inspection, "Check B");
        }
    }
}

/*
 * Drives a script debugger window around an IDebuggable engine. SetDebugger subscribes to the
 * engine's line, call, exception and termination events, which arrive on the engine's thread and
 * are marshalled onto the UI thread with Invoke. While paused, the engine waits on
 * Debugger.ResetEvent, and the form releases it from Traceback, Exception or the Step button.
 * startDebugging resets the UI and either runs Execute directly (engine isThreaded) or on a new
 * EngThread. Termination restores the controls, and the evaluate box runs snippets against the
 * locals cached by the last UpdateTree, keeping a history browsable with Up and Down.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using JalleRio;
namespace JalleRio.Scripting.Base
{
    public partial class DebuggerForm : Form
    {
        /// <summary>
        /// Remembers the requested read-only state, because each run forces codeBox.ReadOnly to
        /// true and Termination restores this value.
        /// </summary>
        private bool isreadonly = false;
        private IDebuggable DebugEng;
        private Thread EngThread;
        /// <summary>
        /// Window class style added in CreateParams to remove the title bar close button.
        /// </summary>
        private const int CP_NOCLOSE_BUTTON = 0x200;                    // for disabling the close button
        /// <summary>
        /// Set only by InlineDebuger: after termination only Close stays enabled, and the close
        /// button is suppressed when the handle is created.
        /// </summary>
        private bool closeOnTerminate = false;
        /// <summary>
        /// Height of layout row style 3, saved by SetupCodeWindow so ShowExecutionLine can restore
        /// it after the row is zeroed.
        /// </summary>
        private float executionLineWidth = 0f;
        /// <summary>
        /// Snapshot of the code box breakpoints, taken in startDebugging; Traceback tests each
        /// traced line against it.
        /// </summary>
        private HashSet<int> BreakpointLookup = null;
        /// <summary>
        /// True once an exception has filled the variable tree, so Termination keeps the error-time
        /// values; cleared by the next Traceback and by each start.
        /// </summary>
        private bool exceptionstackedupdated = false;
        private bool started = false;
        /// <summary>
        /// True means run until a breakpoint; false means halt on every traced line. Follows the
        /// Continue radio button through modeChanged.
        /// </summary>
        private bool continueThread = true;

        /// <summary>
        /// Locals and globals from the last halt, used by evalBtn_Click as the evaluation context
        /// and to refresh the tree afterwards.
        /// </summary>
        private IDictionary<object, object> localscache = null;
        private IDictionary<object, object> globalscache = null;
        //for history of executed evaluations
        private int statementIndex = 0;
        private List<string> executedStatements = new List<string>();

        /// <summary>
        /// Builds a form already in Pause mode with Close disabled and marked as running, but
        /// startDebugging(true) starts no engine execution. The editor is then made read-only.
        /// </summary>
        public static DebuggerForm InlineDebuger(IDebuggable idebuggable, string code)
        {
            var le_debug = new DebuggerForm(idebuggable, code);
            le_debug.closeBtn.Enabled = false;
            le_debug.continueThread = false;
            le_debug.continueRdo.Checked = false;
            le_debug.pauseRdo.Checked = true;
            le_debug.closeOnTerminate = true;
            le_debug.startDebugging(true);
            le_debug.ReadOnly = true;
            return le_debug;
        }

        /// <summary>
        /// Default Constructor, requires calling SetDebugger before use
        /// </summary>
        public DebuggerForm()
        {
            InitializeComponent();
            // Help for this form is looked up by topic id in the help provider's namespace.
            helpProvider.SetHelpNavigator(this, HelpNavigator.TopicId);
            helpProvider.SetHelpKeyword(this, "8502");
            SetupCodeWindow();
        }

        /// <summary>
        /// Constructor also setting debugger and initial code
        /// </summary>
        public DebuggerForm(IDebuggable idebuggable, string code):this()
        {
            SetDebugger(idebuggable, code);

        }
        /// <summary>
        /// Sets the tracing engine and the code to be edited
        /// </summary>
        public void SetDebugger(IDebuggable iDebug, string code)
        {
            DebugEng = iDebug;
            // Line and Call events share Traceback, so a halt can happen on either kind of trace
            // event.
            iDebug.Debugger.Line += new PyDebugger.TraceInfoDel(Traceback);
            iDebug.Debugger.Call += new PyDebugger.TraceInfoDel(Traceback);
            iDebug.Debugger.Exception += new PyDebugger.ExceptionDel(Exception);
            iDebug.Debugger.Termination += new PyDebugger.TerminateDel(Termination);
            codeBox.Text = code;
            outputBox.Text = "";
            // Console output is trimmed and blank pieces dropped; once the box passes 100000
            // characters it is cleared and only the newest line is kept.
            iDebug.Console.Ticker.TextUpdate += ((text) =>
            {
                try
                {
                    // The handler may fire after the form is gone, so the disposed check and the
                    // empty catch keep a late Invoke from escaping into the engine.
                    if (!outputBox.IsDisposed)
                        outputBox.Invoke(new MethodInvoker((() =>
                        {
                            if (!string.IsNullOrEmpty(text.Trim()))
                            {
                                outputBox.AppendText(text.Trim() + "\r\n");
                                if (outputBox.TextLength > 100000)
                                {
                                    outputBox.Clear();
                                    outputBox.AppendText(text.Trim() + "\r\n");
                                }
                                outputBox.SelectionStart = outputBox.TextLength;
                                outputBox.ScrollToCaret();
                            }
                        })));
                }
                catch (Exception)
                {
                }

            });
        }
        /// <summary>
        /// Updates the autocomplete list with the following variable as object instances with the prefix object
        /// </summary>
        /// <param name="variables"></param>
        public void SetVariables(List<Tuple<string, Type>> variables)
        {
            // The variables are passed to code completion with the prefix "HC".
            codeBox.InitCodeCompletion(variables, "HC");
        }
        /// <summary>
        /// Tells if the editor is readonly (display only)
        /// </summary>
        public bool ReadOnly { set { isreadonly = codeBox.ReadOnly = value; } get { return isreadonly; } }
        /// <summary>
        /// Sets or Gets the code text
        /// </summary>
        public string Code { set { codeBox.Text = value; } get { return codeBox.Text; } }

        /// <summary>
        /// Runs on EngThread unless the engine isThreaded, so the code text is read through Invoke
        /// when the code box belongs to another thread.
        /// </summary>
        private void Execute()
        {
            // Tracing is enabled before execution so the first line already raises Traceback.
            DebugEng.EnableTracing();
            string txt;
            if (codeBox.InvokeRequired)
            {
                txt = (string)Invoke(new Func<string>(() =>
                {
                    return codeBox.Text;
                }));
            }
            else
                txt = codeBox.Text;

            DebugEng.Execute(txt);

        }
        /// <summary>
        /// Puts the form into its idle state: row 3 hidden with its height saved, breakpoints
        /// shown, Step disabled and the evaluate panel collapsed.
        /// </summary>
        private void SetupCodeWindow()
        {
            statusLbl.Text = "Stopped";
            executionLineWidth = layoutTable.RowStyles[3].Height;
            layoutTable.RowStyles[3].Height = 0;
            codeBox.ShowBreakPoints = true;
            statusLbl.Text = "Stopped";
            continueRdo.Checked = continueThread;
            stepBtn.Enabled = false;
            ShowEval = false;
        }
        private void HideExecutionLine()
        {
            layoutTable.RowStyles[3].Height = 0;
        }
        private void ShowExecutionLine()
        {
            layoutTable.RowStyles[3].Height = executionLineWidth;
        }

        private void outputBox_TextChanged(object sender, EventArgs e)
        {
            outputBox.SelectionStart = outputBox.TextLength;
            outputBox.ScrollToCaret();
        }
        /// <summary>
        /// Marshalled to the UI thread; in every case it returns the controls to their stopped
        /// state and closes engine popups.
        /// </summary>
        private void Termination(IDictionary<object, object> locals, IDictionary<object, object> globals)
        {
            MethodInvoker action = new MethodInvoker(() =>
            {
                // An earlier exception has already shown its variables, so the tree is not
                // overwritten with the final state.
                if (!exceptionstackedupdated) UpdateTree(locals, globals);
                statusLbl.Text = "Stopped";
                started = false;
                StartBtn.Enabled = true;
                ShowEval = true;
                codeBox.ReadOnly = isreadonly;
                stepBtn.Enabled = false;
                executionModeGrp.Enabled = true;
                DebugEng.ClosePopups();
                BringToFront();
                Focus();
                if (closeOnTerminate)
                {
                    StartBtn.Enabled = false;
                    executionModeGrp.Enabled = false;
                    closeBtn.Enabled = true;
                }

            });
            if (InvokeRequired)
                Invoke(action);
            else action();

        }
        /// <summary>
        /// If the line is a breakpoint or Pause mode is on, the engine stays blocked and the UI
        /// shows the line and variables; otherwise ResetEvent is set at once so execution goes on
        /// without a visible stop.
        /// </summary>
        private void Traceback(int lineNum, IDictionary<object, object> locals, IDictionary<object, object> globals, bool isGlobalFrame)
        {
            MethodInvoker action = new MethodInvoker(() =>
            {
                exceptionstackedupdated = false;
                if (BreakpointLookup.Contains(lineNum) || !continueThread)
                {
                    ShowEval = true;
                    executionModeGrp.Enabled = true;
                    stepBtn.Enabled = true;
                    statusLbl.Text = "Halted by debugger";
                    codeBox.HighlightLine(lineNum, false);
                    UpdateTree(locals, globals);
                    BringToFront();
                    Focus();
                }
                else DebugEng.Debugger.ResetEvent.Set();
            });
            if (InvokeRequired)
                try
                {
                    Invoke(action);
                }
                catch (Exception) { }
            else action();

        }
        /// <summary>
        /// Reported lines containing misc.restart() or misc.stop() are not treated as errors: stop
        /// runs Termination and restart does nothing here.
        /// </summary>
        private void Exception(int lineNum, IDictionary<object, object> locals, IDictionary<object, object> globals, string message, bool isSyntaxError)
        {
            MethodInvoker action = new MethodInvoker(() =>
            {
                string line = codeBox.GetLineText(lineNum);
                if (!line.Contains("misc.restart()") && !line.Contains("misc.stop()"))
                {// display the errror and restart debugging if not a stop command
                    // Only the first error of a run updates the tree, highlights the line in error
                    // style and logs the message; the engine is released each time regardless.
                    if (!exceptionstackedupdated)
                    {
                        UpdateTree(locals, globals);
                        exceptionstackedupdated = true;
                        codeBox.HighlightLine(lineNum, true);
                        if (!string.IsNullOrEmpty(message)) { statusLbl.Text = "An error occured: " + message; outputBox.AppendText("An error occured on line " + lineNum + ": " + message + "\r\n"); outputBox.SelectionStart = outputBox.TextLength; outputBox.ScrollToCaret(); }
                    }
                    DebugEng.Debugger.ResetEvent.Set();
                    BringToFront();
                    Focus();
                }
                else if (line.Contains("misc.stop()"))
                    Termination(locals, globals);

            });
            if (InvokeRequired && !IsDisposed)
                Invoke(action);
            else action();

        }

        /// <summary>
        /// A threaded engine is asked to abort itself; otherwise the thread made by startDebugging,
        /// if any, is aborted.
        /// </summary>
        private void StopThread()
        {
            if (DebugEng.isThreaded)
                DebugEng.Abort();
            else
                if (EngThread != null)
                EngThread.Abort();
        }

        private void StartBtn_Click(object sender, EventArgs e)
        {
            startDebugging(false);
        }

        private void DebuggerForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Detaches the event listeners on close so the engine no longer calls into this form.
            DebugEng.Debugger.ClearListeners();
        }

        /// <summary>
        /// With uiOnly true only the controls switch to the running state and no engine code is
        /// run. The breakpoint snapshot is refreshed on each call, even when a run is already
        /// active.
        /// </summary>
        private void startDebugging(bool uiOnly)
        {
            BreakpointLookup = new HashSet<int>(codeBox.GetAllBreakPoints());
            if (!started)
            {
                ShowEval = false;
                codeBox.ClearHighlights();
                variableTree.ClearTree();
                codeBox.ReadOnly = true;
                outputBox.Text = "";

                StartBtn.Enabled = false;
                if (!uiOnly)
                {
                    DebugEng.Reset();
                    if (DebugEng.isThreaded)
                        Execute();
                    else
                    {
                        EngThread = new Thread(new ThreadStart(Execute));
                        EngThread.Start();
                    }
                }
                statusLbl.Text = "Running";
                started = true;
                stepBtn.Enabled = true;
                exceptionstackedupdated = false;
                // In Continue mode Step and the mode switch are locked until a halt re-enables
                // them in Traceback.
                if (continueThread)
                {
                    stepBtn.Enabled = false;
                    executionModeGrp.Enabled = false;
                }
            }
        }
        /// <summary>
        /// Merges both scopes by the string form of each key; a local hides a global of the same
        /// name, and null globals count as empty.
        /// </summary>
        private void UpdateTree(IDictionary<object, object> locals, IDictionary<object, object> globals)
        {
            Dictionary<string, object> variables = new Dictionary<string, object>();
            localscache = locals;
            globalscache = globals;
            locals.ToList().ForEach(x => variables.Add(x.Key.ToString(), x.Value));
            if (globals == null) globals = new Dictionary<object, object>();
            globals.Where(x => !variables.ContainsKey(x.Key.ToString())).ToList().ForEach(x => variables.Add(x.Key.ToString(), x.Value));
            variableTree.UpdateTree(variables);
        }

        private void closeBtn_Click(object sender, EventArgs e)
        {
            this.StopThread();
            Close();
        }

        /// <summary>
        /// Releases the blocked engine. In Pause mode it halts again on the next line; in Continue
        /// mode the UI first switches back to running until the next breakpoint.
        /// </summary>
        private void stepBtn_Click(object sender, EventArgs e)
        {

            if (continueThread)
            {
                statusLbl.Text = "Running";
                stepBtn.Enabled = false;
                ShowEval = false;
                executionModeGrp.Enabled = false;
            }
            codeBox.ClearHighlights();
            DebugEng.Debugger.ResetEvent.Set();
        }

        private void modeChanged(object sender, EventArgs e)
        {
            continueThread = continueRdo.Checked;

        }

        /// <summary>
        /// The code box handles command keys first; a null result means it declined them and normal
        /// form processing runs.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            var ret = codeBox.ManageCommandKey(ref msg, keyData);
            if (ret != null)
                return ret.Value;
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Rejects the stop and restart commands, shows the first syntax error if compilation
        /// fails, then evaluates against the cached locals.
        /// </summary>
        private void evalBtn_Click(object sender, EventArgs e)
        {
            string err = null;
            List<CompileError> errors;
            string txt = evalBox.Text;
            if (!string.IsNullOrEmpty(txt))
            {
                if (txt.Contains("misc.stop()") || txt.Contains("misc.restart()"))
                {
                    DRANERELMsg.Show("The misc.stop() and misc.restart() commands cannot be used with evaluate.");
                    return;
                }
                if (!PyCompiler.ValidCode(txt, out errors) && errors.Count > 0)
                {
                    var strb = "The first syntax error encountered was: \r\n";
                    strb += "\"" + errors[0].Message + "\" at line " + errors[0].Line + " and column " + errors[0].Column + " \r\n";
                    DRANERELMsg.Show(strb);
                    return;
                }
                else if (!DebugEng.ContextEval(txt, true, localscache, out err))
                {
                    DRANERELMsg.Show("An error occurred: " + err);
                }
                else
                {
                    // Statements starting with print are not expected to change variables, so the
                    // tree is refreshed only for other statements and only when both caches exist.
                    if (!txt.StartsWith("print") && localscache != null && globalscache != null)
                    {
                        if (localscache != null && globalscache != null)
                            UpdateTree(localscache, globalscache);
                        else variableTree.ClearTree();
                    }
                    // History holds each statement once; the index moves one past the end so Up
                    // first shows the newest entry.
                    if (!executedStatements.Contains(evalBox.Text)) executedStatements.Add(evalBox.Text);
                    statementIndex = executedStatements.Count;

                    evalBox.Text = "";
                }
            }
        }

        private void evalBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Return)
            {
                evalBtn_Click(sender, e);
                return;
            }
            // With history ["a","b"] and index 2, Up gives 1 ("b"), then 0 ("a"), and further Up
            // presses stay at 0.
            if (e.KeyCode == Keys.Up)//capture previous statements
            {
                if (statementIndex > 0) statementIndex--;
                if (executedStatements.Count > 0)
                {
                    evalBox.Text = executedStatements[statementIndex];
                    evalBox.SelectionStart = evalBox.Text.Length;
                }
                e.Handled = true;
            }
            else
            if (e.KeyCode == Keys.Down)
            {
                if (statementIndex < executedStatements.Count - 1)
                {
                    statementIndex++;
                    evalBox.Text = executedStatements[statementIndex];
                    evalBox.SelectionStart = evalBox.Text.Length;
                }
                else
                {
                    if (statementIndex < executedStatements.Count) statementIndex++;
                    evalBox.Text = "";
                }
                e.Handled = true;
            }
        }

        /// <summary>
        /// Shows or hides the evaluate panel by collapsing the lower pane of leftSplitter.
        /// </summary>
        private bool ShowEval
        {
            get { return !leftSplitter.Panel2Collapsed; }
            set { leftSplitter.Panel2Collapsed = !value; }
        }

        // enables and disables the close button based on state
        protected override CreateParams CreateParams
        {
            // Read when the window handle is created, so closeOnTerminate takes effect only if it
            // is already set at that moment.
            get
            {
                CreateParams ret = base.CreateParams;
                if (closeOnTerminate) ret.ClassStyle = ret.ClassStyle | CP_NOCLOSE_BUTTON;
                return ret;
            }
        }
    }
}

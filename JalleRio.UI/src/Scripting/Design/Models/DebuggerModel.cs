using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using JalleRio.Scripting.Base;
using NLog;

namespace JalleRio.Scripting.Design.Models
{
    /// <summary>
    /// Wraps an IDebuggable engine for one editor: tracks breakpoints, the current line, console
    /// text, variables and errors, and raises a plain event for each change. Trace callbacks come
    /// from the engine's thread, so handlers of these events may run off the UI thread.
    /// </summary>
    public class DebuggerModel : INotifyPropertyChanged
    {
        #region Debugger Events

        public delegate void DebuggerMessageHandler(string message);
        
        public delegate void DebuggerPropertyChangedHandler();

        public delegate void DebuggerStatusChangedHandler(DebuggerStatus oldStatus, DebuggerStatus newStatus);
        #endregion

        // Enumerates debugger statuses
        public enum DebuggerStatus
        {
            Stopped,
            Paused,
            Running
        }


        /// <summary>
        /// May be null; Start, Stop, Step and TryResume dereference it without a check, so an
        /// engine must be set before they are called.
        /// </summary>
        private IDebuggable engine;

        private ObservableCollection<int> _breakpoints = new ObservableCollection<int>();
        private bool exceptionEncountered = false;
        private int? _currentLine;
        private string _errorMsg = null;
        private DebuggerStatus _status = DebuggerStatus.Stopped;
        private string _consoleOutput = "";
        private Dictionary<string, Object> _variables = new Dictionary<string, Object>();


        // Hold onto the thread running the engine
        // When a thread is running, we must poll it to see if the debug event thrown
        // was the debuggee finishing running
        private Thread _engThread;

        // Cache local variables from last debuggee context
        private IDictionary<Object, Object> _localsCache;
        /// <summary>
        /// Remembered from the last paused frame so that InterruptExecute evaluates in the same
        /// scope; it defaults to global until a trace callback says otherwise.
        /// </summary>
        bool _isGlobalFrame = true;

        private static NLog.Logger log = NLog.LogManager.GetLogger("python-editor");

        /// <summary>
        /// Event for the debugger status
        /// </summary>
        public event DebuggerStatusChangedHandler StatusChanged;

        /// <summary>
        /// Event for the debugger variables changing
        /// </summary>
        public event DebuggerPropertyChangedHandler VariablesChanged;

        /// <summary>
        /// Event for the debugger console output
        /// </summary>
        public event DebuggerPropertyChangedHandler ConsoleOutputChanged;

        /// <summary>
        /// Event for debugger line number indicator
        /// </summary>
        public event DebuggerPropertyChangedHandler CurrentLineChanged;

        /// <summary>
        /// Event for debugger breakpoints changing
        /// </summary>
        public event DebuggerPropertyChangedHandler BreakpointsChanged;

        /// <summary>
        /// When the error message is changed
        /// </summary>
        public event DebuggerPropertyChangedHandler ErrorMessageChanged;

        public event DebuggerMessageHandler DebuggerMessage;

        public DebuggerModel(IDebuggable engine)
        {
            // SetEngine checks Status, which is still Stopped at this point, so the constructor
            // never throws for that reason.
            SetEngine(engine);
            ResetBetweenRuns = true;
        }

        /// <summary>
        /// Sets the debugger engine
        /// </summary>
        /// <param name="engine">The new engine to be debugged on start</param>
        public void SetEngine(IDebuggable engine)
        {
            // Changing the engine mid-run would leave the running script signalling a model that
            // no longer listens to it.
            if (Status != DebuggerStatus.Stopped)
                throw new InvalidOperationException("You cannot switch the debugger engine while a script is running.");

            this.engine = engine;
            if (engine != null)
            {
                // Handlers are added with +=, so calling SetEngine twice with the same engine
                // subscribes twice, and every line and every console chunk is then handled twice.
                RegisterTracing();
                RegisterConsole();
            }
        }

        #region Event Functons

        /// <summary>
        /// Registers the console for debugging use
        /// </summary>
        private void RegisterConsole()
        {
            engine.Console.Ticker.TextUpdate += (text) =>
            {
                if (!string.IsNullOrEmpty(text))
                {
                    // Once the text passes 100000 characters it is wiped before the new chunk is
                    // appended, so after a reset the console holds only the latest output. A
                    // script printing in a tight loop therefore cannot grow the string without
                    // bound.
                    if (ConsoleOutput.Length > 100000) // To prevent potentially endless loops from hanging
                    {
                        clearConsole();
                    }

                    // The ConsoleOutput setter already raises ConsoleOutputChanged, so listeners
                    // receive that event twice for each chunk.
                    ConsoleOutput += text;
                    ConsoleOutputChanged?.Invoke();
                }

            };

        }

        /// <summary>
        /// Clears the console
        /// </summary>
        private void clearConsole()
        {
            ConsoleOutput = "";
        }

        /// <summary>
        /// Clears the variables
        /// </summary>
        private void clearVariableCache()
        {
            Variables = new Dictionary<string, object>();
        }

        /// <summary>
        /// Registers debug events for the engine
        /// </summary>
        private void RegisterTracing()
        {
            engine.EnableTracing();
            engine.Debugger.Line += Traceback;
            engine.Debugger.Call += Traceback;
            engine.Debugger.Exception += Exception;
            engine.Debugger.Termination += Termination;
        }

        /// <summary>
        /// Assuming the dranerel python wrapper returns the executable line number from calltraceback
        /// </summary>
        /// <param name="lineNum"></param>
        private void Traceback(int lineNum, IDictionary<object, object> locals, IDictionary<object, object> globals, bool isGlobalFrame)
        {
            // If not curretly debugging and not encountering a breakpoint, let thread continue
            exceptionEncountered = false;
            // The engine thread waits on ResetEvent after each line or call. Setting it here lets
            // the script go on. Leaving it unset, as the pause branch below does, keeps the script
            // blocked until Step or TryResume sets it.
            if (!DebuggingBreakpoints.Contains(lineNum) && !PauseRequested)
            {
                // The check avoids raising StatusChanged and writing a log line on every executed
                // line while the script is already running.
                if (Status != DebuggerStatus.Running)
                {
                    Status = DebuggerStatus.Running;
                }

                engine.Debugger.ResetEvent.Set();
                return;
            }
            else
            {
                log.Info($"Debugger paused at line {lineNum}");
                // PauseRequested stays true after this. Step relies on that so that the very next
                // traced line pauses again, which gives single-stepping.
                Status = DebuggerStatus.Paused;
                CurrentLine = lineNum;
                ErrorMessage = null;

                UpdateVariables(locals, globals, isGlobalFrame);
            }
        }


        /// <summary>
        /// On debugger exception
        /// </summary>
        /// <param name="lineNum"></param>
        /// <param name="locals"></param>
        /// <param name="globals"></param>
        /// <param name="message"></param>
        /// <param name="isSyntaxError"></param>
        private void Exception(int lineNum, IDictionary<object, object> locals, IDictionary<object, object> globals, string message, bool isSyntaxError)
        {

            // By default, we don't throw "thread is being aborted" errors to the console
            if (message == "Thread was being aborted.")
            {
                UpdateVariables(locals, globals);
                engine.Debugger.ResetEvent.Set();
            }
            else
            {
                // Otherwise, we keep paused while an exception is being shown
                log.Warn($"Debugger script error at line {lineNum } with message'{message}'");
                // Only the first error of a run is recorded, and only if its line is not one of
                // the stop or close calls. The engine is released in every case, so the script can
                // finish and Termination can run.
                if (!exceptionEncountered && !isInvisibleError(lineNum))
                {
                    UpdateVariables(locals, globals);
                    exceptionEncountered = true;
                    CurrentLine = lineNum;
                    ErrorMessage = message;
                }
                engine.Debugger.ResetEvent.Set();
            }
        }

        /// <summary>
        /// Some error messages need to be shown and then continue so that the code can finish running.
        /// </summary>
        /// <param name="lineNum">line number of the error</param>
        /// <returns></returns>
        private bool isInvisibleError(int lineNum)
        {
            try
            {
                // Splits on CR after folding CRLF, so both Windows and old Mac line endings count
                // as one line each. An LF-only text stays a single entry, and then every line
                // number above 1 fails the lookup.
                string[] a = Code.Replace("\r\n", "\r").Split('\r');
                // lineNum is 1-based. An index that is out of range, or a null Code, throws, is
                // swallowed below, and the method returns false, so the error is shown.
                string b = a[lineNum - 1].Trim(); //line number syntax error, adjust for off-by-one line referencing
                if (b.Contains("misc.stop()"))
                {
                    return true;
                }

                if (b.Contains("misc.restart()"))
                {
                    return true;
                }

                if (b.Contains("inspect.shutdown()"))
                {
                    return true;
                }
                if (b.Contains("dashboard.close()"))
                {
                    return true;
                }
            }
            catch
            { }

            return false;
        }


        /// <summary>
        /// On code termination
        /// </summary>
        /// <param name="locals"></param>
        /// <param name="globals"></param>
        private void Termination(IDictionary<object, object> locals, IDictionary<object, object> globals)
        {
            log.Info("Debugger script finished");

            // If a previous exception was encountered, pause at the new code prompt
            if (exceptionEncountered)
            {
                PauseRequested = true;
                Status = DebuggerStatus.Paused;
            }
            else
            {
                Status = DebuggerStatus.Stopped;
                // Passing true marks the final snapshot as global, so an InterruptExecute that
                // follows evaluates at module scope.
                UpdateVariables(locals, globals, true);
                ErrorMessage = null;
            }
            engine.ClosePopups();
        }


        /// <summary>
        /// Iterate through all out the variables that are defined for a context and adds to 
        /// the variable
        /// </summary>
        /// <param name="locals"></param>
        /// <param name="globals"></param>
        private void UpdateVariables(IDictionary<object, object> locals, IDictionary<object, object> globals, bool? isGlobalFrame = null)
        {
            _localsCache = locals;

            if (isGlobalFrame != null)
                _isGlobalFrame = (bool)isGlobalFrame;

            // Locals come first, so First() in each name group keeps the local value when a name
            // exists in both scopes. For example, locals {x:1} and globals {x:2, y:3} give {x:1,
            // y:3}. Except compares whole key-value pairs, so the GroupBy is what actually removes
            // the duplicate names.
            var combinedVariables = (globals != null) ?
                // Remove key-value pairs in globals that are also in locals
                locals.Concat(globals.Except(locals))
                // Group by variable name key (string), so locals and globals overwrite one another
                // Take first in group to get only one (local preferred)
                .GroupBy(x => x.Key).Select(x => x.First()) :
                // If no globals, simply use locals
                locals;

            // Convert to dictionary for output
            Variables = combinedVariables
                .ToDictionary(x => x.Key.ToString(), y => y.Value);
        }

        #endregion

        /// <summary>
        /// Accessor for the console output
        /// </summary>
        public string ConsoleOutput
        {
            get
            {
                return _consoleOutput;
            }

            set
            {
                _consoleOutput = value;
                ConsoleOutputChanged?.Invoke();
                OnPropertyChanged("ConsoleOutput");
            }
        }

        /// <summary>
        /// Accessor for the current line
        /// </summary>
        public int? CurrentLine
        {
            get
            {
                return _currentLine;
            }

            set
            {
                _currentLine = value;
                CurrentLineChanged?.Invoke();
            }
        }

        /// <summary>
        /// Accessor for the breakpoints
        /// </summary>
        public ObservableCollection<int> DebuggingBreakpoints
        {
            get
            {
                return _breakpoints;
            }

            set
            {
                _breakpoints = value;
                BreakpointsChanged?.Invoke();
            }
        }

        /// <summary>
        /// Returns all debugger variables and their corresponding values
        /// </summary>
        public Dictionary<string, Object> Variables
        {
            get
            {
                return _variables;
            }

            private set
            {
                _variables = value;
                VariablesChanged?.Invoke();
            }
        }

        /// <summary>
        /// Tells the debugger to pause on the current execution anchor
        /// </summary>
        public bool PauseRequested { get; set; }

        /// <summary>
        /// Defines whether to reset variables between debugger starts
        /// </summary>
        public bool ResetBetweenRuns { get; set; }

        /// <summary>
        /// Returns the debugger status
        /// </summary>
        public DebuggerStatus Status
        {
            get
            {
                return _status;
            }
            private set
            {
                // CurrentLine is cleared even when Status is already Stopped, so repeated stops
                // still remove the line marker.
                if (value == DebuggerStatus.Stopped)
                    CurrentLine = null;

                // Listeners are notified only on a real transition, never when the same value is
                // assigned again.
                if (value == _status)
                    return;

                log.Info($"Debugger status changed from {_status} to {value}");

                var oldVal = _status;
                _status = value;
                StatusChanged?.Invoke(oldVal, _status);
            }
        }

        /// <summary>
        /// Starts running the code specified in the debugger
        /// </summary>
        public void Start()
        {
            if (Status == DebuggerStatus.Running || Status == DebuggerStatus.Paused)
                throw new InvalidOperationException("Debugger is already started.");

            StopRequested = false;
            CurrentLine = null;
            clearConsole();
            clearVariableCache();
            exceptionEncountered = false;
            ErrorMessage = null;
            // Set before the run starts, so a pause, an error or the end it reports is not
            // overwritten.
            Status = DebuggerStatus.Running;

            // If the engine wants to be run threaded
            // e.g. PythonRevo remote
            if (engine.isThreaded)
            {
                // A threaded engine manages its own thread, so Execute is expected to return
                // without blocking this caller.
                engine.Execute(Code, ResetBetweenRuns);
            }
            // Else, make a new thread and start
            // e.g. Python
            else
            { 
                _engThread = new Thread(new ThreadStart(() => 
                { 
                    engine.Execute(Code, ResetBetweenRuns);
                }));
                _engThread.Start();
            }
        }

        /// <summary>
        /// Stops the currently running code
        /// </summary>
        public void Stop()
        {
            if (Status == DebuggerStatus.Stopped)
                return;

            // After an error the script has already been released to finish on its own, so only
            // the status is reset and nothing is aborted.
            if (exceptionEncountered && Status == DebuggerStatus.Paused)
            {
                Status = DebuggerStatus.Stopped;
                return;
            }
            // Status is set to Stopped before the abort, so any callback the abort triggers finds
            // the model already stopped. The aborted thread raises "Thread was being aborted.",
            // which Exception filters out.
            StopRequested = true;
            Status = DebuggerStatus.Stopped;

            // If the engine is a threaded engine, we can simply stop it
            if (engine.isThreaded)
            {
                engine.Abort();
            }
            // Else the engine thread will be created local to this class, so we abort that
            else if (_engThread != null)
                _engThread.Abort();
        }


        /// <summary>
        /// Retrieves wether a request to stop the code has 
        /// been recieved
        /// </summary>
        public bool StopRequested
        {
            get;
            private set;
        }

        /// <summary>
        /// Continues running the code until the next breakpoint or error
        /// </summary>
        public void Step()
        {
            //if an exception was encountered, pressing step should not work
            if (exceptionEncountered)
            {
                // A run that hit an error cannot be stepped or resumed; pressing Step or Play just
                // ends the debug session in the view.
                Status = DebuggerStatus.Stopped;
                return;
            }
            if (Status == DebuggerStatus.Paused)
            {
                PauseRequested = true;
                Status = DebuggerStatus.Running;
                engine.Debugger.ResetEvent.Set();
            }
        }

        /// <summary>
        /// Continues running the code, ignoring any pauses
        /// </summary>
        public void TryResume()
        {
            //if an exception was encountered, pressing play should not work
            if (exceptionEncountered)
            {
                Status = DebuggerStatus.Stopped;
                return;
            }
            
            CurrentLine = null;
            PauseRequested = false;
            Status = DebuggerStatus.Running;
            engine.Debugger.ResetEvent.Set();
        }

        /// <summary>
        /// Returns the code to debug
        /// </summary>
        public string Code
        {
            get
            {
                return _code;
            }
            
            set
            {
                if (Status != DebuggerStatus.Stopped)
                    throw new InvalidOperationException("Cannot change code while engine is running.");

                this._code = value;
            }
        }
        private string _code;

        /// <summary>
        /// Executes additional code, calling ITYPE for the current live context.
        /// This is distinct from simple `Execute` because it will not initialize
        /// a new runspace, and instead will evaluate code at the point it is paused at.
        /// <para/>
        /// This should *only* be called during a "pause"
        /// </summary>
        /// <param name="code">Python code to execute on the interrupted stack</param>
        public void InterruptExecute(string code)
        {
            // Evaluating needs a frame that is stopped in the middle of a run. If the engine is
            // running or has ended, no such frame exists.
            if (Status != DebuggerStatus.Paused)
                throw new InvalidOperationException("InteruptExecute cannot be called unless the engine is paused.");

            string errors;
            // Evaluation uses the frame kind and locals captured at the last pause. Those can
            // still refer to an earlier run if no trace callback has arrived since.
            engine.ContextEval(code, _isGlobalFrame, _localsCache, out errors);

            // Because `code` may have changed local variables, we update the Variables values
            // Note: we don't update the `globals` because global variables should never change
            // mid-run
            if (_localsCache != null)
                UpdateVariables(_localsCache, null);

            // Broadcast any errors back out
            if (!string.IsNullOrWhiteSpace(errors))
                DebuggerMessage?.Invoke("An error occurred: " + errors);
        }

        public string ErrorMessage
        {
            get { return _errorMsg; }
            private set
            {
                _errorMsg = value;
                ErrorMessageChanged?.Invoke();
            }
        }

        public bool HasError => !string.IsNullOrEmpty(ErrorMessage);


        private void OnPropertyChanged(string prop)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(prop));
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}

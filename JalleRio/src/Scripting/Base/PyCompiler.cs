/*
 * Provides four pieces for running Python scripts under IronPython. PyConsole is an in-memory text
 * buffer: script output is written into it and new text is read out later. ConsoleTicker polls
 * that buffer every 50 ms and raises TextUpdate with whatever is new. PyCompiler compiles source
 * with a fresh engine and collects only error-level diagnostics into CompiledScript. PyDebugger is
 * installed as an IronPython trace callback; it turns call, line, return and exception events into
 * .NET events, and it blocks the script thread on ResetEvent whenever a matching listener exists.
 */
using System;
using System.Collections.Generic;
using Microsoft.Scripting.Hosting;
using Microsoft.Scripting;
using Microsoft.Scripting.Runtime;
using IronPython.Hosting;

namespace JalleRio.Scripting.Base
{
    /// <summary>
    /// The writer and the reader share one MemoryStream and both move its Position, so every access
    /// goes through lockObj.
    /// </summary>
    public class PyConsole
    {
        private readonly System.IO.StreamReader Reader;
        private readonly System.IO.StreamWriter Writer;
        internal readonly System.IO.Stream Stream = new System.IO.MemoryStream();
        private readonly object lockObj = new object();
        /// <summary>
        /// Byte offset of the first byte not yet returned by ReadAll; it is always between 0 and
        /// Stream.Length.
        /// </summary>
        private long readpos = 0;

        public PyConsole(bool headless)
        {
            Writer = new System.IO.StreamWriter(Stream);
            // AutoFlush makes each Write land in the stream at once, so a ReadAll on another
            // thread sees it without an explicit flush.
            Writer.AutoFlush = true;
            Reader = new System.IO.StreamReader(Stream);

            // In headless mode Ticker stays null, and callers must poll ReadAll themselves.
            if (!headless)
                Ticker = new ConsoleTicker(this);
        }

        public void Clear()
        {
            lock (lockObj)
            {
                // Truncating the stream and rewinding readpos together keeps readpos from pointing
                // past the end.
                Stream.SetLength(0);
                readpos = 0;
            }
        }

        public void Write(string message)
        {
            lock (lockObj)
            {
                Writer.Write(message);
            }
        }

        public string ReadAll()
        {
            lock (lockObj)
            {
                // Returns an empty string when nothing was written since the last read, rather
                // than null.
                if (Stream.Length == readpos)
                    return "";

                // The writer leaves Position at the end, so it is rewound to the unread part
                // before reading; ReadToEnd then leaves it at the end again so later writes still
                // append.
                Stream.Position = readpos;
                string message = Reader.ReadToEnd();
                // The buffer is emptied only after the pending text has been read, so no output is
                // lost; for example, a 120000-byte stream returns its unread tail, then drops to
                // length 0 with readpos 0.
                if (Stream.Length > 100000)
                {
                    Stream.SetLength(0);
                    readpos = 0;
                }
                else
                    readpos = Stream.Length;
                return message;
            }
        }

        public readonly ConsoleTicker Ticker;
    }

    /// <summary>
    /// Polls a PyConsole on a System.Timers.Timer, whose Elapsed handler runs on a thread-pool
    /// thread, so TextUpdate subscribers are called off the creating thread.
    /// </summary>
    public class ConsoleTicker
    {
        private PyConsole console;
        private System.Timers.Timer timer = new System.Timers.Timer();

        internal ConsoleTicker(PyConsole console)
        {
            this.console = console;
            timer.Interval = 50.0; //20 times per second
            // With AutoReset off, the handler restarts the timer itself, so a slow subscriber
            // delays the next tick instead of overlapping it.
            timer.AutoReset = false;

            timer.Elapsed += new System.Timers.ElapsedEventHandler(timer_Elapsed);
            timer.Start();
        }

        private void timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            // Without subscribers, nothing is read, so output stays buffered until someone
            // subscribes.
            if(TextUpdate != null)
            {
                string newText = console.ReadAll();
                if (newText != "")
                    TextUpdate(newText);
            }
            timer.Start();
        }

        public delegate void UpdateTextHandler(string text);
        public event UpdateTextHandler TextUpdate;
    }

    public static class PyCompiler
    {
        /// <summary>
        /// Creates a new engine on every call and compiles the text as a sequence of statements;
        /// diagnostics go to the listener instead of being thrown.
        /// </summary>
        public static CompiledScript CompileCode(string code)
        {
            //create engine
            Microsoft.Scripting.Hosting.ScriptEngine engine = Python.CreateEngine();

            //create script source
            ScriptSource scriptSourceFromString = engine.CreateScriptSourceFromString(code, SourceCodeKind.Statements);

            //compile
            CompiledScript.CompileErrors listener = new CompiledScript.CompileErrors();
            CompiledCode compiled = scriptSourceFromString.Compile(listener);
            return new CompiledScript(compiled, listener);
        }

        /// <summary>
        /// On success errors is null rather than an empty list, so callers must check the return
        /// value before using it.
        /// </summary>
        public static bool ValidCode(string expression, out List<CompileError> errors)
        {
            CompiledScript compile = CompileCode(expression);
            if (compile.hasError)
            {
                errors = compile.Errors;
                return false;
            }
            else
            {
                errors = null;
                return true;
            }
        }
    }

    public class CompiledScript
    {
        internal CompiledScript(CompiledCode compiled, CompileErrors error)
        {
            this.Compiled = compiled;
            this.Errorlistener = error;
        }

        public bool hasError
        {
            get
            {
                // Only Error and FatalError reports are added to this list, so warnings never make
                // hasError true.
                return (Errorlistener.Errors.Count != 0);
            }
        }

        public List<CompileError> Errors
        {
            get
            {
                return this.Errorlistener.Errors;
            }
        }

        internal CompileErrors Errorlistener { get; private set; }
        internal CompiledCode Compiled { get; private set; }

        internal class CompileErrors : ErrorListener
        {
            public List<CompileError> Errors = new List<CompileError>();

            public override void ErrorReported(ScriptSource source, string message, SourceSpan span, int errorCode, Severity severity)
            {
                // Warnings and lower severities are dropped; an error keeps only its message and
                // the start line and column of its span.
                if (severity == Severity.Error || severity == Severity.FatalError)
                {
                    Errors.Add(new CompileError(message, span.Start.Line, span.Start.Column));
                }
            }
        }
    }

    public class CompileError
    {
        public readonly string Message;
        public readonly int Line;
        public readonly int Column;

        public CompileError(string message, int line, int column)
        {
            Message = message;
            Line = line;
            Column = column;
        }
    }

    /// <summary>
    /// Syntax errors raised by the error manager are forwarded as Exception events with empty local
    /// and global dictionaries and isSyntaxError set to true.
    /// </summary>
    public class PyDebugger
    {
        public PyDebugger(PyErrorManager errormgr)
        {
            ResetEvent = new System.Threading.AutoResetEvent(false);
            errormgr.SyntaxError += new PyErrorManager.SyntaxErrorDel((code, line, column, message) =>
            {
                //Fire Exception Event
                if (Exception != null)
                    Exception(line, new Dictionary<object, object>(), new Dictionary<object, object>(), message, true);
            });
        }

        public bool TerminationReceived { get; set; }

        //This function is the ambassadoor between Debugger and PythonEngine.
        public IronPython.Runtime.Exceptions.TracebackDelegate OnTracebackReceived(IronPython.Runtime.Exceptions.TraceBackFrame frame, string result, object payload)
        {
            // The returned delegate keeps tracing active for the next event; frames coming from,
            // or called through, another file are passed over without raising events or pausing.
            if (tracebackIsFromSeparateFile(frame))
                return new IronPython.Runtime.Exceptions.TracebackDelegate(OnTracebackReceived);

            bool pause = false;

            // The switch handles the four trace event names; any other name leaves pause false.
            switch (result)
            {
                case "call":
                    pause = TracebackCall(frame);
                    break;
                case "line":
                    pause = TracebackLine(frame);
                    break;
                case "return":
                    int lineNum = frame.f_code.co_firstlineno;
                    // A return from the top-level module frame is treated as the end of the
                    // script; with no Termination listener, it neither pauses nor raises anything.
                    if (lineNum == 1 && frame.f_code.co_name == "<module>") //catch termination signal by checking that we are in module return
                    {
                        if (Termination != null)
                        {
                            TerminationReceived = true;
                            TracebackTermination(frame);
                            // Returning null instead of a delegate stops further trace callbacks
                            // for this frame.
                            return null; //No need to keep logging when program is terminated
                        }
                    }
                    else
                        pause = TracebackReturn(frame);
                    break;
                case "exception":
                    pause = TracebackException(frame, payload);
                    break;
            }
            // Blocks the script thread until another thread calls Set on ResetEvent; being an
            // AutoResetEvent, it releases one wait and then closes again, so each pause needs its
            // own Set.
            if (pause)
                ResetEvent.WaitOne();
            return new IronPython.Runtime.Exceptions.TracebackDelegate(OnTracebackReceived);
        }

        /// <summary>
        /// Walks up the f_back chain recursively and reports true as soon as any frame's file name
        /// differs from "&lt;string&gt;".
        /// </summary>
        private bool tracebackIsFromSeparateFile(IronPython.Runtime.Exceptions.TraceBackFrame currentFrame)
        {
            if (currentFrame.f_code.co_filename != "<string>")
                return true;
            else if (currentFrame.f_back == null)
                return false;
            else
                return tracebackIsFromSeparateFile(currentFrame.f_back);
        }

        private bool TracebackCall(IronPython.Runtime.Exceptions.TraceBackFrame frame)
        {
            // Each Traceback helper returns whether a listener was present, and that result
            // decides whether the script pauses.
            if (Call != null)
                Call((int)frame.f_lineno, (IDictionary<object, object>)frame.f_locals, frame.f_globals, (frame.f_back == null));
            return Call != null;
        }

        private bool TracebackLine(IronPython.Runtime.Exceptions.TraceBackFrame frame)
        {
            if (Line != null)
                Line((int)frame.f_lineno, (IDictionary<object, object>)frame.f_locals, frame.f_globals, (frame.f_back == null));
            return Line != null;
        }

        public event TraceInfoDel Call, Line, Return;

        private bool TracebackReturn(IronPython.Runtime.Exceptions.TraceBackFrame frame)
        {
            // Unlike Call and Line, Return reports the function's first line (co_firstlineno), not
            // the current line.
            if (Return != null)
                Return(frame.f_code.co_firstlineno, (IDictionary<object, object>)frame.f_locals, frame.f_globals, (frame.f_back == null));
            return Return != null;
        }

        private bool TracebackException(IronPython.Runtime.Exceptions.TraceBackFrame frame, object payload)
        {
            if (Exception == null)
                return false;

            // The payload is expected to be the (type, value, traceback) tuple; the message comes
            // from the exception value, or stays empty if the payload has another shape.
            string error = "";
            IronPython.Runtime.PythonTuple pTup = payload as IronPython.Runtime.PythonTuple;
            if (pTup != null && pTup.Count == 3)
            {
                IronPython.Runtime.Exceptions.PythonExceptions.BaseException ex = pTup[1] as IronPython.Runtime.Exceptions.PythonExceptions.BaseException;
                if (ex != null)
                {
                    error = ex.ToString();
                }
            }

            Exception((int)frame.f_lineno, (IDictionary<object, object>)frame.f_locals, frame.f_globals, error, false);
            // Exception was checked for null on entry, so this is true unless the listener was
            // removed in between.
            return Exception != null;
        }

        #region Termination
        /// <summary>
        /// Created unsignaled, so the first pause blocks until a Set.
        /// </summary>
        public System.Threading.AutoResetEvent ResetEvent { get; private set; }

        public delegate void TerminateDel(IDictionary<object, object> locals, IDictionary<object, object> globals);

        /// <summary>
        /// Raised when the script terminates. The first parameter is the current local variables,
        /// the second is the current global variables.
        /// </summary>
        public event TerminateDel Termination;

        /// <summary>
        /// Lets the host raise Termination without a trace frame; globals are passed as null.
        /// </summary>
        public void ManualTerminateSignal(Dictionary<object,object> locals)
        {
            if (Termination != null)
                Termination(locals, null);
        }

        private void TracebackTermination(IronPython.Runtime.Exceptions.TraceBackFrame frame)
        {
            if (Termination != null)
                Termination((IDictionary<object, object>)frame.f_locals, frame.f_globals);
        }
        #endregion

        #region Exception
        public delegate void ExceptionDel(int lineNum, IDictionary<object, object> locals, IDictionary<object, object> globals, string error, bool isSyntaxError);
        public event ExceptionDel Exception;
        #endregion

        #region Properties Capture
        public delegate void TraceInfoDel(int lineNum, IDictionary<object, object> locals, IDictionary<object, object> globals, bool isGlobalFrame);
        #endregion

        /// <summary>
        /// Only event listeners are cleared; TerminationReceived and ResetEvent keep their state.
        /// </summary>
        public void ClearListeners()
        {
            //clear out listeners
            Termination = null;
            Call = null;
            Line = null;
            Return = null;
            Exception = null;
        }
    }
}

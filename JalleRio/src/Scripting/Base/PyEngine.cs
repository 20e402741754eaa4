using IronPython.Hosting;
using IronPython.Compiler;
using IronPython.Runtime;
using IronPython.Runtime.Exceptions;
using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using JalleRio.Scripting.Commands;

namespace JalleRio.Scripting.Base
{
    /// <summary>
    /// Class to interface with the Python engine (IronPython) allowing for easy
    /// execution and passing of variables into the python scope
    /// </summary>
    public class PyEngine
    {
        /// <summary>
        /// All engine log output goes to the logger named "python".
        /// </summary>
        private static readonly NLog.Logger log = NLog.LogManager.GetLogger("python");

        private PyConsole console;

        protected ScriptEngine Engine;
        protected ScriptScope Scope;

        private PyDebugger debugger = null;

        /// <summary>
        /// This allows a delegate to get notified if a python error (not in script) occurs
        /// during execution and allows you to tell the engine how to proceed from this.
        /// </summary>
        /// <param name="ex">The CLR exception that occured</param>
        /// <returns>
        ///   True - execution is retried, False - execution of script is aborted.
        /// </returns>
        internal delegate bool ExceptionHandlerDel(Exception ex);
        event ExceptionHandlerDel ExceptionHandler = null;
        

        /// <summary>
        /// Constructor to setup an IronPython engine with default options
        /// </summary>
        public PyEngine()
        {
            string path = Path.GetDirectoryName(typeof(PyEngine).Assembly.Location);
            Engine = Python.CreateEngine();
            ICollection<string> searchPaths = Engine.GetSearchPaths();
            // Python imports also look in a PyLib folder next to this assembly.
            searchPaths.Add(path + "\\PyLib");
            Engine.SetSearchPaths(searchPaths);

            // Load the native assembly containing the math functions, etc. (this allows things such as "from math import *" to work
            Engine.Runtime.LoadAssembly(typeof(IronPython.Modules.ComplexMath).Assembly);
            // One scope is shared by every Execute call, so variables outlive a script run until
            // Reset or RemoveVariable removes them.
            Scope = Engine.CreateScope();
            AutoCleanup = true;
        }

        /// <summary>
        /// This sets the graphical console that displays the output from the python engine as if via
        /// the normal python command prompt.
        /// </summary>
        /// <param name="console">
        /// The console interface object.
        /// </param>
        public void SetConsole(PyConsole console)
        {
            this.console = console;
            // Script output goes to the console's stream, and a writer over that same stream is
            // used as the encoding writer.
            Engine.Runtime.IO.SetOutput(console.Stream, new StreamWriter(console.Stream));
        }

        /// <summary>
        /// Attempts to get a variable from the Python scope
        /// </summary>
        /// <param name="name">Name of variable to retrieve</param>
        /// <param name="variable">The reference to populate with</param>
        /// <returns>True - found variable, false - variable not found</returns>
        public bool TryGetVariable(string name, out object variable)
        {
            return Scope.TryGetVariable(name, out variable);
        }

        /// <summary>
        /// Gets a variable from the scope as an object.
        /// Simplified version of TryGetVariable when you don't need generic types.
        /// </summary>
        /// <param name="name">Name of the variable to retrieve</param>
        /// <returns>The value of the python variable (null if not found or null)</returns>
        public object GetVariable(string name)
        {
            object result;
            // Returns null both for a missing name and for a variable whose value is null, so
            // callers cannot tell the two apart.
            if (TryGetVariable(name, out result))
            {
                return result;
            }
            return null;
        }

        /// <summary>
        /// Set a variable in the python scope which will then be accessible from the actual script
        /// </summary>
        /// <param name="name">Name of the variable to add</param>
        /// <param name="variable">Contents/value of the variable</param>
        public void SetVariable(string name, object variable)
        {
            // Null or empty names are ignored without an error. Whitespace-only names still get
            // through here, unlike in RemoveVariable.
            if (!String.IsNullOrEmpty(name))
            {
                Scope.SetVariable(name, variable);
            }
        }

        /// <summary>
        /// Removes a variable in the python scope
        /// </summary>
        /// <param name="name">Name of the variable to remove</param>
        public void RemoveVariable(string name)
        {
            if( !String.IsNullOrWhiteSpace(name))
            {
                Scope.RemoveVariable(name);
            }
        }

        /// <summary>
        /// Set a variable in the python scope which will then be accessible from the actual script using
        /// key:value pair tuple.
        /// </summary>
        /// <param name="variable">Name/Value variable to set.</param>
        public void SetVariable(Tuple<string, object> variable)
        {
            // The tuple itself must not be null, but a null or empty name inside it is ignored.
            SetVariable(variable.Item1, variable.Item2);
        }

        /// <summary>
        /// Iterates a key/value pair list setting it as a variable
        /// </summary>
        /// <param name="variables">The list of name/value variables to set</param>
        public void SetVariables(List<Tuple<string, object>> variables)
        {
            if (variables != null)
            {
                foreach (var variable in variables)
                {
                    SetVariable(variable);
                }
            }
        }

        /// <summary>
        /// Executes python code in the context of the configured python scope
        /// </summary>
        /// <param name="code">The python code to execute</param>
        public virtual Task Execute(string code)
        {
            // Clears any trace hook left by an earlier run, so a removed debugger stops receiving
            // trace callbacks.
            if (debugger == null)
            {
                Python.SetTrace(Engine, null);
                TracingEnabled = false;
            }
            else
            {
                // Resets the termination flag and the wait event before tracing starts, so state
                // left by a previous run cannot end or release this one.
                debugger.TerminationReceived = false;
                debugger.ResetEvent.Reset();

                Python.SetTrace(Engine, debugger.OnTracebackReceived);
                TracingEnabled = true;
            }

            log.Debug("Engine: Started executing python script.");

            // When the handler asks for a retry, the whole script runs again from the start in the
            // same scope, including any variables the failed attempt set.
            bool retry = true;
            while (retry)
            {
                Exception exceptionFound = null;
                try
                {
                    try
                    {
                        Engine.Execute(code, Scope);
                        log.Debug("Engine: Finished executing python script.");
                    }
                    catch (ThreadAbortException)
                    {
                        // Cancels the pending abort so the cleanup and debugger hand-off below
                        // still run. An aborted run then counts as finished without error.
                        Thread.ResetAbort();
                    }
                    catch (InvalidOperationException exIO)
                    {
                        // A compile failure is recognised by an IronPython
                        // InvalidOperationException whose top stack frame is in the compiler. It
                        // is replaced by a generic message, so the original detail only reaches
                        // the log.
                        if (exIO.Source == "IronPython" && exIO.StackTrace.Trim().StartsWith("at IronPython.Compiler"))
                        {
                            log.Warn(exIO, "Engine: syntax error in script detected.");
                            exceptionFound = new Exception("You appear to have a syntax error in your python script.");
                        }
                        else
                        {
                            exceptionFound = exIO;
                        }
                    }
                    catch (UnboundNameException ex)
                    {
                        exceptionFound = ex;
                    }
                    catch (Exception ex)
                    {
                        exceptionFound = ex;
                    }
                }
                finally
                {
                    // Cleanup runs after every attempt, including before a retry, so command
                    // objects are released before the script starts again.
                    if (AutoCleanup)
                    {
                        Cleanup();
                    }
                }

                if (exceptionFound != null)
                {
                    log.Warn(exceptionFound, "Error occurred while executing python script");
                    // With no handler registered this returns false, so an error always ends the
                    // loop.
                    retry = HandleException(exceptionFound);
                }
                else
                {
                    retry = false;
                }
            }

            // The scope is copied into a plain dictionary before it is passed to the debugger, so
            // the debugger gets the final variables without touching the scope itself.
            if (debugger != null && !debugger.TerminationReceived)
            {
                //We need to extract the variables and send it back to the manual terminate signal so that
                //the scope will make contact with the original thread.
                var orgVariables = new Dictionary<Object, Object>();
                foreach (var sKey in Scope.GetVariableNames())
                {
                    orgVariables.Add(sKey, Scope.GetVariable<Object>(sKey));
                }
                debugger.ManualTerminateSignal(orgVariables);
            }

            // The work above is synchronous. The returned task is already complete, and errors are
            // never reported through it.
            return Task.FromResult(0);
        }

        /// <summary>
        /// Runs with no trace setup, no cleanup and no exception handling, so every error reaches
        /// the caller.
        /// </summary>
        public void ExecuteUnsafe(string code)
        {
            Engine.Execute(code, Scope);
        }

        public void TryEnableTracing()
        {
            if (debugger != null)
            {
                Python.SetTrace(Engine, debugger.OnTracebackReceived);
                TracingEnabled = true;
            }
            else
            {
                TracingEnabled = false;
            }
        }

        public void DisableTracing()
        {
            Python.SetTrace(Engine, null);
            TracingEnabled = false;
        }

        public bool TracingEnabled { get; private set; }

        /// <summary>
        /// Evaluates code against a copy of the shared scope, with the given locals layered over
        /// it. The shared scope is left unchanged. Returns false and the exception message on any
        /// failure.
        /// </summary>
        public bool ContextEval(string code, bool isTopFrame, IDictionary<Object, Object> locals, out string error)
        {
            error = null;
            try
            {
                ScriptEngine eval_engine = Python.CreateEngine();
                eval_engine.Runtime.IO.SetOutput(console.Stream, new StreamWriter(console.Stream));

                ScriptScope eval_scope = Engine.CreateScope();

                var scopekeys = Scope.GetVariableNames().ToList();
                foreach (var scopekey in scopekeys)
                {
                    // __doc__ is not copied, so the eval scope keeps its own value.
                    if (scopekey == "__doc__")
                        continue;

                    dynamic scopevalue = Scope.GetVariable(scopekey);
                    try
                    {
                        eval_scope.SetVariable(scopekey, scopevalue);
                    }
                    catch
                    {
                        //Ignore anything that somehow get in there that's not usable
                    }
                    
                }
                // Locals are written after the globals, so a local wins over a global of the same
                // name.
                if (locals != null)
                {
                    foreach (KeyValuePair<object, object> entry in locals)
                    {
                        eval_scope.SetVariable(entry.Key.ToString(), entry.Value);
                    }
                }

                eval_engine.Execute(code, eval_scope);

                if (locals != null)
                {
                    var curkeys = eval_scope.GetVariableNames().ToList();
                    foreach (var curkey in curkeys)
                    {
                        // For an inner frame, names that also exist as globals are not written
                        // back to locals. For the top frame, every name is written back.
                        if ((!isTopFrame) && (scopekeys.Contains(curkey)))
                            continue;

                        // Return back all other variables (including new ones)
                        locals[curkey] = eval_scope.GetVariable(curkey);
                    }                    
                }
            }
            catch (Exception ex)
            {
                error = ex.Message;
                return false;
            }

            return true;
        }

        /// <summary>
        /// If true, will automatically call clean up when execution has completetd
        /// </summary>
        public bool AutoCleanup { get; set; }

        /// <summary>
        /// Cleans up the commands in the scope when done
        /// </summary>
        public void Cleanup()
        {
            log.Debug("Engine: Performing script cleanup.");

            // A failure in one command's cleanup is swallowed, so the remaining commands are still
            // cleaned up.
            foreach (var variableName in Scope.GetVariableNames())
            {
                try
                {
                    var variable = Scope.GetVariable(variableName);

                    if (variable is CommandBase)
                    {
                        ((CommandBase)variable).Cleanup();
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        public virtual void Reset()
        {
            // Commands are cleaned up before their variables are dropped. Names starting with "__"
            // are kept so the scope's module entries survive.
            Cleanup();

            foreach (var variableName in Scope.GetVariableNames())
            {
                if (variableName.StartsWith("__"))
                    continue;

                Scope.RemoveVariable(variableName);
            }
        }

        public void SetDebugger(PyDebugger debugger)
        {
            this.debugger = debugger;
        }

        protected bool HandleException(Exception ex)
        {
            if (ExceptionHandler != null)
            {
                return ExceptionHandler(ex);
            }
            return false;
        }

        public void SetExceptionHandler(PyErrorManager errorHandler)
        {
            // Replaces any handler set earlier; only one handler is active at a time.
            ExceptionHandler = errorHandler.ExceptionHandler;
        }

        /// <summary>
        /// Use this to wrap an exception that occurs within python
        /// </summary>
        public static TempException WrapException(Exception ex, string scriptname)
        {
            return new TempException(ex, scriptname);
        }

}

    /// <summary>
    /// This class allows us to combine a python exception with a script name
    /// so that if we need to push back an exception to the surface level we'll know
    /// which script it failed in.  This class is used when scripts are chained and one
    /// fails.
    /// </summary>
    public class TempException : Exception
    {
        private Exception _inner;
        /// <summary>
        /// The inner exception is kept in a private field and is not passed to the base, so
        /// InnerException stays null. The message reads "...script 'name': inner message".
        /// </summary>
        public TempException(Exception inner, string scriptname) :
            base("An error occured while excuting script '" + scriptname + "': " + inner.Message)
        {
            _inner = inner;
        }
    }
}

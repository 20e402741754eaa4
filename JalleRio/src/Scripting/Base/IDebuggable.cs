using System;
using System.Collections.Generic;

namespace JalleRio.Scripting.Base
{
    public interface IDebuggable
    {
        /// <summary>
        /// Retrieves an object used for interacting directly with the python debugger functionality.
        /// </summary>
        PyDebugger Debugger { get; }

        /// <summary>
        /// Retrieves an object used for interacting with the python console window functionality.
        /// </summary>
        PyConsole Console { get; }

        /// <summary>
        /// Executes a string containing python code.
        /// </summary>
        /// <param name="code"></param>
        void Execute(string code);

        /// <summary>
        /// Executes a string containing python code, and optionally resets the console window.
        /// </summary>
        /// <param name="code"></param>
        /// <param name="reset"></param>
        void Execute(string code, bool reset);

        /// <summary>
        /// Returns a success flag and reports a failure message through error instead of throwing;
        /// isTopFrame says which frame the code is evaluated against.
        /// </summary>
        bool ContextEval(string code, bool isTopFrame, IDictionary<object, object> locals, out string error);

        /// <summary>
        /// Sets the sys.settrace method to utilize the attached pydebugger.
        /// </summary>
        void EnableTracing();

        /// <summary>
        /// Attempts to halt the execution of the python script that is being run by this runtime.
        /// </summary>
        void Abort();

        /// <summary>
        /// Resets the current runtime.
        /// </summary>
        void Reset();

        /// <summary>
        /// Closes all non-form popup windows that are managed by the JalleRio.Scripting.Display.Factory class.
        /// </summary>
        void ClosePopups();

        /// <summary>
        /// Lower-case name unlike the other members; implementers must match it exactly.
        /// </summary>
        bool isThreaded { get; }
    }
}

/*
 * Provides miscellaneous script commands: stopping or restarting a script by throwing control
 * exceptions, running another stored inspection script on the shared PyEngine, launching external
 * programs, and extracting one column from a delimited string. executescript turns tracing off
 * while the nested script runs and turns it back on afterwards only if it was on before. Failures
 * are reported through WriteError or WriteConsole, not thrown; the stop and restart exceptions are
 * the exception and are always passed through. tryparsecolumn is static and returns its messages
 * through out parameters, so it can be called without an instance while parsecolumn routes those
 * messages to the script output.
 */
using System;
using System.Diagnostics;
using JalleRio.Scripting.Base;
using JalleRio.Scripting.Design;
using JalleRio.Scripting.Generation;

namespace JalleRio.Scripting.Commands
{
    public class MiscCmd : CommandBase
    {
        /// <summary>
        /// Engine that executescript runs generated code on; its tracing flag is changed and then
        /// restored around each nested run.
        /// </summary>
        private PyEngine _eng;

        public MiscCmd(DEState state, PyEngine engine) : base(state)
        {
            _eng = engine;
        }

        /// <summary>
        /// Stopping is signalled by an exception; executescript rethrows it instead of reporting
        /// it, so a stop inside a nested script also ends the caller.
        /// </summary>
        [DebuggerNonUserCode]
        public void stop()
        {
            throw new UserStopException();
        }

        /// <summary>
        /// Same mechanism as stop: the exception travels up through any executescript calls to
        /// whatever handles restarts.
        /// </summary>
        [DebuggerNonUserCode]
        public void restart()
        {
            throw new UserRestartException();
        }

        public void executescript(String scriptname)
        {
            // Captured before DisableTracing so the finally block knows whether to turn tracing
            // back on.
            bool TraceWasEnabled = _eng.TracingEnabled;
            try
            {
                // Loads the named design of type Inspection for the current Ado connection and
                // configuration, then turns it into script source for the engine.
                ScriptDesign script = ScriptStorage.Get(State.Ado, State.Cfg, JalleRio.Scripting.Design.DesignType.Inspection, scriptname);
                String generated = ScriptGenerator.Generate(script);

                _eng.DisableTracing();
                _eng.ExecuteUnsafe(generated);
            }
            catch (Exception e)
            {

                // Control-flow exceptions must reach the outer handler, so they bypass the error
                // report below.
                if (e is UserRestartException || e is UserStopException)
                {
                    throw e;
                }
                int line;
                // Compile errors carry their own line number; runtime errors get it from the
                // exception through PyErrorManager.
                if (e is Microsoft.Scripting.SyntaxErrorException)
                {
                    line = ((Microsoft.Scripting.SyntaxErrorException)e).Line;
                }
                else
                {
                    line = PyErrorManager.GetExceptionMethodAndLine(e).Item2;
                }
                WriteError(string.Format("An error occurred on line {0} in script '{1}' while executing. Error message: {2}", line, scriptname, e.Message));
            }
            finally
            {
                // Restoring only when it was on keeps a caller that had tracing disabled from
                // having it switched on.
                if (TraceWasEnabled)
                {
                    _eng.TryEnableTracing();
                }
            }

        }

        /// <summary>
        /// Convenience overload that starts the program with no arguments.
        /// </summary>
        public int run(string target, bool waitforexit)
        {
            return run(target, waitforexit, "");
        }

        public int run(string target, bool waitforexit, string arguments)
        {
            ProcessStartInfo startinfo = new ProcessStartInfo();
            startinfo.FileName = target;
            startinfo.Arguments = arguments;
            try
            {
                using (Process process = Process.Start(startinfo))
                {
                    // When not waiting, the Process object is disposed straight away and 0 is
                    // returned; disposing releases the handle without ending the started program.
                    if (waitforexit)
                    {
                        // Process.Start can return null when no new process was started, leaving
                        // nothing to wait on.
                        if (process == null)
                        {
                            WriteConsole("Warning: Unable to wait for this process to exit.");
                        }
                        else
                        {
                            process.WaitForExit();
                            return process.ExitCode;
                        }
                    }
                }
            }
            catch (Exception er)    // Catch generation Exception for exe file access errors
            {
                WriteError("The following error occurred when running the executable: " + er.Message);
            }
            // Reached when not waiting, when there is no process object, and after a start
            // failure, so 0 alone doesn't show success.
            return 0;
        }

        /// <summary>
        /// Instance wrapper over tryparsecolumn that writes any error or console message to the
        /// script output and returns the same value.
        /// </summary>
        public object parsecolumn(string input, int index, string spliton = ",", bool isnumeric = true, bool noempty = false)
        {
            string error;
            string console;
            var result = tryparsecolumn(input, index, out error, out console, spliton, isnumeric, noempty);
            if (error != null)
            {
                WriteError(error);
            }
            if(console != null)
            {
                WriteConsole(console);
            }
            return result;
        }

        /// <summary>
        /// Example: input "1, 2 ,x", index 1 splits into "1", " 2 ", "x"; " 2 " loses its spaces
        /// and parses to the double 2.0. With index 3 the length check fails and null is returned
        /// with a console message.
        /// </summary>
        public static object tryparsecolumn(string input, int index, out string error, out string consolemsg, string spliton = ",", bool isnumeric = true, bool noempty = false)
        {
            error = null;
            consolemsg = null;
            // An empty separator is reported as an error, while a null input only produces a
            // console message; both return null.
            if (string.IsNullOrEmpty(spliton))
            {
                error = "Spliton value cannot be None or an empty string.";
                return null;
            }
            else if (input == null)
            {
                consolemsg = "Parse Column: Input string is None.";
                return null;
            }

            // With noempty, "a,,b" split on "," gives "a","b", so index 1 yields "b" instead of
            // the empty string.
            StringSplitOptions splitoptions = noempty ? StringSplitOptions.RemoveEmptyEntries : StringSplitOptions.None;
            var delimitedparts = input.Split(new string[] { spliton }, splitoptions);
            if (delimitedparts.Length <= index)
            {
                consolemsg = "Index is greater than the number of columns";
                return null;
            }
            if (isnumeric)
            {
                var p = delimitedparts[index];
                // Only space characters are removed, so "1 000" parses as 1000; Double.TryParse
                // uses the current culture's number format.
                p = p.Replace(" ", "");
                if (Double.TryParse(p, out double result))
                {
                    return result;
                }
                else
                {
                    consolemsg = "Could not parse the column as a number.";
                    return null;
                }
            }
            else
            {
                // Text columns are returned as split, with surrounding spaces kept.
                return delimitedparts[index];
            }
        }
    }
}

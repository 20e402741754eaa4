using IronPython.Runtime.Operations;
using Microsoft.Scripting;
using Microsoft.Scripting.Runtime;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace JalleRio.Scripting.Base
{
    public class PyErrorManager
    {

        public delegate void ThreadAbortDel();

        public delegate void SyntaxErrorDel(string code, int line, int column, string message);

        public delegate void RuntimeErrorDel(int line, string func, string exceptionmsg, string exceptiondetail);


        public event ThreadAbortDel SelfAbort;
        public event SyntaxErrorDel SyntaxError;
        public event RuntimeErrorDel RuntimeError;

        public PyErrorManager()
        {
        }

        /// <summary>
        /// Returns true, meaning retry, only for UserRestartException. Every other exception ends
        /// the script.
        /// </summary>
        public bool ExceptionHandler(Exception ex)
        {
            // Stops the script by returning false instead of rethrowing.
            if (ex is UserStopException)
            {
                // Reraising would kill the python script
                if (SelfAbort != null)
                {
                    SelfAbort();
                }
            }
            else if (ex is UserRestartException)
            {
                return true;
            }
            else if (ex is SyntaxErrorException)
            {
                SyntaxErrorException syntax = (SyntaxErrorException)ex;
                if( SyntaxError != null)
                {
                    SyntaxError(syntax.SourceCode, syntax.Line, syntax.Column, syntax.Message);
                }
                return false;
            }
            else
            {
                // We're in the other engine's thread, so we can't handle this as it
                //   will kill our app (trying to resume the other Python thread).  The
                //   alternative is to simply make this class a Windows.Forms.Control
                //   and all invocations to the thread call .Invoke() - but it's
                //   simpler to do this currently
                var ExMethod = GetExceptionMethodAndLine(ex);
                string ExceptionDetails;
                try
                {
                    // Create a more custom serializer, don't serialize config, also remove
                    //   plenty of un-wanted things just to avoid circular references within
                    //   this object, etc. (that tend to freeze the call)
                    ExceptionDetails = JsonConvert.SerializeObject(
                            ex,
                            new JsonSerializerSettings()
                            {
                                Formatting = Newtonsoft.Json.Formatting.Indented,
                                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                                Error = delegate (object serializer, Newtonsoft.Json.Serialization.ErrorEventArgs err)
                                {
                                    // Members that fail to serialise are skipped, so partial
                                    // details are still produced instead of an exception.
                                    err.ErrorContext.Handled = true;
                                }
                            });
                }
                catch (Exception ex2)
                {
                    ExceptionDetails = ex2.Message;
                }
                if (RuntimeError != null)
                {
                    // The line number comes first and the function name second, which is the
                    // reverse of the tuple's order.
                    RuntimeError(ExMethod.Item2, ExMethod.Item1, ex.Message, ExceptionDetails);
                }
            }
            return false;
        }


        public static Tuple<string, int> GetExceptionMethodAndLine(Exception ex)
        {
            int ExLine = -1;
            string ExFuncName = "";
            // Returns the line and function name of the first module-level frame found. When there
            // is none, it returns ("", -1).
            var frames = new List<DynamicStackFrame>(PythonOps.GetDynamicStackFrames(ex));
            if (frames != null)
            {
                foreach (var f in frames)
                {
                    if (f == null)
                        continue;

                    // frame.CodeContext is incorrectly marked as internal we're using reflection to get around this
                    //   we need to pull out whatever the module is we're looking at and check the top value
                    //   if it's <module> then this is a point we can use for a line number, if it's not then
                    //   it could be a function, list comprehension, etc. and we should simply ignore the result

                    PropertyInfo cc = f.GetType().GetProperty("CodeContext");
                    // CodeContext is read by reflection because it is not publicly accessible.
                    var codeContext = (IronPython.Runtime.CodeContext)cc.GetValue(f, null);

                    // Only frames whose module text contains '<module>' count. Functions and
                    // comprehensions are skipped.
                    string module = codeContext.ModuleContext.Module.__str__();
                    if (module.Contains("'<module>'"))
                    {
                        ExLine = f.GetFileLineNumber();
                        ExFuncName = f.GetMethodName();
                        break;
                    }
                }
            }
            return new Tuple<string, int>(ExFuncName, ExLine);

        }

    }


    /// <summary>
    /// User has requested the script to stop.
    /// </summary>
    public class UserStopException : Exception
    {
        public UserStopException()
            : base()
        {
        }
    }

    /// <summary>
    /// User has requested the script to restart instead of generating a
    /// traceback error
    /// </summary>
    public class UserRestartException : Exception
    {
        public UserRestartException()
            : base()
        {
        }
    }


}

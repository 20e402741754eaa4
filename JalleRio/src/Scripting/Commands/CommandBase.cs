using NLog;
using System;
using System.Linq;

namespace JalleRio.Scripting.Commands
{
    /// <summary>
    /// Contains common functions and structures that should all of our commands with reference to script use should inherit from.
    /// Contains the State object, and some functions for writing messages to console.
    /// </summary>
    public abstract class CommandBase
    {
        protected static readonly Logger log = LogManager.GetLogger("python");
        /// <summary>
        /// Caps ErrorList growth: once the count passes this limit, the oldest entry is dropped for
        /// each new one.
        /// </summary>
        private static readonly int MaxErrorCount = 500;
        private static readonly String newLine = Environment.NewLine;
        /// <summary>
        /// The base command to use as a controller within the interaction with screenscript.
        /// </summary>
        /// <param name="state"></param>
        public CommandBase(DEState state)
        {
            this.State = state;
        }

        /// <summary>
        /// This is an internal access level virtual method that causes commands derived classes to be able
        /// to override it and do whatever cleanup they would need to do before the script is done.
        /// </summary>
        internal virtual void Cleanup()
        {
        }

        /// <summary>
        /// A reference to the DRANEREL Main for different classes to use.
        /// </summary>
        protected DEState State { get; private set; }

        /// <summary>
        /// Write a message to the console by calling the state's writeconsole.
        /// </summary>
        /// <param name="message"></param>
        protected void WriteConsole(string message)
        {
            if (State == null)
                return;

            // Messages always go to the python log; they reach the console only when one is set on
            // the state.
            log.Info("Python script message: " + message);
            State.WriteConsole(message + newLine);
        }

        /// <summary>
        /// Write an error messege the the console and put it in the error list. Errors are automatically raised
        /// unless otherwise stated.
        /// </summary>
        /// <param name="message"></param>
        protected void WriteError(string message)
        {
            if (State == null)
                return;
            WriteConsole(message);
            // Only one entry is removed per call, so the list stays at about MaxErrorCount + 1
            // entries.
            if (State.ErrorList.Count > MaxErrorCount)
            {
                State.ErrorList.RemoveAt(0);
            }
            State.ErrorList.Add(message);

            // The error is recorded before throwing, so it stays in ErrorList even when the
            // exception stops the script.
            if (State.ErrorsHaltExecution)
                throw new Exception(message);
        }

        protected double? formatReturnDouble(double d)
        {
            // Maps the sentinel value to null so scripts see None in place of the sentinel value.
            if (DRANERELMath.IsSentinel(d))
            {
                return null;
            }

            return d;
        }

        /// <summary>
        /// null and unparseable input both give the sentinel; only unparseable input writes a
        /// console message.
        /// </summary>
        protected double doubleFromObject(object obj)
        {
            if (obj == null)
            {
                return DRANERELMath.Sentinel();
            }
            double d;
            // Parsing uses the current culture on the ToString text.
            if (double.TryParse(obj.ToString(), out d))
                return d;
            WriteConsole(DRANERELStrings.GetResourceString(ScriptStr.BadDouble, obj.ToString()));
            return DRANERELMath.Sentinel();
        }


        /// <summary>
        /// int.MinValue means missing or invalid; only invalid input writes a console message.
        /// </summary>
        protected int intFromObject(object obj)
        {
            if (obj == null)
            {
                return int.MinValue;
            }
            int d;
            if (int.TryParse(obj.ToString(), out d))
            {
                return d;
            }
            WriteConsole(DRANERELStrings.GetResourceString(ScriptStr.BadInt, obj.ToString()));
            return int.MinValue;
        }

        /// <summary>
        /// null becomes "" and text longer than maxLen is cut to maxLen with a console notice; a
        /// 12-character string with maxLen 10 keeps its first 10.
        /// </summary>
        protected string fixandCheckLength(string str, int maxLen)
        {
            if (str == null)
            {
                return "";
            }
            if (str.Length > maxLen)
            {
                string tr = str.Substring(0, maxLen);
                WriteConsole(DRANERELStrings.GetResourceString(ScriptStr.StringTooLong, str, maxLen.ToString(), tr));
                return tr;
            }
            return str;
        }
    }
}

/*
 * Debugging engine for serial scripts: it attaches the debugger to the script engine and runs
 * either raw code or one device profile with fixed part values. It is not threaded, and abort and
 * popup closing do nothing.
 */
using System.Collections.Generic;

using JalleRio.Scripting.Generation;
using JalleRio.Scripting.Design;
using JalleRio.Retrieval;
using JalleRio.Scripting.Commands;
using Microsoft.Scripting.Hosting;

namespace JalleRio.Scripting.Engines
{
    public class RS232EngineDebug : RS232Engine, Base.IDebuggable
    {
        public RS232EngineDebug(DRANERELMain main) : base(main, new Dictionary<string,object>())
        {
            Engine.SetDebugger(Debugger);
        }

        public void Abort()
        {
        }

        public void ClosePopups()
        {
        }

        public bool isThreaded
        {
            get { return false; }
        }

        public void Execute(string code)
        {
            Execute(code, true);
        }

        /// <summary>
        /// Execute(code) always resets before running; passing false keeps the state left by an
        /// earlier run.
        /// </summary>
        public void Execute(string code, bool reset)
        {
            if (reset)
            {
                Reset();
            }
            Engine.Execute(code);
        }

        public void Execute(RS232DeviceProfile profile)
        {
            this.Reset();

            // Uses fixed part values, asks for port setup code and port closing, and passes a new
            // empty persist dictionary.
            Execute(profile, "testpartno", "testdescript", 1, "Data 1", true, true, new Dictionary<string, object>());
        }
    }
}

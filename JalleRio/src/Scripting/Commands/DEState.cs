using JalleRio.Retrieval;
using JalleRio.Scripting.Base;
using JalleRio.Scripting.Commands;
using System;
using System.Collections.Generic;

namespace JalleRio.Scripting.Commands
{
    /// <summary>
    /// This class governs what is accessible to the Python user.  The user has the ability to again, see the database,
    /// system host, etc... as well as the folder path.  Essentially, this class is the main source of the information
    /// that is accessible to the user at the time.
    /// </summary>
    public class DEState
    {
        /// <summary>
        /// The instance of that Data Entry is using for this session.
        /// </summary>
        public readonly DRANERELMain Main;

        /// <summary>
        /// The list of errors stored in the State object
        /// </summary>
        public List<string> ErrorList { get; private set; }

        /// <summary>
        /// The console object
        /// </summary>
        private PyConsole Console { get; set; }

        /// <summary>
        /// allows running code to not halt execution on exception
        /// </summary>
        internal bool ErrorsHaltExecution;

        public DEState(DRANERELMain main)
        {
            this.Main = main;
            this.ErrorList = new List<string>();
            // Errors stop the script by default; code that must keep going clears this flag.
            ErrorsHaltExecution = true;
        }

        public void SetConsole(PyConsole console)
        {
            this.Console = console;
        }

        public void WriteConsole(string msg)
        {
            // Output written before SetConsole, or with no console, is dropped here.
            if (Console != null)
            {
                Console.Write(msg);
            }
        }

        /// <summary>
        /// These read Main on every access, so they follow any replacement of Main's members.
        /// </summary>
        public IFilterManager Filter { get { return Main.filter; } }
        public HSIADO Ado { get { return Main.ado; } }
        public DRANERELCfg Cfg { get { return Main.cfg; } }
        public DRANERELSystem Sys { get { return Main.sys; } }
        public DRANERELUser User { get { return Main.user; } }
        public HSIHIL HIL { get { return Main.hil; } }
        public ICommandArgParser CommandArgs { get { return Main.commandargs; } }
        public IDBInformation DBInfo { get { return Main.dbinfo; } }
        public IPathInformation PathInfo { get {return Main.pathinfo; } }
        public StatLabels StatLabels { get { return Main.statlabels; } }
    }
}

using System.Collections.Generic;
using System.Linq;
using IronPython.Runtime;
using IronPython.Runtime.Binding;
using IronPython.Runtime.Exceptions;
using IronPython.Runtime.Operations;
using Microsoft.Scripting.Runtime;

namespace JalleRio.Scripting.Commands
{
    /// <summary>
    /// Error handler for python class.
    /// </summary>
    public class ErrorHandler : CommandBase
    {
        /// <summary>
        /// Error handler for python class.
        /// </summary>
        /// <param name="state"></param>
        public ErrorHandler(DEState state) : base(state) { }

        /// <summary>
        /// returns the most recent error message from the list 
        /// </summary>
        public string mostrecent
        {
            get
            {
                // Returns the last entry added, or None when the list is empty, rather than
                // throwing.
                if (this.State.ErrorList.Count > 0)
                {
                    return this.State.ErrorList[this.State.ErrorList.Count - 1];
                }
                else
                {
                    return null;
                }
            }
        }

        /// <summary>
        /// returns the python list that contains all errors and warnings reported thus far.
        /// </summary>
        /// <returns></returns>
        public List getlist()
        {
            // Copies the list, so changes the script makes to the returned list do not touch
            // State.ErrorList.
            List errList = new List();
            this.State.ErrorList.ForEach(x => errList.Add(x));
            return errList;
        }

        public void clear()
        {
            this.State.ErrorList.Clear();
        }

        /// <summary>
        /// Passes straight through to State.ErrorsHaltExecution, so this setting applies to every
        /// command object sharing this state.
        /// </summary>
        public bool stoponerror
        {
            get { return this.State.ErrorsHaltExecution; }
            set { this.State.ErrorsHaltExecution = value; }
        }
    }
}

using JalleRio.Retrieval;
using System;
using System.Collections.Generic;
using System.Linq;

namespace JalleRio.Scripting.Commands
{
    /// <summary>
    /// Provides the DE State with the necessary methods to access and retrieve Corrective Actions
    /// </summary>
    public class CorrectiveActions : CommandBase
    {
        /// <summary>
        /// Initializes a new instance of the CorrectiveActions class
        /// </summary>
        /// <param name="state"></param>
        public CorrectiveActions(DEState state) : base(state) { }

        /// <summary>
        /// Retrieves a list of all DMS event's descriptions
        /// </summary>
        /// <returns>A IronPython.Runtime.PythonList with the event descriptions</returns>
        public IronPython.Runtime.PythonList dmseventlist()
        {

            // Blank descriptions are removed here, and the loop then also drops any that trim to a
            // single character or less.
            var select = new DMSEventManager(State.Ado, State.Cfg)
                .GetAll().Select(x => x.Description)
                .Where(x => !string.IsNullOrEmpty(x));
            var returnlist = new IronPython.Runtime.PythonList();
            foreach (var entry in select)
            {
                if (entry.Trim().Length > 1)
                    returnlist.append(entry);

            }

            return returnlist;
        }

        /// <summary>
        /// Retrieves a list of all the SPC event's descriptions
        /// </summary>
        /// <param name="onlyde">False to combine the Data Entry and Qodriga events, else True</param>
        /// <returns>A IronPython.Runtime.PythonList with the event descriptions</returns>
        public IronPython.Runtime.PythonList eventlist(bool onlyde)
        {
            return getSPC_ECATList(new SPCEventManager(State.Ado, State.Cfg), onlyde);
        }

        /// <summary>
        /// Retrieves a list of all the SPC cause's descriptions
        /// </summary>
        /// <param name="onlyde">False to combine the Data Entry and Qodriga events, else True</param>
        /// <returns>A IronPython.Runtime.PythonList with the cause descriptions</returns>
        public IronPython.Runtime.PythonList causelist(bool onlyde)
        {
            return getSPC_ECATList(new SPCCauseManager(State.Ado, State.Cfg), onlyde);
        }

        /// <summary>
        /// Retrieves a list of all the SPC action's descriptions
        /// </summary>
        /// <param name="onlyde">False to combine the Data Entry and Qodriga events, else True</param>
        /// <returns>A IronPython.Runtime.PythonList with the action descriptions</returns>
        public IronPython.Runtime.PythonList actiontakenlist(bool onlyde)
        {
            return getSPC_ECATList(new SPCActionManager(State.Ado, State.Cfg), onlyde);
        }

        
        private IronPython.Runtime.PythonList getSPC_ECATList(ECATManager manager, bool onlyDE)
        {
            // onlyde reads just the entered entries; otherwise the combined set with priority is
            // read.
            var select = manager.ReadAll(onlyDE ? ECATManager.ReadAllEcatType.Entered : ECATManager.ReadAllEcatType.CombinationWithPriority)
                .Select(x => x.LongDesc);
            var returnlist = new IronPython.Runtime.PythonList();
            foreach (var entry in select)
            {
                returnlist.append(entry);
            }
            return returnlist;

        }
    }
}

/*
 * Script engine for inspections that keeps the caller's serial-persist dictionary in a public
 * property and adds three script names to the base GainseekerEngine's types.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using JalleRio.Scripting.Base;
using IronPython.Runtime;
using JalleRio;
using JalleRio.Scripting.Commands.Inspection;

namespace JalleRio.Scripting.Engines
{
    public class InspectEngine : GainseekerWinEngine
    {
        public InspectEngine(DRANERELMain main, Dictionary<string, object> serialPersist, Panel host = null) : base(main, serialPersist, host)
        {
            SerialPersist = serialPersist;
        }

        public static new List<Tuple<String, Type>> GetTypes()
        {
            List<Tuple<String, Type>> retval = GainseekerEngine.GetTypes();

            // "testid" and "cancelsubmit" are registered with plain object as their type, unlike
            // "inspect".
            retval.Add(Tuple.Create("inspect", typeof (InspectionRepresentation)));
            retval.Add(Tuple.Create("testid", typeof(System.Object)));
            retval.Add(Tuple.Create("cancelsubmit", typeof(System.Object)));
             
            return retval;
        }

        public Dictionary<String, Object> SerialPersist { get; private set; }

    }
}

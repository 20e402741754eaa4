/*
 * Script engine that shows its UI through GainseekerWinEngine, starts from an empty serial-persist
 * dictionary, and adds a "dashboard" entry for DashboardCommand to the base engine's script types.
 */
using System;
using System.Collections.Generic;
using JalleRio.Scripting.Commands.GSCharts;
using JalleRio.Scripting.Base;

using IronPython.Runtime;
using JalleRio.Scripting.Display;
using System.Windows.Forms;

namespace JalleRio.Scripting.Engines
{
    public class DashboardEngine : GainseekerWinEngine
    {
        public DashboardEngine(DRANERELMain main, Control host) : base(main, new Dictionary<string, object>(), host)
        {
        }

        /// <summary>
        /// Hides the inherited static GetTypes.
        /// </summary>
        public static new List<Tuple<String, Type>> GetTypes()
        {
            List<Tuple<String, Type>> retval = GainseekerEngine.GetTypes();
            retval.Add(Tuple.Create("dashboard", typeof(DashboardCommand)));
            return retval;
        }
    }
}

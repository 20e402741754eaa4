/*
 * Exposes dashboard actions to scripts by calling host-supplied callbacks. refresh and close
 * always end the running script afterwards by throwing UserStopException. The two open commands do
 * so only when clearAll is true; otherwise the script keeps running.
 */
using System;
using JalleRio.Scripting.Base;

namespace JalleRio.Scripting.Commands.GSCharts
{
    public class DashboardCommand : CommandBase
    {
        private readonly Action _refresh;
        private readonly Action _close;
        private readonly Action<string,bool,bool> _openDesktop;
        private readonly Action<string, bool, bool> _openDashboard;

        public DashboardCommand(DEState state, Action refresh, Action close, Action<string,bool,bool> openDesktop, Action<string, bool, bool> openDashboard)
            : base(state)
        {
            this._refresh = refresh;
            this._close = close;
            this._openDesktop = openDesktop;
            this._openDashboard = openDashboard;
        }

        [System.Diagnostics.DebuggerNonUserCode]
        public void refresh()
        {
            this._refresh();
            // The throw comes after the callback, so the action has already run, and no script
            // statement after refresh() executes.
            throw new UserStopException();
        }
        [System.Diagnostics.DebuggerNonUserCode]
        public void close()
        {
            this._close();
            throw new UserStopException();
        }
        [System.Diagnostics.DebuggerNonUserCode]
        public void opendesktop(string name, bool showEdit=false, bool clearAll = false)
        {
            this._openDesktop(name, showEdit, clearAll);
            // Only clearing everything ends the script; a plain open lets the following statements
            // continue.
            if (clearAll)
                throw new UserStopException();
        }
        [System.Diagnostics.DebuggerNonUserCode]
        public void opendashboard(string name, bool showEdit = false, bool clearAll = false)
        {
            this._openDashboard(name, showEdit, clearAll);
            if (clearAll)
                throw new UserStopException();
        }
    }
}

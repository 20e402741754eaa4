using System;
using System.Collections.Generic;
using JalleRio.Scripting.Base;

using IronPython.Runtime;
using JalleRio.Scripting.Display;
using System.Windows.Forms;

namespace JalleRio.Scripting.Engines
{
    /// <summary>
    /// Script engine for background external data collection; it normally has no host panel, so
    /// most display requests are refused instead of shown.
    /// </summary>
    public class ExternalDataEngine : GainseekerWinEngine
    {
        public ExternalDataEngine(DRANERELMain main, Control host) : base(main, new Dictionary<string, object>(), host)
        {
        }

        public static List<Tuple<String, Type>> GetTypes()
        {            
            return GainseekerEngine.GetTypes();
        }

        //extdata shouldn't be showing a dialog, but if it did the wait would be a problem with the current implementation
        protected override void HandleRequest(Display.Request request)
        {
            //no host? no showing the main form result
            if (host == null)
            {
                if (request is ErrorRequest)
                {
                    // Error reports are still shown without a host, as a modal dialog on the
                    // calling thread.
                    ScriptErrorDialog dlg = new ScriptErrorDialog(((ErrorRequest)request).ErrorMessage, ((ErrorRequest)request).ErrorDetail);
                    dlg.ShowDialog();
                }
                else HostMsgr.Send(new TerminateResponse("No host is available to handle display requests"));
                return;
            }

            base.HandleRequest(request);

        }
    }
}

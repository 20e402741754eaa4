/*
 * Runs scripts for the host. Designs are turned into script text by ScriptGenerator and run on the
 * base engine, whose global variables are the command objects built in GetVariables. Construction
 * creates a display messenger for scripts and a host messenger for this side over one shared pair
 * of request and response queues, and requests reaching the host side are routed to the
 * overridable HandleRequest. Syntax and runtime errors are formatted with the script label and
 * line, logged, and then passed to HandleError when it is set, or otherwise to the display as an
 * ErrorRequest. Disposing releases the host messenger.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using JalleRio.Scripting.Base;
using JalleRio.Scripting.Commands;
using JalleRio.Scripting.Design;
using JalleRio.Scripting.Display;
using JalleRio.Scripting.Generation;

namespace JalleRio.Scripting.Engines
{
    public class GainseekerEngine : ScriptEngineAsync, IDisposable
    {
        /// <summary>
        /// Script-side end of the messenger pair. Every display command object, and every error
        /// report not taken by HandleError, goes through it.
        /// </summary>
        protected IDisplayAsync Display;
        protected HostMessenger HostMsgr;
        /// <summary>
        /// Optional name inserted into error messages as " in script '&lt;label&gt;'". Null or
        /// empty leaves that part out.
        /// </summary>
        public string ScriptLabel;

        /// <summary>
        /// Passed by reference to the SerialShell built in GetVariables, so the caller supplies and
        /// keeps this same dictionary instance.
        /// </summary>
        private readonly Dictionary<string, object> serialPersist;
        /// <summary>
        /// When set, receives the summary and detail of syntax and runtime errors instead of the
        /// display.
        /// </summary>
        public Action<string, string> HandleError = null;

        public GainseekerEngine(DRANERELMain main, Dictionary<string, object> serialPersist) : base(main)
        {
            setupMessenger();
            this.serialPersist = serialPersist;
        }

        private void setupMessenger()
        {
            // Both messengers below are constructed over this one pair of queues, which links the
            // script-side display to the host side.
            var scriptReqs = new ConcurrentQueue<Request>();
            var scriptResps = new ConcurrentQueue<Response>();

            var scriptMsgr = new ConcurrentMessenger(scriptReqs, scriptResps);
            var hostMsgr = new ConcurrentMessenger(scriptReqs, scriptResps);
            Display = new ScriptMessenger(hostMsgr);
            HostMsgr = new HostMessenger(scriptMsgr);
            // Requests arriving on the host messenger go to HandleRequest, which does nothing
            // unless a subclass overrides it.
            HostMsgr.RequestReceived += HandleRequest;
        }

        protected DisplayCmdAsync GetDisplay()
        {
            // A new DisplayCmdAsync is created on each call. GetVariables calls this once, so all
            // commands that use the display share one instance.
            return new DisplayCmdAsync(State, Display);
        }

        public void Execute(ScriptDesign design)
        {
            Execute(design, true);
        }

        /// <summary>
        /// Generates the script text from the design and then runs it as raw code.
        /// </summary>
        public void Execute(ScriptDesign design, bool reset)
        {
            var code = ScriptGenerator.Generate(design);
            Execute(code, reset);
        }

        public void Execute(string code)
        {
            Execute(code, true);
        }

        public bool isThreaded
        {
            // Always reports true; nothing changes it.
            get { return true; }
        }

        public void Execute(string code, bool reset)
        {
            // When reset is true, the base engine's Reset runs before the code. Passing false runs
            // the code without that call.
            if (reset)
            {
                Reset();
            }
            Engine.Execute(code);
        }

        protected override void SyntaxError(string code, int line, int column, string message)
        {
            var msg = "A syntax error occurred";
            if (!String.IsNullOrEmpty(ScriptLabel))
            {
                msg += String.Format(" in script '{0}'", ScriptLabel);
            }
            msg += " at line " + line + " with message \"" + message + "\"";
            log.Warn(msg);
            // HandleError and the display are alternatives. The early return keeps an error from
            // being reported to both.
            if (HandleError != null)
            {
                HandleError(msg, message);
                return;
            }
            Display.Send(new ErrorRequest(msg, message));
            
        }

        protected override void RuntimeError(int line, string func, string exceptionmsg, string exceptiondetail)
        {
            var msg = "An error occurred";
            if (!String.IsNullOrEmpty(ScriptLabel))
            {
                msg += String.Format(" in script '{0}'", ScriptLabel);
            }
            msg += " at line " + line + " with message \"" + exceptionmsg + "\"";
            log.Warn(msg);
            if (HandleError != null)
            {
                // Unlike SyntaxError, the detail passed on is exceptiondetail, while exceptionmsg
                // appears only inside the summary.
                HandleError(msg, exceptiondetail);
                return;
            }
            Display.Send(new ErrorRequest(msg, exceptiondetail));
        }

        protected override List<Tuple<string, Object>> GetVariables()
        {
            // Each pair is a global name that scripts use and the object behind it. The names must
            // match those emitted by ActionGenerator and FormGenerator, such as retrspc, retrdms,
            // sql, serial, disp, mtconnect, opc and misc.
            var variables = new List<Tuple<string, Object>>();

            var legacyretr = new RetrievalSPC(State);
            var dyretr = new RetrievalDMS(State);
            // One display command object is shared by email, serial, disp, linechart and barchart.
            var display = GetDisplay();

            variables.Add(Tuple.Create<string, Object>("email", new EmailCommand(State, display)));
            variables.Add(Tuple.Create<string, Object>("opc", new OPCClient(State)));
            variables.Add(Tuple.Create<string, Object>("login", new DRANERELLogin(State)));
            variables.Add(Tuple.Create<string, Object>("serial", new SerialShell(State, display, serialPersist)));
            variables.Add(Tuple.Create<string, Object>("disp", display));
            variables.Add(Tuple.Create<string, Object>("linechart", new LineChart(State, display)));
            variables.Add(Tuple.Create<string, Object>("barchart", new BarChart(State, display)));
            variables.Add(Tuple.Create<string, Object>("cmdargs", new CommandArgs(State)));
            variables.Add(Tuple.Create<string, Object>("sql", new SQLShell(State)));
            variables.Add(Tuple.Create<string, Object>("tcp", new TCPShell(State)));
            variables.Add(Tuple.Create<string, Object>("file", new FileHandler(State)));

            variables.Add(Tuple.Create<string, Object>("retrspc", legacyretr));
            variables.Add(Tuple.Create<string, Object>("retrdms", dyretr));

            // The stats objects receive the same retrieval instances that are registered as
            // retrspc and retrdms, so settings a script makes on those retrieval objects are held
            // by the objects the stats commands use.
            variables.Add(Tuple.Create<string, Object>("statspc", new StatsCmdSPCDynamic(State, legacyretr)));
            variables.Add(Tuple.Create<string, Object>("statdms", new StatsCmdDMSDynamic(State, dyretr)));

            // misc is the only command that is given the engine itself as well as the state.
            variables.Add(Tuple.Create<string, Object>("misc", new MiscCmd(State, Engine)));
            variables.Add(Tuple.Create<string, Object>("dataspc", new DataSPC(State)));
            variables.Add(Tuple.Create<string, Object>("datadms", new DataDMS(State)));

            variables.Add(Tuple.Create<string, Object>("hsidate", new DRANERELDatetime(State)));
            variables.Add(Tuple.Create<string, Object>("mtconnect", new Commands.MTConnect(State)));
            variables.Add(Tuple.Create<string, Object>("error", new ErrorHandler(State)));

            variables.Add(Tuple.Create<string, Object>("traceability", new Traceability(State)));

            variables.Add(Tuple.Create<string, Object>("stdspc", new SPCStd(State)));
            variables.Add(Tuple.Create<string, Object>("stddms", new DMSStd(State)));
            variables.Add(Tuple.Create<string, Object>("correctiveaction", new CorrectiveActions(State)));

            return variables;
        }

        /// <summary>
        /// Lists the 25 command objects by enum value, one for each object registered in
        /// GetVariables. Some enum names differ from the script names: display for disp, datetime
        /// for hsidate, spcstd for stdspc and dmsstd for stddms. It is static, so it needs no
        /// engine instance.
        /// </summary>
        public static List<Tuple<string, Type>> GetTypes()
        {
            var values = new List<DRANERELCmdObj> {
				DRANERELCmdObj.email,
				DRANERELCmdObj.opc, 
				DRANERELCmdObj.login, 
				DRANERELCmdObj.cmdargs, 
				DRANERELCmdObj.serial, 
				DRANERELCmdObj.barchart, 
				DRANERELCmdObj.linechart, 
				DRANERELCmdObj.display, 
				DRANERELCmdObj.tcp, 
				DRANERELCmdObj.file, 
				DRANERELCmdObj.sql,
				DRANERELCmdObj.datetime,
                DRANERELCmdObj.error,
                DRANERELCmdObj.mtconnect,
                DRANERELCmdObj.statspc,
                DRANERELCmdObj.statdms,
                DRANERELCmdObj.retrdms,
                DRANERELCmdObj.retrspc,
                DRANERELCmdObj.misc,
                DRANERELCmdObj.dataspc,
                DRANERELCmdObj.datadms,
                DRANERELCmdObj.traceability,
                DRANERELCmdObj.spcstd,
                DRANERELCmdObj.dmsstd,
                DRANERELCmdObj.correctiveaction
			};

            return ScriptName.GetDRANERELObjTypeList(values);
        }

        /// <summary>
        /// Empty hook for requests that reach the host messenger; subclasses override it to serve
        /// those requests.
        /// </summary>
        protected virtual void HandleRequest(Request request)
        {
        }

        public virtual void Dispose()
        {
            // Only the host messenger is disposed here. This method does not touch the display
            // messenger or the queues.
            HostMsgr.Dispose();
        }
    }
}

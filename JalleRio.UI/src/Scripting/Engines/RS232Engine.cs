/*
 * Base engine for serial device scripts. It gives scripts a serial shell and a file handler, sends
 * syntax and runtime errors to ShowError, and answers display requests with dialogs. Execute turns
 * a device profile into script text, optionally after port setup code, sets the part and cell
 * variables, and runs it; GetResult then reads the script's result variable as a number. Each
 * Execute hands its own persist dictionary to the serial shell.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using System.Windows.Forms;

using Microsoft.Scripting;
using Microsoft.Scripting.Hosting;
using System.Dynamic;

using NLog;
using IronPython.Hosting;

using JalleRio.Scripting.Commands;
using JalleRio.Scripting.Display;
using JalleRio.Retrieval;
using System.Windows;
using JalleRio.Scripting.Generation;
using JalleRio.Scripting.Design;

namespace JalleRio.Scripting.Engines
{
    public abstract class RS232Engine : DisplayEngineSync, IDisplaySync
    {
        Dictionary<string, object> persistDict;
        public RS232Engine(DRANERELMain main, Dictionary<string, object> persistDict) : base(main)
        {
            State.SetConsole(base.Console);
            this.persistDict = persistDict;
        }

        protected override void RuntimeError(int line, string func, string exceptionmsg, string exceptiondetail)
        {
            ShowError("Runtime error at line: " + line + " with error message:" + exceptionmsg);
        }
        protected override void SyntaxError(string code, int line, int column, string message)
        {
            ShowError("Error Line: " + line + " Message:" + message);
        }

        /// <summary>
        /// Shows a script error on the thread that ran the script.
        /// </summary>
        protected virtual void ShowError(string msg)
        {
            DRANERELMsg.Show(msg);
        }

        protected override List<Tuple<string, object>> GetVariables()
        {
            List<Tuple<string, object>> retlist = new List<Tuple<string, object>>();
            retlist.Add(Tuple.Create<string, Object>("serial", new SerialShell(base.State, (DisplayCmd)base.GetDisplay(this), persistDict)));
            retlist.Add(Tuple.Create<string, Object>("file", new FileHandler(base.State)));
            return retlist;
        }

        public static List<Tuple<string, Type>> GetTypes()
        {
            // Returns the script object types with the display and serial entries removed.
            List<DRANERELCmdObj> removeObjS = new List<DRANERELCmdObj>(new DRANERELCmdObj[] { DRANERELCmdObj.display, DRANERELCmdObj.serial });
            return ScriptName.GetDRANERELObjTypeList(removeObjS);
        }

        #region IDisplaySync Members

        public Display.Response RespondToRequest(Request request)
        {
            switch (request.ReqType)
            {
                case Request.RequestType.sstatus:
                    // The status dialog opens on its own task, so this call returns at once rather
                    // than waiting for it to close.
                    Task.Factory.StartNew(() => 
                    {
                        SerialStatusDlg dlg = new SerialStatusDlg((SerialStatusRequest)request);
                        dlg.Shown += (sender, e) => { dlg.Activate(); };
                        dlg.ShowDialog();
                    });
                    break;
                case Request.RequestType.msg:
                    // The message dialog is modal and blocks until closed; other request types are
                    // ignored, and every case returns null.
                    LargeMsgDlg dlgobj = new LargeMsgDlg(((MessageRequest)request).Message, null);
                    dlgobj.ShowDialog();
                    break;
            }
            return null;
        }

        public double? GetResult()
        {
            dynamic retObj;
            double retVal;
            if (Engine.TryGetVariable("result", out retObj))
            {
                // A number comes back only when the script set result to something whose text
                // parses as a double, such as 12.5 or "12.5"; a missing, null or non-numeric
                // result gives null.
                if (retObj != null)
                    if (double.TryParse(retObj.ToString(), out retVal))
                    {
                        return retVal;
                    }
            }
            return null;
        }

        #endregion

        protected void Execute(RS232DeviceProfile profile, string partno, string descript, int subgroup, string celllabel, bool doSerialSetupCode, bool closePort, Dictionary<string, object> persistDict)
        {
            string code = "";
            if (doSerialSetupCode)
            {
                code += ActionGenerator.GenSerialSetupCode(profile, includeOpenCheck: true);
            }

            Engine.SetVariable("partno", partno);
            Engine.SetVariable("descript", descript);
            Engine.SetVariable("subgroup", subgroup);
            Engine.SetVariable("celllabel", celllabel);

            // The shell comes from the serial variable set by GetVariables and is given this
            // call's dictionary, not the one the engine holds.
            SerialShell serial = (SerialShell)Engine.GetVariable("serial");
            serial.UpdatePersist(persistDict);

            string msgOut = profile.Message;
            // With both a message and a write target, the message is evaluated by the script
            // engine and shown first. The profile's message is swapped for blanks while the device
            // code is generated, then restored.
            if (!string.IsNullOrEmpty(profile.Message) && !string.IsNullOrEmpty(profile.WriteTo))
            {
                profile.Message = "     ";
                Engine.Execute("getmsgresult = " + GenHelpers.AddQuotes(msgOut, true));
                DRANERELMsg.Show((string)Engine.GetVariable("getmsgresult"), true);
            }

            code += ActionGenerator.GenDeviceProfileCode(profile, closePort);
            profile.Message = msgOut; // Put message back in.

            Engine.Execute(code);
        }


        /// <summary>
        /// Only serial shells created by later GetVariables calls receive this dictionary; Execute
        /// passes its own dictionary to the shell directly.
        /// </summary>
        public void UpdatePersist(Dictionary<string, object> persistDict)
        {
            this.persistDict = persistDict;
        }
    }
}

/*
 * Shows script UI requests on the thread that owns a host control and sends results back through
 * HostMsgr. When a host is set, HandleRequest runs each request on that thread with Invoke and
 * dispatches it by type to helpers for forms, messages, email, serial status, and file or
 * part-number dialogs. A form either replaces the host's children with a MasterDisplay, which
 * keeps the originals in savedControls until RestoreControls puts them back, or goes into a reused
 * popout window. Popouts close when the host's handle is destroyed, and Dispose detaches that
 * handler and disposes the current display.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using JalleRio.Scripting.Base;

using IronPython.Runtime;
using JalleRio.Scripting.Display;
using System.Windows.Forms;

namespace JalleRio.Scripting.Engines
{
    /// <summary>
    /// A script engine that is capable of displaying forms and shows messages for Actions
    /// 
    /// NOTE: You MUST call engine Dispose upon script completion so the engine can clean up and quit asking for display requests
    /// 
    /// </summary>
    public class GainseekerWinEngine : GainseekerEngine, IDebuggable
    {

        /// <summary>
        /// Control whose thread runs every request and whose children are swapped for in-host
        /// forms; while it is null, HandleRequest only logs.
        /// </summary>
        protected Control host;
        /// <summary>
        /// The host's children from before any script display, captured by the first in-host form
        /// and null again once RestoreControls puts them back.
        /// </summary>
        private List<Control> savedControls;

        /// <summary>
        /// Popout for forms that wait for input; the display's button click closes it.
        /// </summary>
        private Form DialogPopout;
        /// <summary>
        /// Popout for forms that don't wait for input; a RemoveFrame request closes it, and later
        /// floating forms reuse it until it is disposed.
        /// </summary>
        private Form FloatingPopout;

        /// <summary>
        /// Display built by the latest form request; it is disposed before the next one is built,
        /// and on Dispose.
        /// </summary>
        private MasterDisplay display;


        /// <summary>
        /// Create a GainseekerWinEngine
        /// </summary>
        /// <param name="main">DRANEREL Main</param>
        /// <param name="serialPersist">Serializer data to fill up the scripts memory</param>
        /// <param name="host">The host panel for the engine to swap its display forms out in</param> 
        public GainseekerWinEngine(DRANERELMain main, Dictionary<string, object> serialPersist, Control host = null) : base(main, serialPersist)
        {
            // Hooks HandleDestroyed so that popups close along with the host's window.
            SetPanelHost(host);
        }

        /// <summary>
        /// Closes whichever popouts are visible, through Invoke when called off the popout's own
        /// thread, since a form must be closed on the thread that created it.
        /// </summary>
        public void ClosePopups()
        {
            //close any popup forms opened by a frame request
            if (DialogPopout != null && DialogPopout.Visible)
            {
                if (DialogPopout.InvokeRequired)
                {
                    DialogPopout.Invoke(new MethodInvoker(() => { DialogPopout.Close(); }));
                }
                else DialogPopout.Close();
            }

            if (FloatingPopout != null && FloatingPopout.Visible)
            {
                if (FloatingPopout.InvokeRequired)
                {
                    FloatingPopout.Invoke(new MethodInvoker(() => { FloatingPopout.Close(); }));
                }
                else FloatingPopout.Close();
            }
        }

        /// <summary>
        /// Operations that either break the engine or that require cleaning up undisposed engines 
        /// 
        /// MUST be called upon script completion
        /// </summary>
		public override void Dispose()
        {
            base.Dispose();

            if (host != null)
            {
                // Removing a new delegate for the same method and instance detaches the one added
                // by SetPanelHost, because delegates compare by target and method.
                host.HandleDestroyed -= new EventHandler(panelHost_HandleDestroyed);
            }

            DisposeDisplay();
        }

        protected override void HandleRequest(Display.Request request)
        {

            log.Info(String.Format("UI {0} request recieved", request.ReqType));
            try
            {

                // With no host there is no thread to show UI on, so the request is only logged and
                // no response is sent.
                if (host != null)
                {

                    // Invoke blocks until the delegate finishes on the host's thread, and an
                    // exception thrown inside it reaches the catch below, which logs it.
                    host.Invoke(new MethodInvoker(() =>
                    {
                        switch (request.ReqType)
                        {
                            case Request.RequestType.Form:
                                FormRequest fdReq = request as FormRequest;
                                SetupForm(fdReq);
                                break;

                            // Only the floating popout is removed, and no response is sent.
                            case Request.RequestType.RemoveFrame:
                                if (FloatingPopout != null)
                                {
                                    FloatingPopout.Close();
                                }
                                break;

                            case Request.RequestType.Error:
                                ScriptErrorDialog dlg = new ScriptErrorDialog(((ErrorRequest)request).ErrorMessage + "\r\nExecution has now halted.", ((ErrorRequest)request).ErrorDetail);
                                dlg.ShowDialog();

                                // After the modal error dialog is dismissed, the host's original
                                // controls return and both popouts close; no response is sent.
                                RestoreControls();
                                if (DialogPopout != null && DialogPopout.Visible)
                                    DialogPopout.Close();
                                if (FloatingPopout != null && FloatingPopout.Visible)
                                    FloatingPopout.Close();
                                break;

                            case Request.RequestType.Message:

                                int result = DoMessage((MessageRequest)request);
                                HostMsgr.Send(new MessageResponse(result));
                                break;

                            case Request.RequestType.Email:
                                EmailResponse eResult = DoEmail((EmailRequest)request);
                                HostMsgr.Send(eResult);
                                break;

                            case Request.RequestType.SerialStatus:
                                SerialStatusRequest serialReq = (SerialStatusRequest)request;
                                if (!serialReq.IsFinished)
                                {
                                    SerialStatusDlg sdlg = new SerialStatusDlg(serialReq);
                                    // The empty response goes out before the modal dialog opens,
                                    // so the script resumes while the dialog stays up; a finished
                                    // status shows nothing and sends nothing.
                                    HostMsgr.Send(new EmptyResponse());
                                    sdlg.ShowDialog();

                                }

                                break;
                            case Request.RequestType.Dialog:

                                HandleDialogs((DialogRequest)request);
                                break;

                            default:
                                // Unsupported types are logged by the catch below and get no
                                // response.
                                throw new NotImplementedException("This request type is not supported by asynchronous operations");

                        }
                    }));
                }
            }
            catch (Exception e)
            {
                log.Error(e, "UI request error");
            }
        }

        /// <summary>
        /// In edit mode, optionally prompts for a new part, then opens the standard editor and
        /// replies with the part name, which is null if the new-part prompt was cancelled.
        /// Otherwise it opens a picker and replies with the chosen part, parts or part/process
        /// pairs.
        /// </summary>
        private void DoPartnoDialog(PartnoDlgRequest req)
        {
            if (req.EditMode)
            {
                // Only the new-part prompts set this, so an existing part is never added to the
                // priority list.
                bool priority = false;

                string Part = req.PNName;
                if (!string.IsNullOrEmpty(Part))
                    Part = Part.Trim();

                string proc = req.ProcessName;
                if (!string.IsNullOrEmpty(proc))
                    proc = proc.Trim();

                if (req.isNew)
                {
                    if (req.SPC)
                    {
                        NewPartnoDlg pndlg = new NewPartnoDlg(Main.ADO(), Main.Config(), true);
                        pndlg.PartNumber = Part;
                        // Re-shows the prompt until the entered part doesn't exist yet, or until
                        // the user cancels, which sets Part to null and skips the editor.
                        while (true)
                        {
                            pndlg.ShowDialog();
                            if (pndlg.DialogResult == DialogResult.OK)
                            {
                                Part = pndlg.PartNumber;

                                priority = pndlg.AddToPriority();

                                if (SPCStandard.Exists(Main.ADO(), Main.Config(), Part, 0))
                                    DRANERELMsg.Show(DRANERELStrings.GetResourceString(Properties.Resources.ItemAlreadyExists, Main.Config().GetStr(CfgItem.partlabel), Part));
                                else break;
                            }
                            else
                            {
                                Part = null;
                                break;
                            }
                        }
                    }
                    else
                    {
                        NewPartnoDlg dmdlg = new NewPartnoDlg(Main.ADO(), Main.Config(), false);
                        dmdlg.Process = proc;

                        dmdlg.PartNumber = Part;
                        // Same loop, but a DMS standard is keyed by part and process together, so
                        // the process typed in the prompt counts as well.
                        while (true)
                        {
                            dmdlg.ShowDialog();
                            if (dmdlg.DialogResult == DialogResult.OK)
                            {
                                Part = dmdlg.PartNumber;
                                proc = dmdlg.Process;
                                priority = dmdlg.AddToPriority();

                                if (DMSStandard.Exists(Main.ADO(), Main.Config(), Part, proc))
                                    DRANERELMsg.Show(DRANERELStrings.GetResourceString(Properties.Resources.ItemAlreadyExists, Main.Config().GetStr(CfgItem.partlabel), Part + " " + proc));
                                else break;
                            }
                            else
                            {
                                Part = null;
                                break;
                            }
                        }
                    }

                }
                if (Part != null)
                {
                    string user = Main.User().UserValue(UserItem.AUTHUSERINFO);

                    SPCStandard spcstd = null;
                    DMSStandard dmsstd = null;
                    Form stdstd;
                    if (req.SPC)
                    {
                        // The standard is first loaded for the part; for a new part it is replaced
                        // by a newly constructed one with the part filled in.
                        spcstd = new SPCStandard(Main.ADO(), Main.Config(), Part, "0");
                        if (req.isNew)
                        {
                            spcstd = new SPCStandard(Main.ADO(), Main.Config(), false);
                            spcstd.IndexUDL = "0";
                            spcstd.PartNo = Part;
                        }
                        stdstd = new VStdDlg(Main.ADO(), Main.Config(), user, spcstd);
                    }
                    else
                    {
                        dmsstd = new DMSStandard(Main.ADO(), Main.Config(), Part, proc);
                        if (req.isNew)
                        {
                            dmsstd = new DMSStandard(Main.ADO(), Main.Config(), false);
                            dmsstd.PartNo = Part;
                            dmsstd.Process = proc;
                        }
                        stdstd = new EditDStdDlg(Main.Config(), dmsstd, req.isNew, false);
                    }

                    if (stdstd.ShowDialog() == DialogResult.OK)
                    {
                        string desc = "";
                        if (req.SPC)
                        {
                            desc = spcstd.Description;
                        }
                        else
                        {
                            desc = dmsstd.Process;
                        }
                        // Runs only after the editor was confirmed; the entry's description is the
                        // SPC standard's description, or the process name for DMS.
                        if (priority)
                        {
                            DRANERELPriority.AddItem(Main.ADO(), Main.Config(), user, Part, desc, req.SPC);
                        }
                    }
                }

                // Part is returned even when the standard editor was cancelled.
                PartnoResponse resp = new PartnoResponse();
                resp.Result = Part;
                HostMsgr.Send(resp);
            }
            else
            {
                // Result stays unset when the picker is cancelled.
                PartnoResponse resp = new PartnoResponse();

                if (req.SPC)
                {
                    // The constructor argument picks the picker's mode: a string list for many
                    // parts, a string for one part, a list of string arrays for many part/process
                    // pairs, and two strings for one pair.
                    if (req.MultiSelect)
                    {
                        PickPartDlg pdlg = new PickPartDlg(new List<string>());
                        pdlg.SetSearchString(req.PNName);
                        if (pdlg.ShowDialog() == DialogResult.OK)
                        {
                            resp.Result = pdlg.PartNumbers();
                        }
                    }
                    else
                    {
                        PickPartDlg pdlg = new PickPartDlg("");
                        pdlg.SetSearchString(req.PNName);
                        if (pdlg.ShowDialog() == DialogResult.OK)
                            resp.Result = pdlg.PartNumber();
                    }
                }
                else
                {
                    if (req.MultiSelect)
                    {
                        PickPartDlg pdlg = new PickPartDlg(new List<string[]>());
                        pdlg.SetSearchString(req.PNName);
                        if (pdlg.ShowDialog() == DialogResult.OK)
                            resp.Result = pdlg.PartProcesses();
                    }
                    else
                    {
                        PickPartDlg pdlg = new PickPartDlg("", "");
                        pdlg.SetSearchString(req.PNName);
                        if (pdlg.ShowDialog() == DialogResult.OK)
                            resp.Result = pdlg.PartProcess();
                    }
                }
                HostMsgr.Send(resp);
            }

        }

        /// <summary>
        /// Shows a save or open dialog and replies with the chosen paths, or with null when it is
        /// cancelled.
        /// </summary>
        private void DoFileDialog(FileDlgRequest req)
        {
            List<String> result = null;

            FileDialog fdial;
            if (req.SaveFile)
            {
                fdial = new SaveFileDialog();
            }
            else
            {
                // Multiselect is set only on the open dialog, so save requests ignore it.
                fdial = new OpenFileDialog();
                ((OpenFileDialog)fdial).Multiselect = req.Multiselect;
            }

            //directory is set
            if (!string.IsNullOrWhiteSpace(req.StartDirectory))
                fdial.InitialDirectory = req.StartDirectory;

            //set some filters
            string str = "";
		    // Only entries containing "|" are kept, because a FileDialog filter is built from
		    // description|pattern pairs. For example, ["Text|*.txt", "", "*.csv", "All|*.*"] gives
		    // "Text|*.txt|All|*.*".
		    foreach (string name in from x in req.FileExtensions where !string.IsNullOrWhiteSpace(x) && x.Contains("|") select x)
		    {
		        // Pairs are joined with "|"; a separator goes before every kept entry but the
		        // first.
		        if (str.Length > 0)
		            str += "|";
		        str += name;
		    }
		    
		    // An empty string leaves the dialog without filters.
		    fdial.Filter = str;

            // FileNames holds each selected file, or a single entry when multiselect is off.
            if (fdial.ShowDialog() == DialogResult.OK)
                result = fdial.FileNames.ToList();

            HostMsgr.Send(new FileDialogResponse(result));

        }

        /// <summary>
        /// Shows a message with up to three buttons. It returns 0 for a plain message, 0 or 1 for
        /// two buttons, and the dialog's own integer result for three.
        /// </summary>
        private int DoMessage(MessageRequest mreq)
        {
            string message = mreq.Message;

            string title = mreq.Title;

            // Without first-button text the message is plain, and dismissing it returns 0.
            if (string.IsNullOrWhiteSpace(mreq.Btn1Text))
            {
                LargeMsgDlg lmsg = new LargeMsgDlg(message, title);
                // Alert mode needs both the flag and a non-empty colour.
                if (mreq.Alert && !mreq.AlertColor.IsEmpty)
                    lmsg.ActivateAlertMode(mreq.AlertColor);
                lmsg.ShowDialog();
                return 0;
            }
            else if (string.IsNullOrWhiteSpace(mreq.Btn2Text))
            {

                // A lone first button gets OK as its second, so every button dialog has at least
                // two buttons; this also writes into the request.
                mreq.Btn2Text = DlgStr.BtnOk;

            }

            if (string.IsNullOrWhiteSpace(mreq.Btn3Text))
            {
                LargeMsgDlgTwoButton tmsg = new LargeMsgDlgTwoButton(message, title, mreq.Btn1Text, mreq.Btn2Text);

                // A DialogResult of OK returns 0, and any other result returns 1.
                if (tmsg.ShowDialog() == DialogResult.OK)
                    return 0;
                else return 1;
            }

            //3 part message
            LargeMsgDlgThreeBtn tmsg1 = new LargeMsgDlgThreeBtn(message, title, mreq.Btn1Text,
                                                            mreq.Btn2Text, mreq.Btn3Text);
            // Reached only when all three texts are set, the second possibly defaulted to OK.
            tmsg1.ShowDialog();
            return tmsg1.GetIntResult();
        }

        /// <summary>
        /// Fills the email dialog from the request and replies with what the user left in it.
        /// Result stays 0 when the dialog is confirmed; on cancel it is -1 and the other fields are
        /// left unset.
        /// </summary>
        private EmailResponse DoEmail(EmailRequest mreq)
        {
            EmailResponse defaultresponse = new EmailResponse(0);
            string addresses = String.Empty;
            foreach (string s in mreq.To)
            {
                // Each recipient gets a trailing separator, so ["first", "second"] becomes
                // "first;second;".
                addresses += s + ";";
            }



            List<ListItem> deftach = new List<ListItem>();
            if (mreq.Attachments != null && mreq.Attachments.Count > 0)
            {
                foreach (string s in mreq.Attachments)
                {
                    ListItem attachment = new ListItem(s, null);
                    deftach.Add(attachment);
                }
            }

            
            // HTML maps to format 1 and plain text to 2, which matches the Format != 2 test below;
            // the last argument is true only when attachments were given.
            EmailDlg edlg = new EmailDlg(addresses, mreq.From, mreq.Subject, mreq.Body, mreq.HTML ? 1 : 2, deftach, deftach.Count > 0);
            edlg.HideChkAttachments();
            DialogResult result = edlg.ShowDialog();
            if (result == DialogResult.Cancel)
            {
                defaultresponse.Result = -1;
                return defaultresponse;
            }

            string[] out_adds = edlg.To.Split(';');
            List retadds = new List();

            foreach (string s in out_adds)
            {
                // Blank pieces, such as the one after the trailing ';', are dropped; the pieces
                // that are kept are not trimmed.
                if (s.Trim().Length > 0)
                    retadds.Add(s);
            }

            defaultresponse.To = retadds;

            defaultresponse.From = edlg.From;
            defaultresponse.Subject = edlg.Subject;
            defaultresponse.Body = edlg.Comment;
            defaultresponse.HTML = edlg.Format != 2;
            defaultresponse.Attachments = edlg.SelectedFiles;

            return defaultresponse;
        }

        /// <summary>
        /// Builds a MasterDisplay for the descriptor and shows it either in a popout or in place of
        /// the host's children.
        /// </summary>
        private void SetupForm(FormRequest request)
        {         
            host.Enabled = true;
            DisposeDisplay();

            var descriptor = request.Descriptor;
            display = new MasterDisplay(descriptor, Console);
            // This handler answers a waiting form: it restores the host's original controls, sends
            // a FormResponse built from the descriptor, and closes the dialog popout for waiting
            // popouts.
            display.ButtonClicked += (mysender, myargs) =>
                 {

                     RestoreControls();

                     FormResponse resp = new FormResponse(descriptor);

                     HostMsgr.Send(resp);

                     //close the popout frames
                     if (descriptor.WaitForInput && descriptor.IsPopout)
                     {
                         DialogPopout.Close();
                     }
                 };


            if (descriptor.IsPopout)
            {
                if (descriptor.WaitForInput)
                {
                    // A waiting popout sends nothing here; the reply comes from the button
                    // handler.
                    DialogPopout = SetupPopout(DialogPopout, display, descriptor);
                }
                else
                {
                    FloatingPopout = SetupPopout(FloatingPopout, display, descriptor);

                    // A floating popout doesn't hold up the script, so it is answered at once.
                    HostMsgr.Send(new EmptyResponse());
                }
                //else show it in the host form

            }
            else
            {
                bool hassaves = true;

                // Only the first in-host form saves the host's children. Later forms find their
                // predecessor's display there and dispose it, so savedControls keeps the controls
                // from before any script display.
                if (savedControls == null)
                {
                    hassaves = false;
                    savedControls = host.Controls.Cast<Control>().ToList();
                }

                List<Control> ctllist = host.Controls.Cast<Control>().ToList();
                // Clear removes controls without disposing them, which keeps the saved originals
                // usable.
                host.Controls.Clear();

                if (hassaves)
                    DisposeAllChildren(ctllist);

                host.Controls.Add(display);
                display.Focus();

                //make sure the MyScriptsMain form or whatever it is gets focus back
                Form main = host.FindForm();
                main.BringToFront();

                //even though we aren't giving any response here, we need to send something for the GUI
                //to return to being active
                if (!descriptor.WaitForInput)
                {
                    HostMsgr.Send(new EmptyResponse());
                }
            }
        }

        private void DisposeDisplay()
        {
            if (display == null)
                return;

            display.Dispose();
        }

        private void DisposeAllChildren(IEnumerable<Control> controls)
        {
            foreach (Control ctl in controls)
            {
                ctl.Dispose();
            }
        }

        /// <summary>
        /// Puts the host's original children back and clears savedControls so that the next in-host
        /// form saves them again. The removed display is disposed by the next SetupForm or by
        /// Dispose, not here.
        /// </summary>
        private void RestoreControls()
        {
            if (savedControls != null)
            {
                host.Controls.Clear();
                host.Controls.AddRange(savedControls.ToArray());
                savedControls = null;
            }
        }

        /// <summary>
        /// Sets a descriptor to popout well wherever
        /// </summary>
        private Form SetupPopout(Form popout, Control display, FormDescriptor descriptor)
        {
            // A popout is rebuilt when it is missing or disposed, as a non-modal form is once
            // closed; otherwise its old content is cleared and the window is reused.
            if (popout == null || popout.IsDisposed)
            {
                popout = new Form();
                popout.StartPosition = FormStartPosition.Manual;
                popout.FormBorderStyle = FormBorderStyle.FixedDialog;
                // No close box appears in the title bar, so the popout is closed by a button
                // click, RemoveFrame, an error or ClosePopups.
                popout.ControlBox = false;
                popout.TopMost = true;
            }
            else popout.Controls.Clear();

            popout.Text = descriptor.Caption;

            var curpos = popout.DesktopLocation;
            // Position and size change only when they differ from the descriptor.
            if (curpos.X != descriptor.XPos || curpos.Y != descriptor.YPos)
                popout.DesktopLocation = new Point(descriptor.XPos, descriptor.YPos);

            if (popout.Height != descriptor.Height)
                popout.Height = descriptor.Height;
            if (popout.Width != descriptor.Width)
                popout.Width = descriptor.Width;

            popout.Controls.Add(display);
            // Show is non-modal, so Invoke returns while the popout stays open.
            popout.Show();
            return popout;
        }

        /// <summary>
        /// Popouts are separate top-level forms, so without this they would stay open after the
        /// host's window is gone.
        /// </summary>
        private void panelHost_HandleDestroyed(object sender, EventArgs e)
        {
            ClosePopups();
        }

        /// <summary>
        /// Sets GUI frame host
        /// </summary>
        public void SetPanelHost(System.Windows.Forms.Control host)
        {
            // A null host is allowed; HandleRequest then only logs requests.
            this.host = host;

            if (host != null)
            {
                host.HandleDestroyed += new EventHandler(panelHost_HandleDestroyed);
            }
        }

        /// <summary>
        /// Passes file and part-number requests to helpers that send their own responses; any other
        /// dialog type throws, and HandleRequest logs it.
        /// </summary>
        private void HandleDialogs(DialogRequest req)
        {
            switch (req.DlgType)
            {
                case DialogRequest.DialogType.File:
                    DoFileDialog((FileDlgRequest)req);
                    break;
                case DialogRequest.DialogType.PartNo:
                    DoPartnoDialog((PartnoDlgRequest)req);
                    break;
                default:
                    throw new NotImplementedException();
            }

        }


        #region Iface Functions
        /// <summary>
        /// These IDebuggable members forward to the base engine.
        /// </summary>
        void IDebuggable.Execute(string code)
        {
            base.Execute(code);
        }

        void IDebuggable.Execute(string code, bool reset)
        {
            base.Execute(code, reset);
        }

        void IDebuggable.Abort()
        {
            base.Abort();
        }

        bool IDebuggable.isThreaded
        {
            get { return base.isThreaded; }
        }
        #endregion
    }
}

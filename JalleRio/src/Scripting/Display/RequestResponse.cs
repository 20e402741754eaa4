/*
 * Defines the messages passed between a running script and its host. Request subclasses carry what
 * the script asks the host to show or do, and Response subclasses carry what comes back. Each
 * request fixes its RequestType in the constructor, so a receiver can switch on ReqType before
 * casting. Responses carry no type tag and are told apart by their class. SerialStatusRequest also
 * carries behaviour: a keyboard-mode toggle, a finished flag with an event, and a cancel callback.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using IronPython.Runtime;
using System.Data.Common;

namespace JalleRio.Scripting.Display
{
    public abstract class Request
	{
        /// <summary>
        /// The subclass constructor sets this once and it is readonly, so a request's type cannot
        /// change after creation.
        /// </summary>
        public readonly RequestType ReqType;

        public enum RequestType
        {
            Form,
            ClosePopup,
            /// <summary>
            /// RemoveFrame and ClosePopup share the value 1, as do msg and Message (2) and
            /// SerialStatus and sstatus (3). A switch can therefore carry only one case label for
            /// each of these values.
            /// </summary>
            RemoveFrame = ClosePopup,
            // Same number as Message; listed first so that ToString() gives "Message".
            msg,
            Message = msg,
            SerialStatus,
            sstatus = SerialStatus,
            Dialog,
            Error,
            Email,
        }

        protected Request(RequestType type)
        {
            ReqType = type;
        }
    }

    public class SerialStatusRequest : Request {
        /// <summary>
        /// Fixed at construction. KBMode can be true only when this is true.
        /// </summary>
        bool allowKeyboard;
        public SerialStatusRequest(Action cancel,bool allowKeyboard) : base(RequestType.SerialStatus) {
            Cancel = cancel;
            this.allowKeyboard = allowKeyboard;
        }

        object lockobj = new object();
        bool isfinished = false;

        public string Message { get; set; }
        public bool AllowKB { get { return allowKeyboard; } }
        public string KBInput { get; set; }

        bool kbMode = false;
        /// <summary>
        /// True only when keyboard input is allowed and CntrlKPressed has been called an odd number
        /// of times.
        /// </summary>
        public bool KBMode { get { return allowKeyboard && kbMode; } }
        /// <summary>
        /// Flips kbMode on each call. With allowKeyboard false the flag still toggles, but KBMode
        /// stays false.
        /// </summary>
        public void CntrlKPressed() {
            kbMode = !kbMode;
        }

        /// <summary>
        /// Sets the finished flag, then raises FinishedEvent with this request as sender if any
        /// handler is attached.
        /// </summary>
        public void SignalFinished() {
            lock (this) {
                isfinished = true;
            }
            if (FinishedEvent != null) {
                FinishedEvent(this, new EventArgs());
            }
        }

        public bool IsFinished {
            get {
                lock (lockobj) {
                    return isfinished;
                }
            }
        }

        public event EventHandler FinishedEvent;
        /// <summary>
        /// Holds the Action given at construction. The private setter keeps it fixed after that.
        /// </summary>
        public Action Cancel { get; private set; }
    }

    public class FormRequest : Request {

        public FormRequest(FormDescriptor descriptor)
            : base(RequestType.Form) {
            Descriptor = descriptor;
        }

        public FormDescriptor Descriptor { get; private set; }

    }

    public class CloseFormRequest : Request {

        public CloseFormRequest()
            : base(RequestType.ClosePopup) {
        }
    }

    public class MessageRequest : Request
    {
        public string Message { get; set; }
        public string Btn1Text { get; set; }
        public string Btn2Text { get; set; }
        public string Btn3Text { get; set; }
        public string Title { get; set; }
        /// <summary>
        /// Alert and AlertColor are public fields. They keep their defaults (false and the empty
        /// Color) unless set after construction.
        /// </summary>
        public bool Alert;
        public Color AlertColor;

        public MessageRequest(string msg, string btn1text, string btn2text, string btn3text, string title) : base(RequestType.Message)
        {
            Message = msg;
            Btn1Text = btn1text;
            Btn2Text = btn2text;
            Btn3Text = btn3text;
            Title = title;
        }
    }

    public class EmailRequest : Request {

        public EmailRequest(List<string> to,string subject,string body,bool html,List<string> attachments, string from) : base(RequestType.Email) {
            To = to;
            Subject = subject;
            Body = body;
            HTML = html;
            Attachments = attachments;
            From = from;
        }

        public List<string> To { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public bool HTML { get; set; }
        public List<string> Attachments { get; set; }
        public string From { get; set; }
    }

    public class ErrorRequest : Request {
        public string ErrorMessage;
        public string ErrorDetail;

        public ErrorRequest(string errormsg,string errordetail) : base(RequestType.Error) {
            ErrorMessage = errormsg;
            ErrorDetail = errordetail;
        }
    }

    public class DialogRequest : Request {
        public enum DialogType {
            File,
            Partno,
            /// <summary>
            /// Alias of Partno with the same value, 1.
            /// </summary>
            PartNo = Partno,
        }

        public DialogRequest(DialogType dlgtype) : base(RequestType.Dialog) {
            DlgType = dlgtype;
        }

        public DialogType DlgType { get; set; }
    }

    public class PartnoDlgRequest : DialogRequest {
        public bool SPC { get; set; }
        public bool isNew { get; set; }
        public string PNName { get; set; }
        public string ProcessName { get; set; }
        public bool MultiSelect { get; set; }
        public bool EditMode { get; set; }

        /// <summary>
        /// Fixes DlgType to Partno. The caller sets the remaining properties after construction.
        /// </summary>
        public PartnoDlgRequest() : base(DialogType.Partno) {
        }
    }

    public class FileDlgRequest : DialogRequest {
        public bool SaveFile;
        /// <summary>
        /// Starts as an empty list, so extensions can be added directly.
        /// </summary>
        public List<string> FileExtensions = new List<string>();
        public string StartDirectory;
        public bool Multiselect;

        public FileDlgRequest() : base(DialogType.File)
        {
        }
    }

    public abstract class Response
    {
        protected Response()
        {
        }
    }

    public class TerminateResponse : Response
    {
        public readonly string Message;

        public TerminateResponse(string message)
        {
            Message = message;
        }
    }

    public class EmptyResponse : Response
    {
        public EmptyResponse()
        {
        }
    }

    public class PartnoResponse : Response {

        /// <summary>
        /// Typed as object, so the receiver casts it to whatever the host stored there.
        /// </summary>
        public object Result { get; set; }

        public PartnoResponse() {
        }

    }

    public class FormResponse : Response {

        /// <summary>
        /// Carries back a FormDescriptor, the same type that FormRequest sends out.
        /// </summary>
        public FormResponse(FormDescriptor descriptor)
            : base() {
            this.Descriptor = descriptor;
        }

        public FormDescriptor Descriptor { get; private set; }
    }

    public class MessageResponse : Response {

        public MessageResponse(int result) {
            Result = result;
        }

        public int Result { get; set; }
    }

    public class EmailResponse : Response {

        public EmailResponse(int result) {
            Result = result;
        }

        public int Result { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public List To { get; set; }
        public List<string> Attachments { get; set; }
        public bool HTML { get; set; }
        public string From { get; set; }
    }


    public class FileDialogResponse : Response {
        public List<string> Files;

        public FileDialogResponse(List<string> files) {
            Files = files;
        }
    }
}

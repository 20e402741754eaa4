/*
 * Sends email from scripts, either by Outlook automation or over SMTP using a MailMessage that is
 * reused between calls. The properties forward to an Email object that holds the connection
 * settings, and load_defaults fills them from system and user settings. send and display both
 * choose Outlook when it is installed and the email_override system value is not 2. Otherwise send
 * goes out over SMTP directly, while display first shows an editable email form through the
 * DisplayCmd and then passes what comes back to send. Attachment paths that are not strings or do
 * not exist are dropped before sending.
 */
namespace JalleRio.Scripting.Commands
{
    using System;
    using IronPython.Runtime;
    using Scripting.Commands;
    using System.Net.Mail;
    using System.Collections.Generic;
    using System.IO;

    public class EmailCommand : CommandBase
    {
        /// <summary>
        /// Optional. Without it, display reports an error and returns false, while send still
        /// works.
        /// </summary>
        private DisplayCmd Display = null;
        /// <summary>
        /// Holds the connection settings. reset replaces it, so settings must be loaded or set
        /// again afterward.
        /// </summary>
        private Email email;

        public string server
        {
            get
            {
                return email.Server;
            }
            set
            {
                email.Server = value;
            }
        }
        public int port
        {
            get
            {
                return email.Port;
            }
            set
            {
                email.Port = value;
            }
        }
        public string username
        {
            get
            {
                return email.Username;
            }
            set
            {
                email.Username = value;
            }
        }
        public string password
        {
            get
            {
                return email.Password;
            }
            set
            {
                email.Password = value;
            }
        }
        public string from_address
        {
            get
            {
                return email.From;
            }
            set
            {
                email.From = value;
            }
        }
        public bool use_ssl
        {
            get
            {
                return email.EnableSSL;
            }
            set
            {
                email.EnableSSL = value;
            }
        }


        /// <summary>
        /// Reused across send calls. Recipients are cleared before each send and attachments after
        /// it, while subject and body are overwritten each time.
        /// </summary>
        private MailMessage message;

        public EmailCommand(DEState state, DisplayCmd display)
            : base(state)
        {
            email = new Email();
            message = new MailMessage();
            use_ssl = false;
            this.Display = display;
        }

        public EmailCommand(DEState state) : base(state)
        {
            email = new Email();
            message = new MailMessage();
            use_ssl = false;
            this.Display = null;
        }

        public void load_defaults()
        {
            // Server, port and SSL come from the system settings, and login, password and from
            // address come from the current user. Call this before sending when the script has not
            // set them itself.
            server = State.Sys.GetStr(SysItem.emailserver);
            port = State.Sys.GetInt(SysItem.emailport);
            use_ssl = State.Sys.GetBool(SysItem.enablessl);
            username = State.User.UserValue(UserItem.email_login);
            password = State.User.UserValue(UserItem.email_pw);
            from_address = State.User.UserValue(UserItem.email);
        }

        public void reset()
        {
            // Clears everything, including the connection settings. The constructors' use_ssl =
            // false is not repeated here, so SSL takes the new Email object's own default.
            message = new MailMessage();
            email = new Email();
        }

        public bool send(object to, string subject, string body, bool html = false, List attachments = null)
        {
            OfficeOutlook outlook;
            // The Outlook object is created only once the override check passes, through the
            // assignment inside the condition. This path passes autoSend true to doOutlook.
            if (State.Main.sys.GetInt(SysItem.email_override) != 2 && (outlook = new OfficeOutlook()).IsInstalled())
            {
                List<string> attachlist = new List<string>();
                if (attachments != null)
                {
                    foreach (object item in attachments)
                    {
                        if (!(item is string) || !File.Exists(item.ToString()))
                        {
                            continue;
                        }
                        attachlist.Add(item as string);
                    }
                }
                return doOutlook(outlook, to, subject, body, html, attachlist, null, null, true);
            }
            message.Subject = subject;
            message.Body = body;
            message.IsBodyHtml = html;
            if (attachments != null)
            {
                foreach (object item in attachments)
                {
                    if (!(item is string) || !File.Exists(item.ToString()))
                    {
                        continue;
                    }
                    message.Attachments.Add(new Attachment(item as string));
                }
            }
            // To is cleared before adding, so recipients from an earlier send do not carry over.
            // Addresses that fail emailIsValid and list items that are not strings are skipped
            // without an error, so the recipient list may end up empty.
            message.To.Clear();
            if (to is string)
            {
                if (Email.emailIsValid((string)to))
                {
                    message.To.Add(new MailAddress((string)to));
                }
            }
            else
            {
                if (to is List)
                {
                    foreach (object item in (List)to)
                    {
                        if (!(item is string) || !Email.emailIsValid((string)item))
                        {
                            continue;
                        }
                        message.To.Add(new MailAddress((string)item));
                    }
                }
            }
            string errorMessage;
            // Any error text is reported, but the return value depends only on sendResult.
            Email.EmailResult sendResult = email.TrySend(message, out errorMessage);
            if (errorMessage != null)
            {
                WriteError(errorMessage);
            }
            // Disposing each attachment releases its file. The lists are then cleared so that the
            // reused message does not carry them into the next send.
            foreach (Attachment attachment in message.Attachments)
            {
                attachment.Dispose();
            }
            message.Attachments.Clear();
            message.AlternateViews.Clear();
            // Only SUCCESS returns true. The other listed results, and any other value, fall
            // through to false.
            switch (sendResult)
            {
                case Email.EmailResult.SUCCESS:
                    return true;
                case Email.EmailResult.FAILURE:
                case Email.EmailResult.INVALID_MESSAGE:
                case Email.EmailResult.FORMAT_EXCEPTION:
                    break;
            }
            return false;
        }
        public bool display(object to, string subject, string body, bool html = false, List attachments = null)
        {
            if (Display == null)
            {
                WriteError(ScriptStr.NoEmailDisplay);
                return false;
            }

            OfficeOutlook outlook;
            // Uses the same Outlook check as send, but passes autoSend false where send passes
            // true.
            if (State.Main.sys.GetInt(SysItem.email_override) != 2 && (outlook = new OfficeOutlook()).IsInstalled())
            {
                List<string> attachlist = new List<string>();
                if (attachments != null)
                {
                    foreach (object item in attachments)
                    {
                        if (!(item is string) || !File.Exists(item.ToString()))
                        {
                            continue;
                        }
                        attachlist.Add(item as string);
                    }
                }
                return doOutlook(outlook, to, subject, body, html, attachlist, null, null, false);
            }
            return doSMTPEmailDisplay(to, subject, body, html, attachments, from_address, server, use_ssl, username, password, port);
        }
        /// <summary>
        /// Shows an email form prefilled with the arguments. Only when the response's Result is 0
        /// are the returned recipients, subject, body, HTML flag and attachments passed to send.
        /// </summary>
        private bool doSMTPEmailDisplay(object to, string subject, string body, bool html, List attachments, string from_address, string server, bool use_ssl, string username, string password, int port)
        {
            List<string> tos = new List<string>();
            if (to is string)
            {
                tos.Add(to.ToString());
            }
            else if (to is List)
            {
                foreach (string toval in (List)to)
                {
                    tos.Add(toval);
                }
            }

            List<string> attachs = new List<string>();
            if (attachments != null)
            {
                foreach (string attach in attachments)
                {
                    attachs.Add(attach);
                }
            }

            Display.EmailRequest emailRequest = new Display.EmailRequest(tos, subject, body, html, attachs, from_address);
            Display.EmailResponse emailResponse = (Display.EmailResponse)Display.SendRequest(emailRequest);
            if (emailResponse.Result == 0)
            {
                List pyattachs = new List();
                if (emailResponse.Attachments != null)
                {
                    foreach (string attach in emailResponse.Attachments)
                    {
                        pyattachs.Add(attach);
                    }
                }

                // A non-empty From from the form replaces from_address, which then applies to this
                // send and to later ones.
                if (emailResponse.From != null && emailResponse.From.Length > 0)
                {
                    this.from_address = emailResponse.From;
                }

                return send(emailResponse.To, emailResponse.Subject, emailResponse.Body, emailResponse.HTML, pyattachs);
            }
            
            return false;
        }

        /// <summary>
        /// Builds one recipient string. A list puts a semicolon after every address, so
        /// ['a@x','b@x'] becomes 'a@x;b@x;'. Both callers pass null for psac and captions.
        /// </summary>
        private bool doOutlook(OfficeOutlook oo, object to, string subject, string body, bool html, List<string> attachments, List<string> psac, List<string> captions, bool autoSend)
        {
            string toString = string.Empty;
            if (to is string)
            {
                toString = Convert.ToString(to);
            }
            else if (to is List)
            {
                foreach (string addr in (List)to)
                {
                    toString += addr + ";";
                }
            }

            bool bResult = oo.Send(toString, subject, body, attachments, psac, captions, autoSend, html, true, false);
            if (!bResult)
            {
                // On failure, Outlook's error message is reported and false is returned.
                WriteError(oo.ErrorMessage());
            }
            return bResult;
        }
    }
}

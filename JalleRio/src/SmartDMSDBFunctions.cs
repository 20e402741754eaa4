using System;
using System.Collections.Generic;
using System.Data.Common;

namespace JalleRio
{
   internal class DynamicReportEnums
   {
      public DynamicReportEnums()
      {
      }
   } // class DynamicReportEnums

     /// <summary>
     /// Simple mail management class
     /// </summary>
   public class Email
   {
       protected static readonly NLog.Logger log = NLog.LogManager.GetLogger("misc");

       /// <summary>
       /// Result of an email send attempt
       /// </summary>
       public enum EmailResult
       {
           // Same number as Success; listed first so that ToString() gives "Success".
           SUCCESS,
           Success = SUCCESS,
           NoServer,
           ServerError,
           FAILURE = ServerError,
           InvalidEmail,
           INVALID_MESSAGE = InvalidEmail,
           /// <summary>
           /// Never returned by TrySend; EmailCommand treats it as a failure.
           /// </summary>
           FORMAT_EXCEPTION
       }

       /// <summary>
       /// Returns a list of valid email address based on a string context
       /// </summary>
       /// <param name="addressStr"></param>
       /// <returns></returns>
       public static List<String> TryParseAddresses(String addressStr)
       {
           // Empty entries between commas are dropped, and any entry that is not valid is skipped
           // without notice. A null input throws.
           var emails = addressStr.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
           var addresses = new List<String>();
           foreach (var str in emails)
           {
               if (emailIsValid(str.Trim()))
               {
                   addresses.Add(str.Trim());
               }
           }
           return addresses;
       }

     public Email()
     {}
      /// <summary>
      /// Constructor that loads the delivery settings from the system and user
      /// </summary>
      public Email(HSISystem sys, HSIUser user)
     {
         Setup(sys, user);
     }


      public void Setup(HSISystem sys, HSIUser user)
      {
          // assign delivery properties
          Server = sys.GetStr(SysItem.emailserver);
          Port = sys.GetInt(SysItem.emailport);
          Username = user.UserValue(UserItem.email_login);
          Password = user.UserValue(UserItem.email_pw);
          From = user.UserValue(UserItem.email);
          EnableSSL = sys.GetBool(SysItem.enablessl);          
      }

      public string Server
      {
          get;
          set;
      }

      public int Port
      {
          get;
          set;
      }

      bool UseDefaultCred
      {
          get
          {
              return String.IsNullOrEmpty(Username);
          }
      }

      public string Username
      {
          get;
          set;
      }

      public string Password
      {
          get;
          set;
      }

      public string From
      {
          get;
          set;
      }

      public bool EnableSSL
      {
          get;
          set;
      }


      /// <summary>
      /// Tests the sending of an email and returns immediately if an exception occurs
      /// </summary>
      /// <param name="message"></param>
      /// <param name="error"></param>
      /// <returns></returns>
      public EmailResult TrySend(System.Net.Mail.MailMessage message, out string error)
      {
          if (message == null)
          {
              throw new Exception("Email message cannot be null");
          }

          error = null;

          // A missing server returns NoServer before the message is changed at all.
          if (String.IsNullOrEmpty(Server)) // check availability of email server
          {
              error = ChartStr.EmailNoServer;
              return EmailResult.NoServer;
          }
          message.SubjectEncoding = System.Text.Encoding.UTF8;
          message.BodyEncoding = null;
          // The same body is attached twice, as plain text and as HTML, so clients can pick either
          // version.
          message.AlternateViews.Add(System.Net.Mail.AlternateView.CreateAlternateViewFromString(message.Body, System.Text.Encoding.UTF8, "text/plain"));
          message.AlternateViews.Add(System.Net.Mail.AlternateView.CreateAlternateViewFromString(message.Body, System.Text.Encoding.UTF8, "text/html"));

          try
          {
              if (!String.IsNullOrEmpty(From))
              {
                  message.From = new System.Net.Mail.MailAddress(From);
              }
              System.Net.Mail.SmtpClient smtpClient = new System.Net.Mail.SmtpClient(Server, Port);
              // Credentials are set only when both a username and a password are present.
              // Otherwise the client keeps its default credential setting.
              if (!String.IsNullOrEmpty(Username) && !String.IsNullOrEmpty(Password))
              {
                  smtpClient.UseDefaultCredentials = false;
                  smtpClient.Credentials = new System.Net.NetworkCredential(Username, Password);
              }
              smtpClient.EnableSsl = EnableSSL;
              smtpClient.Send(message);
              return EmailResult.Success;
          }
          catch (InvalidOperationException oe)
          {
              // text invalid sender combos
              log.Warn(oe);
              error = ChartStr.EmailError + oe.Message;
          }
          catch (System.Net.Mail.SmtpFailedRecipientException rx)
          {
              // likely the mailbox doesn't exist
              log.Warn(rx);
              error = ChartStr.EmailNoMailbox;
          }
          catch (ArgumentException ae)
          {
              // caused by setting the sender as null
              log.Warn(ae);
              error = ChartStr.EmailUndefinedSender;
              // Only argument and format errors count as InvalidEmail. Every other failure returns
              // ServerError.
              return EmailResult.InvalidEmail;
          }
          catch (FormatException fe)
          {
              // will only occur on invalid .from field in the EmailUser
              log.Warn(fe);
              error = ChartStr.EmailInvalidSender;
              return EmailResult.InvalidEmail;
          }
          catch (System.Net.Mail.SmtpException se)
          {
              log.Warn(se);
              // this is likely where a blocked email will go
              Exception e = se.GetBaseException();
              error = e.Message;
          }
          catch (Exception e)
          {
              log.Warn(e);
              error = e.Message;
          }
          return EmailResult.ServerError;
      }

      /// <summary>
      /// Returns true if an email address matches correct email syntax
      /// </summary>
      /// <param name="email"></param>
      /// <returns></returns>
      public static bool emailIsValid(string email)
      {
          string pattern = @"\w+([-+.']\w+)*@\w+([-.]\w+)*\.\w+([-.]\w+)*";

          if (System.Text.RegularExpressions.Regex.IsMatch(email, pattern))// First test with regex
          {
              // Make sure we have only one occurence of the email address
              if (System.Text.RegularExpressions.Regex.Replace(email, pattern, String.Empty).Length == 0)
                  return true;
              else
                  return false;
          }
          else
              return false;
      }


   } // class Email
}

/*
 * Creates an Outlook mail item through COM, fills it from the given text and files, then sends it
 * or shows it. The constructor checks for the Outlook ProgID, creates the application object and
 * sets isInstalled; any error message is kept for ErrorMessage. Send walks Attachments by index
 * and treats Captions and PSAC as parallel lists. It inserts each piece of text just before the
 * last closing body tag, so items appear in list order. Close releases the COM object.
 */
using Microsoft.Office.Interop.Outlook;
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace JalleRio
{
	public class OfficeOutlook
	{
		private string err = string.Empty;
		private bool isInstalled = false;
		private Microsoft.Office.Interop.Outlook.Application outApp = null;
		public OfficeOutlook()
		{
			// ProgIDs are registered COM classes, which only Windows has; elsewhere no Outlook is installed.
			Type outlookType = Environment.OSVersion.Platform == PlatformID.Win32NT ? Type.GetTypeFromProgID("Outlook.Application") : null;
			if (outlookType != null)
			{
				try
				{
					// The object is created from this CLSID rather than from the ProgID type found
					// above.
					outApp = (Microsoft.Office.Interop.Outlook.Application)Activator.CreateInstance(Marshal.GetTypeFromCLSID(new Guid("0006F03A-0000-0000-C000-000000000046")));
					isInstalled = true;
				}
				catch (System.Exception ex)
				{
					err = ex.Message;
					isInstalled = false;
				}
			}
			else
			{
				err = "Outlook not installed.";
				isInstalled = false;
			}
		}
		public bool Send(string To, string Subject, string Body, List<string> Attachments, List<string> PSAC, List<string> Captions, bool AutoSend, bool isHTML, bool attachFiles = true, bool addAttachmentsToBody = true)
		{
			try
			{
				MailItem mail = outApp.CreateItem(OlItemType.olMailItem) as MailItem;
				mail.To = To;
				mail.Subject = Subject;
				if (isHTML)
					mail.HTMLBody = Body;
				else
					mail.Body = Body;

				if (Attachments != null)
					for (int cnt = 0; cnt < Attachments.Count; cnt++)
					{
						// A caption for index cnt is placed before that file's content. A null or
						// shorter Captions list simply skips it.
						if (Captions != null && Captions.Count > cnt && Captions[cnt] != string.Empty)
						{
							string hbody = mail.HTMLBody;
							// The search uses an upper-cased copy, so the tag matches in any case.
							// With no tag, the text goes at the end.
							int insertpoint = hbody.ToUpper().LastIndexOf("</BODY>");
							if (insertpoint == -1)
								insertpoint = hbody.Length;
							mail.HTMLBody = hbody.Insert(insertpoint, "<br>" + Captions[cnt]);
						}

						// Extensions are checked as bare suffixes, so both "a.jpg" and "a.JPG"
						// count. These images are embedded and referenced inline.
						if (isHTML && addAttachmentsToBody && (Attachments[cnt].ToUpper().EndsWith("JPG") || Attachments[cnt].ToUpper().EndsWith("BMP")))
						{
							string fName = Path.GetFileName(Attachments[cnt]);
							Microsoft.Office.Interop.Outlook.Attachment att = mail.Attachments.Add(Attachments[cnt], OlAttachmentType.olEmbeddeditem, null, fName);
							// The property is set to the file name, which is the same name the
							// cid: reference below uses.
							att.PropertyAccessor.SetProperty("http://schemas.microsoft.com/mapi/proptag/0x3712001E", fName);
							string hbody = mail.HTMLBody;
							int insertpoint = hbody.ToUpper().LastIndexOf("</BODY>");
							if (insertpoint == -1)
								insertpoint = hbody.Length;
							mail.HTMLBody = hbody.Insert(insertpoint, "<br><img src=\"cid:" + fName + "\">");
						}
						else if (isHTML && addAttachmentsToBody && (Attachments[cnt].ToUpper().EndsWith("HTM") || Attachments[cnt].ToUpper().EndsWith("TXT")))
						{
							string hbody = mail.HTMLBody;
							string cbody = File.ReadAllText(Attachments[cnt]);
							// The first image tag in the file text is cut out up to its next '>',
							// so "a<img src=x.png>b" becomes "ab".
							int pp = cbody.ToUpper().IndexOf("<IMG SRC=");
							if (pp > -1)
							{
								int pp2 = cbody.IndexOf(">", pp);
								cbody = cbody.Substring(0, pp) + cbody.Substring(pp2 + 1);
							}
							int insertpoint = hbody.ToUpper().LastIndexOf("</BODY>");
							if (insertpoint == -1)
								insertpoint = hbody.Length;
							mail.HTMLBody = hbody.Insert(insertpoint, "<br>" + cbody);
						}

						// PSAC text is skipped for HTM and TXT files, whose text was already
						// inserted above. A leading image tag is removed through its first '>'.
						if (PSAC != null && PSAC.Count > cnt && PSAC[cnt] != string.Empty && !Attachments[cnt].ToUpper().EndsWith("HTM") && !Attachments[cnt].ToUpper().EndsWith("TXT"))
						{
							string cbody = PSAC[cnt];
							if (cbody.ToUpper().StartsWith("<IMG SRC="))
							{
								int pp2 = cbody.IndexOf(">");
								cbody = cbody.Substring(pp2 + 1);
							}
							string hbody = mail.HTMLBody;
							int insertpoint = hbody.ToUpper().LastIndexOf("</BODY>");
							if (insertpoint == -1)
								insertpoint = hbody.Length;
							mail.HTMLBody = hbody.Insert(insertpoint, "<br>" + cbody);
						}
						// Files embedded or inserted above are also added here as ordinary
						// attachments when attachFiles is true.
						if (attachFiles)
							mail.Attachments.Add(Attachments[cnt], Type.Missing, Type.Missing, Type.Missing);
					}

				// Display(true) opens the message modally and blocks until the window closes.
				if (AutoSend)
					mail.Send();
				else
					mail.Display(true);
				return true;
			}
			catch (System.Exception exc)
			{
				err = exc.Message;
				return false;
			}
		}
		public bool IsInstalled()
		{
			return isInstalled;
		}
		public string ErrorMessage()
		{
			return err;
		}
		public void Close()
		{
			try
			{
				// isInstalled is cleared first, so IsInstalled reports false even if releasing
				// fails.
				isInstalled = false;
				Marshal.ReleaseComObject(outApp);
				outApp = null;
			}
			catch (System.Exception exc)
			{
				err = exc.Message;
			}
		}
	}
}

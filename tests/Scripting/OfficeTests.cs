using System.IO;
using System.Runtime.InteropServices;
using JalleRio;
using Xunit;

namespace Tests.Scripting
{
    /// <summary>
    /// Office automation through its stand-in, where no Office program is installed;
    /// the callers take the "not installed" answers as they do on a machine without Office.
    /// </summary>
    public class OfficeTests
    {
        [Fact]
        public void WithoutOutlookScriptMailTakesTheServerPath()
        {
            var host = new ScriptHost("sc_office_mail");
            // 0: Outlook is used when it is installed.
            host.Db.Run("INSERT INTO HSICFG VALUES (0, 4, 'email_override', '0')", host.Db.Name);
            var engine = host.Run(string.Join("\n",
                "error.stoponerror = False",
                "sent = email.send('qa@example.com', 'x', 'y')",
                "why = error.mostrecent"));
            // With Outlook absent the send takes the server path, and no server is configured.
            Assert.Equal("False", ScriptHost.Py(engine, "sent"));
            Assert.Equal(ChartStr.EmailNoServer, engine.GetVariable("why"));
        }

        [Fact]
        public void OfficeProgramsAnswerNotInstalled()
        {
            var outlook = new OfficeOutlook();
            Assert.False(outlook.IsInstalled());
            Assert.Equal("Outlook not installed.", outlook.ErrorMessage());

            var word = new OfficeWord();
            word.OpenDoc(Path.Combine(Path.GetTempPath(), "sc_office.docx"));
            Assert.Contains("Word is not available", word.ErrorMessage());
            word.AddTextToDocument("ignored");
            // Text added to a document that never opened leaves it empty and throws nothing.
            Assert.False(word.HasContent);

            // PowerPoint has no not-installed answer: creating a slide throws a COMException with
            // this code.
            var slide = Assert.Throws<COMException>(() => new Office().AddPowerPointSlide("", "text", "title"));
            Assert.Equal(unchecked((int)0x80040154), slide.ErrorCode);

            var host = new ScriptHost("sc_office_excel");
            string sheet = Path.Combine(host.Db.Folder, "a.xlsx");
            // The file only has to exist. The error comes from Excel being absent.
            File.WriteAllText(sheet, "");
            var engine = host.Run(string.Join("\n",
                "error.stoponerror = False",
                "file.exceltopdf(r'" + sheet + "', r'" + Path.Combine(host.Db.Folder, "a.pdf") + "', 'P', True)",
                "errors = error.getlist()"));
            // Only the first entry is checked, and it is the Excel message.
            Assert.StartsWith("['Excel must be installed for this command to execute successfully.'", ScriptHost.Py(engine, "errors"));
        }
    }
}

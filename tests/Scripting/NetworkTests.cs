using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using JalleRio;
using JalleRio.RemoteLib;
using Xunit;

namespace Tests.Scripting
{
    /// <summary>
    /// E-mail, the script library download and telemetry, each pointed by its setting
    /// at a small responder on 127.0.0.1 that the test starts.
    /// </summary>
    public class NetworkTests
    {
        /// <summary>
        /// Responders add to this list while the test runs, so Record locks it. The asserts read it
        /// after the servers are disposed.
        /// </summary>
        readonly List<string> received = new List<string>();

        void Record(string line)
        {
            lock (received) received.Add(line);
        }

        /// <summary>
        /// An SMTP responder: it takes any sender and recipient, and refuses a message with no
        /// recipient, as mail servers do.
        /// </summary>
        void Smtp(Stream s)
        {
            var r = new StreamReader(s);
            var w = LocalServer.Writer(s);
            w.WriteLine("220 localhost");
            int recipients = 0;
            string line;
            while ((line = r.ReadLine()) != null)
            {
                Record(line);
                // Commands are matched case-insensitively on their first word.
                string command = line.Split(' ')[0].ToUpperInvariant();
                if (command == "RCPT") recipients++;
                if (command == "QUIT") { w.WriteLine("221 bye"); return; }
                if (command != "DATA") { w.WriteLine("250 ok"); continue; }
                // DATA with no accepted recipient is refused with 503. That is how a send to
                // invalid addresses only fails here.
                if (recipients == 0) { w.WriteLine("503 no valid recipients"); continue; }
                w.WriteLine("354 go ahead");
                while ((line = r.ReadLine()) != null && line != ".") Record(line);
                w.WriteLine("250 queued");
            }
        }

        [Fact]
        public void ScriptMailGoesToTheConfiguredServer()
        {
            var host = new ScriptHost("sc_net_mail");
            using (var smtp = new LocalServer(Smtp))
            {
                // load_defaults reads the server, the port and the sender address from these rows.
                host.Db.Run("INSERT INTO HSICFG VALUES (0, 4, 'emailserver', '127.0.0.1'), (0, 4, 'emailport', '" + smtp.Port + "'), (1, 1, 'email', 'spc@example.com')", host.Db.Name);
                var engine = host.Run(string.Join("\n",
                    "email.load_defaults()",
                    "sent = email.send(['qa@example.com', 'not an address'], 'Out of control', 'SHAFT-1 mean 10.15')"));
                Assert.Empty(host.Errors);
                Assert.Equal("True", ScriptHost.Py(engine, "sent"));
            }
            Assert.Contains("MAIL FROM:<spc@example.com>", received);
            // The invalid address never reaches RCPT, so one recipient is sent and the send still
            // succeeds.
            Assert.Equal("RCPT TO:<qa@example.com>", received.Single(x => x.StartsWith("RCPT")));
            Assert.Contains("Subject: Out of control", received);
        }

        [Fact]
        public void BadAddressesAndNoServerFailTheSend()
        {
            var host = new ScriptHost("sc_net_badmail");
            using (var smtp = new LocalServer(Smtp))
            {
                // The failures come in turn. First, no valid recipient, which the server refuses.
                // Second, a malformed sender, reported in the client's own message. Third, after
                // reset, no server at all.
                var engine = host.Run(string.Join("\n",
                    "error.stoponerror = False",
                    "email.server = '127.0.0.1'",
                    "email.port = " + smtp.Port,
                    "email.from_address = 'spc@example.com'",
                    "norecipient = email.send('not an address', 'x', 'y')",
                    "refused = error.mostrecent",
                    "email.from_address = 'nobody'",
                    "nosender = email.send('qa@example.com', 'x', 'y')",
                    "badsender = error.mostrecent",
                    "email.reset()",
                    "noserver = email.send('qa@example.com', 'x', 'y')",
                    "unset = error.mostrecent"));
                Assert.Equal("False", ScriptHost.Py(engine, "norecipient"));
                Assert.Contains("recipient", (string)engine.GetVariable("refused"));
                Assert.Equal("False", ScriptHost.Py(engine, "nosender"));
                Assert.Equal(ChartStr.EmailInvalidSender, engine.GetVariable("badsender"));
                Assert.Equal("False", ScriptHost.Py(engine, "noserver"));
                Assert.Equal(ChartStr.EmailNoServer, engine.GetVariable("unset"));
            }
        }

        [Fact]
        public void ScriptLibraryComesFromTheConfiguredHost()
        {
            string listing = "a.remote\r\nb.remote\r\n";
            // Every retrieved file is served as one entry named after the file, with code 'result
            // = 1'.
            Func<string, string> entry = file => LibraryEntry.ReadWrite.Write(new LibraryEntry(Path.GetFileNameWithoutExtension(file), new DateTime(2024, 5, 1), "", "result = 1"));
            using (var ftp = new LocalServer(s =>
            {
                var r = new StreamReader(s);
                var w = LocalServer.Writer(s);
                TcpListener data = null;
                w.WriteLine("220 ready");
                string line;
                while ((line = r.ReadLine()) != null)
                {
                    Record(line);
                    string command = line.Split(' ')[0].ToUpperInvariant();
                    if (command == "USER") w.WriteLine("331 password");
                    else if (command == "PASS") w.WriteLine("230 in");
                    else if (command == "PWD") w.WriteLine("257 \"/\"");
                    else if (command == "QUIT") { w.WriteLine("221 bye"); return; }
                    else if (command == "PASV")
                    {
                        data = new TcpListener(IPAddress.Loopback, 0);
                        data.Start();
                        int port = ((IPEndPoint)data.LocalEndpoint).Port;
                        // The PASV reply gives the port as a high and a low byte: port 50000 gives
                        // 195,80.
                        w.WriteLine("227 Entering Passive Mode (127,0,0,1," + port / 256 + "," + port % 256 + ")");
                    }
                    else if (command == "NLST" || command == "RETR")
                    {
                        w.WriteLine("150 sending");
                        // The client connects to the data port only after the 150. Waiting at most
                        // 5 seconds keeps a stuck client from hanging the test, and a timeout ends
                        // the session.
                        var accept = data.AcceptTcpClientAsync();
                        bool connected = accept.Wait(5000);
                        data.Stop();
                        if (!connected) return;
                        using (TcpClient client = accept.Result)
                            LocalServer.Writer(client.GetStream()).Write(command == "NLST" ? listing : entry(line));
                        w.WriteLine("226 done");
                    }
                    else w.WriteLine("200 ok");
                }
            }))
            {
                string setting = JalleRio.Properties.Settings.Default.ScriptLibraryUrl;
                // Settings.Default belongs to the whole process, so the original URL is put back
                // in finally.
                JalleRio.Properties.Settings.Default["ScriptLibraryUrl"] = "ftp://127.0.0.1:" + ftp.Port;
                try
                {
                    var library = new StatLibrary(true);
                    library.Reload();
                    // Items come back in the reverse of the listing order.
                    Assert.Equal(new[] { "b", "a" }, library.Items.Select(x => x.Label));
                    Assert.Equal("result = 1", library.Items[0].Code);
                }
                finally
                {
                    JalleRio.Properties.Settings.Default["ScriptLibraryUrl"] = setting;
                }
            }
            // The library is read from python/stats/spc on the host.
            Assert.Contains("CWD python/stats/spc", received);
            Assert.Contains("RETR python/stats/spc/b.remote", received);
        }

        [Fact]
        public void ErrorReportsGoToTheConfiguredTelemetryHostWhenAllowed()
        {
            var host = new ScriptHost("sc_net_telemetry");
            using (var http = new LocalServer(s =>
            {
                var r = new StreamReader(s);
                string line;
                int length = 0;
                // Headers end at the first blank line. Content-Length sets how much body is read
                // after them.
                while (!string.IsNullOrEmpty(line = r.ReadLine()))
                {
                    Record(line);
                    // Substring(15) drops 'Content-Length:'. int.Parse accepts the leading space.
                    if (line.StartsWith("Content-Length:")) length = int.Parse(line.Substring(15));
                    // This answer lets a client waiting on 100-continue send its body.
                    if (line == "Expect: 100-continue") LocalServer.Writer(s).Write("HTTP/1.1 100 Continue\r\n\r\n");
                }
                var body = new char[length];
                r.ReadBlock(body, 0, length);
                Record(new string(body));
                LocalServer.Writer(s).Write("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
            }))
            {
                string setting = JalleRio.Properties.Settings.Default.TelemetryUrl;
                JalleRio.Properties.Settings.Default["TelemetryUrl"] = "http://127.0.0.1:" + http.Port;
                try
                {
                    var failure = new InvalidOperationException("Chart failed", new Exception("Division by zero"));
                    ErrorReporting.ErrorReport(host.Db.Ado, host.Main().sys, ErrorReporting.App.GSCharts, failure);
                    // Without sendusageinfo no report is sent.
                    Assert.Empty(received);

                    host.Db.Run("INSERT INTO HSICFG VALUES (0, 4, 'sendusageinfo', 'True')", host.Db.Name);
                    ErrorReporting.ErrorReport(host.Db.Ado, host.Main().sys, ErrorReporting.App.GSCharts, failure);
                }
                finally
                {
                    JalleRio.Properties.Settings.Default["TelemetryUrl"] = setting;
                }
            }
            // The request line is recorded first and the JSON body last.
            Assert.StartsWith("POST /error?version=", received[0]);
            var report = Newtonsoft.Json.Linq.JObject.Parse(received.Last());
            Assert.Equal("GSCharts", (string)report["area"]);
            // description holds the inner exception's message, not the outer one.
            Assert.Equal("Division by zero", (string)report["description"]);
        }
    }
}

using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace Tests.Scripting
{
    /// <summary>
    /// Device and host I/O from scripts - TCP to a listener the test starts, text and
    /// spreadsheet files, serial ports, and OPC and MTConnect, whose clients are stand-ins that find
    /// no server.
    /// </summary>
    public class DeviceIoTests
    {
        /// <summary>
        /// A gauge that answers each request with its channel and the requested text.
        /// </summary>
        static void Gauge(Stream s)
        {
            var buffer = new byte[100];
            LocalServer.Writer(s).Write("M1 " + Encoding.ASCII.GetString(buffer, 0, s.Read(buffer, 0, buffer.Length)));
        }

        [Fact]
        public void ScriptTalksToAGaugeAndWritesFiles()
        {
            var host = new ScriptHost("sc_io_files");
            string text = Path.Combine(host.Db.Folder, "readings.txt"), sheet = Path.Combine(host.Db.Folder, "readings.csv");
            using (var gauge = new LocalServer(Gauge))
            {
                var engine = host.Run(string.Join("\n",
                    "tcp[0].connect('127.0.0.1', " + gauge.Port + ")",
                    "reading = tcp[0].transmitreceive('10.2', 3000)",
                    "tcp[0].disconnect()",
                    "file.text.writelines(r'" + text + "', [reading, 'M2 10.4'], False)",
                    "lines = file.text.readlines(r'" + text + "')",
                    "value = misc.parsecolumn(lines[1], 1, ' ')",
                    "file.xls.setcell('A1', 'M2', False)",
                    "file.xls.setcell('B1', value, True)",
                    "file.xls.write(r'" + sheet + "')"));
                Assert.Empty(host.Errors);
                Assert.Equal("['M1 10.2', 'M2 10.4', '']", ScriptHost.Py(engine, "lines"));
                Assert.Equal("M2,10.4", File.ReadAllLines(sheet).First());
            }
        }

        [Fact]
        public void TcpReadsTimeOutAndOnlyTakeAddresses()
        {
            var host = new ScriptHost("sc_io_tcp");
            using (var silent = new LocalServer(s => s.Read(new byte[10], 0, 10)))
            {
                var engine = host.Run(string.Join("\n",
                    "error.stoponerror = False",
                    "tcp[0].connect('127.0.0.1', " + silent.Port + ")",
                    "got = tcp[0].receive(300)",
                    "tcp[0].disconnect()",
                    "named = tcp[1].connect('localhost', " + silent.Port + ")",
                    "last = error.mostrecent"));
                Assert.Equal("''", ScriptHost.Py(engine, "got"));
                Assert.Equal("False", ScriptHost.Py(engine, "named"));
                Assert.Equal("'No host found.'", ScriptHost.Py(engine, "last"));
            }
        }

        [Fact]
        public void TcpReadOfAResetConnectionIsAnError()
        {
            var host = new ScriptHost("sc_io_tcp");
            // A peer that closes at once, lingering for no time, resets the connection.
            var peer = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            peer.Start();
            System.Threading.Tasks.Task.Run(() =>
            {
                var socket = peer.AcceptSocket();
                socket.LingerState = new System.Net.Sockets.LingerOption(true, 0);
                socket.Close();
            });
            var engine = host.Run(string.Join("\n",
                "error.stoponerror = False",
                "tcp[0].connect('127.0.0.1', " + ((System.Net.IPEndPoint)peer.LocalEndpoint).Port + ")",
                "got = tcp[0].receive(3000)",
                "last = error.mostrecent"));
            peer.Stop();
            Assert.Equal("''", ScriptHost.Py(engine, "got"));
            Assert.Equal("'TCP receive failed'", ScriptHost.Py(engine, "last"));
        }

        [Fact]
        public void SerialPortThatDoesNotOpenSaysSo()
        {
            var host = new ScriptHost("sc_io_serial");
            var engine = host.Run(string.Join("\n",
                "error.stoponerror = False",
                "serial[9].portnumber = 9",
                "opened = serial[9].open(0)",
                "why = error.mostrecent",
                "value = serial[9].readcolumn(0, ' ', False, False)",
                "last = error.mostrecent"));
            Assert.Equal("False", ScriptHost.Py(engine, "opened"));
            Assert.NotEqual("None", ScriptHost.Py(engine, "why"));
            Assert.Equal("None", ScriptHost.Py(engine, "value"));
            Assert.Equal("'Serial port COM9 is not open.'", ScriptHost.Py(engine, "last"));
        }

        [Fact]
        public void OpcAndMTConnectFailAsWithNoServer()
        {
            var host = new ScriptHost("sc_io_opc");
            var engine = host.Run(string.Join("\n",
                "error.stoponerror = False",
                "opc.host = 'opc.tcp://127.0.0.1:4840'",
                "opc.namespaceindex = 2",
                "ua = opc.readvalue('Line1.Temp')",
                "uaerror = error.mostrecent",
                "opc.host = ''",
                "opc.progid = 'Kepware.KEPServerEX.V6'",
                "da = opc.readvaluelist(['Line1.Temp', 'Line1.Speed'])",
                "mtconnect.setaddress('127.0.0.1', 5000)",
                "mtconnect.deviceuuid = 'mill-1'",
                "mtconnect.dataitemid = 'Xpos'",
                "mt = mtconnect.current()"));
            Assert.Equal("None", ScriptHost.Py(engine, "ua"));
            Assert.Contains("OPC UA server 'opc.tcp://127.0.0.1:4840' is not reachable", (string)engine.GetVariable("uaerror"));
            Assert.Equal("[None, None]", ScriptHost.Py(engine, "da"));
            // The MTConnect command passes the agent failure on: the script stops there.
            Assert.Equal("None", ScriptHost.Py(engine, "mt"));
            Assert.Contains("No MTConnect agent reached at 'http://127.0.0.1:5000'", host.Errors.Single());
        }
    }
}

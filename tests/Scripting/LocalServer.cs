using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;

namespace Tests.Scripting
{
    /// <summary>
    /// A listener on 127.0.0.1 (a free port) that serves the connections a test makes, one at a
    /// time, with the given handler. It stops by itself after the time limit, or on Dispose.
    /// </summary>
    public sealed class LocalServer : IDisposable
    {
        private readonly TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
        private readonly Timer limit;
        public readonly int Port;

        public LocalServer(Action<Stream> serve, int seconds = 10)
        {
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            limit = new Timer(_ => listener.Stop(), null, seconds * 1000, Timeout.Infinite);
            Task.Run(() =>
            {
                try
                {
                    while (true)
                    {
                        using (TcpClient client = listener.AcceptTcpClient())
                        {
                            client.ReceiveTimeout = seconds * 1000;
                            serve(client.GetStream());
                        }
                    }
                }
                catch (Exception)
                {
                    // The listener was stopped, or the client went away.
                }
            });
        }

        /// <summary>
        /// Line-based text over the connection (CRLF line ends, as SMTP, FTP and HTTP use).
        /// </summary>
        public static StreamWriter Writer(Stream stream)
        {
            return new StreamWriter(stream) { AutoFlush = true, NewLine = "\r\n" };
        }

        public void Dispose()
        {
            limit.Dispose();
            listener.Stop();
        }
    }
}

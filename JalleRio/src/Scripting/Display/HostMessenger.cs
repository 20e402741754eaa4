using System;
using System.Threading;
using System.Collections.Concurrent;

namespace JalleRio.Scripting.Display
{
    /// <summary>
    /// Polls the shared request queue on a timer thread and hands each request to RequestReceived.
    /// </summary>
    public class HostMessenger : IDisposable 
    {
        private ConcurrentMessenger messenger;

        private Timer timer;

        public delegate void RequestReceivedDelegate(Request request);

        /// <summary>
        /// Event fired when a request is received.  Note, if these events are handled
        /// in a Form object, you must use Invoke to make sure that the event happens in
        /// the main thread.
        /// </summary>
        public event RequestReceivedDelegate RequestReceived;

        private readonly object _lockobj = new object();

        public HostMessenger(ConcurrentMessenger messenger)
        {
            this.messenger = messenger;
            // Polls every 200 ms, starting 200 ms after construction.
            timer = new Timer(CheckRequests, null, 200, 200);
        }

        /// <summary>
        /// Send a response from the console
        /// </summary>
        public void Send(Response response)
        {
            messenger.SendResponse(response);
        }

        /// <summary>
        /// TryEnter makes an overlapping tick skip instead of wait, and each tick takes at most one
        /// request, so a backlog drains one per tick.
        /// </summary>
        public void CheckRequests(Object state)
        {
            if (RequestReceived != null && Monitor.TryEnter(_lockobj))
            {
                try
                {
                    if (messenger.RequestPending())
                    {
                        Request request;
                        if (messenger.TryReceiveRequest(out request))
                        {
                            // Runs on a thread-pool thread; UI handlers must marshal to the UI
                            // thread.
                            RequestReceivedDelegate handler = RequestReceived;
                            if (handler != null)
                                handler(request);
                        }
                    }
                }
                finally
                {
                    Monitor.Exit(_lockobj);
                }
            }
        }

        /// <summary>
        /// Detaching handlers first stops any tick that is still pending from dispatching after
        /// disposal.
        /// </summary>
        public void Dispose() {
            RequestReceived = null;
            timer.Dispose();
        }
    }
}

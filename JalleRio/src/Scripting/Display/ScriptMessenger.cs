/*
 * Carries messages between script and host through a pair of concurrent queues.
 * ConcurrentMessenger owns one queue for requests and one for responses. ScriptMessenger is the
 * script's side: it sends requests and polls for responses. HostMessenger uses the same object in
 * the other direction. Each queue is first in, first out, and no call here blocks.
 */
using System.Collections.Concurrent;
using System.Runtime.ConstrainedExecution;
using System.Security.Permissions;

namespace JalleRio.Scripting.Display {
    public class ScriptMessenger : IDisplayAsync
    {
        private ConcurrentMessenger messenger;

        public ScriptMessenger(ConcurrentMessenger messenger)
        {
            this.messenger = messenger;
        }

        public void Send(Request request)
        {
            messenger.SendRequest(request);
        }

        /// <summary>
        /// Does not block: returns null at once when no response is queued.
        /// </summary>
        public Response TryReceive() {
            Response response = null;
            if(messenger.TryReceiveResponse(out response)) {
                return response;
            }
            else {
                return null;
            }
        }
    }

    public class ConcurrentMessenger
    {
        private readonly ConcurrentQueue<Request> requestQ;
        private readonly ConcurrentQueue<Response> responseQ;

        public ConcurrentMessenger(ConcurrentQueue<Request> requestQueue, ConcurrentQueue<Response> responseQueue)
        {
            requestQ = requestQueue;
            responseQ = responseQueue;
        }

        public bool TryReceiveRequest(out Request request)
        {
            return requestQ.TryDequeue(out request);
        }

        public bool TryReceiveResponse(out Response response)
        {
            return responseQ.TryDequeue(out response);
        }

        public void SendRequest(Request request)
        {
            requestQ.Enqueue(request);
        }

        public void SendResponse(Response response)
        {
            responseQ.Enqueue(response);
        }

        /// <summary>
        /// Peeks without removing, so a following TryReceiveRequest still gets the same request
        /// unless another reader takes it first.
        /// </summary>
        public bool RequestPending() {
            Request request;
            return requestQ.TryPeek(out request);
        }
    }
}

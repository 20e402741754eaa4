/*
 * Request/response contracts: send then poll TryReceive, or one RespondToRequest call.
 */
namespace JalleRio.Scripting.Display
{
    public interface IDisplayAsync
    {
        void Send(Request request);
        Response TryReceive();
    }

    public interface IDisplaySync
    {
        Response RespondToRequest(Request request);
    }
}

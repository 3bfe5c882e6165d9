/*
 * A WebSocket that opens, reports being open, sends text or bytes, and closes.
 */
namespace WebScoketModule
{
    public interface IWebSocket
    {
        bool isOpen { get; }

        void Open();

        void Send(string message);

        void Send(byte[] buffer);

        void Close();
    }
}

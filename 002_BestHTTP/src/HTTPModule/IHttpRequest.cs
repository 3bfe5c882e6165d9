/*
 * A request that starts with Send and stops with Abort.
 */
namespace HTTPModule
{
    public interface IHttpRequest
    {
        void Send();

        void Abort();
    }
}

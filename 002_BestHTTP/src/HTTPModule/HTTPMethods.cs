/*
 * The module's own HTTP verbs, which NDHttpManager.dicts maps one to one onto the library's enum.
 */
namespace HTTPModule
{
    public enum HTTPMethods
    {
        Get,
        Head,
        Post,
        Put,
        Delete,
        Patch
    }
}

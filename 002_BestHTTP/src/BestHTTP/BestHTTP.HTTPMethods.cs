/*
 * HTTP verbs the library's request accepts; NDHttpManager.dicts maps the module's own verbs onto
 * these.
 */
namespace BestHTTP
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

/*
 * Enumerates the authentication schemes the library tells apart, with Unknown as the zero default.
 */
namespace BestHTTP.Authentication
{
	public enum AuthenticationTypes
	{
		Unknown,
		Basic,
		Digest
	}
}

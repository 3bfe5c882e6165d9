/*
 * Flush levels a zlib operation can request, from none up to finishing the stream.
 */
namespace BestHTTP.Decompression.Zlib
{
	public enum FlushType
	{
		None,
		Partial,
		Sync,
		Full,
		Finish
	}
}

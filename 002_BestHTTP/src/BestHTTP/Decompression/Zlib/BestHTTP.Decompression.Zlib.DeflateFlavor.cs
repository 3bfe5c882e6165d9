/*
 * Internal deflate approaches ranging from stored output through fast to slow.
 */
namespace BestHTTP.Decompression.Zlib
{
	internal enum DeflateFlavor
	{
		Store,
		Fast,
		Slow
	}
}

/*
 * Deflate strategy choices: the default, filtered input, or Huffman coding only.
 */
namespace BestHTTP.Decompression.Zlib
{
	public enum CompressionStrategy
	{
		Default,
		Filtered,
		HuffmanOnly
	}
}

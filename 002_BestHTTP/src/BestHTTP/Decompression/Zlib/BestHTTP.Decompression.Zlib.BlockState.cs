/*
 * Internal states a deflate block step can report: needs more input, block done, finish started,
 * or finish done.
 */
namespace BestHTTP.Decompression.Zlib
{
	internal enum BlockState
	{
		NeedMore,
		BlockDone,
		FinishStarted,
		FinishDone
	}
}

/*
 * Zlib enums for compression mode and strategy, flush kinds, deflate flavors and internal block
 * states, plus stream format tags whose values are 1950, 1951 and 1952 rather than starting at
 * zero.
 */
namespace BestHTTP.Decompression.Zlib
{
	internal enum BlockState
	{
		NeedMore = 0,
		BlockDone = 1,
		FinishStarted = 2,
		FinishDone = 3
	}

	public enum CompressionMode
	{
		Compress = 0,
		Decompress = 1
	}

	public enum CompressionStrategy
	{
		Default = 0,
		Filtered = 1,
		HuffmanOnly = 2
	}

	internal enum DeflateFlavor
	{
		Store = 0,
		Fast = 1,
		Slow = 2
	}

	public enum FlushType
	{
		None = 0,
		Partial = 1,
		Sync = 2,
		Full = 3,
		Finish = 4
	}

	internal enum ZlibStreamFlavor
	{
		ZLIB = 1950,
		DEFLATE = 1951,
		GZIP = 1952
	}
}

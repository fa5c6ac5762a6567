// Stand-in for the Snappy.Sharp library's decompressor, which no registry serves: it hands the work
// on to the Snappier package, which does Snappy decompression for real.
namespace Snappy.Sharp
{
	public class SnappyDecompressor
	{
		public byte[] Decompress(byte[] compressed, int compressedOffset, int compressedSize)
		{
			return Snappier.Snappy.DecompressToArray(new System.ReadOnlySpan<byte>(compressed, compressedOffset, compressedSize));
		}
	}
}

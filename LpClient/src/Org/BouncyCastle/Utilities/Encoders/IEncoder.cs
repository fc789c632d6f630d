namespace Org.BouncyCastle.Utilities.Encoders
{
    /// <summary>
	/// Encode and decode byte arrays (typically from binary to printable chars).
	/// </summary>
	public interface IEncoder
	{
		/// <summary>
		/// Returns the number of bytes written. off and length select the input range.
		/// </summary>
		int Encode(byte[] data, int off, int length, System.IO.Stream outStream);

		int Decode(byte[] data, int off, int length, System.IO.Stream outStream);

		int DecodeString(string data, System.IO.Stream outStream);
    }
}

namespace ICSharpCode.SharpZipLib.Checksums
{
	/// <summary>
	/// Defines the contract for checksum generators
	/// </summary>
	/// <remarks>Checksums implementing this interface include 
	/// <see cref="NTCrc32"/>,<see cref="Adler32"/> and <see cref="Crc32"/>.
	/// A checksum is a single 32 bit value that is derived from
	/// user input that can be used to very that user input is the
	/// same as when the checksum was originally calculated.
	/// An example is downloading a file from a website.  The website
	/// may calculate a checksum and provide it with the file to download.
	/// Once the file has been downloaded, the same check can be used
	/// to ensure the file is the same bit for bit as the server.
	/// </remarks>
	public interface IChecksum
	{
		/// <summary>
		/// Returns the checksum value.
		/// </summary>
		long Value
		{
			// The checksum is a 32-bit value. A long holds the whole unsigned range, including
			// values such as 0xFFFFFFFF that an int could not hold as positive numbers.
			get;
		}
		
		/// <summary>
		/// Resets the checksum.
		/// </summary>
		void Reset();
		
		/// <summary>
		/// Updates checksum with bytes.
		/// </summary>
		void Update(int value);

		/// <summary>
		/// Update checksum with bytes taken from array.
		/// </summary>
		void Update(byte[] buffer);
		
		/// <summary>
		/// Update checksum with bytes taken from array.
		/// </summary>
		///<param name="offset">
		/// the start of the data used for this update.
		/// </param>
		///<param name="count">
		/// the number of bytes to use for this update.
		/// </param>
		///<remarks>
		/// Update(buf)
		/// is equivalent to
		/// Update(buf, 0, buf.length)
		/// </remarks>
		void Update(byte[] buffer, int offset, int count);
	}
}

namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Facilitates reading, manipulating and creating tagged data used by <see cref="ZipExtraData"/>/>
	/// </summary>
	public interface ITaggedData {

		/// <summary>
		/// Get the ID for this tagged data value.
		/// </summary>
		short TagID { get; }

		/// <summary>
		/// Set the data from the raw values provided/>.
		/// </summary>
		/// <param name="data">The raw data to extract values from.</param>
		/// <param name="offset">The index to start extracting values from.</param>
		/// <param name="count">The number of bytes available.</param>
		void SetData(byte[] data, int offset, int count);

		/// <summary>
		/// Get the binary data representing this instance.
		/// </summary>
		/// <returns>The raw binary data representing this instance.</returns>
		byte[] GetData();
	}

	/// <summary>
	/// Create receives a slice of a shared buffer. Only data[offset] to data[offset + count - 1]
	/// belong to this tag, so an implementation must not assume offset 0 or read up to data.Length.
	/// </summary>
	internal interface ITaggedDataFactory {
		/// <summary>
		/// A factory to create <see cref="ITaggedData"/> from the given tag and data.
		/// </summary>
		/// <param name="tag">The tag of the tagged data</param>
		/// <param name="data">The raw byte array containing the data</param>
		/// <param name="offset">The offset to start extracting values from the byte array</param>
		/// <param name="count">The total bytes available</param>
		/// <returns>The generated tagged data object</returns>
		ITaggedData Create (short tag, byte[] data, int offset, int count);
	}
}

namespace ICSharpCode.SharpZipLib.Zip
{
	#region Enumerations

	/// <summary>
	/// Defines the contents of the general bit flags field for an archive entry
	/// </summary>
	/// <seealso cref="ZipEntry.CompressionMethod"/>
	/// <seealso cref="CompressionMethod"/>
	public enum CompressionMethod
	{
		/// <summary>
		/// Stored - the entry has not been deflated/shrunk/imploded or data
		/// was read from a stream rather than an archive.
		/// </summary>
		Stored      = 0,

		/// <summary>
		/// Deflated - The entry has been deflated.
		/// </summary>
		Deflated    = 8,

		/// <summary>
		/// Deflated using Lempel-Ziv 64 - This mode is not currently supported.
		/// </summary>
		Deflate64   = 9,

		/// <summary>
		/// BZip2 compressed - this mode is not currently supported.
		/// </summary>
		BZip2 = 11,

		/// <summary>
		/// WinZip special for AES encryption, now supported by SharpZipLib.
		/// </summary>
		WinZipAES = 99,
	}

	#endregion
}

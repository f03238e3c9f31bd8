namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// The update mode
	/// </summary>
	public enum FileUpdateMode
	{
		/// <summary>
		///  Use a safe update using a temporary file
		/// </summary>
		Safe,
		
		/// <summary>
		/// Perform direct file update.
		/// </summary>
		Direct
	}
}

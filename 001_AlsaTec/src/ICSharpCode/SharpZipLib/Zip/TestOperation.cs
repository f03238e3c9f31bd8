namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Test archive entries to ensure they match a specific level
	/// </summary>
	public enum TestOperation
	{
		/// <summary>
		/// Initialising.
		/// </summary>
		Initialising,
		
		/// <summary>
		///  Perform basic checks on an entry header
		/// </summary>
		EntryHeader,

		/// <summary>
		/// Check the contents of an entries data
		/// </summary>
		EntryData,

		/// <summary>
		/// Locating the end of a compressed entries data
		/// </summary>
		EntryComplete,

		/// <summary>
		/// Running miscelaneous tests
		/// </summary>
		MiscellaneousTests,

		/// <summary>
		/// Testing is complete
		/// </summary>
		Complete
	}
}

namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Delegate invoked during <see cref="ZipFile.TestArchive(bool, TestStrategy, ZipTestResultHandler)">testing</see> to report status and messages.
	/// </summary>
	/// <param name="status">The current test status.</param>
	/// <param name="message">A message about the current test, or null.</param>
	public delegate void ZipTestResultHandler(TestStatus status, string message);
}

using System;
using ICSharpCode.SharpZipLib.Zip;

namespace ICSharpCode.SharpZipLib.Core {
	/// <summary>
	/// Delegate invoked before starting to process a file.
	/// </summary>
	/// <param name="sender">The source of the <see cref="ScanEventArgs"> event</see>.</param>
	/// <param name="e"><see cref="ScanEventArgs.Name">The file name.</see></param>
	public delegate void ProcessFileHandler(object sender, ScanEventArgs e);

	/// <summary>
	/// Delegate invoked during processing of a file.
	/// </summary>
	/// <param name="sender">The source of the <see cref="ProgressEventArgs"> event</see>.</param>
	/// <param name="e">The arguments.</param>
	public delegate void ProgressHandler(object sender, ProgressEventArgs e);

	/// <summary>
	/// Delegate invoked when a file has been completely processed.
	/// </summary>
	/// <param name="sender">The source of the <see cref="ScanEventArgs"> event</see>.</param>
	/// <param name="e"><see cref="ScanEventArgs.Name">The file name.</see></param>
	public delegate void CompletedFileHandler(object sender, ScanEventArgs e);

	/// <summary>
	/// Delegate invoked when a directory failure is detected.
	/// </summary>
	/// <param name="sender">The source of the <see cref="ScanFailureEventArgs"> event</see>.</param>
	/// <param name="e">Event arguments.</param>
	public delegate void DirectoryFailureHandler(object sender, ScanFailureEventArgs e);

	/// <summary>
	/// Delegate invoked when a file failure is detected.
	/// </summary>
	/// <param name="sender">The source of the <see cref="ScanFailureEventArgs"> event</see>.</param>
	/// <param name="e">Event arguments.</param>
	public delegate void FileFailureHandler(object sender, ScanFailureEventArgs e);

	/// <summary>
	/// Delegate invoked when a directory is processed.
	/// </summary>
	/// <param name="sender">The source of the <see cref="DirectoryEventArgs"> event</see>.</param>
	/// <param name="e">Event arguments.</param>
	public delegate void ProcessDirectoryHandler(object sender, DirectoryEventArgs e);
}

namespace ICSharpCode.SharpZipLib.Tar {
	/// <summary>
	/// The <see cref="ProgressMessageHandler">ProgressMessageHandler</see> delegate signature.
	/// Used by <see cref="TarArchive.ExtractContents">ExtractContents</see>.
	/// </summary>
	/// <param name="archive">The current <see cref="TarArchive">TarArchive</see> instance.</param>
	/// <param name="entry">The <see cref="TarEntry">TarEntry</see> that represents the entry to extract.</param>
	/// <param name="message">A message string</param>
	public delegate void ProgressMessageHandler(TarArchive archive, TarEntry entry, string message);
}

using ICSharpCode.SharpZipLib.Core;

namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Facilitates creating <see cref="ZipEntry">Zip Entries</see>
	/// </summary>
	public interface IEntryFactory
	{
		/// <summary>
		/// Make a new <see cref="ZipEntry">Zip entry</see> for the file named.
		/// </summary>
		/// <param name="fileName">The name of the file to create an entry for.</param>
		/// <returns>Returns a <see cref="ZipEntry">file entry</see> based on the <paramref name="fileName"/> passed.</returns>
		ZipEntry MakeFileEntry(string fileName);

		/// <summary>
		/// Make a new <see cref="ZipEntry">Zip entry</see>  from a name and the file system
		/// </summary>
		/// <param name="fileName">The name of the file to create an entry for.</param>
		/// <param name="useFileSystem">true to use the file system, false to avoid any operation that interacts with it.</param>
		/// <returns>Returns a <see cref="ZipEntry">file entry</see> based on the <paramref name="fileName"/> passed.</returns>
		ZipEntry MakeFileEntry(string fileName, bool useFileSystem);

		/// <summary>
		/// Make a new <see cref="ZipEntry"/> for a directory.
		/// </summary>
		/// <param name="directoryName">The raw untransformed name for the new directory</param>
		/// <returns>Returns a new <see cref="ZipEntry">directory entry</see> for the directory named.</returns>
		ZipEntry MakeDirectoryEntry(string directoryName);

		/// <summary>
		/// Make a new <see cref="ZipEntry">Directory entry</see> for a directory
		/// </summary>
		/// <param name="directoryName">The raw unmodified name of the directory to use</param>
		/// <param name="useFileSystem">true to use the file system when making the entry, false to avoid any file system operations</param>
		/// <returns>Returns a <see cref="ZipEntry">directory entry</see> based on the <paramref name="directoryName"/> passed.</returns>
		ZipEntry MakeDirectoryEntry(string directoryName, bool useFileSystem);

		/// <summary>
		/// Get/set the <see cref="INameTransform">name transform</see> to be used when creating new <see cref="ZipEntry">Entries</see>.
		/// </summary>
		/// <remarks>
		/// Setting this property to null will not stop transforms already applied from working.  The setting is effective from the next Entry that is created.
		/// </remarks>
		INameTransform NameTransform
		{
			// Names given to the MakeFileEntry and MakeDirectoryEntry overloads are raw, and this
			// transform is what turns them into archive names.
			get;
			// Set it before the first Make call if every entry of one archive must follow one
			// naming scheme.
			set;
		}

	}
}

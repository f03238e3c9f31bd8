using System.IO;

namespace ICSharpCode.SharpZipLib.Zip
{

	/// <summary>
	/// Represents a source of data that can provide a <see cref="Stream"/> for a given entry.
	/// </summary>
	public interface IDynamicDataSource
	{
		/// <summary>
		/// Get a data source.
		/// </summary>
		/// <param name="entry">The <see cref="ZipEntry"/> to get a source for.</param>
		/// <param name="name">The name for data if known.</param>
		/// <returns>Returns a <see cref="Stream"/> to use for compression input.</returns>
		Stream GetSource(ZipEntry entry, string name);
	}
}

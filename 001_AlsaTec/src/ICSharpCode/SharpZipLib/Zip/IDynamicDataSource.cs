using System.IO;

namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Represents a source of data that can be evaluated multiple times.
	/// </summary>
	public interface IDynamicDataSource
	{
		/// <summary>
		/// Get a data source.
		/// </summary>
		/// <param name="entry">The entry to get a source for.</param>
		/// <param name="name">The name for the requested source.</param>
		/// <returns>Returns a <see cref="Stream"/> for the requested source</returns>
		Stream GetSource(ZipEntry entry, string name);
	}
}

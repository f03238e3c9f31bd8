using System.IO;

namespace ICSharpCode.SharpZipLib.Zip
{
	/// <summary>
	/// Represents a source of data that will be evaluated once.
	/// </summary>
	public interface IStaticDataSource
	{
		/// <summary>
		/// Get the source data.
		/// </summary>
		/// <returns>Returns a <see cref="Stream"/> containing the source data.</returns>
		Stream GetSource();
	}
}

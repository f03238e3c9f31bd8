using System.IO;

namespace ICSharpCode.SharpZipLib.Zip
{

	/// <summary>
	/// Represents a source of data that can allocate new <see cref="Stream"/>'s on demand.
	/// </summary>
	public interface IStaticDataSource
	{
		/// <summary>
		/// Get a new <see cref="Stream"/> allocating it as needed.
		/// </summary>
		/// <returns>Returns a new <see cref="Stream"/> of the required length.</returns>
		Stream GetSource();
	}
}

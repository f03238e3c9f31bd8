using System;
using System.IO;

namespace ICSharpCode.SharpZipLib.Zip
{

	/// <summary>
	/// Archive Storage methods
	/// </summary>
	/// <remarks>
	/// This interface provides storage management methods for use by an <see cref="ZipFile">Archive</see>
	/// when the contents are updated.  It's is used by a <see cref="ZipFile"/> to achieve a variety of behaviours.
	/// </remarks>
	public interface IArchiveStorage
	{
		/// <summary>
		/// Gets a temporary output <see cref="Stream"/> for performing updates on.
		/// </summary>
		/// <remarks>
		/// This is written to.  The temporary stream can either replace the original source or the temporary
		/// source depending on the archive storage behaviour implemented.
		/// </remarks>
		Stream GetTemporaryOutput();
		
		/// <summary>
		/// Convert this instances temporary archive to the final storage.
		/// </summary>
		/// <returns>
		/// Returns the final storage to be used by an <see cref="ZipFile"/>.
		/// This could be the temporary storage, the original source or some other source.
		/// </returns>
		/// <remarks>
		/// To access the temporary storage <see cref="ZipFile"/> will call <see cref="GetTemporaryOutput"/> which
		/// will return the output stream.  Depending on the implementation the output stream will be disposed,
		/// and made into a new input stream.  If the temporary storage needs to be cleaned up <see cref="ConvertTemporaryToFinal"/>
		/// is the method that will do it.
		/// </remarks>
		Stream ConvertTemporaryToFinal();
		
		/// <summary>
		/// Make a temporary copy of a stream.
		/// </summary>
		/// <param name="stream">The <see cref="Stream"/> to copy.</param>
		/// <returns>Returns a temporary <see cref="Stream"/>.</returns>
		/// <remarks>
		/// This can be used to temporarily convert a read-only stream into a read/write based one.
		/// You must ensure the storage for this is disposed when asked by this interface.
		/// </remarks>
		Stream MakeTemporaryCopy(Stream stream);
		
		/// <summary>
		/// Return a read/write stream for use by <see cref="ZipFile">Zip File</see> update code.
		/// </summary>
		/// <param name="stream">The <see cref="Stream"/> to open for updating.</param>
		/// <returns>A read/write <see cref="Stream"/> of the provided stream argument.</returns>
		/// <remarks>
		/// This should be returned with pointer at the start of the stream if requested using <see cref="OpenForDirectUpdate"></see> or after
		/// the last entry if not requested using <see cref="OpenForDirectUpdate"/>.
		/// In the latter mode EOF relates to the end of the entries and not necessarily the stream.
		/// </remarks>
		Stream OpenForDirectUpdate(Stream stream);
				
		/// <summary>
		/// Dispose this <see cref="IArchiveStorage"/> instance.
		/// </summary>
		/// <remarks>
		/// Disposing this instance should ensure any temporary resources are also cleaned up.
		/// There maybe situation where working with temporary storage is a no-op so disposing should not
		/// call Close on any input or outputs given to the the storage instance.
		/// </remarks>
		void Dispose();
		
		/// <summary>
		/// Get/set the update mode applicable.
		/// </summary>
		FileUpdateMode UpdateMode {
			// Only a getter is declared, so callers can read the update mode but cannot switch it
			// through this interface.
			get;
		}
	}		
}

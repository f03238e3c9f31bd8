namespace ICSharpCode.SharpZipLib.Core
{
	/// <summary>
	/// INameTransform defines how file system names are tranlated to and from
	/// names held in archives.
	///
	/// It has been designed to allow file name translation to be specialised
	/// and dependant on the actual usage of <see cref="ICSharpCode.SharpZipLib.Zip"/> and
	/// <see cref="ICSharpCode.SharpZipLib.GZipStream">GZipStreams etc</see>
	/// </summary>
	public interface INameTransform
	{		
		/// <summary>
		/// Given a file name determine the transformed value.
		/// </summary>
		///<param name="name">The file name to transform.</param>
		/// <returns>Returns the transformed file name.</returns>		
		string TransformFile(string name);

		/// <summary>
		/// Given a directory name determine the transformed value.
		/// </summary>
		///<param name="name">The directory name to transform.</param>
		/// <returns>Returns the transformed directory name.</returns>		
		string TransformDirectory(string name);
	}
    
    /// <summary>
    /// IScanFilter provides facilities to selectively include or exclude
    /// file system entries used in <see cref="FileSystemScanner"/>
    /// directory processing.
    /// </summary>
    public interface IScanFilter
    {

        /// <summary>
        /// Test a name to see if it 'matches' the filter.
        /// </summary>
        /// <param name="name">The name to test.</param>
        /// <returns>Returns true if the name matches the filter, false if it does not match.</returns>
        /// <remarks>The <see cref="FileSystemScanner"/> only recurses into directories which match the filter.</remarks>
        bool IsMatch(string name);
    }
    
}

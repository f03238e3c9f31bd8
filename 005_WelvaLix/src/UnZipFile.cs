using ICSharpCode.SharpZipLib.Zip;

namespace WelvaLix
{
    /// <summary>
    /// Unpacks a zip into a folder, keeping its paths and overwriting files already there.
    /// </summary>
    class UnZipFile
    {
        public void UnZip(string zipFile, string targetDir)
        {
            new FastZip().ExtractZip(zipFile, targetDir, null);
        }
    }
}

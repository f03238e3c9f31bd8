/*
 * Decompress inflates a whole GZip byte array and returns the output as a new array, buffering all
 * of it in memory.
 */
using System.IO;
using System.IO.Compression;

namespace AlsaTec
{
    public class GZipHelper
    {
        public static byte[] Decompress(byte[] data)
        {
            using (GZipStream zip = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (MemoryStream ms = new MemoryStream())
            {
                zip.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}

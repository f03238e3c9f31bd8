/*
 * Declares HFREADER.dll's native entry points, plus kernel32's LoadLibrary, as static P/Invoke
 * methods with no managed logic in between. After a port is opened, the calls take an int h, and
 * each takes caller-allocated tx and rx byte arrays that the native code reads and writes in
 * place, so the arrays must be large enough.
 */
using System.Runtime.InteropServices;

namespace IxneVio.Lib
{
    /// <summary>
    /// AnyID读写器(HFREADER.dll)封装
    /// </summary>
    public class AnyIDReader
    {
        /// <summary>
        /// Returns the module handle as an int, or 0 when the library cannot be loaded.
        /// </summary>
        [DllImport("kernel32.dll")]
        public static extern int LoadLibrary(string fileName);

        [DllImport("HFREADER.dll")]
        public static extern int hfReaderOpenPort(string com, string baudRate);

        [DllImport("HFREADER.dll")]
        public static extern int hfReaderClosePort(int h);

        [DllImport("HFREADER.dll")]
        public static extern int hfReaderCtrlRf(int h, ushort srcAddr, ushort targetAddr, byte mode, ref HFREADER_OPRESULT result, byte[] txBuffer, byte[] rxBuffer);

        [DllImport("HFREADER.dll")]
        public static extern int iso15693OpTagsRUidAndBlock(int h, ushort srcAddr, ushort targetAddr, byte[] addrs, byte blockNum, byte[] uidBuffer, byte[] blockBuffer, byte[] txBuffer, byte[] rxBuffer);

        [DllImport("HFREADER.dll")]
        public static extern int iso15693OpTagsWriteBlock(int h, ushort srcAddr, ushort targetAddr, uint opTimeout, uint totalTimeout, byte tagNum, byte[] uids, byte blockNum, byte[] addrs, byte[] blocks, byte[] results, byte[] txBuffer, byte[] rxBuffer);

        [DllImport("HFREADER.dll")]
        public static extern int iso15693ImOp(int h, ushort srcAddr, ushort targetAddr, ref ISO15693_IMOP imOp, byte[] txBuffer, byte[] rxBuffer);
    }
}

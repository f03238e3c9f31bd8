/*
 * P/Invoke declarations for RfidLib.dll. Every entry uses stdcall, and the string parameters are
 * marshalled as ANSI.
 */
using System;
using System.Runtime.InteropServices;

namespace AlsaTec
{
    /// <summary>
    /// 锐星标签写入驱动 RfidLib.dll；返回 0 表示成功，TryWriteRFTag 返回写入结果文字(ANSI)
    /// </summary>
    public class RfidLib
    {
        public const string dllName = "RfidLib.dll";

        /// <summary>
        /// ifencrypt uses default bool marshalling, which passes it as a 4-byte Win32 BOOL.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern int InitRFIDTagConfig(byte secno, byte blkno, byte length, byte verifylength, byte verifyblkno, bool ifencrypt);

        [DllImport(dllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern int InitRFIDConn(int type, string ip, string port, string com, string rate, string frame);

        /// <summary>
        /// The return value is a raw pointer. A caller reads the text from it, for example with
        /// Marshal.PtrToStringAnsi. Nothing here frees it.
        /// </summary>
        [DllImport(dllName, CallingConvention = CallingConvention.StdCall, CharSet = CharSet.Ansi)]
        public static extern IntPtr TryWriteRFTag(string data);

        [DllImport(dllName, CallingConvention = CallingConvention.StdCall)]
        public static extern void Dis_pose();
    }
}

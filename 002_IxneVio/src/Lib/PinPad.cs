/*
 * Declares PinPad.dll's open, work-mode and close calls as static P/Invoke methods, each passing a
 * device-info string by reference.
 */
using System.Runtime.InteropServices;

namespace IxneVio.Lib
{
    /// <summary>
    /// 密码键盘(PinPad.dll)封装
    /// </summary>
    public class PinPad
    {
        [DllImport("PinPad.dll")]
        public static extern int OpenDevice(short port, ref string devInfo);

        [DllImport("PinPad.dll")]
        public static extern int SetWorkMode(int mode, ref string devInfo);

        [DllImport("PinPad.dll")]
        public static extern int CloseDevice(ref string devInfo);
    }
}

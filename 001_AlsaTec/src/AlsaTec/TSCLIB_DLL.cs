/*
 * Wraps the TSC label library TSCLIB.dll through P/Invoke. Only openport is wrapped in managed
 * code: if the library cannot be found, it logs the problem and returns 0. Every other entry point
 * binds directly. Calling one of them without the DLL installed throws DllNotFoundException to the
 * caller.
 */
using System;
using System.Runtime.InteropServices;

namespace AlsaTec
{
    /// <summary>
    /// TSC 标签打印机驱动 TSCLIB.dll 的 P/Invoke 封装（驱动随打印机安装，不在本程序中）
    /// </summary>
    public class TSCLIB_DLL
    {
        /// <summary>
        /// The raw import is private, so callers have to go through the openport wrapper and its
        /// missing-library handling.
        /// </summary>
        [DllImport("TSCLIB.dll", EntryPoint = "openport")]
        private static extern int openportNative(string printername);

        /// <summary>
        /// 打开端口，成功返回 1；未安装驱动时返回 0
        /// </summary>
        public static int openport(string printername)
        {
            try
            {
                return openportNative(printername);
            }
            catch (DllNotFoundException ex)
            {
                // Only DllNotFoundException is caught here; other load or call failures still
                // propagate.
                Log.WriteLog("TSCLIB_DLL openport():" + ex.Message);
                return 0;
            }
        }

        [DllImport("TSCLIB.dll", EntryPoint = "closeport")]
        public static extern int closeport();

        [DllImport("TSCLIB.dll", EntryPoint = "setup")]
        public static extern int setup(string width, string height, string speed, string density, string sensor, string vertical, string offset);

        [DllImport("TSCLIB.dll", EntryPoint = "sendcommand")]
        public static extern int sendcommand(string printercommand);

        [DllImport("TSCLIB.dll", EntryPoint = "clearbuffer")]
        public static extern int clearbuffer();

        [DllImport("TSCLIB.dll", EntryPoint = "windowsfont")]
        public static extern int windowsfont(int x, int y, int fontheight, int rotation, int fontstyle, int fontunderline, string szFaceName, string content);

        [DllImport("TSCLIB.dll", EntryPoint = "barcode")]
        public static extern int barcode(string x, string y, string type, string height, string readable, string rotation, string narrow, string wide, string code);

        [DllImport("TSCLIB.dll", EntryPoint = "printlabel")]
        public static extern int printlabel(string set, string copy);
    }
}

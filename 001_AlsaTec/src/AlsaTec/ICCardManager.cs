/*
 * Reads and writes text on SLE4442 contact cards through native driver calls. Both operations run
 * inside operate, which opens the reader on the configured port at the given baud and checks for a
 * 4442 card. It then runs the supplied lambda and always exits the device afterwards. Reading
 * decodes 224 GB2312 bytes from offset 32. Writing presents the fixed password first, then writes
 * a zero-padded 224-byte block.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace AlsaTec
{
    /// <summary>
    /// 接触式 IC 卡(SLE4442)读写，经读卡器驱动 mwic_32.dll；串口号为本地设置 cardPort（0 即 COM1）。
    /// 内容存于主存储区第 32 字节起(GB2312，最多 224 字节)，写卡密码为出厂密码 FFFFFF。
    /// 返回码同 M1CardManager：0 成功 1 设备连接错误 2 当前状态错误 3 没有放卡 4 卡密码错误/读取失败 6 写失败
    /// </summary>
    public class ICCardManager
    {
        private const string dllName = "mwic_32.dll";
        [DllImport(dllName)] private static extern int ic_init(short port, int baud);
        [DllImport(dllName)] private static extern short ic_exit(int icdev);
        [DllImport(dllName)] private static extern short chk_4442(int icdev);
        [DllImport(dllName)] private static extern short csc_4442(int icdev, short len, byte[] password);
        [DllImport(dllName)] private static extern short srd_4442(int icdev, short offset, short len, byte[] data);
        [DllImport(dllName)] private static extern short swr_4442(int icdev, short offset, short len, byte[] data);

        /// <summary>
        /// Offset 32 plus length 224 ends at byte 256, the end of the 4442 main memory.
        /// </summary>
        private const short offset = 32;
        private const short length = 224;
        private static readonly Encoding gb2312 = Encoding.GetEncoding("GB2312");

        /// <summary>
        /// 读卡，失败时返回返回码
        /// </summary>
        public static string ReadICCard(string baud)
        {
            string cardinfo;
            int result = ReadICCard(baud, out cardinfo);
            // On failure the code digit replaces the text, e.g. "3" when no card is present.
            return result == 0 ? cardinfo : result.ToString();
        }

        public static int ReadICCard(string baud, out string cardinfo)
        {
            string text = "";
            int result = operate(baud, icdev =>
            {
                byte[] data = new byte[length];
                if (srd_4442(icdev, offset, length, data) != 0) return 4;
                // Strips the zero padding that WriteICCard leaves after shorter text.
                text = gb2312.GetString(data).TrimEnd('\0');
                return 0;
            });
            cardinfo = text;
            return result;
        }

        public static int WriteICCard(string writestr, string baud)
        {
            return operate(baud, icdev =>
            {
                // A 3-byte password check must succeed before swr_4442 is attempted; any failure
                // gives code 4.
                if (csc_4442(icdev, 3, new byte[] { 0xFF, 0xFF, 0xFF }) != 0) return 4;
                byte[] data = new byte[length];
                byte[] text = gb2312.GetBytes(writestr);
                // Text longer than 224 bytes is cut. Shorter text leaves zeros behind it.
                Array.Copy(text, data, Math.Min(length, text.Length));
                // The full 224 bytes are always written, so older, longer content is cleared.
                return swr_4442(icdev, offset, length, data) != 0 ? 6 : 0;
            });
        }

        private static int operate(string baud, Func<int, int> action)
        {
            // short.Parse and int.Parse throw on non-numeric port or baud values; nothing here
            // catches that.
            int icdev = ic_init(short.Parse(Common.getLocalSettings("cardPort", "0")), int.Parse(baud));
            // A negative handle means init failed. The try is not entered, so ic_exit is not
            // called.
            if (icdev < 0) return 1;
            try
            {
                if (chk_4442(icdev) != 0) return 3;
                return action(icdev);
            }
            finally
            {
                ic_exit(icdev);
            }
        }
    }
}

/*
 * Reads and writes Mifare cards through native driver calls. Each public operation runs inside
 * operate. It initializes the reader on the configured port and selects a card, getting its
 * serial. When a sector is given it loads the fixed key A and authenticates, then runs the lambda.
 * On success it can beep, then halts the card and always exits the device. Text occupies a
 * sector's first three 16-byte blocks as zero-padded GB2312. String overloads return the code as
 * text on failure.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace AlsaTec
{
    /// <summary>
    /// M1(Mifare)会员卡/桌台卡读写，经读卡器驱动 mwrf32.dll；串口号为本地设置 cardPort（0 即 COM1）。
    /// 一个扇区的 3 个数据块各存一个字段(GB2312，16 字节)，密钥为出厂 A 密钥 FFFFFFFFFFFF。
    /// 返回码：0 成功 1 设备连接错误 2 当前状态错误 3 没有放卡 4 卡密码错误/读取失败 6 写失败；
    /// 驱动不存在时抛出 DllNotFoundException，由调用方返回“缺少dll”
    /// </summary>
    public class M1CardManager
    {
        private const string dllName = "mwrf32.dll";
        [DllImport(dllName)] private static extern int rf_init(short port, int baud);
        [DllImport(dllName)] private static extern short rf_exit(int icdev);
        [DllImport(dllName)] private static extern short rf_beep(int icdev, ushort msec);
        [DllImport(dllName)] private static extern short rf_card(int icdev, byte mode, out uint snr);
        [DllImport(dllName)] private static extern short rf_load_key(int icdev, byte mode, byte secnr, byte[] key);
        [DllImport(dllName)] private static extern short rf_authentication(int icdev, byte mode, byte secnr);
        [DllImport(dllName)] private static extern short rf_read(int icdev, byte adr, byte[] data);
        [DllImport(dllName)] private static extern short rf_write(int icdev, byte adr, byte[] data);
        [DllImport(dllName)] private static extern short rf_halt(int icdev);

        private static readonly Encoding gb2312 = Encoding.GetEncoding("GB2312");

        private static string DefaultSection
        {
            // Read from system config on every call, with "3" as the default.
            get { return Common.getSystemConfig("m1cardSection", "3"); }
        }

        /// <summary>
        /// 读卡，失败时返回返回码
        /// </summary>
        /// <param name="isSplit">true 各块字段以逗号连接，false 直接连接</param>
        public static string ReadM1Card(string baud, string sec, bool isBeep, bool isSplit)
        {
            string cardinfo;
            int result = ReadM1Card(baud, sec, out cardinfo, isBeep, isSplit);
            return result == 0 ? cardinfo : result.ToString();
        }

        public static int ReadM1Card(string baud, out string cardinfo, bool isBeep, bool isSplit)
        {
            return ReadM1Card(baud, DefaultSection, out cardinfo, isBeep, isSplit);
        }

        public static int ReadM1Card(string baud, string sec, out string cardinfo, bool isBeep, bool isSplit)
        {
            cardinfo = "";
            // byte.Parse throws on non-numeric input or values above 255.
            byte secnr = byte.Parse(sec);
            string[] fields = new string[3];
            int result = operate(baud, secnr, isBeep, (icdev, snr) =>
            {
                byte[] data = new byte[16];
                for (int i = 0; i < 3; i++)
                {
                    // Block address is sector*4+i: sector 3 uses blocks 12, 13 and 14, leaving the
                    // sector trailer, block 15, untouched. Any read failure returns 4 and leaves
                    // cardinfo empty.
                    if (rf_read(icdev, (byte)(secnr * 4 + i), data) != 0) return 4;
                    fields[i] = gb2312.GetString(data).TrimEnd('\0');
                }
                return 0;
            });
            if (result == 0)
                cardinfo = string.Join(isSplit ? "," : "", fields).TrimEnd(',');
            return result;
        }

        /// <summary>
        /// 读取物理卡号(十进制)，失败时返回返回码
        /// </summary>
        public static string ReadM1PhysicalCardNo(string baud, bool isBeep, bool isSplit)
        {
            string cardNo = "";
            // A null sector skips key loading and authentication; only the serial is needed.
            int result = operate(baud, null, isBeep, (icdev, snr) =>
            {
                // The serial is formatted as an unsigned decimal.
                cardNo = snr.ToString();
                return 0;
            });
            return result == 0 ? cardNo : result.ToString();
        }

        /// <summary>
        /// 每个字段写一个数据块
        /// </summary>
        public static int WriteM1Card(string[] pars, string baud, string sec, bool isBeep)
        {
            byte secnr = byte.Parse(sec);
            return operate(baud, secnr, isBeep, (icdev, snr) =>
            {
                for (int i = 0; i < 3; i++)
                {
                    byte[] data = new byte[16];
                    // Missing fields are written as 16 zero bytes, clearing their blocks. Entries
                    // beyond three are ignored.
                    if (i < pars.Length)
                    {
                        byte[] text = gb2312.GetBytes(pars[i]);
                        // Field bytes past 16 are cut.
                        Array.Copy(text, data, Math.Min(16, text.Length));
                    }
                    if (rf_write(icdev, (byte)(secnr * 4 + i), data) != 0) return 6;
                }
                return 0;
            });
        }

        /// <summary>
        /// 整个字符串依次写入扇区的 3 个数据块(最多 48 字节)
        /// </summary>
        public static int WriteM1Card(string writestr, string baud, string sec, bool isBeep)
        {
            byte[] text = gb2312.GetBytes(writestr);
            string[] pars = new string[3];
            for (int i = 0; i < 3; i++)
            {
                // Slices the bytes into 16-byte chunks. e.g. 20 bytes give 16, 4 and 0. Clamping
                // start keeps later chunks empty instead of out of range, and bytes beyond 48 are
                // dropped.
                int start = Math.Min(i * 16, text.Length);
                pars[i] = gb2312.GetString(text, start, Math.Min(16, text.Length - start));
            }
            return WriteM1Card(pars, baud, sec, isBeep);
        }

        public static int WriteM1Card(string writestr, string baud, bool isBeep)
        {
            return WriteM1Card(writestr, baud, DefaultSection, isBeep);
        }

        /// <summary>
        /// 清空默认扇区
        /// </summary>
        public static int formatM1Card(string baud)
        {
            // An empty array zeroes all three blocks.
            return WriteM1Card(new string[0], baud, DefaultSection, false);
        }

        /// <summary>
        /// 打开读卡器、寻卡、(给定扇区时)验证密钥后执行操作，最后关闭读卡器
        /// </summary>
        private static int operate(string baud, byte? secnr, bool isBeep, Func<int, uint, int> action)
        {
            int icdev = rf_init(short.Parse(Common.getLocalSettings("cardPort", "0")), int.Parse(baud));
            if (icdev < 0) return 1;
            try
            {
                uint snr;
                // A failed card select reports 3, "no card".
                if (rf_card(icdev, 1, out snr) != 0) return 3;
                if (secnr.HasValue)
                {
                    // A key-load failure gives 2 and an authentication failure gives 4.
                    if (rf_load_key(icdev, 0, secnr.Value, new byte[] { 0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF }) != 0) return 2;
                    if (rf_authentication(icdev, 0, secnr.Value) != 0) return 4;
                }
                int result = action(icdev, snr);
                // Beeps only after a successful action.
                if (result == 0 && isBeep) rf_beep(icdev, 10);
                // Early returns skip the halt, but the finally below still closes the device.
                rf_halt(icdev);
                return result;
            }
            finally
            {
                // Runs on every path after a successful init, including exceptions thrown by the
                // action.
                rf_exit(icdev);
            }
        }
    }
}

/*
 * Gathers constants and two helpers shared by the device code: frame and command values for the M1
 * card reader, screen, text-control and status-image numbers for the ordering screen, the text
 * encoding, and a one-byte XOR checksum. Everything is static and holds no state.
 */
using System.Text;

namespace IxneVio.Tools
{
    /// <summary>
    /// 共用的编码、校验与设备常量。
    /// 命令字与屏幕控件编号的取值在本仓库的协议代码中没有给出，以下取值为推定值，接真实设备前须按设备文档核对。
    /// </summary>
    public static class ShardUtility
    {
        /// <summary>
        /// A callback type that takes no arguments and returns nothing.
        /// </summary>
        public delegate void UIUpdate();

        #region M1卡读卡器: 帧头, 命令, 00, 异或, 帧尾
        public const ushort M1PackHeader = 0x02;
        public const ushort M1PackEnd = 0x03;
        public const ushort M1Reset = 0x01;
        public const ushort M1ReadCardNo = 0x02;
        public const ushort M1ReadCardBlock = 0x03;
        public const ushort M1WriteBlock = 0x04;
        #endregion

        #region 点菜屏: 画面、文本控件(菜名1..ONE_PAGE_DISH, 价格33..)、状态图片
        public const ushort MENU_TFT_MAIN = 0;
        public const ushort ONE_PAGE_DISH = 6;
        public const ushort TEST_PRICE = 7;
        public const ushort TEST_NUM = 8;
        public const ushort TEST_PAGE = 9;
        public const ushort TEST_INFO_CARD = 10;
        public const ushort TEST_INFO_CUNSUME = 11;
        public const ushort TEST_INFO = 13;
        public const ushort TEST_INFO_INQUIRY = 54;
        public const ushort X_STATE = 0;
        public const ushort Y_STATE = 0;
        public const ushort IMG_PUT_DISH = 1;
        public const ushort IMG_SWIPE = 2;
        public const ushort IMG_WAIT = 3;
        public const ushort IMG_CONSUME_OK = 4;
        public const ushort IMG_CONSUME_FAIL = 5;
        public const ushort IMG_LOCK = 6;
        public const ushort IMG_ERR = 7;
        #endregion

        /// <summary>
        /// 屏幕与上位机通讯使用的中文编码
        /// </summary>
        public static Encoding GetEncoding()
        {
            // GB2312 is looked up by name on each call; it encodes ASCII as one byte and each
            // Chinese character as two.
            return Encoding.GetEncoding("GB2312");
        }

        /// <summary>
        /// 逐字节异或
        /// </summary>
        public static byte GetXOR(byte[] bytes)
        {
            // Starts at 0, so an empty array gives 0; for example {0x02, 0x03, 0x05} gives
            // 0x02^0x03=0x01, then 0x01^0x05=0x04.
            byte result = 0;
            foreach (var b in bytes)
            {
                result ^= b;
            }
            return result;
        }
    }
}

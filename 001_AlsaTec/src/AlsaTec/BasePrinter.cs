/*
 * Turns print-protocol operations into ESC/POS byte sequences and hands each finished sequence to
 * write, which a port-specific subclass supplies. initParameter must run first. It reads the
 * printer row, sets the paper width and asks ControllerFactory for an optional PrintController,
 * which then handles reset and status checks. Text is encoded as GB18030. The multi-byte print
 * methods build one buffer in a MemoryStream, write it in a single call, and end by resetting font
 * or alignment.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace AlsaTec
{
    /// <summary>
    /// 打印机基类：把打印协议的各项（文字、切纸、钱箱、二维码、条码、图片、蜂鸣）转成 ESC/POS 指令，
    /// 由子类的 write() 送到端口（网口、串口、USB、蓝牙）。
    /// 打印机参数来自 BasePrinter 表的一行。
    /// </summary>
    public abstract class BasePrinter : IPrinter
    {
        protected const byte ESC = 0x1B, GS = 0x1D;

        protected E_PRINTER_TYPE printerType = E_PRINTER_TYPE.其他打印机;
        /// <summary>
        /// Default when the row has no parsable PaperType; only 58 mm paper changes the picture
        /// width.
        /// </summary>
        protected E_PaperType paperType = E_PaperType.八十毫米;
        protected bool m_isInited = false;
        protected string comPort = "";
        /// <summary>
        /// Null when the factory returns none; reset, printReady and checkPrintJob then fall back
        /// to a direct command or a fixed result.
        /// </summary>
        protected PrintController controller;
        /// <summary>
        /// Shared by every printer; text, QR data and barcodes are all encoded with it.
        /// </summary>
        protected static Encoding encoding = Encoding.GetEncoding("GB18030");

        public string printerID { get; protected set; }
        public string printerName { get; protected set; }
        public string showPrinterName { get; protected set; }
        public E_PRINT_STATE printState { get; set; }
        public E_CONTROLL_STATE controlState { get; protected set; }
        public bool usePrintController { get { return controller != null; } }

        public E_PRINTER_TYPE getPrinterType()
        {
            return printerType;
        }

        /// <summary>
        /// 读取 BasePrinter 行：UID、Name、IPAddress（网口地址或驱动名）、ComPort、PaperType、ControlState
        /// </summary>
        public virtual void initParameter(NameValueCollection paramJson)
        {
            printerID = paramJson["UID"];
            showPrinterName = paramJson["Name"];
            // The trimmed IPAddress value is kept as printerName; it holds either the network
            // address or a driver name.
            printerName = (paramJson["IPAddress"] ?? "").Trim();
            comPort = (paramJson["ComPort"] ?? "").Trim();
            int value;
            // Non-numeric or missing values fall back to 80 mm paper and no control.
            paperType = int.TryParse(paramJson["PaperType"], out value) ? (E_PaperType)value : E_PaperType.八十毫米;
            controlState = int.TryParse(paramJson["ControlState"], out value) ? (E_CONTROLL_STATE)value : E_CONTROLL_STATE.不控制;
            // Runs after the fields above are filled, so the factory gets a printer whose ID,
            // names and paper type are already set.
            controller = ControllerFactory.getInstance(this);
            m_isInited = true;
        }

        public virtual bool isInited()
        {
            return m_isInited;
        }

        /// <summary>
        /// open and write both return false until a subclass overrides them, so on the base class
        /// every send reports failure.
        /// </summary>
        public virtual bool open() { return false; }
        public virtual void close() { }
        public virtual bool beginPrint() { return true; }
        public virtual void endPrint() { }

        /// <summary>
        /// 写入端口，子类实现
        /// </summary>
        protected virtual bool write(byte[] data) { return false; }

        /// <summary>
        /// 读取打印机回传的状态字节，返回读到的字节数
        /// </summary>
        public virtual int readStatus(out byte[] buffer)
        {
            buffer = new byte[0];
            return 0;
        }

        /// <summary>
        /// 发送指令：每个字符作为一个字节（0-255）
        /// </summary>
        public int send(string cmd)
        {
            byte[] data = new byte[cmd.Length];
            // Characters above 255 keep only their low byte.
            for (int i = 0; i < cmd.Length; i++) data[i] = (byte)cmd[i];
            // Returns the byte count on success and -1 when write fails.
            return write(data) ? data.Length : -1;
        }

        protected bool send(params byte[] data)
        {
            return write(data);
        }

        public virtual void reset()
        {
            // Without a controller, the ESC @ initialise command is sent directly.
            if (controller != null) controller.Reset();
            else send(ESC, 0x40);
        }

        public E_READ_DEVICE_STATUS printReady()
        {
            return controller != null ? controller.PrinterReady() : E_READ_DEVICE_STATUS.STATUS_OK;
        }

        public E_READ_DEVICE_STATUS checkPrintJob()
        {
            return controller != null ? controller.checkPrintJob() : E_READ_DEVICE_STATUS.STATUS_PRINT_DONE;
        }

        /// <summary>
        /// 字号：0 普通；1-12 每三档一组（高、宽、高宽），倍数 2-5，与 DanJu.getFontTimes 的宽度倍数一致
        /// </summary>
        protected static void getFontTimes(int size, out int width, out int height)
        {
            // Sizes outside 1-12 stay at 1x1.
            width = height = 1;
            if (size < 1 || size > 12) return;
            // Worked example: size 5 gives times 4/3+2 = 3 and kind 1, so width 3 and height 1.
            // Size 3 gives kind 2, so both are 2, and size 12 gives both 5.
            int times = (size - 1) / 3 + 2;
            int kind = (size - 1) % 3;
            if (kind != 1) height = times;
            if (kind != 0) width = times;
        }

        public virtual void printText(string text, int nFontAlign, int nFontSize, int nFontStyle, int ifzhenda)
        {
            printLine(new List<KeyValuePair<string, int>> { new KeyValuePair<string, int>(text, nFontSize) }, nFontAlign, nFontStyle, ifzhenda);
        }

        /// <summary>
        /// 打印一行，可含不同字号的几段（&amp;&amp;&amp; 分隔的混排）
        /// </summary>
        public virtual void printLine(List<KeyValuePair<string, int>> segments, int nFontAlign, int nFontStyle, int ifzhenda)
        {
            MemoryStream ms = new MemoryStream();
            // Alignment applies to the whole line; the segments only change size and boldness.
            ms.Write(new byte[] { ESC, 0x61, (byte)nFontAlign }, 0, 3);
            foreach (KeyValuePair<string, int> segment in segments)
            {
                int w, h;
                // In ESC ! mode, 0x08 is bold, 0x10 double height and 0x20 double width, so any
                // multiplier above 1 becomes 2 there. Otherwise GS ! takes w-1 in the high nibble
                // and h-1 in the low, so size 5 gives 0x20, followed by ESC E for bold.
                getFontTimes(segment.Value, out w, out h);
                if (ifzhenda == 1)  //针打只有倍高倍宽
                    ms.Write(new byte[] { ESC, 0x21, (byte)((nFontStyle == 1 ? 0x08 : 0) | (h > 1 ? 0x10 : 0) | (w > 1 ? 0x20 : 0)) }, 0, 3);
                else
                    ms.Write(new byte[] { GS, 0x21, (byte)(((w - 1) << 4) | (h - 1)), ESC, 0x45, (byte)(nFontStyle == 1 ? 1 : 0) }, 0, 6);
                // A null segment text prints nothing but still sends its font command.
                byte[] bytes = encoding.GetBytes(segment.Key ?? "");
                ms.Write(bytes, 0, bytes.Length);
            }
            // The line feed prints the buffered text; size and bold are then cleared so the next
            // line starts at normal size.
            if (ifzhenda == 1)
                ms.Write(new byte[] { 0x0A, ESC, 0x21, 0 }, 0, 4);
            else
                ms.Write(new byte[] { 0x0A, GS, 0x21, 0, ESC, 0x45, 0 }, 0, 7);
            write(ms.ToArray());
        }

        public virtual void printBlank()
        {
            send(0x0A);
        }

        public virtual void cutPage()
        {
            // ESC d feeds 4 lines, then GS V cuts the paper.
            send(ESC, 0x64, 4, GS, 0x56, 1);
        }

        public virtual void openQianXiang()
        {
            send(ESC, 0x70, 0, 25, 250);
        }

        /// <summary>
        /// 蜂鸣：GP/莹浦通/新北洋 ESC B n t（t 以 50ms 为单位）；外置蜂鸣器接钱箱口，按次数脉冲
        /// </summary>
        public virtual void printBeep(int count, int leap, int printerType)
        {
            // The interval in ms becomes a 50 ms unit clamped to 1-9: 100 gives 2, 30 gives 1 and
            // 1000 gives 9.
            byte t = (byte)Math.Max(1, Math.Min(9, leap / 50));
            switch ((E_BeepPrinterType)printerType)
            {
                case E_BeepPrinterType.GP:
                case E_BeepPrinterType.莹浦通:
                case E_BeepPrinterType.新北洋:
                    // The printer's own beep count is clamped to 1-9 as well.
                    send(ESC, 0x42, (byte)Math.Max(1, Math.Min(9, count)), t);
                    break;
                case E_BeepPrinterType.外置蜂鸣器:
                    // The external buzzer gets one drawer pulse per beep, with no clamp on count;
                    // a beep type not listed here sends nothing.
                    for (int i = 0; i < count; i++) send(ESC, 0x70, 1, t, t);
                    break;
            }
        }

        public virtual void printQrCode(string text, int nFontAlign, int size)
        {
            byte[] data = encoding.GetBytes(text ?? "");
            // The store command's length covers the 3 bytes after pL and pH plus the data,
            // little-endian: 20 bytes of text give len 23 (pL 23, pH 0), and 300 bytes give 303
            // (pL 47, pH 1).
            int len = data.Length + 3;
            MemoryStream ms = new MemoryStream();
            // A size of 0 or less uses module size 6.
            ms.Write(new byte[] { ESC, 0x61, (byte)nFontAlign,
                GS, 0x28, 0x6B, 4, 0, 0x31, 0x41, 0x32, 0,                      //model 2
                GS, 0x28, 0x6B, 3, 0, 0x31, 0x43, (byte)(size > 0 ? size : 6),  //模块大小
                GS, 0x28, 0x6B, 3, 0, 0x31, 0x45, 0x31,                         //纠错 M
                GS, 0x28, 0x6B, (byte)(len % 256), (byte)(len / 256), 0x31, 0x50, 0x30 }, 0, 36);
            ms.Write(data, 0, data.Length);
            // After the data, the stored symbol is printed, a line is fed and alignment returns to
            // left.
            ms.Write(new byte[] { GS, 0x28, 0x6B, 3, 0, 0x31, 0x51, 0x30, 0x0A, ESC, 0x61, 0 }, 0, 12);
            write(ms.ToArray());
        }

        /// <summary>
        /// 一维码 CODE128：height 点高，width 模块宽，numweizi 识别字位置（0 不打 1 上 2 下）
        /// </summary>
        public virtual void printTiaoMa(string numstr, int height, int width, int numweizi, int fontalign, int fontsize)
        {
            // The "{B" prefix is encoded along with the number, so the length byte counts it too:
            // "12345" sends length 7.
            byte[] code = encoding.GetBytes("{B" + numstr);
            MemoryStream ms = new MemoryStream();
            // fontsize only chooses between two HRI fonts: any value above 0 sends 1, otherwise 0.
            ms.Write(new byte[] { ESC, 0x61, (byte)fontalign, GS, 0x68, (byte)height, GS, 0x77, (byte)width,
                GS, 0x48, (byte)numweizi, GS, 0x66, (byte)(fontsize > 0 ? 1 : 0), GS, 0x6B, 73, (byte)code.Length }, 0, 19);
            ms.Write(code, 0, code.Length);
            ms.Write(new byte[] { 0x0A, ESC, 0x61, 0 }, 0, 4);
            write(ms.ToArray());
        }

        /// <summary>
        /// 打印 exe\image 下的图片（GS v 0 光栅位图，按纸宽缩小）
        /// </summary>
        public virtual void printPic(string fileName, int nFontAlign)
        {
            string filePath = Path.GetDirectoryName(Application.ExecutablePath) + "\\image\\" + fileName;
            // A missing file prints nothing and reports nothing.
            if (!File.Exists(filePath)) return;
            using (Bitmap source = new Bitmap(filePath))
            {
                // The dot width is 384 for 58 mm paper and 576 for any other type; images are only
                // shrunk, never enlarged.
                int maxWidth = paperType == E_PaperType.五十八毫米 ? 384 : 576;
                int width = Math.Min(source.Width, maxWidth);
                // Height scales with width: an 800x400 image on 80 mm paper becomes 576x288.
                int height = source.Height * width / source.Width;
                using (Bitmap bmp = new Bitmap(source, width, height))
                {
                    // Each row packs 8 pixels per byte, rounded up: 576 dots give 72 bytes and 100
                    // dots give 13.
                    int bytesPerRow = (width + 7) / 8;
                    MemoryStream ms = new MemoryStream();
                    ms.Write(new byte[] { ESC, 0x61, (byte)nFontAlign, GS, 0x76, 0x30, 0,
                        (byte)(bytesPerRow % 256), (byte)(bytesPerRow / 256), (byte)(height % 256), (byte)(height / 256) }, 0, 11);
                    for (int y = 0; y < height; y++)
                    {
                        byte[] row = new byte[bytesPerRow];
                        for (int x = 0; x < width; x++)
                        {
                            Color c = bmp.GetPixel(x, y);
                            // A pixel prints black when alpha is above 127 and its weighted
                            // luminance is below 128; the leftmost pixel of each byte goes in its
                            // highest bit.
                            if (c.A > 127 && c.R * 0.299 + c.G * 0.587 + c.B * 0.114 < 128)
                                row[x / 8] |= (byte)(0x80 >> (x % 8));
                        }
                        ms.Write(row, 0, bytesPerRow);
                    }
                    ms.Write(new byte[] { 0x0A, ESC, 0x61, 0 }, 0, 4);
                    write(ms.ToArray());
                }
            }
        }

        /// <summary>
        /// The label methods are empty here, so a printer class that does not override them ignores
        /// label output.
        /// </summary>
        public virtual void printLabel(int count) { }
        public virtual void printLabelText(int x, int y, int fontSize, bool isBold, string text, string font = "ARIAL") { }
        public virtual void printLabelTiaoMa(int x, int y, int height, int narrow, int wide, string code) { }
    }
}

/*
 * Drives a label printer through TSCLIB_DLL. open connects by printer name and, on success, loads
 * X/Y offsets and the print direction from local settings, sets the label size for the current
 * paper type and clears the buffer. The drawing calls place text and barcodes in the printer
 * buffer, shifted by the offsets. printText and printTiaoMa also move a running y cursor, which
 * reset sets back to offsetY. printLabel then sends the buffer for printing.
 */
using System.IO.Ports;
using System.Collections.Specialized;
namespace AlsaTec {
    public class LabelPrinter:BasePrinter {
        /// <summary>
        /// Running vertical cursor in dots for printText and printTiaoMa; each call moves it by a
        /// fixed step.
        /// </summary>
        protected int y = 0;
        protected int offsetX = 0;
        protected int offsetY = 0;
        public LabelPrinter()
        {
            printerType = E_PRINTER_TYPE.标签打印机;
        }
        public override void initParameter(NameValueCollection paramJson) {
            base.initParameter(paramJson);
            m_isInited = true;
        }
        public override bool isInited()
        {
            return m_isInited;
        }
        public override bool open() {
            // openport returning 1 counts as success, and init runs only then so the settings and
            // setup go to an open port.
            bool flag = TSCLIB_DLL.openport(printerName) == 1;
            if (flag) init();
            return flag;
        }
        public override void close() {
            TSCLIB_DLL.closeport();
        }
        private void init() {
            // A non-integer setting leaves the offset at 0, because TryParse writes 0 to its out
            // value on failure.
            int.TryParse(Common.getLocalSettings("LabelOffsetX", "0"), out this.offsetX);
            int.TryParse(Common.getLocalSettings("LabelOffsetY", "0"), out this.offsetY);

            int direction = 1;
            int.TryParse(Common.getLocalSettings("LabelDirection", "1"), out direction);
            // Values other than 0 or 1, such as "2", fall back to 1; a non-numeric setting gives
            // 0, since TryParse has already written 0.
            if (direction < 0 || direction > 1) direction = 1;
            // A paper type not listed here leaves setup uncalled.
            if (this.paperType == E_PaperType.标签40乘30) TSCLIB_DLL.setup("40", "30", "4", "8", "0", "2", "0");
            else if (this.paperType == E_PaperType.标签35乘25) TSCLIB_DLL.setup("35", "25", "4", "8", "0", "2", "0");
            else if (this.paperType == E_PaperType.标签60乘40) TSCLIB_DLL.setup("60", "40", "5", "8", "0", "2", "0");
            else if (this.paperType == E_PaperType.标签80乘60) TSCLIB_DLL.setup("80", "60", "5", "8", "0", "2", "0");
            TSCLIB_DLL.sendcommand("DIRECTION " + direction.ToString());// 1-每张标签打印顺序(横向) 0- 反序(横向)
            TSCLIB_DLL.clearbuffer();
        }
        public override void reset()
        {
            // printText adds offsetY again when drawing, so with offsetY 5 the first line lands at
            // 20 + 5 + 5 = 30.
            this.y = this.offsetY;
            TSCLIB_DLL.clearbuffer();
        }
        public override void printText(string text, int nFontAlign, int nFontSize, int nFontStyle, int ifzhenda){
            // Both branches make the same call; nFontAlign is the X position, and style 1 maps to
            // windowsfont style 2, anything else to 0.
            if (this.paperType == E_PaperType.标签40乘30)
                TSCLIB_DLL.windowsfont(nFontAlign + this.offsetX, 20 + this.y + this.offsetY, nFontSize, 0, nFontStyle == 1 ? 2 : 0, 0, "ARIAL", text);
            else
                TSCLIB_DLL.windowsfont(nFontAlign + this.offsetX, 20 + this.y + this.offsetY, nFontSize, 0, nFontStyle == 1 ? 2 : 0, 0, "ARIAL", text);
            y += 40;
        }
        /// <summary>
        /// Positions are absolute plus offsets; the y parameter hides the cursor field, which is
        /// neither read nor moved.
        /// </summary>
        public override void printLabelText(int x,int y,int fontSize, bool isBold, string text,string font="ARIAL"){
            TSCLIB_DLL.windowsfont(x + this.offsetX, y + this.offsetY, fontSize, 0, isBold ? 2 : 0, 0, string.IsNullOrEmpty(font) ? "ARIAL" : font, text);
        }
        public override void printLabel(int count) {
            TSCLIB_DLL.printlabel("1", count.ToString());
        }
        public override void printBeep(int count,int leap,int printerType) {
            TSCLIB_DLL.sendcommand("SOUND 5," + leap.ToString());
        }
        public override void printTiaoMa(string numstr, int height, int width, int numweizi, int fontalign, int fontsize)
        {
            if (this.paperType == E_PaperType.标签40乘30)
                printLabelTiaoMa(30, 20 + y, 90, 2, 2, numstr);
            else
                printLabelTiaoMa(70, 145, 90, 4, 5, numstr);
            // The cursor moves by 90 in both branches, even though the second branch draws at the
            // fixed position (70, 145).
            y += 90;
        }
        public override void printLabelTiaoMa(int x, int y, int height, int narrow, int wide, string code)
        {
            // Draws a Code 128 barcode with readable text ("1") and no rotation ("0").
            TSCLIB_DLL.barcode((x + this.offsetX).ToString(), (y+this.offsetY).ToString(), "128", height.ToString(), "1", "0", narrow.ToString(), wide.ToString(), code);
        }
    }
}

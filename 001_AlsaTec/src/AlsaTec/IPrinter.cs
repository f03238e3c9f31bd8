/*
 * Declares the printer contract. It covers identity and state properties, the open/print/close
 * lifecycle, status queries, and receipt and label content commands.
 */
using System.Collections.Specialized;

namespace AlsaTec
{
    /// <summary>
    /// 打印机接口：Printer、PrintThread、LabelAnalyzer 通过它操作各类打印机
    /// </summary>
    public interface IPrinter
    {
        string printerID { get; }
        string printerName { get; }
        string showPrinterName { get; }
        E_PRINT_STATE printState { get; set; }
        bool usePrintController { get; }

        E_PRINTER_TYPE getPrinterType();
        void initParameter(NameValueCollection paramJson);
        bool open();
        void close();
        bool beginPrint();
        void endPrint();
        void reset();
        E_READ_DEVICE_STATUS printReady();
        E_READ_DEVICE_STATUS checkPrintJob();

        void printText(string text, int nFontAlign, int nFontSize, int nFontStyle, int ifzhenda);
        void printBlank();
        void cutPage();
        void openQianXiang();
        void printPic(string fileName, int nFontAlign);
        void printQrCode(string text, int nFontAlign, int size);
        void printBeep(int count, int leap, int printerType);
        void printTiaoMa(string numstr, int height, int width, int numweizi, int fontalign, int fontsize);
        void printLabel(int count);
        /// <summary>
        /// The "ARIAL" default binds at the call site from the static type, so calls through
        /// IPrinter that omit font pass "ARIAL" whatever an implementation declares.
        /// </summary>
        void printLabelText(int x, int y, int fontSize, bool isBold, string text, string font = "ARIAL");
        void printLabelTiaoMa(int x, int y, int height, int narrow, int wide, string code);
    }
}

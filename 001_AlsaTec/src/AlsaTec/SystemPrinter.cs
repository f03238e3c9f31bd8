/*
 * Buffers receipt content as a list of text, blank, QR, barcode-number and picture items, then
 * prints the whole buffer as one Windows print job when cutPage or endPrint calls flush. The print
 * methods only append to items. flush builds a PrintDocument for showPrinterName, and printPage
 * draws items from top to bottom. When the page height runs out, printPage stops, and the next
 * page resumes from nextItem. open and a finished flush both clear the buffer.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using QRCoder;

namespace AlsaTec
{
    /// <summary>
    /// Windows 系统打印机：按行收集内容，切纸时作为一份文档经 System.Drawing.Printing 打印到名为 Name 的打印机
    /// </summary>
    public class SystemPrinter : BasePrinter
    {
        /// <summary>
        /// One buffered line. Align is 0 for left, 1 for centre and 2 for right, as the layout code
        /// reads it. Scale multiplies the 9-point base font. An Image, when set, is drawn instead
        /// of Text.
        /// </summary>
        private class Item
        {
            public string Text = "";
            public int Align;
            public float Scale = 1;
            public bool Bold;
            public Image Image;
        }

        private List<Item> items = new List<Item>();
        /// <summary>
        /// Index of the first item not yet drawn. printPage advances it across pages, so each page
        /// continues where the previous one stopped.
        /// </summary>
        private int nextItem;

        public SystemPrinter()
        {
            printerType = E_PRINTER_TYPE.系统打印机;
        }

        public override bool open()
        {
            items.Clear();
            return true;
        }

        public override void reset() { }

        public override void endPrint()
        {
            try
            {
                flush();
            }
            catch (Exception ex)
            {
                printState = E_PRINT_STATE.打印异常;
                Log.WriteLog("SystemPrinter endPrint():" + showPrinterName + "\r\n" + ex.ToString());
            }
        }

        /// <summary>
        /// Joins all segment texts into one line. The font scale is the largest height multiplier
        /// getFontTimes reports for any segment, and never goes below 1. Example: segments with
        /// heights 1 and 2 give Scale 2, which is an 18-point font. nFontStyle 1 means bold.
        /// </summary>
        public override void printLine(List<KeyValuePair<string, int>> segments, int nFontAlign, int nFontStyle, int ifzhenda)
        {
            Item item = new Item { Align = nFontAlign, Bold = nFontStyle == 1 };
            foreach (KeyValuePair<string, int> segment in segments)
            {
                int w, h;
                getFontTimes(segment.Value, out w, out h);
                item.Text += segment.Key;
                item.Scale = Math.Max(item.Scale, h);
            }
            items.Add(item);
        }

        public override void printBlank()
        {
            // An empty-text item is measured as a single space, so it still moves the page down by
            // one line height.
            items.Add(new Item());
        }

        public override void cutPage()
        {
            flush();
        }

        public override void openQianXiang() { }
        public override void printBeep(int count, int leap, int printerType) { }

        public override void printQrCode(string text, int nFontAlign, int size)
        {
            // Null text is encoded as an empty string. size is the pixel width of each QR module;
            // 0 or a negative value falls back to 4.
            QRCodeData data = new QRCodeGenerator().CreateQrCode(text ?? "", QRCodeGenerator.ECCLevel.M);
            items.Add(new Item { Align = nFontAlign, Image = new QRCode(data).GetGraphic(size > 0 ? size : 4) });
        }

        public override void printTiaoMa(string numstr, int height, int width, int numweizi, int fontalign, int fontsize)
        {
            items.Add(new Item { Text = numstr, Align = fontalign });
        }

        public override void printPic(string fileName, int nFontAlign)
        {
            // Pictures are looked up in the image folder beside the executable. If the file does
            // not exist, nothing is added.
            string filePath = Path.GetDirectoryName(Application.ExecutablePath) + "\\image\\" + fileName;
            if (File.Exists(filePath))
                items.Add(new Item { Align = nFontAlign, Image = Image.FromFile(filePath) });
        }

        /// <summary>
        /// 打印已收集的内容（一份文档，超出一页自动分页）
        /// </summary>
        private void flush()
        {
            // With nothing buffered, no job is sent, so cutting an empty receipt prints no blank
            // page.
            if (items.Count == 0) return;
            nextItem = 0;
            using (PrintDocument doc = new PrintDocument())
            {
                doc.PrinterSettings.PrinterName = showPrinterName;
                // StandardPrintController sends the job without the progress dialog that the
                // default controller shows.
                doc.PrintController = new StandardPrintController();
                doc.PrintPage += printPage;
                doc.Print();
            }
            // The buffer is cleared only after Print returns. If Print throws, the items stay
            // buffered.
            items.Clear();
        }

        private void printPage(object sender, PrintPageEventArgs e)
        {
            float y = 0;
            // Drawing starts at the top edge and uses the full page width, so image and text
            // placement ignore printer margins.
            float width = e.PageBounds.Width;
            while (nextItem < items.Count)
            {
                Item item = items[nextItem];
                float height;
                if (item.Image != null)
                {
                    // Images wider than the page are scaled down proportionally; narrower ones
                    // keep their size. Example: a 600×300 image on a 400-wide page is drawn at
                    // 400×200.
                    float w = Math.Min(item.Image.Width, width);
                    height = item.Image.Height * w / item.Image.Width;
                    // An item that does not fit moves to the next page, unless it is the first
                    // item on the page (y is 0). An oversized item is therefore still drawn rather
                    // than deferred forever.
                    if (y + height > e.PageBounds.Height && y > 0) break;
                    float x = item.Align == 1 ? (width - w) / 2 : (item.Align == 2 ? width - w : 0);
                    e.Graphics.DrawImage(item.Image, x, y, w, height);
                }
                else
                {
                    using (Font font = new Font("SimSun", 9 * item.Scale, item.Bold ? FontStyle.Bold : FontStyle.Regular))
                    using (StringFormat format = new StringFormat())
                    {
                        format.Alignment = item.Align == 1 ? StringAlignment.Center : (item.Align == 2 ? StringAlignment.Far : StringAlignment.Near);
                        // Height is measured with wrapping at the page width, so long text takes
                        // several lines. Empty text is measured as a space so it still gets one
                        // line height.
                        height = e.Graphics.MeasureString(item.Text == "" ? " " : item.Text, font, (int)width).Height;
                        if (y + height > e.PageBounds.Height && y > 0) break;
                        e.Graphics.DrawString(item.Text, font, Brushes.Black, new RectangleF(0, y, width, height), format);
                    }
                }
                y += height;
                nextItem++;
            }
            // Asks for another page while undrawn items remain; the framework then calls printPage
            // again.
            e.HasMorePages = nextItem < items.Count;
        }
    }
}

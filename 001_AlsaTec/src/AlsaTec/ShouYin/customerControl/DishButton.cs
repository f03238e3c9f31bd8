/*
 * Paints a rounded menu tile in one of two modes. With DishRow set, it shows the dish name wrapped
 * across lines, an optional dish code, the sale price, and up to four coloured badges under a
 * dashed divider, taken from the row's IsTeJia, IsPeiCai, IsGuQing and IsActivity columns. With
 * DishRow null, it draws only Title centred: orange when enabled, and grey over a grey fill when
 * disabled. A non-zero buttonType or Isfrist switches the border to a thick orange dash. A click
 * sets buttonType to 1, which hover and leave then leave alone, except on a tile with no row and a
 * blank Title, where the click is ignored.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AlsaTec.ShouYin.customerControl
{
    public class DishButton : System.Windows.Forms.Button
    {
        public System.Data.DataRow DishRow
        { set; get; }
        public string DishGuid
        { set; get; }
        public string Title
        { set; get; }
        /// <summary>
        /// When true, the tile gets the orange highlighted border whatever buttonType holds.
        /// </summary>
        public bool Isfrist
        { set; get; }
        /// <summary>
        /// Adds the row's DishCode in small orange text at the right, just above the divider.
        /// </summary>
        public bool IsShowDishCodeForFastFood { set; get; }
        /// <summary>
        /// 菜品的字体大小
        /// </summary>
        public int FontSize = 12;
        /// <summary>
        /// 0 DefaultButton 1 MouseDownButton 2 MouseHoverButton
        /// </summary>
        public int buttonType = 0;
        private System.ComponentModel.IContainer components = null;

        public DishButton()
        {
            InitializeComponent();
            // Transparent flat style with no border, so only OnPaint's drawing is visible.
            this.BackColor = System.Drawing.Color.Transparent;
            this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.FlatAppearance.BorderSize = 0;
            this.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.ForeColor = Color.FromArgb(218, 219, 219);
            // FontSize is read here once; changing it later affects OnPaint's fonts but not this
            // Font property.
            this.Font = new Font("微软雅黑", FontSize);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            // Inner margin for the name, divider, price and badges.
            int left = 12;
            int round = 8;
            Rectangle rectangle = new Rectangle(0, 0, Width, Height);
            // The background is filled first so the border and text draw over it.
            DrawCommon.DrawRectangle(pe.Graphics, Color.FromArgb(243, 244, 248), Width - 1, Height - 1, round);

            Pen pen = new Pen(Color.FromArgb(157, 157, 158), 1.5f);
            pen.DashStyle = DashStyle.Custom;
            float[] w = new float[] { 2.5f, 2.5f, 2.5f, 2.5f };
            // Hover (2), clicked (1) or first tiles get a tighter dash, orange colour and 3px
            // width; DashPattern is assigned once afterwards for both cases.
            if (buttonType > 0 || Isfrist)
            {
                w = new float[] { 1.25f, 1.25f, 1.25f, 1.25f };
                pen.Color = Color.FromArgb(255, 102, 0);
                pen.Width = 3f;
            }
            pen.DashPattern = w;
            DrawCommon.DrawRectangleLine(pe.Graphics, pen, 1, 1, Width - 3, Height - 3, round);

            Font font = new Font("微软雅黑", FontSize, FontStyle.Bold);
            SolidBrush solidBrush = new SolidBrush(Color.FromArgb(62, 58, 57));
            // The divider gets its own grey pen so it stays grey even when the border is orange.
            if (!object.Equals(null, DishRow))
            {
                pen = new Pen(Color.FromArgb(157, 157, 158), 1.5f);
                w = new float[] { 2.5f, 2.5f, 2.5f, 2.5f };
                pen.DashPattern = w;
                // The bottom 3/8 of the height, in integer arithmetic, is the strip holding price
                // and badges. Example: Height 96 gives 36, so the divider sits at y = 60.
                float TEJIALEFT = Height * 3 / 8;
                pe.Graphics.DrawLine(pen, left * 2, Height - TEJIALEFT, Width - 2 * left, Height - TEJIALEFT);

                // The width of one wide character is used as the per-character width when wrapping
                // the name.
                SizeF size = pe.Graphics.MeasureString("测", font);
                if (IsShowDishCodeForFastFood)
                {
                    Font dCodeFont = new Font("微软雅黑", 9);
                    // The x position is Width minus the code's width measured with the bold name
                    // font, and the y position puts the code just above the divider.
                    SizeF dCodeSize = pe.Graphics.MeasureString(DishRow["DishCode"].ToString(), font);
                    pe.Graphics.DrawString(DishRow["DishCode"].ToString(), dCodeFont, new SolidBrush(Color.FromArgb(255, 102, 0)), Width - dCodeSize.Width, Height - TEJIALEFT - dCodeSize.Height);
                    dCodeFont.Dispose();
                }
                // Characters per line is ceiling(available width / character width). Example:
                // Width 160 and character width 20 give ceiling(136/20) = 7, so a 10-character
                // name takes ceiling(10/7) = 2 lines, 7 then 3 characters.
                int sizeperline = (int)Math.Ceiling((Width - left * 2) / size.Width);
                int lines = (int)Math.Ceiling((decimal)DishRow["DishName"].ToString().Length / sizeperline);
                if (lines == 1)
                {
                    pe.Graphics.DrawString(DishRow["DishName"].ToString(), font, solidBrush, left, left);
                }
                else
                {
                    float py = (float)left;
                    for (int i = 0; i < lines; i++)
                    {
                        // Full lines take sizeperline characters; the last line takes whatever
                        // remains.
                        if (i < lines - 1)
                            pe.Graphics.DrawString(DishRow["DishName"].ToString().Substring(i * sizeperline, sizeperline), font, solidBrush, left, py);
                        else
                            pe.Graphics.DrawString(DishRow["DishName"].ToString().Substring(i * sizeperline, DishRow["DishName"].ToString().Length - i * sizeperline), font, solidBrush, left, py);
                        // Each line moves down by the measured height of one character.
                        py += size.Height;
                    }
                }

                // The price is 12pt regular, right-aligned at margin left and vertically centred
                // in the strip below the divider.
                font = new System.Drawing.Font("微软雅黑", 12);
                size = pe.Graphics.MeasureString("￥ " + Common.parseFormattedFloatNum(System.Convert.ToDecimal(DishRow["SalePrice"])).ToString(), font);
                //菜名下面的金额
                pe.Graphics.DrawString("￥ " + Common.parseFormattedFloatNum(System.Convert.ToDecimal(DishRow["SalePrice"])).ToString(),
                    font, solidBrush, Width - left - size.Width, Height - TEJIALEFT + (TEJIALEFT - size.Height) / 2);

                font = new System.Drawing.Font("微软雅黑", 10);
                // Each badge is one character plus key (2px) in each dimension. Badges are laid
                // out left to right in the order 特, 配, 沽, 活, and each one shown pushes left1 along
                // by its width plus 2px so the next follows it.
                int key = 2;
                size = pe.Graphics.MeasureString("特", font);
                int width = (int)size.Width + key;
                int height = (int)size.Height + key;
                int left1 = left;

                //特价，配菜，沽清，活动
                if (System.Convert.ToInt32(DishRow["IsTeJia"]) == 1)
                {
                    DrawCommon.DrawRectangle(pe.Graphics, Color.FromArgb(0, 158, 231), left1, (int)(Height - TEJIALEFT + (TEJIALEFT - height) / 2), width, height, 4);
                    pe.Graphics.DrawString("特", font, Brushes.White, left1 + (width - size.Width) / 2, Height - TEJIALEFT + (TEJIALEFT - size.Height) / 2);
                    left1 = left1 + width + key;
                }
                if (System.Convert.ToInt32(DishRow["IsPeiCai"]) == 1)
                {
                    DrawCommon.DrawRectangle(pe.Graphics, Color.FromArgb(174, 108, 216), left1, (int)(Height - TEJIALEFT + (TEJIALEFT - height) / 2), width, height, 4);
                    pe.Graphics.DrawString("配", font, Brushes.White, left1 + (width - size.Width) / 2, Height - TEJIALEFT + (TEJIALEFT - size.Height) / 2);
                    left1 = left1 + width + key;
                }
                if (System.Convert.ToInt32(DishRow["IsGuQing"]) == 1)
                {
                    DrawCommon.DrawRectangle(pe.Graphics, Color.FromArgb(158, 158, 159), left1, (int)(Height - TEJIALEFT + (TEJIALEFT - height) / 2), width, height, 4);
                    pe.Graphics.DrawString("沽", font, Brushes.White, left1 + (width - size.Width) / 2, Height - TEJIALEFT + (TEJIALEFT - size.Height) / 2);
                    left1 = left1 + width + key;
                }
                if (System.Convert.ToInt32(DishRow["IsActivity"]) == 1)
                {
                    DrawCommon.DrawRectangle(pe.Graphics, Color.FromArgb(242, 76, 76), left1, (int)(Height - TEJIALEFT + (TEJIALEFT - height) / 2), width, height, 4);
                    // The last badge does not advance left1, since nothing is drawn after it.
                    pe.Graphics.DrawString("活", font, Brushes.White, left1 + (width - size.Width) / 2, Height - TEJIALEFT + (TEJIALEFT - size.Height) / 2);

                }
            }
            else
            {
                // With no row, a disabled tile gets a grey inner fill and a grey title, and an
                // enabled one gets an orange title.
                if (!Enabled)
                {
                    DrawCommon.DrawRectangle(pe.Graphics, Color.FromArgb(227, 228, 232), 1, 1, Width - 3, Height - 3, round);
                    solidBrush = new SolidBrush(Color.FromArgb(137, 137, 137));
                }
                else
                {
                    solidBrush = new SolidBrush(Color.FromArgb(255, 102, 0));
                }
                // Title uses the bold FontSize font and is centred both ways.
                SizeF size = pe.Graphics.MeasureString(Title, font);
                pe.Graphics.DrawString(Title, font, solidBrush, (Width - size.Width) / 2, (Height - size.Height) / 2);
            }
            solidBrush.Dispose();
            font.Dispose();
            pen.Dispose();
        }
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Placeholder tiles with no row and a blank Title never become selected.
            if (object.Equals(null, DishRow) && string.IsNullOrWhiteSpace(Title))
                return;
            buttonType = 1;
            this.Invalidate();
        }
        protected override void OnMouseMove(MouseEventArgs mevent)
        {
            base.OnMouseMove(mevent);
            // Selected tiles keep their style while the mouse moves over or leaves them.
            if (buttonType == 1)
                return;
            buttonType = 2;
            this.Invalidate();
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (buttonType == 1)
                return;
            buttonType = 0;
            this.Invalidate();
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}

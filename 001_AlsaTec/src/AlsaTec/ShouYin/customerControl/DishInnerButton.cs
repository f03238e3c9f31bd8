/*
 * Paints a flat option tile, or a chevron tile for paging. Text tiles centre InnerName in bold,
 * and DishInnerType.配料 tiles with an InnerID also show Price near the bottom. The InnerName values
 * "下一页" and "上一页" are drawn as right- and left-pointing chevrons instead of text. Moving the mouse
 * sets buttonType to 2 and leaving resets it to 0. OnClick only repaints, so the selected value 1
 * must be set from outside, after which moves and leaves no longer change it.
 */
using AlsaTec.Properties;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AlsaTec.ShouYin.customerControl
{
    public class DishInnerButton : System.Windows.Forms.Button
    {
        public DishInnerType types
        { set; get; }
        public string InnerName
        { set; get; }
        public string InnerID
        { set; get; }
        public decimal Price
        { set; get; }
        /// <summary>
        /// 菜品的字体大小
        /// </summary>
        public int FontSize = 11;
        /// <summary>
        /// 0 normal, 2 hover, 1 selected; any value above 0 gives the orange thick dashed border.
        /// </summary>
        public int buttonType = 0;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// DishInnerButton
        /// </summary>
        public DishInnerButton()
        {
            InitializeComponent();
            this.BackColor = System.Drawing.Color.Transparent;
            this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.FlatAppearance.BorderSize = 0;
            this.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.ForeColor = Color.FromArgb(218, 219, 219);
            this.Font = new Font("微软雅黑", FontSize);
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            int round = 8;
            Rectangle rectangle = new Rectangle(0, 0, Width, Height);
            // The square fill covers the whole client area first; the rounded fills and border
            // below paint over it.
            pe.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(243, 244, 248)), rectangle);

            Pen pen = new Pen(Color.FromArgb(157, 157, 158), 1.5f);
            pen.DashStyle = DashStyle.Custom;
            float[] w = new float[] { 2.5f, 2.5f, 2.5f, 2.5f };
            if (buttonType > 0)
            {
                w = new float[] { 1.25f, 1.25f, 1.25f, 1.25f };
                pen.Color = Color.FromArgb(255, 102, 0);
                pen.Width = 3f;
            }
            pen.DashPattern = w;

            System.Drawing.Font font = new System.Drawing.Font("微软雅黑", FontSize, FontStyle.Bold);
            System.Drawing.SolidBrush solidBrush = new SolidBrush(Color.FromArgb(62, 58, 57));
            // Only tiles with a non-blank InnerID get the light orange selected fill.
            if (buttonType == 1 && !string.IsNullOrWhiteSpace(InnerID))
            {
                DrawCommon.DrawRectangle(pe.Graphics, Color.FromArgb(255, 228, 210), Width - 1, Height - 1, round);
            }
            // The disabled fill is drawn after the selected fill, so a disabled tile shows grey
            // even when buttonType is 1.
            if (!Enabled)
            {
                DrawCommon.DrawRectangle(pe.Graphics, Color.FromArgb(227, 228, 232), Width - 1, Height - 1, round);
                solidBrush = new SolidBrush(Color.FromArgb(137, 137, 137));
            }
            DrawCommon.DrawRectangleLine(pe.Graphics, pen, 1, 1, Width - 3, Height - 3, round);
            Pen linepen = new Pen(System.Drawing.Color.FromArgb(255, 102, 0), 2);
            // Each chevron spans the middle third of the width, between y = Height/3 and
            // 2·Height/3. Example: Width 90 gives half 30, so the right-pointing one runs from x
            // 40 to its point at 60.
            int half = Width / 3;
            if (InnerName == "下一页")
            {
                pe.Graphics.DrawLine(linepen, half + half / 3, Height / 3, half * 2, Height / 2 + 1);
                pe.Graphics.DrawLine(linepen, half + half / 3, Height * 2 / 3, half * 2, Height / 2);
            }
            else if (InnerName == "上一页")
            {
                pe.Graphics.DrawLine(linepen, half * 2 - half / 3, Height / 3, half, Height / 2 + 1);
                pe.Graphics.DrawLine(linepen, half * 2 - half / 3, Height * 2 / 3, half, Height / 2);
            }
            else
            {
                SizeF size = pe.Graphics.MeasureString(InnerName, font);
                pe.Graphics.DrawString(InnerName, font, solidBrush, (Width - size.Width) / 2, (Height - size.Height) / 2);
                if (types == DishInnerType.配料 && !string.IsNullOrWhiteSpace(InnerID))
                {
                    font = new Font("微软雅黑", 9);
                    // The price is placed at x = Width/3, flush with the bottom edge. Its height
                    // is measured from the raw Price string, while the drawn text adds "￥" and
                    // drops ".00".
                    size = pe.Graphics.MeasureString(Price.ToString(), font);
                    pe.Graphics.DrawString("￥" + Common.parseFormattedFloatNum(Price).ToString().Replace(".00", ""),
                        font, solidBrush, half, Height - size.Height);
                }
            }

            solidBrush.Dispose();
            font.Dispose();
        }
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            this.Invalidate();
        }
        protected override void OnMouseMove(MouseEventArgs mevent)
        {
            base.OnMouseMove(mevent);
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

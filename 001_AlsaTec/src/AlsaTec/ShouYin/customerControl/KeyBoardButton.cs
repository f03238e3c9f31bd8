/*
 * Paints a keypad or toolbar key whose look depends on KeyName. Some names draw only a bundled
 * image, some draw an image above a caption, and every other name draws the text, optionally
 * followed by StrIcon in small type. The fill comes from Defalutbrush, or from SelectBrush when
 * buttonType is 1 and MoveBrush when it is 2, each falling back to built-in greys when its
 * Color.Name is "0", as an unset Color reports; the key named "取消退单" is always orange. Clicking
 * sets buttonType to 1 without repainting, and any later mouse move or leave overwrites it with 2
 * or 0 and repaints.
 */
using AlsaTec.Properties;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AlsaTec.ShouYin.customerControl
{
    public class KeyBoardButton : System.Windows.Forms.Button
    {
        /// <summary>
        /// 是否将数字变成大写
        /// </summary>
        public bool IsUpper
        {
            get;
            set;
        }
        /// <summary>
        /// 字体大小
        /// </summary>
        public int fontSize
        {
            get;
            set;
        }
        public string KeyName
        { set; get; }
        public string KeyUID
        { set; get; }
        /// <summary>
        /// Used only on plain text keys, where it is drawn after the name in 8pt white.
        /// </summary>
        public string StrIcon
        { set; get; }
        /// <summary>
        /// Normal-state fill; when unset (Name "0") it falls back to dark grey.
        /// </summary>
        public Color Defalutbrush
        { set; get; }
        public Color fontBrush
        { set; get; }
        public Color SelectBrush
        { set; get; }
        /// <summary>
        /// True, the constructor default, fills through DrawCommon.DrawRectangle with 6 as its last
        /// argument; false fills a plain rectangle.
        /// </summary>
        public Boolean IsRound
        { set; get; }
        public Color MoveBrush
        { set; get; }
        ///<summary>
        ///提单很多，提示在前台
        ///</summary>
        public int TiDanCount
        { set; get; }
        /// <summary>
        /// 0 DefaultButton 1 MouseDownButton 2 MouseHoverButton
        /// </summary>
        public int buttonType = 0;
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// KeyBoardButton
        /// </summary>
        public KeyBoardButton()
        {
            InitializeComponent();
            this.IsRound = true;
            this.fontSize = 12;
            this.BackColor = System.Drawing.Color.Transparent;
            this.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.FlatAppearance.BorderSize = 0;
            this.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
        }
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            Rectangle rectangle = new Rectangle(0, 0, Width, Height);
            // Fill precedence runs from the default grey, to Defalutbrush, to the colour for state
            // 1 or 2, to orange for "取消退单"; each later assignment wins.
            SolidBrush solidBrush = new SolidBrush(Color.FromArgb(83, 79, 79));
            if (Defalutbrush.Name != "0")
            {
                solidBrush = new SolidBrush(Defalutbrush);
            }
            if (buttonType == 1)
            {
                solidBrush = new SolidBrush(Color.FromArgb(116, 117, 117));
                if (SelectBrush.Name != "0")
                    solidBrush = new SolidBrush(SelectBrush);
            }
            if (buttonType == 2)
            {
                solidBrush = new SolidBrush(Color.FromArgb(116, 117, 117));
                if (MoveBrush.Name != "0")
                    solidBrush = new SolidBrush(MoveBrush);
            }
            if (KeyName == "取消退单")
                solidBrush = new SolidBrush(Color.FromArgb(255, 102, 0));
            if (IsRound)
                DrawCommon.DrawRectangle(pe.Graphics, solidBrush.Color, Width, Height, 6);
            else
                pe.Graphics.FillRectangle(solidBrush, rectangle);

            string name = "";
            // A blank KeyName leaves name empty, so the plain text branch draws nothing except a
            // non-blank StrIcon.
            if (!string.IsNullOrWhiteSpace(KeyName))
            {
                name = KeyName.ToUpper();
                if (!IsUpper)
                    name = KeyName.ToLower();
            }
            System.Drawing.Font font = new System.Drawing.Font("微软雅黑", fontSize);
            SizeF size = pe.Graphics.MeasureString(name, font);
            // lenght (30px) is the image size for icon-only keys and the black-caption group;
            // xiaohao (23px) is the smaller image used with white captions.
            int lenght = 30;
            int xiaohao = 23;
            // Icon-only keys scale the image to 30×30 and centre it. Example: Width 80 and Height
            // 60 put it at (25, 15).
            if (name == "删除")
            {
                pe.Graphics.DrawImage(new Bitmap(Resources.删除, lenght, lenght), (Width - lenght) / 2, (Height - lenght) / 2);
            }
            else if (name == "删除2")
            {
                pe.Graphics.DrawImage(new Bitmap(Resources.键盘删除, lenght, lenght), (Width - lenght) / 2, (Height - lenght) / 2);
            }
            else if (name == "支付宝")
            {
                pe.Graphics.DrawImage(new Bitmap(Resources.alipay_icon, lenght, lenght), (Width - lenght) / 2, (Height - lenght) / 2);
            }
            else if (name == "微信")
            {
                pe.Graphics.DrawImage(new Bitmap(Resources.wechatpay_icon, lenght, lenght), (Width - lenght) / 2, (Height - lenght) / 2);
            }
            else if (name == "班次")
            {
                pe.Graphics.DrawImage(new Bitmap(Resources.我的班次, lenght, lenght), (Width - lenght) / 2, (Height - lenght) / 2);
            }
            else if (name == "微信侦听")
            {
                pe.Graphics.DrawImage(new Bitmap(Resources.微信, lenght, lenght), (Width - lenght) / 2, (Height - lenght) / 2);
            }
            else if (name == "打印")
            {
                pe.Graphics.DrawImage(new Bitmap(Resources.打印, lenght, lenght), (Width - lenght) / 2, (Height - lenght) / 2);
            }
            else if (name == "退出")
            {
                pe.Graphics.DrawImage(new Bitmap(Resources.关闭, lenght, lenght), (Width - lenght) / 2, (Height - lenght) / 2);
            }
            else if (name == "其他")
            {
                pe.Graphics.DrawImage(new Bitmap(Resources.moreservice, lenght, lenght), (Width - lenght) / 2, (Height - lenght) / 2);
            }
            else if (name == "折扣")
            {
                // The image and caption are stacked. The image top is (Height - 30 -
                // textHeight)/2, and the caption sits 20px below its centred position. Example:
                // Height 80 and text height 20 give the image y 15 to 45 and the caption from y
                // 50.
                pe.Graphics.DrawImage(new Bitmap(Resources.折扣, lenght, lenght), (Width - lenght) / 2, (Height - lenght - size.Height) / 2);
                pe.Graphics.DrawString(name, font, System.Drawing.Brushes.Black, (Width - size.Width) / 2, (Height - size.Height) / 2 + lenght / 2 + 5);
            }
            else if (name == "优免")
            {
                pe.Graphics.DrawImage(new Bitmap(Resources.免, lenght, lenght), (Width - lenght) / 2, (Height - lenght - size.Height) / 2);
                pe.Graphics.DrawString(name, font, System.Drawing.Brushes.Black, (Width - size.Width) / 2, (Height - size.Height) / 2 + lenght / 2 + 5);
            }
            else if (name == "验券")
            {
                pe.Graphics.DrawImage(new Bitmap(Resources.验券, lenght, lenght), (Width - lenght) / 2, (Height - lenght - size.Height) / 2);
                pe.Graphics.DrawString(name, font, System.Drawing.Brushes.Black, (Width - size.Width) / 2, (Height - size.Height) / 2 + lenght / 2 + 5);
            }
            else if (name == "挂单")
            {
                // Same stacking with the 23px image and white captions; xiaohao/2 is 11 in integer
                // division, so the caption sits 16px below its centred position.
                pe.Graphics.DrawImage(new Bitmap(Resources.guadan, xiaohao, xiaohao), (Width - xiaohao) / 2, (Height - xiaohao - size.Height) / 2);
                pe.Graphics.DrawString(name, font, System.Drawing.Brushes.White, (Width - size.Width) / 2, (Height - size.Height) / 2 + xiaohao / 2 + 5);
            }
            else if (name == "提单")
            {
                pe.Graphics.DrawImage(new Bitmap(Resources.tidan, xiaohao, xiaohao), (Width - xiaohao) / 2, (Height - xiaohao - size.Height) / 2);
                pe.Graphics.DrawString(name, font, System.Drawing.Brushes.White, (Width - size.Width) / 2, (Height - size.Height) / 2 + xiaohao / 2 + 5);
                if (TiDanCount > 0)
                {
                    pe.Graphics.SmoothingMode = SmoothingMode.AntiAlias;
                    // The badge is a 24×20 ellipse at x = Width - 25, y = 5; anti-aliasing stays
                    // on for the rest of this paint.
                    pe.Graphics.FillEllipse(new SolidBrush(Color.FromArgb(255, 102, 0)), (this.Width - lenght) + 5, 5, 24, 20);
                    Font tFont = new System.Drawing.Font("微软雅黑", 9);
                    size = pe.Graphics.MeasureString(TiDanCount.ToString(), tFont);
                    // The x position works out to Width/2 + 2 + (23 + number width)/2, right of
                    // centre. Example: Width 80 and number width 10 give x 58.5, inside the badge,
                    // which spans 55 to 79.
                    pe.Graphics.DrawString(TiDanCount.ToString(), font, System.Drawing.Brushes.White, Width + 2 - (Width - xiaohao - size.Width) / 2, 6);
                }
            }
            else if (name == "退单" || name == "取消退单")
            {
                pe.Graphics.DrawImage(new Bitmap(Resources.tuidan, xiaohao, xiaohao), (Width - xiaohao) / 2, (Height - xiaohao - size.Height) / 2);
                pe.Graphics.DrawString(name, font, System.Drawing.Brushes.White, (Width - size.Width) / 2, (Height - size.Height) / 2 + xiaohao / 2 + 5);
            }
            else if (name == "外卖")
            {
                pe.Graphics.DrawImage(new Bitmap(Resources.外卖, xiaohao, xiaohao), (Width - xiaohao) / 2, (Height - xiaohao - size.Height) / 2);
                pe.Graphics.DrawString(name, font, System.Drawing.Brushes.White, (Width - size.Width) / 2, (Height - size.Height) / 2 + xiaohao / 2 + 5);
            }
            else if (name == "更多")
            {
                pe.Graphics.DrawImage(new Bitmap(Resources.更多, xiaohao, xiaohao), (Width - xiaohao) / 2, (Height - xiaohao - size.Height) / 2);
                pe.Graphics.DrawString(name, font, System.Drawing.Brushes.White, (Width - size.Width) / 2, (Height - size.Height) / 2 + xiaohao / 2 + 5);
            }
            else
            {
                // Centring uses the width of name plus StrIcon, so with a suffix the name shifts
                // left to leave room for it.
                font = new System.Drawing.Font("微软雅黑", fontSize);
                size = pe.Graphics.MeasureString(name + StrIcon, font);
                // fontBrush colours only the name, defaulting to white when unset; the suffix is
                // always white.
                if (fontBrush.Name != "0")
                    solidBrush = new SolidBrush(fontBrush);
                else
                    solidBrush = new SolidBrush(Color.White);
                pe.Graphics.DrawString(name, font, solidBrush, (Width - size.Width) / 2, (Height - size.Height) / 2);
                if (!string.IsNullOrWhiteSpace(StrIcon))//比如删除菜品价格不为0的，kg/s
                {
                    size = pe.Graphics.MeasureString(name, font);
                    // The suffix starts at Width/2 plus half the name's width and is vertically
                    // centred at 8pt.
                    float x = Width / 2 + (size.Width) / 2;
                    font = new System.Drawing.Font("微软雅黑", 8);
                    size = pe.Graphics.MeasureString(StrIcon, font);
                    pe.Graphics.DrawString(StrIcon, font, Brushes.White, x, (Height - size.Height) / 2);
                }
                font.Dispose();
            }
            solidBrush.Dispose();
        }
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // No Invalidate here, so the clicked colour appears only on the next repaint, and a
            // following mouse move replaces it with 2.
            buttonType = 1;
        }
        protected override void OnMouseMove(MouseEventArgs mevent)
        {
            base.OnMouseMove(mevent);
            buttonType = 2;
            this.Invalidate();
        }
        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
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

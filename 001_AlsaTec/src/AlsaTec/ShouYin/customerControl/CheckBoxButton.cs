/*
 * A flat, owner-drawn toggle button that paints a filled background, a small check box with a
 * tick, and its KeyName label. Its visual state lives in buttonType. Clicks toggle it between 0
 * and 1, mouse movement sets 2 and leaving resets it to 0, but hover and leave never override the
 * selected state 1. Each state change calls Invalidate, so OnPaint redraws from the current state
 * and the optional colour properties. getWidth uses the same 20 px margin and 20 px box size as
 * OnPaint to suggest a width that fits the label.
 */
using System;
using System.Windows.Forms;
using System.Drawing;


namespace AlsaTec.ShouYin.customerControl
{
    /// <summary>
    /// 类型勾选按钮
    /// </summary>
    public partial class CheckBoxButton : Button
    {
        /// <summary>
        /// The text that getWidth measures and OnPaint draws.
        /// </summary>
        public string KeyName { get; set; }

        public string KeyUID { get; set; }

        /// <summary>
        /// 默认背景颜色
        /// </summary>
        public Color DefaultBrush { get; set; }

        /// <summary>
        /// 选择背景颜色
        /// </summary>
        public Color SelectBrush { get; set; }


        /// <summary>
        /// 类型0：正常；1：选中；2：鼠标移动到此按钮
        /// </summary>
        public int buttonType { get; set; }
        /// <summary>
        /// 鼠标移动背景颜色
        /// </summary>
        public Color MoveBrush { get; set; }

        /// <summary>
        /// 框线颜色
        /// </summary>
        public Color CheckLineColor { get; set; }

        /// <summary>
        /// The flat style, zero border and transparent hover and press colours stop the stock
        /// button look from showing through the custom drawing in OnPaint.
        /// </summary>
        public CheckBoxButton()
        {
            InitializeComponent();

            this.ForeColor = Color.Black;
            this.Font = new Font("微软雅黑", 12);
            this.BackColor = Color.Transparent;
            this.FlatStyle = FlatStyle.Flat;
            this.FlatAppearance.BorderSize = 0;
            this.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.FlatAppearance.MouseOverBackColor = Color.Transparent;
        }

        /// <summary>
        ///根据内容获取宽度。
        /// </summary>
        /// <returns></returns>
        public int getWidth()
        {
            // The result is the measured KeyName width, plus 20 px on each side, plus 20 px for
            // the box. For example, a label 60 px wide gives 60 + 40 + 20 = 120.
            Graphics gg = this.CreateGraphics();

            //根据不同的内容换长度和宽度
            SizeF Text_f = gg.MeasureString(this.KeyName, this.Font);
            int Margin = 20;//左右边框留出的空间
            int float_w = 20;

            int width = (int)Text_f.Width + 2 * Margin + float_w;

            return width;
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);

            SizeF Text_f = pe.Graphics.MeasureString(this.KeyName, this.Font);
            int Margin = 20;//左右边框留出的空间
            int float_w = 20;
            Rectangle Md_re = new Rectangle(0, 0, this.Width, this.Height);

            Pen linepen = new Pen(Color.FromArgb(200, 201, 202), 1);

            SolidBrush defalutbrush = new SolidBrush(Color.White);
            // An unset colour property is Color.Empty, whose Name is "0", so each such check falls
            // back to a built-in colour: white in the normal state, orange when selected and grey
            // on hover.
            if (this.DefaultBrush.Name != "0")
            {
                defalutbrush = new SolidBrush(this.DefaultBrush);
            }

            if (buttonType == 1)
            {
                defalutbrush = new SolidBrush(Color.FromArgb(255, 102, 0));

                if (this.SelectBrush.Name != "0")
                    defalutbrush = new SolidBrush(this.SelectBrush);
            }

            if (buttonType == 2)
            {
                defalutbrush = new SolidBrush(Color.FromArgb(187, 188, 191));
                if (this.MoveBrush.Name != "0")
                    defalutbrush = new SolidBrush(this.MoveBrush);
            }

            // The background is filled in every state, but the grey outline is drawn only in the
            // normal state 0.
            DrawCommon.DrawRectangle(pe.Graphics, defalutbrush.Color, this.Width, this.Height, 4);

            if (buttonType == 0)
            {
                DrawCommon.DrawRectangleLine(pe.Graphics, linepen, 0, 0, this.Width - 1, this.Height - 1, 4);
            }

            if (buttonType == 1)
            {
                // With Height 46, the 20 px box sits at x 20 and y (46 - 20) / 2 = 13. When
                // selected it is filled white and the tick uses the selected background colour.
                DrawCommon.DrawRectangle(pe.Graphics, Color.White, Margin, (this.Height - float_w) / 2, float_w, float_w, 4);

                linepen = new Pen(defalutbrush, 2.5f);

                // For Height 46 the tick runs from (24, 22) to (29, 26), then from (28, 26) to
                // (34, 19); the offsets are fifths of the box width.
                pe.Graphics.DrawLine(linepen, Margin + float_w / 5, this.Height / 2 - 1, Margin + float_w * 2 / 5 + 1, this.Height / 2 + 3);
                pe.Graphics.DrawLine(linepen, Margin + float_w * 2 / 5, this.Height / 2 + 3, Margin + float_w * 4 / 5 - 2, this.Height / 2 - 4);
            }
            else
            {
                // In the normal and hover states the box is only outlined, in CheckLineColor if
                // set and otherwise light grey.
                if (this.CheckLineColor.Name != "0")
                    defalutbrush = new SolidBrush(this.CheckLineColor);
                else
                    defalutbrush = new SolidBrush(Color.FromArgb(200, 201, 202));

                linepen = new Pen(defalutbrush, 1);

                DrawCommon.DrawRectangleLine(pe.Graphics, linepen, Margin, (this.Height - float_w) / 2, float_w, float_w, 4);
            }

            // The label is white on the selected background and ForeColor otherwise. It is drawn 2
            // px right of the box and centred vertically by its measured height.
            if (buttonType != 1)
                defalutbrush = new SolidBrush(this.ForeColor);
            else
                defalutbrush = new SolidBrush(Color.White);

            pe.Graphics.DrawString(KeyName, this.Font, defalutbrush, Margin + float_w + 2, (this.Height - Text_f.Height) / 2);

            linepen.Dispose();
            defalutbrush.Dispose();
        }


        protected override void OnClick(System.EventArgs e)
        {
            base.OnClick(e);

            // Clicking while hovered (2) selects the button. Clicking a selected button clears it
            // to 0 until the next mouse move sets 2 again.
            if (this.buttonType != 1)
                this.buttonType = 1;
            else
                this.buttonType = 0;

            this.Invalidate();
        }

        protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs mevent)
        {
            base.OnMouseMove(mevent);
            if (this.buttonType == 1)
                return;

            this.buttonType = 2;

            this.Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            if (this.buttonType == 1)
                return;

            this.buttonType = 0;

            this.Invalidate();
        }
    }
}

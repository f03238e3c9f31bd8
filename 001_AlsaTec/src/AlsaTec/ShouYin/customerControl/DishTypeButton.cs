/*
 * A flat dish-type tab that paints itself. The constructor turns off the stock border and the
 * hover and press colours, so only OnPaint's drawing shows. OnPaint fills the button dark grey,
 * adds an orange outline while buttonType is 1, and centres DishTypeName in white. A click on an
 * ordinary tab sets buttonType to 1 and repaints it, but an IsMore tab never takes that look.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlsaTec.ShouYin.customerControl
{
    /// <summary>
    /// Dish-type tab. A 更多 tab (IsMore) stands in for the types that do not fit one row and keeps
    /// the name it replaced in RepDishName.
    /// </summary>
    public class DishTypeButton : System.Windows.Forms.Button
    {
        public string DishTypeID { set; get; }
        public string DishTypeName { set; get; }
        public string DishTypeCode { set; get; }
        public string RepDishName { set; get; }
        public bool IsMore { set; get; }
        public bool IsSelSelf { set; get; }
        public bool IsFillDish { set; get; }
        /// <summary>
        /// 0 DefaultButton 1 MouseDownButton
        /// </summary>
        public int buttonType = 0;

        public DishTypeButton()
        {
            this.BackColor = Color.Transparent;
            this.FlatStyle = FlatStyle.Flat;
            this.FlatAppearance.BorderSize = 0;
            this.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.FlatAppearance.MouseOverBackColor = Color.Transparent;
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            // The fill covers the whole client area, so nothing the base Button painted stays
            // visible.
            pe.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(89, 87, 87)), 0, 0, Width, Height);
            if (buttonType == 1)
                DrawCommon.DrawRectangle(pe.Graphics, Color.FromArgb(255, 102, 0), 2, 0, Width - 4, Height, 6);
            Font font = new Font("微软雅黑", 12);
            // The text is centred from its measured size: a 100-wide button with a 40-wide name
            // draws at x = 30.
            SizeF size = pe.Graphics.MeasureString(DishTypeName, font);
            pe.Graphics.DrawString(DishTypeName, font, Brushes.White, (Width - size.Width) / 2, (Height - size.Height) / 2);
            font.Dispose();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // A 更多 tab still raises Click through base.OnClick but never gets the outline.
            if (IsMore)
                return;
            // Nothing in this class sets buttonType back to 0, so the outline stays until a caller
            // clears it.
            buttonType = 1;
            this.Invalidate();
        }
    }
}

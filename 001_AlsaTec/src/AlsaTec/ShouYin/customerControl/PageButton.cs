/*
 * A paging button that draws a light fill, a rounded border and centred OptionName text. Its
 * border is orange while Enabled and grey when disabled.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AlsaTec.ShouYin.customerControl
{
    /// <summary>
    /// Previous or next page button of the order list; IsNext tells which.
    /// </summary>
    public class PageButton : System.Windows.Forms.Button
    {
        public string OptionName { set; get; }
        /// <summary>
        /// Not read by this class; callers check it to tell previous from next.
        /// </summary>
        public bool IsNext { set; get; }
        public int FontSize = 10;

        public PageButton()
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
            pe.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(244, 245, 249)), 0, 0, Width, Height);
            // This overload gets only the width and height, without the inset offsets the option
            // button passes.
            DrawCommon.DrawRectangle(pe.Graphics, Enabled ? Color.FromArgb(255, 102, 0) : Color.FromArgb(187, 188, 191), Width, Height, 4);
            Font font = new Font("微软雅黑", FontSize);
            SizeF size = pe.Graphics.MeasureString(OptionName, font);
            pe.Graphics.DrawString(OptionName, font, Brushes.White, (Width - size.Width) / 2, (Height - size.Height) / 2);
            font.Dispose();
        }
    }
}

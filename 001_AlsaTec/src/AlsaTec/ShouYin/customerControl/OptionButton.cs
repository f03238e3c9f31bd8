/*
 * An option-column button that paints a light fill, a rounded border and centred OptionName text.
 * Its border colour follows Enabled.
 */
using System.Drawing;
using System.Windows.Forms;

namespace AlsaTec.ShouYin.customerControl
{
    /// <summary>
    /// Button of the order-line option column; it reports its OptionType and draws OptionName.
    /// </summary>
    public class OptionButton : System.Windows.Forms.Button
    {
        /// <summary>
        /// Only carried for code that handles the click; this class never reads it.
        /// </summary>
        public OptionType type { set; get; }
        public string OptionName { set; get; }
        /// <summary>
        /// Read on every paint, so a change shows after the next repaint.
        /// </summary>
        public int FontSize = 10;

        public OptionButton()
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
            // The border is dark when the button is enabled and light grey when it is disabled,
            // and it is inset 2 px on each side.
            DrawCommon.DrawRectangle(pe.Graphics, Enabled ? Color.FromArgb(83, 79, 79) : Color.FromArgb(187, 188, 191), 2, 2, Width - 4, Height - 4, 4);
            Font font = new Font("微软雅黑", FontSize);
            SizeF size = pe.Graphics.MeasureString(OptionName, font);
            pe.Graphics.DrawString(OptionName, font, Brushes.White, (Width - size.Width) / 2, (Height - size.Height) / 2);
            font.Dispose();
        }
    }
}

/*
 * Provides a flat button that paints its own rounded, filled background and centred caption. The
 * constructor removes the border and makes BackColor and the hover and press colours transparent.
 * OnPaint then passes the four corner flags, keyed by their property names, along with a radius of
 * 6, to DrawCommon.DrawRectangleForBtn. After that it draws Text over the shape. Moving the
 * pointer over the button or leaving it triggers a repaint.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AlsaTec.ShouYin.customerControl
{
    public class CommonButton : Button
    {
        /// <summary>
        /// Each of the four corner flags selects whether that corner is drawn rounded. All four are
        /// true by default.
        /// </summary>
        public bool LeftTopIsRound { get; set; }
        public bool RightTopIsRound { get; set; }
        public bool LeftBottomIsRound { get; set; }
        public bool RightBottomIsRound { get; set; }
        /// <summary>
        /// Fill colour for the painted shape, while BackColor stays transparent. This instance
        /// property hides the inherited static Control.DefaultBackColor.
        /// </summary>
        public Color DefaultBackColor { get; set; }

        private IContainer components = null;

        public CommonButton()
        {
            InitializeComponent();
            this.LeftTopIsRound = true;
            this.LeftBottomIsRound = true;
            this.RightTopIsRound = true;
            this.RightBottomIsRound = true;
            this.DefaultBackColor = System.Drawing.Color.FromArgb(255, 102, 0);
            this.ForeColor = System.Drawing.Color.White;
            this.BackColor = System.Drawing.Color.Transparent;
            this.Text = "button";
            this.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.Size = new System.Drawing.Size(100, 50);
            this.FlatStyle = FlatStyle.Flat;
            this.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.FlatAppearance.BorderSize = 0;
            this.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.FlatAppearance.MouseOverBackColor = Color.Transparent;
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);

            var brush = new SolidBrush(this.DefaultBackColor);
            // Each flag is stored under its own property name as the key, and DrawRectangleForBtn
            // receives this dictionary.
            Dictionary<string, bool> dir = new Dictionary<string, bool>();
            dir.Add("LeftTopIsRound", this.LeftTopIsRound);
            dir.Add("RightTopIsRound", this.RightTopIsRound);
            dir.Add("RightBottomIsRound", this.RightBottomIsRound);
            dir.Add("LeftBottomIsRound", this.LeftBottomIsRound);
            // The shape covers the whole control area and uses a fixed corner radius of 6.
            DrawCommon.DrawRectangleForBtn(pe.Graphics, brush.Color, this.Width, this.Height, 6, dir);

            // The caption is drawn from a Regular copy of Font, so bold or italic set on Font is
            // dropped for the caption. The copy is disposed after drawing.
            Font font = new Font(this.Font, FontStyle.Regular);
            SizeF size = pe.Graphics.MeasureString(this.Text, font);
            brush = new SolidBrush(this.ForeColor);
            // For example, on the default 100×50 button a caption measuring 50×20 is drawn
            // starting at (25, 15).
            pe.Graphics.DrawString(this.Text, font, brush, (this.Width - size.Width) / 2, (this.Height - size.Height) / 2);
            font.Dispose();
            brush.Dispose();
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
        }

        protected override void OnMouseMove(MouseEventArgs mevent)
        {
            base.OnMouseMove(mevent);
            // Invalidate makes OnPaint draw the shape and caption again while the pointer moves
            // over the button.
            this.Invalidate();
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            // The button is repainted once more when the pointer leaves.
            this.Invalidate();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
        }
    }
}

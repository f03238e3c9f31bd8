/*
 * Draws one ordered-dish row as a custom-painted button: a background band chosen by buttonType,
 * the dish index and name at the top left, a price formula line at the bottom right, and a grey
 * line of memo and side-dish names below the name. OnPaint reads everything from curOrderDish and
 * the Memo, PeiCaiNames and PeiCaiMoney properties, so curOrderDish must be set, with every key it
 * reads, before the control is first painted. Mouse and click overrides move buttonType between 0
 * (normal), 2 (hover) and 1 (clicked). Once it is 1, hover and leave no longer change it, so only
 * outside code can reset it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AlsaTec.ShouYin.customerControl
{
    public class DianCaiButton : System.Windows.Forms.Button
    {
        /// <summary>
        /// Dish data keyed by column name. OnPaint reads DishName, IsTeJia, DishPrice, DishNum,
        /// DishZengSongNum, UnitName, DishZuoFaMoney, DishZheKouMoney and DishPaidMoney, and a
        /// missing key throws KeyNotFoundException during painting.
        /// </summary>
        public Dictionary<string, object> curOrderDish
        { set; get; }
        public string Memo
        { set; get; }
        public string Ids
        { set; get; }
        public string PeiCaiNames
        { set; get; }
        public Decimal PeiCaiMoney
        { set; get; }
        /// <summary>
        /// Printed before the dish name with a dot, e.g. 3 gives "3." followed by the name.
        /// </summary>
        public Int32 DishIndex { set; get; }
        /// <summary>
        /// Text inset in pixels; left is also the right margin of the price line and of the "时特价"
        /// tag.
        /// </summary>
        int top = 8;
        int left = 12;
        int fontSize = 12;
        /// <summary>
        /// 0 normal, 1 clicked, 2 hover; 3 keeps the normal fill but drops the bottom dashed line,
        /// and any other value paints like 0.
        /// </summary>
        public int buttonType = 0;
        private System.ComponentModel.IContainer components = null;

        public DianCaiButton()
        {
            InitializeComponent();
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            // The defaults are the state-0 look, a light fill and a grey dashed underline; states
            // 1 and 2 replace them just below.
            SolidBrush solidBrush = new SolidBrush(Color.FromArgb(244, 245, 249));
            Pen pen = new Pen(Color.FromArgb(200, 201, 202), 1);
            pen.DashStyle = DashStyle.Dash;
            if (buttonType == 1)
            {
                solidBrush = new SolidBrush(Color.FromArgb(255, 228, 210));
                // The clicked state uses a solid orange pen, drawn later along both the bottom and
                // the top edge.
                pen = new Pen(Color.FromArgb(255, 102, 0), 1);
                pen.DashStyle = DashStyle.Solid;
            }
            else if (buttonType == 2)
            {
                solidBrush = new SolidBrush(Color.FromArgb(232, 235, 249));
            }
            pe.Graphics.FillRectangle(solidBrush, 0, 0, Width, Height);
            if (buttonType != 3)
                pe.Graphics.DrawLine(pen, 0, Height - pen.Width, Width, Height - pen.Width);
            if (buttonType == 1)
                pe.Graphics.DrawLine(pen, 0, pen.Width, Width, pen.Width);
            Font font = new Font("微软雅黑", fontSize);
            solidBrush = new SolidBrush(Color.FromArgb(62, 58, 57));
            pe.Graphics.DrawString(DishIndex.ToString() + "." + curOrderDish["DishName"].ToString(), font, solidBrush, left, top);

            // The tag is measured even when it is not drawn, because its width is what
            // right-aligns it at Width - width - left.
            SizeF size = pe.Graphics.MeasureString("时特价", font);
            if (Convert.ToInt32(curOrderDish["IsTeJia"]) == 1)
            {
                solidBrush = new SolidBrush(Color.FromArgb(0, 158, 231));
                pe.Graphics.DrawString("时特价", font, solidBrush, (Width - size.Width - left), top);
            }
            font = new Font("微软雅黑", fontSize - 1);
            // Builds price×quantity and unit, an optional gift count, an optional cooking
            // surcharge, an optional discount, an optional side-dish total and the paid amount,
            // then removes every ".00" in the whole string. Quantity is DishNum plus
            // DishZengSongNum, so gifts are counted there and repeated in brackets. For example,
            // "12.00×3.00份(赠1)=￥24.00" would become "12×3份(赠1)=￥24".
            string str = string.Format("{0}×{1}{2}{3}{4}{5}{6}=￥{7}",
                Common.parseFormattedFloatNum(Convert.ToDecimal(curOrderDish["DishPrice"])).ToString(),
                Common.parseFormattedFloatNum(Convert.ToDecimal(curOrderDish["DishNum"]) + Convert.ToDecimal(curOrderDish["DishZengSongNum"])).ToString().Replace(".00", ""),
                curOrderDish["UnitName"].ToString(),
                (string.IsNullOrWhiteSpace(curOrderDish["DishZengSongNum"].ToString()) || Convert.ToDecimal(curOrderDish["DishZengSongNum"]) <= 0) ? "" : "(赠" + Convert.ToDecimal(curOrderDish["DishZengSongNum"]).ToString().Replace(".00", "") + ")",
                                (Convert.ToDecimal(curOrderDish["DishZuoFaMoney"]) > 0) ? " + " + Common.parseFormattedFloatNum(Convert.ToDecimal(curOrderDish["DishZuoFaMoney"])).ToString() : "",
                                    (Convert.ToDecimal(curOrderDish["DishZheKouMoney"]) > 0) ? "(折" + Common.parseFormattedFloatNum(Convert.ToDecimal(curOrderDish["DishZheKouMoney"])).ToString() + ")" : "",
                                    PeiCaiMoney > 0 ? "+" + PeiCaiMoney.ToString("#0.00") : "",
                                    Convert.ToDecimal(curOrderDish["DishPaidMoney"]).ToString("#0.00")
                    ).Replace(".00", "");
            size = pe.Graphics.MeasureString(str, font);
            // Bottom-aligns the line and then shifts it down 4px. Example: Height 80, top 8 and
            // text height 20 give y = 80 - 8 - 20 + 4 = 56.
            float yvalue = (Height - top - size.Height) + 4;
            // The line is right-aligned, but text too wide for that starts at left instead.
            pe.Graphics.DrawString(str, font, solidBrush, (Width - left - size.Width) < left ? left : (Width - left - size.Width), yvalue);

            // The memo line starts just below the name line, using the price text's height as the
            // line height.
            yvalue = top + size.Height;
            //下图
            font = new Font("微软雅黑", fontSize - 3);
            // Shows Memo alone, PeiCaiNames alone, or "Memo,PeiCaiNames" when both are non-blank.
            str = Memo;
            if (!string.IsNullOrWhiteSpace(PeiCaiNames))
            {
                str = PeiCaiNames;
                if (!string.IsNullOrWhiteSpace(Memo))
                    str = Memo + "," + PeiCaiNames;
            }
            size = pe.Graphics.MeasureString(str, font);
            solidBrush = new SolidBrush(Color.FromArgb(137, 137, 137));
            pe.Graphics.DrawString(str, font, solidBrush, left, yvalue);
            solidBrush.Dispose();
            font.Dispose();
        }
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            // Invalidate makes OnPaint redraw with the orange clicked style.
            buttonType = 1;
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

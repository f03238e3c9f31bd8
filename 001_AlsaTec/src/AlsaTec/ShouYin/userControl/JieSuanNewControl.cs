/*
 * A checkout keypad: a painted header panel shows the remaining, receivable and received totals
 * plus the discount and exemption amounts, and a grid of key buttons edits the tendered amount in
 * txtShouQian. The host sets the public amounts, calls Init or SetDefalutShouKuan, and handles the
 * two events. Key presses go through KeyBoardButton2_Click to SetShouKuan, which edits the text.
 * The TextChanged handler then recomputes ShouDao and ZhaoLing. Panel painting rebuilds the
 * LeftPonit and RightPonit hit areas that the panel's mouse click later tests. isTuiCaiState
 * switches the whole flow to negative amounts.
 */
using AlsaTec.ShouYin.customerControl;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace AlsaTec.ShouYin.userControl
{
    public partial class JieSuanNewControl : UserControl
    {
        #region 事件
        //订单折扣优免处理
        public delegate void OrderZheKouProgress(int selectType,decimal param);
        /// <summary>
        /// Raised from the panel click with selectType 1 and the current ZheKou when the discount
        /// area is hit, or 2 and YouMian when the exemption area is hit.
        /// </summary>
        public event OrderZheKouProgress onOrderZheKouProgress;

        public delegate void PayProgress(PayType payType);
        /// <summary>
        /// Raised by pay with the PayType of whichever payment button was pressed.
        /// </summary>
        public event PayProgress onPayProgress;
        #endregion
        public JieSuanNewControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// When true, typed amounts carry a leading "-", caret arithmetic skips that sign, and
        /// change is computed even when YingShou is zero or less.
        /// </summary>
        public bool isTuiCaiState = false;

        public decimal YingShou { get; set; }
        public decimal ShiShou { get; set; }
        public decimal YouHui { get; set; }
        public decimal ZheKou { get; set; }
        public string ZheKouName { get; set; }
        public decimal YouMian { get; set; }
        public decimal ShouDao { get; set; }
        public decimal ZhaoLing { get; set; }
        public decimal ShengYu { get; set; }
        
        private int fontSize = 10;
        private int leftSpan = 12;
        private int topSpan = 20;
        /// <summary>
        /// Hit rectangles for the discount and exemption areas, rebuilt on every panel paint. They
        /// stay empty until the first paint, so a click before then raises nothing.
        /// </summary>
        private Rectangle LeftPonit = new Rectangle();
        private Rectangle RightPonit = new Rectangle();
        /// <summary>
        /// While true, the next key replaces the whole text instead of editing at the caret.
        /// SetDefalutShouKuan sets it and the first key clears it.
        /// </summary>
        private bool IsPayFrist = true;
        private bool isFrist = true;

        /// <summary>
        /// Clearing the text fires TextChanged. With YingShou already 0 outside refund state, that
        /// keeps ShouDao and ZhaoLing at 0. IsPayFrist is left as it was.
        /// </summary>
        public void Init()
        {
            YingShou = 0;
            ShiShou = 0;
            ZheKou = 0;
            YouMian = 0;
            YouHui = 0;
            ZhaoLing = 0;
            ShouDao = 0;
            txtShouQian.Text = "";
            ShengYu = 0;
            ZheKouName = "";
            panelJieSuan.Invalidate();
        }
        /// <summary>
        /// Selecting all the text and setting IsPayFrist both make the next key overwrite the
        /// default amount rather than append to it.
        /// </summary>
        public void SetDefalutShouKuan(string text)
        {
            txtShouQian.Text = text;
            txtShouQian.SelectAll();
            IsPayFrist = true;
        }
        /// <summary>
        /// keyword is a button KeyName: a digit, ".", a quick amount "20", "50" or "100", or
        /// "删除"/"删除2" acting as backspace.
        /// </summary>
        public void SetShouKuan(string keyword)
        {
            if (IsPayFrist)
            {
                txtShouQian.Text = keyword == "删除2" || keyword == "删除" ? "" : isTuiCaiState ? "-"+keyword : keyword;
                txtShouQian.SelectionStart = txtShouQian.Text.Length;
                IsPayFrist = false;
            }
            else
            {
                // The digits without the sign, so caret positions can index them directly.
                string ten = txtShouQian.Text.Replace("-", "");

                // An empty box also counts as fully selected (""), so the first key into an empty
                // box replaces. Quick amounts always replace.
                if (txtShouQian.SelectedText.Equals(txtShouQian.Text) || keyword == "20" || keyword == "50" || keyword == "100")
                {
                    if (keyword == "删除" || keyword == "删除2")
                        txtShouQian.Text = "";
                    else
                    {
                        txtShouQian.Text = isTuiCaiState ?  "-" + keyword : keyword;
                        txtShouQian.SelectionStart=txtShouQian.TextLength;
                    }
                }
                else
                {
                    // Converts the caret from a position in the displayed text to a position in
                    // ten. In refund state, caret 3 in "-12" becomes 2.
                    int selectindex = txtShouQian.SelectionStart;

                    if (isTuiCaiState)
                        selectindex--;

                    if (keyword == "删除" || keyword == "删除2")
                    {
                        // Backspace with the caret at the start of the digits does nothing.
                        if (selectindex > 0)
                        {
                            // In refund state, removing the last digit clears the box instead of
                            // leaving a lone "-". For "-12" with selectindex 2, index 1 is
                            // removed, giving "-1" with the caret at 2.
                            txtShouQian.Text = isTuiCaiState ? string.IsNullOrWhiteSpace(ten.Remove(selectindex - 1, 1)) ? "" : "-" + ten.Remove(selectindex - 1, 1)
                                                              : ten.Remove(selectindex - 1, 1);
                            txtShouQian.SelectionStart = isTuiCaiState ? selectindex : selectindex - 1;
                        }
                    }
                    else
                    {
                        // Insert at the caret. "12" with caret 1 and key "5" gives "152" with
                        // caret 2. In refund state, "-12" with selectindex 1 gives "-152" with
                        // caret 3. Only one-character keys reach here, so +1 is enough.
                        txtShouQian.Text = isTuiCaiState ? "-" + ten.Insert(selectindex, keyword) : ten.Insert(selectindex, keyword);
                        txtShouQian.SelectionStart = isTuiCaiState ? selectindex + 2 : selectindex + 1;
                    }
                }
            }
            if (txtShouQian.Text == "")
            {
                txtShouQian.SelectionStart = 0;
            }
            if (keyword == "20" || keyword == "50" || keyword == "100")
                txtShouQian.SelectionStart = txtShouQian.Text.Length;

            // Returns keyboard focus to the box after a button click took it.
            txtShouQian.Select();
            txtShouQian.Focus();
        }

        /// <summary>
        /// Outside refund state, with nothing receivable, ShouDao and ZhaoLing are forced to 0 and
        /// nothing is repainted. Otherwise change is |received| − |ShiShou|. For example, ShiShou
        /// 38.5 and 50 typed give 11.5, while 20 typed gives −18.5, which is clamped to 0 except in
        /// refund state. Unparsable text such as "" or "-" zeroes ZhaoLing but leaves ShouDao at
        /// its previous value.
        /// </summary>
        private void txtShouQian_TextChanged(object sender, EventArgs e)
        {
            if (!isTuiCaiState && YingShou <= 0)
            {
                ShouDao = 0;
                ZhaoLing = 0;
            }
            else
            {
                decimal result;
                result = 0;
                if (decimal.TryParse(txtShouQian.Text, out result))
                {
                    ShouDao = result;
                    ZhaoLing = Math.Abs(result) - Math.Abs(ShiShou);
                    if (ZhaoLing < 0)
                    {
                        ZhaoLing = isTuiCaiState ? ZhaoLing : 0;
                    }
                }
                else
                    ZhaoLing = 0;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Controls[0] must be panelJieSuan, and the other controls fill a 5-column grid in
        /// Controls order, so the designer's Add order decides button placement. For a 320×354
        /// control: width = floor((320−8−4)/5) = 61 and height = (354−100−5)/4 = 62. Control li=7
        /// (row 1, column 2) lands at Top 100+1+63 = 164 and Left 1+2×62 = 125.
        /// </summary>
        private void JieSuanNewControl_Resize(object sender, EventArgs e)
        {
            int splitlength = 1;
            int rightspan = 8;
            int topspan = 100;
            int width = (int)Math.Floor((this.Width - rightspan - splitlength * 4) / 5d);
            int height = (this.Height - topspan - splitlength * 5) / 4;
            int li = 0;
            for (int i = 0; i < this.Controls.Count; i++)
            {
                if (i == 0)
                {
                    panelJieSuan.Width = this.Width - rightspan;
                    panelJieSuan.Height = 97;
                    panelJieSuan.Left = 0;
                    panelJieSuan.Top = 3;

                    txtShouQian.Width = 170;
                    txtShouQian.Left = 15;
                    txtShouQian.Top = 60;
                      panelJieSuan.Invalidate();
                }
                else
                {
                    this.Controls[i].Top = topspan + splitlength + li / 5 * (splitlength + height);
                    this.Controls[i].Left = splitlength + li % 5 * (splitlength + width);
                    this.Controls[i].Width = width;
                    this.Controls[i].Height = height;
                    li++;
                }
            }
        }

        /// <summary>
        /// Draws the dark 8-pixel right strip, the same rightspan that Resize keeps free, and a
        /// 4-pixel bottom strip.
        /// </summary>
        private void JieSuanNewControl_Paint(object sender, PaintEventArgs e)
        {
            int rightspan = 8;
            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(53, 50, 49)), this.Width - rightspan, 0, rightspan, Height);
            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(53, 50, 49)), 0, this.Height - 4, this.Width, 4);
        }

        /// <summary>
        /// The area left of the divider at KeyBoardButton22.Left−1 holds three columns: remaining,
        /// receivable and received. The right side shows the discount and exemption labels with
        /// their values. Its layout therefore follows KeyBoardButton22's current position.
        /// </summary>
        private void myPanel1_Paint(object sender, PaintEventArgs e)
        {
            int topspan = 5;
            Pen pen = new Pen(Color.FromArgb(200, 201, 202),1f);
            SolidBrush ten = new SolidBrush(Color.FromArgb(137, 137, 137));
            SolidBrush wz = new SolidBrush(Color.FromArgb(62, 58, 57));
            DrawCommon.DrawRectangle(e.Graphics,
                                      Color.FromArgb(232, 234, 239),
                                      topspan, txtShouQian.Top - topspan,
                                      topspan + txtShouQian.Width + topspan + topspan + topspan,
                                      txtShouQian.Height + 2 * topspan,
                                      4);
            e.Graphics.DrawLine(pen, KeyBoardButton22.Left - 1, 0, KeyBoardButton22.Left - 1, panelJieSuan.Height);
            e.Graphics.DrawLine(pen, 0, panelJieSuan.Height / 2, KeyBoardButton22.Left - 1, panelJieSuan.Height / 2);
            int textleft = KeyBoardButton22.Left + leftSpan;
            Font font = new Font("微软雅黑", fontSize);
            // With topSpan 20 and topspan 5, LeftPonit spans y 5 to 45 and RightPonit spans y 50
            // to 70, both running from textleft to 8 pixels short of the control's width.
            LeftPonit = new Rectangle(textleft, topspan, Width - 8 - textleft, topSpan * 2);
            RightPonit = new Rectangle(textleft, (topSpan + topspan) * 2, Width - 8 - textleft, topSpan);
            SizeF zhi;
            zhi = e.Graphics.MeasureString("折扣" + ZheKouName, font);
            // The right edge of "折扣"+ZheKouName when centered. "折扣" is drawn at its left and the
            // orange name is right-aligned to this edge, so together they read as one centered
            // label. The ▼ is drawn here.
            float zhekouwidth = textleft + (LeftPonit.Width - zhi.Width) / 2 + zhi.Width;
            e.Graphics.DrawString("折扣", font, ten,
                textleft + (LeftPonit.Width - zhi.Width) / 2, topspan + (topSpan - zhi.Height) / 2);
            if (!string.IsNullOrWhiteSpace(ZheKouName))
            {
                font = new Font("微软雅黑", fontSize - 1);
                zhi = e.Graphics.MeasureString(ZheKouName, font);

                e.Graphics.DrawString(ZheKouName, font,
                 new SolidBrush(Color.FromArgb(255, 102, 0)),
                  zhekouwidth - zhi.Width, topspan + (topSpan - zhi.Height) / 2);

                font = new Font("微软雅黑", fontSize);
            }
            zhi = e.Graphics.MeasureString("" + ZheKou.ToString("#0.00"), font);
            e.Graphics.DrawString("" + ZheKou.ToString("#0.00"), font, wz,
                textleft + (LeftPonit.Width - zhi.Width) / 2, topspan + topSpan + (topSpan - zhi.Height) / 2);

            zhi = e.Graphics.MeasureString("优免", font);
            e.Graphics.DrawString("优免", font, ten,
                textleft + (RightPonit.Width - zhi.Width) / 2, RightPonit.Top + (topSpan - zhi.Height) / 2);
            zhi = e.Graphics.MeasureString("" + YouMian.ToString("#0.00"), font);
            e.Graphics.DrawString("" + YouMian.ToString("#0.00"), font, wz,
                textleft + (RightPonit.Width - zhi.Width) / 2, RightPonit.Top + topSpan + (topSpan - zhi.Height) / 2);

          // The right edge of the centered YouMian value, where the second ▼ goes.
          float rzoushe =  textleft + (RightPonit.Width - zhi.Width) / 2 + zhi.Width;

            font = new Font("微软雅黑", 8);
            zhi = e.Graphics.MeasureString("▼", font); ;
            e.Graphics.DrawString("▼", font, ten, zhekouwidth, (topspan +2* topSpan - zhi.Height) / 2);
            e.Graphics.DrawString("▼", font, ten, rzoushe, RightPonit.Top + (2*topSpan - zhi.Height) / 2);

            // Splits the left region into three equal columns. For example, a divider at 189 gives
            // 63 pixels each.
            int splitdis = (KeyBoardButton22.Left - 1) / 3;

            font = new Font("微软雅黑", fontSize);
            zhi = e.Graphics.MeasureString("应收", font);
            // All three headers are centered with the measured width of "应收", on the assumption
            // that the other two-character labels measure the same.
            e.Graphics.DrawString("剩余", font, ten, (splitdis - zhi.Width) / 2, topspan);
            e.Graphics.DrawString("应收", font, ten, splitdis + (splitdis - zhi.Width) / 2, topspan);
            e.Graphics.DrawString("实收", font, ten, 2 * splitdis + (splitdis - zhi.Width) / 2, topspan);

            int top = topspan + topSpan;

            zhi = e.Graphics.MeasureString("" + ShengYu.ToString("#0.00"), font);
            e.Graphics.DrawString("" + ShengYu.ToString("#0.00"), font, new SolidBrush(Color.FromArgb(255, 102, 0)), (splitdis - zhi.Width) / 2, top);

            zhi = e.Graphics.MeasureString("" + YingShou.ToString("#0.00"), font);
            e.Graphics.DrawString("" + YingShou.ToString("#0.00"), font, wz, splitdis + (splitdis - zhi.Width) / 2, top);
            zhi = e.Graphics.MeasureString("" + ShiShou.ToString("#0.00"), font);
            e.Graphics.DrawString("" + ShiShou.ToString("#0.00"), font, wz, 2 * splitdis + (splitdis - zhi.Width) / 2, top);
            pen.Dispose();
            wz.Dispose();
            ten.Dispose();
        }
        /// <summary>
        /// A shared handler for every digit, quick-amount and delete key. Each key passes its
        /// KeyName, not its Text.
        /// </summary>
        private void KeyBoardButton2_Click(object sender, EventArgs e)
        {
            SetShouKuan((sender as AlsaTec.ShouYin.customerControl.KeyBoardButton).KeyName);
        }

        private void btnHuiYuan_Click(object sender, EventArgs e)
        {
            pay(PayType.会员卡);
        }

        private void btnWeiXin_Click(object sender, EventArgs e)
        {
            pay(PayType.微支付);
        }

        private void btnZhifuBao_Click(object sender, EventArgs e)
        {
            pay(PayType.支付宝);
        }

        private void btnMore_Click(object sender, EventArgs e)
        {
            pay(PayType.更多);
        }

        private void btnXianJin_Click(object sender, EventArgs e)
        {
            pay(PayType.现金);
        }
        /// <summary>
        /// Does nothing when no handler is attached.
        /// </summary>
        private void pay(PayType type)
        {
            if (onPayProgress != null)
                onPayProgress(type);
        }

        /// <summary>
        /// The discount area is tested first, so a point in both rectangles counts as a discount
        /// click.
        /// </summary>
        private void myPanel1_MouseClick(object sender, MouseEventArgs e)
        {
            if (LeftPonit.Contains(e.Location))
            {
                if (!object.Equals(null, onOrderZheKouProgress))
                {
                    onOrderZheKouProgress(1, ZheKou);
                }
            }
            else if (RightPonit.Contains(e.Location))
            {
                if (!object.Equals(null, onOrderZheKouProgress))
                {
                    onOrderZheKouProgress(2, YouMian);
                }
            }
        }
    }
}

/*
 * A checkout panel that paints its own layout: a dark header with three centred amounts, a row
 * with discount and exemption figures, framed boxes for cash received, change and remaining, and a
 * bottom keyword box with a button. The host sets the public decimal properties and calls
 * Invalidate or Init, and Paint reads them back as text with the "#0.00" format. Paint also
 * recomputes LeftPonit and RightPonit, which MouseClick then hit-tests to raise
 * onOrderZheKouProgress. An on-screen keypad feeds SetKeyText and SetShouKuan, which edit the two
 * text boxes at the caret. Their TextChanged handlers raise the keyword event or recompute ShouDao
 * and ZhaoLing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace AlsaTec.ShouYin.userControl
{
    public partial class JieSuanControl : UserControl
    {
        public JieSuanControl()
        {
            InitializeComponent();
        }

        #region 坐标数据
       
        /// <summary>
        /// top is the height of the dark header band and the y of the orange line; the discount row
        /// runs from top to top + topSpan.
        /// </summary>
        int top =  70;
        /// <summary>
        /// left is the width of the dark strip painted down the left edge, so most content is
        /// offset by it.
        /// </summary>
        int left = 8;
        int fontSize = 10;

        /// <summary>
        /// leftSpan is the general margin, txtSelectHeight the height of the bottom keyword frame,
        /// and topSpan the height of each row.
        /// </summary>
        int leftSpan = 12;
        int txtSelectHeight = 36;
        int topSpan = 42;

        /// <summary>
        /// The click areas for discount and exemption. Paint recomputes them each time; until the
        /// first paint they are empty, so clicks match neither.
        /// </summary>
        Rectangle LeftPonit = new Rectangle();

        Rectangle RightPonit = new Rectangle();



        /// <summary>
        /// While true, the next SetShouKuan key replaces the cash text instead of editing it.
        /// SetDefalutShouKuan sets it, and the first key clears it.
        /// </summary>
        bool IsPayFrist = true;

        bool isFrist = true;


        /// <summary>
        /// 是否退菜状态
        /// </summary>
        public bool isTuiCaiState = false;
        #endregion

        #region 业务方法
        /// <summary>
        /// Every amount is zeroed before the cash box is cleared. The TextChanged that clearing
        /// fires then sees YingShou = 0 and, outside the isTuiCaiState state, zeroes ShouDao and
        /// ZhaoLing without repainting; the final Invalidate redraws. IsPayFrist is left as it is.
        /// </summary>
        public void Init()
        {
            YingShou = 0.0m;
            ShiShou = 0.0m;
            ZheKou = 0.0m;
            YouMian = 0.0m;
            YouHui = 0.0m;
            ZhaoLing = 0.0m;
            ShouDao = 0.0m;
            txtShouQian.Text = "";
            ShengYu = 0.0m;
            ZheKouName = "";
            this.Invalidate();
        }
        #endregion

        #region 属性

        /// <summary>
        /// 应收
        /// </summary>
        public decimal YingShou { get; set; }

        /// <summary>
        /// 实收
        /// </summary>
        public decimal ShiShou { get; set; }

        /// <summary>
        /// 优惠
        /// </summary>
        public decimal YouHui { get; set; }

        /// <summary>
        /// 折扣
        /// </summary>
        public decimal ZheKou { get; set; }

        /// <summary>
        /// 折扣方案名称
        /// </summary>
        public string ZheKouName { get; set; }

        /// <summary>
        /// 优免
        /// </summary>
        public decimal YouMian { get; set; }

        /// <summary>
        /// 收到
        /// </summary>
        public decimal ShouDao { get; set; }

        /// <summary>
        /// 找零
        /// </summary>
        public decimal ZhaoLing { get; set; }

        /// <summary>
        /// 剩余
        /// </summary>
        public decimal ShengYu { get; set; }

        #endregion

        #region 事件注册和执行
        public delegate void ShowKeyBoardProgress();

        public event ShowKeyBoardProgress onShowKeyBoardProgress;
        public delegate void LoadDishByKeyBoardProgress(string keyword);

        public event LoadDishByKeyBoardProgress onLoadDishByKeyBoardProgress;


        /// <summary>
        /// selectType is 1 when the discount area was clicked, with param = ZheKou, and 2 for the
        /// exemption area, with param = YouMian.
        /// </summary>
        public delegate void OrderZheKouProgress(int selectType, decimal param);

        public event OrderZheKouProgress onOrderZheKouProgress;
        #endregion

        private void JieSuanControl_Paint(object sender, PaintEventArgs e)
        {
            //核对费用
            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(89,87,87)), left,0,this.Width - left, top);

            //顶部线
            Pen linenPen = new Pen(Color.FromArgb(255, 132, 49), 2);
            e.Graphics.DrawLine(linenPen, left,top, this.Width , top);

            linenPen = new Pen(Color.FromArgb(200, 201, 202), 1);
            linenPen.DashStyle = DashStyle.Dash;
            SolidBrush leftTitleBrush = new SolidBrush(Color.FromArgb(137, 137, 137));
            SolidBrush rightTitleBrush = new SolidBrush(Color.FromArgb(62, 58, 57));
            e.Graphics.DrawLine(linenPen, left, top + topSpan, this.Width, top + topSpan);


            Font tempFont = new Font("微软雅黑",fontSize + 1);
            SizeF TitleSize = e.Graphics.MeasureString("折扣", tempFont);
            // If ZheKouName is set, it is drawn in orange, one point smaller, right after the
            // label.
            float tempLeft = left + leftSpan;
            e.Graphics.DrawString("折扣", tempFont, leftTitleBrush, tempLeft, top + (topSpan - TitleSize.Height) / 2);

            if (string.IsNullOrWhiteSpace(ZheKouName))
                tempLeft += TitleSize.Width + leftSpan;
            else
            {
                tempLeft += TitleSize.Width;
                tempFont = new Font("微软雅黑", fontSize - 1);

                TitleSize = e.Graphics.MeasureString(ZheKouName, tempFont);
                e.Graphics.DrawString(ZheKouName, tempFont, new SolidBrush(Color.FromArgb(255, 102, 0)), tempLeft, top + (topSpan - TitleSize.Height) / 2);

                tempLeft += TitleSize.Width;
                tempFont = new Font("微软雅黑", fontSize + 1);
            }

            //文字尺寸

            TitleSize = e.Graphics.MeasureString("优免  " + YouMian.ToString("#0.00"), tempFont);
            // The exemption text width decides the split. With Width 292 and a text width of 80,
            // LeftPonit spans 0 to 187, including the left strip, and RightPonit starts at 192
            // with width 103.
            LeftPonit = new Rectangle(0, top, this.Width - leftSpan - left - (int)TitleSize.Width-5, topSpan);
            RightPonit = new Rectangle(LeftPonit.Right+5, top, this.Width - LeftPonit.Width-2, topSpan);

          

            TitleSize = e.Graphics.MeasureString("优免", tempFont);
            e.Graphics.DrawString("优免", tempFont, leftTitleBrush, RightPonit.Left, top + (topSpan - TitleSize.Height) / 2);
            e.Graphics.DrawString(YouMian.ToString("#0.00")
                , tempFont, rightTitleBrush, RightPonit.Left + TitleSize.Width, top + (topSpan - TitleSize.Height) / 2);

            TitleSize = e.Graphics.MeasureString(ZheKou.ToString("#0.00"), tempFont);
            // The discount value is right-aligned 10 px inside LeftPonit's right edge.
            e.Graphics.DrawString(ZheKou.ToString("#0.00"), tempFont, rightTitleBrush, LeftPonit.Right - 10 - TitleSize.Width, top + (topSpan - TitleSize.Height) / 2);

            // Both ▼ markers are offset by an eighth of the discount value's width; the second
            // sits near the control's right margin.
            tempLeft = LeftPonit.Right - 10 - TitleSize.Width / 8;
            float templeft2= this.Width - leftSpan - left - TitleSize.Width/8;

            tempFont = new Font("微软雅黑", 8);
            TitleSize = e.Graphics.MeasureString("▼", tempFont);
            e.Graphics.DrawString("▼", tempFont, leftTitleBrush, tempLeft, top + (topSpan - TitleSize.Height) / 2);
            e.Graphics.DrawString("▼", tempFont, leftTitleBrush, templeft2, top + (topSpan - TitleSize.Height) / 2);

            //填充左侧背景色
            e.Graphics.FillRectangle(new SolidBrush(Color.FromArgb(53,50,49)), 0, 0, left, this.Height);

            //绘制收钱VIEW
            linenPen.DashStyle = DashStyle.Solid;
            // Two frames: the cash row at top + topSpan + leftSpan and the change/remaining row
            // left + topSpan lower. With the defaults they start at y = 124 and y = 174, each 42
            // high.
            DrawCommon.DrawRectangleLine(e.Graphics, linenPen, left + leftSpan, top + topSpan + leftSpan, this.Width - left - 2* leftSpan, topSpan,4);


            DrawCommon.DrawRectangleLine(e.Graphics, linenPen, left + leftSpan,
                top + 2 * topSpan + leftSpan + left, this.Width - left - 2 * leftSpan, topSpan, 4);

            #region 第二行
            tempFont = new Font("微软雅黑", fontSize + 2);
            // These rows are vertically centred with the height last measured, which is the
            // 8-point ▼ glyph, not the current font.
            e.Graphics.DrawString("收钱",tempFont,rightTitleBrush, left + 2 * leftSpan,top + topSpan + leftSpan + (topSpan - TitleSize.Height) / 2);
            e.Graphics.DrawString("找零 " + ZhaoLing.ToString("#0.00"), tempFont, rightTitleBrush, left + 2 * leftSpan, top + 2 * topSpan + leftSpan + left + (topSpan - TitleSize.Height) / 2);
            TitleSize = e.Graphics.MeasureString("还剩 " + ShengYu.ToString("#0.00"), tempFont);
            // The remaining amount is right-aligned to 2 * leftSpan from the right edge.
            e.Graphics.DrawString("还剩 " + ShengYu.ToString("#0.00"), tempFont, new SolidBrush(Color.FromArgb(255, 102, 0)), this.Width - 2 * leftSpan - TitleSize.Width, top + 2 * topSpan + leftSpan + left + (topSpan - TitleSize.Height) / 2);

            #endregion


            // This frame matches the keyword box. It ends 2 * left before btnSelect, so it follows
            // wherever Load placed the button.
            DrawCommon.DrawRectangleLine(e.Graphics, linenPen, left + leftSpan, this.Height - leftSpan - txtSelectHeight, btnSelect.Left - 2 * left - leftSpan, txtSelectHeight, 4);
           


            // The header is split into three equal columns. At width 292 each column is (292 - 8)
            // / 3 = 94 px.
            int tempTotal = (this.Width - left) / 3;

            #region 顶部数据
            tempFont = new Font("微软雅黑",fontSize);
            TitleSize = e.Graphics.MeasureString("应收", tempFont);
            int drawTop = 15;
            // All three labels are centred using the measured width of one label.
            e.Graphics.DrawString("优惠", tempFont, Brushes.White, left + (tempTotal - TitleSize.Width) / 2, drawTop);
            e.Graphics.DrawString("应收", tempFont, Brushes.White, left + tempTotal + (tempTotal - TitleSize.Width) / 2, drawTop);
            e.Graphics.DrawString("实收", tempFont, Brushes.White, left + 2 * tempTotal + (tempTotal - TitleSize.Width) / 2, drawTop);

            tempFont = new Font("微软雅黑", fontSize + 2);
            // Values go below the labels: drawTop = 15 + label height + 5.
            drawTop = drawTop + (int)TitleSize.Height + 5;
            TitleSize = e.Graphics.MeasureString(YouHui.ToString("#0.00"), tempFont);
            e.Graphics.DrawString(YouHui.ToString("#0.00"), tempFont, Brushes.White, left + (tempTotal - TitleSize.Width) / 2, drawTop);
            TitleSize = e.Graphics.MeasureString(YingShou.ToString("#0.00"), tempFont);
            e.Graphics.DrawString(YingShou.ToString("#0.00"), tempFont, Brushes.White, left + tempTotal + (tempTotal - TitleSize.Width) / 2, drawTop);
            TitleSize = e.Graphics.MeasureString(ShiShou.ToString("#0.00"), tempFont);
            e.Graphics.DrawString(ShiShou.ToString("#0.00"), tempFont, Brushes.White, left + 2 * tempTotal + (tempTotal - TitleSize.Width) / 2, drawTop);
            #endregion

            tempFont.Dispose();
            linenPen.Dispose();
            leftTitleBrush.Dispose();
            rightTitleBrush.Dispose();

        }

        /// <summary>
        /// Places the child controls for the current size. This runs only on Load, so later
        /// horizontal resizing does not move them.
        /// </summary>
        private void JieSuanControl_Load(object sender, EventArgs e)
        {
          
            //==-----当改变控制的尺寸的时候需要改变
            btnSelect.Left = this.Width - leftSpan - btnSelect.Width;
            btnSelect.Top = this.Height - leftSpan  - btnSelect.Height;

            // At height 292, btnSelect.Top = 292 - 12 - 40 = 240 and the keyword box top = 292 -
            // 12 - 36 + (36 - 22) / 2 = 251.
            txtKeyBoard.Top = this.Height - leftSpan - txtSelectHeight + (txtSelectHeight - txtKeyBoard.Height)/2;
            txtKeyBoard.Left = left + leftSpan+2;
            // The width stops short of the button. With btnSelect.Left = 240, this gives 240 - 16
            // - 12 - 4 = 208.
            txtKeyBoard.Width = btnSelect.Left - 2 * left - leftSpan-4;


            txtShouQian.Left = this.Width - 2 * leftSpan - txtShouQian.Width-4;
            // This centres the cash box inside the first frame: 124 + (42 - 22) / 2 = 134 with the
            // defaults.
            txtShouQian.Top = top + leftSpan + topSpan + (topSpan - txtShouQian.Height) / 2;
            // Setting the text fires txtShouQian_TextChanged, which recomputes ShouDao and
            // ZhaoLing from it.
            txtShouQian.Text = ShouDao.ToString("#0.00");

            txtKeyBoard.SelectionStart = 0;
            txtKeyBoard.Focus();
            

        }

        private void btnSelect_Click(object sender, EventArgs e)
        {
            // Calls the control's own OnClick so that Click subscribers of the whole control are
            // also notified.
            base.OnClick(e);
            Console.WriteLine(DateTime.Now.ToString() + "1");
            if (!object.Equals(null, onShowKeyBoardProgress))
                onShowKeyBoardProgress();
        }
        /// <summary>
        /// Applies one keypad key to the keyword box. "确认" clears it, "删" acts as backspace and any
        /// other key is inserted. Each change fires TextChanged and so raises
        /// onLoadDishByKeyBoardProgress.
        /// </summary>
        public void SetKeyText(string keyword)
        {
            bool isKeyReplace = false;
            if (keyword == "确认")
            {
                txtKeyBoard.Text = "";
                txtKeyBoard.SelectionStart = 0;
                txtKeyBoard.Focus();
            }
            else
            {
                // An empty box counts as fully selected, since "" equals "". The first key
                // therefore replaces the text.
                if (txtKeyBoard.SelectedText.Equals(txtKeyBoard.Text))
                {

                    if (keyword == "删")
                    {

                        txtKeyBoard.Text = "";
                    }
                    else
                    {
                        txtKeyBoard.Text = keyword;
                        txtKeyBoard.SelectionStart = txtKeyBoard.TextLength;
                    }
                }
                else
                {

                    // Otherwise the key is inserted at the caret, which moves one place: "ab" with
                    // the caret at 1 and key "c" gives "acb" with the caret at 2.
                    int index = txtKeyBoard.SelectionStart;
                    if (keyword == "删")
                    {
                        if (index > 0)
                        {
                            // Backspace removes the character before the caret; at position 0
                            // nothing changes.
                            txtKeyBoard.Text = txtKeyBoard.Text.Remove(index - 1, 1);
                            txtKeyBoard.SelectionStart = index - 1;
                        }


                    }
                    else
                    {
                        txtKeyBoard.Text = isKeyReplace ?
                            keyword : txtKeyBoard.Text.Insert(index, keyword);

                        txtKeyBoard.SelectionStart = index + 1;
                    }

                }
                txtKeyBoard.Focus();
            }
           
        }

        /// <summary>
        /// Raises the keyword event with the full current text, including "" after a clear.
        /// </summary>
        private void txtKeyBoard_TextChanged(object sender, EventArgs e)
        {
            if (!object.Equals(null, onLoadDishByKeyBoardProgress))
                onLoadDishByKeyBoardProgress(txtKeyBoard.Text);
        }

        private void txtKeyBoard_KeyUp(object sender, KeyEventArgs e)
        {
            // KeyValue 13 is Enter. Clearing the text raises the keyword event once more with "".
            if (e.KeyValue == 13)
            {
                txtKeyBoard.Text = "";
                txtKeyBoard.Focus();
            }
        }

        /// <summary>
        /// Selects the preset amount and arms IsPayFrist so that the next keypad key overwrites it.
        /// </summary>
        public void SetDefalutShouKuan(string text)
        {
            txtShouQian.Text = text;
            txtShouQian.SelectAll();
            IsPayFrist = true;

        }
        /// <summary>
        /// Applies one keypad key to the cash box. "删除" deletes, and "20", "50" and "100" replace
        /// the whole amount. When isTuiCaiState is true, the text keeps a leading "-".
        /// </summary>
        public void SetShouKuan(string keyword)
        {
            if (IsPayFrist)
            {
                txtShouQian.Text = keyword == "删除" ? "" : isTuiCaiState ? "-" + keyword : keyword;
                txtShouQian.SelectionStart = txtShouQian.Text.Length;

                IsPayFrist = false;

            }
            else
            {
                // Edits work on the digits without the minus sign. The caret index drops by one to
                // skip the "-": "-12" with the caret at 3 and key "5" gives index 2, then "125",
                // then "-125" with the caret at 4.
                string tempText = txtShouQian.Text.Replace("-", "");
                if (txtShouQian.SelectedText.Equals(txtShouQian.Text)
                    || keyword == "20" || keyword == "50" || keyword == "100")
                {
                    if (keyword == "删除")
                        txtShouQian.Text = "";
                    else
                    {
                        txtShouQian.Text = isTuiCaiState ? "-" + keyword : keyword;
                        txtShouQian.SelectionStart = txtShouQian.TextLength;
                    }
                }
                else
                {
                    int index = txtShouQian.SelectionStart;
                    if (isTuiCaiState) index--;
                    if (keyword == "删除")
                    {
                        if (index > 0)
                        {
                            // Deleting the last digit in the refund state leaves "" rather than a
                            // bare "-". For example, "-12" with the caret at 3 gives "-1" with the
                            // caret at 2, and "-5" gives "".
                            txtShouQian.Text = isTuiCaiState ? string.IsNullOrWhiteSpace(tempText.Remove(index - 1, 1)) ? "" : "-" + tempText.Remove(index - 1, 1) : tempText.Remove(index - 1, 1);
                            txtShouQian.SelectionStart = isTuiCaiState ? index : index - 1;
                        }
                    }
                    else
                    {
                        txtShouQian.Text = isTuiCaiState ? "-" + tempText.Insert(index, keyword) : tempText.Insert(index, keyword);
                        txtShouQian.SelectionStart =isTuiCaiState?index+2: index + 1;
                    }
                }
            }
            if (txtShouQian.Text == "")
            {
                txtShouQian.SelectionStart = 0;
            }

            // Quick amounts stay fully selected, so the next key matches the SelectedText == Text
            // test and replaces them.
            if (keyword == "20" || keyword == "50" || keyword == "100")
                txtShouQian.SelectAll();
            txtShouQian.Select();

            txtShouQian.Focus();
            
        }

       

      


        private void JieSuanControl_MouseClick(object sender, MouseEventArgs e)
        {
            // LeftPonit is tested first, so a point in both areas counts as discount. A click
            // outside both raises nothing.
            if (LeftPonit.Contains(e.Location))
            {
                if (!object.Equals(null, onOrderZheKouProgress))
                {

                    this.onOrderZheKouProgress(1, this.ZheKou);
                }
              
            }
            else if (RightPonit.Contains(e.Location))
            {
                if (!object.Equals(null, onOrderZheKouProgress))
                {

                    this.onOrderZheKouProgress(2, this.YouMian);
                }
            }
            
        }

        /// <summary>
        /// Turns the cash text into ShouDao and ZhaoLing. With YingShou &lt;= 0 outside the
        /// isTuiCaiState state, both are zeroed and no repaint is requested.
        /// </summary>
        private void txtShouQian_TextChanged(object sender, EventArgs e)
        {
            if (!isTuiCaiState&&this.YingShou <= 0)
            {
                ShouDao = 0.0m;
                ZhaoLing = 0.0m;
            }
            
            else
            {
                decimal temp = 0.0m;
                if (decimal.TryParse(txtShouQian.Text, out temp))
                {
                    ShouDao = temp;
                    // Change compares absolute values: ShiShou 87.50 and text "100" give ZhaoLing
                    // 12.50. A shortfall is clamped to 0 except in the refund state, where "-50"
                    // against -80 keeps -30.
                    ZhaoLing = Math.Abs(temp)-Math.Abs(this.ShiShou);
                    if (ZhaoLing < 0)
                    {
                        ZhaoLing = isTuiCaiState ? ZhaoLing : 0.0m;
                    }
                }
                else
                    ZhaoLing = 0.0m;

                this.Invalidate();
            }

        }

        /// <summary>
        /// Keeps the keyword box and button anchored to the bottom edge and resets their fixed
        /// sizes. Horizontal positions and the cash box position are set only in Load.
        /// </summary>
        private void JieSuanControl_SizeChanged(object sender, EventArgs e)
        {
            txtKeyBoard.Top = this.Height - leftSpan - txtSelectHeight + (txtSelectHeight - txtKeyBoard.Height) / 2;

            btnSelect.Top = this.Height - leftSpan - btnSelect.Height;
            btnSelect.Width = 40;
            btnSelect.Height = 40;

            txtShouQian.Width = 120;
            txtShouQian.Height = 22;
        }
    }
}

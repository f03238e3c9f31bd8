/*
 * Implements an on-screen keyboard whose buttons all route their clicks to Btn_Clicked. The case
 * key flips the shared IsUpper flag and repaints every button, and any other key is turned into
 * text and raised through onGetKeyBoardProgress. On Load the buttons are positioned and sized in
 * rows by walking Controls in reverse, so every child must be a KeyBoardButton.
 */
using System;
using System.Windows.Forms;

namespace AlsaTec.ShouYin.userControl
{
    public partial class KeyBoardControl : UserControl
    {
        public KeyBoardControl()
        {
            InitializeComponent();

            // Defaults to true, so unless a caller sets it false before Load, the case key is
            // relabelled 关闭 and case switching is unavailable.
            IsDisplayClose = true;
        }
        #region 回调函数
        /// <summary>
        /// Receives the produced text: a single space for 空格 and the cased key name for every other
        /// non-toggle key, including 删, 确认 and 关闭.
        /// </summary>
        public delegate void GetKeyBoardProgress(string keyword);
        public event GetKeyBoardProgress onGetKeyBoardProgress;
        #endregion

        /// <summary>
        /// 大小写状态
        /// </summary>
        private bool IsUpper = true;

        /// <summary>
        /// Btns的点击方法
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_Clicked(object sender, EventArgs e)
        {
            // The cast must succeed; only KeyBoardButton instances subscribe this handler.
            customerControl.KeyBoardButton btn = sender as customerControl.KeyBoardButton;

            //点击的是大小写切换按钮
            if (btn.KeyName=="大写")
            {
                // The toggle key's label records the current state, so the next click takes the
                // other branch.
                btn.KeyName = "小写";
                //改变按钮的大小写状态
                IsUpper = false;
                //刷新键盘上字母的大小写
                RefreshKeyBoard(false);
            }
            else if (btn.KeyName == "小写")
            {
                btn.KeyName = "大写";
                //改变按钮的大小写状态
                IsUpper = true;
                //刷新键盘上字母的大小写
                RefreshKeyBoard(true);
            }
            else
            {
                //获取当前点击的按钮内容
                var keyWord = btn.KeyName == "空格" ? " " : (IsUpper ? btn.KeyName.ToUpper() : btn.KeyName.ToLower());//返回正确的大小写

                //调用回调
                if (!Equals(null, onGetKeyBoardProgress))
                {
                    // Case is applied only here, at emission; KeyName keeps its designer text, and
                    // non-letters such as "." or 删 pass through unchanged.
                    onGetKeyBoardProgress(keyWord);
                }
            }
        }

        /// <summary>
        /// 刷新按键大小写
        /// </summary>
        /// <param name="isUpper"></param>
        private void RefreshKeyBoard(bool isUpper)
        {
            foreach (var item in Controls)
            {
                // Throws InvalidCastException if any non-KeyBoardButton child is ever added.
                var btn = (customerControl.KeyBoardButton)item;

                btn.IsUpper = isUpper;

                btn.Invalidate();
            }

            // Invalidate only queues repaints; Refresh redraws immediately.
            this.Refresh();
        }

        private void KeyBoardControl_Load(object sender, EventArgs e)
        {
            if (this.IsDisplayClose) keyBoardType.KeyName = "关闭";//如果需要关闭按钮，则存在按钮

            //--上下间隔
            int spaceTopBottom = 0;
            //--左右间隔
            int spaceLeftRight = 6;
            //--行之间的间隔
            int spaceRow = 4;
            //--计算按钮的宽
            int width = (this.Width - 2 * spaceTopBottom - 13 * spaceLeftRight) / 13;
            //--计算按钮的高
            int height = (this.Height - 5 * spaceRow) / 4;

            //计算按键的起始坐标
            int y = spaceRow, x = spaceTopBottom;


            // Designer added Q last, so reverse order yields Q…P,1,2,3, then A…L,4,5,6, then
            // Z…M,-,7,8,9, then the bottom row, left to right. At 750x200, width = 672/13 = 51,
            // height = 180/4 = 45.
            for (int i = this.Controls.Count - 1; i >= 0; i--)
            {
                //获取此对象
                var btn = (customerControl.KeyBoardButton)(this.Controls[i]);
                //按键的起始坐标x
                this.Controls[i].Left = x;
                //按键的起始坐标y
                this.Controls[i].Top = y;
                //计算按键的宽
                this.Controls[i].Width = width;

                #region 第2-4行特殊按键的大小
                //A、L
                if (btn.KeyName.ToUpper() == "A" || btn.KeyName.ToUpper() == "L")
                {
                    // At width 51: 51 + 58/2 = 80.
                    this.Controls[i].Width = width + (width + 2 * spaceLeftRight - 5) / 2;
                }
                //Z、M
                if (btn.KeyName.ToUpper() == "Z" || btn.KeyName.ToUpper() == "M")
                {
                    // At width 51: 51 + 115/2 = 108.
                    this.Controls[i].Width = width + (2 * width + 3 * spaceLeftRight - 5) / 2;
                }

                //大小写
                if ((btn.KeyName.ToUpper() == "大写") || btn.KeyName.ToUpper() == "小写" || btn.KeyName.ToUpper() == "关闭")
                {
                    this.Controls[i].Width = 3 * width + 2 * spaceLeftRight;
                }

                //确认
                if (btn.KeyName.ToUpper() == "确认")
                {
                    this.Controls[i].Width = 2 * width + 6 * spaceLeftRight;
                }

                //空格
                if (btn.KeyName.ToUpper() == "空格")
                {
                    // Reduces to 5*width - spaceLeftRight, e.g. 255 - 6 = 249.
                    this.Controls[i].Width = 10 * width + 9 * spaceLeftRight - 5 * width - 10 * spaceLeftRight;
                }
                #endregion

                //按键的高
                this.Controls[i].Height = height;

                //计算下一个按键的X坐标
                if (btn.KeyName.ToUpper() == "P" || btn.KeyName.ToUpper() == "L" || btn.KeyName.ToUpper() == "-" || btn.KeyName.ToUpper() == "确认")
                    x = x + this.Controls[i].Width + 2 * spaceLeftRight;
                else
                    x = x + this.Controls[i].Width + spaceLeftRight;

                // Rows end on 3, 6 and 9; the bottom row needs no wrap because it is last.
                if (btn.KeyName.ToUpper() == "3" || btn.KeyName.ToUpper() == "6" || btn.KeyName.ToUpper() == "9")
                {
                    //开始计算下一行
                    x = spaceTopBottom;
                    // With height 45 and spacing 4, rows start at y = 4, 53, 102, 151.
                    y = y + height + spaceRow;
                }
            }
        }
    }
}

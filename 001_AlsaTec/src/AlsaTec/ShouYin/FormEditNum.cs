/*
 * A numeric entry dialog: the caller passes a starting value, a title and an EditType, and the
 * user edits the number with the on-screen keypad or the textbox. OK checks the value against
 * rules that depend on the EditType; for EditType.优免 it may also require a FormZheKouRight dialog
 * to return OK. The accepted value comes back through ResultNum with DialogResult.OK. The keypad
 * control's events are wired in Load and passed to SetText, which tracks whether the first key has
 * been pressed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using AlsaTec.ShouYin.userControl;

namespace AlsaTec.ShouYin
{
    public partial class FormEditNum : Form
    {
        /// <summary>
        /// Holds the starting value on entry and the accepted value on exit. It is also the upper
        /// limit for EditType.赠送 and EditType.退菜.
        /// </summary>
        public Decimal ResultNum { set; get; }

        private EditType editType;

        /// <summary>
        /// Upper limit for EditType.优免. The caller must set it before showing the form, because the
        /// default of 0 makes OK reject every positive amount.
        /// </summary>
        public Decimal TotalMoney { get; set; }
        public FormEditNum()
        {
            InitializeComponent();
        }
        public FormEditNum(decimal num, String title, String option, EditType type = EditType.数量, string orderInfoID = "")
        {
            InitializeComponent();
            this.ResultNum = num;
            // Formats to two decimals and drops a ".00" ending, so 3 shows as "3" and 2.5 shows as
            // "2.50".
            this.txtNum.Text = num.ToString("#0.00").Replace(".00", "");
            this.lableTitle.Text = title;
            this.labelOption.Text = option;
            this.editType = type;
            if (type == EditType.优免)
            {
                this.btnYouMian.Visible = true;
            }
            else
            {
                this.btnYouMian.Visible = false;
                // The 优免 button is hidden here, so Cancel and OK move left to fill its place.
                this.btnCansel.Left = 125;
                this.btnOK.Left = 250;
            }
            this.orderID = orderInfoID;
        }

        /// <summary>
        /// Set while no keypad key has been pressed yet. The first key then replaces the whole text
        /// instead of inserting into it.
        /// </summary>
        private bool IsFirst = true;
        private String orderID = "";
        private void SetText(String keyword)
        {
            if (IsFirst)
            {
                txtNum.Text = keyword == "←" ? "" : keyword;
                txtNum.SelectionStart = txtNum.Text.Length;
                IsFirst = false;
            }
            else
            {
                // An empty textbox also matches here, because "" equals "", so the key replaces
                // the text.
                if (txtNum.SelectedText.Equals(txtNum.Text)) //表示处于最初状态
                {
                    if (keyword == "←")
                        txtNum.Text = "";
                    else
                    {
                        txtNum.Text = keyword;
                        txtNum.SelectionStart = txtNum.TextLength;
                    }
                }
                else
                {
                    int index = txtNum.SelectionStart;
                    if (keyword == "←")
                    {
                        // Backspace with the caret at position 0 does nothing.
                        if (index > 0)
                        {
                            txtNum.Text = txtNum.Text.Remove(index - 1, 1);
                            txtNum.SelectionStart = index - 1;
                        }
                    }
                    else
                    {
                        // Inserts at the caret and moves the caret one place right. Assigning Text
                        // drops the selection, so SelectionStart must be restored.
                        txtNum.Text = txtNum.Text.Insert(index, keyword);
                        txtNum.SelectionStart = index + 1;
                    }
                }
            }
            txtNum.Focus();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            decimal num = 0;
            // The checks run in order and the first failure wins. Each failure keeps the dialog
            // open and returns focus to the textbox.
            if (string.IsNullOrWhiteSpace(txtNum.Text) || !decimal.TryParse(txtNum.Text, out num))
            {
                MessageBox.Show("请输入正确的数字", "提示", MessageBoxButtons.OK);
                txtNum.Focus();
            }
            else if (num == 0)
            {
                MessageBox.Show("输入的数字不能为0", "提示", MessageBoxButtons.OK);
                txtNum.Focus();
            }
            else if (editType == EditType.赠送 && num > this.ResultNum)
            {
                MessageBox.Show("赠送数量不能超过已点数量", "提示", MessageBoxButtons.OK);
                txtNum.Focus();
            }
            else if (editType == EditType.退菜 && num > this.ResultNum)
            {
                MessageBox.Show("退菜数量不能超过已点数量", "提示", MessageBoxButtons.OK);
                txtNum.Focus();
            }
            else if (editType == EditType.比例值 && num > 100)
            {
                MessageBox.Show("单品折扣不能大于100，请正确输入要设置的单品折扣值", "提示", MessageBoxButtons.OK);
                txtNum.Focus();
            }
            else if (editType == EditType.优免 && num > TotalMoney)
            {
                MessageBox.Show("优免金额不能大于剩余金额！");
                txtNum.Focus();
            }
            else
            {
                if (editType == EditType.优免)
                {
                    // The amount needs approval if it exceeds the user's YouMian limit or
                    // YouMianBiLi percent of the order total. Example: YouMianBiLi 10 and a total
                    // of 200 give a limit of 20, so an amount of 30 opens FormZheKouRight.
                    Dictionary<string, object> dicUser = Common.getCurrentUser();
                    Dictionary<string, object> dicOrderInfo = QianTai.getOrderInfo(orderID);
                    bool isSettingYouMian = Convert.ToDecimal(dicUser["YouMian"]) < num;
                    decimal orderInfoNeedPayMoney = Convert.ToDecimal(dicOrderInfo["OrderShiJiMoney"]) + Convert.ToDecimal(dicOrderInfo["OrderYouMianMoney"]);
                    bool isSettingBiliYouMian = (Common.parseFormattedFloatNum((decimal)(Convert.ToDecimal(dicUser["YouMianBiLi"]) * orderInfoNeedPayMoney / new decimal(100))) < num);
                    if (isSettingYouMian || isSettingBiliYouMian)
                    {
                        FormZheKouRight fm = new FormZheKouRight("优免", "", Common.decimalFormatter(num), orderInfoNeedPayMoney);
                        fm.ShowDialog(this);
                        if (fm.DialogResult != System.Windows.Forms.DialogResult.OK)
                        {
                            // If approval is not granted, the method returns and the dialog stays
                            // open with the value unchanged.
                            return;
                        }
                    }
                }
                // A negative entry passes every upper-bound check and is stored here as its
                // absolute value.
                ResultNum = Math.Abs(num);
                DialogResult = DialogResult.OK;
                Close();
            }

        }

        /// <summary>
        /// Draws an outer grey frame, a light fill inset by 5 pixels, a framed panel around
        /// labelOption and txtNum with a divider between them, and a horizontal rule at y = 60.
        /// </summary>
        private void FormEditNum_Paint(object sender, PaintEventArgs e)
        {
            int interval = 5;
            Pen strokePen = new Pen(Color.FromArgb(136,136,136), 5);
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(136,136,136), 0, 0, this.Width+1, this.Height+1, 8);
            //绘制填充的矩形
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(244, 245, 249), interval, interval, this.Width - 2 * interval, this.Height - 2 * interval, 8);
            strokePen = new Pen(Color.FromArgb(200, 201, 202), 1);

            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(232, 234, 239),
                labelOption.Left - interval, txtNum.Top - interval, labelOption.Width + txtNum.Width + 3 * interval, txtNum.Height + 2 * interval, 4);
            DrawCommon.DrawRectangleLine(e.Graphics, strokePen,
                labelOption.Left - interval, txtNum.Top - interval, labelOption.Width + txtNum.Width + 3 * interval, txtNum.Height + 2 * interval, 4);

            e.Graphics.DrawLine(strokePen, labelOption.Left + labelOption.Width + 1, txtNum.Top - interval, labelOption.Left + labelOption.Width + 1, txtNum.Top + txtNum.Height + interval-1);

            strokePen.Color = Color.FromArgb(218, 219, 219);
            e.Graphics.DrawLine(strokePen, interval+1, 60, this.Width - interval-1, 60);

            strokePen.Dispose();
        }

        private void FormEditNum_Load(object sender, EventArgs e)
        {
            // Places the textbox 5 pixels to the right of the label, whose width depends on the
            // option text set in the constructor.
            this.txtNum.Left = labelOption.Left + labelOption.Width + 5;
            txtNum.SelectionStart = txtNum.Text.Length;
            this.txtNum.Focus();
            IsFirst = true;
            // The handler is attached on Load, so keypad presses before the form loads are not
            // seen.
            editNumControl1.onGetNumKeyBoardProgress += new EditNumControl.GetNumKeyBoardProgress(NumKeyBoardProgress);
        }

        /// <summary>
        /// 数字键盘点击处理
        /// </summary>
        /// <param name="keyword">点击的按键</param>
        void NumKeyBoardProgress(string keyword)
        {
            // The keypad event may arrive on another thread. Invoke re-runs this method on the UI
            // thread before the textbox is touched.
            if (this.InvokeRequired)
            {
                this.Invoke(new EditNumControl.GetNumKeyBoardProgress(NumKeyBoardProgress), new object[] { keyword });
                return;
            }
            if (!String.IsNullOrWhiteSpace(keyword)) SetText(keyword);
        }

        /// <summary>
        /// Returns OK with ResultNum set to 0. The OK button rejects 0, so a 0 result can only come
        /// from this button.
        /// </summary>
        private void btnYouMian_Click(object sender, EventArgs e)
        {
            ResultNum = 0;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}

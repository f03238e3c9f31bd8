/*
 * Shows a borderless dialog where the user sets a default number and an auto-increment maximum by
 * typing on an on-screen numeric keypad, then stores the choice in local settings. On Load the
 * stored values fill the two text boxes and the toggle button, and the keypad event is subscribed.
 * Each keypad press goes through NumKeyBoardProgress, SetText and setTextKey into whichever box
 * was last clicked, tracked by IsZhuotai. The OK handler validates only when auto-increment is on,
 * writes five settings, sets taiKaHao and closes with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace AlsaTec.ShouYin
{
    /// <summary>
    /// 修改卓台号
    /// </summary>
    public partial class FormZhuoTai : Form
    {
        /// <summary>
        /// Result read by the caller after OK: the validated default number when auto-increment is
        /// on, otherwise 0.
        /// </summary>
        public int taiKaHao { get; set; }

        /// <summary>
        /// While true, the next keypad press replaces the box's whole text instead of inserting at
        /// the caret; Load sets it back to true after filling the boxes.
        /// </summary>
        private bool IsFirst = true;
        /// <summary>
        /// Chooses the keypad's target: true for txtZhuoTaiHao, false for txtMaxtaikahao; it
        /// changes only when a box is clicked.
        /// </summary>
        private bool IsZhuotai = true;//卓台
        /// <summary>
        /// Toggled by the auto-increment button and decides whether btnOK_Click validates and saves
        /// the entered numbers or saves zeros and blanks.
        /// </summary>
        private bool IsTaiKaHaoAutoIncreament = false;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FormZhuoTai()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 设置当前光标出现的数字
        /// </summary>
        /// <param name="keyword"></param>
        private void SetText(string keyword)
        {
            if (IsZhuotai)
                setTextKey(txtZhuoTaiHao, keyword);
            else
                setTextKey(txtMaxtaikahao, keyword);
        }

        private void setTextKey(TextBox text, string keyword)
        {
            // On the first press the loaded value is discarded, so typing 7 over a stored 12 gives
            // 7, not 127; a first backspace empties the box.
            if (IsFirst)
            {
                text.Text = keyword == "←" ? "" : keyword;
                text.SelectionStart = text.Text.Length;
                IsFirst = false;
            }
            else
            {
                // Caret position captured before Text is reassigned, because setting Text moves
                // the caret.
                int index = text.SelectionStart;
                if (keyword == "←")
                {
                    // When the whole text is selected, backspace clears it rather than deleting a
                    // single character.
                    if (text.SelectionLength == text.Text.Length)
                    {
                        text.Text = "";
                        text.SelectionStart = 0;
                    }
                    else if (index > 0)
                    {
                        // Deletes the character left of the caret: "152" with the caret at 2
                        // becomes "12" with the caret at 1. At index 0 nothing happens.
                        text.Text = text.Text.Remove(index - 1, 1);
                        text.SelectionStart = index - 1;
                    }
                }
                else
                {
                    // A fully selected text is replaced by the key; otherwise the key is inserted
                    // at the caret, so "12" with the caret at 1 plus "5" gives "152" with the
                    // caret at 2.
                    if (text.SelectionLength == text.Text.Length)
                    {
                        text.Text = keyword;
                        text.SelectionStart = text.Text.Length;
                    }
                    else
                    {
                        text.Text = text.Text.Insert(index, keyword);
                        text.SelectionStart = index + 1;
                    }
                }
            }
            // Returns focus to the box so the caret stays visible after a keypad click.
            text.Select();
            text.Focus();
        }

        /// <summary>
        /// 关闭窗口
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, EventArgs e)
        {

            // Also wired to the cancel button, so both leave without writing any setting.
            DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// 确认修改
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            int i = 0;
            if (IsTaiKaHaoAutoIncreament)
            {
                // A blank maximum is allowed; a non-blank one must parse as an integer of at least
                // 1.
                if (!string.IsNullOrWhiteSpace(txtMaxtaikahao.Text) && (!int.TryParse(txtMaxtaikahao.Text, out i) || i < 1))
                {
                    MessageBox.Show("最大台卡号必须是正整数", "提示--示例餐饮", MessageBoxButtons.OK);
                    txtMaxtaikahao.Focus();
                    return;
                }
                // This parse overwrites i, so from here on i holds the default number, which the
                // next check compares against.
                if (string.IsNullOrWhiteSpace(txtZhuoTaiHao.Text) || !int.TryParse(txtZhuoTaiHao.Text, out i) || i < 1)
                {
                    MessageBox.Show("卓台号必须是正整数", "提示--示例餐饮", MessageBoxButtons.OK);
                    txtZhuoTaiHao.Focus();
                    return;
                }
                // Rejects a maximum below the default: default 5 with maximum 3 fails, while equal
                // values pass.
                if (!string.IsNullOrWhiteSpace(txtMaxtaikahao.Text) && int.Parse(txtMaxtaikahao.Text) < i)
                {
                    MessageBox.Show("最大台卡号应大于默认台卡号", "提示--示例餐饮", MessageBoxButtons.OK);
                    txtMaxtaikahao.Focus();
                    return;
                }
                taiKaHao = Math.Abs(i);
            }
            else//从默认开始
            {
                // With auto-increment off, the result is 0 and the settings below store "0" as the
                // default and a blank maximum.
                taiKaHao = 0;
            }
            // All five settings are written only after validation has passed; the current number
            // starts at the chosen default and is stamped with the current time.
            JavaScriptInterop.Instance.setLocalSettings("defaulttaikahao", IsTaiKaHaoAutoIncreament ? txtZhuoTaiHao.Text : "0");
            JavaScriptInterop.Instance.setLocalSettings("maxtaikahao", IsTaiKaHaoAutoIncreament ? txtMaxtaikahao.Text : "");
            JavaScriptInterop.Instance.setLocalSettings("taikahaoautoincreament", IsTaiKaHaoAutoIncreament ? "1" : "0");
            JavaScriptInterop.Instance.setLocalSettings("curtaikahao", taiKaHao.ToString());
            JavaScriptInterop.Instance.setLocalSettings("curtaikatime", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));

            DialogResult = DialogResult.OK;
            this.Close();
            
        }

        /// <summary>
        /// 绘制对话框样式
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormEditNum_Paint(object sender, PaintEventArgs e)
        {
            // Width of the outer frame; the light inner background is inset by this on every side,
            // and the form's TransparencyKey matches its BackColor, so the area outside the
            // rounded rectangle shows through.
            int offset = 5;//dialog边框宽度
            Pen pg = new Pen(Color.FromArgb(136, 136, 136), 5);
            //外层边框
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(136, 136, 136), 0, 0, this.Width + 1, this.Height + 1, 8);
            //内层背景
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(244, 245, 249), offset, offset, this.Width - 2 * offset, this.Height - 2 * offset, 8);

            pg = new Pen(Color.FromArgb(200, 201, 202), 1);
            // Draws a filled, outlined panel around each label and box row, starting 5 px left of
            // the label and extending 5 px around the box, with a vertical divider just right of
            // the label; labelOption.Left is used for both rows because label1 has the same x.
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(232, 234, 239), labelOption.Left - offset, txtZhuoTaiHao.Top - offset, labelOption.Width + txtZhuoTaiHao.Width + 3 * offset, txtZhuoTaiHao.Height + 2 * offset, 4);
            DrawCommon.DrawRectangleLine(e.Graphics, pg, labelOption.Left - offset, txtZhuoTaiHao.Top - offset, labelOption.Width + txtZhuoTaiHao.Width + 3 * offset, txtZhuoTaiHao.Height + 2 * offset, 4);
            e.Graphics.DrawLine(pg, labelOption.Left + labelOption.Width + 1, txtZhuoTaiHao.Top - offset, labelOption.Left + labelOption.Width + 1, txtZhuoTaiHao.Top + txtZhuoTaiHao.Height + offset - 1);


            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(232, 234, 239), labelOption.Left - offset, txtMaxtaikahao.Top - offset, labelOption.Width + txtMaxtaikahao.Width + 3 * offset, txtMaxtaikahao.Height + 2 * offset, 4);
            DrawCommon.DrawRectangleLine(e.Graphics, pg, labelOption.Left - offset, txtMaxtaikahao.Top - offset, labelOption.Width + txtMaxtaikahao.Width + 3 * offset, txtMaxtaikahao.Height + 2 * offset, 4);
            e.Graphics.DrawLine(pg, labelOption.Left + labelOption.Width + 1, txtMaxtaikahao.Top - offset, labelOption.Left + labelOption.Width + 1, txtMaxtaikahao.Top + txtMaxtaikahao.Height + offset - 1);


            pg.Color = Color.FromArgb(218, 219, 219);
            // Separator under the title, drawn inside the frame.
            e.Graphics.DrawLine(pg, offset + 1, 60, this.Width - offset - 1, 60);
            pg.Dispose();
        }

        /// <summary>
        /// 窗口加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormEditNum_Load(object sender, EventArgs e)
        {
            //设置键盘输入响应事件
            editNumControl1.onGetNumKeyBoardProgress += new userControl.EditNumControl.GetNumKeyBoardProgress(NumKeyBoardProgress);
            // The current number is preferred; if it is blank or "-1", the stored default is shown
            // instead.
            txtZhuoTaiHao.Text =  JavaScriptInterop.Instance.getLocalSettings("curtaikahao", "");
            if (string.IsNullOrWhiteSpace(txtZhuoTaiHao.Text) || txtZhuoTaiHao.Text == "-1")
                txtZhuoTaiHao.Text = JavaScriptInterop.Instance.getLocalSettings("defaulttaikahao", "0");
            txtMaxtaikahao.Text = JavaScriptInterop.Instance.getLocalSettings("maxtaikahao", "");
            // Any stored value other than "0" turns auto-increment on.
            IsTaiKaHaoAutoIncreament = JavaScriptInterop.Instance.getLocalSettings("taikahaoautoincreament", "0") == "0" ? false : true;
            if (IsTaiKaHaoAutoIncreament)
            {
                // When ShouYinManages.judgeRecalTaiKa returns true, the current number is reset to
                // the stored default and saved again with a fresh timestamp.
                if (ShouYinManages.judgeRecalTaiKa())
                {
                    txtZhuoTaiHao.Text = JavaScriptInterop.Instance.getLocalSettings("defaulttaikahao", "0");
                    Common.setLocalSettingsString("curtaikahao", txtZhuoTaiHao.Text ?? "");
                    Common.setLocalSettingsString("curtaikatime", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));

                }
                btnTaiKaHaoAutoIncreament.KeyName = "✓台卡号自动增长";
                
                btnTaiKaHaoAutoIncreament.Defalutbrush = Color.FromArgb(235, 101, 26);
            }
            // Places the caret at the end of the loaded number before focusing the box.
            txtZhuoTaiHao.SelectionStart = txtZhuoTaiHao.Text.Length;
            txtZhuoTaiHao.Focus();
            
            IsFirst = true;
        }

      
        /// <summary>
        /// 键盘输入响应
        /// </summary>
        /// <param name="keyword"></param>
        private void NumKeyBoardProgress(string keyword)
        {
            // Keypad events raised from another thread are marshalled back to the UI thread with
            // the same keyword before any text box is touched.
            if (this.InvokeRequired)
            {
                this.Invoke(new userControl.EditNumControl.GetNumKeyBoardProgress(NumKeyBoardProgress),new object[]{keyword});
            }
            else
            {
                // Blank or whitespace keys are ignored.
                if (!string.IsNullOrWhiteSpace(keyword))
                    SetText(keyword);
            }
           
        }

        /// <summary>
        /// 当文本设置为输入为卓台号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtZhuoTaiHao_MouseClick(object sender, MouseEventArgs e)
        {
            //设置当前文本框可以输入
            IsZhuotai = true;
        }

        /// <summary>
        /// 当文本设置为输入为输入自增最大台卡号
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void txtNum_MouseClick(object sender, MouseEventArgs e)
        {
            //设置当前文本框可以输入
            IsZhuotai = false;
        }

        /// <summary>
        /// Flips auto-increment and shows the state on the button: check mark with orange brush
        /// when on, plain name with grey brush when off.
        /// </summary>
        private void btnTaiKaHaoAutoIncreament_Click(object sender, EventArgs e)
        {
            if (!IsTaiKaHaoAutoIncreament)
            {
                IsTaiKaHaoAutoIncreament = true;
                btnTaiKaHaoAutoIncreament.KeyName = "✓台卡号自动增长";
                btnTaiKaHaoAutoIncreament.Defalutbrush = Color.FromArgb(235, 101, 26);
            }
            else
            {
                IsTaiKaHaoAutoIncreament = false;
                btnTaiKaHaoAutoIncreament.KeyName = "台卡号自动增长";
                btnTaiKaHaoAutoIncreament.Defalutbrush = Color.FromArgb(187, 188, 191);
            }
            // Requests a repaint so the new name and colour are drawn.
            btnTaiKaHaoAutoIncreament.Invalidate();
        }
    }
}

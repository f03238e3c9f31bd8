/*
 * Shows a borderless notice whose title is the NoticeType member's name and whose body is one
 * large orange figure. The form closes on the OK button, on Enter or on Escape. It returns nothing
 * to the caller and only displays the value.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AlsaTec.ShouYin.customerControl;

namespace AlsaTec.ShouYin
{
    /// <summary>
    /// Short notice with one figure: the change to hand back (找零), or the number of new WeChat
    /// orders. Closed with OK or Enter.
    /// </summary>
    public class FormNotice : Form
    {
        Label labelMoney;

        public FormNotice(NoticeType type, decimal money)
        {
            this.FormBorderStyle = FormBorderStyle.None;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Size = new Size(360, 200);
            this.BackColor = Color.FromArgb(244, 245, 249);
            // KeyPreview lets the form's KeyUp handler see Enter and Escape even while the button
            // has focus.
            this.KeyPreview = true;
            Label labelTitle = new Label { Text = type.ToString(), Font = new Font("微软雅黑", 14F), AutoSize = true, Location = new Point(20, 15) };
            // For 找零 the amount is formatted by Common.parseFormattedFloatNum and suffixed with 元.
            // Any other type rounds the amount with Convert.ToInt32 and adds 单, so 3.6 shows as
            // 4单.
            labelMoney = new Label
            {
                Name = "labelMoney",
                Text = type == NoticeType.找零 ? Common.parseFormattedFloatNum(money).ToString() + "元" : Convert.ToInt32(money).ToString() + "单",
                Font = new Font("微软雅黑", 26F, FontStyle.Bold),
                ForeColor = Color.FromArgb(255, 102, 0),
                TextAlign = ContentAlignment.MiddleCenter,
                Location = new Point(0, 55),
                Size = new Size(360, 60)
            };
            KeyBoardButton btnOK = new KeyBoardButton { Name = "btnOK", KeyName = "确定", Size = new Size(120, 45), Location = new Point(120, 135), Defalutbrush = Color.FromArgb(255, 102, 0) };
            btnOK.Click += (s, e) => Close();
            this.KeyUp += (s, e) => { if (e.KeyCode == Keys.Enter || e.KeyCode == Keys.Escape) Close(); };
            this.Controls.Add(labelTitle);
            this.Controls.Add(labelMoney);
            this.Controls.Add(btnOK);
        }
    }
}

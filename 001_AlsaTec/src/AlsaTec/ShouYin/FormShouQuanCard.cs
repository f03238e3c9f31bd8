/*
 * Shows a masked text box that collects what the card reader types. On Enter with non-blank text,
 * the trimmed text goes into CardNo and the dialog closes with DialogResult.OK. Escape closes it
 * without setting CardNo.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlsaTec.ShouYin
{
    /// <summary>
    /// Waits for an authorisation card on a reader that types like a keyboard: the number ends
    /// with Enter and is kept in CardNo.
    /// </summary>
    public class FormShouQuanCard : Form
    {
        public string CardNo { get; set; }
        TextBox txtCardNo;

        public FormShouQuanCard()
        {
            // CardNo starts empty, so a dialog closed without a card still yields a non-null
            // string.
            CardNo = "";
            this.Text = "请刷授权卡";
            this.StartPosition = FormStartPosition.CenterParent;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ClientSize = new Size(320, 100);
            Label label = new Label { Text = "请刷授权卡", AutoSize = true, Location = new Point(20, 15), Font = new Font("微软雅黑", 11F) };
            // PasswordChar hides the card number while it is typed.
            txtCardNo = new TextBox { Name = "txtCardNo", Location = new Point(20, 50), Width = 280, PasswordChar = '*' };
            txtCardNo.KeyUp += txtCardNo_KeyUp;
            this.Controls.Add(label);
            this.Controls.Add(txtCardNo);
        }

        private void txtCardNo_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter on an empty box is ignored, so the dialog keeps waiting.
            if (e.KeyCode == Keys.Enter && !string.IsNullOrWhiteSpace(txtCardNo.Text))
            {
                CardNo = txtCardNo.Text.Trim();
                DialogResult = DialogResult.OK;
                Close();
            }
            else if (e.KeyCode == Keys.Escape)
                Close();
        }
    }
}

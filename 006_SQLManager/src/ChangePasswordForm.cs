/*
 * Shows a small fixed-size dialog with a masked text box and OK and Cancel buttons.
 */
using System;
using System.Windows.Forms;

namespace SQLManager
{
    /// <summary>
    /// Asks for the new sa password; OK leaves it in the static Password property for Form1.
    /// </summary>
    public class ChangePasswordForm : Form
    {
        private TextBox txtPassword;

        /// <summary>
        /// Static, so the value outlives the dialog and is shared by every instance; Cancel leaves
        /// any earlier value in place.
        /// </summary>
        public static string Password { get; set; }

        public ChangePasswordForm()
        {
            Label label1 = new Label { Text = "新密码", AutoSize = true, Location = new System.Drawing.Point(20, 23) };
            txtPassword = new TextBox { PasswordChar = '*', Location = new System.Drawing.Point(90, 20), Width = 180 };
            // Setting DialogResult on a button makes it close the modal dialog with that result,
            // so no close code is needed.
            Button btnOK = new Button { Text = "确定", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(90, 60) };
            Button btnCancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(180, 60) };
            btnOK.Click += new EventHandler(btnOK_Click);
            this.Controls.AddRange(new Control[] { label1, txtPassword, btnOK, btnCancel });
            // Enter clicks OK, which also runs btnOK_Click and stores the text; Escape cancels
            // without touching Password.
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.ClientSize = new System.Drawing.Size(290, 100);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "修改密码";
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            Password = txtPassword.Text;
        }
    }
}

using System;
using System.Windows.Forms;

namespace SQLManager
{
    /// <summary>
    /// The gate Form1 shows before it opens the database: OK goes on, Cancel closes the tool. No
    /// caller tells what it checks beyond that, so it asks only for the go-ahead.
    /// </summary>
    public class LoginForm : Form
    {
        public LoginForm()
        {
            Label label = new Label { Text = "打开数据库？", AutoSize = true, Location = new System.Drawing.Point(20, 20) };
            Button btnOK = new Button { Text = "登录", DialogResult = DialogResult.OK, Location = new System.Drawing.Point(20, 60) };
            Button btnCancel = new Button { Text = "取消", DialogResult = DialogResult.Cancel, Location = new System.Drawing.Point(110, 60) };
            this.Controls.AddRange(new Control[] { label, btnOK, btnCancel });
            this.AcceptButton = btnOK;
            this.CancelButton = btnCancel;
            this.ClientSize = new System.Drawing.Size(210, 100);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "登录";
        }
    }
}

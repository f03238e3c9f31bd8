/*
 * Lets a second user authorize a discount or right, either by entering a user ID and password or
 * by reading an authorization card. The password path looks the user up in local SysGroupUser
 * rows; the card path looks up the operator by card code. Both paths end in judgeShouQuan, which
 * checks the right by zhekouID or by rightName and, on success, sets NewUserID and returns
 * DialogResult.OK. Key presses from the on-screen keyboard go to whichever text box textFlag
 * names, and textFlag changes only when a box is clicked.
 */
using AlsaTec.ShouYin.customerControl;
using AlsaTec.ShouYin.userControl;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace AlsaTec.ShouYin
{
    public partial class FormZheKouRight : Form
    {
        /// <summary>
        /// This constructor leaves zhekouID and rightName empty, so any user who passes the
        /// password or card check is accepted by shouQuan.
        /// </summary>
        public FormZheKouRight()
        {
            InitializeComponent();
        }

        /// <summary>
        /// When this is not blank it takes precedence over rightName in judgeShouQuan.
        /// </summary>
        private string zhekouID = "";
        /// <summary>
        /// Used only by the 优免 and 自由折扣 rules in shouQuan, and converted there with
        /// Convert.ToDecimal.
        /// </summary>
        private object param1 = null;
        private object param2 = null;
        private string rightName = "";

        public string NewUserID { get; set; }


        /// <summary>
        /// The title is both displayed and stored as rightName, so the exact title text selects the
        /// rule in shouQuan.
        /// </summary>
        public FormZheKouRight(string title, string zkID, object para1 = null, object para2 = null)
        {
            InitializeComponent();
            lableTitle.Text = title;
            rightName = title;
            zhekouID = zkID;
            param1 = para1;
            param2 = para2;
        }

        /// <summary>
        /// Draws the rounded frame, then backgrounds for the two input fields sized from the label
        /// and text box. For example, the user name field starts at 53-5=48 and is 74+214+15=303
        /// wide.
        /// </summary>
        private void FormZheKouRight_Paint(object sender, PaintEventArgs e)
        {
            int LineWidth = 5;
            Pen pen = new Pen(Color.FromArgb(136, 136, 136), LineWidth);
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(136, 136, 136), 0, 0, this.Width + 1, this.Height + 1, 8);
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(244, 245, 249), LineWidth, LineWidth,
                this.Width - 2 * LineWidth, this.Height - 2 * LineWidth, 8);

            pen = new Pen(Color.FromArgb(200, 201, 202), 1);
            //画用户名背景
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(232, 234, 239), lblUserName.Left - LineWidth, txtUserName.Top - LineWidth,
                lblUserName.Width + txtUserName.Width + 3 * LineWidth, txtUserName.Height + 2 * LineWidth, 4);
            DrawCommon.DrawRectangleLine(e.Graphics, pen, lblUserName.Left - LineWidth, txtUserName.Top - LineWidth,
               lblUserName.Width + txtUserName.Width + 3 * LineWidth, txtUserName.Height + 2 * LineWidth, 4);
            // Vertical divider one pixel right of the label, spanning the padded field height.
            e.Graphics.DrawLine(pen, lblUserName.Left + lblUserName.Width + 1, txtUserName.Top - LineWidth,
                lblUserName.Left + lblUserName.Width + 1, txtUserName.Top + txtUserName.Height + LineWidth - 1);

            //画密码背景
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(232, 234, 239), lblPassWord.Left - LineWidth, txtPassWord.Top - LineWidth,
               lblPassWord.Width + txtPassWord.Width + 3 * LineWidth, txtPassWord.Height + 2 * LineWidth, 4);
            DrawCommon.DrawRectangleLine(e.Graphics, pen, lblPassWord.Left - LineWidth, txtPassWord.Top - LineWidth,
               lblPassWord.Width + txtPassWord.Width + 3 * LineWidth, txtPassWord.Height + 2 * LineWidth, 4);
            e.Graphics.DrawLine(pen, lblPassWord.Left + lblPassWord.Width + 1, txtPassWord.Top - LineWidth,
                lblPassWord.Left + lblPassWord.Width + 1, txtPassWord.Top + txtPassWord.Height + LineWidth - 1);

            // The same pen is recoloured for the separator under the title at y=60, then disposed.
            pen.Color = Color.FromArgb(218, 219, 219);
            e.Graphics.DrawLine(pen, LineWidth + 1, 60, this.Width - LineWidth - 1, 60);
            pen.Dispose();
        }

        private void FormZheKouRight_Load(object sender, EventArgs e)
        {
            // Subscribed on Load, so on-screen keys reach dish_onGetKeyBoardProgress only after
            // the form is shown.
            keyBoardControl1.onGetKeyBoardProgress += new KeyBoardControl.GetKeyBoardProgress(dish_onGetKeyBoardProgress);

            txtUserName.Select();
            txtUserName.Focus();
        }

        private void txtUserName_KeyUp(object sender, KeyEventArgs e)
        {
            // 13 is Enter. It moves focus to the password box but does not change textFlag.
            if (e.KeyValue == 13)
            {
                txtPassWord.Select();
                txtPassWord.Focus();
            }
        }

        private void txtPassWord_KeyUp(object sender, KeyEventArgs e)
        {
            // Enter in the password box submits, the same as the 授权 button.
            if (e.KeyValue == 13)
            {
                loginLocal();
            }
        }

        /// <summary>
        /// Checks run in order: empty user name, then empty password, then lookup, then password
        /// match. Each failure shows a message and stops.
        /// </summary>
        private void loginLocal()
        {
            if (string.IsNullOrWhiteSpace(txtUserName.Text))
            {
                MessageBox.Show("请输入用户名", "提示", MessageBoxButtons.OK);
                txtUserName.Select();
                txtUserName.Focus();
                return;
            }
            if (string.IsNullOrWhiteSpace(txtPassWord.Text))
            {
                MessageBox.Show("请输入密码", "提示", MessageBoxButtons.OK);
                txtPassWord.Select();
                txtPassWord.Focus();
                return;
            }


            // The match is case-insensitive through Upper and ToUpper, and single quotes are
            // doubled to fit the SQL string literal. Only the first returned row is used.
            List<Dictionary<string, object>> groupUserList =
                ShouYinManages.getEntityList("SysGroupUser", "Upper(UserID)='" + txtUserName.Text.ToUpper().Replace("'", "''") + "'", "");
            if (object.Equals(null, groupUserList) || groupUserList.Count < 1)
            {
                MessageBox.Show("本地数据库不存在此用户名！", "提示", MessageBoxButtons.OK);
                return;
            }

            // Compares the stored Password text with RSAEncrypt.EncryptString of the typed
            // password as an exact string match.
            if (!groupUserList[0]["Password"].ToString().Equals(RSAEncrypt.EncryptString(txtPassWord.Text)))
            {
                MessageBox.Show("用户密码不正确！", "提示", MessageBoxButtons.OK);
                return;
            }

            judgeShouQuan(groupUserList[0]);
        }

        /// <summary>
        /// 判断是否有权限
        /// </summary>
        /// <param name="groupUser"></param>
        private void judgeShouQuan(Dictionary<string, object> groupUser)
        {
            // Shared by the password and card paths. On refusal the dialog stays open so another
            // user can try.
            bool haveRight = false;
            if (!string.IsNullOrWhiteSpace(zhekouID))
            {
                haveRight = ShouYinManages.hasZheKouRightBaseUser(zhekouID, groupUser);
            }
            else
                haveRight = shouQuan(groupUser);

            if (!haveRight)
            {
                MessageBox.Show("该用户无此权限！", "提示", MessageBoxButtons.OK);
                return;
            }
            else
            {
                // NewUserID comes from the UID column and is set only on success.
                NewUserID = groupUser["UID"].ToString();
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
        }

        /// <summary>
        /// 用户权限
        /// </summary>
        /// <param name="user"></param>
        /// <returns></returns>
        private bool shouQuan(Dictionary<string, object> user)
        {
            // Both limits must hold. Example: YouMian 50, YouMianBiLi 20, param2 300, param1 40
            // gives 50>=40 and 20*300/100=60>=40, so access is allowed.
            if (rightName == "优免")
            {
                // A blank ratio defaults to 100, and this is written back into the caller's
                // dictionary.
                if (string.IsNullOrWhiteSpace(user["YouMianBiLi"].ToString()))
                    user["YouMianBiLi"] = 100;
                bool bo = Convert.ToDecimal(user["YouMian"]) >= Convert.ToDecimal(param1);
                bool bo2 = Common.parseFormattedFloatNum(Convert.ToDecimal(user["YouMianBiLi"]) * Convert.ToDecimal(param2) / 100) >= Convert.ToDecimal(param1);
                return bo && bo2;
            }
            else if (rightName == "自由折扣")
            {
                if (string.IsNullOrWhiteSpace(user["YouMianBiLi"].ToString()))
                    user["YouMianBiLi"] = 100;

                // Allowed when the user's YouMianBiLi is not above param1. For example, 80 against
                // 85 passes, while 90 against 85 is refused.
                return Common.parseFormattedFloatNum(Convert.ToDecimal(user["YouMianBiLi"])) <= Common.parseFormattedFloatNum(Convert.ToDecimal(param1));
            }
            else if (!string.IsNullOrWhiteSpace(rightName))
                return ShouYinManages.hasRightBaseUser(user, rightName);

            // When both zhekouID and rightName are blank, every user is accepted.
            return true;
        }

        private void btnReadCard_Click(object sender, EventArgs e)
        {
            string shouQuanID = "";
            // When ShouQuanCardType is not "0", the card is read through JavaScriptInterop with
            // "9600". Otherwise a modal FormShouQuanCard supplies CardNo.
            if (Common.getSystemConfig("ShouQuanCardType", "0") != "0")
                shouQuanID = JavaScriptInterop.Instance.readShouQuanCard("9600");
            else
            {
                FormShouQuanCard form = new FormShouQuanCard();
                form.ShowDialog(this);
                shouQuanID = form.CardNo;
            }

            // A blank result from either source stops here.
            if (string.IsNullOrWhiteSpace(shouQuanID))
            {
                MessageBox.Show("读取卡号不成功！", "提示", MessageBoxButtons.OK);
                return;
            }
            shouQuanBaseCard(shouQuanID);
        }

        /// <summary>
        /// 根据授权卡获取授权人信息,并判断权限
        /// </summary>
        /// <param name="shouQuanCode"></param>
        private void shouQuanBaseCard(string shouQuanCode)
        {
            // A null result means no operator has this card code.
            Dictionary<string, object> groupUser = ShouYinManages.getOperatorByshouQuanCode(shouQuanCode);
            if (!object.Equals(null, groupUser))
            {
                judgeShouQuan(groupUser);
            }
            else
                MessageBox.Show("未找到相应的用户！", "提示", MessageBoxButtons.OK);
        }

        private void btnShouQuan_Click(object sender, EventArgs e)
        {
            loginLocal();
        }

        /// <summary>
        /// Closing without setting DialogResult leaves the caller with Cancel from ShowDialog.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 1 targets the user name box, and any other value targets the password box.
        /// </summary>
        int textFlag = 1;

        private void dish_onGetKeyBoardProgress(string keyword)
        {
            // The keyboard event may arrive off the UI thread, so it is re-raised through Invoke
            // before any text box is touched.
            if (this.InvokeRequired)
            {
                this.Invoke(new KeyBoardControl.GetKeyBoardProgress(dish_onGetKeyBoardProgress), new object[] { keyword });
                return;
            }
            if (textFlag == 1)
                setTextKey(txtUserName, keyword);
            else
                setTextKey(txtPassWord, keyword);
        }

        /// <summary>
        /// When the whole text is selected, including an empty box, "删" clears it and any other key
        /// replaces it. Otherwise "删" removes the character before the caret and other keys insert
        /// at the caret. A partial selection is not removed.
        /// </summary>
        private void setTextKey(TextBox text, string keyword)
        {
            int index_SelectionStart = text.SelectionStart;
            if (keyword == "删")
            {
                if (text.SelectionLength == text.Text.Length)
                {
                    text.Text = "";
                    text.SelectionStart = 0;
                }
                else if (index_SelectionStart > 0)
                {
                    // Example: "abc" with the caret at 2 becomes "ac" with the caret at 1. At
                    // position 0 nothing happens.
                    text.Text = text.Text.Remove(index_SelectionStart - 1, 1);
                    text.SelectionStart = index_SelectionStart - 1;
                }
            }
            else
            {
                if (text.SelectionLength == text.Text.Length)
                {
                    text.Text = keyword;
                    text.SelectionStart = text.Text.Length;
                }
                else
                {
                    text.Text = text.Text.Insert(index_SelectionStart, keyword);
                    // Example: inserting "x" into "abc" at 2 gives "abxc" with the caret at 3. The
                    // caret moves one position whatever the key's length.
                    text.SelectionStart = index_SelectionStart + 1;
                }
            }
            // Gives focus back to the box so the caret stays visible after the on-screen key
            // press.
            text.Select();
            text.Focus();
        }

        private void txtUserName_MouseClick(object sender, MouseEventArgs e)
        {
            textFlag = 1;
        }

        private void txtPassWord_MouseClick(object sender, MouseEventArgs e)
        {
            textFlag = 2;
        }

    }
}

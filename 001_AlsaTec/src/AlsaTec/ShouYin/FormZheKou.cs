/*
 * Shows a borderless dialog that lists the enabled discount templates for the current CanBie
 * record as buttons, and applies the chosen one to an order held as a dictionary. On load,
 * loadAllZheKou queries the templates and lays out one button per row plus a trailing
 * free-discount button, each wired to btn_OnClick. A template click only records its UID and name;
 * btnOK_Click then runs the checkJsfsForZheKou check, the discount-right check, and the membership
 * and level checks before calling ShouYinManages.applyZheKouNow. The free-discount button instead
 * asks for a percentage through FormEditNum and applies a dictionary it builds itself, while
 * btnDelZheKou_Click removes the order's discount.
 */
using AlsaTec.ShouYin.customerControl;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace AlsaTec.ShouYin
{
    public class FormZheKou : Form
    {

        KeyBoardButton btnCansel;

        KeyBoardButton btnOK;

        /// <summary>
        /// UID of the template last picked by a button; while it is empty, btnOK_Click shows a
        /// prompt and does nothing else.
        /// </summary>
        string ZheKouUID
        {
            get;
            set;
        }
        /// <summary>
        /// Display name of the chosen discount, such as "TempName(F3)" for a template or "15%"
        /// after a free discount; it is reset to empty when the discount is removed.
        /// </summary>
        public string zkName = "";

        /// <summary>
        /// Order record passed in by the caller; the code reads UID, IsMember and MemberLevel from
        /// it and hands it to ShouYinManages. It stays null when the parameterless constructor is
        /// used.
        /// </summary>
        Dictionary<string, object> orderInfo = null;

        private System.ComponentModel.IContainer components = null;

        public FormZheKou()
        {
            InitializeComponent();
        }


        private KeyBoardButton btnClose;

        private KeyBoardButton btnDelZheKou;

        /// <summary>
        /// The as cast leaves orderInfo null when the argument is not a Dictionary&lt;string,
        /// object&gt;.
        /// </summary>
        public FormZheKou(Object orderinfo)
        {
            InitializeComponent();
            orderInfo = orderinfo as Dictionary<string, object>;
        }


        /// <summary>
        /// Shared by the close button and the cancel button; Cancel tells the caller that no
        /// discount was applied here.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(ZheKouUID))
            {
                MessageBox.Show("请选择一个折扣", "提示", MessageBoxButtons.OK);
                return;
            }
            // A non-empty string from checkJsfsForZheKou is a reason this discount cannot be used
            // on the order; it is shown with the discount name and nothing is applied.
            string strerr = ShouYinManages.checkJsfsForZheKou(orderInfo["UID"].ToString(), ZheKouUID);
            if (!string.IsNullOrWhiteSpace(strerr))
            {
                MessageBox.Show(strerr + ",无法再应用折扣【" + zkName + "】", "提示", MessageBoxButtons.OK);
                return;
            }
            // Without the discount right, FormZheKouRight must return OK before the discount is
            // applied below.
            if (!ShouYinManages.hasZheKouRightBaseUser(ZheKouUID))
            {
                // The title uses the part of zkName before the first comma; with no comma, Split
                // returns the whole name.
                FormZheKouRight fzkr = new FormZheKouRight("折扣权限【" + zkName.Split(',')[0] + "】", ZheKouUID, null, null);
                fzkr.ShowDialog(this);
                if (fzkr.DialogResult != System.Windows.Forms.DialogResult.OK)
                {
                    return;
                }
            }
            {
                //直接应用折扣
                Dictionary<string, object> zk = ShouYinManages.GetZheKou(ZheKouUID);
                if (object.Equals(null, zk))
                {
                    JavaScriptInterop.Instance.showMsg("折扣不存在！");
                    return;
                }
                // NeedMember 1 requires a member order whose MemberLevel is at least
                // MinMemberLevel; for example, level 2 against a minimum of 3 is rejected with a
                // message.
                if (Convert.ToInt32(zk["NeedMember"]) == 1)
                {
                    if (Convert.ToInt32(orderInfo["IsMember"]) == 1)
                    {
                        if (Convert.ToInt32(orderInfo["MemberLevel"]) < Convert.ToInt32(zk["MinMemberLevel"]))
                        {
                            JavaScriptInterop.Instance.showMsg("会员等级不够！\r\n" + zkName + "必须" + zk["MinMemberLevel"] + "级会员才能使用");
                            return;
                        }
                    }
                    else
                    {
                        JavaScriptInterop.Instance.showMsg("本折扣只有会员才能使用！");
                        return;
                    }
                }
                if (!ShouYinManages.applyZheKouNow(zk, orderInfo, "", 1, "1"))
                {
                    JavaScriptInterop.Instance.showMsg("折扣不成功！");
                    return;
                }
            }
            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Draws a grey rounded rectangle over the whole form and a light one inset by 5 pixels,
        /// giving the borderless form a 5-pixel frame; the form's BackColor equals its
        /// TransparencyKey, so uncovered corners show through.
        /// </summary>
        private void FormEditNum_Paint(object sender, PaintEventArgs e)
        {
            int left = 5;
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(136, 136, 136), 0, 0, Width + 1, Height + 1, 8);
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(244, 245, 249), left, left, this.Width - 2 * left, this.Height - 2 * left, 8);
        }

        private void FormEditNum_Load(object sender, EventArgs e)
        {
            loadAllZheKou(0);
        }

        Label lableTitle;

        /// <summary>
        /// state 0 lists all enabled templates with IsHuiYuanPrice 1 first, state 1 only those with
        /// IsHuiYuanPrice 1, and state 2 only those with 0; the load handler passes 0. Single
        /// quotes in the UID are doubled before it goes into the LIKE pattern.
        /// </summary>
        private void loadAllZheKou(int state)
        {
            Dictionary<string, object> de = QianTai.getCurrentCanBie();
            string canBieUID = Convert.ToString(de["UID"]).Replace("'", "''");
            string sql = "SELECT * FROM BaseZheKouTemplate WHERE IsEnable = 1 AND CanBieID like '%" + canBieUID + "%' ORDER BY IsHuiYuanPrice desc,TempCode";
            if (state == 1)
                sql =
                   "SELECT * FROM BaseZheKouTemplate WHERE IsEnable = 1 AND IsHuiYuanPrice = 1 AND CanBieID like '%" + canBieUID + "%' ORDER BY TempCode";
            else if (state == 2)
                sql =
                  "SELECT * FROM BaseZheKouTemplate WHERE IsEnable = 1 AND IsHuiYuanPrice = 0 AND CanBieID like '%" + canBieUID + "%' ORDER BY TempCode";

            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);
            Graphics g = this.CreateGraphics();
            Font font = new Font("微软雅黑", 12);
            //折扣方式
            int padding = 10;
            int leftPos = 30;
            int topPos = 80;
            // Runs one step past the row count so that the last button is the free discount; with
            // no rows, only that button appears.
            for (int i = 0; i < dt.Rows.Count + 1; i++)
            {
                string fkey = "";
                // Only the first 12 buttons get an F1 to F12 suffix; later ones show empty
                // parentheses.
                if (i < 12)
                    fkey = "F" + (i + 1);

                KeyBoardButton b = new KeyBoardButton();
                if (i < dt.Rows.Count)
                {
                    b.KeyName = dt.Rows[i]["TempName"].ToString() + "(" + fkey + ")";
                    b.KeyUID = dt.Rows[i]["UID"].ToString();
                }
                else
                    b.KeyName = "自由折扣(" + fkey + ")";

                b.IsUpper = true;
                SizeF sf = g.MeasureString(b.KeyName, font);
                b.Text = b.KeyName;
                // Each button's size is its measured text plus 10 pixels on every side.
                b.Width = 2 * padding + (int)sf.Width;
                b.Height = 2 * padding + (int)sf.Height;
                // Wraps to a new row at x=30 when the button would pass the right edge; the row
                // step uses this button's height, so a 41-pixel button moves the row down 51
                // pixels.
                if (leftPos + b.Width > this.Width)
                {
                    leftPos = 30;
                    topPos += b.Height + padding;
                }
                b.Left = leftPos;
                b.Top = topPos;
                b.Defalutbrush = Color.FromArgb(187, 188, 191);
                b.SelectBrush = Color.FromArgb(235, 101, 26);
                leftPos += b.Width + padding;
                b.Click += new EventHandler(btn_OnClick);

                this.Controls.Add(b);
            }
        }

        private void btn_OnClick(object sender, EventArgs e)
        {
            // Resets every dynamic button to grey, skipping the four fixed buttons by their
            // KeyName, then highlights the clicked one.
            KeyBoardButton btn = sender as KeyBoardButton;

            foreach (var c in Controls)
            {
                if (c.GetType().Name.Equals("KeyBoardButton") && !(((c as KeyBoardButton).KeyName.Equals("取消折扣")) || ((c as KeyBoardButton).KeyName.Equals("取消")) || ((c as KeyBoardButton).KeyName.Equals("确认")) || (c as KeyBoardButton).KeyName.Equals("╳")))
                {
                    (c as KeyBoardButton).Defalutbrush = Color.FromArgb(187, 188, 191);
                    (c as KeyBoardButton).Invalidate();
                }
            }
            btn.Defalutbrush = Color.FromArgb(235, 101, 26);
            if (btn.KeyName.Contains("自由折扣"))
            {
                decimal zkzdy = 100;
                Decimal.TryParse(this.zkName, out zkzdy);
                FormEditNum formEdit = new FormEditNum(zkzdy, "自由折扣比例", "比例值(%)", userControl.EditType.比例值,"");
                this.Close();
                formEdit.ShowDialog(this);
                if (formEdit.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // The built discount has an empty UID and ZKID and NeedMember 0, so no
                    // membership check applies; ZheKouType 2 carries the entered percentage in
                    // ZKZiDingYi.
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    dict["UID"] = "";
                    dict["ZKID"] = "";
                    dict["TempName"] = "自由折扣" + formEdit.ResultNum.ToString();
                    dict["NeedMember"] = 0;
                    dict["ZKZiDingYi"] = formEdit.ResultNum;
                    dict["ZheKouType"] = 2;
                    zkName = formEdit.ResultNum.ToString() + "%";
                    //应用折扣
                    if (!ShouYinManages.applyZheKouNow(dict, orderInfo, "", 1, "1"))
                    {
                        JavaScriptInterop.Instance.showMsg("折扣不成功！");
                        return;
                    }
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                }
                // Closes whether or not a percentage was entered.
                Close();
            }
            else
            {
                // A template click only stores the choice; nothing is applied until btnOK_Click.
                ZheKouUID = btn.KeyUID;
                zkName = btn.KeyName;
            }
        }

        /// <summary>
        /// Removes the order's discount without any selection or right check and returns OK, the
        /// same result as a successful apply.
        /// </summary>
        private void btnDelZheKou_Click(object sender, EventArgs e)
        {
            ShouYinManages.delZheKou(orderInfo, false);

            //还原
            zkName = "";

            DialogResult = System.Windows.Forms.DialogResult.OK;
            Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the title label and the four fixed buttons, and btnCansel shares btnClose_Click.
        /// The KeyName values set here are the ones btn_OnClick matches to keep these buttons'
        /// colours unchanged.
        /// </summary>
        private void InitializeComponent()
        {
            this.lableTitle = new Label();
            this.btnClose = new KeyBoardButton();
            this.btnOK = new KeyBoardButton();
            this.btnCansel = new KeyBoardButton();
            this.btnDelZheKou = new KeyBoardButton();
            this.SuspendLayout();
            // 
            // lableTitle
            // 
            this.lableTitle.AutoSize = true;
            this.lableTitle.BackColor = Color.FromArgb(244, 245, 249);
            this.lableTitle.Font = new Font("微软雅黑", 12F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.lableTitle.ForeColor = Color.FromArgb(62, 58, 57);
            this.lableTitle.Location = new Point(22, 21);
            this.lableTitle.Margin = new Padding(2, 0, 2, 0);
            this.lableTitle.Name = "lableTitle";
            this.lableTitle.Size = new Size(74, 21);
            this.lableTitle.TabIndex = 6;
            this.lableTitle.Text = "选择折扣";
            // 
            // btnClose
            // 
            this.btnClose.BackColor = Color.Transparent;
            this.btnClose.Defalutbrush = Color.FromArgb(244, 245, 249);
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnClose.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnClose.FlatStyle = FlatStyle.Flat;
            this.btnClose.fontBrush = Color.FromArgb(179, 179, 180);
            this.btnClose.fontSize = 24;
            this.btnClose.IsRound = true;
            this.btnClose.IsUpper = false;
            this.btnClose.KeyName = "╳";
            this.btnClose.KeyUID = null;
            this.btnClose.Location = new Point(756, 17);
            this.btnClose.Name = "btnClose";
            this.btnClose.SelectBrush = Color.Empty;
            this.btnClose.Size = new Size(35, 35);
            this.btnClose.StrIcon = null;
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "payButton1";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // btnOK
            // 
            this.btnOK.BackColor = Color.Transparent;
            this.btnOK.Defalutbrush = Color.FromArgb(235, 101, 26);
            this.btnOK.FlatAppearance.BorderSize = 0;
            this.btnOK.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnOK.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnOK.FlatStyle = FlatStyle.Flat;
            this.btnOK.fontBrush = Color.Empty;
            this.btnOK.fontSize = 12;
            this.btnOK.IsRound = true;
            this.btnOK.IsUpper = false;
            this.btnOK.KeyName = "确认";
            this.btnOK.KeyUID = null;
            this.btnOK.Location = new Point(521, 494);
            this.btnOK.Name = "btnOK";
            this.btnOK.SelectBrush = Color.Empty;
            this.btnOK.Size = new Size(153, 45);
            this.btnOK.StrIcon = null;
            this.btnOK.TabIndex = 5;
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            // 
            // btnCansel
            // 
            this.btnCansel.BackColor = Color.Transparent;
            this.btnCansel.Defalutbrush = Color.FromArgb(187, 188, 191);
            this.btnCansel.FlatAppearance.BorderSize = 0;
            this.btnCansel.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnCansel.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnCansel.FlatStyle = FlatStyle.Flat;
            this.btnCansel.fontBrush = Color.Empty;
            this.btnCansel.fontSize = 12;
            this.btnCansel.IsRound = true;
            this.btnCansel.IsUpper = false;
            this.btnCansel.KeyName = "取消";
            this.btnCansel.KeyUID = null;
            this.btnCansel.Location = new Point(336, 494);
            this.btnCansel.Name = "btnCansel";
            this.btnCansel.SelectBrush = Color.Empty;
            this.btnCansel.Size = new Size(152, 45);
            this.btnCansel.StrIcon = null;
            this.btnCansel.TabIndex = 4;
            this.btnCansel.UseVisualStyleBackColor = false;
            this.btnCansel.Click += new EventHandler(this.btnClose_Click);
            // 
            // btnDelZheKou
            // 
            this.btnDelZheKou.BackColor = Color.Transparent;
            this.btnDelZheKou.Defalutbrush = Color.FromArgb(187, 188, 191);
            this.btnDelZheKou.FlatAppearance.BorderSize = 0;
            this.btnDelZheKou.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnDelZheKou.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnDelZheKou.FlatStyle = FlatStyle.Flat;
            this.btnDelZheKou.fontBrush = Color.Empty;
            this.btnDelZheKou.fontSize = 12;
            this.btnDelZheKou.IsRound = true;
            this.btnDelZheKou.IsUpper = false;
            this.btnDelZheKou.KeyName = "取消折扣";
            this.btnDelZheKou.KeyUID = null;
            this.btnDelZheKou.Location = new Point(139, 494);
            this.btnDelZheKou.Name = "btnDelZheKou";
            this.btnDelZheKou.SelectBrush = Color.Empty;
            this.btnDelZheKou.Size = new Size(152, 45);
            this.btnDelZheKou.StrIcon = null;
            this.btnDelZheKou.TabIndex = 9;
            this.btnDelZheKou.UseVisualStyleBackColor = false;
            this.btnDelZheKou.Click += new EventHandler(this.btnDelZheKou_Click);
            // 
            // FormZheKou
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(134, 134, 134);
            this.ClientSize = new Size(818, 593);
            this.Controls.Add(this.btnDelZheKou);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lableTitle);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCansel);
            this.FormBorderStyle = FormBorderStyle.None;
            this.Margin = new Padding(6);
            this.Name = "FormZheKou";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "FormEditNum";
            this.TransparencyKey = Color.FromArgb(134, 134, 134);
            this.Load += new EventHandler(this.FormEditNum_Load);
            this.Paint += new PaintEventHandler(this.FormEditNum_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

    }
}

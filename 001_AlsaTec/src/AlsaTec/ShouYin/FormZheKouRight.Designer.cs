namespace AlsaTec.ShouYin
{
    partial class FormZheKouRight
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.lblUserName = new System.Windows.Forms.Label();
            this.lblPassWord = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.txtPassWord = new System.Windows.Forms.TextBox();
            this.btnShouQuan = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.btnClose = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.lableTitle = new System.Windows.Forms.Label();
            this.btnReadCard = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardControl1 = new AlsaTec.ShouYin.userControl.KeyBoardControl();
            this.SuspendLayout();
            // 
            // lblUserName
            // 
            this.lblUserName.AutoSize = true;
            this.lblUserName.BackColor = System.Drawing.Color.FromArgb(232, 234, 239);
            this.lblUserName.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblUserName.ForeColor = System.Drawing.Color.Black;
            this.lblUserName.Location = new System.Drawing.Point(53, 111);
            this.lblUserName.Name = "lblUserName";
            this.lblUserName.Size = new System.Drawing.Size(74, 21);
            this.lblUserName.TabIndex = 24;
            this.lblUserName.Text = "用户名：";
            this.lblUserName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPassWord
            // 
            this.lblPassWord.AutoSize = true;
            this.lblPassWord.BackColor = System.Drawing.Color.FromArgb(232, 234, 239);
            this.lblPassWord.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblPassWord.ForeColor = System.Drawing.Color.Black;
            this.lblPassWord.Location = new System.Drawing.Point(410, 112);
            this.lblPassWord.Name = "lblPassWord";
            this.lblPassWord.Size = new System.Drawing.Size(58, 21);
            this.lblPassWord.TabIndex = 23;
            this.lblPassWord.Text = "密码：";
            this.lblPassWord.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtUserName
            // 
            this.txtUserName.BackColor = System.Drawing.Color.FromArgb(232, 234, 239);
            this.txtUserName.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtUserName.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtUserName.ForeColor = System.Drawing.Color.Black;
            this.txtUserName.Location = new System.Drawing.Point(139, 109);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(214, 25);
            this.txtUserName.TabIndex = 20;
            this.txtUserName.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txtUserName_MouseClick);
            this.txtUserName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtUserName_KeyUp);
            // 
            // txtPassWord
            // 
            this.txtPassWord.BackColor = System.Drawing.Color.FromArgb(232, 234, 239);
            this.txtPassWord.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtPassWord.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtPassWord.ForeColor = System.Drawing.Color.Black;
            this.txtPassWord.Location = new System.Drawing.Point(478, 110);
            this.txtPassWord.Name = "txtPassWord";
            this.txtPassWord.PasswordChar = '*';
            this.txtPassWord.Size = new System.Drawing.Size(183, 25);
            this.txtPassWord.TabIndex = 21;
            this.txtPassWord.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txtPassWord_MouseClick);
            this.txtPassWord.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtPassWord_KeyUp);
            // 
            // btnShouQuan
            // 
            this.btnShouQuan.BackColor = System.Drawing.Color.Transparent;
            this.btnShouQuan.Defalutbrush = System.Drawing.Color.FromArgb(235, 101, 26);
            this.btnShouQuan.FlatAppearance.BorderSize = 0;
            this.btnShouQuan.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnShouQuan.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnShouQuan.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnShouQuan.fontBrush = System.Drawing.Color.Empty;
            this.btnShouQuan.fontSize = 12;
            this.btnShouQuan.IsRound = true;
            this.btnShouQuan.IsUpper = false;
            this.btnShouQuan.KeyName = "授权";
            this.btnShouQuan.KeyUID = null;
            this.btnShouQuan.Location = new System.Drawing.Point(679, 106);
            this.btnShouQuan.MoveBrush = System.Drawing.Color.Empty;
            this.btnShouQuan.Name = "btnShouQuan";
            this.btnShouQuan.SelectBrush = System.Drawing.Color.Empty;
            this.btnShouQuan.Size = new System.Drawing.Size(60, 35);
            this.btnShouQuan.StrIcon = null;
            this.btnShouQuan.TabIndex = 22;
            this.btnShouQuan.TiDanCount = 0;
            this.btnShouQuan.UseVisualStyleBackColor = false;
            this.btnShouQuan.Click += new System.EventHandler(this.btnShouQuan_Click);
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.Transparent;
            this.btnClose.Defalutbrush = System.Drawing.Color.FromArgb(244, 245, 249);
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.fontBrush = System.Drawing.Color.FromArgb(179, 179, 180);
            this.btnClose.fontSize = 24;
            this.btnClose.IsRound = true;
            this.btnClose.IsUpper = false;
            this.btnClose.KeyName = "╳";
            this.btnClose.KeyUID = null;
            this.btnClose.Location = new System.Drawing.Point(816, 14);
            this.btnClose.MoveBrush = System.Drawing.Color.Empty;
            this.btnClose.Name = "btnClose";
            this.btnClose.SelectBrush = System.Drawing.Color.Empty;
            this.btnClose.Size = new System.Drawing.Size(35, 35);
            this.btnClose.StrIcon = null;
            this.btnClose.TabIndex = 26;
            this.btnClose.Text = "payButton1";
            this.btnClose.TiDanCount = 0;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // lableTitle
            // 
            this.lableTitle.AutoSize = true;
            this.lableTitle.BackColor = System.Drawing.Color.FromArgb(244, 245, 249);
            this.lableTitle.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lableTitle.ForeColor = System.Drawing.Color.FromArgb(62, 58, 57);
            this.lableTitle.Location = new System.Drawing.Point(25, 18);
            this.lableTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lableTitle.Name = "lableTitle";
            this.lableTitle.Size = new System.Drawing.Size(74, 21);
            this.lableTitle.TabIndex = 25;
            this.lableTitle.Text = "选择折扣";
            // 
            // btnReadCard
            // 
            this.btnReadCard.BackColor = System.Drawing.Color.Transparent;
            this.btnReadCard.Defalutbrush = System.Drawing.Color.FromArgb(187, 188, 191);
            this.btnReadCard.FlatAppearance.BorderSize = 0;
            this.btnReadCard.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnReadCard.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnReadCard.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnReadCard.fontBrush = System.Drawing.Color.Empty;
            this.btnReadCard.fontSize = 12;
            this.btnReadCard.IsRound = true;
            this.btnReadCard.IsUpper = false;
            this.btnReadCard.KeyName = "刷卡";
            this.btnReadCard.KeyUID = null;
            this.btnReadCard.Location = new System.Drawing.Point(756, 106);
            this.btnReadCard.MoveBrush = System.Drawing.Color.Empty;
            this.btnReadCard.Name = "btnReadCard";
            this.btnReadCard.SelectBrush = System.Drawing.Color.Empty;
            this.btnReadCard.Size = new System.Drawing.Size(60, 35);
            this.btnReadCard.StrIcon = null;
            this.btnReadCard.TabIndex = 27;
            this.btnReadCard.TiDanCount = 0;
            this.btnReadCard.UseVisualStyleBackColor = false;
            this.btnReadCard.Click += new System.EventHandler(this.btnReadCard_Click);
            // 
            // keyBoardControl1
            // 
            this.keyBoardControl1.BackColor = System.Drawing.Color.FromArgb(53, 48, 48);
            this.keyBoardControl1.IsDisplayClose = true;
            this.keyBoardControl1.Location = new System.Drawing.Point(49, 177);
            this.keyBoardControl1.Name = "keyBoardControl1";
            this.keyBoardControl1.Size = new System.Drawing.Size(772, 244);
            this.keyBoardControl1.TabIndex = 28;
            // 
            // FormZheKouRight
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(134, 134, 134);
            this.ClientSize = new System.Drawing.Size(883, 479);
            this.Controls.Add(this.keyBoardControl1);
            this.Controls.Add(this.btnReadCard);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lableTitle);
            this.Controls.Add(this.lblUserName);
            this.Controls.Add(this.lblPassWord);
            this.Controls.Add(this.txtUserName);
            this.Controls.Add(this.txtPassWord);
            this.Controls.Add(this.btnShouQuan);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Name = "FormZheKouRight";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "FormZheKouRight";
            this.Load += new System.EventHandler(this.FormZheKouRight_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormZheKouRight_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblUserName;
        private System.Windows.Forms.Label lblPassWord;
        private System.Windows.Forms.TextBox txtUserName;
        private System.Windows.Forms.TextBox txtPassWord;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton btnShouQuan;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton btnClose;
        private System.Windows.Forms.Label lableTitle;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton btnReadCard;
        private AlsaTec.ShouYin.userControl.KeyBoardControl keyBoardControl1;
    }
}

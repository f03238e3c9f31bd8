namespace AlsaTec.ShouYin
{
    partial class FormMobilePay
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new AlsaTec.DianCaiBao.DianCaiBaoResourceManager();
            this.lableTitle = new System.Windows.Forms.Label();
            this.txtNum = new System.Windows.Forms.TextBox();
            this.labelMoney = new System.Windows.Forms.Label();
            this.labelMes = new System.Windows.Forms.Label();
            this.panelPay = new System.Windows.Forms.Panel();
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.panelOK = new System.Windows.Forms.Panel();
            this.btnPay = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.btnClose = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.panelPay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // lableTitle
            // 
            this.lableTitle.AutoSize = true;
            this.lableTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.lableTitle.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lableTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.lableTitle.Location = new System.Drawing.Point(215, 59);
            this.lableTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lableTitle.Name = "lableTitle";
            this.lableTitle.Size = new System.Drawing.Size(58, 21);
            this.lableTitle.TabIndex = 6;
            this.lableTitle.Text = "微支付";
            // 
            // txtNum
            // 
            this.txtNum.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(239)))));
            this.txtNum.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtNum.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtNum.ForeColor = System.Drawing.Color.Black;
            this.txtNum.Location = new System.Drawing.Point(101, 329);
            this.txtNum.Name = "txtNum";
            this.txtNum.Size = new System.Drawing.Size(290, 25);
            this.txtNum.TabIndex = 0;
            this.txtNum.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtNum.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtNum_KeyUp);
            // 
            // labelMoney
            // 
            this.labelMoney.AutoSize = true;
            this.labelMoney.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.labelMoney.Font = new System.Drawing.Font("微软雅黑", 48F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelMoney.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(236)))), ((int)(((byte)(102)))), ((int)(((byte)(27)))));
            this.labelMoney.Location = new System.Drawing.Point(144, 89);
            this.labelMoney.Name = "labelMoney";
            this.labelMoney.Size = new System.Drawing.Size(202, 83);
            this.labelMoney.TabIndex = 9;
            this.labelMoney.Text = "47.00";
            // 
            // labelMes
            // 
            this.labelMes.AutoSize = true;
            this.labelMes.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.labelMes.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelMes.ForeColor = System.Drawing.Color.Red;
            this.labelMes.Location = new System.Drawing.Point(119, 178);
            this.labelMes.Name = "labelMes";
            this.labelMes.Size = new System.Drawing.Size(154, 21);
            this.labelMes.TabIndex = 13;
            this.labelMes.Text = "等待输入密码。。。";
            this.labelMes.Visible = false;
            // 
            // panelPay
            // 
            this.panelPay.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.panelPay.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelPay.BackgroundImage")));
            this.panelPay.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.panelPay.Controls.Add(this.pictureBox);
            this.panelPay.Location = new System.Drawing.Point(120, 202);
            this.panelPay.Name = "panelPay";
            this.panelPay.Size = new System.Drawing.Size(260, 260);
            this.panelPay.TabIndex = 11;
            this.panelPay.Visible = false;
            this.panelPay.Click += new System.EventHandler(this.panelPay_Click);
            this.panelPay.Paint += new System.Windows.Forms.PaintEventHandler(this.panelPay_Paint);
            // 
            // pictureBox
            // 
            this.pictureBox.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.pictureBox.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox.Image")));
            this.pictureBox.Location = new System.Drawing.Point(90, 29);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(80, 80);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox.TabIndex = 0;
            this.pictureBox.TabStop = false;
            this.pictureBox.WaitOnLoad = true;
            // 
            // panelOK
            // 
            this.panelOK.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.panelOK.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("panelOK.BackgroundImage")));
            this.panelOK.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.panelOK.Location = new System.Drawing.Point(104, 151);
            this.panelOK.Name = "panelOK";
            this.panelOK.Size = new System.Drawing.Size(292, 224);
            this.panelOK.TabIndex = 14;
            this.panelOK.Visible = false;
            // 
            // btnPay
            // 
            this.btnPay.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(239)))));
            this.btnPay.Defalutbrush = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(101)))), ((int)(((byte)(26)))));
            this.btnPay.FlatAppearance.BorderSize = 0;
            this.btnPay.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnPay.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnPay.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPay.fontBrush = System.Drawing.Color.Empty;
            this.btnPay.fontSize = 12;
            this.btnPay.IsRound = true;
            this.btnPay.IsUpper = true;
            this.btnPay.KeyName = "开始扫码(Enter)";
            this.btnPay.KeyUID = null;
            this.btnPay.Location = new System.Drawing.Point(96, 381);
            this.btnPay.MoveBrush = System.Drawing.Color.Empty;
            this.btnPay.Name = "btnPay";
            this.btnPay.SelectBrush = System.Drawing.Color.Empty;
            this.btnPay.Size = new System.Drawing.Size(300, 42);
            this.btnPay.StrIcon = null;
            this.btnPay.TabIndex = 10;
            this.btnPay.TiDanCount = 0;
            this.btnPay.UseVisualStyleBackColor = false;
            this.btnPay.Click += new System.EventHandler(this.btnPay_Click);
            // 
            // btnClose
            // 
            this.btnClose.BackColor = System.Drawing.Color.Transparent;
            this.btnClose.Defalutbrush = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnClose.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnClose.fontBrush = System.Drawing.Color.FromArgb(((int)(((byte)(179)))), ((int)(((byte)(179)))), ((int)(((byte)(180)))));
            this.btnClose.fontSize = 24;
            this.btnClose.IsRound = true;
            this.btnClose.IsUpper = false;
            this.btnClose.KeyName = "╳";
            this.btnClose.KeyUID = null;
            this.btnClose.Location = new System.Drawing.Point(445, 12);
            this.btnClose.MoveBrush = System.Drawing.Color.Empty;
            this.btnClose.Name = "btnClose";
            this.btnClose.SelectBrush = System.Drawing.Color.Empty;
            this.btnClose.Size = new System.Drawing.Size(35, 35);
            this.btnClose.StrIcon = null;
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "KeyBoardButton1";
            this.btnClose.TiDanCount = 0;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // FormMobilePay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(134)))), ((int)(((byte)(134)))), ((int)(((byte)(134)))));
            this.ClientSize = new System.Drawing.Size(492, 530);
            this.Controls.Add(this.labelMes);
            this.Controls.Add(this.panelPay);
            this.Controls.Add(this.btnPay);
            this.Controls.Add(this.labelMoney);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.txtNum);
            this.Controls.Add(this.lableTitle);
            this.Controls.Add(this.panelOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "FormMobilePay";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FormEditNum";
            this.TransparencyKey = System.Drawing.Color.FromArgb(((int)(((byte)(134)))), ((int)(((byte)(134)))), ((int)(((byte)(134)))));
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormMobilePay_FormClosed);
            this.Load += new System.EventHandler(this.FormEditNum_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormEditNum_Paint);
            this.panelPay.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lableTitle;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton btnClose;
        private System.Windows.Forms.TextBox txtNum;
        private System.Windows.Forms.Label labelMoney;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton btnPay;
        private System.Windows.Forms.Panel panelPay;
        private System.Windows.Forms.PictureBox pictureBox;
        private System.Windows.Forms.Label labelMes;
        private System.Windows.Forms.Panel panelOK;
    }
}

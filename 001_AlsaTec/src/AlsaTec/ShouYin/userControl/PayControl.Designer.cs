namespace AlsaTec.ShouYin.userControl
{
    partial class PayControl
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

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.KeyBoardButton22 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.KeyBoardButton21 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.KeyBoardButton20 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.btnHuiYuan = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.KeyBoardButton2 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.KeyBoardButton3 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.KeyBoardButton5 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.KeyBoardButton4 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.KeyBoardButton9 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.KeyBoardButton8 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.KeyBoardButton7 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.btnWeiXin = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.KeyBoardButton13 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.KeyBoardButton12 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.KeyBoardButton11 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.btnZhifuBao = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.KeyBoardButton17 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.KeyBoardButton16 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.btnXianJin = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.btnMore = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.SuspendLayout();
            // 
            // KeyBoardButton22
            // 
            this.KeyBoardButton22.BackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton22.Defalutbrush = System.Drawing.Color.Empty;
            this.KeyBoardButton22.FlatAppearance.BorderSize = 0;
            this.KeyBoardButton22.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton22.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton22.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyBoardButton22.fontBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton22.fontSize = 12;
            this.KeyBoardButton22.IsRound = false;
            this.KeyBoardButton22.IsUpper = false;
            this.KeyBoardButton22.KeyName = "20";
            this.KeyBoardButton22.KeyUID = null;
            this.KeyBoardButton22.Location = new System.Drawing.Point(8, 9);
            this.KeyBoardButton22.MoveBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton22.Name = "KeyBoardButton22";
            this.KeyBoardButton22.SelectBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton22.Size = new System.Drawing.Size(58, 55);
            this.KeyBoardButton22.StrIcon = null;
            this.KeyBoardButton22.TabIndex = 19;
            this.KeyBoardButton22.Text = "KeyBoardButton22";
            this.KeyBoardButton22.TiDanCount = 0;
            this.KeyBoardButton22.UseVisualStyleBackColor = false;
            this.KeyBoardButton22.Click += new System.EventHandler(this.KeyBoardButton_Click);
            // 
            // KeyBoardButton21
            // 
            this.KeyBoardButton21.BackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton21.Defalutbrush = System.Drawing.Color.Empty;
            this.KeyBoardButton21.FlatAppearance.BorderSize = 0;
            this.KeyBoardButton21.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton21.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton21.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyBoardButton21.fontBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton21.fontSize = 12;
            this.KeyBoardButton21.IsRound = false;
            this.KeyBoardButton21.IsUpper = false;
            this.KeyBoardButton21.KeyName = "50";
            this.KeyBoardButton21.KeyUID = null;
            this.KeyBoardButton21.Location = new System.Drawing.Point(74, 9);
            this.KeyBoardButton21.MoveBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton21.Name = "KeyBoardButton21";
            this.KeyBoardButton21.SelectBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton21.Size = new System.Drawing.Size(58, 55);
            this.KeyBoardButton21.StrIcon = null;
            this.KeyBoardButton21.TabIndex = 20;
            this.KeyBoardButton21.Text = "KeyBoardButton21";
            this.KeyBoardButton21.TiDanCount = 0;
            this.KeyBoardButton21.UseVisualStyleBackColor = false;
            this.KeyBoardButton21.Click += new System.EventHandler(this.KeyBoardButton_Click);
            // 
            // KeyBoardButton20
            // 
            this.KeyBoardButton20.BackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton20.Defalutbrush = System.Drawing.Color.Empty;
            this.KeyBoardButton20.FlatAppearance.BorderSize = 0;
            this.KeyBoardButton20.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton20.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton20.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyBoardButton20.fontBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton20.fontSize = 12;
            this.KeyBoardButton20.IsRound = false;
            this.KeyBoardButton20.IsUpper = false;
            this.KeyBoardButton20.KeyName = "100";
            this.KeyBoardButton20.KeyUID = null;
            this.KeyBoardButton20.Location = new System.Drawing.Point(140, 9);
            this.KeyBoardButton20.MoveBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton20.Name = "KeyBoardButton20";
            this.KeyBoardButton20.SelectBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton20.Size = new System.Drawing.Size(58, 55);
            this.KeyBoardButton20.StrIcon = null;
            this.KeyBoardButton20.TabIndex = 21;
            this.KeyBoardButton20.Text = "KeyBoardButton20";
            this.KeyBoardButton20.TiDanCount = 0;
            this.KeyBoardButton20.UseVisualStyleBackColor = false;
            this.KeyBoardButton20.Click += new System.EventHandler(this.KeyBoardButton_Click);
            // 
            // btnHuiYuan
            // 
            this.btnHuiYuan.BackColor = System.Drawing.Color.Transparent;
            this.btnHuiYuan.Defalutbrush = System.Drawing.Color.FromArgb(37, 183, 170);
            this.btnHuiYuan.FlatAppearance.BorderSize = 0;
            this.btnHuiYuan.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnHuiYuan.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnHuiYuan.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnHuiYuan.fontBrush = System.Drawing.Color.Black;
            this.btnHuiYuan.fontSize = 12;
            this.btnHuiYuan.IsRound = false;
            this.btnHuiYuan.IsUpper = false;
            this.btnHuiYuan.KeyName = "会员卡";
            this.btnHuiYuan.KeyUID = null;
            this.btnHuiYuan.Location = new System.Drawing.Point(206, 71);
            this.btnHuiYuan.MoveBrush = System.Drawing.Color.FromArgb(37, 183, 170);
            this.btnHuiYuan.Name = "btnHuiYuan";
            this.btnHuiYuan.SelectBrush = System.Drawing.Color.FromArgb(37, 183, 170);
            this.btnHuiYuan.Size = new System.Drawing.Size(59, 55);
            this.btnHuiYuan.StrIcon = null;
            this.btnHuiYuan.TabIndex = 24;
            this.btnHuiYuan.TiDanCount = 0;
            this.btnHuiYuan.UseVisualStyleBackColor = false;
            this.btnHuiYuan.Click += new System.EventHandler(this.btnHuiYuan_Click);
            // 
            // KeyBoardButton2
            // 
            this.KeyBoardButton2.BackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton2.Defalutbrush = System.Drawing.Color.Empty;
            this.KeyBoardButton2.FlatAppearance.BorderSize = 0;
            this.KeyBoardButton2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyBoardButton2.fontBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton2.fontSize = 12;
            this.KeyBoardButton2.IsRound = false;
            this.KeyBoardButton2.IsUpper = false;
            this.KeyBoardButton2.KeyName = "7";
            this.KeyBoardButton2.KeyUID = null;
            this.KeyBoardButton2.Location = new System.Drawing.Point(8, 72);
            this.KeyBoardButton2.MoveBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton2.Name = "KeyBoardButton2";
            this.KeyBoardButton2.SelectBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton2.Size = new System.Drawing.Size(58, 55);
            this.KeyBoardButton2.StrIcon = null;
            this.KeyBoardButton2.TabIndex = 1;
            this.KeyBoardButton2.Text = "KeyBoardButton2";
            this.KeyBoardButton2.TiDanCount = 0;
            this.KeyBoardButton2.UseVisualStyleBackColor = false;
            this.KeyBoardButton2.Click += new System.EventHandler(this.KeyBoardButton_Click);
            // 
            // KeyBoardButton3
            // 
            this.KeyBoardButton3.BackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton3.Defalutbrush = System.Drawing.Color.Empty;
            this.KeyBoardButton3.FlatAppearance.BorderSize = 0;
            this.KeyBoardButton3.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton3.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyBoardButton3.fontBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton3.fontSize = 12;
            this.KeyBoardButton3.IsRound = false;
            this.KeyBoardButton3.IsUpper = false;
            this.KeyBoardButton3.KeyName = "8";
            this.KeyBoardButton3.KeyUID = null;
            this.KeyBoardButton3.Location = new System.Drawing.Point(74, 72);
            this.KeyBoardButton3.MoveBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton3.Name = "KeyBoardButton3";
            this.KeyBoardButton3.SelectBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton3.Size = new System.Drawing.Size(58, 55);
            this.KeyBoardButton3.StrIcon = null;
            this.KeyBoardButton3.TabIndex = 2;
            this.KeyBoardButton3.Text = "KeyBoardButton3";
            this.KeyBoardButton3.TiDanCount = 0;
            this.KeyBoardButton3.UseVisualStyleBackColor = false;
            this.KeyBoardButton3.Click += new System.EventHandler(this.KeyBoardButton_Click);
            // 
            // KeyBoardButton5
            // 
            this.KeyBoardButton5.BackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton5.Defalutbrush = System.Drawing.Color.Empty;
            this.KeyBoardButton5.FlatAppearance.BorderSize = 0;
            this.KeyBoardButton5.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton5.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyBoardButton5.fontBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton5.fontSize = 12;
            this.KeyBoardButton5.IsRound = false;
            this.KeyBoardButton5.IsUpper = false;
            this.KeyBoardButton5.KeyName = "9";
            this.KeyBoardButton5.KeyUID = null;
            this.KeyBoardButton5.Location = new System.Drawing.Point(140, 72);
            this.KeyBoardButton5.MoveBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton5.Name = "KeyBoardButton5";
            this.KeyBoardButton5.SelectBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton5.Size = new System.Drawing.Size(58, 55);
            this.KeyBoardButton5.StrIcon = null;
            this.KeyBoardButton5.TabIndex = 3;
            this.KeyBoardButton5.Text = "KeyBoardButton5";
            this.KeyBoardButton5.TiDanCount = 0;
            this.KeyBoardButton5.UseVisualStyleBackColor = false;
            this.KeyBoardButton5.Click += new System.EventHandler(this.KeyBoardButton_Click);
            // 
            // KeyBoardButton4
            // 
            this.KeyBoardButton4.BackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton4.BackgroundImageLayout = System.Windows.Forms.ImageLayout.None;
            this.KeyBoardButton4.Defalutbrush = System.Drawing.Color.Empty;
            this.KeyBoardButton4.FlatAppearance.BorderSize = 0;
            this.KeyBoardButton4.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton4.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyBoardButton4.fontBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton4.fontSize = 12;
            this.KeyBoardButton4.IsRound = false;
            this.KeyBoardButton4.IsUpper = false;
            this.KeyBoardButton4.KeyName = "删除";
            this.KeyBoardButton4.KeyUID = null;
            this.KeyBoardButton4.Location = new System.Drawing.Point(206, 9);
            this.KeyBoardButton4.MoveBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton4.Name = "KeyBoardButton4";
            this.KeyBoardButton4.SelectBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton4.Size = new System.Drawing.Size(58, 55);
            this.KeyBoardButton4.StrIcon = null;
            this.KeyBoardButton4.TabIndex = 4;
            this.KeyBoardButton4.Text = "KeyBoardButton4";
            this.KeyBoardButton4.TiDanCount = 0;
            this.KeyBoardButton4.UseVisualStyleBackColor = false;
            this.KeyBoardButton4.Click += new System.EventHandler(this.KeyBoardButton_Click);
            // 
            // KeyBoardButton9
            // 
            this.KeyBoardButton9.BackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton9.Defalutbrush = System.Drawing.Color.Empty;
            this.KeyBoardButton9.FlatAppearance.BorderSize = 0;
            this.KeyBoardButton9.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton9.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyBoardButton9.fontBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton9.fontSize = 12;
            this.KeyBoardButton9.IsRound = false;
            this.KeyBoardButton9.IsUpper = false;
            this.KeyBoardButton9.KeyName = "4";
            this.KeyBoardButton9.KeyUID = null;
            this.KeyBoardButton9.Location = new System.Drawing.Point(8, 135);
            this.KeyBoardButton9.MoveBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton9.Name = "KeyBoardButton9";
            this.KeyBoardButton9.SelectBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton9.Size = new System.Drawing.Size(58, 55);
            this.KeyBoardButton9.StrIcon = null;
            this.KeyBoardButton9.TabIndex = 5;
            this.KeyBoardButton9.Text = "KeyBoardButton9";
            this.KeyBoardButton9.TiDanCount = 0;
            this.KeyBoardButton9.UseVisualStyleBackColor = false;
            this.KeyBoardButton9.Click += new System.EventHandler(this.KeyBoardButton_Click);
            // 
            // KeyBoardButton8
            // 
            this.KeyBoardButton8.BackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton8.Defalutbrush = System.Drawing.Color.Empty;
            this.KeyBoardButton8.FlatAppearance.BorderSize = 0;
            this.KeyBoardButton8.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton8.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyBoardButton8.fontBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton8.fontSize = 12;
            this.KeyBoardButton8.IsRound = false;
            this.KeyBoardButton8.IsUpper = false;
            this.KeyBoardButton8.KeyName = "5";
            this.KeyBoardButton8.KeyUID = null;
            this.KeyBoardButton8.Location = new System.Drawing.Point(74, 135);
            this.KeyBoardButton8.MoveBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton8.Name = "KeyBoardButton8";
            this.KeyBoardButton8.SelectBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton8.Size = new System.Drawing.Size(58, 55);
            this.KeyBoardButton8.StrIcon = null;
            this.KeyBoardButton8.TabIndex = 6;
            this.KeyBoardButton8.Text = "KeyBoardButton8";
            this.KeyBoardButton8.TiDanCount = 0;
            this.KeyBoardButton8.UseVisualStyleBackColor = false;
            this.KeyBoardButton8.Click += new System.EventHandler(this.KeyBoardButton_Click);
            // 
            // KeyBoardButton7
            // 
            this.KeyBoardButton7.BackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton7.Defalutbrush = System.Drawing.Color.Empty;
            this.KeyBoardButton7.FlatAppearance.BorderSize = 0;
            this.KeyBoardButton7.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton7.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyBoardButton7.fontBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton7.fontSize = 12;
            this.KeyBoardButton7.IsRound = false;
            this.KeyBoardButton7.IsUpper = false;
            this.KeyBoardButton7.KeyName = "6";
            this.KeyBoardButton7.KeyUID = null;
            this.KeyBoardButton7.Location = new System.Drawing.Point(140, 135);
            this.KeyBoardButton7.MoveBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton7.Name = "KeyBoardButton7";
            this.KeyBoardButton7.SelectBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton7.Size = new System.Drawing.Size(58, 55);
            this.KeyBoardButton7.StrIcon = null;
            this.KeyBoardButton7.TabIndex = 7;
            this.KeyBoardButton7.Text = "KeyBoardButton7";
            this.KeyBoardButton7.TiDanCount = 0;
            this.KeyBoardButton7.UseVisualStyleBackColor = false;
            this.KeyBoardButton7.Click += new System.EventHandler(this.KeyBoardButton_Click);
            // 
            // btnWeiXin
            // 
            this.btnWeiXin.BackColor = System.Drawing.Color.Transparent;
            this.btnWeiXin.Defalutbrush = System.Drawing.Color.FromArgb(64, 165, 65);
            this.btnWeiXin.FlatAppearance.BorderSize = 0;
            this.btnWeiXin.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnWeiXin.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnWeiXin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnWeiXin.fontBrush = System.Drawing.Color.Empty;
            this.btnWeiXin.fontSize = 12;
            this.btnWeiXin.IsRound = false;
            this.btnWeiXin.IsUpper = false;
            this.btnWeiXin.KeyName = "微信";
            this.btnWeiXin.KeyUID = null;
            this.btnWeiXin.Location = new System.Drawing.Point(206, 135);
            this.btnWeiXin.MoveBrush = System.Drawing.Color.FromArgb(64, 165, 65);
            this.btnWeiXin.Name = "btnWeiXin";
            this.btnWeiXin.SelectBrush = System.Drawing.Color.FromArgb(64, 165, 65);
            this.btnWeiXin.Size = new System.Drawing.Size(59, 55);
            this.btnWeiXin.StrIcon = null;
            this.btnWeiXin.TabIndex = 23;
            this.btnWeiXin.Text = "KeyBoardButton6";
            this.btnWeiXin.TiDanCount = 0;
            this.btnWeiXin.UseVisualStyleBackColor = false;
            this.btnWeiXin.Click += new System.EventHandler(this.btnWeiXin_Click);
            // 
            // KeyBoardButton13
            // 
            this.KeyBoardButton13.BackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton13.Defalutbrush = System.Drawing.Color.Empty;
            this.KeyBoardButton13.FlatAppearance.BorderSize = 0;
            this.KeyBoardButton13.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton13.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton13.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyBoardButton13.fontBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton13.fontSize = 12;
            this.KeyBoardButton13.IsRound = false;
            this.KeyBoardButton13.IsUpper = false;
            this.KeyBoardButton13.KeyName = "1";
            this.KeyBoardButton13.KeyUID = null;
            this.KeyBoardButton13.Location = new System.Drawing.Point(8, 197);
            this.KeyBoardButton13.MoveBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton13.Name = "KeyBoardButton13";
            this.KeyBoardButton13.SelectBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton13.Size = new System.Drawing.Size(58, 55);
            this.KeyBoardButton13.StrIcon = null;
            this.KeyBoardButton13.TabIndex = 9;
            this.KeyBoardButton13.Text = "KeyBoardButton13";
            this.KeyBoardButton13.TiDanCount = 0;
            this.KeyBoardButton13.UseVisualStyleBackColor = false;
            this.KeyBoardButton13.Click += new System.EventHandler(this.KeyBoardButton_Click);
            // 
            // KeyBoardButton12
            // 
            this.KeyBoardButton12.BackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton12.Defalutbrush = System.Drawing.Color.Empty;
            this.KeyBoardButton12.FlatAppearance.BorderSize = 0;
            this.KeyBoardButton12.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton12.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton12.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyBoardButton12.fontBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton12.fontSize = 12;
            this.KeyBoardButton12.IsRound = false;
            this.KeyBoardButton12.IsUpper = false;
            this.KeyBoardButton12.KeyName = "2";
            this.KeyBoardButton12.KeyUID = null;
            this.KeyBoardButton12.Location = new System.Drawing.Point(74, 197);
            this.KeyBoardButton12.MoveBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton12.Name = "KeyBoardButton12";
            this.KeyBoardButton12.SelectBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton12.Size = new System.Drawing.Size(58, 55);
            this.KeyBoardButton12.StrIcon = null;
            this.KeyBoardButton12.TabIndex = 10;
            this.KeyBoardButton12.Text = "KeyBoardButton12";
            this.KeyBoardButton12.TiDanCount = 0;
            this.KeyBoardButton12.UseVisualStyleBackColor = false;
            this.KeyBoardButton12.Click += new System.EventHandler(this.KeyBoardButton_Click);
            // 
            // KeyBoardButton11
            // 
            this.KeyBoardButton11.BackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton11.Defalutbrush = System.Drawing.Color.Empty;
            this.KeyBoardButton11.FlatAppearance.BorderSize = 0;
            this.KeyBoardButton11.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton11.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton11.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyBoardButton11.fontBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton11.fontSize = 12;
            this.KeyBoardButton11.IsRound = false;
            this.KeyBoardButton11.IsUpper = false;
            this.KeyBoardButton11.KeyName = "3";
            this.KeyBoardButton11.KeyUID = null;
            this.KeyBoardButton11.Location = new System.Drawing.Point(140, 197);
            this.KeyBoardButton11.MoveBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton11.Name = "KeyBoardButton11";
            this.KeyBoardButton11.SelectBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton11.Size = new System.Drawing.Size(58, 55);
            this.KeyBoardButton11.StrIcon = null;
            this.KeyBoardButton11.TabIndex = 11;
            this.KeyBoardButton11.Text = "KeyBoardButton11";
            this.KeyBoardButton11.TiDanCount = 0;
            this.KeyBoardButton11.UseVisualStyleBackColor = false;
            this.KeyBoardButton11.Click += new System.EventHandler(this.KeyBoardButton_Click);
            // 
            // btnZhifuBao
            // 
            this.btnZhifuBao.BackColor = System.Drawing.Color.Transparent;
            this.btnZhifuBao.Defalutbrush = System.Drawing.Color.FromArgb(31, 157, 217);
            this.btnZhifuBao.FlatAppearance.BorderSize = 0;
            this.btnZhifuBao.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnZhifuBao.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnZhifuBao.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnZhifuBao.fontBrush = System.Drawing.Color.Empty;
            this.btnZhifuBao.fontSize = 12;
            this.btnZhifuBao.IsRound = false;
            this.btnZhifuBao.IsUpper = false;
            this.btnZhifuBao.KeyName = "支付宝";
            this.btnZhifuBao.KeyUID = null;
            this.btnZhifuBao.Location = new System.Drawing.Point(206, 197);
            this.btnZhifuBao.MoveBrush = System.Drawing.Color.FromArgb(31, 157, 217);
            this.btnZhifuBao.Name = "btnZhifuBao";
            this.btnZhifuBao.SelectBrush = System.Drawing.Color.FromArgb(31, 157, 217);
            this.btnZhifuBao.Size = new System.Drawing.Size(58, 55);
            this.btnZhifuBao.StrIcon = null;
            this.btnZhifuBao.TabIndex = 15;
            this.btnZhifuBao.Text = "KeyBoardButton15";
            this.btnZhifuBao.TiDanCount = 0;
            this.btnZhifuBao.UseVisualStyleBackColor = false;
            this.btnZhifuBao.Click += new System.EventHandler(this.btnZhifuBao_Click);
            // 
            // KeyBoardButton17
            // 
            this.KeyBoardButton17.BackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton17.Defalutbrush = System.Drawing.Color.Empty;
            this.KeyBoardButton17.FlatAppearance.BorderSize = 0;
            this.KeyBoardButton17.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton17.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton17.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyBoardButton17.fontBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton17.fontSize = 12;
            this.KeyBoardButton17.IsRound = false;
            this.KeyBoardButton17.IsUpper = false;
            this.KeyBoardButton17.KeyName = ".";
            this.KeyBoardButton17.KeyUID = null;
            this.KeyBoardButton17.Location = new System.Drawing.Point(8, 258);
            this.KeyBoardButton17.MoveBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton17.Name = "KeyBoardButton17";
            this.KeyBoardButton17.SelectBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton17.Size = new System.Drawing.Size(58, 55);
            this.KeyBoardButton17.StrIcon = null;
            this.KeyBoardButton17.TabIndex = 13;
            this.KeyBoardButton17.Text = "KeyBoardButton17";
            this.KeyBoardButton17.TiDanCount = 0;
            this.KeyBoardButton17.UseVisualStyleBackColor = false;
            this.KeyBoardButton17.Click += new System.EventHandler(this.KeyBoardButton_Click);
            // 
            // KeyBoardButton16
            // 
            this.KeyBoardButton16.BackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton16.Defalutbrush = System.Drawing.Color.Empty;
            this.KeyBoardButton16.FlatAppearance.BorderSize = 0;
            this.KeyBoardButton16.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton16.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KeyBoardButton16.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KeyBoardButton16.fontBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton16.fontSize = 12;
            this.KeyBoardButton16.IsRound = false;
            this.KeyBoardButton16.IsUpper = false;
            this.KeyBoardButton16.KeyName = "0";
            this.KeyBoardButton16.KeyUID = null;
            this.KeyBoardButton16.Location = new System.Drawing.Point(74, 258);
            this.KeyBoardButton16.MoveBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton16.Name = "KeyBoardButton16";
            this.KeyBoardButton16.SelectBrush = System.Drawing.Color.Empty;
            this.KeyBoardButton16.Size = new System.Drawing.Size(58, 55);
            this.KeyBoardButton16.StrIcon = null;
            this.KeyBoardButton16.TabIndex = 14;
            this.KeyBoardButton16.Text = "KeyBoardButton16";
            this.KeyBoardButton16.TiDanCount = 0;
            this.KeyBoardButton16.UseVisualStyleBackColor = false;
            this.KeyBoardButton16.Click += new System.EventHandler(this.KeyBoardButton_Click);
            // 
            // btnXianJin
            // 
            this.btnXianJin.BackColor = System.Drawing.Color.Transparent;
            this.btnXianJin.Defalutbrush = System.Drawing.Color.FromArgb(255, 171, 30);
            this.btnXianJin.FlatAppearance.BorderSize = 0;
            this.btnXianJin.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnXianJin.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnXianJin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnXianJin.fontBrush = System.Drawing.Color.Empty;
            this.btnXianJin.fontSize = 12;
            this.btnXianJin.IsRound = false;
            this.btnXianJin.IsUpper = false;
            this.btnXianJin.KeyName = "现金\r\n";
            this.btnXianJin.KeyUID = null;
            this.btnXianJin.Location = new System.Drawing.Point(140, 258);
            this.btnXianJin.MoveBrush = System.Drawing.Color.FromArgb(255, 171, 30);
            this.btnXianJin.Name = "btnXianJin";
            this.btnXianJin.SelectBrush = System.Drawing.Color.FromArgb(255, 171, 30);
            this.btnXianJin.Size = new System.Drawing.Size(59, 55);
            this.btnXianJin.StrIcon = null;
            this.btnXianJin.TabIndex = 12;
            this.btnXianJin.TiDanCount = 0;
            this.btnXianJin.UseVisualStyleBackColor = false;
            this.btnXianJin.Click += new System.EventHandler(this.btnXianJin_Click);
            // 
            // btnMore
            // 
            this.btnMore.BackColor = System.Drawing.Color.Transparent;
            this.btnMore.Defalutbrush = System.Drawing.Color.FromArgb(255, 102, 0);
            this.btnMore.FlatAppearance.BorderSize = 0;
            this.btnMore.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMore.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnMore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMore.fontBrush = System.Drawing.Color.Empty;
            this.btnMore.fontSize = 12;
            this.btnMore.IsRound = false;
            this.btnMore.IsUpper = false;
            this.btnMore.KeyName = "结账";
            this.btnMore.KeyUID = null;
            this.btnMore.Location = new System.Drawing.Point(207, 258);
            this.btnMore.MoveBrush = System.Drawing.Color.FromArgb(255, 102, 0);
            this.btnMore.Name = "btnMore";
            this.btnMore.SelectBrush = System.Drawing.Color.FromArgb(255, 102, 0);
            this.btnMore.Size = new System.Drawing.Size(58, 55);
            this.btnMore.StrIcon = null;
            this.btnMore.TabIndex = 18;
            this.btnMore.Text = "KeyBoardButton18";
            this.btnMore.TiDanCount = 0;
            this.btnMore.UseVisualStyleBackColor = false;
            this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
            // 
            // PayControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(53, 50, 49);
            this.Controls.Add(this.KeyBoardButton22);
            this.Controls.Add(this.KeyBoardButton21);
            this.Controls.Add(this.KeyBoardButton20);
            this.Controls.Add(this.KeyBoardButton4);
            this.Controls.Add(this.KeyBoardButton2);
            this.Controls.Add(this.KeyBoardButton3);
            this.Controls.Add(this.KeyBoardButton5);
            this.Controls.Add(this.btnHuiYuan);
            this.Controls.Add(this.KeyBoardButton9);
            this.Controls.Add(this.KeyBoardButton8);
            this.Controls.Add(this.KeyBoardButton7);
            this.Controls.Add(this.btnWeiXin);
            this.Controls.Add(this.KeyBoardButton13);
            this.Controls.Add(this.KeyBoardButton12);
            this.Controls.Add(this.KeyBoardButton11);
            this.Controls.Add(this.btnZhifuBao);
            this.Controls.Add(this.KeyBoardButton17);
            this.Controls.Add(this.KeyBoardButton16);
            this.Controls.Add(this.btnXianJin);
            this.Controls.Add(this.btnMore);
            this.DoubleBuffered = true;
            this.Name = "PayControl";
            this.Size = new System.Drawing.Size(270, 320);
            this.Load += new System.EventHandler(this.PayControl_Load);
            this.SizeChanged += new System.EventHandler(this.PayControl_SizeChanged);
            this.ResumeLayout(false);

        }

        #endregion

        private AlsaTec.ShouYin.customerControl.KeyBoardButton KeyBoardButton2;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton KeyBoardButton3;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton KeyBoardButton4;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton KeyBoardButton5;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton KeyBoardButton7;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton KeyBoardButton8;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton KeyBoardButton9;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton btnXianJin;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton KeyBoardButton11;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton KeyBoardButton12;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton KeyBoardButton13;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton btnZhifuBao;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton KeyBoardButton16;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton KeyBoardButton17;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton btnMore;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton KeyBoardButton20;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton KeyBoardButton21;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton KeyBoardButton22;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton btnWeiXin;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton btnHuiYuan;
    }
}

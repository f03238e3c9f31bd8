namespace AlsaTec.OEMForm
{
    partial class FormSetColorForDesk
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
            this.txtMainBGColor = new System.Windows.Forms.TextBox();
            this.lblDishType = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtKongTaiBGColor = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.txtKaiTaiBGColor = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtDuiZhangDanBGColor = new System.Windows.Forms.TextBox();
            this.btnDelete = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.btnSave = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.btnCancel = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.btnDuiZhangDanBGColorDel = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.btnDuiZhangDanBGColor = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.KaiTaiBGColorDel = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.btnKaiTaiBGColor = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.btnKongTaiBGColorDel = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.btnKongTaiBGColor = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.btnMainBGColorDel = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.btnMainBGColor = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.lableTitle = new System.Windows.Forms.Label();
            this.keyBoardButton1 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.SuspendLayout();
            // 
            // txtMainBGColor
            // 
            this.txtMainBGColor.BackColor = System.Drawing.SystemColors.Menu;
            this.txtMainBGColor.Enabled = false;
            this.txtMainBGColor.Font = new System.Drawing.Font("宋体", 14F);
            this.txtMainBGColor.Location = new System.Drawing.Point(125, 81);
            this.txtMainBGColor.Name = "txtMainBGColor";
            this.txtMainBGColor.Size = new System.Drawing.Size(118, 29);
            this.txtMainBGColor.TabIndex = 1;
            // 
            // lblDishType
            // 
            this.lblDishType.AutoSize = true;
            this.lblDishType.Font = new System.Drawing.Font("宋体", 12F);
            this.lblDishType.Location = new System.Drawing.Point(14, 87);
            this.lblDishType.Name = "lblDishType";
            this.lblDishType.Size = new System.Drawing.Size(96, 16);
            this.lblDishType.TabIndex = 73;
            this.lblDishType.Text = "主界面背景:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("宋体", 12F);
            this.label1.Location = new System.Drawing.Point(14, 128);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 16);
            this.label1.TabIndex = 77;
            this.label1.Text = "空台背景:";
            // 
            // txtKongTaiBGColor
            // 
            this.txtKongTaiBGColor.BackColor = System.Drawing.SystemColors.Menu;
            this.txtKongTaiBGColor.Enabled = false;
            this.txtKongTaiBGColor.Font = new System.Drawing.Font("宋体", 14F);
            this.txtKongTaiBGColor.Location = new System.Drawing.Point(125, 122);
            this.txtKongTaiBGColor.Name = "txtKongTaiBGColor";
            this.txtKongTaiBGColor.Size = new System.Drawing.Size(118, 29);
            this.txtKongTaiBGColor.TabIndex = 76;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 12F);
            this.label2.Location = new System.Drawing.Point(14, 168);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 16);
            this.label2.TabIndex = 81;
            this.label2.Text = "开台背景:";
            // 
            // txtKaiTaiBGColor
            // 
            this.txtKaiTaiBGColor.BackColor = System.Drawing.SystemColors.Menu;
            this.txtKaiTaiBGColor.Enabled = false;
            this.txtKaiTaiBGColor.Font = new System.Drawing.Font("宋体", 14F);
            this.txtKaiTaiBGColor.Location = new System.Drawing.Point(125, 162);
            this.txtKaiTaiBGColor.Name = "txtKaiTaiBGColor";
            this.txtKaiTaiBGColor.Size = new System.Drawing.Size(118, 29);
            this.txtKaiTaiBGColor.TabIndex = 80;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("宋体", 12F);
            this.label3.Location = new System.Drawing.Point(14, 208);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(96, 16);
            this.label3.TabIndex = 85;
            this.label3.Text = "对账单背景:";
            // 
            // txtDuiZhangDanBGColor
            // 
            this.txtDuiZhangDanBGColor.BackColor = System.Drawing.SystemColors.Menu;
            this.txtDuiZhangDanBGColor.Enabled = false;
            this.txtDuiZhangDanBGColor.Font = new System.Drawing.Font("宋体", 14F);
            this.txtDuiZhangDanBGColor.Location = new System.Drawing.Point(125, 202);
            this.txtDuiZhangDanBGColor.Name = "txtDuiZhangDanBGColor";
            this.txtDuiZhangDanBGColor.Size = new System.Drawing.Size(118, 29);
            this.txtDuiZhangDanBGColor.TabIndex = 84;
            // 
            // btnDelete
            // 
            this.btnDelete.BackColor = System.Drawing.Color.Transparent;
            this.btnDelete.DefaultBackColor = System.Drawing.Color.Gainsboro;
            this.btnDelete.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnDelete.FlatAppearance.BorderSize = 0;
            this.btnDelete.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDelete.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDelete.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnDelete.ForeColor = System.Drawing.Color.DimGray;
            this.btnDelete.LeftBottomIsRound = false;
            this.btnDelete.LeftTopIsRound = false;
            this.btnDelete.Location = new System.Drawing.Point(70, 265);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.RightBottomIsRound = false;
            this.btnDelete.RightTopIsRound = false;
            this.btnDelete.Size = new System.Drawing.Size(100, 40);
            this.btnDelete.TabIndex = 62;
            this.btnDelete.Text = "删除设置";
            this.btnDelete.UseVisualStyleBackColor = false;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.Transparent;
            this.btnSave.DefaultBackColor = System.Drawing.Color.FromArgb(255, 127, 0);
            this.btnSave.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnSave.ForeColor = System.Drawing.Color.White;
            this.btnSave.LeftBottomIsRound = false;
            this.btnSave.LeftTopIsRound = false;
            this.btnSave.Location = new System.Drawing.Point(278, 265);
            this.btnSave.Name = "btnSave";
            this.btnSave.RightBottomIsRound = false;
            this.btnSave.RightTopIsRound = false;
            this.btnSave.Size = new System.Drawing.Size(100, 40);
            this.btnSave.TabIndex = 61;
            this.btnSave.Text = "✔保存";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.DefaultBackColor = System.Drawing.Color.Gainsboro;
            this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnCancel.ForeColor = System.Drawing.Color.DimGray;
            this.btnCancel.LeftBottomIsRound = false;
            this.btnCancel.LeftTopIsRound = false;
            this.btnCancel.Location = new System.Drawing.Point(175, 265);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightBottomIsRound = false;
            this.btnCancel.RightTopIsRound = false;
            this.btnCancel.Size = new System.Drawing.Size(100, 40);
            this.btnCancel.TabIndex = 60;
            this.btnCancel.Text = "X 取消";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnDuiZhangDanBGColorDel
            // 
            this.btnDuiZhangDanBGColorDel.BackColor = System.Drawing.Color.Transparent;
            this.btnDuiZhangDanBGColorDel.DefaultBackColor = System.Drawing.SystemColors.ControlDark;
            this.btnDuiZhangDanBGColorDel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnDuiZhangDanBGColorDel.FlatAppearance.BorderSize = 0;
            this.btnDuiZhangDanBGColorDel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDuiZhangDanBGColorDel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDuiZhangDanBGColorDel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDuiZhangDanBGColorDel.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.btnDuiZhangDanBGColorDel.ForeColor = System.Drawing.SystemColors.Desktop;
            this.btnDuiZhangDanBGColorDel.LeftBottomIsRound = false;
            this.btnDuiZhangDanBGColorDel.LeftTopIsRound = false;
            this.btnDuiZhangDanBGColorDel.Location = new System.Drawing.Point(340, 201);
            this.btnDuiZhangDanBGColorDel.Name = "btnDuiZhangDanBGColorDel";
            this.btnDuiZhangDanBGColorDel.RightBottomIsRound = false;
            this.btnDuiZhangDanBGColorDel.RightTopIsRound = false;
            this.btnDuiZhangDanBGColorDel.Size = new System.Drawing.Size(39, 30);
            this.btnDuiZhangDanBGColorDel.TabIndex = 87;
            this.btnDuiZhangDanBGColorDel.Text = "删";
            this.btnDuiZhangDanBGColorDel.UseVisualStyleBackColor = false;
            this.btnDuiZhangDanBGColorDel.Click += new System.EventHandler(this.btnDuiZhangDanBGColorDel_Click);
            // 
            // btnDuiZhangDanBGColor
            // 
            this.btnDuiZhangDanBGColor.BackColor = System.Drawing.Color.Transparent;
            this.btnDuiZhangDanBGColor.DefaultBackColor = System.Drawing.Color.FromArgb(255, 102, 0);
            this.btnDuiZhangDanBGColor.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnDuiZhangDanBGColor.FlatAppearance.BorderSize = 0;
            this.btnDuiZhangDanBGColor.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDuiZhangDanBGColor.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDuiZhangDanBGColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDuiZhangDanBGColor.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.btnDuiZhangDanBGColor.ForeColor = System.Drawing.Color.White;
            this.btnDuiZhangDanBGColor.LeftBottomIsRound = false;
            this.btnDuiZhangDanBGColor.LeftTopIsRound = false;
            this.btnDuiZhangDanBGColor.Location = new System.Drawing.Point(249, 201);
            this.btnDuiZhangDanBGColor.Name = "btnDuiZhangDanBGColor";
            this.btnDuiZhangDanBGColor.RightBottomIsRound = false;
            this.btnDuiZhangDanBGColor.RightTopIsRound = false;
            this.btnDuiZhangDanBGColor.Size = new System.Drawing.Size(89, 30);
            this.btnDuiZhangDanBGColor.TabIndex = 86;
            this.btnDuiZhangDanBGColor.Text = "点击选色";
            this.btnDuiZhangDanBGColor.UseVisualStyleBackColor = false;
            this.btnDuiZhangDanBGColor.Click += new System.EventHandler(this.btnDuiZhangDanBGColor_Click);
            // 
            // KaiTaiBGColorDel
            // 
            this.KaiTaiBGColorDel.BackColor = System.Drawing.Color.Transparent;
            this.KaiTaiBGColorDel.DefaultBackColor = System.Drawing.SystemColors.ControlDark;
            this.KaiTaiBGColorDel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.KaiTaiBGColorDel.FlatAppearance.BorderSize = 0;
            this.KaiTaiBGColorDel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.KaiTaiBGColorDel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.KaiTaiBGColorDel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.KaiTaiBGColorDel.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.KaiTaiBGColorDel.ForeColor = System.Drawing.Color.Black;
            this.KaiTaiBGColorDel.LeftBottomIsRound = false;
            this.KaiTaiBGColorDel.LeftTopIsRound = false;
            this.KaiTaiBGColorDel.Location = new System.Drawing.Point(340, 161);
            this.KaiTaiBGColorDel.Name = "KaiTaiBGColorDel";
            this.KaiTaiBGColorDel.RightBottomIsRound = false;
            this.KaiTaiBGColorDel.RightTopIsRound = false;
            this.KaiTaiBGColorDel.Size = new System.Drawing.Size(39, 30);
            this.KaiTaiBGColorDel.TabIndex = 83;
            this.KaiTaiBGColorDel.Text = "删";
            this.KaiTaiBGColorDel.UseVisualStyleBackColor = false;
            this.KaiTaiBGColorDel.Click += new System.EventHandler(this.KaiTaiBGColorDel_Click);
            // 
            // btnKaiTaiBGColor
            // 
            this.btnKaiTaiBGColor.BackColor = System.Drawing.Color.Transparent;
            this.btnKaiTaiBGColor.DefaultBackColor = System.Drawing.Color.FromArgb(255, 102, 0);
            this.btnKaiTaiBGColor.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnKaiTaiBGColor.FlatAppearance.BorderSize = 0;
            this.btnKaiTaiBGColor.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnKaiTaiBGColor.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnKaiTaiBGColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnKaiTaiBGColor.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.btnKaiTaiBGColor.ForeColor = System.Drawing.Color.White;
            this.btnKaiTaiBGColor.LeftBottomIsRound = false;
            this.btnKaiTaiBGColor.LeftTopIsRound = false;
            this.btnKaiTaiBGColor.Location = new System.Drawing.Point(249, 161);
            this.btnKaiTaiBGColor.Name = "btnKaiTaiBGColor";
            this.btnKaiTaiBGColor.RightBottomIsRound = false;
            this.btnKaiTaiBGColor.RightTopIsRound = false;
            this.btnKaiTaiBGColor.Size = new System.Drawing.Size(89, 30);
            this.btnKaiTaiBGColor.TabIndex = 82;
            this.btnKaiTaiBGColor.Text = "点击选色";
            this.btnKaiTaiBGColor.UseVisualStyleBackColor = false;
            this.btnKaiTaiBGColor.Click += new System.EventHandler(this.btnKaiTaiBGColor_Click);
            // 
            // btnKongTaiBGColorDel
            // 
            this.btnKongTaiBGColorDel.BackColor = System.Drawing.Color.Transparent;
            this.btnKongTaiBGColorDel.DefaultBackColor = System.Drawing.SystemColors.ControlDark;
            this.btnKongTaiBGColorDel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnKongTaiBGColorDel.FlatAppearance.BorderSize = 0;
            this.btnKongTaiBGColorDel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnKongTaiBGColorDel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnKongTaiBGColorDel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnKongTaiBGColorDel.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.btnKongTaiBGColorDel.ForeColor = System.Drawing.Color.Black;
            this.btnKongTaiBGColorDel.LeftBottomIsRound = false;
            this.btnKongTaiBGColorDel.LeftTopIsRound = false;
            this.btnKongTaiBGColorDel.Location = new System.Drawing.Point(340, 121);
            this.btnKongTaiBGColorDel.Name = "btnKongTaiBGColorDel";
            this.btnKongTaiBGColorDel.RightBottomIsRound = false;
            this.btnKongTaiBGColorDel.RightTopIsRound = false;
            this.btnKongTaiBGColorDel.Size = new System.Drawing.Size(39, 30);
            this.btnKongTaiBGColorDel.TabIndex = 79;
            this.btnKongTaiBGColorDel.Text = "删";
            this.btnKongTaiBGColorDel.UseVisualStyleBackColor = false;
            this.btnKongTaiBGColorDel.Click += new System.EventHandler(this.btnKongTaiBGColorDel_Click);
            // 
            // btnKongTaiBGColor
            // 
            this.btnKongTaiBGColor.BackColor = System.Drawing.Color.Transparent;
            this.btnKongTaiBGColor.DefaultBackColor = System.Drawing.Color.FromArgb(255, 102, 0);
            this.btnKongTaiBGColor.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnKongTaiBGColor.FlatAppearance.BorderSize = 0;
            this.btnKongTaiBGColor.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnKongTaiBGColor.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnKongTaiBGColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnKongTaiBGColor.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.btnKongTaiBGColor.ForeColor = System.Drawing.Color.White;
            this.btnKongTaiBGColor.LeftBottomIsRound = false;
            this.btnKongTaiBGColor.LeftTopIsRound = false;
            this.btnKongTaiBGColor.Location = new System.Drawing.Point(249, 121);
            this.btnKongTaiBGColor.Name = "btnKongTaiBGColor";
            this.btnKongTaiBGColor.RightBottomIsRound = false;
            this.btnKongTaiBGColor.RightTopIsRound = false;
            this.btnKongTaiBGColor.Size = new System.Drawing.Size(89, 30);
            this.btnKongTaiBGColor.TabIndex = 78;
            this.btnKongTaiBGColor.Text = "点击选色";
            this.btnKongTaiBGColor.UseVisualStyleBackColor = false;
            this.btnKongTaiBGColor.Click += new System.EventHandler(this.btnKongTaiBGColor_Click);
            // 
            // btnMainBGColorDel
            // 
            this.btnMainBGColorDel.BackColor = System.Drawing.Color.Transparent;
            this.btnMainBGColorDel.DefaultBackColor = System.Drawing.SystemColors.ControlDark;
            this.btnMainBGColorDel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnMainBGColorDel.FlatAppearance.BorderSize = 0;
            this.btnMainBGColorDel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMainBGColorDel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnMainBGColorDel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMainBGColorDel.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.btnMainBGColorDel.ForeColor = System.Drawing.Color.Black;
            this.btnMainBGColorDel.LeftBottomIsRound = false;
            this.btnMainBGColorDel.LeftTopIsRound = false;
            this.btnMainBGColorDel.Location = new System.Drawing.Point(340, 80);
            this.btnMainBGColorDel.Name = "btnMainBGColorDel";
            this.btnMainBGColorDel.RightBottomIsRound = false;
            this.btnMainBGColorDel.RightTopIsRound = false;
            this.btnMainBGColorDel.Size = new System.Drawing.Size(39, 30);
            this.btnMainBGColorDel.TabIndex = 75;
            this.btnMainBGColorDel.Text = "删";
            this.btnMainBGColorDel.UseVisualStyleBackColor = false;
            this.btnMainBGColorDel.Click += new System.EventHandler(this.btnMainBGColorDel_Click);
            // 
            // btnMainBGColor
            // 
            this.btnMainBGColor.BackColor = System.Drawing.Color.Transparent;
            this.btnMainBGColor.DefaultBackColor = System.Drawing.Color.FromArgb(255, 102, 0);
            this.btnMainBGColor.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnMainBGColor.FlatAppearance.BorderSize = 0;
            this.btnMainBGColor.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMainBGColor.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnMainBGColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMainBGColor.Font = new System.Drawing.Font("微软雅黑", 11F);
            this.btnMainBGColor.ForeColor = System.Drawing.Color.White;
            this.btnMainBGColor.LeftBottomIsRound = false;
            this.btnMainBGColor.LeftTopIsRound = false;
            this.btnMainBGColor.Location = new System.Drawing.Point(249, 80);
            this.btnMainBGColor.Name = "btnMainBGColor";
            this.btnMainBGColor.RightBottomIsRound = false;
            this.btnMainBGColor.RightTopIsRound = false;
            this.btnMainBGColor.Size = new System.Drawing.Size(89, 30);
            this.btnMainBGColor.TabIndex = 74;
            this.btnMainBGColor.Text = "点击选色";
            this.btnMainBGColor.UseVisualStyleBackColor = false;
            this.btnMainBGColor.Click += new System.EventHandler(this.btnMainBGColor_Click);
            // 
            // lableTitle
            // 
            this.lableTitle.AutoSize = true;
            this.lableTitle.BackColor = System.Drawing.Color.FromArgb(244, 245, 249);
            this.lableTitle.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.lableTitle.ForeColor = System.Drawing.Color.FromArgb(62, 58, 57);
            this.lableTitle.Location = new System.Drawing.Point(11, 19);
            this.lableTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lableTitle.Name = "lableTitle";
            this.lableTitle.Size = new System.Drawing.Size(126, 25);
            this.lableTitle.TabIndex = 88;
            this.lableTitle.Text = "中餐颜色设置";
            // 
            // keyBoardButton1
            // 
            this.keyBoardButton1.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardButton1.Defalutbrush = System.Drawing.Color.FromArgb(244, 245, 249);
            this.keyBoardButton1.FlatAppearance.BorderSize = 0;
            this.keyBoardButton1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardButton1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardButton1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardButton1.fontBrush = System.Drawing.Color.FromArgb(179, 179, 180);
            this.keyBoardButton1.fontSize = 24;
            this.keyBoardButton1.IsRound = true;
            this.keyBoardButton1.IsUpper = false;
            this.keyBoardButton1.KeyName = "╳";
            this.keyBoardButton1.KeyUID = null;
            this.keyBoardButton1.Location = new System.Drawing.Point(344, 12);
            this.keyBoardButton1.MoveBrush = System.Drawing.Color.Empty;
            this.keyBoardButton1.Name = "keyBoardButton1";
            this.keyBoardButton1.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardButton1.Size = new System.Drawing.Size(35, 35);
            this.keyBoardButton1.StrIcon = null;
            this.keyBoardButton1.TabIndex = 89;
            this.keyBoardButton1.Text = "payButton1";
            this.keyBoardButton1.TiDanCount = 0;
            this.keyBoardButton1.UseVisualStyleBackColor = false;
            this.keyBoardButton1.Click += new System.EventHandler(this.keyBoardButton1_Click);
            // 
            // FormSetColorForDesk
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(397, 324);
            this.Controls.Add(this.keyBoardButton1);
            this.Controls.Add(this.lableTitle);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnDuiZhangDanBGColorDel);
            this.Controls.Add(this.btnDuiZhangDanBGColor);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtDuiZhangDanBGColor);
            this.Controls.Add(this.KaiTaiBGColorDel);
            this.Controls.Add(this.btnKaiTaiBGColor);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.txtKaiTaiBGColor);
            this.Controls.Add(this.btnKongTaiBGColorDel);
            this.Controls.Add(this.btnKongTaiBGColor);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtKongTaiBGColor);
            this.Controls.Add(this.btnMainBGColorDel);
            this.Controls.Add(this.btnMainBGColor);
            this.Controls.Add(this.lblDishType);
            this.Controls.Add(this.txtMainBGColor);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSetColorForDesk";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "中餐颜色设置";
            this.Load += new System.EventHandler(this.FormSetColorForDesk_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormSetColorForDesk_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TextBox txtMainBGColor;
        private System.Windows.Forms.Label lblDishType;
        private AlsaTec.ShouYin.customerControl.CommonButton btnMainBGColor;
        private AlsaTec.ShouYin.customerControl.CommonButton btnMainBGColorDel;
        private AlsaTec.ShouYin.customerControl.CommonButton btnKongTaiBGColorDel;
        private AlsaTec.ShouYin.customerControl.CommonButton btnKongTaiBGColor;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtKongTaiBGColor;
        private AlsaTec.ShouYin.customerControl.CommonButton KaiTaiBGColorDel;
        private AlsaTec.ShouYin.customerControl.CommonButton btnKaiTaiBGColor;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox txtKaiTaiBGColor;
        private AlsaTec.ShouYin.customerControl.CommonButton btnDuiZhangDanBGColorDel;
        private AlsaTec.ShouYin.customerControl.CommonButton btnDuiZhangDanBGColor;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtDuiZhangDanBGColor;
        private AlsaTec.ShouYin.customerControl.CommonButton btnDelete;
        private AlsaTec.ShouYin.customerControl.CommonButton btnSave;
        private AlsaTec.ShouYin.customerControl.CommonButton btnCancel;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private System.Windows.Forms.Label lableTitle;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton keyBoardButton1;
    }
}

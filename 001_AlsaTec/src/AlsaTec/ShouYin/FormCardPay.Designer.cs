namespace AlsaTec.ShouYin
{
    partial class FormCardPay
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
            this.txtCardNo = new System.Windows.Forms.TextBox();
            this.txtMoney = new System.Windows.Forms.TextBox();
            this.txtPassWord = new System.Windows.Forms.TextBox();
            this.spName = new System.Windows.Forms.Label();
            this.spCardType = new System.Windows.Forms.Label();
            this.spMoney = new System.Windows.Forms.Label();
            this.spCard = new System.Windows.Forms.Label();
            this.spJiFen = new System.Windows.Forms.Label();
            this.spLevel = new System.Windows.Forms.Label();
            this.spFPLimit = new System.Windows.Forms.Label();
            this.lblMoney = new System.Windows.Forms.Label();
            this.lblCard = new System.Windows.Forms.Label();
            this.lblPW = new System.Windows.Forms.Label();
            this.spStoreName = new System.Windows.Forms.Label();
            this.spZheKou = new System.Windows.Forms.Label();
            this.spYouHuiQuan = new System.Windows.Forms.Label();
            this.imgMember = new System.Windows.Forms.PictureBox();
            this.listCard = new System.Windows.Forms.ListBox();
            this.btnCancelZheKou = new System.Windows.Forms.PictureBox();
            this.btnCancel = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.btnXF = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.btnClose = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.btnReadCard = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.editNumControl1 = new AlsaTec.ShouYin.userControl.EditNumControl();
            ((System.ComponentModel.ISupportInitialize)(this.imgMember)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancelZheKou)).BeginInit();
            this.SuspendLayout();
            // 
            // lableTitle
            // 
            this.lableTitle.AutoSize = true;
            this.lableTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.lableTitle.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lableTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.lableTitle.Location = new System.Drawing.Point(364, 25);
            this.lableTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lableTitle.Name = "lableTitle";
            this.lableTitle.Size = new System.Drawing.Size(152, 21);
            this.lableTitle.TabIndex = 6;
            this.lableTitle.Text = "会员消费--待收金额";
            // 
            // txtCardNo
            // 
            this.txtCardNo.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(239)))));
            this.txtCardNo.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtCardNo.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtCardNo.ForeColor = System.Drawing.Color.Black;
            this.txtCardNo.Location = new System.Drawing.Point(93, 146);
            this.txtCardNo.Name = "txtCardNo";
            this.txtCardNo.Size = new System.Drawing.Size(259, 25);
            this.txtCardNo.TabIndex = 1;
            this.txtCardNo.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txtCardNo_MouseClick);
            this.txtCardNo.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtMoney_MouseClick);
            // 
            // txtMoney
            // 
            this.txtMoney.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(239)))));
            this.txtMoney.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMoney.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtMoney.ForeColor = System.Drawing.Color.Black;
            this.txtMoney.Location = new System.Drawing.Point(93, 91);
            this.txtMoney.Name = "txtMoney";
            this.txtMoney.Size = new System.Drawing.Size(312, 25);
            this.txtMoney.TabIndex = 0;
            this.txtMoney.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txtMoney_MouseClick);
            this.txtMoney.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtMoney_MouseClick);
            // 
            // txtPassWord
            // 
            this.txtPassWord.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(239)))));
            this.txtPassWord.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtPassWord.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtPassWord.ForeColor = System.Drawing.Color.Black;
            this.txtPassWord.Location = new System.Drawing.Point(93, 198);
            this.txtPassWord.Name = "txtPassWord";
            this.txtPassWord.PasswordChar = '*';
            this.txtPassWord.Size = new System.Drawing.Size(312, 25);
            this.txtPassWord.TabIndex = 9;
            this.txtPassWord.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txtPassWord_MouseClick);
            this.txtPassWord.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtMoney_MouseClick);
            // 
            // spName
            // 
            this.spName.AutoSize = true;
            this.spName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.spName.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.spName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.spName.Location = new System.Drawing.Point(39, 253);
            this.spName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.spName.Name = "spName";
            this.spName.Size = new System.Drawing.Size(69, 20);
            this.spName.TabIndex = 10;
            this.spName.Text = "持卡人：";
            // 
            // spCardType
            // 
            this.spCardType.AutoSize = true;
            this.spCardType.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.spCardType.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.spCardType.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.spCardType.Location = new System.Drawing.Point(268, 253);
            this.spCardType.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.spCardType.Name = "spCardType";
            this.spCardType.Size = new System.Drawing.Size(69, 20);
            this.spCardType.TabIndex = 11;
            this.spCardType.Text = "卡类型：";
            // 
            // spMoney
            // 
            this.spMoney.AutoSize = true;
            this.spMoney.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.spMoney.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.spMoney.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.spMoney.Location = new System.Drawing.Point(268, 284);
            this.spMoney.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.spMoney.Name = "spMoney";
            this.spMoney.Size = new System.Drawing.Size(54, 20);
            this.spMoney.TabIndex = 13;
            this.spMoney.Text = "余额：";
            // 
            // spCard
            // 
            this.spCard.AutoSize = true;
            this.spCard.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.spCard.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.spCard.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.spCard.Location = new System.Drawing.Point(39, 284);
            this.spCard.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.spCard.Name = "spCard";
            this.spCard.Size = new System.Drawing.Size(54, 20);
            this.spCard.TabIndex = 12;
            this.spCard.Text = "卡号：";
            // 
            // spJiFen
            // 
            this.spJiFen.AutoSize = true;
            this.spJiFen.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.spJiFen.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.spJiFen.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.spJiFen.Location = new System.Drawing.Point(268, 315);
            this.spJiFen.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.spJiFen.Name = "spJiFen";
            this.spJiFen.Size = new System.Drawing.Size(54, 20);
            this.spJiFen.TabIndex = 15;
            this.spJiFen.Text = "积分：";
            // 
            // spLevel
            // 
            this.spLevel.AutoSize = true;
            this.spLevel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.spLevel.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.spLevel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.spLevel.Location = new System.Drawing.Point(39, 315);
            this.spLevel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.spLevel.Name = "spLevel";
            this.spLevel.Size = new System.Drawing.Size(69, 20);
            this.spLevel.TabIndex = 14;
            this.spLevel.Text = "卡等级：";
            // 
            // spFPLimit
            // 
            this.spFPLimit.AutoSize = true;
            this.spFPLimit.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.spFPLimit.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.spFPLimit.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.spFPLimit.Location = new System.Drawing.Point(39, 346);
            this.spFPLimit.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.spFPLimit.Name = "spFPLimit";
            this.spFPLimit.Size = new System.Drawing.Size(84, 20);
            this.spFPLimit.TabIndex = 16;
            this.spFPLimit.Text = "发票额度：";
            // 
            // lblMoney
            // 
            this.lblMoney.AutoSize = true;
            this.lblMoney.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(239)))));
            this.lblMoney.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblMoney.ForeColor = System.Drawing.Color.Black;
            this.lblMoney.Location = new System.Drawing.Point(41, 94);
            this.lblMoney.Name = "lblMoney";
            this.lblMoney.Size = new System.Drawing.Size(42, 21);
            this.lblMoney.TabIndex = 19;
            this.lblMoney.Text = "金额";
            this.lblMoney.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCard
            // 
            this.lblCard.AutoSize = true;
            this.lblCard.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(239)))));
            this.lblCard.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblCard.ForeColor = System.Drawing.Color.Black;
            this.lblCard.Location = new System.Drawing.Point(41, 146);
            this.lblCard.Name = "lblCard";
            this.lblCard.Size = new System.Drawing.Size(42, 21);
            this.lblCard.TabIndex = 18;
            this.lblCard.Text = "卡号";
            this.lblCard.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblPW
            // 
            this.lblPW.AutoSize = true;
            this.lblPW.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(239)))));
            this.lblPW.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblPW.ForeColor = System.Drawing.Color.Black;
            this.lblPW.Location = new System.Drawing.Point(41, 201);
            this.lblPW.Name = "lblPW";
            this.lblPW.Size = new System.Drawing.Size(42, 21);
            this.lblPW.TabIndex = 20;
            this.lblPW.Text = "密码";
            this.lblPW.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // spStoreName
            // 
            this.spStoreName.AutoSize = true;
            this.spStoreName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.spStoreName.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.spStoreName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.spStoreName.Location = new System.Drawing.Point(39, 377);
            this.spStoreName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.spStoreName.Name = "spStoreName";
            this.spStoreName.Size = new System.Drawing.Size(54, 20);
            this.spStoreName.TabIndex = 16;
            this.spStoreName.Text = "门店：";
            // 
            // spZheKou
            // 
            this.spZheKou.AutoSize = true;
            this.spZheKou.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.spZheKou.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.spZheKou.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.spZheKou.Location = new System.Drawing.Point(39, 411);
            this.spZheKou.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.spZheKou.Name = "spZheKou";
            this.spZheKou.Size = new System.Drawing.Size(54, 20);
            this.spZheKou.TabIndex = 21;
            this.spZheKou.Text = "折扣：";
            // 
            // spYouHuiQuan
            // 
            this.spYouHuiQuan.AutoSize = true;
            this.spYouHuiQuan.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.spYouHuiQuan.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.spYouHuiQuan.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.spYouHuiQuan.Location = new System.Drawing.Point(39, 445);
            this.spYouHuiQuan.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.spYouHuiQuan.Name = "spYouHuiQuan";
            this.spYouHuiQuan.Size = new System.Drawing.Size(69, 20);
            this.spYouHuiQuan.TabIndex = 22;
            this.spYouHuiQuan.Text = "优惠券：";
            // 
            // imgMember
            // 
            this.imgMember.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.imgMember.Location = new System.Drawing.Point(358, 360);
            this.imgMember.Name = "imgMember";
            this.imgMember.Size = new System.Drawing.Size(129, 114);
            this.imgMember.TabIndex = 23;
            this.imgMember.TabStop = false;
            this.imgMember.Visible = false;
            // 
            // listCard
            // 
            this.listCard.Font = new System.Drawing.Font("微软雅黑", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.listCard.FormattingEnabled = true;
            this.listCard.HorizontalScrollbar = true;
            this.listCard.IntegralHeight = false;
            this.listCard.ItemHeight = 25;
            this.listCard.Location = new System.Drawing.Point(93, 177);
            this.listCard.Name = "listCard";
            this.listCard.Size = new System.Drawing.Size(312, 184);
            this.listCard.TabIndex = 25;
            this.listCard.Visible = false;
            this.listCard.SelectedIndexChanged += new System.EventHandler(this.listCard_SelectedIndexChanged);
            // 
            // btnCancelZheKou
            // 
            this.btnCancelZheKou.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.btnCancelZheKou.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnCancelZheKou.BackgroundImage")));
            this.btnCancelZheKou.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Stretch;
            this.btnCancelZheKou.Location = new System.Drawing.Point(216, 413);
            this.btnCancelZheKou.Name = "btnCancelZheKou";
            this.btnCancelZheKou.Size = new System.Drawing.Size(18, 18);
            this.btnCancelZheKou.TabIndex = 27;
            this.btnCancelZheKou.TabStop = false;
            this.btnCancelZheKou.Visible = false;
            this.btnCancelZheKou.Click += new System.EventHandler(this.btnCancelZheKou_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.Defalutbrush = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(188)))), ((int)(((byte)(191)))));
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.fontBrush = System.Drawing.Color.Empty;
            this.btnCancel.fontSize = 12;
            this.btnCancel.IsRound = true;
            this.btnCancel.IsUpper = false;
            this.btnCancel.KeyName = "取消";
            this.btnCancel.KeyUID = null;
            this.btnCancel.Location = new System.Drawing.Point(557, 423);
            this.btnCancel.MoveBrush = System.Drawing.Color.Empty;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.SelectBrush = System.Drawing.Color.Empty;
            this.btnCancel.Size = new System.Drawing.Size(136, 51);
            this.btnCancel.StrIcon = null;
            this.btnCancel.TabIndex = 26;
            this.btnCancel.TiDanCount = 0;
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnXF
            // 
            this.btnXF.BackColor = System.Drawing.Color.Transparent;
            this.btnXF.Defalutbrush = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(101)))), ((int)(((byte)(26)))));
            this.btnXF.FlatAppearance.BorderSize = 0;
            this.btnXF.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnXF.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnXF.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnXF.fontBrush = System.Drawing.Color.Empty;
            this.btnXF.fontSize = 12;
            this.btnXF.IsRound = true;
            this.btnXF.IsUpper = false;
            this.btnXF.KeyName = "消费";
            this.btnXF.KeyUID = null;
            this.btnXF.Location = new System.Drawing.Point(721, 423);
            this.btnXF.MoveBrush = System.Drawing.Color.Empty;
            this.btnXF.Name = "btnXF";
            this.btnXF.SelectBrush = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(101)))), ((int)(((byte)(26)))));
            this.btnXF.Size = new System.Drawing.Size(136, 51);
            this.btnXF.StrIcon = null;
            this.btnXF.TabIndex = 24;
            this.btnXF.TiDanCount = 0;
            this.btnXF.UseVisualStyleBackColor = false;
            this.btnXF.Click += new System.EventHandler(this.keyBoardButton1_Click);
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
            this.btnClose.Location = new System.Drawing.Point(851, 21);
            this.btnClose.MoveBrush = System.Drawing.Color.Empty;
            this.btnClose.Name = "btnClose";
            this.btnClose.SelectBrush = System.Drawing.Color.Empty;
            this.btnClose.Size = new System.Drawing.Size(35, 35);
            this.btnClose.StrIcon = null;
            this.btnClose.TabIndex = 8;
            this.btnClose.Text = "payButton1";
            this.btnClose.TiDanCount = 0;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // btnReadCard
            // 
            this.btnReadCard.BackColor = System.Drawing.Color.Transparent;
            this.btnReadCard.Defalutbrush = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(101)))), ((int)(((byte)(26)))));
            this.btnReadCard.FlatAppearance.BorderSize = 0;
            this.btnReadCard.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnReadCard.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnReadCard.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnReadCard.fontBrush = System.Drawing.Color.Empty;
            this.btnReadCard.fontSize = 12;
            this.btnReadCard.IsRound = true;
            this.btnReadCard.IsUpper = false;
            this.btnReadCard.KeyName = "读卡";
            this.btnReadCard.KeyUID = null;
            this.btnReadCard.Location = new System.Drawing.Point(357, 142);
            this.btnReadCard.MoveBrush = System.Drawing.Color.Empty;
            this.btnReadCard.Name = "btnReadCard";
            this.btnReadCard.SelectBrush = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(101)))), ((int)(((byte)(26)))));
            this.btnReadCard.Size = new System.Drawing.Size(60, 35);
            this.btnReadCard.StrIcon = null;
            this.btnReadCard.TabIndex = 5;
            this.btnReadCard.TiDanCount = 0;
            this.btnReadCard.UseVisualStyleBackColor = false;
            this.btnReadCard.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // editNumControl1
            // 
            this.editNumControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(201)))), ((int)(((byte)(202)))));
            this.editNumControl1.Location = new System.Drawing.Point(531, 91);
            this.editNumControl1.Name = "editNumControl1";
            this.editNumControl1.Size = new System.Drawing.Size(306, 280);
            this.editNumControl1.TabIndex = 3;
            // 
            // FormCardPay
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(134)))), ((int)(((byte)(134)))), ((int)(((byte)(134)))));
            this.ClientSize = new System.Drawing.Size(910, 525);
            this.Controls.Add(this.btnCancelZheKou);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.listCard);
            this.Controls.Add(this.btnXF);
            this.Controls.Add(this.imgMember);
            this.Controls.Add(this.spYouHuiQuan);
            this.Controls.Add(this.spZheKou);
            this.Controls.Add(this.lblPW);
            this.Controls.Add(this.lblMoney);
            this.Controls.Add(this.lblCard);
            this.Controls.Add(this.spStoreName);
            this.Controls.Add(this.spFPLimit);
            this.Controls.Add(this.spJiFen);
            this.Controls.Add(this.spLevel);
            this.Controls.Add(this.spMoney);
            this.Controls.Add(this.spCard);
            this.Controls.Add(this.spCardType);
            this.Controls.Add(this.spName);
            this.Controls.Add(this.txtPassWord);
            this.Controls.Add(this.txtMoney);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.txtCardNo);
            this.Controls.Add(this.lableTitle);
            this.Controls.Add(this.btnReadCard);
            this.Controls.Add(this.editNumControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "FormCardPay";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TransparencyKey = System.Drawing.Color.FromArgb(((int)(((byte)(134)))), ((int)(((byte)(134)))), ((int)(((byte)(134)))));
            this.Load += new System.EventHandler(this.FormEditNum_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormEditNum_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.imgMember)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.btnCancelZheKou)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private AlsaTec.ShouYin.userControl.EditNumControl editNumControl1;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton btnReadCard;
        private System.Windows.Forms.Label lableTitle;
        private System.Windows.Forms.TextBox txtCardNo;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton btnClose;
        private System.Windows.Forms.TextBox txtMoney;
        private System.Windows.Forms.TextBox txtPassWord;
        private System.Windows.Forms.Label spName;
        private System.Windows.Forms.Label spCardType;
        private System.Windows.Forms.Label spMoney;
        private System.Windows.Forms.Label spCard;
        private System.Windows.Forms.Label spJiFen;
        private System.Windows.Forms.Label spLevel;
        private System.Windows.Forms.Label spFPLimit;
        private System.Windows.Forms.Label lblMoney;
        private System.Windows.Forms.Label lblCard;
        private System.Windows.Forms.Label lblPW;
        private System.Windows.Forms.Label spStoreName;
        private System.Windows.Forms.Label spZheKou;
        private System.Windows.Forms.Label spYouHuiQuan;
        private System.Windows.Forms.PictureBox imgMember;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton btnXF;
        private System.Windows.Forms.ListBox listCard;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton btnCancel;
        private System.Windows.Forms.PictureBox btnCancelZheKou;
    }
}

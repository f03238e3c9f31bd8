namespace AlsaTec.ShouYin.userControl
{
    partial class KeyBoardControl
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.keyBoardDel = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardDot = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoard0 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardEnter = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardSpace = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardType = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoard9 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoard8 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoard7 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardSign = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardM = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardN = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardB = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardV = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardC = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardX = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardZ = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoard6 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoard5 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoard4 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardL = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardK = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardJ = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardH = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardG = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardF = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardD = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardS = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardA = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoard3 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoard2 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoard1 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardP = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardO = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardI = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardU = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardY = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardT = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardR = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardE = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardW = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.keyBoardQ = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.SuspendLayout();
            // 
            // keyBoardDel
            // 
            this.keyBoardDel.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardDel.Defalutbrush = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(101)))), ((int)(((byte)(26)))));
            this.keyBoardDel.FlatAppearance.BorderSize = 0;
            this.keyBoardDel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardDel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardDel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardDel.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardDel.fontSize = 12;
            this.keyBoardDel.IsRound = true;
            this.keyBoardDel.IsUpper = true;
            this.keyBoardDel.KeyName = "删";
            this.keyBoardDel.Location = new System.Drawing.Point(694, 167);
            this.keyBoardDel.Name = "keyBoardDel";
            this.keyBoardDel.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardDel.Size = new System.Drawing.Size(50, 50);
            this.keyBoardDel.StrIcon = null;
            this.keyBoardDel.TabIndex = 155;
            this.keyBoardDel.UseVisualStyleBackColor = false;
            this.keyBoardDel.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardDot
            // 
            this.keyBoardDot.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardDot.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardDot.FlatAppearance.BorderSize = 0;
            this.keyBoardDot.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardDot.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardDot.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardDot.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardDot.fontSize = 12;
            this.keyBoardDot.IsRound = true;
            this.keyBoardDot.IsUpper = true;
            this.keyBoardDot.KeyName = ".";
            this.keyBoardDot.Location = new System.Drawing.Point(638, 167);
            this.keyBoardDot.Name = "keyBoardDot";
            this.keyBoardDot.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardDot.Size = new System.Drawing.Size(50, 50);
            this.keyBoardDot.StrIcon = null;
            this.keyBoardDot.TabIndex = 156;
            this.keyBoardDot.UseVisualStyleBackColor = false;
            this.keyBoardDot.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoard0
            // 
            this.keyBoard0.BackColor = System.Drawing.Color.Transparent;
            this.keyBoard0.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoard0.FlatAppearance.BorderSize = 0;
            this.keyBoard0.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoard0.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoard0.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoard0.fontBrush = System.Drawing.Color.Empty;
            this.keyBoard0.fontSize = 12;
            this.keyBoard0.IsRound = true;
            this.keyBoard0.IsUpper = true;
            this.keyBoard0.KeyName = "0";
            this.keyBoard0.Location = new System.Drawing.Point(582, 167);
            this.keyBoard0.Name = "keyBoard0";
            this.keyBoard0.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoard0.Size = new System.Drawing.Size(50, 50);
            this.keyBoard0.StrIcon = null;
            this.keyBoard0.TabIndex = 154;
            this.keyBoard0.UseVisualStyleBackColor = false;
            this.keyBoard0.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardEnter
            // 
            this.keyBoardEnter.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardEnter.Defalutbrush = System.Drawing.Color.FromArgb(((int)(((byte)(116)))), ((int)(((byte)(117)))), ((int)(((byte)(117)))));
            this.keyBoardEnter.FlatAppearance.BorderSize = 0;
            this.keyBoardEnter.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardEnter.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardEnter.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardEnter.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardEnter.fontSize = 12;
            this.keyBoardEnter.IsRound = true;
            this.keyBoardEnter.IsUpper = true;
            this.keyBoardEnter.KeyName = "确认";
            this.keyBoardEnter.Location = new System.Drawing.Point(429, 167);
            this.keyBoardEnter.Name = "keyBoardEnter";
            this.keyBoardEnter.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardEnter.Size = new System.Drawing.Size(134, 50);
            this.keyBoardEnter.StrIcon = null;
            this.keyBoardEnter.TabIndex = 153;
            this.keyBoardEnter.UseVisualStyleBackColor = false;
            this.keyBoardEnter.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardSpace
            // 
            this.keyBoardSpace.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardSpace.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardSpace.FlatAppearance.BorderSize = 0;
            this.keyBoardSpace.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardSpace.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardSpace.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardSpace.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardSpace.fontSize = 12;
            this.keyBoardSpace.IsRound = true;
            this.keyBoardSpace.IsUpper = true;
            this.keyBoardSpace.KeyName = "空格";
            this.keyBoardSpace.Location = new System.Drawing.Point(177, 168);
            this.keyBoardSpace.Name = "keyBoardSpace";
            this.keyBoardSpace.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardSpace.Size = new System.Drawing.Size(246, 50);
            this.keyBoardSpace.StrIcon = null;
            this.keyBoardSpace.TabIndex = 152;
            this.keyBoardSpace.Text = "keyBoardButton1";
            this.keyBoardSpace.UseVisualStyleBackColor = false;
            this.keyBoardSpace.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardType
            // 
            this.keyBoardType.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardType.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardType.FlatAppearance.BorderSize = 0;
            this.keyBoardType.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardType.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardType.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardType.fontSize = 12;
            this.keyBoardType.IsRound = true;
            this.keyBoardType.IsUpper = true;
            this.keyBoardType.KeyName = "大写";
            this.keyBoardType.Location = new System.Drawing.Point(9, 167);
            this.keyBoardType.Name = "keyBoardType";
            this.keyBoardType.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardType.Size = new System.Drawing.Size(162, 50);
            this.keyBoardType.StrIcon = null;
            this.keyBoardType.TabIndex = 144;
            this.keyBoardType.Text = "keyBoardButton1";
            this.keyBoardType.UseVisualStyleBackColor = false;
            this.keyBoardType.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoard9
            // 
            this.keyBoard9.BackColor = System.Drawing.Color.Transparent;
            this.keyBoard9.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoard9.FlatAppearance.BorderSize = 0;
            this.keyBoard9.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoard9.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoard9.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoard9.fontBrush = System.Drawing.Color.Empty;
            this.keyBoard9.fontSize = 12;
            this.keyBoard9.IsRound = true;
            this.keyBoard9.IsUpper = true;
            this.keyBoard9.KeyName = "9";
            this.keyBoard9.Location = new System.Drawing.Point(694, 113);
            this.keyBoard9.Name = "keyBoard9";
            this.keyBoard9.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoard9.Size = new System.Drawing.Size(50, 50);
            this.keyBoard9.StrIcon = null;
            this.keyBoard9.TabIndex = 143;
            this.keyBoard9.UseVisualStyleBackColor = false;
            this.keyBoard9.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoard8
            // 
            this.keyBoard8.BackColor = System.Drawing.Color.Transparent;
            this.keyBoard8.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoard8.FlatAppearance.BorderSize = 0;
            this.keyBoard8.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoard8.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoard8.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoard8.fontBrush = System.Drawing.Color.Empty;
            this.keyBoard8.fontSize = 12;
            this.keyBoard8.IsRound = true;
            this.keyBoard8.IsUpper = true;
            this.keyBoard8.KeyName = "8";
            this.keyBoard8.Location = new System.Drawing.Point(638, 113);
            this.keyBoard8.Name = "keyBoard8";
            this.keyBoard8.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoard8.Size = new System.Drawing.Size(50, 50);
            this.keyBoard8.StrIcon = null;
            this.keyBoard8.TabIndex = 142;
            this.keyBoard8.UseVisualStyleBackColor = false;
            this.keyBoard8.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoard7
            // 
            this.keyBoard7.BackColor = System.Drawing.Color.Transparent;
            this.keyBoard7.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoard7.FlatAppearance.BorderSize = 0;
            this.keyBoard7.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoard7.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoard7.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoard7.fontBrush = System.Drawing.Color.Empty;
            this.keyBoard7.fontSize = 12;
            this.keyBoard7.IsRound = true;
            this.keyBoard7.IsUpper = true;
            this.keyBoard7.KeyName = "7";
            this.keyBoard7.Location = new System.Drawing.Point(582, 113);
            this.keyBoard7.Name = "keyBoard7";
            this.keyBoard7.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoard7.Size = new System.Drawing.Size(50, 50);
            this.keyBoard7.StrIcon = null;
            this.keyBoard7.TabIndex = 141;
            this.keyBoard7.UseVisualStyleBackColor = false;
            this.keyBoard7.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardSign
            // 
            this.keyBoardSign.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardSign.Defalutbrush = System.Drawing.Color.FromArgb(((int)(((byte)(116)))), ((int)(((byte)(117)))), ((int)(((byte)(117)))));
            this.keyBoardSign.FlatAppearance.BorderSize = 0;
            this.keyBoardSign.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardSign.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardSign.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardSign.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardSign.fontSize = 12;
            this.keyBoardSign.IsRound = true;
            this.keyBoardSign.IsUpper = true;
            this.keyBoardSign.KeyName = "-";
            this.keyBoardSign.Location = new System.Drawing.Point(513, 113);
            this.keyBoardSign.Name = "keyBoardSign";
            this.keyBoardSign.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardSign.Size = new System.Drawing.Size(50, 50);
            this.keyBoardSign.StrIcon = null;
            this.keyBoardSign.TabIndex = 138;
            this.keyBoardSign.UseVisualStyleBackColor = false;
            this.keyBoardSign.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardM
            // 
            this.keyBoardM.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardM.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardM.FlatAppearance.BorderSize = 0;
            this.keyBoardM.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardM.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardM.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardM.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardM.fontSize = 12;
            this.keyBoardM.IsRound = true;
            this.keyBoardM.IsUpper = true;
            this.keyBoardM.KeyName = "M";
            this.keyBoardM.Location = new System.Drawing.Point(401, 115);
            this.keyBoardM.Name = "keyBoardM";
            this.keyBoardM.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardM.Size = new System.Drawing.Size(106, 50);
            this.keyBoardM.StrIcon = null;
            this.keyBoardM.TabIndex = 137;
            this.keyBoardM.Text = "keyBoardButton1";
            this.keyBoardM.UseVisualStyleBackColor = false;
            this.keyBoardM.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardN
            // 
            this.keyBoardN.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardN.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardN.FlatAppearance.BorderSize = 0;
            this.keyBoardN.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardN.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardN.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardN.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardN.fontSize = 12;
            this.keyBoardN.IsRound = true;
            this.keyBoardN.IsUpper = true;
            this.keyBoardN.KeyName = "N";
            this.keyBoardN.Location = new System.Drawing.Point(345, 115);
            this.keyBoardN.Name = "keyBoardN";
            this.keyBoardN.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardN.Size = new System.Drawing.Size(50, 50);
            this.keyBoardN.StrIcon = null;
            this.keyBoardN.TabIndex = 136;
            this.keyBoardN.UseVisualStyleBackColor = false;
            this.keyBoardN.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardB
            // 
            this.keyBoardB.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardB.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardB.FlatAppearance.BorderSize = 0;
            this.keyBoardB.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardB.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardB.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardB.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardB.fontSize = 12;
            this.keyBoardB.IsRound = true;
            this.keyBoardB.IsUpper = true;
            this.keyBoardB.KeyName = "B";
            this.keyBoardB.Location = new System.Drawing.Point(289, 115);
            this.keyBoardB.Name = "keyBoardB";
            this.keyBoardB.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardB.Size = new System.Drawing.Size(50, 50);
            this.keyBoardB.StrIcon = null;
            this.keyBoardB.TabIndex = 135;
            this.keyBoardB.Text = "keyBoardButton1";
            this.keyBoardB.UseVisualStyleBackColor = false;
            this.keyBoardB.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardV
            // 
            this.keyBoardV.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardV.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardV.FlatAppearance.BorderSize = 0;
            this.keyBoardV.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardV.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardV.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardV.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardV.fontSize = 12;
            this.keyBoardV.IsRound = true;
            this.keyBoardV.IsUpper = true;
            this.keyBoardV.KeyName = "V";
            this.keyBoardV.Location = new System.Drawing.Point(233, 115);
            this.keyBoardV.Name = "keyBoardV";
            this.keyBoardV.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardV.Size = new System.Drawing.Size(50, 50);
            this.keyBoardV.StrIcon = null;
            this.keyBoardV.TabIndex = 134;
            this.keyBoardV.UseVisualStyleBackColor = false;
            this.keyBoardV.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardC
            // 
            this.keyBoardC.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardC.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardC.FlatAppearance.BorderSize = 0;
            this.keyBoardC.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardC.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardC.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardC.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardC.fontSize = 12;
            this.keyBoardC.IsRound = true;
            this.keyBoardC.IsUpper = true;
            this.keyBoardC.KeyName = "C";
            this.keyBoardC.Location = new System.Drawing.Point(177, 115);
            this.keyBoardC.Name = "keyBoardC";
            this.keyBoardC.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardC.Size = new System.Drawing.Size(50, 50);
            this.keyBoardC.StrIcon = null;
            this.keyBoardC.TabIndex = 133;
            this.keyBoardC.Text = "keyBoardButton1";
            this.keyBoardC.UseVisualStyleBackColor = false;
            this.keyBoardC.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardX
            // 
            this.keyBoardX.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardX.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardX.FlatAppearance.BorderSize = 0;
            this.keyBoardX.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardX.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardX.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardX.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardX.fontSize = 12;
            this.keyBoardX.IsRound = true;
            this.keyBoardX.IsUpper = true;
            this.keyBoardX.KeyName = "X";
            this.keyBoardX.Location = new System.Drawing.Point(121, 115);
            this.keyBoardX.Name = "keyBoardX";
            this.keyBoardX.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardX.Size = new System.Drawing.Size(50, 50);
            this.keyBoardX.StrIcon = null;
            this.keyBoardX.TabIndex = 132;
            this.keyBoardX.UseVisualStyleBackColor = false;
            this.keyBoardX.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardZ
            // 
            this.keyBoardZ.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardZ.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardZ.FlatAppearance.BorderSize = 0;
            this.keyBoardZ.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardZ.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardZ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardZ.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardZ.fontSize = 12;
            this.keyBoardZ.IsRound = true;
            this.keyBoardZ.IsUpper = true;
            this.keyBoardZ.KeyName = "Z";
            this.keyBoardZ.Location = new System.Drawing.Point(9, 113);
            this.keyBoardZ.Name = "keyBoardZ";
            this.keyBoardZ.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardZ.Size = new System.Drawing.Size(106, 50);
            this.keyBoardZ.StrIcon = null;
            this.keyBoardZ.TabIndex = 131;
            this.keyBoardZ.Text = "keyBoardButton1";
            this.keyBoardZ.UseVisualStyleBackColor = false;
            this.keyBoardZ.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoard6
            // 
            this.keyBoard6.BackColor = System.Drawing.Color.Transparent;
            this.keyBoard6.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoard6.FlatAppearance.BorderSize = 0;
            this.keyBoard6.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoard6.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoard6.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoard6.fontBrush = System.Drawing.Color.Empty;
            this.keyBoard6.fontSize = 12;
            this.keyBoard6.IsRound = true;
            this.keyBoard6.IsUpper = true;
            this.keyBoard6.KeyName = "6";
            this.keyBoard6.Location = new System.Drawing.Point(694, 59);
            this.keyBoard6.Name = "keyBoard6";
            this.keyBoard6.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoard6.Size = new System.Drawing.Size(50, 50);
            this.keyBoard6.StrIcon = null;
            this.keyBoard6.TabIndex = 130;
            this.keyBoard6.UseVisualStyleBackColor = false;
            this.keyBoard6.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoard5
            // 
            this.keyBoard5.BackColor = System.Drawing.Color.Transparent;
            this.keyBoard5.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoard5.FlatAppearance.BorderSize = 0;
            this.keyBoard5.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoard5.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoard5.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoard5.fontBrush = System.Drawing.Color.Empty;
            this.keyBoard5.fontSize = 12;
            this.keyBoard5.IsRound = true;
            this.keyBoard5.IsUpper = true;
            this.keyBoard5.KeyName = "5";
            this.keyBoard5.Location = new System.Drawing.Point(638, 59);
            this.keyBoard5.Name = "keyBoard5";
            this.keyBoard5.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoard5.Size = new System.Drawing.Size(50, 50);
            this.keyBoard5.StrIcon = null;
            this.keyBoard5.TabIndex = 129;
            this.keyBoard5.UseVisualStyleBackColor = false;
            this.keyBoard5.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoard4
            // 
            this.keyBoard4.BackColor = System.Drawing.Color.Transparent;
            this.keyBoard4.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoard4.FlatAppearance.BorderSize = 0;
            this.keyBoard4.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoard4.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoard4.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoard4.fontBrush = System.Drawing.Color.Empty;
            this.keyBoard4.fontSize = 12;
            this.keyBoard4.IsRound = true;
            this.keyBoard4.IsUpper = true;
            this.keyBoard4.KeyName = "4";
            this.keyBoard4.Location = new System.Drawing.Point(582, 59);
            this.keyBoard4.Name = "keyBoard4";
            this.keyBoard4.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoard4.Size = new System.Drawing.Size(50, 50);
            this.keyBoard4.StrIcon = null;
            this.keyBoard4.TabIndex = 128;
            this.keyBoard4.UseVisualStyleBackColor = false;
            this.keyBoard4.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardL
            // 
            this.keyBoardL.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardL.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardL.FlatAppearance.BorderSize = 0;
            this.keyBoardL.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardL.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardL.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardL.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardL.fontSize = 12;
            this.keyBoardL.IsRound = true;
            this.keyBoardL.IsUpper = true;
            this.keyBoardL.KeyName = "L";
            this.keyBoardL.Location = new System.Drawing.Point(485, 61);
            this.keyBoardL.Name = "keyBoardL";
            this.keyBoardL.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardL.Size = new System.Drawing.Size(78, 50);
            this.keyBoardL.StrIcon = null;
            this.keyBoardL.TabIndex = 126;
            this.keyBoardL.Text = "keyBoardButton1";
            this.keyBoardL.UseVisualStyleBackColor = false;
            this.keyBoardL.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardK
            // 
            this.keyBoardK.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardK.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardK.FlatAppearance.BorderSize = 0;
            this.keyBoardK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardK.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardK.fontSize = 12;
            this.keyBoardK.IsRound = true;
            this.keyBoardK.IsUpper = true;
            this.keyBoardK.KeyName = "K";
            this.keyBoardK.Location = new System.Drawing.Point(429, 59);
            this.keyBoardK.Name = "keyBoardK";
            this.keyBoardK.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardK.Size = new System.Drawing.Size(50, 50);
            this.keyBoardK.StrIcon = null;
            this.keyBoardK.TabIndex = 125;
            this.keyBoardK.UseVisualStyleBackColor = false;
            this.keyBoardK.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardJ
            // 
            this.keyBoardJ.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardJ.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardJ.FlatAppearance.BorderSize = 0;
            this.keyBoardJ.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardJ.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardJ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardJ.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardJ.fontSize = 12;
            this.keyBoardJ.IsRound = true;
            this.keyBoardJ.IsUpper = true;
            this.keyBoardJ.KeyName = "J";
            this.keyBoardJ.Location = new System.Drawing.Point(373, 59);
            this.keyBoardJ.Name = "keyBoardJ";
            this.keyBoardJ.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardJ.Size = new System.Drawing.Size(50, 50);
            this.keyBoardJ.StrIcon = null;
            this.keyBoardJ.TabIndex = 124;
            this.keyBoardJ.Text = "keyBoardButton1";
            this.keyBoardJ.UseVisualStyleBackColor = false;
            this.keyBoardJ.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardH
            // 
            this.keyBoardH.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardH.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardH.FlatAppearance.BorderSize = 0;
            this.keyBoardH.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardH.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardH.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardH.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardH.fontSize = 12;
            this.keyBoardH.IsRound = true;
            this.keyBoardH.IsUpper = true;
            this.keyBoardH.KeyName = "H";
            this.keyBoardH.Location = new System.Drawing.Point(317, 59);
            this.keyBoardH.Name = "keyBoardH";
            this.keyBoardH.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardH.Size = new System.Drawing.Size(50, 50);
            this.keyBoardH.StrIcon = null;
            this.keyBoardH.TabIndex = 123;
            this.keyBoardH.UseVisualStyleBackColor = false;
            this.keyBoardH.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardG
            // 
            this.keyBoardG.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardG.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardG.FlatAppearance.BorderSize = 0;
            this.keyBoardG.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardG.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardG.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardG.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardG.fontSize = 12;
            this.keyBoardG.IsRound = true;
            this.keyBoardG.IsUpper = true;
            this.keyBoardG.KeyName = "G";
            this.keyBoardG.Location = new System.Drawing.Point(261, 59);
            this.keyBoardG.Name = "keyBoardG";
            this.keyBoardG.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardG.Size = new System.Drawing.Size(50, 50);
            this.keyBoardG.StrIcon = null;
            this.keyBoardG.TabIndex = 122;
            this.keyBoardG.Text = "keyBoardButton1";
            this.keyBoardG.UseVisualStyleBackColor = false;
            this.keyBoardG.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardF
            // 
            this.keyBoardF.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardF.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardF.FlatAppearance.BorderSize = 0;
            this.keyBoardF.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardF.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardF.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardF.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardF.fontSize = 12;
            this.keyBoardF.IsRound = true;
            this.keyBoardF.IsUpper = true;
            this.keyBoardF.KeyName = "F";
            this.keyBoardF.Location = new System.Drawing.Point(205, 59);
            this.keyBoardF.Name = "keyBoardF";
            this.keyBoardF.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardF.Size = new System.Drawing.Size(50, 50);
            this.keyBoardF.StrIcon = null;
            this.keyBoardF.TabIndex = 121;
            this.keyBoardF.UseVisualStyleBackColor = false;
            this.keyBoardF.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardD
            // 
            this.keyBoardD.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardD.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardD.FlatAppearance.BorderSize = 0;
            this.keyBoardD.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardD.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardD.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardD.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardD.fontSize = 12;
            this.keyBoardD.IsRound = true;
            this.keyBoardD.IsUpper = true;
            this.keyBoardD.KeyName = "D";
            this.keyBoardD.Location = new System.Drawing.Point(149, 59);
            this.keyBoardD.Name = "keyBoardD";
            this.keyBoardD.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardD.Size = new System.Drawing.Size(50, 50);
            this.keyBoardD.StrIcon = null;
            this.keyBoardD.TabIndex = 120;
            this.keyBoardD.Text = "keyBoardButton1";
            this.keyBoardD.UseVisualStyleBackColor = false;
            this.keyBoardD.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardS
            // 
            this.keyBoardS.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardS.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardS.FlatAppearance.BorderSize = 0;
            this.keyBoardS.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardS.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardS.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardS.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardS.fontSize = 12;
            this.keyBoardS.IsRound = true;
            this.keyBoardS.IsUpper = true;
            this.keyBoardS.KeyName = "S";
            this.keyBoardS.Location = new System.Drawing.Point(93, 59);
            this.keyBoardS.Name = "keyBoardS";
            this.keyBoardS.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardS.Size = new System.Drawing.Size(50, 50);
            this.keyBoardS.StrIcon = null;
            this.keyBoardS.TabIndex = 119;
            this.keyBoardS.UseVisualStyleBackColor = false;
            this.keyBoardS.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardA
            // 
            this.keyBoardA.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardA.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardA.FlatAppearance.BorderSize = 0;
            this.keyBoardA.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardA.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardA.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardA.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardA.fontSize = 12;
            this.keyBoardA.IsRound = true;
            this.keyBoardA.IsUpper = true;
            this.keyBoardA.KeyName = "A";
            this.keyBoardA.Location = new System.Drawing.Point(9, 59);
            this.keyBoardA.Name = "keyBoardA";
            this.keyBoardA.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardA.Size = new System.Drawing.Size(78, 50);
            this.keyBoardA.StrIcon = null;
            this.keyBoardA.TabIndex = 118;
            this.keyBoardA.Text = "keyBoardButton1";
            this.keyBoardA.UseVisualStyleBackColor = false;
            this.keyBoardA.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoard3
            // 
            this.keyBoard3.BackColor = System.Drawing.Color.Transparent;
            this.keyBoard3.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoard3.FlatAppearance.BorderSize = 0;
            this.keyBoard3.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoard3.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoard3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoard3.fontBrush = System.Drawing.Color.Empty;
            this.keyBoard3.fontSize = 12;
            this.keyBoard3.IsRound = true;
            this.keyBoard3.IsUpper = true;
            this.keyBoard3.KeyName = "3";
            this.keyBoard3.Location = new System.Drawing.Point(694, 5);
            this.keyBoard3.Name = "keyBoard3";
            this.keyBoard3.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoard3.Size = new System.Drawing.Size(50, 50);
            this.keyBoard3.StrIcon = null;
            this.keyBoard3.TabIndex = 117;
            this.keyBoard3.UseVisualStyleBackColor = false;
            this.keyBoard3.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoard2
            // 
            this.keyBoard2.BackColor = System.Drawing.Color.Transparent;
            this.keyBoard2.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoard2.FlatAppearance.BorderSize = 0;
            this.keyBoard2.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoard2.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoard2.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoard2.fontBrush = System.Drawing.Color.Empty;
            this.keyBoard2.fontSize = 12;
            this.keyBoard2.IsRound = true;
            this.keyBoard2.IsUpper = true;
            this.keyBoard2.KeyName = "2";
            this.keyBoard2.Location = new System.Drawing.Point(638, 5);
            this.keyBoard2.Name = "keyBoard2";
            this.keyBoard2.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoard2.Size = new System.Drawing.Size(50, 50);
            this.keyBoard2.StrIcon = null;
            this.keyBoard2.TabIndex = 116;
            this.keyBoard2.UseVisualStyleBackColor = false;
            this.keyBoard2.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoard1
            // 
            this.keyBoard1.BackColor = System.Drawing.Color.Transparent;
            this.keyBoard1.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoard1.FlatAppearance.BorderSize = 0;
            this.keyBoard1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoard1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoard1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoard1.fontBrush = System.Drawing.Color.Empty;
            this.keyBoard1.fontSize = 12;
            this.keyBoard1.IsRound = true;
            this.keyBoard1.IsUpper = true;
            this.keyBoard1.KeyName = "1";
            this.keyBoard1.Location = new System.Drawing.Point(582, 5);
            this.keyBoard1.Name = "keyBoard1";
            this.keyBoard1.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoard1.Size = new System.Drawing.Size(50, 50);
            this.keyBoard1.StrIcon = null;
            this.keyBoard1.TabIndex = 115;
            this.keyBoard1.UseVisualStyleBackColor = false;
            this.keyBoard1.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardP
            // 
            this.keyBoardP.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardP.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardP.FlatAppearance.BorderSize = 0;
            this.keyBoardP.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardP.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardP.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardP.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardP.fontSize = 12;
            this.keyBoardP.IsRound = true;
            this.keyBoardP.IsUpper = true;
            this.keyBoardP.KeyName = "P";
            this.keyBoardP.Location = new System.Drawing.Point(513, 5);
            this.keyBoardP.Name = "keyBoardP";
            this.keyBoardP.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardP.Size = new System.Drawing.Size(50, 50);
            this.keyBoardP.StrIcon = null;
            this.keyBoardP.TabIndex = 114;
            this.keyBoardP.UseVisualStyleBackColor = false;
            this.keyBoardP.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardO
            // 
            this.keyBoardO.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardO.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardO.FlatAppearance.BorderSize = 0;
            this.keyBoardO.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardO.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardO.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardO.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardO.fontSize = 12;
            this.keyBoardO.IsRound = true;
            this.keyBoardO.IsUpper = true;
            this.keyBoardO.KeyName = "O";
            this.keyBoardO.Location = new System.Drawing.Point(457, 5);
            this.keyBoardO.Name = "keyBoardO";
            this.keyBoardO.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardO.Size = new System.Drawing.Size(50, 50);
            this.keyBoardO.StrIcon = null;
            this.keyBoardO.TabIndex = 113;
            this.keyBoardO.Text = "keyBoardButton1";
            this.keyBoardO.UseVisualStyleBackColor = false;
            this.keyBoardO.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardI
            // 
            this.keyBoardI.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardI.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardI.FlatAppearance.BorderSize = 0;
            this.keyBoardI.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardI.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardI.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardI.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardI.fontSize = 12;
            this.keyBoardI.IsRound = true;
            this.keyBoardI.IsUpper = true;
            this.keyBoardI.KeyName = "I";
            this.keyBoardI.Location = new System.Drawing.Point(401, 5);
            this.keyBoardI.Name = "keyBoardI";
            this.keyBoardI.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardI.Size = new System.Drawing.Size(50, 50);
            this.keyBoardI.StrIcon = null;
            this.keyBoardI.TabIndex = 112;
            this.keyBoardI.UseVisualStyleBackColor = false;
            this.keyBoardI.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardU
            // 
            this.keyBoardU.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardU.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardU.FlatAppearance.BorderSize = 0;
            this.keyBoardU.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardU.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardU.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardU.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardU.fontSize = 12;
            this.keyBoardU.IsRound = true;
            this.keyBoardU.IsUpper = true;
            this.keyBoardU.KeyName = "U";
            this.keyBoardU.Location = new System.Drawing.Point(345, 5);
            this.keyBoardU.Name = "keyBoardU";
            this.keyBoardU.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardU.Size = new System.Drawing.Size(50, 50);
            this.keyBoardU.StrIcon = null;
            this.keyBoardU.TabIndex = 111;
            this.keyBoardU.Text = "keyBoardButton1";
            this.keyBoardU.UseVisualStyleBackColor = false;
            this.keyBoardU.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardY
            // 
            this.keyBoardY.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardY.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardY.FlatAppearance.BorderSize = 0;
            this.keyBoardY.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardY.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardY.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardY.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardY.fontSize = 12;
            this.keyBoardY.IsRound = true;
            this.keyBoardY.IsUpper = true;
            this.keyBoardY.KeyName = "Y";
            this.keyBoardY.Location = new System.Drawing.Point(289, 5);
            this.keyBoardY.Name = "keyBoardY";
            this.keyBoardY.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardY.Size = new System.Drawing.Size(50, 50);
            this.keyBoardY.StrIcon = null;
            this.keyBoardY.TabIndex = 110;
            this.keyBoardY.UseVisualStyleBackColor = false;
            this.keyBoardY.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardT
            // 
            this.keyBoardT.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardT.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardT.FlatAppearance.BorderSize = 0;
            this.keyBoardT.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardT.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardT.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardT.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardT.fontSize = 12;
            this.keyBoardT.IsRound = true;
            this.keyBoardT.IsUpper = true;
            this.keyBoardT.KeyName = "T";
            this.keyBoardT.Location = new System.Drawing.Point(233, 5);
            this.keyBoardT.Name = "keyBoardT";
            this.keyBoardT.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardT.Size = new System.Drawing.Size(50, 50);
            this.keyBoardT.StrIcon = null;
            this.keyBoardT.TabIndex = 109;
            this.keyBoardT.Text = "keyBoardButton1";
            this.keyBoardT.UseVisualStyleBackColor = false;
            this.keyBoardT.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardR
            // 
            this.keyBoardR.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardR.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardR.FlatAppearance.BorderSize = 0;
            this.keyBoardR.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardR.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardR.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardR.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardR.fontSize = 12;
            this.keyBoardR.IsRound = true;
            this.keyBoardR.IsUpper = true;
            this.keyBoardR.KeyName = "R";
            this.keyBoardR.Location = new System.Drawing.Point(177, 5);
            this.keyBoardR.Name = "keyBoardR";
            this.keyBoardR.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardR.Size = new System.Drawing.Size(50, 50);
            this.keyBoardR.StrIcon = null;
            this.keyBoardR.TabIndex = 108;
            this.keyBoardR.UseVisualStyleBackColor = false;
            this.keyBoardR.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardE
            // 
            this.keyBoardE.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardE.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardE.FlatAppearance.BorderSize = 0;
            this.keyBoardE.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardE.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardE.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardE.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardE.fontSize = 12;
            this.keyBoardE.IsRound = true;
            this.keyBoardE.IsUpper = true;
            this.keyBoardE.KeyName = "E";
            this.keyBoardE.Location = new System.Drawing.Point(121, 5);
            this.keyBoardE.Name = "keyBoardE";
            this.keyBoardE.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardE.Size = new System.Drawing.Size(50, 50);
            this.keyBoardE.StrIcon = null;
            this.keyBoardE.TabIndex = 107;
            this.keyBoardE.Text = "keyBoardButton1";
            this.keyBoardE.UseVisualStyleBackColor = false;
            this.keyBoardE.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardW
            // 
            this.keyBoardW.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardW.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardW.FlatAppearance.BorderSize = 0;
            this.keyBoardW.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardW.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardW.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardW.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardW.fontSize = 12;
            this.keyBoardW.IsRound = true;
            this.keyBoardW.IsUpper = true;
            this.keyBoardW.KeyName = "W";
            this.keyBoardW.Location = new System.Drawing.Point(65, 5);
            this.keyBoardW.Name = "keyBoardW";
            this.keyBoardW.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardW.Size = new System.Drawing.Size(50, 50);
            this.keyBoardW.StrIcon = null;
            this.keyBoardW.TabIndex = 106;
            this.keyBoardW.UseVisualStyleBackColor = false;
            this.keyBoardW.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // keyBoardQ
            // 
            this.keyBoardQ.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardQ.Defalutbrush = System.Drawing.Color.Empty;
            this.keyBoardQ.FlatAppearance.BorderSize = 0;
            this.keyBoardQ.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardQ.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardQ.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardQ.fontBrush = System.Drawing.Color.Empty;
            this.keyBoardQ.fontSize = 12;
            this.keyBoardQ.IsRound = true;
            this.keyBoardQ.IsUpper = true;
            this.keyBoardQ.KeyName = "Q";
            this.keyBoardQ.Location = new System.Drawing.Point(9, 5);
            this.keyBoardQ.Name = "keyBoardQ";
            this.keyBoardQ.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardQ.Size = new System.Drawing.Size(50, 50);
            this.keyBoardQ.StrIcon = null;
            this.keyBoardQ.TabIndex = 55;
            this.keyBoardQ.Text = "keyBoardButton1";
            this.keyBoardQ.UseVisualStyleBackColor = false;
            this.keyBoardQ.Click += new System.EventHandler(this.Btn_Clicked);
            // 
            // KeyBoardControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.Controls.Add(this.keyBoardDel);
            this.Controls.Add(this.keyBoardDot);
            this.Controls.Add(this.keyBoard0);
            this.Controls.Add(this.keyBoardEnter);
            this.Controls.Add(this.keyBoardSpace);
            this.Controls.Add(this.keyBoardType);
            this.Controls.Add(this.keyBoard9);
            this.Controls.Add(this.keyBoard8);
            this.Controls.Add(this.keyBoard7);
            this.Controls.Add(this.keyBoardSign);
            this.Controls.Add(this.keyBoardM);
            this.Controls.Add(this.keyBoardN);
            this.Controls.Add(this.keyBoardB);
            this.Controls.Add(this.keyBoardV);
            this.Controls.Add(this.keyBoardC);
            this.Controls.Add(this.keyBoardX);
            this.Controls.Add(this.keyBoardZ);
            this.Controls.Add(this.keyBoard6);
            this.Controls.Add(this.keyBoard5);
            this.Controls.Add(this.keyBoard4);
            this.Controls.Add(this.keyBoardL);
            this.Controls.Add(this.keyBoardK);
            this.Controls.Add(this.keyBoardJ);
            this.Controls.Add(this.keyBoardH);
            this.Controls.Add(this.keyBoardG);
            this.Controls.Add(this.keyBoardF);
            this.Controls.Add(this.keyBoardD);
            this.Controls.Add(this.keyBoardS);
            this.Controls.Add(this.keyBoardA);
            this.Controls.Add(this.keyBoard3);
            this.Controls.Add(this.keyBoard2);
            this.Controls.Add(this.keyBoard1);
            this.Controls.Add(this.keyBoardP);
            this.Controls.Add(this.keyBoardO);
            this.Controls.Add(this.keyBoardI);
            this.Controls.Add(this.keyBoardU);
            this.Controls.Add(this.keyBoardY);
            this.Controls.Add(this.keyBoardT);
            this.Controls.Add(this.keyBoardR);
            this.Controls.Add(this.keyBoardE);
            this.Controls.Add(this.keyBoardW);
            this.Controls.Add(this.keyBoardQ);
            this.DoubleBuffered = true;
            this.Name = "KeyBoardControl";
            this.Size = new System.Drawing.Size(750, 200);
            this.Load += new System.EventHandler(this.KeyBoardControl_Load);
            this.ResumeLayout(false);

        }


        #endregion

        private customerControl.KeyBoardButton keyBoardQ;
        private customerControl.KeyBoardButton keyBoardW;
        private customerControl.KeyBoardButton keyBoardE;
        private customerControl.KeyBoardButton keyBoardR;
        private customerControl.KeyBoardButton keyBoardT;
        private customerControl.KeyBoardButton keyBoardY;
        private customerControl.KeyBoardButton keyBoardU;
        private customerControl.KeyBoardButton keyBoardI;
        private customerControl.KeyBoardButton keyBoardO;
        private customerControl.KeyBoardButton keyBoardP;
        private customerControl.KeyBoardButton keyBoard1;
        private customerControl.KeyBoardButton keyBoard2;
        private customerControl.KeyBoardButton keyBoard3;
        private customerControl.KeyBoardButton keyBoard4;
        private customerControl.KeyBoardButton keyBoard5;
        private customerControl.KeyBoardButton keyBoard6;
        private customerControl.KeyBoardButton keyBoardL;
        private customerControl.KeyBoardButton keyBoardK;
        private customerControl.KeyBoardButton keyBoardJ;
        private customerControl.KeyBoardButton keyBoardH;
        private customerControl.KeyBoardButton keyBoardG;
        private customerControl.KeyBoardButton keyBoardF;
        private customerControl.KeyBoardButton keyBoardD;
        private customerControl.KeyBoardButton keyBoardS;
        private customerControl.KeyBoardButton keyBoardA;
        private customerControl.KeyBoardButton keyBoard9;
        private customerControl.KeyBoardButton keyBoard8;
        private customerControl.KeyBoardButton keyBoard7;
        private customerControl.KeyBoardButton keyBoardSign;
        private customerControl.KeyBoardButton keyBoardM;
        private customerControl.KeyBoardButton keyBoardN;
        private customerControl.KeyBoardButton keyBoardB;
        private customerControl.KeyBoardButton keyBoardV;
        private customerControl.KeyBoardButton keyBoardC;
        private customerControl.KeyBoardButton keyBoardX;
        private customerControl.KeyBoardButton keyBoardZ;
        private customerControl.KeyBoardButton keyBoardDel;
        private customerControl.KeyBoardButton keyBoard0;
        private customerControl.KeyBoardButton keyBoardEnter;
        private customerControl.KeyBoardButton keyBoardSpace;
        private customerControl.KeyBoardButton keyBoardType;
        private customerControl.KeyBoardButton keyBoardDot;

        public bool IsDisplayClose { get; set; }
    }
}

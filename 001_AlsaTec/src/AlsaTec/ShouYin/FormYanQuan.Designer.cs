namespace AlsaTec.ShouYin
{
    partial class FormYanQuan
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

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.lableTitle = new System.Windows.Forms.Label();
            this.txtNum = new System.Windows.Forms.TextBox();
            this.txtQuanHao = new System.Windows.Forms.TextBox();
            this.spQuanHao = new System.Windows.Forms.Label();
            this.spQuanType = new System.Windows.Forms.Label();
            this.spValidStart = new System.Windows.Forms.Label();
            this.spValidEnd = new System.Windows.Forms.Label();
            this.spMinConsume = new System.Windows.Forms.Label();
            this.spUseQuanNum = new System.Windows.Forms.Label();
            this.spQuanParaValue = new System.Windows.Forms.Label();
            this.panelYanQuan = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.btnComfrim = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.btnMore = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.btnSearch = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.btnClose = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.editNumControl1 = new AlsaTec.ShouYin.userControl.EditNumControl();
            this.spQuanPara = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.panelYanQuan.SuspendLayout();
            this.SuspendLayout();
            // 
            // lableTitle
            // 
            this.lableTitle.AutoSize = true;
            this.lableTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.lableTitle.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lableTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.lableTitle.Location = new System.Drawing.Point(42, 21);
            this.lableTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lableTitle.Name = "lableTitle";
            this.lableTitle.Size = new System.Drawing.Size(42, 21);
            this.lableTitle.TabIndex = 6;
            this.lableTitle.Text = "验券";
            // 
            // txtNum
            // 
            this.txtNum.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(239)))));
            this.txtNum.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtNum.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtNum.ForeColor = System.Drawing.Color.Black;
            this.txtNum.Location = new System.Drawing.Point(92, 11);
            this.txtNum.Name = "txtNum";
            this.txtNum.Size = new System.Drawing.Size(130, 25);
            this.txtNum.TabIndex = 1;
            this.txtNum.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txtCardNo_MouseClick);
            this.txtNum.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtMoney_MouseClick);
            // 
            // txtQuanHao
            // 
            this.txtQuanHao.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(239)))));
            this.txtQuanHao.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtQuanHao.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtQuanHao.ForeColor = System.Drawing.Color.Black;
            this.txtQuanHao.Location = new System.Drawing.Point(39, 108);
            this.txtQuanHao.Name = "txtQuanHao";
            this.txtQuanHao.Size = new System.Drawing.Size(224, 25);
            this.txtQuanHao.TabIndex = 0;
            this.txtQuanHao.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txtMoney_MouseClick);
            this.txtQuanHao.MouseDown += new System.Windows.Forms.MouseEventHandler(this.txtMoney_MouseClick);
            // 
            // spQuanHao
            // 
            this.spQuanHao.AutoSize = true;
            this.spQuanHao.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.spQuanHao.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.spQuanHao.ForeColor = System.Drawing.Color.Red;
            this.spQuanHao.Location = new System.Drawing.Point(100, 167);
            this.spQuanHao.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.spQuanHao.Name = "spQuanHao";
            this.spQuanHao.Size = new System.Drawing.Size(0, 20);
            this.spQuanHao.TabIndex = 10;
            // 
            // spQuanType
            // 
            this.spQuanType.AutoSize = true;
            this.spQuanType.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.spQuanType.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.spQuanType.ForeColor = System.Drawing.Color.Red;
            this.spQuanType.Location = new System.Drawing.Point(100, 201);
            this.spQuanType.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.spQuanType.Name = "spQuanType";
            this.spQuanType.Size = new System.Drawing.Size(0, 20);
            this.spQuanType.TabIndex = 12;
            // 
            // spValidStart
            // 
            this.spValidStart.AutoSize = true;
            this.spValidStart.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.spValidStart.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.spValidStart.ForeColor = System.Drawing.Color.Red;
            this.spValidStart.Location = new System.Drawing.Point(99, 275);
            this.spValidStart.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.spValidStart.Name = "spValidStart";
            this.spValidStart.Size = new System.Drawing.Size(0, 20);
            this.spValidStart.TabIndex = 14;
            // 
            // spValidEnd
            // 
            this.spValidEnd.AutoSize = true;
            this.spValidEnd.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.spValidEnd.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.spValidEnd.ForeColor = System.Drawing.Color.Red;
            this.spValidEnd.Location = new System.Drawing.Point(99, 308);
            this.spValidEnd.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.spValidEnd.Name = "spValidEnd";
            this.spValidEnd.Size = new System.Drawing.Size(0, 20);
            this.spValidEnd.TabIndex = 16;
            // 
            // spMinConsume
            // 
            this.spMinConsume.AutoSize = true;
            this.spMinConsume.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.spMinConsume.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.spMinConsume.ForeColor = System.Drawing.Color.Red;
            this.spMinConsume.Location = new System.Drawing.Point(129, 342);
            this.spMinConsume.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.spMinConsume.Name = "spMinConsume";
            this.spMinConsume.Size = new System.Drawing.Size(0, 20);
            this.spMinConsume.TabIndex = 16;
            // 
            // spUseQuanNum
            // 
            this.spUseQuanNum.AutoSize = true;
            this.spUseQuanNum.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.spUseQuanNum.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.spUseQuanNum.ForeColor = System.Drawing.Color.Red;
            this.spUseQuanNum.Location = new System.Drawing.Point(129, 378);
            this.spUseQuanNum.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.spUseQuanNum.Name = "spUseQuanNum";
            this.spUseQuanNum.Size = new System.Drawing.Size(0, 20);
            this.spUseQuanNum.TabIndex = 21;
            // 
            // spQuanParaValue
            // 
            this.spQuanParaValue.AutoSize = true;
            this.spQuanParaValue.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.spQuanParaValue.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.spQuanParaValue.ForeColor = System.Drawing.Color.Red;
            this.spQuanParaValue.Location = new System.Drawing.Point(99, 238);
            this.spQuanParaValue.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.spQuanParaValue.Name = "spQuanParaValue";
            this.spQuanParaValue.Size = new System.Drawing.Size(0, 20);
            this.spQuanParaValue.TabIndex = 30;
            // 
            // panelYanQuan
            // 
            this.panelYanQuan.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.panelYanQuan.Controls.Add(this.label1);
            this.panelYanQuan.Controls.Add(this.txtNum);
            this.panelYanQuan.Controls.Add(this.btnComfrim);
            this.panelYanQuan.Location = new System.Drawing.Point(360, 356);
            this.panelYanQuan.Name = "panelYanQuan";
            this.panelYanQuan.Size = new System.Drawing.Size(314, 54);
            this.panelYanQuan.TabIndex = 31;
            this.panelYanQuan.Visible = false;
            this.panelYanQuan.Paint += new System.Windows.Forms.PaintEventHandler(this.panelYanQuan_Paint);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.label1.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.label1.Location = new System.Drawing.Point(14, 14);
            this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(69, 20);
            this.label1.TabIndex = 11;
            this.label1.Text = "使用张数";
            // 
            // btnComfrim
            // 
            this.btnComfrim.BackColor = System.Drawing.Color.Transparent;
            this.btnComfrim.Defalutbrush = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(101)))), ((int)(((byte)(26)))));
            this.btnComfrim.FlatAppearance.BorderSize = 0;
            this.btnComfrim.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnComfrim.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnComfrim.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnComfrim.fontBrush = System.Drawing.Color.Empty;
            this.btnComfrim.fontSize = 12;
            this.btnComfrim.IsRound = true;
            this.btnComfrim.IsUpper = false;
            this.btnComfrim.KeyName = "确认验券";
            this.btnComfrim.KeyUID = null;
            this.btnComfrim.Location = new System.Drawing.Point(236, 7);
            this.btnComfrim.MoveBrush = System.Drawing.Color.Empty;
            this.btnComfrim.Name = "btnComfrim";
            this.btnComfrim.SelectBrush = System.Drawing.Color.Empty;
            this.btnComfrim.Size = new System.Drawing.Size(75, 35);
            this.btnComfrim.StrIcon = null;
            this.btnComfrim.TabIndex = 5;
            this.btnComfrim.TiDanCount = 0;
            this.btnComfrim.UseVisualStyleBackColor = false;
            this.btnComfrim.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnMore
            // 
            this.btnMore.BackColor = System.Drawing.Color.Transparent;
            this.btnMore.Defalutbrush = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(188)))), ((int)(((byte)(191)))));
            this.btnMore.Enabled = false;
            this.btnMore.FlatAppearance.BorderSize = 0;
            this.btnMore.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnMore.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnMore.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnMore.fontBrush = System.Drawing.Color.Empty;
            this.btnMore.fontSize = 12;
            this.btnMore.IsRound = true;
            this.btnMore.IsUpper = false;
            this.btnMore.KeyName = "...";
            this.btnMore.KeyUID = null;
            this.btnMore.Location = new System.Drawing.Point(274, 104);
            this.btnMore.MoveBrush = System.Drawing.Color.Empty;
            this.btnMore.Name = "btnMore";
            this.btnMore.SelectBrush = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(188)))), ((int)(((byte)(191)))));
            this.btnMore.Size = new System.Drawing.Size(30, 35);
            this.btnMore.StrIcon = null;
            this.btnMore.TabIndex = 32;
            this.btnMore.TiDanCount = 0;
            this.btnMore.UseVisualStyleBackColor = false;
            this.btnMore.Click += new System.EventHandler(this.btnMore_Click);
            // 
            // btnSearch
            // 
            this.btnSearch.BackColor = System.Drawing.Color.Transparent;
            this.btnSearch.Defalutbrush = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(101)))), ((int)(((byte)(26)))));
            this.btnSearch.FlatAppearance.BorderSize = 0;
            this.btnSearch.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSearch.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSearch.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSearch.fontBrush = System.Drawing.Color.Empty;
            this.btnSearch.fontSize = 12;
            this.btnSearch.IsRound = false;
            this.btnSearch.IsUpper = false;
            this.btnSearch.KeyName = "搜券";
            this.btnSearch.KeyUID = null;
            this.btnSearch.Location = new System.Drawing.Point(386, 297);
            this.btnSearch.MoveBrush = System.Drawing.Color.Empty;
            this.btnSearch.Name = "btnSearch";
            this.btnSearch.SelectBrush = System.Drawing.Color.Empty;
            this.btnSearch.Size = new System.Drawing.Size(176, 45);
            this.btnSearch.StrIcon = null;
            this.btnSearch.TabIndex = 28;
            this.btnSearch.TiDanCount = 0;
            this.btnSearch.UseVisualStyleBackColor = false;
            this.btnSearch.Click += new System.EventHandler(this.keySearch_Click);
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
            this.btnClose.Location = new System.Drawing.Point(668, 17);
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
            // editNumControl1
            // 
            this.editNumControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(201)))), ((int)(((byte)(202)))));
            this.editNumControl1.Location = new System.Drawing.Point(386, 91);
            this.editNumControl1.Name = "editNumControl1";
            this.editNumControl1.Size = new System.Drawing.Size(283, 204);
            this.editNumControl1.TabIndex = 3;
            // 
            // spQuanPara
            // 
            this.spQuanPara.AutoSize = true;
            this.spQuanPara.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.spQuanPara.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.spQuanPara.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.spQuanPara.Location = new System.Drawing.Point(41, 238);
            this.spQuanPara.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.spQuanPara.Name = "spQuanPara";
            this.spQuanPara.Size = new System.Drawing.Size(54, 20);
            this.spQuanPara.TabIndex = 39;
            this.spQuanPara.Text = "金额：";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.label3.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.label3.Location = new System.Drawing.Point(41, 378);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(84, 20);
            this.label3.TabIndex = 38;
            this.label3.Text = "可用张数：";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.label4.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.label4.Location = new System.Drawing.Point(41, 342);
            this.label4.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(84, 20);
            this.label4.TabIndex = 36;
            this.label4.Text = "最低消费：";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.label5.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.label5.Location = new System.Drawing.Point(41, 308);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(54, 20);
            this.label5.TabIndex = 37;
            this.label5.Text = "结束：";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.label6.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label6.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.label6.Location = new System.Drawing.Point(41, 275);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(54, 20);
            this.label6.TabIndex = 35;
            this.label6.Text = "起始：";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.label7.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label7.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.label7.Location = new System.Drawing.Point(42, 201);
            this.label7.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(54, 20);
            this.label7.TabIndex = 34;
            this.label7.Text = "类型：";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.label8.Font = new System.Drawing.Font("微软雅黑", 11.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label8.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.label8.Location = new System.Drawing.Point(42, 167);
            this.label8.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(54, 20);
            this.label8.TabIndex = 33;
            this.label8.Text = "券号：";
            // 
            // FormYanQuan
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(134)))), ((int)(((byte)(134)))), ((int)(((byte)(134)))));
            this.ClientSize = new System.Drawing.Size(728, 461);
            this.Controls.Add(this.spQuanPara);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.label8);
            this.Controls.Add(this.btnMore);
            this.Controls.Add(this.panelYanQuan);
            this.Controls.Add(this.spQuanParaValue);
            this.Controls.Add(this.btnSearch);
            this.Controls.Add(this.spUseQuanNum);
            this.Controls.Add(this.spMinConsume);
            this.Controls.Add(this.spValidEnd);
            this.Controls.Add(this.spValidStart);
            this.Controls.Add(this.spQuanType);
            this.Controls.Add(this.spQuanHao);
            this.Controls.Add(this.txtQuanHao);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lableTitle);
            this.Controls.Add(this.editNumControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "FormYanQuan";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TransparencyKey = System.Drawing.Color.FromArgb(((int)(((byte)(134)))), ((int)(((byte)(134)))), ((int)(((byte)(134)))));
            this.Load += new System.EventHandler(this.FormEditNum_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormYanQuan_Paint);
            this.panelYanQuan.ResumeLayout(false);
            this.panelYanQuan.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private AlsaTec.ShouYin.userControl.EditNumControl editNumControl1;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton btnComfrim;
        private System.Windows.Forms.Label lableTitle;
        private System.Windows.Forms.TextBox txtNum;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton btnClose;
        private System.Windows.Forms.TextBox txtQuanHao;
        private System.Windows.Forms.Label spQuanHao;
        private System.Windows.Forms.Label spQuanType;
        private System.Windows.Forms.Label spValidStart;
        private System.Windows.Forms.Label spValidEnd;
        private System.Windows.Forms.Label spMinConsume;
        private System.Windows.Forms.Label spUseQuanNum;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton btnSearch;
        private System.Windows.Forms.Label spQuanParaValue;
        private System.Windows.Forms.Panel panelYanQuan;
        private System.Windows.Forms.Label label1;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton btnMore;
        private System.Windows.Forms.Label spQuanPara;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Label label8;
    }
}

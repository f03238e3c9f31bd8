namespace AlsaTec.ShouYin
{
    partial class FormZhuoTai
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
            this.txtMaxtaikahao = new System.Windows.Forms.TextBox();
            this.labelOption = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.txtZhuoTaiHao = new System.Windows.Forms.TextBox();
            this.btnTaiKaHaoAutoIncreament = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.btnClose = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.btnOK = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.btnCansel = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.editNumControl1 = new AlsaTec.ShouYin.userControl.EditNumControl();
            this.SuspendLayout();
            // 
            // lableTitle
            // 
            this.lableTitle.AutoSize = true;
            this.lableTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.lableTitle.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lableTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.lableTitle.Location = new System.Drawing.Point(22, 21);
            this.lableTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lableTitle.Name = "lableTitle";
            this.lableTitle.Size = new System.Drawing.Size(90, 21);
            this.lableTitle.TabIndex = 6;
            this.lableTitle.Text = "台卡号设置";
            // 
            // txtMaxtaikahao
            // 
            this.txtMaxtaikahao.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(239)))));
            this.txtMaxtaikahao.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtMaxtaikahao.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtMaxtaikahao.ForeColor = System.Drawing.Color.Black;
            this.txtMaxtaikahao.Location = new System.Drawing.Point(157, 137);
            this.txtMaxtaikahao.Name = "txtMaxtaikahao";
            this.txtMaxtaikahao.Size = new System.Drawing.Size(261, 25);
            this.txtMaxtaikahao.TabIndex = 1;
            this.txtMaxtaikahao.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txtNum_MouseClick);
            // 
            // labelOption
            // 
            this.labelOption.AutoSize = true;
            this.labelOption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(239)))));
            this.labelOption.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelOption.ForeColor = System.Drawing.Color.Black;
            this.labelOption.Location = new System.Drawing.Point(61, 140);
            this.labelOption.Name = "labelOption";
            this.labelOption.Size = new System.Drawing.Size(90, 21);
            this.labelOption.TabIndex = 9;
            this.labelOption.Text = "自增最大号";
            this.labelOption.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(239)))));
            this.label1.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.Black;
            this.label1.Location = new System.Drawing.Point(61, 88);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(90, 21);
            this.label1.TabIndex = 11;
            this.label1.Text = "默认台卡号";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtZhuoTaiHao
            // 
            this.txtZhuoTaiHao.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(232)))), ((int)(((byte)(234)))), ((int)(((byte)(239)))));
            this.txtZhuoTaiHao.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtZhuoTaiHao.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtZhuoTaiHao.ForeColor = System.Drawing.Color.Black;
            this.txtZhuoTaiHao.Location = new System.Drawing.Point(157, 85);
            this.txtZhuoTaiHao.Name = "txtZhuoTaiHao";
            this.txtZhuoTaiHao.Size = new System.Drawing.Size(261, 25);
            this.txtZhuoTaiHao.TabIndex = 0;
            this.txtZhuoTaiHao.MouseClick += new System.Windows.Forms.MouseEventHandler(this.txtZhuoTaiHao_MouseClick);
            // 
            // btnTaiKaHaoAutoIncreament
            // 
            this.btnTaiKaHaoAutoIncreament.BackColor = System.Drawing.Color.Transparent;
            this.btnTaiKaHaoAutoIncreament.Defalutbrush = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(188)))), ((int)(((byte)(191)))));
            this.btnTaiKaHaoAutoIncreament.FlatAppearance.BorderSize = 0;
            this.btnTaiKaHaoAutoIncreament.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnTaiKaHaoAutoIncreament.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnTaiKaHaoAutoIncreament.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnTaiKaHaoAutoIncreament.fontBrush = System.Drawing.Color.Empty;
            this.btnTaiKaHaoAutoIncreament.fontSize = 12;
            this.btnTaiKaHaoAutoIncreament.IsRound = true;
            this.btnTaiKaHaoAutoIncreament.IsUpper = false;
            this.btnTaiKaHaoAutoIncreament.KeyName = "台卡号自动增长";
            this.btnTaiKaHaoAutoIncreament.KeyUID = null;
            this.btnTaiKaHaoAutoIncreament.Location = new System.Drawing.Point(174, 185);
            this.btnTaiKaHaoAutoIncreament.MoveBrush = System.Drawing.Color.Empty;
            this.btnTaiKaHaoAutoIncreament.Name = "btnTaiKaHaoAutoIncreament";
            this.btnTaiKaHaoAutoIncreament.SelectBrush = System.Drawing.Color.Empty;
            this.btnTaiKaHaoAutoIncreament.Size = new System.Drawing.Size(170, 40);
            this.btnTaiKaHaoAutoIncreament.StrIcon = null;
            this.btnTaiKaHaoAutoIncreament.TabIndex = 12;
            this.btnTaiKaHaoAutoIncreament.TiDanCount = 0;
            this.btnTaiKaHaoAutoIncreament.UseVisualStyleBackColor = false;
            this.btnTaiKaHaoAutoIncreament.Click += new System.EventHandler(this.btnTaiKaHaoAutoIncreament_Click);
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
            this.btnClose.Location = new System.Drawing.Point(433, 17);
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
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.Transparent;
            this.btnOK.Defalutbrush = System.Drawing.Color.FromArgb(((int)(((byte)(235)))), ((int)(((byte)(101)))), ((int)(((byte)(26)))));
            this.btnOK.FlatAppearance.BorderSize = 0;
            this.btnOK.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOK.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOK.fontBrush = System.Drawing.Color.Empty;
            this.btnOK.fontSize = 12;
            this.btnOK.IsRound = true;
            this.btnOK.IsUpper = false;
            this.btnOK.KeyName = "确认";
            this.btnOK.KeyUID = null;
            this.btnOK.Location = new System.Drawing.Point(265, 553);
            this.btnOK.MoveBrush = System.Drawing.Color.Empty;
            this.btnOK.Name = "btnOK";
            this.btnOK.SelectBrush = System.Drawing.Color.Empty;
            this.btnOK.Size = new System.Drawing.Size(153, 45);
            this.btnOK.StrIcon = null;
            this.btnOK.TabIndex = 5;
            this.btnOK.TiDanCount = 0;
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCansel
            // 
            this.btnCansel.BackColor = System.Drawing.Color.Transparent;
            this.btnCansel.Defalutbrush = System.Drawing.Color.FromArgb(((int)(((byte)(187)))), ((int)(((byte)(188)))), ((int)(((byte)(191)))));
            this.btnCansel.FlatAppearance.BorderSize = 0;
            this.btnCansel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnCansel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnCansel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCansel.fontBrush = System.Drawing.Color.Empty;
            this.btnCansel.fontSize = 12;
            this.btnCansel.IsRound = true;
            this.btnCansel.IsUpper = false;
            this.btnCansel.KeyName = "取消";
            this.btnCansel.KeyUID = null;
            this.btnCansel.Location = new System.Drawing.Point(80, 553);
            this.btnCansel.MoveBrush = System.Drawing.Color.Empty;
            this.btnCansel.Name = "btnCansel";
            this.btnCansel.SelectBrush = System.Drawing.Color.Empty;
            this.btnCansel.Size = new System.Drawing.Size(152, 45);
            this.btnCansel.StrIcon = null;
            this.btnCansel.TabIndex = 4;
            this.btnCansel.TiDanCount = 0;
            this.btnCansel.UseVisualStyleBackColor = false;
            this.btnCansel.Click += new System.EventHandler(this.btnClose_Click);
            // 
            // editNumControl1
            // 
            this.editNumControl1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(200)))), ((int)(((byte)(201)))), ((int)(((byte)(202)))));
            this.editNumControl1.Location = new System.Drawing.Point(80, 260);
            this.editNumControl1.Name = "editNumControl1";
            this.editNumControl1.Size = new System.Drawing.Size(336, 260);
            this.editNumControl1.TabIndex = 3;
            // 
            // FormZhuoTai
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(134)))), ((int)(((byte)(134)))), ((int)(((byte)(134)))));
            this.ClientSize = new System.Drawing.Size(492, 620);
            this.Controls.Add(this.btnTaiKaHaoAutoIncreament);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.txtZhuoTaiHao);
            this.Controls.Add(this.labelOption);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.txtMaxtaikahao);
            this.Controls.Add(this.lableTitle);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnCansel);
            this.Controls.Add(this.editNumControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "FormZhuoTai";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TransparencyKey = System.Drawing.Color.FromArgb(((int)(((byte)(134)))), ((int)(((byte)(134)))), ((int)(((byte)(134)))));
            this.Load += new System.EventHandler(this.FormEditNum_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormEditNum_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private AlsaTec.ShouYin.userControl.EditNumControl editNumControl1;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton btnCansel;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton btnOK;
        private System.Windows.Forms.Label lableTitle;
        private System.Windows.Forms.TextBox txtMaxtaikahao;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton btnClose;
        private System.Windows.Forms.Label labelOption;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtZhuoTaiHao;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton btnTaiKaHaoAutoIncreament;
    }
}

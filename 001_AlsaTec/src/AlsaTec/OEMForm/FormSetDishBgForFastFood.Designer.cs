namespace AlsaTec.OEMForm
{
    partial class FormSetDishBgForFastFood
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.btnDelete = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.btnSave = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.btnCancel = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.lblDishType = new System.Windows.Forms.Label();
            this.dgSource = new System.Windows.Forms.DataGridView();
            this.panMiddle = new System.Windows.Forms.Panel();
            this.panPic = new System.Windows.Forms.Panel();
            this.btnOpenFile = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.txtAddress = new System.Windows.Forms.TextBox();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.panBGColor = new System.Windows.Forms.Panel();
            this.lblBGColor = new System.Windows.Forms.Label();
            this.txtBGColor = new System.Windows.Forms.TextBox();
            this.lblFontColor = new System.Windows.Forms.Label();
            this.txtFontColor = new System.Windows.Forms.TextBox();
            this.lableTitle = new System.Windows.Forms.Label();
            this.keyBoardButton1 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.cmbDishType = new AlsaTec.ShouYin.customerControl.ComBoxCustomer();
            this.cmbColor = new AlsaTec.ShouYin.customerControl.ComBoxCustomer();
            ((System.ComponentModel.ISupportInitialize)(this.dgSource)).BeginInit();
            this.panMiddle.SuspendLayout();
            this.panPic.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panBGColor.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnDelete
            // 
            this.btnDelete.BackColor = System.Drawing.Color.Transparent;
            this.btnDelete.DefaultBackColor = System.Drawing.Color.Gainsboro;
            this.btnDelete.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnDelete.FlatAppearance.BorderSize = 0;
            this.btnDelete.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnDelete.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnDelete.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnDelete.ForeColor = System.Drawing.Color.DimGray;
            this.btnDelete.LeftBottomIsRound = false;
            this.btnDelete.LeftTopIsRound = false;
            this.btnDelete.Location = new System.Drawing.Point(334, 560);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.RightBottomIsRound = false;
            this.btnDelete.RightTopIsRound = false;
            this.btnDelete.Size = new System.Drawing.Size(100, 40);
            this.btnDelete.TabIndex = 62;
            this.btnDelete.Text = "删除设置";
            this.btnDelete.UseVisualStyleBackColor = false;
            this.btnDelete.Visible = false;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.Transparent;
            this.btnSave.DefaultBackColor = System.Drawing.Color.FromArgb(255, 127, 0);
            this.btnSave.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnSave.ForeColor = System.Drawing.Color.White;
            this.btnSave.LeftBottomIsRound = false;
            this.btnSave.LeftTopIsRound = false;
            this.btnSave.Location = new System.Drawing.Point(542, 560);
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
            this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnCancel.ForeColor = System.Drawing.Color.DimGray;
            this.btnCancel.LeftBottomIsRound = false;
            this.btnCancel.LeftTopIsRound = false;
            this.btnCancel.Location = new System.Drawing.Point(439, 560);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightBottomIsRound = false;
            this.btnCancel.RightTopIsRound = false;
            this.btnCancel.Size = new System.Drawing.Size(100, 40);
            this.btnCancel.TabIndex = 60;
            this.btnCancel.Text = "X 取消";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lblDishType
            // 
            this.lblDishType.AutoSize = true;
            this.lblDishType.Font = new System.Drawing.Font("宋体", 11F);
            this.lblDishType.Location = new System.Drawing.Point(20, 92);
            this.lblDishType.Name = "lblDishType";
            this.lblDishType.Size = new System.Drawing.Size(75, 15);
            this.lblDishType.TabIndex = 72;
            this.lblDishType.Text = "菜品类型:";
            // 
            // dgSource
            // 
            this.dgSource.AllowUserToAddRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.ButtonFace;
            this.dgSource.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("宋体", 12F);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgSource.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dgSource.ColumnHeadersHeight = 34;
            this.dgSource.Location = new System.Drawing.Point(17, 135);
            this.dgSource.Name = "dgSource";
            this.dgSource.ReadOnly = true;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("宋体", 10F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dgSource.RowHeadersDefaultCellStyle = dataGridViewCellStyle3;
            this.dgSource.RowHeadersVisible = false;
            this.dgSource.RowTemplate.Height = 28;
            this.dgSource.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dgSource.Size = new System.Drawing.Size(327, 393);
            this.dgSource.TabIndex = 74;
            this.dgSource.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dgSource_CellClick);
            // 
            // panMiddle
            // 
            this.panMiddle.Controls.Add(this.panPic);
            this.panMiddle.Controls.Add(this.panBGColor);
            this.panMiddle.Controls.Add(this.lblFontColor);
            this.panMiddle.Controls.Add(this.txtFontColor);
            this.panMiddle.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.panMiddle.Location = new System.Drawing.Point(354, 189);
            this.panMiddle.Name = "panMiddle";
            this.panMiddle.Size = new System.Drawing.Size(288, 192);
            this.panMiddle.TabIndex = 76;
            this.panMiddle.SizeChanged += new System.EventHandler(this.panMiddle_SizeChanged);
            this.panMiddle.Paint += new System.Windows.Forms.PaintEventHandler(this.panMiddle_Paint);
            // 
            // panPic
            // 
            this.panPic.Controls.Add(this.btnOpenFile);
            this.panPic.Controls.Add(this.txtAddress);
            this.panPic.Controls.Add(this.pictureBox1);
            this.panPic.Location = new System.Drawing.Point(3, 198);
            this.panPic.Name = "panPic";
            this.panPic.Size = new System.Drawing.Size(282, 213);
            this.panPic.TabIndex = 3;
            this.panPic.Visible = false;
            // 
            // btnOpenFile
            // 
            this.btnOpenFile.BackColor = System.Drawing.Color.Transparent;
            this.btnOpenFile.DefaultBackColor = System.Drawing.Color.Silver;
            this.btnOpenFile.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnOpenFile.FlatAppearance.BorderSize = 0;
            this.btnOpenFile.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnOpenFile.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnOpenFile.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnOpenFile.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnOpenFile.ForeColor = System.Drawing.Color.DimGray;
            this.btnOpenFile.LeftBottomIsRound = true;
            this.btnOpenFile.LeftTopIsRound = true;
            this.btnOpenFile.Location = new System.Drawing.Point(51, 167);
            this.btnOpenFile.Name = "btnOpenFile";
            this.btnOpenFile.RightBottomIsRound = true;
            this.btnOpenFile.RightTopIsRound = true;
            this.btnOpenFile.Size = new System.Drawing.Size(180, 35);
            this.btnOpenFile.TabIndex = 2;
            this.btnOpenFile.Text = "点击这里选择文件";
            this.btnOpenFile.UseVisualStyleBackColor = false;
            this.btnOpenFile.Click += new System.EventHandler(this.btnOpenFile_Click);
            // 
            // txtAddress
            // 
            this.txtAddress.BackColor = System.Drawing.Color.White;
            this.txtAddress.Font = new System.Drawing.Font("宋体", 14F);
            this.txtAddress.Location = new System.Drawing.Point(3, 135);
            this.txtAddress.Name = "txtAddress";
            this.txtAddress.Size = new System.Drawing.Size(276, 29);
            this.txtAddress.TabIndex = 1;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new System.Drawing.Point(78, 14);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(118, 118);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            this.pictureBox1.Paint += new System.Windows.Forms.PaintEventHandler(this.pictureBox1_Paint);
            // 
            // panBGColor
            // 
            this.panBGColor.Controls.Add(this.lblBGColor);
            this.panBGColor.Controls.Add(this.txtBGColor);
            this.panBGColor.Location = new System.Drawing.Point(3, 85);
            this.panBGColor.Name = "panBGColor";
            this.panBGColor.Size = new System.Drawing.Size(282, 104);
            this.panBGColor.TabIndex = 2;
            // 
            // lblBGColor
            // 
            this.lblBGColor.BackColor = System.Drawing.Color.Transparent;
            this.lblBGColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblBGColor.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lblBGColor.Location = new System.Drawing.Point(39, 46);
            this.lblBGColor.Name = "lblBGColor";
            this.lblBGColor.Size = new System.Drawing.Size(200, 32);
            this.lblBGColor.TabIndex = 3;
            this.lblBGColor.Text = "点击选取背景色...";
            this.lblBGColor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblBGColor.Click += new System.EventHandler(this.lblBGColor_Click);
            this.lblBGColor.Paint += new System.Windows.Forms.PaintEventHandler(this.lblBGColor_Paint);
            // 
            // txtBGColor
            // 
            this.txtBGColor.BackColor = System.Drawing.SystemColors.Menu;
            this.txtBGColor.Enabled = false;
            this.txtBGColor.Font = new System.Drawing.Font("宋体", 14F);
            this.txtBGColor.Location = new System.Drawing.Point(80, 12);
            this.txtBGColor.Name = "txtBGColor";
            this.txtBGColor.Size = new System.Drawing.Size(118, 29);
            this.txtBGColor.TabIndex = 2;
            // 
            // lblFontColor
            // 
            this.lblFontColor.BackColor = System.Drawing.Color.Transparent;
            this.lblFontColor.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.lblFontColor.Font = new System.Drawing.Font("微软雅黑", 10F);
            this.lblFontColor.Location = new System.Drawing.Point(39, 44);
            this.lblFontColor.Name = "lblFontColor";
            this.lblFontColor.Size = new System.Drawing.Size(200, 32);
            this.lblFontColor.TabIndex = 1;
            this.lblFontColor.Text = "点击选取字体颜色...";
            this.lblFontColor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblFontColor.Click += new System.EventHandler(this.lblFontColor_Click);
            this.lblFontColor.Paint += new System.Windows.Forms.PaintEventHandler(this.lblFontColor_Paint);
            // 
            // txtFontColor
            // 
            this.txtFontColor.BackColor = System.Drawing.SystemColors.Menu;
            this.txtFontColor.Enabled = false;
            this.txtFontColor.Font = new System.Drawing.Font("宋体", 14F);
            this.txtFontColor.Location = new System.Drawing.Point(80, 10);
            this.txtFontColor.Name = "txtFontColor";
            this.txtFontColor.Size = new System.Drawing.Size(118, 29);
            this.txtFontColor.TabIndex = 0;
            // 
            // lableTitle
            // 
            this.lableTitle.AutoSize = true;
            this.lableTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.lableTitle.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.lableTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.lableTitle.Location = new System.Drawing.Point(11, 19);
            this.lableTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lableTitle.Name = "lableTitle";
            this.lableTitle.Size = new System.Drawing.Size(164, 25);
            this.lableTitle.TabIndex = 77;
            this.lableTitle.Text = "快餐菜品背景设置";
            // 
            // keyBoardButton1
            // 
            this.keyBoardButton1.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardButton1.Defalutbrush = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.keyBoardButton1.FlatAppearance.BorderSize = 0;
            this.keyBoardButton1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardButton1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardButton1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardButton1.fontBrush = System.Drawing.Color.FromArgb(((int)(((byte)(179)))), ((int)(((byte)(179)))), ((int)(((byte)(180)))));
            this.keyBoardButton1.fontSize = 24;
            this.keyBoardButton1.IsRound = true;
            this.keyBoardButton1.IsUpper = false;
            this.keyBoardButton1.KeyName = "╳";
            this.keyBoardButton1.KeyUID = null;
            this.keyBoardButton1.Location = new System.Drawing.Point(596, 19);
            this.keyBoardButton1.MoveBrush = System.Drawing.Color.Empty;
            this.keyBoardButton1.Name = "keyBoardButton1";
            this.keyBoardButton1.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardButton1.Size = new System.Drawing.Size(35, 35);
            this.keyBoardButton1.StrIcon = null;
            this.keyBoardButton1.TabIndex = 78;
            this.keyBoardButton1.Text = "payButton1";
            this.keyBoardButton1.TiDanCount = 0;
            this.keyBoardButton1.UseVisualStyleBackColor = false;
            this.keyBoardButton1.Click += new System.EventHandler(this.keyBoardButton1_Click);
            // 
            // cmbDishType
            // 
            this.cmbDishType.BackColor = System.Drawing.Color.White;
            this.cmbDishType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbDishType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDishType.Font = new System.Drawing.Font("微软雅黑", 13F);
            this.cmbDishType.FontSizeForItem = 11F;
            this.cmbDishType.FormattingEnabled = true;
            this.cmbDishType.Location = new System.Drawing.Point(95, 84);
            this.cmbDishType.Name = "cmbDishType";
            this.cmbDishType.Size = new System.Drawing.Size(191, 31);
            this.cmbDishType.TabIndex = 79;
            this.cmbDishType.TopPosition = 2;
            this.cmbDishType.SelectedIndexChanged += new System.EventHandler(this.cmbDishType_SelectedIndexChanged);
            // 
            // cmbColor
            // 
            this.cmbColor.BackColor = System.Drawing.Color.White;
            this.cmbColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbColor.Font = new System.Drawing.Font("微软雅黑", 13F);
            this.cmbColor.FontSizeForItem = 11F;
            this.cmbColor.FormattingEnabled = true;
            this.cmbColor.Location = new System.Drawing.Point(408, 139);
            this.cmbColor.Name = "cmbColor";
            this.cmbColor.Size = new System.Drawing.Size(155, 31);
            this.cmbColor.TabIndex = 80;
            this.cmbColor.TopPosition = 2;
            this.cmbColor.SelectedIndexChanged += new System.EventHandler(this.cmbColor_SelectedIndexChanged);
            // 
            // FormSetDishBgForFastFood
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(668, 617);
            this.Controls.Add(this.cmbColor);
            this.Controls.Add(this.cmbDishType);
            this.Controls.Add(this.keyBoardButton1);
            this.Controls.Add(this.lableTitle);
            this.Controls.Add(this.btnDelete);
            this.Controls.Add(this.panMiddle);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.dgSource);
            this.Controls.Add(this.lblDishType);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSetDishBgForFastFood";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "快餐菜品背景设置";
            this.Load += new System.EventHandler(this.FormSetDishBgForFastFood_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormSetDishBgForFastFood_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.dgSource)).EndInit();
            this.panMiddle.ResumeLayout(false);
            this.panMiddle.PerformLayout();
            this.panPic.ResumeLayout(false);
            this.panPic.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panBGColor.ResumeLayout(false);
            this.panBGColor.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ColorDialog colorDialog1;
        private AlsaTec.ShouYin.customerControl.CommonButton btnSave;
        private ShouYin.customerControl.CommonButton btnCancel;
        private System.Windows.Forms.Label lblDishType;
        private System.Windows.Forms.DataGridView dgSource;
        private System.Windows.Forms.Panel panMiddle;
        private System.Windows.Forms.Label lblFontColor;
        private System.Windows.Forms.TextBox txtFontColor;
        private System.Windows.Forms.Panel panBGColor;
        private System.Windows.Forms.Label lblBGColor;
        private System.Windows.Forms.TextBox txtBGColor;
        private System.Windows.Forms.Panel panPic;
        private ShouYin.customerControl.CommonButton btnOpenFile;
        private System.Windows.Forms.TextBox txtAddress;
        private System.Windows.Forms.PictureBox pictureBox1;
        private ShouYin.customerControl.CommonButton btnDelete;
        private System.Windows.Forms.Label lableTitle;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton keyBoardButton1;
        private ShouYin.customerControl.ComBoxCustomer cmbDishType;
        private ShouYin.customerControl.ComBoxCustomer cmbColor;
    }
}

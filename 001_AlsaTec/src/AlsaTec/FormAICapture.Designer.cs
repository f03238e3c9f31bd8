namespace AlsaTec
{
    partial class FormAICapture
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            this.vispShoot = new AForge.Controls.VideoSourcePlayer();
            this.dataGridView1 = new System.Windows.Forms.DataGridView();
            this.keyword = new System.Windows.Forms.TextBox();
            this.keywordShow = new System.Windows.Forms.Label();
            this.testLearn = new System.Windows.Forms.Button();
            this.dishTypeList = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.btnLearn = new System.Windows.Forms.DataGridViewButtonColumn();
            this.btnLocalImg = new System.Windows.Forms.DataGridViewButtonColumn();
            this.btnCancelLearn = new System.Windows.Forms.DataGridViewButtonColumn();
            this.DishName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.DishCode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.TypeName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.UID = new System.Windows.Forms.DataGridViewTextBoxColumn();
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).BeginInit();
            this.SuspendLayout();
            // 
            // vispShoot
            // 
            this.vispShoot.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Center;
            this.vispShoot.Location = new System.Drawing.Point(14, 17);
            this.vispShoot.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.vispShoot.Name = "vispShoot";
            this.vispShoot.Size = new System.Drawing.Size(505, 471);
            this.vispShoot.TabIndex = 14;
            this.vispShoot.VideoSource = null;
            // 
            // dataGridView1
            // 
            this.dataGridView1.AllowUserToAddRows = false;
            this.dataGridView1.AllowUserToResizeRows = false;
            this.dataGridView1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.dataGridView1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.dataGridView1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dataGridView1.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.btnLearn,
            this.btnLocalImg,
            this.btnCancelLearn,
            this.DishName,
            this.DishCode,
            this.TypeName,
            this.UID});
            this.dataGridView1.Location = new System.Drawing.Point(529, 57);
            this.dataGridView1.Margin = new System.Windows.Forms.Padding(2);
            this.dataGridView1.MultiSelect = false;
            this.dataGridView1.Name = "dataGridView1";
            this.dataGridView1.ReadOnly = true;
            this.dataGridView1.RowHeadersVisible = false;
            this.dataGridView1.RowHeadersWidth = 80;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.dataGridView1.RowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGridView1.RowTemplate.Height = 27;
            this.dataGridView1.RowTemplate.ReadOnly = true;
            this.dataGridView1.Size = new System.Drawing.Size(564, 431);
            this.dataGridView1.TabIndex = 16;
            this.dataGridView1.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGridView1_CellContentClick);
            // 
            // keyword
            // 
            this.keyword.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.keyword.Location = new System.Drawing.Point(587, 16);
            this.keyword.Name = "keyword";
            this.keyword.Size = new System.Drawing.Size(100, 23);
            this.keyword.TabIndex = 17;
            this.keyword.TextChanged += new System.EventHandler(this.textBox1_TextChanged);
            // 
            // keywordShow
            // 
            this.keywordShow.AutoSize = true;
            this.keywordShow.Font = new System.Drawing.Font("微软雅黑", 9F);
            this.keywordShow.Location = new System.Drawing.Point(525, 19);
            this.keywordShow.Name = "keywordShow";
            this.keywordShow.Size = new System.Drawing.Size(56, 17);
            this.keywordShow.TabIndex = 19;
            this.keywordShow.Text = "关键词：";
            // 
            // testLearn
            // 
            this.testLearn.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.testLearn.Location = new System.Drawing.Point(1003, 12);
            this.testLearn.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.testLearn.Name = "testLearn";
            this.testLearn.Size = new System.Drawing.Size(90, 33);
            this.testLearn.TabIndex = 13;
            this.testLearn.Text = "测试学习结果";
            this.testLearn.UseVisualStyleBackColor = true;
            this.testLearn.Click += new System.EventHandler(this.testLearn_Click);
            // 
            // dishTypeList
            // 
            this.dishTypeList.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.dishTypeList.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.dishTypeList.FormattingEnabled = true;
            this.dishTypeList.Location = new System.Drawing.Point(745, 15);
            this.dishTypeList.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.dishTypeList.Name = "dishTypeList";
            this.dishTypeList.Size = new System.Drawing.Size(102, 25);
            this.dishTypeList.TabIndex = 21;
            this.dishTypeList.SelectedIndexChanged += new System.EventHandler(this.dishTypeList_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.Location = new System.Drawing.Point(697, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(44, 17);
            this.label1.TabIndex = 20;
            this.label1.Text = "品类：";
            // 
            // btnLearn
            // 
            this.btnLearn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.btnLearn.Frozen = true;
            this.btnLearn.HeaderText = "拍照学习";
            this.btnLearn.MinimumWidth = 10;
            this.btnLearn.Name = "btnLearn";
            this.btnLearn.ReadOnly = true;
            this.btnLearn.Resizable = System.Windows.Forms.DataGridViewTriState.True;
            this.btnLearn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.btnLearn.Text = "拍照学习";
            this.btnLearn.UseColumnTextForButtonValue = true;
            this.btnLearn.Width = 80;
            // 
            // btnLocalImg
            // 
            this.btnLocalImg.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.btnLocalImg.Frozen = true;
            this.btnLocalImg.HeaderText = "本地上传";
            this.btnLocalImg.MinimumWidth = 10;
            this.btnLocalImg.Name = "btnLocalImg";
            this.btnLocalImg.ReadOnly = true;
            this.btnLocalImg.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.btnLocalImg.Text = "本地上传";
            this.btnLocalImg.UseColumnTextForButtonValue = true;
            this.btnLocalImg.Width = 80;
            // 
            // btnCancelLearn
            // 
            this.btnCancelLearn.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.btnCancelLearn.Frozen = true;
            this.btnCancelLearn.HeaderText = "遗忘";
            this.btnCancelLearn.MinimumWidth = 6;
            this.btnCancelLearn.Name = "btnCancelLearn";
            this.btnCancelLearn.ReadOnly = true;
            this.btnCancelLearn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.Automatic;
            this.btnCancelLearn.Text = "遗忘";
            this.btnCancelLearn.UseColumnTextForButtonValue = true;
            this.btnCancelLearn.Width = 60;
            // 
            // DishName
            // 
            this.DishName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.DishName.DataPropertyName = "DishName";
            this.DishName.Frozen = true;
            this.DishName.HeaderText = "品名";
            this.DishName.MinimumWidth = 185;
            this.DishName.Name = "DishName";
            this.DishName.ReadOnly = true;
            this.DishName.Width = 185;
            // 
            // DishCode
            // 
            this.DishCode.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.DishCode.DataPropertyName = "DishCode";
            dataGridViewCellStyle3.Format = "#0.00";
            this.DishCode.DefaultCellStyle = dataGridViewCellStyle3;
            this.DishCode.Frozen = true;
            this.DishCode.HeaderText = "编码";
            this.DishCode.MinimumWidth = 6;
            this.DishCode.Name = "DishCode";
            this.DishCode.ReadOnly = true;
            this.DishCode.Width = 57;
            // 
            // TypeName
            // 
            this.TypeName.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.ColumnHeader;
            this.TypeName.DataPropertyName = "TypeName";
            dataGridViewCellStyle4.Format = "#0.00";
            this.TypeName.DefaultCellStyle = dataGridViewCellStyle4;
            this.TypeName.Frozen = true;
            this.TypeName.HeaderText = "品类";
            this.TypeName.MinimumWidth = 80;
            this.TypeName.Name = "TypeName";
            this.TypeName.ReadOnly = true;
            this.TypeName.Width = 80;
            // 
            // UID
            // 
            this.UID.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this.UID.DataPropertyName = "UID";
            this.UID.Frozen = true;
            this.UID.HeaderText = "UID";
            this.UID.MinimumWidth = 2;
            this.UID.Name = "UID";
            this.UID.ReadOnly = true;
            this.UID.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this.UID.Visible = false;
            this.UID.Width = 2;
            // 
            // FormAICapture
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1122, 545);
            this.Controls.Add(this.dishTypeList);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.keywordShow);
            this.Controls.Add(this.keyword);
            this.Controls.Add(this.dataGridView1);
            this.Controls.Add(this.vispShoot);
            this.Controls.Add(this.testLearn);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormAICapture";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "菜品学习";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FormAICapture_FormClosing);
            this.Load += new System.EventHandler(this.FormAICapture_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataGridView1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private AForge.Controls.VideoSourcePlayer vispShoot;
        private System.Windows.Forms.DataGridView dataGridView1;
        private System.Windows.Forms.TextBox keyword;
        private System.Windows.Forms.Label keywordShow;
        private System.Windows.Forms.Button testLearn;
        private System.Windows.Forms.ComboBox dishTypeList;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.DataGridViewButtonColumn btnLearn;
        private System.Windows.Forms.DataGridViewButtonColumn btnLocalImg;
        private System.Windows.Forms.DataGridViewButtonColumn btnCancelLearn;
        private System.Windows.Forms.DataGridViewTextBoxColumn DishName;
        private System.Windows.Forms.DataGridViewTextBoxColumn DishCode;
        private System.Windows.Forms.DataGridViewTextBoxColumn TypeName;
        private System.Windows.Forms.DataGridViewTextBoxColumn UID;
    }
}

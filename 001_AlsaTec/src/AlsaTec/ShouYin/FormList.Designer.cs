namespace AlsaTec.ShouYin
{
    partial class FormList
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridViewTextBoxColumn DishDisplayOrder;
        private System.Windows.Forms.DataGridViewTextBoxColumn coubatname;
        private System.Windows.Forms.DataGridViewTextBoxColumn couponcode;
        private System.Windows.Forms.DataGridViewTextBoxColumn coupontypeid;
        private System.Windows.Forms.DataGridViewTextBoxColumn couponstarttime;
        private System.Windows.Forms.DataGridViewTextBoxColumn couponendtime;
        private System.Windows.Forms.DataGridViewTextBoxColumn minhis;
        private System.Windows.Forms.DataGridViewTextBoxColumn couponcount;
        private System.Windows.Forms.DataGridViewTextBoxColumn content;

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

        /// <summary>
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle5 = new System.Windows.Forms.DataGridViewCellStyle();
            this.lableTitle = new System.Windows.Forms.Label();
            this.dataGrid = new System.Windows.Forms.DataGridView();
            this.DishDisplayOrder = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.coubatname = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.couponcode = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.coupontypeid = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.couponstarttime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.couponendtime = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.minhis = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.couponcount = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.content = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblcount = new System.Windows.Forms.Label();
            this.btnClose = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.SuspendLayout();
            // 
            // lableTitle
            // 
            this.lableTitle.AutoSize = true;
            this.lableTitle.BackColor = System.Drawing.Color.FromArgb(244, 245, 249);
            this.lableTitle.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lableTitle.ForeColor = System.Drawing.Color.FromArgb(62, 58, 57);
            this.lableTitle.Location = new System.Drawing.Point(22, 21);
            this.lableTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lableTitle.Name = "lableTitle";
            this.lableTitle.Size = new System.Drawing.Size(58, 21);
            this.lableTitle.TabIndex = 6;
            this.lableTitle.Text = "券列表";
            // 
            // dataGrid
            // 
            this.dataGrid.AllowUserToAddRows = false;
            this.dataGrid.AllowUserToDeleteRows = false;
            dataGridViewCellStyle2.BackColor = System.Drawing.Color.FromArgb(244, 245, 249);
            this.dataGrid.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGrid.BackgroundColor = System.Drawing.Color.FromArgb(244, 245, 249);
            this.dataGrid.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(244, 245, 249);
            dataGridViewCellStyle1.Font = new System.Drawing.Font("微软雅黑", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.Color.FromArgb(187, 188, 191);
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGrid.ColumnHeadersHeight = 30;
            this.dataGrid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.DishDisplayOrder,
            this.coubatname,
            this.couponcode,
            this.coupontypeid,
            this.couponstarttime,
            this.couponendtime,
            this.minhis,
            this.couponcount,
            this.content});
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle3.BackColor = System.Drawing.Color.FromArgb(244, 245, 249);
            dataGridViewCellStyle3.Font = new System.Drawing.Font("微软雅黑", 10F);
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.Color.FromArgb(226, 226, 226);
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGrid.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGrid.EnableHeadersVisualStyles = false;
            this.dataGrid.GridColor = System.Drawing.Color.FromArgb(218, 219, 219);
            this.dataGrid.Location = new System.Drawing.Point(14, 75);
            this.dataGrid.MultiSelect = false;
            this.dataGrid.Name = "dataGrid";
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.Color.FromArgb(244, 245, 249);
            dataGridViewCellStyle4.Font = new System.Drawing.Font("宋体", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGrid.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGrid.RowHeadersVisible = false;
            dataGridViewCellStyle5.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle5.SelectionBackColor = System.Drawing.Color.FromArgb(226, 226, 226);
            this.dataGrid.RowsDefaultCellStyle = dataGridViewCellStyle5;
            this.dataGrid.RowTemplate.Height = 30;
            this.dataGrid.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dataGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGrid.Size = new System.Drawing.Size(983, 260);
            this.dataGrid.TabIndex = 9;
            this.dataGrid.CellClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid_CellClick);
            // 
            // DishDisplayOrder
            // 
            this.DishDisplayOrder.HeaderText = "顺序";
            this.DishDisplayOrder.Name = "DishDisplayOrder";
            this.DishDisplayOrder.Width = 50;
            // 
            // coubatname
            // 
            this.coubatname.HeaderText = "名称";
            this.coubatname.Name = "coubatname";
            this.coubatname.Width = 150;
            // 
            // couponcode
            // 
            this.couponcode.HeaderText = "券号";
            this.couponcode.Name = "couponcode";
            this.couponcode.Width = 150;
            // 
            // coupontypeid
            // 
            this.coupontypeid.HeaderText = "类型";
            this.coupontypeid.Name = "coupontypeid";
            this.coupontypeid.Width = 50;
            // 
            // couponstarttime
            // 
            this.couponstarttime.HeaderText = "起始";
            this.couponstarttime.Name = "couponstarttime";
            this.couponstarttime.Width = 200;
            // 
            // couponendtime
            // 
            this.couponendtime.HeaderText = "结束";
            this.couponendtime.Name = "couponendtime";
            this.couponendtime.Width = 200;
            // 
            // minhis
            // 
            this.minhis.HeaderText = "最低";
            this.minhis.Name = "minhis";
            this.minhis.Width = 50;
            // 
            // couponcount
            // 
            this.couponcount.HeaderText = "张数";
            this.couponcount.Name = "couponcount";
            this.couponcount.Width = 50;
            // 
            // content
            // 
            this.content.HeaderText = "详情";
            this.content.Name = "content";
            this.content.Width = 50;
            // 
            // lblcount
            // 
            this.lblcount.AutoSize = true;
            this.lblcount.BackColor = System.Drawing.Color.FromArgb(244, 245, 249);
            this.lblcount.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblcount.ForeColor = System.Drawing.Color.FromArgb(62, 58, 57);
            this.lblcount.Location = new System.Drawing.Point(25, 342);
            this.lblcount.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblcount.Name = "lblcount";
            this.lblcount.Size = new System.Drawing.Size(106, 21);
            this.lblcount.TabIndex = 10;
            this.lblcount.Text = "未找到抵用券";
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
            this.btnClose.Location = new System.Drawing.Point(950, 17);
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
            // FormList
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(134, 134, 134);
            this.ClientSize = new System.Drawing.Size(1009, 400);
            this.Controls.Add(this.lblcount);
            this.Controls.Add(this.dataGrid);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lableTitle);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "FormList";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "FormEditNum";
            this.TransparencyKey = System.Drawing.Color.FromArgb(134, 134, 134);
            this.Load += new System.EventHandler(this.FormMobilePayList_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormMobilePayList_Paint);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.Label lableTitle;
        private customerControl.KeyBoardButton btnClose;
        private System.Windows.Forms.DataGridView dataGrid;
        private System.Windows.Forms.Label lblcount;
    }
}

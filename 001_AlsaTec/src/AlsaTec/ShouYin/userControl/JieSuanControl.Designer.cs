namespace AlsaTec.ShouYin.userControl
{
    partial class JieSuanControl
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
            System.ComponentModel.ComponentResourceManager resources = new AlsaTec.DianCaiBao.DianCaiBaoResourceManager();
            this.txtKeyBoard = new System.Windows.Forms.TextBox();
            this.btnSelect = new System.Windows.Forms.PictureBox();
            this.txtShouQian = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.btnSelect)).BeginInit();
            this.SuspendLayout();
            // 
            // txtKeyBoard
            // 
            this.txtKeyBoard.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.txtKeyBoard.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtKeyBoard.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtKeyBoard.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(137)))), ((int)(((byte)(137)))), ((int)(((byte)(137)))));
            this.txtKeyBoard.Location = new System.Drawing.Point(15, 243);
            this.txtKeyBoard.Name = "txtKeyBoard";
            this.txtKeyBoard.Size = new System.Drawing.Size(185, 22);
            this.txtKeyBoard.TabIndex = 0;
            this.txtKeyBoard.TextChanged += new System.EventHandler(this.txtKeyBoard_TextChanged);
            this.txtKeyBoard.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtKeyBoard_KeyUp);
            // 
            // btnSelect
            // 
            this.btnSelect.BackColor = System.Drawing.Color.Transparent;
            this.btnSelect.BackgroundImage = ((System.Drawing.Image)(resources.GetObject("btnSelect.BackgroundImage")));
            this.btnSelect.BackgroundImageLayout = System.Windows.Forms.ImageLayout.Zoom;
            this.btnSelect.Location = new System.Drawing.Point(229, 234);
            this.btnSelect.Name = "btnSelect";
            this.btnSelect.Size = new System.Drawing.Size(40, 40);
            this.btnSelect.TabIndex = 1;
            this.btnSelect.TabStop = false;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // txtShouQian
            // 
            this.txtShouQian.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.txtShouQian.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtShouQian.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.txtShouQian.ForeColor = System.Drawing.Color.Black;
            this.txtShouQian.Location = new System.Drawing.Point(152, 121);
            this.txtShouQian.Name = "txtShouQian";
            this.txtShouQian.Size = new System.Drawing.Size(117, 22);
            this.txtShouQian.TabIndex = 2;
            this.txtShouQian.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.txtShouQian.TextChanged += new System.EventHandler(this.txtShouQian_TextChanged);
            // 
            // JieSuanControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.Controls.Add(this.txtShouQian);
            this.Controls.Add(this.btnSelect);
            this.Controls.Add(this.txtKeyBoard);
            this.DoubleBuffered = true;
            this.Name = "JieSuanControl";
            this.Size = new System.Drawing.Size(292, 292);
            this.Load += new System.EventHandler(this.JieSuanControl_Load);
            this.SizeChanged += new System.EventHandler(this.JieSuanControl_SizeChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.JieSuanControl_Paint);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.JieSuanControl_MouseClick);
            ((System.ComponentModel.ISupportInitialize)(this.btnSelect)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TextBox txtKeyBoard;
        private System.Windows.Forms.PictureBox btnSelect;
        private System.Windows.Forms.TextBox txtShouQian;
    }
}

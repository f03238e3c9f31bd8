namespace AlsaTec.ShouYin.userControl
{
    partial class SelectDishesControl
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
            this.labelCount = new System.Windows.Forms.Label();
            this.option = new AlsaTec.ShouYin.userControl.OptionControl();
            this.btnZhuoTai = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.panelDishes = new AlsaTec.ShouYin.customerControl.MyPanel();
            this.SuspendLayout();
            // 
            // labelCount
            // 
            this.labelCount.AutoSize = true;
            this.labelCount.BackColor = System.Drawing.Color.Transparent;
            this.labelCount.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.labelCount.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(218)))), ((int)(((byte)(219)))), ((int)(((byte)(219)))));
            this.labelCount.Location = new System.Drawing.Point(231, 12);
            this.labelCount.Name = "labelCount";
            this.labelCount.Size = new System.Drawing.Size(83, 21);
            this.labelCount.TabIndex = 0;
            this.labelCount.Text = "共0件商品";
            // 
            // option
            // 
            this.option.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.option.Location = new System.Drawing.Point(289, 59);
            this.option.Name = "option";
            this.option.Size = new System.Drawing.Size(25, 392);
            this.option.TabIndex = 3;
            // 
            // btnZhuoTai
            // 
            this.btnZhuoTai.BackColor = System.Drawing.Color.Transparent;
            this.btnZhuoTai.Defalutbrush = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(87)))), ((int)(((byte)(87)))));
            this.btnZhuoTai.FlatAppearance.BorderSize = 0;
            this.btnZhuoTai.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnZhuoTai.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnZhuoTai.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnZhuoTai.fontBrush = System.Drawing.Color.Empty;
            this.btnZhuoTai.fontSize = 12;
            this.btnZhuoTai.IsRound = false;
            this.btnZhuoTai.IsUpper = false;
            this.btnZhuoTai.KeyName = "";
            this.btnZhuoTai.KeyUID = null;
            this.btnZhuoTai.Location = new System.Drawing.Point(0, 0);
            this.btnZhuoTai.MoveBrush = System.Drawing.Color.Empty;
            this.btnZhuoTai.Name = "btnZhuoTai";
            this.btnZhuoTai.SelectBrush = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(87)))), ((int)(((byte)(87)))));
            this.btnZhuoTai.Size = new System.Drawing.Size(94, 50);
            this.btnZhuoTai.StrIcon = "▼";
            this.btnZhuoTai.TabIndex = 2;
            this.btnZhuoTai.TiDanCount = 0;
            this.btnZhuoTai.UseVisualStyleBackColor = false;
            this.btnZhuoTai.Click += new System.EventHandler(this.btnZhuoTai_Click);
            // 
            // panelDishes
            // 
            this.panelDishes.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.panelDishes.Location = new System.Drawing.Point(0, 59);
            this.panelDishes.Name = "panelDishes";
            this.panelDishes.Size = new System.Drawing.Size(288, 395);
            this.panelDishes.TabIndex = 1;
            // 
            // SelectDishesControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(50)))), ((int)(((byte)(49)))));
            this.Controls.Add(this.option);
            this.Controls.Add(this.btnZhuoTai);
            this.Controls.Add(this.panelDishes);
            this.Controls.Add(this.labelCount);
            this.DoubleBuffered = true;
            this.Name = "SelectDishesControl";
            this.Size = new System.Drawing.Size(330, 454);
            this.Load += new System.EventHandler(this.SelectDishesControl_Load);
            this.SizeChanged += new System.EventHandler(this.SelectDishesControl_SizeChanged);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.SelectDishesControl_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label labelCount;
        private AlsaTec.ShouYin.customerControl.MyPanel panelDishes;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton btnZhuoTai;
        private OptionControl option;
    }
}

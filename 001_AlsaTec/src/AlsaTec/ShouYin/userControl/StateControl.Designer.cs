namespace AlsaTec.ShouYin.userControl
{
    partial class StateControl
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
            this.btnWXListener = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.btnPrint = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.SuspendLayout();
            // 
            // btnWXListener
            // 
            this.btnWXListener.BackColor = System.Drawing.Color.Transparent;
            this.btnWXListener.Defalutbrush = System.Drawing.Color.Empty;
            this.btnWXListener.FlatAppearance.BorderSize = 0;
            this.btnWXListener.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnWXListener.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnWXListener.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnWXListener.fontBrush = System.Drawing.Color.Empty;
            this.btnWXListener.fontSize = 12;
            this.btnWXListener.IsRound = false;
            this.btnWXListener.IsUpper = false;
            this.btnWXListener.KeyName = "停止微信侦听";
            this.btnWXListener.KeyUID = "WXListener";
            this.btnWXListener.Location = new System.Drawing.Point(17, 4);
            this.btnWXListener.MoveBrush = System.Drawing.Color.Empty;
            this.btnWXListener.Name = "btnWXListener";
            this.btnWXListener.SelectBrush = System.Drawing.Color.Empty;
            this.btnWXListener.Size = new System.Drawing.Size(134, 46);
            this.btnWXListener.StrIcon = null;
            this.btnWXListener.TabIndex = 29;
            this.btnWXListener.TiDanCount = 0;
            this.btnWXListener.UseVisualStyleBackColor = false;
            this.btnWXListener.Click += new System.EventHandler(this.btnWXListener_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.BackColor = System.Drawing.Color.Transparent;
            this.btnPrint.Defalutbrush = System.Drawing.Color.Empty;
            this.btnPrint.FlatAppearance.BorderSize = 0;
            this.btnPrint.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnPrint.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnPrint.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnPrint.fontBrush = System.Drawing.Color.Empty;
            this.btnPrint.fontSize = 12;
            this.btnPrint.IsRound = false;
            this.btnPrint.IsUpper = false;
            this.btnPrint.KeyName = "打印明细";
            this.btnPrint.KeyUID = "Print";
            this.btnPrint.Location = new System.Drawing.Point(167, 4);
            this.btnPrint.MoveBrush = System.Drawing.Color.Empty;
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.SelectBrush = System.Drawing.Color.Empty;
            this.btnPrint.Size = new System.Drawing.Size(150, 46);
            this.btnPrint.StrIcon = null;
            this.btnPrint.TabIndex = 30;
            this.btnPrint.Text = "keyBoardButton6";
            this.btnPrint.TiDanCount = 0;
            this.btnPrint.UseVisualStyleBackColor = false;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // StateControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(50)))), ((int)(((byte)(49)))));
            this.Controls.Add(this.btnWXListener);
            this.Controls.Add(this.btnPrint);
            this.Name = "StateControl";
            this.Size = new System.Drawing.Size(330, 55);
            this.Load += new System.EventHandler(this.StateControl_Load);
            this.Resize += new System.EventHandler(this.StateControl_Resize);
            this.ResumeLayout(false);

        }

        #endregion
        private customerControl.KeyBoardButton btnWXListener;
        private customerControl.KeyBoardButton btnPrint;
    }
}

namespace AlsaTec.OEMForm
{
    partial class FormSelectDishType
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

        private void InitializeComponent()
        {
            this.chkThisClient = new AlsaTec.ShouYin.customerControl.CheckBoxButton();
            this.btnSave = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.btnCancel = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.panTop = new System.Windows.Forms.Panel();
            this.lableTitle = new System.Windows.Forms.Label();
            this.keyBoardButton1 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.SuspendLayout();
            // 
            // chkThisClient
            // 
            this.chkThisClient.BackColor = System.Drawing.Color.Transparent;
            this.chkThisClient.buttonType = 0;
            this.chkThisClient.CheckLineColor = System.Drawing.Color.Empty;
            this.chkThisClient.DefaultBrush = System.Drawing.Color.Empty;
            this.chkThisClient.FlatAppearance.BorderSize = 0;
            this.chkThisClient.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.chkThisClient.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.chkThisClient.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.chkThisClient.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.chkThisClient.ForeColor = System.Drawing.Color.Black;
            this.chkThisClient.KeyName = "仅本客户端";
            this.chkThisClient.KeyUID = null;
            this.chkThisClient.Location = new System.Drawing.Point(227, 578);
            this.chkThisClient.MoveBrush = System.Drawing.Color.Empty;
            this.chkThisClient.Name = "chkThisClient";
            this.chkThisClient.SelectBrush = System.Drawing.Color.Empty;
            this.chkThisClient.Size = new System.Drawing.Size(145, 40);
            this.chkThisClient.TabIndex = 49;
            this.chkThisClient.Text = "checkBoxButton1";
            this.chkThisClient.UseVisualStyleBackColor = false;
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.Transparent;
            this.btnSave.DefaultBackColor = System.Drawing.Color.FromArgb(255, 127, 0);
            this.btnSave.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnSave.ForeColor = System.Drawing.Color.White;
            this.btnSave.LeftBottomIsRound = false;
            this.btnSave.LeftTopIsRound = false;
            this.btnSave.Location = new System.Drawing.Point(488, 578);
            this.btnSave.Name = "btnSave";
            this.btnSave.RightBottomIsRound = false;
            this.btnSave.RightTopIsRound = false;
            this.btnSave.Size = new System.Drawing.Size(100, 40);
            this.btnSave.TabIndex = 48;
            this.btnSave.Text = "✔保存";
            this.btnSave.UseVisualStyleBackColor = false;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.BackColor = System.Drawing.Color.Transparent;
            this.btnCancel.DefaultBackColor = System.Drawing.Color.Gainsboro;
            this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnCancel.ForeColor = System.Drawing.Color.DimGray;
            this.btnCancel.LeftBottomIsRound = false;
            this.btnCancel.LeftTopIsRound = false;
            this.btnCancel.Location = new System.Drawing.Point(381, 578);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightBottomIsRound = false;
            this.btnCancel.RightTopIsRound = false;
            this.btnCancel.Size = new System.Drawing.Size(100, 40);
            this.btnCancel.TabIndex = 47;
            this.btnCancel.Text = "X 取消";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // panTop
            // 
            this.panTop.AutoScroll = true;
            this.panTop.BackColor = System.Drawing.Color.FromArgb(244, 245, 249);
            this.panTop.Location = new System.Drawing.Point(16, 69);
            this.panTop.Name = "panTop";
            this.panTop.Size = new System.Drawing.Size(588, 488);
            this.panTop.TabIndex = 2;
            // 
            // lableTitle
            // 
            this.lableTitle.AutoSize = true;
            this.lableTitle.BackColor = System.Drawing.Color.FromArgb(244, 245, 249);
            this.lableTitle.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.lableTitle.ForeColor = System.Drawing.Color.FromArgb(62, 58, 57);
            this.lableTitle.Location = new System.Drawing.Point(11, 18);
            this.lableTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lableTitle.Name = "lableTitle";
            this.lableTitle.Size = new System.Drawing.Size(240, 25);
            this.lableTitle.TabIndex = 50;
            this.lableTitle.Text = "请选择前台显示的菜品类型";
            // 
            // keyBoardButton1
            // 
            this.keyBoardButton1.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardButton1.Defalutbrush = System.Drawing.Color.FromArgb(244, 245, 249);
            this.keyBoardButton1.FlatAppearance.BorderSize = 0;
            this.keyBoardButton1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardButton1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardButton1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardButton1.fontBrush = System.Drawing.Color.FromArgb(179, 179, 180);
            this.keyBoardButton1.fontSize = 24;
            this.keyBoardButton1.IsRound = true;
            this.keyBoardButton1.IsUpper = false;
            this.keyBoardButton1.KeyName = "╳";
            this.keyBoardButton1.KeyUID = null;
            this.keyBoardButton1.Location = new System.Drawing.Point(569, 12);
            this.keyBoardButton1.MoveBrush = System.Drawing.Color.Empty;
            this.keyBoardButton1.Name = "keyBoardButton1";
            this.keyBoardButton1.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardButton1.Size = new System.Drawing.Size(35, 35);
            this.keyBoardButton1.StrIcon = null;
            this.keyBoardButton1.TabIndex = 51;
            this.keyBoardButton1.Text = "payButton1";
            this.keyBoardButton1.TiDanCount = 0;
            this.keyBoardButton1.UseVisualStyleBackColor = false;
            this.keyBoardButton1.Click += new System.EventHandler(this.keyBoardButton1_Click);
            // 
            // FormSelectDishType
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(624, 639);
            this.Controls.Add(this.keyBoardButton1);
            this.Controls.Add(this.lableTitle);
            this.Controls.Add(this.chkThisClient);
            this.Controls.Add(this.panTop);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormSelectDishType";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "请选择前台显示的菜品类型";
            this.Load += new System.EventHandler(this.FormSelectDishType_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormSelectDishType_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private AlsaTec.ShouYin.customerControl.CheckBoxButton chkThisClient;
        private AlsaTec.ShouYin.customerControl.CommonButton btnSave;
        private AlsaTec.ShouYin.customerControl.CommonButton btnCancel;
        private System.Windows.Forms.Panel panTop;
        private System.Windows.Forms.Label lableTitle;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton keyBoardButton1;
    }
}

namespace AlsaTec.OEMForm
{
    partial class FormZhiPan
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.label3 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.lblZPOutputPower = new System.Windows.Forms.Label();
            this.lblZPInAnt = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.lblZPSeekCardCnt = new System.Windows.Forms.Label();
            this.txtZPSeekCardCnt = new System.Windows.Forms.TextBox();
            this.btnSave = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.btnCancel = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.txtZPIPAddr = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtZPPortNum = new System.Windows.Forms.TextBox();
            this.label9 = new System.Windows.Forms.Label();
            this.panLuJiaYi = new System.Windows.Forms.Panel();
            this.panInternet = new System.Windows.Forms.Panel();
            this.panPort = new System.Windows.Forms.Panel();
            this.lableTitle = new System.Windows.Forms.Label();
            this.keyBoardButton1 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.cmbZPBrand = new AlsaTec.ShouYin.customerControl.ComBoxCustomer();
            this.cmbZPCommunicationMode = new AlsaTec.ShouYin.customerControl.ComBoxCustomer();
            this.cmbZPSerialPort = new AlsaTec.ShouYin.customerControl.ComBoxCustomer();
            this.cmbZPBaudRate = new AlsaTec.ShouYin.customerControl.ComBoxCustomer();
            this.cmbZPInAnt = new AlsaTec.ShouYin.customerControl.ComBoxCustomer();
            this.cmbZPOutputPower = new AlsaTec.ShouYin.customerControl.ComBoxCustomer();
            this.panLuJiaYi.SuspendLayout();
            this.panInternet.SuspendLayout();
            this.panPort.SuspendLayout();
            this.SuspendLayout();
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.BackColor = System.Drawing.Color.FromArgb(244, 245, 249);
            this.label3.Font = new System.Drawing.Font("宋体", 15F);
            this.label3.Location = new System.Drawing.Point(21, 85);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(59, 20);
            this.label3.TabIndex = 44;
            this.label3.Text = "品牌:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.FromArgb(244, 245, 249);
            this.label1.Font = new System.Drawing.Font("宋体", 15F);
            this.label1.Location = new System.Drawing.Point(21, 125);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(99, 20);
            this.label1.TabIndex = 46;
            this.label1.Text = "通信方式:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 15F);
            this.label2.Location = new System.Drawing.Point(3, 4);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 20);
            this.label2.TabIndex = 48;
            this.label2.Text = "端口:";
            // 
            // lblZPOutputPower
            // 
            this.lblZPOutputPower.AutoSize = true;
            this.lblZPOutputPower.Font = new System.Drawing.Font("宋体", 15F);
            this.lblZPOutputPower.Location = new System.Drawing.Point(3, 43);
            this.lblZPOutputPower.Name = "lblZPOutputPower";
            this.lblZPOutputPower.Size = new System.Drawing.Size(99, 20);
            this.lblZPOutputPower.TabIndex = 54;
            this.lblZPOutputPower.Text = "射频功率:";
            // 
            // lblZPInAnt
            // 
            this.lblZPInAnt.AutoSize = true;
            this.lblZPInAnt.Font = new System.Drawing.Font("宋体", 15F);
            this.lblZPInAnt.Location = new System.Drawing.Point(3, 4);
            this.lblZPInAnt.Name = "lblZPInAnt";
            this.lblZPInAnt.Size = new System.Drawing.Size(59, 20);
            this.lblZPInAnt.TabIndex = 52;
            this.lblZPInAnt.Text = "天线:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Font = new System.Drawing.Font("宋体", 15F);
            this.label6.Location = new System.Drawing.Point(3, 43);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(79, 20);
            this.label6.TabIndex = 50;
            this.label6.Text = "波特率:";
            // 
            // lblZPSeekCardCnt
            // 
            this.lblZPSeekCardCnt.AutoSize = true;
            this.lblZPSeekCardCnt.Font = new System.Drawing.Font("宋体", 15F);
            this.lblZPSeekCardCnt.Location = new System.Drawing.Point(3, 82);
            this.lblZPSeekCardCnt.Name = "lblZPSeekCardCnt";
            this.lblZPSeekCardCnt.Size = new System.Drawing.Size(99, 20);
            this.lblZPSeekCardCnt.TabIndex = 56;
            this.lblZPSeekCardCnt.Text = "寻卡次数:";
            // 
            // txtZPSeekCardCnt
            // 
            this.txtZPSeekCardCnt.Font = new System.Drawing.Font("宋体", 15F);
            this.txtZPSeekCardCnt.Location = new System.Drawing.Point(108, 79);
            this.txtZPSeekCardCnt.Name = "txtZPSeekCardCnt";
            this.txtZPSeekCardCnt.Size = new System.Drawing.Size(203, 30);
            this.txtZPSeekCardCnt.TabIndex = 58;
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
            this.btnSave.Location = new System.Drawing.Point(229, 385);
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
            this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(0, 0, 0);
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnCancel.ForeColor = System.Drawing.Color.DimGray;
            this.btnCancel.LeftBottomIsRound = false;
            this.btnCancel.LeftTopIsRound = false;
            this.btnCancel.Location = new System.Drawing.Point(126, 385);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightBottomIsRound = false;
            this.btnCancel.RightTopIsRound = false;
            this.btnCancel.Size = new System.Drawing.Size(100, 40);
            this.btnCancel.TabIndex = 60;
            this.btnCancel.Text = "X 取消";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // txtZPIPAddr
            // 
            this.txtZPIPAddr.Font = new System.Drawing.Font("宋体", 15F);
            this.txtZPIPAddr.Location = new System.Drawing.Point(108, 3);
            this.txtZPIPAddr.Name = "txtZPIPAddr";
            this.txtZPIPAddr.Size = new System.Drawing.Size(203, 30);
            this.txtZPIPAddr.TabIndex = 63;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Font = new System.Drawing.Font("宋体", 15F);
            this.label8.Location = new System.Drawing.Point(3, 5);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(79, 20);
            this.label8.TabIndex = 62;
            this.label8.Text = "Ip地址:";
            // 
            // txtZPPortNum
            // 
            this.txtZPPortNum.Font = new System.Drawing.Font("宋体", 15F);
            this.txtZPPortNum.Location = new System.Drawing.Point(108, 43);
            this.txtZPPortNum.Name = "txtZPPortNum";
            this.txtZPPortNum.Size = new System.Drawing.Size(203, 30);
            this.txtZPPortNum.TabIndex = 65;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Font = new System.Drawing.Font("宋体", 15F);
            this.label9.Location = new System.Drawing.Point(3, 46);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(59, 20);
            this.label9.TabIndex = 64;
            this.label9.Text = "端口:";
            // 
            // panLuJiaYi
            // 
            this.panLuJiaYi.BackColor = System.Drawing.Color.FromArgb(244, 245, 249);
            this.panLuJiaYi.Controls.Add(this.cmbZPOutputPower);
            this.panLuJiaYi.Controls.Add(this.cmbZPInAnt);
            this.panLuJiaYi.Controls.Add(this.lblZPOutputPower);
            this.panLuJiaYi.Controls.Add(this.lblZPSeekCardCnt);
            this.panLuJiaYi.Controls.Add(this.lblZPInAnt);
            this.panLuJiaYi.Controls.Add(this.txtZPSeekCardCnt);
            this.panLuJiaYi.Location = new System.Drawing.Point(340, 209);
            this.panLuJiaYi.Name = "panLuJiaYi";
            this.panLuJiaYi.Size = new System.Drawing.Size(314, 114);
            this.panLuJiaYi.TabIndex = 66;
            // 
            // panInternet
            // 
            this.panInternet.BackColor = System.Drawing.Color.FromArgb(244, 245, 249);
            this.panInternet.Controls.Add(this.txtZPIPAddr);
            this.panInternet.Controls.Add(this.label8);
            this.panInternet.Controls.Add(this.txtZPPortNum);
            this.panInternet.Controls.Add(this.label9);
            this.panInternet.Location = new System.Drawing.Point(19, 234);
            this.panInternet.Name = "panInternet";
            this.panInternet.Size = new System.Drawing.Size(314, 78);
            this.panInternet.TabIndex = 67;
            // 
            // panPort
            // 
            this.panPort.BackColor = System.Drawing.Color.FromArgb(244, 245, 249);
            this.panPort.Controls.Add(this.cmbZPBaudRate);
            this.panPort.Controls.Add(this.cmbZPSerialPort);
            this.panPort.Controls.Add(this.label2);
            this.panPort.Controls.Add(this.label6);
            this.panPort.Location = new System.Drawing.Point(19, 159);
            this.panPort.Name = "panPort";
            this.panPort.Size = new System.Drawing.Size(314, 72);
            this.panPort.TabIndex = 68;
            // 
            // lableTitle
            // 
            this.lableTitle.AutoSize = true;
            this.lableTitle.BackColor = System.Drawing.Color.FromArgb(244, 245, 249);
            this.lableTitle.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.lableTitle.ForeColor = System.Drawing.Color.FromArgb(62, 58, 57);
            this.lableTitle.Location = new System.Drawing.Point(14, 18);
            this.lableTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lableTitle.Name = "lableTitle";
            this.lableTitle.Size = new System.Drawing.Size(88, 25);
            this.lableTitle.TabIndex = 69;
            this.lableTitle.Text = "智盘设置";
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
            this.keyBoardButton1.Location = new System.Drawing.Point(311, 14);
            this.keyBoardButton1.MoveBrush = System.Drawing.Color.Empty;
            this.keyBoardButton1.Name = "keyBoardButton1";
            this.keyBoardButton1.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardButton1.Size = new System.Drawing.Size(35, 35);
            this.keyBoardButton1.StrIcon = null;
            this.keyBoardButton1.TabIndex = 70;
            this.keyBoardButton1.Text = "payButton1";
            this.keyBoardButton1.TiDanCount = 0;
            this.keyBoardButton1.UseVisualStyleBackColor = false;
            this.keyBoardButton1.Click += new System.EventHandler(this.keyBoardButton1_Click);
            // 
            // cmbZPBrand
            // 
            this.cmbZPBrand.BackColor = System.Drawing.Color.White;
            this.cmbZPBrand.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbZPBrand.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbZPBrand.Font = new System.Drawing.Font("微软雅黑", 13F);
            this.cmbZPBrand.FontSizeForItem = 11F;
            this.cmbZPBrand.FormattingEnabled = true;
            this.cmbZPBrand.Location = new System.Drawing.Point(125, 81);
            this.cmbZPBrand.Name = "cmbZPBrand";
            this.cmbZPBrand.Size = new System.Drawing.Size(204, 31);
            this.cmbZPBrand.TabIndex = 71;
            this.cmbZPBrand.TopPosition = 2;
            this.cmbZPBrand.SelectedIndexChanged += new System.EventHandler(this.cmbZPBrand_SelectedIndexChanged);
            // 
            // cmbZPCommunicationMode
            // 
            this.cmbZPCommunicationMode.BackColor = System.Drawing.Color.White;
            this.cmbZPCommunicationMode.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbZPCommunicationMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbZPCommunicationMode.Font = new System.Drawing.Font("微软雅黑", 13F);
            this.cmbZPCommunicationMode.FontSizeForItem = 11F;
            this.cmbZPCommunicationMode.FormattingEnabled = true;
            this.cmbZPCommunicationMode.Location = new System.Drawing.Point(125, 120);
            this.cmbZPCommunicationMode.Name = "cmbZPCommunicationMode";
            this.cmbZPCommunicationMode.Size = new System.Drawing.Size(204, 31);
            this.cmbZPCommunicationMode.TabIndex = 72;
            this.cmbZPCommunicationMode.TopPosition = 2;
            this.cmbZPCommunicationMode.SelectedIndexChanged += new System.EventHandler(this.cmbZPCommunicationMode_SelectedIndexChanged);
            // 
            // cmbZPSerialPort
            // 
            this.cmbZPSerialPort.BackColor = System.Drawing.Color.White;
            this.cmbZPSerialPort.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbZPSerialPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbZPSerialPort.Font = new System.Drawing.Font("微软雅黑", 13F);
            this.cmbZPSerialPort.FontSizeForItem = 11F;
            this.cmbZPSerialPort.FormattingEnabled = true;
            this.cmbZPSerialPort.Location = new System.Drawing.Point(108, 0);
            this.cmbZPSerialPort.Name = "cmbZPSerialPort";
            this.cmbZPSerialPort.Size = new System.Drawing.Size(204, 31);
            this.cmbZPSerialPort.TabIndex = 73;
            this.cmbZPSerialPort.TopPosition = 2;
            // 
            // cmbZPBaudRate
            // 
            this.cmbZPBaudRate.BackColor = System.Drawing.Color.White;
            this.cmbZPBaudRate.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbZPBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbZPBaudRate.Font = new System.Drawing.Font("微软雅黑", 13F);
            this.cmbZPBaudRate.FontSizeForItem = 11F;
            this.cmbZPBaudRate.FormattingEnabled = true;
            this.cmbZPBaudRate.Location = new System.Drawing.Point(108, 39);
            this.cmbZPBaudRate.Name = "cmbZPBaudRate";
            this.cmbZPBaudRate.Size = new System.Drawing.Size(204, 31);
            this.cmbZPBaudRate.TabIndex = 74;
            this.cmbZPBaudRate.TopPosition = 2;
            // 
            // cmbZPInAnt
            // 
            this.cmbZPInAnt.BackColor = System.Drawing.Color.White;
            this.cmbZPInAnt.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbZPInAnt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbZPInAnt.Font = new System.Drawing.Font("微软雅黑", 13F);
            this.cmbZPInAnt.FontSizeForItem = 11F;
            this.cmbZPInAnt.FormattingEnabled = true;
            this.cmbZPInAnt.Location = new System.Drawing.Point(108, 0);
            this.cmbZPInAnt.Name = "cmbZPInAnt";
            this.cmbZPInAnt.Size = new System.Drawing.Size(204, 31);
            this.cmbZPInAnt.TabIndex = 75;
            this.cmbZPInAnt.TopPosition = 2;
            // 
            // cmbZPOutputPower
            // 
            this.cmbZPOutputPower.BackColor = System.Drawing.Color.White;
            this.cmbZPOutputPower.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.cmbZPOutputPower.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbZPOutputPower.Font = new System.Drawing.Font("微软雅黑", 13F);
            this.cmbZPOutputPower.FontSizeForItem = 11F;
            this.cmbZPOutputPower.FormattingEnabled = true;
            this.cmbZPOutputPower.Location = new System.Drawing.Point(108, 39);
            this.cmbZPOutputPower.Name = "cmbZPOutputPower";
            this.cmbZPOutputPower.Size = new System.Drawing.Size(204, 31);
            this.cmbZPOutputPower.TabIndex = 76;
            this.cmbZPOutputPower.TopPosition = 2;
            // 
            // FormZhiPan
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(361, 442);
            this.Controls.Add(this.cmbZPCommunicationMode);
            this.Controls.Add(this.cmbZPBrand);
            this.Controls.Add(this.keyBoardButton1);
            this.Controls.Add(this.lableTitle);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.panPort);
            this.Controls.Add(this.panInternet);
            this.Controls.Add(this.panLuJiaYi);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormZhiPan";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "智盘设置";
            this.Load += new System.EventHandler(this.FormZhiPan_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormZhiPan_Paint);
            this.panLuJiaYi.ResumeLayout(false);
            this.panLuJiaYi.PerformLayout();
            this.panInternet.ResumeLayout(false);
            this.panInternet.PerformLayout();
            this.panPort.ResumeLayout(false);
            this.panPort.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label lblZPOutputPower;
        private System.Windows.Forms.Label lblZPInAnt;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label lblZPSeekCardCnt;
        private System.Windows.Forms.TextBox txtZPSeekCardCnt;
        private AlsaTec.ShouYin.customerControl.CommonButton btnSave;
        private AlsaTec.ShouYin.customerControl.CommonButton btnCancel;
        private System.Windows.Forms.TextBox txtZPIPAddr;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.TextBox txtZPPortNum;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.Panel panLuJiaYi;
        private System.Windows.Forms.Panel panInternet;
        private System.Windows.Forms.Panel panPort;
        private System.Windows.Forms.Label lableTitle;
        private AlsaTec.ShouYin.customerControl.KeyBoardButton keyBoardButton1;
        private AlsaTec.ShouYin.customerControl.ComBoxCustomer cmbZPBrand;
        private AlsaTec.ShouYin.customerControl.ComBoxCustomer cmbZPSerialPort;
        private AlsaTec.ShouYin.customerControl.ComBoxCustomer cmbZPCommunicationMode;
        private AlsaTec.ShouYin.customerControl.ComBoxCustomer cmbZPBaudRate;
        private AlsaTec.ShouYin.customerControl.ComBoxCustomer cmbZPInAnt;
        private AlsaTec.ShouYin.customerControl.ComBoxCustomer cmbZPOutputPower;
    }
}

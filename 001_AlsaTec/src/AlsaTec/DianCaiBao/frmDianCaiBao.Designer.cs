namespace AlsaTec.DianCaiBao
{
    partial class frmDianCaiBao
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new DianCaiBaoResourceManager();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.txtMessage = new System.Windows.Forms.TextBox();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
            this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
            this.btnStartService = new System.Windows.Forms.ToolStripButton();
            this.btnStopService = new System.Windows.Forms.ToolStripButton();
            this.btnSetup = new System.Windows.Forms.ToolStripButton();
            this.btnGenData = new System.Windows.Forms.ToolStripButton();
            this.btnDownloadData = new System.Windows.Forms.ToolStripButton();
            this.btnExit = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(29, 29);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnStartService,
            this.btnStopService,
            this.btnSetup,
            this.btnGenData,
            this.btnDownloadData,
            this.btnExit});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(827, 55);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // txtMessage
            // 
            this.txtMessage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtMessage.Location = new System.Drawing.Point(0, 55);
            this.txtMessage.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.txtMessage.Multiline = true;
            this.txtMessage.Name = "txtMessage";
            this.txtMessage.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtMessage.Size = new System.Drawing.Size(827, 424);
            this.txtMessage.TabIndex = 1;
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(29, 29);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.lblStatus});
            this.statusStrip1.Location = new System.Drawing.Point(0, 457);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Padding = new System.Windows.Forms.Padding(1, 0, 10, 0);
            this.statusStrip1.Size = new System.Drawing.Size(827, 22);
            this.statusStrip1.TabIndex = 2;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // lblStatus
            // 
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(0, 17);
            // 
            // notifyIcon1
            // 
            this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
            this.notifyIcon1.Text = "点菜宝服务";
            this.notifyIcon1.Visible = true;
            this.notifyIcon1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.notifyIcon1_MouseDoubleClick);
            // 
            // btnStartService
            // 
            this.btnStartService.Image = ((System.Drawing.Image)(resources.GetObject("btnStartService.Image")));
            this.btnStartService.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnStartService.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnStartService.Name = "btnStartService";
            this.btnStartService.Size = new System.Drawing.Size(121, 52);
            this.btnStartService.Text = "开始服务";
            this.btnStartService.Click += new System.EventHandler(this.btnStartService_Click);
            // 
            // btnStopService
            // 
            this.btnStopService.Image = ((System.Drawing.Image)(resources.GetObject("btnStopService.Image")));
            this.btnStopService.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnStopService.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnStopService.Name = "btnStopService";
            this.btnStopService.Size = new System.Drawing.Size(121, 52);
            this.btnStopService.Text = "停止服务";
            this.btnStopService.Click += new System.EventHandler(this.btnStopService_Click);
            // 
            // btnSetup
            // 
            this.btnSetup.Image = ((System.Drawing.Image)(resources.GetObject("btnSetup.Image")));
            this.btnSetup.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnSetup.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnSetup.Name = "btnSetup";
            this.btnSetup.Size = new System.Drawing.Size(91, 52);
            this.btnSetup.Text = "设置";
            this.btnSetup.Click += new System.EventHandler(this.btnSetup_Click);
            // 
            // btnGenData
            // 
            this.btnGenData.Image = ((System.Drawing.Image)(resources.GetObject("btnGenData.Image")));
            this.btnGenData.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnGenData.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnGenData.Name = "btnGenData";
            this.btnGenData.Size = new System.Drawing.Size(121, 52);
            this.btnGenData.Text = "生成数据";
            this.btnGenData.Click += new System.EventHandler(this.btnGenData_Click);
            // 
            // btnDownloadData
            // 
            this.btnDownloadData.Image = ((System.Drawing.Image)(resources.GetObject("btnDownloadData.Image")));
            this.btnDownloadData.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnDownloadData.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnDownloadData.Name = "btnDownloadData";
            this.btnDownloadData.Size = new System.Drawing.Size(121, 52);
            this.btnDownloadData.Text = "下载数据";
            this.btnDownloadData.Click += new System.EventHandler(this.btnDownloadData_Click);
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.SystemColors.Control;
            this.btnExit.Image = global::AlsaTec.Properties.Resources.exit1;
            this.btnExit.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.btnExit.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(91, 52);
            this.btnExit.Text = "退出";
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // frmDianCaiBao
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(827, 479);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.txtMessage);
            this.Controls.Add(this.toolStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(2, 2, 2, 2);
            this.Name = "frmDianCaiBao";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "点菜宝服务";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDianCaiBao_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmDianCaiBao_FormClosed);
            this.Load += new System.EventHandler(this.frmDianCaiBao_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btnStartService;
        private System.Windows.Forms.ToolStripButton btnStopService;
        private System.Windows.Forms.TextBox txtMessage;
        private System.Windows.Forms.ToolStripButton btnSetup;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel lblStatus;
        private System.Windows.Forms.NotifyIcon notifyIcon1;
        private System.Windows.Forms.ToolStripButton btnGenData;
        private System.Windows.Forms.ToolStripButton btnDownloadData;
        private System.Windows.Forms.ToolStripButton btnExit;
    }
}

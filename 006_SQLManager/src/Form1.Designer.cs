namespace SQLManager
{
    partial class Form1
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new global::SQLManager.Properties.PlaceholderResourceManager();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStrip关闭 = new System.Windows.Forms.ToolStripButton();
            this.toolStripRun = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton筛选 = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton编辑 = new System.Windows.Forms.ToolStripButton();
            this.toolStrip删除 = new System.Windows.Forms.ToolStripButton();
            this.toolStrip新建查询 = new System.Windows.Forms.ToolStripButton();
            this.toolStripDBStatus = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.treeView1 = new System.Windows.Forms.TreeView();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.toolStrip修改密码 = new System.Windows.Forms.ToolStripButton();
            this.toolStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(28, 28);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStrip关闭,
            this.toolStripRun,
            this.toolStripButton筛选,
            this.toolStripButton编辑,
            this.toolStrip删除,
            this.toolStrip新建查询,
            this.toolStripDBStatus,
            this.toolStrip修改密码});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(1706, 35);
            this.toolStrip1.TabIndex = 0;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStrip关闭
            // 
            this.toolStrip关闭.Image = ((System.Drawing.Image)(resources.GetObject("toolStrip关闭.Image")));
            this.toolStrip关闭.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStrip关闭.Name = "toolStrip关闭";
            this.toolStrip关闭.Size = new System.Drawing.Size(112, 32);
            this.toolStrip关闭.Text = "关闭(&E)";
            this.toolStrip关闭.ToolTipText = "关闭";
            this.toolStrip关闭.Click += new System.EventHandler(this.toolStrip关闭_Click);
            // 
            // toolStripRun
            // 
            this.toolStripRun.Enabled = false;
            this.toolStripRun.Image = global::SQLManager.Properties.Resources.play;
            this.toolStripRun.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripRun.Name = "toolStripRun";
            this.toolStripRun.Size = new System.Drawing.Size(114, 32);
            this.toolStripRun.Text = "执行(&X)";
            this.toolStripRun.ToolTipText = "执行";
            this.toolStripRun.Click += new System.EventHandler(this.toolStripRun_Click);
            // 
            // toolStripButton筛选
            // 
            this.toolStripButton筛选.Enabled = false;
            this.toolStripButton筛选.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton筛选.Image")));
            this.toolStripButton筛选.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton筛选.Name = "toolStripButton筛选";
            this.toolStripButton筛选.Size = new System.Drawing.Size(111, 32);
            this.toolStripButton筛选.Text = "筛选(&F)";
            this.toolStripButton筛选.ToolTipText = "筛选";
            this.toolStripButton筛选.Click += new System.EventHandler(this.toolStripButton筛选_Click);
            // 
            // toolStripButton编辑
            // 
            this.toolStripButton编辑.CheckOnClick = true;
            this.toolStripButton编辑.Enabled = false;
            this.toolStripButton编辑.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton编辑.Image")));
            this.toolStripButton编辑.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton编辑.Name = "toolStripButton编辑";
            this.toolStripButton编辑.Size = new System.Drawing.Size(112, 32);
            this.toolStripButton编辑.Text = "编辑(&E)";
            this.toolStripButton编辑.ToolTipText = "编辑";
            this.toolStripButton编辑.Click += new System.EventHandler(this.toolStripButton编辑_Click);
            // 
            // toolStrip删除
            // 
            this.toolStrip删除.Enabled = false;
            this.toolStrip删除.Image = ((System.Drawing.Image)(resources.GetObject("toolStrip删除.Image")));
            this.toolStrip删除.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStrip删除.Name = "toolStrip删除";
            this.toolStrip删除.Size = new System.Drawing.Size(158, 32);
            this.toolStrip删除.Text = "删除记录(&D)";
            this.toolStrip删除.ToolTipText = "删除记录";
            this.toolStrip删除.Click += new System.EventHandler(this.toolStrip删除_Click);
            // 
            // toolStrip新建查询
            // 
            this.toolStrip新建查询.Image = ((System.Drawing.Image)(resources.GetObject("toolStrip新建查询.Image")));
            this.toolStrip新建查询.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStrip新建查询.Name = "toolStrip新建查询";
            this.toolStrip新建查询.Size = new System.Drawing.Size(159, 32);
            this.toolStrip新建查询.Text = "新建查询(N)";
            this.toolStrip新建查询.Click += new System.EventHandler(this.toolStrip新建查询_Click);
            // 
            // toolStripDBStatus
            // 
            this.toolStripDBStatus.Image = global::SQLManager.Properties.Resources.dbstopped;
            this.toolStripDBStatus.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDBStatus.Name = "toolStripDBStatus";
            this.toolStripDBStatus.Size = new System.Drawing.Size(149, 32);
            this.toolStripDBStatus.Text = "服务已停止";
            this.toolStripDBStatus.Visible = false;
            this.toolStripDBStatus.Click += new System.EventHandler(this.toolStripDBStatus_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(28, 28);
            this.statusStrip1.Location = new System.Drawing.Point(0, 953);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(1706, 22);
            this.statusStrip1.TabIndex = 1;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.splitContainer1.Location = new System.Drawing.Point(0, 35);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.treeView1);
            this.splitContainer1.Panel1MinSize = 300;
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tabControl1);
            this.splitContainer1.Size = new System.Drawing.Size(1706, 918);
            this.splitContainer1.SplitterDistance = 300;
            this.splitContainer1.TabIndex = 2;
            // 
            // treeView1
            // 
            this.treeView1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView1.ImageIndex = 0;
            this.treeView1.ImageList = this.imageList1;
            this.treeView1.Location = new System.Drawing.Point(0, 0);
            this.treeView1.Name = "treeView1";
            this.treeView1.SelectedImageIndex = 0;
            this.treeView1.Size = new System.Drawing.Size(300, 918);
            this.treeView1.TabIndex = 0;
            this.treeView1.DoubleClick += new System.EventHandler(this.treeView1_DoubleClick);
            // 
            // imageList1
            // 
            this.imageList1.Images.AddRange((System.Drawing.Image[])(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "database.png");
            this.imageList1.Images.SetKeyName(1, "table.png");
            this.imageList1.Images.SetKeyName(2, "play.png");
            this.imageList1.Images.SetKeyName(3, "stop.png");
            // 
            // tabControl1
            // 
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.ShowToolTips = true;
            this.tabControl1.Size = new System.Drawing.Size(1402, 918);
            this.tabControl1.TabIndex = 0;
            this.tabControl1.SelectedIndexChanged += new System.EventHandler(this.tabControl1_SelectedIndexChanged);
            this.tabControl1.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.tabControl1_MouseDoubleClick);
            // 
            // timer1
            // 
            this.timer1.Interval = 5000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // toolStrip修改密码
            // 
            this.toolStrip修改密码.Image = ((System.Drawing.Image)(resources.GetObject("toolStrip修改密码.Image")));
            this.toolStrip修改密码.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStrip修改密码.Name = "toolStrip修改密码";
            this.toolStrip修改密码.Size = new System.Drawing.Size(128, 32);
            this.toolStrip修改密码.Text = "修改密码";
            this.toolStrip修改密码.Visible = false;
            this.toolStrip修改密码.Click += new System.EventHandler(this.toolStrip修改密码_Click);
            // 
            // Form1
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 21F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1706, 975);
            this.Controls.Add(this.splitContainer1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "Form1";
            this.Text = "数据库管理器";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.Form1_FormClosing);
            this.Load += new System.EventHandler(this.Form1_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TreeView treeView1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.ToolStripButton toolStripRun;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripButton toolStrip关闭;
        private System.Windows.Forms.ToolStripButton toolStripButton筛选;
        private System.Windows.Forms.ToolStripButton toolStripButton编辑;
        private System.Windows.Forms.ToolStripButton toolStrip新建查询;
        private System.Windows.Forms.ToolStripButton toolStrip删除;
        private System.Windows.Forms.ToolStripButton toolStripDBStatus;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ToolStripButton toolStrip修改密码;
    }
}

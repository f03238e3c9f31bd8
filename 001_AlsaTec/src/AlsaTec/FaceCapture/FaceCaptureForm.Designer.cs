using System.Windows.Forms;

namespace AlsaTec.FaceCapture
{
    partial class FaceCaptureForm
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

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// 设计器支持所需的方法 - 不要修改
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FaceCaptureForm));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.picHeadImg = new System.Windows.Forms.PictureBox();
            this.btnConfirmPic = new System.Windows.Forms.Button();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.btnCapture = new System.Windows.Forms.Button();
            this.btnExit = new System.Windows.Forms.Button();
            this.btnStartCamera = new System.Windows.Forms.Button();
            this.btnRegisterMember = new System.Windows.Forms.Button();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.lblAutoCaptureInfo = new System.Windows.Forms.Label();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.picHeadImg)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.picHeadImg);
            this.groupBox1.Location = new System.Drawing.Point(5, 82);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(546, 490);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // picHeadImg
            // 
            this.picHeadImg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.picHeadImg.Location = new System.Drawing.Point(3, 21);
            this.picHeadImg.Margin = new System.Windows.Forms.Padding(4);
            this.picHeadImg.Name = "picHeadImg";
            this.picHeadImg.Size = new System.Drawing.Size(540, 466);
            this.picHeadImg.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.picHeadImg.TabIndex = 0;
            this.picHeadImg.TabStop = false;
            // 
            // btnConfirmPic
            // 
            this.btnConfirmPic.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnConfirmPic.Location = new System.Drawing.Point(140, 24);
            this.btnConfirmPic.Name = "btnConfirmPic";
            this.btnConfirmPic.Size = new System.Drawing.Size(115, 50);
            this.btnConfirmPic.TabIndex = 2;
            this.btnConfirmPic.Text = "确认识别";
            this.btnConfirmPic.UseVisualStyleBackColor = true;
            this.btnConfirmPic.Click += new System.EventHandler(this.btnConfirmPic_Click);
            // 
            // groupBox2
            // 
            this.groupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox2.Controls.Add(this.btnCapture);
            this.groupBox2.Controls.Add(this.btnExit);
            this.groupBox2.Controls.Add(this.btnStartCamera);
            this.groupBox2.Controls.Add(this.btnConfirmPic);
            this.groupBox2.Controls.Add(this.btnRegisterMember);
            this.groupBox2.Location = new System.Drawing.Point(5, -5);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(546, 86);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            // 
            // btnCapture
            // 
            this.btnCapture.AutoEllipsis = true;
            this.btnCapture.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCapture.Location = new System.Drawing.Point(140, 24);
            this.btnCapture.Name = "btnCapture";
            this.btnCapture.Size = new System.Drawing.Size(115, 50);
            this.btnCapture.TabIndex = 6;
            this.btnCapture.Text = "拍照";
            this.btnCapture.UseVisualStyleBackColor = true;
            this.btnCapture.Click += new System.EventHandler(this.btnCapture_Click);
            // 
            // btnExit
            // 
            this.btnExit.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnExit.Location = new System.Drawing.Point(414, 24);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(115, 50);
            this.btnExit.TabIndex = 5;
            this.btnExit.Text = "退出";
            this.btnExit.UseVisualStyleBackColor = true;
            this.btnExit.Click += new System.EventHandler(this.btnExit_Click);
            // 
            // btnStartCamera
            // 
            this.btnStartCamera.Enabled = false;
            this.btnStartCamera.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnStartCamera.Location = new System.Drawing.Point(7, 24);
            this.btnStartCamera.Name = "btnStartCamera";
            this.btnStartCamera.Size = new System.Drawing.Size(115, 50);
            this.btnStartCamera.TabIndex = 3;
            this.btnStartCamera.Text = "开启摄像头";
            this.btnStartCamera.UseVisualStyleBackColor = true;
            this.btnStartCamera.Click += new System.EventHandler(this.btnStartCamera_Click);
            // 
            // btnRegisterMember
            // 
            this.btnRegisterMember.AutoEllipsis = true;
            this.btnRegisterMember.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnRegisterMember.Location = new System.Drawing.Point(278, 24);
            this.btnRegisterMember.Name = "btnRegisterMember";
            this.btnRegisterMember.Size = new System.Drawing.Size(115, 50);
            this.btnRegisterMember.TabIndex = 4;
            this.btnRegisterMember.Text = "会员登记";
            this.btnRegisterMember.UseVisualStyleBackColor = true;
            this.btnRegisterMember.Visible = false;
            this.btnRegisterMember.Click += new System.EventHandler(this.btnRegisterMember_Click);
            // 
            // groupBox3
            // 
            this.groupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox3.Controls.Add(this.lblAutoCaptureInfo);
            this.groupBox3.Location = new System.Drawing.Point(5, -4);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(546, 85);
            this.groupBox3.TabIndex = 5;
            this.groupBox3.TabStop = false;
            // 
            // lblAutoCaptureInfo
            // 
            this.lblAutoCaptureInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblAutoCaptureInfo.Font = new System.Drawing.Font("微软雅黑", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.lblAutoCaptureInfo.Location = new System.Drawing.Point(3, 21);
            this.lblAutoCaptureInfo.Name = "lblAutoCaptureInfo";
            this.lblAutoCaptureInfo.Size = new System.Drawing.Size(540, 61);
            this.lblAutoCaptureInfo.TabIndex = 0;
            this.lblAutoCaptureInfo.Text = "正在自动抓拍，请对准摄像头";
            this.lblAutoCaptureInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FaceCaptureForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(554, 575);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox3);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FaceCaptureForm";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "RSFaceCaptureDemo";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.FaceCaptureForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FaceCaptureForm_FormClosed);
            this.Load += new System.EventHandler(this.FaceCaptureForm_Load);
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.picHeadImg)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private PictureBox picHeadImg;
        private GroupBox groupBox1;
        private Button btnConfirmPic;
        private GroupBox groupBox2;
        private Button btnRegisterMember;
        private Button btnStartCamera;
        private Button btnExit;
        private Button btnCapture;
        private GroupBox groupBox3;
        private Label lblAutoCaptureInfo;

        #endregion
    }
}

/*
 * Edits the TCP port used for call numbers, held in the "CallNumTcpPort" local setting. Loading
 * shows the stored value, or "35255" when none is stored. Saving rejects blank input, stores the
 * trimmed text, backs up the configuration and closes the form. Cancel and the corner button close
 * the form without saving.
 */
using AlsaTec.ShouYin;
using AlsaTec.ShouYin.customerControl;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace AlsaTec.OEMForm
{
    public class FormJiaoHaoSetup : Form
    {
        private TextBox txtCallNumPort;
        private Label label2;
        private CommonButton btnSave;
        private CommonButton btnCancel;
        private Label lableTitle;
        private KeyBoardButton keyBoardButton1;
        private System.ComponentModel.IContainer components = null;

        public FormJiaoHaoSetup()
        {
            this.InitializeComponent();
        }

        private void FormJiaoHaoSetup_Load(object sender, EventArgs e)
        {
            this.txtCallNumPort.Text = JavaScriptInterop.Instance.getLocalSettings("CallNumTcpPort", "35255");

        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            // Only blank or whitespace-only text is rejected. Any other text, numeric or not, is
            // stored as typed after trimming.
            if (string.IsNullOrEmpty(this.txtCallNumPort.Text.Trim()))
            {
                MessageBox.Show("请先设置端口！");
                // Returns the cursor to the port box so the user can type the value at once.
                this.txtCallNumPort.Select();
                this.txtCallNumPort.Focus();
                return;
            }

            JavaScriptInterop.Instance.setLocalSettings("CallNumTcpPort", this.txtCallNumPort.Text.Trim());
            
            // Runs after the new value is set, the same order saveDBConn uses in the database
            // form.
            JavaScriptInterop.Instance.backUpConfig();
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void keyBoardButton1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Draws the same framed background as the database form. It adds a second line at y=130
        /// that separates the port row from the buttons placed at y=145.
        /// </summary>
        private void FormJiaoHaoSetup_Paint(object sender, PaintEventArgs e)
        {
            int pad = 5;
            Pen p = new Pen(Color.FromArgb(136, 136, 136), 5);
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(136, 136, 136), 0, 0, this.Width + 1, this.Height + 1, 8);
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(244, 245, 249), pad, pad, this.Width - 2 * pad, this.Height - 2 * pad, 8);
            p = new Pen(Color.FromArgb(200, 201, 202), 1);
            p.Color = Color.FromArgb(218, 219, 219);
            e.Graphics.DrawLine(p, pad + 1, 60, this.Width - pad - 1, 60);
            e.Graphics.DrawLine(p, pad + 1, 130, this.Width - pad - 1, 130);
            p.Dispose();
        }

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
            this.txtCallNumPort = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.btnSave = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.btnCancel = new AlsaTec.ShouYin.customerControl.CommonButton();
            this.lableTitle = new System.Windows.Forms.Label();
            this.keyBoardButton1 = new AlsaTec.ShouYin.customerControl.KeyBoardButton();
            this.SuspendLayout();
            // 
            // txtCallNumPort
            // 
            this.txtCallNumPort.Font = new System.Drawing.Font("宋体", 15F);
            this.txtCallNumPort.Location = new System.Drawing.Point(108, 82);
            this.txtCallNumPort.Name = "txtCallNumPort";
            this.txtCallNumPort.Size = new System.Drawing.Size(203, 30);
            this.txtCallNumPort.TabIndex = 20;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("宋体", 15F);
            this.label2.Location = new System.Drawing.Point(27, 85);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(59, 20);
            this.label2.TabIndex = 19;
            this.label2.Text = "端口:";
            // 
            // btnSave
            // 
            this.btnSave.BackColor = System.Drawing.Color.Transparent;
            this.btnSave.DefaultBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(127)))), ((int)(((byte)(0)))));
            this.btnSave.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnSave.FlatAppearance.BorderSize = 0;
            this.btnSave.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnSave.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnSave.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnSave.ForeColor = System.Drawing.Color.White;
            this.btnSave.LeftBottomIsRound = false;
            this.btnSave.LeftTopIsRound = false;
            this.btnSave.Location = new System.Drawing.Point(211, 145);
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
            this.btnCancel.FlatAppearance.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(0)))), ((int)(((byte)(0)))), ((int)(((byte)(0)))));
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnCancel.Font = new System.Drawing.Font("微软雅黑", 12F);
            this.btnCancel.ForeColor = System.Drawing.Color.DimGray;
            this.btnCancel.LeftBottomIsRound = false;
            this.btnCancel.LeftTopIsRound = false;
            this.btnCancel.Location = new System.Drawing.Point(108, 145);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightBottomIsRound = false;
            this.btnCancel.RightTopIsRound = false;
            this.btnCancel.Size = new System.Drawing.Size(100, 40);
            this.btnCancel.TabIndex = 60;
            this.btnCancel.Text = "X 取消";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // lableTitle
            // 
            this.lableTitle.AutoSize = true;
            this.lableTitle.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.lableTitle.Font = new System.Drawing.Font("微软雅黑", 14F);
            this.lableTitle.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.lableTitle.Location = new System.Drawing.Point(11, 18);
            this.lableTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lableTitle.Name = "lableTitle";
            this.lableTitle.Size = new System.Drawing.Size(126, 25);
            this.lableTitle.TabIndex = 62;
            this.lableTitle.Text = "叫号端口设置";
            // 
            // keyBoardButton1
            // 
            this.keyBoardButton1.BackColor = System.Drawing.Color.Transparent;
            this.keyBoardButton1.Defalutbrush = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.keyBoardButton1.FlatAppearance.BorderSize = 0;
            this.keyBoardButton1.FlatAppearance.MouseDownBackColor = System.Drawing.Color.Transparent;
            this.keyBoardButton1.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Transparent;
            this.keyBoardButton1.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.keyBoardButton1.fontBrush = System.Drawing.Color.FromArgb(((int)(((byte)(179)))), ((int)(((byte)(179)))), ((int)(((byte)(180)))));
            this.keyBoardButton1.fontSize = 24;
            this.keyBoardButton1.IsRound = true;
            this.keyBoardButton1.IsUpper = false;
            this.keyBoardButton1.KeyName = "╳";
            this.keyBoardButton1.KeyUID = null;
            this.keyBoardButton1.Location = new System.Drawing.Point(285, 12);
            this.keyBoardButton1.MoveBrush = System.Drawing.Color.Empty;
            this.keyBoardButton1.Name = "keyBoardButton1";
            this.keyBoardButton1.SelectBrush = System.Drawing.Color.Empty;
            this.keyBoardButton1.Size = new System.Drawing.Size(35, 35);
            this.keyBoardButton1.StrIcon = null;
            this.keyBoardButton1.TabIndex = 63;
            this.keyBoardButton1.Text = "payButton1";
            this.keyBoardButton1.TiDanCount = 0;
            this.keyBoardButton1.UseVisualStyleBackColor = false;
            this.keyBoardButton1.Click += new System.EventHandler(this.keyBoardButton1_Click);
            // 
            // FormJiaoHaoSetup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(352, 199);
            this.Controls.Add(this.keyBoardButton1);
            this.Controls.Add(this.lableTitle);
            this.Controls.Add(this.btnSave);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.txtCallNumPort);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FormJiaoHaoSetup";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "叫号端口设置";
            this.Load += new System.EventHandler(this.FormJiaoHaoSetup_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.FormJiaoHaoSetup_Paint);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}

/*
 * Shows a borderless, centered version dialog. On load it fills a read-only rich text box with the
 * text from JavaScriptInterop.Instance.getVersionDetail(), and it paints its own rounded frame and
 * separator lines. The OK button and the ╳ button both just close it. The second button opens
 * FormVersionInput modally, so this dialog waits until that form closes.
 */
using AlsaTec.ShouYin.customerControl;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace AlsaTec.OEMForm
{
    public class FormVersion : Form
    {
        private CommonButton btnMaintainceSystem;
        private CommonButton btnOK;
        private RichTextBox rtbContent;
        private Label lableTitle;
        private KeyBoardButton keyBoardButton1;
        private IContainer components = null;

        public FormVersion()
        {
            InitializeComponent();
        }

        private void FormVersion_Load(object sender, EventArgs e)
        {
            // This runs once, when the form first loads, so the text shows the version detail from
            // that moment and is not refreshed while the dialog stays open.
            this.rtbContent.Text = JavaScriptInterop.Instance.getVersionDetail();
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        private void btnMaintainceSystem_Click(object sender, EventArgs e)
        {
            FormVersionInput input = new FormVersionInput();
            input.ShowDialog();
        }

        private void keyBoardButton1_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FormVersion_Paint(object sender, PaintEventArgs e)
        {
            // The border comes from filling a gray rounded rectangle over the whole form, then a
            // light one inset by num (5) on every side, which leaves a 5-pixel gray rim. The two
            // lines then separate the title strip at y 60 and the button row near the bottom.
            int num = 5;
            Pen pen = new Pen(Color.FromArgb(0x88, 0x88, 0x88), (float)num);
            ShouYin.DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(0x88, 0x88, 0x88), 0, 0, base.Width + 1, base.Height + 1, 8);
            ShouYin.DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(0xf4, 0xf5, 0xf9), num, num, base.Width - (2 * num), base.Height - (2 * num), 8);
            pen = new Pen(Color.FromArgb(200, 0xc9, 0xca), 1f);
            pen.Color = Color.FromArgb(0xda, 0xdb, 0xdb);
            e.Graphics.DrawLine(pen, num + 1, 60, (base.Width - num) - 1, 60);
            e.Graphics.DrawLine(pen, num + 1, 0x249, (base.Width - num) - 1, 0x249);
            pen.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnOK = new CommonButton();
            this.btnMaintainceSystem = new CommonButton();
            this.rtbContent = new RichTextBox();
            this.lableTitle = new Label();
            this.keyBoardButton1 = new KeyBoardButton();
            base.SuspendLayout();
            this.btnOK.BackColor = Color.Transparent;
            this.btnOK.DefaultBackColor = Color.FromArgb(0xff,0x66,0);
            this.btnOK.FlatAppearance.BorderColor = Color.FromArgb(0, 0, 0);
            this.btnOK.FlatAppearance.BorderSize = 0;
            this.btnOK.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnOK.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnOK.FlatStyle = FlatStyle.Flat;
            this.btnOK.Font = new Font("微软雅黑", 12f);
            this.btnOK.ForeColor = Color.White;
            this.btnOK.LeftBottomIsRound = true;
            this.btnOK.LeftTopIsRound = true;
            this.btnOK.Location = new Point(320, 0x25d);
            this.btnOK.Name = "btnOK";
            this.btnOK.RightBottomIsRound = true;
            this.btnOK.RightTopIsRound = true;
            this.btnOK.Size = new Size(140, 0x2d);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnMaintainceSystem.BackColor = Color.Transparent;
            this.btnMaintainceSystem.DefaultBackColor = Color.FromArgb(0, 0xc0, 0);
            this.btnMaintainceSystem.FlatAppearance.BorderColor = Color.FromArgb(0, 0, 0);
            this.btnMaintainceSystem.FlatAppearance.BorderSize = 0;
            this.btnMaintainceSystem.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnMaintainceSystem.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnMaintainceSystem.FlatStyle = FlatStyle.Flat;
            this.btnMaintainceSystem.Font = new Font("微软雅黑", 12f);
            this.btnMaintainceSystem.ForeColor = Color.White;
            this.btnMaintainceSystem.LeftBottomIsRound = true;
            this.btnMaintainceSystem.LeftTopIsRound = true;
            this.btnMaintainceSystem.Location = new Point(0xa1, 0x25d);
            this.btnMaintainceSystem.Name = "btnMaintainceSystem";
            this.btnMaintainceSystem.RightBottomIsRound = true;
            this.btnMaintainceSystem.RightTopIsRound = true;
            this.btnMaintainceSystem.Size = new Size(140, 0x2d);
            this.btnMaintainceSystem.TabIndex = 0;
            this.btnMaintainceSystem.Text = "系统修复";
            this.btnMaintainceSystem.UseVisualStyleBackColor = false;
            this.btnMaintainceSystem.Click += new EventHandler(this.btnMaintainceSystem_Click);
            this.rtbContent.BackColor = Color.FromArgb(0xf4, 0xf5, 0xf9);
            this.rtbContent.BorderStyle = BorderStyle.None;
            this.rtbContent.Font = new Font("宋体", 11f);
            this.rtbContent.Location = new Point(0x15, 0x48);
            this.rtbContent.Name = "rtbContent";
            this.rtbContent.ReadOnly = true;
            this.rtbContent.Size = new Size(0x25a, 0x1fc);
            this.rtbContent.TabIndex = 2;
            this.rtbContent.Text = "";
            this.lableTitle.AutoSize = true;
            this.lableTitle.BackColor = Color.FromArgb(0xf4, 0xf5, 0xf9);
            this.lableTitle.Font = new Font("微软雅黑", 14f);
            this.lableTitle.ForeColor = Color.FromArgb(0x3e, 0x3a, 0x39);
            this.lableTitle.Location = new Point(0x15, 0x17);
            this.lableTitle.Margin = new Padding(2, 0, 2, 0);
            this.lableTitle.Name = "lableTitle";
            this.lableTitle.Size = new Size(88, 0x19);
            this.lableTitle.TabIndex = 0x15;
            this.lableTitle.Text = "版本信息";
            this.keyBoardButton1.BackColor = Color.Transparent;
            this.keyBoardButton1.Defalutbrush = Color.FromArgb(0xf4, 0xf5, 0xf9);
            this.keyBoardButton1.FlatAppearance.BorderSize = 0;
            this.keyBoardButton1.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.keyBoardButton1.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.keyBoardButton1.FlatStyle = FlatStyle.Flat;
            this.keyBoardButton1.fontBrush = Color.FromArgb(0xb3, 0xb3, 180);
            this.keyBoardButton1.fontSize = 0x18;
            this.keyBoardButton1.IsRound = true;
            this.keyBoardButton1.IsUpper = false;
            this.keyBoardButton1.KeyName = "╳";
            this.keyBoardButton1.KeyUID = null;
            this.keyBoardButton1.Location = new Point(0x240, 13);
            this.keyBoardButton1.MoveBrush = Color.Empty;
            this.keyBoardButton1.Name = "keyBoardButton1";
            this.keyBoardButton1.SelectBrush = Color.Empty;
            this.keyBoardButton1.Size = new Size(0x23, 0x23);
            this.keyBoardButton1.StrIcon = null;
            this.keyBoardButton1.TabIndex = 0x16;
            this.keyBoardButton1.Text = "payButton1";
            this.keyBoardButton1.TiDanCount = 0;
            this.keyBoardButton1.UseVisualStyleBackColor = false;
            this.keyBoardButton1.Click += new EventHandler(this.keyBoardButton1_Click);
            base.AutoScaleDimensions = new SizeF(6f, 12f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(640, 0x29a);
            base.Controls.Add(this.keyBoardButton1);
            base.Controls.Add(this.lableTitle);
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.btnMaintainceSystem);
            base.Controls.Add(this.rtbContent);
            base.FormBorderStyle = FormBorderStyle.None;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "FormVersion";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "版本信息";
            base.Load += new EventHandler(this.FormVersion_Load);
            base.Paint += new PaintEventHandler(this.FormVersion_Paint);
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}

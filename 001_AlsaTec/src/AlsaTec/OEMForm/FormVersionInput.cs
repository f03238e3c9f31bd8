/*
 * Lets the user choose a version number no higher than the current one and write it to
 * version.ini. On load it reads the local version from JavaScriptInterop, shows it in lblContent
 * and prefills three spinners with its parts, lowering the last part by one. OK first checks that
 * each rounded spinner value is a positive integer and rejects a number above the current version.
 * It then writes the chosen version and calls restart only if the write returns true. Cancel and ╳
 * close without writing anything.
 */
using AlsaTec.ShouYin.customerControl;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace AlsaTec.OEMForm
{
    public class FormVersionInput : Form
    {
        /// <summary>
        /// First version part. InitializeComponent limits it to 1..2 and starts it at 1.
        /// </summary>
        private NumericUpDown spinner1;
        private Label lblContent;
        /// <summary>
        /// Second version part, limited to 0..9.
        /// </summary>
        private NumericUpDown spinner2;
        /// <summary>
        /// Last version part, limited to 0..9. A 0 is within the range but fails IsInt in
        /// btnOK_Click.
        /// </summary>
        private NumericUpDown spinner3;
        private Label label1;
        private Label label2;
        private CommonButton btnOK;
        private CommonButton btnCancel;
        private Label lableTitle;
        private KeyBoardButton keyBoardButton1;
        private IContainer components = null;

        public FormVersionInput()
        {
            InitializeComponent();
        }

        private void FormVersionInput_Load(object sender, EventArgs e)
        {
            string localVersion = JavaScriptInterop.Instance.getLocalVersion();
            this.lblContent.Text = "当前版本号【" + localVersion + "】,请输入需要开始重新维护升级的版本号";
            string[] strArray = localVersion.Split(new char[] { '.' });
            // With fewer than three parts, the spinners keep their designer values and no message
            // is shown.
            if (strArray.Length >= 3)
            {
                try
                {
                    // Prefills one below the current last part: "2.3.6" gives 2, 3, 5. If that
                    // result is 0 or below, "100" is used instead. A part that does not parse, or
                    // a value outside a spinner's Minimum..Maximum, throws and lands in the catch,
                    // and any spinner set before that point keeps its new value.
                    string s = (Convert.ToDouble(strArray[2]) - 1.0).ToString();
                    if (Convert.ToDouble(s) <= 0.0)
                    {
                        s = "100";
                    }
                    this.spinner1.Value = Convert.ToDecimal(strArray[0]);
                    this.spinner2.Value = Convert.ToDecimal(strArray[1]);
                    this.spinner3.Value = Convert.ToDecimal(s);
                }
                catch (Exception exception)
                {
                    Log.WriteLog("FormVersionInput FormVersionInput_Load 错误原因:" + exception.ToString());
                    MessageBox.Show("解析版本号出错");
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            decimal num = this.spinner1.Value;
            decimal num2 = this.spinner2.Value;
            decimal num3 = this.spinner3.Value;
            // Spinners are checked in order, and the first one that fails gets focus. Because
            // IsInt rejects 0, spinner2 or spinner3 left at its minimum fails here.
            if (!this.IsInt(Math.Round(num, MidpointRounding.AwayFromZero).ToString()))
            {
                MessageBox.Show("请输入大于0的正整数!");
                this.spinner1.Select();
                this.spinner1.Focus();
            }
            else if (!this.IsInt(Math.Round(num2, MidpointRounding.AwayFromZero).ToString()))
            {
                MessageBox.Show("请输入大于0的正整数!");
                this.spinner2.Select();
                this.spinner2.Focus();
            }
            else if (!this.IsInt(Math.Round(num3, MidpointRounding.AwayFromZero).ToString()))
            {
                MessageBox.Show("请输入大于0的正整数!");
                this.spinner3.Select();
                this.spinner3.Focus();
            }
            else
            {
                string str = JavaScriptInterop.Instance.getLocalVersion();
                // The digit strings are compared as integers. A current version of "2.3.6" gives
                // 236, and a choice of 2.3.5 gives 235, which is allowed; an equal value is also
                // allowed. A version that is not all digits once the dots are removed makes
                // Convert.ToInt32 throw, and nothing here catches it.
                string str2 = str.Replace(".", "");
                string str3 = Math.Round(num, MidpointRounding.AwayFromZero).ToString() + Math.Round(num2, MidpointRounding.AwayFromZero).ToString() + Math.Round(num3, MidpointRounding.AwayFromZero).ToString();
                if (Convert.ToInt32(str3) > Convert.ToInt32(str2))
                {
                    MessageBox.Show("版本号不能大于当前版本");
                }
                else if (JavaScriptInterop.Instance.writeFile("version.ini", num.ToString() + "." + num2.ToString() + "." + num3.ToString()))
                {
                    // Restart happens only when writeFile reports success. Otherwise the dialog
                    // stays open and shows no message.
                    JavaScriptInterop.Instance.restart();
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            base.Close();
        }

        /// <summary>
        /// Accepts only digit strings without a leading zero, so "0", negative values and decimals
        /// such as "1.5" fail.
        /// </summary>
        private bool IsInt(string s)
        {
            return System.Text.RegularExpressions.Regex.IsMatch(s, @"^[1-9]\d*$");
        }

        private void keyBoardButton1_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void FormVersionInput_Paint(object sender, PaintEventArgs e)
        {
            int num = 5;
            Pen pen = new Pen(Color.FromArgb(0x88, 0x88, 0x88), (float)num);
            ShouYin.DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(0x88, 0x88, 0x88), 0, 0, base.Width + 1, base.Height + 1, 8);
            ShouYin.DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(0xf4, 0xf5, 0xf9), num, num, base.Width - (2 * num), base.Height - (2 * num), 8);
            pen = new Pen(Color.FromArgb(200, 0xc9, 0xca), 1f);
            pen.Color = Color.FromArgb(0xda, 0xdb, 0xdb);
            e.Graphics.DrawLine(pen, num + 1, 60, (base.Width - num) - 1, 60);
            // Draws the same frame as FormVersion, with the lower separator placed above the
            // button row of this smaller form.
            e.Graphics.DrawLine(pen, num + 1, 0xaf, (base.Width - num) - 1, 0xaf);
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

        /// <summary>
        /// The int[4] arrays build decimals through the decimal(int[]) constructor with only the
        /// low 32-bit word set. That gives spinner1 Maximum 2, Minimum 1 and Value 1, and gives
        /// spinner2 and spinner3 Maximum 9 with the default Minimum 0. The lblContent text set here
        /// is replaced on load.
        /// </summary>
        private void InitializeComponent()
        {
            this.spinner1 = new NumericUpDown();
            this.lblContent = new Label();
            this.spinner2 = new NumericUpDown();
            this.spinner3 = new NumericUpDown();
            this.label1 = new Label();
            this.label2 = new Label();
            this.btnOK = new CommonButton();
            this.btnCancel = new CommonButton();
            this.lableTitle = new Label();
            this.keyBoardButton1 = new KeyBoardButton();
            this.spinner1.BeginInit();
            this.spinner2.BeginInit();
            this.spinner3.BeginInit();
            base.SuspendLayout();
            this.spinner1.Font = new Font("宋体", 18f);
            this.spinner1.Location = new Point(0x1d, 0x71);
            int[] bits = new int[4];
            bits[0] = 2;
            this.spinner1.Maximum = new decimal(bits);
            int[] numArray2 = new int[4];
            numArray2[0] = 1;
            this.spinner1.Minimum = new decimal(numArray2);
            this.spinner1.Name = "spinner1";
            this.spinner1.Size = new Size(0x5b, 0x23);
            this.spinner1.TabIndex = 2;
            int[] numArray3 = new int[4];
            numArray3[0] = 1;
            this.spinner1.Value = new decimal(numArray3);
            this.lblContent.AutoSize = true;
            this.lblContent.Font = new Font("微软雅黑", 11f);
            this.lblContent.Location = new Point(13, 0x4e);
            this.lblContent.Name = "lblContent";
            this.lblContent.Size = new Size(0x1a4, 20);
            this.lblContent.TabIndex = 5;
            this.lblContent.Text = "   当前版本号【2.3.6】,请输入需要开始重新维护升级的版本号";
            this.spinner2.Font = new Font("宋体", 18f);
            this.spinner2.Location = new Point(0xa2, 0x71);
            int[] numArray4 = new int[4];
            numArray4[0] = 9;
            this.spinner2.Maximum = new decimal(numArray4);
            this.spinner2.Name = "spinner2";
            this.spinner2.Size = new Size(0x68, 0x23);
            this.spinner2.TabIndex = 6;
            this.spinner3.Font = new Font("宋体", 18f);
            this.spinner3.Location = new Point(0x130, 0x71);
            int[] numArray5 = new int[4];
            numArray5[0] = 9;
            this.spinner3.Maximum = new decimal(numArray5);
            this.spinner3.Name = "spinner3";
            this.spinner3.Size = new Size(0x68, 0x23);
            this.spinner3.TabIndex = 7;
            this.label1.Font = new Font("宋体", 20f);
            this.label1.ForeColor = Color.Red;
            this.label1.Location = new Point(0x87, 0x6d);
            this.label1.Name = "label1";
            this.label1.Size = new Size(0x11, 0x1b);
            this.label1.TabIndex = 8;
            this.label1.Text = ".";
            this.label1.TextAlign = ContentAlignment.TopCenter;
            this.label2.Font = new Font("宋体", 20f);
            this.label2.ForeColor = Color.Red;
            this.label2.Location = new Point(0x116, 0x6d);
            this.label2.Name = "label2";
            this.label2.Size = new Size(0x11, 0x1b);
            this.label2.TabIndex = 9;
            this.label2.Text = ".";
            this.label2.TextAlign = ContentAlignment.TopCenter;
            this.btnOK.BackColor = SystemColors.Control;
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
            this.btnOK.Location = new Point(0xe5, 0xc4);
            this.btnOK.Name = "btnOK";
            this.btnOK.RightBottomIsRound = true;
            this.btnOK.RightTopIsRound = true;
            this.btnOK.Size = new Size(100, 0x2a);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = false;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.BackColor = SystemColors.Control;
            this.btnCancel.DefaultBackColor = Color.Green;
            this.btnCancel.FlatAppearance.BorderColor = Color.FromArgb(0, 0, 0);
            this.btnCancel.FlatAppearance.BorderSize = 0;
            this.btnCancel.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnCancel.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Font = new Font("微软雅黑", 12f);
            this.btnCancel.ForeColor = Color.White;
            this.btnCancel.LeftBottomIsRound = true;
            this.btnCancel.LeftTopIsRound = true;
            this.btnCancel.Location = new Point(110, 0xc4);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.RightBottomIsRound = true;
            this.btnCancel.RightTopIsRound = true;
            this.btnCancel.Size = new Size(100, 0x2a);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.lableTitle.AutoSize = true;
            this.lableTitle.BackColor = Color.FromArgb(0xf4, 0xf5, 0xf9);
            this.lableTitle.Font = new Font("微软雅黑", 14f);
            this.lableTitle.ForeColor = Color.FromArgb(0x3e, 0x3a, 0x39);
            this.lableTitle.Location = new Point(15, 0x12);
            this.lableTitle.Margin = new Padding(2, 0, 2, 0);
            this.lableTitle.Name = "lableTitle";
            this.lableTitle.Size = new Size(0x7e, 0x19);
            this.lableTitle.TabIndex = 0x15;
            this.lableTitle.Text = "维护的版本号";
            this.keyBoardButton1.BackColor = Color.Transparent;
            this.keyBoardButton1.Defalutbrush = Color.FromArgb(0xf4, 0xf5, 0xf9);
            this.keyBoardButton1.FlatAppearance.BorderSize = 0;
            this.keyBoardButton1.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.keyBoardButton1.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.keyBoardButton1.FlatStyle = FlatStyle.Flat;
            this.keyBoardButton1.fontBrush = Color.FromArgb(0xb3, 0xb3,180);
            this.keyBoardButton1.fontSize = 0x18;
            this.keyBoardButton1.IsRound = true;
            this.keyBoardButton1.IsUpper = false;
            this.keyBoardButton1.KeyName = "╳";
            this.keyBoardButton1.KeyUID = null;
            this.keyBoardButton1.Location = new Point(0x17d, 12);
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
            base.ClientSize = new Size(0x1ba, 0x103);
            base.Controls.Add(this.keyBoardButton1);
            base.Controls.Add(this.lableTitle);
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.label2);
            base.Controls.Add(this.label1);
            base.Controls.Add(this.spinner3);
            base.Controls.Add(this.spinner2);
            base.Controls.Add(this.lblContent);
            base.Controls.Add(this.spinner1);
            base.FormBorderStyle = FormBorderStyle.None;
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "FormVersionInput";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "维护的版本号";
            base.Load += new EventHandler(this.FormVersionInput_Load);
            base.Paint += new PaintEventHandler(this.FormVersionInput_Paint);
            this.spinner1.EndInit();
            this.spinner2.EndInit();
            this.spinner3.EndInit();
            base.ResumeLayout(false);
            base.PerformLayout();
        }
    }
}

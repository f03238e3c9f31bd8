/*
 * Lets the user pick, clear and store four background colors kept in the "中餐" section of the
 * settings INI through JavaScriptInterop. Each row pairs a disabled text box holding a hex string
 * with a picker button whose DefaultBackColor previews that color. On load, a stored value that is
 * empty or equal to the row's built-in hex leaves the text box blank and the button orange; any
 * other value is shown in both. Save writes all four text boxes and closes, while the per-row and
 * delete-all buttons write empty strings at once; Paint draws the borderless frame and two divider
 * lines.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AlsaTec.ShouYin.customerControl;
using AlsaTec.OEMForm;

namespace AlsaTec.OEMForm
{
    public partial class FormSetColorForDesk : Form
    {
        public FormSetColorForDesk()
        {
            InitializeComponent();
        }

        //更新中餐页面UI
        private void FormSetColorForDesk_Load(object sender, EventArgs e)
        {
            // Each row repeats this pattern. The comparison is ordinal and case-sensitive, so a
            // stored "#b4b4b6" counts as default, but any value differing in letter case would be
            // shown as a custom color.
            string defaultColor = "#b4b4b6";
            string color = JavaScriptInterop.Instance.getSettingsINI("中餐", "主界面背景", "");
            if (string.IsNullOrEmpty(color) || defaultColor.Equals(color))
                this.SetControl(this.txtMainBGColor, this.btnMainBGColor, false, defaultColor);
            else
                this.SetControl(this.txtMainBGColor, this.btnMainBGColor, true, color);

            defaultColor = "#FFBC8F";
            color = JavaScriptInterop.Instance.getSettingsINI("中餐", "开台", "");
            if (string.IsNullOrEmpty(color) || defaultColor.Equals(color))
                this.SetControl(this.txtKaiTaiBGColor, this.btnKaiTaiBGColor, false, defaultColor);
            else
                this.SetControl(this.txtKaiTaiBGColor, this.btnKaiTaiBGColor, true, color);

            defaultColor = "#E4E4E4";
            color = JavaScriptInterop.Instance.getSettingsINI("中餐", "空台", "");
            if (string.IsNullOrEmpty(color) || defaultColor.Equals(color))
                this.SetControl(this.txtKongTaiBGColor, this.btnKongTaiBGColor, false, defaultColor);
            else
                this.SetControl(this.txtKongTaiBGColor, this.btnKongTaiBGColor, true, color);

            defaultColor = "#8EDDCE";
            color = JavaScriptInterop.Instance.getSettingsINI("中餐", "对账单", "");
            if (string.IsNullOrEmpty(color) || defaultColor.Equals(color))
                this.SetControl(this.txtDuiZhangDanBGColor, this.btnDuiZhangDanBGColor, false, defaultColor);
            else
                this.SetControl(this.txtDuiZhangDanBGColor, this.btnDuiZhangDanBGColor, true, color);

           
        }
        //保存
        private void btnSave_Click(object sender, EventArgs e)
        {
            // Text is written as shown, so a blank box stores "", the same as deleting that row.
            // Each call passes the row's built-in hex as the fourth argument. The form closes only
            // after all four writes.
            JavaScriptInterop.Instance.writeSettingsINI("中餐", "主界面背景", this.txtMainBGColor.Text.Trim(), "#b4b4b6");

            JavaScriptInterop.Instance.writeSettingsINI("中餐", "开台", this.txtKaiTaiBGColor.Text.Trim(), "#FFBC8F");

            JavaScriptInterop.Instance.writeSettingsINI("中餐", "对账单", this.txtDuiZhangDanBGColor.Text.Trim(), "#8EDDCE");

            JavaScriptInterop.Instance.writeSettingsINI("中餐", "空台", this.txtKongTaiBGColor.Text.Trim(), "#E4E4E4");
            this.Close();

        }
        //删除所有配置
        private void btnDelete_Click(object sender, EventArgs e)
        {
            // Only OK writes anything. The text boxes and button previews are left as they are, so
            // a Save pressed afterwards writes back whatever they still show.
            if (MessageBox.Show("确认删除所有配置？", " 提示", MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) == DialogResult.OK)
            {
                JavaScriptInterop.Instance.writeSettingsINI("中餐", "主界面背景", "", "#b4b4b6");

                JavaScriptInterop.Instance.writeSettingsINI("中餐", "开台", "", "#FFBC8F");

                JavaScriptInterop.Instance.writeSettingsINI("中餐", "对账单", "", "#8EDDCE");

                JavaScriptInterop.Instance.writeSettingsINI("中餐", "空台", "", "#E4E4E4");
                MessageBox.Show("删除成功!");
            }

        }
        //取消
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        /// <summary>
        /// When isSet is true, the hex string goes into the text box and is parsed into the button
        /// color. When it is false, the text box is blanked and the button gets the designer's
        /// orange (255, 102, 0). Despite its name, the last parameter is the value to show. Refresh
        /// makes the button redraw with the new DefaultBackColor.
        /// </summary>
        private void SetControl(TextBox txt, CommonButton btn, Boolean isSet, string defaultColor)
        {
            txt.Text = isSet ? defaultColor : "";
            btn.DefaultBackColor = isSet ? ConvertColor.colorHx16toRGB(defaultColor) : System.Drawing.Color.FromArgb(255, 102, 0);
            btn.Refresh();//重绘
        }

        //选颜色
        private void btnMainBGColor_Click(object sender, EventArgs e)
        {
            // The text box is filled first and then parsed back into the preview color. Unlike
            // SetControl, this path does not call Refresh.
            this.txtMainBGColor.Text = this.GetSelectedColor();
            this.btnMainBGColor.DefaultBackColor = ConvertColor.colorHx16toRGB(this.txtMainBGColor.Text);
        }
        //选颜色
        private void btnKongTaiBGColor_Click(object sender, EventArgs e)
        {
            this.txtKongTaiBGColor.Text = this.GetSelectedColor();
            this.btnKongTaiBGColor.DefaultBackColor = ConvertColor.colorHx16toRGB(this.txtKongTaiBGColor.Text);
        }
        //选颜色
        private void btnKaiTaiBGColor_Click(object sender, EventArgs e)
        {
            this.txtKaiTaiBGColor.Text = this.GetSelectedColor();
            this.btnKaiTaiBGColor.DefaultBackColor = ConvertColor.colorHx16toRGB(this.txtKaiTaiBGColor.Text);
        }
        //选颜色
        private void btnDuiZhangDanBGColor_Click(object sender, EventArgs e)
        {
            this.txtDuiZhangDanBGColor.Text = this.GetSelectedColor();
            this.btnDuiZhangDanBGColor.DefaultBackColor = ConvertColor.colorHx16toRGB(this.txtDuiZhangDanBGColor.Text);
        }

        /// <summary>
        /// The dialog result is not checked, so closing with Cancel still returns the dialog's
        /// current Color. Alpha is dropped and only R, G and B are converted to hex.
        /// </summary>
        private string GetSelectedColor()
        {
            this.colorDialog1.ShowDialog();
            int r = this.colorDialog1.Color.R;
            int g = this.colorDialog1.Color.G;
            int b = this.colorDialog1.Color.B;
            return ConvertColor.colorRGBtoHx16(r, g, b);
        }

        //删除
        private void btnMainBGColorDel_Click(object sender, EventArgs e)
        {
            // This clears the row and writes "" immediately, without waiting for Save.
            this.SetControl(this.txtMainBGColor, this.btnMainBGColor, false, "#b4b4b6");

            JavaScriptInterop.Instance.writeSettingsINI("中餐", "主界面背景", "", "#b4b4b6");
        }
        //删除
        private void btnKongTaiBGColorDel_Click(object sender, EventArgs e)
        {
            this.SetControl(this.txtKongTaiBGColor, this.btnKongTaiBGColor, false, "#E4E4E4");
            JavaScriptInterop.Instance.writeSettingsINI("中餐", "空台", "", "#E4E4E4");
        }
        //删除
        private void KaiTaiBGColorDel_Click(object sender, EventArgs e)
        {
            this.SetControl(this.txtKaiTaiBGColor, this.btnKaiTaiBGColor, false, "#FFBC8F");
            JavaScriptInterop.Instance.writeSettingsINI("中餐", "开台", "", "#FFBC8F");
        }
        //删除
        private void btnDuiZhangDanBGColorDel_Click(object sender, EventArgs e)
        {
            this.SetControl(this.txtDuiZhangDanBGColor, this.btnDuiZhangDanBGColor, false, "#8EDDCE");
            JavaScriptInterop.Instance.writeSettingsINI("中餐", "对账单", "", "#8EDDCE");
        }

        //关闭
        private void keyBoardButton1_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        //画面板
        private void FormSetColorForDesk_Paint(object sender, PaintEventArgs e)
        {
            // m is the inset in pixels. A grey rectangle covering the whole form is drawn first,
            // then a light rectangle inset by m on each side, which leaves a 5-pixel frame.
            int m = 5;
            Pen pen = new Pen(Color.FromArgb(136, 136, 136), 5);
            ShouYin.DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(136, 136, 136), 0, 0, this.Width + 1, this.Height + 1, 8);
            ShouYin.DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(244, 245, 249), m, m, this.Width - 2 * m, this.Height - 2 * m, 8);

            pen = new Pen(Color.FromArgb(200, 201, 202), 1f);
            pen.Color = Color.FromArgb(218, 219, 219);
            // y = 60 falls between the title (near y 19) and the first row (y 80). y = 250 falls
            // between the last row, which ends near y 231, and the buttons at y 265. These lines
            // are drawn in 218, 219, 219, the color set just above.
            e.Graphics.DrawLine(pen, m + 1, 60, this.Width - m - 1, 60);
            e.Graphics.DrawLine(pen, m + 1, 250, this.Width - m - 1, 250);
            pen.Dispose();
        }


    }
}

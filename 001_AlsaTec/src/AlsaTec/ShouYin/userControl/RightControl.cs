/*
 * Builds a narrow vertical panel with a clock and four stacked buttons for shifts (btnBanCi),
 * printing, the btnWXListener listener and exit. Load reads the current user and subscribes to
 * printer-status changes. When the local "useweixin" setting is "1", it also subscribes to
 * SignalRListener connection changes. It then starts a thread that updates the clock once a
 * second. Printer health and listener state are shown only through button colours and text, and
 * both are re-queried on every change. The shift dialog can hand an order ID back to the host
 * through onGetOptionProgress.
 */
using AlsaTec.ShouYin.customerControl;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace AlsaTec.ShouYin.userControl
{
    public class RightControl : UserControl
    {
        KeyBoardButton btnBanCi;
        KeyBoardButton btnWXListener;
        KeyBoardButton btnPrint;
        KeyBoardButton btnClose;
        Label labelTime;

        /// <summary>
        /// Filled in Load; its GroupID and StoreID entries are converted to int and passed to every
        /// JavaScriptInterop listener call.
        /// </summary>
        Dictionary<string, object> curUser = null;

        public delegate void GetOptionProgress(MainOperationType type, string orderid);
        public event GetOptionProgress onGetOptionProgress;
        /// <summary>
        /// Also the x position of the clock and of every button in Resize, and the inset of the
        /// background and separators in Paint.
        /// </summary>
        int left = 10;  //父控件（本控件的父控件） 距离中间字符串的左右间距

        bool useWeiXin = false;

        private System.ComponentModel.IContainer components = null;

        public RightControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 绘制整体背景
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RightControl_Paint(object sender, PaintEventArgs e)
        {
            // With the designer width of 65 and left of 10, the rectangle starts at x=10 and is 45
            // wide, the same width the buttons get in Resize.
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(83, 79, 79), left, 0, this.Width - 2 * left, this.Height, 4);
            Pen middle = new Pen(Color.FromArgb(69, 65, 64), 2);
            // The separator under the clock is always drawn. The one under the second button is
            // drawn only while btnWXListener is shown.
            e.Graphics.DrawLine(middle, left * 2, 84, this.Width - 2 * left, 85);
            if (btnWXListener.Visible)
                e.Graphics.DrawLine(middle, left * 2, 155, this.Width - 2 * left, 157);
        }

        /// <summary>
        /// 加载获取操作的功能到主界面
        /// </summary>
        /// <param name="type">页面跳转类型</param>
        /// <param name="orderid">功能操作的订单查询ID</param>
        private void AddDelege(MainOperationType type, string orderid = "")
        {
            // Raises the event only when something has subscribed; with no handler the request is
            // dropped.
            if (!object.Equals(null, onGetOptionProgress))
            {
                onGetOptionProgress(type, orderid);
            }
        }

        /// <summary>
        ///班次 参加班次 
        ///isModel值 1为反结算   2为选择打印号
        /// </summary>
        ///
        private void btnBanCi_Click(object sender, EventArgs e)
        {
            // The first argument is 1 when the top-level form's Text is "Form1" and 2 otherwise.
            // The second argument is 1 here and 2 in btnPrint_Click.
            FormMyBanCi f = new FormMyBanCi(this.TopLevelControl.Text == "Form1" ? 1 : 2, 1);
            f.ShowDialog(this);

            // Read after the modal dialog closes. Only a non-blank orderID raises 反结算 for that
            // order.
            if (!string.IsNullOrWhiteSpace(f.orderID))
            {
                string id = f.orderID;
                AddDelege(MainOperationType.反结算, id);
            }
        }
        /// <summary>
        /// 打印按钮
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            FormMyBanCi f = new FormMyBanCi(this.TopLevelControl.Text == "Form1" ? 1 : 2, 2);
            f.ShowDialog(this);
        }

        private void btnWXListener_Click(object sender, EventArgs e)
        {
            // Chooses stop or start from the button's current label. InitWXState shows "正在微信监听"
            // for any status other than 0, so a click in that state stops listening; status 0
            // shows "停止微信监听", so the next click starts it.
            if (btnWXListener.Text == "正在微信监听")//关闭微信监听
            {
                JavaScriptInterop.Instance.stopActiveMQListen(Convert.ToInt32(curUser["GroupID"]), Convert.ToInt32(curUser["StoreID"]));
            }
            else
            {
                JavaScriptInterop.Instance.startActiveMQListen(Convert.ToInt32(curUser["GroupID"]), Convert.ToInt32(curUser["StoreID"]));
            }
            // Re-queries the status after the call instead of assuming the toggle succeeded.
            InitWXState();
        }

        /// <summary>
        /// 面板加载时 进行打印机状态是否正常的显示，是否微信侦听的显示状态
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RightControl_Load(object sender, EventArgs e)
        {
            // Subscribed before InitPrint runs, so a status change after this point also recolours
            // the button.
            Printer.PrintStatusChanged += Printer_PrintStatusChanged;
            curUser = Common.getCurrentUser();
            InitPrint();
            // Only the exact value "1" enables the listener button; a missing setting defaults to
            // "0".
            useWeiXin = Common.getLocalSettings("useweixin", "0") == "1";
            if (!useWeiXin)
            {
                btnWXListener.Visible = false;
                btnWXListener.Text = "尚未打开微信";
                btnWXListener.Invalidate();
            }
            else
            {
                btnWXListener.Visible = true;
                SignalRListener.ConnectChangedEvent += SignalRListener_ConnetStatusChanged;
            }

            // The clock loop runs on its own thread so its one-second sleep never blocks the UI
            // thread.
            System.Threading.Thread tTime = new System.Threading.Thread(RefreshTime);
            tTime.Start();
        }

        /// <summary>
        /// 刷新时间
        /// </summary>
        private void RefreshTime()
        {
            // Does work only when called off the UI thread. The loop ends when an Invoke throws,
            // for example once the control's handle no longer exists.
            if (this.InvokeRequired)
            {
                while (true)
                {
                    if (!this.InvokeRequired)
                        break;
                    try
                    {
                        this.Invoke(new MethodInvoker(() =>
                        {
                            // Shows hours:minutes, then a blank line, then month/day.
                            labelTime.Text = DateTime.Now.ToString("HH:mm") + "\r\n\r\n" + DateTime.Now.ToString("MM/dd");
                            labelTime.Refresh();
                        }));
                        System.Threading.Thread.Sleep(1000);
                    }
                    catch (Exception) { break; }
                }
            }
        }



        /// <summary>
        /// 侦听状态改变 - 事件
        /// </summary>
        /// <param name="status"></param>
        private void SignalRListener_ConnetStatusChanged(E_MESSAGE_CONNECT_STATE status)
        {
            // Marshals to the UI thread. The status argument is ignored because InitWXState asks
            // JavaScriptInterop for the current state again.
            if (this.InvokeRequired)
            {
                this.Invoke(new MethodInvoker(() =>
                {
                    InitWXState();
                }));
            }
        }

        /// <summary>
        /// 打印状态改变 - 事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Printer_PrintStatusChanged(object sender, PrintEventArgs e)
        {
            // Also ignores the event data and rebuilds the colour from the full printer list.
            InitPrint();
        }

        /// <summary>
        /// 初始化打印
        /// </summary>
        public void InitPrint()
        {
            // Expects a JSON array of objects, each with an "isNormal" value that
            // Convert.ToBoolean can read.
            List<Dictionary<string, object>> printList =
                JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(Printer.GetPrintersStatus());
            // With no printers, the fill matches the panel colour; SelectBrush and Invalidate are
            // left untouched on this path.
            if (object.Equals(null, printList) || printList.Count < 1)
            {
                btnPrint.Defalutbrush = Color.FromArgb(83, 79, 79);
            }
            else
            {
                // Starts true and becomes false at any entry whose isNormal is false. For example,
                // three printers with one abnormal give red, and three normal ones give green.
                bool errorPrinter = true;//打印机正常的标识 true：打印机正常，false：打印机异常
                foreach (Dictionary<string, object> dic in printList)
                {
                    if (!Convert.ToBoolean(dic["isNormal"]))
                    {
                        errorPrinter = false;
                    }
                }
                if (errorPrinter)
                {
                    btnPrint.Defalutbrush = Color.FromArgb(64, 165, 65);
                    btnPrint.SelectBrush = Color.FromArgb(64, 165, 65);
                }
                else
                {
                    btnPrint.Defalutbrush = Color.FromArgb(226, 48, 74);
                    btnPrint.SelectBrush = Color.FromArgb(226, 48, 74);
                }
                btnPrint.Invalidate();
            }
        }

        /// <summary>
        /// 初始化微信侦听状态
        /// </summary>
        private void InitWXState()
        {
            // A null curUser leaves -1, which takes the else branch like any non-zero status.
            int result = -1;
            if (!object.Equals(null, curUser))
            {
                result = JavaScriptInterop.Instance.getActiveMQListenStatus(Convert.ToInt32(curUser["GroupID"]), Convert.ToInt32(curUser["StoreID"]));
            }
            if (result == 0)
            {
                btnWXListener.Text = "停止微信监听";
                btnWXListener.Defalutbrush = Color.FromArgb(226, 48, 74);
            }
            else
            {
                btnWXListener.Text = "正在微信监听";
                btnWXListener.Defalutbrush = Color.FromArgb(64, 165, 65);
            }
            btnWXListener.Invalidate();
        }

        /// <summary>
        /// 布局改变
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RightControl_Resize(object sender, EventArgs e)
        {
            // Stacks buttons 70 tall and 45 wide with 2-pixel gaps: btnBanCi at 70, btnPrint at
            // 142, btnWXListener at 214.
            int height = 70;
            int width = 45;
            labelTime.Left = this.left +1;
            labelTime.Top = 22;

            btnBanCi.Left = this.left;
            btnBanCi.Height = height;
            btnBanCi.Width = width;
            btnBanCi.Top = 70;

            btnPrint.Height = height;
            btnPrint.Width = width;
            btnPrint.Top = btnBanCi.Top + height + 2;
            btnPrint.Left = this.left;

            btnWXListener.Height = height;
            btnWXListener.Width = width;
            btnWXListener.Top = btnPrint.Top + height + 2;
            btnWXListener.Left = this.left;

            btnClose.Height = height;
            btnClose.Width = width;
            // btnClose is pinned 8 pixels above the bottom edge; at the designer height of 526 its
            // Top is 526 - 8 - 70 = 448.
            btnClose.Top = this.Height - 8 - btnClose.Height;
            btnClose.Left = this.left;
            this.Refresh();
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            // Calls closeTab(2) only when the user confirms with OK.
            if (MessageBox.Show("确定退出营业吗？", "提示", MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                JavaScriptInterop.Instance.closeTab(2);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer setup. Resize replaces these locations, and the handlers for Load, Paint,
        /// Resize and the four clicks are wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.labelTime = new Label();
            this.btnClose = new KeyBoardButton();
            this.btnPrint = new KeyBoardButton();
            this.btnWXListener = new KeyBoardButton();
            this.btnBanCi = new KeyBoardButton();
            this.SuspendLayout();
            // 
            // labelTime
            // 
            this.labelTime.AutoSize = true;
            this.labelTime.BackColor = Color.FromArgb(83, 79, 79);
            this.labelTime.Font = new Font("宋体", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(134)));
            this.labelTime.ForeColor = Color.White;
            this.labelTime.Location = new Point(14, 25);
            this.labelTime.Name = "labelTime";
            this.labelTime.Size = new Size(42, 13);
            this.labelTime.TabIndex = 5;
            this.labelTime.Text = "11:29";
            // 
            // btnClose
            // 
            this.btnClose.BackColor = Color.Transparent;
            this.btnClose.Defalutbrush = Color.FromArgb(255, 140, 64);
            this.btnClose.FlatAppearance.BorderSize = 0;
            this.btnClose.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnClose.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnClose.FlatStyle = FlatStyle.Flat;
            this.btnClose.fontBrush = Color.Empty;
            this.btnClose.fontSize = 12;
            this.btnClose.IsRound = false;
            this.btnClose.IsUpper = false;
            this.btnClose.KeyName = "退出";
            this.btnClose.KeyUID = null;
            this.btnClose.Location = new Point(11, 434);
            this.btnClose.MoveBrush = Color.Empty;
            this.btnClose.Name = "btnClose";
            this.btnClose.SelectBrush = Color.Empty;
            this.btnClose.Size = new Size(45, 70);
            this.btnClose.StrIcon = null;
            this.btnClose.TabIndex = 4;
            this.btnClose.Text = "keyBoardButton4";
            this.btnClose.TiDanCount = 0;
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            // 
            // btnPrint
            // 
            this.btnPrint.BackColor = Color.Transparent;
            this.btnPrint.Defalutbrush = Color.Empty;
            this.btnPrint.FlatAppearance.BorderSize = 0;
            this.btnPrint.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnPrint.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnPrint.FlatStyle = FlatStyle.Flat;
            this.btnPrint.fontBrush = Color.Empty;
            this.btnPrint.fontSize = 12;
            this.btnPrint.IsRound = false;
            this.btnPrint.IsUpper = false;
            this.btnPrint.KeyName = "打印";
            this.btnPrint.KeyUID = null;
            this.btnPrint.Location = new Point(11, 160);
            this.btnPrint.MoveBrush = Color.Empty;
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.SelectBrush = Color.Empty;
            this.btnPrint.Size = new Size(45, 70);
            this.btnPrint.StrIcon = null;
            this.btnPrint.TabIndex = 3;
            this.btnPrint.Text = "keyBoardButton3";
            this.btnPrint.TiDanCount = 0;
            this.btnPrint.UseVisualStyleBackColor = false;
            this.btnPrint.Click += new EventHandler(this.btnPrint_Click);
            // 
            // btnWXListener
            // 
            this.btnWXListener.BackColor = Color.Transparent;
            this.btnWXListener.Defalutbrush = Color.Empty;
            this.btnWXListener.FlatAppearance.BorderSize = 0;
            this.btnWXListener.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnWXListener.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnWXListener.FlatStyle = FlatStyle.Flat;
            this.btnWXListener.fontBrush = Color.Empty;
            this.btnWXListener.fontSize = 12;
            this.btnWXListener.IsRound = false;
            this.btnWXListener.IsUpper = false;
            this.btnWXListener.KeyName = "微信侦听";
            this.btnWXListener.KeyUID = null;
            this.btnWXListener.Location = new Point(11, 231);
            this.btnWXListener.MoveBrush = Color.Empty;
            this.btnWXListener.Name = "btnWXListener";
            this.btnWXListener.SelectBrush = Color.Empty;
            this.btnWXListener.Size = new Size(45, 70);
            this.btnWXListener.StrIcon = null;
            this.btnWXListener.TabIndex = 2;
            this.btnWXListener.Text = "keyBoardButton2";
            this.btnWXListener.TiDanCount = 0;
            this.btnWXListener.UseVisualStyleBackColor = false;
            this.btnWXListener.Click += new EventHandler(this.btnWXListener_Click);
            // 
            // btnBanCi
            // 
            this.btnBanCi.BackColor = Color.Transparent;
            this.btnBanCi.Defalutbrush = Color.Empty;
            this.btnBanCi.FlatAppearance.BorderSize = 0;
            this.btnBanCi.FlatAppearance.MouseDownBackColor = Color.Transparent;
            this.btnBanCi.FlatAppearance.MouseOverBackColor = Color.Transparent;
            this.btnBanCi.FlatStyle = FlatStyle.Flat;
            this.btnBanCi.fontBrush = Color.Empty;
            this.btnBanCi.fontSize = 12;
            this.btnBanCi.IsRound = false;
            this.btnBanCi.IsUpper = false;
            this.btnBanCi.KeyName = "班次";
            this.btnBanCi.KeyUID = null;
            this.btnBanCi.Location = new Point(11, 89);
            this.btnBanCi.MoveBrush = Color.Empty;
            this.btnBanCi.Name = "btnBanCi";
            this.btnBanCi.SelectBrush = Color.Empty;
            this.btnBanCi.Size = new Size(45, 70);
            this.btnBanCi.StrIcon = null;
            this.btnBanCi.TabIndex = 1;
            this.btnBanCi.Text = "keyBoardButton1";
            this.btnBanCi.TiDanCount = 0;
            this.btnBanCi.UseVisualStyleBackColor = false;
            this.btnBanCi.Click += new EventHandler(this.btnBanCi_Click);
            // 
            // RightControl
            // 
            this.AutoScaleDimensions = new SizeF(6F, 12F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.FromArgb(53, 50, 49);
            this.Controls.Add(this.labelTime);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.btnPrint);
            this.Controls.Add(this.btnWXListener);
            this.Controls.Add(this.btnBanCi);
            this.DoubleBuffered = true;
            this.Name = "RightControl";
            this.Size = new Size(65, 526);
            this.Load += new EventHandler(this.RightControl_Load);
            this.Paint += new PaintEventHandler(this.RightControl_Paint);
            this.Resize += new EventHandler(this.RightControl_Resize);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}

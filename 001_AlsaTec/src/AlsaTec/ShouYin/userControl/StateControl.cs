/*
 * A status strip with two buttons that report printer health and the WX listener state. On load it
 * caches the current user and subscribes to printer status changes. Only when the local setting
 * useweixin is "1" does it also subscribe to connection changes from SignalRListener. InitPrint
 * and InitWXState rebuild each button's label and colour from a fresh status query, and they run
 * again when the matching event fires or, for the listener, after its button is clicked. The
 * listener button's current label decides whether a click stops or starts listening.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using AlsaTec.ShouYin.customerControl;
using Newtonsoft.Json;

namespace AlsaTec.ShouYin.userControl
{
    public partial class StateControl : UserControl
    {
        /// <summary>
        /// 当前登录系统的用户
        /// </summary>
        private Dictionary<string, object> curUser = null;

        public StateControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 浏览打印明细
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnPrint_Click(object sender, EventArgs e)
        {
            // The first argument is 1 when the top-level form's Text is "Form1" and 2 otherwise;
            // the second is always 2.
            FormMyBanCi fmb = new FormMyBanCi(this.TopLevelControl.Text == "Form1" ? 1 : 2, 2);
            fmb.ShowDialog(this);
        }

        /// <summary>
        /// 微信监听
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnWXListener_Click(object sender, EventArgs e)
        {
            // InitWXState sets this label whenever the queried status is not 0. So a click on that
            // label stops listening, and any other label starts it; the button is then refreshed
            // from a new status query.
            if (btnWXListener.KeyName == "正在微信监听" )
            {
                JavaScriptInterop.Instance.stopActiveMQListen(Convert.ToInt32(curUser["GroupID"]), Convert.ToInt32(curUser["StoreID"]));
            }
            else
            {
                JavaScriptInterop.Instance.startActiveMQListen(Convert.ToInt32(curUser["GroupID"]), Convert.ToInt32(curUser["StoreID"]));
            }

            InitWXState();
        }

        private void StateControl_Load(object sender, EventArgs e)
        {
            //初始化各链接状态
            Printer.PrintStatusChanged += new Printer.PrintEventHanler(Printer_PrintStatusChanged);
            // curUser must be loaded here, because the listener click handler reads its GroupID
            // and StoreID without a null check.
            curUser = Common.getCurrentUser();

            InitPrint();
            // Only the exact value "1" enables the listener; a missing setting defaults to "0".
            Boolean useWX = Common.getLocalSettings("useweixin", "0") == "1" ? true : false;

            if (!useWX)
            {
                // With the listener off, the button is disabled and relabelled, and no connection
                // event is subscribed.
                this.btnWXListener.Enabled = false;
                this.btnWXListener.KeyName = "尚未打开微信";
                this.btnWXListener.Invalidate();
            }
            else
            {
                //微信连接状态变化
                SignalRListener.ConnectChangedEvent += new SignalRListener.ConnectStatusChangedEventHandler(SignalRListener_ConnetStatusChanged);
            }
        }

        /// <summary>
        /// 微信链接状态改变
        /// </summary>
        private void SignalRListener_ConnetStatusChanged(E_MESSAGE_CONNECT_STATE status)
        {
            //非UI线程
            if (this.InvokeRequired)
            {
                // Invoke runs the refresh synchronously on the UI thread. A notification raised on
                // the UI thread itself skips the refresh, since only the InvokeRequired branch
                // acts. The status argument is not used.
                this.Invoke((MethodInvoker)(() =>
                {
                    InitWXState();
                }));
            }
        }

        /// <summary>
        /// 打印机链接状态
        /// </summary>
        private void Printer_PrintStatusChanged(object sender, PrintEventArgs e)
        {
            InitPrint();//设置打印状态
        }

        public void InitPrint()
        {
            // GetPrintersStatus returns a JSON array of objects, each read for an isNormal flag. A
            // null or empty list shows the "not printed yet" label in dark grey.
            List<Dictionary<string, object>> printList = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(Printer.GetPrintersStatus());

            if (object.Equals(null, printList) || printList.Count < 1)
            {
                this.btnPrint.KeyName = "尚未打印";
                btnPrint.Defalutbrush = Color.FromArgb(89, 87, 88);
            }
            else
            {
                // A single entry with isNormal false marks the whole set abnormal; the loop still
                // visits every entry.
                Boolean allnomarl = true;
                foreach (Dictionary<string, object> d in printList)
                {
                    if (!Convert.ToBoolean(d["isNormal"]))
                    {
                        allnomarl = false;
                    }
                }

                // All normal shows green and any fault shows red. Both colours are set as the
                // default and the selected brush, so a selected state keeps the same colour.
                if (allnomarl)
                {
                    this.btnPrint.KeyName = "打印正常";
                    btnPrint.Defalutbrush = Color.FromArgb(64, 165, 65);
                    btnPrint.SelectBrush = Color.FromArgb(64, 165, 65);
                }
                else
                {
                    this.btnPrint.KeyName = "打印异常";
                    btnPrint.Defalutbrush = Color.FromArgb(226, 48, 74);
                    btnPrint.SelectBrush = Color.FromArgb(226, 48, 74);
                }


                btnPrint.Invalidate();
            }
        }

        private void InitWXState()
        {
            // When no user is loaded, this -1 is kept and falls into the listening branch below.
            int listenStatus = -1;

            if (!object.Equals(null, this.curUser))
            {
                listenStatus = JavaScriptInterop.Instance.getActiveMQListenStatus(Convert.ToInt32(this.curUser["GroupID"]), Convert.ToInt32(this.curUser["StoreID"]));
            }

            // Status 0 shows the stop label in red. Any other value shows the listening label in
            // green.
            if (listenStatus == 0)
            {
                this.btnWXListener.KeyName = "停止微信监听";
                this.btnWXListener.Defalutbrush = Color.FromArgb(226, 48, 74);
            }
            else
            {
                this.btnWXListener.KeyName = "正在微信监听";
                this.btnWXListener.Defalutbrush = Color.FromArgb(64, 165, 65);
            }

            this.btnWXListener.Invalidate();
        }

        private void StateControl_Resize(object sender, EventArgs e)
        {
            // On every resize both buttons return to fixed spots, print on the left and the
            // listener on the right, whatever the new size. These spots swap the designer's
            // placement.
            this.btnPrint.Top = 4;
            this.btnPrint.Width = 130;
            this.btnPrint.Height = 46;
            this.btnPrint.Left = 20;

            this.btnWXListener.Top = 4;
            this.btnWXListener.Left = 167;
            this.btnWXListener.Height = 46;
            this.btnWXListener.Width = 134;
        }
    }
}

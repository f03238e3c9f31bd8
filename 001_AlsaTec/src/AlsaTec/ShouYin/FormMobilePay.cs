/*
 * Takes a mobile payment for an order amount and records the result as a settlement entry. With
 * payMethod 0 the operator types a code into txtNum and starts payment with Enter or btnPay; with
 * payMethod 1 payment starts at load and a worker thread runs it. beginPay hands a query string to
 * PayMessageListenerFactory, then polls the pay center every 5 seconds for up to 120 seconds.
 * Pushed results come through receivePayCallBack, which moves them to the UI thread, and polled
 * results come from queryPayResult; both end in receivePay, which uses a lock and isFinish to act
 * on success once. The flags isPayingForMobile, canQuery, isFinish and IsRePay are shared between
 * the UI thread, the worker thread and the polling tasks.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using AlsaTec.ShouYin.customerControl;
using Newtonsoft.Json;
using ThoughtWorks.QRCode.Codec;
using System.Threading;
using System.Threading.Tasks;


namespace AlsaTec.ShouYin
{
    public partial class FormMobilePay : Form
    {
        /// <summary>
        /// Set in beginPay just before the first query; queryPayResult measures its 120-second
        /// timeout from this moment.
        /// </summary>
        DateTime beginTime;  //发起支付的当前时间
        /// <summary>
        /// Leaves the field defaults below in place: orderInfo stays null, payMoney 0 and payMethod
        /// 0.
        /// </summary>
        public FormMobilePay()
        {
            InitializeComponent();
        }
        /// <summary>
        /// payMethod comes from the local setting "mobilepaymanner", defaulting to "0", and
        /// Convert.ToInt32 throws if it is not numeric. payType 0 gets the Alipay title and any
        /// other value the other title. The amount is shown with "#0.00", so 47 becomes "47.00" and
        /// 0.5 becomes "0.50".
        /// </summary>
        public FormMobilePay(decimal num, int type, Dictionary<string, object> order, string cashid)
        {
            InitializeComponent();
            this.payMoney = num;
            this.payMethod = Convert.ToInt32(JavaScriptInterop.Instance.getLocalSettings("mobilepaymanner", "0"));
            this.payType = type;
            this.labelMoney.Text = num.ToString("#0.00");
            this.lableTitle.Text = payType == 0 ? "支付宝" : "微支付";
            this.orderInfo = order;
            this.cwkmID = cashid;
        }
        private decimal payMoney = 0;
        private int payMethod = 0;
        private int payType = 0;
        private Dictionary<string, object> orderInfo = null;  //支付参数
        private string cwkmID = "";  //财务科目

        /// <summary>
        /// Clearing canQuery ends the polling chain: the next queryPayResult call returns at once,
        /// and a running one does not schedule another.
        /// </summary>
        private void btnClose_Click(object sender, EventArgs e)
        {
            canQuery = false;   //停止查询
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }
        /// <summary>
        /// Set by mobilePay and cleared only by notifyError; it blocks a second payment request
        /// while one is pending.
        /// </summary>
        private bool isPayingForMobile = false;  //是否发起过支付
        private bool canQuery = true;  //是否一直查询支付情况

        /// <summary>
        /// Draws a rounded outer border and an inner fill, inset 5 pixels. The frame around txtNum
        /// is drawn only in code-entry mode while the box is visible, so hiding txtNum and calling
        /// Invalidate removes the frame.
        /// </summary>
        private void FormEditNum_Paint(object sender, PaintEventArgs e)
        {
            int offset = 5;
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(136, 136, 136), 0, 0, this.Width + 1, this.Height + 1, 8);
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(244, 245, 249), offset, offset, this.Width - 2 * offset, this.Height - 2 * offset, 8);
            Pen p = new Pen(Color.FromArgb(218, 219, 219), 1f);
            if (payMethod == 0 && txtNum.Visible)
            {
                p.Color = Color.FromArgb(200, 201, 202);
                DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(232, 234, 239), txtNum.Left - offset, txtNum.Top - offset, txtNum.Width + 2 * offset, txtNum.Height + 2 * offset, 4);
                DrawCommon.DrawRectangleLine(e.Graphics, p, txtNum.Left - offset, txtNum.Top - offset, txtNum.Width + 2 * offset, txtNum.Height + 2 * offset, 4);
            }
            p.Dispose();
        }
        private Dictionary<string, object> curUser = null;
        /// <summary>
        /// Resets isFinish and subscribes to the static pay-result event before any payment can
        /// start, so an early push is not missed.
        /// </summary>
        private void FormEditNum_Load(object sender, EventArgs e)
        {
            panelOK.Visible = false;
            isFinish = false;
            curUser = Common.getCurrentUser();
            // Centers the amount label horizontally; with a form 492 wide and a label 202 wide,
            // Left becomes 145.
            labelMoney.Left = (this.Width - labelMoney.Width) / 2;
            PayMessageListenerFactory.onReceivePayCallBack += receivePayCallBack;
            // Mode 1 needs no code, so the request starts at once on a new thread and panelPay is
            // shown for the result image.
            if (payMethod == 1)
            {
                txtNum.Visible = false;
                btnPay.Visible = false;
                panelPay.Visible = true;
                Thread newThread = new Thread(beginPay);
                newThread.Start();
            }
            else
            {
                txtNum.Visible = true;
                btnPay.Visible = true;
                panelPay.Visible = false;
                txtNum.Select();
                txtNum.Focus();
            }
        }

        private void txtNum_KeyUp(object sender, KeyEventArgs e)
        {
            // Key value 13 is Enter.
            if (e.KeyValue == 13)
            {
                saomaPay();
            }
        }

        private void btnPay_Click(object sender, EventArgs e)
        {
            saomaPay();
        }

        #region 支付处理

        /// <summary>
        /// Hides the input and shows a status, then calls Invalidate so Paint drops the input
        /// frame. beginPay runs on a new thread because its first poll makes a blocking HTTP
        /// request.
        /// </summary>
        private void saomaPay()
        {
            labelMes.Text = "正在发起支付。。。";
            labelMes.Visible = true;
            txtNum.Visible = false;
            btnPay.Visible = false;
            this.Invalidate();
            Thread newThread = new Thread(beginPay);
            newThread.Start();
        }

        private void beginPay()
        {
            // A second attempt while a request is pending only shows a message.
            if (isPayingForMobile)
            {
                MessageBox.Show("已发起支付，请稍等！", "提示", MessageBoxButtons.OK);
            }
            else
            {
                // Only code-entry mode requires a non-blank code.
                if (payMethod == 0 && string.IsNullOrWhiteSpace(txtNum.Text))
                {
                    MessageBox.Show("请输入支付条码", "提示", MessageBoxButtons.OK);
                }
                else
                {
                    // The order matters: mobilePay sets isPayingForMobile and beginTime is set
                    // before queryPayResult checks both. Without that, polling would return at
                    // once or time out wrongly.
                    mobilePay();
                    canQuery = true;   //开启支付查询
                    beginTime = DateTime.Now;
                    queryPayResult();
                }
            }
        }

        /// <summary>
        /// Sets the flag before calling the listener, so a re-entrant call does nothing. InitParm
        /// must run before pay.
        /// </summary>
        private void mobilePay()
        {
            if (!isPayingForMobile)
            {
                this.isPayingForMobile = true;
                JavaScriptInterop.Instance.writeLog("发起手机支付，订单号" + orderInfo["OrderCode"].ToString() + ",金额:" + payMoney.ToString() + ",payType:" + payType.ToString());
                PayMessageListenerFactory.InitParm(initParam());
                PayMessageListenerFactory.pay();
            }
        }

        //PAY接口支付参数
        private string initParam()
        {
            // Joins the order's table names with commas, for example "A1" and "B2" become "A1,B2",
            // and sends them as ordermemo.
            List<Dictionary<string, object>> zhuotaiList = QianTai.getOrderZhuoTaiList(orderInfo["UID"].ToString());
            string zhuoTaiNames = "";
            for (int j = 0; j < zhuotaiList.Count; j++)
            {
                Dictionary<string, object> zhuoTaiInfo = zhuotaiList[j];
                if (zhuoTaiNames != "")
                    zhuoTaiNames += ",";
                zhuoTaiNames += zhuoTaiInfo["ZhuoTaiName"].ToString();
            }
            // bar is the trimmed txtNum text, which is normally empty in mode 1. undiscountmoney
            // is always sent as 0.
            string baseData = "action=pay&storeid=" + curUser["StoreID"].ToString() + "&paytype=" + payType.ToString() + "&paymethod=" + payMethod.ToString() + "&totalmoney=" + payMoney.ToString() + "&undiscountmoney=0&orderid=" + orderInfo["UID"].ToString() + "&ordercode=" + orderInfo["OrderCode"].ToString() + "&ordermemo=" + zhuoTaiNames + "&bar=" + txtNum.Text.Trim() + "&cwkmid=" + cwkmID;
            // The data parameter is added only when dish data was produced.
            string encryDishesData = getEncryptedDishesParam();
            if (!string.IsNullOrWhiteSpace(encryDishesData))
                baseData += "&data=" + encryDishesData;
            return baseData;
        }

        //获取加密的菜品信息字符串
        private string getEncryptedDishesParam()
        {
            // Dish data is built only when KouBei pay is enabled, the order is present and payType
            // is 0; otherwise the result is an empty string.
            if (ShouYinManages.isUseKouBeiPay() && !object.Equals(null, orderInfo) && payType == 0)
                return ShouYinManages.getPayDishes(orderInfo["UID"].ToString());
            return "";
        }




        //接收财务科目支付后的反馈信息
        private void receivePayCallBack(string receiveData, bool isQuery)
        {
            // Results can arrive on a listener thread. Invoke runs the same method on the UI
            // thread and waits for it, so receivePay always touches controls from the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new PayMessageListenerFactory.receivePayCallBack(receivePayCallBack), new object[] { receiveData, isQuery });
            }
            else
            {
                receivePay(receiveData, isQuery);
            }
        }
        //防止重复添加东西
        private object lockObj = new object();
        /// <summary>
        /// Becomes true on the first success, so any later pushed or polled result for the same
        /// payment returns early.
        /// </summary>
        private bool isFinish = false;

        //接收反馈信息处理
        private void receivePay(string receiveData, bool isQuery)
        {
            // Serializes the push path on the UI thread with the poll path on the worker or task
            // thread.
            lock (lockObj)
            {
                if (isFinish)
                    return;
                try
                {
                    Dictionary<string, object> jd = JsonConvert.DeserializeObject<Dictionary<string, object>>(receiveData);
                    JavaScriptInterop.Instance.writeLog((isQuery ? "查询" : "推送") + "支付结果,result:" + receiveData);
                    if (!object.Equals(null, jd) && jd.Count > 0)
                    {
                        int status = Convert.ToInt32(jd["Status"]);
                        // Status 1 means paid: it sets DialogResult OK, stops polling, hides the
                        // payment controls and shows panelOK before doing the bookkeeping.
                        if (status == 1)  //付款成功
                        {
                            DialogResult = System.Windows.Forms.DialogResult.OK;
                            isFinish = true;
                            labelMes.Visible = false;
                            this.canQuery = false;
                            txtNum.Visible = false;
                            btnPay.Visible = false;
                            pictureBox.Visible = false;
                            panelPay.Visible = false;
                            labelMes.Visible = false;
                            lableTitle.Visible = false;
                            labelMoney.Visible = false;
                            this.panelOK.Visible = true;

                            // Bookkeeping runs only when this check on OutTradeNo returns true;
                            // otherwise panelOK stays shown and the form stays open.
                            if (ShouYinManages.checkMobilePayForQuery(jd["OutTradeNo"].ToString()))  //检查交易是否添加过
                            {
                                Dictionary<string, object> curCWKM = QianTai.getCaiWuKeMu(jd["CwkmID"].ToString());
                                if (object.Equals(null, curCWKM))
                                {
                                    MessageBox.Show("未找到指定结算方式");
                                    return;
                                }
                                //财务科目（cwkmID）与payType可能存在不符合情况，具体以返回为准
                                if (!string.IsNullOrWhiteSpace(jd["BackPayType"].ToString()))
                                {
                                    if (!checkMobilePayType(curCWKM, Convert.ToInt32(jd["BackPayType"])))
                                    {
                                        curCWKM = Common.ToDictionary(QianTai.getSpecialCWKM(jd["BackPayType"].ToString() == "0" ? "支付宝" : "微支付"));   //获取特殊结算方式（支付宝微支付）
                                    }
                                }

                                // The form closes only when the entry is added and the returned
                                // OrderID equals this order's UID. On a mismatch the code logs the
                                // event and shows a message, but the window stays open.
                                if (ShouYinManages.addMobileCWKM(jd, curCWKM))
                                {
                                    JavaScriptInterop.Instance.writeLog("成功添加支付方式" + curCWKM["CWKMName"].ToString() + ",金额:" + jd["RequestMoney"].ToString() + ",实收:" + jd["ShiShouMoney"].ToString() + ",优惠:" + jd["YouMianMoney"].ToString());
                                    if (!orderInfo["UID"].ToString().Equals(jd["OrderID"].ToString()))
                                    {
                                        JavaScriptInterop.Instance.writeLog("订单orderID不一致：" + orderInfo["UID"].ToString() + "," + jd["OrderID"].ToString());
                                        JavaScriptInterop.Instance.showMsg("订单orderID不一致：" + orderInfo["UID"].ToString() + "," + jd["OrderID"].ToString());
                                    }
                                    else
                                    {
                                        // Stops the listener before closing.
                                        PayMessageListenerFactory.Stop();
                                        this.Close();
                                    }
                                }
                                else
                                {
                                    JavaScriptInterop.Instance.showMsg("添加结算方式失败");
                                    JavaScriptInterop.Instance.writeLog("添加结算方式" + curCWKM["CWKMName"].ToString() + "失败");
                                }
                            }
                        }
                        else if (status == 4)
                        {
                            // Status 4 carries content to encode; it is shown as a QR code in
                            // panelPay.
                            setQrcode(jd["OrderID"].ToString(), jd["Message"].ToString());
                        }
                        else if (status == 3)  //正在输入密码
                        {
                            // Status 3 shows the waiting text. Update forces the repaint now,
                            // while the lock is still held.
                            labelMes.Text = "等待输入密码。。。";
                            labelMes.Visible = true;
                            labelMes.Update();
                            this.Update();
                        }
                        else if (!(status == 3))
                        {
                            notifyError(jd["Status"].ToString() + " : " + jd["Message"].ToString());
                        }
                    }
                    else
                    {
                        notifyError(jd["Status"].ToString() + " : " + jd["Message"].ToString());
                    }

                }
                catch (Exception ex)
                {
                    JavaScriptInterop.Instance.showMsg("支付异常" + ex.Message);
                    JavaScriptInterop.Instance.writeLog("支付异常" + ex.Message);
                }
            }
        }
        //显示错误提示
        private void notifyError(string message)
        {
            // Clearing both flags lets beginPay start again and stops the polling chain. This path
            // also writes the order file before showing the message.
            this.isPayingForMobile = false;
            this.canQuery = false;

            JavaScriptInterop.Instance.writeKXJieSuanFile(orderInfo["UID"].ToString());

            MessageBox.Show(message, "提示", MessageBoxButtons.OK);
            // In mode 1 the panel shows a retry image and clicking it restarts payment; in mode 0
            // the input and button come back.
            if (payMethod == 1)  //声波支付
            {
                panelPay.BackgroundImage = AlsaTec.Properties.Resources.retry;
                IsRePay = true;
            }
            else
            {
                btnPay.Visible = true;
                txtNum.Visible = true;
                labelMes.Visible = false;
                this.Invalidate();
            }
        }

        //生成并显示支付二维码
        private void setQrcode(string orderID, string content)
        {
            // A QRCodeScale of 5 gives 5 pixels per module. The bitmap replaces panelPay's
            // background, and Zoom layout fits it into the 260×260 panel.
            QRCodeEncoder encoder = new QRCodeEncoder();
            encoder.QRCodeScale = 5;   //设置大小与二维码比例
            encoder.QRCodeVersion = 0;   //设置设置版本
            Bitmap bp = encoder.Encode(content, System.Text.Encoding.UTF8);  //生成二维码图片
            if (bp != null)
            {
                pictureBox.Visible = false;
                panelPay.BackgroundImage = bp;
                panelPay.Refresh();
                panelPay.Update();
            }
            // The file is written with the QR content even when no bitmap was produced.
            JavaScriptInterop.Instance.writeKXJieSuanFileWithQR(orderID, content);
        }
        /// <summary>
        /// 拦截支付方式与财务科目不一致的情况
        /// </summary>
        /// <param name="cwkm"></param>
        /// <param name="payType"></param>
        /// <returns></returns>
        private bool checkMobilePayType(Dictionary<string, object> cwkm, int payType)
        {
            // With no type ID the entry's own name is compared. Otherwise the type record's Name
            // is compared, and a missing type record counts as a mismatch.
            string payName = payType == 0 ? "支付宝" : "微支付";
            if (string.IsNullOrWhiteSpace(cwkm["CWKMTypeID"].ToString()))
            {
                return cwkm["CWKMName"].ToString() == payName;
            }
            else
            {
                Dictionary<string, object> cwkmType = QianTai.getCaiWuKeMuType(cwkm["CWKMTypeID"].ToString());
                if (!object.Equals(null, cwkmType) && cwkmType["Name"].ToString() == payName)
                    return true;
                return false;
            }
        }

        private void panelPay_Paint(object sender, PaintEventArgs e)
        {

        }

        /// <summary>
        /// Retry works only after notifyError set IsRePay in mode 1. Here beginPay runs on the UI
        /// thread, not a new thread, so its first query request also runs there. IsRePay is cleared
        /// only after beginPay returns.
        /// </summary>
        private void panelPay_Click(object sender, EventArgs e)
        {
            if (IsRePay)
            {
                beginPay();
                IsRePay = false;
            }
        }

        #endregion

        /// <summary>
        /// Each call returns at once when no payment is pending or polling was stopped. The timeout
        /// path returns before the try, so it schedules no further query.
        /// </summary>
        private void queryPayResult()
        {
            if (!isPayingForMobile || !canQuery)
                return;
            if (DateTime.Now.Subtract(beginTime).TotalSeconds >= 120)
            {
                notifyError("支付超时");
                return;
            }
            // Queries by store, order UID, payType and settlement entry; the request is a GET with
            // a 10-second timeout.
            string url = Settings.PayCenterUrl + "/AjaxHandler.ashx" + "?methodName=PayQuery&storeid=" + curUser["StoreID"].ToString() + "&orderid=" + orderInfo["UID"]?.ToString() + "&paytype=" + payType.ToString() + "&cwkmid=" + cwkmID;
            try
            {
                try
                {
                    System.Net.WebRequest request = System.Net.WebRequest.Create(url);
                    request.Method = "Get";
                    request.Timeout = 10 * 1000;
                    string result = null;
                    using (System.Net.HttpWebResponse response = (System.Net.HttpWebResponse)request.GetResponse())
                    {
                        using (System.IO.StreamReader sr = new System.IO.StreamReader(response.GetResponseStream(), Encoding.UTF8))
                        {
                            result = sr.ReadToEnd().ToString();
                        }
                    }
                    if (!string.IsNullOrWhiteSpace(result))
                    {
                        // Removes the parentheses around the response, for example "({...})"
                        // becomes "{...}", before parsing.
                        result = result.Replace("(", "").Replace(")", "");
                        Dictionary<string, object> jd = JsonConvert.DeserializeObject<Dictionary<string, object>>(result);
                        // Only a status of "1" is passed on from polling; other statuses are left
                        // to pushed results or the timeout.
                        if (!object.Equals(null, jd) && jd.Count > 0 && jd["Status"].ToString() == "1")
                        {
                            receivePay(result, true);
                        }
                    }
                }
                catch (Exception)
                {
                    JavaScriptInterop.Instance.showMsg("查询支付数据访问错误，请检查网络！");
                }
            }
            finally
            {
                // Reschedules whether the request succeeded or failed. Each cycle starts a new
                // task that sleeps 5 seconds and calls again, so queries run about every 5 seconds
                // plus request time until canQuery or isPayingForMobile is cleared, or 120 seconds
                // pass.
                if (canQuery)
                {
                    Task t = new Task(() =>
                    {
                        Thread.Sleep(5000);
                        queryPayResult();
                    });
                    t.Start();
                }
            }
        }

        private void FormMobilePay_FormClosed(object sender, FormClosedEventArgs e)
        {

        }

        /// <summary>
        /// Set only by notifyError in mode 1 and cleared by panelPay_Click.
        /// </summary>
        private bool IsRePay = false;
    }
}

/*
 * Shows a borderless dialog for one order's mobile payments in one of two modes set by the
 * constructor. Mode 1 fetches payment records from the pay-center service on a worker thread and
 * lets the cashier query a pending payment or book a paid one as a settlement line of the order.
 * Any other mode lists the order's settlement lines from ShouYinManages and offers refunds for
 * PayType 0 or PayType 1 kinds. Both modes keep their records in the shared data list in grid-row
 * order, so CellClick uses the clicked row index to pick a record. Every pay-center call is a GET
 * request with the session cookie and a 10-second timeout, and parentheses are stripped from the
 * reply before JSON parsing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using AlsaTec.ShouYin.customerControl;
using System.Drawing;
using Newtonsoft.Json;
using System.Net;
using System.IO;
using System.Threading;

namespace AlsaTec.ShouYin
{
    public partial class FormMobilePayList : Form
    {
        /// <summary>
        /// Load treats 1 as the query list and every other value as the refund list, but CellClick
        /// acts only for 1 or 2.
        /// </summary>
        private int modeType = 1;                                     //窗口模式（1:支付查询模式，2:支付退款模式）
        /// <summary>
        /// Set in Load before any request is made. Its StoreID goes into every pay-center URL, and
        /// its UID goes into log lines and the refund update.
        /// </summary>
        private Dictionary<string, object> curUser = null;            //当前登陆用户
        /// <summary>
        /// Used for the TList request, for the settlement lookups, and for loading the order when a
        /// settlement line is added.
        /// </summary>
        private string orderId = null;                                //订单唯一索引
        /// <summary>
        /// Replaced on each reload. Rows are added to the grid in list order, so data[e.RowIndex]
        /// is the record behind a clicked row.
        /// </summary>
        List<Dictionary<string,object>> data = null;                 //手机支付数据

        /// <summary>
        /// Only stores the arguments; nothing is fetched until the Load event.
        /// </summary>
        public FormMobilePayList(int modetype,string orderid)
        {
            InitializeComponent();
            modeType = modetype;
            orderId = orderid;
        }

        /// <summary>
        /// 关闭画面
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Setting Cancel lets a caller using ShowDialog tell closing with this button apart
            // from other results.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// 画面绘制
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormMobilePayList_Paint(object sender, PaintEventArgs e)
        {
            // Width of the grey frame. The inner fill is inset by this amount on every side.
            int widthLine = 5;

            //大边框
            Pen pen = new Pen(Color.FromArgb(136, 136, 136), 5);
            // The grey rectangle covers the whole form plus one pixel, so the frame reaches the
            // edges.
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(136, 136, 136), 0, 0, this.Width + 1, this.Height + 1, 8);
            // For the 779x400 form, the light fill starts at (5,5) and measures 769x390, which
            // leaves a 5-pixel grey frame.
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(244, 245, 249), widthLine, widthLine, this.Width - 2 * widthLine, this.Height - 2 * widthLine, 8);

            //标题下线条
            pen = new Pen(Color.FromArgb(200, 201, 202), 1);
            // The separator is drawn in this colour; it overrides the colour passed to the Pen
            // constructor.
            pen.Color = Color.FromArgb(218, 219, 219);
            // A line at y=60 under the title, running from x=6 to Width-6 so it stays inside the
            // frame.
            e.Graphics.DrawLine(pen, widthLine + 1, 60, this.Width - widthLine - 1, 60);
            pen.Dispose();
        }

        /// <summary>
        /// 画面加载
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FormMobilePayList_Load(object sender, EventArgs e)
        {
            // Clearing the columns and DataSource makes the columns added below the only ones. The
            // 40-pixel heights override the designer's 30.
            dataGrid.Columns.Clear();
            dataGrid.DataSource = null;
            dataGrid.ColumnHeadersHeight = 40;
            dataGrid.RowTemplate.Height = 40;

            //获取当前登陆的用户信息
            curUser = Common.getCurrentUser();

            // Query mode uses the pay-center fields PayType, TotalMoney, Status and AddTime, plus
            // an action link column.
            if (modeType == 1)
            {
                lableTitle.Text = "扫码支付列表";

                //增加列名及列内容
                dataGrid.Columns.Add("PayType", "平台");
                dataGrid.Columns.Add("TotalMoney", "金额");
                dataGrid.Columns.Add("Status", "状态");
                dataGrid.Columns.Add("AddTime", "时间");

                // This unnamed link column lands at index 4. CellClick reads its text to choose
                // between query and add.
                DataGridViewLinkColumn btnColumn = new DataGridViewLinkColumn()
                {
                    HeaderText = "操作",
                    LinkColor = Color.Black,       //link文字为黑色
                    VisitedLinkColor = Color.Black //访问后的link文字也保持黑色
                };
                dataGrid.Columns.Add(btnColumn);

                // The widths add up to 730, which fits the 740-pixel grid, so no horizontal scroll
                // bar is needed.
                dataGrid.Columns[0].Width = 100;
                dataGrid.Columns[1].Width = 150;
                dataGrid.Columns[2].Width = 150;
                dataGrid.Columns[3].Width = 250;
                dataGrid.Columns[4].Width = 80;

                //加载数据
                Thread thd = new Thread(new ThreadStart(listMobilePay));
                // listMobilePay runs off the UI thread so the request, which can take up to 10
                // seconds, doesn't freeze the dialog. It returns to the UI thread through Invoke
                // for grid updates.
                thd.Start();
            }
            else
            {
                lableTitle.Text = "手机支付退款";

                // The column names match the keys read from getMobilePayedManner records. The link
                // column added below is index 3, which CellClick checks in refund mode.
                dataGrid.Columns.Add("JieSuanOrder", "顺序");
                dataGrid.Columns.Add("CWKMName", "支付方式");
                dataGrid.Columns.Add("ShiShouMoney", "金额");

                DataGridViewLinkColumn btnColumn = new DataGridViewLinkColumn()
                {
                    HeaderText = "操作",
                    LinkColor = Color.Red,
                    VisitedLinkColor = Color.Red//访问后的link文字也保持Red
                };
                // Refund mode calls mobileRefund directly on the UI thread, with no worker thread.
                dataGrid.Columns.Add(btnColumn);

                // Widths 100+230+230+140 add up to 700.
                dataGrid.Columns[0].Width = 100;
                dataGrid.Columns[1].Width = 230;
                dataGrid.Columns[2].Width = 230;
                dataGrid.Columns[3].Width = 140;

                //退款模式无需查询
                mobileRefund();
            }
        }
        
        /// <summary>
        /// 手机支付退款
        /// </summary>
        private void mobileRefund()
        {
            // Each record must carry JieSuanOrder, CWKMName, ShiShouMoney and Memo2 for display.
            // The refund methods also read CWKMID, Memo3 and UID from the same record.
            data = ShouYinManages.getMobilePayedManner(orderId);

            // The count label and row clearing run even when the list is empty, so an empty result
            // shows 0 and an empty grid.
            lblcount.Text = "查询到" + data.Count.ToString() + "条支付记录";
            dataGrid.Rows.Clear();

            if (data.Count > 0)
            {
                foreach (var item in data)
                {
                    // The fourth cell gets the refund link text only when Memo2 is not "0";
                    // otherwise it is blank.
                    this.dataGrid.Rows.Add(new string[]{
                        item["JieSuanOrder"].ToString(),
                        item["CWKMName"].ToString(),
                        Common.parseFormattedFloatNum(Convert.ToDecimal(item["ShiShouMoney"])).ToString(),
                        item["Memo2"].ToString()!="0"?"退款":""
                    });
                }
            }
        }

        /// <summary>
        /// 获取手机支付方式列表
        /// </summary>
        private void listMobilePay()
        {
            String Url = "";

            //构造URL
            Url = Settings.PayCenterUrl + "/AjaxHandler.ashx?methodName=TList&StoreID=" + curUser["StoreID"].ToString() + "&OrderID=" + orderId;

            try
            {
                // A GET request that sends the stored session cookie and gives up after 10 000 ms.
                WebRequest request = WebRequest.Create(Url);
                request.Method = "Get";
                request.Headers.Add("cookie", Common.handleCookie(Settings.CurrentUserCookie));
                request.Timeout = 10000;//10秒访问超时

                String responseContent = null;
                // The whole body is read as UTF-8, and the response and reader are disposed before
                // parsing.
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader streamReader = new StreamReader(response.GetResponseStream(), System.Text.Encoding.UTF8))
                {
                    responseContent = streamReader.ReadToEnd().ToString();
                    
                }

                // A blank reply changes nothing: the grid and the count label keep their previous
                // contents.
                if (!String.IsNullOrWhiteSpace(responseContent))
                {
                    // Every "(" and ")" is removed, so a reply such as ([{...}]) parses as the
                    // plain JSON array [{...}]. Parentheses inside values are removed as well.
                    responseContent = responseContent.Replace("(", "").Replace(")", "");
                    // The grid and label must be touched on the UI thread. When mobilePayAdd calls
                    // this method from the UI thread, Invoke runs the delegate directly.
                    this.Invoke(new MethodInvoker(delegate
                    {
                        // A JSON reply of null deserializes to null, which takes the else branch
                        // and shows a count of 0.
                        data = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(responseContent);

                        if (!Object.Equals(null, data))
                        {
                            lblcount.Text = "查询到" + data.Count.ToString() + "条支付记录";
                            dataGrid.Rows.Clear();

                            foreach (var item in data)
                            {
                                // Removing "T" from AddTime joins the ISO date and time with no
                                // separator. The action text is computed per row by
                                // mobilePayActionFormatter, which does a settlement lookup for
                                // each paid row.
                                this.dataGrid.Rows.Add(new string[]{
                                    mobilePayTypeFormatter(Convert.ToInt32(item["PayType"])),
                                    Common.parseFormattedFloatNum(Convert.ToDecimal(item["TotalMoney"])).ToString(),
                                    mobilePayStatusFormatter(Convert.ToInt32(item["Status"])),
                                    item["AddTime"].ToString().Replace("T", ""),
                                    mobilePayActionFormatter(Convert.ToInt32(item["Status"]),item["OutTradeNo"].ToString())
                                });
                            }
                        }
                        else
                            lblcount.Text = "查询到0条支付记录";

                    }));
                }
            }
            catch (Exception ex)
            {
                // Any failure lands here with the same network message: timeout, HTTP error, JSON
                // error, or a missing key. When started from Load, this box is shown from the
                // worker thread.
                MessageBox.Show("数据访问错误，请检查网络！", "提示", MessageBoxButtons.OK);
            }
        }

        //状态（-1表示全部，0：表示未知，1：已支付，6:表示已退款）
        private string mobilePayStatusFormatter(int value)
        {
            // Maps 1 to paid and 6 to refunded. Every other value, including 0 and -1, maps to
            // unknown.
            string str = "未知";

            if (value == 0)
            {
                str = "未知";
            }
            else if (value == 1)
            {
                str = "支付成功";
            }
            else if (value == 6)
            {
                str = "已退";
            }
            else
            {
                str = "未知";
            }

            return str;
        }

        //0 支付宝，1微支付
        private string mobilePayTypeFormatter(int value)
        {
            // PayType 0 and 1 get their names; any other value is unknown.
            if (value == 0)
            {
                return "支付宝";
            }
            else if (value == 1)
            {
                return "微支付";
            }
            else
            {
                return "未知";
            }
        }

        /// <summary>
        /// 转换操作
        /// </summary>
        /// <param name="Status">状态（-1表示全部，0：表示未知，1：已支付，6:表示已退款）</param>
        /// <returns></returns>
        private string mobilePayActionFormatter(int Status, string OutTradeNo)
        {
            // A paid record gets the add link only if none of the order's settlement lines has
            // Memo3 equal to its OutTradeNo. mobilePayAdd makes the same check, so a booked
            // payment loses its link after a reload.
            if (Status == 1)
            {
                List<Dictionary<string, object>> jslist = ShouYinManages.getOrderJieSuans(orderId);
                bool bOk = false;
                foreach (var i in jslist)
                {
                    if (i["Memo3"].ToString() == OutTradeNo) bOk = true;
                }
                if (!bOk) return "添加结算方式";
                else return "";
            }
            else if (Status == 6)
            {
                // Refunded records get no action.
                return "";
            }
            else
            {
                //其它状态，无操作，只能查询
                //查询
                return "查询";
            }
        }

        /// <summary>
        /// 增加结算方式
        /// </summary>
        /// <param name="row">微信或者支付宝信息</param>
        private void mobilePayAdd(Dictionary<string, object> row)
        {
            // The duplicate check is repeated here because the row may come from a grid link, or
            // from the TQuery reply passed in by mobilePayQuery.
            List<Dictionary<string, object>> jslist = ShouYinManages.getOrderJieSuans(orderId);
            bool bOk = false;
            foreach (var i in jslist)
            {
                if (i["Memo3"].ToString() == row["OutTradeNo"].ToString()) bOk = true;
            }

            if (!bOk)
            {
                DataRow cwkmrow = null;
                // PayType 0 selects the settlement kind looked up by the first name; every other
                // PayType selects the second.
                if (Convert.ToInt32(row["PayType"]) == 0)
                    cwkmrow = QianTai.getSpecialCWKM("支付宝");
                else
                    cwkmrow = QianTai.getSpecialCWKM("微支付");

                //获取当前订单信息
                Dictionary<string, object> currentOrder = QianTai.getOrderInfo(orderId);

                //插入结算信息
                if (cwkmrow != null)
                {
                    // TotalMoney is passed as both the paid and the due amount, and OutTradeNo is
                    // passed last. The dialog closes only when addJieSuan returns true.
                    if (ShouYinManages.addJieSuan(currentOrder, cwkmrow["UID"].ToString(),
                                              cwkmrow["CWKMName"].ToString(),
                                              Common.parseFormattedFloatNum(Convert.ToDecimal(row["TotalMoney"])), //shishou
                                              Common.parseFormattedFloatNum(Convert.ToDecimal(row["TotalMoney"])), //yingshou
                                              "", "", "",
                                              row["OutTradeNo"].ToString()))
                        //关闭画面
                        Close();
                }
                else
                {
                    //添加结算方式失败，可能的问题：1,不存在支付宝结算方式；
                    MessageBox.Show("没有发现可供添加的结算方式", "提示", MessageBoxButtons.OK);
                    // This path returns without reloading the list.
                    return;
                }
            }
            else
                MessageBox.Show("已添加过此结算方式", "提示", MessageBoxButtons.OK);
            // The reload runs on the calling UI thread and blocks it during the request. It also
            // runs after Close when the add succeeded.
            listMobilePay();

        }

        /// <summary>
        /// 手机支付查询，检验状态是否变化
        /// </summary>
        /// <param name="row">支付信息</param>
        private void mobilePayQuery(Dictionary<string, object> row)
        {
            String Url = "";

            //构造URL
            Url = Settings.PayCenterUrl + "/AjaxHandler.ashx?methodName=TQuery&StoreID=" + curUser["StoreID"].ToString() + "&OutTradeNo=" + row["OutTradeNo"].ToString();

            try
            {
                WebRequest request = WebRequest.Create(Url);
                request.Method = "Get";
                request.Headers.Add("cookie", Common.handleCookie(Settings.CurrentUserCookie));
                request.Timeout = 10000;//10秒访问超时

                String responseContent = null;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader streamReader = new StreamReader(response.GetResponseStream(), System.Text.Encoding.UTF8))
                {
                    responseContent = streamReader.ReadToEnd().ToString();
                }

                if (!String.IsNullOrWhiteSpace(responseContent))
                {
                    responseContent = responseContent.Replace("(", "").Replace(")", "");
                    var result = JsonConvert.DeserializeObject<Dictionary<string, object>>(responseContent);
                    // On success, the reply dictionary itself is passed to mobilePayAdd, so it
                    // must carry PayType, TotalMoney and OutTradeNo.
                    if (!Object.Equals(null, result) && Convert.ToBoolean(result["Result"]))
                    {
                        mobilePayAdd(result);
                    }
                    else
                    {
                        // When Result is false, the service's Message is shown and nothing else
                        // changes.
                        MessageBox.Show(result["Message"].ToString(), "提示", MessageBoxButtons.OK);
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("数据访问错误，请检查网络！", "提示", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// 单击事件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void dataGrid_CellClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks have RowIndex -1 and would index data out of range.
            if (e.RowIndex < 0)
                return;

            if (modeType == 1 && e.ColumnIndex == 4)
            {
                // The cell text set by mobilePayActionFormatter decides the action; a blank cell
                // does nothing.
                if (dataGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == "查询")
                {
                    mobilePayQuery(data[e.RowIndex]);
                }
                else if (dataGrid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value == "添加结算方式")
                {
                    mobilePayAdd(data[e.RowIndex]);
                }
            }
            else if (modeType == 2 && e.ColumnIndex == 3)
            {
                // A row whose CWKMID matches neither payment kind does nothing when clicked. Each
                // refund asks for confirmation first.
                if (ShouYinManages.isSpecialPayManner(data[e.RowIndex]["CWKMID"].ToString(), "支付宝"))
                {
                    if (MessageBox.Show("确定要支付宝退款吗？", "提示", MessageBoxButtons.OKCancel) == DialogResult.OK)
                    {
                        zfbRefund(data[e.RowIndex]);
                    }
                }
                else if (ShouYinManages.isSpecialPayManner(data[e.RowIndex]["CWKMID"].ToString(), "微支付"))
                {
                    if (MessageBox.Show("确定要微支付退款吗？", "提示", MessageBoxButtons.OKCancel) == DialogResult.OK)
                    {
                        wxRefund(data[e.RowIndex]);
                    }
                }
            }
        }

        /// <summary>
        /// 支付宝退款
        /// </summary>
        /// <param name="row"></param>
        private void zfbRefund(Dictionary<string, object> row)
        {
            //检查是否有结算标记
            if (String.IsNullOrWhiteSpace(row["Memo3"].ToString()))
            {
                // Memo3 holds the trade number the refund request needs, so a blank value stops
                // the refund before any request.
                MessageBox.Show("结算标记异常，无法退款", "提示", MessageBoxButtons.OK);
                return;
            }

            //查询此标记是否在数据库中唯一
            List<Dictionary<string, object>> l = ShouYinManages.getEntityList("OrderJieSuan","CAST(Memo3 AS varchar(255)) = '" + row["Memo3"].ToString().Trim().Replace("'", "''") + "'","");
            // Quotes in Memo3 are doubled for the SQL literal. Zero or one matching settlement
            // line lets the refund go on; two or more stop it.
            if (l.Count > 1)
            {
                MessageBox.Show("存在重复的支付宝记录！", "提示", MessageBoxButtons.OK);
                return;
            }//根据结算标记，检查数据库中的是否存在

            // The trimmed tag is only used for the log line below.
            string zfbyhtag = row["Memo3"].ToString().Trim();    
            //记录日志
            JavaScriptInterop.Instance.writeLog("发起支付宝退款，结算标记:" + zfbyhtag + ",用户ID:" + curUser["UID"].ToString());

            //构造URL
            String Url = Settings.PayCenterUrl + "/AjaxHandler.ashx?methodName=TRefund&StoreID=" + curUser["StoreID"].ToString() + "&PayType=0&OutTradeNo=" + row["Memo3"].ToString().Trim();

            try
            {
                WebRequest request = WebRequest.Create(Url);
                request.Method = "Get";
                request.Headers.Add("cookie", Common.handleCookie(Settings.CurrentUserCookie));
                request.Timeout = 10000;//10秒访问超时

                String responseContent = null;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader streamReader = new StreamReader(response.GetResponseStream(), System.Text.Encoding.UTF8))
                {
                    responseContent = streamReader.ReadToEnd().ToString();
                }

                if (!String.IsNullOrWhiteSpace(responseContent))
                {
                    responseContent = responseContent.Replace("(", "").Replace(")", "");
                    var result = JsonConvert.DeserializeObject<Dictionary<string, object>>(responseContent);
                    // A reply counts as a refund only when Result is true and Status is 1 or 6;
                    // any other reply takes the failure branch.
                    if (Convert.ToBoolean(result["Result"]) && (Convert.ToInt32(result["Status"]) == 1 || Convert.ToInt32(result["Status"]) == 6))
                    {
                        //记录日志
                        JavaScriptInterop.Instance.writeLog("支付宝退款成功【" + row["Memo3"].ToString().Trim() + "】");

                        // After a confirmed refund, the settlement line is marked IsValid = 0 with
                        // the current time and user, so it is dropped from the refund list when
                        // mobileRefund reloads.
                        if (!DataManager.Instance.ExecuteNonQuery("UPDATE OrderJieSuan SET IsValid = 0,UpdateTime = '" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "',UpdateUser='" + curUser["UID"].ToString().Replace("'", "''") + "' WHERE UID = '" + row["UID"].ToString().Replace("'", "''") + "'"))
                        {
                            // If the local update fails, the method shows this message and returns
                            // without reloading the grid.
                            JavaScriptInterop.Instance.showMsg("删除支付操作失败！");
                            return;
                        }

                        //退款成功
                        mobileRefund();
                    }
                    else
                    {
                        // The service's Message is both shown and written to the log with the
                        // trade tag.
                        MessageBox.Show(result["Message"].ToString(), "提示", MessageBoxButtons.OK);
                        //记录日志
                        JavaScriptInterop.Instance.writeLog("支付宝退款失败【" + row["Memo3"].ToString().Trim() + "】，原因:" + result["Message"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // Unlike the list methods, this message adds the exception text.
                MessageBox.Show("数据访问错误，请检查网络！" + ex.Message, "提示", MessageBoxButtons.OK);
            }
        }

        /// <summary>
        /// 微支付退款
        /// </summary>
        /// <param name="row"></param>
        private void wxRefund(Dictionary<string, object> row)
        {
            //检查是否有结算标记
            if (String.IsNullOrWhiteSpace(row["Memo3"].ToString()))
            {
                // Same guard as zfbRefund: without a trade tag there is nothing to send as
                // OutTradeNo.
                MessageBox.Show("结算标记异常，无法退款", "提示", MessageBoxButtons.OK);
                return;
            }

            //查询此标记是否在数据库中唯一
            List<Dictionary<string, object>> l = ShouYinManages.getEntityList("OrderJieSuan", "CAST(Memo3 AS varchar(255)) = '" + row["Memo3"].ToString().Trim().Replace("'", "''") + "'", "");
            // Two or more settlement lines sharing this Memo3 stop the refund; zero or one let it
            // go on.
            if (l.Count > 1)
            {
                MessageBox.Show("存在重复的微支付记录！", "提示", MessageBoxButtons.OK);
                return;
            }//根据结算标记，检查数据库中的是否存在

            //记录日志
            JavaScriptInterop.Instance.writeLog("发起微支付退款，结算标记:" + row["Memo3"].ToString() + ",用户ID:" + curUser["UID"].ToString());

            //构造URL
            String Url = Settings.PayCenterUrl + "/AjaxHandler.ashx?methodName=TRefund&StoreID=" + curUser["StoreID"].ToString() + "&PayType=1&OutTradeNo=" + row["Memo3"].ToString().Trim();

            try
            {
                WebRequest request = WebRequest.Create(Url);
                request.Method = "Get";
                request.Headers.Add("cookie", Common.handleCookie(Settings.CurrentUserCookie));
                request.Timeout = 10000;//10秒访问超时

                String responseContent = null;
                using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
                using (StreamReader streamReader = new StreamReader(response.GetResponseStream(), System.Text.Encoding.UTF8))
                {
                    responseContent = streamReader.ReadToEnd().ToString();
                }

                if (!String.IsNullOrWhiteSpace(responseContent))
                {
                    responseContent = responseContent.Replace("(", "").Replace(")", "");
                    var result = JsonConvert.DeserializeObject<Dictionary<string, object>>(responseContent);
                    // Status 1 or 6 with Result true is treated as a successful refund, as in
                    // zfbRefund.
                    if (Convert.ToBoolean(result["Result"]) && (Convert.ToInt32(result["Status"]) == 1 || Convert.ToInt32(result["Status"]) == 6))
                    {
                        //记录日志
                        JavaScriptInterop.Instance.writeLog("微支付退款成功【" + row["Memo3"].ToString().Trim() + "】");

                        // Marks the settlement line invalid; on failure the grid is left as it
                        // was.
                        if (!DataManager.Instance.ExecuteNonQuery("UPDATE OrderJieSuan SET IsValid = 0,UpdateTime = '" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "',UpdateUser='" + curUser["UID"].ToString().Replace("'", "''") + "' WHERE UID = '" + row["UID"].ToString().Replace("'", "''") + "'"))
                        {
                            JavaScriptInterop.Instance.showMsg("删除支付操作失败！");
                            return;
                        }

                        //退款成功
                        mobileRefund();
                    }
                    else
                    {
                        // Shows and logs the service's reason when the refund is not confirmed.
                        MessageBox.Show(result["Message"].ToString(), "提示", MessageBoxButtons.OK);
                        //记录日志
                        JavaScriptInterop.Instance.writeLog("微支付退款失败【" + row["Memo3"].ToString().Trim() + "】，原因:" + result["Message"].ToString());
                    }
                }
            }
            catch (Exception ex)
            {
                // Network errors, timeouts, parse errors and missing reply keys all end here.
                MessageBox.Show("数据访问错误，请检查网络！" + ex.Message, "提示", MessageBoxButtons.OK);
            }
        }
    }
}

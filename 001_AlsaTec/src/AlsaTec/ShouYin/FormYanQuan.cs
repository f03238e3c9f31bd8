/*
 * Looks up a coupon by its number on the member service, shows its details and applies it to the
 * open order as a cash, dish or discount coupon. Keys from the on-screen keypad come in through
 * NumKeyBoardProgress and go through SetText and setTextKey into whichever box editType selects. A
 * coupon is loaded either by the search button, which runs confrimSouQuan on a worker thread and
 * hands the result to setYanQuanInterface on the UI thread, or by btnMore_Click, which builds the
 * same data from a member's coupon list. btnOK_Click then checks that yanQuanData against
 * orderInfo and the local tables, posts it to the service and records the settlement or discount.
 */
using AlsaTec.ShouYin.customerControl;
using AlsaTec.ShouYin.userControl;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;

namespace AlsaTec.ShouYin
{
    public partial class FormYanQuan : Form
    {
        #region 字段
        /// <summary>
        /// Shared by both text boxes: while true, the next keypad key replaces the whole box
        /// instead of being inserted at the caret. Load sets it back to true.
        /// </summary>
        bool IsFirst = true;  //是否是初始化的文本值,在初始化文本框的时候会用
        /// <summary>
        /// SetText reads this. 0 routes keys to txtNum and 1 to txtQuanHao; any other value makes
        /// SetText ignore the key.
        /// </summary>
        private int editType = 0;//文本编辑类型， 0 为数量，1 为名称
        /// <summary>
        /// Null until a coupon is loaded. btnOK_Click returns at once while it is null. Keys read
        /// later include type, value, quanHao, minHis, couponcount, canDiyongNum and
        /// canDiyongMoney.
        /// </summary>
        Dictionary<string, object> yanQuanData = null;//要操作的券数据
        /// <summary>
        /// The order passed by the caller. Its keys UID, OrderShiJiMoney, OrderCode, IsMember and
        /// BAK2 are read with the indexer, so a missing key throws KeyNotFoundException.
        /// </summary>
        Dictionary<string, object> orderInfo;//账单对象
        #endregion
        #region 初始化数据

        /// <summary>
        /// 构造函数
        /// </summary>
        public FormYanQuan(Dictionary<string, object> order)
        {
            InitializeComponent();
            // Only the reference is stored. btnOK_Click and the service calls read this same
            // dictionary later.
            orderInfo = order;
        }

        #endregion
        #region 页面操作逻辑

        /// <summary>
        /// 键盘点击回调，初始化的时候点击了键盘，清空文本框数据
        /// </summary>
        /// <param name="keyword">点击的键名</param>
        private void SetText(string keyword)
        {
            // Values other than 0 and 1 fall through both branches, so the key is dropped.
            if (editType == 0)//编辑数量
                setTextKey(txtNum, keyword);
            else if (editType == 1)//编辑会员名称
                setTextKey(txtQuanHao, keyword);
        }


        /// <summary>
        ///文本框设置文本值,只是为了适应键盘的需求
        /// </summary>
        /// <param name="keyword"></param>
        private void setTextKey(TextBox text, string keyword)
        {
            // The first key after Load replaces any preset text. A first "←" clears the box
            // instead of deleting one character.
            if (IsFirst)//第一次进来，则应该是重新赋值，然后再拼接
            {
                text.Text = keyword == "←" ? "" : keyword;
                text.SelectionStart = text.Text.Length;

                IsFirst = false;
            }
            else
            {
                // Caret position taken before any edit. Later steps use it to put the caret back
                // after Remove or Insert rebuild Text.
                int index = text.SelectionStart;
                if (keyword == "←")
                {
                    // An empty box also passes this test, because SelectionLength 0 equals Length
                    // 0. Backspace there just leaves it empty.
                    if (text.SelectionLength == text.Text.Length)//全选文本
                    {
                        text.Text = "";
                        text.SelectionStart = 0;
                    }
                    else
                    {
                        // With the caret at 0 there is nothing to the left, so backspace does
                        // nothing. Example: "123" with the caret at 2 becomes "13" with the caret
                        // at 1.
                        if (index > 0)
                        {
                            text.Text = text.Text.Remove(index - 1, 1);
                            text.SelectionStart = index - 1;
                        }
                    }
                }
                else
                {
                    // When everything is selected, a typed key replaces the whole text. With an
                    // empty box this is the path every first key takes.
                    if (text.SelectionLength == text.Text.Length)//全选文本
                    {
                        text.Text = keyword;
                        text.SelectionStart = text.Text.Length;
                    }
                    else
                    {
                        // Inserts at the caret and moves the caret one place right. Example: "12"
                        // with the caret at 1 plus "5" gives "152" with the caret at 2.
                        text.Text = text.Text.Insert(index, keyword);
                        text.SelectionStart = index + 1;
                    }
                }
            }
            // Puts focus back in the edited box, which the keypad click may have taken away.
            text.Select();
            text.Focus();
        }
        /// <summary>
        /// 关闭
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnClose_Click(object sender, EventArgs e)
        {
            // Setting Cancel lets a caller of ShowDialog tell a close from this button apart from
            // the paths that just call Close.
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        private static string sqlText(object value)
        {
            // Doubles each single quote so the value can sit inside a '...' SQL literal: a'b
            // becomes a''b. Convert.ToString of null gives an empty string, so null gives ''.
            return Convert.ToString(value).Replace("'", "''");
        }

        /// <summary>
        /// 确认验券
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnOK_Click(object sender, EventArgs e)
        {
            // Nothing to confirm until a search or a list pick has filled yanQuanData.
            if (yanQuanData == null)
                return;
            txtQuanHao.Select();
            txtQuanHao.Focus();

            // Any exception below, such as a parse error, a missing dictionary key or a bad JSON
            // reply, is caught at the end and shown as a message.
            try
            {
                Dictionary<string, object> canbieData = null;
                // Stays 1 unless a branch reads the count from txtNum. It is the valNum sent to
                // the service.
                int useCount = 1;
                // Amount still owed: the order's actual amount minus what has already been
                // collected. Example: 100 − 60 gives 40. The cash and dish branches stop when it
                // is below 0.0001, meaning the bill is paid.
                decimal YingShouMoney7 = Common.parseFormattedFloatNum(Convert.ToDecimal(orderInfo["OrderShiJiMoney"]) - ShouYinManages.GetOrderYiShouMoney(orderInfo["UID"].ToString()));

                ResponsedResult result = null;
                // Type codes: "1" cash coupon, "2" dish coupon, "3" discount coupon. Any other
                // value returns silently at default.
                switch (yanQuanData["type"].ToString())
                {
                    case "1"://添加的现金券
                        #region 添加的现金券
                        if (string.IsNullOrWhiteSpace(txtNum.Text))
                        {
                            MessageBox.Show("请输入要使用的现金券数量", "提示", MessageBoxButtons.OK);
                            return;
                        }
                        if (!int.TryParse(txtNum.Text, out useCount))
                        {
                            MessageBox.Show("请输入正确的现金券数量", "提示", MessageBoxButtons.OK);
                            return;
                        }
                        // The limit applies only when the coupon supplies a non-blank
                        // canDiyongNum. Example: canDiyongNum 2 and an entry of 3 is refused.
                        if (yanQuanData.ContainsKey("canDiyongNum") && !string.IsNullOrWhiteSpace(yanQuanData["canDiyongNum"].ToString()) && useCount > Convert.ToDecimal(yanQuanData["canDiyongNum"]))
                        {
                            MessageBox.Show("您最多可使用" + yanQuanData["canDiyongNum"].ToString() + "张", "提示", MessageBoxButtons.OK);
                            return;
                        }
                        decimal minHis = Common.parseFormattedFloatNum(Convert.ToDecimal(yanQuanData["minHis"]));
                        // The minimum spend is multiplied by the count and compared with the full
                        // order amount, not with the amount still owed. Example: minHis 50 and 2
                        // coupons need an order of at least 100.
                        if (minHis > 0 && Convert.ToDecimal(orderInfo["OrderShiJiMoney"]) < minHis * useCount)
                        {
                            MessageBox.Show("消费金额不足" + (minHis * useCount) + "元。");
                            return;
                        }

                        // Coupon payments are booked under the settlement method named 优惠券, so it
                        // must exist locally before anything is sent.
                        canbieData = ShouYinManages.getCaiWuKeMuByName("优惠券");
                        if (canbieData == null)
                        {
                            MessageBox.Show("请先维护结算方式【优惠券】", "提示", MessageBoxButtons.OK);
                            return;
                        }

                        // A non-empty string from checkJsfsForZheKou means this settlement method
                        // cannot be added to the order, and the text is shown as the reason.
                        string jiZhangErrorInfo1 = ShouYinManages.checkJsfsForZheKou(orderInfo["UID"].ToString(), canbieData["UID"].ToString());
                        if (!string.IsNullOrWhiteSpace(jiZhangErrorInfo1))
                        {
                            MessageBox.Show(jiZhangErrorInfo1 + ",无法再添加结算方式【" + canbieData["CWKMName"].ToString() + "】", "提示", MessageBoxButtons.OK);
                            return;
                        }
                        if (YingShouMoney7 < 0.0001m)
                        {
                            MessageBox.Show("已付清账单！", "提示", MessageBoxButtons.OK);
                            return;
                        }

                        // Cash coupons are posted here with the order data as the body. The
                        // service returns Num and DiyongMoney, and those values, not the entered
                        // count, are what gets recorded.
                        string cashUrl = Settings.MemberUrl + "/AjaxHandler.ashx?methodName=qiantaiCoupon&couponNo=" + spQuanHao.Text.Trim() + "&orderUID=" + orderInfo["UID"].ToString() + "&valNum=" + useCount;
                        result = Common.PostHttp(cashUrl, ShouYinManages.getPostOrderData(orderInfo), true);
                        if (!result.result)
                        {
                            MessageBox.Show(result.errorInfo, "", MessageBoxButtons.OK);
                            return;
                        }
                        Dictionary<string, object> cashResult = JsonConvert.DeserializeObject<Dictionary<string, object>>(result.value.ToString());
                        if (Convert.ToInt32(cashResult["ResultCode"]) != 0)
                        {
                            MessageBox.Show(cashResult["Message"].ToString(), "", MessageBoxButtons.OK);
                            return;
                        }
                        Dictionary<string, object> jsondata = JsonConvert.DeserializeObject<Dictionary<string, object>>(cashResult["Data"].ToString());

                        JavaScriptInterop.Instance.writeOpLog("订单【" + orderInfo["OrderCode"].ToString() + "】验券成功，现金券号【" + spQuanHao.Text.Trim() + "】,数量【" + Convert.ToInt32(jsondata["Num"]).ToString() + "张】");

                        if (canbieData != null)
                        {
                            // The used count and amount are written back into yanQuanData. The
                            // whole dictionary is then stored, JSON-serialized and Base64-encoded,
                            // with the settlement line.
                            yanQuanData["usecount"] = Convert.ToInt32(jsondata["Num"]);
                            yanQuanData["value"] = Common.parseFormattedFloatNum(Convert.ToDecimal(jsondata["DiyongMoney"]));
                            // The dialog closes only when addJieSuan reports success. Otherwise it
                            // stays open.
                            if (ShouYinManages.addJieSuan(orderInfo, canbieData["UID"].ToString(), canbieData["CWKMName"].ToString(), Common.parseFormattedFloatNum(Convert.ToDecimal(jsondata["DiyongMoney"])), Common.parseFormattedFloatNum(Convert.ToDecimal(jsondata["DiyongMoney"])), "现金券", yanQuanData["usecount"].ToString(), "", Common.encodeBase64(JsonConvert.SerializeObject(yanQuanData))))
                                this.Close();
                        }
                        #endregion
                        // Cash coupons finish here, so they never reach the shared post below and
                        // the service is called once for them.
                        return;
                    case "2":
                        #region 添加的菜品券
                        // The coupon value is matched against a dish's local UID or its ZongBuUID.
                        // Only the first match is used.
                        List<Dictionary<string, object>> dishDatas = ShouYinManages.getEntityList("BaseDish", "UID='" + sqlText(yanQuanData["value"]) + "' OR ZongBuUID = '" + sqlText(yanQuanData["value"]) + "'");
                        if (object.Equals(null, dishDatas) || dishDatas.Count <= 0)
                        {
                            MessageBox.Show("未找到指定菜品", "提示", MessageBoxButtons.OK);
                            return;
                        }

                        canbieData = ShouYinManages.getCaiWuKeMuByName("优惠券");
                        if (canbieData == null)
                        {
                            MessageBox.Show("请先维护结算方式【优惠券】", "提示", MessageBoxButtons.OK);
                            return;
                        }

                        string jiZhangErrorInfo2 = ShouYinManages.checkJsfsForZheKou(orderInfo["UID"].ToString(), canbieData["UID"].ToString());
                        if (!string.IsNullOrWhiteSpace(jiZhangErrorInfo2))
                        {
                            MessageBox.Show(jiZhangErrorInfo2 + ",无法再添加结算方式【" + canbieData["CWKMName"].ToString() + "】");
                            return;
                        }
                        if (YingShouMoney7 < 0.0001m)
                        {
                            MessageBox.Show("已付清账单！", "提示", MessageBoxButtons.OK);
                            return;
                        }
                        yanQuanData["value"] = dishDatas[0]["UID"].ToString();
                        // Counts only order lines for this dish whose Memo7 and ParentID are
                        // empty, so lines that carry a Memo7 value or a ParentID are not counted.
                        List<Dictionary<string, object>> matches = ShouYinManages.getEntityList("OrderZhuoTaiDish", "DishID='" + sqlText(dishDatas[0]["UID"]) + "' AND OrderID = '" + sqlText(orderInfo["UID"]) + "' AND IFNULL(Memo7,'') = '' AND IFNULL(ParentID,'') = ''", "AddTime");
                        decimal dishCount = 0;
                        for (int i = 0; i < matches.Count; i++)
                        {
                            dishCount += Convert.ToDecimal(matches[i]["DishNum"]);
                        }
                        dishCount = Common.parseFormattedFloatNum(dishCount);
                        // int.Parse throws on a blank or non-integer entry, and the catch below
                        // reports it.
                        useCount = int.Parse(txtNum.Text);
                        if (!(matches.Count > 0))
                        {
                            MessageBox.Show("您没有可以用作优惠的菜品【" + dishDatas[0]["DishName"].ToString() + "】");
                            return;
                        }
                        // Example: lines of 1 and 2 give dishCount 3, so a count of 4 is refused
                        // and 3 is accepted.
                        if (dishCount < useCount)
                        {
                            MessageBox.Show("您所使用的券数量已大于菜品【" + dishDatas[0]["DishName"].ToString() + "】现有数量");
                            return;
                        }
                        #endregion 添加的菜品券
                        break;
                    case "3":
                        #region 添加的折扣券
                        string jiZhangErrorInfo = ""; //为空，则通过检查
                        #region 检查折扣
                        // If the order already has a discount and the cashier confirms, the
                        // coupon's own discount is not checked here. It is only looked up again
                        // after the service accepts the coupon.
                        Dictionary<string, object> zheKouZheBeiData = ShouYinManages.GetOrderZheKou(orderInfo["UID"].ToString());//当前订单折扣
                        if (!object.Equals(null, zheKouZheBeiData))
                        {
                            if (MessageBox.Show("该订单已有折扣【" + zheKouZheBeiData["ZKName"].ToString() + "】，还要继续使用折扣券吗？", "提示", MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.Cancel)
                                return;
                        }
                        else
                        {
                            // The discount must exist in the local cache, be enabled and be
                            // allowed for the current meal period before the coupon is sent.
                            Dictionary<string, object> dataItem = ShouYinManages.GetZheKou(yanQuanData["value"].ToString());//当前要应用的折扣
                            if (object.Equals(null, dataItem))
                            {
                                MessageBox.Show("该券关联折扣不存在,请查看是否未更新缓存！", "提示", MessageBoxButtons.OK);
                                return;
                            }
                            Dictionary<string, object> canCi = QianTai.getCurrentCanBie();//当前餐别,餐别为空则直接设置
                            if (Convert.ToInt32(dataItem["IsEnable"]) == 0)
                            {
                                MessageBox.Show("【" + dataItem["TempName"].ToString() + "】已禁用", "提示", MessageBoxButtons.OK);
                                return;
                            }
                            else if (!object.Equals(null, canCi) && !dataItem["CanBieID"].ToString().Split(',').Contains(canCi["UID"].ToString()))
                            {
                                MessageBox.Show("【" + dataItem["TempName"].ToString() + "】当前餐别不可用", "提示", MessageBoxButtons.OK);
                                return;
                            }
                            else
                            {
                                jiZhangErrorInfo = ShouYinManages.checkJsfsForZheKou(orderInfo["UID"].ToString(), dataItem["UID"].ToString());
                                if (!string.IsNullOrWhiteSpace(jiZhangErrorInfo))
                                {
                                    MessageBox.Show(jiZhangErrorInfo + ",无法再应用折扣【" + dataItem["TempName"].ToString() + "】", "提示", MessageBoxButtons.OK);
                                    return;
                                }
                            }
                        }
                        #endregion 检查折扣
                        #endregion
                        break;
                    default:
                        return;
                }
                // Only dish and discount coupons get here. The count is stored before posting so
                // the later book-keeping calls see it.
                yanQuanData["usecount"] = useCount;

                string url = Settings.MemberUrl + "/AjaxHandler.ashx?methodName=qiantaiCoupon&couponNo=" + spQuanHao.Text.Trim() + "&orderUID=" + orderInfo["UID"].ToString() + "&valNum=" + useCount;
                // For member orders with a non-empty BAK2, the member UID is added to the request.
                // This post has an empty body, unlike the cash-coupon post.
                if (Convert.ToBoolean(orderInfo["IsMember"]) && !string.IsNullOrWhiteSpace(orderInfo["BAK2"].ToString()))
                    url = url + "&memberUID=" + orderInfo["BAK2"].ToString().Trim();
                result = Common.PostHttp(url, "", true);
                if (!result.result)
                {
                    MessageBox.Show(result.errorInfo, "提示", MessageBoxButtons.OK);
                    return;
                }
                Dictionary<string, object> resultobj = JsonConvert.DeserializeObject<Dictionary<string, object>>(result.value.ToString());
                // The service signals success with ResultCode 0. Anything else is shown, and focus
                // goes back to the coupon number box.
                if (Convert.ToInt32(resultobj["ResultCode"]) != 0)
                {
                    MessageBox.Show(resultobj["Message"].ToString(), "提示", MessageBoxButtons.OK);
                    txtQuanHao.Select();
                    txtQuanHao.Focus();
                    return;
                }
                else
                {
                    switch (yanQuanData["type"].ToString())
                    {
                        case "2"://菜品券
                            if (canbieData != null)
                            {
                                // Dish coupons are booked through zengSongCaiPinQuan under the 优惠券
                                // method, and the form closes only when that returns true.
                                if (ShouYinManages.zengSongCaiPinQuan(orderInfo, yanQuanData, canbieData))
                                    this.Close();
                            }
                            break;
                        case "3":
                            //添加折扣
                            Dictionary<string, object> zheKouZheBeiData = ShouYinManages.GetZheKou(yanQuanData["value"].ToString());
                            if (zheKouZheBeiData != null)
                                ShouYinManages.applyZheKouNow(zheKouZheBeiData, orderInfo, "", 3, yanQuanData["quanHao"].ToString());
                            break;
                    }
                }
            }
            catch (Exception exc)
            {
                // Errors are only reported. Any step that already succeeded, such as the service
                // accepting the coupon, is not undone.
                MessageBox.Show(exc.Message, "错误", MessageBoxButtons.OK);
            }
        }

        private void initMemberInfo()
        {
            // Clears the loaded coupon and every result label and hides the quantity panel. After
            // this, btnOK_Click does nothing until a new coupon is loaded.
            yanQuanData = null;
            txtNum.Text = "";
            spQuanHao.Text = "";
            spQuanType.Text = "";
            spQuanParaValue.Text = "";
            spValidStart.Text = "";
            spValidEnd.Text = "";
            spMinConsume.Text = "";
            panelYanQuan.Visible = false;


            txtQuanHao.Text = "";
            txtQuanHao.Select();
            txtQuanHao.Focus();
        }

        private void searchMember()
        {

        }


        /// <summary>
        /// 绘制窗口事件
        /// </summary>
        private void FormYanQuan_Paint(object sender, PaintEventArgs e)
        {
            int margin = 5; //边宽
            //绘制灰色边框
            Pen pen = new Pen(Color.FromArgb(136, 136, 136), 5f);
            // TransparencyKey is the form's own background grey, so only these rounded shapes
            // show. The outer grey one is 1 px larger than the form, and the inner light one is
            // inset 5 px: a 728-wide form gets a 718-wide panel with radius 8.
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(136, 136, 136), 0, 0, this.Width + 1, this.Height + 1, 8);
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(244, 245, 249), margin, margin, this.Width - 2 * margin, this.Height - 2 * margin, 8);

            //绘制券号
            pen = new Pen(Color.FromArgb(200, 201, 202), 1f);
            // Draws a filled, outlined box 5 px larger on each side than the borderless coupon
            // number text box, so the box looks padded.
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(232, 234, 239), txtQuanHao.Left - margin, txtQuanHao.Top - margin, txtQuanHao.Width + 2 * margin, txtQuanHao.Height + 2 * margin, 4);
            DrawCommon.DrawRectangleLine(e.Graphics, pen, txtQuanHao.Left - margin, txtQuanHao.Top - margin, txtQuanHao.Width + 2 * margin, txtQuanHao.Height + 2 * margin, 4);

            //主线
            pen.Color = Color.FromArgb(218, 219, 219);
            // Separator under the title at y = 60, running 1 px inside the inner panel edges.
            e.Graphics.DrawLine(pen, margin + 1, 60, this.Width - margin - 1, 60);
            //键盘边线
            e.Graphics.DrawLine(pen,
                editNumControl1.Left - 30, editNumControl1.Top + editNumControl1.Height / 5,
                editNumControl1.Left - 30, editNumControl1.Top + editNumControl1.Height * 4 / 5);

            pen.Dispose();
        }

        /// <summary>
        /// window加载完以后初始化数据
        /// </summary>
        private void FormEditNum_Load(object sender, EventArgs e)
        {
            // The member coupon list button is shown only for member orders, because btnMore_Click
            // sends BAK2 as the member id.
            if (Convert.ToBoolean(orderInfo["IsMember"]))
            {
                btnMore.Visible = true;
            }
            else
                btnMore.Visible = false;
            // Keypad presses only reach the text boxes after this subscription is made.
            this.editNumControl1.onGetNumKeyBoardProgress += new EditNumControl.GetNumKeyBoardProgress(NumKeyBoardProgress);
            txtQuanHao.SelectionStart = txtQuanHao.Text.Length;
            txtQuanHao.Focus();
            this.IsFirst = true;
        }

        private void NumKeyBoardProgress(string keyword)
        {
            // The keypad event may be raised off the UI thread, so it is re-invoked on the form's
            // thread before any control is touched.
            if (this.InvokeRequired)
                this.Invoke(new EditNumControl.GetNumKeyBoardProgress(NumKeyBoardProgress), new object[] { keyword });
            else
            {
                // Blank keys are ignored and never reach SetText.
                if (!string.IsNullOrWhiteSpace(keyword))
                    SetText(keyword);
            }
        }


        private void btnCancelZheKou_Click(object sender, EventArgs e)
        {

        }

        private void txtMoney_MouseClick(object sender, MouseEventArgs e)
        {
            // Hooked to both mouse events of txtQuanHao and to MouseDown of txtNum. It sends
            // keypad input to txtQuanHao.
            this.editType = 1;
        }

        private void txtCardNo_MouseClick(object sender, MouseEventArgs e)
        {
            // Hooked to MouseClick of txtNum. Value 2 matches neither branch of SetText.
            this.editType = 2;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void keySearch_Click(object sender, EventArgs e)
        {
            souQuan();
        }

        private void souQuan()
        {
            // A blank coupon number is refused before any thread is started.
            if (string.IsNullOrWhiteSpace(txtQuanHao.Text))
            {
                MessageBox.Show("请输入券号", "提示", MessageBoxButtons.OK);
            }
            else
            {
                // The search button stays disabled until confrimSouQuan's finally block enables it
                // again, so only one lookup runs at a time.
                btnSearch.Enabled = false;
                Thread thread = new Thread(confrimSouQuan);
                thread.Start();
            }
        }

        private void confrimSouQuan()
        {
            try
            {
                // Runs on the worker thread started by souQuan. It asks the service for the
                // coupon's data and sends the order data as the body.
                string url = Settings.MemberUrl + "/AjaxHandler.ashx?methodName=couponUsedInterface&couponNo=" + txtQuanHao.Text.Trim();

                ResponsedResult result = Common.PostHttp(url, ShouYinManages.getPostOrderData(orderInfo), true);
                if (result.result)
                {
                    Dictionary<string, object> resultobj = JsonConvert.DeserializeObject<Dictionary<string, object>>(result.value.ToString());
                    if (Convert.ToInt32(resultobj["ResultCode"]) != 0)
                    {
                        MessageBox.Show(resultobj["Message"].ToString(), "提示", MessageBoxButtons.OK);
                        this.txtNum.Select();
                        this.txtNum.Focus();
                        return;
                    }
                    else
                    {
                        // On success, the service's Data object becomes the shared yanQuanData
                        // that btnOK_Click later reads.
                        yanQuanData = JsonConvert.DeserializeObject<Dictionary<string, object>>(resultobj["Data"].ToString());
                        if (object.Equals(null, yanQuanData))
                        {
                            MessageBox.Show("验券不成功", "提示", MessageBoxButtons.OK);
                            this.txtQuanHao.Select();
                            this.txtQuanHao.Focus();
                            return;
                        }
                        else
                        {
                            // Keeps the searched number under quanHao. setYanQuanInterface and the
                            // discount book-keeping read it from there.
                            yanQuanData["quanHao"] = txtQuanHao.Text.Trim();
                            // Invoke runs the screen update on the UI thread and waits for it to
                            // finish.
                            this.Invoke(new MethodInvoker(() =>
                            {
                                setYanQuanInterface(yanQuanData);
                            }));
                        }
                    }
                }
                else
                    MessageBox.Show(result.errorInfo, "提示", MessageBoxButtons.OK);
            }
            finally
            {
                // Also runs after the early returns above. The handle check avoids BeginInvoke on
                // a form closed during the lookup.
                if (this.IsHandleCreated && !this.IsDisposed)
                    this.BeginInvoke(new MethodInvoker(() => { btnSearch.Enabled = true; }));
            }
        }

        /// <summary>
        /// 客户端验券结果界面设置
        /// </summary>
        /// <param name="yanQuanData"></param>
        private void setYanQuanInterface(Dictionary<string, object> yanQuanData)
        {
            // The parameter hides the field of the same name. Both callers pass the field itself.
            if (object.Equals(null, yanQuanData))
                return;
            // Shows the quantity entry and confirm button. Discount coupons hide the panel again
            // below, since their count stays 1.
            panelYanQuan.Visible = true;
            txtQuanHao.Select();
            txtQuanHao.Focus();
            if (yanQuanData.ContainsKey("couponcount") && !string.IsNullOrWhiteSpace(yanQuanData["couponcount"].ToString()))
                spUseQuanNum.Text = yanQuanData["couponcount"].ToString();
            switch (yanQuanData["type"].ToString())
            {
                case "1":
                    spQuanType.Text = "现金券";
                    spQuanParaValue.Text = yanQuanData["value"].ToString();
                    // Cash coupons prefill the count with the most coupons the service says can be
                    // used, and the label shows how much that many cover.
                    txtNum.Text = yanQuanData["canDiyongNum"].ToString();//抵用的张数
                    spUseQuanNum.Text = yanQuanData["canDiyongNum"].ToString() + "张可抵" + Common.parseFormattedFloatNum(Convert.ToDecimal(yanQuanData["canDiyongMoney"])) + "元";
                    break;
                case "2":
                    spQuanType.Text = "菜品券";
                    spQuanPara.Text = "菜品：";
                    List<Dictionary<string, object>> dishDatas = ShouYinManages.getEntityList("BaseDish", "UID='" + sqlText(yanQuanData["value"]) + "' OR ZongBuUID = '" + sqlText(yanQuanData["value"]) + "'");
                    if (!object.Equals(null, dishDatas) && dishDatas.Count > 0)
                    {
                        spQuanParaValue.Text = dishDatas[0]["DishName"].ToString();
                        // Unlike btnOK_Click, this sums every order line for the dish, including
                        // lines with Memo7 or ParentID set.
                        string sql = "SELECT IFNULL(SUM(DishNum),0) as sum FROM OrderZhuoTaiDish WHERE DishID = '" + sqlText(dishDatas[0]["UID"]) + "' AND OrderID = '" + sqlText(orderInfo["UID"]) + "'";
                        object obj = DataManager.Instance.executeScalar(sql);
                        decimal dishCount = 0;
                        if (!object.Equals(null, obj))
                            dishCount = Common.parseFormattedFloatNum(Convert.ToDecimal(obj));
                        if (yanQuanData.ContainsKey("couponcount") && !string.IsNullOrWhiteSpace(yanQuanData["couponcount"].ToString()))
                        {
                            // Prefills the smaller of the coupon count and the dish count.
                            // Example: 3 dishes and 2 coupons give "2". "#0.00" then drops ".00",
                            // so 2.50 shows as "2.50" while 2.00 shows as "2".
                            if (dishCount > Convert.ToDecimal(yanQuanData["couponcount"]))
                                txtNum.Text = Common.parseFormattedFloatNum(Convert.ToDecimal(yanQuanData["couponcount"])).ToString("#0.00").Replace(".00", "");
                            else
                                txtNum.Text = dishCount.ToString("#0.00").Replace(".00", "");
                        }
                        else
                            txtNum.Text = "0";
                    }
                    break;
                case "3":
                    spQuanType.Text = "类型：折扣券";
                    spQuanPara.Text = "折扣：";
                    Dictionary<string, object> data = ShouYinManages.GetZheKou(yanQuanData["value"].ToString());
                    if (!object.Equals(null, data))
                    {
                        spQuanParaValue.Text = data["TempName"].ToString();
                        // Hiding the panel also hides the confirm button, which sits inside it.
                        panelYanQuan.Visible = false;
                    }
                    break;
            }

            spQuanHao.Text = yanQuanData["quanHao"].ToString();
            // Server times arrive in ISO form, so the "T" separator is replaced by a space for
            // display.
            spValidStart.Text = yanQuanData["startTime"].ToString().Replace("T", " ");
            spValidEnd.Text = yanQuanData["endTime"].ToString().Replace("T", " ");
            spMinConsume.Text = yanQuanData["minHis"].ToString();
            // Discount coupons skip the minimum-spend check. A zero minimum shows as "--".
            if (!string.IsNullOrWhiteSpace(yanQuanData["minHis"].ToString()) && Convert.ToInt32(yanQuanData["type"]) != 3)
            {
                decimal minHis = Common.parseFormattedFloatNum(Convert.ToDecimal(yanQuanData["minHis"]));
                if (minHis > 0
                    && Convert.ToDecimal(orderInfo["OrderShiJiMoney"]) < minHis)
                {
                    // Only warns and moves focus to the count. The coupon stays loaded, and
                    // btnOK_Click checks the minimum again for cash coupons.
                    MessageBox.Show("消费金额不足" + minHis + "元。");
                    this.txtNum.Focus();
                    return;
                }
                else if (minHis == 0)
                    spMinConsume.Text = "--";
            }
            else
                spMinConsume.Text = "--";

            this.txtNum.Select();
            this.txtNum.Focus();
        }

        private void panelYanQuan_Paint(object sender, PaintEventArgs e)
        {
            int margin = 5; //边宽
            //绘制券号
            Pen pen = new Pen(Color.FromArgb(200, 201, 202), 1f);
            // Same padded box as around txtQuanHao, drawn around the count box in the panel's own
            // coordinates.
            DrawCommon.DrawRectangle(e.Graphics, Color.FromArgb(232, 234, 239), txtNum.Left - margin, txtNum.Top - margin, txtNum.Width + 2 * margin, txtNum.Height + 2 * margin, 4);
            DrawCommon.DrawRectangleLine(e.Graphics, pen, txtNum.Left - margin, txtNum.Top - margin, txtNum.Width + 2 * margin, txtNum.Height + 2 * margin, 4);

            pen.Dispose();
        }

        private void btnMore_Click(object sender, EventArgs e)
        {
            // Lists the coupons of the order's member, using BAK2 as the member id. This runs on
            // the UI thread, unlike the search.
            string url = Settings.MemberUrl + "/AjaxHandler.ashx?methodName=GetCouponByMemberIDQT&memberid=" + orderInfo["BAK2"].ToString().Trim();

            ResponsedResult result = Common.PostHttp(url, ShouYinManages.getPostOrderData(orderInfo), true);
            if (!result.result)
            {
                MessageBox.Show(result.errorInfo, "提示", MessageBoxButtons.OK);
            }
            else
            {
                Dictionary<string, object> resultobj = JsonConvert.DeserializeObject<Dictionary<string, object>>(result.value.ToString());
                if (Convert.ToInt32(resultobj["ResultCode"]) != 0)
                {
                    MessageBox.Show(resultobj["Message"].ToString(), "提示", MessageBoxButtons.OK);
                    return;
                }
                else
                {
                    List<Dictionary<string, object>> jsondata = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(resultobj["Data"].ToString());

                    // Each row gets a 1-based display order, a UID and content/value fields chosen
                    // by coupon type, so FormList can show them. Discount and dish coupons take
                    // their value from bianhao.
                    for (int i = 0; i < jsondata.Count; i++)
                    {
                        jsondata[i]["DishDisplayOrder"] = (i + 1);
                        jsondata[i]["UID"] = jsondata[i]["couponuid"].ToString();

                        if (Convert.ToInt32(jsondata[i]["coupontypeid"]) == 1)//现金券
                        {
                            jsondata[i]["content"] = jsondata[i]["xianjinvalue"].ToString();
                            jsondata[i]["value"] = jsondata[i]["xianjinvalue"].ToString();
                        }
                        else if (Convert.ToInt32(jsondata[i]["coupontypeid"]) == 2)//菜品券
                        {
                            jsondata[i]["content"] = jsondata[i]["DishName"].ToString();
                            jsondata[i]["value"] = jsondata[i]["bianhao"].ToString();
                        }
                        else if (Convert.ToInt32(jsondata[i]["coupontypeid"]) == 3)//折扣券
                        {
                            jsondata[i]["content"] = jsondata[i]["TempName"].ToString();
                            jsondata[i]["value"] = jsondata[i]["bianhao"].ToString();
                        }
                    }
                    FormList list = new FormList(jsondata, FormListType.验券);
                    list.ShowDialog(this);
                    // A negative index means the list was closed without picking a coupon, and the
                    // current coupon is kept.
                    if (list.index >= 0)
                    {
                        int index = list.index;
                        // Clears the previous coupon first. The new yanQuanData is then built with
                        // the keys that setYanQuanInterface and btnOK_Click read, the same ones
                        // the search path gets from the service.
                        initMemberInfo();
                        yanQuanData = new Dictionary<string, object>();
                        yanQuanData["type"] = jsondata[index]["coupontypeid"].ToString();
                        yanQuanData["quanHao"] = jsondata[index]["couponcode"].ToString();
                        yanQuanData["startTime"] = jsondata[index]["couponstarttime"].ToString().Replace("T", " ");
                        yanQuanData["endTime"] = jsondata[index]["couponendtime"].ToString().Replace("T", " ");
                        yanQuanData["yanQuanData"] = jsondata[index]["couponendtime"].ToString();
                        yanQuanData["minHis"] = Common.parseFormattedFloatNum(Convert.ToDecimal(jsondata[index]["minhis"]));
                        yanQuanData["couponcount"] = Convert.ToInt32(jsondata[index]["couponcount"]);
                        yanQuanData["value"] = jsondata[index]["value"].ToString();
                        yanQuanData["canDiyongNum"] = Convert.ToInt32(jsondata[index]["canDiyongNum"]);
                        yanQuanData["canDiyongMoney"] = Common.parseFormattedFloatNum(Convert.ToDecimal(jsondata[index]["canDiyongMoney"]));
                        // Fills the number box with the picked code so the screen matches the
                        // coupon loaded into yanQuanData.
                        txtQuanHao.Text = jsondata[index]["couponcode"].ToString();
                        setYanQuanInterface(yanQuanData);
                    }
                }
            }
        }
        #endregion
    }
}

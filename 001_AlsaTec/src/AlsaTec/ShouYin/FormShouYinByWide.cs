/*
 * A fast-food cashier screen that links dish browsing, the current order list, the payment keypad
 * and the settlement panel. The Load handler wires the child controls' events to handlers here.
 * Each of these handlers first moves onto the UI thread, then calls ShouYinManages and QianTai for
 * data and refreshes the panels. Shared state lives in fields: dishesC.orderInfo and
 * dishesC.curOrderZhuoTai hold the active order and its table row, selectDiahIndex the highlighted
 * line, isTuiCaiState the refund mode, and curZhuoTaiHao the table-card number. Payment,
 * bottom-bar operations and dish ordering run under lockObj; after a finished settlement,
 * initInterface and init clear the screen and load the next open order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Windows.Forms;
using AlsaTec.ShouYin.userControl;
using AlsaTec.ShouYin.customerControl;
using System.Text.RegularExpressions;

namespace AlsaTec.ShouYin
{
    public partial class FormShouYinByWide : UserControl
    {
        /// <summary>
        /// Index of the dishTypeC button that should turn into the "更多" button; -1 means none is
        /// pending. height_onheightProgress sets it, and dish_onGetDishProgress uses it only when
        /// it is above 0, then resets it to -1.
        /// </summary>
        private int controlIndex = -1;
        /// <summary>
        /// Height the category bar returns to after it has been expanded to show every category
        /// button.
        /// </summary>
        private int dishTypeControlHeight = 50;
        /// <summary>
        /// Position of the highlighted line among orderListC's "panelDishes" controls, or -1 when
        /// none is selected. reloadOrder sets it to 0 whenever the order has lines.
        /// </summary>
        private int selectDiahIndex = -1;

        /// <summary>
        /// Read from the "ShowPeiCaiMode" setting on Load. It is passed to ShouYinManages.LoadDish,
        /// and the value 2 also shrinks dishInnerC.
        /// </summary>
        int showPeiCaiMode = 0;
        /// <summary>
        /// 1 turns on the time-limited special prices that LoadDish writes into the dish table.
        /// </summary>
        int isUseShiTeJia = 0;
        /// <summary>
        /// Table-card number shown on btnZhuoTai. setNextTaiKaHao derives the next number from it,
        /// and it is persisted through setTaiKaHao.
        /// </summary>
        int curZhuoTaiHao = 0;
        /// <summary>
        /// Keyed by dish UID; each value is a DataRow that LoadDish reads "Price" and "CuXiaoUID"
        /// from. It is loaded once in FormShouYin_Load, so LoadDish keeps using that snapshot.
        /// </summary>
        Hashtable cuXiaoDishList = null;

        /// <summary>
        /// Chooses the "打包" name prefix and Memo '1' in setOrderZhuoTaiKaHao; initInterface resets
        /// it to false.
        /// </summary>
        bool isPackaged = false;//是否是打包订单
        bool isMergeSame = false;//点菜是否合并相同菜品

        /// <summary>
        /// Guards the payment, bottom-bar and ordering handlers. The handlers take it only after
        /// switching to the UI thread, and Monitor locks are re-entrant, so an event raised on that
        /// same thread while a modal dialog is open is not blocked by it.
        /// </summary>
        object lockObj = new object();

        /// <summary>
        /// Refund mode. reloadOrder derives it from the sign of the money on the order, the 退单
        /// button toggles it, and its value is copied into dishesC, jieSuanC and orderListC so they
        /// show the same mode.
        /// </summary>
        bool isTuiCaiState = false;

        /// <summary>
        /// 自适应高度
        /// </summary>
        public FormShouYinByWide()
        {
            // Layout comes entirely from the designer code; the sizes are later reset in
            // FormShouYin_SizeChanged.
            InitializeComponent();
        }

        /// <summary>
        /// 自定义高度和宽度
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        public FormShouYinByWide(int width, int height)
        {
            this.Width = width;
            this.Height = height;
            InitializeComponent();
        }

        /// <summary>
        /// 结算
        /// </summary>
        /// <param name="payType">结算方式类型</param>
        private void dish_onPayProgress(PayType payType)
        {
            // If a child control raises the event from another thread, the call is replayed
            // synchronously on the UI thread and this invocation returns, so the body only ever
            // runs on the UI thread.
            if (this.InvokeRequired)
            {
                this.Invoke(new PayControl.PayProgress(dish_onPayProgress), new object[] { payType });
                return;
            }

            // Held for the whole settlement, so an order operation or a dish click cannot change
            // orderInfo halfway through.
            lock (lockObj)
            {
                try
                {
                    // Focus is restored first, so typing still reaches the amount box even when a
                    // check below returns early.
                    SetFocus();

                    #region 数据检查 数据验证
                    // A settlement needs an order, its table row and at least one line in the
                    // visible list; otherwise a message is shown and nothing changes.
                    if (object.Equals(null, dishesC.orderInfo) || object.Equals(null, dishesC.curOrderZhuoTai) || object.Equals(null, orderListC.orderList) || !(orderListC.orderList.Count > 0))
                    {
                        JavaScriptInterop.Instance.showMsg("您还没有点菜 ！");
                        return;
                    }


                    // The order is sent (songdanForOrder) before any payment is recorded; if that
                    // fails, the settlement stops with nothing written.
                    if (!ShouYinManages.songdanForOrder(dishesC.orderInfo))
                    {
                        MessageBox.Show("送单失败！");
                        return;
                    }
                    #endregion

                    decimal amount;
                    // PayType.更多 hands the whole payment to FormMorePay and checks its result
                    // afterwards; every other type is checked against jieSuanC's amounts before a
                    // single quick payment is recorded.
                    if (payType == PayType.更多)
                    {
                        // The dialog gets the order, the refund flag and the table row, and may
                        // add several settlement entries or change prices itself.
                        FormMorePay f = new FormMorePay(dishesC.orderInfo, isTuiCaiState, dishesC.curOrderZhuoTai);

                        f.ShowDialog(this);

                        // Totals are refreshed even when the dialog is cancelled, because payments
                        // or discounts it saved must still appear on screen.
                        RefreshSumPrice();

                        if (f.DialogResult != DialogResult.OK)
                        {
                            return;
                        }

                        // The line list is rebuilt from the database: clear it, add every stored
                        // line, redraw around the current selection, then rebuild the paging
                        // buttons. A discount applied in the dialog changes line prices, so the
                        // old list would be out of date.
                        orderListC.orderList.Clear();
                        List<Dictionary<string, object>> orderDishList = ShouYinManages.refreshOrderDishesList(dishesC.curOrderZhuoTai["UID"].ToString());
                        // With no stored lines the settlement stops here without a message.
                        if (object.Equals(null, orderDishList) || orderDishList.Count < 1) return;
                        foreach (Dictionary<string, object> orderDish in orderDishList)
                        {
                            orderListC.AddDish(orderDish);
                        }
                        orderListC.AddControls(selectDiahIndex);
                        orderListC.InitPageButton();
                        RefreshSumPrice();

                        //如果实收金额跟所有结算方式的金额总和不等，则不能完成结算
                        if (Common.parseFormattedFloatNum(Convert.ToDecimal(dishesC.orderInfo["OrderShiJiMoney"])) != ShouYinManages.GetOrderYiShouMoney(dishesC.orderInfo["UID"].ToString()))
                        {
                            MessageBox.Show("尚未付清账单，不能完成结算！", "提示", MessageBoxButtons.OK);
                            return;
                        }

                        // Reached only after the paid total matched OrderShiJiMoney; a negative
                        // amount is still refused on this path.
                        if (Convert.ToDecimal(dishesC.orderInfo["OrderShiJiMoney"]) < 0)
                        {
                            MessageBox.Show("订单金额异常，请仔细查看订单", "提示", MessageBoxButtons.OK);
                            return;
                        }
                    }
                    else
                    {
                        // Continues when the order already has a reverse settlement in the current
                        // shift or when checkBanCi passes; it returns only when both are false.
                        if (!ShouYinManages.existFanJieSuanThisBanCi(dishesC.orderInfo) && !ShouYinManages.checkBanCi()) return;

                        // Worked case: with ShiShou 35.50, a ShouDao of 30 is refused here, while
                        // 50 passes and the difference becomes change.
                        if (jieSuanC.ShouDao < jieSuanC.ShiShou)
                        {
                            MessageBox.Show("尚未付清账单，不能完成结算！", "提示", MessageBoxButtons.OK);
                            return;
                        }
                    }

                    #region 计算金额
                    // The rounding-off amount is computed before the paid total is read, so that
                    // total and the settlement amount agree.
                    if (!ShouYinManages.calMoLingJieSuanMoney(dishesC.orderInfo["UID"].ToString(), true))
                    {
                        MessageBox.Show("计算结算金额需要抹零的金额失败！", "提示", MessageBoxButtons.OK);
                        return;
                    }
                    // GetOrderYiShouMoney is the sum already recorded in settlement entries. A
                    // quick payment expects 0 here and records one method for the whole bill, so
                    // any earlier entry sends the cashier to the full settlement screen instead.
                    amount = ShouYinManages.GetOrderYiShouMoney(dishesC.orderInfo["UID"].ToString());
                    if (amount > 0 && !(payType == PayType.更多))
                    {
                        MessageBox.Show("已添加结算方式，请进入结账界面结算！", "提示", MessageBoxButtons.OK);
                        return;
                    }
                    #endregion

                    #region 做结算
                    // Cash: one settlement entry is written under the account row that
                    // QianTai.getSpecialCWKM returns for "现金".
                    if (payType == PayType.现金)
                    {
                        DataRow dr = QianTai.getSpecialCWKM("现金");
                        // The received amount is made positive and then negated in refund mode;
                        // for example, a ShouDao of 20 is stored as 20 normally and as -20 when
                        // refunding.
                        decimal shouDao = Math.Abs(jieSuanC.ShouDao);
                        if (isTuiCaiState) shouDao *= -1;//求绝对值，再加负数
                        // A missing account row or a failed addJieSuan ends the settlement without
                        // a message, before anything is finished or printed.
                        if (object.Equals(null, dr) || !ShouYinManages.addJieSuan(dishesC.orderInfo, dr["UID"].ToString(), dr["CWKMName"].ToString(), shouDao,
                                                                                    jieSuanC.ShiShou, "", "", "", ""))
                        {
                            return;
                        }
                    }
                    else if (payType == PayType.微支付 || payType == PayType.支付宝)
                    {
                        // Mobile payments are refused in refund mode, and the message names the
                        // chosen method.
                        if (isTuiCaiState)
                        {
                            MessageBox.Show("退单模式下不能使用【" + (payType == PayType.支付宝 ? "支付宝" : "微支付") + "】支付", "提示", MessageBoxButtons.OK);
                            return;
                        }
                        DataRow dr = QianTai.getSpecialCWKM(payType == PayType.支付宝 ? "支付宝" : "微支付");
                        if (object.Equals(null, dr))
                        {
                            return;
                        }
                        // The dialog gets the received amount, the PayType as an int, the order
                        // and the account UID; only DialogResult.OK lets the settlement go on.
                        FormMobilePay f = new FormMobilePay(jieSuanC.ShouDao, (int)payType, dishesC.orderInfo, dr["UID"].ToString());
                        f.ShowDialog(this);
                        if (f.DialogResult != DialogResult.OK)
                        {
                            return;
                        }
                    }
                    else if (payType == PayType.会员卡)
                    {
                        // Stored-value card payment uses the "会员卡" account row; without that row
                        // the settlement stops silently.
                        DataRow drCW = QianTai.getSpecialCWKM("会员卡");
                        if (drCW == null)
                        {
                            return;
                        }
                        // The card dialog charges the formatted ShiShou amount and gets the
                        // account row as a dictionary plus pay.BTLPayType.二级支付 cast to int.
                        FormCardPay f = new FormCardPay(dishesC.orderInfo, Common.parseFormattedFloatNum(jieSuanC.ShiShou), Common.ToDictionary(drCW), (int)pay.BTLPayType.二级支付);
                        f.ShowDialog(this);

                        // Totals are refreshed whether or not the card dialog succeeded, since it
                        // may have saved partial changes.
                        RefreshSumPrice();

                        if (f.DialogResult != DialogResult.OK) return;
                    }
                    #endregion

                    // Any stored value other than "0" enables automatic table-card numbering; "0"
                    // is the default when the setting is absent.
                    bool taikahaoIncreament = JavaScriptInterop.Instance.getLocalSettings("taikahaoautoincreament", "0") == "0" ? false : true;
                    // Table naming and guest count happen only on the first settlement
                    // (FanJieSuanNum <= 0), so a reverse-settled order keeps the name it already
                    // had.
                    if (Convert.ToDecimal(dishesC.orderInfo["FanJieSuanNum"]) <= 0)//反结算,第二次结算将不再变动
                    {
                        //修改zhuotai表的zhuotainame 
                        if (!object.Equals(null, dishesC.curOrderZhuoTai) && !object.Equals(null, dishesC.orderInfo))
                        {
                            // Writes the name built from curZhuoTaiHao into the table row first;
                            // manual mode below may overwrite it.
                            setOrderZhuoTaiKaHao(taikahaoIncreament);

                            // Manual numbering asks for a number and builds "<n>号", or "打包<n>" /
                            // "外卖<n>" from Memo. Cancelling returns before the order is finished.
                            // Automatic mode, or a missing order or table, goes to
                            // showRenShuDialog instead.
                            if (!taikahaoIncreament)
                            {
                                FormEditNum f = new FormEditNum(0, "设置台卡号", "台卡号", EditType.数量, "");
                                f.ShowDialog(this);
                                if (f.DialogResult == DialogResult.OK)
                                {
                                    string zhuoTaiName = f.ResultNum.ToString() + "号";
                                    // setOrderZhuoTaiKaHao stored Memo as the char '1' or '2'; its
                                    // ToString gives "1" or "2", so the comparison with a string
                                    // matches.
                                    if (dishesC.curOrderZhuoTai["Memo"].ToString() == "1") zhuoTaiName = "打包" + f.ResultNum.ToString();
                                    else if (dishesC.curOrderZhuoTai["Memo"].ToString() == "2") zhuoTaiName = "外卖" + f.ResultNum.ToString();
                                    if (!ShouYinManages.UpdateZhuoTaiName(zhuoTaiName, dishesC.orderInfo["UID"].ToString(), dishesC.curOrderZhuoTai["UID"].ToString()))
                                    {
                                        MessageBox.Show("设置桌台号失败！");
                                        return;
                                    }
                                }
                                else return;
                            }
                            else showRenShuDialog();
                        }
                        else showRenShuDialog();
                    }

                    // The drawer flag is only set when QianXiangMode is "2". In that mode it opens
                    // for every settlement if QianXiangForCash is not "1", and otherwise only when
                    // the order has a cash entry. The flag is later passed to the receipt print.
                    bool isQianXiang = false;
                    if (Common.getSystemConfig("QianXiangMode", "1") == "2")
                    {
                        bool isQianXiangForCash = Common.getSystemConfig("QianXiangForCash", "0") == "1";
                        //默认打开钱箱方式：1-打印预结单打开；2-结账时打开或者现金结算时
                        isQianXiang = !isQianXiangForCash || (isQianXiangForCash && ShouYinManages.isExistCashJieSuan(dishesC.orderInfo["UID"].ToString()));

                        if (isQianXiang)
                        {
                            // Change is shown on the customer display and in a notice when it
                            // exceeds 0.001; in refund mode its absolute value is tested, so -5
                            // also shows. Example: ShouDao 50 against ShiShou 35.50 gives 14.50.
                            decimal zhaoLingMoney = ShouYinManages.getZhaoLingMoney(dishesC.orderInfo["UID"].ToString());
                            //找零大于0，有现金结算方式，小于0并存在反结算情况
                            if ((!isTuiCaiState && zhaoLingMoney > 0.001m) || (isTuiCaiState && Math.Abs(zhaoLingMoney) > 0.001m))
                            {
                                JavaScriptInterop.Instance.showMoneyAndIndicator(zhaoLingMoney.ToString(), 4);
                                FormNotice f = new FormNotice(NoticeType.找零, zhaoLingMoney);
                                f.ShowDialog(this);
                            }
                        }
                    }

                    //结算成功之后检查结算方式是否同订单实收金额
                    if (!QianTai.checkJieSuan(dishesC.orderInfo["UID"].ToString()))
                    {
                        // Reached when checkJieSuan finds that the settlement entries, the order's
                        // received amount or the line amounts disagree; the order is left
                        // unfinished so it can be checked on the settlement screen.
                        MessageBox.Show("订单实收金额与结算记录金额或菜品金额不匹配，请仔细核对，或重新进入结算界面查看！");
                        return;
                    }

                    // The table binding must succeed before the order is finished; on failure the
                    // order stays open.
                    if (!ShouYinManages.setBindedZhuoTai(dishesC.orderInfo["UID"].ToString()))
                    {
                        MessageBox.Show("绑定桌台不成功！");
                        return;
                    }

                    // A normal sale prints the send-slip documents; a refund instead goes through
                    // handleTuiCaiForTable, and its failure stops the settlement before
                    // FinishOrder.
                    if (!isTuiCaiState)
                    {
                        ShouYinManages.printSongDanDanJu(dishesC.orderInfo["UID"].ToString());
                    }
                    else
                    {
                        if (!ShouYinManages.handleTuiCaiForTable(dishesC.orderInfo["UID"].ToString()))
                        {
                            MessageBox.Show("退单失败", "提示", MessageBoxButtons.OK);
                            return;
                        }
                    }

                    // FinishOrder closes the order; on failure the screen keeps the order so it
                    // can be retried.
                    if (!QianTai.FinishOrder(dishesC.orderInfo["UID"].ToString()))
                    {
                        MessageBox.Show("完成订单出错！", "提示", MessageBoxButtons.OK);
                        return;
                    }

                    // Only normal sales print the checkout receipt, and isQianXiang tells the
                    // print whether to open the drawer.
                    if (!isTuiCaiState)
                    {
                        PrintMethod printM = new PrintMethod();
                        printM.generateJieZhangDan(dishesC.orderInfo["UID"].ToString(), isQianXiang, false, false, false);
                        if (!object.Equals(printM, null)) printM.printIt();
                    }

                    // Next card number: in automatic mode a first settlement advances it, while a
                    // reverse settlement restores the stored "curtaikahao". Manual mode resets it
                    // to "0".
                    if (taikahaoIncreament)
                    {
                        if (Convert.ToDecimal(dishesC.orderInfo["FanJieSuanNum"]) <= 0) setNextTaiKaHao();
                        else
                        {
                            string taikahaoStr = Common.getLocalSettings("curtaikahao");
                            setTaiKaHao(taikahaoStr);
                        }
                    }
                    else setTaiKaHao("0");

                    // Clears the customer display, empties the screen (initInterface), then init
                    // loads the dish list and whatever order LoadLastOrder returns.
                    JavaScriptInterop.Instance.clearKeXian();
                    JavaScriptInterop.Instance.clearKXFP();
                    initInterface();
                    init();
                }
                catch (Exception ex)
                {
                    // Any exception in the settlement lands here; steps already done, such as
                    // recorded payments, are not rolled back by this handler.
                    MessageBox.Show("快餐原生版结算出错：" + ex.Message, "提示", MessageBoxButtons.OK);
                    Log.WriteLog("快餐原生版结算出错：" + ex.Message);
                }
            }
        }

        /// <summary>
        /// Example with "maxtaikahao" 50: current 49 gives 50, current 50 gives 51 &gt; 50, so the
        /// value from "defaulttaikahao" is used. A missing or unparsable maximum leaves it at 0,
        /// which means no cap. A current number of 0 or less always falls back to the default.
        /// </summary>
        private void setNextTaiKaHao()
        {
            //重新设定台卡号，最大台卡号未设置或者为0时不限制
            if (curZhuoTaiHao > 0)
            {
                string autoAddOnMaxStr = Common.getLocalSettings("maxtaikahao");
                int autoAddOnMaxNum = 0;
                if (!string.IsNullOrWhiteSpace(autoAddOnMaxStr)) int.TryParse(autoAddOnMaxStr, out autoAddOnMaxNum);
                int tempTaiKaHao = curZhuoTaiHao + 1;
                if (autoAddOnMaxNum > 0 && tempTaiKaHao > autoAddOnMaxNum)
                {
                    string defaultTaiKaStr = Common.getLocalSettings("defaulttaikahao");
                    setTaiKaHao(defaultTaiKaStr);
                }
                else
                {
                    setTaiKaHao(tempTaiKaHao.ToString());
                }
            }
            else
            {
                string defaultTaiKaStr = Common.getLocalSettings("defaulttaikahao");
                setTaiKaHao(defaultTaiKaStr);
            }
        }

        /// <summary>
        /// int.Parse throws on empty or non-numeric text, so the caller must pass digits. The
        /// number and the time it was set are stored in local settings, and the btnZhuoTai label is
        /// redrawn.
        /// </summary>
        private void setTaiKaHao(string taikahao)
        {
            curZhuoTaiHao = int.Parse(taikahao);
            Common.setLocalSettingsString("curtaikahao", taikahao);
            Common.setLocalSettingsString("curtaikatime", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
            ((KeyBoardButton)orderListC.Controls["btnZhuoTai"]).KeyName = curZhuoTaiHao.ToString();
            ((KeyBoardButton)orderListC.Controls["btnZhuoTai"]).Invalidate();
        }

        /// <summary>
        /// Returns the screen to an empty sale. The active order and table are dropped, the list
        /// and options are reset, refund mode is cleared in every control, the 退单 button gets its
        /// normal label back, and the dish grid reloads from page 0 with no category or keyword
        /// filter.
        /// </summary>
        private void initInterface()
        {
            dishesC.orderInfo = null;
            dishesC.curOrderZhuoTai = null;
            orderListC.InitContorl(10);
            orderListC.InitOption(-1);

            jieSuanC.isTuiCaiState = false;
            dishesC.isTuiCaiState = false;
            isTuiCaiState = false;
            ((KeyBoardButton)bottomC.Controls["btnTuiDan"]).KeyName = "退单";
            bottomC.Controls["btnTuiDan"].Visible = true;
            bottomC.InitButtonSize();
            bottomC.InitButtonState();

            selectDiahIndex = -1;
            dishInnerC.InitDish();
            isPackaged = false;
            jieSuanC.Init();
            dishesC.DishTables = LoadDish("", "");
            dishesC.pageIndex = 0;
            dishesC.InitDishes();
        }

        /// <summary>
        /// 结算前弹出人数框
        /// </summary>
        private void showRenShuDialog()
        {
            // The guest count defaults to 1 or to the order's stored TotalPeopleNum. The dialog
            // appears only when IsInputGuestNumForFastFood is "1". On OK the count goes into
            // orderInfo and into the first OrderZhuoTai row of the order; the UID is put into the
            // filter text with single quotes doubled.
            int renShu = 1;//默认是一
            if (!string.IsNullOrWhiteSpace(dishesC.orderInfo["TotalPeopleNum"].ToString()))
                renShu = Convert.ToInt32(dishesC.orderInfo["TotalPeopleNum"]);
            if (Common.getSystemConfig("IsInputGuestNumForFastFood", "0") == "1")
            {
                FormEditNum f = new FormEditNum(renShu, "请输入人数", "人数", EditType.数量, "");
                f.ShowDialog(this);
                if (f.DialogResult == DialogResult.OK)
                {
                    List<Dictionary<string, object>> zhuoTaiList = ShouYinManages.getEntityList("OrderZhuoTai", "OrderID='" + dishesC.orderInfo["UID"].ToString().Replace("'", "''") + "'", "");
                    if (!object.Equals(null, zhuoTaiList) && zhuoTaiList.Count > 0)
                    {
                        dishesC.orderInfo["TotalPeopleNum"] = Convert.ToInt32(f.ResultNum);
                        ShouYinManages.updateZTPeopleNum(Convert.ToInt32(f.ResultNum), dishesC.orderInfo["UID"].ToString(), zhuoTaiList[0]["UID"].ToString());
                    }
                }
                else return;
            }
        }

        /// <summary>
        /// In automatic mode, when judgeRecalTaiKa reports a new business day and the cashier
        /// agrees, the number goes back to "defaulttaikahao". The table is then named "&lt;n&gt;号"
        /// with Memo '0', "外卖&lt;n&gt;" with '2' when isWaiMai is 1, or "打包&lt;n&gt;" with '1' when
        /// isPackaged. Example: number 12 on a takeaway order gives "外卖12". The row is saved
        /// through setOrderTaiKaHao.
        /// </summary>
        private void setOrderZhuoTaiKaHao(bool taiKaHaoAutoIncreament)
        {
            if (taiKaHaoAutoIncreament)
            {
                if (ShouYinManages.judgeRecalTaiKa())
                {
                    if (MessageBox.Show("已到第二天开餐时间，是否恢复到默认台卡号，重新计算？", "提示", MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        string defaulttaikahao = JavaScriptInterop.Instance.getLocalSettings("defaulttaikahao", "");
                        curZhuoTaiHao = Convert.ToInt32(defaulttaikahao);
                        JavaScriptInterop.Instance.setLocalSettings("curtaikahao", defaulttaikahao ?? "");
                        JavaScriptInterop.Instance.setLocalSettings("curtaikatime", DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
                    }
                }

            }

            dishesC.curOrderZhuoTai["ZhuoTaiName"] = curZhuoTaiHao + "号";
            dishesC.curOrderZhuoTai["Memo"] = '0';
            if (dishesC.orderInfo.ContainsKey("isWaiMai") && Convert.ToInt32(dishesC.orderInfo["isWaiMai"]) == 1)//外卖订单
            {
                dishesC.curOrderZhuoTai["ZhuoTaiName"] = "外卖" + curZhuoTaiHao;
                dishesC.curOrderZhuoTai["Memo"] = '2';
            }
            else if (isPackaged)
            {
                dishesC.curOrderZhuoTai["ZhuoTaiName"] = "打包" + curZhuoTaiHao;
                dishesC.curOrderZhuoTai["Memo"] = '1';
            }
            ShouYinManages.setOrderTaiKaHao(dishesC.curOrderZhuoTai);
        }

        /// <summary>
        /// 设置收款的金额
        /// </summary>
        /// <param name="keyword">键盘输入</param>
        private void dish_onGetPayKeyBoardProgress(string keyword)
        {
            // Keypad input from payC becomes the received amount through jieSuanC.SetShouKuan.
            if (this.InvokeRequired)
            {
                this.Invoke(new PayControl.GetPayKeyBoardProgress(dish_onGetPayKeyBoardProgress), new object[] { keyword });
                return;
            }

            if (orderListC.Controls["panelDishes"].Controls.Count < 0)
            {
                MessageBox.Show("请先点菜", "提示", MessageBoxButtons.OK);
                return;
            }
            else jieSuanC.SetShouKuan(keyword);
        }

        /// <summary>
        /// On OK from the table dialog, the chosen number becomes curZhuoTaiHao and the button
        /// label. When it is above 0 and an order is active, the stored table name is changed to
        /// "&lt;n&gt;号" right away.
        /// </summary>
        private void dish_onShowZhuoTaiProgress()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SelectDishesControl.ShowZhuoTaiProgress(dish_onShowZhuoTaiProgress));
                return;
            }

            FormZhuoTai f = new FormZhuoTai();
            f.ShowDialog();
            if (f.DialogResult == DialogResult.OK)
            {
                curZhuoTaiHao = f.taiKaHao;
                ((KeyBoardButton)orderListC.Controls["btnZhuoTai"]).KeyName = f.taiKaHao.ToString();
                if (curZhuoTaiHao > 0 && !object.Equals(null, dishesC.orderInfo) && !object.Equals(null, dishesC.curOrderZhuoTai))
                    ShouYinManages.UpdateZhuoTaiName(curZhuoTaiHao.ToString() + "号", dishesC.orderInfo["UID"].ToString(), dishesC.curOrderZhuoTai["UID"].ToString());
            }

            SetFocus();
        }

        /// <summary>
        /// 底部操作：退单、挂单、提单、反结算
        /// </summary>
        /// <param name="type">操作类型</param>
        /// <param name="orderid">反结算的订单</param>
        private void dish_onGetOptionProgress(MainOperationType type, string orderid)
        {
            // One entry point for the bottom bar: 退单 toggles refund mode, 挂单 holds the order, 提单
            // recalls a held order, and 反结算 reopens a settled one. A case that returns early skips
            // the shared refresh at the end.
            if (this.InvokeRequired)
            {
                this.Invoke(new BottomControl.GetOptionProgress(dish_onGetOptionProgress), new object[] { type, orderid });
                return;
            }

            lock (lockObj)
            {
                try
                {
                    switch (type)
                    {
                        // Entering refund mode needs the "快餐退菜" right, or authorisation through
                        // FormZheKouRight, plus a confirmation; leaving it only asks for
                        // confirmation. The flag is flipped before TuiDan is called with the new
                        // state, and init then reloads the order.
                        case MainOperationType.退单:
                            if (object.Equals(null, dishesC.orderInfo) || object.Equals(null, dishesC.curOrderZhuoTai) || object.Equals(null, orderListC.orderList) || !(orderListC.orderList.Count > 0))
                            {
                                JavaScriptInterop.Instance.showMsg("您还没有点菜 ！");
                                return;
                            }

                            if (!isTuiCaiState)
                            {

                                if (!ShouYinManages.hasRightBaseUser(Common.getCurrentUser(), "快餐退菜"))
                                {
                                    FormZheKouRight fzkr = new FormZheKouRight("快餐退菜", "", null, null);
                                    fzkr.ShowDialog(this);
                                    if (fzkr.DialogResult != DialogResult.OK) return;
                                }

                                if (MessageBox.Show("您确认进入退单操作？", "提示", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                                    return;
                            }
                            else
                            {
                                if (MessageBox.Show("您确认取消退单操作？", "提示", MessageBoxButtons.OKCancel) == DialogResult.Cancel)
                                    return;
                            }
                            isTuiCaiState = !isTuiCaiState;

                            if (!ShouYinManages.TuiDan(dishesC.orderInfo["UID"].ToString(), isTuiCaiState))
                            {
                                MessageBox.Show("退单失败", "提示", MessageBoxButtons.OK);
                                return;
                            }

                            init();
                            break;
                        // Holding is refused for reverse-settled orders, for empty orders (checked
                        // in both the visible list and the stored table lines) and in refund mode.
                        // On success the stored card number is restored, so the held order does
                        // not use up a new number, and the screen is cleared.
                        case MainOperationType.挂单:
                            if (!object.Equals(null, dishesC.orderInfo) && !object.Equals(null, dishesC.curOrderZhuoTai))
                            {
                                if (Convert.ToDecimal(dishesC.orderInfo["FanJieSuanNum"]) > 0)
                                {
                                    JavaScriptInterop.Instance.showMsg("反结算的订单不能挂单 ！");
                                    return;
                                }

                                if (object.Equals(null, orderListC.orderList) || !(orderListC.orderList.Count > 0))
                                {
                                    JavaScriptInterop.Instance.showMsg("您还没有点菜 ！");
                                    return;
                                }

                                List<Dictionary<string, object>> orderDishList = QianTai.getOrderZhuoTaiDishList(dishesC.curOrderZhuoTai["UID"].ToString());
                                if (!(orderDishList.Count > 0)) JavaScriptInterop.Instance.showMsg("您还没有点菜 ！");
                                else
                                {
                                    if (isTuiCaiState)
                                    {
                                        JavaScriptInterop.Instance.showMsg("退单模式不能挂单 ！");
                                        return;
                                    }

                                    if (ShouYinManages.guaDan(dishesC.orderInfo["UID"].ToString()))
                                    {
                                        string taikahaoStr = Common.getLocalSettings("curtaikahao", "0");
                                        setTaiKaHao(taikahaoStr);
                                        bottomC.RefreshTiDanButton();
                                        JavaScriptInterop.Instance.clearKXFP();
                                        initInterface();
                                    }
                                }
                            }
                            else
                            {
                                JavaScriptInterop.Instance.showMsg("您还没有点菜 ！");
                            }

                            break;
                        // FormList gets the held orders plus the current table and order UIDs, or
                        // "" when there are none; an index of -1 means nothing was picked. The
                        // chosen order becomes active with its first table row, is marked as
                        // recalled through tiDan, and is then reloaded.
                        case MainOperationType.提单:
                            List<Dictionary<string, object>> IhangorderList = ShouYinManages.getTiDanList();
                            if (object.Equals(null, IhangorderList) || IhangorderList.Count < 1)
                            {
                                JavaScriptInterop.Instance.showMsg("您没有可以提取的订单！");
                                bottomC.RefreshTiDanButton();
                            }
                            else
                            {
                                FormList f = new FormList(IhangorderList
                                                            , FormListType.提单
                                                            , object.Equals(null, dishesC.curOrderZhuoTai) || dishesC.curOrderZhuoTai.Count < 1 ? "" : dishesC.curOrderZhuoTai["UID"].ToString()
                                                            , object.Equals(null, dishesC.orderInfo) || dishesC.orderInfo.Count < 1 ? "" : dishesC.orderInfo["UID"].ToString());
                                f.ShowDialog(this);
                                if (f.index != -1)
                                {
                                    dishesC.orderInfo = QianTai.getOrderInfo(IhangorderList[f.index]["UID"].ToString());
                                    List<Dictionary<string, object>> orderZhuoTaiList = QianTai.getOrderZhuoTaiList(dishesC.orderInfo["UID"].ToString());
                                    // When the recalled order has no table rows, curOrderZhuoTai
                                    // keeps its previous value.
                                    if (orderZhuoTaiList.Count > 0) dishesC.curOrderZhuoTai = orderZhuoTaiList[0];

                                    if (!ShouYinManages.tiDan(dishesC.orderInfo["UID"].ToString()))
                                    {
                                        MessageBox.Show("更新提单出错");
                                        return;
                                    }

                                    reloadOrder();
                                    IhangorderList.Clear();
                                }
                            }
                            break;
                        // orderid is used to look up table rows, and the first row's OrderID gives
                        // the order. An order still in the held state (Memo "G") is recalled
                        // first. With QianXiangMode "1" the drawer is opened by printing
                        // "[openqianxiang]", and reloadOrder then shows the order marked "(反)".
                        case MainOperationType.反结算:
                            if (string.IsNullOrWhiteSpace(orderid)) return;
                            List<Dictionary<string, object>> backorderZhuoTaiList = QianTai.getOrderZhuoTaiList(orderid);
                            if (!(backorderZhuoTaiList.Count > 0)) return;

                            Dictionary<string, object> backOrderInfo = QianTai.getOrderInfo(backorderZhuoTaiList[0]["OrderID"].ToString());
                            if (object.Equals(backOrderInfo, null)) return;
                            if (backOrderInfo["Memo"].ToString().Equals("G"))//在挂单状态中返结算的，进行提单
                            {
                                if (!ShouYinManages.tiDan(backOrderInfo["UID"].ToString()))
                                {
                                    MessageBox.Show("更新提单出错");
                                    return;
                                }
                            }
                            dishesC.curOrderZhuoTai = backorderZhuoTaiList[0];
                            dishesC.orderInfo = backOrderInfo;
                            if (Common.getSystemConfig("QianXiangMode", "1") == "1") ShouYinManages.printQianTaiDanJu("[openqianxiang]");//默认打开钱箱方式：1-打印钱台单打开；2-结账时打开或者现金结算时
                            reloadOrder();
                            break;

                    }
                    // Runs after every case that reaches break, so the totals and focus match the
                    // order that is now active.
                    RefreshSumPrice();
                    SetFocus();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// 加载查询菜品
        /// </summary>
        /// <param name="keyword"></param>
        private void dish_onLoadDishByKeyBoardProgress(string keyword)
        {
            // A keyword search covers all categories and restarts the dish grid at page 0.
            if (this.InvokeRequired)
            {
                this.Invoke(new JieSuanControl.LoadDishByKeyBoardProgress(dish_onLoadDishByKeyBoardProgress), new object[] { keyword });
                return;
            }

            dishesC.DishTables = LoadDish("", keyword);
            dishesC.pageIndex = 0;
            dishesC.InitDishes();
            SetFocus();
        }

        /// <summary>
        /// Switches between the on-screen keyboard and the dish-option panel. Both are docked to
        /// the bottom of panel1, so the swap changes the height left to the dish grid. The keyboard
        /// is widened to panel1 first because its width is not kept in step otherwise.
        /// </summary>
        private void dish_onShowKeyBoardProgress()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new JieSuanControl.ShowKeyBoardProgress(dish_onShowKeyBoardProgress));
                return;
            }

            if (keyBoardC.Visible)
            {
                keyBoardC.Visible = false;
                dishInnerC.Visible = true;
            }
            else
            {
                if (!(keyBoardC.Width == panel1.Width)) keyBoardC.Width = panel1.Width;
                keyBoardC.Visible = true;
                dishInnerC.Visible = false;
            }

            //如果高度不同，则重载菜品，主要是针对键盘放置在底部
            if (!(keyBoardC.Height == dishInnerC.Height))
            {
                // With the default heights of 200 and 180, the grid loses or gains 20 pixels, so
                // it is laid out again.
                dishesC.RefreshDishes();
            }
            SetFocus();
        }

        /// <summary>
        /// 键盘控制
        /// </summary>
        /// <param name="keyword">键盘快餐的关键字</param>
        private void dish_onGetKeyBoardProgress(string keyword)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new KeyBoardControl.GetKeyBoardProgress(dish_onGetKeyBoardProgress), new object[] { keyword });
                return;
            }

            // The keyboard's "关闭" key restores the option panel; any other key is typed into
            // jieSuanC.
            if (keyword == "关闭")
            {
                keyBoardC.Visible = false;
                dishInnerC.Visible = true;
            }
            else jieSuanC.SetKeyText(keyword);

            SetFocus();
        }

        /// <summary>
        /// 功能选项
        /// </summary>
        /// <param name="index">已选菜位置</param>
        /// <param name="isRefresh">菜品功能是否刷新</param>
        private void dish_onGetSelectDishProgress(int index, bool isRefresh)
        {
            // An index of -1 clears the option panel. An index outside panelDishes is ignored.
            // With isRefresh, the panel shows the options of that line's Ids, or an empty panel
            // when it has none.
            if (this.InvokeRequired)
            {
                this.Invoke(new SelectDishesControl.GetSelectDishProgress(dish_onGetSelectDishProgress), new object[] { index, isRefresh });
                return;
            }

            try
            {
                selectDiahIndex = index;
                if (selectDiahIndex == -1)
                {
                    dishInnerC.InitDish();
                    return;
                }

                if (!(orderListC.Controls["panelDishes"].Controls.Count > index)) return;

                DianCaiButton but = orderListC.Controls["panelDishes"].Controls[index] as DianCaiButton;

                if (isRefresh)
                {
                    if (string.IsNullOrWhiteSpace(but.Ids)) dishInnerC.InitDish();
                    else dishInnerC.InitSelectDish(but.Ids);
                }
                SetFocus();
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        /// <summary>
        /// Applies the options picked in dishInnerC, and innerRow as a dictionary, to the selected
        /// line. The change is saved with the current order and table UIDs, then the totals are
        /// recomputed. It is ignored when no line is selected or the list is empty.
        /// </summary>
        private void dish_onGetDishInnerProgress(string zfids, string zfnames, string kwids, string kwnames, DataRow innerRow, DishInnerType type, string ids)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DishInnerControl.GetDishInnerProgress(dish_onGetDishInnerProgress), new object[] { zfids, zfnames, kwids, kwnames, innerRow, type, ids });
                return;
            }

            if (selectDiahIndex < 0 || !(orderListC.orderList.Count > 0)) return;

            orderListC.UpdateDish(selectDiahIndex, zfids, zfnames, kwids, kwnames, Common.ToDictionary(innerRow), type, ids, dishesC.orderInfo["UID"].ToString(), dishesC.curOrderZhuoTai["UID"].ToString(), true);
            RefreshSumPrice();
            SetFocus();
        }

        /// <summary>
        /// 点菜操作
        /// </summary>
        /// <param name="dishes">所点菜品</param>
        /// <param name="baseDish">菜品基础信息</param>
        /// <param name="orderZhuoDishID">是否有对应关系，如果有对应关系，进行合并加数量</param>
        private void dish_dianCaiProgress(Dictionary<string, object> dishes, Dictionary<string, object> baseDish, string orderZhuoDishID)
        {
            // Three outcomes: a dish with IsPeiCai 1 while a line is selected is attached to that
            // line as DishInnerType.配料; a non-empty orderZhuoDishID merges into the existing line
            // through MergeSame; anything else is added as a new line and the option panel is
            // cleared.
            if (this.InvokeRequired)
            {
                this.Invoke(new DishesControl.DianCaiProgress(dish_dianCaiProgress), new object[] { dishes, baseDish, orderZhuoDishID });
                return;
            }

            lock (lockObj)
            {
                try
                {
                    // Keeps the list's table UID in step with the active table before lines are
                    // added, since a recalled or reopened order can bring a different table.
                    if (!object.Equals(null, dishesC.curOrderZhuoTai) && !dishesC.curOrderZhuoTai["UID"].ToString().Equals(orderListC.OrderZhuoTaiID))
                        orderListC.OrderZhuoTaiID = dishesC.curOrderZhuoTai["UID"].ToString();

                    if (Convert.ToInt32(baseDish["IsPeiCai"]) == 1 && selectDiahIndex > -1)
                    {
                        orderListC.UpdateDish(selectDiahIndex, "", "", "", "", baseDish, DishInnerType.配料, "", dishesC.orderInfo["UID"].ToString(), dishesC.curOrderZhuoTai["UID"].ToString(), false);
                        dishInnerC.InitSelectDish(((DianCaiButton)orderListC.Controls["panelDishes"].Controls[selectDiahIndex]).Ids);
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(orderZhuoDishID))
                        {
                            orderListC.MergeSame(orderZhuoDishID);
                        }
                        else
                        {
                            orderListC.AddDish(selectDiahIndex, dishes);
                            dishInnerC.InitDish();
                        }
                    }
                    RefreshSumPrice();
                    SetFocus();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }
        }

        /// <summary>
        /// 处理DishTypeControl的高度
        /// </summary>
        /// <param name="hegith">DishTypeControl的高度</param>
        /// <param name="controlIndex">标识索引</param>
        private void height_onheightProgress(int hegith, int controlIndex)
        {
            // DishTypeControl reports the height it needs to show every category and which button
            // should become "更多". A positive height expands the bar and reflows the dish grid;
            // dish_onGetDishProgress collapses it later.
            if (this.InvokeRequired)
            {
                this.Invoke(new DishTypeControl.GetHeightProgress(height_onheightProgress), new object[] { hegith, controlIndex });
                return;
            }

            if (hegith > 0)
            {
                dishTypeC.Height = hegith;
                this.controlIndex = controlIndex;
                dishesC.RefreshDishes();
            }
            SetFocus();
        }

        /// <summary>
        /// 得到菜名信息
        /// </summary>
        /// <param name="dt">菜名信息</param>
        /// <param name="currDishID">当前菜品分类ID</param>
        private void dish_onGetDishProgress(DataTable dt, string currDishID)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DishTypeControl.GetDishProgress(dish_onGetDishProgress), new object[] { dt, currDishID });
                return;
            }

            // When an expansion is pending, the bar shrinks back to 50 and the remembered button
            // becomes "更多". That button is flagged with buttonType 1 when the chosen category lies
            // at or after its index, and with IsSelSelf when it is exactly that index. The grid
            // then loads the chosen category from page 0.
            if (controlIndex > 0)
            {
                DishTypeButton b = dishTypeC.Controls[controlIndex] as DishTypeButton;

                dishTypeC.Height = dishTypeControlHeight;
                b.IsMore = true;
                b.DishTypeName = "更多";
                b.Text = "更多";
                for (int i = 0; i < dishTypeC.Controls.Count; i++)
                {
                    if ((currDishID == ((DishTypeButton)dishTypeC.Controls[i]).DishTypeID) && i >= controlIndex)
                    {
                        b.buttonType = 1;
                        if (i == controlIndex) b.IsSelSelf = true;
                    }
                }
                if (currDishID != b.DishTypeID)
                {
                    b.Refresh();
                }
                else b.IsFillDish = true;

                controlIndex = -1;
            }

            dishesC.DishTables = LoadDish(currDishID, "");
            dishesC.pageIndex = 0;
            dishesC.InitDishes();
            SetFocus();
        }

        /// <summary>
        /// stateC's size is set explicitly on load.
        /// </summary>
        private void FormShouYin_Load(object sender, EventArgs e)
        {
            stateC.Height = 55;
            stateC.Width = 330;

            #region 加载设置
            // Settings change the option panel's height: with ShowPeiCaiMode 2 and no integrated
            // view, 180 becomes 154; with IsShowIntegrate 1 it becomes 220 and the panel is laid
            // out again.
            showPeiCaiMode = Convert.ToInt32(Common.getSystemConfig("ShowPeiCaiMode", "1"));
            isMergeSame = Common.getSystemConfig("DianCaiMergeSame", "0") == "1";
            int isShowIntegrate = Convert.ToInt32(Common.getSystemConfig("IsShowIntegrate", "0"));
            if (showPeiCaiMode == 2 && isShowIntegrate == 0)
            {
                dishInnerC.Height = dishInnerC.Height - 26;
            }
            else if (isShowIntegrate == 1)
            {
                dishInnerC.Height = dishInnerC.Height + 40;
                dishInnerC.RefreshDishes();
            }


            isUseShiTeJia = Convert.ToInt32(Common.getSystemConfig("IsUseShiTeJia", "0"));
            // Special prices are read once here, so later changes to the promotions are not seen
            // until the control is loaded again.
            if (isUseShiTeJia == 1) cuXiaoDishList = QianTai.getCurrentCuXiaoDishList();
            #endregion

            #region 初始化菜品数据
            // The first order and the dishes are loaded before any handler is subscribed, so this
            // initial load runs without those handlers attached.
            init();
            #endregion

            #region 注册事件
            //载入分类控件
            dishTypeC.onGetHeightProgress += new DishTypeControl.GetHeightProgress(height_onheightProgress);
            dishTypeC.onGetDishProgress += new DishTypeControl.GetDishProgress(dish_onGetDishProgress);
            //载入菜名控件
            dishesC.onDianCaiProgress += new DishesControl.DianCaiProgress(dish_dianCaiProgress);
            //载入菜品附属功能选项控件
            dishInnerC.onGetDishInnerProgress += new DishInnerControl.GetDishInnerProgress(dish_onGetDishInnerProgress);

            //载入已选菜品控件
            orderListC.onGetSelectDishProgress += new SelectDishesControl.GetSelectDishProgress(dish_onGetSelectDishProgress);
            orderListC.onShowZhuoTaiProgress += new SelectDishesControl.ShowZhuoTaiProgress(dish_onShowZhuoTaiProgress);
            orderListC.onCompleteProgress += new SelectDishesControl.CompleteProgress(dish_onCompleteProgress);

            //载入键盘控件
            keyBoardC.onGetKeyBoardProgress += new KeyBoardControl.GetKeyBoardProgress(dish_onGetKeyBoardProgress);

            //载入快捷功能控件
            jieSuanC.onShowKeyBoardProgress += new JieSuanControl.ShowKeyBoardProgress(dish_onShowKeyBoardProgress);
            jieSuanC.onLoadDishByKeyBoardProgress += new JieSuanControl.LoadDishByKeyBoardProgress(dish_onLoadDishByKeyBoardProgress);

            //折扣
            jieSuanC.onOrderZheKouProgress += new JieSuanControl.OrderZheKouProgress(dish_onOrderZheKouProgress);

            //载入底部操作控件
            bottomC.onGetOptionProgress += new BottomControl.GetOptionProgress(dish_onGetOptionProgress);

            payC.onGetPayKeyBoardProgress += new PayControl.GetPayKeyBoardProgress(dish_onGetPayKeyBoardProgress);
            payC.onPayProgress += new PayControl.PayProgress(dish_onPayProgress);
            #endregion

            // The table-card number is set up last because, for a reverse-settled order, it is
            // read from the order that init just loaded.
            SetFocus();

            initTaiKaHao();
        }

        /// <summary>
        /// 已选菜品操作完成
        /// </summary>
        /// <param name="type"></param>
        private void dish_onCompleteProgress(OptionType type)
        {
            // Every line operation refreshes the totals. Deleting all lines (OptionType.全删) also
            // clears the selection and the option panel and reloads the order from the database.
            if (this.InvokeRequired)
            {
                this.Invoke(new SelectDishesControl.CompleteProgress(dish_onCompleteProgress), new object[] { type });
                return;
            }

            RefreshSumPrice();
            SetFocus();

            if (type == OptionType.全删)
            {
                dishInnerC.InitDish();
                selectDiahIndex = -1;
                reloadOrder();
            }
        }

        /// <summary>
        /// 设置折扣或优免
        /// </summary>
        /// <param name="selectType">1-折扣，其它-优免</param>
        /// <param name="param">优免金额</param>
        private void dish_onOrderZheKouProgress(int selectType, decimal param)
        {
            // selectType 1 opens the discount dialog; any other value edits the 优免 amount. Both
            // need an active order with lines.
            if (this.InvokeRequired)
            {
                this.Invoke(new JieSuanControl.OrderZheKouProgress(dish_onOrderZheKouProgress), new object[] { selectType, param });
                return;
            }

            if (object.Equals(null, dishesC.orderInfo) || object.Equals(null, dishesC.curOrderZhuoTai) || object.Equals(null, orderListC.orderList) || !(orderListC.orderList.Count > 0))
            {
                JavaScriptInterop.Instance.showMsg("您还没有点菜 ！");
                return;
            }
            if (selectType == 1)
            {
                FormZheKou f = new FormZheKou(dishesC.orderInfo);
                f.ShowDialog();
                if (f.DialogResult == DialogResult.OK)
                {
                    RefreshSumPrice();
                    // Only the text before the first '(' is shown; for example "VIP(90%)" is shown
                    // as "VIP".
                    jieSuanC.ZheKouName = f.zkName.Split('(')[0];
                    // The discount changes the line prices, so the list is rebuilt from the stored
                    // lines around the current selection.
                    orderListC.orderList.Clear();
                    List<Dictionary<string, object>> orderDishList = ShouYinManages.refreshOrderDishesList(dishesC.curOrderZhuoTai["UID"].ToString());
                    if (object.Equals(null, orderDishList) || orderDishList.Count < 1) return;
                    foreach (Dictionary<string, object> orderDish in orderDishList)
                    {
                        orderListC.AddDish(orderDish);
                    }
                    orderListC.AddControls(selectDiahIndex);
                    orderListC.InitPageButton();
                }
            }
            else
            {
                FormEditNum f = new FormEditNum(Common.parseFormattedFloatNum(param), "优免", "金额", EditType.优免, dishesC.orderInfo["UID"].ToString());
                // The 优免 cap is the unpaid amount with the current 优免 added back. Example:
                // OrderShiJiMoney 80 after an existing 10 off, nothing paid yet, gives a cap of
                // 90.
                decimal remainMoney = Convert.ToDecimal(dishesC.orderInfo["OrderShiJiMoney"]) - ShouYinManages.GetOrderYiShouMoney(dishesC.orderInfo["UID"].ToString()) + Convert.ToDecimal(dishesC.orderInfo["OrderYouMianMoney"]);
                f.TotalMoney = Common.parseFormattedFloatNum(remainMoney);
                f.ShowDialog(this);
                if (f.DialogResult == DialogResult.OK)
                {
                    jieSuanC.YouMian = f.ResultNum;
                    ShouYinManages.confirmYouMian(f.ResultNum, dishesC.orderInfo);
                    RefreshSumPrice();
                }
            }

            SetFocus();
        }

        /// <summary>
        /// 刷新合计~应收~实收~折扣~折扣名称~优免~优惠~优惠名称
        /// </summary>
        private void RefreshSumPrice()
        {
            // Recomputes the order and its rounding-off in storage, then replaces orderInfo with a
            // freshly read dictionary; code that kept the old one sees out-of-date values. YouHui
            // = discount + 优免 + rounding-off, for example 5 + 3 + 0.50 = 8.50. The default
            // received amount is set to the payable total.
            if (!object.Equals(null, dishesC.orderInfo) && dishesC.orderInfo.Count > 0)
            {
                ShouYinManages.UpdateOrderInfo(dishesC.orderInfo["UID"].ToString());
                ShouYinManages.calMoLingJieSuanMoney(dishesC.orderInfo["UID"].ToString(), true);
                dishesC.orderInfo = QianTai.getOrderInfo(dishesC.orderInfo["UID"].ToString());

                jieSuanC.YingShou = Convert.ToDecimal(dishesC.orderInfo["OrderYuanShiMoney"]);
                jieSuanC.ShiShou = Convert.ToDecimal(dishesC.orderInfo["OrderShiJiMoney"]);
                jieSuanC.ZheKou = Convert.ToDecimal(dishesC.orderInfo["OrderZheKouMoney"]);
                jieSuanC.YouMian = Convert.ToDecimal(dishesC.orderInfo["OrderYouMianMoney"]);
                jieSuanC.YouHui = Convert.ToDecimal(dishesC.orderInfo["OrderZheKouMoney"]) + Convert.ToDecimal(dishesC.orderInfo["OrderYouMianMoney"])    //优惠金额=折扣+优免+抹零
                                                + Convert.ToDecimal(dishesC.orderInfo["OrderMoLingMoney"]);

                jieSuanC.SetDefalutShouKuan(Common.parseFormattedFloatNum(Convert.ToDecimal(dishesC.orderInfo["OrderShiJiMoney"])).ToString());
                jieSuanC.Invalidate();

            }
        }

        /// <summary>
        /// 设置焦点
        /// </summary>
        private void SetFocus()
        {
            // Puts keyboard focus into jieSuanC's "txtKeyBoard" box, so typed input goes to that
            // box after any click on another panel.
            jieSuanC.Select();
            jieSuanC.Controls["txtKeyBoard"].Select();
            jieSuanC.Controls["txtKeyBoard"].Focus();
        }

        /// <summary>
        /// Runs only while the control has a non-zero size, payC's width is not yet 270 and its
        /// height is not 365. It then fixes every panel to its standard size. Because payC.Width
        /// becomes 270, later resizes skip the block.
        /// </summary>
        private void FormShouYin_SizeChanged(object sender, EventArgs e)
        {
            if (!(this.Width == 0 || this.Height == 0 || this.payC.Width == 270) && !(this.payC.Height == 365))
            {
                this.panelLeft.Width = 350;
                this.panelRight.Width = 270;
                this.bottomC.Height = 55;
                this.bottomC.Width = this.panel1.Width;
                this.dishInnerC.Height = 180;
                this.payC.Height = 320;
                this.payC.Width = 270;
                this.dishTypeC.Height = 50;
                this.keyBoardC.Height = 200;

                this.stateC.Height = 55;
                this.stateC.Width = this.panelLeft.Width;
                SetFocus();
            }
        }

        /// <summary>
        /// 加载初始数据
        /// </summary>
        private void init()
        {
            // Reloads the full dish grid and the most recent open order from LoadLastOrder. When
            // there is none, the order and table stay as they were (null after initInterface), and
            // reloadOrder shows an empty list.
            dishesC.DishTables = LoadDish("", "");
            dishesC.pageIndex = 0;
            dishesC.InitDishes();

            orderListC.InitContorl(10);
            dishesC.curOrderZhuoTai = ShouYinManages.LoadLastOrder();
            if (!object.Equals(null, dishesC.curOrderZhuoTai))
            {
                orderListC.OrderZhuoTaiID = dishesC.curOrderZhuoTai["UID"].ToString();
                dishesC.orderInfo = QianTai.getOrderInfo(dishesC.curOrderZhuoTai["OrderID"].ToString());
            }
            reloadOrder();
        }

        /// <summary>
        /// Rebuilds the list for the active table and derives refund mode. A reverse-settled order
        /// gets a "(反)" label and takes its card number from the digits of its table name ("外卖12"
        /// gives 12); a negative total means refund, and the 退单 button is hidden. Otherwise refund
        /// means the line totals sum below 0: lines of 20 and -35 give -15, so the button reads
        /// "取消退单". The first line is then selected.
        /// </summary>
        private void reloadOrder()
        {
            orderListC.InitContorl(10);
            ((BottomControl)bottomC).Controls["btnTuiDan"].Visible = true;

            //加载当前已选菜品
            if (!object.Equals(null, dishesC.curOrderZhuoTai))
            {
                List<Dictionary<string, object>> orderDishList = ShouYinManages.refreshOrderDishesList(dishesC.curOrderZhuoTai["UID"].ToString());
                if (!object.Equals(null, orderDishList) && orderDishList.Count > 0)
                {
                    if (!ReferenceEquals(dishesC.orderInfo, null) && Convert.ToDecimal(dishesC.orderInfo["FanJieSuanNum"]) > 0)//反结算
                    {
                        ((KeyBoardButton)orderListC.Controls["btnZhuoTai"]).KeyName = dishesC.curOrderZhuoTai["ZhuoTaiName"].ToString() + "(反)";
                        ((KeyBoardButton)orderListC.Controls["btnZhuoTai"]).Invalidate();
                        curZhuoTaiHao = Convert.ToInt32(Regex.Replace(dishesC.curOrderZhuoTai["ZhuoTaiName"].ToString(), "[^0-9]+", ""));
                        isTuiCaiState = Convert.ToDecimal(dishesC.orderInfo["OrderShiJiMoney"]) < 0;
                        ((BottomControl)bottomC).Controls["btnTuiDan"].Visible = false;
                    }
                    else
                    {
                        decimal totalPaidMoney = orderDishList.Sum(x => Convert.ToDecimal(x["DishPaidMoney"]));
                        if (totalPaidMoney < 0)
                        {
                            isTuiCaiState = true;
                            ((KeyBoardButton)(((BottomControl)bottomC).Controls["btnTuiDan"])).KeyName = "取消退单";
                        }
                        else
                        {
                            ((KeyBoardButton)(((BottomControl)bottomC).Controls["btnTuiDan"])).KeyName = "退单";
                            isTuiCaiState = false;
                        }
                        ((KeyBoardButton)(((BottomControl)bottomC).Controls["btnTuiDan"])).Invalidate();
                    }

                    foreach (Dictionary<string, object> orderDish in orderDishList)
                    {
                        orderListC.AddDish(orderDish);
                    }
                    orderListC.AddControls(0);
                    selectDiahIndex = 0;
                    dishInnerC.InitSelectDish(orderListC.orderList[0].Ids);
                    RefreshSumPrice();
                }
            }
            orderListC.InitOption(selectDiahIndex);
            bottomC.InitButtonSize();

            //刷新退单
            dishesC.isTuiCaiState = isTuiCaiState;
            jieSuanC.isTuiCaiState = isTuiCaiState;
            orderListC.isTuiCaiState = isTuiCaiState;
            bottomC.RefreshTiDanButton();
        }

        /// <summary>
        /// 加载菜单
        /// </summary>
        /// <param name="DishTypeID">类型ID</param>
        /// <param name="keyword">关键字</param>
        private DataTable LoadDish(string DishTypeID, string keyword)
        {
            // Single quotes are removed from the search text before it reaches
            // ShouYinManages.LoadDish.
            keyword = keyword.Replace("'", "");

            DataTable dishTemp = ShouYinManages.LoadDish(DishTypeID, keyword, showPeiCaiMode);
            if (object.Equals(null, dishTemp))
                return null;

            // Five columns with defaults are added to the table that ShouYinManages.LoadDish
            // returns: the special-price flag, price and promotion UID, the sold-out flag
            // (IsGuQing) and IsActivity.
            DataColumn dataColumn = new DataColumn("IsTeJia", typeof(int));
            dataColumn.DefaultValue = 0;
            dishTemp.Columns.Add(dataColumn);

            dataColumn = new DataColumn("TeJiaPrice", typeof(decimal));
            dataColumn.DefaultValue = 0;
            dishTemp.Columns.Add(dataColumn);

            dataColumn = new DataColumn("cuxiaoUID", typeof(string));
            dataColumn.DefaultValue = "";
            dishTemp.Columns.Add(dataColumn);

            dataColumn = new DataColumn("IsGuQing", typeof(int));
            dataColumn.DefaultValue = 0;
            dishTemp.Columns.Add(dataColumn);

            dataColumn = new DataColumn("IsActivity", typeof(int));
            dataColumn.DefaultValue = 0;
            dishTemp.Columns.Add(dataColumn);

            //时特价
            if (isUseShiTeJia == 1 && !object.Equals(null, cuXiaoDishList) && cuXiaoDishList.Count > 0)
            {
                // Each dish found in the promotion map by UID gets IsTeJia 1 with its promotion
                // Price and CuXiaoUID; every other dish is set back to 0, 0 and "".
                for (int i = 0; i < dishTemp.Rows.Count; i++)
                {
                    if (cuXiaoDishList.ContainsKey(dishTemp.Rows[i]["UID"].ToString()))
                    {
                        dishTemp.Rows[i]["IsTeJia"] = 1;
                        dishTemp.Rows[i]["TeJiaPrice"] = Convert.ToDecimal(((System.Data.DataRow)cuXiaoDishList[dishTemp.Rows[i]["UID"].ToString()])["Price"]);
                        dishTemp.Rows[i]["cuxiaoUID"] = ((System.Data.DataRow)cuXiaoDishList[dishTemp.Rows[i]["UID"].ToString()])["CuXiaoUID"].ToString();
                    }
                    else
                    {
                        dishTemp.Rows[i]["IsTeJia"] = 0;
                        dishTemp.Rows[i]["TeJiaPrice"] = 0;
                        dishTemp.Rows[i]["cuxiaoUID"] = "";
                    }
                }
            }

            //估清
            SortedList<string, DataRow> gqDishList = QianTai.getGuQingList();
            if (!object.Equals(null, gqDishList))
            {
                for (int i = 0; i < dishTemp.Rows.Count; i++)
                {
                    if (gqDishList.ContainsKey(dishTemp.Rows[i]["UID"].ToString()))
                    {
                        dishTemp.Rows[i]["IsGuQing"] = 1;
                    }
                    else dishTemp.Rows[i]["IsGuQing"] = 0;
                }
            }
            return dishTemp;
        }

        /// <summary>
        /// A reverse-settled order takes its card number from the digits of its table name, and the
        /// method stops there. Otherwise a stored "curtaikahao" other than empty or "-1" is used;
        /// automatic mode resets it to the default when judgeRecalTaiKa reports a new day. Errors
        /// are only logged.
        /// </summary>
        private void initTaiKaHao()
        {
            try
            {
                string defaulttaikahao = Common.getLocalSettings("defaulttaikahao");
                string maxtaikahao = Common.getLocalSettings("maxtaikahao");
                string taikahaoincreament = Common.getLocalSettings("taikahaoautoincreament");
                string curtaikatime = Common.getLocalSettings("curtaikatime");
                string curtaikahao = Common.getLocalSettings("curtaikahao");
                bool taikahaoIncreament = taikahaoincreament == "1";

                if (!object.Equals(null, dishesC.orderInfo) && dishesC.orderInfo.Count > 0 && Convert.ToDecimal(dishesC.orderInfo["FanJieSuanNum"]) > 0)
                {
                    curZhuoTaiHao = Convert.ToInt32(Regex.Replace(dishesC.curOrderZhuoTai["ZhuoTaiName"].ToString(), "[^0-9]+", ""));
                    return;
                }

                if (!string.IsNullOrWhiteSpace(curtaikahao) && curtaikahao != "-1")
                {
                    curZhuoTaiHao = Convert.ToInt32(curtaikahao);
                }

                if (taikahaoIncreament)
                {
                    if (ShouYinManages.judgeRecalTaiKa())
                    {
                        setTaiKaHao(defaulttaikahao);
                    }
                }
                ((KeyBoardButton)orderListC.Controls["btnZhuoTai"]).KeyName = curZhuoTaiHao.ToString();
                ((KeyBoardButton)orderListC.Controls["btnZhuoTai"]).Invalidate();
            }
            catch (Exception ex)
            {
                Log.WriteLog("快餐原生版，初始化桌台出错：" + ex.Message);
            }
        }
    }
}

/*
 * Runs the quick-service cashier screen. It wires events from its child controls (dish type bar,
 * dish grid, modifier panel, order list, keyboard, bottom bar, pay panel and right-hand state
 * panel) to handlers that first move onto the UI thread with Invoke. They then work on one current
 * order, held in dishesC.orderInfo and dishesC.curOrderZhuoTai. Changes are saved through
 * ShouYinManages and QianTai, and RefreshSumPrice reloads the order so the pay panel shows stored
 * totals. Load reads config and calls init, which loads the last open order and rebuilds the list
 * through reloadOrder; it then attaches the handlers and restores the table card number. Checkout
 * in dish_onPayProgress sends, settles, labels, verifies, finishes and prints the order, then
 * advances the card number kept in curZhuoTaiHao and in the local settings curtaikahao and
 * curtaikatime.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using AlsaTec.ShouYin.customerControl;
using AlsaTec.ShouYin.userControl;

namespace AlsaTec.ShouYin
{
    /// <summary>
    /// Keeps no order data of its own: the current order and table row live on dishesC, refund mode
    /// in isTuiCaiState, and the card number in curZhuoTaiHao. Every handler reads and rewrites
    /// these shared fields.
    /// </summary>
    public class FormShouYin : UserControl
    {
        /// <summary>
        /// Index in dishTypeC.Controls recorded by height_onheightProgress when the type bar
        /// expands. dish_onGetDishProgress collapses the bar only when this is above 0 and then
        /// sets it back to -1.
        /// </summary>
        int controlIndex = -1;
        /// <summary>
        /// Height the dish type bar returns to when dish_onGetDishProgress collapses it. It matches
        /// the 50 used by the designer and by FormShouYin_SizeChanged.
        /// </summary>
        int dishTypeControlHeight = 50;
        /// <summary>
        /// Index of the selected line in orderListC's panelDishes, or -1 for none. reloadOrder sets
        /// it to 0 whenever the loaded order has lines, and the ordering and modifier handlers use
        /// it to pick the line to change.
        /// </summary>
        int selectDiahIndex = -1;

        /// <summary>
        /// Read from config ShowPeiCaiMode at load (default 1). It is passed to
        /// ShouYinManages.LoadDish on every dish query, and the value 2 also shrinks the modifier
        /// panel when integration display is off.
        /// </summary>
        int showPeiCaiMode = 0;

        /// <summary>
        /// Read once at load; only the value 1 makes LoadDish mark promotional prices from
        /// cuXiaoDishList.
        /// </summary>
        int isUseShiTeJia = 0;  //是否加载时特价时间菜品特价
        int curZhuoTaiHao = 0;//当前桌台号（用户下一个桌台编号）

        Hashtable cuXiaoDishList = null;//当前营业时间段内启用的促销策略的菜品列表

        /// <summary>
        /// When true, setOrderZhuoTaiKaHao labels the table 打包 with Memo '1'. initInterface sets it
        /// back to false for each new order.
        /// </summary>
        bool isPackaged = false;
        /// <summary>
        /// Loaded from config DianCaiMergeSame at load.
        /// </summary>
        bool isMergeSame = false;

        /// <summary>
        /// Held by the pay, option and ordering handlers, so a checkout, a hold or reverse
        /// settlement, and adding a dish each run as one block. A Monitor lock is re-entrant on the
        /// same thread, so a nested call on the UI thread is not blocked.
        /// </summary>
        object lockObj = new object();

        /// <summary>
        /// True while the current order is in refund mode. It comes from the 退单 toggle or from
        /// reloadOrder's check of the stored amounts. reloadOrder copies it into payC, dishesC and
        /// orderListC, and initInterface clears it.
        /// </summary>
        bool isTuiCaiState = false;
        public FormShouYin()
        {
            InitializeComponent();
        }
        public FormShouYin(int width,int height)
        {
            this.Width = width;
            this.Height = height;
            InitializeComponent();
        }

        /// <summary>
        /// Checkout, raised by the pay panel with the chosen payment type. Under lockObj it checks
        /// that there is an order with lines, sends it, and collects or checks payment by type. It
        /// then sets the card number and guest count, shows change, verifies and binds, prints or
        /// applies the refund, finishes the order, then advances the card number and resets the
        /// screen. Each failing step shows a message or just returns, leaving the order open.
        /// </summary>
        void dish_onPayProgress(PayType payType)
        {
            // Pay events may arrive off the UI thread; Invoke re-runs this method on the control's
            // thread so all control access below happens there.
            if (this.InvokeRequired)
            {
                this.Invoke(new PayControl.PayProgress(dish_onPayProgress), new object[] { payType });
            }
            else
            {
                lock (lockObj)
                {
                    try
                    {

                        SetFocus();
                        // Nothing can be settled without an order, its table row and at least one
                        // ordered line.
                        if (object.Equals(null, dishesC.orderInfo) || object.Equals(null, dishesC.curOrderZhuoTai) || object.Equals(null, orderListC.orderList) || !(orderListC.orderList.Count > 0))
                        {
                            JavaScriptInterop.Instance.showMsg("您还没有点菜 ！");

                            return;
                        }
                        // A failed send ends checkout before any settlement is recorded.
                        if (!ShouYinManages.songdanForOrder(dishesC.orderInfo))
                        {
                            MessageBox.Show("送单失败！", "提示", MessageBoxButtons.OK);
                            return;
                        }

                        // 更多 opens the multi-method dialog, where settlements are added there.
                        // Every other type records at most one settlement in the branches below.
                        if (payType == PayType.更多)
                        {
                            FormMorePay form = new FormMorePay(dishesC.orderInfo, isTuiCaiState, dishesC.curOrderZhuoTai);
                            form.ShowDialog(this);

                            // Totals are refreshed before the dialog result is checked, so the pay
                            // panel shows whatever the dialog stored even when it is cancelled.
                            RefreshSumPrice();
                            if (form.DialogResult != System.Windows.Forms.DialogResult.OK)
                            {
                                return;
                            }


                            // Rebuilds the order list from the stored lines of the current table
                            // so it matches what the dialog left. An empty result ends checkout
                            // here.
                            orderListC.orderList.Clear();
                            List<Dictionary<string, object>> dishList = ShouYinManages.refreshOrderDishesList(dishesC.curOrderZhuoTai["UID"].ToString());

                            if (object.Equals(null, dishList) || dishList.Count < 1) return;
                            foreach (Dictionary<string, object> item in dishList)
                            {
                                orderListC.AddDish(item);
                            }

                            orderListC.AddControls(selectDiahIndex);
                            orderListC.InitPageButton();
                            RefreshSumPrice();

                            // Continues only when the collected total equals the payable total
                            // after parseFormattedFloatNum. For example, 58.00 payable with 50.00
                            // collected stops here.
                            if (Common.parseFormattedFloatNum(Convert.ToDecimal(dishesC.orderInfo["OrderShiJiMoney"])) != ShouYinManages.GetOrderYiShouMoney(dishesC.orderInfo["UID"].ToString()))
                            {
                                MessageBox.Show("尚未付清账单，不能完成结算！", "提示", MessageBoxButtons.OK);
                                return;
                            }
                        }
                        else
                        {
                            // Passes when this order already has a reverse settlement in the
                            // current shift or when checkBanCi succeeds; otherwise checkout ends
                            // without a message.
                            if (!ShouYinManages.existFanJieSuanThisBanCi(dishesC.orderInfo) && !ShouYinManages.checkBanCi()) return;

                            // For single-method payment, the tendered amount ShouDao must cover
                            // the payable ShiShou. For example, 50 tendered against 58 stops here.
                            if (payC.ShouDao < payC.ShiShou)
                            {
                                MessageBox.Show("尚未付清账单，不能完成结算！", "提示", MessageBoxButtons.OK);
                                return;
                            }
                            // A negative stored payable total stops this path with a warning.
                            if (Convert.ToDecimal(dishesC.orderInfo["OrderShiJiMoney"]) < 0)
                            {
                                MessageBox.Show("订单金额异常，请仔细查看订单", "提示", MessageBoxButtons.OK);
                                return;
                            }
                        }
                        // A false return, reported as a failure to compute the 抹零 amount, ends
                        // checkout before any settlement is written.
                        if (!ShouYinManages.calMoLingJieSuanMoney(dishesC.orderInfo["UID"].ToString(), true))
                        {
                            MessageBox.Show("计算结算金额需要抹零的金额失败！", "提示", MessageBoxButtons.OK);
                            return;
                        }

                        // Single-method types expect no settlements yet. If any amount is already
                        // collected, the cashier has to use the settlement screen instead; for
                        // example, 10 already collected with 现金 chosen stops here.
                        decimal totalYiShou = ShouYinManages.GetOrderYiShouMoney(dishesC.orderInfo["UID"].ToString());
                        if (totalYiShou > 0 && payType != PayType.更多)
                        {
                            MessageBox.Show("已添加结算方式，请进入结账界面结算！", "提示", MessageBoxButtons.OK);
                            return;
                        }

                        if (payType == PayType.现金)
                        {
                            // Cash is booked against the special account row named 现金 for the
                            // tendered amount, not the payable one, and addJieSuan also receives
                            // ShiShou. In refund mode the amount is negated, so 20 tendered
                            // becomes -20. A missing account row or a false addJieSuan ends
                            // checkout without a message.
                            DataRow rowCash = QianTai.getSpecialCWKM("现金");
                            decimal money = Math.Abs(payC.ShouDao);
                            if (isTuiCaiState)
                                money = money * -1;
                            if (object.Equals(null, rowCash) || !ShouYinManages.addJieSuan(dishesC.orderInfo, rowCash["UID"].ToString(), rowCash["CWKMName"].ToString(), money, payC.ShiShou, "", "", "", ""))
                            {
                                return;
                            }
                        }
                        else if (payType == PayType.微支付 || payType == PayType.支付宝)
                        {
                            // Mobile payment is refused in refund mode.
                            if (isTuiCaiState)
                            {
                                MessageBox.Show("退单模式下不能使用【" + ((int)payType == 0 ? "支付宝" : "微支付") + "】支付", "提示", MessageBoxButtons.OK);
                                return;
                            }
                            // A payType whose integer value is 0 selects the 支付宝 account and any
                            // other value selects 微支付. The same integer goes to FormMobilePay,
                            // which must close with OK for checkout to continue.
                            DataRow rowOther = QianTai.getSpecialCWKM((int)payType == 0 ? "支付宝" : "微支付");
                            if (object.Equals(null, rowOther))
                            {
                                return;
                            }
                            FormMobilePay mobileFrom = new FormMobilePay(payC.ShouDao, (int)payType, dishesC.orderInfo, rowOther["UID"].ToString());
                            mobileFrom.ShowDialog(this);
                            if (mobileFrom.DialogResult != System.Windows.Forms.DialogResult.OK)
                            {
                                return;
                            }
                        }
                        else if (payType == PayType.会员卡)
                        {
                            // A missing 会员卡 account row ends checkout without a message.
                            DataRow vipRow = QianTai.getSpecialCWKM("会员卡");
                            if (vipRow == null)
                            {
                                return;
                            }
                            // The card dialog receives the payable total after
                            // parseFormattedFloatNum and the account row as a dictionary. Totals
                            // are refreshed before its result is checked, so a cancel still shows
                            // stored changes.
                            FormCardPay vIPForm = new FormCardPay(dishesC.orderInfo, Common.parseFormattedFloatNum(payC.ShiShou), Common.ToDictionary(vipRow), 2);
                            vIPForm.ShowDialog(this);
                            RefreshSumPrice();
                            if (vIPForm.DialogResult != System.Windows.Forms.DialogResult.OK)
                                return;
                        }

                        // Local setting taikahaoautoincreament: "0", which is also the default,
                        // means the cashier types the card number; any other value means numbers
                        // are assigned automatically.
                        bool taiKaHaoAutoIncreament = (JavaScriptInterop.Instance.getLocalSettings("taikahaoautoincreament", "0") == "0" ? false : true);
                        // The card number and guest count are set only on an order's first
                        // settlement. An order with FanJieSuanNum above 0 keeps its existing
                        // label.
                        if (Convert.ToDecimal(dishesC.orderInfo["FanJieSuanNum"]) <= 0)
                        {
                            if (!object.Equals(null, dishesC.curOrderZhuoTai) && !object.Equals(null, dishesC.orderInfo))
                            {
                                // Always writes the label from curZhuoTaiHao first. In manual mode
                                // it is then replaced by the typed number; in auto mode the
                                // guest-count prompt follows.
                                setOrderZhuoTaiKaHao(taiKaHaoAutoIncreament);
                                if (!taiKaHaoAutoIncreament)
                                {

                                    FormEditNum f = new FormEditNum(0, "设置台卡号", "台卡号", EditType.数量, "");
                                    f.ShowDialog(this);
                                    if (f.DialogResult == System.Windows.Forms.DialogResult.OK)
                                    {
                                        // The label is the typed number plus 号, or 打包 or 外卖
                                        // followed by the number when Memo is 1 or 2, as
                                        // setOrderZhuoTaiKaHao just wrote it. For example, 8 on a
                                        // takeaway order gives 外卖8. Cancelling the dialog ends
                                        // checkout.
                                        string content = f.ResultNum.ToString() + "号";
                                        if (dishesC.curOrderZhuoTai["Memo"].ToString() == "1") content = "打包" + f.ResultNum.ToString();
                                        else if (dishesC.curOrderZhuoTai["Memo"].ToString() == "2") content = "外卖" + f.ResultNum.ToString();
                                        bool isSuccess = ShouYinManages.UpdateZhuoTaiName(content, dishesC.orderInfo["UID"].ToString(), dishesC.curOrderZhuoTai["UID"].ToString());
                                        if (!isSuccess)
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

                        // Decides whether change is shown now. The same value is passed to
                        // generateJieZhangDan for the receipt.
                        bool isCalZhaoLing = false;
                        // Change is computed only when QianXiangMode is 2. With QianXiangForCash
                        // set to 1, the order also needs a cash settlement; otherwise any order
                        // qualifies.
                        if (Common.getSystemConfig("QianXiangMode", "1") == "2")
                        {
                            bool isCalForCash = Common.getSystemConfig("QianXiangForCash", "0") == "1";

                            isCalZhaoLing = (!isCalForCash || (isCalForCash && ShouYinManages.isExistCashJieSuan(dishesC.orderInfo["UID"].ToString())));
                            if (isCalZhaoLing)
                            {
                                decimal zhaoLingMoney = ShouYinManages.getZhaoLingMoney(dishesC.orderInfo["UID"].ToString());
                                // && binds tighter than ||. A normal order shows change above
                                // 0.001; a refund order shows it when its absolute value exceeds
                                // 0.001, for example -5.00.
                                if (!isTuiCaiState && zhaoLingMoney > 0.001m || isTuiCaiState && Math.Abs(zhaoLingMoney) > 0.001m)
                                {
                                    JavaScriptInterop.Instance.showMoneyAndIndicator(zhaoLingMoney.ToString(), 4);
                                    FormNotice fn = new FormNotice(NoticeType.找零, zhaoLingMoney);
                                    fn.ShowDialog(this);
                                }
                            }
                        }

                        // A last consistency check of payable total, settlements and line amounts
                        // runs before anything is finalized.
                        if (!QianTai.checkJieSuan(dishesC.orderInfo["UID"].ToString()))
                        {
                            MessageBox.Show("订单实收金额与结算记录金额或菜品金额不匹配，请仔细核对，或重新进入结算界面查看！");
                            return;
                        }
                        //绑定桌台
                        if (!ShouYinManages.setBindedZhuoTai(dishesC.orderInfo["UID"].ToString()))
                        {
                            MessageBox.Show("绑定桌台不成功！");
                            return;
                        }
                        // Normal orders print the send slip; refund orders apply the refund to the
                        // table instead and stop on failure.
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

                        // When FinishOrder fails, nothing below runs: no receipt, no card-number
                        // change and no reset.
                        if (!QianTai.FinishOrder(dishesC.orderInfo["UID"].ToString()))
                        {
                            MessageBox.Show("完成订单出错！", "提示", MessageBoxButtons.OK);
                            return;
                        }
                        else
                        {
                            if (!isTuiCaiState)
                            {
                                // The checkout receipt is printed for normal orders only.
                                PrintMethod pm = new PrintMethod();

                                pm.generateJieZhangDan(dishesC.orderInfo["UID"].ToString(), isCalZhaoLing, false, false, false);
                                if (!object.Equals(pm, null))
                                    pm.printIt();
                            }
                            //设置桌台号
                            if (taiKaHaoAutoIncreament)
                            {
                                // After a first settlement the number advances through
                                // setNextTaiKaHao. After a reverse settlement the stored
                                // curtaikahao is applied again unchanged. In manual mode the
                                // number resets to 0.
                                if (Convert.ToDecimal(dishesC.orderInfo["FanJieSuanNum"]) <= 0)
                                    setNextTaiKaHao();
                                else
                                {
                                    string curUseTaiKaHao = Common.getLocalSettings("curtaikahao");
                                    setTaiKaHao(curUseTaiKaHao);
                                }
                            }
                            else setTaiKaHao("0");
                            // Calls clearKeXian and clearKXFP, then resets the screen.
                            // initInterface clears the finished order before init, so init can
                            // fill the same fields from LoadLastOrder.
                            JavaScriptInterop.Instance.clearKeXian();
                            JavaScriptInterop.Instance.clearKXFP();
                            initInterface();
                            init();
                        }
                    }
                    catch (Exception ex)
                    {
                        // Any exception is shown and logged. The order stays in whatever state the
                        // steps before it reached.
                        MessageBox.Show("快餐原生版结算出错：" + ex.Message, "提示", MessageBoxButtons.OK);
                        Log.WriteLog("快餐原生版结算出错：" + ex.Message);
                    }
                    finally
                    {
                    }
                }
            }
        }

        /// <summary>
        /// Works out the next card number after a checkout. With curZhuoTaiHao 12 and maxtaikahao
        /// 99 the next is 13; at 99 the next value, 100, is over the limit, so defaulttaikahao is
        /// used. A blank or unparsable maxtaikahao leaves the limit at 0, which means no wrap. A
        /// current number of 0 or less also falls back to the default.
        /// </summary>
        private void setNextTaiKaHao()
        {
            if (curZhuoTaiHao > 0)
            {
                string maxtaikahaoStr = Common.getLocalSettings("maxtaikahao");
                int maxtaikahao = 0;
                if (!string.IsNullOrWhiteSpace(maxtaikahaoStr))
                    int.TryParse(maxtaikahaoStr, out maxtaikahao);

                int temp = curZhuoTaiHao + 1;
                if (maxtaikahao > 0 && temp > maxtaikahao)
                {
                    string defaulttaikahao = Common.getLocalSettings("defaulttaikahao");
                    setTaiKaHao(defaulttaikahao);
                }
                else
                    setTaiKaHao(temp.ToString());

            }
            else
            {
                string defaulttaikahao = Common.getLocalSettings("defaulttaikahao"); ;
                setTaiKaHao(defaulttaikahao);
            }
        }


        /// <summary>
        /// Sets curZhuoTaiHao, saves it with the current time as curtaikahao and curtaikatime, and
        /// repaints the card button. The text must parse as an int because int.Parse throws on
        /// blank or non-numeric input, so callers pass "0" rather than a blank.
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
        /// Clears the current order and returns every control to its empty state: the order list,
        /// refund flags, the 退单 button label, the selection, the modifier panel, the pay panel and
        /// the dish grid on its first page. It does not load another order; init does that.
        /// </summary>
        private void initInterface()
        {
            dishesC.orderInfo = null;
            dishesC.curOrderZhuoTai = null;
            orderListC.InitContorl(6);
            
            orderListC.InitOption(-1);
            payC.isTuiCaiState = false;
            dishesC.isTuiCaiState = false;
            isTuiCaiState = false;
            ((KeyBoardButton)bottomC.Controls["btnTuiDan"]).KeyName = "退单";
            bottomC.Controls["btnTuiDan"].Visible = true;
            bottomC.InitButtonSize();
            bottomC.InitButtonState();
            selectDiahIndex = -1;
            dishInnerC.InitDish();
            isPackaged = false;
            payC.Init();
            dishesC.DishTables = LoadDish("", "");
            dishesC.pageIndex = 0;
            dishesC.InitDishes();
        }

        /// <summary>
        /// Asks for the guest count only when IsInputGuestNumForFastFood is 1. The prompt is
        /// prefilled with the order's TotalPeopleNum, or 1 when that is blank. On OK the number
        /// goes into orderInfo and onto the order's first OrderZhuoTai row; cancel or no rows
        /// leaves it unchanged.
        /// </summary>
        void showRenShuDialog()
        {
            int totalPeopleNum = 1;
            if (!string.IsNullOrWhiteSpace(dishesC.orderInfo["TotalPeopleNum"].ToString()))
                totalPeopleNum = Convert.ToInt32(dishesC.orderInfo["TotalPeopleNum"]);
            if (Common.getSystemConfig("IsInputGuestNumForFastFood", "0") == "1")
            {
                FormEditNum f = new FormEditNum(totalPeopleNum, "请输入人数", "人数", EditType.数量, "");
                f.ShowDialog(this);
                if (f.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    // Single quotes in the order UID are doubled before it is placed in the filter
                    // text.
                    List<Dictionary<string, object>> otherZhuoTaiList = ShouYinManages.getEntityList("OrderZhuoTai", "OrderID='" + dishesC.orderInfo["UID"].ToString().Replace("'", "''") + "'", "");

                    if (!object.Equals(null, otherZhuoTaiList) && otherZhuoTaiList.Count > 0)
                    {
                        dishesC.orderInfo["TotalPeopleNum"] = Convert.ToInt32(f.ResultNum);
                        ShouYinManages.updateZTPeopleNum(Convert.ToInt32(f.ResultNum), dishesC.orderInfo["UID"].ToString(), otherZhuoTaiList[0]["UID"].ToString());
                    }
                }
                else return;
            }
        }

        /// <summary>
        /// 更新台卡桌台号
        /// </summary>
        /// <param name="taiKaHaoAutoIncreament"></param>
        private void setOrderZhuoTaiKaHao(bool taiKaHaoAutoIncreament)
        {
            // In auto mode, judgeRecalTaiKa can offer to restart numbering. On Yes, curZhuoTaiHao
            // becomes defaulttaikahao and the stored number and time are updated. The label and
            // Memo are then written from curZhuoTaiHao and saved through setOrderZhuoTaiKaHao.
            if (taiKaHaoAutoIncreament)
            {
                if (ShouYinManages.judgeRecalTaiKa())
                {
                    if (MessageBox.Show("已到第二天开餐时间，是否恢复到默认台卡号，重新计算？", "提示", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                    {
                        string defaulttaikahao = JavaScriptInterop.Instance.getLocalSettings("defaulttaikahao", "");
                        curZhuoTaiHao = Convert.ToInt32(defaulttaikahao);
                        JavaScriptInterop.Instance.setLocalSettings("curtaikahao", defaulttaikahao ?? "");
                        JavaScriptInterop.Instance.setLocalSettings("curtaikatime", System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
                    }
                }
            }
            // Memo is stored as a char: '0' for the dine-in label N号, '2' for 外卖N when orderInfo
            // has isWaiMai 1, and '1' for 打包N when isPackaged is set; number 7 on a takeaway order
            // gives 外卖7. The checkout handler reads it back with ToString().
            dishesC.curOrderZhuoTai["ZhuoTaiName"] = curZhuoTaiHao.ToString() + "号";
            dishesC.curOrderZhuoTai["Memo"] = '0';
            if (dishesC.orderInfo.ContainsKey("isWaiMai") && Convert.ToInt32(dishesC.orderInfo["isWaiMai"]) == 1)
            {
                dishesC.curOrderZhuoTai["ZhuoTaiName"] = "外卖" + curZhuoTaiHao.ToString();
                dishesC.curOrderZhuoTai["Memo"] = '2';
            }
            else if (isPackaged)
            {
                dishesC.curOrderZhuoTai["ZhuoTaiName"] = "打包" + curZhuoTaiHao.ToString();
                dishesC.curOrderZhuoTai["Memo"] = '1';
            }
            ShouYinManages.setOrderTaiKaHao(dishesC.curOrderZhuoTai);
        }


        /// <summary>
        /// Passes a pay-keyboard key to the pay panel as tendered input, but only once the order
        /// list has at least one line button.
        /// </summary>
        void dish_onGetPayKeyBoardProgress(string keyword)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new PayControl.GetPayKeyBoardProgress(dish_onGetPayKeyBoardProgress), new object[] { keyword });
            }
            else
            {
                if (orderListC.Controls["panelDishes"].Controls.Count <= 0)
                {
                    MessageBox.Show("请先点菜", "提示", MessageBoxButtons.OK);
                }
                else
                    payC.SetShouKuan(keyword);
            }

        }

        /// <summary>
        /// Lets the cashier pick a card number from FormZhuoTai. On OK it updates curZhuoTaiHao and
        /// the button text. If an order is loaded and the number is above 0, the table is also
        /// renamed to N号 in storage.
        /// </summary>
        void dish_onShowZhuoTaiProgress()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SelectDishesControl.ShowZhuoTaiProgress(dish_onShowZhuoTaiProgress), new object[] { });
            }
            else
            {
                FormZhuoTai formZhuoTai = new FormZhuoTai();
                formZhuoTai.ShowDialog();
                if (formZhuoTai.DialogResult == System.Windows.Forms.DialogResult.OK)
                {
                    curZhuoTaiHao = formZhuoTai.taiKaHao;
                    ((KeyBoardButton)orderListC.Controls["btnZhuoTai"]).KeyName = formZhuoTai.taiKaHao.ToString();

                    if (curZhuoTaiHao > 0 && !object.Equals(null, dishesC.orderInfo) && !object.Equals(null, dishesC.curOrderZhuoTai))
                        ShouYinManages.UpdateZhuoTaiName(curZhuoTaiHao.ToString() + "号", dishesC.orderInfo["UID"].ToString(), dishesC.curOrderZhuoTai["UID"].ToString());
                }
                SetFocus();
            }
        }


        /// <summary>
        /// Handles the bottom bar's order operations under lockObj: toggling refund mode, holding
        /// the order, taking up a held order, and reverse settlement. Each early return skips the
        /// closing refresh; every case that completes refreshes totals and focus.
        /// </summary>
        void dish_onGetOptionProgress(MainOperationType type, string orderid)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new BottomControl.GetOptionProgress(dish_onGetOptionProgress), new object[] { type, orderid });
            }
            else
            {
                lock (lockObj)
                {
                    try
                    {
                        switch (type)
                        {
                            case MainOperationType.退单:
                                // Toggling refund mode needs a loaded order with lines.
                                if (object.Equals(null, dishesC.orderInfo) || object.Equals(null, dishesC.curOrderZhuoTai) || object.Equals(null, orderListC.orderList) || !(orderListC.orderList.Count > 0))
                                {
                                    JavaScriptInterop.Instance.showMsg("您还没有点菜 ！");
                                    return;
                                }
                                if (!isTuiCaiState)
                                {
                                    // Entering refund mode needs the 快餐退菜 right, or an
                                    // authorisation through FormZheKouRight, and then a
                                    // confirmation; leaving it needs only a confirmation.
                                    if (!ShouYinManages.hasRightBaseUser(Common.getCurrentUser(), "快餐退菜"))
                                    {
                                        FormZheKouRight formZKR = new FormZheKouRight("快餐退菜", "");
                                        formZKR.ShowDialog(this);
                                        if (formZKR.DialogResult != System.Windows.Forms.DialogResult.OK) return;
                                    }
                                    if (MessageBox.Show("您确认进入退单操作？", "提示", MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.Cancel) return;
                                }
                                else
                                {
                                    if (MessageBox.Show("您确认取消退单操作？", "提示", MessageBoxButtons.OKCancel) == System.Windows.Forms.DialogResult.Cancel) return;

                                }

                                // The flag flips before TuiDan runs, so TuiDan receives the new
                                // mode. init then reloads the order, and reloadOrder works the
                                // flag out again from the stored amounts.
                                isTuiCaiState = !isTuiCaiState;
                                if (!ShouYinManages.TuiDan(dishesC.orderInfo["UID"].ToString(), isTuiCaiState))
                                {
                                    MessageBox.Show("退单失败", "提示", MessageBoxButtons.OK);
                                    return;
                                }
                                init();
                                break;
                            case MainOperationType.挂单:
                                if (!object.Equals(null, dishesC.orderInfo) && !object.Equals(null, dishesC.curOrderZhuoTai))
                                {
                                    // Holding is refused for reverse-settled orders, orders
                                    // without lines and refund mode.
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

                                    if (isTuiCaiState)
                                    {
                                        JavaScriptInterop.Instance.showMsg("退单模式不能挂单 ！");
                                        return;
                                    }
                                    // After a successful hold, the current card number is applied
                                    // again, the 提单 button is refreshed and the screen is cleared
                                    // without loading another order.
                                    if (ShouYinManages.guaDan(dishesC.orderInfo["UID"].ToString()))
                                    {
                                        string curtaikahaotemp = Common.getLocalSettings("curtaikahao", "0");
                                        // The setting may be cached blank by an earlier read without a default.
                                        if (string.IsNullOrWhiteSpace(curtaikahaotemp)) curtaikahaotemp = "0";
                                        setTaiKaHao(curtaikahaotemp);
                                        bottomC.RefreshTiDanButton();
                                        JavaScriptInterop.Instance.clearKXFP();
                                        initInterface();
                                    }
                                }
                                else
                                {
                                    JavaScriptInterop.Instance.showMsg("您还没有点菜 ！");
                                }
                                break;
                            case MainOperationType.提单:
                                // An empty list shows a message and still refreshes the 提单 button,
                                // so its state matches storage.
                                List<Dictionary<string, object>> dt = ShouYinManages.getTiDanList();
                                if (object.Equals(null, dt) || dt.Count < 1)
                                {
                                    JavaScriptInterop.Instance.showMsg("您没有可以提取的订单！");
                                    bottomC.RefreshTiDanButton();
                                }
                                else
                                {
                                    // The picker receives the current table and order UIDs, or
                                    // empty strings when none is loaded.
                                    FormList form = new FormList(dt, FormListType.提单, (object.Equals(null, dishesC.curOrderZhuoTai) || dishesC.curOrderZhuoTai.Count <= 0) ? "" : dishesC.curOrderZhuoTai["UID"].ToString(), (object.Equals(null, dishesC.orderInfo) || dishesC.orderInfo.Count <= 0) ? "" : dishesC.orderInfo["UID"].ToString());
                                    form.ShowDialog(this);
                                    // form.index is the chosen row, or -1 on cancel. The chosen
                                    // order becomes current with its first table row, and tiDan
                                    // must succeed before the screen reloads.
                                    if (form.index != -1)
                                    {
                                        dishesC.orderInfo = QianTai.getOrderInfo(dt[form.index]["UID"].ToString());

                                        List<Dictionary<string, object>> orderZhuoTaiList = QianTai.getOrderZhuoTaiList(dishesC.orderInfo["UID"].ToString());
                                        if (orderZhuoTaiList.Count > 0) dishesC.curOrderZhuoTai = orderZhuoTaiList[0];
                                        if (!ShouYinManages.tiDan(dishesC.orderInfo["UID"].ToString()))
                                        {
                                            MessageBox.Show("更新提单出错");
                                            return;
                                        }
                                        reloadOrder();
                                        dt.Clear();
                                    }

                                }
                                break;




                            // orderid is looked up as an OrderZhuoTai key, and its first row's
                            // OrderID gives the order. An order whose Memo is G is taken off hold
                            // first. Then the order becomes current, printQianTaiDanJu receives
                            // [openqianxiang] when QianXiangMode is 1, and the list reloads.
                            case MainOperationType.反结算:


                                if (string.IsNullOrWhiteSpace(orderid)) return;
                                List<Dictionary<string, object>> orderZhuoTaiList1 = QianTai.getOrderZhuoTaiList(orderid);
                                if (!(orderZhuoTaiList1.Count > 0)) return;
                                Dictionary<string, object> row = QianTai.getOrderInfo(orderZhuoTaiList1[0]["OrderID"].ToString());
                                if (object.Equals(null, row)) return;
                                if (row["Memo"].ToString().Equals("G"))
                                {
                                    if (!ShouYinManages.tiDan(row["UID"].ToString()))
                                    {
                                        MessageBox.Show("更新提单出错");
                                        return;
                                    }
                                }
                                dishesC.curOrderZhuoTai = orderZhuoTaiList1[0];
                                dishesC.orderInfo = row;

                                if (Common.getSystemConfig("QianXiangMode", "1") == "1")
                                    ShouYinManages.printQianTaiDanJu("[openqianxiang]");
                                reloadOrder();
                                break;
                        }
                        // Reached only by cases that break out of the switch; early returns skip
                        // the refresh.
                        RefreshSumPrice();
                        SetFocus();
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Handles reverse settlement raised by the right-hand state panel, the same way as the 反结算
        /// case of dish_onGetOptionProgress. Other operation types only refresh totals and focus.
        /// </summary>
        void myBanci_onGetOptionProgress(MainOperationType type, string orderid)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new RightControl.GetOptionProgress(dish_onGetOptionProgress), new object[] { type, orderid });
            }
            else
            {
                lock (lockObj)
                {
                    try
                    {
                        switch (type)
                        {
                            case MainOperationType.反结算:


                                if (string.IsNullOrWhiteSpace(orderid)) return;
                                List<Dictionary<string, object>> orderZhuoTaiList1 = QianTai.getOrderZhuoTaiList(orderid);
                                if (!(orderZhuoTaiList1.Count > 0)) return;
                                Dictionary<string, object> row = QianTai.getOrderInfo(orderZhuoTaiList1[0]["OrderID"].ToString());
                                if (object.Equals(null, row)) return;
                                if (row["Memo"].ToString().Equals("G"))
                                {
                                    if (!ShouYinManages.tiDan(row["UID"].ToString()))
                                    {
                                        MessageBox.Show("更新提单出错");
                                        return;
                                    }
                                }
                                dishesC.curOrderZhuoTai = orderZhuoTaiList1[0];
                                dishesC.orderInfo = row;

                                if (Common.getSystemConfig("QianXiangMode", "1") == "1")
                                    ShouYinManages.printQianTaiDanJu("[openqianxiang]");

                                reloadOrder();
                                break;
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
        }

        /// <summary>
        /// Reloads the grid with dishes matching the keyword across all types, starting from page
        /// 0.
        /// </summary>
        void dish_onLoadDishByKeyBoardProgress(string keyword)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new BottomControl.LoadDishByKeyBoardProgress(dish_onLoadDishByKeyBoardProgress), new object[] { keyword });

            }
            else
            {
                dishesC.DishTables = LoadDish("", keyword);
                dishesC.pageIndex = 0;
                dishesC.InitDishes();
                SetFocus();
            }
        }

        /// <summary>
        /// Swaps the on-screen keyboard and the modifier panel, which share the same area. The
        /// keyboard is widened to panel1 first. The grid is relaid out when the two heights differ,
        /// because the swap changes the space left for it.
        /// </summary>
        void dish_onShowKeyBoardProgress()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new BottomControl.ShowKeyBoardProgress(dish_onShowKeyBoardProgress), new object[] { });
            }
            else
            {
                if (keyBoardC.Visible)
                {
                    keyBoardC.Visible = false;
                    dishInnerC.Visible = true;
                }
                else
                {
                    if (keyBoardC.Width != panel1.Width) keyBoardC.Width = panel1.Width;
                    keyBoardC.Visible = true;
                    dishInnerC.Visible = false;
                }
                if (keyBoardC.Height != dishInnerC.Height)
                {
                    dishesC.RefreshDishes();
                }

                SetFocus();
            }
        }


        /// <summary>
        /// The 关闭 key hides the keyboard and brings back the modifier panel; any other key is sent
        /// to the bottom bar's search text.
        /// </summary>
        void dish_onGetKeyBoardProgress(string keyword)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new KeyBoardControl.GetKeyBoardProgress(dish_onGetKeyBoardProgress), new object[] { keyword });
            }
            else
            {
                if (keyword == "关闭")
                {
                    keyBoardC.Visible = false;
                    dishInnerC.Visible = true;
                }
                else bottomC.SetKeyText(keyword);
                SetFocus();
            }
        }

        /// <summary>
        /// Records the selected order line. With -1 the modifier panel is cleared. With isRefresh
        /// the panel loads the line's Ids, or is cleared when Ids is blank. An index past the last
        /// line button is ignored once stored.
        /// </summary>
        void dish_onGetSelectDishProgress(int index, bool isRefresh)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SelectDishesControl.GetSelectDishProgress(dish_onGetSelectDishProgress), new object[] { index, isRefresh });
            }
            else
            {
                try
                {
                    selectDiahIndex = index;
                    if (selectDiahIndex == -1)
                    {
                        dishInnerC.InitDish();
                        return;
                    }
                    if (!(orderListC.Controls["panelDishes"].Controls.Count > index)) return;
                    DianCaiButton bt = orderListC.Controls["panelDishes"].Controls[index] as DianCaiButton;
                    if (isRefresh)
                    {
                        if (string.IsNullOrWhiteSpace(bt.Ids))
                            dishInnerC.InitDish();
                        else dishInnerC.InitSelectDish(bt.Ids);
                    }
                    SetFocus();
                }
                catch (Exception ex)
                {
                    MessageBox.Show(ex.Message);
                }
            }

        }

        /// <summary>
        /// Applies modifier changes from the modifier panel to the selected line and saves them
        /// against the current order and table. It does nothing when no line is selected or the
        /// list is empty.
        /// </summary>
        void dish_onGetDishInnerProgress(string zfids, string zfnames, string kwids, string kwnames, DataRow innerRow, DishInnerType type, string ids)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DishInnerControl.GetDishInnerProgress(dish_onGetDishInnerProgress), new object[] { zfids, zfnames, kwids, kwnames, innerRow, type, ids });
            }
            else
            {
                if (selectDiahIndex < 0 || !(orderListC.orderList.Count > 0)) return;
                orderListC.UpdateDish(selectDiahIndex, zfids, zfnames, kwids, kwnames, Common.ToDictionary(innerRow), type, ids, dishesC.orderInfo["UID"].ToString(), dishesC.curOrderZhuoTai["UID"].ToString(), true);
                RefreshSumPrice();
                SetFocus();
            }
        }

        /// <summary>
        /// Handles a dish tapped in the grid. A dish with IsPeiCai 1, while a line is selected, is
        /// attached to that line as 配料 and the modifier panel reloads. Otherwise a non-empty
        /// orderZhuoDishID is merged into that existing line, or the dish is added with AddDish at
        /// the current selection index and the panel is cleared.
        /// </summary>
        void dish_dianCaiProgress(Dictionary<string, object> dishes, Dictionary<string, object> baseDish, string orderZhuoDishID)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DishesControl.DianCaiProgress(dish_dianCaiProgress), new object[] { dishes, baseDish, orderZhuoDishID });
            }
            else
            {
                lock (lockObj)
                {
                    try
                    {
                        // Keeps the order list's table id in step with the current table before
                        // any line is added.
                        if (!object.Equals(null, dishesC.curOrderZhuoTai) && !dishesC.curOrderZhuoTai["UID"].ToString().Equals(orderListC.OrderZhuoTaiID))
                            orderListC.OrderZhuoTaiID = dishesC.curOrderZhuoTai["UID"].ToString();
                        if (Convert.ToInt32(baseDish["IsPeiCai"]) == 1 && selectDiahIndex > -1)
                        {
                            orderListC.UpdateDish(selectDiahIndex, "", "", "", "", baseDish, DishInnerType.配料, "", dishesC.orderInfo["UID"].ToString(), dishesC.curOrderZhuoTai["UID"].ToString(),false);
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
        }

        /// <summary>
        /// Expands the dish type bar to the height it reports and remembers which button asked for
        /// it. A height of 0 or less changes nothing but focus.
        /// </summary>
        void height_onheightProgress(int hegith, int controlIndex)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DishTypeControl.GetHeightProgress(height_onheightProgress), new object[] { hegith, controlIndex });
            }
            else
            {
                if (hegith > 0)
                {
                    dishTypeC.Height = hegith;
                    this.controlIndex = controlIndex;
                    dishesC.RefreshDishes();
                }
                SetFocus();
            }

        }

        /// <summary>
        /// Loads the grid for the chosen dish type. If the bar had been expanded, it collapses back
        /// to 50 and the remembered button becomes 更多. That button gets buttonType 1 when the
        /// chosen type sits at or after its index, and IsSelSelf when it is that very button. It is
        /// repainted unless its own type was chosen, in which case IsFillDish is set instead.
        /// </summary>
        void dish_onGetDishProgress(DataTable dt, string currDishID)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new DishTypeControl.GetDishProgress(dish_onGetDishProgress), new object[] { dt, currDishID });
            }
            else
            {
                if (controlIndex > 0)
                {
                    DishTypeButton btn = dishTypeC.Controls[controlIndex] as DishTypeButton;
                    dishTypeC.Height = dishTypeControlHeight;
                    btn.IsMore = true;
                    btn.DishTypeName = "更多";
                    btn.Text = "更多";
                    for (int i = 0; i < dishTypeC.Controls.Count; i++)
                    {
                        if (currDishID == ((DishTypeButton)dishTypeC.Controls[i]).DishTypeID && i >= controlIndex)
                        {
                            btn.buttonType = 1;
                            if (i == controlIndex) btn.IsSelSelf = true;
                        }
                    }
                    if (currDishID != btn.DishTypeID)
                    {
                        btn.Refresh();
                    }
                    else btn.IsFillDish = true;
                    controlIndex = -1;
                }
                dishesC.DishTables = LoadDish(currDishID, "");
                dishesC.pageIndex = 0;
                dishesC.InitDishes();
            }
            SetFocus();
        }

        private void FormShouYin_Load(object sender, EventArgs e)
        {
            showPeiCaiMode = Convert.ToInt32(Common.getSystemConfig("ShowPeiCaiMode", "1"));
            isMergeSame = Common.getSystemConfig("DianCaiMergeSame", "0") == "1";
            int isShowIntegrate = Convert.ToInt32(Common.getSystemConfig("IsShowIntegrate", "0"));
            // Mode 2 without integration display makes the modifier panel 26 pixels shorter;
            // integration display makes it 40 taller, so 180 becomes 220.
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
            // Promotions are fetched once here, so LoadDish uses the same list until the control
            // loads again.
            if (isUseShiTeJia == 1)
                cuXiaoDishList = QianTai.getCurrentCuXiaoDishList();
            // init fills the grid and the last open order before the handlers are attached.
            // initTaiKaHao runs last because it reads the order that init loaded.
            init();
            dishTypeC.onGetHeightProgress += new DishTypeControl.GetHeightProgress(height_onheightProgress);
            dishTypeC.onGetDishProgress += new DishTypeControl.GetDishProgress(dish_onGetDishProgress);
            dishesC.onDianCaiProgress += new DishesControl.DianCaiProgress(dish_dianCaiProgress);
            dishInnerC.onGetDishInnerProgress += new DishInnerControl.GetDishInnerProgress(dish_onGetDishInnerProgress);
            orderListC.onGetSelectDishProgress += new SelectDishesControl.GetSelectDishProgress(dish_onGetSelectDishProgress);
            orderListC.onShowZhuoTaiProgress += new SelectDishesControl.ShowZhuoTaiProgress(dish_onShowZhuoTaiProgress);
            orderListC.onCompleteProgress += new SelectDishesControl.CompleteProgress(dish_onCompleteProgress);
            keyBoardC.onGetKeyBoardProgress += new KeyBoardControl.GetKeyBoardProgress(dish_onGetKeyBoardProgress);
            bottomC.onShowKeyBoardProgress += new BottomControl.ShowKeyBoardProgress(dish_onShowKeyBoardProgress);
            bottomC.onLoadDishByKeyBoardProgress += new BottomControl.LoadDishByKeyBoardProgress(dish_onLoadDishByKeyBoardProgress);
            payC.onOrderZheKouProgress += new JieSuanNewControl.OrderZheKouProgress(dish_onOrderZheKouProgress);
            bottomC.onGetOptionProgress += new BottomControl.GetOptionProgress(dish_onGetOptionProgress);
            payC.onPayProgress += new JieSuanNewControl.PayProgress(dish_onPayProgress);
            stateC.onGetOptionProgress += new RightControl.GetOptionProgress(myBanci_onGetOptionProgress);
            SetFocus();
            initTaiKaHao();
        }

        /// <summary>
        /// Refreshes totals after an order-list operation. After 全删, the selection and modifiers
        /// are cleared and the order is reloaded from storage.
        /// </summary>
        void dish_onCompleteProgress(OptionType type)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new SelectDishesControl.CompleteProgress(dish_onCompleteProgress), new object[] { type });
            }
            else
            {
                RefreshSumPrice();
                SetFocus();
                if (type == OptionType.全删)
                {
                    dishInnerC.InitDish();
                    selectDiahIndex = -1;
                    reloadOrder();
                }
            }
        }

        /// <summary>
        /// Handles discounts under the loaded-order check. selectType 1 opens FormZheKou and, on
        /// OK, rebuilds the list from storage. Any other value opens amount entry for 优免, capped at
        /// the payable total minus the amount collected plus the 优免 already applied: 100 - 30 + 10
        /// = 80.
        /// </summary>
        void dish_onOrderZheKouProgress(int selectType, decimal param)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new JieSuanNewControl.OrderZheKouProgress(dish_onOrderZheKouProgress), new object[] { selectType, param });
            }
            else
            {
                if (object.Equals(null, dishesC.orderInfo) || object.Equals(null, dishesC.curOrderZhuoTai) || object.Equals(null, orderListC.orderList) || !(orderListC.orderList.Count > 0))
                {
                    JavaScriptInterop.Instance.showMsg("您还没有点菜 ！");

                    return;
                }
                if (selectType == 1)
                {
                    FormZheKou form = new FormZheKou(dishesC.orderInfo);
                    form.ShowDialog();
                    if (form.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        RefreshSumPrice();
                        // Only the text before the first '(' of the discount name is shown, so
                        // 会员(9折) shows 会员.
                        payC.ZheKouName = form.zkName.Split('(')[0];

                        orderListC.orderList.Clear();
                        List<Dictionary<string, object>> dishList = ShouYinManages.refreshOrderDishesList(dishesC.curOrderZhuoTai["UID"].ToString());

                        if (object.Equals(null, dishList) || dishList.Count < 1) return;
                        foreach (Dictionary<string, object> item in dishList)
                        {
                            orderListC.AddDish(item);
                        }

                        orderListC.AddControls(selectDiahIndex);
                        orderListC.InitPageButton();
                    }
                }
                else
                {
                    FormEditNum f = new FormEditNum(Common.parseFormattedFloatNum(param), "优免", "金额", EditType.优免, dishesC.orderInfo["UID"].ToString());
                    decimal max = Convert.ToDecimal(dishesC.orderInfo["OrderShiJiMoney"]) - ShouYinManages.GetOrderYiShouMoney(dishesC.orderInfo["UID"].ToString()) +
                        Convert.ToDecimal(dishesC.orderInfo["OrderYouMianMoney"]);
                    f.TotalMoney = Common.parseFormattedFloatNum(max);
                    f.ShowDialog(this);
                    if (f.DialogResult == System.Windows.Forms.DialogResult.OK)
                    {
                        payC.YouMian = f.ResultNum;
                        ShouYinManages.confirmYouMian(f.ResultNum, dishesC.orderInfo);
                        RefreshSumPrice();

                    }
                }
            }
            SetFocus();
        }

        /// <summary>
        /// Recomputes the stored totals and rounding, loads orderInfo again from storage (replacing
        /// the dictionary object), and pushes the amounts to the pay panel. 优惠 is discount plus 优免
        /// plus 抹零: 5 + 2 + 0.5 = 7.5. The default tendered amount is set to the payable total.
        /// Nothing happens without a loaded order.
        /// </summary>
        private void RefreshSumPrice()
        {
            if (!object.Equals(null, dishesC.orderInfo) && dishesC.orderInfo.Count > 0)
            {
                ShouYinManages.UpdateOrderInfo(dishesC.orderInfo["UID"].ToString());
                ShouYinManages.calMoLingJieSuanMoney(dishesC.orderInfo["UID"].ToString(), true);
                dishesC.orderInfo = QianTai.getOrderInfo(dishesC.orderInfo["UID"].ToString());
                payC.YingShou = Convert.ToDecimal(dishesC.orderInfo["OrderYuanShiMoney"]);
                payC.ShiShou = Convert.ToDecimal(dishesC.orderInfo["OrderShiJiMoney"]);
                payC.ZheKou = Convert.ToDecimal(dishesC.orderInfo["OrderZheKouMoney"]);
                payC.YouMian = Convert.ToDecimal(dishesC.orderInfo["OrderYouMianMoney"]);
                payC.YouHui = Convert.ToDecimal(dishesC.orderInfo["OrderZheKouMoney"]) + Convert.ToDecimal(dishesC.orderInfo["OrderYouMianMoney"]) + Convert.ToDecimal(dishesC.orderInfo["OrderMoLingMoney"]);
                payC.SetDefalutShouKuan(Common.parseFormattedFloatNum(Convert.ToDecimal(dishesC.orderInfo["OrderShiJiMoney"])).ToString());
                payC.Controls["panelJieSuan"].Invalidate();
            }
        }

        /// <summary>
        /// Returns keyboard focus to the bottom bar's search box after each action so typed input
        /// lands there.
        /// </summary>
        private void SetFocus()
        {
            bottomC.Select();
            bottomC.Controls["panelSearch"].Controls["txtKeyBoard"].Select();
            bottomC.Controls["panelSearch"].Controls["txtKeyBoard"].Focus();
        }

        /// <summary>
        /// Applies a fixed layout on resize while the control has a size and the pay panel is
        /// neither 270 wide nor 365 tall. Because the pay panel is then set to 350 by 300, later
        /// resizes apply the layout again.
        /// </summary>
        private void FormShouYin_SizeChanged(object sender, EventArgs e)
        {
            if (Width != 0 && Height != 0 && payC.Width != 270 && payC.Height != 365)
            {
                panelLeft.Width = 350;
                panelRight.Width = 65;
                bottomC.Height = 55;
                bottomC.Width = panel1.Width;
                dishInnerC.Height = 180;
                payC.Height = 300;
                payC.Width = 350;
                dishTypeC.Height = 50;
                keyBoardC.Height = 200;
                SetFocus();
            }
        }

        /// <summary>
        /// Resets the grid to all dishes on page 0 and loads the last open order from
        /// LoadLastOrder. When one exists, its table id and order info become current, and
        /// reloadOrder then rebuilds the list. When none exists, the order fields keep their
        /// previous values.
        /// </summary>
        private void init()
        {
            dishesC.DishTables = LoadDish("", "");
            dishesC.pageIndex = 0;
            dishesC.InitDishes();
            dishesC.curOrderZhuoTai = ShouYinManages.LoadLastOrder();
            if (!object.Equals(null, dishesC.curOrderZhuoTai))
            {
                orderListC.OrderZhuoTaiID = dishesC.curOrderZhuoTai["UID"].ToString();
                dishesC.orderInfo = QianTai.getOrderInfo(dishesC.curOrderZhuoTai["OrderID"].ToString());
            }
            reloadOrder();

        }



        /// <summary>
        /// Rebuilds the order list from the current table's stored lines. It sets the card button,
        /// refund mode and the 退单 button, then selects the first line and refreshes totals. Last,
        /// it copies isTuiCaiState into the child controls and refreshes the bar buttons, even when
        /// there are no lines.
        /// </summary>
        private void reloadOrder()
        {
            orderListC.InitContorl(6);
            bottomC.Controls["btnTuiDan"].Visible = true;
            if (!object.Equals(null, dishesC.curOrderZhuoTai))
            {
                List<Dictionary<string, object>> dt = ShouYinManages.refreshOrderDishesList(dishesC.curOrderZhuoTai["UID"].ToString());
                if (!object.Equals(null, dt) && dt.Count > 0)
                {

                    // A reverse-settled order shows its table name with (反) and hides 退单.
                    if (!object.Equals(dishesC.orderInfo, null) && Convert.ToDecimal(dishesC.orderInfo["FanJieSuanNum"]) > 0)
                    {
                        ((KeyBoardButton)orderListC.Controls["btnZhuoTai"]).KeyName = dishesC.curOrderZhuoTai["ZhuoTaiName"].ToString() + "(反)";
                        ((KeyBoardButton)orderListC.Controls["btnZhuoTai"]).Invalidate();
                        // The card number is the digits left after removing non-digits from the
                        // table name, so 打包12 gives 12. Refund mode follows the sign of the
                        // payable total.
                        curZhuoTaiHao = Convert.ToInt32(Regex.Replace(dishesC.curOrderZhuoTai["ZhuoTaiName"].ToString(), "[^0-9]+", ""));
                        isTuiCaiState = Convert.ToDecimal(dishesC.orderInfo["OrderShiJiMoney"]) < 0;
                        bottomC.Controls["btnTuiDan"].Visible = false;
                    }
                    else
                    {
                        // For other orders, refund mode is on when the paid line amounts add up
                        // below zero, for example -18 + 0 = -18, and the button reads 取消退单.
                        decimal totalMoney = dt.Sum(x => Convert.ToDecimal(x["DishPaidMoney"]));
                        if (totalMoney < 0)
                        {
                            isTuiCaiState = true;
                            ((KeyBoardButton)bottomC.Controls["btnTuiDan"]).KeyName = "取消退单";
                        }
                        else
                        {
                            ((KeyBoardButton)bottomC.Controls["btnTuiDan"]).KeyName = "退单";
                            isTuiCaiState = false;
                        }
                        ((KeyBoardButton)bottomC.Controls["btnTuiDan"]).Invalidate();
                    }


                    foreach (Dictionary<string, object> item in dt)
                    {
                        orderListC.AddDish(item);
                    }

                    // The first line is selected and its modifiers are shown.
                    orderListC.AddControls(0);
                    selectDiahIndex = 0;
                    dishInnerC.InitSelectDish(orderListC.orderList[0].Ids);
                    RefreshSumPrice();
                }
            }

            bottomC.Controls["btnMyBanCi"].Visible = false;
            bottomC.Controls["panelSearch"].Visible = true;
            orderListC.InitOption(selectDiahIndex);
            bottomC.InitButtonSize();
            dishesC.isTuiCaiState = isTuiCaiState;
            payC.isTuiCaiState = isTuiCaiState;
            orderListC.isTuiCaiState = isTuiCaiState;
            bottomC.RefreshTiDanButton();
        }

        /// <summary>
        /// Queries dishes for a type and keyword, with single quotes removed from the keyword,
        /// which must not be null. It adds five marker columns with zero or empty defaults, so
        /// every caller can read them. It returns null when the query returns null.
        /// </summary>
        private DataTable LoadDish(string DishTypeID, string keyword)
        {
            keyword = keyword.Replace("'", "");
            DataTable dt = ShouYinManages.LoadDish(DishTypeID, keyword,showPeiCaiMode);
            if (object.Equals(null, dt)) return null;
            else
            {
                DataColumn dc = new DataColumn("IsTeJia", typeof(int));   //添加列
                dc.DefaultValue = 0;
                dt.Columns.Add(dc);

                dc = new DataColumn("TeJiaPrice", typeof(decimal));   //添加列
                dc.DefaultValue = 0;
                dt.Columns.Add(dc);

                dc = new DataColumn("cuxiaoUID", typeof(string));   //添加列
                dc.DefaultValue = "";
                dt.Columns.Add(dc);

                dc = new DataColumn("IsGuQing", typeof(int));   //添加列
                dc.DefaultValue = 0;
                dt.Columns.Add(dc);

                dc = new DataColumn("IsActivity", typeof(int));   //添加列
                dc.DefaultValue = 0;
                dt.Columns.Add(dc);

                // When promotions are enabled and the list is not empty, rows whose UID is a key
                // in cuXiaoDishList get IsTeJia 1, plus the Price and CuXiaoUID of the matching
                // DataRow.
                if (isUseShiTeJia == 1)
                {
                    if (!object.Equals(null, cuXiaoDishList))
                    {
                        if (cuXiaoDishList.Count > 0)
                        {
                            for (int i = 0; i < dt.Rows.Count; i++)
                            {
                                if (cuXiaoDishList.ContainsKey(dt.Rows[i]["UID"].ToString()))
                                {
                                    dt.Rows[i]["IsTeJia"] = 1;
                                    dt.Rows[i]["TeJiaPrice"] = Convert.ToDecimal(((DataRow)cuXiaoDishList[dt.Rows[i]["UID"].ToString()])["Price"]);
                                    dt.Rows[i]["cuxiaoUID"] = ((DataRow)cuXiaoDishList[dt.Rows[i]["UID"].ToString()])["CuXiaoUID"].ToString();
                                }
                                else
                                {
                                    dt.Rows[i]["IsTeJia"] = 0;
                                    dt.Rows[i]["TeJiaPrice"] = 0;
                                    dt.Rows[i]["cuxiaoUID"] = "";
                                }
                            }
                        }
                    }
                }

                // Rows whose UID appears in getGuQingList get IsGuQing 1. A null list leaves every
                // row at the default 0.
                SortedList<string, DataRow> chanping = QianTai.getGuQingList();
                if (!object.Equals(null, chanping))
                {
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        if (chanping.ContainsKey(dt.Rows[i]["UID"].ToString()))
                        {
                            dt.Rows[i]["IsGuQing"] = 1;
                        }
                        else
                            dt.Rows[i]["IsGuQing"] = 0;
                    }
                }

                return dt;
            }

        }


        /// <summary>
        /// 初始化桌台号，判断是否自动增量
        /// </summary>
        private void initTaiKaHao()
        {
            // Restores curZhuoTaiHao at load. A reverse-settled order takes the digits of its
            // table name and returns early. Otherwise the stored curtaikahao is used unless it is
            // blank or -1, and in auto mode judgeRecalTaiKa can reset it to defaulttaikahao.
            // Errors are only logged.
            try
            {
                string defaulttaikahao = Common.getLocalSettings("defaulttaikahao");
                string maxTaiKaHao = Common.getLocalSettings("maxtaikahao");
                string taiKaHaoAutoIncreament = Common.getLocalSettings("taikahaoautoincreament");
                string curTaiKaTime = Common.getLocalSettings("curtaikatime");
                string curTaiKaHao = Common.getLocalSettings("curtaikahao");
                bool isAutoIncreament = (taiKaHaoAutoIncreament == "1");
                if (!object.Equals(null, dishesC.orderInfo) && dishesC.orderInfo.Count > 0 && Convert.ToDecimal(dishesC.orderInfo["FanJieSuanNum"]) > 0)
                {
                    curZhuoTaiHao = Convert.ToInt32(Regex.Replace(dishesC.curOrderZhuoTai["ZhuoTaiName"].ToString(), "[^0-9]+", ""));
                    return;
                }
                // A blank or -1 curtaikahao leaves curZhuoTaiHao at its current value.
                if (!string.IsNullOrWhiteSpace(curTaiKaHao) && curTaiKaHao != "-1")
                {
                    curZhuoTaiHao = Convert.ToInt32(curTaiKaHao);
                }
                if (isAutoIncreament)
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

        #region Component Designer generated code

        /// <summary> 
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose(bool disposing)
        {
            // Disposes the component container only on an explicit Dispose, then lets the base
            // class release the control and its children.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.panelLeft = new System.Windows.Forms.Panel();
            this.orderListC = new AlsaTec.ShouYin.userControl.SelectDishesControl();
            this.payC = new AlsaTec.ShouYin.userControl.JieSuanNewControl();
            this.panelRight = new System.Windows.Forms.Panel();
            this.stateC = new AlsaTec.ShouYin.userControl.RightControl();
            this.jieSuanC = new AlsaTec.ShouYin.userControl.JieSuanControl();
            this.panel1 = new System.Windows.Forms.Panel();
            this.dishesC = new AlsaTec.ShouYin.userControl.DishesControl();
            this.keyBoardC = new AlsaTec.ShouYin.userControl.KeyBoardControl();
            this.dishInnerC = new AlsaTec.ShouYin.userControl.DishInnerControl();
            this.bottomC = new AlsaTec.ShouYin.userControl.BottomControl();
            this.dishTypeC = new AlsaTec.ShouYin.userControl.DishTypeControl();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.BackColor = System.Drawing.Color.Transparent;
            this.panelLeft.Controls.Add(this.orderListC);
            this.panelLeft.Controls.Add(this.payC);
            this.panelLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.panelLeft.Location = new System.Drawing.Point(0, 0);
            this.panelLeft.Name = "panelLeft";
            this.panelLeft.Size = new System.Drawing.Size(350, 600);
            this.panelLeft.TabIndex = 0;
            // 
            // orderListC
            // 
            this.orderListC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(87)))), ((int)(((byte)(87)))));
            this.orderListC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.orderListC.IsKuaiCan = true;
            this.orderListC.isTuiCaiState = false;
            this.orderListC.Location = new System.Drawing.Point(0, 0);
            this.orderListC.Name = "orderListC";
            this.orderListC.OrderZhuoTaiID = null;
            this.orderListC.Size = new System.Drawing.Size(350, 246);
            this.orderListC.TabIndex = 2;
            // 
            // payC
            // 
            this.payC.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.payC.Location = new System.Drawing.Point(0, 246);
            this.payC.Name = "payC";
            this.payC.Size = new System.Drawing.Size(350, 354);
            this.payC.TabIndex = 0;
            // 
            // panelRight
            // 
            this.panelRight.BackColor = System.Drawing.Color.Transparent;
            this.panelRight.Controls.Add(this.stateC);
            this.panelRight.Controls.Add(this.jieSuanC);
            this.panelRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.panelRight.Location = new System.Drawing.Point(1096, 0);
            this.panelRight.Name = "panelRight";
            this.panelRight.Size = new System.Drawing.Size(270, 600);
            this.panelRight.TabIndex = 2;
            // 
            // stateC
            // 
            this.stateC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(50)))), ((int)(((byte)(49)))));
            this.stateC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.stateC.Location = new System.Drawing.Point(0, 0);
            this.stateC.Name = "stateC";
            this.stateC.Size = new System.Drawing.Size(270, 600);
            this.stateC.TabIndex = 2;
            // 
            // jieSuanC
            // 
            this.jieSuanC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(244)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.jieSuanC.Location = new System.Drawing.Point(0, 0);
            this.jieSuanC.Name = "jieSuanC";
            this.jieSuanC.ShengYu = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.jieSuanC.ShiShou = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.jieSuanC.ShouDao = new decimal(new int[] {
            0,
            0,
            0,
            131072});
            this.jieSuanC.Size = new System.Drawing.Size(270, 280);
            this.jieSuanC.TabIndex = 1;
            this.jieSuanC.Visible = false;
            this.jieSuanC.YingShou = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.jieSuanC.YouHui = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.jieSuanC.YouMian = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.jieSuanC.ZhaoLing = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.jieSuanC.ZheKou = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.jieSuanC.ZheKouName = null;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.dishesC);
            this.panel1.Controls.Add(this.keyBoardC);
            this.panel1.Controls.Add(this.dishInnerC);
            this.panel1.Controls.Add(this.bottomC);
            this.panel1.Controls.Add(this.dishTypeC);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(350, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(746, 600);
            this.panel1.TabIndex = 3;
            // 
            // dishesC
            // 
            this.dishesC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(244)))), ((int)(((byte)(248)))));
            this.dishesC.DishTables = null;
            this.dishesC.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dishesC.IsKuaiCan = true;
            this.dishesC.isTuiCaiState = false;
            this.dishesC.Location = new System.Drawing.Point(0, 50);
            this.dishesC.Name = "dishesC";
            this.dishesC.Size = new System.Drawing.Size(746, 115);
            this.dishesC.TabIndex = 6;
            // 
            // keyBoardC
            // 
            this.keyBoardC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(53)))), ((int)(((byte)(48)))), ((int)(((byte)(48)))));
            this.keyBoardC.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.keyBoardC.IsDisplayClose = true;
            this.keyBoardC.Location = new System.Drawing.Point(0, 165);
            this.keyBoardC.Name = "keyBoardC";
            this.keyBoardC.Size = new System.Drawing.Size(746, 200);
            this.keyBoardC.TabIndex = 2;
            this.keyBoardC.Visible = false;
            // 
            // dishInnerC
            // 
            this.dishInnerC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(243)))), ((int)(((byte)(244)))), ((int)(((byte)(248)))));
            this.dishInnerC.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.dishInnerC.Location = new System.Drawing.Point(0, 365);
            this.dishInnerC.Name = "dishInnerC";
            this.dishInnerC.Size = new System.Drawing.Size(746, 180);
            this.dishInnerC.TabIndex = 1;
            // 
            // bottomC
            // 
            this.bottomC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(62)))), ((int)(((byte)(58)))), ((int)(((byte)(57)))));
            this.bottomC.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomC.Location = new System.Drawing.Point(0, 545);
            this.bottomC.Name = "bottomC";
            this.bottomC.Size = new System.Drawing.Size(746, 55);
            this.bottomC.TabIndex = 1;
            // 
            // dishTypeC
            // 
            this.dishTypeC.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(89)))), ((int)(((byte)(87)))), ((int)(((byte)(87)))));
            this.dishTypeC.Dock = System.Windows.Forms.DockStyle.Top;
            this.dishTypeC.Location = new System.Drawing.Point(0, 0);
            this.dishTypeC.Name = "dishTypeC";
            this.dishTypeC.Size = new System.Drawing.Size(746, 50);
            this.dishTypeC.TabIndex = 0;
            // 
            // FormShouYin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.panelRight);
            this.Controls.Add(this.panelLeft);
            this.DoubleBuffered = true;
            this.Name = "FormShouYin";
            this.Size = new System.Drawing.Size(1366, 600);
            this.Load += new System.EventHandler(this.FormShouYin_Load);
            this.SizeChanged += new System.EventHandler(this.FormShouYin_SizeChanged);
            this.panelLeft.ResumeLayout(false);
            this.panelRight.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Panel panelLeft;
        private Panel panelRight;
        private Panel panel1;
        /// <summary>
        /// Modifier and side-dish panel for the selected line; it shares space with keyBoardC.
        /// </summary>
        private DishInnerControl dishInnerC;
        private DishTypeControl dishTypeC;
        /// <summary>
        /// Dish grid; its orderInfo and curOrderZhuoTai fields hold the current order and table row
        /// used by every handler.
        /// </summary>
        private DishesControl dishesC;
        private KeyBoardControl keyBoardC;
        /// <summary>
        /// Pay panel; raises checkout and discount events and shows the totals set by
        /// RefreshSumPrice.
        /// </summary>
        private JieSuanNewControl payC;
        /// <summary>
        /// Designer-created and hidden; no handler here reads it.
        /// </summary>
        private JieSuanControl jieSuanC;
        /// <summary>
        /// Ordered-line list; its panelDishes children are the line buttons indexed by
        /// selectDiahIndex.
        /// </summary>
        private SelectDishesControl orderListC;
        /// <summary>
        /// Bottom bar with the search box that SetFocus targets and the order operation buttons.
        /// </summary>
        private BottomControl bottomC;
        /// <summary>
        /// Right-hand panel; only its reverse-settlement event is handled.
        /// </summary>
        private RightControl stateC;
    }
}

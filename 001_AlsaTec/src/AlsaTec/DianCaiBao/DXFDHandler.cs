/*
 * Handles requests from an ordering device: each class overrides HandleMessage(string[] reqData)
 * and returns reqData[0], a newline, then a status text. reqData[0] is a space-separated header
 * whose second token is the key into ManchineAndUser for the logged-in user. reqData[1] carries
 * the table code, or fixed-width fields for TCHandler. The common path finds an enabled
 * BaseZhuoTai row by ZTCode, then the OrderZhuoTai row that marks the table as open, then either
 * prints a slip through PrintMethod or writes order rows. TCHandler alone does its writes inside a
 * lock and a transaction, and it skips repeated requests through OrderSeqs.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// 打消费单
    /// </summary>
    public class DXFDHandler : AbsDianCaiBaoHandler
    {
        /// <summary>
        /// Checks the login, finds the open table, then picks one of two print layouts from system
        /// config. Each layout has its own right check, and both end in one printIt call on the
        /// same PrintMethod instance.
        /// </summary>
        public override string HandleMessage(string[] reqData)
        {
            // The header must have at least two tokens after empty entries are dropped, because
            // token [1] is the login key. Repeated spaces do not shift the tokens.
            string[] loginRequestHead = reqData[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            if (!ManchineAndUser.ContainsKey(loginRequestHead[1])) return reqData[0] + System.Environment.NewLine + "请先登录!";
            SysGroupUser currentUser = ManchineAndUser[loginRequestHead[1]];

            // Only the first token of reqData[1] is used as the table code and any later tokens
            // are ignored. The else branch at the end runs when reqData[1] is empty or holds only
            // spaces.
            string[] zhuoTaiNoArr = reqData[1].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (null != zhuoTaiNoArr && zhuoTaiNoArr.Length > 0)
            {
                //桌台编号
                var zhuoTaiNo = zhuoTaiNoArr[0];

                //查桌台
                var sqlstr = "SELECT UID,ZTName,TMLCID FROM BaseZhuoTai WHERE ZTCode='" + zhuoTaiNo.Replace("'", "''") + "' AND IsEnable=1";

                // Single quotes in the code are doubled before it goes into the SQL literal, so a
                // code A'1 is sent as 'A''1'. Only enabled tables match, and only the first row is
                // read.
                System.Data.DataTable zhuoTaiDt = JavaScriptInterop.Instance.executeQueryReturnTable(sqlstr, null);

                if (null == zhuoTaiDt || null == zhuoTaiDt.Rows || zhuoTaiDt.Rows.Count == 0)
                {
                    return reqData[0] + System.Environment.NewLine + zhuoTaiNo + "是无效的桌台";
                }


                WriteLine(zhuoTaiDt.Rows[0]["ZTName"]?.ToString() + "尝试打印消费单！");

                string zhuoTaiId = zhuoTaiDt.Rows[0]["UID"].ToString();

                //检查桌台开台状态
                sqlstr = "SELECT * FROM OrderZhuoTai WHERE ZhuoTaiID = '" + zhuoTaiId + "'";

                // An open table has a row in OrderZhuoTai, so no row means the table is not open
                // and nothing is printed.
                System.Data.DataTable zhuoTaiOrderDt = JavaScriptInterop.Instance.executeQueryReturnTable(sqlstr, null);

                if (null == zhuoTaiOrderDt || null == zhuoTaiOrderDt.Rows || zhuoTaiOrderDt.Rows.Count == 0)
                {
                    WriteLine("桌台未开，打印失败！");
                    return reqData[0] + System.Environment.NewLine + "桌台未开，打印失败！";
                }

                // OrderID is used only to close the order, and the OrderZhuoTai UID is what
                // generateKeYongDan receives.
                string orderId = zhuoTaiOrderDt.Rows[0]["OrderID"].ToString();
                string orderZhuoTaiId = zhuoTaiOrderDt.Rows[0]["UID"].ToString();

                PrintMethod pm = new PrintMethod();


                // A config value of "1" selects the generateDuiZhangDan layout. Any other value,
                // including the default "0" when the key is missing, selects generateKeYongDan.
                bool useXfdMode = Common.getSystemConfig("XiaoFeiDanModeForDianCaiBao", "0") == "1";

                //客用单样式
                if (!useXfdMode)
                {
                    if (!QianTai.hasRight(currentUser.UID, currentUser.StoreID, QianTai.E_SYSTEM_RIGHT.客用单))
                    {
                        WriteLine("无权限打印客用单");
                        return reqData[0] + System.Environment.NewLine + "无权限打印客用单！";
                    }
                    // The third argument is true only when IsPrintMobileKYDFromQianTaiPrinter is
                    // "0". With the default "1" it is false.
                    pm.generateKeYongDan(orderZhuoTaiId, 1, Common.getSystemConfig("IsPrintMobileKYDFromQianTaiPrinter", "1").Equals("0"));
                }
                else
                {
                    if (!QianTai.hasRight(currentUser.UID, currentUser.StoreID, QianTai.E_SYSTEM_RIGHT.对账单))
                    {
                        WriteLine("无权限打印对账单");
                        return reqData[0] + System.Environment.NewLine + "无权限打印对账单！";
                    }
                    //消费单样式
                    pm.generateDuiZhangDan(Common.ToDictionary(zhuoTaiOrderDt.Rows[0]), 1, true);

                    // The close runs before pm.printIt(), so with this setting on the order is
                    // already closed when printing starts.
                    if (Common.getSystemConfig("PrintDuiZhangDanRelateCloseOrder", "0").Equals("1"))
                    {
                        JavaScriptInterop.Instance.closeOrderAccount(orderId);
                    }
                }

                // printIt sends whatever the earlier generate call built on this same instance. A
                // fresh PrintMethod would have nothing to print.
                pm.printIt();

                WriteLine("消费单打印成功！");

                return reqData[0] + System.Environment.NewLine + "消费单打印成功！";          

            }
            else
            {
                WriteLine("消费单打印失败！");
                return reqData[0] + System.Environment.NewLine + "消费单打印失败！";
            }
        }
    }

    /// <summary>
    /// 结账单
    /// </summary>
    public class JZHandler : DJZDHandler
    {
    }

    /// <summary>
    /// 客用单
    /// </summary>
    public class DKYDHandler : DJZDHandler
    {
    }

    /// <summary>
    /// 对结账单
    /// </summary>
    public class DJZDHandler : AbsDianCaiBaoHandler
    {
        /// <summary>
        /// Follows the same lookups as DXFDHandler but checks no login and no right, and always
        /// uses the generateDuiZhangDan layout. JZHandler and DKYDHandler add nothing, so they give
        /// exactly this reply.
        /// </summary>
        public override string HandleMessage(string[] reqData)
        {
            string[] zhuoTaiNoArr = reqData[1].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (null != zhuoTaiNoArr && zhuoTaiNoArr.Length > 0)
            {
                //桌台编号
                var zhuoTaiNo = zhuoTaiNoArr[0];
                //查桌台

                var sqlstr = "SELECT UID,ZTName,TMLCID FROM BaseZhuoTai WHERE ZTCode='" + zhuoTaiNo.Replace("'", "''") + "' AND IsEnable=1";

                // Codes are quote-doubled and matched only against enabled tables, as in
                // DXFDHandler.
                System.Data.DataTable zhuoTaiDt = JavaScriptInterop.Instance.executeQueryReturnTable(sqlstr, null);

                if (null == zhuoTaiDt || null == zhuoTaiDt.Rows || zhuoTaiDt.Rows.Count == 0)
                {
                    return reqData[0] + System.Environment.NewLine + zhuoTaiNo + "是无效的桌台";
                }

                WriteLine(zhuoTaiDt.Rows[0]["ZTName"]?.ToString() + "尝试打印结账单！");

                string zhuoTaiId = zhuoTaiDt.Rows[0]["UID"].ToString();

                //检查桌台开台状态
                sqlstr = "SELECT * FROM OrderZhuoTai WHERE ZhuoTaiID = '" + zhuoTaiId + "'";

                // No OrderZhuoTai row for the table means it is not open, and the request ends
                // with a failure text.
                System.Data.DataTable zhuoTaiOrderDt = JavaScriptInterop.Instance.executeQueryReturnTable(sqlstr, null);

                if (null == zhuoTaiOrderDt || null == zhuoTaiOrderDt.Rows || zhuoTaiOrderDt.Rows.Count == 0)
                {
                    WriteLine("桌台未开，打印失败！");
                    return reqData[0] + System.Environment.NewLine + "桌台未开，打印失败！";
                }

                string orderId = zhuoTaiOrderDt.Rows[0]["OrderID"].ToString();

                PrintMethod pm = new PrintMethod();

                // The whole OrderZhuoTai row is passed as a dictionary. The second and third
                // arguments match the ones DXFDHandler passes for this layout.
                pm.generateDuiZhangDan(Common.ToDictionary(zhuoTaiOrderDt.Rows[0]), 1, true);

                // With PrintDuiZhangDanRelateCloseOrder set to "1", the order is closed before
                // printing, just as in DXFDHandler.
                if (Common.getSystemConfig("PrintDuiZhangDanRelateCloseOrder", "0").Equals("1"))
                {
                   JavaScriptInterop.Instance.closeOrderAccount(orderId);
                }

                pm.printIt();

                WriteLine("对帐单打印成功！");

                return reqData[0] + System.Environment.NewLine + "对帐单打印成功！";
            }
            else
            {
                WriteLine("对帐单打印失败！");
                return reqData[0] + System.Environment.NewLine + "对帐单打印失败！";
            }
        }
    }

    /// <summary>
    /// 留双厨
    /// </summary>
    public class LSCHandler : AbsDianCaiBaoHandler
    {
        /// <summary>
        /// Always replies that the feature is unsupported and reads nothing but the header line.
        /// </summary>
        public override string HandleMessage(string[] reqData)
        {
            return reqData[0] + System.Environment.NewLine + "不支持此功能";
        }
    }


    /// <summary>
    /// 退菜
    /// </summary>
    public class TCHandler : AbsDianCaiBaoHandler
    {
        /// <summary>
        /// Returns part of one ordered dish. It parses fixed-width fields, drops a repeated serial
        /// number, and validates the table, order, dish, count and right. It then picks an order
        /// line and recomputes its amounts in memory, and writes the update and a return record in
        /// one transaction with the order recalculation. Errors before the transaction go to the
        /// outer catch, and errors inside it go to the inner catch.
        /// </summary>
        public override string HandleMessage(string[] reqData)
        {
            // The diancaibao local setting is what isUsingBL and isUseCaiPu inspect. It decides
            // both the field layout and how dish codes are matched.
            string diancaibao = Common.getLocalSettings("diancaibao");

            try
            {                
                string[] loginRequestHead = reqData[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (!ManchineAndUser.ContainsKey(loginRequestHead[1])) return reqData[0] + System.Environment.NewLine + "请先登录!";
                SysGroupUser currentUser = ManchineAndUser[loginRequestHead[1]];
                // The user is handed to Common before any lookup or write takes place.
                Common.setDianCaiBaoUser(currentUser);

                string zhuoTaiNo = null;
                string dishCode = null;
                string dishNum = null;
                string tuiCaiReason = null;
                string serialNo = null;

                // Each pair of numbers after reqData[1] is given to getSubString. The table, dish
                // and (in the second layout) serial fields are trimmed, while count and reason are
                // left untrimmed because decimal.TryParse and int.TryParse accept surrounding
                // spaces by default.
                if (isUsingBL(diancaibao))
                {
                    zhuoTaiNo = getSubString(reqData[1], 0, 7).Trim();
                    dishCode = getSubString(reqData[1], 8, 10).Trim();
                    dishNum = getSubString(reqData[1], 19, 8);
                    tuiCaiReason = getSubString(reqData[1], 33, 10);
                    serialNo = getSubString(reqData[1], 52, 8);
                }
                else
                {
                    // This layout uses a wider table field and a shorter dish field than the
                    // first, and puts the serial number further right.
                    zhuoTaiNo = getSubString(reqData[1], 0, 12).Trim();
                    dishCode = getSubString(reqData[1], 13, 6).Trim();
                    dishNum = getSubString(reqData[1], 20, 4);
                    tuiCaiReason = getSubString(reqData[1], 30, 2);
                    serialNo = getSubString(reqData[1], 59, 10).Trim();

                }

                // The check is on unless CheckTuiCaiLSHForDianCaiBao is set to something other
                // than "1". The key has the form <login token>_<yyyyMMdd>_<serial>, so the same
                // serial on a later day is not a repeat.
                if (Common.getSystemConfig("CheckTuiCaiLSHForDianCaiBao", "1").Equals("1"))
                {
                    WriteLine("尝试单菜退单,流水号：" + loginRequestHead[1] + "_" + System.DateTime.Now.ToString("yyyyMMdd") + "_" + serialNo, loginRequestHead[1]);

                    // A repeated key replies with the success text and changes nothing. A device
                    // that resends an already applied return therefore sees success without a
                    // second deduction.
                    if (OrderSeqs.Contains(loginRequestHead[1] + "_" + System.DateTime.Now.ToString("yyyyMMdd") + "_" + serialNo))
                    {
                        WriteLine("单菜退单流水号重复", loginRequestHead[1]);
                        return reqData[0] + System.Environment.NewLine + "退单成功！";
                    }

                }

                //检查桌台编号是否无效
                var sqlstr = "SELECT UID,ZTName,TMLCID,Memo FROM BaseZhuoTai WHERE ZTCode='" + zhuoTaiNo.Replace("'", "''") + "' AND IsEnable=1";

                System.Data.DataTable zhuoTaiDt = JavaScriptInterop.Instance.executeQueryReturnTable(sqlstr, null);
                
                if (null == zhuoTaiDt || null == zhuoTaiDt.Rows || zhuoTaiDt.Rows.Count == 0)
                {
                    WriteLine("单菜退单失败，无效的桌台编号" + zhuoTaiNo,loginRequestHead[1]);
                    return reqData[0] + System.Environment.NewLine + zhuoTaiNo + "是无效的桌台";
                }

                // A locked table is refused before any order lookup is made.
                if (QianTai.IsLockedZhuoTai(zhuoTaiDt.Rows[0]["UID"].ToString()))
                {
                    WriteLine("单菜退单失败，桌台" + zhuoTaiDt.Rows[0]["ZTName"]?.ToString() + "已被锁定", loginRequestHead[1]);
                    return reqData[0] + System.Environment.NewLine + "桌台已被锁定";
                }

                var zhuoTaiId = zhuoTaiDt.Rows[0]["UID"].ToString();

                //检查桌台是否已经开台
                sqlstr = "SELECT * FROM OrderZhuoTai WHERE ZhuoTaiID = '" +zhuoTaiId + "'";

                // This query confirms the table is open, and its first row supplies both OrderID
                // and the OrderZhuoTai UID used further down.
                System.Data.DataTable orderSizeDt = DataManager.Instance.executeQueryReturnTable(sqlstr, null);

                if (null == orderSizeDt || null == orderSizeDt.Rows || orderSizeDt.Rows.Count == 0)
                {
                    WriteLine(zhuoTaiDt.Rows[0]["ZTName"]?.ToString() + "桌台未开台!",loginRequestHead[1]);
                    return reqData[0] + System.Environment.NewLine + "桌台未开台!";
                }

                // The as cast gives null when the column value is not a string, for example
                // DBNull.
                string orderId = orderSizeDt.Rows[0]["OrderID"] as String;

                Dictionary<string,object> orderInfo = QianTai.getOrderInfo(orderId);

                // object.Equals only matches the string "1", so an order whose IsEnterPayQueue is
                // "1" is refused.
                if (null != orderInfo && object.Equals(orderInfo["IsEnterPayQueue"], "1"))
                {
                    WriteLine("单菜退单失败，桌台" + zhuoTaiDt.Rows[0]["ZTName"]?.ToString() + "关联订单已封账", loginRequestHead[1]);
                    return reqData[0] + System.Environment.NewLine + "桌台订单已排队结算";
                }

                // In the second layout a code also matches with its first character removed, so
                // A123 finds DishCode A123 or 123. An empty code makes Substring(1) throw, and the
                // outer catch turns that into the system error reply.
                string whereclause = isUsingBL(diancaibao) ? "DishCode='" + dishCode.Replace("'", "''") + "'" : "DishCode='" + dishCode.Replace("'", "''") + "' OR DishCode='" + dishCode.Substring(1).Replace("'", "''") + "'";

                // BaseDish is filtered in memory, and when several rows match, the first one wins.
                System.Data.DataRow baseDish = BaseDish.Select(whereclause).FirstOrDefault<System.Data.DataRow>();
                string orderDishId = "";
                // This fallback reads the code as a prefix of an OrderZhuoTaiDish UID on this
                // table with DishStatusID 1. The first hit pins the exact order line and resolves
                // its base dish through DishID.
                if (null == baseDish && isUseCaiPu(diancaibao))
                {
                    sqlstr = "SELECT * FROM OrderZhuoTaiDish WHERE OrderZhuoTaiID = '" + orderSizeDt.Rows[0]["UID"]?.ToString()+ "' AND UID like '" + dishCode.Replace("'", "''") +"%' AND DishStatusID = 1";
                    System.Data.DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sqlstr, null);              

                    if (dt.Rows.Count > 0)
                    {
                        orderDishId = dt.Rows[0]["UID"].ToString();
                        baseDish = BaseDish.Select("UID = '" + dt.Rows[0]["DishID"]?.ToString() + "'").FirstOrDefault<System.Data.DataRow>();
                    }
                }

                if (null == baseDish)
                {
                    WriteLine("单菜退单失败,菜品号" + dishCode + "在菜品表中未找到，请检查是否同步基础数据",loginRequestHead[1]);
                    return reqData[0] + System.Environment.NewLine + "单菜退单失败,菜品号" + dishCode + "在菜品表中未找到，请检查是否同步基础数据";
                }

                decimal tuiCaiCount = 0;
                // The count must parse and be above zero, so "0", "-1" or "abc" are rejected.
                if (!decimal.TryParse(dishNum,out tuiCaiCount) || tuiCaiCount <= 0)
                {
                    WriteLine("单菜退单失败，退单菜品数量无效", loginRequestHead[1]);
                    return reqData[0] + System.Environment.NewLine + "退单菜品数量无效";
                }

                //检查菜品权限
                if (!hasRight(currentUser, Common.convertToBool(baseDish["IsCommodity"])))
                {
                    WriteLine("您没有退" + (Common.convertToBool(baseDish["IsCommodity"]) ? "商品" : "菜品")  + "的权限", loginRequestHead[1]);
                    return reqData[0] + System.Environment.NewLine +"您没有退" + (Common.convertToBool(baseDish["IsCommodity"]) ? "商品" : "菜品") +"的权限";
                }

                Dictionary<string, Object> orderDish = null;
                // With no pinned line, the table's lines for this dish are searched twice: first
                // for an exact count, then for the first line with at least that count. Lines of
                // 1, 3 and 2 with a return of 2 give the 2 line, lines of 1 and 3 give the 3 line,
                // and a return of 4 finds nothing, because one return never spans lines.
                if(string.IsNullOrWhiteSpace(orderDishId))
                {
                    List<Dictionary<string, Object>> orderDishList = QianTai.getOrderDishSpecifyDish(orderSizeDt.Rows[0]["UID"].ToString(), baseDish["UID"].ToString(),1);
                    foreach (Dictionary<string, Object> dish in orderDishList)
                    {
                        decimal dishNumber = decimal.Parse(dish["DishNum"].ToString());
                        if (dishNumber == tuiCaiCount)
                        {
                            orderDish = dish;
                            break;
                        }
                    }

                    if (null == orderDish)
                    {
                        foreach (Dictionary<string, Object> dish in orderDishList)
                        {
                            decimal dishNumber = decimal.Parse(dish["DishNum"].ToString());
                            if (dishNumber >= tuiCaiCount)
                            {
                                orderDish = dish;
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // A line pinned by the UID prefix is loaded directly, and its count is not
                    // compared with the return count.
                    orderDish = QianTai.getOrderZhuoTaiDish(orderDishId);
                }

                if (null == orderDish)
                {
                    WriteLine("单菜退单失败，请核实菜品已点份数", loginRequestHead[1]);
                    return reqData[0] + System.Environment.NewLine + "退单菜品数量过多";
                }

                int tuiCaiReasonIndex = 0;

                string tuiCaiDesc = "退菜";

                // The reason is a 1-based index into TuiCaiReason rows, so "03" takes the DicName
                // of row 2. Zero, non-numeric text or an index above the row count keeps the
                // default text.
                if (int.TryParse(tuiCaiReason, out tuiCaiReasonIndex) && tuiCaiReasonIndex > 0 && TuiCaiReason.Rows.Count >= tuiCaiReasonIndex)
                    tuiCaiDesc = TuiCaiReason.Rows[tuiCaiReasonIndex - 1]["DicName"].ToString();             

                // These amounts change only the dictionary until sql1 writes them. Price 12 and
                // count 3 with a return of 1 leave DishNum at 2 and DishTuiCaiNum raised by 1.
                orderDish["DishNum"] = decimal.Parse(orderDish["DishNum"].ToString()) - tuiCaiCount;

                orderDish["DishTuiCaiNum"] = decimal.Parse(orderDish["DishTuiCaiNum"].ToString()) + tuiCaiCount;

                // This comes after the DishNum change, so the recomputed ZuoFa money sees the new
                // count.
                orderDish["DishZuoFaMoney"] = QianTai.calPriceBaseZuoFa(orderDish, orderDish["ZuoFaIDs"].ToString());
            
                // Total is price times the new count plus ZuoFa money, passed through
                // decimalMoneyFormatter and parsed back. The example above gives 24 plus the ZuoFa
                // money.
                orderDish["DishTotalMoney"] = decimal.Parse(Common.decimalMoneyFormatter(decimal.Parse(orderDish["DishPrice"].ToString()) * decimal.Parse(orderDish["DishNum"].ToString()) + decimal.Parse(orderDish["DishZuoFaMoney"].ToString())));

                // The discount is reset and the paid amount set equal to the new total, so any
                // earlier discount on this line is dropped.
                orderDish["DishZheKouMoney"] = 0;

                orderDish["DishPaidMoney"] = orderDish["DishTotalMoney"];
                
                // The lock on the object from DataManager.getLockedDataObject serializes this
                // block with other code that locks the same object. sql1, sql2 and calculateOrder
                // all share one command and transaction, so they commit or roll back together.
                lock (DataManager.getLockedDataObject())
                {

                    IDbConnection con = DataManager.Instance.GetConnection();

                    IDbTransaction trans = JavaScriptInterop.Instance.beginTrans(con);

                    IDbCommand cmd = con.CreateCommand();

                    cmd.Transaction = trans;

                    try
                    {
                        String strDate = System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

                        // Every column the in-memory recompute changed is written back, with
                        // UpdateTime and UpdateUser, for this one line UID.
                        String sql1 = String.Format("UPDATE OrderZhuoTaiDish SET DishNum = {0},DishTuiCaiNum = {1},DishZuoFaMoney={2},DishTotalMoney={3},DishZheKouMoney={4},DishPaidMoney={5},UpdateTime = '{6}',UpdateUser = '{7}' WHERE UID = '{8}'",
                        orderDish["DishNum"], orderDish["DishTuiCaiNum"], orderDish["DishZuoFaMoney"], orderDish["DishTotalMoney"], orderDish["DishZheKouMoney"], orderDish["DishPaidMoney"], strDate, currentUser.UID, orderDish["UID"]);
                         
                        // The return record gets a new GUID and the returned count rather than the
                        // remaining count, with IsPackage as 1 or 0 and an empty
                        // PackageDishDetailID.
                        String sql2 = String.Format(@"INSERT INTO OrderTuiCaiDish(UID,OrderID,StoreID,OrderZhuoTaiID,OrderZhuoTaiDishID,IsPackage,PackageDishDetailID,TuiCaiDesc,DishPrice,DishNum,TZSNum,AddTime,AddUser) VALUES('{0}','{1}',{2},'{3}','{4}',{5},'{6}','{7}',{8},{9},{10},'{11}','{12}')",
                        JavaScriptInterop.Instance.getGuid(), orderId, orderDish["StoreID"], orderDish["OrderZhuoTaiID"], orderDish["UID"], Common.convertToBool(orderDish["IsPackage"]) ? "1" : "0", "", tuiCaiDesc, orderDish["DishPrice"], tuiCaiCount, orderDish["DishTZS"], strDate, currentUser.UID);

                        // calculateOrder runs on the same command, so the order totals are
                        // recomputed inside the transaction and see the updated line.
                        bool flag = DataManager.Instance.executeBatch(cmd, new string[] { sql1, sql2 });

                        //计算订单金额
                        bool flag2 = QianTai.calculateOrder(cmd, orderId);

                        // Only when both steps report true does the code go on to sync, build the
                        // notice, commit, print and record the serial, in that order.
                        if (flag && flag2)
                        {
                            //执行口碑实时推送
                            KouBeiAfterPayManager.Instance.JudgeAndSyncOrder(orderId, false);

                            //打退菜通知单
                            PrintMethod pm = new PrintMethod(cmd);

                            // The notice text is built from dish name, returned count, unit name
                            // and the reason text.
                            String strMessage = "(退)" + orderDish["DishName"]?.ToString() + "-" + tuiCaiCount.ToString() + orderDish["UnitName"]?.ToString()+ " " +tuiCaiDesc;

                            // The notice is built on the transaction's command before commit. The
                            // last argument is true only when local setting autoprintqttc is "1".
                            pm.generateTongZhiDan(orderDish["OrderZhuoTaiID"].ToString(), "退菜通知单", strMessage, orderDish, Common.getLocalSettings("autoprintqttc", "").Equals("1"));

                            JavaScriptInterop.Instance.commitTrans(trans);

                            // Printing comes after commit, so the data change is already stored
                            // when the slip is sent.
                            pm.printIt();

                            // The serial is recorded only after a commit, so a failed attempt can
                            // be resent with the same serial and still be processed.
                            OrderSeqs.Add(loginRequestHead[1] + "_" + System.DateTime.Now.ToString("yyyyMMdd") + "_" + serialNo);

                            WriteLine("成功退单" + orderDish["DishName"]?.ToString() + tuiCaiCount.ToString() + orderDish["UnitName"]?.ToString() + "！");

                            return reqData[0] + System.Environment.NewLine +"成功退单" + orderDish["DishName"]?.ToString() + tuiCaiCount.ToString() + orderDish["UnitName"]?.ToString() + "！";

                        }   
                        else
                        {
                            // After a rollback, control leaves the lock and reaches the generic
                            // failure reply at the end of the method.
                            JavaScriptInterop.Instance.rollbackTrans(trans);
                        }
                    }
                    catch (Exception err)
                    {
                        // Only exceptions inside the transaction land here. They are logged and
                        // given their own database failure reply.
                        JavaScriptInterop.Instance.rollbackTrans(trans);

                        Log.WriteLog("IDianCaiBaoHandler TCHandler : \r\n" + err.ToString());

                        return reqData[0] + System.Environment.NewLine + "退单数据库操作失败";
                    }
                    finally 
                    {
                        // The connection is closed on every path out of the try, including the
                        // early returns inside it.
                        DataManager.Instance.CloseConnection(con);
                    }
                }

            }
            catch (Exception e)
            {
                // Catches failures before the transaction, such as a short header, an empty dish
                // code or an unparseable DishNum value.
                WriteLine("系统错误，单菜退单失败");

                Log.WriteLog("IDianCaiBaoHandler TCHandler:\r\n" + e.ToString());

                return reqData[0] + System.Environment.NewLine + "系统错误，退单失败，请重试!";
            }

            // Reached only when executeBatch or calculateOrder returned false and the transaction
            // was rolled back.
            return reqData[0] + System.Environment.NewLine + "退单失败";
        }

        /// <summary>
        /// Reloads the user row from SysGroupUser by UID rather than using the in-memory object, so
        /// rights changed since login take effect. It reads Rows[0], so the user row must exist.
        /// </summary>
        protected static bool hasRight(SysGroupUser user, bool isCommodity)
        {
            string sql1 = "SELECT * from SysGroupUser where UID = '" + user.UID + "'";
            System.Data.DataTable dt = DataManager.Instance.executeQueryReturnTable(sql1, null);
            return QianTai.hasRight(Common.ToDictionary(dt.Rows[0]), isCommodity ? QianTai.E_SYSTEM_RIGHT.退商品 : QianTai.E_SYSTEM_RIGHT.退菜品);
        }
    }

    /// <summary>
    /// 整桌催菜
    /// </summary>
    public class ZZCCHandler : AbsDianCaiBaoHandler
    {

        /// <summary>
        /// The zzqc path is taken only when isUsingBL is true and local setting usecaipu is "1".
        /// Every other case runs the 催 path below, which has the same structure with a different
        /// notice text.
        /// </summary>
        public override string HandleMessage(string[] reqData)
        {
            string diancaibao = Common.getLocalSettings("diancaibao");

            bool useCaiPu = false;

            if (isUsingBL(diancaibao))
            {
                useCaiPu = Common.getLocalSettings("usecaipu", "0").Equals("1");
            }

            if(useCaiPu)
            {
                return zzqc(reqData);
            }

            else
            {
                string[] loginRequestHead = reqData[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                // Unlike DJZDHandler, this path requires a logged-in user, whose UID and TrueName
                // go into the records and the slip.
                if (!ManchineAndUser.ContainsKey(loginRequestHead[1])) return reqData[0] + System.Environment.NewLine + "请先登录!";
                SysGroupUser currentUser = ManchineAndUser[loginRequestHead[1]];

                string[] zhuoTaiNoArr = reqData[1].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (null != zhuoTaiNoArr && zhuoTaiNoArr.Length > 0)
                {
                    //桌台编号
                    var zhuoTaiNo = zhuoTaiNoArr[0];
                    //查桌台

                    var sqlstr = "SELECT UID,ZTName,TMLCID FROM BaseZhuoTai WHERE ZTCode='" + zhuoTaiNo.Replace("'", "''") + "' AND IsEnable=1";

                    // The lookup is the same quote-doubled ZTCode query on enabled tables used by
                    // the other handlers.
                    System.Data.DataTable zhuoTaiDt = JavaScriptInterop.Instance.executeQueryReturnTable(sqlstr, null);

                    if (null == zhuoTaiDt || null == zhuoTaiDt.Rows || zhuoTaiDt.Rows.Count == 0)
                    {
                        return reqData[0] + System.Environment.NewLine + zhuoTaiNo + "是无效的桌台";
                    }

                    WriteLine(zhuoTaiDt.Rows[0]["ZTName"]?.ToString() + "尝试整桌催菜！", loginRequestHead[1]);

                    string zhuoTaiId = zhuoTaiDt.Rows[0]["UID"].ToString();

                    //检查桌台开台状态
                    sqlstr = "SELECT * FROM OrderZhuoTai WHERE ZhuoTaiID = '" + zhuoTaiId + "'";

                    // No OrderZhuoTai row means the table is not open, and nothing is written.
                    System.Data.DataTable zhuoTaiOrderDt = JavaScriptInterop.Instance.executeQueryReturnTable(sqlstr, null);

                    if (null == zhuoTaiOrderDt || null == zhuoTaiOrderDt.Rows || zhuoTaiOrderDt.Rows.Count == 0)
                    {
                        WriteLine("桌台未开，催菜失败！", loginRequestHead[1]);
                        return reqData[0] + System.Environment.NewLine + "桌台未开，催菜失败！";
                    }

                    string orderId = zhuoTaiOrderDt.Rows[0]["OrderID"].ToString();
                    string orderZhuoTaiId = zhuoTaiOrderDt.Rows[0]["UID"].ToString();

                    // One timestamp is shared by all four statements, so their records and updates
                    // carry the same time.
                    var time = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

                    // Each pending line (DishStatusID 1) of this table is copied into
                    // OrderDishNoticeRecords with Notice '催'. Its previous DishStatusDesc becomes
                    // LastNotice, or '即' when that was empty.
                    var sqlstr1 = "INSERT INTO OrderDishNoticeRecords(StoreID, OrderID, OrderZhuoTaiDishID,OrderPackageDishID, Notice, LastNotice, Bak, AddTime, AddUser) "
                        + "SELECT StoreID,OrderID,UID,'','催',case when DishStatusDesc = '' then '即' else DishStatusDesc end,'','" + time + "','" + currentUser.UID + "' FROM OrderZhuoTaiDish WHERE OrderZhuoTaiID = '" + orderZhuoTaiId + "' AND DishStatusID = 1";

                    // Package detail lines get the same record: their parent dish line goes into
                    // OrderZhuoTaiDishID and their own UID into OrderPackageDishID.
                    var sqlstr2 = "INSERT INTO OrderDishNoticeRecords(StoreID, OrderID, OrderZhuoTaiDishID,OrderPackageDishID, Notice, LastNotice, Bak, AddTime, AddUser) "
                        + "SELECT StoreID,OrderID,OrderZhuoTaiDishID,UID,'催',case when DishStatusDesc = '' then '即' else DishStatusDesc end,'','" + time + "','" + currentUser.UID + "' FROM OrderPackageDishDetail WHERE OrderZhuoTaiID = '" + orderZhuoTaiId + "' AND DishStatusID = 1";

                    // The inserts must run before these updates because they read the old
                    // DishStatusDesc. This dish update is scoped by OrderID with no status filter,
                    // while the inserts and the package update use OrderZhuoTaiID.
                    var sqlstr3 = "UPDATE OrderZhuoTaiDish SET DishStatusDesc='催',UpdateUser='" + currentUser.UID + "',UpdateTime='" + time + "' WHERE OrderID='" + orderId + "'";

                    var sqlstr4 = "UPDATE OrderPackageDishDetail SET DishStatusDesc = '催' WHERE OrderZhuoTaiID = '" + orderZhuoTaiId + "'";

                    // A false result returns the failure text before anything is printed.
                    bool flag = DataManager.Instance.executeBatch(new string[] { sqlstr1, sqlstr2, sqlstr3, sqlstr4 });

                    if (!flag)
                    {
                        WriteLine("催菜失败！", loginRequestHead[1]);
                        return reqData[0] + System.Environment.NewLine + zhuoTaiNo + "催菜失败！";
                    }

                    PrintMethod pm = new PrintMethod();

                    // This overload takes a title, the table name, a text and the user's TrueName,
                    // rather than the order line used by TCHandler.
                    pm.generateTongZhiDan("催菜通知单", zhuoTaiDt.Rows[0]["ZTName"].ToString(), "整桌催菜", currentUser.TrueName);

                    pm.printIt();

                    WriteLine("催菜成功！已经通知厨房", loginRequestHead[1]);

                    return reqData[0] + System.Environment.NewLine + zhuoTaiNo + "催菜成功！" + System.Environment.NewLine + "已经通知厨房";
            
                }
                else
                {
                    WriteLine("催菜失败！",loginRequestHead[1]);
                    return reqData[0] + System.Environment.NewLine + "催菜失败！";
                }
            }
        }

        /// <summary>
        /// Mirrors the 催 path step for step but writes '起菜' as the notice and status, and prints a
        /// 起菜 slip. The same statement order applies: the inserts read the old DishStatusDesc
        /// before the updates overwrite it.
        /// </summary>
        protected string zzqc(string[] reqData)
        {
            string[] loginRequestHead = reqData[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

            if (!ManchineAndUser.ContainsKey(loginRequestHead[1])) return reqData[0] + System.Environment.NewLine + "请先登录!";
            SysGroupUser currentUser = ManchineAndUser[loginRequestHead[1]];

            string[] zhuoTaiNoArr = reqData[1].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (null != zhuoTaiNoArr && zhuoTaiNoArr.Length > 0)
            {
                //桌台编号
                var zhuoTaiNo = zhuoTaiNoArr[0];
                //查桌台

                var sqlstr = "SELECT UID,ZTName,TMLCID FROM BaseZhuoTai WHERE ZTCode='" + zhuoTaiNo.Replace("'", "''") + "' AND IsEnable=1";

                System.Data.DataTable zhuoTaiDt = JavaScriptInterop.Instance.executeQueryReturnTable(sqlstr, null);

                if (null == zhuoTaiDt || null == zhuoTaiDt.Rows || zhuoTaiDt.Rows.Count == 0)
                {
                    return reqData[0] + System.Environment.NewLine + zhuoTaiNo + "是无效的桌台";
                }

                WriteLine(zhuoTaiDt.Rows[0]["ZTName"]?.ToString() + "尝试整桌起菜！",loginRequestHead[1]);

                string zhuoTaiId = zhuoTaiDt.Rows[0]["UID"].ToString();

                //检查桌台开台状态
                sqlstr = "SELECT * FROM OrderZhuoTai WHERE ZhuoTaiID = '" + zhuoTaiId + "'";

                // Uses the same open-table check as the 催 path. No OrderZhuoTai row ends the
                // request before any writes.
                System.Data.DataTable zhuoTaiOrderDt = JavaScriptInterop.Instance.executeQueryReturnTable(sqlstr, null);

                if (null == zhuoTaiOrderDt || null == zhuoTaiOrderDt.Rows || zhuoTaiOrderDt.Rows.Count == 0)
                {
                    WriteLine("桌台未开，起菜失败！",loginRequestHead[1]);
                    return reqData[0] + System.Environment.NewLine + "桌台未开，起菜失败！";
                }

                string orderId = zhuoTaiOrderDt.Rows[0]["OrderID"].ToString();
                string orderZhuoTaiId = zhuoTaiOrderDt.Rows[0]["UID"].ToString();

                var time = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

                // Pending dish lines are copied into OrderDishNoticeRecords with Notice '起菜', and
                // an empty previous status is stored as '即'.
                var sqlstr1 = "INSERT INTO OrderDishNoticeRecords(StoreID, OrderID, OrderZhuoTaiDishID,OrderPackageDishID, Notice, LastNotice, Bak, AddTime, AddUser) "
                    + "SELECT StoreID,OrderID,UID,'','起菜',case when DishStatusDesc = '' then '即' else DishStatusDesc end,'','" + time + "','" + currentUser.UID + "' FROM OrderZhuoTaiDish WHERE OrderZhuoTaiID = '" + orderZhuoTaiId + "' AND DishStatusID = 1";

                var sqlstr2 = "INSERT INTO OrderDishNoticeRecords(StoreID, OrderID, OrderZhuoTaiDishID,OrderPackageDishID, Notice, LastNotice, Bak, AddTime, AddUser) "
                    + "SELECT StoreID,OrderID,OrderZhuoTaiDishID,UID,'起菜',case when DishStatusDesc = '' then '即' else DishStatusDesc end,'','" + time + "','" + currentUser.UID + "' FROM OrderPackageDishDetail WHERE OrderZhuoTaiID = '" + orderZhuoTaiId + "' AND DishStatusID = 1";

                // As in the 催 path, this update is scoped by OrderID, while the package update
                // below uses OrderZhuoTaiID.
                var sqlstr3 = "UPDATE OrderZhuoTaiDish SET DishStatusDesc='起菜',UpdateUser='" + currentUser.UID + "',UpdateTime='" + time + "' WHERE OrderID='" + orderId + "'";

                var sqlstr4 = "UPDATE OrderPackageDishDetail SET DishStatusDesc = '起菜' WHERE OrderZhuoTaiID = '" + orderZhuoTaiId + "'";

                // Failure here returns before the slip is built, so a 起菜 slip is printed only
                // after all four statements report success.
                bool flag = DataManager.Instance.executeBatch(new string[] { sqlstr1, sqlstr2, sqlstr3, sqlstr4 });

                if (!flag)
                {
                    WriteLine("起菜失败！",loginRequestHead[1]);
                    return reqData[0] + System.Environment.NewLine + zhuoTaiNo + "起菜失败！";
                }

                PrintMethod pm = new PrintMethod();

                pm.generateTongZhiDan("起菜通知单", zhuoTaiDt.Rows[0]["ZTName"].ToString(), "整桌起菜", currentUser.TrueName);

                pm.printIt();

                WriteLine("起菜成功！已经通知厨房",loginRequestHead[1]);

                return reqData[0] + System.Environment.NewLine + zhuoTaiNo + "起菜成功！" + System.Environment.NewLine + "已经通知厨房";

            }
            else
            {
                WriteLine("起菜失败！",loginRequestHead[1]);
                return reqData[0] + System.Environment.NewLine + "起菜失败！";
            }

        }
    } 
}

/*
 * Polls a remote handler for third-party channel orders and writes each one into the local POS
 * database as a dine-in order that is already sent, settled and printed. It also reverses orders
 * that were recorded locally and later came back as refunded. HandleOrderNow parses the polled
 * JSON and checks each order's UID and status. It then refunds the order, acknowledges it without
 * changes, or hands it to AddOrder, and finally posts every acknowledged UID to ConfirmOrder in
 * one comma-joined string. AddOrder collects INSERT statements for the order, a virtual table, its
 * dishes, package sub-dishes and settlement rows, and runs them in one transaction together with
 * the send and finish steps. SetOrderRefund undoes a historical order through a fixed sequence of
 * QianTai steps. GenerateTaiKa supplies the virtual table numbers, which restart for each meal
 * period.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace AlsaTec
{
    /// <summary>
    /// 贤合庄掌柜订单处理器
    /// </summary>
    public class TorraTiaOrderHandler : ThirdOrderHandler
    {
        /// <summary>
        /// 构造方法
        /// </summary>
        public TorraTiaOrderHandler()
        {
            // The same enum value is also written as an integer into the Source column of every
            // OrderInfo row that AddOrder creates.
            Type = E_THIRD_DEVELOPER.calvavex;  // 订单类型
            HandlerName = "TorraTiaOrderHandler";    // 订单处理器名称
            // The store ID is read only once, when the handler is constructed, so both URLs keep
            // that store ID for the handler's lifetime.
            RequestOrderUrl = Settings.ApiUrl + "/AjaxHandler.ashx?methodName=QueryOBVIREXOrderHandler&storeid=" + Common.getStoreID();    // 订单请求接口
            ConfirmOrderUrl = Settings.ApiUrl + "/AjaxHandler.ashx?methodName=UpdateReceivedOBVIREXOrder&storeid=" + Common.getStoreID();    // 订单确收接口
        }

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value">原字符串</param>
        /// <returns>转义后的字符串</returns>
        private static string EscapeSql(string value)
        {
            // Doubling single quotes is the only escaping applied to external text placed into SQL
            // strings and DataTable.Select filters; for example A'B becomes A''B, and null is
            // returned unchanged.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 立即处理订单
        /// </summary>
        /// <param name="manner">操作方式（手动、自动）</param>
        /// <param name="jsonStr">订单数据（JSON格式）</param>
        /// <returns>订单数据</returns>
        protected override int HandleOrderNow(E_GET_ORDER_MANNER manner, string jsonStr)
        {
            // This value counts the orders received, not the orders added: it is set to the array
            // length before any order is processed, so a batch of three with one failure still
            // returns 3.
            int rtn = 0;

            // Holding lockObj for the whole batch means a manual fetch and an automatic fetch on
            // this object cannot process orders at the same time.
            lock (lockObj)
            {
                HandleResult hr = Common.ToObject<HandleResult>(jsonStr);
                // If the remote result is not a complete success, nothing is processed, nothing is
                // confirmed and 0 is returned.
                if (hr.completeSuccess())
                {
                    object[] orderDatas = JsonData.ToArray(hr.Data);
                    // Null or empty data also returns 0 without calling ConfirmOrder.
                    if (object.Equals(null, orderDatas) || orderDatas.Length == 0) return 0;
                    rtn = orderDatas.Length;

                    // The user and the dish table are read once per batch and shared by every
                    // AddOrder call in the loop below.
                    Dictionary<string, object> curUser = Common.getCurrentUser();  // 当前登录用户
                    DataTable dishTable = Cache.Instance.GetBaseData("BaseDish");   // 获取本地品项

                    List<string> confirmOrderIds = new List<string>();  // 可以确认收到的订单ID集合

                    // 开始处理订单
                    foreach (object od in orderDatas)
                    {
                        Dictionary<string, object> orderData = od as Dictionary<string, object>;
                        // Entries that are not dictionaries are skipped silently; they are neither
                        // added nor confirmed.
                        if (object.Equals(null, orderData)) continue;


                        // UID is the external identity used for the existence check and for
                        // confirmation, while OrderCode is stored as the local OrderCode and is
                        // the key SetOrderRefund searches by.
                        string orderId = orderData["UID"].ToString();
                        string orderCode = orderData["OrderCode"].ToString();
                        // 判断订单是否已经处理
                        bool isExist = JudgeExistOrder(orderId);
                        // A status of "1" is treated as refunded in both branches below.
                        string orderStatus = orderData["OrderStatus"].ToString();

                        if (isExist)
                        {
                            // For an order already recorded locally, a refunded status triggers
                            // the local reversal with a printed return notice. The UID is
                            // acknowledged only if that reversal succeeds.
                            if (Object.Equals(orderStatus, "1"))
                            {
                                // 订单已退单
                                string error;
                                if (!SetOrderRefund(orderCode, true, out error))
                                    Log.WriteLog("贤合庄订单（" + orderId + "）退单失败：" + error);
                                else
                                    confirmOrderIds.Add(orderData["UID"].ToString());
                            }
                            else
                            {
                                // An order that is already recorded and not refunded is only
                                // acknowledged again, so a repeated delivery never creates a
                                // second local order.
                                confirmOrderIds.Add(orderData["UID"].ToString());
                            }
                            continue;
                        }

                        // 已退单的订单不再处理
                        if (Object.Equals(orderStatus, "1"))
                        {
                            // An order refunded before it was ever recorded is acknowledged and
                            // logged, and nothing is written locally.
                            confirmOrderIds.Add(orderData["UID"].ToString());
                            Log.WriteLog("未接的贤合庄订单（" + orderCode + "）退单");
                            continue;
                        }

                        // 添加订单的程序只有收到查询的订单信息时执行操作
                        if (AddOrder(orderData, curUser, dishTable))
                        {
                            // When AddOrder fails, the UID stays out of the confirmation list;
                            // AddOrder logs the reason itself.
                            confirmOrderIds.Add(orderData["UID"].ToString());
                            Log.WriteLog("贤合庄堂食订单" + orderCode + "处理成功(" + manner.ToString() + ")");
                        }
                    }

                    // 确认已经接单的订单
                    string confirmStr = "";
                    // Joins the collected UIDs with commas; for example a, b, c becomes "a,b,c".
                    foreach (string oid in confirmOrderIds)
                    {
                        if (!string.IsNullOrWhiteSpace(confirmStr)) confirmStr += ",";
                        confirmStr += oid;
                    }
                    // ConfirmOrder is called at most once per batch, and only when at least one
                    // UID was collected.
                    if (!string.IsNullOrWhiteSpace(confirmStr))
                    {
                        ConfirmOrder(confirmStr);
                    }
                }
            }

            return rtn;
        }

        /// <summary>
        /// 添加订单到前台
        /// </summary>
        /// <param name="obvirexOrder">贤合庄订单</param>
        /// <param name="curUser">当前登录用户</param>
        /// <param name="dishTable">本地品项</param>
        /// <returns>是否添加成功</returns>
        private bool AddOrder(Dictionary<string, object> obvirexOrder, Dictionary<string, object> curUser, DataTable dishTable)
        {
            // Set to true only after the transaction has been committed, so false covers every
            // rollback path, including exceptions.
            bool rtn = false;
            // The shared data lock is held for the entire transaction, including the send and
            // print steps after commit.
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = null;
                IDbTransaction trans = null;
                try
                {
                    int storeID = Convert.ToInt32(obvirexOrder["StoreID"]);
                    // Content is a JSON string nested inside the order record and is parsed a
                    // second time. It must contain both orderDetail and dishesDetails, otherwise
                    // the exception is caught below, logged, and the method returns false.
                    Dictionary<string, object> orderContent = Common.ToDictionary(obvirexOrder["Content"].ToString());
                    string originalOrderCode = obvirexOrder["OrderCode"].ToString();  // 原订单号

                    if (!orderContent.ContainsKey("orderDetail") || !orderContent.ContainsKey("dishesDetails"))
                        throw new Exception("贤合庄订单数据格式不正确");

                    JObject orderDetail = (JObject)orderContent["orderDetail"];
                    // actualPay becomes the member settlement amount and the difference from
                    // originPay becomes the discount; for example, originPay 120 and actualPay 100
                    // give vipPrice 100 and discountPrice 20.
                    decimal vipPrice = Convert.ToDecimal(((JValue)orderDetail["actualPay"]).ToString());  // 会员价
                    decimal originalPrice = Convert.ToDecimal(((JValue)orderDetail["originPay"]).ToString());    // 原价
                    decimal discountPrice = Common.parseFormattedFloatNum(originalPrice - vipPrice);  // 优惠的现金价
                    string memo = "";   // 备注

                    // The local order UID is a new 32-character hex GUID, unrelated to the
                    // external UID.
                    string orderID = Guid.NewGuid().ToString("N");
                    // This one timestamp fills every add, update, send and settle time column
                    // written for the order.
                    string updateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    string curUserID = curUser["UID"].ToString();
                    string curUserName = curUser["TrueName"].ToString();

                    // 获取或者计算部分数据
                    string beginTime = obvirexOrder["UID"].ToString();
                    DateTime beginTimeDate;
                    // An unparseable or missing orderTime falls back to the current time, and the
                    // result fills both BeginTime and EndTime.
                    if (!DateTime.TryParse(((JValue)orderDetail["orderTime"]).ToString(), out beginTimeDate))
                        beginTimeDate = DateTime.Now;

                    // The table-number counter, every batched INSERT, the read-backs and the send
                    // and finish calls all go through this one command, so they share the same
                    // transaction.
                    conn = DataManager.Instance.GetConnection();
                    trans = JavaScriptInterop.Instance.beginTrans(conn); // 开启事务
                    IDbCommand cmd = conn.CreateCommand();  // 初始化带事务的命令
                    cmd.Transaction = trans;

                    // The counter is padded to four digits; for example, 7 gives OBVIREX0007,
                    // while 12345 gives OBVIREX12345 with no truncation.
                    string shopTableId = "OBVIREX" + GenerateTaiKa(cmd).ToString().PadLeft(4, '0');   // 构造虚拟的台卡号

                    // Statements are only collected here; executeBatch runs them all together once
                    // the whole order has been built.
                    List<string> sqlList = new List<string>(); // 保存订单SQL语句的集合

                    // 添加订单
                    string addOrderSql = "INSERT INTO [OrderInfo]([UID],[StoreID],[OrderCode],[TMLCID],[IsMember],[IsFromWeb],[PriceType],[TotalPeopleNum],[MemberID],[MemberName],[MemberLevel],[OrderStatus],[PreordainTypeID],[PreordainID],[OrderYuanShiMoney],[OrderCostMoney],[OrderShiJiMoney],[OrderZheKouMoney],[OrderYouMianMoney],[OrderMoLingMoney],[OrderMemberMoney],[FaPiaoMoney],[OrderDesc],[IsMerge] ,[MergeTag],[BeginTime],[EndTime],[FanJieSuanNum],[AddUser],[AddTime],[AddName],[UpdateUser],[UpdateTime],[Memo],[TaiKaHao],[JieSuanUserID],[JieSuanUserName],[JieSuanTime],[BanCiHaoID],[LianTaiMark],[IsWaiMai],[BAK1],[BAK2],[BAK3],[ManagerID],[ManagerName],[IsEnterPayQueue],[BAK4],[BAK5],[OrderFenTanShiShouMoney],[ReportFormat],[Source]) VALUES('" + orderID + "'," + storeID.ToString() + ",'" + EscapeSql(originalOrderCode) + "','',0,1,1,1,'','',0,0,'',''," + originalPrice.ToString() + ",0," + originalPrice.ToString() + ",0,0,0,0,0,'" + memo + "',0,'','" + beginTimeDate.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + beginTimeDate.ToString("yyyy-MM-ddTHH:mm:ss") + "',0,'" + curUserID + "','" + updateTime + "','" + curUserName + "','" + curUserID + "','" + updateTime + "','','','" + curUserID + "','" + curUserName + "','" + updateTime + "','','',1,'','','','','',0,'','',0,0," + ((int)E_THIRD_DEVELOPER.calvavex).ToString() + ")";
                    // The original price fills both the original and actual money columns, the
                    // discount and member columns are zero, and IsFromWeb is 1; of the order
                    // fields, only the order code is escaped.
                    sqlList.Add(addOrderSql);

                    // 添加台桌

                    string orderTableId = Guid.NewGuid().ToString("N");
                    // Each order gets a single table row for one person, with an empty ZhuoTaiID;
                    // only ZhuoTaiName carries the virtual table number.
                    string orderTableSql = "INSERT INTO [OrderZhuoTai]([UID],[StoreID],[OrderID],[ZhuoTaiID],[ZhuoTaiName],[ZTPeopleNum],[ZhuoTaiDishOrder],[Memo],[AddUser],[AddTime],[UpdateUser],[UpdateTime],[WaiterID],[WaiterName],[BAK1],[BAK2])  VALUES('" + orderTableId + "'," + storeID.ToString() + ",'" + orderID + "','','" + shopTableId + "',1,0,'','" + curUserID + "','" + updateTime + "','" + curUserID + "','" + updateTime + "','" + curUserID + "','" + curUserName + "','','')";
                    sqlList.Add(orderTableSql);

                    // 添加菜品
                    JArray dishesDetails = (JArray)orderContent["dishesDetails"];  // 订单详细
                    // Each dishesDetails entry becomes one OrderZhuoTaiDish row, and package
                    // entries also add one detail row per sub-dish.
                    if (((JContainer)dishesDetails).Count > 0)
                    {
                        foreach (JToken od in (IEnumerable<JToken>)dishesDetails)
                        {
                            // A missing isPackage field counts as false, and the flag limits the
                            // local dish lookup to dishes of the same package kind.
                            bool isPackage = (!Object.Equals(null, od["isPackage"])) && Common.convertToBool(od["isPackage"]);
                            // 查询品项ID
                            DataRow[] dishRows = null;
                            // A missing or blank dishID skips the code lookup and goes straight to
                            // the temporary-dish fallback below.
                            if (!Object.Equals(null, od["dishID"]) && !string.IsNullOrWhiteSpace(((JValue)od["dishID"]).ToString()))
                            {
                                // The external dishID is matched against the local DishCode,
                                // limited to enabled dishes.
                                dishRows = dishTable.Select("DishCode = '" + EscapeSql(((JValue)od["dishID"]).ToString()) + "'  AND IsEnable = 1 AND IsPackage = " + (isPackage ? 1 : 0).ToString() + "");
                            }
                            // When nothing matches, the first enabled temporary dish of the same
                            // package kind stands in; if there is none, the exception aborts and
                            // rolls back the whole order.
                            if (Object.Equals(null, dishRows) || dishRows.Length == 0)
                            {
                                // 如果没有匹配的品项，就用自定义品项
                                dishRows = dishTable.Select("IsTemp = 1  AND IsEnable = 1 AND IsPackage = " + (isPackage ? 1 : 0).ToString() + "");
                                if (dishRows.Length == 0) throw new Exception("未找到品项【" + ((JValue)od["dishName"]).ToString() + "】");
                            }
                            // If several rows match, the first one is used.
                            DataRow dish = dishRows[0]; // 唯一的品项

                            // 构造对象
                            string orderZhuoTaiDishId = Guid.NewGuid().ToString("N");
                            // The line total is salePrice × dishNum plus the add-on charge, which
                            // is counted once per line and not per unit; for example, 28 × 2 + 3 =
                            // 59. The same value is written as both total and paid money.
                            decimal dishTotalMoney = Common.parseFormattedFloatNum(Convert.ToDecimal(((JValue)od["salePrice"]).ToString()) * Convert.ToDecimal(((JValue)od["dishNum"]).ToString()) + Convert.ToDecimal(((JValue)od["zuoFaJiaJia"]).ToString()));    // 菜品单品总价（包括做法加价）
                            string qingdan = "";// 清单

                            // The sale price and the dish name come from the channel, while IDs,
                            // type, unit, member price, web price and cost come from the matched
                            // local row. Each line gets a new HuaCaiNum generated through the
                            // transactional command.
                            string addOrderDishSql = "INSERT INTO  OrderZhuoTaiDish(UID, StoreID, OrderID, OrderZhuoTaiID, DishID," +
                            "DishName, DishTypeID,  DishTypeName,UnitID, UnitName, DishNum, DishTuiCaiNum, DishZengSongNum, DishNumOK, DishTZS, DishPrice, DishVIPPrice, DishWebPrice, DishTotalMoney,"+
                            "DishZheKouMoney, DishPaidMoney,DishZuoFaMoney, DishCostMoney,DishTiChengMoney, DishStatusDesc, DishStatusID, WaiterID, WaiterName,"+
                            "IsPackage,BatchID,DishDisplayOrder, ShangCaiShiJian, IsHuaCai,HuaCaiNum, IsTemp, ZuoFaIDs, ZuoFaNames, KouWeiIDS,KouWeiNames, Memo1, Memo2, Memo3, Memo4,"+
                            "Memo5,Memo6, AddUser, AddTime, UpdateUser, UpdateTime,SongDanUserName,SongDanTime,IsTeJia,OriginPrice,ShiTeJiaParam,ActivityMode,ActivityParam,ActivityTimes)"+
                            
                            "VALUES ('" + orderZhuoTaiDishId + "'," + storeID.ToString() + ",'" + orderID + "','" + orderTableId + "','" + dish["UID"].ToString() + "','" + EscapeSql(((JValue)od["dishName"]).ToString()) + "','" + dish["TypeID"].ToString() + "','" + dish["TypeName"].ToString() + "','" + dish["UnitID"].ToString() + "','" + dish["UnitName"].ToString() + "'," + Convert.ToDecimal(((JValue)od["dishNum"]).ToString()).ToString() + ",0,0,0,0," + Convert.ToDecimal(((JValue)od["salePrice"]).ToString()).ToString() + "," + dish["MemberPrice"].ToString() + "," + dish["WebPrice"].ToString() + "," + dishTotalMoney.ToString() + ",0," + dishTotalMoney.ToString() + "," + Common.parseFormattedFloatNum(Convert.ToDecimal(((JValue)od["zuoFaJiaJia"]).ToString())).ToString() + "," + dish["CostMoney"].ToString() + ",0,'',0,'" + curUserID + "','" + curUserName + "'," + (Common.convertToBool(dish["IsPackage"]) ? "1" : "0") + ",1,1,'" + updateTime + "',0,'" + JavaScriptInterop.Instance.generateHuaCaiNumWithCMD(cmd) + "'," + (Common.convertToBool(dish["IsTemp"]) ? "1" : "0") + ",'','" + qingdan + "','','','','" + (Common.convertToBool(dish["ChangeZuofa"]) ? "1" : "0") + "','','','','','" + curUserID + "','" + updateTime + "','" + curUserID + "','" + updateTime + "','" + curUserName + "','" + updateTime + "',0," + dish["SalePrice"].ToString() + ",'',1,'',0)";
                            sqlList.Add(addOrderDishSql);

                            if (isPackage)
                            {
                                // packageDetail is a JSON string that is parsed again into
                                // dictionaries. Sub-dish lookups are limited to non-package dishes
                                // and use the same temporary-dish fallback.
                                List<Dictionary<string, object>> subDishes = Common.ToDictionaryList(od["packageDetail"].ToString());
                                int sunBatchID = 0;
                                // 处理子菜
                                foreach (Dictionary<string, object> subDish in subDishes)
                                {
                                    DataRow[] subDishRows = null;
                                    if (subDish.ContainsKey("dishID") && !string.IsNullOrWhiteSpace(subDish["dishID"].ToString()))
                                    {
                                        subDishRows = dishTable.Select("DishCode = '" + EscapeSql(subDish["dishID"].ToString()) + "'  AND IsEnable = 1 AND IsPackage = 0");
                                    }
                                    if (Object.Equals(null, subDishRows) || subDishRows.Length == 0)
                                    {
                                        // 如果没有匹配的品项，就用自定义品项
                                        subDishRows = dishTable.Select("IsTemp = 1  AND IsEnable = 1 AND IsPackage = 0");
                                        if (subDishRows.Length == 0) throw new Exception("未找到品项【" + subDish["dishName"].ToString() + "】");
                                    }

                                    // The counter starts at 1 for the first sub-dish, and the
                                    // display order is written as counter + 1, so sub-dishes get
                                    // 2, 3, 4 and so on.
                                    sunBatchID += 1;

                                    DataRow subDish1 = subDishRows[0];  // 单个子菜
                                    // The external sub-dish name is preferred, and the local dish
                                    // name is used only when the entry has none.
                                    string subDishName = subDish.ContainsKey("dishName") ? subDish["dishName"].ToString() : subDish1["DishName"].ToString();
                                    // A sub-dish total has no add-on charge, only salePrice ×
                                    // dishNum; for example, 10 × 3 = 30. The row links to its
                                    // parent through OrderZhuoTaiDishID, with the parent local
                                    // dish UID as PackageID.
                                    decimal subUniqueDishTotalMoney = Common.parseFormattedFloatNum(Convert.ToDecimal(subDish["salePrice"]) * Convert.ToDecimal(subDish["dishNum"].ToString()));
                                    string subUniqueQingdan = "";// 清单
                                    // 添加子菜
                                    string addSubDishSql = "INSERT INTO  OrderPackageDishDetail(UID, OrderID, StoreID, OrderZhuoTaiDishID, PackageID," +
                                    "OrderZhuoTaiID, DishID, DishName, DishTypeID, DishTypeName, UnitID, "+
                                    "UnitName, DishNum, IsSelect, DishTuiCaiNum, DishZengSongNum, DishNumOK, DishTZS, DishPrice, DishVIPPrice, DishWebPrice, DishTotalMoney, DishZheKouMoney, DishPaidMoney, DishCostMoney,"+
                                    "DishTiChengMoney, DishStatusDesc, DishStatusID, WaiterID, WaiterName, DishDisplayOrder, ShangCaiShiJian, IfHuaCai,HuaCaiNum, IsTemp, ZuoFaIDs, ZuoFaNames, KouWeiIDS,KouWeiNames,"+
                                    "Memo1, Memo2,Memo3, Memo4,Memo5, AddUser, AddTime, UpdateUser, UpdateTime,SongDanUserName,SongDanTime)"+
                                    
                                    "VALUES ('" + Guid.NewGuid().ToString("N") +"','" + orderID + "'," + storeID.ToString() + ",'" + orderZhuoTaiDishId + "','" + dish["UID"].ToString() + "','" + orderTableId + "','" + subDish1["UID"].ToString() + "','" + EscapeSql(subDishName) + "','" + subDish1["TypeID"].ToString() + "','" + subDish1["TypeName"].ToString() + "','" + subDish1["UnitID"].ToString() + "','" + subDish1["UnitName"].ToString() + "'," + Convert.ToDecimal(subDish["dishNum"].ToString()).ToString() + ",0,0,0,1,0," + Convert.ToDecimal(subDish["salePrice"]).ToString() + "," + subDish1["MemberPrice"].ToString() + "," + subDish1["WebPrice"].ToString() + "," + Common.decimalFormatter(subUniqueDishTotalMoney) + ",0," + Common.decimalFormatter(subUniqueDishTotalMoney) + "," + subDish1["CostMoney"].ToString() + ",0,'',0,'" + curUserID +"','" + curUserName + "'," + (sunBatchID + 1).ToString() + ",'" + updateTime + "',0,'" + JavaScriptInterop.Instance.generateHuaCaiNumWithCMD(cmd) + "'," + (Common.convertToBool(subDish1["IsTemp"]) ? "1" : "0") + ",'','" + subUniqueQingdan + "','','','0','0','','','','" + curUserID + "','" + updateTime + "','" + curUserID + "','" + updateTime + "','','" + updateTime + "')";
                                    sqlList.Add(addSubDishSql);
                                }
                            }
                        }
                    }
                    
                    // If both amounts are zero or less, no settlement rows are written. A negative
                    // discount, where actualPay exceeds originPay, also gets no discount row.
                    if (vipPrice > 0 || discountPrice > 0)
                    {// 结算
                        // 1、添加会员消费结算信息
                        if (vipPrice > 0)
                        {// 优惠后的会员价
                            // The member payment is posted under the account named "calvavex" with
                            // JieSuanOrder 1; a missing account throws and rolls back the whole
                            // order.
                            DataRow circulationAcc = QianTai.getSpecialCWKM("calvavex");
                            if (Object.Equals(null, circulationAcc))
                            {
                                throw new Exception("未找到财务科目【calvavex】");
                            }
                            string addJieSuanSql = "  INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime)  VALUES ('" + Guid.NewGuid().ToString("N") + "'," + storeID.ToString() + ",'" + orderID + "','" + EscapeSql(originalOrderCode) + "','" + circulationAcc["UID"].ToString() + "','" + circulationAcc["CWKMName"].ToString() + "'," + vipPrice.ToString() + ",0," + vipPrice.ToString() + ",0,'',1,1,'','1','','" + curUserID + "','" + updateTime + "','" + curUserID + "','" + updateTime + "')";
                            sqlList.Add(addJieSuanSql);
                        }
                        // 2、添加优惠结算信息
                        if (discountPrice > 0)
                        {// 优惠的现金价
                            // The discount is posted under its own account with JieSuanOrder 2,
                            // and a missing account also aborts the order.
                            DataRow circulationAcc = QianTai.getSpecialCWKM("贤合庄优惠");
                            if (Object.Equals(null, circulationAcc))
                            {
                                throw new Exception("未找到财务科目【贤合庄优惠】");
                            }
                            string addJieSuanSql = "  INSERT INTO OrderJieSuan(UID, StoreID, OrderID, OrderCode, CWKMID, CWKMName, ShouDaoMoney, ZhaoLingMoney, ShiShouMoney, JieSuanType, JieSuanDesc, JieSuanOrder, IsValid, Memo1,Memo2, Memo3, AddUser, AddTime, UpdateUser, UpdateTime)  VALUES ('" + Guid.NewGuid().ToString("N") + "'," + storeID.ToString() + ",'" + orderID + "','" + EscapeSql(originalOrderCode) + "','" + circulationAcc["UID"].ToString() + "','" + circulationAcc["CWKMName"].ToString() + "'," + discountPrice.ToString() + ",0," + discountPrice.ToString() + ",0,'',2,1,'','1','','" + curUserID + "','" + updateTime + "','" + curUserID + "','" + updateTime + "')";
                            sqlList.Add(addJieSuanSql);
                        }
                    }

                    if (sqlList.Count > 0)
                    {
                        // Once the batch succeeds, the dish and sub-dish rows just written are
                        // read back inside the same transaction so they can be passed to the send,
                        // print and sold-out checks.
                        if (DataManager.Instance.executeBatch(cmd, sqlList.ToArray()))
                        {
                            List<Dictionary<string, object>> zhuoTaiDishes = Common.ToDictionaryList(DataManager.Instance.executeQuery(cmd, "SELECT * FROM OrderZhuoTaiDish WHERE OrderID = '" + orderID + "'"));
                            List<Dictionary<string, object>> packageDishDetail = Common.ToDictionaryList(DataManager.Instance.executeQuery(cmd, "SELECT * FROM OrderPackageDishDetail WHERE OrderID = '" + orderID + "'"));

                            // Sending, recording the receipt, preparing the send slip, checking
                            // settlement and finishing all have to succeed before the commit. The
                            // send slip is printed only after commit, so a rollback prints
                            // nothing.
                            if (QianTai.songDanForWeiXin(cmd, zhuoTaiDishes, packageDishDetail))
                            {// 送单（为微信打印机做的单独送单程序）
                                RecordReceivedOrder(cmd, beginTime);
                                // 打印送单单据
                                PrintMethod printMethod = new PrintMethod(cmd);
                                QianTai.setSongDanDanJu(printMethod, orderID, orderTableId, zhuoTaiDishes, packageDishDetail, "calvavex", true);
                                // 完成结账
                                if (QianTai.checkJieSuan(cmd, orderID) && QianTai.FinishOrder(cmd, orderID))
                                {// 确认订单完成送单结账操作
                                    DataManager.Instance.CommitTrans(trans);  // 提交事务

                                    // 打印单据
                                    printMethod.printIt();

                                    rtn = true;

                                    // The checkout bill uses a separate PrintMethod without the
                                    // transactional command, and is generated only after the
                                    // commit.
                                    PrintMethod print = new PrintMethod();
                                    print.generateJieZhangDan(orderID, false, false, true, false);
                                    print.printIt();
                                    

                                    // 检测是否有过孤清的菜
                                    if (QianTai.checkUploadGuQing(zhuoTaiDishes, packageDishDetail)) JavaScriptInterop.Instance.uploadGuQing();
                                }
                            }
                        }
                    }

                    // Any step above that returns false leaves rtn false and rolls back here, so
                    // the order stays unconfirmed.
                    if (!rtn) JavaScriptInterop.Instance.rollbackTrans(trans);  // 未完成则回滚事务
                }
                catch (Exception ex)
                {
                    Log.WriteLog("ShangYouOrderHandler AddTangShi():" + ex.ToString());
                    // trans is still null if the exception happened before the transaction began,
                    // so the rollback is skipped in that case.
                    if (!object.Equals(null, trans)) JavaScriptInterop.Instance.rollbackTrans(trans);   // 回滚事务
                }
                finally
                {
                    // The connection is closed on every path, including early failures and
                    // exceptions.
                    if (!object.Equals(null, conn)) DataManager.Instance.CloseConnection(conn); // 回收数据库连接
                }

            }

            return rtn;
        }

        /// <summary>
        /// 设置订单退单
        /// </summary>
        /// <param name="orderCode">订单号</param>
        /// <param name="isPrint">是否打印退菜单</param>
        /// <param name="errorMsg">错误信息</param>
        /// <returns>退单结果</returns>
        protected override bool SetOrderRefund(string orderCode, bool isPrint, out string errorMsg)
        {
            errorMsg = "";
            bool rtn = false;
            // The order is looked up only in HisOrderInfo by its escaped order code; if no row is
            // found, the method returns false with a message before any lock is taken.
            string qHisOrder = "SELECT  *  FROM HisOrderInfo WHERE OrderCode = '" + EscapeSql(orderCode) + "'";
            DataTable dtHisOrder = DataManager.Instance.executeQueryReturnTable(qHisOrder, null);
            if (!(dtHisOrder.Rows.Count > 0))
            {
                errorMsg = "未找到贤合庄订单：" + orderCode;
                return false;
            }

            // If several history rows share the code, the first one is used.
            Dictionary<string, object> HisOrder = Common.ToDictionary(dtHisOrder.Rows[0]);
            string orderID = HisOrder["UID"].ToString();

            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = null;
                IDbTransaction trans = null;
                try
                {
                    conn = DataManager.Instance.GetConnection();
                    IDbCommand cmd = conn.CreateCommand();  // 初始化带事务的命令
                    cmd.Transaction = trans;

                    // 1、反结算
                    if (!QianTai.FanJieSuan(cmd, HisOrder, "贤合庄退单", out errorMsg)) return false;

                    // 2、退单
                    if (!QianTai.Refund(cmd, orderID, out errorMsg)) return false;

                    // 3、退菜
                    if (QianTai.TuiCaiAll(cmd, orderID, "贤合庄退单"))
                    {
                        // The return notice is printed as soon as TuiCaiAll succeeds, before the
                        // settlement checks below.
                        if (isPrint) QianTai.PrintTuiCaiTongZhi(orderID, "贤合庄退单");
                    }
                    else
                    {
                        errorMsg = "退菜失败";
                        return false;
                    }

                    // 4、结算
                    if (QianTai.updateOrderInfo(cmd, orderID) && QianTai.checkJieSuan(cmd, orderID))
                    {
                        if (QianTai.FinishOrder(cmd, orderID))
                        {// 确认订单完成退单操作
                            // rtn becomes true only here; every other outcome leaves it false for
                            // the finally block.
                            DataManager.Instance.CommitTrans(trans);  // 提交事务
                            rtn = true;

                            // 清空班次的数据缓存
                            QianTai.UpdateHasJieBanData(HisOrder["BanCiHaoID"].ToString());

                        }
                        else errorMsg = "未能完成结算";
                    }
                    else errorMsg = "数据异常";
                }
                catch (Exception ex)
                {
                    Log.WriteLog("TorraTiaOrderHandler FanJieSuan() : \r\n" + ex.ToString());
                    // The exception message becomes errorMsg, which HandleOrderNow writes to the
                    // log.
                    errorMsg = ex.Message;
                }
                finally
                {
                    if (!Object.Equals(null, trans) && !rtn) DataManager.Instance.RollbackTrans(trans); // 回滚事务
                    DataManager.Instance.CloseConnection(conn); // 回收数据库连接
                }
            }



            return rtn;
        }

        /// <summary>
        /// 生成贤合庄专用台号
        /// </summary>
        /// <param name="cmd">SQLite命令</param>
        /// <returns>台号</returns>
        private int GenerateTaiKa(IDbCommand cmd)
        {
            // 查找上一单的台号
            Dictionary<string, object> localParams = Common.getLocalParams(cmd, "OBVIREXTaiKa");

            // The first time this runs, with no stored parameter yet, the counter is stored as 1
            // and 1 is returned.
            if (Object.Equals(null, localParams))
            {
                // 【初始化】没找到本地临时数据，插入台卡1，并返回
                Common.setLocalParams(cmd, "OBVIREXTaiKa", "1");
                return 1;
            }
            else
            {// 本地有台卡号
                DateTime lastOrderDate = QianTai.getCanBieDate(Convert.ToDateTime(localParams["UpdateTime"]));    // 参照餐别日期
                DateTime curDatetime = QianTai.getCanBieDate(DateTime.Now);    // 参照餐别日期

                // If the last update belongs to an earlier meal-period date than now, the counter
                // restarts at 1.
                if (lastOrderDate.CompareTo(curDatetime) < 0)
                {// 不是同一个餐别
                    Common.setLocalParams(cmd, "OBVIREXTaiKa", "1");
                    return 1;
                }

                // 在当前台卡号基础上自动加1
                int taika = 1;
                // If the stored value is not a number, TryParse leaves 0 and the increment gives
                // 1; a stored 7 in the same meal period gives 8, which is saved back through the
                // command.
                int.TryParse(localParams["Value"].ToString(), out taika);
                taika++;
                Common.setLocalParams(cmd, "OBVIREXTaiKa", taika.ToString());
                return taika;
            }
        }
    }
}

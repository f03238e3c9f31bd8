/*
 * Handles a send-order request from a terminal: it parses the JSON, checks login and duplicate
 * sends, resolves the table, opens the table automatically when configured, prices each dish,
 * stores the dish rows and package detail rows, and then hands the order to printing.
 * HandleMessage drives the whole flow. getDishList turns the menu array into code-to-quantity
 * counts, and KaiTai creates the order and table rows when a table has no open record. The shared
 * state is the login map ManchineAndUser and the set of processed send keys OrderSeqs. Every reply
 * is a JSON object with Type "XF", where Result "1" means the dishes were stored and "0" means
 * they were not.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json.Linq;

//送单处理器
namespace AlsaTec.DianCaiBao.KYJ
{
    /// <summary>
    /// Request handler for type "XF" sends; it reads the ManchineAndUser, OrderSeqs, BaseDish and
    /// BasePackageDish members of its base class.
    /// </summary>
    public class XFHandler : AbsDianCaiBaoHandler
    {
        /// <summary>
        /// Only reqData[0] is read, as a JSON object with IP, Time, Trade, Menu and CardNum. Only
        /// Trade "1" (dine-in) is processed, and every other value gets the unsupported reply at
        /// the end.
        /// </summary>
        public override string HandleMessage(string[] reqData)
        {
            // Declared outside the try so that the catch block can still echo the IP. If parsing
            // fails before the IP is read, the reply carries an empty IP.
            string cashierIp = "";
            try
            {
                // The cast fails when the payload is not a JSON object. A missing IP, Time, Trade
                // or CardNum key makes the following ToString calls throw, so each of these cases
                // ends in the generic failure reply from the catch block.
                JObject json = (JObject)Newtonsoft.Json.JsonConvert.DeserializeObject(reqData[0]);
                //终端IP
                cashierIp = json.GetValue("IP").ToString().Trim();
                // A terminal must be in the login map before it can send, and the map is keyed by
                // terminal IP.
                if (!ManchineAndUser.ContainsKey(cashierIp))
                    return Common.ToJsonString(new { Type = "XF", IP = cashierIp, Result = "0", CardNum = "0", OrderCode = "", PrintData = "", ResultDesc = "请先登录！" });
                SysGroupUser user = ManchineAndUser[cashierIp];
                //每次下发的时间戳
                string time = json.GetValue("Time").ToString().Trim();
                if (OrderSeqs.Contains(cashierIp + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" + time))
                {
                    WriteLine("送单流水号重复", cashierIp + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" + time);
                    return Common.ToJsonString(new { Type = "XF", IP = cashierIp, Result = "0", CardNum = "0", OrderCode = "", PrintData = "", ResultDesc = "流水号重复！" });
                }
                //送单类型 1:堂食
                string trade = json.GetValue("Trade").ToString().Trim();
                //菜品列表
                SortedList<string, decimal> dishes = getDishList(json.GetValue("Menu") as JArray);
                //菜品为空则不下单直接返回
                if (dishes.Count <= 0)
                {
                    // This is reached when Menu is missing or null, or when all its entries were
                    // skipped. Nothing is written to the database on this path.
                    WriteLine("未获取到有效菜品", cashierIp);
                    return Common.ToJsonString(new { Type = "XF", IP = cashierIp, Result = "0", CardNum = "0", OrderCode = "", PrintData = "", ResultDesc = "未获取到菜品" });
                }

                //堂食
                if (trade.Equals("1"))
                {
                    //桌台线下Uid
                    string zhuoTaiCode = Common.To32(json.GetValue("CardNum").ToString().Trim()).Replace("\0", "");
                    // Automatic opening is on only when the local setting is exactly "1". Any
                    // other value, including a missing one, requires the table to be opened
                    // beforehand.
                    string autoKaitai = Common.getLocalSettings("autokaitai");
                    bool isAutoKaitai = "1".Equals(autoKaitai);
                    //桌台信息
                    string query = "SELECT UID,ZTName,TMLCID,Memo FROM BaseZhuoTai WHERE ZTCode='" + zhuoTaiCode.Replace("'", "''") + "' AND IsEnable=1";
                    // The card number from the request is matched against ZTCode, and only enabled
                    // tables are found. Single quotes in the code were doubled so it stays one SQL
                    // string literal.
                    DataTable tab = JavaScriptInterop.Instance.executeQueryReturnTable(query, null);
                    if (object.Equals(tab, null) || object.Equals(tab.Rows, null) || tab.Rows.Count == 0)
                    {
                        WriteLine("送单失败，无效的桌台编号" + zhuoTaiCode, cashierIp);
                        return Common.ToJsonString(new { Type = "XF", IP = cashierIp, Result = "0", CardNum = "0", OrderCode = "", PrintData = "", ResultDesc = "无效桌台！" });
                    }

                    //桌台是否被锁定
                    if (object.Equals(tab.Rows[0]["Memo"], "1"))
                    {
                        WriteLine("送单失败，桌台" + tab.Rows[0]["ZTName"]?.ToString() + "已被锁定", cashierIp);
                        return Common.ToJsonString(new { Type = "XF", IP = cashierIp, Result = "0", CardNum = "0", OrderCode = "", PrintData = "", ResultDesc = "桌台已被锁定" });
                    }

                    // The table's UID links it to its open record in OrderZhuoTai. A table with no
                    // such row has not been opened.
                    string zhuoTaiID = tab.Rows[0]["UID"].ToString();
                    query = "SELECT * FROM OrderZhuoTai WHERE ZhuoTaiID = '" + zhuoTaiID + "'";
                    //检查桌台是否开台
                    DataTable zt = JavaScriptInterop.Instance.executeQueryReturnTable(query, null);
                    // With no open record, the request either fails or, when automatic opening is
                    // set, creates one through KaiTai.
                    if (object.Equals(zt, null) || object.Equals(zt.Rows, null) || zt.Rows.Count == 0)
                    {
                        //如果未配置自动开台
                        if (!isAutoKaitai)
                        {
                            WriteLine(tab.Rows[0]["ZTName"]?.ToString() + "桌台未开，请先开台!", cashierIp);
                            return Common.ToJsonString(new { Type = "XF", IP = cashierIp, Result = "0", CardNum = "0", OrderCode = "", PrintData = "", ResultDesc = "请先开台！" });
                        }
                        //设置了自动开台
                        if (!KaiTai(tab.Rows[0], user, cashierIp))
                            return Common.ToJsonString(new { Type = "XF", IP = cashierIp, Result = "0", CardNum = "0", OrderCode = "", PrintData = "", ResultDesc = "自动开台失败" });
                    }
                    //重新查询桌台开台信息
                    zt = JavaScriptInterop.Instance.executeQueryReturnTable(query, null);
                    if (object.Equals(zt, null) || object.Equals(zt.Rows, null) || zt.Rows.Count == 0)
                    {
                        return Common.ToJsonString(new { Type = "XF", IP = cashierIp, Result = "0", CardNum = "0", OrderCode = "", PrintData = "", ResultDesc = "自动开台失败" });
                    }
                    //订单ID
                    string orderID = zt.Rows[0]["OrderID"] as string;
                    //订单是否已封账
                    Dictionary<string, object> order = QianTai.getOrderInfo(orderID);
                    // An order whose IsEnterPayQueue is "1" counts as sealed for payment and
                    // accepts no more dishes. If no order info is found, this check lets the send
                    // through.
                    if (!object.Equals(order, null) && object.Equals(order["IsEnterPayQueue"], "1"))
                    {
                        WriteLine("送单失败，桌台" + tab.Rows[0]["ZTName"]?.ToString() + "关联订单已封账", cashierIp);
                        return Common.ToJsonString(new { Type = "XF", IP = cashierIp, Result = "0", CardNum = "0", OrderCode = "", PrintData = "", ResultDesc = "桌台已封账结算" });
                    }

                    //餐台UID
                    string orderZhuoTaiID = zt.Rows[0]["UID"].ToString();
                    //订单菜品JSON集合
                    List<string> dishJQ = new List<string>();
                    //大单菜品集合
                    List<Dictionary<string, object>> ZhuoTaiDishs = new List<Dictionary<string, object>>();
                    //大单菜品套餐明细列表
                    List<string> packageDishTemps = new List<string>();
                    //大单菜品套餐明细列表
                    List<Dictionary<string, object>> packageDishs = new List<Dictionary<string, object>>();
                    //当前单序号
                    int disOrder = 0;
                    //点菜日志
                    string diancaiLog = "";
                    //沽清日志
                    string guqingLog = "";
                    // Dishes are visited in the SortedList's key order, not in menu order, so
                    // display numbers follow the sorted codes.
                    foreach (string dish in dishes.Keys)
                    {
                        //菜品信息
                        DataRow dishRow = AbsDianCaiBaoHandler.BaseDish.Select("DishCode='" + dish.Substring(1, 5) + "'").FirstOrDefault();
                        // An unknown code is logged and skipped, and the rest of the send
                        // continues without it.
                        if (object.Equals(null, dishRow))
                        {
                            WriteLine("在菜品列表中未找到菜品编码【" + dish + "】，请检查是否同步基础数据", cashierIp);
                            continue;
                        }
                        // The counter is raised before the sold-out check, so a sold-out dish
                        // still uses up a display number. This leaves gaps in the sequence.
                        disOrder++;
                        //是否沽清
                        string DishJQ;
                        // The sold-out check receives the requested quantity. A dish that cannot
                        // be served has its message added to the sold-out log and is left out of
                        // the order, while the other dishes still go through.
                        if (QianTai.hasGuQingDish(dishRow["UID"].ToString(), float.Parse(dishes[dish].ToString()), out DishJQ))
                        {
                            if (!string.IsNullOrEmpty(guqingLog.Trim())) guqingLog += ",";
                            guqingLog += DishJQ;
                            continue;
                        }
                        //当前时间
                        string nowTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                        //订单菜品表记录
                        Dictionary<string, object> ZhuoTaiDish = new Dictionary<string, object>();
                        ZhuoTaiDish["UID"] = JavaScriptInterop.Instance.getGuid();
                        ZhuoTaiDish["StoreID"] = user.StoreID;
                        ZhuoTaiDish["OrderID"] = orderID;
                        ZhuoTaiDish["OrderZhuoTaiID"] = orderZhuoTaiID;
                        //菜品
                        ZhuoTaiDish["DishID"] = dishRow["UID"];
                        ZhuoTaiDish["DishName"] = dishRow["DishName"];
                        ZhuoTaiDish["DishTypeID"] = dishRow["TypeID"];
                        ZhuoTaiDish["DishTypeName"] = dishRow["TypeName"];
                        ZhuoTaiDish["UnitID"] = dishRow["UnitID"];
                        ZhuoTaiDish["UnitName"] = dishRow["UnitName"];
                        ZhuoTaiDish["DishNum"] = dishes[dish];
                        ZhuoTaiDish["DishTuiCaiNum"] = 0;
                        ZhuoTaiDish["DishZengSongNum"] = 0;
                        // DishNumOK is false only for dishes whose ChangeWeight flag is set.
                        ZhuoTaiDish["DishNumOK"] = !Common.convertToBool(dishRow["ChangeWeight"]);
                        ZhuoTaiDish["DishTZS"] = 0;
                        //菜品金额
                        ZhuoTaiDish["OriginPrice"] = dishRow["SalePrice"];
                        string TeJiaInfo = "";
                        //计算菜品特价
                        ZhuoTaiDish["DishZheKouMoney"] = 0;//初始特价优惠为零
                        // getDishPrice returns the effective price for this table. It also reports
                        // whether a special price applied and returns the description of that
                        // special price.
                        decimal DishPrice = QianTai.getDishPrice(zhuoTaiID, dishRow["UID"].ToString(), out bool isTeJia, out TeJiaInfo);
                        //如果是新特价模式
                        if (isTeJia && Common.getSystemConfig("IsUseShiTeJiaNewMode", "0").Equals("1"))
                        {
                            ZhuoTaiDish["DishPrice"] = ZhuoTaiDish["OriginPrice"];
                            ZhuoTaiDish["DishVIPPrice"] = DishPrice;
                            ZhuoTaiDish["DishZheKouMoney"] = Common.parseFormattedFloatNum((Convert.ToDecimal(ZhuoTaiDish["DishPrice"]) - DishPrice) * Convert.ToDecimal(ZhuoTaiDish["DishNum"]));
                        }
                        else
                        {
                            // Outside the new mode, the effective price becomes the unit price and
                            // no discount is recorded. With the same numbers, DishPrice is 25, the
                            // total is 50, the discount is 0 and the paid amount is 50.
                            ZhuoTaiDish["DishPrice"] = DishPrice;
                            ZhuoTaiDish["DishVIPPrice"] = ZhuoTaiDish["DishPrice"];
                        }
                        ZhuoTaiDish["IsTeJia"] = isTeJia;
                        ZhuoTaiDish["ShiTeJiaParam"] = isTeJia ? TeJiaInfo : "";
                        // This assignment replaces the DishVIPPrice set in either branch above. A
                        // special-price dish takes its DishPrice, and any other dish takes the
                        // catalogue MemberPrice.
                        ZhuoTaiDish["DishVIPPrice"] = isTeJia ? ZhuoTaiDish["DishPrice"] : dishRow["MemberPrice"];
                        ZhuoTaiDish["DishWebPrice"] = dishRow["WebPrice"];
                        ZhuoTaiDish["DishZuoFaMoney"] = 0;
                        // The total is unit price times quantity plus the cooking-method
                        // surcharge, which is always 0 at this point. The result passes through
                        // Common.parseFormattedFloatNum.
                        ZhuoTaiDish["DishTotalMoney"] = Common.parseFormattedFloatNum(decimal.Parse(ZhuoTaiDish["DishPrice"].ToString()) * decimal.Parse(ZhuoTaiDish["DishNum"].ToString())
                            + int.Parse(ZhuoTaiDish["DishZuoFaMoney"].ToString()));
                        // The paid amount is the total minus the discount. It differs from the
                        // total only in the new special-price mode.
                        ZhuoTaiDish["DishPaidMoney"] = Common.parseFormattedFloatNum(Convert.ToDecimal(ZhuoTaiDish["DishTotalMoney"]) - Convert.ToDecimal(ZhuoTaiDish["DishZheKouMoney"]));
                        //菜品成本和提成
                        ZhuoTaiDish["DishCostMoney"] = decimal.Parse(dishRow["CostMoney"].ToString());
                        // The commission falls back to zero only when the TiChengPrice value is
                        // null.
                        ZhuoTaiDish["DishTiChengMoney"] = !object.Equals(dishRow["TiChengPrice"], null) ? decimal.Parse(dishRow["TiChengPrice"].ToString()) : decimal.Zero;
                        //菜品状态
                        ZhuoTaiDish["DishStatusDesc"] = "";
                        ZhuoTaiDish["DishStatusID"] = 0;
                        //服务员
                        ZhuoTaiDish["WaiterID"] = user.UID;
                        ZhuoTaiDish["WaiterName"] = user.TrueName;
                        //是否套餐
                        ZhuoTaiDish["IsPackage"] = dishRow["IsPackage"];
                        //批次号
                        ZhuoTaiDish["BatchID"] = 1;
                        //序号
                        ZhuoTaiDish["DishDisplayOrder"] = disOrder;
                        //上菜时间
                        ZhuoTaiDish["ShangCaiShiJian"] = nowTime;
                        //是否划菜
                        ZhuoTaiDish["IsHuaCai"] = false;
                        ZhuoTaiDish["HuaCaiNum"] = JavaScriptInterop.Instance.generateHuaCaiNum();
                        //是否临时菜
                        ZhuoTaiDish["IsTemp"] = dishRow["IsTemp"];
                        // Memo1 "1" marks a normal send (2 is a gift send, 3 is an add-on send),
                        // and Memo2 "print" is set on every dish sent by this handler.
                        ZhuoTaiDish["Memo1"] = "1";//Memo1为下单是使用 1 普通下单  2 赠菜下单   3.加菜下单
                        ZhuoTaiDish["Memo2"] = "print";
                        ZhuoTaiDish["Memo3"] = "";
                        ZhuoTaiDish["Memo4"] = "";
                        ZhuoTaiDish["AddUser"] = user.UID;
                        ZhuoTaiDish["AddTime"] = nowTime;
                        ZhuoTaiDish["UpdateUser"] = user.UID;
                        ZhuoTaiDish["UpdateTime"] = nowTime;
                        ZhuoTaiDish["SongDanUserName"] = user.TrueName;
                        ZhuoTaiDish["SongDanTime"] = nowTime;
                        ZhuoTaiDish["KouWeiIDS"] = "";
                        ZhuoTaiDish["KouWeiNames"] = "";
                        ZhuoTaiDish["ZuoFaIDs"] = "";
                        ZhuoTaiDish["ZuoFaNames"] = "";
                        ZhuoTaiDish["ParentID"] = "";


                        // Each dish adds name, quantity and unit to the log line, for example a
                        // name followed by "2" and the unit name. The entries are joined with
                        // commas.
                        string dishCodeOrnumber = ZhuoTaiDish["DishName"].ToString() + ZhuoTaiDish["DishNum"]?.ToString() + ZhuoTaiDish["UnitName"]?.ToString();
                        if (!string.IsNullOrEmpty(diancaiLog)) diancaiLog += ",";
                        diancaiLog += dishCodeOrnumber;

                        //判断当前菜品是否套餐
                        bool isPackage = Common.convertToBool(dishRow["IsPackage"]);
                        //如果当前菜品是套餐
                        if (isPackage)
                        {
                            //套餐内菜品列表
                            DataRow[] packageSubDishes = AbsDianCaiBaoHandler.BasePackageDish.Select("PackageID='" + dishRow["UID"]?.ToString() + "'");
                            //序号
                            int SubDishOrder = 0;
                            // One detail row is built for each component, and component numbering
                            // restarts at 1 for every package.
                            foreach (DataRow SubDish in packageSubDishes)
                            {
                                //查询套餐内菜品信息
                                DataRow dishRow1 = AbsDianCaiBaoHandler.BaseDish.Select("UID='" + SubDish["DishID"]?.ToString() + "'").FirstOrDefault();
                                // A missing component aborts the whole request rather than
                                // skipping the component. Nothing has been inserted yet, so no
                                // partial order is left behind.
                                if (object.Equals(null, dishRow1))
                                {
                                    WriteLine("点菜失败！未找到套餐内菜品" + SubDish["DishName"]?.ToString() + "未找到，请检查该菜品是否被禁用", cashierIp);
                                    return Common.ToJsonString(new { Type = "XF", IP = cashierIp, Result = "0", CardNum = "0", OrderCode = "", PrintData = "", ResultDesc = "套餐内菜品禁用" });
                                }
                                SubDishOrder++;
                                //大单套餐明细表记录
                                Dictionary<string, object> packageDish = new Dictionary<string, object>();
                                packageDish["UID"] = JavaScriptInterop.Instance.getGuid();
                                packageDish["OrderID"] = orderID;
                                packageDish["StoreID"] = user.StoreID;
                                // This links the detail row to the parent dish row being built,
                                // through the UID generated for that row above.
                                packageDish["OrderZhuoTaiDishID"] = ZhuoTaiDish["UID"];
                                packageDish["OrderZhuoTaiID"] = ZhuoTaiDish["OrderZhuoTaiID"];
                                packageDish["PackageID"] = dishRow["UID"];
                                //冗余套餐内菜品明细
                                packageDish["DishID"] = SubDish["DishID"];
                                packageDish["DishName"] = SubDish["DishName"];
                                packageDish["DishTypeID"] = dishRow1["TypeID"];
                                packageDish["DishTypeName"] = dishRow1["TypeName"];
                                packageDish["UnitID"] = SubDish["UnitID"];
                                packageDish["UnitName"] = SubDish["UnitName"];
                                // The component quantity is copied from the package definition as
                                // it stands and is not multiplied by the package's ordered
                                // quantity.
                                packageDish["DishNum"] = SubDish["DishNumber"];
                                packageDish["IsSelect"] = SubDish["IfSelect"];
                                packageDish["DishTuiCaiNum"] = 0;
                                packageDish["DishZengSongNum"] = 0;
                                packageDish["DishNumOK"] = !Common.convertToBool(dishRow1["ChangeWeight"]);
                                packageDish["DishTZS"] = SubDish["DishTZS"];
                                packageDish["DishPrice"] = dishRow1["SalePrice"];
                                packageDish["DishVIPPrice"] = dishRow1["MemberPrice"];
                                packageDish["DishWebPrice"] = dishRow1["WebPrice"];
                                // Component totals use the component's own SalePrice and carry no
                                // discount, so the paid amount equals the total.
                                packageDish["DishTotalMoney"] = Common.parseFormattedFloatNum(decimal.Parse(packageDish["DishPrice"].ToString()) * decimal.Parse(packageDish["DishNum"].ToString()));
                                packageDish["DishZheKouMoney"] = 0;
                                packageDish["DishPaidMoney"] = packageDish["DishTotalMoney"];
                                packageDish["DishCostMoney"] = decimal.Parse(dishRow1["CostMoney"].ToString());
                                packageDish["DishTiChengMoney"] = !object.Equals(dishRow1["TiChengPrice"], null) ? decimal.Parse(dishRow1["TiChengPrice"].ToString()) : decimal.Zero;
                                packageDish["DishStatusDesc"] = ZhuoTaiDish["DishStatusDesc"];
                                packageDish["DishStatusID"] = 0;
                                packageDish["WaiterID"] = user.UID;
                                packageDish["WaiterName"] = user.TrueName;
                                packageDish["DishDisplayOrder"] = SubDishOrder;
                                packageDish["ShangCaiShiJian"] = nowTime;
                                packageDish["IfHuaCai"] = false;
                                packageDish["HuaCaiNum"] = JavaScriptInterop.Instance.generateHuaCaiNum();
                                packageDish["IsTemp"] = dishRow1["IsTemp"];
                                // The placeholder values "0" for the method ID and "无" for its
                                // name are stored as empty strings.
                                packageDish["ZuoFaIDs"] = SubDish["ZuoFaID"].ToString().Equals("0") ? "" : SubDish["ZuoFaID"].ToString();
                                packageDish["ZuoFaNames"] = SubDish["ZuoFaName"].ToString().Equals("无") ? "" : SubDish["ZuoFaName"].ToString();
                                packageDish["KouWeiIDS"] = "";
                                packageDish["KouWeiNames"] = "";
                                packageDish["Memo1"] = "1";
                                // Memo2 on a component is "1" only when the catalogue dish allows
                                // cooking-method changes, and "0" otherwise.
                                packageDish["Memo2"] = Common.convertToBool(dishRow1["ChangeZuofa"]) ? "1" : "0"; //Memo2代表当前是否可以做法加价
                                packageDish["AddUser"] = user.UID;
                                packageDish["AddTime"] = nowTime;
                                packageDish["UpdateUser"] = user.UID;
                                packageDish["UpdateTime"] = nowTime;
                                packageDish["SongDanUserName"] = user.TrueName;
                                packageDish["SongDanTime"] = nowTime;
                                packageDish["ParentID"] = "";

                                packageDishs.Add(packageDish);
                                // The detail rows are sent to the database as JSON strings, in the
                                // same order they were built.
                                packageDishTemps.Add(Common.ToJsonString(packageDish));
                            }
                        }
                        ZhuoTaiDishs.Add(ZhuoTaiDish);
                        // The serialized dish rows in dishJQ are what the insert below receives.
                        dishJQ.Add(Common.ToJsonString(ZhuoTaiDish));
                    }
                    WriteLine("桌台" + tab.Rows[0]["ZTName"]?.ToString() + "  点菜信息：" + diancaiLog, cashierIp);
                    //沽清日志
                    if (!string.IsNullOrEmpty(guqingLog.Trim())) WriteLine("桌台" + tab.Rows[0]["ZTName"]?.ToString() + "  沽清信息：" + guqingLog, cashierIp);

                    //放入订单菜品表和大单菜品套餐明细表
                    if (dishJQ.Count <= 0)
                        return Common.ToJsonString(new { Type = "XF", IP = cashierIp, Result = "0", CardNum = "0", OrderCode = "", PrintData = "", ResultDesc = "点菜失败！" });
                    //放入大单菜品表和当该菜品是套餐的话把当前套餐内菜品加入到大单菜品套餐明细表中
                    bool re = DataManager.Instance.insert("OrderZhuoTaiDish", dishJQ.ToArray(), "OrderPackageDishDetail", packageDishTemps.ToArray());
                    if (!re)
                    {
                        WriteLine("系统错误，点菜失败", cashierIp);
                        return Common.ToJsonString(new { Type = "XF", IP = cashierIp, Result = "0", CardNum = "0", OrderCode = "", PrintData = "", ResultDesc = "点菜失败！" });
                    }
                    // The send key is recorded only after the rows are stored, and it is recorded
                    // even if printing fails next.
                    OrderSeqs.Add(cashierIp + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" + time);
                    //发送任务给打印机服务
                    bool printFlag = QianTai.SongDanAndPrint(orderID, orderZhuoTaiID, QianTai.getOrderZhuoTaiDishList(orderZhuoTaiID, false), QianTai.getOrderPackageDishList(orderZhuoTaiID, false), user.UID, user.TrueName);
                    if (printFlag)
                    {
                        WriteLine("点菜成功！" + guqingLog, cashierIp);
                        return Common.ToJsonString(new { Type = "XF", IP = cashierIp, Result = "1", CardNum = "0", OrderCode = "", PrintData = "", ResultDesc = "点菜成功！" });
                    }
                    // The dishes are already stored at this point, so Result stays "1". Only the
                    // reply text reports the print failure.
                    WriteLine("点菜成功，但发送打印失败，厨房可能丢单！" + guqingLog, cashierIp);
                    return Common.ToJsonString(new { Type = "XF", IP = cashierIp, Result = "1", CardNum = "0", OrderCode = "", PrintData = "", ResultDesc = "厨房打印失败！" });

                }
                // This reply covers every Trade value other than "1".
                return Common.ToJsonString(new { Type = "XF", IP = cashierIp, Result = "0", CardNum = "0", OrderCode = "", PrintData = "", ResultDesc = "暂不支持快餐！"
                });
            }
            catch (Exception ex)
            {
                // Any exception in the flow, including malformed input, is logged in short form
                // for the terminal log and in full to the log file, and it produces a failure
                // reply.
                WriteLine("系统错误，点菜失败\r\n" + ex.Message);
                Log.WriteLog("AlsaTec.DianCaiBao.KYJ.XFHandler HandleMessage():\r\n" + ex.ToString());
                return Common.ToJsonString(new { Type = "XF", IP = cashierIp, Result = "0", CardNum = "0", OrderCode = "", PrintData = "", ResultDesc = "点菜失败！" });
            }

        }

        /// <summary>
        /// Turns the Menu array into a map from menu code to quantity, where each accepted entry
        /// adds one. For example, entries with CPID a/X, a/X and b/X give {X: 2}, because the
        /// second entry repeats CPID a.
        /// </summary>
        protected virtual SortedList<string, decimal> getDishList(JArray dishes)
        {
            //key菜品编码，value数量
            SortedList<string, decimal> selectDishs = new SortedList<string, decimal>();
            // A null Menu yields an empty map, which the caller treats as having no dishes.
            if (object.Equals(null, dishes)) return selectDishs;
            // Holds the CPIDs seen so far, so an entry repeating an earlier CPID is counted once.
            // Only the first entry without a CPID is counted.
            ArrayList calNumID = new ArrayList();
            for (int i = 0; i < dishes.Count; i++)
            {
                JObject dish = dishes[i] as JObject;
                // Array elements that are not JSON objects are ignored.
                if (object.Equals(null, dish)) continue;
                JToken calId = dish.GetValue("CPID");//CPID为下发的菜品计数唯一标识。
                if (!calNumID.Contains(calId))
                {
                    calNumID.Add(calId);
                    // An entry that has a new CPID but no CPNum throws here, so the whole request
                    // fails.
                    string code = dish.GetValue("CPNum").ToString().Trim();
                    if (!selectDishs.ContainsKey(code))
                    {
                        selectDishs.Add(code, decimal.One);
                    }
                    else
                        selectDishs[code] = selectDishs[code] + decimal.One;
                }
            }
            return selectDishs;
        }

        /// <summary>
        /// 自动开台
        /// </summary>
        /// <returns></returns>
        protected bool KaiTai(DataRow zhuoTaiRow, SysGroupUser user, string ip)
        {
            // KaiTai uses one timestamp for the order's begin, end, add and update times, and for
            // the table record.
            string nowTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            //开订单
            Dictionary<string, object> orderTemp = new Dictionary<string, object>();
            // The new order's UID is reused as OrderID in the table record below, which ties the
            // two rows together.
            orderTemp["UID"] = JavaScriptInterop.Instance.getGuid();
            orderTemp["StoreID"] = user.StoreID;
            orderTemp["OrderCode"] = QianTai.genOrderCode();
            orderTemp["TMLCID"] = zhuoTaiRow["TMLCID"];
            orderTemp["IsMember"] = false;
            orderTemp["IsFromWeb"] = false;
            // The order opens for one person with all money fields at zero and no member attached.
            orderTemp["PriceType"] = 1;//特价类型
            orderTemp["TotalPeopleNum"] = 1;
            orderTemp["MemberID"] = "";
            orderTemp["MemberName"] = "";
            orderTemp["MemberLevel"] = 0;
            orderTemp["OrderStatus"] = 0;
            orderTemp["PreordainTypeID"] = "";
            orderTemp["PreordainID"] = "";
            orderTemp["OrderYuanShiMoney"] = 0;
            orderTemp["OrderCostMoney"] = 0;
            orderTemp["OrderShiJiMoney"] = 0;
            orderTemp["OrderZheKouMoney"] = 0;
            orderTemp["OrderYouMianMoney"] = 0;
            orderTemp["OrderMoLingMoney"] = 0;
            orderTemp["OrderMemberMoney"] = 0;
            orderTemp["FaPiaoMoney"] = 0;
            orderTemp["OrderDesc"] = "";
            orderTemp["IsMerge"] = false;
            orderTemp["MergeTag"] = "";
            orderTemp["BeginTime"] = nowTime;
            orderTemp["EndTime"] = nowTime;
            orderTemp["FanJieSuanNum"] = 0;
            orderTemp["AddUser"] = user.UID;
            orderTemp["AddTime"] = nowTime;
            orderTemp["AddName"] = user.TrueName;
            orderTemp["UpdateUser"] = user.UID;
            orderTemp["UpdateTime"] = nowTime;
            orderTemp["Memo"] = "";
            orderTemp["TaiKaHao"] = "";
            orderTemp["JieSuanUserID"] = "";
            orderTemp["JieSuanUserName"] = "";
            orderTemp["BanCiHaoID"] = "";
            orderTemp["LianTaiMark"] = "";
            //开餐台
            Dictionary<string, object> zhuoTaiTemp = new Dictionary<string, object>();
            zhuoTaiTemp["UID"] = JavaScriptInterop.Instance.getGuid();
            zhuoTaiTemp["StoreID"] = user.StoreID;
            zhuoTaiTemp["OrderID"] = orderTemp["UID"];
            // ZhuoTaiID is the table's UID. This is the value HandleMessage searches for in
            // OrderZhuoTai to decide whether the table is open.
            zhuoTaiTemp["ZhuoTaiID"] = zhuoTaiRow["UID"];
            zhuoTaiTemp["ZhuoTaiName"] = zhuoTaiRow["ZTName"];
            zhuoTaiTemp["ZTPeopleNum"] = 1;
            zhuoTaiTemp["ZhuoTaiDishOrder"] = 0;
            zhuoTaiTemp["Memo"] = "";
            zhuoTaiTemp["AddUser"] = user.UID;
            zhuoTaiTemp["AddTime"] = nowTime;
            zhuoTaiTemp["UpdateUser"] = user.UID;
            zhuoTaiTemp["UpdateTime"] = nowTime;

            string orderJson = Common.ToJsonString(orderTemp);
            string zhuoTaiJson = Common.ToJsonString(zhuoTaiTemp);
            // The order row and the table row are passed together in one insert call, and a false
            // result is reported as a failed opening.
            bool flag = DataManager.Instance.insert("OrderInfo", new string[] { orderJson }, "OrderZhuoTai", new string[] { zhuoTaiJson });
            if (!flag)
            {
                WriteLine(zhuoTaiRow["ZTName"]?.ToString() + "开台失败", ip);
                return false;
            }
            else if (!setKaiTaiAutoConsume(zhuoTaiTemp, user))
            {
                WriteLine(zhuoTaiRow["ZTName"]?.ToString() + "开餐台成功,但添加自动消费品失败！", ip);
                return false;
            }
            else
            {
                WriteLine(zhuoTaiRow["ZTName"]?.ToString() + "开餐台成功！", ip);
                return true;
            }

        }
    }
}

/*
 * Handles a dine-in order sent by a terminal as JSON in reqData[0]. The handler checks that the
 * terminal's IP has a logged-in user in ManchineAndUser and that its send sequence key is not
 * already in OrderSeqs. getCPDishList turns the Menu array into DishObj entries, the card number
 * is resolved to an enabled table, and the table may be opened automatically. One OrderZhuoTaiDish
 * dictionary, plus package detail rows, is built per accepted dish, and all of them go to a single
 * DataManager insert. Only after that insert succeeds is the sequence key stored and the order
 * sent to the kitchen and printed. Every path, including the catch, returns the same JSON shape,
 * with success set to KYJConstants.SUCC or FAIL.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AlsaTec.DianCaiBao.KYJ
{
    public class XFHXHandler : XFHandler
    {
        /// <summary>
        /// The request must carry IP, Time, Trade, Menu and, for dine-in, CardNum. remoteip is
        /// declared outside the try so the catch block can echo it, and it stays "" if parsing
        /// fails first.
        /// </summary>
        public override string HandleMessage(string[] reqData)
        {
            string remoteip = "";
            try
            {
                // The cast to JObject throws when the payload is not a JSON object, and that lands
                // in the catch below.
                dynamic requestInfo = (JObject)JsonConvert.DeserializeObject(reqData[0]);

                remoteip = ((JValue)requestInfo["IP"]).ToString().Trim();

                // A terminal with no logged-in user is refused before any other field is read.
                if (!ManchineAndUser.ContainsKey(remoteip))
                    return Common.ToJsonString(new { xfname = KYJConstants.KYJ.XF, remoteip, success = KYJConstants.FAIL, message = KYJConstants.FAIL, cardNum = "", money = "", Msg = "请先登录！", zhuotaiNo = "", zhuotaiName = "" });
                SysGroupUser usr = ManchineAndUser[remoteip];

                string Time = ((JValue)requestInfo["Time"]).ToString().Trim();

                // The duplicate key is built from the IP, the server's current day as yyyyMMdd and
                // the client's Time field, so the same Time from the same terminal is accepted
                // again on a different day.
                if (OrderSeqs.Contains(remoteip + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" + Time))
                {
                    WriteLine("送单流水号重复", remoteip + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" + Time);
                    return Common.ToJsonString(new { xfname = KYJConstants.KYJ.XF, remoteip, success = KYJConstants.FAIL, message = KYJConstants.FAIL, cardNum = "", money = "", Msg = "流水号重复！", zhuotaiNo = "", zhuotaiName = "" });
                }

                // Menu is parsed before the trade type is checked, so an empty or fully malformed
                // menu is rejected even for Trade "0".
                string Trade = ((JValue)requestInfo["Trade"]).ToString().Trim();
                    List<DishObj> dishes = getCPDishList(requestInfo["Menu"] as JArray);
                    if (dishes.Count <= 0)
                    {
                        WriteLine("未获取到有效菜品", remoteip);
                        return Common.ToJsonString(new { xfname = KYJConstants.KYJ.XF, remoteip, success = KYJConstants.FAIL, message = KYJConstants.FAIL, cardNum = "", money = "", Msg = "未获取到菜品", zhuotaiNo = "", zhuotaiName = "" });
                    }

                // Every Trade value other than "0" is handled as dine-in.
                if (!Trade.Equals("0"))
                {   
                    #region 堂食点菜
                    // The card ID maps to a table code; a null code becomes "" in the query and
                    // then fails as an invalid table.
                    string CardNum = ((JValue)requestInfo["CardNum"]).ToString().Trim();
                    string zhuotainum = ZhuoTaiCardHandler.GetZhuoTaiCardByCardID(CardNum);

                    // Automatic table opening is on only when the local setting is exactly "1".
                    string autokaitai = Common.getLocalSettings("autokaitai");
                    bool autoKaiTai = "1".Equals(autokaitai);

                    //判断桌台
                    string sql = "SELECT UID,ZTName,TMLCID,Memo FROM BaseZhuoTai WHERE ZTCode='" + (zhuotainum ?? "").Replace("'", "''") + "' AND IsEnable=1";
                    // The table must exist and be enabled; single quotes in the code are doubled
                    // before it is put into the SQL text.
                    DataTable ztDt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                    if (object.Equals(ztDt, null) || object.Equals(ztDt.Rows, null) || ztDt.Rows.Count == 0)
                    {
                        WriteLine("送单失败，无效的桌台编号" + zhuotainum, remoteip);
                        return Common.ToJsonString(new { xfname = KYJConstants.KYJ.XF, remoteip, success = KYJConstants.FAIL, message = KYJConstants.FAIL, cardNum = "", money = "", Msg = "无效桌台！", zhuotaiNo = zhuotainum, zhuotaiName = "" });
                    }
                    else
                    {
                        // The lock test matches only when the Memo cell holds the string "1".
                        if (object.Equals(ztDt.Rows[0]["Memo"], "1"))
                        {
                            WriteLine("送单失败，桌台" + ztDt.Rows[0]["ZTName"]?.ToString() + "已被锁定", remoteip);
                            return Common.ToJsonString(new { xfname = KYJConstants.KYJ.XF, remoteip, success = KYJConstants.FAIL, message = KYJConstants.FAIL, cardNum = "", money = "", Msg = "桌台已被锁定", zhuotaiNo = zhuotainum, zhuotaiName = ztDt.Rows[0]["ZTName"] });
                        }
                        string ztid = ztDt.Rows[0]["UID"].ToString();
                        // An OrderZhuoTai row for this table means the table is open and carries
                        // the order ID.
                        sql = "SELECT * FROM OrderZhuoTai WHERE ZhuoTaiID = '" + ztid.Replace("'", "''") + "'";
                        DataTable ottDt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                        if (object.Equals(ottDt, null) || object.Equals(ottDt.Rows, null) || ottDt.Rows.Count == 0)
                        {
                            if (!autoKaiTai)
                            {
                                WriteLine(ztDt.Rows[0]["ZTName"]?.ToString() + "桌台未开，请先开台!", remoteip);
                                return Common.ToJsonString(new { xfname = KYJConstants.KYJ.XF, remoteip, success = KYJConstants.FAIL, message = KYJConstants.FAIL, cardNum = "", money = "", Msg = "请先开台！", zhuotaiNo = zhuotainum, zhuotaiName = ztDt.Rows[0]["ZTName"] });
                            }
                            else
                            {
                                // If KaiTai returns false the request fails here; on success
                                // control falls through to the re-query below.
                                if (!KaiTai(ztDt.Rows[0], usr, remoteip))
                                    return Common.ToJsonString(new { xfname = KYJConstants.KYJ.XF, remoteip, success = KYJConstants.FAIL, message = KYJConstants.FAIL, cardNum = "", money = "", Msg = "自动开台失败", zhuotaiNo = zhuotainum, zhuotaiName = ztDt.Rows[0]["ZTName"] });
                            }
                        }
                        // The query is run again because the first result is empty right after an
                        // automatic opening; for an already open table it just returns the same
                        // row. A second empty result is reported as an automatic-opening failure.
                        ottDt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                        if (object.Equals(ottDt, null) || object.Equals(ottDt.Rows, null) || ottDt.Rows.Count == 0)
                        {
                            return Common.ToJsonString(new { xfname = KYJConstants.KYJ.XF, remoteip, success = KYJConstants.FAIL, message = KYJConstants.FAIL, cardNum = "", money = "", Msg = "自动开台失败", zhuotaiNo = zhuotainum, zhuotaiName = ztDt.Rows[0]["ZTName"] });
                        }
                        // The "as" cast yields null when OrderID is not stored as a string.
                        string ddid = ottDt.Rows[0]["OrderID"] as string;

                        Dictionary<string, object> DDInfo = QianTai.getOrderInfo(ddid);
                        // An order whose IsEnterPayQueue is "1" is sealed for settlement, so no
                        // dishes may be added to it.
                        if (!object.Equals(DDInfo, null) && object.Equals(DDInfo["IsEnterPayQueue"], ("1")))
                        {
                            WriteLine("送单失败，桌台" + ztDt.Rows[0]["ZTName"]?.ToString() + "关联订单已封账", remoteip);
                            return Common.ToJsonString(new { xfname = KYJConstants.KYJ.XF, remoteip, success = KYJConstants.FAIL, message = KYJConstants.FAIL, cardNum = "", money = "", Msg = "桌台已封账结算", zhuotaiNo = zhuotainum, zhuotaiName = ztDt.Rows[0]["ZTName"] });
                        }
                        string ordzhuotaiid = ottDt.Rows[0]["UID"].ToString();

                        // destDishList and destDetailList hold the JSON forms that are passed to
                        // the insert; the dictionary lists are filled alongside them.
                        List<string> destDishList = new List<string>();
                        List<Dictionary<string, object>> ztCpList = new List<Dictionary<string, object>>();

                        List<string> destDetailList = new List<string>();
                        List<Dictionary<string, object>> detailList = new List<Dictionary<string, object>>();

                        // idx counts dishes found in BaseDish before the sold-out check, so
                        // display orders can have gaps: with three dishes where the second is sold
                        // out, the saved rows get 1 and 3.
                        int idx = 0; string cpList = "", guQingInfo = "";
                        foreach (var dish in dishes)
                        {
                            // The lookup uses the in-memory BaseDish table; an unknown code is
                            // logged and skipped without failing the whole order.
                            DataRow baseDish = AbsDianCaiBaoHandler.BaseDish.Select("DishCode='" + (dish.CPNum ?? "").Replace("'", "''") + "'").FirstOrDefault();
                            if (object.Equals(null, baseDish))
                            {
                                WriteLine("在菜品列表中未找到菜品编码【" + dish.CPNum + "】，请检查是否同步基础数据", remoteip);
                                continue;
                            }
                            idx++;
                            string zuofaNames = "";
                            // When hasGuQingDish reports the requested quantity as sold out, its
                            // out text is collected into guQingInfo and this dish is skipped while
                            // the others continue.
                            if (QianTai.hasGuQingDish(baseDish["UID"].ToString(), float.Parse(dish.dishNum.ToString()), out zuofaNames))
                            {
                                if (!string.IsNullOrEmpty(guQingInfo.Trim())) guQingInfo += ",";
                                guQingInfo += zuofaNames;
                                continue;
                            }

                            // One timestamp is shared by every time field of this dish and of its
                            // package detail rows.
                            string chuchangtime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

                            string sendName = "";

                            Dictionary<string, object> newztCp = new Dictionary<string, object>();
                            newztCp["UID"] = JavaScriptInterop.Instance.getGuid();
                            newztCp["StoreID"] = usr.StoreID;
                            newztCp["OrderID"] = ddid;
                            newztCp["OrderZhuoTaiID"] = ordzhuotaiid;
                            newztCp["DishID"] = baseDish["UID"];
                            newztCp["DishName"] = baseDish["DishName"];
                            newztCp["DishTypeID"] = baseDish["TypeID"];
                            newztCp["DishTypeName"] = baseDish["TypeName"];
                            newztCp["UnitID"] = baseDish["UnitID"];
                            newztCp["UnitName"] = baseDish["UnitName"];
                            newztCp["DishNum"] = dish.dishNum;
                            newztCp["DishTuiCaiNum"] = 0;
                            newztCp["DishZengSongNum"] = 0;
                            // Dishes sold by changeable weight start with DishNumOK false.
                            newztCp["DishNumOK"] = !Common.convertToBool(baseDish["ChangeWeight"]);
                            newztCp["DishTZS"] = 0;

                            newztCp["OriginPrice"] = baseDish["SalePrice"];
                            bool isTeJia;string shiTeJiaParam = "";
                            newztCp["DishZheKouMoney"] = 0;
                            // getDishPrice returns the price in effect for this table and reports
                            // whether it is a special price.
                            decimal displayPrice = QianTai.getDishPrice(ztid, baseDish["UID"].ToString(), out isTeJia, out shiTeJiaParam);
                            // In the new special-price mode the sale price is kept as DishPrice
                            // and the reduction moves into DishZheKouMoney. With sale price 30,
                            // special price 25 and quantity 2, DishPrice is 30 and the discount is
                            // (30-25)*2 = 10. In the other branch DishPrice is 25 and the discount
                            // is 0; both give a paid amount of 50.
                            if (isTeJia && object.Equals(Common.getSystemConfig("IsUseShiTeJiaNewMode", "0"), "1"))
                            {
                                newztCp["DishPrice"] = newztCp["OriginPrice"];
                                newztCp["DishVIPPrice"] = displayPrice;
                                newztCp["DishZheKouMoney"] = Common.parseFormattedFloatNum((Convert.ToDecimal(newztCp["DishPrice"]) - displayPrice) * Convert.ToDecimal(newztCp["DishNum"]));
                            }
                            else
                            {
                                newztCp["DishPrice"] = displayPrice;
                                newztCp["DishVIPPrice"] = newztCp["DishPrice"];
                            }
                            newztCp["IsTeJia"] = isTeJia;
                            newztCp["ShiTeJiaParam"] = isTeJia ? shiTeJiaParam : "";

                            // This replaces the DishVIPPrice set in both branches above: a
                            // special-price dish gets DishPrice and any other dish gets the base
                            // MemberPrice.
                            newztCp["DishVIPPrice"] = isTeJia ? newztCp["DishPrice"] : baseDish["MemberPrice"];
                            newztCp["DishWebPrice"] = baseDish["WebPrice"];
                            newztCp["DishZuoFaMoney"] = 0;
                            // The total is DishPrice times DishNum plus DishZuoFaMoney, which is
                            // always 0 here; in the example above it is 30*2 = 60 in the new mode.
                            newztCp["DishTotalMoney"] = Common.parseFormattedFloatNum(decimal.Parse(newztCp["DishPrice"].ToString()) * decimal.Parse(newztCp["DishNum"].ToString()) + int.Parse(newztCp["DishZuoFaMoney"].ToString()));
                            // The paid amount is the total minus the discount, giving 60-10 = 50
                            // in the example.
                            newztCp["DishPaidMoney"] = Common.parseFormattedFloatNum(Convert.ToDecimal(newztCp["DishTotalMoney"]) - Convert.ToDecimal(newztCp["DishZheKouMoney"]));
                            newztCp["DishCostMoney"] = decimal.Parse(baseDish["CostMoney"].ToString());
                            // A null TiChengPrice gives 0.
                            newztCp["DishTiChengMoney"] = !object.Equals(baseDish["TiChengPrice"], null) ? decimal.Parse(baseDish["TiChengPrice"].ToString()) : 0;
                            // ccfs is "等叫", "加急" or empty, as set by getCPDishList.
                            newztCp["DishStatusDesc"] = dish.ccfs;
                            newztCp["DishStatusID"] = 0;
                            newztCp["WaiterID"] = usr.UID;
                            newztCp["WaiterName"] = usr.TrueName;
                            newztCp["IsPackage"] = baseDish["IsPackage"];
                            newztCp["BatchID"] = 1;
                            newztCp["DishDisplayOrder"] = idx;
                            newztCp["ShangCaiShiJian"] = chuchangtime;
                            newztCp["IsHuaCai"] = false;
                            // Each dish row and each package detail row draws its own HuaCaiNum.
                            newztCp["HuaCaiNum"] = JavaScriptInterop.Instance.generateHuaCaiNum();
                            newztCp["IsTemp"] = baseDish["IsTemp"];

                            newztCp["Memo1"] = "1";//not empty
                            newztCp["Memo2"] = "print";//not empty
                            newztCp["Memo3"] = "";
                            newztCp["Memo4"] = "";

                            newztCp["AddUser"] = usr.UID;
                            newztCp["AddTime"] = chuchangtime;
                            newztCp["UpdateUser"] = usr.UID;
                            newztCp["UpdateTime"] = chuchangtime;

                            newztCp["SongDanUserName"] = usr.TrueName;
                            newztCp["SongDanTime"] = chuchangtime;
                            newztCp["KouWeiIDS"] = dish.kouWeiIDs;
                            newztCp["KouWeiNames"] = dish.kouWeiNames;
                            newztCp["ZuoFaIDs"] = dish.zuoFaIDs;
                            newztCp["ZuoFaNames"] = dish.zuoFaNames;

                            newztCp["ParentID"] = "";

                            // sendName joins the dish name, quantity and unit with no separator
                            // and is used only in the log line.
                            sendName = newztCp["DishName"].ToString() + newztCp["DishNum"]?.ToString() + newztCp["UnitName"]?.ToString();

                            if (!string.IsNullOrEmpty(cpList)) cpList += ",";
                            cpList += sendName;

                            #region 套餐菜品明细
                            // A package dish gets one detail row per BasePackageDish entry. If any
                            // component is missing from BaseDish, the whole request fails here,
                            // and since nothing has been inserted yet, no dish of this request is
                            // saved.
                            if (Common.convertToBool(baseDish["IsPackage"]))
                            {
                                DataRow[] packageDishDetails = AbsDianCaiBaoHandler.BasePackageDish.Select("PackageID='" + baseDish["UID"]?.ToString() + "'");
                                int detailIdx = 0;
                                foreach (var packageDish in packageDishDetails)
                                {
                                    DataRow packageDetailsDish = AbsDianCaiBaoHandler.BaseDish.Select("UID='" + packageDish["DishID"]?.ToString() + "'").FirstOrDefault();
                                    if (object.Equals(packageDetailsDish, null))
                                    {
                                        WriteLine("点菜失败！未找到套餐内菜品" + packageDish["DishName"]?.ToString() + "未找到，请检查该菜品是否被禁用", remoteip);
                                        return Common.ToJsonString(new { xfname = KYJConstants.KYJ.XF, remoteip, success = KYJConstants.FAIL, message = KYJConstants.FAIL, cardNum = "", money = "", Msg = "套餐内菜品禁用", zhuotaiNo = zhuotainum, zhuotaiName = ztDt.Rows[0]["ZTName"] });
                                    }

                                    detailIdx++;
                                    Dictionary<string, object> newztDishDetail = new Dictionary<string, object>();
                                    newztDishDetail["UID"] = JavaScriptInterop.Instance.getGuid();
                                    newztDishDetail["OrderID"] = ddid;
                                    newztDishDetail["StoreID"] = usr.StoreID;
                                    // Detail rows are tied to their parent through the parent's
                                    // UID and share its OrderZhuoTaiID.
                                    newztDishDetail["OrderZhuoTaiDishID"] = newztCp["UID"];
                                    newztDishDetail["OrderZhuoTaiID"] = newztCp["OrderZhuoTaiID"];
                                    newztDishDetail["PackageID"] = baseDish["UID"];
                                    newztDishDetail["DishID"] = packageDish["DishID"];
                                    newztDishDetail["DishName"] = packageDish["DishName"];
                                    newztDishDetail["DishTypeID"] = packageDetailsDish["TypeID"];
                                    newztDishDetail["DishTypeName"] = packageDetailsDish["TypeName"];
                                    newztDishDetail["UnitID"] = packageDish["UnitID"];
                                    newztDishDetail["UnitName"] = packageDish["UnitName"];
                                    // The quantity comes from the package definition; the ordered
                                    // count of the package itself is not applied to it.
                                    newztDishDetail["DishNum"] = packageDish["DishNumber"];
                                    newztDishDetail["IsSelect"] = packageDish["IfSelect"];
                                    newztDishDetail["DishTuiCaiNum"] = 0;
                                    newztDishDetail["DishZengSongNum"] = 0;
                                    newztDishDetail["DishNumOK"] = !Common.convertToBool(packageDetailsDish["ChangeWeight"]);
                                    newztDishDetail["DishTZS"] = packageDish["DishTZS"];
                                    newztDishDetail["DishPrice"] = packageDetailsDish["SalePrice"];
                                    newztDishDetail["DishVIPPrice"] = packageDetailsDish["MemberPrice"];
                                    newztDishDetail["DishWebPrice"] = packageDetailsDish["WebPrice"];
                                    // A detail row's total is its own SalePrice times its package
                                    // quantity, with no discount, so DishPaidMoney equals the
                                    // total.
                                    newztDishDetail["DishTotalMoney"] = Common.parseFormattedFloatNum(decimal.Parse(newztDishDetail["DishPrice"].ToString()) * decimal.Parse(newztDishDetail["DishNum"].ToString()));
                                    newztDishDetail["DishZheKouMoney"] = 0;
                                    newztDishDetail["DishPaidMoney"] = newztDishDetail["DishTotalMoney"];
                                    newztDishDetail["DishCostMoney"] = decimal.Parse(packageDetailsDish["CostMoney"].ToString());
                                    newztDishDetail["DishTiChengMoney"] = !object.Equals(packageDetailsDish["TiChengPrice"], null) ? decimal.Parse(packageDetailsDish["TiChengPrice"].ToString()) : 0;
                                    newztDishDetail["DishStatusDesc"] = newztCp["DishStatusDesc"];
                                    newztDishDetail["DishStatusID"] = 0;
                                    newztDishDetail["WaiterID"] = usr.UID;
                                    newztDishDetail["WaiterName"] = usr.TrueName;
                                    newztDishDetail["DishDisplayOrder"] = detailIdx;
                                    newztDishDetail["ShangCaiShiJian"] = chuchangtime;
                                    newztDishDetail["IfHuaCai"] = false;
                                    newztDishDetail["HuaCaiNum"] = JavaScriptInterop.Instance.generateHuaCaiNum();
                                    newztDishDetail["IsTemp"] = packageDetailsDish["IsTemp"];

                                    // A ZuoFaID of "0" and a ZuoFaName of "无" both mean no cooking
                                    // method and are stored as "".
                                    newztDishDetail["ZuoFaIDs"] = packageDish["ZuoFaID"].ToString().Equals("0") ? "" : packageDish["ZuoFaID"].ToString();
                                    newztDishDetail["ZuoFaNames"] = packageDish["ZuoFaName"].ToString().Equals("无") ? "" : packageDish["ZuoFaName"].ToString();
                                    newztDishDetail["KouWeiIDS"] = "";
                                    newztDishDetail["KouWeiNames"] = "";

                                    newztDishDetail["Memo1"] = "1";//not empty
                                    // Memo2 on detail rows is "1" when the component's cooking
                                    // method may be changed, otherwise "0".
                                    newztDishDetail["Memo2"] = Common.convertToBool(packageDetailsDish["ChangeZuofa"]) ? "1" : "0";//not empty

                                    newztDishDetail["AddUser"] = usr.UID;
                                    newztDishDetail["AddTime"] = chuchangtime;
                                    newztDishDetail["UpdateUser"] = usr.UID;
                                    newztDishDetail["UpdateTime"] = chuchangtime;

                                    newztDishDetail["SongDanUserName"] = usr.TrueName;
                                    newztDishDetail["SongDanTime"] = chuchangtime;

                                    newztDishDetail["ParentID"] = "";

                                    detailList.Add(newztDishDetail);

                                    destDetailList.Add(Common.ToJsonString(newztDishDetail));
                                }
                            }
                            #endregion
                            ztCpList.Add(newztCp);

                            destDishList.Add(Common.ToJsonString(newztCp));
                        }

                        // upload
                        WriteLine("桌台" + ztDt.Rows[0]["ZTName"]?.ToString() + "  点菜信息：" + cpList, remoteip);
                        if (!string.IsNullOrEmpty(guQingInfo.Trim()))
                            WriteLine("桌台" + ztDt.Rows[0]["ZTName"]?.ToString() + "  沽清信息：" + guQingInfo, remoteip);
                        // When every dish was unknown or sold out nothing is inserted, and control
                        // reaches the failure return at the end.
                        if (destDishList.Count > 0)
                        {
                            // Dish rows and package detail rows go to the database in a single
                            // insert call.
                            bool success = DataManager.Instance.insert("OrderZhuoTaiDish", destDishList.ToArray(), "OrderPackageDishDetail", destDetailList.ToArray());
                            if (!success)
                            {
                                WriteLine("系统错误，点菜失败", remoteip);
                                return Common.ToJsonString(new { xfname = KYJConstants.KYJ.XF, remoteip, success = KYJConstants.FAIL, message = KYJConstants.FAIL, cardNum = "", money = "", Msg = "点菜失败！", zhuotaiNo = zhuotainum, zhuotaiName = ztDt.Rows[0]["ZTName"] });
                            }

                            //保存送单流水号
                            OrderSeqs.Add(remoteip + "_" + DateTime.Now.ToString("yyyyMMdd") + "_" + Time);

                            // The sequence key is stored before printing, so a print failure still
                            // blocks a resend with the same Time. The dish lists sent to the
                            // kitchen are read back from storage for this table rather than taken
                            // from the rows built above.
                            bool sendanddaying = QianTai.SongDanAndPrint(ddid, ordzhuotaiid, QianTai.getOrderZhuoTaiDishList(ordzhuotaiid, false), QianTai.getOrderPackageDishList(ordzhuotaiid, false), usr.UID, usr.TrueName);
                            if (sendanddaying)
                            {
                                WriteLine("点菜成功！" + guQingInfo, remoteip);
                                return Common.ToJsonString(new
                                {
                                    xfname = KYJConstants.KYJ.XF,
                                    remoteip,
                                    success = KYJConstants.SUCC,
                                    message = KYJConstants.FAIL,
                                    cardNum = "",
                                    money = "",
                                    Msg = "点菜成功！",
                                    zhuotaiNo = zhuotainum,
                                    zhuotaiName =
                                ztDt.Rows[0]["ZTName"]
                                });
                            }
                            else
                            {
                                // The dishes are already saved, so success stays SUCC even though
                                // kitchen printing failed.
                                WriteLine("点菜成功，但发送打印失败，厨房可能丢单！" + guQingInfo, remoteip);
                                return Common.ToJsonString(new { xfname = KYJConstants.KYJ.XF, remoteip, success = KYJConstants.SUCC, message = KYJConstants.FAIL, cardNum = "", money = "", Msg = "厨房打印失败！", zhuotaiNo = zhuotainum, zhuotaiName = ztDt.Rows[0]["ZTName"] });
                            }
                        }
                        // Reached only when no dish row was built.
                        return Common.ToJsonString(new { xfname = KYJConstants.KYJ.XF, remoteip, success = KYJConstants.FAIL, message = KYJConstants.FAIL, cardNum = "", money = "", Msg = "点菜失败！", zhuotaiNo = zhuotainum, zhuotaiName = ztDt.Rows[0]["ZTName"] });
                    }
                    #endregion
                }
                else
                {
                    // Trade "0" is refused.
                    return Common.ToJsonString(new { xfname = KYJConstants.KYJ.XF, remoteip, success = KYJConstants.FAIL, message = KYJConstants.FAIL, cardNum = "", money = "", Msg = "暂不支持快餐！", zhuotaiNo = "", zhuotaiName = "" });
                }
            }
            catch (Exception ex)
            {
                // Missing JSON fields, bad number text and failed casts all end here.
                WriteLine("系统错误，点菜失败\r\n" + ex.Message);
                Log.WriteLog("AlsaTec.DianCaiBao.KYJ.XFHandler HandleMessage():\r\n" + ex.ToString());
                return Common.ToJsonString(new { xfname = KYJConstants.KYJ.XF, remoteip, success = KYJConstants.FAIL, message = KYJConstants.FAIL, cardNum = "", money = "", Msg = "点菜失败！", zhuotaiNo = "", zhuotaiName = "" });
            }
        }

        /// <summary>
        /// A null array gives an empty list, and entries that are not JSON objects are skipped.
        /// Each object must have CPID, CPNum, WTNM, COOK and WFlag; a missing COOK array makes
        /// cooks null, and the resulting exception reaches the catch in HandleMessage.
        /// </summary>
        protected List<DishObj> getCPDishList(JArray dishes)
        {
            List<DishObj> list = new List<DishObj>();
            if (object.Equals(null, dishes)) return list;
            for (int i = 0; i < dishes.Count; i++)
            {
                JObject cp = dishes[i] as JObject;
                if (!object.Equals(null, cp))
                {
                    DishObj obj = new DishObj();
                    obj.CPID = ((JValue)cp["CPID"]).ToString().Trim();
                    obj.CPNum = ((JValue)cp["CPNum"]).ToString().Trim();
                    // Codes longer than five characters keep characters 1 to 5, so "E00123"
                    // becomes "00123"; codes of five characters or fewer are kept as they are.
                    if (obj.CPNum.Length > 5) obj.CPNum = obj.CPNum.Substring(1, 5);//E前缀
                    // WTNM holds the ordered quantity and must parse as a decimal.
                    obj.dishNum = decimal.Parse(((JValue)cp["WTNM"]).ToString().Trim());

                    JArray cooks = cp["COOK"] as JArray;
                    for (int j = 0; j < cooks.Count; j++)
                    {
                        JObject cook = cooks[j] as JObject;
                        string memo = ((JValue)cook["CKMTH"]).ToString().Trim();//口味或做法编码
                        // Numeric codes are looked up by the Memo column: "120" goes to BaseKouWei
                        // and "305" to BaseZuoFa. A code with no matching row is dropped silently.
                        if (Common.IsInt(memo))
                        {
                            int cookID = int.Parse(memo);//taste below 300, make cook from 300
                            if (cookID < 300)
                            {
                                DataRow kouWeiRow = AbsDianCaiBaoHandler.BaseKouWei.Select("Memo='" + memo + "'").FirstOrDefault();
                                if (!object.Equals(null, kouWeiRow))
                                {
                                    // IDs and names are appended together, so each comma-separated
                                    // list keeps the same order as the other.
                                    if (obj.kouWeiIDs.Length > 0)
                                    {
                                        obj.kouWeiIDs += ",";
                                        obj.kouWeiNames += ",";
                                    }
                                    obj.kouWeiIDs += kouWeiRow["UID"].ToString();
                                    obj.kouWeiNames += kouWeiRow["KWName"].ToString();
                                }
                            }
                            else if (cookID >= 300)
                            {
                                DataRow zuofaRow = AbsDianCaiBaoHandler.BaseZuoFa.Select("Memo='" + memo + "'").FirstOrDefault();
                                if (!object.Equals(null, zuofaRow))
                                {
                                    if (obj.zuoFaIDs.Length > 0)
                                    {
                                        obj.zuoFaIDs += ",";
                                        obj.zuoFaNames += ",";
                                    }
                                    obj.zuoFaIDs += zuofaRow["UID"].ToString();
                                    obj.zuoFaNames += zuofaRow["ZuoFaName"].ToString();
                                }
                            }
                        }
                        else
                        {
                            // Non-numeric text is added as a cooking-method name with no ID, so
                            // zuoFaNames can then hold more entries than zuoFaIDs.
                            if (!string.IsNullOrEmpty(memo))
                            {
                                if (obj.zuoFaNames.Length > 0) obj.zuoFaNames += ",";
                                obj.zuoFaNames += memo.Trim();
                            }
                        }
                    }

                    // WFlag "01" maps to "等叫" and "02" to "加急"; any other value leaves ccfs empty.
                    string ccfs = ((JValue)cp["WFlag"]).ToString().Trim();
                    if (object.Equals("01", ccfs))
                        obj.ccfs = "等叫";
                    else if (object.Equals("02", ccfs))
                        obj.ccfs = "加急";

                    list.Add(obj);
                }
            }
            return list;
        }


        /// <summary>
        /// All string fields start as "", so the appends in getCPDishList need no null checks.
        /// </summary>
        protected class DishObj
        {
            public string CPNum = "";
            public string CPID = "";
            public decimal dishNum = 0;
            public string zuoFaNames = "";
            public string zuoFaIDs = "";
            public string kouWeiNames = "";
            public string kouWeiIDs = "";
            public string ccfs = "";
        }
    }
}

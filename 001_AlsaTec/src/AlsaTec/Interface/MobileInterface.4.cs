/*
 * Serves a handheld ordering client. PadKaiTai opens a table by writing an order row and an
 * order-to-table link row. PadSongDan adds dishes to a table that is already open: it validates
 * the request, checks summed quantities with the sell-out check, writes the rows in one
 * transaction under a shared lock, and then runs the follow-up steps. The remaining methods read
 * an open table's order data, or build and print receipt text. Replies are hand-built strings with
 * success and msg or error keys, or a serialized ResponsedResult.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Web;
using System.Drawing.Printing;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Media;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Collections.Concurrent;

namespace AlsaTec.Interface
{
    public partial class MobileInterface
    {
        /// <summary>
        /// Opens a table. It rejects the call when isFinishDailyBalance is true, when the table
        /// already has an order-table row, or when the base table is missing. Otherwise it builds
        /// one OrderInfo row and one OrderZhuoTai row, joined by the new order UID, and writes both
        /// in one insert call. On success, msg carries that order UID, which the client needs for
        /// later calls.
        /// </summary>
        public string PadKaiTai(string zhuoTaiID, string peopleNum, string opId)
        {
            if (QianTai.isFinishDailyBalance())
            {
                // Keys in these reply strings are unquoted, so the client's parser has to accept
                // that form.
                return "{success:false, msg:\"您今天已经完成日结操作\"}";
            }
            // An existing order-table row for this table means it is already open. PadSongDan uses
            // the same lookup to require the opposite.
            Dictionary<string, object> orderZhuoTai = QianTai.getOrderZhuoTaiBaseZhuoTaiID(zhuoTaiID);
            if (orderZhuoTai != null)
            {
                return "{success:false, msg:\"当前桌台已开台\"}";
            }

            Dictionary<string, object> baseZhuoTai = QianTai.getBaseZhuoTai(zhuoTaiID);
            if (baseZhuoTai == null)//桌台不存在
            {
                return "{success:false, msg:\"未找到桌台\"}";
            }

            // When opId does not resolve, the logged-in user stands in. AddUser and UpdateUser
            // below still keep the raw opId, while the link row uses op["UID"].
            Dictionary<string, object> op = QianTai.getOperator(opId);//获取员工信息
            if (op == null)
            {
                // If the current user is not a dictionary, the as-cast gives null. Reading
                // op["TrueName"] inside the try then throws, and the call ends in the catch that
                // returns "{}".
                op = Common.getCurrentUser() as Dictionary<string, object>;//员工不存在,登录用户
            }

            try
            {
                // One timestamp string is shared by BeginTime, EndTime, AddTime and UpdateTime, so
                // all of them match exactly.
                string now = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                Dictionary<string, object> order = new Dictionary<string, object>();
                // This UID becomes OrderID on the link row and is also the value returned to the
                // caller on success.
                order.Add("UID", JavaScriptInterop.Instance.getGuid());
                order.Add("StoreID", Common.getStoreID());
                order.Add("OrderCode", QianTai.genOrderCode());
                order.Add("TMLCID", "");
                order.Add("IsMember", false);
                order.Add("IsFromWeb", false);
                order.Add("PriceType", 1);
                // peopleNum is stored as the string it arrived as. It is reused for ZTPeopleNum
                // because only one table is linked.
                order.Add("TotalPeopleNum", peopleNum);
                order.Add("MemberID", "");
                order.Add("MemberName", "");
                order.Add("MemberLevel", 0);
                order.Add("OrderStatus", 0);
                order.Add("PreordainTypeID", "");
                order.Add("PreordainID", "");
                // All money totals start at zero. Dish rows added later by PadSongDan are separate
                // rows and do not update these fields here.
                order.Add("OrderYuanShiMoney", 0);
                order.Add("OrderCostMoney", 0);
                order.Add("OrderShiJiMoney", 0);
                order.Add("OrderZheKouMoney", 0);
                order.Add("OrderYouMianMoney", 0);
                order.Add("OrderMoLingMoney", 0);
                order.Add("OrderMemberMoney", 0);
                order.Add("FaPiaoMoney", 0);
                order.Add("OrderDesc", "");
                order.Add("IsMerge", false);
                order.Add("MergeTag", "");
                order.Add("BeginTime", now);
                order.Add("EndTime", now);
                order.Add("FanJieSuanNum", 0);
                order.Add("AddUser", opId);
                order.Add("AddTime", now);
                order.Add("AddName", op["TrueName"]);
                order.Add("UpdateUser", opId);
                order.Add("UpdateTime", now);
                // MinMoney is parsed as a decimal. For example, 100 sets the minimum-charge memo
                // and 0 leaves it empty. A null or non-numeric value throws and the call returns
                // "{}".
                order.Add("Memo", decimal.Parse(baseZhuoTai["MinMoney"].ToString()) > 0 ? "最低消费" : "");
                order.Add("TaiKaHao", "");
                order.Add("JieSuanUserID", "");
                order.Add("JieSuanUserName", "");
                order.Add("JieSuanTime", null);
                order.Add("BanCiHaoID", "");
                order.Add("BAK1", "");
                order.Add("BAK2", "");
                order.Add("BAK3", "");
                order.Add("LianTaiMark", "");

                Dictionary<string, object> orderZhuoTaiRelation = new Dictionary<string, object>();
                orderZhuoTaiRelation.Add("UID", JavaScriptInterop.Instance.getGuid());
                orderZhuoTaiRelation.Add("StoreID", Common.getStoreID());
                orderZhuoTaiRelation.Add("OrderID", order["UID"]);
                orderZhuoTaiRelation.Add("ZhuoTaiID", baseZhuoTai["UID"]);
                orderZhuoTaiRelation.Add("ZhuoTaiName", baseZhuoTai["ZTName"]);
                orderZhuoTaiRelation.Add("ZTPeopleNum", peopleNum);
                orderZhuoTaiRelation.Add("ZhuoTaiDishOrder", 0);
                // Waiter and add/update users come from op, which may be the fallback user.
                // createOrderZhuoTaiDishForPad later prefers this WaiterID over the operator who
                // submits dishes.
                orderZhuoTaiRelation.Add("WaiterID", op["UID"]);
                orderZhuoTaiRelation.Add("WaiterName", op["TrueName"]);
                orderZhuoTaiRelation.Add("Memo", "");
                orderZhuoTaiRelation.Add("AddUser", op["UID"]);
                orderZhuoTaiRelation.Add("AddTime", now);
                orderZhuoTaiRelation.Add("UpdateUser", op["UID"]);
                orderZhuoTaiRelation.Add("UpdateTime", now);

                List<string> jsonList1 = new List<string>();
                jsonList1.Add(Common.serialToJson(order));
                List<string> jsonList2 = new List<string>();
                jsonList2.Add(Common.serialToJson(orderZhuoTaiRelation));

                // insert takes pairs of a table name and an array of JSON rows. Both rows go
                // through a single call.
                if (DataManager.Instance.insert("OrderInfo", jsonList1.ToArray(), "OrderZhuoTai", jsonList2.ToArray()))
                {
                    //插入自动消费信息
                    QianTai.setKaiTaiAutoConsumeForPad(orderZhuoTaiRelation, op);
                    return "{success:true, msg:\"" + order["UID"].ToString() + "\"}";
                }
                else
                {
                    // Both serialized rows are logged so a failed open can be inspected.
                    Log.WriteLog("MobileInterface PadKaiTai():\r\n" + Common.serialToJson(order) + " " + Common.serialToJson(orderZhuoTaiRelation));
                    return "{success:false, msg:\"开台失败\"}";
                }
            }
            catch (Exception err)
            {
                Log.WriteLog("MobileInterface PadKaiTai():\r\n" + err.ToString());
                // This reply has no success key, so the client sees neither true nor false.
                return "{}";
            }
        }
        /// <summary>
        /// 送单
        /// </summary>
        /// <param name="opId">当前服务员Id</param>
        /// <param name="orderZhuoTaiDishesJson">菜品信息</param>
        /// <param name="orderPackageDishesJson">套餐信息</param>
        /// <returns></returns>
        public string PadSongDan(string lsh, string zhuoTaiID, string opId, string orderZhuoTaiDishesJson, string orderPackageDishesJson)
        {
            try
            {
                // The sell-out list is fetched first and echoed in the gq field of most replies,
                // so the client can refresh its display even when the submit is refused.
                string guQingRes = QianTai.getGuQingDish();
                // A request whose lsh is already recorded is answered as a success without doing
                // anything. The lsh is stored inside the same transaction at the insert step, so a
                // resend after a committed submit cannot add the dishes twice. This check runs
                // before the daily-balance check, so such a resend still gets success.
                if (!string.IsNullOrEmpty(lsh) && Common.containsLSH(lsh))
                {
                    return "{success:true, msg:\"送单成功\"}";
                }
                if (QianTai.isFinishDailyBalance())
                {
                    return "{success:false, msg:\"您今天已经完成日结操作\"}";
                }

                Dictionary<string, object> baseZhuoTai = QianTai.getBaseZhuoTai(zhuoTaiID);
                if (object.Equals(baseZhuoTai, null))//桌台不存在
                {
                    return "{success:false, error:\"未找到桌台\"}";
                }
                if (QianTai.IsLockedZhuoTai(zhuoTaiID))//桌台被锁定
                {
                    return "{success:false, error:\"桌台已被锁定\"}";
                }
                Dictionary<string, object> orderZhuoTai = QianTai.getOrderZhuoTaiBaseZhuoTaiID(zhuoTaiID);
                if (object.Equals(orderZhuoTai, null))//点菜时桌台必须已经开台
                {
                    return "{success:false, error:\"所选桌台尚未开台\"}";
                }
                // A sealed order, where IsEnterPayQueue is true, blocks further ordering. This
                // mirrors the check in getRelatedOrderInfoForZhuoTai.
                Dictionary<string, object> dr_OrderInfo = QianTai.getOrderInfo(orderZhuoTai["OrderID"].ToString());
                if (!object.Equals(dr_OrderInfo, null))
                {
                    if (Common.convertToBool(dr_OrderInfo["IsEnterPayQueue"]))
                    {
                        return "{success:false, error:\"该桌台订单已封账，无法继续点菜\"}";
                    }
                }
                int dishNum = 0;

                Dictionary<string, object> op = QianTai.getOperator(opId);//获取员工信息
                if (object.Equals(op, null))
                {
                    op = Common.getCurrentUser() as Dictionary<string, object>;//员工不存在,登录用户
                }

                //点菜涉及的步骤：
                //5.拼接后台需要的数据 orderInfo, orderJieSuanWay, orderZhuoTaiRelationship, orderZhuoTaiDishes, orderZhuoTaiDish_children, OrderPackageDish
                List<string> orderZhuoTaiDishList = new List<string>();
                List<Dictionary<string, object>> orderZhuoTaiDishMaps = new List<Dictionary<string, object>>();

                List<string> orderPackageDishList = new List<string>();
                List<Dictionary<string, object>> orderPackageDishMaps = new List<Dictionary<string, object>>();

                // Both payloads must be JSON arrays. Anything else fails the cast and reaches the
                // outer catch, which returns the exception message.
                JArray orderZhuoTaiDishes = (JArray)JsonConvert.DeserializeObject(orderZhuoTaiDishesJson);
                JArray orderPackageDishes = (JArray)JsonConvert.DeserializeObject(orderPackageDishesJson);

                //菜品设置沽清检查
                SortedList<string, float> songDanList = new SortedList<string, float>();

                // Example: parent dish P with DishNum 2 contains component X with DishNum 3, and X
                // is also ordered alone with DishNum 1. The total for X becomes 2×3 + 1 = 7.
                foreach (JToken jo in orderZhuoTaiDishes)
                {
                    //单品
                    if (!songDanList.ContainsKey(jo["DishID"].ToString()))
                        songDanList.Add(jo["DishID"].ToString(), float.Parse(jo["DishNum"].ToString()));
                    else
                        songDanList[jo["DishID"].ToString()] = songDanList[jo["DishID"].ToString()] + float.Parse(jo["DishNum"].ToString());

                    //套餐固定和可选
                    foreach (JObject tc in orderPackageDishes)
                    {
                        // A package row belongs to a single dish when its OrderZhuoTaiDishID
                        // equals that dish's UID. The whole package array is scanned for each
                        // dish.
                        if (!object.Equals(tc["OrderZhuoTaiDishID"].ToString(), jo["UID"].ToString()))
                            continue;
                        if (!songDanList.ContainsKey(tc["DishID"].ToString()))
                            songDanList.Add(tc["DishID"].ToString(), float.Parse(tc["DishNum"].ToString()) * float.Parse(jo["DishNum"].ToString()));
                        else
                            songDanList[tc["DishID"].ToString()] = songDanList[tc["DishID"].ToString()] + float.Parse(tc["DishNum"].ToString()) * float.Parse(jo["DishNum"].ToString());
                    }
                }
                string info = "";
                bool hasGq = false;
                // Every total is checked, and the names of all dishes over their limit are
                // collected, so the client sees them all in one reply. Any hit rejects the whole
                // request before insertion.
                foreach (string key in songDanList.Keys)
                {
                    string tDishName = "";
                    if (QianTai.hasGuQingDish(key, songDanList[key], out tDishName))
                    {
                        hasGq = true;
                        info += " " + tDishName;
                    }
                }
                if (hasGq)
                {
                    return "{success:false, error:\"" + info + "\", gq:\"" + guQingRes + "\"}";
                }

                // The second pass builds rows. A dish with no base record aborts the whole request
                // at this point, and nothing has been written yet.
                foreach (Newtonsoft.Json.Linq.JObject jo in orderZhuoTaiDishes)
                {
                    Dictionary<string, object> baseDish = null;
                    // The base dish is looked up only when the row has a non-blank UID. A blank
                    // UID leaves baseDish null and produces the "dish not found" reply.
                    if (!string.IsNullOrEmpty(jo["UID"].ToString().Trim()))
                    {
                        baseDish = QianTai.getBaseDish(jo["DishID"].ToString());
                    }
                    if (object.Equals(baseDish, null))
                    {
                        return "{success:false, error:\"未找到菜品" + jo["DishName"].ToString() + "\"}";
                    }

                    //处理散台点菜
                    Dictionary<string, object> orderZhuoTaiDish = null;
                    // The builder returns null on any exception. That dish is dropped, its name is
                    // appended to info, and the rest still go through. The reply then reports
                    // success with those names in msg.
                    orderZhuoTaiDish = createOrderZhuoTaiDishForPad(jo, orderZhuoTai, op);
                    if (!object.Equals(orderZhuoTaiDish, null))
                    {
                        orderZhuoTaiDishMaps.Add(orderZhuoTaiDish);
                        orderZhuoTaiDishList.Add(Common.ToJsonString(orderZhuoTaiDish));
                    }
                    else
                    {
                        info = info + " " + jo["DishName"].ToString() + "由于异常原因下单失败！";
                    }
                    //该份菜处理完毕
                    dishNum++;
                }
                // Package rows use a builder with no try, so a bad package field fails the whole
                // request through the outer catch instead of being skipped.
                foreach (Newtonsoft.Json.Linq.JObject jo in orderPackageDishes)
                {
                    Dictionary<string, object> baseDish = null;
                    baseDish = QianTai.getBaseDish(jo["DishID"].ToString());
                    if (object.Equals(baseDish, null))
                    {
                        return "{success:false, error:\"未找到菜品" + jo["DishName"].ToString() + "\"}";
                    }
                    //处理散台点菜
                    Dictionary<string, object> orderPackageDish = null;
                    orderPackageDish = createTaoCanDishForPad(jo, orderZhuoTai, op);
                    orderPackageDishMaps.Add(orderPackageDish);
                    orderPackageDishList.Add(Common.ToJsonString(orderPackageDish));
                    dishNum++;
                }
                //6.添加点菜
                //由于添加点菜前还是有沽清校验，存在部分成功的情况，所以processOrder_common不排除errorInfo有值的情形
                if (orderZhuoTaiDishMaps.Count > 0 || orderPackageDishMaps.Count > 0)
                {
                    // The connection is opened before taking the lock and is closed in the finally
                    // on every path, including the early returns inside the try.
                    IDbConnection con = JavaScriptInterop.Instance.GetConnection();
                    bool songDanSuccess = false;
                    // Holding DataManager's shared lock object serializes this transaction with
                    // other writers that lock the same object.
                    lock (DataManager.getLockedDataObject())
                    {
                        IDbTransaction trans = JavaScriptInterop.Instance.beginTrans(con);
                        IDbCommand c = con.CreateCommand();
                        c.Transaction = trans;
                        try
                        {
                            // Single-dish rows and package rows are inserted through the same
                            // command, so they share the transaction.
                            bool b = JavaScriptInterop.Instance.insertSpecial(c, "OrderZhuoTaiDish", orderZhuoTaiDishList.ToArray(), "OrderPackageDishDetail", orderPackageDishList.ToArray());
                            if (!b)
                            {
                                JavaScriptInterop.Instance.rollbackTrans(trans);
                                return "{success:false, msg:\"点菜不成功\", gq:\"" + guQingRes + "\"}";
                            }
                            // The lsh is written in the same transaction, so it persists only if
                            // the dishes commit. That is what lets the dedup check at the top
                            // treat a resend as done.
                            Common.insertLSH(c, lsh, "");
                            //打印,修改桌台订单映射，菜品整体状态如果是1的话，改为2
                            if (QianTai.songdan(c, orderZhuoTai["OrderID"].ToString(), orderZhuoTai["UID"].ToString(), orderZhuoTaiDishMaps, orderPackageDishMaps, (op != null) ? op["UID"].ToString() : Common.getCurrentUserID(), (op != null) ? op["TrueName"].ToString() : Common.getCurrentUserName()))
                            {
                                // Commit happens only after both the insert and songdan succeed.
                                // Each failure path rolls back first.
                                JavaScriptInterop.Instance.commitTrans(trans);
                                songDanSuccess = true;
                            }
                            else
                            {
                                JavaScriptInterop.Instance.rollbackTrans(trans);
                                return "{success:false, msg:\"送单不成功\", gq:\"" + guQingRes + "\"}";
                            }
                        }
                        catch (Exception e1)
                        {
                            JavaScriptInterop.Instance.rollbackTrans(trans);
                            Log.WriteLog("MobileInterface PadSongDan() : \r\n" + e1.ToString());
                            return "{success:false, msg:\"送单不成功\", gq:\"" + guQingRes + "\"}";
                        }
                        finally
                        {
                            DataManager.Instance.CloseConnection(con);
                        }
                    }
                    // These steps run after commit and outside the lock. An exception here reaches
                    // the outer catch, which reports failure even though the rows are committed. A
                    // resend with the same lsh then returns success at the dedup check.
                    if (songDanSuccess)
                    {
                        //沽清数据上传
                        if (QianTai.checkUploadGuQing(orderZhuoTaiDishMaps, orderPackageDishMaps))
                        {
                            JavaScriptInterop.Instance.uploadGuQing();
                        }

                        bool printSongdan = true;
                        if (printSongdan)
                        {
                            //送单跟踪
                            QianTai.printSongDanDanJu(orderZhuoTai["OrderID"].ToString(), orderZhuoTai["UID"].ToString(), orderZhuoTaiDishMaps, orderPackageDishMaps, (op != null) ? op["TrueName"].ToString() : "");
                        }
                        // When the order's BAK1 is "D", resumeDuiZhangDanState is called for the
                        // order after new dishes are added.
                        if (dr_OrderInfo["BAK1"] != null && dr_OrderInfo["BAK1"].ToString().Trim().Equals("D"))
                        {
                            QianTai.resumeDuiZhangDanState(dr_OrderInfo["UID"].ToString());
                        }

                        JavaScriptInterop.Instance.LoadUrlSpecialType(E_TAB_TYPE.营业, "javascript:refreshOrderZhuoTais()");//更新主界面桌台状态，WebBrowser此处是跨线程调用
                        KouBeiAfterPayManager.Instance.JudgeAndSyncOrder(orderZhuoTai["OrderID"].ToString(), false);//消息队列口碑订单同步


                        // Success can still carry, in msg, the names of dishes dropped by the row
                        // builder, so the client should show msg even when success is true.
                        return "{success:true, msg:\"" + info + "\", gq:\"" + guQingRes + "\"}";
                    }
                    else
                    {
                        return "{success:false, msg:\"送单不成功\", gq:\"" + guQingRes + "\"}";
                    }
                }
                return "{success:true, msg:\"" + info + "\", gq:\"" + guQingRes + "\"}";
            }
            catch (Exception e)
            {
                Log.WriteLog("MobileInterface PadSongDan() : \r\n" + e.ToString());
                // The exception message goes back to the client, without a gq field.
                return "{success:false, msg:\"" + e.Message + "\"}";
            }
        }
        /// <summary>
        /// Maps one client dish token to an OrderZhuoTaiDish row. Required fields are read with
        /// ToString or decimal.Parse, so a missing key or a non-numeric value throws. The catch
        /// logs the error and the token and returns null, which PadSongDan treats as "skip this
        /// dish". Optional fields fall back to defaults only when the key is absent from the token.
        /// </summary>
        private Dictionary<string, object> createOrderZhuoTaiDishForPad(JToken jo, Dictionary<string, object> orderZhuoTai, Dictionary<string, object> op)
        {
            string now = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            try
            {
                Dictionary<string, object> orderZhuoTaiDish = new Dictionary<string, object>();
                orderZhuoTaiDish.Add("UID", jo["UID"].ToString());
                // object.Equals(jo[key], null) is true when the key is missing from the object. In
                // that case the store id of the current device is used.
                orderZhuoTaiDish.Add("StoreID", object.Equals(jo["StoreID"], null) ? Common.getStoreID() : jo["StoreID"].ToString());
                orderZhuoTaiDish.Add("OrderID", orderZhuoTai["OrderID"]);
                orderZhuoTaiDish.Add("OrderZhuoTaiID", orderZhuoTai["UID"]);
                orderZhuoTaiDish.Add("DishID", jo["DishID"].ToString());
                orderZhuoTaiDish.Add("DishName", jo["DishName"].ToString());
                orderZhuoTaiDish.Add("DishTypeID", jo["DishTypeID"].ToString());
                orderZhuoTaiDish.Add("DishTypeName", jo["DishTypeName"].ToString());
                orderZhuoTaiDish.Add("UnitID", jo["UnitID"].ToString());
                orderZhuoTaiDish.Add("UnitName", jo["UnitName"].ToString());
                orderZhuoTaiDish.Add("DishNum", decimal.Parse(jo["DishNum"].ToString()));
                orderZhuoTaiDish.Add("DishTuiCaiNum", 0);
                orderZhuoTaiDish.Add("DishZengSongNum", 0);
                orderZhuoTaiDish.Add("DishNumOK", Common.convertToBool(jo["DishNumOK"].ToString()));
                orderZhuoTaiDish.Add("DishTZS", 0);
                orderZhuoTaiDish.Add("DishPrice", decimal.Parse(jo["DishPrice"].ToString()));
                orderZhuoTaiDish.Add("DishVIPPrice", decimal.Parse(jo["DishVIPPrice"].ToString()));
                orderZhuoTaiDish.Add("DishWebPrice", decimal.Parse(jo["DishWebPrice"].ToString()));
                orderZhuoTaiDish.Add("DishZuoFaMoney", decimal.Parse(jo["DishZuoFaMoney"].ToString()));
                orderZhuoTaiDish.Add("DishTotalMoney", decimal.Parse(jo["DishTotalMoney"].ToString()));
                orderZhuoTaiDish.Add("DishZheKouMoney", decimal.Parse(jo["DishZheKouMoney"].ToString()));
                orderZhuoTaiDish.Add("DishPaidMoney", decimal.Parse(jo["DishPaidMoney"].ToString()));
                orderZhuoTaiDish.Add("DishCostMoney", decimal.Parse(jo["DishCostMoney"].ToString()));
                orderZhuoTaiDish.Add("DishStatusDesc", jo["DishStatusDesc"].ToString());
                // Status 1 is the value getRelatedOrderInfoForZhuoTai filters on, so these rows
                // show up in that method's dish list.
                orderZhuoTaiDish.Add("DishStatusID", 1);
                string waiterID = "";
                string waiterName = "";
                // Waiter id and name are guarded against a null op or null fields and default to
                // empty strings.
                if ((op != null) && (op["UID"] != null))
                {
                    waiterID = op["UID"].ToString();
                }
                if ((op != null) && (op["TrueName"] != null))
                {
                    waiterName = op["TrueName"].ToString();
                }
                // The table's recorded waiter, set when the table was opened, takes priority over
                // the submitting operator. AddUser and UpdateUser still use the operator.
                orderZhuoTaiDish.Add("WaiterID", object.Equals(orderZhuoTai["WaiterID"], null) ? waiterID : orderZhuoTai["WaiterID"].ToString());
                orderZhuoTaiDish.Add("WaiterName", object.Equals(orderZhuoTai["WaiterName"], null) ? waiterName : orderZhuoTai["WaiterName"].ToString());
                orderZhuoTaiDish.Add("IsPackage", Common.convertToBool(jo["IsPackage"].ToString()));
                orderZhuoTaiDish.Add("BatchID", 1);
                orderZhuoTaiDish.Add("DishDisplayOrder", 1);
                orderZhuoTaiDish.Add("ShangCaiShiJian", now);
                orderZhuoTaiDish.Add("IsHuaCai", false);
                // A fresh number is generated for each row.
                orderZhuoTaiDish.Add("HuaCaiNum", JavaScriptInterop.Instance.generateHuaCaiNum());
                orderZhuoTaiDish.Add("IsTemp", false);
                orderZhuoTaiDish.Add("Memo1", "4");  //4表示是点菜
                orderZhuoTaiDish.Add("Memo2", "print");
                orderZhuoTaiDish.Add("Memo3", "");
                orderZhuoTaiDish.Add("Memo4", "");
                orderZhuoTaiDish.Add("Memo5", "");
                orderZhuoTaiDish.Add("Memo6", "");
                orderZhuoTaiDish.Add("Memo7", "");
                orderZhuoTaiDish.Add("Memo8", "");
                orderZhuoTaiDish.Add("AddUser", waiterID);
                // Client timestamps are parsed and reformatted to the same pattern as now. An
                // unparsable value throws, and the dish is dropped through the catch.
                orderZhuoTaiDish.Add("AddTime", object.Equals(jo["AddTime"], null) ? now : DateTime.Parse(jo["AddTime"].ToString()).ToString("yyyy-MM-ddTHH:mm:ss"));
                orderZhuoTaiDish.Add("UpdateUser", waiterID);
                orderZhuoTaiDish.Add("UpdateTime", object.Equals(jo["UpdateTime"], null) ? now : DateTime.Parse(jo["UpdateTime"].ToString()).ToString("yyyy-MM-ddTHH:mm:ss"));
                orderZhuoTaiDish.Add("SongDanUserName", object.Equals(orderZhuoTai["WaiterName"], null) ? waiterName : orderZhuoTai["WaiterName"].ToString());
                orderZhuoTaiDish.Add("SongDanTime", now);
                orderZhuoTaiDish.Add("ParentID", "");
                orderZhuoTaiDish.Add("KouWeiIDS", object.Equals(jo["KouWeiIDS"], null) ? "" : jo["KouWeiIDS"].ToString());
                // Names go through replaceSpecialCh, while the ID lists are stored unchanged.
                orderZhuoTaiDish.Add("KouWeiNames", object.Equals(jo["KouWeiNames"], null) ? "" : Common.replaceSpecialCh(jo["KouWeiNames"].ToString()));
                orderZhuoTaiDish.Add("ZuoFaIDs", object.Equals(jo["ZuoFaIDs"], null) ? "" : jo["ZuoFaIDs"].ToString());
                orderZhuoTaiDish.Add("ZuoFaNames", object.Equals(jo["ZuoFaNames"], null) ? "" : Common.replaceSpecialCh(jo["ZuoFaNames"].ToString()));
                orderZhuoTaiDish.Add("DishTiChengMoney", object.Equals(jo["DishTiChengMoney"], null) ? 0 : decimal.Parse(jo["DishTiChengMoney"].ToString()));
                orderZhuoTaiDish.Add("ShiTeJiaParam", "");
                orderZhuoTaiDish.Add("ActivityMode", 1);
                orderZhuoTaiDish.Add("ActivityParam", "");
                orderZhuoTaiDish.Add("ActivityTimes", 0);
                // ZheKouParam 100, ActivityMode 1 and the empty activity fields are fixed defaults
                // set for every submitted dish.
                orderZhuoTaiDish.Add("ZheKouParam", 100);
                return orderZhuoTaiDish;
            }
            catch (Exception e)
            {
                // The exception and the offending token are logged on separate lines, so a dropped
                // dish can be traced to its input.
                Log.WriteLog("MobileInterface createOrderZhuoTaiDishForPad() 1 " + e.ToString());
                Log.WriteLog("MobileInterface createOrderZhuoTaiDishForPad() 2 " + (object.Equals(jo, null) ? "jo is null" : jo.ToString()));
                return null;
            }
        }
        /// <summary>
        /// Maps one package component token to an OrderPackageDishDetail row. Unlike the
        /// single-dish builder, every field here is required, including StoreID, AddTime,
        /// UpdateTime and the ZuoFa and KouWei fields. op is dereferenced directly, and there is no
        /// catch, so any failure propagates to PadSongDan's outer catch and fails the whole submit.
        /// </summary>
        private Dictionary<string, object> createTaoCanDishForPad(JToken jo1, Dictionary<string, object> orderZhuoTai, Dictionary<string, object> op)
        {
            string now = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            Dictionary<string, object> orderPackageDish = new Dictionary<string, object>();
            orderPackageDish.Add("UID", jo1["UID"].ToString());
            orderPackageDish.Add("OrderID", orderZhuoTai["OrderID"]);
            orderPackageDish.Add("StoreID", jo1["StoreID"].ToString());
            // This client-supplied link to the parent dish's UID is the same one used to sum
            // quantities for the sell-out check.
            orderPackageDish.Add("OrderZhuoTaiDishID", jo1["OrderZhuoTaiDishID"].ToString());
            orderPackageDish.Add("OrderZhuoTaiID", orderZhuoTai["UID"]);
            orderPackageDish.Add("PackageID", jo1["PackageID"].ToString());
            orderPackageDish.Add("DishID", jo1["DishID"].ToString());
            orderPackageDish.Add("DishName", jo1["DishName"].ToString());
            orderPackageDish.Add("DishTypeID", jo1["DishTypeID"].ToString());
            orderPackageDish.Add("DishTypeName", jo1["DishTypeName"].ToString());
            orderPackageDish.Add("UnitID", jo1["UnitID"].ToString());
            orderPackageDish.Add("UnitName", jo1["UnitName"].ToString());
            orderPackageDish.Add("DishNum", decimal.Parse(jo1["DishNum"].ToString()));
            orderPackageDish.Add("IsSelect", Common.convertToBool(jo1["IsSelect"].ToString()));
            orderPackageDish.Add("DishTuiCaiNum", 0);
            orderPackageDish.Add("DishZengSongNum", 0);
            orderPackageDish.Add("DishNumOK", Common.convertToBool(jo1["DishNumOK"].ToString()));
            // DishTZS is taken from the token here, whereas single-dish rows always start it at 0.
            orderPackageDish.Add("DishTZS", decimal.Parse(jo1["DishTZS"].ToString()));
            orderPackageDish.Add("DishPrice", decimal.Parse(jo1["DishPrice"].ToString()));
            orderPackageDish.Add("DishVIPPrice", decimal.Parse(jo1["DishVIPPrice"].ToString()));
            orderPackageDish.Add("DishWebPrice", decimal.Parse(jo1["DishWebPrice"].ToString()));
            orderPackageDish.Add("DishTotalMoney", decimal.Parse(jo1["DishTotalMoney"].ToString()));
            orderPackageDish.Add("DishZheKouMoney", decimal.Parse(jo1["DishZheKouMoney"].ToString()));
            orderPackageDish.Add("DishPaidMoney", decimal.Parse(jo1["DishPaidMoney"].ToString()));
            orderPackageDish.Add("DishCostMoney", decimal.Parse(jo1["DishCostMoney"].ToString()));
            orderPackageDish.Add("DishStatusDesc", jo1["DishStatusDesc"].ToString());
            orderPackageDish.Add("DishStatusID", 1);
            // The waiter is always the submitting operator. The table's recorded waiter is not
            // used here, unlike single-dish rows.
            orderPackageDish.Add("WaiterID", op["UID"].ToString());
            orderPackageDish.Add("WaiterName", op["TrueName"].ToString());
            orderPackageDish.Add("DishDisplayOrder", 1);
            orderPackageDish.Add("ShangCaiShiJian", now);
            orderPackageDish.Add("IfHuaCai", false);
            orderPackageDish.Add("HuaCaiNum", JavaScriptInterop.Instance.generateHuaCaiNum());
            orderPackageDish.Add("IsTemp", false);
            orderPackageDish.Add("ZuoFaIDs", jo1["ZuoFaIDs"].ToString());
            orderPackageDish.Add("ZuoFaNames", Common.replaceSpecialCh(jo1["ZuoFaNames"].ToString()));
            orderPackageDish.Add("KouWeiIDS", jo1["KouWeiIDS"].ToString());
            orderPackageDish.Add("KouWeiNames", Common.replaceSpecialCh(jo1["KouWeiNames"].ToString()));
            orderPackageDish.Add("Memo1", "4");
            // convertToBool receives the token itself rather than its string, and the result is
            // stored as "1" or "0".
            orderPackageDish.Add("Memo2", Common.convertToBool(jo1["Memo2"])?"1":"0");
            orderPackageDish.Add("AddUser", op["UID"].ToString());
            orderPackageDish.Add("AddTime", DateTime.Parse(jo1["AddTime"].ToString()).ToString("yyyy-MM-ddTHH:mm:ss"));
            orderPackageDish.Add("UpdateUser", op["UID"].ToString());
            orderPackageDish.Add("UpdateTime", DateTime.Parse(jo1["UpdateTime"].ToString()).ToString("yyyy-MM-ddTHH:mm:ss"));
            orderPackageDish.Add("SongDanUserName", op["TrueName"].ToString());
            orderPackageDish.Add("SongDanTime", now);
            orderPackageDish.Add("ParentID", "");
            return orderPackageDish;
        }

        /// <summary>
        /// 获取关联订单
        /// </summary>
        /// <returns></returns>
        public string getRelatedOrderInfo(string deskID)
        {
          return getRelatedOrderInfoForZhuoTai(deskID,"0");
        }

        /// <summary>
        /// Collects everything about a table's current order into one OrderRelatedObject: the order
        /// row, the order-table row, one active discount row, dishes with status 1, and valid
        /// settlement rows. Errors set errorInfo and leave result at its default. On success, value
        /// holds the object as a JSON string inside the outer JSON, so the client must parse twice.
        /// </summary>
        public string getRelatedOrderInfoForZhuoTai(string deskID, string jieSuanMark)
        {
            ResponsedResult r = new ResponsedResult();
            // An empty current user id means nobody is logged in at the front desk, and the call
            // is refused.
            if (string.IsNullOrEmpty(Common.getCurrentUserID()))
            {
                r.errorInfo = "前台还未登录";
                return Common.serialToJson(r);
            }

            Dictionary<string, object> dr_ZhuoTai = QianTai.getBaseZhuoTai(deskID);
            if (dr_ZhuoTai == null)
            {
                r.errorInfo = "未找到桌台";
                return Common.serialToJson(r);
            }
            if (QianTai.IsLockedZhuoTai(deskID))//桌台被锁定
            {
                r.errorInfo = "桌台已被锁定";
                return Common.serialToJson(r);
            }
            // Single quotes in deskID are doubled before the value goes into the SQL literal. A
            // null deskID becomes an empty string and so matches no table.
            string query = "SELECT * FROM OrderZhuoTai WHERE ZhuoTaiID ='" + (deskID ?? "").Replace("'", "''") + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(query, null);
            if (!(dt.Rows.Count > 0))
            {
                r.errorInfo = "该桌台尚未开台";
                return Common.serialToJson(r);
            }
            // Only the first order-table row for the table is used.
            string orderID = dt.Rows[0]["OrderID"].ToString();

            query = "SELECT * FROM OrderInfo  WHERE UID ='" + orderID + "'";
            DataTable dt2 = JavaScriptInterop.Instance.executeQueryReturnTable(query, null);
            if (!(dt2.Rows.Count > 0))
            {
                r.errorInfo = "未找到订单信息";
                return Common.serialToJson(r);
            }

            // Only jieSuanMark "1" skips the sealed-order check. Any other value, including null,
            // enforces it.
            if (!object.Equals(jieSuanMark,"1")&&Common.convertToBool(dt2.Rows[0]["IsEnterPayQueue"]))
            {
                r.errorInfo = "该桌台订单已封账";
                return Common.serialToJson(r);
            }

            OrderRelatedObject ro = new OrderRelatedObject();
            ro.orderInfo = Common.ToDictionary(dt2.Rows[0]);
            ro.orderZhuoTai = Common.ToDictionary(dt.Rows[0]);

            // In SQL, BAK2 <> '0' also leaves out rows where BAK2 is NULL. When no row matches, an
            // empty dictionary is sent, so the client always receives an object.
            query = "SELECT * FROM OrderZheKou  WHERE OrderID ='" + orderID + "' AND BAK2 <> '0'";
            dt2 = JavaScriptInterop.Instance.executeQueryReturnTable(query, null);
            if (dt2.Rows.Count > 0)
                ro.orderZheKou = Common.ToDictionary(dt2.Rows[0]);
            else
                ro.orderZheKou = new Dictionary<string, object>();

            // Only status-1 dishes are returned, which is the status PadSongDan writes.
            query = "SELECT * FROM OrderZhuoTaiDish  WHERE OrderID ='" + orderID + "' AND DishStatusID = 1";
            dt2 = JavaScriptInterop.Instance.executeQueryReturnTable(query, null);
            ro.orderDishList = Common.ToDictionaryList(dt2);

            // Only settlement rows with IsValid = 1 are included.
            query = "SELECT * FROM OrderJieSuan  WHERE OrderID ='" + orderID + "' AND IsValid = 1";
            dt2 = JavaScriptInterop.Instance.executeQueryReturnTable(query, null);
            ro.orderJieSuanList = Common.ToDictionaryList(dt2);
            r.result = true;
            // The error paths use serialToJson while this path uses ToJsonString, and value holds
            // a nested JSON string.
            r.value = Common.ToJsonString(ro);
            return Common.ToJsonString(r);
        }

        /// <summary>
        /// Returns an empty string when the table has no open order. Otherwise it passes the
        /// order-table row's UID, not the order id, and always uses the 58 mm paper type.
        /// </summary>
        public string getKeYongDanJu(string zhuoTaiID)
        {
            Dictionary<string, object> dr1 = QianTai.getOrderZhuoTaiBaseZhuoTaiID(zhuoTaiID);
            if (object.Equals(dr1, null))
                return "";
            PrintMethod pm = new PrintMethod();
            return pm.getKeYongDanJu(dr1["UID"].ToString(), E_PaperType.五十八毫米);
        }

        /// <summary>
        /// Unlike getKeYongDanJu, this passes the order's OrderID, still on 58 mm paper.
        /// </summary>
        public string getDuiZhangDanJu(string zhuoTaiID)
        {
            Dictionary<string, object> dr1 = QianTai.getOrderZhuoTaiBaseZhuoTaiID(zhuoTaiID);
            if (object.Equals(dr1, null))
                return "";
            PrintMethod pm = new PrintMethod();
            return pm.getDuiZhangDanJu(dr1["OrderID"].ToString(), E_PaperType.五十八毫米);
        }

        /// <summary>
        /// 获取结账单据
        /// </summary>
        /// <param name="orderID"></param>
        /// <param name="paperType">58,80</param>
        /// <returns></returns>
        public string getJieZhangDanJu(string orderID, string paperType)
        {
            // paperType is parsed as an int and cast to the enum. A non-numeric value throws out
            // of this method. An undefined number still casts, to an unnamed enum value.
            PrintMethod pm = new PrintMethod();
            return pm.getJieZhangDanJu(orderID, (E_PaperType)(int.Parse(paperType)),false,false,false,false);
        }

        /// <summary>
        /// Prints only when getLocalPrinter returns an object. True means printIt was called; the
        /// outcome of the print itself is not checked.
        /// </summary>
        public bool PrintJieZhangDanSupplementary(string orderID)
        {
            bool success = false;
            PrintMethod pm = new PrintMethod();
            var localPrinter = pm.getLocalPrinter();
            if (!object.Equals(null, localPrinter))
            {
                // The last flag is true here, while getJieZhangDanJu passes false for all four
                // flags.
                pm.generateJieZhangDan(orderID,false,false,false,true);
                pm.printIt();
                success = true;
            }
            return success;
        }

        /// <summary>
        /// Prints caller-supplied content on the local printer whose id is non-blank. It returns
        /// false without printing when no id is configured.
        /// </summary>
        public bool PrintDanJu(string content)
        {
            bool success = false;
            PrintMethod pm = new PrintMethod();
            var localPrinter = pm.getLocalPrinterID();
            if (!string.IsNullOrWhiteSpace(localPrinter))
            {
                pm.generatePrintDanJu(localPrinter, content);
                pm.printIt();
                success = true;
            }
            return success;
        }

    }
}

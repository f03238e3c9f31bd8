/*
 * Opens tables and submits dish orders for mobile clients on top of the front-desk QianTai logic.
 * The three table-opening methods share one path: refuse after daily close, handle a table that
 * already has an order, look up the table and the operator, then build an order dictionary and an
 * order-table dictionary that share a freshly generated order UID and pass both to QianTai.KaiTai.
 * They differ only in how they report results and in whether a reservation is checked. SongDan
 * parses a JSON item list, checks table state and sell-out limits, builds dish and package-detail
 * rows, and writes them in one locked transaction before printing and syncing.
 */
using System.Collections.Generic;
using System.Data;
using Com.Dalvedex.Data;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AlsaTec.Interface
{
    public partial class MobileInterface
    {
        /// <summary>
        /// 预定开台
        /// </summary>
        /// <returns></returns>
        public string KaiTaiForPreordain(string tmlcID, string zhuoTaiID, string totalPeopleNum, string operatorId, string hispreordainID)
        {
            // The result is serialized to JSON on every exit path. ResultCode is set to 0 only on
            // success, and Data then carries the order UID.
            HandleResult rs = new HandleResult();
            // Checked first, so no reservation lookup or order creation happens once the day has
            // been closed.
            if (QianTai.isFinishDailyBalance())
            {
                rs.Message = "您今天已经完成日结操作";
                return Common.ToJsonString(rs);
            }
            Dictionary<string, object> pdt = null;
            bool isPreordainKaiTai = false;
            //预定开台
            if (!string.IsNullOrWhiteSpace(hispreordainID))
            {
                // The reservation is looked up by table ID, not by the passed reservation ID. If
                // nothing is found, pdt stays null, isPreordainKaiTai stays false, and the method
                // goes on to open an ordinary order with no reservation link.
                pdt = QianTai.GetPreordainInfo(zhuoTaiID);
                if (!object.Equals(null, pdt))
                {
                    // The reservation's table list must match this single table exactly after
                    // trimming. A reservation that covers several tables stores a longer list, so
                    // it is rejected here and must be opened from the desktop client.
                    if (!object.Equals(zhuoTaiID.Trim(), pdt["ZhuoTaiUIDs"].ToString().Trim()))
                    {
                        rs.Message = "开台失败:存在联台预定，请到前台客户端开台";
                        return Common.ToJsonString(rs);
                    }
                    // The caller's reservation ID must match the found reservation's UID exactly,
                    // with no trimming. Otherwise the request is refused rather than opening the
                    // table against a different booking.
                    if (object.Equals(pdt["UID"].ToString(), hispreordainID))
                        isPreordainKaiTai = true;
                    else
                    {
                        rs.Message = "指定的预定信息不准确";
                        return Common.ToJsonString(rs);
                    }
                }
            }
            else
            {
                rs.Message = "未指定预定信息";
                return Common.ToJsonString(rs);
            }
            // An existing order on the table counts as success. Its OrderID is returned with
            // ResultCode 0 and no new order is created, so repeated calls for the same table are
            // harmless.
            Dictionary<string, object> otd = QianTai.getOrderZhuoTaiBaseZhuoTaiID(zhuoTaiID);
            if (otd != null)
            {
                rs.ResultCode = 0;
                rs.Data = otd["OrderID"].ToString();
                return Common.ToJsonString(rs);
            }

            // The base table record supplies the UID, ZTName and MinMoney used below. A missing
            // table ends the call before any order is built.
            Dictionary<string, object> bzt = QianTai.getBaseZhuoTai(zhuoTaiID);
            if (object.Equals(bzt, null))
            {
                rs.Message = "未找到指定桌台";
                return Common.ToJsonString(rs);
            }

            // The operator record is used only for TrueName. If operatorId is unknown, the current
            // user's record is used instead, but AddUser and WaiterID still take the raw
            // operatorId.
            Dictionary<string, object> currentUser = QianTai.getOperator(operatorId);
            if (currentUser == null)
                currentUser = Common.getCurrentUser();
            try
            {
                // A single local timestamp without a time zone is used for BeginTime, EndTime,
                // AddTime and UpdateTime on both records, so they all match exactly.
                string dateFormatString = "yyyy-MM-ddTHH:mm:ss";
                string nowTime = System.DateTime.Now.ToString(dateFormatString);
                var odt = new Dictionary<string, object>();
                odt["UID"] = JavaScriptInterop.Instance.getGuid();
                odt["StoreID"] = Common.getStoreID();
                odt["OrderCode"] = QianTai.genOrderCode();
                odt["TMLCID"] = tmlcID;
                odt["IsMember"] = false;
                odt["IsFromWeb"] = false;
                odt["PriceType"] = 1;
                odt["TotalPeopleNum"] = totalPeopleNum;
                odt["MemberID"] = "";
                odt["MemberName"] = "";
                odt["MemberLevel"] = 0;
                odt["OrderStatus"] = 0;
                odt["PreordainTypeID"] = "";
                // The reservation UID is linked only when validation above succeeded. Otherwise
                // pdt may be null and is never read.
                odt["PreordainID"] = (isPreordainKaiTai ? pdt["UID"] : "");
                odt["OrderYuanShiMoney"] = 0;
                odt["OrderCostMoney"] = 0;
                odt["OrderShiJiMoney"] = 0;
                odt["OrderZheKouMoney"] = 0;
                odt["OrderYouMianMoney"] = 0;
                odt["OrderMoLingMoney"] = 0;
                odt["OrderMemberMoney"] = 0;
                odt["FaPiaoMoney"] = 0;
                odt["OrderDesc"] = "";
                odt["IsMerge"] = false;
                odt["MergeTag"] = "";
                odt["BeginTime"] = nowTime;
                odt["EndTime"] = nowTime;
                odt["FanJieSuanNum"] = 0;
                odt["AddUser"] = operatorId;
                odt["AddTime"] = nowTime;
                odt["AddName"] = currentUser["TrueName"];
                odt["UpdateUser"] = operatorId;
                odt["UpdateTime"] = nowTime;
                // Memo is marked as a minimum-spend order when the table's MinMoney is above zero,
                // for example "200" becomes 200M and is marked, while "0" is not. A non-numeric
                // MinMoney makes decimal.Parse throw, which lands in the catch below and becomes
                // the returned message.
                odt["Memo"] = (decimal.Parse(bzt["MinMoney"].ToString()) > 0M) ? "最低消费" : "";
                odt["TaiKaHao"] = "";
                odt["JieSuanUserID"] = "";
                odt["JieSuanUserName"] = "";
                odt["JieSuanTime"] = null;
                odt["BanCiHaoID"] = "";
                odt["BAK1"] = "";
                odt["BAK2"] = "";
                odt["BAK3"] = "";
                //20160623 指示联台情况
                odt["LianTaiMark"] = "";

                // Member details are copied from the reservation only when it is flagged as a
                // member booking. The card number field stays empty, and the member UID goes to
                // BAK2.
                if (isPreordainKaiTai && Common.convertToBool(pdt["IsMember"]))
                {
                    odt["IsMember"] = true;
                    odt["MemberName"] = pdt["MemberName"];
                    odt["MemberID"] = ""; //这是会员卡编号
                    odt["MemberLevel"] = pdt["MemberLevel"];
                    odt["BAK2"] = pdt["MemberUID"]; //这是会员UID
                    // ManagerID and ManagerName are added only when the reservation names a
                    // non-blank manager. Otherwise these keys are absent from the dictionary
                    // rather than set to empty strings.
                    if (!object.Equals(null, pdt["ManagerUID"]) && !string.IsNullOrWhiteSpace(pdt["ManagerUID"].ToString()))
                    {
                        odt["ManagerID"] = pdt["ManagerUID"];
                        odt["ManagerName"] = pdt["ManagerName"];
                    }
                }
                // The table row is tied to the order through OrderID = odt["UID"]. Both UIDs are
                // new GUIDs, so each open creates one order and one order-table row.
                var ozt = new Dictionary<string, object>();
                ozt["UID"] = JavaScriptInterop.Instance.getGuid();
                ozt["StoreID"] = Common.getStoreID();
                ozt["OrderID"] = odt["UID"];
                ozt["ZhuoTaiID"] = bzt["UID"];
                ozt["ZhuoTaiName"] = bzt["ZTName"];
                ozt["ZTPeopleNum"] = totalPeopleNum;
                ozt["ZhuoTaiDishOrder"] = 0;
                ozt["WaiterID"] = operatorId;
                ozt["WaiterName"] = currentUser["TrueName"];
                ozt["Memo"] = "";
                ozt["AddUser"] = operatorId;
                ozt["AddTime"] = nowTime;
                ozt["UpdateUser"] = operatorId;
                ozt["UpdateTime"] = nowTime;

                string message;
                // The reservation UID is passed to KaiTai only for a reservation open, and an
                // empty string otherwise. KaiTai reports failure through its return value and
                // fills message.
                bool bln = QianTai.KaiTai(Entity.FromDictionary<OrderInfo>(odt), Entity.FromDictionary<OrderZhuoTai>(ozt), out message, isPreordainKaiTai ? pdt["UID"].ToString() : "");
                if (bln)
                {
                    rs.ResultCode = 0;
                    // ozt["OrderID"] holds the same value as odt["UID"], so the caller receives
                    // the new order's UID.
                    rs.Data = ozt["OrderID"].ToString();
                }
                else
                    rs.Message = message;
            }
            catch (System.Exception e)
            {
                // Any exception while building or saving is logged with its stack trace, and only
                // its message is returned to the caller.
                Log.WriteLog("MobileInterface KaiTaiByMobile():\r\n" + e.ToString());
                rs.Message = e.Message;
            }
            return Common.ToJsonString(rs);
        }
        /// <summary>
        /// 手机 or 微信开台
        /// </summary>
        /// <returns></returns>
        public string KaiTaiByMobile(string tmlcID, string zhuoTaiID, string totalPeopleNum, string operatorId)
        {
            // Returns plain strings rather than JSON. Callers must tell the outcome apart by
            // content: the daily-close message, an existing or new order UID, or an empty string
            // on any failure.
            if (QianTai.isFinishDailyBalance())
                return "您今天已经完成日结操作";

            // An already-open table returns its existing OrderID, the same as a successful open,
            // so the caller cannot tell the two cases apart.
            Dictionary<string, object> otd = QianTai.getOrderZhuoTaiBaseZhuoTaiID(zhuoTaiID);
            if (otd != null)
            {
                return otd["OrderID"].ToString();
            }
            Dictionary<string, object> bzt = QianTai.getBaseZhuoTai(zhuoTaiID);
            // An unknown table returns an empty string, the same value used for failed saves and
            // exceptions.
            if (bzt == null)
                return "";
            Dictionary<string, object> currentUser = QianTai.getOperator(operatorId);
            if (currentUser == null)
                currentUser = Common.getCurrentUser();
            try
            {
                string dateFormatString = "yyyy-MM-ddTHH:mm:ss";
                string nowTime = System.DateTime.Now.ToString(dateFormatString);
                var odt = new Dictionary<string, object>();
                odt["UID"] = JavaScriptInterop.Instance.getGuid();
                odt["StoreID"] = Common.getStoreID();
                odt["OrderCode"] = QianTai.genOrderCode();
                odt["TMLCID"] = tmlcID;
                odt["IsMember"] = false;
                odt["IsFromWeb"] = false;
                odt["PriceType"] = 1;
                odt["TotalPeopleNum"] = totalPeopleNum;
                odt["MemberID"] = "";
                odt["MemberName"] = "";
                odt["MemberLevel"] = 0;
                odt["OrderStatus"] = 0;
                odt["PreordainTypeID"] = "";
                odt["PreordainID"] = "";
                odt["OrderYuanShiMoney"] = 0;
                odt["OrderCostMoney"] = 0;
                odt["OrderShiJiMoney"] = 0;
                odt["OrderZheKouMoney"] = 0;
                odt["OrderYouMianMoney"] = 0;
                odt["OrderMoLingMoney"] = 0;
                odt["OrderMemberMoney"] = 0;
                odt["FaPiaoMoney"] = 0;
                odt["OrderDesc"] = "";
                odt["IsMerge"] = false;
                odt["MergeTag"] = "";
                odt["BeginTime"] = nowTime;
                odt["EndTime"] = nowTime;
                odt["FanJieSuanNum"] = 0;
                odt["AddUser"] = operatorId;
                odt["AddTime"] = nowTime;
                odt["AddName"] = currentUser["TrueName"];
                odt["UpdateUser"] = operatorId;
                odt["UpdateTime"] = nowTime;
                odt["Memo"] = (decimal.Parse(bzt["MinMoney"].ToString()) > 0M) ? "最低消费" : "";
                odt["TaiKaHao"] = "";
                odt["JieSuanUserID"] = "";
                odt["JieSuanUserName"] = "";
                odt["JieSuanTime"] = null;
                odt["BanCiHaoID"] = "";
                odt["BAK1"] = "";
                odt["BAK2"] = "";
                odt["BAK3"] = "";
                odt["LianTaiMark"] = "";
                var ozt = new Dictionary<string, object>();
                ozt["UID"] = JavaScriptInterop.Instance.getGuid();
                ozt["StoreID"] = Common.getStoreID();
                ozt["OrderID"] = odt["UID"];
                ozt["ZhuoTaiID"] = bzt["UID"];
                ozt["ZhuoTaiName"] = bzt["ZTName"];
                ozt["ZTPeopleNum"] = totalPeopleNum;
                ozt["ZhuoTaiDishOrder"] = 0;
                ozt["WaiterID"] = operatorId;
                ozt["WaiterName"] = currentUser["TrueName"];
                ozt["Memo"] = "";
                ozt["AddUser"] = operatorId;
                ozt["AddTime"] = nowTime;
                ozt["UpdateUser"] = operatorId;
                ozt["UpdateTime"] = nowTime;

                string message;
                // No reservation is ever linked here: PreordainID is empty and KaiTai receives an
                // empty reservation UID.
                bool bln = QianTai.KaiTai(Entity.FromDictionary<OrderInfo>(odt), Entity.FromDictionary<OrderZhuoTai>(ozt), out message, "");
                if (bln)
                    return odt["UID"].ToString();
            }
            catch (System.Exception e)
            {
                // Exceptions are only logged. Execution then falls through to the empty-string
                // result below.
                Log.WriteLog("MobileInterface KaiTaiByMobile():\r\n" + e.ToString());
            }
            return "";
        }
        /// <summary>
        /// 手机 or 微信开台
        /// </summary>
        /// <returns></returns>
        public string KaiTaiByMobileNew(string tmlcID, string zhuoTaiID, string totalPeopleNum, string operatorId)
        {
            // Same flow as KaiTaiByMobile, except that an already-open table is reported as "-1"
            // instead of its order ID.
            if (QianTai.isFinishDailyBalance())
                return "您今天已经完成日结操作";

            Dictionary<string, object> otd = QianTai.getOrderZhuoTaiBaseZhuoTaiID(zhuoTaiID);
            if (otd != null)
            {
                // "-1" tells the caller the table is occupied, without exposing the existing
                // order.
                return "-1";
            }
            Dictionary<string, object> bzt = QianTai.getBaseZhuoTai(zhuoTaiID);
            if (bzt == null)
                return "";
            Dictionary<string, object> currentUser = QianTai.getOperator(operatorId);
            if (currentUser == null)
                currentUser = Common.getCurrentUser();
            try
            {
                string dateFormatString = "yyyy-MM-ddTHH:mm:ss";
                string nowTime = System.DateTime.Now.ToString(dateFormatString);
                var odt = new Dictionary<string, object>();
                odt["UID"] = JavaScriptInterop.Instance.getGuid();
                odt["StoreID"] = Common.getStoreID();
                odt["OrderCode"] = QianTai.genOrderCode();
                odt["TMLCID"] = tmlcID;
                odt["IsMember"] = false;
                odt["IsFromWeb"] = false;
                odt["PriceType"] = 1;
                odt["TotalPeopleNum"] = totalPeopleNum;
                odt["MemberID"] = "";
                odt["MemberName"] = "";
                odt["MemberLevel"] = 0;
                odt["OrderStatus"] = 0;
                odt["PreordainTypeID"] = "";
                odt["PreordainID"] = "";
                odt["OrderYuanShiMoney"] = 0;
                odt["OrderCostMoney"] = 0;
                odt["OrderShiJiMoney"] = 0;
                odt["OrderZheKouMoney"] = 0;
                odt["OrderYouMianMoney"] = 0;
                odt["OrderMoLingMoney"] = 0;
                odt["OrderMemberMoney"] = 0;
                odt["FaPiaoMoney"] = 0;
                odt["OrderDesc"] = "";
                odt["IsMerge"] = false;
                odt["MergeTag"] = "";
                odt["BeginTime"] = nowTime;
                odt["EndTime"] = nowTime;
                odt["FanJieSuanNum"] = 0;
                odt["AddUser"] = operatorId;
                odt["AddTime"] = nowTime;
                odt["AddName"] = currentUser["TrueName"];
                odt["UpdateUser"] = operatorId;
                odt["UpdateTime"] = nowTime;
                odt["Memo"] = (decimal.Parse(bzt["MinMoney"].ToString()) > 0M) ? "最低消费" : "";
                odt["TaiKaHao"] = "";
                odt["JieSuanUserID"] = "";
                odt["JieSuanUserName"] = "";
                odt["JieSuanTime"] = null;
                odt["BanCiHaoID"] = "";
                odt["BAK1"] = "";
                odt["BAK2"] = "";
                odt["BAK3"] = "";
                odt["LianTaiMark"] = "";
                var ozt = new Dictionary<string, object>();
                ozt["UID"] = JavaScriptInterop.Instance.getGuid();
                ozt["StoreID"] = Common.getStoreID();
                ozt["OrderID"] = odt["UID"];
                ozt["ZhuoTaiID"] = bzt["UID"];
                ozt["ZhuoTaiName"] = bzt["ZTName"];
                ozt["ZTPeopleNum"] = totalPeopleNum;
                ozt["ZhuoTaiDishOrder"] = 0;
                ozt["WaiterID"] = operatorId;
                ozt["WaiterName"] = currentUser["TrueName"];
                ozt["Memo"] = "";
                ozt["AddUser"] = operatorId;
                ozt["AddTime"] = nowTime;
                ozt["UpdateUser"] = operatorId;
                ozt["UpdateTime"] = nowTime;

                string message;
                bool bln = QianTai.KaiTai(Entity.FromDictionary<OrderInfo>(odt), Entity.FromDictionary<OrderZhuoTai>(ozt), out message, "");
                if (bln)
                    return odt["UID"].ToString();
            }
            catch (System.Exception e)
            {
                Log.WriteLog("MobileInterface KaiTaiByMobile():\r\n" + e.ToString());
            }
            return "";
        }

        /// <summary>
        /// 手机点菜送单
        /// </summary>
        /// <param name="lsh"></param>
        /// <param name="contentJsonStr"></param>
        /// <param name="operatorID"></param>
        /// <param name="printOption">0：不打单，1：打印厨打，2：手机取单，没打印小票</param>
        /// <returns></returns>
        public string SongDan(string lsh,string contentJsonStr, string operatorID, string printOption)
        {
            // message is never assigned after this line, so every success response carries an
            // empty msg. Validation failures use an error key, and failed saves use a msg key.
            string message = "";
            try
            {
                // A serial number that is already recorded means this submission was handled
                // before. Success is returned without inserting anything, and the serial is
                // recorded in the same transaction as the dishes further down.
                if (!string.IsNullOrEmpty(lsh) && Common.containsLSH(lsh))
                    return "{success:true, msg:\"" + message + "\"}";
                if (QianTai.isFinishDailyBalance())
                    return "{success:false, error:\"您今天已经完成日结操作！\"}";

                // Expected input: an object with deskId and an items array. Each item has ID, num,
                // name, isTaoCan, an optional orderZTDishID, and an optional nested items array
                // for package contents.
                JObject josnData = (JObject)JsonConvert.DeserializeObject(contentJsonStr);
                //数据格式说明，采用Josn格式
                JArray dishItems = (JArray)josnData["items"];
                string zhuotaiId = josnData["deskId"].ToString();
                Dictionary<string, object> zht = QianTai.getBaseZhuoTai(zhuotaiId);
                if (zht == null)
                    return "{success:false, error:\"未找到桌台\"}";
                // A locked table is refused before any order lookup, so nothing is written for it.
                if (QianTai.IsLockedZhuoTai(zhuotaiId))
                    return "{success:false, error:\"桌台已被锁定\"}";

                Dictionary<string, object> otd = QianTai.getOrderZhuoTaiBaseZhuoTaiID(zhuotaiId);
                if (otd == null)
                    return "{success:false, error:\"所选桌台尚未开台\"}";
                Dictionary<string, object> odt = QianTai.getOrderInfo(otd["OrderID"].ToString());
                // An order that has entered the payment queue is sealed. New dishes are refused
                // once IsEnterPayQueue is true.
                if (!object.Equals(odt, null) && Common.convertToBool(odt["IsEnterPayQueue"]))
                    return "{success:false, error:\"该桌台订单已封账，无法继续点菜\"}";

                // Position of each item in the request, passed to createOrderZhuoTaiDish as its
                // ordering index.
                int i = 0;//零时索引
                var nowTime = System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                Dictionary<string, object> oper = QianTai.getOperator(operatorID);
                var list1 = new System.Collections.Generic.List<string>();
                var list2 = new System.Collections.Generic.List<Dictionary<string, object>>();
                var list3 = new System.Collections.Generic.List<string>();
                var list4 = new System.Collections.Generic.List<Dictionary<string, object>>();
                var list5 = new System.Collections.Generic.List<string>();
                //20151120 增加菜品沽清验证
                SortedList<string, float> sl = new SortedList<string, float>();
                // Adds up the requested quantity per dish ID, counting package contents as
                // sub-quantity times package quantity. Example: package A with num 2 containing
                // dish B with num 3, plus a separate B with num 1, gives A = 2 and B = 2×3 + 1 =
                // 7.
                foreach (JToken dish in dishItems)
                {
                    //统计单品
                    if (!sl.ContainsKey(dish["ID"].ToString()))
                        sl.Add(dish["ID"].ToString(), float.Parse(dish["num"].ToString()));
                    else
                        sl[dish["ID"].ToString()] = sl[dish["ID"].ToString()] + float.Parse(dish["num"].ToString());
                    //统计套餐关联菜品
                    if (!object.Equals(null, dish["items"]))
                    {
                        // Package contents are multiplied by the outer dish's num, so a sub-item's
                        // quantity is per package, not per order.
                        foreach (JToken dishSub in (JArray)dish["items"])
                        {
                            if (!sl.ContainsKey(dishSub["ID"].ToString()))
                                sl.Add(dishSub["ID"].ToString(), float.Parse(dishSub["num"].ToString()) * float.Parse(dish["num"].ToString()));
                            else
                                sl[dishSub["ID"].ToString()] = sl[dishSub["ID"].ToString()] + float.Parse(dishSub["num"].ToString()) * float.Parse(dish["num"].ToString());
                        }
                    }
                }
                // Sell-out limits are checked against these combined totals before anything is
                // built. The first dish that fails returns its message, and nothing is saved.
                foreach (string ID in sl.Keys)
                {
                    string rtnValue = "";
                    if (QianTai.hasGuQingDish(ID, sl[ID], out rtnValue))
                    {
                        return "{success:false, error:\"" + rtnValue + "\"}";
                    }
                }
                foreach (JToken dish in dishItems)
                {
                    Dictionary<string, object> bd = null;
                    // A package item with a blank ID stands for the temporary package template,
                    // which is fetched instead of looking up a dish by ID.
                    if (Common.convertToBool(dish["isTaoCan"].ToString()) && string.IsNullOrEmpty(dish["ID"].ToString().Trim()))
                        bd = QianTai.getTempTaoCan();
                    else
                        bd = QianTai.getBaseDish(dish["ID"].ToString());
                    if (bd == null)
                    {
                        if (Common.convertToBool(dish["isTaoCan"].ToString()) && string.IsNullOrEmpty(dish["ID"].ToString().Trim()))
                            return "{success:false, error:\"请先维护一个临时套餐\"}";
                        return "{success:false, error:\"未找到菜品" + dish["name"].ToString() + "\"}";
                    }
                    //手机端逻辑不能修改已点未下单菜品
                    Dictionary<string, object> zhuotaiDish = null;
                    // Items without orderZTDishID become new rows in list2 and list1. Items that
                    // carry it refer to rows already in the database: they are only loaded, not
                    // inserted again.
                    if (dish["orderZTDishID"] == null)
                    {
                        zhuotaiDish = createOrderZhuoTaiDish(dish, otd, bd, i, oper);
                        list2.Add(zhuotaiDish);
                        list1.Add(Common.ToJsonString(zhuotaiDish));
                    }
                    else
                    {
                        // Single quotes in the ID are doubled so the value stays inside the SQL
                        // string literal of the filter.
                        DataTable dt = Common.getTable("OrderZhuoTaiDish", "UID='" + dish["orderZTDishID"].ToString().Replace("'", "''") + "'");
                        if (dt.Rows.Count > 0)
                            zhuotaiDish = Common.ToDictionary(dt.Rows[0]);
                    }
                    // Package detail rows are built from the item's nested items for any package
                    // row, whether newly created or loaded. The index j gives each one its
                    // position within its package.
                    if (zhuotaiDish != null && Common.convertToBool(zhuotaiDish["IsPackage"]))
                    {
                        int j = 0;
                        foreach (JToken dishSub in (JArray)dish["items"])
                        {
                            Dictionary<string, object> bd1 = QianTai.getBaseDish(dishSub["ID"].ToString());
                            if (bd1 == null)
                            {
                                return "{success:false, error:\"未找到套餐菜品" + dishSub["name"].ToString() + "\"}";
                            }
                            Dictionary<string, object> taoCanDish = createTaoCanDish(dishSub, zhuotaiDish, bd1, j, oper);
                            list4.Add(taoCanDish);
                            list3.Add(Common.ToJsonString(taoCanDish));
                            j++;
                        }
                    }
                    ++i;
                }
                // When there is nothing to insert, the method skips the transaction and returns
                // success with empty content.
                if (list2.Count > 0 || list4.Count > 0)
                {
                    bool result = false;
                    // The shared data lock serializes this transaction with other code that takes
                    // the same lock object.
                    lock (DataManager.getLockedDataObject())
                    {
                        // The dish insert, the serial record and songdan all run through one
                        // command bound to this transaction. They commit together or are rolled
                        // back together.
                        var conn1 = JavaScriptInterop.Instance.GetConnection();
                        var trans = JavaScriptInterop.Instance.beginTrans(conn1);
                        var cmd = conn1.CreateCommand();
                        cmd.Transaction = trans;
                        try
                        {
                            // Inserts the new dish rows and package-detail rows in one call. A
                            // false result rolls back before the serial is recorded, so a retry
                            // with the same serial is not skipped.
                            var ins = JavaScriptInterop.Instance.insertSpecial(cmd, "OrderZhuoTaiDish", list1.ToArray(), "OrderPackageDishDetail", list3.ToArray());
                            if (!ins)
                            {
                                JavaScriptInterop.Instance.rollbackTrans(trans);
                                return "{success:false, msg:\"点菜不成功\"}";
                            }

                            // Recording the serial inside the transaction means it persists only
                            // if the whole submission commits.
                            Common.insertLSH(cmd,lsh, ""); //记录流水号
                            if (list5.Count > 0)
                            {
                                JavaScriptInterop.Instance.executeBatchSpecial(cmd, list5.ToArray());
                            }
                            // From here list2 and list4 hold the rows returned by these queries
                            // for this table's order row inside the transaction, not only the
                            // items built above. songdan, the sell-out upload check and printing
                            // all use these reloaded lists.
                            list2 = QianTai.getOrderZhuoTaiDishList(cmd, otd["UID"].ToString(), false);
                            list4 = QianTai.getOrderPackageDishList(cmd, otd["UID"].ToString(), false);
                            // The operator's UID and TrueName are used when the operator exists.
                            // Otherwise the current user's ID and name are used.
                            if (QianTai.songdan(cmd, otd["OrderID"].ToString(), otd["UID"].ToString(), list2, list4,
                                (oper != null ? oper["UID"].ToString() : Common.getCurrentUserID()),
                                (oper != null ? oper["TrueName"].ToString() : Common.getCurrentUserName())))
                            {
                                JavaScriptInterop.Instance.commitTrans(trans);

                                result = true;
                            }
                            else
                            {
                                JavaScriptInterop.Instance.rollbackTrans(trans);
                                return "{success:false, msg:\"送单不成功\"}";
                            }
                        }
                        catch (System.Exception ex)
                        {
                            // Any exception inside the transaction rolls it back, is logged, and
                            // is reported as a generic send failure.
                            JavaScriptInterop.Instance.rollbackTrans(trans);
                            Log.WriteLog("MobileInterface SongDan() : \r\n" + ex.ToString());
                            return "{success:false, msg:\"送单不成功\"}";
                        }
                        finally
                        {
                            // Runs on every exit from the try block, including the early returns,
                            // so the connection is always closed.
                            DataManager.Instance.CloseConnection(conn1);
                        }
                    }
                    // result is true only after a commit. All the follow-up steps below run after
                    // the lock has been released.
                    if (result)
                    {
                        if (QianTai.checkUploadGuQing(list2, list4))
                            JavaScriptInterop.Instance.uploadGuQing();
                        // Print option "1" or "2" prints the send slips. Option "0" or any other
                        // value skips printing.
                        bool printSongdan = "1".Equals(printOption) || "2".Equals(printOption);
                        if (printSongdan)
                            QianTai.printSongDanDanJu(otd["OrderID"].ToString(), otd["UID"].ToString(), list2, list4, oper != null ? oper["TrueName"].ToString() : "");
                        //20160909 反结工单到了续点菜需要更新状态
                        if (!object.Equals(odt["BAK1"], null) && odt["BAK1"].ToString().Trim().Equals("D"))
                            QianTai.resumeDuiZhangDanState(odt["UID"].ToString());
                        // Asks the business tab's page to refresh its table list after the change.
                        JavaScriptInterop.Instance.LoadUrlSpecialType(E_TAB_TYPE.营业, "javascript:refreshOrderZhuoTais()");

                        KouBeiAfterPayManager.Instance.JudgeAndSyncOrder(otd["OrderID"].ToString(), false);
                         
                        var printContent = "";
                        // Option "2" also builds the add-dish slip text for 58 mm paper and
                        // returns it in content for the phone to print.
                        if ("2".Equals(printOption))
                        {
                            PrintMethod pm = new PrintMethod();
                            printContent = ((JiaCaiDan)pm.getDanJu(E_DANJU.加菜单, E_PaperType.五十八毫米)).generate(otd["UID"].ToString(), list2, list4);
                            return "{success:true, msg:\"" + message + "\",content:\"" + printContent + "\"}";
                        }
                        return "{success:true, msg:\"" + message + "\"}";
                    }
                    return "{success:false, msg:\"送单不成功\"}";
                }
                // Reached only when no new dish or package rows were built. Success is reported
                // with empty content.
                return "{success:true, msg:\"" + message + "\",content:\"\"}";
            }
            catch (System.Exception e)
            {
                Log.WriteLog("MobileInterface SongDan() : \r\n" + e.ToString());
                // Exceptions outside the transaction, such as malformed JSON or non-numeric num
                // values, are logged and their message is returned under msg.
                return "{success:false, msg:\"" + e.Message + "\"}";
            }
        }
    }
}

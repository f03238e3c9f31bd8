/*
 * Exposes restaurant front-desk operations to a client as JSON strings. These cover menu, table,
 * dictionary and store lookups, discount settings, user login and rights, and dish actions such as
 * transfer, rush, return and gift. Most methods run SQL through JavaScriptInterop.Instance or
 * DataManager.Instance, serialize the DataTable with SqlLiteHelper.DateTableToJson, and often wrap
 * it in a ResultDate whose ResultType is "1" on success and "0" on failure. Order is the central
 * path: under the shared data lock it opens the table if needed, checks each dish against sold-out
 * limits and base data, queues insert statements, runs them as one batch, then sends and prints
 * the new dishes. Free-text values go through EscapeSql before being concatenated into SQL.
 */
using Com.Dalvedex.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Security;
using System.Security.Cryptography;
using System.Web;
using Newtonsoft.Json;
using System.ComponentModel;
using Newtonsoft.Json.Linq;

namespace AlsaTec.Interface
{
    public class CaiPuInterface
    {
        /// <summary>
        /// Single shared instance for callers of the instance methods; the static methods in this
        /// class need no instance.
        /// </summary>
        public static CaiPuInterface Instance = new CaiPuInterface();

        /// <summary>
        /// Doubles each single quote so a value can sit inside a '...' SQL literal, e.g. a'b
        /// becomes a''b. A null is passed through unchanged, and concatenating it into the query
        /// string puts nothing between the quotes.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Reads the IsApplyZheKouToZuoFa setting and returns the matching BaseSystemConfig rows as
        /// JSON in TableList with ResultType "1". Any exception is logged and turned into
        /// ResultType "0" with the message 失败 and an empty TableList.
        /// </summary>
        public static string GetSystemConfigZheKouToZuoFa()
        {
            try
            {
                string sql = "select * from BaseSystemConfig where SystemConfigName='IsApplyZheKouToZuoFa'";
                DataTable table = JavaScriptInterop.Instance.executeQueryReturnTable(sql,null);
                // With no store-level row, a lookup in BaseSystemConfigDefault is run; the reply
                // built in this branch still carries ResultType "1" and the serialized
                // BaseSystemConfig table.
                if (table.Rows.Count == 0)
                {
                     sql = "select * from BaseSystemConfigDefault where SystemConfigName='IsApplyZheKouToZuoFa'";
                    DataTable tbNull = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                    ResultDate r = new ResultDate();
                    r.ResultType = "1";
                    r.Message = "";
                    r.TableList = SqlLiteHelper.DateTableToJson(table, false);
                    return Common.ToJsonString(r);
                    
                }
                ResultDate rr = new ResultDate();
                rr.ResultType = "1";
                rr.Message = "";
                rr.TableList = SqlLiteHelper.DateTableToJson(table, false);
                return Common.ToJsonString(rr);
            }
            catch (Exception ex)
            {
                Log.WriteLog("GetZheKou：" + ex.ToString());
                ResultDate r = new ResultDate();
                r.ResultType = "0";
                r.Message = "失败";
                r.TableList = "";
                return Common.ToJsonString(r);
            }
        }
        /// <summary>
        /// Resolves the active discount in three lookups. The PingBanDishZheKou config value gives
        /// a template UID, that template must exist with IsEnable=1, and its BaseZheKouDetail rows
        /// are then loaded by TemplateID. Each failed step returns ResultType "0" with its own
        /// message, so the client can tell "no discount configured" apart from "template disabled
        /// or deleted".
        /// </summary>
        public static string GetZheKou()
        {
            try
            {
                string name = "PingBanDishZheKou";
                string sql = "select * from BaseSystemConfig where SystemConfigName='" + name + "'";
                DataTable systemTable = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                if (systemTable.Rows.Count == 0)
                {
                    ResultDate r = new ResultDate();
                    r.ResultType = "0";
                    r.Message = "暂未设置折扣";
                    r.TableList = "";
                    return Common.ToJsonString(r);
                    
                }

                // The config value is used as the template UID exactly as stored; a DBNull value
                // turns into an empty string through ToString, which matches no template.
                sql = "select * from BaseZheKouTemplate where UID='" + systemTable.Rows[0]["SystemConfigValue"]?.ToString() + "' and IsEnable=1 ";
                DataTable dataTable = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
                if (dataTable.Rows.Count == 0)
                {
                    ResultDate r = new ResultDate();
                    r.ResultType = "0";
                    r.Message = "设置的折扣模板已不存在或被禁用";
                    r.TableList = "";
                    return Common.ToJsonString(r);
                }

                // Detail rows are not filtered by any enable flag, and an empty detail table still
                // gives a success reply.
                sql = "select * from BaseZheKouDetail where TemplateID='" + systemTable.Rows[0]["SystemConfigValue"]?.ToString() + "'";
                DataTable dataTable2 = JavaScriptInterop.Instance.executeQueryReturnTable(sql,null);
                Temp temp = new Temp();
                temp.Template = SqlLiteHelper.DateTableToJson(dataTable, false);
                temp.Detail = SqlLiteHelper.DateTableToJson(dataTable2, false);
                
                ResultDate result = new ResultDate();
                result.ResultType = "1";
                result.Message = "";
                // TableList holds the JSON of a Temp whose two fields are themselves JSON strings.
                // The client therefore parses the ResultDate, then the Temp, then each field.
                result.TableList = Common.ToJsonString(temp);
                return Common.ToJsonString(result);
                
            }
            catch (System.Exception ex)
            {
                Log.WriteLog("GetZheKou：" + ex.ToString());
                ResultDate r = new ResultDate();
                r.ResultType = "0";
                r.Message = "失败";
                r.TableList = "";
                return Common.ToJsonString(r);
            }
        }
        /// <summary>
        /// Carrier used by GetZheKou: Template holds the serialized template rows and Detail the
        /// serialized detail rows.
        /// </summary>
        public class Temp
        {
            public string Template;
            public string Detail;
        }
        /// <summary>
        /// TransferDishForAndroid	转菜或并台
        /// </summary>
        /// <param name="mdID">门店ID</param>
        /// <param name="orderZTDishIDs">转菜的菜品流水ID，可以多个。用逗号分隔</param>
        /// <param name="targrtZTID">目标桌台流水ID</param>
        /// <param name="dishNumStr">订单菜品ID拼接，每个扣减数量的拼接最终格式如：FXZd8c916cbe7e4dbb96bdac4b4b933fd6,1FXZb743c71a6f3c4db2853659c1320e38af,1</param>
        /// <param name="operatorID">操作员UID</param>
        /// <param name="operatorName">操作员名字</param>
        public static string TransferDishForAndroid(string mdID,string orderZTDishIDs,string targrtZTID,string dishNumStr,string operatorID,string operatorName)
        {
            // Delegates to MobileInterface and only serializes its result; with no try here, any
            // exception from the call reaches the caller.
            return Common.ToJsonString(MobileInterface.Instance.TransferDishForAndroid(mdID, orderZTDishIDs, targrtZTID,dishNumStr, operatorID, operatorName));
        }
        /// <summary>
        /// 换台
        /// </summary>
        /// <param name="originDeskID">原始桌台ID</param>
        /// <param name="targetDeskID">目标桌台ID</param>
        /// <param name="operatorID">操作员ID</param>
        /// <param name="lsh">唯一ID</param>
        public static string HuanTai(string originDeskID, string targetDeskID, string operatorID, string lsh)
        {
            
            // Same pass-through pattern: MobileInterface.HuanTai does the table swap, and this
            // layer only turns its result into JSON.
            return Common.ToJsonString(MobileInterface.Instance.HuanTai(originDeskID, targetDeskID, operatorID, lsh));
            
        }
        /// <summary>
        /// 催菜
        /// </summary>
        public static string CuiCai(string orderZTDishID, string fullTable)
        {
            // The rush request is delegated unchanged; orderZTDishID and fullTable are passed on
            // without any checks.
            return Common.ToJsonString(MobileInterface.Instance.CuiCai(orderZTDishID, fullTable));
        }
        /// <summary>
        /// 起菜
        /// </summary>
        /// <param name="orderZTDishID">菜品明细ID</param>
        /// <param name="fullTable">单上催或多上催</param>
        public static string QiCai(string orderZTDishID, string fullTable)
        {
            // fullTable is passed as given; MobileInterface.QiCai decides what it means.
            return Common.ToJsonString(MobileInterface.Instance.QiCai(orderZTDishID, fullTable));
        }

        /// <summary>
        /// 退菜
        /// </summary>
        /// <param name="tuicaiNum">退菜数量</param>
        /// <param name="orderZTDishID">点菜明细ID</param>
        /// <param name="reason">退菜原因</param>
        /// <param name="opID">操作人ID</param>
        public static string tuiCai(string orderZTDishID,string tuicaiNum,string reason,string opID)
        {
            // tuicaiNum arrives as text, and Decimal.Parse converts it before QianTai.tuiDan runs.
            // A non-numeric or empty value throws here, and this method does not catch it.
            return Common.ToJsonString(QianTai.tuiDan(orderZTDishID, Decimal.Parse(tuicaiNum), reason, opID));
        }
        /// <summary>
        /// 赠送菜品
        /// </summary>
        /// <param name="orderZTDishID">点菜明细ID</param>
        /// <param name="zengcaiNum">赠菜数量</param>
        /// <param name="reason">赠菜原因</param>
        /// <param name="opID">操作人ID</param>
        public static string zengCai(string orderZTDishID, string zengcaiNum, string reason, string opID)
        {
            // Same parsing as tuiCai: zengcaiNum must be a decimal string, otherwise the parse
            // throws before QianTai.zengDan is called.
            return Common.ToJsonString(QianTai.zengDan(orderZTDishID, Decimal.Parse(zengcaiNum), reason, opID));
        }
        /// <summary>
        /// Returns dictionary entries as JSON. A null or empty typeid lists all types; any other
        /// value keeps only the rows whose DicType equals it.
        /// </summary>
        public string ListAllDictionary(string typeid)
        {

            string sql = @"select UID,DicName,QuickCode,DicType from BaseDictionary";
            if(!string.IsNullOrEmpty(typeid)) sql+="  where DicType='" + EscapeSql(typeid) + "'";
                
            DataTable table = JavaScriptInterop.Instance.executeQueryReturnTable(sql,null);
            return SqlLiteHelper.DateTableToJson(table, false);
        }

        /// <summary>
        /// Builds a comma-terminated list of right IDs for one user, e.g. "2001,2002,". Managers
        /// get every SysRight row with RightType '20'. Other users get their direct BaseUserRight
        /// IDs plus the RightIds text of each role they hold. The list can contain duplicates, and
        /// a user with no SysGroupUser row is treated as a non-manager.
        /// </summary>
        public string GetUserRight(string userid)
        {
            string rights = "";
            string sql = "select * from SysGroupUser where UID='" + EscapeSql(userid) + "'";
            DataTable sysUser = JavaScriptInterop.Instance.executeQueryReturnTable(sql,null);
            bool IsManager = false;
            foreach (DataRow row in sysUser.Rows)
            {
                // If several rows match, the last one decides. bool.Parse throws when IsManager is
                // not True or False text, in any letter case, and the exception leaves the method.
                IsManager = bool.Parse(row["IsManager"].ToString());
            }
            if (sysUser.Rows.Count < 0)
            {
                return "";
            }
            if (IsManager)
            {
                sql = "select * from SysRight where RightType='20'";
                DataTable table = JavaScriptInterop.Instance.executeQueryReturnTable(sql,null);

                foreach (DataRow row in table.Rows)
                {

                    rights += row["RightID"].ToString() + ",";
                }
                return rights;
            }
            else
            {
                
                // LIKE '20%' keeps only direct right IDs that begin with 20.
                sql = "select * from BaseUserRight where RightID like '20%' and UserID='" + EscapeSql(userid) + "'";
                DataTable table = JavaScriptInterop.Instance.executeQueryReturnTable(sql,null);

                foreach (DataRow row in table.Rows)
                {
                    rights += row["RightID"].ToString() + ",";
                }

                sql = "select * from BaseUserJueSe where UserID ='" + EscapeSql(userid) + "'";
                DataTable tableR = JavaScriptInterop.Instance.executeQueryReturnTable(sql,null);
                foreach (DataRow row in tableR.Rows)
                {
                    sql = "select * from BaseJueSe where UID='" + row["JueSeUID"].ToString() + "'";
                    DataTable bj = JavaScriptInterop.Instance.executeQueryReturnTable(sql,null);
                    foreach (DataRow rowbj in bj.Rows)
                    {
                        // Role rights are appended as stored, so a role holding "2001,3003" adds
                        // both IDs without the "20" prefix filter applied to direct rights.
                        rights += rowbj["RightIds"].ToString() + ",";
                    }
                }
                return rights;
            }

        }

        /// <summary>
        /// Places an order described by jsonStr, a CaiPuOrder whose Dishes field is itself a JSON
        /// list of CaiPuBillDish, and returns a CaiPuResultDate. On success BillID is
        /// "orderId|orderCode", and Data lists the dishes that were rejected. A request repeated
        /// with an already recorded lsh is answered as already sent.
        /// </summary>
        public string Order(string jsonStr)
        {
            if (string.IsNullOrEmpty(jsonStr))
            {
                ResultDate r = new ResultDate();
                r.ResultType = "0";
                r.Message = "参数不能为空";
                r.TableList = "";
                return Common.ToJsonString(r);
            }
      
                // Holding DataManager's lock object for the whole body serializes concurrent Order
                // calls. Two orders for the same free table therefore cannot both see it as closed
                // and both open it.
                lock (DataManager.getLockedDataObject())
                {
                    string hashCode = Math.Abs(Guid.NewGuid().GetHashCode()).ToString().Substring(0, 4);

                    // orderCode is the value the client receives after the pipe in BillID.
                    string orderCode = QianTai.genOrderCode();
                    string orderId = Guid.NewGuid().ToString("N");
                    string orderZhuTaiId = Guid.NewGuid().ToString("N");
                    string orderZhuTaiIDs = string.Empty;
                    string personID = "";
                    string personName = "";
                    
                    decimal totalMoney = 0;
                    string TMLCID = "";
                    string minMoney = "";
                    
                    int DishOrder = 0;
                    string FYCodeType = "";
                    string FYCode = "";
                    string SQL = "";
                    Boolean bAdd = true;
                    string packageDishIDs = string.Empty;

                    try
                    {
                        // Dishes is parsed in a second step because it arrives as a JSON string
                        // nested inside the order JSON.
                        CaiPuOrder order = Common.ToObject<CaiPuOrder>(jsonStr);
                        List<CaiPuBillDish> dish = Common.ToObject<List<CaiPuBillDish>>(order.Dishes);

                        // lsh is a client-supplied request key. Once an order with it succeeds,
                        // insertLSH stores it, so a retry returns ResultType "1" here without
                        // writing anything again.
                        if (!string.IsNullOrEmpty(order.lsh) && Common.containsLSH(order.lsh))
                        {
                            CaiPuResultDate s = new CaiPuResultDate();
                            s.ResultType = "1";
                            s.Message = "已送单成功，无需重复下单";
                            s.BillID = "";
                            s.Data = "";
                            return Common.ToJsonString(s);
                        }
                        // No orders are accepted once the day has been closed.
                        if (QianTai.isFinishDailyBalance())
                        {
                            CaiPuResultDate s = new CaiPuResultDate();
                            s.ResultType = "0";
                            s.Message = "您今天已经完成日结操作";
                            s.BillID = "";
                            s.Data = "";
                            return Common.ToJsonString(s);
                        }
                        personID = order.OrderPerson;
                        string sql = "select TrueName from SysGroupUser where UID='" + EscapeSql(personID) + "'";
                        // Rows[0] throws when OrderPerson matches no user, and the outer catch
                        // then replies "下单时，出现错误".
                        personName = JavaScriptInterop.Instance.executeQueryReturnTable(sql,null).Rows[0]["TrueName"].ToString();

                        FYCodeType = "";
                        FYCode = "";
                        SQL = "";
                        List<string> listDishSql = new List<string>();
                        // An existing OrderZhuoTai row for the table means it is already open. The
                        // dishes are then added to that table's current bill instead of opening a
                        // new one.
                        string YanshiSql = " select * from OrderZhuoTai where ZhuoTaiID='" + EscapeSql(order.TableID) + "' ";
                        DataTable YanshiTable = JavaScriptInterop.Instance.executeQueryReturnTable(YanshiSql,null);
                        if (YanshiTable.Rows.Count != 0)
                        {
                            bAdd = false;
                        }

                        if (bAdd)//判断是否已经开台  true时执行开台
                        {
                            try
                            {

                                // The table name is copied into the new OrderZhuoTai row, and
                                // MinMoney decides whether the order memo gets the minimum-charge
                                // label.
                                sql = "select ZTName,MinMoney from BaseZhuoTai where UID='" + EscapeSql(order.TableID) + "'";
                                string ztName = JavaScriptInterop.Instance.executeQueryReturnTable(sql,null).Rows[0]["ZTName"].ToString();
                                minMoney = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null).Rows[0]["MinMoney"].ToString();
                                
                                // One timestamp serves as begin, end, add and update time for both
                                // the new order and its table row.
                                string beginTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                                Dictionary<string, object> orderInfo = new Dictionary<string, object>();
                                orderInfo["UID"] = orderId;
                                orderInfo["StoreID"] = Common.getStoreID();
                                orderInfo["OrderCode"] = QianTai.genOrderCode();
                                orderInfo["TMLCID"] = TMLCID;
                                orderInfo["IsMember"] = false;
                                orderInfo["IsFromWeb"] = false;
                                orderInfo["PriceType"] = 1;
                                orderInfo["TotalPeopleNum"] = order.Person;
                                orderInfo["MemberID"] = "";
                                orderInfo["MemberName"] = "";
                                orderInfo["MemberLevel"] = 0;
                                orderInfo["OrderStatus"] = 0;
                                orderInfo["PreordainTypeID"] = "";
                                orderInfo["PreordainID"] = "";
                                orderInfo["OrderYuanShiMoney"] = 0;
                                orderInfo["OrderCostMoney"] = 0;
                                orderInfo["OrderShiJiMoney"] = 0;
                                orderInfo["OrderZheKouMoney"] = 0;
                                orderInfo["OrderYouMianMoney"] = 0;
                                orderInfo["OrderMoLingMoney"] = 0;
                                orderInfo["OrderMemberMoney"] = 0;
                                orderInfo["FaPiaoMoney"] = 0;
                                orderInfo["OrderDesc"] = "";
                                orderInfo["IsMerge"] = false;
                                orderInfo["MergeTag"] = "";
                                orderInfo["BeginTime"] = beginTime;
                                orderInfo["EndTime"] = beginTime;
                                orderInfo["FanJieSuanNum"] = 0;
                                orderInfo["SongDanNum"] = 0;
                                orderInfo["Source"] = 6;
                                orderInfo["AddUser"] = personID;
                                orderInfo["AddTime"] = beginTime;
                                orderInfo["AddName"] = personName;
                                orderInfo["UpdateUser"] = personID;
                                orderInfo["UpdateTime"] = beginTime;
                                // Decimal.Parse on MinMoney throws for empty text, and the
                                // surrounding try catches that exception and only logs it.
                                orderInfo["Memo"] = Decimal.Parse(minMoney) > 0 ? "最低消费" : "";
                                orderInfo["TaiKaHao"] = "";
                                orderInfo["JieSuanUserID"] = "";
                                orderInfo["JieSuanUserName"] = "";
                                orderInfo["JieSuanTime"] = null;
                                orderInfo["BanCiHaoID"] = "";
                                orderInfo["BAK1"] = "";
                                orderInfo["BAK2"] = "";
                                orderInfo["BAK3"] = "";
                                orderInfo["LianTaiMark"] = "";


                                Dictionary<string, object> orderZTInfo = new Dictionary<string, object>();
                                orderZTInfo["UID"] = orderZhuTaiId;
                                orderZTInfo["StoreID"] = Common.getStoreID();
                                orderZTInfo["OrderID"] = orderInfo["UID"];
                                orderZTInfo["ZhuoTaiID"] = order.TableID;
                                orderZTInfo["ZhuoTaiName"] = ztName;
                                orderZTInfo["ZTPeopleNum"] = order.Person;
                                orderZTInfo["ZhuoTaiDishOrder"] = 0;
                                orderZTInfo["WaiterID"] = personID;
                                orderZTInfo["WaiterName"] = personName;
                                orderZTInfo["Memo"] = "";
                                orderZTInfo["AddUser"] = personID;
                                orderZTInfo["AddTime"] = beginTime;
                                orderZTInfo["UpdateUser"] = personID;
                                orderZTInfo["UpdateTime"] = beginTime;
                                string message;
                                // QianTai.KaiTai opens the table with the order header and table
                                // row. On success, any OrderZhuoTaiDish rows already under the new
                                // order are gathered into orderZhuTaiIDs, so they are sent and
                                // printed together with the ordered dishes.
                                if (QianTai.KaiTai(Entity.FromDictionary<OrderInfo>(orderInfo), Entity.FromDictionary<OrderZhuoTai>(orderZTInfo), out message, ""))
                                {
                                    string sqlOrderZTDishID = " select UID from OrderZhuoTaiDish where OrderID='" + orderInfo["UID"]?.ToString() + "' ";
                                    DataTable tableOrderZTDishIDs = JavaScriptInterop.Instance.executeQueryReturnTable(sqlOrderZTDishID,null);
                                    foreach (DataRow row in tableOrderZTDishIDs.Rows)
                                    {
                                        orderZhuTaiIDs += row["UID"].ToString() + ",";
                                    }
                                    Log.WriteLog(orderZhuTaiIDs);
                                }
                            }
                            catch (Exception ex)
                            {
                                // Errors while opening the table are logged, not returned, and the
                                // method carries on to the dish loop.
                                Log.WriteLog("开台自动消费" + ex.ToString());
                            }
                        }
                        else
                        {
                            // For a table that is already open, its first OrderZhuoTai row
                            // supplies both the order ID and the table-row ID that the new dish
                            // rows attach to.
                            orderId = YanshiTable.Rows[0]["OrderID"].ToString();
                            orderZhuTaiId = "";
                            orderZhuTaiId = YanshiTable.Rows[0]["UID"].ToString();

                        }

                        DishOrder = 0;
                        string newTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                        // Loads the sold-out limits active at this moment. The timestamp text is
                        // compared with GQStartTime and GQEndTime using BETWEEN on the stored
                        // values.
                        string GuQingSql = " select * from OrderGuQing where ('" + newTime + "' between GQStartTime and GQEndTime) ";
                        DataTable GuQingTable = JavaScriptInterop.Instance.executeQueryReturnTable(GuQingSql,null);
                        List<CaiPuFailOrderDish> failDish = new List<CaiPuFailOrderDish>();
                        foreach (CaiPuBillDish d in dish)//循环菜品
                        {
                            totalMoney = 0;//计算菜品总价
                            Boolean bGuQing = false;
                            // Each sold-out row that matches the dish is checked. A remaining
                            // count of 0 rejects the dish. A remaining count below the requested
                            // Amount also rejects it, e.g. 2 left and 3 ordered gives a message
                            // ending in 2 plus the unit.
                            foreach (DataRow GuQingRow in GuQingTable.Rows)
                            {
                                string gqDishID = GuQingRow["DishID"].ToString();
                                string BillDishID = d.BillDishID;
                                decimal gqNum = System.Convert.ToDecimal(GuQingRow["DishNumber"].ToString());
                                if (d.DishID.Equals(gqDishID))
                                {
                                    if (gqNum == 0)
                                    {
                                        bGuQing = true;
                                        CaiPuFailOrderDish fo = new CaiPuFailOrderDish();
                                        fo.DishID = gqDishID;
                                        fo.BillDishID = BillDishID;
                                        fo.DishName = d.Name;
                                        fo.ErrorMessage = "菜品已估清";
                                        failDish.Add(fo);
                                    }
                                    else if (gqNum < Convert.ToDecimal(d.Amount))
                                    {
                                        bGuQing = true;
                                        CaiPuFailOrderDish fo = new CaiPuFailOrderDish();
                                        fo.DishID = gqDishID;
                                        fo.BillDishID = BillDishID;
                                        fo.DishName = d.Name;
                                        fo.ErrorMessage = "下单数量大于估清数量，目前还剩" + gqNum.ToString() + d.Unit;
                                        failDish.Add(fo);
                                    }
                                }
                            }
                            // A rejected dish is skipped rather than failing the whole order; the
                            // rest are still placed and the rejects are returned in Data.
                            if (bGuQing)
                            {
                                
                                continue;
                            }
                            // This existence check uses BillDishID, while the type lookup below
                            // uses DishID. A dish not found among enabled BaseDish rows is also
                            // skipped, with a "not synced" message.
                            string sqlBaseDish = "select * from BaseDish where IsEnable=1 and UID='" + EscapeSql(d.BillDishID) + "'";
                            DataTable BaseDishTable = JavaScriptInterop.Instance.executeQueryReturnTable(sqlBaseDish,null);
                            if (BaseDishTable.Rows.Count == 0)
                            {
                                CaiPuFailOrderDish fo = new CaiPuFailOrderDish();
                                fo.DishID = d.BillDishID;
                                fo.BillDishID = d.BillDishID;
                                fo.DishName = d.Name;
                                fo.ErrorMessage = "找不到该菜品，数据未同步";
                                failDish.Add(fo);
                                continue;
                            }

                            // Each dish row gets a fresh UID, which is also appended to
                            // orderZhuTaiIDs so the print step can reload exactly these rows.
                            string orderZTDishID = System.Guid.NewGuid().ToString("N");
                            orderZhuTaiIDs += orderZTDishID + ",";
                            // DishOrder counts accepted dishes only and is written to the BatchID
                            // column, so the first accepted dish gets 1 even when earlier dishes
                            // were rejected.
                            DishOrder = DishOrder + 1;
                            string IsPackage = "0";
                            // A non-null SetMealDish list marks the dish as a package, and its
                            // items become OrderPackageDishDetail rows further down.
                            List<CaiPuOrderSetMealDish> setMealDishes = Common.ToObject<List<CaiPuOrderSetMealDish>>(d.SetMealDish);
                            if (setMealDishes != null)
                                IsPackage = "1";
                            // ZuoFaList and KouWeiList are JSON strings; a null result means no
                            // methods or flavors and leaves the ID and name strings empty.
                            List<CaiPuDishZuoFa> colZuoFa = Common.ToObject<List<CaiPuDishZuoFa>>(d.ZuoFaList);
                            List<CaiPuDishKouWei> colKouWei = Common.ToObject<List<CaiPuDishKouWei>>(d.KouWeiList);

                            //write OrderZhuoTaiDish
                            string ZuoFaIDs = "";
                            string ZuoFaNames = "";
                            // Method IDs and names are joined with commas and no trailing comma,
                            // e.g. two methods give "a,b".
                            if (colZuoFa != null)
                            {
                                foreach (CaiPuDishZuoFa zuofa in colZuoFa)
                                {
                                    if (ZuoFaIDs.Equals(""))
                                    {
                                        ZuoFaIDs += zuofa.ZuoFaID;
                                        ZuoFaNames += zuofa.Name;
                                    }
                                    else
                                    {
                                        ZuoFaIDs += "," + zuofa.ZuoFaID;
                                        ZuoFaNames += "," + zuofa.Name;
                                    }
                                }
                            }
                            string KouWeiIDs = "";
                            string KouWeiNames = "";
                            if (colKouWei != null)
                            {
                                foreach (CaiPuDishKouWei kouwei in colKouWei)
                                {
                                    if (KouWeiIDs.Equals(""))
                                    {
                                        KouWeiIDs += kouwei.KouWeiID;
                                        KouWeiNames += kouwei.Name;
                                    }
                                    else
                                    {
                                        KouWeiIDs += "," + kouwei.KouWeiID;
                                        KouWeiNames += "," + kouwei.Name;
                                    }
                                }
                            }

                            string typeID = "";
                            string typeName = "";
                            string unitID = "";
                            string SQL2 = "";
                            // If the dish type cannot be found, the whole order stops with
                            // "菜品ID不存在". Inserts are only queued in listDishSql, so no dish rows
                            // from this call have been written at that point.
                            try
                            {
                                SQL2 = "select TypeID from BaseDish where UID='" + EscapeSql(d.DishID) + "'";
                                typeID = JavaScriptInterop.Instance.executeQueryReturnTable(SQL2,null).Rows[0]["TypeID"].ToString();

                                SQL2 = "select TypeName from BaseDishType where UID=(select TypeID from BaseDish where UID='" + EscapeSql(d.DishID) + "')";
                                typeName = JavaScriptInterop.Instance.executeQueryReturnTable(SQL2,null).Rows[0]["TypeName"].ToString();
                            }
                            catch (Exception)
                            {
                                CaiPuResultDate r = new CaiPuResultDate();
                                r.ResultType = "0";
                                r.Message = "菜品ID不存在";
                                r.BillID = "";
                                r.Data = "";
                                return Common.ToJsonString(r);
                            }
                            // The unit name must match a SysUnit row exactly; otherwise the order
                            // stops the same way before any dish insert runs.
                            try
                            {
                                SQL2 = "select UID from SysUnit where UnitName='" + EscapeSql(d.Unit) + "'";
                                unitID = JavaScriptInterop.Instance.executeQueryReturnTable(SQL2,null).Rows[0]["UID"].ToString();
                            }
                            catch (Exception)
                            {
                                CaiPuResultDate r = new CaiPuResultDate();
                                r.ResultType = "0";
                                r.Message = "菜品单位不存在";
                                r.BillID = "";
                                r.Data = "";
                                return Common.ToJsonString(r);
                            }

                            // The line total is price times amount plus the method surcharge, e.g.
                            // Price 12, Amount 2 and ZuoFaJiaJia 3 give 27. The surcharge is added
                            // once, not per unit.
                            totalMoney = Convert.ToDecimal(d.Price) * Convert.ToDecimal(d.Amount) + Convert.ToDecimal(d.ZuoFaJiaJia);
                            string sql1 = " INSERT INTO OrderZhuoTaiDish (UID,StoreID,OrderID,OrderZhuoTaiID,DishID,DishName,DishTypeID,DishTypeName,UnitID,UnitName,DishNum,DishPrice,DishZuoFaMoney,DishTotalMoney,DishStatusDesc,DishStatusID,IsPackage,BatchID,DishDisplayOrder,ZuoFaIDs,ZuoFaNames,KouWeiIDS,KouWeiNames,DishVIPPrice,DishWebPrice,DishPaidMoney,DishNumOK,SongDanTime,SongDanUserName,AddUser,AddTime,UpdateUser,UpdateTime,WaiterID,WaiterName,ShangCaiShiJian,HuaCaiNum) ";
                            sql1 += " VALUES ('" + orderZTDishID + "','" + Common.getStoreID() + "','" + orderId + "','" + orderZhuTaiId + "','" + EscapeSql(d.DishID) + "','" + EscapeSql(d.Name) + "','" + EscapeSql(typeID) + "', ";
                            sql1 += " '" + EscapeSql(typeName) + "', '" + EscapeSql(unitID) + "','" + EscapeSql(d.Unit) + "','" + EscapeSql(Convert.ToString(d.Amount)) + "'," + Convert.ToDecimal(d.Price).ToString() + "," + Convert.ToDecimal(d.ZuoFaJiaJia).ToString() + ", ";
                            sql1 += " " + Convert.ToDecimal(totalMoney).ToString() + ", '" + EscapeSql(d.StatusDesc) + "' ,0,'" + IsPackage + "','" + DishOrder + "','" + EscapeSql(Convert.ToString(d.DishDisplayOrder)) + "', ";
                            // DishNumOK is stored as 1 when it is missing, "1" or "true" in any
                            // case, and 0 otherwise. The null test comes first, so ToLower is
                            // never called on null. DishVIPPrice and DishWebPrice both take the
                            // plain price, and DishPaidMoney starts at the line total.
                            sql1 += " '" + EscapeSql(ZuoFaIDs) + @"','" + EscapeSql(ZuoFaNames) + @"','" + EscapeSql(KouWeiIDs) + @"','" + EscapeSql(KouWeiNames) + @"'," + Convert.ToDecimal(d.Price).ToString() + @"," + Convert.ToDecimal(d.Price).ToString() + @"," + Convert.ToDecimal(totalMoney).ToString() + @"," + (d.DishNumOK == null || d.DishNumOK.Equals("1") || d.DishNumOK.ToLower().Equals("true") ? "1" : "0") + ",'" + System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + @"','" + EscapeSql(personName) + @"','" + EscapeSql(personID) + @"','" + System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + @"','" + EscapeSql(personID) + @"','" + System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + @"','" + EscapeSql(personID) + @"','" + EscapeSql(personName) + @"','" + System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + @"','" + JavaScriptInterop.Instance.generateHuaCaiNum() + @"') ";
                            // The statement is only queued here; it runs in the batch after the
                            // loop.
                            listDishSql.Add(sql1);
                            int OrderNo = 0;

                            if (setMealDishes != null)
                            {

                                foreach (CaiPuOrderSetMealDish dp in setMealDishes)
                                {
                                    OrderNo++;

                                    // Package items re-read the parent dish's methods and flavors
                                    // from d and join them with a trailing comma, e.g. "a,b,".
                                    List<CaiPuDishZuoFa> colZuoFa1 = Common.ToObject<List<CaiPuDishZuoFa>>(d.ZuoFaList);
                                    List<CaiPuDishKouWei> colKouWei1 = Common.ToObject<List<CaiPuDishKouWei>>(d.KouWeiList);

                                    string sZuoFaIDs1 = "";
                                    string sZuoFaNames1 = "";
                                    if (colZuoFa1 != null)
                                    {
                                        foreach (CaiPuDishZuoFa zuofa in colZuoFa1)
                                        {
                                            sZuoFaIDs1 += zuofa.ZuoFaID + ",";
                                            sZuoFaNames1 += zuofa.Name + ",";
                                        }
                                    }

                                    string sKouWeiIDs1 = "";
                                    string sKouWeiNames1 = "";
                                    if (colKouWei1 != null)
                                    {
                                        foreach (CaiPuDishKouWei kouwei in colKouWei1)
                                        {
                                            sKouWeiIDs1 += kouwei.KouWeiID + ",";
                                            sKouWeiNames1 += kouwei.Name + ",";
                                        }
                                    }
                                    string packageDishID;
                                    // Unlike the parent dish's lookups, these are not wrapped in
                                    // their own try. A missing item type or unit throws to the
                                    // outer catch, and the order fails with none of its queued
                                    // rows written.
                                    string sqlz = "select TypeID from BaseDish where UID='" + EscapeSql(dp.DishID) + "'";
                                    string typeID1 = JavaScriptInterop.Instance.executeQueryReturnTable(sqlz,null).Rows[0]["TypeID"].ToString();

                                    sqlz = "select TypeName from BaseDishType where UID=(select TypeID from BaseDish where UID='" + EscapeSql(dp.DishID) + "')";
                                    string typeName1 = JavaScriptInterop.Instance.executeQueryReturnTable(sqlz,null).Rows[0]["TypeName"].ToString();

                                    sqlz = "select UID from SysUnit where UnitName='" + EscapeSql(dp.Unit) + "'";
                                    string unitID1 = JavaScriptInterop.Instance.executeQueryReturnTable(sqlz,null).Rows[0]["UID"].ToString();
                                    packageDishID = System.Guid.NewGuid().ToString("N");
                                    // Each item UID is collected so the print step can reload the
                                    // package rows queued in this call.
                                    packageDishIDs += packageDishID + ",";
                                    string sql2 = " INSERT INTO OrderPackageDishDetail (UID,StoreID,OrderID,OrderZhuoTaiDishID,PackageID,OrderZhuoTaiID,DishID,DishName,DishTypeID,DishTypeName,UnitID,UnitName,DishNum,DishPrice,DishTotalMoney,DishStatusDesc,DishStatusID,DishDisplayOrder,ZuoFaIDs,ZuoFaNames,KouWeiIDS,KouWeiNames,SongDanTime,SongDanUserName,AddUser,AddTime,UpdateUser,UpdateTime,DishNumOK,DishPaidMoney,HuaCaiNum) ";
                                    // The item row links to its parent through OrderZhuoTaiDishID
                                    // and records the parent DishID as PackageID. Its total is
                                    // Price times Amount, e.g. 5 and 2 give 10.
                                    sql2 += " VALUES ('" + packageDishID + "','" + Common.getStoreID() + "','" + orderId + "','" + orderZTDishID + "','" + EscapeSql(d.DishID) + "','" + orderZhuTaiId + "','" + EscapeSql(dp.DishID) + "','" + EscapeSql(Convert.ToString(dp.Name)) + "','" + EscapeSql(typeID1) + "', ";
                                    sql2 += " '" + EscapeSql(typeName1) + "', '" + EscapeSql(unitID1) + "','" + EscapeSql(dp.Unit) + "','" + EscapeSql(Convert.ToString(dp.Amount)) + "'," + Convert.ToDecimal(dp.Price).ToString() + ", ";
                                    sql2 += " " + (Convert.ToDecimal(dp.Price) * Convert.ToDecimal(dp.Amount)).ToString() + ", '" + EscapeSql(d.StatusDesc) + "' ,0,'" + EscapeSql(Convert.ToString(dp.DishDisplayOrder)) + "', ";
                                    sql2 += " '" + EscapeSql(sZuoFaIDs1) + @"','" + EscapeSql(sZuoFaNames1) + @"','" + EscapeSql(sKouWeiIDs1) + @"','" + EscapeSql(sKouWeiNames1) + @"','" + System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + @"','" + EscapeSql(personName) + @"','" + EscapeSql(personID) + @"','" + System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + @"','" + EscapeSql(personID) + @"','" + System.DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + @"'," + (dp.DishNumOK == null || dp.DishNumOK.Equals("1") || dp.DishNumOK.ToLower().Equals("true") ? "1" : "0") + @"," + (Convert.ToDecimal(dp.Price) * Convert.ToDecimal(dp.Amount)).ToString() + @",'" + JavaScriptInterop.Instance.generateHuaCaiNum() + @"') ";

                                    listDishSql.Add(sql2);

                                }

                            }
                        }

                        // All queued inserts run in one executeBatch call, and
                        // QianTai.SongDanAndPrint then works on the rows they created.
                        if (listDishSql.Count > 0)
                        {
                            // If the batch reports failure, no print is attempted and the reply is
                            // "下单失败,稍后重试" with the order ID.
                            if (DataManager.Instance.executeBatch(listDishSql))
                            {
                                // The ID lists end with a comma, so Split yields an empty last
                                // entry alongside the real IDs.
                                List<Dictionary<string, object>> dish1List = QianTai.getOrderZhuoTaiDishList(orderZhuTaiIDs.Split(','));
                                List<Dictionary<string, object>> dish2List = QianTai.getOrderPackageDishList(packageDishIDs.Split(','));

                                // The lsh is recorded only after sending and printing succeed, so
                                // a failed print can be retried with the same key.
                                if (QianTai.SongDanAndPrint(orderId, orderZhuTaiId, dish1List, dish2List, personID, personName))
                                {
                                    CaiPuResultDate rtn = new CaiPuResultDate();
                                    
                                    rtn.ResultType = "1";
                                    rtn.Message = "";
                                    rtn.BillID = orderId+"|"+orderCode;
                                    rtn.Data = Common.ToJsonString(failDish);
                                    if (!string.IsNullOrEmpty(order.lsh))
                                    {
                                        Common.insertLSH(order.lsh, "");
                                    }
                                    return Common.ToJsonString(rtn);
                                }
                                else
                                {
                                    CaiPuResultDate rtn = new CaiPuResultDate();
                                    rtn.ResultType = "0";
                                    rtn.Message = "下单失败,稍后重试";
                                    rtn.BillID = orderId;
                                    rtn.Data = "";
                                    Log.WriteLog("CaiPuInterface Order():下单失败");
                                    return Common.ToJsonString(rtn);
                                }
                            }
                            else
                            {
                                CaiPuResultDate rtn = new CaiPuResultDate();
                                rtn.ResultType = "0";
                                rtn.Message = "下单失败,稍后重试";
                                rtn.BillID = orderId;
                                rtn.Data = "";
                                Log.WriteLog("CaiPuInterface Order():下单失败");
                                return Common.ToJsonString(rtn);
                            }
                        }
                        else
                        {
                            // When nothing was queued but some dishes were rejected, the reply is
                            // still ResultType "1" with the rejects in Data. The client must read
                            // Data to learn that no dish was placed.
                            if (failDish.Count != 0)
                            {
                                CaiPuResultDate rtn = new CaiPuResultDate();
                                rtn.ResultType = "1";
                                rtn.Message = "";
                                rtn.BillID = orderId + "|" + orderCode;
                                rtn.Data = Common.ToJsonString(failDish);
                                if (!string.IsNullOrEmpty(order.lsh))
                                {
                                    Common.insertLSH(order.lsh, "");
                                }
                                return Common.ToJsonString(rtn);
                            }
                            else
                            {
                                // With no queued insert and no rejected dish, the supplied Dishes
                                // list was empty.
                                CaiPuResultDate rtn = new CaiPuResultDate();
                                rtn.ResultType = "0";
                                rtn.Message = "下单失败,缺少菜品";
                                rtn.BillID = orderId;
                                rtn.Data = "";
                                Log.WriteLog("CaiPuInterface Order():下单失败,缺少菜品");
                                return Common.ToJsonString(rtn);
                            }

                        }
                    }
                    catch (System.Exception ex)
                    {
                        // Any other error, such as bad JSON or a missing package item row, ends
                        // here. BillID carries the order ID that was generated or taken from the
                        // open table.
                        CaiPuResultDate rtn = new CaiPuResultDate();
                        rtn.ResultType = "0";
                        rtn.Message = "下单时，出现错误";

                        rtn.BillID = orderId;
                        rtn.Data = "";
                        Log.WriteLog("CaiPuInterface Order():" + "\r\n" + ex.ToString());
                        return Common.ToJsonString(rtn);
                    }
                }
            
        }

        /// <summary>
        /// Returns the identity fields of every SysStoreInfo row.
        /// </summary>
        public string getStoreInfo()
        {
            string sql = @"SELECT UID,GroupID,StoreName,Telephone FROM SysStoreInfo";
            DataTable table = JavaScriptInterop.Instance.executeQueryReturnTable(sql,null);
            return SqlLiteHelper.DateTableToJson(table, false);
        }
        public string ListTingMian()
        {
            // Returns enabled halls and floors except those whose UIDs GetLocalTMLCIDs returns;
            // that text is placed straight into the NOT IN list.
            DataTable table = Common.getTable("BaseTingMianLouCeng", "IsEnable=1 AND UID NOT IN (" + QianTai.GetLocalTMLCIDs() + ")");
            return SqlLiteHelper.DateTableToJson(table, false);
        }
        /// <summary>
        /// 获取桌台列表
        /// </summary>
        public string ListAllZhuoTai()
        {
            // Lists only enabled tables in enabled halls outside the local list, ordered by hall
            // creation time, then table display ID, then name.
            string sql = @"SELECT BaseZhuoTai.*, BaseTingMianLouCeng.TMLCName, BaseTingMianLouCeng.Description as TMLCDesc FROM  BaseZhuoTai " +
                @" INNER JOIN BaseTingMianLouCeng ON BaseZhuoTai.TMLCID = BaseTingMianLouCeng.UID WHERE BaseZhuoTai.IsEnable = 1 " +
                @" AND BaseTingMianLouCeng.IsEnable = 1 AND BaseTingMianLouCeng.UID NOT IN (" + QianTai.GetLocalTMLCIDs() + ") ORDER BY BaseTingMianLouCeng.AddTime,BaseZhuoTai.DisplayID,BaseZhuoTai.ZTName";
            DataTable table = JavaScriptInterop.Instance.executeQueryReturnTable(sql,null);
            return SqlLiteHelper.DateTableToJson(table, false);
        }
        /// <summary>
        /// 获取桌台列表
        /// </summary>
        public string ListAllZhuoTaiState(string Status)
        {
            try
            {
                lock (DataManager.getLockedDataObject())
                {
                    string sql = @" select * from (";
                    // The status is computed inside a subquery so that the outer WHERE can filter
                    // on the computed alias.
                    sql += @" select z.UID as TableID, case IFNULL(oz.OrderID,'') when '' then '0' else '1' end as Status, IFNULL(oz.OrderID,'') as  BillID,z.ZTName,z.DisplayID,t.UID as TMLCID,t.TMLCName,z.ZhuoTaiType as ZhuoTaiTypeID,x.Name as ZhuoTaiTypeName,t.UID as tUID,z.DisplayID as zDisplayID ";
                    sql += @" from BaseZhuoTai as z left join OrderZhuoTai as oz on z.UID= oz.ZhuoTaiID inner join BaseTingMianLouCeng as t on t.UID=z.TMLCID left join BaseXiaoFeiLeiXing as x on z.ZhuoTaiType=x.UID where z.IsEnable=1 and t.IsEnable=1 AND t.UID NOT IN (" + QianTai.GetLocalTMLCIDs() + ")";
                    sql += @" )a ";
                    if (!string.IsNullOrEmpty(Status))
                    {
                        sql += @" where Status='" + EscapeSql(Status) + "' ";
                    }
                    // Sorting goes through the tUID and zDisplayID aliases exposed by the
                    // subquery.
                    sql += @" order by tUID,zDisplayID ";
                    DataTable table = JavaScriptInterop.Instance.executeQueryReturnTable(sql,null);


                    ResultDate r = new ResultDate();
                    r.ResultType = "1";
                    r.Message = "";
                    r.TableList = SqlLiteHelper.DateTableToJson(table, false);
                    return Common.ToJsonString(r);
                }
            }
            catch (Exception ex)
            {
                ResultDate r = new ResultDate();
                r.ResultType = "0";
                r.Message = "请求数据错误";
                r.TableList = "";
                Log.WriteLog("CaiPuInterface" + ex.ToString());
                return Common.ToJsonString(r);
            }
        }
        /// <summary>
        /// Returns the sellable menu as JSON: enabled dishes with BAK1 '1' in enabled,
        /// non-self-help types outside the locally excluded DishTypes. Each package dish gets a
        /// SetMealDishes column holding its items, and each item gets a ReplaceDish list of
        /// substitutes.
        /// </summary>
        public string ListAllDish()
        {
            try
            {
                string sql = @" SELECT BaseDish.*,BaseDishType.TypeName FROM BaseDish INNER JOIN  BaseDishType ON BaseDish.TypeID = BaseDishType.UID WHERE BaseDish.BAK1 = '1' " +
                              @" AND BaseDish.IsEnable = 1 AND IFNULL(BaseDish.BAK1,'1') = '1' AND BaseDishType.IsEnable = 1 AND IFNULL(BaseDishType.IsSelfHelp,0) <> 1 AND BaseDishType.UID NOT IN (" + Common.getLocalParamsValue("DishTypes", "''") + @")  ORDER BY BaseDishType.PrintOrder,BaseDish.DisplayOrder";            
                DataTable table = JavaScriptInterop.Instance.executeQueryReturnTable(sql,null);
                // The added string column is filled only for package rows; other rows leave it
                // unset.
                table.Columns.Add(new DataColumn("SetMealDishes", System.Type.GetType("System.String")));

                foreach (DataRow row in table.Rows)
                {
                    string uid = row["UID"].ToString();
                    // Null spec columns are replaced with empty strings, so the client receives ""
                    // rather than null.
                    if (object.Equals(row["SpecsDishUID"], DBNull.Value) || object.Equals(row["SpecsDishUID"], null))
                        row["SpecsDishUID"] = "";
                    if (object.Equals(row["SpecsUID"], DBNull.Value) || object.Equals(row["SpecsUID"], null))
                        row["SpecsUID"] = "";

                    string isPackage = row["IsPackage"].ToString().ToUpper();

                    // IsPackage is compared as text after ToUpper, so a stored true in any letter
                    // case marks a package.
                    if (isPackage.Equals("TRUE"))
                    {                        
                        sql = @" select p.UID as SetMealDishID,p.DishID,p.DishName,p.UnitName as Unit,d.SalePrice as Price,p.DishNumber as Amount,'' as GroupName,'0' as IsGroupDefault, ";
                        // SelectNum comes from the item's Memo, or '0' when Memo is null or empty;
                        // the group fields are fixed constants.
                        sql += @" '0' as IsMustSelect,'0' as GroupAmount,p.DisplayID as Sort, case IFNULL(p.Memo,'') when '' then '0' else p.Memo end as SelectNum,d.ChangeWeight from BasePackageDish as p join BaseDish as d on p.DishID = d.UID ";
                        sql += @"  where p.PackageID='" + uid + "' and d.IsEnable='1' order by Sort asc ";
                        DataTable packageTable = JavaScriptInterop.Instance.executeQueryReturnTable(sql,null);
                        packageTable.Columns.Add(new DataColumn("ReplaceDish", System.Type.GetType("System.String")));

                        foreach (DataRow r in packageTable.Rows)
                        {
                            r["ReplaceDish"] = "";
                            string daishID = r["DishID"].ToString();
                            // Substitutes are matched by package UID and item DishID. Their price
                            // is read from the replacement row's Memo column, and Sort is fixed at
                            // -1.
                            sql = @" select r.UID as SetMealDishID,ReplaceDishID as DishID,d.DishName,r.Memo as Price,r.UnitName,r.DishNumber as Amount,'-1' as Sort,d.ChangeWeight ";
                            sql += @" from BasePackageReplaceDish as r join BaseDish as d on r.ReplaceDishID=d.UID ";
                            sql += @" where r.PackageID='" + uid + "' and r.PackageDishID='" + daishID + "' ";
                            DataTable rDishTable = JavaScriptInterop.Instance.executeQueryReturnTable(sql,null);
                            r["ReplaceDish"] = SqlLiteHelper.DateTableToJson(rDishTable, false);

                        }

                        row["SetMealDishes"] = SqlLiteHelper.DateTableToJson(packageTable, false);
                    }
                }
                // Removes the quote before every '[' and after every ']' in the serialized text,
                // so the nested SetMealDishes and ReplaceDish values, held as strings in the
                // table, come out as JSON arrays.
                return SqlLiteHelper.DateTableToJson(table, false).Replace("\"[", "[").Replace("]\"","]");
            }
            catch (Exception ex)
            {
                ResultDate r = new ResultDate();
                r.ResultType = "0";
                r.Message = "请求数据错误";
                r.TableList = "";
                Log.WriteLog("CaiPuInterface" + ex.ToString());
                return Common.ToJsonString(r);
            }
            
        }
        public string ListDishType()
        {
            // Applies the same type exclusions as ListAllDish and orders by PrintOrder.
            DataTable table= Common.getTable("BaseDishType", "IsEnable=1 AND IFNULL(IsSelfHelp,0) <> 1 AND UID NOT IN ("+Common.getLocalParamsValue("DishTypes", "''")+") ","PrintOrder");
            return SqlLiteHelper.DateTableToJson(table,false);
        }

        public string ListZuoFa()
        {
            // Returns enabled cooking methods ordered by Memo.
            DataTable table = Common.getTable("BaseZuoFa", "IsEnable=1", "Memo");
            return SqlLiteHelper.DateTableToJson(table, false);
        }

        public string ListDishZuoFa()
        {
            IList<Dictionary<string, object>> colDishZuoFas = new List<Dictionary<string, object>>();
            // Each dish-to-method link carries the method's name and quick code; only links to
            // enabled methods are returned.
            string sql = "SELECT BaseDishZuoFa.*, BaseZuoFa.ZuoFaName,BaseZuoFa.QuickCode FROM BaseDishZuoFa INNER JOIN  BaseZuoFa ON BaseDishZuoFa.ZuoFaID = BaseZuoFa.UID WHERE BaseZuoFa.IsEnable=1 ORDER BY BaseZuoFa.Memo";
            DataTable table = JavaScriptInterop.Instance.executeQueryReturnTable(sql,null);
            return SqlLiteHelper.DateTableToJson(table, false);
        }

        public string ListKouWei()
        {
            // Returns enabled flavors ordered by Memo, as ListZuoFa does for methods.
            DataTable table = Common.getTable("BaseKouWei", "IsEnable=1", "Memo");
            return SqlLiteHelper.DateTableToJson(table, false);
        }

        public string getDishImages()
        {
            // Returns only each dish's default image, and only for enabled dishes.
            string sql = "SELECT BaseDish.UID,BaseDish.DishCode,SysMedias.FilePath as FilePath FROM SysMedias INNER JOIN BaseDish ON SysMedias.ParentID = BaseDish.UID where BaseDish.IsEnable=1 AND SysMedias.IsDefault=1";
            DataTable table = JavaScriptInterop.Instance.executeQueryReturnTable(sql,null);
            string imageSaverHost = Common.getLocalSettings("imgserverurl", "http://image.dalvedex.com");
            string imageUrl = imageSaverHost.Contains("http://") ? imageSaverHost : "http://" + imageSaverHost;
            foreach (DataRow row in table.Rows)
            {
                row["FilePath"] = imageUrl + row["FilePath"]?.ToString();
            }
            return SqlLiteHelper.DateTableToJson(table, false);
        }

        /// <summary>
        /// Checks the login name and password against users that are enabled or managers, and
        /// reports "no such user" separately from "wrong password". On success result is true, and
        /// value holds the user's UID, UserID and TrueName. A null or empty user table gets a
        /// message asking whether the front desk has synced its data.
        /// </summary>
        public string validateUser(string loginName, string pwd)
        {
            string sql = @"SELECT  UID,UserID,Password,TrueName  FROM SysGroupUser  WHERE IsEnable = 1 OR IsManager = 1";
            // Reads through DataManager rather than JavaScriptInterop, as getOrderDishesFromDesk
            // also does.
            DataTable table = DataManager.Instance.executeQueryReturnTable(sql,null);
            ResponsedResult responseResult = new ResponsedResult();

            if (!object.Equals(null, table) && table.Rows.Count > 0)
            {
                // Matching is done in memory with DataTable.Select. EscapeSql doubles quotes,
                // which Select filter literals also use, so a quote in the name stays part of the
                // compared value.
                DataRow[] userExistRows = table.Select("UserID = '" + EscapeSql(loginName) + "'");
                if (userExistRows.Length == 0)
                    responseResult.errorInfo = "不存在此用户";
                else
                {
                    DataRow[] rows = table.Select("UserID = '" + EscapeSql(loginName) + "' AND Password = '" + EscapeSql(pwd) + "'");
                    if (rows.Length != 0)
                    {
                        responseResult.result = true;

                        Dictionary<string, object> userInfo = Common.ToDictionary(rows[0]);

                        // Password is dropped from the returned dictionary, so only the other
                        // three fields go back to the client.
                        userInfo.Remove("Password");
                        responseResult.value = userInfo;
                    }
                    else
                        responseResult.errorInfo = "用户密码不正确";
                }

            }
            else
            {
                responseResult.errorInfo = "请检查前台是否已更新数据";
            }
            return Common.ToJsonString(responseResult);
        }

        /// <summary>
        /// Lists serving modes in a fixed order; each name's index is the ID that
        /// GetChuCaiFangShiID returns for it.
        /// </summary>
        public string ListChuCaiFangShi()
        {
            string[] array = new string[] { "即", "等叫", "加急", "催菜","起菜","整桌等叫","整桌加急","整桌催菜","整桌起菜"};
            return Common.ToJsonString(array); 
        }

        /// <summary>
        /// Maps a serving-mode name to its position in ListChuCaiFangShi, e.g. "整桌催菜" gives 7. An
        /// unknown or null name gives 0, the same as "即".
        /// </summary>
        public int GetChuCaiFangShiID(string name)
        {
            int id = 0;
            switch (name)
            {
                case "即":
                    id = 0; break;
                case "等叫":
                    id = 1; break;
                case "加急":
                    id = 2; break;
                case "催菜":
                    id = 3; break;
                case "起菜":
                    id = 4; break;
                case "整桌等叫":
                    id = 5; break;
                case "整桌加急":
                    id = 6; break;
                case "整桌催菜":
                    id = 7; break;
                case "整桌起菜":
                    id = 8; break;
            }
            
            return id;
        }

        /// <summary>
        /// Returns the dishes with DishStatusID 1 on a desk's open table row. When the desk has no
        /// open row or no such dishes, it returns an empty list serialized by Common.ToJsonString.
        /// </summary>
        public string getOrderDishesFromDesk(string deskID)
        {
            List<Dictionary<string, object>> dishes = new List<Dictionary<string, object>>();
            string sql = "SELECT UID FROM OrderZhuoTai WHERE ZhuoTaiID = '" + EscapeSql(deskID) + "'";
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql,null);
            if (object.Equals(null, dt) || !(dt.Rows.Count > 0))
                return Common.ToJsonString(dishes);
            // If a desk has several OrderZhuoTai rows, only the first one is used.
            string sqlbills = "SELECT  *  FROM OrderZhuoTaiDish WHERE OrderZhuoTaiID = '" + dt.Rows[0]["UID"]?.ToString() + "' AND DishStatusID = 1";
            DataTable dtbills = DataManager.Instance.executeQueryReturnTable(sqlbills,null);
            if (object.Equals(null, dtbills) || !(dtbills.Rows.Count > 0))
                return Common.ToJsonString(dishes);
            return Common.ToJsonString(Common.ToDictionaryList(dtbills));
        }
    }
}

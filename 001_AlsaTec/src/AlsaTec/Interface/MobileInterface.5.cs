/*
 * Serves the mobile-device endpoints for shift order lists, reversing and listing settlements,
 * dish sold-out (沽清) limits and order submission. The three submission methods share one path:
 * require a front-desk login, drop repeats by request serial (lsh) or existing order, refuse after
 * the daily balance, insert the raw rows in one transaction through addDataToTableForMobile, then
 * run the send-order step. After that they record the serial and, when validateJieSuanForFastPay
 * confirms the order is fully paid, finish the order. SQL is built as text, and several
 * user-supplied values pass through EscapeSqlLiteral first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using Newtonsoft.Json;
using System.Windows.Forms;
using System.Data.SqlClient;
using Com.Dalvedex.Data;
using Newtonsoft.Json.Linq;
using System.Data.SQLite;
namespace AlsaTec.Interface
{
    public partial class MobileInterface
    {
        #region 给Android 手机端新增的一些接口
        /// <summary>
        /// Returns JSON rows of history orders for the user's current shift, with each order's
        /// table names joined by commas. Returns an empty string when no current shift is found.
        /// SQLite does the joining in SQL with group_concat; SQL Server does it in memory from two
        /// queries.
        /// </summary>
        public string GetBanCiOrder(string userID)
        {
            string result = "";
            // A null dictionary means there is no open shift, so result stays empty.
            Dictionary<string, object> curBanCi = QianTai.getCurrentBanCi(userID);
            if (!object.Equals(null, curBanCi))
            {
                string banciHaoID = curBanCi["UID"].ToString(); 
                // Because of the INNER JOIN, this branch leaves out orders with no HisOrderZhuoTai
                // row, while the SQL Server branch keeps them with an empty ZhuoTaiName.
                if(!DataManager.usingSqlServer) result = DataManager.Instance.executeQuery("SELECT UID,OrderCode,OrderYuanShiMoney,OrderShiJiMoney,OrderZheKouMoney,OrderYouMianMoney,OrderMoLingMoney,t.ZhuoTaiName,JieSuanUserName,JieSuanTime  FROM HisOrderInfo INNER JOIN (select OrderID, group_concat(ZhuoTaiName) ZhuoTaiName from HisOrderZhuoTai group by OrderID) t ON t.OrderID = HisOrderInfo.UID WHERE BanCiHaoID = '" + banciHaoID + "' Order BY OrderCode", null);
                else
                {
                    // All table rows for the shift are loaded once, so the loop below filters them
                    // in memory instead of querying once per order.
                    DataTable itemsDataTable = DataManager.Instance.executeQueryReturnTable("SELECT HisOrderZhuoTai.UID,HisOrderZhuoTai.OrderID,HisOrderZhuoTai.ZhuoTaiName  FROM HisOrderZhuoTai INNER JOIN HisOrderInfo ON HisOrderInfo.UID = HisOrderZhuoTai.OrderID WHERE HisOrderInfo.BanCiHaoID = '" + banciHaoID + "'", null);
                    // The '' AS ZhuoTaiName column gives each row a string slot that the loop
                    // fills in.
                    DataTable mainDataTable = DataManager.Instance.executeQueryReturnTable("SELECT UID,OrderCode,OrderYuanShiMoney,OrderShiJiMoney,OrderZheKouMoney,OrderYouMianMoney,OrderMoLingMoney,'' AS ZhuoTaiName,JieSuanUserName,JieSuanTime FROM HisOrderInfo WHERE BanCiHaoID = '" + banciHaoID + "' Order BY OrderCode", null);
                    foreach (DataRow mainRow in mainDataTable.Rows)
                    {
                        // DataTable.Select uses a filter expression, so the UID is wrapped in
                        // quotes to compare as text.
                        DataRow[] itemRows = itemsDataTable.Select("OrderID = '" + mainRow["UID"]?.ToString() + "'"); 
                        string sqlServerZhuoTai = "";
                        foreach (DataRow detRow in itemRows)
                        {
                            // A comma goes in only once something has been collected, so table
                            // names A and B become "A,B" with no leading separator.
                            if (!string.IsNullOrWhiteSpace(sqlServerZhuoTai)) sqlServerZhuoTai += ",";
                            sqlServerZhuoTai += detRow["ZhuoTaiName"]?.ToString();
                        }
                        mainRow["ZhuoTaiName"] = sqlServerZhuoTai;
                    }
                    // Commits the in-memory edits so the rows no longer count as modified before
                    // they are converted to JSON.
                    mainDataTable.AcceptChanges();
                    result = DataManager.Instance.DateTableToJson(mainDataTable); 
                }
            }
            return result;
        }


        /// <summary>
        /// Reverses an order's settlement and reopens its account only if the reversal succeeds.
        /// The error text from QianTai is discarded, so the caller only sees true or false.
        /// </summary>
        public bool FanJieSuan(string orderID,string reason)
        {
            string errorInfo;
            if(QianTai.FanJieSuan(orderID, reason, out errorInfo))
            {
                QianTai.OpenOrderAccount(orderID);
                return true;
            }
            return false;
        }


        /// <summary>
        /// Static pass-through; the returned string comes unchanged from
        /// QianTai.RemoveSpecialJieSuan.
        /// </summary>
        public static string RemoveJieSuan(string jieSuanID, string userID)
        {
           return QianTai.RemoveSpecialJieSuan(jieSuanID, userID);            
        }
           

        /// <summary>
        /// Lists the settlement rows a user added during one business day. The day starts at the
        /// StartTime of the first enabled meal period by SeqID and ends one second before that time
        /// on the next day. If that StartTime is 05:00:00, the window runs from 05:00:00 on the
        /// given date to 04:59:59 the following day.
        /// </summary>
        public string GetAllJieSuan(string userID, string date)
        {
            DateTime day;
            // A date string that cannot be parsed returns an empty string with no query.
            if (!DateTime.TryParse(date, out day))
                return "";
            DataRow[] banCiRows = Cache.Instance.GetBaseDataRows("BaseCanBie", "IsEnable = 1", "SeqID");//餐别基础数据
            // Only the first enabled meal period sets the boundary; if none is enabled, indexing
            // [0] throws.
            DataRow banCiRow = banCiRows[0];
            DateTime startTime;
            string startStr = day.ToString("yyyy-MM-dd");
            string space = " ";          
            // Only the time-of-day part of StartTime is kept and joined to the requested calendar
            // date.
            startTime = DateTime.Parse(startStr + space + Convert.ToDateTime(banCiRow["StartTime"]).ToString("HH:mm:ss"));            
            DateTime tomorrow = day.AddDays(1);
            string tomorrowStr = tomorrow.ToString("yyyy-MM-dd");
            string tomorrowSpace = " ";
            DateTime endTime = DateTime.Parse(tomorrowStr + tomorrowSpace + Convert.ToDateTime(banCiRow["StartTime"]).ToString("HH:mm:ss"));           
            // Stepping back one second keeps the inclusive upper bound from overlapping the next
            // day's start.
            endTime = endTime.AddSeconds(-1);//结束时间                                               
            // Both bounds use the yyyy-MM-ddTHH:mm:ss pattern, the same one the sold-out queries
            // in this class use for their time filters.
            string sql = "SELECT * FROM HisOrderJieSuan WHERE AddUser = '" + EscapeSqlLiteral(userID) + "' AND AddTime >= '" + startTime.ToString("yyyy-MM-ddTHH:mm:ss") + "' AND AddTime <= '" + endTime.ToString("yyyy-MM-ddTHH:mm:ss") + "'";
            return DataManager.Instance.executeQuery(sql, null);
        }

       

        /// <summary>
        /// Creates or updates a dish's sold-out limit and returns a JSON HandleResult. Type 1
        /// covers the current meal period, type 2 the business day, and any other number is
        /// open-ended with a far-future end. On success ResultCode is set to 0; on each failure a
        /// message is set and the method returns at once.
        /// </summary>
        public string SetGuQingBaseTime(string dishID, string guQingNumStr, string guQingTypeStr, string userID)
        {
            HandleResult result = new HandleResult();
            Dictionary<string, object> dishBaseInfo = QianTai.getBaseDish(dishID);
            if (object.Equals(null, dishBaseInfo))
            {
                result.Message = "未找到匹配的品项数据";
                return Common.ToJsonString(result);
            }
            decimal guQingNum;
            if (!decimal.TryParse(guQingNumStr, out guQingNum))
            {
                result.Message = "沽清数量格式不正确";
                return Common.ToJsonString(result);
            }
            int guQingType;
            if (!int.TryParse(guQingTypeStr, out guQingType))
            {
                result.Message = "沽清类型格式不正确";
                return Common.ToJsonString(result);
            }

            // Every branch below either assigns both startTime and endTime or returns, which the
            // compiler needs before they are read.
            DateTime startTime, endTime;
            // Stays empty for types other than 1, so only meal-period limits store a CanBieID.
            string curBanci = "";//当前餐别
            if (guQingType == 1)//按餐别临时沽清
            {
                if (!QianTai.getCurIntervalBaseCanBie(out curBanci,out startTime, out endTime))
                {
                    result.Message = "获取当前餐别出错";
                    return Common.ToJsonString(result);
                }                
            }
            else if (guQingType == 2)//日结时间
            {
                if (!QianTai.getDayIntervalBaseCanBie(out startTime, out endTime))
                {
                    result.Message = "获取餐别数据出错";
                    return Common.ToJsonString(result);
                }
            }
            else//永久沽清
            {
                startTime = DateTime.Now;
                endTime = DateTime.Parse("2199-01-01");
            }            
            // A record counts as current when its start/end window contains the present moment;
            // only the first such record for the dish is used.
            string todayStr = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            string sql = "SELECT * FROM OrderGuQing WHERE GQStartTime <= '" + todayStr + "' AND GQEndTime >= '" + todayStr + "' AND DishID = '" + EscapeSqlLiteral(dishID) + "'";
            List<OrderGuQing> list = DataManager.Instance.executeQueryReturnTable(sql, null).ToEntityList<OrderGuQing>();
            // With no current record a new one is inserted; otherwise the first match is
            // overwritten in place, keeping its UID, AddUser and AddTime.
            if (list.Count <= 0)//若没有临时沽清记录就添加
            {
                OrderGuQing entity = new OrderGuQing();
                entity.UID = JavaScriptInterop.Instance.getGuid();
                // The store ID comes from Common.getStoreID, not from the userID passed in.
                entity.StoreID = Convert.ToInt32(Common.getStoreID());
                entity.DishID = dishID;
                entity.DishNumber = guQingNum;
                entity.GQStartTime = startTime;
                entity.GQEndTime = endTime;
                entity.GQType = guQingType;
                entity.CanBieID = curBanci;
                entity.AddUser = userID;
                entity.AddTime = DateTime.Now;
                entity.UpdateUser = userID;
                entity.UpdateTime = DateTime.Now;
                entity.Memo = "1";//是否和云同步过 0:是 1:否
                if (DataManager.Instance.ExecuteNonQuery(entity.GetInsertSql()))
                {
                    result.ResultCode = 0;
                    // The log entry names the front-desk user from Common.getCurrentUserID, which
                    // may differ from the userID argument.
                    Log.WriteLog(E_LOG_SOURCE.Android接口, "【" + dishBaseInfo["DishName"]?.ToString() + "】添加沽清记录，沽清数量【" + entity.DishNumber.ToString() + "】，沽清时间(" + entity.GQStartTime.ToString() + "--" + entity.GQEndTime.ToString() + ")", Common.getCurrentUserID(), "");
                }
                else
                {
                    result.Message = "数据操作失败";
                }
            }
            else//否则修改沽清记录
            {
                OrderGuQing guQing = list[0];
                guQing.GQStartTime = startTime;
                guQing.GQEndTime = endTime;
                guQing.GQType = guQingType;
                guQing.DishNumber = guQingNum;
                guQing.CanBieID = curBanci;
                // Resetting Memo to "1" marks the changed record as needing cloud sync again.
                guQing.Memo = "1";
                guQing.UpdateUser = userID;
                guQing.UpdateTime = DateTime.Now;
                if (DataManager.Instance.ExecuteNonQuery(guQing.GetUpdateSql()))
                {
                    result.ResultCode = 0;
                    Log.WriteLog(E_LOG_SOURCE.Android接口, "【" + dishBaseInfo["DishName"]?.ToString() + "】修改沽清记录，沽清数量【" + guQing.DishNumber.ToString() + "】，沽清时间(" + guQing.GQStartTime.ToString() + "--" + guQing.GQEndTime.ToString() + ")", Common.getCurrentUserID(), "");
                }
                else
                {
                    result.Message = "数据操作失败";
                }
            }
            return Common.ToJsonString(result);          
        }

        /// <summary>
        /// Same insert-or-update as SetGuQingBaseTime, but fixed to type 2 (business-day window)
        /// with no meal period. The user and store come from the logged-in front-desk user, and the
        /// method returns only the database result.
        /// </summary>
        public bool SetGuQing(string dishID, string guQingNumStr)
        {
            // curUser is indexed for StoreID and UID below, so a logged-in user must exist.
            Dictionary<string, object> curUser = Common.getCurrentUser();
            string todayStr = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            decimal guQingNum;
            // An unparsable quantity returns false before any database access.
            if (!decimal.TryParse(guQingNumStr, out guQingNum))
                return false;
            string sql = "SELECT * FROM OrderGuQing WHERE GQStartTime <= '" + todayStr + "' AND GQEndTime >= '" + todayStr + "' AND DishID = '" + EscapeSqlLiteral(dishID) + "'";
            List<OrderGuQing> list = DataManager.Instance.executeQueryReturnTable(sql, null).ToEntityList<OrderGuQing>();
            DateTime startTime, endTime;
            // The business-day bounds are computed whether the record is then inserted or updated.
            QianTai.getDayIntervalBaseCanBie(out startTime, out endTime);            
            if (list.Count <= 0)
            {
                OrderGuQing entity = new OrderGuQing();
                entity.UID = JavaScriptInterop.Instance.getGuid();
                entity.StoreID = Convert.ToInt32(curUser["StoreID"]);
                entity.DishID = dishID;
                entity.DishNumber = guQingNum;
                entity.GQStartTime = startTime;
                entity.GQEndTime = endTime;
                entity.GQType = 2;
                entity.CanBieID = "";
                entity.AddUser = curUser["UID"].ToString();
                entity.AddTime = DateTime.Now;
                entity.UpdateUser = curUser["UID"].ToString();
                entity.UpdateTime = DateTime.Now;
                entity.Memo = "1";//是否和云同步过 0:是 1:否
                return DataManager.Instance.ExecuteNonQuery(entity.GetInsertSql());
            }
            else
            {
                OrderGuQing guQing = list[0];
                guQing.GQStartTime = startTime;
                guQing.GQEndTime = endTime;
                guQing.GQType = 2;
                guQing.DishNumber = guQingNum;
                guQing.CanBieID = "";
                guQing.Memo = "1";
                guQing.UpdateUser = curUser["UID"].ToString();
                guQing.UpdateTime = DateTime.Now;
                return DataManager.Instance.ExecuteNonQuery(guQing.GetUpdateSql());
            }
        }
        /// <summary>
        /// Deletes one sold-out record by UID and returns whatever ExecuteNonQuery reports.
        /// </summary>
        public bool DeleteGuQing(string guQingID)
        {
            return DataManager.Instance.ExecuteNonQuery("DELETE FROM OrderGuQing Where UID = '" + EscapeSqlLiteral(guQingID) + "'");
        }


        /// <summary>
        /// Turns a JSON array text into one JSON string per element, the form insertTable takes for
        /// multi-row inserts. The cast throws if the text is not an array.
        /// </summary>
        private String[] getStrArray(string jsonArrayStr)
        {
            JArray jsonArray = (JArray)JsonConvert.DeserializeObject(jsonArrayStr);
            string[] re = new string[jsonArray.Count];
            int i = 0;
            foreach (JToken jsonToken in jsonArray)
            {
                re[i++] = jsonToken.ToString();
            }
            return re;
        }
        /// <summary>
        /// Writes all rows of a mobile order in one transaction: order header, table record, dish
        /// rows, then package details, settlements and a deposit when those strings are non-empty.
        /// Any exception rolls everything back, puts its message in reason and returns false.
        /// </summary>
        private bool addDataToTableForMobile(string jsonOrder, string jsonOrderZhuoTai, string jsonOrderDishes,
            string jsonPackageDishes, string jsonJieSuan, string jsonOrderZheKou,string jsonDeposit,out string reason)
        {
            bool re = false;
            reason = "";
            // Holds the shared DataManager lock for the whole transaction so other users of that
            // lock cannot interleave writes.
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = null;
                IDbTransaction trans = null;
                try
                {
                    conn = DataManager.Instance.GetConnection();
                    trans = JavaScriptInterop.Instance.beginTrans(conn);
                    IDbCommand cmd = conn.CreateCommand();
                    cmd.Transaction = trans;
                    DataManager.Instance.insertSingleRecord(cmd, "OrderInfo", jsonOrder);
                    DataManager.Instance.insertSingleRecord(cmd, "OrderZhuoTai", jsonOrderZhuoTai);                    
                    // Dish rows are always inserted; a dish string that is not a JSON array throws
                    // here and triggers the rollback.
                    DataManager.Instance.insertTable(cmd, "OrderZhuoTaiDish", getStrArray(jsonOrderDishes));
                    // Empty optional strings are skipped, so orders without packages, settlements
                    // or deposits still insert.
                    if (!string.IsNullOrEmpty(jsonPackageDishes))
                    {
                        DataManager.Instance.insertTable(cmd, "OrderPackageDishDetail", getStrArray(jsonPackageDishes));
                    }
                    if (!string.IsNullOrEmpty(jsonJieSuan))
                    {
                        DataManager.Instance.insertTable(cmd, "OrderJieSuan", getStrArray(jsonJieSuan));
                    }
                    if (!string.IsNullOrEmpty(jsonDeposit))
                    {
                       DataManager.Instance.insertSingleRecord(cmd, "StoreDeposit", jsonDeposit);
                    }
                    JavaScriptInterop.Instance.commitTrans(trans);
                    re = true;
                }
                catch (Exception e)
                {
                    JavaScriptInterop.Instance.rollbackTrans(trans);
                    reason = e.Message;
                    Log.WriteLog("MobileInterface addDataToTableForMobile():" + e.ToString());
                }
                finally
                {
                    // The connection is closed whether the commit succeeded or the rollback ran.
                    DataManager.Instance.CloseConnection(conn);
                }
            }

            return re; 
        }


        /// <summary>
        /// Submits a mobile order that carries a deposit record and never prints. Unlike
        /// SongDanForMobileQianTaiNoPrint, it does not check for an already settled order, and it
        /// reports an existing order as a failure.
        /// </summary>
        public string SongDanForMobileQianTaiWithDepositNoPrint(string lsh, string orderID, string orderZhuoTaiID, 
            string jsonOrder, string jsonOrderZhuoTai, string jsonOrderDishes, string jsonPackageDishes,
            string jsonJieSuan, string jsonOrderZheKou, string songDanUserID, string songDanUserName, string jsonDeposit)
        {
            ResponsedResult resResult = new ResponsedResult();
            // Orders are accepted only while someone is logged in at the front desk.
            if (string.IsNullOrEmpty(Common.getCurrentUserID()))
            {
                resResult.errorInfo = "前台还未登录";
                return Common.serialToJson(resResult);
            }
            // A serial that is already recorded means this request was handled before, so success
            // is reported without writing anything again.
            if (!string.IsNullOrEmpty(lsh) && Common.containsLSH(lsh))
            {
                resResult.result = true;
                return Common.serialToJson(resResult);
            }
            string reason;
            //再次判断该单有没有被送过，场景是一个ios设备的在线定单每2s钟轮询被多个设备收到
            Dictionary<string, object> orderInfo = QianTai.getOrderInfo(orderID);
            // Guards against the same online order arriving from more than one polling device.
            if (orderInfo != null)
            {
                resResult.errorInfo = "前台已存在该订单";
                return Common.serialToJson(resResult);
            }
            // No new orders are taken once the day's balance has been closed.
            if (QianTai.isFinishDailyBalance())
            {
                resResult.errorInfo = "您今天已经完成日结操作";
                return Common.serialToJson(resResult);
            }
            // Raw rows are committed first, and the send-order step runs in a second transaction
            // below. If that step fails, the rows from the first step stay in place.
            if (addDataToTableForMobile(jsonOrder, jsonOrderZhuoTai, jsonOrderDishes,
            jsonPackageDishes, jsonJieSuan, jsonOrderZheKou,jsonDeposit, out reason))
            {
                lock (DataManager.getLockedDataObject())
                {
                    IDbConnection conn = JavaScriptInterop.Instance.GetConnection();
                    IDbTransaction trans = JavaScriptInterop.Instance.beginTrans(conn);
                    try
                    {
                        IDbCommand cmd = conn.CreateCommand();
                        cmd.Transaction = trans;
                        // songdan shares this command and transaction, so its writes commit
                        // together only when it returns true.
                        bool songDanResult = QianTai.songdan(cmd, orderID, orderZhuoTaiID,
                            Common.ToDictionaryList(jsonOrderDishes), Common.ToDictionaryList(jsonPackageDishes),
                            songDanUserID, songDanUserName);
                        if (songDanResult)
                        {
                            JavaScriptInterop.Instance.commitTrans(trans);
                            resResult.result = true;
                        }
                        else
                        {
                            resResult.errorInfo = "送单失败";
                        }
                    }
                    catch (Exception e)
                    {
                        Log.WriteLog("SongDanForMobileQianTaiNoPrint:" + e.ToString());
                        JavaScriptInterop.Instance.rollbackTrans(trans);
                        resResult.errorInfo = e.Message;
                    }
                    finally
                    {
                        DataManager.Instance.CloseConnection(conn);
                    }
                }
                if (resResult.result)
                {
                    // The serial is recorded only after success, so a failed request can be
                    // retried with the same lsh.
                    Common.insertLSH(lsh, "");

                    #region 口碑先付款送单扣库存 
                    KouBeiAfterPayManager.Instance.JudgeAndSyncOrder(orderID,false);
                    #endregion 

                    //完成结算工作
                    if (!string.IsNullOrEmpty(jsonJieSuan) && validateJieSuanForFastPay(orderID))
                    {
                        // The order is finished only when settlement rows came with it and the
                        // paid amounts match its payable total.
                        if (QianTai.FinishOrder(orderID))
                        {
                            //不打印任何单据
                        }
                    }
                }
            }
            else
            {
                resResult.errorInfo = reason;
            }
            return Common.serialToJson(resResult);           
        }
        
        /// <summary>
        /// Submits a mobile order without printing the kitchen tickets, but prints the checkout
        /// bill if the order is finished. An order already in history, or already at the front
        /// desk, returns result true with a message so repeated polls stop resending it.
        /// </summary>
        public string SongDanForMobileQianTaiNoPrint(string lsh, string orderID, string orderZhuoTaiID, 
            string jsonOrder, string jsonOrderZhuoTai, string jsonOrderDishes, string jsonPackageDishes,
            string jsonJieSuan, string jsonOrderZheKou, string songDanUserID, string songDanUserName)
        {
            ResponsedResult resResult = new ResponsedResult();
            if (string.IsNullOrEmpty(Common.getCurrentUserID()))
            {
                resResult.errorInfo = "前台还未登录";
                return Common.serialToJson(resResult);
            }
            //若该订单已完成结算则不再送单
           Dictionary<string, object> dataRow = QianTai.getHisOrderInfo(orderID);
            if (!object.Equals(null, dataRow))
            {
                resResult.errorInfo = "该订单已完成结算";
                // result true together with errorInfo signals "already handled" rather than a
                // failure.
                resResult.result = true;
                return Common.serialToJson(resResult); 
            }
            if (!string.IsNullOrEmpty(lsh) && Common.containsLSH(lsh))
            {
                resResult.result = true;
                return Common.serialToJson(resResult);
            }
            string reason;
            //再次判断该单有没有被送过，场景是一个ios设备的在线定单每2s钟轮询被多个设备收到
            Dictionary<string, object> orderInfo = QianTai.getOrderInfo(orderID);
            if(!object.Equals(null, orderInfo))
            {
                resResult.errorInfo = "前台已存在该订单";
                // Unlike the other two submission methods, a duplicate here is reported as
                // success.
                resResult.result = true;
                return Common.serialToJson(resResult); 
            }
            if (QianTai.isFinishDailyBalance())
            {
                resResult.errorInfo = "您今天已经完成日结操作";
                return Common.serialToJson(resResult);
            }
            // An empty deposit string is passed, so no StoreDeposit row is written.
            if (addDataToTableForMobile(jsonOrder, jsonOrderZhuoTai, jsonOrderDishes,
            jsonPackageDishes, jsonJieSuan, jsonOrderZheKou,"",out reason))
            {
                lock (DataManager.getLockedDataObject())
                {
                    IDbConnection conn = JavaScriptInterop.Instance.GetConnection();
                    IDbTransaction trans = JavaScriptInterop.Instance.beginTrans(conn);
                    try
                    {
                        IDbCommand cmd = conn.CreateCommand();
                        cmd.Transaction = trans;
                        bool songDanResult = QianTai.songdan(cmd, orderID, orderZhuoTaiID,
                            Common.ToDictionaryList(jsonOrderDishes), Common.ToDictionaryList(jsonPackageDishes),
                            songDanUserID, songDanUserName);
                        if (songDanResult)
                        {
                            JavaScriptInterop.Instance.commitTrans(trans);
                            resResult.result = true;
                        }
                        else
                        {
                            resResult.errorInfo = "送单失败";
                        }
                    }
                    catch (Exception e)
                    {
                        Log.WriteLog("SongDanForMobileQianTaiNoPrint:" + e.ToString());
                        JavaScriptInterop.Instance.rollbackTrans(trans);
                        resResult.errorInfo = e.Message;
                    }
                    finally
                    {
                        DataManager.Instance.CloseConnection(conn);
                    }
                }
                if (resResult.result)
                {
                    Common.insertLSH(lsh, "");

                    #region 口碑先付款送单扣库存 
                    // Runs right after a successful send, before any settlement is finished.
                    KouBeiAfterPayManager.Instance.JudgeAndSyncOrder(orderID,false);
                    #endregion 

                    //完成结算工作
                    if (!string.IsNullOrEmpty(jsonJieSuan) && validateJieSuanForFastPay(orderID))
                    {
                        if (QianTai.FinishOrder(orderID))
                        {
                            // The checkout bill is printed only after FinishOrder succeeds.
                            PrintMethod pm = new PrintMethod();
                            pm.generateJieZhangDan(orderID, false, false, false, false);
                            pm.printIt();                                                                              
                        }
                    }
                }
            }
            else
            {
                resResult.errorInfo = reason;
            }
            return Common.serialToJson(resResult);           
        }

        /// <summary>
        /// Submits a mobile order and prints through QianTai.SongDanAndPrint, which runs outside
        /// any transaction opened here. This path makes no KouBei sync call. If the send fails,
        /// result stays false with no errorInfo.
        /// </summary>
        public string SongDanForMobileQianTai(string lsh,string orderID, string orderZhuoTaiID, 
            string jsonOrder, string jsonOrderZhuoTai, string jsonOrderDishes, string jsonPackageDishes, 
            string jsonJieSuan, string jsonOrderZheKou, string songDanUserID, string songDanUserName)
        {

            ResponsedResult resResult = new ResponsedResult();
            if (string.IsNullOrEmpty(Common.getCurrentUserID()))
            {
                resResult.errorInfo = "前台还未登录";
                return Common.serialToJson(resResult);
            }
            if (!string.IsNullOrEmpty(lsh) && Common.containsLSH(lsh))
            {
                resResult.result = true;
                return Common.serialToJson(resResult);
            }
            string reason;
            //再次判断该单有没有被送过，场景是一个ios设备的在线定单每2s钟轮询被多个设备收到
            Dictionary<string, object> orderInfo = QianTai.getOrderInfo(orderID);                       
            if (orderInfo != null)
            {
                resResult.errorInfo = "前台已存在该订单";
                return Common.serialToJson(resResult);
            }
            if (QianTai.isFinishDailyBalance())
            {                
                resResult.errorInfo = "您今天已经完成日结操作";
                return Common.serialToJson(resResult);
            }
            if (addDataToTableForMobile(jsonOrder, jsonOrderZhuoTai, jsonOrderDishes,
            jsonPackageDishes, jsonJieSuan, jsonOrderZheKou,"", out reason))
            {
                bool songDanResult = QianTai.SongDanAndPrint(orderID, orderZhuoTaiID,
                Common.ToDictionaryList(jsonOrderDishes), Common.ToDictionaryList(jsonPackageDishes),
                songDanUserID, songDanUserName);
                if (songDanResult)
                {
                    // The serial is recorded before settlement, so a retry is not resent even if
                    // finishing the order fails.
                    Common.insertLSH(lsh, "");
                    resResult.result = true;
                    //完成结算工作
                    if (!string.IsNullOrEmpty(jsonJieSuan)&&validateJieSuanForFastPay(orderID))
                    {
                        if (QianTai.FinishOrder(orderID))
                        {
                            PrintMethod pm = new PrintMethod();
                            pm.generateJieZhangDan(orderID, false, false, false, false);
                            pm.printIt();
                        }
                    }
                }
            }
            else
            {
                resResult.errorInfo = reason;
                return Common.serialToJson(resResult);
            }
            return Common.serialToJson(resResult);
        }
        /// <summary>
        /// Checks that the dish-level paid total, less the order's exemption (YouMian) and rounding
        /// (MoLing) amounts, equals the order's actual payable amount. For example, paid 105.00
        /// minus 3.00 minus 0.50 gives 101.50, which must match OrderShiJiMoney 101.50.
        /// </summary>
        private bool validateJieSuanForFastPay(string orderID)
        {
            // IFNULL turns the sum into 0 when the order has no dish rows.
            string sql = "SELECT IFNULL(sum(DishPaidMoney),0) as sum FROM OrderZhuoTaiDish WHERE OrderID = '"+EscapeSqlLiteral(orderID)+"'";
            decimal dishPaidMoney = decimal.Parse(DataManager.Instance.executeScalar(sql).ToString());
            Dictionary<string, object> orderInfo = QianTai.getOrderInfo(orderID);
            // Both sides pass through Common.decimalFormatter before the comparison, so they are
            // compared in the same formatted form.
            return Common.decimalFormatter(decimal.Parse(orderInfo["OrderShiJiMoney"].ToString())).Equals(Common.decimalFormatter(dishPaidMoney - decimal.Parse(orderInfo["OrderYouMianMoney"].ToString()) - decimal.Parse(orderInfo["OrderMoLingMoney"].ToString())));
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a '...' SQL literal; null is
        /// returned as null, which string concatenation treats as empty.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion
    }
}

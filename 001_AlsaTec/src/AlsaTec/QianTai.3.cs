/*
 * Matches the clock against enabled BaseCanBie time windows, marks order dishes as sent and
 * recalculates the order, prints the resulting documents, and reads the OrderGuQing rows active
 * right now. The window lookups read cached rows and take the first one, in cached order, whose
 * start and end contain the time. A start later than the end is treated as a window that crosses
 * midnight. The send path runs under the shared DataManager lock inside one transaction:
 * updateOrderDishSongDanState builds and runs the batched SQL, then calculateOrder chains the
 * recalculation steps. Only after a commit does SongDanAndPrint check OrderGuQing, run the
 * follow-up steps and print. Overloads without an IDbCommand open a connection under that lock and
 * close it in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Newtonsoft.Json;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Com.Dalvedex.Data;

namespace AlsaTec
{
    public partial class QianTai
    {
        /// <summary>
        /// Returns the first enabled BaseCanBie row, as a dictionary, whose StartTime–EndTime
        /// window contains the given time, or null when none does. For example, with a 22:00–02:00
        /// window, 23:30 and 01:00 match but 12:00 does not.
        /// </summary>
        public static Dictionary<string, Object> getCurrentCanBieByTime(DateTime time)
        {
            // Formatting to whole seconds and parsing back drops the fractional part of the time.
            // This keeps the boundary comparisons at second precision, the same as the window
            // limits built below.
            DateTime nowTime = DateTime.Parse(time.ToString("yyyy-MM-dd") + " " + time.ToString("HH:mm:ss"));

            // Passes the filter IsEnable = 1 and SeqID to the cache. The first window that
            // matches, in the order of the returned rows, wins, so overlapping windows resolve by
            // that order.
            DataRow[] curCanBieRows = Cache.Instance.GetBaseDataRows("BaseCanBie", "IsEnable = 1", "SeqID");

            DataRow curCanBie = null;
            for (int i = 0; i < curCanBieRows.Length; i++)
            {
                DataRow canBie = (DataRow)curCanBieRows[i];
                // Only the time of day is taken from StartTime and EndTime. It is placed on
                // today's date so that the two limits can be compared as full DateTimes.
                string beginTime = DateTime.Now.ToString("yyyy-MM-dd") + " " + Convert.ToDateTime(canBie["StartTime"]).ToString("HH:mm:ss");
                string endTime =DateTime.Now.ToString("yyyy-MM-dd") + " "+Convert.ToDateTime(canBie["EndTime"]).ToString("HH:mm:ss");

                DateTime beginDat = DateTime.Parse(beginTime);
                DateTime endDat = DateTime.Parse(endTime);

                //开始时间在结束时间之后，说明过夜
                if (beginDat.CompareTo(endDat) > 0)
                {
                    // For a midnight-crossing window, the time matches if it is at or after the
                    // start, or at or before the end. Both limits are inclusive.
                    if ((nowTime.CompareTo(beginDat) >= 0) || (nowTime.CompareTo(endDat) <= 0))
                    {
                        curCanBie = canBie;
                        break;
                    }
                }
                else // 同一天内
                {
                    // For a window within one day, the time must lie between both limits,
                    // inclusive at both ends.
                    if ((nowTime.CompareTo(beginDat) >= 0) && (nowTime.CompareTo(endDat) <= 0))
                    {
                        curCanBie = canBie;
                        break;
                    }
                }
            }

            if (!Object.Equals(curCanBie, null))
                return Common.ToDictionary(curCanBie);
            else
                return null;
        }

        /// <summary>
        /// Gives the full business-day span anchored on the first enabled window's StartTime: from
        /// that time on the date getCanBieDate returns, to one second before the same time on the
        /// next day. For example, with StartTime 06:00 and date D, the span is D 06:00:00 to D+1
        /// 05:59:59. Returns false, with both outputs set to now, when no window is enabled.
        /// </summary>
        public static bool getDayIntervalBaseCanBie(out DateTime begin, out DateTime end)
        {
            // Out parameters must be assigned on every path, including the early false return.
            begin = DateTime.Now;
            end = DateTime.Now;

            DataRow[] curCanBieRows = Cache.Instance.GetBaseDataRows("BaseCanBie", "IsEnable = 1", "SeqID");

            if (curCanBieRows.Length == 0)
                return false;

            DataRow row = curCanBieRows[0];

            DateTime nowTime = getCanBieDate(DateTime.Now, row);

            begin = DateTime.Parse(nowTime.ToString("yyyy-MM-dd") + " " + Convert.ToDateTime(row["StartTime"]).ToString("HH:mm:ss"));
            // AddSeconds(-1) makes the end inclusive without overlapping the start of the next
            // business day.
            end = DateTime.Parse(nowTime.AddDays(1).ToString("yyyy-MM-dd") + " " + Convert.ToDateTime(row["StartTime"]).ToString("HH:mm:ss")).AddSeconds(-1);

            return true;
        }

        // 获取当前餐别起止时间，主要用于查询当前餐别数据
        public static bool getCurIntervalBaseCanBie(out string canBieID, out DateTime begin, out DateTime end)
        {
            canBieID = "";
            begin = DateTime.Now;
            end = DateTime.Now;

            // Looks up the window containing the current time. When no window matches, it returns
            // false with an empty ID and both times set to now.
            Dictionary<string, object> canBie = getCurrentCanBie();

            if (canBie == null)
                return false;

            DateTime nowTime = getCanBieDate(DateTime.Now);
            canBieID = canBie["UID"].ToString();

            begin = DateTime.Parse(nowTime.ToString("yyyy-MM-dd") + " " + Convert.ToDateTime(canBie["StartTime"]).ToString("HH:mm:ss"));
            // Both limits are first put on the same date, so a midnight-crossing window ends up
            // with begin later than end. The check below moves end to the next day. For example,
            // 22:00–02:00 becomes D 22:00 to D+1 02:00.
            end = DateTime.Parse(nowTime.ToString("yyyy-MM-dd") + " " + Convert.ToDateTime(canBie["EndTime"]).ToString("HH:mm:ss"));
            // 当天开始到 下一天结束
            if (begin.CompareTo(end) > 0)
                end = end.AddDays(1);

            return true;
        }

        /// <summary>
        /// Builds one SQL batch that marks each not-yet-sent dish and package detail as
        /// DishStatusID 1 and records a notice row for each. It also bumps the order's send counter
        /// and sets its tables to state 2. The batch runs through executeBatchSpecial on the
        /// caller's command, so it joins any transaction bound to cmd. Returns true without
        /// touching the database when every dish is already at status 1 or both lists are null.
        /// </summary>
        protected static bool updateOrderDishSongDanState(IDbCommand cmd,
            List<Dictionary<string, Object>> orderZhuoTaiDishs, List<Dictionary<string, Object>> orderPackageDishDetails, string songDanUserID, string songDanName,
            string batchNo = "")
        {
            List<string> sqlList = new List<string>();

            // One timestamp is shared by every UPDATE in the batch, so all dishes sent together
            // carry an identical SongDanTime.
            string updateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

            string orderID = "";

            // These collect quoted, comma-separated UIDs, for example 'a','b', for the IN clauses
            // of the notice INSERTs built after the loops.
            string calMemo_OrderZhuoTai_UID_Condition_Print = "";
            string call_OrderPackageDish_UID_Condition_Print = "";

            if (!object.ReferenceEquals(orderZhuoTaiDishs, null))
            {
                // When no batch number is given, the time of day is used down to milliseconds. For
                // example, 14:05:09.123 gives 140509123. It is inserted into the SQL unquoted, so
                // it has to stay numeric. Only OrderZhuoTaiDish rows get a BatchID.
                if (string.IsNullOrWhiteSpace(batchNo))
                    batchNo = DateTime.Now.ToString("HHmmssfff");
                foreach (Dictionary<string, Object> detail in orderZhuoTaiDishs)
                {
                    int dishStatusID = int.Parse(detail["DishStatusID"].ToString());
                    // Status 1 is the value this method writes. Rows already at 1 are skipped, so
                    // resending the same list adds no duplicate updates or notice records.
                    if (dishStatusID == 1)
                        continue;

                    // The order ID comes from the first processed row that has an OrderID key. It
                    // drives the counter and table-state updates at the end.
                    if (string.IsNullOrWhiteSpace(orderID) && detail.ContainsKey("OrderID"))
                        orderID = detail["OrderID"].ToString();

                    string dishUID = toSqlText(detail["UID"].ToString());
                    string sql = "";
                    // The waiter columns are written here when either the name or the user ID is
                    // non-empty. The package-detail branch below needs both to be non-empty.
                    if ((!string.IsNullOrEmpty(songDanName)) || (!string.IsNullOrEmpty(songDanUserID)))
                        sql = "UPDATE OrderZhuoTaiDish SET DishStatusID=1,BatchID=" + batchNo + ",Memo2='print',WaiterID = '" + toSqlText(songDanUserID) + "',WaiterName = '" + toSqlText(songDanName) + "',SongDanUserName='" + toSqlText(songDanName) + "',SongDanTime='" + updateTime + "',UpdateTime='" + updateTime + "' WHERE UID='" + dishUID + "'";
                    else
                        sql = "UPDATE OrderZhuoTaiDish SET DishStatusID=1,BatchID=" + batchNo + ",Memo2='print',SongDanTime='" + updateTime + "',UpdateTime='" + updateTime + "' WHERE UID='" + dishUID + "'";

                    sqlList.Add(sql);
                    if (!string.IsNullOrWhiteSpace(calMemo_OrderZhuoTai_UID_Condition_Print))
                        calMemo_OrderZhuoTai_UID_Condition_Print += ",";
                    calMemo_OrderZhuoTai_UID_Condition_Print += "'" + dishUID + "'";
                }
            }

            // Package details go through the same steps: skip status 1, pick up the order ID,
            // build the UPDATE and collect the UID. Their UIDs go into the second IN list.
            if (!object.ReferenceEquals(orderPackageDishDetails, null))
            {
                foreach (Dictionary<string, Object> detail in orderPackageDishDetails)
                {
                    int dishStatusID = int.Parse(detail["DishStatusID"].ToString());
                    if (dishStatusID == 1)
                        continue;

                    if (string.IsNullOrWhiteSpace(orderID) && detail.ContainsKey("OrderID"))
                        orderID = detail["OrderID"].ToString();

                    string dishUID = toSqlText(detail["UID"].ToString());
                    string sql = "";
                    if ((!string.IsNullOrEmpty(songDanName)) && (!string.IsNullOrEmpty(songDanUserID)))
                        sql = "UPDATE OrderPackageDishDetail SET DishStatusID = 1,Memo2='print',WaiterID = '" + toSqlText(songDanUserID) + "',WaiterName = '" + toSqlText(songDanName) + "',SongDanUserName='" + toSqlText(songDanName) + "',SongDanTime='" + updateTime + "',UpdateTime='" + updateTime + "' WHERE UID = '" + dishUID + "'";
                    else 
                        sql = "UPDATE OrderPackageDishDetail SET DishStatusID = 1,Memo2='print',SongDanTime='" + updateTime + "',UpdateTime='" + updateTime + "' WHERE UID = '" + dishUID + "'";
                    sqlList.Add(sql);
                    if (!string.IsNullOrWhiteSpace(call_OrderPackageDish_UID_Condition_Print))
                        call_OrderPackageDish_UID_Condition_Print += ",";
                    call_OrderPackageDish_UID_Condition_Print += "'" + dishUID + "'";
                }
            }

            // Each notice INSERT is put at index 0, so it runs before the status UPDATEs. Because
            // the package INSERT is inserted last, the order becomes: package INSERT, then
            // table-dish INSERT, then the UPDATEs, then the order-level statements. Notice takes
            // DishStatusDesc, or 即 when that is empty.
            if (!string.IsNullOrWhiteSpace(calMemo_OrderZhuoTai_UID_Condition_Print))
            {
                sqlList.Insert(0, "INSERT INTO OrderDishNoticeRecords(StoreID, OrderID, OrderZhuoTaiDishID,OrderPackageDishID, Notice, LastNotice, Bak, AddTime, AddUser) SELECT StoreID,OrderID,UID,'',case when DishStatusDesc = '' then '即' else DishStatusDesc end,'','','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + Common.getCurrentUserID() + "' FROM OrderZhuoTaiDish WHERE UID IN (" + calMemo_OrderZhuoTai_UID_Condition_Print + ")");
            }
            if (!string.IsNullOrWhiteSpace(call_OrderPackageDish_UID_Condition_Print))
            {
                sqlList.Insert(0, "INSERT INTO OrderDishNoticeRecords(StoreID, OrderID, OrderZhuoTaiDishID,OrderPackageDishID, Notice, LastNotice, Bak, AddTime, AddUser) SELECT StoreID,OrderID,OrderZhuoTaiDishID,UID,case when DishStatusDesc = '' then '即' else DishStatusDesc end,'','','" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "','" + Common.getCurrentUserID() + "' FROM OrderPackageDishDetail WHERE UID IN (" + call_OrderPackageDish_UID_Condition_Print + ")");
            }
            if (sqlList.Count > 0)
            {
                if (!string.IsNullOrWhiteSpace(orderID))
                {
                    // The counter rises by one per call, not per dish. It applies only when some
                    // processed row supplied an OrderID.
                    sqlList.Add("UPDATE OrderInfo SET SongDanNum = IFNULL(SongDanNum,0) + 1 WHERE UID = '" + toSqlText(orderID) + "'");
                    // Every table linked to the order through OrderZhuoTai gets TableState 2.
                    sqlList.Add("UPDATE SysTableState SET TableState = " + 2 + " WHERE TableID IN (SELECT ZhuoTaiID FROM OrderZhuoTai WHERE OrderID = '" + toSqlText(orderID) + "')");
                }
                return JavaScriptInterop.Instance.executeBatchSpecial(cmd, sqlList.ToArray());
            }
            else
                return true;
        }

        /// <summary>
        /// Runs the recalculation on its own connection under the shared DataManager lock, outside
        /// any transaction. The connection is closed even if a step throws, and the exception is
        /// not caught here.
        /// </summary>
        public static bool calculateOrder(string orderID, bool isAppyToWebOrder = false)
        {
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = DataManager.Instance.GetConnection();
                IDbCommand cmd = conn.CreateCommand();

                try
                {
                    return calculateOrder(cmd, orderID, false, isAppyToWebOrder);
                }
                finally
                {
                    DataManager.Instance.CloseConnection(conn);
                }
            }
        }

        public static bool calculateOrder(IDbCommand cmd, string orderID, bool isAppyToWebOrder = false)
        {
            return calculateOrder(cmd, orderID, false, isAppyToWebOrder);
        }

        /// <summary>
        /// The three steps run in order with short-circuit &amp;&amp;. If one step returns false,
        /// the later steps are skipped and false is returned, so an order can be left partly
        /// recalculated when no transaction is bound to cmd.
        /// </summary>
        public static bool calculateOrder(IDbCommand cmd, string orderID, bool isCashPay, bool isAppyToWebOrder = false)
        {
            return applyZheKouToDish(cmd, orderID, true) && updateOrderInfo(cmd, orderID) && calMoLingJieSuanMoney(cmd, orderID, isCashPay, isAppyToWebOrder);
        }

        /// <summary>
        /// Marks the dishes as sent, recalculates the order on the same command and, only when both
        /// succeed, updates sold-out quantities. Exceptions are logged and not rethrown, so the
        /// result is the only failure signal SongDanAndPrint gets for deciding commit or rollback.
        /// </summary>
        public static bool songdan(IDbCommand cmd, string orderID, string orderzhuotaiID,
            List<Dictionary<string, Object>> orderZhuoTaiDishs, List<Dictionary<string, Object>> orderPackageDishDetails, string songDanUserID, string songDanName)
        {
            bool isSuccess = false;

            try
            {
                //更新菜式为送单状态
                isSuccess =
                    updateOrderDishSongDanState(cmd, orderZhuoTaiDishs, orderPackageDishDetails, songDanUserID, songDanName)
                        && calculateOrder(cmd,orderID,false);

                if (isSuccess)
                {
                 
                    string reason;
                    // The out reason is required by the call signature; the success flag does not
                    // depend on this step.
                    updateGuQingDish(cmd, orderZhuoTaiDishs, orderPackageDishDetails, out reason);
              
                }
              
            }           
            catch(Exception ex)
            {
                // If the exception comes after isSuccess was set, isSuccess keeps that value.
                Log.WriteLog("QianTai songdan():" + ex.ToString());
            }

            return isSuccess;
        }

        /// <summary>
        /// Runs the send step on its own connection under the shared lock, with no transaction.
        /// Each statement in the batch therefore stands on its own unless executeBatchSpecial
        /// groups them.
        /// </summary>
        public static bool songDanForWeiXin(List<Dictionary<string, Object>> orderZhuoTaiDishs, List<Dictionary<string, Object>> orderPackageDishDetails, string SongDanUserName="")
        {
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = DataManager.Instance.GetConnection();
                IDbCommand cmd = conn.CreateCommand();

                try
                {
                    return songDanForWeiXin(cmd, orderZhuoTaiDishs, orderPackageDishDetails, SongDanUserName);
                }
                finally
                {
                    DataManager.Instance.CloseConnection(conn);
                }
            }
        }

        /// <summary>
        /// Marks dishes as sent without recalculating the order. The user ID is passed as empty, so
        /// table dishes get the waiter name with an empty WaiterID when a name is given, while
        /// package details never get waiter columns here. Any exception is logged and yields false.
        /// </summary>
        public static bool songDanForWeiXin(IDbCommand cmd, List<Dictionary<string, Object>> orderZhuoTaiDishs, List<Dictionary<string, Object>> orderPackageDishDetails, string SongDanUserName = "", string batchNo = "")
        {
            string reason;
           
            try
            {
                //更新菜式为送单状态
                bool bL= updateOrderDishSongDanState(cmd, orderZhuoTaiDishs,
                orderPackageDishDetails,"",SongDanUserName,batchNo);
               
                // Sold-out quantities are updated only when the status batch succeeded.
                if (bL) updateGuQingDish(cmd, orderZhuoTaiDishs, orderPackageDishDetails, out reason);

                return bL;
            }
            catch(Exception ex)
            {
                Log.WriteLog("QianTai songDanForWeiXin():" + ex.ToString());
                return false;

            }
        }

        /// <summary>
        /// These overloads fill in defaults: an empty sender name, and isPrintRelated true, which
        /// also prints the documents controlled by local settings.
        /// </summary>
        public static void printSongDanDanJu(string orderID, string orderZhuoTaiID, List<Dictionary<string, Object>> orderZhuoTaiDishs, List<Dictionary<string, Object>> orderPackageDishDetails)
        {
            printSongDanDanJu(orderID, orderZhuoTaiID, orderZhuoTaiDishs, orderPackageDishDetails, "");
        }

        public static void printSongDanDanJu(string orderID, string orderZhuoTaiID, List<Dictionary<string, Object>> orderZhuoTaiDishs, List<Dictionary<string, Object>> orderPackageDishDetails, string songDanUserName)
        {
            printSongDanDanJu(orderID, orderZhuoTaiID, orderZhuoTaiDishs, orderPackageDishDetails, songDanUserName, true);
        }

        /// <summary>
        /// Builds the documents into one PrintMethod and prints them together. Print errors are
        /// logged and never reach the caller, so a failed print does not undo a completed send.
        /// </summary>
        public static void printSongDanDanJu(string orderID, string orderZhuoTaiID, List<Dictionary<string, Object>> orderZhuoTaiDishs, List<Dictionary<string, Object>> orderPackageDishDetails, string songDanUserName, bool isPrintRelated)
        {
            try
            {
                // 打印送单单
                PrintMethod method = new PrintMethod();

                setSongDanDanJu(method, orderID, orderZhuoTaiID, orderZhuoTaiDishs, orderPackageDishDetails, songDanUserName, isPrintRelated);

                method.printIt();
            }
            catch (Exception ex)
            {
                Log.WriteLog("QianTai printSongDanDanJu() 打印送单单据: \r\n" + ex.ToString());
            }
        }

        public static void setSongDanDanJu(PrintMethod method, string orderID, string orderZhuoTaiID, List<Dictionary<string, Object>> orderZhuoTaiDishs, List<Dictionary<string, Object>> orderPackageDishDetails, string songDanUserName, bool isPrintRelated = true)
        {
            try
            {
                // The production slip is always generated. isMultiSongDan(orderID) is passed as
                // its last argument.
                method.generateZhiZuoDan(orderZhuoTaiID, orderZhuoTaiDishs, orderPackageDishDetails, songDanUserName, method.isMultiSongDan(orderID));

                if (isPrintRelated)
                {
                    // Each extra document is switched on by its own local setting equal to "1",
                    // with "0" passed as the default. With no settings present, only the
                    // production slip is generated.
                    string autoPrintJCD = Common.getLocalSettings("autoprintjcd", "0");
                    if (autoPrintJCD.Equals("1"))
                        method.generateJiaCaiDan(orderZhuoTaiID, orderZhuoTaiDishs, orderPackageDishDetails, Common.getSystemConfig("IsPrintMobileKYDFromQianTaiPrinter", "1").Equals("0") || Equals(Common.getLocalSettings("jcdForZone", "0"), "1"));
                    string autoPrintDZD = Common.getLocalSettings("autoprintdzd", "0");

                    //加菜也要打印对账单（从后台客户端直接打印对账单）
                    if (autoPrintDZD.Equals("1"))
                        method.generateDuiZhangDanForSongDan(orderID, orderZhuoTaiID, false, false, Common.getSystemConfig("IsPrintMobileDZDFromQianTaiPrinter", "1").Equals("0"), 1, false);

                    string autoPrintKYD = Common.getLocalSettings("autoprintkyd", "0");
                    if (autoPrintKYD.Equals("1"))
                        method.generateKeYongDan(orderZhuoTaiID, 1, Equals(Common.getLocalSettings("kydForZone", "0"), "1"), false); 
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("QianTai setSongDanDanJu() 打印送单单据: \r\n" + ex.ToString());
            }
        }

        #region 提取送单和打印方法
        /// <summary>
        /// This overload and the next default isPrint to true. The two-argument form loads the
        /// table's dishes and package details and uses the current user as the sender.
        /// </summary>
        public static bool SongDanAndPrint(string orderID, string orderZhuoTaiID, List<Dictionary<string, Object>> orderZhuoTaiDishs, List<Dictionary<string, Object>> orderPackageDishDetails, string songDanUserID, string songDanName)
        {
            return SongDanAndPrint(orderID, orderZhuoTaiID, orderZhuoTaiDishs, orderPackageDishDetails, true, songDanUserID, songDanName);
        }

        public static bool SongDanAndPrint(string orderID, string orderZhuoTaiID)
        {
            return SongDanAndPrint(orderID, orderZhuoTaiID, getOrderZhuoTaiDishList(orderZhuoTaiID), getOrderPackageDishList(orderZhuoTaiID), true, Common.getCurrentUserID(), Common.getCurrentUserName());
        }

        public static bool SongDanAndPrint(string orderID, string orderZhuoTaiID, List<Dictionary<string, Object>> orderZhuoTaiDishs, List<Dictionary<string, Object>> orderPackageDishDetails, bool isPrint, string songDanUserID, string songDanName)
        {
            return SongDanAndPrint(orderID, orderZhuoTaiID, orderZhuoTaiDishs, orderPackageDishDetails, isPrint, songDanUserID, songDanName, true);
        }

        /// <summary>
        /// Runs songdan in one transaction under the shared lock: commit on success, rollback on a
        /// false result or an exception. The follow-up steps and printing run only after a commit
        /// and outside the lock. Returns false only when the send failed. Exceptions from the
        /// follow-up calls are not covered by the catch.
        /// </summary>
        public static bool SongDanAndPrint(string orderID, string orderZhuoTaiID, List<Dictionary<string, Object>> orderZhuoTaiDishs, List<Dictionary<string, Object>> orderPackageDishDetails, bool isPrint, string songDanUserID, string songDanName, bool isPrintRelated)
        {
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = null;
                IDbTransaction trans = null;

                try
                {
                    conn = DataManager.Instance.GetConnection();
                    trans = JavaScriptInterop.Instance.beginTrans(conn);

                    IDbCommand cmd = conn.CreateCommand();
                    // Binding the transaction to the command makes every statement in songdan part
                    // of it, so a failed recalculation also undoes the status updates.
                    cmd.Transaction = trans;

                    if (songdan(cmd, orderID, orderZhuoTaiID, orderZhuoTaiDishs, orderPackageDishDetails, songDanUserID, songDanName))
                    {
                        JavaScriptInterop.Instance.commitTrans(trans);
                    }
                    else
                    {
                        JavaScriptInterop.Instance.rollbackTrans(trans);
                        return false;
                    }
                }
                catch (Exception ex)
                {
                    JavaScriptInterop.Instance.rollbackTrans(trans);

                    Log.WriteLog("QianTai SongDanAndPrint() : \r\n" + ex.ToString());

                    return false;
                }
                finally
                {
                    DataManager.Instance.CloseConnection(conn);
                }
            }

            // checkUploadGuQing opens its own connection and takes the lock again, which is why it
            // runs after the block above has closed the connection. It returns true only when a
            // sent dish has an active OrderGuQing row.
            if (checkUploadGuQing(orderZhuoTaiDishs, orderPackageDishDetails))
                JavaScriptInterop.Instance.uploadGuQing();

            KouBeiAfterPayManager.Instance.JudgeAndSyncOrder(orderID,false);

            songDanPostOperation(orderID, orderZhuoTaiDishs, orderPackageDishDetails);

            resumeDuiZhangDanState(orderID);

            if (isPrint)
            {
                // 打印送单单

                printSongDanDanJu(orderID, orderZhuoTaiID, orderZhuoTaiDishs, orderPackageDishDetails, songDanName, isPrintRelated);
            }

            return true;
        }

        #endregion


        /// <summary>
        /// Same window lookup as getCurrentCanBieByTime, but using the current time with its
        /// fractional seconds kept. The cmd parameter plays no part in the result.
        /// </summary>
        public static Dictionary<string, Object> getCurrentCanBie(IDbCommand cmd)
        {
            DateTime nowTime = DateTime.Now;

            DataRow[] curCanBieRows = Cache.Instance.GetBaseDataRows("BaseCanBie", "IsEnable = 1", "SeqID");

            DataRow curCanBie = null;
            for (int i = 0; i < curCanBieRows.Length; i++)
            {
                DataRow canBie = (DataRow)curCanBieRows[i];

              

                string beginTime = DateTime.Now.ToString("yyyy-MM-dd") + " " + Convert.ToDateTime(canBie["StartTime"]).ToString("HH:mm:ss");
                string endTime = DateTime.Now.ToString("yyyy-MM-dd") + " " + Convert.ToDateTime(canBie["EndTime"]).ToString("HH:mm:ss");

                DateTime beginDat = DateTime.Parse(beginTime);
                DateTime endDat = DateTime.Parse(endTime);

                //开始时间在结束时间之后，说明过夜
                if (beginDat.CompareTo(endDat) > 0)
                {
                    if ((nowTime.CompareTo(beginDat) >= 0) || (nowTime.CompareTo(endDat) <= 0))
                    {
                        curCanBie = canBie;
                        break;
                    }
                }
                else // 同一天内
                {
                    if ((nowTime.CompareTo(beginDat) >= 0) && (nowTime.CompareTo(endDat) <= 0))
                    {
                        curCanBie = canBie;
                        break;
                    }
                }
            }

            if (!Object.Equals(curCanBie, null))
                return Common.ToDictionary(curCanBie);
            else
                return null;
        }

        /// <summary>
        /// Parameterless form of the same lookup. getCurIntervalBaseCanBie uses it; a null result
        /// means no enabled window contains the current time.
        /// </summary>
        public static Dictionary<string, Object> getCurrentCanBie()
        {
            DateTime nowTime = DateTime.Now;

            DataRow[] curCanBieRows = Cache.Instance.GetBaseDataRows("BaseCanBie", "IsEnable = 1", "SeqID");

            DataRow curCanBie = null;
            for (int i = 0; i < curCanBieRows.Length; i++)
            {
                DataRow canBie = (DataRow)curCanBieRows[i];


                string beginTime = DateTime.Now.ToString("yyyy-MM-dd") + " " + Convert.ToDateTime(canBie["StartTime"]).ToString("HH:mm:ss");
                string endTime = DateTime.Now.ToString("yyyy-MM-dd") + " " + Convert.ToDateTime(canBie["EndTime"]).ToString("HH:mm:ss");

                DateTime beginDat = DateTime.Parse(beginTime);
                DateTime endDat = DateTime.Parse(endTime);

                //开始时间在结束时间之后，说明过夜
                if (beginDat.CompareTo(endDat) > 0)
                {
                    if ((nowTime.CompareTo(beginDat) >= 0) || (nowTime.CompareTo(endDat) <= 0))
                    {
                        curCanBie = canBie;
                        break;
                    }
                }
                else // 同一天内
                {
                    if ((nowTime.CompareTo(beginDat) >= 0) && (nowTime.CompareTo(endDat) <= 0))
                    {
                        curCanBie = canBie;
                        break;
                    }
                }
            }

            if (!Object.Equals(curCanBie, null))
                return Common.ToDictionary(curCanBie);
            else
                return null;
        }

        /// <summary>
        /// Returns the latest start of the first enabled window that is not after now. For example,
        /// with StartTime 06:00, at 03:00 it gives yesterday 06:00 and at 10:00 it gives today
        /// 06:00. When no window is enabled, it returns today at midnight.
        /// </summary>
        public static DateTime getNowCanBieBeginTime()
        {
            DateTime today = DateTime.Today;

            DataRow[] curCanBieRows = Cache.Instance.GetBaseDataRows("BaseCanBie", "IsEnable = 1", "SeqID");

            if (curCanBieRows.Length == 0)
                return today;

            DateTime firetCanBie = DateTime.Parse(today.ToString("yyyy-MM-dd") + "T" + Convert.ToDateTime(curCanBieRows[0]["StartTime"]).ToString("HH:mm:ss"));

            // A start still in the future means the current business day began on the previous
            // calendar day.
            if (firetCanBie.CompareTo(DateTime.Now) > 0)
                firetCanBie = DateTime.Parse(today.AddDays(-1).ToString("yyyy-MM-dd") + "T" + Convert.ToDateTime(curCanBieRows[0]["StartTime"]).ToString("HH:mm:ss"));

            return firetCanBie;
        }

        /// <summary>
        /// Returns the inclusive end of the business day that getNowCanBieBeginTime starts: one
        /// second before the next occurrence of the first window's StartTime. With StartTime 06:00,
        /// at 03:00 it gives today 05:59:59 and at 10:00 it gives tomorrow 05:59:59. When no window
        /// is enabled, it returns today at midnight.
        /// </summary>
        public static DateTime getNowCanBieEndTime()
        {
            DateTime today = DateTime.Today;

            DataRow[] curCanBieRows = Cache.Instance.GetBaseDataRows("BaseCanBie", "IsEnable = 1", "SeqID");

            if (curCanBieRows.Length == 0)
                return today;

            DateTime firetCanBie = DateTime.Parse(today.ToString("yyyy-MM-dd") + "T" + Convert.ToDateTime(curCanBieRows[0]["StartTime"]).ToString("HH:mm:ss"));

            if (firetCanBie.CompareTo(DateTime.Now) > 0)
                return DateTime.Parse(today.ToString("yyyy-MM-dd") + "T" + Convert.ToDateTime(curCanBieRows[0]["StartTime"]).ToString("HH:mm:ss")).AddSeconds(-1);
            else
                return firetCanBie.AddDays(1).AddSeconds(-1);
        }

        /// <summary>
        /// Returns the start of the enabled window containing now, on the correct date. When no
        /// window matches, it falls back to DateTime.Now.
        /// </summary>
        public static DateTime getCurCanBieBeginTime()
        {
            DateTime nowTime = DateTime.Now;

            DataRow[] curCanBieRows = Cache.Instance.GetBaseDataRows("BaseCanBie", "IsEnable = 1", "SeqID");

            for (int i = 0; i < curCanBieRows.Length; i++)
            {
                DataRow canBie = (DataRow)curCanBieRows[i];

                string beginTime = DateTime.Now.ToString("yyyy-MM-dd") + " " + Convert.ToDateTime(canBie["StartTime"]).ToString("HH:mm:ss");
                string endTime = DateTime.Now.ToString("yyyy-MM-dd") + " " + Convert.ToDateTime(canBie["EndTime"]).ToString("HH:mm:ss");

                DateTime beginDat = DateTime.Parse(beginTime);
                DateTime endDat = DateTime.Parse(endTime);

                //开始时间在结束时间之后，说明过夜
                if (beginDat.CompareTo(endDat) > 0)
                {
                    // Once past midnight in a crossing window, the window started the day before.
                    // For example, a 22:00–02:00 window at 01:00 returns yesterday 22:00, and at
                    // 23:00 returns today 22:00.
                    if (nowTime.CompareTo(beginDat) >= 0)
                    {
                        return beginDat;
                    }
                    else if (nowTime.CompareTo(endDat) <= 0)
                    {
                        return beginDat.AddDays(-1);
                    }
                }
                else // 同一天内
                {
                    if ((nowTime.CompareTo(beginDat) >= 0) && (nowTime.CompareTo(endDat) <= 0))
                    {
                        return beginDat;
                    }
                }
            }

            return DateTime.Now;
        }

        /// <summary>
        /// Returns true when the dish cannot be ordered in the requested quantity, with a message
        /// in reason. When stock is enough, it returns false and puts the OrderGuQing UID in
        /// reason. With no active row for the dish, it returns false with an empty reason. For
        /// example, with DishNumber 3 and dishnum 5, it returns true with the remaining-quantity
        /// message.
        /// </summary>
        public static bool hasGuQingDish(string dishid, float dishnum, out string reason)
        {
            reason = "";
            bool returnBool = false;
          
            string dtime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            // The time limits are compared as text. This matches chronological order only because
            // the yyyy-MM-ddTHH:mm:ss format sorts the same way, and it requires the stored values
            // to use that format.
            string sql = "SELECT OrderGuQing.*,BaseDish.DishName,BaseDish.UnitName FROM OrderGuQing INNER JOIN BaseDish ON OrderGuQing.DishID = BaseDish.UID " +
                "WHERE OrderGuQing.DishID = '" + toSqlText(dishid) + "' AND OrderGuQing.GQStartTime <= '" + dtime + "' AND OrderGuQing.GQEndTime >= '" + dtime + "'";

            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql);

            Dictionary<string, object> currOrderGuQing;

            if (dt.Rows.Count > 0)
            {
                // Only the first matching row counts when several active rows exist for the dish.
                currOrderGuQing = Common.ToDictionary(dt.Rows[0]);
            }
            else
                return false;

            float dishnumber = float.Parse(currOrderGuQing["DishNumber"].ToString());
           
            // Zero or less means sold out outright. Otherwise the remaining count is compared
            // against the requested one.
            if (dishnumber <= 0)
            {
                reason = currOrderGuQing["DishName"].ToString() + "已估清";
                returnBool = true;
            }
            else if (dishnumber < dishnum)
            {
                reason = currOrderGuQing["DishName"].ToString() + "数量不足(剩余" + dishnumber.ToString() + currOrderGuQing["UnitName"].ToString() + ")";
                returnBool = true;
            }
            else
                reason = currOrderGuQing["UID"].ToString();

            return returnBool;
        }

        /// <summary>
        /// True when at least one OrderGuQing row's time range contains the current time, read
        /// through the caller's command.
        /// </summary>
        public static bool existGuQingList(IDbCommand cmd)
        {
            string dtime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            string sql = "SELECT * FROM OrderGuQing WHERE GQStartTime <= '" + dtime + "' AND GQEndTime >= '" + dtime + "'";

            DataTable dt = DataManager.Instance.executeQuery(cmd, sql, null);

            return dt.Rows.Count > 0;
        }

        /// <summary>
        /// Opens its own connection under the shared lock. On any error it logs and returns an
        /// empty list, so callers treat a failed read as having no active rows.
        /// </summary>
        public static SortedList<string, DataRow> getGuQingList()
        {
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = null;

                try
                {
                    conn = DataManager.Instance.GetConnection();
                    IDbCommand cmd = conn.CreateCommand();

                    return getGuQingList(cmd);
                }
                catch (Exception ex)
                {
                    Log.WriteLog("QianTai getGuQingList() : \r\n" + ex.ToString());
                    return new SortedList<string, DataRow>();
                }
                finally
                {
                    DataManager.Instance.CloseConnection(conn);
                }
            }
        }

        /// <summary>
        /// Maps each DishID to its active OrderGuQing row. When a dish has several active rows,
        /// only the first one returned by the query is kept.
        /// </summary>
        public static SortedList<string, DataRow> getGuQingList(IDbCommand cmd)
        {
            SortedList<string, DataRow> returnGuQingList = new SortedList<string, DataRow>();

            string dtime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            string sql = "SELECT * FROM OrderGuQing with(nolock) WHERE GQStartTime <= '" + dtime + "' AND GQEndTime >= '" + dtime + "'";

            DataTable dt = DataManager.Instance.executeQuery(cmd, sql, null);

            foreach (DataRow row in dt.Rows)
            {
                if (!returnGuQingList.ContainsKey(row["DishID"].ToString()))
                    returnGuQingList.Add(row["DishID"].ToString(), row);
            }

            return returnGuQingList;
        }

        //直接返回类对象
        public static SortedList<string, OrderGuQing> getGuQingEntityList()
        {
            SortedList<string, OrderGuQing> returnGuQingList = new SortedList<string, OrderGuQing>();

            string dtime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            string sql = "SELECT * FROM OrderGuQing with(nolock) WHERE GQStartTime <= '" + dtime + "' AND GQEndTime >= '" + dtime + "'";

            List<OrderGuQing> guQngEntities = EntityTool.ToEntityList<OrderGuQing>(DataManager.Instance.executeQueryReturnTable(sql));

            foreach (OrderGuQing entity in guQngEntities)
            {
                if (!returnGuQingList.ContainsKey(entity.DishID))
                    returnGuQingList.Add(entity.DishID, entity);
            }

            return returnGuQingList;
        }

        /// <summary>
        /// Returns true as soon as any ordered dish or package detail has an active OrderGuQing
        /// row. An empty active list returns false before any row is read. Each non-null row must
        /// contain a DishID key.
        /// </summary>
        public static bool checkUploadGuQing(List<Dictionary<string, Object>> orderDishList, List<Dictionary<string, Object>> orderPackageDishList)
        {
            SortedList<string, DataRow> guQingList = getGuQingList();
            if (!(guQingList.Count > 0))
                return false;

            bool returnValue = false;
            if (!Equals(orderDishList, null))
            {
                foreach (Dictionary<string, Object> row in orderDishList)
                {
                    if (guQingList.ContainsKey(row["DishID"].ToString()))
                    {
                        returnValue = true;
                        return returnValue;
                    }
                }
            }
            if (!Equals(orderPackageDishList, null))
            {
                foreach (Dictionary<string, Object> row in orderPackageDishList)
                {
                    if (guQingList.ContainsKey(row["DishID"].ToString()))
                    {
                        returnValue = true;
                        return returnValue;
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Doubles single quotes so a value stays inside its quoted SQL literal. For example,
        /// O'Brien becomes O''Brien, and null becomes an empty string.
        /// </summary>
        private static string toSqlText(string value)
        {
            return value == null ? "" : value.Replace("'", "''");
        }
    }
}

/*
 * Static helpers of the QianTai class build SQL text and run it through DataManager against the
 * live order tables (Order*) and the settled-history tables (HisOrder*). One path closes a shift
 * by refreshing its handed-over total. Another reopens a settled order by copying its history rows
 * back into the live tables in a single batch, cloning its tables and writing a reopen record. A
 * third path computes and writes the system service-fee dish line: AutoAddServiceFee calls
 * GetCalServiceFee, which reads per-table rates from GetServiceFeeRate, then writes the line and
 * recalculates the order. String values pass through SqlText before they are concatenated into the
 * statements.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.InteropServices;
using AlsaTec;
using Com.Dalvedex.Data;
using System.Drawing.Imaging;
using System.ServiceModel;
using Microsoft.AspNet.SignalR.Client;

namespace AlsaTec
{
    public partial class QianTai
    {
        /// <summary>
        /// 更新店内数据班次状态--完成交班时
        /// </summary>
        /// <returns></returns>
        public static bool UpdateHasJieBanData(string banciID)
        {
            // Defaults to true, so a missing shift row or a shift not yet marked IfJieBan writes
            // nothing and still reports success.
            bool retVal = true;
            string sql = "SELECT UID,IfJieBan FROM HisOrderBanci WHERE UID = '" + SqlText(banciID) + "'";
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);
            if (dt.Rows.Count > 0 && Common.convertToBool(dt.Rows[0]["IfJieBan"]))
            {
                // JiaoZhangMoney becomes the sum of OrderShiJiMoney over every history order of
                // this shift, with IFNULL giving 0 when it has none. For example, orders of 120
                // and 80 store 200.
                string sqlUpdate = "UPDATE HisOrderBanci SET JiaoZhangMoney = (SELECT IFNULL(SUM(OrderShiJiMoney),0) OrderShiJiMoney FROM HisOrderInfo WHERE BanCiHaoID = '" + SqlText(banciID) + "') WHERE UID = '" + SqlText(banciID) + "'";
                // Removing the shift's UID from UploadedData means the changed shift row is no
                // longer listed as uploaded, the same way the reopen batch below clears uploaded
                // markers.
                string sqlDeleteUp = "DELETE FROM UploadedData WHERE UID = '" + SqlText(banciID) + "'";
                // Both statements go in one executeBatch call, and its result becomes the return
                // value.
                retVal = DataManager.Instance.executeBatch(new string[] { sqlUpdate, sqlDeleteUp });
            }
            return retVal;
        }

        /// <summary>
        /// Loads the history order, then runs the command-based overload on a fresh connection
        /// while holding DataManager's shared lock. The connection is closed in finally on every
        /// exit path.
        /// </summary>
        public static bool FanJieSuan(string orderID, string reason, out string errorMsg)
        {
            Dictionary<string, object> hisOrderInfo = getHisOrderInfo(orderID);

            // A null history record is reported as "order not found" before any lock is taken.
            if (Object.Equals(hisOrderInfo, null))
            {
                errorMsg = "未找到订单";
                return false;
            }

            // The lock is held across the whole reopen, so other code locking the same object
            // cannot run between the count query, the snapshot reads and the batch.
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = null;
                try
                {
                    conn = DataManager.Instance.GetConnection();
                    IDbCommand cmd = conn.CreateCommand();
                    // Every scalar, query and batch call in the overload is issued through this
                    // one command object.
                    return FanJieSuan(cmd, hisOrderInfo, reason, out errorMsg);
                }
                catch (Exception ef)
                {
                    // Exceptions are logged with their full text, and only the message goes back
                    // to the caller.
                    Log.WriteLog("QianTai FanJieSuan() : \r\n" + ef.ToString());
                    errorMsg = ef.Message;
                    return false;
                }
                finally
                {
                    DataManager.Instance.CloseConnection(conn);
                }
            }
        }

        /// <summary>
        /// 结算单反结算
        /// 直接使用数据库的表，根据反结算次数复制现有话数据
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="hisOrderInfo">历史订单信息</param>
        /// <param name="reason">反结算原因</param>
        /// <param name="errorMsg">错误信息</param>
        /// <returns>处理是否成功</returns>
        public static bool FanJieSuan(IDbCommand cmd, Dictionary<string, object> hisOrderInfo, string reason, out string errorMsg)
        {
            // Stays empty on success; it is set only when the batch fails.
            errorMsg = "";
            string orderID = hisOrderInfo["UID"].ToString();
            string sql = "SELECT count() c FROM HisOrderFanJieSuan WHERE OrderID = '" + SqlText(orderID) + "'";
            // Counts earlier reopens of this order, and this one is numbered count + 1. An order
            // reopened twice before gets FanJieSuanNum 3 in both OrderInfo and the new
            // OrderFanJieSuan row.
            int fanJieSuanCount = Convert.ToInt32(DataManager.Instance.executeScalar(cmd, sql));
            int fanJieSuanNum = fanJieSuanCount + 1;
            string opUser = Common.getCurrentUserID();
            string opUserName = Common.getCurrentUserName();
            // Every Add/Update time written by this batch uses this one timestamp.
            string updateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

            // Statement order matters: copies must come before the updates that edit the copied
            // rows, and before the history deletes. Entries later placed with Insert(0, …) run
            // ahead of everything else.
            List<string> sqls = new List<string>();

            //将订单相关数据插入到所有订单相关表
            sqls.Add("INSERT INTO OrderInfo SELECT * FROM HisOrderInfo WHERE UID='" + SqlText(orderID) + "'");
            // Each INSERT … SELECT * depends on the live table having the same columns, in the
            // same order, as its HisOrder counterpart.
            sqls.Add("INSERT INTO OrderJieSuan SELECT * FROM HisOrderJieSuan WHERE OrderID='" + SqlText(orderID) + "'");
            sqls.Add("INSERT INTO OrderPackageDishDetail SELECT * FROM HisOrderPackageDishDetail WHERE OrderID='" + SqlText(orderID) + "'");
            sqls.Add("INSERT INTO OrderTuiCaiDish SELECT * FROM HisOrderTuiCaiDish WHERE OrderID='" + SqlText(orderID) + "'");
            sqls.Add("INSERT INTO OrderZengSongDish SELECT * FROM HisOrderZengSongDish WHERE OrderID='" + SqlText(orderID) + "'");
            sqls.Add("INSERT INTO OrderZheKou SELECT * FROM HisOrderZheKou WHERE OrderID='" + SqlText(orderID) + "'");
            sqls.Add("INSERT INTO OrderZhuoTai SELECT * FROM HisOrderZhuoTai WHERE OrderID='" + SqlText(orderID) + "'");
            sqls.Add("INSERT INTO OrderZhuoTaiDish SELECT * FROM HisOrderZhuoTaiDish WHERE OrderID='" + SqlText(orderID) + "'");
            sqls.Add("INSERT INTO OrderWaiMaiAddress SELECT * FROM HisOrderWaiMaiAddress WHERE OrderID='" + SqlText(orderID) + "'");
            sqls.Add("INSERT INTO OrderShouQuanRecords SELECT * FROM HisOrderShouQuanRecords WHERE OrderID='" + SqlText(orderID) + "'");
            // Puts the copied order back into an open state (OrderStatus 0, isEnterPayQueue 1),
            // stamped with the current user, the time and the reopen number.
            sqls.Add("UPDATE OrderInfo SET OrderStatus=0,isEnterPayQueue=1,UpdateUser='" + SqlText(opUser) + "',UpdateTime='" + updateTime + "',FanJieSuanNum=" + fanJieSuanNum.ToString() + " WHERE UID='" + SqlText(orderID) + "'");

            //套菜菜品菜单中退菜的菜，在反结算时要恢复
            sqls.Add("UPDATE OrderZhuoTaiDish SET Memo1 = 9 WHERE OrderID = '" + SqlText(orderID) + "'");
            sqls.Add("UPDATE OrderPackageDishDetail SET Memo1 = 9 WHERE OrderID = '" + SqlText(orderID) + "'");

            //将HisOrder相关表的数据清空
            sqls.Add("DELETE FROM HisOrderInfo WHERE UID='" + SqlText(orderID) + "'");
            // These deletes come after all copies and updates in the list, so they remove only
            // history rows that have already been duplicated into the live tables.
            sqls.Add("DELETE FROM HisOrderJieSuan WHERE OrderID='" + SqlText(orderID) + "'");
            sqls.Add("DELETE FROM HisOrderPackageDishDetail WHERE OrderID='" + SqlText(orderID) + "'");
            sqls.Add("DELETE FROM HisOrderTuiCaiDish WHERE OrderID='" + SqlText(orderID) + "'");
            sqls.Add("DELETE FROM HisOrderZengSongDish WHERE OrderID='" + SqlText(orderID) + "'");
            sqls.Add("DELETE FROM HisOrderZheKou WHERE OrderID='" + SqlText(orderID) + "'");
            sqls.Add("DELETE FROM HisOrderZhuoTai WHERE OrderID='" + SqlText(orderID) + "'");
            sqls.Add("DELETE FROM HisOrderZhuoTaiDish WHERE OrderID='" + SqlText(orderID) + "'");
            sqls.Add("DELETE FROM HisOrderWaiMaiAddress WHERE OrderID='" + SqlText(orderID) + "'");
            sqls.Add("DELETE FROM HisOrderShouQuanRecords WHERE OrderID='" + SqlText(orderID) + "'");

            //此单的支付方式要改为当时是鱼豆或餐券状态
            sqls.Add("UPDATE OrderJieSuan SET Memo2 = '1' WHERE OrderID='" + SqlText(orderID) + "' AND Memo2 <> '0'");

            //此单的优惠方式要改为当时的鱼豆或餐券状态
            sqls.Add("UPDATE OrderZheKou SET BAK2 = '1' WHERE OrderID='" + SqlText(orderID) + "' AND BAK2 <> '0'");

            //移除系统加的服务费
            sql = "SELECT COUNT(*) AS C FROM HisOrderZhuoTaiDish WHERE OrderID = '" + SqlText(orderID) + "' AND DishName = '服务费' AND IsTemp = 0  AND DishTypeID = '" + getSystemDishTypeID() + "'";
            // This count runs immediately through cmd against HisOrderZhuoTaiDish, before the
            // batch, so it sees the settled order. It matches only fee lines with IsTemp = 0.
            bool hasAutoServiceFee = Convert.ToInt32(DataManager.Instance.executeScalar(cmd, sql)) > 0;
            if (hasAutoServiceFee)
            {
                // The matching fee lines are removed from the live copy, and the two updates below
                // then rebuild the order totals without them.
                sqls.Add("DELETE FROM OrderZhuoTaiDish WHERE OrderID = '" + SqlText(orderID) + "' AND DishName = '服务费' AND IsTemp = 0  AND DishTypeID = '" + getSystemDishTypeID() + "'");
                // OrderYuanShiMoney and OrderZheKouMoney are recomputed from the live dish lines
                // with DishStatusID = 1, and IFNULL gives 0 when none are left.
                string sqlResetZhuoTai = "UPDATE OrderInfo SET OrderYuanShiMoney=IFNULL((SELECT SUM(DishTotalMoney) FROM OrderZhuoTaiDish WHERE OrderZhuoTaiDish.OrderID=OrderInfo.UID AND DishStatusID = 1),0),OrderZheKouMoney=IFNULL((SELECT SUM(DishZheKouMoney) FROM OrderZhuoTaiDish WHERE OrderZhuoTaiDish.OrderID=OrderInfo.UID AND DishStatusID = 1),0) WHERE UID='" + SqlText(orderID) + "'";
                sqls.Add(sqlResetZhuoTai);
                // Must follow the previous update because it uses the new totals. For example, 300
                // − 30 − 10 − 0.5 − 0 = 259.5.
                string sqlResetMoney = "UPDATE OrderInfo SET OrderShiJiMoney=OrderYuanShiMoney-OrderZheKouMoney-OrderYouMianMoney-OrderMoLingMoney-OrderMemberMoney WHERE UID='" + SqlText(orderID) + "'";
                sqls.Add(sqlResetMoney);
            }

            //插入结账单餐台
            sql = "SELECT * FROM BaseZhuoTai WHERE UID in (SELECT ZhuoTaiID FROM HisOrderZhuoTai WHERE OrderID='" + SqlText(orderID) + "')";
            // Reads the original base tables of the order through the history OrderZhuoTai rows,
            // which still exist because the batch has not run yet.
            DataTable dt = DataManager.Instance.executeQuery(cmd, sql, null);
            string actualZhuoTaiID = "";
            foreach (DataRow dr in dt.Rows)
            {
                // Each original table gets a new BaseZhuoTai record: its name gets the "-反"
                // suffix, it is marked IsEnable 1 and IsTemp 1, and ParentID points to the
                // original UID.
                string newZhuoTaiID = JavaScriptInterop.Instance.getGuid();
                actualZhuoTaiID = newZhuoTaiID;
                string addZhuoTaiSql = "INSERT INTO BaseZhuoTai(UID,ZTCode,ZTName,TMLCID,MaxPeopleNum,MinPeopleNum,MinMoney,IsEnable,IsTemp,ParentID,DisplayID,StoreID,AddUser,AddTime,UpdateUser,UpdateTime,Memo,CanPreordain,MinXiaoFeiType) " +
                    "VALUES('" + newZhuoTaiID + "','" + SqlText(dr["ZTCode"]?.ToString()) + "','" + SqlText(dr["ZTName"]?.ToString()) + "-反','" + SqlText(dr["TMLCID"]?.ToString()) + "'," + dr["MaxPeopleNum"]?.ToString() + "," + dr["MinPeopleNum"]?.ToString() + "," + dr["MinMoney"]?.ToString() + ",1,1,'" + SqlText(dr["UID"]?.ToString()) + "'," + dr["DisplayID"]?.ToString() + "," + dr["StoreID"]?.ToString() + ",'" + SqlText(dr["AddUser"]?.ToString()) + "','" + updateTime + "','" + SqlText(opUser) + "','" + updateTime + "','',0," + dr["MinXiaoFeiType"]?.ToString() + ")";
                // Inserted at the front of the list, so the clone table rows exist before any
                // other statement runs.
                sqls.Insert(0, addZhuoTaiSql);
                string updateZhuoTaiSql = "UPDATE OrderZhuoTai SET ZhuoTaiID='" + newZhuoTaiID + "'  WHERE OrderID='" + SqlText(orderID) + "' AND ZhuoTaiID = '" + SqlText(dr["UID"]?.ToString()) + "'";
                // Appended at the end, so it runs after the OrderZhuoTai copy and repoints the
                // reopened order's rows from the original table to its clone.
                sqls.Add(updateZhuoTaiSql);
            }

            //写反结算单信息
            sqls.Add("INSERT INTO OrderFanJieSuan VALUES('" + JavaScriptInterop.Instance.getGuid() + "'," + Common.getStoreID() + ",'" + SqlText(orderID) + "','" + SqlText(hisOrderInfo["OrderCode"]?.ToString()) + "','" + SqlText(orderID) + "'," + hisOrderInfo["OrderShiJiMoney"]?.ToString() + "," + fanJieSuanNum.ToString() + ",'" + (reason ?? "").Replace("'", "''") + "','" + SqlText(generateJieSuanText(orderID)) + " ',' ','" + SqlText(opUser) + "','" + updateTime + "','" + SqlText(opUser) + "','" + updateTime + "')");

            //删除未上传数据表中的结算单信息，后面会重复上传增量数据
            string sqlClearUploaded = "DELETE FROM UploadedData " +
                " WHERE UID in (select UID FROM HisOrderInfo WHERE UID = '" + SqlText(orderID) + "'" +
                " UNION select UID FROM HisOrderJieSuan WHERE OrderID = '" + SqlText(orderID) + "'" +
                " UNION SELECT UID FROM HisOrderFanJieSuan WHERE OrderID = '" + SqlText(orderID) + "'" +
                " UNION SELECT UID FROM HisOrderWaiMaiAddress WHERE OrderID = '" + SqlText(orderID) + "'" +
                " UNION SELECT UID FROM HisOrderPackageDishDetail WHERE OrderID = '" + SqlText(orderID) + "'" +
                " UNION SELECT UID FROM HisOrderTuiCaiDish WHERE OrderID = '" + SqlText(orderID) + "'" +
                " UNION SELECT UID FROM HisOrderZengSongDish WHERE OrderID = '" + SqlText(orderID) + "'" +
                " UNION SELECT UID FROM HisOrderZheKou WHERE OrderID = '" + SqlText(orderID) + "'" +
                " UNION SELECT UID FROM HisOrderZhuoTai WHERE OrderID = '" + SqlText(orderID) + "'" +
                " UNION SELECT UID FROM HisOrderZhuoTaiDish WHERE OrderID = '" + SqlText(orderID) + "')";
            // Placed first so it runs while the HisOrder rows still exist. Its subqueries read the
            // history tables that the batch deletes later, and after those deletes they would
            // match nothing. It also clears rows recorded for earlier reopens.
            sqls.Insert(0, sqlClearUploaded);

            // All statements run as one batch on the same command. Any failure is reported as a
            // generic database error.
            if (DataManager.Instance.executeBatch(cmd, sqls.ToList<string>())) return true;

            errorMsg = "数据库执行错误";
            return false;
        }

        /// <summary>
        /// Builds the store ID followed by "11111"; store 12 gives "1211111". Dish lines with this
        /// type ID are treated as system lines, such as the service fee.
        /// </summary>
        public static string getSystemDishTypeID()
        {
            return Common.getStoreID() + "11111";
        }

        private static string SqlText(string value)
        {
            // Doubles each single quote so the value stays inside its quoted SQL literal; for
            // example, O'Neil becomes O''Neil. Null stays null, and it concatenates as empty text.
            return value == null ? null : value.Replace("'", "''");
        }

        private static string generateJieSuanText(string orderID)
        {
            // Only settlement rows with IsValid = 1 are included. This whole method is called
            // while the reopen statements are being built, so it reads history tables that the
            // batch later deletes.
            string sql = "SELECT CWKMName cwkm,ShiShouMoney money,AddTime time FROM HisOrderJieSuan WHERE OrderID = '" + SqlText(orderID) + "' AND IsValid = 1";
            // This executeQuery overload returns text, which Common.ToDictionaryList later turns
            // back into row dictionaries.
            string jsonStrjs = DataManager.Instance.executeQuery(sql, null);//1.获取结算的数据

            string sql1 = " select UID,DishID, DishName, IsPackage,DishNum,DishTuiCaiNum,DishZengSongNum,DishTotalMoney,DishPaidMoney,WaiterName,AddTime from HisOrderZhuoTaiDish where OrderID= '" + SqlText(orderID) + "' Order By AddTime asc ";
            string jsonStrd = DataManager.Instance.executeQuery(sql1, null);

            string sql2 = " select UID,OrderZhuoTaiDishID,DishID,DishName,WaiterName,DishNum,DishTuiCaiNum,DishZengSongNum,DishTotalMoney,DishPaidMoney,AddTime from  HisOrderPackageDishDetail where OrderID= '" + SqlText(orderID) + "'";
            string jsonStrpd = DataManager.Instance.executeQuery(sql2, null);

            string sql3 = " select UID,AddTime,Bak2,ZKName,AddUserName from HisOrderZheKou where OrderID= '" + SqlText(orderID) + "'";
            string jsonStrzk = DataManager.Instance.executeQuery(sql3, null);

            var zxyAll = new
            {
                js = Common.ToDictionaryList(jsonStrjs),
                d = Common.ToDictionaryList(jsonStrd),
                pd = Common.ToDictionaryList(jsonStrpd),
                zk = Common.ToDictionaryList(jsonStrzk)
            };

            // The four row lists are serialized together, and double quotes are replaced with $.
            // The result is placed in a single-quoted SQL literal in OrderFanJieSuan, so readers
            // of that column see $ wherever the JSON had quotes.
            return Common.ToJsonString(zxyAll).Replace("\"", "$");
        }

        /// <summary>
        /// Returns the table-type setting used by this terminal.
        /// </summary>
        public static string GetLocalTMLCIDs()
        {
            //依次取本地（区域）设置的餐台类型，没有则取本机设置的餐台类型
            string setMode = Common.getLocalSettings("setlocaltmlc", "0");

            // When setlocaltmlc is "1", the area-level "tmlc" setting is used; otherwise the
            // terminal parameter "TMLC" is used.
            string TMLCID = Object.Equals(setMode, "1") ? Common.getLocalSettings("tmlc", "''") : Common.getLocalParamsValue("TMLC", "''");
            // A blank value falls back to the two-character text '' (an empty SQL string literal),
            // the same as the defaults, so the result is never empty.
            if (string.IsNullOrEmpty(TMLCID.Trim())) TMLCID = "''";

            return TMLCID;
        }

        /// <summary>
        /// Returns the first live line of the order with the given name and the system type ID,
        /// matching either IsTemp value. Returns null when there is none.
        /// </summary>
        public static OrderZhuoTaiDish GetOrderDishSystemTypeBaseOrderID(string orderID, string systemDishName)
        {
            string sql = "SELECT * FROM OrderZhuoTaiDish WHERE OrderID='" + SqlText(orderID) + "' AND DishName = '" + SqlText(systemDishName) + "' AND DishTypeID = '" + getSystemDishTypeID() + "'";
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);
            List<OrderZhuoTaiDish> entityList = EntityTool.ToEntityList<OrderZhuoTaiDish>(dt);

            if (entityList.Count > 0) return entityList[0];

            return null;
        }

        /// <summary>
        /// 获取要消费的服务费比例
        /// </summary>
        /// <param name="orderID">订单ID</param>
        /// <param name="maxFeeRate">计算的最大服务费比例</param>
        /// <returns>【订单台位ID，此台位要计算的服务费比例】</returns>
        private static SortedList<string, decimal> GetServiceFeeRate(string orderID, out decimal maxFeeRate)
        {
            //机构级别的默认服务费比例
            decimal defaultServiceFeeRate;
            // A missing or unparsable ServiceFeeRate setting gives a default rate of 0.
            if (!decimal.TryParse(Common.getSystemConfig("ServiceFeeRate", "0"), out defaultServiceFeeRate)) defaultServiceFeeRate = decimal.Zero;

            maxFeeRate = decimal.Zero;
            SortedList<string, decimal> retVal = new SortedList<string, decimal>();
            // The LEFT JOIN keeps tables whose type has no consumption-type row; those come back
            // with ServiceCharge −1.
            string sql = "SELECT " +
                "  OrderZhuoTai.UID AS OrderZhuoTaiID, " +
                "  OrderZhuoTai.StoreID, " +
                "  OrderZhuoTai.ZhuoTaiName, " +
                "  OrderZhuoTai.AddTime," +
                "IFNULL(BaseXiaoFeiLeiXing.ServiceCharge,-1) AS ServiceCharge " +//默认值为-1, 表示此项未配置服务费比例，需使用系统配置的默认服务费比例
                " FROM OrderZhuoTai with(nolock) " +
                "INNER JOIN BaseZhuoTai with(nolock) ON OrderZhuoTai.ZhuoTaiID = BaseZhuoTai.UID " +
                "LEFT JOIN BaseXiaoFeiLeiXing with(nolock) ON BaseZhuoTai.ZhuoTaiType = BaseXiaoFeiLeiXing.UID " +
                "WHERE OrderZhuoTai.OrderID = '" + SqlText(orderID) + "'";

            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);

            // A null table returns an empty list, and maxFeeRate stays 0.
            if (Object.Equals(null, dt)) return retVal;

            foreach (DataRow dr in dt.Rows)
            {
                // decimal.Parse throws if the column holds non-numeric text.
                decimal feeRate = decimal.Parse(dr["ServiceCharge"].ToString());
                if (feeRate < decimal.Zero) feeRate = defaultServiceFeeRate;//小于0表示此台位的消费类型未设置服务费比例，则使用系统配置的默认服务费比例
                if(maxFeeRate < feeRate) maxFeeRate = feeRate;

                // Keyed by OrderZhuoTai UID, and SortedList.Add throws if the same key appears
                // twice. For example, rows with charges 10 and −1 under a default of 5 give rates
                // 10 and 5, and maxFeeRate becomes 10.
                retVal.Add(dr["OrderZhuoTaiID"].ToString(), feeRate);
            }

            return retVal;
        }

        /// <summary>
        /// 计算订单的服务费
        /// </summary>
        /// <param name="orderID">订单ID</param>
        /// <returns>计算的服务费，返回-1表示不需要计算</returns>
        public static decimal GetCalServiceFee(string orderID)
        {
            // A missing live order returns −1, which AutoAddServiceFee treats as nothing to do.
            OrderInfo orderInfo = EntityTool.ToEntity<OrderInfo>(getOrderInfo(orderID));
            if(Object.Equals(orderInfo, null)) return decimal.MinusOne;

            decimal maxServiceFeeRate;
            SortedList<string, decimal> zhuoTaiFeeRateList = GetServiceFeeRate(orderID, out maxServiceFeeRate);
            // If no table has a positive rate, the fee is 0 and the sums below are skipped.
            if(maxServiceFeeRate <= decimal.Zero) return decimal.Zero;
            
            // Sums the original and paid amounts per table, excluding the IsTemp = 1 system fee
            // lines so the fee is not charged on itself.
            string sql = "SELECT OrderZhuoTaiID,IFNULL(sum(DishTotalMoney),0) as yuanShi,IFNULL(sum(DishPaidMoney),0) as shiJi FROM OrderZhuoTaiDish " +
                "WHERE OrderID = '" + SqlText(orderID) + "' AND UID NOT IN (SELECT UID FROM OrderZhuoTaiDish WHERE OrderID = '" + SqlText(orderID) + "' AND DishName = '服务费' AND IsTemp = 1  AND DishTypeID = '" + getSystemDishTypeID() + "') " +
                " group by OrderZhuoTaiID";

            // With CalServiceFeeWithoutCommodity set to "1", the inner join keeps only lines whose
            // BaseDish has IsCommodity = 0. Lines without a BaseDish row drop out as well.
            if (Object.Equals(Common.getSystemConfig("CalServiceFeeWithoutCommodity", "0"), "1"))
                sql = "SELECT OrderZhuoTaiDish.OrderZhuoTaiID,IFNULL(sum(OrderZhuoTaiDish.DishTotalMoney),0) as yuanShi,IFNULL(sum(OrderZhuoTaiDish.DishPaidMoney),0) as shiJi FROM OrderZhuoTaiDish INNER JOIN BaseDish ON BaseDish.UID = OrderZhuoTaiDish.DishID " +
                "WHERE OrderZhuoTaiDish.OrderID = '" + SqlText(orderID) + "' AND BaseDish.IsCommodity = 0 AND OrderZhuoTaiDish.UID NOT IN (SELECT UID FROM OrderZhuoTaiDish WHERE OrderID = '" + SqlText(orderID) + "' AND DishName = '服务费' AND IsTemp = 1  AND DishTypeID = '" + getSystemDishTypeID() + "') " +
                " group by OrderZhuoTaiDish.OrderZhuoTaiID";
            
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);
            if (Object.Equals(dt, null)) return decimal.Zero;

            decimal serviceFee = 0;
        
            // Mode "1" bases the fee on DishTotalMoney (yuanShi); any other value uses
            // DishPaidMoney (shiJi).
            string serviceFeeMode = Common.getSystemConfig("serviceFeeMode", "0");//1:表示依原始金额计算服务费
            foreach (DataRow dr in dt.Rows)
            {
                string orderZhuoTaiID = dr["OrderZhuoTaiID"].ToString();
                // Table groups with no entry in the rate list add nothing.
                if (zhuoTaiFeeRateList.ContainsKey(orderZhuoTaiID))
                {
                    decimal zhuoTaiFeeRate = zhuoTaiFeeRateList[orderZhuoTaiID];
                    if (Object.Equals(serviceFeeMode, "1"))
                        serviceFee += Convert.ToDecimal(dr["yuanShi"]) * zhuoTaiFeeRate / 100;
                    else
                        serviceFee += Convert.ToDecimal(dr["shiJi"]) * zhuoTaiFeeRate / 100;
                }
            }

            // Rounds down once, on the total rather than per table. For example, 155 at 10% gives
            // 15.5 and 99 at 5% gives 4.95; the sum is 20.45, returned as 20.
            return Math.Floor(serviceFee);
        }

        /// <summary>
        /// Computes the fee from order-level totals at the single ServiceFeeRate setting. Returns 0
        /// when that rate is 0, and −1 when the order is missing.
        /// </summary>
        public static decimal GetCalServiceFeeOld(string orderID)
        {
            decimal feeRate;
            if (!decimal.TryParse(Common.getSystemConfig("ServiceFeeRate", "0"), out feeRate)) feeRate = decimal.Zero;
            if (feeRate == decimal.Zero) return decimal.Zero;
            
            OrderInfo orderInfo = EntityTool.ToEntity<OrderInfo>(getOrderInfo(orderID));
            if (Object.Equals(orderInfo, null)) return decimal.MinusOne;

            string sql = "SELECT * FROM OrderZhuoTaiDish WHERE OrderID = '" + SqlText(orderInfo.UID) + "' AND DishName = '服务费' AND IsTemp = 1  AND DishTypeID = '" + getSystemDishTypeID() + "'";
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);
            List<OrderZhuoTaiDish> entityList = EntityTool.ToEntityList<OrderZhuoTaiDish>(dt);
            bool hasService = entityList.Count > 0;
            decimal serviceFee = 0;
            // The paid amount of an existing IsTemp = 1 fee line is subtracted from the base
            // below, so the fee is not charged on itself.
            if (hasService) serviceFee = Common.parseFormattedFloatNum(entityList[0].DishPaidMoney);
            string serviceFeeMode = Common.getSystemConfig("serviceFeeMode", "0");//1:表示依原始金额计算服务费
            decimal commodityMoney = 0;
            // When commodities are excluded, their summed amount is subtracted too. The aggregate
            // query always returns one row, so Rows[0] exists.
            if (Object.Equals(Common.getSystemConfig("CalServiceFeeWithoutCommodity", "0"), "1"))
            {
                sql = "SELECT IFNULL(sum(OrderZhuoTaiDish.DishTotalMoney),0) as yuanShi,IFNULL(sum(OrderZhuoTaiDish.DishPaidMoney),0) as shiJi FROM OrderZhuoTaiDish INNER JOIN BaseDish ON BaseDish.UID = OrderZhuoTaiDish.DishID " +
                     "WHERE OrderZhuoTaiDish.OrderID = '" + SqlText(orderInfo.UID) + "' AND BaseDish.IsCommodity = 1";
                DataTable dtcommodity = DataManager.Instance.executeQueryReturnTable(sql, null);
                if (Object.Equals(serviceFeeMode, "1"))
                    commodityMoney = Convert.ToDecimal(dtcommodity.Rows[0]["yuanShi"]);
                else
                    commodityMoney = Convert.ToDecimal(dtcommodity.Rows[0]["shiJi"]);
            }
            // For example, with ShiJi 520, MoLing 0.5, an existing fee of 50, commodities of 20
            // and a rate of 10: (520 + 0.5 − 50 − 20) × 10 / 100 = 45.05, which is floored to 45.
            decimal fee = (orderInfo.OrderShiJiMoney + orderInfo.OrderMoLingMoney - serviceFee - commodityMoney) * feeRate / 100;
            // Mode "1" replaces the base with OrderYuanShiMoney; the MoLing amount is not added
            // back in this case.
            if (Object.Equals(serviceFeeMode, "1"))//1:表示依原始金额计算服务费
                fee = (orderInfo.OrderYuanShiMoney - serviceFee - commodityMoney) * feeRate / 100;

            return Math.Floor(fee);
        }

        /// <summary>
        /// 获取系统中服务费的菜品数据
        /// </summary>
        /// <returns></returns>
        public static Dictionary<string, object> GetServiceFeeObj()
        {
            Dictionary<string, object> userRow = Common.getCurrentUser();
            DataRow[] drs = null;
            // Without SQL Server, the dish is read from the cached BaseDish rows. With SQL Server,
            // it is queried with a join to BaseDishType to include TypeName.
            if (!DataManager.usingSqlServer)
            {
                drs = Cache.Instance.GetBaseDataRows("BaseDish", "DishName = '服务费' AND TypeID = '" + getSystemDishTypeID() + "'", "");
            }
            else
            {
                string sql = "SELECT  BaseDish.*,BaseDishType.TypeName FROM BaseDish INNER JOIN BaseDishType ON BaseDish.TypeID = BaseDishType.UID WHERE BaseDish.DishName = '服务费' AND BaseDish.TypeID = '" + getSystemDishTypeID() + "'";
                DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);
                drs = dt.Select();
            }

            // Returns the first matching dish as a dictionary, or null when the system fee dish is
            // not set up.
            if (drs.Length > 0) return Common.ToDictionary(drs[0]);

            return null;
        }

        /// <summary>
        /// 根据营业的服务费比例表达式，计算并自动加收服务费菜品
        /// </summary>
        /// <param name="orderID">订单ID</param>
        /// <param name="errorMessage">错误信息</param>
        public static bool AutoAddServiceFee(string orderID, out string errorMessage)
        {
            errorMessage = "";

            // Automatic fees are off unless IsAutoCalServiceFee is set; the default "0" returns
            // success without changes.
            if (Object.Equals(Common.getSystemConfig("IsAutoCalServiceFee", "0"), "0")) return true;

            decimal cost = GetCalServiceFee(orderID);
            // −1 (order not found) counts as success with nothing written. A cost of 0 continues,
            // so an existing fee line can be set to 0.
            if (cost == decimal.MinusOne) return true;

            // Finds any existing system fee line of the order, whether or not it is temporary.
            OrderZhuoTaiDish feeEntity = GetOrderDishSystemTypeBaseOrderID(orderID, "服务费");
            Dictionary<string, object> userRow = Common.getCurrentUser();
            string updateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            List<string> sqls = new List<string>();
            if (Object.Equals(feeEntity, null))
            {
                // With no existing line and nothing to charge, no line is created.
                if (cost <= decimal.Zero) return true;

                Dictionary<string, object> serviceDish = GetServiceFeeObj();
                if (Object.Equals(serviceDish, null))
                {
                    errorMessage = "因订单需要使用【服务费】，请先到设置模块维护系统类型！";
                    return false;
                }

                // The new fee line is attached to the first table returned for the order.
                List<Dictionary<string, object>> zhuoTaiList = getOrderZhuoTaiList(orderID);
                // The inserted line has quantity 1, with every price, total and paid amount equal
                // to cost, no discount, status 1 and IsTemp 1. IsTemp 1 is the marker
                // GetCalServiceFee uses to exclude the line from its own base.
                sqls.Add("INSERT INTO  OrderZhuoTaiDish(UID, " +
                    "StoreID, OrderID, OrderZhuoTaiID, DishID,DishName, DishTypeID, DishTypeName,UnitID, UnitName, DishNum, DishTuiCaiNum, DishZengSongNum, DishNumOK, DishTZS, DishPrice, DishVIPPrice, DishWebPrice, DishTotalMoney, DishZheKouMoney, DishPaidMoney,DishZuoFaMoney, DishCostMoney,DishTiChengMoney, DishStatusDesc, DishStatusID, WaiterID, WaiterName,IsPackage," +
                    "BatchID,DishDisplayOrder, ShangCaiShiJian, IsHuaCai,HuaCaiNum, IsTemp, ZuoFaIDs, ZuoFaNames, KouWeiIDS,KouWeiNames, Memo1, Memo2, Memo3, Memo4, AddUser, AddTime, UpdateUser, UpdateTime,SongDanUserName,SongDanTime" +
                    ")VALUES (" +
                    "'" + Guid.NewGuid().ToString("N") + "'," + userRow["StoreID"]?.ToString() + ",'" + SqlText(orderID) + "','" + SqlText(zhuoTaiList[0]["UID"]?.ToString()) + "','" + SqlText(serviceDish["UID"]?.ToString()) + "','" + SqlText(serviceDish["DishName"]?.ToString()) + "','" + SqlText(serviceDish["TypeID"]?.ToString()) + "','" + SqlText(serviceDish["TypeName"]?.ToString()) + "','" + SqlText(serviceDish["UnitID"]?.ToString()) + "','" + SqlText(serviceDish["UnitName"]?.ToString()) + "',1,0,0,1,0," + cost.ToString() + "," + cost.ToString() + "," + cost.ToString() + "," + cost.ToString() + ",0," + cost.ToString() + ",0,0,0,'',1,'" + SqlText(userRow["UID"]?.ToString()) + "','" + SqlText(userRow["TrueName"]?.ToString()) + "',0," +
                    "1,1,'" + updateTime + "',0,'0000',1,'','','','','0','','','','" + SqlText(userRow["UID"]?.ToString()) + "','" + updateTime + "','" + SqlText(userRow["UID"]?.ToString()) + "','" + updateTime + "','" + SqlText(userRow["TrueName"]?.ToString()) + "','" + updateTime + "'" +
                    ")");
            }
            else
            {
                // An existing fee line that has been given away or returned is left untouched, and
                // the call reports success.
                if (feeEntity.DishZengSongNum > decimal.Zero || feeEntity.DishTuiCaiNum > decimal.Zero) return true;

                // Resets the kept line to quantity 1 at the new cost and clears its given-away and
                // returned quantities.
                sqls.Add("UPDATE OrderZhuoTaiDish SET DishNum=1,DishZengSongNum=0,DishTuiCaiNum=0,DishPrice = " + cost.ToString() + ",DishVIPPrice=" + cost.ToString() + ",DishWebPrice=" + cost.ToString() + ",DishTotalMoney=" + cost.ToString() + ",DishPaidMoney="+cost.ToString()+",UpdateUser='" + SqlText(userRow["UID"]?.ToString()) + "',UpdateTime='" + updateTime + "' WHERE UID = '" + SqlText(feeEntity.UID) + "'");

                //将系统的服务费类型菜品删了，无论加了几个
                sqls.Add("DELETE FROM OrderZhuoTaiDish WHERE OrderID = '" + SqlText(orderID) + "' AND UID <> '" + SqlText(feeEntity.UID) + "' AND DishName = '服务费' AND IsTemp = 1  AND DishTypeID = '" + getSystemDishTypeID() + "'");
            }

            // Order totals are recalculated with calculateOrder only after the batch succeeds.
            bool success = DataManager.Instance.executeBatch(sqls.ToArray());
            if (success) calculateOrder(orderID, false);//重新计算订单各金额

            return success;
        }

        /// <summary>
        /// 获取最低消费额
        /// </summary>
        /// <param name="orderID">订单号</param>
        /// <returns></returns>
        private static decimal GetMinConsume(string orderID)
        {
            // Reads each table of the order with its base minimum amount, its minimum type and its
            // head count.
            string sql = "SELECT OrderZhuoTai.UID,BaseZhuoTai.MinMoney,BaseZhuoTai.MinXiaoFeiType,OrderZhuoTai.ZTPeopleNum FROM OrderZhuoTai " +
                         "INNER JOIN BaseZhuoTai ON OrderZhuoTai.ZhuoTaiID = BaseZhuoTai.UID WHERE OrderZhuoTai.OrderID = '" + SqlText(orderID) + "'";
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);
            decimal moMoney = 0;
            foreach (DataRow dr in dt.Rows)
            {
                decimal angTaiMoMoney = Common.parseFormattedFloatNum(Convert.ToDecimal(dr["MinMoney"]));
                int minMoney = Convert.ToInt32(dr["MinXiaoFeiType"]);
                    
                // Type 1 means a per-person minimum (MinMoney × ZTPeopleNum); any other type is a
                // flat amount per table. For example, a flat 200 plus 50 × 6 gives 500.
                if (minMoney == 1)
                    angTaiMoMoney = angTaiMoMoney * Convert.ToInt32(dr["ZTPeopleNum"]);
                moMoney = moMoney + angTaiMoMoney;
            }
            return moMoney;
        }

        /// <summary>
        /// 计算最低消费
        /// </summary>
        /// <returns></returns>
        public static bool CalMinConsume(string orderID, out string errorMessage)
        {
            errorMessage = "";

            // The system fee dish must exist before any minimum-consumption statements are built;
            // otherwise the call fails with the setup message.
            Dictionary<string, object> serviceDish = GetServiceFeeObj();

            if (Object.Equals(serviceDish, null))
            {
                errorMessage = "因订单需要使用【服务费】，请先到设置模块维护系统类型！";
                return false;
            }

            List<string> sqls = getSqlsForMinConsume(EntityTool.ToEntity<OrderInfo>(getOrderInfo(orderID)), serviceDish);
            // An empty statement list from getSqlsForMinConsume means nothing needs changing,
            // which counts as success.
            if (!(sqls.Count > 0)) return true;

            return DataManager.Instance.executeBatch(sqls.ToArray());
        }

       
    }
}

/*
 * Front-desk settlement helpers that build SQL text and run it through DataManager. Daily-balance
 * methods read and write DailyBalanceRecord rows keyed by a yyyy-MM-dd settle date. The
 * checkJieSuan overloads go from an order ID to an order dictionary, then to a command-based check
 * that compares valid OrderJieSuan amounts, MinMoney minimums and dish totals with
 * OrderShiJiMoney. Refund paths collect valid OrderJieSuan rows and call the matching IPAYMANNER
 * refund for each one, gathering UPDATE statements that run as one batch only after every refund
 * returned true. Overloads without a command take the global DataManager lock, open a connection,
 * delegate to the command overload and close the connection in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace AlsaTec
{
    public partial class QianTai
    {
        /// <summary>
        /// 判断当前营业日是否已经日结
        /// </summary>
        /// <param name="SettleDate">营业日</param>
        /// <param name="needRecord">如果营业日不存在，是否要添加记录</param>
        /// <returns>未存在日结表中 或 未日结 返回 false 否则返回true</returns>
        public static bool isFinishDailyBalance(DateTime SettleDate, bool needRecord)
        {
            // When the IfDailyBalance config is at its default "0", every date counts as not
            // balanced and no query is made.
            if (Common.getSystemConfig("IfDailyBalance", "0").Equals("0"))
                return false;

            // Settle dates are matched as yyyy-MM-dd text, the same format AddDaiLyBalanceRecord
            // writes.
            string sql = "SELECT * FROM DailyBalanceRecord WHERE SettleDate = '" + SettleDate.ToString("yyyy-MM-dd") + "'";
            DataTable rows = DataManager.Instance.executeQueryReturnTable(sql,null);
            // With no record for the date, needRecord true reports false and needRecord false
            // reports true.
            if (rows.Rows.Count <= 0)
            {
                if (needRecord)
                    return false;
                else
                    return true;
            }
            else
            {
                // An existing record counts as balanced only when its Status is 1. Status must
                // parse as an int or int.Parse throws.
                return (int.Parse(rows.Rows[0]["Status"].ToString()) == 1);
            }
        }

        /// <summary>
        /// Sets the status for a date on the caller's command. An existing record with Status 0 is
        /// updated in place; otherwise a new record is inserted with the given status.
        /// </summary>
        private static bool SetDailyBalanceStatus(System.Data.IDbCommand cmd, DateTime date, E_DAILY_BALANCE_STATUS status)
        {
            Dictionary<string, object> userInfo = Common.getCurrentUser(cmd);
            string settleTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

            // Only a record still at Status 0 is picked up, so a date whose record already has
            // another status falls through to the insert branch.
            string sql = "SELECT * FROM DailyBalanceRecord WHERE SettleDate = '" + date.ToString("yyyy-MM-dd") + "' AND Status = " + 0.ToString();
            DataTable table = DataManager.Instance.executeQuery(cmd, sql, null);
            bool sucess = false;
            if (table.Rows.Count > 0)
            {
                DataRow row = table.Rows[0];

                // Writes the status plus the settle time and user from getCurrentUser(cmd);
                // SettleTime and UpdateTime share one timestamp string.
                string sql1 = "UPDATE DailyBalanceRecord SET Status = " + ((int)status).ToString()
                    + ",SettleTime='" + settleTime
                    + "',SettleUserID='" + userInfo["UID"]?.ToString()
                    + "',SettleUserName='" + userInfo["TrueName"]?.ToString()
                    + "',UpdateTime='" + settleTime
                    + "' WHERE UID='" + row["UID"]?.ToString() + "'";

                // Removes any UploadedData row carrying the record's UID, in the same batch as the
                // update.
                string sql2 = "DELETE FROM UploadedData WHERE UID = '" + row["UID"]?.ToString() + "'";

                // Both statements go through one executeBatch call, and its boolean becomes the
                // result.
                sucess = DataManager.Instance.executeBatch(cmd, new string[] { sql1, sql2 });
            }
            else
                sucess = AddDaiLyBalanceRecord(cmd, date, status);

            return sucess;
        }

        /// <summary>
        /// Builds a DailyBalanceRecord with a fresh GUID and the current user's store, ID and name,
        /// then inserts it with the SQL from GetInsertSql. StoreID must parse as an int.
        /// </summary>
        private static bool AddDaiLyBalanceRecord(System.Data.IDbCommand cmd, DateTime date, E_DAILY_BALANCE_STATUS status)
        {
            Dictionary<string, object> userInfo = Common.getCurrentUser();

            Com.Dalvedex.Data.DailyBalanceRecord record = new Com.Dalvedex.Data.DailyBalanceRecord();
            record.UID = JavaScriptInterop.Instance.getGuid();
            record.StoreID = int.Parse(userInfo["StoreID"].ToString());
            // Stored as yyyy-MM-dd text so the string comparisons in isFinishDailyBalance and
            // SetDailyBalanceStatus can find it.
            record.SettleDate = date.ToString("yyyy-MM-dd");
            record.Status = (int)status;
            record.SettleTime = DateTime.Now;
            record.SettleUserID = userInfo["UID"].ToString();
            record.SettleUserName = userInfo["TrueName"].ToString();
            record.BAK1 = "";
            record.BAK2 = "";
            record.AddTime = DateTime.Now;
            record.UpdateTime = DateTime.Now;
            return DataManager.Instance.ExecuteNonQuery(cmd, record.GetInsertSql());
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside the quoted SQL literal it is
        /// concatenated into. A null input comes back as null, which concatenation turns into an
        /// empty literal.
        /// </summary>
        private static string EscapeSqlText(string value)
        {
            if (value == null)
                return null;
            return value.Replace("'", "''");
        }

        /// <summary>
        /// Convenience overloads that drop the message. The string version opens its own connection
        /// further down the chain, while the command version stays on the caller's command.
        /// </summary>
        public static bool checkJieSuan(string orderID)
        {
            string message = "";
            return checkJieSuan(orderID, out message);
        }

        public static bool checkJieSuan(IDbCommand cmd, string orderID)
        {
            string message = "";
            return checkJieSuan(cmd, orderID, out message);
        }

        public static bool checkJieSuan(string orderID, out string errorMessage)
        {
            errorMessage = "";
            // Any dish still at DishStatusID 0 fails the check before the order itself is loaded.
            if (Common.getTable("OrderZhuoTaiDish", "OrderID = '" + EscapeSqlText(orderID) + "' AND DishStatusID = 0").Rows.Count > 0)
            {
                errorMessage = "存在未送单菜品";
                return false; ;
            }
            // A null dictionary from getOrderInfo gives the not-found message instead of an
            // exception.
            Dictionary<string, object> orderInfo = getOrderInfo(orderID);
            if (!Object.Equals(null, orderInfo))
                return checkJieSuan(orderInfo, out errorMessage);
            else
            {
                errorMessage = "未找到订单信息";
                return false;
            }
        }

        /// <summary>
        /// Same steps as the string overload, but the dish lookup and the order lookup both run on
        /// the caller's command.
        /// </summary>
        public static bool checkJieSuan(IDbCommand cmd, string orderID, out string errorMessage)
        {
            errorMessage = "";
            if (Common.getDataEntityList(cmd, "OrderZhuoTaiDish", "OrderID = '" + EscapeSqlText(orderID) + "' AND DishStatusID = 0").Count > 0)
            {
                errorMessage = "存在未送单菜品";
                return false; ;
            }
            Dictionary<string, object> orderInfo = getOrderInfo(cmd, orderID);
            if (!Object.Equals(null, orderInfo))
                return checkJieSuan(cmd, orderInfo, out errorMessage);
            else
            {
                errorMessage = "未找到订单信息";
                return false;
            }
        }

        public static bool checkJieSuan(Dictionary<string, object> orderInfo, out string errorMessage)
        {
            errorMessage = "";

            // The global data lock serialises this connection with the other locked paths. Any
            // exception is logged and reported as a failed check.
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection cn = null;
                try
                {
                    cn = DataManager.Instance.GetConnection();
                    IDbCommand cmd = cn.CreateCommand();
                    return checkJieSuan(cmd, orderInfo, out errorMessage);
                }
                catch (Exception ex)
                {
                    Log.WriteLog("QianTai checkJieSuan() : \r\n" + ex.ToString());
                    return false;
                }
                finally
                {
                    DataManager.Instance.CloseConnection(cn);
                }
            }
        }

        /// <summary>
        /// Runs two checks against OrderShiJiMoney and returns true only if both pass. The first
        /// compares the valid ShiShouMoney total with the real amount, raised to the MinMoney sum
        /// when that is higher. The second compares the paid dish total, less OrderYouMianMoney and
        /// OrderMoLingMoney, with the real amount.
        /// </summary>
        public static bool checkJieSuan(IDbCommand cmd, Dictionary<string, object> orderInfo, out string errorMessage)
        {
            errorMessage = "";
            // MinMoney summed over every OrderZhuoTai row of the order; see getMinConsumeMoney.
            decimal minMoneySum = getMinConsumeMoney(cmd, orderInfo["UID"].ToString());
            // d1 is the sum of valid ShiShouMoney and d2 is OrderShiJiMoney. Because of the inner
            // join, an order with no valid OrderJieSuan rows yields no row at all.
            string sql = "select IFNULL(SUM(OrderJieSuan.ShiShouMoney),0) d1,OrderInfo.OrderShiJiMoney d2,OrderInfo.OrderYouMianMoney,OrderInfo.OrderMoLingMoney from OrderJieSuan " +
                " inner join OrderInfo on OrderInfo.UID = OrderJieSuan.OrderID " +
                " where OrderInfo.UID = '" + EscapeSqlText(orderInfo["UID"].ToString()) + "' " +
                " AND OrderJieSuan.IsValid = 1 " +
                " group by OrderInfo.UID,OrderInfo.OrderShiJiMoney,OrderInfo.OrderYouMianMoney,OrderInfo.OrderMoLingMoney";
            DataTable dt1 = DataManager.Instance.executeQuery(cmd, sql, null);
            // With no valid rows, the order passes only if its real amount is zero within 0.0001.
            if (dt1.Rows.Count <= 0)
            {
                if (Math.Abs(decimal.Parse(orderInfo["OrderShiJiMoney"].ToString())) > 0.0001M)
                {
                    errorMessage = "订单实收金额与结算记录金额不匹配，请仔细核对，或重新进入结算界面查看！";
                    return false;
                }
            }
            else//结算记录
            {
                //最低消费为0
                if (minMoneySum <= 0.001M)
                {
                    // Without a minimum, the formatted ShiShouMoney sum must equal the formatted
                    // real amount exactly.
                    if (Common.parseFormattedFloatNum(decimal.Parse(dt1.Rows[0]["d1"].ToString())) != Common.parseFormattedFloatNum(decimal.Parse(dt1.Rows[0]["d2"].ToString())))
                    {
                        errorMessage = "订单实收金额与结算记录金额不匹配，请仔细核对，或重新进入结算界面查看！";
                        return false;
                    }
                }
                else
                {
                    // v1 rebuilds the bill by adding OrderYouMianMoney and OrderMoLingMoney back
                    // onto the real amount.
                    decimal v1 = Common.parseFormattedFloatNum(decimal.Parse(dt1.Rows[0]["d2"].ToString()) + decimal.Parse(dt1.Rows[0]["OrderYouMianMoney"].ToString())
                        + decimal.Parse(dt1.Rows[0]["OrderMoLingMoney"].ToString()));
                    decimal v2 = Common.parseFormattedFloatNum(decimal.Parse(dt1.Rows[0]["d1"].ToString()));
                    //如果 最低消费大于 菜品账单金额
                    //所以 需要和最低消费进行对比
                    if (v1 < minMoneySum)
                        v1 = minMoneySum;
                    // Expected total is v1 less the same two amounts. Example: real amount 80,
                    // OrderYouMianMoney 10 and OrderMoLingMoney 0.5 give v1 = 90.5. A minimum of
                    // 120 raises v1 to 120, so the valid ShiShouMoney must total 109.5.
                    if (v2 != Common.parseFormattedFloatNum(v1 - decimal.Parse(dt1.Rows[0]["OrderYouMianMoney"].ToString()) - decimal.Parse(dt1.Rows[0]["OrderMoLingMoney"].ToString())))
                    {
                        errorMessage = "订单实收金额与结算记录金额不匹配，请仔细核对，或重新进入结算界面查看！";
                        return false;
                    }
                }


            }
            // d1 is DishPaidMoney of dishes at DishStatusID 1, less OrderYouMianMoney and
            // OrderMoLingMoney; d2 is the real amount. An order with no such dishes returns no row
            // because of the inner join.
            sql = "SELECT (IFNULL(sum(OrderZhuoTaiDish.DishPaidMoney),0) - OrderInfo.OrderYouMianMoney - OrderInfo.OrderMoLingMoney) d1,OrderInfo.OrderShiJiMoney d2 FROM OrderZhuoTaiDish " +
                " inner join OrderInfo on OrderInfo.UID = OrderZhuoTaiDish.OrderID " +
                " where OrderInfo.UID = '" + EscapeSqlText(orderInfo["UID"].ToString()) + "' AND OrderZhuoTaiDish.DishStatusID = 1" +
                " group by OrderInfo.UID,OrderInfo.OrderShiJiMoney,OrderInfo.OrderYouMianMoney,OrderInfo.OrderMoLingMoney";
            DataTable dt2 = DataManager.Instance.executeQuery(cmd, sql, null);
            if (dt2.Rows.Count <= 0)
            {
                // With no dishes at status 1, the real amount must be zero after formatting.
                if (Common.parseFormattedFloatNum(Math.Abs(decimal.Parse(orderInfo["OrderShiJiMoney"].ToString()))) > 0.0001M)
                {
                    errorMessage = "订单实收金额与菜品金额不匹配，请仔细核对，或重新进入结算界面查看！";
                    return false;
                }
            }
            else
            {
                // The formatted values must match exactly; any difference fails with the
                // dish-mismatch message.
                if (Common.parseFormattedFloatNum(decimal.Parse(dt2.Rows[0]["d1"].ToString())) != Common.parseFormattedFloatNum(decimal.Parse(dt2.Rows[0]["d2"].ToString())))
                {
                    errorMessage = "订单实收金额与菜品金额不匹配，请仔细核对，或重新进入结算界面查看！";
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Adds up MinMoney over the order's OrderZhuoTai rows. Rows with MinMoney under 0.001 are
        /// skipped, and MinXiaoFeiType 1 multiplies the minimum by ZTPeopleNum. Example: 100 with
        /// type 0 plus 30 with type 1 and 4 people gives 100 + 120 = 220. An order with no rows
        /// gives 0.
        /// </summary>
        private static decimal getMinConsumeMoney(IDbCommand cmd, string orderID)
        {
            string minSql = "SELECT OrderZhuoTai.UID,BaseZhuoTai.MinMoney,BaseZhuoTai.MinXiaoFeiType,OrderZhuoTai.ZTPeopleNum FROM OrderZhuoTai " +
                " INNER JOIN BaseZhuoTai ON OrderZhuoTai.ZhuoTaiID = BaseZhuoTai.UID " +
                " WHERE OrderZhuoTai.OrderID = '" + EscapeSqlText(orderID) + "'";
            DataTable minTable = DataManager.Instance.executeQuery(cmd, minSql, null);
            decimal minMoneySum = 0;
            foreach (DataRow row in minTable.Rows)
            {
                decimal minMoney = Common.parseFormattedFloatNum(decimal.Parse(row["MinMoney"].ToString()));
                if (minMoney < 0.001M)
                {
                    continue;
                }
                int minXiaoFeiType = int.Parse(row["MinXiaoFeiType"].ToString());
                if (minXiaoFeiType == 1)
                {
                    minMoney = minMoney * int.Parse(row["ZTPeopleNum"].ToString());
                }
                minMoneySum += minMoney;
            }
            return minMoneySum;
        }

        /// <summary>
        /// 是否固定体积重量
        /// </summary>
        /// <param name="unitName"></param>
        /// <returns></returns>
        public static bool isWeightUnit(string unitName)
        {
            // Upper-casing lets "kg" and "g" match as well. unitName must not be null, since
            // ToUpper is called on it.
            unitName = unitName.ToUpper();
            return (unitName.Equals("千克") || unitName.Equals("公斤") || unitName.Equals("KG") || unitName.Equals("克") || unitName.Equals("G") || unitName.Equals("斤"));
        }

        /// <summary>
        /// 获取计价单位
        /// </summary>
        /// <param name="value"></param>
        /// <param name="unitName"></param>
        /// <returns></returns>
        public static decimal getMoneyBaseUnit(decimal value, string unitName)
        {
            // Formats the quantity first; units that isWeightUnit rejects come back unchanged.
            value = Common.parseFormattedFloatNum(value);
            if (!isWeightUnit(unitName))
                return value;

            // residue is the fractional part and integerNum the whole part. Math.Floor keeps
            // residue in [0,1) for negative values too. A residue below 0.0001 returns the whole
            // part.
            decimal residue = value - Math.Floor(value);
            decimal integerNum = Math.Floor(value);
            if (residue < 0.0001M)
                return integerNum;

            // WeightMoneyPresion picks the rounding mode; any value other than 1 to 4, including
            // the default 0, keeps the formatted value. Mode 4 maps 2.8 to 3, 2.3 to 2.5 and 2.2
            // to 2.
            string tuisheConfig = Common.getSystemConfig("WeightMoneyPresion", "0");
            if (tuisheConfig.Equals("1"))
            {
                // Mode 1 rounds up to the next half: 2.3 becomes 2.5 and 2.7 becomes 3. An exact
                // .5 matches neither branch and is kept.
                if (residue > 0.5M)
                    value = integerNum + 1;
                else if (residue < 0.5M)
                    value = integerNum + 0.5M;
            }
            else if (tuisheConfig.Equals("2"))
            {
                // Mode 2 rounds down to the half: 2.7 becomes 2.5 and 2.3 becomes 2. An exact .5
                // is kept.
                if (residue > 0.5M)
                    value = integerNum + 0.5M;
                else if (residue < 0.5M)
                    value = integerNum;
            }
            else if (tuisheConfig.Equals("3"))
            {
                // Mode 3 rounds to a whole number, with halves going away from zero, so 2.5
                // becomes 3.
                value = Math.Round(value, MidpointRounding.AwayFromZero);
            }
            else if (tuisheConfig == "4")
            {
                //0,0.25-0.49,0.5，0.75-0.99
                if (residue >= 0.75M)
                    value = integerNum + 1;
                else if (residue >= 0.25M)
                    value = integerNum + 0.5M;
                else
                    value = integerNum;
            }
            return value;
        }

        /// <summary>
        /// 是否是需要设置精度的计量单位
        /// </summary>
        /// <param name="unitName"></param>
        /// <returns></returns>
        public static bool isSetWeightPrecision(string unitName)
        {
            // Unlike isWeightUnit, this comparison is case-sensitive and leaves out the gram
            // names. Only these four exact strings, such as "KG" but not "kg", get the precision
            // setting.
            if (Object.Equals(unitName, "千克") ||
                Object.Equals(unitName, "公斤") ||
                Object.Equals(unitName, "斤") ||
                Object.Equals(unitName, "KG"))
                return true;
            return false;
        }

        public static string getUnitFormatter(decimal value, string unitName)
        {
            // Precision units print with three decimals when IsShowPrecisionForWeightUnit is "1",
            // its default. Every other case goes through Common.decimalFormatter, and a null unit
            // skips the unit check entirely.
            if (unitName != null && isSetWeightPrecision(unitName))
            {
                if (Object.Equals(Common.getSystemConfig("IsShowPrecisionForWeightUnit", "1"), "1"))
                    return value.ToString("F3");
                else
                    return Common.decimalFormatter(value);
            }
            return Common.decimalFormatter(value);
        }

        public static string getSpecialUnitFormatter(decimal value)
        {
            // Formats to three places and then parses the text back, so decimalFormatter's output
            // must be readable by decimal.Parse in the current culture.
            string str1 = Common.decimalFormatter(value, 3);
            return decimal.Parse(str1).ToString();
        }

        public static Dictionary<string, object> getGuanLianCWKM(string cwkmID)
        {
            // Reads GuanLianCWKM for the given CWKMID. Returns null when there is no row or the
            // value is empty; otherwise it returns getCaiWuKeMu for the trimmed value.
            string sql = "SELECT GuanLianCWKM FROM BaseCaiWuKeMuDiYongQuan WHERE CWKMID = '" + EscapeSqlText(cwkmID) + "'";
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql,null);
            if (dt.Rows.Count > 0 && !string.IsNullOrEmpty(dt.Rows[0]["GuanLianCWKM"].ToString()))
                return getCaiWuKeMu(dt.Rows[0]["GuanLianCWKM"].ToString().Trim());
            return null;
        }

        /// <summary>
        /// 获取当前坐台订单支付类型最大次序
        /// </summary>
        /// <param name="orderID"></param>
        /// <returns></returns>
        public static int getMaxJieSuanOrder(string orderID)
        {
            // The aggregate always yields exactly one row, and IFNULL turns an order with no
            // OrderJieSuan rows into 0. Rows are counted whatever their IsValid value.
            string sql = "SELECT IFNULL(MAX(JieSuanOrder),0) maxorder FROM OrderJieSuan WHERE OrderID='" + EscapeSqlText(orderID) + "'";
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql,null);
            return int.Parse(dt.Rows[0]["maxorder"].ToString());
        }


        /// <summary>
        /// 计算抹零的结算实际金额
        /// </summary>
        /// <param name="orderid"></param>
        /// <returns></returns>
        public static bool calMoLingJieSuanMoney(string orderid, bool isCash, bool isAppyToWebOrder = false)
        {
            // Runs the command overload under the global lock on its own connection. There is no
            // catch, so exceptions reach the caller after the connection is closed.
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection cn = DataManager.Instance.GetConnection();
                IDbCommand cmd = cn.CreateCommand();
                try
                {
                    return calMoLingJieSuanMoney(cmd, orderid, isCash, isAppyToWebOrder);
                }
                finally
                {
                    DataManager.Instance.CloseConnection(cn);
                }
            }
        }

        public static bool calMoLingJieSuanMoney(IDbCommand cmd, string orderID, bool isCash, bool isAppyToWebOrder = false)
        {
            // With IsApplyMoLingWhenCash set to 1, only cash settlements are rounded; other calls
            // leave the order untouched and report success.
            if (Object.Equals(Common.getSystemConfig("IsApplyMoLingWhenCash", "0"), "1") && !isCash)
                return true;

            // JieSuanMoneyMode and JieSuanMoneyPrecision are handed to handleNum. A precision of 2
            // ends the method before the order is read.
            int model = int.Parse(Common.getSystemConfig("JieSuanMoneyMode", "1"));
            int jeidian = int.Parse(Common.getSystemConfig("JieSuanMoneyPrecision", "2"));
            if (jeidian == 2)
                return true;
            Dictionary<string, object> _orderInfo = getOrderInfo(cmd, orderID);
            // Orders flagged IsFromWeb are skipped unless isAppyToWebOrder is set. A missing order
            // also ends with true.
            if (!Object.Equals(null, _orderInfo) && (isAppyToWebOrder || !Common.convertToBool(_orderInfo["IsFromWeb"])))
            {
                // Adding the stored OrderMoLingMoney back recovers the amount before any earlier
                // rounding, so repeated calls recompute it instead of stacking on it.
                decimal orderMoney = Common.parseFormattedFloatNum(decimal.Parse(_orderInfo["OrderShiJiMoney"].ToString()) + decimal.Parse(_orderInfo["OrderMoLingMoney"].ToString()));

                //如果 最低消费大于 订单账单金额 不抹零
                string sql = "SELECT  OrderZhuoTai.UID,BaseZhuoTai.MinMoney FROM OrderZhuoTai "
                    + " INNER JOIN BaseZhuoTai ON OrderZhuoTai.ZhuoTaiID = BaseZhuoTai.UID WHERE OrderZhuoTai.OrderID = '" + EscapeSqlText(orderID) + "' AND BaseZhuoTai.MinMoney > 0 ORDER BY MinMoney";
                // Rows are ordered by MinMoney ascending, so the first row holds the smallest
                // positive minimum. If that exceeds the bill, the order is left unrounded.
                DataTable dt = DataManager.Instance.executeQuery(cmd, sql, null);
                if (dt.Rows.Count > 0)
                {
                    decimal minMoney = Common.parseFormattedFloatNum(decimal.Parse(dt.Rows[0]["MinMoney"].ToString()));
                    if (minMoney > orderMoney)
                        return true;
                }

                //判断是否进行了结算 如果结算金额合等于应收金额的话则不进行抹零
                sql = "SELECT IFNULL(SUM(ShiShouMoney),0) as sumJS FROM OrderJieSuan WHERE IsValid = 1 AND OrderID = '" + EscapeSqlText(orderID) + "'";
                // Sum of valid ShiShouMoney. If it already equals the unrounded bill exactly, the
                // amount is left as it is.
                decimal sj = Common.parseFormattedFloatNum(Convert.ToDecimal(DataManager.Instance.executeScalar(sql).ToString()));
                if (sj == orderMoney)
                    return true;

                // handleNum yields the rounded amount; when it equals the bill, there is nothing
                // to write.
                decimal num = handleNum(orderMoney, jeidian, model);

                if (orderMoney == num)
                    return true;
                // The difference goes to OrderMoLingMoney and the rounded value to
                // OrderShiJiMoney. Example: if handleNum turns 123.45 into 123, the update writes
                // 0.45 and 123.
                decimal moLing = orderMoney - num;

                string updateSql = "UPDATE OrderInfo SET OrderMoLingMoney = " + moLing.ToString()
                    + ",OrderShiJiMoney=" + num.ToString()
                    + ",UpdateUser='" + Common.getCurrentUserID()
                    + "',UpdateTime='" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")
                    + "' WHERE UID = '" + EscapeSqlText(orderID) + "'";
                return DataManager.Instance.ExecuteNonQuery(cmd, updateSql);
            }
            return true;
        }

        public static void transferTimeOutGuQingDish()
        {
            // The cutoff is one day before now, as yyyy-MM-ddTHH:mm:ss text compared with
            // GQEndTime. Both statements use the same string, so they select the same rows.
            string time = DateTime.Now.AddDays(-1).ToString("yyyy-MM-ddTHH:mm:ss");

            // Rows are copied into HisOrderGuQing before they are deleted, in one batch. INSERT
            // with SELECT * and no column list needs both tables to have matching columns.
            string[] sqls = new string[] { 
                "INSERT INTO HisOrderGuQing SELECT * FROM OrderGuQing WHERE GQEndTime < '" + time + "'",
                "DELETE FROM OrderGuQing WHERE GQEndTime < '" + time + "'",
            };
            DataManager.Instance.executeBatch(sqls);
        }

        /// <summary>
        /// Locked wrapper that owns its connection. An exception is logged, and its message is
        /// returned through errorMsg with a false result.
        /// </summary>
        public static bool Refund(string orderID, out string errorMsg)
        {
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection cn = null;
                try
                {
                    cn = DataManager.Instance.GetConnection();
                    IDbCommand cmd = cn.CreateCommand();
                    return Refund(cmd, orderID, out errorMsg);
                }
                catch (Exception ex)
                {
                    Log.WriteLog("QianTai FanJieSuan() : \r\n" + ex.ToString());
                    errorMsg = ex.Message;
                    return false;
                }
                finally
                {
                    DataManager.Instance.CloseConnection(cn);
                }
            }
        }

        public static bool Refund(System.Data.IDbCommand cmd, string orderID, out string errorMsg)
        {
            errorMsg = "";
            // Loads the order's rows with IsValid 1 and Memo2 other than '0'. TypeName falls back
            // to CWKMName when the subject has no type.
            DataTable table = DataManager.Instance.executeQuery(cmd, "SELECT OrderJieSuan.*,BaseCaiWuKeMu.CWKMName,IFNULL(BaseCaiWuKeMuType.Name,BaseCaiWuKeMu.CWKMName) AS TypeName FROM OrderJieSuan "
            + " INNER JOIN BaseCaiWuKeMu ON BaseCaiWuKeMu.UID = OrderJieSuan.CWKMID "
            + " LEFT JOIN  BaseCaiWuKeMuType ON BaseCaiWuKeMuType.UID = BaseCaiWuKeMu.CWKMTypeID "
            + " WHERE OrderJieSuan.OrderID = '" + EscapeSqlText(orderID) + "' AND OrderJieSuan.IsValid = 1 AND OrderJieSuan.Memo2 <> '0'", null);
            List<Dictionary<string, object>> dataList = Common.ToDictionaryList(table);
            List<string> sqlList = new List<string>();
            // Each row is refunded through its payment manner and appends its SQL to sqlList. The
            // first failure returns false, with that row's errorMsg, before any statement runs.
            foreach (Dictionary<string, object> jieSuan in dataList)
            {
                if (!RemoveJieSuan(jieSuan, Common.getCurrentUserID(), sqlList, out errorMsg))
                    return false;
            }
            // The collected updates run as one batch on the caller's command. With no matching
            // rows the list is empty and the result is false.
            if (sqlList.Count > 0)
                return DataManager.Instance.executeBatch(cmd, sqlList.ToArray());
            return false;
        }

        /// <summary>
        /// 口碑点餐 反结算
        /// </summary>
        /// <param name="orderID"></param>
        /// <returns></returns>
        public static bool RefundForKouBeiFastFood(string orderID, out string errorMsg)
        {
            // Reads HisOrderJieSuan and runs its batch without a caller command. Only rows whose
            // type name equals E_PAY_TYPE.口碑实收 are refunded; other rows are skipped and add no
            // SQL.
            errorMsg = "";
            DataTable table = DataManager.Instance.executeQueryReturnTable("SELECT HisOrderJieSuan.*,BaseCaiWuKeMu.CWKMName,IFNULL(BaseCaiWuKeMuType.Name,BaseCaiWuKeMu.CWKMName) AS TypeName FROM HisOrderJieSuan "
            + " INNER JOIN BaseCaiWuKeMu ON BaseCaiWuKeMu.UID = HisOrderJieSuan.CWKMID "
            + " LEFT JOIN  BaseCaiWuKeMuType ON BaseCaiWuKeMuType.UID = BaseCaiWuKeMu.CWKMTypeID "
            + " WHERE HisOrderJieSuan.OrderID = '" + EscapeSqlText(orderID) + "' AND HisOrderJieSuan.IsValid = 1 AND HisOrderJieSuan.Memo2 <> '0'", null);
            List<Dictionary<string, object>> dataList = Common.ToDictionaryList(table);
            List<string> sqlList = new List<string>();
            foreach (Dictionary<string, object> jieSuan in dataList)
            {
                string cwkmName = jieSuan["CWKMName"].ToString();
                string cwkmTypeName = jieSuan["TypeName"].ToString();
                // An empty type name falls back to CWKMName, as RemoveJieSuan also does.
                if (string.IsNullOrEmpty(cwkmTypeName))
                    cwkmTypeName = cwkmName;
                if (Object.Equals(cwkmTypeName, E_PAY_TYPE.口碑实收.ToString()))
                {
                    IPAYMANNER manner = PayManner.GetPayManner(E_PAY_TYPE.口碑实收);
                    if (!manner.Refund(out errorMsg, jieSuan["OrderID"].ToString()))
                        return false;
                    // Marks the row itself, and the row whose UID is stored in Memo1, as IsValid =
                    // 0.
                    sqlList.Add("UPDATE HisOrderJieSuan SET IsValid = 0 WHERE UID = '" + jieSuan["UID"]?.ToString() + "'");
                    if (!string.IsNullOrEmpty(jieSuan["Memo1"].ToString()))
                        sqlList.Add("UPDATE HisOrderJieSuan SET IsValid = 0 WHERE UID = '" + jieSuan["Memo1"]?.ToString() + "'");
                }
            }
            // With no matching rows, the method reports false.
            if (sqlList.Count > 0)
                return DataManager.Instance.executeBatch(sqlList.ToArray());
            return false;
        }

        /// <summary>
        /// 移除结算
        /// </summary>
        private static bool RemoveJieSuan(Dictionary<string, object> jieSuan, string userID, List<string> sqls, out string errorMsg)
        {
            // Refunds one row through the IPAYMANNER chosen by its type name, then appends SQL to
            // sqls that invalidates it and any linked row; nothing runs here. A refund returning
            // false stops with its errorMsg before this row adds any SQL.
            errorMsg = "";
            string cwkmName = jieSuan["CWKMName"].ToString();
            string cwkmTypeName = jieSuan["TypeName"].ToString();
            if (string.IsNullOrEmpty(cwkmTypeName))
                cwkmTypeName = cwkmName;

            // These three type names must also parse as E_MOBILE_PAY_TYPE names. The parsed value
            // is passed as an int, together with StoreID and the Memo3 text.
            if (Object.Equals(cwkmTypeName, "支付宝") || Object.Equals(cwkmTypeName, "微支付")
                || Object.Equals(cwkmTypeName, "银联支付"))
            {
                E_MOBILE_PAY_TYPE mobilePayType;
                if (!Enum.TryParse<E_MOBILE_PAY_TYPE>(cwkmTypeName, out mobilePayType))
                {
                    errorMsg = "手机支付类型异常";
                    return false;
                }
                IPAYMANNER manner = PayManner.GetPayManner(E_PAY_TYPE.手机支付);
                if (!manner.Refund(out errorMsg, Convert.ToInt32(jieSuan["StoreID"]), (int)mobilePayType, jieSuan["Memo3"].ToString()))
                    return false;
                // For these types, the UID of the linked row is in Memo1.
                if (!string.IsNullOrEmpty(jieSuan["Memo1"].ToString()))
                    sqls.Add("UPDATE OrderJieSuan SET IsValid = 0,UpdateTime = '" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "',UpdateUser='" + userID + "' WHERE UID = '" + jieSuan["Memo1"]?.ToString() + "'");
            }
            else if (Object.Equals(cwkmTypeName, E_PAY_TYPE.会员卡.ToString()))
            {
                IPAYMANNER manner = PayManner.GetPayManner(E_PAY_TYPE.会员卡);
                // The refund takes Memo1, ShiShouMoney and OrderID. JieSuanDesc is passed as well,
                // but becomes "" when it upper-cases to FROMWEIXIN or FROMAPP.
                if (!manner.Refund(out errorMsg, jieSuan["Memo1"].ToString(), Convert.ToDecimal(jieSuan["ShiShouMoney"]), jieSuan["OrderID"].ToString(),
                    Object.Equals(jieSuan["JieSuanDesc"].ToString().ToUpper(), "FROMWEIXIN") || Object.Equals(jieSuan["JieSuanDesc"].ToString().ToUpper(), "FROMAPP") ? "" : jieSuan["JieSuanDesc"].ToString()))
                    return false;
                // For this type, the linked row is found through Related rather than Memo1.
                if (!string.IsNullOrEmpty(jieSuan["Related"].ToString()))
                    sqls.Add("UPDATE OrderJieSuan SET IsValid = 0,UpdateTime = '" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "',UpdateUser='" + userID + "' WHERE UID = '" + jieSuan["Related"]?.ToString() + "'");
            }
            else if (Object.Equals(cwkmTypeName, E_PAY_TYPE.优惠券.ToString()))
            {
                // Memo3 holds Base64 JSON. The refund runs only when the decoded object has both
                // quanHao and usecount, with usecount converted to UInt32; otherwise the row is
                // only invalidated.
                if (!string.IsNullOrEmpty(jieSuan["Memo3"].ToString()))
                {
                    string json = Common.decodeBase64(jieSuan["Memo3"].ToString().Trim());
                    Dictionary<string, object> row = Common.ToDictionary(json);
                    if (!Object.Equals(null, row) && row.ContainsKey("quanHao") && row.ContainsKey("usecount"))
                    {
                        IPAYMANNER manner = PayManner.GetPayManner(E_PAY_TYPE.优惠券);
                        if (!manner.Refund(out errorMsg, row["quanHao"].ToString(), Convert.ToUInt32(row["usecount"])))
                            return false;
                    }
                }
            }
            else if (Object.Equals(cwkmTypeName, E_PAY_TYPE.签单.ToString()))
            {
                // Refunds using the JieSuanDesc text alone.
                IPAYMANNER manner = PayManner.GetPayManner(E_PAY_TYPE.签单);
                if (!manner.Refund(out errorMsg, jieSuan["JieSuanDesc"].ToString()))
                    return false;
            }
            else if (Object.Equals(cwkmTypeName, E_PAY_TYPE.推广券.ToString()))
            {
                // Refunds using StoreID as an int plus JieSuanDesc.
                IPAYMANNER manner = PayManner.GetPayManner(E_PAY_TYPE.推广券);
                if (!manner.Refund(out errorMsg, Convert.ToInt32(jieSuan["StoreID"]), jieSuan["JieSuanDesc"].ToString()))
                    return false;
            }
            else if (Object.Equals(cwkmTypeName, "积分抵现"))
            {
                // Refunds through E_PAY_TYPE.积分 using the Memo1 text.
                IPAYMANNER manner = PayManner.GetPayManner(E_PAY_TYPE.积分);
                if (!manner.Refund(out errorMsg, jieSuan["Memo1"].ToString()))
                    return false;
            }
            else if (Object.Equals(cwkmTypeName, E_PAY_TYPE.口碑实收.ToString()))
            {
                // Refunds by OrderID. The Memo1 link is invalidated without setting UpdateTime or
                // UpdateUser.
                IPAYMANNER manner = PayManner.GetPayManner(E_PAY_TYPE.口碑实收);
                if (!manner.Refund(out errorMsg, jieSuan["OrderID"].ToString()))
                    return false;
                if (!string.IsNullOrEmpty(jieSuan["Memo1"].ToString()))
                    sqls.Add("UPDATE OrderJieSuan SET IsValid = 0 WHERE UID = '" + jieSuan["Memo1"]?.ToString() + "'");
            }
            // Every row, including types that match no branch above, ends by invalidating itself
            // with the current time and userID.
            sqls.Add("UPDATE OrderJieSuan SET IsValid = 0,UpdateTime = '" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "',UpdateUser='" + userID + "' WHERE UID = '" + jieSuan["UID"]?.ToString() + "'");
            
            return true;
        }

        public static string RemoveSpecialJieSuan(string jieSuanID, string userID)
        {
            // Removes one settlement by its UID and returns the JSON of a HandleResult. ResultCode
            // is set to 0 only on success; each failure fills Message instead.
            HandleResult result = new HandleResult();
            DataTable table = DataManager.Instance.executeQueryReturnTable("SELECT OrderJieSuan.*,BaseCaiWuKeMu.CWKMName,IFNULL(BaseCaiWuKeMuType.Name,BaseCaiWuKeMu.CWKMName) AS TypeName FROM OrderJieSuan "
            + " INNER JOIN BaseCaiWuKeMu ON BaseCaiWuKeMu.UID = OrderJieSuan.CWKMID "
            + " LEFT JOIN  BaseCaiWuKeMuType ON BaseCaiWuKeMuType.UID = BaseCaiWuKeMu.CWKMTypeID "
            + " WHERE OrderJieSuan.UID = '" + EscapeSqlText(jieSuanID) + "' AND OrderJieSuan.IsValid = 1 AND OrderJieSuan.Memo2 <> '0'", null);
            List<Dictionary<string, object>> dataList = Common.ToDictionaryList(table);
            // A UID that is unknown, already invalid or has Memo2 '0' gives the not-found message.
            if (!(dataList.Count > 0))
            {
                result.Message = "该结算方式未找到，或者已经退款";
                return Common.ToJsonString(result);
            }
            List<string> sqlList = new List<string>();
            Dictionary<string, object> jieSuan = dataList[0];
            string errorMsg = "";
            if (!RemoveJieSuan(jieSuan, Common.getCurrentUserID(), sqlList, out errorMsg))
            {
                result.Message = errorMsg;
                return Common.ToJsonString(result);
            }
            // RemoveJieSuan always appends at least the invalidation of this row, so the batch
            // result decides between success and the database message.
            if (sqlList.Count > 0 && DataManager.Instance.executeBatch(sqlList.ToArray()))
            {
                result.ResultCode = 0;
                return Common.ToJsonString(result);
            }
            else
            {
                result.Message = "数据库操作不成功";
                return Common.ToJsonString(result);
            }
        }

        /// <summary>
        /// 直接退订单内的所有菜品
        /// </summary>
        /// <param name="orderID"></param>
        /// <param name="tuiCaiReason"></param>
        /// <returns></returns>
        public static bool TuiCaiAll(string orderID, string tuiCaiReason)
        {
            // Locked wrapper that owns its connection. Exceptions are logged and reported as
            // false.
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection cn = null;
                try
                {
                    cn = DataManager.Instance.GetConnection();
                    IDbCommand cmd = cn.CreateCommand();
                    return TuiCaiAll(cmd, orderID, tuiCaiReason);
                }
                catch (Exception ex)
                {
                    Log.WriteLog("QianTai TuiCaiAll() : \r\n" + ex.ToString());
                    return false;
                }
                finally
                {
                    DataManager.Instance.CloseConnection(cn);
                }
            }
        }

        /// <summary>
        /// Marks every dish of the order as fully returned and logs each return. An order with no
        /// dishes counts as success.
        /// </summary>
        public static bool TuiCaiAll(IDbCommand cmd, string orderID, string tuiCaiReason)
        {
            List<Dictionary<string, object>> dishList = getOrderZhuoTaiDishListBaseOrderID(orderID);

            if (!(dishList.Count > 0))
                return true;
            string time = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            List<string> sqlList = new List<string>();

            foreach (Dictionary<string, object> dish in dishList)
            {
                // Only dishes with DishNum above 0.0001 are changed. DishNum moves into
                // DishTuiCaiNum and all money fields are zeroed; for example, 2 ordered with 1
                // already returned leaves DishNum 0 and DishTuiCaiNum 3.
                if (Convert.ToDecimal(dish["DishNum"]) > 0.0001M)
                {
                    dish["DishTuiCaiNum"] = Convert.ToDecimal(dish["DishTuiCaiNum"]) + Convert.ToDecimal(dish["DishNum"]);
                    string sql1 = "UPDATE OrderZhuoTaiDish SET DishNum = 0,DishTuiCaiNum = " + dish["DishTuiCaiNum"]?.ToString()
                        + ",DishZuoFaMoney=0,DishTotalMoney=0,DishZheKouMoney=0,DishPaidMoney=0,FenTanDishPaidMoney=0,UpdateTime = '" + time + "',UpdateUser = '" + Common.getCurrentUserID()
                        + "' WHERE UID = '" + dish["UID"]?.ToString() + "'";
                    sqlList.Add(sql1);

                    // Logs each return in OrderTuiCaiDish with a new GUID, the reason, DishPrice
                    // and the absolute returned quantity. TZSNum is 0 and PackageDishDetailID is
                    // empty.
                    string sql2 = "INSERT  INTO OrderTuiCaiDish(UID, OrderID, StoreID, OrderZhuoTaiID, OrderZhuoTaiDishID, IsPackage, PackageDishDetailID,"
                    + "TuiCaiDesc, DishPrice, DishNum, TZSNum, AddTime, AddUser) VALUES  ('" + JavaScriptInterop.Instance.getGuid() + "'," + "'" + dish["OrderID"]?.ToString()
                    + "'," + dish["StoreID"]?.ToString() + "," + "'" + dish["OrderZhuoTaiID"]?.ToString() + "'," + "'" + dish["UID"]?.ToString() + "'," + "" + (Common.convertToBool(dish["IsPackage"]) ? 1 : 0).ToString() + "," + "'','" + EscapeSqlText(tuiCaiReason) + "'," + "" + dish["DishPrice"]?.ToString() + "," + ""
                    + Math.Abs(Convert.ToDecimal(dish["DishNum"])).ToString() + ",0,'" + "" + time + "'" + ",'" + Common.getCurrentUserID() + "'" + ")";
                    sqlList.Add(sql2);
                }
            }
            // All updates and inserts run as one batch; isSuccess stays true when no dish had a
            // quantity.
            bool isSuccess = true;
            if (sqlList.Count > 0)
            {
                isSuccess = DataManager.Instance.executeBatch(sqlList.ToArray());
            }
            return isSuccess;
        }

        /// <summary>
        /// Joins the order's ZhuoTaiName values with commas and builds the remark from "(退)", the
        /// names, "退菜 " and the reason. It creates the notice with generateTongZhiDan and then
        /// prints it.
        /// </summary>
        public static void PrintTuiCaiTongZhi(string orderID, string tuiCaiReason)
        {
            List<Dictionary<string, object>> zhuoTaiList = getOrderZhuoTaiList(orderID);
            string zhuoTaiName = "";
            foreach (Dictionary<string, object> zhuoTai in zhuoTaiList)
            {
                if (!string.IsNullOrEmpty(zhuoTaiName))
                    zhuoTaiName += ",";
                zhuoTaiName += zhuoTai["ZhuoTaiName"]?.ToString();
            }
            PrintMethod method = new PrintMethod();
            string beizhu = "(退)" + zhuoTaiName + "退菜 " + tuiCaiReason;
            method.generateTongZhiDan("退菜通知单", beizhu);
            method.printIt();
        }
    }
}

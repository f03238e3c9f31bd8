/*
 * Deducts stock counts in OrderGuQing for ordered dishes, generates order codes, reads finance
 * subject rows, adds automatic consumption dishes to an order-table record, and returns dishes
 * either one line at a time or for a whole OrderZhuoTai. SQL is built as text, with string values
 * passed through escapeSqlValue. Methods that take an IDbCommand run inside the caller's
 * transaction. setKaiTaiAutoConsume's outer overload and tuiDan open their own transaction while
 * holding DataManager's shared lock object. Order codes are a 14-digit timestamp plus a four-digit
 * sequence, taken from the highest sequence found in OrderInfo and HisOrderInfo. Returns recompute
 * the order through calculateOrder, then sync it and print a notice.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Collections;
using Com.Dalvedex.Data;
using Newtonsoft.Json;
using System.Linq;

namespace AlsaTec
{
    public partial class QianTai
    {
        /// <summary>
        /// Deducts ordered quantities from stock rows whose time window covers now, first for plain
        /// order dishes and then for package member dishes, on the caller's command. log collects
        /// one readable entry per deduction whose batch reported success, and stays empty if
        /// nothing was deducted.
        /// </summary>
        public static void updateGuQingDish(IDbCommand cmd, List<Dictionary<string, object>> orderDishList, List<Dictionary<string, object>> orderPackageDishList, out string log)
        {
            log = "";
            // The keys are used only for membership tests on DishID. An empty list means no dish
            // has a stock limit, so the method returns with an empty log.
            SortedList<string, DataRow> guQingList = getGuQingList(cmd);
            if (guQingList.Count <= 0)
                return;
            // One timestamp serves as UpdateTime and as the window bound for both statements of
            // every dish, so all rows of one call share the same moment.
            string nowtime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            foreach (Dictionary<string, object> dish in orderDishList)
            {
                try
                {
                    // Dishes without a stock entry are skipped without touching the database.
                    if (!guQingList.ContainsKey(dish["DishID"].ToString()))
                        continue;
                    // A DishNum that does not parse throws here. The catch below logs the error
                    // and moves on to the next dish, so one bad entry does not stop the others.
                    float num = float.Parse(dish["DishNum"].ToString());
                    string dishID = escapeSqlValue(dish["DishID"].ToString());
                    // The subtraction applies only when at least num is left. For example, stock
                    // 10 and num 4 leaves 6, while stock 3 and num 5 changes no row.
                    string sql1 = "Update OrderGuQing SET DishNumber = DishNumber - " + num.ToString() + ",UpdateTime='" + nowtime + "' WHERE DishID = '" + dishID + "' AND GQStartTime <= '" + nowtime + "' AND GQEndTime >= '" + nowtime + "' AND DishNumber >= " + num.ToString();
                    // Any row in the active window that has gone below zero is clamped back to 0.
                    // sql1 runs first in the batch, so this clamp sees its result.
                    string sql2 = "Update OrderGuQing SET DishNumber = 0, UpdateTime = '" + nowtime + "' WHERE DishID = '" + dishID + "' AND GQStartTime <= '" + nowtime + "' AND GQEndTime >= '" + nowtime + "' AND DishNumber < 0";
                    // Both statements go to executeBatch together on the caller's command.
                    if (DataManager.Instance.executeBatch(cmd, new string[] { sql1, sql2 }))
                        log += dish["DishName"]?.ToString() + "沽清扣除" + num.ToString() + dish["UnitName"]?.ToString();
                }
                catch (Exception ex)
                {
                    // Failures are only logged, and the loop continues with the next dish.
                    Log.WriteLog("QianTai updateGuQingDish(IDbCommand cmd,List<Dictionary<string, object>> orderDishList) "
                        + dish["DishName"].ToString() + "(" + dish["DishID"].ToString() + "):" + ex.ToString());
                }
            }
            // Package member dishes are optional, and a null list skips this pass.
            if (orderPackageDishList != null)
                foreach (Dictionary<string, object> dish in orderPackageDishList)
                {
                    try
                    {
                        if (!guQingList.ContainsKey(dish["DishID"].ToString()))
                            continue;
                        // The member quantity is scaled by the quantity of the package line it
                        // belongs to. For example, 2 per package with 3 packages ordered deducts
                        // 6.
                        decimal packageNum = getPackageNum(dish, orderDishList);
                        string dishID = escapeSqlValue(dish["DishID"].ToString());
                        // The same guarded subtraction and clamp as for plain dishes, using the
                        // scaled quantity.
                        string sql1 = "Update OrderGuQing SET DishNumber = DishNumber - " + packageNum.ToString() + ", UpdateTime = '" + nowtime + "' WHERE DishID = '" + dishID + "' AND GQStartTime <= '" + nowtime + "' AND GQEndTime >= '" + nowtime + "' AND DishNumber >= " + packageNum.ToString();
                        string sql2 = "Update OrderGuQing SET DishNumber = 0, UpdateTime = '" + nowtime + "' WHERE DishID = '" + dishID + "' AND GQStartTime <= '" + nowtime + "' AND GQEndTime >= '" + nowtime + "' AND DishNumber < 0";
                        if (DataManager.Instance.executeBatch(cmd, new string[] { sql1, sql2 }))
                            log += dish["DishName"]?.ToString() + "(套餐)沽清扣除" + packageNum.ToString() + dish["UnitName"]?.ToString();
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog("QianTai updateGuQingDish(IDbCommand cmd,List<Dictionary<string, object>> orderDishList) "
                            + dish["DishName"].ToString() + "(" + dish["DishID"].ToString() + "):" + ex.ToString());
                    }
                }
        }

        /// <summary>
        /// Finds the order dish whose UID equals the member row's OrderZhuoTaiDishID and returns
        /// member DishNum × that dish's DishNum. If none matches, the member's own DishNum is
        /// returned unscaled. The first match wins.
        /// </summary>
        private static decimal getPackageNum(Dictionary<string, object> orderPackageDish, List<Dictionary<string, object>> orderDishList)
        {
            string currentDishID = orderPackageDish["OrderZhuoTaiDishID"].ToString();
            decimal packageNum = decimal.Parse(orderPackageDish["DishNum"].ToString());
            foreach (Dictionary<string, object> orderDish in orderDishList)
            {
                if (orderDish["UID"].ToString().Equals(currentDishID))
                {
                    return packageNum * decimal.Parse(orderDish["DishNum"].ToString());
                }
            }
            return packageNum;
        }

        /// <summary>
        /// Doubles every single quote so the value can sit inside a quoted SQL literal: O'K becomes
        /// O''K. null is returned as null.
        /// </summary>
        private static string escapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Returns the BaseCaiWuKeMuType row with the given UID as a column→value dictionary, or
        /// null when no row matches. Only the first row is used.
        /// </summary>
        public static Dictionary<string, object> getCaiWuKeMuType( string uid)
        {
            string sql = "SELECT * FROM BaseCaiWuKeMuType WHERE UID = '{0}'";
            sql = string.Format(sql, escapeSqlValue(uid));
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
            List<Dictionary<string, object>> list = Common.ToDictionaryList(dt);
            if (list.Count > 0) return list[0];
            else return null;
        }
        /// <summary>
        /// Same lookup as getCaiWuKeMuType, against BaseCaiWuKeMu.
        /// </summary>
        public static Dictionary<string, object> getCaiWuKeMu(string uid)
        {
            string sql = "SELECT * FROM BaseCaiWuKeMu WHERE UID = '{0}'";
            sql = string.Format(sql, escapeSqlValue(uid));
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
            List<Dictionary<string, object>> list = Common.ToDictionaryList(dt);
            if (list.Count > 0) return list[0];
            else return null;
        }
        /// <summary>
        /// Builds the next local order code: yyyyMMddHHmmss followed by a four-digit sequence. The
        /// sequence is one more than the highest sequence already used in the current period.
        /// </summary>
        public static string genOrderCode()
        {
            // 是否按照随机数生成订单编号
            if (Common.getSystemConfig("IsGenerateRandomOrderCode", "0").Equals("1"))
            {
                // With IsGenerateRandomOrderCode set to "1", the sequence logic is bypassed
                // entirely.
                return getRandomOrderCode();
            }
            else
            {
                // Midnight of today. By default the period is every order added after it.
                String strNow = DateTime.Now.ToString("yyyy-MM-ddT00:00:00");
                // 是否按照用餐区间产生编号
                DateTime dt1,dt2;
                string cond = "AddTime > '" + strNow +"'";
                // When getDayIntervalBaseCanBie returns true, its two bounds replace the midnight
                // condition, both inclusive.
                if (getDayIntervalBaseCanBie(out dt1, out dt2))
                {
                    cond = " AddTime >= '" + dt1.ToString("yyyy-MM-ddTHH:mm:ss") + "' AND AddTime <= '" + dt2.ToString("yyyy-MM-ddTHH:mm:ss") + "' ";
                }
                // SUBSTR with 1-based position 15 and length 4 takes the four characters after the
                // 14-character timestamp. Only rows with IsFromWeb = 0 count.
                string sql = "SELECT MAX(SUBSTR(OrderCode,15,4)) C FROM OrderInfo WHERE " + cond + " AND IsFromWeb = 0";
                DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);
                // A null result table falls back to a random code instead of risking a duplicate
                // sequence.
                if (dt == null)
                    return getRandomOrderCode();
                int lastCode = 0;
                if (dt != null && dt.Rows.Count > 0 && !dt.Rows[0]["C"].Equals(DBNull.Value))
                {
                    string num = dt.Rows[0]["C"].ToString();
                    // int.Parse throws on a non-numeric sequence, and this method does not catch
                    // it.
                    if (!string.IsNullOrEmpty(num)) lastCode = int.Parse(num);

                }
                // The history table is checked too, so moving orders into HisOrderInfo does not
                // restart the sequence. The larger of the two maxima wins.
                string sql2 = "SELECT MAX(SUBSTR(OrderCode,15,4)) C FROM HisOrderInfo WHERE " + cond + " AND IsFromWeb = 0";
                DataTable dtHis = DataManager.Instance.executeQueryReturnTable(sql2, null);
                if (dtHis == null)
                    return getRandomOrderCode();
                if (dtHis != null && dtHis.Rows.Count > 0 && !dtHis.Rows[0]["C"].Equals(DBNull.Value))
                {
                    string num = dtHis.Rows[0]["C"].ToString();
                    if (!string.IsNullOrEmpty(num))
                    {
                        int his = int.Parse(num);
                        if (his > lastCode) lastCode = his;
                    }
                }
                // Worked case: highest found 41 becomes 42, and "0042" is appended. Padding stops
                // at four digits, so 9999 leads to a five-digit "10000".
                string orderCode = DateTime.Now.ToString("yyyyMMddHHmmss");
                if (lastCode > 0)
                {
                    lastCode++;
                    if (lastCode < 10) orderCode += "000" + lastCode;
                    else if (lastCode < 100) orderCode += "00" + lastCode;
                    else if (lastCode < 1000) orderCode += "0" + lastCode;
                    else orderCode += lastCode;
                }
                else
                {
                    // No earlier code in the period starts the sequence at 0001.
                    orderCode += "0001";
                }
                return orderCode;
            }
        }

        /// <summary>
        /// Order code for the "KB" prefix, built by genSpecialOrderCode.
        /// </summary>
        public static string genOrderCodeForKouBei()
        {
            return genSpecialOrderCode("KB");
        }

        /// <summary>
        /// Order code for the "FM" prefix, built by genSpecialOrderCode.
        /// </summary>
        public static string genOrderCodeForFeiMa()
        {
            return genSpecialOrderCode("FM");
        }

        /// <summary>
        /// Like genOrderCode, but the code starts with keyword and only IsFromWeb = 1 orders whose
        /// code starts with keyword are counted. The random option also keeps the keyword prefix.
        /// </summary>
        public static string genSpecialOrderCode(string keyword)
        {
            // 是否按照随机数生成订单编号
            if (Common.getSystemConfig("IsGenerateRandomOrderCode", "0").Equals("1"))
            {
                return keyword + getRandomOrderCode();
            }
            else
            {
                // Skips the keyword and the 14-character timestamp. For "KB", the sequence starts
                // at position 17.
                int pos = 15 + keyword.Length;
                String strNow = DateTime.Now.ToString("yyyy-MM-ddT00:00:00");
                // 是否按照用餐区间产生编号
                DateTime dt1, dt2;
                string cond = "AddTime > '" + strNow + "'";
                if (getDayIntervalBaseCanBie(out dt1, out dt2))
                {
                    cond = " AddTime >= '" + dt1.ToString("yyyy-MM-ddTHH:mm:ss") + "' AND AddTime <= '" + dt2.ToString("yyyy-MM-ddTHH:mm:ss") + "' ";
                }
                string sql = "SELECT MAX(SUBSTR(OrderCode," + pos.ToString() + ",4)) C FROM OrderInfo WHERE " + cond + " AND IsFromWeb = 1 AND OrderCode LIKE '" + keyword
                    + "%'";
                // Unlike genOrderCode, a null table here does not switch to a random code.
                // lastCode stays 0, and the sequence becomes 0001.
                DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);
                int lastCode = 0;
                if (dt != null && dt.Rows.Count > 0 && !dt.Rows[0]["C"].Equals(DBNull.Value))
                {
                    string num = dt.Rows[0]["C"].ToString();
                    if (!string.IsNullOrEmpty(num)) lastCode = int.Parse(num);
                }
                string sql2 = "SELECT MAX(SUBSTR(OrderCode," + pos.ToString() + ",4)) C FROM HisOrderInfo WHERE " + cond + " AND IsFromWeb = 1 AND OrderCode LIKE '" + keyword + "%'";

                // The history maximum is compared in the same way, so a larger value found there
                // is the one incremented.
                DataTable dtHis = DataManager.Instance.executeQueryReturnTable(sql2, null);
                if (dtHis != null && dtHis.Rows.Count > 0 && !dtHis.Rows[0]["C"].Equals(DBNull.Value))
                {
                    string num = dtHis.Rows[0]["C"].ToString();
                    if (!string.IsNullOrEmpty(num))
                    {
                        int his = int.Parse(num);
                        if (his > lastCode) lastCode = his;
                    }
                }
                // Result shape: keyword, then 14 timestamp digits, then the sequence, for example
                // KB + timestamp + 0001.
                string orderCode = keyword + DateTime.Now.ToString("yyyyMMddHHmmss");
                if (lastCode > 0)
                {
                    lastCode++;
                    if (lastCode < 10) orderCode += "000" + lastCode;
                    else if (lastCode < 100) orderCode += "00" + lastCode;
                    else if (lastCode < 1000) orderCode += "0" + lastCode;
                    else orderCode += lastCode;
                }
                else
                {
                    orderCode += "0001";
                }
                return orderCode;

            }
        }

        /// <summary>
        /// Returns 18 characters: yyyyMMdd, then a six-digit number in 100000–999998 (Next's upper
        /// bound is exclusive), then four digits of fractional seconds. The Random is seeded from a
        /// new Guid's hash, so calls made close together do not share a seed.
        /// </summary>
        public static string getRandomOrderCode()
        {
            int num = Math.Abs(Guid.NewGuid().GetHashCode());
            Random r = new Random(num);
            return DateTime.Now.ToString("yyyyMMdd") + r.Next(100000, 999999).ToString() + DateTime.Now.ToString("ffff");
        }
        /// <summary>
        /// Runs the command-based overload in its own transaction while holding the shared lock. It
        /// commits on true and rolls back on false or on an exception. The connection is closed in
        /// every case.
        /// </summary>
        public static bool setKaiTaiAutoConsume(Dictionary<string, object> orderZhuoTai, Dictionary<string, object> currentUser) {
            lock (DataManager.getLockedDataObject()) {
                IDbConnection conn = null;
                IDbTransaction tran = null;
                try
                {
                    conn = DataManager.Instance.GetConnection();
                    tran = JavaScriptInterop.Instance.beginTrans(conn);
                    IDbCommand cmd = conn.CreateCommand();
                    cmd.Transaction = tran;
                    bool rtn = setKaiTaiAutoConsume(cmd, orderZhuoTai, currentUser);
                    if (rtn)
                    {
                        DataManager.Instance.CommitTrans(tran);
                        return true;
                    }
                    else
                    {
                        DataManager.Instance.RollbackTrans(tran);
                        return false;
                    }
                }
                catch (Exception ex) {
                    Log.WriteLog("QianTai finishOrder():\r\n" + ex.ToString());
                    DataManager.Instance.RollbackTrans(tran);
                    return false;
                }
                finally {
                    DataManager.Instance.CloseConnection(conn);
                }
            }
        }
        /// <summary>
        /// Adds the dishes configured for the table's ZhuoTaiType as new OrderZhuoTaiDish rows on
        /// the caller's command. Returns true with nothing added when the base record or its type
        /// is missing, and false only when an exception is caught.
        /// </summary>
        public static bool setKaiTaiAutoConsume(IDbCommand cmd, Dictionary<string, object> orderZhuoTai, Dictionary<string, object> currentUser) {
            String strNow = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            Dictionary<string, object> baseZhuoTai = getBaseZhuoTai(orderZhuoTai["ZhuoTaiID"].ToString());
            if (baseZhuoTai == null) return true;
            if (baseZhuoTai["ZhuoTaiType"] == null || string.IsNullOrEmpty(baseZhuoTai["ZhuoTaiType"].ToString()))
                return true;
            try
            {
                // Selects enabled dishes linked through BaseXiaoFeiLeiXingDetail to this type and
                // the current user's store, along with each link's Type and Number.
                string strsql = "SELECT  BaseDish.*,BaseDishType.TypeName,BaseXiaoFeiLeiXingDetail.Type as xfType,BaseXiaoFeiLeiXingDetail.Number as xfNumber FROM  BaseXiaoFeiLeiXingDetail INNER JOIN BaseDish ON BaseXiaoFeiLeiXingDetail.DishID = BaseDish.UID INNER JOIN BaseDishType ON BaseDish.TypeID = BaseDishType.UID WHERE BaseDish.IsEnable = 1 AND BaseXiaoFeiLeiXingDetail.XFLXUID = '" + escapeSqlValue(baseZhuoTai["ZhuoTaiType"].ToString())
                    + "' AND BaseXiaoFeiLeiXingDetail.StoreID = " + currentUser["StoreID"]?.ToString();
                DataTable dt = DataManager.Instance.executeQuery(cmd, strsql,null);
                List<string> batchList = new List<string>();
                // Each result row becomes one dictionary in OrderZhuoTaiDish column layout.
                for (int i = 0; i < dt.Rows.Count; i++) {
                    DataRow dr = dt.Rows[i];
                    Dictionary<string, object> item = new Dictionary<string, object>();
                    item["UID"] = JavaScriptInterop.Instance.getGuid();
                    item["StoreID"] = currentUser["StoreID"];
                    item["OrderID"] = orderZhuoTai["OrderID"].ToString();
                    item["OrderZhuoTaiID"] = orderZhuoTai["UID"].ToString();
                    item["DishID"] = dr["UID"].ToString();
                    item["DishName"] = dr["DishName"].ToString();
                    item["DishTypeID"] = dr["TypeID"].ToString();
                    item["DishTypeName"] = dr["TypeName"].ToString();
                    item["UnitID"] = dr["UnitID"].ToString();
                    item["UnitName"] = dr["UnitName"].ToString();
                    // With type 2, the quantity is the order-table's ZTPeopleNum. Any other type
                    // uses the fixed Number from the configuration row.
                    if (int.Parse(dr["xfType"].ToString()) == 2)// 按桌台用餐人数
                        item["DishNum"] = decimal.Parse(orderZhuoTai["ZTPeopleNum"].ToString());
                    else
                        item["DishNum"] = decimal.Parse(dr["xfNumber"].ToString());
                    item["DishTuiCaiNum"] = 0;
                    item["DishZengSongNum"] = 0;
                    // Dishes flagged ChangeWeight are inserted with DishNumOK false.
                    if (Common.convertToBool(dr["ChangeWeight"]))
                        // 称重的菜不确认数量
                        item["DishNumOK"] = false;
                    else
                        item["DishNumOK"] = true;
                    item["DishTZS"] = 0;
                    item["DishPrice"] = decimal.Parse(dr["SalePrice"].ToString());
                    item["DishVIPPrice"] = decimal.Parse(dr["MemberPrice"].ToString());
                    item["DishWebPrice"] = decimal.Parse(dr["WebPrice"].ToString());
                    item["DishZuoFaMoney"] = 0;
                    // Total = sale price × quantity + method money (0 here). For example, price 12
                    // for 4 people gives 48.
                    item["DishTotalMoney"] = decimal.Parse(item["DishPrice"].ToString()) * decimal.Parse(item["DishNum"].ToString()) + decimal.Parse(item["DishZuoFaMoney"].ToString());
                    item["DishZheKouMoney"] = 0;
                    // With no discount, the paid amount equals the total.
                    item["DishPaidMoney"] = decimal.Parse(item["DishTotalMoney"].ToString());
                    item["DishCostMoney"] = decimal.Parse(dr["CostMoney"].ToString());
                    item["DishTiChengMoney"] = dr["TiChengPrice"].Equals(null)? 0 : dr["TiChengPrice"];
                    item["DishStatusDesc"] = "";
                    item["DishStatusID"] = 0;
                    item["WaiterID"] = currentUser["UID"];
                    item["WaiterName"] = currentUser["TrueName"];
                    item["IsPackage"] = dr["IsPackage"];
                    item["BatchID"] = 1;
                    item["DishDisplayOrder"] = 1;
                    item["ShangCaiShiJian"] = strNow;
                    item["IsHuaCai"] = false;
                    // Each inserted dish gets its own HuaCaiNum, drawn through the same command
                    // and transaction.
                    item["HuaCaiNum"] = JavaScriptInterop.Instance.generateHuaCaiNumWithCMD(cmd);
                    item["IsTemp"] = dr["IsTemp"];
                    item["ZuoFaIDs"] = "";
                    item["ZuoFaNames"] = "";
                    item["KouWeiIDS"] = "";
                    item["KouWeiNames"] = "";
                    item["Memo1"] = "";
                    // Memo2 records ChangeZuofa as "1" or "0".
                    item["Memo2"] = Common.convertToBool(dr["ChangeZuofa"]) ? "1" : "0";
                    item["Memo3"] = "";
                    item["Memo4"] = "";
                    item["AddUser"] = currentUser["UID"];
                    item["AddTime"] = strNow;
                    item["UpdateUser"] = currentUser["UID"];
                    item["UpdateTime"] = strNow;
                    // Rows are passed to insertTable as JSON strings.
                    batchList.Add(Common.ToJsonString(item));
                }
                // With no configured dishes, nothing is inserted and the method still returns
                // true.
                if (batchList.Count > 0)
                    DataManager.Instance.insertTable(cmd,"OrderZhuoTaiDish", batchList.ToArray());
                return true;
            }
            catch (Exception ex) {
                Log.WriteLog("QianTai setKaiTaiAutoConsume():\r\n" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 退菜单
        /// </summary>
        /// <param name="orderZTDishID">桌台餐单UID</param>
        /// <param name="tuicaiNum">退菜数量</param>
        /// <param name="reason">退菜原因</param>
        /// <param name="opID">操作人ID</param>
        public static ResponsedResult tuiDan(string orderZTDishID, decimal tuicaiNum, string reason, string opID)
        {
            // 退菜权限验证
            ResponsedResult rtn = new ResponsedResult();
            Dictionary<string, object> dish = null;
            // Joins BaseDish so IsCommodity can decide which right is checked.
            string strSql1 = "SELECT OrderZhuoTaiDish.*,BaseDish.IsCommodity FROM OrderZhuoTaiDish INNER JOIN BaseDish ON OrderZhuoTaiDish.DishID = BaseDish.UID WHERE OrderZhuoTaiDish.UID ='" + escapeSqlValue(orderZTDishID) + "'";
            DataTable dt1 = JavaScriptInterop.Instance.executeQueryReturnTable(strSql1, null);
            if (dt1.Rows.Count > 0) dish = Common.ToDictionary(dt1.Rows[0]);
            if (dish == null)
            {
                rtn.errorInfo = "未找到指定菜品";
                return rtn;
            }
            // The required right depends on IsCommodity: 退商品 for commodities, 退菜品 otherwise.
            E_SYSTEM_RIGHT opRight = E_SYSTEM_RIGHT.退菜品;
            if (Common.convertToBool(dish["IsCommodity"]))
                opRight = E_SYSTEM_RIGHT.退商品;
            // An empty store ID fails the check before hasRight is called.
            if (string.IsNullOrEmpty(Common.getStoreID()) || !QianTai.hasRight(opID, int.Parse(Common.getStoreID()), opRight))
            {
                rtn.errorInfo = "您没有【" + opRight.ToString() + "】权限";
                return rtn;
            }

            // Loads the order-table row together with its order's IsEnterPayQueue flag.
            string strSql = "SELECT OrderZhuoTai.*,OrderInfo.LianTaiMark,OrderInfo.IsEnterPayQueue FROM OrderZhuoTai INNER JOIN OrderInfo ON OrderZhuoTai.OrderID = OrderInfo.UID WHERE OrderZhuoTai.UID = '" + escapeSqlValue(dish["OrderZhuoTaiID"].ToString()) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(strSql, null);
            if (dt.Rows.Count <= 0)
            {
                rtn.errorInfo = "未找到可退菜的桌台";
                return rtn;
            }
            Dictionary<string, object> zhuoTai = Common.ToDictionary(dt.Rows[0]);
            // Orders with IsEnterPayQueue set reject the return.
            if (Common.convertToBool(zhuoTai["IsEnterPayQueue"]))
            {
                rtn.errorInfo = "桌台【" + zhuoTai["ZhuoTaiName"]?.ToString() + "】已封账";
                return rtn;
            }
            Dictionary<string, object> baseZhuoTai = QianTai.getBaseZhuoTai(zhuoTai["ZhuoTaiID"].ToString());
            if (object.Equals(baseZhuoTai, null))
            {
                rtn.errorInfo = "未找到桌台【" + zhuoTai["ZhuoTaiName"]?.ToString() + "】";
                return rtn;

            }
            // A base table Memo of "1" rejects the return with the locked message.
            if (baseZhuoTai["Memo"].ToString().Equals("1"))
            {
                rtn.errorInfo = "桌台【" + baseZhuoTai["ZTName"]?.ToString() + "】已被锁定";
                return rtn;
            }
            // The return cannot exceed the remaining quantity. Returning exactly all of it leaves
            // DishNum 0.
            if (decimal.Parse(dish["DishNum"].ToString()) < tuicaiNum)
            {
                rtn.errorInfo = "菜品数量不足";
                return rtn;
            }

            // Worked case: DishNum 5, returning 2 leaves 3. The new total is price × 3 +
            // recalculated method money + getPeiCaiMoney. The discount is cleared and paid is set
            // equal to the total.
            dish["DishNum"] = decimal.Parse(dish["DishNum"].ToString()) - tuicaiNum;
            decimal zuoFaMoney = calPriceBaseZuoFa(dish, dish["ZuoFaIDs"].ToString().Trim());
            dish["DishZuoFaMoney"] = zuoFaMoney;
            dish["DishTotalMoney"] = Common.parseFormattedFloatNum(
                decimal.Parse(dish["DishPrice"].ToString()) * decimal.Parse(dish["DishNum"].ToString()) + decimal.Parse(dish["DishZuoFaMoney"].ToString()) + getPeiCaiMoney(dish)
                );
            dish["DishPaidMoney"] = dish["DishTotalMoney"];
            //更新订单桌台餐单的退菜数量
            string strUpdate1 = "UPDATE OrderZhuoTaiDish SET DishNum = " + dish["DishNum"]?.ToString() + ",DishTuiCaiNum = DishTuiCaiNum+" + tuicaiNum.ToString()
                + ",DishZuoFaMoney=" + zuoFaMoney.ToString() + ",DishTotalMoney=" + dish["DishTotalMoney"]?.ToString() + ",DishZheKouMoney=0,DishPaidMoney=" + dish["DishPaidMoney"].ToString() +
                ",UpdateTime = '" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "',UpdateUser='" + escapeSqlValue(opID) + "' WHERE UID = '" + escapeSqlValue(orderZTDishID) + "'";
            // Records the return in OrderTuiCaiDish with the returned count, the unit price, the
            // reason and an empty PackageDishDetailID.
            string strUpdate2 = string.Format(
                @"INSERT INTO OrderTuiCaiDish(UID,OrderID,StoreID,OrderZhuoTaiID,OrderZhuoTaiDishID,IsPackage,PackageDishDetailID,TuiCaiDesc,DishPrice,DishNum,TZSNum,AddTime,AddUser) 
				VALUES('{0}','{1}',{2},'{3}','{4}',{5},'{6}','{7}',{8},{9},{10},'{11}','{12}')", 
                JavaScriptInterop.Instance.getGuid(),dish["OrderID"], dish["StoreID"], dish["OrderZhuoTaiID"],
                dish["UID"], Common.convertToBool(dish["IsPackage"]) ? "1" : "0", "", escapeSqlValue(reason), dish["DishPrice"]
                , tuicaiNum, dish["DishTZS"], DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), escapeSqlValue(opID));
            // The line update, the return record and the order recalculation share one transaction
            // under the shared lock. A failure in any of them rolls all three back.
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = DataManager.Instance.GetConnection();
                IDbTransaction tran = JavaScriptInterop.Instance.beginTrans(conn);

                IDbCommand cmd = conn.CreateCommand();
                cmd.Transaction = tran;

                try
                {
                    if (JavaScriptInterop.Instance.executeBatchSpecial(cmd, new string[] { strUpdate1, strUpdate2 })
                         && calculateOrder(cmd,dish["OrderID"].ToString(),false))
                    {
                        tran.Commit();
                        rtn.result = true;
                    }
                    else
                    {
                        tran.Rollback();
                        rtn.errorInfo = "数据库操作失败";
                    }
                }
                catch (Exception ex)
                {
                    Log.WriteLog("QianTai tuiDan():\r\n" + ex.ToString());
                    tran.Rollback();
                    rtn.errorInfo = ex.Message;
                }
            }

            // Side effects run only after a successful commit: order sync, then a printed notice.
            if (rtn.result)
            {
                KouBeiAfterPayManager.Instance.JudgeAndSyncOrder(dish["OrderID"].ToString(), false);
                PrintMethod pMethod = new PrintMethod();
                string note = "(退)" + dish["DishName"]?.ToString() + "-" + tuicaiNum.ToString() + dish["UnitName"]?.ToString() + " " + reason;
                Dictionary<string, object> userInfo = getGroupUser(opID);
                // When getGroupUser finds no user, the current user's TrueName is printed instead.
                if (object.Equals(userInfo, null))
                    userInfo = Common.getCurrentUser();
                pMethod.generateTongZhiDan(dish["OrderZhuoTaiID"].ToString(), "退菜通知单", note, dish, Common.getLocalSettings("autoprintqttc", "").Equals("1"), userInfo["TrueName"].ToString());
                pMethod.printIt();
            }

            return rtn;
        }
        /// <summary>
        /// 整桌退菜
        /// </summary>
        public static bool ReturnAllDishesOnDesk(string orderZhuoTaiID, string zhuoTaiName, string reason, string userID)
        {
            // Returns every remaining non-system dish on one OrderZhuoTai. Returns true once the
            // batch succeeds, even if the recalculation that follows fails. Returns false when
            // there is nothing to return.
            bool rtn = false;
            List<string> sqlList = new List<string>();
            // Only lines with DishStatusID > 0 and a positive DishNum qualify, and the system dish
            // type is excluded.
            string sql = "SELECT * FROM OrderZhuoTaiDish WHERE OrderZhuoTaiID = '" + escapeSqlValue(orderZhuoTaiID) + "' AND DishStatusID > 0 AND DishNum > 0 AND DishTypeID <> '" + getSystemDishTypeID()+"'";
            List<OrderZhuoTaiDish> dishList = EntityTool.ToEntityList<OrderZhuoTaiDish>(DataManager.Instance.executeQueryReturnTable(sql, null));
            string updateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            string orderID = "";
            foreach (OrderZhuoTaiDish item in dishList)
            {
                // orderID ends up as the last listed dish's OrderID, and that order is
                // recalculated afterwards.
                orderID = item.OrderID;
                // Each line is zeroed, and its remaining count is added to the returned count. For
                // example, 1 already returned and 3 left gives DishTuiCaiNum 4.
                string sqlStatement = @"UPDATE OrderZhuoTaiDish SET DishNum = " + 0.ToString()
                + ",DishTuiCaiNum=" + Common.parseFormattedFloatNum(item.DishTuiCaiNum + item.DishNum).ToString()
                + ",DishNumOK=1,DishTotalMoney=0,DishZheKouMoney=0,DishPaidMoney=0,DishZuoFaMoney=0" 
                + ",UpdateTime='" + updateTime + "',UpdateUser='" + escapeSqlValue(userID) + "'"
                + "  WHERE UID = '" + item.UID + "'";
                // The OrderTuiCaiDish record carries the full remaining count with TZSNum 0.
                string sqlStatement2 = "INSERT INTO OrderTuiCaiDish(UID,OrderID,StoreID,OrderZhuoTaiID,OrderZhuoTaiDishID,IsPackage,PackageDishDetailID,TuiCaiDesc,DishPrice,DishNum,TZSNum,AddTime,AddUser) VALUES('" + JavaScriptInterop.Instance.getGuid()
                    + "','" + item.OrderID + "'," + item.StoreID.ToString()+ ",'" + item.OrderZhuoTaiID + "','" + item.UID + "'," + (item.IsPackage?1:0).ToString()
                    + ",'','" + escapeSqlValue(reason) + "'," + item.DishPrice.ToString() + "," + item.DishNum.ToString() +",0,'" + updateTime + "','" + escapeSqlValue(userID) +"')";
                sqlList.Add(sqlStatement);
                sqlList.Add(sqlStatement2);
            }
            if (sqlList.Count>0)
            {
                // The batch runs without a caller command. calculateOrder, the sync and the print
                // follow separately, and only after the batch succeeds.
                if (DataManager.Instance.executeBatch(sqlList)) {
                    rtn = true;
                    if (calculateOrder(orderID,false)) {
                        KouBeiAfterPayManager.Instance.JudgeAndSyncOrder(orderID, false);
                        PrintMethod pMethod = new PrintMethod();
                        string note = "【"+zhuoTaiName+"】整桌退菜 " + reason;
                        // No single dish is passed to the notice, because the note names the whole
                        // table.
                        pMethod.generateTongZhiDan(orderZhuoTaiID, "退菜通知单", note, null, Common.getLocalSettings("autoprintqttc", "").Equals("1"));
                        pMethod.printIt();
                    }
                }
            }
            
            return rtn;
        }
    }
}

/*
 * Computes preparation-option surcharges for a dish and applies order-level discounts to the
 * dishes of an order, writing results to the OrderZhuoTaiDish and OrderZheKou tables. Applying a
 * discount goes through ApplyZheKou, then AddZheKou or UpdateZheKou, which store the discount
 * record and recalculate the order inside one transaction. ApplyZheKouToDish and applyZheKouToDish
 * read that record back and pass it to ApplySpecialZheKou. ApplySpecialZheKou and the read-only
 * previews ApplyVirtualZheKou and GetZheKouMoney all call updateZheKouDishes, which fills in each
 * dish's discount, paid money and VIP price in memory, using HandleZheKouLimit to cap the total
 * and handleNum to round it. SQL text is assembled by string concatenation, and EscapeSql doubles
 * quotes in the values it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Windows.Forms;
using System.Runtime.Serialization.Json;
using Newtonsoft.Json;
using System.Runtime.Serialization.Formatters.Binary;
using Microsoft.Win32;
using System.Collections;

namespace AlsaTec
{
    public partial class QianTai
    {
        /// <summary>
        /// 根据做法重新计算菜品价格。
        /// 有些做法，比如“去蒜”，可能会影响到菜品价格
        /// </summary>
        public static decimal calPriceBaseZuoFa(Dictionary<string, object> drOrderDish, string zuoFaIDs)
        {
            // Takes a connection from JavaScriptInterop and runs without a transaction; the
            // overload below does all the work on this command.
            IDbConnection conn = JavaScriptInterop.Instance.GetConnection();
            IDbCommand cmd = conn.CreateCommand();
            return QianTai.calPriceBaseZuoFa(cmd, drOrderDish, zuoFaIDs);
        }
        /// <summary>
        /// 根据做法重新计算菜品价格。
        /// 有些做法，比如“去蒜”，可能会影响到菜品价格
        /// </summary>
        public static decimal calPriceBaseZuoFa(IDbCommand cmd, Dictionary<string, object> drOrderDish, string zuoFaIDs)
        {
            // Turns a comma-separated ID list into a quoted SQL IN list, so "a,b" becomes 'a','b'.
            // Escaping runs first, so any quote inside an ID is doubled before the separators are
            // replaced.
            string zuoFaIDstr = EscapeSql(zuoFaIDs).Replace(",", "','");
            zuoFaIDstr = "'" + zuoFaIDstr + "'";
            // The method returns only this accumulated surcharge, not a full dish price.
            decimal currPriceDelta = 0;
            // First pass covers rules configured for this specific dish and the chosen preparation
            // options.
            string sql = "SELECT * FROM BaseDishZuoFa WHERE DishID = '" + EscapeSql(drOrderDish["DishID"]) + "' AND ZuoFaID IN (" + zuoFaIDstr + ")";
            DataTable dtRuleNew = JavaScriptInterop.Instance.executeQuerySpecial(cmd, sql, null);
            // AddPriceTypeID selects the rule: 1 adds AddMoneyPer once, 2 adds a percentage of
            // DishPrice times DishNum, and 3 adds AddMoneyPer per unit. Rows with any other type
            // add nothing. int.Parse and decimal.Parse throw if a column is null or not numeric.
            for (int i = 0; i < dtRuleNew.Rows.Count; i++)
            {
                DataRow drrule = dtRuleNew.Rows[i];
                //按价格计算
                if (int.Parse(drrule["AddPriceTypeID"].ToString()) == 1)
                {
                    currPriceDelta += decimal.Parse(drrule["AddMoneyPer"].ToString());
                }
                //按百分比计算
                else if (int.Parse(drrule["AddPriceTypeID"].ToString()) == 2)
                {
                    // Example: DishPrice 20, DishNum 2 and AddMoneyPer 10 give 20 * 2 * 10 / 100 =
                    // 4.
                    currPriceDelta += decimal.Parse(drOrderDish["DishPrice"].ToString()) * decimal.Parse(drOrderDish["DishNum"].ToString()) * decimal.Parse(drrule["AddMoneyPer"].ToString()) / 100;
                }
                //按数量计算
                else if (int.Parse(drrule["AddPriceTypeID"].ToString()) == 3)
                {
                    // Example: DishNum 3 and AddMoneyPer 2 add 6.
                    currPriceDelta += decimal.Parse(drOrderDish["DishNum"].ToString()) * decimal.Parse(drrule["AddMoneyPer"].ToString());
                }
            }


            // Second pass covers general rules from BaseZuoFa, but only for chosen options that
            // have no dish-specific row. Each option is therefore counted once: by its dish rule
            // if one exists, otherwise by its general rule.
            sql = "SELECT * FROM BaseZuoFa WHERE UID IN (" + zuoFaIDstr + ") AND UID NOT IN (SELECT ZuoFaID FROM BaseDishZuoFa WHERE DishID = '" + EscapeSql(drOrderDish["DishID"]) + "' AND ZuoFaID IN (" + zuoFaIDstr + "))";
            dtRuleNew = JavaScriptInterop.Instance.executeQuerySpecial(cmd, sql, null);
            // Unlike the first pass, a flat type 1 amount is skipped here when DishNum is 0, so a
            // zero-quantity dish gets no fixed surcharge from a general rule.
            for (int i = 0; i < dtRuleNew.Rows.Count; i++)
            {
                DataRow drrule = dtRuleNew.Rows[i];
                //按价格计算
                if (int.Parse(drrule["AddPriceTypeID"].ToString()) == 1)
                {
                    //菜品数量不为0
                    if (decimal.Parse(drOrderDish["DishNum"].ToString()) != 0)
                        currPriceDelta += decimal.Parse(drrule["AddMoneyPer"].ToString());
                }
                //按百分比计算
                else if (int.Parse(drrule["AddPriceTypeID"].ToString()) == 2)
                {
                    currPriceDelta += decimal.Parse(drOrderDish["DishPrice"].ToString()) * decimal.Parse(drOrderDish["DishNum"].ToString()) * decimal.Parse(drrule["AddMoneyPer"].ToString()) / 100;
                }
                //按数量计算
                else if (int.Parse(drrule["AddPriceTypeID"].ToString()) == 3)
                {
                    currPriceDelta += decimal.Parse(drOrderDish["DishNum"].ToString()) * decimal.Parse(drrule["AddMoneyPer"].ToString());
                }
            }

            return currPriceDelta;
        }

        public static decimal calPriceBaseZuoFa(DataRow drOrderDish, string zuoFaIDs)
        {
            // Converts the row to a dictionary and takes the same JavaScriptInterop connection
            // path as the dictionary overload.
            return QianTai.calPriceBaseZuoFa(Common.ToDictionary(drOrderDish), zuoFaIDs);
        }

        /// <summary>
        /// Returns false without touching the database when the template ID is not found; otherwise
        /// it either inserts the order's discount record or updates the existing one.
        /// </summary>
        public static bool ApplyZheKou(Dictionary<string, object> orderInfo, string zheKouTempleteID, bool isAppyToWebOrder = false)
        {
            bool success = false;
            // Looks the template up by UID in cached base data; only the first matching row is
            // used.
            DataRow[] rows = Cache.Instance.GetBaseDataRows("BaseZheKouTemplate", "UID = '" + EscapeSql(zheKouTempleteID) + "'", "");
            if (rows.Length > 0)
            {
                // The check for an existing record and the following insert or update both run
                // under the DataManager lock object. Other code that takes the same object, such
                // as the preview methods below, cannot interleave with them.
                lock (DataManager.getLockedDataObject())
                {
                    // A null result selects AddZheKou; any other result is treated as the existing
                    // record to update.
                    Dictionary<string, object> orderZheKou = getOrderZheKou(orderInfo["UID"].ToString());
                    if (object.Equals(orderZheKou, null))
                    {
                        success = AddZheKou(rows[0], orderInfo, isAppyToWebOrder);
                    }
                    else
                    {
                        success = UpdateZheKou(rows[0], orderZheKou, isAppyToWebOrder);
                    }
                }
            }
            else
            {
                Log.WriteLog("QianTai applyZheKou():\r\n未找到指定折扣" + zheKouTempleteID);
            }
            return success;
        }

        /// <summary>
        /// Inserts a new OrderZheKou row and recalculates the order on the same transaction. The
        /// row is committed only if both steps succeed.
        /// </summary>
        public static bool AddZheKou(DataRow zheKouTemplateRow, Dictionary<string, object> orderInfo, bool isAppyToWebOrder = false)
        {
            bool success = false;
            string orderID = orderInfo["UID"].ToString();
            // Placeholders {8} and {11} appear twice, so UpdateUser and UpdateTime start equal to
            // AddUser and AddTime. ZKZiDingYi and ZheKouType are 0 for a template discount,
            // ShouQuanRenID is empty, ZheKouSource is 1 and BAK1 is '1'. StoreID and the two
            // numeric values are placed into the SQL without quotes.
            string sql = String.Format("INSERT  INTO OrderZheKou(UID, StoreID, OrderID, OrderCode, ZKID, ZKName, ZKZiDingYi, ZheKouType, AddUser, AddUserName, ShouQuanRenID, AddTime, UpdateUser, UpdateTime, ZheKouSource, BAK1, BAK2, AttachZheKouID)  VALUES  ('{0}',{1},'{2}','{3}','{4}','{5}',{6},{7},'{8}','{9}','{10}','{11}','{8}','{11}',{12},'{13}','{14}','{15}')",
                                       System.Guid.NewGuid().ToString("N"),
                                       Common.getStoreID(),
                                       EscapeSql(orderID),
                                       EscapeSql(orderInfo["OrderCode"]),
                                       EscapeSql(zheKouTemplateRow["UID"]),
                                       EscapeSql(zheKouTemplateRow["TempName"]),
                                       0,
                                       0,
                                       EscapeSql(Common.getCurrentUserID()),
                                       EscapeSql(Common.getCurrentUserName()),
                                       "",
                                       DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
                                       "1",
                                       "1",
                                       "",
                                       ""
                        );
            // The connection comes from DataManager, but the transaction is opened through
            // JavaScriptInterop.beginTrans. cmd must carry trans so that the insert and
            // calculateOrder work on the same uncommitted data.
            IDbConnection conn = DataManager.Instance.GetConnection();
            IDbTransaction trans = JavaScriptInterop.Instance.beginTrans(conn);
            IDbCommand cmd = conn.CreateCommand();
            cmd.Transaction = trans;
            try
            {
                // && short-circuits, so calculateOrder runs only if the insert reports success.
                // Failure of either step rolls both back.
                if (DataManager.Instance.ExecuteNonQuery(cmd, sql) && QianTai.calculateOrder(cmd, orderID, isAppyToWebOrder))
                {
                    trans.Commit();
                    // The sync call runs only after a successful commit, with the order ID and
                    // false.
                    KouBeiAfterPayManager.Instance.JudgeAndSyncOrder(orderID, false);
                    success = true;
                }
                else
                {
                    trans.Rollback();
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and turned into a false return after rollback.
                trans.Rollback();
                Log.WriteLog("QianTai AddZheKou():应用折扣\r\n" + e.ToString());
            }
            return success;
        }

        /// <summary>
        /// Points the existing discount record at the new template and resets ZKZiDingYi and
        /// ZheKouType to 0. It also clears BAK2 and AttachZheKouID, then recalculates the order in
        /// one transaction. The order ID comes from the stored record rather than from any order
        /// info, and AddUser and AddTime are left untouched.
        /// </summary>
        public static bool UpdateZheKou(DataRow zheKouTemplateRow, Dictionary<string, object> orderZheKou, bool isAppyToWebOrder = false)
        {
            bool success = false;
            string sql = "UPDATE OrderZheKou SET ZKID = '" + EscapeSql(zheKouTemplateRow["UID"]) + "',ZKName='" + EscapeSql(zheKouTemplateRow["TempName"]) + "',ZKZiDingYi=0,ZheKouType=0,UpdateUser = '" + EscapeSql(Common.getCurrentUserID()) + "',UpdateTime='" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss") + "',ZheKouSource=1,BAK1='1',BAK2='',AttachZheKouID='' WHERE UID = '" + EscapeSql(orderZheKou["UID"].ToString()) + "'";

            IDbConnection conn = DataManager.Instance.GetConnection();
            IDbTransaction trans = JavaScriptInterop.Instance.beginTrans(conn);
            IDbCommand cmd = conn.CreateCommand();
            cmd.Transaction = trans;
            try
            {
                if (DataManager.Instance.ExecuteNonQuery(cmd, sql) && QianTai.calculateOrder(cmd, orderZheKou["OrderID"].ToString(), isAppyToWebOrder))
                {
                    trans.Commit();
                    KouBeiAfterPayManager.Instance.JudgeAndSyncOrder(orderZheKou["OrderID"].ToString(), false);
                    success = true;
                }
                else
                {
                    trans.Rollback();
                }
            }
            catch (Exception e)
            {
                trans.Rollback();
                Log.WriteLog("QianTai AddZheKou():应用折扣\r\n" + e.ToString());
            }
            return success;
        }


        /// <summary>
        /// Runs applyZheKouToDish in its own transaction, commits or rolls back on its result, and
        /// closes the connection in every case. Any exception produces false.
        /// </summary>
        public static bool ApplyZheKouToDish(string orderID, bool hasSongDan = true)
        {
            IDbConnection conn = null;
            IDbTransaction trans = null;
            try
            {
                //开启事务
                conn = DataManager.Instance.GetConnection();
                IDbCommand cmd = conn.CreateCommand();
                // Opens the transaction with conn.BeginTransaction directly, unlike AddZheKou;
                // commit and rollback then go through DataManager.
                trans = conn.BeginTransaction();                                //开启事务
                cmd.Transaction = trans;

                bool success = applyZheKouToDish(cmd, orderID, hasSongDan);
                if (success)
                    DataManager.Instance.CommitTrans(trans);
                else
                    DataManager.Instance.RollbackTrans(trans);

                return success;
            }
            catch (Exception ex)
            {
                Log.WriteLog("QianTai applyZheKouToDish() : \r\n" + ex.ToString());
                // trans is still null here if the failure happened before BeginTransaction ran.
                DataManager.Instance.RollbackTrans(trans);
                return false;
            }
            finally
            {
                DataManager.Instance.CloseConnection(conn);
            }
        }

        /// <summary>
        /// Reapplies the order's stored discount to its dishes on the caller's command. Rows with
        /// BAK2 '0' are ignored. A failed query returns false, and no record returns true because
        /// there is nothing to apply. Only the first row is used.
        /// </summary>
        public static bool applyZheKouToDish(IDbCommand cmd, string orderID, bool hasSongDan = true)
        {
            string sql = "SELECT * FROM OrderZheKou WHERE OrderID='" + EscapeSql(orderID) + "' AND BAK2 <> '0'";
            DataTable dt = DataManager.Instance.executeQuery(cmd, sql, null);
            if (object.Equals(dt, null))
                return false;

            if (dt.Rows.Count <= 0)
                return true;

            DataRow orderZheKouRow = dt.Rows[0];
            // With an attached discount, two passes run. The first has ZKID set to AttachZheKouID,
            // ZheKouType 1 (template) and isAttach false. The second has isAttach true and
            // re-reads the dishes, starting from the DishVIPPrice the first pass wrote and adding
            // to its DishZheKouMoney. Only the second pass's result is returned.
            if (!String.IsNullOrWhiteSpace(orderZheKouRow["AttachZheKouID"].ToString()))
            {
                // The row is edited in place before it is converted to a dictionary for the first
                // pass.
                DataRow orderZheKouRow1 = dt.Rows[0];
                orderZheKouRow1["ZKID"] = orderZheKouRow["AttachZheKouID"];
                orderZheKouRow1["ZheKouType"] = 1;
                ApplySpecialZheKou(orderID, false, cmd, Common.ToDictionary(orderZheKouRow1), hasSongDan);
                return ApplySpecialZheKou(orderID, true, cmd, Common.ToDictionary(orderZheKouRow), hasSongDan);
            }
            else
                return ApplySpecialZheKou(orderID, false, cmd, Common.ToDictionary(orderZheKouRow), hasSongDan);
        }

        /// <summary>
        /// Loads the order's discountable dishes and computes their new figures in
        /// updateZheKouDishes. It then writes DishZheKouMoney, DishPaidMoney and DishVIPPrice back
        /// in one batch on the caller's command.
        /// </summary>
        public static bool ApplySpecialZheKou(string orderID, bool isAttach, IDbCommand cmd, Dictionary<string, object> orderZheKou, bool hasSongDan = true)
        {
            Dictionary<string, object> dictCurrentUser = Common.getCurrentUser(cmd);

            ArrayList otherSunhmt = new ArrayList();
            // hasSongDan true restricts the query to rows with DishStatusID 1; false drops that
            // filter.
            string songDanStr = " and a.DishStatusID = 1 ";
            if (!hasSongDan)
            {
                songDanStr = "";
            }

            // sumNum is the row's DishNum times its parent's DishNum. For example, a side item of
            // 3 under a parent of 2 gives 6, and top-level rows use a factor of 1. Rows are
            // excluded when IsTeJia is set, Memo7 is neither empty nor the literal in the query,
            // DishTypeID equals the store-ID-based value, or DishTotalMoney is 0. Ordering by
            // AddTime decides which dish comes last and absorbs rounding differences.
            string sql = "SELECT a.*,IFNULL(c.DishNum, 1) * (a.DishNum) AS sumNum,b.MinZheKou FROM OrderZhuoTaiDish AS a LEFT OUTER JOIN OrderZhuoTaiDish AS c ON c.UID = a.ParentID INNER JOIN BaseDish AS b ON b.UID = a.DishID  WHERE a.IsTeJia = 0 " + songDanStr + " AND (IFNULL(a.Memo7,'') = '' OR IFNULL(a.Memo7,'') = '('''')') AND a.OrderID='" + EscapeSql(orderID) + "' AND a.DishTypeID <> '" + dictCurrentUser["StoreID"] + "11111' AND (a.DishTotalMoney <> 0) Order By a.AddTime";


            // With IsApplyZheKouToZuoFa set to "1", the query also keeps zero-money child rows
            // whose ParentID is not empty. It uses a.DishNum alone as sumNum when Memo3 is '1',
            // and updateZheKouDishes then adds DishZuoFaMoney to the discounted base.
            bool isApplyZheKouToZuoFa = Common.getSystemConfig("IsApplyZheKouToZuoFa", "0") == "1";
            if (isApplyZheKouToZuoFa)
            {
                sql = "SELECT a.*,(case when a.Memo3 = '1' then a.DishNum else IFNULL(c.DishNum, 1) * (a.DishNum) end) AS sumNum,b.MinZheKou FROM OrderZhuoTaiDish AS a LEFT OUTER JOIN OrderZhuoTaiDish AS c ON c.UID = a.ParentID INNER JOIN BaseDish AS b ON b.UID = a.DishID  WHERE a.IsTeJia = 0 " + songDanStr + " AND (IFNULL(a.Memo7,'') = '' OR IFNULL(a.Memo7,'') = '('''')') AND a.OrderID='" + EscapeSql(orderID) + "' AND a.DishTypeID <> '" + dictCurrentUser["StoreID"] + "11111' AND (a.DishTotalMoney <> 0 OR a.ParentID <> '') Order By a.AddTime";
            }

            DataTable dtOrderZhuoTaiDish = DataManager.Instance.executeQuery(cmd, sql, null);
            List<Dictionary<string, object>> orderDishList = Common.ToDictionaryList(dtOrderZhuoTaiDish);
            // No qualifying dishes means nothing to change, which counts as success.
            if (orderDishList.Count <= 0)
                return true;

            decimal realOrderZheKouMoney;
            // realOrderZheKouMoney holds the rounded order total; this method uses only the
            // per-dish values left in the dictionaries.
            if (!updateZheKouDishes(cmd, orderDishList, orderZheKou, isAttach, out realOrderZheKouMoney))
                return false;

            // Every loaded dish is written back, including ones whose discount ended at 0.
            foreach (Dictionary<string, object> item in orderDishList)
            {
                string itemsql = String.Format(@"UPDATE OrderZhuoTaiDish SET DishZheKouMoney = {0},DishPaidMoney = {1},DishVIPPrice = {2} WHERE UID = '{3}'",
                    item["DishZheKouMoney"], item["DishPaidMoney"], item["DishVIPPrice"], EscapeSql(item["UID"]));
                otherSunhmt.Add(itemsql);
            }

            if (otherSunhmt.Count > 0)
            {
                return DataManager.Instance.executeBatch(cmd, otherSunhmt.ToArray(typeof(string)));
            }
            else
                return true;
        }


        /// <summary>
        /// Computes each dish's discount in memory and changes the dictionaries in orderDishList in
        /// place. It returns false only when the template or its details cannot be loaded;
        /// exceptions propagate to the caller. realOrderZheKouMoney receives the order total after
        /// the limit and rounding are applied.
        /// </summary>
        private static bool updateZheKouDishes(IDbCommand cmd, List<Dictionary<string, object>> orderDishList, Dictionary<string, object> orderZheKou, bool isAttach, out decimal realOrderZheKouMoney)
        {
            bool isApplyZheKouToZuoFa = Common.getSystemConfig("IsApplyZheKouToZuoFa", "0") == "1";
            decimal orderZheKouMoney = 0;
            realOrderZheKouMoney = 0;
            // zheKouDishes collects dishes with a non-zero discount, which later share the
            // rounding difference. onDishs and peiCaiDishs split top-level dishes from side items
            // for the final folding step.
            List<Dictionary<string, object>> zheKouDishes = new List<Dictionary<string, object>>();
            List<Dictionary<string, object>> onDishs = new List<Dictionary<string, object>>();
            List<Dictionary<string, object>> peiCaiDishs = new List<Dictionary<string, object>>();

            // ZheKouType 2 is a custom percentage taken from ZKZiDingYi, with the limit passed as
            // 0 so it is never capped. Any other value loads a template from BaseZheKouTemplate.
            if (Convert.ToInt32(orderZheKou["ZheKouType"]) == 2)
            {
                foreach (Dictionary<string, object> orderZhuoTaiDish in orderDishList)
                {
                    //记算菜的折扣前价格                    
                    decimal currentDishPrice = isAttach ? Convert.ToDecimal(orderZhuoTaiDish["DishVIPPrice"]) : Convert.ToDecimal(orderZhuoTaiDish["DishPrice"]);
                    // The discounted base is the unit price times sumNum, plus DishZuoFaMoney when
                    // the config applies discounts to preparation surcharges. In the attach pass
                    // the unit price is the previous pass's DishVIPPrice instead of DishPrice.
                    decimal sumDishPrice = isApplyZheKouToZuoFa ? currentDishPrice * Convert.ToDecimal(orderZhuoTaiDish["sumNum"]) + Convert.ToDecimal(orderZhuoTaiDish["DishZuoFaMoney"]) : currentDishPrice * Convert.ToDecimal(orderZhuoTaiDish["sumNum"]);
                    // Values are percentages of the price kept, so a higher number means a smaller
                    // discount, and MinZheKou raises the value to its floor. Example: custom 80
                    // and MinZheKou 90 give 90. With price 50 and sumNum 2, the base is 100, the
                    // discount is 10 and the VIP unit price is 45.
                    decimal zheKouZhi = Convert.ToDecimal(orderZheKou["ZKZiDingYi"]);
                    if (Convert.ToDecimal(orderZhuoTaiDish["MinZheKou"]) > zheKouZhi)
                        zheKouZhi = Convert.ToDecimal(orderZhuoTaiDish["MinZheKou"]);
                    decimal currMoney = (100 - zheKouZhi) * sumDishPrice / 100;
                    decimal vipMoney = zheKouZhi * currentDishPrice / 100;
                    // In the attach pass the new discount is added to the dish's existing
                    // DishZheKouMoney; otherwise it replaces that value. decimalFormatter's string
                    // output is parsed back into a decimal.
                    decimal zheKouPerDish = isAttach ? decimal.Parse(Common.decimalFormatter(Convert.ToDecimal(orderZhuoTaiDish["DishZheKouMoney"]) + currMoney)) : decimal.Parse(Common.decimalFormatter(currMoney));
                    orderZhuoTaiDish["DishVIPPrice"] = Common.parseFormattedFloatNum(vipMoney);              // 目前ShangCanClient和WebClient并没有彻底统一，因此这里为了兼容，需要自己格式化

                    // A zero discount resets the dish: a top-level dish pays its full
                    // DishTotalMoney and a side item pays 0. The dish stays out of zheKouDishes,
                    // so it takes no share of the rounding difference.
                    if (zheKouPerDish != 0)
                    {
                        orderZheKouMoney += zheKouPerDish;
                        orderZhuoTaiDish["DishZheKouMoney"] = zheKouPerDish;
                        zheKouDishes.Add(orderZhuoTaiDish);
                    }
                    else
                    {
                        orderZhuoTaiDish["DishZheKouMoney"] = 0;
                        if (!QianTai.IsPeiCai(orderZhuoTaiDish))
                            orderZhuoTaiDish["DishPaidMoney"] = orderZhuoTaiDish["DishTotalMoney"];
                        else
                            orderZhuoTaiDish["DishPaidMoney"] = 0;
                    }

                    // Each dish, discounted or not, is sorted into side items (non-blank ParentID)
                    // or top-level dishes for the folding step.
                    if (QianTai.IsPeiCai(orderZhuoTaiDish))
                        peiCaiDishs.Add(orderZhuoTaiDish);
                    else
                        onDishs.Add(orderZhuoTaiDish);

                }
                // 整单折扣，处理折扣的上限
                orderZheKouMoney = QianTai.HandleZheKouLimit(orderZheKouMoney, 0, zheKouDishes);
            }
            else
            {

                // Matches the template by its own UID or by ZongBuUID and uses the first row
                // found. If no template is found, the whole calculation fails. The template's
                // ZheKouLimit later caps the order total, and a limit of 0 means no cap.
                string sql = "SELECT * FROM BaseZheKouTemplate WHERE UID='" + EscapeSql(orderZheKou["ZKID"]) + "' OR ZongBuUID = '" + EscapeSql(orderZheKou["ZKID"]) + "'";
                DataTable dtTemplate = DataManager.Instance.executeQuery(cmd, sql, null);
                if (object.Equals(dtTemplate, null) || dtTemplate.Rows.Count <= 0)
                    return false;

                DataRow rowTemplate = dtTemplate.Rows[0];

                sql = "SELECT * FROM BaseZheKouDetail WHERE TemplateID='" + EscapeSql(rowTemplate["UID"]) + "'";
                DataTable dtDetail = DataManager.Instance.executeQuery(cmd, sql, null);
                if (object.Equals(dtDetail, null) || object.Equals(orderDishList, null))
                    return false;

                foreach (Dictionary<string, object> orderZhuoTaiDish in orderDishList)
                {
                    // Lookup order for each dish: a detail row keyed by DishID with XXType 0, then
                    // a detail keyed by DishTypeID with XXType 3, then the template's own
                    // Parameters. The first matching row is used each time.
                    DataRow[] promotionRow = dtDetail.Select("XXID='" + EscapeSql(orderZhuoTaiDish["DishID"]) + "'");
                    // vipMoney starts as the stored DishVIPPrice, but every branch below
                    // overwrites it.
                    decimal vipMoney = Convert.ToDecimal(orderZhuoTaiDish["DishVIPPrice"]);
                    decimal currentDishPrice = isAttach ? Convert.ToDecimal(orderZhuoTaiDish["DishVIPPrice"]) : Convert.ToDecimal(orderZhuoTaiDish["DishPrice"]);
                    decimal sumDishPrice = isApplyZheKouToZuoFa ? currentDishPrice * Convert.ToDecimal(orderZhuoTaiDish["sumNum"]) + Convert.ToDecimal(orderZhuoTaiDish["DishZuoFaMoney"]) : currentDishPrice * Convert.ToDecimal(orderZhuoTaiDish["sumNum"]);


                    decimal currMoney = 0;
                    if ((promotionRow.Length > 0) && (int.Parse(promotionRow[0]["XXType"].ToString()) == 0))
                    {
                        //当为菜品
                        if ((bool)promotionRow[0]["IsRefParameters"])
                        {
                            // IsRefParameters true means Parameters is a kept percentage, applied
                            // like the custom case but without MinZheKou.
                            currMoney = ((100 - decimal.Parse(promotionRow[0]["Parameters"].ToString())) * sumDishPrice) / 100;
                            vipMoney = decimal.Parse(promotionRow[0]["Parameters"].ToString()) * currentDishPrice / 100;
                        }
                        else
                        {
                            // Otherwise DiscountPrice is a fixed unit price, and the discount is
                            // (DishPrice - DiscountPrice) * DishNum. For example, (30 - 25) * 2 =
                            // 10, and the VIP price becomes 25. This branch uses DishPrice and
                            // DishNum rather than the attach base or sumNum.
                            currMoney = (decimal.Parse(orderZhuoTaiDish["DishPrice"].ToString()) - decimal.Parse(promotionRow[0]["DiscountPrice"].ToString())) * decimal.Parse(orderZhuoTaiDish["DishNum"].ToString());
                            vipMoney = decimal.Parse(promotionRow[0]["DiscountPrice"].ToString());
                        }
                    }
                    //继续分析菜品类别
                    else
                    {
                        DataRow[] promotionRow2 = dtDetail.Select("XXID='" + EscapeSql(orderZhuoTaiDish["DishTypeID"]) + "'");
                        if ((promotionRow2.Length > 0) && (int.Parse(promotionRow2[0]["XXType"].ToString()) == 3))
                        {
                            //当为菜品分类
                            currMoney = ((100 - decimal.Parse(promotionRow2[0]["Parameters"].ToString())) * sumDishPrice) / 100;
                            vipMoney = decimal.Parse(promotionRow2[0]["Parameters"].ToString()) * currentDishPrice / 100;
                        }
                        else
                        {
                            // Fallback for every other dish: the template's Parameters as the kept
                            // percentage. For example, 85 on a base of 200 gives a discount of 30.
                            currMoney = ((100 - decimal.Parse(rowTemplate["Parameters"].ToString())) * sumDishPrice) / 100;
                            vipMoney = decimal.Parse(rowTemplate["Parameters"].ToString()) * currentDishPrice / 100;
                        }
                    }

                    orderZhuoTaiDish["DishVIPPrice"] = Common.parseFormattedFloatNum(vipMoney); // 目前ShangCanClient和WebClient并没有彻底统一，因此这里为了兼容，需要自己格式化
                    decimal zheKouPerDish = isAttach ? decimal.Parse(Common.decimalFormatter(Convert.ToDecimal(orderZhuoTaiDish["DishZheKouMoney"]) + currMoney)) : decimal.Parse(Common.decimalFormatter(currMoney));
                    if (zheKouPerDish != decimal.Zero)
                    {
                        orderZheKouMoney += zheKouPerDish;
                        orderZhuoTaiDish["DishZheKouMoney"] = zheKouPerDish;
                        zheKouDishes.Add(orderZhuoTaiDish);
                    }
                    else
                    {
                        orderZhuoTaiDish["DishZheKouMoney"] = 0;
                        if (!QianTai.IsPeiCai(orderZhuoTaiDish))
                            orderZhuoTaiDish["DishPaidMoney"] = orderZhuoTaiDish["DishTotalMoney"];
                        else
                            orderZhuoTaiDish["DishPaidMoney"] = 0;
                    }

                    if (QianTai.IsPeiCai(orderZhuoTaiDish))
                        peiCaiDishs.Add(orderZhuoTaiDish);
                    else
                        onDishs.Add(orderZhuoTaiDish);
                }
                // 整单折扣，处理折扣的上限
                orderZheKouMoney = QianTai.HandleZheKouLimit(orderZheKouMoney, dtTemplate.Rows[0]["ZheKouLimit"] != null ? decimal.Parse(dtTemplate.Rows[0]["ZheKouLimit"].ToString()) : 0, zheKouDishes);
            }

            // Rounds the order total. ZheKouPrecision sets the decimal places, and ZheKouMode
            // picks rounding (1) or truncation (anything else); both default to 0. remain is the
            // part removed by rounding, which is then taken back from the dishes.
            int zheKouPrecision = 0;
            int mode = 0;
            int.TryParse(Common.getSystemConfig("ZheKouPrecision", "0"), out zheKouPrecision);
            int.TryParse(Common.getSystemConfig("ZheKouMode", "0"), out mode);
            realOrderZheKouMoney = QianTai.handleNum(orderZheKouMoney, zheKouPrecision, mode);  //处理小数位数
            decimal remain = 0;  //浮动的差额值
            if (realOrderZheKouMoney != orderZheKouMoney)
            {
                remain = orderZheKouMoney - realOrderZheKouMoney;
            }
            decimal totalMoney = 0;
            // Spreads remain over the discounted dishes in proportion to each discount, and the
            // last dish takes whatever is left, so the dish discounts add up exactly to
            // realOrderZheKouMoney. Example: 10.57 truncated to 10 gives remain 0.57. A 6.00 dish
            // gives up about 0.32 and keeps about 5.68, so a last dish of 4.57 ends at 10 - 5.68 =
            // 4.32.
            for (int i = 0; i < zheKouDishes.Count; i++)     //遍历所有的折扣菜品
            {
                Dictionary<string, object> zheKouDish = zheKouDishes[i];
                decimal zheKouMoney = decimal.Parse(zheKouDish["DishZheKouMoney"].ToString());
                if (i < zheKouDishes.Count - 1)  // 不是最后一个菜
                {
                    decimal newRemain = zheKouMoney / orderZheKouMoney * remain;
                    if (newRemain != decimal.Zero)
                    {
                        zheKouMoney = decimal.Parse(Common.decimalFormatter(zheKouMoney - newRemain));
                    }
                    totalMoney += zheKouMoney;
                }
                else  // 是最后一个菜
                {
                    zheKouMoney = realOrderZheKouMoney - totalMoney;
                }
                zheKouDish["DishZheKouMoney"] = Common.parseFormattedFloatNum(Convert.ToDecimal(zheKouMoney));          // 目前ShangCanClient和WebClient并没有彻底统一，因此这里为了兼容，需要自己格式化
            }

            // Folds each side item's discount into its parent and clears the side item's discount
            // and paid money. A parent's paid money then becomes DishTotalMoney minus the combined
            // discount. A parent with DishTotalMoney 0 keeps its own values, though its side items
            // are still cleared. Side items whose parent is not among the loaded dishes keep the
            // values computed above.
            foreach (Dictionary<string, object> onDishRow in onDishs)
            {
                decimal onDishZheKouMoney = Common.parseFormattedFloatNum(Convert.ToDecimal(onDishRow["DishZheKouMoney"]));
                foreach (Dictionary<string, object> peiCai in peiCaiDishs)
                {
                    if (!peiCai["ParentID"].ToString().Equals(onDishRow["UID"].ToString()))
                        continue;

                    onDishZheKouMoney += Convert.ToDecimal(peiCai["DishZheKouMoney"]);
                    peiCai["DishZheKouMoney"] = 0;
                    peiCai["DishPaidMoney"] = 0;
                }
                if (Convert.ToDecimal(onDishRow["DishTotalMoney"]) == 0) //对于0元菜不做0折处理
                    continue;

                onDishRow["DishZheKouMoney"] = onDishZheKouMoney;
                onDishRow["DishPaidMoney"] = Common.parseFormattedFloatNum(Convert.ToDecimal(onDishRow["DishTotalMoney"]) - onDishZheKouMoney);
            }

            return true;
        }

        /// <summary>
        /// A row counts as a side item only when it has a ParentID key whose value is non-null and
        /// not blank. DBNull converts to an empty string, so a DBNull value also means top-level.
        /// </summary>
        public static bool IsPeiCai(Dictionary<string, object> orderZhuoTaiDish)
        {
            if (orderZhuoTaiDish.ContainsKey("ParentID") && !object.Equals(orderZhuoTaiDish["ParentID"], null))
                return !String.IsNullOrWhiteSpace(orderZhuoTaiDish["ParentID"].ToString().Trim());

            return false;
        }


        /// <summary>
        /// Previews a template discount on an order without writing anything and without opening a
        /// transaction. Dishes are loaded as in ApplySpecialZheKou, always requiring DishStatusID
        /// 1. isHisData switches both joins to the history table. Returns the dish dictionaries
        /// with computed values, or an empty list on error.
        /// </summary>
        public static List<Dictionary<string, object>> ApplyVirtualZheKou(string orderID, string zkID, bool isHisData = false)
        {
            // Holds the same lock object as ApplyZheKou while reading and computing.
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = null;
                try
                {
                    conn = DataManager.Instance.GetConnection();
                    IDbCommand cmd = conn.CreateCommand();

                    Dictionary<string, object> orderZheKou = new Dictionary<string, object>();
                    orderZheKou["ZKID"] = zkID;
                    // ZheKouType 0 sends updateZheKouDishes to the template branch, and isAttach
                    // is false, so nothing is added onto existing discounts.
                    orderZheKou["ZheKouType"] = 0;

                    Dictionary<string, object> dictCurrentUser = Common.getCurrentUser(cmd);

                    string orderZhuoTaiDishTableName = isHisData ? "HisOrderZhuoTaiDish" : "OrderZhuoTaiDish";
                    string sql = "SELECT a.*,IFNULL(c.DishNum, 1) * (a.DishNum) AS sumNum,b.MinZheKou FROM " + orderZhuoTaiDishTableName + " AS a LEFT OUTER JOIN " + orderZhuoTaiDishTableName + " AS c ON c.UID = a.ParentID INNER JOIN BaseDish AS b ON b.UID = a.DishID  WHERE a.IsTeJia = 0 AND a.DishStatusID = 1 AND (IFNULL(a.Memo7,'') = '' OR IFNULL(a.Memo7,'') = '('''')') AND a.OrderID='" + EscapeSql(orderID) + "' AND a.DishTypeID <> '" + dictCurrentUser["StoreID"] + "11111' AND (a.DishTotalMoney <> 0) Order By a.AddTime";

                    bool isApplyZheKouToZuoFa = Common.getSystemConfig("IsApplyZheKouToZuoFa", "0") == "1";
                    if (isApplyZheKouToZuoFa)
                    {
                        sql = "SELECT a.*,(case when a.Memo3 = '1' then a.DishNum else IFNULL(c.DishNum, 1) * (a.DishNum) end) AS sumNum,b.MinZheKou FROM " + orderZhuoTaiDishTableName + " AS a LEFT OUTER JOIN " + orderZhuoTaiDishTableName + " AS c ON c.UID = a.ParentID INNER JOIN BaseDish AS b ON b.UID = a.DishID  WHERE a.IsTeJia = 0 AND a.DishStatusID = 1 AND (IFNULL(a.Memo7,'') = '' OR IFNULL(a.Memo7,'') = '('''')') AND a.OrderID='" + EscapeSql(orderID) + "' AND a.DishTypeID <> '" + dictCurrentUser["StoreID"] + "11111' AND (a.DishTotalMoney <> 0 OR a.ParentID <> '') Order By a.AddTime";
                    }

                    DataTable dtOrderZhuoTaiDish = DataManager.Instance.executeQuery(cmd, sql, null);
                    List<Dictionary<string, object>> orderDishList = Common.ToDictionaryList(dtOrderZhuoTaiDish);

                    return CalVirtualZheKou(cmd, orderDishList, orderZheKou);

                }
                catch (Exception ex)
                {
                    Log.WriteLog("QianTai applyVirtualZheKou() : \r\n" + ex.ToString());
                    return new List<Dictionary<string, object>> { };
                }
                finally
                {
                    DataManager.Instance.CloseConnection(conn);
                }
            }
        }

        /// <summary>
        /// Returns the same dictionaries it was given, changed in place. It returns an empty list
        /// when there are no dishes or the template cannot be loaded.
        /// </summary>
        public static List<Dictionary<string, object>> CalVirtualZheKou(IDbCommand cmd, List<Dictionary<string, object>> orderDishList, Dictionary<string, object> orderZheKou)
        {
            if (orderDishList.Count <= 0)
                return new List<Dictionary<string, object>> { };

            decimal realOrderZheKouMoney;
            if (!updateZheKouDishes(cmd, orderDishList, orderZheKou, false, out realOrderZheKouMoney))
                return new List<Dictionary<string, object>> { };

            return orderDishList;
        }

        /// <summary>
        /// Returns the order's capped and rounded discount total without writing anything.
        /// zhekouType 1 treats zhekouValue as a template ID; any other type treats it as the kept
        /// percentage. Returns 0 when no dish qualifies, and -1 when the template is missing or an
        /// exception occurs.
        /// </summary>
        public static decimal GetZheKouMoney(string orderID, int zhekouType, string zhekouValue)
        {
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = null;
                try
                {
                    conn = DataManager.Instance.GetConnection();
                    IDbCommand cmd = conn.CreateCommand();

                    Dictionary<string, object> dictCurrentUser = Common.getCurrentUser(cmd);

                    string sql = "SELECT a.*,IFNULL(c.DishNum, 1) * (a.DishNum) AS sumNum,b.MinZheKou FROM OrderZhuoTaiDish AS a LEFT OUTER JOIN OrderZhuoTaiDish AS c ON c.UID = a.ParentID INNER JOIN BaseDish AS b ON b.UID = a.DishID  WHERE a.IsTeJia = 0 AND a.DishStatusID = 1 AND (IFNULL(a.Memo7,'') = '' OR IFNULL(a.Memo7,'') = '('''')') AND a.OrderID='" + EscapeSql(orderID) + "' AND a.DishTypeID <> '" + dictCurrentUser["StoreID"] + "11111' AND (a.DishTotalMoney <> 0) Order By a.AddTime";

                    bool isApplyZheKouToZuoFa = Common.getSystemConfig("IsApplyZheKouToZuoFa", "0") == "1";
                    if (isApplyZheKouToZuoFa)
                    {
                        sql = "SELECT a.*,(case when a.Memo3 = '1' then a.DishNum else IFNULL(c.DishNum, 1) * (a.DishNum) end) AS sumNum,b.MinZheKou FROM OrderZhuoTaiDish AS a LEFT OUTER JOIN OrderZhuoTaiDish AS c ON c.UID = a.ParentID INNER JOIN BaseDish AS b ON b.UID = a.DishID  WHERE a.IsTeJia = 0 AND a.DishStatusID = 1 AND (IFNULL(a.Memo7,'') = '' OR IFNULL(a.Memo7,'') = '('''')') AND a.OrderID='" + EscapeSql(orderID) + "' AND a.DishTypeID <> '" + dictCurrentUser["StoreID"] + "11111' AND (a.DishTotalMoney <> 0 OR a.ParentID <> '') Order By a.AddTime";
                    }

                    DataTable dtOrderZhuoTaiDish = DataManager.Instance.executeQuery(cmd, sql, null);
                    List<Dictionary<string, object>> orderDishList = Common.ToDictionaryList(dtOrderZhuoTaiDish);

                    if (orderDishList.Count <= 0)
                        return 0;

                    Dictionary<string, object> orderZheKou = new Dictionary<string, object>();
                    if (zhekouType == 1)
                    {
                        orderZheKou["ZKID"] = zhekouValue;
                        orderZheKou["ZheKouType"] = 1;
                    }
                    else
                    {
                        // ZKZiDingYi holds a string here, and Convert.ToDecimal later parses it; a
                        // non-numeric value throws and the method returns -1.
                        orderZheKou["ZKZiDingYi"] = zhekouValue;
                        orderZheKou["ZheKouType"] = 2;
                    }

                    decimal currMoney;
                    if (!updateZheKouDishes(cmd, orderDishList, orderZheKou, false, out currMoney))
                        return -1;

                    return currMoney;
                }
                catch (Exception ex)
                {
                    Log.WriteLog("QianTai GetZheKouMoney() : \r\n" + ex.ToString());
                    return -1;
                }
                finally
                {
                    DataManager.Instance.CloseConnection(conn);
                }
            }
        }

        /// <summary>
        /// Returns at once when the limit is 0; otherwise it converts the DataRow items to
        /// dictionaries and delegates to the list overload. The foreach cast requires every item to
        /// be a DataRow.
        /// </summary>
        protected static decimal HandleZheKouLimit(decimal sumZheKouMoney, decimal zheKouLimit, ArrayList zheKouDishes)
        {
            if (zheKouLimit == 0)
                return sumZheKouMoney;

            List<Dictionary<string, object>> zheKouDictDishes = new List<Dictionary<string, object>>();
            foreach (DataRow row in zheKouDishes)
            {
                zheKouDictDishes.Add(Common.ToDictionary(row));
            }
            return QianTai.HandleZheKouLimit(sumZheKouMoney, zheKouLimit, zheKouDictDishes);
        }
        /// <summary>
        /// Caps the order discount at zheKouLimit, where 0 means no cap. The comparison uses the
        /// rounded sum, but the scaling uses the raw sum. When over the cap, each discount is
        /// scaled by limit/sum and the last dish takes the remainder, so the dishes total exactly
        /// the limit; for example, 18 and 12 with limit 20 become 12 and 8. DishVIPPrice becomes
        /// (DishTotalMoney - discount - DishZuoFaMoney) / DishNum, e.g. (40 - 12 - 0) / 2 = 14.
        /// </summary>
        protected static decimal HandleZheKouLimit(decimal sumZheKouMoney, decimal zheKouLimit, List<Dictionary<string, object>> zheKouDishes)
        {
            if (zheKouLimit == 0)
                return sumZheKouMoney;

            int zheKouPrecision = 0;
            int mode = 0;
            int.TryParse(Common.getSystemConfig("ZheKouPrecision", "0"), out zheKouPrecision);
            int.TryParse(Common.getSystemConfig("ZheKouMode", "0"), out mode);
            decimal realOrderMoney = QianTai.handleNum(sumZheKouMoney, zheKouPrecision, mode);  //处理小数位数
            if (realOrderMoney <= zheKouLimit)
            {
                return sumZheKouMoney;
            }

            try
            {
                decimal currMoney = 0;
                for (int i = 0; i < zheKouDishes.Count; i++)     //遍历所有的折扣菜品
                {
                    Dictionary<string, object> zheKouDish = zheKouDishes[i];
                    decimal zheKouMoney = decimal.Parse(zheKouDish["DishZheKouMoney"].ToString());
                    if (i < zheKouDishes.Count - 1)  // 不是最后一个菜
                    {
                        decimal zheKouMoneyResult = zheKouMoney * zheKouLimit / sumZheKouMoney;
                        zheKouDish["DishZheKouMoney"] = decimal.Parse(Common.decimalFormatter(zheKouMoneyResult));
                        currMoney += decimal.Parse(zheKouDish["DishZheKouMoney"].ToString());
                    }
                    else  // 是最后一个菜
                    {
                        zheKouDish["DishZheKouMoney"] = decimal.Parse(Common.decimalFormatter(zheKouLimit - currMoney));
                    }
                    zheKouDish["DishVIPPrice"] = decimal.Parse(Common.decimalFormatter((decimal.Parse(zheKouDish["DishTotalMoney"].ToString()) - decimal.Parse(zheKouDish["DishZheKouMoney"].ToString()) - decimal.Parse(zheKouDish["DishZuoFaMoney"].ToString())) / decimal.Parse(zheKouDish["DishNum"].ToString())));
                }
                return zheKouLimit;
            }
            catch (Exception ex)
            {
                // On an exception, such as DishNum 0 in the division, the uncapped sum is
                // returned.
                Log.WriteLog("QianTai HandleZheKouLimit():" + ex.ToString());
                return sumZheKouMoney;
            }
        }


        /// <summary>
        /// Mode 1 rounds half away from zero, so 12.345 at precision 2 gives 12.35. Any other mode
        /// truncates toward negative infinity, so 12.349 gives 12.34 and -1.231 gives -1.24.
        /// Precision 0 makes the multiplier 1.
        /// </summary>
        public static decimal handleNum(decimal value, int precision, int mode)
        {
            if (mode == 1)
            {
                return Math.Round(value, precision, MidpointRounding.AwayFromZero);
            }
            else
            {
                decimal multiple = (decimal)Math.Pow(10, precision);
                return Math.Floor(value * multiple) / multiple;
            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. a'b becomes
        /// a''b; a null value becomes an empty string.
        /// </summary>
        private static string EscapeSql(object value)
        {
            return Convert.ToString(value).Replace("'", "''");
        }
    }
}

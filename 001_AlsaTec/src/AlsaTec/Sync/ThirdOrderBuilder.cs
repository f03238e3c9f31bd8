/*
 * Writes an order from an outside platform into the local order tables in one database
 * transaction. It writes the header, one table row, one dish row per line and one settlement row
 * per positive payment. The dishes are sent to the kitchen inside that transaction, and the order
 * is closed there when the settlements cover it. Printing and the sold-out upload happen only
 * after commit, outside the data lock. AddPayment adds a later platform payment to an existing
 * order, skips a payment number already recorded, and closes and prints the order once it is fully
 * paid.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace AlsaTec
{
    /// <summary>
    /// 平台订单的一个菜品：DishKey 为本地品项的UID或编码，找不到时用自定义品项
    /// </summary>
    public class ThirdOrderLine
    {
        /// <summary>
        /// Compared against both the UID and the DishCode of local dishes.
        /// </summary>
        public string DishKey;
        public string DishName;
        /// <summary>
        /// Num × Price, rounded, is the line total used for both the dish row and the order total.
        /// </summary>
        public decimal Num;
        public decimal Price;
    }

    /// <summary>
    /// 把平台（口碑、飞马）订单写成本地订单：开单、送单打印、按平台的支付结算，付清则结账。
    /// 写法同 TorraTiaOrderHandler.AddOrder。
    /// </summary>
    public static class ThirdOrderBuilder
    {
        /// <summary>
        /// orderID becomes the OrderInfo UID, so the caller must pass an ID not already used by a
        /// local order.
        /// </summary>
        public static bool AddOrder(string orderID, string orderCode, E_ORDER_SOURCE source, string tableName, int peopleNum, string memo,
            List<ThirdOrderLine> lines, Dictionary<string, decimal> payments, bool isPrint, out string errorMsg)
        {
            errorMsg = "";
            bool rtn = false, finished = false;
            // The single table row's UID. It is shared by every dish row and passed to send-order
            // printing.
            string orderTableId = Guid.NewGuid().ToString("N");
            // Filled only after the inserts succeed, and read after the lock only when rtn is
            // true.
            List<Dictionary<string, object>> dishes = null;
            List<Dictionary<string, object>> packages = new List<Dictionary<string, object>>();
            // The shared data lock, so the transaction does not interleave with other code that
            // takes this lock.
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = null;
                IDbTransaction trans = null;
                try
                {
                    // The logged-in user is recorded as creator, waiter and settler of every row.
                    Dictionary<string, object> curUser = Common.getCurrentUser();
                    string userID = curUser["UID"].ToString(), userName = curUser["TrueName"].ToString();
                    string now = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    int storeID = Convert.ToInt32(Common.getStoreID());

                    conn = DataManager.Instance.GetConnection();
                    trans = DataManager.Instance.BeginTrans(conn);
                    IDbCommand cmd = conn.CreateCommand();
                    cmd.Transaction = trans;
                    // Every dish is loaded once, with an empty type name when the type is missing;
                    // FindDish then filters in memory.
                    DataTable dishTable = DataManager.Instance.executeQuery(cmd, "SELECT BaseDish.*,IFNULL(BaseDishType.TypeName,'') AS TypeName FROM BaseDish LEFT JOIN BaseDishType ON BaseDishType.UID = BaseDish.TypeID");

                    decimal total = 0;
                    // Sums rounded line totals. For example, 2 × 12.50 plus 1 × 8.00 gives 33.00,
                    // which is written as both the original and the actual amount, with no
                    // discount.
                    foreach (ThirdOrderLine line in lines) total += Common.parseFormattedFloatNum(line.Num * line.Price);

                    // The header has IsFromWeb and IsWaiMai set to 1 and Source set to the
                    // platform value. Begin, end and settle times are all now.
                    Insert(cmd, "OrderInfo", new Dictionary<string, object> {
                        { "UID", orderID }, { "StoreID", storeID }, { "OrderCode", orderCode }, { "TMLCID", "" }, { "IsMember", 0 }, { "IsFromWeb", 1 }, { "PriceType", 1 },
                        { "TotalPeopleNum", peopleNum }, { "MemberID", "" }, { "MemberName", "" }, { "MemberLevel", 0 }, { "OrderStatus", 0 }, { "PreordainTypeID", "" },
                        { "PreordainID", "" }, { "OrderYuanShiMoney", total }, { "OrderCostMoney", 0 }, { "OrderShiJiMoney", total }, { "OrderZheKouMoney", 0 },
                        { "OrderYouMianMoney", 0 }, { "OrderMoLingMoney", 0 }, { "OrderMemberMoney", 0 }, { "FaPiaoMoney", 0 }, { "OrderDesc", memo }, { "IsMerge", 0 },
                        { "MergeTag", "" }, { "BeginTime", now }, { "EndTime", now }, { "FanJieSuanNum", 0 }, { "AddUser", userID }, { "AddTime", now }, { "AddName", userName },
                        { "UpdateUser", userID }, { "UpdateTime", now }, { "Memo", "" }, { "TaiKaHao", tableName }, { "JieSuanUserID", userID }, { "JieSuanUserName", userName },
                        { "JieSuanTime", now }, { "BanCiHaoID", "" }, { "LianTaiMark", "" }, { "IsWaiMai", 1 }, { "BAK1", "" }, { "BAK2", "" }, { "BAK3", "" }, { "ManagerID", "" },
                        { "ManagerName", "" }, { "IsEnterPayQueue", 0 }, { "BAK4", "" }, { "BAK5", "" }, { "OrderFenTanShiShouMoney", 0 }, { "ReportFormat", 0 }, { "Source", (int)source } });
                    // One table row with no real table ID; only the name carries the caller's
                    // table name.
                    Insert(cmd, "OrderZhuoTai", new Dictionary<string, object> {
                        { "UID", orderTableId }, { "StoreID", storeID }, { "OrderID", orderID }, { "ZhuoTaiID", "" }, { "ZhuoTaiName", tableName }, { "ZTPeopleNum", peopleNum },
                        { "ZhuoTaiDishOrder", 0 }, { "Memo", "" }, { "AddUser", userID }, { "AddTime", now }, { "UpdateUser", userID }, { "UpdateTime", now },
                        { "WaiterID", userID }, { "WaiterName", userName }, { "BAK1", "" }, { "BAK2", "" } });

                    // Gives dish display order 1, 2, 3… in line order.
                    int order = 0;
                    foreach (ThirdOrderLine line in lines)
                    {
                        DataRow dish = FindDish(dishTable, line);
                        // Throwing here rolls back the whole order. Because FindDish falls back to
                        // a temporary dish, this happens only when no enabled temporary dish
                        // exists.
                        if (dish == null) throw new Exception("未找到品项【" + line.DishName + "】");
                        decimal money = Common.parseFormattedFloatNum(line.Num * line.Price);
                        // The dish name and price come from the platform line, and the local sale
                        // price is kept as OriginPrice. HuaCaiNum is generated through the same
                        // command, so it is part of the transaction.
                        Insert(cmd, "OrderZhuoTaiDish", new Dictionary<string, object> {
                            { "UID", Guid.NewGuid().ToString("N") }, { "StoreID", storeID }, { "OrderID", orderID }, { "OrderZhuoTaiID", orderTableId }, { "DishID", V(dish["UID"]) },
                            { "DishName", line.DishName }, { "DishTypeID", V(dish["TypeID"]) }, { "DishTypeName", V(dish["TypeName"]) }, { "UnitID", V(dish["UnitID"]) }, { "UnitName", V(dish["UnitName"]) },
                            { "DishNum", line.Num }, { "DishTuiCaiNum", 0 }, { "DishZengSongNum", 0 }, { "DishNumOK", 0 }, { "DishTZS", 0 }, { "DishPrice", line.Price },
                            { "DishVIPPrice", V(dish["MemberPrice"]) }, { "DishWebPrice", V(dish["WebPrice"]) }, { "DishTotalMoney", money }, { "DishZheKouMoney", 0 }, { "DishPaidMoney", money },
                            { "DishZuoFaMoney", 0 }, { "DishCostMoney", V(dish["CostMoney"]) }, { "DishTiChengMoney", 0 }, { "DishStatusDesc", "" }, { "DishStatusID", 0 },
                            { "WaiterID", userID }, { "WaiterName", userName }, { "IsPackage", 0 }, { "BatchID", 1 }, { "DishDisplayOrder", ++order }, { "ShangCaiShiJian", now },
                            { "IsHuaCai", 0 }, { "HuaCaiNum", JavaScriptInterop.Instance.generateHuaCaiNumWithCMD(cmd) }, { "IsTemp", Common.convertToBool(dish["IsTemp"]) ? 1 : 0 },
                            { "ZuoFaIDs", "" }, { "ZuoFaNames", "" }, { "KouWeiIDS", "" }, { "KouWeiNames", "" }, { "Memo1", "" }, { "Memo2", "" }, { "Memo3", "" }, { "Memo4", "" },
                            { "Memo5", "" }, { "Memo6", "" }, { "AddUser", userID }, { "AddTime", now }, { "UpdateUser", userID }, { "UpdateTime", now }, { "SongDanUserName", userName },
                            { "SongDanTime", now }, { "IsTeJia", 0 }, { "OriginPrice", V(dish["SalePrice"]) }, { "ShiTeJiaParam", "" }, { "ActivityMode", 1 }, { "ActivityParam", "" }, { "ActivityTimes", 0 } });
                    }

                    // Counts the settlements written; they are numbered from 1.
                    int jieSuanOrder = 0;
                    foreach (KeyValuePair<string, decimal> pay in payments)
                    {
                        // Zero or negative amounts are skipped. With ReceiptAmount 0, no
                        // settlement is written, jieSuanOrder stays 0, and the order is left open.
                        if (pay.Value <= 0) continue;
                        // The payment key is a finance subject name. A missing subject throws and
                        // rolls back the order.
                        DataRow cwkm = QianTai.getSpecialCWKM(pay.Key);
                        if (cwkm == null) throw new Exception("未找到财务科目【" + pay.Key + "】");
                        InsertJieSuan(cmd, orderID, orderCode, cwkm, pay.Value, ++jieSuanOrder, "", userID, now);
                    }

                    // Re-reads the rows just inserted, through the transaction's command, so
                    // sending gets full records.
                    dishes = Common.ToDictionaryList(DataManager.Instance.executeQuery(cmd, "SELECT * FROM OrderZhuoTaiDish WHERE OrderID = ?", new object[] { orderID }));
                    if (QianTai.songDanForWeiXin(cmd, dishes, packages, userName))
                    {
                        // Closed only if at least one settlement exists and both checks pass; the
                        // conditions short-circuit in that order. The commit happens either way,
                        // so an underpaid order stays open for AddPayment.
                        finished = jieSuanOrder > 0 && QianTai.checkJieSuan(cmd, orderID) && QianTai.FinishOrder(cmd, orderID);
                        DataManager.Instance.CommitTrans(trans);
                        rtn = true;
                    }
                    else errorMsg = "送单失败";
                }
                catch (Exception ex)
                {
                    // The caller gets only the message; the full exception goes to the log.
                    errorMsg = ex.Message;
                    Log.WriteLog("ThirdOrderBuilder AddOrder(" + orderCode + "):" + ex.ToString());
                }
                finally
                {
                    // rtn is false both after an exception and after a failed send, so both roll
                    // back. The connection is always closed.
                    if (!rtn && trans != null) DataManager.Instance.RollbackTrans(trans);
                    if (conn != null) DataManager.Instance.CloseConnection(conn);
                }
            }
            // Runs after the lock is released, so printing does not hold the data lock.
            if (rtn && isPrint)
            {
                QianTai.printSongDanDanJu(orderID, orderTableId, dishes, packages);
                // The checkout bill is printed only when the order was closed above.
                if (finished)
                {
                    PrintMethod print = new PrintMethod();
                    print.generateJieZhangDan(orderID, false, false, true, false);
                    print.printIt();
                }
            }
            // The sold-out check runs even when printing is off.
            if (rtn && QianTai.checkUploadGuQing(dishes, packages)) JavaScriptInterop.Instance.uploadGuQing();
            return rtn;
        }

        /// <summary>
        /// 给未结账的本地订单加一笔平台支付（payNo 记在 Memo3，重复的支付不再记），付清则结账并打印结账单
        /// </summary>
        public static bool AddPayment(string orderID, string cwkmName, decimal money, string payNo, out string errorMsg)
        {
            errorMsg = "";
            Dictionary<string, object> orderInfo = QianTai.getOrderInfo(orderID);
            if (orderInfo == null)
            {
                errorMsg = "未找到订单：" + orderID;
                return false;
            }
            // A payment number already held by a valid settlement returns success with no change,
            // so repeating the same payment adds nothing.
            DataTable exist = DataManager.Instance.executeQueryReturnTable("SELECT count(*) FROM OrderJieSuan WHERE OrderID = ? AND Memo3 = ? AND IsValid = 1", new object[] { orderID, payNo });
            if (Convert.ToInt32(exist.Rows[0][0]) > 0) return true;
            DataRow cwkm = QianTai.getSpecialCWKM(cwkmName);
            if (cwkm == null)
            {
                errorMsg = "未找到财务科目【" + cwkmName + "】";
                return false;
            }
            lock (DataManager.getLockedDataObject())
            {
                // There is no transaction here; the single settlement insert is the only write.
                IDbConnection conn = DataManager.Instance.GetConnection();
                try
                {
                    IDbCommand cmd = conn.CreateCommand();
                    // The next JieSuanOrder is the count of all the order's settlements plus 1.
                    // For example, two existing rows give 3.
                    object count = DataManager.Instance.executeQuery(cmd, "SELECT count(*) FROM OrderJieSuan WHERE OrderID = ?", new object[] { orderID }).Rows[0][0];
                    InsertJieSuan(cmd, orderID, orderInfo["OrderCode"].ToString(), cwkm, money, Convert.ToInt32(count) + 1, payNo, Common.getCurrentUserID(), DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"));
                }
                catch (Exception ex)
                {
                    errorMsg = ex.Message;
                    Log.WriteLog("ThirdOrderBuilder AddPayment(" + orderID + "):" + ex.ToString());
                    return false;
                }
                finally
                {
                    DataManager.Instance.CloseConnection(conn);
                }
            }
            // Runs after the lock is released. If the order is still underpaid, it stays open and
            // the method still returns true.
            if (QianTai.checkJieSuan(orderID) && QianTai.FinishOrder(orderID))
            {
                PrintMethod print = new PrintMethod();
                print.generateJieZhangDan(orderID, false, true, false, false);
                print.printIt();
            }
            return true;
        }

        /// <summary>
        /// Received and actual amounts are equal, and no change is given. payNo goes in Memo3, and
        /// the duplicate check in AddPayment reads it from there.
        /// </summary>
        private static void InsertJieSuan(IDbCommand cmd, string orderID, string orderCode, DataRow cwkm, decimal money, int jieSuanOrder, string payNo, string userID, string now)
        {
            Insert(cmd, "OrderJieSuan", new Dictionary<string, object> {
                { "UID", Guid.NewGuid().ToString("N") }, { "StoreID", Common.getStoreID() }, { "OrderID", orderID }, { "OrderCode", orderCode }, { "CWKMID", V(cwkm["UID"]) },
                { "CWKMName", V(cwkm["CWKMName"]) }, { "ShouDaoMoney", money }, { "ZhaoLingMoney", 0 }, { "ShiShouMoney", money }, { "JieSuanType", 0 }, { "JieSuanDesc", "" },
                { "JieSuanOrder", jieSuanOrder }, { "IsValid", 1 }, { "Memo1", "" }, { "Memo2", "1" }, { "Memo3", payNo }, { "AddUser", userID }, { "AddTime", now },
                { "UpdateUser", userID }, { "UpdateTime", now } });
        }

        /// <summary>
        /// Single quotes are doubled for the DataTable.Select literal, so "a'b" becomes 'a''b'. It
        /// looks for an enabled, non-package dish by UID or code, then falls back to the first
        /// enabled temporary dish, and otherwise returns null.
        /// </summary>
        private static DataRow FindDish(DataTable dishTable, ThirdOrderLine line)
        {
            string key = (line.DishKey ?? "").Replace("'", "''");
            DataRow[] rows = dishTable.Select("(UID = '" + key + "' OR DishCode = '" + key + "') AND IsEnable = 1 AND IsPackage = 0");
            if (rows.Length == 0) rows = dishTable.Select("IsTemp = 1 AND IsEnable = 1 AND IsPackage = 0");
            return rows.Length > 0 ? rows[0] : null;
        }

        /// <summary>
        /// DBNull becomes an empty string, so the JSON handed to the insert holds "" instead of a
        /// null object.
        /// </summary>
        private static object V(object value)
        {
            return value is DBNull ? "" : value;
        }

        private static void Insert(IDbCommand cmd, string table, Dictionary<string, object> row)
        {
            // The row is serialized to JSON and inserted through the given command, so it joins
            // that command's transaction when one is set.
            DataManager.Instance.insertSingleRecord(cmd, table, Common.ToJsonString(row));
        }
    }
}

/*
 * Static helpers the fast-food cashier screen calls for each database step of an order. They cover
 * opening the order, adding and editing lines with their side dishes, methods, tastes and item
 * discounts, payments and coupons, sending and printing, holding and recalling, and the table
 * card, people count and shift checks. Single statements go through query and exec; related
 * changes go through execAll so they commit or roll back together. Line money is kept by
 * recalcDish and order money by UpdateOrderInfo, which the discount, write-off and refund methods
 * call last. sentDishes is the only shared state; printSongDanDanJu consumes each entry once.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Newtonsoft.Json;

namespace AlsaTec.ShouYin
{
    /// <summary>
    /// Order rules of the fast-food cashier screen. The order, discount, settlement and shift rules
    /// are QianTai's; this class adds what the screen needs on top: lines that are not sent yet
    /// (DishStatusID 0) count in the totals, hold and recall (OrderInfo.Memo 'G'), the table card
    /// number and the refund mode (negative lines).
    /// </summary>
    public static class ShouYinManages
    {
        /// <summary>Dishes sent by songdanForOrder, printed by printSongDanDanJu.</summary>
        private static readonly Dictionary<string, List<string[]>> sentDishes = new Dictionary<string, List<string[]>>();

        #region 数据访问
        private static DataTable query(string sql, params object[] args)
        {
            return DataManager.Instance.executeQueryReturnTable(sql, args);
        }

        private static bool exec(string sql, params object[] args)
        {
            return DataManager.Instance.ExecuteNonQuery(sql, args);
        }

        /// <summary>
        /// Runs statements (SQL with ? placeholders, then its values) in one transaction.
        /// </summary>
        private static bool execAll(List<object[]> statements)
        {
            // Holds DataManager's shared lock for the whole transaction, so other code locking the
            // same object waits until commit or rollback.
            lock (DataManager.getLockedDataObject())
            {
                // Declared outside the try block so the catch can roll back and the finally block
                // can close the connection.
                IDbConnection conn = null;
                IDbTransaction trans = null;
                try
                {
                    conn = DataManager.Instance.GetConnection();
                    trans = conn.BeginTransaction();
                    IDbCommand cmd = conn.CreateCommand();
                    cmd.Transaction = trans;
                    foreach (object[] st in statements)
                    {
                        // Each statement is an array: SQL first, then one value per ? mark, in
                        // order.
                        string sql = st[0].ToString();
                        // The SQL goes through DataManager.ChangeSql before its marks are counted,
                        // so the marks replaced are those of the rewritten text.
                        DataManager.Instance.ChangeSql(ref sql);
                        // Splitting on ? gives one more part than there are marks, and each part
                        // but the last gets a named parameter appended. For "WHERE A = ? AND B =
                        // ?" the parts are "WHERE A = ", " AND B = " and "". The joined text is
                        // "WHERE A = @P0  AND B = @P1 ". Any ? in the text, even inside a quoted
                        // literal, is taken as a mark.
                        string[] parts = sql.Split('?');
                        // One command object serves every statement, so the previous statement's
                        // parameters are cleared first.
                        cmd.Parameters.Clear();
                        for (int i = 0; i < parts.Length - 1; i++)
                        {
                            parts[i] += "@P" + i;
                            IDbDataParameter prm = cmd.CreateParameter();
                            prm.ParameterName = "@P" + i;
                            // A null value is sent as DBNull. With fewer values than marks, st[i +
                            // 1] throws and the whole batch rolls back.
                            prm.Value = st[i + 1] ?? DBNull.Value;
                            cmd.Parameters.Add(prm);
                        }
                        cmd.CommandText = string.Join(" ", parts);
                        cmd.ExecuteNonQuery();
                    }
                    // Commit happens only after every statement ran. Any exception is logged,
                    // rolls back all of them and returns false.
                    trans.Commit();
                    return true;
                }
                catch (Exception ex)
                {
                    Log.WriteLog("ShouYinManages execAll():\r\n" + ex.ToString());
                    if (trans != null) trans.Rollback();
                    return false;
                }
                finally
                {
                    DataManager.Instance.CloseConnection(conn);
                }
            }
        }

        /// <summary>
        /// Local time to the second with a literal T; the form used for the time values this class
        /// writes as text.
        /// </summary>
        private static string now()
        {
            return DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
        }

        private static decimal dec(object value)
        {
            // Null, DBNull and blank text all read as 0; anything else goes through
            // Convert.ToDecimal and throws if it is not a number.
            return object.Equals(null, value) || value == DBNull.Value || string.IsNullOrWhiteSpace(value.ToString()) ? 0 : Convert.ToDecimal(value);
        }

        public static List<Dictionary<string, object>> getEntityList(string tableName, string where, string orderBy = "")
        {
            return Common.ToDictionaryList(Common.getTable(tableName, where, orderBy));
        }
        #endregion

        #region 开台、点菜
        /// <summary>
        /// Opens a fast-food order through QianTai.KaiTai: an order with one table row that has no
        /// BaseZhuoTai yet; the table card number names it at settlement.
        /// </summary>
        public static Dictionary<string, object> kaiTai(out Dictionary<string, object> orderInfo)
        {
            // orderInfo stays null whenever the method returns null, so callers can test either.
            orderInfo = null;
            Dictionary<string, object> user = Common.getCurrentUser();
            DateTime time = DateTime.Now;
            // int.Parse throws if the store ID setting is not a number.
            int storeID = int.Parse(Common.getStoreID());
            // The order starts with one person, a fresh GUID and a code from QianTai.genOrderCode;
            // text columns get empty strings.
            Com.Dalvedex.Data.OrderInfo order = new Com.Dalvedex.Data.OrderInfo
            {
                UID = JavaScriptInterop.Instance.getGuid(), StoreID = storeID, OrderCode = QianTai.genOrderCode(), TMLCID = "", PriceType = 1,
                TotalPeopleNum = 1, MemberID = "", MemberName = "", PreordainTypeID = "", PreordainID = "", OrderDesc = "", MergeTag = "",
                BeginTime = time, AddUser = user["UID"].ToString(), AddTime = time, AddName = user["TrueName"].ToString(),
                UpdateUser = user["UID"].ToString(), UpdateTime = time, Memo = "", TaiKaHao = "", LianTaiMark = "", BanCiHaoID = "", BAK4 = "", BAK5 = ""
            };
            // The table row starts with an empty ZhuoTaiID and ZhuoTaiName; setOrderTaiKaHao later
            // writes the card number into ZhuoTaiName and Memo.
            Com.Dalvedex.Data.OrderZhuoTai zhuoTai = new Com.Dalvedex.Data.OrderZhuoTai
            {
                UID = JavaScriptInterop.Instance.getGuid(), StoreID = storeID, OrderID = order.UID, ZhuoTaiID = "", ZhuoTaiName = "", ZTPeopleNum = 1,
                WaiterID = user["UID"].ToString(), WaiterName = user["TrueName"].ToString(), Memo = "0", AddUser = user["UID"].ToString(), AddTime = time,
                UpdateUser = user["UID"].ToString(), UpdateTime = time, BAK1 = "", BAK2 = ""
            };
            string errorMsg;
            if (!QianTai.KaiTai(order, zhuoTai, out errorMsg))
            {
                MessageBox.Show("开台失败：" + errorMsg, "提示", MessageBoxButtons.OK);
                return null;
            }
            // Both rows are read back after the insert, so the returned dictionaries hold the
            // stored values rather than the objects built here.
            orderInfo = QianTai.getOrderInfo(order.UID);
            return QianTai.getOrderZhuoTai(zhuoTai.UID);
        }

        /// <summary>
        /// Builds a not-yet-sent line for a dish of the menu grid (one unit, negative in refund
        /// mode) and saves it when isSave is set.
        /// </summary>
        public static Dictionary<string, object> addDianCai(Dictionary<string, object> orderZhuoTai, DataRow dish, bool isTuiCaiState, bool isSave)
        {
            Dictionary<string, object> user = Common.getCurrentUser();
            // IsTeJia must be numeric in the dish row. A value of 1 selects TeJiaPrice, which also
            // becomes the VIP price.
            bool isTeJia = Convert.ToInt32(dish["IsTeJia"]) == 1;
            // In refund mode the line starts at −1, so its total and paid money are negative too.
            decimal num = isTuiCaiState ? -1 : 1;
            decimal price = isTeJia ? dec(dish["TeJiaPrice"]) : dec(dish["SalePrice"]);
            // Total is price × quantity, rounded, then passed through getMoneyBaseUnit with the
            // unit name. A price of 12 in refund mode gives 12 × −1 = −12 before the unit step.
            decimal total = QianTai.getMoneyBaseUnit(Common.parseFormattedFloatNum(price * num), dish["UnitName"].ToString());
            string time = now();
            Dictionary<string, object> item = new Dictionary<string, object>();
            item["UID"] = JavaScriptInterop.Instance.getGuid();
            item["StoreID"] = orderZhuoTai["StoreID"];
            item["OrderID"] = orderZhuoTai["OrderID"];
            item["OrderZhuoTaiID"] = orderZhuoTai["UID"];
            item["DishID"] = dish["UID"];
            item["DishName"] = dish["DishName"];
            item["DishTypeID"] = dish["TypeID"];
            item["DishTypeName"] = dish["TypeName"];
            item["UnitID"] = dish["UnitID"];
            item["UnitName"] = dish["UnitName"];
            item["DishNum"] = num;
            item["DishTuiCaiNum"] = 0;
            item["DishZengSongNum"] = 0;
            // DishNumOK is the inverse of the dish's ChangeWeight flag.
            item["DishNumOK"] = !Common.convertToBool(dish["ChangeWeight"]);
            item["DishTZS"] = 0;
            item["OriginPrice"] = dec(dish["SalePrice"]);
            item["DishPrice"] = price;
            item["DishVIPPrice"] = isTeJia ? price : dec(dish["MemberPrice"]);
            item["DishWebPrice"] = dec(dish["WebPrice"]);
            item["DishZuoFaMoney"] = 0;
            item["DishTotalMoney"] = total;
            item["DishZheKouMoney"] = 0;
            item["DishPaidMoney"] = total;
            item["DishCostMoney"] = dec(dish["CostMoney"]);
            item["DishTiChengMoney"] = dec(dish["TiChengPrice"]);
            item["FenTanDishPrice"] = 0;
            item["FenTanDishPaidMoney"] = 0;
            item["DishStatusDesc"] = "";
            // Status 0 is what GetDishSum (fast food) and deleteAll select on as not sent.
            item["DishStatusID"] = 0;
            item["WaiterID"] = user["UID"];
            item["WaiterName"] = user["TrueName"];
            item["IsPackage"] = Common.convertToBool(dish["IsPackage"]);
            item["BatchID"] = 0;
            item["DishDisplayOrder"] = 1;
            item["IsHuaCai"] = false;
            item["IsTemp"] = Common.convertToBool(dish["IsTemp"]);
            item["IsTeJia"] = isTeJia;
            item["ZuoFaIDs"] = "";
            item["ZuoFaNames"] = "";
            item["KouWeiIDS"] = "";
            item["KouWeiNames"] = "";
            item["Memo1"] = "1";
            item["Memo2"] = "";
            item["AddUser"] = user["UID"];
            item["AddTime"] = time;
            item["UpdateUser"] = user["UID"];
            item["UpdateTime"] = time;
            item["ParentID"] = "";
            item["ZheKouParam"] = 100;
            // For a special price, the promotion UID goes to ShiTeJiaParam; canApplyShiTeJia sums
            // the order's lines by it.
            item["ShiTeJiaParam"] = isTeJia ? dish["cuxiaoUID"].ToString() : "";
            item["ActivityTimes"] = 0;
            item["ActivityMode"] = 1;
            // The line is inserted only when isSave is set, and a failed insert returns null.
            // Without isSave the built dictionary is returned unsaved.
            if (isSave && !DataManager.Instance.insert("OrderZhuoTaiDish", new string[] { Common.ToJsonString(item) }))
                return null;
            return item;
        }

        /// <summary>
        /// Menu of the screen: enabled dishes of enabled types, filtered by type and by a keyword
        /// on name, quick code, code or bar code. Side dishes show in the grid only in mode 2, where
        /// the option panel leaves them out.
        /// </summary>
        public static DataTable LoadDish(string dishTypeID, string keyword, int showPeiCaiMode)
        {
            string sql = "SELECT BaseDish.*,BaseDishType.TypeName FROM BaseDish INNER JOIN BaseDishType ON BaseDishType.UID = BaseDish.TypeID WHERE BaseDish.IsEnable = 1 AND BaseDishType.IsEnable = 1";
            List<object> args = new List<object>();
            // A blank type ID means all types.
            if (!string.IsNullOrWhiteSpace(dishTypeID))
            {
                sql += " AND BaseDish.TypeID = ?";
                args.Add(dishTypeID);
            }
            if (!string.IsNullOrWhiteSpace(keyword))
            {
                // Name and quick code match anywhere, dish code only as a prefix and bar code only
                // exactly. Keyword 12 finds code 123 but not 312 by code.
                sql += " AND (BaseDish.DishName LIKE ? OR BaseDish.QuickCode1 LIKE ? OR BaseDish.DishCode LIKE ? OR BaseDish.BarCode = ?)";
                args.AddRange(new object[] { "%" + keyword + "%", "%" + keyword + "%", keyword + "%", keyword });
            }
            // Any mode other than 2 drops side dishes (IsPeiCai = 1) from the list.
            if (showPeiCaiMode != 2)
                sql += " AND BaseDish.IsPeiCai = 0";
            return query(sql + " ORDER BY BaseDish.DisplayOrder,BaseDish.DishCode", args.ToArray());
        }

        /// <summary>
        /// The current user's last open order that is not on hold, as its first table row.
        /// </summary>
        public static Dictionary<string, object> LoadLastOrder()
        {
            // Rows come newest first, so row 0 belongs to the current user's latest open order not
            // marked G. IFNULL lets an order with a null Memo count as not held.
            DataTable dt = query("SELECT OrderZhuoTai.* FROM OrderZhuoTai INNER JOIN OrderInfo ON OrderInfo.UID = OrderZhuoTai.OrderID WHERE OrderInfo.OrderStatus = 0 AND IFNULL(OrderInfo.Memo,'') <> 'G' AND OrderInfo.AddUser = ? ORDER BY OrderInfo.AddTime DESC", Common.getCurrentUserID());
            return object.Equals(null, dt) || dt.Rows.Count == 0 ? null : Common.ToDictionary(dt.Rows[0]);
        }

        /// <summary>
        /// Main lines of a table in the order they were added (side dishes hang under them).
        /// </summary>
        public static List<Dictionary<string, object>> refreshOrderDishesList(string orderZhuoTaiID)
        {
            // Side dishes are dropped and the rest sorted by AddTime. A row whose AddTime is not a
            // DateTime sorts first, as DateTime.MinValue.
            return QianTai.getOrderZhuoTaiDishList(orderZhuoTaiID).Where(x => !QianTai.IsPeiCai(x)).OrderBy(x => x["AddTime"] is DateTime ? (DateTime)x["AddTime"] : DateTime.MinValue).ToList();
        }

        /// <summary>
        /// Quantity of a dish already on the table; for fast food only the lines not sent yet,
        /// because the sold-out stock is taken when the lines are sent.
        /// </summary>
        public static decimal GetDishSum(string orderZhuoTaiID, string dishID, bool isKuaiCan)
        {
            // IFNULL makes a dish with no lines sum to 0 rather than null; refund lines are
            // negative and so reduce the sum.
            DataTable dt = query("SELECT IFNULL(SUM(DishNum),0) AS s FROM OrderZhuoTaiDish WHERE OrderZhuoTaiID = ? AND DishID = ?" + (isKuaiCan ? " AND DishStatusID = 0" : ""), orderZhuoTaiID, dishID);
            return object.Equals(null, dt) || dt.Rows.Count == 0 ? 0 : dec(dt.Rows[0]["s"]);
        }

        /// <summary>
        /// New lines from addDianCai have status 0 and Memo1 "1", so they count as not sent.
        /// </summary>
        public static bool hasSongDan(string memo1, int dishStatusID)
        {
            // Memo1 9 marks the lines of a reopened order, which were sent before.
            return dishStatusID == 1 || memo1 == "9";
        }

        public static bool UpdateNumDish(decimal dishNum, decimal zuoFaMoney, decimal totalMoney, decimal paidMoney, decimal zheKouMoney, string uid, decimal zengSongNum)
        {
            // Writes the caller's amounts as given; unlike recalcDish, nothing is recomputed here.
            return exec("UPDATE OrderZhuoTaiDish SET DishNum = ?,DishZuoFaMoney = ?,DishTotalMoney = ?,DishPaidMoney = ?,DishZheKouMoney = ?,DishZengSongNum = ?,UpdateUser = ?,UpdateTime = ? WHERE UID = ?",
                dishNum, zuoFaMoney, totalMoney, paidMoney, zheKouMoney, zengSongNum, Common.getCurrentUserID(), now(), uid);
        }

        public static bool deleteDish(string orderZhuoTaiDishID)
        {
            // The line's gifts go first, then the line and its side dishes (ParentID). Both run in
            // one transaction, so a failure leaves everything in place.
            return execAll(new List<object[]> {
                new object[] { "DELETE FROM OrderZengSongDish WHERE OrderZhuoTaiDishID = ?", orderZhuoTaiDishID },
                new object[] { "DELETE FROM OrderZhuoTaiDish WHERE UID = ? OR ParentID = ?", orderZhuoTaiDishID, orderZhuoTaiDishID } });
        }

        /// <summary>
        /// Removes every line of the table that is not sent yet, with its side dishes and gifts.
        /// </summary>
        public static bool deleteAll(string orderZhuoTaiID)
        {
            // The subquery picks the unsent lines. Gifts and side dishes are deleted before the
            // lines, because once the lines are gone the subquery would no longer find their UIDs.
            string unsent = "SELECT UID FROM OrderZhuoTaiDish WHERE OrderZhuoTaiID = ? AND DishStatusID = 0";
            return execAll(new List<object[]> {
                new object[] { "DELETE FROM OrderZengSongDish WHERE OrderZhuoTaiDishID IN (" + unsent + ")", orderZhuoTaiID },
                new object[] { "DELETE FROM OrderZhuoTaiDish WHERE ParentID IN (" + unsent + ")", orderZhuoTaiID },
                new object[] { "DELETE FROM OrderZhuoTaiDish WHERE OrderZhuoTaiID = ? AND DishStatusID = 0", orderZhuoTaiID } });
        }

        public static bool AddZengSong(Dictionary<string, object> dish, decimal num, string reason)
        {
            // Records num units given away against a line, with TZSNum 0 and no package detail;
            // the line's money is not changed here.
            return exec("INSERT INTO OrderZengSongDish(UID,OrderID,StoreID,OrderZhuoTaiID,OrderZhuoTaiDishID,IsPackage,PackageDishDetailID,ZengSongDesc,DishNum,TZSNum,AddTime,AddUser) VALUES(?,?,?,?,?,?,'',?,?,0,?,?)",
                JavaScriptInterop.Instance.getGuid(), dish["OrderID"], dish["StoreID"], dish["OrderZhuoTaiID"], dish["UID"], Common.convertToBool(dish["IsPackage"]) ? 1 : 0, reason ?? "", num, now(), Common.getCurrentUserID());
        }

        /// <summary>
        /// A special price may carry a per-order limit (BaseDishCuXiao.MaxCount, 0 for none); the
        /// other lines of the same promotion count against it.
        /// </summary>
        public static bool canApplyShiTeJia(string orderID, string cuXiaoID, string orderZhuoTaiDishID, decimal dishNum)
        {
            DataTable dt = query("SELECT MaxCount FROM BaseDishCuXiao WHERE UID = ?", cuXiaoID);
            // A missing promotion or a MaxCount of 0 or less means no limit.
            if (object.Equals(null, dt) || dt.Rows.Count == 0 || Convert.ToInt32(dt.Rows[0]["MaxCount"]) <= 0)
                return true;
            int maxCount = Convert.ToInt32(dt.Rows[0]["MaxCount"]);
            // The line being edited is left out by UID, so its old quantity is not counted twice;
            // a new line passes an empty string. Only special-price lines of the same promotion
            // anywhere in the order are summed.
            DataTable sum = query("SELECT IFNULL(SUM(DishNum),0) AS s FROM OrderZhuoTaiDish WHERE OrderID = ? AND ShiTeJiaParam = ? AND UID <> ? AND IsTeJia = 1", orderID, cuXiaoID, orderZhuoTaiDishID ?? "");
            // Math.Abs counts a refund quantity as positive. With MaxCount 2 and 1 already on
            // other lines, dishNum 1 passes (1 + 1 = 2) but 2 does not (1 + 2 = 3).
            if (dec(sum.Rows[0]["s"]) + Math.Abs(dishNum) > maxCount)
            {
                MessageBox.Show("特价菜品每单最多可点" + maxCount + "份", "提示", MessageBoxButtons.OK);
                return false;
            }
            return true;
        }
        #endregion

        #region 口味、做法、配菜、单品折扣
        public static bool setKouWei(string kouWeiIDs, string kouWeiNames, string orderZhuoTaiDishID)
        {
            // Null IDs or names are stored as empty strings; the line's money is not touched.
            return exec("UPDATE OrderZhuoTaiDish SET KouWeiIDS = ?,KouWeiNames = ?,UpdateTime = ? WHERE UID = ?", kouWeiIDs ?? "", kouWeiNames ?? "", now(), orderZhuoTaiDishID);
        }

        /// <summary>
        /// Line total = price × quantity + method surcharge + side dishes, by unit; an item discount
        /// (ZheKouParam under 100) is taken again from the new total.
        /// </summary>
        private static Dictionary<string, object> recalcDish(Dictionary<string, object> dish)
        {
            // Price 15, quantity 2, method surcharge 3 and side dishes 4 give 15 × 2 + 3 + 4 = 37
            // before rounding and the unit step.
            decimal total = QianTai.getMoneyBaseUnit(Common.parseFormattedFloatNum(dec(dish["DishPrice"]) * dec(dish["DishNum"]) + dec(dish["DishZuoFaMoney"]) + QianTai.getPeiCaiMoney(dish)), dish["UnitName"].ToString());
            // A missing, zero or negative ZheKouParam is treated as 100, meaning no item discount.
            decimal zheKouParam = dish.ContainsKey("ZheKouParam") && dec(dish["ZheKouParam"]) > 0 ? dec(dish["ZheKouParam"]) : 100;
            // Below 100 the discount is recomputed: 37 at 80 gives 37 × 20 / 100 = 7.4. At 100 the
            // stored DishZheKouMoney is kept as it is.
            decimal zheKou = zheKouParam < 100 ? Common.parseFormattedFloatNum(total * (100 - zheKouParam) / 100) : dec(dish["DishZheKouMoney"]);
            dish["DishTotalMoney"] = total;
            dish["DishZheKouMoney"] = zheKou;
            // Paid is total minus discount, here 37 − 7.4 = 29.6.
            dish["DishPaidMoney"] = Common.parseFormattedFloatNum(total - zheKou);
            // The dictionary already holds the new values before this write, and it is returned
            // whatever exec reports.
            exec("UPDATE OrderZhuoTaiDish SET ZuoFaIDs = ?,ZuoFaNames = ?,DishZuoFaMoney = ?,DishTotalMoney = ?,DishZheKouMoney = ?,DishPaidMoney = ?,ZheKouParam = ?,DishVIPPrice = ?,UpdateTime = ? WHERE UID = ?",
                dish["ZuoFaIDs"].ToString(), dish["ZuoFaNames"].ToString(), dec(dish["DishZuoFaMoney"]), total, zheKou, dish["DishPaidMoney"], zheKouParam, dec(dish["DishVIPPrice"]), now(), dish["UID"]);
            return dish;
        }

        public static Dictionary<string, object> setZuofa(Dictionary<string, object> dish, bool isTuiCaiState)
        {
            // The surcharge is made positive, then negated in refund mode so it has the same sign
            // as the refund quantity. A line with no methods gets 0.
            decimal zuoFa = string.IsNullOrWhiteSpace(dish["ZuoFaIDs"].ToString()) ? 0 : Math.Abs(QianTai.calPriceBaseZuoFa(dish, dish["ZuoFaIDs"].ToString()));
            dish["DishZuoFaMoney"] = isTuiCaiState ? -zuoFa : zuoFa;
            return recalcDish(dish);
        }

        /// <summary>
        /// Adds one portion of a side dish under a line (a click adds, it never removes); the side
        /// dish row itself carries no money, its price is counted in the main line.
        /// </summary>
        public static bool setPeiCai(Dictionary<string, object> parentDish, Dictionary<string, object> peiCai, bool isTuiCaiState)
        {
            if (object.Equals(null, peiCai))
                return false;
            decimal num = isTuiCaiState ? -1 : 1;
            // A side dish already under this line is found by parent and dish ID, and its quantity
            // is stepped by ±1 instead of adding a second row.
            DataTable dt = query("SELECT UID FROM OrderZhuoTaiDish WHERE ParentID = ? AND DishID = ?", parentDish["UID"], peiCai["UID"]);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return exec("UPDATE OrderZhuoTaiDish SET DishNum = DishNum + ?,UpdateTime = ? WHERE UID = ?", num, now(), dt.Rows[0]["UID"]);
            Dictionary<string, object> user = Common.getCurrentUser();
            bool isTeJia = peiCai.ContainsKey("IsTeJia") && Convert.ToInt32(peiCai["IsTeJia"]) == 1;
            // A new side-dish row copies the parent's DishStatusID, so under an unsent line it is
            // unsent too. The parent's money is not recomputed here; updatePeiCai does that.
            return exec("INSERT INTO OrderZhuoTaiDish(UID,StoreID,OrderID,OrderZhuoTaiID,DishID,DishName,DishTypeID,DishTypeName,UnitID,UnitName,DishNum,DishPrice,DishVIPPrice,DishWebPrice,OriginPrice,DishCostMoney,DishStatusID,WaiterID,WaiterName,BatchID,IsTeJia,Memo1,AddUser,AddTime,UpdateUser,UpdateTime,ParentID) VALUES(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,0,?,'1',?,?,?,?,?)",
                JavaScriptInterop.Instance.getGuid(), parentDish["StoreID"], parentDish["OrderID"], parentDish["OrderZhuoTaiID"], peiCai["UID"], peiCai["DishName"], peiCai["TypeID"], peiCai["TypeName"], peiCai["UnitID"], peiCai["UnitName"],
                num, dec(peiCai["SalePrice"]), dec(peiCai["SalePrice"]), dec(peiCai["WebPrice"]), dec(peiCai["SalePrice"]), dec(peiCai["CostMoney"]), Convert.ToInt32(parentDish["DishStatusID"]),
                user["UID"], user["TrueName"], isTeJia ? 1 : 0, user["UID"], now(), user["UID"], now(), parentDish["UID"]);
        }

        public static Dictionary<string, object> updatePeiCai(Dictionary<string, object> parentDish)
        {
            string names, key;
            decimal money;
            // The key output is read but only names and money go into the result.
            getPeiCai(parentDish["UID"].ToString(), dec(parentDish["DishNum"]), out names, out money, out key);
            // recalcDish writes the parent's new totals back to the database before they are
            // copied into the result.
            Dictionary<string, object> dish = recalcDish(parentDish);
            Dictionary<string, object> result = new Dictionary<string, object>();
            result["peiCaiMoney"] = money;
            result["names"] = names;
            result["DishTotalMoney"] = dish["DishTotalMoney"];
            result["DishPaidMoney"] = dish["DishPaidMoney"];
            result["DishZheKouMoney"] = dish["DishZheKouMoney"];
            return result;
        }

        /// <summary>
        /// Side dishes of a line: names (with count), their money for the line's quantity and the
        /// comma-joined dish IDs that mark them in the option panel.
        /// </summary>
        public static void getPeiCai(string parentID, decimal parentNum, out string names, out decimal money, out string key)
        {
            // Rows are ordered by AddTime, so names and key list side dishes in the order they
            // were added. Counts are absolute, so a refund side dish of −2 shows as ×2.
            List<Dictionary<string, object>> list = Common.ToDictionaryList(query("SELECT * FROM OrderZhuoTaiDish WHERE ParentID = ? ORDER BY AddTime", parentID));
            names = string.Join(",", list.Select(x => x["DishName"].ToString() + "×" + Common.parseFormattedFloatNum(Math.Abs(dec(x["DishNum"])))));
            key = string.Join(",", list.Select(x => x["DishID"].ToString()));
            // With no side dishes the money is 0 without calling QianTai. Otherwise getPeiCaiMoney
            // gets only the parent UID and quantity.
            money = list.Count == 0 ? 0 : QianTai.getPeiCaiMoney(new Dictionary<string, object> { { "UID", parentID }, { "DishNum", parentNum } });
        }

        public static object setDanPinZheKou(Dictionary<string, object> dish, decimal zheKou, bool isTuiCaiState)
        {
            // zheKou is a percentage where 100 means full price.
            dish["ZheKouParam"] = zheKou;
            // Price 25 at 80 sets DishVIPPrice to 20; recalcDish then takes 20% of the line total
            // as the discount.
            dish["DishVIPPrice"] = Common.parseFormattedFloatNum(dec(dish["DishPrice"]) * zheKou / 100);
            return recalcDish(dish);
        }

        public static object CancelDanPin(Dictionary<string, object> dish, bool isTuiCaiState)
        {
            dish["ZheKouParam"] = 100;
            // Clearing the amount matters: at ZheKouParam 100, recalcDish keeps the stored
            // DishZheKouMoney, so the old discount would otherwise remain.
            dish["DishZheKouMoney"] = 0;
            dish["DishVIPPrice"] = dish["DishPrice"];
            return recalcDish(dish);
        }

        /// <summary>
        /// After a quantity change: the item discount amount for the new total, or null when the
        /// line has no item discount.
        /// </summary>
        public static Dictionary<string, decimal> setDanPin(Dictionary<string, object> dish)
        {
            // A missing key means 100. Zero or less, and 100 or more, both return null.
            decimal zheKouParam = dish.ContainsKey("ZheKouParam") ? dec(dish["ZheKouParam"]) : 100;
            if (zheKouParam <= 0 || zheKouParam >= 100)
                return null;
            // Uses the DishTotalMoney already in the dictionary, so it must hold the new total;
            // total 50 at 90 gives 5 off and 45 paid. Nothing is written to the database.
            decimal zheKou = Common.parseFormattedFloatNum(dec(dish["DishTotalMoney"]) * (100 - zheKouParam) / 100);
            return new Dictionary<string, decimal> { { "DishZheKouMoney", zheKou }, { "DishPaidMoney", Common.parseFormattedFloatNum(dec(dish["DishTotalMoney"]) - zheKou) } };
        }
        #endregion

        #region 金额
        /// <summary>
        /// Recomputes the order totals over every line, sent or not, after the order discount has
        /// been spread over them (QianTai's rules).
        /// </summary>
        public static bool UpdateOrderInfo(string orderID)
        {
            // The order discount is spread first so the sums below include the new per-line
            // discount amounts.
            QianTai.ApplyZheKouToDish(orderID, false);
            // Both statements run in one transaction. The first sums total and discount over all
            // lines of the order; the second derives the actual amount from those fresh values.
            // For example 100 − 10 discount − 5 YouMian − 0.5 MoLing − 0 member = 84.5.
            return execAll(new List<object[]> {
                new object[] { "UPDATE OrderInfo SET OrderYuanShiMoney=(SELECT IFNULL(SUM(DishTotalMoney),0) FROM OrderZhuoTaiDish WHERE OrderZhuoTaiDish.OrderID=OrderInfo.UID),OrderZheKouMoney=(SELECT IFNULL(SUM(DishZheKouMoney),0) FROM OrderZhuoTaiDish WHERE OrderZhuoTaiDish.OrderID=OrderInfo.UID) WHERE UID=?", orderID },
                new object[] { "UPDATE OrderInfo SET OrderShiJiMoney=OrderYuanShiMoney-OrderZheKouMoney-OrderYouMianMoney-OrderMoLingMoney-OrderMemberMoney WHERE UID=?", orderID } });
        }

        public static bool calMoLingJieSuanMoney(string orderID, bool isCash)
        {
            return QianTai.calMoLingJieSuanMoney(orderID, isCash);
        }

        public static decimal GetOrderYiShouMoney(string orderID)
        {
            // Only valid payments are summed. ShiShouMoney is the amount applied, not what was
            // handed over.
            DataTable dt = query("SELECT IFNULL(SUM(ShiShouMoney),0) AS s FROM OrderJieSuan WHERE OrderID = ? AND IsValid = 1", orderID);
            return object.Equals(null, dt) || dt.Rows.Count == 0 ? 0 : Common.parseFormattedFloatNum(dec(dt.Rows[0]["s"]));
        }

        public static bool confirmYouMian(decimal youMian, Dictionary<string, object> orderInfo)
        {
            // The new YouMian amount replaces any earlier one. Totals are recomputed only if that
            // update succeeded, because && short-circuits.
            return exec("UPDATE OrderInfo SET OrderYouMianMoney = ?,UpdateUser = ?,UpdateTime = ? WHERE UID = ?", youMian, Common.getCurrentUserID(), now(), orderInfo["UID"])
                && UpdateOrderInfo(orderInfo["UID"].ToString());
        }
        #endregion

        #region 折扣
        public static Dictionary<string, object> GetZheKou(string zheKouID)
        {
            // Matches either the store UID or the head-office ZongBuUID, so an ID from either side
            // finds the template; with several matches the first row wins.
            DataTable dt = query("SELECT * FROM BaseZheKouTemplate WHERE UID = ? OR ZongBuUID = ?", zheKouID, zheKouID);
            return object.Equals(null, dt) || dt.Rows.Count == 0 ? null : Common.ToDictionary(dt.Rows[0]);
        }

        public static Dictionary<string, object> GetOrderZheKou(string orderID)
        {
            return QianTai.getOrderZheKou(orderID);
        }

        /// <summary>
        /// A discount and the payment accounts bound to it in BaseZheKouCWKM exclude each other.
        /// Given a discount, the message names a bound account already paid with; given an
        /// account, it names the order's discount bound to it. Empty when there is none.
        /// </summary>
        public static string checkJsfsForZheKou(string orderID, string zheKouOrCWKMID)
        {
            // One parameter serves both cases: first it is tried as a discount ID against paid
            // accounts, then as an account ID against the order's discounts.
            DataTable dt = query("SELECT DISTINCT OrderJieSuan.CWKMName FROM OrderJieSuan INNER JOIN BaseZheKouCWKM ON BaseZheKouCWKM.CWKMID = OrderJieSuan.CWKMID WHERE OrderJieSuan.OrderID = ? AND OrderJieSuan.IsValid = 1 AND BaseZheKouCWKM.ZheKouID = ?", orderID, zheKouOrCWKMID);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return "订单已使用结算方式【" + string.Join(",", dt.AsEnumerable().Select(r => r["CWKMName"].ToString())) + "】";
            // Rows with BAK2 "0" are skipped; applyZheKouNow writes an empty BAK2, so its
            // discounts count here.
            dt = query("SELECT DISTINCT OrderZheKou.ZKName FROM OrderZheKou INNER JOIN BaseZheKouCWKM ON BaseZheKouCWKM.ZheKouID = OrderZheKou.ZKID WHERE OrderZheKou.OrderID = ? AND OrderZheKou.BAK2 <> '0' AND BaseZheKouCWKM.CWKMID = ?", orderID, zheKouOrCWKMID);
            if (!object.Equals(null, dt) && dt.Rows.Count > 0)
                return "订单已使用折扣【" + string.Join(",", dt.AsEnumerable().Select(r => r["ZKName"].ToString())) + "】";
            return "";
        }

        /// <summary>
        /// Puts a discount on the order (a template, or ZheKouType 2 with its own percentage) and
        /// spreads it over the lines. source: 1 cashier, 2 member card, 3 coupon; bak1 holds the
        /// card or coupon number.
        /// </summary>
        public static bool applyZheKouNow(Dictionary<string, object> zheKou, Dictionary<string, object> orderInfo, string shouQuanRenID, int source, string bak1)
        {
            string orderID = orderInfo["UID"].ToString();
            // ZheKouType and ZKZiDingYi default to 0 when the dictionary lacks them.
            int type = zheKou.ContainsKey("ZheKouType") ? Convert.ToInt32(zheKou["ZheKouType"]) : 0;
            decimal ziDingYi = zheKou.ContainsKey("ZKZiDingYi") ? dec(zheKou["ZKZiDingYi"]) : 0;
            // This method keeps one discount row per order: an existing row is overwritten, with
            // BAK2 and AttachZheKouID cleared, otherwise a new one is inserted.
            Dictionary<string, object> old = QianTai.getOrderZheKou(orderID);
            bool ok;
            if (object.Equals(null, old))
                ok = exec("INSERT INTO OrderZheKou(UID,StoreID,OrderID,OrderCode,ZKID,ZKName,ZKZiDingYi,ZheKouType,AddUser,AddUserName,ShouQuanRenID,AddTime,UpdateUser,UpdateTime,ZheKouSource,BAK1,BAK2,AttachZheKouID) VALUES(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,'','')",
                    JavaScriptInterop.Instance.getGuid(), Common.getStoreID(), orderID, orderInfo["OrderCode"], zheKou["UID"], zheKou["TempName"], ziDingYi, type,
                    Common.getCurrentUserID(), Common.getCurrentUserName(), shouQuanRenID ?? "", now(), Common.getCurrentUserID(), now(), source, bak1 ?? "");
            else
                ok = exec("UPDATE OrderZheKou SET ZKID = ?,ZKName = ?,ZKZiDingYi = ?,ZheKouType = ?,ShouQuanRenID = ?,ZheKouSource = ?,BAK1 = ?,BAK2 = '',AttachZheKouID = '',UpdateUser = ?,UpdateTime = ? WHERE UID = ?",
                    zheKou["UID"], zheKou["TempName"], ziDingYi, type, shouQuanRenID ?? "", source, bak1 ?? "", Common.getCurrentUserID(), now(), old["UID"]);
            // Totals are recomputed only when the write succeeded.
            return ok && UpdateOrderInfo(orderID);
        }

        public static bool delZheKou(Dictionary<string, object> orderInfo, bool isShowMsg)
        {
            string errorMessage;
            bool ok = QianTai.CancelZheKou(orderInfo["UID"].ToString(), out errorMessage) && UpdateOrderInfo(orderInfo["UID"].ToString());
            // The message is shown only when isShowMsg is set; the result is returned either way.
            if (!ok && isShowMsg)
                MessageBox.Show(errorMessage, "提示", MessageBoxButtons.OK);
            return ok;
        }
        #endregion

        #region 权限
        /// <summary>
        /// A right by its name: the QianTai right of that name, else the SysRight row of that name.
        /// </summary>
        public static bool hasRightBaseUser(Dictionary<string, object> user, string rightName)
        {
            QianTai.E_SYSTEM_RIGHT right;
            // A name matching an E_SYSTEM_RIGHT member is used directly; Enum.TryParse also
            // accepts a numeric string. Otherwise the SysRight RightID is cast to the enum, and an
            // unknown name becomes 0.
            if (!Enum.TryParse(rightName, out right))
            {
                DataTable dt = query("SELECT RightID FROM SysRight WHERE RightName = ?", rightName);
                right = (QianTai.E_SYSTEM_RIGHT)(object.Equals(null, dt) || dt.Rows.Count == 0 ? 0 : Convert.ToInt32(dt.Rows[0]["RightID"]));
            }
            return QianTai.hasRight(user, right);
        }

        /// <summary>
        /// Managers may give any discount; others only those granted to them in BaseZheKouRight.
        /// </summary>
        public static bool hasZheKouRightBaseUser(string zheKouID, Dictionary<string, object> user = null)
        {
            // With no user given, the current user is checked; no current user means no right.
            if (object.Equals(null, user))
                user = Common.getCurrentUser();
            if (object.Equals(null, user))
                return false;
            if (Common.convertToBool(user["IsManager"]))
                return true;
            DataTable dt = query("SELECT UID FROM BaseZheKouRight WHERE ZheKouID = ? AND UserID = ?", zheKouID, user["UID"]);
            return !object.Equals(null, dt) && dt.Rows.Count > 0;
        }

        public static Dictionary<string, object> getOperatorByshouQuanCode(string shouQuanCode)
        {
            // Only enabled users match; if several share the code, the first row is used.
            DataTable dt = query("SELECT * FROM SysGroupUser WHERE ShouQuanCode = ? AND IsEnable = 1", shouQuanCode);
            return object.Equals(null, dt) || dt.Rows.Count == 0 ? null : Common.ToDictionary(dt.Rows[0]);
        }
        #endregion

        #region 结算
        /// <summary>
        /// Sends every line not sent yet through QianTai (without the kitchen slip, which
        /// printSongDanDanJu prints once the bill is settled).
        /// </summary>
        public static bool songdanForOrder(Dictionary<string, object> orderInfo)
        {
            string orderID = orderInfo["UID"].ToString();
            List<string[]> sent = new List<string[]>();
            // Each table row of the order is sent in turn. A failure returns false at once: tables
            // already sent stay sent and nothing is stored for printing.
            foreach (Dictionary<string, object> zhuoTai in QianTai.getOrderZhuoTaiList(orderID))
            {
                string zhuoTaiID = zhuoTai["UID"].ToString();
                List<Dictionary<string, object>> dishes = QianTai.getOrderZhuoTaiDishList(zhuoTaiID, false);
                List<Dictionary<string, object>> packages = QianTai.getOrderPackageDishList(zhuoTaiID, false);
                if (!QianTai.SongDanAndPrint(orderID, zhuoTaiID, dishes, packages, false, Common.getCurrentUserID(), Common.getCurrentUserName()))
                    return false;
                // Per table the entry keeps the table UID, the comma-joined line UIDs and the
                // comma-joined package UIDs. They are taken from the lists that were sent, so the
                // slip later covers exactly these lines.
                sent.Add(new string[] { zhuoTaiID, string.Join(",", dishes.Select(x => x["UID"].ToString())), string.Join(",", packages.Select(x => x["UID"].ToString())) });
            }
            // A second call for the same order replaces the earlier entry; the lock guards the
            // dictionary shared by all callers.
            lock (sentDishes) sentDishes[orderID] = sent;
            return true;
        }

        public static void printSongDanDanJu(string orderID)
        {
            List<string[]> sent;
            lock (sentDishes)
            {
                // The entry is removed under the lock before printing, so each batch prints at
                // most once even if this is called twice. With no entry nothing prints.
                if (!sentDishes.TryGetValue(orderID, out sent))
                    return;
                sentDishes.Remove(orderID);
            }
            foreach (string[] item in sent)
            {
                // Lines are reloaded by UID so the slip shows their current state; a table whose
                // lines are all gone is skipped.
                List<Dictionary<string, object>> dishes = QianTai.getOrderZhuoTaiDishList(item[1].Split(','));
                if (dishes.Count > 0)
                    QianTai.printSongDanDanJu(orderID, item[0], dishes, QianTai.getOrderPackageDishList(item[2].Split(',')), Common.getCurrentUserName());
            }
        }

        public static void printQianTaiDanJu(string content)
        {
            PrintMethod pm = new PrintMethod();
            string printerID = pm.getLocalPrinterID();
            // Returns without printing when this machine has no local printer ID.
            if (string.IsNullOrWhiteSpace(printerID))
                return;
            pm.addPrinterContent(printerID, content);
            pm.printIt();
        }

        /// <summary>
        /// Records a payment. ZhaoLingMoney is what was handed over beyond the amount applied
        /// (change in cash).
        /// </summary>
        public static bool addJieSuan(Dictionary<string, object> orderInfo, string cwkmID, string cwkmName, decimal shouDaoMoney, decimal shiShouMoney, string jieSuanDesc, string memo1, string memo2, string memo3)
        {
            // Change is what was received minus what was applied, rounded: 100 handed over for
            // 86.5 applied records 13.5.
            return addJieSuan(orderInfo, cwkmID, cwkmName, shouDaoMoney, shiShouMoney, Common.parseFormattedFloatNum(shouDaoMoney - shiShouMoney), jieSuanDesc, memo1, memo2, memo3);
        }

        /// <summary>
        /// Member-card form: ShouDaoMoney holds the part paid from gift balance and ZhaoLingMoney
        /// the part paid from real balance, as the card server splits them.
        /// </summary>
        public static bool addJieSuan(Dictionary<string, object> orderInfo, string cwkmID, string cwkmName, decimal shouDaoMoney, decimal shiShouMoney, decimal zhaoLingMoney, string jieSuanDesc, string memo1, string memo2, string memo3)
        {
            string orderID = orderInfo["UID"].ToString();
            // The payment insert and the BAK3 update share one transaction. The payment is
            // numbered after the existing ones (max JieSuanOrder + 1). BAK3 gets the sum of valid
            // ShiShouMoney as text, recomputed from all rows rather than incremented.
            bool ok = execAll(new List<object[]> {
                new object[] { "INSERT INTO OrderJieSuan(UID,StoreID,OrderID,OrderCode,CWKMID,CWKMName,ShouDaoMoney,ZhaoLingMoney,ShiShouMoney,JieSuanType,JieSuanDesc,JieSuanOrder,IsValid,Memo1,Memo2,Memo3,AddUser,AddTime,UpdateUser,UpdateTime) VALUES(?,?,?,?,?,?,?,?,?,0,?,?,1,?,?,?,?,?,?,?)",
                    JavaScriptInterop.Instance.getGuid(), Common.getStoreID(), orderID, orderInfo["OrderCode"], cwkmID, cwkmName, shouDaoMoney, zhaoLingMoney, shiShouMoney,
                    jieSuanDesc ?? "", QianTai.getMaxJieSuanOrder(orderID) + 1, memo1 ?? "", memo2 ?? "", memo3 ?? "", Common.getCurrentUserID(), now(), Common.getCurrentUserID(), now() },
                new object[] { "UPDATE OrderInfo SET BAK3=(SELECT CAST(IFNULL(SUM(ShiShouMoney),0) AS varchar) FROM OrderJieSuan WHERE OrderID = ? AND IsValid = 1) WHERE UID = ?", orderID, orderID } });
            // The failure message is shown here before false is returned.
            if (!ok)
                MessageBox.Show("添加结算方式【" + cwkmName + "】失败！", "提示", MessageBoxButtons.OK);
            return ok;
        }

        public static List<Dictionary<string, object>> getOrderJieSuans(string orderID)
        {
            // Only valid payments, in the order they were numbered.
            return Common.ToDictionaryList(query("SELECT * FROM OrderJieSuan WHERE OrderID = ? AND IsValid = 1 ORDER BY JieSuanOrder", orderID));
        }

        public static Dictionary<string, object> getCaiWuKeMuByName(string name)
        {
            DataRow row = QianTai.getSpecialCWKM(name);
            return object.Equals(null, row) ? null : Common.ToDictionary(row);
        }

        /// <summary>
        /// Whether an account is the named special payment: by its type's name when it has a type,
        /// else by its own name.
        /// </summary>
        public static bool isSpecialPayManner(string cwkmID, string specialName)
        {
            Dictionary<string, object> caiWuKeMu = QianTai.getCaiWuKeMu(cwkmID);
            if (object.Equals(null, caiWuKeMu))
                return false;
            // A missing type ID, including null, falls back to the account name. Names are trimmed
            // and compared exactly and case-sensitively.
            if (string.IsNullOrWhiteSpace(Convert.ToString(caiWuKeMu["CWKMTypeID"])))
                return caiWuKeMu["CWKMName"].ToString().Trim().Equals(specialName);
            Dictionary<string, object> type = QianTai.getCaiWuKeMuType(caiWuKeMu["CWKMTypeID"].ToString().Trim());
            return !object.Equals(null, type) && type["Name"].ToString().Trim().Equals(specialName);
        }

        public static bool isExistCashJieSuan(string orderID)
        {
            return getOrderJieSuans(orderID).Any(x => isSpecialPayManner(x["CWKMID"].ToString(), "现金"));
        }

        public static decimal getZhaoLingMoney(string orderID)
        {
            // Only cash rows' ZhaoLingMoney is summed, since on member-card rows that column holds
            // the real-balance part instead.
            return Common.parseFormattedFloatNum(getOrderJieSuans(orderID).Where(x => isSpecialPayManner(x["CWKMID"].ToString(), "现金")).Sum(x => dec(x["ZhaoLingMoney"])));
        }

        public static List<Dictionary<string, object>> getMobilePayedManner(string orderID)
        {
            // Rows of either the 支付宝 or the 微支付 special payment count.
            return getOrderJieSuans(orderID).Where(x => isSpecialPayManner(x["CWKMID"].ToString(), "支付宝") || isSpecialPayManner(x["CWKMID"].ToString(), "微支付")).ToList();
        }

        /// <summary>True while the mobile trade is not recorded on any payment yet.</summary>
        public static bool checkMobilePayForQuery(string outTradeNo)
        {
            DataTable dt = query("SELECT UID FROM OrderJieSuan WHERE CAST(Memo3 AS varchar(255)) = ?", outTradeNo);
            // A failed lookup (null table) returns false, so the trade is not treated as
            // unrecorded when the query fails.
            return !object.Equals(null, dt) && dt.Rows.Count == 0;
        }

        /// <summary>
        /// Records a paid mobile trade on its order: the requested amount is applied, the trade
        /// number goes to Memo3.
        /// </summary>
        public static bool addMobileCWKM(Dictionary<string, object> payResult, Dictionary<string, object> cwkm)
        {
            Dictionary<string, object> orderInfo = QianTai.getOrderInfo(payResult["OrderID"].ToString());
            if (object.Equals(null, orderInfo) || object.Equals(null, cwkm))
                return false;
            decimal money = Common.parseFormattedFloatNum(dec(payResult["RequestMoney"]));
            // Received and applied amounts are equal, so the payment records no change; Memo3 gets
            // the trade number that checkMobilePayForQuery looks for.
            return addJieSuan(orderInfo, cwkm["UID"].ToString(), cwkm["CWKMName"].ToString(), money, money, "", "", "", payResult["OutTradeNo"].ToString());
        }

        public static bool isUseKouBeiPay()
        {
            // Only the exact setting value "1" turns it on; a missing setting reads as "0".
            return Common.getSystemConfig("IsKouBeiAfterPay", "0") == "1";
        }

        /// <summary>The order's lines for the pay centre, encrypted like the other server parameters.</summary>
        public static string getPayDishes(string orderID)
        {
            // Only five fields per line are sent, and the JSON is encrypted with RSAEncrypt before
            // it is returned.
            var dishes = QianTai.getOrderZhuoTaiDishListBaseOrderID(orderID).Select(x => new { DishID = x["DishID"], DishName = x["DishName"], DishNum = x["DishNum"], DishPrice = x["DishPrice"], DishPaidMoney = x["DishPaidMoney"] });
            return RSAEncrypt.EncryptString(Common.ToJsonString(dishes));
        }

        /// <summary>Form body for the coupon server: the order and its lines as JSON.</summary>
        public static string getPostOrderData(Dictionary<string, object> orderInfo)
        {
            string orderID = orderInfo["UID"].ToString();
            // The JSON is URL-escaped so it can travel as a form field value.
            return "orderData=" + Uri.EscapeDataString(Common.ToJsonString(new { OrderInfo = QianTai.getOrderInfo(orderID), Dishes = QianTai.getOrderZhuoTaiDishListBaseOrderID(orderID) }));
        }

        /// <summary>
        /// A dish coupon pays for that many units of the dish with the 优惠券 account; the lines it
        /// covers are marked with the coupon number (Memo7) so no discount or coupon takes them again.
        /// </summary>
        public static bool zengSongCaiPinQuan(Dictionary<string, object> orderInfo, Dictionary<string, object> yanQuanData, Dictionary<string, object> cwkm)
        {
            // usecount is the number of units the coupon pays for; value is the dish ID matched
            // below.
            decimal remain = dec(yanQuanData["usecount"]);
            decimal money = 0;
            List<string> lines = new List<string>();
            // Only main lines of that dish that no coupon has marked yet are taken, oldest first.
            foreach (Dictionary<string, object> line in Common.ToDictionaryList(query("SELECT * FROM OrderZhuoTaiDish WHERE DishID = ? AND OrderID = ? AND IFNULL(Memo7,'') = '' AND IFNULL(ParentID,'') = '' ORDER BY AddTime", yanQuanData["value"], orderInfo["UID"])))
            {
                if (remain <= 0) break;
                // Each line gives up to its own quantity. A 3-unit coupon over lines of 2 and 2 at
                // price 18 pays 2 × 18 + 1 × 18 = 54 and marks both lines, even the one only
                // partly covered.
                decimal n = Math.Min(remain, dec(line["DishNum"]));
                money += n * dec(line["DishPrice"]);
                remain -= n;
                lines.Add(line["UID"].ToString());
            }
            money = Common.parseFormattedFloatNum(money);
            // The payment is stored first, with the unit count in Memo1 and the whole coupon data
            // as Base64 JSON in Memo3. If it fails, no line is marked.
            if (!addJieSuan(orderInfo, cwkm["UID"].ToString(), cwkm["CWKMName"].ToString(), money, money, "菜品券", yanQuanData["usecount"].ToString(), "", Common.encodeBase64(JsonConvert.SerializeObject(yanQuanData))))
                return false;
            // Lines are marked with quanHao only after the payment is stored.
            foreach (string uid in lines)
                exec("UPDATE OrderZhuoTaiDish SET Memo7 = ? WHERE UID = ?", yanQuanData["quanHao"].ToString(), uid);
            return true;
        }

        /// <summary>
        /// Settlement of a refund order: its negative lines are recorded as returned dishes and
        /// the return notice is printed.
        /// </summary>
        public static bool handleTuiCaiForTable(string orderID)
        {
            List<object[]> statements = new List<object[]>();
            // Only negative main lines count. Each is recorded with its absolute quantity and unit
            // price under the reason 快餐退单.
            foreach (Dictionary<string, object> dish in QianTai.getOrderZhuoTaiDishListBaseOrderID(orderID).Where(x => dec(x["DishNum"]) < 0 && !QianTai.IsPeiCai(x)))
                statements.Add(new object[] { "INSERT INTO OrderTuiCaiDish(UID,OrderID,StoreID,OrderZhuoTaiID,OrderZhuoTaiDishID,IsPackage,PackageDishDetailID,TuiCaiDesc,DishPrice,DishNum,TZSNum,AddTime,AddUser) VALUES(?,?,?,?,?,?,'','快餐退单',?,?,0,?,?)",
                    JavaScriptInterop.Instance.getGuid(), orderID, dish["StoreID"], dish["OrderZhuoTaiID"], dish["UID"], Common.convertToBool(dish["IsPackage"]) ? 1 : 0, dec(dish["DishPrice"]), Math.Abs(dec(dish["DishNum"])), now(), Common.getCurrentUserID() });
            // All inserts run in one transaction. With no negative lines nothing is written, but
            // the notice is still printed.
            if (statements.Count > 0 && !execAll(statements))
                return false;
            QianTai.PrintTuiCaiTongZhi(orderID, "快餐退单");
            return true;
        }

        /// <summary>
        /// Turns the whole order into a refund (all lines negative) or back (all lines positive).
        /// </summary>
        public static bool TuiDan(string orderID, bool isTuiCaiState)
        {
            string sign = isTuiCaiState ? "-" : "";
            // ABS with an optional minus forces one sign on every quantity and money column of all
            // lines, side dishes included. Repeating the call with the same flag changes nothing:
            // −3 and 3 both become −3 in refund mode and 3 otherwise.
            return execAll(new List<object[]> { new object[] { "UPDATE OrderZhuoTaiDish SET DishNum = " + sign + "ABS(DishNum),DishZuoFaMoney = " + sign + "ABS(DishZuoFaMoney),DishTotalMoney = " + sign + "ABS(DishTotalMoney),DishZheKouMoney = " + sign + "ABS(DishZheKouMoney),DishPaidMoney = " + sign + "ABS(DishPaidMoney),UpdateTime = ? WHERE OrderID = ?", now(), orderID } })
                && UpdateOrderInfo(orderID);
        }

        /// <summary>The table card number named at settlement goes onto the order as well.</summary>
        public static bool setBindedZhuoTai(string orderID)
        {
            // MAX picks one name when the order has several table rows; with none, IFNULL stores
            // an empty string.
            return exec("UPDATE OrderInfo SET TaiKaHao = IFNULL((SELECT MAX(ZhuoTaiName) FROM OrderZhuoTai WHERE OrderID = ?),'') WHERE UID = ?", orderID, orderID);
        }
        #endregion

        #region 挂单、提单
        public static bool guaDan(string orderID)
        {
            // The G mark hides the order from LoadLastOrder and lists it in getTiDanList.
            return exec("UPDATE OrderInfo SET Memo = 'G',UpdateUser = ?,UpdateTime = ? WHERE UID = ?", Common.getCurrentUserID(), now(), orderID);
        }

        public static bool tiDan(string orderID)
        {
            // The Memo = 'G' condition leaves an order that is not held untouched.
            return exec("UPDATE OrderInfo SET Memo = '',UpdateUser = ?,UpdateTime = ? WHERE UID = ? AND Memo = 'G'", Common.getCurrentUserID(), now(), orderID);
        }

        public static List<Dictionary<string, object>> getTiDanList()
        {
            // Held open orders, oldest first, with the actual amount exposed as TotalMoney.
            return Common.ToDictionaryList(query("SELECT UID,StoreID,OrderCode,OrderShiJiMoney AS TotalMoney,AddTime FROM OrderInfo WHERE Memo = 'G' AND OrderStatus = 0 ORDER BY AddTime"));
        }

        /// <summary>
        /// Recalling an order replaces the one on screen only when that one has no line and no
        /// payment yet; otherwise the cashier is told to park or settle it first.
        /// </summary>
        public static bool existUnhandledOrder(string orderID, string orderZhuoTaiID)
        {
            if (string.IsNullOrWhiteSpace(orderID))
                return false;
            // One query counts lines and payments together; any of either keeps the screen's order
            // in place.
            DataTable dt = query("SELECT (SELECT COUNT(*) FROM OrderZhuoTaiDish WHERE OrderID = ?) + (SELECT COUNT(*) FROM OrderJieSuan WHERE OrderID = ?) AS c", orderID, orderID);
            // A failed query counts as nothing to handle.
            if (object.Equals(null, dt) || Convert.ToInt32(dt.Rows[0]["c"]) == 0)
                return false;
            MessageBox.Show("当前订单还未处理，请先挂单或结算！", "提示", MessageBoxButtons.OK);
            return true;
        }

        public static bool deleteOrderRelated(string orderID)
        {
            List<object[]> statements = new List<object[]>();
            // Child tables go first and OrderInfo last, in one transaction, so a failure leaves
            // the order whole.
            foreach (string table in new string[] { "OrderZhuoTaiDish", "OrderPackageDishDetail", "OrderZengSongDish", "OrderZheKou", "OrderJieSuan", "OrderZhuoTai" })
                statements.Add(new object[] { "DELETE FROM " + table + " WHERE OrderID = ?", orderID });
            statements.Add(new object[] { "DELETE FROM OrderInfo WHERE UID = ?", orderID });
            return execAll(statements);
        }
        #endregion

        #region 台卡号、人数、班次
        /// <summary>
        /// True when the card number was last set before the current business day began, so
        /// numbering may restart from the default.
        /// </summary>
        public static bool judgeRecalTaiKa()
        {
            DateTime last;
            // Without a readable curtaikatime setting, numbering never restarts.
            if (!DateTime.TryParse(Common.getLocalSettings("curtaikatime"), out last))
                return false;
            return last < QianTai.getNowCanBieBeginTime();
        }

        public static bool setOrderTaiKaHao(Dictionary<string, object> orderZhuoTai)
        {
            // Both ZhuoTaiName and Memo come from the passed row; setBindedZhuoTai later copies
            // the name onto OrderInfo.TaiKaHao.
            return exec("UPDATE OrderZhuoTai SET ZhuoTaiName = ?,Memo = ?,UpdateTime = ? WHERE UID = ?", orderZhuoTai["ZhuoTaiName"].ToString(), orderZhuoTai["Memo"].ToString(), now(), orderZhuoTai["UID"]);
        }

        public static bool UpdateZhuoTaiName(string zhuoTaiName, string orderID, string orderZhuoTaiID)
        {
            // The OrderID condition keeps a table row of another order from being renamed.
            return exec("UPDATE OrderZhuoTai SET ZhuoTaiName = ?,UpdateTime = ? WHERE UID = ? AND OrderID = ?", zhuoTaiName, now(), orderZhuoTaiID, orderID);
        }

        public static bool updateZTPeopleNum(int peopleNum, string orderID, string orderZhuoTaiID)
        {
            // The people count goes to the table row and the order together, in one transaction.
            return execAll(new List<object[]> {
                new object[] { "UPDATE OrderZhuoTai SET ZTPeopleNum = ? WHERE UID = ?", peopleNum, orderZhuoTaiID },
                new object[] { "UPDATE OrderInfo SET TotalPeopleNum = ? WHERE UID = ?", peopleNum, orderID } });
        }

        /// <summary>
        /// A usable shift for the current user (QianTai opens one when there is none and refuses
        /// yesterday's).
        /// </summary>
        public static bool checkBanCi()
        {
            // Any non-empty value returned by judgeAndCreateBanCi counts as a usable shift.
            return !string.IsNullOrEmpty(QianTai.judgeAndCreateBanCi());
        }

        /// <summary>A reopened order that was settled in the current user's open shift.</summary>
        public static bool existFanJieSuanThisBanCi(Dictionary<string, object> orderInfo)
        {
            // An order never reopened (FanJieSuanNum 0 or less) returns false without loading the
            // shift.
            if (dec(orderInfo["FanJieSuanNum"]) <= 0)
                return false;
            Dictionary<string, object> banCi = QianTai.getCurrentBanCi();
            // Convert.ToString lets a null BanCiHaoID be compared without throwing.
            return !object.Equals(null, banCi) && banCi["UID"].ToString() == Convert.ToString(orderInfo["BanCiHaoID"]);
        }
        #endregion
    }
}

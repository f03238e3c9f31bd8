/*
 * Implements three table-service actions on OrderZhuoTai and OrderZhuoTaiDish rows.
 * TransferDishForAndroid moves whole or split dishes to the target table's order in one
 * transaction under the shared data lock. It logs a TransferDishRecord per dish, recomputes every
 * affected order, and prints a notice only after commit. HuanTai moves an open table's order to a
 * free table without a transaction, skipping repeated lsh values. QiCaiNew records a notice, sets
 * the status text of one dish or of a whole table, flags the table state, and prints.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace AlsaTec.Interface
{
    /// <summary>
    /// 转菜（并台）、换台、起菜
    /// </summary>
    public partial class MobileInterface
    {
        /// <summary>
        /// 转菜或并台：把菜品转到目标桌台的订单。dishNumStr 为各菜品要转的数量（FXZ菜品ID,数量FXZ菜品ID,数量），
        /// 未给数量或数量不小于剩余数量时整个菜品转过去，否则拆出要转的数量（套餐整个转）
        /// </summary>
        public ResponsedResult TransferDishForAndroid(string mdID, string orderZTDishIDs, string targrtZTID, string dishNumStr, string operatorID, string operatorName)
        {
            ResponsedResult result = new ResponsedResult();
            Dictionary<string, decimal> nums = new Dictionary<string, decimal>();
            // e.g. "FXZa,2FXZb,1.5" gives {a: 2, b: 1.5}. Parts without exactly one comma are
            // ignored. A bad number throws here, before the try, so it reaches the caller rather
            // than errorInfo.
            foreach (string part in (dishNumStr ?? "").Split(new[] { "FXZ" }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] kv = part.Split(',');
                if (kv.Length == 2) nums[kv[0]] = decimal.Parse(kv[1]);
            }
            List<Dictionary<string, object>> movedDishes = new List<Dictionary<string, object>>();
            List<Dictionary<string, object>> movedPackages = new List<Dictionary<string, object>>();
            string sourceName = "", targetName = "";
            // Holds the shared lock for the whole transaction, serializing with other code locking
            // the same object.
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = DataManager.Instance.GetConnection();
                IDbTransaction trans = DataManager.Instance.BeginTrans(conn);
                try
                {
                    IDbCommand cmd = conn.CreateCommand();
                    cmd.Transaction = trans;
                    DataTable target = DataManager.Instance.executeQuery(cmd, "SELECT * FROM OrderZhuoTai WHERE ZhuoTaiID = ?", new object[] { targrtZTID });
                    // Exceptions thrown inside the try roll everything back and surface their
                    // message as errorInfo.
                    if (target.Rows.Count == 0) throw new Exception("目标桌台未开台");
                    string targetOrderID = target.Rows[0]["OrderID"].ToString(), targetOZTID = target.Rows[0]["UID"].ToString();
                    targetName = target.Rows[0]["ZhuoTaiName"].ToString();
                    // Collects the target order plus each distinct source order, so all totals are
                    // recomputed at the end.
                    List<string> orders = new List<string> { targetOrderID };
                    string now = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    foreach (string dishID in (orderZTDishIDs ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        // The join adds the source table's ID and name for the record and the
                        // notice.
                        DataTable dt = DataManager.Instance.executeQuery(cmd, "SELECT OrderZhuoTaiDish.*,OrderZhuoTai.ZhuoTaiID AS SourceZhuoTaiID,OrderZhuoTai.ZhuoTaiName AS SourceZhuoTaiName FROM OrderZhuoTaiDish "
                            + "INNER JOIN OrderZhuoTai ON OrderZhuoTai.UID = OrderZhuoTaiDish.OrderZhuoTaiID WHERE OrderZhuoTaiDish.UID = ?", new object[] { dishID });
                        if (dt.Rows.Count == 0) throw new Exception("未找到要转的菜品");
                        Dictionary<string, object> dish = Common.ToDictionary(dt.Rows[0]);
                        // Overwritten per dish. The notice uses the last dish's table, while each
                        // record uses its own.
                        sourceName = dish["SourceZhuoTaiName"].ToString();
                        if (!orders.Contains(dish["OrderID"].ToString())) orders.Add(dish["OrderID"].ToString());
                        // e.g. DishNum 5 with 1 returned leaves 4 movable.
                        decimal left = Convert.ToDecimal(dish["DishNum"]) - Convert.ToDecimal(dish["DishTuiCaiNum"]);
                        // A dish missing from dishNumStr moves its whole remaining quantity.
                        decimal num = nums.ContainsKey(dishID) ? nums[dishID] : left;
                        string targetDishID = dishID;
                        // Splits only a partial move of a non-package dish. Packages always move
                        // whole.
                        if (num < left && !Common.convertToBool(dish["IsPackage"]))
                        {
                            // 拆出要转的数量，金额按数量分摊
                            decimal rate = num / Convert.ToDecimal(dish["DishNum"]);
                            Dictionary<string, object> copy = new Dictionary<string, object>();
                            // Skips the two joined alias columns, which are not columns of
                            // OrderZhuoTaiDish.
                            foreach (DataColumn column in dt.Columns)
                                if (column.ColumnName != "SourceZhuoTaiID" && column.ColumnName != "SourceZhuoTaiName") copy[column.ColumnName] = dish[column.ColumnName];
                            targetDishID = Guid.NewGuid().ToString("N");
                            copy["UID"] = targetDishID;
                            copy["DishNum"] = num;
                            // The new row starts with no returned or gifted quantity. The source
                            // keeps its own.
                            copy["DishTuiCaiNum"] = 0;
                            copy["DishZengSongNum"] = 0;
                            foreach (string money in new[] { "DishTotalMoney", "DishZheKouMoney", "DishPaidMoney", "DishZuoFaMoney" })
                                copy[money] = Common.parseFormattedFloatNum(Convert.ToDecimal(dish[money]) * rate);
                            // Subtracts exactly the copied amounts, so the two rows still sum to
                            // the original money.
                            CmdSql.Execute(cmd, "UPDATE OrderZhuoTaiDish SET DishNum = DishNum - ?,DishTotalMoney = DishTotalMoney - ?,DishZheKouMoney = DishZheKouMoney - ?,"
                                + "DishPaidMoney = DishPaidMoney - ?,DishZuoFaMoney = DishZuoFaMoney - ? WHERE UID = ?",
                                new object[] { num, copy["DishTotalMoney"], copy["DishZheKouMoney"], copy["DishPaidMoney"], copy["DishZuoFaMoney"], dishID });
                            // Set after the source update so the new row belongs to the target
                            // table's order.
                            copy["OrderID"] = targetOrderID;
                            copy["OrderZhuoTaiID"] = targetOZTID;
                            DataManager.Instance.insertSingleRecord(cmd, "OrderZhuoTaiDish", Common.ToJsonString(copy));
                        }
                        else
                        {
                            // Records the quantity actually moved, e.g. a request for 10 of 4
                            // remaining records 4.
                            num = left;
                            CmdSql.Execute(cmd, "UPDATE OrderZhuoTaiDish SET OrderID = ?,OrderZhuoTaiID = ?,UpdateUser = ?,UpdateTime = ? WHERE UID = ?", new object[] { targetOrderID, targetOZTID, operatorID, now, dishID });
                            // Package detail rows follow their parent dish and are then read back
                            // for the notice.
                            CmdSql.Execute(cmd, "UPDATE OrderPackageDishDetail SET OrderID = ?,OrderZhuoTaiID = ? WHERE OrderZhuoTaiDishID = ?", new object[] { targetOrderID, targetOZTID, dishID });
                            movedPackages.AddRange(Common.ToDictionaryList(DataManager.Instance.executeQuery(cmd, "SELECT * FROM OrderPackageDishDetail WHERE OrderZhuoTaiDishID = ?", new object[] { dishID })));
                        }
                        // Overwrites DishNum in the dictionary so the notice shows the moved
                        // quantity.
                        dish["DishNum"] = num;
                        movedDishes.Add(dish);
                        // Both dish IDs are equal for a whole move and differ for a split.
                        DataManager.Instance.insertSingleRecord(cmd, "TransferDishRecord", Common.ToJsonString(new Dictionary<string, object> {
                            { "UID", Guid.NewGuid().ToString("N") }, { "StoreID", Common.getStoreID() }, { "SourceOrderID", dish["OrderID"] }, { "TargetOrderID", targetOrderID },
                            { "SourceZhuoTaiName", sourceName }, { "TargetZhuoTaiName", targetName }, { "SourceOrderZhuoTaiDishID", dishID }, { "TargetOrderZhuoTaiDishID", targetDishID },
                            { "UnitName", dish["UnitName"] }, { "DishName", dish["DishName"] }, { "DishNum", num }, { "Type", 0 }, { "SourceZhuoTaiID", dish["SourceZhuoTaiID"] },
                            { "TargetZhuoTaiID", targrtZTID }, { "AddUser", operatorID }, { "AddTime", now } }));
                    }
                    // A false result aborts the whole transfer through the rollback below.
                    foreach (string orderID in orders)
                        if (!QianTai.updateOrderInfo(cmd, orderID)) throw new Exception("更新订单金额失败");
                    DataManager.Instance.CommitTrans(trans);
                    result.result = true;
                }
                catch (Exception ex)
                {
                    // Undoes every split, move and record made so far.
                    DataManager.Instance.RollbackTrans(trans);
                    result.errorInfo = ex.Message;
                    Log.WriteLog("MobileInterface TransferDishForAndroid():\r\n" + ex.ToString());
                }
                finally
                {
                    DataManager.Instance.CloseConnection(conn);
                }
            }
            // Printing happens only after a commit, outside the lock.
            if (result.result)
            {
                PrintMethod pm = new PrintMethod();
                pm.generateTongZhiDan("转菜通知单", operatorName, sourceName, targetName, movedDishes, movedPackages);
                pm.printIt();
            }
            return result;
        }

        /// <summary>
        /// 换台：把原桌台的客人换到空闲的目标桌台，lsh 相同的请求只做一次
        /// </summary>
        public ResponsedResult HuanTai(string originDeskID, string targetDeskID, string operatorID, string lsh)
        {
            ResponsedResult result = new ResponsedResult();
            // A repeated lsh reports success without doing anything.
            if (!string.IsNullOrEmpty(lsh) && Common.containsLSH(lsh))
            {
                result.result = true;
                return result;
            }
            Dictionary<string, object> origin = QianTai.getBaseZhuoTai(originDeskID), target = QianTai.getBaseZhuoTai(targetDeskID);
            // Checks run in order. The first failing one sets errorInfo and leaves result false.
            if (origin == null || target == null) result.errorInfo = "桌台不存在";
            else if (DataManager.Instance.executeQueryReturnTable("SELECT UID FROM OrderZhuoTai WHERE ZhuoTaiID = ?", new object[] { originDeskID }).Rows.Count == 0) result.errorInfo = "原桌台未开台";
            else if (DataManager.Instance.executeQueryReturnTable("SELECT UID FROM OrderZhuoTai WHERE ZhuoTaiID = ?", new object[] { targetDeskID }).Rows.Count > 0) result.errorInfo = "目标桌台已开台";
            else if (!DataManager.Instance.ExecuteNonQuery("UPDATE OrderZhuoTai SET ZhuoTaiID = ?,ZhuoTaiName = ?,UpdateUser = ?,UpdateTime = ? WHERE ZhuoTaiID = ?",
                new object[] { targetDeskID, target["ZTName"], operatorID, DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), originDeskID })) result.errorInfo = "换台失败";
            else
            {
                result.result = true;
                // The lsh is stored only after the update succeeds, so a failed attempt can be
                // retried with it.
                if (!string.IsNullOrEmpty(lsh)) Common.insertLSH(lsh, "");
                PrintMethod printMethod = new PrintMethod();
                printMethod.generateTongZhiDan("换台通知单", "桌台【" + origin["ZTName"] + "】换到【" + target["ZTName"] + "】");
                printMethod.printIt();
            }
            return result;
        }

        /// <summary>
        /// 起菜：同催菜（CuiCaiNew），记“起菜”通知并打印起菜通知单
        /// </summary>
        public bool QiCaiNew(string orderZTDishID, string fullTable, string opID)
        {
            try
            {
                // Falls back to the current user when opID matches no group user.
                Dictionary<string, object> op = QianTai.getGroupUser(opID) ?? Common.getCurrentUser();
                DataTable dt = DataManager.Instance.executeQueryReturnTable("SELECT OrderZhuoTaiDish.*,IFNULL(OrderZhuoTai.ZhuoTaiName,'') AS ZhuoTaiName,IFNULL(OrderZhuoTai.ZhuoTaiID,'') AS ZhuoTaiID FROM OrderZhuoTaiDish "
                    + "INNER JOIN OrderZhuoTai ON OrderZhuoTai.UID = OrderZhuoTaiDish.OrderZhuoTaiID WHERE OrderZhuoTaiDish.UID = ?", new object[] { orderZTDishID });
                // Returns false before any change when the dish row is missing.
                if (dt == null || dt.Rows.Count == 0) return false;
                Dictionary<string, object> dish = Common.ToDictionary(dt.Rows[0]);
                // Only "1" means the whole table. Any other value targets the single dish.
                bool full = fullTable == "1";
                // The same key parameter drives all four statements. In full mode it is the
                // table's OrderZhuoTaiID, matching rows with DishStatusID = 1. Otherwise it
                // matches this dish and its package detail rows.
                string dishCond = full ? "OrderZhuoTaiID = ? AND DishStatusID = 1" : "UID = ?";
                string packageCond = full ? "OrderZhuoTaiID = ? AND DishStatusID = 1" : "OrderZhuoTaiDishID = ?";
                object key = full ? dish["OrderZhuoTaiID"] : dish["UID"];
                string now = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                bool ok = true;
                lock (DataManager.getLockedDataObject())
                {
                    IDbConnection conn = DataManager.Instance.GetConnection();
                    IDbTransaction trans = DataManager.Instance.BeginTrans(conn);
                    try
                    {
                        IDbCommand cmd = conn.CreateCommand();
                        cmd.Transaction = trans;
                        // Runs before the updates, so LastNotice keeps the previous
                        // DishStatusDesc, or '即' when it was empty.
                        CmdSql.Execute(cmd, "INSERT INTO OrderDishNoticeRecords(StoreID, OrderID, OrderZhuoTaiDishID,OrderPackageDishID, Notice, LastNotice, Bak, AddTime, AddUser) SELECT StoreID,OrderID,UID,'','起菜',"
                            + "case when DishStatusDesc = '' then '即' else DishStatusDesc end,'',?,? FROM OrderZhuoTaiDish WHERE " + dishCond, new object[] { now, op["UID"], key });
                        CmdSql.Execute(cmd, "INSERT INTO OrderDishNoticeRecords(StoreID, OrderID, OrderZhuoTaiDishID,OrderPackageDishID, Notice, LastNotice, Bak, AddTime, AddUser) SELECT StoreID,OrderID,OrderZhuoTaiDishID,UID,'起菜',"
                            + "case when DishStatusDesc = '' then '即' else DishStatusDesc end,'',?,? FROM OrderPackageDishDetail WHERE " + packageCond, new object[] { now, op["UID"], key });
                        CmdSql.Execute(cmd, "UPDATE OrderZhuoTaiDish SET DishStatusDesc = '起菜',UpdateTime = ?,UpdateUser = ? WHERE " + dishCond, new object[] { now, op["UID"], key });
                        CmdSql.Execute(cmd, "UPDATE OrderPackageDishDetail SET DishStatusDesc = '起菜',UpdateTime = ?,UpdateUser = ? WHERE " + packageCond, new object[] { now, op["UID"], key });
                        // Flags the dish's table in SysTableState.
                        CmdSql.Execute(cmd, "UPDATE SysTableState SET TongzhiDan = '起' WHERE TableID = ?", new object[] { dish["ZhuoTaiID"] });
                        DataManager.Instance.CommitTrans(trans);
                    }
                    catch (Exception ex)
                    {
                        ok = false;
                        DataManager.Instance.RollbackTrans(trans);
                        Log.WriteLog("MobileInterface QiCaiNew() : \r\n" + ex.ToString());
                    }
                    finally
                    {
                        DataManager.Instance.CloseConnection(conn);
                    }
                }
                // After a rollback nothing is printed.
                if (!ok) return false;
                PrintMethod pm = new PrintMethod();
                if (full)
                {
                    // When the table name is blank no whole-table notice is generated, yet printIt
                    // still runs and true is returned.
                    if (!string.IsNullOrWhiteSpace(dish["ZhuoTaiName"].ToString()))
                        pm.generateTongZhiDan("起菜通知单", dish["ZhuoTaiName"].ToString().Trim(), "整桌起菜", op["TrueName"].ToString());
                }
                else pm.generateTongZhiDan(dish["OrderZhuoTaiID"].ToString(), "起菜通知单", "【" + dish["DishName"].ToString().Trim() + "】起菜", dish, false, op["TrueName"].ToString());
                pm.printIt();
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteLog("MobileInterface QiCaiNew() : \r\n" + ex.ToString());
                return false;
            }
        }
    }
}

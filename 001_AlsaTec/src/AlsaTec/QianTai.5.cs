/*
 * Static order-handling routines for the front-desk class, run as SQL against the order tables
 * through JavaScriptInterop and DataManager. They cover gifting part of a dish line, pricing side
 * dishes, package dishes and time-limited specials, sold-out checks, auto-adding dishes when a
 * table opens, and closing an order by moving its rows into the His* tables. Methods that write
 * several statements take DataManager.getLockedDataObject(), open a connection, start a
 * transaction and pass one IDbCommand down. Helpers that accept an IDbCommand therefore run inside
 * the caller's transaction. Most string values are put into SQL through toSqlLiteralText.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Data.SQLite;
using System.Data.OleDb;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AlsaTec
{
    public partial class QianTai
    {
        /// <summary>
        /// Gifts zengcaiNum units of one ordered dish line. Checks run in order: the line exists,
        /// the operator has the gift right, the order is not in the pay queue, the table exists and
        /// is not locked, and enough units remain. The line is then re-priced on the units left,
        /// and its update plus a new OrderZengSongDish row are committed together with
        /// calculateOrder. Each failure returns early with only errorInfo set, so ret.result stays
        /// false.
        /// </summary>
        public static ResponsedResult zengDan(string orderZTDishID, decimal zengcaiNum, string reason, string opID)
        {
            ResponsedResult ret = new ResponsedResult();
            Dictionary<string, object> curDish = null;

            // The inner join to BaseDish means a line whose DishID no longer matches a BaseDish
            // row is reported as not found, like a missing UID.
            string sql = "SELECT OrderZhuoTaiDish.*,BaseDish.IsCommodity FROM OrderZhuoTaiDish INNER JOIN BaseDish ON OrderZhuoTaiDish.DishID = BaseDish.UID WHERE OrderZhuoTaiDish.UID ='" + toSqlLiteralText(orderZTDishID) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
            if (dt.Rows.Count > 0)
            {
                curDish = Common.ToDictionary(dt.Rows[0]);
            }

            if (curDish == null)
            {
                ret.errorInfo = "未找到指定菜品";
                return ret;
            }

            //判断是否具有“赠菜”权限
            QianTai.E_SYSTEM_RIGHT tuiCaiRight = QianTai.E_SYSTEM_RIGHT.赠送;

            // The empty check comes first because Int32.Parse throws on an empty store ID. A
            // non-numeric store ID would still throw here, outside any try block.
            if (String.IsNullOrEmpty(Common.getStoreID()) || !QianTai.hasRight(opID, Int32.Parse(Common.getStoreID()), tuiCaiRight))
            {
                ret.errorInfo = "您没有【" + tuiCaiRight.ToString() + "】权限";
                return ret;
            }

            // OrderZhuoTai is joined to OrderInfo so the order-level IsEnterPayQueue flag can be
            // tested on the next lines.
            sql = "SELECT OrderZhuoTai.*,OrderInfo.LianTaiMark,OrderInfo.IsEnterPayQueue FROM OrderZhuoTai INNER JOIN OrderInfo ON OrderZhuoTai.OrderID = OrderInfo.UID WHERE OrderZhuoTai.UID = '" + toSqlLiteralText(curDish["OrderZhuoTaiID"].ToString()) + "'";
            dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);

            if (dt.Rows.Count <= 0)
            {
                ret.errorInfo = "未找到可赠送的桌台";
                return ret;
            }

            Dictionary<string, object> curOZT = Common.ToDictionary(dt.Rows[0]);

            //如果已封账，则不允许赠菜
            if (Common.convertToBool(curOZT["IsEnterPayQueue"]))
            {
                ret.errorInfo = "桌台【" + curOZT["ZhuoTaiName"]?.ToString() + "】已封账";
                return ret;
            }
            
            // The table state is read from the base table record, not from the order copy, so a
            // lock set on the table after the order opened is still seen.
            Dictionary<string, object> zhuoTai = getBaseZhuoTai(curOZT["ZhuoTaiID"].ToString());

            if (Object.Equals(zhuoTai, null))
            {
                ret.errorInfo = "未找到桌台【" + curOZT["ZhuoTaiName"]?.ToString() + "】";
                return ret;
            }

            // A Memo value of exactly "1" is reported as a locked table. Any other value,
            // including empty, lets the gift continue.
            if (zhuoTai["Memo"].ToString().Equals("1"))
            {
                ret.errorInfo = "桌台【" + zhuoTai["ZTName"]?.ToString() + "】已被锁定";
                return ret;
            }

            // Asking for exactly the remaining count passes and leaves DishNum at 0. For example,
            // DishNum 3 and zengcaiNum 3 gives a line with 0 units.
            if (decimal.Parse(curDish["DishNum"].ToString()) < zengcaiNum)
            {
                ret.errorInfo = "菜品数量不足";
                return ret;
            }

            // The dictionary must hold the reduced count before the next two calls, because
            // getPeiCaiMoney multiplies side dishes by this DishNum and calPriceBaseZuoFa receives
            // the same dictionary.
            curDish["DishNum"] = decimal.Parse(curDish["DishNum"].ToString()) - zengcaiNum;

            decimal zuofaPrice = calPriceBaseZuoFa(curDish, curDish["ZuoFaIDs"].ToString().Trim());

            curDish["DishZuoFaMoney"] = zuofaPrice;
            // Example: DishPrice 20, DishNum 3 reduced to 2, cooking-method money 0, and one side
            // dish at 2 with DishNum 1 (Memo3 not "1") gives 20*2 + 0 + 2*1*2 = 44.
            curDish["DishTotalMoney"] = Common.parseFormattedFloatNum(decimal.Parse(curDish["DishPrice"].ToString()) * decimal.Parse(curDish["DishNum"].ToString())
                 + decimal.Parse(curDish["DishZuoFaMoney"].ToString()) + QianTai.getPeiCaiMoney(curDish));
            // The paid amount is reset to the full total, and the UPDATE below sets
            // DishZheKouMoney to 0. Any discount on this line is therefore dropped and left for
            // calculateOrder to recompute.
            curDish["DishPaidMoney"] = curDish["DishTotalMoney"];
            
            string[] cmds = new string[2];
            // DishZengSongNum is increased relative to the value stored in the database, while
            // DishNum is written as the value computed in memory.
            cmds[0] = "UPDATE OrderZhuoTaiDish SET DishNum = " + curDish["DishNum"]?.ToString()
                + ",DishZengSongNum = DishZengSongNum+" + zengcaiNum.ToString()
                + ",DishZuoFaMoney=" + zuofaPrice.ToString()
                + ",DishTotalMoney=" + curDish["DishTotalMoney"]?.ToString()
                + ",DishZheKouMoney=0,DishPaidMoney=" + curDish["DishPaidMoney"]?.ToString()
                + ",UpdateTime = '" + DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")
                + "',UpdateUser='" + toSqlLiteralText(opID) + "' WHERE UID = '" + toSqlLiteralText(orderZTDishID) + "'";//菜品赠菜

            // DishNum in the gift record is the number gifted, not the line's count.
            // PackageDishDetailID is always written empty. Quotes in the reason are doubled inline
            // rather than through toSqlLiteralText, and a null reason becomes an empty value.
            cmds[1] = String.Format("INSERT INTO OrderZengSongDish(UID,OrderID,StoreID,OrderZhuoTaiID,OrderZhuoTaiDishID,IsPackage,PackageDishDetailID,ZengSongDesc,DishNum,TZSNum,AddTime,AddUser) VALUES('{0}','{1}',{2},'{3}','{4}',{5},'{6}','{7}',{8},{9},'{10}','{11}')",
                JavaScriptInterop.Instance.getGuid(), curDish["OrderID"], curDish["StoreID"], curDish["OrderZhuoTaiID"], curDish["UID"],
                Common.convertToBool(curDish["IsPackage"]) ? "1" : "0", ""/*套餐菜品，暂时不显示退菜记录*/, reason?.Replace("'", "''"), zengcaiNum, curDish["DishTZS"], DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"),
                toSqlLiteralText(opID));

            // The same lock object guards FinishOrder and getCurrentCuXiaoDishList, so these
            // multi-statement writes do not interleave on the shared connection.
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = DataManager.Instance.GetConnection();
                IDbTransaction idbTransaction = JavaScriptInterop.Instance.beginTrans(conn);
                IDbCommand idbCommand = conn.CreateCommand();
                idbCommand.Transaction = idbTransaction;
                try
                {
                    // The && short-circuits, so calculateOrder does not run when the batch fails.
                    // Both run on idbCommand inside the open transaction, so either failure rolls
                    // back the gift together with the recalculated order totals.
                    if (JavaScriptInterop.Instance.executeBatchSpecial(idbCommand, cmds) && QianTai.calculateOrder(idbCommand, curDish["OrderID"].ToString(), false))
                    {
                        idbTransaction.Commit();

                        ret.result = true;
                    }
                    else
                    {
                        idbTransaction.Rollback();
                        ret.errorInfo = "数据库操作失败";
                    }
                }
                catch (Exception ex)
                {
                    // Errors are logged with the full exception, and only the message is returned
                    // to the caller.
                    Log.WriteLog("QianTai tuiDan():\r\n" + ex.ToString());
                    idbTransaction.Rollback();
                    ret.errorInfo = ex.Message;
                }
            }

            //发送消息给客户端
            if (ret.result)
            {                
                // The sync is only reached after a successful commit. It runs outside the lock.
                KouBeiAfterPayManager.Instance.JudgeAndSyncOrder(curDish["OrderID"].ToString(),false);
            }

            return ret;
        }

        /// <summary>
        /// Returns "" for null and doubles each single quote, so the value can sit inside a '...'
        /// SQL literal. For example, O'Neil becomes O''Neil.
        /// </summary>
        private static string toSqlLiteralText(object value)
        {
            return value == null ? "" : value.ToString().Replace("'", "''");
        }

        /// <summary>
        /// 获取菜品配菜的价格
        /// </summary>
        public static decimal getPeiCaiMoney(Dictionary<string, object> parentDish)
        {
            // Side dishes are the OrderZhuoTaiDish rows whose ParentID equals the parent's UID.
            // IFNULL makes rows with a null ParentID compare as an empty string.
            string sql = "SELECT * FROM OrderZhuoTaiDish WHERE IFNULL(ParentID,'') = '" + toSqlLiteralText(parentDish["UID"].ToString()) + "'";
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);
            decimal price = 0;
            foreach (DataRow dr in dt.Rows)
            {
                //如果是在配菜界面独立添加的配菜。则价格不需要再乘以数量
                if (Object.Equals(dr["Memo3"], "1"))
                    price += decimal.Parse(dr["DishPrice"].ToString()) * decimal.Parse(dr["DishNum"].ToString());
                else
                    price += decimal.Parse(dr["DishPrice"].ToString()) * decimal.Parse(dr["DishNum"].ToString()) * Math.Abs(decimal.Parse(parentDish["DishNum"].ToString()));
            }
            // With no side-dish rows the loop adds nothing and 0 is passed through
            // parseFormattedFloatNum.
            return Common.parseFormattedFloatNum(price);
        }

        /// <summary>
        /// 标记对账单状态
        /// </summary>
        public static bool recordDuiZhangDanState(string orderID)
        {
            // Sets BAK1 to 'D' on the order row. The two resumeDuiZhangDanState overloads set it
            // back to an empty string.
            string sql = "UPDATE OrderInfo SET BAK1 = 'D' WHERE UID = '" + toSqlLiteralText(orderID) + "'";
            // The bool result comes straight from execute. The statement runs on its own, outside
            // any caller transaction.
            return JavaScriptInterop.Instance.execute(sql);
        }
        /// <summary>
        /// 标记对账单状态
        /// </summary>
        public static bool resumeDuiZhangDanState(string orderID)
        {
            string sql = "UPDATE OrderInfo SET BAK1 = '' WHERE UID = '" + toSqlLiteralText(orderID) + "'";
            return JavaScriptInterop.Instance.execute(sql);
        }
        /// <summary>
        /// 标记对账单状态
        /// </summary>
        public static bool resumeDuiZhangDanState(IDbCommand cmd, string orderID)
        {
            string sql = "UPDATE OrderInfo SET BAK1 = '' WHERE UID = '" + toSqlLiteralText(orderID) + "'";
            // This overload runs on the caller's command, so the reset joins whatever transaction
            // that command carries.
            return JavaScriptInterop.Instance.executeSpecial(cmd, sql);
        }
        /// <summary>
        /// 获取指定套餐下菜品的价格
        /// </summary>
        public static decimal getTMLCDishPrice(string tmlcID, string dishID)
        {
            // The TMLCID test sits in the ON clause, so the BaseDish row is still returned when
            // the package has no entry for the dish. IFNULL then falls back to SalePrice.
            string sql = "SELECT IFNULL(BaseTMLCDish.DishPrice,BaseDish.SalePrice) as DishPrice FROM BaseDish " 
                + " LEFT OUTER JOIN BaseTMLCDish ON BaseDish.UID = BaseTMLCDish.DishID AND BaseTMLCDish.TMLCID = '" + toSqlLiteralText(tmlcID) + "'" 
                + " WHERE BaseDish.UID='" + toSqlLiteralText(dishID) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);

            decimal price = 0;
            if (dt.Rows.Count > 0)
                price = decimal.Parse(dt.Rows[0]["DishPrice"].ToString());
            return price;
        }

        /// <summary>
        /// 获取指定桌台的指定菜品的价格
        /// </summary>
        public static decimal getTMLCDishPriceBaseDesk(string deskID, string dishID)
        {
            // The package is the TMLCID of the given desk. If the desk has none, or the desk is
            // unknown, the join finds nothing and SalePrice is used.
            string sql = "SELECT IFNULL(BaseTMLCDish.DishPrice,BaseDish.SalePrice) as DishPrice FROM BaseDish "
                + " LEFT OUTER JOIN BaseTMLCDish ON BaseDish.UID = BaseTMLCDish.DishID AND BaseTMLCDish.TMLCID IN (SELECT TMLCID FROM BaseZhuoTai WHERE UID = '" + toSqlLiteralText(deskID) + "')"
                + " WHERE BaseDish.UID='" + toSqlLiteralText(dishID) + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);

            decimal price = 0;
            if (dt.Rows.Count > 0)
                price = decimal.Parse(dt.Rows[0]["DishPrice"].ToString());
            return price;
        }


        /// <summary>
        /// 根据外卖地址的桌台菜品id获取本地附加单菜品
        /// </summary>
        public static List<Dictionary<string, object>> getOrderZhuoTaiDishList(string[] orderZhuoTaiDishIDs)
        {
            string sql = "";
            foreach (var zhuotaidishID in orderZhuoTaiDishIDs)
            {
                // Builds a quoted, comma-separated list such as 'a','b', and the next line removes
                // the trailing comma.
                sql = sql + "'" + toSqlLiteralText(zhuotaidishID) + "',";
            }
            // An empty array leaves sql empty, so Substring gets a length of -1 and throws
            // ArgumentOutOfRangeException. getOrderPackageDishList behaves the same way.
            sql = sql.Substring(0, sql.Length - 1);
            // Rows come back in display order and then insertion time, not in the order of the IDs
            // passed in.
            string sql1 = "SELECT * FROM OrderZhuoTaiDish WHERE UID IN (" + sql + ") order by DishDisplayOrder,AddTime";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql1, null);
            if (dt.Rows.Count > 0)
            {
                return Common.ToDictionaryList(dt);
            }
            else
            {
                return new List<Dictionary<string, object>>();
            }
        }

        /// <summary>
        /// 根据外卖地址的套餐菜品id获取本地附加单菜品
        /// </summary>
        public static List<Dictionary<string, object>> getOrderPackageDishList(string[] orderPackageDishIDs)
        {
            string sql = "";
            foreach (var packageDishID in orderPackageDishIDs)
            {
                sql = sql + "'" + toSqlLiteralText(packageDishID) + "',";
            }
            sql = sql.Substring(0, sql.Length - 1);
            // Same list building as getOrderZhuoTaiDishList, but against package detail rows and
            // with no ORDER BY.
            string sql1 = "SELECT * FROM OrderPackageDishDetail WHERE UID IN (" + sql + ")";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql1, null);
            if (dt.Rows.Count > 0)
            {
                return Common.ToDictionaryList(dt);
            }
            else
            {
                return new List<Dictionary<string, object>>();
            }
        }
        /// <summary>
        /// 是否包含估清菜品2
        /// </summary>
        public static bool hasGuQingDish2(string dishid, float dishnum, out string reason)
        {
            // reason has three outcomes. It stays "" when no sold-out entry is active, becomes
            // "dishid,name,remaining" when the dish is short, and becomes the sold-out row's UID
            // when enough remains. Only the short case returns true.
            reason = "";
            bool has = false;
            string datenow = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            // Times are compared as strings in this format, which gives chronological order only
            // when the stored times use the same format.
            string sql = "SELECT OrderGuQing.*,BaseDish.DishName,BaseDish.UnitName FROM OrderGuQing INNER JOIN BaseDish ON OrderGuQing.DishID = BaseDish.UID WHERE OrderGuQing.DishID = '" + toSqlLiteralText(dishid) + "' AND OrderGuQing.GQStartTime <= '" + datenow + "' AND OrderGuQing.GQEndTime >= '" + datenow + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
            Dictionary<string, object> gqDish;
            if (dt.Rows.Count > 0)
            {
                // If several entries are active, only the first row returned is checked.
                gqDish = Common.ToDictionary(dt.Rows[0]);
            }
            else
            {
                return false;
            }

            float gqdishNum = float.Parse(gqDish["DishNumber"].ToString());

            // Example: a remaining count of 0 gives "id,name,0" and true. A count of 2 with
            // dishnum 3 gives "id,name,2" and true. A count of 5 with dishnum 3 gives the entry's
            // UID and false.
            if (gqdishNum <= 0)   //在已经估清的状态下
            {
                reason = dishid + "," + gqDish["DishName"].ToString() + ",0";
                has = true;
            }
            else if (gqdishNum < dishnum)   //执行菜品数量大于估清菜品数量
            {
                reason = dishid + "," + gqDish["DishName"].ToString() + "," + gqdishNum.ToString();
                has = true;
            }
            else
                reason = gqDish["UID"].ToString();
            return has;
        }

        /// <summary>
        /// 批量获取估清菜品id
        /// </summary>
        public static string getGuQingDish()
        {
            string dishNames = "";
            string datenow = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            // Only entries with DishNumber exactly 0 are listed. A negative count, which
            // hasGuQingDish2 treats as sold out, is not included here.
            string sql = "SELECT OrderGuQing.*,BaseDish.DishName FROM OrderGuQing INNER JOIN BaseDish ON OrderGuQing.DishID = BaseDish.UID WHERE OrderGuQing.DishNumber = 0 AND OrderGuQing.GQStartTime <= '" + datenow + "' AND OrderGuQing.GQEndTime >= '" + datenow + "'";
            DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);
            foreach (DataRow dr in dt.Rows)
            {
                // Joins the DishID values, not the names, with commas and no trailing comma. The
                // result is "" when nothing is sold out.
                dishNames += dishNames.Length > 0 ? "," + dr["DishID"].ToString() : dr["DishID"].ToString();
            }

            return dishNames;
        }

        /// <summary>
        /// 开台消费
        /// </summary>
        public static bool setKaiTaiAutoConsumeForPad(Dictionary<string, object> orderZhuoTai, Dictionary<string, object> currentUser)
        {
            // One timestamp is shared by every row added in this call.
            string dateNow = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
            Dictionary<string, object> zhuoTaiInfo = getBaseZhuoTai(orderZhuoTai["ZhuoTaiID"].ToString());
            // A missing table, or a table with no consumption type, counts as success with nothing
            // added.
            if (zhuoTaiInfo == null)
                return true;
            if (zhuoTaiInfo["ZhuoTaiType"] == null || string.IsNullOrEmpty(zhuoTaiInfo["ZhuoTaiType"].ToString()))  //没有 设置 消费类型
                return true;
            try
            {
                //获取  开台消费菜品
                string sql = "SELECT  BaseDish.*,BaseDishType.TypeName,BaseXiaoFeiLeiXingDetail.Type as xfType,BaseXiaoFeiLeiXingDetail.Number as xfNumber FROM  BaseXiaoFeiLeiXingDetail "
                             + "INNER JOIN BaseDish ON BaseXiaoFeiLeiXingDetail.DishID = BaseDish.UID INNER JOIN BaseDishType ON BaseDish.TypeID = BaseDishType.UID WHERE BaseDish.IsEnable = 1 AND BaseXiaoFeiLeiXingDetail.XFLXUID = '" + zhuoTaiInfo["ZhuoTaiType"].ToString() + "' AND BaseXiaoFeiLeiXingDetail.StoreID = " + currentUser["StoreID"]?.ToString();

                DataTable dt = JavaScriptInterop.Instance.executeQueryReturnTable(sql, null);

                List<string> sqlList = new List<string>();

                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    DataRow baseDish = dt.Rows[i];

                    Dictionary<string, object> orderZhuoTaiDish = new Dictionary<string, object>();
                    orderZhuoTaiDish["UID"] = JavaScriptInterop.Instance.getGuid();
                    orderZhuoTaiDish["StoreID"] = currentUser["StoreID"];
                    orderZhuoTaiDish["OrderID"] = orderZhuoTai["OrderID"].ToString();
                    orderZhuoTaiDish["OrderZhuoTaiID"] = orderZhuoTai["UID"].ToString();
                    orderZhuoTaiDish["DishID"] = baseDish["UID"].ToString();
                    orderZhuoTaiDish["DishName"] = baseDish["DishName"].ToString();
                    orderZhuoTaiDish["DishTypeID"] = baseDish["TypeID"].ToString();
                    orderZhuoTaiDish["DishTypeName"] = baseDish["TypeName"].ToString();
                    orderZhuoTaiDish["UnitID"] = baseDish["UnitID"].ToString();
                    orderZhuoTaiDish["UnitName"] = baseDish["UnitName"].ToString();
                    // Example: when xfType is 2 and ZTPeopleNum is 4, the dish gets DishNum 4, and
                    // at SalePrice 5 both DishTotalMoney and DishPaidMoney become 20. Any other
                    // type uses the configured xfNumber.
                    if (Int32.Parse(baseDish["xfType"].ToString()) == 2) //以就餐人数为单位
                        orderZhuoTaiDish["DishNum"] = decimal.Parse(orderZhuoTai["ZTPeopleNum"].ToString());
                    else
                        orderZhuoTaiDish["DishNum"] = decimal.Parse(baseDish["xfNumber"].ToString());
                    orderZhuoTaiDish["DishTuiCaiNum"] = 0;
                    orderZhuoTaiDish["DishZengSongNum"] = 0;

                    //只有称重产品会设置 DishNumOK=0，否则默认配菜会变成需要确认为称重菜品。
                    if (Common.convertToBool(baseDish["ChangeWeight"]))
                        orderZhuoTaiDish["DishNumOK"] = false;
                    else
                        orderZhuoTaiDish["DishNumOK"] = true;

                    orderZhuoTaiDish["DishTZS"] = 0;
                    orderZhuoTaiDish["DishPrice"] = decimal.Parse(baseDish["SalePrice"].ToString());
                    orderZhuoTaiDish["DishVIPPrice"] = decimal.Parse(baseDish["MemberPrice"].ToString());
                    orderZhuoTaiDish["DishWebPrice"] = decimal.Parse(baseDish["WebPrice"].ToString());
                    orderZhuoTaiDish["DishZuoFaMoney"] = 0;
                    // Cooking-method money is 0 here, so the total is just price times count, with
                    // no side-dish money.
                    orderZhuoTaiDish["DishTotalMoney"] = decimal.Parse(orderZhuoTaiDish["DishPrice"].ToString()) * decimal.Parse(orderZhuoTaiDish["DishNum"].ToString()) + decimal.Parse(orderZhuoTaiDish["DishZuoFaMoney"].ToString());
                    orderZhuoTaiDish["DishZheKouMoney"] = 0;
                    orderZhuoTaiDish["DishPaidMoney"] = decimal.Parse(orderZhuoTaiDish["DishTotalMoney"].ToString());
                    orderZhuoTaiDish["DishCostMoney"] = decimal.Parse(baseDish["CostMoney"].ToString());
                    orderZhuoTaiDish["DishTiChengMoney"] = !Object.Equals(baseDish["TiChengPrice"], null) ? baseDish["TiChengPrice"] : 0;
                    orderZhuoTaiDish["DishStatusDesc"] = "";
                    orderZhuoTaiDish["DishStatusID"] = 1;   //正常
                    orderZhuoTaiDish["WaiterID"] = currentUser["UID"];  //操作者
                    orderZhuoTaiDish["WaiterName"] = currentUser["TrueName"];   //操作者
                    orderZhuoTaiDish["IsPackage"] = baseDish["IsPackage"];
                    orderZhuoTaiDish["BatchID"] = 1;
                    orderZhuoTaiDish["DishDisplayOrder"] = 1;
                    orderZhuoTaiDish["ShangCaiShiJian"] = dateNow;
                    orderZhuoTaiDish["IsHuaCai"] = false;
                    // Each row gets its own generated number, so dishes added in one call do not
                    // share a value.
                    orderZhuoTaiDish["HuaCaiNum"] = JavaScriptInterop.Instance.generateHuaCaiNum();
                    orderZhuoTaiDish["IsTemp"] = baseDish["IsTemp"];
                    orderZhuoTaiDish["ZuoFaIDs"] = "";
                    orderZhuoTaiDish["ZuoFaNames"] = "";
                    orderZhuoTaiDish["KouWeiIDS"] = "";
                    orderZhuoTaiDish["KouWeiNames"] = "";
                    orderZhuoTaiDish["Memo1"] = "";
                    orderZhuoTaiDish["Memo2"] = Common.convertToBool(baseDish["ChangeZuofa"]) ? "1" : "0";
                    orderZhuoTaiDish["Memo3"] = "";
                    orderZhuoTaiDish["Memo4"] = "";
                    orderZhuoTaiDish["AddUser"] = currentUser["UID"];
                    orderZhuoTaiDish["AddTime"] = dateNow;
                    orderZhuoTaiDish["UpdateUser"] = currentUser["UID"];
                    orderZhuoTaiDish["UpdateTime"] = dateNow;

                    // Each row is stored as a JSON string, not as SQL, because insert takes JSON
                    // records for the named table.
                    sqlList.Add(Common.ToJsonString(orderZhuoTaiDish));
                }

                // With no configured dishes nothing is inserted and the method still returns true.
                // An exception anywhere is logged and returns false.
                if (sqlList.Count > 0)
                    return JavaScriptInterop.Instance.insert("OrderZhuoTaiDish", sqlList.ToArray());
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteLog("QianTai setKaiTaiAutoConsume():\r\n" + ex.ToString());
                return false;
            }

        }

        /// <summary>
        /// 根据限时特价方案获取当前可用的方案
        /// </summary>
        public static DataRow getCurrentCuXiao(IDbCommand cmd)
        {
            // Picks the single time-limited special in force now. It must be enabled, list today's
            // weekday, list the current meal period and have a date range that covers now. When
            // several match, the earliest AddTime wins. Any exception, a missing meal period or no
            // match returns null.
            try
            {
                DateTime now = DateTime.Now;
                // DayOfWeek gives Sunday as 0, so it is moved to 7 to give Monday 1 through Sunday
                // 7. For example, a Sunday searches Weeks for '7'.
                Int16 week = Convert.ToInt16(now.DayOfWeek);
                if (week == 0)
                    week = 7;

                Dictionary<string, object> canBie = QianTai.getCurrentCanBie(cmd);
                if (canBie == null)
                    return null;

                // The LIKE tests are substring matches on the stored lists of weekdays and
                // meal-period IDs.
                string sql = "SELECT * FROM BaseDishCuXiao WHERE IsEnable = 1 AND Weeks like '%"
                    + week.ToString() + "%' AND CanBieIds like '%" + canBie["UID"].ToString().Trim()
                    + "%' AND StartDate <= '" + now.ToString("yyyy-MM-ddTHH:mm:ss") + "' AND EndDate >= '" + now.ToString("yyyy-MM-ddTHH:mm:ss") + "' Order By AddTime";

                DataTable dt = JavaScriptInterop.Instance.executeQuerySpecial(cmd, sql, null);
                if (dt.Rows.Count > 0)
                    return dt.Rows[0];
                else
                    return null;               
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// 获取当前限时特价菜品
        /// </summary>
        public static Hashtable getCurrentCuXiaoDishList()
        {
            // Returns an empty table when no special is active, and null when an error occurs, so
            // callers must handle both. The connection is closed in finally under the shared lock.
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = DataManager.Instance.GetConnection();
                try
                {
                    IDbCommand cmd = conn.CreateCommand();

                    Hashtable hash = new Hashtable();
                    DataRow dr = QianTai.getCurrentCuXiao(cmd);

                    if (dr == null)
                        return hash;

                    string sql = "SELECT * FROM BaseDishCuXiaoDetail WHERE CuXiaoUID = '" + dr["UID"]?.ToString() + "'";

                    DataTable dt = JavaScriptInterop.Instance.executeQuerySpecial(cmd, sql, null);
                    foreach (DataRow d in dt.Rows)
                    {
                        // Hashtable.Add throws when a DishID appears twice in the special's
                        // details. The catch then logs and returns null.
                        hash.Add(d["DishID"].ToString(), d);
                    }
                    return hash;
                }
                catch (Exception ex)
                {
                    Log.WriteLog("QianTai getCurrentCuXiaoDishList():" + ex.ToString());
                    return null;
                }
                finally
                {
                    DataManager.Instance.CloseConnection(conn);
                }
            }
        }

        /// <summary>
        /// 获取指定特价菜品当前的特价描述
        /// </summary>
        public static DataRow getCurrentCuXiaoDish(string dishID, out string cuXiaoFangAnID)
        {
            // Unlike the list version, this opens and closes its own connection without taking the
            // shared lock.
            cuXiaoFangAnID = "";
            IDbConnection conn = DataManager.Instance.GetConnection();
            try
            {
                IDbCommand cmd = conn.CreateCommand();

                DataRow dr = QianTai.getCurrentCuXiao(cmd);

                if (dr == null)
                    return null;

                // The special's ID is written to the out parameter before the dish lookup. A
                // caller can therefore get a non-empty ID together with a null row when the dish
                // is not part of the special.
                cuXiaoFangAnID = dr["UID"].ToString();
                string sql = "SELECT * FROM BaseDishCuXiaoDetail WHERE CuXiaoUID = '" + toSqlLiteralText(cuXiaoFangAnID) + "' AND DishID = '" + toSqlLiteralText(dishID) + "'";

                DataTable dt = JavaScriptInterop.Instance.executeQuerySpecial(cmd, sql, null);
                if (dt.Rows.Count > 0)
                    return dt.Rows[0];
                else
                    return null;
            }
            catch (Exception ex)
            {
                Log.WriteLog("QianTai getCurrentCuXiaoDishList():" + ex.ToString());
                return null;
            }
            finally
            {
                DataManager.Instance.CloseConnection(conn);
            }
        }

        /// <summary>
        /// 获取当前限时特价菜品的价格
        /// </summary>
        public static bool getDishPriceForTeJia(string dishID, out decimal teJia, out string cuXiaoFangAnID)
        {
            bool isTeJia = false;
            teJia = 0;
            cuXiaoFangAnID = "";

            // Specials are only looked up when the system setting IsUseShiTeJia is "1". Otherwise
            // the result is false, with teJia 0 and an empty ID.
            bool isUseShiTeJia = Common.getSystemConfig("IsUseShiTeJia", "0").Equals("1");
            isTeJia = false;
            if (isUseShiTeJia)
            {
                DataRow drTeJia = QianTai.getCurrentCuXiaoDish(dishID, out cuXiaoFangAnID);
                // Only a matching detail row sets isTeJia. cuXiaoFangAnID may still hold the
                // special's ID when this is false.
                if (!Object.Equals(drTeJia, null))
                {
                    teJia = decimal.Parse(drTeJia["Price"].ToString());
                    isTeJia = true;
                }
            }

            return isTeJia;
        }

        /// <summary>
        /// 获取菜品的价格。分三种情况。默认情况、套餐价格、特价情况
        /// </summary>
        public static decimal getDishPrice(string deskID, string dishID, out bool isTeJia, out string cuXiaoFangAnID)
        {
            decimal teJia;
            // A special price wins. Otherwise the desk's package price is used, with SalePrice as
            // the fallback. For example, a dish on special at 15 returns 15 even if the desk's
            // package lists it at 18.
            isTeJia = getDishPriceForTeJia(dishID, out teJia, out cuXiaoFangAnID);

            if (isTeJia)
                return teJia;
            else
                return QianTai.getTMLCDishPriceBaseDesk(deskID, dishID);
        }

        /// <summary>
        /// 获取用于处理是否是晚餐逻辑的运行模式
        /// </summary>
        public static bool IsDinnerRunMode()
        {
            // Returns true for run modes "0", "9", "12", "13" and "14". An unset setting defaults
            // to "0" and so also returns true.
            string runMode = Common.getSystemConfig("runmode", "0");
            return Object.Equals(runMode, "0")         //本地标准版
                        || Object.Equals(runMode, "9")   //本地标准升级版
                        || Object.Equals(runMode, "12")   //pad本地标准版
                        || Object.Equals(runMode, "13")
                        || Object.Equals(runMode, "14");  //pad本地标准升级版
        }

        public static bool FinishOrder(string orderid)
        {
            // Wraps the command-based overload in a locked transaction. It commits and runs
            // HandleAfterFinishOrder only when the overload succeeds, and rolls back otherwise or
            // on an exception. The connection is closed in finally in every case.
            lock (DataManager.getLockedDataObject())
            {
                IDbConnection conn = null;
                IDbTransaction idbTransaction = null;
                try
                {
                    conn = DataManager.Instance.GetConnection();
                    idbTransaction = JavaScriptInterop.Instance.beginTrans(conn);
                    IDbCommand cmd = conn.CreateCommand();
                    cmd.Transaction = idbTransaction;
                    bool ret = FinishOrder(cmd, orderid);
                    if (ret)
                    {
                        DataManager.Instance.CommitTrans(idbTransaction);
                        // The after-finish handling runs after the commit but still inside the
                        // lock.
                        HandleAfterFinishOrder(orderid, true);
                    }
                    else
                        DataManager.Instance.RollbackTrans(idbTransaction);
                    return ret;
                }
                catch (Exception ex)
                {
                    Log.WriteLog("QianTai finishOrder():\r\n" + ex.ToString());
                    DataManager.Instance.RollbackTrans(idbTransaction);
                    return false;
                }
                finally
                {
                    DataManager.Instance.CloseConnection(conn);
                }
            }
        }


        /// <summary>
        /// 结束订单，主要用于用户未正常结账退出时、挂账、点菜宝主动结束订单等情况
        /// </summary>
        public static bool FinishOrder(IDbCommand cmd, string orderid)
        {
            // Closes an order. It checks the order exists and may be finished, handles preordain
            // splitting, then builds one statement list that copies the order's rows into the His*
            // tables and deletes them from the live tables. All statements run on the caller's
            // command, so they share its transaction. Any exception is logged and returns false.
            try
            {
                // 查询订单状态
                Dictionary<string, object> orderInfo = getOrderInfo(cmd, orderid);
                if (Object.Equals(orderInfo, null))
                    return false;

                // 判断是否允许结束订单
                if(!JudgePrepareForFinishOrder(orderInfo))
                    return false;

                // 处理预订单拆台逻辑
                if (!handleOrderFenTan(cmd, orderInfo))
                    return false;

                string userid = Common.getCurrentUserID();//真正操作人ID
                string username = Common.getCurrentUserName()?.Replace("'", "''");//真正操作人姓名
                string datenow = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");//操作时间
                string sqlOrderID = toSqlLiteralText(orderid);

                List<string> cmdList = new List<string>();

                //找套餐分摊销售清单
                cmdList.AddRange(QianTai.getTaoCanFenTanSql(cmd, orderid));

                int fanJieNum = 0;
                // A missing or non-numeric count leaves fanJieNum at 0, so the order is treated as
                // a normal close. A null value makes ToString throw, and the catch returns false.
                int.TryParse(orderInfo["FanJieSuanNum"].ToString(), out fanJieNum);
                bool isFanJieZhang = fanJieNum > 0;

                // On a reopened and re-settled order the existing BanCiHaoID is kept. A normal
                // close stamps the current shift ID.
                if (isFanJieZhang)
                    cmdList.Add("UPDATE OrderInfo SET OrderStatus=1,UpdateUser='" + userid + "',UpdateTime='" + datenow + "', JieSuanUserID='" + userid + "', JieSuanUserName='" + username + "', JieSuanTime='" + datenow + "' WHERE UID='" + sqlOrderID + "'");
                else
                {
                    string banci = getCurrentBanCiID(cmd);
                    cmdList.Add("UPDATE OrderInfo SET OrderStatus=1,UpdateUser='" + userid + "',UpdateTime='" + datenow + "', BanCiHaoID='" + banci + "', JieSuanUserID='" + userid + "', JieSuanUserName='" + username + "', JieSuanTime='" + datenow + "' WHERE UID='" + sqlOrderID + "'");
                } 

                cmdList.Add("UPDATE HisPreordain SET Status = 5 WHERE UID = (SELECT PreordainID FROM OrderInfo WHERE UID = '" + sqlOrderID + "')");
                // Each copy must come before the DELETE of the same table in the list, because the
                // history rows are taken from the live rows.
                cmdList.Add("INSERT INTO HisOrderInfo SELECT * FROM OrderInfo WHERE UID='" + sqlOrderID + "'");
                cmdList.Add("INSERT INTO HisOrderJieSuan SELECT * FROM OrderJieSuan WHERE OrderID='" + sqlOrderID + "'");
                cmdList.Add("INSERT INTO HisOrderPackageDishDetail SELECT * FROM OrderPackageDishDetail WHERE OrderID='" + sqlOrderID + "'");
                cmdList.Add("INSERT INTO HisOrderTuiCaiDish SELECT * FROM OrderTuiCaiDish WHERE OrderID='" + sqlOrderID + "'");
                cmdList.Add("INSERT INTO HisOrderZengSongDish SELECT * FROM OrderZengSongDish WHERE OrderID='" + sqlOrderID + "'");
                cmdList.Add("INSERT INTO HisOrderZheKou SELECT * FROM OrderZheKou WHERE OrderID='" + sqlOrderID + "'");
                cmdList.Add("INSERT INTO HisOrderZhuoTai SELECT * FROM OrderZhuoTai WHERE OrderID='" + sqlOrderID + "'");
                // Only dishes with DishStatusID 1 are copied to history, but the DELETE below
                // removes all of the order's dishes.
                cmdList.Add("INSERT INTO HisOrderZhuoTaiDish SELECT * FROM OrderZhuoTaiDish WHERE OrderID='" + sqlOrderID + "' AND DishStatusID = 1");
                cmdList.Add("INSERT INTO HisOrderWaiMaiAddress SELECT * FROM OrderWaiMaiAddress WHERE OrderId='" + sqlOrderID + "'");
                cmdList.Add("INSERT INTO HisOrderShouQuanRecords SELECT * FROM OrderShouQuanRecords WHERE OrderID='" + sqlOrderID + "'");

                cmdList.Add("DELETE FROM OrderInfo WHERE UID='" + sqlOrderID + "'");
                cmdList.Add("DELETE FROM OrderJieSuan WHERE OrderID='" + sqlOrderID + "'");
                cmdList.Add("DELETE FROM OrderPackageDishDetail WHERE OrderID='" + sqlOrderID + "'");
                cmdList.Add("DELETE FROM OrderTuiCaiDish WHERE OrderID='" + sqlOrderID + "'");
                cmdList.Add("DELETE FROM OrderZengSongDish WHERE OrderID='" + sqlOrderID + "'");
                cmdList.Add("DELETE FROM OrderZheKou WHERE OrderID='" + sqlOrderID + "'");
                cmdList.Add("DELETE FROM OrderZhuoTai WHERE OrderID='" + sqlOrderID + "'");
                cmdList.Add("DELETE FROM OrderZhuoTaiDish WHERE OrderID='" + sqlOrderID + "'");
                cmdList.Add("DELETE FROM OrderWaiMaiAddress WHERE OrderId='" + sqlOrderID + "'");
                cmdList.Add("DELETE FROM OrderShouQuanRecords WHERE OrderID='" + sqlOrderID + "'");

                cmdList.Add("INSERT INTO HisOrderFanJieSuan SELECT * FROM OrderFanJieSuan WHERE OrderID='" + sqlOrderID + "'");
                cmdList.Add("DELETE FROM OrderFanJieSuan WHERE OrderID='" + sqlOrderID + "'");

                //临时桌台转换为主桌台
                //以及删除临时桌台
                string sql = "SELECT UID,ParentID,IsTemp FROM BaseZhuoTai WHERE UID IN (SELECT ZhuoTaiID FROM OrderZhuoTai WHERE OrderID='" + sqlOrderID + "')";
                DataTable Dt = JavaScriptInterop.Instance.executeQuerySpecial(cmd, sql, null);
                for (int i = 0; i < Dt.Rows.Count; i++)
                {
                    DataRow dr = Dt.Rows[i];
                    // The cast requires IsTemp to read back as a bool. Any other value throws, and
                    // the catch returns false.
                    if ((bool)dr["IsTemp"])
                    {
                        // Insert(0) puts these updates before the history copies, so the history
                        // table rows carry the parent table's ID instead of the temporary one.
                        cmdList.Insert(0, "UPDATE OrderZhuoTai SET ZhuoTaiID='" + dr["ParentID"]?.ToString() + "'  WHERE OrderID='" + sqlOrderID + "' and ZhuoTaiID = '" + dr["UID"]?.ToString() + "'");
                        cmdList.Add("DELETE FROM BaseZhuoTai WHERE UID='" + dr["UID"]?.ToString() + "'");  //删除临时桌台
                    }
                }

                if (Dt.Rows.Count > 0)
                {
                    if (Object.Equals(Common.getSystemConfig("IsRemainDirtyTableState", "0"), "1"))
                        cmdList.Insert(0, "UPDATE SysTableState SET TableState = " + ((int)EnumSysTableState.Table_Waiting_Recheck).ToString() + " WHERE TableID IN (SELECT ZhuoTaiID FROM OrderZhuoTai WHERE OrderID = '" + sqlOrderID + "')");
                    else
                        cmdList.Add("DELETE FROM SysTableState WHERE TableID NOT IN (SELECT ZhuoTaiID FROM OrderZhuoTai)");
                }

                // executeBatch runs the list in order on the caller's command, and its result is
                // returned as is.
                return DataManager.Instance.executeBatch(cmd, cmdList);
            }
            catch (Exception ex)
            {
                Log.WriteLog("QianTai finishOrder():\r\n" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// Returns false only when the setting IsUseShangYunHui is "1" and BAK7 holds a value other
        /// than null, whitespace or the literal (') string. In every other case the order may be
        /// finished.
        /// </summary>
        protected static bool JudgePrepareForFinishOrder(Dictionary<string, object> orderInfo)
        {
            // 判断点外卖订单是否已经进入押金逻辑
            if (Object.Equals(Common.getSystemConfig("IsUseShangYunHui", "0"), "1") && !Object.Equals(orderInfo["BAK7"], null) && !String.IsNullOrWhiteSpace(orderInfo["BAK7"].ToString()) && !Object.Equals(orderInfo["BAK7"], "(')"))
            {
                return false;
            }

            return true;
        }
    }
}

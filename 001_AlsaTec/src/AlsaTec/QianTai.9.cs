/*
 * Builds and runs SQL for orders, table state, preorders and dishes, and sends some results to
 * remote HTTP services. getSqlsForMinConsume only returns statements: they add, update or delete
 * one service-fee dish row so the order reaches a minimum spend, then recompute the order totals,
 * and the caller must run them. KaiTai opens a table in one transaction under a shared lock. It
 * inserts the order and table rows, replaces the SysTableState row and calls setKaiTaiAutoConsume;
 * when a preorder ID is given it also marks the preorder and copies its dishes through
 * AddPreordainDish on the same command before committing. The remaining methods toggle
 * IsEnterPayQueue, forward sent dishes to ZaiHuiUtil when its old-version flag is set, look up
 * today's preorders for the current CanBie, and queue or send order-code and comment requests.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Collections.Generic;
using System.Linq;
using System.Media;
using Com.Dalvedex.Data;
using System.Runtime.Serialization.Json;

using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using AlsaTec.API;

namespace AlsaTec
{
    public partial class QianTai
    {
        /// <summary>
        /// The numbers are explicit and not sequential, so reordering members keeps them, but
        /// changing a number changes the code any stored or compared value maps to.
        /// </summary>
        public enum E_SYSTEM_RIGHT        
        {
            换移并台 = 2004,
            收银结算 = 2007,
            退菜品 = 2013,
            退商品 = 2014,
            单品折扣 = 2023,
            客用单 = 2005,
            对账单 = 2006,
            赠送 = 2003,
        }
        /// <summary>
        /// Explicit 0 and 1 values, so casts from stored integers map directly onto these two
        /// members.
        /// </summary>
        public enum E_DAILY_BALANCE_STATUS
        {
            未日结 = 0,
            已日结 = 1
        }
        /// <summary>
        /// 获取账单最低消费订单信息
        /// </summary>
        /// <param name="orderInfo"></param>
        /// <param name="serviceFeeObj"></param>
        /// <returns></returns>
        public static List<string> getSqlsForMinConsume(OrderInfo orderInfo, Dictionary<string, object> serviceFeeObj)
        {
            // An empty list means the caller has nothing to run.
            List<string> sqls = new List<string>();
            decimal minConsume = GetMinConsume(orderInfo.UID);
            decimal servicePayMoney = 0;
            // servicePayMoney is the paid amount of the existing fee row, or 0 when the order has
            // none; it is taken out of the spend below so the fee never counts toward its own
            // minimum.
            OrderZhuoTaiDish odish = GetOrderDishSystemTypeBaseOrderID(orderInfo.UID, "服务费(最低消费)");
            if (!object.Equals(odish, null))
                servicePayMoney = odish.DishPaidMoney;

            // Spend is ShiJi + YouMian + MoLing minus the current fee. Example: minimum 500, ShiJi
            // 380 including a 100 fee, YouMian 20, MoLing 0 gives 380 + 20 + 0 − 100 = 300, which
            // is below 500.
            if (Common.parseFormattedFloatNum(orderInfo.OrderShiJiMoney + orderInfo.OrderYouMianMoney + orderInfo.OrderMoLingMoney - servicePayMoney) < minConsume)
            {
                // The fee is set to the remaining gap. In the same example price = 500 − 20 − 380
                // − 0 + 100 = 200, so spend without the fee (300) plus the new fee (200) equals
                // the minimum.
                decimal price = Common.parseFormattedFloatNum(minConsume - orderInfo.OrderYouMianMoney - orderInfo.OrderShiJiMoney - orderInfo.OrderMoLingMoney + servicePayMoney);
                // When the fee is already the right amount, no row change and no total
                // recalculation is returned.
                if (price == servicePayMoney)//同等金额不操作
                    return sqls;
                // Only the first entry is used below, so an order with no table rows makes
                // oList[0] throw.
                var oList = getOrderZhuoTaiList(orderInfo.UID);
                string dishSql = "";
                string userID = Common.getCurrentUserID();
                string userName = Common.getCurrentUserName();
                string dtStr = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                // With no fee row, a new one is attached to the first table row with quantity 1
                // and price as its price, total and paid money. serviceFeeObj must contain UID,
                // TypeID, TypeName, UnitID and UnitName, or the indexer throws. Otherwise the
                // existing row is rewritten in place.
                if (object.Equals(odish, null))
                    dishSql = "INSERT INTO  OrderZhuoTaiDish(UID, StoreID, OrderID, OrderZhuoTaiID, DishID,DishName, DishTypeID, DishTypeName,UnitID, UnitName, DishNum, DishTuiCaiNum, DishZengSongNum, DishNumOK, DishTZS, DishPrice, DishVIPPrice, DishWebPrice, DishTotalMoney, DishZheKouMoney, DishPaidMoney,DishZuoFaMoney, DishCostMoney,DishTiChengMoney, DishStatusDesc, DishStatusID, WaiterID, WaiterName,IsPackage,BatchID,DishDisplayOrder, ShangCaiShiJian, IsHuaCai,HuaCaiNum, IsTemp, ZuoFaIDs, ZuoFaNames, KouWeiIDS,KouWeiNames, Memo1, Memo2, Memo3, Memo4, AddUser, AddTime, UpdateUser, UpdateTime,SongDanUserName,SongDanTime) VALUES ('"
                 + JavaScriptInterop.Instance.getGuid() + "'," + Common.getStoreID() + ",'" + orderInfo.UID + "','"
                 + oList[0]["UID"] + "','"//找第一张账单
                 + serviceFeeObj["UID"] + "','服务费(最低消费)','" + serviceFeeObj["TypeID"] + "','" + serviceFeeObj["TypeName"] + "','" + serviceFeeObj["UnitID"] + "','" + serviceFeeObj["UnitName"] + "',1,0,0,1,0," + price + "," +
                 price + "," + price + "," + price + "," + "0," + price + ",0,0,0,'',1,'" +
                 userID + "','" + userName + "',0,1,1,'"
                 + dtStr + "',0,'0000',0,'','','','','0','','','','" +
                 userID + "','" + dtStr + "','" + userID + "','" + dtStr + "','" + userName + "','" + dtStr + "')";
                else
                    dishSql = "UPDATE OrderZhuoTaiDish SET DishPrice = " + price + ",DishVIPPrice=" + price + ",DishWebPrice=" + price + ",DishNum=1,DishTotalMoney=" + price + ",DishPaidMoney=" + price + ",UpdateUser='" + userID + "',UpdateTime='" + dtStr + "' WHERE UID = '" + odish.UID + "'";
                sqls.Add(dishSql);
            }
            else
            {
                // Spend already meets the minimum: any fee row is deleted and the method returns
                // before the total-recalculation statements are added.
                if (!object.Equals(odish, null))
                    sqls.Add("DELETE FROM OrderZhuoTaiDish WHERE UID = '" + odish.UID + "'");
                return sqls;
            }
            // Recomputes the original and discount totals from dish rows with DishStatusID = 1,
            // using 0 when there are none, and resets MoLing. The fee row inserted above has
            // status 1, so it is included.
            string sql1 = "UPDATE OrderInfo SET OrderYuanShiMoney=IFNULL((SELECT SUM(DishTotalMoney) FROM OrderZhuoTaiDish WHERE OrderZhuoTaiDish.OrderID=OrderInfo.UID AND DishStatusID = 1),0),OrderZheKouMoney=IFNULL((SELECT SUM(DishZheKouMoney) FROM OrderZhuoTaiDish WHERE OrderZhuoTaiDish.OrderID=OrderInfo.UID AND DishStatusID = 1),0),OrderMoLingMoney = 0 WHERE UID='" + orderInfo.UID + "'";
            sqls.Add(sql1);

            // Must run after sql1 because it reads the totals sql1 has just written: ShiJi =
            // YuanShi − ZheKou − YouMian − MoLing − Member.
            string sql2 = "UPDATE OrderInfo SET OrderShiJiMoney=OrderYuanShiMoney-OrderZheKouMoney-OrderYouMianMoney-OrderMoLingMoney-OrderMemberMoney WHERE UID='" + orderInfo.UID + "'";           
            sqls.Add(sql2);

            return sqls;
        }
        /// <summary>
        /// 开台
        /// </summary>
        /// <param name="order"></param>
        /// <param name="orderZhuoTai"></param>
        /// <param name="errorMsg"></param>
        /// <param name="preordainID"></param>
        /// <returns></returns>
        public static bool KaiTai(OrderInfo order, OrderZhuoTai orderZhuoTai, out string errorMsg,string preordainID="")
        {
            // Set first so a successful call returns an empty message.
            errorMsg = "";
            // When getGroupUser returns null, the logged-in user is used as the operator for the
            // fee and preorder dishes.
            Dictionary<string, object> groupUser = getGroupUser(order.AddUser);
            if (object.Equals(null, groupUser))
            {
                groupUser = Common.getCurrentUser();
            }
            // The whole transaction runs under the object from DataManager.getLockedDataObject, so
            // it is serialized with any other code that locks the same object.
            lock (DataManager.getLockedDataObject())
            {
                // Both start as null so the catch and finally blocks can refer to them even when
                // opening the connection fails.
                IDbConnection conn = null;
                IDbTransaction transaction = null;
                try
                {
                    conn = DataManager.Instance.GetConnection();
                    transaction = JavaScriptInterop.Instance.beginTrans(conn);
                    // This single command is bound to the transaction and passed to every later
                    // helper, so all inserts and updates commit or roll back together.
                    IDbCommand cmd = conn.CreateCommand();
                    cmd.Transaction = transaction;
                    string sqlForOrder = order.GetInsertSql();
                    string sqlForZhuotai = orderZhuoTai.GetInsertSql();
                    // Any old state row for this table is deleted first, so this path leaves
                    // exactly one SysTableState row per TableID.
                    string otherSql1 = "DELETE FROM SysTableState WHERE TableID = '" + orderZhuoTai.ZhuoTaiID + "'";//冗余
                    // The new state row has IsLock 0, IsSettlement 0 and TableState 1. The "N"
                    // format gives a 32-digit GUID without hyphens, and {4} and {5} are reused so
                    // the add and update time and user match.
                    string otherSql2 = string.Format("INSERT  INTO  SysTableState(UID, TableID, IsLock, IsSettlement, TableState, TongzhiDan, StoreID, Memo1, Memo2, AddTime, AddUser, UpdateTime, UpdateUser) VALUES('{0}','{1}',0,0,{2},'',{3},'','','{4}','{5}','{4}','{5}')", Guid.NewGuid().ToString("N"), orderZhuoTai.ZhuoTaiID, 1, order.StoreID, DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss"), order.AddUser);//冗余
                    // A false result is turned into an exception so the catch block rolls
                    // everything back.
                    if (!DataManager.Instance.executeBatch(cmd, new string[] { sqlForOrder, sqlForZhuotai, otherSql1, otherSql2 }))
                        throw new Exception("开台操作失败。");                  

                    //插入服务费
                    setKaiTaiAutoConsume(cmd, orderZhuoTai.ToDictionary(), groupUser);
                    //更新Preordain，插入Dish
                    if(!string.IsNullOrWhiteSpace(preordainID))
                    {
                        // Status 3 is written to the preorder row inside the same transaction as
                        // the table opening.
                        if(!DataManager.Instance.ExecuteNonQuery(cmd,"Update HisPreordain SET Status = 3,UpdateTime='" +DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss")+ "',UpdateUser='"+order.AddUser+"' WHERE UID = '"+preordainID+"'"))
                        {
                            throw new Exception("更新预定信息失败。");
                        }
                        // Dish copying uses the same command; a false result aborts and rolls back
                        // the whole opening.
                        if (!AddPreordainDish(cmd, orderZhuoTai.ZhuoTaiID, preordainID, groupUser, order.UID, orderZhuoTai.UID))
                            throw new Exception("添加预点品项报错");
                    } 
                    // Commit happens only after every step above has succeeded.
                    DataManager.Instance.CommitTrans(transaction);//提交
                    // The preorder upload runs after the commit, outside the transaction's scope.
                    if(!string.IsNullOrWhiteSpace(preordainID))
                    JavaScriptInterop.Instance.uploadPreorder(preordainID);               
                    return true;
                }
                catch (Exception ex)
                {
                    // Any failure is logged in full, the transaction is rolled back, and only the
                    // exception message goes back to the caller.
                    Log.WriteLog("QianTai KaiTai():" + ex.ToString());
                    DataManager.Instance.RollbackTrans(transaction);//回滚
                    errorMsg = ex.Message;              
                    return false;
                }
                finally
                {
                    // Runs on success and on failure.
                    DataManager.Instance.CloseConnection(conn);
                }
            }     
        }
        /// <summary>
        /// 添加预定品项
        /// </summary>
        /// <param name="cmd"></param>
        /// <param name="zhuoTaiID"></param>
        /// <param name="preOrdainInfoUID"></param>
        /// <param name="user"></param>
        /// <param name="orderID"></param>
        /// <param name="orderZhuoTaiID"></param>
        /// <returns></returns>
        private static bool AddPreordainDish(IDbCommand cmd, string zhuoTaiID, string preOrdainInfoUID, Dictionary<string, object> user, string orderID, string orderZhuoTaiID)
        {
            // The inner joins drop any preorder dish whose BaseDish or BaseDishType row is
            // missing; ordering by AddTime makes display order follow entry order.
            string sql = "SELECT PreorderDish.*,BaseDish.TypeID,BaseDish.ChangeWeight,BaseDish.ChangeZuofa,BaseDish.TiChengPrice,BaseDish.MemberPrice,BaseDish.CostMoney,BaseDish.WebPrice,BaseDishType.TypeName "
                        + " from  PreorderDish "
                        + " INNER JOIN BaseDish ON PreorderDish.DishID =  BaseDish.UID "
                        + "INNER JOIN BaseDishType ON BaseDish.TypeID = BaseDishType.UID "
                        + " WHERE  PreorderDish.PreorderID = '" + preOrdainInfoUID + "' ORDER BY PreorderDish.AddTime";
            // Runs on the caller's transaction command, so it sees rows written earlier in the
            // same transaction.
            DataTable dt = DataManager.Instance.executeQuery(cmd,sql);
            // A preorder without dishes counts as success and inserts nothing.
            if (dt.Rows.Count <= 0)
                return true;
            // One timestamp is shared by every inserted row, so all copied dishes have the same
            // add, update and serving time.
            DateTime nowTime = DateTime.Now;
            List<string> sqls = new List<string>();
            // Gives parent dishes display orders 1, 2, 3 in query order.
            int orderDishCount = 0;
            foreach (DataRow r in dt.Rows)
            {
                orderDishCount += 1;
                OrderZhuoTaiDish odish = new OrderZhuoTaiDish();
                odish.UID = JavaScriptInterop.Instance.getGuid();
                odish.StoreID = Convert.ToInt32(user["StoreID"]);
                odish.OrderID = orderID;
                odish.OrderZhuoTaiID = orderZhuoTaiID;
                odish.DishID = r["DishID"].ToString();
                odish.DishName = r["DishName"].ToString();
                odish.DishTypeID = r["TypeID"].ToString();
                odish.DishTypeName = r["TypeName"].ToString();
                odish.UnitID = r["UnitID"].ToString();
                odish.UnitName = r["UnitName"].ToString();
                // Numeric columns go through ToString, so a null value becomes an empty string and
                // Convert.ToDecimal throws; the exception reaches KaiTai's catch and the opening
                // is rolled back.
                odish.DishNum = Convert.ToDecimal(r["DishNum"].ToString());
                odish.DishTuiCaiNum = 0;
                odish.DishZengSongNum = 0;
                // Dishes flagged ChangeWeight get DishNumOK false; all other dishes get true.
                if (Common.convertToBool(r["ChangeWeight"]))//强制称重 
                    odish.DishNumOK = false;
                else
                    odish.DishNumOK = true; 
                odish.DishTZS = 0;
                odish.DishPrice = Convert.ToDecimal(r["DishPrice"].ToString());
                odish.DishVIPPrice = Convert.ToDecimal(r["MemberPrice"].ToString());
                odish.DishWebPrice = Convert.ToDecimal(r["WebPrice"].ToString());
                odish.DishStatusDesc = r["DishStatusDesc"].ToString();
                // Copied dishes get status 0, unlike the service-fee row, which is written with
                // status 1.
                odish.DishStatusID = 0;
                odish.WaiterID = user["UID"].ToString();
                odish.WaiterName = user["TrueName"].ToString();
                odish.IsPackage = Common.convertToBool(r["IsPackage"]);
                odish.BatchID = 1;
                odish.DishDisplayOrder = orderDishCount;
                odish.ShangCaiShiJian = nowTime;
                odish.IsHuaCai = false;
                // A fresh HuaCaiNum is generated for each row.
                odish.HuaCaiNum = JavaScriptInterop.Instance.generateHuaCaiNum();
                odish.IsTemp = Common.convertToBool(r["IsTemp"]);
                odish.ZuoFaIDs = r["ZuoFaIDs"].ToString();
                odish.ZuoFaNames = r["ZuoFaNames"].ToString();
                odish.KouWeiIDS = r["KouWeiIDs"].ToString();
                odish.KouWeiNames = r["KouWeiNames"].ToString();
                odish.Memo1 = "";//没办法传打印机
                // Memo columns are shifted: target Memo2 takes source Memo3, Memo3 takes Memo1,
                // Memo4 takes Memo2, and Memo1 is left empty.
                odish.Memo2 =r["Memo3"].ToString();//使用BAk2
                odish.Memo3 = r["Memo1"].ToString();
                odish.Memo4 = r["Memo2"].ToString();
                odish.AddUser = user["UID"].ToString();
                odish.AddTime = nowTime;
                odish.UpdateUser = user["UID"].ToString();
                odish.UpdateTime = nowTime;
                odish.DishZuoFaMoney = Convert.ToDecimal(r["DishZuoFaMoney"].ToString());
                odish.DishTotalMoney = Convert.ToDecimal(r["DishTotalMoney"].ToString());
                odish.DishZheKouMoney = 0;
                // With no discount, paid money equals the total.
                odish.DishPaidMoney = odish.DishTotalMoney;
                odish.DishCostMoney = Convert.ToDecimal(r["CostMoney"].ToString());
                // TiChengPrice is the only numeric column with a null and DBNull check; when it is
                // missing the commission is 0 instead of an exception.
                odish.DishTiChengMoney = !object.Equals(null, r["TiChengPrice"]) && !(r["TiChengPrice"] is DBNull) ? Convert.ToDecimal(r["TiChengPrice"].ToString()) : 0;
                // The parent insert is added before its detail inserts, so the batch writes the
                // package row first.
                sqls.Add(odish.GetInsertSql());
                if (odish.IsPackage)//套菜的话取出套菜细项
                {
                    // Reuses sql for the detail query, which is safe because the outer query has
                    // already run; details are matched on the preorder dish's own UID.
                    sql = "SELECT PreorderPackageDish.*,BaseDish.TypeID,BaseDish.ChangeWeight,BaseDish.ChangeZuofa,BaseDish.TiChengPrice,BaseDish.MemberPrice,BaseDish.CostMoney,BaseDish.WebPrice,BaseDishType.TypeName "
                            + " from  PreorderPackageDish "
                            + " INNER JOIN BaseDish ON PreorderPackageDish.DishID =  BaseDish.UID "
                            + "INNER JOIN BaseDishType ON BaseDish.TypeID = BaseDishType.UID "
                            + " WHERE  PreorderPackageDish.PreorderDishID = '" + r["UID"] + "' ORDER BY PreorderPackageDish.AddTime";
                    DataTable dt2 = DataManager.Instance.executeQuery(cmd, sql);
                    // Display order is j + 1, so the first detail gets 2, the second 3, and so on.
                    int j = 0;
                    foreach (DataRow detailsr in dt2.Rows)
                    {
                        j += 1;
                        OrderPackageDishDetail detail = new OrderPackageDishDetail();
                        detail.UID = JavaScriptInterop.Instance.getGuid();
                        detail.StoreID = Convert.ToInt32(user["StoreID"]);
                        detail.OrderID = odish.OrderID;
                        // Each detail points to its parent through OrderZhuoTaiDishID = the new
                        // parent UID and PackageID = the parent's DishID.
                        detail.OrderZhuoTaiDishID = odish.UID;
                        detail.PackageID = odish.DishID;
                        detail.OrderZhuoTaiID = odish.OrderZhuoTaiID;
                        detail.DishID = detailsr["DishID"].ToString();
                        detail.DishName = detailsr["DishName"].ToString();
                        detail.DishTypeID = detailsr["TypeID"].ToString();
                        detail.DishTypeName = detailsr["TypeName"].ToString();
                        detail.UnitID = detailsr["UnitID"].ToString();
                        detail.UnitName = detailsr["UnitName"].ToString();
                        detail.DishNum = Convert.ToDecimal(detailsr["DishNum"].ToString());
                        detail.IsSelect = Common.convertToBool(detailsr["IsSelect"]);
                        detail.DishTuiCaiNum = 0;
                        detail.DishZengSongNum = 0;
                        if (Common.convertToBool(detailsr["ChangeWeight"]))//强制称重 
                            detail.DishNumOK = false;
                        else
                            detail.DishNumOK = true;
                      
                        detail.DishTZS = 0;
                        detail.DishPrice = Convert.ToDecimal(detailsr["DishPrice"].ToString());
                        detail.DishVIPPrice = Convert.ToDecimal(detailsr["MemberPrice"].ToString());
                        detail.DishWebPrice = Convert.ToDecimal(detailsr["WebPrice"].ToString());
                        detail.DishTotalMoney = Convert.ToDecimal(detailsr["DishTotalMoney"].ToString());
                        detail.DishZheKouMoney = 0;
                        detail.DishPaidMoney = detail.DishTotalMoney;
                        detail.DishCostMoney = Convert.ToDecimal(detailsr["CostMoney"].ToString());
                        detail.DishTiChengMoney = !object.Equals(null, detailsr["TiChengPrice"]) && !(detailsr["TiChengPrice"] is DBNull) ? Convert.ToDecimal(detailsr["TiChengPrice"].ToString()) : 0;
                        detail.DishStatusDesc = detailsr["DishStatusDesc"].ToString();
                        detail.DishStatusID = 0;
                        detail.WaiterID = user["UID"].ToString();
                        detail.WaiterName = user["TrueName"].ToString();
                        detail.DishDisplayOrder = j + 1;
                        detail.ShangCaiShiJian = nowTime;
                        detail.IfHuaCai = false;
                        detail.HuaCaiNum = JavaScriptInterop.Instance.generateHuaCaiNum();
                        detail.IsTemp = Common.convertToBool(detailsr["IsTemp"]);
                        detail.ZuoFaIDs = detailsr["ZuoFaIDs"].ToString();
                        detail.ZuoFaNames = detailsr["ZuoFaNames"].ToString();
                        detail.KouWeiIDS = detailsr["KouWeiIDs"].ToString();
                        detail.KouWeiNames = detailsr["KouWeiNames"].ToString();
                        detail.Memo1 = "";
                        detail.Memo2 = detailsr["Memo3"].ToString();//使用BAk2
                        detail.Memo3 = detailsr["Memo1"].ToString();//占用打印机
                        detail.Memo4 = detailsr["Memo2"].ToString();
                        detail.AddUser = user["UID"].ToString();
                        detail.AddTime = nowTime;
                        detail.UpdateUser = user["UID"].ToString();
                        detail.UpdateTime = nowTime;
                        // Send-user is left empty, while SongDanTime is set to the shared
                        // timestamp.
                        detail.SongDanUserName = "";//没有做法的话没办法传送单人
                        detail.SongDanTime = nowTime;
                        sqls.Add(detail.GetInsertSql());
                    }
                }
            }
            // All inserts are collected and run as one batch at the end, so a failed statement
            // makes the method return false and KaiTai rolls back.
            if (sqls.Count > 0)
                return DataManager.Instance.executeBatch(cmd, sqls);
            return true;
        }

        /// <summary>
        /// 外卖单结账操作
        /// </summary>
        /// <param name="orderID"></param>
        /// <returns></returns>
        public static bool CloseOrderAccount(string orderID)
        {
            try
            {
                string userID = Common.getCurrentUserID();
                string dtStr = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                // Setting IsEnterPayQueue to 1 is the whole close action; no transaction is used.
                string sql = "UPDATE OrderInfo SET IsEnterPayQueue = 1,UpdateUser='" + userID + "',UpdateTime = '" + dtStr + "' WHERE UID = '" + orderID + "'";

                bool boolresult = DataManager.Instance.ExecuteNonQuery(sql);
                if (boolresult)
                {
                    // The desk-state upload is attempted only after the update succeeds. Its
                    // failure is logged and swallowed, so the method still returns true.
                    try
                    {
                        UploadDeskState.getInstance().uploadState(orderID);
                    }
                    catch (Exception ex)
                    {
                        Log.WriteLog("QianTai CloseOrderAccount():\r\n" + ex.ToString());
                    }
                }
                return boolresult;
            }
            catch (Exception ex)
            {
                // Exceptions from building or running the update make the method return false.
                Log.WriteLog("QianTai CloseOrderAccount() : \r\n" + ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// 取消外卖单结账操作
        /// </summary>
        /// <param name="orderID"></param>
        /// <returns></returns>
        public static bool OpenOrderAccount(string orderID)
        {
            try
            {
                string userID = Common.getCurrentUserID();
                string dtStr = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                // Reverses CloseOrderAccount by setting the flag back to 0. It runs through
                // JavaScriptInterop.execute and sends no state upload.
                string sql = "UPDATE OrderInfo SET IsEnterPayQueue = 0,UpdateUser='" + userID + "',UpdateTime = '" + dtStr + "' WHERE UID = '" + orderID + "'";
                return JavaScriptInterop.Instance.execute(sql);
            }
            catch (Exception ex)
            {
                Log.WriteLog("QianTai OpenOrderAccount() : \r\n" + ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// 线上送单操作数据同步接口操作
        /// </summary>
        /// <param name="orderID"></param>
        /// <param name="batchNo"></param>
        /// <returns></returns>
        public static bool songDanPostOperation(string orderID, string batchNo)
        {
            bool isSuccess = true;
            // When the old-version flag is off, nothing is read or sent and the result is true.
            if (AlsaTec.API.ZaiHuiUtil.IsUseZaiHuiOldVersion)
            {
                // Loads every dish row of the given order and batch, and passes an empty
                // package-detail list to the overload.
                List<Dictionary<string, object>> odishs = Common.ToDictionaryList(DataManager.Instance.executeQueryReturnTable("SELECT * FROM OrderZhuoTaiDish WHERE OrderID = '" + orderID + "' AND BatchID = '" + batchNo + "'"));
                isSuccess = songDanPostOperation(orderID, odishs, new List<Dictionary<string, object>>());
            }
            return isSuccess;
        }


        /// <summary>
        /// 送单送后操作
        /// </summary>
        /// <param name="orderID"></param>
        /// <param name="orderZhuoTaiDishs"></param>
        /// <param name="orderPackageDishDetails"></param>
        /// <returns></returns>
        public static bool songDanPostOperation(string orderID, List<Dictionary<string, object>> orderZhuoTaiDishs, List<Dictionary<string, object>> orderPackageDishDetails)
        {
            bool isSuccess = true;
            if (AlsaTec.API.ZaiHuiUtil.IsUseZaiHuiOldVersion)
            {
                Dictionary<string, object> oinfoDic = AlsaTec.QianTai.getOrderInfo(orderID);
                // A missing order or an empty dish list sends nothing and returns true.
                if (!object.Equals(null, oinfoDic)&&orderZhuoTaiDishs.Count>0)
                {
                    OrderInfo oinfo = EntityTool.ToEntity<OrderInfo>(oinfoDic);
                    // The batch is read from the first dish only, so all dishes passed in are
                    // treated as one batch.
                    string batchNo = orderZhuoTaiDishs[0]["BatchID"].ToString();//先取第一个吧
                    // Source 55 or more than one send uses SyncSongDanDish; otherwise
                    // SyncKaiTaiSongDan is used. Example: SongDanNum 1 with Source 3 takes the
                    // SyncKaiTaiSongDan branch.
                    if (oinfo.Source == 55 || oinfo.SongDanNum > 1)//手机点单和加菜送单，调用新接口
                        isSuccess = AlsaTec.API.ZaiHuiUtil.SyncSongDanDish(oinfo, batchNo, orderZhuoTaiDishs, orderPackageDishDetails);
                    else//开台单送单
                        isSuccess = AlsaTec.API.ZaiHuiUtil.SyncKaiTaiSongDan(oinfo, batchNo, orderZhuoTaiDishs, orderPackageDishDetails);//合并接口
                }
            }
            return isSuccess;
        }

        /// <summary>
        /// 是否有预定
        /// </summary>
        /// <param name="zhuotaiID"></param>
        /// <param name="info"></param>
        /// <returns></returns>
        public static bool ExistPreordain(string zhuotaiID,out HisPreordain info)
        {
            info = null;
            // Only preorders with Status 1 for the current CanBie and date are considered.
            List<HisPreordain> preOrdainList = QianTai.getAllPreordain();
            if (preOrdainList.Count <= 0)
                return false;
            // Wrapping both sides in commas matches whole IDs in the comma list. Example:
            // ZhuoTaiUIDs "A1,A12" becomes ",A1,A12,", which contains ",A1,", while the ID "A2"
            // finds no match.
            var result = preOrdainList.Where(o => ("," + o.ZhuoTaiUIDs + ",").Contains("," + zhuotaiID + ",")).ToList<HisPreordain>();
            int count = result.Count();
            // The first match in query order is returned; getAllPreordain's query has no ORDER BY.
            if (count > 0)
                info = result.First();
            return count > 0; 
          
        }
        /// <summary>
        /// 获取预定信息
        /// </summary>
        /// <returns></returns>
        public static List<HisPreordain> getAllPreordain()
        {
            Dictionary<string, object> canBie = QianTai.getCurrentCanBie();
            DateTime canBieDate = QianTai.getCanBieDate(DateTime.Now);
            // canBie must contain a UID key; the date is formatted as yyyy-MM-dd to compare with
            // PreordainDate as text.
            string sqlpre = "SELECT * FROM HisPreordain WHERE Status=1 AND CanBieUID = '" + canBie["UID"] + "' AND PreordainDate = '" + canBieDate.ToString("yyyy-MM-dd") + "'";
            return EntityTool.ToEntityList<HisPreordain>(DataManager.Instance.executeQueryReturnTable(sqlpre));
        }
        /// <summary>
        /// 获取单条预定信息
        /// </summary>
        /// <param name="zhuoTaiID"></param>
        /// <returns></returns>
        public static Dictionary<string, object> GetPreordainInfo(string zhuoTaiID)
        {
            Dictionary<string, object> canBie = QianTai.getCurrentCanBie();
            DateTime canBieDate = QianTai.getCanBieDate(DateTime.Now);
            // Uses a LIKE substring match on ZhuoTaiUIDs, unlike ExistPreordain's whole-ID match,
            // so "A1" also matches a row listing "A12". Ordering by ArriveTime makes the earliest
            // arrival come first.
            string sqlpre = "SELECT * FROM HisPreordain WHERE Status=1 AND CanBieUID = '" + canBie["UID"] + "' AND PreordainDate = '" + canBieDate.ToString("yyyy-MM-dd") + "' AND ZhuoTaiUIDs like '%" + zhuoTaiID.Trim() + "%' ORDER BY ArriveTime";
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sqlpre);
            // Returns the first row as a dictionary, or null when nothing matches.
            if (dt.Rows.Count > 0)
                return Common.ToDictionary(dt.Rows[0]);
            return null;
        }
        /// <summary>
        /// 判断桌台是否锁定
        /// </summary>
        /// <param name="zhuoTaiID"></param>
        /// <returns></returns>
        public static bool IsLockedZhuoTai(string zhuoTaiID)
        {
            // True when at least one state row for the table has IsLock = 1.
            return Convert.ToInt32(DataManager.Instance.executeScalar("SELECT COUNT(UID) c FROM SysTableState with(nolock) WHERE TableID = '" + zhuoTaiID + "' AND IsLock = 1"))>0;
        }
        /// <summary>
        /// For each online payment settlement of the order that carries a trade number, asks the
        /// pay center to rewrite the order ID and code stored against that payment.
        /// </summary>
        public static void OverWriteOrderCode(string orderID)
        {
            //线上支付  
            string sql = "select hisorderjiesuan.UID,HisOrderJieSuan.StoreID,HisOrderJieSuan.OrderCode AS OldOrderCode,HisOrderInfo.OrderCode,hisorderjiesuan.CWKMID,hisorderjiesuan.CWKMName,hisorderjiesuan.ShiShouMoney,hisorderjiesuan.Memo3 " +
                               " from  hisorderjiesuan with(nolock) " + 
                                      "inner join BaseCaiWuKeMu with(nolock) on BaseCaiWuKeMu.UID = hisorderjiesuan.CWKMID "+   
                                      "inner join HisOrderInfo with(nolock) on HisOrderInfo.UID = HisOrderJieSuan.OrderID "+   
                                      "left join BaseCaiWuKeMuType with(nolock) on BaseCaiWuKeMuType.UID = BaseCaiWuKeMu.CWKMTypeID "+ 
                               " WHERE HisOrderJieSuan.OrderID = '" + orderID + "' AND  HisOrderJieSuan.JieSuanDesc = 'FromWeiXin'  and IFNULL(BaseCaiWuKeMuType.Name,BaseCaiWuKeMu.CWKMName) IN ('微支付','支付宝','京东支付','银联支付','联拓富会员卡')";
            // Selects settlements with JieSuanDesc 'FromWeiXin' whose payment type name, or the
            // account name when the left-joined type is missing, is one of the listed names.
            DataTable dt = DataManager.Instance.executeQueryReturnTable(sql);
            foreach (DataRow r in dt.Rows)
            {
                // Memo3 holds the payment's trade number; rows where it is blank are skipped.
                string outTradeNo = r["Memo3"].ToString();

                if(string.IsNullOrWhiteSpace(outTradeNo))
                {
                }
                else
                {
                    // Each payment gets at most three attempts and stops at the first
                    // completeSuccess; after three failures the loop moves on without an exception
                    // or log entry.
                    int retryCount = 0;//重试还是有用的，因为付完款后订单肯定不能让其他人进去
                    while (retryCount < 3)
                    {
                        // Sends the current HisOrderInfo.OrderCode, not the OldOrderCode column
                        // from the settlement row.
                        HandleResult rwResult = Common.GetHttpResult(Settings.PayCenterUrl + "/manager/AjaxHandler.ashx?methodName=RewriteOrderIDAndOrderCode&OutTradeNo=" + outTradeNo + "&OrderID=" + orderID + "&OrderCode=" + r["OrderCode"], true, 20000);
                        if (rwResult.completeSuccess())
                        {
                            break;
                        }
                        retryCount++;
                    }
                }
            }
        }
        /// <summary>
        /// PlaceOrderComment
        /// </summary>
        /// <param name="orderInfo"></param>
        public static void PlaceOrderComment(HisOrderInfo orderInfo)
        {
            // Nothing is sent for a null order, a non-member order, an order that has been
            // reverse-settled (FanJieSuanNum > 0), or an empty BAK2, which is passed as MemberID.
            if(object.Equals(orderInfo,null)||!orderInfo.IsMember||orderInfo.FanJieSuanNum>0||string.IsNullOrWhiteSpace(orderInfo.BAK2))
                return;
            // The GET request is added to RequestQueue with an empty body rather than sent here,
            // so this method does not wait for or see its result.
            AlsaTec.RequestQueue.GetInstance.AddRequestToQueue(Settings.WeiXinUrl + "/AjaxHandler.ashx?methodName=PlaceOrderPinglun&GroupID=" + Common.getGroupID() + "&StoreID=" + Common.getStoreID() + "&OrderID=" + orderInfo.UID + "&MemberID=" + orderInfo.BAK2, "GET", "application/json", "");
        }
    }
}

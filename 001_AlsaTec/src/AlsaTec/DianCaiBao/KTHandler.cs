/*
 * Opens a table from a two-line request. The second token of reqData[0] must be a logged-in key in
 * ManchineAndUser, the daily balance must not be finished, and reqData[1] supplies a table code
 * and a head count. After validating the count, it looks up an enabled BaseZhuoTai row. It refuses
 * if OrderZhuoTai already has a row for that table, or if a preorder exists whose table list is
 * not exactly this table. It then fills an OrderInfo and an OrderZhuoTai dictionary, converts both
 * to entities and hands them to QianTai.KaiTai. AddPreordainDish separately turns a preorder's
 * dishes into insert statements run as one batch on a given command.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Com.Dalvedex.Data;

namespace AlsaTec.DianCaiBao
{
    public class KTHandler : AbsDianCaiBaoHandler
    {

        public override string HandleMessage(string[] reqData)
        {
            try
            {
                // The user key is the second space-separated token of the first line. A line with
                // fewer than two tokens throws here and is answered by the outer catch with the
                // plain failure reply.
                var userReq = reqData[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                if (!ManchineAndUser.ContainsKey(userReq[1]))
                    return reqData[0] + Environment.NewLine + "请先登录!";

                // The daily-balance check runs before the table request is parsed, so once the
                // balance is finished every request gets the same refusal.
                if (QianTai.isFinishDailyBalance())
                    return reqData[0] + Environment.NewLine + "您今天已经完成日结操作!";

                // Expects "code count". Because empty entries are removed, a missing count shows
                // up as an index error on kaitai[1], which the outer catch turns into a failure
                // reply.
                var kaitai = reqData[1].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

                if (string.IsNullOrEmpty(kaitai[1]))
                {
                    return reqData[0] + Environment.NewLine + "开台失败:请输入人数!";
                }

                try
                {
                    // Counts above 1000 are refused with the same message as a missing count; for
                    // example "1500" returns here.
                    if (long.Parse(kaitai[1]) > 1000)
                        return reqData[0] + Environment.NewLine + "开台失败:请输入人数!";
                }
                catch(Exception e)
                {
                    // A count that long.Parse cannot read, such as "abc", is only logged here.
                    // Flow continues, and the int.TryParse check below rejects it with the
                    // "是无效的人数" reply.
                    Log.WriteLog("KTHandler HandleMessage():开台人数--" + kaitai[1]);
                }
               

                string ZhuoTaiCode = kaitai[0];
                string RenShu = kaitai[1];

                WriteLine("尝试开台，台号：" + ZhuoTaiCode + "  人数：" + RenShu, userReq[1]);

                int iRenShu;
                // Rejects text that is not a valid int, for instance one containing letters. The
                // parsed iRenShu is then used for both people counts.
                if (!int.TryParse(RenShu, out iRenShu) || iRenShu > 100000)
                {
                    WriteLine(RenShu + "无效，请设置有效的人数", userReq[1]);
                    return reqData[0] + Environment.NewLine + RenShu + "是无效的人数";
                }

                // The ContainsKey check at the top ensured this key was present.
                SysGroupUser user = ManchineAndUser[userReq[1]];

                // Only enabled tables (IsEnable=1) are matched. Single quotes in the code are
                // doubled so the code stays inside the SQL string literal.
                string strQuery = "SELECT UID,ZTName,TMLCID FROM BaseZhuoTai WHERE ZTCode='" + ZhuoTaiCode.Replace("'", "''") + "' AND IsEnable=1";
                var zhuoTaiTable = JavaScriptInterop.Instance.executeQueryReturnTable(strQuery);

                // A null table, a null row collection or zero rows all count as an unknown table
                // code.
                if (object.Equals(zhuoTaiTable, null) || object.Equals(zhuoTaiTable.Rows, null) || zhuoTaiTable.Rows.Count == 0)
                {
                    WriteLine(ZhuoTaiCode + "是无效的桌台", userReq[1]);
                    return reqData[0] + Environment.NewLine + ZhuoTaiCode + "是无效的桌台";
                }

                // If several rows share the code, the first one returned is used.
                string ZhuoTaiID = zhuoTaiTable.Rows[0]["UID"].ToString();

                //判断是否已开台
                strQuery = "SELECT * FROM OrderZhuoTai WHERE ZhuoTaiID = '" + ZhuoTaiID + "'";
                // Any existing OrderZhuoTai row for this table means it is already open, whatever
                // order that row belongs to.
                var kaiTaiTable = JavaScriptInterop.Instance.executeQueryReturnTable(strQuery);

                if (!object.Equals(kaiTaiTable, null) && !object.Equals(kaiTaiTable.Rows, null) && kaiTaiTable.Rows.Count > 0)
                {
                    WriteLine(zhuoTaiTable.Rows[0]["ZTName"].ToString() + "(" + ZhuoTaiCode + ")开台失败:桌台已开", userReq[1]);
                    return reqData[0] + Environment.NewLine + zhuoTaiTable.Rows[0]["ZTName"].ToString() + "(" + ZhuoTaiCode + ")开台失败:桌台已开";
                }

                //判断是否有预订
                var preOrdainInfo = QianTai.GetPreordainInfo(ZhuoTaiID);
                // isPreOrdain becomes true only when GetPreordainInfo returns a record whose
                // ZhuoTaiUIDs equals this table's UID after trimming. It then drives PreordainID,
                // the member fields and the preorder UID passed to KaiTai.
                var isPreOrdain = false;
                if (!object.Equals(null, preOrdainInfo))
                {
                    // 不接受有联台预定的情况开台
                    if (!ZhuoTaiID.Trim().Equals(preOrdainInfo["ZhuoTaiUIDs"].ToString().Trim()))
                    {
                        // The comparison is exact string equality after trimming, so any extra
                        // content in ZhuoTaiUIDs causes this refusal.
                        WriteLine(zhuoTaiTable.Rows[0]["ZTName"].ToString() + "(" + ZhuoTaiCode + ")开台失败:存在联台预定", userReq[1]);
                        return reqData[0] + Environment.NewLine + zhuoTaiTable.Rows[0]["ZTName"].ToString() + "(" + ZhuoTaiCode + ")开台失败:存在联台预定，请到前台客户端开台";
                    }
                    else
                        isPreOrdain = true;
                }

                // One timestamp is used for BeginTime, EndTime, AddTime and UpdateTime in both
                // dictionaries, so they all match. It has the pattern year-month-day, a literal T,
                // then hours:minutes:seconds with no time zone.
                var now = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");

                //开台方法
                Dictionary<string, object> OrderInfo = new Dictionary<string, object>();
                // The order UID comes from getGuid, while the OrderZhuoTai UID below comes from
                // Guid.NewGuid in "N" format (32 hex digits, no hyphens). The two rows are linked
                // through OrderZhuoTai.OrderID.
                OrderInfo["UID"] = JavaScriptInterop.Instance.getGuid();
                OrderInfo["StoreID"] = user.StoreID;
                OrderInfo["OrderCode"] = QianTai.genOrderCode();
                OrderInfo["TMLCID"] = zhuoTaiTable.Rows[0]["TMLCID"];
                OrderInfo["IsMember"] = false;
                OrderInfo["IsFromWeb"] = false;
                OrderInfo["PriceType"] = 1;
                // The same validated count goes into TotalPeopleNum here and ZTPeopleNum below.
                OrderInfo["TotalPeopleNum"] = iRenShu;
                OrderInfo["MemberID"] = "";
                OrderInfo["MemberName"] = "";
                OrderInfo["MemberLevel"] = 0;
                OrderInfo["OrderStatus"] = 0;
                OrderInfo["PreordainTypeID"] = "";
                // preOrdainInfo is read only when isPreOrdain is true, which implies it was
                // non-null.
                OrderInfo["PreordainID"] = isPreOrdain ? preOrdainInfo["UID"] : "";
                OrderInfo["OrderYuanShiMoney"] = 0;
                OrderInfo["OrderCostMoney"] = 0;
                OrderInfo["OrderShiJiMoney"] = 0;
                OrderInfo["OrderZheKouMoney"] = 0;
                OrderInfo["OrderYouMianMoney"] = 0;
                OrderInfo["OrderMoLingMoney"] = 0;
                OrderInfo["OrderMemberMoney"] = 0;
                OrderInfo["FaPiaoMoney"] = 0;
                OrderInfo["OrderDesc"] = "";
                OrderInfo["IsMerge"] = false;
                OrderInfo["MergeTag"] = "";
                OrderInfo["BeginTime"] = now;
                OrderInfo["EndTime"] = now;
                OrderInfo["FanJieSuanNum"] = 0;
                OrderInfo["SongDanNum"] = 0;
                OrderInfo["Source"] = 7;
                OrderInfo["AddUser"] = user.UID;
                OrderInfo["AddTime"] = now;
                OrderInfo["AddName"] = user.TrueName;
                OrderInfo["UpdateUser"] = user.UID;
                OrderInfo["UpdateTime"] = now;
                OrderInfo["Memo"] = "";
                OrderInfo["TaiKaHao"] = "";
                OrderInfo["JieSuanUserID"] = "";
                OrderInfo["JieSuanUserName"] = "";
                OrderInfo["BanCiHaoID"] = "";
                OrderInfo["LianTaiMark"] = "";

                //开台会员
                if (isPreOrdain)
                {
                    // For a member preorder, the member defaults above are overwritten. MemberID
                    // stays empty, while the preorder's MemberUID is stored under BAK2.
                    if (Common.convertToBool(preOrdainInfo["IsMember"]))
                    {
                        OrderInfo["IsMember"] = true;
                        OrderInfo["MemberName"] = preOrdainInfo["MemberName"];
                        OrderInfo["MemberID"] = "";
                        OrderInfo["MemberLevel"] = preOrdainInfo["MemberLevel"];
                        OrderInfo["BAK2"] = preOrdainInfo["MemberUID"];
                        // The ManagerID and ManagerName keys are added only when ManagerUID is
                        // non-null and not blank; otherwise the dictionary has no such keys at
                        // all.
                        if (!object.Equals(null, preOrdainInfo["ManagerUID"]) && !string.IsNullOrWhiteSpace(preOrdainInfo["ManagerUID"].ToString()))
                        {
                            OrderInfo["ManagerID"] = preOrdainInfo["ManagerUID"];
                            OrderInfo["ManagerName"] = preOrdainInfo["ManagerName"];
                        }
                    }
                }

                //开台桌台表
                var OrderZhuoTai = new Dictionary<string, object>();
                OrderZhuoTai["UID"] = System.Guid.NewGuid().ToString("N");
                OrderZhuoTai["StoreID"] = user.StoreID;
                // OrderID ties this row to the order built above. ZhuoTaiID and ZhuoTaiName come
                // from the BaseZhuoTai row found earlier, and the requesting user is recorded as
                // waiter.
                OrderZhuoTai["OrderID"] = OrderInfo["UID"];
                OrderZhuoTai["ZhuoTaiID"] = zhuoTaiTable.Rows[0]["UID"];
                OrderZhuoTai["ZhuoTaiName"] = zhuoTaiTable.Rows[0]["ZTName"];
                OrderZhuoTai["ZTPeopleNum"] = iRenShu;
                OrderZhuoTai["ZhuoTaiDishOrder"] = 0;
                OrderZhuoTai["Memo"] = "";
                OrderZhuoTai["AddUser"] = user.UID;
                OrderZhuoTai["AddTime"] = now;
                OrderZhuoTai["UpdateUser"] = user.UID;
                OrderZhuoTai["UpdateTime"] = now;
                OrderZhuoTai["WaiterID"] = user.UID;
                OrderZhuoTai["WaiterName"] = user.TrueName;

                var OrderInfoJson = Common.ToJsonString(OrderInfo);
                var OrderZhuoTaiJson = Common.ToJsonString(OrderZhuoTai);

                string retMsg;
                // KaiTai receives entities built from the two dictionaries, plus the preorder UID
                // or an empty string. It reports failure text through retMsg, which is appended to
                // the reply when it returns false.
                var isSuccess = QianTai.KaiTai(Entity.FromDictionary<Com.Dalvedex.Data.OrderInfo>(OrderInfo),
                    Entity.FromDictionary<Com.Dalvedex.Data.OrderZhuoTai>(OrderZhuoTai), out retMsg,isPreOrdain ? preOrdainInfo["UID"].ToString() : "");
                if (isSuccess)
                {
                    WriteLine(zhuoTaiTable.Rows[0]["ZTName"].ToString() + "(" + ZhuoTaiCode + ")开餐台成功！", userReq[1]);
                    return reqData[0] + Environment.NewLine + zhuoTaiTable.Rows[0]["ZTName"].ToString() + "(" + ZhuoTaiCode + ")开餐台成功";
                }
                else
                {

                    WriteLine(zhuoTaiTable.Rows[0]["ZTName"].ToString() + "(" + ZhuoTaiCode + ")开台失败:" + retMsg, userReq[1]);
                    return reqData[0] + Environment.NewLine + zhuoTaiTable.Rows[0]["ZTName"].ToString() + "(" + ZhuoTaiCode + ")开台失败:" + retMsg;
                }
            }
            catch (System.Exception ex)
            {
                // Any exception in the steps above lands here and is logged in full. The reply
                // keeps the first request line only when reqData has at least one element.
                WriteLine("开台失败!" + ex.Message);
                Log.WriteLog("IDianCaiBaoHandler KTHandler():" + ex.ToString());
                if (reqData.Length > 0)
                    return reqData[0] + Environment.NewLine + "开台失败!";
                else
                    return "开台失败!";
            }
        }

        /// <summary>
        /// Turns every dish of preorder preOrdainInfoUID into an OrderZhuoTaiDish insert, and adds
        /// an OrderPackageDishDetail insert for each item of a package dish. All of them run in one
        /// executeBatch on cmd. It returns true when the preorder has no dishes, otherwise the
        /// batch result; conversion errors propagate to the caller.
        /// </summary>
        private bool AddPreordainDish(System.Data.IDbCommand cmd, string zhuoTaiID, string preOrdainInfoUID, SysGroupUser user, string orderID, string orderZhuoTaiID)
        {
            //获取预定菜品
            var preOrdainDishSql = "SELECT PreorderDish.*,BaseDish.TypeID,BaseDish.ChangeWeight,BaseDish.ChangeZuofa,BaseDish.TiChengPrice,BaseDish.MemberPrice,BaseDish.CostMoney,BaseDish.WebPrice,BaseDishType.TypeName "
                            + " from "
                            + " PreorderDish "
                            + " INNER JOIN BaseDish ON PreorderDish.DishID = " + " BaseDish.UID INNER JOIN BaseDishType ON BaseDish.TypeID = BaseDishType.UID "
                            + " WHERE " + " PreorderDish.PreorderID = '" + preOrdainInfoUID + "' ORDER BY PreorderDish.AddTime";

            // Uses the caller's cmd for both reads and for the final batch.
            var preOrdainDishTable = DataManager.Instance.executeQuery(cmd, preOrdainDishSql, null);
            if (preOrdainDishTable.Rows.Count <= 0)
                return true;

            var orderDishSqlLst = new List<string>();

            // A single now is shared by ShangCaiShiJian, AddTime, UpdateTime and SongDanTime of
            // every row built in this call.
            var now = DateTime.Now;
            // dishIndex is incremented before use, so the first dish gets DishDisplayOrder 1 and
            // the second gets 2, following the AddTime order of the query.
            var dishIndex = 0;
            //生成菜品预定
            foreach (System.Data.DataRow preordainDish in preOrdainDishTable.Rows)
            {
                dishIndex++;
                var preordainPackage = preordainDish["IsPackage"];

                // Each dish gets a fresh UID, which its package details reference as
                // OrderZhuoTaiDishID.
                var DishUID = JavaScriptInterop.Instance.getGuid();
                var OrderZhuoTaiDish = new OrderZhuoTaiDish();

                OrderZhuoTaiDish.UID = DishUID;
                OrderZhuoTaiDish.StoreID = user.StoreID;
                OrderZhuoTaiDish.OrderID = orderID; //预定表的OrderID
                OrderZhuoTaiDish.OrderZhuoTaiID = orderZhuoTaiID; //点菜的OrderZhuoTaiID
                OrderZhuoTaiDish.DishID = preordainDish["DishID"].ToString();
                OrderZhuoTaiDish.DishName = preordainDish["DishName"].ToString();
                OrderZhuoTaiDish.DishTypeID = preordainDish["TypeID"].ToString();
                OrderZhuoTaiDish.DishTypeName = preordainDish["TypeName"].ToString();
                OrderZhuoTaiDish.UnitID = preordainDish["UnitID"].ToString();
                OrderZhuoTaiDish.UnitName = preordainDish["UnitName"].ToString();

                // Numeric cells are converted via their string form. A cell whose string is empty
                // or not numeric makes Convert.ToDecimal throw, and nothing in this method catches
                // it.
                OrderZhuoTaiDish.DishNum = System.Convert.ToDecimal(preordainDish["DishNum"].ToString());
                OrderZhuoTaiDish.DishTuiCaiNum = 0;
                OrderZhuoTaiDish.DishZengSongNum = 0;
                // DishNumOK is the inverse of the dish's ChangeWeight flag from BaseDish.
                if (Common.convertToBool(preordainDish["ChangeWeight"]))
                    OrderZhuoTaiDish.DishNumOK = false;
                else
                    OrderZhuoTaiDish.DishNumOK = true; ;
                OrderZhuoTaiDish.DishTZS = 0;
                OrderZhuoTaiDish.DishPrice = System.Convert.ToDecimal(preordainDish["DishPrice"].ToString());
                OrderZhuoTaiDish.DishVIPPrice = System.Convert.ToDecimal(preordainDish["MemberPrice"].ToString());
                OrderZhuoTaiDish.DishWebPrice = System.Convert.ToDecimal(preordainDish["WebPrice"].ToString());
                OrderZhuoTaiDish.DishStatusDesc = preordainDish["DishStatusDesc"].ToString();
                OrderZhuoTaiDish.DishStatusID = 0;
                OrderZhuoTaiDish.WaiterID = user.UID;
                OrderZhuoTaiDish.WaiterName = user.TrueName;
                OrderZhuoTaiDish.IsPackage = Common.convertToBool(preordainPackage);
                // All dishes share BatchID 1; their order within the batch is carried by
                // DishDisplayOrder.
                OrderZhuoTaiDish.BatchID = 1; //顺序批次ID
                OrderZhuoTaiDish.DishDisplayOrder = dishIndex; //显示顺序
                OrderZhuoTaiDish.ShangCaiShiJian = now;
                OrderZhuoTaiDish.IsHuaCai = false;
                // generateHuaCaiNum is called once per dish, and again once per package detail
                // below.
                OrderZhuoTaiDish.HuaCaiNum = JavaScriptInterop.Instance.generateHuaCaiNum();
                OrderZhuoTaiDish.IsTemp = Common.convertToBool(preordainDish["IsTemp"]);
                OrderZhuoTaiDish.ZuoFaIDs = preordainDish["ZuoFaIDs"].ToString();
                OrderZhuoTaiDish.ZuoFaNames = preordainDish["ZuoFaNames"].ToString();
                OrderZhuoTaiDish.KouWeiIDS = preordainDish["KouWeiIDs"].ToString();
                OrderZhuoTaiDish.KouWeiNames = preordainDish["KouWeiNames"].ToString();
                OrderZhuoTaiDish.Memo1 = "";
                // The memo columns are shifted: Memo2 takes the preorder's Memo3, Memo3 takes
                // Memo1, Memo4 takes Memo2, and Memo1 is left empty. The package details below use
                // the same mapping.
                OrderZhuoTaiDish.Memo2 = preordainDish["Memo3"].ToString();
                OrderZhuoTaiDish.Memo3 = preordainDish["Memo1"].ToString();
                OrderZhuoTaiDish.Memo4 = preordainDish["Memo2"].ToString();
                OrderZhuoTaiDish.AddUser = user.UID;
                OrderZhuoTaiDish.AddTime = now;
                OrderZhuoTaiDish.UpdateUser = user.UID;
                OrderZhuoTaiDish.UpdateTime = now;
                OrderZhuoTaiDish.DishZuoFaMoney = System.Convert.ToDecimal(preordainDish["DishZuoFaMoney"].ToString());
                OrderZhuoTaiDish.DishTotalMoney = System.Convert.ToDecimal(preordainDish["DishTotalMoney"].ToString());
                OrderZhuoTaiDish.DishZheKouMoney = 0;
                // With DishZheKouMoney fixed at 0, the paid amount equals DishTotalMoney; for
                // example, a total of 88 gives 88 paid.
                OrderZhuoTaiDish.DishPaidMoney = OrderZhuoTaiDish.DishTotalMoney;
                OrderZhuoTaiDish.DishCostMoney = System.Convert.ToDecimal(preordainDish["CostMoney"].ToString());
                // TiChengPrice falls back to "0" only when the cell reference itself is null.
                OrderZhuoTaiDish.DishTiChengMoney = System.Convert.ToDecimal(!Object.Equals(null, preordainDish["TiChengPrice"]) ? preordainDish["TiChengPrice"].ToString() : "0");

                // Statements are only collected here. Nothing is written until the batch at the
                // end, so a dish and its details go out together.
                orderDishSqlLst.Add(OrderZhuoTaiDish.GetInsertSql());

                //套餐需要记录套餐明细
                if (OrderZhuoTaiDish.IsPackage)
                {
                    // Reuses preOrdainDishSql for the package query, keyed on this preorder dish's
                    // UID and again ordered by AddTime.
                    preOrdainDishSql = "SELECT PreorderPackageDish.*,BaseDish.TypeID,BaseDish.ChangeWeight,BaseDish.ChangeZuofa,BaseDish.TiChengPrice,BaseDish.MemberPrice,BaseDish.CostMoney,BaseDish.WebPrice,BaseDishType.TypeName "
                            + " from "
                            + " PreorderPackageDish "
                            + " INNER JOIN BaseDish ON PreorderPackageDish.DishID = " + " BaseDish.UID INNER JOIN BaseDishType ON BaseDish.TypeID = BaseDishType.UID "
                            + " WHERE " + " PreorderPackageDish.PreorderDishID = '" + preordainDish["UID"] + "' ORDER BY PreorderPackageDish.AddTime";

                    var preordainPackageDishTable = DataManager.Instance.executeQuery(cmd, preOrdainDishSql, null);
                    var packageIndex = 0;
                    foreach (System.Data.DataRow packageDish in preordainPackageDishTable.Rows)
                    {
                        packageIndex++;
                        var orderPackageDish = new OrderPackageDishDetail();
                        orderPackageDish.UID = JavaScriptInterop.Instance.getGuid();
                        orderPackageDish.StoreID = user.StoreID;
                        // The detail copies OrderID and OrderZhuoTaiID from the parent dish. It
                        // points OrderZhuoTaiDishID at the parent's UID and PackageID at the
                        // parent's DishID.
                        orderPackageDish.OrderID = OrderZhuoTaiDish.OrderID;
                        orderPackageDish.OrderZhuoTaiDishID = OrderZhuoTaiDish.UID; //套餐ID
                        orderPackageDish.PackageID = OrderZhuoTaiDish.DishID;
                        orderPackageDish.OrderZhuoTaiID = OrderZhuoTaiDish.OrderZhuoTaiID; //点菜的OrderZhuoTaiID
                        orderPackageDish.DishID = packageDish["DishID"].ToString();
                        orderPackageDish.DishName = packageDish["DishName"].ToString();
                        orderPackageDish.DishTypeID = packageDish["TypeID"].ToString();
                        orderPackageDish.DishTypeName = packageDish["TypeName"].ToString();

                        orderPackageDish.UnitID = packageDish["UnitID"].ToString();
                        orderPackageDish.UnitName = packageDish["UnitName"].ToString();

                        orderPackageDish.DishNum = System.Convert.ToDecimal(packageDish["DishNum"].ToString());
                        orderPackageDish.IsSelect = Common.convertToBool(packageDish["IsSelect"]);
                        orderPackageDish.DishTuiCaiNum = 0;
                        orderPackageDish.DishZengSongNum = 0;
                        if (Common.convertToBool(packageDish["ChangeWeight"]))
                            orderPackageDish.DishNumOK = false;
                        else
                            orderPackageDish.DishNumOK = true; ;
                        orderPackageDish.DishTZS = 0;

                        orderPackageDish.DishPrice = System.Convert.ToDecimal(packageDish["DishPrice"].ToString());
                        orderPackageDish.DishVIPPrice = System.Convert.ToDecimal(packageDish["MemberPrice"].ToString());
                        orderPackageDish.DishWebPrice = System.Convert.ToDecimal(packageDish["WebPrice"].ToString());

                        orderPackageDish.DishTotalMoney = System.Convert.ToDecimal(packageDish["DishTotalMoney"].ToString());
                        orderPackageDish.DishZheKouMoney = 0;
                        orderPackageDish.DishPaidMoney = orderPackageDish.DishTotalMoney;
                        orderPackageDish.DishCostMoney = System.Convert.ToDecimal(packageDish["CostMoney"].ToString());
                        orderPackageDish.DishTiChengMoney = System.Convert.ToDecimal(!Object.Equals(null, packageDish["TiChengPrice"]) ? packageDish["TiChengPrice"].ToString() : "0");

                        orderPackageDish.DishStatusDesc = packageDish["DishStatusDesc"].ToString();
                        orderPackageDish.DishStatusID = 0;

                        orderPackageDish.WaiterID = user.UID;
                        orderPackageDish.WaiterName = user.TrueName;
                        // packageIndex was already incremented above, so display orders start at
                        // 2: three details get 2, 3 and 4.
                        orderPackageDish.DishDisplayOrder = packageIndex + 1; //显示顺序
                        orderPackageDish.ShangCaiShiJian = now;
                        orderPackageDish.IfHuaCai = false;
                        orderPackageDish.HuaCaiNum = JavaScriptInterop.Instance.generateHuaCaiNum();
                        orderPackageDish.IsTemp = Common.convertToBool(packageDish["IsTemp"]);

                        orderPackageDish.ZuoFaIDs = packageDish["ZuoFaIDs"].ToString();
                        orderPackageDish.ZuoFaNames = packageDish["ZuoFaNames"].ToString();
                        orderPackageDish.KouWeiIDS = packageDish["KouWeiIDs"].ToString();
                        orderPackageDish.KouWeiNames = packageDish["KouWeiNames"].ToString();
                        orderPackageDish.Memo1 = "";
                        orderPackageDish.Memo2 = packageDish["Memo3"].ToString();
                        orderPackageDish.Memo3 = packageDish["Memo1"].ToString();
                        orderPackageDish.Memo4 = packageDish["Memo2"].ToString();
                        orderPackageDish.AddUser = user.UID;
                        orderPackageDish.AddTime = now;
                        orderPackageDish.UpdateUser = user.UID;
                        orderPackageDish.UpdateTime = now;
                        orderPackageDish.SongDanUserName = "";
                        orderPackageDish.SongDanTime = now;

                        orderDishSqlLst.Add(orderPackageDish.GetInsertSql());

                    }

                }
            }

            // The caller gets the executeBatch result for all collected statements: dishes in
            // query order, each package followed by its details.
            if (orderDishSqlLst.Count > 0)
                return DataManager.Instance.executeBatch(cmd, orderDishSqlLst);
            else
                return true;
        }
    }
}

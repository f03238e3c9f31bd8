/*
 * Serves a pickup call-number screen. It lists settled orders in the current business-day window,
 * gives one order's dishes, and records "call" and "pass" actions in JiaoHaoRecord. Every query
 * shares the window from GetStartTimeForCallNum (start to start plus one day minus one second) and
 * the dish filter from GetDishTypeAndDishShowCondition. Each also drops orders that have a state 2
 * or 3 record updated in that window. JiaoHaoAll and GuoHaoMethod write their records first, then
 * notify sendJiaoHaoRecord, the WeChat service and the mini program, the last two on thread-pool
 * threads. Failures are logged and returned as an empty string or a HandleResult with ResultCode
 * 1.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Threading;

namespace AlsaTec.Interface
{
    /// <summary>
    /// Every method here is static and reads or writes the database, local settings and HTTP
    /// services; no method keeps state between calls.
    /// </summary>
    public class MobileCallNumberInterface
    {
        public static MobileCallNumberInterface Instance = new MobileCallNumberInterface();

        #region 实体类
        /// <summary>
        /// One row of GetAllOrderInfo's query, whose column aliases match these property names: one
        /// row per plain dish, or one per package sub-item, with DishNum already multiplied out for
        /// packages.
        /// </summary>
        public class OrderInfoForCallNumber
        {
            /// <summary>
            /// 订单ID
            /// </summary>
            public string OrderID { get; set; }
            /// <summary>
            /// 订单编号
            /// </summary>
            public string OrderCode { get; set; }
            /// <summary>
            /// 桌台名称
            /// </summary>
            public string ZhuoTaiName { get; set; }
            /// <summary>
            /// 结算时间
            /// </summary>
            public DateTime JieSuanTime { get; set; }
            /// <summary>
            /// 菜品ID
            /// </summary>
            public string DishID { get; set; }
            /// <summary>
            /// 菜品名称
            /// </summary>
            public string DishName { get; set; }
            /// <summary>
            /// 下单桌台菜品UID
            /// </summary>
            public string DishUID { get; set; }
            /// <summary>
            /// 点菜份数
            /// </summary>
            public decimal DishNum { get; set; }
        }

        /// <summary>
        /// One top-level dish row from GetOrderDetail or GetCallNumForWeiXin. Order fields such as
        /// OrderCode, IsMember, MemberID and MemberName repeat on every row of an order, so callers
        /// read them from the first row. IsCallNumner is always '' in GetOrderDetail; in
        /// GetCallNumForWeiXin it holds a matching per-dish JiaoHaoRecord key or ''.
        /// </summary>
        public class orderDishForCallNumber
        {
            /// <summary>
            /// 订单ID
            /// </summary>
            public string OrderID { get; set; }
            /// <summary>
            /// 订单编号
            /// </summary>
            public string OrderCode { get; set; }
            /// <summary>
            /// 是否会员
            /// </summary>
            public bool IsMember { get; set; }
            /// <summary>
            /// 会员ID
            /// </summary>
            public string MemberID { get; set; }
            /// <summary>
            /// 下单桌台菜品UID
            /// </summary>
            public string DishUID { get; set; }
            /// <summary>
            /// 菜品名称
            /// </summary>
            public string DishName { get; set; }
            /// <summary>
            /// 点菜份数
            /// </summary>
            public decimal DishNum { get; set; }
            /// <summary>
            /// 做法
            /// </summary>
            public string ZuoFaNames { get; set; }
            /// <summary>
            /// 口味
            /// </summary>
            public string KouWeiNames { get; set; }
            /// <summary>
            /// 备注
            /// </summary>
            public string pl { get; set; }
            /// <summary>
            /// 是否套餐主项
            /// </summary>
            public bool IsPackage { get; set; }
            //前台未显示，微信接收
            /// <summary>
            /// 桌台号
            /// </summary>
            public string ZhuoTaiName { get; set; }
            /// <summary>
            /// 会员名称
            /// </summary>
            public string MemberName { get; set; }
            /// <summary>
            /// 是否已叫号
            /// </summary>
            public string IsCallNumner { get; set; }
        }


        /// <summary>
        /// One package sub-item row. OrderZhuoTaiDishID links it to the parent row's DishUID, and
        /// DishNum is the quantity per package. DishPackageTotalNum is that quantity times the
        /// parent's count, e.g. 2 fries per package with 3 packages gives 6.
        /// </summary>
        public class OrderDishDetailForCallNumber
        {
            /// <summary>
            /// 订单ID
            /// </summary>
            public string OrderID { get; set; }
            /// <summary>
            /// 下单桌台菜品UID
            /// </summary>
            public string DishUID { get; set; }
            /// <summary>
            /// 菜品名称
            /// </summary>
            public string DishName { get; set; }
            /// <summary>
            /// 点菜份数
            /// </summary>
            public decimal DishNum { get; set; }
            /// <summary>
            /// 做法
            /// </summary>
            public string ZuoFaNames { get; set; }
            /// <summary>
            /// 口味
            /// </summary>
            public string KouWeiNames { get; set; }
            /// <summary>
            /// 备注
            /// </summary>
            public string pl { get; set; }
            /// <summary>
            /// 是否已叫号
            /// </summary>
            public string IsCallNumner { get; set; }
            //前台未显示，微信接收
            /// <summary>
            /// 下单桌台菜品UID
            /// </summary>
            public string OrderZhuoTaiDishID { get; set; }
            /// <summary>
            /// 套餐数量
            /// </summary>
            public decimal DishPackageTotalNum { get; set; }
        }

        /// <summary>
        /// A dish as sent to the detail view; for a package, detail holds its sub-items, and for a
        /// plain dish it is an empty list.
        /// </summary>
        public class OrderDish
        {
            //前台未显示，微信接收
            /// <summary>
            /// 菜品名称
            /// </summary>
            public string DishName { get; set; }
            /// <summary>
            /// 点菜份数
            /// </summary>
            public decimal DishNum { get; set; }
            /// <summary>
            /// 做法
            /// </summary>
            public string ZuoFaNames { get; set; }
            /// <summary>
            /// 口味
            /// </summary>
            public string KouWeiNames { get; set; }
            /// <summary>
            /// 备注
            /// </summary>
            public string pl { get; set; }
            /// <summary>
            /// 是否套卡主项
            /// </summary>
            public bool IsPcakage { get; set; }
            /// <summary>
            /// 细项
            /// </summary>
            public List<OrderDishDetail> detail { get; set; }
        }

        /// <summary>
        /// A package sub-item with the same display fields as OrderDish but no further nesting.
        /// </summary>
        public class OrderDishDetail
        {
            //前台未显示，微信接收
            /// <summary>
            /// 菜品名称
            /// </summary>
            public string DishName { get; set; }
            /// <summary>
            /// 点菜份数
            /// </summary>
            public decimal DishNum { get; set; }
            /// <summary>
            /// 做法
            /// </summary>
            public string ZuoFaNames { get; set; }
            /// <summary>
            /// 口味
            /// </summary>
            public string KouWeiNames { get; set; }
            /// <summary>
            /// 备注
            /// </summary>
            public string pl { get; set; }
        }


        /// <summary>
        /// Result of GetOrderDetail: order header, member name and phone, the summed top-level dish
        /// count and the dish list. Phone is empty when the order is not a member order or the
        /// lookup fails.
        /// </summary>
        public class MobilePhoneDetailsDisplay
        {
            /// <summary>
            /// 订单ID
            /// </summary>
            public string OrderID { get; set; }
            /// <summary>
            /// 订单编号
            /// </summary>
            public string OrderCode { get; set; }
            /// <summary>
            /// 姓名
            /// </summary>
            public string Name { get; set; }
            /// <summary>
            /// 电话
            /// </summary>
            public string Phone { get; set; }
            /// <summary>
            /// 桌台名称
            /// </summary>
            public string ZhuoTaiName { get; set; }
            /// <summary>
            /// 菜品总数
            /// </summary>
            public decimal DishNum { get; set; }
            /// <summary>
            /// 菜品列表
            /// </summary>
            public List<OrderDish> dish { get; set; }
        }

        /// <summary>
        /// Payload returned on success; JiaoHaoAll sets Type to 1 and GuoHaoMethod sets it to 2.
        /// </summary>
        public class JiaoHaoOrGuoHaoInfo
        {
            public string OrderID { get; set; }
            public string ZhuoTaiName { get; set; }
            public int Type { get; set; }
        }


        #endregion
        #region 接口方法

        /// <summary>
        /// 叫号列表
        /// </summary>
        /// <returns></returns>
        public static string GetAllOrderInfo()
        {
            // Builds the summary list. One SQL query fetches every matching dish row, and the rows
            // are then grouped by OrderID in memory into one JSON object per order. Any exception
            // is logged and yields an empty string rather than an empty array, so callers must
            // handle both.
            try
            {
                //根据叫号规则 获取此刻时间属于那一天
                DateTime startTimeForCallNum = GetStartTimeForCallNum();
                // This pattern sorts lexically in time order, so it can serve as a text bound for
                // BETWEEN.
                string startTime = startTimeForCallNum.ToString("yyyy-MM-ddTHH:mm:ss");
                // The window is one day minus a second, inclusive at both ends: a start of
                // 05:00:00 gives an end of 04:59:59 the next day, so two adjacent windows never
                // share a second.
                DateTime endTime = startTimeForCallNum.AddDays(1);//加上时间间隔后的。
                endTime = endTime.AddSeconds(-1);//加上时间间隔后的。
                string curr = endTime.ToString("yyyy-MM-ddTHH:mm:ss");
                // Packages are left-joined to their detail rows, giving one row per sub-item with
                // count package times sub-item, both including gifted quantities. A package
                // ordered 2 times with 1 burger and 3 wings yields rows of 2 and 6. Plain dishes
                // have no detail row, so the null detail.ParentID test lets them through. Passed
                // orders in the window are excluded, and the appended fragment narrows dishes and
                // types.
                string sql = " select info.UID as OrderID,info.OrderCode,zt.ZhuoTaiName,info.JieSuanTime,dish.UID as DishUID,dish.DishID,dish.DishName,  case when dish.IsPackage=0 then (dish.DishNum+dish.DishZengSongNum) "
                          + " else  (dish.DishNum+dish.DishZengSongNum)* (detail.DishNum+detail.DishZengSongNum)  end as DishNum  "
                          + " from HisOrderInfo info  "
                          + " inner join HisOrderZhuoTai zt on info.UID = zt.OrderID  "
                          + " inner join HisOrderZhuoTaiDish dish on zt.UID = dish.OrderZhuoTaiID  "
                          + " left join HisOrderPackageDishDetail detail on dish.UID = detail.OrderZhuoTaiDishID  "
                          + " inner join BaseDish on BaseDish.UID=dish.DishID  "
                          + " inner join BaseDishType on BaseDishType.UID=BaseDish.TypeID "
                          + " where info.StoreID = " + Common.getStoreID() + " and info.UID NOT IN(SELECT OrderID FROM JiaoHaoRecord WHERE(IsCallNumber = 2 OR IsCallNumber = 3) "
                          + " and UpdateTime BETWEEN '" + startTime + "' and '" + curr + "') "
                          + " and info.JieSuanTime BETWEEN '" + startTime + "' and '" + curr + "' and (dish.ParentID ='' or dish.ParentID is null)  "
                          + GetDishTypeAndDishShowCondition() + " and BaseDish.IsEnable=1 "
                          + " and BaseDishType.IsEnable=1 and (dish.ParentID = '' or dish.ParentID is null) "
                          + " and(detail.ParentID = '' or detail.ParentID is null)  order by info.JieSuanTime asc ";
                // No parameters are passed; every value is already inlined into the SQL text.
                DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);
                List<OrderInfoForCallNumber> listAll = EntityUtil.ToList<OrderInfoForCallNumber>(dt);
                // Unique order IDs drive the grouping loop; each one is matched back against the
                // full row list.
                List<string> orderIdList = listAll.Select(p => p.OrderID).Distinct().ToList();
                JArray JA = new JArray();
                for (var i = 0; i < orderIdList.Count; i++)
                {
                    // Each order rescans every row, so the cost grows with orders times rows.
                    List<OrderInfoForCallNumber> list = listAll.Where(p => p.OrderID.Equals(orderIdList[i])).ToList();
                    if (list.Count > 0)
                    {
                        // Header fields come from the first row because they repeat on every row
                        // of the order.
                        JObject JO = new JObject();
                        JO.Add("OrderID", list[0].OrderID);
                        JO.Add("OrderCode", list[0].OrderCode);
                        JO.Add("ZhuoTaiName", list[0].ZhuoTaiName);
                        // Only hour and minute of the settlement time are sent.
                        JO.Add("JieSuanTime", list[0].JieSuanTime.ToString("HH:mm"));
                        // Sums every row of the order, e.g. 2 colas plus the package rows 2 and 6
                        // give 10.
                        JO.Add("DishNum", list.Sum(p => p.DishNum));
                        JA.Add(JO);
                    }
                }
                var result = JA.ToString();
                return result;
            }
            catch (Exception ex)
            {
                // On failure the caller gets an empty string, not "[]".
                Log.WriteLog("MobileCallNumberInterface GetAllOrderInfo 系统错误，错误原因:" + ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// 获取订单菜品详细数据
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        public static string GetOrderDetail(string orderId)
        {
            // Returns one order's dish breakdown. The first query reads its top-level dishes and
            // the second reads its package sub-items; the two are matched in memory by DishUID. An
            // order outside the window, already passed, or fully filtered out returns an empty
            // string.
            try
            {
                //根据叫号规则 获取此刻时间属于那一天
                DateTime startTimeForCallNum = GetStartTimeForCallNum();
                string startTime = startTimeForCallNum.ToString("yyyy-MM-ddTHH:mm:ss");
                DateTime endTime1 = startTimeForCallNum.AddDays(1);//加上时间间隔后的。
                endTime1 = endTime1.AddSeconds(-1);//加上时间间隔后的。
                string curr = endTime1.ToString("yyyy-MM-ddTHH:mm:ss");
                List<orderDishForCallNumber> listAll = new List<orderDishForCallNumber>();
                List<OrderDishDetailForCallNumber> listOrderDishDetail = new List<OrderDishDetailForCallNumber>();
                // Top-level dishes only, without ParentID, each counted with its gifted quantity.
                // A package appears once with its package count, and IsCallNumner is a constant
                // empty string. orderId is quote-escaped before being inlined.
                string sql = " select info.UID as OrderID,info.OrderCode,info.IsMember,info.BAK2 as MemberID,zt.ZhuoTaiName,  dish.UID as DishUID,dish.DishName,(dish.DishNum + dish.DishZengSongNum) as DishNum,dish.ZuoFaNames,dish.KouWeiNames,dish.Memo6 as pl,dish.IsPackage,info.MemberName,'' as IsCallNumner"
                  + "  from HisOrderInfo info  inner join HisOrderZhuoTai zt on info.UID=zt.OrderID  inner join HisOrderZhuoTaiDish dish on zt.UID = dish.OrderZhuoTaiID  "
                  + "  inner join BaseDish on BaseDish.UID = dish.DishID  inner join BaseDishType on BaseDishType.UID = BaseDish.TypeID  where BaseDish.IsEnable = 1 and BaseDishType.IsEnable = 1 "
                  + "  and info.StoreID = " + Common.getStoreID()
                  + "  and info.UID NOT IN(SELECT OrderID FROM JiaoHaoRecord WHERE(IsCallNumber = 2  OR IsCallNumber = 3)  and UpdateTime BETWEEN '" + startTime + "' and '" + curr + "')  and info.JieSuanTime BETWEEN '" + startTime + "' and '" + curr + "'"
                  + "  and(dish.ParentID = '' or dish.ParentID is null)" + GetDishTypeAndDishShowCondition()
                  + "  and info.UID='" + EscapeSql(orderId) + "'"
                  + "  order by dish.SongDanTime asc ";
                DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);
                listAll = (EntityUtil.ToList<orderDishForCallNumber>(dt));
                // Nothing matched, so the sub-item query and the member lookup are skipped.
                if (listAll.Count <= 0)
                {
                    return "";
                }
                // Package sub-items of the same order. This query joins dish on info.UID directly
                // rather than through HisOrderZhuoTai. The dish/type fragment applies to each
                // sub-item's own BaseDish row, so a sub-item can be filtered out while its package
                // stays.
                string sqlOderDetailString = " select info.UID as OrderID, detail.UID as DishUID,detail.DishName,(detail.DishNum + detail.DishZengSongNum) as DishNum,detail.ZuoFaNames,detail.KouWeiNames,detail.Memo6 as pl,detail.OrderZhuoTaiDishID,(detail.DishNum + detail.DishZengSongNum)*(dish.DishNum + dish.DishZengSongNum) as DishPackageTotalNum,'' as IsCallNumner "
                  + "  from HisOrderInfo info   inner join HisOrderZhuoTaiDish dish on info.UID = dish.OrderID   inner join HisOrderPackageDishDetail detail on dish.UID = detail.OrderZhuoTaiDishID  "
                  + "  inner join BaseDish on BaseDish.UID = detail.DishID  inner join BaseDishType on BaseDishType.UID = BaseDish.TypeID  where BaseDish.IsEnable = 1 and BaseDishType.IsEnable = 1 "
                  + "  and info.StoreID = " + Common.getStoreID()
                  + "  and info.UID NOT IN(SELECT OrderID FROM JiaoHaoRecord WHERE(IsCallNumber = 2 OR IsCallNumber = 3) and UpdateTime BETWEEN '" + startTime + "' and '" + curr + "')  "
                  + "  and info.JieSuanTime BETWEEN '" + startTime + "' and '" + curr + "'  and dish.IsPackage = 1  and(detail.ParentID = '' or detail.ParentID is null) " + GetDishTypeAndDishShowCondition()
                  + "  and info.UID='" + EscapeSql(orderId) + "'"
                  + "  order by detail.SongDanTime asc";
                DataTable dtOrderDishDetail = DataManager.Instance.executeQueryReturnTable(sqlOderDetailString, null);
                // Sub-items are loaded once for the whole order and matched per package in the
                // loop below.
                listOrderDishDetail = (EntityUtil.ToList<OrderDishDetailForCallNumber>(dtOrderDishDetail));
                string memberMobilePhone = string.Empty;
                // The phone needs an HTTP call, so it is made only for member orders; the flag and
                // ID come from the first row.
                if (listAll[0].IsMember)
                    memberMobilePhone = GetMemberPhone(listAll[0].MemberID, listAll[0].OrderCode);

                List<OrderDish> dishList = new List<OrderDish>();
                for (var i = 0; i < listAll.Count; i++)
                {
                    orderDishForCallNumber model = listAll[i];
                    List<OrderDishDetail> dishDetailList = new List<OrderDishDetail>();
                    // Only packages get sub-items, matched where OrderZhuoTaiDishID equals the
                    // package row's DishUID; plain dishes keep the empty list.
                    if (model.IsPackage)
                    {
                        dishDetailList = listOrderDishDetail.Where(detail => detail.OrderZhuoTaiDishID == model.DishUID).Select(detail => new OrderDishDetail
                        {
                            DishName = detail.DishName,
                            DishNum = detail.DishNum,
                            ZuoFaNames = detail.ZuoFaNames,
                            KouWeiNames = detail.KouWeiNames,
                            pl = detail.pl
                        }).ToList();
                    }
                    // Fields are copied one to one from the query row; IsPcakage mirrors
                    // IsPackage.
                    OrderDish od = new OrderDish();
                    od.DishName = model.DishName;
                    od.DishNum = model.DishNum;
                    od.ZuoFaNames = model.ZuoFaNames;
                    od.KouWeiNames = model.KouWeiNames;
                    od.pl = model.pl;
                    od.IsPcakage = model.IsPackage;
                    od.detail = dishDetailList;
                    dishList.Add(od);
                }
                MobilePhoneDetailsDisplay result = new MobilePhoneDetailsDisplay();
                result.OrderID = listAll[0].OrderID;
                result.OrderCode = listAll[0].OrderCode;
                result.Name = listAll[0].MemberName;
                result.ZhuoTaiName = listAll[0].ZhuoTaiName;
                result.Phone = memberMobilePhone;
                // Counts top-level rows only: a package ordered 2 times adds 2, not the total of
                // its sub-items. For example, 3 colas plus that package give 5.
                result.DishNum = listAll.Sum(p => p.DishNum);
                result.dish = dishList;

                return Common.ToJsonString(result);
            }
            catch (Exception ex)
            {
                // On failure the caller gets an empty string, the same as for an order with no
                // rows.
                Log.WriteLog("MobileCallNumberInterface GetOrderDetail 系统错误，错误原因:" + ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// 叫号
        /// </summary>
        /// <param name="OrderID"></param>
        /// <param name="ZhuoTaiName"></param>
        /// <returns></returns>
        public static string JiaoHaoAll(string OrderID, string ZhuoTaiName)
        {
            // Records a call for the whole order and signals pickup. A whole-order record has an
            // empty OrderZhuoTaiDishUID, and state 1 means called. Any error still ends in a
            // serialized HandleResult.
            HandleResult hr = new HandleResult();
            try
            {
                // A missing table name is looked up from the order's latest table row; it may
                // still end up empty.
                if (string.IsNullOrEmpty(ZhuoTaiName)) ZhuoTaiName = GetZhuoTaiNameByOrderID(OrderID);
                // Checks for state 2 or 3 records of this order with no date limit, unlike the
                // list queries.
                string sql = "  select * from JiaoHaoRecord where (IsCallNumber=3 or IsCallNumber=2) and OrderID='" + EscapeSql(OrderID) + "'";
                DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);
                if (dt.Rows.Count <= 0)
                {
                    // One timestamp fills both the add and update fields, and the list queries
                    // later test UpdateTime against their window.
                    string updateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                    string storeid = Common.getStoreID();
                    string userid = Common.getCurrentUserID();
                    string jiaohaoid = "";
                    // Looks for an existing whole-order record in state 1, so a repeat call reuses
                    // that row instead of inserting another.
                    string strsqlordermain = "  select * from JiaoHaoRecord where OrderID='" + EscapeSql(OrderID) + "' and OrderZhuoTaiDishUID='' and IsCallNumber=1 ";
                    DataTable dtordermain = DataManager.Instance.executeQueryReturnTable(strsqlordermain, null);
                    List<string> sql_list = new List<string>();

                    if (dtordermain.Rows.Count > 0)
                    {
                        jiaohaoid = dtordermain.Rows[0]["UID"].ToString();
                        // Repeat call: Count rises by one, e.g. from 1 to 2, which
                        // InformJiaoHaoForWeiXin later reads to skip a second message.
                        sql_list.Add(" Update JiaoHaoRecord set UpdateUser='" + userid + "',UpdateTime='" + updateTime + "',Count=Count+1 where UID='" + jiaohaoid + "'");
                    }
                    else
                    {
                        // First call: new 32-hex-digit UID without dashes, inserted with state 1
                        // and Count 1.
                        jiaohaoid = Guid.NewGuid().ToString("N");
                        var str = " INSERT INTO JiaoHaoRecord(UID,StoreID,OrderID,OrderZhuoTaiDishUID,ZTName,DishName,IsCallNumber,Count,Memo,AddUser,AddTime,UpdateUser,UpdateTime) "
                                  + " VALUES('" + jiaohaoid + "', " + storeid + ",'" + EscapeSql(OrderID) + "','','" + EscapeSql(ZhuoTaiName) + "','',"
                                  + " 1,1,'','" + userid + "' ,'" + updateTime + "','" + userid + "','" + updateTime + "')";
                        sql_list.Add(str);
                    }
                    // Removes MachineJiaoHaoRecord rows linked to any whole-order record of this
                    // order, including the one written above, in the same batch.
                    sql_list.Add("delete From MachineJiaoHaoRecord where JiaoHaoRecordUID in(select UID from JiaoHaoRecord where OrderID='" + EscapeSql(OrderID) + "' and (OrderZhuoTaiDishUID is null or OrderZhuoTaiDishUID=''))");
                    // Notifications run only after the batch reports success.
                    if (JavaScriptInterop.Instance.executeBatch(sql_list))
                    {
                        JiaoHaoOrGuoHaoInfo joInfo = new JiaoHaoOrGuoHaoInfo()
                        {
                            OrderID = OrderID,
                            ZhuoTaiName = ZhuoTaiName,
                            Type = 1
                        };
                        // ResultCode 0 with the order ID, table name and Type 1 as data.
                        hr = new HandleResult { ResultCode = 0, Message = "", Data = joInfo };

                        // Local setting CallNumMode, default "1", chooses between handing the
                        // record UID to sendJiaoHaoRecord and speaking a message with the table
                        // name.
                        if (JavaScriptInterop.Instance.getLocalSettings("CallNumMode", "1") == "1")
                            JavaScriptInterop.Instance.sendJiaoHaoRecord(jiaohaoid);
                        else
                        {
                            JavaScriptInterop.Instance.sound(ZhuoTaiName + "订单已准备好，请前来取餐！");
                        }
                        //检查是否开启叫号微信公众号
                        if (Common.getLocalParamsValue("IsEnableMobileCallNumber", "0") == "1")
                        {
                            // Runs on a thread-pool thread, so the HTTP call doesn't delay the
                            // response; any error there is only logged by InformJiaoHaoForWeiXin.
                            ThreadPool.QueueUserWorkItem(o => InformJiaoHaoForWeiXin(storeid, OrderID, ZhuoTaiName));
                        }

                        // When system config IsUploadCallNumInfo is "1", the refreshed list from
                        // GetCallNumForWeiXin is pushed in the background.
                        if (string.Equals(Common.getSystemConfig("IsUploadCallNumInfo", "0"), "1"))
                            ThreadPool.QueueUserWorkItem(o => InformMiniProgram());
                    }
                    else
                    {
                        hr = new HandleResult { ResultCode = 1, Message = "更新【订单号为:" + OrderID + "】的所有数据失败,请重新尝试!", Data = "" };
                    }
                }
                else
                {
                    // A state 2 or 3 record for this order, from any day, blocks a further call.
                    hr = new HandleResult { ResultCode = 1, Message = "该订单已过号，不能重复处理!", Data = "" };
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("MobileCallNumberInterface JiaoHaoAll 系统错误，错误原因:" + ex.ToString());
                hr = new HandleResult { ResultCode = 1, Message = "叫号失败!", Data = "" };
            }
            // Every path ends here with the serialized result.
            return Common.ToJsonString(hr);
        }


        /// <summary>
        /// 过号
        /// </summary>
        /// <param name="OrderID"></param>
        /// <param name="ZhuoTaiName"></param>
        /// <returns></returns>
        public static string GuoHaoMethod(string OrderID, string ZhuoTaiName)
        {
            // Marks the whole order as passed. The new state is 3 when a state 1 record shows it
            // was called, otherwise 2. Either state removes the order from the lists in
            // GetAllOrderInfo and GetOrderDetail and blocks JiaoHaoAll.
            HandleResult hr = new HandleResult();
            try
            {
                if (string.IsNullOrEmpty(ZhuoTaiName)) ZhuoTaiName = GetZhuoTaiNameByOrderID(OrderID);
                string jiaohaoid = string.Empty;
                string updateTime = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss");
                string storeid = Common.getStoreID();
                string userid = Common.getCurrentUserID();
                // Keeps only this order's records that are not yet in state 2 or 3; the second
                // test also keeps rows whose state is null or empty.
                string strsqlordermain = "  select * from JiaoHaoRecord where ((IsCallNumber !=2 and IsCallNumber !=3) or (IsCallNumber is NULL OR IsCallNumber='' )) and OrderID='" + EscapeSql(OrderID) + "'";//未叫号
                DataTable dtordermain = DataManager.Instance.executeQueryReturnTable(strsqlordermain, null);
                if (dtordermain.Rows.Count > 0)     //已存在叫号记录
                {
                    // DataTable.Select filters the loaded rows in memory. Records in states 1 and
                    // null give 3, while a lone null-state record gives 2.
                    DataRow[] drs = dtordermain.Select("IsCallNumber = 1");
                    var IsCallNumber = drs.Count() > 0 ? 3 : 2;
                    //整单取餐 OrderZhuoTaiDishUID
                    string strsqlordermainone = " select * from JiaoHaoRecord where OrderID='" + EscapeSql(OrderID) + "' and (OrderZhuoTaiDishUID is Null or OrderZhuoTaiDishUID='') ";//整单取消
                    // Finds the whole-order record, with a null or empty dish key, to carry the
                    // new state.
                    DataTable dtordermainone = DataManager.Instance.executeQueryReturnTable(strsqlordermainone, null);
                    List<string> sql_list = new List<string>();
                    // No whole-order record yet: one is inserted with the computed state, and the
                    // update below then also applies to it within the same batch.
                    if (dtordermainone.Rows.Count <= 0)  //整单取消不存在记录
                    {
                        jiaohaoid = Guid.NewGuid().ToString("N");
                        var str = " INSERT INTO JiaoHaoRecord(UID,StoreID,OrderID,OrderZhuoTaiDishUID,IsCallNumber,ZTName,DishName,Count,Memo,AddUser,AddTime,UpdateUser,UpdateTime) "
                           + " VALUES('" + jiaohaoid + "', " + storeid + ",'" + EscapeSql(OrderID) + "','',"+ IsCallNumber + ",'" + EscapeSql(ZhuoTaiName) + "','', "
                                   + " 1,'','" + userid + "' ,'" + updateTime + "','" + userid + "','" + updateTime + "')";
                        sql_list.Add(str);
                    }
                    else
                    {
                        // Reuses the existing whole-order record's UID for the update.
                        jiaohaoid = Convert.ToString(dtordermainone.Rows[0]["UID"]);
                    }
                    // Sets state, table name and update time and raises Count on the whole-order
                    // record. UpdateTime is the column that the list queries compare against the
                    // window.
                    sql_list.Add(" Update JiaoHaoRecord set Count=Count+1,IsCallNumber=" + IsCallNumber + ",ZTName='" + EscapeSql(ZhuoTaiName) + "',UpdateUser='" + Common.getCurrentUserID() + "',UpdateTime='" + updateTime + "' where UID ='" + jiaohaoid + "'");
                    // Insert and update run as one batch; notifications follow only if it
                    // succeeds.
                    if (JavaScriptInterop.Instance.executeBatch(sql_list))
                    {
                        JiaoHaoOrGuoHaoInfo joInfo = new JiaoHaoOrGuoHaoInfo()
                        {
                            OrderID = OrderID,
                            ZhuoTaiName = ZhuoTaiName,
                            Type = 2
                        };
                        hr = new HandleResult { ResultCode = 0, Message = "", Data = joInfo };

                        // Unlike JiaoHaoAll, no spoken message is used when CallNumMode is not
                        // "1".
                        if (JavaScriptInterop.Instance.getLocalSettings("CallNumMode", "1") == "1")
                            JavaScriptInterop.Instance.sendJiaoHaoRecord(jiaohaoid);

                        //检查是否开启叫号微信公众号
                        if (Common.getLocalParamsValue("IsEnableMobileCallNumber", "0") == "1")
                        {
                            // Background pickup-confirmation message; its outcome is only logged
                            // inside InformGuoHaoForWeiXin.
                            ThreadPool.QueueUserWorkItem(o => InformGuoHaoForWeiXin(storeid, OrderID, ZhuoTaiName));
                        }
                        if (string.Equals(Common.getSystemConfig("IsUploadCallNumInfo", "0"), "1"))
                            ThreadPool.QueueUserWorkItem(o => InformMiniProgram());
                    }
                    else
                    {
                        hr = new HandleResult { ResultCode = 1, Message = "过号出错!", Data = "" };
                    }
                }
                else
                {
                    // Reached when the order has no records, or all of them are already in state 2
                    // or 3. A whole-order record is then inserted directly in state 2 with Count
                    // 1.
                    jiaohaoid = Guid.NewGuid().ToString("N");
                    var str1 = " INSERT INTO JiaoHaoRecord(UID, StoreID,OrderID,OrderZhuoTaiDishUID,Count,IsCallNumber,ZTName,DishName,Memo,AddUser,AddTime,UpdateUser,UpdateTime) "
                              + " VALUES('" + jiaohaoid + "'," + storeid + ",'" + EscapeSql(OrderID) + "','',"
                              + " 1,2,'" + EscapeSql(ZhuoTaiName) + "','','','" + userid + "' ,'" + updateTime + "','" + userid + "','" + updateTime + "')";
                    // A single statement, so execute is used instead of executeBatch.
                    if (JavaScriptInterop.Instance.execute(str1))
                    {
                        JiaoHaoOrGuoHaoInfo joInfo = new JiaoHaoOrGuoHaoInfo()
                        {
                            OrderID = OrderID,
                            ZhuoTaiName = ZhuoTaiName,
                            Type = 2
                        };
                        hr = new HandleResult { ResultCode = 0, Message = "", Data = joInfo };
                        if (JavaScriptInterop.Instance.getLocalSettings("CallNumMode", "1") == "1")
                            JavaScriptInterop.Instance.sendJiaoHaoRecord(jiaohaoid);

                        //检查是否开启叫号微信公众号
                        if (Common.getLocalParamsValue("IsEnableMobileCallNumber", "0") == "1")
                        {
                            ThreadPool.QueueUserWorkItem(o => InformGuoHaoForWeiXin(storeid, OrderID, ZhuoTaiName));
                        }
                        if (string.Equals(Common.getSystemConfig("IsUploadCallNumInfo", "0"), "1"))
                            ThreadPool.QueueUserWorkItem(o => InformMiniProgram());
                    }
                    else
                    {
                        hr = new HandleResult { ResultCode = 1, Message = "过号出错!", Data = "" };
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("MobileCallNumberInterface GuoHaoMethod 系统错误，错误原因:" + ex.ToString());
                // Exceptions become ResultCode 1 with a generic message; the detail goes to the
                // log.
                hr = new HandleResult { ResultCode = 1, Message = "过号失败!", Data = "" };
            }
            return Common.ToJsonString(hr);
        }
        #endregion
        #region 私有方法

        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSql(string value)
        {
            // Doubles single quotes so a value stays inside one quoted SQL literal, e.g. A'B
            // becomes A''B. Null is returned as null, and string concatenation then renders it as
            // nothing.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// 通知微信叫号
        /// </summary>
        /// <param name="storeId"></param>
        /// <param name="OrderID"></param>
        /// <param name="ZhuoTaiName"></param>
        private static void InformJiaoHaoForWeiXin(string storeId, string OrderID, string ZhuoTaiName)
        {
            //添加微微信推送通知
            try
            {
                // Sums Count over every JiaoHaoRecord of the order, whole-order and per-dish
                // alike. Null counts are treated as 0, and no rows gives 0.
                string strSql = "select IFNULL(SUM(IFNULL(Count,0)),0) as Count from JiaoHaoRecord where OrderID='" + EscapeSql(OrderID) + "'";
                DataTable dt = DataManager.Instance.executeQueryReturnTable(strSql, null);
                // Sends only while the sum is below 2. The first call writes Count 1 and is sent;
                // a repeat call raises it to 2 and is not. The batch has already committed when
                // this runs.
                if (dt.Rows.Count > 0 && Convert.ToInt32(dt.Rows[0]["Count"].ToString()) < 2)//叫号未超过两次，才叫号
                {
                    JObject jsonObj = new JObject();
                    jsonObj.Add("OrderID", OrderID);
                    // The encrypted form from encryptStr is sent alongside the plain ID.
                    jsonObj.Add("OrderIDEnc", JavaScriptInterop.Instance.encryptStr(OrderID));
                    jsonObj.Add("StoreID", storeId);
                    jsonObj.Add("Title", "取餐通知");
                    // The C# text holds a backslash followed by n, not a newline, so the receiver
                    // gets those two characters.
                    jsonObj.Add("Keyword1", "您的订单已准备好，请至取餐台取餐!\\n取餐号:" + ZhuoTaiName);
                    jsonObj.Add("Remark", "");
                    string json = jsonObj.ToString();
                    string url = JavaScriptInterop.Instance.getWeiXinUrl() + "/AjaxHandler.ashx?methodName=SendForZiTi";
                    // The HTTP result is not checked here; only exceptions reach the log.
                    Common.PostHttp(url, json);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("MobileCallNumberInterface InformJiaoHaoForWeiXin 系统错误，错误原因:" + ex.ToString());
            }
        }

        /// <summary>
        /// 通知微信过号
        /// </summary>
        /// <param name="storeId"></param>
        /// <param name="OrderID"></param>
        /// <param name="ZhuoTaiName"></param>
        private static void InformGuoHaoForWeiXin(string storeId, string OrderID, string ZhuoTaiName)
        {
            try
            {
                //向微信服务发送已取取餐
                string reponseUrl = JavaScriptInterop.Instance.getWeiXinUrl() + "/AjaxHandler.ashx?methodName=AfterNumber&StoreID=" + storeId + "&GroupID=" + Common.getGroupID() + "&OrderID=" + OrderID;
                // First GETs AfterNumber with store, group and order IDs. The pickup message is
                // posted only when that reply parses into a HandleResult with ResultCode 0.
                ResponsedResult responsedResult = Common.GetHttp(reponseUrl);
                if (responsedResult.result)
                {
                    // value holds the raw reply body; an unparsable body throws and is logged by
                    // the catch below.
                    HandleResult handleResult = JsonConvert.DeserializeObject<HandleResult>(responsedResult.value.ToString());
                    if (handleResult.ResultCode == 0)
                    {
                        JObject jsonObj = new JObject();
                        jsonObj.Add("OrderID", OrderID);
                        jsonObj.Add("OrderIDEnc", JavaScriptInterop.Instance.encryptStr(OrderID));
                        jsonObj.Add("StoreID", storeId);
                        jsonObj.Add("Title", "取餐成功");
                        jsonObj.Add("Keyword1", "您的订单" + ZhuoTaiName + "已取走，祝您用餐愉快！");
                        jsonObj.Add("Remark", "");

                        string json = jsonObj.ToString();
                        string url = JavaScriptInterop.Instance.getWeiXinUrl() + "/AjaxHandler.ashx?methodName=SendForZiTi";
                        ResponsedResult responsedResultSend = Common.PostHttp(url, json);
                        // A failed post is logged with the order ID; nothing is retried.
                        if (!responsedResultSend.result)
                        {
                            Log.WriteLog("MobileCallNumberInterface InformGuoHaoForWeiXin AfterNumber responsedResult【OrderID=" + OrderID + "】,错误原因:" + responsedResultSend.errorInfo);
                        }
                    }
                    else
                    {
                        Log.WriteLog("MobileCallNumberInterface InformGuoHaoForWeiXin AfterNumber 解析错误，错误原因:" + handleResult.Message);
                    }
                }
                else
                {
                    Log.WriteLog("MobileCallNumberInterface InformGuoHaoForWeiXin AfterNumber 请求错误，错误原因:" + responsedResult.errorInfo);
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("MobileCallNumberInterface InformGuoHaoForWeiXin 系统错误，错误原因:" + ex.ToString());
            }
        }

        /// <summary>
        /// 通知微小程序
        /// </summary>
        public static void InformMiniProgram()
        {
            try
            {
                // Posts the whole current list from GetCallNumForWeiXin as an application/json
                // body. That method returns an empty string when no orders remain, and the empty
                // string is posted as is.
                string reponseUrl = JavaScriptInterop.Instance.getWeiXinUrl() + "/AjaxHandler.ashx?methodName=UpdateHuaDan&StoreID=" + Common.getStoreID() + "&GroupID=" + Common.getGroupID();
                ResponsedResult responsedResult = Common.PostHttp(reponseUrl, GetCallNumForWeiXin(), false, "", "application/json");
                if (!responsedResult.result)
                {
                    Log.WriteLog("MobileCallNumberInterface InformMiniProgram AfterNumber responsedResult ,错误原因:" + responsedResult.errorInfo);
                }
                else
                {
                    Log.WriteLog("MobileCallNumberInterface InformMiniProgram 请求错误，错误原因:" + responsedResult.errorInfo);
                }
            }
            catch (Exception ex)
            {
                // Errors, including ones raised while building the list, are only logged.
                Log.WriteLog("MobileCallNumberInterface InformMiniProgram 系统错误，错误原因:" + ex.ToString());
            }
        }

        /// <summary>
        /// 根据会员ID获取会员电话
        /// </summary>
        /// <param name="memberId"></param>
        /// <param name="orderCode"></param>
        /// <returns></returns>
        private static string GetMemberPhone(string memberId, string orderCode)
        {
            // Stays empty unless every step succeeds: non-empty member ID, successful GET,
            // ResultCode 0, and a non-empty JSON array in Data.
            string memberPhone = string.Empty;
            try
            {
                if (!string.IsNullOrEmpty(memberId))
                {
                    // The member ID goes into the query string as given.
                    string url = JavaScriptInterop.Instance.getMemberUrl() + "/AjaxHandler.ashx?methodName=GetMemberByMemberUID&GroupID=" + Common.getGroupID() + "&UID=" + memberId;
                    ResponsedResult responsedResult = Common.GetHttp(url);
                    if (responsedResult.result)
                    {
                        HandleResult handleResult = JsonConvert.DeserializeObject<HandleResult>(responsedResult.value.ToString());
                        if (handleResult.ResultCode == 0)
                        {
                            if (handleResult.Data != null && !string.IsNullOrEmpty(handleResult.Data.ToString()))
                            {
                                JArray JA = JArray.Parse(handleResult.Data.ToString());
                                // Only the first element's MobilePhone is used; if that property
                                // is missing, ToString throws and the catch logs it.
                                if (JA.Count > 0) memberPhone = JA[0]["MobilePhone"].ToString();
                            }
                        }
                        else
                        {
                            // The log line names GetOrderDetail, its only caller, together with
                            // the order code and member ID.
                            Log.WriteLog("MobileCallNumberInterface GetOrderDetail 返回值出错, OrderCode=" + orderCode + ",memberId=" + memberId + " | " + handleResult.Message);
                        }
                    }
                    else
                    {
                        Log.WriteLog("MobileCallNumberInterface GetOrderDetail 请求出错,OrderCode=" + orderCode + ",memberId=" + memberId + " | " + responsedResult.errorInfo);
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("MobileCallNumberInterface GetMemberPhone 系统错误,OrderCode=" + orderCode + ",MemberId =" + memberId + ",错误原因:" + ex.ToString());
            }
            // Callers always get a string, empty when any step fails.
            return memberPhone;
        }

        /// <summary>
        /// Builds an extra WHERE fragment that limits BaseDish and BaseDishType to the selection in
        /// two LocalParams rows: CallNumberDishType holds comma-separated type UIDs and
        /// CallNumberDish holds dish UIDs. An empty return means no restriction, and errors also
        /// return empty.
        /// </summary>
        private static string GetDishTypeAndDishShowCondition()
        {
            try
            {
                List<string> TypeIDList = new List<string>();
                List<string> DishIDList = new List<string>();

                var strSql = "select UID,IFNULL(value,'') as value from LocalParams where Name='CallNumberDishType'";
                DataTable table = DataManager.Instance.executeQueryReturnTable(strSql, null);
                if (table.Rows.Count > 0)
                {
                    // Only the first matching row is read. An empty value splits into one empty
                    // entry, so the list is not empty afterwards.
                    TypeIDList = table.Rows[0]["value"].ToString().Split(',').ToList();
                }
                var strSql1 = "select UID,IFNULL(value,'') as value from LocalParams where Name='CallNumberDish'";
                DataTable table1 = DataManager.Instance.executeQueryReturnTable(strSql1, null);
                if (table1.Rows.Count > 0)
                {
                    DishIDList = table1.Rows[0]["value"].ToString().Split(',').ToList();
                }
                // The filter is skipped only when neither LocalParams row exists; a row with an
                // empty value still continues.
                if (TypeIDList.Count <= 0 && DishIDList.Count <= 0) return "";
                // Reads every enabled dish of an enabled type, skipping those flagged IsSelfHelp,
                // to turn the settings into concrete dish and type UIDs.
                string strSql2 = " select dish.UID,dish.TypeID,dish.DishName  from BaseDish dish inner join BaseDishType dtype on dtype.UID=dish.TypeID  where (dtype.IsSelfHelp is null or dtype.IsSelfHelp=0) and dtype.IsEnable=1 "
                                 + " and (dish.IsSelfHelp is null or dish.IsSelfHelp=0) and dish.IsEnable=1 "
                                 + "  order by dtype.PrintOrder,dish.DisplayOrder ";
                var dt = DataManager.Instance.executeQueryReturnTable(strSql2, null);
                List<string> TypeIDList_a = new List<string>();
                List<string> DishIDList_a = new List<string>();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    // A DataRow indexer returns DBNull rather than null, and DBNull.ToString() is
                    // empty, so a null column becomes an empty string either way.
                    var TypeID = dt.Rows[i]["TypeID"] == null ? "" : dt.Rows[i]["TypeID"].ToString();
                    var DishID = dt.Rows[i]["UID"] == null ? "" : dt.Rows[i]["UID"].ToString();
                    // A dish whose type is selected records that type once.
                    if (TypeIDList.IndexOf(TypeID) >= 0)
                    {
                        if (TypeIDList_a.IndexOf(TypeID) < 0) TypeIDList_a.Add(TypeID);
                        if (DishIDList.IndexOf(DishID) < 0) DishIDList_a.Add(DishID);
                    }
                    else
                    {
                        //判断菜品是否是指定的菜品
                        if (DishIDList.IndexOf(DishID) >= 0)
                        {
                            // A dish selected on its own, whose type is not selected, adds both
                            // its type and itself, so the type clause keeps it.
                            if (TypeIDList_a.IndexOf(TypeID) < 0) TypeIDList_a.Add(TypeID);
                            if (DishIDList.IndexOf(DishID) >= 0) DishIDList_a.Add(DishID);
                        }
                    }
                }
                // Each list becomes an IN clause joined by "', '", e.g. dishes A and B give ('A',
                // 'B'); an empty list gives ('').
                var strwhere = " and BaseDish.UID in ('" + string.Join("', '", DishIDList_a) + "') ";
                // The fragment starts with "and" and names BaseDish and BaseDishType, so the host
                // query must join those tables under those names.
                strwhere = strwhere + " and BaseDishType.UID in ('" + string.Join("', '", TypeIDList_a) + "') ";
                return strwhere;
            }
            catch (Exception ex)
            {
                Log.WriteLog("MobileCallNumberInterface GetDishTypeAndDishShowCondition 系统错误，错误原因:" + ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// 获取叫号数据
        /// </summary>
        /// <returns></returns>
        public static string GetCallNumForWeiXin()
        {
            // Builds the summary pushed to the mini program. For each order it gives a serial
            // number, the total dish count and the count of dishes with a per-dish call record,
            // plus store-wide totals. Unlike GetAllOrderInfo, it also drops orders that have any
            // whole-order record in the window, including ones only called.
            try
            {
                //根据叫号规则 获取此刻时间属于那一天
                DateTime startTimeForCallNum = GetStartTimeForCallNum();
                string startTime = startTimeForCallNum.ToString("yyyy-MM-ddTHH:mm:ss");
                DateTime endTime1 = startTimeForCallNum.AddDays(1);//加上时间间隔后的。
                endTime1 = endTime1.AddSeconds(-1);//加上时间间隔后的。
                string curr = endTime1.ToString("yyyy-MM-ddTHH:mm:ss");
                List<orderDishForCallNumber> listAll = new List<orderDishForCallNumber>();
                List<OrderDishDetailForCallNumber> listOrderDishDetail = new List<OrderDishDetailForCallNumber>();
                // Each top-level dish is left-joined to the JiaoHaoRecord keyed by its own UID.
                // IsCallNumner carries that key, or '' when there is none, so a non-empty value
                // marks a dish with its own call record. Rows are ordered by the order's AddTime.
                string sql = " select info.UID as OrderID,info.OrderCode,info.IsMember,info.BAK2 as MemberID,zt.ZhuoTaiName,  dish.UID as DishUID,dish.DishName,(dish.DishNum + dish.DishZengSongNum) as DishNum,dish.ZuoFaNames,dish.KouWeiNames,dish.Memo6 as pl,dish.IsPackage,info.MemberName,IFNULL(jh.OrderZhuoTaiDishUID,'') as IsCallNumner"
                          + "  from HisOrderInfo info  inner join HisOrderZhuoTai zt on info.UID=zt.OrderID  inner join HisOrderZhuoTaiDish dish on zt.UID = dish.OrderZhuoTaiID  "
                          + "  inner join BaseDish on BaseDish.UID = dish.DishID  inner join BaseDishType on BaseDishType.UID = BaseDish.TypeID "
                          + "  left join JiaoHaoRecord jh on jh.OrderZhuoTaiDishUID=dish.UID "
                          + "  where BaseDish.IsEnable = 1 and BaseDishType.IsEnable = 1 "
                          + "  and info.StoreID = " + Common.getStoreID()
                          + "  and info.UID NOT IN(SELECT OrderID FROM JiaoHaoRecord WHERE (IsCallNumber = 2 OR IsCallNumber = 3 OR OrderZhuoTaiDishUID='') and UpdateTime BETWEEN '" + startTime + "' and '" + curr + "')  and info.JieSuanTime BETWEEN '" + startTime + "' and '" + curr + "'"
                          + "  and(dish.ParentID = '' or dish.ParentID is null) " + GetDishTypeAndDishShowCondition()
                          + "  order by info.AddTime asc ";
                DataTable dt = DataManager.Instance.executeQueryReturnTable(sql, null);
                listAll = (EntityUtil.ToList<orderDishForCallNumber>(dt));
                // No rows gives an empty string, not an object with zero totals.
                if (listAll.Count <= 0)
                {
                    return "";
                }
                // Sub-items join jh on the parent package's UID, so all sub-items of a package
                // share that package's call flag. DishPackageTotalNum is the sub-item count times
                // the package count.
                string sqlOderDetailString = " select info.UID as OrderID, detail.UID as DishUID,detail.DishName,(detail.DishNum + detail.DishZengSongNum) as DishNum,detail.ZuoFaNames,detail.KouWeiNames,detail.Memo6 as pl,detail.OrderZhuoTaiDishID,(detail.DishNum + detail.DishZengSongNum)*(dish.DishNum + dish.DishZengSongNum) as DishPackageTotalNum,IFNULL(jh.OrderZhuoTaiDishUID,'') as IsCallNumner "
                                           + "  from HisOrderInfo info   inner join HisOrderZhuoTaiDish dish on info.UID = dish.OrderID   inner join HisOrderPackageDishDetail detail on dish.UID = detail.OrderZhuoTaiDishID  "
                                           + "  inner join BaseDish on BaseDish.UID = detail.DishID  inner join BaseDishType on BaseDishType.UID = BaseDish.TypeID "
                                           + "  left join JiaoHaoRecord jh on jh.OrderZhuoTaiDishUID=dish.UID "
                                           + "  where BaseDish.IsEnable = 1 and BaseDishType.IsEnable = 1 "
                                           + "  and info.StoreID = " + Common.getStoreID() + " "
                                           + "  and info.UID NOT IN(SELECT OrderID FROM JiaoHaoRecord WHERE(IsCallNumber = 2 OR IsCallNumber = 3 OR OrderZhuoTaiDishUID='') and UpdateTime BETWEEN '" + startTime + "' and '" + curr + "')"
                                           + "  and info.JieSuanTime BETWEEN '" + startTime + "' and '" + curr + "'  and dish.IsPackage = 1  and(detail.ParentID = '' or detail.ParentID is null) " + GetDishTypeAndDishShowCondition()
                                           + "  order by info.AddTime asc";
                DataTable dtOrderDishDetail = DataManager.Instance.executeQueryReturnTable(sqlOderDetailString, null);
                listOrderDishDetail = (EntityUtil.ToList<OrderDishDetailForCallNumber>(dtOrderDishDetail));
                // SerialNumber follows this list's position, starting at 1.
                List<string> orderIdList = listAll.Select(p => p.OrderID).Distinct().ToList();
                JArray JA = new JArray();
                for (var i = 0; i < orderIdList.Count; i++)
                {
                    string orderId = orderIdList[i];
                    List<orderDishForCallNumber> dishList = listAll.Where(p => p.OrderID == orderId).ToList();
                    List<OrderDishDetailForCallNumber> dishDetailList = listOrderDishDetail.Where(p => p.OrderID == orderId).ToList();
                    JObject JO = new JObject();
                    JO.Add("SerialNumber", i + 1);
                    JO.Add("OrderID", orderId);
                    // Packages count through their sub-items, not their own row. 2 colas plus a
                    // package ordered 2 times with 1 burger and 1 fries give 2 + 2 + 2 = 6.
                    JO.Add("DishNum", dishList.Where(p => p.IsPackage == false && p.OrderID == orderId).Sum(p => p.DishNum) + dishDetailList.Where(p => p.OrderID == orderId).Sum(p => p.DishPackageTotalNum));
                    // Same sum limited to rows with non-empty IsCallNumner; if only the colas were
                    // flagged, this would be 2 of the 6.
                    JO.Add("DishNumCall", dishList.Where(p => p.IsPackage == false && p.OrderID == orderId && p.IsCallNumner != "").Sum(p => p.DishNum) + dishDetailList.Where(p => p.OrderID == orderId && p.IsCallNumner != "").Sum(p => p.DishPackageTotalNum));
                    JA.Add(JO);
                }
                JObject HJO = new JObject();
                HJO.Add("TotalOrderNum", orderIdList.Count());
                // Store-wide totals apply the per-order sums to all rows at once, so TotalDishNum
                // equals the sum of every order's DishNum.
                HJO.Add("TotalDishNum", listAll.Where(p => p.IsPackage == false).Sum(p => p.DishNum) + listOrderDishDetail.Sum(p => p.DishPackageTotalNum));
                HJO.Add("TotalDishNumCall", listAll.Where(p => p.IsPackage == false && p.IsCallNumner != "").Sum(p => p.DishNum) + listOrderDishDetail.Where(p => p.IsCallNumner != "").Sum(p => p.DishPackageTotalNum));
                HJO.Add("OrderDetail", JA);
                // Serialized as an indented JSON object, the body that InformMiniProgram posts.
                var result = HJO.ToString();
                return result;
            }
            catch (Exception ex)
            {
                Log.WriteLog("MobileCallNumberInterface GetCallNumForWeiXin 系统错误,错误原因:" + ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// 根据订单号获取桌台名字
        /// </summary>
        /// <param name="orderId"></param>
        /// <returns></returns>
        private static string GetZhuoTaiNameByOrderID(string orderId)
        {
            string zhuoTaiName = string.Empty;
            try
            {
                // Newest table row first by addtime, so the most recently added table name wins.
                string strSql = "select UID,OrderID,ZhuoTaiName from HisOrderZhuoTai where OrderID='" + EscapeSql(orderId) + "' order by addtime desc";
                DataTable dt = DataManager.Instance.executeQueryReturnTable(strSql, null);
                if (dt.Rows.Count > 0)
                {
                    zhuoTaiName = dt.Rows[0]["ZhuoTaiName"].ToString();
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("MobileCallNumberInterface GetZhuoTaiNameByOrderID 系统错误,【orderId=" + orderId + "】错误原因：" + ex.ToString());
                // Any error gives an empty name, the same as an order with no table rows.
                zhuoTaiName = "";
            }
            return zhuoTaiName;
        }

        /// <summary>
        /// 删除三天前叫号数据
        /// </summary>
        public static void DeleteCallNumberData()
        {
            try
            {
                // The cutoff is the window start plus one day, minus one second, minus two days,
                // i.e. one day and one second before the start. A start of 05:00 today gives
                // 04:59:59 yesterday.
                DateTime _startTimeForCallNum = GetStartTimeForCallNum();

                DateTime _endTime1 = _startTimeForCallNum.AddDays(1);//加上时间间隔后的。
                _endTime1 = _endTime1.AddSeconds(-1);//加上时间间隔后的。
                _endTime1 = _endTime1.AddDays(-2);
                string _curr = _endTime1.ToString("yyyy-MM-ddTHH:mm:ss");
                List<string> sql_list = new List<string>();
                // Both tables are cleared by UpdateTime in one batch; a row stamped exactly at the
                // cutoff is kept, since the test is strictly less than.
                sql_list.Add("DELETE FROM JiaoHaoRecord WHERE UpdateTime<'" + _curr + "'");
                sql_list.Add("DELETE FROM MachineJiaoHaoRecord WHERE UpdateTime<'" + _curr + "'");
                bool isSucceed = JavaScriptInterop.Instance.executeBatch(sql_list);
                // Failure is logged with the statements; nothing is retried.
                if (!isSucceed)
                {
                    Log.WriteLog("MobileCallNumberInterface DeleteCallNumberData 失败!sqlList=" + string.Join(",", sql_list));
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("MobileCallNumberInterface DeleteCallNumberData 系统错误,错误原因:" + ex.ToString());
            }
        }

        /// <summary>
        /// 叫号时间
        /// </summary>
        /// <returns></returns>
        private static DateTime GetStartTimeForCallNum()
        {
            // Only the start of the interval from QianTai.getDayIntervalBaseCanBie is used;
            // callers add one day minus one second themselves to get the end.
            DateTime _startTimeForCallNum, _endTimeForCallNum;
            QianTai.getDayIntervalBaseCanBie(out _startTimeForCallNum, out _endTimeForCallNum);
            return _startTimeForCallNum;
        }
        #endregion

    }
}

/*
 * After checkout, gives a member coupons from active spend-threshold and purchase-quantity coupon
 * activities by inserting pending rows into ActivityQuanList. Activities and their details are
 * read from the in-memory Cache, so ClearCacheData must run after they change.
 * ApplyZengQuanActivity walks each qualifying activity, then each of its detail rows, and writes
 * one coupon row for every detail that passes. DishNum supplies the dish quantity for
 * purchase-based checks.
 */
using System;
using System.Data;
using Com.Dalvedex.Data;

namespace AlsaTec
{
    /// <summary>
    /// 营销活动: 结账后按赠券活动给会员登记优惠券(ActivityQuanList, Status 0), 由 AsynchronousOP 定时上传.
    /// 满额赠券: 实收金额达到 BaseActivity.ActivityPrice; 购品赠券: 单中 ActivityDishID1 的数量达到 ActivityNum1.
    /// 每条活动明细赠 ActivityNum2 张 ActivityDishID2 券; TimeType 1 时有效期为结账后第 EffectDay 天起 LaterDay 天,
    /// 否则为明细的 StartTime~EndTime.
    /// </summary>
    public class Activity
    {
        public static Activity Instance = new Activity();

        /// <summary>
        /// Drops both cached tables so the next activity lookup reads them from the database again.
        /// </summary>
        public void ClearCacheData()
        {
            Cache.Instance.Clear("BaseActivity");
            Cache.Instance.Clear("BaseActivityDetail");
        }

        public void ApplyZengQuanActivity(HisOrderInfo order)
        {
            try
            {
                // Orders without a member get no coupons.
                if (string.IsNullOrEmpty(order.MemberID)) return;
                DateTime now = DateTime.Now;
                string filter = "IsEnable = 1 AND ActivityType IN (" + (int)E_ACTIVITY_TYPE.满额赠券 + "," + (int)E_ACTIVITY_TYPE.购品赠券 + ")";
                foreach (DataRow activity in Cache.Instance.GetBaseDataRows("BaseActivity", filter, ""))
                {
                    // Long-term activities skip the date window; the others apply only while now
                    // lies between StartTime and EndTime inclusive.
                    if (!Common.convertToBool(activity["IsLongTerm"]) && (now < Convert.ToDateTime(activity["StartTime"]) || now > Convert.ToDateTime(activity["EndTime"])))
                        continue;
                    bool byAmount = Convert.ToInt32(activity["ActivityType"]) == (int)E_ACTIVITY_TYPE.满额赠券;
                    // A null ActivityPrice counts as 0, so such a spend activity matches every
                    // member order.
                    if (byAmount && order.OrderShiJiMoney < Convert.ToDecimal(activity["ActivityPrice"] == DBNull.Value ? 0 : activity["ActivityPrice"]))
                        continue;
                    // Single quotes are doubled because the ID is embedded in a DataTable filter
                    // string.
                    foreach (DataRow detail in Cache.Instance.GetBaseDataRows("BaseActivityDetail", "ActivityID = '" + activity["UID"].ToString().Replace("'", "''") + "'", ""))
                    {
                        // For purchase activities each detail is tested on its own, so one
                        // activity can yield several coupon rows.
                        if (!byAmount && DishNum(order.UID, detail["ActivityDishID1"].ToString()) < Convert.ToDecimal(detail["ActivityNum1"]))
                            continue;
                        bool relative = detail["TimeType"] != DBNull.Value && Convert.ToInt32(detail["TimeType"]) == 1;
                        // Relative example: EffectDay 1 and LaterDay 7 at checkout on day D give a
                        // start of D+1 00:00:00 and an end of D+8 minus one second, which is D+7
                        // 23:59:59.
                        DateTime start = relative ? now.Date.AddDays(Convert.ToInt32(detail["EffectDay"])) : Convert.ToDateTime(detail["StartTime"]);
                        DateTime end = relative ? start.AddDays(Convert.ToInt32(detail["LaterDay"])).AddSeconds(-1) : Convert.ToDateTime(detail["EndTime"]);
                        string time = now.ToString("yyyy-MM-ddTHH:mm:ss");
                        DataManager.Instance.ExecuteNonQuery("INSERT INTO ActivityQuanList(UID, GroupID, StoreID, OrderID, ActivityID, ActivityName, MemberID, QuanID, Num, Status, StartTime, EndTime, AddTime, AddUser, UpdateTime, UpdateUser) VALUES(?,?,?,?,?,?,?,?,?,0,?,?,?,?,?,?)",
                            new object[] { Guid.NewGuid().ToString("N"), Common.getGroupID(), Common.getStoreID(), order.UID, activity["UID"], activity["ActivityName"], order.MemberID, detail["ActivityDishID2"], detail["ActivityNum2"],
                                start.ToString("yyyy-MM-ddTHH:mm:ss"), end.ToString("yyyy-MM-ddTHH:mm:ss"), time, Common.getCurrentUserID(), time, Common.getCurrentUserID() });
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown; rows inserted before the failure stay in the
                // table.
                Log.WriteLog("Activity ApplyZengQuanActivity():" + order.UID + "\r\n" + ex.ToString());
            }
        }

        private static decimal DishNum(string orderID, string dishID)
        {
            DataTable dt = DataManager.Instance.executeQueryReturnTable("SELECT SUM(DishNum - DishTuiCaiNum) n FROM HisOrderZhuoTaiDish WHERE OrderID = ? AND DishID = ?", new object[] { orderID, dishID });
            // SUM over no matching rows returns NULL, which is read as 0; an order without the
            // dish then qualifies only when ActivityNum1 is 0 or less.
            return dt == null || dt.Rows.Count == 0 || dt.Rows[0][0] == DBNull.Value ? 0 : Convert.ToDecimal(dt.Rows[0][0]);
        }
    }
}

/*
 * Small shared types and helpers for the sync code: two classes with no members, generic holders
 * for member points upload data, record status and source enums, and thin extension methods. The
 * generic holders fix no types, so each caller chooses the value types they carry.
 * JsonData.ToArray and WindowsVersionDetector hold the only branching logic here.
 */
using System.Collections.Generic;

namespace AlsaTec
{
    /// <summary>
    /// 口碑订单的优惠信息
    /// </summary>
    public class DiscountInfos
    {
    }

    /// <summary>
    /// 积分上传的订单明细：结算记录与菜品
    /// </summary>
    public class JiFenOrderDetail<TJieSuan, TDishes>
    {
        public TJieSuan jieSuan { get; set; }
        public TDishes dishes { get; set; }

        public JiFenOrderDetail(TJieSuan jieSuan, TDishes dishes)
        {
            this.jieSuan = jieSuan;
            this.dishes = dishes;
        }
    }

    /// <summary>
    /// 会员积分上传参数（CardPayJiFen）
    /// </summary>
    public class JiFenPostParam<TMemberID, TSumPrice, TOrderID, TOrderDetail, TUserID, TFaPiaoMoney, TFaPiaoDesc, TAvoideRepeatNum>
    {
        public TMemberID memberID { get; set; }
        public TSumPrice sumPrice { get; set; }
        public TOrderID orderID { get; set; }
        public TOrderDetail orderDetail { get; set; }
        public TUserID userID { get; set; }
        public TFaPiaoMoney faPiaoMoney { get; set; }
        public TFaPiaoDesc faPiaoDesc { get; set; }
        public TAvoideRepeatNum avoideRepeatNum { get; set; }

        /// <summary>
        /// Only stores the eight values as given; nothing is checked or converted.
        /// </summary>
        public JiFenPostParam(TMemberID memberID, TSumPrice sumPrice, TOrderID orderID, TOrderDetail orderDetail, TUserID userID, TFaPiaoMoney faPiaoMoney, TFaPiaoDesc faPiaoDesc, TAvoideRepeatNum avoideRepeatNum)
        {
            this.memberID = memberID;
            this.sumPrice = sumPrice;
            this.orderID = orderID;
            this.orderDetail = orderDetail;
            this.userID = userID;
            this.faPiaoMoney = faPiaoMoney;
            this.faPiaoDesc = faPiaoDesc;
            this.avoideRepeatNum = avoideRepeatNum;
        }
    }

    public static class StringExtensions
    {
        /// <summary>
        /// JSON 字符串转对象
        /// </summary>
        public static T ToObject<T>(this string json)
        {
            // Delegates to Common.ToObject, so the result for bad or empty JSON is whatever that
            // method does.
            return Common.ToObject<T>(json);
        }
    }
}

namespace AlsaTec.API
{
    /// <summary>
    /// 会员接口返回的优惠券信息
    /// </summary>
    public class CouponInfoResponse
    {
    }
}

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// 第三方子订单记录（ThirdChildOrderRecords表）
    /// </summary>
    public class ThirdChildOrderRecords
    {
        /// <summary>
        /// Status列：与 ZaiHuiOrderHandler.E_HANDLED_STATE 相同的取值
        /// </summary>
        public enum E_Status
        {
            Received = 1
        }
    }

    /// <summary>
    /// ThirdChildOrderRecords.Source 的取值（再惠 = E_THIRD_DEVELOPER.再惠）
    /// </summary>
    public enum Source
    {
        ZaiHuiFastFood = 3
    }
}

namespace AlsaTec
{
    public static class EntityExtensions
    {
        /// <summary>
        /// DataTable 转实体列表
        /// </summary>
        public static System.Collections.Generic.List<T> ToEntityList<T>(this System.Data.DataTable table) where T : new()
        {
            // Delegates to EntityTool. The new() constraint is there so each row can be built into
            // a fresh T.
            return EntityTool.ToEntityList<T>(table);
        }
    }

    /// <summary>
    /// 操作系统版本（上传客户端信息用）
    /// </summary>
    public static class WindowsVersionDetector
    {
        public static string GetVersion()
        {
            System.OperatingSystem os = System.Environment.OSVersion;
            // Non-NT platforms return the runtime's raw version string.
            if (os.Platform != System.PlatformID.Win32NT) return os.VersionString;
            // Major.minor as text. For example, 6.1 maps to "Windows 7"; any unlisted pair falls
            // through to the raw string.
            string v = os.Version.Major + "." + os.Version.Minor;
            switch (v)
            {
                case "5.1": return "Windows XP";
                case "6.0": return "Windows Vista";
                case "6.1": return "Windows 7";
                case "6.2": return "Windows 8";
                case "6.3": return "Windows 8.1";
                // Windows 10 and 11 both report 10.0, so the build number splits them. For
                // example, build 22000 or later gives "Windows 11", and 19045 gives "Windows 10".
                case "10.0": return os.Version.Build >= 22000 ? "Windows 11" : "Windows 10";
                default: return os.VersionString;
            }
        }
    }
}

namespace AlsaTec
{
    /// <summary>
    /// JSON 数组在 HandleResult.Data（object）中的形式：JavaScriptSerializer 在 .NET 上给 object[]，在 Mono 上给 ArrayList
    /// </summary>
    public static class JsonData
    {
        public static object[] ToArray(object data)
        {
            // An object[] is returned as is, and an ArrayList is copied into a new array. Anything
            // else, including null, gives null, which GetOrderManual treats as a failed fetch.
            if (data is object[]) return (object[])data;
            System.Collections.ArrayList list = data as System.Collections.ArrayList;
            return list == null ? null : list.ToArray();
        }
    }
}

/*
 * Defines plain property classes that describe order, dish, payment and refund data in two shapes,
 * plus a small record for tracking order IDs. OrderSyncInput holds typed values (decimal amounts,
 * Int32 counts, DateTime) with nested lists of OtherAmountInfos, DiscountInfos, DishList,
 * PaymentList and RefundList. KouBeiOrderInfo_AfterPay and its nested dish, meal and out_dish_info
 * classes use snake_case names and keep nearly every value, amounts included, as a string.
 * DishQueryInput carries query filters. SyncData is the only class with behaviour: equality that
 * depends on OrderID alone.
 */
using System;
using System.Collections.Generic;

namespace AlsaTec
{
    /// <summary>
    /// 订单上传
    /// </summary>
    public class OrderSyncInput
    {
        /// <summary>
        /// Money fields on this class are decimal while the nested lists below carry their own
        /// amounts. Nothing here checks that the totals and the list items agree.
        /// </summary>
        public string OutBizNo { set; get; }
        public string OrderID { set; get; }
        public Int32 PosVersion { set; get; }
        public string BizProduct { set; get; }
        public string BusinessType { set; get; }
        public string DinnerType { set; get; }
        public string OrderStyle { set; get; }
        public string PayStyle { set; get; }
        public string PartnerId { set; get; }
        public string ShopId { set; get; }
        public string TableNo { set; get; }
        public string Status { set; get; }
        public decimal Amount { set; get; }
        public decimal DishAmount { set; get; }
        /// <summary>
        /// The discountable and undiscountable extra charges are stored as separate totals.
        /// OtherAmountInfos holds the itemised entries.
        /// </summary>
        public decimal OtherAmountDiscountable { set; get; }
        public decimal OtherAmountUndiscountable { set; get; }
        public decimal AdjustAmount { set; get; }
        public decimal DiscountAmount { set; get; }
        public decimal TotalPaymentedAmount { set; get; }
        public decimal ReceivableAmount { set; get; }
        public Int32 PeopleNum { set; get; }
        public decimal KoubeiPaymentAmount { set; get; }
        public decimal OfflinePaymentAmount { set; get; }
        public string UseOnlinePromotionFlag { set; get; }
        public DateTime OrderTime { set; get; }
        /// <summary>
        /// Lists are not initialised here, so each one stays null until a caller assigns it.
        /// </summary>
        public List<OtherAmountInfos> OtherAmountInfos { set; get; }
        public List<DiscountInfos> DiscountInfos { set; get; }
        public List<DishList> DishList { set; get; }
        public List<PaymentList> PaymentList { set; get; }
        public List<RefundList> RefundList { set; get; }
        public string ExtInfos { set; get; }
    }

    /// <summary>
    /// 非菜品附加费用
    /// </summary>
    public class OtherAmountInfos
    {
        public string Type { set; get; }
        /// <summary>
        /// Price is a string here, unlike the decimal prices on DishList and SelectedMealInfo, so
        /// callers must convert it before doing arithmetic.
        /// </summary>
        public string Price { set; get; }
    }

    /// <summary>
    /// 点菜子表信息
    /// </summary>
    public class DishList
    {
        public string OutDetailId { set; get; }
        public string DishId { set; get; }
        public string SkuId { set; get; }
        /// <summary>
        /// 菜品名称
        /// </summary>
        public string DishName { set; get; }
        public string OutDishId { set; get; }
        public string OutDishInfos { set; get; }
        public string OutSkuId { set; get; }

        /// <summary>
        /// Price and Amount are decimal, but Num is a string. Any quantity-times-price calculation
        /// has to parse Num first.
        /// </summary>
        public decimal Price { set; get; }
        public string Unit { set; get; }
        public decimal Amount { set; get; }
        public string Num { set; get; }
        public decimal DiscountAmount { set; get; }
        public List<DiscountInfos> DiscountInfos { set; get; }
        /// <summary>
        /// Holds the side or extra items chosen for this dish line. Each item carries its own
        /// SidePrice and AddPrice.
        /// </summary>
        public List<SelectedMealInfo> SelectedMealInfo { set; get; }
        public string Status { set; get; }
        public string BatchNo { set; get; }
        public string ExtInfos { set; get; }
        public string DishType { set; get; }
        public string TemporaryDish { set; get; }
    }

    /// <summary>
    /// 加料，配菜
    /// </summary>
    public class SelectedMealInfo
    {
        public string Dishid { set; get; }
        public string SkuId { set; get; }

        public string DishName { set; get; }
        public string OutDishId { set; get; }
        public string OutDishInfos { set; get; }

        public string OutSkuId { set; get; }
        public string Unit { set; get; }
        public string Type { set; get; }
        public string Num { set; get; }
        public string ExtInfos { set; get; }

        public decimal SidePrice { set; get; }
        public decimal AddPrice { set; get; }
    }

    /// <summary>
    /// 支付方式
    /// </summary>
    public class PaymentList
    {
        public string OutPaymentId { set; get; }
        public string PaymentId { set; get; }
        public string PaymentMethod { set; get; }
        public string OnlinePaymentNo { set; get; }
        public decimal Amount { set; get; }
        public decimal DiscountAmount { set; get; }
        public string ExtInfos { set; get; }
        public List<DiscountInfos> DiscountInfos { set; get; }

        public string UserIdentity { set; get; }
        public string UserIdentityType { set; get; }
    }

    /// <summary>
    /// 退菜信息
    /// </summary>
    public class RefundList
    {
        public string OutRefundId { set; get; }
        public string RefundId { set; get; }
        public string RefundMethod { set; get; }
        public decimal RefundAmount { set; get; }
        public decimal RefundDiscountAmount { set; get; }
        public List<DiscountInfos> DiscountInfos { set; get; }
        public string ExtInfos { set; get; }
    }

    /// <summary>
    /// 菜品查询参数
    /// </summary>
    public class DishQueryInput
    {
        /// <summary>
        /// All filters are strings. A filter left unset stays null.
        /// </summary>
        public string dish_id { set; get; }//口碑系统菜品 ID
        public string sku_id { set; get; }//口碑菜品 sku ID
        public string merchant_id { set; get; }//商户 PID
        public string dish_status { set; get; }//TEMP(临时菜品)
        public string nb_remember_code { set; get; }//“助记符“模糊匹配,与 en_remember_code 二选一
        public string en_remember_code { set; get; }//菜品英文首字母“助记符”模糊匹配,与 nb_remember_code 二选一
        public string dish_cuisine { set; get; }//菜系：川菜（SICHUAN）粤菜（GUANGDONG）鲁菜（SHANDONG）苏菜（JIANGSU）浙菜（ZHEJIANG）浙菜（ZHEJIANGT）闽菜（FUJIAN）闽菜（FUJIANT）湘菜（HUNAN）湘菜（HUNANT）徽菜（ANHUI）徽菜（ANHUIT） 其他（QT）
        public string catetory_big_id { set; get; }//菜品大类：菜（1000）米饭（2000）汤（3000）饮品（4000）
        public string catetory_small_id { set; get; }//菜品小类:凉菜(1100)、热菜(1200)、点心(1300)、特色菜(1400)、新品 (1500)、主食(2100)、其他小吃(2200)、汤(3100)、饮料(4100)、套餐(6100)
        public string dish_name { set; get; }//菜品名称
    }

    /// <summary>
    /// 口碑推送真实订单到餐厅通
    /// </summary>
    public class KouBeiOrderInfo_AfterPay
    {
        /// <summary>
        /// Every scalar field is a string, including people_num, total_amount and order_time.
        /// Numeric or time checks need explicit parsing.
        /// </summary>
        public string order_id { set; get; }
        public string batch_no { set; get; }
        public string out_biz_no { set; get; }
        public string biz_product { set; get; }
        public string business_type { set; get; }
        public string dinner_type { set; get; }
        public string pay_style { set; get; }
        public string order_style { set; get; }
        public string partner_id { set; get; }
        public string shop_id { set; get; }
        public string table_no { set; get; }
        public string people_num { set; get; }
        public string user_id { set; get; }
        public string total_amount { set; get; }
        public string total_size { set; get; }
        public string receipt_timeout { set; get; }
        public string order_time { set; get; }
        public string memo { set; get; }
        public string ext_infos { set; get; }

        /// <summary>
        /// Nested dish lines use the snake_case dish class, not DishList.
        /// </summary>
        public List<dish> dish_list { set;get; }
    }
    public class dish
    {
        public string order_zhuotai_dish_uid { set; get; }
        public string dish_id { set; get; }
        public string sku_id { set; get; }
        public string dish_name { set; get; }
        public string out_dish_id { set; get; }
        public string out_sku_id { set; get; }
        /// <summary>
        /// Here out_dish_infos is a structured out_dish_info object, whereas DishList.OutDishInfos
        /// is a plain string.
        /// </summary>
        public out_dish_info out_dish_infos { set; get; }
        public string price { set; get; }
        public string unit { set; get; }
        public string num { set; get; }
        public string amount { set; get; }
        public string dish_type { set; get; }
        /// <summary>
        /// ext_infos is typed object on dish but string on meal, so its runtime shape depends on
        /// whatever assigns it.
        /// </summary>
        public object ext_infos { set; get; }
        /// <summary>
        /// Uses meal items, which carry side_price but no add price, unlike SelectedMealInfo.
        /// </summary>
        public List<meal> selected_meal_info { set; get; }
    }

    public class out_dish_info
    {
        public string PRACTICE { set; get; }
        public string PRACTICE_PRICE { set; get; }
        public string SALES_PROPERTY { set; get; }
        public string SPECIFICATION { set; get; }
    }

    public class meal
    {
        public string dish_id { set; get; }
        public string sku_id { set; get; }
        public string dish_name { set; get; }
        public string out_dish_id { set; get; }
        public string out_sku_id { set; get; }
        public out_dish_info out_dish_infos { set; get; }
        public string unit { set; get; }
        public string num { set; get; }
        public string side_price { set; get; }
        public string type { set; get; }
        public string ext_infos { set; get; }
    }


    /// <summary>
    /// 同步数据实体
    /// </summary>
    public class SyncData
    {
        public string OrderID { get; set; }
        public DateTime AddTime { get; set; }
        /// <summary>
        /// AddTime is stamped with local DateTime.Now at construction and takes no part in
        /// equality.
        /// </summary>
        public SyncData(string orderID) {
            OrderID = orderID;
            AddTime = DateTime.Now;
        }

        /// <summary>
        /// Two SyncData instances are equal when their OrderID strings match, whatever their
        /// AddTime. For example, two records for order "A" created a minute apart compare equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            // If obj is not a SyncData (or is null), the as-cast yields null and the method
            // returns false.
            SyncData data = obj as SyncData;
            if (object.Equals(null,data))
                return false;
            // object.Equals treats two null OrderIDs as equal, so two instances built with null
            // compare equal.
            return object.Equals(OrderID,data.OrderID);
        }
        public override string ToString()
        {
            // Returns OrderID unchanged, so it returns null when the order ID is null.
            return OrderID;
        }
    }
}

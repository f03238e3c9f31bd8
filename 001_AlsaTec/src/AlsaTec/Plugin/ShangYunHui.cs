/*
 * Connects orders to an optional payment plugin. The Instance getter loads the first concrete
 * I_SYH type from ShyPayCore.dll in the program directory, and the static helpers turn an order's
 * database rows into the plugin's product, payment and cashier objects. GetProductList and
 * GetPayOrderList both read through Rows. Rows picks the live table while the order is still open
 * and the His-prefixed table otherwise.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using Dalvedex.Interface;

namespace AlsaTec.Plugin
{
    /// <summary>
    /// 商云汇（中银惠）支付插件：插件 ShyPayCore.dll 放在程序目录下时加载其 I_SYH 实现，没有插件时 Instance 为 null；
    /// 订单的商品、支付方式和收银机信息按插件的接口提供
    /// </summary>
    public static class ShangYunHui
    {
        private static I_SYH instance;
        private static bool loaded;

        public static I_SYH Instance
        {
            get
            {
                // The flag is set before loading. A missing or failing plugin is therefore tried
                // only once, and later reads return the cached null.
                if (!loaded)
                {
                    loaded = true;
                    instance = Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ShyPayCore.dll"));
                }
                return instance;
            }
        }

        private static I_SYH Load(string path)
        {
            if (!File.Exists(path)) return null;
            try
            {
                // Any exception from loading the assembly, listing its types or creating the first
                // matching type is logged below and ends in null. Activator.CreateInstance needs a
                // public parameterless constructor.
                foreach (Type type in Assembly.LoadFrom(path).GetTypes())
                    if (typeof(I_SYH).IsAssignableFrom(type) && !type.IsAbstract && !type.IsInterface)
                        return (I_SYH)Activator.CreateInstance(type);
            }
            catch (Exception e)
            {
                Log.WriteLog("ShangYunHui Load():" + e.ToString());
            }
            return null;
        }

        /// <summary>
        /// 订单的菜品（未结账的订单，否则历史订单）
        /// </summary>
        public static List<I_PRODUCT> GetProductList(string orderID)
        {
            List<I_PRODUCT> list = new List<I_PRODUCT>();
            foreach (DataRow dish in Rows("OrderZhuoTaiDish", orderID).Rows)
            {
                // Returned dishes are subtracted. For example, 3 ordered and 1 returned gives a
                // count of 2, and a dish that was fully returned (num 0) is left out.
                decimal num = Convert.ToDecimal(dish["DishNum"]) - Convert.ToDecimal(dish["DishTuiCaiNum"]);
                if (num <= 0) continue;
                list.Add(new ProductInfo { productid = dish["DishID"].ToString(), productName = dish["DishName"].ToString(), unitPrice = Common.decimalFormatter(Convert.ToDecimal(dish["DishPrice"])),
                    count = Common.decimalFormatter(num), total = Common.decimalFormatter(Convert.ToDecimal(dish["DishPaidMoney"])) });
            }
            return list;
        }

        /// <summary>
        /// 订单已有的有效结算，按财务科目名称归为 E_SHANGYUNHUI_PAY_TRANS 的支付方式（两位代码），同一方式的金额合并
        /// </summary>
        public static List<I_PAY_ORDER> GetPayOrderList(string orderID)
        {
            List<I_PAY_ORDER> list = new List<I_PAY_ORDER>();
            foreach (DataRow jieSuan in Rows("OrderJieSuan", orderID).Rows)
            {
                if (!Common.convertToBool(jieSuan["IsValid"])) continue;
                string name = jieSuan["CWKMName"].ToString();
                // The first keyword that matches wins, in the order written. For example, a name
                // that contains both 微 and 现金 maps to 微信.
                E_SHANGYUNHUI_PAY_TRANS trans = name.Contains("微") ? E_SHANGYUNHUI_PAY_TRANS.微信 : name.Contains("支付宝") ? E_SHANGYUNHUI_PAY_TRANS.支付宝
                    : name.Contains("云闪付") ? E_SHANGYUNHUI_PAY_TRANS.云闪付 : name.Contains("银行") ? E_SHANGYUNHUI_PAY_TRANS.银行卡
                    : name.Contains("现金") ? E_SHANGYUNHUI_PAY_TRANS.现金 : E_SHANGYUNHUI_PAY_TRANS.其它;
                // The enum value is padded to at least two digits. For example, a value of 3
                // becomes "03".
                string code = ((int)trans).ToString().PadLeft(2, '0');
                decimal money = Convert.ToDecimal(jieSuan["ShiShouMoney"]);
                I_PAY_ORDER same = list.Find(p => p.trans == code);
                // Payments of the same kind are merged by parsing the stored formatted amount and
                // adding the new one. For example, cash rows of 10 and 5.5 give a single entry of
                // 15.5.
                if (same != null) same.amount = Common.decimalFormatter(decimal.Parse(same.amount) + money);
                else list.Add(new PayOrder { amount = Common.decimalFormatter(money), trans = code, channel = "", equipment = "", tmlType = "PC" });
            }
            return list;
        }

        public static I_CASHIER_INFO GetCashierInfo()
        {
            // factory is sent empty, and os is the runtime's OS version string.
            return new CashierInfo { softFactory = Common.GetOemSetting("oem", "simplename", "obvilix"), version = Common.GetLocalVersion(), os = Environment.OSVersion.ToString(), factory = "" };
        }

        private static DataTable Rows(string table, string orderID)
        {
            // An order that getOrderInfo still returns counts as open. Otherwise its rows come
            // from the history table, for example HisOrderJieSuan.
            bool current = !object.Equals(null, QianTai.getOrderInfo(orderID));
            // orderID is bound to the ? placeholder as a query parameter.
            return DataManager.Instance.executeQueryReturnTable("SELECT * FROM " + (current ? table : "His" + table) + " WHERE OrderID = ?", new object[] { orderID });
        }
    }
}

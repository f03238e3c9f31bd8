/*
 * Builds confirmation slips for WeChat orders. The static factories choose the 80 mm subclass for
 * 八十毫米 paper and the 58 mm subclass for every other paper type. Each subclass implements generate
 * for a HandlingWeiXinOrder UID, and getDetail supplies the order data it prints. Both
 * constructors run init, so param and its price flag are set before any subclass code reads them.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Data;
using AlsaTec.Model;
using System.Web.Script.Serialization;

namespace AlsaTec
{
    /// <summary>
    /// 微信点菜的追加订单单
    /// </summary>
    public abstract class ConfirmWXOrderDan : DanJu
    {
        /// <summary>
        /// 各种参数
        /// </summary>
        protected Param param;

        private E_PaperType type;

        /// <summary>
        /// 生成打印单内容
        /// </summary>
        /// <param name="uid">HandlingWeiXinOrder表UID</param>
        /// <returns></returns>
        public abstract string generate(string uid);

        /// <summary>
        /// 初始化数据
        /// </summary>
        protected void init()
        {
            param = new Param();
            // IsShowPrice is true only when the setting read for ConfirmWXOrderDanIsShowPrice
            // equals "1". Any other value leaves it false.
            param.IsShowPrice = object.Equals(Common.getSystemConfig("ConfirmWXOrderDanIsShowPrice", "0"), "1");
        }
        

        public ConfirmWXOrderDan()
            : base()
        {
            init();
        }

        public ConfirmWXOrderDan(IDbCommand cmd)
            : base(cmd)
        {
            init();
        }

        /// <summary>
        /// 获取ConfirmWXOrderDan对象
        /// </summary>
        /// <param name="cmd">数据库连接</param>
        /// <param name="type">纸张类型</param>
        /// <returns>ConfirmWXOrderDan对象</returns>
        public static ConfirmWXOrderDan getConfirmWXOrderDan(IDbCommand cmd, E_PaperType type)
        {
            // Only 八十毫米 gets the 80 mm layout. Any other value, including 五十八毫米, falls through to
            // the 58 mm class.
            if (type == E_PaperType.八十毫米)
                return new ConfirmWXOrderDan80(cmd);
            return new ConfirmWXOrderDan58(cmd);
        }

        /// <summary>
        /// 获取ConfirmWXOrderDan对象
        /// </summary>
        /// <param name="type">纸张类型</param>
        /// <returns>ConfirmWXOrderDan对象</returns>
        public static ConfirmWXOrderDan getConfirmWXOrderDan(E_PaperType type)
        {
            if (type == E_PaperType.八十毫米)
                return new ConfirmWXOrderDan80();
            return new ConfirmWXOrderDan58();
        }

        /// <summary>
        /// 取出打印单的所有细节
        /// </summary>
        /// <param name="uid">HandlingWeiXinOrder表UID</param>
        /// <returns>用字典形式装载起来，键分别为：OrderInfo,OrderZhuoTai,OrderZhuoTaiDish,OrderPackageDishDetail</returns>
        public Dictionary<string, Object> getDetail(string uid)
        {
            Dictionary<string, Object> dic = new Dictionary<string, object>();
            Dictionary<string, Object> orderInfo = null;
            Dictionary<string, Object> orderZhuoTai = null;
            List<Dictionary<string, Object>> orderZhuoTaiDish = new List<Dictionary<string, object>>();
            List<Dictionary<string, Object>> orderPackageDishDetail = new List<Dictionary<string, object>>();

            // Single quotes in uid are doubled before it is placed inside the SQL literal, and a
            // null uid is treated as an empty string.
            string query = String.Format(@"SELECT OrderID,OrderDetail FROM HandlingWeiXinOrder WHERE UID = '{0}'", (uid ?? "").Replace("'", "''"));

            // 存取该单的所有数据
            DataTable rs = executeQuery(query, null);

            // 解析XML数据
            if (!object.Equals(null, rs) && rs.Rows.Count > 0)
            {
                // Only the first returned row is read. If no row comes back, the four keys are
                // still added below, with null OrderInfo and OrderZhuoTai and empty lists.
                XmlDocument doc = new XmlDocument();
                try
                {
                    doc.LoadXml(rs.Rows[0]["OrderDetail"].ToString());
                }
                catch(Exception e)
                {
                    // When OrderDetail is not valid XML, the error is logged and the returned
                    // dictionary has none of the four keys, unlike the no-row case.
                    Log.WriteLog("ConfirmWXOrderDan getDetail():LoadXml\r\n" + e.ToString());
                    return dic;
                }

                XmlElement root = doc.DocumentElement;
                XmlNodeList nodes = root.ChildNodes;
                foreach(XmlNode node in nodes)
                {
                    // 键与键值
                    string key = node.Name;
                    string value = node.InnerText;

                    JavaScriptSerializer ser = new JavaScriptSerializer();
                    // Each child element's inner text is parsed as a JSON array of objects, and
                    // each object becomes a string-keyed dictionary.
                    List<Dictionary<string, Object>> tmpList = ser.Deserialize<List<Dictionary<string, Object>>>(value);

                    if (key.Equals("OrderInfo"))
                    {
                        // OrderInfo and OrderZhuoTai keep only the first object of their array,
                        // while the two dish lists keep the whole array. Other element names are
                        // ignored, and a repeated element overwrites the earlier one.
                        orderInfo = tmpList[0];
                    }
                    else if (key.Equals("OrderZhuoTai"))
                    {
                        orderZhuoTai = tmpList[0];
                    }
                    else if (key.Equals("OrderZhuoTaiDish"))
                    {
                        orderZhuoTaiDish = tmpList;
                    }
                    else if (key.Equals("OrderPackageDishDetail"))
                    {
                        orderPackageDishDetail = tmpList;
                    }
                }
            }

            // Once the XML has parsed, all four keys are present even if their elements were
            // absent, so callers can index them directly.
            dic.Add("OrderInfo", orderInfo);
            dic.Add("OrderZhuoTai", orderZhuoTai);
            dic.Add("OrderZhuoTaiDish", orderZhuoTaiDish);
            dic.Add("OrderPackageDishDetail", orderPackageDishDetail);

            return dic;
        }

        /// <summary>
        /// 参数类
        /// </summary>
        protected class Param
        {
            /// <summary>
            /// 是否显示价格
            /// </summary>
            public Boolean IsShowPrice = false;
        }
    }
}

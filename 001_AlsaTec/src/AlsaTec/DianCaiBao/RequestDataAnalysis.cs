/*
 * Base for the order-message parsers. Subclasses implement AnalysisDianCaiData and slice fields
 * with GetSubString. Instance picks a parser by interface type and caches it in a static field, so
 * the first call fixes the parser, whatever dcblx later calls pass.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;

namespace AlsaTec.DianCaiBao
{
    public abstract class RequestDataAnalysis
    {
        public abstract DianCaiBaoDish AnalysisDianCaiData(String reqData,DataTable BaseDish);

        public String GetSubString(String content,Int32 index, Int32 count)
        {

            try
            {
                // Index and count are GB18030 byte positions, so a Chinese character usually takes
                // two. A range past the end yields a shorter or empty string, and null content
                // throws here, is logged and returns "".
                Byte[] bytes = Encoding.GetEncoding("GB18030").GetBytes(content);
                Byte[] target = bytes.Skip(index).Take(count).ToArray();
                return Encoding.GetEncoding("GB18030").GetString(target);
            }
            catch (Exception ex)
            {
                Log.WriteLog("RequestDataAnalysis GetSubString():\r\n" + ex.ToString());
                return "";
            }
        }

        /// <summary>
        /// 是否使用博莱接口
        /// </summary>
        /// <param name="dcblx"></param>
        /// <returns></returns>
        protected static Boolean UsingBL(String dcblx) 
        {
            // Null, empty, "BL" or "BLJS" in any letter case selects BoLi.
            return string.IsNullOrEmpty(dcblx) || 
                   "BL".Equals(dcblx, StringComparison.CurrentCultureIgnoreCase) || 
                   "BLJS".Equals(dcblx, StringComparison.CurrentCultureIgnoreCase); 
        }
        #region 单例
        private static RequestDataAnalysis instance = null;
        protected RequestDataAnalysis() { }

        /// <param name="dcblx">点菜宝接口类型 参数为BL或不填时为博莱接口，为LX时为联新</param>    
        public static RequestDataAnalysis Instance(String dcblx)
        {
            if (!object.Equals(null, instance))
                return instance;

            if (UsingBL(dcblx))
            {
                // Only a usecaipu setting of exactly "1" chooses the menu variant.
                Boolean usecaipu = Common.getLocalSettings("usecaipu", "0").Equals("1");
                if (!usecaipu)
                    instance = new BoLiAnalysis();
                else
                    instance = new BoLiCaiPuAnalysis();
            }
            else
                instance = new LianXinAnalysis();

            return instance;
        }

        #endregion
    }
}

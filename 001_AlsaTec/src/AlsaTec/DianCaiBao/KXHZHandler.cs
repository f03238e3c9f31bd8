/*
 * Reports free tables to a logged-in terminal. One query lists enabled tables in enabled halls
 * that have no OrderZhuoTai row, and a second counts all OrderZhuoTai rows as opened tables. Each
 * free table becomes a fixed-width line built by formatZTInfo. Any exception is logged and turned
 * into a query-failed reply.
 */
using System;
using System.Data;

namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// 空闲汇总
    /// </summary>
    public class KXHZHandler : AbsDianCaiBaoHandler
    {
        public override string HandleMessage(string[] reqData)
        {
            //检验登录
            string[] requestHeader = reqData[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (!ManchineAndUser.ContainsKey(requestHeader[1]))
                return reqData[0] + Environment.NewLine + "请先登录!";

            WriteLine("尝试查询空闲餐台！", requestHeader[1]);

            try
            {
                //查询解冻餐台（未开台的桌台）
                string queryZT = "SELECT BaseZhuoTai.ZTName,BaseZhuoTai.MaxPeopleNum FROM BaseZhuoTai " +
                                        "INNER JOIN BaseTingMianLouCeng ON BaseZhuoTai.TMLCID = BaseTingMianLouCeng.UID " +
                                        "WHERE BaseZhuoTai.IsEnable=1 AND BaseTingMianLouCeng.IsEnable=1 " +
                                        "AND BaseZhuoTai.UID NOT IN (SELECT ZhuoTaiID FROM OrderZhuoTai)";
                DataTable mykxztDt = JavaScriptInterop.Instance.executeQueryReturnTable(queryZT, null);

                queryZT = "SELECT UID FROM OrderZhuoTai";
                DataTable allkxztDt = JavaScriptInterop.Instance.executeQueryReturnTable(queryZT, null);

                // The free count is the number of rows listed below, while the opened count is the
                // number of OrderZhuoTai rows.
                string resInfo = "空闲桌台：" + mykxztDt.Rows.Count.ToString() + Environment.NewLine;
                resInfo += "已开桌台：" + allkxztDt.Rows.Count.ToString() + Environment.NewLine;

                foreach (DataRow myZT in mykxztDt.Rows)
                {
                    resInfo += formatZTInfo(20, myZT) + Environment.NewLine;
                }

                WriteLine("空闲餐台：" + resInfo, requestHeader[1]);
                return reqData[0] + Environment.NewLine + resInfo;
            }
            catch (Exception ex)
            {
                Log.WriteLog("KXHZHandler HandleMessage():" + ex.ToString());
                return reqData[0] + Environment.NewLine + "查询失败";
            }
        }

        /// <summary>
        /// 格式化餐台信息
        /// </summary>
        /// <param name="sumLen"></param>
        /// <param name="ztRow"></param>
        /// <returns></returns>
        protected string formatZTInfo(int sumLen, DataRow ztRow)
        {
            // Seven width units of sumLen are kept for the capacity suffix, so with sumLen 20 the
            // name gets 13 units, measured per character by getStrLength. Characters are appended
            // until the running width would exceed that limit, then spaces pad the name up to it.
            // For example, a name measuring 10 gets 3 spaces.
            try
            {
                string ztInfo = "";
                int length = getStrLength(ztRow["ZTName"].ToString().Trim());
                int tempLen = 0;
                int limitLen = sumLen - 7;

                string tempName = ztRow["ZTName"].ToString().Trim();
                for (int i = 0; i < tempName.Length; i++)
                {
                    char c = tempName[i];
                    tempLen += getStrLength(c.ToString());

                    if (tempLen > limitLen)
                        break;
                    else
                        ztInfo += c.ToString();
                }

                if (limitLen - tempLen > 0)
                {
                    for (int j = 0; j < limitLen - tempLen; j++)
                    {
                        ztInfo += " ";
                    }
                }

                return ztInfo + " 空闲" + ztRow["MaxPeopleNum"]?.ToString();
            }
            catch (Exception ex)
            {
                // On any failure the line falls back to the plain trimmed name plus the suffix,
                // with no truncation or padding.
                Log.WriteLog("KXHZHandler formatZTInfo():" + ex.ToString());
                return ztRow["ZTName"].ToString().Trim() + " 空闲" + ztRow["MaxPeopleNum"]?.ToString();
            }
        }
    }
}

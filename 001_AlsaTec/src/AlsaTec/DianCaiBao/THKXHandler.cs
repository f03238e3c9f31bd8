/*
 * Tells a logged-in terminal whether the table named by the body's first token is open. The code
 * is resolved against enabled BaseZhuoTai rows, and any OrderZhuoTai row for that table counts as
 * opened. The reply names the table. An empty body, or any exception (which is logged), yields the
 * same query-failed reply.
 */
using System;
using System.Data;

namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// 抬号空闲
    /// </summary>
    public class THKXHandler : AbsDianCaiBaoHandler
    {
        public override string HandleMessage(string[] reqData)
        {
            //检验登录
            string[] requestHeader = reqData[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (!ManchineAndUser.ContainsKey(requestHeader[1]))
                return reqData[0] + Environment.NewLine + "请先登录!";

            //获取用户信息
            SysGroupUser uinfo = ManchineAndUser[requestHeader[1]];

            WriteLine("尝试按台号查空闲！", requestHeader[1]);

            try
            {
                string[] requestBody = reqData[1].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // A blank body skips the lookup and falls through to the failure reply at the end.
                if (!Object.Equals(requestBody, null) && requestBody.Length != 0)
                {
                    string ztCode = requestBody[0];
                    WriteLine("桌台编码：" + ztCode, requestHeader[1]);

                    string queryZT = "SELECT UID,ZTName,TMLCID FROM BaseZhuoTai WHERE ZTCode='" + ztCode.Replace("'", "''") + "' AND IsEnable=1";
                    // Quotes in the code are doubled before it is embedded. When several enabled
                    // tables share the code, the first row decides.
                    DataTable ztDT = JavaScriptInterop.Instance.executeQueryReturnTable(queryZT, null);
                    if (Object.Equals(ztDT, null) || Object.Equals(ztDT.Rows, null) || ztDT.Rows.Count == 0)
                    {
                        WriteLine(ztCode + "是无效的桌台", requestHeader[1]);
                        return reqData[0] + Environment.NewLine + ztCode + "是无效的桌台";
                    }

                    queryZT = "SELECT UID FROM OrderZhuoTai WHERE ZhuoTaiID='" + ztDT.Rows[0]["UID"] + "'";
                    DataTable orderZTDt = JavaScriptInterop.Instance.executeQueryReturnTable(queryZT, null);
                    // The only test is whether at least one OrderZhuoTai row exists; its contents
                    // are not read.
                    if (orderZTDt.Rows.Count > 0)
                    {
                        WriteLine(ztDT.Rows[0]["ZTName"] + "已开台", requestHeader[1]);
                        return reqData[0] + Environment.NewLine + ztDT.Rows[0]["ZTName"] + "已开台";
                    }
                    else
                    {
                        WriteLine(ztDT.Rows[0]["ZTName"] + "未开台", requestHeader[1]);
                        return reqData[0] + Environment.NewLine + ztDT.Rows[0]["ZTName"] + "未开台";
                    }
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("THKXHandler AbsDianCaiBaoHandler():" + ex.ToString());
            }

            return reqData[0] + Environment.NewLine + "查询失败";
        }
    }
}

/*
 * Lists every open table for a logged-in terminal, one line each with table code, state, change
 * type and member name. Tables come from OrderZhuoTai joined to their order and base table. Lock
 * state comes from SysTableState and defaults to 0 when there is no row.
 */
using System;
using System.Data;

namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// 转台刷新
    /// </summary>
    public class ZZSXHandler : AbsDianCaiBaoHandler
    {
        public override string HandleMessage(string[] reqData)
        {
            //检验登录
            string[] requestHeader = reqData[0].Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (!ManchineAndUser.ContainsKey(requestHeader[1]))
                return reqData[0] + Environment.NewLine + "请先登录!";

            //获取用户信息
            SysGroupUser uinfo = ManchineAndUser[requestHeader[1]];

            WriteLine("尝试刷新桌台！", requestHeader[1]);

            string res = reqData[0] + Environment.NewLine;

            //查询桌台状态
            string query_SQL = "SELECT  OrderZhuoTai.* ,BaseZhuoTai.ZTCode,IFNULL(SysTableState.IsLock,0) as IsLock,OrderInfo.IsEnterPayQueue,OrderInfo.MemberName FROM " +
                                            " OrderZhuoTai INNER JOIN OrderInfo ON OrderInfo.UID = OrderZhuoTai.OrderID " +
                                            " INNER  JOIN BaseZhuoTai ON BaseZhuoTai.UID = OrderZhuoTai.ZhuoTaiID " +
                                            " LEFT JOIN SysTableState ON SysTableState.TableID = BaseZhuoTai.UID";
            DataTable orderZhuoTaiDT = JavaScriptInterop.Instance.executeQueryReturnTable(query_SQL, null);

            string resInfo = "";
            foreach (DataRow dataRow in orderZhuoTaiDT.Rows)
            {
                string ztState = "开台";
                string changeType = "6";
                // A table in the pay queue shows '封账' with type 7, and this takes precedence over
                // a lock; a locked table keeps type 6. The pay-queue test compares the raw column
                // object with the string "1", so it matches only a string value.
                if ("1".Equals(dataRow["IsEnterPayQueue"]))
                {
                    ztState = "封账";
                    changeType = "7";
                }
                else if ("1".Equals(dataRow["IsLock"].ToString()))
                    ztState = "锁定";

                // Only the state is padded, to 10 units; the code and member name keep their own
                // lengths.
                resInfo += dataRow["ZTCode"] + fixStrLength(ztState, 10) + " " + changeType + "      " + dataRow["MemberName"].ToString() + Environment.NewLine;
            }

            WriteLine("刷新桌台成功！\r\n" + resInfo, requestHeader[1]);
            return res + resInfo;
        }
    }
}

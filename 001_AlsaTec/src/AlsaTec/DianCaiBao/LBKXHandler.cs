/*
 * Any request gets its first line echoed back with a not-supported notice.
 */
using System;

namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// 楼宇空闲
    /// </summary>
    public class LBKXHandler : AbsDianCaiBaoHandler
    {
        public override string HandleMessage(string[] reqData)
        {
            return reqData[0] + Environment.NewLine + "不支持此功能";
        }
    }
}

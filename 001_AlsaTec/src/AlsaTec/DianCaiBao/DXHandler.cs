/*
 * Replies to every request with its first line and a not-supported notice.
 */
using System;

namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// 点心
    /// </summary>
    public class DXHandler : AbsDianCaiBaoHandler
    {
        public override string HandleMessage(string[] reqData)
        {
            return reqData[0] + Environment.NewLine + "不支持此功能";
        }
    }
}

/*
 * Echoes back the first request line, then states the feature is not supported.
 */
using System;

namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// 预定汇总
    /// </summary>
    public class YDHZHandler : AbsDianCaiBaoHandler
    {
        public override string HandleMessage(string[] reqData)
        {
            return reqData[0] + Environment.NewLine + "不支持此功能";
        }
    }
}

/*
 * Returns the request's first line followed by a message that this is unsupported.
 */
using System;

namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// 按台号查预定
    /// </summary>
    public class THYDHandler : AbsDianCaiBaoHandler
    {
        public override string HandleMessage(string[] reqData)
        {
            return reqData[0] + Environment.NewLine + "不支持此功能";
        }
    }
}

/*
 * Replies to every request by echoing its first line plus a not-supported notice.
 */
using System;
using System.Windows.Forms;

namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// 沽清列表
    /// </summary>
    public class GQLBHandler : AbsDianCaiBaoHandler
    {
        public override string HandleMessage(string[] reqData)
        {
            return reqData[0] + Environment.NewLine + "不支持此功能";
        }
    }
}

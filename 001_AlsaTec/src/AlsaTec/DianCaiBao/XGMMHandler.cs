/*
 * Refuses every password-change request, echoing the header line and then a failure reply.
 */
using System;

namespace AlsaTec.DianCaiBao
{
    public class XGMMHandler : AbsDianCaiBaoHandler
    {
        public override string HandleMessage(string[] reqData)
        { 
            return reqData[0] + System.Environment.NewLine + "0 不支持在点菜宝上修改密码";
        }
    }
}

/*
 * Two handlers that do no work and answer every request with the request header followed by a
 * not-supported line. NotImplementHandler is what the KYJ factory returns when no class matches
 * the LXM code.
 */
using System;




using System.Windows.Forms;



namespace AlsaTec.DianCaiBao

{
    /// <summary>

    /// 微支付结算查询02

    /// </summary>

    public class WJZ2Handler : AbsDianCaiBaoHandler

    {

        public override string HandleMessage(string[] reqData)

        {

            return reqData[0] + Environment.NewLine + "不支持此功能";

        }

    }

    /// <summary>

    /// 不支持的功能

    /// </summary>

    public class NotImplementHandler : AbsDianCaiBaoHandler

    {

        public override string HandleMessage(string[] reqData)

        {

            return reqData[0] + Environment.NewLine + "不支持此功能";

        }

    }

}

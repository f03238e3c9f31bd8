/*
 * Answers every request with the first request line, a newline and a fixed text saying this
 * feature is not supported.
 */
using System;

namespace AlsaTec.DianCaiBao
{
    public class BTHandler:AbsDianCaiBaoHandler
    {
        public override string HandleMessage(string[] reqData)
        {
            return reqData[0]+Environment.NewLine+"不支持此功能";

        }
    }
}

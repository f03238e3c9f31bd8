/*
 * Reads the terminal IP from the JSON request and always answers with a fixed reply containing
 * xfname YECX, that IP and the message "暂不支持" (not supported). When parsing fails, the error is
 * logged and the same reply is returned with whatever IP was read.
 */
using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;

namespace AlsaTec.DianCaiBao.KYJ
{
    public class YECXHandler : AbsDianCaiBaoHandler
    {
        public override string HandleMessage(string[] reqData)
        {
            string remoteip = "";
            try
            {
                dynamic requestInfo = (JObject)JsonConvert.DeserializeObject(reqData[0]);

                remoteip = ((JValue)requestInfo["IP"]).ToString().Trim();

                // The request is parsed only to echo the IP back; no other field is used.
                return Common.ToJsonString(new { xfname = KYJConstants.KYJ.YECX, remoteip = remoteip, returnMsg = "暂不支持" });
            }
            catch (Exception e)
            {
                Log.WriteLog("AlsaTec.DianCaiBao.KYJ.YECXHandler HandleMessage():\r\n" + e.ToString());
                return Common.ToJsonString(new { xfname = KYJConstants.KYJ.YECX, remoteip = remoteip, returnMsg = "暂不支持" });
            }
        }
    }
}

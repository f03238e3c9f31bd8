// Stand-in routes for 001's fast-food cashier screen (issue 14): the member-card lookup of FormCardPay and
// the payment query of FormMobilePay. Answers are computed from what was sent and what the data folder holds:
//   member/cards.json      member cards (mcardno, mcardmemtruename, mcardmoney ...), as the card dialog shows them
//   paycenter/trades.json  mobile-pay trades; a trade with an OrderID is a paid one for that order
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace StubServer
{
    public partial class Server
    {
        /// <summary>Cards whose number or holder's name is the one asked for (the RSA-encrypted params).</summary>
        [Route("/MemberWeb/AjaxHandler.ashx", MethodName = "GetMemberCardInterface")]
        object ShouYinGetMemberCard(Call c)
        {
            JObject param = JObject.Parse(SyncRsaDecrypt(c["params"] ?? ""));
            string no = (string)param["mcardno"], name = (string)param["mcardmemtruename"];
            var cards = SyncLoad("member/cards.json").Where(t => (!string.IsNullOrEmpty(no) && (string)t["mcardno"] == no)
                || (!string.IsNullOrEmpty(name) && (string)t["mcardmemtruename"] == name)).ToList();
            return JsonConvert.SerializeObject(new { ResultCode = 0, Message = "", Data = JsonConvert.SerializeObject(cards) });
        }

        /// <summary>The paid trade of an order (status 1), or status 0 while the order has none.</summary>
        [Route("/PayCenter/AjaxHandler.ashx", MethodName = "PayQuery")]
        object ShouYinPayQuery(Call c)
        {
            var trade = SyncLoad("paycenter/trades.json").FirstOrDefault(t => (string)t["OrderID"] == c["orderid"]);
            if (trade == null)
                return "(" + JsonConvert.SerializeObject(new { Status = 0, Message = "未支付" }) + ")";
            return "(" + JsonConvert.SerializeObject(new
            {
                Status = 1, Message = "", OrderID = (string)trade["OrderID"], OutTradeNo = (string)trade["OutTradeNo"], CwkmID = c["cwkmid"],
                BackPayType = c["paytype"], RequestMoney = (decimal)trade["Money"], ShiShouMoney = (decimal)trade["Money"], YouMianMoney = 0
            }) + ")";
        }
    }
}

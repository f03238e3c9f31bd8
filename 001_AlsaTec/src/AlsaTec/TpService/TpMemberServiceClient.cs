using System;
using System.CodeDom.Compiler;
using System.Runtime.Serialization;
using System.ServiceModel;

namespace AlsaTec.TpService
{
    /// <summary>
    /// 会员消费统计信息
    /// </summary>
    [DataContract(Name = "TPStatInfo", Namespace = "http://schemas.datacontract.org/2004/07/TpService")]
    public class TPStatInfo
    {
        [DataMember] public string TranType { get; set; }
        [DataMember] public decimal Sumamt { get; set; }
        [DataMember] public string AcctNum { get; set; }
        [DataMember] public string TranDesc { get; set; }
        [DataMember] public int Score { get; set; }
    }

    /// <summary>
    /// ITpMemberService 的 WCF 客户端（终结点取配置文件中的 TpService.ITpMemberService）
    /// </summary>
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    public class TpMemberServiceClient : ClientBase<ITpMemberService>, ITpMemberService
    {
        public TpMemberServiceClient()
        {
        }

        public Tuple<bool, string> TPPosMemberStat(string cardNum, TPStatInfo[] statList, string hotelCode, string operCode, DateTime hotelDate)
        {
            return Channel.TPPosMemberStat(cardNum, statList, hotelCode, operCode, hotelDate);
        }

        public Tuple<string, string> GetMemberInfoByMobile(string mobile, string hotelCode)
        {
            return Channel.GetMemberInfoByMobile(mobile, hotelCode);
        }

        public Tuple<string, string> GetMemberInfo(string cardNum, string hotelCode)
        {
            return Channel.GetMemberInfo(cardNum, hotelCode);
        }
    }
}

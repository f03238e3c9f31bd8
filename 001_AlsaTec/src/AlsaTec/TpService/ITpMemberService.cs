using System;
using System.CodeDom.Compiler;
using System.ServiceModel;

namespace AlsaTec.TpService
{
    [GeneratedCode("System.ServiceModel", "4.0.0.0")]
    [ServiceContract(ConfigurationName = "TpService.ITpMemberService")]
    public interface ITpMemberService
    {
        [OperationContract(Action = "http://tempuri.org/ITpMemberService/TPPosMemberStat", ReplyAction = "http://tempuri.org/ITpMemberService/TPPosMemberStatResponse")]
        Tuple<bool, string> TPPosMemberStat(string cardNum, TPStatInfo[] statList, string hotelCode, string operCode, DateTime hotelDate);

        [OperationContract(Action = "http://tempuri.org/ITpMemberService/GetMemberInfoByMobile", ReplyAction = "http://tempuri.org/ITpMemberService/GetMemberInfoByMobileResponse")]
        Tuple<string, string> GetMemberInfoByMobile(string mobile, string hotelCode);

        [OperationContract(Action = "http://tempuri.org/ITpMemberService/GetMemberInfo", ReplyAction = "http://tempuri.org/ITpMemberService/GetMemberInfoResponse")]
        Tuple<string, string> GetMemberInfo(string cardNum, string hotelCode);
    }
}

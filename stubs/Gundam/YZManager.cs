// Stand-in for Gundam's Yaozu member-card client (YZManager). The card system is reached through the
// vendor's terminal software, which does not exist here: every call answers a JSON failure saying so.
namespace Gundam.Library.Yaozu
{
    public static class YZManager
    {
        private const string NotConnected = "{\"ResultCode\":1,\"Message\":\"亚卓会员系统未连接\",\"Data\":\"\"}";

        public static string getMemberCardInfo(string key)
        {
            return NotConnected;
        }

        public static string consume(string orderID, string serial, string cardNo, decimal store, decimal cash, decimal point, string ticketList, string dishesList, string cardPwd)
        {
            return NotConnected;
        }

        public static string voidSale(string orderID, string trace, string serial, string cardNo, decimal pointMoney)
        {
            return NotConnected;
        }
    }
}

/*
 * Holds the user fields login copies from SysGroupUser; other handlers read StoreID, UID and
 * TrueName.
 */
namespace AlsaTec.DianCaiBao
{
    public class SysGroupUser
    {
        public string UID { get; set; }

        public int GroupID { get; set; }

        public int StoreID { get; set; }
          
        public string UserID { get; set; }

        public string TrueName { get; set; }

        public string MACBind { get; set; }

    }
}

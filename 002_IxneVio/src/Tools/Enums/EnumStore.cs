/*
 * Small enums for keep-alive state, package direction and update kind.
 */
namespace IxneVio.Tools.Enums
{
    public enum KeepAliveStatus
    {
        Conning = 0x01,
        Conned = 0x02
    }

    public enum BaseStationPackageType
    {
        Send = 0,
        /// <summary>
        /// Recv implicitly follows Send as 1, and SyncType likewise is 1.
        /// </summary>
        Recv    
    }
    public enum UpdataType
    {
        Updata=0,
        SyncType  
    }
}

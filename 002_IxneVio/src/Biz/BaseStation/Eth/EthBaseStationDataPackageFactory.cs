/*
 * Builds outgoing base-station packages. Its one builder creates an empty package and passes it
 * through FillPack, which returns it unchanged.
 */
using System;
using IxneVio.Entity.Biz;

namespace IxneVio.Biz.BaseStation.Eth
{
    public static class EthBaseStationDataPackageFactory
    {
        /// <summary>
        /// 创建关闸指令
        /// </summary>
        /// <param name="PCAdd">PC机地址</param>
        /// <param name="GateAdd">门禁地址</param>
        /// <returns>基站指令数据包</returns>
        [Obsolete]
        public static EthBaseStationDataPackage BuildCloseGatePackage(byte[] PCAdd, byte[] GateAdd)
        {
            // PCAdd and GateAdd are not read, so the result carries only the package's default
            // field values.
            EthBaseStationDataPackage pack = new EthBaseStationDataPackage();
            return FillPack(pack);
        }

        private static EthBaseStationDataPackage FillPack(EthBaseStationDataPackage pack)
        {
            return pack;
        }
    }
}

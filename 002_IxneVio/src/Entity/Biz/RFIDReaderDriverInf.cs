/*
 * Same driver entry as the AnyID variant, but with a pointer-sized UIntPtr handle. GetConnStr
 * builds the identical TCP/USB/COM strings and throws ConfigurationErrorsException for other link
 * types.
 */
using System;
using System.Configuration;
using System.Runtime.CompilerServices;
using IxneVio.Tools.Enums;


namespace IxneVio.Entity.Biz
{
    /// <summary>
    /// 读取RWDRV.dll中的设备信息实体
    /// </summary>
    public class RFIDReaderDriverInf: ReaderDriverInfBase
    {
        
        public string CataLog { get; set; }
        
        public string Name { get; set; }
        
        public string ProductType { get; set; }
        
        public uint CommTypeSupported { get; set; }
        
        public string HIDSernum { get; set; }
        
        public UIntPtr Handle { get; set; }
        
        public uint AntennaCount { get; set; }

        public ConnStatus Status { get; set; }

        public string GetConnStr(RFLinkType type, string ip, string port, string com, string rate, string frame)
        {
            switch (type)
            {
                case RFLinkType.TCP:
                    return "RDType=" + Name + ";CommType=NET;RemoteIP=" + ip + ";RemotePort=" + port;
                case RFLinkType.USB:
                    return "RDType=" + Name + ";CommType=USB;AddrMode=0;SerNum=1;";
                case RFLinkType.COM:
                    return "RDType=" + Name + ";CommType=COM;COMName=" + com + ";BaudRate=" + rate + ";Frame=" + frame + ";";
                default:
                    throw new ConfigurationErrorsException("错误的RF连接类型配置");
            }
        }
     }
}

/*
 * Holds a reader driver entry and builds its connection string. GetDriveInfo picks the format by
 * RFLinkType. TCP uses ip and port, USB uses fixed AddrMode=0 and SerNum=1 and ignores the other
 * arguments, and COM uses com, rate and frame; any other value throws
 * ConfigurationErrorsException. For Name "R1" over TCP, the result is
 * "RDType=R1;CommType=NET;RemoteIP=<ip>;RemotePort=<port>", without the trailing semicolon the
 * other two forms have.
 */
using System.Configuration;
using IxneVio.Tools.Enums;

namespace IxneVio.Entity.Biz
{
     public class AnyIDReaderDriverInf: ReaderDriverInfBase
     {
        public string CataLog { get; set; }
         public string Name { get; set; }

        public string ProductType { get; set; }

         public uint CommTypeSupported { get; set; }
         
         public string HIDSernum { get; set; }
         
         public int Handle { get; set; }
         
         public uint AntennaCount { get; set; }

         public ConnStatus Status { get; set; }

        public string GetDriveInfo(RFLinkType type, string ip, string port, string com, string rate, string frame)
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

using System;

namespace AlsaTec
{
    /// <summary>
    /// Reader connection settings kept as strings; RfidManager does not use this class.
    /// </summary>
    public class rfidlibConfig
    {
        /// <summary>
        /// Seek flags, from no seek to the last tag; the names indicate whether a search starts
        /// fresh, continues or stops at the last tag.
        /// </summary>
        public const int RFID_NO_SEEK = 0;
        public const int RFID_SEEK_FIRST = 1;
        public const int RFID_SEEK_NEXT = 2;
        public const int RFID_SEEK_LAST = 3;
        /// <summary>
        /// Tag-type identifier constant for ISO 15693 ICODE SLI tags.
        /// </summary>
        public const Int32 RFID_ISO15693_PICC_ICODE_SLI_ID = 0x1;
        public string RDType { get; set; }
        public string CommType { get; set; }
        public string COMName { get; set; }
        /// <summary>
        /// 波特率
        /// </summary>
        public string BaudRate { get; set; }
        /// <summary>
        /// 帧格式 7E1:表示7个数据位、偶校验及1个停止位 8N1:表示8个数据位、无校验及1个停止位
        /// </summary>
        public string Frame { get; set; }
        /// <summary>
        /// 色带阅读器地址 
        /// </summary>
        public string BusAddr { get; set; }
        /// <summary> 
        /// 寻卡标志
        /// </summary>
        public string AddrMode { get; set; }
        /// <summary>
        /// RF 阅读器序列号
        /// </summary>
        public string SerNum { get; set; }
        /// <summary>
        /// IP CommType=1，服务器模式时忽略该值；CommType=0，客户端模式时，本机IP                                             
        /// </summary>
        public string RemoteIP { get; set; }
        /// <summary>
        /// IP 端口 CommType=1，服务器模式时，表示本机端口；客户端模式时，表示对方端口 
        /// </summary>
        public string RemotePort { get; set; }
        /// <summary>
        ///  CommType=1，服务器模式时忽略该值；客户端模式时，本机IP
        /// </summary>
        public string LocalIP { get; set; }
        /// <summary>
        /// TIP设置的值
        /// </summary>
        public string Addr { get; set; }
    }
}

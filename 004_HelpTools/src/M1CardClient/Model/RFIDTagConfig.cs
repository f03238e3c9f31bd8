using M1CardClient.Manage;

namespace M1CardClient.Model
{
    public class RFIDTagConfig
    {
        /// <summary>
        /// 扇区，标签数据存储的扇区号
        /// </summary>
        public byte Secno { get; set; }

        /// <summary>
        /// 块，标 签数据存储的分块号,必须为块号且是块号内存放数据的第一个块
        /// </summary>
        public byte Blkno { get; set; }

        /// <summary>
        /// 块长：标签数据长度，如果ifencrypt为真时，则标签数据长度小于等于32byte，否则小于等于16byte，注意：标签数据长度包括密钥的长度
        /// </summary>
        public byte BlkLen { get; set; }

        /// <summary>
        /// 密钥长，标签写卡前的比较密钥长度
        /// </summary>
        public byte Verifylen { get; set; }

        /// <summary>
        /// 密钥区，标签写卡前的比较密钥的存放块号，必须为块号且是块号内存放数据的第一个块
        /// </summary>
        public byte Verifybklno { get; set; }

        /// <summary>
        /// 加密否，标识标签读取的数据区数据是否加密存储，加密：TRUE
        /// </summary>
        public bool Ifencrypt { get; set; }
    }
}

using System.Runtime.InteropServices;

namespace IxneVio.Lib
{
    //14443A UID
    public struct iso14443aUid
    {
        /// <summary>
        /// 卡类型
        /// </summary>
        public uint type;
        /// <summary>
        /// UID长度
        /// </summary>
        public uint len;
        /// <summary>
        /// SAK
        /// </summary>
        public uint sak;
        /// <summary>
        /// UID
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public byte[] uid;
    };

    //获取14443A UID
    public struct  OGetISO14443AUID
    {
        /// <summary>
        /// 保留
        /// </summary>
        public uint remainNum;
        /// <summary>
        /// 标签的数量
        /// </summary>
        public uint num;
        /// <summary>
        /// 源地址
        /// </summary>
        public uint srcAddr;
        /// <summary>
        /// 目的地址
        /// </summary>
        public uint targetAddr;
        /// <summary>
        /// Fixed array of 15 UID records; only the first num entries are filled.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)]
        public iso14443aUid[] uid;
    };
    //读写14443A Block
    public struct ORWISO14443ABlock
    {
        /// <summary>
        /// 卡UID
        /// </summary>
        public iso14443aUid uid;
        /// <summary>
        /// 密钥类型
        /// </summary>
        public uint keyType;
        /// <summary>
        /// 密钥
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public byte[] key;
        /// <summary>
        /// 块数
        /// </summary>
        public uint blockNum;
        /// <summary>
        /// 快地址
        /// </summary>
        public uint blockAddr;
        /// <summary>
        /// 快数据
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
        public byte[] block;
        /// <summary>
        /// 发送地址
        /// </summary>
        public uint srcAddr;
        /// <summary>
        /// 目的地址
        /// </summary>
        public uint targetAddr;
        /// <summary>
        /// 一为操作成功完成，0为操作失败
        /// </summary>
        public uint flag;
        /// <summary>
        /// 错误类型
        /// </summary>
        public uint err;
    };

    /// <summary>
    /// Holds a single received 14443A UID together with the addresses of the packet it came in.
    /// </summary>
    public struct ORcvISO14443AUID
    {
        /// <summary>
        /// Nested struct carries its own 10-byte uid array, so the full layout must match the
        /// native record exactly.
        /// </summary>
        public iso14443aUid uid;
        public uint srcAddr;
        public uint targetAddr;
    }

}

using System.Collections.Generic;

namespace M1CardClient.Model
{
    /// <summary>
    /// 配置文件V2--读卡器配置
    /// </summary>
    public class Card
    {
        /// <summary>
        /// 端口
        /// </summary>
        public string Port { get; set; }

        /// <summary>
        /// 波特率
        /// </summary>
        public string Baudrate { get; set; }

        /// <summary>
        /// 读取身份证扇区
        /// </summary>
        public string Sec { get; set; }

        /// <summary>
        /// A密钥
        /// </summary>
        public string sKey { get; set; }

        /// <summary>
        ///秘钥模式
        /// </summary>
        public M1CardKeyMode keyMode { get; set; }

        /// <summary>
        /// 秘钥列表
        /// </summary>
        public List<M1CardKey> secKeyList { get; set; }
    }

    /// <summary>
    /// 秘钥标签
    /// </summary>
    public class M1CardKey
    {
        public string key { get; set; }
        public bool IsHex { get; set; }
    };
}

/*
 * Access-control gate frame kept as separate fields plus a RAWData copy. The constructor sets
 * Head, FixValue and Code to 0xFF, makes two-byte zeroed addresses and a new GUID key. VerifyRecv
 * XORs every RAWData byte except the last and compares the result with XOR. VerifySend also
 * requires the last raw byte to match. Example: RAWData {01,02,03} gives 01^02 = 03, so VerifySend
 * is true when both the last byte and XOR are 03.
 */
using SuperSocket.SocketBase.Protocol;
using System;

using System.Linq;
using System.Text;
using IxneVio.Tools;

namespace IxneVio.Entity.Biz
{
    /// <summary>
    /// 门禁发送数据包结构
    /// </summary>
    public class GateDataPackage : IRequestInfo
    {
        public GateDataPackage()
        {
            Head = 0xFF;
            PCAddress = new byte[2];
            GateAddress = new byte[2];
            FixValue = 0xFF;
            Code = 0xFF;
            Key = Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// 门禁头ff
        /// </summary>
        public byte Head { get; set; }

        /// <summary>
        /// PC机地址 高位在前
        /// </summary>
        public byte[] PCAddress { get; set; }

        /// <summary>
        /// 门禁地址 高位在前
        /// </summary>
        public byte[] GateAddress { get; set; }

        /// <summary>
        /// 固定占位ff
        /// </summary>
        public byte FixValue { get; set; }

        /// <summary>
        /// 功能码
        /// </summary>
        public byte Code { get; set; }

        /// <summary>
        /// 发送的数据
        /// </summary>
        public byte[] Payload { get; set; }

        public byte XOR { get; set; }
        public byte Length { get; set; }
        public byte[] RAWData { get; set; }

        /// <summary>
        /// 重写tostring方法
        /// </summary>
        /// <returns>描述</returns>
        public override string ToString()
        {
            // Requires Payload and RAWData to be set; GateAddress is reversed before conversion,
            // so {00,05} prints 5 on a little-endian host.
            return String.Format("{0}: {1},\r\n ", "Head", this.Head) +
                   String.Format("{0}: {1}, ", "PCAddress", BitConverter.ToUInt16(PCAddress, 0)) +
                   String.Format("{0}: {1},\r\n ", "GateAddress", BitConverter.ToUInt16(GateAddress.Reverse().ToArray(), 0)) +
                   String.Format("{0}: {1}, {2}: {3},\r\n ", "FixValue", FixValue, "Code", Code) +
                   String.Format("{0}: {1} TryCov:{2}, ", "Payload", BitConverter.ToString(Payload),
                       ShardUtility.GetEncoding().GetString(Payload)) +
                   String.Format("{0}: {1}, {2}: {3}, ", "XOR", XOR, "Length", Length) +
                   String.Format("{0}: {1}, {2}: {3}", "RAWData", BitConverter.ToString(RAWData), "Key", Key);
        }
        /// <summary>
        /// 验证收到的数据是否正确 按照门禁协议
        /// </summary>
        /// <returns></returns>
        public bool VerifyRecv()
        {
            byte head = this.Head;
            byte fixValue = this.FixValue;
            byte xor = 0;
            // An empty RAWData skips the loop and yields 0.
            for (int i = 0; i < RAWData.Length - 1; i++)
            {
                xor = (byte)(xor ^ RAWData[i]);
            }
            return XOR == xor;
        }

        public bool VerifySend()
        {
            byte head = this.Head;
            byte fixValue = this.FixValue;
            byte xor = 0;
            for (int i = 0; i < RAWData.Length - 1; i++)
            {
                xor = (byte)(xor ^ RAWData[i]);
            }
            // Indexes the last byte, so RAWData must be non-empty here.
            return (RAWData[RAWData.Length - 1] == xor) && (XOR == xor);
        }


        /// <summary>
        /// Gets the key for IRequestInfo. default return string.Empty
        /// </summary>
        /// <value>
        /// The key.
        /// </value>
        public string Key { get; }
    }
}

/*
 * Builds outgoing gate packages. Each builder sets the header fields (head 0x01, two PC address
 * bytes, two gate address bytes, fixed value 0x11, code, length) and a payload. It then sets XOR
 * to the exclusive-or of those bytes so the receiver can check the package. The open-gate, voice
 * and ACK builders use the caller's addresses. The close-gate builder goes through FillPack
 * instead, which uses fixed addresses and a random payload.
 */
using System;
using System.Linq;
using IxneVio.Entity.Biz;

namespace IxneVio.Biz.Gate
{
    public static class GateDataPackageFactory
    {
        /// <summary>
        /// 创建开闸指令。
        /// 语音提示：合计2个字节，第一个字节的值为起始序号01-44，第二个字节的值为结束序号01-44。
        /// <para>
        /// 细节可以参见《160526_RS232_485协议1.7.6》第5.2.13节
        /// </para>
        /// </summary>
        /// <param name="PCAdd">PC机地址</param>
        /// <param name="GateAdd">门禁地址</param>
        /// <param name="voiceBegin">语音起始序号</param>
        /// <param name="voiceEnd">语音结束序号</param>
        /// <returns>门禁仪指令数据包</returns>
        public static GateDataPackage BuildOpenGatePackage(byte[] PCAdd, byte[] GateAdd, byte voiceBegin, byte voiceEnd)
        {
            GateDataPackage pack = new GateDataPackage();
            pack.Head = 0x01;
            pack.PCAddress = PCAdd;
            pack.GateAddress = GateAdd;
            pack.FixValue = 0x11;
            pack.Code = 0x02;
            pack.Length = 0x02;
            pack.Payload = new byte[] { voiceBegin, voiceEnd };
            // Worked checksum with addresses 00 00 and 00 01 and voice range 01 to 02:
            // 01^00^00^00^01^11^02^02^01^02 = 0x12. Both address arrays need at least two bytes,
            // or the indexing throws.
            pack.XOR = (byte)(pack.Head ^ pack.PCAddress[0] ^ pack.PCAddress[1] ^ pack.GateAddress[0] ^ pack.GateAddress[1] ^ pack.FixValue ^ pack.Code
                ^ pack.Length ^ pack.Payload[0] ^ pack.Payload[1]);

            return pack;
        }

        /// <summary>
        /// 创建关闸指令
        /// </summary>
        /// <param name="PCAdd">PC机地址</param>
        /// <param name="GateAdd">门禁地址</param>
        /// <returns>门禁仪指令数据包</returns>
        [Obsolete]
        public static GateDataPackage BuildCloseGatePackage(byte[] PCAdd, byte[] GateAdd)
        {
            // PCAdd and GateAdd are not read; FillPack supplies its own addresses.
            GateDataPackage pack = new GateDataPackage();
            return FillPack(pack);
        }

        /// <summary>
        /// Uses the same layout as the open-gate package but with code 0x07; vB and vE fill the two
        /// payload bytes in that order.
        /// </summary>
        public static GateDataPackage BuildVoicePackage(byte[] PCAdd, byte[] GateAdd, byte vB, byte vE)
        {
            GateDataPackage pack = new GateDataPackage();
            pack.Head = 0x01;
            pack.PCAddress = PCAdd;
            pack.GateAddress = GateAdd;
            pack.FixValue = 0x11;
            pack.Code = 0x07;
            pack.Length = 0x02;
            pack.Payload = new byte[] { vB, vE };
            pack.XOR = (byte)(pack.Head ^ pack.PCAddress[0] ^ pack.PCAddress[1] ^ pack.GateAddress[0] ^ pack.GateAddress[1] ^ pack.FixValue ^ pack.Code
                ^ pack.Length ^ pack.Payload[0] ^ pack.Payload[1]);
            return pack;
        }

        public static GateDataPackage BuildACKPackage(byte[] PCAdd, byte[] GateAdd)
        {
            GateDataPackage pack = new GateDataPackage();
            pack.Head = 0x01;
            pack.PCAddress = PCAdd;
            pack.GateAddress = GateAdd;
            pack.FixValue = 0x11;
            // Code 0x99 with the single payload byte 0x01. GateManager sends this back for each
            // 0x81 request, echoing that request's addresses.
            pack.Code = 0x99;
            pack.Length = 0x01;
            pack.Payload = new byte[] { 0x01 };
            pack.XOR = (byte)(pack.Head ^ pack.PCAddress[0] ^ pack.PCAddress[1] ^ pack.GateAddress[0] ^ pack.GateAddress[1] ^ pack.FixValue ^ pack.Code
                ^ pack.Length ^ pack.Payload[0]);
            return pack;
        }

        private static GateDataPackage FillPack(GateDataPackage pack,byte length=0x0D)
        {
            // A new Random instance on each call fills nine payload bytes.
            Random rnd = new Random();
            byte[] bytesRND = new byte[9];
            rnd.NextBytes(bytesRND);
            pack.Head = 0x01;
            pack.PCAddress = new byte[] { 0x9B, 0xB8 };
            pack.GateAddress = new byte[] { 0x01, 0x01 };
            pack.FixValue = 0x11;
            pack.Code = 0x61;
            // Length defaults to 0x0D and is stored both in the header field and as the second
            // payload byte.
            pack.Length = length;//index~XOR
            byte[] tmp = { pack.Code, pack.Length };
            // The payload is 11 bytes: code, length, then the nine random bytes.
            pack.Payload = tmp.Concat(bytesRND).ToArray();
            // The checksum takes the code and length through Payload[0] and Payload[1] rather than
            // the header fields. It covers Payload[0] to Payload[9], so the last random byte is
            // not part of it.
            pack.XOR = (byte)(pack.Head ^ pack.PCAddress[0] ^ pack.PCAddress[1] ^ pack.GateAddress[0] ^ pack.GateAddress[1] ^ pack.FixValue
                ^ pack.Payload[0] ^ pack.Payload[1] ^ pack.Payload[2] ^ pack.Payload[3] ^ pack.Payload[4] ^ pack.Payload[5] ^ pack.Payload[6]
                ^ pack.Payload[7] ^ pack.Payload[8] ^ pack.Payload[9]);

            return pack;
        }
    }
}

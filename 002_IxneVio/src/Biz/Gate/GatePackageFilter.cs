/*
 * Splits the gate byte stream into packages. Each package is an 8-byte header from Head to Length,
 * then Length payload bytes plus one XOR byte. Any package that fails VerifyRecv is rejected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SuperSocket.Facility.Protocol;
using SuperSocket.SocketBase.Protocol;
using IxneVio.Entity.Biz;
using SuperSocket.Common;
using NLog;

namespace IxneVio.Biz.Gate
{
    /// <summary>
    /// 门禁支持的协议解析器，参见《160526_RS232_485协议1.7.6》第5.2节
    /// </summary>
    class GatePackageFilter : FixedHeaderReceiveFilter<GateDataPackage>
    {
        private Logger Logger;

        public GatePackageFilter()
            : base(8)// Head->Length: 1 + 2 + 2 + 1 + 1 + 1
        {
            Logger = LogManager.GetCurrentClassLogger();
        }

        protected override int GetBodyLengthFromHeader(byte[] header, int offset, int length)
        {
            // The body length is Length plus one for the XOR byte. For example, an ACK with Length
            // 0x01 has a 2-byte body, 10 bytes in all.
            return header[offset + 7] + 1;
        }

        protected override GateDataPackage ResolveRequestInfo(ArraySegment<byte> header, byte[] bodyBuffer, int offset, int length)
        {
            GateDataPackage pack = new GateDataPackage();
            pack.Head = header.Array[0];
            pack.PCAddress = new ArraySegment<byte>(header.Array,1,2).ToArray();//PCAddress
            pack.GateAddress = new ArraySegment<byte>(header.Array, 3, 2).ToArray();//GateAddress
            pack.FixValue = header.Array[5];//FixValue
            pack.Code = header.Array[6];//OP_Code_or_Content
            // Stored as the body length, so it is one more than the Length byte on the wire.
            pack.Length = (byte)(header.Array[7] + 1);//Length
            // The payload is the whole body, so its last byte is the same XOR byte stored below.
            pack.Payload = new ArraySegment<byte>(bodyBuffer, offset, length).ToArray();
            pack.XOR = bodyBuffer[offset + length - 1];

            List<byte> rawData = new List<byte>();
            // RAWData is the header array followed by a copy of the body bytes.
            rawData.AddRange(header.Array);
            rawData.AddRange(bodyBuffer.CloneRange(offset, length));
            pack.RAWData = rawData.ToArray();
            // VerifyRecv decides acceptance; a false result throws instead of returning a package.
            if (pack.VerifyRecv())
                return pack;
            else
                throw new Exception("RecFailed XOR Error!");
        }
    }
}

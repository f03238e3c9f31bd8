/*
 * Splits the base-station byte stream into packages. Each package is an 11-byte header, whose byte
 * 4 sets the size, followed by a body; both are copied into RAWData.
 */
using System;
using System.Linq;
using SuperSocket.Facility.Protocol;
using SuperSocket.SocketBase.Protocol;
using IxneVio.Entity.Biz;
using SuperSocket.Common;
using NLog;

namespace IxneVio.Biz.BaseStation.Eth
{
    internal class EthBaseStationPackageFilter : FixedHeaderReceiveFilter<EthBaseStationDataPackage>
    {
        private readonly Logger Logger;

        public EthBaseStationPackageFilter()
            : base(11)
        {
            Logger = LogManager.GetCurrentClassLogger();
        }

        protected override int GetBodyLengthFromHeader(byte[] header, int offset, int length)
        {
            // Byte 4 minus 6 gives the body length. For example, 0x14 (20) gives a 14-byte body
            // and a 25-byte package. Values below 6 throw.
            int bodyLength = header[offset + 4] - 6;
            Logger.Debug("ReturnLength:" + bodyLength);
            if (bodyLength < 0)
                throw new Exception("RecFailed Length Error!");
            return bodyLength;
        }

        protected override EthBaseStationDataPackage ResolveRequestInfo(ArraySegment<byte> header, byte[] bodyBuffer, int offset, int length)
        {
            var pack = new EthBaseStationDataPackage();
            pack.RAWData = new byte[header.Count + length];
            Array.ConstrainedCopy(header.ToArray(), 0, pack.RAWData, 0, header.Count);
            // Without a body buffer, only the header bytes are copied.
            if (bodyBuffer != null)
            {
                Array.ConstrainedCopy(bodyBuffer, (int)offset, pack.RAWData, header.Count, (int)length);
            }
            Logger.Debug("GetPackage:--||" + BitConverter.ToString(pack.RAWData) + "||--");
            return pack;
        }
    }
}

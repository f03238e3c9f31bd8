/*
 * Decodes one framed packet from the host computer into a HostComputerReceviedData. The base
 * filter finds each frame by the begin and end marks passed to the constructor. ResolvePackage
 * then reads, in wire order, the header fields, a data area whose size is bounded by the frame,
 * and the trailing check byte.
 */
using System;
using System.Linq;
using System.Text;
using SuperSocket.ProtoBase;
using IxneVio.Entity;
using IxneVio.Tools;
using IxneVio.Entity.Biz;
using NLog;

namespace IxneVio.Biz
{
    class HostComputerReceiveFilter : BeginEndMarkReceiveFilter<HostComputerReceviedData>
    {
        Logger Logger;
        public HostComputerReceiveFilter(byte[] beginMark,byte[] endMark)
            : base(beginMark, endMark)
        {
            Logger = LogManager.GetCurrentClassLogger();
        }

        public override HostComputerReceviedData ResolvePackage(IBufferStream bufferStream)
        {
            Logger.Debug("ResolvePackageStreamLength" + bufferStream.Length);

            HostComputerReceviedData ReviedPacket = new HostComputerReceviedData();

            bufferStream.Skip(2);//跳过帧头
            // The two length bytes are big-endian, so bytes 0x01 0x02 give 1 * 256 + 2 = 258.
            ReviedPacket.PackageLength = (bufferStream.ReadByte() * 256) + bufferStream.ReadByte();
            Logger.Debug("ResolvePackagePackageLength" + ReviedPacket.PackageLength);

            ReviedPacket.PackageNum = bufferStream.ReadByte();
            ReviedPacket.PackageFlag = bufferStream.ReadByte();

            //数据区长度不能为负，也不能超出帧内剩余字节（帧头2、长度2、包号1、标志1、校验1）
            int dataLength = ReviedPacket.PackageLength - 3;
            long available = bufferStream.Length - 7;
            // PackageLength counts three bytes besides the data, so a length of 10 leaves 7 data
            // bytes. The result is clamped to 0..available, so Read never asks for more bytes than
            // the frame holds.
            if (dataLength < 0)
            {
                dataLength = 0;
            }
            if (dataLength > available)
            {
                dataLength = (int)Math.Max(available, 0);
            }

            byte[] data = new byte[dataLength];
            bufferStream.Read(data, 0, dataLength);
            // RawData keeps the undecoded bytes, while Data holds them decoded with the same
            // ShardUtility encoding the LCD code uses for outgoing text.
            ReviedPacket.RawData = new ArraySegment<Byte>(data);
            ReviedPacket.Data = ShardUtility.GetEncoding().GetString(data);
           
            ReviedPacket.Verify = bufferStream.ReadByte();//数据从头部算靠尾不计入数据包长度，需要从流中提取，但不放入数据区

            return ReviedPacket;
        }
    }
}

/*
 * Package info produced by the host receive filter and queued to the message router. The
 * constructor defaults the length to 0 and the number, flag and verify values to 1, leaving Data
 * and RawData unset.
 */
using SuperSocket.ProtoBase;
using System;


namespace IxneVio.Entity.Biz
{
    /// <summary>
    /// 解析服务器发送过来的数据包信息
    /// </summary>
    public class HostComputerReceviedData : IPackageInfo
    {
        public HostComputerReceviedData()
        {
            PackageLength = 0;
            PackageNum = 1;
            PackageFlag = 1;
            Verify = 1;
        }
        public int PackageLength { get; set; }
        public int PackageNum { get; set; }
        public int PackageFlag { get; set; }
        public string Data { get; set; }
        public int Verify { get; set; }

        public ArraySegment<byte> RawData { get; set; }

        public override string ToString()
        {
            return string.Format("PackageLength: {0}, PackageNum: {1}, PackageFlag: {2}, Data: {3}, VerifyRecv: {4}", PackageLength, PackageNum, PackageFlag, Data, Verify);
        }
    }
}

/*
 * A SuperSocket request view over one raw base-station frame. Head is bytes 0–2,
 * BaseStationAddress byte 3, Code byte 4, and Length byte 5 only when Code is 0x02. For Recv
 * packages TypeCode is bytes 9–12. These views read and write RAWData itself rather than copies.
 * Each package from the sized constructor gets a GUID key in 32-digit form.
 */
using SuperSocket.SocketBase.Protocol;

using IxneVio.Tools.Enums;
using System;


namespace IxneVio.Entity.Biz
{
    public class EthBaseStationDataPackage : IRequestInfo
    {
        public EthBaseStationDataPackage(int length,BaseStationPackageType type)
        {
            RAWData = new byte[length];
            
            // ArraySegment throws ArgumentException if length is under 3; Recv packages need at
            // least 13 bytes for TypeCode.
            Head = new ArraySegment<byte>(RAWData,0,3);
            
            if(type == BaseStationPackageType.Recv)
            {
                TypeCode = new ArraySegment<byte>(RAWData, 9, 4);
            }
            else
            {
                TypeCode = new ArraySegment<byte>(new byte[0]);
            }
            Key = Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// Leaves RAWData and Key null, so the indexed properties fail until RAWData is assigned.
        /// </summary>
        public EthBaseStationDataPackage()
        {

        }
        /// <summary>
        /// EF
        /// </summary>
        public ArraySegment<byte> Head { get; set; }


        /// <summary>
        /// 01
        /// 透傳地址
        /// </summary>
        public byte BaseStationAddress
        {
            get
            {
                return RAWData[3];
            }
            set
            {
                RAWData[3] = value;
            }
        }

        /// <summary>
        /// 01
        /// 回碼的子功能功能碼
        /// </summary>
        public byte Code
        {
            get
            {
                return RAWData[4];
            }
            set
            {
                RAWData[4] = value;
            }
        }

        public ArraySegment<byte> TypeCode { get; set; }

        /// <summary>
        /// 接受的数据
        /// </summary>
        public ArraySegment<byte> Payload { get; set; }
        public ArraySegment<byte> PayLoadHead { get; set; }

        public byte Length
        {
            get
            {
                // Other codes read as 0, and the setter ignores writes for them.
                if (Code == 0x02)
                {
                    return RAWData[5];
                }
                else
                {
                    return 0;
                }

            }
            set
            {
                if (Code == 0x02)
                {
                    RAWData[5] = value;
                }
            }
        }

        public byte[] RAWData { get; set; }

        /// <summary>
        /// Gets the key for IRequestInfo. default return string.Empty
        /// </summary>
        /// <value>
        /// The key.
        /// </value>
        public string Key { get;  }

        /// <summary>
        /// 重写tostring方法
        /// </summary>
        /// <returns>描述</returns>
        public override string ToString()
        {
            // Payload and RAWData use their default ToString, so the text shows type names rather
            // than bytes.
            return String.Format("{0}: {1}, {2}: {3}, {4}: {5}, {6}: {7}, {8}: {9}, {10}: {11}", "BaseStationAddress", this.BaseStationAddress, "Code", this.Code, "Payload", Payload, "Length", Length, "RAWData", RAWData, "Key", Key);
        }
       
    }
}

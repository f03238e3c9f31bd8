/*
 * Represents one RFID tag read. The full constructor turns the raw UID bytes into a hex string,
 * maps protocol and chip codes to a name, and allocates a 32-byte buffer for the caller to fill.
 * Once Data is filled, UpdateFinish stores it as ASCII text. GetDish and GetMuitiDish decode
 * 4-byte slots into eight-digit strings: six digits of dish code followed by a two-digit count.
 * GetMuitiDish produces one child tag per counted item. Equals uses UID plus DataStrCovert, while
 * UidComparer uses UID alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace IxneVio.Entity.Biz
{
    /// <summary>
    /// RFIDTag实体 由R702 读取库解析之后转换而来
    /// </summary>
    public class RFIDTagInf
    {

        /// <summary>
        /// Shared comparer that matches tags by UID only and ignores DataStrCovert.
        /// </summary>
        public static IEqualityComparer<RFIDTagInf> UidComparer { get; } = new UidEqualityComparer();

        /// <summary>
        /// 1 ： NXP ICODE SLI     
        /// 2 ： Ti HF-I Plus           
        /// 3 ： ST M24LRxx         
        /// 4 ： Fujitsu MB89R118C   
        /// 5 ： ST M24LR64          
        /// 6 ： ST M24LR16E        
        /// 7 ： NXP ICODE SLIX     
        /// 8 ： Ti HF-I Standard   
        /// 9 ： Ti HF-I Pro
        /// </summary>  
        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="AIPType">上下位机协议</param>
        /// <param name="tagType"> tag类型</param>
        /// <param name="antID">天线ID</param>
        /// <param name="uid">标签ID</param>
        /// <param name="uidlen">标签ID长度</param>
        public RFIDTagInf(uint AIPType, int tagType, uint antID, byte[] uid, byte uidlen)
        {
            TypeCode = tagType;
            UIDRaw = uid;
            // Only the first uidlen bytes are used. For bytes E0 04 with uidlen 2, BitConverter
            // gives "E0-04" and the stored UID is "E004".
            UID = BitConverter.ToString(uid, 0, uidlen).Replace("-", String.Empty);
            string type;

            // A name is chosen only when the protocol code is 1. Any other protocol, or a chip
            // code outside 0 to 9, yields "Unknown Tag". Code 0 is folded into 1, and other codes
            // are kept as passed.
            if (AIPType == 1 && (tagType == 1 || tagType == 0))
            {
                type = "NXP ICODE SLI";
                TypeCode = 1;
            }
            else if (AIPType == 1 && tagType == 2)
            {
                type = "Ti HF-I Plus";
            }
            else if (AIPType == 1 && tagType == 3)
            {
                type = "ST M24LRxx";
            }
            else if (AIPType == 1 && tagType == 4)
            {
                type = "Fujitsu MB89R118C";
            }
            else if (AIPType == 1 && tagType == 5)
            {
                type = "ST M24LR64";
            }
            else if (AIPType == 1 && tagType == 6)
            {
                type = "ST M24LR16E";
            }
            else if (AIPType == 1 && tagType == 7)
            {
                type = "NXP ICODE SLIX";
            }
            else if (AIPType == 1 && tagType == 8)
            {
                type = "Ti HF-I Standard";
            }
            else if (AIPType == 1 && tagType == 9)
            {
                type = "Ti HF-I Pro";
            }
            else
            {
                type = "Unknown Tag";
            }

            AntID = (int)antID;
            Type = type;
            // A fresh zeroed 32-byte buffer, so DataLength is 32. The other constructors leave
            // Data null and DataLength 0.
            Data = new byte[32];
            DataLength = (uint)Data.GetLength(0);
        }

        public RFIDTagInf()
        {
            UID = "Unknow";
        }

        public RFIDTagInf(string id)
        {
            UID = id;
        }
        /// <summary>
        /// 标签ID
        /// </summary>
        /// <remarks>
        /// <see cref="BitConverter.ToString(byte[])"/>
        /// </remarks>
        public string UID { get; set; }

        /// <summary>
        /// 原始标签ID
        /// </summary>
        public byte[] UIDRaw { get; }

        /// <summary>
        /// 标签类型
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        /// 标签类型
        /// </summary>
        public int TypeCode { get; set; }

        /// <summary>
        /// 天线ID
        /// </summary>
        public int AntID { get; }

        /// <summary>
        /// 标签数据体
        /// </summary>
        public byte[] Data { get; set; }

        /// <summary>
        /// 数据体大小
        /// </summary>
        public uint DataLength { get; }

        /// <summary>
        /// 操作句柄
        /// </summary>
        public UIntPtr Handle { get; set; }

        /// <summary>
        /// 操作UID返回结果
        /// </summary>
        public int LastReadStatus { get; set; }

        /// <summary>
        /// 逻辑显示ID
        /// </summary>
        public string DataStrCovert { get; private set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((RFIDTagInf)obj);
        }

        public void GetDish()
        {
            // Decodes the second slot (bytes 4 to 7) and keeps its first six digits, dropping the
            // count.
            DataStrCovert = GetDish(4).Substring(0, 6);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Hashes the same two fields Equals compares. GetDish, SubDish and UpdateFinish
                // all change DataStrCovert, so the hash moves when they run.
                return ((UID != null ? UID.GetHashCode() : 0) * 397) ^
                       (DataStrCovert != null ? DataStrCovert.GetHashCode() : 0);
            }
        }

        /// <summary>
        /// Reads up to three slots at offsets 0, 4 and 8. A slot of 12345602 adds two tags with
        /// DataStrCovert "123456". A slot of 01234500 adds one tag "012345 0.5". A slot starting
        /// with six zeros adds nothing. Every new tag reuses this UID.
        /// </summary>
        public List<RFIDTagInf> GetMuitiDish()
        {
            var list = new List<RFIDTagInf>();
            for (var i = 0; i < 3; i++)
            {
                string dish;
                try
                {
                    dish = GetDish(i * 4);
                    if (dish.Length < 8 && i == 0)
                    {
                        var newtag = new RFIDTagInf(UID)
                        {
                            DataStrCovert = "NULL"
                        };
                        list.Add(newtag);
                    }
                }
                catch (Exception e)
                {
                    // When a slot cannot be read, for example because Data is null, reading stops
                    // and the tags found so far are returned.
                    break;
                }
                if (dish.Length >= 8 && dish.Substring(0, 6) != "000000")
                {
                    for (var j = 0; j < Convert.ToInt32(dish.Substring(6, 2)); j++)
                    {
                        var newtag = new RFIDTagInf(UID) { DataStrCovert = dish.Substring(0, 6) };
                        list.Add(newtag);
                    }
                    if (Convert.ToInt32(dish.Substring(6, 2)) == 0)
                    {
                        var newtag = new RFIDTagInf(UID) { DataStrCovert = dish.Substring(0, 6) + " 0.5" };
                        list.Add(newtag);
                    }
                }
            }
            return list;
        }

        /// <summary>
        /// 从逻辑显示ID中截取菜品的ID
        /// </summary>
        public void SubDish()
        {
            // Keeps the first six characters, so "012345 0.5" becomes "012345". The value must
            // hold at least six characters.
            DataStrCovert = DataStrCovert.Substring(0, 6);
        }

        public override string ToString()
        {
            // The DataString entry is Data in hex up to DataLength. The DataStrCovert entry is
            // Data decoded as ASCII, not the property.
            return $"UID: {UID}, UIDRaw: {UIDRaw}, Type: {Type}, TypeCode: {TypeCode}, AntID: {AntID}, Data: {Data}, DataLength: {DataLength}, Handle: {Handle}, LastReadStatus: {LastReadStatus}, DataString: {BitConverter.ToString(Data, 0, (int)DataLength).Trim()},DataStrCovert:{System.Text.Encoding.ASCII.GetString(Data)}";
        }

        public void UpdateFinish()
        {
            // Decodes the whole buffer as ASCII, removes NUL padding and trims whitespace, so a
            // partly filled 32-byte block yields only its text.
            DataStrCovert = System.Text.Encoding.ASCII.GetString(Data).Replace("\0", string.Empty).Trim();
        }

        protected bool Equals(RFIDTagInf other)
        {
            return string.Equals(UID, other.UID) && string.Equals(DataStrCovert, other.DataStrCovert);
        }

        /// <summary>
        /// Left-pads the decimal form with zeros to eight characters, so 123456 becomes "00123456".
        /// GetDish calls it only for values of at most eight characters.
        /// </summary>
        private string FixZeroLost(byte[] dish)
        {
            var fillzero = "";
            var need = 8 - BitConverter.ToInt32(dish, 0).ToString().Length;
            for (var i = 0; i < need; i++)
            {
                fillzero += "0";
            }
            return (fillzero + BitConverter.ToInt32(dish, 0)).Substring(0, 8);
        }

        private string GetDish(int start)
        {
            // The four bytes are reversed before BitConverter reads them, so on a little-endian
            // host the first byte is the most significant: 00 01 E2 40 gives 123456. Values longer
            // than eight characters are cut to their first eight, so 1234567890 gives "12345678".
            var dish = new ArraySegment<byte>(Data, start, 4).ToArray();
            Array.Reverse(dish);
            if (BitConverter.ToInt32(dish, 0).ToString().Length > 8)
            {
                return BitConverter.ToInt32(dish, 0).ToString().Substring(0, 8);
            }
            return FixZeroLost(dish);
        }

        /// <summary>   
        /// Uid比较器    
        /// </summary>   
        private sealed class UidEqualityComparer : IEqualityComparer<RFIDTagInf>
        {
            public bool Equals(RFIDTagInf x, RFIDTagInf y)
            {
                // The null and type checks run before UID is compared, so two nulls match and a
                // null never matches a tag.
                if (ReferenceEquals(x, y)) return true;
                if (ReferenceEquals(x, null)) return false;
                if (ReferenceEquals(y, null)) return false;
                if (x.GetType() != y.GetType()) return false;
                return string.Equals(x.UID, y.UID);
            }

            public int GetHashCode(RFIDTagInf obj)
            {
                return obj.UID?.GetHashCode() ?? 0;
            }
        }
    }
}

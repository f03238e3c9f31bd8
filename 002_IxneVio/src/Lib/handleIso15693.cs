/*
 * Structs with sequential layout and 4-byte packing that mirror native memory for ISO 15693
 * pass-through, inventory, block and UID operations. Each struct starts with a HFREADER_OPRESULT
 * and keeps its buffers as fixed inline byte arrays, so a struct's size never changes with the
 * counts it carries.
 */
using System;
using System.Runtime.InteropServices;

namespace IxneVio.Lib
{
    //透传
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct ISO15693_DTU
    {
        public HFREADER_OPRESULT result;
        public UInt32 txLen;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
        public byte[] txFrame;
        public UInt32 rxLen;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
        public byte[] rxFrame;
        public UInt32 timeout;
    };

    //盘点
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct ISO15693_IMOP
    {
        public HFREADER_OPRESULT result;
        public UInt32 ant;
        public UInt32 mode;
        public UInt32 tagNum;
        /// <summary>
        /// 128 * 8 gives 1024 inline bytes, room for 128 eight-byte slots.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128 * 8)]
        public byte[] uid;
        public UInt32 blockNum;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public byte[] blockAddr;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] opBlockResult;
        /// <summary>
        /// 128 * 128 gives 16384 inline bytes, the largest buffer here, so this struct is heavy to
        /// copy.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128 * 128)]
        public byte[] block;
        public UInt32 timeout;
    };

    //读
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct ISO15693_BLOCKPARAM
    {
        public HFREADER_OPRESULT result;
        /// <summary>
        /// A 128-byte block buffer comes before addr and num.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 128)]
        public byte[] block;
        public UInt32 addr;
        public UInt32 num;
    };

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct ISO15693_UIDPARAM
    {
        /// <summary>
        /// A 200-byte uid buffer comes before the remainNum and num counts.
        /// </summary>
        public HFREADER_OPRESULT result;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 200)]
        public byte[] uid;
        public UInt32 remainNum;
        public UInt32 num;
    };

}

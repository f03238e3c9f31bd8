/*
 * Structs with sequential layout and 4-byte packing that mirror native memory for ISO 14443B
 * operations. Each struct starts with a HFREADER_OPRESULT and stores its buffers as fixed inline
 * byte arrays, so the struct's size stays the same whatever the data.
 */
using System;
using System.Runtime.InteropServices;

namespace IxneVio.Lib
{
    //固定帧长透传
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct ISO14443B_DTU
    {
        public HFREADER_OPRESULT result;
        public UInt32 txLen;
        /// <summary>
        /// The frame is marshalled inline as exactly 255 bytes, so this slot is the same size
        /// whatever txLen holds.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
        public byte[] txFrame;
        public UInt32 rxLen;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)]
        public byte[] rxFrame;
        public UInt32 timeout;
    };

    // 检索卡片,返回卫星卡UID
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct ISO14443B_INFO
    {
        public HFREADER_OPRESULT result;
        /// <summary>
        /// pupi, appField and protocol each take four inline bytes, one after another, after
        /// result.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] pupi;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] appField;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] protocol;
    };
}

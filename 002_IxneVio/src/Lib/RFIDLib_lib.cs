/*
 * Managed mirrors of native reader structures, laid out sequentially with 4-byte packing so field
 * order, offsets and inline array sizes line up when the structs are passed through P/Invoke.
 * HFREADER_OPRESULT is the first field of most of them, and ISO14443A_UID is nested inside the ISO
 * 14443A parameter blocks. Each ByValArray field is marshaled inline as SizeConst elements, so
 * reordering fields or changing a size shifts every later offset.
 */
using System.Runtime.InteropServices;

namespace IxneVio.Lib
{
    /// <summary>
    /// Offsets with Pack 4: result takes 0 to 20, txLen 20, txFrame 24 to 279 plus one pad byte,
    /// rxLen 280, rxFrame 284 to 539 plus one pad byte, and timeout 540, for 544 bytes in all.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct FELICA_DTU
    {
        public HFREADER_OPRESULT result;
        public uint txLen;
        /// <summary>
        /// Allocate each such array with its SizeConst length before passing the struct in.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)] public byte[] txFrame;
        public uint rxLen;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)] public byte[] rxFrame;
        public uint timeout;
    }

    /// <summary>
    /// Holds 160 inline uid bytes followed by two counters.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct FELICA_UIDPARAM
    {
        public HFREADER_OPRESULT result;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 160)] public byte[] uid;
        public uint remainNum;
        public uint num;
    }

    /// <summary>
    /// Two 16320-byte arrays plus a uint make 32644 bytes, which are copied on every marshal.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct HFREADER_ACTIVEFRAME
    {
        public uint num;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16320)] public byte[] uid;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 16320)] public byte[] frame;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct HFREADER_CONFIG
    {
        public HFREADER_OPRESULT result;
        public uint workMode;
        public uint readerAddr;
        public uint cmdMode;
        public uint afiCtrl;
        public uint uidSendMode;
        public uint tagStatus;
        public uint baudrate;
        public uint beepStatus;
        public uint afi;
    }

    /// <summary>
    /// The byte cmd is followed by three padding bytes so txLen sits at offset 4, and the struct
    /// totals 528 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct HFREADER_DTUFRAME
    {
        public byte cmd;
        public uint txLen;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)] public byte[] txFrame;
        public uint rxLen;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)] public byte[] rxFrame;
        public uint timeout;
    }

    /// <summary>
    /// Carries no HFREADER_OPRESULT. Its size is 4 + 255 + 1 pad + 4 + 255 + 1 pad = 520 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct HFREADER_FRAME
    {
        public uint txLen;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)] public byte[] txFrame;
        public uint rxLen;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)] public byte[] rxFrame;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct HFREADER_IO
    {
        public HFREADER_OPRESULT result;
        public uint out1State;
        public uint out1Frequent;
        public uint out1Cycle;
        public uint out2State;
        public uint out2Frequent;
        public uint out2Cycle;
        public uint relayState;
        public uint relayFrequent;
        public uint relayCycle;
        public uint in1;
        public uint in2;
        public uint in3;
        public uint in4;
    }

    /// <summary>
    /// Five uints, 20 bytes, with no arrays, so its managed and native layouts are identical.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct HFREADER_OPRESULT
    {
        public uint srcAddr;
        public uint targetAddr;
        public uint flag;
        public uint errType;
        public uint t;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct HFREADER_VERSION
    {
        public HFREADER_OPRESULT result;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)] public byte[] type;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)] public byte[] sv;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50)] public byte[] hv;
    }

    /// <summary>
    /// Holds a 6-byte key and a 208-byte inline block buffer, with addr and num after them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct ISO14443A_BLOCKPARAM
    {
        public HFREADER_OPRESULT result;
        public ISO14443A_UID uid;
        public uint keyType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)] public byte[] key;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 208)] public byte[] block;
        public uint addr;
        public uint num;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct ISO14443A_DTU
    {
        public HFREADER_OPRESULT result;
        public ISO14443A_UID uid;
        public uint txBit;
        public uint txLen;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)] public byte[] txFrame;
        public uint rxBit;
        public uint rxLen;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)] public byte[] rxFrame;
        public uint timeout;
    }

    /// <summary>
    /// Nine ints, 36 bytes, with no arrays or nested structs, so no field conversion is needed when
    /// it is marshaled.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct ISO14443A_IMINFO
    {
        public int opMode;
        public int blockIndex;
        public int uidLen;
        public int tempr;
        public int paTempr;
        public int noise;
        public int signal;
        public int sofLv;
        public int antIndex;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct ISO14443A_IMPARAM
    {
        public HFREADER_OPRESULT result;
        public ISO14443A_UID uid;
        public uint antNum;
        public uint antWorkTime;
        public uint opMode;
        public uint opTimeout;
        public uint blockAddr;
        public uint blockNum;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 1024)] public byte[] block;
    }

    /// <summary>
    /// txFrame comes before txLen here, the reverse of ISO14443A_DTU, and this order must match the
    /// native struct.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct ISO14443A_OPPARAM
    {
        public HFREADER_OPRESULT result;
        public ISO14443A_UID uid;
        public uint keyType;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)] public byte[] key;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)] public byte[] txFrame;
        public uint txLen;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 255)] public byte[] rxFrame;
        public uint rxLen;
    }

    /// <summary>
    /// Three uints (12 bytes) plus a 10-byte uid give 22 bytes, padded to 24 by the 4-byte
    /// alignment.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct ISO14443A_UID
    {
        public uint type;
        public uint len;
        public uint sak;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)] public byte[] uid;
    }

    /// <summary>
    /// Fifteen inline 24-byte UID structs occupy offsets 20 to 380, then remainNum at 380 and num
    /// at 384, for 388 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 4)]
    public struct ISO14443A_UIDPARAM
    {
        public HFREADER_OPRESULT result;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 15)] public ISO14443A_UID[] uid;
        public uint remainNum;
        public uint num;
    }
}

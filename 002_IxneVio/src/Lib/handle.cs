using System;
using System.Runtime.InteropServices;

namespace IxneVio.Lib
{
    /// <summary>
    /// Native callback signature; a delegate passed to unmanaged code must stay referenced for as
    /// long as the library may call it, or the collector can free it.
    /// </summary>
    public  delegate void RFIDLIB_EVENT_CALLBACK(UIntPtr wparam, UIntPtr lparam);
    //-------------------------------------------------------------------
    //通用数据包结构（用作回波）
    public struct OGeneralCmdType
    {
        /// <summary>
        /// 发送地址
        /// </summary>
        public uint SrcAddr;//发送地址
        /// <summary>
        /// 目的地址
        /// </summary>
        public uint TargetAddr;//目的地址
        /// <summary>
        /// 指示操作是否成功完成，1为操作成功完成，0为操作失败
        /// </summary>
        public uint Flag;//指示操作是否成功完成，1为操作成功完成，0为操作失败
        /// <summary>
        /// 出错信息类型
        /// </summary>
        public uint ErrType;//出错信息类型
    };
    //------------------------------------------------------------------
    //回波包结构（用作设置波特率）
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct OGeneralInfoOutputType
    {
        /// <summary>
        /// 发送地址
        /// </summary>
        public uint SrcAddr;//发送地址
        /// <summary>
        /// 目的地址
        /// </summary>
        public uint TargetAddr;//目的地址
        /// <summary>
        /// 命令
        /// </summary>
        public uint Cmd;//命令
        /// <summary>
        /// ISO14443A卡的UID
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
        public byte[] uidArr;//ISO14443A卡的UID
        /// <summary>
        /// 输出数据
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] dataArr;//输出数据
    };
    //------------------------------------------------------------------
    //回波包集合
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct OGeneralInfoOutputPackageType
    {
        /// <summary>
        /// 回波包个数
        /// </summary>
        public uint cmdSum;
        /// <summary>
        /// 回波包
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 256)]
        public OGeneralInfoOutputType[] cmdArr;
    };
    //-------------------------------------------------------------------
    //回波包结构（请求卡）
    public struct OFindInterfaceEventType
    {
        /// <summary>
        /// 发送地址
        /// </summary>
        public uint SrcAddr;//发送地址
        /// <summary>
        /// 目的地址
        /// </summary>
        public uint TargetAddr;//目的地址
        /// <summary>
        /// ISO14443A Card 的型号
        /// </summary>
        public uint IN1;
        /// <summary>
        /// ISO14443A Card的UID首字节
        /// </summary>
        public uint IN2;
        /// <summary>
        /// ISO14443A Card的SAK字节
        /// </summary>
        public uint IN3;
        /// <summary>
        /// 备用
        /// </summary>
        public uint IN4;
    };
    //-------------------------------------------------------------------
    //回波包结构(寻卡，防撞)
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct OGetUIDInFieldType
    {
        /// <summary>
        /// 发送地址
        /// </summary>
        public uint SrcAddr;//发送地址
        /// <summary>
        /// 目的地址
        /// </summary>
        public uint TargetAddr;//目的地址
        /// <summary>
        /// 识别到UID个数
        /// </summary>
        public uint UIDSum;//识别到UID个数
        /// <summary>
        /// 识别到UID
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 100 * 8)]
        public byte[] UIDArr;//识别到UID
        /// <summary>
        /// 保留
        /// </summary>
        public uint remainUIDSum;//保留
    };
    //-------------------------------------------------------------------
    //回波包结构(读块)
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct OReadBlockType
    {
        /// <summary>
        /// 发送地址
        /// </summary>
        public uint SrcAddr;//发送地址
        /// <summary>
        /// 目的地址
        /// </summary>
        public uint TargetAddr;//目的地址
        /// <summary>
        /// 读出数据
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 4)]
        public byte[] BlockData;//读出数据
        /// <summary>
        /// 1为操作成功完成，0为操作失败
        /// </summary>
        public uint Flag;//1为操作成功完成，0为操作失败
        /// <summary>
        /// 错误类型
        /// </summary>
        public uint ErrType;//错误类型
    };
    //-------------------------------------------------------------------
    //回波包结构(读多块块)
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct OReadMBlockType
    {
        /// <summary>
        /// 发送地址
        /// </summary>
        public uint SrcAddr;//发送地址
        /// <summary>
        /// 目的地址
        /// </summary>
        public uint TargetAddr;//目的地址
        /// <summary>
        /// 读出块个数
        /// </summary>
        public uint BlockSum;//读出块个数
        /// <summary>
        /// Room for 50 blocks of 8 bytes each, 400 bytes in total; only the first BlockSum blocks
        /// hold read data.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 50 * 8)]
        public byte[] BlockDataArr;
        /// <summary>
        /// 1为操作成功完成，0为操作失败
        /// </summary>
        public uint Flag;//1为操作成功完成，0为操作失败
        /// <summary>
        /// 操作失败的错误类型
        /// </summary>
        public uint ErrType;//错误类型
    };
}

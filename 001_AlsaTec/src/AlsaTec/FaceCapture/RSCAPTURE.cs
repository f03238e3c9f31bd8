using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Timers;

namespace AlsaTec.FaceCapture
{
    public enum ImageFormat
    {
        XPF_PIX_FORMAT_GRAY = 0,
        XPF_PIX_FORMAT_BGR888,
        XPF_PIX_FORMAT_NV21,
        XPF_PIX_FORMAT_BGRA8888,
        XPF_PIX_FORMAT_NV12,
        XPF_PIX_FORMAT_YUV_I420,
        XPF_PIX_FORMAT_YV12,
        XPF_PIX_FORMAT_YUV_422P,
        XPF_PIX_FORMAT_BIN_JPEG,/*binary format JPEG*/
        XPF_PIX_FORMAT_BIN_PNG,/*binary format PNG*/
    };

    /// <summary>
    /// Sequential layout keeps field order identical to the native struct, so fields must not be
    /// reordered or inserted.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct LPXImage
    {
        public int nWidth;  /* width of image */
        public int nHeight; /* height of image */
        /// <summary>
        /// Pitch is the byte stride of one row and can exceed width, so row offsets must use pitch,
        /// not width.
        /// </summary>
        public int nPitch;  /* Stride of image-->  for some image, the pitch may not equal to width */
        public ImageFormat nFormat;    //pixel image  format   XPixImageFormat
        public int nBufLength;       //buffer length
        public IntPtr pData;          //pointer of image data buffer
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct RSCapResult
    {
        public int version;
        /// <summary>
        /// ByValTStr with SizeConst 16 reserves a fixed 16-character inline buffer; longer native
        /// text is cut off.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string uuid;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string capture_at; //timestamp
        public int img_width;
        public int img_height;
        public int face_count; //number of faces.
        /// <summary>
        /// The native side always reserves room for 10 face records; entries past face_count hold
        /// no meaningful data.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10, ArraySubType = UnmanagedType.Struct)]
        public AlsaTec.FaceCapture.RSFaceOutInfo[] faces; //face info
    };

    [StructLayout(LayoutKind.Sequential)]
    public struct RSFaceOutInfo
    {
        public int track_id;
        public int face_left;
        public int face_top;
        public int face_width;
        public int face_height;
        public int face_age;
        public int face_gender;
        public int face_liveness;
        public float face_score;
        public float face_front;
        public float face_blur;
        public float confidence_value; //confidence value
        public int feature_available; //1: feature is available; other: it's not available
        /// <summary>
        /// Fixed at 512 floats inline, so each face record carries 2048 bytes of feature data
        /// whether used or not.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 512)]
        public float[] feature; //feature data (it dosen't finished). Only tack_id>100 && feature_available==1 ,for example capture image.
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 20)]
        public int[] reserverd;    //reserved field
    };

    /// <summary>
    /// StdCall must match the native export; keep a live reference to the delegate while native
    /// code may call it.
    /// </summary>
    [UnmanagedFunctionPointer(CallingConvention.StdCall)]
    public delegate int CapFrameCallBackFun(IntPtr obj, IntPtr imgArr, IntPtr capResult);

    /// <summary>
    /// 摄像头状态
    /// </summary>
    public enum E_CAMERA_STATE
    {
        进行中 = 0,
        成功 = 1,
        失败 = 2
    }
}

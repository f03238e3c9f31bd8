/*
 * StartFaceCapture calls the inherited native init, callback registration and start in that order,
 * stopping at the first nonzero code and returning it. Unit uninitialises when a handle exists.
 * TypeConver copies the structures and byte buffers that native pointers refer to into managed
 * values for use in the frame callback.
 */
using System;

namespace AlsaTec.FaceCapture
{
    /// <summary>
    /// 人脸抓拍 SDK(FaceCapture.dll)的一次会话：初始化、登记帧回调、启动；Unit 结束会话。
    /// StartFaceCapture 非 0 表示摄像头未能打开(驱动不存在时为 -1)
    /// </summary>
    public class FaceCaptureSDK : FaceCaptureDll
    {
        private IntPtr rsHandle = IntPtr.Zero;
        /// <summary>
        /// Held in a field so the delegate stays referenced while native code can still call it.
        /// </summary>
        private CapFrameCallBackFun callBack;
        private int imageWidth;
        private int imageHeight;

        public FaceCaptureSDK(CapFrameCallBackFun callBack, int imageWidth, int imageHeight)
        {
            this.callBack = callBack;
            this.imageWidth = imageWidth;
            this.imageHeight = imageHeight;
        }

        public int StartFaceCapture(IntPtr obj)
        {
            try
            {
                // Each later call runs only if the previous one returned 0.
                int ret = rsFaceCaptureInit(out rsHandle, imageWidth, imageHeight);
                if (ret == 0) ret = rsFaceSetCaptureFrameCallback(rsHandle, callBack, obj);
                if (ret == 0) ret = rsFaceCaptureStart(rsHandle);
                return ret;
            }
            catch (DllNotFoundException ex)
            {
                Log.WriteLog("FaceCaptureSDK StartFaceCapture():\r\n" + ex.Message);
                return -1;
            }
        }

        /// <summary>
        /// 结束会话，返回是否已关闭
        /// </summary>
        public bool Unit()
        {
            // A zero handle counts as already closed.
            if (rsHandle == IntPtr.Zero) return true;
            return rsFaceCaptureUnInit(out rsHandle) == 0;
        }
    }

    /// <summary>
    /// SDK 回调中本机指针到托管数据的转换
    /// </summary>
    public static class TypeConver
    {
        public static LPXImage ToLPXImage(IntPtr ptr)
        {
            return (LPXImage)System.Runtime.InteropServices.Marshal.PtrToStructure(ptr, typeof(LPXImage));
        }

        public static RSCapResult ToRSCapResult(IntPtr ptr)
        {
            return (RSCapResult)System.Runtime.InteropServices.Marshal.PtrToStructure(ptr, typeof(RSCapResult));
        }

        public static byte[] ToByteArray(IntPtr ptr, int length)
        {
            // Copies exactly length bytes, so the caller must know the native buffer holds that
            // many.
            byte[] data = new byte[length];
            System.Runtime.InteropServices.Marshal.Copy(ptr, data, 0, length);
            return data;
        }
    }
}

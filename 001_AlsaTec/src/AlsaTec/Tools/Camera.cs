/*
 * Wraps AForge DirectShow capture for the app. It lists camera names, maps a name to its device
 * moniker, lists resolutions, and starts, stops and snapshots a VideoSourcePlayer. The shared
 * Instance holds one player set through SetSourcePlayer, and the parameterless overloads act on
 * that player. The connect path reads the device name and resolution index saved in local
 * settings. Call SetSourcePlayer before the parameterless ConnectVideoDevice, DisconnectDevice or
 * TakePhoto, which otherwise return an error message, do nothing or return null.
 */
using System;
using System.Collections.Generic;
using AForge.Video.DirectShow;
using AForge.Video;
using AForge.Controls;
using System.Drawing;

namespace AlsaTec.Tools
{
    /// <summary>
    /// 摄像头操作
    /// </summary>
    public class Camera
    {
        /// <summary>
        /// 单例对象
        /// </summary>
        public static Camera Instance = new Camera();
        /// <summary>
        /// 播放控件
        /// </summary>
        VideoSourcePlayer vsPlayer;
        /// <summary>
        /// 设置界面播放控件
        /// </summary>
        /// <param name="sourcePlayer"></param>
        public void SetSourcePlayer(VideoSourcePlayer sourcePlayer)
        {
            vsPlayer = sourcePlayer;
        }
        /// <summary>
        /// 获取摄像头设备名称列表
        /// </summary>
        /// <returns></returns>
        public List<string> GetDeviceNameList()
        {
            List<string> deviceName = new List<string>();
            // Devices are enumerated again on each call, so the list reflects the cameras present
            // at that moment.
            FilterInfoCollection videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            foreach (FilterInfo device in videoDevices)
            {
                deviceName.Add(device.Name);
            }

            return deviceName;
        }
        /// <summary>
        /// 获取指定设备名的Moniker
        /// </summary>
        /// <param name="deviceName"></param>
        /// <returns></returns>
        public string GetMonikerString(string deviceName)
        {
            string monikerString = "";
            FilterInfoCollection videoDevices = new FilterInfoCollection(FilterCategory.VideoInputDevice);
            foreach (FilterInfo device in videoDevices)
            {
                // The first device whose name matches exactly is used. With no match the result
                // stays an empty string, which GetVideoDevice still passes to the
                // VideoCaptureDevice constructor.
                if (Object.Equals(device.Name, deviceName))
                {
                    monikerString = device.MonikerString;
                    break;
                }
            }

            return monikerString;
        }
        /// <summary>
        /// 创建指定设备VideoCaptureDevice
        /// </summary>
        /// <param name="deviceName"></param>
        /// <returns></returns>
        public VideoCaptureDevice GetVideoDevice(string deviceName)
        {
            // Each call builds a new device object; nothing is cached between calls.
            return new VideoCaptureDevice(GetMonikerString(deviceName));
        }    
        /// <summary>
        /// 获取指定设备支持的分辨率
        /// </summary>
        /// <param name="deviceName">设备名</param>
        /// <returns></returns>
        public List<string> GetDeviceResolution(string deviceName)
        {
            List<string> resolutionList = new List<string>();
            VideoCaptureDevice videoDevice = GetVideoDevice(deviceName);

            VideoCapabilities[] videoCapabilities = videoDevice.VideoCapabilities;
            foreach (VideoCapabilities stream in videoCapabilities)
            {
                // Entries follow the order of VideoCapabilities, so a list position is the
                // resolution index that ConnectVideoDevice and the saved Resolution setting
                // expect. For example, the text "640 x 480".
                resolutionList.Add(string.Format("{0} x {1}", stream.FrameSize.Width, stream.FrameSize.Height));
            }

            return resolutionList;
        }
        /// <summary>
        /// 在预先设置的播放空间连接并播放保存的设备
        /// </summary>
        /// <param name="errorMsg">错误消息</param>
        /// <returns>连接是否成功</returns>
        public bool ConnectVideoDevice(out string errorMsg)
        {
            if (object.Equals(vsPlayer, null))
            {
                errorMsg = "未指定播放设备";
                return false;
            }

            return ConnectVideoDevice(vsPlayer, out errorMsg);
        }
        /// <summary>
        /// 使用已配置的设备在指定播放空间播放（优先播放本地连接补档的设备）        
        /// </summary>
        /// <param name="sourcePlayer">播放控件</param>
        /// <param name="errorMsg">错误消息</param>
        /// <returns>连接是否成功</returns>
        public bool ConnectVideoDevice(VideoSourcePlayer sourcePlayer, out string errorMsg)
        {
            if (string.IsNullOrWhiteSpace(GetSavedDeviceName))
            {
                errorMsg = "未指定摄像头设备";
                return false;
            }

            return ConnectVideoDevice(GetSavedDeviceName, GetSavedResolutuinIndex, sourcePlayer, out errorMsg);
        }

        /// <summary>
        /// 连接并播放指定的设备
        /// </summary>
        /// <param name="deviceName">设备名</param>
        /// <param name="resolutionIndex">设备分辨率配置</param>
        /// <param name="sourcePlayer">播放控件</param>
        /// <param name="errorMsg">错误信息</param>
        /// <returns></returns>
        public bool ConnectVideoDevice(string deviceName, int resolutionIndex, VideoSourcePlayer sourcePlayer, out string errorMsg)
        {
            bool connectResult = false;
            errorMsg = "";
            VideoCaptureDevice videoDevice = GetVideoDevice(deviceName);           

            VideoCapabilities[] videoCapabilities = videoDevice.VideoCapabilities;
            // The index must fall within the capabilities. For example, with 3 capabilities the
            // indices 0 to 2 are accepted, and 3 fails with the missing-resolution message.
            if (videoCapabilities.Length >= resolutionIndex + 1)
            {
                videoDevice.VideoResolution = videoCapabilities[resolutionIndex];
            }
            else
            {
                errorMsg = "未找到指定设备的分辨率";
                return connectResult;
            }

            sourcePlayer.VideoSource = videoDevice;
            sourcePlayer.Start();
            return true;
        }

        /// <summary>
        /// 断开指定播放设备的显示
        /// </summary>
        /// <param name="sourcePlayer">指定播放器</param>
        public void DisconnectDevice(VideoSourcePlayer sourcePlayer)
        {
            if (!Object.Equals(sourcePlayer.VideoSource, null))
            {
                // WaitForStop blocks until capture has ended before the source is detached, so a
                // later connect starts from a stopped player.
                sourcePlayer.SignalToStop();
                sourcePlayer.WaitForStop();
                sourcePlayer.VideoSource = null;
            }
        }
        /// <summary>
        /// 断开预设置播放设备的显示
        /// </summary>
        public void DisconnectDevice()
        {
            if (!Object.Equals(vsPlayer, null))
            {
                DisconnectDevice(vsPlayer);
            }
        }

        /// <summary>
        /// 对指定的播放设备进行当前帧照片抓取
        /// </summary>
        /// <param name="sourcePlayer">播放器</param>
        /// <returns></returns>
        public Bitmap TakePhoto(VideoSourcePlayer sourcePlayer)
        {
            // Null comes back when no video source is attached to the player.
            if (!Object.Equals(sourcePlayer.VideoSource, null))
                return sourcePlayer.GetCurrentVideoFrame();

            return null;
        }

        /// <summary>
        /// 对预设置的播放设备进行当前帧照片抓取
        /// </summary>
        /// <returns></returns>
        public Bitmap TakePhoto()
        {
            if (!Object.Equals(vsPlayer, null))
                return vsPlayer.GetCurrentVideoFrame();

            return null;
        }

        /// <summary>
        /// 获取已保存的设备名
        /// </summary>
        public string GetSavedDeviceName
        {
            get {
                // An empty CameraName means no camera has been chosen, and ConnectVideoDevice then
                // fails with the no-device message.
                return Common.getLocalSettings("CameraName", "");
            }
        }

        /// <summary>
        /// 获取已保存的分辨率配置
        /// </summary>
        public int GetSavedResolutuinIndex
        {
            get {
                string resolutuinIndex = Common.getLocalSettings("Resolution", "0");
                int num;
                // A missing or non-numeric Resolution setting falls back to 0, the first listed
                // resolution.
                if (!int.TryParse(resolutuinIndex, out num))
                {
                    num = 0;
                }

                return num;
            }
        }

    }
}

// Stand-in for AForge.NET's AForge.Video, AForge.Video.DirectShow and AForge.Controls (camera capture
// through DirectShow). DirectShow does not exist here, so the device list is always empty, a capture
// device has no capabilities and a player never has a frame. Only the members the program calls.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace AForge.Video
{
    public interface IVideoSource
    {
        void Start();
        void SignalToStop();
        void WaitForStop();
    }
}

namespace AForge.Video.DirectShow
{
    public static class FilterCategory
    {
        public static readonly Guid VideoInputDevice = new Guid(0x860BB310, 0x5D01, 0x11D0, 0xBD, 0x3B, 0x00, 0xA0, 0xC9, 0x11, 0xCE, 0x86);
    }

    public class FilterInfo
    {
        public string Name { get; }
        public string MonikerString { get; }
    }

    /// <summary>DirectShow filters of a category: none here.</summary>
    public class FilterInfoCollection : List<FilterInfo>
    {
        public FilterInfoCollection(Guid category) { }
    }

    public class VideoCapabilities
    {
        public Size FrameSize { get; set; }
    }

    public class VideoCaptureDevice : AForge.Video.IVideoSource
    {
        public VideoCaptureDevice(string deviceMoniker) { }
        /// <summary>No device answers here, so it reports no capabilities.</summary>
        public VideoCapabilities[] VideoCapabilities { get { return new VideoCapabilities[0]; } }
        public VideoCapabilities VideoResolution { get; set; }
        public void Start() { }
        public void SignalToStop() { }
        public void WaitForStop() { }
    }
}

namespace AForge.Controls
{
    public class VideoSourcePlayer : System.Windows.Forms.Control
    {
        public AForge.Video.IVideoSource VideoSource { get; set; }
        public void Start()
        {
            if (VideoSource != null) VideoSource.Start();
        }
        public void SignalToStop()
        {
            if (VideoSource != null) VideoSource.SignalToStop();
        }
        public void WaitForStop()
        {
            if (VideoSource != null) VideoSource.WaitForStop();
        }
        /// <summary>No frame ever arrives from a device here.</summary>
        public Bitmap GetCurrentVideoFrame()
        {
            return null;
        }
    }

    public class PictureBox : System.Windows.Forms.PictureBox
    {
    }
}

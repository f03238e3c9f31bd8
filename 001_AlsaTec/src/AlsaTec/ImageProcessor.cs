/*
 * Saves a bitmap as JPEG at the given path. Any exception is logged and turned into false, so
 * callers check the result.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace AlsaTec
{
    public class ImageProcessor
    {
        /// <summary>
        /// 图片存为 JPEG 文件, 出错时记日志并返回 false
        /// </summary>
        public static bool SaveImage(Bitmap bitmap, string filePath)
        {
            try
            {
                // Always JPEG, whatever extension filePath has.
                bitmap.Save(filePath, ImageFormat.Jpeg);
                return true;
            }
            catch (Exception ex)
            {
                Log.WriteLog("ImageProcessor SaveImage():" + filePath + "\r\n" + ex.ToString());
                return false;
            }
        }
    }
}

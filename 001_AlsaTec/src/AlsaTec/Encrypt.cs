/*
 * Small helpers: GetTimeStamp forwards to Common.GetTimeStamp, and getmd5 gives the MD5 of UTF-8
 * text.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace AlsaTec
{
    public class Encrypt
    {
        public static string GetTimeStamp(DateTime time)
        {
            return Common.GetTimeStamp(time);
        }

        /// <summary>
        /// UTF-8 文本的 MD5(小写十六进制); length 为 16 时取中间 16 位
        /// </summary>
        public static string getmd5(string str, int length)
        {
            using (MD5 md5 = MD5.Create())
            {
                StringBuilder sb = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(str)))
                    sb.Append(b.ToString("x2"));
                // The hex string has 32 characters. A length of 16 takes characters 8 through 23;
                // any other length returns all 32.
                return length == 16 ? sb.ToString(8, 16) : sb.ToString();
            }
        }
    }
}

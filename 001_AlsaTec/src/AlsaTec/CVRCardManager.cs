/*
 * Reads a second-generation ID card through the reader's native library and returns the result as
 * a JSON string. ReadCVRCard finds the reader by trying each USB port in turn, then authenticates
 * and reads the card. It copies six text fields through the shared read helper before closing the
 * port. Every outcome, including a missing DLL, comes back as a serialized HandleResult rather
 * than an exception.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;

namespace AlsaTec
{
    /// <summary>
    /// 二代身份证读取，经阅读器驱动 termb.dll（USB 端口 1001-1016）。
    /// 返回 HandleResult 的 JSON：成功时 Data 为姓名、性别、民族、出生日期、地址、身份证号
    /// </summary>
    public class CVRCardManager
    {
        private const string dllName = "termb.dll";
        [DllImport(dllName)] private static extern int CVR_InitComm(int port);
        [DllImport(dllName)] private static extern int CVR_Authenticate();
        [DllImport(dllName)] private static extern int CVR_Read_Content(int active);
        [DllImport(dllName)] private static extern int CVR_CloseComm();
        [DllImport(dllName)] private static extern int GetPeopleName(byte[] buf, ref int len);
        [DllImport(dllName)] private static extern int GetPeopleSex(byte[] buf, ref int len);
        [DllImport(dllName)] private static extern int GetPeopleNation(byte[] buf, ref int len);
        [DllImport(dllName)] private static extern int GetPeopleBirthday(byte[] buf, ref int len);
        [DllImport(dllName)] private static extern int GetPeopleAddress(byte[] buf, ref int len);
        [DllImport(dllName)] private static extern int GetPeopleIDCode(byte[] buf, ref int len);

        /// <summary>
        /// Matches the signature of all six GetPeople functions, so read can take any of them.
        /// </summary>
        private delegate int GetField(byte[] buf, ref int len);

        public static string ReadCVRCard()
        {
            HandleResult result = new HandleResult();
            try
            {
                // Ports are tried in order and the first that returns 1 is used; if all 16 fail,
                // the loop leaves port at 1017.
                int port = 1001;
                while (port <= 1016 && CVR_InitComm(port) != 1) port++;
                if (port > 1016)
                {
                    result.Message = "未能连接身份证阅读器";
                    return Common.ToJsonString(result);
                }
                // The inner try closes the port opened above on every path, including early
                // returns and exceptions.
                try
                {
                    // Both calls must return 1; the content read runs only after authentication
                    // succeeds.
                    if (CVR_Authenticate() != 1 || CVR_Read_Content(1) != 1)
                    {
                        result.Message = "未能读取身份证，请重新放卡";
                        return Common.ToJsonString(result);
                    }
                    Dictionary<string, string> card = new Dictionary<string, string>();
                    card["Name"] = read(GetPeopleName);
                    card["Sex"] = read(GetPeopleSex);
                    card["Nation"] = read(GetPeopleNation);
                    card["Birthday"] = read(GetPeopleBirthday);
                    card["Address"] = read(GetPeopleAddress);
                    card["IDCode"] = read(GetPeopleIDCode);
                    result.Data = card;
                    // ResultCode is set to 0 only here, after all six fields were copied.
                    result.ResultCode = 0;
                }
                finally
                {
                    CVR_CloseComm();
                }
            }
            catch (Exception ex)
            {
                Log.WriteLog("CVRCardManager ReadCVRCard():\r\n" + ex.ToString());
                // A missing native library gets its own short message; any other error passes its
                // exception message on.
                result.Message = ex is DllNotFoundException ? "缺少dll" : ex.Message;
            }
            return Common.ToJsonString(result);
        }

        private static string read(GetField field)
        {
            // len goes in as the buffer size and comes back as the byte count the driver reports.
            byte[] buf = new byte[128];
            int len = buf.Length;
            field(buf, ref len);
            // The reported length is clamped to 0-128 before decoding, and leading or trailing
            // NULs and spaces are trimmed.
            return Encoding.GetEncoding("GB2312").GetString(buf, 0, Math.Max(0, Math.Min(len, buf.Length))).Trim('\0', ' ');
        }
    }
}

/*
 * Checks a hardware dongle at startup and shuts the WPF application down when any step fails. The
 * expected value is the uppercase hex MD5 of name wrapped between two fixed digit strings, encoded
 * with ShardUtility.GetEncoding(). The dongle is located by product id, opened, and its developer
 * PIN verified. Then 32 bytes are read at offset 7256 and compared as text with that hash. Each
 * failure shows its own message box and calls Application.Current.Shutdown, and the method returns
 * to its caller in every case.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Windows;
using IxneVio.Lib;
using IxneVio.Tools.Enums;
using IxneVio.Tools;

namespace IxneVio.Biz
{
    /// <summary>
    /// 锁管理器类
    /// </summary>
   public static class DongleManager
    {
        /// <summary>
        /// 过程函数
        /// </summary>
        /// <param name="name">公司名</param>
        public static void VerifyDongle(string name)
        {
            string szHash = "246341"+name+"382567";
            byte[] myData = ShardUtility.GetEncoding().GetBytes(szHash);
            byte[] myHash = MD5.Create().ComputeHash(myData, 0, myData.Length);
            // MD5 gives 16 bytes, i.e. 32 hex characters, matching the 32-byte buffer read below.
            string value = BitConverter.ToString(myHash).Replace("-",string.Empty);
            string szPid = "AB4DF483";
            string szDevPin = "YOUR_DONGLE_DEV_PIN";
            int nCount = 0;
            uint nHandle = 0;
            int nFlag = 0;
            byte[] Buff = new byte[32];
            // A nonzero return and a zero device count are both treated as no dongle present.
            if ((RY3Lib.RY3_Find(szPid, ref nCount) == 0) && (nCount > 0))
            {
                if (RY3Lib.RY3_Open(ref nHandle, 1) == 0)
                {
                    if (RY3Lib.RY3_VerifyDevPin(nHandle, szDevPin, ref nFlag) == 0)
                    {
                        if (RY3Lib.RY3_Read(nHandle, 7256, Buff, 32) == 0)
                        {
                            // The decoded buffer is uppercased, so lowercase hex stored on the
                            // dongle also matches; all 32 bytes must be text, as any padding bytes
                            // would be part of the string.
                            if (!(ShardUtility.GetEncoding().GetString(Buff).ToUpper().Equals(value)))
                            {
                                MessageBox.Show("用户信息验证失败！请确认！", "错误", MessageBoxButton.OK, MessageBoxImage.Hand);
                                Application.Current.Shutdown();
                                return;
                            }
                        }
                        else
                        {
                            MessageBox.Show("读取加密狗失败请重试！", "错误", MessageBoxButton.OK, MessageBoxImage.Hand);
                            Application.Current.Shutdown();
                            return;
                        }
                    }
                    else
                    {
                        MessageBox.Show("加密狗验证失败！请确认已经插入正确的加密狗！", "错误", MessageBoxButton.OK, MessageBoxImage.Hand);
                        Application.Current.Shutdown();
                        return;
                    }
                }
                else
                {
                    MessageBox.Show("未检测到加密狗！请确认加密狗已经插入！", "错误", MessageBoxButton.OK, MessageBoxImage.Hand);
                    Application.Current.Shutdown();
                    return;
                }
            }
            else
            {
                MessageBox.Show("未检测到加密狗！请确认加密狗已经插入！", "错误", MessageBoxButton.OK, MessageBoxImage.Hand);
                Application.Current.Shutdown();
            }
        }

    }
}

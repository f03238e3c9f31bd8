/*
 * Reads and writes appSettings entries in the executable's configuration file, and pads bar-code
 * segments to lengths set by a letter template. PrintCommon uses these helpers to choose a label
 * template, find the printer ID and build bar codes.
 */
using System;
using System.Configuration;

namespace AlsaTec.Weight
{
    public  class WeightCommon
    {
        //计重设备打印机标签纸 打印机标识
        public const string BiaoQianJiaPrinterID = "BiaoQianJiaPrinterID";
        //计重模式
        public const string WeightMode = "WeightMode";
        //计重模板
        public const string WeightMoBan = "WeightMoBan";
        //保存config配置 ,有则更新,无则添加
        public static bool SaveAppconfig(string key, string value)
        {
            try
            {
                Configuration cfa = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
                // The key is added when absent and overwritten otherwise, so repeated saves never
                // create duplicates.
                if (object.Equals(cfa.AppSettings.Settings[key], null))
                    cfa.AppSettings.Settings.Add(key, value);
                else
                    cfa.AppSettings.Settings[key].Value = value;
                cfa.Save(ConfigurationSaveMode.Modified);
                // Refreshing the section makes later GetAppCongig calls read the saved value
                // rather than a cached one.
                ConfigurationManager.RefreshSection("appSettings");
                return true;
            }
            catch (Exception ex)
            {


                Log.WriteLine("", "WeightCommon SaveAppconfig 错误原因:" + ex.ToString());
                return false;
            }
        }

        //读取key,没有时返回value
        public static string GetAppCongig(string key, string value)
        {
            try
            {
                string a = ConfigurationManager.AppSettings[key];
                // A missing key yields the caller's default, while an exception yields the string
                // "fail" instead of that default.
                if (object.Equals(null, a))
                {
                    return value;
                }
                else
                {
                    return a;
                }
            }
            catch (Exception ex)
            {
                Log.WriteLine("", "WeightCommon SaveAppconfig 错误原因:" + ex.ToString());
                return "fail";
            }
        }

        #region 条码加码函数
        /// <summary>
        /// 加码函数
        /// </summary>
        /// <param name="character"></param>
        /// <param name="content"></param>
        /// <param name="direction"></param>
        /// <param name="fillChar"></param>
        /// <returns></returns>
         public static string GetCodeByChar(string character, string czmCodeTemplate, string content, int direction, Char fillChar)
         {

             try
             {
                 //统计模板中字符串长度
                 string chara = string.Empty;
                 // The segment length is the number of template characters equal to character,
                 // ignoring case, so "FFwWW" gives 3 for "W".
                 for (int i = 0; i < czmCodeTemplate.Length; i++)
                 {
                     if (string.Equals(czmCodeTemplate[i].ToString().ToUpper(), character.ToUpper()))
                     {

                         chara += czmCodeTemplate[i].ToString();
                     }
                 }

                 //统计字符串长度不够,左边补fill
                 if (direction == 1)
                     content = content.PadLeft(chara.Length, fillChar);
                 //统计字符串长度不够,右边补fill

                 else
                     content = content.PadRight(chara.Length, fillChar);


                 return content;
             }
             catch (Exception ex)
             {
                 Log.WriteLog("frmWeightPrint GetCodeByChar 错误信息:"+ex.ToString());
                 return "";
             }
         }
        #endregion
    }
  
}

/*
 * Static wrappers that build a new IniFileHelper for the given path on each call. Values longer
 * than the 1024-character buffer come back cut to 1023 characters.
 */
using System.Text;

namespace AlsaTec
{
    /// <summary>
    /// INI 文件读写的静态入口(按文件路径)
    /// </summary>
    public class INIOperationClass
    {
        public static string INIGetStringValue(string iniFile, string section, string key, string defaultValue)
        {
            StringBuilder sb = new StringBuilder(1024);
            // A missing key yields defaultValue, or "" if that is null.
            new IniFileHelper(iniFile).GetIniString(section, key, defaultValue, sb, sb.Capacity);
            return sb.ToString();
        }

        public static bool INIWriteValue(string iniFile, string section, string key, string value)
        {
            return new IniFileHelper(iniFile).WriteIniString(section, key, value);
        }
    }
}

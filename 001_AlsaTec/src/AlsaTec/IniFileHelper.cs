/*
 * Reads and writes key=value entries in an INI file decoded with the system default code page.
 * Nothing is cached. Each read rescans the file, and each write loads all lines, changes or
 * inserts one, and rewrites the whole file. Section and key names are matched by Same, trimmed and
 * case-insensitive.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace AlsaTec
{
    /// <summary>
    /// INI 文件读写([节] 键=值), 与 Windows 的 Get/WritePrivateProfileString 一样: 节名、键名不分大小写,
    /// 键不存在时取默认值, 写入时文件或节不存在就新建
    /// </summary>
    public class IniFileHelper
    {
        private readonly string path;

        public IniFileHelper(string path)
        {
            this.path = path;
        }

        public bool GetIniString(string section, string key, string defaultValue, StringBuilder retVal, int size)
        {
            string value = Read(section, key) ?? defaultValue ?? "";
            // Mirrors a fixed buffer that keeps room for a terminator: with size 1024, a
            // 2000-character value is cut to 1023.
            if (value.Length >= size) value = value.Substring(0, size - 1);
            retVal.Clear().Append(value);
            // False for an empty value even when the key exists.
            return value.Length > 0;
        }

        public int GetIniInt(string section, string key, int defaultValue)
        {
            int value;
            // A missing key gives null and a non-numeric value fails TryParse. Both return
            // defaultValue.
            return int.TryParse(Read(section, key), out value) ? value : defaultValue;
        }

        public bool WriteIniInt(string section, string key, int value)
        {
            return WriteIniString(section, key, value.ToString());
        }

        public bool WriteIniString(string section, string key, string value)
        {
            try
            {
                List<string> lines = File.Exists(path) ? new List<string>(File.ReadAllLines(path, Encoding.Default)) : new List<string>();
                // end defaults to the file end, so a key added to the last section is appended.
                int sectionLine = -1, end = lines.Count;
                for (int i = 0; i < lines.Count; i++)
                {
                    string line = lines[i].Trim();
                    if (line.StartsWith("[") && line.EndsWith("]"))
                    {
                        // The first header after the matched section marks its end. Only the first
                        // matching section is considered.
                        if (sectionLine >= 0) { end = i; break; }
                        if (Same(line.Substring(1, line.Length - 2), section)) sectionLine = i;
                    }
                    else if (sectionLine >= 0 && line.IndexOf('=') > 0 && Same(line.Substring(0, line.IndexOf('=')), key))
                    {
                        // The line is rewritten with the caller's key spelling, and its original
                        // spacing is lost.
                        lines[i] = key + "=" + value;
                        File.WriteAllLines(path, lines, Encoding.Default);
                        return true;
                    }
                }
                // A missing section gets its header appended at the end, and the key follows it.
                if (sectionLine < 0)
                {
                    lines.Add("[" + section + "]");
                    end = lines.Count;
                }
                // e.g. lines [A], x=1, [B], y=2 and writing z=3 to A: sectionLine 0, end 2, giving
                // [A], x=1, z=3, [B], y=2.
                lines.Insert(end, key + "=" + value);
                File.WriteAllLines(path, lines, Encoding.Default);
                return true;
            }
            catch (Exception e)
            {
                Log.WriteLog("IniFileHelper WriteIniString():" + path + "\r\n" + e.ToString());
                return false;
            }
        }

        private string Read(string section, string key)
        {
            if (!File.Exists(path)) return null;
            bool inSection = false;
            foreach (string raw in File.ReadAllLines(path, Encoding.Default))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                    inSection = Same(line.Substring(1, line.Length - 2), section);
                else if (inSection && line.IndexOf('=') > 0 && Same(line.Substring(0, line.IndexOf('=')), key))
                    return line.Substring(line.IndexOf('=') + 1).Trim();
            }
            return null;
        }

        private static bool Same(string a, string b)
        {
            // Only a, taken from the file, is trimmed. b is compared as the caller passed it.
            return string.Equals(a.Trim(), b, StringComparison.OrdinalIgnoreCase);
        }
    }
}

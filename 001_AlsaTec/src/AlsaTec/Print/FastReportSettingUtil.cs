/*
 * Turns a JSON system setting into a one-row table with one string column per JSON property name,
 * so report templates can bind to the values.
 */
using System.Data;
using AlsaTec;
using Newtonsoft.Json.Linq;

namespace ReportManager
{
    /// <summary>
    /// 模板打印设置：系统设置中以 JSON 保存（'^' 代替双引号），转为一行的表供模板读取
    /// </summary>
    public class FastReportSettingUtil
    {
        public static DataTable GetReportSetting(string settingName)
        {
            DataTable table = new DataTable();
            string setting = Common.getSystemConfig(settingName, "");
            // A blank setting gives an empty table with no columns and no rows.
            if (string.IsNullOrWhiteSpace(setting)) return table;
            // Every '^' becomes a double quote before parsing. For example, {^width^:^80^} parses
            // as {"width":"80"}. Nested values are stored as their JSON text.
            JObject values = JObject.Parse(setting.Replace('^', '"'));
            foreach (JProperty property in values.Properties())
                table.Columns.Add(property.Name, typeof(string));
            DataRow row = table.NewRow();
            foreach (JProperty property in values.Properties())
                row[property.Name] = property.Value.ToString();
            table.Rows.Add(row);
            return table;
        }
    }
}

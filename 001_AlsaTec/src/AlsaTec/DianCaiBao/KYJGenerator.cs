/*
 * Writes four GB2312 files to the TXT folder from the tables FillData loads: dish lines, dish type
 * lines, a single store line and one file with fixed content. Codes are zero-filled and text
 * fields padded, so each column starts at the same offset on every line. The TXT folder must
 * already exist.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using System.Windows.Forms;

namespace AlsaTec.DianCaiBao
{
    public class KYJGenerator : AbstractGenerator
    {
        public override void GenerateBaseData()
        {
            FillData();
            StringBuilder dishSB = new StringBuilder();
            StringBuilder typeSB = new StringBuilder();
            StringBuilder userSB = new StringBuilder();

            //菜品表.txt
            foreach (DataRow drDish in tableBaseDish.Rows)
            {
                // DishCode and TypeCode are trimmed and fitted to 6 and 4 with a zero fill.
                dishSB.Append(GetFixStringLeft(drDish["DishCode"].ToString().Trim(), 6, "0"))
                    .Append(GetFixStringLeft(drDish["TypeCode"].ToString().Trim(), 4, "0"))
                    .Append(GetFixString(drDish["DishName"].ToString(), 20, " "));

                // The price is parsed from its text, formatted by Common.decimalMoneyFormatter and
                // stripped of its point, so a formatted 12.50 becomes 1250 in a 6-wide field. An
                // empty or DBNull price makes decimal.Parse throw, which stops the run before any
                // file is written.
                dishSB.Append(GetFixString(Common.decimalMoneyFormatter(decimal.Parse(drDish["SalePrice"].ToString())).Replace(".", ""), 6, " "));
                dishSB.Append(GetFixString(drDish["UnitName"].ToString().Trim(), 4, " "))
                    .Append(GetFixString(drDish["QuickCode1"].ToString().Trim(), 10, " "));
                dishSB.Append(Environment.NewLine); 
            }

            //菜品类别表.txt
            foreach (DataRow drDishType in tableBaseDishType.Rows)
            {
                typeSB.Append(GetFixStringLeft(drDishType["TypeCode"].ToString().Trim(), 4, "0"))
                    .Append(GetFixString(drDishType["TypeName"].ToString(), 10, " "))
                    .Append(Environment.NewLine);
            }

            //用户信息.txt
            if (tableStoreInfo.Rows.Count > 0)
            {
                // Only the first store row is used, and a non-blank local StoreName parameter
                // overrides the database name. With no store row, the user file is written empty.
                DataRow dr = tableStoreInfo.Rows[0];
                String strStoreName = Common.getLocalParamsValue("StoreName", "").Trim();
                if (string.IsNullOrEmpty(strStoreName)) strStoreName = dr["StoreName"].ToString().Trim();
                userSB.Append(GetFixString(strStoreName, 20, " "))
                    .Append(" ")
                    .Append(GetFixString(dr["Telephone"].ToString().Trim(), 11, " "))
                    .Append(" ")
                    .Append(GetFixString(" ", 11, " "))
                    .Append(" ")
                    .Append(GetFixString(dr["Address"].ToString().Trim(), 100, " "))
                    .Append(Environment.NewLine);
            }

            File.WriteAllText(Application.StartupPath + @"\TXT\菜品表.TXT", dishSB.ToString(), Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Application.StartupPath + @"\TXT\菜品类别表.TXT", typeSB.ToString(), Encoding.GetEncoding("GB2312"));
            // This file's content is a fixed literal, not taken from any table.
            File.WriteAllText(Application.StartupPath + @"\TXT\管理员密码.TXT", "21500000", Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Application.StartupPath + @"\TXT\用户信息.TXT", userSB.ToString(), Encoding.GetEncoding("GB2312"));
        }
    }
}

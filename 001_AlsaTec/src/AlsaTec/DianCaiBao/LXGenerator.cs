/*
 * Writes the LX export. GenerateBaseData fills the shared tables, turns each row into a
 * fixed-width line with the padding helpers, and writes seven text files in GB2312 under the TXT
 * folder beside the executable. Dishes, dish types, packages, KouWei and ZuoFa together, tables,
 * and return reasons each get one file, and a seventh file holds fixed text. Widths count
 * characters from code 255 up as two columns, which lines up with the two bytes GB2312 uses for
 * Chinese text.
 */
using System;
using System.Linq;
using System.Text;
using System.Windows.Forms; 
using System.IO;
using System.Data;
using System.Data.SqlClient;

namespace AlsaTec.DianCaiBao
{
    public class LXGenerator : AbstractGenerator
    {
        

        public override void GenerateBaseData()
        {
            // FillData must run first, because every loop below reads the tables it sets.
            FillData();
            StringBuilder dishSb = new StringBuilder();
            StringBuilder dishTypeSb = new StringBuilder();
            StringBuilder taocanSb = new StringBuilder();
            StringBuilder kewukouweiSb = new StringBuilder();

            StringBuilder baofangSb = new StringBuilder();
            StringBuilder taiciSb = new StringBuilder();
            StringBuilder tuicaiSb = new StringBuilder();
            foreach (DataRow dishRow in tableBaseDish.Rows)
            {
                // A dish line starts with the dish code zero-padded to 6, the type code
                // zero-padded to 3, and the name padded or cut to 20 columns. For example, dish
                // code 12 with type 3 gives "000012003".
                dishSb.Append(GetFixStringLeft(dishRow["DishCode"].ToString(), 6, "0")).Append(GetFixStringLeft(dishRow["TypeCode"].ToString(), 3, "0")).Append(GetFixString(dishRow["DishName"].ToString(), 20," "));
                string price = string.Empty;
                // The price is formatted with two decimals and right-aligned in 9 columns, so 12.5
                // becomes "    12.50". The same value then fills four price slots.
                if (dishRow["SalePrice"] is decimal) price = GetFixStringLeft(((decimal)dishRow["SalePrice"]).ToString("f2"), 9," ");
                else if (dishRow["SalePrice"] is double) price = GetFixStringLeft(((double)dishRow["SalePrice"]).ToString("f2"), 9," ");
                dishSb.Append(price).Append(price).Append(price).Append(price);
                // The unit name, 4 columns wide, appears twice around 12 blank columns, followed
                // by ChangeWeight as "1" or "0".
                dishSb.Append(GetFixString(dishRow["UnitName"].ToString(), 4, " ")).Append("            ").Append(GetFixString(dishRow["UnitName"].ToString(), 4, " ")).Append(GetFixString((bool)dishRow["ChangeWeight"]?"1":"0", 1, " "));
                // Finds this dish's ZuoFa links by DishID and joins their trimmed Memo texts, with
                // no separator, into one 45-column field.
                DataRow[] drs = tableDishZuoFa.Select("DishID='" + dishRow["UID"].ToString() + "'");
                StringBuilder zuofaSb = new StringBuilder();
                foreach (DataRow dr in drs)
                {
                    zuofaSb.Append(dr["Memo"].ToString().Trim());
                }
                dishSb.Append(GetFixString(zuofaSb.ToString(), 45," ")).Append(GetFixString(dishRow["QuickCode1"].ToString(), 10," "));
                // 30 blank columns close each dish line.
                dishSb.Append("                              ").Append(Environment.NewLine);
            }
            foreach (DataRow typeRow in tableBaseDishType.Rows)
            {
                dishTypeSb.Append(GetFixStringLeft(typeRow["TypeCode"].ToString(), 3, "0")).Append(GetFixString(typeRow["TypeName"].ToString(), 10," ")).Append(Environment.NewLine);
            }
            foreach (DataRow pgRow in tablePackage.Rows)
            {
                // A package line holds the code to 6 columns, the name to 20, the fixed text "01",
                // and then the price in 9 columns.
                taocanSb.Append(GetFixStringLeft(pgRow["DishCode"].ToString(), 6, "0")).Append(GetFixString(pgRow["DishName"].ToString(), 20," ")).Append("01");
                if (pgRow["SalePrice"] is decimal) taocanSb.Append(GetFixStringLeft(((decimal)pgRow["SalePrice"]).ToString("f2"), 9," ")).Append(Environment.NewLine);
                else if (pgRow["SalePrice"] is double) taocanSb.Append(GetFixStringLeft(((double)pgRow["SalePrice"]).ToString("f2"), 9," ")).Append(Environment.NewLine);
            }
            foreach (DataRow kwRow in tableKouWei.Rows)
            {
                // Memo is padded on the right with "0" because GetFixString is used here, so "1"
                // becomes "100".
                kewukouweiSb.Append(GetFixString(kwRow["Memo"].ToString(), 3, "0")).Append(GetFixString(kwRow["KWName"].ToString(), 20, " ")).Append(GetFixString(kwRow["KWCode"].ToString(), 10, " ")).Append("          ").Append(Environment.NewLine);
            }
            // ZuoFa rows go into the same builder after the KouWei rows, with the same layout, so
            // both end up in one file.
            foreach (DataRow zfRow in tableZuoFa.Rows)
            {
                kewukouweiSb.Append(GetFixString(zfRow["Memo"].ToString(), 3, "0")).Append(GetFixString(zfRow["ZuoFaName"].ToString(), 20, " ")).Append(GetFixString(zfRow["QuickCode"].ToString(), 10, " ")).Append("          ").Append(Environment.NewLine);
            }
            foreach (DataRow tmlcRow in tableBaseZhuoTai.Rows)
            {
                // A table line holds ZTCode zero-padded to 4, a space, and then the trimmed name
                // in 16 columns.
                baofangSb.Append(GetFixStringLeft(tmlcRow["ZTCode"].ToString(),4,"0")).Append(" ").Append(GetFixString(tmlcRow["ZTName"].ToString().Trim(),16," ")).Append(Environment.NewLine);
            }
            // Reasons are numbered from 1 in query order rather than by UID, so the first line
            // starts with "01".
            int i = 0;
            foreach (DataRow reasonRow in tableTuiCaiReason.Rows)
            {
                i++;
                tuicaiSb.Append(GetFixStringLeft(i.ToString(),2,"0")).Append(" ").Append(GetFixString(reasonRow["DicName"].ToString().Trim(),20," ")).Append(Environment.NewLine);
            }
            // Fixed content, written to its file as it stands.
            string qipengfangshi = "00 即\r\n01!等叫\r\n02V加急";
            // File.WriteAllText replaces any existing file and throws if the TXT folder does not
            // exist.
            File.WriteAllText(Application.StartupPath + "\\TXT"+"\\菜品表.TXT",dishSb.ToString(),System.Text.Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Application.StartupPath + "\\TXT" + "\\菜品类别表.TXT", dishTypeSb.ToString(), System.Text.Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Application.StartupPath + "\\TXT" + "\\菜品套餐表.TXT", taocanSb.ToString(), System.Text.Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Application.StartupPath + "\\TXT" + "\\客户要求表.TXT", kewukouweiSb.ToString(), System.Text.Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Application.StartupPath + "\\TXT" + "\\包房名称表.TXT", baofangSb.ToString(), System.Text.Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Application.StartupPath + "\\TXT" + "\\起菜方式表.TXT", qipengfangshi, System.Text.Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Application.StartupPath + "\\TXT" + "\\退菜理由表.TXT", tuicaiSb.ToString(), System.Text.Encoding.GetEncoding("GB2312"));
        }
    }
}

/*
 * Produces the same dish, type, store and fixed-content files as the plainer layout, plus three
 * more: one built from taste and method rows and written under two names, and one with fixed text.
 * Dish lines are extended with a 15-space gap and the dish's method memos in 45 characters.
 * Everything is built in memory first and written at the end, all in GB2312 to the TXT folder,
 * which must already exist.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using System.Windows.Forms;

namespace AlsaTec.DianCaiBao
{
    public class KYJHXGenerator : AbstractGenerator
    {
        public override void GenerateBaseData()
        {
            FillData();
            StringBuilder dishSB = new StringBuilder();
            StringBuilder typeSB = new StringBuilder();
            StringBuilder userSB = new StringBuilder();
            StringBuilder reqSB = new StringBuilder();

            //菜品表.txt
            foreach (DataRow drDish in tableBaseDish.Rows)
            {
                dishSB.Append(GetFixStringLeft(drDish["DishCode"].ToString().Trim(), 6, "0"))
                    .Append(GetFixStringLeft(drDish["TypeCode"].ToString().Trim(), 4, "0"))
                    .Append(GetFixString(drDish["DishName"].ToString(), 20, " "));

                // As in the plainer layout, a formatted 12.50 becomes 1250 in 6 characters, and a
                // blank or DBNull price makes decimal.Parse throw before any file is written.
                dishSB.Append(GetFixString(Common.decimalMoneyFormatter(decimal.Parse(drDish["SalePrice"].ToString())).Replace(".", ""), 6, " "));
                dishSB.Append(GetFixString(drDish["UnitName"].ToString().Trim(), 4, " "))
                    .Append(GetFixString(drDish["QuickCode1"].ToString().Trim(), 10, " "));
                // Fifteen blank characters separate the quick code from the memo field.
                dishSB.Append(GetFixString("", 15, " "));
                // Method rows are matched to the dish by comparing DishID with the UID text. Their
                // trimmed memos are joined with no separator and fitted to 45 characters.
                DataRow[] dishZuoFas = tableDishZuoFa.Select("DishID='" + drDish["UID"]?.ToString() + "'");
                StringBuilder tasteSB1 = new StringBuilder();
                foreach (DataRow drzuofa in dishZuoFas)
                {
                    tasteSB1.Append(drzuofa["Memo"].ToString().Trim());
                }
                dishSB.Append(GetFixString(tasteSB1.ToString(), 45, " "));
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
                // Only the first store row is read, and a non-blank local StoreName overrides the
                // database name. With no store row the file is empty.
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

            //客户要求表
            foreach (DataRow drKW in tableKouWei.Rows)//口味
            {
                // Memo is upper-cased and fitted to 3 with a "0" fill. Taste rows all come before
                // method rows in the shared builder.
                reqSB.Append(GetFixString(drKW["Memo"].ToString().ToUpper(), 3, "0"))
                    .Append(GetFixString(drKW["KWName"].ToString(), 20, " "))
                    .Append(GetFixString(drKW["KWCode"].ToString(), 10, " "))
                    .Append(Environment.NewLine);
            }
            foreach (DataRow drZuoFa in tableZuoFa.Rows)//做法
            {
                reqSB.Append(GetFixString(drZuoFa["Memo"].ToString().ToUpper(), 3, "0"))
                    .Append(GetFixString(drZuoFa["ZuoFaName"].ToString(), 20, " "))
                    .Append(GetFixString(drZuoFa["QuickCode"].ToString(), 10, " "))
                    .Append(Environment.NewLine);
            }
            //起菜方式表.TXT
            string strQCFS = "00 即      \r\n01!等叫    \r\n02V加急    ";
            File.WriteAllText(Application.StartupPath + @"\TXT\菜品表.TXT", dishSB.ToString(), Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Application.StartupPath + @"\TXT\菜品类别表.TXT", typeSB.ToString(), Encoding.GetEncoding("GB2312"));
            // Written from a fixed literal rather than any table.
            File.WriteAllText(Application.StartupPath + @"\TXT\管理员密码.TXT", "21500000", Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Application.StartupPath + @"\TXT\用户信息.TXT", userSB.ToString(), Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Application.StartupPath + @"\TXT\客户要求表.TXT", reqSB.ToString(), Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Application.StartupPath + @"\TXT\起菜方式表.TXT", strQCFS, Encoding.GetEncoding("GB2312"));
            // The same request text is written under a second name, so both files always hold
            // identical lines.
            File.WriteAllText(Application.StartupPath + @"\TXT\整单备注表.TXT", reqSB.ToString(), Encoding.GetEncoding("GB2312"));
        }
    }
}

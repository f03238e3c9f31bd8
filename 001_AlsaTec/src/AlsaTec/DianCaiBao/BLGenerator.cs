/*
 * Turns the dish, table and lookup rows loaded by FillData into GB2312 text files in the TXT
 * folder under the startup path, one line per row. GenerateBaseData first calls FillData so the
 * inherited tables are current. It then fills one StringBuilder per output file and writes the
 * files only after every builder is complete, overwriting earlier files. The local setting
 * usecaipu switches two layouts: the dish class flag and whether room lines carry a floor index.
 * Field widths come from GetFixString and GetFixStringLeft in the base class.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using System.Data;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
namespace AlsaTec.DianCaiBao
{
    public class BLGenerator : AbstractGenerator
    {
        public override void GenerateBaseData()
        {
            FillData();
            // isYuanxin is true only when the local setting usecaipu is exactly "1". The default
            // "0", and any other value, keep the plain layout for dish flags and room lines.
            bool isYuanxin = Common.getLocalSettings("usecaipu", "0").Equals("1");
            StringBuilder dishSB = new StringBuilder();
            StringBuilder typeSB = new StringBuilder();
            StringBuilder packageSB = new StringBuilder();
            StringBuilder tasteSB = new StringBuilder();
            StringBuilder roomSB = new StringBuilder();
            StringBuilder floorSB = new StringBuilder();
            StringBuilder reasonSB = new StringBuilder();
            StringBuilder imageSB = new StringBuilder();
            StringBuilder kaoyaSB = new StringBuilder();
            StringBuilder dacheSB = new StringBuilder();
            foreach (DataRow drDish in tableBaseDish.Rows)
            {
                // DishCode and TypeCode are appended as stored, without padding, so their widths
                // depend on the data. The name is fitted to 20 characters.
                dishSB.Append(drDish["DishCode"]).Append(drDish["TypeCode"]).Append(GetFixString(drDish["DishName"].ToString(), 20, " "));
                // Only decimal or double prices are written, with two decimals in a 9-wide field.
                // Any other value, such as DBNull, adds no price field, so every later field on
                // that line moves left.
                if (drDish["SalePrice"] is decimal)
                {
                    dishSB.Append(GetFixStringLeft(((Decimal)drDish["SalePrice"]).ToString("f2"), 9, " "));
                }
                else if (drDish["SalePrice"] is double)
                {
                    dishSB.Append(GetFixStringLeft(((Double)drDish["SalePrice"]).ToString("f2"), 9, " "));
                }
                // The unit name fills two consecutive 4-wide fields.
                dishSB.Append(GetFixString(drDish["UnitName"].ToString(), 4, " "))
                    .Append(GetFixString(drDish["UnitName"].ToString(), 4, " "));
                // The plain layout always writes flag 0.
                if (!isYuanxin)
                {
                    dishSB.Append(GetFixString("0", 1, " "));
                }
                else
                {
                    string tcalss = "0";
                    // The first true check wins, so the order matters: IsTemp gives 8 over
                    // everything, ChangeZuofa gives 4, and weight and price together give 3 before
                    // either alone (price 2, weight 1). A row with ChangeWeight and ChangePrice
                    // both true and the first two false gets 3, not 2.
                    if (Common.convertToBool(drDish["IsTemp"])) tcalss = "8";
                    else if (Common.convertToBool(drDish["ChangeZuofa"])) tcalss = "4";
                    else if (Common.convertToBool(drDish["ChangeWeight"]) && Common.convertToBool(drDish["ChangePrice"])) tcalss = "3";
                    else if (Common.convertToBool(drDish["ChangePrice"])) tcalss = "2";
                    else if (Common.convertToBool(drDish["ChangeWeight"])) tcalss = "1";
                    dishSB.Append(GetFixString(tcalss, 1, " "));
                }
                // Finds this dish's method rows by matching DishID to the dish UID as text. A
                // DBNull UID turns into an empty string inside the filter.
                DataRow[] dishZuoFas = tableDishZuoFa.Select("DishID='" + drDish["UID"]?.ToString() + "'");
                StringBuilder tasteSB1 = new StringBuilder();
                foreach (DataRow drzuofa in dishZuoFas)
                {
                    // Memos are trimmed and joined with no separator, and the whole run is then
                    // fitted to 45 characters.
                    tasteSB1.Append(drzuofa["Memo"].ToString().Trim());
                }
                dishSB.Append(GetFixString(tasteSB1.ToString(), 45, " "))
                      .Append(GetFixString(drDish["QuickCode1"].ToString(), 10, " "))
                      .Append(Environment.NewLine);
            }
            foreach (DataRow drDishType in tableBaseDishType.Rows)
            {
                typeSB.Append(drDishType["TypeCode"])
                    .Append(GetFixString(drDishType["TypeName"].ToString(), 10, " "))
                    .Append(Environment.NewLine);
            }
            foreach (DataRow drPackage in tablePackage.Rows)
            {
                packageSB.Append(drPackage["DishCode"]).Append(" ").Append(GetFixString(drPackage["DishName"].ToString(), 20, " "))
                    .Append(Environment.NewLine);
            }
            // Taste rows and method rows go into the same builder, so the shared file lists all
            // taste lines first, then all method lines. Memo is written unpadded at the start of
            // each line.
            foreach (DataRow drKW in tableKouWei.Rows)
            {
                tasteSB.Append(drKW["Memo"]).Append(GetFixString(drKW["KWName"].ToString(), 16, " "))
                    .Append(GetFixString(drKW["KWCode"].ToString(), 4, " "))
                    .Append(Environment.NewLine);
            }
            foreach (DataRow drZuoFa in tableZuoFa.Rows)
            {
                tasteSB.Append(drZuoFa["Memo"]).Append(GetFixString(drZuoFa["ZuoFaName"].ToString(), 16, " "))
                    .Append(GetFixString(drZuoFa["QuickCode"].ToString(), 4, " "))
                    .Append(Environment.NewLine);
            }
            foreach (DataRow drZT in tableBaseZhuoTai.Rows)
            {
                if (!isYuanxin)
                    roomSB.Append(drZT["ZTCode"])
                    .Append(" ")
                    .Append(GetFixString(drZT["ZTName"].ToString().Trim(), 10, " "))
                    .Append(Environment.NewLine);
                else
                {
                    // In the floor layout each room line ends with the 1-based, two-digit position
                    // of its floor in tableBaseTMLC. A room whose TMLCID equals the UID of the
                    // third floor row gets 03. If no floor matches, left stays empty and the line
                    // is two characters shorter; if several match, the last one wins.
                    string left = "";
                    int n = 0;
                    foreach (DataRow drTMLC in tableBaseTMLC.Rows)
                    {
                        n++;
                        if (object.Equals(drZT["TMLCID"], drTMLC["UID"]))
                            left = n.ToString().PadLeft(2, '0');
                    }
                    roomSB.Append(drZT["ZTCode"])
                    .Append(GetFixString(drZT["ZTName"].ToString().Trim(), 20, " "))
                    .Append(left)
                    .Append(Environment.NewLine);
                }
            }
            // Floors are numbered by the same 1-based row order used for rooms, so the index on a
            // room line points at the floor line with the same number. Both loops rely on
            // tableBaseTMLC keeping its row order between them.
            int m = 0;
            foreach (DataRow drTMLC in tableBaseTMLC.Rows)
            {
                m++;
                floorSB.Append(m.ToString().PadLeft(2, '0'))
                    .Append(GetFixString(drTMLC["TMLCName"].ToString().Trim(), 10, " "))
                    .Append(Environment.NewLine);
            }
            // Reasons get a running number from 1, zero-filled to width 2, so the third reason
            // starts with 03.
            int k = 0;
            foreach (DataRow drReason in tableTuiCaiReason.Rows)
            {
                k++;
                reasonSB.Append(GetFixStringLeft(k.ToString(), 2, "0")).Append(" ")
                    .Append(GetFixString(drReason["DicName"].ToString().Trim(), 20, " "))
                    .Append(Environment.NewLine);
            }
            // Each image line holds the dish code zero-filled to 5, three spaces, then the fixed
            // host prefix joined to FilePath in a 200-wide field. The prefix ends without a slash,
            // so any separator must come from FilePath.
            foreach (DataRow drDishImage in tableDishImage.Rows)
            {
                imageSB.Append(GetFixStringLeft(drDishImage["DishCode"].ToString().Trim(), 5, "0")).Append("   ")
                    .Append(GetFixString("http://image.dishes.example" + drDishImage["FilePath"].ToString().Trim(), 200, " "))
                    .Append(Environment.NewLine);
            }

            // Only dishes whose Bak3 equals '1' go into this file. Unlike the main dish lines,
            // code and type are padded to 5 and 2 and only one unit field is written. The price
            // follows the same decimal/double rule.
            DataRow[] Dishkaoyas = tableBaseDish.Select("Bak3='1'");
            foreach (DataRow dr in Dishkaoyas)
            {
                kaoyaSB.Append(GetFixString(dr["DishCode"].ToString(), 5, " "))
                .Append(GetFixString(dr["TypeCode"].ToString(), 2, " "))
                .Append(GetFixString(dr["DishName"].ToString(), 20, " "));
                if (dr["SalePrice"] is decimal)
                {
                    kaoyaSB.Append(GetFixStringLeft(((Decimal)dr["SalePrice"]).ToString("f2"), 9, " "));
                }
                else if (dr["SalePrice"] is double)
                {
                    kaoyaSB.Append(GetFixStringLeft(((Double)dr["SalePrice"]).ToString("f2"), 9, " "));
                }
                kaoyaSB.Append(GetFixString(dr["UnitName"].ToString(), 4, " "))
                    .Append(Environment.NewLine);
            }

            // Each tableZheKou row gives its TempCode in 4 characters and its TempName in 18.
            foreach (DataRow drZheDacheKou in tableZheKou.Rows)
            {
                dacheSB.Append(GetFixString(drZheDacheKou["TempCode"].ToString(), 4, " "))
                 .Append(GetFixString(drZheDacheKou["TempName"].ToString(), 18, " "))
                 .Append(Environment.NewLine);
            }

            // All ten files are written only after every builder is filled, each replacing any
            // earlier file. The TXT folder is not created here, so it must already exist or
            // WriteAllText throws DirectoryNotFoundException. A failure partway leaves the earlier
            // files new and the later ones old.
            File.WriteAllText(Application.StartupPath + @"\TXT\菜品表.TXT", dishSB.ToString(), Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Application.StartupPath + @"\TXT\菜品类别表.TXT", typeSB.ToString(), Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Application.StartupPath + @"\TXT\菜品套餐表.TXT", packageSB.ToString(), Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Application.StartupPath + @"\TXT\客户要求表.TXT", tasteSB.ToString(), Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Application.StartupPath + @"\TXT\包房名称表.TXT", roomSB.ToString(), Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Application.StartupPath + @"\TXT\楼层表.TXT", floorSB.ToString(), Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Application.StartupPath + @"\TXT\退菜理由表.TXT", reasonSB.ToString(), Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Application.StartupPath + @"\TXT\菜品图片表.TXT", imageSB.ToString(), Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Application.StartupPath + @"\TXT\厨师推荐.TXT", kaoyaSB.ToString(), Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Application.StartupPath + @"\TXT\优惠类型表.TXT", dacheSB.ToString(), Encoding.GetEncoding("GB2312"));
        }
    }
}

/*
 * Writes three GB2312 text files into HBSunPad\TXT under the startup path, creating that folder
 * when it is missing. FillData is overridden to call initSql and then run only the dish, dish type
 * and store queries through DataManager; GenerateBaseData reads only these three tables. Fields
 * are joined by single spaces rather than fixed columns. The exceptions are the code field and a
 * store name taken from the database.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Text;
using System.Data;
using System.IO;
using System.Windows.Forms;
using AlsaTec.DianCaiBao;

namespace AlsaTec.DianCaiBao
{
    public class XPGenerator : AbstractGenerator
    {
        protected override void FillData()
        {
            initSql();
            tableBaseDish = DataManager.Instance.executeQueryReturnTable(strSqlBaseDish, null);
            tableBaseDishType = DataManager.Instance.executeQueryReturnTable(strSqlBaseDishType, null);
            tableStoreInfo = DataManager.Instance.executeQueryReturnTable(strStoreInfo, null);
        }
        public override void GenerateBaseData()
        {
            FillData();
            StringBuilder dishSB = new StringBuilder();
            StringBuilder typeSB = new StringBuilder();
            StringBuilder storeSB = new StringBuilder();

            //档案表.TXT
            foreach (DataRow drDish in tableBaseDish.Rows)
            {
                dishSB.Append(drDish["DishName"].ToString().Trim()).Append(" ")
                    .Append(drDish["TypeCode"].ToString().Trim()).Append(" ");
                // The price is parsed from text and formatted by Common.decimalMoneyFormatter with
                // its point kept. A blank price makes decimal.Parse throw.
                dishSB.Append(Common.decimalMoneyFormatter(decimal.Parse(drDish["SalePrice"].ToString()))).Append(" ");
                dishSB.Append(drDish["UnitName"].ToString().Trim()).Append(" ")
                    .Append("01").Append(" ")
                    .Append("1").Append(" ").Append(GetFixString("50" + GetFixStringLeft(drDish["DishCode"].ToString().Trim(), 5, "0"), 24, "0")).Append(" ")
                    .Append(DateTime.Now.ToString("yyMMdd."));
                dishSB.Append(Environment.NewLine);
            }

            //类别表.TXT
            foreach (DataRow drDishType in tableBaseDishType.Rows)
            {
                typeSB.Append(drDishType["TypeCode"].ToString().Trim()).Append(" ")
                    .Append(drDishType["TypeName"].ToString())
                    .Append(Environment.NewLine);
            }

            //酒店名.TXT
            if (tableStoreInfo.Rows.Count > 0)
            {
                // Only the first store row is read. A non-blank local StoreName is used as it is,
                // while a database name is first fitted to 10 characters.
                DataRow dr = tableStoreInfo.Rows[0];
                string strStoreName = Common.getLocalParamsValue("StoreName", "").Trim();
                if (string.IsNullOrEmpty(strStoreName)) strStoreName = GetFixString(dr["StoreName"].ToString().Trim(), 10, " ");
                storeSB.Append(strStoreName).Append(Environment.NewLine);
            }

            // The folder is created before writing so WriteAllText does not fail on a missing
            // path. Existing files are replaced.
            if (!Directory.Exists(Application.StartupPath + @"\HBSunPad\TXT\")) Directory.CreateDirectory(Application.StartupPath + @"\HBSunPad\TXT\");
            File.WriteAllText(Application.StartupPath + @"\HBSunPad\TXT\档案表.TXT", dishSB.ToString(), Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Application.StartupPath + @"\HBSunPad\TXT\类别表.TXT", typeSB.ToString(), Encoding.GetEncoding("GB2312"));
            File.WriteAllText(Application.StartupPath + @"\HBSunPad\TXT\酒店名.TXT", storeSB.ToString(), Encoding.GetEncoding("GB2312"));
        }
    }
}

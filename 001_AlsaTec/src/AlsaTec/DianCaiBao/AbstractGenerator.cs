/*
 * Base for generators that export ordering-device data. initSql builds SQL text for dishes, dish
 * types, packages, KouWei, ZuoFa, tables and floors, return reasons, images, store info and ZheKou
 * templates. FillData then runs every query into the matching protected DataTable. Subclasses
 * implement GenerateBaseData, call FillData first, and turn the rows into fixed-width text with
 * GetFixString and GetFixStringLeft. Those helpers count characters from code 255 up, and code
 * 183, as two columns. The string and table fields are shared state and hold nothing useful until
 * FillData has run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace AlsaTec.DianCaiBao
{
    public abstract class AbstractGenerator : IDianCaiBaoDataGenerator
    {
        /// <summary>
        /// SQL text for each export, set by initSql and paired by name with a DataTable below, such
        /// as strSqlBaseDish with tableBaseDish and strBaseZhuoTai with tableBaseZhuoTai.
        /// </summary>
        protected string strSqlBaseDish;
        protected string strSqlDishZuoFa;
        protected string strSqlBaseDishType;
        protected string strSqlPackage;
        protected string strSqlKouWei;
        protected string strSqlZuoFa;
        protected string strSqlTuiCaiReason;
        protected string strSqlDishImage;
        protected string strBaseZhuoTai;
        protected string strBaseTMLC;
        protected string strStoreInfo;
        protected string strZheKou;
        /// <summary>
        /// Results of the queries above, assigned by FillData and read by subclasses; they stay
        /// null until FillData has run.
        /// </summary>
        protected DataTable tableBaseDish;
        protected DataTable tableDishZuoFa;
        protected DataTable tableBaseDishType;
        protected DataTable tablePackage;
        protected DataTable tableKouWei;
        protected DataTable tableZuoFa;
        protected DataTable tableBaseZhuoTai;
        protected DataTable tableBaseTMLC;
        protected DataTable tableTuiCaiReason;
        protected DataTable tableDishImage;
        protected DataTable tableStoreInfo;
        protected DataTable tableZheKou;


        /// <summary>
        /// Each subclass builds and writes its own output format from the filled tables;
        /// LXGenerator calls FillData as its first step.
        /// </summary>
        public abstract void GenerateBaseData();

        protected void initSql()
        {
            // Dish type UIDs to exclude come from local settings when setlocaldishtype is "1", and
            // otherwise from the DishTypes parameter, with "''" as the default. The value is
            // pasted straight into the NOT IN lists below, so it must already be a comma-separated
            // SQL list.
            string dishTypes = Common.getLocalSettings("setlocaldishtype","0").Equals("1") ? Common.getLocalSettings("dishtypes", "''") : Common.getLocalParamsValue("DishTypes", "''");
             strSqlBaseDish = "SELECT B.UID,B.TypeID,T.TypeCode,B.DishCode,B.DishName,B.UnitName,B.SalePrice,B.ChangeWeight,B.ChangeZuofa,B.ChangePrice,B.QuickCode1,B.BarCode,B.Bak3,B.IsTemp "
                                     +" FROM BaseDish B,BaseDishType T WHERE B.TypeID=T.UID "
                                     + "AND B.IsEnable=1 AND T.IsEnable=1 AND IFNULL(B.IsSelfHelp,0) <> 1 AND IFNULL(B.SpecsDishUID,'') = '' AND T.UID NOT IN (" + dishTypes + ") ORDER BY T.TypeCode,B.DishCode";

             // When IsDownloadFromPadForDianCaiBao is "1", the dish query is replaced by one with
             // the same columns and filters plus BAK1 = '1'. Only dishes marked in BAK1 are then
             // exported.
             if (object.Equals(Common.getSystemConfig("IsDownloadFromPadForDianCaiBao","0"),"1")) strSqlBaseDish = "SELECT B.UID,B.TypeID,T.TypeCode,B.DishCode,B.DishName,B.UnitName,B.SalePrice,B.ChangeWeight,B.ChangeZuofa,B.ChangePrice,B.QuickCode1,B.BarCode,B.Bak3,B.IsTemp "
                                     + " FROM BaseDish B,BaseDishType T WHERE B.TypeID=T.UID "
                                     + "AND B.IsEnable=1 AND T.IsEnable=1 AND IFNULL(B.IsSelfHelp,0) <> 1 AND IFNULL(B.SpecsDishUID,'') = '' AND T.UID NOT IN (" + dishTypes + ") AND IFNULL(B.BAK1,'0') = '1' ORDER BY T.TypeCode,B.DishCode";


            strSqlDishZuoFa = "SELECT B.UID,B.DishID,Z.Memo FROM BaseDishZuoFa B,BaseZuoFa Z WHERE B.ZuoFaID=Z.UID";
            // Types use the same dishTypes exclusion as dishes, so a dish and its type drop out of
            // the export together.
            strSqlBaseDishType = "SELECT UID,TypeName,TypeCode FROM BaseDishType WHERE IsEnable=1 AND IFNULL(IsSelfHelp,0) <> 1 AND UID NOT IN (" + dishTypes 
                                + ") ORDER BY TypeCode";
            strSqlPackage = "SELECT UID,DishCode,DishName,SalePrice FROM BaseDish WHERE IsPackage=1 AND IsEnable=1 ORDER BY DishCode";
            strSqlKouWei = "SELECT UID,KWName,KWCode,Memo FROM BaseKouWei WHERE IsEnable=1 ORDER BY Memo,AddTime";
            strSqlZuoFa = "SELECT UID,ZuoFaName,QuickCode,Memo FROM BaseZuoFa WHERE IsEnable=1 ORDER BY Memo,AddTime";
            strSqlTuiCaiReason = "SELECT UID,DicName FROM BaseDictionary WHERE DicType=2 ORDER BY AddTime,QuickCode";
            // Tables are kept only if they are enabled, not temporary, and on an enabled floor
            // outside QianTai.GetLocalTMLCIDs(). strBaseTMLC applies the same floor exclusion, so
            // the two lists agree.
            strBaseZhuoTai = "SELECT BaseZhuoTai.UID,BaseZhuoTai.ZTCode,BaseZhuoTai.ZTName,BaseZhuoTai.TMLCID FROM BaseZhuoTai INNER JOIN BaseTingMianLouCeng ON BaseZhuoTai.TMLCID = BaseTingMianLouCeng.UID WHERE BaseZhuoTai.IsEnable=1 AND BaseZhuoTai.IsTemp=0 AND BaseTingMianLouCeng.IsEnable=1 AND BaseTingMianLouCeng.UID NOT IN (" + QianTai.GetLocalTMLCIDs() + ") ORDER BY BaseTingMianLouCeng.AddTime,BaseZhuoTai.DisplayID,BaseZhuoTai.ZTName ";
            strBaseTMLC = "SELECT UID,TMLCName FROM BaseTingMianLouCeng WHERE IsEnable=1 AND UID NOT IN (" + QianTai.GetLocalTMLCIDs() + ") ORDER BY AddTime";

            strSqlDishImage = "SELECT BaseDish.UID,BaseDish.DishCode,SysMedias.FilePath FROM SysMedias INNER JOIN BaseDish ON SysMedias.ParentID = BaseDish.UID";

            strStoreInfo = "SELECT * FROM SysStoreInfo";

            strZheKou = "SELECT UID,TempName,TempCode FROM BaseZheKouTemplate";
        }

        protected virtual void FillData()
        {
            // The queries are rebuilt on every call, so a change in settings takes effect on the
            // next fill.
            this.initSql();
            // The twelve queries run one after another inside this using block. The object from
            // GetConnection is disposed when the block ends, even if a query throws.
            using (JavaScriptInterop.Instance.GetConnection())
            {                
                tableBaseDish = DataManager.Instance.executeQueryReturnTable(strSqlBaseDish, null);
                tableDishZuoFa = DataManager.Instance.executeQueryReturnTable(strSqlDishZuoFa, null);
                tableBaseDishType = DataManager.Instance.executeQueryReturnTable(strSqlBaseDishType, null);
                tablePackage = DataManager.Instance.executeQueryReturnTable(strSqlPackage, null);
                tableKouWei = DataManager.Instance.executeQueryReturnTable(strSqlKouWei, null);
                tableZuoFa = DataManager.Instance.executeQueryReturnTable(strSqlZuoFa, null);
                tableBaseZhuoTai = DataManager.Instance.executeQueryReturnTable(strBaseZhuoTai, null);
                tableBaseTMLC = DataManager.Instance.executeQueryReturnTable(strBaseTMLC, null);
                tableTuiCaiReason = DataManager.Instance.executeQueryReturnTable(strSqlTuiCaiReason, null);
                tableDishImage = DataManager.Instance.executeQueryReturnTable(strSqlDishImage, null);
                tableStoreInfo = DataManager.Instance.executeQueryReturnTable(strStoreInfo, null);
                tableZheKou = DataManager.Instance.executeQueryReturnTable(strZheKou, null);


            }
        }
        /// <summary>
        /// Runs strSql on the given connection through an adapter from JavaScriptInterop and
        /// returns the first table of the filled DataSet.
        /// </summary>
        private DataTable ExecuteTable(System.Data.IDbConnection conn, string strSql)
        {
            System.Data.IDbCommand cmd = conn.CreateCommand();
            cmd.CommandText = strSql;
            System.Data.IDataAdapter adapter = JavaScriptInterop.Instance.CreateDataAdapter(cmd);
            System.Data.DataSet dset = new System.Data.DataSet();
            adapter.Fill(dset);
            return dset.Tables[0];
        }
        /// <summary>
        /// 将字符串转为定长字符，不足长度使用填充字符
        /// </summary>
        public string GetFixString(string str, int len, string replace = " ")
        {
            // Left-aligns: keeps characters while their total width fits in len, stops at the
            // first one that would overflow, then appends replace once per unused column. For
            // example, GetFixString("abc", 5, "0") gives "abc00". With len 3, "ab" followed by a
            // two-column character drops that character and adds one pad, giving "ab ". A replace
            // longer than one character makes the result wider than len.
            int length = 0;
            char[] cs = str.ToCharArray();
            List<char> list = new List<char>();
            foreach (char c in cs)
            {
                int charLen = 0;
                if (c < 255 && c != 183) charLen = 1;
                else charLen = 2;
                if (length + charLen <= len)
                {
                    length += charLen;
                    list.Add(c);
                }
                else
                {
                    break;
                }
            }
            str = new string(list.ToArray());
            int lenNeeded = len - length;
            if (lenNeeded > 0)
            {
                for (int i = 0; i < lenNeeded; i++)
                {
                    str += replace;
                }
            }
            return str;
        }
        /// <summary>
        /// 将字符串靠右定长字符，不足长度使用填充字符
        /// </summary>
        public string GetFixStringLeft(string str, int len, string replace = " ")
        {
            // Right-aligns the same way but pads on the left: GetFixStringLeft("12", 6, "0") gives
            // "000012". Here a character's width is added before the check, so after a break
            // length is already over len and no padding is added.
            int length = 0;
            char[] cs = str.ToCharArray();
            List<char> list = new List<char>();
            foreach (char c in cs)
            {
                if (c < 255 && c != 183) length++;
                else length += 2;
                if (length <= len)
                {
                    list.Add(c);
                }
                else
                {
                    break;
                }
            }
            str = new string(list.ToArray());
            int lenNeeded = len - length;
            if (lenNeeded > 0)
            {
                for (int i = 0; i < lenNeeded; i++)
                {
                    str = replace + str;
                }
            }
            return str;
        }
    }
}

/*
 * Decodes the menu variant of the BoLi order message. It shares the leading fields, but the method
 * field is 13 bytes, and price and name fields follow the serial number. The dish is looked up in
 * BaseDish to see whether it is marked IsTemp, which makes it a custom dish. The method text, or
 * the 50-byte name field when that is filled, is split so that a custom dish's name comes first.
 * The remaining comma-separated items are sorted into numeric method codes and free-text methods.
 */
using System;
using System.Data;
using System.Linq;

namespace AlsaTec.DianCaiBao
{
    /* 
     * 博莱定制接口报文解析(菜谱版)
     */
    public class BoLiCaiPuAnalysis : BoLiAnalysis 
    {
        /// <summary>
        /// 解析电菜报文
        /// </summary>
        /// <param name="reqData">点菜数据</param>
        /// <param name="BaseDish">关联的菜品</param>
        /// <returns>电菜数据</returns>
        public override DianCaiBaoDish AnalysisDianCaiData(string reqData, DataTable BaseDish)
        {
            DianCaiBaoDish dianCai = new DianCaiBaoDish();
            
            dianCai.TableCode = GetSubString(reqData, 0, 7);
            dianCai.DishCode = GetSubString(reqData, 8, 5);

            Decimal dishNum;
            if (Decimal.TryParse(GetSubString(reqData, 14, 4), out dishNum))
                dianCai.DishNum = dishNum;

            //计算报文中是否包含做法信息
            String zuoFansData = "";
            zuoFansData = GetSubString(reqData, 19, 13);//做法代码：BOLI 扩成13位
            dianCai.PackageCode = GetSubString(reqData, 32, 2);//加料
            dianCai.NoticeMark = GetSubString(reqData, 35, 1);//优惠类型
            dianCai.SerialNumber = GetSubString(reqData, 37, 8);//流水号
            // In this layout the customer adjustment sits at bytes 69–71, after the price fields,
            // not at 46–49 as in BoLiAnalysis.
            dianCai.TiaoZhi = GetSubString(reqData, 69, 3);//客调

            //判断是否为自定义菜品,如果是添加自定义菜品
            DataRow row = BaseDish.Select("DishCode='" + dianCai.DishCode.Replace("'", "''") + "'").FirstOrDefault();
            // A dish that has no row in BaseDish is never treated as custom.
            Boolean isZiDingYi = !object.Equals(null, row) && Common.convertToBool(row["IsTemp"]);
            
            //自定义菜品菜名从报文中获取
            String reqDishName = GetSubString(reqData, 72, 50).Trim();
            // A non-blank name field replaces the method text for every dish, so for a normal dish
            // its words end up in CustomZuoFa or ZuoFaCodes below.
            if (!String.IsNullOrWhiteSpace(reqDishName))
                zuoFansData = reqDishName;

            if (!String.IsNullOrWhiteSpace(zuoFansData))
            {
                // Splits only at the first comma. "Fried rice,12,less salt" gives the name "Fried
                // rice" and leaves "12,less salt" for the method loop.
                String[] dishNames = zuoFansData.Split(new char[] { ',' }, 2);

                if (isZiDingYi && dishNames.Length >= 2)
                {
                    dianCai.ZDYDishName = Common.replaceSpecialCh(dishNames[0]);
                    zuoFansData = dishNames[1];
                    Decimal ZDYZuoFaJiaJia;
                    // An unparseable price field leaves the out value at 0, and that 0 is stored.
                    Decimal.TryParse(GetSubString(reqData, 63, 6).Trim(), out ZDYZuoFaJiaJia);
                    dianCai.ZDYZuoFaJiaJia = ZDYZuoFaJiaJia;

                    Decimal DishPrice;
                    Decimal.TryParse(GetSubString(reqData, 46, 9).Trim(), out DishPrice);
                    dianCai.ZDYDishPrice = DishPrice;

                    dianCai.UseZiDingYi = true;
                }
            }

            if (!String.IsNullOrWhiteSpace(zuoFansData))
            {
                String[] zuofaCodes = zuoFansData.Split(',');

                foreach (var item in zuofaCodes)
                {
                    Int32 id;
                    // Int32.TryParse accepts surrounding spaces, so " 007" is stored as "7". Every
                    // other item, including an empty one between two commas, is appended to
                    // CustomZuoFa.
                    if (Int32.TryParse(item, out id))
                    {
                        if (!String.IsNullOrWhiteSpace(dianCai.ZuoFaCodes))
                            dianCai.ZuoFaCodes += ",";
                        dianCai.ZuoFaCodes += id.ToString();
                    }
                    else
                    {
                        if (!String.IsNullOrWhiteSpace(dianCai.CustomZuoFa))
                            dianCai.CustomZuoFa += ",";
                        dianCai.CustomZuoFa += Common.replaceSpecialCh(item);
                    }
                }
            }

            return dianCai;
        }
    }
}

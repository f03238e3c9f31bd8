/*
 * Decodes one fixed-layout order message into a DianCaiBaoDish by byte offset through the
 * inherited GetSubString. Each field is followed by one skipped byte, so the table code is bytes
 * 0–6, the dish code 8–12 and the quantity 14–17, on through the diner count at 51–52.
 */
using System;
using System.Data;

namespace AlsaTec.DianCaiBao
{
    /* 
     * 博莱定制接口报文解析
     */
    public class BoLiAnalysis : RequestDataAnalysis 
    {
        /// <summary>
        /// 解析电菜报文
        /// </summary>
        /// <param name="reqData">点菜数据</param>
        /// <param name="BaseDish">关联的菜品</param>
        /// <returns>电菜数据</returns>
        public override DianCaiBaoDish AnalysisDianCaiData(string reqData,DataTable BaseDish)
        {
            DianCaiBaoDish dianCai = new DianCaiBaoDish();
            dianCai.TableCode = GetSubString(reqData, 0, 7);
            dianCai.DishCode = GetSubString(reqData, 8, 5);

            Decimal dishNum;
            // A quantity that fails to parse leaves DishNum at 0.
            if (Decimal.TryParse(GetSubString(reqData, 14, 4), out dishNum))
                dianCai.DishNum = dishNum;

            //计算报文中是否包含做法信息
            string zuoFansData = GetSubString(reqData, 19, 12);
            // Length counts decoded characters, not bytes. Twelve ASCII bytes give 12 characters
            // and go to ZuoFaCodes. A short message, or any two-byte GB18030 character (six of
            // them fill the 12 bytes), gives fewer than 12, and the text is kept as CustomZuoFa.
            if (zuoFansData.Length < 12)
                dianCai.CustomZuoFa = Common.replaceSpecialCh(zuoFansData.Trim());
            else
                dianCai.ZuoFaCodes = Common.replaceSpecialCh(zuoFansData.Trim());

            dianCai.PackageCode = GetSubString(reqData, 32, 2);
            dianCai.NoticeMark = GetSubString(reqData, 35, 1);
            dianCai.SerialNumber = GetSubString(reqData, 37, 8);
            dianCai.TiaoZhi = GetSubString(reqData, 46, 4);

            Int32 dcPeopleNum;
            // DcPeopleNum stays 0 when these two bytes are blank or not an integer.
            if (Int32.TryParse(GetSubString(reqData, 51, 2), out dcPeopleNum))
                dianCai.DcPeopleNum = dcPeopleNum;

            return dianCai;
        }
    }
}

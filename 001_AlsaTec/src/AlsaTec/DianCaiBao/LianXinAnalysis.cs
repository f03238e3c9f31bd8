/*
 * Decodes the LianXin order layout into a DianCaiBaoDish, with wider fields than the BoLi layout.
 * The table code is bytes 0–11, the dish code 13–18, the quantity 20–23 and the methods 25–48,
 * followed by the package code, notice mark, serial number and adjustment, each separated by one
 * skipped byte.
 */
using System;
using System.Data;

namespace AlsaTec.DianCaiBao
{ 
    /* 
     * 联新创菲定制接口报文解析
     */
    public class LianXinAnalysis : RequestDataAnalysis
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

            dianCai.TableCode = GetSubString(reqData, 0, 12);
            dianCai.DishCode = GetSubString(reqData, 13, 6);

            Decimal dishNum;
            if (Decimal.TryParse(GetSubString(reqData, 20, 4), out dishNum))
                dianCai.DishNum = dishNum;

            //计算报文中是否包含做法信息
            String zuoFansData = GetSubString(reqData, 25, 24);
            // As in BoLiAnalysis, fewer than 24 decoded characters means free text. DcPeopleNum is
            // never set here and stays 0.
            if (zuoFansData.Length < 24)
                dianCai.CustomZuoFa = Common.replaceSpecialCh(zuoFansData.Trim());
            else
                dianCai.ZuoFaCodes = Common.replaceSpecialCh(zuoFansData.Trim());

            dianCai.PackageCode = GetSubString(reqData, 50, 6);
            dianCai.NoticeMark = GetSubString(reqData, 57, 2);
            dianCai.SerialNumber = GetSubString(reqData, 60, 10);
            dianCai.TiaoZhi = GetSubString(reqData, 71, 4);

            return dianCai;
        }
    }
}

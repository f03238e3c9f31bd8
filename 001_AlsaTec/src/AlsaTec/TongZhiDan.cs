/*
 * Builds plain-text print jobs for three slips: a notice with title, table, meal period and
 * content; a one-dish-per-print slip naming an original and a target table; and a member reminder
 * slip. Each job is assembled in a StringBuilder from DanJu helpers such as getPrintLine,
 * printBlank and printSeparatedLine, and ends with printCutPage. Only generateForYiCai reads a
 * paper type, which it takes as its own argument to set column widths.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using AlsaTec.Model;
using Newtonsoft.Json;
using System.Web.Script.Serialization;
using System.Windows.Forms;

namespace AlsaTec
{
    /// <summary>
    /// 通知单
    /// </summary>
    public class TongZhiDan : DanJu
    {
        #region 构造函数

        public TongZhiDan(E_PaperType type)
            : base()
        {

        }

        public TongZhiDan(IDbCommand cmd, E_PaperType type)
            : base(cmd)
        {

        }

        /// <summary>
        /// 获取TongZhiDan实例
        /// </summary>
        /// <param name="cmd">数据库连接</param>
        /// <param name="type">类型</param>
        /// <returns>返回TongZhiDan</returns>
        public static TongZhiDan getTongZhiDan(IDbCommand cmd, E_PaperType type)
        {
            return new TongZhiDan(cmd, type);
        }

        /// <summary>
        /// 获取TongZhiDan实例
        /// </summary>
        /// <param name="type">类型</param>
        /// <returns>返回TongZhiDan</returns>
        public static TongZhiDan getTongZhiDan(E_PaperType type)
        {
            return new TongZhiDan(type);
        }

        #endregion

        /// <summary>
        /// 生成打印数据
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="zhuoTaiName">桌台名称</param>
        /// <param name="content">通知内容</param>
        /// <returns></returns>
        public string generate(string title, string zhuoTaiName, string content)
        {
            // Passes the current user's name from Common as the operator. Otherwise it is
            // identical to the four-argument overload.
            return generate(title, zhuoTaiName, content, Common.getCurrentUserName());
        }

        /// <summary>
        /// 生成打印数据
        /// </summary>
        /// <param name="title">标题</param>
        /// <param name="zhuoTaiName">桌台名称</param>
        /// <param name="content">通知内容</param>
        /// <param name="operateName">操作人</param>
        /// <returns></returns>
        public string generate(string title, string zhuoTaiName, string content, string operateName)
        {
            var sb = new StringBuilder();
            sb.Append(getPrintLine(title, 1, 3));

            // For a null or empty zhuoTaiName the table line is skipped, so the notice goes
            // straight from the title to the meal period.
            if (!String.IsNullOrEmpty(zhuoTaiName))
            {
                sb.Append(getPrintLine(zhuoTaiName, 1, 3));
            }

            // The meal period name is the CBName column of QianTai.getCurrentCanBie, read with
            // this object's command and trimmed of surrounding whitespace.
            sb.Append(getPrintLine("餐别：" + QianTai.getCurrentCanBie(getCommand())["CBName"].ToString().Trim(), 0, 1));
            sb.Append(printBlank());
            sb.Append(getPrintLine("通知：" + content, 0, 3));
            sb.Append(printBlank());
            // The timestamp is the moment the text is built, in yyyy-MM-dd HH:mm:ss form.
            sb.Append(getPrintLine("时间：" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " 操作员:" + operateName, 0, 0));
            sb.Append(printCutPage());
            return sb.ToString();
        }

        /// <summary>
        /// 生成一菜一打单打印数据
        /// </summary>
        /// <param name="drPrinter">打印机DataRow</param>
        /// <param name="paperType">纸张类型</param>
        /// <param name="title">标题</param>
        /// <param name="operatorName">操作人</param>
        /// <param name="originalZTName">原始桌台</param>
        /// <param name="targetZTName">目标桌台</param>
        /// <param name="orderZhuoTaiDishList">桌台菜品列表</param>
        /// <param name="orderPackageDishDetailList">套菜中的详细菜品列表</param>
        /// <returns>返回字符串</returns>
        public string generateForYiCai(DataRow drPrinter, E_PaperType paperType, string title, string operatorName, string originalZTName, string targetZTName, List<Dictionary<string, object>> orderZhuoTaiDishList,
           List<Dictionary<string, object>> orderPackageDishDetailList)
        {
            // A first pass decides whether this printer has anything to print. If neither a dish
            // nor a package detail passes judgePrintDish, an empty string is returned and no
            // header is built.
            bool isNeedPrint = false; //是否需要打印的标志位

            for (int i = 0; i < orderZhuoTaiDishList.Count; i++)
            {
                var dish = orderZhuoTaiDishList[i];

                if (PrintMethod.judgePrintDish(drPrinter, dish))
                {
                    isNeedPrint = true;
                    break;
                }

                // For a package dish, any entry in orderPackageDishDetailList that passes
                // judgePrintDish sets the flag, whichever package it belongs to. The inner break
                // leaves only the foreach, but the flag stays set.
                if (Common.convertToBool(dish["IsPackage"]))
                {
                    foreach (var packageDishDetail in orderPackageDishDetailList)
                    {
                        if (PrintMethod.judgePrintDish(drPrinter, packageDishDetail))
                        {
                            isNeedPrint = true;
                            break;
                        }
                    }
                }
            }

            if (!isNeedPrint)
            {
                return "";
            }

            // The name column width len and the quantity width f菜名读取长度 are 28 and 14 by default,
            // and 22 and 10 on 五十八毫米 paper. For example, on 58 mm a short name is padded to 22 and
            // its quantity is fitted into 10.
            int len = 28, f菜名读取长度 = 14;

            if (paperType == E_PaperType.五十八毫米)
            {
                len = 22; f菜名读取长度 = 10;
            }

            var sb = new StringBuilder();
            sb.Append(getPrintLine(title, 1, 3));
            sb.Append(printBlank());
            sb.Append(getPrintLine("操作人:" + operatorName, 0, 0));
            sb.Append(getPrintLine("原始桌台:" + originalZTName, 0, 0));
            sb.Append(getPrintLine("目标桌台:" + targetZTName, 0, 0));
            sb.Append(getPrintLine("打印时间:" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"), 0, 0));
            sb.Append(printSeparatedLine());


            for (int i = 0; i < orderZhuoTaiDishList.Count; i++)
            {
                var dish = orderZhuoTaiDishList[i];

                // The second pass prints each matching dish. The IsPackage check below runs even
                // when the package dish itself does not match, so its components can still print
                // on this printer.
                if (PrintMethod.judgePrintDish(drPrinter, dish))
                {
                    // Package dishes get a 套 prefix to set them apart from single dishes.
                    string dishName = Common.convertToBool(dish["IsPackage"]) ? "套" + dish["DishName"].ToString() : dish["DishName"].ToString();

                    // A name whose getStrLength fits within len shares one line with its quantity.
                    // A longer name is printed alone, followed by a line that is blank for len and
                    // then holds the quantity fitted into a width of 9.
                    if (getStrLength(dishName, 1) <= len)
                    {
                        // The quantity text is getUnitFormatter's rendering of DishNum for the
                        // unit, followed by UnitName. DishNum must parse as a decimal, because
                        // decimal.Parse throws otherwise and this method has no catch.
                        string strDish = fixStringLength(dishName, len) + fixLeftStringLength(getUnitFormatter(decimal.Parse(dish["DishNum"].ToString()), dish["UnitName"].ToString()) + dish["UnitName"].ToString(), f菜名读取长度);
                        sb.Append(getPrintLine(strDish, 0, 0));
                    }
                    else
                    {
                        sb.Append(getPrintLine(dishName, 0, 0));
                        string t2 = fixStringLength(" ", len) + fixLeftStringLength(getUnitFormatter(decimal.Parse(dish["DishNum"].ToString()), dish["UnitName"].ToString()) + dish["UnitName"].ToString(), 9);
                        sb.Append(getPrintLine(t2, 0, 0));
                    }
                }

                if (Common.convertToBool(dish["IsPackage"]))
                {
                    foreach (var packageDishDetail in orderPackageDishDetailList)
                    {
                        if (PrintMethod.judgePrintDish(drPrinter, packageDishDetail))
                        {
                            // Unlike the first pass, a component is printed only under the package
                            // whose UID equals its OrderZhuoTaiDishID, so each component appears
                            // beneath its own package.
                            if (packageDishDetail["OrderZhuoTaiDishID"].ToString().Equals(dish["UID"].ToString()))
                            {
                                // Components get a leading * and follow the same one-line or
                                // two-line layout rule as top-level dishes.
                                string dishName = "*" + packageDishDetail["DishName"].ToString();

                                if (getStrLength(dishName, 1) <= len)
                                {
                                    string strDish = fixStringLength(dishName, len) + fixLeftStringLength(getUnitFormatter(decimal.Parse(packageDishDetail["DishNum"].ToString()), packageDishDetail["UnitName"].ToString()) + packageDishDetail["UnitName"].ToString(), f菜名读取长度);
                                    sb.Append(getPrintLine(strDish, 0, 0));
                                }
                                else
                                {
                                    sb.Append(getPrintLine(dishName, 0, 0));
                                    string t2 = fixStringLength(" ", len) + fixLeftStringLength(getUnitFormatter(decimal.Parse(packageDishDetail["DishNum"].ToString()), packageDishDetail["UnitName"].ToString()) + packageDishDetail["UnitName"].ToString(), 9);
                                    sb.Append(getPrintLine(t2, 0, 0));
                                }
                            }
                        }
                    }
                }
            }

            sb.Append(printCutPage());

            return sb.ToString();
        }
        #region 生成消费提醒单打印数据

        /// <summary>
        /// 会员消费提醒单
        /// </summary>
        /// <param name="paperType">纸张类型</param>
        /// <param name="memberPrintRecord">会员相关</param>
        /// <returns></returns>
        public string generateForMember(E_PaperType paperType, MemberPrintRecord memberPrintRecord)
        {
            // Any exception while building the slip is logged and becomes an empty return value
            // instead of propagating.
            try
            {
                var sb = new StringBuilder();
                sb.Append(getPrintLine("客户通知单", 1, 3));
                sb.Append(printBlank());

                // A missing name, sex or birthday is replaced by 6, 2 or 10 spaces, so the labels
                // later on this line keep their positions.
                sb.Append(getPrintLine("姓名:" + (string.IsNullOrEmpty(memberPrintRecord.MemberName) ? "      " : memberPrintRecord.MemberName)
                    + "  性别:" + (string.IsNullOrEmpty(memberPrintRecord.MemberSex) ? "  " : memberPrintRecord.MemberSex)
                    + "  生日:" + (string.IsNullOrEmpty(memberPrintRecord.MemberBirthDay) ? "          " : memberPrintRecord.MemberBirthDay), 0, 0));

                // Monthly money is formatted with "f2" to two decimals, so 88.5 prints as 88.50.
                sb.Append(getPrintLine("当月消费次数:" + memberPrintRecord.MonthCunSumeCount.ToString() + "  当月消费金额:" + memberPrintRecord.MonthCunSumeMoney.ToString("f2"), 0, 0));

                sb.Append(getPrintLine("当前桌台:" + memberPrintRecord.ZhuoTaiName, 0, 0));

                sb.Append(printSeparatedLine());


                sb.Append(getPrintLine("口味:" + memberPrintRecord.MemberFlavor, 0, 0));
                sb.Append(printBlank());
                sb.Append(printSeparatedLine());

                sb.Append(getPrintLine("喜好:" + memberPrintRecord.MemberLikeDishType, 0, 0));
                sb.Append(printBlank());
                sb.Append(printSeparatedLine());

                sb.Append(getPrintLine("不喜欢:" + memberPrintRecord.MemberNotLikeGoods, 0, 0));
                sb.Append(printBlank());
                sb.Append(printSeparatedLine());

                sb.Append(getPrintLine("新发现:", 0, 0));
                sb.Append(printBlank());

                // These six blank lines, plus the one above, leave empty space under 新发现 before
                // the footer.
                sb.Append(printBlank());
                sb.Append(printBlank());
                sb.Append(printBlank());
                sb.Append(printBlank());
                sb.Append(printBlank());
                sb.Append(printBlank());


                // The footer passes 2 as getPrintLine's second argument, unlike the 0 used for
                // body lines. After 发现人 it appends an empty string fitted to width 10, leaving a
                // blank field after the label.
                sb.Append(getPrintLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "   发现人:" + fixLeftStringLength("", 10), 2, 0));
                
                sb.Append(printCutPage());
                return sb.ToString();
            }
            catch (Exception ex)
            {
                Log.WriteLine("", "DanJu generateForMember 错误原因:" + ex.ToString());
                return "";
            }

        }

        #endregion

    }
}

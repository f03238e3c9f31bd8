/*
 * Looks up a time card on the member server. GetTimeCard posts caller-supplied form-encoded
 * content to the GetTimeCardInfoByTimeCardNoForQT handler under Settings.MemberUrl and reads the
 * reply as a JSON dictionary. The reply's ResultCode decides success: on failure the server's
 * Message is relayed, and on success its Data is passed back as text. GetTimeCardInput and Dish
 * are nested data types that hold a card number and a list of dish lines.
 */
using System;

using Newtonsoft.Json;
using System.Collections.Generic;

namespace AlsaTec.API
{
    /// <summary>
    /// 查询项目次卡
    /// </summary>
    public class TimeCard
    {
        /// <summary>
        /// 查询项目次卡
        /// </summary>
        public static HandleResult GetTimeCard(string content)
        {
            try
            {
                string url = Settings.MemberUrl + "/AjaxHandler.ashx?methodName=GetTimeCardInfoByTimeCardNoForQT";
                ResponsedResult responsed = null;
                // content is sent as given, so the caller must already have form-encoded it.
                responsed = Common.PostHttp(url, content, true, "", "application/x-www-form-urlencoded");
                if (responsed.result)
                {
                    Dictionary<string, dynamic> sss = JsonConvert.DeserializeObject<Dictionary<string, dynamic>>((String)responsed.value);
                    // A missing ResultCode or Message key throws KeyNotFoundException, which the
                    // catch below turns into a connection-failure result.
                    int ResultCode = Convert.ToInt32(sss["ResultCode"]);
                    // Any non-zero server code is reported as ResultCode 1, so distinct server
                    // codes are not kept.
                    if (ResultCode != 0)
                        return new HandleResult()
                        {
                            ResultCode = 1,
                            Message = sss["Message"].ToString(),
                            Data = ""
                        };
                    // Convert.ToString on the dynamic token gives its text form, so an object or
                    // array in Data reaches the caller as JSON text to be parsed again.
                    String data = Convert.ToString(sss["Data"]);
                    return new HandleResult()
                    {
                        ResultCode = 0,
                        Message = "次卡查询成功",
                        Data = data
                    };
                }
                else
                {
                    // The transport's errorInfo is appended to the failure text.
                    return new HandleResult()
                    {
                        ResultCode = 1,
                        Message = "次卡查询失败" + responsed.errorInfo,
                        Data = ""
                    };
                }
            }
            catch (Exception e)
            {
                return new HandleResult()
                {
                    ResultCode = 1,
                    Message = "次卡查询连接失败 " + e.Message,
                    Data = ""
                };
            }
        }
        
        public class GetTimeCardInput
        {
            /// <summary>
            /// 次卡卡号
            /// </summary>
            public string TimeCardNo { get; set; }
            /// <summary>
            /// 提交菜品
            /// </summary>
            public List<Dish> DishList { get; set; }
        }

        public class Dish
        {
            /// <summary>
            /// 订单菜品UID
            /// </summary>
            public string OrderDishUID { get; set; }
            /// <summary>
            /// 菜品UID
            /// </summary>
            public string DishUID { get; set; }
            /// <summary>
            /// 菜品名称
            /// </summary>
            public string DishName { get; set; }
            /// <summary>
            /// 菜品数量
            /// </summary>
            public decimal DishNum { get; set; }
            /// <summary>
            /// 菜品原始金额
            /// </summary>
            public string OriginalMoney { get; set; }
        }
    }   
}

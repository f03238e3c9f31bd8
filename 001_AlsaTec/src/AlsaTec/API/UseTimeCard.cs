/*
 * Records uses of a time card on the member server. TimeCardByUsed posts caller-supplied
 * form-encoded content to the UseTimeCardForQT handler under Settings.MemberUrl and maps the JSON
 * reply to a HandleResult the same way the time-card query does. A server ResultCode other than 0
 * becomes ResultCode 1 with the server's message. On success the reply's Data is returned as text.
 * UseTimeCardInput and its nested Dish describe a use request: the number of uses, BanCiID, the
 * card number and the dish lines.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using System.Timers;

namespace AlsaTec.API
{
    /// <summary>
    /// 次卡消费
    /// </summary>
    public class UseTimeCard
    {
        /// <summary>
        /// 次卡消费
        /// </summary>
        public static HandleResult TimeCardByUsed(string content)
        {
            try
            {
                string url = Settings.MemberUrl + "/AjaxHandler.ashx?methodName=UseTimeCardForQT";
                ResponsedResult responsed = null;
                responsed = Common.PostHttp(url, content, true, "", "application/x-www-form-urlencoded");
                if (responsed.result)
                {
                    Dictionary<string, dynamic> sss = JsonConvert.DeserializeObject<Dictionary<string, dynamic>>((String)responsed.value);
                    // A missing ResultCode or Message key throws and is turned into a
                    // connection-failure result by the catch below.
                    int ResultCode = Convert.ToInt32(sss["ResultCode"]);
                    if (ResultCode != 0)
                        return new HandleResult()
                        {
                            ResultCode = 1,
                            Message = sss["Message"].ToString(),
                            Data = ""
                        };
                    String data = Convert.ToString(sss["Data"]);
                    // Unlike GetTimeCard's fixed success text, this message has
                    // responsed.errorInfo appended.
                    return new HandleResult()
                    {
                        ResultCode = 0,
                        Message = "次卡消费成功" + responsed.errorInfo,
                        Data = data
                    };
                }
                else
                {
                    return new HandleResult()
                    {
                        ResultCode = 1,
                        Message = "次卡消费失败" + responsed.errorInfo,
                        Data = ""
                    };
                }
            }
            catch (Exception e)
            {
                // Any exception, from the request or from parsing, becomes ResultCode 1 with the
                // exception message, so the method does not throw.
                return new HandleResult()
                {
                    ResultCode = 1,
                    Message = "次卡消费连接失败 " + e.Message,
                    Data = ""
                };
            }
        }

        public class UseTimeCardInput
        {
            /// <summary>
            /// 消费次数
            /// </summary>
            public int UsedCount { get; set; }
            /// <summary>
            /// 班次ID
            /// </summary>
            public string BanCiID { get; set; }
            /// <summary>
            /// 次卡卡号
            /// </summary>
            public string TimeCardNo { get; set; }
            /// <summary>
            /// 提交菜品
            /// </summary>
            public List<Dish> DishList { get; set; }
        }

        /// <summary>
        /// This is a separate type from TimeCard.Dish even though the members match, so a list of
        /// one cannot be assigned to a property typed with the other without copying.
        /// </summary>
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

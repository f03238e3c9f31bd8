/*
 * Wraps the member service's JSON endpoints for reading a member from a scanned QR code and for
 * deducting from a member's electronic balance. Each outcome is reported as a HandleResult with
 * ResultCode 0 for success and 1 for failure. Each public method builds a JSON body by string
 * concatenation, posts it through Common.PostHttp and parses the reply into OutPutMessage. A reply
 * whose body httpCode is not 200 counts as failure even when the transport succeeded. A successful
 * deduction then queues a consumption notice on the thread pool, and the notice's outcome is only
 * logged.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Threading;

namespace AlsaTec.API
{
    /// <summary>
    /// 会员接口
    /// </summary>
    public class TalroLia
    {
        /// <summary>
        /// 扫码获取会员信息
        /// </summary>
        /// <param name="qrCodeStr"></param>
        /// <returns></returns>
        public static HandleResult ReadCard(string qrCodeStr)
        {
            string url = "https://member-api.example/api/ProInter/GetInfoMemCode";
            // JsonConvert.ToString writes the code as a quoted, escaped JSON string literal, so
            // quotes or backslashes in the scanned text stay inside the value instead of changing
            // the body's structure.
            string param = "{\"QRCodeStr\":" + JsonConvert.ToString(qrCodeStr) + "}";
            // Null and empty codes both return here without any network call; Data carries the
            // specific reason while Message holds the generic failure text.
            if (string.IsNullOrEmpty(qrCodeStr))
            {
                return new HandleResult()
                {
                    ResultCode = 1,
                    Message = "会员信息取得失败",
                    Data = "卡号不能为空"
                };
            }
            try
            {
                Log.WriteLog("青禾获取会员信息url:" + param);
                var request = Common.PostHttp(url, param,false,"", "application/json;charset=UTF-8");
                // request.result reports whether the HTTP exchange itself succeeded; only then is
                // request.value read as the reply text.
                if (request.result)
                {
                    OutPutMessage outMessage = Common.ToObject<OutPutMessage>(request.value.ToString());
                    // httpCode comes from the parsed reply body, not the transport status, so a
                    // reachable server that reports an error in its payload still gives ResultCode
                    // 1 here.
                    if (outMessage.httpCode != 200)
                    {
                        return new HandleResult()
                        {
                            ResultCode = 1,
                            Message = "会员信息返回不正确",
                            Data = ""
                        };
                    }
                    Log.WriteLog("青禾获取会员信息响应结果:" + Common.ToJsonString(outMessage.model1));
                    // On success Data is only the single-member model1 object, an
                    // ApiUserInfoResponse; the list in model2 is not passed on.
                    return new HandleResult()
                    {
                        ResultCode = 0,
                        Message = "会员信息返回正确",
                        Data = outMessage.model1
                    };
                }
                else
                {
                    return new HandleResult()
                    {
                        ResultCode = 1,
                        Message = "会员信息返回不正确",
                        Data = ""
                    };
                }
            }
            catch (Exception e)
            {
                // Exceptions from the request, from parsing, or from reading httpCode on a null
                // parse result all become a failure result carrying the exception message, so
                // callers only need to check ResultCode.
                return new HandleResult()
                {
                    ResultCode = 1,
                    Message = "会员信息连接失败 " + e.Message,
                    Data = ""
                };
            }
        }

        /// <summary>
        /// 电子余额支付
        /// </summary>
        /// <param name="userID"></param>
        /// <param name="money"></param>
        /// <returns></returns>
        public static HandleResult CardByUse(string userID, double money)
        {
            string url = "https://member-api.example/api/ProInter/ElecBalaDeduction";
            // userID is spliced in without quotes, as a bare JSON value, and the amount goes
            // through Common.decimalFormatter; for userID 1024 the body begins
            // {"UserId":1024,"Money": followed by the formatted amount.
            string param = "{\"UserId\":" + userID + ",\"Money\":" + Common.decimalFormatter(money) + "}";

            // As in ReadCard, a null or empty userID fails before any request; money is not
            // range-checked, so zero or negative amounts are sent as given.
            if (string.IsNullOrEmpty(userID))
            {
                return new HandleResult()
                {
                    ResultCode = 1,
                    Message = "用户ID不能为空",
                    Data = "用户ID不能为空"
                };
            }
            try
            {
                Log.WriteLog("青禾电子余额扣款url:" + param);
                var request = Common.PostHttp(url, param,  false, "", "application/json;charset=UTF-8");
                if (request.result)
                {
                    OutPutMessage outMessage = Common.ToObject<OutPutMessage>(request.value.ToString());
                    // A deduction counts as done only when the body's httpCode is 200; any other
                    // code gives ResultCode 1 with empty Data and no notice is queued.
                    if (outMessage.httpCode != 200)
                    {
                        return new HandleResult()
                        {
                            ResultCode = 1,
                            Message = "电子余额扣款失败",
                            Data = ""
                        };
                    }
                    Log.WriteLog("青禾获取会员信息响应结果:" + Common.ToJsonString(outMessage));
                    //发送消费通知
                    ThreadPool.QueueUserWorkItem(o => SendSucesscNotice(userID, money));
                    // The notice queued just before this runs on a pool thread, so this result
                    // returns without waiting for it and a failed notice does not change it; Data
                    // here is the whole OutPutMessage, not just model1.
                    return new HandleResult()
                    {
                        ResultCode = 0,
                        Message = "电子余额扣款成功",
                        Data = outMessage
                    };
                }
                else
                {
                    return new HandleResult()
                    {
                        ResultCode = 1,
                        Message = "电子余额扣款失败",
                        Data = ""
                    };
                }
            }
            catch (Exception e)
            {
                return new HandleResult()
                {
                    ResultCode = 1,
                    Message = "电子余额扣款失败 " + e.Message,
                    Data = ""
                };
            }
        }

        /// <summary>
        /// 消费后发送通知
        /// </summary>
        /// <returns></returns>
        private static bool SendSucesscNotice(string userID, double money)
        {
            string url = "https://member-api.example/api/ProInter/ConsumNotice";
            // Same body shape as the deduction, but the amount is sent under ShopMoney.
            string param = "{\"UserId\":" + userID + ",\"ShopMoney\":" + Common.decimalFormatter(money) + "}";
            // Every failure path, whether a non-200 httpCode, a transport failure or an exception,
            // logs the userID and amount and returns false. Nothing is thrown, which matters
            // because an unhandled exception on a thread-pool thread ends the process in .NET.
            try
            {
                Log.WriteLog("青禾消费通知url:" + url);
                var request = Common.PostHttp(url, param,  false, "", "application/json;charset=UTF-8");
                if (request.result)
                {
                    OutPutMessage outMessage = Common.ToObject<OutPutMessage>(request.value.ToString());
                    if (outMessage.httpCode != 200)
                    {
                        Log.WriteLog("青禾发送消费通知失败，userid:" + userID + ",金额:" + money.ToString());
                        return false;
                    }
                    Log.WriteLog("青禾发送消费通知成功");
                    return true;
                }
                else
                {
                    Log.WriteLog("青禾发送消费通知失败，userid:" + userID + ",金额:" + money.ToString());
                    return false;
                }
            }
            catch (Exception e)
            {
                Log.WriteLog("青禾发送消费通知失败，userid:" + userID + ",金额:" + money.ToString() + "\r\n原因：" + e.ToString());
                return false;
            }
        }
    }

    /// <summary>
    /// 会员接口返回的信息对象
    /// </summary>
    public class OutPutMessage
    {
        /// <summary>
        /// 状态码
        /// </summary>
        private int HttpCode;
        /// <summary>
        /// 状态信息
        /// </summary>
        private string Message;
        /// <summary>
        /// 返回对象参数（单个对象）
        /// </summary>
        private ApiUserInfoResponse Model1;
        /// <summary>
        /// 返回对象参数（多个对象）
        /// </summary>
        private List<CouponInfoResponse> Model2 = new List<CouponInfoResponse>();

        /// <summary>
        /// Starts with model2 as an empty list from its initializer and httpCode at 0, so an
        /// instance whose httpCode is never set fails the 200 checks in TalroLia.
        /// </summary>
        public OutPutMessage()
        {
        }

        /// <summary>
        /// Passing null for model2 replaces the default empty list with null.
        /// </summary>
        public OutPutMessage(int httpCode, string message, ApiUserInfoResponse model1, List<CouponInfoResponse> model2)
        {
            this.HttpCode = httpCode;
            this.Message = message;
            this.Model1 = model1;
            this.Model2 = model2;
        }

        /// <summary>
        /// The lowercase properties are the public surface over the private capitalized fields;
        /// TalroLia reads httpCode and model1 directly.
        /// </summary>
        public int httpCode
        {
            get { return HttpCode; }
            set { HttpCode = value; }
        }

        public string message
        {
            get { return Message; }
            set { Message = value; }
        }

        public ApiUserInfoResponse model1
        {
            get { return Model1; }
            set { Model1 = value; }
        }

        public List<CouponInfoResponse> model2
        {
            get { return Model2; }
            set { Model2 = value; }
        }
    }
    /// <summary>
    /// ReadCard接口返回的会员信息对象
    /// </summary>
    public class ApiUserInfoResponse
    {
        /// <summary>
        /// 会员id
        /// </summary>
        private int UserId;
        /// <summary>
        /// 昵称
        /// </summary>
        private string UserNickName;
        /// <summary>
        /// 手机号
        /// </summary>
        private string UserPhone;
        /// <summary>
        /// 等级
        /// </summary>
        private string UserLevel;
        /// <summary>
        /// 余额
        /// </summary>
        private string UserMoney;

        public ApiUserInfoResponse()
        {
        }


        /// <summary>
        /// userLevel and userMoney are held as strings, so the balance stays text and is not parsed
        /// to a number here; only userId is an int.
        /// </summary>
        public ApiUserInfoResponse(int userId, string userNickName, string userPhone, string userLevel, string userMoney)
        {
            this.UserId = userId;
            this.UserNickName = userNickName;
            this.UserPhone = userPhone;
            this.UserLevel = userLevel;
            this.UserMoney = userMoney;
        }

        public int userId
        {
            get { return UserId; }
            set { UserId = value; }
        }

        public string userNickName
        {
            get { return UserNickName; }
            set { UserNickName = value; }
        }

        public string userPhone
        {
            get { return UserPhone; }
            set { UserPhone = value; }
        }

        public string userLevel
        {
            get { return UserLevel; }
            set { UserLevel = value; }
        }

        public string userMoney
        {
            get { return UserMoney; }
            set { UserMoney = value; }
        }
    }

}

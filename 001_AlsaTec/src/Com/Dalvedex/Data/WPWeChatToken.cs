using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// Cached access token for one AppID and AppSecret pair. ExpireTime records when AccessToken
    /// stops being valid, so callers compare it with the current time before reusing the token.
    /// </summary>
    public class WPWeChatToken : Entity
    {
        /// <summary>
        /// 
        /// UID
        /// </summary>

        public string UID { get; set; }

        /// <summary>
        /// 
        /// AppID
        /// </summary>

        public string AppID { get; set; }


        /// <summary>
        /// 
        /// AppSecret
        /// </summary>

        public string AppSecret { get; set; }


        /// <summary>
        /// 
        /// AccessToken
        /// </summary>

        public string AccessToken { get; set; }


        /// <summary>
        /// 
        /// 有效期
        /// </summary>

        public DateTime ExpireTime { get; set; }


        /// <summary>
        /// 
        /// 添加时间
        /// </summary>

        public DateTime AddTime { get; set; }


        /// <summary>
        /// 
        /// 更新时间
        /// </summary>

        public DateTime UpdateTime { get; set; }
    }
}

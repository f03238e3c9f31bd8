using System;

namespace Com.Dalvedex.Data
{
    /// <summary>
    /// 客户端日志表，记录栏位修改，删除等操作
    /// </summary>
    public class SysLocalLog : Entity
    {

        /// <summary>
        /// 
        /// (主键,客户端唯一ID 格式： 计算机名_IP)
        /// </summary>
        public string UID { get; set; }

        /// <summary>
        /// 
        /// StoreID
        /// </summary>
        public int StoreID { get; set; }

        /// <summary>
        /// 
        /// 来源（1：　PC端POS）
        /// </summary>
        public int Source { get; set; }

        /// <summary>
        /// 
        /// 来源名称
        /// </summary>
        public string ClientName { get; set; }

        /// <summary>
        /// 
        /// 内容
        /// </summary>
        public string Content { get; set; }

        /// <summary>
        /// 
        /// 备注
        /// </summary>
        public string Memo { get; set; }

        /// <summary>
        /// 
        /// 创建时间
        /// </summary>
        public DateTime AddTime { get; set; }

        /// <summary>
        /// 
        /// 创建人
        /// </summary>
        public string AddUser { get; set; }
    }
}

namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// 点菜宝数据处理接口
    /// </summary>
    public interface IDianCaiBaoHandler
    {
        /// <summary>
        /// 点菜宝通讯处理
        /// </summary>
        /// <param name="reqData">点菜宝请求数据，由点菜宝消息经过分隔符"#****#"切割得到的参数数组</param>
        /// <returns>生成的response消息体</returns>
        string HandleMessage(string[] reqData);

        /// <summary>
        /// 生成的response消息体中的参数数量
        /// </summary>
        int ResponseParam { get; set; }

        /// <summary>
        /// 生成的response消息体中的附件名称
        /// </summary>
        string ResponseFile { get; set; }

        /// <summary>
        /// 设置日志回调
        /// </summary>
        /// <param name="callback"></param>
        void SetCallback(ICallBack callback);

    }
}

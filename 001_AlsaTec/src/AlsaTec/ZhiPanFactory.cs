/*
 * Keeps one process-wide I_ZHIPAN manager, chosen by type on the first request. Later calls return
 * that instance whatever type they pass, until clearInstance resets it; the next call then builds
 * a manager for the new type.
 */
namespace AlsaTec
{
    /// <summary>
    /// 智盘管理类工厂：锐星标签智盘用 RfidManager，其余品牌用陆嘉壹(LJYZNManages)。
    /// 整个进程缓存一个实例，切换品牌(zpSetChanged)时调用 clearInstance
    /// </summary>
    public class ZhiPanFactory
    {
        private static I_ZHIPAN instance = null;

        public static I_ZHIPAN getZhiPanManager(E_ZHIPAN_TYPE type)
        {
            // Once an instance exists, the type argument has no effect.
            if (!object.Equals(null, instance))
                return instance;

            switch (type)
            {
                case E_ZHIPAN_TYPE.锐星标签智盘:
                    instance = new RfidManager();
                    break;
                default:
                    instance = new LJYZNManages();
                    break;
            }
            return instance;
        }

        public static void clearInstance()
        {
            instance = null;
        }
    }
}

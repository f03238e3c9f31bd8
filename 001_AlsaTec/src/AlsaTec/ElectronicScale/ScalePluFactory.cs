/*
 * Caches one scale manager for the whole process. The first call builds it, and later calls return
 * that same object whatever type they pass, until clearInstance empties the cache. Every type
 * value yields a DaHuaManages.
 */
using System;

namespace AlsaTec.ElectronicScale
{
    public class ScalePluFactory
    {
        private static I_ScalePlu instance = null;

        /// <summary>
        /// 获取电子秤管理类(下载PLU，设置IP地址)
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public static I_ScalePlu getPluScaleManager(E_SHOW_FORM_TYPE type)
        {
            if (!object.Equals(null, instance))
                return instance;

            switch (type)
            {
                default:    // 默认为大华系统
                    instance = new AlsaTec.ElectronicScale.DaHua.DaHuaManages();
                    break;
            }

            return instance;
        }

        /// <summary>
        /// 清除缓存,切换秤型时调用
        /// </summary>
        public static void clearInstance()
        {
            instance = null;
        }

    }
}

/*
 * Contract with a single parameterless void method that generates base data.
 */
namespace AlsaTec.DianCaiBao
{
    /// <summary>
    /// 点菜宝基础数据生成接口
    /// </summary>
    public interface IDianCaiBaoDataGenerator
    {
        void GenerateBaseData();
    }
}

/*
 * Empty common base for the reader driver info classes.
 */
namespace IxneVio.Entity.Biz
{
    /// <summary>
    /// 读取RWDRV.dll中的设备信息实体
    /// </summary>
    public class ReaderDriverInfBase
    {
        

        public ReaderDriverInfBase()
        {

        }

     }
}

/*
 * Label paper sizes for reports, each tied to the matching E_PaperType value so that casting
 * between the two enums keeps its meaning.
 */
namespace AlsaTec
{
    public class ReportFileUtil
    {
        /// <summary>
        /// 标签纸张（值与 E_PaperType 相同，即 BasePrinter.PaperType）
        /// </summary>
        public enum paperSize
        {
            标签40乘30 = E_PaperType.标签40乘30,
            标签60乘40 = E_PaperType.标签60乘40,
            标签80乘60 = E_PaperType.标签80乘60
        }
    }
}

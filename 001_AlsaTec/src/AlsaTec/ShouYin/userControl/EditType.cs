/*
 * Edit modes numbered 0 to 4; an unset field holds 数量.
 */
namespace AlsaTec.ShouYin.userControl
{
    public enum EditType
    {
        数量 = 0,
        比例值 = 1,
        赠送 = 2,
        优免 = 3,
        退菜 = 4
    }
}

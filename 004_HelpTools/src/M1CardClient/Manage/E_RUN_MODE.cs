/*
 * Enumerates four run modes: Chinese meal, fast food, touch screen and baking.
 */
namespace M1CardClient.Manage
{
    public enum E_RUN_MODE
    {
        中餐,
        快餐,
        触摸屏,
        烘培,
    }
}

/*
 * Codes for the cashier screens: dish sub-item kinds, list forms, main operations, notices, item
 * actions, payment buttons and reason categories.
 */
namespace AlsaTec.ShouYin
{
    public enum DishInnerType
    {
        口味 = 0,
        做法 = 1,
        配料 = 2
    }

    public enum FormListType
    {
        验券 = 0,
        提单 = 1
    }

    /// <summary>
    /// 3 is unused; the values run 0, 1, 2, 4, 5.
    /// </summary>
    public enum MainOperationType
    {
        挂单 = 0,
        提单 = 1,
        退单 = 2,
        外卖 = 4,
        反结算 = 5
    }

    public enum NoticeType
    {
        找零 = 0,
        微信订单 = 1
    }

    /// <summary>
    /// 2 is skipped and 默认 is -1, so an unset field holds 0, which is 加号, not 默认.
    /// </summary>
    public enum OptionType
    {
        加号 = 0,
        减号 = 1,
        修改数量 = 3,
        删除 = 4,
        全删 = 5,
        赠送 = 6,
        半价 = 7,
        口味 = 8,
        做法 = 9,
        单品折扣 = 10,
        称重 = 11,
        取消半价 = 12,
        取消单品 = 13,
        修改价格 = 14,
        分页 = 15,
        退菜 = 16,
        默认 = -1
    }

    /// <summary>
    /// Distinct from AlsaTec.PayType; the numbers mean different payments in each.
    /// </summary>
    public enum PayType
    {
        支付宝 = 0,
        微支付 = 1,
        现金 = 2,
        会员卡 = 3,
        更多 = 4
    }

    /// <summary>
    /// From 赠送原因 onward the values step by 11 (3, 14, 25, 36, 47, 58), and 退菜原因 is 2.
    /// </summary>
    public enum SelectReasonType
    {
        退菜原因 = 2,
        赠送原因 = 3,
        出菜方式 = 14,
        做法 = 25,
        口味 = 36,
        通知单 = 47,
        替换菜品 = 58
    }
}

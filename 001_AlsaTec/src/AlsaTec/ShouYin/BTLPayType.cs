namespace AlsaTec.ShouYin.pay
{
    /// <summary>
    /// Mode of FormCardPay: 2 charges the card (consume); the refund mode is 3.
    /// </summary>
    public enum BTLPayType
    {
        二级支付 = 2
    }
}

namespace AlsaTec.Interface
{
    /// <summary>
    /// Ties a dish's BillDishID, DishID and DishName to an ErrorMessage.
    /// </summary>
    public class CaiPuFailOrderDish
    {
        public string BillDishID;
        public string DishID;
        public string DishName;
        public string ErrorMessage;
    }
}

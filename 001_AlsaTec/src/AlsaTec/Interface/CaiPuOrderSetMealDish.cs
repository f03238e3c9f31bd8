namespace AlsaTec.Interface
{
    /// <summary>
    /// Holds one dish as string fields, like CaiPuBillDish but adding SetMealDishID and leaving out
    /// DishPaidMoney, StatusDesc, ZuoFaJiaJia and SetMealDish.
    /// </summary>
    public class CaiPuOrderSetMealDish
    {
        public string BillDishID;
        public string SetMealDishID;
        public string DishID;
        public string Name;
        public string Unit;
        public string Price;
        public string Amount;
        public string Mature;
        public string Comment;
        public string ZuoFaList;
        public string KouWeiList;
        public string DishNumOK;
        public string DishDisplayOrder;
    }
}

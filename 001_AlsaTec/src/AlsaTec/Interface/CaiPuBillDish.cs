/*
 * Holds one bill dish as public string fields with no logic, so numeric values such as Price and
 * Amount stay text.
 */
namespace AlsaTec.Interface
{
    public class CaiPuBillDish
    {
        public string BillDishID;
        public string DishID;
        public string Name;
        public string Unit;
        public string Price;
        public string Amount;
        public string DishPaidMoney;

        public string Mature;
        public string Comment;


        public string StatusDesc;
        public string ZuoFaJiaJia;
        /// <summary>
        /// ZuoFaList and KouWeiList each carry a whole list in one string field.
        /// </summary>
        public string ZuoFaList;
        public string KouWeiList;
        public string SetMealDish;

        public string DishNumOK;
        public string DishDisplayOrder;
    }
}

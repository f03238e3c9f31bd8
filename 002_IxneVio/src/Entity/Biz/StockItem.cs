/*
 * Links a tag UID to a dish number as a stock record with a status and dates. Only the string
 * constructor fills an id, a status and dates. Equality uses the Tag and Dish objects, not TagID
 * and DishID.
 */
using System;
using IxneVio.Tools.Enums;

namespace IxneVio.Entity.Biz
{
    public class StockItem
    {
        public StockItem(RFIDTagInf tag, Dish dish)
        {
            // Copies only the two keys. Tag, Dish, StockID, Status and both dates keep their
            // defaults.
            TagID = tag.UID;
            DishID = dish.DishNo;
        }

        public StockItem(string tag, string dish)
        {
            TagID = tag;
            DishID = dish;
            // The "N" format gives 32 hex digits without hyphens. Both dates use DateTime.Today,
            // so their time part is midnight.
            StockID = Guid.NewGuid().ToString("N");
            Status = StockStatus.InStock;
            CreatDate= DateTime.Today;
            CurrentDate= DateTime.Today;
        }

        public StockItem()
        {

        }

        /// <summary>
        /// FK From Tag
        /// </summary>
        public virtual RFIDTagInf Tag { get; set; }

        /// <summary>
        /// FK From Dish
        /// </summary>
        public virtual Dish Dish { get; set; }

        public string TagID { get; set; }
        public string DishID { get; set; }
        public DateTime CreatDate { get; set; }

        public DateTime CurrentDate { get; set; }


        public string StockID { get; set; }
        public StockStatus Status { get; set; }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((StockItem) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Null Tag or Dish contributes 0, which matches Equals treating two nulls as
                // equal.
                return ((Tag != null ? Tag.GetHashCode() : 0) * 397) ^ (Dish != null ? Dish.GetHashCode() : 0);
            }
        }

        protected bool Equals(StockItem other)
        {
            // Items whose Tag and Dish are both unset compare equal and hash to 0, whatever their
            // ids.
            return Equals(Tag, other.Tag) && Equals(Dish, other.Dish);
        }
    }
}

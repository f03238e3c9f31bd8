/*
 * Holds one ordered dish against a tag record. Count and SubTotal raise PropertyChanged for bound
 * views, and the tag and dish stay fixed after construction. Equals and GetHashCode both use only
 * the tag and dish, so orders with different counts or totals still compare equal.
 */
using System.ComponentModel;

namespace IxneVio.Entity.Biz
{
    /// <summary>
    /// 点餐指令实体类
    /// </summary>
    public class DishOrder : INotifyPropertyChanged
    {
        private int _Count;
        private decimal _SubTotal;

        /// <summary>
        /// 构造指令 赋予初值
        /// </summary>
        public DishOrder(RFIDTagInf tag, Dish dish)
        {
            Tag = tag;
            Dish = dish;

            // Both values start at zero through the fields, so construction raises no
            // PropertyChanged.
            _SubTotal = 0;
            _Count = 0;
        }

        /// <summary>
        /// 指定的唯一标记
        /// </summary>
        public RFIDTagInf Tag { get; private set; }

        /// <summary>
        /// 选定的菜品
        /// </summary>
        public Dish Dish { get; private set; }

        /// <summary>
        /// 菜品总价
        /// </summary>
        public decimal SubTotal
        {
            get { return _SubTotal; }
            set
            {
                // SubTotal is not derived from Count here, so whoever changes one must set the
                // other. The event fires even when the value is unchanged.
                _SubTotal = value;
                OnPropertyChanged("SubTotal");
            }
        }

        /// <summary>
        /// 现时数量
        /// </summary>
        public int Count
        {
            get { return _Count; }
            set
            {
                _Count = value;
                OnPropertyChanged("Count");
            }
        }

        #region Notify Changes
        protected virtual void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion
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
            // The runtime types must match exactly, so a subclass instance never equals a base
            // DishOrder.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((DishOrder) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Tag's own hash mixes its UID and DataStrCovert, so those must not change while
                // the order sits in a hash-based collection.
                return ((Tag != null ? Tag.GetHashCode() : 0) * 397) ^ (Dish != null ? Dish.GetHashCode() : 0);
            }
        }
        protected bool Equals(DishOrder other)
        {
            // Dish comparison goes through Dish's own Equals, and two null tags or two null dishes
            // count as matching.
            return Equals(Tag, other.Tag) && Equals(Dish, other.Dish);
        }
        public event PropertyChangedEventHandler PropertyChanged;
    }
}
